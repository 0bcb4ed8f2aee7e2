/*
 * Drives the settings panel through role changes and through each of its buttons, checking what is
 * enabled, shown and raised. The first test feeds init arguments for two privileged roles and then
 * an operator, checking button state after each. The second runs the panel in a host window
 * through a UiScript sequence, where the steps after a click answer the message boxes that click
 * opens. Each handler records a named string, so the final assertion checks both which events
 * fired and their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Auth;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Components
{
    public class AppSettingsPanelTests
    {
        /// <summary>
        /// Buttons the test expects enabled for admin and installer and disabled for operator.
        /// </summary>
        private static readonly string[] SettingsButtons = { "scenarioManagerButton", "recordSettingsButton", "remoteSettingsButton", "clearHistoryButton", "setDefaultWindowsPositionButton", "saveWindowsPositionButton", "protocolSettingsButton" };

        [Fact]
        public void RolesAndTheLicenceGateTheSettings()
        {
            var panel = new AppSettingsPanel();
            // Looks the control up by name on each call, so state is read fresh after every init.
            bool Enabled(string name) => UiScript.Find<Control>(panel, name).Enabled;

            foreach (var role in new[] { Roles.Admin, Roles.Installer })
            {
                // The same panel is reused, so each role's init replaces the previous state.
                panel.ProcessInitArgs(new AppInitializeArgs { Username = "Иванов", IdentityRole = role, VehicleType = TargetVehicleType.Auto });
                Assert.All(SettingsButtons, name => Assert.True(Enabled(name), name));
                // The reference settings button stays disabled even for these roles with the auto
                // vehicle type.
                Assert.False(Enabled("referenceSettingsButton"));
                // The access label shows the role's enum name next to the user name.
                Assert.Equal(("Иванов", role.ToString()), (UiScript.Find<Label>(panel, "usernameLabel").Text, UiScript.Find<Label>(panel, "accessLevelLabel").Text));
            }

            // Role and vehicle type change together here, so the assertions below depend on both
            // at once.
            panel.ProcessInitArgs(new AppInitializeArgs { IdentityRole = Roles.Operator, VehicleType = TargetVehicleType.Train });
            Assert.All(SettingsButtons.Append("referenceSettingsButton").Append("useAutostartCheckbox"), name => Assert.False(Enabled(name), name));
            // The vehicle number control button is hidden, not just disabled, in this combination.
            Assert.False(UiScript.Find<Button>(panel, "vehicleNumberControlSettingsButton").Visible);
        }

        [Fact]
        public void ModelSettingsShowAndEveryButtonRaisesItsRequest()
        {
            var panel = new AppSettingsPanel();
            var raised = new List<string>();
            // The handler fills index 1 of the name array, and the panel shows that name on the
            // first service button, the one for channel 1.
            panel.SystemDescriptionRequested += (s, names) => names[1] = "Въезд";
            panel.UserChangeRequested += (s, e) => raised.Add("user");
            panel.AutoStartValueChanged += (s, on) => raised.Add("autostart " + on);
            panel.SystemServiceRequested += (s, channel) => raised.Add("service " + channel);
            panel.ClearHistoryRequested += (s, e) => raised.Add("history");
            panel.RecordSettingsEditRequested += (s, e) => raised.Add("record");
            panel.ProtocolSettingsEditRequested += (s, e) => raised.Add("protocol");
            panel.ProtocolViewRequested += (s, e) => raised.Add("view protocol");
            panel.ScenariosEditRequested += (s, e) => raised.Add("scenarios");
            panel.RemoteConnectionEditReqested += (s, e) => raised.Add("remote");
            panel.SetWindowsDefaultPositionRequested += (s, e) => raised.Add("default windows");
            panel.SaveWindowsPositionRequested += (s, save) => raised.Add("save windows " + save);
            panel.ImageCompareSettingsRequested += (s, e) => raised.Add("compare");
            panel.ClosePanelRequested += (s, e) => raised.Add("close");
            panel.VehicleNumberControlSettingsRequested += (s, e) => raised.Add("numbers");

            new UiScript()
                .On<HostForm>(host =>
                {
                    // Admin role first, so every button is enabled before the clicks below.
                    panel.ProcessInitArgs(new AppInitializeArgs { IdentityRole = Roles.Admin, VehicleType = TargetVehicleType.Auto });
                    // With channel 1 the only existing channel, the first service button is
                    // enabled and the second disabled.
                    panel.OnModelSettingsUpdated(null, new ModelSettingsUpdatedEventArgs { AutoStartValue = true, ExistingChannels = new[] { 1 } });
                    Assert.True(UiScript.Find<CheckBox>(panel, "useAutostartCheckbox").Checked);
                    Assert.Equal("Сохранить положение окон", UiScript.Find<Button>(panel, "saveWindowsPositionButton").Text);
                    Assert.Equal(("Въезд", true, false), (UiScript.Find<Button>(panel, "firstSystemServiceModeButton").Text,
                        UiScript.Find<Button>(panel, "firstSystemServiceModeButton").Enabled, UiScript.Find<Button>(panel, "secondSystemServiceModeButton").Enabled));
                    // State set through init and model updates raises no events at all.
                    Assert.Empty(raised);

                    // Unchecking in code still raises AutoStartValueChanged with false, the first
                    // expected entry.
                    UiScript.Find<CheckBox>(panel, "useAutostartCheckbox").Checked = false;
                    foreach (var name in new[] { "changeUserButton", "firstSystemServiceModeButton", "clearHistoryButton", "recordSettingsButton", "protocolSettingsButton",
                                                 "viewProtocolButton", "remoteSettingsButton", "setDefaultWindowsPositionButton", "closePanelButton", "vehicleNumberControlSettingsButton" })
                        UiScript.Click(panel, name);
                    // This click opens a message box, which the next step answers Yes.
                    UiScript.Click(panel, "scenarioManagerButton");
                })
                .OnMessageBox("Yes")
                .On<HostForm>(host => UiScript.Click(panel, "saveWindowsPositionButton"))
                .OnMessageBox("Yes")
                .On<HostForm>(host =>
                {
                    // After the confirmed save the button switches to its clear-saved-positions
                    // label.
                    Assert.Equal("Очистить сохраненное положение окон", UiScript.Find<Button>(panel, "saveWindowsPositionButton").Text);
                    host.Close();
                })
                .Run(UiScript.Host(panel, 400, 900));

            // "service 1" carries the first service button's channel, and "save windows True"
            // comes from the confirmed save.
            Assert.Equal(new[] { "autostart False", "user", "service 1", "history", "record", "protocol", "view protocol", "remote", "default windows", "close", "numbers", "scenarios", "save windows True" }, raised.ToArray());
        }
    }
}
