/*
 * Runs a modal dialog that edits one scenario stage: its name, its start and end condition lists,
 * its start and end action lists, and an optional wait-time limit for each condition list. The
 * EditableElement setter spreads a ScenarioStage across four association controllers and the timer
 * controls. The getter builds a fresh ScenarioStage back from them, converting condition rows to
 * and from a tree through ConditionTreeBypass. Each controller draws its rows with panels from
 * CreateLayoutControl, and the add, delete-last and delete-all buttons route by sender to the
 * matching controller. Condition-list changes and timer edits feed ValidateForm, which alone
 * enables the confirm button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Forms.Scenario.Helpers;

namespace DorvaFen.Core.Forms.Scenario
{
    /// <summary>
    /// Implements IEditableForm&lt;ScenarioStage&gt;, so callers write and read the stage through
    /// EditableElement and open the dialog through the explicit ShowDialog at the end of the class.
    /// </summary>
    public class StageForm : Form, IEditableForm<ScenarioStage>
    {
        /// <summary>
        /// Holds the stage ID from the last EditableElement assignment. No control shows it, so the
        /// getter copies it back from here, and ValidateForm uses it to decide whether start
        /// conditions may be empty.
        /// </summary>
        int _selectedStageId;
        /// <summary>
        /// Each controller manages the rows in one panel's Controls collection, and the constructor
        /// wires all four.
        /// </summary>
        readonly ScenarioActionListController _startActionsController;
        readonly AssociationController<IConditionTreeNode, ConditionSimpleForm> _endCondController;
        readonly AssociationController<IConditionTreeNode, ConditionSimpleForm> _startCondController;
        readonly ScenarioActionListController _endActionsController;

        public ScenarioStage EditableElement
        {
            get
            {
                // Builds a new ScenarioStage on every read, so edits to the returned object do not
                // reach the form. An unchecked timer checkbox yields a disabled timer with time 0
                // whatever the numeric shows; a checked one with the numeric at 90 yields (true,
                // 90).
                return new ScenarioStage()
                {
                    StageID = _selectedStageId,
                    Name = stageNameTextbox.Text,
                    StartingCondition = ConditionTreeBypass.ToConditionTree(_startCondController.GetListOfAssociatedElements()),
                    EndingCondition = ConditionTreeBypass.ToConditionTree(_endCondController.GetListOfAssociatedElements()),
                    StageStartActions = _startActionsController.GetListOfAssociatedElements(),
                    StageEndActions = _endActionsController.GetListOfAssociatedElements(),
                    StartingConditionTimer = startingConditionTimeCheckbox.Checked
                        ? new ConditionSatisfactionTimer(true, Convert.ToInt32(startingConditionTimeNumeric.Value))
                        : new ConditionSatisfactionTimer(false, 0),
                    EndingConditionTimer = endingConditionTimeCheckbox.Checked
                        ? new ConditionSatisfactionTimer(true, Convert.ToInt32(endingConditionTimeNumeric.Value))
                        : new ConditionSatisfactionTimer(false, 0)
                };
            }

            set
            {
                _selectedStageId = value.StageID;
                // Appends the one-based number to the label's existing text, so StageID 0 adds "1"
                // and StageID 4 adds "5".
                stageNumberLabel.Text += (_selectedStageId + 1).ToString();
                stageNameTextbox.Text = value.Name;
                _startActionsController.InitializeFromCollection(value.StageStartActions);
                _endActionsController.InitializeFromCollection(value.StageEndActions);
                _startCondController.InitializeFromCollection(ConditionTreeBypass.ToList(value.StartingCondition));
                _endCondController.InitializeFromCollection(ConditionTreeBypass.ToList(value.EndingCondition));
                // Setting Checked raises CheckedChanged only when the value actually changes; the
                // handlers then enable the matching numeric and rerun ValidateForm.
                startingConditionTimeCheckbox.Checked = value.StartingConditionTimer.Enable;
                endingConditionTimeCheckbox.Checked = value.EndingConditionTimer.Enable;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum (default
                // 0) and Maximum (3600, set by the designer), so a stored time must fit that
                // range.
                startingConditionTimeNumeric.Value = value.StartingConditionTimer.SatisfactionTime;
                endingConditionTimeNumeric.Value = value.EndingConditionTimer.SatisfactionTime;
            }
        }

        /// <summary>
        /// Shared hint for both numerics. It is not added to the designer container, so the
        /// constructor disposes it through the Disposed event.
        /// </summary>
        readonly ToolTip _toolTip = new ToolTip() { InitialDelay = 1000, ReshowDelay = 500, UseFading = true };

        public StageForm(ScenarioStage existingStage, ScenarioDataManager storage, bool isEditing)
        {
            // Must run first: the controllers below take the panels' Controls collections, and the
            // panel fields are null until the designer creates them.
            InitializeComponent();
            Disposed += (s, a) => _toolTip.Dispose();

            _startActionsController = new ScenarioActionListController(this, startActionPanel.Controls, storage);
            _endCondController = new AssociationController<IConditionTreeNode, ConditionSimpleForm>(this, endConditionPanel.Controls, storage);
            _endActionsController = new ScenarioActionListController(this, endActionPanel.Controls, storage);
            _startCondController = new AssociationController<IConditionTreeNode, ConditionSimpleForm>(this, startConditionPanel.Controls, storage);

            // Condition rows are built with isRemoveRequired false, so they get only an edit
            // button and leave the list only from the end or all at once.
            var startActionLayoutFunc = GenerateLayoutFunc<ScenarioActionList, ActionListForm>(_startActionsController);
            var endCondLayoutFunc = GenerateLayoutFunc(_endCondController, false);
            var endActionLayoutFunc = GenerateLayoutFunc<ScenarioActionList, ActionListForm>(_endActionsController);
            var startCondLayoutFunc = GenerateLayoutFunc(_startCondController, false);

            _startActionsController.CreateLayoutControlFunc = startActionLayoutFunc;
            _endCondController.CreateLayoutControlFunc = endCondLayoutFunc;
            _endActionsController.CreateLayoutControlFunc = endActionLayoutFunc;
            _startCondController.CreateLayoutControlFunc = startCondLayoutFunc;

            // Handlers are attached before EditableElement is set below, so changes the setter
            // makes to the checkboxes and numerics run ValidateForm. The CheckedChanged handler
            // from InitializeComponent was attached earlier and runs first, updating the numeric's
            // Enabled state that ValidateForm reads.
            _startCondController.ControlCollectionChanged += ValidateForm;
            _endCondController.ControlCollectionChanged += ValidateForm;

            startingConditionTimeCheckbox.CheckedChanged += ValidateForm;
            endingConditionTimeCheckbox.CheckedChanged += ValidateForm;

            startingConditionTimeNumeric.ValueChanged += ValidateForm;
            endingConditionTimeNumeric.ValueChanged += ValidateForm;

            // A null stage is replaced by a default ScenarioStage. The designer leaves
            // confirmButton disabled, and it stays so until some event triggers ValidateForm.
            EditableElement = existingStage ?? new ScenarioStage();
        }

        /// <summary>
        /// Wraps CreateLayoutControl in the row-factory shape the controllers expect; the index
        /// argument is ignored.
        /// </summary>
        internal static Func<int, TValue, AssociableLayoutPanel<TValue>> GenerateLayoutFunc<TValue, TForm>(AssociationController<TValue, TForm> controller, bool isRemoveRequired = true)
            where TValue : class, IUiString
            where TForm : IEditableForm<TValue>
        {
            return (i, el) => CreateLayoutControl(el, controller, isRemoveRequired);
        }

        static AssociableLayoutPanel<TValue> CreateLayoutControl<TValue, TForm>(TValue associatedElement, AssociationController<TValue, TForm> controller, bool isRemoveRequired)
            where TValue : class, IUiString
            where TForm : IEditableForm<TValue>
        {
            // The label takes the remaining width, then come a 100 px edit column and a 100 px
            // remove column. Without a remove button the last column is dropped, leaving two
            // columns.
            var columnStyle = new List<ColumnStyle>
            {
                new ColumnStyle(SizeType.Percent, 100),
                new ColumnStyle(SizeType.Absolute, 100),
                new ColumnStyle(SizeType.Absolute, 100)
            };
            if (!isRemoveRequired)
            {
                columnStyle.RemoveAt(columnStyle.Count - 1);
            }

            var layout = ScenarioControlFactory.CreateTableRowLayout(associatedElement, columnStyle);

            var elementNameLabel = ScenarioControlFactory.CreateLabel(associatedElement.ToUiString(), "elementName", false);
            layout.Controls.Add(elementNameLabel, 0, 0);

            var editActionButton = ScenarioControlFactory.CreateControlButton("Изменить");
            // The closure captures this row's layout, so the controller is told which row to edit
            // or remove whatever the row's current position.
            editActionButton.Click += (s, a) =>
            {
                controller.Edit(layout);
            };
            layout.Controls.Add(editActionButton, 1, 0);

            if (isRemoveRequired)
            {
                var removeActionButton = ScenarioControlFactory.CreateControlButton("Удалить");
                removeActionButton.Click += (s, a) =>
                {
                    controller.Remove(layout);
                };
                layout.Controls.Add(removeActionButton, 2, 0);
            }

            return layout;
        }

        /// <summary>
        /// Shows the Enter hint just under the control (y offset equals its height) on every
        /// non-Enter key press; Enter ('\r') hides it. Senders that are not a NumericUpDown are
        /// ignored.
        /// </summary>
        void OnNumericUpDownKeyPressed(object sender, KeyPressEventArgs e)
        {
            var numericUpDown = sender as NumericUpDown;

            if (numericUpDown == null)
            {
                return;
            }

            if (e.KeyChar == '\r')
            {
                _toolTip.Hide(numericUpDown);
                return;
            }

            _toolTip.Show("Нажмите Enter для подтверждения", numericUpDown, 0, numericUpDown.Height);
        }

        /// <summary>
        /// Hides the hint when the numeric loses focus, so it does not stay open after the user
        /// moves on.
        /// </summary>
        void OnNumericUpDownFocusLost(object sender, EventArgs e)
        {
            var numericUpDown = sender as NumericUpDown;

            if (numericUpDown == null)
            {
                return;
            }

            _toolTip.Hide(numericUpDown);
        }

        /// <summary>
        /// Keeps each numeric enabled only while its checkbox is checked; ValidateForm skips
        /// checking a disabled numeric.
        /// </summary>
        void ConditionTimerCheckboxCheckedChanged(object sender, EventArgs e)
        {
            if (sender == startingConditionTimeCheckbox)
            {
                startingConditionTimeNumeric.Enabled = startingConditionTimeCheckbox.Checked;
                return;
            }

            if (sender == endingConditionTimeCheckbox)
            {
                endingConditionTimeNumeric.Enabled = endingConditionTimeCheckbox.Checked;
            }
        }

        /// <summary>
        /// Routes by sender. Action lists start a new row with null, and condition lists go through
        /// AddConditionRow.
        /// </summary>
        void AddRowButtonClick(object sender, EventArgs e)
        {
            if (sender == addStartActionButton)
            {
                _startActionsController.Add(null);
                return;
            }

            if (sender == addEndConditionButton)
            {
                AddConditionRow(_endCondController);
                return;
            }

            if (sender == addEndActionButton)
            {
                _endActionsController.Add(null);
                return;
            }

            if (sender == addStartConditionButton)
            {
                AddConditionRow(_startCondController);
            }
        }

        /// <summary>
        /// Alternates by row count so the list reads condition, And, condition, and so on. With 0
        /// rows a ScenarioCondition is added, with 1 an AndConditionalOperator, and with 2 a
        /// condition again.
        /// </summary>
        static void AddConditionRow(AssociationController<IConditionTreeNode, ConditionSimpleForm> controller)
        {
            if (controller.ControlCount % 2 == 0)
            {
                controller.Add(new ScenarioCondition());
                return;
            }

            controller.Add(new AndConditionalOperator());
        }

        /// <summary>
        /// Clears one list chosen by sender, then calls Refresh on its panel to repaint it once the
        /// rows are gone.
        /// </summary>
        void DeleteAllButtonClick(object sender, EventArgs e)
        {
            if (sender == deleteAllStartConditionButton)
            {
                _startCondController.ClearAll();
                startConditionPanel.Refresh();
                return;
            }

            if (sender == deleteAllStartActionButton)
            {
                _startActionsController.ClearAll();
                startActionPanel.Refresh();
                return;
            }

            if (sender == deleteAllEndConditionButton)
            {
                _endCondController.ClearAll();
                endConditionPanel.Refresh();
                return;
            }

            if (sender == deleteAllEndActionButton)
            {
                _endActionsController.ClearAll();
                endActionPanel.Refresh();
            }
        }

        /// <summary>
        /// Only the condition lists have a delete-last button, because their rows carry no remove
        /// button.
        /// </summary>
        void DeleteLastConditionButtonClick(object sender, EventArgs e)
        {
            if (sender == deleteStartCond)
            {
                _startCondController.RemoveLast();
                return;
            }

            if (sender == deleteEndCond)
            {
                _endCondController.RemoveLast();
            }
        }

        /// <summary>
        /// Start conditions may be empty for every stage except ID 0, while end conditions always
        /// need rows. Example: stage 0 with no start conditions keeps confirm disabled, while stage
        /// 3 with none passes that check.
        /// </summary>
        void ValidateForm(object sender, EventArgs e)
        {
            var isConditionsValid = ValidateControllerCollection(_startCondController, _selectedStageId != 0) &&
                                   ValidateControllerCollection(_endCondController);

            var isSatisfactionTimersValid =
                (!startingConditionTimeNumeric.Enabled || ConditionSatisfactionTimer.ValidateSatisfactionTimeValue(startingConditionTimeNumeric.Value)) &&
                (!endingConditionTimeNumeric.Enabled || ConditionSatisfactionTimer.ValidateSatisfactionTimeValue(endingConditionTimeNumeric.Value));

            confirmButton.Enabled = isConditionsValid && isSatisfactionTimersValid;
        }

        /// <summary>
        /// A list passes when it has rows and its last row holds a ScenarioCondition, or when it is
        /// suppressed and the last value is null. Example: [condition, And] fails because the last
        /// type is AndConditionalOperator; [condition] passes; an empty suppressed list passes; a
        /// suppressed list ending in And still fails.
        /// </summary>
        bool ValidateControllerCollection(AssociationController<IConditionTreeNode, ConditionSimpleForm> controller, bool isControlCountSuppressed = false)
        {
            var controlCount = controller.ControlCount;
            var isNonEmpty = controlCount > 0 || isControlCountSuppressed;

            // With no rows the index passed is -1. The null-conditional turns a null value into a
            // null type instead of throwing on GetType.
            var lastElementType = controller.AssociatedValueAt(controlCount - 1)?.GetType();

            var isLastElementCondition = lastElementType == typeof(ScenarioCondition) ||
                                         (lastElementType == null && isControlCountSuppressed);

            return isNonEmpty && isLastElementCondition;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container. The tooltip is disposed separately, by the Disposed
            // handler added in the constructor.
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
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.GroupBox groupBox3;
            System.Windows.Forms.GroupBox groupBox5;
            System.Windows.Forms.GroupBox groupBox6;
            System.Windows.Forms.TableLayoutPanel endConditionTimerPanel;
            System.Windows.Forms.TableLayoutPanel endPhaseConditionWrapperPanel;
            System.Windows.Forms.GroupBox groupBox2;
            System.Windows.Forms.GroupBox groupBox4;
            System.Windows.Forms.TableLayoutPanel mainPanel;
            System.Windows.Forms.GroupBox groupBox8;
            System.Windows.Forms.GroupBox groupBox7;
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
            System.Windows.Forms.TableLayoutPanel startingConditionTimerPanel;
            System.Windows.Forms.Button cancelButton;
            System.Windows.Forms.Label label1;
            this.startActionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.addStartActionButton = new System.Windows.Forms.Button();
            this.deleteAllStartActionButton = new System.Windows.Forms.Button();
            this.endingConditionTimeCheckbox = new System.Windows.Forms.CheckBox();
            this.endingConditionTimeNumeric = new System.Windows.Forms.NumericUpDown();
            this.endConditionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.deleteEndCond = new System.Windows.Forms.Button();
            this.deleteAllEndConditionButton = new System.Windows.Forms.Button();
            this.addEndConditionButton = new System.Windows.Forms.Button();
            this.endActionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.deleteAllEndActionButton = new System.Windows.Forms.Button();
            this.addEndActionButton = new System.Windows.Forms.Button();
            this.stageNumberLabel = new System.Windows.Forms.Label();
            this.deleteStartCond = new System.Windows.Forms.Button();
            this.deleteAllStartConditionButton = new System.Windows.Forms.Button();
            this.addStartConditionButton = new System.Windows.Forms.Button();
            this.startConditionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.startingConditionTimeCheckbox = new System.Windows.Forms.CheckBox();
            this.startingConditionTimeNumeric = new System.Windows.Forms.NumericUpDown();
            this.confirmButton = new System.Windows.Forms.Button();
            this.stageNameTextbox = new System.Windows.Forms.TextBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            groupBox5 = new System.Windows.Forms.GroupBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            endConditionTimerPanel = new System.Windows.Forms.TableLayoutPanel();
            endPhaseConditionWrapperPanel = new System.Windows.Forms.TableLayoutPanel();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            mainPanel = new System.Windows.Forms.TableLayoutPanel();
            groupBox8 = new System.Windows.Forms.GroupBox();
            groupBox7 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            startingConditionTimerPanel = new System.Windows.Forms.TableLayoutPanel();
            cancelButton = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox6.SuspendLayout();
            endConditionTimerPanel.SuspendLayout();
            endPhaseConditionWrapperPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endingConditionTimeNumeric)).BeginInit();
            groupBox5.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox4.SuspendLayout();
            mainPanel.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            tableLayoutPanel9.SuspendLayout();
            startingConditionTimerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startingConditionTimeNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox1.CausesValidation = false;
            mainPanel.SetColumnSpan(groupBox1, 2);
            groupBox1.Controls.Add(this.startActionPanel);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox1.Location = new System.Drawing.Point(3, 249);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(762, 205);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Действия, происходящие на старте фазы";
            // 
            // startActionPanel
            // 
            this.startActionPanel.AutoScroll = true;
            this.startActionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.startActionPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.startActionPanel.ColumnCount = 1;
            this.startActionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.startActionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startActionPanel.Location = new System.Drawing.Point(3, 16);
            this.startActionPanel.Name = "startActionPanel";
            this.startActionPanel.RowCount = 2;
            this.startActionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.startActionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.startActionPanel.Size = new System.Drawing.Size(756, 186);
            this.startActionPanel.TabIndex = 4;
            // 
            // groupBox3
            // 
            groupBox3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox3.CausesValidation = false;
            groupBox3.Controls.Add(this.addStartActionButton);
            groupBox3.Controls.Add(this.deleteAllStartActionButton);
            groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox3.Location = new System.Drawing.Point(771, 249);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(146, 205);
            groupBox3.TabIndex = 9;
            groupBox3.TabStop = false;
            // 
            // addStartActionButton
            // 
            this.addStartActionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.addStartActionButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.addStartActionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addStartActionButton.Location = new System.Drawing.Point(3, 16);
            this.addStartActionButton.Name = "addStartActionButton";
            this.addStartActionButton.Size = new System.Drawing.Size(140, 30);
            this.addStartActionButton.TabIndex = 9;
            this.addStartActionButton.Text = "Добавить";
            this.addStartActionButton.UseVisualStyleBackColor = false;
            this.addStartActionButton.Click += new System.EventHandler(this.AddRowButtonClick);
            // 
            // deleteAllStartActionButton
            // 
            this.deleteAllStartActionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteAllStartActionButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deleteAllStartActionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteAllStartActionButton.Location = new System.Drawing.Point(3, 172);
            this.deleteAllStartActionButton.Name = "deleteAllStartActionButton";
            this.deleteAllStartActionButton.Size = new System.Drawing.Size(140, 30);
            this.deleteAllStartActionButton.TabIndex = 8;
            this.deleteAllStartActionButton.Text = "Удалить все";
            this.deleteAllStartActionButton.UseVisualStyleBackColor = false;
            this.deleteAllStartActionButton.Click += new System.EventHandler(this.DeleteAllButtonClick);
            // 
            // groupBox6
            // 
            groupBox6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox6.CausesValidation = false;
            mainPanel.SetColumnSpan(groupBox6, 2);
            groupBox6.Controls.Add(endPhaseConditionWrapperPanel);
            groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox6.Location = new System.Drawing.Point(3, 460);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new System.Drawing.Size(762, 205);
            groupBox6.TabIndex = 13;
            groupBox6.TabStop = false;
            groupBox6.Text = "Условия окончания фазы";
            // 
            // endConditionTimerPanel
            // 
            endConditionTimerPanel.ColumnCount = 2;
            endConditionTimerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            endConditionTimerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            endConditionTimerPanel.Controls.Add(this.endingConditionTimeCheckbox, 0, 0);
            endConditionTimerPanel.Controls.Add(this.endingConditionTimeNumeric, 1, 0);
            endConditionTimerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            endConditionTimerPanel.Location = new System.Drawing.Point(3, 3);
            endConditionTimerPanel.Name = "endingTimerWrapperPanel";
            endConditionTimerPanel.RowCount = 1;
            endConditionTimerPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            endConditionTimerPanel.Size = new System.Drawing.Size(750, 26);
            endConditionTimerPanel.TabIndex = 7;
            // 
            // endingConditionTimeCheckbox
            // 
            this.endingConditionTimeCheckbox.AutoSize = true;
            this.endingConditionTimeCheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endingConditionTimeCheckbox.Location = new System.Drawing.Point(3, 3);
            this.endingConditionTimeCheckbox.Name = "endingConditionTimeCheckbox";
            this.endingConditionTimeCheckbox.Size = new System.Drawing.Size(644, 20);
            this.endingConditionTimeCheckbox.TabIndex = 0;
            this.endingConditionTimeCheckbox.Text = "Использовать ограничение на максимальное время ожидания выполнения условия (сек):" +
    "";
            this.endingConditionTimeCheckbox.UseVisualStyleBackColor = true;
            this.endingConditionTimeCheckbox.CheckedChanged += new System.EventHandler(this.ConditionTimerCheckboxCheckedChanged);
            // 
            // endingConditionTimeNumeric
            // 
            this.endingConditionTimeNumeric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endingConditionTimeNumeric.Enabled = false;
            this.endingConditionTimeNumeric.Location = new System.Drawing.Point(653, 3);
            this.endingConditionTimeNumeric.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.endingConditionTimeNumeric.Name = "endingConditionTimeNumeric";
            this.endingConditionTimeNumeric.Size = new System.Drawing.Size(94, 20);
            this.endingConditionTimeNumeric.TabIndex = 1;
            this.endingConditionTimeNumeric.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnNumericUpDownKeyPressed);
            this.endingConditionTimeNumeric.Leave += new System.EventHandler(this.OnNumericUpDownFocusLost);
            // 
            // endPhaseConditionWrapperPanel
            // 
            endPhaseConditionWrapperPanel.ColumnCount = 1;
            endPhaseConditionWrapperPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            endPhaseConditionWrapperPanel.Controls.Add(endConditionTimerPanel, 0, 0);
            endPhaseConditionWrapperPanel.Controls.Add(this.endConditionPanel, 0, 1);
            endPhaseConditionWrapperPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            endPhaseConditionWrapperPanel.Location = new System.Drawing.Point(3, 16);
            endPhaseConditionWrapperPanel.Name = "endConditionWrapperPanel";
            endPhaseConditionWrapperPanel.RowCount = 2;
            endPhaseConditionWrapperPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            endPhaseConditionWrapperPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            endPhaseConditionWrapperPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            endPhaseConditionWrapperPanel.Size = new System.Drawing.Size(756, 186);
            endPhaseConditionWrapperPanel.TabIndex = 0;
            // 
            // endConditionPanel
            // 
            this.endConditionPanel.AutoScroll = true;
            this.endConditionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.endConditionPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.endConditionPanel.ColumnCount = 1;
            this.endConditionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.endConditionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endConditionPanel.Location = new System.Drawing.Point(3, 35);
            this.endConditionPanel.Name = "endConditionPanel";
            this.endConditionPanel.RowCount = 2;
            this.endConditionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.endConditionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.endConditionPanel.Size = new System.Drawing.Size(750, 148);
            this.endConditionPanel.TabIndex = 5;
            // 
            // groupBox5
            // 
            groupBox5.CausesValidation = false;
            groupBox5.Controls.Add(this.deleteEndCond);
            groupBox5.Controls.Add(this.deleteAllEndConditionButton);
            groupBox5.Controls.Add(this.addEndConditionButton);
            groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox5.Location = new System.Drawing.Point(771, 460);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(146, 205);
            groupBox5.TabIndex = 14;
            groupBox5.TabStop = false;
            // 
            // deleteEndCond
            // 
            this.deleteEndCond.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteEndCond.Dock = System.Windows.Forms.DockStyle.Top;
            this.deleteEndCond.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteEndCond.Location = new System.Drawing.Point(3, 46);
            this.deleteEndCond.Name = "deleteEndCond";
            this.deleteEndCond.Size = new System.Drawing.Size(140, 30);
            this.deleteEndCond.TabIndex = 12;
            this.deleteEndCond.Text = "Удалить";
            this.deleteEndCond.UseVisualStyleBackColor = false;
            this.deleteEndCond.Click += new System.EventHandler(this.DeleteLastConditionButtonClick);
            // 
            // deleteAllEndConditionButton
            // 
            this.deleteAllEndConditionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteAllEndConditionButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deleteAllEndConditionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteAllEndConditionButton.Location = new System.Drawing.Point(3, 172);
            this.deleteAllEndConditionButton.Name = "deleteAllEndConditionButton";
            this.deleteAllEndConditionButton.Size = new System.Drawing.Size(140, 30);
            this.deleteAllEndConditionButton.TabIndex = 11;
            this.deleteAllEndConditionButton.Text = "Удалить все";
            this.deleteAllEndConditionButton.UseVisualStyleBackColor = false;
            this.deleteAllEndConditionButton.Click += new System.EventHandler(this.DeleteAllButtonClick);
            // 
            // addEndConditionButton
            // 
            this.addEndConditionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.addEndConditionButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.addEndConditionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addEndConditionButton.Location = new System.Drawing.Point(3, 16);
            this.addEndConditionButton.Name = "addEndConditionButton";
            this.addEndConditionButton.Size = new System.Drawing.Size(140, 30);
            this.addEndConditionButton.TabIndex = 9;
            this.addEndConditionButton.Text = "Добавить";
            this.addEndConditionButton.UseVisualStyleBackColor = false;
            this.addEndConditionButton.Click += new System.EventHandler(this.AddRowButtonClick);
            // 
            // groupBox2
            // 
            groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox2.CausesValidation = false;
            mainPanel.SetColumnSpan(groupBox2, 2);
            groupBox2.Controls.Add(this.endActionPanel);
            groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox2.Location = new System.Drawing.Point(3, 671);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(762, 205);
            groupBox2.TabIndex = 15;
            groupBox2.TabStop = false;
            groupBox2.Text = "Действия, происходящие при окончании фазы";
            // 
            // endActionPanel
            // 
            this.endActionPanel.AutoScroll = true;
            this.endActionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.endActionPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.endActionPanel.ColumnCount = 1;
            this.endActionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.endActionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endActionPanel.Location = new System.Drawing.Point(3, 16);
            this.endActionPanel.Name = "endActionPanel";
            this.endActionPanel.RowCount = 2;
            this.endActionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.endActionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.endActionPanel.Size = new System.Drawing.Size(756, 186);
            this.endActionPanel.TabIndex = 4;
            // 
            // groupBox4
            // 
            groupBox4.CausesValidation = false;
            groupBox4.Controls.Add(this.deleteAllEndActionButton);
            groupBox4.Controls.Add(this.addEndActionButton);
            groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox4.Location = new System.Drawing.Point(771, 671);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(146, 205);
            groupBox4.TabIndex = 16;
            groupBox4.TabStop = false;
            // 
            // deleteAllEndActionButton
            // 
            this.deleteAllEndActionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteAllEndActionButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deleteAllEndActionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteAllEndActionButton.Location = new System.Drawing.Point(3, 172);
            this.deleteAllEndActionButton.Name = "deleteAllEndActionButton";
            this.deleteAllEndActionButton.Size = new System.Drawing.Size(140, 30);
            this.deleteAllEndActionButton.TabIndex = 11;
            this.deleteAllEndActionButton.Text = "Удалить все";
            this.deleteAllEndActionButton.UseVisualStyleBackColor = false;
            this.deleteAllEndActionButton.Click += new System.EventHandler(this.DeleteAllButtonClick);
            // 
            // addEndActionButton
            // 
            this.addEndActionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.addEndActionButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.addEndActionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addEndActionButton.Location = new System.Drawing.Point(3, 16);
            this.addEndActionButton.Name = "addEndActionButton";
            this.addEndActionButton.Size = new System.Drawing.Size(140, 30);
            this.addEndActionButton.TabIndex = 9;
            this.addEndActionButton.Text = "Добавить";
            this.addEndActionButton.UseVisualStyleBackColor = false;
            this.addEndActionButton.Click += new System.EventHandler(this.AddRowButtonClick);
            // 
            // mainPanel
            // 
            mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            mainPanel.CausesValidation = false;
            mainPanel.ColumnCount = 3;
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            mainPanel.Controls.Add(this.stageNumberLabel, 2, 0);
            mainPanel.Controls.Add(groupBox8, 1, 1);
            mainPanel.Controls.Add(groupBox7, 0, 1);
            mainPanel.Controls.Add(this.confirmButton, 0, 5);
            mainPanel.Controls.Add(cancelButton, 2, 5);
            mainPanel.Controls.Add(groupBox1, 0, 2);
            mainPanel.Controls.Add(groupBox3, 2, 2);
            mainPanel.Controls.Add(groupBox5, 2, 3);
            mainPanel.Controls.Add(groupBox2, 0, 4);
            mainPanel.Controls.Add(groupBox4, 2, 4);
            mainPanel.Controls.Add(groupBox6, 0, 3);
            mainPanel.Controls.Add(label1, 0, 0);
            mainPanel.Controls.Add(this.stageNameTextbox, 1, 0);
            mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mainPanel.Location = new System.Drawing.Point(0, 0);
            mainPanel.Name = "mainPanel";
            mainPanel.RowCount = 6;
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            mainPanel.Size = new System.Drawing.Size(920, 917);
            mainPanel.TabIndex = 15;
            // 
            // stageNumberLabel
            // 
            this.stageNumberLabel.AutoSize = true;
            this.stageNumberLabel.CausesValidation = false;
            this.stageNumberLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stageNumberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.stageNumberLabel.Location = new System.Drawing.Point(771, 0);
            this.stageNumberLabel.Name = "stageNumberLabel";
            this.stageNumberLabel.Size = new System.Drawing.Size(146, 35);
            this.stageNumberLabel.TabIndex = 24;
            this.stageNumberLabel.Text = "Фаза №";
            this.stageNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox8
            // 
            groupBox8.CausesValidation = false;
            groupBox8.Controls.Add(this.deleteStartCond);
            groupBox8.Controls.Add(this.deleteAllStartConditionButton);
            groupBox8.Controls.Add(this.addStartConditionButton);
            groupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox8.Location = new System.Drawing.Point(771, 38);
            groupBox8.Name = "groupBox8";
            groupBox8.Size = new System.Drawing.Size(146, 205);
            groupBox8.TabIndex = 23;
            groupBox8.TabStop = false;
            // 
            // deleteStartCond
            // 
            this.deleteStartCond.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteStartCond.Dock = System.Windows.Forms.DockStyle.Top;
            this.deleteStartCond.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteStartCond.Location = new System.Drawing.Point(3, 46);
            this.deleteStartCond.Name = "deleteStartCond";
            this.deleteStartCond.Size = new System.Drawing.Size(140, 30);
            this.deleteStartCond.TabIndex = 12;
            this.deleteStartCond.Text = "Удалить";
            this.deleteStartCond.UseVisualStyleBackColor = false;
            this.deleteStartCond.Click += new System.EventHandler(this.DeleteLastConditionButtonClick);
            // 
            // deleteAllStartConditionButton
            // 
            this.deleteAllStartConditionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteAllStartConditionButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deleteAllStartConditionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteAllStartConditionButton.Location = new System.Drawing.Point(3, 172);
            this.deleteAllStartConditionButton.Name = "deleteAllStartConditionButton";
            this.deleteAllStartConditionButton.Size = new System.Drawing.Size(140, 30);
            this.deleteAllStartConditionButton.TabIndex = 11;
            this.deleteAllStartConditionButton.Text = "Удалить все";
            this.deleteAllStartConditionButton.UseVisualStyleBackColor = false;
            this.deleteAllStartConditionButton.Click += new System.EventHandler(this.DeleteAllButtonClick);
            // 
            // addStartConditionButton
            // 
            this.addStartConditionButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.addStartConditionButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.addStartConditionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addStartConditionButton.Location = new System.Drawing.Point(3, 16);
            this.addStartConditionButton.Name = "addStartConditionButton";
            this.addStartConditionButton.Size = new System.Drawing.Size(140, 30);
            this.addStartConditionButton.TabIndex = 9;
            this.addStartConditionButton.Text = "Добавить";
            this.addStartConditionButton.UseVisualStyleBackColor = false;
            this.addStartConditionButton.Click += new System.EventHandler(this.AddRowButtonClick);
            // 
            // groupBox7
            // 
            groupBox7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBox7.CausesValidation = false;
            mainPanel.SetColumnSpan(groupBox7, 2);
            groupBox7.Controls.Add(tableLayoutPanel9);
            groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox7.Location = new System.Drawing.Point(3, 38);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new System.Drawing.Size(762, 205);
            groupBox7.TabIndex = 22;
            groupBox7.TabStop = false;
            groupBox7.Text = "Условия начала фазы";
            // 
            // tableLayoutPanel9
            // 
            tableLayoutPanel9.ColumnCount = 1;
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel9.Controls.Add(this.startConditionPanel, 0, 1);
            tableLayoutPanel9.Controls.Add(startingConditionTimerPanel, 0, 0);
            tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel9.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel9.Name = "startConditionWrapperPanel";
            tableLayoutPanel9.RowCount = 2;
            tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel9.Size = new System.Drawing.Size(756, 186);
            tableLayoutPanel9.TabIndex = 0;
            // 
            // startConditionPanel
            // 
            this.startConditionPanel.AutoScroll = true;
            this.startConditionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.startConditionPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.startConditionPanel.ColumnCount = 1;
            this.startConditionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.startConditionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startConditionPanel.Location = new System.Drawing.Point(3, 35);
            this.startConditionPanel.Name = "startConditionPanel";
            this.startConditionPanel.RowCount = 2;
            this.startConditionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.startConditionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.startConditionPanel.Size = new System.Drawing.Size(750, 148);
            this.startConditionPanel.TabIndex = 5;
            // 
            // startingConditionTimerPanel
            // 
            startingConditionTimerPanel.ColumnCount = 2;
            startingConditionTimerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            startingConditionTimerPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            startingConditionTimerPanel.Controls.Add(this.startingConditionTimeCheckbox, 0, 0);
            startingConditionTimerPanel.Controls.Add(this.startingConditionTimeNumeric, 1, 0);
            startingConditionTimerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            startingConditionTimerPanel.Location = new System.Drawing.Point(3, 3);
            startingConditionTimerPanel.Name = "startingTimerWrapperPanel";
            startingConditionTimerPanel.RowCount = 1;
            startingConditionTimerPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            startingConditionTimerPanel.Size = new System.Drawing.Size(750, 26);
            startingConditionTimerPanel.TabIndex = 6;
            // 
            // startingConditionTimeCheckbox
            // 
            this.startingConditionTimeCheckbox.AutoSize = true;
            this.startingConditionTimeCheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startingConditionTimeCheckbox.Location = new System.Drawing.Point(3, 3);
            this.startingConditionTimeCheckbox.Name = "startingConditionTimeCheckbox";
            this.startingConditionTimeCheckbox.Size = new System.Drawing.Size(644, 20);
            this.startingConditionTimeCheckbox.TabIndex = 0;
            this.startingConditionTimeCheckbox.Text = "Использовать ограничение на максимальное время ожидания выполнения условия (сек):" +
    "";
            this.startingConditionTimeCheckbox.UseVisualStyleBackColor = true;
            this.startingConditionTimeCheckbox.CheckedChanged += new System.EventHandler(this.ConditionTimerCheckboxCheckedChanged);
            // 
            // startingConditionTimeNumeric
            // 
            this.startingConditionTimeNumeric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startingConditionTimeNumeric.Enabled = false;
            this.startingConditionTimeNumeric.Location = new System.Drawing.Point(653, 3);
            this.startingConditionTimeNumeric.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.startingConditionTimeNumeric.Name = "startingConditionTimeNumeric";
            this.startingConditionTimeNumeric.Size = new System.Drawing.Size(94, 20);
            this.startingConditionTimeNumeric.TabIndex = 1;
            this.startingConditionTimeNumeric.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnNumericUpDownKeyPressed);
            this.startingConditionTimeNumeric.Leave += new System.EventHandler(this.OnNumericUpDownFocusLost);
            // 
            // confirmButton
            // 
            this.confirmButton.BackColor = System.Drawing.SystemColors.ControlLight;
            mainPanel.SetColumnSpan(this.confirmButton, 2);
            this.confirmButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.confirmButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.confirmButton.Enabled = false;
            this.confirmButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.confirmButton.Location = new System.Drawing.Point(3, 882);
            this.confirmButton.Name = "confirmButton";
            this.confirmButton.Size = new System.Drawing.Size(762, 32);
            this.confirmButton.TabIndex = 19;
            this.confirmButton.Text = "Сохранить данную фазу";
            this.confirmButton.UseVisualStyleBackColor = false;
            // 
            // cancelButton
            // 
            cancelButton.BackColor = System.Drawing.SystemColors.ControlLight;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Dock = System.Windows.Forms.DockStyle.Fill;
            cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cancelButton.Location = new System.Drawing.Point(771, 882);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(146, 32);
            cancelButton.TabIndex = 18;
            cancelButton.Text = "Отменить";
            cancelButton.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.CausesValidation = false;
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(154, 35);
            label1.TabIndex = 20;
            label1.Text = "Название фазы:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // stageNameTextbox
            // 
            this.stageNameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.stageNameTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.stageNameTextbox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.stageNameTextbox.Location = new System.Drawing.Point(163, 7);
            this.stageNameTextbox.MaxLength = 100;
            this.stageNameTextbox.Name = "stageNameTextbox";
            this.stageNameTextbox.Size = new System.Drawing.Size(602, 20);
            this.stageNameTextbox.TabIndex = 21;
            //
            // StageForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(920, 917);
            this.Controls.Add(mainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "StageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование фазы";

            groupBox1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            endConditionTimerPanel.ResumeLayout(false);
            endConditionTimerPanel.PerformLayout();
            endPhaseConditionWrapperPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.endingConditionTimeNumeric)).EndInit();
            groupBox5.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            tableLayoutPanel9.ResumeLayout(false);
            startingConditionTimerPanel.ResumeLayout(false);
            startingConditionTimerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startingConditionTimeNumeric)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The designer assigns these fields in InitializeComponent. The shared click handlers
        /// above compare the sender against them by reference to pick the target list.
        /// </summary>
        System.Windows.Forms.Button addStartActionButton;
        System.Windows.Forms.Button deleteAllStartActionButton;
        System.Windows.Forms.TableLayoutPanel startActionPanel;
        System.Windows.Forms.Button deleteAllEndConditionButton;
        System.Windows.Forms.Button addEndConditionButton;
        System.Windows.Forms.TableLayoutPanel endActionPanel;
        System.Windows.Forms.Button deleteAllEndActionButton;
        System.Windows.Forms.Button addEndActionButton;
        System.Windows.Forms.Button confirmButton;
        System.Windows.Forms.TextBox stageNameTextbox;
        System.Windows.Forms.Button deleteAllStartConditionButton;
        System.Windows.Forms.Button addStartConditionButton;
        System.Windows.Forms.Button deleteStartCond;
        System.Windows.Forms.Button deleteEndCond;
        System.Windows.Forms.Label stageNumberLabel;
        System.Windows.Forms.TableLayoutPanel startConditionPanel;
        System.Windows.Forms.TableLayoutPanel endConditionPanel;
        System.Windows.Forms.CheckBox startingConditionTimeCheckbox;
        System.Windows.Forms.NumericUpDown startingConditionTimeNumeric;
        System.Windows.Forms.CheckBox endingConditionTimeCheckbox;
        System.Windows.Forms.NumericUpDown endingConditionTimeNumeric;

        /// <summary>
        /// The explicit implementation forwards to Form.ShowDialog, so callers typed as
        /// IEditableForm can open the dialog modally. The designer gives the confirm button
        /// DialogResult.OK and the cancel button DialogResult.Cancel, which close the dialog with
        /// that result.
        /// </summary>
        DialogResult IEditableForm<ScenarioStage>.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        #endregion
    }
}
