/*
 * A Windows Forms dialog edits one node of a condition tree. The node is either a leaf condition,
 * which pairs a scenario device with a list of required simple states, or an And/Or binary
 * operator. The constructor binds both combo boxes through the data manager and prepares the
 * incoming node with FromExisting or CreateCondition. It then assigns EditableElement, whose
 * setter removes the tab that does not match the node's type. Edit handlers set a touched flag and
 * keep the OK and add buttons in step with the rows on the panel. Reading EditableElement after an
 * OK close of a touched form builds a new node from the controls; otherwise the stored node comes
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Forms.Scenario.Helpers;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Forms.Scenario
{
    public class ConditionSimpleForm :
        Form,
        IEditableForm<IConditionTreeNode>
    {
        /// <summary>
        /// Set by the edit handlers and never cleared; while it is false, EditableElement returns
        /// the stored node even after OK.
        /// </summary>
        private bool _isTouched;
        private IConditionTreeNode _element;
        /// <summary>
        /// Data manager that supplies devices, descriptions, supported parameters and operator
        /// types; every handler reads through it.
        /// </summary>
        private ScenarioDataManager Storage { get; }

        /// <summary>
        /// Compares exact types, so only these two concrete operator classes match and a subclass
        /// of either does not.
        /// </summary>
        public bool IsTypeOperator(Type type) =>
                type == typeof(AndConditionalOperator) ||
                type == typeof(OrConditionalOperator);

        /// <summary>
        /// Parameters supported by the selected device, rebuilt on each device change; it feeds
        /// every new state row and gates the add button, where null or empty disables adding.
        /// </summary>
        private ExclusionDictionary<string, ConditionParamProperty> _cashedProperties;
        /// <summary>
        /// Scenario object of the selected device, handed to each state row created on the
        /// condition tab.
        /// </summary>
        private IScenarioObject _cashedObjectRef;

        /// <summary>
        /// Обновленный скриптойдобный редактор условия в виде элемента дерева
        /// <para>Значение обновится только при вызове <see cref="DialogResult"/></para>
        /// </summary>
        public IConditionTreeNode EditableElement
        {
            get
            {
                // Cancel, or OK with no edits, falls through to the stored _element.
                if (_isTouched && DialogResult == DialogResult.OK)
                {
                    if (tabConditionSwitcher.SelectedTab == addConditionTabPage)
                    {
                        // With no device chosen or no rows on the panel, an empty
                        // ScenarioCondition is returned rather than null.
                        if (deviceIDComboBox.SelectedValue == null || controlPanel.Controls.Count == 0)
                        {
                            return new ScenarioCondition();
                        }

                        // Device combo box values are integer ids that the storage maps back to
                        // scenario objects.
                        var id = (int)deviceIDComboBox.SelectedValue;
                        var obj = Storage.GetScenarioObject(id);

                        var lst = new List<ISimpleState>();
                        foreach (var item in controlPanel.Controls)
                        {
                            // Only wrapper panels whose wrapper holds a state are collected, so a
                            // row that was added but never filled in is skipped.
                            if (!(item is AssociableLayoutPanel<SimpleStateWrapper> panel) ||
                                 panel.AssociatedElement.WrappedState == null) continue;

                            lst.Add(panel.AssociatedElement.WrappedState);
                        }

                        return new ScenarioCondition(obj, new BasicState(lst));
                    }

                    // On the operator tab, a new operator of the chosen type is built through its
                    // two-node constructor with both children null; a type without that
                    // constructor yields null.
                    if (operatorsCombobox.SelectedValue == null) return null;
                    var constructorInfo = ((Type)operatorsCombobox.SelectedValue).
                        GetConstructor(
                            new[]{
                                typeof(IConditionTreeNode),
                                typeof(IConditionTreeNode)
                            });

                    if (constructorInfo == null) return null;
                    return (IBinaryOperator)constructorInfo.Invoke(new object[2]);
                }

                return _element;
            }
            set
            {
                // Exact type checks: a ScenarioCondition keeps only the condition tab, an And/Or
                // operator keeps only the operator tab and enables OK at once, and any other type
                // leaves both tabs.
                if (value.GetType() == typeof(ScenarioCondition))
                {
                    tabConditionSwitcher.SelectTab(addConditionTabPage);
                    tabConditionSwitcher.TabPages.Remove(addOperatorTabPage);
                }

                if (IsTypeOperator(value.GetType()))
                {
                    tabConditionSwitcher.SelectTab(addOperatorTabPage);
                    tabConditionSwitcher.TabPages.Remove(addConditionTabPage);
                    okButton.Enabled = true;
                }

                _element = value;
            }
        }

        public ConditionSimpleForm(
            IConditionTreeNode existingNode,
            ScenarioDataManager storage = null, bool isEditing = false)
        {
            // Storage must be set, and InitializeComponent must run, before the binding calls,
            // since they fill the combo boxes it creates.
            Storage = storage;
            InitializeComponent();

            Storage.BindDevicesDictToComboBox(deviceIDComboBox);
            Storage.BindConditionDictToComboBox(operatorsCombobox);

            // The node is prepared before the handlers below are attached, so the SelectedValue
            // assignments inside FromExisting and CreateCondition neither clear rows nor mark the
            // form touched.
            EditableElement = isEditing
                ? FromExisting(existingNode)
                : CreateCondition(existingNode);

            deviceIDComboBox.SelectedValueChanged += DeviceIdComboBoxSelectionChanged;
            operatorsCombobox.SelectedValueChanged += FormTouched;
        }

        private IConditionTreeNode CreateCondition(IConditionTreeNode existing)
        {
            // No device is preselected when the list is empty or the node is an operator.
            // Otherwise the first device from GetAllDevicesWithUi is selected and its parameters
            // cached; First expects that sequence to be non-empty whenever the combo box has
            // items.
            if (deviceIDComboBox.Items.Count == 0 || IsTypeOperator(existing.GetType()))
            {
                return existing;
            }

            var firstID = Storage.GetAllDevicesWithUi().First().Key;
            _cashedObjectRef = Storage.GetScenarioObject(firstID);
            deviceIDComboBox.SelectedValue = firstID;
            deviceInfoLabel.Text = Storage.GetDeviceDescription(firstID);
            _cashedProperties = new ExclusionDictionary<string, ConditionParamProperty>(Storage.GetSupportedParams(firstID));
            CheckAddSimpleStateButtonState();

            return existing;
        }

        private IConditionTreeNode FromExisting(IConditionTreeNode existing)
        {
            if (!(existing is ScenarioCondition scCondition))
            {
                return FromExistingOperator(existing);
            }

            // A condition whose target object can no longer be found is handled as new: the first
            // device is preselected and the original node is returned.
            if (!Storage.TryFindObject(scCondition.TargetObject, out var id))
            {
                return CreateCondition(existing);
            }

            _cashedObjectRef = scCondition.TargetObject;
            deviceIDComboBox.SelectedValue = id;
            deviceInfoLabel.Text = Storage.GetDeviceDescription(id);
            _cashedProperties = new ExclusionDictionary<string, ConditionParamProperty>(Storage.GetSupportedParams(id));

            var states = scCondition.RequiredState.SimpleStates;

            // If any stored state refers to a Guid the device does not support, nothing is
            // restored; an error box is shown and the node becomes an empty ScenarioCondition.
            if (states.Any(state => !_cashedProperties.ContainsKey(state.Guid)))
            {
                MessageBox.Show(
                    "Unmatched configuration! Can't find correct values for condition. Condition can't be restored",
                    "Error!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return new ScenarioCondition();
            }

            foreach (var state in states)
            {
                // Each restored state gets a row wired to the delete handler and to FormTouched,
                // so changing a restored row marks the form touched.
                var wrapper = ScenarioControlFactory.CreateSimpleConditionWrapper(
                    _cashedProperties,
                    _cashedObjectRef,
                    OnDeleteWrapperButtonClicked,
                    state,
                    FormTouched);

                controlPanel.Controls.Add(wrapper);
            }

            CheckAddSimpleStateButtonState();

            return scCondition;
        }

        private IBinaryOperator FromExistingOperator(IConditionTreeNode existing)
        {
            if (!IsTypeOperator(existing.GetType()))
            {
                // Reached for any node that is neither a ScenarioCondition nor an And/Or operator.
                throw new NotSupportedException("Not supported type of operator passed to form!");
            }

            // The operator combo box holds Types as values, so the node's own type selects its
            // entry.
            operatorsCombobox.SelectedValue = existing.GetType();
            return existing as IBinaryOperator;
        }

        /// <summary>
        ///     Вызывается при малейшем изменении в форме
        /// </summary>
        private void FormTouched(object sender, EventArgs e)
        {
            // On the condition tab OK is enabled only while at least one row exists; on the
            // operator tab it is always enabled.
            okButton.Enabled = tabConditionSwitcher.SelectedTab == addConditionTabPage && controlPanel.Controls.Count != 0 ||
                               tabConditionSwitcher.SelectedTab == addOperatorTabPage;

            if (_isTouched) return;

            _isTouched = true;
        }

        /// <summary>
        ///     Изменяет описание выбранного в комбобоксе объекта
        /// </summary>
        private void DeviceIdComboBoxSelectionChanged(object sender, EventArgs e)
        {
            // A device change drops every row, because their parameters belonged to the previous
            // device, then recomputes the object, description, parameter cache and add button
            // state.
            var id = (int)deviceIDComboBox.SelectedValue;
            _cashedObjectRef = Storage.GetScenarioObject(id);
            deviceInfoLabel.Text = Storage.GetDeviceDescription(id);
            controlPanel.Controls.Clear();
            _cashedProperties = new ExclusionDictionary<string, ConditionParamProperty>(Storage.GetSupportedParams(id));
            CheckAddSimpleStateButtonState();

            if (_isTouched) return;

            _isTouched = true;
        }

        /// <summary>
        ///     Создает новый <see cref="SimpleStateWrapper" /> для выбранного объекта
        /// </summary>
        private void AddSimpleStateWrapperButtonClicked(object sender, EventArgs e)
        {
            if (_cashedProperties == null || _cashedProperties.Count == 0) return;
            // The new row gets no initial state and no change handler; the FormTouched call below
            // marks the form touched for the addition itself.
            var newControl = ScenarioControlFactory.CreateSimpleConditionWrapper(_cashedProperties, _cashedObjectRef, OnDeleteWrapperButtonClicked, null, null);
            controlPanel.Controls.Add(newControl);
            controlPanel.Refresh();
            newControl.OnPanelDraw();
            FormTouched(null, null);
            CheckAddSimpleStateButtonState();
        }

        /// <summary>
        ///     Удаляет <see cref="SimpleStateWrapper" />, если нажать кнопку X (Удалить) на нем
        /// </summary>
        private void OnDeleteWrapperButtonClicked(object sender, EventArgs e)
        {
            // The sender is a row's delete button and its parent is the wrapper panel that gets
            // removed; the handler is detached from the button first.
            var senderControl = (Control)sender;
            senderControl.Click -= OnDeleteWrapperButtonClicked;
            var parentPanel = (AssociableLayoutPanel<SimpleStateWrapper>)senderControl.Parent;
            controlPanel.Controls.Remove(parentPanel);
            FormTouched(null, null);
        }

        /// <summary>
        /// Оживляет/обновляет контролы при появлении формы
        /// </summary>
        private void OnFormVisibleChanged(object sender, EventArgs e)
        {
            // Rows restored in the constructor never had OnPanelDraw called, so every row is
            // redrawn each time the form becomes visible.
            if(!Visible) return;

            foreach (var control in controlPanel.Controls)
            {
                if (!(control is AssociableLayoutPanel<SimpleStateWrapper> holder)) continue;

                holder.OnPanelDraw();
            }
        }

        /// <summary>
        /// Проверяет, можно ли дальше добавлять условия
        /// </summary>
        private void CheckAddSimpleStateButtonState()
            => addSimpleState.Enabled = !(_cashedProperties == null || _cashedProperties.Count == 0);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private TableLayoutPanel formPanel;
        private Button okButton;
        private TabControl tabConditionSwitcher;
        private TabPage addConditionTabPage;
        private Button addSimpleState;
        private ComboBox deviceIDComboBox;
        private TableLayoutPanel controlPanel;
        private Label deviceInfoLabel;
        private TabPage addOperatorTabPage;
        private ComboBox operatorsCombobox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here it stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.addSimpleState = new Button();
            this.deviceIDComboBox = new ComboBox();
            this.controlPanel = new TableLayoutPanel();
            this.deviceInfoLabel = new Label();
            this.operatorsCombobox = new ComboBox();
            this.okButton = new Button();
            this.formPanel = new TableLayoutPanel();
            this.tabConditionSwitcher = new TabControl();
            this.addConditionTabPage = new TabPage();
            this.addOperatorTabPage = new TabPage();

            var mainPanel = new TableLayoutPanel();
            var label1 = new Label();
            var groupBox1 = new GroupBox();
            var groupBox2 = new GroupBox();
            var mainPanel2 = new TableLayoutPanel();
            var label2 = new Label();
            var tableLayoutPanel1 = new TableLayoutPanel();
            var cancelButton = new Button();

            mainPanel.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            mainPanel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            this.formPanel.SuspendLayout();
            this.tabConditionSwitcher.SuspendLayout();
            this.addConditionTabPage.SuspendLayout();
            this.addOperatorTabPage.SuspendLayout();
            this.SuspendLayout();
            //
            // mainPanel
            //
            mainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainPanel.ColumnCount = 2;
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            mainPanel.Controls.Add(this.addSimpleState, 0, 2);
            mainPanel.Controls.Add(this.deviceIDComboBox, 1, 0);
            mainPanel.Controls.Add(label1, 0, 0);
            mainPanel.Controls.Add(groupBox1, 0, 3);
            mainPanel.Controls.Add(groupBox2, 0, 1);
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.Location = new System.Drawing.Point(3, 3);
            mainPanel.Name = "mainPanel";
            mainPanel.RowCount = 4;
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 38F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 62F));
            mainPanel.Size = new System.Drawing.Size(601, 501);
            mainPanel.TabIndex = 1;
            //
            // addSimpleState
            //
            this.addSimpleState.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.addSimpleState.BackColor = System.Drawing.SystemColors.ControlLight;
            mainPanel.SetColumnSpan(this.addSimpleState, 2);
            this.addSimpleState.Dock = DockStyle.Fill;
            this.addSimpleState.Enabled = false;
            this.addSimpleState.FlatStyle = FlatStyle.Flat;
            this.addSimpleState.Location = new System.Drawing.Point(3, 201);
            this.addSimpleState.Name = "addSimpleState";
            this.addSimpleState.Size = new System.Drawing.Size(595, 29);
            this.addSimpleState.TabIndex = 15;
            this.addSimpleState.Text = "Добавить новое простое условие";
            this.addSimpleState.UseVisualStyleBackColor = false;
            this.addSimpleState.Click += AddSimpleStateWrapperButtonClicked;
            //
            // deviceIDComboBox
            //
            this.deviceIDComboBox.Anchor =
                ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right));
            this.deviceIDComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.deviceIDComboBox.FlatStyle = FlatStyle.Flat;
            this.deviceIDComboBox.FormattingEnabled = true;
            this.deviceIDComboBox.Location = new System.Drawing.Point(123, 7);
            this.deviceIDComboBox.MaxDropDownItems = 15;
            this.deviceIDComboBox.Name = "deviceIDComboBox";
            this.deviceIDComboBox.Size = new System.Drawing.Size(475, 21);
            this.deviceIDComboBox.TabIndex = 8;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Dock = DockStyle.Fill;
            label1.Location = new System.Drawing.Point(3, 3);
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(114, 29);
            label1.TabIndex = 0;
            label1.Text = "Устройство:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // groupBox1
            //
            mainPanel.SetColumnSpan(groupBox1, 2);
            groupBox1.Controls.Add(this.controlPanel);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.FlatStyle = FlatStyle.Flat;
            groupBox1.Location = new System.Drawing.Point(3, 236);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(595, 262);
            groupBox1.TabIndex = 13;
            groupBox1.TabStop = false;
            groupBox1.Text = "Требуемое состояние:";
            //
            // controlPanel
            //
            this.controlPanel.AutoScroll = true;
            this.controlPanel.ColumnCount = 1;
            this.controlPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.controlPanel.Dock = DockStyle.Fill;
            this.controlPanel.Location = new System.Drawing.Point(3, 16);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.RowCount = 2;
            this.controlPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            this.controlPanel.RowStyles.Add(new RowStyle());
            this.controlPanel.Size = new System.Drawing.Size(589, 243);
            this.controlPanel.TabIndex = 14;
            //
            // groupBox2
            //
            mainPanel.SetColumnSpan(groupBox2, 2);
            groupBox2.Controls.Add(this.deviceInfoLabel);
            groupBox2.Dock = DockStyle.Fill;
            groupBox2.Location = new System.Drawing.Point(3, 38);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(595, 157);
            groupBox2.TabIndex = 14;
            groupBox2.TabStop = false;
            groupBox2.Text = "Информация об устройстве:";
            //
            // deviceInfoLabel
            //
            this.deviceInfoLabel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deviceInfoLabel.BorderStyle = BorderStyle.FixedSingle;
            this.deviceInfoLabel.Dock = DockStyle.Fill;
            this.deviceInfoLabel.Location = new System.Drawing.Point(3, 16);
            this.deviceInfoLabel.Margin = new Padding(3);
            this.deviceInfoLabel.Name = "deviceInfoLabel";
            this.deviceInfoLabel.Size = new System.Drawing.Size(589, 138);
            this.deviceInfoLabel.TabIndex = 13;
            //
            // mainPanel2
            //
            mainPanel2.ColumnCount = 2;
            mainPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            mainPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            mainPanel2.Controls.Add(this.operatorsCombobox, 0, 0);
            mainPanel2.Controls.Add(label2, 0, 0);
            mainPanel2.Dock = DockStyle.Top;
            mainPanel2.Location = new System.Drawing.Point(3, 3);
            mainPanel2.Name = "mainPanel2";
            mainPanel2.RowCount = 1;
            mainPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            mainPanel2.Size = new System.Drawing.Size(601, 35);
            mainPanel2.TabIndex = 0;
            //
            // operatorsCombobox
            //
            this.operatorsCombobox.Anchor =
                ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right));
            this.operatorsCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.operatorsCombobox.FlatStyle = FlatStyle.Flat;
            this.operatorsCombobox.FormattingEnabled = true;
            this.operatorsCombobox.Location = new System.Drawing.Point(183, 7);
            this.operatorsCombobox.MaxDropDownItems = 15;
            this.operatorsCombobox.Name = "operatorsCombobox";
            this.operatorsCombobox.Size = new System.Drawing.Size(415, 21);
            this.operatorsCombobox.TabIndex = 9;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.Location = new System.Drawing.Point(3, 3);
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(174, 29);
            label2.TabIndex = 1;
            label2.Text = "Тип оператора:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 3;
            this.formPanel.SetColumnSpan(tableLayoutPanel1, 2);
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel1.Controls.Add(cancelButton, 2, 0);
            tableLayoutPanel1.Controls.Add(this.okButton, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 541);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.Size = new System.Drawing.Size(623, 40);
            tableLayoutPanel1.TabIndex = 6;
            //
            // cancelButton
            //
            cancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cancelButton.BackColor = System.Drawing.SystemColors.ControlLight;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Fill;
            cancelButton.FlatStyle = FlatStyle.Flat;
            cancelButton.Location = new System.Drawing.Point(506, 3);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(114, 34);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = false;
            //
            // okButton
            //
            this.okButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.okButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Dock = DockStyle.Fill;
            this.okButton.Enabled = false;
            this.okButton.FlatStyle = FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(3, 3);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(114, 34);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = false;
            //
            // formPanel
            //
            this.formPanel.ColumnCount = 1;
            this.formPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.formPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.formPanel.Controls.Add(tableLayoutPanel1, 0, 1);
            this.formPanel.Controls.Add(this.tabConditionSwitcher, 0, 0);
            this.formPanel.Dock = DockStyle.Fill;
            this.formPanel.Location = new System.Drawing.Point(0, 0);
            this.formPanel.Name = "formPanel";
            this.formPanel.RowCount = 2;
            this.formPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.formPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.formPanel.Size = new System.Drawing.Size(623, 581);
            this.formPanel.TabIndex = 0;
            //
            // tabConditionSwitcher
            //
            this.tabConditionSwitcher.Controls.Add(this.addConditionTabPage);
            this.tabConditionSwitcher.Controls.Add(this.addOperatorTabPage);
            this.tabConditionSwitcher.Dock = DockStyle.Fill;
            this.tabConditionSwitcher.Location = new System.Drawing.Point(3, 3);
            this.tabConditionSwitcher.Name = "tabConditionSwitcher";
            this.tabConditionSwitcher.SelectedIndex = 0;
            this.tabConditionSwitcher.Size = new System.Drawing.Size(617, 535);
            this.tabConditionSwitcher.TabIndex = 1;
            //
            // addConditionTabPage
            //
            this.addConditionTabPage.BackColor = System.Drawing.SystemColors.ControlDark;
            this.addConditionTabPage.BorderStyle = BorderStyle.FixedSingle;
            this.addConditionTabPage.Controls.Add(mainPanel);
            this.addConditionTabPage.Location = new System.Drawing.Point(4, 22);
            this.addConditionTabPage.Name = "addConditionTabPage";
            this.addConditionTabPage.Padding = new Padding(3);
            this.addConditionTabPage.Size = new System.Drawing.Size(609, 509);
            this.addConditionTabPage.TabIndex = 0;
            this.addConditionTabPage.Text = "Добавить условие";
            //
            // addOperatorTabPage
            //
            this.addOperatorTabPage.BackColor = System.Drawing.SystemColors.ControlDark;
            this.addOperatorTabPage.BorderStyle = BorderStyle.FixedSingle;
            this.addOperatorTabPage.Controls.Add(mainPanel2);
            this.addOperatorTabPage.Location = new System.Drawing.Point(4, 22);
            this.addOperatorTabPage.Name = "addOperatorTabPage";
            this.addOperatorTabPage.Padding = new Padding(3);
            this.addOperatorTabPage.Size = new System.Drawing.Size(609, 509);
            this.addOperatorTabPage.TabIndex = 1;
            this.addOperatorTabPage.Text = "Добавить оператор";
            //
            // ConditionSimpleForm
            //
            this.AutoScaleMode = AutoScaleMode.None;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(623, 581);
            this.Controls.Add(this.formPanel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(300, 180);
            this.Name = "ConditionSimpleForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Редактирование условия";
            this.VisibleChanged += this.OnFormVisibleChanged;
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            mainPanel2.ResumeLayout(false);
            mainPanel2.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            this.formPanel.ResumeLayout(false);
            this.tabConditionSwitcher.ResumeLayout(false);
            this.addConditionTabPage.ResumeLayout(false);
            this.addOperatorTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region IEditableForm implemntation
        /// <summary>
        /// Explicit interface member that forwards to Form.ShowDialog, so callers holding the
        /// interface get the modal dialog result.
        /// </summary>
        DialogResult
            IEditableForm<IConditionTreeNode>
                .ShowDialog(IWin32Window owner) => ShowDialog(owner);

        #endregion //IEditableForm implemntation
    }
}
