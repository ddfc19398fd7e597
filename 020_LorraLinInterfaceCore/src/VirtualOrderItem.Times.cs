/*
 * Exposes the time, date, status and coefficient values that a virtual order item shows, read
 * mostly from the backing virtual order (_vo), its latest execution report (_ve) and the robot
 * order adapter. Most getters fall back to MinValue, MaxValue, an empty string or null when the
 * order or a timestamp is missing. GetStatusDescription and CorrectStatus turn raw statuses and
 * report fields into the status shown to the user. GetStatusDescription reads the open-order count
 * under SyncRoot, which is the sent-orders collection. Each time a non-null VirtualOrder is
 * assigned, its setter caches the corrected status, recomputes the selected and revert
 * coefficients with their labels, the comparer and the currency prefix, and calls UpdateProgress
 * when the order quantities changed.
 */
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
    /// <summary>
    /// Item de ordem virtual.
    /// </summary>
    partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider {

        #region Properties
        /// <summary>
        /// Builds a ", "-joined text from several sources in a fixed order. Status is passed by
        /// ref, so the caller sees Cancelled turned into CancelLockingPending while sent orders
        /// remain open. Example: Cancelled with 2 open orders changes status to
        /// CancelLockingPending, and the first segment is the pending message plural-formatted for
        /// 2.
        /// </summary>
        public String GetStatusDescription(ref VirtualOrderStatus status) {
            SeparatorStringBuilder res = new SeparatorStringBuilder(", ");
            if(status == VirtualOrderStatus.Cancelled) {
                int openOrders;
                // The count is read under the same SyncRoot lock used for the sent orders. Only
                // the integer is copied out, so the message is formatted outside the lock.
                using(Safe.Lock(SyncRoot)) {
                    openOrders = OpenOrders.Count;
                }
                if(openOrders != 0) {
                    status = VirtualOrderStatus.CancelLockingPending;
                    res.Append(Print.PluralFormat(Resources.CancelPendingBecauseOfOpenSentOrders, openOrders));
                }
            }

            // Trailing punctuation is trimmed so the segment joins cleanly with the ", "
            // separator; "Rejected." becomes "Rejected".
            if(_ve != null  &&  !String.IsNullOrEmpty(_ve.ErrorDescription)) {
                String s = _ve.ErrorDescription;
                s = s.TrimEnd('!', '.', ',', ';');
                res.Append(s);
            }

            // Order-level error and authorization texts are appended only for items whose symbol
            // index is zero or negative. Legs with index 1 or higher therefore do not repeat them.
            if(_symbolIndex <= 0  &&  _vo != null  &&  !String.IsNullOrEmpty(_vo.ErrorDescription)) {
                res.Append(_vo.ErrorDescription);
            }

            if(_symbolIndex <= 0  &&  _vo != null  &&  !String.IsNullOrEmpty(_vo.AuthText)) {
                res.Append(_vo.AuthText);
            }

            if(!String.IsNullOrEmpty(_secondaryErrorDescription)) {
                res.Append(_secondaryErrorDescription);
            }

            if(_ve != null) {
                // The field is read once into a local, so every check below reads the same report.
                VirtualExecReport ve = _ve;
                if(ve.OutOfLimPrice)
                    res.Append(Resources.StatusOutOfLimPrice);
                if(ve.OutOfLimPriceLTMPV)
                    res.Append(Resources.StatusOutOfLimPriceLTMPV);
                if(ve.ErrorCode == ErrorCodes.WaitingForStartTime)
                    res.Append(Resources.WaitingForStartTimeRobotStatus);
                if(ve.ErrorCode == ErrorCodes.AfterEndTime)
                    res.Append(Resources.AfterEndTimeRobotStatus);
                // A trader attribution is added only when the report's trader differs from
                // TraderIdOnly and TraderIdOnly is not empty. Statuses other than the four listed
                // add nothing.
                if(ve.TraderID != TraderIdOnly  &&  !String.IsNullOrEmpty(TraderIdOnly)) {
                    switch(ve.Status) {
                        case VirtualOrderStatus.Active:
                            res.Append(Resources.ActivatedBy + ": " + ve.TraderID);
                            break;
                        case VirtualOrderStatus.Inactive:
                            res.Append(Resources.InactivatedBy + ": " + ve.TraderID);
                            break;
                        case VirtualOrderStatus.Cancelled:
                            res.Append(Resources.CancelledBy + ": " + ve.TraderID);
                            break;
                        case VirtualOrderStatus.Error:
                            res.Append(Resources.InErrorBy + ": " + ve.TraderID);
                            break;
                    }
                }
            }
            return res.ToString();
        }

        /// <summary>
        /// For direct orders the shown status comes from quantities rather than the reported value.
        /// Open orders give Active, any confirmed quantity gives SentAndExecuted, any sent quantity
        /// gives Active, and otherwise the status is Inactive. Unknown is first replaced by
        /// StatusValue, and statuses other than Unknown..OK and Active (final ones included) pass through unchanged.
        /// </summary>
        public VirtualOrderStatus CorrectStatus(VirtualOrderStatus status) {
            // The quantity-based correction applies only to the DirectOrder UI strategy. Other
            // strategies skip straight to the bypass rule below.
            UiStrategy ust = UiStrategy;
            if(ust == UiStrategy.DirectOrder) {
                if(status == VirtualOrderStatus.Unknown) {
                    status = StatusValue;
                }
                // Because && binds tighter than ||, this reads as "between Unknown and OK
                // inclusive, or Active".
                if(status >= VirtualOrderStatus.Unknown  &&  status <= VirtualOrderStatus.OK  ||  status == VirtualOrderStatus.Active) {
                    // The order of checks decides the result. Open orders give Active even if some
                    // quantity was confirmed. With no open orders, confirmed 100 gives
                    // SentAndExecuted, sent 100 with confirmed 0 gives Active, and all zeros give
                    // Inactive.
                    if(HasOpenOrders) { 
                        return VirtualOrderStatus.Active;
                    }
                    if(ConfAccumQtyValue > 0) { 
                        return VirtualOrderStatus.SentAndExecuted;
                    }
                    if(SentAccumQty > ConfAccumQtyValue) {
                        return VirtualOrderStatus.Active;
                    } 
                    if(SentAccumQty > 0) {
                        return VirtualOrderStatus.Active;
                    }
                    return VirtualOrderStatus.Inactive;
                }
            }

            // Applies to every strategy. When ForceByPassXP is set but ByPassXP is not,
            // CancelByExitPremium is shown as CancelByBypass, and a null ErrorDescription on the
            // order is replaced with an empty string.
            if(_vo != null  &&  _vo.ForceByPassXP  &&  !_vo.ByPassXP  &&  status == VirtualOrderStatus.CancelByExitPremium) { 
                status = VirtualOrderStatus.CancelByBypass;
                if(_vo.ErrorDescription == null)
                    _vo.ErrorDescription = "";
            }

            return status;
        }

        /// <summary>
        /// Returns an empty string without a report. With no hops it returns only the local sending
        /// time, or empty if that time is MinValue. With hops it appends them in parentheses as
        /// "compId time", for example "10:15:02.123 (A 10:15:02.200, B 10:15:02.250)". Hop times
        /// are formatted as stored, without ToLocalTime. If the sending time is MinValue but hops
        /// exist, the text starts with " (".
        /// </summary>
        public String SendingTime {
            get {
                if(_ve == null) {
                    return "";
                }
                if(_ve.Hops.Count == 0) {
                    if(_ve.SendingTime != DateTime.MinValue) {
                        return _ve.SendingTime.ToLocalTime().ToString("HH:mm:ss.fff");
                    } else {
                        return "";
                    }
                }
                StringBuilder sb = new StringBuilder();
                if(_ve.SendingTime != DateTime.MinValue) {
                    sb.Append(_ve.SendingTime.ToLocalTime().ToString("HH:mm:ss.fff"));
                }
                sb.Append(" (");
                for(int i = 0; i < _ve.Hops.Count; i++) {
                    Hop hop = _ve.Hops[i];
                    if(i != 0) 
                        sb.Append(", ");
                    sb.AppendFormat("{0} {1}", hop.HopCompID, hop.HopSendingTime.ToString("HH:mm:ss.fff"));
                }
                sb.Append(")");
                return sb.ToString();
            }
        }

        /// <summary>
        /// The robot order's creation time wins when set, then the virtual order's.
        /// DateTime.MaxValue is returned when neither has a value. The setter writes only to the
        /// robot order, so a later read returns the set value unless it is MinValue.
        /// </summary>
        public DateTime CreateTime {
            get {
                if(_robotOrder.CreateDateTime != DateTime.MinValue)
                    return _robotOrder.CreateDateTime;
                if(_vo == null)
                    return DateTime.MaxValue;
                DateTime res = _vo.CreateDateTime;
                if(res == DateTime.MinValue)
                    return DateTime.MaxValue;
                return res;
            }
            set {
                _robotOrder.CreateDateTime = value;
            }
        }

        public TimeSpan StartTime {
            get {
                ITimeSource ts = _context.Get<ITimeSource>();
                if(_vo == null) {
                    return TimeSpan.MinValue;
                }
                // Formatting as HH:mm:ss and parsing back drops the date and sub-second part, so
                // 09:30:15.500 becomes a TimeSpan of 09:30:15. Returns TimeSpan.MinValue when
                // there is no order.
                return TimeSpan.Parse(_vo.StartTime.ToString("HH:mm:ss"));
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        public DateTime StartTimeDate {
            get {
                ITimeSource ts = _context.Get<ITimeSource>();
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                // Uses the ITimeSource clock. If the order has no creation date or was created
                // today, it returns the order's StartTime. Otherwise it returns the creation
                // timestamp, so an order created on an earlier day reports when it was created.
                if(_vo.CreateDateTime == DateTime.MinValue || ts.GetCurrentDateTime().Date == _vo.CreateDateTime.Date) {
                    return _vo.StartTime;
                } else {
                    return _vo.CreateDateTime;
                }
            }
        }
        
        public String SuspendTime {
            get {
                // Returns empty when there is no order or the suspend time of day is exactly
                // midnight. A suspend time of 00:00:00 is therefore shown the same as no suspend
                // time.
                if(_vo == null || _vo.SuspendTime.TimeOfDay.Ticks == 0) {
                    return "";
                }
                return _vo.SuspendTime.ToString("HH:mm:ss");
            }
        }
        
        /// <summary>
        /// EndDayTime takes priority. The date of Endtime is used only when EndDayTime is MinValue.
        /// Returns null rather than empty when there is no order, and formats with the current
        /// culture's short date.
        /// </summary>
        public String EndDateString {
            get {
                if(_vo == null)
                    return null;
                if(_vo.EndDayTime == DateTime.MinValue)
                    return _vo.Endtime.Date.ToShortDateString();
                else
                    return _vo.EndDayTime.Date.ToShortDateString();
            }
        }
        
        /// <summary>
        /// Returns the creation date, or today's date when the order has none. Today comes from
        /// DateTime.Today, not the ITimeSource used elsewhere in this file.
        /// </summary>
        public String StartDateString {
            get {
                if(_vo == null)
                    return null;
                if(_vo.CreateDateTime == DateTime.MinValue)
                    return DateTime.Today.ToShortDateString();
                else
                    return _vo.CreateDateTime.Date.ToShortDateString();
            }
        }

        public DateTime StartTimeValue {
            get {
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                return _vo.StartTime;
            }
        }

        public TimeSpan EndTime {
            get {
                if(_vo == null) {
                    return TimeSpan.MinValue;
                }
                // Same round trip as StartTime: only hours, minutes and seconds of Endtime
                // survive, and TimeSpan.MinValue is returned without an order.
                return TimeSpan.Parse(_vo.Endtime.ToString("HH:mm:ss"));
            }
        }

        public DateTime EndDate {
            get {
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                // Same priority as EndDateString, returning the date part as a DateTime.
                if(_vo.EndDayTime == DateTime.MinValue)
                    return _vo.Endtime.Date;
                else
                    return _vo.EndDayTime.Date;
            }
        }

        /// <summary>
        /// Data/hora de encerramento.
        /// </summary>
        public DateTime EndDateTime {
            get {
                ITimeSource ts = _context.Get<ITimeSource>();
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                // Returns Endtime with its time of day when EndDayTime is unset; otherwise it
                // returns EndDayTime.
                if(_vo.EndDayTime == DateTime.MinValue) {
                    return _vo.Endtime;
                } else {
                    if(ts.GetCurrentDateTime().Date == _vo.EndDayTime.Date) {
                        return _vo.EndDayTime;
                    } else
                        return _vo.EndDayTime;
                }
            }
        }

        public DateTime StartDate {
            get {
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                // Same fallback as StartDateString, returning DateTime.Today when there is no
                // creation date.
                if(_vo.CreateDateTime == DateTime.MinValue)
                    return DateTime.Today;
                else
                    return _vo.CreateDateTime.Date;
            }
        }

        /// <summary>
        /// Data/hora de encerramento.
        /// </summary>
        public DateTime EndDayTime {
            get {
                if(_vo == null) {
                    return DateTime.MinValue;
                }
                // Returns the raw EndDayTime, which may be MinValue when unset; callers above
                // treat MinValue as "not set".
                return _vo.EndDayTime;
            }
        }

        /// <summary>
        /// Data/hora de encerramento.
        /// </summary>
        public DateTime EndTimeValue {
            get {
                if(_vo == null)
                    return DateTime.MinValue;
                // When the item's _date is a later day than Endtime's date, the end time of day is
                // moved onto _date. Example: Endtime at 17:00 on day D with _date on day D+1 gives
                // D+1 at 17:00. An earlier or equal _date leaves Endtime unchanged, as does a
                // MinValue _date.
                DateTime value = _vo.Endtime;
                if(_date > value.Date)
                    value = _date.Add(value.TimeOfDay);
                return value;
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        public String Date {
            get {
                // In demo mode the date column is blanked.
                if(Config.Application.DemoMode) 
                    return "";
                return this.DateValue.ToShortDateString();
            }
        }

        public DateTime DateValue {
            get {
                // Priority: an explicitly set _date, then the order's change time converted to a
                // local date, then the start date passed through Utils.GetProbablyLocalTime, else
                // MinValue. Setting MinValue through the setter brings back this fallback chain.
                if(_date != DateTime.MinValue)
                    return _date;
                if(_vo != null) {
                    if(_vo.ChangeDateTime != DateTime.MinValue) {
                        return _vo.ChangeDateTime.ToLocalTime().Date;
                    }
                    return Utils.GetProbablyLocalTime(_vo.StartTime.Date);
                }
                return DateTime.MinValue;
            }
            set {
                _date = value;
            }
        }

        public String LastRealSendTime {
            get {
                // An unset (MinValue) send time shows as empty; otherwise it is formatted by
                // Utils.PrintTimeWithSeconds.
                if(_lastRealSendTime == DateTime.MinValue)
                    return "";
                return Utils.PrintTimeWithSeconds(_lastRealSendTime, true);
            }
        }

        public DateTime LastRealSendTimeValue {
            get {
                return _lastRealSendTime;
            }
            set {
                _lastRealSendTime = value;
            }
        }

        public String LastRealExecTime {
            get {
                // Same empty-on-MinValue rule as LastRealSendTime, applied to the last execution
                // time.
                if(_lastRealExecTime == DateTime.MinValue)
                    return "";
                return Utils.PrintTimeWithSeconds(_lastRealExecTime, true);
            }
        }

        public DateTime LastRealExecTimeValue {
            get {
                return _lastRealExecTime;
            }
            set {
                _lastRealExecTime = value;
            }
        }

        public object SyncRoot {
            get {
                // The lock object is the sent-orders collection itself. GetStatusDescription locks
                // on it before counting OpenOrders.
                return _sentOrders;
            }
        }

        public bool IsFractionaryLeg {
            get {
                // True only for the item at symbol index 1, when the order has at least two
                // symbols and the second equals the first plus "F". Example: symbols "ABC" and
                // "ABCF" make index 1 true, and index 0 is always false.
                if(_symbolIndex != 1)
                    return false;
                return _vo != null  &&  _vo.Symbols.Count >= 2  &&  _vo.Symbols[0] + "F" == _vo.Symbols[1];
            }
        }

        /// <summary>
        /// Ordem conhecida pelo motor.
        /// </summary>
        public bool KnownByRobot {
            get {
                // The original id is preferred. The current id is used when the original is null
                // or 0. The order counts as known when the chosen id is non-negative. Example:
                // original 0 with current -5 gives false, and original null with current 12 gives
                // true.
                long? orderID = this.OrigVirtualOrderIdValue;
                if(orderID == null || orderID.Value == 0) 
                    orderID = this.VirtualOrderIdValue;
                if(orderID == null) 
                    return false;
                return (orderID.Value >= 0);
            }
        }

        /// <summary>
        /// Chave da ordem.
        /// </summary>
        public tuple<long, int> Key {
            get {
                // The key pairs the order's VirtualOrderID with this item's SymbolIndex, so each
                // leg of one order gets a distinct key. Without an order it is (-1, -1).
                if(_vo == null) {
                    return new tuple<long, int>(-1, -1);
                }
                return new tuple<long, int>(((Order)_vo).VirtualOrderID, SymbolIndex);
            }
        }

        public IList<VirtualOrderItem> BaseVoItems {
            get {
                // A single item exposes itself as a one-element list.
                return SingleList.Build(this);
            }
        }

        public IRobotOrder RobotOrder {
            get {
                return _robotOrder;
            }
        }

        public Feeding.ISecurity Security {
            get {
                return _security;
            }
            set {
                _security = value;
            }
        }

        public VoRobotOrderAdapter RobotOrderAdapter {
            get {
                return _robotOrder;
            }
            // Replaces the adapter that both RobotOrder and CreateTime read from.
            set {
                _robotOrder = value;
            }
        }

        public IVirtualOrderItem Parent {
            get {
                return _parent;
            }
            set {
                _parent = value;
            }
        }

        public IList<IVirtualOrderItem> LinkedUpdates {
            get {
                return _linkedUpdates;
            }
        }
        #endregion

        public int SymbolIndex {
            get {
                return _symbolIndex;
            }
            set {
                _symbolIndex = value;
            }
        }

        public VirtualOrder VirtualOrder {
            get { 
                return _vo; 
            }
            set {
                // Null assignments are ignored, so this setter never clears _vo.
                if(value == null)
                    return;
                VirtualOrder prev = _vo;
                // _vo is assigned before CorrectStatus runs because CorrectStatus reads _vo for
                // the bypass rule. Calling it first would evaluate the previous order.
                _vo = value;
                _lastWasVo = true;
                _lastStatus = this.CorrectStatus(value.Status);
                VirtualOrder newVo = value;
                // newOnly is true on the first assignment or when the order quantities differ from
                // the previous order's. It gates UpdateProgress at the end of the setter.
                bool newOnly = prev == null  ||  !ArrayUtils.AreEqual(prev.OrderQtys, value.OrderQtys);

                int buyIdx, sellIdx;
                // Symbol 1 is normally treated as the buy leg and symbol 0 as the sell leg;
                // InvertOnInterface swaps them. The indices are used only to build the spread
                // labels below.
                if(!newVo.InvertOnInterface) {
                    buyIdx = 1;
                    sellIdx = 0;
                } else {
                    buyIdx = 0;
                    sellIdx = 1;
                }
                // Each branch sets the selected coefficient and its label. When a branch's
                // conditions all fail, as with StopLoss with both prices zero or GiroCart with
                // both values zero, the previous coefficient and label are kept.
                switch(newVo.TargetStrategy) {
                    case StrategyAlgorithm.StopLoss:
                        if(_vo.PriceStopLoss != 0) {
                            _selCoef = FilterInvalidValues(_vo.PriceStopLoss);
                            _selCoefSource = "Disparo do Stop Loss";
                        }
                        if(_vo.PriceSendOrderLoss != 0) {
                            _usedCoef = FilterInvalidValues(_vo.PriceSendOrderLoss);
                            _usedCoefSource = "Limite do Stop Loss";
                        }
                        break;
                    case StrategyAlgorithm.GiroCart:
                        if(_vo.InversibleDifferenceTol != 0) {
                            _selCoef = FilterInvalidValues(_vo.InversibleDifferenceTol);
                            _selCoefSource = "Giro de Carteira - Aporte 'Financeiro'";
                        } else if(_vo.FinPercentAdder != 0) {
                            _selCoef = FilterInvalidValues(_vo.FinPercentAdder);
                            _selCoefSource = "Giro de Carteira - Aporte 'Porcentagem'";
                        }
                        break;
                    case StrategyAlgorithm.RelaxPrice:
                    // Leg 0 takes the buy difference, falling back to the buy percentage; leg 1
                    // takes the sell values the same way. Any other index clears the coefficient.
                    // These values are not passed through FilterInvalidValues.
                    case StrategyAlgorithm.RelaxPriceLegs: {
                            if(newVo != null) {
                                switch(_symbolIndex) {
                                    case 0:
                                        if(newVo.OrderBuyDif != 0) {
                                            _selCoef = newVo.OrderBuyDif;
                                            _selCoefSource = "Dif. p/ preço de referência na compra";
                                        } else if(newVo.OrderBuyPerc != 0) {
                                            _selCoef = newVo.OrderBuyPerc;
                                            _selCoefSource = "% sobre preço de referência na compra";
                                        }
                                        break;
                                    case 1:
                                        if(newVo.OrderSellDif != 0) {
                                            _selCoef = newVo.OrderSellDif;
                                            _selCoefSource = "Dif. p/ preço de referência na venda";
                                        } else if(newVo.OrderSellPerc != 0) {
                                            _selCoef = newVo.OrderSellPerc;
                                            _selCoefSource = "% sobre preço de referência na venda";
                                        }
                                        break;
                                    default:
                                        _selCoef = null;
                                        _selCoefSource = null;
                                        break;
                                }
                            }
                            break;
                        }
                    case StrategyAlgorithm.SingleLeg:
                    case StrategyAlgorithm.SpreadMultiLeg:
                    case StrategyAlgorithm.TWAP:
                    case StrategyAlgorithm.VWAP:
                    case StrategyAlgorithm.Pov:
                    case StrategyAlgorithm.Iceberg:
                    case StrategyAlgorithm.Sniper:
                    case StrategyAlgorithm.Hunter:
                    case StrategyAlgorithm.Accumulator:
                    case StrategyAlgorithm.Pegged:
                    case StrategyAlgorithm.Stealth:
                    case StrategyAlgorithm.OpeningAuction:
                    case StrategyAlgorithm.ClosingAuction:
                    case StrategyAlgorithm.Basket:
                    case StrategyAlgorithm.Scheduled:
                    case StrategyAlgorithm.Liquidity:
                        double limitOfLeg = 0;
                        // The index is clamped to 0, so a negative symbol index reads the first
                        // price limit. An index past the list, or a zero limit, clears the
                        // coefficient and its label.
                        int i = Math.Max(0, _symbolIndex);
                        if(i < _vo.PriceLimits.Count)
                            limitOfLeg = _vo.PriceLimits[i];
                        if(limitOfLeg != 0) {
                            _selCoef = limitOfLeg;
                            _selCoefSource = Resources.PriceLimitTitle;
                        } else {
                            _selCoef = null;
                            _selCoefSource = null;
                        }
                        break;
                    default:
                        // Strategies not listed above choose by spread method. The difference
                        // family sets both the inverse and non-inverse entry coefficients and the
                        // revert coefficients. With two or more symbols it appends "buy - sell" to
                        // the label.
                        switch(_vo.SpreadMethod) {
                            case SpreadMethod.PriceSpread:
                            case SpreadMethod.TestEqual:
                            case SpreadMethod.GSpread:
                            case SpreadMethod.DeltaNeutro:
                            case SpreadMethod.StatArb:
                            case SpreadMethod.Additive:
                            case SpreadMethod.SpurBestPrice:
                            case SpreadMethod.CarteiraTrader:
                            case SpreadMethod.PcaArb:
                            case SpreadMethod.SzScore: {
                                    _selCoef = FilterInvalidValues(_vo.InversibleDifferenceTol);
                                    _selCoefNotInv = FilterInvalidValues(_vo.DifferenceTol);
                                    _selCoefSource = Resources.Difference;

                                    _revCoef = FilterInvalidValues(_vo.InversibleRevertDifferenceTol);
                                    _revCoefNotInv = FilterInvalidValues(_vo.RevertDifferenceTol);
                                    _coefRevertSource = Resources.ExitGain + " - " + Resources.Difference;

                                    if(_vo.Symbols.Count >= 2) {
                                        _selCoefSource += " " + _vo.Symbols[buyIdx] + " - " + _vo.Symbols[sellIdx];
                                    }
                                    break;
                                }
                            // The ratio family mirrors the difference family but uses the division
                            // tolerances and joins the symbols with " / ".
                            case SpreadMethod.Percent:
                            case SpreadMethod.TestDivision:
                            case SpreadMethod.Multiplicative: {
                                    _selCoef = FilterInvalidValues(_vo.InversibleDivisionTol);
                                    _selCoefNotInv = FilterInvalidValues(_vo.DivisionTol);
                                    _selCoefSource = Resources.Ratio;

                                    _revCoef = FilterInvalidValues(_vo.InversibleRevertDivisionTol);
                                    _revCoefNotInv = FilterInvalidValues(_vo.RevertDivisionTol);
                                    _coefRevertSource = Resources.ExitGain + " - " + Resources.Ratio;

                                    if(_vo.Symbols.Count >= 2) {
                                        _selCoefSource += " " + _vo.Symbols[buyIdx] + " / " + _vo.Symbols[sellIdx];
                                    }
                                    break;
                                }
                            case SpreadMethod.Sigma: {
                                    // Uses the sigma tolerances when present, otherwise the
                                    // difference tolerances with a volatility-tagged label. The
                                    // revert coefficients are left as they were.
                                    if(_vo.SigmaTolHasValue) {
                                        _selCoef = FilterInvalidValues(_vo.InversibleSigmaTol);
                                        _selCoefNotInv = FilterInvalidValues(_vo.SigmaTol);
                                        _selCoefSource = Resources.VolatilityAbrev;
                                    } else {
                                        _selCoef = FilterInvalidValues(_vo.InversibleDifferenceTol);
                                        _selCoefNotInv = FilterInvalidValues(_vo.DifferenceTol);
                                        _selCoefSource = Resources.Difference + " (" + Resources.VolatilityAbrev + ")";
                                    }
                                    break;
                                }
                            default: {
                                    // An unlisted spread method clears only the selected
                                    // coefficient and label. The revert and non-inverse values
                                    // keep what earlier assignments stored.
                                    _selCoef = null;
                                    _selCoefSource = null;
                                    break;
                                }
                        }
                        break;
                }

                _uiStrategy = Utils.GetUiStrategy(newVo);
                IStrategy strategy = null;
                String strErr;
                // Any exception from GetStrategy is swallowed. The strategy then stays null and
                // the comparer falls back to Unknown below.
                try {
                    strategy = DataManager.GetStrategy(newVo, out strErr);
                } catch(Exception) { }
                if(strategy != null) {
                    // Legs in the second half are given the inverted comparer only when a revert
                    // coefficient has a value. Example: with 4 legs and a revert coefficient,
                    // index 2 is inverted and index 1 is not. _revCoef may come from this
                    // assignment or an earlier one.
                    if(!_revCoef.HasValue  ||  SymbolIndex < NumLegs / 2) {
                        _comparer = strategy.Comparer;
                        _comparerSymbol = strategy.ComparerSymbol;
                    } else {
                        _comparer = Utils.Inv(strategy.Comparer);
                        _comparerSymbol = strategy.InvComparerSymbol;
                    }
                } else {
                    _comparer = Robot.Strategy.Comparer.Unknown;
                    _comparerSymbol = null;
                }

                StockInfo info = DataManager.GetInfo(this.Symbol);
                // A currency prefix is kept only when the symbol's info has a currency other than
                // BRL; otherwise it is cleared.
                if(info != null && info.Currency != null && info.Currency != "BRL") {
                    _cashQtyPrefix = info.Currency;
                } else {
                    _cashQtyPrefix = null;
                }

                // Progress is recomputed only on the first assignment or when the order quantities
                // changed.
                if(newOnly) {
                    UpdateProgress();
                }
            }
        }
    }
}
