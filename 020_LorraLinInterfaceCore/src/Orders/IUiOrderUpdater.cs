/*
 * Receives an order update and returns whether it was handled.
 */
namespace LorraLin.Interface.Core.Orders
{
    interface IUiOrderUpdater
    {
        bool OnUpdate(IUiOrder order);
    }
}
