namespace LorraLin.Fix
{
    /// <summary>
    /// A request that refers to an order already at the counterparty, by its OrderID.
    /// </summary>
    public interface IOrderReplaceRequest : IOrderNewOrCancelOrReplaceRequest, IOrderIDContainer
    {
    }
}
