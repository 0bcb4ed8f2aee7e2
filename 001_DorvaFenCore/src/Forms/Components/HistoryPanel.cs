/*
 * Shows the inspection history in a three-column grid of time, plate and direction, with a box of
 * vehicle details that can be viewed or edited, a wagon-count box for trains and a search box.
 * Data comes in through public handler methods. Each one re-posts itself to the UI thread with
 * BeginInvoke when called from another thread. HistoryTableDataUpdated merges or replaces rows,
 * sorts them by parsed time and restores a selection through _currentIdx. User actions go out as
 * events: row selection, search and reset, export, and a two-step edit. In that edit,
 * VehicleInfoEditRequested waits for OnAccessToRecordChanged to switch into edit mode, and a
 * second click sends old and new details in VehicleInfoEditCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Forms.Components
{
    public class HistoryPanel : UserControl
    {
        #region Constants
        /// <summary>
        /// Marks "no row": SelectHistoryTableEntry reads it as an unknown target index, and a full
        /// reload resets _currentIdx to it.
        /// </summary>
        private const int UNKNOWN_SELECTION_INDX = -1;

        /// <summary>
        /// Maps the Cyrillic capitals that look like Latin plate letters to those Latin letters.
        /// ValidateCharInput swaps them in, so a plate typed on a Cyrillic layout is stored in
        /// Latin. Other Cyrillic capitals are rejected.
        /// </summary>
        private static readonly Dictionary<char, char> RussianPlateLetters = new Dictionary<char, char>
        {
            {'А', 'A'},
            {'В', 'B'},
            {'Е', 'E'},
            {'К', 'K'},
            {'М', 'M'},
            {'Н', 'H'},
            {'О', 'O'},
            {'Р', 'P'},
            {'С', 'C'},
            {'Т', 'T'},
            {'У', 'Y'},
            {'Х', 'X'}
        };
        #endregion

        #region Private fields
        /// <summary>
        /// Index of the last selected row. OnSelectionChanged and ClearHistoryTable set it, and a
        /// full reload resets it to -1. SelectHistoryTableEntry compares against it so it does not
        /// reselect the row that is already current.
        /// </summary>
        private int _currentIdx;
        /// <summary>
        /// Edit state shared by the edit button and the access reply. OnAccessToRecordChanged sets
        /// InProgress only when access is granted. Saving or cancelling sets it back to
        /// ReadyToEdit.
        /// </summary>
        private VehicleInfoEditStage _vehicleInfoEditStage;
        /// <summary>
        /// Held for the whole merge, sort and reselect in HistoryTableDataUpdated, so two updates
        /// never interleave their changes to the rows.
        /// </summary>
        private readonly object _historyTableUpdateLockObj = new object();
        #endregion

        #region Controls fields
        private IContainer components;
        private ContextMenuStrip historyTableMenu;
        private ToolStripMenuItem exportHistoryEntryMenuItem;
        private FolderBrowserDialog historyEntryExportFD;
        private GroupBox historyGroupBox;
        private TableLayoutPanel historyTableLayoutPanel;
        protected DataGridView historyTable;
        private GroupBox historySearchGroupBox;
        private TableLayoutPanel historySearchTableLayoutPanel;
        private Label historySearchDTLabel;
        private DateTimePicker historySearchDTPicker;
        private Label historySearchNumberLabel;
        private TextBox historySearchNumberField;
        private Button historySearchButton;
        private Button resetHistorySearchButton;
        private GroupBox vehicleInfoGroupBox;
        private TableLayoutPanel vehicleInfoLayoutPanel;
        private TextBox plateNumberField;
        private TextBox driverNameField;
        private TextBox ownerNameField;
        private TextBox modelNameField;
        protected Label driverNameLabel;
        protected Label ownerNameLabel;
        protected Label modelNameLabel;
        protected Label vendorNameLabel;
        private Label driverNameDescLabel;
        private Label ownerNameDescLabel;
        private Label modelNameDescLabel;
        private Label vendorNameDescLabel;
        private Label plateNumberDescLabel;
        protected Label plateNumberTextLabel;
        protected Button editVehicleInfoButton;
        private TextBox vendorNameField;
        private Button editVehicleInfoCancelButton;
        protected Label plateNumberImageLabel;
        private GroupBox trainStructureGroupBox;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label wagonCountLabel;
        private CheckBox detectionsPresentCheckBox;
        private DataGridViewTextBoxColumn dtColumn;
        private DataGridViewTextBoxColumn numberColumn;
        private DataGridViewTextBoxColumn DirectionColumn;
        private Label trailerNumberDescLabel;
        private Label trailerNumberTextLabel;
        private TextBox trailerNumberField;
        private Label directionDescLabel;
        private Label directionLabel;
        private ComboBox directionComboBox;
        #endregion

        #region Public events
        /// <summary>
        /// Carries the selected row's parsed time and plate. The edit button raises it before any
        /// field becomes editable, and the access answer is expected back through
        /// OnAccessToRecordChanged.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при запросе пользователя на изменение записи")]
        public event EventHandler<Tuple<DateTime, string>> VehicleInfoEditRequested;

        /// <summary>
        /// Raised both on save and on cancel. On cancel the old and new details are identical.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Редактировать\"")]
        public event EventHandler<VehicleInfoEditEventArgs> VehicleInfoEditCompleted;

        /// <summary>
        /// Raised synchronously after a folder is chosen. The handler can report back through
        /// ExportCanceled and CancelReason on the same args object.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при запросе на экспорт выбранной записи")]
        public event EventHandler<ExportRequestEventArgs> EntryExportRequested;

        /// <summary>
        /// Search sends the picker time (MinValue when the picker is unchecked), the number text
        /// and the detections flag. Reset sends default arguments.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает, когда производится поиск в базе истории досмотра")]
        public event EventHandler<HistorySearchEventArgs> HistorySearchRequested;

        /// <summary>
        /// Raised from OnSelectionChanged with the row's parsed time and its plate, or an empty
        /// string when the plate cell is empty.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает, когда меняется выбор в таблице истории досмотра")]
        public event EventHandler<HistoryEntryEventArgs> HistoryEntrySelected;
        #endregion

        #region Public properties
        /// <summary>
        /// Returns null when no row is selected. Otherwise it parses column 0 back with
        /// DateTime.Parse, which reads the text that DateTime.ToString wrote in RowData, so both
        /// use the current culture.
        /// </summary>
        public Tuple<DateTime, string> SelectedEntry
        {
            get
            {
                if (historyTable.SelectedRows.Count <= 0)
                {
                    return null;
                }

                var selectedRow = historyTable.SelectedRows[0];
                var dt = DateTime.Parse((string) selectedRow.Cells[0].Value);
                var plateNumber = (string) selectedRow.Cells[1].Value;

                return new Tuple<DateTime, string>(dt, plateNumber);
            }
        }

        /// <summary>
        /// The caller must make sure a row is selected; with none, indexing SelectedRows[0] throws.
        /// </summary>
        public int GetCurrentHistoryIndex => historyTable.SelectedRows[0].Index;
        #endregion

        #region Private nested class
        /// <summary>
        /// Text snapshot of one grid row, used to compare the rows on screen with incoming entries
        /// and to find a row again after sorting changes its index.
        /// </summary>
        private class RowData
        {
            public string DateTimeStr { get; private set; }

            public string PlateNumber { get; private set; }

            public int Direction { get; private set; }

            /// <summary>
            /// The time is formatted with DateTime.ToString, the same text the grid shows. Matching
            /// by time elsewhere compares these strings, so it sees whole seconds only.
            /// </summary>
            public static RowData FromKeyValuePair(KeyValuePair<DateTime, InspectionVehicleInfo> pair)
            {
                return new RowData
                {
                    DateTimeStr = pair.Key.ToString(),
                    PlateNumber = pair.Value.PlateNumber,
                    Direction = (int)pair.Value.Direction
                };
            }

            /// <summary>
            /// Returns null for a null row. Direction is read back from its localized text in
            /// column 2, and an empty plate cell becomes an empty string, so the equality comparer
            /// never compares against null.
            /// </summary>
            public static RowData FromDataGridViewRow(DataGridViewRow row)
            {
                RowData data = null;
                if (row != null)
                {
                    var direction = ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>(row.Cells[2].Value.ToString());
                    data = new RowData
                    {
                        DateTimeStr = row.Cells[0].Value.ToString(),
                        PlateNumber = row.Cells[1].Value?.ToString() ?? string.Empty,
                        Direction = (int)direction
                    };
                }

                return data;
            }
        }

        /// <summary>
        /// Two rows are equal only when time text, plate and direction all match. Except uses this
        /// to drop incoming entries that are already shown. For example, an entry with the same
        /// time but a changed plate is not equal, so it is added as a new row.
        /// </summary>
        private class RowDataEqualityComparer : IEqualityComparer<RowData>
        {
            public bool Equals(RowData x, RowData y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                {
                    return false;
                }

                return x.DateTimeStr.Equals(y.DateTimeStr)
                    && x.PlateNumber.Equals(y.PlateNumber)
                    && x.Direction == y.Direction;
            }

            /// <summary>
            /// XOR of the three field hashes: equal rows have equal fields and therefore equal
            /// hashes, and a null row gets 0.
            /// </summary>
            public int GetHashCode(RowData obj)
            {
                if (ReferenceEquals(obj, null))
                {
                    return 0;
                }

                var valBits = obj.DateTimeStr?.GetHashCode() ?? 0;
                var plateNumberBits = obj.PlateNumber?.GetHashCode() ?? 0;
                var directionBits = obj.Direction.GetHashCode();

                return valBits ^ plateNumberBits ^ directionBits;
            }
        }

        /// <summary>
        /// Orders rows by parsed time rather than by text. Text order would put a time beginning
        /// with "10" before one beginning with "9" on the same position, and parsing avoids that.
        /// </summary>
        private class RowDateTimeComparer : IComparer
        {
            private readonly SortOrder _order;

            public RowDateTimeComparer(SortOrder order)
            {
                _order = order;
            }

            /// <summary>
            /// Pairs that are not both grid rows compare as equal (0). For descending order the
            /// ascending result is negated.
            /// </summary>
            public int Compare(object x, object y)
            {
                var result = 0;
                if (x is DataGridViewRow rowX
                    && y is DataGridViewRow rowY)
                {
                    var itemX = RowData.FromDataGridViewRow(rowX);
                    var itemY = RowData.FromDataGridViewRow(rowY);

                    result = DateTime.Parse(itemX.DateTimeStr).CompareTo(DateTime.Parse(itemY.DateTimeStr));
                    if (_order == SortOrder.Descending)
                    {
                        result = -result;
                    }
                }

                return result;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The order matters: the controls must exist before the vehicle-type layout is applied,
        /// and the direction list is filled last so that combo indices line up with enum values.
        /// </summary>
        public HistoryPanel(RenderGuiInitializeArgs args)
        {
            InitializeComponent();
            ProcessInitializeArgs(args);
            UpdateDirectionComboBox();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// In train mode the vehicle-details box is hidden, the wagon box is shown, the plate
        /// column is hidden and the search label is relabelled. The context menu is disabled, which
        /// HandleMouseUp checks before offering export. Without AppInitializeArgs the designer
        /// layout stays as it is.
        /// </summary>
        public void ProcessInitializeArgs(RenderGuiInitializeArgs args)
        {
            if (args.AppInitializeArgs != null)
            {
                var isTrain = args.AppInitializeArgs.VehicleType == TargetVehicleType.Train;
                historyTableLayoutPanel.SetRowSpan(historyGroupBox, isTrain ? 2 : 1);
                vehicleInfoGroupBox.Visible = !isTrain;
                trainStructureGroupBox.Visible = isTrain;

                historyTable.Columns[1].Visible = !isTrain;

                historySearchNumberLabel.Text = isTrain ? "Номер вагона" : "Гос. номер";
                historyTableMenu.Enabled = !isTrain;
            }
        }

        public void HistoryTableDataUpdated(object sender, HistoryTableUpdateEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => HistoryTableDataUpdated(sender, e)));
            }
            else
            {
                lock (_historyTableUpdateLockObj)
                {
                    // SelectionChanged is detached while rows are cleared, added and sorted, so
                    // those intermediate selections do not raise HistoryEntrySelected. It is
                    // reattached just before the final selection, so only that selection reaches
                    // listeners.
                    historyTable.SelectionChanged -= OnSelectionChanged;
                    var itemsToInsert = e.NewEntries
                       .Select(RowData.FromKeyValuePair)
                       .ToList();

                    // The current selection is kept as a text snapshot because sorting moves row
                    // indexes. Whether it is restored depends on which branch runs below.
                    var selectedEntry = RowData.FromDataGridViewRow(historyTable.SelectedRows.Count > 0 ? historyTable.SelectedRows[0] : null);
                    var entryToSelect = selectedEntry;
                    if (e.SelectedIndex != UNKNOWN_SELECTION_INDX)
                    {
                        // An explicit index counts into NewEntries in their enumeration order, not
                        // into the sorted grid. The row is found again by its time text further
                        // down.
                        entryToSelect = RowData.FromKeyValuePair(e.NewEntries.ToList()[e.SelectedIndex]);
                    }

                    //Merging
                    if (e.NewEntries.Count > historyTable.RowCount)
                    {
                        // More incoming entries than rows is treated as growth: existing rows stay
                        // and only the unseen entries are appended. For example, with 3 rows and 5
                        // entries that include those 3, two rows are added.
                        var currentEntries = historyTable.Rows.OfType<DataGridViewRow>()
                           .Select(RowData.FromDataGridViewRow)
                           .ToList();

                        itemsToInsert = itemsToInsert
                           .Except(currentEntries, new RowDataEqualityComparer())
                           .ToList();
                    }
                    //Clearing and reselecting entries
                    else if (e.NewEntries.Count <= historyTable.RowCount)
                    {
                        // The same number of entries or fewer means a replaced set, such as
                        // narrowed search results, so the table is rebuilt. ClearHistoryTable
                        // records the old index, but it is reset to -1 right away and
                        // selectedEntry is dropped, so the old row is not restored.
                        ClearHistoryTable();
                        _currentIdx = UNKNOWN_SELECTION_INDX;
                        selectedEntry = null;
                    }
                    // After this call rows are in sorted order, not insertion order, so positions
                    // must be looked up again.
                    UpdateAndSortHistoryTable(itemsToInsert);

                    var newRows = historyTable.Rows
                       .OfType<DataGridViewRow>()
                       .Select(RowData.FromDataGridViewRow)
                       .ToList();

                    var indexToSelect = -1;
                    if (entryToSelect != null)
                    {
                        // Matches by time text only. If nothing matches, FirstOrDefault gives
                        // null, IndexOf returns -1, and SelectHistoryTableEntry treats that as an
                        // unknown index.
                        indexToSelect = newRows.IndexOf(newRows
                           .FirstOrDefault(x => x.DateTimeStr.Equals(entryToSelect.DateTimeStr)));
                    }

                    if (selectedEntry != null)
                    {
                        // This only runs in the merge branch, where existing rows survive, so
                        // First always finds the previously selected row. _currentIdx then points
                        // at that row's new position after sorting.
                        _currentIdx = newRows.IndexOf(newRows
                           .First(x => x.DateTimeStr.Equals(selectedEntry.DateTimeStr)));
                    }

                    // ClearHistoryTable disables the edit button, so it comes back on only when
                    // rows were actually added.
                    if (itemsToInsert.Count > 0)
                    {
                        editVehicleInfoButton.Enabled = true;
                    }
                    historyTable.SelectionChanged += OnSelectionChanged;

                    // The target row is chosen last, after the table is final and the handler is
                    // attached, so exactly one HistoryEntrySelected reflects the result.
                    SelectHistoryTableEntry(indexToSelect, e.IsHistoryInPriority);
                }

            }
        }

        /// <summary>
        /// Reselects the row that is already selected and scrolls it to the top of the view. It
        /// does nothing when the table is empty or has no selection.
        /// </summary>
        public void SelectPreviousValues(object sender, bool isHistoryInPriority)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => SelectPreviousValues(sender, isHistoryInPriority)));
            }
            else
            {
                if (historyTable.Rows.Count > 0 && historyTable.SelectedRows.Count > 0)
                {
                    var selectedIdx = historyTable.SelectedRows[0].Index;
                    historyTable.ClearSelection();
                    historyTable.Rows[selectedIdx].Selected = true;
                    historyTable.FirstDisplayedScrollingRowIndex = selectedIdx;
                }
            }
        }

        /// <summary>
        /// Only the detail labels and the plate image are cleared; history rows and the selection
        /// remain.
        /// </summary>
        public void ClearData(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => ClearData(sender, args)));
            }
            else
            {
                VehicleEditFieldsClear();
            }
        }

        /// <summary>
        /// Reply to VehicleInfoEditRequested. The edit button is re-enabled in every case because
        /// the request disabled it. Only Granted enters edit mode and sets the stage to InProgress.
        /// Any other status shows a message and leaves the stage as it was.
        /// </summary>
        public void OnAccessToRecordChanged(object sender, DorvaFen.Core.Classes.Remote.VehicleEditPermissionStatus status)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => OnAccessToRecordChanged(sender, status)));
            }
            else
            {
                editVehicleInfoButton.Enabled = true;

                switch (status)
                {
                    case DorvaFen.Core.Classes.Remote.VehicleEditPermissionStatus.Granted:
                        EnableVehicleInfoEditFields();
                        _vehicleInfoEditStage = VehicleInfoEditStage.InProgress;
                        break;

                    case DorvaFen.Core.Classes.Remote.VehicleEditPermissionStatus.Denied:
                        MessageBox.Show(this, "Запись редактируется пользователем УРМ. В доступе отказано.", "Внимание");
                        break;

                    default:
                        MessageBox.Show(this, $"Произошла неизвестная ошибка! Статус ошибки: {status}", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
        }

        /// <summary>
        /// Null or empty strings leave the existing label text in place. Stale values are cleared
        /// beforehand by VehicleEditFieldsClear when SelectHistoryTableEntry moves the selection.
        /// </summary>
        public void InspectionDataChanged(object sender, InspectionDataEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => InspectionDataChanged(sender, args)));
            }
            else
            {
                if (args == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(args.Vendor))
                {
                    vendorNameLabel.Text = args.Vendor;
                }
                if (!string.IsNullOrEmpty(args.Model))
                {
                    modelNameLabel.Text = args.Model;
                }
                if (!string.IsNullOrEmpty(args.Owner))
                {
                    ownerNameLabel.Text = args.Owner;
                }
                if (!string.IsNullOrEmpty(args.Driver))
                {
                    driverNameLabel.Text = args.Driver;
                }
                if (!string.IsNullOrEmpty(args.PlateNumber))
                {
                    plateNumberTextLabel.Text = args.PlateNumber;
                }
                if (!string.IsNullOrEmpty(args.TrailerNumber))
                {
                    trailerNumberTextLabel.Text = args.TrailerNumber;
                }

                if (args.PlateNumberImage != null)
                {
                    // Scales the image to the label height while keeping its aspect. For example,
                    // a 120×40 image in a 41-pixel label gives a ratio of 40/41 ≈ 0.976 and a
                    // bitmap of 123×41.
                    var ratio = (float)args.PlateNumberImage.Height / plateNumberImageLabel.Height;
                    Size size = new Size
                    {
                        Height = Convert.ToInt32(args.PlateNumberImage.Height / ratio),
                        Width = Convert.ToInt32(args.PlateNumberImage.Width / ratio)
                    };

                    plateNumberImageLabel.Image = new Bitmap(args.PlateNumberImage, size);
                    plateNumberImageLabel.Text = string.Empty;
                }

                // The enum value is used directly as the combo index, which depends on
                // UpdateDirectionComboBox adding the names in enum value order. The label then
                // takes the localized name.
                directionComboBox.SelectedIndex = (int)args.Direction;
                directionLabel.Text = directionComboBox.Text;

                // The selected row's plate and direction cells are updated so the table matches
                // the record. A cell is written only when its text differs; an empty cell reads
                // as null.
                var currentIdx = GetCurrentHistoryIndex;
                // The row index comes from the current selection, so this handler needs a selected
                // row; with none, GetCurrentHistoryIndex throws.
                var cell = historyTable.Rows[currentIdx].Cells[1];
                if (!Equals(cell.Value?.ToString(), args.PlateNumber))
                {
                    cell.Value = args.PlateNumber;
                }

                // The direction is compared and written as localized text, the same form
                // UpdateAndSortHistoryTable writes. RowData.FromDataGridViewRow can then parse it
                // back.
                cell = historyTable.Rows[currentIdx].Cells[2];
                if (!Equals(cell.Value?.ToString(), directionLabel.Text))
                {
                    cell.Value = directionLabel.Text;
                }
            }
        }

        public void OnModelStateChanged(object sender, ModelStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => OnModelStateChanged(sender, e)));
            }
            else
            {
                // The table is locked only while an inspection runs with live display
                // priority.
                historyTable.Enabled = !e.InspectionInProgress || e.DisplayPriority != DisplayPriority.Live;
            }
        }

        /// <summary>
        /// Shows the count as a plain integer in the train box.
        /// </summary>
        public void OnWagonCountSet(object sender, int wagonCount)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => OnWagonCountSet(sender, wagonCount)));
            }
            else
            {
                wagonCountLabel.Text = $"{wagonCount}";
            }
        }

        /// <summary>
        /// Counterpart of OnSelectionChangeProhibited. It turns the table, search, reset and edit
        /// controls back on together, whatever the selection is.
        /// </summary>
        public void OnSelectionChangeAllowed(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => OnSelectionChangeAllowed(sender, args)));
            }
            else
            {
                historyTable.Enabled = true;
                historySearchButton.Enabled = true;
                editVehicleInfoButton.Enabled = true;
                resetHistorySearchButton.Enabled = true;

            }
        }

        /// <summary>
        /// Locks the table and all three buttons, so neither selection, search nor edit can start
        /// until OnSelectionChangeAllowed runs.
        /// </summary>
        public void OnSelectionChangeProhibited(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => OnSelectionChangeProhibited(sender, args)));
            }
            else
            {
                historyTable.Enabled = false;
                historySearchButton.Enabled = false;
                editVehicleInfoButton.Enabled = false;
                resetHistorySearchButton.Enabled = false;
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Clears the view labels only; the edit fields and the edit stage are untouched. The old
        /// plate bitmap is disposed before it is dropped, and the placeholder text is shown again.
        /// </summary>
        protected void VehicleEditFieldsClear()
        {
            vendorNameLabel.Text = string.Empty;
            modelNameLabel.Text = string.Empty;
            ownerNameLabel.Text = string.Empty;
            driverNameLabel.Text = string.Empty;
            plateNumberTextLabel.Text = string.Empty;
            trailerNumberTextLabel.Text = string.Empty;
            directionLabel.Text = string.Empty;

            plateNumberImageLabel.Image?.Dispose();
            plateNumberImageLabel.Image = null;
            plateNumberImageLabel.Text = "Фотография номера отсутствует";
        }

        /// <summary>
        /// Swaps each label for its input: the field takes the label text and is placed at column 1
        /// spanning two columns. Layout is suspended here and resumed by ResumeVehicleInfoLayout,
        /// which moves the hidden labels out of the way. The button then changes to its save
        /// caption.
        /// </summary>
        protected void EnableVehicleInfoEditFields()
        {
            vehicleInfoLayoutPanel.SuspendLayout();
            vendorNameLabel.Visible = false;
            vendorNameField.Visible = true;
            vendorNameField.Text = vendorNameLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(vendorNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(vendorNameField, 2);

            modelNameLabel.Visible = false;
            modelNameField.Visible = true;
            modelNameField.Text = modelNameLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(modelNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(modelNameField, 2);

            ownerNameLabel.Visible = false;
            ownerNameField.Visible = true;
            ownerNameField.Text = ownerNameLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(ownerNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(ownerNameField, 2);

            driverNameLabel.Visible = false;
            driverNameField.Visible = true;
            driverNameField.Text = driverNameLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(driverNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(driverNameField, 2);

            plateNumberTextLabel.Visible = false;
            plateNumberField.Visible = true;
            plateNumberField.Text = plateNumberTextLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(plateNumberField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(plateNumberField, 2);

            trailerNumberTextLabel.Visible = false;
            trailerNumberField.Visible = true;
            trailerNumberField.Text = trailerNumberTextLabel.Text;
            vehicleInfoLayoutPanel.SetColumn(trailerNumberField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(trailerNumberField, 2);

            directionLabel.Visible = false;
            directionComboBox.Visible = true;
            // The label must hold one of the localized names from the combo list, as
            // InspectionDataChanged sets it, for the lookup to give a valid index.
            var infoDirection = ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>(directionLabel.Text);
            directionComboBox.SelectedIndex = (int)infoDirection;
            vehicleInfoLayoutPanel.SetColumn(directionComboBox, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(directionComboBox, 2);

            editVehicleInfoCancelButton.Visible = true;
            ResumeVehicleInfoLayout(true);

            editVehicleInfoButton.Text = "Сохранить";
        }

        /// <summary>
        /// Reverse swap. When cancel is false the field texts are copied into the labels, and the
        /// caller reads those labels as the new details. When cancel is true the labels keep their
        /// earlier text. Fields return to column 2 with span 1.
        /// </summary>
        protected void DisableVehicleInfoEditFields(bool cancel = false)
        {
            vehicleInfoLayoutPanel.SuspendLayout();
            vendorNameField.Visible = false;
            vendorNameLabel.Visible = true;
            if (!cancel)
            {
                vendorNameLabel.Text = vendorNameField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(vendorNameField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(vendorNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(vendorNameLabel, 2);

            modelNameField.Visible = false;
            modelNameLabel.Visible = true;
            if (!cancel)
            {
                modelNameLabel.Text = modelNameField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(modelNameField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(modelNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(modelNameLabel, 2);

            ownerNameField.Visible = false;
            ownerNameLabel.Visible = true;
            if (!cancel)
            {
                ownerNameLabel.Text = ownerNameField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(ownerNameField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(ownerNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(ownerNameLabel, 2);

            driverNameField.Visible = false;
            driverNameLabel.Visible = true;
            if (!cancel)
            {
                driverNameLabel.Text = driverNameField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(driverNameField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(driverNameField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(driverNameLabel, 2);

            plateNumberField.Visible = false;
            plateNumberTextLabel.Visible = true;
            if (!cancel)
            {
                plateNumberTextLabel.Text = plateNumberField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(plateNumberField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(plateNumberField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(plateNumberTextLabel, 2);

            trailerNumberField.Visible = false;
            trailerNumberTextLabel.Visible = true;
            if (!cancel)
            {
                trailerNumberTextLabel.Text = trailerNumberField.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(trailerNumberField, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(trailerNumberField, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(trailerNumberTextLabel, 2);

            directionComboBox.Visible = false;
            directionLabel.Visible = true;
            if (!cancel)
            {
                directionLabel.Text = directionComboBox.Text;
            }
            vehicleInfoLayoutPanel.SetColumn(directionComboBox, 2);
            vehicleInfoLayoutPanel.SetColumnSpan(directionComboBox, 1);
            vehicleInfoLayoutPanel.SetColumnSpan(directionLabel, 2);

            editVehicleInfoCancelButton.Visible = false;
            ResumeVehicleInfoLayout(false);

            editVehicleInfoButton.Text = "Редактировать";
        }

        /// <summary>
        /// Mono's table layout keeps hidden controls in their cells and fails on two in one cell, so
        /// while editing each hidden label stands in the cell its field's span covers, and after it
        /// spans its own and its field's again. Then the layout suspended for the swap resumes.
        /// </summary>
        private void ResumeVehicleInfoLayout(bool editing)
        {
            // Example: while editing, a field covers columns 1–2 and its hidden label moves to
            // column 2 with span 1. When viewing, the label returns to column 1 spanning columns
            // 1–2, over the hidden field's cell in column 2.
            foreach (var label in new Control[] { vendorNameLabel, modelNameLabel, ownerNameLabel, driverNameLabel, plateNumberTextLabel, trailerNumberTextLabel, directionLabel })
            {
                vehicleInfoLayoutPanel.SetColumn(label, editing ? 2 : 1);
                vehicleInfoLayoutPanel.SetColumnSpan(label, editing ? 1 : 2);
            }
            vehicleInfoLayoutPanel.ResumeLayout();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Fills the combo with localized direction names. An item's position has to equal its enum
        /// value, because several places assign (int)direction as SelectedIndex.
        /// </summary>
        private void UpdateDirectionComboBox()
        {
            directionComboBox.Items.Clear();
            foreach (var curenum in ConfigurationManager.GetLocaleInformation((VehicleDirection[])Enum.GetValues(typeof(VehicleDirection))))
            {
                directionComboBox.Items.Add(curenum.Value);
            }
        }

        /// <summary>
        /// Accepts Latin capitals, digits, backspace and the caller's extra characters. Cyrillic
        /// look-alikes are rewritten through the ref argument. The caller uppercases first, so
        /// lowercase Latin arrives as capitals. For example, Cyrillic 'К' becomes Latin 'K' and is
        /// accepted, while Cyrillic 'Ж' is rejected. Other control characters are rejected too.
        /// </summary>
        private bool ValidateCharInput(ref char keyChar, List<char> extraValidChars)
        {
            var isKeyValid = false;

            if (keyChar >= 'A' && keyChar <= 'Z')
            {
                isKeyValid = true;
            }
            else if (keyChar >= '0' && keyChar <= '9')
            {
                isKeyValid = true;
            }
            else if (keyChar == '\b')
            {
                isKeyValid = true;
            }
            else if (extraValidChars.Contains(keyChar))
            {
                isKeyValid = true;
            }
            else if (keyChar >= 'А' && keyChar <= 'Я')
            {
                if (RussianPlateLetters.ContainsKey(keyChar))
                {
                    isKeyValid = true;
                    keyChar = RussianPlateLetters[keyChar];
                }
            }

            return isKeyValid;
        }

        /// <summary>
        /// Appends rows and re-sorts them. With no sorted column the time column is used. With no
        /// sort order the time header glyph is used, and ascending when that is unset too.
        /// </summary>
        private void UpdateAndSortHistoryTable(List<RowData> newEntries)
        {
            var currentSortedColumn = historyTable.SortedColumn ?? dtColumn;
            var sortDirection = historyTable.SortOrder;
            newEntries.ForEach(data =>
            {
                // Direction is stored as its localized name, which the comparer and RowData later
                // parse back.
                var directionValue = (ConfigurationManager.GetLocaleInformation((VehicleDirection)data.Direction)).Value;
                historyTable.Rows.Add(data.DateTimeStr, data.PlateNumber, directionValue);
            });

            if (sortDirection == SortOrder.None)
            {
                sortDirection = dtColumn.HeaderCell.SortGlyphDirection;
                if (sortDirection == SortOrder.None)
                {
                    sortDirection = SortOrder.Ascending;
                }
            }
            
            //Custom compare for DateTime
            if (currentSortedColumn == dtColumn)
            {
                // Sorting by comparer keeps time order correct. The glyph is set by hand so that
                // the next update can read the direction back through the fallback above. The
                // column then returns to Automatic so header clicks sort through OnSortCompare.
                dtColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                historyTable.Sort(new RowDateTimeComparer( sortDirection));
                dtColumn.HeaderCell.SortGlyphDirection = sortDirection;
                dtColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            }
            else
            {
                // Other columns use the built-in text sort in the current direction.
                historyTable.Sort(currentSortedColumn, sortDirection == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            }
        }

        /// <summary>
        /// The default target is the last row. With an unknown index, the previous row is kept only
        /// when history has priority. An index outside the table also falls back to the last row.
        /// For example, with 5 rows, index -1, _currentIdx 2 and no priority, row 4 is selected.
        /// </summary>
        private void SelectHistoryTableEntry(int idx, bool isHistoryInPriority)
        {
            var indxToSelect = historyTable.RowCount - 1;
            if (idx == UNKNOWN_SELECTION_INDX)
            {
                if (_currentIdx >= 0)
                {
                    if (isHistoryInPriority)
                    {
                        indxToSelect = _currentIdx;
                    }
                }
            }
            else if (idx >= 0 && idx <= indxToSelect)
            {
                indxToSelect = idx;
            }

            if (indxToSelect >= 0 && historyTable.Rows.Count > indxToSelect && indxToSelect != _currentIdx)
            {
                // Details are cleared before the new selection raises HistoryEntrySelected, so the
                // previous vehicle's data is not shown against the new row.
                VehicleEditFieldsClear();

                // Clearing the current cell first, then setting it to the target row's first cell,
                // moves the current row and the full-row selection to the target.
                historyTable.CurrentCell = null;
                historyTable.CurrentCell = historyTable.Rows[indxToSelect].Cells[0];
            }
        }

        /// <summary>
        /// Records the selected index before the rows go, assuming a selection exists whenever rows
        /// do. The edit button stays disabled until new rows are added.
        /// </summary>
        private void ClearHistoryTable()
        {
            if (historyTable.Rows.Count > 0)
            {
                _currentIdx = historyTable.SelectedRows[0].Index;
            }

            historyTable.Rows.Clear();

            editVehicleInfoButton.Enabled = false;
        }
        #endregion

        #region Event handlers
        protected virtual void HandleButtonClick(object sender, EventArgs e)
        {
            if (sender == historySearchButton)
            {
                // An unchecked picker sends DateTime.MinValue in place of a time.
                var eventArguments = new HistorySearchEventArgs(historySearchDTPicker.Checked ? historySearchDTPicker.Value : DateTime.MinValue,
                    historySearchNumberField.Text, detectionsPresentCheckBox.Checked, -1);
                HistorySearchRequested?.Invoke(this, eventArguments);
            }
            else if (sender == resetHistorySearchButton)
            {
                var eventArguments = new HistorySearchEventArgs();
                HistorySearchRequested?.Invoke(this, eventArguments);
            }
            else if (sender == editVehicleInfoButton)
            {
                switch (_vehicleInfoEditStage)
                {
                    case VehicleInfoEditStage.ReadyToEdit:
                        // Disabled until OnAccessToRecordChanged answers, so a second click cannot
                        // send a duplicate request.
                        editVehicleInfoButton.Enabled = false;
                        VehicleInfoEditRequested?.Invoke(this, SelectedEntry);
                        break;

                    case VehicleInfoEditStage.InProgress:
                        var selectedRow = historyTable.SelectedRows[0];
                        // The old details are taken from the labels before
                        // DisableVehicleInfoEditFields copies the field texts into them. In the
                        // reverse order, old and new would be identical.
                        var oldInfo = new InspectionVehicleInfo
                        {
                            Vendor = vendorNameLabel.Text,
                            Model = modelNameLabel.Text,
                            Owner = ownerNameLabel.Text,
                            Driver = driverNameLabel.Text,
                            PlateNumber = plateNumberTextLabel.Text,
                            Direction = ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>(directionLabel.Text),
                            TrailerNumber = trailerNumberTextLabel.Text
                        };

                        DisableVehicleInfoEditFields(false);
                        
                        var newInfo = new InspectionVehicleInfo
                        {
                            Vendor = vendorNameLabel.Text,
                            Model = modelNameLabel.Text,
                            Owner = ownerNameLabel.Text,
                            Driver = driverNameLabel.Text,
                            PlateNumber = plateNumberTextLabel.Text,
                            Direction = ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>(directionLabel.Text),
                            TrailerNumber = trailerNumberTextLabel.Text
                        };

                        // DT is parsed from the displayed time text and idx is the row's current
                        // sorted position.
                        var eventArgs = new VehicleInfoEditEventArgs
                        {
                            DT = DateTime.Parse(selectedRow.Cells[0].Value.ToString()),
                            idx = selectedRow.Index,
                            oldVehicleInfo = oldInfo,
                            newVehicleInfo = newInfo
                        };
                        VehicleInfoEditCompleted?.Invoke(this, eventArgs);

                        _vehicleInfoEditStage = VehicleInfoEditStage.ReadyToEdit;
                        break;
                }
            }
            else if (sender == editVehicleInfoCancelButton)
            {
                // Cancel keeps the label texts and sends the same details as both old and new, so
                // the receiver can end the edit with no change.
                DisableVehicleInfoEditFields(true);

                var selectedRow = historyTable.SelectedRows[0];
                var eventArgs = new VehicleInfoEditEventArgs
                {
                    DT = DateTime.Parse(selectedRow.Cells[0].Value.ToString()),
                    idx = selectedRow.Index
                };

                eventArgs.oldVehicleInfo.Vendor = eventArgs.newVehicleInfo.Vendor = vendorNameLabel.Text;
                eventArgs.oldVehicleInfo.Model = eventArgs.newVehicleInfo.Model = modelNameLabel.Text;
                eventArgs.oldVehicleInfo.Owner = eventArgs.newVehicleInfo.Owner = ownerNameLabel.Text;
                eventArgs.oldVehicleInfo.Driver = eventArgs.newVehicleInfo.Driver = driverNameLabel.Text;
                eventArgs.oldVehicleInfo.PlateNumber = eventArgs.newVehicleInfo.PlateNumber = plateNumberTextLabel.Text;
                eventArgs.oldVehicleInfo.Direction = eventArgs.newVehicleInfo.Direction = ConfigurationManager.GetEnumValueByLocalizedName<VehicleDirection>(directionLabel.Text);
                eventArgs.oldVehicleInfo.TrailerNumber = eventArgs.newVehicleInfo.TrailerNumber = trailerNumberTextLabel.Text;

                VehicleInfoEditCompleted?.Invoke(this, eventArgs);

                _vehicleInfoEditStage = VehicleInfoEditStage.ReadyToEdit;
            }
        }

        /// <summary>
        /// On right-click, the row under the cursor is selected if it is not already, then the menu
        /// opens. A hit test of -1 means a header or empty area, and nothing is shown.
        /// </summary>
        protected virtual void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (sender == historyTable)
            {
                if (e.Button == MouseButtons.Right && historyTableMenu.Enabled)
                {
                    //Show history table context menu on right-click
                    var currentMouseOverRow = historyTable.HitTest(e.X, e.Y).RowIndex;
                    if (currentMouseOverRow == -1)
                    {
                        //Right-clicked empty area
                        return;
                    }

                    if (!historyTable.Rows[currentMouseOverRow].Selected)
                    {
                        historyTable.Rows[currentMouseOverRow].Selected = true;
                    }

                    historyTableMenu.Show(historyTable, e.Location);
                }
            }
        }

        /// <summary>
        /// Only the search field and the plate field are filtered; the search field also allows
        /// '*'. The character is uppercased and validated. Rejected keys are marked handled, and
        /// accepted Cyrillic look-alikes are replaced by Latin ones.
        /// </summary>
        protected virtual void HandleKeyPressed(object sender, KeyPressEventArgs e)
        {
            TextBox targetTextBox = null;
            var extraValidChars = new List<char>();
            if (sender == historySearchNumberField)
            {
                targetTextBox = historySearchNumberField;
                extraValidChars.Add('*');
            }
            else if (sender == plateNumberField)
            {
                targetTextBox = plateNumberField;
            }

            if (targetTextBox != null)
            {
                e.KeyChar = char.ToUpper(e.KeyChar);
                var character = e.KeyChar;
                if (!ValidateCharInput(ref character, extraValidChars))
                {
                    e.Handled = true;
                }

                e.KeyChar = character;
            }
        }

        /// <summary>
        /// The designer wires these private wrappers, which forward to the protected virtual
        /// handlers so a derived control can override them.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            HandleButtonClick(sender, e);
        }

        /// <summary>
        /// The dialog opens at the application folder. Because the event runs synchronously,
        /// ExportCanceled and CancelReason can be read as soon as it returns. A cancel reason is
        /// shown only when one is given.
        /// </summary>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            if (sender == exportHistoryEntryMenuItem)
            {
                historyEntryExportFD.SelectedPath = Application.StartupPath;
                if (historyEntryExportFD.ShowDialog(this) == DialogResult.OK)
                {
                    var eventArgs = new ExportRequestEventArgs()
                    {
                        ExportPath = historyEntryExportFD.SelectedPath
                    };
                    EntryExportRequested?.Invoke(this, eventArgs);

                    if (eventArgs.ExportCanceled && !string.IsNullOrEmpty(eventArgs.CancelReason))
                    {
                        MessageBox.Show(this, eventArgs.CancelReason, "Внимание");
                    }
                }
                else
                {
                    MessageBox.Show(this, "Экспорт отменен пользователем!", "Внимание");
                }
            }
        }

        /// <summary>
        /// MultiSelect is off, so SelectedRows[0] is the only selection. Its index becomes
        /// _currentIdx, and the parsed time and plate go out in HistoryEntrySelected.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (sender == historyTable && historyTable.SelectedRows.Count > 0)
            {
                var row = historyTable.SelectedRows[0];
                _currentIdx = row.Index;

                var dt = DateTime.Parse(row.Cells[0].Value.ToString());
                var plateNumber = row.Cells[1].Value?.ToString() ?? string.Empty;
                var eventArgs = new HistoryEntryEventArgs(dt, plateNumber);

                HistoryEntrySelected?.Invoke(this, eventArgs);
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            HandleMouseUp(sender, e);
        }

        private void OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            HandleKeyPressed(sender, e);
        }

        /// <summary>
        /// Only time-column clicks get the parsed-time comparison. Other columns leave Handled
        /// false and keep the default text comparison.
        /// </summary>
        private void OnSortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            e.Handled = false;
            if (e.Column == dtColumn)
            {
                var rowX = historyTable.Rows[e.RowIndex1];
                var rowY = historyTable.Rows[e.RowIndex2];

                var comparer = new RowDateTimeComparer(SortOrder.Ascending);
                e.SortResult = comparer.Compare(rowX, rowY);
                e.Handled = true;
            }
        }
        #endregion

        #region Methods overriding
        /// <summary>
        /// The control sizes itself by the single group box that holds everything.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return historyGroupBox.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// components owns the context menu created with it, so disposing it releases the menu
        /// before the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.historyTableMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportHistoryEntryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.historyEntryExportFD = new System.Windows.Forms.FolderBrowserDialog();
            this.historyGroupBox = new System.Windows.Forms.GroupBox();
            this.historyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.vehicleInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.vehicleInfoLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.plateNumberField = new System.Windows.Forms.TextBox();
            this.driverNameField = new System.Windows.Forms.TextBox();
            this.ownerNameField = new System.Windows.Forms.TextBox();
            this.modelNameField = new System.Windows.Forms.TextBox();
            this.driverNameLabel = new System.Windows.Forms.Label();
            this.ownerNameLabel = new System.Windows.Forms.Label();
            this.modelNameLabel = new System.Windows.Forms.Label();
            this.vendorNameLabel = new System.Windows.Forms.Label();
            this.driverNameDescLabel = new System.Windows.Forms.Label();
            this.ownerNameDescLabel = new System.Windows.Forms.Label();
            this.modelNameDescLabel = new System.Windows.Forms.Label();
            this.vendorNameDescLabel = new System.Windows.Forms.Label();
            this.plateNumberDescLabel = new System.Windows.Forms.Label();
            this.plateNumberTextLabel = new System.Windows.Forms.Label();
            this.editVehicleInfoButton = new System.Windows.Forms.Button();
            this.vendorNameField = new System.Windows.Forms.TextBox();
            this.editVehicleInfoCancelButton = new System.Windows.Forms.Button();
            this.plateNumberImageLabel = new System.Windows.Forms.Label();
            this.trailerNumberDescLabel = new System.Windows.Forms.Label();
            this.trailerNumberTextLabel = new System.Windows.Forms.Label();
            this.trailerNumberField = new System.Windows.Forms.TextBox();
            this.directionDescLabel = new System.Windows.Forms.Label();
            this.directionLabel = new System.Windows.Forms.Label();
            this.directionComboBox = new System.Windows.Forms.ComboBox();
            this.historyTable = new System.Windows.Forms.DataGridView();
            this.dtColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DirectionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.historySearchGroupBox = new System.Windows.Forms.GroupBox();
            this.historySearchTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.historySearchDTLabel = new System.Windows.Forms.Label();
            this.historySearchDTPicker = new System.Windows.Forms.DateTimePicker();
            this.historySearchNumberLabel = new System.Windows.Forms.Label();
            this.historySearchNumberField = new System.Windows.Forms.TextBox();
            this.historySearchButton = new System.Windows.Forms.Button();
            this.resetHistorySearchButton = new System.Windows.Forms.Button();
            this.detectionsPresentCheckBox = new System.Windows.Forms.CheckBox();
            this.trainStructureGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.wagonCountLabel = new System.Windows.Forms.Label();
            this.historyTableMenu.SuspendLayout();
            this.historyGroupBox.SuspendLayout();
            this.historyTableLayoutPanel.SuspendLayout();
            this.vehicleInfoGroupBox.SuspendLayout();
            this.vehicleInfoLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyTable)).BeginInit();
            this.historySearchGroupBox.SuspendLayout();
            this.historySearchTableLayoutPanel.SuspendLayout();
            this.trainStructureGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // historyTableMenu
            // 
            this.historyTableMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.historyTableMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportHistoryEntryMenuItem});
            this.historyTableMenu.Name = "historyTableMenu";
            this.historyTableMenu.Size = new System.Drawing.Size(204, 26);
            // 
            // exportHistoryEntryMenuItem
            // 
            this.exportHistoryEntryMenuItem.Name = "exportHistoryEntryMenuItem";
            this.exportHistoryEntryMenuItem.Size = new System.Drawing.Size(203, 22);
            this.exportHistoryEntryMenuItem.Text = "Экспортировать запись";
            this.exportHistoryEntryMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // historyGroupBox
            // 
            this.historyGroupBox.AutoSize = true;
            this.historyGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.historyGroupBox.Controls.Add(this.historyTableLayoutPanel);
            this.historyGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyGroupBox.Location = new System.Drawing.Point(0, 0);
            this.historyGroupBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.historyGroupBox.Name = "historyGroupBox";
            this.historyGroupBox.Size = new System.Drawing.Size(332, 730);
            this.historyGroupBox.TabIndex = 2;
            this.historyGroupBox.TabStop = false;
            this.historyGroupBox.Text = "История досмотра";
            // 
            // historyTableLayoutPanel
            // 
            this.historyTableLayoutPanel.AutoSize = true;
            this.historyTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.historyTableLayoutPanel.ColumnCount = 1;
            this.historyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.historyTableLayoutPanel.Controls.Add(this.vehicleInfoGroupBox, 0, 1);
            this.historyTableLayoutPanel.Controls.Add(this.historyTable, 0, 0);
            this.historyTableLayoutPanel.Controls.Add(this.historySearchGroupBox, 0, 3);
            this.historyTableLayoutPanel.Controls.Add(this.trainStructureGroupBox, 0, 2);
            this.historyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.historyTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.historyTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.historyTableLayoutPanel.Name = "historyTableLayoutPanel";
            this.historyTableLayoutPanel.RowCount = 4;
            this.historyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.historyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historyTableLayoutPanel.Size = new System.Drawing.Size(326, 711);
            this.historyTableLayoutPanel.TabIndex = 0;
            // 
            // vehicleInfoGroupBox
            // 
            this.vehicleInfoGroupBox.AutoSize = true;
            this.vehicleInfoGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vehicleInfoGroupBox.Controls.Add(this.vehicleInfoLayoutPanel);
            this.vehicleInfoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vehicleInfoGroupBox.Location = new System.Drawing.Point(3, 154);
            this.vehicleInfoGroupBox.Name = "vehicleInfoGroupBox";
            this.vehicleInfoGroupBox.Size = new System.Drawing.Size(320, 310);
            this.vehicleInfoGroupBox.TabIndex = 13;
            this.vehicleInfoGroupBox.TabStop = false;
            this.vehicleInfoGroupBox.Text = "Информация о ТС";
            // 
            // vehicleInfoLayoutPanel
            // 
            this.vehicleInfoLayoutPanel.AutoSize = true;
            this.vehicleInfoLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vehicleInfoLayoutPanel.ColumnCount = 3;
            this.vehicleInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.vehicleInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.vehicleInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.vehicleInfoLayoutPanel.Controls.Add(this.plateNumberField, 2, 4);
            this.vehicleInfoLayoutPanel.Controls.Add(this.driverNameField, 2, 3);
            this.vehicleInfoLayoutPanel.Controls.Add(this.ownerNameField, 2, 2);
            this.vehicleInfoLayoutPanel.Controls.Add(this.modelNameField, 2, 1);
            this.vehicleInfoLayoutPanel.Controls.Add(this.driverNameLabel, 1, 3);
            this.vehicleInfoLayoutPanel.Controls.Add(this.ownerNameLabel, 1, 2);
            this.vehicleInfoLayoutPanel.Controls.Add(this.modelNameLabel, 1, 1);
            this.vehicleInfoLayoutPanel.Controls.Add(this.vendorNameLabel, 1, 0);
            this.vehicleInfoLayoutPanel.Controls.Add(this.driverNameDescLabel, 0, 3);
            this.vehicleInfoLayoutPanel.Controls.Add(this.ownerNameDescLabel, 0, 2);
            this.vehicleInfoLayoutPanel.Controls.Add(this.modelNameDescLabel, 0, 1);
            this.vehicleInfoLayoutPanel.Controls.Add(this.vendorNameDescLabel, 0, 0);
            this.vehicleInfoLayoutPanel.Controls.Add(this.plateNumberDescLabel, 0, 4);
            this.vehicleInfoLayoutPanel.Controls.Add(this.plateNumberTextLabel, 1, 4);
            this.vehicleInfoLayoutPanel.Controls.Add(this.editVehicleInfoButton, 0, 8);
            this.vehicleInfoLayoutPanel.Controls.Add(this.vendorNameField, 2, 0);
            this.vehicleInfoLayoutPanel.Controls.Add(this.editVehicleInfoCancelButton, 0, 9);
            this.vehicleInfoLayoutPanel.Controls.Add(this.plateNumberImageLabel, 0, 7);
            this.vehicleInfoLayoutPanel.Controls.Add(this.trailerNumberDescLabel, 0, 5);
            this.vehicleInfoLayoutPanel.Controls.Add(this.trailerNumberTextLabel, 1, 5);
            this.vehicleInfoLayoutPanel.Controls.Add(this.trailerNumberField, 2, 5);
            this.vehicleInfoLayoutPanel.Controls.Add(this.directionDescLabel, 0, 6);
            this.vehicleInfoLayoutPanel.Controls.Add(this.directionLabel, 1, 6);
            this.vehicleInfoLayoutPanel.Controls.Add(this.directionComboBox, 2, 6);
            // Top, as in the search and train boxes: under Mono an auto-sized group box grows
            // without end around a child that fills it.
            this.vehicleInfoLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.vehicleInfoLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.vehicleInfoLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.vehicleInfoLayoutPanel.Name = "vehicleInfoLayoutPanel";
            this.vehicleInfoLayoutPanel.RowCount = 10;
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.vehicleInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.vehicleInfoLayoutPanel.Size = new System.Drawing.Size(314, 291);
            this.vehicleInfoLayoutPanel.TabIndex = 0;
            // 
            // plateNumberField
            // 
            this.plateNumberField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.plateNumberField.Location = new System.Drawing.Point(202, 109);
            this.plateNumberField.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.plateNumberField.Name = "plateNumberField";
            this.plateNumberField.Size = new System.Drawing.Size(109, 20);
            this.plateNumberField.TabIndex = 23;
            this.plateNumberField.Visible = false;
            this.plateNumberField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            // 
            // driverNameField
            // 
            this.driverNameField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.driverNameField.Location = new System.Drawing.Point(202, 83);
            this.driverNameField.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.driverNameField.Name = "driverNameField";
            this.driverNameField.Size = new System.Drawing.Size(109, 20);
            this.driverNameField.TabIndex = 22;
            this.driverNameField.Visible = false;
            // 
            // ownerNameField
            // 
            this.ownerNameField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ownerNameField.Location = new System.Drawing.Point(202, 57);
            this.ownerNameField.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.ownerNameField.Name = "ownerNameField";
            this.ownerNameField.Size = new System.Drawing.Size(109, 20);
            this.ownerNameField.TabIndex = 21;
            this.ownerNameField.Visible = false;
            // 
            // modelNameField
            // 
            this.modelNameField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.modelNameField.Location = new System.Drawing.Point(202, 31);
            this.modelNameField.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.modelNameField.Name = "modelNameField";
            this.modelNameField.Size = new System.Drawing.Size(109, 20);
            this.modelNameField.TabIndex = 20;
            this.modelNameField.Visible = false;
            // 
            // driverNameLabel
            // 
            this.driverNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.driverNameLabel.AutoSize = true;
            this.driverNameLabel.Location = new System.Drawing.Point(87, 84);
            this.driverNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.driverNameLabel.Name = "driverNameLabel";
            this.driverNameLabel.Size = new System.Drawing.Size(33, 13);
            this.driverNameLabel.TabIndex = 9;
            this.driverNameLabel.Text = "driver";
            this.driverNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ownerNameLabel
            // 
            this.ownerNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ownerNameLabel.AutoSize = true;
            this.ownerNameLabel.Location = new System.Drawing.Point(87, 58);
            this.ownerNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.ownerNameLabel.Name = "ownerNameLabel";
            this.ownerNameLabel.Size = new System.Drawing.Size(36, 13);
            this.ownerNameLabel.TabIndex = 8;
            this.ownerNameLabel.Text = "owner";
            this.ownerNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // modelNameLabel
            // 
            this.modelNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.modelNameLabel.AutoSize = true;
            this.modelNameLabel.Location = new System.Drawing.Point(87, 32);
            this.modelNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.modelNameLabel.Name = "modelNameLabel";
            this.modelNameLabel.Size = new System.Drawing.Size(35, 13);
            this.modelNameLabel.TabIndex = 7;
            this.modelNameLabel.Text = "model";
            this.modelNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vendorNameLabel
            // 
            this.vendorNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.vendorNameLabel.AutoSize = true;
            this.vendorNameLabel.Location = new System.Drawing.Point(87, 6);
            this.vendorNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.vendorNameLabel.Name = "vendorNameLabel";
            this.vendorNameLabel.Size = new System.Drawing.Size(40, 13);
            this.vendorNameLabel.TabIndex = 6;
            this.vendorNameLabel.Text = "vendor";
            this.vendorNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // driverNameDescLabel
            // 
            this.driverNameDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.driverNameDescLabel.AutoSize = true;
            this.driverNameDescLabel.Location = new System.Drawing.Point(3, 84);
            this.driverNameDescLabel.Margin = new System.Windows.Forms.Padding(3);
            this.driverNameDescLabel.Name = "driverNameDescLabel";
            this.driverNameDescLabel.Size = new System.Drawing.Size(58, 13);
            this.driverNameDescLabel.TabIndex = 3;
            this.driverNameDescLabel.Text = "Водитель:";
            this.driverNameDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ownerNameDescLabel
            // 
            this.ownerNameDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ownerNameDescLabel.AutoSize = true;
            this.ownerNameDescLabel.Location = new System.Drawing.Point(3, 58);
            this.ownerNameDescLabel.Margin = new System.Windows.Forms.Padding(3);
            this.ownerNameDescLabel.Name = "ownerNameDescLabel";
            this.ownerNameDescLabel.Size = new System.Drawing.Size(59, 13);
            this.ownerNameDescLabel.TabIndex = 2;
            this.ownerNameDescLabel.Text = "Владелец:";
            this.ownerNameDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // modelNameDescLabel
            // 
            this.modelNameDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.modelNameDescLabel.AutoSize = true;
            this.modelNameDescLabel.Location = new System.Drawing.Point(3, 32);
            this.modelNameDescLabel.Margin = new System.Windows.Forms.Padding(3);
            this.modelNameDescLabel.Name = "modelNameDescLabel";
            this.modelNameDescLabel.Size = new System.Drawing.Size(49, 13);
            this.modelNameDescLabel.TabIndex = 1;
            this.modelNameDescLabel.Text = "Модель:";
            this.modelNameDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vendorNameDescLabel
            // 
            this.vendorNameDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.vendorNameDescLabel.AutoSize = true;
            this.vendorNameDescLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vendorNameDescLabel.Location = new System.Drawing.Point(3, 6);
            this.vendorNameDescLabel.Margin = new System.Windows.Forms.Padding(3);
            this.vendorNameDescLabel.Name = "vendorNameDescLabel";
            this.vendorNameDescLabel.Size = new System.Drawing.Size(43, 13);
            this.vendorNameDescLabel.TabIndex = 0;
            this.vendorNameDescLabel.Text = "Марка:";
            this.vendorNameDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plateNumberDescLabel
            // 
            this.plateNumberDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.plateNumberDescLabel.AutoSize = true;
            this.plateNumberDescLabel.Location = new System.Drawing.Point(3, 110);
            this.plateNumberDescLabel.Margin = new System.Windows.Forms.Padding(3);
            this.plateNumberDescLabel.Name = "plateNumberDescLabel";
            this.plateNumberDescLabel.Size = new System.Drawing.Size(66, 13);
            this.plateNumberDescLabel.TabIndex = 12;
            this.plateNumberDescLabel.Text = "Гос. номер:";
            this.plateNumberDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plateNumberTextLabel
            // 
            this.plateNumberTextLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.plateNumberTextLabel.AutoSize = true;
            this.plateNumberTextLabel.Location = new System.Drawing.Point(87, 110);
            this.plateNumberTextLabel.Margin = new System.Windows.Forms.Padding(3);
            this.plateNumberTextLabel.Name = "plateNumberTextLabel";
            this.plateNumberTextLabel.Size = new System.Drawing.Size(35, 13);
            this.plateNumberTextLabel.TabIndex = 13;
            this.plateNumberTextLabel.Text = "plnum";
            this.plateNumberTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // editVehicleInfoButton
            // 
            this.editVehicleInfoButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editVehicleInfoButton.AutoSize = true;
            this.editVehicleInfoButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editVehicleInfoButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.vehicleInfoLayoutPanel.SetColumnSpan(this.editVehicleInfoButton, 3);
            this.editVehicleInfoButton.Enabled = false;
            this.editVehicleInfoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editVehicleInfoButton.Location = new System.Drawing.Point(3, 232);
            this.editVehicleInfoButton.MinimumSize = new System.Drawing.Size(94, 23);
            this.editVehicleInfoButton.Name = "editVehicleInfoButton";
            this.editVehicleInfoButton.Size = new System.Drawing.Size(308, 25);
            this.editVehicleInfoButton.TabIndex = 14;
            this.editVehicleInfoButton.Text = "Редактировать";
            this.editVehicleInfoButton.UseVisualStyleBackColor = false;
            this.editVehicleInfoButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // vendorNameField
            // 
            this.vendorNameField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vendorNameField.Location = new System.Drawing.Point(202, 5);
            this.vendorNameField.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.vendorNameField.Name = "vendorNameField";
            this.vendorNameField.Size = new System.Drawing.Size(109, 20);
            this.vendorNameField.TabIndex = 19;
            this.vendorNameField.Visible = false;
            // 
            // editVehicleInfoCancelButton
            // 
            this.editVehicleInfoCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editVehicleInfoCancelButton.AutoSize = true;
            this.editVehicleInfoCancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editVehicleInfoCancelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.vehicleInfoLayoutPanel.SetColumnSpan(this.editVehicleInfoCancelButton, 3);
            this.editVehicleInfoCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editVehicleInfoCancelButton.Location = new System.Drawing.Point(3, 263);
            this.editVehicleInfoCancelButton.Name = "editVehicleInfoCancelButton";
            this.editVehicleInfoCancelButton.Size = new System.Drawing.Size(308, 25);
            this.editVehicleInfoCancelButton.TabIndex = 24;
            this.editVehicleInfoCancelButton.Text = "Отменить";
            this.editVehicleInfoCancelButton.UseVisualStyleBackColor = false;
            this.editVehicleInfoCancelButton.Visible = false;
            this.editVehicleInfoCancelButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // plateNumberImageLabel
            // 
            this.vehicleInfoLayoutPanel.SetColumnSpan(this.plateNumberImageLabel, 3);
            this.plateNumberImageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plateNumberImageLabel.Location = new System.Drawing.Point(3, 185);
            this.plateNumberImageLabel.Margin = new System.Windows.Forms.Padding(3);
            this.plateNumberImageLabel.MinimumSize = new System.Drawing.Size(1, 41);
            this.plateNumberImageLabel.Name = "plateNumberImageLabel";
            this.plateNumberImageLabel.Size = new System.Drawing.Size(308, 41);
            this.plateNumberImageLabel.TabIndex = 25;
            this.plateNumberImageLabel.Text = "Фотография номера отсутствует";
            this.plateNumberImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trailerNumberDescLabel
            // 
            this.trailerNumberDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.trailerNumberDescLabel.AutoSize = true;
            this.trailerNumberDescLabel.Location = new System.Drawing.Point(3, 136);
            this.trailerNumberDescLabel.Name = "trailerNumberDescLabel";
            this.trailerNumberDescLabel.Size = new System.Drawing.Size(48, 13);
            this.trailerNumberDescLabel.TabIndex = 26;
            this.trailerNumberDescLabel.Text = "Прицеп:";
            // 
            // trailerNumberTextLabel
            // 
            this.trailerNumberTextLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.trailerNumberTextLabel.AutoSize = true;
            this.trailerNumberTextLabel.Location = new System.Drawing.Point(87, 136);
            this.trailerNumberTextLabel.Name = "trailerNumberTextLabel";
            this.trailerNumberTextLabel.Size = new System.Drawing.Size(35, 13);
            this.trailerNumberTextLabel.TabIndex = 27;
            this.trailerNumberTextLabel.Text = "trlnum";
            this.trailerNumberTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trailerNumberField
            // 
            this.trailerNumberField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.trailerNumberField.Location = new System.Drawing.Point(202, 133);
            this.trailerNumberField.Name = "trailerNumberField";
            this.trailerNumberField.Size = new System.Drawing.Size(109, 20);
            this.trailerNumberField.TabIndex = 28;
            this.trailerNumberField.Visible = false;
            // 
            // directionDescLabel
            // 
            this.directionDescLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.directionDescLabel.AutoSize = true;
            this.directionDescLabel.Location = new System.Drawing.Point(3, 162);
            this.directionDescLabel.Name = "directionDescLabel";
            this.directionDescLabel.Size = new System.Drawing.Size(78, 13);
            this.directionDescLabel.TabIndex = 29;
            this.directionDescLabel.Text = "Направление:";
            this.directionDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // directionLabel
            // 
            this.directionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.directionLabel.AutoSize = true;
            this.directionLabel.Location = new System.Drawing.Point(87, 162);
            this.directionLabel.Name = "directionLabel";
            this.directionLabel.Size = new System.Drawing.Size(47, 13);
            this.directionLabel.TabIndex = 30;
            this.directionLabel.Text = "direction";
            this.directionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // directionComboBox
            // 
            this.directionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.directionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.directionComboBox.FormattingEnabled = true;
            this.directionComboBox.Location = new System.Drawing.Point(202, 159);
            this.directionComboBox.Name = "directionComboBox";
            this.directionComboBox.Size = new System.Drawing.Size(109, 21);
            this.directionComboBox.TabIndex = 31;
            this.directionComboBox.Visible = false;
            // 
            // historyTable
            // 
            this.historyTable.AllowUserToAddRows = false;
            this.historyTable.AllowUserToDeleteRows = false;
            this.historyTable.AllowUserToResizeColumns = false;
            this.historyTable.AllowUserToResizeRows = false;
            this.historyTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.historyTable.BackgroundColor = System.Drawing.Color.FromArgb(153, 153, 153);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.historyTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.historyTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.historyTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dtColumn,
            this.numberColumn,
            this.DirectionColumn});
            this.historyTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyTable.EnableHeadersVisualStyles = false;
            this.historyTable.Location = new System.Drawing.Point(3, 3);
            this.historyTable.MultiSelect = false;
            this.historyTable.Name = "historyTable";
            this.historyTable.ReadOnly = true;
            this.historyTable.RowHeadersVisible = false;
            this.historyTable.RowHeadersWidth = 51;
            this.historyTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.historyTable.Size = new System.Drawing.Size(320, 145);
            this.historyTable.TabIndex = 1;
            this.historyTable.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            this.historyTable.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.OnSortCompare);
            this.historyTable.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // dtColumn
            // 
            this.dtColumn.HeaderText = "Время";
            this.dtColumn.MinimumWidth = 6;
            this.dtColumn.Name = "dtColumn";
            this.dtColumn.ReadOnly = true;
            // 
            // numberColumn
            // 
            this.numberColumn.HeaderText = "Гос. номер";
            this.numberColumn.MinimumWidth = 6;
            this.numberColumn.Name = "numberColumn";
            this.numberColumn.ReadOnly = true;
            // 
            // DirectionColumn
            // 
            this.DirectionColumn.HeaderText = "Направление";
            this.DirectionColumn.Name = "DirectionColumn";
            this.DirectionColumn.ReadOnly = true;
            // 
            // historySearchGroupBox
            // 
            this.historySearchGroupBox.AutoSize = true;
            this.historySearchGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.historySearchGroupBox.Controls.Add(this.historySearchTableLayoutPanel);
            this.historySearchGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historySearchGroupBox.Location = new System.Drawing.Point(3, 520);
            this.historySearchGroupBox.Name = "historySearchGroupBox";
            this.historySearchGroupBox.Size = new System.Drawing.Size(320, 188);
            this.historySearchGroupBox.TabIndex = 2;
            this.historySearchGroupBox.TabStop = false;
            this.historySearchGroupBox.Text = "Поиск";
            // 
            // historySearchTableLayoutPanel
            // 
            this.historySearchTableLayoutPanel.AutoSize = true;
            this.historySearchTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.historySearchTableLayoutPanel.ColumnCount = 1;
            this.historySearchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.historySearchTableLayoutPanel.Controls.Add(this.historySearchDTLabel, 0, 0);
            this.historySearchTableLayoutPanel.Controls.Add(this.historySearchDTPicker, 0, 1);
            this.historySearchTableLayoutPanel.Controls.Add(this.historySearchNumberLabel, 0, 2);
            this.historySearchTableLayoutPanel.Controls.Add(this.historySearchNumberField, 0, 3);
            this.historySearchTableLayoutPanel.Controls.Add(this.historySearchButton, 0, 5);
            this.historySearchTableLayoutPanel.Controls.Add(this.resetHistorySearchButton, 0, 6);
            this.historySearchTableLayoutPanel.Controls.Add(this.detectionsPresentCheckBox, 0, 4);
            this.historySearchTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.historySearchTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.historySearchTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.historySearchTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.historySearchTableLayoutPanel.Name = "historySearchTableLayoutPanel";
            this.historySearchTableLayoutPanel.RowCount = 7;
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.historySearchTableLayoutPanel.Size = new System.Drawing.Size(314, 169);
            this.historySearchTableLayoutPanel.TabIndex = 0;
            // 
            // historySearchDTLabel
            // 
            this.historySearchDTLabel.AutoSize = true;
            this.historySearchDTLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historySearchDTLabel.Location = new System.Drawing.Point(3, 0);
            this.historySearchDTLabel.Name = "historySearchDTLabel";
            this.historySearchDTLabel.Size = new System.Drawing.Size(308, 13);
            this.historySearchDTLabel.TabIndex = 0;
            this.historySearchDTLabel.Text = "Время";
            // 
            // historySearchDTPicker
            // 
            this.historySearchDTPicker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.historySearchDTPicker.Checked = false;
            this.historySearchDTPicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.historySearchDTPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.historySearchDTPicker.Location = new System.Drawing.Point(3, 16);
            this.historySearchDTPicker.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.historySearchDTPicker.Name = "historySearchDTPicker";
            this.historySearchDTPicker.ShowCheckBox = true;
            this.historySearchDTPicker.Size = new System.Drawing.Size(308, 20);
            this.historySearchDTPicker.TabIndex = 1;
            // 
            // historySearchNumberLabel
            // 
            this.historySearchNumberLabel.AutoSize = true;
            this.historySearchNumberLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historySearchNumberLabel.Location = new System.Drawing.Point(3, 42);
            this.historySearchNumberLabel.Name = "historySearchNumberLabel";
            this.historySearchNumberLabel.Size = new System.Drawing.Size(308, 13);
            this.historySearchNumberLabel.TabIndex = 2;
            this.historySearchNumberLabel.Text = "Гос. номер";
            // 
            // historySearchNumberField
            // 
            this.historySearchNumberField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historySearchNumberField.Location = new System.Drawing.Point(3, 58);
            this.historySearchNumberField.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.historySearchNumberField.Name = "historySearchNumberField";
            this.historySearchNumberField.Size = new System.Drawing.Size(308, 20);
            this.historySearchNumberField.TabIndex = 3;
            this.historySearchNumberField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            // 
            // historySearchButton
            // 
            this.historySearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.historySearchButton.AutoSize = true;
            this.historySearchButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.historySearchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.historySearchButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.historySearchButton.Location = new System.Drawing.Point(3, 110);
            this.historySearchButton.Name = "historySearchButton";
            this.historySearchButton.Size = new System.Drawing.Size(308, 25);
            this.historySearchButton.TabIndex = 4;
            this.historySearchButton.Text = "Поиск";
            this.historySearchButton.UseVisualStyleBackColor = false;
            this.historySearchButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // resetHistorySearchButton
            // 
            this.resetHistorySearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resetHistorySearchButton.AutoSize = true;
            this.resetHistorySearchButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.resetHistorySearchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.resetHistorySearchButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.resetHistorySearchButton.Location = new System.Drawing.Point(3, 141);
            this.resetHistorySearchButton.Name = "resetHistorySearchButton";
            this.resetHistorySearchButton.Size = new System.Drawing.Size(308, 25);
            this.resetHistorySearchButton.TabIndex = 5;
            this.resetHistorySearchButton.Text = "Сброс результатов поиска";
            this.resetHistorySearchButton.UseVisualStyleBackColor = false;
            this.resetHistorySearchButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // detectionsPresentCheckBox
            // 
            this.detectionsPresentCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.detectionsPresentCheckBox.AutoSize = true;
            this.detectionsPresentCheckBox.Location = new System.Drawing.Point(3, 87);
            this.detectionsPresentCheckBox.Name = "detectionsPresentCheckBox";
            this.detectionsPresentCheckBox.Size = new System.Drawing.Size(206, 17);
            this.detectionsPresentCheckBox.TabIndex = 6;
            this.detectionsPresentCheckBox.Text = "Наличие подозрительных областей";
            this.detectionsPresentCheckBox.UseVisualStyleBackColor = true;
            // 
            // trainStructureGroupBox
            // 
            this.trainStructureGroupBox.AutoSize = true;
            this.trainStructureGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.trainStructureGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.trainStructureGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trainStructureGroupBox.Location = new System.Drawing.Point(3, 470);
            this.trainStructureGroupBox.Name = "trainStructureGroupBox";
            this.trainStructureGroupBox.Size = new System.Drawing.Size(320, 44);
            this.trainStructureGroupBox.TabIndex = 14;
            this.trainStructureGroupBox.TabStop = false;
            this.trainStructureGroupBox.Text = "Информация о составе";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.wagonCountLabel, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(314, 25);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Количество вагонов:";
            // 
            // wagonCountLabel
            // 
            this.wagonCountLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.wagonCountLabel.AutoSize = true;
            this.wagonCountLabel.Location = new System.Drawing.Point(125, 6);
            this.wagonCountLabel.Margin = new System.Windows.Forms.Padding(3);
            this.wagonCountLabel.Name = "wagonCountLabel";
            this.wagonCountLabel.Size = new System.Drawing.Size(69, 13);
            this.wagonCountLabel.TabIndex = 1;
            this.wagonCountLabel.Text = "wagon count";
            // 
            // HistoryPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.Controls.Add(this.historyGroupBox);
            this.Name = "HistoryPanel";
            this.Size = new System.Drawing.Size(332, 730);
            this.historyTableMenu.ResumeLayout(false);
            this.historyGroupBox.ResumeLayout(false);
            this.historyGroupBox.PerformLayout();
            this.historyTableLayoutPanel.ResumeLayout(false);
            this.historyTableLayoutPanel.PerformLayout();
            this.vehicleInfoGroupBox.ResumeLayout(false);
            this.vehicleInfoGroupBox.PerformLayout();
            this.vehicleInfoLayoutPanel.ResumeLayout(false);
            this.vehicleInfoLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyTable)).EndInit();
            this.historySearchGroupBox.ResumeLayout(false);
            this.historySearchGroupBox.PerformLayout();
            this.historySearchTableLayoutPanel.ResumeLayout(false);
            this.historySearchTableLayoutPanel.PerformLayout();
            this.trainStructureGroupBox.ResumeLayout(false);
            this.trainStructureGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
