namespace LorraLin.Fix
{
    /// <summary>
    /// DeleteReason (285) of a market data entry. FIX uses 0 (Cancellation), so Undefined is 255.
    /// </summary>
    public enum DeleteReason : byte
    {
        Undefined = 255,
    }
}
