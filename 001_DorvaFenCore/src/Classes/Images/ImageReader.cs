/*
 * Loads images into memory in two ways: plain .bmp files, and raw ".data" pixel files that get a
 * bitmap header built from a companion ".map" file and can be read one horizontal band (part) at a
 * time. The other two methods copy a bitmap so that the file on disk is no longer held by it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DorvaFen.Core.Classes.Video;

namespace DorvaFen.Core.Classes.Images
{
  public static class ImageReader
  {
    /// <summary>
    /// Decodes the file, copies it into a new Bitmap and disposes the file-backed one, so the file
    /// is not kept open; any failure returns null.
    /// </summary>
    public static Bitmap ReadWithoutLockingFile(string filename)
    {
      Bitmap result = null;

      try
      {
        using (var tmp = new Bitmap(filename))
        {
          result = new Bitmap(tmp);
        }
      }
      catch { }

      return result;
    }

    /// <summary>
    /// The copy is made before the original is disposed and the file deleted, so the caller's
    /// reference stays usable; a null image leaves the file in place.
    /// </summary>
    public static void ReleaseAndDeleteFile(string path, ref Bitmap holdingImage)
    {
      if (holdingImage != null)
      {
        var replacement = new Bitmap(holdingImage);
        holdingImage.Dispose();
        File.Delete(path);
        holdingImage = replacement;
      }
    }

    public static Image FromFile(string path, int part = 1)
    {
      Image result = null;

      if (path.EndsWith(".bmp"))
      {
        result = Image.FromFile(path);

      }
      else if (path.EndsWith(".data"))
      {
        var map = BottomImageMap.ReadFromFile($"{path}.map");
        var height = map.Height;
        // Split points that are all multiples of 5000 are ignored, so the full map height is
        // used from the start of the image for any part.
        var hasSplitPoints = map.SplitPoints.Any(x => x % 5000 != 0);

        if ((map != null && map.SplitPoints.Count > 0) && hasSplitPoints)
        {
          // part is 1-based; example with split points [3000, 7000] and map height 10000: part 1
          // is 3000 rows, part 2 is 7000-3000=4000, part 3 or higher is 10000-7000=3000.
          height = part == 1 ? map.SplitPoints.Count > 0 ? map.SplitPoints[0] : map.Height : (part > map.SplitPoints.Count) ? map.Height - map.SplitPoints[map.SplitPoints.Count - 1] : map.SplitPoints[part - 1] - map.SplitPoints[part - 2];
        }

        // Start row of the part; same example: part 1 starts at 0, part 2 at 3000, part 3 or
        // higher at 7000.
        var splitPoint = part == 1 || !hasSplitPoints ? 0 : (part > map.SplitPoints.Count) ? map.SplitPoints[map.SplitPoints.Count - 1] : map.SplitPoints[part - 2];
        var bufferSize = (int)(map.Width * height * map.BPP);
        // Turns the start row into a byte offset: width * rows * bytes per pixel.
        splitPoint = (map.Width * splitPoint * map.BPP); //offset

        var header = new BitmapHeader((uint)bufferSize);
        header.bih.biWidth = (int)map.Width;
        header.bih.biHeight = (int)height;
        header.bih.biBitCount = (short)(8 * map.BPP);

        using (var memStream = new MemoryStream())
        using (var reader = File.OpenRead(path))
        {
          // Only the header bytes up to bfOffBits are written, so the pixel data copied next
          // starts right where the header says it does.
          memStream.Write(header.ToArray(), 0, header.bfh.bfOffBits);

          // If the file is too short for the requested part, no pixels are copied and the bitmap
          // is decoded from the header alone.
          if (bufferSize <= reader.Length - splitPoint)
          {
            var block = new byte[32768];
            reader.Position = splitPoint;

            while (bufferSize > 0)
            {
              var bytesRead = reader.Read(block, 0, bufferSize > block.Length ? block.Length : bufferSize);
              memStream.Write(block, 0, bytesRead);
              bufferSize -= bytesRead;
            }
          }

          memStream.Position = 0;
          // The decoded image is copied into a new Bitmap, so the result does not depend on
          // memStream, which is disposed when the block ends.
          result = new Bitmap(Image.FromStream(memStream));
        }
      }

      return result;
    }
  }
}
