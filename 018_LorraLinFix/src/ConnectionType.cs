namespace LorraLin.Fix
{
    /// <summary>
    /// Which side of a FIX session this end is: the initiator sends the first Logon, the acceptor
    /// answers it.
    /// </summary>
    public enum ConnectionType
    {
        Initiator,
        Acceptor,
    }
}
