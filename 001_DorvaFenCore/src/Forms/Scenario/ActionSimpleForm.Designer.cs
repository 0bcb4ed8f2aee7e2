using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Scenario
{
    partial class ActionSimpleForm
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.deviceIDComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.deviceInfoLabel = new System.Windows.Forms.Label();
            this.servicesPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel mainTable = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label selectDeviceLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox serviceGroupBox = new System.Windows.Forms.GroupBox();
            mainTable.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            groupBox1.SuspendLayout();
            serviceGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTable
            // 
            mainTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            mainTable.ColumnCount = 2;
            mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            mainTable.Controls.Add(this.deviceIDComboBox, 1, 0);
            mainTable.Controls.Add(selectDeviceLabel, 0, 0);
            mainTable.Controls.Add(tableLayoutPanel1, 0, 3);
            mainTable.Controls.Add(groupBox1, 0, 1);
            mainTable.Controls.Add(serviceGroupBox, 0, 2);
            mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            mainTable.Location = new System.Drawing.Point(0, 0);
            mainTable.Name = "mainPanel";
            mainTable.RowCount = 4;
            mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            mainTable.Size = new System.Drawing.Size(710, 502);
            mainTable.TabIndex = 0;
            // 
            // deviceIDComboBox
            // 
            this.deviceIDComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceIDComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceIDComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deviceIDComboBox.FormattingEnabled = true;
            this.deviceIDComboBox.Location = new System.Drawing.Point(216, 7);
            this.deviceIDComboBox.MaxDropDownItems = 15;
            this.deviceIDComboBox.Name = "deviceIDComboBox";
            this.deviceIDComboBox.Size = new System.Drawing.Size(491, 21);
            this.deviceIDComboBox.TabIndex = 8;
            // 
            // label1
            // 
            selectDeviceLabel.AutoSize = true;
            selectDeviceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            selectDeviceLabel.Location = new System.Drawing.Point(3, 3);
            selectDeviceLabel.Margin = new System.Windows.Forms.Padding(3);
            selectDeviceLabel.Name = "label1";
            selectDeviceLabel.Size = new System.Drawing.Size(207, 29);
            selectDeviceLabel.TabIndex = 0;
            selectDeviceLabel.Text = "Устройство:";
            selectDeviceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 3;
            mainTable.SetColumnSpan(tableLayoutPanel1, 2);
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            tableLayoutPanel1.Controls.Add(cancelButton, 2, 0);
            tableLayoutPanel1.Controls.Add(this.okButton, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 467);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.Size = new System.Drawing.Size(710, 35);
            tableLayoutPanel1.TabIndex = 5;
            // 
            // cancelButton
            // 
            cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cancelButton.BackColor = System.Drawing.SystemColors.ControlLight;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Dock = System.Windows.Forms.DockStyle.Fill;
            cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cancelButton.Location = new System.Drawing.Point(593, 3);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(114, 29);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Отмена";
            cancelButton.UseVisualStyleBackColor = false;
            // 
            // okButton
            // 
            this.okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.okButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okButton.Enabled = false;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(3, 3);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(114, 29);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            mainTable.SetColumnSpan(groupBox1, 2);
            groupBox1.Controls.Add(this.deviceInfoLabel);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(3, 38);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(704, 210);
            groupBox1.TabIndex = 12;
            groupBox1.TabStop = false;
            groupBox1.Text = "Информация об устройстве:";
            // 
            // deviceInfoLabel
            // 
            this.deviceInfoLabel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deviceInfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.deviceInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceInfoLabel.Location = new System.Drawing.Point(3, 16);
            this.deviceInfoLabel.Margin = new System.Windows.Forms.Padding(3);
            this.deviceInfoLabel.Name = "deviceInfoLabel";
            this.deviceInfoLabel.Size = new System.Drawing.Size(698, 191);
            this.deviceInfoLabel.TabIndex = 13;
            // 
            // serviceGroupBox
            // 
            mainTable.SetColumnSpan(serviceGroupBox, 2);
            serviceGroupBox.Controls.Add(this.servicesPanel);
            serviceGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            serviceGroupBox.Location = new System.Drawing.Point(3, 254);
            serviceGroupBox.Name = "serviceGroupBox";
            serviceGroupBox.Size = new System.Drawing.Size(704, 210);
            serviceGroupBox.TabIndex = 13;
            serviceGroupBox.TabStop = false;
            serviceGroupBox.Text = "Список доступных сервисов";
            // 
            // servicesPanel
            // 
            this.servicesPanel.AutoScroll = true;
            this.servicesPanel.AutoSize = true;
            this.servicesPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.servicesPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.servicesPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.InsetDouble;
            this.servicesPanel.ColumnCount = 2;
            this.servicesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.servicesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.servicesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.servicesPanel.Location = new System.Drawing.Point(3, 16);
            this.servicesPanel.Name = "servicesPanel";
            this.servicesPanel.RowCount = 1;
            this.servicesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.servicesPanel.Size = new System.Drawing.Size(698, 191);
            this.servicesPanel.TabIndex = 14;
            // 
            // ActionSimpleForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CancelButton = cancelButton;
            this.ClientSize = new System.Drawing.Size(710, 502);
            this.Controls.Add(mainTable);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(300, 180);
            this.Name = "ActionSimpleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование действия";
            mainTable.ResumeLayout(false);
            mainTable.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            serviceGroupBox.ResumeLayout(false);
            serviceGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private TableLayoutPanel servicesPanel;
        private Label deviceInfoLabel;
        private ComboBox deviceIDComboBox;
        private Button okButton;
    }
}
