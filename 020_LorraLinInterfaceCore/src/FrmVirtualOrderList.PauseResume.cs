/*
 * Builds and handles the pause, resume and cancel actions for robot virtual orders in this form's
 * grid, both from the right-click menu and from the pause/resume and cancel buttons.
 * GetToolStripItemsButtonExtension creates, for one requested status, an item for the selected
 * rows, one for all of today's first-base orders and, when the grid shows a subset, one for that
 * subset. FilterVirtualOrdersFromDataSource supplies that subset by mapping the shown rows back to
 * first-base items. The bulk handlers choose orders by status, send a VirtualExecReport or a
 * cancel request through the RobotAlgoControl taken from _context, then update _voSync and redraw
 * the list while holding the VirtualOrders SyncRoot lock. Resuming selected orders also runs
 * license checks, sends only orders not in Error and lists the Error orders in a FrmErrorResume
 * dialog.
 */
using MessageBox = System.Windows.Forms.MessageBox;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using static LorraLin.Interface.Core.Utils;
using EFMsgs;
using System.Diagnostics;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Orders;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Maps each row bound to dtgVo back to its base virtual order and keeps those whose key is
        /// among today's first-base items, giving the subset a filtered grid is showing. Returns
        /// null when either source is missing or when the grid is bound to the very same collection
        /// object as today's list, which callers read as "not filtered". Example: rows A, A2 and B,
        /// where A and A2 resolve to key (10, 0) and B to (11, 2), yield only the item for (10, 0),
        /// once.
        /// </summary>
        private List<VirtualOrderItem> FilterVirtualOrdersFromDataSource()
        {
            // Filtering the currently shown VirtualOrders
            // just filter the and compare the data set from list view with the data source from base FirstBaseVirtualOrderItems
            var currentlyShownVirtualOrderItems = dtgVo.DataSource as IEnumerable<IVirtualOrderItem>;
            // Today's first-base items are the reference set; the "all orders" menu entries count
            // and act on this same list.
            var firstBaseVirtualOrderItems = DataManager.GetAllTodayFirstBaseVirtualOrderItems();

            if (firstBaseVirtualOrderItems == null || currentlyShownVirtualOrderItems == null || firstBaseVirtualOrderItems == currentlyShownVirtualOrderItems) return null;

            // Keys already emitted, so several rows that resolve to the same base order add it
            // only once.
            var currentAdded = new HashSet<tuple<long, int>>();
            List<VirtualOrderItem> vos = new List<VirtualOrderItem>();

            // Key set of today's first-base items, built once so the membership test inside the
            // loop is a hash lookup.
            var firstBaseVirtualOrders = new HashSet<tuple<long, int>>(firstBaseVirtualOrderItems.Select(order => order.Key));
            foreach (var item in currentlyShownVirtualOrderItems)
            {
                // A negative SymbolIndex is clamped to 0 before the lookup, so rows without a
                // valid index resolve against index 0.
                int index = (item.SymbolIndex < 0) ? 0 : item.SymbolIndex;
                // Resolves the row to the base virtual order at that symbol index; rows with no
                // base item give null and are skipped by the test below.
                var virtualOrder = DataManager.GetBaseVirtualOrderItemFor(item, index);

                //diff base vos and virtual orders on today list
                //if first base order, add to list
                if (virtualOrder != null && firstBaseVirtualOrders.Contains(virtualOrder.Key) && !currentAdded.Contains(virtualOrder.Key) && virtualOrder.Key.Second == 0)
                {
                    // Only keys whose Second component is 0 are taken, so items whose key is in
                    // the set but has a nonzero Second never enter the result.
                    currentAdded.Add(virtualOrder.Key);
                    vos.Add(virtualOrder);
                }
            }
            // The list can be empty but not null here, when no shown row maps to a first-base
            // item.
            return vos;
        }

        #region RightClickOptions

        /// <summary>
        /// Builds the context-menu entries for one target status: NotActive gives suspend entries,
        /// Active gives resume entries and Canceled gives cancel entries. Each set has a "selected"
        /// entry, an "all orders" entry with a count and, only when the grid is filtered, a
        /// "filtered orders" entry with a count. Any other status returns an empty list. Counts
        /// come from CountNumberOfActionInData and are appended in parentheses, as in " ( 3 )".
        /// </summary>
        private List<ToolStripItem> GetToolStripItemsButtonExtension(IxnoZa.Structures.VirtualOrderStatus status)
        {
            List<ToolStripItem> options = new List<ToolStripItem>();
            // Computed once per menu build; the filtered click handlers call
            // FilterVirtualOrdersFromDataSource again at click time, so they act on what the grid
            // shows at that moment.
            List<VirtualOrderItem> filteredItems = FilterVirtualOrdersFromDataSource();
            bool useFilteredList = false;
            int numberOfAllOrders = 0;
            int numberOfFilteredOrders = 0;
            var todayOrders = DataManager.GetAllTodayFirstBaseVirtualOrderItems();


            //Always show filtered orders if list has been filtered
            if (filteredItems != null && todayOrders.Count() != filteredItems.Count())
            {
                // The grid counts as filtered only when it yields a subset whose size differs from
                // today's list; a non-null subset of the same size is treated as the full list and
                // the filtered entry is left out.
                useFilteredList = true;
            }

            switch (status)
            {
                case IxnoZa.Structures.VirtualOrderStatus.NotActive:
                    var inactivateOption = new ToolStripMenuItem();
                    var inactivateAllOrdersOption = new ToolStripMenuItem();
                    var inactivateFilteredOrdersOption = new ToolStripMenuItem();

                    var inactivateString = LorraLin.Interface.Core.Properties.Resources.SuspendToolTip;
                    numberOfAllOrders = CountNumberOfActionInData(todayOrders, IxnoZa.Structures.VirtualOrderStatus.NotActive);
                    // With filteredItems null this count is 0, but then useFilteredList stays
                    // false and the filtered entry is not added.
                    numberOfFilteredOrders = CountNumberOfActionInData(filteredItems, IxnoZa.Structures.VirtualOrderStatus.NotActive);
                    inactivateOption.Text = inactivateString;
                    inactivateAllOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllOrders, inactivateString) + string.Format($" ( {numberOfAllOrders} )");
                    inactivateFilteredOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllFilteredOrders, inactivateString) + string.Format($" ( {numberOfFilteredOrders} )");
                    inactivateOption.Image = LorraLin.Interface.Core.Properties.Resources.pause_button;

                    // Handlers are attached to all three items, including the filtered one that
                    // may not be added to the menu.
                    inactivateOption.Click += InactivateSelected_Click;
                    inactivateAllOrdersOption.Click += InactivateAllOrders_Click;
                    inactivateFilteredOrdersOption.Click += InactivateFilteredOrders_Click;

                    options.Add(inactivateOption);
                    options.Add(inactivateAllOrdersOption);
                    
                    if (useFilteredList)
                    {
                        options.Add(inactivateFilteredOrdersOption);
                    }

                    break;
                case IxnoZa.Structures.VirtualOrderStatus.Active:
                    var activateOption = new ToolStripMenuItem();
                    var activateAllOrdersOption = new ToolStripMenuItem();
                    var activateFilteredOrdersOption = new ToolStripMenuItem();

                    // Resume entries follow the same layout as the suspend entries, with the
                    // resume text, the play image and the Activate handlers.
                    var activateString = LorraLin.Interface.Core.Properties.Resources.ResumeToolTip;
                    numberOfAllOrders = CountNumberOfActionInData(todayOrders, IxnoZa.Structures.VirtualOrderStatus.Active);
                    numberOfFilteredOrders = CountNumberOfActionInData(filteredItems, IxnoZa.Structures.VirtualOrderStatus.Active);
                    activateOption.Text = activateString;
                    activateAllOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllOrders, activateString) + string.Format($" ( {numberOfAllOrders} )");
                    activateFilteredOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllFilteredOrders, activateString) + string.Format($" ( {numberOfFilteredOrders} )");
                    activateOption.Image = LorraLin.Interface.Core.Properties.Resources.play_button;

                    activateOption.Click += ActivateSelected_Click;
                    activateAllOrdersOption.Click += ActivateAllOrders_Click;
                    activateFilteredOrdersOption.Click += ActivateFilteredOrders_Click;

                    options.Add(activateOption);
                    options.Add(activateAllOrdersOption);

                    if (useFilteredList)
                    {
                        options.Add(activateFilteredOrdersOption);
                    }

                    break;
                case IxnoZa.Structures.VirtualOrderStatus.Canceled:
                    var cancelOption = new ToolStripMenuItem();
                    var cancelAllOrdersOption = new ToolStripMenuItem();
                    var cancelFilteredOrdersOption = new ToolStripMenuItem();

                    var cancelString = LorraLin.Interface.Core.Properties.Resources.Cancel;
                    // The cancel count includes Error orders and leaves out only those whose
                    // Status2Value is Canceled, unlike the suspend and resume counts.
                    numberOfAllOrders = CountNumberOfActionInData(todayOrders, IxnoZa.Structures.VirtualOrderStatus.Canceled);
                    numberOfFilteredOrders = CountNumberOfActionInData(filteredItems, IxnoZa.Structures.VirtualOrderStatus.Canceled);
                    cancelOption.Text = cancelString;
                    cancelAllOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllOrders, cancelString) + string.Format($" ( {numberOfAllOrders} )");
                    cancelFilteredOrdersOption.Text = string.Format(LorraLin.Interface.Core.Properties.Resources.XAllFilteredOrders, cancelString) + string.Format($" ( {numberOfFilteredOrders} )");
                    cancelOption.Image = LorraLin.Interface.Core.Properties.Resources.stop_button;

                    cancelOption.Click += CancelSelected_Click;
                    cancelAllOrdersOption.Click += CancelAllOrders_Click;
                    cancelFilteredOrdersOption.Click += CancelFilteredOrders_Click;

                    options.Add(cancelOption);
                    options.Add(cancelAllOrdersOption);

                    if (useFilteredList)
                    {
                        options.Add(cancelFilteredOrdersOption);
                    }

                    break;
                default:
                    break;
            }

            return options;
        }

        #region Selected order actions

        /// <summary>
        /// Menu handler for the selected rows; InactivateSelectedVos may ask for confirmation, and
        /// the request is logged after it returns.
        /// </summary>
        private void InactivateSelected_Click(object sender, EventArgs e)
        {
            InactivateSelectedVos();
            LorraLin.Logging.Log.Trace("User has requested to INACTIVATE selected VirtualOrders");
        }

        private void ActivateSelected_Click(object sender, EventArgs e)
        {
            ActivateSelectedVos();
            LorraLin.Logging.Log.Trace("User has requested to ACTIVATE selected VirtualOrders");
        }

        private void CancelSelected_Click(object sender, EventArgs e)
        {
            CancelSelectedVos();
            LorraLin.Logging.Log.Trace("User has requested to CANCEL selected VirtualOrders");
        }

        #endregion

        #region All orders actions

        /// <summary>
        /// Acts on today's full first-base list regardless of any grid filter, with no confirmation
        /// step.
        /// </summary>
        private void InactivateAllOrders_Click(object sender, EventArgs e)
        {
            var orders = DataManager.GetAllTodayFirstBaseVirtualOrderItems();
            InactivateOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to INACTIVATE all VirtualOrders - No confirmation requested");
        }

        private void ActivateAllOrders_Click(object sender, EventArgs e)
        {
            var orders = DataManager.GetAllTodayFirstBaseVirtualOrderItems();
            ActivateOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to ACTIVATE all VirtualOrders - No confirmation requested");
        }

        private void CancelAllOrders_Click(object sender, EventArgs e)
        {
            var orders = DataManager.GetAllTodayFirstBaseVirtualOrderItems();
            CancelOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to CANCEL all VirtualOrders - No confirmation requested");
        }

        #endregion

        #region Filtered orders actions

        /// <summary>
        /// Recomputes the filtered subset at click time; if the grid is no longer filtered the
        /// result can be null, which GetOrderIds passes on as a null id list.
        /// </summary>
        private void InactivateFilteredOrders_Click(object sender, EventArgs e)
        {
            var orders = FilterVirtualOrdersFromDataSource();
            InactivateOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to INACTIVATE filtered VirtualOrders - No confirmation requested");
        }

        private void ActivateFilteredOrders_Click(object sender, EventArgs e)
        {
            var orders = FilterVirtualOrdersFromDataSource();
            ActivateOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to ACTIVATE filtered VirtualOrders - No confirmation requested");
        }

        private void CancelFilteredOrders_Click(object sender, EventArgs e)
        {
            var orders = FilterVirtualOrdersFromDataSource();
            CancelOrdersInData(orders);
            LorraLin.Logging.Log.Trace("User has requested to CANCEL filtered VirtualOrders - No confirmation requested");
        }

        #endregion


        /// <summary>
        /// Sends NotActive to the robot for each given order that is neither already NotActive nor
        /// in Error, then updates the sync state and redraws the grid under the VirtualOrders lock.
        /// Nothing is sent from the history tab, where CheckHistoryTab first shows a message.
        /// </summary>
        private void InactivateOrdersInData(List<VirtualOrderItem> items)
        {
            // CheckHistoryTab only shows the message; the return on the next line is what stops
            // the action.
            CheckHistoryTab();
            if (this.IsHistoryTab) return;

            // The report carries only the target status; the order ids are passed separately to
            // SendMessage.
            var req = new VirtualExecReport() { Status = IxnoZa.Structures.VirtualOrderStatus.NotActive };
            
            var ids = GetOrderIds(items, (item) => !item.HasStatus(IxnoZa.Structures.VirtualOrderStatus.NotActive) && !item.HasStatus(IxnoZa.Structures.VirtualOrderStatus.Error));

            var algoControl = _context.Get<RobotAlgoControl>();
            algoControl.SendMessage(req, ids);
            // Holding SyncRoot keeps the shared VirtualOrders collection stable while
            // _voSync.Update and RefreshVoList read it.
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                _voSync.Update();
                RefreshVoList();
            }
        }

        /// <summary>
        /// Same flow as InactivateOrdersInData with status Active; only Error orders are left out,
        /// so orders that are already Active are sent again.
        /// </summary>
        private void ActivateOrdersInData(List<VirtualOrderItem> items)
        {
            CheckHistoryTab();
            if (this.IsHistoryTab) return;

            var req = new VirtualExecReport() { Status = IxnoZa.Structures.VirtualOrderStatus.Active };
            var ids = GetOrderIds(items, (item) => !item.HasStatus(IxnoZa.Structures.VirtualOrderStatus.Error));

            var algoControl = _context.Get<RobotAlgoControl>();
            algoControl.SendMessage(req, ids);
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                _voSync.Update();
                RefreshVoList();
            }
        }

        /// <summary>
        /// Cancels through AskCancel instead of a VirtualExecReport and has no history-tab check.
        /// </summary>
        private void CancelOrdersInData(List<VirtualOrderItem> items)
        {
            // The predicate accepts every item, so orders already canceled or in Error are
            // included.
            var ids = GetOrderIds(items, (item) => true);

            var algoControl = _context.Get<RobotAlgoControl>();
            algoControl.AskCancel(ids);
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                _voSync.Update();
                RefreshVoList();
            }
        }

        #region Auxiliaries

        /// <summary>
        /// Counts how many of the given items an action for the status would touch, for the menu
        /// labels. Suspend and resume count items without the Error flag whose Status2Value is not
        /// Canceled; cancel counts every item whose Status2Value is not Canceled. A null list or
        /// any other status gives 0. Example: one unflagged item with Status2Value Active, one
        /// Error-flagged item with Status2Value Active and one with Status2Value Canceled give 1
        /// for suspend, 1 for resume and 2 for cancel.
        /// </summary>
        private int CountNumberOfActionInData(List<VirtualOrderItem> items, IxnoZa.Structures.VirtualOrderStatus status)
        {
            if (items == null) return 0;
            int actionCount = 0;
            foreach (var vo in items)
            {
                switch (status)
                {
                    case IxnoZa.Structures.VirtualOrderStatus.NotActive:
                        if (!vo.HasStatus(IxnoZa.Structures.VirtualOrderStatus.Error) && vo.Status2Value != IxnoZa.Structures.VirtualOrderStatus.Canceled) actionCount++;
                        break;
                    case IxnoZa.Structures.VirtualOrderStatus.Active:
                        if (!vo.HasStatus(IxnoZa.Structures.VirtualOrderStatus.Error) && vo.Status2Value != IxnoZa.Structures.VirtualOrderStatus.Canceled) actionCount++;
                        break;
                    case IxnoZa.Structures.VirtualOrderStatus.Canceled:
                        if (vo.Status2Value != IxnoZa.Structures.VirtualOrderStatus.Canceled) actionCount++;
                        break;
                    default:
                        break;
                }
            }
            return actionCount;
        }

        /// <summary>
        /// Applies the predicate, then takes each remaining item's VirtualOrderIdValue; reading
        /// .Value throws if an item that passes has no id. A null list gives null rather than an
        /// empty list.
        /// </summary>
        private List<long> GetOrderIds(List<VirtualOrderItem> items, Func<IVirtualOrderItem, bool> hasStatus)
        {
            if (items == null) return null;
            return items.Where(hasStatus).Select(item => item.VirtualOrderIdValue.Value).ToList();
        }

        #endregion

        /// <summary>
        /// Shows an information dialog through FrmMain when the form is on the history tab; callers
        /// still test IsHistoryTab themselves to stop the action.
        /// </summary>
        private void CheckHistoryTab()
        {
            if (this.IsHistoryTab)
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this, "Não é possivel ativar ou inativar ordens na aba do historico", Properties.Resources.CreatingFrmError, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// Toolbar button whose action depends on _pauseButtonOption: Pause inactivates the
        /// selected orders, Resume activates them, Approve calls ReplaceSelectedVos, and any other
        /// value is logged as an error. Before pausing it may show one warning that inactivating
        /// only prevents new entries.
        /// </summary>
        private void btnPauseResume_Click(object sender, EventArgs e)
        {
            var selectedStrategies = DataManager.VirtualOrderMapper.Strategies;
            var rOFilters = new List<IxnoZa.Structures.RealOrderStatus>(_roStatusFilterGroup.Items);
            var selectedVirtualOrders = GetSelectedVirtualOrders(false);
            // Requires at least one selected order, since First throws on an empty sequence; this
            // order supplies the strategy name in the warning.
            var voReference = selectedVirtualOrders.First();

            switch (this._pauseButtonOption)
            {
                case PauseResumeOptions.Pause:
                    LorraLin.Logging.Log.Trace($"FrmVoList.btnPauseResume_Click() - PauseSelectedVos() called");

                    // In this section we test if a warning should be printed, because of orders related to the selected order with attribute
                    // "RevertToTol==true"

                    foreach (var strat in selectedStrategies)
                    {
                        // For multileg, two-leg spread and stiff multileg spread strategies the
                        // warning appears only when the reference order has HasRevertTol set and
                        // the real-order filter includes New. The loop then stops, so at most one
                        // warning appears per click.
                        if (Utils.IsPureMultileg(strat) || Utils.IsTwoLegSpread(strat) || (strat == UiStrategy.SpreadMultiLegStiff))
                        {
                            // A null reference order leaves the handler without pausing anything.
                            if (voReference == null) return;
                            if (voReference.HasRevertTol && rOFilters.Contains(IxnoZa.Structures.RealOrderStatus.New))
                            {
                                string msg = string.Format(Properties.Resources.InactivatingWillOnlyPreventNewEntries, Utils.GetStrategyName(voReference.TargetStrategy));
                                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            break;
                        }

                        // For these strategies the warning depends only on the New real-order
                        // filter; the first strategy that matches either group ends the loop, and
                        // strategies in neither group are passed over.
                        if (strat == UiStrategy.SwingTrade ||
                            strat == UiStrategy.MarketMakerBidAsk ||
                            strat == UiStrategy.MarketMakerTrade ||
                            strat == UiStrategy.LinearGradient ||
                            strat == UiStrategy.MarketMakerFuture)
                        {
                            if (rOFilters.Contains(IxnoZa.Structures.RealOrderStatus.New))
                            {
                                string msg = string.Format(Properties.Resources.InactivatingWillOnlyPreventNewEntries, Utils.GetStrategyName(voReference.TargetStrategy));
                                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            break;
                        }
                    }

                    // Runs after any warning, which has only an OK button, so the warning never
                    // stops the pause.
                    InactivateSelectedVos();
                    break;

                case PauseResumeOptions.Resume:
                    LorraLin.Logging.Log.Trace($"FrmVoList.btnPauseResume_Click() - ResumeSelectedVos() called");
                    ActivateSelectedVos();
                    break;

                case PauseResumeOptions.Approve:
                    LorraLin.Logging.Log.Trace($"FrmVoList.btnPauseResume_Click() - ReplaceSelectedVos() called");
                    ReplaceSelectedVos();
                    break;

                default:
                    LorraLin.Logging.Log.Error("Invalid Pause/resume option in Robot Order list '{0}'", _pauseButtonOption);
                    break;
            }
        }

        /// <summary>
        /// Cancels the orders selected in the grid through CancelSelectedVos.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            LorraLin.Logging.Log.Trace($"FrmVoList.btnCancel_Click()");
            CancelSelectedVos();
        }

        #region Actions

        /// <summary>
        /// Default path for the menu and the button, which keeps the confirmation asked while the
        /// robot modules are opening.
        /// </summary>
        private void InactivateSelectedVos()
        {
            InactivateSelectedVos(forceInactivate: false);
        }

        /// <summary>
        /// Sends NotActive for the ids selected in _voListMissLegOptions and refreshes the affected
        /// items under the VirtualOrders lock. Unless forceInactivate is set, a Yes/No confirmation
        /// is asked when either the Sys_UMDS or the Sys_OE_IN module is in the opening state.
        /// </summary>
        private void InactivateSelectedVos(bool forceInactivate)
        {
            var req = new VirtualExecReport();
            req.Status = IxnoZa.Structures.VirtualOrderStatus.NotActive;

            if (!forceInactivate) // pauses prior to opening
            {
                if (ClientManager.RobotClient.IsAnySystemStatus(SystemModule.Sys_UMDS, ModuleState.ModState_Base_Opening) ||
                ClientManager.RobotClient.IsAnySystemStatus(SystemModule.Sys_OE_IN, ModuleState.ModState_Base_Opening))
                {
                    var msg = Properties.Resources.SuspendingOrdersWithRobotInRecoveryIsNotNecessary;
                    LorraLin.Logging.Log.Trace("User has requested to INACTIVATE the selected VirtualOrders - Waiting for confirmation: {0}", msg);

                    var confirm = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    LorraLin.Logging.Log.Trace("User has requested selected VirtualOrders to be INACTIVATED - Confirmation requested: {0}", msg);
                    // Any answer other than Yes, including closing the dialog, ends here without
                    // sending anything.
                    if (confirm != DialogResult.Yes) return;
                }
                else
                    LorraLin.Logging.Log.Trace("User has requested to INACTIVATE the selected VirtualOrders - No confirmation requested");
            }
            else
                LorraLin.Logging.Log.Trace("User has requested to INACTIVATE the selected VirtualOrders - No confirmation requested");

            var algoControl = _context.Get<RobotAlgoControl>();
            // Unlike the bulk paths, no status filter and no history-tab check are applied to the
            // selected ids.
            algoControl.SendMessage(req, this._voListMissLegOptions.GetSelectedVirtualOrderIds());
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                RefreshVoItem();
            }
        }
        
        #endregion

        #region Resume

        /// <summary>
        /// Resumes the selected orders in three stages: license checks that may trim the id list or
        /// stop the call, a split of the ids into orders sent as Active and orders in Error, and a
        /// modal dialog listing the Error orders with their collected error texts.
        /// </summary>
        private void ActivateSelectedVos()
        {
            LorraLin.Logging.Log.Trace("User has requested to ACTIVATE the selected VirtualOrders - No confirmation requested");

            // Both members are needed for the selection and for the license and robot lookups, so
            // a missing one throws before anything is sent.
            if (this._voListMissLegOptions == null) throw new NullReferenceException("Error activating RobotOrders - _voListMissLegOptions is null.");
            if (this._context == null) throw new NullReferenceException("Error activating RobotOrders - _context is null.");
            var selectedIds = this._voListMissLegOptions.GetSelectedVirtualOrderIds();

            // Any exception while evaluating the license is logged and the resume goes on with the
            // id list as it stands at that point.
            try
            {
                var license = _context.Get<IUserLicense>();
                if (license != null)
                {
                    bool doLicenseChecks = true;
                    var selectedOrders = GetSelectedVirtualOrders(true);
                    int limitIndex;
                    string upgrade;
                    var requiredPack = license.GetRequiredPackageForOrdersResume(selectedOrders, out limitIndex, out upgrade);
                    // The checks below apply when no package is returned or the required package
                    // differs from the active one.
                    if (requiredPack == null || requiredPack != license.ActivePackage)
                    {
                        if (limitIndex >= 0 && license.ShowDialogs)
                        {
                            // Example: limitIndex 2 with 5 selected orders reports that 3 of the 5
                            // may be resumed.
                            var msg = string.Format(Properties.Resources.UserLicenseOnlyAllowsSomeOrdersToBeResumed, limitIndex + 1, selectedOrders.Count);
                            if (!string.IsNullOrEmpty(upgrade)) msg += Environment.NewLine + Environment.NewLine + upgrade;
                            var result = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (result == DialogResult.Yes)
                            {
                                //resume first accepted
                                int resumedCount = 0;
                                // Keeps the first limitIndex + 1 ids in selection order: the
                                // counter is incremented before the comparison, so with limitIndex
                                // 2 the ids at positions 0, 1 and 2 are kept and the loop breaks
                                // after the third.
                                var alowedIds = new List<long>(limitIndex + 1);
                                foreach (var id in selectedIds)
                                {
                                    alowedIds.Add(id);
                                    if (++resumedCount > limitIndex) break;
                                }
                                selectedIds = alowedIds;
                                // Accepting the partial resume skips the license dialog below;
                                // declining falls through to it.
                                doLicenseChecks = false;
                            }
                        }

                        if (doLicenseChecks)
                        {
                            // When the upgrade is not accepted the whole resume stops and nothing
                            // is sent.
                            var acceptedUpgrade = license.ShowLicenseDialog(this, requiredPack, Properties.Resources.OrdersResume, upgrade, LicenseDialogOptions.None);
                            if (!acceptedUpgrade)
                            {
                                LorraLin.Logging.Log.Warning("Can't resume order, UserLicense pack '{0}' with upgrade '{1}' was required.", requiredPack, upgrade);
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorraLin.Logging.Log.Exception("Error processing UserLicense when Activating RobotOrder", ex);
            }

            var okOders = new List<long>();
            var warningOrders = new List<tuple<string, string, long>>();
            // Each id is looked up as a first-base item; ids with no item are logged and skipped,
            // so they end up in neither list.
            foreach (var id in selectedIds)
            {
                var voItem = DataManager.GetFirstBaseVirtualOrderItemFor(id);
                if (voItem == null)
                {
                    LorraLin.Logging.Log.Error("Error activating RobotOrder, VoItem not found for #{0}", id);
                    continue;
                }

                var status = voItem.StatusValue;
                // Orders in Error are not sent; their message joins the order's own
                // ErrorDescription with those of its base exec reports, in that order.
                if (status == IxnoZa.Structures.VirtualOrderStatus.Error)
                {
                    var txt = new StringBuilder();
                    if (voItem.VirtualOrder != null && !string.IsNullOrEmpty(voItem.VirtualOrder.ErrorDescription))
                    {
                        txt.Append(voItem.VirtualOrder.ErrorDescription);
                    }

                    var baseVirtualOrders = DataManager.GetBaseVirtualOrderItemsFor(id);
                    foreach (var baseVirtualOrder in baseVirtualOrders)
                    {
                        if (baseVirtualOrder.VirtualExecReport != null && !string.IsNullOrEmpty(baseVirtualOrder.VirtualExecReport.ErrorDescription))
                        {
                            if (txt.Length > 0)
                            {
                                var lastChar = txt[txt.Length - 1];
                                // A "; " separator is added only when the text so far does not
                                // already end with a space or one of ! . , ;, so "a" then "b"
                                // gives "a; b" while "a." then "b" gives "a.b".
                                if (lastChar != ' ' && lastChar != '!' && lastChar != '.' && lastChar != ',' && lastChar != ';') txt.Append("; ");
                            }
                            txt.Append(baseVirtualOrder.VirtualExecReport.ErrorDescription);
                        }
                    }
                    // An item with no VirtualOrderIdValue is listed with int.MinValue as its id.
                    warningOrders.Add(tuple.Make(voItem.FullVirtualOrderId, txt.ToString(), voItem.VirtualOrderIdValue ?? int.MinValue));
                }
                else okOders.Add(id);

                // Changes the "mu" orders status to the active status, before that they
                // had their status filled with the original order's status, this is
                // now necessary to keep things consistent
                if (status != IxnoZa.Structures.VirtualOrderStatus.Error)
                {
                    // This block runs only for an item that was accepted above. The status is
                    // changed locally before the Active message below is
                    // sent.
                    if (voItem.ClOrdID.IndexOf("iMuEd")!= -1 || voItem.ClOrdID.IndexOf("iMuImp") != -1)
                    {
                        // For ClOrdID values containing either marker, the local VirtualOrder
                        // status is set to Active before the Active message is sent; the previous
                        // value is kept only for the log line.
                        var pastStatus = voItem.VirtualOrder.Status;
                        
                        voItem.VirtualOrder.Status = IxnoZa.Structures.VirtualOrderStatus.Active;

                        LorraLin.Logging.Log.Info($"ActivateSelectedVOS - VirtualOrderStatus = '{ voItem.VirtualOrder.Status}', PastStatus: '{pastStatus}'");
                    }
                }
            }

            // The Active message is sent only when at least one order passed the checks; a missing
            // RobotAlgoControl is logged and nothing is sent.
            if (okOders.Count > 0)
            {
                var newStatus = new VirtualExecReport();
                newStatus.Status = IxnoZa.Structures.VirtualOrderStatus.Active;

                var algoControl = _context.Get<RobotAlgoControl>();
                if (algoControl != null)
                {
                    algoControl.SendMessage(newStatus, okOders);
                    using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
                    {
                        RefreshVoItem();
                    }
                }
                else LorraLin.Logging.Log.Error("Error activating orders, Orders.RobotAlgoControl not found.");
            }

            // The error dialog is modal and opens after the accepted orders were already sent; its
            // result is not used.
            if (warningOrders.Count > 0)
            {
                LorraLin.Logging.Log.Trace("ResumeSelectedVos is calling FrmErrorResume with {0} errors on {1} orders.", warningOrders.Count, selectedIds.Count);
                var errorResume = new FrmErrorResume(_context);
                foreach (var warning in warningOrders)
                {
                    errorResume.AddError(warning.First, warning.Second, warning.Third);
                }

                errorResume.StartPosition = FormStartPosition.CenterParent;
                var onBaseErrorResult = errorResume.ShowDialog(this);
            }
        }
        #endregion
        #endregion
    }
}
