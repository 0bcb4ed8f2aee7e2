/*
 * A borderless white wait box shows a caption beside a picture loaded from the form's resources.
 * The constructor puts the given title in the caption, and SetTextColor recolours it. When a
 * caller sets StartPosition to CenterParent, the Shown handler re-centres the box over its parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms
{
    [System.ComponentModel.DesignerCategory("")]
    public class InProgressDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Label progressLabel;
        private PictureBox waitPictureBox;

        public InProgressDialog(string progressTitle)
        {
            InitializeComponent();
            progressLabel.Text = progressTitle;
            Shown += OnShow;
        }

        public void SetTextColor(Color color)
        {
            progressLabel.ForeColor = color;
        }

        private void OnShow(object sender, EventArgs e)
        {
            // InitializeComponent sets CenterScreen, so this branch runs only if a caller changed
            // StartPosition before showing the box.
            if (StartPosition == FormStartPosition.CenterParent)
            {
                CenterToParent();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InProgressDialog));

            this.progressLabel = new System.Windows.Forms.Label();

            this.waitPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize) (this.waitPictureBox)).BeginInit();

            this.SuspendLayout();

            this.progressLabel.BackColor = System.Drawing.Color.White;
            this.progressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.progressLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.progressLabel.Location = new System.Drawing.Point(12, 13);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(262, 62);
            this.progressLabel.TabIndex = 2;
            this.progressLabel.Text = "Подождите...";
            this.progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.waitPictureBox.BackColor = System.Drawing.Color.White;
            this.waitPictureBox.Image = (System.Drawing.Image) (resources.GetObject("waitPictureBox.Image"));
            this.waitPictureBox.Location = new System.Drawing.Point(281, 13);
            this.waitPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.waitPictureBox.Name = "waitPictureBox";
            this.waitPictureBox.Size = new System.Drawing.Size(56, 62);
            this.waitPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.waitPictureBox.TabIndex = 3;
            this.waitPictureBox.TabStop = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(350, 86);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.waitPictureBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "InProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Подождите...";
            ((System.ComponentModel.ISupportInitialize) (this.waitPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
