using System;

namespace DorvaFen.Core.Classes.Exceptions
{
    /// <summary>
    /// Step of the data provider start-up that failed.
    /// </summary>
    public enum ErrorOnStage
    {
        DataProviderInitialization,
        SoftwareSettingsInitialization
    }

    /// <summary>
    /// A data provider could not start or read its settings.
    /// </summary>
    public class DataProviderException : Exception
    {
        public ErrorOnStage Stage { get; }

        public DataProviderException(ErrorOnStage stage, string message) : base(message)
        {
            Stage = stage;
        }
    }

    /// <summary>
    /// A scenario cannot run.
    /// </summary>
    public class ScenarioException : Exception
    {
        public ScenarioException(string message) : base(message)
        {
        }
    }
}
