namespace DorvaFen.Core.Interfaces.Settings
{
    /// <summary>
    /// Parameters of a hardware plug-in; the parameters panel shows its properties.
    /// </summary>
    public interface IHardwareParameters
    {
    }

    /// <summary>
    /// Settings of the application.
    /// </summary>
    public interface IApplicationSettings
    {
    }
}
