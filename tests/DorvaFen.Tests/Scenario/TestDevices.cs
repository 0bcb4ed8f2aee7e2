using System.Linq;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Tests.Plugins;
using Xunit;

namespace DorvaFen.Tests.Scenario
{
    /// <summary>
    /// Registered inspection devices over test sensors.
    /// </summary>
    internal static class TestDevices
    {
        /// <summary>
        /// The registered device at the place, made and connected on first use, and its sensor.
        /// </summary>
        public static (InspectionDevice, TestSensor) Sensor(int channel, int id)
        {
            if (ConfigurationManagerDevice(channel, id) is InspectionDevice existing)
                return (existing, Sensors[(channel, id)]);

            var device = new InspectionDevice(new HardwareDescriptor { Channel = channel, Guid = TestSensor.Guid, Id = id, Type = ObjectType.Sensor });
            Assert.True(device.Init().Result);
            Sensors[(channel, id)] = TestSensor.Created.Last();
            return (device, Sensors[(channel, id)]);
        }

        private static readonly System.Collections.Generic.Dictionary<(int, int), TestSensor> Sensors = new System.Collections.Generic.Dictionary<(int, int), TestSensor>();

        private static BasicDevice ConfigurationManagerDevice(int channel, int id) =>
            Sensors.ContainsKey((channel, id)) ? Core.Classes.Helpers.ConfigurationManager.GetBasicDeviceReference(channel, TestSensor.Guid, id) : null;

        /// <summary>
        /// A required state: the sensor signalled, or not.
        /// </summary>
        public static BasicState Signaled(bool signaled) =>
            new BasicState(new System.Collections.Generic.List<ISimpleState>
            {
                new EnumSimpleState(TestStateParameter.Guid, CondParam.State) { ParamValue = signaled ? CondParamValue.Active : CondParamValue.None }
            });
    }
}
