namespace LorraLin.Fix
{
    /// <summary>
    /// CxlRejResponseTo (434): which request an OrderCancelReject answers. FIX has no 0, so
    /// Undefined is 0.
    /// </summary>
    public enum CxlRejResponseTo : int
    {
        Undefined = 0,
        OrderCancelRequest = 1,
        OrderCancelReplaceRequest = 2,
    }
}
