/*
 * Feeds the history panel three entries and walks it through selection, live data updates, the
 * edit flow gated by record access, plate search input, inspection-state locking and export. Rows,
 * raised events and event arguments are checked directly. The export handler cancels with a
 * reason, and the message boxes and folder dialog that the export click opens are answered by the
 * steps after the first, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Components
{
    public class HistoryPanelTests
    {
        /// <summary>
        /// A fixed base time lets row texts be built with the same formatting the table uses.
        /// </summary>
        private static readonly DateTime Ten = new DateTime(2024, 3, 5, 10, 0, 0);

        [Fact]
        public void TheHistoryShowsRowsSearchesEditsAndExports()
        {
            var panel = new HistoryPanel(new RenderGuiInitializeArgs { AppInitializeArgs = new AppInitializeArgs { VehicleType = TargetVehicleType.Auto } });
            var selected = new List<(DateTime, string)>();
            var searches = new List<HistorySearchEventArgs>();
            var editRequests = new List<Tuple<DateTime, string>>();
            VehicleInfoEditEventArgs edit = null;
            ExportRequestEventArgs export = null;
            panel.HistoryEntrySelected += (s, e) => selected.Add((e.dateTime, e.number));
            panel.HistorySearchRequested += (s, e) => searches.Add(e);
            panel.VehicleInfoEditRequested += (s, e) => editRequests.Add(e);
            panel.VehicleInfoEditCompleted += (s, e) => edit = e;
            panel.EntryExportRequested += (s, e) => { export = e; e.ExportCanceled = true; e.CancelReason = "Нет видеозаписи"; };

            new UiScript().On<HostForm>(host =>
            {
                var table = UiScript.Find<DataGridView>(panel, "historyTable");
                // Entries arrive out of time order, and the table lists them oldest first.
                panel.HistoryTableDataUpdated(this, new HistoryTableUpdateEventArgs
                {
                    SelectedIndex = -1,
                    NewEntries = new Dictionary<DateTime, InspectionVehicleInfo>
                    {
                        [Ten.AddHours(2)] = new InspectionVehicleInfo { PlateNumber = "C300CC", Direction = VehicleDirection.Exit },
                        [Ten] = new InspectionVehicleInfo { PlateNumber = "A100AA", Direction = VehicleDirection.Entry },
                        [Ten.AddHours(1)] = new InspectionVehicleInfo { PlateNumber = "B200BB" }
                    }
                });
                // An entry with no direction set shows as undetermined.
                Assert.Equal(new[] { $"{Ten} A100AA Въезд", $"{Ten.AddHours(1)} B200BB Не определено", $"{Ten.AddHours(2)} C300CC Выезд" },
                    table.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray());
                // The table grows to fit at least three rows but stays within the host.
                Assert.InRange(table.Height, table.RowTemplate.Height * 3, host.Height);
                table.CurrentCell = table.Rows[0].Cells[0];
                // The update with SelectedIndex -1 already raised a selection for the newest
                // entry; choosing row 0 then raises the oldest.
                Assert.Equal(new[] { (Ten.AddHours(2), "C300CC"), (Ten, "A100AA") }, selected.ToArray());

                // Data for the current inspection rewrites the selected row's plate and direction.
                panel.InspectionDataChanged(this, new InspectionDataEventArgs { Vendor = "Volvo", Model = "FH", PlateNumber = "A101AA", Direction = VehicleDirection.Exit });
                Assert.Equal(new object[] { "A101AA", "Выезд" }, new[] { table.Rows[0].Cells[1].Value, table.Rows[0].Cells[2].Value });
                // A record without a plate empties its cell, and the next data fills it again.
                panel.InspectionDataChanged(this, new InspectionDataEventArgs { Direction = VehicleDirection.Exit });
                panel.InspectionDataChanged(this, new InspectionDataEventArgs { PlateNumber = "A101AA", Direction = VehicleDirection.Exit });
                Assert.Equal("A101AA", table.Rows[0].Cells[1].Value);

                var editButton = UiScript.Find<Button>(panel, "editVehicleInfoButton");
                // The first click asks for record access and disables the button until an answer
                // arrives.
                editButton.PerformClick();
                Assert.False(editButton.Enabled);
                // Denied access keeps the edit fields hidden.
                panel.OnAccessToRecordChanged(this, VehicleEditPermissionStatus.Denied);
                Assert.False(UiScript.Find<TextBox>(panel, "vendorNameField").Visible);
                editButton.PerformClick();
                // Granted access shows the fields filled with the current data and turns the
                // button into save.
                panel.OnAccessToRecordChanged(this, VehicleEditPermissionStatus.Granted);
                Assert.Equal(("Volvo", "Сохранить"), (UiScript.Find<TextBox>(panel, "vendorNameField").Text, editButton.Text));
                UiScript.Find<TextBox>(panel, "vendorNameField").Text = "Scania";
                editButton.PerformClick();
                // Both clicks request editing of the selected row's time and its current plate.
                Assert.Equal(new[] { Tuple.Create(Ten, "A101AA"), Tuple.Create(Ten, "A101AA") }, editRequests.ToArray());
                // The completed edit carries row index 0, the old and new vendor, and keeps the
                // direction.
                Assert.Equal((Ten, 0, "Volvo", "Scania", VehicleDirection.Exit), (edit.DT, edit.idx, edit.oldVehicleInfo.Vendor, edit.newVehicleInfo.Vendor, edit.newVehicleInfo.Direction));

                var numberField = UiScript.Find<TextBox>(panel, "historySearchNumberField");
                var cyrillic = new KeyPressEventArgs('к');
                UiScript.Raise(numberField, "OnKeyPress", cyrillic);
                var other = new KeyPressEventArgs('#');
                UiScript.Raise(numberField, "OnKeyPress", other);
                // The Cyrillic letter is replaced by its upper-case Latin look-alike and let
                // through; other symbols are swallowed.
                Assert.Equal(('K', false, true), (cyrillic.KeyChar, cyrillic.Handled, other.Handled));
                var picker = UiScript.Find<DateTimePicker>(panel, "historySearchDTPicker");
                picker.Checked = true;
                picker.Value = Ten;
                numberField.Text = "K1*";
                UiScript.Find<CheckBox>(panel, "detectionsPresentCheckBox").Checked = true;
                UiScript.Click(panel, "historySearchButton");
                UiScript.Click(panel, "resetHistorySearchButton");
                // Reset raises a search with the default date, a null number and no detection
                // filter.
                Assert.Equal(new[] { (Ten, "K1*", true), (new DateTime(), null, false) }, searches.Select(s => (s.DateTime, s.Number, s.DetectedObjectsPresent)).ToArray());

                panel.OnModelStateChanged(this, new ModelStateChangedEventArgs { InspectionInProgress = true, DisplayPriority = DisplayPriority.Live });
                // Live display during inspection locks the table; archive display unlocks it.
                Assert.False(table.Enabled);
                panel.OnModelStateChanged(this, new ModelStateChangedEventArgs { InspectionInProgress = true, DisplayPriority = DisplayPriority.Archieve });
                Assert.True(table.Enabled);

                UiScript.Field<ToolStripMenuItem>(panel, "exportHistoryEntryMenuItem").PerformClick();
                // Export proposes the application startup folder as its path.
                Assert.Equal(Application.StartupPath, export.ExportPath);
                host.Close();
            })
            .OnMessageBox("OK")
            .OnFolderDialog()
            .OnMessageBox("OK")
            .Run(UiScript.Host(panel, 900, 700));
        }
    }
}
