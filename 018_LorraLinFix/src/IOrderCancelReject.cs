using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// 2005
    /// Message Type = 9 (OrderCancelReject)
    /// Note: Used to reject an Order Cancel Request, Order Cancel/Replace
    /// request.
    /// 
    /// <field name="OrderID" number="37" required="Y"/>
    /// <field name="ClOrdID" number="11" required="Y"/>
    /// <field name="OrigClOrdID" number="41" required="Y"/>
    /// <field name="OrdStatus" number="39" required="Y"/>
    /// <field name="Account" number="1" required="N"/>
    /// <field name="ListID" number="66" required="N"/>
    /// <field name="TransactTime" number="60" required="N"/>
    /// <field name="CxlRejResponseTo" number="434" required="Y"/>
    /// <field name="CxlRejReason" number="102" required="N"/>
    /// <field name="Text" number="58" required="N"/>
    /// <field name="EncodedTextLen" number="354" required="N"/>
    /// <field name="EncodedText" number="355" required="N"/>
    /// </summary>
    public interface IOrderCancelReject
        : IMessage,
        IClOrdIDContainer,
        IOrderIDContainer
    {
        /// <summary>
        /// Matches the account of the order the rejected request refers to.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string Account { get; set; }

        /// <summary>
        /// Original order's ClOrdID (as sent by client)
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string OrigClOrdID { get; set; }

        /// <summary>
        /// Last state of the order
        /// Rejection of an order cancel request would give the order status
        /// where the object has the error in processing the request, and
        /// rejection of the cancel/replace request would give the status of the 
        /// original order.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        OrdStatus OrdStatus { get; set; }

        /// <summary>
        /// Tells whether the cancel or the cancel/replace request was rejected; required on the
        /// wire.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        CxlRejResponseTo CxlRejResponseTo { get; set; }

        [XmlIgnore, Browsable(false)]
        CxlRejReason CxlRejReason { get; set; }

        /// <summary>
        /// Can be used to provide optional freeformat text which qualifies the entity
        /// being cancelled or replaced. E.g. per security
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string Text { get; set; }

        /// <summary>
        /// Undefined is 255, so 0 is not a valid value of this field.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        MultiLegReportingType MultiLegReportingType { get; set; }
    }
}
