/*
 * Exercises the plugin registry and the runtime pieces that depend on it. ConfigurationManager
 * looks up attributed types from plugin assemblies and from this assembly. InspectionDevice is
 * checked with TestSensor for reconnection and registry lookups, GlobalStateWatcher for channel
 * states, and Protocol for file output. Lookups are keyed by the Guid strings declared on the test
 * types, and device tests reach the hardware object through TestSensor.Created.
 * SoftwareSettingsManager.Settings is static, so the protocol test sets it and clears it at the
 * end.
 */
using System;
using System.IO;
using System.Linq;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Services.ExecutionParameters;
using DorvaFen.Tests.Scenario;
using Xunit;

namespace DorvaFen.Tests.Plugins
{
    public class PluginRegistryTests
    {
        [Fact]
        public void PluginAssembliesBesideTheLibraryAreListedByTheirAttributes()
        {
            // The plugin assembly is found among the external assemblies, and its attributed types
            // fill each info dictionary under their keys.
            Assert.Contains(ConfigurationManager.GetExternalAssemblies(), a => a.GetName().Name == "DorvaFen.Hardware.TestPlugin");

            var camera = ConfigurationManager.AllDevicesInfo["plugin-camera"];
            Assert.Equal(("PluginCamera", ObjectType.Camera, "Камера модуля"), (camera.DeviceClass.Name, camera.DeviceType, camera.DeviceName));
            Assert.Contains("plugin-camera", ConfigurationManager.CameraInfo.Keys);
            Assert.Equal("PluginCameraParameters", ConfigurationManager.ParametersInfo["plugin-camera-parameters"].ParametersClass.Name);
            Assert.Equal("Запись модуля", ConfigurationManager.ServiceInfo["plugin-record"].ToString());
            Assert.Equal(CondParam.Movement, ConfigurationManager.ConditionParametersInfo["plugin-motion"].Type);
            Assert.Equal("PluginCameraActions", ConfigurationManager.ActionsInfo["plugin-camera-actions"].ActionClass.Name);
            Assert.Equal("Анализатор модуля", ConfigurationManager.ImageAnalyzersInfo["plugin-analyzer"].ImageAnalyzerName);
            Assert.Equal("CSV", ConfigurationManager.DbReportProvidersInfo["plugin-csv"].DbReportProviderFormat);
            // Only plugin-motion is listed as a condition parameter for the plugin camera.
            Assert.Equal(new[] { "plugin-motion" }, ConfigurationManager.GetConditionParamForDevice("plugin-camera").Select(p => p.Guid));

            // Localized names come from LocalName attributes, including TestSensorMode.Sensitive
            // from this assembly.
            Assert.Equal("Камера", ObjectType.Camera.GetLocaleInformation().Value);
            Assert.Equal(VehicleDirection.Exit, ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>("Выезд"));
            Assert.Equal(TestSensorMode.Sensitive, ConfigurationManager.GetEnumValueByLocalizedName<TestSensorMode>("Чувствительный"));
        }

        [Fact]
        public void AHardwareErrorReconnectsOnceAndAClosedDeviceStaysClosed()
        {
            // This guid matches no registered hardware: Init fails, and Close still leaves the
            // device disconnected.
            var lost = new InspectionDevice(new HardwareDescriptor { Channel = 24, Guid = "absent", Id = 2 });
            Assert.False(lost.Init().Result);
            lost.Close();
            Assert.Equal(DorvaFen.Core.Classes.Events.Hardware.DeviceConnectionState.DISCONNECTED, lost.ConnectionState);

            var device = new InspectionDevice(new HardwareDescriptor { Channel = 24, Guid = TestSensor.Guid, Id = 1 });
            Assert.True(device.Init().Result);
            // The device's sensor is taken as the last one created, so no other sensor may be made
            // in between.
            var sensor = TestSensor.Created.Last();
            // Two errors in a row lead to a single reconnect: Opened goes from 1 after Init to 2,
            // not 3.
            sensor.Fail();
            sensor.Fail();
            // The reconnect does not happen on this thread, so the test waits before checking.
            System.Threading.Thread.Sleep(2500);
            Assert.Equal(2, sensor.Opened);

            // After Close, an error no longer reopens the sensor.
            device.Close();
            sensor.Fail();
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(2, sensor.Opened);
        }

        [Fact]
        public void AnInspectionDeviceDrivesItsHardwareAndTheChannelStateFollowsMalfunctions()
        {
            // The registry returns this same device for channel 21, the sensor guid and id 1, and
            // a MissingDevice for an unknown id.
            var (device, sensor) = TestDevices.Sensor(21, 1);
            Assert.Same(device, InspectionDevice.GetBasicDevice(21, TestSensor.Guid, 1));
            Assert.IsType<MissingDevice>(InspectionDevice.GetBasicDevice(21, TestSensor.Guid, 2));
            // The sensor's only service is TestLaunchService, from the default of its Services
            // property.
            Assert.Equal(new[] { TestLaunchService.Guid }, ConfigurationManager.GetSupportedServices(21)[device].Keys);
            Assert.Equal(DorvaFen.Core.Classes.Events.Hardware.DeviceConnectionState.CONNECTED, device.GetConnectionState());

            // UpdateParameters hands the descriptor's parameters to the sensor's SetParameters.
            device.Descriptor.Parameters = new TestSensorParameters { Threshold = 5 };
            Assert.True(device.UpdateParameters().Result);
            Assert.Equal(5, ((TestSensorParameters)sensor.Parameters).Threshold);

            sensor.Signaled = true;
            // StateMatchedWith defers to the sensor, which compares only the signal.
            Assert.True(device.StateMatchedWith(TestDevices.Signaled(true)));
            Assert.False(device.StateMatchedWith(TestDevices.Signaled(false)));

            // Stopping the service calls ExecuteService with a launch parameter whose IsLaunched
            // is false.
            Assert.True(device.SetServicesLaunchedState(typeof(TestLaunchService), false));
            Assert.False(((LaunchParameter)sensor.ExecutedServices.Last().Item2).IsLaunched);

            // The watcher knows channel 21 only, so an unknown channel such as 99 reports
            // Неизвестно.
            GlobalStateWatcher.Init(new System.Collections.Generic.List<SystemConfiguration> { new SystemConfiguration { Channel = 21 } });
            Assert.Equal(System.Drawing.Color.Green, GlobalStateWatcher.EvaluateChannelState(21).ChannelStatusColor);
            // A remote server malfunction lowers the state to limited; adding NoStoragePlace turns
            // it red and flags out-of-space.
            GlobalStateWatcher.AddMalfunction(Malfunction.InspectorRemoteServerConnection, 21);
            var state = GlobalStateWatcher.EvaluateChannelState(21);
            Assert.Equal(("Ограниченное", "Нет связи удалённого сервера"), (state.ChannelStatusDescription, state.MalfunctionDescription));
            GlobalStateWatcher.AddMalfunction(Malfunction.NoStoragePlace, 21);
            Assert.Equal(System.Drawing.Color.Red, GlobalStateWatcher.EvaluateChannelState(21).ChannelStatusColor);
            Assert.True(GlobalStateWatcher.IsOutOfSpaceDetected());
            // Both malfunctions are removed together by combining their flags, which leaves
            // channel 21 without either.
            GlobalStateWatcher.RemoveMalfunction(Malfunction.NoStoragePlace | Malfunction.InspectorRemoteServerConnection, 21);
            Assert.Equal("Неизвестно", GlobalStateWatcher.EvaluateChannelState(99).ChannelStatusDescription);
        }

        [Fact]
        public void TheProtocolKeepsOperatorActionsOnlyWhenTracked()
        {
            using (var recording = new TestRecording())
            {
                // Protocol writes under SavePath from the static settings; tracking is off for the
                // first entry.
                SoftwareSettingsManager.Settings = new SoftwareSettings { Protocol = new ProtocolSettings { TrackActions = false, SavePath = recording.Folder, PeriodOfDays = 2 } };
                Protocol.AddToProtocol("не записано", Protocol.TypeOfInfo.OperatorActionInfo);
                Assert.Empty(Directory.GetFiles(recording.Folder));

                // A file named three days back is older than the PeriodOfDays of 2 and is expected
                // to be deleted when the next entry is written.
                var old = recording.PathOf(DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd") + ".txt");
                File.WriteAllText(old, "old");
                SoftwareSettingsManager.Protocol.TrackActions = true;
                Protocol.AddToProtocol("Окно открыто", Protocol.TypeOfInfo.OperatorActionInfo);

                // Files are named yyyy-MM-dd by day, and entries appear as the type in brackets
                // followed by the text.
                var today = File.ReadAllText(recording.PathOf(DateTime.Today.ToString("yyyy-MM-dd") + ".txt"));
                Assert.Contains("[OperatorActionInfo] Окно открыто", today);
                Assert.DoesNotContain("не записано", today);
                Assert.False(File.Exists(old));
                // Cleared so that these settings do not carry into other tests.
                SoftwareSettingsManager.Settings = null;
            }
        }
    }
}
