using System;

namespace DorvaFen.Core.Classes.Video
{
    /// <summary>
    /// One video frame: an encoded bitstream when <see cref="Compressed"/> is set, otherwise
    /// raw pixels of FrameWidth x FrameHeight at FrameBPP bits each, stored bottom-up as in a DIB.
    /// </summary>
    public class FrameDescription
    {
        public IntPtr FrameData;

        public ulong FrameLength;

        public uint FrameWidth;

        public uint FrameHeight;

        public ushort FrameBPP;

        /// <summary>
        /// Bitmap headers that make FrameHeader followed by the pixels a BMP file; set by a decoder.
        /// </summary>
        public byte[] FrameHeader = new byte[0];

        public bool Compressed;

        /// <summary>
        /// The decoded rows must be reversed to give a bottom-up picture.
        /// </summary>
        public bool NeedFlip;

        public DateTime DT;
    }

    /// <summary>
    /// A frame handed to a decoder.
    /// </summary>
    public class EncodedFrame<T>
    {
        public T frame;
    }

    /// <summary>
    /// A frame a decoder fills.
    /// </summary>
    public class DecodedFrame<T>
    {
        public T frame;
    }
}
