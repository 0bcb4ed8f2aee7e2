/*
 * A plain mutable detected object holding a timestamp, bounding rectangle, confidence and
 * description, with no checks on any value.
 */
using System;
using System.Drawing;
using DorvaFen.Core.Interfaces.ImageAnalyzers;

namespace DorvaFen.Core.Classes.Inspection
{
    public class SimpleDetectedObject : IDetectedObject
    {
        public DateTime DT { get; set; }

        public Rectangle Bounds { get; set; }

        public double Confidence { get; set; }

        public string Description { get; set; }
    }
}
