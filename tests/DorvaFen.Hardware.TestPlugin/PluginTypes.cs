/*
 * Declares one of each pluggable kind (camera, camera parameters, service, condition parameter,
 * camera actions, image analyzer with its parameters, report formatter), each marked with an
 * attribute whose Guid string the others cite. The camera's attribute names "plugin-motion", and
 * its Services property returns "plugin-record"; these match the Guids on the condition parameter
 * and the service. The parameter, service and actions attributes point back at PluginCamera by
 * type. Only the analyzer holds real logic: it rates a whole image by mean brightness and compares
 * two images over a 16-pixel grid, using the threshold from its parameters object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces.Database;
using DorvaFen.Core.Interfaces.Hardware;
using DorvaFen.Core.Interfaces.ImageAnalyzers;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Interfaces.Settings;
using DorvaFen.Core.Services.ExecutionParameters;

namespace DorvaFen.Hardware.TestPlugin
{
    /// <summary>
    /// Every member returns a fixed value or does nothing, so the camera always reports itself
    /// open, connected and configured.
    /// </summary>
    [Hardware(Guid = "plugin-camera", Type = ObjectType.Camera, Name = "Камера модуля", ConditionParamsGuids = new[] { "plugin-motion" })]
    public class PluginCamera : ICamera
    {
        // The empty accessors drop any handler, so subscribers are never called.
        public event EventHandler<HardwareEventArgs> HardwareEvent { add { } remove { } }
        // Matches the Guid on PluginRecordService's attribute, which in turn lists this camera as
        // a supported target.
        public IEnumerable<string> Services => new[] { "plugin-record" };
        public bool IsMultiChannel => false;
        public bool SupportsRTSP => true;
        public string RTSPUrl => "rtsp://127.0.0.1/plugin";
        public bool Open() => true;
        public void Close() { }
        public bool IsConnected(IHardwareParameters parameters) => true;
        public Task<bool> SetParameters(IHardwareParameters parameters) => Task.FromResult(true);
        public void Prepare(IServiceParameters parameters) { }
        public void SetMilestone(DateTime dt, bool ignore) { }
        public bool GetResults(InspectionFinishedEventArgs args) => true;
        public void Clear() { }
        public string GetAdditionalInfo() => string.Empty;
        public void ExecuteService(string serviceGuid, IExecutionParameter parameter) { }
    }

    [HardwareParameters(Guid = "plugin-camera-parameters", Type = ObjectType.Camera, SupportedHardwareTypes = new[] { typeof(PluginCamera) })]
    public class PluginCameraParameters : IHardwareParameters
    {
        public int Exposure { get; set; }
    }

    /// <summary>
    /// Links to the camera by type and to LaunchParameter as its execution parameter; the class
    /// itself has no members.
    /// </summary>
    [Service(Guid = "plugin-record", Description = "Запись модуля", SupportedTargets = new[] { typeof(PluginCamera) }, SupportedExecutionParameters = new[] { typeof(LaunchParameter) })]
    public class PluginRecordService
    {
    }

    [ConditionParameter(Guid = "plugin-motion")]
    public class PluginMotionParameter : IConditionParameter
    {
        /// <summary>
        /// Repeats the Guid given on the class attribute.
        /// </summary>
        public string Guid => "plugin-motion";
        public CondParam Type => CondParam.Movement;
        public CondParamType PropertyType => CondParamType.Enum;
        public IEnumerable<CondParamValue> ParameterProperty => new[] { CondParamValue.Detected };
    }

    [HardwareActions(Guid = "plugin-camera-actions", SupportedHardwareTypes = new[] { typeof(PluginCamera) })]
    public class PluginCameraActions
    {
    }

    /// <summary>
    /// Checks a reference by its mean brightness and compares two images cell by cell.
    /// </summary>
    [ImageAnalyzer(Guid = "plugin-analyzer", Name = "Анализатор модуля")]
    public class PluginAnalyzer : IImageAnalyzer, IImageComparer
    {
        /// <summary>
        /// Side of each square comparison cell, in pixels.
        /// </summary>
        private const int Cell = 16;
        /// <summary>
        /// Defaults stay in use until SetParameters supplies a matching object.
        /// </summary>
        private PluginAnalyzerParameters _parameters = new PluginAnalyzerParameters();

        /// <summary>
        /// A null or differently typed argument leaves the current parameters in place rather than
        /// clearing them.
        /// </summary>
        public void SetParameters(IImageAnalyzerParameters parameters) => _parameters = parameters as PluginAnalyzerParameters ?? _parameters;

        public ImageAnalyzisConclusion AnalyzeImage(Bitmap image)
        {
            var mean = Brightness(image, new Rectangle(Point.Empty, image.Size));
            // Means below 0.15 are too dark and above 0.85 too bright; the bounds themselves count
            // as valid, so a mean of exactly 0.85 passes.
            return mean < 0.15 ? ImageAnalyzisConclusion.ImageTooDark : mean > 0.85 ? ImageAnalyzisConclusion.ImageTooBright : ImageAnalyzisConclusion.ImageIsValid;
        }

        /// <summary>
        /// The current image is read over the reference's grid, so it has to be at least as large
        /// as the reference; the ref parameter is not reassigned here.
        /// </summary>
        public List<Rectangle> CompareImages(Bitmap reference, ref Bitmap current, out ImageComparisonConclusion conclusion)
        {
            var zones = new List<Rectangle>();
            // Only whole cells are visited and leftover edge strips are skipped: an 800×300
            // reference gives 50 columns by 18 rows, 900 cells, and ignores its bottom 12 pixel
            // rows.
            for (var y = 0; y + Cell <= reference.Height; y += Cell)
                for (var x = 0; x + Cell <= reference.Width; x += Cell)
                {
                    var cell = new Rectangle(x, y, Cell, Cell);
                    // A cell is flagged when the two mean brightnesses differ by more than
                    // Threshold; 0.50 against 0.75 differs by 0.25 and is flagged at the default
                    // 0.2.
                    if (Math.Abs(Brightness(reference, cell) - Brightness(current, cell)) > _parameters.Threshold)
                        zones.Add(cell);
                }
            // Images that differ in every cell are not comparable at all, and have no zones.
            if (zones.Count == (reference.Width / Cell) * (reference.Height / Cell))
            {
                // The cell count above uses the same integer division as the loop bounds, so this
                // branch also catches a reference under 16 pixels on a side, where both counts are
                // zero.
                conclusion = ImageComparisonConclusion.ImagesAreNotComparable;
                return new List<Rectangle>();
            }
            // Some but not all cells flagged means suspicious zones; none flagged means none.
            conclusion = zones.Count > 0 ? ImageComparisonConclusion.SuspiciousZonesDetected : ImageComparisonConclusion.NoSuspiciousZones;
            return zones;
        }

        /// <summary>
        /// Averages HSL lightness, from 0 to 1, over every second pixel in both directions,
        /// starting at the area's top-left corner.
        /// </summary>
        private static double Brightness(Bitmap image, Rectangle area)
        {
            double sum = 0;
            for (var y = area.Top; y < area.Bottom; y += 2)
                for (var x = area.Left; x < area.Right; x += 2)
                    sum += image.GetPixel(x, y).GetBrightness();
            // The divisor equals the number of sampled pixels: for a 16×16 cell, (17/2)·(17/2) =
            // 8·8 = 64, the eight rows and eight columns the loops visit.
            return sum / ((area.Width + 1) / 2 * ((area.Height + 1) / 2));
        }
    }

    [ImageAnalyzerParameters(Guid = "plugin-analyzer-parameters", SupportedAnalyzerTypes = new[] { typeof(PluginAnalyzer) })]
    public class PluginAnalyzerParameters : IImageAnalyzerParameters
    {
        // The default 0.2 is how far two cells' mean brightness may differ before CompareImages
        // flags the cell.
        [SerializableValue(0)]
        [DisplayValue(ValueType = ParameterValueType.Float)]
        [LocalName(Locales.Ru, "Порог различия")]
        public double Threshold { get; set; } = 0.2;

        // Restores the same 0.2 the property initializer sets.
        public void SetDefaults() => Threshold = 0.2;
    }

    [DbReportFormatter(Guid = "plugin-csv", Format = "CSV")]
    public class PluginCsvFormatter : IDbReportFormatter
    {
    }
}
