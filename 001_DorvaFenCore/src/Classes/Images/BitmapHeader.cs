/*
 * Builds the 54-byte header placed in front of raw 24-bit pixels to make a BMP file. The
 * constructor sets sizes and offsets from the pixel byte count; the caller sets width and height
 * before ToArray writes both headers little-endian in file order. The pixel bytes themselves are
 * not included.
 */
using System.IO;

namespace DorvaFen.Core.Classes.Images
{
    /// <summary>
    /// The BITMAPFILEHEADER and BITMAPINFOHEADER that turn a block of raw pixels into a BMP file.
    /// </summary>
    public class BitmapHeader
    {
        public struct BitmapFileHeader
        {
            public short bfType;
            public int bfSize;
            public int bfOffBits;
        }

        public struct BitmapInfoHeader
        {
            public int biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public int biSizeImage;
        }

        private const int FILE_HEADER_SIZE = 14;
        private const int INFO_HEADER_SIZE = 40;

        public BitmapFileHeader bfh;

        public BitmapInfoHeader bih;

        public BitmapHeader(uint imageDataSize)
        {
            bfh.bfType = 0x4D42; // "BM"
            // Pixels start right after both headers, at byte 54.
            bfh.bfOffBits = FILE_HEADER_SIZE + INFO_HEADER_SIZE;
            // For 300 pixel bytes the file size is 54 + 300 = 354.
            bfh.bfSize = bfh.bfOffBits + (int)imageDataSize;
            bih.biSize = INFO_HEADER_SIZE;
            bih.biPlanes = 1;
            bih.biBitCount = 24;
            bih.biSizeImage = (int)imageDataSize;
        }

        /// <summary>
        /// Writes 14 file-header bytes then 40 info-header bytes; each Write(0) adds a 4-byte zero.
        /// </summary>
        public byte[] ToArray()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(bfh.bfType);
                writer.Write(bfh.bfSize);
                // Both reserved 2-byte fields, written as one 4-byte zero.
                writer.Write(0);
                writer.Write(bfh.bfOffBits);
                writer.Write(bih.biSize);
                writer.Write(bih.biWidth);
                writer.Write(bih.biHeight);
                writer.Write(bih.biPlanes);
                writer.Write(bih.biBitCount);
                // Compression field; zero means uncompressed.
                writer.Write(0);
                writer.Write(bih.biSizeImage);
                // Horizontal and vertical resolution, then colors used and important colors, all
                // zero.
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                return stream.ToArray();
            }
        }
    }
}
