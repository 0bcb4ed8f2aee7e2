/*
 * Tests image cropping, capture checks, the region, resize and centering helpers, the reader for
 * bitmaps and raw bottom scans, and the zoom manager. Underside builds a synthetic scan whose dark
 * band is the region every crop algorithm must find. CropResults is passed by ref: the search
 * fills it in, or, when bounds are already set, CropImage uses them as given. The tests check both
 * the cropped size and the bounds recorded in it. TestRecording supplies the folder for saved
 * images and writes the raw scans the reader parses.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Images;
using Xunit;

namespace DorvaFen.Tests.Images
{
    public class ImageProcessingTests
    {
        /// <summary>
        /// An underside scan: a textured dark band with bars every 20 rows across a bright striped
        /// background.
        /// </summary>
        internal static Bitmap Underside(int width, int height, int bandStart, int bandEnd)
        {
            var bmp = new Bitmap(width, height);
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                {
                    int v;
                    if (y >= bandStart && y < bandEnd)
                    {
                        // The hash depends only on x and y, so the same arguments always give the
                        // same bitmap.
                        var h = (uint)(x * 73856093 ^ y * 19349663);
                        h ^= h >> 13;
                        h *= 0x5bd1e995;
                        h ^= h >> 15;
                        // Band pixels are 20 plus the hash mod 80, plus 60 on every other 20-row
                        // strip, so they stay within 20 to 159; the background alternates 180 and
                        // 220 every ten columns and is always brighter than the band.
                        v = 20 + (int)(h % 80) + y / 20 % 2 * 60;
                    }
                    else
                        v = 180 + x / 10 % 2 * 40;
                    bmp.SetPixel(x, y, Color.FromArgb(v, v, v));
                }
            return bmp;
        }

        [Theory]
        [InlineData(CropAlgo.MP)]
        [InlineData(CropAlgo.YP)]
        [InlineData(CropAlgo.YP2)]
        public void EachAlgorithmFindsTheVehicleBand(CropAlgo algo)
        {
            var crop = new CropResults();
            // The band covers rows 300 to 700 of a 1000-row image.
            var cropped = Underside(800, 1000, 300, 700).CropImage(ref crop, algo);

            // Each algorithm may be off by up to ten rows at either edge.
            Assert.InRange(crop.CropBegin, 290, 310);
            Assert.InRange(crop.CropEnd, 690, 710);
            Assert.Equal(new Size(800, crop.CropEnd - crop.CropBegin), cropped.Size);
            // RecordBounds counts from the bottom of the image: Begin is 1000 minus CropEnd and
            // End is 1000 minus CropBegin, so an exact crop of 300 to 700 gives 300 and 700.
            Assert.Equal((1000u - (uint)crop.CropEnd, 1000u - (uint)crop.CropBegin), (crop.RecordBounds.Begin, crop.RecordBounds.End));
        }

        [Fact]
        public void AGivenCropIsAppliedWithoutSearching()
        {
            // Preset bounds make CropImage skip the search; on this blank bitmap a search would
            // find no band, so a 50-row result shows that the given crop was used.
            var crop = new CropResults { CropBegin = 10, CropEnd = 60 };
            var cropped = new Bitmap(700, 100).CropImage(ref crop, CropAlgo.MP);

            Assert.Equal((10, 60), (crop.CropBegin, crop.CropEnd));
            Assert.Equal(new Size(700, 50), cropped.Size);
        }

        [Fact]
        public void ACameraCaptureIsValidOnlyWhenTheBandIsFound()
        {
            using (var recording = new TestRecording())
            {
                var crop = new CropResults();
                // An empty path fails with its own reason text.
                Assert.False(ImageProcessing.CheckIfCameraCaptureValid("", ref crop, out var reason));
                Assert.Equal("Отсутствует изображение", reason);

                var blank = recording.PathOf("blank.bmp");
                // A uniform blank bitmap has no band, so the check fails with the bounds reason.
                new Bitmap(800, 400).Save(blank, System.Drawing.Imaging.ImageFormat.Bmp);
                Assert.False(ImageProcessing.CheckIfCameraCaptureValid(blank, ref crop, out reason));
                Assert.Equal("Не удалось определить границы днища", reason);

                var scan = recording.PathOf("scan.bmp");
                Underside(800, 1000, 300, 700).Save(scan, System.Drawing.Imaging.ImageFormat.Bmp);
                // On success the reason is empty and the crop bounds are filled from the found
                // band.
                Assert.True(ImageProcessing.CheckIfCameraCaptureValid(scan, ref crop, out reason));
                Assert.Equal("", reason);
                Assert.InRange(crop.CropBegin, 290, 310);
            }
        }

        [Fact]
        public void RoiResizeDrawInSizeAndRectanglesGiveTheExpectedBitmaps()
        {
            var src = new Bitmap(40, 20);
            src.SetPixel(10, 5, Color.Red);
            // The region starts at the red pixel, so that pixel lands at 0,0 of the result.
            var roi = (Bitmap)ImageProcessing.CreateRoi(src, new Rectangle(10, 5, 8, 4));
            Assert.Equal(new Size(8, 4), roi.Size);
            Assert.Equal(Color.Red.ToArgb(), roi.GetPixel(0, 0).ToArgb());
            // An empty rectangle gives an image the size of the source.
            Assert.Equal(src.Size, ImageProcessing.CreateRoi(src, Rectangle.Empty).Size);

            Image img = new Bitmap(40, 20);
            ImageProcessing.Resize(ref img, new Size(20, 10));
            Assert.Equal(new Size(20, 10), img.Size);

            Image small = new Bitmap(10, 10);
            using (var g = Graphics.FromImage(small))
                g.Clear(Color.Blue);
            // A 10x10 image drawn into 30x20 is centered rather than stretched: the middle is blue
            // and the corner stays transparent.
            ImageProcessing.DrawInSize(ref small, new Size(30, 20));
            var centered = (Bitmap)small;
            Assert.Equal(new Size(30, 20), centered.Size);
            Assert.Equal(Color.Blue.ToArgb(), centered.GetPixel(15, 10).ToArgb());
            Assert.Equal(0, centered.GetPixel(2, 2).A);
            Image large = new Bitmap(60, 60);
            // A larger image is also brought to the target size.
            ImageProcessing.DrawInSize(ref large, new Size(30, 20));
            Assert.Equal(new Size(30, 20), large.Size);

            var canvas = new Bitmap(50, 50);
            // Only the outline is drawn: a point on the left edge is coloured while the centre
            // stays transparent.
            canvas.DrawRectanglesOnBitmap(new List<Rectangle> { new Rectangle(10, 10, 20, 20) });
            Assert.NotEqual(0, canvas.GetPixel(10, 20).A);
            Assert.Equal(0, canvas.GetPixel(20, 20).A);
        }

        [Fact]
        public void ReaderReadsBitmapsAndRawScansPartByPart()
        {
            using (var recording = new TestRecording())
            {
                // An 8-wide, 30-row raw scan whose rows hold y*8, split at rows 10 and 25, reads
                // as three parts of 10, 15 and 5 rows.
                var data = recording.WriteBottomImage("bottom.data", 8, 30, (x, y) => (byte)(y * 8), 10, 25);
                var parts = new[] { 1, 2, 3 }.Select(part => (Bitmap)ImageReader.FromFile(data, part)).ToArray();
                Assert.Equal(new[] { 10, 15, 5 }, parts.Select(p => p.Height).ToArray());
                // Rows are stored bottom-up, so the last row of a part is on top.
                Assert.Equal((72, 0), (parts[0].GetPixel(0, 0).R, parts[0].GetPixel(0, 9).R));
                // Part 2 covers rows 10 to 24: its top row is row 24, giving 24*8 = 192, and its
                // bottom row is row 10, giving 80; part 3's bottom row is row 25, giving 200.
                Assert.Equal((192, 80), (parts[1].GetPixel(3, 0).R, parts[1].GetPixel(3, 14).R));
                Assert.Equal(200, parts[2].GetPixel(7, 4).R);
                // Split points that are all multiples of 5000 cut nothing: any part is the whole scan.
                var scan = recording.WriteBottomImage("long.data", 4, 10000, (x, y) => (byte)(y / 40), 5000);
                Assert.Equal(10000, ImageReader.FromFile(scan, 2).Height);

                var bmpPath = recording.PathOf("view.bmp");
                parts[1].Save(bmpPath, System.Drawing.Imaging.ImageFormat.Bmp);
                // A saved bitmap is read whole, with no part number.
                Assert.Equal(new Size(8, 15), ImageReader.FromFile(bmpPath).Size);

                // The copy does not depend on the file: the file is deleted right after and the
                // pixels stay readable, while a missing path gives null.
                var copy = ImageReader.ReadWithoutLockingFile(bmpPath);
                File.Delete(bmpPath);
                Assert.Equal(192, copy.GetPixel(3, 0).R);
                Assert.Null(ImageReader.ReadWithoutLockingFile(bmpPath));
            }
        }

        [Fact]
        public void ZoomNarrowsTowardsThePointAndResets()
        {
            // A 400-wide box showing an 800-wide image.
            var zoom = new ZoomManager(new PictureBox { Width = 400 });
            zoom.SetOriginalImage(new Bitmap(800, 100));

            // Zooming by 2 at x 100 narrows the visible span from 800 to 720 columns starting at
            // 20, and PerformZoom returns that span at full height.
            var zoomed = zoom.PerformZoom(2, 100);
            Assert.Equal(new Size(720, 100), zoomed.Size);
            Assert.Equal((20, 720), (zoom.CurrentZoomStart, zoom.CurrentZoomWidth));

            // A step of -1 at x 0 widens the span by 40 while the start stays at 20.
            zoom.UpdateZoom(-1, 0);
            Assert.Equal((20, 760), (zoom.CurrentZoomStart, zoom.CurrentZoomWidth));
            Assert.Equal(new Size(760, 100), zoom.GetZoom().Size);

            zoom.Reset();
            Assert.Equal((0, 800), (zoom.CurrentZoomStart, zoom.CurrentZoomWidth));
        }
    }
}
