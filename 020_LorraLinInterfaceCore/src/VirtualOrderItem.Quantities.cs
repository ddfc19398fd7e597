/*
 * Supplies the text and numbers that a grid row shows for one order line: order, leaves and
 * confirmed quantities, execution coefficients, a quantity-history tooltip, client, account and
 * trader identity, accumulated cash value and status text. Nearly every getter reads from _vo and
 * _ve and checks first whether they are null. Result lines, whose Symbol equals RESULT_SYMBOL,
 * blank out most per-leg quantity columns, while AccValueValue instead adds up the earlier legs of
 * the same order. The numeric getters, such as OrderQtyValue and ConfAccumQtyValue, feed the
 * string getters, so changing one of them moves several columns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Interface.Core.Orders;
using LorraLin.Common.UI;
using LorraLin.Common.Interfaces;
using LorraLin.ClientServer.EFFix;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using EFMsgs;
using Telerik.WinControls.UI;
using LorraLin.Interface.Core.Robot;
using LorraLin.ClientServer.Binary.MD;
using Exchange = IxnoZa.Structures.Exchange;
using LorraLin.Interface.Core;

namespace LorraLin.Interface.Core
{
    internal partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider
	{
        /// <summary>
        /// Formats ExecDif3 and its difference from ExecDif, where a missing ExecDif counts as
        /// zero. InvertCoef negates both. For example, ExecDif3 1.5, ExecDif 1.2 and precision 2
        /// give "1.50" followed by the 0.3 difference passed to Utils.PrependPlusIfPositive, in
        /// parentheses. Unlike the two neighbouring properties, it returns null rather than "" when
        /// there is nothing to show.
        /// </summary>
        public string CoefOnMissLegPxIncWithDif
        {
            get
            {
                // Reads _ve into a local once, so the null check and the later reads all use the
                // same object even if the field is replaced in the meantime.
                var ve = _ve;
                if (ve is not null)
                {
                    if (ve.ExecDif3.HasValue)
                    {
                        int exdDifPrecision = Config.User.ExecCoefPxPrecision;

                        var result = ve.ExecDif3.Value;
                        // The difference is taken before the inversion, so the negation below
                        // flips the value and its difference together.
                        var dif = result - ve.ExecDif.GetValueOrDefault();

                        if (InvertCoef)
                        {
                            dif = -dif;
                            result = -result;
                        }

                        // With this strategy, only the result line shows the coefficient; leg rows
                        // get null.
                        if (_vo.TargetStrategy == StrategyAlgorithm.OtheTradingSelOntheTradingBuy && !IsResultLine)
                            return null;

                        return string.Format("{0} ({1})", result.ToString("N" + exdDifPrecision), Utils.PrependPlusIfPositive(dif, exdDifPrecision));
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns "" when ExecDif2 is absent. Otherwise it formats with "N" plus
        /// Config.User.ExecCoefPxPrecision, so precision 3 turns 0.25 into "0.250". InvertCoef
        /// flips the sign first.
        /// </summary>
        public string CoefOnMissLegTake { get { if (_ve == null || !_ve.ExecDif2.HasValue) return ""; int exdDifPrecision = Config.User.ExecCoefPxPrecision; var result = _ve.ExecDif2.Value; if (InvertCoef) result = -result; return result.ToString("N" + exdDifPrecision); } }

        /// <summary>
        /// Same as CoefOnMissLegTake, but built on ExecDif3 and without the difference shown by
        /// CoefOnMissLegPxIncWithDif.
        /// </summary>
        public string CoefOnMissLegPxInc { get { if (_ve == null || !_ve.ExecDif3.HasValue) return ""; int exdDifPrecision = Config.User.ExecCoefPxPrecision; var result = _ve.ExecDif3.Value; if (InvertCoef) result = -result; return result.ToString("N" + exdDifPrecision); } }

        /// <summary>
        /// Builds the order-quantity cell from OrderQtyValue in N0 format. A PortfolioUpdate row
        /// appends " &lt;- " and this leg's entry in _vo.OrderQtys. Other rows are wrapped in
        /// parentheses when that entry is zero and ShowTotalQtyInParentheses is set. A changed
        /// quantity gets the previous value as a prefix: LastOrderQty 100 and OrderQtyValue 200
        /// give "100 -&gt; 200".
        /// </summary>
        public string OrderQty {
            get
            {
                if (this.IsResultLine)
                    return "";
                var pre = LastOrderQty;
                var qty = OrderQtyValue;
                var ret = qty.ToString("N0");
                switch (UiStrategy)
                {
                    case UiStrategy.PortfolioUpdate:
                        if (_vo != null && _vo.OrderQtys.Count > _symbolIndex)
                        {
                            ret += " <- " + _vo.OrderQtys[_symbolIndex].ToString("N0");
                        }
                        break;
                    default:
                        if (_vo != null && _vo.OrderQtys.Count > _symbolIndex && _vo.OrderQtys[_symbolIndex] == 0 && Config.User.ShowTotalQtyInParentheses)
                        {
                            ret = "(" + ret + ")";
                        }
                        break;
                }
                // A LastOrderQty of zero, which is also what a missing _vo yields, or an unchanged
                // quantity prints without the arrow.
                if (pre == 0 || qty == pre)
                    return ret;
                return String.Format("{0:N0} -> {1}", pre, ret);
            }
        }

        /// <summary>
        /// Per-leg columns: leg 0 and leg 1 each show OrderQty only in their own column, and every
        /// other leg gets "".
        /// </summary>
        public string OrderQty0 { get { if (this.IsResultLine) return ""; else if (this._symbolIndex != 0) return ""; return this.OrderQty; } }

        public string OrderQty1 { get { if (this.IsResultLine) return ""; else if (this._symbolIndex != 1) return ""; return this.OrderQty; } }

        /// <summary>
        /// Picks the quantity in a fixed order. SpreadMaker and VirtualSpread1 use SentOrderQty
        /// when it is positive. BTWMarketProtected uses _ve.OrderQty whenever _ve exists. Otherwise
        /// the choice depends on _lastWasVo and _ve. A null StrategyValue is mapped to
        /// (StrategyAlgorithm)0 and takes the same switch.
        /// </summary>
        public long OrderQtyValue
        {
            get
            {
                long val;
                switch (StrategyValue ?? (StrategyAlgorithm)0)
                {
                    case StrategyAlgorithm.SpreadMaker:
                    case StrategyAlgorithm.VirtualSpread1:
                        val = this.SentOrderQty; if (val > 0)
                            return val;
                        break;
                    case StrategyAlgorithm.BTWMarketProtected:
                        if (_ve != null)
                            return _ve.OrderQty;
                        break;
                }
                // When _lastWasVo is set, _ve is missing or _ve.OrderQty is zero, the order of
                // preference is: the nonzero per-leg _vo.OrderQtys entry, then _ve.OrderQty, then
                // _vo.OrderQty (only for SymbolIndex 0 or below), then 0. For example,
                // _ve.OrderQty 0 and OrderQtys[_symbolIndex] 300 give 300. With _lastWasVo false
                // and _ve.OrderQty 500, the result is 500 directly.
                if (_lastWasVo || _ve == null || _ve.OrderQty == 0)
                {
                    if (this._vo != null && this._vo.OrderQtys.Count > _symbolIndex && this._vo.OrderQtys[_symbolIndex] != 0)
                        return this._vo.OrderQtys[_symbolIndex];
                    else if (this._ve != null)
                        return this._ve.OrderQty;
                    else if (this._vo != null && this._vo.OrderQty != 0 && this.SymbolIndex <= 0)
                        return this._vo.OrderQty;
                    else
                        return 0;
                }
                else if (this._ve != null)
                    return this._ve.OrderQty;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns 0 rather than the quantity when the row is not leg 0; OrderQty1Value does the
        /// same for leg 1.
        /// </summary>
        public long OrderQty0Value { get { return this._symbolIndex == 0 ? this.OrderQtyValue : 0; } }

        public long OrderQty1Value { get { return this._symbolIndex == 1 ? this.OrderQtyValue : 0; } }

        /// <summary>
        /// Zero without _vo, which OrderQty treats as having no previous quantity to show.
        /// </summary>
        public long LastOrderQty { get { return this._vo == null ? 0 : this._vo.LastOrderQty; } }

        public string LeavesQty { get { return this.IsResultLine ? "" : this.LeavesQtyValue.HasValue ? this.LeavesQtyValue.Value.ToString("N0") : ""; } }

        /// <summary>
        /// Subtracts the confirmed quantity from the order quantity: 1,000 minus 400 gives 600.
        /// When ConfAccumQtyValue is null (no _ve), the lifted subtraction yields null, and
        /// LeavesQty then shows "".
        /// </summary>
        public long? LeavesQtyValue { get { return this.IsResultLine ? (long?)null : (this.OrderQtyValue - this.ConfAccumQtyValue); } }

        /// <summary>
        /// Builds "confirmed / total". The confirmed part is omitted without _ve, leaving a leading
        /// " / ". An order quantity of Int64.MinValue with a nonzero FinancialLim shows the
        /// financial limit in "($ ...)" instead. When _cumQtyFromRos exceeds the confirmed count,
        /// the surplus is appended: 300 confirmed, total "1,000" and _cumQtyFromRos 450 give "300 /
        /// 1,000 +150".
        /// </summary>
        public string ConfQtyAndTotalOrderQty
        {
            get
            {
                if (this.IsResultLine || this._vo == null && this._ve == null)
                    return "";
                // 21 is only the starting capacity; the builder grows if the text is longer.
                var builder = new StringBuilder(21);
                int n = 0;
                if (this._ve != null)
                {
                    n = _ve.ConfAccumQty;
                    builder.Append(n.ToString("N0"));
                }
                builder.Append(" / ");
                if (_ve != null && _ve.OrderQty == Int64.MinValue && _vo.FinancialLim != 0)
                {
                    builder.Append("($ " + FinancialLim + ")");
                }
                else
                {
                    builder.Append(OrderQty);
                }
                if (n < _cumQtyFromRos)
                {
                    builder.Append(" +");
                    builder.Append(((int)_cumQtyFromRos - n).ToString("N0"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Uses _progress when it is set and otherwise falls back to UpdateProgress.
        /// </summary>
        public tuple<float, float> Progress { get { return this._progress ?? this.UpdateProgress(); } }

        public string ConfAccumQty { get { return this.IsResultLine ? "" : this.ConfAccumQtyValue == null ? "" : this.ConfAccumQtyValue.Value.ToString("N0"); } }

        /// <summary>
        /// Returns null, not "", for other legs; ConfAccumQty1 does the same for leg 1.
        /// </summary>
        public string ConfAccumQty0 { get { return this._symbolIndex == 0 ? this.ConfAccumQty : null; } }

        public string ConfAccumQty1 { get { return this._symbolIndex == 1 ? this.ConfAccumQty : null; } }

        /// <summary>
        /// Null for result lines and when _ve is missing. LeavesQtyValue and ExecCashQty depend on
        /// this null to blank their own output.
        /// </summary>
        public int? ConfAccumQtyValue { get { return this.IsResultLine ? (int?)null : this._ve == null ? (int?)null : this._ve.ConfAccumQty; } }

        public int? SentAccumQty { get { return this._ve == null ? (int?)null : this._ve.SentAccumQty; } }

        /// <summary>
        /// Writes one tooltip line for each _qtyHistory entry whose CumQty rises above the last
        /// printed one; entries that do not raise it are skipped. Each line holds the time as
        /// HH:mm:ss.fff, the executed quantity and the market quantities. When the market quantity
        /// net of its reset grows past its previous high, the executed quantity is split into an
        /// earlier part and a new part, and a reset volume is added.
        /// </summary>
        public string QtyHistoryTooltip
        {
            get
            {
                // Starts at -1 so that the first entry counts as an increase even when its CumQty
                // is 0.
                long previousCumQty = -1;
                StringBuilder strb = new StringBuilder(_qtyHistory.Count * 12);
                QtyHistory prevItem = null;
                QtyHistory lastItem = null;
                int countDiffCumItem = 0;
                foreach (QtyHistory item in _qtyHistory)
                {
                    if (item.CumQty > previousCumQty)
                        countDiffCumItem++;
                    previousCumQty = item.CumQty;
                }
                long previousBreakdownQty = 0;
                long prevCumQty = 0;
                bool showDiff = false;
                // Reset to -1 so the second pass also prints the first entry.
                previousCumQty = -1;

                for (int idx = 0; idx < _qtyHistory.Count; idx++)
                {
                    QtyHistory item = _qtyHistory[idx];
                    // MarketQty minus MarketQtyReset is compared with the highest value seen so
                    // far. A new high marks showDiff and records the executed quantity already
                    // printed as the breakdown base, clamped to 0 from the -1 start.
                    if (item.MarketQty - item.MarketQtyReset > prevCumQty)
                    {
                        showDiff = true;
                        previousBreakdownQty = Math.Max(previousCumQty, 0);
                        prevCumQty = item.MarketQty - item.MarketQtyReset;
                    }
                    if (item.CumQty > previousCumQty)
                    {
                        if (strb.Length != 0)
                            strb.AppendLine();
                        strb.Append(item.Time.ToString("HH:mm:ss.fff"));
                        strb.Append(" - Exec: ");
                        // With no breakdown base, the whole CumQty is printed. Otherwise it is
                        // split: base 200 and CumQty 350 give "200 + 150".
                        if (previousBreakdownQty == 0)
                        {
                            strb.Append(item.CumQty.ToString("N0"));
                        }
                        else
                        {
                            strb.AppendFormat("{0:N0} + {1:N0}", previousBreakdownQty, item.CumQty - previousBreakdownQty);
                        }
                        // The same item is passed twice, so AppendMarketQtys takes its
                        // single-value paths. It prints one MarketQtyReset, adds "(R: MarketQty)"
                        // when that differs, adds the ignored quantity if it is nonzero, and never
                        // adds its own reset suffix.
                        AppendMarketQtys(strb, item, item);
                        if (showDiff)
                        {
                            // The reset volume is the previous printed item's MarketQty minus this
                            // item's, with 0 standing in before any item is printed. Previous
                            // 1,000 and current 400 give 600.
                            long prevMarketQty = prevItem != null ? prevItem.MarketQty : 0;
                            strb.Append("  " + Resources.ResetVolumeTitle + ": ");
                            strb.Append((prevMarketQty - item.MarketQty).ToString("N0"));
                            showDiff = false;
                        }
                        prevItem = item;
                        lastItem = item;
                        previousCumQty = item.CumQty;
                    }
                    else
                    {
                        lastItem = item;
                    }
                }
                return strb.ToString();
            }
        }

        /// <summary>
        /// Compares two snapshots, hist0 earlier and hist1 later. A grown MarketQtyReset prints as
        /// a range ("100 - 250"). The raw MarketQty appears in "(R: ...)" when it differs and the
        /// reset value did not fall. Ignored quantity prints as a range or a single value when
        /// nonzero. A fallen reset value appends the change in MarketQty as the reset volume.
        /// </summary>
        private void AppendMarketQtys(StringBuilder sb, QtyHistory hist0, QtyHistory hist1)
        {
            sb.Append("  " + Resources.MarketAbrev4 + ": ");
            if (hist0.MarketQtyReset < hist1.MarketQtyReset)
            {
                sb.AppendFormat("{0:N0} - {1:N0}", hist0.MarketQtyReset, hist1.MarketQtyReset);
            }
            else
            {
                sb.Append(hist1.MarketQtyReset.ToString("N0"));
            }
            if (hist0.MarketQtyReset <= hist1.MarketQtyReset && hist1.MarketQtyReset != hist1.MarketQty)
            {
                sb.Append(" (R: ");
                sb.Append(hist1.MarketQty.ToString("N0"));
                sb.AppendFormat(")");
            }

            if (hist1.IgnoredQty != 0)
            {
                sb.Append("  " + Resources.IgnoredAbrev3 + ": ");
                if (hist0.IgnoredQty != hist1.IgnoredQty)
                {
                    sb.AppendFormat("{0:N0} - {1:N0}", hist0.IgnoredQty, hist1.IgnoredQty);
                }
                else
                {
                    sb.Append(hist0.IgnoredQty.ToString("N0"));
                }
            }
            if (hist0.MarketQtyReset > hist1.MarketQtyReset)
            {
                sb.Append("  " + Resources.ResetVolumeTitle + ": ");
                sb.Append((hist1.MarketQty - hist0.MarketQty).ToString("N0"));
            }
        }

        /// <summary>
        /// Counts COPPairedAndExecCompete as complete even though the check below does not treat it
        /// as a final state.
        /// </summary>
        public bool IsComplete { get { return this.IsInFinalState || this.StatusValue == VirtualOrderStatus.COPPairedAndExecCompete; } }

        /// <summary>
        /// Whether a status is final is decided by VoRobotOrderAdapter.IsFinalState on StatusValue.
        /// </summary>
        public bool IsInFinalState { get { return VoRobotOrderAdapter.IsFinalState(this.StatusValue); } }

        /// <summary>
        /// True only for the ten strategies listed. A null strategy is mapped to
        /// (StrategyAlgorithm)0 and goes through the same switch.
        /// </summary>
        public bool IsMultileg { get { switch (this.StrategyValue ?? (StrategyAlgorithm)0) { case StrategyAlgorithm.BuyBoth: case StrategyAlgorithm.VirtualAuto: case StrategyAlgorithm.OtheTradingSelOntheTradingBuy: case StrategyAlgorithm.Arbitrage: case StrategyAlgorithm.Box: case StrategyAlgorithm.PairTrade: case StrategyAlgorithm.PairTradeRatio: case StrategyAlgorithm.Roll: case StrategyAlgorithm.VirtualSpread1: case StrategyAlgorithm.VirtualSpread2: return true; default: return false; } } }

        /// <summary>
        /// Result lines are recognised only by Symbol being equal to RESULT_SYMBOL; many getters in
        /// this class test it first.
        /// </summary>
        public bool IsResultLine { get { return RESULT_SYMBOL == this.Symbol; } }

        public string PushID { get { return this._vo == null ? null : this._vo.PushID; } }

        /// <summary>
        /// Passes ClientAccount and Symbol to DataManager.GetOrCreateClientByAccountNumber on every
        /// read, so it follows all of ClientAccount's rules, including "" in demo mode.
        /// </summary>
        public ITradingClient Client { get { return DataManager.GetOrCreateClientByAccountNumber(this.ClientAccount, this.Symbol); } }

        /// <summary>
        /// Returns "" in demo mode or without _vo. The exchange comes from DataManager.GetInfo on
        /// GetSymbol(), and is Unknown when no info is found. Direct-order rows whose _vo has fewer
        /// than two symbols join GetClientName for indices 0 and 1 with " / ", and legs from index
        /// 2 on are blank. Otherwise the client is looked up by account, and its Name is used when
        /// it is present.
        /// </summary>
        public string ClientName
        {
            get
            {
                if (Config.Application.DemoMode)
                    return "";
                var sym = GetSymbol();
                StockInfo info = DataManager.GetInfo(sym);
                Exchange exchange = IxnoZa.Structures.Exchange.Unknown;
                if (info != null)
                    exchange = info.Exchange;
                if (this._vo == null)
                    return "";
                switch (this.UiStrategy)
                {
                    case UiStrategy.DirectOrderArbPairs:
                    case UiStrategy.DirectOrder:
                    case UiStrategy.DirectOrderPairTrade:

                        if (SymbolIndex >= 2)
                            return "";

                        if (_vo != null && _vo.Symbols.Count < 2)
                        {
                            var sb = new SeparatorStringBuilder(" / ");
                            for (int i = 0; i < 2; i++)
                                sb.Append(GetClientName(exchange, i));
                            return sb.ToString();
                        }
                        break;
                }
                var acc = ClientAccount;
                TradingClient client;
                // The exchange decides which argument slot of DataManager.GetClient gets the
                // account: the first for XBSP, the second for XBMF, and both otherwise.
                switch (exchange)
                {
                    case IxnoZa.Structures.Exchange.XBSP:
                        client = DataManager.GetClient(acc, null);
                        break;
                    case IxnoZa.Structures.Exchange.XBMF:
                        client = DataManager.GetClient(null, acc);
                        break;
                    default:
                        client = DataManager.GetClient(acc, acc);
                        break;
                }
                // When no client is found or it has no name, the account string itself is shown.
                return !string.IsNullOrEmpty(client?.Name)
                    ? client.Name
                    : acc;
            }
        }

        /// <summary>
        /// Repeats ClientName's lookup but returns a description of it, so the two must be kept in
        /// step. Demo mode and a missing _vo give fixed messages. Otherwise the text names the
        /// account, the search performed and the client found or "(not found)": account "123" on
        /// XBSP with no match gives "123 : Searching client by XBSP account: '123' : (not found)".
        /// </summary>
        public string ClientNameTooltip
        {
            get
            {
                if (Config.Application.DemoMode)
                    return "No account, DemoMode";
                if (this._vo == null)
                    return "No VO";
                var sym = GetSymbol();
                Exchange exchange = IxnoZa.Structures.Exchange.Unknown;
                StockInfo info = DataManager.GetInfo(sym);
                if (info != null)
                    exchange = info.Exchange;
                switch (this.UiStrategy)
                {
                    case UiStrategy.DirectOrderArbPairs:
                    case UiStrategy.DirectOrder:
                    case UiStrategy.DirectOrderPairTrade:
                        if (SymbolIndex >= 2)
                            return "";

                        if (_vo != null && _vo.Symbols.Count < 2)
                        {
                            var sb = new SeparatorStringBuilder(" / ");
                            for (int i = 0; i < 2; i++)
                                sb.Append(GetClientNameToolTip(exchange, i));
                            return sb.ToString();
                        }
                        break;
                }
                var acc = ClientAccount;
                TradingClient client;
                string last;
                switch (exchange)
                {
                    case IxnoZa.Structures.Exchange.XBSP:
                        client = DataManager.GetClient(acc, null);
                        last = $"Searching client by XBSP account: '{acc}'";
                        break;
                    case IxnoZa.Structures.Exchange.XBMF:
                        client = DataManager.GetClient(null, acc);
                        last = $"Searching client by XBMF account: '{acc}'";
                        break;
                    default:
                        client = DataManager.GetClient(acc, acc);
                        last = $"Searching client by XBSP or XBMF account: '{acc}'";
                        break;
                }
                // A found client with a name leads the text with that name; a found client without
                // a name falls through to the account prefix below.
                if (client is not null)
                {
                    last += " = [" + client + "]";
                    if (!string.IsNullOrEmpty(client.Name))
                    {
                        return client.Name + " : " + last;
                    }
                }
                else
                {
                    last += " : (not found)";
                }
                return ClientAccount
                    + " : "
                    + last;
            }
        }

        /// <summary>
        /// Returns "" in demo mode or without _vo. PairTrade, PairTradeRatio and VirtualSpread1
        /// rows with fewer than two symbols join the first two entries of BVSPAccounts, or else of
        /// BMFAccounts, and legs from index 2 on are blank. This switch uses StrategyValue, while
        /// ClientName switches on UiStrategy.
        /// </summary>
        public string ClientAccount
        {
            get
            {
                if (Config.Application.DemoMode)
                    return "";
                if (this._vo == null)
                    return "";
                switch (this.StrategyValue ?? (StrategyAlgorithm)0)
                {
                    case StrategyAlgorithm.PairTrade:
                    case StrategyAlgorithm.PairTradeRatio:
                    case StrategyAlgorithm.VirtualSpread1:
                        if (SymbolIndex >= 2)
                            return "";

                        if (_vo != null && _vo.Symbols.Count < 2)
                        {
                            if (_vo.BVSPAccounts.Count >= 2)
                                return _vo.BVSPAccounts[0] + " / " + _vo.BVSPAccounts[1];
                            else if (_vo.BMFAccounts.Count >= 2)
                                return _vo.BMFAccounts[0] + " / " + _vo.BMFAccounts[1];
                        }
                        break;
                }

                // A per-leg list is used only when it has more than one entry and covers
                // SymbolIndex. BVSPAccounts ["A","B"] with SymbolIndex 1 give "B", while
                // single-entry lists fall through to the scalar accounts.
                if (_vo.BVSPAccounts.Count > 1 && _vo.BVSPAccounts.Count > SymbolIndex)
                    return _vo.BVSPAccounts[SymbolIndex];
                if (_vo.BMFAccounts.Count > 1 && _vo.BMFAccounts.Count > SymbolIndex)
                    return _vo.BMFAccounts[SymbolIndex];

                var sym = GetSymbol();
                StockInfo info = DataManager.GetInfo(sym);
                Exchange exchange = IxnoZa.Structures.Exchange.Unknown;
                if (info != null)
                    exchange = info.Exchange;

                // XBSP, or a missing BMFAccount, selects BVSPAccount. XBMF, or a missing
                // BVSPAccount, selects BMFAccount. An Unknown exchange with both set shows "BVSP /
                // BMF".
                if (exchange == IxnoZa.Structures.Exchange.XBSP || string.IsNullOrEmpty(_vo.BMFAccount))
                    return _vo.BVSPAccount;
                else if (exchange == IxnoZa.Structures.Exchange.XBMF || string.IsNullOrEmpty(_vo.BVSPAccount))
                    return _vo.BMFAccount;
                else
                    return _vo.BVSPAccount + " / " + _vo.BMFAccount;
            }
        }

        /// <summary>
        /// Follows ClientAccount's steps and returns text naming the branch taken and its value. It
        /// branches on UiStrategy, where ClientAccount uses StrategyValue, so the two can take
        /// different paths for the same row. It also has no demo-mode check.
        /// </summary>
        public string ClientAccountTooltip
        {
            get
            {
                var idx = SymbolIndex;
                switch (this.UiStrategy)
                {
                    case UiStrategy.DirectOrderArbPairs:
                    case UiStrategy.DirectOrder:
                    case UiStrategy.DirectOrderPairTrade:
                        if (idx >= 2)
                            return $"UiStrategy={UiStrategy} and SymbolIndex={idx} >= 2, returning \"\"";

                        if (_vo != null && _vo.Symbols.Count < 2)
                        {
                            if (_vo.BVSPAccounts.Count >= 2)
                                return $"VO( #{Utils.GetDesc(_vo, true)} ).BVSPAccounts[0] / [1]: '{_vo.BVSPAccounts[0]}' / '{_vo.BVSPAccounts[1]}'";
                            else if (_vo.BMFAccounts.Count >= 2)
                                return $"VO( #{Utils.GetDesc(_vo, true)} ).BMFAccounts[0] / [1]: '{_vo.BMFAccounts[0]}' / '{_vo.BMFAccounts[1]}'";
                        }
                        break;
                }

                // The switch above tests _vo before reading it, so this null check only has to
                // come before the unguarded reads that follow.
                if (_vo == null)
                    return "No VO";
                if (_vo.BVSPAccounts.Count > 1 && _vo.BVSPAccounts.Count > idx)
                    return $"VO( #{Utils.GetDesc(_vo, true)} ).BVSPAccounts[SymbolIndex={idx}] = {_vo.BVSPAccounts[idx]}^,";
                if (_vo.BMFAccounts.Count > 1 && _vo.BMFAccounts.Count > idx)
                    return $"VO( #{Utils.GetDesc(_vo, true)} ).BMFAccounts[SymbolIndex={idx}] = {_vo.BMFAccounts[idx]}^,";

                var sym = GetSymbol();
                StockInfo info = DataManager.GetInfo(sym);
                Exchange exchange = IxnoZa.Structures.Exchange.Unknown;
                if (info != null)
                    exchange = info.Exchange;

                if (exchange == IxnoZa.Structures.Exchange.XBSP || string.IsNullOrEmpty(_vo.BMFAccount))
                    return $"VO( #{Utils.GetDesc(_vo, true)} ).BVSPAccount = '{_vo.BVSPAccount}'";
                else if (exchange == IxnoZa.Structures.Exchange.XBMF || string.IsNullOrEmpty(_vo.BVSPAccount))
                    return $"VO( #{Utils.GetDesc(_vo, true)} ).BMFAccount = '{_vo.BMFAccount}'";
                else
                    return $"VO( #{Utils.GetDesc(_vo, true)} ).BVSPAccount='{_vo.BVSPAccount}' / BMFAccount='{_vo.BMFAccount}'";
            }
        }

        public string AcessorCode { get { return this._vo == null ? "" : this._vo.AccessorCode; } }

        /// <summary>
        /// Passes both scalar accounts of _vo, with the flags false and true, to
        /// DataManager.GetClient. It reads _vo directly, so it expects _vo to be set.
        /// </summary>
        public ITradingClient TradingClient
        {
            get
            {
                return DataManager.GetClient(_vo.BVSPAccount, _vo.BMFAccount, false, true);
            }
        }

        /// <summary>
        /// Wraps the single ClientName in a one-element sequence; TraderIds does the same for
        /// TraderId.
        /// </summary>
        public IEnumerable<string> ClientNames { get { return new SingleEnumerable<string>(this.ClientName); } }

        /// <summary>
        /// Returns "" in demo mode or without _vo. When there is no on-behalf trader, or it matches
        /// TraderID ignoring case, TraderID is shown alone. Otherwise the row shows "onBehalf
        /// (trader)".
        /// </summary>
        public string TraderId
        {
            get
            {
                if (Config.Application.DemoMode)
                    return "";
                if (_vo == null)
                    return "";
                if (string.IsNullOrEmpty(_vo.OnBehalfOfTraderID) || string.Compare(_vo.TraderID, _vo.OnBehalfOfTraderID, true) == 0)
                    return _vo.TraderID;
                else
                    return _vo.OnBehalfOfTraderID + " (" + _vo.TraderID + ")";
            }
        }

        public string TraderIdOnly { get { if (Config.Application.DemoMode) return ""; else if (this._vo == null) return ""; else return this._vo.TraderID; } }

        public string TraderRole { get { return this._vo == null ? null : this._vo.TraderRole; } }

        public IEnumerable<string> TraderIds { get { return new SingleEnumerable<string>(this.TraderId); } }

        /// <summary>
        /// Returns the on-behalf trader only when it differs from TraderID, compared
        /// case-insensitively, and "" otherwise.
        /// </summary>
        public string OnBehalfOfTraderId { get { if (Config.Application.DemoMode) return ""; else if (this._vo != null && string.Compare(this._vo.OnBehalfOfTraderID, this._vo.TraderID, true) != 0) return this._vo.OnBehalfOfTraderID; else return ""; } }

        /// <summary>
        /// Unlike the other trader getters, returns null rather than "" when _vo is missing.
        /// </summary>
        public string OrigTraderId { get { if (Config.Application.DemoMode) return ""; else if (this._vo == null) return null; else return this._vo.TraderID; } }

        /// <summary>
        /// Null when either the confirmed quantity or AvgPx is missing; otherwise Utils.CalcVolume
        /// combines Symbol, AvgPx and the confirmed quantity.
        /// </summary>
        public double? ExecCashQty { get { return this.ConfAccumQtyValue == null || this.AvgPx == null ? (double?)null : Utils.CalcVolume(this.Symbol, this.AvgPx.Value, this.ConfAccumQtyValue.Value); } }

        /// <summary>
        /// Uses N2 format, with _cashQtyPrefix and a space in front when a prefix is set.
        /// </summary>
        public string AccValue { get { if (this.AccValueValue == null) return ""; else if (this._cashQtyPrefix == null) return this.AccValueValue.Value.ToString("N2"); else return this._cashQtyPrefix + " " + this.AccValueValue.Value.ToString("N2"); } }

        /// <summary>
        /// A non-result row uses Utils.CalcVolume on _ve's confirmed average price and quantity,
        /// and is null without _ve or with zero quantity. A result row walks back from
        /// SymbolIndex-1 to 0 and adds each leg's signed volume, with sells negative. It stops on
        /// reaching itself and resets the sum to zero at an earlier result line.
        /// </summary>
        public double? AccValueValue
        {
            get
            {
                if (this.IsResultLine)
                {
                    // A missing VirtualOrderIdValue is mapped to long.MinValue for the per-leg
                    // lookups.
                    long voId = this.VirtualOrderIdValue.GetValueOrDefault(long.MinValue);
                    double value = 0;
                    var baseVoItems = DataManager.GetBaseVirtualOrderItemsFor(this.VirtualOrderIdValue.GetValueOrDefault(long.MinValue));
                    for (int i = this.SymbolIndex - 1; i >= 0; i--)
                    {
                        VirtualOrderItem prvItem = DataManager.GetBaseVirtualOrderItemFor(voId, i);
                        if (prvItem == this)
                            break;
                        if (prvItem.IsResultLine)
                        {
                            value = 0;
                            continue;
                        }
                        var tempAveragePrice = prvItem.ConfAveragePriceValue;
                        var tempAccumQty = prvItem.ConfAccumQtyValue;
                        // A single leg without a confirmed price or quantity makes the whole
                        // result-line value null.
                        if (tempAveragePrice == null || tempAccumQty == null)
                            return null;
                        var volume = Utils.CalcVolume(prvItem.Symbol, tempAveragePrice.Value, tempAccumQty.Value);
                        if (prvItem.OrderSideValue == IxnoZa.Structures.OrderSide.Sell)
                            volume = -volume;
                        value += volume;
                    }
                    // Sums within 1e-8 of zero count as no value: a buy leg of 10,000 and a sell
                    // leg of 10,000 give null, while 10,000 and 9,500 give 500.
                    return Math.Abs(value) < 0.00000001 ? null : (double?)value;
                }
                if (this._ve == null)
                    return null;

                var qty = _ve.ConfAccumQty;
                if (qty == 0)
                    return null;
                return Utils.CalcVolume(Symbol, _ve.ConfAveragePrice, qty);
            }
        }

        /// <summary>
        /// Combines StatusValue with _ve's security and group statuses, which stay Unknown without
        /// _ve, and with the text from GetStatusDescription, then passes them to BuildStatusString.
        /// When DateValue is set and falls on a day other than today per ITimeSource, the text is
        /// prefixed with HistoryAbrev4 minus its dots and suffixed with the short date.
        /// </summary>
        public string Status
        {
            get
            {
                var status = VirtualOrderStatus.Unknown;
                var securityStatus = SISecurityStatus.Unknown;
                var groupStatus = QuotationGroupStatusTypes.Unknown;

                status = this.StatusValue;
                if (_ve != null)
                {
                    securityStatus = _ve.StockStatus;
                    groupStatus = _ve.GroupStatus;
                }
                // GetStatusDescription takes the status by ref and may change it, so it must run
                // before BuildStatusString, which then receives the adjusted value.
                string description = GetStatusDescription(ref status);

                string statusText = BuildStatusString(status, securityStatus, groupStatus, description);
                var date = DateValue;
                if (date != DateTime.MinValue)
                    if (date.Date != this._context.Get<ITimeSource>().GetCurrentDateTime().Date)
                        statusText = Resources.HistoryAbrev4.Replace(".", "") + " - " + statusText + " (" + date.ToShortDateString() + ")";

                return statusText;
            }
        }

        /// <summary>
        /// The property is copied into a local for the ref call, so any change GetStatusDescription
        /// makes to the status does not reach _lastStatus.
        /// </summary>
        public string StatusDescription { get { VirtualOrderStatus status = this.StatusValue; return GetStatusDescription(ref status); } }

        public DateTime StatusTime { get { return this._statusTime; } set { this._statusTime = value; } }

        /// <summary>
        /// True if any source carries a message: the secondary error, _vo's error or auth text,
        /// _ve's error, the out-of-limit flags, a Status2 of Sent, or an error code that
        /// HasErrorCodeMessage accepts.
        /// </summary>
        public bool HasStatusMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(_secondaryErrorDescription))
                    return true;

                if (this._vo != null)
                    if (!string.IsNullOrEmpty(this._vo.ErrorDescription) || !string.IsNullOrEmpty(this._vo.AuthText))
                        return true;

                if (this._ve != null)
                    if (!string.IsNullOrEmpty(this._ve.ErrorDescription) || this._ve.OutOfLimPrice || this._ve.OutOfLimPriceLTMPV || _ve.Status2 == VirtualOrderStatus.Sent || HasErrorCodeMessage)
                        return true;

                return false;
            }
        }

        public bool HasErrorCodeMessage
        {
            get
            {
                var ve = this._ve;
                if (ve == null)
                    return false;

                // Only the two rejection codes listed count; every other code, and a missing _ve,
                // give false.
                switch (ve.ErrorCode)
                {
                    case ErrorCodes.BMFBovespaOrderRejected:
                    case ErrorCodes.OphirOrderRejected:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// A plain backing field, _lastStatus, read by Status, StatusDescription, IsComplete and
        /// IsInFinalState.
        /// </summary>
        public VirtualOrderStatus StatusValue { get { return this._lastStatus; } set { this._lastStatus = value; } }

        /// <summary>
        /// Unknown when _ve is missing and for DirectOrder rows; otherwise _ve.Status2.
        /// </summary>
        public VirtualOrderStatus Status2Value { get { return (this._ve == null) ? VirtualOrderStatus.Unknown : (this.UiStrategy == UiStrategy.DirectOrder) ? VirtualOrderStatus.Unknown : _ve.Status2; } }
	}
}
