using System;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Message Type = AE (Trade Capture Report)
    /// TradeID = 571
    /// <field name="ExecID" number="17" required="Y"/>
    /// <field name="SecondaryExecID" number="527" required="N"/>
    /// 
    /// <field name="ExecType" number="150" required="Y"/>
    /// <field name="ExecTransType" number="20" required="Y"/>
    /// <field name="OrdStatus" number="39" required="N"/>
    /// 
    /// <field name="LastQty" number="32" required="N"/>
    /// <field name="LastPx" number="31" required="N"/>
    /// <field name="AvgPx" number="6" required="N"/>
	/// <field name="TradeDate" number="75" required="Y"/>
	/// <field name="ExecRestatementReason" number="378" required="N"/>
    /// </summary>
    public interface ITradeReport
    {
        /// <summary>
        /// Required unique identifier of the execution.
        /// </summary>
        [XmlElement]
        string ExecID { get; set; }

        [XmlElement]
        string SecondaryExecID { get; set; }

        [XmlElement]
        ExecType ExecType { get; set; }

        [XmlElement]
        ExecTransType ExecTransType { get; set; }

        [XmlElement]
        OrdStatus OrdStatus { get; set; }

        /// <summary>
        /// Quantity of shares bought/sold on trade
        /// </summary>
        [XmlElement]
        double? LastQty { get; set; }

        /// <summary>
        /// Price of this (last) fill
        /// </summary>
        [XmlElement]
        double? LastPx { get; set; }

        [XmlElement]
        double? AvgPx { get; set; }

        /// <summary>
        /// Required by the message definition above.
        /// </summary>
        [XmlElement]
        DateTime TradeDate { get; set; }

        [XmlElement]
        string ExecRestatementReason { get; set; }
    }
}
