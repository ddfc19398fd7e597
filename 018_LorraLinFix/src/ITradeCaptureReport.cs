using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Message Type = AE
    /// TradeId=571
    /// <field name="PreviouslyReported" number="570" required="N"/>
    /// <group name="NoSides" required="Y" numInGroupFieldNumber="552" numInGroupFieldRequired="Y" fieldOrder="Side,OrderID,SecondaryOrderID,SecondaryClOrdID,ExecInst">
		///<field name="Side" number="54" required="Y"/>
		///<field name="OrderID" number="37" required="N"/>
		///<field name="SecondaryOrderID" number="198" required="N"/>
		///<field name="SecondaryClOrdID" number="526" required="N"/>
		///<field name="ExecInst" number="232" required="N"/>
		///<component name="Parties" required="Y"/>
	///</group>
    /// </summary>
    public interface ITradeCaptureReport
        : IMessage,
        ITradeReport,
        IOrder
    {
        /// <summary>
        /// Identifies this trade report.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string TradeReportID { get; set; }

        [XmlIgnore, Browsable(false)]
        bool? PreviouslyReported { get; set; }

        /// <summary>
        /// Required group; each side must carry Side and the Parties component.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        IGroup<ISide> Sides { get; }
    }
}
