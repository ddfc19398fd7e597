namespace WELTERIX.Common.Remoting
{
    public delegate bool MessageReceivedEventHandler(RemoteMessage message);

    /// <summary>
    /// State of a RemoteServer. Off is the first value, so a new server starts Off.
    /// </summary>
    public enum RemoteServerStatus
    {
        Off,
        Starting,
        On,
        Stopping,
        StartError
    }
}
