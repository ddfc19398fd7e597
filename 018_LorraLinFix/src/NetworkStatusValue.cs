namespace LorraLin.Fix
{
    /// <summary>
    /// Connection status of a referenced counterparty
    /// </summary>
    public enum NetworkStatusValue : int
    {
        /// <summary>
        /// 0 is Undefined; the protocol codes start at 1.
        /// </summary>
        Undefined = 0,
        Connected = 1,
        NotConnectedDownExpectedUp = 2,
        NotConnectedDownExpectedDown = 3,
        InProcess = 4,
    }
}
