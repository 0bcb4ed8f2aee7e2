using System;
using System.Collections.Generic;
using System.IO;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Forms.Components;

namespace DorvaFen.Core.Interfaces.Inspection
{
    /// <summary>
    /// The files of one inspection, served frame by frame.
    /// </summary>
    public interface IInspectionDataSource
    {
        bool IsInitialized { get; }

        DateTime InspectionDateTime { get; }

        int BottomCaptureId { get; }

        RecordMap BottomCaptureMap { get; }

        /// <summary>
        /// Underside image rows per record of the bottom camera.
        /// </summary>
        double ImageToRecordRatio { get; }

        RecordMapHelper RecordMapHelper { get; }

        CropResults BottomImageCrop { get; }

        BottomImageMap BottomImageMap { get; }

        event EventHandler RecordsProcessed;

        bool Initialize(InspectionData data);

        void Clear();

        bool HasDetectionResults();

        string GetMatchingNumber(int frameIdx);

        /// <summary>
        /// Part is 1-based.
        /// </summary>
        MemoryStream GetBottomImage(BottomImagePosition position, int part);

        MemoryStream GetViewImage(int viewId, int frameIdx);

        Dictionary<int, MemoryStream> GetViewImages(int frameIdx, RecordCropBounds cropBounds = null);

        MemoryStream GetVehicleImage();

        MemoryStream GetPlateImage();
    }
}
