using System;
using System.Runtime.InteropServices;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Interfaces.Video;

namespace DorvaFen.Core.Classes.Video.FFmpeg
{
    /// <summary>
    /// Decodes H.264 frames with <see cref="FFmpegLibrary"/> into bottom-up BGR pictures. The
    /// decoded picture belongs to the decoder and stays valid until its next call.
    /// </summary>
    public class FFmpegDecoder : IDecoder
    {
        private readonly FFmpegLibrary _library = FFmpegLibrary.GetInstance();
        private IntPtr _decoder;
        private IntPtr _picture;
        private int _pictureSize;

        public bool DecodeFrame(EncodedFrame<FrameDescription> input, DecodedFrame<FrameDescription> output)
        {
            var src = input.frame;
            if (src == null || src.FrameData == IntPtr.Zero || src.FrameLength == 0)
                return false;

            if (_decoder == IntPtr.Zero)
                _decoder = _library.CreateFFVideoDecoder(FFVIDEOCODECID.H264, IntPtr.Zero, 0);

            var decoded = new DECODED_V_FRAME();
            var toDecode = new V_FRAME_TO_DECODE { frameData = src.FrameData, frameDataSize = (int)src.FrameLength, pts = src.DT.Ticks };
            if (_library.DecodeFrame(_decoder, toDecode, decoded) != 0 || decoded.frameData == IntPtr.Zero)
                return false;

            if (_pictureSize < decoded.frameDataSize)
            {
                Marshal.FreeHGlobal(_picture);
                _picture = Marshal.AllocHGlobal(decoded.frameDataSize);
                _pictureSize = decoded.frameDataSize;
            }

            // The decoder gives the top row first; a DIB keeps the bottom row first.
            var stride = decoded.width * decoded.bpp / 8;
            var row = new byte[stride];
            for (var y = 0; y < decoded.height; y++)
            {
                var target = src.NeedFlip ? decoded.height - 1 - y : y;
                Marshal.Copy(IntPtr.Add(decoded.frameData, y * stride), row, 0, stride);
                Marshal.Copy(row, 0, IntPtr.Add(_picture, target * stride), stride);
            }

            var header = new BitmapHeader((uint)decoded.frameDataSize)
            {
                bih =
                {
                    biWidth = decoded.width,
                    biHeight = decoded.height,
                    biBitCount = (short)decoded.bpp
                }
            };

            output.frame = output.frame ?? new FrameDescription();
            output.frame.FrameData = _picture;
            output.frame.FrameLength = (ulong)decoded.frameDataSize;
            output.frame.FrameWidth = (uint)decoded.width;
            output.frame.FrameHeight = (uint)decoded.height;
            output.frame.FrameBPP = (ushort)decoded.bpp;
            output.frame.FrameHeader = header.ToArray();
            output.frame.Compressed = false;
            output.frame.NeedFlip = false;
            output.frame.DT = src.DT;
            return true;
        }

        /// <summary>
        /// Drops the decoder state, so the next frame starts a new stream.
        /// </summary>
        public void Flush()
        {
            if (_decoder != IntPtr.Zero)
            {
                _library.FreeDecoder(_decoder);
                _decoder = IntPtr.Zero;
            }
        }
    }
}
