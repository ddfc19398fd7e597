namespace welterix.Common.UI.Graph
{
	/// <summary>
	/// One x/y point of a series; MinValue and MaxValue stand for the First and Last of an empty series.
	/// </summary>
	public struct Point2d
	{
		public static readonly Point2d MinValue = new Point2d(double.MinValue, double.MinValue);
		public static readonly Point2d MaxValue = new Point2d(double.MaxValue, double.MaxValue);

		public double X;
		public double Y;

		public Point2d(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
