/*
 * Shows the progress of one background task as a description label, a progress bar and a remove
 * button. Each public setter re-posts itself to the UI thread with BeginInvoke when called from
 * another thread, so the caller returns before the change is made. SetTaskMaxProgressValue resets
 * the bar to zero. SetTaskProgressValue clamps to the maximum and, when it reaches the maximum,
 * marks the label as done or failed and enables the button. RemoveTask only reports the click and
 * leaves removal to the subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components
{
    public class TaskProgressPanel : UserControl
    {
        #region События экземпляра

        /// <summary>
        /// Raised only by the remove button, which stays disabled until progress reaches the
        /// maximum.
        /// </summary>
        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Action"),
         System.ComponentModel.Description("Возникает, когда пользователь нажимает кнопку \"Х\"")]
        public event System.EventHandler RemoveTask;
        #endregion

        public TaskProgressPanel()
        {
            InitializeComponent();
        }

        public void SetTaskDescription(string description)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => SetTaskDescription(description)));
                return;
            }
            taskDescriptionLabel.Text = description;
        }

        /// <summary>
        /// Resets Value to 0, so call it before progress updates start.
        /// </summary>
        public void SetTaskMaxProgressValue(int value)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => SetTaskMaxProgressValue(value)));
                return;
            }
            taskProgressBar.Maximum = value;
            taskProgressBar.Value = 0;
        }

        public void SetTaskProgressValue(int value, bool success = true)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => SetTaskProgressValue(value, success)));
                return;
            }
            // Only the upper bound is clamped; values below the bar's minimum go straight to the
            // ProgressBar setter.
            if (value > taskProgressBar.Maximum)
                value = taskProgressBar.Maximum;

            // A repeated value does nothing, so with a maximum of 10, a second call with 10 does
            // not append the suffix again.
            if(taskProgressBar.Value != value)
            {
                taskProgressBar.Value = value;
                if(taskProgressBar.Value == taskProgressBar.Maximum)
                {
                    // The success flag matters only on the call that reaches the maximum.
                    taskDescriptionLabel.Text += (success ? " - выполнено" : " - сбой экспорта");
                    if (!success) taskDescriptionLabel.ForeColor = Color.Red;
                    removeTaskButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Always reports success; e.g. Value 8 plus 5 with a maximum of 10 gives 13, which is
        /// clamped to 10 and completes the task.
        /// </summary>
        public void IncTaskProgess(int increment = 1)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => IncTaskProgess(increment)));
                return;
            }
            // Value is read on the UI thread after marshalling, so increments posted from several
            // threads are applied in turn and none are lost.
            SetTaskProgressValue(taskProgressBar.Value + increment);
        }

        #region Ответы на события

        private void OnButtonClick(object sender, EventArgs e)
        {
            // The sender check keeps the event tied to the remove button, even though it is the
            // only control wired to this handler.
            if(sender == removeTaskButton)
            {
                RemoveTask?.Invoke(this, e);
            }
        }
        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion



        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button removeTaskButton;
        private System.Windows.Forms.ProgressBar taskProgressBar;
        private System.Windows.Forms.Label taskDescriptionLabel;

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.removeTaskButton = new System.Windows.Forms.Button();
            this.taskProgressBar = new System.Windows.Forms.ProgressBar();
            this.taskDescriptionLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.removeTaskButton);
            this.panel1.Controls.Add(this.taskProgressBar);
            this.panel1.Controls.Add(this.taskDescriptionLabel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(2);
            this.panel1.Size = new System.Drawing.Size(150, 46);
            this.panel1.TabIndex = 0;
            this.removeTaskButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.removeTaskButton.Enabled = false;
            this.removeTaskButton.Location = new System.Drawing.Point(121, 19);
            this.removeTaskButton.Margin = new System.Windows.Forms.Padding(2);
            this.removeTaskButton.Name = "removeTaskButton";
            this.removeTaskButton.Size = new System.Drawing.Size(22, 21);
            this.removeTaskButton.TabIndex = 2;
            this.removeTaskButton.Text = "X";
            this.removeTaskButton.UseVisualStyleBackColor = true;
            this.removeTaskButton.Click += new System.EventHandler(this.OnButtonClick);
            this.taskProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.taskProgressBar.Location = new System.Drawing.Point(7, 19);
            this.taskProgressBar.Margin = new System.Windows.Forms.Padding(2);
            this.taskProgressBar.Name = "taskProgressBar";
            this.taskProgressBar.Size = new System.Drawing.Size(110, 21);
            this.taskProgressBar.TabIndex = 1;
            this.taskDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.taskDescriptionLabel.Location = new System.Drawing.Point(2, 0);
            this.taskDescriptionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.taskDescriptionLabel.Name = "taskDescriptionLabel";
            this.taskDescriptionLabel.Size = new System.Drawing.Size(141, 16);
            this.taskDescriptionLabel.TabIndex = 0;
            this.taskDescriptionLabel.Text = "Task description";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(150, 46);
            this.Name = "TaskProgressPanel";
            this.Size = new System.Drawing.Size(150, 46);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        #endregion
    }
}
