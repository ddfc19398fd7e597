namespace LorraLin.Fix
{
    /// <summary>
    /// Product (460). FIX numbers products from 1, so Undefined is 0.
    /// </summary>
    public enum Product : byte
    {
        Undefined = 0,
    }
}
