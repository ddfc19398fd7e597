using System;
using System.Collections.Generic;

namespace welterix.Common.UI.Graph
{
	/// <summary>
	/// One area of a Graph holding drawers; its y range is the union of theirs.
	/// </summary>
	public class GraphArea
	{
		private List<IDrawer> _drawers = new List<IDrawer>();

		public Graph Graph { get; set; }

		public IList<IDrawer> Drawers
		{
			get { return _drawers; }
		}

		public void GetMinMaxY(IScale scaleX, out double minY, out double maxY)
		{
			minY = Double.MaxValue;
			maxY = Double.MinValue;
			foreach (IDrawer drawer in _drawers)
			{
				double m, M;
				drawer.GetMinMaxY(scaleX, out m, out M);
				minY = Math.Min(minY, m);
				maxY = Math.Max(maxY, M);
			}
		}
	}
}
