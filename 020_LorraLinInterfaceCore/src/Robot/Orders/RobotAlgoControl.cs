/*
 * Turns user requests on robot orders (resume, suspend, cancel, replace, hide, view sent orders)
 * into confirmation dialogs, order forms and server messages. The constructor binds six
 * StaticAction objects to the On* handlers, which cast userData to VirtualOrderItem and forward to
 * the public methods. Cancel, Resume and Suspend each build a VirtualExecReport carrying the
 * target status and pass it to SendMessage, which first deals with manual open orders when
 * suspending, then marks displayed items as pending and sends one message per id through the
 * IServer taken from the registry. Replace opens a full order form for one id or a multi-edit form
 * for several, and Hide hides orders either in the calling list window or through DataManager.
 */
using System;
using System.Collections.Generic;
using EFMsgs;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.ClientServer;
using LorraLin.Common.Interfaces;
using IxnoZa.Structures;
using System.Windows.Forms;
using LorraLin.Common;
using System.Linq;
using System.Diagnostics;
using LorraLin.Common.Containers;
using LorraLin.Interface.Core.Robot.Orders;

namespace LorraLin.Interface.Core.Robot.Orders
{
    /// <summary>
    /// Handles offer (common to all interface, not only FrmVirtualOrderList) request from user
    /// </summary>
    class RobotAlgoControl
    {

        #region Fields

        /// <summary>
        /// Registry that supplies IServer and RobotSentOrderControl in SendMessage; it is also
        /// handed to the order forms built for replace.
        /// </summary>
        private IRegistry _context;
        /// <summary>
        /// Each action pairs a menu label, whose ampersand marks the access key, with the handler
        /// called as (sender, userData); the properties below expose these same instances to the UI
        /// that binds them.
        /// </summary>
        private StaticAction _resumeAction;
        private StaticAction _suspendAction;
        private StaticAction _cancelAction;
        private StaticAction _replaceAction;
        private StaticAction _hideAction;
        private StaticAction _viewSentOrdersAction;

        #endregion

        #region Constructors

        /// <summary>
        /// The actions are created once here, so every caller that reads the properties gets the
        /// same objects.
        /// </summary>
        public RobotAlgoControl(IRegistry context)
        {
            _context = context;

            _resumeAction = new StaticAction("&Ativar", OnResume);
            _suspendAction = new StaticAction("&Inativar", OnSuspend);
            _cancelAction = new StaticAction("&Cancelar", OnCancel);
            _replaceAction = new StaticAction("&Alterar...", OnReplace);
            _hideAction = new StaticAction("&Esconder", OnHide);
            _viewSentOrdersAction = new StaticAction("&Vis. ordens", OnViewSentOrders);
        }
        #endregion

        #region Properties

        public StaticAction ResumeAction { get { return _resumeAction; } }
        public StaticAction SuspendAction { get { return _suspendAction; } }
        public StaticAction CancelAction { get { return _cancelAction; } }
        public StaticAction ReplaceAction { get { return  _replaceAction; } }
        public StaticAction HideAction { get { return _hideAction; } }
        public StaticAction ViewSentOrdersAction { get { return _viewSentOrdersAction; } }
        #endregion

        #region Methods

        /// <summary>
        /// Splits the ids into cancellable ones and ones already Cancelled or Expired, counts
        /// manual open orders, builds warning text, asks for a cancellation reason and then sends
        /// the cancel only for the cancellable ids. An empty collection returns before any logging
        /// or dialog.
        /// </summary>
        public void AskCancel(ICollection<long> voIds)
        {
            if(voIds.Count == 0)
            {
                return;
            }

            Log.Trace("User has requested to cancel the selected VirtualOrders - Waiting for confirmation");

            var sentOrders = new List<long>(voIds.Count);
            var sentOrdersWithManualOrders = 0;
            var manualOrdersOnSentOrders = 0;
            var nonCancelableQty = new Dictionary<VirtualOrderStatus, int>();

            VirtualExecReport server = null;
            VirtualOrderItem lastSelectedVo = null;

            foreach(var id in voIds)
            {
                lastSelectedVo = (VirtualOrderItem)DataManager.GetBaseVirtualOrderItemFor(id, 0);
                // A null item yields status Zero, which falls to the default branch, so an id
                // whose item cannot be found is still added to sentOrders and will be sent.
                var status = (VirtualOrderStatus)(lastSelectedVo?.StatusValue ?? VirtualOrderStatus.Zero);
                // Both server and lastSelectedVo are overwritten on each pass, so after the loop
                // they refer to the last id's item, or are null if that lookup failed; the auction
                // note and the stored reason below depend only on that item.
                server = lastSelectedVo?.VirtualExecReport;
                switch(status)
                {
                    case VirtualOrderStatus.Cancelled:
                    case VirtualOrderStatus.Expired:
                        // nonCancelableQty is keyed by status; its values are summed below to give
                        // the number of skipped ids, and its keys name the statuses in the
                        // warning.
                        nonCancelableQty.Increment(status);
                        break;
                    default:
                        sentOrders.Add(id);
                        break;
                }

                // Manual open orders are counted for every item that was found, whatever its
                // status, including Cancelled or Expired ones.
                if (lastSelectedVo != null)
                {
                    var cfmOrders = lastSelectedVo.ManualOpenOrders;
                    if (cfmOrders.Count != 0)
                    {
                        manualOrdersOnSentOrders += cfmOrders.Count;
                        sentOrdersWithManualOrders++;
                    }
                }
            }

            var cancelKOMsg = "";
            // Example: three ids, two Cancelled and one Expired, give a sum of 3 over 2 statuses
            // and an empty sentOrders, so only the warning box is shown and the method returns
            // without the reason dialog.
            if (nonCancelableQty.Count != 0)
            {
                var nonCancelableSum = nonCancelableQty.Values.Sum();
                cancelKOMsg = Print.PluralFormat(Properties.Resources.OrdersInStateCantBeCancelled, nonCancelableSum, nonCancelableQty.Keys.Select(s => Utils.GetVoStatusName(s)).PrintEnumerable(", ", " " + Properties.Resources.Or + " "), nonCancelableQty.Count) + Environment.NewLine + Environment.NewLine;
                if (sentOrders.Count == 0)
                {
                    MessageBox.Show(FrmMain.Instance, cancelKOMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            var cancelConfirmMsg = String.Empty;
            // Only the last looped item's report and symbol are checked, so with a mixed selection
            // the auction note reflects that single order.
            if (server != null && server.StockStatus == SISecurityStatus.OnAuction)
            {
                cancelConfirmMsg += Environment.NewLine + Environment.NewLine + String.Format(Properties.Resources.OrdersInAuctionWillNotBeCanceled, lastSelectedVo.Symbol);
            }

            // Example: two robot orders holding 3 and 1 manual orders give 4 manual orders on 2
            // robot orders, so the "(on 2 robot orders)" suffix is added; a single robot order
            // gets no suffix.
            if (manualOrdersOnSentOrders != 0)
            {
                cancelConfirmMsg += Environment.NewLine + Environment.NewLine + Print.PluralFormat(Properties.Resources.X0OpenManualOrdersWillBeCancelledConsiderSuspending, manualOrdersOnSentOrders);
                if (sentOrdersWithManualOrders > 1)
                {
                    cancelConfirmMsg += " (" + String.Format(Properties.Resources.OnX0RobotOrders, sentOrdersWithManualOrders) + ")";
                }
            }


            // A lost connection does not stop the flow; it only adds text to the dialog, and
            // Cancel still runs if the user confirms.
            if (ClientManager.RobotClient.CurrentStatus != ConnectionStatus.Connected)
            {
                cancelConfirmMsg +=
                    Environment.NewLine + Environment.NewLine + Properties.Resources.DisconnectedFromServerOperationFailed;
                var lastMessage = ClientManager.RobotClient.LastMessage;
                if (!String.IsNullOrEmpty(lastMessage))
                {
                    cancelConfirmMsg +=
                        Environment.NewLine + Environment.NewLine + lastMessage;
                }
            }

            // The reason dialog's description starts with the count of cancellable orders,
            // followed by the warnings collected above.
            var frm = new FrmSingleLineEdit();

            frm.Title = Properties.Resources.CancellationReason;
            frm.Caption = Properties.Resources.Reason;
            frm.Description = Print.PluralFormat(Properties.Resources.EnterReasonForCancellationOfXOrders, sentOrders.Count) + cancelConfirmMsg;
            frm.RecentValues = Config.User.RecentOrderCancelReasons;
            frm.Image = global::LorraLin.Interface.Core.Properties.Resources.reject_text;

            // Only DialogResult.Cancel aborts; any other result goes on to send the cancel.
            var result = frm.ShowDialog(FrmMain.Instance);
            Log.Info("User has requested to cancel the selected VirtualOrders - Confirmation requested. Response: {0}  Question dialog shown: '{1}'", result, cancelConfirmMsg);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            var updatedRecentValues = frm.UpdatedRecentValues;
            // The recent-reasons list in user config is replaced only when the dialog reports an
            // updated list.
            if (updatedRecentValues != null)
            {
                Config.User.RecentOrderCancelReasons = updatedRecentValues;
            }

            var reason = frm.Value;
            // The reason is written onto the existing report of the last looped item when one
            // exists; Cancel below builds its own new report.
            if (server != null)
            {
                server.ErrorDescription = reason;
            }

            // The filtered sentOrders list is passed here, not the full voIds collection.
            Cancel(sentOrders);
        }

        /// <summary>
        /// Reduces the items to distinct ids through GetVoIds and then follows the same
        /// confirmation flow.
        /// </summary>
        public void AskCancel(IEnumerable<VirtualOrderItem> orders)
        {
            AskCancel(GetVoIds(orders));
        }

        /// <summary>
        /// Sends the cancel without any prompt; AskCancel is the path that collects a reason and
        /// warnings first.
        /// </summary>
        public void Cancel(ICollection<long> voIds)
        {
            VirtualExecReport ve = new VirtualExecReport();
            ve.Status = VirtualOrderStatus.Cancelled;
            SendMessage(ve, voIds);
        }

        public void Cancel(IEnumerable<VirtualOrderItem> orders)
        {
            Cancel(GetVoIds(orders));
        }

        /// <summary>
        /// Status Open maps to no pending status in SendMessage, so displayed items keep their
        /// status until the server answers.
        /// </summary>
        public void Resume(IEnumerable<VirtualOrderItem> orders)
        {
            VirtualExecReport ve = new VirtualExecReport();
            ve.Status = VirtualOrderStatus.Open;
            SendMessage(ve, orders);
        }

        /// <summary>
        /// Status Suspended makes SendMessage check manual open orders first and possibly ask to
        /// cancel them.
        /// </summary>
        public void Suspend(IEnumerable<VirtualOrderItem> orders)
        {
            VirtualExecReport ve = new VirtualExecReport();
            ve.Status = VirtualOrderStatus.Suspended;
            SendMessage(ve, orders);
        }

        /// <summary>
        /// Opens the edit form for one robot order with the quantity of leg legIndex preset to qty;
        /// legIndex must be a valid index into OrderQtys.
        /// </summary>
        internal void ReplaceAndComplete(long id, long qty, int legIndex)
        {
            Log.Trace("FrmOrder[0] - RobotAlgoControl - ReplaceAndComplete  - Generating form for id: {0}", id);
            var robotVo = DataManager.GetVirtualOrder(id);
            if (robotVo == null)
            {
                Log.Error("No RobotOrder found for #{0}", id);
                return;
            }

            // Orders with the Cancellation strategy cannot be edited, so a warning is shown and no
            // form is built.
            if (robotVo.TargetStrategy == StrategyAlgorithm.Cancellation)
            {
                FrmMain.Instance.ShowMsgBox(String.Format(Properties.Resources.NotAllowedToEditX, Utils.GetStrategyName(robotVo.TargetStrategy)), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The form works on a new VirtualOrder built from the stored one, and the leg quantity
            // is set on that new object.
            robotVo = new IxnoZa.Structures.VirtualOrder(robotVo);
            UiStrategy? uiStrat = Utils.GetUiStrategy(robotVo);
            var frmOrder =  OrderFormBuilder.BuildFrmOrder(robotVo, _context, OrderFormBuilder.Options.InterfaceOrder | OrderFormBuilder.Options.UpdateFormData);

            // A negative qty shows a warning and sets the leg to 0; for example, qty -5 leaves
            // OrderQtys[legIndex] at 0, while qty 300 sets it to 300.
            if (qty < 0)
            {
                FrmMain.Instance.ShowMsgBox(Properties.Resources.ExecQtyGreatherThanOrigQty, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                robotVo.OrderQtys[legIndex] = 0;
            }
            else
            {
                robotVo.OrderQtys[legIndex] = qty;
            }

            var frmOrderName = frmOrder.DebugName;
            frmOrder.LoadVirtualOrder(robotVo, uiStrat.Value);
            Log.Info("FrmOrder[0] - RobotAlgoControl - ReplaceAndComplete  - Form generation finished.", frmOrderName);
            // If the form is already closing after loading, nothing is shown or registered.
            if (!frmOrder.IsClosing)
            {
                // The top-level decorator form wraps the order form; the order form is shown and
                // resized before the decorator is shown, so the decorator's client size can be
                // copied from the final order-form size.
                var decorator = frmOrder.GetTopLevelForm();

                frmOrder.StartPosition = FormStartPosition.CenterScreen;
                decorator.StartPosition = FormStartPosition.CenterScreen;

                if (frmOrder.ActiveOrderForm != null)
                {
                    frmOrder.ActiveOrderForm.LoadInterfaceInvisibleControls();
                    frmOrder.ActiveOrderForm.Visible = true;
                }
                frmOrder.Show();
                frmOrder.ForceUpdateSize();
                decorator.Show(FrmMain.Instance);
                decorator.ClientSize = frmOrder.Size;
                WindowManager.AddNewFloattingWindow(decorator);
            }
            Log.Info("FrmOrder[0] - RobotAlgoControl - ReplaceAndComplete - Form shown.", frmOrderName);
        }

        /// <summary>
        /// Opens a full order form with modifyCallback for a single id, or a VoMultiEdit form for
        /// several ids. When the user setting limits multi-edit, more than 100 ids (for example
        /// 101) shows an error and stops.
        /// </summary>
        internal void Replace(ICollection<long> ids, Deleg<IRobotOrder> modifyCallback)
        {
            
            IxnoZa.Structures.VirtualOrder robotVo= null;
            VoMultiEdit frmMultiEdit = null;

            if (Config.User.LimitNumberOfOrdersInMultiEdit && ids.Count > 100)
            {
                FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Error, Properties.Resources.YouMustSelectAtMostXOrdersToResendOrder, ids.Count);
                return;
            }

            Log.Trace("FrmOrder - RobotOrder REPLACE - Generating form for ids: {0}", ids.PrintEnumerable(","));

            // singleSelected also decides below whether the forms are shown here, because the
            // multi-edit path leaves showing to VoMultiEdit.
            var singleSelected = ids.Count == 1;
            UiStrategy? uiStrat;
            FrmOrder frmOrder;
            string frmOrderName;
            if (singleSelected)
            {
                uiStrat = UiStrategy.None;
                var id = ids.Single();
                robotVo = DataManager.GetVirtualOrder(id);
                if (robotVo == null)
                {
                    Log.Error("No RobotOrder found for #{0}", id);
                    return;
                }
                if (robotVo.TargetStrategy == StrategyAlgorithm.Cancellation)
                {
                    MessageBox.Show(FrmMain.Instance, String.Format(Properties.Resources.NotAllowedToEditX, Utils.GetStrategyName(robotVo.TargetStrategy)), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                robotVo = new IxnoZa.Structures.VirtualOrder(robotVo);
                uiStrat = Utils.GetUiStrategy(robotVo);
                frmOrder = OrderFormBuilder.BuildFrmOrder(robotVo, _context, OrderFormBuilder.Options.InterfaceOrder | OrderFormBuilder.Options.UpdateFormData);
                // modifyCallback is used only on this single-selection path; the multi-edit path
                // does not receive it.
                frmOrder.OrderReplaceConfirmed = modifyCallback;
                frmOrderName = frmOrder.DebugName;
                frmOrder.LoadVirtualOrder(robotVo, uiStrat.Value);
                Log.Info("FrmOrder[0] - RobotOrder REPLACE - Form generation finished.", frmOrderName);
            }
            else
            {
                var sw = Stopwatch.StartNew();
                frmMultiEdit = new VoMultiEdit(_context);

                // A null form from EditVos ends the replace without any message.
                frmOrder = frmMultiEdit.EditVos(ids, true);
                if (frmOrder == null)
                {
                    return;
                }

                frmOrderName = frmOrder.DebugName;
                // Log level rises from Trace to Info when the elapsed Stopwatch ticks exceed
                // 50,000,000; ElapsedTicks is counted in units of Stopwatch.Frequency.
                Log.Write(sw.ElapsedTicks > 50*1000*1000 ? Log.Level.Info : Log.Level.Trace, "FrmOrder[0] - RobotOrder REPLACE - MultiEdit generation for {1} orders replace took {2} ", frmOrderName, ids.Count, Print.PrintTime(sw));
            }

            if (!frmOrder.IsClosing)
            {
                var decorator = frmOrder.GetTopLevelForm();
                frmOrder.StartPosition = FormStartPosition.CenterScreen;
                decorator.StartPosition = FormStartPosition.CenterScreen;

                if (frmOrder.ActiveOrderForm != null)
                {
                    frmOrder.ActiveOrderForm.LoadInterfaceInvisibleControls();
                    frmOrder.ActiveOrderForm.Visible = true;
                }
                // In multi-edit mode neither Show call runs here; the forms are only sized and
                // registered as a floating window.
                if (singleSelected)
                {
                    frmOrder.Show();
                }
                frmOrder.ForceUpdateSize();

                if (singleSelected)
                {
                    decorator.Show(FrmMain.Instance);
                }
                decorator.ClientSize = frmOrder.Size;
                WindowManager.AddNewFloattingWindow(decorator);
            }

            Log.Info("FrmOrder[0] - RobotOrder REPLACE - Form shown.", frmOrderName);

            // When the shared stopwatch is set, the message loop is pumped once inside a timing
            // guard, so the time taken to render the shown form is recorded.
            if (Utils.Stopwatch != null)
            {
                using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "Application.DoEvents()"))
                {
                    Application.DoEvents();
                }
                Log.Info("FrmOrder[0] - RobotOrder REPLACE - Form shown after DoEvents().", frmOrderName);
            }

        }

        /// <summary>
        /// Wrappers that pass no replace callback.
        /// </summary>
        internal void Replace(IEnumerable<VirtualOrderItem> orders)
        {
            Replace(GetVoIds(orders), null);
        }

        internal void Replace(long voId)
        {
            var voIds = new List<long>(1);
            voIds.Add(voId);
            Replace(voIds, null);
        }

        /// <summary>
        /// Hides orders whose status is final or pending-final and confirms with the user; an order
        /// with CumQty equal to OrderQty counts as Done whatever its status, so an Open order with
        /// 100 of 100 filled is hideable.
        /// </summary>
        internal void Hide(object sender, ICollection<IRobotOrder> orders)
        {
            var allOrders = new DictionarySet<IRobotOrder>();
            var nonHideableOrders = new DictionarySet<IRobotOrder>();
            var nonHideableOrderKinds = new HashSet<VirtualOrderStatus>();
            foreach(var order in orders)
            {
                var voId = order.VirtualOrderId;
                VirtualOrderStatus status = order.Status;

                if (order.CumQty == order.OrderQty)
                {
                    status = VirtualOrderStatus.Done;
                }

                switch (status)
                {
                    case VirtualOrderStatus.Transmitted:
                    case VirtualOrderStatus.Expired:
                    case VirtualOrderStatus.Cancelled:
                    case VirtualOrderStatus.Done:
                    case VirtualOrderStatus.Rejected:
                    case VirtualOrderStatus.CancelPending:
                    case VirtualOrderStatus.RejectedByRemote:
                        allOrders.Set(order);
                        break;
                    default:
                        nonHideableOrders.Set(order);
                        // The status kind is recorded from order.Status; only orders that were not
                        // promoted to Done reach this branch, so the recorded kind matches the
                        // status that was tested.
                        nonHideableOrderKinds.Add(order.Status);
                        break;
                }
            }

            // With at least one hideable order the user must answer Yes, and the message states
            // how many selected orders will stay visible.
            if (allOrders.Count != 0)
            {
                var hiddenMsg = String.Format(Properties.Resources.HideXSelectedItems, allOrders.Count);
                if (nonHideableOrders.Count != 0)
                {
                    if (nonHideableOrders.Count == 1)
                    {
                        hiddenMsg += "\n" + Properties.Resources.AnotherItemIsInactiveAndCantBeHidden;
                    }
                    else
                    {
                        hiddenMsg += "\n" + String.Format(Properties.Resources.AnotherXItemsAreInactiveAndCantBeHidden, nonHideableOrders.Count);
                    }
                }

                if (Config.User.HideVoForEachTab)
                {
                    hiddenMsg += Environment.NewLine + Environment.NewLine + Properties.Resources.OrdersWillBeHiddenForEachTab;
                }
                else
                {
                    hiddenMsg += Environment.NewLine + Environment.NewLine + Properties.Resources.OrdersWillBeHiddenOnAllTabs;
                }

                hiddenMsg += Environment.NewLine + Environment.NewLine + String.Format(Properties.Resources.ToChangeBehaviourPleaseVerifyX, FrmConfigStrategies.HideVoForEachTabPath);
                
                var result = FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.YesNo, MessageBoxIcon.Question, hiddenMsg, Properties.Resources.Hide);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }
            else
            {
                // With nothing hideable a warning lists the blocking statuses, and execution goes
                // on with an empty allOrders set.
                string ordersNotHiddenDescription;
                if(nonHideableOrders.Count == 1)
                {
                    ordersNotHiddenDescription = String.Format(System.Environment.NewLine + Properties.Resources.SelectedItemIsXAndCantBeHidden, nonHideableOrderKinds.PrintEnumerable( ", ", Utils.GetVoStatusName).ToLower(), nonHideableOrders.First().ShortDesc);
                }
                else
                {
                    ordersNotHiddenDescription = String.Format(System.Environment.NewLine + Properties.Resources.SelectedItemsAreXAndCantBeHidden, nonHideableOrders.Count, nonHideableOrderKinds.PrintEnumerable(", ", Utils.GetVoStatusName).ToLower() + "s");
                }
                MessageBox.Show(FrmMain.Instance, ordersNotHiddenDescription, Properties.Resources.Hide, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            var hideForEachTab = Config.User.HideVoForEachTab;
            Log.Trace("Robot Order - Hidding {0} orders, hideForEachTab={1}", allOrders.Count, hideForEachTab);

            // Per-tab hiding applies only when the sender is a FrmVirtualOrderList; the ids are
            // added to that window's filter and removed from its view, and the method returns
            // before the global hide. Any other sender falls through to
            // DataManager.AddHiddenOrder.
            if (hideForEachTab)
            {
                var listForm = sender as FrmVirtualOrderList;
                if (listForm != null)
                {
                    foreach (var alg in allOrders)
                    {
                        listForm.VoFilter.HiddenIds.Add(alg.VirtualOrderId);
                        listForm.HideVo(alg.VirtualOrderId);
                    }
                    return;
                }
            }
            DataManager.AddHiddenOrder(allOrders);
        }

        /// <summary>
        /// Walks the open windows in order; each hidden FrmVirtualOrderList it meets is made
        /// visible and refreshed even if it holds none of the orders. The first window whose
        /// selection finds a row shows its real orders and is activated; if none does, a warning is
        /// shown.
        /// </summary>
        internal void ViewSentOrders(IEnumerable<IRobotOrder> orders)
        {
            foreach (var frm in WindowManager.Windows)
            {
                var frmVolist = frm as FrmVirtualOrderList;
                if (frmVolist != null)
                {
                    if (!frmVolist.Visible)
                    {
                        frmVolist.Visible = true;
                        frmVolist.UpdateServerConnection();
                    }
                    var rowFound = frmVolist.SetSelectedRobotOrders(orders);
                    if (rowFound)
                    {
                        frmVolist.RealOrdersVisible = true;
                        WindowManager.ActivateWindow(frm);
                        return;
                    }
                }
            }

            MessageBox.Show(FrmMain.Instance, Properties.Resources.NoRobotOrderWindowShowsOrder, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// For a suspend, first gathers each order's manual open orders. Strategies in the first
        /// switch group keep their manual orders and only trigger an informational box, while the
        /// rest are offered for cancellation, and answering No sends nothing at all. Each id then
        /// gets a local pending status where one applies and a server message.
        /// </summary>
        public void SendMessage(VirtualExecReport ve, ICollection<long> voIds)
        {
            var cancelList = new List<IRealOrderItem>();
            var suspendListWithSentRobotOrds = new List<IRealOrderItem>();
            if (ve.Status == VirtualOrderStatus.Suspended)
            {
                foreach (var id in voIds)
                {
                    if (ve.Status == VirtualOrderStatus.Suspended)
                    {
                        try
                        {
                            // Any exception while reading one id's items is logged and that id's
                            // manual orders are skipped; the loop moves on to the next id.
                            var items = ((IEnumerable<VirtualOrderItem>)DataManager.GetBaseVirtualOrderItemsFor(id));
                            foreach(var vo in items)
                            {

                                var voAlg = vo.StrategyValue ?? StrategyAlgorithm.Zero;
                                bool suspendWarning;
                                switch (voAlg)
                                {
                                    case StrategyAlgorithm.CapitalMarketIntermediary:
                                    case StrategyAlgorithm.AutomaticExecution:
                                    case StrategyAlgorithm.LP:
                                    case StrategyAlgorithm.MTwap:
                                    case StrategyAlgorithm.PredatoryLiquidityPull:
                                        suspendWarning = false;
                                        break;
                                    default:
                                        suspendWarning = true;
                                        break;
                                }

                                var cfmOrders = vo.ManualOpenOrders;
                                if (cfmOrders != null)
                                {
                                    if (cfmOrders.Count != 0)
                                    {
                                        if (suspendWarning)
                                        {
                                            cancelList.AddRange(cfmOrders.Cast<IRealOrderItem>());
                                        }
                                        else
                                        {
                                            suspendListWithSentRobotOrds.AddRange(cfmOrders.Cast<IRealOrderItem>());
                                        }
                                    }
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            Log.Exception("Erro enumerando ordens manuais", e);
                        }
                    }
                }

                if (cancelList.Count != 0)
                {
                    var sentOrdConfirmationMsg = Print.PluralFormat(Properties.Resources.ThereAreXOpenManualOrders, cancelList.Count);
                    var result = MessageBox.Show(FrmMain.Instance, sentOrdConfirmationMsg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    Log.Info(Properties.Resources.UserAnsweredX0ToQuestionX1, result, sentOrdConfirmationMsg);

                    if (result == DialogResult.No)
                    {
                        // do not send any order, even for robot orders not listed on confirmation
                        // ex.: for nonCancelable orders
                        return;
                    }
                    // The manual orders are cancelled through RobotSentOrderControl from the
                    // registry before any robot message is sent.
                    if (result == DialogResult.Yes)
                    {
                        var sentOrderControl = _context.Get<RobotSentOrderControl>();
                        sentOrderControl.Cancel(cancelList);
                    }
                }
                // This box is informational only and does not stop the messages below.
                if (suspendListWithSentRobotOrds.Count != 0)
                {
                    var msg = Print.PluralFormat(Properties.Resources.SuspendingThisStrategyRobotOrdWontCancelManualOrders, suspendListWithSentRobotOrds.Count);
                    Log.Info(msg);
                    MessageBox.Show(FrmMain.Instance, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            foreach (var id in voIds)
            {
                bool sendRobotMsg = true;
                var robotVo = DataManager.GetVirtualOrder(id);
                if (robotVo == null)
                {
                    Log.Error("Could not find #{0} when sending {1} msg", id, ve.Status);
                    continue;
                }

                // sendRobotMsg only controls the local pending-status update; the server message
                // at the end of the loop is sent either way. Example: suspending a SingleShot
                // order sends the message but leaves its displayed status unchanged.
                if (robotVo.TargetStrategy == StrategyAlgorithm.SingleShot && ve.Status != VirtualOrderStatus.Cancelled)
                {
                    sendRobotMsg = false;
                }

                if (sendRobotMsg)
                {

                    // Suspended maps to SuspendPending and Cancelled to CancelPending; any other
                    // status, such as Open, leaves Zero and changes nothing locally.
                    var respectiveVoStatus = VirtualOrderStatus.Zero;
                    switch (ve.Status)
                    {
                        case VirtualOrderStatus.Suspended:
                            respectiveVoStatus = VirtualOrderStatus.SuspendPending;
                            break;
                        case VirtualOrderStatus.Cancelled:
                            respectiveVoStatus = VirtualOrderStatus.CancelPending;
                            break;
                    }
                    if (respectiveVoStatus != VirtualOrderStatus.Zero)
                    {
                        var vos = DataManager.GetDisplayedVirtualOrderItemsFor(id);
                        foreach (var vo in vos)
                        {
                            // Items already at the target status or Transmitted are left alone;
                            // the rest save their previous status before taking the pending one
                            // and are pushed back into DataManager.VirtualOrders.
                            if (vo.StatusValue != ve.Status && vo.StatusValue != VirtualOrderStatus.Transmitted)
                            {
                                vo.SavePastStatus();
                                vo.StatusValue = respectiveVoStatus;
                                DataManager.VirtualOrders.AddOrUpdate(vo);
                            }
                        }
                    }
                }
                // The single report instance receives this order's OrigVirtualOrderID and RobotID
                // just before each send.
                ve.VirtualOrderID = robotVo.OrigVirtualOrderID;
                ve.RobotID = robotVo.RobotID;
                _context.Get<IServer>().Send(new EFVirtualExecReportMsg(ve));
            }
        }

        private void SendMessage(VirtualExecReport ve, IEnumerable<VirtualOrderItem> vos)
        {
            SendMessage(ve, GetVoIds(vos));
        }

        /// <summary>
        /// Collects the item ids into a DictionarySet, so an id that appears more than once is sent
        /// only once.
        /// </summary>
        private ICollection<long> GetVoIds(IEnumerable<VirtualOrderItem> voItems)
        {
            var ids = new DictionarySet<long>();
            foreach (var vo in voItems)
            {
                var id = vo.VirtualOrderIdValue.Value;
                ids.Set(id);
            }

            return ids;
        }

        #endregion

        #region Methods for handling events from other components, including Robot Window

        /// <summary>
        /// userData must be a non-generic IEnumerable of VirtualOrderItem; Cast is lazy, so a wrong
        /// element type throws InvalidCastException only once the items are enumerated.
        /// </summary>
        private void OnResume(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            Resume(newItems);
        }

        private void OnSuspend(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            Suspend(newItems);
        }

        /// <summary>
        /// Cancel goes through AskCancel for confirmation and a reason, whereas resume and suspend
        /// send directly.
        /// </summary>
        private void OnCancel(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            AskCancel(newItems);
        }

        private void OnReplace(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            Replace(newItems);
        }

        private void OnHide(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            // Hide works on each item's RobotOrder; ToList is needed because Hide takes an
            // ICollection, and the sender is passed on for the per-tab check.
            Hide(sender, newItems.Select(i=>i.RobotOrder).ToList());
        }

        private void OnViewSentOrders(object sender, object userData)
        {
            var newItems = ((System.Collections.IEnumerable)userData).Cast<VirtualOrderItem>();
            // Only the RobotOrder of each item is passed, and the window search above uses those
            // orders to pick the row.
            ViewSentOrders(newItems.Select(i => i.RobotOrder));
        }

        #endregion

    }
}
