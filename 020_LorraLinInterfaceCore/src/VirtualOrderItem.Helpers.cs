/*
 * Builds the display text and progress figures for a virtual order row. The status text joins the
 * order status, the algorithm status from the exec report, any approval or push lock, and a symbol
 * or quotation-group suffix. Other helpers resolve client names and tooltips per exchange and leg,
 * pick enough decimals to tell a value apart from its neighbours, and append quantity snapshots.
 * Progress is cached in _progress; when a leg's figures change, the result line found after the
 * legs is recomputed, and a result line sums the legs before it.
 */
using IxnoZa.Structures;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using Exchange = IxnoZa.Structures.Exchange;
using OrdStatus = IxnoZa.Structures.VirtualOrderStatus;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Linq;

namespace LorraLin.Interface.Core
{
    internal partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider
    {
        public enum Fields
        {
            Symbol = 1,
            Side = 2,
            Client = 3,
        }

        /// <summary>
        /// The result is the main status, an optional parenthesised list of extra statuses, an
        /// optional locked suffix, and then the symbol/group suffix. It reads _vo and
        /// VirtualExecReport at call time, so it shows whatever they hold at that moment.
        /// </summary>
        string BuildStatusString(VirtualOrderStatus status, SISecurityStatus symbolStatus, QuotationGroupStatusTypes groupStatus, string errorDescription)
        {
            var symgroupStatus = GetSymbolStatusString(symbolStatus, groupStatus);

            // An error description is appended only when it has at least two characters, so an
            // empty or one-character text is dropped.
            if (errorDescription != null && errorDescription.Length > 1)
            {
                symgroupStatus += ": " + errorDescription;
            }

            var ve = VirtualExecReport;
            // Zero stands for "no algorithm status". Direct orders keep it at zero, so the
            // extra-status branch further down never fires for them.
            VirtualOrderStatus lStatus = 0;
            if (UiStrategy != UiStrategy.DirectOrder)
            {
                if (ve != null)
                {
                    lStatus = ve.Status2;
                }

                // se in algoritmica static risulta pending new
                // stampo in stato updated ...
                if (lStatus == VirtualOrderStatus.PendingNew && status != VirtualOrderStatus.Updated)
                {
                    // After the swap, the main text shows the algorithm's PendingNew and the root
                    // status moves into lStatus, where it can appear as the extra status.
                    Utils.Swap(ref status, ref lStatus);
                }
            }

            string extStatus = "";

            string retVal = null;
            bool pendingApproval = false;

            // An order that is Sent or PendingNew and needs approval shows the pending-approval
            // label as its main text. The Ostatus name is added in parentheses unless it is New.
            if (_vo != null)
            {
                if (_vo.Status == VirtualOrderStatus.Sent || _vo.Status == VirtualOrderStatus.PendingNew)
                {
                    if (Utils.ReqApproval(_vo))
                    {
                        pendingApproval = true;
                        retVal = Properties.Resources.PendApproval8;

                        if (_vo.Ostatus != OrdStatus.New)
                            retVal += " (" + Utils.GetVoStatusName(_vo.Ostatus) + ")";
                    }
                }
            }

            // In every other case the main text is the status name. If approval is still required,
            // the pending-approval label goes into the extra list instead.
            if (!pendingApproval)
            {
                retVal = Utils.GetVoStatusName(status);

                if (_vo != null && Utils.ReqApproval(_vo))
                {
                    if (string.IsNullOrEmpty(extStatus))
                    {
                        extStatus = Properties.Resources.PendApproval8;
                    }
                    else
                    {
                        extStatus = (extStatus + ", " + Properties.Resources.PendApproval8);
                    }
                }
            }

            // Extras are joined with ", " and wrapped once in parentheses below. For example, main
            // "A" with the approval label and algorithm status "B" gives "A (PendApproval, B)".
            if (lStatus != status && lStatus != VirtualOrderStatus.Sent && lStatus != 0) // ref A
            {
                if (lStatus != VirtualOrderStatus.PendingCancel || status != VirtualOrderStatus.Cancelled) // ref B
                    if (string.IsNullOrEmpty(extStatus))
                    {
                        extStatus = Utils.GetVoStatusName(lStatus);
                    }
                    else
                    {
                        extStatus = (extStatus + ", " + Utils.GetVoStatusName(lStatus));
                    }
            }

            // refs Explanation
            // Given that the root status (VirtualOrder) and the algorithm status are different,
            // we have the following fallback possibilites:
            //   a) Show the algorithm status unless it is Sent (an algorithm status of Sent is very likely an established fact).
            //   b) Show no extra status if pending cancel finishes on cancelled

            if (!string.IsNullOrEmpty(extStatus))
            {
                retVal = retVal + " (" + extStatus + ")";
            }

            // A push-mandatory order with no PushID gets the locked suffix, unless either status
            // already is WaitPushPortfolioID.
            if(_vo != null && _vo.IsPushMandatory)
            {
                if(string.IsNullOrEmpty(_vo.PushID))
                {
                    if(status != VirtualOrderStatus.WaitPushPortfolioID && lStatus != VirtualOrderStatus.WaitPushPortfolioID)
                        retVal += " - " + Properties.Resources.VoStatusOnholLocked;
                }
            }

            // The symbol/group suffix is either empty or starts with a space, so plain
            // concatenation keeps the spacing right.
            return retVal + symgroupStatus;

        } // end BuildStatusString function

        /// <summary>
        /// Returns an empty string for the two entry-for-data-posting states. Otherwise it returns
        /// a leading space and a parenthesised label; the group status is read only for
        /// ClosedReferenceGroup. Any unlisted security status falls back to its enum name.
        /// </summary>
        internal static string GetSymbolStatusString(SISecurityStatus symbolStatus, QuotationGroupStatusTypes groupStatus)
        {
            string retVal;

            if (symbolStatus == SISecurityStatus.EntryForDataPosting)
                retVal = "";
            else if (symbolStatus == SISecurityStatus.ClosedReferenceGroup)
            {
                retVal = " (" + Properties.Resources.Group + ":";
                switch (groupStatus)
                {
                    case QuotationGroupStatusTypes.EndOfDay:
                        retVal += " " + Properties.Resources.EndOfDay + ")";
                        break;
                    case QuotationGroupStatusTypes.Impeded:
                        retVal += " " + Properties.Resources.Impeded + ")";
                        break;
                    case QuotationGroupStatusTypes.Interrupted:
                        retVal += " " + Properties.Resources.Interrupted + ")";
                        break;
                    case QuotationGroupStatusTypes.Intervention:
                        retVal += " " + Properties.Resources.Intervention + ")";
                        break;
                    case QuotationGroupStatusTypes.NightProcessing:
                        retVal += " " + Properties.Resources.NightProcessing + ")";
                        break;
                    case QuotationGroupStatusTypes.Opening:
                        retVal += " " + Properties.Resources.Opening + ")";
                        break;
                    case QuotationGroupStatusTypes.PreOpening:
                        retVal += " " + Properties.Resources.PreOpening + ")";
                        break;
                    case QuotationGroupStatusTypes.Preparatory:
                        retVal += " " + Properties.Resources.Preparatory + ")";
                        break;
                    case QuotationGroupStatusTypes.PromoterIntervention:
                        retVal += " " + Properties.Resources.PromoterIntervention + ")";
                        break;
                    case QuotationGroupStatusTypes.SymbolTradingClosed:
                        retVal += " " + Properties.Resources.ClosedSymbolTrading + ")";
                        break;
                    default:
                        // An unlisted group status shows the lower-cased closed-group label
                        // followed by the raw enum name.
                        retVal += " " + Properties.Resources.ClosedRefGroup.ToLower() + " / " + groupStatus + ")";
                        break;
                }
            }
            else if (symbolStatus == SISecurityStatus.IndirectReferenceGroupEntryForDataPosting)
                retVal = "";
            else if (symbolStatus == SISecurityStatus.Frozen)
                retVal = " (" + Properties.Resources.Frozen + ")";
            else if (symbolStatus == SISecurityStatus.Inhibited)
                retVal = " (" + Properties.Resources.Inhibited + ")";
            else if (symbolStatus == SISecurityStatus.AuctionProrrogated)
                retVal = " (" + Properties.Resources.AuctionProrrogated + ")";
            else if (symbolStatus == SISecurityStatus.Auction)
                retVal = " (" + Properties.Resources.Auction + ")";
            else if (symbolStatus == SISecurityStatus.SuspendedReferenceSecurity)
                retVal = " (" + Properties.Resources.SuspendedRefSecurity + ")";
            else if (symbolStatus == SISecurityStatus.InstrumentOpening)
                retVal = " (" + Properties.Resources.Opening + ")";
            else if (symbolStatus == SISecurityStatus.ReviewOfTheInstrumentOpening)
                retVal = " (" + Properties.Resources.OpeningRevised + ")";
            else
                retVal = " (" + symbolStatus + ")";

            return retVal;
        }

        /// <summary>
        /// A null value yields an empty string. For CustomTWAP with a nonzero FinPercentAdder, a
        /// value equal to _selCoef is printed with plain ToString and no N formatting. Null
        /// neighbours are dropped before delegating.
        /// </summary>
        string FindBestStrSize(int minDecimalPlaces, double? value, params double?[] otherValues)
        {
            if (value == null)
                return "";

            var strategy = _vo.TargetStrategy;
            const IxnoZa.Structures.StrategyAlgorithm twapStrategy = IxnoZa.Structures.StrategyAlgorithm.CustomTWAP;

            if (strategy == twapStrategy && _vo.FinPercentAdder != 0)
            {
                if (value == _selCoef)
                {
                    return value.ToString();
                }
            }

            // Two passes, one to count and one to copy, so the array passed on has exactly the
            // non-null values.
            int amountOfValidOthers = 0;

            foreach(var ov in otherValues)
            {
                if (ov == null)
                    continue;
                amountOfValidOthers++;
            }

            int o = 0;
            var validOtherValues = new double[amountOfValidOthers];
            foreach (var ov in otherValues)
            {
                if (ov == null)
                    continue;
                validOtherValues[o++] = ov.Value;
            }

            return FindBestStrSize(minDecimalPlaces, value.Value, validOtherValues);
        }

        /// <summary>
        /// Tries N formats from minDecimalPlaces up to 19 decimals and returns the first string
        /// that differs from every other value formatted at the same precision. If none differs, it
        /// returns the minDecimalPlaces string. For example, with minimum 2, value 1.234 and other
        /// 1.231, N2 gives "1.23" for both, while N3 gives "1.234" and "1.231", so "1.234" is
        /// returned. A value equal to another falls through to the minimum string.
        /// </summary>
        string FindBestStrSize(int minDecimalPlaces, double value, params double[] otherValues)
        {
            string prev = "";
            string minVal = "";

            for (int decimalPlaces = minDecimalPlaces; decimalPlaces < 20; ++decimalPlaces)
            {
                var strVal = value.ToString("N" + decimalPlaces);
                if (decimalPlaces == minDecimalPlaces)
                    minVal = strVal;
                if (strVal == prev)
                    return minVal;
                if (otherValues.All(ov => ov.ToString("N" + decimalPlaces) != strVal))
                    return strVal;
                prev = strVal;

            }

            return minVal;
        }

        /// <summary>
        /// A real order counts as pending only while it waits for allocation confirmation.
        /// </summary>
        bool IsPending(RealOrderItem roItem)
        {
            return roItem.Status == RealOrderStatus.WaitAllocationConfirmation;
        }

        /// <summary>
        /// The leg index picks the account from each list; an index past the end leaves that
        /// account null. BVSP looks up by the BVSP account only, BMF by the BMF account only, and
        /// any other exchange by both. If there is no client or its name is empty, it falls back to
        /// ClientAccount, and it returns an empty string when there is no order.
        /// </summary>
        string GetClientName(Exchange exc, int legIndex)
        {
            var vo = _vo;
            if (vo == null)
                return "";

            string bvspAccount = null;
            string bmfAccount = null;

            if (vo.BVSPAccounts.Count > legIndex)
                bvspAccount = vo.BVSPAccounts[legIndex];

            if (vo.BMFAccounts.Count > legIndex)
                bmfAccount = vo.BMFAccounts[legIndex];

            TradingClient client;
            switch (exc)
            {
                case IxnoZa.Structures.Exchange.BVSP:
                    client = DataManager.GetClient(bvspAccount, null, false);
                    break;
                case IxnoZa.Structures.Exchange.BMF:
                    client = DataManager.GetClient(null, bmfAccount, false);
                    break;
                default:
                    client = DataManager.GetClient(bvspAccount, bmfAccount, false);
                    break;
            }

            if (client != null && !string.IsNullOrEmpty(client.Name))
                return client.Name;

            return ClientAccount;
        }

        /// <summary>
        /// Does the same lookup as GetClientName but describes the call and its result for a
        /// tooltip. When no client is found, the text is prefixed with ClientAccount.
        /// </summary>
        string GetClientNameToolTip(Exchange exc, int legIndex)
        {
            var vo = _vo;
            if (vo == null)
                return "Null VO";

            string bvspAccount = null;
            string bmfAccount = null;

            if (vo.BVSPAccounts.Count > legIndex)
                bvspAccount = vo.BVSPAccounts[legIndex];

            if (vo.BMFAccounts.Count > legIndex)
                bmfAccount = vo.BMFAccounts[legIndex];

            TradingClient client;
            string details;
            switch (exc)
            {
                case IxnoZa.Structures.Exchange.BVSP:
                    client = DataManager.GetClient(bvspAccount, null, false);
                    details = String.Format("GetClient( {0}, null, N )", bvspAccount);
                    break;
                case IxnoZa.Structures.Exchange.BMF:
                    client = DataManager.GetClient(null, bmfAccount, false);
                    details = String.Format("GetClient( null, {0}, N )", bmfAccount);
                    break;
                default:
                    client = DataManager.GetClient(bvspAccount, bmfAccount, false);
                    details = String.Format("GetClient( {0}, {1}, N )", bvspAccount, bmfAccount);
                    break;
            }

            if (client != null)
                details += " = [" + client + "]";
            else
                details += " = null";

            if (client != null)
                return details;

            return ClientAccount + " : " + details;
        }

        /// <summary>
        /// Appends a snapshot only when the history is empty or any of the four counters exceeds
        /// the last snapshot. A report with equal or lower counts adds nothing, so the list only
        /// records growth.
        /// </summary>
        void UpdateQtyHistory(IxnoZa.Structures.VirtualExecReport ve)
        {
            QtyHistory last = null;
            if (_qtyHistory.Count != 0)
                last = _qtyHistory[_qtyHistory.Count - 1];

            if (last == null || last.CumQty < ve.ConfAccumQty || last.MarketQty < ve.MarketAccumQty || last.MarketQtyReset < ve.LMarketAccumQty || last.IgnoredQty < ve.MarketIgnoredQty)
            {
                var h = new QtyHistory();
                // A report with no sending time is stamped with its error description time
                // instead.
                if (ve.SendingTime != DateTime.MinValue)
                    h.Time = ve.SendingTime;
                else
                    h.Time = ve.ErrorDescriptionTime;
                h.CumQty = ve.ConfAccumQty;
                h.MarketQty = ve.MarketAccumQty;
                h.IgnoredQty = ve.MarketIgnoredQty;
                h.MarketQtyReset = ve.LMarketAccumQty;
                _qtyHistory.Add(h);
            }
        }

        /// <summary>
        /// NaN becomes null; every other value, infinities included, passes through unchanged.
        /// </summary>
        double? FilterInvalidValues(double value)
        {
            if (double.IsNaN(value))
                return default(double?);
            return value;
        }

        float? FilterInvalidValues(float value)
        {
            if (float.IsNaN(value))
                return default(float?);
            return value;
        }

        /// <summary>
        /// A past status with its time and the security and group status in force. The constructor
        /// leaves minute at -1 and status and ordStatusStr unset, and ToString omits those three.
        /// </summary>
        public class PastStatus
        {
            public string Description;
            public VirtualOrderStatus Status;
            public DateTime Time;
            public SISecurityStatus SecurityStatus;
            public QuotationGroupStatusTypes GroupStatus;
            public int minute = -1;
            public RealOrderStatus status;
            public string ordStatusStr;

            public PastStatus(
                VirtualOrderStatus status,
                String description,
                DateTime time,
                SISecurityStatus securityStatus,
                QuotationGroupStatusTypes groupStatus
                )
            {
                Description = description;
                Status = status;
                Time = time;
                SecurityStatus = securityStatus;
                GroupStatus = groupStatus;
            }

            public override string ToString()
            {
                return String.Format("Desc={0} Status={1} Time={2} SecurityStatus={3} GroupStatus={4}", Description, Status, Time, SecurityStatus, GroupStatus);
            }
        }

        /// <summary>
        /// One snapshot of cumulative quantities; UpdateQtyHistory compares new reports against the
        /// last one.
        /// </summary>
        public class QtyHistory
        {
            public DateTime Time;
            public long CumQty;
            public long MarketQty;
            public long IgnoredQty;
            public long MarketQtyReset;
        }

        /// <summary>
        /// CheckUpdateProgress compares Symbol against this value to recognise the result line.
        /// </summary>
        public static string RESULT_SYMBOL = "_RESULT";

        /// <summary>
        /// Only a direct order in Sent or PendingNew updates _lastStatus, with the corrected
        /// status; otherwise the field is left alone.
        /// </summary>
        void HasOpenOrderChanged()
        {
            var us = UiStrategy;
            if(us == UiStrategy.DirectOrder)
            {
                var status = StatusValue;
                if(status == VirtualOrderStatus.Sent || status == VirtualOrderStatus.PendingNew)
                {
                    _lastStatus = CorrectStatus(status);
                }
            }
        }

        /// <summary>
        /// Returns confirmed and sent quantities as percentages of the order quantity, passed
        /// through the cache in CheckUpdateProgress. A result line walks back from SymbolIndex-1 to
        /// 0, stopping at a missing item or another result line, and sums the legs. For example,
        /// legs with 30 and 20 confirmed, 50 and 50 sent, and 100 each ordered give (25, 50).
        /// </summary>
        tuple<float, float> UpdateProgress()
        {
            if (IsResultLine)
            {
                var virtualOrderId = this.VirtualOrderIdValue;
                // Without an order id there are no legs to find, so progress is zero.
                if (virtualOrderId == null)
                    return CheckUpdateProgress(0, 0);

                var confSum = 0;
                var sentSum = 0;
                long qtySum = 0;

                for (var otherSelectedSymbolIdx = this.SymbolIndex - 1; otherSelectedSymbolIdx >= 0; --otherSelectedSymbolIdx)
                {
                    var legBaseVO = DataManager.GetBaseVirtualOrderItemFor(virtualOrderId.Value, otherSelectedSymbolIdx);
                    if (legBaseVO == null || legBaseVO.IsResultLine)
                        break;

                    var confQty = legBaseVO.ConfAccumQtyValue ?? 0;
                    var qty = legBaseVO.OrderQtyValue;
                    var ve = legBaseVO.VirtualExecReport;
                    if (ve != null)
                        sentSum += ve.SentAccumQty;

                    // long.MinValue marks an unset quantity and is counted as zero.
                    if (qty == long.MinValue)
                        qty = 0;

                    confSum += confQty;
                    qtySum += qty;
                }

                tuple<float, float> ret;
                if (qtySum == 0)
                {
                    ret = CheckUpdateProgress(0, 0);
                }
                else
                {
                    ret = CheckUpdateProgress((float)confSum / qtySum * 100, (float)sentSum / qtySum * 100);
                }

                return ret;
            }

            if (_ve == null)
            {
                // Clearing the cache first means the zero pair below is always stored as new,
                // which also triggers a recompute of the result line.
                _progress = null;
                return CheckUpdateProgress(0, 0);
            }

            tuple<float, float> ret2;
            // A zero order quantity gives zero progress rather than a division by zero. For
            // example, order 200 with 50 confirmed and 120 sent gives (25, 60).
            if (OrderQtyValue != 0)
            {
                var confQty = ConfAccumQtyValue;
                ret2 = CheckUpdateProgress((float)(confQty ?? 0) / OrderQtyValue * 100, (float)(_ve.SentAccumQty) / OrderQtyValue * 100);
            }
            else
            {
                ret2 = CheckUpdateProgress(0, 0);
            }
            return ret2;
        }

        /// <summary>
        /// If both percentages are within 1e-10 of the cached pair, the cached pair is returned and
        /// nothing else happens. Otherwise the new pair is cached, and a leg scans forward from the
        /// next symbol index for the result line and recomputes it. The scan stops at the first
        /// missing item.
        /// </summary>
        tuple<float, float> CheckUpdateProgress(float confQty, float sentQty)
        {
            var progress = _progress;
            if (progress != null && Math.Abs(progress.First - confQty) < 0.0000000001
                && Math.Abs(progress.Second - sentQty) < 0.0000000001)
                return progress;
            progress = tuple.Make(confQty, sentQty);
            _progress = progress;
            // The result line itself does not scan, since its own recompute was started by a leg.
            if (Symbol == RESULT_SYMBOL)
                return progress;

            int i = SymbolIndex + 1;
            do
            {
                var other = DataManager.GetBaseVirtualOrderItemFor(this, i);
                if (other == null)
                {
                    break;
                }
                if (other.IsResultLine)
                {
                    other.UpdateProgress();
                    break;
                }
                i++;
            }
            while (i <= 1000);

            // i passes 1000 only when the scan ran out without finding a missing item or the
            // result line.
            if (i > 1000)
            {
                Log.Error("CheckUpdateProgress iterated over leg #1000 for {0}", ShortDesc);
            }

            return progress;
        }
    }
}
