/*
 * Contract for painting a graph's X-axis labels into a given rectangle.
 */
using System.Drawing;

namespace welterix.Common.UI.Graph
{
    public interface IXScaleDrawer
	{
		Graph Graph { set; }
		void Draw(Graphics g, Rectangle drawArea);
		int Height { get; set; }
	}
}
