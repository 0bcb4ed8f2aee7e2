/*
 * A sealed container for the three values passed to a service: a file prefix, a hardware
 * descriptor and a render target.
 */
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Classes.Settings
{
    public sealed class BasicServiceParameters : IServiceParameters
    {
        public string FilePrefix { get; set; }
        public HardwareDescriptor Descriptor { get; set; }
        public IRenderTarget RenderTarget { get; set; }
    }
}
