/*
 * Shows parent orders in the order list form and adds assigned-quantity, cash-quantity,
 * introducing-firm, max-show and parameter columns, formatted per cell from BI order data. It also
 * decides which order action buttons appear for the current selection. Virtual-order and
 * child-order changes add the affected parent to a dirty set under a lock and raise a UI signal.
 * The signal's callback then repaints only those rows' assigned-quantity cells. Each time the
 * order context menu opens, robot shortcut items are rebuilt from user config and BI executor
 * items from the executors whose filters accept the selected orders, reusing menu items by
 * position. IsValidForBiExecutor gates both those executor items and the set of symbols the Svr
 * strategy-value source tracks, which follows orders being added or removed and the form's
 * visibility.
 */
using HandlInst = IxnoZa.Structures.HandlInst;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders {
    /// <summary>
    /// Interfaces for parent and cumulative orders
    /// </summary>
    internal class FrmOrderTypeList_Parent : FrmOrderTypeList {
        /// <summary>
        /// Raised by the virtual-order and child-order handlers; its callback is OnUpdateBiOrders,
        /// which repaints the rows recorded in _dirtyBiOrders.
        /// </summary>
        private UiSignal _updateBiOrdersSignal;
        /// <summary>
        /// Parent orders whose assigned-quantity cell needs repainting. The update handlers write
        /// to it and OnUpdateBiOrders drains it, always under a lock on the set itself. Because it
        /// is a set, an order marked twice before the callback is repainted once.
        /// </summary>
        private HashSet<IUiOrder> _dirtyBiOrders = new HashSet<IUiOrder>();

        /// <summary>
        /// Context menu items built from Config.User.BiOrderShortcutNodes, kept in node order so
        /// that FillBiOrderShortcutNodes can reuse item i for node i.
        /// </summary>
        private List<ToolStripMenuItem> _robotShortcutMenuItems = new List<ToolStripMenuItem>();
        /// <summary>
        /// Executor items for active selections (new or partially filled) and for pending
        /// selections. FillBiOrderExecutors always clears one list before filling the other, so at
        /// most one of them holds items afterwards.
        /// </summary>
        private List<ToolStripMenuItem> _biExecutorActiveMenuItems = new List<ToolStripMenuItem>(),
                                        _biExecutorPendingMenuItems = new List<ToolStripMenuItem>();

        /// <summary>
        /// Binds the base list to the parent order sync, adds the progress column, shows the exec
        /// broker column and hooks update, formatting and tooltip events.
        /// </summary>
        public FrmOrderTypeList_Parent(IRegistry context)
            : base(context, DirOrdDataManager.ParentOrderSync)
        {
            dtg.Name = "dtg_ParentOrders";

            AddProgressColumn();

            // The exec broker column is forced visible; the introducing-firm, max-show and
            // parameters columns are positioned after it in InitDataGrid.
            DataGrid.Columns["colExecBroker"].Visible = true;

            // Virtual-order and child-order changes both alter a parent's assigned quantity, so
            // both handlers only mark the parent dirty and leave the repaint to the signal
            // callback.
            DataManager.VirtualOrders.ItemAddedOrUpdated += OnVoAddedOrUpdated;
            DirOrdDataManager.ChildOrderSync.ItemAddedOrUpdated += OnChildOrderAddedOrUpdated;
            // The signal is created with this form, and its callback OnUpdateBiOrders works on the
            // grid.
            _updateBiOrdersSignal = new UiSignal(this);
            _updateBiOrdersSignal.Callback += OnUpdateBiOrders;

            // Custom formatting and tooltips for the BI-specific columns; see dtg_CellFormatting
            // and dtg_CellToolTipTextNeeded.
            DataGrid.CellFormatting += dtg_CellFormatting;
            DataGrid.CellToolTipTextNeeded += dtg_CellToolTipTextNeeded;
        }

        /// <summary>
        /// Gets this interface options
        /// </summary>
        protected override XmlElement DefaultUserOptionsElement {
            get {
                // Returns the user config element for parent orders, creating it when absent, so
                // this grid's settings live in their own node.
                return Config.User.ConfigSource.GetOrCreateXmlElement("//Configuration/Orders/Parent");
            }
        }

        protected override void BuildAndSendOrderRequest() {
            // Parent orders are requested with the ForBroker mass-status request type.
            BuildAndSendOrderRequest(EmsMassStatusReqType.ForBroker);
        }

        protected override FrmOrderList.Grids GridType {
            get { return FrmOrderList.Grids.ParentOrders; }
        }

        /// <summary>
        /// Updates buttons state
        /// </summary>
        public override void UpdateButtons(Control container,
                                           object cntReplace,
                                           object cntDetails,
                                           object cntAcceptNew,
                                           object cntRejectNew,
                                           object cntAcceptReplace,
                                           object cntRejectReplace,
                                           object cntAcceptCancel,
                                           object cntRejectCancel,
                                           object cntCancel,
                                           object cntRobotOrder,
                                           object cntBuy,
                                           object cntSell,
                                           object cntHide,
                                           object cntAssign,
                                           object cntDoneForTheDay,
                                           object cntTradeBust,
                                           object cntBiManualOrder,
                                           object cntCheckPastDcTrade) {
            // Layout is suspended while every passed control changes state and is resumed at the
            // end, so the container lays out once.
            container.SuspendLayout();

            // Both the bound list and the grid selection are checked, because the selection can
            // still hold rows after the list empties (compare the index guard in
            // FillBiOrderExecutors). With nothing selected, every selection-dependent action stays
            // hidden while buy, sell and hide remain enabled.
            bool anySelected = _bindingList.Count != 0 && DataGrid.SelectedRows.Count != 0;
            ButtonState anySelValue = anySelected ? ButtonState.Enabled : ButtonState.Invisible;

            ButtonState showReplaceDetails = ButtonState.Invisible;
            ButtonState showDetails = ButtonState.Invisible;

            // The accept, cancel and robot states start at the selection value and are only
            // lowered by the loop below, so a single non-matching selected row hides the action
            // for the whole selection.
            ButtonState acceptNew = anySelValue;

            ButtonState acceptReplace = anySelValue;

            ButtonState acceptCancel = anySelValue;

            ButtonState cancel = anySelValue;
            ButtonState robotOrders = anySelValue;

            ButtonState buyVisibility = ButtonState.Enabled;
            ButtonState sellVisibility = ButtonState.Enabled;
            ButtonState hideVisibility = ButtonState.Enabled;

            ButtonState assignVisibility = ButtonState.Invisible;
            ButtonState doneForTheDayVisibility = ButtonState.Invisible;
            ButtonState tradeBust = ButtonState.Invisible;
            ButtonState manualOrder = ButtonState.Invisible;

            ButtonState dropcopyCheck = ButtonState.Invisible;

            if (anySelected) {
                // With exactly one row, buy and sell drop to Visible (shown but not enabled). They
                // are re-enabled only for a group order, or on the matching side of an active BI
                // order.
                if (DataGrid.SelectedRows.Count == 1) {
                    UiOrder uiOrder = (UiOrder)DataGrid.SelectedRows[0].DataBoundItem;
                    sellVisibility = ButtonState.Visible;
                    buyVisibility = ButtonState.Visible;

                    IOrder order = (IOrder)uiOrder.BrokerOrder;
                    OrdStatus orderStatus = uiOrder.BrokerOrder.OrdStatus;

                    // b is true for BI orders that are not pending new, rejected or canceled. Only
                    // then does the converted side choose which of buy or sell is re-enabled; e.g.
                    // a side that ConvertBiSide maps to Buy enables only the buy control.
                    bool b = order.IsBI &&
                                orderStatus != OrdStatus.PendingNew && orderStatus != OrdStatus.Rejected && orderStatus != OrdStatus.Canceled;

                    if (uiOrder.IsGroup) {
                        sellVisibility = ButtonState.Enabled;
                        buyVisibility = ButtonState.Enabled;
                    } else if (b) {
                        Side side = OrderUtils.ConvertBiSide(uiOrder.BrokerOrder.Side);
                        if( side == Side.Buy ) {
                            buyVisibility = ButtonState.Enabled;
                        }
                        else if( side == Side.Sell ) {
                            sellVisibility = ButtonState.Enabled;
                        }
                    }

                    // Replace details is offered only when a single basket order is selected.
                    if (uiOrder is BasketUiOrder) {
                        showReplaceDetails = ButtonState.Enabled;
                    }
                }

                // Each selected row can lower the preset actions to Invisible and, for BI orders,
                // raise details, assign, manual order, done-for-day and drop-copy check.
                foreach (DataGridViewRow row in DataGrid.SelectedRows) {
                    UiOrder uiOrder = (UiOrder)row.DataBoundItem;
                    OrdStatus status = uiOrder.BrokerOrder.OrdStatus;

                    IOrder order = (IOrder)uiOrder.BrokerOrder;
                    bool isBi = order.IsBI;
                    bool isPendingNew = uiOrder.BrokerOrder.OrdStatus == OrdStatus.PendingNew;
                    // Accept/reject new requires every selected row to be a BI order in pending
                    // new.
                    if (!isBi || !isPendingNew) {
                        acceptNew = ButtonState.Invisible;
                    }

                    // Cancel and robot orders require every selected row to be a BI order past
                    // pending new.
                    if (!isBi || isPendingNew) {
                        cancel = ButtonState.Invisible;
                        robotOrders = ButtonState.Invisible;
                    }

                    // Accept/reject replace survives only while every row is pending replace or
                    // carries a pending order.
                    if (uiOrder.BrokerOrder.OrdStatus != OrdStatus.PendingReplace && uiOrder.PendingOrder == null) {
                        acceptReplace = ButtonState.Invisible;
                    }

                    if (uiOrder.BrokerOrder.OrdStatus != OrdStatus.PendingCancel) {
                        acceptCancel = ButtonState.Invisible;
                    }

                    if (isBi) {
                        showDetails = ButtonState.Enabled;
                        assignVisibility = ButtonState.Enabled;
                        // These states are merged across rows with a bitwise OR of ButtonState
                        // values, so one row's result is combined with the others rather than
                        // overwritten by the last row.
                        manualOrder |= ButtonState.Enabled;

                        // Done-for-day contributes Enabled for orders not yet done for the day and
                        // Visible for those already in DoneForDay.
                        if (status != OrdStatus.DoneForDay) {
                            doneForTheDayVisibility |= ButtonState.Enabled;
                        } else {
                            doneForTheDayVisibility |= ButtonState.Visible;
                        }

                        // The drop-copy check contributes Enabled only when the data manager has
                        // BiDropcopyEnabled set; otherwise it contributes Visible.
                        if (DataManager.BiDropcopyEnabled) {
                            dropcopyCheck |= ButtonState.Enabled;
                        } else {
                            dropcopyCheck |= ButtonState.Visible;
                        }
                    }
                }
            }

            AssignState(cntReplace, showReplaceDetails);
            AssignState(cntDetails, showDetails);

            // Each accept control and its reject counterpart share one state, so they always
            // appear together.
            AssignState(cntAcceptNew, acceptNew);
            AssignState(cntRejectNew, acceptNew);
            AssignState(cntAcceptReplace, acceptReplace);
            AssignState(cntRejectReplace, acceptReplace);

            AssignState(cntAcceptCancel, acceptCancel);
            AssignState(cntRejectCancel, acceptCancel);

            AssignState(cntRobotOrder, robotOrders);
            AssignState(cntCancel, cancel);
            AssignState(cntBuy, buyVisibility);
            AssignState(cntSell, sellVisibility);
            AssignState(cntHide, hideVisibility);
            AssignState(cntAssign, assignVisibility);
            AssignState(cntDoneForTheDay, doneForTheDayVisibility);
            AssignState(cntTradeBust, tradeBust);
            AssignState(cntBiManualOrder, manualOrder);
            AssignState(cntCheckPastDcTrade, dropcopyCheck);

            container.ResumeLayout();
        }

        protected override void InitDataGrid(IRegistry context) {
            // Columns are added before the base initialisation. AssignedQty is placed after
            // colExecQty and is visible, and CashQty is placed after colOrderQty and hidden.
            AddColumn(Properties.Resources.AssignedQtyAbrev8, Properties.Resources.AssignedQty, "AssignedQty", "colExecQty", true);
            AddColumn(Properties.Resources.CashQty, null, "CashQty", "colOrderQty", false);

            // Chaining the returned names places IntroducingFirm, MaxShow and Parameters one after
            // another after colExecBroker; only Parameters starts visible.
            var repeatable = AddColumn(Properties.Resources.IntroducingFirm, null, "IntroducingFirm", "colExecBroker", false);
            repeatable = AddColumn(Properties.Resources.MaxShowPure, null, "MaxShow", repeatable, false);
            repeatable = AddColumn(Properties.Resources.Parameters, null, "Parameters", repeatable, true);

            base.InitDataGrid(context);
        }

        /// <summary>
        /// Creates a text column bound to dataPropertyName and named "col" plus that name, puts it
        /// one display position after positionAfterColName, and returns the new name so calls can
        /// be chained. E.g. dataPropertyName "MaxShow" after "colIntroducingFirm" yields colMaxShow
        /// directly after colIntroducingFirm. The anchor column must already exist, because the
        /// name indexer returns null for an unknown column.
        /// </summary>
        private string AddColumn(string headerText, string extendedHeaderText, string dataPropertyName, string positionAfterColName, bool visible) {

            string columnName = "col" + dataPropertyName;
            DataGridViewTextBoxColumn dtgCol = new DataGridViewTextBoxColumn();
            dtgCol.HeaderText = headerText;
            // A tooltip is derived from both header texts only when an extended header is given.
            if (extendedHeaderText != null) {
                dtgCol.ToolTipText = Utils.WriteColumnNamesIfDifferent(headerText, extendedHeaderText);
            }
            dtgCol.DataPropertyName = dataPropertyName;
            dtgCol.Name = columnName;
            dtgCol.Visible = visible;

            DataGrid.Columns.Add(dtgCol);

            // Setting DisplayIndex after the column is in the grid makes the grid shift the
            // following columns one place to the right.
            dtgCol.DisplayIndex = dtg.Columns[positionAfterColName].DisplayIndex + 1;

            return columnName;
        }

        /// <summary>
        /// Open a details form of already known UI order type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="order"></param>
        protected override void OnCellDoubleClick(DataGridView sender, IUiOrder order) {
            // Only BI orders open a details view, and the cast expects every BI broker order to be
            // wrapped in a UiBiOrder; a double click on other orders does nothing.
            IOrder bo = (IOrder)order.BrokerOrder;
            if (bo.IsBI == true) {
                BiOrderControl ctx = _context.Get<BiOrderControl>();
                ctx.ShowBiOrderDetails((UiBiOrder)order, false);
            }
        }

        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            // Header cells arrive with a negative row index and have no bound order.
            if (e.RowIndex < 0)
                return;
            IUiOrder order = (IUiOrder)dtg.Rows[e.RowIndex].DataBoundItem;
            IOrder bo = (IOrder)order.BrokerOrder;
            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            var name = col.DataPropertyName;

            // Dispatch uses the column's DataPropertyName. The BI-only cases return for other
            // orders without touching the cell, so those keep the default value.
            switch( name ) {
                case "AssignedQty": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        // Highlighting starts on for every status except canceled and pending new.
                        var status = uiBiOrder.OrdStatusValue;
                        bool applyHighlight;
                        if (status == ExtendedOrdStatus.Canceled || status == ExtendedOrdStatus.PendingNew) {
                            applyHighlight = false;
                        } else {
                            applyHighlight = true;
                        }

                        // The cell text comes from AssignedQty, while the colour decisions use the
                        // numeric AssignedQtyValue.
                        e.Value = uiBiOrder.AssignedQty;
                        e.FormattingApplied = true;
                        // A missing OrderQty counts as 0, so any positive assignment then shows as
                        // over-assigned.
                        var quantity = uiBiOrder.OrderQty ?? 0;
                        var assignedQty = uiBiOrder.AssignedQtyValue;

                        var voRobotOrderAdapters = uiBiOrder.RobotOrders;
                        bool applyAssignedStatusColor = false;
                        // A robot order with no route to destination overrides all other
                        // colouring: bold red text and no highlight background.
                        foreach (var voRobotOrderAdapter in voRobotOrderAdapters) {
                            if (voRobotOrderAdapter.Status == IxnoZa.Structures.VirtualOrderStatus.NoRouteToDestination) {
                                e.CellStyle.Font = Utils.SetFontBold(e.CellStyle.Font, true);
                                e.CellStyle.ForeColor = Color.Red;
                                e.CellStyle.SelectionForeColor = Color.Red;
                                applyAssignedStatusColor = true;
                                break;
                            }
                        }

                        if (!applyAssignedStatusColor) {
                            // Assigned and ordered quantities are compared with a 1e-05 tolerance.
                            // Equal shows gray and drops the highlight, over-assigned shows bold
                            // red and under-assigned bold black. E.g. 100 ordered and 120 assigned
                            // gives diff 20, red; 100 and 100 gives gray.
                            double diff = assignedQty - quantity;
                            if (Math.Abs(diff) < 1e-05) {
                                e.CellStyle.ForeColor = Color.Gray;
                                e.CellStyle.SelectionForeColor = Color.Gray;
                                applyHighlight = false;
                            } else if (diff > 0) {
                                e.CellStyle.Font = Utils.SetFontBold(e.CellStyle.Font, true);
                                e.CellStyle.ForeColor = Color.Red;
                                e.CellStyle.SelectionForeColor = Color.Red;
                            } else {
                                e.CellStyle.Font = Utils.SetFontBold(e.CellStyle.Font, true);
                                e.CellStyle.ForeColor = Color.Black;
                                e.CellStyle.SelectionForeColor = Color.Black;
                            }
                        }

                        // The highlight background marks assignments that differ from the quantity
                        // without a routing failure. The selection background is interpolated with
                        // factor 0.65 between the selection colour and the highlight colour, so a
                        // selected highlighted cell stays distinguishable.
                        if (!applyAssignedStatusColor && applyHighlight == true) {
                            e.CellStyle.BackColor = FrmVirtualOrderList.StatusWithMessageBackColor;
                            e.CellStyle.SelectionBackColor = ColorUtils.Interp(0.65, FrmVirtualOrderList.SelectionBackColor, FrmVirtualOrderList.StatusWithMessageBackColor);
                        }
                        break;
                    }

                case "ExpireDateTime": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        var fix = uiBiOrder.BrokerOrder as Broker.IFixOrder;
                        // DateTime.MinValue means the FIX ExpireTime field is absent; the cell
                        // then keeps its default value, and FormattingApplied is not set in either
                        // case.
                        DateTime expiryDate = fix.FieldSet.GetDateTime(FieldTag.ExpireTime);
                        if (expiryDate != DateTime.MinValue) {
                            // ToLocalTime treats the value as UTC unless it is already marked
                            // Local.
                            e.Value = expiryDate.ToLocalTime().ToString();
                        }

                        break;
                    }

                case "Parameters": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        // Builds one comma-separated summary: start, end, auction flag and would
                        // price, then strategy, firm and max show when their own columns are
                        // hidden. Each part prepends ", " only when the buffer already holds text,
                        // so no separator leads.
                        StringBuilder buf = new StringBuilder(8);
                        var fix = uiBiOrder.BrokerOrder as Broker.IFixOrder;
                        if (fix != null) {
                            var startTime = fix.FieldSet.GetDateTime(FieldTag.EffectiveTime);
                            if (startTime != DateTime.MinValue) {
                                buf.Append(Properties.Resources.StartTimeAbrev6 + ": ");
                                // Times on today's date show only the time of day; other dates
                                // show date and time.
                                if (startTime.Date == DateTime.Today) {
                                    buf.Append(startTime.ToLocalTime().TimeOfDay);
                                }
                                else {
                                    buf.Append(startTime.ToLocalTime());
                                }
                            }

                            var endTime = fix.FieldSet.GetDateTime(FieldTag.ExpireTime);
                            if (endTime != DateTime.MinValue) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.EndTimeTitle + ": ");
                                if (endTime.Date == DateTime.Today) {
                                    buf.Append(endTime.ToLocalTime().TimeOfDay);
                                }
                                else {
                                    buf.Append(endTime.ToLocalTime());
                                }
                            }

                            // Custom tags are cast to FieldTag. A missing BiPlaceBidOnAuction
                            // reads as false and a missing BiWouldPrice as NaN, and both then skip
                            // their part.
                            var runOnAuction = fix.FieldSet.GetBool((FieldTag)EfFieldTag.BiPlaceBidOnAuction, false);
                            if (runOnAuction == true) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.PlaceBidOnAuctionAbrev8);
                            }

                            var wouldPrice = fix.FieldSet.GetDouble((FieldTag)EfFieldTag.BiWouldPrice, Double.NaN);
                            if (double.IsNaN(wouldPrice) == false) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.WouldPriceAbrev8);
                                buf.Append(": ");
                                // The would price is printed with the symbol's price formatting.
                                buf.Append(Utils.PrintPrice(order.Symbol, wouldPrice));
                            }
                        }

                        // Strategy, firm and max show are added only when their dedicated column
                        // is hidden, so each value appears once in the row; a visible column is
                        // expressed by nulling the value, or NaN for max show.
                        var strategyName = dtg.Columns["colStrategy"].Visible ? null : uiBiOrder.StrategyName;
                        var firm = dtg.Columns["colIntroducingFirm"].Visible ? null : uiBiOrder.IntroducingFirm;
                        var maxShow = dtg.Columns["colMaxShow"].Visible ? Double.NaN : uiBiOrder.MaxShow;
                        if (String.IsNullOrEmpty(strategyName) == false || String.IsNullOrEmpty(firm) == false || double.IsNaN(maxShow) == false) {
                            if (String.IsNullOrEmpty(strategyName) == false) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.Strategy4 + ": ");
                                buf.Append(strategyName);
                            }

                            if (String.IsNullOrEmpty(firm) == false) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.IntroducingFirm6 + ": ");
                                buf.Append(firm);
                            }

                            if (double.IsNaN(maxShow) == false) {
                                if (buf.Length != 0) {
                                    buf.Append(", ");
                                }
                                buf.Append(Properties.Resources.MaxShowPure + ": ");
                                buf.Append(maxShow);
                            }
                        }

                        // FormattingApplied tells the grid the value is final, so no further
                        // formatting is applied to the string.
                        e.Value = buf.ToString();
                        e.FormattingApplied = true;
                        break;
                    }

                case "IntroducingFirm": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        e.Value = uiBiOrder.IntroducingFirm;
                        e.FormattingApplied = true;
                        break;
                    }

                case "MaxShow": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        var maxShow = uiBiOrder.MaxShow;
                        // NaN means no max show, and the cell is then left to the default
                        // formatting.
                        if (double.IsNaN(maxShow) == false) {
                            e.Value = maxShow.ToString();
                            e.FormattingApplied = true;
                        }
                        break;
                    }

                case "StrategyName": {
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        e.Value = uiBiOrder.StrategyName;
                        e.FormattingApplied = true;
                        break;
                    }

                case "OrderQty": {
                        // Order quantity is combined with cash quantity only while the CashQty
                        // column is hidden. E.g. quantity 500 and cash 25000 show as "500 / $
                        // 25000" in the symbol's formats, or "$ 25000" when there is no order
                        // quantity.
                        if (dtg.Columns["colCashQty"].Visible) {
                            break;
                        }
                        UiBiOrder uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            break;
                        }
                        double? cashQty = uiBiOrder.CashQty;
                        if (cashQty.HasValue == false) {
                            break;
                        }

                        IFormatProvider fmt = _context.Get<IFormatProvider>();
                        if (order.OrderQty.HasValue) {
                            e.Value = Utils.PrintQuantity(order.Symbol, order.OrderQty.Value) + " / $ " + Utils.PrintPrice(order.Symbol, cashQty.Value);
                        }
                        else {
                            e.Value = "$ " + Utils.PrintPrice(order.Symbol, cashQty.Value);
                        }
                        e.FormattingApplied = true;
                        break;
                    }
                case "CashQty": {
                        var uiBiOrder = order as UiBiOrder;
                        // CashQty is filled only for BI orders that have a cash quantity;
                        // otherwise the cell keeps its default.
                        if (uiBiOrder != null) {
                            if (uiBiOrder.CashQty.HasValue) {
                                e.Value = Utils.PrintPrice(order.Symbol, uiBiOrder.CashQty.Value);
                                e.FormattingApplied = true;
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Only the assigned-quantity column gets a custom tooltip: a robot-assigned-quantity
        /// breakdown from GetBiOrderQtys. Header rows and non-BI rows keep the default tooltip.
        /// </summary>
        private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e) {
            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            var name = col.DataPropertyName;

            switch (name) {
                case "AssignedQty": {

                        if (e.RowIndex == -1) {
                            return;
                        }

                        var row = dtg.Rows[e.RowIndex];
                        var order = (IUiOrder)row.DataBoundItem;
                        var uiBiOrder = order as UiBiOrder;
                        if (uiBiOrder == null) {
                            return;
                        }

                        var bqtys = uiBiOrder.GetBiOrderQtys();
                        var str = bqtys.GetRobotAssignedQtyDebugString(uiBiOrder, true);
                        
                        e.ToolTipText = str;
                        break;
                    }
            }
        }

        protected override void ctxOrder_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            // The dynamic menu parts are rebuilt on every opening, after the base has set the
            // standard items. Separator visibility comes last because it reads the lists filled by
            // the two Fill calls.
            base.ctxOrder_Opening(sender, e);
            FillBiOrderShortcutNodes();
            FillBiOrderExecutors();
            UpdateSeparatorsVisibility();
        }

        protected override void dtg_MouseUp(object sender, MouseEventArgs e) {
            base.dtg_MouseUp(sender, e);
        }

        /// <summary>
        /// Aligns _robotShortcutMenuItems with the configured nodes by position. Existing items are
        /// retitled when their node changed, extra nodes get new items inserted into ctxOrder, and
        /// surplus items beyond the node count are removed.
        /// </summary>
        private void FillBiOrderShortcutNodes() {
            var nodes = Config.User.BiOrderShortcutNodes;

            int i;
            for (i = 0; i < nodes.Count; i++) {
                VoQuickOrderNode node = nodes[i];
                if (_robotShortcutMenuItems.Count > i) {
                    ToolStripMenuItem itm = _robotShortcutMenuItems[i];
                    // The comparison is by reference against Tag, so an item is retitled only when
                    // a different node object sits at that position.
                    if (node != itm.Tag) {
                        itm.Text = node.Name;
                        itm.Tag = node;
                    }
                } else {
                    ToolStripMenuItem itm = new ToolStripMenuItem();
                    itm.Text = node.Name;
                    itm.Tag = node;
                    itm.Image = Properties.Resources.Server_with_robot;
                    // Clicks go to the parent form's OnTsiAlgorithmItemClicked, and the node
                    // travels in Tag.
                    itm.Click += _frmParent.OnTsiAlgorithmItemClicked;
                    _robotShortcutMenuItems.Add(itm);

                    // A new item goes after the separator and after any item already tagged with a
                    // VoQuickOrderNode, which keeps the shortcut block contiguous and in node
                    // order. The scan expects some item without such a tag to follow the block.
                    var index = ctxOrder.Items.IndexOf(tsiSepBeforeBiRobotOrderShortcut);
                    while (ctxOrder.Items[++index].Tag is VoQuickOrderNode) {
                        // just skipping
                    }
                    ctxOrder.Items.Insert(index, itm);
                }
            }

            // Shortcut visibility follows the robot orders item: shown when it is enabled or
            // visible.
            var visible = tsiRobotOrders.Enabled || tsiRobotOrders.Visible;

            foreach (var itm in _robotShortcutMenuItems) {
                itm.Visible = visible;
            }

            // When the shortcuts are hidden the method returns before trimming, so surplus items
            // stay, hidden, until an opening with visible shortcuts.
            if (visible == false) {
                return;
            }

            // i equals nodes.Count here. Items are removed from the end so lower indexes stay
            // valid; e.g. five items and three nodes removes indexes 4 and 3.
            for (int e = _robotShortcutMenuItems.Count - 1; e >= i; e--) {
                var itm = _robotShortcutMenuItems[e];
                _robotShortcutMenuItems.RemoveAt(e);
                ctxOrder.Items.Remove(itm);
            }
        }

        /// <summary>
        /// Builds the BI executor items for the current selection. Selected orders are split into
        /// pending (pending new or replace) and active (new or partially filled); a mix of both, or
        /// neither, shows no items. Each remaining order passing IsValidForBiExecutor is run
        /// through every executor's filter, and executors that accept it and have an Executor
        /// collect that order. One menu item per collecting executor is then written into the
        /// pending or active list, and leftovers are removed.
        /// </summary>
        private void FillBiOrderExecutors() {
            var execs = DirOrdDataManager.BiExecutors;
            // Without executors both lists are cleared, so no items remain from an earlier
            // opening.
            if (execs == null || execs.Count == 0) {
                RemoveExecutors(_biExecutorActiveMenuItems, 0);
                RemoveExecutors(_biExecutorPendingMenuItems, 0);
                Log.Warning("BI Auto exec - No executors configured.");
                return;
            }

            var biOrders = new List<IUiOrder>();
            // Each entry pairs an executor with the selected orders it accepted; its order matches
            // the executors' order in execs.
            var validExecs = new List<tuple<BiFilterExecutor, List<IUiOrder>>>();
            bool anyPendingNew = false;
            bool anyOtherOrders = false;

            foreach (DataGridViewRow row in dtg.SelectedRows) {
                if (row.Index >= _bindingList.Count) {
                    // In some circumstance, dtg.SelectedRows still has old indexes from when the number of rows
                    // was higher, even after the new update with new and less _bindingList.Count
                    continue;
                }
                var order = row.DataBoundItem as IUiOrder;
                if (order == null) {
                    continue;
                }

                // Pending replace counts with pending new here, so such selections get the
                // accept-new style items.
                switch (order.OrdStatusValue) {
                    case ExtendedOrdStatus.New:
                    case ExtendedOrdStatus.PartiallyFilled:
                        anyOtherOrders = true;
                        biOrders.Add(order);
                        break;
                    case ExtendedOrdStatus.PendingNew:
                    case ExtendedOrdStatus.PendingReplace:
                        anyPendingNew = true;
                        biOrders.Add(order);
                        break;
                    default:
                        // skip filled, done for day, canceled, pending cancel, rejected etc statuses
                        break;
                }
            }

            List<ToolStripMenuItem> executorMenuItems;
            ToolStripItem lastAcceptNewItem;
            if( anyPendingNew && anyOtherOrders ) {
                // we don't want to allow accepting and resume in one go

                RemoveExecutors(_biExecutorActiveMenuItems, 0);
                RemoveExecutors(_biExecutorPendingMenuItems, 0);
                Log.Warning("BI Auto exec - No options shown, both pending new and active orders selected.");
                return;
            } else if (anyPendingNew) {
                // Pending items are anchored after tsiAcceptNew, active items after the BI
                // execution separator, and the other list is cleared.
                executorMenuItems = _biExecutorPendingMenuItems;
                lastAcceptNewItem = tsiAcceptNew;
                RemoveExecutors(_biExecutorActiveMenuItems, 0);
            } else if (anyOtherOrders) {
                executorMenuItems = _biExecutorActiveMenuItems;
                lastAcceptNewItem = tsiSepBeforeBiOrderExecutions;
                RemoveExecutors(_biExecutorPendingMenuItems, 0);
            } else {
                Log.Warning("BI Auto Exec - Selected orders are not pending and not active");
                RemoveExecutors(_biExecutorActiveMenuItems, 0);
                RemoveExecutors(_biExecutorPendingMenuItems, 0);
                return;
            }

            // One timestamp is passed to every filter, so all orders are judged at the same
            // instant.
            var now = _context.Get<ITimeSource>().GetCurrentDateTime();

            string firstFilterSetDetail = null;
            bool anyAlreadyScheduled = false;
            // The selected row count is used later for the "n / total" prefix; it counts all
            // selected rows, including those skipped above.
            var selectedOrders = dtg.SelectedRows.Count;
            var missingRefPriceOrders = new HashSet<string>();

            string[] filterStrings = null;
            // For a single order, filterStrings[i] records executor i's outcome: the filter's
            // rejection text, "shown", or an error message; it is used only in the log.
            if (biOrders.Count == 1) {
                filterStrings = new string[execs.Count];
            }

            var execIndexesHit = new List<int>();
            foreach (var order in biOrders) {
                // Orders already scheduled are skipped; anyAlreadyScheduled later makes the
                // cancel-auto-execution item visible.
                if (DirOrdDataManager.BiExecutorScheduler.IsScheduled(order) == true) {
                    anyAlreadyScheduled = true;
                    firstFilterSetDetail = "Recenttly scheduled";
                    continue;
                }

                var err = IsValidForBiExecutor(order);
                if (err != null) {
                    firstFilterSetDetail = err;
                    continue;
                }

                // A filter returns a non-null string to reject the order, naming the rule that
                // matched; null accepts it. Rejections are appended to firstFilterSetDetail as
                // "name: 'rule'" for the log.
                for (int i = 0; i < execs.Count; i++) {
                    BiFilterExecutor exec = execs[i];
                    string matchedFilter;
                    if (exec.Filter == null) {
                        Log.Error("BI - BiFilterExecutor has a null Filter");
                        firstFilterSetDetail = matchedFilter = "BiFilterExecutor has a null Filter";
                    } else {
                        matchedFilter = exec.Filter.Filter(order, now);
                        if (matchedFilter != null) {
                            if (String.IsNullOrEmpty(firstFilterSetDetail)) {
                                firstFilterSetDetail = exec.Name + ": '" + matchedFilter + "'";
                            } else {
                                firstFilterSetDetail += ", " + exec.Name + ": '" + matchedFilter + "'";
                            }

                            // A rejected order with a NaN estimated cash quantity has no reference
                            // price; its symbol is collected for the informational item added
                            // below.
                            if (double.IsNaN(order.EstimatedCashQty)) {
                                missingRefPriceOrders.Add(order.Symbol);
                            }
                        } else if (exec.Executor == null) {
                            Log.Error("BI executor's filter was matched, but Executor is null: {0}", exec.Filter);
                            firstFilterSetDetail = "BiFilterExecutor has a null Executor";
                        } else {
                            matchedFilter = "shown";
                            // Executors are looked up by reference, so an executor that accepts
                            // several orders gets a single entry whose list holds all of them.
                            tuple<BiFilterExecutor, List<IUiOrder>> biExec = validExecs.Find(t => t.First == exec);
                            if (biExec == null) {
                                biExec = tuple.Make(exec, new List<IUiOrder>());
                                // New entries keep validExecs in executor index order even though
                                // orders are visited one at a time. indexCorrection counts
                                // executors already hit with a higher index, and the entry is
                                // inserted that many places before the end. E.g. order A hits
                                // executors 2 and 5, then order B hits 3: only 5 is higher, so 3
                                // is inserted before 5, giving 2, 3, 5.
                                execIndexesHit.Add(i);
                                int indexCorrection = 0;
                                foreach (int hw in execIndexesHit) {
                                    if (i < hw) {
                                        indexCorrection++;
                                    }
                                }

                                if (indexCorrection > 0) {
                                    validExecs.Insert(validExecs.Count - indexCorrection, biExec);
                                } else {
                                    validExecs.Add(biExec);
                                }
                            }
                            biExec.Second.Add(order);
                        }
                    }

                    if( filterStrings != null) {
                        filterStrings[i] = matchedFilter;
                    }
                }
            }

            string errDetail;
            // If any executor has an outcome text, the numbered per-executor list is logged;
            // otherwise the last collected reason is.
            if ( filterStrings != null && filterStrings.Any(r => !String.IsNullOrEmpty(r))) {
                errDetail = "Hidden executors: [" + Print.PrintNumberedEnumerable( filterStrings) + "]";
            } else {
                errDetail = "Reason: " + firstFilterSetDetail;
            }

            // This block only logs. For a single order the market price is looked up for the
            // message, and is NaN when no strategy value exists.
            if (validExecs.Count == 0) {
                if (biOrders.Count != 1) {
                    Log.Warning("BI Auto exec - No executors valid for multiple BI Orders '{0}'", firstFilterSetDetail);
                } else {
                    var order = biOrders[0];
                    StockInfo stockInfo = DataManager.GetInfoOrDefault(order.Symbol);
                    StrategyValue stratValue = _frmParent.Svr.GetStrategyValue(order.Symbol);
                    double mktPx = stratValue != null ? Utils.GetLastPriceDouble(stockInfo, stratValue) : double.NaN;

                    Log.Warning("BI Auto exec - No executors valid for BI Order [{0}] at mktPx: {1}. {2}", PrintOrderDetails(order), mktPx, errDetail);
                }
            } else if (validExecs.Count != 1) {
                Log.Info("BI Auto exec - {0} executors valid for multiple BI Orders '{1}': {2}", validExecs.Count, firstFilterSetDetail, Print.PrintEnumerable(validExecs, ", ", t => t.First.ToString()));
            } else {
                var order = biOrders[0];
                StockInfo stockInfo = DataManager.GetInfoOrDefault(order.Symbol);
                StrategyValue stratValue = _frmParent.Svr.GetStrategyValue(order.Symbol);
                double mktPx = stratValue != null ? Utils.GetLastPriceDouble(stockInfo, stratValue) : double.NaN;
                Log.Info("BI Auto exec - {0} executors valid for BI Order [{1}] at mktPx: {2}: {3}. {4}.", validExecs.Count, PrintOrderDetails(order), mktPx, Print.PrintEnumerable(validExecs, ", ", t => t.First.ToString()), errDetail);
            }

            // An extra entry with an empty quick order and StartDelay TimeSpan.MinValue lists the
            // symbols without prices. Its order list is empty, so clicking it executes nothing.
            if (missingRefPriceOrders.Count != 0) {
                var exec = new VoQuickOrderNode();
                var biExec = new VoBiOrderExecutor();
                biExec.QuickOrder = exec;
                biExec.StartDelay = TimeSpan.MinValue;
                var filter = new BiFilterExecutor();
                filter.Name = String.Format(Properties.Resources.PricesNotObtainedForX, Print.PrintEnumerable(missingRefPriceOrders, ", "));
                filter.Executor = biExec;
                validExecs.Add(tuple.Make(filter, new List<IUiOrder>()));
            }

            tsiCancelBiAutoExecution.Visible = anyAlreadyScheduled;

            int i2;
            // Items are reused by position. A new item is inserted after the anchor item and after
            // any item whose Tag is already an executor tuple, keeping the block contiguous and in
            // validExecs order.
            for (i2 = 0; i2 < validExecs.Count; i2++) {
                tuple<BiFilterExecutor, List<IUiOrder>> tuple = validExecs[i2];
                ToolStripMenuItem itm;
                if (i2 < executorMenuItems.Count) {
                    itm = executorMenuItems[i2];
                } else {
                    itm = new ToolStripMenuItem();
                    executorMenuItems.Add(itm);
                    var index = ctxOrder.Items.IndexOf(lastAcceptNewItem);
                    while (ctxOrder.Items[++index].Tag is tuple<BiFilterExecutor, List<IUiOrder>>) {
                        // just skipping
                    }
                    ctxOrder.Items.Insert(index++, itm);
                }
                string str = "";
                // With several rows selected, the text gets a count prefix: "3 " when the executor
                // covers every selected row, "2 / 3 " when it covers only some.
                if (selectedOrders > 1) {
                    if (tuple.Second.Count == selectedOrders) {
                        str = tuple.Second.Count + " ";
                    } else {
                        str = tuple.Second.Count + " / " + selectedOrders + " ";
                    }
                }

                string executeText = String.Format(Properties.Resources.ExecuteXWithX, str, tuple.First.Description);

                // Both handlers are removed before one is added, because a reused item may have
                // served the other list; removing a handler that is not attached has no effect.
                itm.Click -= OnPendingBiExecutorItemClicked;
                itm.Click -= OnActiveBiExecutorItemClicked;

                if( tuple.Second.Count == 1 ) {
                    itm.ToolTipText = "BI Order: " + PrintOrderDetails(tuple.Second[0]) + Environment.NewLine + "Filter: " + tuple.First.Filter + "  Executor: " + tuple.First.Description;
                }

                // Pending items get the accept-new prefix and image, and their click accepts the
                // orders before executing.
                if (anyPendingNew) {
                    executeText = Properties.Resources.AcceptNewOrder12 + " - " + executeText;
                    itm.Image = tsiAcceptNew.Image;
                    itm.Click += OnPendingBiExecutorItemClicked;
                } else {
                    itm.Image = null;
                    itm.Click += OnActiveBiExecutorItemClicked;
                }

                itm.Text = executeText;
                // The tuple in Tag is what the click handler executes, so the orders are fixed
                // when the menu opens.
                itm.Tag = tuple;
            }

            // Items past the last used position are dropped from the menu and the list.
            RemoveExecutors(executorMenuItems, i2);
        }

        /// <summary>
        /// Removes the items from index pos to the end, from both the menu and the list; pos 0
        /// clears the list.
        /// </summary>
        private void RemoveExecutors(List<ToolStripMenuItem> items, int pos) {
            for (int i = items.Count - 1; i >= pos; i--) {
                ctxOrder.Items.Remove(items[i]);
            }
            items.RemoveRange(pos, items.Count - pos);
        }

        private void UpdateSeparatorsVisibility() {
            // Only active executor items count for the BI separators; pending items control the
            // separator after accept new.
            bool anyBi = _biExecutorActiveMenuItems.Count != 0;
            bool anyRobot = tsiRobotOrders.Enabled && _robotShortcutMenuItems.Count != 0;
            var firstRow = dtg.CurrentRow != null && dtg.CurrentRow.Index == 0;
            // Both separators need items and a selection, and are hidden while the current row is
            // the grid's first row.
            tsiSepBeforeBiOrderExecutions.Visible = anyBi && dtg.SelectedRows.Count >= 1 && !firstRow;
            tsiSepBeforeBiRobotOrderShortcut.Visible = (anyBi | anyRobot) && dtg.SelectedRows.Count >= 1 && !firstRow;
            tsiSepAfterRobotOrders.Visible = anyRobot;

            bool anyPendingExecs = _biExecutorPendingMenuItems.Count != 0;
            tsiAfterAcceptNewSeparator.Visible = anyPendingExecs;
        }

        /// <summary>
        /// Runs the executor over the orders in sequence. The first call has FirstInGroup true;
        /// after it, the executor is cloned once and the clone, with FirstInGroup false, serves
        /// every remaining order, so the instance held by the menu item is used only for the first
        /// order.
        /// </summary>
        private void ExecuteBiExecutor(IBiOrderExecutor exec, List<IUiOrder> orders) {
            bool firstOrder = true;
            foreach (var order in orders) {
                exec.FirstInGroup = firstOrder;
                var err = exec.Execute(order);
                if (firstOrder) {
                    firstOrder = false;
                    exec = (IBiOrderExecutor)exec.Clone();
                    exec.FirstInGroup = false;
                }
                // An error text is logged per order and does not stop the loop.
                if (!StringUtils.IsNullOrWhiteSpace(err)) {
                    Log.Error("BI Auto Exec - " + Properties.Resources.Error + "(" + Properties.Resources.BiOrder + " #" + order.OrderID + "): " + err);
                }
            }
        }

        /// <summary>
        /// Accepts the selected rows first, then runs the same path as for active orders.
        /// </summary>
        private void OnPendingBiExecutorItemClicked(object sender, EventArgs e) {
            Log.Info("BI Auto Exec - Accepting and auto executing {0} orders", dtg.SelectedRows.Count);
            _frmParent.AcceptNewSelected();
            OnActiveBiExecutorItemClicked(sender, e);
        }

        /// <summary>
        /// Executes the order list captured in the item's Tag, not the current selection; the
        /// selection count is only logged.
        /// </summary>
        private void OnActiveBiExecutorItemClicked(object sender, EventArgs e) {
            Log.Info("BI Auto Exec - Auto executing {0} orders", dtg.SelectedRows.Count);
            var itm = (ToolStripMenuItem)sender;
            var tuple = (tuple<BiFilterExecutor, List<IUiOrder>>)itm.Tag;
            ExecuteBiExecutor(tuple.First.Executor, tuple.Second);
        }

        protected override void FrmOrderTypeList_VisibleChanged(object sender, EventArgs e) {
            base.FrmOrderTypeList_VisibleChanged(sender, e);

            // While the form is visible, the Svr source tracks the symbols of eligible orders, if
            // it is enabled; hiding the form clears them.
            if (Visible) {
                if (FrmParent.Svr.Enabled) {
                    UpdateSvrSymbols();
                }
            } else {
                FrmParent.Svr.ClearSymbols();
            }
        }

        /// <summary>
        /// Performs a special check to fill children orders
        /// </summary>
        /// <returns></returns>
        protected override bool CheckInitList() {
            // The data-sync handlers are attached only after the base initialisation succeeds;
            // when it returns false they stay unattached.
            if (!base.CheckInitList()) {
                return false;
            }

            _dataSync.ItemAdded += OnParentOrderAddedOrUpdated;
            _dataSync.ItemRemoved += OnParentOrderRemoved;

            return true;
        }

        /// <summary>
        /// Attached to ItemAdded. Eligible orders register their symbol with Svr. A newly added
        /// symbol triggers a strategy-value request and returns. For an already tracked symbol, the
        /// last price from the stored value is copied into MarketPrice.
        /// </summary>
        private void OnParentOrderAddedOrUpdated(object sender, int row, IUiOrder order) {
            if (!FrmParent.Svr.Enabled) {
                return;
            }

            var err = IsValidForBiExecutor(order);
            if(err != null) {
                return;
            }

            // When AddSymbol returns true, values are requested and MarketPrice is left unset
            // here.
            if (FrmParent.Svr.AddSymbol(order.Symbol)) {
                FrmParent.Svr.RequestStrategyValues();
                return;
            }

            var sv = FrmParent.Svr.GetStrategyValue(order.Symbol);
            if (sv == null) {
                return;
            }

            var biOrder = order as UiBiOrder;
            if (biOrder == null) {
                return;
            }

            biOrder.MarketPrice = Utils.GetLastPriceDouble(sv);
        }

        /// <summary>
        /// Runs under the data-sync lock. The symbol is dropped from Svr only for a BI order whose
        /// symbol has stock info, and only when no order in _dataSync.Data carries that symbol.
        /// </summary>
        private void OnParentOrderRemoved(object sender, int row, IUiOrder remOrder) {
            using (Safe.Lock(_dataSync.SyncRoot)) {
                if (!FrmParent.Svr.Enabled) {
                    return;
                }

                if (!(remOrder is UiBiOrder)) {
                    return;
                }

                if (!DataManager.HasInfo(remOrder.Symbol)) {
                    return;
                }

                foreach (var o in _dataSync.Data) {
                    if (o.Symbol == remOrder.Symbol) {
                        return;
                    }
                }

                FrmParent.Svr.RemoveSymbol(remOrder.Symbol);
            }
        }

        /// <summary>
        /// Collects, under the data-sync lock, the symbols of orders that have stock info and pass
        /// IsValidForBiExecutor, then sets Svr's symbols outside the lock. Values are requested
        /// only if SetSymbols returns true and AutoUpdate is on. The initial capacity is only a
        /// sizing hint.
        /// </summary>
        internal override void UpdateSvrSymbols() {
            HashSet<string> symbols;
            using (Safe.Lock(_dataSync.SyncRoot)) {
                // Update symbols from orders
                symbols = new HashSet<string>(_dataSync.Count / 4);
                foreach (var order in _dataSync.Data) {
                    if (String.IsNullOrEmpty(order.Symbol) || !DataManager.HasInfo(order.Symbol)) {
                        continue;
                    }
                    var err = IsValidForBiExecutor(order);
                    if(err == null) {
                        symbols.Add(order.Symbol);
                    }
                }
            }

            if (FrmParent.Svr.SetSymbols(symbols)) {
                if (FrmParent.Svr.AutoUpdate) {
                    FrmParent.Svr.RequestStrategyValues();
                }
            }
        }

        /// <summary>
        /// Returns null when the order may be auto-executed and a readable reason otherwise; the
        /// reason goes to logs and, for additions and symbol tracking, only the null test matters.
        /// The checks, in order: a UiBiOrder; not canceled or rejected; pending new only when
        /// config assigns on accept; not pending cancel, replace or robot; other statuses assigned
        /// to the configured TraderId; nothing executed; no live robot order; not scheduled now or
        /// recently.
        /// </summary>
        private string IsValidForBiExecutor(IUiOrder order) {
            var biOrder = order as UiBiOrder;
            if( biOrder == null ) {
                return "Not a BI Order: #" + order.OrderID;
            }
            switch( order.OrdStatusValue ) {
                case ExtendedOrdStatus.Canceled:
                case ExtendedOrdStatus.Rejected:
                    return String.Format("BI Order #{0} in final state {1}.", order.OrderID, order.OrdStatusValue);
                case ExtendedOrdStatus.PendingNew:
                    // Pending-new orders skip the assignee check and qualify only when config
                    // makes accept assign them to the current user.
                    if (Config.User.BiAcceptNewAssignsToCurrentUser == false) {
                        return "Assign to current user on accept is disabled in config";
                    }
                    break;
                case ExtendedOrdStatus.PendingCancel:
                case ExtendedOrdStatus.PendingReplace:
                case ExtendedOrdStatus.PendingRobot:
                    return String.Format("BI Order #{0} in pending state {1}.", order.OrderID, order.OrdStatusValue);
                default:
                    // Every other status requires ExecBroker to match the configured TraderId.
                    if (StringUtils.AreEqualMatchingNullAndEmpty(order.ExecBroker, Config.User.TraderId, true) == false) {
                        return String.Format("BI Order #{0} not assigned to current user, assigned to '{1}'.", order.OrderID, order.ExecBroker);
                    }
                    break;
            }
            // Any cumulative quantity above 1e-05 counts as executed, which tolerates
            // floating-point residue.
            if (order.CumQty > 1e-05) {
                return String.Format("BI Order #{0} has executed: {1}.", order.OrderID, order.CumQty);
            }
            // Null adapters, temporary ones and those in a final state are ignored; the first
            // remaining robot order blocks execution.
            foreach (var adapter in biOrder.RobotOrders) {
                if (adapter == null) {
                    continue;
                }
                if (adapter.IsTemporary || adapter.IsInFinalState) {
                    continue;
                }
                return String.Format("RobotOrder #{0} is active. Status: {1}.", adapter.ShortDesc, adapter.Status);
            }
            if( DirOrdDataManager.BiExecutorScheduler.IsScheduledOrWasRecently(order) ) {
                return String.Format("BI Order #{0} is executed or was recently scheduled.", order.OrderID);
            }
            return null;
        }

        protected override void InitFilter() {
            InitParentAndAppFilter();

            // Adds a Strategy filter whose choices come from GetStrategies and whose selection is
            // written to _filter.Strategies, registered under _categoryFc before the base finishes
            // the filter setup.
            var strategyFilter = new CallbackFilterClass<StrategyAlgorithm>("Strategy", Properties.Resources.Strategy, GetStrategies, _filter.Strategies.SetValues);
            UcFilter.AddFilterClass(strategyFilter, _categoryFc);

            base.InitFilter();
        }

        /// <summary>
        /// Only virtual orders whose OrigHandlInst is Bi matter. Their parent is looked up by
        /// OrderID and marked dirty, and the signal is raised after the set's lock is released.
        /// </summary>
        private void OnVoAddedOrUpdated(IDataSync<tuple<long, int>, IVirtualOrderItem> sender, IVirtualOrderItem item) {
            var vo = item.VirtualOrder;
            if ( vo == null || vo.OrigHandlInst != HandlInst.Bi) {
                return;
            }

            var order = DirOrdDataManager.GetParentOrder(item.OrderID);
            if (order != null) {
                lock(_dirtyBiOrders) {
                    _dirtyBiOrders.Add(order);
                }
                _updateBiOrdersSignal.Signal();
            }
        }

        private void OnChildOrderAddedOrUpdated(IDataSync<long, IUiOrder> sender, IUiOrder item) {
            // Child orders without a ParentOrderID are ignored.
            if (String.IsNullOrEmpty(item.ParentOrderID)) {
                return;
            }

            using (Safe.Lock(DirOrdDataManager.OrderSyncRoot)) {
                // The parent is looked up under OrderSyncRoot, with the string ID converted by
                // GetLongOrderId, and marked dirty just like a virtual-order change.
                var parentOrder = DirOrdDataManager.ParentOrderSync.Get(DirOrdDataManager.GetLongOrderId(item.ParentOrderID));
                if (parentOrder == null) {
                    return;
                }

                lock (_dirtyBiOrders) {
                    _dirtyBiOrders.Add(parentOrder);
                }
                _updateBiOrdersSignal.Signal();
            }
        }

        /// <summary>
        /// Drains the dirty set under its lock. With no data source nothing can be repainted, so
        /// the set is only cleared.
        /// </summary>
        private void OnUpdateBiOrders() {
            lock(_dirtyBiOrders) {
                if (dtg.DataSource == null) {
                    _dirtyBiOrders.Clear();
                    return;
                }

                foreach (var order in _dirtyBiOrders) {
                    // Orders no longer in _bindingList are skipped. For the rest, only the
                    // assigned-quantity cell is invalidated, which makes the grid run
                    // dtg_CellFormatting for it again.
                    var row = _bindingList.IndexOf(order);
                    if (row == -1) {
                        continue;
                    }
                    dtg.InvalidateCell(dtg.Columns["colAssignedQty"].Index, row);
                }
                _dirtyBiOrders.Clear();
            }
        }

        private string PrintOrderDetails(IUiOrder order) {
            // One-line order summary used in logs and tooltips; placeholder {6} puts the side
            // right after the symbol.
            return String.Format("#{0}   symbol:{1}  side:{6}  price:{2}  estCash:{3}  qty:{4}  orderType:{5}",
                order.OrderID,
                order.Symbol,
                order.Price,
                order.EstimatedCashQty,
                order.OrderQty,
                order.OrdTypeString,
                order.Side
            );
        }

        /// <summary>
        /// Supplies the strategy filter's choices. It reads the FIX TargetStrategy field from every
        /// parent order under the sync lock, converts it, and keeps each known strategy once.
        /// Orders without a FIX broker order, or whose strategy converts to Unknown, are skipped.
        /// </summary>
        private IEnumerable<tuple<StrategyAlgorithm, string>> GetStrategies() {
            var strategies = new HashSet<StrategyAlgorithm>();
            using (Safe.Lock(DirOrdDataManager.ParentOrderSync.SyncRoot)) {
                foreach (var parent in DirOrdDataManager.ParentOrderSync.Data) {
                    if (parent.BrokerOrder == null) {
                        continue;
                    }

                    var fix = parent.BrokerOrder as Broker.IFixOrder;
                    if (fix == null) {
                        continue;
                    }

                    var tag847 = fix.FieldSet.GetIntOrMinValue(FieldTag.TargetStrategy);
                    StrategyAlgorithm strategy = LorraLin.InterfaceServer.Core.Utils.ConvertTargetStrategyFromDsa(tag847);
                    if (strategy != StrategyAlgorithm.Unknown) {
                        strategies.Add(strategy);
                    }
                }
            }

            // Display names are built after the lock is released, one pair per distinct strategy.
            List<tuple<StrategyAlgorithm, string>> strategyNames = new List<tuple<StrategyAlgorithm, string>>(strategies.Count);
            foreach (var item in strategies) {
                strategyNames.Add(tuple.Make(item, Utils.GetStrategyName(item)));
            }
            return strategyNames;
        }
    }
}
