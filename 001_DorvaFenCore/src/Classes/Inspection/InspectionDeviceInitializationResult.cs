/*
 * Pairs a hardware descriptor with whether its device initialized. Both values are set only by the
 * constructor.
 */
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Classes.Inspection
{
    public class InspectionDeviceInitializationResult
    {
        public HardwareDescriptor Descriptor { get; private set; }

        public bool InitializationSuccessfull { get; private set; }

        public InspectionDeviceInitializationResult(HardwareDescriptor descriptor, bool initResult)
        {
            Descriptor = descriptor;
            InitializationSuccessfull = initResult;
        }
    }
}
