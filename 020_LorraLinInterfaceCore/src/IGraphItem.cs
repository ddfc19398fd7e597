/*
 * Describes something that can be added to or removed from a GraphManager. It reports its
 * available x range for a given scale and reacts when the x range changes. AddToGraph takes the
 * color by reference, so an implementation can read and replace the color the caller passes on.
 */
using welterix.Common.UI.Graph;
using System.Drawing;

namespace LorraLin.Interface.Core
{
    internal interface IGraphItem
    {
        string Name { get; }
        string ShortName { get; }
        bool AddToGraph(GraphManager manager, ref Color color);
        void RemoveFromGraph(GraphManager manager);
        void XRangeUpdated(GraphManager manager);
        void GetAvailableXRange(IScale scale, out double minX, out double maxX);
        bool RequiresRate { get; }
        double Rate { set; }
    }

}
