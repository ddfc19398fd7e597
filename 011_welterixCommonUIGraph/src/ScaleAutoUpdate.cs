/*
 * Fits a Y scale to a graph area's data within the visible X range. It widens a range flatter than
 * MinimumHeight and pads both ends by MarginPercentage. GraphArea and Scale must be set before
 * Update is called.
 */
namespace welterix.Common.UI.Graph
{
	public class ScaleAutoUpdate
	{
		private GraphArea _area;
		private LinearScale _scale;
		private double _marginPercentage = 0.05;
		private double _minimumHeight = 0.5;

		public ScaleAutoUpdate()
		{

		}

		public double MarginPercentage
		{
			get { return _marginPercentage; }
			set { _marginPercentage = value; }
		}
		public GraphArea GraphArea
		{
			get { return _area; }
			set { _area = value; }
		}

		public LinearScale Scale
		{
			get { return _scale; }
			set { _scale = value; }
		}

		public double MinimumHeight
		{
			get { return _minimumHeight; }
			set { _minimumHeight = value; }
		}

		public void Update()
		{
			double minY, maxY;

			_area.GetMinMaxY(_area.Graph.XScale, out minY, out maxY);

			// Example: data from 1.0 to 1.2 with height 0.5 centres on 1.1, giving 0.85..1.35; a
			// 5% margin of 0.025 then gives 0.825..1.375.
			if (minY > maxY - _minimumHeight)
			{
				double m = (maxY + minY) * 0.5;
				minY = m - _minimumHeight * 0.5;
				maxY = m + _minimumHeight * 0.5;
			}

			double margin = (maxY - minY) * _marginPercentage;
			_scale.SrcMin = minY - margin;
			_scale.SrcMax = maxY + margin;
		}
	}
}
