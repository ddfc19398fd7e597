/*
 * This partial class turns a virtual order's data into per-leg display text and derived values. It
 * shows the selection, used and stop coefficients for a grid. It keeps a newest-first history of
 * past statuses, and it looks up this order's manual real orders in DataManager.RealOrders while
 * holding that collection's lock. It also tracks child real orders and derives open quantities,
 * open prices, the sniper start point, an execution coefficient and OMS span statistics from them.
 * UpdateChildRoItem fills two maps, _openOrders and _sentOrders, and the calculations below read
 * those maps. Cached results use sentinel values to mean "recompute": decimal.MinValue for
 * _localExecCoef, and double.MaxValue/MinValue for the min/max spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using String = System.String;
using Double = System.Double;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Containers;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using LorraLin.Interface.Core.Orders;
using tuple = LorraLin.Common.Utils.tuple;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider
    {

        public Comparer Comparer { get { return _comparer; } }

        public bool IsReturnLeg
        {
            // Integer division splits the legs in half, so this is true only when a revert
            // coefficient exists and the leg is in the second half. With NumLegs 4, indices 2 and
            // 3 are return legs. With NumLegs 3, 3/2 is 1, so indices 1 and 2 are.
            get { return _revCoef.HasValue && SymbolIndex >= NumLegs / 2; }
        }

        public static tuple<long, int> GetKey(IVirtualOrderItem item)
        {
            return item.Key;
        }

        /// <summary>
        /// Builds text of the form "#&lt;id&gt;- SYM1/SYM2 - &lt;date&gt;", separating symbols with
        /// '/' and adding none before the first. A null order yields "(null)". For id 15 with
        /// symbols A and B the result starts "#15- A/B - ". The date part is ChangeDateTime
        /// truncated to midnight and printed in the current culture's default DateTime format.
        /// </summary>
        public static string GetOrderDesc(VirtualOrder vo)
        {
            if (vo == null)
                return "(null)";

            StringBuilder desc = new StringBuilder();
            desc.Append("#" + vo.VirtualOrderID.ToString() + "- ");
            for (int i = 0; i < vo.Symbols.Count; i++)
            {
                if (i != 0)
                    desc.Append( '/' );
                desc.Append( vo.Symbols[i] );
            }

            desc.Append(" - " + vo.ChangeDateTime.Date.ToString());

            return desc.ToString();
        }

        /// <summary>
        /// Display text for the selection coefficient. It returns null on every leg for which
        /// SelCoefValue is null. Otherwise the text is the optional comparer symbol, then the value
        /// formatted by FindBestStrSize with a width of 4, then the optional '*' and '%' markers.
        /// </summary>
        public String SelCoef 
        {
            get 
            {
                double? vSelCoef = SelCoefValue;
                if (!vSelCoef.HasValue)
                    return (null);

                StringBuilder sb = new StringBuilder(6);
                if (!String.IsNullOrEmpty(_comparerSymbol))
                    sb.Append(_comparerSymbol);
                double selCoef = vSelCoef.Value;
                sb.Append(FindBestStrSize(4, selCoef, _coefMarket, _usedCoef));
                // Only the first leg compares the selected and used coefficients. The 0.0001
                // tolerance keeps tiny floating-point differences from adding the '*' marker.
                if (SymbolIndex == 0)
                {
                    if (_selCoef.HasValue && _usedCoef.HasValue && Math.Abs(_selCoef.Value - _usedCoef.Value) > 0.0001)
                        sb.Append('*');
                }

                // The '%' marker depends on the strategy. For DynamicArbitrage, leg 0 checks
                // OrderBuyPerc and leg 1 checks OrderSellPerc. For FinancialTrack, the marker
                // needs a nonzero FinPercentAdder together with a zero InversibleDifferenceTol.
                // Other strategies get no marker.
                switch (StrategyValue)
                {
                    case StrategyAlgorithm.DynamicArbitrage:
                        switch (_symbolIndex)
                        {
                            case 0:
                                if (_vo.OrderBuyPerc != 0)
                                    sb.Append('%');
                                break;

                            case 1:
                                if (_vo.OrderSellPerc != 0)
                                    sb.Append('%');
                                break;
                        }

                        break;

                    case StrategyAlgorithm.FinancialTrack:
                        if (_vo.FinPercentAdder != 0D &&
                            _vo.InversibleDifferenceTol == 0D)
                            sb.Append('%');
                        break;
                }

                return sb.ToString(); 
            }
        }

        public double? SelCoefValue
        {
            // Only two legs carry a coefficient: leg 0 shows _selCoef and leg NumLegs/2 shows
            // _revCoef. With NumLegs 4, index 0 gives the selected value, index 2 the revert
            // value, and indices 1 and 3 give null. When NumLegs is 1, NumLegs/2 is 0, so the
            // first condition already handles index 0.
            get { return SymbolIndex == 0 ? _selCoef : (SymbolIndex == (NumLegs / 2) ? _revCoef : (double?) null); }
        }

        public double? SelCoefValueOnAllRows 
        { 
            get
            {
                // IsReturnLeg already requires _revCoef.HasValue, so reading .Value here cannot
                // hit an empty nullable. Every non-return row falls back to _selCoef.
                if (IsReturnLeg)
                    return _revCoef.Value;
                return _selCoef;
            }
        }

        public double? SelCoefValueOnAllRowsNotInverted
        { 
            get 
            {
                // This test differs from IsReturnLeg. It checks _revCoefNotInv rather than
                // _revCoef, so a second-half leg still gets _selCoefNotInv when the non-inverted
                // revert value is missing.
                if (!_revCoefNotInv.HasValue || SymbolIndex < NumLegs / 2)
                    return _selCoefNotInv;
                return _revCoefNotInv;
            }
        }

        public string SelCoefSource 
        { 
            get 
            { 
                // Chooses the source with the same return-leg rule that SelCoefValueOnAllRows
                // uses, so a value and its source always come from the same side.
                if (IsReturnLeg)
                    return _coefRevertSource;
                return _selCoefSource;
            } 
        }

        public String UsedCoef 
        {
            get 
            {
                // A missing used coefficient and one whose magnitude is below 1e-10 both show as
                // an empty string instead of a number.
                if (!_usedCoef.HasValue)
                    return "";

                double usedCoef = _usedCoef.Value;
                if (Math.Abs(usedCoef) < 0.0000000001)
                    return ""; // Avoid showing something like "E-06".

                StringBuilder sb = new StringBuilder(6);
                // Mirrors SelCoef, but here the used value is formatted and _selCoef is passed as
                // the companion value.
                sb.Append(FindBestStrSize(4, _usedCoef, _coefMarket, _selCoef));

                return sb.ToString();
            } 
        }

        public string UsedCoefSource { get { return _usedCoefSource; } }

        /// <summary>
        /// Text for the loss "send order" threshold, formatted with "N4" using the IFormatProvider
        /// from _context. UnentangledOptions shows PriceSendOrderLoss unless it is NaN. The spread
        /// strategies pick division or difference tolerances according to SpreadMethod. Every other
        /// strategy, and a null order, yields an empty string.
        /// </summary>
        public string StopSendCoef 
        { 
            get
            {
                if (_vo == null)
                    return "";

                var fmt = _context.Get<System.IFormatProvider>();
                switch (StrategyValue)
                {
                    case StrategyAlgorithm.UnentangledOptions:
                        {
                            if (float.IsNaN(_vo.PriceSendOrderLoss))
                                return "";
                            return _vo.PriceSendOrderLoss.ToString("N4", fmt);
                        }

                    case StrategyAlgorithm.SpreadMaker:
                    case StrategyAlgorithm.VariableSpread:
                    case StrategyAlgorithm.ArbitrageSpread:
                        {
                            int symIndex = SymbolIndex;
                            // FixedCoef never shows a threshold. For the BuyLss1Stpv methods, leg
                            // 0 shows the inversible loss division tolerance only when
                            // LossDivisionTol is nonzero. The middle leg (NumLegs/2) shows the
                            // revert value only when RevertDivisionTolOnLoss is not NaN.
                            switch (_vo.SpreadMethod)
                            {
                                case SpreadMethod.FixedCoef:
                                    {
                                        return "";
                                    }

                                case SpreadMethod._BuyLss1Stpv_Experimental:
                                case SpreadMethod.BuyLss1Stpv:
                                    if (symIndex == 0)
                                    {
                                        if (_vo.LossDivisionTol != 0D)
                                            return _vo.InversibleLossDivisionTol.ToString("N4", fmt);
                                    }
                                    else if ((symIndex == NumLegs / 2) && !double.IsNaN(_vo.RevertDivisionTolOnLoss))
                                        return _vo.InversibleRevertDivisionTolOnLoss.ToString("N4", fmt);
                                    break;

                                case SpreadMethod.Linear:
                                case SpreadMethod.LinearDif:
                                case SpreadMethod.DifferenceInverseLoss:
                                case SpreadMethod.LinearInverseLoss:
                                case SpreadMethod.InverseLoss:
                                case SpreadMethod.TargetStopTrigger:
                                case SpreadMethod.NumExecDiff:
                                case SpreadMethod.NumExecDiffInverseLoss:
                                case SpreadMethod.NumExecInverse:
                                case SpreadMethod.NumExecInverseLoss:
                                // Every other SpreadMethod, including values outside the listed
                                // ones, uses difference tolerances. Leg 0 needs a nonzero
                                // InversibleLossDifferenceTol, and the middle leg needs a non-NaN
                                // RevertDifferenceTolOnLoss. Any other leg falls through to an
                                // empty string.
                                default:
                                    if (symIndex == 0)
                                    {
                                        if (_vo.InversibleLossDifferenceTol != 0D)
                                            return _vo.InversibleLossDifferenceTol.ToString("N4", fmt);
                                    }
                                    else if (symIndex == NumLegs / 2
                                        && !double.IsNaN(_vo.RevertDifferenceTolOnLoss))
                                        return _vo.InversibleRevertDifferenceTolOnLoss.ToString("N4", fmt);
                                    break;
                            }

                            break;
                        }
                }

                return "";
            } 
        }

        /// <summary>
        /// Same layout as StopSendCoef, but it reads the stop values: PriceStopLoss for
        /// UnentangledOptions and the stop division or difference tolerances for the spread
        /// strategies.
        /// </summary>
        public string StopTriggerCoef 
        { 
            get
            {
                if (_vo == null)
                    return "";

                var fmt = _context.Get<System.IFormatProvider>();
                switch (StrategyValue)
                {
                    case StrategyAlgorithm.UnentangledOptions:
                        {
                            if (float.IsNaN(_vo.PriceStopLoss))
                                return "";
                            return _vo.PriceStopLoss.ToString("N4", fmt);
                        }

                    case StrategyAlgorithm.SpreadMaker:
                    case StrategyAlgorithm.VariableSpread:
                    case StrategyAlgorithm.ArbitrageSpread:
                        {
                            int symIndex = SymbolIndex;
                            switch (_vo.SpreadMethod)
                            {
                                case SpreadMethod.FixedCoef:
                                    {
                                        return "";
                                    }

                                case SpreadMethod._BuyLss1Stpv_Experimental:
                                case SpreadMethod.BuyLss1Stpv:
                                    if (symIndex == 0)
                                    {
                                        if (_vo.StopDivisionTol != 0D)
                                            return _vo.InversibleStopDivisionTol.ToString("N4", fmt);
                                    }
                                    else if (symIndex == NumLegs / 2
                                        && !double.IsNaN(_vo.RevertDivisionTolOnStop))
                                        return _vo.InversibleRevertDivisionTolOnStop.ToString("N4", fmt);
                                    break;

                                case SpreadMethod.Linear:
                                case SpreadMethod.LinearDif:
                                case SpreadMethod.DifferenceInverseLoss:
                                case SpreadMethod.LinearInverseLoss:
                                case SpreadMethod.InverseLoss:
                                case SpreadMethod.TargetStopTrigger:
                                case SpreadMethod.NumExecDiff:
                                case SpreadMethod.NumExecDiffInverseLoss:
                                case SpreadMethod.NumExecInverse:
                                case SpreadMethod.NumExecInverseLoss:
                                default:
                                    if (symIndex == 0)
                                    {
                                        // StopDifferenceTol is nullable, so leg 0 tests it for
                                        // null instead of zero before printing the inversible
                                        // value.
                                        if (_vo.StopDifferenceTol != null)
                                            return _vo.InversibleStopDifferenceTol.Value.ToString("N4", fmt);
                                    }
                                    else if (symIndex == NumLegs / 2
                                        && !double.IsNaN(_vo.RevertDifferenceTolOnStop))
                                        return _vo.InversibleRevertDifferenceTolOnStop.ToString("N4", fmt);
                                    break;
                            }

                            break;
                        }
                }
                return "";
            } 
        }

        public HighlightInfo HighlightInfo 
        {
            get { return _highlightInfo; }
            set { _highlightInfo = value; }
        }

        public override string ToString()
        {
            return OrderDesc + " " + Date;
        }

        /// <summary>
        /// An order carries two status slots, and a match in either one counts.
        /// </summary>
        public bool HasStatus(VirtualOrderStatus status)
        {
            return StatusValue == status || Status2Value == status;
        }

        /// <summary>
        /// Records a status in _pastStatuses, which is kept sorted newest first. The time is first
        /// converted with ToLocalTime, which treats an Unspecified kind as UTC. Once the list
        /// reaches Config.User.MaxPastStatusCount entries, new statuses are dropped rather than
        /// replacing old ones.
        /// </summary>
        internal void AddPastStatus(VirtualOrderStatus status, String description, DateTime time, SISecurityStatus secStatus, 
            QuotationGroupStatusTypes groupStatus)
        {
            time = time.ToLocalTime();
            if (_pastStatuses.Count >= Config.User.MaxPastStatusCount)
                return;

            // The loop inserts before the first entry that is strictly older. For example, with
            // times [10:05, 10:00], a new 10:02 entry goes in at index 1. An equal time does not
            // stop the loop, so an entry with the same status, description and time is found and
            // ignored. Security and group status are not compared.
            for (int i = 0; i < _pastStatuses.Count; i++)
            {
                PastStatus prevStatus = _pastStatuses[i];
                if (time > prevStatus.Time)
                {
                    _pastStatuses.Insert(i, new PastStatus(status, description, time, secStatus, groupStatus));
                    return;
                }
                else if (prevStatus.Status == status &&
                    prevStatus.Description == description &&
                    prevStatus.Time == time)
                {
                    // Alread have the same status.
                    return;
                }
            }
            _pastStatuses.Add(new PastStatus(status, description, time, secStatus, groupStatus));
        }

        /// <summary>
        /// Takes the security and quotation-group status from the past item's exec report. When
        /// that item has no report, it falls back to TradingAvailability and Normal.
        /// </summary>
        internal void AddPastStatus(VirtualOrderStatus status, String description, DateTime time, VirtualOrderItem pastItem)
        {
            SISecurityStatus secStatus = SISecurityStatus.TradingAvailability;
            QuotationGroupStatusTypes groupStatus = QuotationGroupStatusTypes.Normal;

            VirtualExecReport ver = pastItem.VirtualExecReport;
            if (ver != null)
            {
                secStatus = ver.StockStatus;
                groupStatus = ver.GroupStatus;
            }

            AddPastStatus(status, description, time, secStatus, groupStatus);
        }

        public void SavePastStatus()
        {
            // Snapshots the current status, description and time into the history, using this
            // item's own exec report.
            AddPastStatus(StatusValue, StatusDescription, StatusTime, this);
        }

        /// <summary>
        /// A filter check. An item with no underlying order, or one whose strategy is SpreadMaker,
        /// always passes. Any other item passes only if its order side is in the list.
        /// </summary>
        public bool HasOrderSides(ICollection<OrderSide> list)
        {
            if (_vo == null)
                return true;

            switch (_vo.TargetStrategy)
            {
                case StrategyAlgorithm.SpreadMaker:
                    {
                        return true;
                    }
            }

            return list.Contains(_vo.OrderSide);
        }

        /// <summary>
        /// Matches an account filter against the per-exchange account lists. The blank account
        /// matches immediately when both lists are null or empty. Otherwise it matches an
        /// empty-string entry in the chosen exchange's list. Any other account matches by prefix,
        /// so "12" matches "123".
        /// </summary>
        public bool HasAccountPart(string account, IxnoZa.Structures.Exchange exchange)
        {
            if (_vo == null)
                return false;

            if (account == LorraLin.Interface.Core.TradingClient.BlankAccount)
            {
                if ((_vo.BVSPAccounts == null || _vo.BVSPAccounts.Count == 0)
                    && (_vo.BMFAccounts == null || _vo.BMFAccounts.Count == 0))
                    return true;
            }

            List<string> list;
            switch (exchange)
            {
                case IxnoZa.Structures.Exchange.BM_and_F:
                    list = _vo.BMFAccounts;
                    break;
                case IxnoZa.Structures.Exchange.BOVESPA:
                    list = _vo.BVSPAccounts;
                    break;
                // Exchanges other than BM&F and BOVESPA have no account list, so they never match.
                default:
                    return false;
            }

            if (account == LorraLin.Interface.Core.TradingClient.BlankAccount)
                return list == null ? false : list.Any(delegate(string ac) { return ac != null && ac == ""; });
            else
                return list == null ? false : list.Any(delegate(string ac) { return ac != null && ac.StartsWith(account); });
        }

        /// <summary>
        /// Scans every real order while holding the RealOrders lock. It looks for manual orders on
        /// this symbol and virtual order that are Open, New, QueueNotSent or Pending, and the last
        /// match in enumeration order is returned.
        /// </summary>
        public IRealOrderItem GetOpenManualOrder()
        {
            StringBuilder msg = new StringBuilder();
            IRealOrderItem res = null;
            using (Safe.Lock(DataManager.RealOrders.SyncRoot))
            {
                foreach (IRealOrderItem roItem in DataManager.RealOrders.Data)
                {
                    if (roItem.Manual
                        && roItem.Symbol == Symbol
                        && roItem.VirtualOrderId == VirtualOrderIdValue)
                    {
                        RealOrderStatus status = roItem.Status;
                        if (status == RealOrderStatus.Open
                            || status == RealOrderStatus.New
                            || status == RealOrderStatus.QueueNotSent
                            || status == RealOrderStatus.Pending)
                        {
                            // Each match that gets replaced is appended to msg. Non-empty text
                            // therefore means more than one open manual order was found, and the
                            // error log lists all of them.
                            if (res != null)
                                msg.AppendFormat("#{0} {1}/{2} {3}; ", res.FullRealOrderId, res.CumQty, res.OrderQty, res.Status);
                            res = roItem;
                        }
                    }
                }
            }

            if (msg.Length != 0)
            {
                msg.AppendFormat("#{0} {1}/{2} {3}", res.FullRealOrderId, res.CumQty, res.OrderQty, res.Status);
                Log.Error("Multiplas ordens manuais em aberto foram encontradas. A mais recente será usada: " + msg.ToString());
            }

            return res;
        }

        /// <summary>
        /// Unlike GetOpenManualOrder, this uses IsOpen and also accepts the symbol with an "F"
        /// suffix, but only while nothing has been found yet. After that, only exact-symbol orders
        /// can replace the held one.
        /// </summary>
        public IRealOrderItem GetLastOpenManualOrder()
        {
            IRealOrderItem foundItem = null;
            using (Safe.Lock(DataManager.RealOrders.SyncRoot))
            {
                foreach (IRealOrderItem roItem in DataManager.RealOrders.Data)
                {
                    if (roItem.VirtualOrderId == VirtualOrderIdValue && roItem.Manual && roItem.IsOpen
                        && (roItem.Symbol == Symbol || (roItem.Symbol == Symbol + "F" && foundItem == null)))
                    {
                        if (foundItem != null)
                        {
                            // A missing TransactTime counts as DateTime.MaxValue. The held item is
                            // kept only when it has the exact symbol and a strictly earlier time.
                            // For example, a held exact-symbol order at 10:00 stays against a
                            // 10:05 candidate but is replaced by a 09:55 one.
                            if ((foundItem.TransactTime ?? DateTime.MaxValue) < (roItem.TransactTime ?? DateTime.MaxValue)
                                && foundItem.Symbol == Symbol)
                                continue;
                        }
                        foundItem = roItem;
                    }
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Same filter as GetOpenManualOrder, but it returns every match in a new list owned by the
        /// caller.
        /// </summary>
        public IList<IRealOrderItem> GetOpenManualOrders()
        {
            List<IRealOrderItem> res = new List<IRealOrderItem>();

            using (Safe.Lock(DataManager.RealOrders.SyncRoot))
            {
                foreach (IRealOrderItem roItem in DataManager.RealOrders.Data)
                    if (roItem.Manual && roItem.Symbol == Symbol && roItem.VirtualOrderId == VirtualOrderIdValue)
                    {
                        RealOrderStatus status = roItem.Status;
                        if (status == RealOrderStatus.Open || status == RealOrderStatus.New ||
                            status == RealOrderStatus.QueueNotSent || status == RealOrderStatus.Pending)
                            res.Add(roItem);
                    }
            }

            return res;
        }

        /// <summary>
        /// Walks the OpenOrders collection under this item's SyncRoot and stops at the first manual
        /// order.
        /// </summary>
        public bool HasOpenManualOrders
        {
            get
            {
                using (Safe.LockInternal(SyncRoot))
                {
                    foreach (RealOrderItem roItem in OpenOrders)
                        if (roItem.Manual)
                            return true;
                }

                return false;
            }
        }

        public bool HasOpenOrders
        {
            get
            {
                using (Safe.LockInternal(SyncRoot))
                {
                    // Any single element makes the result true. The loop never gets past the first
                    // item.
                    foreach (RealOrderItem roItem in OpenOrders)
                        return true;
                }

                return false;
            }
        }

        public int? VwapInterval
        {
            get
            {
                // A stored interval of zero means "no VWAP interval", so it is reported as null.
                if (_vo != null && _vo.VwapInterval != 0)
                    return (int?) _vo.VwapInterval;

                return (int?) null;
            }
        }

        /// <summary>
        /// Only the basket strategies keep several accounts per leg, one list per exchange. An
        /// index past the end of the list returns null, and an exchange other than BOVESPA or
        /// BM&amp;F throws. Every other strategy accepts only index 0 and returns null.
        /// </summary>
        internal string GetAccount(int accountIndex, IxnoZa.Structures.Exchange exchange)
        {
            switch (UiStrategy)
            {
                case UiStrategy.BasketShares:
                case UiStrategy.BasketIndexFuture:
                case UiStrategy.BasketIndexDollarFutures:
                    switch (exchange)
                    {
                        case IxnoZa.Structures.Exchange.BOVESPA:
                            return accountIndex < _vo.BVSPAccounts.Count ? _vo.BVSPAccounts[accountIndex] : null;

                        case IxnoZa.Structures.Exchange.BM_and_F:
                            return accountIndex < _vo.BMFAccounts.Count ? _vo.BMFAccounts[accountIndex] : null;

                        default:
                            throw new InvalidOperationException("VirtualOrderItem.GetAccount( int, Exchange ) - Invalid exchange: " +
                                exchange.ToString());
                    }

                default:
                    if (accountIndex != 0)
                        throw new InvalidOperationException("VirtualOrderItem.GetAccount( int, Exchange ) can't be used if order does not have multiple accounts per leg.");

                    // NOTE: There is no exchange specific account on these cases.
                    return null;
            }
        }

        /// <summary>
        /// Splits the open quantity of _openOrders into non-pending and pending totals, using
        /// IsPending. Both outputs start at zero, so an item with no open orders reports 0 and 0.
        /// </summary>
        internal void GetOpenQty(out int openQty, out int pendingOpenQty)
        {
            openQty = 0;
            pendingOpenQty = 0;
            using (Safe.Lock(this.SyncRoot))
            {
                foreach (RealOrderItem roItem in _openOrders.Values)
                {
                    if (!IsPending(roItem))
                    {
                        openQty += roItem.OpenQty;
                    }
                    else
                    {
                        pendingOpenQty += roItem.OpenQty;
                    }
                }
            }
        }

        /// <summary>
        /// Non-pending orders contribute their minimum and maximum limit prices. Pending orders
        /// give a quantity-weighted average instead. For example, pending orders of 100 at 10 and
        /// 300 at 12 give (1000+3600)/400 = 11.5.
        /// </summary>
        internal void GetOpenPx(out double openAgrPx, out double openConsPx, out double pendingOpenPx)
        {
            double minPx = double.MaxValue;
            double maxPx = double.MinValue;
            double pendingTotalPx = 0;
            double pendingTotalQty = 0;
            using (Safe.Lock(this.SyncRoot))
            {
                foreach (RealOrderItem roItem in _openOrders.Values)
                {
                    if (!IsPending(roItem))
                    {
                        if (roItem.PriceLimit < minPx)
                            minPx = roItem.PriceLimit;
                        if (roItem.PriceLimit > maxPx)
                            maxPx = roItem.PriceLimit;
                    }
                    else
                    {
                        int qty = roItem.OpenQty;
                        pendingTotalPx += roItem.PriceLimit * qty;
                        pendingTotalQty += qty;
                    }
                }
            }

            if (pendingTotalQty != 0)
                pendingOpenPx = pendingTotalPx / pendingTotalQty;
            else
                pendingOpenPx = Double.NaN;

            // If there are no non-pending orders, both prices are NaN. If they all share one
            // price, that price is the aggressive price and the conservative price is NaN.
            // Otherwise a buy treats the highest price as aggressive, and a sell treats the lowest
            // as aggressive.
            if (minPx == double.MaxValue)
            {
                openAgrPx = double.NaN;
                openConsPx = double.NaN;
            }
            else if (minPx == maxPx)
            {
                openAgrPx = minPx;
                openConsPx = double.NaN;
            }
            else
            {
                switch (this.OrderSideValue)
                {
                    // Any side other than Sell is handled as Buy.
                    default:
                    case IxnoZa.Structures.OrderSide.Buy:
                        openAgrPx = maxPx;
                        openConsPx = minPx;
                        break;

                    case IxnoZa.Structures.OrderSide.Sell:
                        openAgrPx = minPx;
                        openConsPx = maxPx;
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps _openOrders in step with the child's open state. HasOpenOrderChanged fires only
        /// when the map goes from empty to non-empty, or is empty after a removal. Every child,
        /// open or closed, is recorded in _sentOrders by RealOrderId, which later feeds the sniper,
        /// exec-coefficient and OMS span calculations.
        /// </summary>
        internal void UpdateChildRoItem(RealOrderItem roItem)
        {
            if (roItem.IsOpen)
            {
                bool hadOpenOrders = _openOrders.Count != 0;
                _openOrders[roItem.RealOrderId] = roItem;
                if (!hadOpenOrders)
                    this.HasOpenOrderChanged();
            }
            else
            {
                _openOrders.Remove(roItem.RealOrderId);

                if (_openOrders.Count == 0)
                    HasOpenOrderChanged();
            }

            _sentOrders[roItem.RealOrderId] = roItem;
        }

        /// <summary>
        /// Marks the cached calculations as invalid. Setting _localExecCoef to decimal.MinValue
        /// makes CalcLocalExecCoef run again on its next call.
        /// </summary>
        internal void ResetRoCalculations()
        {
            _roCalculationsValid = false;
            _localExecCoef = decimal.MinValue;
            // When the order's last symbol is RESULT_SYMBOL, the result-line item for that index
            // is passed back to DataManager.VirtualOrders.AddOrUpdate.
            if (_vo.Symbols.Count > 0 && _vo.Symbols[_vo.Symbols.Count - 1] == RESULT_SYMBOL)
            {
                IVirtualOrderItem resultItem = DataManager.GetVirtualOrderItemFor(VirtualOrderIdValue.GetValueOrDefault(), _vo.Symbols.Count - 1);
                if (resultItem != null)
                    DataManager.VirtualOrders.AddOrUpdate(resultItem);
            }

            // The item registered for this index may be composite, in which case its own cached
            // calculations are reset as well.
            IVirtualOrderItem vo = DataManager.GetVirtualOrderItemFor(VirtualOrderIdValue.GetValueOrDefault(), SymbolIndex);
            CompositeVirtualOrderItemBase compVo = vo as CompositeVirtualOrderItemBase;
            if (compVo != null)
                compVo.ResetRoCalculations();
        }

        internal void UpdateRoCalculations()
        {
            using (Safe.Lock(SyncRoot))
            {
                { // Calculate qty of initial aggressor and start point for sniper.
                    double sniperStartPoint = 0;
                    double startPx = 0;
                    // Only sent orders whose reason is SniperStartPoint count. Their filled
                    // quantities are summed, and price times quantity is accumulated so an average
                    // price can be taken.
                    foreach (RealOrderItem roItem in _sentOrders.Values)
                    {
                        RealOrder realOrder = roItem.RealOrder;
                        if (realOrder != null && realOrder.OrderReason == OrderReason.SniperStartPoint)
                        {
                            if (roItem.CumQty.HasValue)
                            {
                                sniperStartPoint += roItem.CumQty.Value;
                                if (roItem.AvgPx.HasValue)
                                    startPx += roItem.AvgPx.Value * roItem.CumQty.Value;
                            }
                        }
                    }

                    // Adding 0.5 before the cast rounds positive totals, so 149.6 becomes 150. A
                    // total that rounds to zero stores int.MinValue and double.MinValue, meaning
                    // no start point.
                    _startSniperQty = (int)(sniperStartPoint + 0.5);
                    if (_startSniperQty != 0)
                        _startSniperPx = startPx / sniperStartPoint;
                    else
                    {
                        _startSniperQty = int.MinValue;
                        _startSniperPx = double.MinValue;
                    }
                }

                _roCalculationsValid = true;
            }
        }

        /// <summary>
        /// Computes the value lazily under SyncRoot. It is set to decimal.MaxValue before any early
        /// exit, so once a reset has happened this runs at most once, and MaxValue means "computed,
        /// no coefficient".
        /// </summary>
        private void CalcLocalExecCoef()
        {
            using (Safe.Lock(this.SyncRoot))
            {
                if (_localExecCoef != decimal.MinValue)
                    return;

                _localExecCoef = decimal.MaxValue;
                    
                if (_vo == null)
                    return;

                // Only dynamic spread calculates execution coefficient.
                switch (_vo.TargetStrategy)
                {
                    case StrategyAlgorithm.DynamicSpread:
                        {
                            // Only the result line of a DynamicSpread order computes a
                            // coefficient, and only when its strategy reports CanGetExecCoef.
                            if (!this.IsResultLine)
                                break;

                            IStrategy strategy = DataManager.GetStrategy(this);
                            if (strategy == null || !strategy.CanGetExecCoef)
                                break;

                            long voId = VirtualOrderIdValue ?? -1;
                            string errorMsg = null;
                            ExecutionList execList = DataManager.GetExecList(voId, _sentOrders.Values.Cast<IRealOrderItem>(), false, ref errorMsg);
                            if (execList == null)
                                break;

                            // If any symbol in the execution list has no execution, the method
                            // stops and the coefficient stays at MaxValue.
                            for (int i = 0; i < execList.Symbols.Count; ++i)
                            {
                                IExecution symbolExec = execList[i];
                                if (symbolExec == null)
                                    return;
                            }

                            decimal res = strategy.GetExecCoef(execList, out errorMsg);

                            // The strategy returns decimal.MinValue when it has no coefficient.
                            // Storing that would reset the sentinel, so it is skipped.
                            if (res != decimal.MinValue)
                                _localExecCoef = res;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Puts both span bounds back to their sentinels, so the next read rebuilds them from
        /// _sentOrders.
        /// </summary>
        internal void DirtyMinMaxOmsSpan()
        {
            _minOmsSpan = double.MaxValue;
            _maxOmsSpan = double.MinValue;
        }

        /// <summary>
        /// Text of the form "min - avg - max" for OMS spans. The average comes from _summedOmsSpan
        /// and _numOmsSpans, which are set from outside, while min and max are rebuilt from sent
        /// orders when they are at their sentinels.
        /// </summary>
        public String OmsSpan
        {
            get
            {
                if (_numOmsSpans == 0)
                    return null;

                // The count is checked again under both the RealOrders lock and this item's lock.
                // If no sent order has a span after the rebuild, the sentinels remain and "Invalid
                // min/max" is returned.
                using (Safe.LockMulti(DataManager.RealOrders.SyncRoot, SyncRoot))
                {
                    if (_numOmsSpans == 0)
                        return null;

                    if (_minOmsSpan == double.MaxValue || _maxOmsSpan == double.MinValue)
                    {
                        UpdateMinMaxOmsSpan();
                        if (_minOmsSpan == double.MaxValue || _maxOmsSpan == double.MinValue)
                            return "Invalid min/max";
                    }
                    var minStr = LorraLin.Common.Print.PrintTimeInSeconds(_minOmsSpan);
                    var avgStr = LorraLin.Common.Print.PrintTimeInSeconds(_summedOmsSpan / _numOmsSpans);
                    var maxStr = LorraLin.Common.Print.PrintTimeInSeconds(_maxOmsSpan);
                    return String.Format("{0} - {1} - {2}", minStr, avgStr, maxStr);
                }
            }
        }

        public double? OmsSpanUnformatted
        {
            get
            {
                if (_numOmsSpans == 0)
                    return null;

                double? res;
                // The rebuild of min and max happens as a side effect here, but only the average
                // is returned.
                using (Safe.LockMulti(DataManager.RealOrders.SyncRoot, SyncRoot))
                {
                    if (_minOmsSpan == double.MaxValue || _maxOmsSpan == double.MinValue)
                        UpdateMinMaxOmsSpan();

                    res = _summedOmsSpan / _numOmsSpans;
                }
                return (res);
            }
        }

        public int NumOmsSpans
        {
            get { return _numOmsSpans; }
            set { _numOmsSpans = value; }
        }

        /// <summary>
        /// Reads without a lock first. It rebuilds under SyncRoot only when the value is at its
        /// sentinel, and still returns double.MaxValue if no sent order has a span.
        /// </summary>
        public double MinOmsSpan
        {
            get
            {
                double result = _minOmsSpan;
                if (result != double.MaxValue)
                    return result;

                using (Safe.Lock(SyncRoot))
                {
                    UpdateMinMaxOmsSpan();
                    return _minOmsSpan;
                }
            }
        }

        public double MaxOmsSpan
        {
            get
            {
                double result = _maxOmsSpan;
                if (result != double.MinValue)
                    return result;

                using (Safe.Lock(SyncRoot))
                {
                    UpdateMinMaxOmsSpan();
                    return _maxOmsSpan;
                }
            }
        }

        public double SummedOmsSpan
        {
            get { return _summedOmsSpan; }
            set { _summedOmsSpan = value; }
        }

        internal bool MinMaxOmsSpanCalculated 
        { 
            // True when either bound has left its sentinel value.
            get { return _minOmsSpan != double.MaxValue || _maxOmsSpan != double.MinValue; } 
        }

        /// <summary>
        /// Rebuilds both bounds from _sentOrders and expects the caller to hold SyncRoot. Null
        /// spans are skipped, so spans of 0.2, null and 0.5 give a minimum of 0.2 and a maximum of
        /// 0.5.
        /// </summary>
        private void UpdateMinMaxOmsSpan()
        {
            _minOmsSpan = double.MaxValue;
            _maxOmsSpan = double.MinValue;
            foreach (RealOrderItem sentOrder in _sentOrders.Values)
            {
                double? omsSpan = sentOrder.OmsSpan;
                if (omsSpan < _minOmsSpan && omsSpan != null)
                    _minOmsSpan = omsSpan ?? double.MaxValue;
                if (omsSpan > _maxOmsSpan && omsSpan != null)
                    _maxOmsSpan = omsSpan ?? double.MinValue;
            }
        }

        private void OnReplace(object sender, object userData)
        {
        }

        /// <summary>
        /// Fetches RobotAlgoControl from _context and suspends only this item, wrapped as a
        /// one-element sequence.
        /// </summary>
        private void OnSuspend(object sender, object userData)
        {
            var algoControl = _context.Get<Robot.Orders.RobotAlgoControl>();
            algoControl.Suspend(SingleEnumerable.Create(this));
        }

        /// <summary>
        /// The counterpart of OnSuspend: it resumes only this item through the same control.
        /// </summary>
        private void OnResume(object sender, object userData)
        {
            var algoControl = _context.Get<Robot.Orders.RobotAlgoControl>();
            algoControl.Resume(SingleEnumerable.Create(this));
        }

        private void OnHide(object sender, object userData)
        {
        }

        private void OnCancel(object sender, object userData)
        {
        }

        private void OnViewSentOrders(object sender, object userData)
        {
        }

        /// <summary>
        /// Returns an empty string when there is no order or the symbol index is out of range. A
        /// trailing underscore is removed, so "ABC_" becomes "ABC".
        /// </summary>
        private string GetSymbol()
        {
            if (_vo == null || _vo.Symbols.Count <= _symbolIndex)
                return "";

            string symbol = _vo.Symbols[_symbolIndex];
            if (symbol.EndsWith("_"))
                return symbol.Substring(0, symbol.Length - 1);
            if (symbol.EndsWith(" _"))
                return symbol.Substring(0, symbol.Length - 2);

            return symbol;
        }

        /// <summary>
        /// Returns the opposite side. Any value other than Buy, not just Sell, maps to Buy.
        /// </summary>
        private IxnoZa.Structures.OrderSide Not(IxnoZa.Structures.OrderSide value)
        {
            switch (value)
            {
                case IxnoZa.Structures.OrderSide.Buy:
                    return IxnoZa.Structures.OrderSide.Sell;

                default:
                case IxnoZa.Structures.OrderSide.Sell:
                    return IxnoZa.Structures.OrderSide.Buy;
            }
        }
    }
}
