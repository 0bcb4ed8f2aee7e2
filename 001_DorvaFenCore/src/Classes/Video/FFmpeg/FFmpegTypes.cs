using System;
using System.Runtime.InteropServices;

namespace DorvaFen.Core.Classes.Video.FFmpeg
{
    /// <summary>
    /// Codecs the native FFmpegLibrary knows.
    /// </summary>
    public enum FFVIDEOCODECID
    {
        H264 = 0
    }

    /// <summary>
    /// Raw frame to encode: rows of BGR pixels, the first row at the top.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class V_FRAME_TO_ENCODE
    {
        public IntPtr frameData;
        public int width;
        public int height;
        public int bpp;
    }

    /// <summary>
    /// Encoded frame the native side fills; freed with FreeEncodedFrame or FreeSafeFrameCopy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ENCODED_V_FRAME
    {
        public IntPtr frameData;
        public int frameDataSize;
        public int isKeyFrame;
        public long pts;
        public int width;
        public int height;
        public IntPtr ptr;
    }

    /// <summary>
    /// Encoded frame to decode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class V_FRAME_TO_DECODE
    {
        public IntPtr frameData;
        public int frameDataSize;
        public long pts;
    }

    /// <summary>
    /// Decoded frame the native side fills: rows of BGR pixels, the first row at the top. The
    /// data belongs to the decoder and stays valid until its next call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DECODED_V_FRAME
    {
        public IntPtr frameData;
        public int frameDataSize;
        public int width;
        public int height;
        public int bpp;
        public long pts;
    }
}
