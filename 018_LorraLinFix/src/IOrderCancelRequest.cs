namespace LorraLin.Fix
{
    /// <summary>
    /// OrderCancelRequest (35=F).
    /// </summary>
    public interface IOrderCancelRequest : IOrderCancelOrReplaceRequest
    {
    }
}
