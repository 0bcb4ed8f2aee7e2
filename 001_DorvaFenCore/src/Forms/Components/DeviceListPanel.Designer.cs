namespace DorvaFen.Core.Forms.Components
{
	partial class DeviceListPanel
	{
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
		}

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.toggleInspectionButton = new System.Windows.Forms.Button();
            this.viewPriorityGroupBox = new System.Windows.Forms.GroupBox();
            this.priorityToHistoryRadioButton = new System.Windows.Forms.RadioButton();
            this.priorityToLiveRadioButton = new System.Windows.Forms.RadioButton();
            this.hardwareGroupBox = new System.Windows.Forms.GroupBox();
            this.hardwareTreeView = new System.Windows.Forms.TreeView();
            this.hardwareContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainPanel.SuspendLayout();
            this.viewPriorityGroupBox.SuspendLayout();
            this.hardwareGroupBox.SuspendLayout();
            this.hardwareContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.mainPanel.ColumnCount = 1;
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainPanel.Controls.Add(this.toggleInspectionButton, 0, 1);
            this.mainPanel.Controls.Add(this.viewPriorityGroupBox, 0, 2);
            this.mainPanel.Controls.Add(this.hardwareGroupBox, 0, 0);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(2);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 3;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainPanel.Size = new System.Drawing.Size(260, 362);
            this.mainPanel.TabIndex = 0;
            // 
            // toggleInspectionButton
            // 
            this.toggleInspectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toggleInspectionButton.AutoSize = true;
            this.toggleInspectionButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.toggleInspectionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.toggleInspectionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.toggleInspectionButton.Location = new System.Drawing.Point(3, 277);
            this.toggleInspectionButton.Name = "toggleInspectionButton";
            this.toggleInspectionButton.Size = new System.Drawing.Size(254, 25);
            this.toggleInspectionButton.TabIndex = 9;
            this.toggleInspectionButton.Text = "Сканировать вручную";
            this.toggleInspectionButton.UseVisualStyleBackColor = false;
            this.toggleInspectionButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // viewPriorityGroupBox
            // 
            this.viewPriorityGroupBox.AutoSize = true;
            this.viewPriorityGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.viewPriorityGroupBox.Controls.Add(this.priorityToHistoryRadioButton);
            this.viewPriorityGroupBox.Controls.Add(this.priorityToLiveRadioButton);
            this.viewPriorityGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewPriorityGroupBox.Location = new System.Drawing.Point(2, 307);
            this.viewPriorityGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.viewPriorityGroupBox.Name = "viewPriorityGroupBox";
            this.viewPriorityGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.viewPriorityGroupBox.Size = new System.Drawing.Size(256, 53);
            this.viewPriorityGroupBox.TabIndex = 8;
            this.viewPriorityGroupBox.TabStop = false;
            this.viewPriorityGroupBox.Text = "Приоритет отображения";
            // 
            // priorityToHistoryRadioButton
            // 
            this.priorityToHistoryRadioButton.AutoSize = true;
            this.priorityToHistoryRadioButton.Location = new System.Drawing.Point(142, 18);
            this.priorityToHistoryRadioButton.Name = "priorityToHistoryRadioButton";
            this.priorityToHistoryRadioButton.Size = new System.Drawing.Size(73, 17);
            this.priorityToHistoryRadioButton.TabIndex = 1;
            this.priorityToHistoryRadioButton.TabStop = true;
            this.priorityToHistoryRadioButton.Text = "Архивное";
            this.priorityToHistoryRadioButton.UseVisualStyleBackColor = true;
            // 
            // priorityToLiveRadioButton
            // 
            this.priorityToLiveRadioButton.AutoSize = true;
            this.priorityToLiveRadioButton.Checked = true;
            this.priorityToLiveRadioButton.Location = new System.Drawing.Point(5, 18);
            this.priorityToLiveRadioButton.Name = "priorityToLiveRadioButton";
            this.priorityToLiveRadioButton.Size = new System.Drawing.Size(131, 17);
            this.priorityToLiveRadioButton.TabIndex = 0;
            this.priorityToLiveRadioButton.TabStop = true;
            this.priorityToLiveRadioButton.Text = "Живое изображение";
            this.priorityToLiveRadioButton.UseVisualStyleBackColor = true;
            this.priorityToLiveRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // hardwareGroupBox
            // 
            this.hardwareGroupBox.AutoSize = true;
            this.hardwareGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.hardwareGroupBox.Controls.Add(this.hardwareTreeView);
            this.hardwareGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hardwareGroupBox.Location = new System.Drawing.Point(2, 2);
            this.hardwareGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.hardwareGroupBox.Name = "hardwareGroupBox";
            this.hardwareGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.hardwareGroupBox.Size = new System.Drawing.Size(256, 270);
            this.hardwareGroupBox.TabIndex = 10;
            this.hardwareGroupBox.TabStop = false;
            this.hardwareGroupBox.Text = "Состояние оборудования";
            // 
            // hardwareTreeView
            // 
            this.hardwareTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hardwareTreeView.Location = new System.Drawing.Point(2, 15);
            this.hardwareTreeView.Margin = new System.Windows.Forms.Padding(2);
            this.hardwareTreeView.Name = "hardwareTreeView";
            this.hardwareTreeView.Size = new System.Drawing.Size(252, 253);
            this.hardwareTreeView.TabIndex = 0;
            this.hardwareTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnNodeMouseClick);
            // 
            // hardwareContextMenu
            // 
            this.hardwareContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.hardwareContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesMenuItem});
            this.hardwareContextMenu.Name = "contextMenuStrip1";
            this.hardwareContextMenu.Size = new System.Drawing.Size(128, 26);
            // 
            // propertiesMenuItem
            // 
            this.propertiesMenuItem.Name = "propertiesMenuItem";
            this.propertiesMenuItem.Size = new System.Drawing.Size(127, 22);
            this.propertiesMenuItem.Text = "Свойства";
            this.propertiesMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // DeviceListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DeviceListPanel";
            this.Size = new System.Drawing.Size(260, 362);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.viewPriorityGroupBox.ResumeLayout(false);
            this.viewPriorityGroupBox.PerformLayout();
            this.hardwareGroupBox.ResumeLayout(false);
            this.hardwareContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel mainPanel;
		protected System.Windows.Forms.GroupBox viewPriorityGroupBox;
		protected System.Windows.Forms.RadioButton priorityToHistoryRadioButton;
		protected System.Windows.Forms.RadioButton priorityToLiveRadioButton;
		protected System.Windows.Forms.Button toggleInspectionButton;
		private System.Windows.Forms.GroupBox hardwareGroupBox;
		private System.Windows.Forms.TreeView hardwareTreeView;
		private System.Windows.Forms.ContextMenuStrip hardwareContextMenu;
		private System.Windows.Forms.ToolStripMenuItem propertiesMenuItem;

	}
}
