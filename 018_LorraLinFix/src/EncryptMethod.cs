namespace LorraLin.Fix
{
    /// <summary>
    /// EncryptMethod (98) of a Logon. Undefined is 255.
    /// </summary>
    public enum EncryptMethod : byte
    {
        NoneOrOther = 0,
        Undefined = 255,
    }
}
