/*
 * Device whose service calls do nothing and which adds no device details. Its UI text is the base
 * text with an unavailable prefix, so it stays visible in scenario listings.
 */
using System.Xml.Serialization;

using DorvaFen.Core.Interfaces.Services;

namespace DorvaFen.Core.Classes.Scenario
{
    public class MissingDevice : BasicDevice
    {
        public override void ExecuteService(string serviceGuid, IExecutionParameter parameter)
        {
            // Ничего не будем выполнять, пусть подключат нормальную конфигурацию!
        }

        public override string ToUiString()
        {
            return "НЕДОСТУПНО_" + base.ToUiString();
        }

        public override string GetDeviceInfo()
        {
            return string.Empty;
        }

        public MissingDevice() : base()
        {
        }

    }
}
