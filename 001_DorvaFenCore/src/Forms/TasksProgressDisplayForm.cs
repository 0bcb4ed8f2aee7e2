/*
 * One shared window lists TaskProgressPanel rows in a single-column table. GetInstance creates the
 * window on first use and again after it has been disposed. ShowOnScreen and AddTaskProgressPanel
 * hop to the UI thread through BeginInvoke. Panels occupy rows 0 to RowCount minus 2, and the last
 * row is kept empty for the next panel. A panel's RemoveTask event removes its row, shifts the
 * later rows up, and hides the window once it is empty. A close by the user is turned into hide
 * and clear, so the same instance stays in use.
 */
using DorvaFen.Core.Forms.Components;
using System;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms
{
    [System.ComponentModel.DesignerCategory("")]
    public class TasksProgressDisplayForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel contentPanel;
        public static TasksProgressDisplayForm _instance;
        /// <summary>
        /// Set by the Shown event. Until then ShowOnScreen calls Show(owner); after that it only
        /// toggles Visible.
        /// </summary>
        private bool _onScreen = false;

        public static TasksProgressDisplayForm GetInstance()
        {
            // A window closed with its owner is disposed, and is replaced.
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new TasksProgressDisplayForm();
            }

            return _instance;
        }

        private TasksProgressDisplayForm()
        {
            InitializeComponent();
        }

        public void ShowOnScreen(IWin32Window owner)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => ShowOnScreen(owner)));
                return;
            }

            if (!_onScreen)
            {
                Show(owner);
            }
            else
            {
                // The window was only hidden, so setting Visible restores it and keeps the owner
                // from the first Show call.
                Visible = true;
            }
        }

        public void AddTaskProgressPanel(TaskProgressPanel tpp)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => AddTaskProgressPanel(tpp)));
                return;
            }

            tpp.RemoveTask += OnRemoveTask;
            // With two panels, RowCount is 3 and the panels sit in rows 0 and 1. The new panel
            // takes row 2, and RowCount becomes 4, leaving row 3 empty.
            contentPanel.Controls.Add(tpp, 0, contentPanel.RowCount - 1);
            tpp.Dock = DockStyle.Fill;
            tpp.Anchor = AnchorStyles.Right | AnchorStyles.Left;

            contentPanel.RowCount++;
            contentPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            contentPanel.Invalidate();
        }

        private void OnRemoveTask(object sender, EventArgs e)
        {
            // Senders come from the subscription made in AddTaskProgressPanel.
            TaskProgressPanel tpp = sender as TaskProgressPanel;

            tpp.RemoveTask -= OnRemoveTask;

            int rowIdx = contentPanel.GetRow(tpp);
            contentPanel.Controls.Remove(tpp);

            // Example: with RowCount 4 and panels in rows 0 to 2, removing row 0 makes the loop
            // move row 1 to 0 and row 2 to 1. Removing the last panel, at row RowCount minus 2,
            // needs no shift.
            if (rowIdx != contentPanel.RowCount - 2)
            {
                for (int i = rowIdx + 1; i < contentPanel.RowCount - 1; i++)
                {
                    contentPanel.SetRow(contentPanel.GetControlFromPosition(0, i), i - 1);
                }
            }

            contentPanel.RowCount--;

            // Only the empty slot row remains, so the window hides.
            if (contentPanel.RowCount == 1)
            {
                Visible = false;
            }
        }


        private void OnShow(object sender, EventArgs e)
        {
            _onScreen = true;
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form undisposed, so GetInstance keeps returning it. Closes
                // for other reasons let it dispose, and GetInstance then builds a new one.
                e.Cancel = true;
                Visible = false;
                // The dropped panels no longer report their removal here.
                foreach (TaskProgressPanel tpp in contentPanel.Controls)
                    tpp.RemoveTask -= OnRemoveTask;
                contentPanel.Controls.Clear();
                // This resets the table to just the empty slot, as at construction.
                contentPanel.RowCount = 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.contentPanel = new TableLayoutPanel();

            this.SuspendLayout();

            this.contentPanel.AutoScroll = true;
            this.contentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.contentPanel.ColumnCount = 1;
            this.contentPanel.ColumnStyles.Add(new ColumnStyle());
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Margin = new Padding(2);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.RowCount = 1;
            this.contentPanel.RowStyles.Add(new RowStyle());
            this.contentPanel.Size = new System.Drawing.Size(274, 361);
            this.contentPanel.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (102)))), ((int) (((byte) (102)))),
                ((int) (((byte) (102)))));
            this.ClientSize = new System.Drawing.Size(274, 361);
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Margin = new Padding(2);
            this.MinimumSize = new System.Drawing.Size(290, 400);
            this.Name = "TasksProgressDisplayForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Прогресс задач экспорта";
            this.FormClosing += OnClosing;
            this.Shown += OnShow;
            this.ResumeLayout(false);
        }
    }
}
