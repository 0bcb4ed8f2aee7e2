/*
 * Holds a serializable crop begin/end pair and turns it into record bounds counted from the other
 * edge of an image of the given height.
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Images
{
    public class CropResults : IBinarySerializable
    {
        /// <summary>
        /// An equal pair, including the 0/0 left by Clear, counts as no crop.
        /// </summary>
        public bool IsSet => CropBegin != CropEnd;

        [SerializableValue(0)]
        public int CropBegin { get; set; }
        [SerializableValue(1)]
        public int CropEnd { get; set; }
        public RecordCropBounds RecordBounds { get; private set; }

        public CropResults()
        {
            Clear();
        }
        public void Clear()
        {
            CropBegin = 0;
            CropEnd = 0;
            RecordBounds = new RecordCropBounds();
        }
        public void SetRecordBounds(Int32 height)
        {
            RecordBounds.Begin = (UInt32)(IsSet ? height - CropEnd : 0);
            // With height 100, CropBegin 10 and CropEnd 40, Begin is 60 and End is 90; CropBegin 0
            // gives End 99.
            RecordBounds.End = (UInt32)(((UInt32)(height - CropBegin) == height) ? (height - 1) : (height - CropBegin));
        }
    }
}
