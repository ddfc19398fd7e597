using System;
using LorraLin.Common.Utils;

namespace welterix.Common.UI.Graph
{
	/// <summary>
	/// Base of the point series: raises ItemUpdated and finds the index range inside an x scale.
	/// </summary>
	public abstract class BasicPoint2dSeries : IPoint2dSeries
	{
		public event Deleg<IPoint2dSeries, int> ItemUpdated;

		public abstract Point2d First { get; }
		public abstract Point2d Last { get; }
		public abstract int Count { get; }
		public abstract bool Empty { get; }

		public virtual Point2d this[int index]
		{
			get { throw new NotImplementedException("BasicTimeSeries[int].get is not implemented"); }
			set { throw new NotImplementedException("BasicTimeSeries[int].set is not implemented"); }
		}

		public abstract double this[double x] { get; set; }

		public virtual void RemoveAt(int index)
		{
			throw new NotImplementedException("BasicTimeSeries.RemoveAt is not implemented");
		}

		/// <summary>
		/// Indexes of the first and last points with SrcMin &lt;= X &lt;= SrcMax, or -1 and -1 when none.
		/// </summary>
		public void GetIndexRange(IScale xScale, out int minIndex, out int maxIndex)
		{
			minIndex = GetLowerBoundIndex(xScale.SrcMin);
			maxIndex = -1;
			if (minIndex == -1 || this[minIndex].X > xScale.SrcMax)
			{
				minIndex = -1;
				return;
			}
			int greater = GetFirstGreater(xScale.SrcMax);
			maxIndex = greater == -1 ? Count - 1 : greater - 1;
		}

		public abstract void GetMinMaxY(IScale scaleX, out double minY, out double maxY);
		public abstract int GetLowerBoundIndex(double time);
		public abstract int GetFirstGreater(double time);
		public abstract void Lock();
		public abstract void Unlock();

		protected void SendItemUpdated(int index)
		{
			Deleg<IPoint2dSeries, int> handler = ItemUpdated;
			if (handler != null) handler(this, index);
		}
	}
}
