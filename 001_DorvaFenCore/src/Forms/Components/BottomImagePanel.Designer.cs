namespace DorvaFen.Core.Forms.Components
{
    partial class BottomImagePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BottomImagePanel));
            this.resultsTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.recordControlButtonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.firstFrameButton = new System.Windows.Forms.Button();
            this.prevFrameButton = new System.Windows.Forms.Button();
            this.reversePlayButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.playButton = new System.Windows.Forms.Button();
            this.nextFrameButton = new System.Windows.Forms.Button();
            this.lastFrameButton = new System.Windows.Forms.Button();
            this.enableRecordSearchButton = new ToggleButton();
            this.playbackSpeedControlPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.playbackSpeedSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.recordProgressBar = new SimpleProgressBar();
            this.partsScrollBar = new System.Windows.Forms.HScrollBar();
            this.bottomViewImagePanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomViewImageArea = new System.Windows.Forms.PictureBox();
            this.recordSearchPanel = new System.Windows.Forms.TableLayoutPanel();
            this.searchByNumberButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.recordDTPicker = new System.Windows.Forms.DateTimePicker();
            this.searchByDateTimeButton = new System.Windows.Forms.Button();
            this.numbersComboBox = new System.Windows.Forms.ComboBox();
            this.angleTrackBar = new System.Windows.Forms.TrackBar();
            this.referenceImageMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editCropMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editNumberMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsReferenceImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compareWithReferenceImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.resultsTableLayout.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.recordControlButtonsPanel.SuspendLayout();
            this.playbackSpeedControlPanel.SuspendLayout();
            this.bottomViewImagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomViewImageArea)).BeginInit();
            this.recordSearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.angleTrackBar)).BeginInit();
            this.referenceImageMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // resultsTableLayout
            // 
            this.resultsTableLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.resultsTableLayout.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.OutsetDouble;
            this.resultsTableLayout.ColumnCount = 1;
            this.resultsTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.resultsTableLayout.Controls.Add(this.buttonsPanel, 0, 0);
            this.resultsTableLayout.Controls.Add(this.recordProgressBar, 0, 1);
            this.resultsTableLayout.Controls.Add(this.partsScrollBar, 0, 2);
            this.resultsTableLayout.Controls.Add(this.bottomViewImagePanel, 0, 3);
            this.resultsTableLayout.Controls.Add(this.angleTrackBar, 0, 4);
            this.resultsTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultsTableLayout.Location = new System.Drawing.Point(0, 0);
            this.resultsTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.resultsTableLayout.Name = "resultsTableLayout";
            this.resultsTableLayout.RowCount = 5;
            this.resultsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.resultsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.resultsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.resultsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.resultsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.resultsTableLayout.Size = new System.Drawing.Size(880, 304);
            this.resultsTableLayout.TabIndex = 14;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonsPanel.AutoSize = true;
            this.buttonsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonsPanel.ColumnCount = 3;
            this.buttonsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.buttonsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.buttonsPanel.Controls.Add(this.recordControlButtonsPanel, 0, 0);
            this.buttonsPanel.Controls.Add(this.enableRecordSearchButton, 2, 0);
            this.buttonsPanel.Controls.Add(this.playbackSpeedControlPanel, 1, 0);
            this.buttonsPanel.Location = new System.Drawing.Point(5, 5);
            this.buttonsPanel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.RowCount = 1;
            this.buttonsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonsPanel.Size = new System.Drawing.Size(870, 37);
            this.buttonsPanel.TabIndex = 16;
            // 
            // recordControlButtonsPanel
            // 
            this.recordControlButtonsPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.recordControlButtonsPanel.Controls.Add(this.firstFrameButton);
            this.recordControlButtonsPanel.Controls.Add(this.prevFrameButton);
            this.recordControlButtonsPanel.Controls.Add(this.reversePlayButton);
            this.recordControlButtonsPanel.Controls.Add(this.stopButton);
            this.recordControlButtonsPanel.Controls.Add(this.playButton);
            this.recordControlButtonsPanel.Controls.Add(this.nextFrameButton);
            this.recordControlButtonsPanel.Controls.Add(this.lastFrameButton);
            this.recordControlButtonsPanel.Location = new System.Drawing.Point(4, 2);
            this.recordControlButtonsPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.recordControlButtonsPanel.Name = "recordControlButtonsPanel";
            this.recordControlButtonsPanel.Size = new System.Drawing.Size(567, 33);
            this.recordControlButtonsPanel.TabIndex = 14;
            // 
            // firstFrameButton
            // 
            this.firstFrameButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.firstFrameButton.Enabled = false;
            this.firstFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.firstFrameButton.Image = ((System.Drawing.Image)(resources.GetObject("firstFrameButton.Image")));
            this.firstFrameButton.Location = new System.Drawing.Point(3, 7);
            this.firstFrameButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.firstFrameButton.Name = "firstFrameButton";
            this.firstFrameButton.Size = new System.Drawing.Size(75, 23);
            this.firstFrameButton.TabIndex = 4;
            this.firstFrameButton.UseVisualStyleBackColor = false;
            this.firstFrameButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // prevFrameButton
            // 
            this.prevFrameButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.prevFrameButton.Enabled = false;
            this.prevFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prevFrameButton.Image = ((System.Drawing.Image)(resources.GetObject("prevFrameButton.Image")));
            this.prevFrameButton.Location = new System.Drawing.Point(84, 7);
            this.prevFrameButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.prevFrameButton.Name = "prevFrameButton";
            this.prevFrameButton.Size = new System.Drawing.Size(75, 23);
            this.prevFrameButton.TabIndex = 0;
            this.prevFrameButton.UseVisualStyleBackColor = false;
            this.prevFrameButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // reversePlayButton
            // 
            this.reversePlayButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.reversePlayButton.Enabled = false;
            this.reversePlayButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.reversePlayButton.Image = ((System.Drawing.Image)(resources.GetObject("reversePlayButton.Image")));
            this.reversePlayButton.Location = new System.Drawing.Point(165, 7);
            this.reversePlayButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.reversePlayButton.Name = "reversePlayButton";
            this.reversePlayButton.Size = new System.Drawing.Size(75, 23);
            this.reversePlayButton.TabIndex = 6;
            this.reversePlayButton.UseVisualStyleBackColor = false;
            this.reversePlayButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // stopButton
            // 
            this.stopButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.stopButton.Enabled = false;
            this.stopButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.stopButton.Image = ((System.Drawing.Image)(resources.GetObject("stopButton.Image")));
            this.stopButton.Location = new System.Drawing.Point(246, 7);
            this.stopButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 1;
            this.stopButton.UseVisualStyleBackColor = false;
            this.stopButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // playButton
            // 
            this.playButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.playButton.Enabled = false;
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.Image = ((System.Drawing.Image)(resources.GetObject("playButton.Image")));
            this.playButton.Location = new System.Drawing.Point(327, 7);
            this.playButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(75, 23);
            this.playButton.TabIndex = 2;
            this.playButton.UseVisualStyleBackColor = false;
            this.playButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // nextFrameButton
            // 
            this.nextFrameButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.nextFrameButton.Enabled = false;
            this.nextFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextFrameButton.Image = ((System.Drawing.Image)(resources.GetObject("nextFrameButton.Image")));
            this.nextFrameButton.Location = new System.Drawing.Point(408, 7);
            this.nextFrameButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.nextFrameButton.Name = "nextFrameButton";
            this.nextFrameButton.Size = new System.Drawing.Size(75, 23);
            this.nextFrameButton.TabIndex = 3;
            this.nextFrameButton.UseVisualStyleBackColor = false;
            this.nextFrameButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // lastFrameButton
            // 
            this.lastFrameButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.lastFrameButton.Enabled = false;
            this.lastFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lastFrameButton.Image = ((System.Drawing.Image)(resources.GetObject("lastFrameButton.Image")));
            this.lastFrameButton.Location = new System.Drawing.Point(489, 7);
            this.lastFrameButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.lastFrameButton.Name = "lastFrameButton";
            this.lastFrameButton.Size = new System.Drawing.Size(75, 23);
            this.lastFrameButton.TabIndex = 5;
            this.lastFrameButton.UseVisualStyleBackColor = false;
            this.lastFrameButton.Click += new System.EventHandler(this.OnRecordControlButtonClick);
            // 
            // enableRecordSearchButton
            // 
            this.enableRecordSearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.enableRecordSearchButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.enableRecordSearchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.enableRecordSearchButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.enableRecordSearchButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
            this.enableRecordSearchButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.enableRecordSearchButton.Image = ((System.Drawing.Image)(resources.GetObject("enableRecordSearchButton.Image")));
            this.enableRecordSearchButton.Location = new System.Drawing.Point(792, 9);
            this.enableRecordSearchButton.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.enableRecordSearchButton.Name = "enableRecordSearchButton";
            this.enableRecordSearchButton.Size = new System.Drawing.Size(75, 23);
            this.enableRecordSearchButton.TabIndex = 15;
            this.enableRecordSearchButton.UseVisualStyleBackColor = false;
            this.enableRecordSearchButton.Click += new System.EventHandler(this.OnEnableRecordSearchButtonClick);
            // 
            // playbackSpeedControlPanel
            // 
            this.playbackSpeedControlPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.playbackSpeedControlPanel.AutoSize = true;
            this.playbackSpeedControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.playbackSpeedControlPanel.Controls.Add(this.label3);
            this.playbackSpeedControlPanel.Controls.Add(this.playbackSpeedSelectionComboBox);
            this.playbackSpeedControlPanel.Location = new System.Drawing.Point(578, 3);
            this.playbackSpeedControlPanel.Name = "playbackSpeedControlPanel";
            this.playbackSpeedControlPanel.Size = new System.Drawing.Size(208, 31);
            this.playbackSpeedControlPanel.TabIndex = 16;
            this.playbackSpeedControlPanel.WrapContents = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 11);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(148, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Скорость воспроизведения";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // playbackSpeedSelectionComboBox
            // 
            this.playbackSpeedSelectionComboBox.BackColor = System.Drawing.SystemColors.Window;
            this.playbackSpeedSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.playbackSpeedSelectionComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playbackSpeedSelectionComboBox.FormattingEnabled = true;
            this.playbackSpeedSelectionComboBox.Items.AddRange(new object[] {
            "x1",
            "x2",
            "x4",
            "x8",
            "x16",
            "x32"});
            this.playbackSpeedSelectionComboBox.Location = new System.Drawing.Point(157, 7);
            this.playbackSpeedSelectionComboBox.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.playbackSpeedSelectionComboBox.Name = "playbackSpeedSelectionComboBox";
            this.playbackSpeedSelectionComboBox.Size = new System.Drawing.Size(48, 21);
            this.playbackSpeedSelectionComboBox.TabIndex = 1;
            this.playbackSpeedSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // recordProgressBar
            // 
            this.recordProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.recordProgressBar.Location = new System.Drawing.Point(6, 50);
            this.recordProgressBar.Maximum = 100;
            this.recordProgressBar.Name = "recordProgressBar";
            this.recordProgressBar.ProgressColor = System.Drawing.Color.LimeGreen;
            this.recordProgressBar.Size = new System.Drawing.Size(868, 14);
            this.recordProgressBar.TabIndex = 18;
            this.recordProgressBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnProgressBarClicked);
            // 
            // partsScrollBar
            // 
            this.partsScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.partsScrollBar.LargeChange = 1;
            this.partsScrollBar.Location = new System.Drawing.Point(3, 70);
            this.partsScrollBar.Maximum = 1;
            this.partsScrollBar.Minimum = 1;
            this.partsScrollBar.Name = "partsScrollBar";
            this.partsScrollBar.Size = new System.Drawing.Size(874, 17);
            this.partsScrollBar.TabIndex = 9;
            this.partsScrollBar.Tag = "1";
            this.partsScrollBar.Value = 1;
            this.partsScrollBar.Visible = false;
            this.partsScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScroll);
            // 
            // bottomViewImagePanel
            // 
            this.bottomViewImagePanel.ColumnCount = 2;
            this.bottomViewImagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomViewImagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.bottomViewImagePanel.Controls.Add(this.bottomViewImageArea, 0, 0);
            this.bottomViewImagePanel.Controls.Add(this.recordSearchPanel, 1, 0);
            this.bottomViewImagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomViewImagePanel.Location = new System.Drawing.Point(5, 92);
            this.bottomViewImagePanel.Margin = new System.Windows.Forms.Padding(2);
            this.bottomViewImagePanel.Name = "bottomViewImagePanel";
            this.bottomViewImagePanel.RowCount = 1;
            this.bottomViewImagePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomViewImagePanel.Size = new System.Drawing.Size(870, 173);
            this.bottomViewImagePanel.TabIndex = 17;
            // 
            // bottomViewImageArea
            // 
            this.bottomViewImageArea.Cursor = System.Windows.Forms.Cursors.Default;
            this.bottomViewImageArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomViewImageArea.Location = new System.Drawing.Point(0, 0);
            this.bottomViewImageArea.Margin = new System.Windows.Forms.Padding(0);
            this.bottomViewImageArea.Name = "bottomViewImageArea";
            this.bottomViewImageArea.Size = new System.Drawing.Size(617, 173);
            this.bottomViewImageArea.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bottomViewImageArea.TabIndex = 7;
            this.bottomViewImageArea.TabStop = false;
            this.bottomViewImageArea.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.bottomViewImageArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.bottomViewImageArea.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            this.bottomViewImageArea.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.bottomViewImageArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.bottomViewImageArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // recordSearchPanel
            // 
            this.recordSearchPanel.AutoSize = true;
            this.recordSearchPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.recordSearchPanel.ColumnCount = 2;
            this.recordSearchPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.recordSearchPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.recordSearchPanel.Controls.Add(this.searchByNumberButton, 1, 3);
            this.recordSearchPanel.Controls.Add(this.label2, 0, 2);
            this.recordSearchPanel.Controls.Add(this.label1, 0, 0);
            this.recordSearchPanel.Controls.Add(this.recordDTPicker, 0, 1);
            this.recordSearchPanel.Controls.Add(this.searchByDateTimeButton, 1, 1);
            this.recordSearchPanel.Controls.Add(this.numbersComboBox, 0, 3);
            this.recordSearchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordSearchPanel.Location = new System.Drawing.Point(619, 2);
            this.recordSearchPanel.Margin = new System.Windows.Forms.Padding(2);
            this.recordSearchPanel.Name = "recordSearchPanel";
            this.recordSearchPanel.RowCount = 5;
            this.recordSearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.recordSearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.recordSearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.recordSearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.recordSearchPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.recordSearchPanel.Size = new System.Drawing.Size(249, 169);
            this.recordSearchPanel.TabIndex = 8;
            this.recordSearchPanel.Visible = false;
            // 
            // searchByNumberButton
            // 
            this.searchByNumberButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.searchByNumberButton.AutoSize = true;
            this.searchByNumberButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByNumberButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.searchByNumberButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.searchByNumberButton.Location = new System.Drawing.Point(157, 65);
            this.searchByNumberButton.Margin = new System.Windows.Forms.Padding(2);
            this.searchByNumberButton.Name = "searchByNumberButton";
            this.searchByNumberButton.Size = new System.Drawing.Size(90, 25);
            this.searchByNumberButton.TabIndex = 5;
            this.searchByNumberButton.Text = "Поиск записи";
            this.searchByNumberButton.UseVisualStyleBackColor = false;
            this.searchByNumberButton.Click += new System.EventHandler(this.OnRecordSearchButtonClick);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 48);
            this.label2.Margin = new System.Windows.Forms.Padding(2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Поиск по номеру";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Поиск по времени";
            // 
            // recordDTPicker
            // 
            this.recordDTPicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.recordDTPicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.recordDTPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.recordDTPicker.Location = new System.Drawing.Point(2, 21);
            this.recordDTPicker.Margin = new System.Windows.Forms.Padding(2);
            this.recordDTPicker.Name = "recordDTPicker";
            this.recordDTPicker.ShowUpDown = true;
            this.recordDTPicker.Size = new System.Drawing.Size(151, 20);
            this.recordDTPicker.TabIndex = 2;
            // 
            // searchByDateTimeButton
            // 
            this.searchByDateTimeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.searchByDateTimeButton.AutoSize = true;
            this.searchByDateTimeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.searchByDateTimeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.searchByDateTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.searchByDateTimeButton.Location = new System.Drawing.Point(157, 19);
            this.searchByDateTimeButton.Margin = new System.Windows.Forms.Padding(2);
            this.searchByDateTimeButton.Name = "searchByDateTimeButton";
            this.searchByDateTimeButton.Size = new System.Drawing.Size(90, 25);
            this.searchByDateTimeButton.TabIndex = 3;
            this.searchByDateTimeButton.Text = "Поиск записи";
            this.searchByDateTimeButton.UseVisualStyleBackColor = false;
            this.searchByDateTimeButton.Click += new System.EventHandler(this.OnRecordSearchButtonClick);
            // 
            // numbersComboBox
            // 
            this.numbersComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numbersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numbersComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.numbersComboBox.FormattingEnabled = true;
            this.numbersComboBox.Location = new System.Drawing.Point(2, 67);
            this.numbersComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.numbersComboBox.Name = "numbersComboBox";
            this.numbersComboBox.Size = new System.Drawing.Size(151, 21);
            this.numbersComboBox.TabIndex = 4;
            // 
            // angleTrackBar
            // 
            this.angleTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.angleTrackBar.AutoSize = false;
            this.angleTrackBar.Location = new System.Drawing.Point(6, 273);
            this.angleTrackBar.Maximum = 1;
            this.angleTrackBar.Minimum = -1;
            this.angleTrackBar.Name = "angleTrackBar";
            this.angleTrackBar.Size = new System.Drawing.Size(868, 25);
            this.angleTrackBar.TabIndex = 8;
            this.angleTrackBar.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // referenceImageMenu
            // 
            this.referenceImageMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.referenceImageMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCropMenuItem,
            this.editNumberMenuItem,
            this.setAsReferenceImageMenuItem,
            this.compareWithReferenceImageMenuItem});
            this.referenceImageMenu.Name = "referenceImageMenu";
            this.referenceImageMenu.Size = new System.Drawing.Size(202, 114);
            // 
            // editCropMenuItem
            // 
            this.editCropMenuItem.Name = "editCropMenuItem";
            this.editCropMenuItem.Size = new System.Drawing.Size(201, 22);
            this.editCropMenuItem.Text = "Редактировать обрезку";
            this.editCropMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // editNumberMenuItem
            // 
            this.editNumberMenuItem.Name = "editNumberMenuItem";
            this.editNumberMenuItem.Size = new System.Drawing.Size(201, 22);
            this.editNumberMenuItem.Text = "Редактировать номер";
            this.editNumberMenuItem.Visible = false;
            this.editNumberMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // setAsReferenceImageMenuItem
            // 
            this.setAsReferenceImageMenuItem.Name = "setAsReferenceImageMenuItem";
            this.setAsReferenceImageMenuItem.Size = new System.Drawing.Size(201, 22);
            this.setAsReferenceImageMenuItem.Text = "Назначить эталоном";
            this.setAsReferenceImageMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // compareWithReferenceImageMenuItem
            // 
            this.compareWithReferenceImageMenuItem.Name = "compareWithReferenceImageMenuItem";
            this.compareWithReferenceImageMenuItem.Size = new System.Drawing.Size(201, 22);
            this.compareWithReferenceImageMenuItem.Text = "Сравнить с эталоном";
            this.compareWithReferenceImageMenuItem.Click += new System.EventHandler(this.OnMenuItemClick);
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // BottomImagePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.resultsTableLayout);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "BottomImagePanel";
            this.Size = new System.Drawing.Size(880, 304);
            this.resultsTableLayout.ResumeLayout(false);
            this.resultsTableLayout.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.recordControlButtonsPanel.ResumeLayout(false);
            this.playbackSpeedControlPanel.ResumeLayout(false);
            this.playbackSpeedControlPanel.PerformLayout();
            this.bottomViewImagePanel.ResumeLayout(false);
            this.bottomViewImagePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomViewImageArea)).EndInit();
            this.recordSearchPanel.ResumeLayout(false);
            this.recordSearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.angleTrackBar)).EndInit();
            this.referenceImageMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel resultsTableLayout;
        protected System.Windows.Forms.HScrollBar partsScrollBar;
        private System.Windows.Forms.ContextMenuStrip referenceImageMenu;
        protected System.Windows.Forms.ToolStripMenuItem setAsReferenceImageMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem compareWithReferenceImageMenuItem;
        private System.Windows.Forms.FlowLayoutPanel recordControlButtonsPanel;
        protected System.Windows.Forms.Button firstFrameButton;
        protected System.Windows.Forms.Button prevFrameButton;
        protected System.Windows.Forms.Button reversePlayButton;
        protected System.Windows.Forms.Button stopButton;
        protected System.Windows.Forms.Button playButton;
        protected System.Windows.Forms.Button nextFrameButton;
        protected System.Windows.Forms.Button lastFrameButton;
        protected System.Windows.Forms.TrackBar angleTrackBar;
        private System.Windows.Forms.ToolStripMenuItem editNumberMenuItem;
        protected ToggleButton enableRecordSearchButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel buttonsPanel;
        private System.Windows.Forms.TableLayoutPanel bottomViewImagePanel;
        public System.Windows.Forms.PictureBox bottomViewImageArea;
        private System.Windows.Forms.TableLayoutPanel recordSearchPanel;
        private System.Windows.Forms.Button searchByNumberButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker recordDTPicker;
        private System.Windows.Forms.Button searchByDateTimeButton;
        private System.Windows.Forms.ComboBox numbersComboBox;
        private SimpleProgressBar recordProgressBar;
        private System.Windows.Forms.FlowLayoutPanel playbackSpeedControlPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox playbackSpeedSelectionComboBox;
        private System.Windows.Forms.ToolStripMenuItem editCropMenuItem;
    }
}
