/*
 * A common read model of an order from different sources, shown in grids through
 * IVisibleInControl. It holds identifiers, parent links, side, account and client data, prices and
 * quantities, status texts, and per-field back colours. Filter helpers test execution brokers,
 * dates and a time range. UiOrderCategory classifies orders, with alias names that share values
 * with the base members.
 */
using LorraLin.Broker;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Generic representation of an order that may come from different sources
    /// </summary>
    public interface IUiOrder : IVisibleInControl
    {
        /// <summary>
        /// The two IOrder types live in namespaces that are both imported, so each needs its full
        /// name to avoid ambiguity.
        /// </summary>
        LorraLin.Broker.IOrder BrokerOrder { get; }
        InterfaceServer.Core.IOrder PendingOrder { get; }
        string OrderID { get;  }
        long LongOrderID { get; }
        string PossibleOrderIds { get; }
        string ClOrdID { get;}
        /// <summary>
        /// ParentOrderID is settable, while ParentOrderIDs is a read-only sequence for orders that
        /// have several parents.
        /// </summary>
        string ParentOrderID { get; set; }
        IEnumerable<string> ParentOrderIDs { get; }
        string ExecID { get; }
        string SecondaryExecID { get; }
        string SystemExecID { get; }
        string Symbol { get;}
        /// <summary>
        /// Side is a display string and SideValue the enum. The enum is fully qualified because the
        /// property named Side hides the type name.
        /// </summary>
        string Side { get;  }
        LorraLin.Fix.Side SideValue { get; }
        LorraLin.Fix.Exchange ExchangeCode { get; }
        IxnoZa.Structures.StrategyAlgorithm StrategyAlgorithmValue { get; }
        UiOrderCategory Category { get; }
        string CategoryString { get; }
        string ClientAccount { get; }
        int ClientAccountId { get; }
        string ClientName { get; }
        ITradingClient Client { get; }
        string ExecBroker { get; }
        LorraLin.Fix.OrdType OrdType { get; }
        string OrdTypeString { get; }
        string TimeInForceString { get;  }
        tuple<float, float> Progress { get; }

        DateTime? SendReceiveTime { get; }
        DateTime? TransactTime { get; }
        DateTime? ExpireDateTime { get; }
        DateTime? OrigTime { get; }

        double? Price { get; }
        /// <summary>
        /// A non-nullable companion to Price, for code that needs a plain double.
        /// </summary>
        double PriceZeroAsNaN { get; }
        double? AvgPx { get; }
        double? ExecCashQty { get; }
        double EstimatedCashQty { get; }
        double? LastPx { get; }
        double? OrderQty { get; }
        /// <summary>
        /// The only settable quantity, so callers can adjust it while OrderQty, LeavesQty and
        /// CumQty stay read-only.
        /// </summary>
        double OpenQty { get; set; }
        double? LeavesQty { get; }
        double? CumQty { get; }
        double? LastQty { get; }
        string OrdStatus { get; }
        InterfaceServer.Core.ExtendedOrdStatus OrdStatusValue { get; }  
        string Status { get; }  
        string ExecType { get; }  

        LorraLin.Fix.ExecType ExecTypeValue { get; } 
        LorraLin.Fix.ExecTransType ExecTransType { get; } 

        string Text { get; }  
        string Memo { get; }  
        int? MsgSeqNum { get; }

        bool IsGroup { get; }

        /// <summary>
        /// An order that can be replaced
        /// </summary>
        bool IsReplaceable { get; }

        /// <summary>
        /// An order that is still at market
        /// </summary>
        bool IsOpen { get; }

        string StrategyName { get; }

        /// <summary>
        /// Qualified because System.Collections.Generic is also imported and has its own
        /// ISet&lt;T&gt;.
        /// </summary>
        bool IsInExecBrokers(LorraLin.Common.Containers.ISet<string> brokers);
        bool IsInDates(LorraLin.Common.Containers.ISet<DateTime> dates);
        bool IsInTimeRange(DateTime minTime, DateTime maxTime);
        Color GetBackColor(String fieldName);
        /// <summary>
        /// Colours are keyed by field name string, and the bool result reports how the set went.
        /// </summary>
        bool SetBackColor(String fieldName, Color color);
        OrderQtys GetOrderQtys();

        string InternalStrRepresentation { get; }
        string OrderDescription { get;  }
    }

    /// <summary>
    /// Stored as a byte, so every value must fit in 0–255.
    /// </summary>
    public enum UiOrderCategory : byte
    {
        /// <summary>
        /// 0xFF is 255, outside the 0–5 run of the other members. A default-initialised value is
        /// therefore ChildOrder (0), not Undefined.
        /// </summary>
        Undefined = 0xFF,
        ChildOrder = 0,
        Group,
        Bi, //Buy/sell
        Exec,
        Basket,
        AlgoOrder,
        // Names the order grids use: a sent (child) order is the normal or manual one, an algo
        // order the algorithmic one.
        Normal = ChildOrder,
        Manual = ChildOrder,
        /// <summary>
        /// Because aliases share values, a switch cannot list both Algorithmic and AlgoOrder, and
        /// ToString on such a value may return any of the matching names.
        /// </summary>
        Algorithmic = AlgoOrder
    }
}
