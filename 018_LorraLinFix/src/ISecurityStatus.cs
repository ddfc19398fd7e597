using System;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Used to transmit the current status of a
    /// instrument on a particular market center.
    /// 
    /// Message Type = f (SecurityStatus)
    /// <field name="TransactTime" number="60" required="Y"/>
    /// <field name="Issuer" number="106" required="N"/>
    /// <field name="EncodedIssuerLen" number="348" required="N"/>
    /// <field name="EncodedIssuer" number="349" required="N"/>
    /// <field name="SecurityDesc" number="107" required="N"/>
    /// <field name="EncodedSecurityDescLen" number="350" required="N"/>
    /// <field name="EncodedSecurityDesc" number="351" required="N"/>
    /// 
    /// <field name="OpenCloseSettlFlag" number="286" required="N"/>
    /// <field name="TradingSessionSubID" number="625" required="N"/>
    /// <field name="TradSesMethod" number="338" required="N"/>
    /// <field name="TradSesMode" number="339" required="N"/>
    /// <field name="UnsolicitedIndicator" number="325" required="N"/>
    /// <field name="SecurityTradingStatus" number="326" required="N"/>
    /// <field name="FinancialStatus" number="291" required="N"/>
    /// <field name="CorporateAction" number="292" required="N"/>
    /// <field name="HaltReason" number="327" required="N"/>
    /// <field name="InViewOfCommon" number="328" required="N"/>
    /// <field name="DueToRelated" number="329" required="N"/>
    /// <field name="BuyVolume" number="330"/>
    /// <field name="SellVolume" number="331"/>
    /// 
    /// <component name="Instrument" required="Y"/>
    /// </summary>
    public interface ISecurityStatus
        : IMessage, IInstrument
    {
        /// <summary>
        /// Required by the message definition above.
        /// </summary>
        [XmlElement]
        DateTime TransactTime { get; set; }

        /// <summary>
        /// Refines the trading session that the status applies to.
        /// </summary>
        [XmlElement]
        string TradingSessionSubID { get; set; }

        /// <summary>
        /// Values from 100 upward are venue-specific codes in this enum.
        /// </summary>
        [XmlElement]
        SecurityTradingStatus SecurityTradingStatus { get; set; }
    }
}
