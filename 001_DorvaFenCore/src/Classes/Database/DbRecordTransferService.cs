/*
 * Moves vehicle inspection records into the vehicles table. ImportRecords groups media files in a
 * folder by the text before the first underscore and inserts one row per group. TransferRecords
 * copies every row from one query executioner to another. Both write each insert as literal SQL,
 * doubling single quotes in text values, and store video paths as a JSON map from an integer key
 * to a path, where keys 0 to 3 mean plate number, bottom, left and right video. ConvertHelper
 * turns raw column objects into nullable values or strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DorvaFen.Core.Interfaces.Database;
using Newtonsoft.Json;

namespace DorvaFen.Core.Classes.Database
{
    public static class DbRecordTransferService
    {
        /// <summary>
        /// Collects the files found for one prefix during the folder scan; DtStr is the grouping
        /// key, and an image field stays empty when no matching image file appears.
        /// </summary>
        private class InspectionData
        {
            public readonly string DtStr;
            public string BottomImageFile;
            public string BottomImageLeftFile;
            public string BottomImageRightFile;
            /// <summary>
            /// Video paths keyed by camera index; Dictionary.Add throws on a repeated key, so two
            /// files that map to the same index abort the import.
            /// </summary>
            public readonly Dictionary<int, string> Records;

            public InspectionData(string dtStr)
            {
                DtStr = dtStr;
                BottomImageFile = string.Empty;
                BottomImageLeftFile = string.Empty;
                BottomImageRightFile = string.Empty;
                Records = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit between quotes in the SQL literal; null becomes
        /// an empty string, so missing paths are stored as ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Scans only the top level of the folder; files must be named prefix_kind.ext or
        /// prefix_video_index.ext. The split flag is written unchanged into each inserted row.
        /// Groups are inserted in the order their prefixes are first met, with one ExecuteNonQuery
        /// per group.
        /// </summary>
        public static void ImportRecords(IQueryExecutioner executioner, int systemId, string recordFolderPath, bool isBottomImageSplitted)
        {
            var recordFilePaths = Directory.EnumerateFiles(recordFolderPath);
            var vehicleDatas = new List<InspectionData>();

            foreach (var recordFilePath in recordFilePaths)
            {
                // The check is case-sensitive, so a .MAP file is not skipped here.
                if (recordFilePath.EndsWith(".map")) continue;

                // Splitting on both separators takes the name after the last slash, whichever
                // style the path uses.
                var fileNameParts = recordFilePath.Split('\\', '/');
                var fileName = fileNameParts[fileNameParts.Length - 1];

                // Example: A1_bottomVideo.rec splits into A1, bottomVideo, rec, and A1_video_5.rec
                // splits into A1, video, 5, rec. A name giving any other part count, such as one
                // with extra underscores or dots, is skipped before a group is made.
                var parts = fileName.Split('_', '.');
                if (parts.Length != 3 && parts.Length != 4) continue;

                var dtStr = parts[0];
                var videoType = parts[2];
                var videoIndex = parts.Length == 4 ? parts[3] : string.Empty;

                var vehicleData = vehicleDatas.FirstOrDefault(x => x.DtStr == dtStr);
                if (vehicleData == null)
                {
                    vehicleData = new InspectionData(dtStr);
                    vehicleDatas.Add(vehicleData);
                }

                // Names ending in .data or .bmp fill one image slot by kind. A later file of the
                // same kind replaces the earlier path, and unknown kinds are dropped.
                if (videoType == "data" || videoType == "bmp")
                {
                    switch (parts[1])
                    {
                        case "bottomImage":
                            vehicleData.BottomImageFile = recordFilePath;
                            break;
                        case "bottomImageLeft":
                            vehicleData.BottomImageLeftFile = recordFilePath;
                            break;
                        case "bottomImageRight":
                            vehicleData.BottomImageRightFile = recordFilePath;
                            break;
                    }

                    continue;
                }

                switch (parts.Length)
                {
                    case 3:
                        // Only .rec files become videos; the named kinds map to fixed keys 0 to 3,
                        // and other kinds are skipped.
                        if (videoType != "rec") break;

                        switch (parts[1])
                        {
                            case "bottomVideo":
                                vehicleData.Records.Add(1, recordFilePath);
                                break;
                            case "plateNumberVideo":
                                vehicleData.Records.Add(0, recordFilePath);
                                break;
                            case "leftVideo":
                                vehicleData.Records.Add(2, recordFilePath);
                                break;
                            case "rightVideo":
                                vehicleData.Records.Add(3, recordFilePath);
                                break;
                        }

                        break;
                    case 4:
                        // Example: A1_video_5.rec stores key 5; int.Parse throws on a non-numeric
                        // index such as A1_video_x.rec, which aborts the whole import.
                        if (videoIndex != "rec") break;

                        if (parts[1] == "video")
                        {
                            var idx = int.Parse(parts[2]);
                            vehicleData.Records.Add(idx, recordFilePath);
                        }

                        break;
                }
            }

            // Each group produces one insert even if it holds no video, in which case the map
            // serializes as {}.
            foreach (var vehicleData in vehicleDatas)
            {
                var recordsStr = JsonConvert.SerializeObject(vehicleData.Records);

                // Values follow the vehicles column order by position: system id, prefix, seven
                // empty text columns, three bottom-image paths, the split flag as a quoted 1 or 0,
                // then the video map.
                var queryStr =
                    new StringBuilder(
                        string.Format(
                            "insert into vehicles values({0}, ",
                            systemId));

                queryStr.Append("'" + EscapeSqlValue(vehicleData.DtStr) + "', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'', ");
                queryStr.Append("'" + EscapeSqlValue(vehicleData.BottomImageFile) + "', ");
                queryStr.Append("'" + EscapeSqlValue(vehicleData.BottomImageLeftFile) + "', ");
                queryStr.Append("'" + EscapeSqlValue(vehicleData.BottomImageRightFile) + "', ");
                queryStr.Append(string.Format("'{0}', ", (isBottomImageSplitted ? 1 : 0)));
                queryStr.Append("'" + EscapeSqlValue(recordsStr) + "')");

                executioner.ExecuteNonQuery(queryStr.ToString());
            }
        }

        /// <summary>
        /// Copies each source row by reading 17 columns by position and writing 14. The view
        /// columns at 9, 13, 14 and 15 are folded into one JSON map with the keys ImportRecords
        /// uses, and the source id is kept as the first value.
        /// </summary>
        public static void TransferRecords(IQueryExecutioner from, IQueryExecutioner to)
        {
            var result = from.ExecuteQuery("select * from vehicles");
            foreach (var res in result)
            {
                // Cast<int> needs the column to hold exactly a boxed int; another numeric type
                // throws InvalidCastException.
                var id = ConvertHelper.Cast<int>(res[0]);

                var dt = ConvertHelper.CastString(res[1]);
                var bottomImage = ConvertHelper.CastString(res[10]);
                var bottomLeftImage = ConvertHelper.CastString(res[11]);
                var bottomRightImage = ConvertHelper.CastString(res[12]);
                var leftView = ConvertHelper.CastString(res[13]);
                var rightView = ConvertHelper.CastString(res[14]);
                var bottomView = ConvertHelper.CastString(res[15]);
                // A null flag counts as not split.
                var isBottomImageSplitted = (ConvertHelper.Cast<int>(res[16]) ?? 0) != 0;

                var incomeInspectionData = new
                {
                    Id = id,
                    DT = dt,
                    BottomImage = bottomImage,
                    BottomLeftImage = bottomLeftImage,
                    BottomRightImage = bottomRightImage,
                    LeftView = leftView,
                    RightView = rightView,
                    BottomView = bottomView,
                    Splitted = isBottomImageSplitted,
                    VehicleInfo = new
                    {
                        PlateNumber = ConvertHelper.CastString(res[2]),
                        Vendor = ConvertHelper.CastString(res[3]),
                        Model = ConvertHelper.CastString(res[4]),
                        Owner = ConvertHelper.CastString(res[5]),
                        Driver = ConvertHelper.CastString(res[6]),
                        Registration = ConvertHelper.CastString(res[7]),
                        PlateNumberImage = ConvertHelper.CastString(res[8]),
                        PlateNumberView = ConvertHelper.CastString(res[9])
                    }
                };

                // The plate-number view takes key 0, bottom 1, left 2 and right 3, matching the
                // keys ImportRecords gives plateNumberVideo, bottomVideo, leftVideo and
                // rightVideo.
                var jsonResult = JsonConvert.SerializeObject(new Dictionary<int, string> {
                    {0, incomeInspectionData.VehicleInfo.PlateNumberView},
                    {1, incomeInspectionData.BottomView},
                    {2, incomeInspectionData.LeftView},
                    {3, incomeInspectionData.RightView}
                });

                var queryStr =
                  new StringBuilder(
                      string.Format(
                          "insert into vehicles values({0}, ",
                          incomeInspectionData.Id));

                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.DT) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.PlateNumber) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.Vendor) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.Model) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.Owner) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.Driver) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.Registration) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.VehicleInfo.PlateNumberImage) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.BottomImage) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.BottomLeftImage) + "', ");
                queryStr.Append("'" + EscapeSqlValue(incomeInspectionData.BottomRightImage) + "', ");
                queryStr.Append(string.Format("'{0}', ", (incomeInspectionData.Splitted ? 1 : 0)));
                queryStr.Append("'" + EscapeSqlValue(jsonResult) + "')");

                to.ExecuteNonQuery(queryStr.ToString());
            }
        }
    }

    /// <summary>
    /// Unboxes raw column values, mapping DBNull to null or an empty string.
    /// </summary>
    internal static class ConvertHelper
    {
        /// <summary>
        /// Any other value is unboxed directly, so it must be exactly a boxed T; a plain null
        /// reference throws NullReferenceException instead of giving null.
        /// </summary>
        internal static T? Cast<T>(object value) where T : struct
        {
            if (value is DBNull)
            {
                return null;
            }

            return (T)value;
        }

        /// <summary>
        /// Null and DBNull both yield an empty string; any non-string value throws
        /// InvalidCastException.
        /// </summary>
        internal static string CastString(object value)
        {
            if (value is DBNull || value == null)
            {
                return string.Empty;
            }

            return (string)value;
        }
    }
}
