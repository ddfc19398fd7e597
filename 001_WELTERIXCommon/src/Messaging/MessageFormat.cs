namespace WELTERIX.Common.Messaging
{
    /// <summary>
    /// Body format of a queue's messages; ManagedMessageQueue.GetFormatter picks the formatter.
    /// </summary>
    public enum MessageFormat
    {
        ActiveX,
        Binary,
        Xml
    }
}
