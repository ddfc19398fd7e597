using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Draws a one-pixel border of Color around a control, on each of its paints.
    /// </summary>
    internal class BorderPainter
    {
        private readonly Control _control;
        private Color _color = SystemColors.ControlDark;

        public BorderPainter(Control control)
        {
            _control = control;
            _control.Paint += OnPaint;
            _control.Resize += (s, e) => _control.Invalidate();
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                _control.Invalidate();
            }
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(_color))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, _control.Width - 1, _control.Height - 1);
            }
        }
    }
}
