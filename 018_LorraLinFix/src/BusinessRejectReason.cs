namespace LorraLin.Fix
{
    /// <summary>
    /// BusinessRejectReason (380). FIX uses 0 (Other), so Undefined is -1.
    /// </summary>
    public enum BusinessRejectReason : short
    {
        Undefined = -1,
        UnsupportedMessageType = 3,
    }
}
