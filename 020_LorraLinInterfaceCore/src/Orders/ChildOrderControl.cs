/*
 * Cancels child orders through the broker: orders of any other category are logged as errors and
 * dropped from the list, and each remaining order gets one broker cancel request.
 */
using System.Collections.Generic;
using System.Linq;
using LorraLin.Broker;
using LorraLin.InterfaceServer.Core;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
    internal class ChildOrderControl : OrderControlBase
    {
        public ChildOrderControl( IRegistry context )
            : base( context )
        {
        }

        public void Cancel( ICollection<IUiOrder> orders )
        {
            foreach (IUiOrder order in orders)
            {
                if (order.Category != UiOrderCategory.ChildOrder)
                {
                    Log.Error( "Order is not a ChildOrder and can't be cancelled by this method: {0}", order );
                    // Assigning a new list to the parameter does not change the loop already
                    // running, which goes on over the original collection.
                    orders = orders.Where( o2 => o2.Category == UiOrderCategory.ChildOrder ).ToList();
                }
            }

            if (orders.Count == 0)
            {
                return;
            }

            IBroker broker = _context.Get<IBroker>();
            foreach (IUiOrder order in orders)
            {
                broker.CancelOrder( order.BrokerOrder );
            }
        }
    }
}
