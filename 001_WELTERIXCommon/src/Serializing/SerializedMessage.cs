using System;

namespace WELTERIX.Common.Serializing
{
    /// <summary>
    /// Base of the messages a SerializedServer exchanges with its clients; each message type
    /// derives from it and is sent whole through the connection's formatter.
    /// </summary>
    [Serializable]
    public class SerializedMessage
    {
    }
}
