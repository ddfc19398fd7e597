/*
 * Exposes one order's state for display: ids at real, original and virtual level, quantities and
 * prices, side, symbol and security, status, exchange, times, and the RealOrder and RealExecReport
 * it carries. Most members are read-only. Only OrigRealOrderId, AvgPx, CumQty, Coefficient and
 * UserData can be set.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
    internal interface IRealOrderItem
    {
        long RealOrderId { get; }
        /// <summary>
        /// Unlike the other ids, this one can be set, so callers may change it after the item
        /// exists.
        /// </summary>
        long OrigRealOrderId { get; set; }
        string FullRealOrderId { get; }

        string OrigVirtualOrderId { get; }
        long OrigVirtualOrderIdValue { get; }
        long VirtualOrderId { get; }

        string RobotId { get; }
        string SenderTargetCompID { get; }

        string ExecId { get; }
        string ParentExecID { get; }

        bool IsOpen { get; }
        bool LastWasRo { get; }

        double PriceLimit { get; }
        double LastPriceLimit { get; }
        /// <summary>
        /// The nullable types let a missing value show as null rather than zero.
        /// </summary>
        double? AvgPx { get; set; }
        /// <summary>
        /// The price is given twice: as a double, and as a decimal for exact arithmetic.
        /// </summary>
        decimal? ExactAvgPrice { get; }

        double? CumQty { get; set; }
        /// <summary>
        /// Order and last quantities are long, while open and remaining quantities are int, so
        /// conversions between them must watch the range.
        /// </summary>
        long OrderQty { get; }
        double? ExecCashQty { get; }
        long LastOrderQty { get; }

        int OpenQty { get; }
        int RemainingQty { get; }

        OrderSide OrderSide { get; }

        string Symbol { get; }
        IUiSecurity UiSecurity { get; }
        /// <summary>
        /// Sits beside UiSecurity so callers that need a value can read this one instead.
        /// </summary>
        IUiSecurity UiSecurityOrDefault { get; }

        RealOrderStatus Status { get; }

        string StatusString { get; }

        string UserText { get; }
        string TimeInForceString { get; }

        bool Manual { get; }

        string CrossId { get; }
        string OrderId { get; }
        string ClOrdId { get; }
        string OrigClOrdId { get; }
        string SecurityID { get; }
        string ClientAccount { get; }
        long MaxShow { get; }

        long Position { get; }
        Exchange Exchange { get; }

        OrderReason OrderReason { get; }
        string OrderReasonString { get; }

        string TraderID { get; }
        string AcessorCode { get; }

        System.DateTime? SendTime { get; }
        System.DateTime? TransactTime { get; }

        System.DateTime? Date { get; }

        RealOrder RealOrder { get; }
        RealExecReport RealExecReport { get; }

        float? Coefficient { get; set; }

        double? OmsSpan { get; }
        double? OmsSpan2 { get; }

        string RoPrint { get; }
        string RePrint { get; }

        int SymbolIndex { get; }

        string WarningText { get; }

        string TargetCompID { get; }

        string ShortDesc { get; }

        /// <summary>
        /// Holds any object a caller attaches, with no meaning in the interface itself.
        /// </summary>
        object UserData { get; set; }

        /// <summary>
        /// Warnings are kept by key, so one warning can be removed without touching the others;
        /// WarningText gives the text to read.
        /// </summary>
        void AddWarningText(string key, string text);
        void RemoveWarningText(string key);

        UiStrategy UiStrategy { get; }
    }

}
