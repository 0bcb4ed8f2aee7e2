using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Video
{
    /// <summary>
    /// Draws raw bottom-up frames (as a DIB holds them) stretched over a control. The control's
    /// child windows, such as an overlay, show the frame under their own drawing, as transparent
    /// windows let it through on Windows.
    /// </summary>
    public class DrawDIBRenderer
    {
        private readonly Control _target;
        private Bitmap _frame;

        public DrawDIBRenderer(Control target)
        {
            _target = target;
        }

        public void CreateTarget()
        {
            FreeTarget();
        }

        /// <summary>
        /// Copies the frame and draws it; rows are width * bpp / 8 bytes, the bottom row first.
        /// </summary>
        public void UpdateTarget(IntPtr data, uint width, uint height, ushort bpp)
        {
            if (data == IntPtr.Zero || width == 0 || height == 0)
                return;

            var format = bpp == 32 ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb;
            if (_frame == null || _frame.Width != width || _frame.Height != height || _frame.PixelFormat != format)
            {
                _frame?.Dispose();
                _frame = new Bitmap((int)width, (int)height, format);
            }

            var stride = (int)width * bpp / 8;
            var row = new byte[stride];
            var bits = _frame.LockBits(new Rectangle(0, 0, (int)width, (int)height), ImageLockMode.WriteOnly, format);
            for (var y = 0; y < height; y++)
            {
                Marshal.Copy(IntPtr.Add(data, ((int)height - 1 - y) * stride), row, 0, stride);
                Marshal.Copy(row, 0, IntPtr.Add(bits.Scan0, y * bits.Stride), stride);
            }
            _frame.UnlockBits(bits);

            if (_target.IsHandleCreated && _target.ClientSize.Width > 0 && _target.ClientSize.Height > 0)
            {
                using (var graphics = _target.CreateGraphics())
                {
                    graphics.DrawImage(_frame, _target.ClientRectangle);
                }
                foreach (Control child in _target.Controls)
                {
                    if (!child.Visible)
                        continue;
                    using (var graphics = child.CreateGraphics())
                    {
                        graphics.DrawImage(_frame, new Rectangle(-child.Left, -child.Top, _target.ClientSize.Width, _target.ClientSize.Height));
                    }
                }
            }
        }

        public void FreeTarget()
        {
            _frame?.Dispose();
            _frame = null;
        }
    }
}
