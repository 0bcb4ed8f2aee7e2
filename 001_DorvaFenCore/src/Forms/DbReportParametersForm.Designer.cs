namespace DorvaFen.Core.Forms
{
    partial class DbReportParametersForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.useServerFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.useTimeFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.usePlateNumberFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.useDirectionFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.serverComboBox = new System.Windows.Forms.ComboBox();
            this.timeFilterPanel = new DorvaFen.Core.Forms.Scenario.Helpers.ManageableLayoutPanel();
            this.toDTPicker = new System.Windows.Forms.DateTimePicker();
            this.dayRadioButton = new System.Windows.Forms.RadioButton();
            this.weekRadioButton = new System.Windows.Forms.RadioButton();
            this.monthRadioButton = new System.Windows.Forms.RadioButton();
            this.periodRadioButton = new System.Windows.Forms.RadioButton();
            this.fromDTPicker = new System.Windows.Forms.DateTimePicker();
            this.plateNumberField = new System.Windows.Forms.TextBox();
            this.directionComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.reportFormatComboBox = new System.Windows.Forms.ComboBox();
            this.useChannelFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.channelComboBox = new System.Windows.Forms.ComboBox();
            this.mainPanel.SuspendLayout();
            this.timeFilterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.mainPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.mainPanel.ColumnCount = 2;
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.Controls.Add(this.useServerFilterCheckBox, 0, 0);
            this.mainPanel.Controls.Add(this.useTimeFilterCheckBox, 0, 2);
            this.mainPanel.Controls.Add(this.usePlateNumberFilterCheckBox, 0, 3);
            this.mainPanel.Controls.Add(this.useDirectionFilterCheckBox, 0, 4);
            this.mainPanel.Controls.Add(this.serverComboBox, 1, 0);
            this.mainPanel.Controls.Add(this.timeFilterPanel, 1, 2);
            this.mainPanel.Controls.Add(this.plateNumberField, 1, 3);
            this.mainPanel.Controls.Add(this.directionComboBox, 1, 4);
            this.mainPanel.Controls.Add(this.okButton, 0, 6);
            this.mainPanel.Controls.Add(this.label1, 0, 5);
            this.mainPanel.Controls.Add(this.reportFormatComboBox, 1, 5);
            this.mainPanel.Controls.Add(this.useChannelFilterCheckBox, 0, 1);
            this.mainPanel.Controls.Add(this.channelComboBox, 1, 1);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 7;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.Size = new System.Drawing.Size(345, 264);
            this.mainPanel.TabIndex = 0;
            // 
            // useServerFilterCheckBox
            // 
            this.useServerFilterCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.useServerFilterCheckBox.AutoSize = true;
            this.useServerFilterCheckBox.Location = new System.Drawing.Point(4, 6);
            this.useServerFilterCheckBox.Name = "useServerFilterCheckBox";
            this.useServerFilterCheckBox.Size = new System.Drawing.Size(134, 17);
            this.useServerFilterCheckBox.TabIndex = 0;
            this.useServerFilterCheckBox.Text = "Фильтр по серверам";
            this.useServerFilterCheckBox.UseVisualStyleBackColor = true;
            this.useServerFilterCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // useTimeFilterCheckBox
            // 
            this.useTimeFilterCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.useTimeFilterCheckBox.AutoSize = true;
            this.useTimeFilterCheckBox.Location = new System.Drawing.Point(4, 94);
            this.useTimeFilterCheckBox.Name = "useTimeFilterCheckBox";
            this.useTimeFilterCheckBox.Size = new System.Drawing.Size(128, 17);
            this.useTimeFilterCheckBox.TabIndex = 1;
            this.useTimeFilterCheckBox.Text = "Фильтр по времени";
            this.useTimeFilterCheckBox.UseVisualStyleBackColor = true;
            this.useTimeFilterCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // usePlateNumberFilterCheckBox
            // 
            this.usePlateNumberFilterCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.usePlateNumberFilterCheckBox.AutoSize = true;
            this.usePlateNumberFilterCheckBox.Location = new System.Drawing.Point(4, 154);
            this.usePlateNumberFilterCheckBox.Name = "usePlateNumberFilterCheckBox";
            this.usePlateNumberFilterCheckBox.Size = new System.Drawing.Size(121, 17);
            this.usePlateNumberFilterCheckBox.TabIndex = 2;
            this.usePlateNumberFilterCheckBox.Text = "Фильтр по номеру";
            this.usePlateNumberFilterCheckBox.UseVisualStyleBackColor = true;
            this.usePlateNumberFilterCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // useDirectionFilterCheckBox
            // 
            this.useDirectionFilterCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.useDirectionFilterCheckBox.AutoSize = true;
            this.useDirectionFilterCheckBox.Location = new System.Drawing.Point(4, 182);
            this.useDirectionFilterCheckBox.Name = "useDirectionFilterCheckBox";
            this.useDirectionFilterCheckBox.Size = new System.Drawing.Size(152, 17);
            this.useDirectionFilterCheckBox.TabIndex = 3;
            this.useDirectionFilterCheckBox.Text = "Фильтр по направлению";
            this.useDirectionFilterCheckBox.UseVisualStyleBackColor = true;
            this.useDirectionFilterCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // serverComboBox
            // 
            this.serverComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.serverComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.serverComboBox.Enabled = false;
            this.serverComboBox.FormattingEnabled = true;
            this.serverComboBox.Location = new System.Drawing.Point(163, 4);
            this.serverComboBox.Name = "serverComboBox";
            this.serverComboBox.Size = new System.Drawing.Size(178, 21);
            this.serverComboBox.TabIndex = 4;
            this.serverComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // timeFilterPanel
            // 
            this.timeFilterPanel.AutoSize = true;
            this.timeFilterPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.timeFilterPanel.ColumnCount = 2;
            this.timeFilterPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.timeFilterPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.timeFilterPanel.Controls.Add(this.toDTPicker, 0, 3);
            this.timeFilterPanel.Controls.Add(this.dayRadioButton, 0, 0);
            this.timeFilterPanel.Controls.Add(this.weekRadioButton, 1, 0);
            this.timeFilterPanel.Controls.Add(this.monthRadioButton, 0, 1);
            this.timeFilterPanel.Controls.Add(this.periodRadioButton, 1, 1);
            this.timeFilterPanel.Controls.Add(this.fromDTPicker, 0, 2);
            this.timeFilterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeFilterPanel.Location = new System.Drawing.Point(163, 60);
            this.timeFilterPanel.Name = "timeFilterPanel";
            this.timeFilterPanel.PanelEnabled = true;
            this.timeFilterPanel.RowCount = 4;
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.timeFilterPanel.Size = new System.Drawing.Size(178, 86);
            this.timeFilterPanel.TabIndex = 5;
            // 
            // toDTPicker
            // 
            this.toDTPicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.timeFilterPanel.SetColumnSpan(this.toDTPicker, 2);
            this.toDTPicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.toDTPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.toDTPicker.Location = new System.Drawing.Point(3, 69);
            this.toDTPicker.Name = "toDTPicker";
            this.toDTPicker.Size = new System.Drawing.Size(172, 20);
            this.toDTPicker.TabIndex = 5;
            // 
            // dayRadioButton
            // 
            this.dayRadioButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dayRadioButton.AutoSize = true;
            this.dayRadioButton.Checked = true;
            this.dayRadioButton.Location = new System.Drawing.Point(10, 3);
            this.dayRadioButton.Name = "dayRadioButton";
            this.dayRadioButton.Size = new System.Drawing.Size(69, 17);
            this.dayRadioButton.TabIndex = 0;
            this.dayRadioButton.TabStop = true;
            this.dayRadioButton.Text = "За сутки";
            this.dayRadioButton.UseVisualStyleBackColor = true;
            // 
            // weekRadioButton
            // 
            this.weekRadioButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.weekRadioButton.AutoSize = true;
            this.weekRadioButton.Location = new System.Drawing.Point(94, 3);
            this.weekRadioButton.Name = "weekRadioButton";
            this.weekRadioButton.Size = new System.Drawing.Size(79, 17);
            this.weekRadioButton.TabIndex = 1;
            this.weekRadioButton.Text = "За неделю";
            this.weekRadioButton.UseVisualStyleBackColor = true;
            // 
            // monthRadioButton
            // 
            this.monthRadioButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.monthRadioButton.AutoSize = true;
            this.monthRadioButton.Location = new System.Drawing.Point(8, 26);
            this.monthRadioButton.Name = "monthRadioButton";
            this.monthRadioButton.Size = new System.Drawing.Size(73, 17);
            this.monthRadioButton.TabIndex = 2;
            this.monthRadioButton.Text = "За месяц";
            this.monthRadioButton.UseVisualStyleBackColor = true;
            // 
            // periodRadioButton
            // 
            this.periodRadioButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.periodRadioButton.AutoSize = true;
            this.periodRadioButton.Location = new System.Drawing.Point(95, 26);
            this.periodRadioButton.Name = "periodRadioButton";
            this.periodRadioButton.Size = new System.Drawing.Size(77, 17);
            this.periodRadioButton.TabIndex = 3;
            this.periodRadioButton.Text = "За период";
            this.periodRadioButton.UseVisualStyleBackColor = true;
            this.periodRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // fromDTPicker
            // 
            this.fromDTPicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.timeFilterPanel.SetColumnSpan(this.fromDTPicker, 2);
            this.fromDTPicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.fromDTPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.fromDTPicker.Location = new System.Drawing.Point(3, 49);
            this.fromDTPicker.Name = "fromDTPicker";
            this.fromDTPicker.Size = new System.Drawing.Size(172, 20);
            this.fromDTPicker.TabIndex = 4;
            // 
            // plateNumberField
            // 
            this.plateNumberField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.plateNumberField.Enabled = false;
            this.plateNumberField.Location = new System.Drawing.Point(163, 153);
            this.plateNumberField.Name = "plateNumberField";
            this.plateNumberField.Size = new System.Drawing.Size(178, 20);
            this.plateNumberField.TabIndex = 6;
            // 
            // directionComboBox
            // 
            this.directionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.directionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.directionComboBox.Enabled = false;
            this.directionComboBox.FormattingEnabled = true;
            this.directionComboBox.Location = new System.Drawing.Point(163, 180);
            this.directionComboBox.Name = "directionComboBox";
            this.directionComboBox.Size = new System.Drawing.Size(178, 21);
            this.directionComboBox.TabIndex = 7;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.BackColor = System.Drawing.SystemColors.ControlDark;
            this.mainPanel.SetColumnSpan(this.okButton, 2);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(4, 237);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(337, 23);
            this.okButton.TabIndex = 8;
            this.okButton.Text = "Сформировать отчет";
            this.okButton.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 212);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Формат отчета";
            // 
            // reportFormatComboBox
            // 
            this.reportFormatComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.reportFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.reportFormatComboBox.Enabled = false;
            this.reportFormatComboBox.FormattingEnabled = true;
            this.reportFormatComboBox.Location = new System.Drawing.Point(163, 208);
            this.reportFormatComboBox.Name = "reportFormatComboBox";
            this.reportFormatComboBox.Size = new System.Drawing.Size(178, 21);
            this.reportFormatComboBox.TabIndex = 10;
            // 
            // useChannelFilterCheckBox
            // 
            this.useChannelFilterCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.useChannelFilterCheckBox.AutoSize = true;
            this.useChannelFilterCheckBox.Location = new System.Drawing.Point(4, 34);
            this.useChannelFilterCheckBox.Name = "useChannelFilterCheckBox";
            this.useChannelFilterCheckBox.Size = new System.Drawing.Size(107, 17);
            this.useChannelFilterCheckBox.TabIndex = 11;
            this.useChannelFilterCheckBox.Text = "Фильтр по КПП";
            this.useChannelFilterCheckBox.UseVisualStyleBackColor = true;
            this.useChannelFilterCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // channelComboBox
            // 
            this.channelComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.channelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.channelComboBox.Enabled = false;
            this.channelComboBox.FormattingEnabled = true;
            this.channelComboBox.Location = new System.Drawing.Point(163, 32);
            this.channelComboBox.Name = "channelComboBox";
            this.channelComboBox.Size = new System.Drawing.Size(178, 21);
            this.channelComboBox.TabIndex = 12;
            this.channelComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // DbReportParametersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 264);
            this.Controls.Add(this.mainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DbReportParametersForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Параметры отчета";
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.timeFilterPanel.ResumeLayout(false);
            this.timeFilterPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainPanel;
        private System.Windows.Forms.CheckBox useServerFilterCheckBox;
        private System.Windows.Forms.CheckBox useTimeFilterCheckBox;
        private System.Windows.Forms.CheckBox usePlateNumberFilterCheckBox;
        private System.Windows.Forms.CheckBox useDirectionFilterCheckBox;
        private System.Windows.Forms.ComboBox serverComboBox;
        private DorvaFen.Core.Forms.Scenario.Helpers.ManageableLayoutPanel timeFilterPanel;
        private System.Windows.Forms.TextBox plateNumberField;
        private System.Windows.Forms.ComboBox directionComboBox;
        private System.Windows.Forms.RadioButton dayRadioButton;
        private System.Windows.Forms.RadioButton weekRadioButton;
        private System.Windows.Forms.DateTimePicker toDTPicker;
        private System.Windows.Forms.RadioButton monthRadioButton;
        private System.Windows.Forms.RadioButton periodRadioButton;
        private System.Windows.Forms.DateTimePicker fromDTPicker;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox reportFormatComboBox;
        private System.Windows.Forms.CheckBox useChannelFilterCheckBox;
        private System.Windows.Forms.ComboBox channelComboBox;
    }
}
