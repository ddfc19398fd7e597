using IxnoZa.Structures;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Transform a Spread (expressed in a VirtualOrder) in two legs.
    /// Buy Option and Sell Option/Stock or
    /// sell Option and Buy Option/Stock
    /// </summary>
    internal class TwoLegSpreadVirtualOrderStrategy : SpreadStrategy
    {
        /// <summary>
        /// Built without a context, so _context stays null.
        /// </summary>
        public TwoLegSpreadVirtualOrderStrategy(VirtualOrder vo) : base (vo)                
        {
        }
        /// <summary>
        /// Leg 0 sells and leg 1 buys, swapped when the order is inverted on the interface. Other
        /// indexes use the order's per-leg sides.
        /// </summary>
        public override Side GetSide(int i)
        {
            if (!VirtualOrder.InvertOnInterface)
            {
                //gets the proper order from both (an option spread is built in the reverse order of the actual orders)
                switch (i)
                {
                    case 0:
                        return Side.SELL;
                    case 1:
                        return Side.BUY;
                }
            }
            else
            {
                //gets the proper order from both (an option spread is built in the reverse order of the actual orders)
                switch (i)
                {
                    case 0:
                        return Side.BUY;
                    case 1:
                        return Side.SELL;
                }
            }
            return base.GetSide(i);
        }
    }
}
