/*
 * Serves an inspection's view frames and bottom image to the rendering model from files on disk.
 * Initialize reads each view's ".map" file into RecordMapHelper and derives ImageToRecordRatio
 * from the bottom image height over the bottom map's record count. It then raises
 * RecordsProcessed. Frames are read by seeking to a record's offset in the view file. Most members
 * dereference _data, so they need a successful Initialize, and Clear empties both _data and the
 * maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces.Inspection;

namespace DorvaFen.Tests.Video
{
    /// <summary>
    /// The data source a program hands in: serves the view files of an inspection frame by frame and
    /// its underside image. The camera with the most records is the bottom one; detections are
    /// present when a ".det" file stands beside the underside image.
    /// </summary>
    internal sealed class TestInspection : IInspectionDataSource
    {
        private InspectionData _data;

        public bool IsInitialized => _data != null;
        public DateTime InspectionDateTime => _data.DT;
        public int BottomCaptureId => RecordMapHelper.FindMostFramesRecordMap().Item1;
        public RecordMap BottomCaptureMap => RecordMapHelper[BottomCaptureId];
        public double ImageToRecordRatio { get; private set; }
        public RecordMapHelper RecordMapHelper { get; } = new RecordMapHelper();
        public CropResults BottomImageCrop => _data.BottomImageCrop;
        public BottomImageMap BottomImageMap => BottomImageMap.TryRead(_data.BottomImage);

        public event EventHandler RecordsProcessed;

        /// <summary>
        /// A null argument returns false and leaves any earlier state untouched.
        /// </summary>
        public bool Initialize(InspectionData data)
        {
            if (data == null)
                return false;
            _data = data;
            foreach (var view in data.Views)
                RecordMap.ReadFromFile(view.Value + ".map", RecordMapHelper.GetRecordMap(view.Key));
            using (var image = ImageReader.FromFile(data.BottomImage))
                ImageToRecordRatio = (double)image.Height / BottomCaptureMap.RecordsCount;
            // Raised only after the maps and ratio are set, because listeners render straight
            // away; the model test shows frames rendered before Initialize returns.
            RecordsProcessed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void Clear()
        {
            _data = null;
            RecordMapHelper.ClearRecordMaps();
        }

        public bool HasDetectionResults() => File.Exists(Path.ChangeExtension(_data.BottomImage, ".det"));

        public string GetMatchingNumber(int frameIdx) => _data.VehicleInfo.PlateNumber;

        public MemoryStream GetBottomImage(BottomImagePosition position, int part) => new MemoryStream(File.ReadAllBytes(_data.BottomImage));

        public MemoryStream GetViewImage(int viewId, int frameIdx)
        {
            // frameIdx must lie within the view's records, or the indexing throws.
            var record = RecordMapHelper[viewId].Records[frameIdx];
            var data = new byte[record.RecordSize];
            using (var file = File.OpenRead(_data.Views[viewId]))
            {
                file.Position = record.RecordOffset;
                file.Read(data, 0, data.Length);
            }
            return new MemoryStream(data);
        }

        public Dictionary<int, MemoryStream> GetViewImages(int frameIdx, RecordCropBounds cropBounds = null) =>
            _data.Views.Keys.ToDictionary(id => id, id => GetViewImage(id, Math.Min(frameIdx, (int)RecordMapHelper[id].RecordsCount - 1)));

        public MemoryStream GetVehicleImage() => null;

        public MemoryStream GetPlateImage() => null;
    }
}
