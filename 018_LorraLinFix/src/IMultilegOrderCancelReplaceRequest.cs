namespace LorraLin.Fix
{
    /// <summary>
    /// MultilegOrderCancelReplaceRequest (35=AC).
    /// </summary>
    public interface IMultilegOrderCancelReplaceRequest : IMultilegOrder, IOrder2, IOrderCancelOrReplaceRequest
    {
    }
}
