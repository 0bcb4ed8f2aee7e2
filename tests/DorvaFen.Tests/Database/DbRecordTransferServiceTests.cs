/*
 * Checks two routines that write vehicle rows as SQL insert statements through IQueryExecutioner.
 * ImportRecords builds rows from recording file names found in a folder, and TransferRecords
 * builds them from rows read from another executioner. RecordingExecutioner keeps every statement
 * and serves preset rows, so the tests inspect only the generated SQL text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Interfaces.Database;
using Xunit;

namespace DorvaFen.Tests.Database
{
    public class DbRecordTransferServiceTests
    {
        /// <summary>
        /// Keeps each statement in order and reports success. ExecuteQuery returns the same preset
        /// Rows whatever query it is given.
        /// </summary>
        private class RecordingExecutioner : IQueryExecutioner
        {
            public readonly List<string> Statements = new List<string>();
            public readonly List<object[]> Rows = new List<object[]>();

            public bool ExecuteNonQuery(string query)
            {
                Statements.Add(query);
                return true;
            }

            public IEnumerable<object[]> ExecuteQuery(string query) => Rows;
        }

        [Fact]
        public void ImportedAndTransferredRecordsBecomeVehicleRows()
        {
            using (var recording = new TestRecording())
            {
                // Three recordings share the timestamp 20240305102030 and one file uses
                // 20240305110000. A map file and an unrelated text file sit alongside them.
                foreach (var name in new[] { "20240305102030_bottomVideo.rec", "20240305102030_video_5.rec", "20240305102030_bottomImage.data",
                                             "20240305102030_bottomVideo.rec.map", "20240305110000_plateNumberVideo.rec", "notes.txt" })
                    File.WriteAllText(recording.PathOf(name), string.Empty);
                var target = new RecordingExecutioner();

                // The 2 passed here is written as the first value of each inserted row.
                DbRecordTransferService.ImportRecords(target, 2, recording.Folder, true);

                // Exactly one statement carries the first timestamp. Within it the bottom video
                // becomes view 1, video_5 becomes view 5, and the bottom image path precedes the
                // flag '1'.
                var first = target.Statements.Single(s => s.Contains("'20240305102030'"));
                Assert.StartsWith("insert into vehicles values(2, '20240305102030', '', ", first);
                Assert.Contains($"'{recording.PathOf("20240305102030_bottomImage.data")}', '', '', '1', ", first);
                Assert.Contains("\"1\":\"" + recording.PathOf("20240305102030_bottomVideo.rec"), first);
                Assert.Contains("\"5\":\"" + recording.PathOf("20240305102030_video_5.rec"), first);
                // One statement per timestamp. The map file and notes.txt add none of their own.
                Assert.Equal(2, target.Statements.Count);

                var source = new RecordingExecutioner();
                source.Rows.Add(new object[] { 3, "20240101000000", "A'111AA", "Kamaz", "", "", "", "", "plate.bmp", "plate.rec", "bottom.data", DBNull.Value, "", "left.rec", "right.rec", "bottom.rec", 0 });
                // The last column is 0 in the first row and DBNull in the second; both come out as
                // the flag '0'.
                source.Rows.Add(new object[] { 4, "20240101000100", "", "", "", "", "", "", "", "", "bottom.data", "", "", "", "", "", DBNull.Value });
                var moved = new RecordingExecutioner();

                DbRecordTransferService.TransferRecords(source, moved);

                Assert.Contains("'bottom.data', '', '', '0', ", moved.Statements[1]);
                var row = moved.Statements.First();
                // The single quote in the plate is doubled inside the SQL literal.
                Assert.StartsWith("insert into vehicles values(3, '20240101000000', 'A''111AA', 'Kamaz', ", row);
                Assert.Contains("'plate.bmp', 'bottom.data', '', '', '0', ", row);
                // Views are rebuilt as JSON keyed 0 to 3 from the plate, bottom, left and right
                // video columns, in that key order.
                Assert.Contains("{\"0\":\"plate.rec\",\"1\":\"bottom.rec\",\"2\":\"left.rec\",\"3\":\"right.rec\"}", row);
            }
        }
    }
}
