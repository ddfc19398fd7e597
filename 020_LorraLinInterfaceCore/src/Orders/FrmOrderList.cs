/*
 * Hosts a window with three stacked grids (parent orders, child orders and executions), each a
 * nested FrmOrderTypeList placed in a CollapsePanel at indices 0, 1 and 2. It also drives the
 * shared bottom button bar and the filters and requests that tie the grids together. Focus or
 * selection in a grid sets SelectedGrid, which picks the form that owns the button bar and whose
 * selected rows the commands act on. A parent selection change narrows the child and execution
 * filters and asks DirOrdDataManager for the matching child orders and executions. Commands either
 * call controllers fetched from the IRegistry context or build execution reports and send them
 * through IServer, and robot menu clicks turn selected rows into a prefilled algorithm ticket or a
 * multi-edit grid. A BI executor panel, refreshed by a one-second timer, and the strategy value
 * bar are placed by UpdateControlPositions, and deferred button and layout updates go through two
 * UiSignal instances.
 */
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using IxnoZa.Structures;
using EFMsgs;
using IQ = LorraLin.Interface.Core.Properties.Resources;
using Cs = LorraLin.InterfaceServer.Core;
using Fx = LorraLin.Fix;
using Side = LorraLin.Fix.Side;
using OrdStatus = LorraLin.Fix.OrdStatus;
using TimeInForce = LorraLin.Fix.TimeInForce;
using FieldTag = LorraLin.Fix.FieldTag;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.App.Action;
using LorraLin.Broker;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
	public class FrmOrderList : FrmBase, IForm
	{
        /// <summary>
        /// Base text of chkShowOnlyChild. UpdateChildVisibleIds appends the sorted ids of the
        /// selected parents in parentheses, so selecting parents "12" and "7" gives this text
        /// followed by " (7, 12)". With no selected parent the text is left bare.
        /// </summary>
        const string SHOW_ONLY_CHILD = "Mostrar apenas para as ordens pai selecionadas";

        /// <summary>
        /// The three nested grid forms are created once in the constructor and kept for the life of
        /// this window. PrepareToClose and FormClosed clear their columns so the same instances can
        /// be set up again later.
        /// </summary>
        FrmOrderTypeList _parentOrders, _childOrders, _executions;
        /// <summary>
        /// Row indices of the last two distinct cells clicked in the parent grid, oldest first.
        /// dtgParentOrders_CellClick keeps the list at two entries at most, and UpdateHedgeSymbol
        /// and TrackSelectedOrderPairs use it to tell which of two selected orders was clicked
        /// first.
        /// </summary>
        List<int> _clickedRowIndices = new List<int>();
        /// <summary>
        /// Symbol pairs appended by TrackSelectedOrderPairs whenever exactly two orders are
        /// selected and both match the tracked clicks. Entries are only ever added, with no check
        /// for duplicates.
        /// </summary>
        List<Tuple<string, string>> _selectedRowPairs = new List<Tuple<string, string>>();
        /// <summary>
        /// Deferred UI work: the first signal runs UpdateBottomBarButtons and the second runs
        /// UpdateControlPositions. Handlers call Signal on them instead of calling the methods
        /// directly, leaving it to UiSignal to run the callback on this form.
        /// </summary>
        UiSignal _updateBottomBarButtonsSignal, _updateControlPositionsSignal;
        ActionListControlFactory _actionListControlFactory;
#pragma warning disable 0414
        IRegistry _context;
        /// <summary>
        /// Guard shared by two paths. UpdateExecutionSelectors sets it while it checks radio
        /// buttons, so their handlers leave _selectedSelector unchanged. OnDateFilterChanged sets
        /// it to ignore the EnabledItemsChanged events that its own SetEnabledItems calls can
        /// raise.
        /// </summary>
        bool _selfUpdate=false;
        /// <summary>
        /// _selectedGrid is the grid that commands act on, and it stays None until a grid is
        /// entered or focused. _selectedSelector remembers the last execution radio button the user
        /// chose (All, ParentOrders or Orders), so UpdateExecutionSelectors can restore it when
        /// chkShowOnlyChild is checked again.
        /// </summary>
        Grids _selectedGrid = Grids.None, _selectedSelector = Grids.All;
        /// <summary>
        /// Menu offset stored by ShowRobotOrderMenu and exposed through XCoordinate and
        /// YCoordinate.
        /// </summary>
        int _x, _y;
        /// <summary>
        /// Main and hedge orders of a two-order robot ticket. UpdateHedgeSymbol sets them,
        /// OnInvertSymbol swaps them, and PlaceSingleRobotOrder and ConfigureVo read them when a
        /// hedge is chosen.
        /// </summary>
        IUiOrder _mainSymbol;
        IUiOrder _hedgeSymbol;


        /// <summary>
        /// None means no grid is selected, and SelectedOrderForm then returns null. All is only
        /// used as a value of _selectedSelector, standing for the all-executions radio button.
        /// </summary>
        internal enum Grids { None, All, ParentOrders, Orders, Executions };

        /// <summary>
        /// Builds the three nested grid forms and wires their focus and selection events to
        /// SelectedGrid and to the filter updates. It then places the forms in the collapse panel
        /// and applies any logon response already received, so a window opened after logon gets the
        /// same section title as one opened before it.
        /// </summary>
        public FrmOrderList(IRegistry context)
        {
            InitializeComponent();

            _context = context;

            _parentOrders = new FrmOrderTypeList_Parent(_context);
            _childOrders = new FrmOrderTypeList_Child(_context);
            _executions = new FrmOrderTypeList_Exec(_context);

            _executions.CreateControl();

            _parentOrders.DataName = "ordem pai";
            _childOrders.DataName = "ordem";
            _executions.DataName = "execução";

            // Enter and, below, GotFocus on each grid both set SelectedGrid. SelectionChanged
            // drives the filters and requests, and CellClick on the parent grid feeds the click
            // tracking used for hedge pairs.
            _parentOrders.Resize += new EventHandler(dtgParentOrders_Resize);
            _parentOrders.DataGrid.Enter += new EventHandler(dtgParentOrders_Enter);
            _childOrders.DataGrid.Enter += new EventHandler(dtgChildOrders_Enter);
            _executions.DataGrid.Enter += new EventHandler(dtgExecutions_Enter);
            // Mono raises no Enter for the grids of these nested forms: a grid that takes the focus is selected as well.
            _parentOrders.DataGrid.GotFocus += new EventHandler(dtgParentOrders_Enter);
            _childOrders.DataGrid.GotFocus += new EventHandler(dtgChildOrders_Enter);
            _executions.DataGrid.GotFocus += new EventHandler(dtgExecutions_Enter);
            _parentOrders.DataGrid.SelectionChanged += new EventHandler(dtgParentOrders_SelectionChanged);
            _childOrders.DataGrid.SelectionChanged += new EventHandler(dtgChildOrders_SelectionChanged);
            _executions.DataGrid.SelectionChanged += new EventHandler(dtgExecutions_SelectionChanged);
            _parentOrders.DataGrid.CellClick += new DataGridViewCellEventHandler(dtgParentOrders_CellClick);

            // FrmParent links each nested form back to this window. The executions and child forms
            // go into their own panels, while the parent form is handed to the collapse panel
            // directly below.
            _parentOrders.FrmParent = this;
            _childOrders.FrmParent = this;
            _executions.FrmParent = this;
            pnlExecList.Controls.Add(_executions);
            pnlChild.Controls.Add(_childOrders);
            
            // Item order matters, because the rest of this class reaches the sections by index: 0
            // for parent orders, 1 for child orders (pnlChild) and 2 for executions (pnlExec).
            collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(_parentOrders, "Grupos de Ordens...", false));
            collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(pnlChild, "Ordens", false));
            collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(pnlExec, "Execuções", true));

            // Run once by hand for item 0 before subscribing, so the checkbox visibility and the
            // child grid height match the parent section's initial collapsed state.
            OnCollapseChanged(collapsePanel, 0, collapsePanel.GetItem(0));

            collapsePanel.CollapseChanged += OnCollapseChanged;

            _parentOrders.Show();
            _childOrders.Show();
            _executions.Show();

            collapsePanel.Refresh();
            _formBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;

            _parentOrders.HasTotalRow = true;

            // Updates the parent section's title whenever a logon response arrives.
            // FrmOrderList_FormClosed removes this handler again.
            ClientManager.RobotClient.LogonResponse_UI += OnLogonResponse;

            _updateBottomBarButtonsSignal = new UiSignal(this);
            _updateBottomBarButtonsSignal.Callback += UpdateBottomBarButtons;

            _updateControlPositionsSignal = new UiSignal(this);
            _updateControlPositionsSignal.Callback += UpdateControlPositions;

            // The strategy value bar takes its messages from the robot client's EfFix receiver.
            svr.MessageReceiver = ClientManager.RobotClient.EfFixClient.Receiver;

            // A logon that completed before this window existed raises no event here, so the
            // stored response is applied now.
            var logonResponse = ClientManager.RobotClient.LogonResp;
            if (logonResponse != null)
            {
                OnLogonResponse(this, logonResponse);
            }

            DefaultContextMenu = false;
        }

        /// <summary>
        /// Setting the property marks exactly one nested form as Selected, or none for None and
        /// All. It then schedules a refresh of the bottom bar, which always follows the selected
        /// form.
        /// </summary>
        Grids SelectedGrid
        {
            get { return _selectedGrid; }
            set
            {
                _selectedGrid = value;
                _parentOrders.Selected = value == Grids.ParentOrders;
                _childOrders.Selected = value == Grids.Orders;
                _executions.Selected = value == Grids.Executions;
                ScheduleUpdateBottomBarButtons();
            }
        }

		#region Public interface

        /// <summary>
        /// Retrieves the StrategyValueRequest control
        /// </summary>
        internal StrategyValueRequest Svr => this.svr;

		/// <summary>
		/// The nested form that commands act on. It is null for None and All, so callers that read
		/// its DataGrid need a grid to have been selected first.
		/// </summary>
		internal FrmOrderTypeList SelectedOrderForm
		{
			get
			{
				switch (_selectedGrid)
				{
					case Grids.ParentOrders: return _parentOrders;
					case Grids.Orders: return _childOrders;
					case Grids.Executions: return _executions;
					default: return null;
				}
			}
		}

		internal FrmOrderTypeList ParentOrders => _parentOrders;
		internal ListDataSync2<long, IUiOrder> ParentOrdersSync => _parentOrders.DataSync;

		/// <summary>
		/// Expansion state of collapse item 0. The setter also refreshes that item's appearance and
		/// the panel sizes, so the change shows at once.
		/// </summary>
		internal bool ParentOrdersExpanded
		{
			get { return !collapsePanel.GetItem(0).Collapsed; }
			set
			{
				collapsePanel.GetItem(0).Collapsed = !value;
				collapsePanel.UpdateItemAppearance(0);
                collapsePanel.UpdateSizes();
            }
		}

		public int XCoordinate
		{
			get { return _x; }
			set { _x = value; }
		}
		public int YCoordinate
		{
			get { return _y; }
			set { _y = value; }
		}

		/// <summary>
		/// True if either the parent or the child grid shows all dates. Setting it applies the
		/// value to both of those grids, never to executions.
		/// </summary>
		public bool ShowAllDates
		{
			get { return _parentOrders.ShowAllDates || _childOrders.ShowAllDates; }
			set { _parentOrders.ShowAllDates = value;
				  _childOrders.ShowAllDates = value; }
		}

		/// <summary>
		/// Parent sync data followed by child sync data. Both syncs are cast to
		/// ChildDataSyncBase&lt;IUiOrder&gt;, so a sync of another type throws
		/// InvalidCastException.
		/// </summary>
		IEnumerable<IUiOrder> ParentAndChildOrders
		{
			get
			{
				return ((ChildDataSyncBase<IUiOrder>)DirOrdDataManager.ParentOrderSync).Data.Concat(((ChildDataSyncBase<IUiOrder>)DirOrdDataManager.ChildOrderSync).Data);
			}
		}

		bool ParentOrdersVisible { get { return !collapsePanel.GetItem(0).Collapsed; } }
		bool ChildOrdersVisible { get { return !collapsePanel.GetItem(1).Collapsed; } }
		bool ExecVisible { get { return !collapsePanel.GetItem(2).Collapsed; } }


        /// <summary>
        /// Each part writes its own child element under elem, named CollapsePanel, ParentOrders,
        /// ChildOrders, Executions and ShowOnlyChild. LoadState reads the same names back.
        /// </summary>
        public override void SaveState(XmlDocument doc, XmlElement elem)
		{
			collapsePanel.SaveState(Xml.GetOrCreateElement(elem, "CollapsePanel"));
			_parentOrders.SaveState(Xml.GetOrCreateElement(elem, "ParentOrders"));
			_childOrders.SaveState(Xml.GetOrCreateElement(elem, "ChildOrders"));
			_executions.SaveState(Xml.GetOrCreateElement(elem, "Executions"));
			Xml.GetOrCreateElement(elem, "ShowOnlyChild").InnerText = chkShowOnlyChild.Checked.ToString();

			base.SaveState(doc, elem);
		}

		/// <summary>
		/// Restores the parts in the same order as SaveState. The checkbox is shown only when the
		/// parent section is collapsed, and a missing ShowOnlyChild element counts as checked.
		/// </summary>
		public override void LoadState(XmlDocument doc, XmlElement elem)
		{
			collapsePanel.LoadState(Xml.GetElement(doc, elem, "CollapsePanel"));
			_parentOrders.LoadState(Xml.GetElement(elem, "ParentOrders"));
			_childOrders.LoadState(Xml.GetElement(elem, "ChildOrders"));
			_executions.LoadState(Xml.GetElement(elem, "Executions"));
			var collapsePanelItem = collapsePanel.GetItem(0);
			chkShowOnlyChild.Visible = collapsePanelItem.Collapsed;
			chkShowOnlyChild.Checked = Xml.GetElementBool(elem, "ShowOnlyChild", true);

			base.LoadState(doc, elem);
		}

		/// <summary>
		/// Snapshot of the rows selected in the current grid, in SelectedRows order. With no grid
		/// selected (None or All) the child order grid is read. Each DataBoundItem must be an
		/// IUiOrder, or the cast throws.
		/// </summary>
		internal IList<IUiOrder> SelectedOrders
		{
			get
			{
				List<IUiOrder> orders = new List<IUiOrder>();
				DataGridViewSelectedRowCollection selectedRows = null;
				switch (_selectedGrid)
				{
					case Grids.ParentOrders: selectedRows = _parentOrders.DataGrid.SelectedRows; break;
					case Grids.Executions: selectedRows = _executions.DataGrid.SelectedRows; break;
					case Grids.Orders:
					default: selectedRows = _childOrders.DataGrid.SelectedRows; break;
				}

				foreach (DataGridViewRow row in selectedRows)
				{
					orders.Add((IUiOrder)row.DataBoundItem);
				}

				return orders;
			}
		}

        /// <summary>
        /// Opens a new order ticket on the given side, prefilled with a parent order taken from a
        /// single selected row. The stopwatch calls time the ticket's construction and its display.
        /// </summary>
        public void ShowNewOrderDialog(Side side)
        {
            MultilevelStopwatch frmOrderSubTicket = null;
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrderList.ShowNewOrderDialog"))
            {

                MultilevelStopwatch.Start(frmOrderSubTicket, "new FrmOrder");
                FrmOrder frm = new FrmOrder(_context, frmOrderSubTicket);
                MultilevelStopwatch.End(frmOrderSubTicket);

                frm.Side = side;

                // A parent is chosen only when exactly one row is selected; with zero or several
                // rows the ticket opens without one.
                if (SelectedOrders.Count == 1)
                {
                    IUiOrder selected = SelectedOrders.First();
                    switch (selected.Category)
                    {
                        // A BI row becomes the parent itself, and the ticket's parent list is
                        // restricted to it. An algo row does the same, but only when it is a
                        // VirtualOrderItem.
                        case UiOrderCategory.Bi:
                            frm.RestrictParentOrderListToParentOrder = true;
                            frm.ParentOrder = selected;
                            break;
                        case UiOrderCategory.AlgoOrder:
                            VirtualOrderItem vItem = selected as VirtualOrderItem;
                            if (vItem == null)
                                break;
                            frm.RestrictParentOrderListToParentOrder = true;
                            frm.ParentOrder = vItem;
                            break;
                        // A child row looks up its own parent through ParentOrderID. If the row is
                        // also a RealOrderItem, that choice is overridden below from the virtual
                        // order it belongs to.
                        case UiOrderCategory.ChildOrder:
                            UiOrder order = selected as UiOrder;
                            if (order != null)
                            {
                                IUiOrder parent = DirOrdDataManager.GetParentOrder(order.ParentOrderID);

                                if (parent != null)
                                    frm.ParentOrder = parent;
                            }
                            RealOrderItem rItem = selected as RealOrderItem;
                            if (rItem != null)
                            {
                                VirtualOrderItem voi = DataManager.GetBaseVirtualOrderItemFor(rItem.VirtualOrderId);
                                // While the virtual order still has quantity left to confirm (for
                                // example 300 confirmed of 500), the virtual order itself becomes
                                // the parent. Once confirmed quantity reaches the order quantity,
                                // the virtual order's own parent is used instead, if one is found.
                                if (voi.ConfAccumQtyValue.GetValueOrDefault() < voi.OrderQtyValue)
                                {
                                    frm.ParentOrder = voi;
                                }
                                else
                                {
                                    var parent = DirOrdDataManager.GetParentOrder(voi.ParentOrderID);
                                    if (parent != null)
                                        frm.ParentOrder = parent;
                                }
                            }
                            break;
                    }
                }

                // NewOrder runs first. Only after it does a single selected parent-grid row set
                // ParentOrder, so in that case the grid row wins over anything chosen above.
                frm.NewOrder();

                switch (SelectedOrderForm)
                {
                    case FrmOrderTypeList elem when elem == _parentOrders:
                        DataGridView dataGrid = elem.DataGrid;
                        if (dataGrid.SelectedRows.Count == 1)
                        {
                            UiOrder parent = (UiOrder)dataGrid.SelectedRows[0].DataBoundItem;
                            frm.ParentOrder = parent;
                        }
                        break;
                }

                MultilevelStopwatch.Start(frmOrderSubTicket, "FrmOrder.Show");
                frm.Show(this);
                MultilevelStopwatch.End(frmOrderSubTicket);
            }
        }

        /// <summary>
        /// Quick variant used by the recent-symbol menus: side and symbol are preset, and no parent
        /// order or timing is involved.
        /// </summary>
        public void ShowNewOrderDialog(Side side, string sym)
        {
            FrmOrder frm = new FrmOrder(_context, null);
            frm.Side = side;
            frm.Symbol = sym;

            frm.NewOrder();
            frm.Show(this);
        }

		/// <summary>
		/// Opens a ticket for a manual fill of a BI order. With exactly one parent row selected,
		/// the ticket takes that order as parent, converts its side with OrderUtils.ConvertBiSide
		/// and locks BI manual mode on; otherwise a plain new ticket opens.
		/// </summary>
		public void ShowNewBiManualOrderDialog()
		{
			Log.Trace("FrmOrderList.ShowNewBiManualOrderDialog()");

			MultilevelStopwatch frmOrderSubTicket = null;
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrderList.ShowNewOrderDialog"))
            {

                MultilevelStopwatch.Start(frmOrderSubTicket, "new FrmOrder");
                FrmOrder frm = new FrmOrder(_context, frmOrderSubTicket);
                MultilevelStopwatch.End(frmOrderSubTicket);

                switch (SelectedOrderForm)
                {
                    case FrmOrderTypeList elem when elem == _parentOrders:
                        DataGridView dataGrid = elem.DataGrid;
                        if (dataGrid.SelectedRows.Count == 1)
                        {
                            UiOrder parent = (UiOrder)dataGrid.SelectedRows[0].DataBoundItem;
                            frm.ParentOrder = parent;
                            frm.Side = OrderUtils.ConvertBiSide(parent.BrokerOrder.Side);
                            frm.BiManual = true;
                            frm.BiManualEnabled = false;
                        }
                        break;
                }

                frm.NewOrder();

                MultilevelStopwatch.Start(frmOrderSubTicket, "FrmOrder.Show");
                frm.Show(this);
                MultilevelStopwatch.End(frmOrderSubTicket);
            }
		}

		/// <summary>
		/// Dispatches on the runtime type of the order. Virtual orders are replaced through
		/// RobotAlgoControl by their id, and sent robot orders through RobotSentOrderControl.
		/// Anything else opens a new ticket loaded from its broker order. VirtualOrderIdValue must
		/// have a value, or .Value throws.
		/// </summary>
		internal void ReplaceOrder(IUiOrder order)
		{
			VirtualOrderItem vOrder = order as VirtualOrderItem;

			if (vOrder != null)
			{
				RobotAlgoControl rac = _context.Get<RobotAlgoControl>();
				rac.Replace(vOrder.VirtualOrderIdValue.Value);
			}
			else
			{
				RealOrderItem rOrder = order as RealOrderItem;
				if (rOrder != null)
				{
					RobotSentOrderControl rsoc = _context.Get<RobotSentOrderControl>();
					rsoc.Replace(rOrder);
				}
				else
				{
					FrmOrder formNew = new FrmOrder(_context, null);
					formNew.LoadOrder(order.BrokerOrder);
					formNew.Show();
				}
			}
		}

		/// <summary>
		/// Copies the broker order into a fresh order from the broker and opens the copy as a new
		/// ticket. The UiOrder wrapper has its BrokerOrder's OrderID set to null before the import.
		/// </summary>
		internal void CopyOrderAndResendOrder(UiOrder order)
		{
			IBroker broker = _context.Get<IBroker>();
			IOrder newOrder = broker.NewOrder();
			newOrder.CopyFrom(order.BrokerOrder);
			UiOrder uiOrder = new UiOrder(newOrder);
			uiOrder.BrokerOrder.OrderID = null;

			FrmOrder formNew = new FrmOrder(_context, null);
			formNew.ImportOrder(newOrder);
			formNew.NewOrder();
			formNew.Show();
		}

		/// <summary>
		/// Replace, resend and details share one precondition: exactly one row in the selected
		/// grid, with a warning box for none or several. SelectedOrderForm must not be null here.
		/// </summary>
		public void ReplaceSelected()
		{
			DataGridView dataGrid = SelectedOrderForm.DataGrid;
			if (dataGrid.SelectedRows.Count == 0)
			{
				MessageBox.Show(this, "Por favor, selecione uma ordem a ser substituída.", "Substituição de Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (dataGrid.SelectedRows.Count > 1)
			{
				MessageBox.Show(this, "Por favor, selecione apenas uma ordem a ser substituída.", "Substituição de Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			UiOrder order = (UiOrder)dataGrid.SelectedRows[0].DataBoundItem;

			ReplaceOrder(order);
		}

		internal void CopyOrderAndResendSelected()
		{
			DataGridView dataGrid = SelectedOrderForm.DataGrid;
			if (dataGrid.SelectedRows.Count == 0)
			{
				MessageBox.Show(this, "Por favor, selecione uma ordem a ser reenviada.", "Substituição de Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (dataGrid.SelectedRows.Count > 1)
			{
				MessageBox.Show(this, "Por favor, selecione apenas uma ordem a ser reenviada.", "Substituição de Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			UiOrder order = (UiOrder)dataGrid.SelectedRows[0].DataBoundItem;

			CopyOrderAndResendOrder(order);
		}

		public void ShowSelectedOrderDetails()
		{
			DataGridView dataGrid = SelectedOrderForm.DataGrid;
			if (dataGrid.SelectedRows.Count == 0)
			{
				MessageBox.Show(this, "Por favor, selecione uma ordem para exibir detalhes.", "Detalhes da Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (dataGrid.SelectedRows.Count > 1)
			{
				MessageBox.Show(this, "Por favor, selecione apenas uma ordem para exibir detalhes.", "Detalhes da Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			var biOrderControl = _context.Get<BiOrderControl>();

			// The details are a BI order's (the buttons offer them for BI rows only).
			UiBiOrder order = dataGrid.SelectedRows[0].DataBoundItem as UiBiOrder;
			if (order == null)
			{
				MessageBox.Show(this, "Por favor, selecione uma ordem BI para exibir detalhes.", "Detalhes da Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			biOrderControl.ShowBiOrderDetails(order, false);
		}

		/// <summary>
		/// Sends an accept for the selected rows in PendingNew, or for all selected rows after the
		/// force prompt. When the user setting asks for it, the accepted orders are then assigned
		/// to the current user.
		/// </summary>
		public void AcceptNewSelected()
		{
			SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtAccept, OrdStatus.PendingNew, Cs.ReportType.BiOrder, null);

			if (Config.User.BiAcceptNewAssignsToCurrentUser)
            {
				// Both identity checks only log and return. The accept above has already been sent
				// or declined, so only the assignment is skipped.
				if (Config.User.UserId < 0)
                {
					Log.Error("BI - Error assigning current TraderId to accepted BI Order, invalid UserID");
					return;
				}

				if (string.IsNullOrEmpty(Config.User.TraderId))
                {
					Log.Error("BI - Error assigning current TraderId to accepted BI Order, null or empty TraderID");
					return;
				}

				// The selection is read again by status, so rows not in PendingNew at this moment
				// are not assigned, even if the accept was forced onto them. The user string has
				// the form "TraderId;UserId", the same form that BuildAssignUsersMenu splits on
				// ';' for display.
				IEnumerable<IUiOrder> orders = GetSelectedOrders(OrdStatus.PendingNew);
				BiOrderControl oc = _context.Get<BiOrderControl>();
				oc.AssignUsers(orders, $@"{Config.User.TraderId};{Config.User.UserId}");
			}
		}

        /// <summary>
        /// Rejecting new BI orders goes through BiOrderControl with the PendingNew rows only, not
        /// through an execution report. When no row is PendingNew the control gets an empty
        /// sequence, and no force prompt is shown.
        /// </summary>
        public void RejectNewSelected()
        {
            var boc = _context.Get<BiOrderControl>();
            boc.RejectNew(GetSelectedOrders(OrdStatus.PendingNew));
        }


        public void AcceptCancelSelected()
        {
            SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtAcceptCancel, OrdStatus.PendingCancel, Cs.ReportType.BiOrder, null);
        }

        /// <summary>
        /// Both reject methods always return true, whether the reports were sent or the user
        /// cancelled at the prompt.
        /// </summary>
        public bool RejectCancelSelected()
        {
            SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtRejectCancel, OrdStatus.PendingCancel, Cs.ReportType.BiOrder, null);
            return true;
        }

		public void AcceptReplaceSelected()
		{
			int count = SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtAcceptReplace, OrdStatus.PendingReplace, Cs.ReportType.BiOrder, null);
		}

        public bool RejectReplaceSelected()
        {
            SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtRejectReplace, OrdStatus.PendingReplace, Cs.ReportType.BiOrder, null);
            return true;
        }

		public void AskCancelSelected()
		{
			IList<IUiOrder> orders = SelectedOrders;
			AskCancel(orders);
		}

		/// <summary>
		/// Splits the selection. BI orders go straight to BiOrderControl.AskCancel; the rest are
		/// filtered, checked for date and confirmed here, then cancelled through ChildOrderControl.
		/// </summary>
		public void AskCancel(IList<IUiOrder> orders)
		{
			if (orders.Count == 0)
			{
				MessageBox.Show(this, "Por favor, selecione as ordens a serem canceladas.", "Cancelamento de Ordem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			bool hasCancellable = false;
			List<IUiOrder> cancellable = new List<IUiOrder>();
			List<IUiOrder> differentDay = new List<IUiOrder>();

			// Once BI orders are handed off, a selection made only of BI orders ends here without
			// the checks below.
			if (orders.Any((o) => o.Category == UiOrderCategory.Bi))
            {
				var boc = _context.Get<BiOrderControl>();
				var biOrders = orders.Where((o) => o.Category == UiOrderCategory.Bi).ToList();
				boc.AskCancel(biOrders);

				orders = orders.Where((o) => !(o.Category == UiOrderCategory.Bi)).ToList();
				
				if (orders.Count == 0)
				    return;
			}

			// Statuses and times are read under the order lock.
			using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
			{
				// Groups, and orders whose status IsCancellable rejects, are skipped silently. One
				// eligible order is enough to continue.
				foreach (IUiOrder order in orders)
				{
					if (order.IsGroup)
                        continue;

                    if(!IsCancellable(order.BrokerOrder.OrdStatus))
						continue;

                    hasCancellable = true;

                    // An order with no SendReceiveTime counts as today's. Example: an order sent
                    // yesterday at 17:00 lands in differentDay and is cancelled only if the user
                    // answers Yes below.
                    if (order.SendReceiveTime.GetValueOrDefault(DateTime.Today).Date != DateTime.Today)
                    {
                        differentDay.Add(order);
                    }
                    else
                    {
                        cancellable.Add(order);
                    }
				}
			}

			if (!hasCancellable)
			{
				MessageBox.Show(this, "Nenhuma ordem para cancelar", "Nenhuma das ordens selecionadas pode ser cancelada", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The prompt lists each old order as "OrderID: SendReceiveTime", joined by semicolons.
			if (differentDay.Count > 0)
			{
				DialogResult dr = MessageBox.Show(this,
					string.Format("{0}{1}{1}{2}",
						"Há ordens de outro dia na seleção que não podem ser canceladas. Gostaria de pedir o cancelamento destas assim mesmo?",
						Environment.NewLine,
						Print.PrintEnumerable(differentDay.Select((o) => $"{o.OrderID}: {o.SendReceiveTime}"), ";   ")
						),

					FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.Yes)
					cancellable.AddRange(differentDay);
			}

			// The count confirmation is asked only when a child order is among the non-BI orders;
			// otherwise the orders are cancelled without it. The count shown includes the
			// other-day orders if the user accepted them.
			if (orders.Any((o) => o.Category == UiOrderCategory.ChildOrder))
            {
				string message;
				if (cancellable.Count == 1)
					message = "Cancelar 1 ordem?";
				else
					message = string.Format("Cancelar {0} ordens?", cancellable.Count);
				DialogResult dr = MessageBox.Show(this, message, "Cancelar", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr != DialogResult.Yes)
					return;
            }

			Cancel(cancellable);
		}

        public void Cancel(List<IUiOrder> orders)
        {
            var coc = _context.Get<ChildOrderControl>();
            coc.Cancel(orders);
        }

        /// <summary>
        /// Done for the day, trade bust and the past trade check all act on the current
        /// SelectedOrders snapshot. Trade bust throws InvalidOperationException when the context
        /// returns no ExecutionControl.
        /// </summary>
        internal void DoneForTheDaySelected()
        {
            var boc = _context.Get<BiOrderControl>();
            boc.MakeDoneForTheDay(SelectedOrders);
        }

        internal void TradeBustSelected()
        {
            var selectedOrders = SelectedOrders;
            if (selectedOrders == null)
                throw new InvalidOperationException("SelectedOrders has invalid value.");

            var executionControl = _context.Get<ExecutionControl>();
            if (executionControl == null)
                throw new InvalidOperationException("Context<ExecutionControl> is not set.");

            executionControl.TradeBust(selectedOrders);
        }

        /// <summary>
        /// Allowed only with the parent grid selected. Any2 sends the report to every selected row,
        /// with no status filter and no force prompt.
        /// </summary>
        internal void CheckPastDcTrade()
        {
            if (_selectedGrid != Grids.ParentOrders)
            {
                Log.Error("Invalid selected grid '{0}', expected ParentOrders.", _selectedGrid);
                return;
            }

            SendExecReportToSelectedRows(Cs.ExtendedExecType.ExtPastDcTrade, OrdStatus.Any2, Cs.ReportType.BiOrder, null);
        }

        private void btnTradeBust_Click(object sender, EventArgs e)
        {
            TradeBustSelected();
        }

        private void btnCheckPastDcTrade_Click(object sender, EventArgs e)
        {
            CheckPastDcTrade();
        }

        /// <summary>
        /// Fills a menu with one item per user or group from the robot client, sorted by the full
        /// entry. Each item shows the part before the first ';' and is checked when the full entry
        /// equals the ExecBroker of any given order.
        /// </summary>
        internal void BuildAssignUsersMenu(IEnumerable<IUiOrder> orders, ToolStripItemCollection collection)
		{
			collection.Clear();

			// Set of the orders' ExecBroker values, used only for the check marks; empty values
			// are skipped.
			Dictionary<string, bool> execBrokers = new Dictionary<string, bool>();
			foreach (IUiOrder order in orders)
			{
				if(string.IsNullOrEmpty(order.ExecBroker)) continue;

				execBrokers[order.ExecBroker] = true;
			}

			IList<string> usersAndGroups = ClientManager.RobotClient.BiUsersAndGroups;
			var sorted = usersAndGroups != null ? new List<string>(usersAndGroups) : new List<string>();
			sorted.Sort();
			if (sorted != null)
            {
				foreach (string userAndGroup in sorted)
				{
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Text = userAndGroup.Split(';')[0];
					// The tag keeps the orders and the full entry, so OnAssignUser_Click assigns
					// exactly the orders that were selected when the menu was built.
					item.Tag = new tuple<IEnumerable<IUiOrder>, string>(orders, userAndGroup);
					item.Click += new EventHandler(OnAssignUser_Click);
					if (execBrokers.ContainsKey(userAndGroup))
						item.Checked = true;
					collection.Add(item);
				}
			}

			// With no users available, a single disabled placeholder item keeps the menu from
			// opening empty.
			if (collection.Count == 0)
			{
				ToolStripMenuItem noItem = new ToolStripMenuItem();
				noItem.Text = "<nenhum operador disponível>";
				noItem.Enabled = false;
				collection.Add(noItem);
			}
		}

		/// <summary>
		/// Rebuilds a menu of recent symbols in alphabetical order, with each item tagged with its
		/// symbol and wired to the given handler. An empty or missing list gives one disabled item.
		/// </summary>
		public void UpdateRecentSymbols(ToolStripItemCollection items, EventHandler handler)
		{
			items.Clear();

			if (Config.User.RecentSymbols == null || Config.User.RecentSymbols.Count == 0)
			{
				var item = new ToolStripMenuItem("<Nenhum sím. recente>");
				item.Enabled = false;
				items.Add(item);
			}
			else
			{
				List<string> sortedSymbols = new List<string>(Config.User.RecentSymbols);
				sortedSymbols.Sort();

				int i = 1;
				foreach (string sym in sortedSymbols)
				{
					ToolStripMenuItem item = new ToolStripMenuItem();
					// The '&' marks the access key. Items 1 to 9 use their digit and item 10 uses
					// the 0 of "10". From item 11 on, letters follow, so item 11 is "&A- " and
					// item 12 is "&B- ".
					if(i <= 9)
						item.Text = "&" + i.ToString() + "- " + sym;
					else if(i == 10)
						item.Text = "1&0- " + sym;
					else
						item.Text = "&" + ((char)(i - 11 + 'A')) + "- " + sym;
					item.Tag = sym;
					item.Click += handler;
					items.Add(item);
					i++;
				}
			}
		}

		public void OnBuySymbolItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			string sym = (string)item.Tag;
			ShowNewOrderDialog(Side.Buy, sym);
		}

		public void OnSellSymbolItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			string sym = (string)item.Tag;
			ShowNewOrderDialog(Side.Sell, sym);
		}

		public override void PrepareToClose()
		{
			base.PrepareToClose();

			// Clear them so they can be reusable later
			_parentOrders.DataGrid.Columns.Clear();
			_childOrders.DataGrid.Columns.Clear();
			_executions.DataGrid.Columns.Clear();
		}

		#endregion

		#region Event handlers, helper methods

		private void btnHide_Click(object sender, EventArgs e)
		{
			FrmOrderTypeList od = SelectedOrderForm;
			od.HideSelected();
		}

		/// <summary>
		/// Rebuilds the restore submenu each time it opens, for whichever grid is selected at that
		/// moment. The first item, restore all, stays, and the rest are removed.
		/// </summary>
		private void tsiRestore_DropDownOpening(object sender, EventArgs e)
		{
			FrmOrderTypeList od = SelectedOrderForm;

			// Clear them up
			ToolStripItemCollection items = tsiRestore.DropDown.Items;
			while (items.Count > 1)
				items.RemoveAt(items.Count - 1);

			IEnumerable<long> ids = od.Filter.HiddenOrderIds.Values;
			if (ids == null)
				return;

			foreach (long orderId in ids)
			{
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Click += OnRestoreClick;
				item.Tag = orderId;

				IUiOrder order;
				// Orders still present in the root sync show their description. Ids no longer
				// there are shown as "#" followed by the id, for example "#4521".
				if (od.RootDataSync.Dictionary.TryGetValue(orderId, out order))
				{
					item.Text = OrderUtils.ToString(order);
				}
				else
				{
					item.Text = "#" + orderId.ToString();
				}

				tsiRestore.DropDown.Items.Add(item);
			}
		}

		private void OnRestoreClick(object sender, EventArgs e)
		{
			FrmOrderTypeList od = SelectedOrderForm;
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			long orderId = (long)item.Tag;
			od.RestoreHiddenOrder(orderId);
		}

		private void btnEraseExtension_Click(object sender, EventArgs e)
		{
			ctxEraseOrder.Show(btnHideExtension, 0, btnHideExtension.Bottom);
		}

		private void tsiRestoreAllOrders_Click(object sender, EventArgs e)
		{
			FrmOrderTypeList od = SelectedOrderForm;

			// The ids are copied to a list first, so the loop does not run over the hidden set
			// while RestoreHiddenOrder works on it. The list is refreshed once at the end.
			List<long> ids = new List<long>(od.Filter.HiddenOrderIds.Values);
			foreach (long id in ids)
				od.RestoreHiddenOrder(id);

			od.UpdateList();
		}

		
		#endregion

		#region Event Handlers

        /// <summary>
        /// Finishes the setup that needs the designer controls: the action button factory, the
        /// executions layout, the list and date filter events, the BI executor events, and the
        /// first selected grid.
        /// </summary>
        void FrmOrderList_Load(object sender, EventArgs e)
        {
            _actionListControlFactory = new ActionListControlFactory(flpButtons.Controls);
            _actionListControlFactory.AppendTargetCountFormat = " ({0})";
            _actionListControlFactory.ButtonPadding = new Padding(6, 0, 10, 0);
            _actionListControlFactory.ButtonMinHeight = 25;
            flpButtons.BackgroundImage = null;
            _parentOrders.DataGrid.Focus();

            _executions.Location = new Point(0, 0);
            _executions.Size = pnlExecList.Size;
            // If this changes the check, rbtAllExecutions_CheckedChanged runs, which updates the
            // execution filter and records All as the chosen selector.
            rbtAllExecutions.Checked = true;

            #region [ Configure DataGrid Events ]

            _parentOrders.BindingList.AddingNew += OnNewItem;
            _parentOrders.BindingList.ListChanged += OnItemChanged;
            _childOrders.BindingList.AddingNew += OnNewItem;
            _childOrders.BindingList.ListChanged += OnItemChanged;

            #endregion
            #region [ Configure Date Filters ]

            // A date filter change in either order grid is mirrored to the other grids by
            // OnDateFilterChanged.
            _parentOrders.DateFilter.EnabledItemsChanged += OnDateFilterChanged;
            _childOrders.DateFilter.EnabledItemsChanged += OnDateFilterChanged;

            #endregion
            #region [ BiExecutors ]

            // Removed first: under Mono Load comes again when the window's handle is made again.
            DirOrdDataManager.BiExecutorScheduler.ExecutorsUpdated -= OnBiExecutorsUpdated;
            DirOrdDataManager.BiExecutorScheduler.ExecutorsUpdated += OnBiExecutorsUpdated;

            #endregion

            // The child filter is set from the current parent selection before a grid is chosen
            // below.
            UpdateChildVisibleIds();

            var parentOrderCollapseItem = collapsePanel.GetItem(0);
            var childOrderCollapseItem = collapsePanel.GetItem(1);
            var executionCollapseItem = collapsePanel.GetItem(2);
            // The grid to select is the child grid if its section is expanded, else the parent
            // grid, else executions. With all three sections collapsed, SelectedGrid stays as it
            // was.
            if (!childOrderCollapseItem.Collapsed)
            {
                SelectedGrid = Grids.Orders;
                _childOrders.Activate();
                _childOrders.DataGrid.Focus();
                UpdateBottomBarButtons();
            }
            else if (!parentOrderCollapseItem.Collapsed)
            {
                SelectedGrid = Grids.ParentOrders;
                _parentOrders.DataGrid.Focus();
                UpdateBottomBarButtons();
            }
            else if (!executionCollapseItem.Collapsed)
            {
                SelectedGrid = Grids.Executions;
                _executions.DataGrid.Focus();
                UpdateBottomBarButtons();
            }

            // InitControlNames only refreshes the executor buttons. After it, the svr bar, the
            // layout and the executor panel are brought in line with the current executors.
            InitControlNames();
            UpdateSvrVisibility();
            UpdateControlPositions();
            UpdateBiExecutorPanel();
            DirOrdDataManager.HasBiExecutorsChanged -= UpdateSvr;
            DirOrdDataManager.HasBiExecutorsChanged += UpdateSvr;

            rtbBiExecutor.Disposed += OnRtbDisposed;
        }

        void OnRtbDisposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor and in Load on DirOrdDataManager and
        /// ClientManager.RobotClient, which would otherwise still hold this window's handlers.
        /// </summary>
        void FrmOrderList_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Clear them so they can be reusable later
			_parentOrders.DataGrid.Columns.Clear();
			_childOrders.DataGrid.Columns.Clear();
			_executions.DataGrid.Columns.Clear();
			DirOrdDataManager.BiExecutorScheduler.ExecutorsUpdated -= OnBiExecutorsUpdated;
			DirOrdDataManager.HasBiExecutorsChanged -= UpdateSvr;
			ClientManager.RobotClient.LogonResponse_UI -= OnLogonResponse;
		}

        /// <summary>
        /// Closes only the nested forms whose handles were created.
        /// </summary>
        void FrmOrderList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_parentOrders.Created)
                _parentOrders.Close();
            if (_childOrders.Created)
                _childOrders.Close();
            if (_executions.Created)
                _executions.Close();
        }

		/// <summary>
		/// Resume and suspend flip the scheduler's Active flag and the one-second timer together,
		/// then swap which button is wide and labelled.
		/// </summary>
		private void btnResumeBiExecutor_Click(object sender, EventArgs e)
		{
			tmBiExecutor.Enabled = true;
			DirOrdDataManager.BiExecutorScheduler.Active = true;
			UpdateBiExecuteButtons();
		}

		private void btnSuspendBiExecutor_Click(object sender, EventArgs e)
		{
			tmBiExecutor.Enabled = false;
			DirOrdDataManager.BiExecutorScheduler.Active = false;
			UpdateBiExecuteButtons();
		}

        

		void btnBuy_Click(object sender, EventArgs e)
		{
			ShowNewOrderDialog(Side.Buy);
		}

		void btnSell_Click(object sender, EventArgs e)
		{
			ShowNewOrderDialog(Side.Sell);
		}

		private void btnReplace_Click(object sender, EventArgs e)
		{
			ReplaceSelected();
		}
		
		private void btnDetails_Click(object sender, EventArgs e)
		{
			ShowSelectedOrderDetails();
		}

		private void dtgParentOrders_Enter(object sender, EventArgs e)
		{
			SelectedGrid = Grids.ParentOrders;
		}

		private void dtgChildOrders_Enter(object sender, EventArgs e)
		{
			SelectedGrid = Grids.Orders;
		}

		private void dtgExecutions_Enter(object sender, EventArgs e)
		{
			SelectedGrid = Grids.Executions;
		}

		private void btnBuyDropDown_Click(object sender, EventArgs e)
		{
			ContextMenuStrip cms = new ContextMenuStrip();
			UpdateRecentSymbols(cms.Items, new EventHandler(OnBuySymbolItemClicked));
			cms.Show(btnBuyDropDown, 0, btnBuyDropDown.Height - 1);
		}

		private void btnSellDropDown_Click(object sender, EventArgs e)
		{
			ContextMenuStrip cms = new ContextMenuStrip();
			UpdateRecentSymbols(cms.Items, new EventHandler(OnSellSymbolItemClicked));
			cms.Show(btnSellDropDown, 0, btnSellDropDown.Height - 1);
		}

		private void btnAssignUser_Click(object sender, EventArgs e)
		{
			ContextMenuStrip cms = new ContextMenuStrip();
			BuildAssignUsersMenu(SelectedOrders, cms.Items);
			cms.Show(btnAssignUser, 0, btnAssignUser.Height - 1);
		}

		private void OnAssignUser_Click(object sender, EventArgs e)
		{
			IBroker broker = this._context.Get<IBroker>();
			ToolStripItem item = (ToolStripItem)sender;
			tuple<IEnumerable<IUiOrder>, string> tag = (tuple<IEnumerable<IUiOrder>, string>)item.Tag;
			IEnumerable<IUiOrder> orders = tag.First;
			string traderId = tag.Second;

			BiOrderControl boc = _context.Get<BiOrderControl>();
			boc.AssignUsers(orders, traderId);
		}

		private void btnBiManualOrder_Click(object sender, EventArgs e)
		{
			ShowNewBiManualOrderDialog();
		}

		/// <summary>
		/// The svr bar is shown and enabled only when at least one BI executor exists. The method
		/// returns whether its visibility changed, so callers relayout only on a change.
		/// </summary>
		private bool UpdateSvrVisibility()
		{
            List<BiFilterExecutor> executors = DirOrdDataManager.BiExecutors;
			bool visible = executors != null && executors.Count > 0;
			bool changed = svr.Visible != visible;
			svr.Enabled = visible;
			svr.Visible = visible;

			return changed;
		}

		/// <summary>
		/// Handler of HasBiExecutorsChanged. When the bar appears or disappears, the parent form's
		/// svr symbols and the control positions are refreshed inside a layout suspension.
		/// </summary>
		void UpdateSvr(List<BiFilterExecutor> executors)
		{
			bool changed = UpdateSvrVisibility();
			if (changed)
			{
				svr.SuspendLayout();
				_parentOrders.UpdateSvrSymbols();
				UpdateControlPositions();
				svr.ResumeLayout();
			}
		}

		/// <summary>
		/// When raised on another thread, the panel update is posted to this form's thread with
		/// BeginInvoke; on the UI thread it runs at once.
		/// </summary>
		private void OnBiExecutorsUpdated(object sender)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(UpdateBiExecutorPanel));
			}
			else
			{
				UpdateBiExecutorPanel();
			}
		}

		/// <summary>
		/// Rebuilds the executor status line from the scheduler: the counts, the times to the next
		/// runs, and the distinct strategies of the scheduled quick orders, written as RTF into
		/// rtbBiExecutor. It is called from the event above, Load and the timer.
		/// </summary>
		private void UpdateBiExecutorPanel()
		{
			var data = DirOrdDataManager.BiExecutorScheduler.ScheduledExecutors;
			// The lock on the scheduled list covers both GetCount and the loop over its items.
			using (Safe.Lock(data))
			{
				Int32 count, extraCount;
				TimeSpan nextIn, nextExtraIn;

				DirOrdDataManager.BiExecutorScheduler.GetCount(out count, out nextIn, out extraCount, out nextExtraIn);

				bool was = tlpBiExecutor.Visible;
				// The panel shows while either count is non-zero. The timer runs only if the
				// scheduler is also active, and a change of visibility asks for a relayout,
				// because UpdateControlPositions places the panel only when it is visible.
				bool show = count != 0 || extraCount != 0;
				bool updatedVisibility = was != show;
				tlpBiExecutor.Visible = show;
				tmBiExecutor.Enabled = DirOrdDataManager.BiExecutorScheduler.Active && show;
				if (updatedVisibility)
					_updateControlPositionsSignal.Signal();
				if (!show)
					return;

				// Rounds ticks to whole seconds, with half a second rounding up: 24,000,000 ticks
				// (2.4 s) gives 2, and 25,000,000 (2.5 s) gives 3. Integer division truncates
				// toward zero, so -1.4 s still gives 0, while -2 s gives -1, which the clamp below
				// turns into 0.
				Int64 nextInSecs = (nextIn.Ticks + 5000000) / 10000000;
				Int64 nextExtraInSecs = (nextExtraIn.Ticks + 5000000) / 10000000;

				if (nextInSecs < 0)
					nextInSecs = 0;

				if (nextExtraInSecs < 0)
					nextExtraInSecs = 0;

				StringBuilder b = new StringBuilder(32);
				// RTF header. The \b and \b0 codes below switch bold on and off around each count.
				b.Append("{\\rtf1\\ansi ");
				b.AppendFormat(IQ.XInX, IQ.Execute4 + " \\b(" + count.ToString() + ")\\b0 ", nextInSecs.ToString() + " s");
				if (extraCount != 0)
				{
					b.Append(" " + IQ.AndMore.ToLower());
					b.AppendFormat(IQ.XInX, " \\b (" + extraCount.ToString() + ")\\b0 ",  nextExtraInSecs.ToString() + " s");
				}

				// The HashSet lists each strategy once, however many executors use it. Executors
				// that are not VoBiOrderExecutor, or that have no quick order or strategy None,
				// are left out.
				HashSet<UiStrategy> strategies = new HashSet<UiStrategy>();
				foreach (var item in data)
				{
					VoBiOrderExecutor be = item.Executor as VoBiOrderExecutor;

					if (be != null && be.QuickOrder != null && be.QuickOrder.UiStrategy != UiStrategy.None)
						strategies.Add(be.QuickOrder.UiStrategy);
				}

				if (strategies.Count != 0)
				{
					b.Append(" ");
					b.AppendFormat(IQ.WithXRefY, "", "");

					Print.PrintEnumerable(b, strategies, ", ", (s) => Utils.GetStrategyName(s, true));
				}

				b.Append("}");

				// If the text box has been disposed, a new RichTextBox with the same location,
				// size, visibility and colour is stored in the field before its Rtf is set.
				if (rtbBiExecutor.IsDisposed)
				{
					Log.Info("BI - RichTextBox instance refreshed.");
					var next = new RichTextBox();
					next.Location = rtbBiExecutor.Location;
					next.Size = rtbBiExecutor.Size;
					next.Visible = rtbBiExecutor.Visible;
					next.ForeColor = rtbBiExecutor.ForeColor;
					rtbBiExecutor = next;
				}

				rtbBiExecutor.Rtf = b.ToString();

				UpdateBiExecuteButtons();
			}
		}

		private void tmBiExecutor_Tick(object sender, EventArgs e)
		{
			UpdateBiExecutorPanel();
		}

		#endregion

		private void InitControlNames()
		{
			UpdateBiExecuteButtons();
		}

		/// <summary>
		/// The button for the action that is currently possible is 75 px wide and labelled; the
		/// other is 20 px with no text. The status text is black while the scheduler runs and dark
		/// gray while it is suspended.
		/// </summary>
		private void UpdateBiExecuteButtons()
		{
			tlpBiExecutor.SuspendLayout();

			bool active = DirOrdDataManager.BiExecutorScheduler.Active;
			btnResumeBiExecutor.Enabled = !active;
			btnSuspendBiExecutor.Enabled = active;
			if (active)
			{
				btnResumeBiExecutor.Text = "";
				btnSuspendBiExecutor.Text = IQ.AutoExecute8;
				btnResumeBiExecutor.Width = 20;
				btnSuspendBiExecutor.Width = 75;
				rtbBiExecutor.ForeColor = Color.Black;
			}
			else
			{
				btnResumeBiExecutor.Text = IQ.AutoExecute8;
				btnSuspendBiExecutor.Text = "";
				btnResumeBiExecutor.Width = 75;
				btnSuspendBiExecutor.Width = 20;
				rtbBiExecutor.ForeColor = Color.DarkGray;
			}

			tlpBiExecutor.ResumeLayout();
		}

		#region Various

        /// <summary>
        /// One menu, built by the base class, is shared by the three section titles.
        /// </summary>
        protected override void UpdateContextMenu()
		{
			ContextMenuStrip cms = BuildContextMenu();
			collapsePanel.GetItem(0).TitleLabel.ContextMenuStrip = cms;
			collapsePanel.GetItem(1).TitleLabel.ContextMenuStrip = cms;
			collapsePanel.GetItem(2).TitleLabel.ContextMenuStrip = cms;
		}

		/// <summary>
		/// Null-conditional because SelectedGrid's setter calls this, and the handlers that set
		/// SelectedGrid are wired before the signal is created in the constructor.
		/// </summary>
		internal void ScheduleUpdateBottomBarButtons()
		{
			_updateBottomBarButtonsSignal?.Signal();
		}

        /// <summary>
        /// Hands the shared button panel to the selected form and rebuilds its buttons. If the form
        /// offers actions for its selection, the fixed buttons are hidden and the factory builds
        /// action buttons. Otherwise the factory builds from the empty list and the form sets up
        /// the fixed buttons.
        /// </summary>
        internal void UpdateBottomBarButtons()
        {
	        FrmOrderTypeList form = SelectedOrderForm;
            if (form != null)
            {
                form.BottomControl = flpButtons;
                // The other forms give up the panel, except that the parent form keeps its bottom
                // control while the executor panel is visible.
                if (form != _parentOrders && !tlpBiExecutor.Visible)
                    _parentOrders.BottomControl = null;
                if (form != _childOrders)
                    _childOrders.BottomControl = null;
                if (form != _executions)
                    _executions.BottomControl = null;
			}

            if (form == null)
                return;

            IList<IAction> actions = form.GetActionsForSelection();
            
            SuspendLayout();
            flpButtons.SuspendLayout();

            if (actions.Count > 0)
            {
                btnReplace.Visible = false;
                btnDetails.Visible = false;
                btnAcceptNew.Visible = false;
                btnRejectNew.Visible = false;
                btnAcceptReplace.Visible = false;
                btnRejectReplace.Visible = false;
                btnAcceptCancel.Visible = false;
                btnRejectCancel.Visible = false;
                btnCancel.Visible = false;
                btnRobotOrder.Visible = false;
                btnHide.Visible = false;
                btnAssignUser.Visible = false;
                btnDoneForTheDay.Visible = false;
                btnTradeBust.Visible = false;
                btnBiManualOrder.Visible = false;

                _actionListControlFactory.Build(actions);
            }
            else
            {
                _actionListControlFactory.Build(actions);

                form.UpdateButtons(flpButtons, btnReplace, btnDetails, btnAcceptNew, btnRejectNew,
                    btnAcceptReplace, btnRejectReplace, btnAcceptCancel, btnRejectCancel,
                    btnCancel, btnRobotOrder, null, null, btnHide, btnAssignUser, btnDoneForTheDay, btnTradeBust, btnBiManualOrder, btnCheckPastDcTrade);
            }

            flpButtons.ResumeLayout();
            ResumeLayout();

            // The hide-extension drop-down follows the hide button's visibility and enabled state.
            btnHideExtension.Visible = btnHide.Visible;
            btnHideExtension.Enabled = btnHide.Enabled;
        }


        /// <summary>
        /// Parent selection drives everything below it: the buttons, hedge pair tracking, the child
        /// filter, execution requests and the BI quantity summary. Child order requests and the
        /// execution filter are refreshed only when their sections are expanded.
        /// </summary>
        void dtgParentOrders_SelectionChanged(object sender, EventArgs e)
        {
            ScheduleUpdateBottomBarButtons();
            TrackSelectedOrderPairs();
            UpdateChildVisibleIds();
            UpdateExecutionRequests();
            UpdateBiQtySum();
            if (ChildOrdersVisible)
                UpdateChildRequests();
            if (ExecVisible)
                UpdateExecVisibleIds();
        }

        /// <summary>
        /// A child selection change refreshes the buttons and the execution requests, and also the
        /// execution filter when that section is expanded.
        /// </summary>
        void dtgChildOrders_SelectionChanged(object sender, EventArgs e)
        {
            ScheduleUpdateBottomBarButtons();
            UpdateExecutionRequests();
            if (ExecVisible)
                UpdateExecVisibleIds();
        }

        void dtgExecutions_SelectionChanged(object sender, EventArgs e)
        {
            ScheduleUpdateBottomBarButtons();
        }

        /// <summary>
        /// With the checkbox checked, the child grid shows only children of the selected parents
        /// and its selection is cleared. Unchecked, or with only the Total row (or nothing)
        /// selected, it shows all children. Grid updates are paused
        /// meanwhile and resumed after the try block, even when it throws.
        /// </summary>
        void UpdateChildVisibleIds()
        {
            List<string> selectedOrderIDs = new List<string>();
            foreach (IUiOrder order in _parentOrders.SelectedOrders)
            {
                // Parents with no OrderID are left out of both the filter and the checkbox text.
                if (order.OrderID != null)
                    selectedOrderIDs.Add(order.OrderID);
            }

            // To sort with consistency, we assume parent ids are numbers
            selectedOrderIDs.Sort(CompareNumberInString);

            Log.Trace("FrmOrderList.UpdateChildVisibleIds() - Parent Ids: {0}", Print.PrintEnumerable(selectedOrderIDs, ','));
            try
            {
                _childOrders.DisableDtgUpdate();
                OrderFilter filter = _childOrders.Filter;

                if (chkShowOnlyChild.Checked && selectedOrderIDs.Count > 0)
                {
                    filter.VisibleParentOrderIds.Clear();
                    filter.VisibleParentOrderIds.Values = selectedOrderIDs;
                    _childOrders.DataGrid.ClearSelection();
                }
                else
                {
                    filter.VisibleParentOrderIds.SetAll();
                }

                if (selectedOrderIDs.Count > 0)
                    chkShowOnlyChild.Text = SHOW_ONLY_CHILD + " (" + Print.PrintEnumerable(selectedOrderIDs, ", ") + ")";
                else
                    chkShowOnlyChild.Text = SHOW_ONLY_CHILD;
            }
            catch (Exception e)
            {
                Log.Exception("Error refreshing orders or executions DataGrid visibility", e);
            }
            _childOrders.EnableDtgUpdate();
        }

        /// <summary>
        /// Compares as integers when both strings parse as Int32, and otherwise as case-insensitive
        /// text. So "9" sorts before "10", while "A10" against "10" falls back to text order.
        /// </summary>
        int CompareNumberInString(string a, string b)
        {
            int intA;
            int intB;

            if (Int32.TryParse(a, out intA) && Int32.TryParse(b, out intB))
                return intA.CompareTo(intB);
            return String.Compare(a, b, true);
        }
        
        /// <summary>
        /// Rebuilds the execution filter from the selected rows: parent rows for the All and parent
        /// radio buttons, child rows for All and child. The ids in the builders are collected only
        /// for the trace line. Selection in the execution grid is cleared after each rebuild.
        /// </summary>
        void UpdateExecVisibleIds()
        {
            OrderFilter filter = _executions.Filter;

            _executions.DisableDtgUpdate();
            try
            {
                var pBuilder = new SeparatorStringBuilder(44);
                var cBuilder = new SeparatorStringBuilder(44);

                filter.VisibleOrderIds.Clear();

                if (rbtAllExecutions.Checked || rbtParentExecutions.Checked)
                {
                    foreach (DataGridViewRow row in _parentOrders.DataGrid.SelectedRows)
                    {
                        IUiOrder order = (IUiOrder)row.DataBoundItem;
                        if (!filter.VisibleOrderIds.IsSet(order.OrderID))
                            filter.VisibleOrderIds.Set(order.OrderID);

                        string text = order.OrderID;
                        // In the trace, non-BI parent ids get their category appended, for example
                        // "15/AlgoOrder".
                        if (order.Category != UiOrderCategory.Bi)
                            text += "/" + order.Category.ToString();

                        pBuilder.Append(text);
                    }
                }
                if (rbtAllExecutions.Checked || rbtChildExecutions.Checked)
                {
                    foreach (DataGridViewRow row in _childOrders.DataGrid.SelectedRows)
                    {
                        IUiOrder order = (IUiOrder)row.DataBoundItem;
                        VirtualOrderItem vItem = order as VirtualOrderItem;

                        cBuilder.Append(order.OrderID + "/" + order.Category.ToString());

                        if (vItem != null && vItem.VirtualOrder != null &&
                            vItem.VirtualOrder.OrigHandlInst == HandlInst.Robot)
                        {
                            if (!filter.VisibleOrderIds.IsSet(vItem.OrderID))
                                filter.VisibleOrderIds.Set(vItem.OrderID);
                        }
                        else
                        {
                            if (!filter.VisibleOrderIds.IsSet(order.OrderID))
                                filter.VisibleOrderIds.Set(order.OrderID);
                        }
                    }
                }
                Log.Trace("FrmOrderList.UpdateExecVisibleIds() - Parent Ids: [{0}] Child Ids: [{1}]", pBuilder, cBuilder);
                _executions.DataGrid.ClearSelection();
            }
            catch (Exception e)
            {
                Log.Exception("Error refreshing orders or executions DataGrid visibility", e);
            }

            _executions.EnableDtgUpdate();
        }

        /// <summary>
        /// Shows a summary in the parent form's info line when at least two BI orders are selected
        /// with the parent grid active. In every other case the line is cleared.
        /// </summary>
        void UpdateBiQtySum()
        {
            if (_selectedGrid != Grids.ParentOrders)
            {
                _parentOrders.SetInfoText(null);
                return;
            }

            var orders = SelectedOrders;
            if (orders.Count < 2)
            {
                _parentOrders.SetInfoText(null);
                return;
            }

            var bis = new List<IUiOrder>(orders.Count);
            foreach(var o in orders)
            {
                if (o is UiBiOrder)
                    bis.Add(o);
            }

            if(bis.Count < 2)
            {
                _parentOrders.SetInfoText(null);
                return;
            }

            double totalPrice = 0;
            double totalQty = 0;
            var symbols = new HashSet<string>();
            var accounts = new HashSet<string>();

            foreach (var uiBiOrder in bis)
            {
                symbols.Add(uiBiOrder.Symbol);
                accounts.Add(uiBiOrder.ClientAccount);

                // qty is the traded value of one order, CumQty times AvgPx, with missing values
                // counted as 0.
                double qty = uiBiOrder.CumQty.GetValueOrDefault() * uiBiOrder.AvgPx.GetValueOrDefault();
                totalQty += uiBiOrder.CumQty.GetValueOrDefault();
                totalPrice += qty;
            }

            // Volume-weighted average price. Example: 100 at 10.0 and 300 at 12.0 give 4600 / 400
            // = 11.5. With nothing executed, 0 / 0 is NaN, and the text says there are no
            // executions.
            double avg = totalPrice / totalQty;

            var builder = new StringBuilder();
            builder.Append($"{IQ.Selected}: ");
            if (!Double.IsNaN(avg))
                builder.AppendFormat(IQ.X0BiOrdersWithX1ExecutedAtX2, bis.Count, totalQty, avg.ToString("N6"));
            else
                builder.AppendFormat(IQ.X0BIOrdersWithNoExecutions, bis.Count);

            // Notes are appended when the orders span more than one symbol or more than one client
            // account.
            if (symbols.Count > 1)
                builder.AppendFormat(IQ.MultipleXSelected, IQ.Symbols);

            if (accounts.Count > 1)
                builder.AppendFormat(IQ.MultipleXSelected, IQ.Clients);

            _parentOrders.SetInfoText(builder.ToString());
        }

        #endregion

        #region [ OnXXXBtn_Click ]

        void btnAcceptNew_Click(object sender, EventArgs e)
        {
            AcceptNewSelected();
        }

        void btnRejectNew_Click(object sender, EventArgs e)
        {
            RejectNewSelected();
        }

        void btnAcceptCancel_Click(object sender, EventArgs e)
        {
            AcceptCancelSelected();
        }

        void btnRejectCancel_Click(object sender, EventArgs e)
        {
            RejectCancelSelected();
        }

        void btnAcceptReplace_Click(object sender, EventArgs e)
        {
            AcceptReplaceSelected();
        }

        void btnRejectReplace_Click(object sender, EventArgs e)
        {
            RejectReplaceSelected();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            AskCancelSelected();
        }

        void btnDoneForTheDay_Click(object sender, EventArgs e)
        {
            DoneForTheDaySelected();
        }

        #endregion

        #region [ Execution Report related methods ]

        /// <summary>
        /// Sends an execution report to the selected rows whose status equals expectedStatus, or to
        /// all of them for Any2. Returns how many orders were sent, which is 0 if the user declines
        /// the force prompt.
        /// </summary>
        int SendExecReportToSelectedRows(Cs.ExtendedExecType execType, OrdStatus expectedStatus, Cs.ReportType reportType, string text)
        {
            DataGridView dataGrid = SelectedOrderForm.DataGrid;

            if (Log.HasTrace)
                Log.Trace("FrmOrderList.SendRealExecReportToSelectedRows( {0}, {1}, '{2}' ) - {3} orders selected", execType, expectedStatus, text, dataGrid.SelectedRows.Count);

            List<IUiOrder> orders = new List<IUiOrder>();

            foreach (DataGridViewRow row in dataGrid.SelectedRows)
            {
                UiOrder order = (UiOrder)row.DataBoundItem;

                if (expectedStatus != OrdStatus.Any2 && order.BrokerOrder.OrdStatus != expectedStatus)
                    continue;

                orders.Add(order);
            }

            // If rows are selected but none is in the expected state, the user may force the
            // report onto every selected row; No or Cancel sends nothing. With no rows selected,
            // the empty list still reaches SendExecReportTo, which then only logs.
            if (expectedStatus != OrdStatus.Any2 && orders.Count == 0 && dataGrid.SelectedRows.Count != 0)
            {
                DialogResult result = MessageBox.Show(this, String.Format("Nenhuma das ordens selecionadas está no estado esperado ({0}). Deseja forçar o envio do pedido para a(s) {1} ordem(ns) selecionada(s)?", OrderUtils.Convert(expectedStatus), dataGrid.SelectedRows.Count), "Forçar envio?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (result != DialogResult.Yes)
                    return 0;

                foreach (DataGridViewRow row in dataGrid.SelectedRows)
                {
                    UiOrder order = (UiOrder)row.DataBoundItem;
                    orders.Add(order);
                }
            }

            SendExecReportTo(orders, execType, reportType, text);

            return orders.Count;
        }

        IEnumerable<IUiOrder> GetSelectedOrders()
        {
            return GetSelectedOrders(OrdStatus.Any2);
        }

        /// <summary>
        /// Same status filter as SendExecReportToSelectedRows, but without any prompt. Every
        /// DataBoundItem must be a UiOrder, or the cast throws.
        /// </summary>
        IEnumerable<IUiOrder> GetSelectedOrders(OrdStatus expectedStatus)
        {
            DataGridView dataGrid = SelectedOrderForm.DataGrid;

            List<IUiOrder> orders = new List<IUiOrder>();

            foreach (DataGridViewRow row in dataGrid.SelectedRows)
            {
                UiOrder order = (UiOrder)row.DataBoundItem;

                if (expectedStatus != OrdStatus.Any2 && order.BrokerOrder.OrdStatus != expectedStatus)
                    continue;

                orders.Add(order);
            }

            Log.Info("FrmOrderList.SelectedOrders: {0}", orders);

            return orders;
        }

        #endregion

		/// <summary>
		/// Stores the menu offset, read back through XCoordinate and YCoordinate, then asks the
		/// selected form to open its robot order menu. Failures are logged rather than thrown.
		/// </summary>
		public void ShowRobotOrderMenu(Control control, int x, int y)
		{
			try
			{
				FrmOrderTypeList form = SelectedOrderForm;
				_x = x;
				_y = y;
				form.RobotOrdersDropDownOpening(control, new EventArgs());
			}
			catch (Exception e)
			{
				Log.Exception("Error creating RobotOrder menu", e);
			}
		}

		void btnRobotOrder_Click(object sender, EventArgs e)
		{
			ShowRobotOrderMenu(btnRobotOrder, 0, btnRobotOrder.Height-2);
		}

        /// <summary>
        /// Collects order ids for execution requests: non-group parents, then child orders that are
        /// neither groups, interface orders nor virtual orders. The request is made only for a
        /// non-empty list, with progress shown on the executions filter.
        /// </summary>
        void UpdateExecutionRequests()
		{
			List<string> pids = new List<string>();
			List<string> cids = new List<string>();

			foreach (IUiOrder order in _parentOrders.SelectedOrders)
			{
				if (order.IsGroup)
					continue;

				pids.Add(order.BrokerOrder.OrderID);
			}

			foreach (IUiOrder order in _childOrders.SelectedOrders)
			{
				if (order.IsGroup)
					continue;

                if (DirOrdDataManager.IsInterfaceOrder(order))
                    continue;

                // Virtual child orders are kept out of pids whatever their handling instruction.
                VirtualOrderItem vItem = order as VirtualOrderItem;

				if (vItem != null)
				{
					if (vItem.VirtualOrder != null && vItem.VirtualOrder.OrigHandlInst == HandlInst.Robot)
					{
						cids.Add(vItem.OrderID);
					}
					continue;
				}

				pids.Add(order.OrderID);
			}

			if (pids.Count != 0)
            {
				DirOrdDataManager.RequestExecutions(pids, _executions.UcFilter.UpdateProgress);
            }
		}

		/// <summary>
		/// Requests the child orders of the selected non-group parents. Unlike the execution
		/// request, this call is made even for an empty list.
		/// </summary>
		void UpdateChildRequests()
		{
			List<string> pids = new List<string>();

			foreach (IUiOrder order in _parentOrders.SelectedOrders)
			{
				if (order.IsGroup)
					continue;

				pids.Add(order.BrokerOrder.OrderID);
			}

			DirOrdDataManager.RequestChildOrders(pids, _childOrders.UcFilter.UpdateProgress);
		}

		void dtgParentOrders_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			Log.Warning("Erro de formataçao de Ordem BI: " + e.ToString());
		}

		private void dtgChildOrders_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			Log.Warning("Erro de formataçao de Ordem: " + e.ToString());
		}
		
		private void dtgExecutions_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			Log.Warning("Erro de formataçao de Execução: " + e.ToString());
		}

        /// <summary>
        /// Keeps the UI in step when a section opens or closes. Every change refreshes the bottom
        /// bar; item 0 also toggles the checkbox and the child grid height, and opening item 2
        /// rebuilds the execution filter.
        /// </summary>
        void OnCollapseChanged(welterix.Common.UI.Controls.CollapsePanel panel, int index, welterix.Common.UI.Controls.CollapsePanelItem item)
		{
			switch(index)
			{
				case 0:
				{
					if (item.Collapsed)
					{
						chkShowOnlyChild.Visible = true;
						UpdateChildOrdersHeight();
						UpdateBottomBarButtons();
					}
					else
					{
						// Expanding the parent section hides the checkbox and forces it on. If it
						// was off, chkShowOnlyChild_CheckedChanged runs and the child grid is
						// filtered by the parent selection again.
						chkShowOnlyChild.Visible = false;
						chkShowOnlyChild.Checked = true;
						UpdateChildOrdersHeight();
						UpdateBottomBarButtons();
					}
					break;
				}
				case 1:
				{
					UpdateBottomBarButtons();
					break;
				}
				case 2:
				{
					UpdateBottomBarButtons();
					if(!item.Collapsed)
						UpdateExecVisibleIds();
                    break;
				}
			}
		}

		/// <summary>
		/// With the parent section collapsed, the child grid stops 20 px short of pnlChild's
		/// height. pnlChild also holds chkShowOnlyChild, which is shown in that state.
		/// </summary>
		private void UpdateChildOrdersHeight()
		{
			if (collapsePanel.GetNumItems() == 0)
				return;

			if (collapsePanel.GetItem(0).Collapsed)
                _childOrders.Height = pnlChild.Height - 20;
            else
                _childOrders.Height = pnlChild.Height;
        }

        /// <summary>
        /// Every radio change rebuilds the execution filter. The choice is remembered only when the
        /// user made it, not when UpdateExecutionSelectors set it.
        /// </summary>
        void rbtAllExecutions_CheckedChanged(object sender, EventArgs e)
		{
			UpdateExecVisibleIds();
			if(!_selfUpdate)
				_selectedSelector = Grids.All;
		}

		void rbtParentExecutions_CheckedChanged(object sender, EventArgs e)
		{
			UpdateExecVisibleIds();
			if(!_selfUpdate)
				_selectedSelector = Grids.ParentOrders;
		}

		void rbtChildExecutions_CheckedChanged(object sender, EventArgs e)
		{
			UpdateExecVisibleIds();
			if(!_selfUpdate)
				_selectedSelector = Grids.Orders;
		}

		/// <summary>
		/// Order of steps: restore the radio buttons, refilter the child grid, then refilter the
		/// executions, which read the child grid's selection after that refilter.
		/// </summary>
		void chkShowOnlyChild_CheckedChanged(object sender, EventArgs e)
		{
			UpdateExecutionSelectors();
			UpdateChildVisibleIds();
			UpdateExecVisibleIds();
		}

        /// <summary>
        /// When checked, all radio buttons are usable and the remembered choice is restored; a
        /// remembered Orders choice leaves the current button as it is. When unchecked, only child
        /// executions can be chosen, and that button is checked.
        /// </summary>
        void UpdateExecutionSelectors()
		{
			_selfUpdate = true;
			if (chkShowOnlyChild.Checked)
			{
				rbtAllExecutions.Enabled = true;
				rbtParentExecutions.Enabled = true;
				switch(_selectedSelector)
				{
					case Grids.All:
					{
						rbtAllExecutions.Checked = true;
						break;
					}
					case Grids.ParentOrders:
					{
						rbtParentExecutions.Checked = true;
						break;
					}
				}
			}
			else
			{
				rbtAllExecutions.Enabled = false;
				rbtParentExecutions.Enabled = false;
				rbtChildExecutions.Checked = true;
			}
			_selfUpdate = false;
		}

		int _lastSelectedRowIndex = -1;

        /// <summary>
        /// Resize handlers do nothing while the window is hidden. The parent form only schedules a
        /// relayout; pnlChild first fixes the child grid height, and pnlExecList lays out at once,
        /// both also scheduling a button refresh.
        /// </summary>
        private void dtgParentOrders_Resize(object sender, EventArgs e)
        {
	        if (!Visible)
		        return;

	        _updateControlPositionsSignal.Signal();
        }

        private void pnlChild_Resize(object sender, EventArgs e)
        {
	        if (!Visible)
		        return;

	        UpdateChildOrdersHeight();
	        _updateControlPositionsSignal.Signal();
	        _updateBottomBarButtonsSignal.Signal();
        }

        private void pnlExecList_Resize(object sender, EventArgs e)
        {
	        if (!Visible)
				return;

	        UpdateControlPositions();
	        _updateBottomBarButtonsSignal.Signal();
        }

        private void FrmOrderList_Resize(object sender, EventArgs e)
        {
	        _updateControlPositionsSignal.Signal();
        }

        /// <summary>
        /// Becoming visible with rows but no selection selects the first parent row, which raises
        /// SelectionChanged and fills the dependent grids.
        /// </summary>
        private void FrmOrderList_VisibleChanged(object sender, EventArgs e)
        {
            var visible = this.Visible;
            if (visible)
            {
                if (_parentOrders.DataGrid.SelectedRows.Count == 0 && _parentOrders.DataGrid.Rows.Count != 0)
                    _parentOrders.DataGrid.Rows[0].Selected = true;
            }

            _parentOrders.NotifyVisibleChanged(visible);
        }

		private void OnNewItem(object sender, AddingNewEventArgs e)
		{
			ScheduleUpdateBottomBarButtons();
		}

		private void OnItemChanged(object sender, ListChangedEventArgs e)
		{
		}

		#region Utils

		/// <summary>
		/// Statuses from which a non-BI order may be cancelled. IsValidForDoneForTheDay below has
		/// the same list without PendingTriggerCancel.
		/// </summary>
		private bool IsCancellable(OrdStatus status)
		{
			switch (status)
			{
				case OrdStatus.PendingNew:
				case OrdStatus.New:
				case OrdStatus.PartiallyFilled:
				case OrdStatus.Pending:
				case OrdStatus.PartialPending:
				case OrdStatus.InternalStopAccepted:
				case OrdStatus.InternalStopOnLimit:
				case OrdStatus.PendingTriggerCancel:
				case OrdStatus.PendingMonitoringCancel:
					return true;
				default:
					return false;
			}
		}

        private bool IsValidForDoneForTheDay(OrdStatus status)
        {
            switch (status)
            {
                case OrdStatus.PendingNew:
                case OrdStatus.New:
                case OrdStatus.PartiallyFilled:
                case OrdStatus.Pending:
                case OrdStatus.PartialPending:
                case OrdStatus.InternalStopAccepted:
                case OrdStatus.InternalStopOnLimit:
                case OrdStatus.PendingMonitoringCancel:
                    return true;
                default:
                    return false;
            }
        }

		/// <summary>
		/// Mirrors the enabled dates of the grid that changed onto the other order grid and the
		/// executions filter. The _selfUpdate guard drops the events that these calls raise in
		/// turn. Only the two order grids' filter controls are updated.
		/// </summary>
		private void OnDateFilterChanged(object sender, IEnumerable<DateTime> enabledDates)
		{
			if (_selfUpdate) return;
			_selfUpdate = true;

			if (sender != _parentOrders.DateFilter)
			{
				_parentOrders.DateFilter.SetEnabledItems(enabledDates);
				_parentOrders.UcFilter.UpdateControls(_parentOrders.DateFilter, false);
			}

			if (sender != _childOrders.DateFilter)
			{
				_childOrders.DateFilter.SetEnabledItems(enabledDates);
				_childOrders.UcFilter.UpdateControls(_childOrders.DateFilter, false);
			}

			_executions.DateFilter.SetEnabledItems(enabledDates);

			_selfUpdate = false;
		}

		/// <summary>
		/// Re-posts itself to the UI thread when called from another thread. A null message, null
		/// permissions or the BI permission give the longer section title.
		/// </summary>
		private void OnLogonResponse(object sender, EFSystemLogonResponseMsg msg)
		{
			if(InvokeRequired)
			{
				BeginInvoke(new Deleg<object, EFSystemLogonResponseMsg>(OnLogonResponse), new object[] { sender, msg });
			}
			else
			{
				string title;
				if (msg == null || msg.Permissions == null || (msg.Permissions.Contains("Interface.BI.Enabled")))
					title = "Grupos de Ordens / Ordens BI";
				else
					title = "Grupos de Ordens";

				collapsePanel.GetItem(0).Title = title;
				collapsePanel.UpdateItemAppearance(0);
			}
		}

		#endregion

		#region Helper methods

		/// <summary>
		///	Helper method to send an execution report to a collection of orders
		/// </summary>
		/// <param name="execType">ExecType field of the outgoing execution report</param>
		/// <param name="reportType">
		///		Report type. Choose one of: ExchangeOrder, BiOrder, Execution
		///		Note that different values here cause the server to behave differently. Please consult that source code.
		///	</param>
		/// <param name="orders">Collection of orders in this interface that to be associated with the report</param>
		protected void SendExecReportTo(IEnumerable<IUiOrder> orders, Cs.ExtendedExecType execType, Cs.ReportType reportType, string text)
		{
			// One report is sent per order, and this method never checks the orders' status, so
			// filtering is up to the caller. Text is set only when a non-empty text is given.
			foreach (IUiOrder uiOrder in orders)
			{
				Cs.IOrder order = BuildExecReport(uiOrder);
				order.ReportType = reportType;
				order.ExtExecType = execType;

				if (!string.IsNullOrEmpty(text))
					order.Text = text;

                IServer server = _context.Get<IServer>();
                server.Send(order);
			}

			// The log line names the action and the report type in readable words; unlisted values
			// fall back to the enum name.
			string execTypeText;
			switch (execType)
			{
				case Cs.ExtendedExecType.ExtPastDcTrade:
					execTypeText = Utils.FromControlText(btnCheckPastDcTrade.Text);
					break;
				case Cs.ExtendedExecType.ExtBiManualTrade:
					execTypeText = IQ.BiManualFill8;
					break;
				case Cs.ExtendedExecType.ExtAccept:
					execTypeText = IQ.AcceptNewOrder12;
					break;
				case Cs.ExtendedExecType.ExtAcceptCancel:
					execTypeText = IQ.AcceptCancelOrder12;
					break;
				case Cs.ExtendedExecType.ExtRejectCancel:
					execTypeText = IQ.RejectCancelOrder12;
					break;
				case Cs.ExtendedExecType.ExtAcceptReplace:
					execTypeText = IQ.AcceptReplaceOrder12;
					break;
				case Cs.ExtendedExecType.ExtRejectReplace:
					execTypeText = IQ.RejectReplaceOrder12;
					break;
				default:
					execTypeText = execType.ToString();
					break;
			}

			string reportTypeText;
			switch (reportType)
			{
				case Cs.ReportType.Robot:
					reportTypeText = IQ.RobotOrder;
					break;
				case Cs.ReportType.Execution:
					reportTypeText = IQ.ExecutionAbrev4;
					break;
				case Cs.ReportType.BiOrder:
					reportTypeText = IQ.BiOrder;
					break;
				case Cs.ReportType.Replace:
					reportTypeText = IQ.Replace;
					break;
				case Cs.ReportType.ExchangeOrder:
					reportTypeText = IQ.ExchangeOrder;
					break;
				default:
					reportTypeText = reportType.ToString();
					break;
			}
			Log.Info(IQ.RequestSentToServer + " - " + String.Format(IQ.X0OfX1, execTypeText, reportTypeText));
		}

		/// <summary>
		/// Helper method to build an execution report with the correct linking strategy for a client order
		/// </summary>
		/// <param name="order">The client order to build the report for</param>
		/// <returns>An Execution report with correct linking information</returns>
		protected Cs.IOrder BuildExecReport(IUiOrder order)
		{
			// The report is a new broker order used as an execution report. Cs.IOrder converts
			// implicitly to IFixOrder, so fix refers to the same report.
			IBroker broker = _context.Get<IBroker>();
			Cs.IOrder execReport = (Cs.IOrder)broker.NewOrder();
			IFixOrder fix = execReport;
			Cs.IOrder ord = order as Cs.IOrder;

			execReport.ClOrdID = order.BrokerOrder.ClOrdID;
			// The order id gets the prefix "BI_", so "123" becomes "BI_123". ClOrdID is copied
			// unchanged, and SystemExecID is copied only from orders that are Cs.IOrder and have
			// one set.
			execReport.OrderID = "BI_" + order.OrderID;
			if(ord != null && ord.SystemExecID != null)
				execReport.SystemExecID = ord.SystemExecID;

            if (fix != null)
			{
				fix.MsgType = Fx.MsgType.ExecutionReport;

				// ExecIDs beginning with "s " are not copied.
				if (order.ExecID != null && !order.ExecID.StartsWith("s "))
					fix.ExecID = order.ExecID;
			}

			return execReport;
		}

		/// <summary>
		/// Places the leg window 20 px to the right of topForm, with top edges aligned. A form at
		/// (100, 50) that is 800 px wide puts it at (920, 50).
		/// </summary>
		protected void UpdateFrmBiLegLocation(Form frmBiLeg, Form topForm)
		{
			frmBiLeg.Location = new Point(topForm.Location.X + topForm.Width + 20, topForm.Location.Y);
		}

        #endregion

        #region Control methods

        /// <summary>
        /// Lays out the window from the bottom up. The svr bar spans the bottom inside its margins,
        /// and the collapse panel sits above it, or takes the whole height when svr is disabled.
        /// The executor panel goes at the right edge of pnlChild.
        /// </summary>
        void UpdateControlPositions()
        {
            _childOrders.Width = pnlChild.Width;
            _childOrders.Location = new Point(0, 0);

            Rectangle r = ClientRectangle;

            int botH;

            svr.Top = r.Height - svr.Height - svr.Margin.Vertical;
            // Example: a client height of 600, svr 40 px high, and margins of 3 top and 3 bottom
            // give svr.Top = 600 − 40 − 6 = 554, so the collapse panel is 551 px high.
            botH = svr.Enabled ? svr.Top - svr.Margin.Top : r.Height;
                                                                        
            svr.Left    = svr.Margin.Left;
            svr.Width   = r.Width - svr.Margin.Horizontal;

            collapsePanel.Left = 0;
            collapsePanel.Top = 0;
            collapsePanel.Width = r.Width;
            collapsePanel.Height = botH;

            if (tlpBiExecutor.Visible)
            {
				// The executor panel's bottom sits 20 px below the top of collapse item 1, and it
				// is brought to the front so it is drawn above the other controls.
				int left = pnlChild.Right - tlpBiExecutor.Width;
				tlpBiExecutor.Location = new Point(left, collapsePanel.GetItem(1).Top - tlpBiExecutor.Height + 20);
				tlpBiExecutor.BringToFront();
			}
        }

        #endregion

        #region Designer generated code

        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmOrderList));
			ctxEraseOrder = new System.Windows.Forms.ContextMenuStrip(components);
			tsiHide = new System.Windows.Forms.ToolStripMenuItem();
			tsiRestore = new System.Windows.Forms.ToolStripMenuItem();
			tsiRestoreAllOrders = new System.Windows.Forms.ToolStripMenuItem();
			collapsePanel = new welterix.Common.UI.Controls.CollapsePanel();
			pnlExec = new System.Windows.Forms.Panel();
			pnlExecList = new System.Windows.Forms.Panel();
			lnkUpdateExecutions = new System.Windows.Forms.LinkLabel();
			label1 = new System.Windows.Forms.Label();
			rbtChildExecutions = new System.Windows.Forms.RadioButton();
			rbtParentExecutions = new System.Windows.Forms.RadioButton();
			rbtAllExecutions = new System.Windows.Forms.RadioButton();
			flpButtons = new System.Windows.Forms.FlowLayoutPanel();
			btBuy = new System.Windows.Forms.Button();
			btnBuyDropDown = new System.Windows.Forms.Button();
			btSell = new System.Windows.Forms.Button();
			btnSellDropDown = new System.Windows.Forms.Button();
			btnDetails = new System.Windows.Forms.Button();
			btnReplace = new System.Windows.Forms.Button();
			btnAcceptNew = new System.Windows.Forms.Button();
			btnRejectNew = new System.Windows.Forms.Button();
			btnAcceptCancel = new System.Windows.Forms.Button();
			btnRejectCancel = new System.Windows.Forms.Button();
			btnAcceptReplace = new System.Windows.Forms.Button();
			btnRejectReplace = new System.Windows.Forms.Button();
			btnRobotOrder = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			btnHide = new System.Windows.Forms.Button();
			btnHideExtension = new System.Windows.Forms.Button();
			btnAssignUser = new System.Windows.Forms.Button();
			btnDoneForTheDay = new System.Windows.Forms.Button();
            btnTradeBust = new System.Windows.Forms.Button();
            btnBiManualOrder = new System.Windows.Forms.Button();
            btnCheckPastDcTrade = new System.Windows.Forms.Button();
            pnlChild = new System.Windows.Forms.Panel();
			chkShowOnlyChild = new System.Windows.Forms.CheckBox();
			toolTip = new System.Windows.Forms.ToolTip(components);
			tlpBiExecutor = new System.Windows.Forms.TableLayoutPanel();
			rtbBiExecutor = new System.Windows.Forms.RichTextBox();
			btnResumeBiExecutor = new System.Windows.Forms.Button();
			btnSuspendBiExecutor = new System.Windows.Forms.Button();
			tmBiExecutor = new System.Windows.Forms.Timer(components);
            svr = new StrategyValueRequest();

            ctxEraseOrder.SuspendLayout();
			pnlExec.SuspendLayout();
			flpButtons.SuspendLayout();
			pnlChild.SuspendLayout();
			tlpBiExecutor.SuspendLayout();
			SuspendLayout();
			// 
			// ctxEraseOrder
			// 
			ctxEraseOrder.ImageScalingSize = new Size(24, 24);
			ctxEraseOrder.Items.AddRange(new ToolStripItem[] {
            tsiHide,
            tsiRestore});
			ctxEraseOrder.Name = "ctxUneraseVirtualOrder";
			resources.ApplyResources(ctxEraseOrder, "ctxEraseOrder");
			// 
			// tsiHide
			// 
			tsiHide.Name = "tsiHide";
			resources.ApplyResources(tsiHide, "tsiHide");
			tsiHide.Click += new System.EventHandler(btnHide_Click);
			// 
			// tsiRestore
			// 
			tsiRestore.DropDownItems.AddRange(new ToolStripItem[] {
            tsiRestoreAllOrders});
			tsiRestore.Name = "tsiRestore";
			resources.ApplyResources(tsiRestore, "tsiRestore");
			tsiRestore.DropDownOpening += new System.EventHandler(tsiRestore_DropDownOpening);
			// 
			// tsiRestoreAllOrders
			// 
			tsiRestoreAllOrders.Name = "tsiRestoreAllOrders";
			resources.ApplyResources(tsiRestoreAllOrders, "tsiRestoreAllOrders");
			tsiRestoreAllOrders.Tag = "(all)";
			tsiRestoreAllOrders.Click += new System.EventHandler(tsiRestoreAllOrders_Click);
			// 
			// collapsePanel
			// 
			resources.ApplyResources(collapsePanel, "collapsePanel");
			collapsePanel.Name = "collapsePanel";
			// 
			// pnlExec
			// 
			resources.ApplyResources(pnlExec, "pnlExec");
			pnlExec.Controls.Add(pnlExecList);
			pnlExec.Controls.Add(lnkUpdateExecutions);
			pnlExec.Controls.Add(label1);
			pnlExec.Controls.Add(rbtChildExecutions);
			pnlExec.Controls.Add(rbtParentExecutions);
			pnlExec.Controls.Add(rbtAllExecutions);
			pnlExec.Name = "pnlExec";
			// 
			// pnlExecList
			// 
			resources.ApplyResources(pnlExecList, "pnlExecList");
			pnlExecList.Name = "pnlExecList";
			pnlExecList.Resize += new System.EventHandler(pnlExecList_Resize);
			// 
			// lnkUpdateExecutions
			// 
			resources.ApplyResources(lnkUpdateExecutions, "lnkUpdateExecutions");
			lnkUpdateExecutions.Name = "lnkUpdateExecutions";
			lnkUpdateExecutions.TabStop = true;
			lnkUpdateExecutions.UseCompatibleTextRendering = true;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// rbtChildExecutions
			// 
			resources.ApplyResources(rbtChildExecutions, "rbtChildExecutions");
			rbtChildExecutions.Name = "rbtChildExecutions";
			rbtChildExecutions.UseVisualStyleBackColor = true;
			rbtChildExecutions.CheckedChanged += new System.EventHandler(rbtChildExecutions_CheckedChanged);
			// 
			// rbtParentExecutions
			// 
			resources.ApplyResources(rbtParentExecutions, "rbtParentExecutions");
			rbtParentExecutions.Name = "rbtParentExecutions";
			rbtParentExecutions.UseVisualStyleBackColor = true;
			rbtParentExecutions.CheckedChanged += new System.EventHandler(rbtParentExecutions_CheckedChanged);
			// 
			// rbtAllExecutions
			// 
			resources.ApplyResources(rbtAllExecutions, "rbtAllExecutions");
			rbtAllExecutions.Name = "rbtAllExecutions";
			rbtAllExecutions.UseVisualStyleBackColor = true;
			rbtAllExecutions.CheckedChanged += new System.EventHandler(rbtAllExecutions_CheckedChanged);
			// 
			// flpButtons
			// 
			resources.ApplyResources(flpButtons, "flpButtons");
			flpButtons.Controls.Add(btBuy);
			flpButtons.Controls.Add(btnBuyDropDown);
			flpButtons.Controls.Add(btSell);
			flpButtons.Controls.Add(btnSellDropDown);
			flpButtons.Controls.Add(btnDetails);
			flpButtons.Controls.Add(btnReplace);
			flpButtons.Controls.Add(btnAcceptNew);
			flpButtons.Controls.Add(btnRejectNew);
			flpButtons.Controls.Add(btnAcceptCancel);
			flpButtons.Controls.Add(btnRejectCancel);
			flpButtons.Controls.Add(btnAcceptReplace);
			flpButtons.Controls.Add(btnRejectReplace);
			flpButtons.Controls.Add(btnRobotOrder);
			flpButtons.Controls.Add(btnCancel);
			flpButtons.Controls.Add(btnHide);
			flpButtons.Controls.Add(btnHideExtension);
			flpButtons.Controls.Add(btnAssignUser);
			flpButtons.Controls.Add(btnDoneForTheDay);
			flpButtons.Controls.Add(btnTradeBust);
			flpButtons.Controls.Add(btnBiManualOrder);
			flpButtons.Controls.Add(btnCheckPastDcTrade);
			flpButtons.Name = "flpButtons";
			// 
			// btBuy
			// 
			resources.ApplyResources(btBuy, "btBuy");
			btBuy.Name = "btBuy";
			btBuy.UseVisualStyleBackColor = true;
			btBuy.Click += new System.EventHandler(btnBuy_Click);
			// 
			// btnBuyDropDown
			// 
			resources.ApplyResources(btnBuyDropDown, "btnBuyDropDown");
			btnBuyDropDown.Image = Properties.Resources.dropdown_arrow;
			btnBuyDropDown.Name = "btnBuyDropDown";
			btnBuyDropDown.UseVisualStyleBackColor = true;
			btnBuyDropDown.Click += new System.EventHandler(btnBuyDropDown_Click);
			// 
			// btSell
			// 
			resources.ApplyResources(btSell, "btSell");
			btSell.Name = "btSell";
			btSell.UseVisualStyleBackColor = true;
			btSell.Click += new System.EventHandler(btnSell_Click);
			// 
			// btnSellDropDown
			// 
			resources.ApplyResources(btnSellDropDown, "btnSellDropDown");
			btnSellDropDown.Image = Properties.Resources.dropdown_arrow;
			btnSellDropDown.Name = "btnSellDropDown";
			btnSellDropDown.UseVisualStyleBackColor = true;
			btnSellDropDown.Click += new System.EventHandler(btnSellDropDown_Click);
			// 
			// btnDetails
			// 
			resources.ApplyResources(btnDetails, "btnDetails");
			btnDetails.Image = Properties.Resources.zoom_more_18;
			btnDetails.Name = "btnDetails";
			btnDetails.UseVisualStyleBackColor = true;
			btnDetails.Click += new System.EventHandler(btnDetails_Click);
			// 
			// btnReplace
			// 
			resources.ApplyResources(btnReplace, "btnReplace");
			btnReplace.Name = "btnReplace";
			btnReplace.UseVisualStyleBackColor = true;
			btnReplace.Click += new System.EventHandler(btnReplace_Click);
			// 
			// btnAcceptNew
			// 
			resources.ApplyResources(btnAcceptNew, "btnAcceptNew");
			btnAcceptNew.Name = "btnAcceptNew";
			btnAcceptNew.UseVisualStyleBackColor = true;
			btnAcceptNew.Click += new System.EventHandler(btnAcceptNew_Click);
			// 
			// btnRejectNew
			// 
			resources.ApplyResources(btnRejectNew, "btnRejectNew");
			btnRejectNew.Name = "btnRejectNew";
			btnRejectNew.UseVisualStyleBackColor = true;
			btnRejectNew.Click += new System.EventHandler(btnRejectNew_Click);
			// 
			// btnAcceptCancel
			// 
			resources.ApplyResources(btnAcceptCancel, "btnAcceptCancel");
			btnAcceptCancel.Name = "btnAcceptCancel";
			btnAcceptCancel.UseVisualStyleBackColor = true;
			btnAcceptCancel.Click += new System.EventHandler(btnAcceptCancel_Click);
			// 
			// btnRejectCancel
			// 
			resources.ApplyResources(btnRejectCancel, "btnRejectCancel");
			btnRejectCancel.Name = "btnRejectCancel";
			btnRejectCancel.UseVisualStyleBackColor = true;
			btnRejectCancel.Click += new System.EventHandler(btnRejectCancel_Click);
			// 
			// btnAcceptReplace
			// 
			resources.ApplyResources(btnAcceptReplace, "btnAcceptReplace");
			btnAcceptReplace.Name = "btnAcceptReplace";
			btnAcceptReplace.UseVisualStyleBackColor = true;
			btnAcceptReplace.Click += new System.EventHandler(btnAcceptReplace_Click);
			// 
			// btnRejectReplace
			// 
			resources.ApplyResources(btnRejectReplace, "btnRejectReplace");
			btnRejectReplace.Name = "btnRejectReplace";
			btnRejectReplace.UseVisualStyleBackColor = true;
			btnRejectReplace.Click += new System.EventHandler(btnRejectReplace_Click);
			// 
			// btnRobotOrder
			// 
			resources.ApplyResources(btnRobotOrder, "btnRobotOrder");
			btnRobotOrder.Name = "btnRobotOrder";
			btnRobotOrder.UseVisualStyleBackColor = true;
			btnRobotOrder.Click += new System.EventHandler(btnRobotOrder_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// btnHide
			// 
			resources.ApplyResources(btnHide, "btnHide");
			btnHide.Name = "btnHide";
			btnHide.UseVisualStyleBackColor = true;
			btnHide.Click += new System.EventHandler(btnHide_Click);
			// 
			// btnHideExtension
			// 
			resources.ApplyResources(btnHideExtension, "btnHideExtension");
			btnHideExtension.Name = "btnHideExtension";
			btnHideExtension.UseVisualStyleBackColor = true;
			btnHideExtension.Click += new System.EventHandler(btnEraseExtension_Click);
			// 
			// btnAssignUser
			// 
			resources.ApplyResources(btnAssignUser, "btnAssignUser");
			btnAssignUser.Image = Properties.Resources.users_icon_16;
			btnAssignUser.Name = "btnAssignUser";
			btnAssignUser.UseVisualStyleBackColor = true;
			btnAssignUser.Click += new System.EventHandler(btnAssignUser_Click);
			// 
			// btnDoneForTheDay
			// 
			resources.ApplyResources(btnDoneForTheDay, "btnDoneForTheDay");
			btnDoneForTheDay.Image = Properties.Resources.done_for_the_day;
			btnDoneForTheDay.Name = "btnDoneForTheDay";
			btnDoneForTheDay.UseVisualStyleBackColor = true;
			btnDoneForTheDay.Click += new System.EventHandler(btnDoneForTheDay_Click);
			// 
			// btnTradeBust
			// 
			resources.ApplyResources(btnTradeBust, "btnTradeBust");
			btnTradeBust.Image = Properties.Resources.undo;
			btnTradeBust.Name = "btnTradeBust";
			btnTradeBust.UseVisualStyleBackColor = true;
			btnTradeBust.Click += new System.EventHandler(btnTradeBust_Click);
			// 
			// btnBiManualOrder
			// 
			resources.ApplyResources(btnBiManualOrder, "btnBiManualOrder");
			btnBiManualOrder.Image = Properties.Resources.add_blue;
			btnBiManualOrder.Name = "btnBiManualOrder";
			btnBiManualOrder.UseVisualStyleBackColor = true;
			btnBiManualOrder.Click += new System.EventHandler(btnBiManualOrder_Click);
			// 
			// btnCheckPastDcTrade
			// 
			resources.ApplyResources(btnCheckPastDcTrade, "btnCheckPastDcTrade");
			btnCheckPastDcTrade.Image = Properties.Resources.refresh;
			btnCheckPastDcTrade.Name = "btnCheckPastDcTrade";
			btnCheckPastDcTrade.UseVisualStyleBackColor = true;
			btnCheckPastDcTrade.Click += new System.EventHandler(btnCheckPastDcTrade_Click);
			// 
			// pnlChild
			// 
			resources.ApplyResources(pnlChild, "pnlChild");
			pnlChild.Controls.Add(chkShowOnlyChild);
			pnlChild.Name = "pnlChild";
			pnlChild.Resize += new System.EventHandler(pnlChild_Resize);
			// 
			// chkShowOnlyChild
			// 
			resources.ApplyResources(chkShowOnlyChild, "chkShowOnlyChild");
			chkShowOnlyChild.BackColor = Color.White;
			chkShowOnlyChild.Checked = true;
			chkShowOnlyChild.CheckState = CheckState.Checked;
			chkShowOnlyChild.Name = "chkShowOnlyChild";
			chkShowOnlyChild.UseVisualStyleBackColor = false;
			chkShowOnlyChild.CheckedChanged += new System.EventHandler(chkShowOnlyChild_CheckedChanged);
			// 
			// tlpBiExecutor
			// 
			resources.ApplyResources(tlpBiExecutor, "tlpBiExecutor");
			tlpBiExecutor.Controls.Add(rtbBiExecutor, 2, 0);
			tlpBiExecutor.Controls.Add(btnResumeBiExecutor, 0, 0);
			tlpBiExecutor.Controls.Add(btnSuspendBiExecutor, 1, 0);
			tlpBiExecutor.Name = "tlpBiExecutor";
			// 
			// rtbBiExecutor
			// 
			rtbBiExecutor.BorderStyle = BorderStyle.None;
			resources.ApplyResources(rtbBiExecutor, "rtbBiExecutor");
			rtbBiExecutor.Name = "rtbBiExecutor";
			// 
			// btnResumeBiExecutor
			// 
			resources.ApplyResources(btnResumeBiExecutor, "btnResumeBiExecutor");
			btnResumeBiExecutor.Image = Properties.Resources.play_button;
			btnResumeBiExecutor.Name = "btnResumeBiExecutor";
			btnResumeBiExecutor.UseVisualStyleBackColor = true;
			btnResumeBiExecutor.Click += new System.EventHandler(btnResumeBiExecutor_Click);
			// 
			// btnSuspendBiExecutor
			// 
			resources.ApplyResources(btnSuspendBiExecutor, "btnSuspendBiExecutor");
			btnSuspendBiExecutor.Image = Properties.Resources.pause_button;
			btnSuspendBiExecutor.Name = "btnSuspendBiExecutor";
			btnSuspendBiExecutor.UseVisualStyleBackColor = true;
			btnSuspendBiExecutor.Click += new System.EventHandler(btnSuspendBiExecutor_Click);
			// 
			// tmBiExecutor
			// 
			tmBiExecutor.Interval = 1000;
			tmBiExecutor.Tick += new System.EventHandler(tmBiExecutor_Tick);
			// 
			// svr
			//
			resources.ApplyResources(svr, "svr");
			svr.BackColor = SystemColors.Info;
			svr.Name = "svr";
			svr.AutoUpdate = true;
			svr.RequestHighFreqyHeartbeats = false;
			svr.RequestMdFeedingIfAvailable = false;
			svr.SingleLine = false;
			svr.SyncControl = this;
			// 
			// FrmOrderList
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = Color.White;
			Controls.Add(tlpBiExecutor);
			Controls.Add(svr);
			Controls.Add(pnlChild);
			Controls.Add(pnlExec);
			Controls.Add(flpButtons);
			Controls.Add(collapsePanel);
			Name = "FrmOrderList";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmOrderList_FormClosing);
			FormClosed += new System.Windows.Forms.FormClosedEventHandler(FrmOrderList_FormClosed);
			Load += new System.EventHandler(FrmOrderList_Load);
			VisibleChanged += new System.EventHandler(FrmOrderList_VisibleChanged);
			Resize += new EventHandler(FrmOrderList_Resize);
			ctxEraseOrder.ResumeLayout(false);
			pnlExec.ResumeLayout(false);
			pnlExec.PerformLayout();
			flpButtons.ResumeLayout(false);
			flpButtons.PerformLayout();
			pnlChild.ResumeLayout(false);
			pnlChild.PerformLayout();
			tlpBiExecutor.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btSell;
		private System.Windows.Forms.Button btnDetails;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btBuy;
		private System.Windows.Forms.Button btnHideExtension;
		private System.Windows.Forms.Button btnHide;
		private System.Windows.Forms.ContextMenuStrip ctxEraseOrder;
		private System.Windows.Forms.ToolStripMenuItem tsiHide;
		private System.Windows.Forms.ToolStripMenuItem tsiRestore;
		private System.Windows.Forms.ToolStripMenuItem tsiRestoreAllOrders;
		private welterix.Common.UI.Controls.CollapsePanel collapsePanel;
		private System.Windows.Forms.Panel pnlExec;
		private System.Windows.Forms.FlowLayoutPanel flpButtons;
		private System.Windows.Forms.Button btnAcceptNew;
		private System.Windows.Forms.Button btnRejectNew;
		private System.Windows.Forms.Button btnRejectCancel;
		private System.Windows.Forms.Button btnAcceptCancel;
		private System.Windows.Forms.Button btnAcceptReplace;
		private System.Windows.Forms.Button btnRejectReplace;
		private System.Windows.Forms.Button btnRobotOrder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbtChildExecutions;
		private System.Windows.Forms.RadioButton rbtParentExecutions;
		private System.Windows.Forms.RadioButton rbtAllExecutions;
		private System.Windows.Forms.LinkLabel lnkUpdateExecutions;
		private System.Windows.Forms.Panel pnlExecList;
		private System.Windows.Forms.Panel pnlChild;
		private System.Windows.Forms.CheckBox chkShowOnlyChild;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Button btnBuyDropDown;
		private System.Windows.Forms.Button btnSellDropDown;
		private System.Windows.Forms.Button btnAssignUser;
		private System.Windows.Forms.Button btnDoneForTheDay;
		private System.Windows.Forms.Button btnTradeBust;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btnBiManualOrder;
		private System.Windows.Forms.Button btnCheckPastDcTrade;
		private StrategyValueRequest svr;
		private System.Windows.Forms.RichTextBox rtbBiExecutor;
		private System.Windows.Forms.TableLayoutPanel tlpBiExecutor;
		private System.Windows.Forms.Button btnResumeBiExecutor;
		private System.Windows.Forms.Button btnSuspendBiExecutor;
		/// <summary>
		/// Fires every 1000 ms (set in InitializeComponent) while enabled, and each tick rebuilds
		/// the executor panel text.
		/// </summary>
		private System.Windows.Forms.Timer tmBiExecutor;

		#region event handlers

		/// <summary>
		/// Handles a click on a robot order template. Two selected orders forming a side pair, with
		/// a strategy that supports a hedge at the robot client's protocol version, may become one
		/// hedged ticket. Otherwise the selection goes to a single ticket or to a multi-edit grid.
		/// </summary>
		internal void OnRobotOrderItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;

			VoQuickOrderNode node = (VoQuickOrderNode)item.Tag;

			IList<IUiOrder> selectedOrders = SelectedOrders.ToList();

			bool isSell = false, isBuy = false;

			bool sellBuy = false, buySell = false;

			// The side tests run only with more than one selected order. hasHedge needs isBuy and
			// sellBuy, and hasInvertedHedge needs isSell and buySell, as computed here.
			if (selectedOrders.Count > 1)
			{
				isBuy = selectedOrders[0].Side == IQ.Buy1 || selectedOrders[0].Side == "C-";
				isSell = selectedOrders[0].Side == IQ.Sell1 || selectedOrders[1].Side == "Vd";

				sellBuy = selectedOrders[1].Side == IQ.Sell1 || selectedOrders[1].Side == "Vd";
				buySell = selectedOrders[1].Side == IQ.Buy1 || selectedOrders[1].Side == "C-";
			}

			bool hasHedge = isBuy && sellBuy;
			bool hasInvertedHedge = isSell && buySell;

			int version = ClientManager.RobotClient.ProtocolVersion;

			if (selectedOrders.Count == 2
			    && (hasHedge || hasInvertedHedge)
			    && FrmVWap.Handles(node.UiStrategy)
			    && FrmVWap.HasHedge(node.UiStrategy, version))
			{
				UpdateHedgeSymbol();

				FrmMultiOptionMessageBox optionForm = new FrmMultiOptionMessageBox();
				optionForm.Title = IQ.HedgeSymbolTitle;
				optionForm.MainText = IQ.CreateSingleOrderWithHedge;
				optionForm.AddOption(IQ.CreateSingleOrder, 
				                     string.Format(IQ.MainSymbolXSideY, _mainSymbol.Symbol, _mainSymbol.Side) 
				                     + Environment.NewLine + string.Format(IQ.HedgeSymbolXSideY, _hedgeSymbol.Symbol, _hedgeSymbol.Side),
				                     _mainSymbol);
				optionForm.AddOption(IQ.InvertSymbols, 
				                     string.Format(IQ.MainSymbolXSideY, _hedgeSymbol.Symbol, _hedgeSymbol.Side) 
				                     + Environment.NewLine + string.Format(IQ.HedgeSymbolXSideY, _mainSymbol.Symbol, _mainSymbol.Side),
				                     _hedgeSymbol,
				                     Properties.Resources.invert_icon);
				// Each option carries user data: the first carries _mainSymbol, the second
				// _hedgeSymbol, and the third null. A null choice or Cancel falls through to the
				// ordinary path below.
				optionForm.AddOption(IQ.CreateTwoIndependentOrders, null, null, Properties.Resources.close_icon);

				DialogResult dialogResult = optionForm.ShowDialog(this);

				if (dialogResult != DialogResult.Cancel)
				{
					object result = optionForm.SelectedItemUserData;
					if (result != null)
					{
						// Picking the inverted option swaps main and hedge before the hedged
						// ticket is placed.
						if(result != _mainSymbol)
						{
							OnInvertSymbol();
						}
						PlaceSingleRobotOrder(item, IQ.CreatedByQuickOrderAlgorithButton, true);
						return;
					}
				}
			}
			
			// A single order, or a strategy that Utils.IsNotDirectional2 accepts, goes to one
			// ticket. Several orders with any other strategy go to the multi-edit grid, one row
			// each.
			if(selectedOrders.Count <= 1 || Utils.IsNotDirectional2(node.UiStrategy))
			{
				PlaceSingleRobotOrder(item, IQ.CreatedByQuickOrderAlgorithButton,false);
			}
			else
			{
				PlaceMultiEditRobotOrder(item, IQ.CreatedByQuickOrderAlgorithButton);
			}
		}

		public void OnInvertSymbol()
		{
			var auxSymbol = _mainSymbol;
			_mainSymbol = _hedgeSymbol;
			_hedgeSymbol = auxSymbol;
		}

		/// <summary>
		/// Maps the two last clicked row indexes back to the selected orders, so the first clicked
		/// order becomes the main symbol and the second the hedge. If either index no longer
		/// matches a selected row, selection order is used instead. With fewer than two tracked
		/// clicks, selection order is used as well.
		/// </summary>
		private void UpdateHedgeSymbol()
		{
			var selectedUiOrders = SelectedOrders.ToList();

			if (_clickedRowIndices.Count == 2)
			{
				int firstClickedRowIndex = _clickedRowIndices[0];
				int secondClickedRowIndex = _clickedRowIndices[1];

				var firstSelectedOrder = selectedUiOrders.FirstOrDefault(order =>
					_parentOrders.DataGrid.Rows.IndexOf(_parentOrders.DataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => row.DataBoundItem == order)) == firstClickedRowIndex);
				var secondSelectedOrder = selectedUiOrders.FirstOrDefault(order =>
					_parentOrders.DataGrid.Rows.IndexOf(_parentOrders.DataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => row.DataBoundItem == order)) == secondClickedRowIndex);

				if (firstSelectedOrder != null && secondSelectedOrder != null)
				{
					_mainSymbol = firstSelectedOrder;
					_hedgeSymbol = secondSelectedOrder;
				}
				else
				{
					_mainSymbol = selectedUiOrders[0];
					_hedgeSymbol = selectedUiOrders[1];
				}
			}
			else
			{
				_mainSymbol = selectedUiOrders[0];
				_hedgeSymbol = selectedUiOrders[1];
			}
		}

		/// <summary>
		/// Header clicks (index -1) are ignored. Re-clicking a row moves it to the end, and only
		/// the last two stay. Example: clicks on rows 3 and 5 give [3, 5]; clicking 3 gives [5, 3];
		/// clicking 7 then gives [3, 7].
		/// </summary>
		private void dtgParentOrders_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			int currentRow = e.RowIndex;
			if (currentRow >= 0)
			{
				if (_clickedRowIndices.Contains(currentRow))
					_clickedRowIndices.Remove(currentRow);
				_clickedRowIndices.Add(currentRow);

				if (_clickedRowIndices.Count > 2)
				{
					_clickedRowIndices.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// With two selected orders and two tracked clicks, records the pair of symbols in click
		/// order, first clicked first. If either click no longer matches a selected row, nothing is
		/// added.
		/// </summary>
		private void TrackSelectedOrderPairs()
		{
			var selectedOrders = SelectedOrders;
			if (selectedOrders.Count == 2 && _clickedRowIndices.Count == 2)
			{
				int firstSelectedIndex = _clickedRowIndices[0];
				int secondSelectedIndex = _clickedRowIndices[1];

				var firstSelectedOrder = selectedOrders.FirstOrDefault(order =>
					_parentOrders.DataGrid.Rows.IndexOf(_parentOrders.DataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => row.DataBoundItem == order)) == firstSelectedIndex);
				var secondSelectedOrder = selectedOrders.FirstOrDefault(order =>
					_parentOrders.DataGrid.Rows.IndexOf(_parentOrders.DataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => row.DataBoundItem == order)) == secondSelectedIndex);

				if (firstSelectedOrder != null && secondSelectedOrder != null)
				{
					_selectedRowPairs.Add(new Tuple<string, string>(firstSelectedOrder.Symbol, secondSelectedOrder.Symbol));
				}
			}
		}

		/// <summary>
		/// Makes the same choice between a single ticket and multi-edit as OnRobotOrderItemClicked,
		/// but without the hedge dialog and with a different creator text.
		/// </summary>
		internal void OnTsiAlgorithmItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;

			VoQuickOrderNode node = (VoQuickOrderNode)item.Tag;

			IList<IUiOrder> selectedOrders = SelectedOrders.ToList();
			
			if(selectedOrders.Count <= 1 || Utils.IsNotDirectional2(node.UiStrategy))
			{
				PlaceSingleRobotOrder(item, IQ.CreatedByQuickOrderTsiShortCut, false);
			}
			else
			{
				PlaceMultiEditRobotOrder(item, IQ.CreatedByQuickOrderTsiShortCut);
			}
		}

		/// <summary>
		/// Builds one algorithm ticket from the parent grid. The first entry of its SelectedRows
		/// gives the side, price, account and text. The selected orders are then mapped to legs,
		/// leg quantities are filled, and a leg assignment window opens beside the ticket.
		/// </summary>
		private void PlaceSingleRobotOrder(ToolStripMenuItem item, string createBy, bool hasHedge)
		{
			VoQuickOrderNode node = (VoQuickOrderNode)item.Tag;

			DataGridView dataGrid = _parentOrders.DataGrid;

			Stopwatch stopwatch = Stopwatch.StartNew();

			IList<IUiOrder> selectedOrders = SelectedOrders.ToList();

			if(Log.HasTrace)
				Log.Trace(string.Format("FrmOrderList.PlaceSingleRobotOrder() - {0}", createBy));

			if (dataGrid.SelectedRows.Count == 0)
			{
				Log.Error("Nenhuma ordem BI selecionada.");
				return;
			}

			var parent = (UiOrder)dataGrid.SelectedRows[0].DataBoundItem;
			var broke = parent.BrokerOrder;
			
			OrderSide edOrderSide;
			// With a hedge, the side comes from the chosen main order instead of the first
			// selected row.
			if (!hasHedge)
			{
				edOrderSide = Utils.ToEfFixWithConversion(broke.Side);
			}
			else
			{
				edOrderSide = Utils.ToEfFixWithConversion(_mainSymbol.SideValue);
			}

			PermissionSet permissionSet = _context.Get<PermissionSet>();

			// Without the multileg permission, several selected orders need the user's OK and are
			// cut down to the first one; Cancel stops here.
			if (!permissionSet.Has("Interface.BI.Robot.AssignMultileg") && selectedOrders.Count > 1)
			{
				DialogResult result = MessageBox.Show(this, IQ.NoBiRobotAssignMultilegPermission, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (result != DialogResult.OK)
					return;
				selectedOrders = new List<IUiOrder>(new []{ selectedOrders[0] });
			}
			
			Core.FrmOrder parentFrm = OrderFormBuilder.BuildFrmOrder(node, OrderSide.Undefined, _context);
			if (parentFrm == null) return;

			// A new VirtualOrder is built from the template, and ConfigureVo applies the parent's
			// times and fields to it rather than to node.VirtualOrder.
			VirtualOrder voCopy = new VirtualOrder(node.VirtualOrder);
			ConfigureVo(null, voCopy, parent, hasHedge);

			parentFrm.OrigHandlInst = HandlInst.Manual;
			parentFrm.ImportVirtualOrder(voCopy, node.UiStrategy, false);

			if (edOrderSide != OrderSide.Undefined)
				parentFrm.Side = edOrderSide;

			List<IUiOrder> openOrders = new List<IUiOrder>();
			// FindOrderIdAlocation returns one order id per leg, empty where no order fits. The
			// non-empty ids become the ticket's parent ids.
			List<string> alocation = FrmBiLegAssignment.FindOrderIdAlocation(parentFrm.ActiveOrderForm, selectedOrders, ref openOrders);

			foreach (string parentId in alocation)
			{
				if (!String.IsNullOrEmpty(parentId))
					parentFrm.ParentOrderIDs.Add(parentId);
			}

			if (IsValidPx(parent))
				parentFrm.ActiveOrderForm.PriceLimit = parent.Price.Value;

			List<UiBiOrder> sortedBi = new List<UiBiOrder>(alocation.Count);
			List<string> sortedSymbols = new List<string>(alocation.Count);
			List<OrderSide> sortedSides = new List<OrderSide>(alocation.Count);

			// Every strategy except DirectOtd and DirectOtd2 accepts legs with no order: an empty
			// or unmatched id gives a null placeholder that keeps the leg positions. For those two
			// strategies, such legs are dropped instead.
			bool flexPrice = parentFrm.Strategy != UiStrategy.DirectOtd2 && parentFrm.Strategy != UiStrategy.DirectOtd;
			
			for (int i = 0; i < alocation.Count; ++i)
			{
				string orderId = alocation[i];
				if (string.IsNullOrEmpty(orderId) && flexPrice)
				{
					sortedBi.Add(null);
				}
				else
				{
					UiBiOrder order = null;

					for (int j = 0; j < selectedOrders.Count; ++j)
					{
						if (selectedOrders[j].OrderID == orderId)
						{
							order = selectedOrders[j] as UiBiOrder;
							break;
						}
					}

					if (order == null)
					{
						if (flexPrice)
						{
							sortedBi.Add(null);
						}
					}
					else
					{
						sortedBi.Add(order);
					}
				}
			}

			// Placeholders get an empty symbol and side 0.
			for (int i = 0; i < sortedBi.Count; ++i)
			{
				var order = sortedBi[i];
				if (order == null)
				{
					sortedSymbols.Add("");
					sortedSides.Add(0);
				}
				else
				{
					if (!string.IsNullOrEmpty(order.Symbol))
					{
						sortedSymbols.Add(order.Symbol);
					}
					sortedSides.Add(Utils.ToEfFixWithConversion(order.SideValue));
				}
			}

			// For the two strategies without flexible legs, every symbol must be the same, or an
			// error box ends the method.
			bool allEqualSym = sortedSymbols.All(s => s == sortedSymbols.First());
			if(!flexPrice && !allEqualSym)
			{
				MessageBox.Show(this, IQ.CrossTwapSymbolMismatch,
				                FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			parentFrm.ActiveOrderForm.Symbols = sortedSymbols;
			parentFrm.ActiveOrderForm.Sides = sortedSides;

			// Quantities are set leg by leg, using each leg's index. An error in one leg is
			// logged, and the remaining legs continue.
			for (int i = 0; i < sortedBi.Count; ++i)
			{
				try
				{
					var order = sortedBi[i];
					if (order == null)
						continue;

					ConfigureFrmOrder(i, parentFrm.ActiveOrderForm, order);
				}
				catch (Exception ex)
				{
					Log.Exception("Unexpected error assigning qty for leg #{0}", ex, i);
				}
			}

			// A trading client's separated accounts win over the parent's account.
			if (parent.Client is TradingClient trClient && !string.IsNullOrEmpty(trClient.SeparatedAccounts))
				parentFrm.ActiveOrderForm.ClientAccount = trClient.SeparatedAccounts;
			else
			if (broke.Account != null)
				parentFrm.ActiveOrderForm.ClientAccount = broke.Account;

			// The ticket gets every selected parent row, even when the permission check above kept
			// only one order for the legs.
			var parents = new List<IUiOrder>(dataGrid.SelectedRows.Count);

			for (var i = 0; i < dataGrid.SelectedRows.Count; i++)
			{
				UiOrder order = (UiOrder)dataGrid.SelectedRows[i].DataBoundItem;
				parents.Add(order);
			}
			parentFrm.ActiveOrderForm.SetParentOrders(parents);

			if (!string.IsNullOrEmpty(broke.Text))
				parentFrm.UserText = broke.Text.Replace("\n", Environment.NewLine);

			if (parentFrm.ActiveOrderForm != null)
            {
				parentFrm.ActiveOrderForm.LoadInterfaceInvisibleControls();
				parentFrm.ActiveOrderForm.Visible = true;
				parentFrm.ForceUpdateSize();
			}

			parentFrm.NewVirtualOrder();

			var tempForm = ControlUtils.GetTopLevelForm(parentFrm);

			parentFrm.Visible = true;
			tempForm.Show(this);

			WindowManager.AddNewFloattingWindow(parentFrm);

			Log.Trace(string.Format("FrmOrderList.PlaceSingleRobotOrder() - {0} - Created In: {1}", createBy, Print.PrintTime(stopwatch)));

			// The leg window is linked to the ticket, placed to the right of it, and given the leg
			// ids after it is shown.
			FrmBiLegAssignment biLegAssignmentForm = new FrmBiLegAssignment(parentFrm, selectedOrders, _mainSymbol);
			parentFrm.AddLinkedForm(biLegAssignmentForm);
			biLegAssignmentForm.StartPosition = FormStartPosition.Manual;
			UpdateFrmBiLegLocation(biLegAssignmentForm, tempForm);
			biLegAssignmentForm.Show(this);

			parentFrm.Activate();
			tempForm.Activate();
			biLegAssignmentForm.Activate();

			biLegAssignmentForm.AssignOrderIds(alocation);

			// Pads ParentOrderIDs with empty strings up to the number of legs, so each leg has an
			// entry.
			if (parentFrm.ActiveOrderForm != null)
			{
				int count = parentFrm.ActiveOrderForm.LegsDescription.Count();
				while (parentFrm.ParentOrderIDs.Count < count)
					parentFrm.ParentOrderIDs.Add("");
			}

			// Pending messages are processed before the size update is scheduled, and the leg
			// window is then placed again next to the ticket.
			Application.DoEvents();
			parentFrm.ScheduleUpdateSize();

			if (biLegAssignmentForm != null)
            {
				UpdateFrmBiLegLocation(biLegAssignmentForm, tempForm);
			}
		}

		/// <summary>
		/// Builds a multi-edit ticket with one row per selected parent. Each row is a new virtual
		/// order built from the template and filled with that parent's symbol, account, side,
		/// price, quantity and times. The Symbol, Side and OrderQty columns are made editable.
		/// </summary>
		private void PlaceMultiEditRobotOrder(ToolStripMenuItem item, string createBy)
		{
			if(Log.HasTrace)
				Log.Trace(string.Format("FrmOrderList.PlaceSingleRobotOrder() - {0}", createBy));

			VoQuickOrderNode node = (VoQuickOrderNode)item.Tag;
			VirtualOrder template = node.VirtualOrder;

			DataGridView dataGrid = _parentOrders.DataGrid;
			UiStrategy origStrategy = node.UiStrategy;

			Core.FrmOrder parentFrm = OrderFormBuilder.BuildMultiEditCreateFrmOrder(node, OrderSide.Undefined, _context);
			if (parentFrm == null) return;

			FrmMultiEdit frmMultiEdit = (FrmMultiEdit)parentFrm.MultiEdit;

			VoMultiEdit megl = (VoMultiEdit)frmMultiEdit.MultiEditGroup;
			megl.ClOrdIdAction = DataManager.ClOrdIdActions.BiMultiEditImport;

			parentFrm.OrigHandlInst = HandlInst.Manual;

			megl.BeforeInsertItems();
			using (frmMultiEdit.SelfUpdateLock.CreateLock())
			{
				int count = dataGrid.SelectedRows.Count;
				List<IUiOrder> sortedSelected = new List<IUiOrder>(count);
				DataGridViewSelectedRowCollection selectedItems = dataGrid.SelectedRows;
				List<DataGridViewRow> rows = new List<DataGridViewRow>(selectedItems.Count);
				foreach (DataGridViewRow row in selectedItems)
				{
					rows.Add(row);
				}
				// SelectedRows order can differ from display order, so the rows are sorted by grid
				// index and the multi-edit rows follow the grid from top to bottom.
				rows.Sort((a, b) => a.Index - b.Index);
				foreach (DataGridViewRow row in rows)
				{
					UiOrder order = (UiOrder)row.DataBoundItem;
					sortedSelected.Add(order);
				}

				bool hasPx = false;
				for (int i = 0; i < sortedSelected.Count; ++i)
				{
					VirtualOrder vo = new VirtualOrder(template);

					IUiOrder order = sortedSelected[i];

					ArrayUtils.SetElems(vo.Symbols, new[] { order.Symbol });

					// The client account is set in both account lists.
					ArrayUtils.SetElems(vo.BVSPAccounts, new string[] { order.ClientAccount });
					ArrayUtils.SetElems(vo.BMFAccounts, new string[] { order.ClientAccount });

					((IxnoZa.Structures.Order)vo).OrderSide = Utils.ToEfFix(order.SideValue);

					// PriceLimit is set only for orders with a usable price. One such order is
					// enough to make the column editable.
					if (IsValidPx(order))
					{
						hasPx = true;
						vo.PriceLimit = order.Price.Value;
					}
					vo.OrderID = order.OrderID;
					vo.UseFraction = true;
					((IxnoZa.Structures.Order)vo).OrderQty = (Int64)order.OrderQty.Value;

					ConfigureVo(frmMultiEdit, vo, order, false);

					DataRow row = frmMultiEdit.DataTable.NewRow();
					// The new row is created with index i. BI rows then get their remaining
					// quantity through ConfigureFrmOrder, on leg 0 of the row's own ticket.
					VoMultiEditItem meItem = megl.CreateNewVoItem(row, vo, origStrategy, false, true, i);

					UiBiOrder uiBi;
					if((uiBi = order as UiBiOrder) != null)
						ConfigureFrmOrder(0, meItem.FrmOrder.ActiveOrderForm, uiBi);
				}

				frmMultiEdit.UpdateInitialColumns();

				frmMultiEdit.SetColumnEditable("Symbol", true);
				frmMultiEdit.SetColumnEditable("Side", true);
				frmMultiEdit.SetColumnEditable("OrderQty", true);
				if(hasPx)
					frmMultiEdit.SetColumnEditable("PriceLimit", true);

				// The inserts are bracketed by BeforeInsertItems and AfterInsertItems, inside the
				// multi-edit's self-update lock.
				megl.AfterInsertItems();
			}

			var tempForm = ControlUtils.GetTopLevelForm(parentFrm);
			parentFrm.NewVirtualOrder();
			parentFrm.Show();

			if (parentFrm.ActiveOrderForm != null)
            {
				parentFrm.ActiveOrderForm.LoadInterfaceInvisibleControls();
				parentFrm.ForceUpdateSize();
				parentFrm.ActiveOrderForm.Visible = true;
			}

			tempForm.Show();
			tempForm.Activate();
		}

		/// <summary>
		/// A price counts when it is set and not zero. A zero price still counts unless the
		/// symbol's info exists and forbids negative prices, so price 0 with no info is valid,
		/// while price 0 on a NoNegativePrice symbol is not.
		/// </summary>
		private bool IsValidPx(IUiOrder order)
		{
			if (order.Price == null)
				return false;

			if (Math.Abs(order.Price.Value) > 1e-10)
				return true;

			var info = DataManager.GetInfo(order.Symbol);
			if (info == null || !info.NoNegativePrice)
				return true;

			return false;
		}

		#region Helper methods

		/// <summary>
		/// Copies timing and execution fields from the parent's broker order onto the virtual
		/// order. Orders that are not IFixOrder leave vo unchanged.
		/// </summary>
		private void ConfigureVo(FrmMultiEdit frmMultiEdit, VirtualOrder vo, IUiOrder uiOrder, bool hasHedge)
		{
			var baseOrder = uiOrder.BrokerOrder;

			if (baseOrder is IFixOrder broker)
			{
                DateTime today=DateTime.Today;

				// Only the time of day is kept, and it is moved to today: an effective time of
				// 10:30 local on an earlier day starts the order at 10:30 today.
				DateTime orderStart = broker.EffectiveTime;
				if (orderStart != DateTime.MinValue)
				{
                    orderStart = orderStart.ToLocalTime();
					vo.StartTime = today.Add(orderStart.TimeOfDay);
				}

				// With a hedge, the hedge order's symbol becomes the first hedge symbol, either
				// replacing the existing one or being added.
				if (hasHedge)
				{
					if (vo.HedgeSymbols.Count > 0)
						vo.HedgeSymbols[0] = _hedgeSymbol.Symbol;
					else
						vo.HedgeSymbols.Add(_hedgeSymbol.Symbol);
				}

				// The end time needs both a time in force and an expire time. The multi-edit then
				// lets users edit the EndTime column.
				DateTime orderEnd = broker.ExpireTime;
				if (broker.TimeInForce != TimeInForce.Unset && orderEnd != DateTime.MinValue)
				{
                    orderEnd = orderEnd.ToLocalTime();
					vo.Endtime = today.Add(orderEnd.TimeOfDay);
					if (frmMultiEdit != null)
						frmMultiEdit.SetColumnEditable("EndTime", true);
				}

				// A date with a time part becomes the end day time, converted to local time. A
				// date without a time part is completed with orderEnd's time of day, which is
				// local only when the branch above converted it.
				DateTime scheduled = broker.ExpireDate;
				if (scheduled != DateTime.MinValue)
				{
					var time = scheduled.TimeOfDay;
					if (time.Ticks != 0 || scheduled == DateTime.MinValue)
						vo.EndDayTime = scheduled.ToLocalTime();
					else
						vo.EndDayTime = scheduled.ToLocalTime().Date.Add(orderEnd.TimeOfDay);
				}

				// MaxFloor is rounded to the nearest whole number: 150.4 gives 150, and 150.5
				// gives 151.
				double maxShow = broker.FieldSet.GetDouble(FieldTag.MaxFloor, Double.NaN);
				if (!Double.IsNaN(maxShow))
				{
					ArrayUtils.SetElem(vo.MaxShows, 0, (long)(maxShow + 0.5), 0L);
				}

				// The aggressive price is set only if present, and a missing proclaim flag counts
				// as false.
				double aggressivePrice = broker.FieldSet.GetDoubleOrMinValue(ProtocolFieldMap.AggressivePrice);
				if(aggressivePrice != Double.MinValue)
					vo.PriceLimit2 = aggressivePrice;

				var aggressiveProclaim = broker.FieldSet.GetBool(ProtocolFieldMap.AggressiveProclaim);
				vo.AggressiveProclaim = aggressiveProclaim ?? false;
			}
		}

		/// <summary>
		/// Sets leg i of an order form from a BI order: the remaining quantity, the cash quantity
		/// if any, and an optional round-lot prompt. Nothing is set if the user cancels the prompt.
		/// </summary>
		private void ConfigureFrmOrder(Int32 i, IOrderForm frm, UiBiOrder uiBiOrder)
		{
			long quantity = long.MinValue;
			double cashQuantity = double.NaN;

			if (uiBiOrder != null)
			{
				// The remaining quantity is the smaller of the two remaining values, computed from
				// local and from server totals. With no OrderQty, or a zero one, it stays at
				// long.MinValue.
				if (uiBiOrder.OrderQty.HasValue && uiBiOrder.OrderQty.Value != 0)
				{
					var qtys = uiBiOrder.GetBiOrderQtys();
					quantity = Math.Min(qtys.RemainingQtyUsingLocalTotalQtys, qtys.RemainingQtyUsingServerTotalQtys);
				}

				// Cash quantity counts only above 0.00001. When the calculation reports an error,
				// a message box shows it and the cash quantity stays unset.
				if (uiBiOrder.CashQty.HasValue && uiBiOrder.CashQty.Value > 0.00001)
				{
					var cashQtys = uiBiOrder.GetBiOrderCashQtys();
					if (string.IsNullOrEmpty(cashQtys.Error))
					{
						cashQuantity = cashQtys.RemainingUsingLocalTotalCashQtys;
					}
					else
					{
						FrmMain.Instance.ShowMsgBoxOnWin_UI(this, IQ.CantCalculateCashQty + ": " + cashQtys.Error, MessageBoxButtons.OK,
						                                   MessageBoxIcon.Error);
                    }
				}
			}
			else
			{
				quantity = (Int64) Math.Round((uiBiOrder.OrderQty ?? 0) - (uiBiOrder.CumQty ?? 0));
			}

			var stockInfo = DataManager.GetInfo(uiBiOrder.Symbol);
			if (stockInfo != null)
			{
				if (stockInfo.RoundLot > 1)
				{
					// Example with lot 100 and quantity 250: intPart is 2 and the remainder 50, so
					// the options are 200 down, 300 up, and nearest Math.Round(2.5) × 100 = 200,
					// since Math.Round rounds halves to even. A negative remainder, as for
					// long.MinValue, opens no prompt.
					var intPart = Math.DivRem(quantity, stockInfo.RoundLot, out long fractionPart);
					if (fractionPart > 0)
					{
						FrmMultiOptionMessageBox optionForm = new FrmMultiOptionMessageBox();
						optionForm.Title = "Quantidade fracionária";
						optionForm.MainText = string.Format(
							"A quantidade '{0}' é fracionária (Lote: {1}).", quantity, stockInfo.RoundLot);
						optionForm.SubText =
							string.Format("Gostaria de arredondá-la?");


						var rounded1 = intPart * stockInfo.RoundLot;
						var rounded2 = (intPart + 1) * stockInfo.RoundLot;
						var rounded3 = (Int64)(Math.Round((double)quantity/stockInfo.RoundLot)*stockInfo.RoundLot);
						optionForm.AddOption("Arredondar para baixo (Recomendado)", $"Nova quantidade: {rounded1:N0}", rounded1);
						optionForm.AddOption("Arredondar para o valor mais próximo", $"Nova quantidade: {rounded3:N0}", rounded3);
						optionForm.AddOption("Arredondar para cima", $"Nova quantidade: {rounded2:N0}", rounded2);
						optionForm.AddOption("Não arredondar", $"Nova quantidade: {quantity:N0} (Robô arredondará para o mais próximo internamente)", quantity);

						DialogResult dialogResult = optionForm.ShowDialog(this);

						if (dialogResult == DialogResult.Cancel)
							return;
						var result = optionForm.SelectedItemUserData;
						if (result == null)
							return;
						quantity = (Int64) result;
					}
				}
			}
			else
			{
				// Without symbol info, no rounding is offered; the user is only warned to check
				// the quantity.
				MessageBox.Show(this, $"As informações de tamanho de lote do ativo '{uiBiOrder.Symbol}' não foram encontradas, verifique com cuidado se a quantidade está arredondada corretamente: {quantity:N0}",
					FrmMain.Instance.Text, MessageBoxButtons.OK,	MessageBoxIcon.Warning);
			}

			// With neither a quantity nor a cash quantity, quantity becomes 0. Only a positive
			// quantity and a cash quantity above 0.00001 are written to the form.
			if (quantity == Int64.MinValue && double.IsNaN(cashQuantity))
			{
				quantity = 0;
			}

			if (quantity > 0)
			{
				frm.SetQuantity(i, quantity);
			}

			if (!double.IsNaN(cashQuantity) && cashQuantity > 0.00001)
			{
				frm.SetCashQty(i, cashQuantity);
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
