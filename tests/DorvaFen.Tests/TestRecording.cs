/*
 * Gives each instance a uniquely named temporary folder and writes recorded-inspection files into
 * it. It writes view files of frames with a RecordMap index, and raw underside images with a
 * binary ".map" header. Dispose deletes the folder recursively and ignores IOException, so a file
 * still held open does not fail the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DorvaFen.Core.Classes.Helpers;

namespace DorvaFen.Tests
{
    /// <summary>
    /// Writes the files of a recorded inspection into a temporary folder.
    /// </summary>
    internal sealed class TestRecording : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so instances in parallel tests never
        /// share a folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "dorvafen-" + Guid.NewGuid().ToString("N"));

        public TestRecording()
        {
            Directory.CreateDirectory(Folder);
        }

        public string PathOf(string name) => Path.Combine(Folder, name);

        /// <summary>
        /// A view file of the given frames and its ".map", one record per frame, a second apart
        /// unless told otherwise.
        /// </summary>
        public string WriteView(string name, IList<byte[]> frames, DateTime start, bool compressed, double secondsApart = 1)
        {
            var path = PathOf(name);
            var map = new RecordMap();
            using (var file = File.Create(path))
            {
                for (var i = 0; i < frames.Count; i++)
                {
                    // The offset is taken before the write, so each record points at its frame's
                    // first byte; frames of 100 and 150 bytes get offsets 0 and 100. Record times
                    // step by secondsApart, so 20 frames at 0.05 span 0.95 s.
                    map.Records.Add(new RecordInfo { RecordOffset = file.Position, RecordSize = frames[i].Length, RecordTime = start.AddSeconds(i * secondsApart).Ticks, RecordCompressed = compressed ? 1 : 0 });
                    file.Write(frames[i], 0, frames[i].Length);
                }
            }
            // The count is set once all records are added.
            map.RecordsCount = (uint)frames.Count;
            map.SaveToFile(path + ".map");
            return path;
        }

        /// <summary>
        /// A raw underside image (".data", BGR rows) and its ".map".
        /// </summary>
        public string WriteBottomImage(string name, int width, int height, Func<int, int, byte> shade, params uint[] splitPoints)
        {
            var path = PathOf(name);
            // Three bytes per pixel, and each pixel gets the same shade in all three channels,
            // giving a grey image.
            var pixels = new byte[width * height * 3];
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                    pixels[(y * width + x) * 3] = pixels[(y * width + x) * 3 + 1] = pixels[(y * width + x) * 3 + 2] = shade(x, y);
            File.WriteAllBytes(path, pixels);
            using (var writer = new BinaryWriter(File.Create(path + ".map")))
            {
                // The header holds width, height, 3 bytes per pixel, the number of split points
                // and then each point, all as 32-bit unsigned integers.
                writer.Write((uint)width);
                writer.Write((uint)height);
                writer.Write(3u);
                writer.Write((uint)splitPoints.Length);
                foreach (var point in splitPoints)
                    writer.Write(point);
            }
            return path;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
