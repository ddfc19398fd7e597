/*
 * Security list response that carries the matched securities in a group, with the request and
 * response IDs, a result code, this message's and the total entry counts, and a last-fragment
 * flag.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    public interface ISecurityList : IMessage
    {
        [XmlElement]
        int NoRelatedSym { get; set; }

        [XmlElement]
        int TotNoRelatedSym { get; set; }

        [XmlElement]
        string SecurityReqID { get; set; }

        [XmlElement]
        string SecurityResponseID { get; set; }

        [XmlElement]
        SecurityRequestResult SecurityRequestResult { get; set; }

        [XmlElement]
        bool LastFragment { get; set; }

        /// <summary>
        /// Securities is get-only and marked XmlIgnore, so XML serialization covers only the scalar
        /// fields above.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        IGroup<ISecurity> Securities { get; }
    }
}
