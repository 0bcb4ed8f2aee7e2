using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components
{
	public class SimpleProgressBar : UserControl
	{
		private IContainer components;
		private int _minValue = 0;
		private int _maxValue = 100;
		private int _value = 0;
		private Color _progressColor = Color.Green;
		private string _text = string.Empty;

		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Minimum progress value")]
		[Category("Behavior")]
		public int Minimum
		{
			get
			{
				return _minValue;
			}
			set
			{
				if (value < this.Maximum)
				{
					_minValue = value;
					if (this.Value < _minValue) this.Value = _minValue;
					else
						this.Refresh();
				}
			}
		}
		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Maximum progress value")]
		[Category("Behavior")]
		public int Maximum
		{
			get
			{
				return _maxValue;
			}
			set
			{
				if (value > this.Minimum)
				{
					_maxValue = value;
					if (this.Value > _maxValue) this.Value = _maxValue;
					else
						this.Refresh();
				}
			}
		}
		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Current progress value")]
		[Category("Behavior")]
		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (value >= this.Minimum && value <= this.Maximum)
				{
					_value = value;
					this.Refresh();
				}
			}
		}
		[Browsable(true)]
		[DefaultValue(typeof(Color), "0x00FF00")]
		[Description("Color of progress line")]
		[Category("Appearance")]
		public Color ProgressColor
		{
			get
			{
				return _progressColor;
			}
			set
			{
				_progressColor = value;
				this.Refresh();
			}
		}
		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Text that will be displayed on top of progress line area")]
		[Category("Appearance")]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				this.Refresh();
			}
		}

		public SimpleProgressBar()
		{
			InitializeComponent();

			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (var br1 = new SolidBrush(Color.FromKnownColor(KnownColor.Control)))
			{
				e.Graphics.FillRectangle(br1, this.ClientRectangle);
			}

			var rect = new Rectangle(this.ClientRectangle.X + 1, this.ClientRectangle.Y + 1, ((this.ClientRectangle.Width - 2) * (Value - Minimum) / (Maximum - Minimum)),
				this.ClientRectangle.Height - 2);
			using (var br2 = new SolidBrush(ProgressColor))
			{
				e.Graphics.FillRectangle(br2, rect);
			}

			var size = e.Graphics.MeasureString(Text, Font);
			using (var br2 = new SolidBrush(ForeColor))
			{
				var left = this.ClientRectangle.Width / 2 - size.Width / 2;
				var top = this.ClientRectangle.Height / 2 - size.Height / 2;
				e.Graphics.DrawString(Text, Font, br2, left, top);
			}
		}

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
			this.SuspendLayout();
			// 
			// SimpleProgressBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "SimpleProgressBar";
			this.Size = new System.Drawing.Size(249, 17);
			this.ResumeLayout(false);

		}
	}
}
