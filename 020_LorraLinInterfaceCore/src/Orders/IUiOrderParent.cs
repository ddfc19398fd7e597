/*
 * An order parent that holds child orders and accepts new ones.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Orders
{
    public interface IUiOrderParent
    {
        ICollection<IUiOrder> ChildOrders { get; }

        void AddChildOrder(IUiOrder order);
    }
}
