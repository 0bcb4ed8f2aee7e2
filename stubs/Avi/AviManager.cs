// Replacement for the wrapper over Windows' AVIFile API (avifil32), which does not exist off
// Windows. It writes a playable AVI file of uncompressed 24-bit frames with one video stream.
// The compression-options dialog is not rebuilt: the first stream gets default options, later
// streams keep the options they are given.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DorvaFen.Core.Classes.Video.Avi
{
    public class Avi
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct AVICOMPRESSOPTIONS
        {
            public uint fccType;
            public uint fccHandler;
            public uint dwKeyFrameEvery;
            public uint dwQuality;
            public uint dwBytesPerSecond;
            public uint dwFlags;
            public IntPtr lpFormat;
            public uint cbFormat;
            public IntPtr lpParms;
            public uint cbParms;
            public uint dwInterleaveEvery;
        }
    }

    public class AviManager
    {
        private readonly BinaryWriter _writer;
        private VideoStream _stream;

        public AviManager(string fileName, bool append)
        {
            _writer = new BinaryWriter(new FileStream(fileName, append ? FileMode.Append : FileMode.Create));
        }

        /// <summary>
        /// On Windows this asks for the compression options in a dialog owned by the given window.
        /// </summary>
        public VideoStream AddVideoStream(bool compress, int frameRate, Bitmap firstFrame, IntPtr ownerHwnd)
        {
            var options = new Avi.AVICOMPRESSOPTIONS { fccType = FourCC("vids"), fccHandler = FourCC("DIB "), dwQuality = 10000 };
            return AddVideoStream(options, frameRate, firstFrame);
        }

        public VideoStream AddVideoStream(Avi.AVICOMPRESSOPTIONS options, int frameRate, Bitmap firstFrame)
        {
            // Each call replaces the stream and writes a new RIFF header into the same file,
            // whereas the AVIFile wrapper adds another stream to the one file.
            _stream = new VideoStream(_writer, options, Math.Max(frameRate, 1), firstFrame.Width, firstFrame.Height);
            _stream.AddFrame(firstFrame);
            return _stream;
        }

        /// <summary>
        /// The index is ignored and the stream added last is returned, or null before any is added.
        /// The AVIFile wrapper instead returns the open stream at that index.
        /// </summary>
        public VideoStream GetOpenStream(int index) => _stream;

        public void Close()
        {
            _stream?.Close();
            _writer.Close();
        }

        internal static uint FourCC(string code) => BitConverter.ToUInt32(Encoding.ASCII.GetBytes(code), 0);
    }

    /// <summary>
    /// The video stream of an AVI file; each frame is written as a bottom-up 24-bit DIB.
    /// </summary>
    public class VideoStream
    {
        private const int AVIF_HASINDEX = 0x10;
        private const int AVIIF_KEYFRAME = 0x10;

        private readonly BinaryWriter _writer;
        private readonly int _width;
        private readonly int _height;
        private readonly int _stride;
        private readonly List<long> _frameOffsets = new List<long>();
        private readonly long _riffStart;
        private readonly long _moviStart;
        private readonly long _framesFields;
        private readonly long _lengthField;

        public Avi.AVICOMPRESSOPTIONS CompressOptions { get; }

        internal VideoStream(BinaryWriter writer, Avi.AVICOMPRESSOPTIONS options, int frameRate, int width, int height)
        {
            _writer = writer;
            _width = width;
            _height = height;
            _stride = (width * 3 + 3) & ~3;
            var frameSize = _stride * height;

            var format = new byte[40];
            using (var formatWriter = new BinaryWriter(new MemoryStream(format)))
            {
                formatWriter.Write(40);
                formatWriter.Write(width);
                formatWriter.Write(height);
                formatWriter.Write((short)1);
                formatWriter.Write((short)24);
                formatWriter.Write(0);
                formatWriter.Write(frameSize);
            }
            // The stream format is handed out as the options' format block, as the AVIFile API does.
            options.cbFormat = (uint)format.Length;
            options.lpFormat = Marshal.AllocHGlobal(format.Length);
            Marshal.Copy(format, 0, options.lpFormat, format.Length);
            CompressOptions = options;

            _riffStart = BeginChunk("RIFF", "AVI ");
            var hdrl = BeginChunk("LIST", "hdrl");
            Write("avih", 56);
            _writer.Write(1000000 / frameRate);
            _writer.Write(frameSize * frameRate);
            _writer.Write(0);
            _writer.Write(AVIF_HASINDEX);
            _framesFields = _writer.BaseStream.Position;
            _writer.Write(0);
            _writer.Write(0);
            _writer.Write(1);
            _writer.Write(frameSize);
            _writer.Write(width);
            _writer.Write(height);
            _writer.Write(new byte[16]);

            var strl = BeginChunk("LIST", "strl");
            Write("strh", 56);
            _writer.Write(options.fccType);
            _writer.Write(options.fccHandler);
            _writer.Write(new byte[12]);
            _writer.Write(1);
            _writer.Write(frameRate);
            _writer.Write(0);
            _lengthField = _writer.BaseStream.Position;
            _writer.Write(0);
            _writer.Write(frameSize);
            _writer.Write(-1);
            _writer.Write(0);
            _writer.Write((short)0);
            _writer.Write((short)0);
            _writer.Write((short)width);
            _writer.Write((short)height);
            Write("strf", format.Length);
            _writer.Write(format);
            EndChunk(strl);
            EndChunk(hdrl);

            _moviStart = BeginChunk("LIST", "movi");
        }

        public void AddFrame(Bitmap frame)
        {
            var data = new byte[_stride * _height];
            using (var bitmap = new Bitmap(_width, _height, PixelFormat.Format24bppRgb))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.DrawImage(frame, 0, 0, _width, _height);

                var bits = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (var y = 0; y < _height; y++)
                    Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), data, (_height - 1 - y) * _stride, _width * 3);
                bitmap.UnlockBits(bits);
            }

            // Offsets in the index count from the "movi" identifier.
            _frameOffsets.Add(_writer.BaseStream.Position - _moviStart);
            Write("00db", data.Length);
            _writer.Write(data);
        }

        /// <summary>
        /// Ends the frame list, writes the index and the frame counts.
        /// </summary>
        internal void Close()
        {
            EndChunk(_moviStart);
            Write("idx1", _frameOffsets.Count * 16);
            foreach (var offset in _frameOffsets)
            {
                _writer.Write(AviManager.FourCC("00db"));
                _writer.Write(AVIIF_KEYFRAME);
                _writer.Write((int)offset);
                _writer.Write(_stride * _height);
            }
            EndChunk(_riffStart);

            _writer.BaseStream.Position = _framesFields;
            _writer.Write(_frameOffsets.Count);
            _writer.BaseStream.Position = _lengthField;
            _writer.Write(_frameOffsets.Count);
            Marshal.FreeHGlobal(CompressOptions.lpFormat);
        }

        private void Write(string id, int size)
        {
            _writer.Write(AviManager.FourCC(id));
            _writer.Write(size);
        }

        /// <summary>
        /// Starts a chunk with a list type; returns where its type starts.
        /// </summary>
        private long BeginChunk(string id, string type)
        {
            Write(id, 0);
            var start = _writer.BaseStream.Position;
            _writer.Write(AviManager.FourCC(type));
            return start;
        }

        private void EndChunk(long start)
        {
            var end = _writer.BaseStream.Position;
            _writer.BaseStream.Position = start - 4;
            _writer.Write((int)(end - start));
            _writer.BaseStream.Position = end;
        }
    }
}
