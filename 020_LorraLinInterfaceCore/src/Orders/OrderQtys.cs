/*
 * Carries an order's remaining quantity, computed once from local totals and once from server
 * totals.
 */
namespace LorraLin.Interface.Core.Orders
{
    public class OrderQtys
    {
        public long RemainingQtyUsingLocalTotalQtys;
        public long RemainingQtyUsingServerTotalQtys;
    }
}
