namespace LorraLin.Fix
{
    /// <summary>
    /// Type of a network status response
    /// </summary>
    public enum NetworkStatusResponseType : int
    {
        /// <summary>
        /// 0 is Undefined; the protocol codes start at 1.
        /// </summary>
        Undefined = 0,
        Full = 1,
        IncrementalUpdate = 2,
    }
}
