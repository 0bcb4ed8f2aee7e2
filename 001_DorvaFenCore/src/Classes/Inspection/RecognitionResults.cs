/*
 * Holds one plate recognition result; Clear disposes both bitmaps but leaves the fields
 * referencing them.
 */
using System;
using System.Drawing;

namespace DorvaFen.Core.Classes.Inspection
{
    public class RecognitionResults
    {
        public DateTime DT;
        public string PlateNumber;
        public Bitmap PlateImage;
        public Bitmap VehicleImage;

        public void Clear()
        {
            PlateImage?.Dispose();
            VehicleImage?.Dispose();
        }
    }
}
