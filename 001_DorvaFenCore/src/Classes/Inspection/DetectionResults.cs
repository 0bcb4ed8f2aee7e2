/*
 * Holds what an image analyzer found: the detected objects plus a record map drawn over the video
 * stream. Clear empties both so the same instance can be reused.
 */
using System.Collections.Generic;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.ImageAnalyzers;

namespace DorvaFen.Core.Classes.Inspection
{
    public class DetectionResults
    {
        public List<IDetectedObject> DetectedObjects { get; set; }

        /// <summary>
        /// Графическое представление видеопотока с обнаруженными объектами
        /// </summary>
        public RecordMap DetectionIntervalMap { get; set; }

        public DetectionResults()
        {
            DetectedObjects = new List<IDetectedObject>();
            DetectionIntervalMap = new RecordMap();
        }

        public void Clear()
        {
            // Both setters are public and can be given null, so Clear checks each one first.
            DetectedObjects?.Clear();
            DetectionIntervalMap?.Clear();
        }
    }
}
