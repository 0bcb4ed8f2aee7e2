/*
 * A borderless, 70% opaque, topmost popup shows a Notification's message. The background is gold
 * for WARNING and red for CRITICAL, and other levels keep the default colour. On Shown, the popup
 * centres on the working area of the owner's screen and starts a 2-second timer. Each tick toggles
 * visibility, so the popup blinks, and it re-centres whenever it reappears. Clicking the text
 * stops the timer and closes the popup. NotificationShown and NotificationClosed are raised
 * through the delegate's BeginInvoke, so handlers run asynchronously.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Notifications;

namespace DorvaFen.Core.Forms
{
    [System.ComponentModel.DesignerCategory("")]
    public class UserNotificationForm : Form
    {
        
        private System.ComponentModel.IContainer components;
        private Label notificationTextLabel;

        private const int WS_EX_TOPMOST = 0x00000008;
        private readonly Notification _notification;
        private System.Windows.Forms.Timer visibilityTimer;

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                // The topmost extended style keeps the popup above ordinary windows.
                // ShowWithoutActivation stops it from taking focus.
                createParams.ExStyle |= WS_EX_TOPMOST;
                return createParams;
            }
        }

        public event EventHandler<Notification> NotificationShown;
        public event EventHandler<Notification> NotificationClosed;

        public UserNotificationForm(Notification notification)
        {
            InitializeComponent();
            _notification = notification;

            switch (_notification.Level)
            {
                case NotificationLevel.WARNING:
                    BackColor = Color.FromKnownColor(KnownColor.Gold);
                    break;
                case NotificationLevel.CRITICAL: 
                    BackColor = Color.FromKnownColor(KnownColor.Red);
                    break;
            }

            SetNotificationText(_notification.Message);
        }

        public void SetNotificationText(string notificationText)
        {
            // Callers on another thread are re-posted to the UI thread before the label is
            // touched.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => SetNotificationText(notificationText)));

                return;
            }

            this.notificationTextLabel.Text = notificationText;
        }

        private void UpdateLocation()
        {
            // Example: a 1920×1040 working area at (0,0) with the 600×80 popup gives X = 960 − 300
            // = 660 and Y = 520 − 40 = 480, using integer division.
            var size = Screen.FromControl(Owner).WorkingArea;
            Point center = size.Location;
            center.X += size.Width / 2 - Width / 2;
            center.Y += size.Height / 2 - Height / 2;
            
            Location = center;
        }

        private void OnShow(object sender, EventArgs e)
        {
            visibilityTimer.Enabled = true;
            UpdateLocation();
            NotificationShown?.BeginInvoke(this, _notification, null, null);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (sender == notificationTextLabel)
            {
                // The timer stops first, so no later tick toggles visibility.
                visibilityTimer.Enabled = false;
                Close();
            }
        }

        private void OnTimer(object sender, EventArgs e)
        {
            if (sender == visibilityTimer)
            {
                // The popup is visible for one 2-second interval, then hidden for the next. Hiding
                // never closes it, so only a click ends the cycle.
                Visible = !Visible;

                if (Visible) UpdateLocation();
            }
        }

        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            NotificationClosed?.BeginInvoke(this, _notification, null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notificationTextLabel = new System.Windows.Forms.Label();
            this.visibilityTimer = new Timer(components);
            this.SuspendLayout();
            //
            // notificationTextLabel
            //

            this.notificationTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notificationTextLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.2F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.notificationTextLabel.Location = new System.Drawing.Point(0, 0);
            this.notificationTextLabel.Margin = new Padding(2, 0, 2, 0);
            this.notificationTextLabel.Name = "notificationTextLabel";
            this.notificationTextLabel.Size = new System.Drawing.Size(600, 80);
            this.notificationTextLabel.TabIndex = 0;
            this.notificationTextLabel.Text = "Notification text";
            this.notificationTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.notificationTextLabel.Click += OnClick;
            
            //
            //visibilityTimer
            //
            this.visibilityTimer.Interval = 2000;
            this.visibilityTimer.Tick += OnTimer;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 80);
            this.Controls.Add(this.notificationTextLabel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(2);
            this.Name = "UserNotificationForm";
            this.Opacity = 0.7;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "UserNotificationForm";
            this.FormClosed += OnClosed;
            this.Shown += OnShow;
            this.ResumeLayout(false);
            
        }
    }
}
