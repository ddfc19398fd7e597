namespace LorraLin.Fix
{
    /// <summary>
    /// What new orders, cancels and replaces have in common: the order itself.
    /// </summary>
    public interface IOrderNewOrCancelOrReplaceRequest : IOrder
    {
    }
}
