using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IReject
        : IMessage, IRejectMessage
    {
        /// <summary>
        /// Tag which caused the reject
        /// </summary>
        [XmlIgnore]
        FieldTag RefTagID { get; set; }

        /// <summary>
        /// Code to identify reason for a session-level Reject message.
        /// </summary>
        [XmlIgnore]
        SessionRejectReason SessionRejectReason { get; set; }

        /// <summary>
        /// Free text explaining the session-level reject.
        /// </summary>
        [XmlIgnore]
        string Text { get; set; }
    }
}
