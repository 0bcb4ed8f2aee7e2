/*
 * Builds top-level windows from saved form settings. It makes an anchored tool window that can
 * host a control, a video window placed the same way, and a centered properties dialog that sizes
 * itself to its content. Each window built from settings stores the settings id in its Tag, so
 * callers can match a window to its settings.
 */
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Inspection
{
    public static class InspectionControlFactory
    {
        public static AnchoredForm CreateForm(FormSettings fs, Control control = null)
        {
            var form = new AnchoredForm
            {
                TopLevel = true,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ShowInTaskbar = false,
                SnapDistance = 10,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(fs.X, fs.Y),
                Size = new Size(fs.Width, fs.Height),
                ScreenAnchor = fs.SnapEdge,
                Tag = fs.Id,
                ShouldShown = fs.ShouldShown
            };

            if (control != null)
            {
                // Fill docking makes the hosted control resize along with the tool window.
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
            }

            return form;
        }

        public static DorvaFenVideoForm CreateVideoForm(HardwareDescriptor desc, FormSettings fs)
        {
            var form = new DorvaFenVideoForm
            {
                TopLevel = true,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(fs.X, fs.Y),
                Size = new Size(fs.Width, fs.Height),
                Tag = fs.Id,
                ShouldShown = fs.ShouldShown
            };

            return form;
        }

        /// <summary>
        /// This overload takes no settings and always centers on screen.
        /// </summary>
        public static Form CreateForm(Control control = null, string caption = "")
        {
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                Padding = new Padding(5),
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Text = "Свойства " + caption
            };

            if (control != null)
                form.Controls.Add(control);

            // With GrowAndShrink, the dialog takes the size of its content plus the 5-pixel
            // padding, and the user cannot resize it.
            form.AutoSize = true;

            return form;
        }
    }
}
