/*
 * Fills report DataRows from four kinds of source, which are virtual order items, real order
 * items, broker orders and single fills, and it decides whether a finished row passes the trader,
 * symbol and client filters. It also sets which grid columns are visible for the current GroupBy
 * string. Several pieces of state are shared by all the row builders. The chkNetTotal checkbox
 * chooses between raw quantities and signed net quantities. DataManager supplies security info and
 * client names. GroupBy decides both the visible columns and whether each fill gets its own order
 * key. A column layout saved in the user XML config for the current GroupBy replaces the built-in
 * visibility defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.Common;
using static LorraLin.Common.Utils.Collections;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;

namespace LorraLin.Interface.Core
{
    public partial class FrmReport : FrmBase, IForm
    {
        #region Set datarow data from item

        /// <param name="ignoreVirtualOrderSpecific">If set, values are not obtained from VirtualOrderItem</param>
        private void SetRow(DataRow dr, IVirtualOrderItem item, bool ignoreVirtualOrderSpecific)
        {
            // voItem is null when the item is not the concrete VirtualOrderItem class. In that
            // case the start and end times, the VWAP, diff, counter and result columns, and
            // NumRobotOrders and NumLegs are not written. TraderId and TraderRole then come from
            // the interface instead.
            VirtualOrderItem voItem = item as VirtualOrderItem;

            if (!ignoreVirtualOrderSpecific)
            {
                // When several robot ids are in use and the item has a RobotId, that id is put in
                // front of the virtual order id. For example, RobotId "R2" and id 57 give "R2-57".
                // Otherwise the bare number is kept.
                string id = item.OrigVirtualOrderIdValue.Value.ToString();
                if (DataManager.HasMultipleRobotIds && !string.IsNullOrEmpty(item.RobotId))
                {
                    id = string.Format("{0}-{1}", item.RobotId, id);
                }
                dr["VirtualOrderId"] = id;
                dr["Symbol"] = Utils.FixSymbol(item.Symbol);
                dr["StrategyExtendedString"] = item.StrategyName;
                dr["Strategy"] = Utils.GetStrategyName(item.UiStrategy);
            }

            // ExpireDate is written only when security info is found and its maturity date is not
            // MinValue. If the assignment throws, the error is logged and the rest of the row is
            // still filled.
            var stockInfo = DataManager.GetInfo(item.Symbol);
            if (stockInfo != null && stockInfo.MaturityDate != DateTime.MinValue)
            {
                try
                {
                    dr["ExpireDate"] = stockInfo.MaturityDate;
                }
                catch (Exception ex)
                {
                    Log.Exception("Error assigning Security's MaturityDate to Report ExpireDate", ex);
                }
            }

            dr["OrderId"] = item.OrderID;
            // "0" marks a detail row. UpdateTotalRowSortValue gives the total row "#" or "1" in
            // IsTotal, so sorting on that column keeps the total apart from the details.
            dr["IsTotal"] = "0";
            dr["IsSubTotal"] = "0";

            dr["Exchange"] = item.Exchange;
            dr["ClientAccount"] = item.ClientAccount;
            dr["ClientName"] = item.ClientName;
            // NOT_SET leaves the cell DBNull, so it shows empty. DSA gets a fixed text, and every
            // other value is written as its enum name.
            switch (item.HandlInst)
            {
                case HandlInst.NOT_SET:
                    dr["HandlInst"] = DBNull.Value;
                    break;
                case HandlInst.DSA:
                    dr["HandlInst"] = "DSA";
                    break;
                default:
                    dr["HandlInst"] = item.HandlInst.ToString();
                    break;
            }


            // Without net totals, the raw nullable values are passed through ToDataSet. In net
            // mode, a missing quantity or value counts as 0 and the signs are set so that summing
            // rows nets buys against sells. A purchase keeps its quantities positive and its value
            // negative. A sell has negative quantities and a positive value. For example, buying
            // 100 for 5000 gives ConfAccumQty 100 and AccValue -5000, and selling the same gives
            // -100 and +5000, so the two sum to 0 and 0. ExecBuyQty and ExecSellQty always stay
            // positive.
            if (!chkNetTotal.Checked)
            {
                dr["OrderQty"] = item.OrderQtyValue;
                dr["ConfAccumQty"] = ToDataSet(item.ConfAccumQtyValue);
                dr["AccValue"] = ToDataSet(item.AccValueValue);
            }
            else
            {
                var confAccumQty = item.ConfAccumQtyValue ?? 0;
                var accValue = item.AccValueValue ?? 0;

                // Only Purchase and Sell are handled here. For any other side in net mode,
                // OrderQty, ConfAccumQty and AccValue are left unset.
                switch (item.OrderSideValue)
                {
                    case OrderSide.Purchase:
                        dr["OrderQty"] = item.OrderQtyValue;
                        dr["ConfAccumQty"] = confAccumQty;
                        dr["ExecBuyQty"] = confAccumQty;
                        dr["AccValue"] = -accValue;
                        break;
                    case OrderSide.Sell:
                        dr["OrderQty"] = -item.OrderQtyValue;
                        dr["ConfAccumQty"] = -confAccumQty;
                        dr["ExecSellQty"] = confAccumQty;
                        dr["AccValue"] = accValue;
                        break;
                }
            }


            dr["OrderSide"] = item.OrderSide;
            dr["StratCoefficientSelected"] = item.SelCoef;
            dr["StratCoefficientExec"] = item.ExecCoef;


            // Start and end times exist only on the concrete item. The concrete branch writes
            // TraderIdOnly, while the interface branch writes TraderId.
            if (voItem != null)
            {
                dr["StartTime"] = voItem.StartTimeValue;
                dr["EndTime"] = voItem.EndTimeValue;
                dr["TraderId"] = voItem.TraderIdOnly;
                dr["TraderRole"] = voItem.TraderRole;
            }
            else
            {
                dr["TraderId"] = item.TraderId;
                dr["TraderRole"] = item.TraderRole;
            }

            // If Date or DateWeek cannot be assigned, the error is logged and the remaining
            // columns are still filled.
            var date = item.DateValue;
            try
            {
                dr["Date"] = date;
                dr["DateWeek"] = ToDateWeek(date);
            }
            catch (Exception ex)
            {
                Log.Exception("Error assigning Date or DateWeek to Report", ex);
            }

            // An average price below LARGE_NEGATIVE_PX is written as null instead of as a number.
            var px = item.ConfAveragePriceValue;
            if (px < LARGE_NEGATIVE_PX)
            {
                px = null;
            }

            dr["Status"] = item.Status;
            dr["PercGain"] = ToDataSet(item.PercGainValue);
            dr["UserText"] = ToDataSet(item.UserText);
            dr["ConfAveragePrice"] = ToDataSet(px);

            if (voItem != null)
            {
                dr["VwapPeriod"] = ToDataSet(voItem.VwapPeriodValue);
                dr["VwapDay"] = ToDataSet(voItem.VwapDayValue);
                dr["DiffPeriod"] = ToDataSet(voItem.DiffPeriodValue);
                dr["DiffDay"] = ToDataSet(voItem.DiffDayValue);
                dr["NrSent"] = ToDataSet((float?)voItem.NrSentValue);
                dr["NrExecuted"] = ToDataSet((float?)voItem.NrExecutedValue);
                dr["NrCanceled"] = ToDataSet((float?)voItem.NrCanceledValue);
                dr["NrRejected"] = ToDataSet((float?)voItem.NrRejectedValue);
                dr["NrReplaced"] = ToDataSet((float?)voItem.NrReplacedValue);
                dr["Gain"] = ToDataSet(voItem.GainValue);
                dr["ExecDelta"] = ToDataSet(voItem.ExecDeltaValue);
                dr["NetResultDay"] = ToDataSet(voItem.NetResultDayValue);
                dr["NetResultLastMarket"] = ToDataSet(voItem.NetResultLastMarketValue);

                // NumRobotOrders is set to 1 only when SymbolIndex is 0, and it is left unset
                // otherwise. NumLegs is 1 for every concrete item. Summing the two columns
                // therefore counts the index-0 items separately from all the legs.
                if (voItem.SymbolIndex == 0)
                {
                    dr["NumRobotOrders"] = 1;
                }
                dr["NumLegs"] = 1;
            }
        }

        /// <summary>
        /// The fill price and quantity are passed in by the caller instead of being read from the
        /// item, so the same item can be written with a chosen fill. A px of NaN skips the
        /// OrderQty, ConfAccumQty and AccValue columns. The value comes from Utils.CalcVolume with
        /// the security info.
        /// </summary>
        private void SetRow(DataRow dr, IRealOrderItem item, double px, long qty)
        {
            string symbol = Utils.FixSymbol(item.Symbol);

            string viOrderId = item.OrigVirtualOrderId;
            string riOrderId = item.OrigRealOrderId.ToString();
            // Both the virtual id and the real id get the same robot prefix as in the virtual-item
            // SetRow.
            if (DataManager.HasMultipleRobotIds && !string.IsNullOrEmpty(item.RobotId))
            {
                viOrderId = string.Format("{0}-{1}", item.RobotId, viOrderId);
                riOrderId = string.Format("{0}-{1}", item.RobotId, riOrderId);
            }
            var stockInfo = DataManager.GetInfoOrDefault(symbol);

            dr["VirtualOrderId"] = viOrderId;
            dr["RealOrderId"] = riOrderId;
            dr["OrderId"] = item.OrderId;
            dr["IsTotal"] = "0";
            dr["IsSubTotal"] = "0";
            dr["Exchange"] = Utils.GetExchangeName(item.Exchange);
            dr["Symbol"] = symbol;

            // If the client-name lookup returns null or empty, the account number is shown as the
            // name instead.
            var name = DataManager.GetClientName(symbol, item.ClientAccount);
            if (string.IsNullOrEmpty(name))
            {
                name = item.ClientAccount;
            }

            dr["ClientName"] = name;
            dr["ClientAccount"] = item.ClientAccount;
            dr["TraderId"] = item.TraderID;
            dr["OrderSide"] = Utils.GetSideAbreviation(item.OrderSide);
            dr["UserText"] = ToDataSet(item.UserText);
            dr["OrderReason"] = item.OrderReasonString;
            if (!double.IsNaN(px))
            {
                var value = Utils.CalcVolume(stockInfo, px, qty);

                if (!chkNetTotal.Checked)
                {
                    dr["OrderQty"] = item.OrderQty;
                    dr["ConfAccumQty"] = qty;

                    dr["AccValue"] = value;
                }
                else if (item.OrderSide == OrderSide.Purchase)
                {
                    dr["OrderQty"] = item.OrderQty;
                    dr["ConfAccumQty"] = qty;

                    dr["ExecBuyQty"] = qty;
                    dr["AccValue"] = -value;
                }
                else
                {
                    dr["OrderQty"] = -item.OrderQty;
                    dr["ConfAccumQty"] = -qty;

                    dr["ExecSellQty"] = qty;
                    dr["AccValue"] = value;
                }
            }

            // RemainingQty is the ordered quantity minus the quantity passed in, so 500 ordered
            // with 200 filled gives 300. OpenQty repeats that number only while the order is open,
            // and a closed order shows 0.
            var openQty = item.OrderQty - qty;
            dr["RemainingQty"] = openQty;
            if (item.IsOpen)
            {
                dr["OpenQty"] = openQty;
            }
            else
            {
                dr["OpenQty"] = 0;
            }
            dr["ConfAveragePrice"] = ToDataSet(item.AvgPx);
            dr["Status"] = item.Status;
            dr["Strategy"] = Utils.GetStrategyName(item.UiStrategy, false);


            try
            {
                // A missing TransactTime becomes MinValue. An Unspecified kind is relabelled Local
                // with the same ticks, so the time itself is not converted. Equality on DateTime
                // compares ticks only, so the MinValue checks below are not affected by the
                // relabel. Without a time, Date, StartTime and EndTime are set to MinValue and
                // DateWeek is left as it was.
                DateTime? transactTime = item.TransactTime;
                DateTime txTime = transactTime.GetValueOrDefault(DateTime.MinValue);
                if (txTime.Kind == DateTimeKind.Unspecified)
                {
                    txTime = new DateTime(txTime.Ticks, DateTimeKind.Local);
                }

                if (txTime != DateTime.MinValue)
                {
                    dr["Date"] = item.TransactTime.Value.Date;
                    dr["DateWeek"] = ToDateWeek(item.TransactTime.Value.Date);
                }
                else
                {
                    dr["Date"] = DateTime.MinValue;
                }

                if (txTime != DateTime.MinValue)
                {
                    dr["StartTime"] = txTime;
                    dr["EndTime"] = txTime;
                }
                else
                {
                    dr["StartTime"] = DateTime.MinValue;
                    dr["EndTime"] = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error assigning Date, Time or DateWeek to Report", ex);
            }

            // if a valid BASE VirtualOrder for the OPEN / RESULT is included in the current order set,
            // update the vlaues from there
            var viBase = DataManager.GetBaseVirtualOrderItemFor(item.VirtualOrderId, "_RESULT", OrderSide.NotSet);
            // If the "_RESULT" lookup finds nothing, a second lookup by OrderTypeEnum.Result is
            // tried. If both return null, the coefficients and TraderRole stay unset.
            if (viBase == null)
            {
                viBase = DataManager.GetBaseVirtualOrderItemFor(item.VirtualOrderId, LorraLin.Interface.Core.Orders.OrderTypeEnum.Result);
            }

            if (viBase != null)
            {
                dr["StratCoefficientSelected"] = viBase.SelCoef;
                dr["StratCoefficientExec"] = viBase.ExecCoef;
                dr["TraderRole"] = viBase.TraderRole;
            }
        }

        /// <summary>
        /// Builds a row from a broker order. fixOrder and po are null when brkOrder does not
        /// implement those interfaces. TraderId prefers the FIX ExecBroker, then the UI order's
        /// ExecBroker, and stays unset if neither is present.
        /// </summary>
        private void SetRowOrder(DataRow dr, IUiOrder order, LorraLin.Broker.IOrder brkOrder)
        {
            var fixOrder = brkOrder as IFixOrder;
            var po = brkOrder as LorraLin.InterfaceServer.Core.IOrder;

            dr["RealOrderId"] = brkOrder.OrderID;
            dr["OrderId"] = brkOrder.OrderID;
            dr["IsTotal"] = "0";
            dr["IsSubTotal"] = "0";
            dr["Exchange"] = Utils.GetExchangeName(brkOrder.SecurityExchange);
            dr["Symbol"] = brkOrder.Symbol;
            if (fixOrder != null && fixOrder.ExecBroker != null)
            {
                dr["TraderId"] = fixOrder.ExecBroker;
            }
            else if (order.ExecBroker != null)
            {
                dr["TraderId"] = order.ExecBroker;
            }
            dr["ClientAccount"] = brkOrder.Account;

            // This raw lookup may be empty. SetRowSelfParameters at the end overwrites it, falling
            // back to the account.
            dr["ClientName"] = DataManager.GetClientName(brkOrder.Symbol, brkOrder.Account);
            var secInfo = DataManager.GetInfoOrDefault(brkOrder.Symbol);
            double qty = 0;
            double px = 0;
            // A TradeReport uses the last fill's quantity and price. Every other report type uses
            // the order quantity and the average price. When brkOrder is not an InterfaceServer
            // IOrder, both stay 0, so the volume is computed from zeros.
            if (po != null)
            {
                switch (po.ReportType)
                {
                    case ReportType.TradeReport:
                        qty = po.LastQty ?? 0;
                        px = po.LastPx ?? 0;
                        break;
                    default:
                        qty = brkOrder.OrderQty ?? 0;
                        px = brkOrder.AvgPx ?? 0;
                        break;
                }
            }

            dr["OrderQty"] = qty;

            double volume = Utils.CalcVolume(secInfo, px, qty);

            LorraLin.Fix.Side side = brkOrder.Side;
            object accQty;

            // In net mode only Fix.Side.Buy is treated as a buy. Every other side, NotSet
            // included, gets the sell signs.
            if (!chkNetTotal.Checked)
            {
                accQty = qty;
                dr["AccValue"] = volume;
            }
            else if (side == Fix.Side.Buy)
            {
                accQty = qty;
                dr["ExecBuyQty"] = qty;
                dr["AccValue"] = -volume;
            }
            else
            {
                accQty = -qty;
                dr["ExecSellQty"] = qty;
                dr["AccValue"] = volume;
            }

            dr["ConfAccumQty"] = accQty;
            // This is the price chosen above, so for a trade report ConfAveragePrice holds the
            // last fill price.
            dr["ConfAveragePrice"] = px;
            try
            {
                // When there is no po or no time, the dates are set to MinValue and DateWeek is
                // left untouched.
                if (po != null && po.TransactTime != DateTime.MinValue)
                {
                    dr["Date"] = po.TransactTime.Date;
                    dr["DateWeek"] = ToDateWeek(po.TransactTime.Date);
                    dr["StartTime"] = po.TransactTime;
                    dr["EndTime"] = po.TransactTime;
                }
                else
                {
                    dr["Date"] = DateTime.MinValue;
                    dr["StartTime"] = DateTime.MinValue;
                    dr["EndTime"] = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error assigning Date, Time or DateWeek to Report", ex);
            }

            dr["OrderSide"] = Utils.GetSideAbreviation(side);

            // This must run after Symbol and ClientAccount are written, because it reads both back
            // from the row.
            SetRowSelfParameters(dr);
        }

        private void SetRowExecution(DataRow dr, LorraLin.Broker.IOrder brkOrder, IUiOrder parentOrder)
        {
            // brkOrder must implement IFixOrder, since a direct cast throws InvalidCastException
            // otherwise.
            var tradeReport = ((LorraLin.Broker.IFixOrder)brkOrder);

            // When the grouping keys on intra-order, each fill needs its own key. The ExecID
            // is appended, for example order "123" with exec "E7" gives "123_E7".
            if (!GroupByHasIntraOrder)
            {
                dr["RealOrderId"] = brkOrder.OrderID;
                dr["OrderId"] = brkOrder.OrderID;
            }
            else
            {
                string s = brkOrder.OrderID + "_" + tradeReport.ExecID;
                dr["RealOrderId"] = s;
                dr["OrderId"] = s;
            }

            dr["IsTotal"] = "0";
            dr["IsSubTotal"] = "0";
            // Every fill row shows the same resource text as its strategy.
            dr["Strategy"] = Properties.Resources.ExchangeOrder;

            var secInfo = DataManager.GetInfoOrDefault(brkOrder.Symbol);

            double qty = tradeReport.LastQty ?? 0;
            double px = tradeReport.LastPx ?? 0;

            dr["OrderQty"] = qty;

            // The value is computed inline instead of through CalcVolume. For example, price 10,
            // quantity 100, multiplier 1 and quotation form 1 give 1000.
            double value = px * qty * secInfo.ContractMultiplier / secInfo.QuotationForm;

            LorraLin.Fix.Side side = brkOrder.Side;
            // A fill without its own side takes the parent UI order's side, converted through
            // ConvertBiSide. This path needs a non-null parentOrder.
            if (side == Fix.Side.NotSet)
            {
                side = OrderUtils.ConvertBiSide(parentOrder.SideValue);
            }

            object accQty;

            // The same sign rules as in SetRowOrder apply. The quantity is wrapped through
            // ToDataSet as a nullable double, and a sell stores its negative.
            if (!chkNetTotal.Checked)
            {
                accQty = ToDataSet((double?)qty);
                dr["AccValue"] = value;
            }
            else if (side == Fix.Side.Buy)
            {
                accQty = ToDataSet((double?)qty);
                dr["ExecBuyQty"] = qty;
                dr["AccValue"] = -value;
            }
            else
            {
                accQty = ToDataSet((double?)-qty);
                dr["ExecSellQty"] = qty;
                dr["AccValue"] = value;
            }

            dr["ConfAccumQty"] = accQty;
            dr["ConfAveragePrice"] = px;

            try
            {
                if (tradeReport.TransactTime != DateTime.MinValue)
                {
                    dr["Date"] = tradeReport.TransactTime.Date;
                    dr["DateWeek"] = ToDateWeek(tradeReport.TransactTime.Date);
                    dr["StartTime"] = tradeReport.TransactTime;
                    dr["EndTime"] = tradeReport.TransactTime;
                }
                else
                {
                    dr["Date"] = DateTime.MinValue;
                    dr["StartTime"] = DateTime.MinValue;
                    dr["EndTime"] = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error assigning Date, Time or DateWeek to Report", ex);
            }

            SetRowSelfParameters(dr);
        }


        /// <summary>
        /// Builds a row for a fill under a parent UI order. The identity fields come from the
        /// parent, while the exchange and the security info come from the fill. The side is always
        /// taken from the parent.
        /// </summary>
        private void SetRow(DataRow dr, LorraLin.InterfaceServer.Core.IOrder brkOrder, IUiOrder parentBiOrder)
        {
            dr["IsTotal"] = "0";
            dr["IsSubTotal"] = "0";

            dr["OrderId"] = parentBiOrder.ParentOrderID;
            dr["Exchange"] = Utils.GetExchangeName(brkOrder.SecurityExchange);
            dr["Symbol"] = parentBiOrder.Symbol;
            dr["TraderId"] = parentBiOrder.ExecBroker;
            dr["ClientAccount"] = parentBiOrder.ClientAccount;

            var secInfo = DataManager.GetInfoOrDefault(brkOrder.Symbol);
            // A missing LastPx or LastQty counts as 0 in the value.
            double value = (brkOrder.LastPx ?? 0) * (brkOrder.LastQty ?? 0) * secInfo.ContractMultiplier / secInfo.QuotationForm;

            LorraLin.Fix.Side side = OrderUtils.ConvertBiSide(parentBiOrder.SideValue);

            object accQty;

            // Here OrderQty is given the same signed fill quantity as ConfAccumQty, not the order
            // total. In the sell branch, lifted negation keeps a null LastQty null.
            if (!chkNetTotal.Checked)
            {
                accQty = ToDataSet(brkOrder.LastQty);
                dr["AccValue"] = value;
            }
            else if (side == Fix.Side.Buy)
            {
                accQty = ToDataSet(brkOrder.LastQty);
                dr["AccValue"] = -value;
                dr["ExecBuyQty"] = accQty;
            }
            else
            {
                accQty = ToDataSet(-brkOrder.LastQty);
                dr["AccValue"] = value;
                dr["ExecSellQty"] = ToDataSet(brkOrder.LastQty);
            }

            dr["OrderQty"] = accQty;
            dr["ConfAccumQty"] = accQty;


            try
            {
                if (brkOrder.TransactTime != DateTime.MinValue)
                {
                    dr["Date"] = brkOrder.TransactTime.Date;
                    dr["DateWeek"] = ToDateWeek(brkOrder.TransactTime.Date);
                    dr["StartTime"] = brkOrder.TransactTime;
                    dr["EndTime"] = brkOrder.TransactTime;
                }
                else
                {
                    dr["Date"] = DateTime.MinValue;
                    dr["StartTime"] = DateTime.MinValue;
                    dr["EndTime"] = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error assigning Date, Time or DateWeek to Report", ex);
            }

            dr["OrderSide"] = Utils.GetSideAbreviation(side);

            SetRowSelfParameters(dr);
        }

        /// <summary>
        /// This runs only when both Symbol and ClientAccount are non-DBNull, and the casts need
        /// those cells to hold strings. An empty lookup shows the account as the name.
        /// </summary>
        private void SetRowSelfParameters(DataRow dr)
        {
            if (dr["ClientAccount"] != DBNull.Value && dr["Symbol"] != DBNull.Value)
            {
                string symbol = (string)dr["Symbol"];
                string account = (string)dr["ClientAccount"];
                string name = DataManager.GetClientName(symbol, account);
                if (string.IsNullOrEmpty(name))
                {
                    name = account;
                }

                dr["ClientName"] = name;
            }
        }

        #endregion

        #region Filter

        /// <summary>
        /// Returns true only when the row passes every check below. Each check returns false at the
        /// first mismatch, and the checks run in the order trader, symbol, client.
        /// </summary>
        private bool IsFilteredRow(DataRow dr, TradingClient client)
        {
            // Trader
            if (!_traderFilter.IsAcceptAll && !_traderFilter.IsItemEnabled(Convert.ToString(dr["TraderId"])))
            {
                return false;
            }

            // Symbol
            object symbolObj = dr["Symbol"];
            // A row without a symbol is always rejected, before the client check can run.
            if (symbolObj == null || symbolObj == DBNull.Value)
            {
                return false;
            }
            string symbol = (string)symbolObj;
            if (!_symbolFilter.IsItemEnabledOrContained(symbol))
            {
                return false;
            }

            // Client
            if (client != null && client != TradingClient.AllClients)
            {
                object accountObj = dr["ClientAccount"];
                if (accountObj != null && accountObj != DBNull.Value)
                {
                    string account = (string)accountObj;
                    if (!client.HasAccount(account, symbol))
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        #endregion

        #region Columns

        /// <summary>
        /// GroupBy is a ';'-separated list of property names. Grouping that mentions
        /// VirtualOrderIdValue shows the virtual-order columns and hides the real order id and
        /// time. Any other grouping suppresses and hides the virtual-only columns. A layout saved
        /// for this GroupBy replaces the defaults. Without one, the defaults are applied and every
        /// column bound to a grouped property is forced visible.
        /// </summary>
        private void UpdateColumns(bool loadDefaultVisibility)
        {
            string s = GroupBy;
            bool isStratCoefColumnVisible = s != null && s.Contains("VirtualOrderIdValue");
            bool isOrderReasonColumnVisible = s != null && s.Contains("OrderReason");

            colRealOrderId.Visible = !isStratCoefColumnVisible;
            colTime.Visible = !isStratCoefColumnVisible;

            // The suppressed set is cleared first, so entries from an earlier GroupBy do not carry
            // over.
            _dtgColumnManager.SupressedColumns.Clear();

            if (isStratCoefColumnVisible)
            {
                _dtgColumnManager.SupressedColumns.Set(colTime.Name);
            }
            else
            {
                // These are the virtual-order columns, which are suppressed and hidden when rows
                // are not grouped by virtual order.
                _dtgColumnManager.SupressedColumns.Set(
                    colStratCoefficientSelected.Name, colAccValue.Name,
                    colAccValue.Name, colStartTime.Name, colEndTime.Name, colNetResultDay.Name,
                    colVwapPeriod.Name, colVwapDay.Name,
                    colDiffPeriod.Name, colDiffDay.Name,
                    colNrSent.Name, colNrExecuted.Name, colNrCanceled.Name, colNrRejected.Name);

                colStratCoefficientSelected.Visible = false;
                colAccValue.Visible = false;
                colStartTime.Visible = false;
                colEndTime.Visible = false;
                colNetResultDay.Visible = false;
                colVwapPeriod.Visible = false;
                colVwapDay.Visible = false;
                colDiffPeriod.Visible = false;
                colDiffDay.Visible = false;
                colNrSent.Visible = false;
                colNrExecuted.Visible = false;
                colNrCanceled.Visible = false;
                colNrRejected.Visible = false;
                colNrReplaced.Visible = false;

            }

            // Contains is a substring test, so "VirtualOrderIdValue" or "RealOrderId" in GroupBy
            // also keep colTime unsuppressed here.
            if (s == null || !s.Contains("OrderId"))
            {
                _dtgColumnManager.SupressedColumns.Set(colTime.Name);
                colTime.Visible = false;
            }
            if (s != null && s.Contains("HandlInst"))
            {
                colHandlInst.Visible = true;
            }
            if (s != null && s.Contains("TraderRole"))
            {
                colTraderRole.Visible = true;
            }
            if (isOrderReasonColumnVisible)
            {
                colOrderReason.Visible = true;
            }

            // A saved layout found without creating a node takes over, and the default branch
            // below is skipped entirely.
            XmlElement gelem = GetColumnConfigNode(false);
            if (gelem != null)
            {
                _dtgColumnManager.LoadState(gelem);
            }
            else
            {
                if (isStratCoefColumnVisible)
                {
                    colStratCoefficientSelected.Visible = true;
                    colStrategy.Visible = true;

                    colAccValue.Visible = true;

                    colStartTime.Visible = false;
                    colEndTime.Visible = false;
                    colNetResultDay.Visible = false;
                    colVwapPeriod.Visible = true;
                    colVwapDay.Visible = false;
                    colDiffPeriod.Visible = false;
                    colDiffDay.Visible = false;
                }
                else
                {
                    // colTime is shown only if the OrderId check above did not suppress it.
                    if (!_dtgColumnManager.SupressedColumns.Contains(colTime.Name))
                    {
                        colTime.Visible = true;
                    }
                    colStrategy.Visible = false;
                    colDiffPeriod.Visible = false;
                    colDiffDay.Visible = false;
                    colNrSent.Visible = false;
                    colNrExecuted.Visible = false;
                    colNrCanceled.Visible = false;
                    colNrRejected.Visible = false;
                }

                // This match is exact per property, unlike the substring tests above. For example,
                // "Symbol;TraderId" splits into two names, and the columns bound to Symbol and
                // TraderId become visible.
                if (s != null)
                {
                    string[] propNames = s.Split(';');
                    foreach (DataGridViewColumn c in dtg.Columns)
                    {
                        if (propNames.Contains(c.DataPropertyName))
                        {
                            if (!c.Visible)
                            {
                                c.Visible = true;
                            }
                        }
                    }
                }
            }
        }


        private XmlElement GetColumnConfigNode(bool create)
        {
            return GetColumnConfigNode(GroupBy, create);
        }

        /// <summary>
        /// Finds the DefaultColumns child whose groupBy attribute equals the given grouping, with
        /// null treated as "". With create false, it returns null when DefaultColumns or a matching
        /// child is missing. With create true, it builds the path and appends a new Column element
        /// carrying the groupBy attribute. The cast requires the user config source to be an
        /// XmlConfig.
        /// </summary>
        private XmlElement GetColumnConfigNode(string groupBy, bool create)
        {
            if (groupBy == null)
            {
                groupBy = "";
            }

            XmlConfig cfg = (XmlConfig)Config.User.ConfigSource;
            XmlElement cNode;
            if (!create)
            {
                cNode = cfg.GetXmlElement(@"//Configuration/Interface/FrmReport/DefaultColumns", true);
            }
            else
            {
                cNode = cfg.GetOrCreateXmlElement(@"//Configuration/Interface/FrmReport/DefaultColumns");
            }

            if (cNode == null)
            {
                return null;
            }

            // The first matching child wins, so a later duplicate for the same grouping is never
            // read.
            foreach (XmlNode prop in cNode)
            {
                if (Xml.GetAttributeText(prop, "groupBy") != groupBy)
                {
                    continue;
                }

                return (XmlElement)prop;
            }

            if (create)
            {
                XmlElement sb = Xml.CreateElement(cNode, "Column");
                Xml.CreateNewAttribute(sb, "groupBy", groupBy);
                return sb;
            }

            return null;
        }

        /// <summary>
        /// The index is clamped to the range 0 to Count. For example, -1 becomes 0, and 99 on a
        /// 10-column grid becomes 10. A column already in the grid is left where it is.
        /// </summary>
        private void InsertColumn(int index, DataGridViewColumn column)
        {
            if (!dtg.Columns.Contains(column))
            {
                dtg.Columns.Insert(Math.Max(0, Math.Min(index, dtg.Columns.Count)), column);
            }
        }

        /// <summary>
        /// The new column takes the reference column's position, which places it before that
        /// column. A reference column not in the grid gives -1, which puts the new column first.
        /// </summary>
        private void InsertColumn(DataGridViewColumn refColumn, DataGridViewColumn column)
        {
            int index = dtg.Columns.IndexOf(refColumn);
            InsertColumn(index, column);
        }

        /// <summary>
        /// Removal happens only when the column is present, so calling this twice does nothing the
        /// second time.
        /// </summary>
        private void RemoveColumn(DataGridViewColumn column)
        {
            if (dtg.Columns.Contains(column))
            {
                dtg.Columns.Remove(column);
            }
        }
        #endregion

        #region Events from UI

        private void cmbReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // _selfUpdate suppresses this handler while the form sets its controls itself. Columns
            // are updated before the report refresh is triggered, and the group-by combo is
            // updated last.
            if (_selfUpdate)
            {
                return;
            }

            UpdateColumns(true);
            TriggerUpdateReport();
            UpdateGroupByComboBox();

            bool timeEnabled = true;
            chkOnlyExec.Enabled = true;
            lblTime.Enabled = timeEnabled;
            dtpStartTime.Enabled = timeEnabled;
            lblTimeTo.Enabled = timeEnabled;
            dtpEndTime.Enabled = timeEnabled;
        }

        private void dtg_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
        }

        private void dtg_ColumnSortModeChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void dtg_Sorted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the total row's sort key for the grid's current SortOrder.
        /// </summary>
        private void dtg_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            UpdateTotalRowSortValue();
        }

        /// <summary>
        /// Detail rows carry "0" in IsTotal. Under a descending order the total row gets "#", which
        /// compares below '0'. Otherwise it gets "1", which compares above '0'. The total label is
        /// then written into the column named by _totalColumnPropName, and if that fails the error
        /// is logged.
        /// </summary>
        private void UpdateTotalRowSortValue()
        {
            if (_totalRow != null)
            {
                string v;
                if (dtg.SortOrder == SortOrder.Descending)
                {
                    v = "#"; // ASCII below '0'
                }
                else
                {
                    v = "1"; // First in list value (panel)
                }

                _totalRow["IsTotal"] = v;

                try
                {
                    _totalRow[_totalColumnPropName] = Properties.Resources.Total;
                }
                catch (Exception ex)
                {
                    Log.Exception("Could not assign value 'Total' to column '{0}'", ex, _totalColumnPropName);
                }
            }
        }
        #endregion

    }
}
