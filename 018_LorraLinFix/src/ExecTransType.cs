namespace LorraLin.Fix
{
    /// <summary>
    /// ExecTransType (20), stored as a coded int. Undefined is 255.
    /// </summary>
    public enum ExecTransType : byte
    {
        New = 0,
        Cancel = 1,
        Correct = 2,
        Status = 3,
        Undefined = 255,

        Unknown = Undefined,
    }
}
