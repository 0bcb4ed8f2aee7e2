/*
 * Checks the AVI and photo export of a recorded inspection from two cameras. The test writes a
 * bottom image and two compressed view files through TestRecording and loads them into a
 * TestInspection. It starts the export and waits for its completion callback and then for the
 * progress window's done label. It then parses the AVI files itself: ReadAvi finds chunks by their
 * four-character ids, and Step tells which test picture a decoded frame shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Images;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Video
{
    public class ExportTests
    {
        /// <summary>
        /// The export folder checked below is built from this time's parts.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 5, 10, 20, 30);

        /// <summary>
        /// The frame rate and the frames of an AVI file, each as bottom-up rows of 24-bit pixels.
        /// </summary>
        private static (int Rate, List<byte[]> Frames) ReadAvi(string path)
        {
            var bytes = File.ReadAllBytes(path);
            // A linear scan for the first occurrence of the id; First throws if the id is absent.
            int Find(string id)
            {
                var pattern = Encoding.ASCII.GetBytes(id);
                return Enumerable.Range(0, bytes.Length - 4).First(i => bytes.Skip(i).Take(4).SequenceEqual(pattern));
            }
            // Adding 8 skips the chunk id and size. In the stream header the scale sits at +20 and
            // the rate at +24, and rate divided by scale gives frames per second.
            var strh = Find("strh") + 8;
            var movi = Find("movi");
            var index = Find("idx1");
            // The idx1 size divided by 16 gives the entry count. Each entry's offset, at +8,
            // counts from the "movi" id, and a further 8 skips the frame chunk's own id and size.
            var frames = Enumerable.Range(0, BitConverter.ToInt32(bytes, index + 4) / 16)
                .Select(i => bytes.Skip(movi + BitConverter.ToInt32(bytes, index + 16 + i * 16) + 8).Take(BitConverter.ToInt32(bytes, index + 20 + i * 16)).ToArray())
                .ToList();
            return (BitConverter.ToInt32(bytes, strh + 24) / BitConverter.ToInt32(bytes, strh + 20), frames);
        }

        /// <summary>
        /// Which step of <see cref="TestVideo.Picture"/> a 64 x 48 frame shows, by where its white square is.
        /// </summary>
        private static int Step(byte[] frame)
        {
            // AVI rows are stored bottom-up, so stored row 47 − 8 is row 8 from the top. The scan
            // finds the first column whose first byte exceeds 200, and x = 12 gives step (12 − 4)
            // / 4 = 2.
            var row = (47 - 8) * 64 * 3;
            return (Enumerable.Range(0, 64).First(x => frame[row + x * 3] > 200) - 4) / 4;
        }

        [Fact]
        public void AnInspectionOfTwoCamerasIsExportedToAviFilesAndAPhoto()
        {
            using (var recording = new TestRecording())
            {
                var data = new InspectionData { Channel = 1, DT = T0, BottomImage = recording.PathOf("bottom.bmp") };
                data.VehicleInfo.PlateNumber = "A123BC";
                ImageProcessingTests.Underside(800, 1000, 300, 700).Save(data.BottomImage, ImageFormat.Bmp);
                // Each frame is encoded on its own, so any of them decodes first.
                data.Views[1] = recording.WriteView("bottom.rec", Enumerable.Range(0, 20).Select(i => TestVideo.Encode(new[] { TestVideo.Picture(64, 48, Color.Gray, Color.Black, i) })[0]).ToList(), T0, true, 0.05);
                data.Views[2] = recording.WriteView("side.rec", Enumerable.Range(0, 6).Select(i => TestVideo.Encode(new[] { TestVideo.Picture(64, 48, Color.Red, Color.Blue, i) })[0]).ToList(), T0, true, 0.2);
                var source = new TestInspection();
                Assert.True(source.Initialize(data));
                var finished = new ManualResetEventSlim();

                // No owner and no modal host: the shared progress window outlives this test, as it
                // does the program's windows.
                AVIExportHelper.StartSelectedRecordExport(null, new ExportRequestEventArgs { ExportPath = recording.Folder }, 0.5, source, () => finished.Set());
                // The callback comes first, and the progress label is polled afterwards, before
                // the task is removed from the shared window.
                UiScript.Until(() => finished.IsSet);
                var progress = UiScript.All<TaskProgressPanel>(TasksProgressDisplayForm.GetInstance()).Last();
                UiScript.Until(() => UiScript.All<Label>(progress).Any(l => l.Text.EndsWith(" - выполнено")));
                UiScript.Click(progress, "removeTaskButton");

                var folder = Path.Combine(recording.Folder, "2024", "03", "05", "10_20_30");
                var bottom = ReadAvi(Path.Combine(folder, "video_1.avi"));
                var first = Step(bottom.Frames[0]);
                Assert.Equal(50, bottom.Rate);
                // The export may start a few frames in, but the steps must then run on with none
                // dropped or repeated.
                Assert.InRange(first, 4, 7);
                Assert.InRange(bottom.Frames.Count, 7, 10);
                Assert.Equal(Enumerable.Range(first, bottom.Frames.Count), bottom.Frames.Select(Step));

                var side = ReadAvi(Path.Combine(folder, "video_2.avi"));
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, side.Frames.Select(Step));
                // Five frames over the side camera's own second.
                Assert.Equal(5, side.Rate);

                using (var photo = Image.FromFile(Path.Combine(folder, "bottom.jpg")))
                {
                    Assert.Equal(800, photo.Width);
                    // The photo keeps the 800-pixel width of the 800 × 1000 underside, while its
                    // height is expected near 205.
                    Assert.InRange(photo.Height, 195, 215);
                }
            }
        }
    }
}
