using System;
using DorvaFen.Core.Classes.Scenario;

namespace DorvaFen.Core.Attributes
{
    /// <summary>
    /// A plug-in attribute keyed by a unique identifier.
    /// </summary>
    public interface IGuidAttribute
    {
        string Guid { get; }
    }

    /// <summary>
    /// Marks a hardware class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public ObjectType Type { get; set; }

        public string Name { get; set; }

        public string[] ConditionParamsGuids { get; set; } = new string[0];
    }

    /// <summary>
    /// Marks the parameters class of hardware.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareParametersAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public ObjectType Type { get; set; }

        public Type[] SupportedHardwareTypes { get; set; } = new Type[0];
    }

    /// <summary>
    /// Marks a service that hardware can run.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public string Description { get; set; }

        public Type[] SupportedTargets { get; set; } = new Type[0];

        public Type[] SupportedExecutionParameters { get; set; } = new Type[0];
    }

    /// <summary>
    /// Marks a scenario condition parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConditionParameterAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }
    }

    /// <summary>
    /// Marks the actions class of hardware.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareActionsAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public Type[] SupportedHardwareTypes { get; set; } = new Type[0];
    }

    /// <summary>
    /// Marks an image analyzer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ImageAnalyzerAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Marks the parameters class of image analyzers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ImageAnalyzerParametersAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public Type[] SupportedAnalyzerTypes { get; set; } = new Type[0];
    }

    /// <summary>
    /// Marks a report formatter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DbReportFormatterAttribute : Attribute, IGuidAttribute
    {
        public string Guid { get; set; }

        public string Format { get; set; }
    }
}
