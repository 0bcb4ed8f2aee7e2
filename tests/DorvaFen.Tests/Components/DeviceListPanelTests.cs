/*
 * Builds the device tree panel from three descriptors (an initialized sensor, one whose
 * initialization failed, and a plugin camera) and checks node texts, the start/stop toggle, the
 * display priority radios and the properties dialog. The dialog edits the live device's parameters
 * through DeviceParametersUpdateRequested, which hands over the initialized InspectionDevice; the
 * final assertions read the edited values back from the hardware instance that device created. A
 * second pass removes that handler and checks the dialog still closes and reports the update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Auth;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Plugins;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Components
{
    public class DeviceListPanelTests
    {
        [Fact]
        public void TheHardwareTreeRaisesItsRequestsAndEditsDeviceParameters()
        {
            // All three share channel 23; only this one carries a parameters object.
            var sensor = new HardwareDescriptor { Channel = 23, Guid = TestSensor.Guid, Id = 1, Type = ObjectType.Sensor, ParametersGuid = TestSensorParameters.Guid, Parameters = new TestSensorParameters() };
            // No parameters and a failed init result, so its node reads unavailable.
            var broken = new HardwareDescriptor { Channel = 23, Guid = TestSensor.Guid, Id = 2, Type = ObjectType.Sensor };
            var camera = new HardwareDescriptor { Channel = 23, Guid = "plugin-camera", Id = 3, Type = ObjectType.Camera };
            var device = new InspectionDevice(sensor);
            // Init creates the sensor hardware; the last created instance is the one whose
            // parameters the dialog edits.
            Assert.True(device.Init().Result);
            var hardware = TestSensor.Created.Last();
            var panel = new DeviceListPanel(new RenderGuiInitializeArgs
            {
                AppInitializeArgs = new AppInitializeArgs { IdentityRole = Roles.Installer },
                ExistingHardware = new[] { sensor, broken, camera },
                InitializationResults = new[] { new InspectionDeviceInitializationResult(sensor, true), new InspectionDeviceInitializationResult(broken, false) }
            });
            var requests = new List<InspectionState>();
            var priorities = new List<DisplayPriority>();
            DeviceParametersUpdatedEventArgs updated = null;
            // Marking the request fulfilled plays the part of the model accepting it.
            panel.InspectionStateChangeRequested += (s, e) => { requests.Add(e.RequestedState); e.RequestFulfilled = true; };
            panel.DisplayPriorityChanged += (s, e) => priorities.Add(e);
            System.EventHandler<DeviceParametersUpdateRequestedEventArgs> giveDevice = (s, e) => e.Device = device;
            panel.DeviceParametersUpdateRequested += giveDevice;
            panel.DeviceParametersUpdated += (s, e) => updated = e;

            new UiScript()
                .On<HostForm>(host =>
                {
                    var tree = UiScript.Find<TreeView>(panel, "hardwareTreeView");
                    // Top-level nodes group devices by type, camera before sensor.
                    Assert.Equal(new[] { "Камера", "Датчик" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // Each sensor node's status comes from its InitializationResults entry.
                    Assert.Equal(new[] { "Тестовый датчик (ID: 1) - ОК", "Тестовый датчик (ID: 2) - устройство недоступно" }, tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));

                    var toggle = UiScript.Find<Button>(panel, "toggleInspectionButton");
                    toggle.PerformClick();
                    Assert.Equal(new[] { InspectionState.StartRequested }, requests.ToArray());
                    // After a start request the toggle stays disabled until the model reports its
                    // state.
                    Assert.False(toggle.Enabled);
                    panel.OnModelStateChanged(null, new ModelStateChangedEventArgs { InspectionInProgress = true });
                    // Reported inspection turns the text to stop and enables the button again.
                    Assert.Equal(("Остановить сканирование", true), (toggle.Text, toggle.Enabled));
                    toggle.PerformClick();
                    Assert.Equal(InspectionState.StopRequested, requests.Last());

                    UiScript.Find<RadioButton>(panel, "priorityToHistoryRadioButton").Checked = true;
                    UiScript.Find<RadioButton>(panel, "priorityToLiveRadioButton").Checked = true;
                    // Each checked radio raises its priority once, in the order checked.
                    Assert.Equal(new[] { DisplayPriority.Archieve, DisplayPriority.Live }, priorities.ToArray());

                    // The context menu's Tag names the node the properties item acts on, here the
                    // first sensor.
                    UiScript.Field<ContextMenuStrip>(panel, "hardwareContextMenu").Tag = tree.Nodes[1].Nodes[0];
                    UiScript.Field<ToolStripMenuItem>(panel, "propertiesMenuItem").PerformClick();
                })
                .On<Form>(dialog =>
                {
                    Assert.Equal("Свойства Тестовый датчик (ID: 1)", dialog.Text);
                    // As the final assertions map it, the first spinner sets Threshold and the
                    // second Gain.
                    var spinners = UiScript.All<NumericUpDown>(dialog).ToList();
                    spinners[0].Value = 42;
                    spinners[1].Value = 0.8m;
                    // Index 1 of the only combo box selects the Sensitive mode.
                    UiScript.All<ComboBox>(dialog).Single().SelectedIndex = 1;
                    // Text boxes inside numeric spinners are left out, leaving the address and
                    // calibration fields in that order.
                    var texts = UiScript.All<TextBox>(dialog).Where(t => !(t.Parent is UpDownBase)).ToList();
                    texts[0].Text = "10.0.0.7";
                    texts[1].Text = "/etc/sensor.cal";
                    UiScript.All<CheckBox>(dialog).Single().Checked = true;
                    // Moving the first available service across with ">>" makes it the only chosen
                    // service.
                    var available = UiScript.All<ListBox>(dialog).First();
                    available.SelectedIndex = 0;
                    UiScript.Click(dialog, ">>");
                    dialog.Close();
                })
                .On<HostForm>(host =>
                {
                    // Closing the dialog reports the descriptor, not the device, as updated.
                    Assert.Same(sensor, updated.UpdatedDevice);
                    // With no one to hand the device over, the dialog still closes cleanly.
                    panel.DeviceParametersUpdateRequested -= giveDevice;
                    // Cleared so the next assertion proves a fresh update was raised.
                    updated = null;
                    UiScript.Field<ToolStripMenuItem>(panel, "propertiesMenuItem").PerformClick();
                })
                .On<Form>(dialog => dialog.Close())
                .On<HostForm>(host =>
                {
                    Assert.Same(sensor, updated.UpdatedDevice);
                    host.Close();
                })
                .Run(UiScript.Host(panel));

            var parameters = (TestSensorParameters)hardware.Parameters;
            // The dialog edits the descriptor's parameters object itself, the same instance the
            // hardware holds.
            Assert.Same(sensor.Parameters, parameters);
            Assert.Equal((42, TestSensorMode.Sensitive, "10.0.0.7", 0.8, "/etc/sensor.cal", true), (parameters.Threshold, parameters.Mode, parameters.Address, parameters.Gain, parameters.Calibration, parameters.Heating));
            Assert.Equal(new[] { TestLaunchService.Guid }, parameters.Services.ToArray());

            // Parameters of a device with no identifier show with no services to choose.
            using (var unnamed = new HardwareParametersPanel(string.Empty, new TestSensorParameters(), Core.Attributes.ParameterVisibility.Runtime))
                Assert.All(UiScript.All<ListBox>(unnamed), list => Assert.Empty(list.Items));
        }
    }
}
