using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Classes.Video.FFmpeg;

namespace DorvaFen.Tests.Video
{
    /// <summary>
    /// Test pictures and their frames: raw BGR rows and H.264 made with FFmpegLibrary.
    /// </summary>
    internal static class TestVideo
    {
        /// <summary>
        /// A picture split into a left and a right colour, with a white square that moves with <paramref name="step"/>.
        /// </summary>
        public static Bitmap Picture(int width, int height, Color left, Color right, int step = 0)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(new SolidBrush(left), 0, 0, width / 2, height);
                g.FillRectangle(new SolidBrush(right), width / 2, 0, width - width / 2, height);
                g.FillRectangle(Brushes.White, 4 + step * 4, 4, 8, 8);
            }
            return bmp;
        }

        /// <summary>
        /// BGR rows of the picture, the top row first, or the bottom row first as a DIB holds them.
        /// </summary>
        public static byte[] Rows(Bitmap bmp, bool bottomUp = false)
        {
            var bits = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var stride = bmp.Width * 3;
            var rows = new byte[stride * bmp.Height];
            for (var y = 0; y < bmp.Height; y++)
                Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), rows, (bottomUp ? bmp.Height - 1 - y : y) * stride, stride);
            bmp.UnlockBits(bits);
            return rows;
        }

        /// <summary>
        /// Encodes the pictures in order, one H.264 frame each.
        /// </summary>
        public static List<byte[]> Encode(IEnumerable<Bitmap> pictures)
        {
            var library = FFmpegLibrary.GetInstance();
            var encoder = library.CreateFFVideoEncoder(FFVIDEOCODECID.H264);
            var frames = new List<byte[]>();
            foreach (var picture in pictures)
            {
                var rows = GCHandle.Alloc(Rows(picture), GCHandleType.Pinned);
                var output = new ENCODED_V_FRAME();
                var result = library.EncodeFrame(encoder, new V_FRAME_TO_ENCODE { frameData = rows.AddrOfPinnedObject(), width = picture.Width, height = picture.Height, bpp = 24 }, output);
                rows.Free();
                if (result != 0)
                    throw new InvalidOperationException("encoder gave no frame: " + result);
                var data = new byte[output.frameDataSize];
                Marshal.Copy(output.frameData, data, 0, data.Length);
                library.FreeEncodedFrame(output);
                frames.Add(data);
            }
            library.FreeEncoder(encoder);
            return frames;
        }

        /// <summary>
        /// A frame over unmanaged memory holding the bytes; free it with <see cref="Free"/>.
        /// </summary>
        public static FrameDescription Frame(byte[] data, bool compressed, int width = 0, int height = 0)
        {
            var frame = new FrameDescription { FrameData = Marshal.AllocHGlobal(data.Length), FrameLength = (ulong)data.Length, Compressed = compressed, FrameWidth = (uint)width, FrameHeight = (uint)height, FrameBPP = 24 };
            Marshal.Copy(data, 0, frame.FrameData, data.Length);
            return frame;
        }

        public static void Free(FrameDescription frame) => Marshal.FreeHGlobal(frame.FrameData);

        /// <summary>
        /// Whether two colours differ by no more than the encoder's rounding.
        /// </summary>
        public static bool Near(Color a, Color b) => Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) <= 12;
    }
}
