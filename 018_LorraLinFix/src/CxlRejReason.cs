namespace LorraLin.Fix
{
    /// <summary>
    /// CxlRejReason (102), the FIX codes, numbered as IxnoZa.Structures.CxlRejReason. FIX uses 0
    /// (TooLate), so Undefined is -1.
    /// </summary>
    public enum CxlRejReason : int
    {
        Undefined = -1,
        UnknownOrder = 1,
    }
}
