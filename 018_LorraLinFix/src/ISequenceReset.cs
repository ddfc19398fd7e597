using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Message Type = 4 (SequenceReset)
    /// <field name="GapFillFlag" number="123" required="N"/>
    /// <field name="NewSeqNo" number="36" required="Y"/>
    /// </summary>
    public interface ISequenceReset
        : IMessage
    {
        /// <summary>
        /// Indicates that the message replaces administrative messages which were
        /// processed on the sender's side and no other action is required.
        /// Normally, when a ResendRequest is issued, all sequence numbers are
        /// sent again either as themselves or as a gap fill message. When
        /// GapFillFlag is not used, the receiver must assume that a message was
        /// lost in transmission and should generate a Reject.
        /// </summary>
        [XmlElement]
        bool? GapFillFlag { get; set; }

        /// <summary>
        /// New Sequence Number
        /// </summary>
        [XmlElement]
        int? NewSeqNo { get; set; }
    }
}
