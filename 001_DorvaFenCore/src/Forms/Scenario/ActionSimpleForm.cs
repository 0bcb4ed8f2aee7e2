/*
 * A dialog that lets the user pick a device and one of its services, with execution parameters,
 * and turns that choice into a ScenarioAction. The constructor binds the device list, then
 * GenerateGui selects the device, fills the services panel and enables the matching radio buttons.
 * FillServicePanel returns a closure that is kept in GetActiveServiceInfo and reads the checked
 * service with its current parameter. Every later change of device, radio button or parameter goes
 * through SetAction, which calls that closure, rebuilds EditableElement and lets FormTouched
 * switch the OK button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Scenario.Helpers;
using DorvaFen.Core.Interfaces.Services;

namespace DorvaFen.Core.Forms.Scenario
{
    public partial class ActionSimpleForm : Form, IEditableForm<ScenarioAction>
    {
        #region Public members

        /// <summary>
        /// Holds the action the caller reads after the dialog closes; it is null whenever no valid
        /// action can be built, such as for a device without services.
        /// </summary>
        public ScenarioAction EditableElement { get; set; }

        #endregion

        #region Private members

        private ScenarioDataManager Storage { get; }

        private Func<Tuple<string, IExecutionParameter>> GetActiveServiceInfo { get; set; }

        private Func<List<Tuple<string, IExecutionParameter>>> GetActiveServicesInfo { get; set; }

        #endregion

        #region Constructors

        public ActionSimpleForm(ScenarioAction existingAction = null, ScenarioDataManager storage = null, bool isEditing = false)
        {
            // The calls below use Storage at once, so a storage instance has to be passed in.
            Storage = storage;
            InitializeComponent();

            Storage.BindDevicesDictToComboBox(deviceIDComboBox);
            GenerateGui(existingAction);

            // The handler is attached only after GenerateGui has set the selection, so that this
            // first selection does not rebuild the panel and lose the existing action's
            // parameters.
            deviceIDComboBox.SelectedValueChanged += DeviceIdComboBoxSelectionChanged;

            // An existing action is confirmed as it is, so OK starts enabled for it.
            EditableElement = existingAction;
            FormTouched();
        }

        #endregion

        #region Processing GUI Elements


        private void GenerateGui(ScenarioAction existingAction)
        {
            // Generate GUI

            // First, set current device
            var selectItem = GetDeviceId(existingAction);
            deviceIDComboBox.SelectedValue = selectItem;

            // Second, fill services panel and provide all executions parameters
            deviceInfoLabel.Text = Storage.GetDeviceDescription(selectItem);
            GetActiveServiceInfo = FillServicePanel(selectItem, existingAction?.Parameter);

            // Third, disable unused elements 
            EnableServicePanelButtons(existingAction?.ServiceGuid, existingAction?.Parameter);
        }

        private int GetDeviceId(ScenarioAction existingAction)
        {
            if (existingAction == null)
            {
                // For a new action the first device with a UI is chosen; First throws if there is
                // none.
                return Storage.GetAllDevicesWithUi().First().Key;
            }
            else
            {
                int deviceId;
                bool found = Storage.TryFindObject(existingAction.TargetObject, out deviceId);
                // An unknown target object falls back to the device id 0.
                return found ? deviceId : 0;
            }
        }

        private Func<Tuple<string, IExecutionParameter>> FillServicePanel(int deviceId, IExecutionParameter existingParameter = null)
        {
            PreparePanelForUpdate();

            IDictionary<string, ServiceInfo> serivceInfo = Storage.GetServiceInfo(deviceId);
            // With no services the closure is null and the panel, hidden by PreparePanelForUpdate,
            // stays hidden because PanelPostProcessing is skipped.
            if (serivceInfo.Count == 0) return null;

            var onRadioButtonChanged = ScenarioControlFactory.GenerateEnabledEventHandlerOnRadioButtonChange(servicesPanel, OnCheckBoxCheckedChanged);

            var servicesDict = new Dictionary<RadioButton, Func<IExecutionParameter>>();

            foreach (KeyValuePair<string, ServiceInfo> pair in serivceInfo)
            {
                RadioButton serviceRadioButton = ScenarioControlFactory.CreateRadioButton(pair.Value.ServiceDescription, pair.Key, true);
                serviceRadioButton.Click += onRadioButtonChanged;

                // Every parameter panel is pre-filled with the same existing parameter, and
                // getParm is the delegate that later reads that panel's current value.
                ManageableLayoutPanel executionParametersPanel = ScenarioControlFactory.CreateExecutionParametersPanel(pair.Value.SupportedExecutionParameters, existingParameter, OnExecutionParameterChanged, out var getParm);

                servicesDict.Add(serviceRadioButton, getParm);

                ScenarioControlFactory.AddControlsToPanel(servicesPanel, serviceRadioButton, executionParametersPanel);
            }

            PanelPostProcessing();

            // The closure captures servicesDict, so it always reflects the radio buttons of the
            // latest fill; it throws when no service is checked.
            return () =>
            {
                KeyValuePair<RadioButton, Func<IExecutionParameter>> pair = servicesDict.FirstOrDefault((t) => t.Key.Checked);
                if (pair.Key == null || pair.Value == null) throw new Exception("Can't find active execution parameter!");

                var parm = pair.Value();
                return new Tuple<string, IExecutionParameter>(pair.Key.Name, parm);
            };
        }

        private void OnCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (sender is ManageableLayoutPanel panel) // if user press on parameterized service
            {
                ScenarioControlFactory.SetEnabledRadioButtons(panel, new[] { string.Empty });
                // Without an argument SetAction reads the device from the combo box.
                SetAction(/* disabled */);
            }
        }

        private void EnableServicePanelButtons(string existingServiceGuid = null, IExecutionParameter existingParameter = null)
        {
            // Both entries are null for a new action; for an existing one they pair the service
            // guid with the parameter's runtime type name.
            var dependendString = new[] { existingServiceGuid, existingParameter?.GetType().FullName };
            ScenarioControlFactory.SetEnabledRadioButtons(servicesPanel, dependendString);
        }

        private void OnExecutionParameterChanged(object sender, EventArgs e)
        {
            // Only changes in enabled controls rebuild the action, so edits in the panels of
            // services that are not selected are ignored.
            if (sender is Control control && control.Enabled)
                SetAction(/* disabled */);
        }

        /// <summary>
        /// Clear services panel before filling it
        /// </summary>
        private void PreparePanelForUpdate()
        {
            // The panel stays hidden while its rows are rebuilt and is shown again in
            // PanelPostProcessing.
            servicesPanel.Visible = false;

            servicesPanel.Controls.Clear();
            servicesPanel.RowStyles.Clear();
            servicesPanel.RowCount = 0;
        }

        private void PanelPostProcessing()
        {
            // add 1 line to fit all remaning space
            servicesPanel.RowCount = servicesPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            var freeSpace = ScenarioControlFactory.CreateLabel(string.Empty, string.Empty, false, true);
            // RowStyles.Add returns the index of the new style, so with N styles already present
            // RowCount becomes N, and the filler label goes into row N, the percent row that takes
            // up the remaining height.
            servicesPanel.Controls.Add(freeSpace, 0, servicesPanel.RowCount);
            servicesPanel.SetColumnSpan(freeSpace, 2);

            servicesPanel.Visible = true;
        }

        private void DeviceIdComboBoxSelectionChanged(object sender, EventArgs e)
        {
            // dependent events

            int deviceId = (Int32)deviceIDComboBox.SelectedValue;
            // description
            deviceInfoLabel.Text = Storage.GetDeviceDescription(deviceId);
            // services
            GetActiveServiceInfo = FillServicePanel(deviceId);

            if (GetActiveServiceInfo == null)
            {
                // A device without services clears the action, so OK is disabled.
                EditableElement = null;
                FormTouched();
            }
            else
            {
                EnableServicePanelButtons(/* all unused */);
                // The action is rebuilt at once for the new device from whichever service is
                // checked after enabling.
                SetAction(deviceId);
            }
        }

        #endregion

        #region Processing Form Events

        private void SetAction(int? deviceId = null)
        {
            // Callers from parameter events pass no id, so the current combo box value is used.
            var objectId = deviceId ?? (int)deviceIDComboBox.SelectedValue;
            var target = Storage.GetScenarioObject(objectId);

            var interactiveyPart = GetActiveServiceInfo();
            EditableElement = new ScenarioAction(target, interactiveyPart.Item1, interactiveyPart.Item2);

            FormTouched();
        }

        private void FormTouched()
        {
            // OK is enabled exactly when an action exists.
            okButton.Enabled = EditableElement != null;
        }

        #endregion

        #region Backdround logic

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Compositing paints the form and its child controls double-buffered, which cuts
                // flicker while the services panel is rebuilt.
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IEditableForm

        /// <summary>
        /// The interface's ShowDialog is passed on to Form.ShowDialog.
        /// </summary>
        DialogResult IEditableForm<ScenarioAction>.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        #endregion
    }
}
