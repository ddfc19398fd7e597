/*
 * Builds the filter captions for the robot-order and sent-order lists, runs the commands on
 * selected sent orders, refreshes the sent-order grid for the current display mode, and shows an
 * execution coefficient for the selected sent orders. UpdateFilterCaption reads _voFilter under
 * its SyncRoot lock and also reads _roFilter. RefreshRoList changes _roFilter, then fully
 * refreshes every sync object that exists, all while holding the DataManager.VirtualOrders lock
 * and the _selfUpdate lock. A selection change in dtgRo leads to UpdateDtgRoButtons and
 * UpdateRoExecCoef, and UpdateRoExecCoef reports its outcome through SetRoExecCoef.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welterix.Common.UI.Controls;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Strategy;
using System.Windows.Forms;
using System.Text;
using LorraLin.Common.UI;
using EFMsgs;
using LorraLin.Fix;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Orders;
using ZenraVan;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Fills two builders: filterDescBuilder describes the robot-order filter and
        /// sentOrdersPreset describes the sent-order status filter. It then sets the filter panel
        /// title and the description label from them.
        /// </summary>
        void UpdateFilterCaption()
        {
            StringBuilder filterDescBuilder = new StringBuilder();
            StringBuilder sentOrdersPreset = new StringBuilder();

            // All reads of _voFilter happen inside this lock, so the caption comes from one
            // consistent filter state and not from a mix of values taken before and after another
            // thread's change.
            using (_voFilter.SyncRoot.Lock())
            {

                if (_voFilter.AutoFilter != null)
                {
                    // AutoFilter is shown in quotes only when it is non-null. An empty string
                    // still prints as ''.
                    filterDescBuilder.AppendFormat(" {0}: '{1}'", Properties.Resources.AutomaticAbrev8, _voFilter.AutoFilter);
                }

                // Each list section uses a "first" flag so ", " goes between values but never
                // before the first one. For example, symbols A and B produce " Security:A, B" when
                // the Security resource is "Security".
                if (_voFilter.AcceptedSymbols.Count > 0)
                {
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.Security);
                    bool first = true;
                    foreach (string symbol in _voFilter.AcceptedSymbols)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(symbol);
                        first = false;
                    }
                }
                // IsSetAll means no restriction on underlyings, so the section appears only when a
                // subset has been chosen.
                if (!_voFilter.UnderlyingSymbols.IsSetAll)
                {
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.UnderlyingSecurityAbrev8);
                    filterDescBuilder.Append(LorraLin.Common.Print.PrintEnumerable(_voFilter.UnderlyingSymbols.Values, ","));
                }
                if (_voFilter.AcceptedBvspAccounts.Count > 0)
                {
                    // This separator space and the leading space of the format string together
                    // leave two spaces between this section and any earlier text.
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.Client);
                    bool first = true;
                    foreach (string account in _voFilter.AcceptedBvspAccounts)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(account);
                        first = false;
                    }
                }
                if (_voFilter.AcceptedTraderIds.Count > 0)
                {
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.Trader);
                    bool first = true;
                    foreach (string traderId in _voFilter.AcceptedTraderIds)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(traderId);
                        first = false;
                    }
                }
                if (_voFilter.AcceptedUserTexts.Count > 0)
                {
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.UserTextTitle);
                    bool first = true;
                    foreach (string userText in _voFilter.AcceptedUserTexts)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(userText);
                        first = false;
                    }
                }
                // AcceptedStrategies is checked for null before Count; the lists above it are read
                // through Count directly.
                if (_voFilter.AcceptedStrategies != null && _voFilter.AcceptedStrategies.Count > 0)
                {
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.AppendFormat(" {0}:", Properties.Resources.Strategy);
                    bool first = true;
                    foreach (UiStrategy strat in _voFilter.AcceptedStrategies)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(Utils.GetStrategyName(strat));
                        first = false;
                    }
                }
                {
                    // The current date comes from the ITimeSource service, and DateTime.Now is
                    // used when that service returns DateTime.MinValue. The range is shown only
                    // when it is not exactly today. With MinDate = MaxDate = today nothing is
                    // added; with MinDate = yesterday both dates are printed with the "d" format.
                    DateTime date = _context.Get<ITimeSource>().GetCurrentDateTime();
                    if (date == DateTime.MinValue) date = DateTime.Now;
                    if (_voFilter.MinDate != date.Date || _voFilter.MaxDate != date.Date)
                    {
                        if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                        filterDescBuilder.AppendFormat(" {0}: ", Properties.Resources.Date);
                        filterDescBuilder.AppendFormat("{0:d} a {1:d}", _voFilter.MinDate, _voFilter.MaxDate);
                    }
                }
                // A non-null AcceptedSides is listed even when it is empty. A null value means no
                // side filter, and then the section is left out.
                if (_voFilter.AcceptedSides != null)
                {
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.AppendFormat(" {0}/{1}:", Properties.Resources.Buy1, Properties.Resources.Sell1);
                    bool first = true;
                    foreach (OrderSide side in _voFilter.AcceptedSides)
                    {
                        if (!first) filterDescBuilder.Append(", ");
                        switch (side)
                        {
                            case OrderSide.Buy: filterDescBuilder.Append(Properties.Resources.Buy); break;
                            case OrderSide.Sell: filterDescBuilder.Append(Properties.Resources.Sell); break;
                        }
                        first = false;
                    }
                }
                if (_voFilter.AcceptedStatus != null && _voFilter.AcceptedStatus.Count != 0)
                {
                    if (filterDescBuilder.Length > 0) filterDescBuilder.Append(" ");
                    filterDescBuilder.Append(" Status:");
                    bool first = true;
                    foreach (VirtualOrderStatus status in _voFilter.AcceptedStatus)
                    {
                        // These three statuses are left out of the caption text, but they stay in
                        // the filter itself.
                        if ((status == VirtualOrderStatus.PendingSend)
                            || (status == VirtualOrderStatus.ValidationFailed)
                            || (status == VirtualOrderStatus.AdvanceValidationFailed))
                        {
                            continue;
                        }

                        if (!first) filterDescBuilder.Append(", ");
                        filterDescBuilder.Append(Utils.GetVoStatusName(status));
                        first = false;
                    }
                }

                // This only writes text when one leg kind is hidden. With only short legs shown it
                // adds MissingLeg8, with only non-short legs shown it adds NonMissingLeg8, and
                // with both hidden it adds nothing.
                if (!_voFilter.ShowNonShortLeg || !_voFilter.ShowShortLeg)
                {
                    if (_voFilter.ShowShortLeg)
                        filterDescBuilder.Append(Properties.Resources.MissingLeg8);
                    if (_voFilter.ShowNonShortLeg)
                        filterDescBuilder.Append(Properties.Resources.NonMissingLeg8);
                }

                // Push/non-push cases: with both shown nothing is added, with only non-push shown
                // that checkbox text is added, with only push shown the push checkbox text is
                // added, and with neither shown an "UNCHECKED:" note names both checkboxes.
                if (!_voFilter.ShowPush)
                {
                    if (_voFilter.ShowNonPush)
                        filterDescBuilder.Append(chkFilterNonPushOrders.Text);
                    else
                        filterDescBuilder.Append("UNCHECKED: " + chkFilterPushOrders.Text + " / " + chkFilterNonPushOrders.Text);
                }
                else if (!_voFilter.ShowNonPush)
                    filterDescBuilder.Append(chkFilterPushOrders.Text);

                // Null means every robot ID is accepted; any non-null collection is printed,
                // including an empty one.
                if (_voFilter.AcceptedRobotIds != null)
                {
                    filterDescBuilder.Append(" Robot ID:");
                    filterDescBuilder.Append(LorraLin.Common.Print.PrintEnumerable(_voFilter.AcceptedRobotIds, ", "));
                }

                if (_voFilter.AcceptedEnteringFirmNames != null)
                {
                    filterDescBuilder.Append(" Entering Firm:");
                    filterDescBuilder.Append(LorraLin.Common.Print.PrintEnumerable(_voFilter.AcceptedEnteringFirmNames, ", "));
                }

                // The sent-order part is written only when ValidStatus is non-null. The
                // open-orders preset replaces the status list with its menu text. Otherwise every
                // status is listed except those in AlwaysEnabledItems, which the HashSet looks up
                // quickly.
                IEnumerable<RealOrderStatus> validStatus = _roFilter.ValidStatus;
                if (validStatus != null)
                {
                    if (tsiSentOrderPresetOpenOrders.Checked)
                    {
                        sentOrdersPreset.Append(tsiSentOrderPresetOpenOrders.Text);
                    }
                    else
                    {
                        bool first = true;
                        sentOrdersPreset.Append(" Status: ");
                        var alwaysEnabled = new HashSet<RealOrderStatus>(_roStatusFilterGroup.AlwaysEnabledItems);
                        foreach (var status in validStatus)
                        {
                            if (!alwaysEnabled.Contains(status))
                            {
                                if (!first) sentOrdersPreset.Append(", ");
                                sentOrdersPreset.Append(RealOrderMapper.BuildStatusString(status));
                                first = false;
                            }
                        }
                    }
                }
            }

            if (collapsePanel.GetNumItems() > 0) // Prevent exceptions when closing the form.
            {
                if (sentOrdersPreset.Length > 0)
                {
                    // Title priority: a sent-order status description wins. Otherwise a plain
                    // "Filter" title is used when any robot-order filter text exists, and "Filter
                    // - ShowingAll" is used when nothing is filtered.
                    collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Title =
                        string.Format("{0} - {1}: {2}",
                        Properties.Resources.Filter,
                        Properties.Resources.OrdersSentToExchange,
                        sentOrdersPreset);
                }
                else if (filterDescBuilder.Length > 0)
                {
                    collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Title = Properties.Resources.Filter;
                }
                else
                {
                    collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Title = string.Format("{0} - {1}", Properties.Resources.Filter, Properties.Resources.ShowingAll);
                }

                // The title is set on the calling thread, but the description label is posted to
                // the UI thread with BeginInvoke when needed, so it may update only after this
                // method returns.
                if (InvokeRequired)
                    BeginInvoke(new Deleg<string>(ChangeFilterDesc), filterDescBuilder.ToString());
                else
                    ChangeFilterDesc(filterDescBuilder.ToString());
            }
        }

        /// <summary>
        /// An empty description hides the label instead of showing a blank line.
        /// </summary>
        void ChangeFilterDesc(string filterDesc)
        {
            if (filterDesc.Length > 0)
            {
                lblFilterDesc.Text = filterDesc;
                lblFilterDesc.Visible = true;
            }
            else lblFilterDesc.Visible = false;
        }

        /// <summary>
        /// In range mode the checkbox takes one column and doubles as the end-date title. In
        /// single-date mode it spans two columns, and the end date is copied from the start date so
        /// the range shrinks to that one day. This copy happens before OnStartEndDateChanged runs,
        /// so the handler sees matching dates. The end picker's visibility is updated last.
        /// </summary>
        void chkFilterRange_CheckedChanged(object sender, EventArgs e)
        {
            bool range = chkFilterRange.Checked;
            if (range)
            {
                tblFilter0.SetColumnSpan(chkFilterRange, 1);
                chkFilterRange.Text = Properties.Resources.EndDateTitle;
                lblStartDateTitle.Text = Properties.Resources.StartDateTitle;
            }
            else
            {
                tblFilter0.SetColumnSpan(chkFilterRange, 2);
                dtpFilterEnd.Value = dtpFilterStart.Value;
                lblStartDateTitle.Text = Properties.Resources.DateTitle;
                chkFilterRange.Text = Properties.Resources.DateRange;
            }
            OnStartEndDateChanged(false);
            dtpFilterEnd.Visible = range;
        }
    }

    public partial class FrmVirtualOrderList
    {
        /// <summary>
        /// Removes every row of the robot order from _voSync: one key per symbol index from 0 to
        /// Count-1, plus the composite row keyed by CompSymbolIndex. With three symbols the keys
        /// removed are (id,0), (id,1), (id,2) and (id,CompSymbolIndex). UpdateServerConnection is
        /// called first when _voSync is null, because _voSync is used right after.
        /// </summary>
        internal void HideVo(long voId)
        {
            if (_voSync == null)
                UpdateServerConnection();
            VirtualOrder virtualOrder = DataManager.GetVirtualOrder(voId);
            for (int i = 0; i < virtualOrder.Symbols.Count; i++)
                _voSync.Remove(tuple.Make(voId, i));
            _voSync.Remove(tuple.Make<long, int>(voId, CompositeVirtualOrderItem.CompSymbolIndex));
        }

        /// <summary>
        /// Requires exactly one selected robot order and shows a warning for zero or several. It
        /// refuses orders that have a PushID and use the Direct or LooseBookSafeDirect strategy. It
        /// then opens a non-modal FrmRealOrder with the given quantity and price types.
        /// </summary>
        void CreateNewRealOrderForCurrentVirtualOrder(FrmRealOrder.QtyTypes qtyType, FrmRealOrder.PriceTypes priceType)
        {
            IList<VirtualOrder> virtualOrders = GetSelectedVirtualOrders(false);
            IEnumerable<string> symbols = GetSelectedVoSymbols(true);

            if (virtualOrders.Count() > 1)
            {
                MessageBox.Show(this, Properties.Resources.PleaseSelectASingleRobotOrder, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (virtualOrders.Count() == 0)
            {
                MessageBox.Show(this, Properties.Resources.PleaseSelectOneRobotOrder, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            VirtualOrder virtualOrder = virtualOrders.First();

            if (!string.IsNullOrEmpty(virtualOrder.PushID) && (virtualOrder.TargetStrategy == StrategyAlgorithm.Direct || virtualOrder.TargetStrategy == StrategyAlgorithm.LooseBookSafeDirect))
            {
                MessageBox.Show(this, string.Format(Properties.Resources.NotAllowedToPlaceOrModifyManualOrdersOnPushX0, Utils.GetStrategyName(virtualOrder.TargetStrategy)), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only the first selected symbol is used. When no symbol is selected, the form opens
            // with an empty symbol.
            string symbol = "";
            IEnumerator<string> iter = symbols.GetEnumerator();
            if (iter.MoveNext())
                symbol = iter.Current;
            FrmRealOrder frmRealOrder = new FrmRealOrder(_context);
            frmRealOrder.VirtualOrderId = virtualOrder.VirtualOrderID;
            frmRealOrder.RobotId = virtualOrder.RobotID;
            frmRealOrder.Symbol = symbol;
            frmRealOrder.QtyType = qtyType;
            frmRealOrder.PriceType = priceType;
            frmRealOrder.CenterExecButtonOnCursor();
            frmRealOrder.Show();
        }

        /// <summary>
        /// The selection rules, including the supervisor confirmation for non-manual orders, live
        /// in GetExactlyOneManualRoSelected. A null result means the user was already warned or
        /// declined, so the method simply returns.
        /// </summary>
        private void ReplaceSelectedRo()
        {
            Log.Trace("FrmVirtualOrderList.ReplaceSelectedRo()");
            try
            {
                IRealOrderItem ro = GetExactlyOneManualRoSelected();
                if (ro == null) return;
                _context.Get<RobotSentOrderControl>().Replace(ro);
            }
            catch (Exception ex)
            {
                // Any exception while opening the replace dialog is shown to the user with its
                // printed details instead of propagating out of the click handler.
                MessageBox.Show(this, "Não foi possível mostrar o diálogo de alteração de ordem por um erro interno. Por favor, entre em contato com o suporte.\n\n" + LorraLin.Common.Print.PrintException(ex),
                    FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same single-order selection rule as replace, then opens a FrmRealOrder
        /// prefilled by CopyToResend through WindowManager. Errors are both logged and shown.
        /// </summary>
        private void CopyAndResendSelectedRo()
        {
            try
            {
                IRealOrderItem ro = GetExactlyOneManualRoSelected();
                if (ro == null) return;
                var form = new FrmRealOrder(_context);
                form.CopyToResend(ro);
                WindowManager.Show(form);
            }
            catch (Exception ex)
            {
                string userMsg = "Não foi possível mostrar o diálogo de alteração de ordem por um erro interno. Por favor, entre em contato com o suporte.\n\n" 
                    + LorraLin.Common.Print.PrintException(ex);

                Log.Error("Error shown to user:" + userMsg);

                MessageBox.Show(this, userMsg, 
                    "Erro interno", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gathers every selected row's bound order with no count check, so cancelling works on
        /// several orders at once; CancelRos receives the list, which is empty when nothing is
        /// selected.
        /// </summary>
        private void CancelSelectedRo()
        {
            Log.Trace("FrmVirtualOrderList.CancelSelectedRo()");

            var ros = new List<IRealOrderItem>();
            foreach (DataGridViewRow row in dtgRo.SelectedRows)
            {
                IRealOrderItem ro = (IRealOrderItem)row.DataBoundItem;
                ros.Add(ro);
            }
            CancelRos(ros);
        }

        /// <summary>
        /// Because of short-circuit evaluation, with nothing selected only the "select an order"
        /// warning appears, and the "only one" check is skipped.
        /// </summary>
        private bool CheckExactlyOneRoSelected()
        {
            return CheckAtLeastOneRoSelected() && CheckNoMoreThanOneRoSelected();
        }

        /// <summary>
        /// Returns null, after warning the user, when zero or more than one sent order is selected.
        /// A non-manual order is refused for non-supervisors; a supervisor is asked to confirm it,
        /// and answering No returns null.
        /// </summary>
        private IRealOrderItem GetExactlyOneManualRoSelected()
        {
            bool atLeastOne = CheckAtLeastOneRoSelected(), oneOnly = false;
            if (atLeastOne)
            {
                oneOnly = CheckNoMoreThanOneRoSelected();
                if (oneOnly)
                {
                    IRealOrderItem ro = (IRealOrderItem)(dtgRo.SelectedRows[0].DataBoundItem);

                    if (!ro.Manual)
                    {
                        if (!ClientManager.RobotClient.IsSupervisor)
                        {
                            MessageBox.Show(this, Properties.Resources.YouCanOnlyReplaceASingleManualOrder,
                                FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            Log.Error("Error shown to user: " + Properties.Resources.YouCanOnlyReplaceASingleManualOrder);

                            return null;
                        }
                        else
                        {
                            // Supervisors may go ahead with a non-manual order, but only after
                            // answering Yes to this question.
                            var dr = MessageBox.Show(this, Properties.Resources.ReplaceOfNonManualSentOrder,
                                FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                            Log.Error("Question shown to user, answer={1}: {0}", Properties.Resources.YouCanOnlyReplaceASingleManualOrder, dr);

                            if (dr == DialogResult.No)
                                return null;
                        }
                    }

                    // The order is looked up again in DataManager.RealOrders by its ID, so callers
                    // get the entry held by the data manager and not the row's bound item.
                    ro = DataManager.RealOrders.Get(ro.RealOrderId);
                    return ro;
                }
            }
            return null;

        }

        /// <summary>
        /// Rows are returned in the order of DataGridView.SelectedRows; the list is empty when
        /// nothing is selected.
        /// </summary>
        private IList<IRealOrderItem> GetSelectedRos()
        {
            var ros = new List<IRealOrderItem>();
            foreach (DataGridViewRow row in dtgRo.SelectedRows)
            {
                IRealOrderItem ro = (IRealOrderItem)row.DataBoundItem;
                ros.Add(ro);
            }
            return ros;
        }

        /// <summary>
        /// Warns and returns false when no sent order is selected. Callers use this as a guard
        /// before reading SelectedRows[0].
        /// </summary>
        bool CheckAtLeastOneRoSelected()
        {
            if (dtgRo.SelectedRows.Count == 0)
            {
                MessageBox.Show(this, "Por favor, selecione uma ordem enviada à bolsa.",
                    "Ordem Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        bool CheckNoMoreThanOneRoSelected()
        {
            if (dtgRo.SelectedRows.Count > 1)
            {
                MessageBox.Show(this, "Por favor, selecione apenas uma ordem enviada à bolsa.",
                    "Ordem Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void btnReplaceRealOrder_Click(object sender, EventArgs e)
        {
            ReplaceSelectedRo();
        }

        private void btnCancelRealOrder_Click(object sender, EventArgs e)
        {
            CancelSelectedRo();
        }

        private void tsiReplace_Click(object sender, EventArgs e)
        {
            ReplaceSelectedRo();
        }

        private void tsiRoCopyAndResend_Click(object sender, EventArgs e)
        {
            CopyAndResendSelectedRo();
        }

        private void tsiCancel_Click(object sender, EventArgs e)
        {
            CancelSelectedRo();
        }

        /// <summary>
        /// Only signals _refreshRoList and does not refresh the list here.
        /// </summary>
        private void OnRealOrderFilterUpdated(object sender)
        {
            _refreshRoList.Signal();
        }

        /// <summary>
        /// Holds the VirtualOrders lock for the whole rebuild. The grid is disconnected before the
        /// filter and the sync objects change and reconnected afterwards. _selfUpdate is locked
        /// during the rebuild, which makes ScrollToLastLine return early until it ends.
        /// </summary>
        private void RefreshRoList()
        {
            using (DataManager.VirtualOrders.SyncRoot.Lock())
            {
                DataGridViewColumn lastSort = dtgRo.SortedColumn;
                DisconnectRoList(null, false);

                using (_selfUpdate.CreateLock())
                {
                    Log.Trace("FrmVirtualOrderList.RefreshRoList()");

                    switch (_showRealOrdersMode)
                    {
                        // The filter has two parts, the accepted robot-order IDs and the accepted
                        // (ID, symbol) pairs. Each mode resets the part it does not use, so an
                        // earlier mode's restriction does not remain.
                        case ShowRoModes.OnlyForSelectedVirtualOrders:
                            IEnumerable<long> selectedVoIds = _voListMissLegOptions.GetSelectedVirtualOrderIds();
                            _roFilter.ValidVirtualOrderIdAndSymbol.SetAll();
                            _roFilter.ClearValidVirtualOrderIds();
                            _roFilter.AddValidVirtualOrderIds(selectedVoIds);
                            break;
                        // Leg mode accepts every robot-order ID and narrows the list to the exact
                        // (ID, symbol) pairs of the selected legs. With nothing selected the pair
                        // set stays empty.
                        case ShowRoModes.OnlyForSelectedVirtualOrdersLegs:
                            IEnumerable<IVirtualOrderItem> selectedVoItems = GetSelectedVoItems(false);
                            _roFilter.AcceptAllVirtualOrderIds();
                            _roFilter.ValidVirtualOrderIdAndSymbol.Clear();
                            foreach (var voItem in selectedVoItems)
                                _roFilter.ValidVirtualOrderIdAndSymbol.Set(vtuple.Make(voItem.VirtualOrderIdValue.Value, voItem.Symbol));
                            break;
                        case ShowRoModes.ShowAll:
                            _roFilter.AcceptAllVirtualOrderIds();
                            _roFilter.ValidVirtualOrderIdAndSymbol.SetAll();
                            break;
                    }

                    // Each sync object that exists is fully refreshed under the lock of its own
                    // collection and then updated. Sync objects that are null are skipped.
                    if (_roSync != null)
                    {
                        using (DataManager.RealOrders.SyncRoot.Lock())
                            DataManager.RealOrders.FullRefresh(_roSync, true);
                        _roSync.Update();
                    }
                    if (_roByExecSync != null)
                    {
                        using (DataManager.RealOrdersByExec.SyncRoot.Lock())
                            DataManager.RealOrdersByExec.FullRefresh(_roByExecSync, true);
                        _roByExecSync.Update();
                    }
                    if (_roByExecPriceSync != null)
                    {
                        // The exec-price view locks both RealOrders and RealOrdersByExecPrices
                        // together, because the refresh of that view depends on both collections.
                        using (Safe.LockMulti(DataManager.RealOrders.SyncRoot, DataManager.RealOrdersByExecPrices.SyncRoot))
                            DataManager.RealOrdersByExecPrices.FullRefresh(_roByExecPriceSync, true);
                        _roByExecPriceSync.Update();
                    }

                    // Grouping by coefficient update needs an extra pass after the refresh.
                    if (_groupBy == RealOrderGroupBy.CoefUpdate)
                        UpdateRealOrdersByCoefficient();
                }
                // Automatic column generation is turned off before the grid is reconnected, so
                // only the designed columns are shown.
                dtgRo.AutoGenerateColumns = false;
                DisconnectRoList(null, true);
                dtgRo.Refresh();
                if (tsiAutoScroll.Checked)
                    _roAutoScrollSignal.Signal();
                UpdateRoExecCoef();
                UpdateSentOrdersPresetLabel();
                // The panel is shown only when sent orders are not subscribed in the application
                // config and the grid has no rows.
                flpSentOrders.Visible = !Config.Application.SubscribeRo && (dtgRo.RowCount == 0);
                flpSentOrders.BringToFront();
            }
        }

        /// <summary>
        /// Does nothing while the sent-order panel is collapsed. The HasTrace check avoids writing
        /// the trace line when tracing is off.
        /// </summary>
        private void dtgRo_SelectionChanged(object sender, EventArgs e)
        {
            var item = collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList);
            if (item != null && item.Collapsed)
                return;
            if (Log.HasTrace)
                Log.Trace("FrmVirtualOrderList.dtgRealOrders_SelectionChanged()");
            UpdateDtgRoButtons();
            UpdateRoExecCoef();
        }

        /// <summary>
        /// Checks that all selected orders belong to one robot order by comparing each adjacent
        /// pair; long.MinValue marks "none selected". For robot-order IDs 7, 7, 9, the pair at
        /// indexes 0/1 matches and 1/2 differs, so "Multiple" is shown. A single selection takes
        /// its ID directly. With nothing selected the loop never runs and an empty value is shown.
        /// </summary>
        private void UpdateRoExecCoef()
        {
            try
            {
                long previousVoId = long.MinValue;
                bool allOrdersAreFromTheSameVo = true;

                IList<IRealOrderItem> selectedRealOrders = GetSelectedRos();
                for (int selectedOrderIdx = 0; selectedOrderIdx < selectedRealOrders.Count - 1; ++selectedOrderIdx)
                {
                    if (selectedOrderIdx == 0)
                        previousVoId = selectedRealOrders[selectedOrderIdx].VirtualOrderId;

                    if (selectedRealOrders[selectedOrderIdx].VirtualOrderId != selectedRealOrders[selectedOrderIdx + 1].VirtualOrderId)
                    {
                        allOrdersAreFromTheSameVo = false;
                        break;
                    }
                }
                if (selectedRealOrders.Count == 1)
                    previousVoId = selectedRealOrders[0].VirtualOrderId;

                if (!allOrdersAreFromTheSameVo)
                {
                    SetRoExecCoef(Properties.Resources.SelectASingleOrder, null, Properties.Resources.Multiple);
                    return;
                }
                else if (previousVoId == long.MinValue)
                {
                    SetRoExecCoef("", null, Properties.Resources.EmptyValue);
                    return;
                }

                string msg = null;
                // A null list means the executions could not be gathered, and msg gives the text
                // to show.
                var execList = DataManager.GetExecList(previousVoId, selectedRealOrders, false, ref msg);

                if (execList == null)
                {
                    SetRoExecCoef(msg, null, null);
                    return;
                }

                // check if there's nothing traded
                for (int i = 0; i < execList.Symbols.Count; i++)
                {
                    // A null entry is a symbol with no selected order and is dealt with below. An
                    // entry with zero executed quantity stops the calculation and asks for orders
                    // that have executions.
                    if (execList[i] != null && execList[i].Quantity == 0.0m)
                    {
                        SetRoExecCoef(string.Format("Sel. ordens de '{0}' com qtd executada maior que 0", execList.Symbols[i]), null, null);
                        return;
                    }
                }

                // Passing all nulls hides both the label and the value when there is no strategy
                // or the strategy cannot compute a coefficient.
                var strategy = DataManager.GetStrategy(previousVoId);

                if (strategy == null ||
                    (!strategy.CanGetExecCoef))
                {
                    SetRoExecCoef(null, null, null);
                    return;
                }

                // Strategies that need every symbol stop at the first symbol with no order. The
                // others drop those symbols, walking backwards so that RemoveAt does not move
                // entries not yet visited. For [a, null, c], index 2 stays, index 1 is removed and
                // index 0 stays, giving [a, c].
                if (!strategy.CanGetExecCoefWithPartialSymbols)
                {
                    for (int i = 0; i < execList.Symbols.Count; i++)
                    {
                        if (execList[i] == null)
                        {
                            SetRoExecCoef(string.Format("Sel. 1 ou mais ordens de '{0}'", execList.Symbols[i]), null, null);
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = execList.Symbols.Count - 1; i >= 0; i--)
                    {
                        if (execList[i] == null)
                            execList.RemoveAt(i);
                    }
                }

                string valueDetails;
                var coef = strategy.GetExecCoef(execList, out valueDetails);
                // decimal.MinValue is how GetExecCoef reports that it has no coefficient, and in
                // that case everything is hidden.
                if (coef == decimal.MinValue)
                {
                    SetRoExecCoef(null, null, null);
                    return;
                }
                SetRoExecCoef("Coef exec: ", coef.ToString(), valueDetails);
            }
            catch (Exception ex)
            {
                // Any failure is shown in the label instead of propagating, since this runs from
                // selection-change events.
                SetRoExecCoef("Erro inesperado: " + LorraLin.Common.Print.PrintException(ex), null, null);
            }
        }

        /// <summary>
        /// The select-robot-order button is enabled only when at least one sent order is selected.
        /// </summary>
        void UpdateDtgRoButtons()
        {
            btnSelectVo.Enabled = dtgRo.SelectedRows.Count != 0;
            var ros = GetSelectedRos();
            bool anyManual = ros.Any(ro => ro.Manual);
            bool anyBuy = ros.Any(ro => ro.OrderSide == OrderSide.Buy);
        }

        /// <summary>
        /// A null description hides the label and a null value hides the text box. Tooltip errors
        /// are only logged, so a failure there never blocks the text update. The label's tooltip
        /// repeats the description.
        /// </summary>
        private void SetRoExecCoef(string description, string value, string valueDetails)
        {
            lblRoExecCoef.Text = description;
            this.txtRoExecCoef.Text = value;
            try { toolTip.SetToolTip(lblRoExecCoef, description); }
            catch (Exception ex) { Log.Exception("Error setting sent order exec coef ToolTip.", ex); }
            lblRoExecCoef.Visible = description != null;
            bool newValue = value != null;
            txtRoExecCoef.Visible = newValue;
            try { toolTip.SetToolTip(txtRoExecCoef, valueDetails); }
            catch (Exception ex) { Log.Exception("Error setting sent order exec coef ToolTip.", ex); }
        }

        private void btnNewRealOrder_Click(object sender, EventArgs e)
        {
            // The toolbar button and the menu item both open a fully manual order, with manual
            // quantity and manual price.
            CreateNewRealOrderForCurrentVirtualOrder(FrmRealOrder.QtyTypes.Manual, FrmRealOrder.PriceTypes.Manual);
        }

        private void tsiNewRealOrder_Click(object sender, EventArgs e)
        {
            CreateNewRealOrderForCurrentVirtualOrder(FrmRealOrder.QtyTypes.Manual, FrmRealOrder.PriceTypes.Manual);
        }

        private void OnNewManualLeftOverAt2PercFromLast(object sender, EventArgs e)
        {
            // Opens an order for the leftover quantity, priced with the FromLast2 price type.
            CreateNewRealOrderForCurrentVirtualOrder(FrmRealOrder.QtyTypes.Leftover, FrmRealOrder.PriceTypes.FromLast2);
        }

        private void OnNewManualLeftOverAtCounteroffer(object sender, EventArgs e)
        {
            // Opens an order for the leftover quantity, priced with the CounterOffer price type.
            CreateNewRealOrderForCurrentVirtualOrder(FrmRealOrder.QtyTypes.Leftover, FrmRealOrder.PriceTypes.CounterOffer);
        }

        /// <summary>
        /// Clears the status panel and adds a single "all items" checkbox to it.
        /// </summary>
        void UpdateRealOrderFilters()
        {
            pnlRoStatus.Controls.Clear();

            CheckBox chkAll = new CheckBox();
            chkAll.Text = Properties.Resources.ComboBoxAllItems;
            pnlRoStatus.Controls.Add(chkAll);
        }

        /// <summary>
        /// Saves the auto-scroll choice to the user config, and scrolls right away when it is
        /// turned on.
        /// </summary>
        void tsiAutoScroll_Click(object sender, EventArgs e)
        {
            Config.User.RealOrdersAutoScroll = tsiAutoScroll.Checked;
            if (tsiAutoScroll.Checked)
                _roAutoScrollSignal.Signal();
        }

        /// <summary>
        /// Returns while RefreshRoList holds _selfUpdate or when the grid is empty. It keeps the
        /// first displayed column, falling back to 0 when there is none or its index is -1, so the
        /// horizontal scroll stays put. Scrolling happens only when the grid is visible and has
        /// height, and any grid exception is ignored.
        /// </summary>
        void ScrollToLastLine()
        {
            if (_selfUpdate.Locked || dtgRo.Rows.Count == 0)
                return;

            try
            {
                int initialColIdx = 0;
                var firstDisplayedCell = dtgRo.FirstDisplayedCell;
                if (firstDisplayedCell != null)
                {
                    if (firstDisplayedCell.ColumnIndex != -1)
                        initialColIdx = firstDisplayedCell.ColumnIndex;
                }
                var lastReasonableCell = dtgRo[initialColIdx, dtgRo.Rows.Count - 1];
                if (dtgRo.Visible && dtgRo.Height > 0)
                    dtgRo.FirstDisplayedCell = lastReasonableCell;
            }
            catch (Exception) { }
        }
    }
}
