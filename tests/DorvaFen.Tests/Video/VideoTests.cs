/*
 * Round-trips video through the native library wrappers. Three test pictures are encoded to H.264,
 * then decoded back and compared byte by byte within a rounding margin. The same encoded frames
 * are written into an MP4 file. Finally, the undistortion wrapper's init, process and release
 * calls and its error text are checked. Managed buffers handed to native calls are pinned with
 * GCHandle only around each call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Classes.Video.Distortion;
using DorvaFen.Core.Classes.Video.FFmpeg;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Video
{
    public class VideoTests
    {
        [Fact]
        public void FramesEncodeDecodeBackAndSaveToAFile()
        {
            var pictures = Enumerable.Range(0, 3).Select(i => TestVideo.Picture(64, 48, Color.Red, Color.Blue, i)).ToList();
            var encoded = TestVideo.Encode(pictures);
            var library = FFmpegLibrary.GetInstance();

            var decoder = library.CreateFFVideoDecoder(FFVIDEOCODECID.H264, IntPtr.Zero, 0);
            for (var i = 0; i < encoded.Count; i++)
            {
                var input = GCHandle.Alloc(encoded[i], GCHandleType.Pinned);
                var output = new DECODED_V_FRAME();
                // The frame index is used as the timestamp, and a nonzero result fails the test.
                Assert.Equal(0, library.DecodeFrame(decoder, new V_FRAME_TO_DECODE { frameData = input.AddrOfPinnedObject(), frameDataSize = encoded[i].Length, pts = i }, output));
                input.Free();
                Assert.Equal((64, 48, 24), (output.width, output.height, output.bpp));
                var picture = new byte[output.frameDataSize];
                Marshal.Copy(output.frameData, picture, 0, picture.Length);
                var expected = TestVideo.Rows(pictures[i]);
                // H.264 encoding is lossy, so each decoded byte may differ from the source row
                // bytes by at most 6.
                Assert.True(picture.Zip(expected, (a, b) => Math.Abs(a - b)).Max() <= 6, "frame " + i + " differs");
            }
            library.FreeDecoder(decoder);

            using (var recording = new TestRecording())
            {
                var file = recording.PathOf("video.mp4");
                var saver = library.CreateFFSaver();
                Assert.Equal(0, library.BeginSaveEncodedFrames(saver, file));
                for (var i = 0; i < encoded.Count; i++)
                {
                    var data = GCHandle.Alloc(encoded[i], GCHandleType.Pinned);
                    var copy = new ENCODED_V_FRAME();
                    // Only the first frame is marked as a key frame. The pin is released after
                    // CreateSafeFrameCopy and before SaveEncodedFrame, so the saver works only
                    // from the copy, which is freed once it is saved.
                    library.CreateSafeFrameCopy(new ENCODED_V_FRAME { frameData = data.AddrOfPinnedObject(), frameDataSize = encoded[i].Length, isKeyFrame = i == 0 ? 1 : 0, pts = i, width = 64, height = 48 }, copy);
                    data.Free();
                    library.SaveEncodedFrame(saver, copy);
                    library.FreeSafeFrameCopy(copy);
                }
                library.EndSaveEncodedFrames(saver);
                var saved = File.ReadAllBytes(file);
                // Bytes 4 to 7 of an MP4 file hold the type of its first box, which is "ftyp".
                Assert.Equal("ftyp", System.Text.Encoding.ASCII.GetString(saved, 4, 4));
                // The file must be larger than the raw frames alone, because the container adds
                // its own boxes.
                Assert.True(saved.Length > encoded.Sum(f => f.Length));
            }

            Assert.Equal(0, UnDist.Init());
            var raw = TestVideo.Rows(pictures[0]);
            var from = GCHandle.Alloc(raw, GCHandleType.Pinned);
            var to = new byte[raw.Length];
            var into = GCHandle.Alloc(to, GCHandleType.Pinned);
            // For id 1 the processed output must equal the input byte for byte.
            Assert.Equal(0, UnDist.Process(1, from.AddrOfPinnedObject(), (uint)raw.Length, into.AddrOfPinnedObject(), (uint)to.Length));
            from.Free();
            into.Free();
            Assert.Equal(raw, to);
            Assert.Equal(0, UnDist.Release(1));
            // The description text for code 7 must end with that code.
            Assert.EndsWith("7", UnDist.GetErrorDescription(7));
        }
    }
}
