using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace LorraLin.Fix
{
    /// <summary>
    /// Note: Used by the buy-side to request the status for one or more orders. This
    /// may be for a specific order, orders sent around a certain time, or a
    /// request for a status on all open orders.
    /// 
    /// Message Id=67 (OrderMassStatusRequest)
    /// <field name="MassStatusReqID" number="584" required="Y"/>
    /// <field name="MassStatusReqType" number="585" required="Y"/>
    /// <field name="Account" number="1" required="N"/>
    /// <field name="AcctIDSource" number="660" required="N"/>
    /// <field name="TradingSessionID" number="336" required="N"/>
    /// </summary>
    public interface IOrderMassStatusRequest : IMessage, IInstrument
    {
        /// <summary>
        /// Unique ID string for this mass status request.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string MassStatusReqID { get; set; }

        /// <summary>
        /// Type of orders to return a status for.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        MassStatusReqType MassStatusReqType { get; set; }

        /// <summary>
        /// Only return orders for this account
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string Account { get; set; }

        /// <summary>
        /// Nullable; null leaves the field out of the request.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        int? AcctIDSource { get; set; }

        /// <summary>
        /// Only return orders for this FIX TradingSessionID.
        /// If not specified, then orders from all trading sessions
        /// are returned.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        string TradingSessionID { get; set; }

        /// <summary>
        /// Filters the requested orders by side.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        Side Side { get; set; }
    }
}
