using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorvaFen.Core.Interfaces;

namespace DorvaFen.Core.Forms.Components
{
	public class OverlayPanel : Panel, IOverlay
	{
		private const int WS_EX_TRANSPARENT = 32;

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle = cp.ExStyle | WS_EX_TRANSPARENT;
				return cp;
			}
		}

		private IContainer components;
		private int _opacity = 50;
		[Browsable(true)]
		[Category("Behavior")]
		[DefaultValue(50)]
		public int Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				if (value < 0 || value > 100) throw new ArgumentException("value must be between 0 and 100");
				_opacity = value;
			}
		}

		private List<Tuple<int, Color, Rectangle>> _rectangles = new List<Tuple<int, Color, Rectangle>>();
		private List<Tuple<int, Color, Rectangle>> _filledRectangles = new List<Tuple<int, Color, Rectangle>>();
		/// <summary>
		/// Rectangle property is to store dimensions of the device screen in scenarios like remote connection, since remote connection to gotomypc has no way of querying 
		/// the original remote screen resolution in order to do scaling, we have to simplify scaling by doing this hack of save the remote screen dimensions and draw the rectangles accordingly.
		/// </summary>
		public Rectangle ScalingRectangle { get; set; } = Rectangle.Empty;

		public OverlayPanel()
		{
			InitializeComponent();
			this.DoubleBuffered = true;
		}

		public OverlayPanel(IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);

			InitializeComponent();
		}

		internal void Repaint()
		{
			if (this.Enabled)
			{
				using (var graph = Graphics.FromHwnd(this.Handle))
				{
					var alpha = (_opacity * 255) / 100;
					var scalingWidthRatio = (!ScalingRectangle.IsEmpty) ? ((float)ScalingRectangle.Width / (float)this.ClientRectangle.Width) : 1;
					var scalingHeightRatio = (!ScalingRectangle.IsEmpty) ? ((float)ScalingRectangle.Height / (float)this.ClientRectangle.Height) : 1;

					lock (_rectangles)
					{
						foreach (var item in _rectangles)
						{
							using (var p = new Pen(Color.FromArgb(alpha, item.Item2), 3))
							{
								var rect = new Rectangle((int)((float)item.Item3.X / scalingWidthRatio), (int)((float)item.Item3.Y / scalingHeightRatio),
									(int)((float)item.Item3.Width / scalingWidthRatio), (int)((float)item.Item3.Height / scalingHeightRatio));
								graph.DrawRectangle(p, rect);
							}
						}
					}
					lock (_filledRectangles)
					{
						foreach (var item in _filledRectangles)
						{
							using (var p = new SolidBrush((Color.FromArgb(alpha, item.Item2))))
							{
								var rect = new Rectangle((int)((float)item.Item3.X / scalingWidthRatio), (int)((float)item.Item3.Y / scalingHeightRatio),
									(int)((float)item.Item3.Width / scalingWidthRatio),
									(int)((float)item.Item3.Height / scalingHeightRatio));
								graph.FillRectangle(p, rect);
							}
						}
					}
				}
			}
		}

		public int AddRect(Color color, Rectangle rect)
		{
			int i = 1;
			lock (_rectangles)
			{
				while (_rectangles.Find(x => x.Item1 == i) != null)
					i++;
				_rectangles.Add(new Tuple<int, Color, Rectangle>(i, color, rect));
			}
			this.Refresh();
			return i;
		}

		public void RemoveRect(int rectId)
		{
			lock (_rectangles)
			{
				var rect = _rectangles.Find(x => x.Item1 == rectId);
				if (rect != null)
					_rectangles.Remove(rect);
			}
			this.Refresh();
		}

		public int AddFilledRect(Color color, Rectangle rect)
		{
			int i = 1;
			lock (_filledRectangles)
			{
				while (_filledRectangles.Find(x => x.Item1 == i) != null)
					i++;
				_filledRectangles.Add(new Tuple<int, Color, Rectangle>(i, color, rect));
			}
			this.Refresh();
			return i;
		}

		public void RemoveFilledRect(int rectId)
		{
			lock (_filledRectangles)
			{
				var rect = _filledRectangles.Find(x => x.Item1 == rectId);
				if (rect != null)
					_filledRectangles.Remove(rect);
			}
			this.Refresh();
		}

		#region IOverlay Interface Implementation
		public int AddOverlayText(Font f, Brush br, Point pt, string text)
		{
			throw new NotSupportedException();
		}

		public void RemoveOverlayText(int textId)
		{
			throw new NotSupportedException();
		}
		#endregion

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
			// OverlayPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.ResumeLayout(false);

		}
	}
}
