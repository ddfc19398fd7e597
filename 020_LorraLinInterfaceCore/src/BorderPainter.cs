using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Paints a border of the given colour and width inside a control's edges (on its Paint
	/// event). The control may be changed; the old one stops being painted.
	/// </summary>
	internal class BorderPainter
	{
		private Control _control;
		private Color _color = Color.Gray;
		private int _width = 1;

		public BorderPainter()
		{
		}

		public BorderPainter(Control control)
		{
			Control = control;
		}

		public Control Control
		{
			get { return _control; }
			set
			{
				if (_control == value)
					return;
				if (_control != null)
				{
					_control.Paint -= OnPaint;
					_control.Invalidate();
				}
				_control = value;
				if (_control != null)
				{
					_control.Paint += OnPaint;
					_control.Invalidate();
				}
			}
		}

		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				if (_control != null)
					_control.Invalidate();
			}
		}

		public int Width
		{
			get { return _width; }
			set
			{
				_width = value;
				if (_control != null)
					_control.Invalidate();
			}
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			var c = (Control)sender;
			using (var pen = new Pen(_color, _width))
			{
				pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
				e.Graphics.DrawRectangle(pen, 0, 0, c.ClientSize.Width - 1, c.ClientSize.Height - 1);
			}
		}
	}
}
