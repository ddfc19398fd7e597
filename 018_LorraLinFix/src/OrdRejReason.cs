namespace LorraLin.Fix
{
    /// <summary>
    /// OrdRejReason (103). FIX uses 0 (BrokerOption), so Undefined is -1.
    /// </summary>
    public enum OrdRejReason : int
    {
        Undefined = -1,
    }
}
