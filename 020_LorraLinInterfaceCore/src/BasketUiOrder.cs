/*
 * Wraps a core order as a group UI order whose Category always reports Basket. Everything else,
 * including how the wrapped order is held, comes from GroupUiOrder.
 */
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.ClientServer;
using LorraLin.Interface.Core.Orders;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// A UiOrder for basket-group orders.
    /// </summary>
    class BasketUiOrder : GroupUiOrder
    {
        public BasketUiOrder(IOrder order) : base(order) { }

        public override UiOrderCategory Category
        {
            get { return UiOrderCategory.Basket; }
        }
    }
}
