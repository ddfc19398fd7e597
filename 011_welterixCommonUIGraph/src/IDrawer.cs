/*
 * Contract for painting data into a screen rectangle through X and Y scales and for reporting the
 * data's extents.
 */
using System.Drawing;

namespace welterix.Common.UI.Graph
{
    public interface IDrawer
	{
		object UserData { get; set; }
		bool EmptyData { get; }
		void Draw(Graphics g, Rectangle screenArea, IScale xScale, IScale yScale);
		void GetMinMaxY(IScale scaleX, out double minY, out double maxY);
		double GetMinTime(IScale scaleX);
		double GetMaxTime(IScale scaleX);
		GraphArea Area { get; set; }
	}
}
