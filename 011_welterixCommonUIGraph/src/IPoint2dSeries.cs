using LorraLin.Common.Utils;

namespace welterix.Common.UI.Graph
{
    /// <summary>
    /// A series of x/y points ordered by X, with an event raised after a point is added.
    /// </summary>
    public interface IPoint2dSeries
    {
        /// <summary>
        /// The int argument is the index at which the point now sits.
        /// </summary>
        event Deleg<IPoint2dSeries, int> ItemUpdated;

        Point2d First { get; }

        Point2d Last { get; }

        int Count { get; }

        bool Empty { get; }

        Point2d this[int index] { get; set; }

        double this[double x] { get; }

        void RemoveAt(int index);

        void GetIndexRange(IScale xScale, out int minIndex, out int maxIndex);

        void GetMinMaxY(IScale scaleX, out double minY, out double maxY);

        // lower bound, means time is found x >= time, not x > time
        int GetLowerBoundIndex(double time);

        // greater means x > time, result may be negative!!
        int GetFirstGreater(double time);

        /// <summary>
        /// Callers pair Lock with Unlock to hold the series steady across several reads.
        /// </summary>
        void Lock();

        void Unlock();
    }
}
