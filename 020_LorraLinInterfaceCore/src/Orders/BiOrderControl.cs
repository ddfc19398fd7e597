/*
 * Turns operator actions on BI orders into outgoing execution reports, and checks robot (virtual)
 * order quantities against their parent BI orders. Each action builds a report for each affected
 * order through the shared base helpers and sends it through the server from the registry. Cancel,
 * done-for-the-day and reject actions first ask for a reason in a single-line dialog and remember
 * recent reasons in the user config. Cancel-type actions also run a child-order check, which can
 * stop the action or defer it until child orders are cancelled. The constructor registers the
 * quantity check with the data manager's new-order and replace validator lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Broker;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Common;

namespace LorraLin.Interface.Core.Orders
{
    internal class BiOrderControl : OrderControlBase
    {
        public BiOrderControl( IRegistry context )
            : base( context )
        {
            // Both validators share one routine; the replace variant passes the previous order so
            // its quantity is not counted twice.
            DataManager.NewVoValidators.Add( ValidateNewVo );
            DataManager.VoReplaceValidators.Add( ValidateVoReplace );
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it queues the work with BeginInvoke on
        /// the main form and returns at once, before the window is shown.
        /// </summary>
        internal void ShowBiOrderDetails( UiBiOrder order, bool reuseExistingWindow, FormStartPosition startPos )
        {
            Form form = FrmMain.Instance;
            if (form.InvokeRequired)
            {
                Action<UiBiOrder, bool, FormStartPosition> func = ShowBiOrderDetails_UI;
                form.BeginInvoke( func, order, reuseExistingWindow, startPos );
                return;
            }
            ShowBiOrderDetails_UI( order, reuseExistingWindow, startPos );
        }

        /// <summary>
        /// Same as the three-argument form, with the window centred on screen.
        /// </summary>
        internal void ShowBiOrderDetails( UiBiOrder order, bool reuseExistingWindow )
        {
            ShowBiOrderDetails( order, reuseExistingWindow, FormStartPosition.CenterScreen );
        }

        /// <summary>
        /// Three-argument shortcut that always sends an order-update report type; the other actions
        /// in this class that pass no report type go through here.
        /// </summary>
        internal void SendExecReportTo(
            IEnumerable<IUiOrder> orders,
            ExtendedExecType execType,
            string text
            )
        {
            SendExecReportTo( orders, execType, ReportType.OrderUpdate, text );
        }

        /// <summary>
        /// Sends one accept-new report with no text, without any dialog or confirmation.
        /// </summary>
        internal void AcceptNew( IUiOrder order )
        {
            Log.Trace( "BiOrderControl.AcceptNew( OrderID={0} ): Order: {1}", order.OrderID, order );
            SendExecReportTo(
                new SingleEnumerable<IUiOrder>( order ),
                ExtendedExecType.BiAcceptNew,
                ReportType.OrderUpdate,
                null
                );
        }

        internal bool RejectNew( IUiOrder order )
        {
            return RejectNew( new SingleEnumerable<IUiOrder>( order ) );
        }

        /// <summary>
        /// Returns false without sending anything when the operator closes the reason dialog
        /// without OK. The one entered reason goes to every order in the list, and the
        /// recent-reason list is saved only after the reports are sent.
        /// </summary>
        internal bool RejectNew( IEnumerable<IUiOrder> orders )
        {
            FrmSingleLineEdit frm = new FrmSingleLineEdit();
            frm.Title = "Razão de Rejeição";
            frm.Caption = "Razão";
            frm.Description = "Digite a razão da rejeição no diálogo abaixo. Ela será enviada ao cliente que colocou esta ordem BI.";
            frm.RecentValues = Config.User.RecentBIRejectionReasons;
            frm.Image = Resources.reject_text;

            DialogResult r = frm.ShowDialog( FrmMain.Instance );
            if (r != DialogResult.OK)
            {
                return false;
            }

            Log.Trace( "BiOrderControl.RejectNew( OrderID={0} )",
                orders.PrintEnumerable( ", ", UiOrder.GetOrderID )
                );
            SendExecReportTo(
                orders,
                ExtendedExecType.BiRejectNew,
                ReportType.OrderUpdate,
                frm.Value
                );
            IList<string> updatedRecentValues = frm.UpdatedRecentValues;
            if (updatedRecentValues != null)
            {
                Config.User.RecentBIRejectionReasons = updatedRecentValues;
            }
            return true;
        }

        internal void AcceptReplace( IUiOrder order )
        {
            Log.Trace( "BiOrderControl.AcceptReplace( OrderID={0} ): Order: {1}", order.OrderID, order );
            SendExecReportTo(
                new SingleEnumerable<IUiOrder>( order ),
                ExtendedExecType.BiAcceptReplace,
                ReportType.OrderUpdate,
                null
                );
        }

        /// <summary>
        /// Sends without asking for a reason and always returns true; it is assigned as the form's
        /// reject-replace delegate, which expects a bool result.
        /// </summary>
        internal bool RejectReplace( IUiOrder order )
        {
            Log.Trace( "BiOrderControl.AcceptReplace( OrderID={0} ): Order: {1}", order.OrderID, order );
            SendExecReportTo(
                new SingleEnumerable<IUiOrder>( order ),
                ExtendedExecType.BiRejectReplace,
                null
                );

            return true;
        }

        /// <summary>
        /// Sends one report per order. Each report has its party list cleared and replaced by a
        /// single executing-trader party, so the report carries only the given party ID.
        /// </summary>
        internal void AssignUsers( IEnumerable<IUiOrder> orders, string partyId )
        {
            foreach (IUiOrder order in orders)
            {
                Log.Trace( "BiOrderControl.AssignUsers( OrderID={0}, {1} ): Order: {2}", order.OrderID, partyId, order );
                IFixOrder nos = BuildExecReport( order );
                LorraLin.InterfaceServer.Core.IOrder sOrder = (LorraLin.InterfaceServer.Core.IOrder)nos;
                sOrder.ExtExecType = LorraLin.InterfaceServer.Core.ExtendedExecType.BiAssignUsers;
                nos.Parties.Clear();
                IParty party = nos.Parties.NewItem();
                party.PartyID = partyId;
                party.PartyRole = PartyRole.ExecutingTrader;
                party.PartyIDSource = PartyIDSource.ClientID;
                nos.Parties.Add( party );

                IServer server = _context.Get<IServer>();
                server.Send( nos );
            }
        }

        /// <summary>
        /// Works on the selection in order: warn on an empty list, keep only non-group orders whose
        /// status is cancellable, ask for a reason, then run the child-order check. Backing out at
        /// any step sends nothing.
        /// </summary>
        internal void MakeDoneForTheDay( IList<IUiOrder> orders )
        {
            if (orders.Count == 0)
            {
                MessageBox.Show(
                    FrmMain.Instance,
                    "Por favor, selecione as ordens a serem marcadas como 'Finalizada por hoje'.",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }

            bool hasCancellableOrder = false;
            List<IUiOrder> cancellableOrders = new List<IUiOrder>();
            foreach (IUiOrder order in orders)
            {
                if (order.IsGroup)
                {
                    continue;
                }
                // Group rows are skipped above, so BrokerOrder is read only for single orders.
                if (OrderUtils.IsCancellable( order.BrokerOrder.OrdStatus ))
                {
                    hasCancellableOrder = true;
                    cancellableOrders.Add( order );
                }
            }

            if (!hasCancellableOrder)
            {
                MessageBox.Show(
                    FrmMain.Instance,
                    "Nenhuma das ordens selecionadas pode ser marcada como 'Finalizada por hoje'",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }

            string reason = null;

            FrmSingleLineEdit frm = new FrmSingleLineEdit();
            frm.Title = Print.PluralFormat(
                "Razão para marcar {0} {PLURAL:0:ordem:ordens} como 'Finalizada por hoje'",
                cancellableOrders.Count
                );
            frm.Caption = "Razão";
            frm.Description = Print.PluralFormat(
                "Digite a razão para marcar {0} {PLURAL:0:ordem:ordens} como 'Finalizada por hoje' no diálogo abaixo. Ela será enviada ao cliente que colocou esta ordem BI.",
                cancellableOrders.Count
                );
            frm.RecentValues = Config.User.RecentBIDoneForTheDayReasons;
            frm.Image = Resources.reject_text;

            DialogResult r = frm.ShowDialog( FrmMain.Instance );
            if (r != DialogResult.OK)
            {
                return;
            }
            reason = frm.Value;

            BiOrderCancelCheck cancelCheck = new BiOrderCancelCheck( _context );
            // The child check gets the whole selection, not only the cancellable orders.
            cancelCheck.CheckChildOrders( orders );

            bool shouldProceed = cancelCheck.CheckShowChildCancelDialog();
            if (!shouldProceed)
            {
                return;
            }

            // Unlike the cancel flow, recent reasons are kept only after the child-order dialog
            // lets the action go ahead.
            IList<string> updatedRecentValues = frm.UpdatedRecentValues;
            if (updatedRecentValues != null)
            {
                Config.User.RecentBIDoneForTheDayReasons = updatedRecentValues;
            }

            BiOrderControl ctrl = _context.Get<BiOrderControl>();
            ctrl.SendExecReportTo(
                cancellableOrders,
                ExtendedExecType.BiDoneForTheDay,
                reason
                );
        }

        /// <summary>
        /// Links an execution to a BI order by sending a report for the BI order that carries the
        /// execution's ID.
        /// </summary>
        internal void AssignExecution( IUiOrder exec, IUiOrder biOrder )
        {
            Log.Trace( "BiOrderControl.AssignExecution( OrderID={0}, ExecID={1} )", biOrder.OrderID, exec.ExecID );
            IFixOrder nos = BuildExecReport( biOrder );
            LorraLin.InterfaceServer.Core.IOrder sOrder = (LorraLin.InterfaceServer.Core.IOrder)nos;
            sOrder.ExtExecType = LorraLin.InterfaceServer.Core.ExtendedExecType.BiAssignExecution;
            string execId = exec.ExecID;
            // BuildExecReport leaves out IDs that start with "s ", so the prefix is removed here
            // and the rest is set; for example "s 123" is sent as "123".
            if (execId.StartsWith( "s " ))
            {
                execId = execId.Substring( "s ".Length );
            }
            nos.ExecID = execId;

            IServer server = _context.Get<IServer>();
            server.Send( nos );
        }

        /// <summary>
        /// Sends the accept-cancel report only if the child-order check allows it. Otherwise
        /// nothing is sent.
        /// </summary>
        internal void AcceptCancel( IUiOrder order )
        {
            ICollection<IUiOrder> orders = NewSingleCollection( order );
            BiOrderCancelCheck cancelCheck = new BiOrderCancelCheck( _context );
            cancelCheck.CheckChildOrders( orders );

            bool shouldProceed = cancelCheck.CheckShowChildCancelDialog();
            if (shouldProceed)
            {
                SendExecReportTo(
                    orders,
                    ExtendedExecType.BiAcceptCancel,
                    null
                    );
            }
        }

        internal bool RejectCancel( IUiOrder order )
        {
            SendExecReportTo(
                new SingleEnumerable<IUiOrder>( order ),
                ExtendedExecType.BiRejectCancel,
                ReportType.OrderUpdate,
                null
                );

            return true;
        }

        /// <summary>
        /// Keeps an order only if it is not a group, its status is cancellable, and it is either
        /// not a real order item or is a manual one. Orders that are not BI are logged but not
        /// dropped by that test alone.
        /// </summary>
        internal void AskCancel( IList<IUiOrder> orders )
        {
            bool hasCancellableOrder = false;
            List<IUiOrder> cancellableOrders = new List<IUiOrder>();
            foreach (IUiOrder order in orders)
            {
                if (order.Category != UiOrderCategory.Bi)
                {
                    Log.Warning( "Order is not a BI order: {0}", order );
                }
                if (order.IsGroup)
                {
                    continue;
                }
                if (!OrderUtils.IsCancellable( order.BrokerOrder.OrdStatus ))
                {
                    continue;
                }
                IRealOrderItem realOrder = order as IRealOrderItem;
                // only autocancel manual orders
                if (realOrder != null && 
                    !realOrder.Manual)
                {
                    continue;
                }
                hasCancellableOrder = true;
                cancellableOrders.Add( order );
            }

            BiOrderCancelCheck cancelCheck = new BiOrderCancelCheck( _context );
            // The child check runs on the whole selection, before the dialog, even when nothing in
            // it can be cancelled.
            cancelCheck.CheckChildOrders( orders );

            if (!hasCancellableOrder)
            {
                MessageBox.Show(
                    FrmMain.Instance,
                    "Nenhuma das ordens selecionadas pode ser cancelada",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }

            string reason = null;

            string numOrders;
            // For example, 1 order gives "1 ordem" and 3 orders give "3 ordens" in the dialog
            // title.
            if (cancellableOrders.Count == 1)
            {
                numOrders = "1 ordem";
            }
            else
            {
                numOrders = cancellableOrders.Count + " ordens";
            }
            FrmSingleLineEdit frm = new FrmSingleLineEdit();
            frm.Title = "Razão do Cancelamento de " + numOrders;
            frm.Caption = "Razão";
            frm.Description = "Digite a razão do cancelamento no diálogo abaixo. Ela será enviada ao cliente que colocou esta ordem BI.";
            frm.RecentValues = Config.User.RecentBICancelReasons;
            frm.Image = Resources.reject_text;

            DialogResult r = frm.ShowDialog( FrmMain.Instance );
            if (r != DialogResult.OK)
            {
                return;
            }
            IList<string> updatedRecentValues = frm.UpdatedRecentValues;
            if (updatedRecentValues != null)
            {
                Config.User.RecentBICancelReasons = updatedRecentValues;
            }
            reason = frm.Value;

            // When child cancels are still pending, the cancel is not sent now. The orders and the
            // reason are packed into an object array for CancelCallback, which sends the cancel
            // once the child orders are cancelled.
            bool shouldCancel = cancelCheck.CheckShowChildCancelDialog();
            if (shouldCancel)
            {
                if (cancelCheck.HasPendingCancels)
                {
                    IFeedbackChannel logger = _context.Get<IFeedbackChannel>();
                    logger.ForceLogMessage( Log.Level.Info, String.Format(
                        Resources.BiOrderWillBeCancelledAfterChildOrders,
                        cancellableOrders.Select( o => "#" + o.OrderID ).PrintEnumerable( "; " )
                        ) );
                    cancelCheck.AddAfterChildOrdersCancelledCallback( CancelCallback, new object[] { cancellableOrders, reason } );
                }
                else
                {
                    Cancel( cancellableOrders, reason );
                }
            }
        }

        /// <summary>
        /// Logs the requested order IDs to the feedback channel, then sends an unsolicited-cancel
        /// report for each order with the given text.
        /// </summary>
        public void Cancel( IList<IUiOrder> orders, string text )
        {
            IFeedbackChannel logger = _context.Get<IFeedbackChannel>();
            logger.ForceLogMessage( Log.Level.Info, String.Format(
                Resources.RequestingUnsolicitedCancelOfBiOrders,
                orders.Select( o => o.OrderID).PrintEnumerable( "; " )
                ) );

            SendExecReportTo(
                orders,
                ExtendedExecType.BiRequestUnsolicitedCancel,
                text
                );
        }

        /// <summary>
        /// The slot order must match the array built in AskCancel: slot 0 holds the order list and
        /// slot 1 holds the reason.
        /// </summary>
        private void CancelCallback( object obj )
        {
            object[] objs = (object[]) obj;
            IList<IUiOrder> orders = (IList<IUiOrder>) objs[0];
            Cancel( orders, (string)objs[1] );
        }

        /// <summary>
        /// Runs on the UI thread. Broker orders that are not BI are logged and ignored.
        /// </summary>
        private void ShowBiOrderDetails_UI( UiBiOrder order, bool reuseExistingWindow, FormStartPosition startPos )
        {
            LorraLin.InterfaceServer.Core.IOrder broker = (LorraLin.InterfaceServer.Core.IOrder)order.BrokerOrder;
            if (!broker.IsBI)
            {
                Log.Error( "Impossível mostrar detalhes de ordem que não é BI" );
                return;
            }

            // With reuse on, an active BI window gets the order added to it and no new window is
            // opened.
            if (reuseExistingWindow)
            {
                FrmBiOrder frmOld = FrmBiOrder.GetActivedForm();
                if (frmOld != null)
                {
                    frmOld.AddNextBiOrder( order );
                    return;
                }
            }

            // Accept actions are subscribed as events. Reject actions are assigned as delegates
            // because they return whether the operator went through with them.
            FrmBiOrder frmBi = new FrmBiOrder(_context);
            frmBi.AcceptNew += AcceptNew;
            frmBi.AcceptReplace += AcceptReplace;
            frmBi.AcceptCancel += AcceptCancel;
            frmBi.RejectNew = RejectNew;
            frmBi.RejectReplace = RejectReplace;
            frmBi.RejectCancel = RejectCancel;
            frmBi.BiOrder = order;
            // TopMost is set on and then off so the new window comes to the front without staying
            // above other windows.
            frmBi.TopMost = true;
            WindowManager.Show( frmBi, startPos );
            frmBi.Activate();
            frmBi.TopMost = false;
        }

        private string ValidateNewVo( IxnoZa.Structures.VirtualOrder vo, IWin32Window owner )
        {
            return ValidateNewOrReplaceVo( vo, null );
        }

        private string ValidateVoReplace( IxnoZa.Structures.VirtualOrder vo, IxnoZa.Structures.VirtualOrder prevVo )
        {
            return ValidateNewOrReplaceVo( vo, prevVo );
        }

        /// <summary>
        /// Returns null when there is nothing to flag. Otherwise it returns a confirmation text
        /// listing each leg whose quantity would exceed its parent BI order. Orders not handled as
        /// BI automated are not checked.
        /// </summary>
        private string ValidateNewOrReplaceVo( IxnoZa.Structures.VirtualOrder vo, IxnoZa.Structures.VirtualOrder prevVo )
        {
            if (vo.OrigHandlInst != IxnoZa.Structures.HandlInst.BI_Automated)
            {
                return null;
            }
            bool hasExcess = false;
            StringBuilder sb = new StringBuilder();
            if (vo.VirtualOrderID != 0)
            {
                sb.AppendFormat( "Confirma a alteração da ordem de Robô #{0}?" + Environment.NewLine, vo.VirtualOrderID );
            }
            else
            {
                sb.AppendFormat( "Confirma a criação desta nova ordem de Robô?" + Environment.NewLine );
            }
            for (int i = 0; i < vo.OrderIDs.Count; i++)
            {
                if (vo.OrderQtys.Count < i)
                {
                    break;
                }
				/* Limitar ordem restante para algoritmos POV */
                long orderQty;
                // POV strategies use the single OrderQty of the virtual order for every leg. Other
                // strategies use the quantity of each leg and skip legs with no quantity or a zero
                // quantity.
                if(vo.TargetStrategy == IxnoZa.Structures.StrategyAlgorithm.Pov || vo.TargetStrategy == IxnoZa.Structures.StrategyAlgorithm.POV_Engine)
                {
                    if (vo.OrderQty == 0) 
                        continue; 
                } else {
                    if (vo.OrderQtys.Count <= i || vo.OrderQtys[i] == 0) 
                        continue; 
                }
                string orderId = vo.OrderIDs[i];
                IUiOrder parentOrder = DirOrdDataManager.ParentOrderSync.Get( DirOrdDataManager.GetLongOrderId( orderId ) );
                // If the parent order cannot be found, or is not a BI order, the whole check
                // returns null at once, even when earlier legs already recorded an excess.
                if (parentOrder == null)
                {
                    return null;
                }
                UiBiOrder biOrder = parentOrder as UiBiOrder;
                if (biOrder == null)
                {
                    return null;
                }
                string symbol;
                if (vo.Symbols.Count > i)
                {
                    symbol = vo.Symbols[i];
                }
                else
                {
                    symbol = biOrder.Symbol;
                }
                UiBiOrder.BiOrderQtys qtys = biOrder.GetBiOrderQtys();
                double robotTotalQty = qtys.RobotTotalQtyLocal;
                // Used quantity is child orders plus manual executions plus this BI order's
                // quantity held by robot orders on this machine.
                double totalQty = qtys.ChildTotalQty + qtys.ManualExecTotalQty + qtys.RobotTotalQtyLocal;
				 /* Limitar ordem restante para algoritmos POV */
                switch (vo.TargetStrategy)
                {
                    case IxnoZa.Structures.StrategyAlgorithm.Pov:
                    case IxnoZa.Structures.StrategyAlgorithm.POV_Engine:
                        orderQty = vo.OrderQty;
                        break;
                    default:
                        orderQty = vo.OrderQtys[i];
                        break;
                }
                // On replace, the previous leg's quantity is taken out of the totals so it is not
                // counted twice. Example: BI order 1000, child 300, manual 100, robot 200, new leg
                // 500. On a new order, 600 + 500 = 1100 > 1000 flags an excess. On a replace whose
                // previous leg was 200, the total is 400 and 900 passes.
                if (prevVo != null)
                {
                    VirtualOrderItem prevOrderQty = DataManager.GetBaseVirtualOrderItemFor( prevVo.VirtualOrderID, i );
                    if (prevOrderQty != null && prevOrderQty.OrderQtyValue > 0)
                    {
                        totalQty -= prevOrderQty.OrderQtyValue;
                        robotTotalQty -= prevOrderQty.OrderQtyValue;
                    }
                }
                if (totalQty + orderQty > biOrder.OrderQty.GetValueOrDefault())
                {
                    hasExcess = true;
                    sb.AppendFormat( " - Quantidade {0:N0} de {1} supera total da ordem BI: {2:N0}", orderQty, symbol, biOrder.OrderQty );
                    SeparatorStringBuilder auxSb = new SeparatorStringBuilder("; ");
                    // Only parts larger than 0.00001 are listed, so rounding noise does not add
                    // empty detail.
                    if (Math.Abs( robotTotalQty ) > 0.00001)
                    {
                        auxSb.AppendFormat( "Qtd. em outras Ordens de Robô: {0:N0}", robotTotalQty );
                    }
                    if (qtys.ChildTotalQty > 0.00001)
                    {
                        auxSb.AppendFormat( "Qtd. em ordens enviadas (sem Robô): {0:N0}", qtys.ChildTotalQty );
                    }
                    if (qtys.ManualExecTotalQty > 0.00001)
                    {
                        auxSb.AppendFormat( "Qtd. em ordens manuais BI: {0:N0}", qtys.ManualExecTotalQty );
                    }
                    if (auxSb.Length != 0)
                    {
                        sb.AppendFormat( " ({0})", auxSb );
                    }
                    sb.Append( "." );
                    sb.AppendLine();
                }
            }
            if (hasExcess)
            {
                return sb.ToString();
            }
            return null;
        }

        private ICollection<IUiOrder> NewSingleCollection( IUiOrder order )
        {
            List<IUiOrder> orders = new List<IUiOrder>( 1 );
            orders.Add( order );
            return orders;
        }
    }
}
