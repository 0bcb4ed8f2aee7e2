using System.Collections.Generic;
using System.IO;

namespace DorvaFen.Core.Classes.Images
{
    /// <summary>
    /// Geometry of a raw underside image (a ".data" file): its size, bytes per pixel and the rows
    /// where it splits into parts. Stored beside the image as "&lt;image&gt;.map": little-endian
    /// UInt32 Width, Height, BPP, the count of split points, then the split points.
    /// </summary>
    public class BottomImageMap
    {
        public uint Width { get; set; }

        public uint Height { get; set; }

        /// <summary>
        /// Bytes per pixel.
        /// </summary>
        public uint BPP { get; set; }

        public List<uint> SplitPoints { get; set; } = new List<uint>();

        public static BottomImageMap ReadFromFile(string mapPath)
        {
            using (var reader = new BinaryReader(File.OpenRead(mapPath)))
            {
                var map = new BottomImageMap
                {
                    Width = reader.ReadUInt32(),
                    Height = reader.ReadUInt32(),
                    BPP = reader.ReadUInt32()
                };
                var count = reader.ReadUInt32();
                for (var i = 0; i < count; i++)
                    map.SplitPoints.Add(reader.ReadUInt32());
                return map;
            }
        }

        /// <summary>
        /// Reads the map of the image at <paramref name="imagePath"/>; null when there is none.
        /// </summary>
        public static BottomImageMap TryRead(string imagePath)
        {
            try
            {
                return ReadFromFile(imagePath + ".map");
            }
            catch
            {
                return null;
            }
        }
    }
}
