using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using DorvaFen.Core.Attributes;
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
    [Hardware(Guid = "plugin-camera", Type = ObjectType.Camera, Name = "Камера модуля", ConditionParamsGuids = new[] { "plugin-motion" })]
    public class PluginCamera : ICamera
    {
        public event EventHandler<HardwareEventArgs> HardwareEvent { add { } remove { } }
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

    [Service(Guid = "plugin-record", Description = "Запись модуля", SupportedTargets = new[] { typeof(PluginCamera) }, SupportedExecutionParameters = new[] { typeof(LaunchParameter) })]
    public class PluginRecordService
    {
    }

    [ConditionParameter(Guid = "plugin-motion")]
    public class PluginMotionParameter : IConditionParameter
    {
        public string Guid => "plugin-motion";
        public CondParam Type => CondParam.Movement;
        public CondParamType PropertyType => CondParamType.Enum;
        public IEnumerable<CondParamValue> ParameterProperty => new[] { CondParamValue.Detected };
    }

    [HardwareActions(Guid = "plugin-camera-actions", SupportedHardwareTypes = new[] { typeof(PluginCamera) })]
    public class PluginCameraActions
    {
    }

    [ImageAnalyzer(Guid = "plugin-analyzer", Name = "Анализатор модуля")]
    public class PluginAnalyzer : IImageAnalyzer
    {
        public void SetParameters(IImageAnalyzerParameters parameters) { }
        public ImageAnalyzisConclusion AnalyzeImage(Bitmap image) => ImageAnalyzisConclusion.ImageIsValid;
    }

    [ImageAnalyzerParameters(Guid = "plugin-analyzer-parameters", SupportedAnalyzerTypes = new[] { typeof(PluginAnalyzer) })]
    public class PluginAnalyzerParameters : IImageAnalyzerParameters
    {
        public void SetDefaults() { }
    }

    [DbReportFormatter(Guid = "plugin-csv", Format = "CSV")]
    public class PluginCsvFormatter : IDbReportFormatter
    {
    }
}
