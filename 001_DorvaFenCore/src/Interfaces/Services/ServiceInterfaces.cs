using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Interfaces.Services
{
    /// <summary>
    /// Parameter handed to a service when a device runs it.
    /// </summary>
    public interface IExecutionParameter : IUiString
    {
    }

    /// <summary>
    /// Settings handed to hardware before an inspection.
    /// </summary>
    public interface IServiceParameters
    {
        string FilePrefix { get; }

        HardwareDescriptor Descriptor { get; }

        IRenderTarget RenderTarget { get; }
    }
}
