/*
 * This dialog edits a RecordSettings object. The constructor copies the given settings into the
 * controls. GetSettings builds a new object from whatever the controls hold when it is read, and
 * the save button closes the form with DialogResult.OK. The disk threshold is stored inverted: the
 * spinner shows the fill percentage, and the stored value is 100 minus it. One handler serves all
 * three check boxes and keeps each option's enabled state tied to its own box and to the master
 * box.
 */
using DorvaFen.Core.Classes.Settings;
using System;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms
{
    [System.ComponentModel.DesignerCategory("")]
    public class RecordSettingsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button browseRecordPathButton;
        private GroupBox clearRecordsControlsGroupBox;
        private NumericUpDown diskSpaceThresholdSpinner;
        private CheckBox useClearOldRecordsCheckBox;
        private CheckBox useDiskSpaceControlCheckBox;
        private NumericUpDown clearDepthSpinner;
        private CheckBox useAutoClearCheckBox;
        private TextBox recordPathTextBox;

        /// <summary>
        /// Each read builds a fresh object. Because DiskSpaceThreshold is inverted, a spinner at 85
        /// yields 15, and the spinner's range of 5 to 95 maps back to 95 to 5.
        /// </summary>
        public RecordSettings GetSettings => new RecordSettings()
        {
            RecordDir = recordPathTextBox.Text,
            UseAutoClear = useAutoClearCheckBox.Checked,
            UseClearOld = useClearOldRecordsCheckBox.Checked,
            ClearOldDepth = (int)clearDepthSpinner.Value,
            UseDiskSpaceControl = useDiskSpaceControlCheckBox.Checked,
            DiskSpaceThreshold = 100 - (int)diskSpaceThresholdSpinner.Value
        };

        public RecordSettingsForm(RecordSettings settings)
        {
            InitializeComponent();

            recordPathTextBox.Text = settings.RecordDir;
            useAutoClearCheckBox.Checked = settings.UseAutoClear;
            useClearOldRecordsCheckBox.Checked = settings.UseClearOld;
            useDiskSpaceControlCheckBox.Checked = settings.UseDiskSpaceControl;
            // NumericUpDown throws ArgumentOutOfRangeException if a stored ClearOldDepth falls
            // outside the designer range of 2 to 180.
            clearDepthSpinner.Value = settings.ClearOldDepth;   
            // Zero is treated as unset and shows 85. Any other value is inverted: a stored 15
            // shows 85. A stored 0 therefore comes back as 15 from GetSettings. A stored value
            // must map into 5 to 95, or the setter throws.
            diskSpaceThresholdSpinner.Value = settings.DiskSpaceThreshold == 0 ? 85 : 100 - settings.DiskSpaceThreshold;
            // Setting Checked to the designer default of true raises no CheckedChanged, so without
            // this call the group box would stay disabled. The call also overrides any spinner
            // enabling done by the sub-box events fired above.
            AutoClear_OnCheckedChanged(useAutoClearCheckBox, EventArgs.Empty);
        }

        private void AutoClear_OnCheckedChanged(object sender, EventArgs args)
        {
            // The master box enables the group and both sub-boxes. Each spinner is enabled only
            // when the master box and its own box are both checked.
            if (sender == useAutoClearCheckBox)
            {
                bool useClearing = useAutoClearCheckBox.Checked;
                clearRecordsControlsGroupBox.Enabled = useClearing;
                useClearOldRecordsCheckBox.Enabled = useClearing;
                useDiskSpaceControlCheckBox.Enabled = useClearing;
                clearDepthSpinner.Enabled = useClearing && useClearOldRecordsCheckBox.Checked;
                diskSpaceThresholdSpinner.Enabled = useClearing && useDiskSpaceControlCheckBox.Checked;
            }
            else if (sender == useClearOldRecordsCheckBox)
            {
                clearDepthSpinner.Enabled = useClearOldRecordsCheckBox.Checked;
            }
            else if (sender == useDiskSpaceControlCheckBox)
            {
                diskSpaceThresholdSpinner.Enabled = useDiskSpaceControlCheckBox.Checked;
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            if (sender == browseRecordPathButton)
            {
                BrowseFolderPathForTextbox(recordPathTextBox, "Выберите папку хранения записей");
            }
        }

        private void BrowseFolderPathForTextbox(TextBox pathTextbox, string description)
        {
            var tempPath = pathTextbox.Text;
            // An empty path makes the folder browser start at the C: drive root.
            var reportStartPath = string.IsNullOrEmpty(tempPath) ? "C:\\" : tempPath;

            using (FolderBrowserDialog browseDialog = new FolderBrowserDialog())
            {
                browseDialog.SelectedPath = reportStartPath;
                browseDialog.ShowNewFolderButton = true;
                browseDialog.Description = description;
                if (browseDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only OK writes the chosen folder back; a cancel leaves the text unchanged.
                    pathTextbox.Text = browseDialog.SelectedPath;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.clearRecordsControlsGroupBox = new GroupBox();
            this.diskSpaceThresholdSpinner = new NumericUpDown();
            this.useClearOldRecordsCheckBox = new CheckBox();
            this.useDiskSpaceControlCheckBox = new CheckBox();
            this.clearDepthSpinner = new NumericUpDown();
            this.useAutoClearCheckBox = new CheckBox();
            this.browseRecordPathButton = new Button();
            this.recordPathTextBox = new TextBox();
            var mainPanel = new TableLayoutPanel();
            var pathLabel = new Label();
            var clearDaysUnitsLabel = new Label();
            var okButton = new Button();

            mainPanel.SuspendLayout();
            this.clearRecordsControlsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.diskSpaceThresholdSpinner).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.clearDepthSpinner).BeginInit();

            this.SuspendLayout();

            mainPanel.ColumnCount = 2;
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            mainPanel.Controls.Add(pathLabel, 0, 0);
            mainPanel.Controls.Add(this.clearRecordsControlsGroupBox, 0, 3);
            mainPanel.Controls.Add(this.useAutoClearCheckBox, 0, 2);
            mainPanel.Controls.Add(this.browseRecordPathButton, 1, 1);
            mainPanel.Controls.Add(this.recordPathTextBox, 0, 1);
            mainPanel.Controls.Add(okButton, 0, 5);
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.Location = new System.Drawing.Point(0,0);
            mainPanel.Name = "mainPanel";
            mainPanel.Padding = new Padding(5);
            mainPanel.RowCount = 6;
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainPanel.Size = new System.Drawing.Size(392, 205);
            mainPanel.TabIndex = 8;

            pathLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pathLabel.AutoSize = true;
            mainPanel.SetColumnSpan(pathLabel, 2);
            pathLabel.Location = new System.Drawing.Point(8, 7);
            pathLabel.Name = "label1";
            pathLabel.Size = new System.Drawing.Size(134, 13);
            pathLabel.TabIndex = 12;
            pathLabel.Text = "Папка хранения записей";

            this.clearRecordsControlsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mainPanel.SetColumnSpan(this.clearRecordsControlsGroupBox, 2);
            this.clearRecordsControlsGroupBox.Controls.Add(this.diskSpaceThresholdSpinner);
            this.clearRecordsControlsGroupBox.Controls.Add(this.useClearOldRecordsCheckBox);
            this.clearRecordsControlsGroupBox.Controls.Add(clearDaysUnitsLabel);
            this.clearRecordsControlsGroupBox.Controls.Add(this.useDiskSpaceControlCheckBox);
            this.clearRecordsControlsGroupBox.Controls.Add(this.clearDepthSpinner);
            this.clearRecordsControlsGroupBox.Enabled = false;
            this.clearRecordsControlsGroupBox.Location = new System.Drawing.Point(8, 83);
            this.clearRecordsControlsGroupBox.Name = "clearRecordsControlsGroupBox";
            this.clearRecordsControlsGroupBox.Size = new System.Drawing.Size(376, 69);
            this.clearRecordsControlsGroupBox.TabIndex = 8;
            this.clearRecordsControlsGroupBox.TabStop = false;
            this.clearRecordsControlsGroupBox.Text = "Параметры автоматического удаления записей";

            this.diskSpaceThresholdSpinner.Enabled = false;
            this.diskSpaceThresholdSpinner.Location = new System.Drawing.Point(271, 43);
            this.diskSpaceThresholdSpinner.Maximum = new decimal(new int[] {95, 0, 0, 0});
            this.diskSpaceThresholdSpinner.Minimum = new decimal(new int[] {5, 0, 0, 0});
            this.diskSpaceThresholdSpinner.Name = "diskSpaceThresholdSpinner";
            this.diskSpaceThresholdSpinner.Size = new System.Drawing.Size(49, 20);
            this.diskSpaceThresholdSpinner.TabIndex = 8;
            this.diskSpaceThresholdSpinner.Value = new decimal(new int[] {85, 0, 0, 0});

            this.useClearOldRecordsCheckBox.AutoSize = true;
            this.useClearOldRecordsCheckBox.Location = new System.Drawing.Point(6, 19);
            this.useClearOldRecordsCheckBox.Name = "useClearOldRecordsCheckBox";
            this.useClearOldRecordsCheckBox.Size = new System.Drawing.Size(148, 17);
            this.useClearOldRecordsCheckBox.TabIndex = 7;
            this.useClearOldRecordsCheckBox.Text = "Удалять записи старше";
            this.useClearOldRecordsCheckBox.UseVisualStyleBackColor = true;
            this.useClearOldRecordsCheckBox.CheckedChanged += AutoClear_OnCheckedChanged;

            clearDaysUnitsLabel.AutoSize = true;
            clearDaysUnitsLabel.Enabled = false;
            clearDaysUnitsLabel.Location = new System.Drawing.Point(326, 20);
            clearDaysUnitsLabel.Name = "label2";
            clearDaysUnitsLabel.Size = new System.Drawing.Size(31, 13);
            clearDaysUnitsLabel.TabIndex = 5;
            clearDaysUnitsLabel.Text = "дней";

            this.useDiskSpaceControlCheckBox.AutoSize = true;
            this.useDiskSpaceControlCheckBox.Location = new System.Drawing.Point(6, 46);
            this.useDiskSpaceControlCheckBox.Name = "useDiskSpaceControlCheckBox";
            this.useDiskSpaceControlCheckBox.Size = new System.Drawing.Size(257, 17);
            this.useDiskSpaceControlCheckBox.TabIndex = 6;
            this.useDiskSpaceControlCheckBox.Text = "Удалять записи при заполнении диска на (%)";
            this.useDiskSpaceControlCheckBox.UseVisualStyleBackColor = true;
            this.useDiskSpaceControlCheckBox.CheckedChanged += AutoClear_OnCheckedChanged;

            this.clearDepthSpinner.Enabled = false;
            this.clearDepthSpinner.Location = new System.Drawing.Point(271, 18);
            this.clearDepthSpinner.Maximum = new decimal(new int[] {180, 0, 0, 0});
            this.clearDepthSpinner.Minimum = new decimal(new int[] {2, 0, 0, 0});
            this.clearDepthSpinner.Name = "clearDepthSpinner";
            this.clearDepthSpinner.Size = new System.Drawing.Size(49, 20);
            this.clearDepthSpinner.TabIndex = 4;
            this.clearDepthSpinner.Value = new decimal(new int[] {30, 0, 0, 0});

            this.useAutoClearCheckBox.Anchor = (((AnchorStyles.Left)));
            this.useAutoClearCheckBox.AutoSize = true;
            this.useAutoClearCheckBox.Checked = true;
            this.useAutoClearCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            mainPanel.SetColumnSpan(this.useAutoClearCheckBox, 2);
            this.useAutoClearCheckBox.Location = new System.Drawing.Point(8, 56);
            this.useAutoClearCheckBox.Name = "useAutoClearCheckBox";
            this.useAutoClearCheckBox.Size = new System.Drawing.Size(205, 17);
            this.useAutoClearCheckBox.TabIndex = 7;
            this.useAutoClearCheckBox.Text = "Автоматическое удаление записей";
            this.useAutoClearCheckBox.UseVisualStyleBackColor = true;
            this.useAutoClearCheckBox.CheckedChanged += AutoClear_OnCheckedChanged;

            this.browseRecordPathButton.Anchor = (((AnchorStyles.Left | AnchorStyles.Right)));
            this.browseRecordPathButton.BackColor = System.Drawing.SystemColors.ControlDark;
            this.browseRecordPathButton.FlatStyle = FlatStyle.Flat;
            this.browseRecordPathButton.Location = new System.Drawing.Point(275, 23);
            this.browseRecordPathButton.Name = "browseRecordPathButton";
            this.browseRecordPathButton.Size = new System.Drawing.Size(109, 23);
            this.browseRecordPathButton.TabIndex = 3;
            this.browseRecordPathButton.Text = "Обзор";
            this.browseRecordPathButton.UseVisualStyleBackColor = false;
            this.browseRecordPathButton.Click += BrowseButton_Click;

            this.recordPathTextBox.Anchor = (((AnchorStyles.Left | AnchorStyles.Right)));
            this.recordPathTextBox.Location = new System.Drawing.Point(8, 23);
            this.recordPathTextBox.Margin = new Padding(3, 3, 3, 8);
            this.recordPathTextBox.Name = "recordPathTextBox";
            this.recordPathTextBox.Size = new System.Drawing.Size(261, 20);
            this.recordPathTextBox.TabIndex = 2;

            okButton.BackColor = System.Drawing.SystemColors.ControlDark;
            mainPanel.SetColumnSpan(okButton, 2);
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Fill;
            okButton.FlatStyle = FlatStyle.Flat;
            okButton.Location = new System.Drawing.Point(8, 173);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(376, 24);
            okButton.TabIndex = 9;
            okButton.Text = "Сохранить параметры";
            okButton.UseVisualStyleBackColor = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (102)))), ((int) (((byte) (102)))),
                ((int) (((byte) (102)))));
            this.ClientSize = new System.Drawing.Size(392, 205);
            this.Controls.Add(mainPanel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "RecordSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Параметры записи";

            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            this.clearRecordsControlsGroupBox.ResumeLayout(false);
            this.clearRecordsControlsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.diskSpaceThresholdSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.clearDepthSpinner)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
