using System;
using System.Collections.Generic;
using System.Drawing;

namespace DorvaFen.Core.Interfaces.ImageAnalyzers
{
    /// <summary>
    /// An object a detection service found in a frame.
    /// </summary>
    public interface IDetectedObject
    {
        DateTime DT { get; }

        Rectangle Bounds { get; }

        double Confidence { get; }

        string Description { get; }
    }

    /// <summary>
    /// Parameters of an image analyzer plug-in; the parameters panel shows its properties.
    /// </summary>
    public interface IImageAnalyzerParameters
    {
        void SetDefaults();
    }

    /// <summary>
    /// Outcome of comparing an image with its reference.
    /// </summary>
    public enum ImageComparisonConclusion
    {
        Undefined,
        NoSuspiciousZones,
        SuspiciousZonesDetected,
        ImagesAreNotComparable,
        TooHighLuminanceLevelDifference,
        ComparableImageIsNotValid,
        ReferenceImageIsNotValid
    }

    /// <summary>
    /// Outcome of checking a reference image.
    /// </summary>
    public enum ImageAnalyzisConclusion
    {
        Undefined,
        ImageIsValid,
        ImageUnderexposed,
        ImageOverexposed,
        ImageTooDark,
        ImageTooBright
    }

    /// <summary>
    /// Plug-in that compares an image with its reference and finds the zones that differ.
    /// </summary>
    public interface IImageComparer
    {
        void SetParameters(IImageAnalyzerParameters parameters);

        List<Rectangle> CompareImages(Bitmap reference, ref Bitmap current, out ImageComparisonConclusion conclusion);
    }

    /// <summary>
    /// Plug-in that checks whether an image is fit to be a reference.
    /// </summary>
    public interface IImageAnalyzer
    {
        void SetParameters(IImageAnalyzerParameters parameters);

        ImageAnalyzisConclusion AnalyzeImage(Bitmap image);
    }
}
