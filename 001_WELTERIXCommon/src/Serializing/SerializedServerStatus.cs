namespace WELTERIX.Common.Serializing
{
    /// <summary>
    /// State of a SerializedServer. Off is the first value, so a new server starts Off.
    /// </summary>
    public enum SerializedServerStatus
    {
        Off,
        Starting,
        On,
        Stopping,
        StartError,
        Error
    }
}
