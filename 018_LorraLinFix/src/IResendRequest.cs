using LorraLin.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface IResendRequest
        : IMessage
    {
        /// <summary>
        /// Beginning of range of messages to be resent
        /// </summary>
        [XmlIgnore, Browsable(false)]
        int BeginSeqNo { get; set; }

        /// <summary>
        /// End of range of messages to be resent. 0 means infinity.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        int EndSeqNo { get; set; }
    }
}
