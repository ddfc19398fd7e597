/*
 * Presents several child series as one by joining them in list order. A union index walks the
 * children and subtracts each child's count, and a search returns the first child's hit, offset by
 * the counts of the children before it. Y range, count, emptiness, First and Last are combined
 * across the children. Each child's ItemUpdated is raised again with its index translated into
 * union terms. Both indexer setters throw, so the union is read-only.
 */
using System;
using System.Collections.Generic;

namespace welterix.Common.UI.Graph
{
	/// <summary>
	/// Union of a list of PointTimeSeries as if it was a single PointTimeSeries
	/// </summary>
    public class UnionPoint2dSeries : BasicPoint2dSeries
	{
		private List<IPoint2dSeries> _series = new List<IPoint2dSeries>();

        public UnionPoint2dSeries(params IPoint2dSeries[] series) 
		{
			_series.AddRange(series);
			foreach (IPoint2dSeries series1 in series)
			{
				series1.ItemUpdated += OnChildItemUpdated;
			}
		}

		public override Point2d this[int index]
		{
			get
			{
				// Example: for children with 3 and 4 points, index 5 skips the first child and
				// reads element 2 of the second.
				int ind = index;
				for (int s = 0; s < _series.Count; ++s)
				{
					if (ind < _series[s].Count) return _series[s][ind];
					ind -= _series[s].Count;
				}
				throw new IndexOutOfRangeException("Element [" + index + "] not found on the " + _series.Count + " series");
			}
			set
			{
				throw new NotImplementedException("BasicTimeSeries[int].set is not implemented");
			}
		}

		public override double this[double time]
		{
			get
			{
				for (int s = 0; s < _series.Count; ++s)
				{
					// Returns from the first non-empty child whose X range covers time, so where
					// children overlap, the earlier child answers; if no child matches, it throws.
					if (!_series[s].Empty && time >= _series[s].First.X && time <= _series[s].Last.X) return _series[s][time];
				}
				throw new IndexOutOfRangeException("Element [" + time + "] not found on the " + _series.Count + " series");
			}
			set
			{
				throw new NotImplementedException("BasicTimeSeries[double].set is not implemented");
			}
		}

		public override void Lock()
		{
            // Locks the children in list order; Unlock releases them in the same order.
            for (int i = 0; i < _series.Count; i++) _series[i].Lock();

		}

		public override void Unlock()
		{
            for (int i = 0; i < _series.Count; i++) _series[i].Unlock();
		}

		public IList<IPoint2dSeries> Children {
			get {
				return _series;
			}
		}


        public override int GetLowerBoundIndex(double time)
        {
            int index = 0;
            for (int i = 0; i < _series.Count; i++)
            {
                int j = _series[i].GetLowerBoundIndex(time);
                // A child that finds nothing adds its whole count to the offset; the result is -1
                // only when no child finds a match.
                if (j != -1) return index + j;
                index += _series[i].Count;
            }
            return -1;
        }

        public override int GetFirstGreater(double time)
        {
            int index = 0;
            for (int i = 0; i < _series.Count; i++)
            {
                int j = _series[i].GetFirstGreater(time);
                if (j != -1) return index + j;
                index += _series[i].Count;
            }
            return -1;
        }


		public override void GetMinMaxY(IScale xScale, out double minY, out double maxY)
		{
			minY = Double.MaxValue;
			maxY = Double.MinValue;
            for (int s = 0; s < _series.Count; ++s)
            {
                double m, M;
                // A Point2dSeries child with no points in range reports MaxValue and MinValue,
                // which leave the combined result unchanged.
                _series[s].GetMinMaxY(xScale, out m, out M);
                minY = Math.Min(minY, m);
                maxY = Math.Max(maxY, M);
            }
		}


		public override Point2d First
		{
			get
			{
                for (int i = 0; i < _series.Count; ++i)
                    if (!_series[i].Empty) return _series[i].First;
				return Point2d.MinValue;
			}
		}

		public override Point2d Last
		{
			get
			{
                for (int i = _series.Count - 1; i >= 0; --i)
                    if (!_series[i].Empty) return _series[i].Last;
				return Point2d.MaxValue;
			}
		}

		public override int Count
		{
			get
			{
				int c = 0;
                for (int s = 0; s < _series.Count; ++s) c += _series[s].Count;
				return c;
			}
		}

		public override bool Empty
		{
			get
			{
                for (int i = 0; i < _series.Count; ++i) 
                    if (!_series[i].Empty) return false;
				return true;
			}
		}

		protected void OnChildItemUpdated(IPoint2dSeries sender, int index)
		{
			int totalIndex = 0;
			// Example: an update at index 1 of the second child, after a first child of 3 points,
			// is raised as index 4. If the sender is not in the list, the offset includes every
			// child's count.
			for (int i = 0; i < _series.Count; i++)
			{
				if (sender == _series[i])
				{
					break;
				}
				totalIndex += _series[i].Count;
			}
			SendItemUpdated(totalIndex + index);
		}
	}
}
