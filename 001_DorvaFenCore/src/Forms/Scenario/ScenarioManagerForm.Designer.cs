namespace DorvaFen.Core.Forms.Scenario
{
    public partial class ScenarioManagerForm
    {
        System.ComponentModel.IContainer components;

        System.Windows.Forms.TableLayoutPanel controlPanel;

        System.Windows.Forms.Button deleteAllButton;

        System.Windows.Forms.Button addButton;

        System.Windows.Forms.Button saveButton;

        System.Windows.Forms.Button importButton;

        System.Windows.Forms.Button enableAllButton;

        System.Windows.Forms.Button disableAllButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.saveButton = new System.Windows.Forms.Button();
            this.disableAllButton = new System.Windows.Forms.Button();
            this.enableAllButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.deleteAllButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.controlPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel mainPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox groupBox8 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox groupBox7 = new System.Windows.Forms.GroupBox();
            mainPanel.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            mainPanel.ColumnCount = 3;
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            mainPanel.Controls.Add(cancelButton, 2, 1);
            mainPanel.Controls.Add(this.saveButton, 0, 1);
            mainPanel.Controls.Add(groupBox8, 2, 0);
            mainPanel.Controls.Add(groupBox7, 0, 0);
            mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mainPanel.Location = new System.Drawing.Point(0, 0);
            mainPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            mainPanel.Name = "mainPanel";
            mainPanel.RowCount = 2;
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            mainPanel.Size = new System.Drawing.Size(1159, 379);
            mainPanel.TabIndex = 0;
            // 
            // cancelButton
            // 
            cancelButton.BackColor = System.Drawing.SystemColors.ControlLight;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Dock = System.Windows.Forms.DockStyle.Top;
            cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cancelButton.Location = new System.Drawing.Point(862, 347);
            cancelButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(294, 30);
            cancelButton.TabIndex = 29;
            cancelButton.Text = "Отменить";
            cancelButton.UseVisualStyleBackColor = false;
            // 
            // saveButton
            // 
            this.saveButton.BackColor = System.Drawing.SystemColors.ControlLight;
            mainPanel.SetColumnSpan(this.saveButton, 2);
            this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.Location = new System.Drawing.Point(3, 347);
            this.saveButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(853, 30);
            this.saveButton.TabIndex = 28;
            this.saveButton.Text = "Сохранить и применить изменения";
            this.saveButton.UseVisualStyleBackColor = false;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(this.disableAllButton);
            groupBox8.Controls.Add(this.enableAllButton);
            groupBox8.Controls.Add(this.importButton);
            groupBox8.Controls.Add(this.deleteAllButton);
            groupBox8.Controls.Add(this.addButton);
            groupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox8.Location = new System.Drawing.Point(862, 2);
            groupBox8.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            groupBox8.Size = new System.Drawing.Size(294, 341);
            groupBox8.TabIndex = 25;
            groupBox8.TabStop = false;
            groupBox8.Text = "Управление сценариями";
            // 
            // disableAllButton
            // 
            this.disableAllButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.disableAllButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.disableAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.disableAllButton.Location = new System.Drawing.Point(3, 105);
            this.disableAllButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.disableAllButton.Name = "disableAllButton";
            this.disableAllButton.Size = new System.Drawing.Size(288, 30);
            this.disableAllButton.TabIndex = 14;
            this.disableAllButton.Text = "Не выполнять все сценарии";
            this.disableAllButton.UseVisualStyleBackColor = false;
            // 
            // enableAllButton
            // 
            this.enableAllButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.enableAllButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.enableAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.enableAllButton.Location = new System.Drawing.Point(3, 75);
            this.enableAllButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.enableAllButton.Name = "enableAllButton";
            this.enableAllButton.Size = new System.Drawing.Size(288, 30);
            this.enableAllButton.TabIndex = 13;
            this.enableAllButton.Text = "Выполнять все сценарии";
            this.enableAllButton.UseVisualStyleBackColor = false;
            // 
            // importButton
            // 
            this.importButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.importButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.importButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.importButton.Location = new System.Drawing.Point(3, 45);
            this.importButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(288, 30);
            this.importButton.TabIndex = 12;
            this.importButton.Text = "Импортировать из файла";
            this.importButton.UseVisualStyleBackColor = false;
            this.importButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // deleteAllButton
            // 
            this.deleteAllButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.deleteAllButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.deleteAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteAllButton.Location = new System.Drawing.Point(3, 309);
            this.deleteAllButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.deleteAllButton.Name = "deleteAllButton";
            this.deleteAllButton.Size = new System.Drawing.Size(288, 30);
            this.deleteAllButton.TabIndex = 11;
            this.deleteAllButton.Text = "Удалить все";
            this.deleteAllButton.UseVisualStyleBackColor = false;
            this.deleteAllButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // addButton
            // 
            this.addButton.BackColor = System.Drawing.SystemColors.ControlLight;
            this.addButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addButton.Location = new System.Drawing.Point(3, 15);
            this.addButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(288, 30);
            this.addButton.TabIndex = 9;
            this.addButton.Text = "Добавить сценарий";
            this.addButton.UseVisualStyleBackColor = false;
            this.addButton.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // groupBox7
            // 
            groupBox7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            mainPanel.SetColumnSpan(groupBox7, 2);
            groupBox7.Controls.Add(this.controlPanel);
            groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            groupBox7.Location = new System.Drawing.Point(3, 2);
            groupBox7.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            groupBox7.Size = new System.Drawing.Size(853, 341);
            groupBox7.TabIndex = 24;
            groupBox7.TabStop = false;
            groupBox7.Text = "Список доступных сценариев";
            // 
            // controlPanel
            // 
            this.controlPanel.AutoScroll = true;
            this.controlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.controlPanel.ColumnCount = 1;
            this.controlPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlPanel.Location = new System.Drawing.Point(3, 15);
            this.controlPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.RowCount = 2;
            this.controlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.controlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.controlPanel.Size = new System.Drawing.Size(847, 324);
            this.controlPanel.TabIndex = 4;
            // 
            // ScenarioManagerForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(1159, 379);
            this.Controls.Add(mainPanel);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "ScenarioManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Менеджер сценариев";
            mainPanel.ResumeLayout(false);
            groupBox8.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
