/*
 * Packs what is needed to show one inspection frame remotely: camera frame bytes keyed by view,
 * three undercarriage strips (center, left and right), vehicle and plate images, and crop bounds.
 * The two factories fill it either from recorded files described by InspectionData or from an
 * initialized IInspectionDataSource. The undercarriage is split into horizontal parts at map split
 * points. The strips are loaded only when the current frame falls in a different part than the
 * previous index _prevIdx, so consecutive frames in the same part leave the strip arrays empty.
 * _prevIdx is set only by the factories and carries no serialization attribute.
 */
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces.Inspection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace DorvaFen.Core.Classes.Remote
{
    public class VideoSnapshots : IBinarySerializable
    {
        /// <summary>
        /// This frame index picks the record from each view's map file and also chooses the
        /// undercarriage part.
        /// </summary>
        [SerializableValue(0)]
        public int FramesIndx { get; set; }

        /// <summary>
        /// Maps view key to frame bytes; a view whose read fails is simply absent.
        /// </summary>
        [SerializableValue(1)]
        public Dictionary<int, byte[]> CameraSnapshots { get; set; }

        [SerializableValue(2)]
        public byte[] BottomImage { get; set; }

        [SerializableValue(3)]
        public byte[] BottomLeftImage { get; set; }

        [SerializableValue(4)]
        public byte[] BottomRightImage { get; set; }

        [SerializableValue(5)]
        public byte[] VehicleImage { get; set; }

        /// <summary>
        /// Crop bounds copied from the source; LoadBottomImage reads them when option bit 1 asks
        /// for a cropped center strip.
        /// </summary>
        [SerializableValue(6)]
        public CropResults BottomImageCrop { get; set; }

        [SerializableValue(7)]
        public byte[] PlateImage { get; set; }

        /// <summary>
        /// Frame index of the snapshot sent before this one. The default -1 never matches a real
        /// part, so strips always load when FramesIndx is 0 or more.
        /// </summary>
        private int _prevIdx;

        /// <summary>
        /// Without info only the two indices are set, which leaves an otherwise default snapshot.
        /// </summary>
        public static VideoSnapshots CreateSnapshotFromInspectionEvent(InspectionData info, int frameIdx = 0, int prevIdx = -1)
        {
            var result = new VideoSnapshots()
            {
                FramesIndx = frameIdx,
                _prevIdx = prevIdx
            };

            if (info != null)
            {
                result.LoadInspectionVideo(info);
                result.LoadBottomImage(info);
            }

            return result;
        }

        private void LoadInspectionVideo(InspectionData data)
        {
            foreach (var view in data.Views)
            {
                // Any failure, such as a missing file or map, or a FramesIndx beyond the record
                // count, is swallowed so the remaining views still load.
                try
                {
                    // Each view's value is a file path. The file with ".map" appended indexes its
                    // records, and the record at FramesIndx gives the byte offset and length to
                    // copy.
                    using (var fs = new FileStream(view.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        RecordInfo frameIndex = RecordMap.ReadFromFile(view.Value + ".map").Records[FramesIndx];
                        fs.Position = frameIndex.RecordOffset;
                        CameraSnapshots[view.Key] = new byte[frameIndex.RecordSize];
                        fs.Read(CameraSnapshots[view.Key], 0, (int)frameIndex.RecordSize);
                    }
                }
                catch
                {
                }
            }
        }

        private void LoadBottomImage(InspectionData data)
        {
            // The map is read from the center strip's path and then used for the left and right
            // files too, so all three are cut at the same rows.
            BottomImageMap map = BottomImageMap.TryRead(data.BottomImage);
            if (map != null)
            {
                int prevPart = GetBottomImagePartNumberFromFrameIndex(map, _prevIdx);
                int currentPart = GetBottomImagePartNumberFromFrameIndex(map, FramesIndx);
                // Equal parts mean the previous snapshot already carried these strips, so the
                // arrays keep their empty defaults.
                if (currentPart != prevPart)
                {
                    using (MemoryStream btm = ReadImagePart(data.BottomImage, currentPart, map))
                    using (MemoryStream bl = ReadImagePart(data.BottomLeftImage, currentPart, map))
                    using (MemoryStream br = ReadImagePart(data.BottomRightImage, currentPart, map))
                    {
                        BottomImage = btm.ToArray();
                        BottomLeftImage = bl.ToArray();
                        BottomRightImage = br.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Cuts one part out of a raw pixel file laid out as rows of Width*BPP bytes from offset 0,
        /// and prefixes a BMP header sized for that part. Part 1 runs from row 0 to the first split
        /// point, or covers the whole height when there are no split points. Part k runs from split
        /// k-1 to split k, and the part after the last split runs to Height. With SplitPoints [100,
        /// 250], Height 400, Width 640 and BPP 3, part 2 covers rows 100 to 250: height 150, start
        /// byte 640*100*3 = 192000, and 288000 bytes read.
        /// </summary>
        private MemoryStream ReadImagePart(string path, int part, BottomImageMap map)
        {
            MemoryStream res = new MemoryStream();
            uint height = part == 1
                ? map.SplitPoints.Count > 0
                    ? map.SplitPoints[0]
                    : map.Height
                : part > map.SplitPoints.Count
                    ? map.Height - map.SplitPoints[map.SplitPoints.Count - 1]
                    : map.SplitPoints[part - 1] - map.SplitPoints[part - 2];
            // The start row is the part's lower split boundary; the next line turns it into a byte
            // offset.
            uint start = part == 1 ? 0 : part > map.SplitPoints.Count ? map.SplitPoints[map.SplitPoints.Count - 1] : map.SplitPoints[part - 2];
            start = map.Width * start * map.BPP;
            uint read = map.Width * height * map.BPP;
            // The header describes a bitmap of exactly these rows. Its bit count is 8 times BPP,
            // e.g. 24 for BPP 3.
            BitmapHeader bmh = new BitmapHeader(read)
            {
                bih =
                {
                    biWidth = (int)map.Width,
                    biHeight = (int)height,
                    biBitCount = (short)(8 * map.BPP)
                }
            };
            byte[] bmd = new byte[read];
            // An empty path returns an empty stream, which the caller turns into an empty array.
            if (!string.IsNullOrEmpty(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    fs.Position = start;
                    fs.Read(bmd, 0, bmd.Length);
                }

                // Only the first bfOffBits bytes of the header are written, so the pixel data
                // begins right at the offset the header announces.
                res.Write(bmh.ToArray(), 0, bmh.bfh.bfOffBits);
                res.Write(bmd, 0, bmd.Length);
                res.Position = 0;
            }

            return res;
        }

        /// <summary>
        /// viewIdx -1 loads every view plus the strips, vehicle image and plate image. Any other
        /// value loads only that one view and leaves everything else at its defaults. options is
        /// passed through to LoadBottomImage.
        /// </summary>
        public static VideoSnapshots CreateSnapshotFromSource(IInspectionDataSource source, int frameIdx = 0, int prevIdx = -1, int viewIdx = -1, int options = 0)
        {
            VideoSnapshots result = new VideoSnapshots()
            {
                FramesIndx = frameIdx,
                _prevIdx = prevIdx
            };
            if (source != null && source.IsInitialized)
            {
                if (viewIdx == -1)
                {
                    result.CameraSnapshots = source.GetViewImages(frameIdx)
                        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToArray());
                    // The crop bounds are copied before LoadBottomImage runs, because its crop
                    // option reads them from this object.
                    result.BottomImageCrop.CropBegin = source.BottomImageCrop.CropBegin;
                    result.BottomImageCrop.CropEnd = source.BottomImageCrop.CropEnd;
                    result.LoadBottomImage(source, options);
                    result.LoadVehicleImage(source);
                    result.LoadPlateImage(source);
                }
                else
                {
                    result.CameraSnapshots = new Dictionary<int, byte[]>()
                    {
                        { viewIdx, source.GetViewImage(viewIdx, frameIdx).ToArray() }
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// All arrays and collections start non-null and empty, which lets IsEmpty and Size read
        /// lengths without null checks.
        /// </summary>
        public VideoSnapshots()
        {
            FramesIndx = 0;

            CameraSnapshots = new Dictionary<int, byte[]>();
            BottomImage = new byte[0];
            BottomLeftImage = new byte[0];
            BottomRightImage = new byte[0];
            VehicleImage = new byte[0];
            BottomImageCrop = new CropResults();
            PlateImage = new byte[0];
        }

        /// <summary>
        /// Uses the same part test as the file-based overload, but the strips come from the source
        /// as ready image streams.
        /// </summary>
        private void LoadBottomImage(IInspectionDataSource source, int options)
        {
            if (source != null && source.IsInitialized)
            {
                BottomImageMap map = source.BottomImageMap;
                if (map != null)
                {
                    int prevPart = GetBottomImagePartNumberFromFrameIndex(map, _prevIdx);
                    int currentPart = GetBottomImagePartNumberFromFrameIndex(map, FramesIndx);
                    if (currentPart != prevPart)
                    {
                        using (MemoryStream btm = source.GetBottomImage(BottomImagePosition.Center, currentPart))
                        using (MemoryStream bl = source.GetBottomImage(BottomImagePosition.Left, currentPart))
                        using (MemoryStream br = source.GetBottomImage(BottomImagePosition.Right, currentPart))
                        {
                            // options 0 keeps the source bytes as they are. Bit 1 crops the center
                            // strip and re-saves it as BMP, and bit 2 re-encodes it as JPEG. The
                            // left and right strips pass through unchanged in every case.
                            if (options == 0)
                            {
                                BottomImage = btm.ToArray();
                                BottomLeftImage = bl.ToArray();
                                BottomRightImage = br.ToArray();
                            }
                            else
                            {
                                // Image.FromStream needs btm to stay open while bottomImage is in
                                // use, which the enclosing using block covers.
                                Image bottomImage = Image.FromStream(btm);
                                MemoryStream b = new MemoryStream();

                                if ((options & 1) == 1)
                                {
                                    // A copy is passed by ref, so whatever CropImage writes back
                                    // lands in cc and leaves BottomImageCrop unchanged.
                                    CropResults cc = new CropResults()
                                    {
                                        CropBegin = BottomImageCrop.CropBegin,
                                        CropEnd = BottomImageCrop.CropEnd
                                    };
                                    Image crop = bottomImage.CropImage(ref cc, CropAlgo.YP2);
                                    bottomImage.Dispose();
                                    bottomImage = crop;
                                    bottomImage.Save(b, ImageFormat.Bmp);
                                }

                                if ((options & 2) == 2)
                                {
                                    // Truncating drops any BMP written by the crop branch, so with
                                    // options 3 the cropped image ends up as JPEG only.
                                    b.SetLength(0);
                                    bottomImage.Save(b, ImageFormat.Jpeg);
                                }

                                // If options has neither bit set, e.g. 4, b stays empty and
                                // BottomImage becomes an empty array.
                                b.Position = 0;
                                BottomImage = b.ToArray();
                                BottomLeftImage = bl.ToArray();
                                BottomRightImage = br.ToArray();
                                b.Close();
                                bottomImage.Dispose();
                            }
                        }
                    }
                }
            }
        }

        private void LoadVehicleImage(IInspectionDataSource source)
        {
            if (source != null && source.IsInitialized)
            {
                using (var veh = source.GetVehicleImage())
                {
                    // A null stream from the source gives an empty array instead of null.
                    VehicleImage = veh != null ? veh.ToArray() : new byte[0];
                }
            }
        }

        private void LoadPlateImage(IInspectionDataSource source)
        {
            if (source != null && source.IsInitialized)
            {
                using (var plate = source.GetPlateImage())
                {
                    // Like the vehicle image, a null plate stream becomes an empty array.
                    PlateImage = plate != null ? plate.ToArray() : new byte[0];
                }
            }
        }

        /// <summary>
        /// Maps a frame index to the undercarriage part containing it: the 1-based index of the
        /// first split point above idx. With SplitPoints [100, 250], idx 120 gives part 2 and idx
        /// 300 part 3. A negative idx is returned as is, so the default prevIdx -1 never matches a
        /// real part. No split points gives part 1, the whole image.
        /// </summary>
        private int GetBottomImagePartNumberFromFrameIndex(BottomImageMap map, int idx)
        {
            int part = idx;
            if (idx >= 0)
            {
                if (map.SplitPoints.Count > 0)
                {
                    try
                    {
                        var retVal = map.SplitPoints.First(x => x > idx);
                        part = map.SplitPoints.IndexOf(retVal) + 1;
                    }
                    catch (InvalidOperationException)
                    {
                        // No split point lies above idx, so idx is in the last part, after the
                        // final split point.
                        part = map.SplitPoints.Count + 1;
                    }
                }
                else
                {
                    part = 1;
                }
            }
            return part;
        }

        public bool IsEmpty
        {
            get
            {
                // Vehicle and plate images are not checked, so a snapshot holding only those still
                // reports empty.
                return FramesIndx == 0 && CameraSnapshots.Count == 0 && BottomImage.Length == 0 &&
                    BottomLeftImage.Length == 0 && BottomRightImage.Length == 0;

            }
        }

        public double Size
        {
            get
            {
                // Sums the lengths of every byte array and returns KiB rounded to two places; e.g.
                // 3000 bytes gives 3000/1024 = 2.93.
                int size = BottomImage.Length + BottomLeftImage.Length + BottomRightImage.Length + VehicleImage.Length + PlateImage.Length;
                foreach (var item in CameraSnapshots)
                    size += item.Value.Length;
                return Math.Round(size / 1024.0, 2);
            }
        }
    }
}
