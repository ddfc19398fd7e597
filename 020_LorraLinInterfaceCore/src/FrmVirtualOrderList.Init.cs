/*
 * Part of the robot order list form: it replaces and pauses the selected robot orders, builds the
 * pause/resume context menu, binds the robot order grid to its sync source, restores hidden order
 * ids from the XML preset, and runs the form's Load setup. FrmVirtualOrderList_Load drives the
 * setup order. It subscribes the data and message handlers, replays existing orders, builds the
 * pending-leg options object, makes sure _voSync exists, and then calls AssignDtgVoDataSource,
 * which needs that sync object. PauseAndCloseOnMarketSelectedOrders and ctxPauseResume_Opening
 * both read the selection through _voListMissLegOptions, so they rely on Load having built it. The
 * remaining members set up the filter drop-downs and date limits, choose the robot order row that
 * matches a real order, and open the order entry dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.App;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region Replace Order Params

        /// <summary>
        /// Runs in two guarded phases. The first gathers distinct robot order ids from the selected
        /// rows and refuses the request on either of two conditions: more than one order when an
        /// approval is involved, or any negative id. The second asks RobotAlgoControl to replace
        /// the orders and then refreshes the item. Each phase shows its own error box and returns,
        /// so the replace call never happens if validation throws.
        /// </summary>
        void ReplaceSelectedVos()
        {
            // Declared outside both try blocks so that the second catch can still list the ids and
            // the parameters of the last order.
            List<string> selectedOrders = null;
            List<long> selectedOrderIds = null;
            VirtualOrder lastSelectedVo = null;
            using (Utils.Stopwatch.StartGuardian("FrmVirtualOrderList.ReplaceSelectedVos()"))
            {
                try
                {
                    if (dtgVo.SelectedRows.Count == 0)
                    {
                        if (Log.HasTrace)
                            Log.Trace("FrmVirtualOrderList.EditSelectedVos() - SelectedRows.Count == 0");
                        return;
                    }

                    var needApproval = false;
                    var moreThanOneToApprove = false;

                    var selectedRowsCount = dtgVo.SelectedRows.Count;
                    // Add returns false for an id already seen, so several rows carrying the same
                    // id yield one entry in selectedOrderIds.
                    var alreadySelectedVoIds = new HashSet<long>(selectedRowsCount);
                    selectedOrders = new List<string>(selectedRowsCount);
                    selectedOrderIds = new List<long>(selectedRowsCount);

                    IList<long> negativeOrderIdList = new List<long>();

                    var dataGridViewSelectedRowCollection = dtgVo.SelectedRows;
                    var selectedRowsCol = new List<DataGridViewRow>(dataGridViewSelectedRowCollection.Count);
                    foreach (DataGridViewRow dr in dataGridViewSelectedRowCollection)
                        selectedRowsCol.Add(dr);

                    // SelectedRows is not kept in row order, so the rows are sorted by grid index
                    // and the ids come out in the order shown on screen.
                    selectedRowsCol.Sort((a, b) => a.Index - b.Index);
                    foreach (DataGridViewRow dr in selectedRowsCol)
                    {
                        var item = (IVirtualOrderItem) dr.DataBoundItem;
                        // A row with no id value is skipped entirely and never reaches the
                        // approval or negative-id checks.
                        if (item.VirtualOrderIdValue.HasValue)
                        {
                            if (!alreadySelectedVoIds.Add(item.VirtualOrderIdValue.Value))
                                continue; // a row was already added
                        }
                        else
                            continue;

                        selectedOrderIds.Add(item.VirtualOrderIdValue.Value);
                        selectedOrders.Add(item.FullVirtualOrderId);

                        if (item.VirtualOrder != null)
                        {
                            lastSelectedVo = item.VirtualOrder;
                            // needApproval is never reset, so once any order needs approval and
                            // the user may approve, the next check fails as soon as two distinct
                            // ids are held.
                            if (Utils.ReqApproval(item.VirtualOrder) && HasApprovePermission)
                            {
                                needApproval = true;
                            }
                        }

                        // Worked case: the first row needs approval, and with one id collected the
                        // loop goes on. The second row brings the count to 2, so the loop breaks.
                        // The same happens if only the second row needs approval, so any
                        // multi-order selection that involves approval is refused.
                        if (needApproval && selectedOrders.Count > 1)
                        {
                            moreThanOneToApprove = true;
                            break;
                        }

                        // Every negative id is collected, not just the first. For ids 5, -3 and -7
                        // the message lists "#-3, #-7".
                        if (item.VirtualOrderIdValue.Value < 0)
                            negativeOrderIdList.Add(item.VirtualOrderIdValue.Value);
                    }


                    if (moreThanOneToApprove)
                    {
                        FrmMain.Instance.ShowMsgBoxOnWin_UI(this, Properties.Resources.YouCantApproveMultipleOrders,
                            Properties.Resources.CreatingFrmError, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    if (negativeOrderIdList.Count > 0)
                    {
                        var errorMsg = Properties.Resources.CantReplaceNegativeVoId + " (Ordens Id: " +
                                       negativeOrderIdList.PrintEnumerable(", ", id => "#" + id) + ") ";
                        FrmMain.Instance.ShowMsgBox_UI(errorMsg, FrmMain.Instance.Text, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        return;
                    }
                }
                catch (Exception e)
                {
                    FrmMain.Instance.ShowMsgBox_UI(
                        Properties.Resources.UnexpectedErrorStartingToEditRobotOrders + e.PrintException(),
                        FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    if (Log.HasTrace)
                        Log.Trace("FrmVirtualOrderList.EditSelectedVos() - SelectedRows={0}",
                            selectedOrders.PrintEnumerable("; "));

                    // With SelectRobotOrderAfterModify on, SetSelectedRobotOrder_NonUI is passed
                    // as the completion callback; otherwise null is passed and the selection is
                    // left alone.
                    var robotAlgoControl = _context.Get<RobotAlgoControl>();
                    if (Config.User.SelectRobotOrderAfterModify)
                        robotAlgoControl.Replace(selectedOrderIds, SetSelectedRobotOrder_NonUI);
                    else
                        robotAlgoControl.Replace(selectedOrderIds, null);

                    // RefreshVoItem runs under the same SyncRoot lock that AssignDtgVoDataSource
                    // takes, so it never overlaps a full refresh of the list.
                    using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
                    {
                        RefreshVoItem();
                    }
                }
                catch (Exception e)
                {
                    // TrimEnd strips the resource's trailing colons so the id list can be placed
                    // before a new one. A resource "Error:" with ids 12 and 15 becomes "Error
                    // (#12, #15): ".
                    var errorMsg = Properties.Resources.UnexpectedErrorStartingToEditRobotOrders.TrimEnd(':') + " (" +
                                   selectedOrders.PrintEnumerable(", ", id => "#" + id) + "): ";

                    // The order's parameters are appended only when at most one order was
                    // selected, which keeps the message short for bulk replaces.
                    if (selectedOrders.Count <= 1 && lastSelectedVo != null)
                        errorMsg += Environment.NewLine + Environment.NewLine + Properties.Resources.Parameters + ": " +
                                    lastSelectedVo;

                    FrmMain.Instance.ShowMsgBox_UI(errorMsg + e.PrintException(), FrmMain.Instance.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }
        #endregion

        #region Pause Order Params

        /// <summary>
        /// Raw status code that PauseAndCloseOnMarketSelectedOrders casts into VirtualOrderStatus
        /// and sends unchanged.
        /// </summary>
        private const short OnMarketOnHoldStatus = 101;

        /// <summary>
        /// Sends one VirtualExecReport that carries only the status set here, addressed to every id
        /// that _voListMissLegOptions reports as selected. That object must already exist, so this
        /// works only after Load has run BuildVoMissLegOptions.
        /// </summary>
        private void PauseAndCloseOnMarketSelectedOrders() 
        { 
            var execReport = new VirtualExecReport();
            execReport.Status = (VirtualOrderStatus)OnMarketOnHoldStatus;
            var robotAlgoControl = _context.Get<RobotAlgoControl>();
            robotAlgoControl.SendMessage(execReport, _voListMissLegOptions.GetSelectedVirtualOrderIds());
        }

        private void tmiResume_Click(object sender, EventArgs e)
        {
            LorraLin.Logging.Log.Trace("FrmVoList.tmiResume_Click()");
            ActivateSelectedVos();
        }

        private void tmiSuspend_Click(object sender, EventArgs e)
        {
            LorraLin.Logging.Log.Trace("FrmVoList.tmiSuspend_Click()");
            InactivateSelectedVos();
        }

        private void tsiOnHoldOnMarket_Click(object sender, EventArgs e)
        {
            LorraLin.Logging.Log.Trace("FrmVoList.tsiOnHoldOnMarket_Click()");

            PauseAndCloseOnMarketSelectedOrders();
        }

        /// <summary>
        /// Rebuilds the on-hold item's caption each time the menu opens. For two non-directional
        /// orders holding 3 and 2 manual open orders plus one directional order, the caption reads
        /// "title (5 …, 3 …, …)". Directional orders add to the id count but not to the open-order
        /// count.
        /// </summary>
        private void ctxPauseResume_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The item is enabled only when the robot server's protocol version is at least 86.
            if (ClientManager.RobotClient.ProtocolVersion >= 86)
            {
                var manualOpenOrdersCount = 0;
                var voIds = new HashSet<long>();

                var selectedVoItems = _voListMissLegOptions.GetSelectedBaseVirtualOrderItems(true);

                var hasDirectionalOrder = false;
                foreach (var voItem in selectedVoItems)
                {
                    var isDirectional = Utils.IsDirectional2(voItem.UiStrategy);
                    if (isDirectional)
                        hasDirectionalOrder = true;

                    if (!isDirectional)
                        manualOpenOrdersCount += voItem.ManualOpenOrders.Count;

                    // The ids go into a set, so split items that share an order id are counted
                    // once.
                    if (voItem.VirtualOrderIdValue.HasValue)
                        voIds.Add(voItem.VirtualOrderIdValue.Value);
                }

                this.tsiOnHoldOnMarket.Text =
                    Properties.Resources.OnHoldOnMarketTitle +
                    " (" + manualOpenOrdersCount + " " + Properties.Resources.RobotSentOrderAbrev8.ToLower() +
                    ", " + voIds.Count + " " + Properties.Resources.RobotOrders.ToLower();

                if (hasDirectionalOrder)
                    this.tsiOnHoldOnMarket.Text += ", " + Properties.Resources.WontWorkForDirectionalOrders.ToLower();

                this.tsiOnHoldOnMarket.Text += ")";
                this.tsiOnHoldOnMarket.Enabled = true;
            }
            else
            {
                // Older servers get the plain caption and a disabled item.
                this.tsiOnHoldOnMarket.Text = Properties.Resources.OnHoldOnMarketTitle;
                this.tsiOnHoldOnMarket.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Registers _voSync as a sync target of the visible order list every time it is called.
        /// The grid is bound and its handlers hooked only when the form is visible; a hidden form
        /// returns right after registering.
        /// </summary>
        private void AssignDtgVoDataSource()
        {
            DataManager.VisibleVirtualOrders.AddSync(_voSync);
            if (!this.Visible)
                return;

            // Taking the VirtualOrders lock keeps the source count, the full refresh and the sync
            // update consistent with each other. A count mismatch is logged together with the
            // active filter, since filtering is what makes the two counts differ.
            using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
            {
                var oldCount = DataManager.VisibleVirtualOrders.Count;
                DataManager.VisibleVirtualOrders.FullRefresh(_voSync, true);
                _voSync.Update();
                var newCount = _voSync.Count;
                if (oldCount == newCount)
                    Log.Trace("VO list updated. Count matches source: {0}", oldCount);
                else
                    Log.Trace("VO list updated. Different count for source / local: {0} / {1}. Filter: {2}",
                        oldCount, newCount, _voFilter);
            }

            // DataGridView below
            dtgVo.AutoGenerateColumns = false;

            // AutoGenerateColumns is turned off before the data source is set, so only the columns
            // that already exist in the grid are used.
            dtgVo.DataSource = _voList;
            _voSync.RowIndexError += OnVirtualOrderSyncIndexError;
            // The sort is applied and the list refreshed before the real order list is signalled,
            // so that list works from the current robot order view.
            CheckUpdateSort();
            RefreshVoList();

            _refreshRoList.Signal();

            _voSync.AfterItemUpdate += OnVoItemUpdated;
        }

        /// <summary>
        /// Creates a new VoListMissLegOptions and gives it the grid, the context, the form and
        /// every pending-leg menu item it handles, replacing any earlier instance.
        /// </summary>
        private void BuildVoMissLegOptions()
        {
            _voListMissLegOptions = new VoListMissLegOptions();
            _voListMissLegOptions.VirtualOrderListContextMenu = this.ctxVoList;
            _voListMissLegOptions.DtgVo = dtgVo;
            _voListMissLegOptions.Context = _context;
            _voListMissLegOptions.Frm = this;
            _voListMissLegOptions.TsiChangePendingLegInc = tsiChangePendingLegInc;
            _voListMissLegOptions.TsiChangePendingLegDec = tsiChangePendingLegDec;
            _voListMissLegOptions.TsiChangePendingLegNoChange = this.tsiChangePendingLegNoChange;
            _voListMissLegOptions.TsiChangePendingLegCurSide = this.tsiChangePendingLegCurSide;
            _voListMissLegOptions.TsiChangePendingLegOtherSide = this.tsiChangePendingLegOtherSide;
            _voListMissLegOptions.TsiShowPendingLegDialog = this.tsiShowPendingLegDialog;
            _voListMissLegOptions.TsiChangePendingLegLast = this.tsiChangePendingLegLast;
            _voListMissLegOptions.TsiChangePendingLegOptionsAbove = this.tsiChangePendingLegOptionsAbove;
            _voListMissLegOptions.TsiChangeAllPendingLegs = this.tsiChangeAllPendingLegs;
            _voListMissLegOptions.TsiChangeAllPendingLegsCurSide = this.tsiChangeAllPendingLegsCurSide;
            _voListMissLegOptions.TsiChangeAllPendingLegsOtherSide = this.tsiChangeAllPendingLegsOtherSide;
            _voListMissLegOptions.TsiChangeAllPendingLegsInc = this.tsiChangeAllPendingLegsInc;
            _voListMissLegOptions.TsiChangeAllPendingLegsDec = this.tsiChangeAllPendingLegsDec;
            _voListMissLegOptions.TsiChangeAllPendingLegsLast = this.tsiChangeAllPendingLegsLast;
        }

        /// <summary>
        /// Also runs whenever DataManager raises SortUpdated. The grid is re-sorted by creation
        /// time only when no sort is set or the current sort is already CreateTime; a sort the user
        /// chose on another column is kept.
        /// </summary>
        private void CheckUpdateSort()
        {
            if (_voList.SortProperty == null || _voList.SortProperty.Name == "CreateTime")
                dtgVo.Sort(dtgVo.Columns["colCreateTime"], ListSortDirection.Ascending);
        }

        /// <summary>
        /// Reads the hidden ids from the VirtualOrderFilter/InvisibleIds element of this form's
        /// preset as a semicolon-separated list, so "A;B" becomes two full ids that
        /// FullIdToVoIdList converts. A missing element or empty text leaves the filter unchanged.
        /// </summary>
        private void LoadHiddenVoIds()
        {
            var configElement = _configElement;
            if (configElement == null)
                return;

            var configDocument = configElement.OwnerDocument;
            var elemVirtualOrderFilter = Xml.GetOrCreateElement(configDocument, configElement, "VirtualOrderFilter");
            var elemInvisibleVoIds = Xml.GetElement(configDocument, elemVirtualOrderFilter, "InvisibleIds");
            if (elemInvisibleVoIds == null || string.IsNullOrEmpty(elemInvisibleVoIds.InnerText))
                return;

            // Ids are applied only when HideVoForEachTab is set; otherwise the preset is ignored
            // and an error is logged.
            if (Config.User.HideVoForEachTab)
            {
                var invisibleVoIds =
                    DataManager.FullIdToVoIdList(elemInvisibleVoIds.InnerText.Split(';'), true);
                foreach (var invVoId in invisibleVoIds)
                {
                    // First of all it's necessary to add the VO id in the hide filter.
                    var modified = _voFilter.AddInvisibleId(invVoId);
                    // HideVo runs only when AddInvisibleId reports a change, so an id that is
                    // already hidden is not processed twice.
                    if (modified)
                        HideVo(invVoId);
                }
            }
            else
            {
                Log.Error("HideVoForEachTab on Robot Order list, won't load preset.");
            }
        }
        
        #region Init
        private void FrmVirtualOrderList_Load(object sender, EventArgs e)
        {
            // The push and non-push filter boxes appear only when push orders exist.
            var isPush = DataManager.HasPushOrders;
            chkFilterPushOrders.Visible = isPush;
            chkFilterNonPushOrders.Visible = isPush;

            tsiShowVirtualOrderParams.Enabled = !Config.Application.DemoMode;

            // Each group-by menu item is disabled when the application configuration lists its
            // grouping as disabled. The executed-only item follows the Exec grouping.
            this.tsiGroupOrdersByExec.Enabled = !Config.Application.DisabledRealOrderGroupBys.Contains(RealOrderGroupBy.Exec);
            this.tsiGroupOrdersByExecPrices.Enabled = !Config.Application.DisabledRealOrderGroupBys.Contains(RealOrderGroupBy.ExecPrice);
            this.tsiOnlyExecutedItems.Enabled = !Config.Application.DisabledRealOrderGroupBys.Contains(RealOrderGroupBy.Exec);
            this.tsiGroupOrdersByCoef.Enabled = !Config.Application.DisabledRealOrderGroupBys.Contains(RealOrderGroupBy.CoefUpdate);

            _groupIdsA.Clear();

            // An older server protocol disables coefficient grouping even when the configuration
            // allows it.
            if (ClientManager.RobotClient.ProtocolVersion < Server.PROTOCOL_VERSION_USE_COEF_UPDATE)
                this.tsiGroupOrdersByCoef.Enabled = false;

            // The handler is called directly with null sender and arguments, so it must not depend
            // on either.
            tsiOnlyExecutedItems_Click(null, null);

            if (Config.User.DisableToolTipAndDragDrops)
            {
                dtgVo.ShowCellToolTips = false;
                dtgRo.AllowDrop = false;
                dtgRo.ShowCellToolTips = false;
            }

            // The default column layouts are loaded only when no saved state was restored. Each
            // element that is not found is skipped.
            if (!_stateLoaded && Config.User != null)
            {
                var configVoE = Config.User.ConfigSource.GetXmlElement("//Configuration/Interface/FrmVirtualOrderList_DefaultVirtualOrderColumns", true);
                if (configVoE != null)
                {
                    _dtgVirtualOrderColumnManager.LoadState(configVoE);
                }

                var configRoE = Config.User.ConfigSource.GetXmlElement("//Configuration/Interface/FrmVirtualOrderList_DefaultRealOrderColumns", true);
                if (configRoE != null)
                {
                    _dtgRealOrderColumnManager.LoadState(configRoE);
                }
            }

            // Under Mono Load comes again when the window's handle is made again (its tab shown again):
            // removed before they are added, the handlers stay single and FormClosed removes them all.
            DataManager.SortUpdated -= CheckUpdateSort;
            DataManager.UpToDateChanged -= OnUpToDateChanged;
            DataManager.RealOrders.ItemAddedOrUpdated -= OnRoAddedOrUpdated;
            DataManager.VirtualOrders.ItemAddedOrUpdated -= OnVoAddedOrUpdated;
            DataManager.SortUpdated += CheckUpdateSort;
            DataManager.UpToDateChanged += OnUpToDateChanged;
            DataManager.RealOrders.ItemAddedOrUpdated += OnRoAddedOrUpdated;
            DataManager.VirtualOrders.ItemAddedOrUpdated += OnVoAddedOrUpdated;
            // Called once with the current value so the form reflects the present state without
            // waiting for the next change event.
            OnUpToDateChanged(DataManager.UpToDate);
            UpdateRealOrderSync();
            HistoryEnabled = Config.User.OrderMassRequestEnabled;
            UpdateUiFromData();
            UpdateFilterCaption();


            IServer server = _context.Get<IServer>();
            EFFixReceiver efFixReceiver = server.MessageReceiver;
            // Same remove-then-add pattern as above, so the VirtualOrder message handler is
            // attached at most once on repeated loads.
            efFixReceiver.VirtualOrder -= OnVirtualOrder;
            efFixReceiver.VirtualOrder += OnVirtualOrder;

            // Replays every split order item already held by DataManager through the added/updated
            // handlers under the self-update lock. This lets the grid show orders that existed
            // before the subscriptions. Items without a VirtualOrder are skipped.
            using (_selfUpdate.CreateLock())
            {
                IList<IVirtualOrderItem> virtualOrders = DataManager.GetAllBaseSplitedVirtualOrderItems();
                foreach (var it in virtualOrders)
                {
                    var vo = it.VirtualOrder;
                    if (vo != null)
                    {
                        OnVirtualOrderLockedBefore(vo);
                        OnVoAddedOrUpdated_UI(it);
                    }
                }
            }
           
            InitControlNames();
            // The pending-leg menu options and the shortcut handler UpdateVoStatus reads (nothing else built them).
            BuildVoMissLegOptions();
            _shortcutHandler = new ShortcutHandler();
            _shortcutHandler.AddHandledForm(this);
           
            this._notifyProcessor = _context.Get<NotifyProcessor>();

            // AssignDtgVoDataSource uses _voSync, so the server connection is set up first
            // whenever the sync object has not been created.
            if (_voSync == null)
                UpdateServerConnection();

            AssignDtgVoDataSource();

            {
                var voStatusPainter = new BorderPainter(lblVoStatus);
                {
                    var groupPainter = new BorderPainter(pnlGroup);
                    voStatusPainter.Color = Color.LightGray;
                    groupPainter.Color = Color.LightSteelBlue;
                    lblGroupName.Text = "";
                    lblQtyGroupMember.Text = "";
                    // The Tag is set to false before UpdateLblVoStatusVisibility runs.
                    lblVoStatus.Tag = false;
                    UpdateLblVoStatusVisibility(null, null);

                    // The strategy filter is loaded only when the filter section of the
                    // collapsible panel is expanded.
                    if (!collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Collapsed)
                        this.LoadAddStrategyFilter();

                    collapsePanel.UpdateSizes();
                    // The range box starts checked only when start and end differ. Its handler is
                    // then called directly to apply that state.
                    this.chkFilterRange.Checked = this.dtpFilterStart.Value != this.dtpFilterEnd.Value;
                    chkFilterRange_CheckedChanged(null, null);

                    CheckReleaseFilterCollapseChangingLock();
                    this._updateSentOrdersTextSignal.Signal();

                    DataManager.VirtualOrderMapper.StrategyAdded += OnStrategyAdded;

                    InitCompleteInStrategy();

                    this.tsiCopyOrderParams.Visible = false;
                    this.tsiPasteOrderParams.Visible = false;
                } 
            }
        }

        /// <summary>
        /// Hooks the typed-text and focus events of the filter drop-downs, then refreshes their
        /// autocomplete lists and minimum sizes. An exception is logged and skips the remaining
        /// steps. cddlUserText receives only the two updates, not these handlers.
        /// </summary>
        public void InitTelerikControls()
        {
            try
            {
                AssignTelerikTextChangedEvent(cddlVoSymbol, cddlVoSymbol_TextChanged);
                AssignTelerikTextChangedEvent(cddlTraderId, cddlTraderId_TextChanged);
                AssignTelerikTextChangedEvent(cddlVoUnderlyingSymbol, cddlVoUnderlyingSymbol_TextChanged);
                AssignTelerikTextChangedEvent(cddlVoAccount, cddlVoAccount_TextChanged);
                AssignTelerikTextChangedEvent(cddlStrategies, cddlStrategies_TextChanged);
                AssignTelerikTextChangedEvent(cddlVoStatus, cddlVoStatus_TextChanged);

                cddlVoStatus.CheckedDropDownListElement.CheckAllItem.Text = Properties.Resources.SelectAllStatus;

                cddlVoSymbol.GotFocus += cddlVoSymbol_Click;
                cddlTraderId.GotFocus += cddlTraderId_Click;
                cddlVoUnderlyingSymbol.GotFocus += cddlVoUnderlyingSymbol_Click;
                cddlVoAccount.GotFocus += cddlVoAccount_Click;
                cddlStrategies.GotFocus += cddlStrategies_Click;
                cddlVoStatus.GotFocus += cddlVoStatus_Click;

                UpdateTelerikAutoCompleteControls();

                UpdatedTelerikDropDownControls();
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }

        /// <summary>
        /// The handler is attached to the autocomplete text box inside the drop-down element. A
        /// failure is logged here, so the other controls in InitTelerikControls are still wired.
        /// </summary>
        private void AssignTelerikTextChangedEvent(Telerik.WinControls.UI.RadCheckedDropDownList control, EventHandler eventHandler)
        {
            try
            {
                control.CheckedDropDownListElement.AutoCompleteEditableAreaElement.AutoCompleteTextBox.TextChanged += eventHandler;
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }

        private void UpdateTelerikAutoCompleteControls()
        {
            this.UpdateAutoCompleteChkDropList(this.cddlVoSymbol);
            this.UpdateAutoCompleteChkDropList(this.cddlTraderId);
            this.UpdateAutoCompleteChkDropList(this.cddlVoUnderlyingSymbol);
            this.UpdateAutoCompleteChkDropList(this.cddlVoAccount);
            this.UpdateAutoCompleteChkDropList(this.cddlStrategies);
            this.UpdateAutoCompleteChkDropList(this.cddlVoStatus);
            this.UpdateAutoCompleteChkDropList(this.cddlUserText);
        }

        private void UpdatedTelerikDropDownControls()
        {
            UpdateDropDownMinSize(this.cddlVoSymbol);
            UpdateDropDownMinSize(this.cddlTraderId);
            UpdateDropDownMinSize(this.cddlVoUnderlyingSymbol);
            UpdateDropDownMinSize(this.cddlVoAccount);
            UpdateDropDownMinSize(this.cddlStrategies);
            UpdateDropDownMinSize(this.cddlVoStatus);
            UpdateDropDownMinSize(this.cddlUserText);
        }

        /// <summary>
        /// Sets the localized texts first, then lets each button resize helper react to its new
        /// text.
        /// </summary>
        private void InitControlNames()
        {
            btnSelectAll.Text = Properties.Resources.SelectAllRefRobotOrder;
            btnSelectGroup.Text = Properties.Resources.SelectGroup;
            lblRobotHistory.Text = Properties.Resources.RobotHistory;
            colStopSendCoef.HeaderText = Properties.Resources.StopSend;
            colStopTriggerCoef.HeaderText = Properties.Resources.StopTrigger;
            colEndTime.HeaderText = Properties.Resources.EndTimeTitle;
            colStartTime.HeaderText = Properties.Resources.StartTimeTitle;
            colStartDate.HeaderText = Properties.Resources.StartDateTitle;
            colEndDate.HeaderText = Properties.Resources.EndDateTitle;
            tmiResume.Text = Properties.Resources.Resume;
            tmiSuspend.Text = Properties.Resources.Suspend;

            _btnCancelResize.OnTextUpdate(btnCancel);
            _btnReplaceResize.OnTextUpdate(btnReplaceVo);
            _btnSelectAllResize.OnTextUpdate(btnSelectAll);
            _btnHideResize.OnTextUpdate(btnHide);
            _btnPauseResumeResize.OnTextUpdate(btnPauseResume);
            _btnSelectGroupResize.OnTextUpdate(btnSelectGroup);
        }

        /// <summary>
        /// Adds each table layout resize helper that exists to _disposables; null ones are skipped.
        /// </summary>
        private void InitTlpManualResizes()
        {
            if (_tlpResize != null)
                _disposables.Add(_tlpResize);
            if (_tlpResizeReplace != null)
                _disposables.Add(_tlpResizeReplace);
            if (_tlpResizeCancel != null)
                _disposables.Add(_tlpResizeCancel);
            if (_tlpResizeHide != null)
                _disposables.Add(_tlpResizeHide);
            if (_tlpResizeSpeed != null)
                _disposables.Add(_tlpResizeSpeed);
        }

        /// <summary>
        /// On becoming visible, a grid button update is signalled and the refresh button is hidden.
        /// </summary>
        private void FrmVirtualOrderList_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                _dtgVoButtonUpdateSignal.Signal();
                if (btnRefreshVos.Visible)
                {
                    btnRefreshVos.Visible = false;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // needed to ensure keypress will not break controls change the context.
            // for example after alt+tabing from excel
            Focus();
        }
        #endregion

        /// <summary>
        /// Re-posts itself to the UI thread when called from another thread, then limits both date
        /// pickers to the history range available from the oldest time reported by the time source.
        /// </summary>
        private void OnAvailableHistoryDaysUpdated()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegVoid(OnAvailableHistoryDaysUpdated));
                return;
            }

            var timeSource = _context.Get<ITimeSource>();
            var now = timeSource.GetOldestDateTime();
            DateTime start;
            DateTime end;

            // HistoryBounds takes the end output before the start output.
            HistoryManager.HistoryBounds(now, out end, out start);

            // we need to include the current selection
            if (dtpFilterStart.Value < start)
                start = dtpFilterStart.Value;

            // Any error while changing the picker limits is logged and leaves the pickers as they
            // were from that point on.
            try
            {
                dtpFilterStart.MinDate = start;
                dtpFilterEnd.MinDate = start;

                dtpFilterStart.MaxDate = end;
                dtpFilterEnd.MaxDate = end;

                OnStartEndDateChanged(false);
            }
            catch (Exception e)
            {
                Log.Exception(Log.Level.Error, "Error initializing Date controls", e);
            }
        }

        /// <summary>
        /// Inserts a progress bar column at position 3, bound to the item's Progress property, with
        /// a fixed 60-pixel width that is not auto-sized.
        /// </summary>
        private void InitializeVirtualOrdersList()
        {
            dtgVo.AutoGenerateColumns = false;

            var progressCol = new ProgressBarColumn();
            progressCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            progressCol.Name = "colProgressBar";
            progressCol.HeaderText = Properties.Resources.Progress;
            progressCol.DataPropertyName = "Progress";
            progressCol.MinimumWidth = 60;
            progressCol.Width = 60;
            progressCol.FillWeight = 2;
            progressCol.SortMode = DataGridViewColumnSortMode.Automatic;
            progressCol.DefaultCellStyle.Font = new Font("Verdana", 10.0f);
            dtgVo.Columns.Insert(3, progressCol);
        }

        private void InitializeRealOrdersList()
        {
        }

        /// <summary>
        /// Commits any pending edit on the real order list's binding manager.
        /// </summary>
        private void UpdateDtgRealOrders()
        {
            if (Log.HasTrace)
                Log.Trace("FrmVirtualOrderList.UpdateDtgRealOrders()");

            BindingContext[_roList].EndCurrentEdit();
        }

        /// <summary>
        /// Exact, case-sensitive match: "True", "1" or an empty string throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private bool StringToBool(string value)
        {
            switch (value)
            {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Finds the first robot order row whose id matches the current real order row, selects it,
        /// and moves the current cell to it. If no row matches, a critical error is logged.
        /// </summary>
        private void btnSelectVo_Click(object sender, EventArgs e)
        {
            if (dtgRo.SelectedRows.Count == 0)
                return;

            // The button is enabled by any selection, but the order read is from CurrentRow.
            var roItem = (IRealOrderItem)dtgRo.CurrentRow.DataBoundItem;
            var voId = roItem.VirtualOrderId;

            dtgVo.ClearSelection();
            foreach (DataGridViewRow row in dtgVo.Rows)
            {
                var voItem = (IVirtualOrderItem) row.DataBoundItem;
                if (voItem.VirtualOrderIdValue == voId)
                {
                    row.Selected = true;
                    // Starts at the id column and walks right, wrapping to column 0, until a
                    // visible column is found. If the walk returns to the id column, every column
                    // is hidden and the id column itself is used.
                    var col = colVirtualOrderId.Index;
                    // tira o visible quando a gente troca a operacao padrao... 
                    while (!dtgVo.Columns[col].Visible)
                    {
                        col++;
                        if (col >= dtgVo.Columns.Count)
                            col = 0;

                        if (col == colVirtualOrderId.Index)
                            break;
                    }
                    var cell = dtgVo[col, row.Index];
                    if (!cell.Displayed) // usuario pode ter usado o scroll, nesse caso n mudar pra n perder a "scroll position" 
                    {
                        dtgVo.CurrentCell = cell;
                    }
                    return;
                }
            }

            Log.CriticalError("Linha correspondente à Ordem Alg. #{0} não encontrada ao clicar no botão de selecionar Ordem Alg. correspondente.", roItem.OrigVirtualOrderId);
        }

        /// <summary>
        /// Opens the order dialog with the default VWAP quick order template on the buy side. If no
        /// such default exists, nothing is shown.
        /// </summary>
        private void ShowFrmVwap()
        {
            var quickOrder = Config.User.QuickOrderPrefs;
            var result = quickOrder.FindCategoryDefault(UiStrategy.Vwap);
            if (result != null)
            {
                quickOrder = (VoQuickOrderNode) result;
                OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(quickOrder, OrderSide.Buy, _context,
                    this.GetTopLevelForm(),
                    SetSelectedRobotOrder_NonUI);
            }
        }

        /// <summary>
        /// Opens the dialog for the quick order with this id, or does nothing when no quick order
        /// has that id. Both dialogs pass SetSelectedRobotOrder_NonUI so the created order can be
        /// selected.
        /// </summary>
        private void ShowQuickOrder(int id)
        {
            var qo = Config.User.FindQuickOrder(id);
            if (qo != null)
            {
                OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(qo, OrderSide.Buy, _context, this.GetTopLevelForm(),
                    SetSelectedRobotOrder_NonUI);
            }
        }


        private void ShowBuyDialog()
        {
            ShowBuyOrSellDialog(OrderSide.Buy);
        }

        private void ShowSellDialog()
        {
            ShowBuyOrSellDialog(OrderSide.Sell);
        }
    }
}
