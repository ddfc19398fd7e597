namespace LorraLin.Fix
{
    /// <summary>
    /// OrderCancelReplaceRequest (35=G).
    /// </summary>
    public interface IOrderCancelReplaceRequest : IOrder2, IOrderCancelOrReplaceRequest
    {
    }
}
