/*
 * Text box with a button docked inside its right edge whose Click is exposed as ButtonClick; each
 * resize refits the button to the box's height and sends a native message that carries the button
 * width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components {
  public partial class ButtonTextBox : TextBox {
    [Browsable(true), Category("Action"), Description("Возникает при нажатии на внутреннюю кнопку")]
    public event EventHandler ButtonClick {
      add { this._button.Click += value; }
      remove { this._button.Click -= value; }
    }
    public Button Button { get { return this._button; } }
    public ButtonTextBox() {
      InitializeComponent();
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.Controls.Add(this._button);
    }
    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      // Two pixels taller than the client area and placed one pixel above it, so a client height
      // of 20 gives a 22-pixel button at y = -1.
      this._button.Size = new Size(this._button.Width, this.ClientSize.Height + 2);
      this._button.Location = new Point(this.ClientSize.Width - this._button.Width, -1);
      // The width goes in the high word of the last argument: a 35-pixel button gives 35 << 16 =
      // 2293760.
      SafeNativeMethods.SendMessage(this.Handle, 0xD3, new IntPtr(2), (IntPtr)(this._button.Width << 16));
    }
  }
  internal class SafeNativeMethods {
    [DllImport("user32.dll")]
    internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
  }
}
