using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Reference to the message that is being rejected.
    /// </summary>
    public interface IRejectMessage
    {
        /// <summary>
        /// MsgSeqNum of the rejected message
        /// </summary>
        [XmlIgnore]
        int RefSeqNum { get; set; }

        /// <summary>
        /// MsgType of the rejected message
        /// </summary>
        [XmlIgnore]
        MsgType RefMsgType { get; set; }
    }
}
