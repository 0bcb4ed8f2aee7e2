/*
 * Edits event-log settings. The constructor copies a ProtocolSettings into the checkbox, the day
 * counter and the folder field, and GetSettings reads them back into a new ProtocolSettings. The
 * folder button opens a folder browser at the current path, or at the startup folder when the
 * field is empty. It then makes any non-empty path end with a backslash. The save button carries
 * DialogResult.OK, which a caller can check before reading GetSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;

namespace DorvaFen.Core.Forms
{
    public class ProtocolSettingsForm : Form
    {
        private IContainer components;
        private Button saveProtocolSettings;
        private Label label2;
        private FolderBrowserDialog folderBrowserDialog1;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox enableProtocolCheckBox;
        private ButtonTextBox protocolFolderField;
        private Panel flowLayoutPanel1;
        private Label label1;
        private NumericUpDown daysUpDownBox;

        /// <summary>
        /// Each read returns a fresh object. PeriodOfDays takes the spinner's decimal value, which
        /// stays within 0 to 365.
        /// </summary>
        public ProtocolSettings GetSettings => new ProtocolSettings()
        {
            TrackActions = enableProtocolCheckBox.Checked,
            PeriodOfDays = daysUpDownBox.Value,
            SavePath = protocolFolderField.Text
        };

        public ProtocolSettingsForm(ProtocolSettings settings)
        {
            InitializeComponent();

            enableProtocolCheckBox.Checked = settings.TrackActions;
            // A value above 365 or below 0 makes NumericUpDown throw ArgumentOutOfRangeException.
            daysUpDownBox.Value = settings.PeriodOfDays;
            protocolFolderField.Text = settings.SavePath;
        }
       
        private void ProtocolFolderField_OnButtonClick(object sender, EventArgs e)
        {
            string startFolder = Application.StartupPath;
            string destFolder = protocolFolderField.Text;
            // For example, a blank field opens the browser at the folder the executable was
            // started from.
            string currentFolder = string.IsNullOrEmpty(destFolder) ? startFolder : destFolder;

            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = currentFolder;
                dialog.ShowNewFolderButton = true;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancelling leaves the field unchanged.
                    protocolFolderField.Text = dialog.SelectedPath;
                }
            }

            // Runs whether or not a folder was picked, so a saved path always ends with a
            // backslash; an empty one stays empty.
            if (protocolFolderField.Text.Length > 0 && !protocolFolderField.Text.EndsWith("\\"))
            {
                protocolFolderField.Text += "\\";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the controls in one column. The checkbox, folder label, folder field and days
        /// panel fill rows 0 to 3, and the save button sits in row 5. The day spinner starts at 30
        /// within 0 to 365.
        /// </summary>
        private void InitializeComponent()
        {
            saveProtocolSettings = new Button();
            label2 = new Label();
            folderBrowserDialog1 = new FolderBrowserDialog();
            tableLayoutPanel1 = new TableLayoutPanel();
            protocolFolderField = new ButtonTextBox();
            enableProtocolCheckBox = new CheckBox();
            flowLayoutPanel1 = new Panel();
            label1 = new Label();
            daysUpDownBox = new NumericUpDown();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)daysUpDownBox).BeginInit();
            SuspendLayout();

            saveProtocolSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            saveProtocolSettings.AutoSize = true;
            saveProtocolSettings.BackColor = SystemColors.ControlDark;
            saveProtocolSettings.DialogResult = DialogResult.OK;
            saveProtocolSettings.FlatStyle = FlatStyle.Flat;
            saveProtocolSettings.Location = new Point(3, 141);
            saveProtocolSettings.Margin = new Padding(3, 3, 3, 5);
            saveProtocolSettings.Name = "saveProtocolSettings";
            saveProtocolSettings.Size = new Size(308, 25);
            saveProtocolSettings.TabIndex = 2;
            saveProtocolSettings.Text = "Сохранить настройки протоколирования";
            saveProtocolSettings.UseVisualStyleBackColor = false;

            label2.Anchor = AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            label2.Location = new Point(3, 34);
            label2.Margin = new Padding(3, 8, 3, 3);
            label2.Name = "label2";
            label2.Size = new Size(199, 13);
            label2.TabIndex = 4;
            label2.Text = "Папка для записи файлов протокола:";

            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.Controls.Add(protocolFolderField, 0, 2);
            tableLayoutPanel1.Controls.Add(saveProtocolSettings, 0, 5);
            tableLayoutPanel1.Controls.Add(enableProtocolCheckBox, 0, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(314, 171);
            tableLayoutPanel1.TabIndex = 11;

            protocolFolderField.Dock = DockStyle.Fill;
            protocolFolderField.Location = new Point(3, 53);
            protocolFolderField.Name = "protocolFolderField";
            protocolFolderField.Size = new Size(308, 20);
            protocolFolderField.TabIndex = 11;
            protocolFolderField.ButtonClick += new EventHandler(ProtocolFolderField_OnButtonClick);

            enableProtocolCheckBox.Anchor = AnchorStyles.Left;
            enableProtocolCheckBox.AutoSize = true;
            enableProtocolCheckBox.Location = new Point(3, 6);
            enableProtocolCheckBox.Margin = new Padding(3, 6, 3, 3);
            enableProtocolCheckBox.Name = "enableProtocolCheckBox";
            enableProtocolCheckBox.Size = new Size(152, 17);
            enableProtocolCheckBox.TabIndex = 0;
            enableProtocolCheckBox.Text = "Вести протокол событий";
            enableProtocolCheckBox.UseVisualStyleBackColor = true;

            flowLayoutPanel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(daysUpDownBox);
            flowLayoutPanel1.Location = new Point(0, 81);
            flowLayoutPanel1.Margin = new Padding(0, 5, 3, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(311, 31);
            flowLayoutPanel1.TabIndex = 13;

            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            label1.Location = new Point(3, 11);
            label1.Margin = new Padding(3, 8, 3, 3);
            label1.Name = "label1";
            label1.Size = new Size(223, 13);
            label1.TabIndex = 13;
            label1.Text = "Срок хранения файлов протокола (в днях):";

            daysUpDownBox.Anchor = AnchorStyles.Right;
            daysUpDownBox.Location = new Point(233, 8);
            daysUpDownBox.Margin = new Padding(3, 8, 3, 3);
            daysUpDownBox.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            daysUpDownBox.Name = "daysUpDownBox";
            daysUpDownBox.Size = new Size(75, 20);
            daysUpDownBox.TabIndex = 14;
            daysUpDownBox.Value = new decimal(new int[] { 30, 0, 0, 0 });

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            BackColor = Color.FromArgb(102, 102, 102);
            ClientSize = new Size(314, 171);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            Name = "ProtocolSettingsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Настройки протоколирования";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)daysUpDownBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
