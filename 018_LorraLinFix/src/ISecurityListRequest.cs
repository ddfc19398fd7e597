using System;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// SecurityListRequest message
    /// Message Type=x
    /// <field name="SecurityReqID" number="320" required="Y"/>
    /// <field name="SecurityListRequestType" number="559" required="Y"/>
    /// <field name="SubscriptionRequestType" number="263" required="N"/>
    /// 
    /// <component name="Instrument" required="N"/>
    /// </summary>
    public interface ISecurityListRequest
        : IMessage, IInstrument
    {

        /// <summary>
        /// Echoed back in the SecurityList response so it can be matched to this request.
        /// </summary>
        [XmlElement]
        string SecurityReqID { get; set; }

        [XmlElement]
        SecurityListRequestType SecurityListRequestType { get; set; }

        /// <summary>
        /// Undefined (255) leaves the subscription type unset.
        /// </summary>
        [XmlElement]
        SubscriptionRequestType SubscriptionRequestType { get; set; }
    }
}
