namespace LorraLin.Fix
{
    /// <summary>
    /// Indicates whether an option is a put or a call
    /// </summary>
    public enum PutOrCall : byte
    {
        /// <summary>
        /// 255 is Undefined because Put uses 0.
        /// </summary>
        Undefined = 255,
        Put = 0,
        Call = 1,
    }
}
