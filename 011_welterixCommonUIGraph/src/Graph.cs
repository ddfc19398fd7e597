using System.Drawing;
using System.Windows.Forms;

namespace welterix.Common.UI.Graph
{
	/// <summary>
	/// The graph control: its x scale and the pen, font and brush the scale drawers use.
	/// </summary>
	public class Graph : Control
	{
		private Pen _borderPen = new Pen(Color.Gray);
		private Font _scaleFont = new Font("Arial", 10F);
		private Brush _scaleBrush = new SolidBrush(Color.Black);

		public IScale XScale { get; set; }

		public Pen BorderPen
		{
			get { return _borderPen; }
			set { _borderPen = value; }
		}

		public Font ScaleFont
		{
			get { return _scaleFont; }
			set { _scaleFont = value; }
		}

		public Brush ScaleBrush
		{
			get { return _scaleBrush; }
			set { _scaleBrush = value; }
		}
	}
}
