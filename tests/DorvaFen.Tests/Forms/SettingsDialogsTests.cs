/*
 * Drives three settings dialogs through their controls and checks what each one hands back. The
 * connection dialog is built from settings and shown once through UiScript. It is then edited by
 * setting control values directly and read through GetSettings, and a real empty database is
 * generated to check how full paths are parsed. The report dialog is fed by the nested ReportData
 * stub, whose recorded bound requests and fixed history ranges let the test follow how the server
 * choice drives channel lists, picker limits and the time filter. The record and protocol dialogs
 * are edited without being shown and then read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Interfaces.Database;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Forms
{
    public class SettingsDialogsTests
    {
        /// <summary>
        /// Stub data source for the report dialog: four servers with two channels each, except КПП
        /// 3, which has none, and history bounds chosen per server.
        /// </summary>
        private class ReportData : IDbReportDataProvider
        {
            public static readonly DateTime From = new DateTime(2024, 3, 1, 8, 0, 0);
            /// <summary>
            /// Each (server, channel) pair passed to GetHistoryBounds is appended here in call
            /// order; the report test expects exactly one entry, both parts empty, by the time the
            /// dialog is showing.
            /// </summary>
            public readonly List<(string, string)> BoundsAsked = new List<(string, string)>();

            /// <summary>
            /// "КПП 3" has no history; "КПП 4" has half a minute of it, a year back.
            /// </summary>
            public (DateTime From, DateTime To) GetHistoryBounds(string server, string channel)
            {
                BoundsAsked.Add((server, channel));
                if (server == "КПП 3")
                    return (default, default);
                if (server == "КПП 4")
                    return (From.AddYears(-1), From.AddYears(-1).AddSeconds(30));
                // Any other server, including an empty name, spans from From: two days for КПП 2
                // and ten days otherwise; the ten-day end is what the to picker shows before any
                // server is chosen.
                return (From, From.AddDays(server == "КПП 2" ? 2 : 10));
            }

            public IEnumerable<string> GetServerList() => new[] { "КПП 1", "КПП 2", "КПП 3", "КПП 4" };

            /// <summary>
            /// Channels are the server name with each of two suffixes, in that order; КПП 3 gets an
            /// empty array, which the test uses to see the time filter disabled.
            /// </summary>
            public IEnumerable<string> GetChannelList(string server) => server == "КПП 3" ? new string[0] : new[] { server + " въезд", server + " выезд" };
        }

        [Fact]
        public void TheConnectionDialogShowsAndReturnsTheSettings()
        {
            using (var db = new TestDatabase())
            {
                // The form is built from settings naming a directory and a local name, and its
                // path field is expected to show the two joined.
                var form = new DBConnectionParametersForm(new DbConfigurationSettings { Directory = db.Settings.Directory, LocalDbName = "site", Server = "127.0.0.1", Port = 3050 });
                // The path box is not looked up by name here; it is taken as the first text box
                // whose text ends with the local name.
                var path = UiScript.All<TextBox>(form).First(t => t.Text.EndsWith("site"));
                Assert.Equal(Path.Combine(db.Settings.Directory, "site"), path.Text);
                Assert.Equal(db.Settings.Directory, form.GetSettings.Directory);
                // Shown through UiScript: the callback runs while the dialog is up, compares the
                // heights of the address and port controls, and has to close the dialog for Run to
                // return.
                new UiScript().On<DBConnectionParametersForm>(dialog =>
                {
                    Assert.Equal(UiScript.Find<TextBox>(dialog, "dbServerAddressField").Height, UiScript.Find<NumericUpDown>(dialog, "dbServerPortSpinner").Height);
                    dialog.Close();
                }).Run(form);

                // The controls stay usable after the dialog closes, so values set on them directly
                // must show up in GetSettings; the full path is split back into the directory and
                // a name that here keeps its .fdb extension.
                path.Text = Path.Combine(db.Settings.Directory, "archive.fdb");
                UiScript.Find<TextBox>(form, "dbServerAddressField").Text = "192.0.2.10";
                UiScript.Find<NumericUpDown>(form, "dbServerPortSpinner").Value = 3051;
                UiScript.Find<TextBox>(form, "usernameField").Text = "OPERATOR";
                UiScript.Find<TextBox>(form, "passwordField").Text = "секрет";
                var settings = form.GetSettings;
                Assert.Equal((db.Settings.Directory, "archive.fdb", "192.0.2.10", 3051, "OPERATOR", "секрет"),
                    (settings.Directory, settings.LocalDbName, settings.Server, settings.Port, settings.UserId, settings.Password));

                // GenerateEmptyDb creates the database file from db.Settings so that AddFullPath
                // can find it; for that existing file the extension is dropped from LocalDbName
                // and DbFileExists is true.
                Assert.True(FirebirdDbContext.GenerateEmptyDb(db.Settings, out _));
                var found = new DbConfigurationSettings().AddFullPath(Path.Combine(db.Settings.Directory, "site.fdb"));
                Assert.Equal((db.Settings.Directory, "site", true), (found.Directory, found.LocalDbName, found.DbFileExists));
                // For a file that does not exist, AddFullPath still takes the directory from the
                // path.
                Assert.Equal("/nowhere", new DbConfigurationSettings { Directory = "/nowhere" }.AddFullPath("/nowhere/missing.fdb").Directory);
            }
        }

        [Fact]
        public void TheReportDialogOffersServersChannelsBoundsAndFormats()
        {
            var data = new ReportData();
            var form = new DbReportParametersForm(data);
            new UiScript()
                .On<DbReportParametersForm>(dialog =>
                {
                    // Exactly one bounds request, with empty server and channel, has been made
                    // before any filter is set, and its ten-day end has become the to picker's
                    // value.
                    Assert.Equal(("", ""), data.BoundsAsked.Single());
                    var to = UiScript.Find<DateTimePicker>(dialog, "toDTPicker");
                    Assert.Equal(ReportData.From.AddDays(10), to.Value);

                    var useServer = UiScript.Find<CheckBox>(dialog, "useServerFilterCheckBox");
                    var servers = UiScript.Find<ComboBox>(dialog, "serverComboBox");
                    var channels = UiScript.Find<ComboBox>(dialog, "channelComboBox");
                    var useTime = UiScript.Find<CheckBox>(dialog, "useTimeFilterCheckBox");
                    // Both filters are switched on first, so the later server selections fill the
                    // channel list and move the picker limits.
                    useServer.Checked = true;
                    UiScript.Find<CheckBox>(dialog, "useChannelFilterCheckBox").Checked = true;
                    // Each server brings its own channels and bounds, even a short history long
                    // past, or none; turning the server filter off and on lists the channels once.
                    servers.SelectedIndex = 3;
                    Assert.Equal(new[] { "КПП 4 въезд", "КПП 4 выезд" }, channels.Items.Cast<string>());
                    Assert.Equal(ReportData.From.AddYears(-1).AddSeconds(30), to.MaxDate);
                    // КПП 3 has no channels and zero bounds, which leaves the channel list empty
                    // and disables the time filter.
                    servers.SelectedIndex = 2;
                    Assert.Equal((0, false), (channels.Items.Count, useTime.Enabled));
                    // Turning the server filter off and on goes back to the first server: the list
                    // holds КПП 1's two channels once, not twice, and the time filter is enabled
                    // again.
                    useServer.Checked = false;
                    useServer.Checked = true;
                    Assert.Equal(new[] { "КПП 1 въезд", "КПП 1 выезд" }, channels.Items.Cast<string>());
                    Assert.True(useTime.Enabled);
                    servers.SelectedIndex = 1;
                    Assert.Equal(new[] { "КПП 2 въезд", "КПП 2 выезд" }, channels.Items.Cast<string>());
                    // MaxDate follows the selected server's end bound, From plus two days for КПП
                    // 2, and this is the To reported after the dialog closes.
                    Assert.Equal(ReportData.From.AddDays(2), to.MaxDate);

                    // With the period option chosen, from is moved five hours past From; direction
                    // index 2 is expected to give Exit, and the format is chosen by its key
                    // through SelectedValue.
                    useTime.Checked = true;
                    UiScript.Find<RadioButton>(dialog, "periodRadioButton").Checked = true;
                    UiScript.Find<DateTimePicker>(dialog, "fromDTPicker").Value = ReportData.From.AddHours(5);
                    UiScript.Find<CheckBox>(dialog, "useDirectionFilterCheckBox").Checked = true;
                    UiScript.Find<ComboBox>(dialog, "directionComboBox").SelectedIndex = 2;
                    var format = UiScript.Find<ComboBox>(dialog, "reportFormatComboBox");
                    format.SelectedValue = "plugin-csv";
                    dialog.Close();
                })
                .Run(form);

            // Read after the dialog closes: no channel was picked for КПП 2, so its first channel
            // is expected, and the plate number stays empty.
            var (parameters, formatter) = form.GetParameters;
            Assert.Equal(("КПП 2", "КПП 2 въезд", "", VehicleDirection.Exit), (parameters.Server, parameters.Channel, parameters.PlateNumber, parameters.Direction));
            Assert.Equal((ReportData.From.AddHours(5), ReportData.From.AddDays(2)), (parameters.From, parameters.To));
            // The plugin-csv key chosen in the dialog yields the formatter whose type name is
            // checked.
            Assert.Equal("PluginCsvFormatter", formatter.GetType().Name);
        }

        [Fact]
        public void RecordAndProtocolDialogsReturnTheirEdits()
        {
            // The record form starts with auto clear on, but the clear-old spinner stays disabled
            // until its own checkbox is ticked.
            var record = new RecordSettingsForm(new RecordSettings { RecordDir = "/data/records", UseAutoClear = true, ClearOldDepth = 30, DiskSpaceThreshold = 15 });
            Assert.Equal("/data/records", UiScript.Find<TextBox>(record, "recordPathTextBox").Text);
            Assert.False(UiScript.Find<NumericUpDown>(record, "clearDepthSpinner").Enabled);
            UiScript.Find<CheckBox>(record, "useClearOldRecordsCheckBox").Checked = true;
            Assert.True(UiScript.Find<NumericUpDown>(record, "clearDepthSpinner").Enabled);
            UiScript.Find<NumericUpDown>(record, "clearDepthSpinner").Value = 45;
            UiScript.Find<CheckBox>(record, "useDiskSpaceControlCheckBox").Checked = true;
            // For this spinner value of 90, GetSettings is expected to report a DiskSpaceThreshold
            // of 10 rather than 90.
            UiScript.Find<NumericUpDown>(record, "diskSpaceThresholdSpinner").Value = 90;
            var recordSettings = record.GetSettings;
            Assert.Equal(("/data/records", true, true, 45, true, 10), (recordSettings.RecordDir, recordSettings.UseAutoClear, recordSettings.UseClearOld,
                recordSettings.ClearOldDepth, recordSettings.UseDiskSpaceControl, recordSettings.DiskSpaceThreshold));

            var protocol = new ProtocolSettingsForm(new ProtocolSettings { TrackActions = false, PeriodOfDays = 30, SavePath = "/data/protocol/" });
            // The protocol path box is found by its text starting with /data, both to read it and
            // later to edit it.
            Assert.Equal("/data/protocol/", UiScript.All<TextBox>(protocol).First(t => t.Text.StartsWith("/data")).Text);
            UiScript.Find<CheckBox>(protocol, "enableProtocolCheckBox").Checked = true;
            UiScript.Find<NumericUpDown>(protocol, "daysUpDownBox").Value = 90;
            UiScript.All<TextBox>(protocol).First(t => t.Text.StartsWith("/data")).Text = "/var/protocol/";
            var protocolSettings = protocol.GetSettings;
            // PeriodOfDays comes back as the decimal 90m, the spinner's value type.
            Assert.Equal((true, 90m, "/var/protocol/"), (protocolSettings.TrackActions, protocolSettings.PeriodOfDays, protocolSettings.SavePath));
        }
    }
}
