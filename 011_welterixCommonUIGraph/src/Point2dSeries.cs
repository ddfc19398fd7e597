/*
 * Keeps points in a list sorted by X and raises ItemUpdated with the new point's index after the
 * lock is released. Most members lock the list itself, the same monitor that Lock and Unlock take,
 * so a caller can hold it across several calls. Lookups use binary searches on X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common.Utils;

namespace welterix.Common.UI.Graph
{
	public class Point2dSeries : BasicPoint2dSeries
	{
		private List<Point2d> _data; 

		public Point2dSeries()
		{
			_data = new List<Point2d>();
		}

		public static int NotFoundIndex
		{
			get
			{
				return -1;
			}
		}

		public override Point2d First
		{
			get
			{
				lock (_data)
				{
					// An empty series reports Point2d.MinValue as its first point and
					// Point2d.MaxValue as its last.
					if (_data.Count == 0) return Point2d.MinValue;
					return _data.ElementAt(0);
				}
			}
		}

		public override Point2d Last
		{
			get
			{
				lock (_data)
				{
					if (_data.Count == 0) return Point2d.MaxValue;
					return _data.ElementAt(_data.Count - 1);
				}
			}
		}

		public override int Count
		{
			get
			{
				return _data.Count;
			}
		}

		public override bool Empty
		{
			get
			{
				return _data.Count == 0;
			}
		}

		public override Point2d this[int index]
		{
			get
			{
				return _data.ElementAt(index);
			}
		}
		public override double this[double x]
		{
			get
			{
				lock (_data)
				{
					// Returns the Y of the first point whose X is at or after x, not an
					// interpolated value. It returns Double.MinValue when the search reports
					// NotFoundIndex.
					int i = GetLowerBoundIndex(x);
					if (i != NotFoundIndex) return _data.ElementAt(i).Y;
					return Double.MinValue;
				}
			}
			set
			{
				int i;
				lock (_data)
				{
                // Inserting before the first greater X puts the new point after any points with an
                // equal X; an index out of range appends instead.
                i = GetFirstGreater(x);
				Point2d p = new Point2d(x, value);
				if (i >= 0 && i < _data.Count)
				{
					_data.Insert(i, p);
				}
				else
				{
					_data.Add(p);
					i = _data.Count - 1;
				}
				}
				SendItemUpdated(i);
			}
		}

		public override void Lock()
		{
			// Must be paired with Unlock on the same thread, because Monitor.Exit requires the
			// thread that owns the monitor.
			System.Threading.Monitor.Enter(_data);
		}


		public override void Unlock()
		{
			System.Threading.Monitor.Exit(_data);
		}

		public override void RemoveAt(int index)
		{
			lock (_data)
			{
				_data.RemoveAt(index);
			}
		}

		public void AddPoint(double x, double y)
		{
			int index;
			lock (_data)
			{
				// Fast path: an X not below the last point's X is appended, so input that arrives
				// in order needs no search.
				if (_data.Count == 0 || _data.Last().X <= x)
				{
					_data.Add(new Point2d(x, y));
					index = _data.Count - 1;
				}
				else
				{
					index = BinarySearch.FindFirstGreater(_data, x, p => p.X);
					_data.Insert(index, new Point2d(x, y));
				}
			}
            SendItemUpdated(index);
		}

        public void AddPoint(Point2d point)
        {
            AddPoint(point.X, point.Y);
        }

		public override void GetMinMaxY(IScale xScale, out double minY, out double maxY)
		{
			lock (_data)
			{
				minY = Double.MaxValue;
				maxY = Double.MinValue;
				// With no data, or no points in range, the outputs stay at MaxValue and MinValue,
				// so minY exceeds maxY.
				if (_data.Count == 0) return;
				int minX, maxX;
				GetIndexRange(xScale, out minX, out maxX);
				if (minX == -1) return;
				for (int i = minX; i <= maxX; i++)
				{
					minY = Math.Min(minY, this[i].Y);
					maxY = Math.Max(maxY, this[i].Y);
				}
			}
		}

		public override int GetLowerBoundIndex(double time)
		{
			lock (_data)
			{
				return BinarySearch.FindFirstEqualOrGreater(
					_data, time, d => d.X);
			}
		}

		public override int GetFirstGreater(double time)
		{
			lock (_data)
			{
				return BinarySearch.FindFirstGreater(
					_data, time, 0, _data.Count, d => d.X);
			}
		}


		public void Clear()
		{
			lock (_data)
			{
				_data.Clear();
			}
		}


		public class InvalidUpdateException : ApplicationException
		{
			public InvalidUpdateException()
				: base()
			{
			}
		}
	}
}
