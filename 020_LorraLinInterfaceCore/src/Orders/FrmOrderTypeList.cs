/*
 * Shows one grid of orders inside a parent order window, fed from a shared composite data sync
 * that a per-list ListDataSync2 filters through an OrderFilter. The filter bar's filter classes
 * write their chosen values into that filter. Filter updates and layout changes reach the UI
 * through UiSignal callbacks. Showing or hiding the form attaches or detaches the list sync from
 * the root sync, and saves or restores the selection and scroll row. An optional totals row stays
 * pinned at the top and is recomputed on every list change. The refresh button turns single-valued
 * filters and a contiguous date range into a binary or FIX mass status request; the context menu
 * hands most actions to the parent FrmOrderList, links BI orders to open robot-order tickets, and
 * imports manual executions pasted from the clipboard.
 */
using String = System.String;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;

using Enum = System.Enum;
using Print = LorraLin.Common.Print;
using HandlInst = LorraLin.Fix.HandlInst;
using LorraLin.Common.UI;
using LorraLin.App.Action;
using LorraLin.Interface.Core.Properties;
using Exchange = LorraLin.Fix.Exchange;

namespace LorraLin.Interface.Core.Orders {
	/// <summary>
	/// Abstract base for the order grids. Subclasses supply the default-options XML element, the
	/// request sent by the refresh button, and the visibility and enabled state of the context-menu
	/// items and buttons (through UpdateButtons and AssignState).
	/// </summary>
	internal abstract class FrmOrderTypeList :Form {
		/// <summary>
		/// Each filter class writes its values into one of this object's collections through a
		/// SetValues callback. Load hands it to _dataSync as its Filter and subscribes
		/// OnFilterUpdated, so a filter change reaches UpdateList through _uiSignal.
		/// </summary>
		protected OrderFilter _filter;
		protected DateFilterClass _dateFilter;
		/// <summary>
		/// Created only by InitParentAndAppFilter, with inverted behaviour. HideSelected and
		/// RestoreHiddenOrder toggle order ids in it, so a subclass that uses them needs that
		/// initializer to have run.
		/// </summary>
		CallbackFilterClass<long> _hiddenOrdersFilterClass;
		/// <summary>
		/// Kept so subclasses can reach the order-type filter after InitParentAndAppFilter has
		/// created it.
		/// </summary>
		protected StaticFilterClass<OrdType> _ordTypeFilterClass;

		/// <summary>
		/// Service registry; this code pulls the format provider, broker, permissions and time
		/// source from it.
		/// </summary>
		protected IRegistry _context;
		/// <summary>
		/// Null until CheckInitList builds it. Members that read it either call CheckInitList first
		/// or test for null.
		/// </summary>
		protected ListDataSync2<long, IUiOrder> _dataSync;
		GroupedDtgColumnManager<OrdersColumnGroups> _columnManager;
		/// <summary>
		/// Set by LoadState so that Load does not overwrite restored columns with the default
		/// column layout.
		/// </summary>
		bool _stateLoaded = false;

		/// <summary>
		/// Set whenever lblInfo is shown or hidden. It lets the BottomControl setter lay out again
		/// even when the same control is assigned.
		/// </summary>
		bool _infoTextVisibilityChanged = false;

		/// <summary>
		/// Filter updates fire this signal, and its callback runs UpdateList; the second signal
		/// runs UpdateControlsSize.
		/// </summary>
		UiSignal _uiSignal;
		UiSignal _updateControlsSizeSignal;

		/// <summary>
		/// Synthetic order that holds the sums shown in the totals row; null means the list has no
		/// totals row. It is excluded from sums, selection and actions, and it is kept at position
		/// 0.
		/// </summary>
		IUiOrder _totalRow;
		/// <summary>
		/// Remembered on hide and consumed on the next show, so the grid scrolls back to the same
		/// first row.
		/// </summary>
		IUiOrder _firstDisplayedOrder;
		/// <summary>
		/// Selection saved on hide and re-applied by OrderID on the next show, then cleared.
		/// </summary>
		IEnumerable<IUiOrder> _lastSelectedOrders;

		/// <summary>
		/// Builds the context menu from IAction lists when the selected orders provide actions,
		/// instead of the fixed menu items.
		/// </summary>
		private ActionListMenuFactory _actionListMenuFactory;

		/// <summary>
		/// Parent window; most menu handlers forward the selected orders to it.
		/// </summary>
		protected FrmOrderList _frmParent;
		/// <summary>
		/// Rows shown by dtg; _dataSync inserts, updates and removes items in it, at the positions
		/// that FindRowPosition returns.
		/// </summary>
		protected SortableBindingList<IUiOrder> _bindingList;

		/// <summary>
		/// Per-subclass XML node that stores default settings; its "Columns" child seeds column
		/// layout when no saved state was loaded.
		/// </summary>
		protected abstract XmlElement DefaultUserOptionsElement { get; }

		protected abstract void BuildAndSendOrderRequest();

		public abstract void UpdateButtons(Control container, object cntReplace, object cntDetails, object cntAcceptNew, object cntRejectNew,
			object cntAcceptReplace, object cntRejectReplace, object cntAcceptCancel, object cntRejectCancel, object cntCancel,
			object cntRobotOrder, object cntBuy, object cntSell, object cntHide, object cntAssign, object cntDoneForTheDay,
			object cntTradeBust, object cntBiManualOrder, object cntCheckPastDcTrade);

		#region construtor
		/// <summary>
		/// Designer controls must exist before anything below touches dtg or ucFilter. _dateFilter
		/// is created before InitFilter because the subclass filter setup adds it to the bar.
		/// InitFilter and InitDataGrid are virtual, so overrides run here, before the body of any
		/// subclass constructor.
		/// </summary>
		internal FrmOrderTypeList (IRegistry context, CompositeDataSync<long, IUiOrder> rootDataSync) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Gives each subclass instance its concrete type name as the form name.
			Name = GetType().Name;

			_filter = new OrderFilter();

			dtg.AutoGenerateColumns = false;

			_actionListMenuFactory = new ActionListMenuFactory();
			// Format appended to each action label; a count of 3 gives " (3)".
			_actionListMenuFactory.AppendTargetCountFormat = " ({0})";

			// Actions built from the selection are placed into the same ctxOrder menu that holds
			// the fixed items.
			_actionListMenuFactory.ContextMenuStrip = ctxOrder;

			_context = context;
			_rootDataSync = rootDataSync;

			// A non-top-level form can be placed inside another control, here the parent list
			// window.
			TopLevel = false;

			// The column manager saves and restores column state and the column groups from
			// InitColumnGroups. Its visibility event refreshes the grid for columns that change
			// other columns' formatting.
			_columnManager = new GroupedDtgColumnManager<OrdersColumnGroups>(this, dtg);
			_columnManager.ColumnVisibilityChanged += OnColumnVisibilityChanged;
			_columnManager.ExtraColumnsContextMenu = ctxDataGridExtra;

			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// The signals are bound to this form, and their callbacks run UpdateList and
			// UpdateControlsSize.
			_uiSignal = new UiSignal(this);
			_uiSignal.Callback += UpdateList;

			_updateControlsSizeSignal = new UiSignal(this);
			_updateControlsSizeSignal.Callback += UpdateControlsSize;

			// Kept for subclasses; the filter fill methods fetch the provider from the registry
			// again.
			_formatProvider = _context.Get<IFormatProvider>();

			ucFilter.RefreshButtonVisible = true;
			ucFilter.EnabledItemsChanged += OnEnabledItemsChanged;

			// The date filter writes into _filter.Dates, which both request builders read. It
			// cannot be removed from the bar.
			_dateFilter = new DateFilterClass("Date", Resources.Date, _filter.Dates.SetValues);
			_dateFilter.RemoveEnabled = false;
			// A saved date no longer among the items (yesterday's "Hoje") is read back from its text.
			_dateFilter.StringParseCallback = TimeParse;

			var painter = new BorderPainter(lblInfo) { Color = Color.LightGray };

			// Filter classes go on the bar before the grid's copy menu is set up; both are
			// overridable.
			InitFilter();
			InitDataGrid(context);
		}
		#endregion

		#region Properties

		public DateFilterClass DateFilter { get { return _dateFilter; } }

		public UcFilter UcFilter { get { return ucFilter; } set { ucFilter = value; } }

		/// <summary>
		/// Noun used in the DataError log message, so subclasses can name what the grid holds.
		/// </summary>
		string _dataName = "dado";
		public string DataName {
			get { return _dataName; }
			set { _dataName = value; }
		}

		internal CompositeDataSync<long, IUiOrder> RootDataSync { get { return _rootDataSync; } }

		/// <summary>
		/// Reading this property creates the binding list and the sync if they do not exist yet.
		/// </summary>
		internal ListDataSync2<long, IUiOrder> DataSync {
			get {
				CheckInitList();
				return _dataSync;
			}
		}

		internal OrderFilter Filter { get { return _filter; } }

		bool _filterVisible = true;
		/// <summary>
		/// The getter reads the control, while the setter also caches the flag in _filterVisible.
		/// UpdateControlsSize uses the cached flag to decide where the grid starts, and it runs
		/// here through the resize handler.
		/// </summary>
		internal bool FilterVisible {
			get { return ucFilter.Visible; }
			set {
				_filterVisible = value;

				ucFilter.Visible = value;
				ucFilter_Resize(null, null);
			}
		}

		/// <summary>
		/// True when any enabled date in the date filter is not today; for example, with today and
		/// yesterday enabled, it returns true. FillSymbol and FillExecBroker then offer server-wide
		/// lists instead of values taken from the loaded orders.
		/// </summary>
		internal bool AnotherDayEnabled {
			get {
				foreach (var dt in _dateFilter.Items) {
					if (dt.First.Date != DateTime.Today)
						if (_dateFilter.IsItemEnabled(dt.First))
							return true;
				}
				return false;
			}
		}

		public DataGridView DataGrid { get { return dtg; } }
		public BindingList<IUiOrder> BindingList { get { return _bindingList; } }

		internal DictionaryFilterItem<long> HiddenIds => _filter.HiddenOrderIds;

		/// <summary>
		/// lblSelected is the coloured strip beside the grid. Selection turns grey when the list is
		/// not selected and returns to the designer's default selection colour when it is.
		/// </summary>
		public bool Selected {
			get { return lblSelected.Visible; }
			set {
				lblSelected.Visible = value;
				if (!value)
					dtg.DefaultCellStyle.SelectionBackColor = Color.LightGray;
				else
					dtg.DefaultCellStyle.SelectionBackColor = Color.FromArgb(103, 179, 255);
			}
		}

		public FrmOrderList FrmParent {
			get => _frmParent;
			set => _frmParent = value;
		}

		/// <summary>
		/// Setting false resets the dates to today only when every date was set. A partial date
		/// selection is left alone.
		/// </summary>
		public bool ShowAllDates {
			get { return _filter.Dates.IsSetAll; }
			set {
				if (value)
					_filter.Dates.SetAll();
				else {
					if (_filter.Dates.IsSetAll) {
						_filter.Dates.Clear();
						_filter.Dates.Set(DateTime.Today);
					}
				}
			}
		}

		Control _bottomControl;
		/// <summary>
		/// The new control is parented to this form at the left edge, and layout is queued through
		/// the size signal. The same control can be reassigned to force layout after the info
		/// label's visibility has changed.
		/// </summary>
		public Control BottomControl {
			get { return _bottomControl; }
			set {
				if (_bottomControl == value && !_infoTextVisibilityChanged)
					return;

				_bottomControl = value;

				if (value != null) {
					value.Parent = this;
					value.Left = 0;
				}

				_updateControlsSizeSignal.Signal();
			}
		}

		/// <summary>
		/// Grid kind used in the trace id and to decide whether "copy order and resend" is offered.
		/// </summary>
		protected virtual FrmOrderList.Grids GridType {
			get { return FrmOrderList.Grids.Orders; }
		}
		/// <summary>
		/// Setting true builds, once, a broker order with report type OrderStatus and id "Total",
		/// wraps it in a UiOrder and registers it as always visible so the filters do not hide it.
		/// If the binding list already exists, the row is added and the sync cache is cleared.
		/// Setting false after a row exists throws. Either way the sums are recomputed.
		/// </summary>
		internal bool HasTotalRow {
			get { return _totalRow != null; }
			set {
				if (value && _totalRow == null) {
					InterfaceBroker broker = _context.Get<InterfaceBroker>();

                    var order = (LorraLin.InterfaceServer.Core.IOrder)broker.NewOrder();
					order.ReportType = ReportType.OrderStatus;
					order.OrderID = "Total";

					_totalRow = new UiOrder(order);

					// The filter lets AlwaysVisibleOrders through, so the totals row survives any
					// filter combination.
					_filter.AlwaysVisibleOrders.Add(_totalRow);

					if (_bindingList != null) {
						_bindingList.Add(_totalRow);
						_dataSync.ClearCache();
					}
				}
				else if (!value && _totalRow != null) {
					throw (new NotImplementedException("FrmOrderTypeList.HasTotalRow can't be set to false."));
				}

				UpdateTotalRow();
			}
		}

		#endregion

		/// <summary>
		/// Each selected order id is disabled in the hidden-orders filter class, and UpdateList
		/// then refreshes the rows. RestoreHiddenOrder re-enables one id. Rows with index -1 are
		/// skipped.
		/// </summary>
		internal void HideSelected() {
			foreach (DataGridViewRow row in dtg.SelectedRows) {
				if (row.Index != -1) {
					var item = (IUiOrder)row.DataBoundItem;
					_hiddenOrdersFilterClass.SetItemEnabled(item.LongOrderID, false, /*selected:*/false);
				}
			}

			UpdateList();
		}

		/// <summary>
		/// The index must be a valid row. Setting CurrentCell to the row's first cell makes the
		/// grid scroll the row into view.
		/// </summary>
		public void SelectAndShowRow(int index) {
			dtg.ClearSelection();
			DataGridViewRow dataGridViewRow = dtg.Rows[index];
			dataGridViewRow.Selected = true;
			dtg.CurrentCell = dataGridViewRow.Cells[0];
		}

		//*****************************************************************************************************
		// UpdateList
		//

		public void UpdateList() {
			// The totals row is taken out of the sync under the order lock before the refresh and
			// put back afterwards. FindRowPosition then places it at index 0 again.
			if (_totalRow != null) {
				if (dtg.Rows.Count != 0) {
					using (Safe.LockInternal(DirOrdDataManager.OrderSyncRoot)) {
						_dataSync.Remove(_totalRow);
					}
				}
			}

			// With onlyIfCacheOutdated set, this refresh only rebuilds the list when the root
			// considers this sync's cache stale.
			_rootDataSync.FullRefresh(_dataSync, onlyIfCacheOutdated: true);

			if (_totalRow != null)
				_dataSync.AddOrUpdate(_totalRow);

			// Hook for subclasses; the base does nothing.
			UpdateSvrSymbols();
		}

		internal virtual void UpdateSvrSymbols() {
		}

		//*****************************************************************************************************
		// SaveState
		//

		public void SaveState(XmlElement elem) {
			// Column layout goes straight into the element, and filter state goes into a "Filter"
			// child that LoadState reads back.
			if (_columnManager != null)
				_columnManager.SaveState(elem);

			ucFilter.SaveState(elem.GetOrCreateElement("Filter"));
		}

		//*****************************************************************************************************
		// LoadState
		//

		public virtual void LoadState(XmlElement elem) {
			// Marks state as loaded before Load runs, so Load skips the default columns. It also
			// ensures the list exists before filters and columns are applied.
			_stateLoaded = true;
			CheckInitList();

			var filterState = elem.GetElement("Filter");
			if (filterState != null)
				ucFilter.LoadState(filterState);
			else {
				// No saved filter means a fresh view, so only today's date is selected in the date
				// filter.
				var today = DateTime.Now;
				ucFilter.SetItem(_dateFilter, today.Date, true, true);
			}

			_columnManager.LoadState(elem);

			// A category filter that still accepts everything after loading gets the subclass
			// default; the base default does nothing.
			if (_categoryFc != null && _categoryFc.IsAcceptAll)
				LoadCathegoryFcDefault();
		}

		//*****************************************************************************************************
		// EnableDtgUpdate/DisableDtgUpdate
		//

		public void EnableDtgUpdate() {
			// Rebinding only when the source differs avoids a full grid rebuild on every show.
			if (dtg.DataSource != _bindingList) {
				dtg.DataSource = _bindingList;
			}
		}

		/// <summary>
		/// With no data source, the grid stops reacting to list changes while the list is hidden or
		/// flooded with updates.
		/// </summary>
		public void DisableDtgUpdate() {
			dtg.DataSource = null;
		}

		//*****************************************************************************************************
		// Utilitaries
		//

		public void SetInfoText(string text) {
			// An empty or null text hides the label. The visibility change sets
			// _infoTextVisibilityChanged through lblInfo_VisibleChanged.
			lblInfo.Text = text;
			lblInfo.Visible = !string.IsNullOrEmpty(text);
		}

		private void lblInfo_VisibleChanged(object sender, EventArgs e) {
			_infoTextVisibilityChanged = true;
		}

		/// <summary>
		/// Reads the form's Visible property. Showing attaches the sync, refreshes it, binds the
		/// grid, subscribes to list changes and runs OnListChanged once for totals and buttons,
		/// then restores selection and the first displayed row. Hiding reverses this.
		/// </summary>
		public void NotifyVisibleChanged(bool visible) {
			if (Visible) {
				_rootDataSync.AddSync(_dataSync);
				UpdateList();
				_dataSync.Update();
				EnableDtgUpdate();
				_bindingList.ListChanged += OnListChanged;
				// Called by hand because the rows already in the list raised no ListChanged events
				// while the handler was detached.
				OnListChanged(null, null);

				if (_lastSelectedOrders != null) {
					SelectedOrders = _lastSelectedOrders;
					_lastSelectedOrders = null;
				}

				// Matched by reference against the bound items, so the saved row is found only if
				// the same object is still in the list.
				var firstDisplayedOrder = _firstDisplayedOrder;
				if (firstDisplayedOrder != null) {
					foreach (DataGridViewRow row in dtg.Rows) {
						if (row.DataBoundItem == firstDisplayedOrder) {
							dtg.FirstDisplayedCell = row.Cells[0];
							break;
						}
					}

					_firstDisplayedOrder = null;
				}
			} else {
				_bindingList.ListChanged -= OnListChanged;

				// Selection and scroll position are captured only while the sync is still
				// attached, so a second hide does not overwrite them with the state of an unbound
				// grid.
				if (_rootDataSync.ContainsSync(_dataSync)) {
					_lastSelectedOrders = SelectedOrders;

					var firstRow = dtg.FirstDisplayedCell;
					if (firstRow != null)
						_firstDisplayedOrder = (IUiOrder)firstRow.OwningRow.DataBoundItem;
				}

				DisableDtgUpdate();
				_rootDataSync.RemoveSync(_dataSync);
			}
		}

		/// <summary>
		/// Builds the binary history query from the filter. A filter with exactly one value is
		/// copied into the message. More than one account, price, status or type value shows a
		/// warning and returns null. More than one quantity or symbol value is not sent. Dates must
		/// be chosen and contiguous. Callers treat null as "do not send".
		/// </summary>
		protected StructuredTextNessage BuildBinaryRequest() {
			var msg = new StructuredTextNessage();
			msg.MsgNode.Name = "OrderHistReq";

			if (_filter.Accounts.Count == 1)
				msg.MsgNode.Set("Account", _filter.Accounts.Values.First());
			else if (_filter.Accounts.Count > 1) {
				ShowMultipleFilterValuesMessage("Cliente");
				return null;
			}

			if (_filter.Price.Count == 1)
				msg.MsgNode.Set("Price", _filter.Price.Values.First());
			else if (_filter.Price.Count > 1) {
				ShowMultipleFilterValuesMessage("Pr Limite");
				return null;
			}

			if (_filter.OrderQty.Count == 1)
				msg.MsgNode.Set("OrderQty", _filter.OrderQty.Values.First());

			if (_filter.OrdStatus.Count == 1)
				msg.MsgNode.Set("OrdStatus", (int)_filter.OrdStatus.Values.First());
			else if (_filter.OrdStatus.Count > 1) {
				ShowMultipleFilterValuesMessage("Status");
				return null;
			}

			if (_filter.OrdType.Count == 1)
				msg.MsgNode.Set("OrdType", (int)_filter.OrdType.Values.First());
			else if (_filter.OrdType.Count > 1) {
				ShowMultipleFilterValuesMessage("Tipo");
				return null;
			}

			if (_filter.Symbols.Count == 1)
				msg.MsgNode.Set("Symbol", _filter.Symbols.Values.First());

			// Only the time of day of the selected start and end time is sent, because the time
			// filter items carry a placeholder date.
			var _startTime = _filter.StartTime;
			if (_startTime.Count == 1) {
				msg.MsgNode.Set("StartTime", _filter.StartTime.Values.First().TimeOfDay);
			}
			
			var _endTime = _filter.EndTime;
			if (_endTime.Count == 1) {
				msg.MsgNode.Set("EndTime", _filter.EndTime.Values.First().TimeOfDay);
			}

			// A query covering all dates is refused, so the database is asked for an explicit
			// range.
			if (_filter.Dates.IsSetAll) {
				MessageBox.Show(this, "Por favor. Para realizar esta consulta no banco, selecione um valor para 'Data'.", "Seleção Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			else if (_filter.Dates.Count != 0) {
				// Dates are sorted, and each must be exactly one day after the previous;
				// DateTime.MinValue marks the first pass. Dates 3, 4 and 5 are sent as StartDate 3
				// and EndDate 5. Dates 3 and 5 fail because the day after 3 is 4.
				bool contiguous = true;
				DateTime lastDt = DateTime.MinValue;

				List<DateTime> sortedDates = _filter.Dates.Values.ToList();
				sortedDates.Sort();

				foreach (var dt in sortedDates) {
					if (lastDt != DateTime.MinValue)
						if (lastDt.AddDays(1).Date != dt.Date) {
							contiguous = false;
							break;
						}

					lastDt = dt;
				}

				if (contiguous) {
					msg.MsgNode.SetDate("StartDate", sortedDates.First());
					msg.MsgNode.SetDate("EndDate", sortedDates.Last());
				} else {
					MessageBox.Show(this, "Por favor. Para realizar esta consulta no banco, selecione valores contíguos para 'Data'.", "Seleção Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
			}

			return msg;
		}

		/// <summary>
		/// Same rules as BuildBinaryRequest, applied to a FIX mass status request from the robot
		/// client's factory. Here the start and end times are assigned as full DateTime values, not
		/// as a time of day. Subclasses may override it.
		/// </summary>
		protected virtual LorraLin.InterfaceServer.Core.IOrderMassStatusRequest BuildFixRequest() {
			LorraLin.InterfaceServer.Core.IOrderMassStatusRequest request = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();

			if (_filter.Accounts.Count == 1)
				request.Account = _filter.Accounts.Values.First();
			else if (_filter.Accounts.Count > 1) {
				ShowMultipleFilterValuesMessage("Cliente");
				return null;
			}

			if (_filter.Price.Count == 1)
				request.Price = _filter.Price.Values.First();
			else if (_filter.Price.Count > 1) {
				ShowMultipleFilterValuesMessage("Pr Limite");
				return null;
			}

			if (_filter.OrderQty.Count == 1)
				request.OrderQty = _filter.OrderQty.Values.First();

			if (_filter.OrdStatus.Count == 1)
				request.OrdStatus = _filter.OrdStatus.Values.First();
			else if (_filter.OrdStatus.Count > 1) {
				ShowMultipleFilterValuesMessage("Status");
				return null;
			}

			if (_filter.OrdType.Count == 1)
				request.OrdType = _filter.OrdType.Values.First();
			else if (_filter.OrdType.Count > 1) {
				ShowMultipleFilterValuesMessage("Tipo");
				return null;
			}

			if (_filter.Symbols.Count == 1)
				request.Symbol = _filter.Symbols.Values.First();

			// No time selected leaves StartTime and EndTime unset on the request.
			if (_filter.StartTime.Count == 1) {
				request.StartTime = _filter.StartTime.Values.First();
			}
			
			if (_filter.EndTime.Count == 1) {
				var date = _filter.EndTime.Values.First();
				request.EndTime = date;
			}

			if (_filter.Dates.IsSetAll) {
				MessageBox.Show(this, "Por favor. Para realizar esta consulta no banco, selecione um valor para 'Data'.", "Seleção Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			else if (_filter.Dates.Count != 0) {
				bool contiguous = true;
				DateTime lastDt = DateTime.MinValue;

				List<DateTime> sortedDates = _filter.Dates.Values.ToList();
				sortedDates.Sort();

				foreach (var dt in sortedDates) {
					if (lastDt != DateTime.MinValue)
						if (lastDt.AddDays(1).Date != dt.Date) {
							contiguous = false;
							break;
						}

					lastDt = dt;
				}

				if (contiguous) {
					request.StartDate = sortedDates.First();
					request.EndDate = sortedDates.Last();
				} else {
					MessageBox.Show(this, "Por favor. Para realizar esta consulta no banco, selecione valores contíguos para 'Data'.", "Seleção Inválida", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
			}

			return request;
		}

		/// <summary>
		/// Binary mode sends the message with the request type and returns without tracking a
		/// reply. The FIX path sends the request and then locks the refresh button until the
		/// request's MassStatusReqID is answered.
		/// </summary>
		protected void BuildAndSendOrderRequest(EmsMassStatusReqType type) {
			if (ClientManager.RobotClient.BinaryMode) {
				var msg = BuildBinaryRequest();
				if (msg == null)
					return;
				msg.MsgNode.SetEnum("type", type);
				DirOrdDataManager.Send(msg, UcFilter.UpdateProgress);
				return;
			}

			var request = BuildFixRequest();
			if (request == null)
				return;
			request.EmsMassStatusReqType = type;
			DirOrdDataManager.Send(request, UcFilter.UpdateProgress);
			// Registers the request id so AfterItemUpdated or OnNotify can clear the "retrieving"
			// label.
			UpdateRefreshLabelOnDbQuery(request.MassStatusReqID);
		}

		/// <summary>
		/// Copy menu on tsiCopy for this grid, with the chosen copy columns kept in the user config
		/// across sessions.
		/// </summary>
		protected virtual void InitDataGrid(IRegistry context) {
			var copyMenu = new CopyColumnMenu(dtg, context);
			copyMenu.CopyCurrentColumnItem = true;
			// Looked up by name; the column only exists if AddProgressColumn ran before this.
			copyMenu.AddIgnoredColumn(dtg.Columns["colProgressBar"]); // Progress
			copyMenu.LoadColumns = obj => Config.User.ParentOrdersCopyColumns;
			copyMenu.SaveColumns = (obj, columns) => Config.User.ParentOrdersCopyColumns = columns;
			copyMenu.AssignBaseItem(tsiCopy);
		}

		/// <summary>
		/// Adds a 60-pixel progress-bar column bound to the "Progress" property. The insert index
		/// is the Symbol column's collection index plus two, which with the designer's column order
		/// puts it between Side and Status.
		/// </summary>
		protected void AddProgressColumn() {
			int insertIndex = colSymbol.Index;

			var pb = new ProgressBarColumn();
			pb.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			pb.Name = "colProgressBar";
			pb.HeaderText = "Progresso";
			pb.DataPropertyName = "Progress";
			pb.MinimumWidth = 60;
			pb.Width = 60;
			pb.FillWeight = 2;
			pb.TextOffsetY = 2;
			pb.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			pb.SortMode = DataGridViewColumnSortMode.Automatic;
			pb.DefaultCellStyle.Font = new Font("Trebuchet MS", 9);

			dtg.Columns.Insert(insertIndex + 2, pb);
		}

		/// <summary>
		/// Bit flags. Visible shows the item disabled; Visible | Enabled (3) shows it enabled. Any
		/// non-zero state makes the item visible, so Enabled alone (2) also shows it enabled.
		/// </summary>
		protected enum ButtonState {
			Invisible = 0x0,
			Visible = 0x1,
			Enabled = 0x2
		}

		/// <summary>
		/// Groups used by the column manager; InitColumnGroups assigns each grid column to one of
		/// them.
		/// </summary>
		protected enum OrdersColumnGroups {
			Id = 0,
			Tags = 1,
			Time = 2,
			Price = 3,
			Client = 4,
			Symbol = 5,
			Quantity = 6
		}

		/// <summary>
		/// Dispatches on the runtime type to the Control or ToolStripItem overload. Null and other
		/// types are ignored. The typed local selects the specific overload, so this is not
		/// recursion.
		/// </summary>
		protected void AssignState(object obj, ButtonState state) {
			if (obj == null)
				return;

			Control button = obj as Control;
			if (button != null) {
				AssignState(button, state);
				return;
			}

			ToolStripItem toolStripItem = obj as ToolStripItem;
			if (toolStripItem != null) {
				AssignState(toolStripItem, state);
				return;
			}
		}

		/// <summary>Name of this list's data sync in traces.</summary>
		protected string ControlTraceId { get { return "OrderTypeList/" + GridType; } }

		/// <summary>
		/// The sync keys items by UiOrder.GetOrderKey, writes into _bindingList and asks
		/// FindRowPosition where to insert. Subclasses may build a different sync.
		/// </summary>
		protected virtual ListDataSync2<long, IUiOrder> BuildListDataSync() {
			return new ListDataSync2<long, IUiOrder>(
				UiOrder.GetOrderKey, _bindingList, this, ControlTraceId, FindRowPosition) {
					Logger = CommonLogger.Logger
				};
		}

		/// <summary>
		/// The totals row goes to index 0. Any other row the binding list would put at 0 is moved
		/// to 1, so an order that sorts first lands just below the totals.
		/// </summary>
		protected virtual int FindRowPosition(object sender, IList<IUiOrder> list, IUiOrder item)
		{
			if (item == _totalRow)
				return 0;

			int pos = _bindingList.FindPosition(sender, list, item);

			// the totals row must always be the first; a clear (the daily reset) takes it out with
			// the rest, so the first row after it brings it back
			if (_totalRow != null && list.Count == 0)
				_dataSync.AddOrUpdate(_totalRow);
			else if (_totalRow != null && pos == 0)
				pos = 1;

			return pos;
		}

		protected virtual void OnCellDoubleClick(DataGridView sender, LorraLin.Interface.Core.Orders.IUiOrder order)
		{
		}

		private void dtg_CellClick(object sender, DataGridViewCellEventArgs e) {	
		}

		/// <summary>
		/// Null ids are ignored. Notify is subscribed only when no request is pending, so a second
		/// query does not add the handler twice; the newer id replaces the older one. The refresh
		/// button stays disabled until the label is cleared.
		/// </summary>
		protected void UpdateRefreshLabelOnDbQuery(string mdReqId) {
			if (mdReqId == null)
				return;

			if (_pendingMdReqId == null) {
				ClientManager.RobotClient.EfFixClient.Receiver.Notify += OnNotify;
			}

			_pendingMdReqId = mdReqId;
			UcFilter.RefreshButtonEnabled = false;
			UcFilter.SetRefreshLabel(Resources.RetrievingDataFromDb);
		}

		/// <summary>
		/// Lists the hidden order ids for the hidden-orders filter, each labelled with its OrderID,
		/// quantity (or a "no quantity" marker), symbol and client account. Ids equal to
		/// long.MinValue, and ids no longer in the root sync, are logged and left out.
		/// </summary>
		private IEnumerable<tuple<long, string>> FillHiddenOrders() {
			var ret = new List<tuple<long, string>>();

			var hiddenOrderIds = _filter.HiddenOrderIds.Values;

			if (hiddenOrderIds != null) {
				foreach (var id in hiddenOrderIds) {
					if (id == long.MinValue) {
						Log.Warning("Null hidden OrderID '{0}' when generating hidden orders list");
						continue;
					}
					var order = _rootDataSync.Get(id);
					// Orders hidden earlier may have left the root sync, and such ids drop out of
					// the list.
					if (order == null) {
						Log.Warning("Hidden OrderID '{0}' not found on Root DataSync", id);
						continue;
					}

					string item =
							 String.Format("#{0} - {1} {2} {3} {4} {5}",
								order.OrderID,
								order.OrderQty == null ? "<" + Resources.NoQtyAbrev5 + ">" : order.OrderQty.Value.ToString(),
								Resources.OfRefAmmountXOfY.ToLower(),
								order.Symbol,
								Resources.ToRefActionXToY.ToLower(),
								order.ClientAccount);

					ret.Add(new tuple<long, string>(id, item));
				}
			}

			return ret;
		}

		/// <summary>
		/// When only today is enabled, symbols come from the orders in the root sync under its
		/// lock, with empty symbols skipped and the list sorted and de-duplicated. When another day
		/// is enabled, every symbol known to the feed is offered.
		/// </summary>
		private IEnumerable<tuple<string, string>> FillSymbol() {
			if (!AnotherDayEnabled) {
				var symbols = new List<tuple<string, string>>(Math.Min(64, _rootDataSync.Count));
				using (Safe.LockInternal(_rootDataSync.SyncRoot)) {
					foreach (var o in _rootDataSync.Data) {
						if (!String.IsNullOrEmpty(o.Symbol))
							symbols.Add(tuple.Make(o.Symbol, o.Symbol));
					}
				}
				symbols.Sort();
				// Distinct keeps the first occurrence of each value in order, so the sorted order
				// survives.
				return symbols.Distinct();
			} else {
				var symbols = FeedDataMngr.GetAllSymbolsObjArray();
				return symbols.Select(o => { var str = (string)o; return new tuple<string, string>(str, str); });
			}
		}

		/// <summary>
		/// Category filter whose values go into _filter.Categories; subclasses may build another
		/// kind.
		/// </summary>
		protected virtual IFilterClass<string> CreateCategoryFc() {
			var ret = new CallbackFilterClass<string>(
				"Category", "Categoria",
				FillCategoryFcItems, _filter.Categories.SetValues);

			return ret;
		}

		/// <summary>
		/// Categories of all orders in the root sync, with null categories skipped and the HashSet
		/// removing repeats, plus those the subclass adds. The result is not sorted.
		/// </summary>
		protected virtual IEnumerable<tuple<string, string>> FillCategoryFcItems() {
			var set = new HashSet<string>();
			using (Safe.LockInternal(_rootDataSync.SyncRoot)) {
				foreach (var o in _rootDataSync.Data) {
					if (o.CategoryString != null)
						set.Add(o.CategoryString);
				}
			}

			AddMandatoryCategoryFcItems(set);

			return set.Select(c => tuple.Make(c, c));
		}

		/// <summary>
		/// Hook used by LoadState when the category filter accepts everything; the base does
		/// nothing.
		/// </summary>
		protected virtual void LoadCathegoryFcDefault() { }

		protected virtual void AddMandatoryCategoryFcItems(HashSet<string> set)
		{
		}

		/// <summary>
		/// Client accounts of all orders in the root sync, read under its lock, then sorted and
		/// de-duplicated.
		/// </summary>
		private IEnumerable<tuple<string, string>> FillClientAccount() {
			var ret = new List<tuple<string, string>>();
			using (Safe.LockInternal(_rootDataSync.SyncRoot))
				ret.AddRange(_rootDataSync.Data.Select(o => new tuple<string, string >(o.ClientAccount, o.ClientAccount)));
			ret.Sort();
			return ret.Distinct();
		}

		/// <summary>
		/// When another day is enabled, the robot client's BI users and groups are offered, or
		/// nothing when it has none. Otherwise the ExecBroker values of the loaded orders are used.
		/// </summary>
		private IEnumerable<tuple<string, string>> FillExecBroker() {
			if (AnotherDayEnabled) {
				var selectedUsers = ClientManager.RobotClient.BiUsersAndGroups;

				if (selectedUsers == null)
					return new List<tuple<string, string>>();

				return selectedUsers.Select(s => new tuple<string, string>(s, s));
			} else {
				var ret = new List<tuple<string, string>>();
				using (Safe.LockInternal(_rootDataSync.SyncRoot))
					ret.AddRange(_rootDataSync.Data.Select(o => new tuple<string, string>(o.ExecBroker, o.ExecBroker)));
				ret.Sort();
				return ret.Distinct();
			}
		}

		/// <summary>
		/// Orders without a price map to double.MinValue, so the "no price" entry sorts first.
		/// Other prices are printed with the symbol's price format.
		/// </summary>
		private IEnumerable<tuple<double, string>> FillPrice() {
			var ret = new List<tuple<double, string>>();
			var fmt = _context.Get<IFormatProvider>();
			using (Safe.LockInternal(_rootDataSync.SyncRoot)) {
				foreach (var o in _rootDataSync.Data) {
					if (o.Price == null)
						ret.Add(new tuple<double, string>(double.MinValue, "s/ preço"));
					else
						ret.Add(new tuple<double, string> (o.Price.Value, Utils.PrintPrice(o.Symbol, o.Price.Value, fmt)));
				}
			}
			ret.Sort();
			return ret.Distinct();
		}

		/// <summary>
		/// Orders with a null quantity are skipped. Values are shown with no decimals, so 1500
		/// becomes "1,500" or "1.500" depending on the format provider.
		/// </summary>
		private IEnumerable<tuple<double, string>> FillOrderQty() {
			var ret = new List<tuple<double, string>>();
			var fmt = _context.Get<IFormatProvider>();
			using (Safe.LockInternal(_rootDataSync.SyncRoot)) {
				foreach (var o in _rootDataSync.Data) {
					if (o.OrderQty != null)
						ret.Add(new tuple<double, string> (o.OrderQty.Value, o.OrderQty.Value.ToString("N0", fmt)));
				}
			}
			ret.Sort();
			return ret.Distinct();
		}

		/// <summary>
		/// Exchange codes of the loaded orders paired with their display names, then sorted and
		/// de-duplicated.
		/// </summary>
		private IEnumerable<tuple<LorraLin.Fix.Exchange, string>> FillExchange() {
			var ret = new List<tuple<LorraLin.Fix.Exchange, string>>();

			using (Safe.LockInternal(_rootDataSync.SyncRoot))
				ret.AddRange(_rootDataSync.Data.Select(o =>
					new tuple<LorraLin.Fix.Exchange, string>(o.ExchangeCode, Utils.GetExchangeName(o.ExchangeCode))));
			ret.Sort();
			return ret.Distinct();
		}

		/// <summary>
		/// The getter returns the selected rows' orders without the totals row. The setter selects
		/// every row whose OrderID appears in the given orders and deselects all others, so
		/// matching is by id and not by object.
		/// </summary>
		internal IEnumerable<IUiOrder> SelectedOrders {
			get {
				var ret = new List<IUiOrder>();

				foreach (DataGridViewRow row in DataGrid.SelectedRows) {
                    var rowOrder = (IUiOrder)row.DataBoundItem;

					if (rowOrder != _totalRow)
						ret.Add(rowOrder);
				}

				return ret;
			}

			set {
				var idSet = new HashSet<string>();

				foreach (var o in value)
					idSet.Add(o.OrderID);

				foreach (DataGridViewRow row in DataGrid.Rows) {
					var rowOrder = (IUiOrder)row.DataBoundItem;

					row.Selected = idSet.Contains(rowOrder.OrderID);
				}
			}
		}

		/// <summary>
		/// Public entry so the parent can open the same robot-order menu from a button.
		/// </summary>
		public void RobotOrdersDropDownOpening(object sender, EventArgs e)
		{
			tsiRobotOrders_DropDownOpening(sender, e);
		}

		/// <summary>
		/// Builds the algorithm menu. Users without the multileg permission get a menu limited to
		/// directional strategies, with a tooltip on the disabled items. It then finds the strategy
		/// shared by the selected BI orders, bolds it and similar ones, and adds an "associate to
		/// existing" submenu.
		/// </summary>
		private void tsiRobotOrders_DropDownOpening(object sender, EventArgs e) {
			var permissions = _context.Get<PermissionSet>();

			ContextMenuStrip cm;
			if (permissions.Has("Interface.BI.Robot.AssignMultileg"))
				cm = AlgorithmOrderMenu.BuildAlgorithmMenu(_frmParent.OnRobotOrderItemClicked);
			else {
				cm = AlgorithmOrderMenu.BuildAlgorithmMenu(_frmParent.OnRobotOrderItemClicked, new DictionarySet<UiStrategy>(Utils.GetDirectionalStrategies()));
				Utils.AssignTooltipToDisabledItems(cm, string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Interface.BI.Robot.AssignMultileg", Config.User.TraderId));
			}

			// Selected BI orders without a strategy are skipped. The first strategy found is kept,
			// and a dissimilar one turns the result into Multiple. For example, A plus an A-like
			// strategy stays A, while A plus an unrelated B becomes Multiple and nothing is
			// bolded.
			var strategy = UiStrategy.None;
			foreach (var o in _frmParent.SelectedOrders) {
				var biOrder = o as UiBiOrder;
				if (biOrder != null) {
					var orderStrategy = biOrder.UiStrategy;

					if (orderStrategy == UiStrategy.None)
						continue;

					if (strategy == UiStrategy.None) {
						strategy = orderStrategy;
						continue;
					} else if (!Utils.IsSimilarStrategy(strategy, orderStrategy)) {
						strategy = UiStrategy.Multiple;
						break;
					}
				}
			}
			if (strategy != UiStrategy.None && strategy != UiStrategy.Multiple) {
				var similarStrats = Utils.GetSimilarStrategies(strategy);

				// A strategy with no list of similar strategies bolds only itself.
				if (similarStrats == null)
					similarStrats = SingleCollection.Build(strategy);

				cm.MakeStrategiesBold(similarStrats);
				cm.Items.Add(new ToolStripSeparator());
			}


			var robotOrdersItem = new ToolStripMenuItem(LorraLin.Interface.Core.Properties.Resources.AssociateToExisting);
			robotOrdersItem.DropDownOpening += OnAssignToExistingVoDropDownOpening;
			cm.Items.Add(robotOrdersItem);
			// A ToolStripMenuItem shows a submenu arrow and raises DropDownOpening only when it
			// has child items. The placeholder makes OnAssignToExistingVoDropDownOpening run, and
			// that handler replaces the whole dropdown.
			robotOrdersItem.DropDownItems.Add(new ToolStripMenuItem("<Dummy item>"));

			// Opened from a button, the menu pops up at the parent's stored coordinates. From the
			// context menu, it becomes tsiRobotOrders' dropdown.
			if (sender is Button button)
				cm.Show(button, _frmParent.XCoordinate, _frmParent.YCoordinate);
			else
				tsiRobotOrders.DropDown = cm;
		}

		/// <summary>
		/// The parent fills tsiAssignUser's items for the current selection, and the elapsed time
		/// is traced.
		/// </summary>
		private void tsiAssignUser_DropDownOpening(object sender, EventArgs e) {
			var sw = Stopwatch.StartNew();

			var dummy = new ToolStripMenuItem("");
			dummy.DropDownItems.Add(new ToolStripMenuItem("<Dummy item>"));

			_frmParent.BuildAssignUsersMenu(_frmParent.SelectedOrders, tsiAssignUser.DropDownItems);

			Log.Trace("FrmOrderTypeList.tsiAssignUser_DropDown()  - Total time: {0}", Print.PrintTime(sw));
		}

		/// <summary>
		/// Each floating window that is an order ticket, or a multi-panel holding one, becomes a
		/// menu item tagged with the ticket form for OnAssignToExistingVoClick. With no ticket
		/// open, a single disabled hint item is shown.
		/// </summary>
		private void OnAssignToExistingVoDropDownOpening(object sender, EventArgs e) {
			ToolStripDropDownItem me = (ToolStripDropDownItem)sender;
			var robotOrders = new ToolStripDropDown();

			var sb = new SeparatorStringBuilder(", ");
			foreach (var f in WindowManager.FloatingWindows) {
				Core.FrmOrder frmOrder = f as Core.FrmOrder;

				if (frmOrder == null) {
					FrmMultiPanel multiPanel = f as FrmMultiPanel;

					if (multiPanel != null)
						frmOrder = multiPanel.GetChildControlOfType<Core.FrmOrder>();
				}

				if (frmOrder != null) {
					var roMsg = frmOrder.LoadedVirtualOrder;

					String RobotOrderID;

					if (roMsg != null && roMsg.RobotID != null)
						RobotOrderID = roMsg.RobotID + "-" + roMsg.OrigVirtualOrderID;
					else if (roMsg != null)
						RobotOrderID = roMsg.OrigVirtualOrderID.ToString();

					string title = String.Format("{0} - {1}", Resources.RobotOrder, frmOrder.Text);

					var item = new ToolStripMenuItem(title);
					item.Tag = frmOrder;
					item.Click += OnAssignToExistingVoClick;
					robotOrders.Items.Add(item);

					sb.Append(title);
				}
			}

			if (robotOrders.Items.Count != 0)
				Log.Info("BI Order List - Assign to Existing VO - DropDown Open - {0} items: {1}", robotOrders.Items.Count, sb);
			else {
				var item = new ToolStripMenuItem("< " + Resources.OpenTicketsToAssign + " >");
				item.Enabled = false;
				robotOrders.Items.Add(item);
				Log.Info("BI Order List - Assign to Existing VO - DropDown Open - 0 items.");
			}

			me.DropDown = robotOrders;
		}

		/// <summary>
		/// Links the selected BI orders to the robot order loaded in the clicked ticket. A
		/// single-leg ticket sends one virtual-order message after a confirmation that lists side,
		/// symbol or account mismatches. A multi-leg ticket, or an advanced association, opens
		/// FrmBiLegAssignment next to the ticket to map orders to legs.
		/// </summary>
		private void OnAssignToExistingVoClick(object sender, EventArgs e) {
			ToolStripMenuItem toolStripItem = (ToolStripMenuItem)sender;

			var visibleOrder = (Core.FrmOrder)toolStripItem.Tag;

			VirtualOrder baseOrder = visibleOrder.LoadedVirtualOrder;

			var loadedOrder = DataManager.GetVirtualOrder(baseOrder.VirtualOrderID); // usado para obter o RobotID, que não consta do ROMsg

			var remoteVersion = ClientManager.RobotClient.ProtocolVersion;
			// The order is already assigned when it has a primary OrderID or any entries in
			// OrderIDs.
			var numOrders = loadedOrder.OrderIDs == null ? 0 : loadedOrder.OrderIDs.Count;
            bool alreadyAssigned = !string.IsNullOrEmpty(loadedOrder.OrderID) || numOrders > 0;
			// && binds tighter than ||: the association is advanced when the strategy is
			// VWAP-handled and has a hedge at the server's protocol version, or when the ticket
			// trades more than one symbol.
			var advancedAssociation = FrmVWap.Handles(visibleOrder.Strategy) && FrmVWap.HasHedge(visibleOrder.Strategy, remoteVersion) || visibleOrder.ActiveOrderForm.OrderUtils.Symbols.Count > 1;
			if (alreadyAssigned && !advancedAssociation) {
				MessageBox.Show(this, string.Format(Resources.OrderWasAlreadyAssigned, loadedOrder.RobotID, loadedOrder.OrigVirtualOrderID, Print.PrintEnumerable(loadedOrder.OrderIDs, ';')), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var loadedOrderDescriptions = new List<string>(visibleOrder.ActiveOrderForm.LegsDescription);

			// One leg or none counts as a single-leg ticket, and exactly one grid row must then be
			// selected.
			if (loadedOrderDescriptions.Count <= 1) {
				if (dtg.SelectedRows.Count != 1) {
					MessageBox.Show(this, Resources.SelectASingleOrder, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				var item = (UiOrder)dtg.SelectedRows[0].DataBoundItem;
				var selectedOrderId = item.OrderID;

				// The message carries a copy of the loaded order under its original virtual id,
				// with the selected BI order id and the instruction that requires a BI check.
				var emsOrder = new VirtualOrder(loadedOrder);
				emsOrder.VirtualOrderID = loadedOrder.OrigVirtualOrderID;
				emsOrder.OrigHandlInst = IxnoZa.Structures.HandlInst.AutoMustReceiveBiCheck;
				emsOrder.OrderID = selectedOrderId;

				MessageBoxIcon msgIcon = MessageBoxIcon.Information;
				string text;

				text = string.Format(Resources.AssignBiOrderToRobotOrder, selectedOrderId, loadedOrder.RobotID + "-" + loadedOrder.OrigVirtualOrderID);
				var msg = new StringBuilder();
				// Mismatches do not block the link; they switch the confirmation to a warning
				// listing each difference.
				if (Utils.ToEfFixWithConversion(item.SideValue) != loadedOrder.OrderSide)
					msg.AppendLine(" - " + Resources.Side + ": " + Utils.GetSideName(loadedOrder.OrderSide) + " ≠ " + item.Side);

				string symbol = null;
				if (loadedOrder.Symbols.Count > 0)
					symbol = loadedOrder.Symbols[0];
				if (string.IsNullOrEmpty(symbol))
					symbol = "<" + Resources.Unknown + ">";

				// Symbols compare case-insensitively. The account matches if it equals either the
				// BVSP or the BMF account of the robot order.
				if (item.Symbol.ToLower() != symbol.ToLower())
					msg.AppendLine(" - " + Resources.Symbol + ": " + symbol + " ≠ " + item.Symbol);
				if (item.ClientAccount != loadedOrder.BVSPAccount && item.ClientAccount != loadedOrder.BMFAccount)
					msg.AppendLine(" - " + Resources.Client + ": " + (!string.IsNullOrEmpty(loadedOrder.BVSPAccount) ? loadedOrder.BVSPAccount : loadedOrder.BMFAccount) + " ≠ " + item.ClientAccount);

				if (msg.Length != 0) {
					text += Environment.NewLine + Environment.NewLine
						 + Resources.CheckBiRobotOrderAssignment + Resources.ContinueAnyway +
						 Environment.NewLine + Environment.NewLine + msg.ToString();
					msgIcon = MessageBoxIcon.Warning;
				}

				var result = MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, msgIcon);
				Log.Info("User answered '{0}' to question: {1}", result, text);

				if (result == DialogResult.OK) {
					ClientManager.RobotClient.EfFixClient.Sender.Send(new EFVirtualOrderMsg(emsOrder));
				}
			} else {
				// Multi-leg path: the assignment form opens 20 pixels to the right of the ticket's
				// top-level window, and the ticket is told it now has a linked form.
				var selectedOrders = SelectedOrders.ToList();
				var linkForm = new FrmBiLegAssignment(visibleOrder, selectedOrders);

				visibleOrder.OrigHandlInst = IxnoZa.Structures.HandlInst.AutoMustReceiveBiCheck;
				visibleOrder.AddLinkedForm(linkForm);
				visibleOrder.UpdateExecuteButton();

				linkForm.StartPosition = FormStartPosition.Manual;
				Form topLevel = visibleOrder.GetTopLevelForm();
				linkForm.Location = new Point(topLevel.Location.X + topLevel.Size.Width + 20, topLevel.Location.Y);
				linkForm.Show(this);

				visibleOrder.Activate();
				linkForm.Activate();

				var selectedOrdersIDs = new List<IUiOrder>();
				IUiOrder fstOrder = null;
				var orderIDs = new List<string>();

				foreach (DataGridViewRow row in dtg.SelectedRows) {
					var item = (UiOrder)row.DataBoundItem;

					selectedOrdersIDs.Add(item);
				}

				// With exactly one row selected, orderIDs holds the robot order's existing id
				// (OrderID, or else OrderID2) followed by the selected row's OrderID. It is used
				// only for an already-assigned advanced association.
				if (dtg.SelectedRows.Count == 1) {
					fstOrder = (UiOrder)dtg.SelectedRows[0].DataBoundItem;

					if (!string.IsNullOrEmpty(loadedOrder.OrderID))
						orderIDs.Add(loadedOrder.OrderID);
					else if (!string.IsNullOrEmpty(loadedOrder.OrderID2))
						orderIDs.Add(loadedOrder.OrderID2);

					orderIDs.Add(fstOrder.OrderID);
				}

				var items = new List<IUiOrder>();
				// Maps the selected rows to the ticket's legs. This allocation is used in every
				// case except an already-assigned advanced association.
				var allocation = FrmBiLegAssignment.FindOrderIdAlocation(visibleOrder.ActiveOrderForm, selectedOrdersIDs, ref items);

				if (advancedAssociation && alreadyAssigned) {
					linkForm.AssignOrderIds(orderIDs);
				} else {
					linkForm.AssignOrderIds(allocation);
				}
				
			}
		}

		/// <summary>
		/// Stops any scheduled BI auto-execution for each selected order and queues an
		/// open-quantity update for it.
		/// </summary>
		private void tsiCancelBiAutoExecution_Click(object sender, EventArgs e) {
			foreach (var order in _frmParent.SelectedOrders) {
				DirOrdDataManager.BiExecutorScheduler.CancelSchedule(order);
				DirOrdDataManager.ScheduleUpdateOpenQty(order.LongOrderID);
			}
		}

		/// <summary>
		/// Order matters: the list must exist before the filter and item-update hooks are attached
		/// to the sync. Column groups are set before the default layout is loaded, and the first
		/// layout and refresh run last.
		/// </summary>
		protected virtual void FrmOrderTypeList_Load(object sender, EventArgs e) {
			dtg.DataError += dtg_DataError;

			CheckInitList();

			// Groups are assigned from the designer columns present at Load time.
			InitColumnGroups();

			// User option that limits leg rows to those assigned to the selected parent order.
			_filter.FilterOnlyLegIndexParentOrderIds = Config.User.ShowOnlyLegsAssignedToSelectedParent;
			_filter.FilterUpdated += OnFilterUpdated;

			_dataSync.Filter = _filter;
			_dataSync.AfterItemUpdate += AfterItemUpdated;

			// Without saved state, the layout comes from the subclass's default options element.
			if (!_stateLoaded) {
				XmlElement elem = DefaultUserOptionsElement.GetElement("Columns");
				_columnManager.LoadState(elem);
			}

			// The tooltip shows the paste formats accepted under the current user options.
			tsiPasteBiManualExecs.ToolTipText = GetPasteManualExecsInstructions();

			UpdateControlsSize();

			UpdateList();
		}

		/// <summary>
		/// Enables every date item currently in the date filter once the form is shown. In binary
		/// mode the info label says orders are not supported.
		/// </summary>
		protected virtual void FrmOrderTypeList_Shown(object sender, EventArgs e) {
			var enabledItems = new List<DateTime>();
			foreach (var dt in _dateFilter.Items)
				enabledItems.Add(dt.First);

			_dateFilter.SetEnabledItems(enabledItems);

			if (ClientManager.RobotClient.BinaryMode)
				SetInfoText("Orders not supported in BinaryMode");
		}

		/// <summary>
		/// Keeps the sync attached only while visible; the ContainsSync check avoids a second
		/// registration when NotifyVisibleChanged has already added it.
		/// </summary>
		protected virtual void FrmOrderTypeList_VisibleChanged(object sender, EventArgs e) {
			if (_dataSync == null)
				return;

			if (Visible) {
				if (!_rootDataSync.ContainsSync(_dataSync))
					_rootDataSync.AddSync(_dataSync);
			} else {
				_rootDataSync.RemoveSync(_dataSync);
			}
		}

		protected virtual void ctxOrder_Opening(object sender, CancelEventArgs e) {
		}

		/// <summary>
		/// Right click only. A click on an unselected row selects just that row, a click on empty
		/// area clears the selection, and a click inside a multi-selection keeps it. The menu is
		/// then built either from actions the selected items provide or from the fixed items that
		/// UpdateButtons configures.
		/// </summary>
		protected virtual void dtg_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Right)
				return;

			var hitTest = dtg.HitTest(e.X, e.Y);

			// Clicks on headers and other non-cell parts of the grid open no menu.
			if (hitTest.Type != DataGridViewHitTestType.Cell && hitTest.Type != DataGridViewHitTestType.None)
				return;

			dtg.Focus();

			DataGridViewRow clickedRow = null;

			if (hitTest.RowIndex != -1)
				clickedRow = dtg.Rows[hitTest.RowIndex];

			if (clickedRow == null) {
				dtg.ClearSelection();
			} else if (clickedRow != null && !clickedRow.Selected) {
				dtg.ClearSelection();
				clickedRow.Selected = true;
			}

			var actionsForSelection = GetActionsForSelection();
			_actionListMenuFactory.New();

			// When actions exist, the action list replaces the fixed items, which are hidden here.
			if (actionsForSelection.Count != 0) {
				_actionListMenuFactory.Build(actionsForSelection);

				tsiCopyOrderAndResend.Visible = false;
				tsiReplace.Visible = false;
				tsiDetails.Visible = false;
				tsiAcceptNew.Visible = false;
				tsiRejectNew.Visible = false;
				tsiAcceptReplace.Visible = false;
				tsiRejectReplace.Visible = false;
				tsiAcceptCancel.Visible = false;
				tsiRejectCancel.Visible = false;
				tsiCancel.Visible = false;
				tsiRobotOrders.Visible = false;
				tsiHideOrder.Visible = false;
				tsiAssignUser.Visible = false;
				tsiDoneForTheDay.Visible = false;
				tsiTradeBust.Visible = false;
				tsiBiManualOrder.Visible = false;
			} else {
				UpdateButtons(
					ctxOrder, tsiReplace, tsiDetails, tsiAcceptNew, tsiRejectNew, tsiAcceptReplace, tsiRejectReplace,
					tsiAcceptCancel, tsiRejectCancel, tsiCancel, tsiRobotOrders, tsiBuy, tsiSell, tsiHideOrder, tsiAssignUser,
					tsiDoneForTheDay, tsiTradeBust, tsiBiManualOrder, tsiCheckPastDcTrade);

				// Copy-and-resend is offered only in the plain Orders grid.
				tsiCopyOrderAndResend.Visible = GridType == FrmOrderList.Grids.Orders;

				// Buy and Sell get recent-symbol submenus only when no row was clicked; over a row
				// their submenus are emptied.
				if (clickedRow == null) {
					_frmParent.UpdateRecentSymbols(tsiBuy.DropDownItems, _frmParent.OnBuySymbolItemClicked);
					_frmParent.UpdateRecentSymbols(tsiSell.DropDownItems, _frmParent.OnSellSymbolItemClicked);
				}
				else {
					tsiBuy.DropDownItems.Clear();
					tsiSell.DropDownItems.Clear();
				}
			}

			// Tidies separators after the item visibility changes above.
			int menuItemCount = AdjustMenu(ctxOrder);

			// When Buy or Sell is usable, the menu is moved right 4 pixels and up by Buy's height
			// plus one.
			var ctxLocation = Cursor.Position;
			if (tsiBuy.Available && tsiBuy.Enabled || tsiSell.Available && tsiSell.Enabled) {
				ctxLocation.X += 4;
				ctxLocation.Y -= tsiBuy.Height + 1;
			}

			ctxOrder.Show(ctxLocation);
		}

		/// <summary>
		/// Merges the action lists of all selected items that implement IActionListProvider, with a
		/// fresh object passed as the context. An empty result makes the caller fall back to the
		/// fixed menu items.
		/// </summary>
		public IList<IAction> GetActionsForSelection() {
			var obj = new object();

			var actionMerger = new ActionListsMerger();

			foreach (DataGridViewRow row in dtg.SelectedRows) {
				// Rows whose index is past the end of the binding list are skipped.
				if (row.Index < _bindingList.Count) {
					var o = row.DataBoundItem;
					var actionProvider = o as IActionListProvider;

					if (actionProvider != null) {
						var actions = actionProvider.ListActions(obj);
						actionMerger.Merge(o, actions);
					}
				}
			}

			return actionMerger.Actions;
		}
		
		private void tsiCheckPastDcTrade_Click(object sender, EventArgs e) {
			_frmParent.CheckPastDcTrade();
		}

		private void tsiConfigureColorRules_Click(object sender, EventArgs e)
		{
			var form = FrmConfigTree.Instance;
			form.ConfigItem = FrmConfigTree.ConfigItems.BiOrdersList;
			form.ShowAndActivate();
		}

		/// <summary>
		/// The colour-rules item is shown only after a click on a Side or Symbol cell, the two
		/// columns that CellFormatting colours by side.
		/// </summary>
		private void dtg_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
				return;
			var column = dtg.Columns[e.ColumnIndex];
			string propName = column.DataPropertyName;

			switch (propName)
			{
				case "Side":
				case "Symbol":
					tsiConfigureColorRules.Visible = true;
					break;
				default:
					tsiConfigureColorRules.Visible = false;
					break;
			}
		}

		/// <summary>
		/// Builds the binding list and sync on the first call and returns true; later calls return
		/// false. The totals row goes in first. The sync is registered and fully refreshed under
		/// the order lock, ignoring the cache state, then bound to the grid.
		/// </summary>
		protected virtual bool CheckInitList() {
			if (_dataSync != null)
				return false;

			_bindingList = new SortableBindingList<IUiOrder>();
			var visibilityTracking = new DtgVisibilityTracking<IUiOrder>(_frmParent, dtg, _bindingList);
			
			_bindingList.AddingNew += OnListAddingNew;

			// A totals row created before the list exists is added here as the first item.
			if (_totalRow != null)
				_bindingList.Add(_totalRow);

			_dataSync = BuildListDataSync();
			_rootDataSync.AddSync(_dataSync);

			using (Safe.Lock(DirOrdDataManager.OrderSyncRoot)) {
				_rootDataSync.FullRefresh(_dataSync, onlyIfCacheOutdated: false);
				_dataSync.Update();
			}

			dtg.DataSource = _bindingList;

			// Past 1000 updates, the sync may call DisconnectList to unbind the grid and rebind it
			// later.
			_dataSync.SetDisconnectListOnMoreThanNumUpdates(1000, DisconnectList);
			return true;
		}

		/// <summary>
		/// connect=false unbinds the grid and stops ListChanged handling; true rebinds and
		/// resubscribes. Nothing happens before the list exists.
		/// </summary>
		private void DisconnectList(object sender, bool connect) {
			if (_bindingList == null)
				return;

			if (connect) {
				dtg.DataSource = _bindingList;
				_bindingList.ListChanged += OnListChanged;
			}
			else {
				dtg.DataSource = null;
				_bindingList.ListChanged -= OnListChanged;
			}
		}

		/// <summary>
		/// Exact property names are matched first, then substring rules in order, and the first
		/// match wins. "OrderId" joins Id and "AvgPx" joins Price. "ClOrdID" joins no group,
		/// because Contains is case-sensitive and "ID" is not "Id".
		/// </summary>
		private void InitColumnGroups() {
			var cm = _columnManager;

			foreach (DataGridViewColumn column in dtg.Columns) {
				var propName = column.DataPropertyName;
				switch (propName) {
					case "Symbol":
					case "Exchange":
						cm.AddColumnToGroup(OrdersColumnGroups.Symbol, column);
						continue;

					case "lOrdType":
					case "Parameter":
					case "IntroducingFirm":
						cm.AddColumnToGroup(OrdersColumnGroups.Tags, column);
						continue;
				}

				if (propName.Contains("Id")) {
					cm.AddColumnToGroup(OrdersColumnGroups.Id, column);
					continue;
				}

				if (propName.Contains("Client") || propName == "ExecBroker") {
					cm.AddColumnToGroup(OrdersColumnGroups.Client, column);
					continue;
				}

				if (propName.Contains("Price") || propName.Contains("Px")) {
					cm.AddColumnToGroup(OrdersColumnGroups.Price, column);
					continue;
				}

				if (propName.Contains("Qty") || propName == "MaxShow") {
					cm.AddColumnToGroup(OrdersColumnGroups.Quantity, column);
					continue;
				}

				if (propName.Contains("Time")) {
					cm.AddColumnToGroup(OrdersColumnGroups.Time, column);
					continue;
				}
			}
		}

		/// <summary>
		/// While bound and selected, list changes reschedule the parent's bottom-bar buttons; the
		/// totals are recomputed on every change.
		/// </summary>
		private void OnListChanged(object sender, ListChangedEventArgs e) {
			if (dtg.DataSource != null && Selected)
				_frmParent.ScheduleUpdateBottomBarButtons();

			if (_totalRow != null)
				UpdateTotalRow();
		}

		/// <summary>
		/// Sums every row except the totals row. Null quantities count as zero, but those rows
		/// still count as orders. The average price is weighted by executed quantity. For example,
		/// 40 at 10.0 and 60 at 12.5 give (400 + 750) / 100 = 11.5, with OrderQty as the sum of
		/// ordered quantities and OrderID set to "2" plus the plural word.
		/// </summary>
		private void UpdateTotalRow() {
			if (_totalRow == null || _bindingList == null)
				return;

			int orders = 0;
			double orderQty = 0;
			double execQty = 0;
			double totWeightedAvgPx = 0;

			foreach (var item in _bindingList) {
				if (_totalRow != item) {
					if (item.OrderQty != null)
						orderQty += item.OrderQty.Value;
					double cumQty = 0;
					if (item.CumQty != null) {
						cumQty = item.CumQty.Value;
						execQty += cumQty;
					}
					totWeightedAvgPx += (item.AvgPx ?? 0) * cumQty;
					++orders;
				}
			}

			double weightedAvgPx;
			// With no executed quantity (below 1e-5), the average is set to 0 instead of dividing
			// by zero.
			if (execQty > 1e-5)
				weightedAvgPx = totWeightedAvgPx / execQty;
			else
				weightedAvgPx = 0;

			_totalRow.BrokerOrder.OrderQty = orderQty;
			_totalRow.BrokerOrder.CumQty = execQty;
			_totalRow.BrokerOrder.AvgPx = weightedAvgPx;

			string plural = (orders == 1) ? Resources.Order : Resources.Orders;
			_totalRow.BrokerOrder.OrderID = string.Format("{0} {1}", orders, plural);
		}

		private void OnListAddingNew(object sender, AddingNewEventArgs e) {
			if (dtg.DataSource != null)
				_frmParent.ScheduleUpdateBottomBarButtons();
		}

		/// <summary>
		/// Formats one cell: bold for the totals row, strikeout for trade busts, custom text for
		/// times, quantities, prices, status, ids and icon. Colours come from side, category and
		/// status. Cells another handler already formatted, rows out of range and unbound rows are
		/// left unchanged.
		/// </summary>
		private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
			if (e.FormattingApplied) {
				return;
			}

			if (e.RowIndex < 0 || e.RowIndex >= dtg.Rows.Count) {
				return;
			}

            var dataGridViewRow = dtg.Rows[e.RowIndex];
            var item = (IUiOrder)dataGridViewRow.DataBoundItem;
			if (item == null) {
				return;
			}

			var sw = Stopwatch.StartNew();

			var order = item.BrokerOrder;
			DataGridViewColumn dataGridViewColumn = dtg.Columns[e.ColumnIndex];

			if (item == _totalRow)
				e.CellStyle.Font = e.CellStyle.Font.SetBold(true);

			if (order is LorraLin.InterfaceServer.Core.IOrder positionOrder && positionOrder.ExtExecType == ExtendedExecType.TradeBust)
				Utils.SetFontStrikeout(e.CellStyle, true);

			var itemForeColor = Color.Transparent;
			var itemBackColor = item.GetBackColor(dataGridViewColumn.DataPropertyName);

			// Times on the current date from ITimeSource show only HH:mm:ss; other dates add
			// dd/MM/yyyy. Null and DateTime.MinValue keep their default text.
			if (dataGridViewColumn.Index == colTransactTime.Index ||
				 dataGridViewColumn.Index == colSendReceiveTime.Index ||
				 dataGridViewColumn.Index == colOrigTime.Index) {
				DateTime? dateTime = (DateTime?)e.Value;
				var timeSource = _context.Get<ITimeSource>();
				var now = timeSource.GetCurrentDateTime();
				var sameDate = now.Date;
				if (dateTime.HasValue && dateTime.Value != DateTime.MinValue) {
					if (sameDate == dateTime.Value.Date)
						e.Value = dateTime.Value.ToLocalTime().ToString("HH:mm:ss");
					else
						e.Value = dateTime.Value.ToLocalTime().ToString("HH:mm:ss dd/MM/yyyy");
				}
			} else if (dataGridViewColumn.Index == colOrderQty.Index) {
				// While a replace is pending, the quantity shows old and new, for example
				// "100->200".
				if (item.PendingOrder != null) {
					e.Value = string.Format("{0}->{1}", item.OrderQty, item.PendingOrder.OrderQty);
					e.FormattingApplied = true;
				}
			} else if (dataGridViewColumn.Index == colAvgPx.Index) {
				// double.MinValue is treated as no average and shown as 0, using the user's
				// average-price precision.
				double? avg = (double?)e.Value;
				if (avg == double.MinValue) {
					avg = 0;
				}
				if (avg.HasValue) {
					e.Value = avg.Value.ToString("N" + Config.User.ConfAveragePricePrecision);
				}
			} else if (dataGridViewColumn.Index == colPrice.Index) {
				// Prices use the symbol's price format, and null shows empty. A pending replace
				// price is appended after "->".
				double? preco = (double?)e.Value;
				if (preco.HasValue) {
					e.Value = Utils.PrintPrice(item.Symbol, preco.Value);
				}
				else {
					e.Value = "";
				}

				if (item.PendingOrder != null) {
					if (item.PendingOrder.Price != null)
						e.Value = string.Format("{0}->{1}", e.Value, Utils.PrintPrice(item.Symbol, item.PendingOrder.Price, 0));
				}

				e.FormattingApplied = true;
			} else if (dataGridViewColumn.Index == colStatus.Index
					&& !colText.Visible && !string.IsNullOrEmpty(item.Text)) {
				// With the Text column hidden, the order's text is shown after its status, for
				// example "Rejected: reason".
				e.Value = string.Format("{0}: {1}", e.Value, item.Text);
				e.FormattingApplied = true;
			}

			switch (dataGridViewColumn.DataPropertyName) {
				case "Side":
				case "Symbol":
					switch (OrderUtils.ConvertBiSide(item.SideValue)) {
						case Side.Buy:
							itemForeColor = Config.User.OrderSideBuyForeColor;
							break;
						case Side.Sell:
							itemForeColor = Config.User.OrderSideSellForeColor;
							break;
					}
					break;
				// Robot-created real orders show "id / robot-origId", with "R" used when the robot
				// id is empty.
				case "OrderId":
					var robot = item as RealOrderItem; // Real Orders
					if (robot != null) {
						var robotId = robot.RobotId;

						if (string.IsNullOrEmpty(robotId))
							robotId = "R";

						e.Value = string.Format("{0} / {1}-{2}", e.Value, robotId, robot.OrigRealOrderId);
					}

					var virt = item as VirtualOrderItem; // Virtual Orders
					if (virt != null) {
						e.Value = string.Format("{0}", e.Value);
					}
					break;

				case "ParentOrderID":
					var pReal = item as RealOrderItem;
					if (pReal != null) {
						var robotId = pReal.RobotId;

						if (string.IsNullOrEmpty(robotId))
							robotId = "R";

						e.Value = string.Format("{1}-{2} / {0}", e.Value, robotId, pReal.OrigVirtualOrderIdValue);
					}
					break;
				case "Icon":
					switch (item.Category) {
						case UiOrderCategory.Normal:
							var robotOrderItem = item as RealOrderItem;
							if (robotOrderItem != null) {
								if (robotOrderItem.Manual)
									e.Value = Resources.robo_icone_sent_manual_12;
								else
									e.Value = Resources.robo_icone_sent_12;
							}
							else
								e.Value = Resources.sent_orders_12;
							break;
						case UiOrderCategory.AlgoOrder:
							e.Value = Resources.robo_icone_12;
							break;
						default:
							e.Value = Resources.transp_white_100;
							break;
					}

					e.FormattingApplied = true;
					break;
				// BI rows get a sky-blue category cell; odd rows pass through ColorUtils.Interp
				// toward black to follow the alternating rows.
				case "CategoryString":
					var category = item.Category;
					switch (category) {
						case UiOrderCategory.Bi:
							itemBackColor = System.Drawing.Color.LightSkyBlue;
							if ((e.RowIndex % 2) != 0)
								itemBackColor = ColorUtils.Interp(0.025, itemBackColor, Color.Black);
							break;
						default:
							break;
					}
					break;
			}

			// Cells without a side colour are coloured by order status, for example red for
			// Rejected and orange for pending BI states.
			if (itemForeColor == Color.Transparent) {
				switch (item.OrdStatusValue) {
					default:
						itemForeColor = Color.Black;
						break;

					case (ExtendedOrdStatus)OrdStatus.Suspended:
						itemForeColor = Color.Gray;
						break;

					case (ExtendedOrdStatus)OrdStatus.PendingCancel:
					case (ExtendedOrdStatus)OrdStatus.PendingNew:
					case (ExtendedOrdStatus)OrdStatus.PendingReplace:
						if (item.Category == UiOrderCategory.Bi)
							itemForeColor = Color.Orange;
						else
							itemForeColor = Color.Black;
						break;

					case (ExtendedOrdStatus)OrdStatus.Rejected:
						itemForeColor = Color.Red;
						break;

					case (ExtendedOrdStatus)EmsExtendedOrdStatus.StoppedDueToManualCancel:
						itemForeColor = Color.IndianRed;
						break;

					case (ExtendedOrdStatus)OrdStatus.Canceled:
						itemForeColor = Color.Brown;
						break;
				}
			}

			// A custom back colour also sets the selection colour, blended with the system
			// highlight.
			if (itemBackColor != Color.Transparent) {
				e.CellStyle.BackColor = itemBackColor;
				e.CellStyle.SelectionBackColor = ColorUtils.Interp(0.15, itemBackColor, SystemColors.Highlight);
			}

			e.CellStyle.ForeColor = itemForeColor;
			e.CellStyle.SelectionForeColor = itemForeColor;
			// Timed from the stopwatch started above, so slow formatting of a column can be
			// reported.
			Utils.CheckDtgCellFormattingTimeWarning(sw, dtg, dataGridViewColumn);
		}

		/// <summary>
		/// For the client-name column, the tooltip explains the lookup result: a missing account,
		/// the client found, an unknown symbol, or a symbol found with no client for the account.
		/// </summary>
		private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e) {
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
				return;

			var row = dtg.Rows[e.RowIndex];
			var column = dtg.Columns[e.ColumnIndex];
			var rowItem = (IUiOrder)row.DataBoundItem;
			var propName = column.DataPropertyName;

			switch (propName) {
				case "ClientName":
					var account = rowItem.ClientAccount;

					if (String.IsNullOrEmpty(account)) {
						e.ToolTipText = "order.ClientAccount is null";
						break;
					}

					var symbol = rowItem.Symbol;

					TradingClient client = DataManager.GetClientByAccountNumber(account, symbol);

					if (client != null) {
						e.ToolTipText = "Client: " + client;
						break;
					}

					StockInfo stockInfo = DataManager.GetInfo(symbol);

					if (stockInfo == null) {
						e.ToolTipText = "Account name unknown: Symbol not found: '" + symbol + "'";
						break;
					}

					e.ToolTipText = "Account name unknown: Symbol '" + symbol + "' found, is " + stockInfo.Exchange + ", but no corresponding client for '" + account + "' found.";
					break;
			}
		}

		/// <summary>
		/// Visibility of OrdStatus, ExecType or Text changes how other cells format, for example
		/// status text is merged when Text is hidden, so the whole grid is repainted.
		/// </summary>
		private void OnColumnVisibilityChanged(DataGridView dtg, DataGridViewColumn column) {
			String name = dtg.Columns[column.Index].Name;

			if (name == "OrdStatus" || name == "ExecType" || name == "Text") {
				dtg.Refresh();
			}
		}

		/// <summary>
		/// Called for each filter change; the signal runs UpdateList.
		/// </summary>
		private void OnFilterUpdated(object obj) {
			_uiSignal.Signal();
		}

		/// <summary>
		/// Base filters: price and quantity combo boxes. Typed price text is accepted through
		/// ParseDouble.
		/// </summary>
		protected virtual void InitFilter() {
			var priceFc = new CallbackFilterClass<double>(
				 "Price", Utils.FromControlText(Resources.Price),
				 FillPrice, _filter.Price.SetValues);

			var orderQtyFc = new CallbackFilterClass<double>(
				 "OrderQty", Resources.Quantity,
				 FillOrderQty, _filter.OrderQty.SetValues);

			priceFc.StringParseCallback = ParseDouble;

			priceFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
			orderQtyFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;

			priceFc.AlwaysShowName = true;
			orderQtyFc.AlwaysShowName = true;

			ucFilter.AddFilterClass<double>(priceFc);
			ucFilter.AddFilterClass<double>(orderQtyFc);
		}

		/// <summary>
		/// Filter set for parent and application order lists. It creates hidden orders, symbol,
		/// trader, client, category, status, side, exchange, instruction, type, date and start/end
		/// time filters, and adds them to the bar. Subclasses call it from their InitFilter.
		/// </summary>
		protected void InitParentAndAppFilter() {
			// Inverted, so disabled ids are the hidden ones. It keeps no recent values and gets no
			// shortcut.
			_hiddenOrdersFilterClass = new CallbackFilterClass<long>(
				"HiddenOrders", Resources.HiddenOrders,
				FillHiddenOrders, _filter.HiddenOrderIds.SetValues) { SaveRecent = false, InvertBehaviour = true, Shortcut = false };

			var symbolFc = new CallbackFilterClass<string>(
				"Security", Resources.Security,
				 FillSymbol, _filter.Symbols.SetValues);

			var clientAccountFc = new StringCallbackFilterClass(
				 "ClientAccount", Resources.Client,
				 FillClientAccount, _filter.Accounts.SetValues);

			var execBrokerFc = new CallbackFilterClass<string>(
				 "Trader", Resources.Broker,
				 FillExecBroker, _filter.Brokers.SetValues);

			var exchangeFc = new CallbackFilterClass<LorraLin.Fix.Exchange>(
				 "Exchange", Resources.Exchange,
				 FillExchange, _filter.Exchanges.SetValues);

			_categoryFc = CreateCategoryFc();

			symbolFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
			clientAccountFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
			execBrokerFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;

			clientAccountFc.AlwaysShowName = true;

			var handlInstItems = new tuple<HandlInst, string>[3] {
				new tuple<HandlInst, string>(HandlInst.AutoMustReceiveBiCheck, "Aut c/ BI"),
				new tuple<HandlInst, string>(HandlInst.AutoMayReceiveBiCheck, "Aut s/ BI"),
				new tuple<HandlInst, string>(HandlInst.Manual, "Manual")
			};

			var ordStatusFc = new CallbackFilterClass<OrdStatus>(
				"Status", "Status",
				EnumerateOrdStatus, _filter.OrdStatus.SetValues);

			ordStatusFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;

			_ordStatusFc = ordStatusFc;

			var sideItems = new tuple<Side, string>[2] { 
				new tuple<Side, string>(Side.Buy, "Compra"),
				new tuple<Side, string>(Side.Sell, "Venda") };

			var ordTypeItems = new [] {
				tuple.Make(OrdType.Market, OrderUtils.Convert(OrdType.Market)),
				tuple.Make(OrdType.Limited, OrderUtils.Convert(OrdType.Limited)),
				tuple.Make(OrdType.Stop, OrderUtils.Convert(OrdType.Stop)),
				tuple.Make(OrdType.StopLimited, OrderUtils.Convert(OrdType.StopLimited)) };
			_ordTypeFilterClass = new StaticFilterClass<OrdType>("OrdType", "Tipo", _filter.OrdType.SetValues, ordTypeItems);

			// A fresh date filter defaults to today.
			_dateFilter.DefaultValues = new SingleCollection<DateTime>(DateTime.Now.Date);

			// Hourly choices from 7:00 to 21:00 on a placeholder date; only the time of day is
			// meaningful. Each time filter allows a single choice, and typed text goes through
			// TimeParse.
			var timeItems = new [] {
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 7, 0, 0), "7:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 8, 0, 0), "8:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 9, 0, 0), "9:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 10, 0, 0), "10:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 11, 0, 0), "11:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 12, 0, 0), "12:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 13, 0, 0), "13:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 14, 0, 0), "14:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 15, 0, 0), "15:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 16, 0, 0), "16:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 17, 0, 0), "17:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 18, 0, 0), "18:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 19, 0, 0), "19:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 20, 0, 0), "20:00:00"),
					new tuple<DateTime, string>(new DateTime(1, 1, 1, 21, 0, 0), "21:00:00")
			};

			var startTimeFc = new StaticFilterClass<DateTime>("StartTime", "Hora Inicial", _filter.StartTime.SetValues, timeItems);
			var endTimeFc = new StaticFilterClass<DateTime>("EndTime", "Hora Final", _filter.EndTime.SetValues, timeItems);

			startTimeFc.MultiSelect = false;
			endTimeFc.MultiSelect = false;

			startTimeFc.AlwaysShowName = true;
			endTimeFc.AlwaysShowName = true;

			startTimeFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
			endTimeFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;

			startTimeFc.StringParseCallback += TimeParse;
			endTimeFc.StringParseCallback += TimeParse;

			ucFilter.AddFilterClass<string>(symbolFc);
			ucFilter.AddFilterClass<string>(execBrokerFc);
			ucFilter.AddFilterClass<string>(clientAccountFc);
			ucFilter.AddFilterClass<string>(_categoryFc);
			ucFilter.AddFilterClass<OrdStatus>(ordStatusFc);
			ucFilter.AddFilterClass<long>(_hiddenOrdersFilterClass);
			ucFilter.AddFilterClass<Side>(new StaticFilterClass<Side>("Side", "C/V", _filter.Side.SetValues, sideItems));
			ucFilter.AddFilterClass<Exchange>(exchangeFc);
			ucFilter.AddFilterClass<HandlInst>(new StaticFilterClass<HandlInst>(
				 "HandlInst", "Instrução",
				 _filter.HandlInst.SetValues,
				 handlInstItems));
			ucFilter.AddFilterClass<OrdType>(_ordTypeFilterClass);
			ucFilter.AddFilterClass<DateTime>(_dateFilter);
			ucFilter.AddFilterClass<DateTime>(startTimeFc);
			ucFilter.AddFilterClass<DateTime>(endTimeFc);
		}

		/// <summary>
		/// Distinct statuses among the orders in this list's sync, leaving out
		/// StoppedUnknownPxOrQty, sorted by display name.
		/// </summary>
		protected virtual tuple<OrdStatus, string>[] EnumerateOrdStatus() {
			var set = new HashSet<LorraLin.InterfaceServer.Core.ExtendedOrdStatus>();

			foreach (var o in _dataSync.Data) {
				var status = o.OrdStatusValue;

				if (status != (LorraLin.InterfaceServer.Core.ExtendedOrdStatus)EmsExtendedOrdStatus.StoppedUnknownPxOrQty)
					set.Add(status);
			}

			int idx = 0;
			var ret = new tuple<OrdStatus, string>[set.Count];

			foreach (var s in set)
				ret[idx++] = tuple.Make((OrdStatus)s, OrderUtils.Convert(s));

			// Sorted by label so the drop-down reads alphabetically, with equal labels ordered by
			// value.
			Array.Sort<tuple<OrdStatus, string> >(ret, SortBySecondThenFirst);

			return ret;
		}

		/// <summary>
		/// String.Compare is culture-sensitive. On equal labels, the values' byte casts are
		/// subtracted, so value 2 sorts before value 5.
		/// </summary>
		private int SortBySecondThenFirst(tuple<OrdStatus, string> a, tuple<OrdStatus, string> b) {
			var c = String.Compare(a.Second, b.Second);
			if (c != 0)
				return c;
			else
				return (byte)a.First - (byte)b.First;
		}

		//*****************************************************************************************************
		// Componentes Layout Management
		//

		private void ucFilter_Resize(object sender, EventArgs e) {
			UpdateControlsSize();
		}

		private void FrmOrderTypeList_Resize(object sender, EventArgs e) {
			UpdateControlsSize();
		}

		/// <summary>
		/// The grid starts under the filter bar, or 6 pixels down when the bar is hidden. The
		/// bottom control (or a 6-pixel margin) and a visible info label are reserved at the
		/// bottom, and the grid fills the rest. With height 400, bar bottom 50, no bottom control
		/// and the label hidden, the grid is 344 pixels high.
		/// </summary>
		private void UpdateControlsSize() {
			if (_filterVisible)
				dtg.Top = ucFilter.Bottom;
			else
				dtg.Top = 6;

			int bottomExtraHeight = 0;
			if (_bottomControl != null)
				bottomExtraHeight = _bottomControl.Height;
			else
				bottomExtraHeight = 6;

			// The bottom control is pinned to the form's bottom edge at full client width, then
			// given a height of 30.
			if (_bottomControl != null) {
				_bottomControl.Top = Height - _bottomControl.Height;
				_bottomControl.Width = ClientSize.Width;
				_bottomControl.Height = 30;
			}

			// The info label sits above the bottom control, and its height plus vertical margin is
			// added to the reserved space.
			if (lblInfo.Visible) {
				bottomExtraHeight += lblInfo.Height + lblInfo.Margin.Vertical - 1;
				lblInfo.Top = Height - bottomExtraHeight + lblInfo.Margin.Top + 2;
			}

			// lblSelected spans the grid's full height as the selection marker.
			dtg.Height = Height - dtg.Top - bottomExtraHeight;
			dtg.Width = Width - 14;
			lblSelected.Top = dtg.Top;
			lblSelected.Height = dtg.Height;
		}

		//*****************************************************************************************************
		// Handlers
		//

		private void ucFilter_RefreshClick(object sender, EventArgs e) {
			// Against a server without sent orders there is nothing to query, so an error is shown
			// instead.
			if (!ClientManager.RobotClient.OrdersActive) {
				MessageBox.Show(this, LorraLin.Interface.Core.Properties.Resources.YouAreConnectedToAServerWithNoSentOrders, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			BuildAndSendOrderRequest();
		}

		/// <summary>
		/// Warns that the database query needs exactly one value for the named filter.
		/// </summary>
		private void ShowMultipleFilterValuesMessage(string fieldName) {
			MessageBox.Show(this, "Por favor. Para realizar esta consulta no banco, selecione apenas um valor para '" + fieldName + "'.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Logs formatting errors with the row and column, using "?" when the column index is
		/// negative.
		/// </summary>
		private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e) {
			var loglevel = Log.Level.CriticalError;
			string columnName;
			if (e.ColumnIndex >= 0)
				columnName = dtg.Columns[e.ColumnIndex].Name;
			else
				columnName = "?";

			Log.Exception(loglevel, "Erro de formataçao de " + _dataName + " (row=" + e.RowIndex.ToString() + ", column=" + columnName + "): ", e.Exception);
		}

		/// <summary>
		/// Delete hides the selected orders, like the Hide menu item.
		/// </summary>
		private void dtg_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete)
				HideSelected();
		}

		/// <summary>
		/// Hides leading separators, collapses each run of separators to its first one, and hides a
		/// separator with no available item after it; it returns the number of available items. For
		/// Buy, Sep, Sep, (hidden item), Copy, Sep, (hidden item), only the first separator shows
		/// and the count is 2.
		/// </summary>
		private int AdjustMenu(ContextMenuStrip menu) {
			int visibleItems = 0;

			bool lastItemWasSeparator = true;
			for (int i = 0; i < menu.Items.Count; i++) {
				bool isSeparator = menu.Items[i] is ToolStripSeparator;
				if (isSeparator) {
					menu.Items[i].Visible = false;

					if (!lastItemWasSeparator) {
						for (int j = i + 1; j < menu.Items.Count; j++) {
							bool isSep = menu.Items[j] is ToolStripSeparator;
							bool isAvailable = !isSep && menu.Items[j].Available;
							if (isSep || isAvailable) {
								menu.Items[i].Visible = true;
								break;
							}
						}

						lastItemWasSeparator = true;
					}
				}
				else if (menu.Items[i].Available) {
					++visibleItems;
					lastItemWasSeparator = false;
				}
			}
			return visibleItems;
		}

		/// <summary>
		/// Layout is suspended while both properties change, so the control relayouts once.
		/// </summary>
		private void AssignState(Control button, ButtonState state) {
			button.SuspendLayout();
			button.Visible = state != ButtonState.Invisible;
			button.Enabled = (state & ButtonState.Enabled) != 0;
			button.ResumeLayout();
		}

		/// <summary>
		/// Uses Available, not Visible: Visible on a ToolStripItem also depends on whether its menu
		/// is shown, while Available holds the item's own setting.
		/// </summary>
		private void AssignState(ToolStripItem toolStripItem, ButtonState state) {
			toolStripItem.Available = state != ButtonState.Invisible;
			toolStripItem.Enabled = (state & ButtonState.Enabled) != 0;
		}

		private void tsiBuy_Click(object sender, EventArgs e) {
			_frmParent.ShowNewOrderDialog(Side.Buy);
		}

		private void tsiSell_Click(object sender, EventArgs e) {
			_frmParent.ShowNewOrderDialog(Side.Sell);
		}

		private void tsiReplace_Click(object sender, EventArgs e) {
			_frmParent.ReplaceSelected();
		}

		private void tsiCopyOrderAndResend_Click(object sender, EventArgs e) {
			_frmParent.CopyOrderAndResendSelected();
		}

		private void tsiAcceptNew_Click(object sender, EventArgs e) {
			_frmParent.AcceptNewSelected();
		}

		private void tsiRejectNew_Click(object sender, EventArgs e) {
			_frmParent.RejectNewSelected();
		}

		private void tsiAcceptReplace_Click(object sender, EventArgs e) {
			_frmParent.AcceptReplaceSelected();
		}

		private void tsiRejectReplace_Click(object sender, EventArgs e) {
			_frmParent.RejectReplaceSelected();
		}

		private void tsiAcceptCancel_Click(object sender, EventArgs e) {
			_frmParent.AcceptCancelSelected();
		}

		private void tsiRejectCancel_Click(object sender, EventArgs e) {
			_frmParent.RejectCancelSelected();
		}

		private void tsiCancel_Click(object sender, EventArgs e) {
			_frmParent.AskCancelSelected();
		}

		private void tsiHideOrder_Click(object sender, EventArgs e) {
			HideSelected();
		}

		private void tsiBuy_MouseMove(object sender, MouseEventArgs e) {
			AccelerateDropDown(tsiBuy);
		}

		private void tsiSell_MouseMove(object sender, MouseEventArgs e) {
			AccelerateDropDown(tsiSell);
		}

		/// <summary>
		/// When the pointer is between a quarter and a half of the item's width (30 to 60 pixels on
		/// a 120-pixel item), the other side's dropdown closes and this one opens without waiting
		/// for a click.
		/// </summary>
		private void AccelerateDropDown(ToolStripMenuItem item) {
			var loc = item.Owner.PointToClient(Cursor.Position);
			int x = loc.X;

			if (x > item.Width/4 && x < item.Width/2) {
				if (item != tsiBuy)
					tsiBuy.HideDropDown();

				if (item != tsiSell)
					tsiSell.HideDropDown();

				item.ShowDropDown();
			}
		}

		/// <summary>
		/// Saves the current columns into the subclass's default options, which Load uses for lists
		/// without saved state.
		/// </summary>
		protected void tsiMakeColumnsDefault_Click(object sender, EventArgs e) {
			XmlElement elem = DefaultUserOptionsElement.GetOrCreateElement("Columns");
			_columnManager.SaveState(elem);

			MessageBox.Show(this, "Novas abas usarão esta configuração de colunas.", "Novo valor default", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Empties the list and detaches the notify handler, checking each link of the client chain
		/// for null.
		/// </summary>
		private void FrmOrderTypeList_FormClosed(object sender, FormClosedEventArgs e) {
			if (_bindingList != null)
				_bindingList.Clear();

			if (ClientManager.RobotClient != null && ClientManager.RobotClient.EfFixClient != null && ClientManager.RobotClient.EfFixClient.Receiver != null) {
				ClientManager.RobotClient.EfFixClient.Receiver.Notify -= OnNotify;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		// Under Mono a hosted form sized 0 loops on being shown again (stack overflow): keep it at least 1x1.
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			base.SetBoundsCore(x, y, Math.Max(width, 1), Math.Max(height, 1), specified);
		}

		private void tsiDetails_Click(object sender, EventArgs e) {
			_frmParent.ShowSelectedOrderDetails();
		}

		private void tsiDoneForTheDay_Click(object sender, EventArgs e) {
			_frmParent.DoneForTheDaySelected();
		}

		private void tsiTradeBust_Click(object sender, EventArgs e) {
			_frmParent.TradeBustSelected();
		}

		private void dtg_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex != -1) {
				var order = (IUiOrder)DataGrid.Rows[e.RowIndex].DataBoundItem;
				OnCellDoubleClick(DataGrid, order);
			}
		}

		/// <summary>
		/// Used by subclasses; the fill methods fetch the provider from the registry again.
		/// </summary>
		protected IFormatProvider _formatProvider;
		/// <summary>
		/// Shared root data sync. Each visible list registers its own sync with it, and the fill
		/// methods read all loaded orders from it under its SyncRoot.
		/// </summary>
		protected CompositeDataSync<long, IUiOrder> _rootDataSync;
		/// <summary>
		/// MassStatusReqID of the latest FIX database query; null when none is pending.
		/// AfterItemUpdated and OnNotify compare incoming ids with it.
		/// </summary>
		private string _pendingMdReqId;
		protected IFilterClass<string> _categoryFc;
		protected CallbackFilterClass<OrdStatus> _ordStatusFc;

		/// <summary>
		/// Parses typed price text with the current culture. On failure it returns false and an
		/// empty sequence.
		/// </summary>
		private bool ParseDouble(ref string str, out IEnumerable<double> values) {
			double val;
			bool success = double.TryParse(str, out val);
			if (success)
				values = new[] { val };
			else
				values = new EmptyEnumerable<double>();

			return success;
		}

		/// <summary>
		/// Shared by the date filter and both time filters. DateTime.TryParse uses the current
		/// culture, and failure yields false with no values.
		/// </summary>
		private bool TimeParse(ref string str, out IEnumerable<DateTime> values) {
			DateTime val;
			bool success = DateTime.TryParse(str, out val);
			if (success)
				values = new[] { val };
			else
				values = new EmptyEnumerable<DateTime>();

			return success;
		}

		private void tsiBiManualOrder_Click(object sender, EventArgs e) {
			_frmParent.ShowNewBiManualOrderDialog();
		}

		/// <summary>
		/// Imports manual BI executions from the clipboard. Every selected row must be a BI order,
		/// and every line must use one accepted column layout. Fills are grouped by BI order id and
		/// checked against the selection. After a confirmation listing them, each fill is sent as a
		/// manual-fill new order for its parent order's symbol and side. The first invalid line
		/// stops the import with an error.
		/// </summary>
		private void tsiPasteBiManualExecs_Click(object sender, EventArgs e) {
			foreach (DataGridViewRow row in dtg.SelectedRows) {
				var item = (IUiOrder)row.DataBoundItem;
				if (item.Category != UiOrderCategory.Bi) {
					MessageBox.Show(this, "Not a BI Order: " + item, FrmMain.Instance.Text);
					return;
				}
			}

			string clipboard = Clipboard.GetText();
			Log.Debug("BI manual order paste. Pasted text: [{0}]", clipboard);
			// Lines split on CRLF and cells on tabs, with empty entries dropped, so an empty cell
			// shifts the later columns left.
			var lines = clipboard.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			char[] tab = { '\t' };
			if (lines.Length == 0) {
				MessageBox.Show(this, string.Format(Resources.NoDataPasted, clipboard) + Environment.NewLine + Environment.NewLine + GetPasteManualExecsInstructions(), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Quantities and prices are read with the culture named in the user's import option.
			var culture = new System.Globalization.CultureInfo(Config.User.ImportCultureInfo);

			var items = new Dictionary<string, List<tuple<int, double>>>();
			// A 3-column line switches this to its order id's list. A 2-column line adds to the
			// current list, which is one shared list when no 3-column line came before.
			List<tuple<int, double>> currentItem = null;
			bool noSymbolSide = Config.User.BiManualFillRequiresSymbolAndSideForQtyAndPx;
			bool needsOrderIdSymbolSide = Config.User.BiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx;

			for (int i = 0; i < lines.Length; ++i) {
				bool hasSymbolSide = false;
				bool error = false;

				var line = lines[i];
				var columns = line.Split(tab, StringSplitOptions.RemoveEmptyEntries);

				// Accepted counts depend on two options. With the first off, 2 (qty, price) is
				// valid and 4 is not; with it on, 4 (symbol, side, qty, price) is valid and 2 is
				// not. The second option chooses between 3 (id, qty, price) and 5 (symbol, side,
				// id, qty, price).
				switch (columns.Length) {
					case 2:
						if (noSymbolSide)
							error = true;
						break;
					case 3:
						if (needsOrderIdSymbolSide)
							error = true;
						break;
					case 4:
						if (!noSymbolSide)
							error = true;
						else
							hasSymbolSide = true;
						break;
					case 5:
						if (!needsOrderIdSymbolSide)
							error = true;
						else
							hasSymbolSide = true;
						break;
					default:
						error = true;
						break;
				}

				if (error) {
					var errorStr = Resources.InvalidPastedData + " " + GetPasteManualExecsInstructions();
					ShowExecImportPasteError(errorStr, i + 1, line);
					return;
				}

				// Side letters C or B mean buy, V or S mean sell, in any case. With 5 columns, the
				// id in the third column must be selected with the same symbol and side; with 4,
				// some selected row must match symbol and side.
				if (hasSymbolSide) {
					var sideStr = columns[1].ToUpper();
					Side side;
					switch (sideStr) {
						case "C":
						case "B":
							side = Side.Buy;
							break;
						case "V":
						case "S":
							side = Side.Sell;
							break;
						default:
							ShowExecImportPasteError("Invalid side '" + columns[1] + "'", i + 1, line);
							return;
					}

					// if we have orderID, symbol and side, check if they match the data of the selected order
					if (columns.Length == 5) { // orderID symbol side qty price
						var orderId = columns[2];
						IUiOrder ordSelected = null;
						foreach (DataGridViewRow selectedRow in dtg.SelectedRows) {
							var order = (IUiOrder)selectedRow.DataBoundItem;
							if (order.OrderID == orderId)
							{
								ordSelected = order;
								break;
							}
						}

						if (ordSelected == null) {
							ShowExecImportPasteError(string.Format(Resources.CorrectBiOrderNotSelectedFor + "   " + Resources.BiOrderId + ": " + orderId), i + 1, line);
							return;
						}

						if (ordSelected.Symbol != columns[0] || OrderUtils.ConvertBiSide(ordSelected.SideValue) != side) {
							ShowExecImportPasteError(string.Format(Resources.CorrectBiOrderNotSelectedFor + "  " + Resources.Symbol + ": " + columns[0] + ";   " + Resources.Side + ": " + columns[1]), i + 1, line);
							return;
						}
					} else { // symbol side qty price
						bool symbolSideFound = false;

						foreach (DataGridViewRow selectedRow in dtg.SelectedRows) {
							var order = (IUiOrder)selectedRow.DataBoundItem;
							if (order.Symbol == columns[0] && OrderUtils.ConvertBiSide(order.SideValue) == side) {
								symbolSideFound = true;
							}
						}

						if (!symbolSideFound) {
							ShowExecImportPasteError(string.Format(Resources.CorrectBiOrderNotSelectedFor + "  " + Resources.Symbol + ": " + columns[0] + ";  " + Resources.Side + ": " + columns[1]), i + 1, line);
							return;
						}
					}

					// remove symbol and side columns from data
					var aux = new string[columns.Length - 2];
					// Drops symbol and side, so 5 columns become id, qty, price and 4 become qty,
					// price.
					Array.Copy(columns, 2, aux, 0, aux.Length);
					columns = aux;
				}

				// Two columns are qty and price; three are id, qty and price.
				int qtyIdx = 0;
				int priceIdx = 1;
				if (columns.Length == 3) {
					qtyIdx = 1;
					priceIdx = 2;

					if (string.IsNullOrEmpty(columns[0])) {
						ShowExecImportPasteError(Resources.BiManualExecPasteInvalidOrderIdValue, i + 1, line);
						return;
					}

					// Fills are grouped per BI order id, creating the list on first use.
					currentItem = items.GetOrCreate(columns[0]);
				} else if (columns.Length == 2) {
					// Id-less lines are allowed only with at most one selected order.
					if (dtg.SelectedRows.Count > 1) {
						ShowExecImportPasteError(Resources.SelectASingleOrder);
						return;
					}
				} else {
					Log.CriticalError("Unexpected column count '{0}' in line: {1}", columns.Length, line.Replace('\t', '|'));
					return;
				}

				// Covers a 2-column first line: its fills start a list kept outside the
				// dictionary.
				if (currentItem == null)
					currentItem = new List<tuple<int, double>>();

				int qty;
				// Whole numbers with group separators: with '.' as the separator, "1.000" reads as
				// 1000.
				if (!int.TryParse(columns[qtyIdx], System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands, culture, out qty)) {
					ShowExecImportPasteError(Resources.BiManualExecPasteInvalidQtyValue, i + 1, line);
					return;
				}

				// Group separators are removed before parsing. With '.' for grouping and ',' for
				// decimals, "1.234,50" reads as 1234.5.
				string priceStr = columns[priceIdx].Replace(culture.NumberFormat.NumberGroupSeparator, "");
				double price;
				if (!double.TryParse(priceStr, System.Globalization.NumberStyles.Float, culture, out price)) {
					ShowExecImportPasteError(string.Format(Resources.BiManualExecPasteInvalidPxValue, culture.NumberFormat.NumberDecimalSeparator, culture.NumberFormat.NumberGroupSeparator), i + 1, line);
					return;
				}

				currentItem.Add(tuple.Make(qty, price));
			}

			// Each order id must resolve to a parent order that is among the selected rows.
			foreach (var kv in items) {
				IUiOrder order = DirOrdDataManager.GetParentOrder(kv.Key);
				if (order == null) {
					ShowExecImportPasteError(
						Resources.BiManualExecPasteOrderIdNotFound, kv.Key);
					return;
				}

				bool found = false;
				foreach (DataGridViewRow row in dtg.SelectedRows) {
					var item = (IUiOrder)row.DataBoundItem;
					if (item == order) {
						found = true;
						break;
					}
				}

				if (!found) {
					ShowExecImportPasteError(
						 Resources.BiManualExecPasteOrderIdNotSelected, kv.Key);
					return;
				}
			}

			// Builds the confirmation text for the fills, up to 50 of them.
			int counter = 0;
			const int maxResults = 50;
			// Five fills per line: after the fifth on a line the index passes this limit, and a
			// line break starts a new group.
			int maxGroupsPerOrder = 4;
			var sb = new StringBuilder();

			// When only 2-column lines were pasted, the fills are stored under the single selected
			// order's id. Without exactly one selected row the paste is refused.
			if (items.Count == 0) {
				string orderId = "";
				if (dtg.SelectedRows.Count == 1) {
					orderId = ((IUiOrder)dtg.SelectedRows[0].DataBoundItem).OrderID;
				} else {
					ShowExecImportPasteError(Resources.SelectASingleOrder);
					return;
				}

				items[orderId] = currentItem;
			}

			// Each order's fills follow "id: ", with fills separated by four spaces, such as
			// "1,000 @ 12.5".
			bool firstOrder = true;
			foreach (var kv in items) {
				var groupNum = 0;
				int idx = 0;
				bool first = true;

				if (!String.IsNullOrEmpty(kv.Key)) {
					if (!firstOrder)
						sb.Append(Environment.NewLine);

					sb.AppendFormat("{0}: ", kv.Key);

					currentItem = items.Get(kv.Key);
				}

				foreach (var item in currentItem) {
					if (idx != 0)
						sb.Append("    ");
					else if (!first) {
						sb.Append(Environment.NewLine);
					}

					sb.AppendFormat("{0:N0} @ {1}", item.First, item.Second);

					++idx;
					if (idx > maxGroupsPerOrder) {
						++groupNum;
						idx = 0;
						sb.Append(Environment.NewLine);

						// Past the 50-fill limit, the next line break ends this order's list with
						// a hidden-items count.
						if (counter > maxResults && counter < (currentItem.Count - 1)) {
							sb.Append("(" + Print.PluralFormat(Resources.XItemsHidden, currentItem.Count - counter - 1) + "...)");
							break;
						}
					}

					++counter;
					first = false;
				}

				firstOrder = false;
			}

			// Nothing is sent unless the user answers Yes.
			var ret = MessageBox.Show(this, string.Format(Resources.ImportBiManualExecs, counter) + Environment.NewLine + Environment.NewLine + sb, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (ret != DialogResult.Yes)
				return;

			var broker = _context.Get<IBroker>();

			foreach (var order in items) {
				var parentOrder = DirOrdDataManager.GetParentOrder(order.Key);
				currentItem = items.Get(order.Key);

				// One order object per BI order id carries the parent's symbol and side and is
				// flagged as a manual fill.
				var itemOrderToSend = (LorraLin.InterfaceServer.Core.IOrder)broker.NewOrder();

				itemOrderToSend.Symbol = parentOrder.Symbol;
				itemOrderToSend.Side = parentOrder.SideValue;
				itemOrderToSend.IsBiManualFill = true;
				itemOrderToSend.BiParentOrderID = order.Key;
				itemOrderToSend.HandlInst = HandlInst.AutoMayReceiveBiCheck;

				// Marks the client order id as a paste: "i.123" becomes "i.ps.123", "abc" becomes
				// "abc.ps", and a null id becomes "ps".
				if (itemOrderToSend.ClOrdID != null) {
					if (itemOrderToSend.ClOrdID.StartsWith("i."))
						itemOrderToSend.ClOrdID = "i.ps." + itemOrderToSend.ClOrdID.Substring("i.".Length);
					else
						itemOrderToSend.ClOrdID += ".ps";
				} else {
					itemOrderToSend.ClOrdID = "ps";
				}

				// Each fill sets its quantity and price on the order object and is sent through
				// the broker.
				foreach (var item in currentItem) {
					itemOrderToSend.OrderQty = item.First;
					itemOrderToSend.Price = item.Second;
					broker.SendNewOrder(itemOrderToSend);
				}
			}
		}

		/// <summary>
		/// Describes the two layouts currently accepted, following the same options as the paste
		/// parser: 2 or 4 columns without an id, and 3 or 5 with one.
		/// </summary>
		private static string GetPasteManualExecsInstructions() {
			bool noSymbolSide = Config.User.BiManualFillRequiresSymbolAndSideForQtyAndPx;
			bool needsOrderIdSymbolSide = Config.User.BiManualFillRequiresSymbolAndSideForOrderIdQtyAndPx;

			string ret = Resources.PleaseImport;
			if (!noSymbolSide)
				ret += Environment.NewLine + "  - " + string.Format(Resources.X0ColumnsWithFieldsX1, 2, Resources.Quantity + " " + Resources.And + " " + Utils.FromControlText(Resources.Price));
			else
				ret += Environment.NewLine + "  - " + string.Format(Resources.X0ColumnsWithFieldsX1, 4, Resources.Symbol + ", " + Resources.Side + ", " + Resources.Quantity + " " + Resources.And + " " + Utils.FromControlText(Resources.Price));

			if (!needsOrderIdSymbolSide)
				ret += Environment.NewLine + "  - " + string.Format(Resources.X0ColumnsWithFieldsX1, 3, Resources.BiOrderId + ", " + Resources.Quantity + " " + Resources.And + " " + Utils.FromControlText(Resources.Price));
			else
				ret += Environment.NewLine + "  - " + string.Format(Resources.X0ColumnsWithFieldsX1, 5, Resources.Symbol + ", " + Resources.Side + ", " + Resources.BiOrderId + ", " + Resources.Quantity + " " + Resources.And + " " + Utils.FromControlText(Resources.Price));

			return ret;
		}

		private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
			if (_totalRow != null) {
				for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; ++i) {
					var row = dtg.Rows[i];

					if (_totalRow == row.DataBoundItem)
						break;
				}
			}
		}

		/// <summary>
		/// A user sort moves the totals row, so it is removed and inserted again at index 0.
		/// </summary>
		private void dtg_Sorted(object sender, EventArgs e) {
			if (_totalRow != null) {
				for (int i = 0; i < _bindingList.Count; ++i) {
					if (_bindingList[i] == _totalRow) {
						_bindingList.RemoveAt(i);
						_bindingList.Insert(0, _totalRow);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Formats the text with the arguments, then shows it.
		/// </summary>
		private void ShowExecImportPasteError(string text, params object[] par) {
			ShowExecImportPasteError(string.Format(text, par));
		}

		/// <summary>
		/// Logs the message and shows it in an error box.
		/// </summary>
		private void ShowExecImportPasteError(string text) {
			var sb = new StringBuilder();
			sb.Append(Resources.InvalidPastedData);
			sb.Append(text);

			Log.Error("Invalid BI manual order paste line: {0}", text);
			MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Appends the line number and contents, with tabs shown as " | ".
		/// </summary>
		private void ShowExecImportPasteError(string text, int lineNum, string lineContents) {
			lineContents = lineContents.Replace("\t", " | ");
			text += Environment.NewLine + Environment.NewLine +
				 string.Format(Resources.BiManualExecPasteLineNumber, lineNum, "'" + lineContents + "'");

			Log.Error("Invalid BI manual order paste line: {0}", text);
			MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Only FIX orders are considered. When an update belongs to the pending mass status
		/// request and carries LastRptRequested, the "retrieving" label is cleared.
		/// </summary>
		private void AfterItemUpdated(object sender, int rowIndex, IUiOrder prevItem, IUiOrder item) {
			var o = item.BrokerOrder as LorraLin.Broker.IFixOrder;
			if (o == null)
				return;

			if (item.BrokerOrder != null && !String.IsNullOrEmpty(o.MassStatusReqID)) {
				if (o.MassStatusReqID == _pendingMdReqId) {
					if (o.LastRptRequested == true)
						UcFilter.SetRefreshLabel(null);
				}
			}
		}

		/// <summary>
		/// Handles only "no results" notices whose text is the pending request id. The work moves
		/// to the UI thread with BeginInvoke.
		/// </summary>
		private void OnNotify(EFFixClient sender, EFNotifyMsg msg) {
			var code = msg.NotifyCode;
			switch (code) {
				case NotifyCodes.NoResultsForMassStatusRequest:
					if (msg.Text == _pendingMdReqId) {
						// The id is passed along and checked again on the UI thread, because a
						// newer query may have replaced it by then.
						this.BeginInvoke(new Action<string>(OnNoResultForMdReqIdNotify), msg.Text);
					}
					break;
			}
		}

		/// <summary>
		/// Ends the wait for this request: it unsubscribes from notices, clears the label and
		/// re-enables refresh.
		/// </summary>
		private void OnNoResultForMdReqIdNotify(string reqId) {
			if (_pendingMdReqId != reqId)
				return;

			ClientManager.RobotClient.EfFixClient.Receiver.Notify -= OnNotify;
			UcFilter.SetRefreshLabel(null);
			UcFilter.RefreshButtonEnabled = true;
			_pendingMdReqId = null;
		}

		/// <summary>
		/// A change to the filter's enabled items drops the pending request and re-enables refresh,
		/// so a new query can be sent.
		/// </summary>
		private void OnEnabledItemsChanged(object sender, IEnumerable en) {
			_pendingMdReqId = null;
			UcFilter.SetRefreshLabel(null);
			UcFilter.RefreshButtonEnabled = true;
		}

		/// <summary>
		/// Re-enables the id in the inverted hidden-orders filter so the order shows again, then
		/// refreshes the list.
		/// </summary>
		internal void RestoreHiddenOrder(long id) {
			_hiddenOrdersFilterClass.SetItemEnabled(id, true, false);
			UpdateList();
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The column order here sets the collection indexes that
		/// AddProgressColumn and CellFormatting rely on, and the constructor overrides the refresh
		/// button's visibility set here.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOrderTypeList));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			this.lblSelected = new System.Windows.Forms.Label();
			this.ctxOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsiBuy = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiSell = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiSepBeforeBiOrderExecutions = new System.Windows.Forms.ToolStripSeparator();
			this.tsiSepBeforeBiRobotOrderShortcut = new System.Windows.Forms.ToolStripSeparator();
			this.tsiRobotOrders = new System.Windows.Forms.ToolStripMenuItem();
			this.dummyItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiSepAfterRobotOrders = new System.Windows.Forms.ToolStripSeparator();
			this.tsiCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiAcceptNew = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiAfterAcceptNewSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.tsiRejectNew = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiAcceptReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiRejectReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiAcceptCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiRejectCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCancelBiAutoExecution = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCopyOrderAndResend = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiAssignUser = new System.Windows.Forms.ToolStripMenuItem();
			this.dummyItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiDoneForTheDay = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiTradeBust = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiBiManualOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiPasteBiManualExecs = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiConfigureColorRules = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCheckPastDcTrade = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiHideOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.ctxDataGridExtra = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsiLoadSave = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiMakeColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
			this.lblInfo = new System.Windows.Forms.Label();
			this.dtg = new TryCatchDataGridView();
			this.colOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIcon = new System.Windows.Forms.DataGridViewImageColumn();
			this.colCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colClOrdId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSide = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStrategy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colClientName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colClientAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colExecBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOrderQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colExecQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOpenQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLeavesQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAvgPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCashExecQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOrdType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTimeInForce = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTransactTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSendReceiveTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOrigTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colExpireDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colOrdStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colInternalStrRepresentation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ucFilter = new UcFilter();
			this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
			this.ctxOrder.SuspendLayout();
			this.ctxDataGridExtra.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSelected
			// 
			resources.ApplyResources(this.lblSelected, "lblSelected");
			this.lblSelected.BackColor = System.Drawing.SystemColors.MenuHighlight;
			this.lblSelected.Name = "lblSelected";
			// 
			// ctxOrder
			// 
			this.ctxOrder.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.ctxOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsiBuy,
				this.tsiSell,
				this.tsiSepBeforeBiOrderExecutions,
				this.tsiSepBeforeBiRobotOrderShortcut,
				this.tsiRobotOrders,
				this.tsiSepAfterRobotOrders,
				this.tsiCopy,
				this.toolStripMenuItem1,
				this.tsiAcceptNew,
				this.tsiAfterAcceptNewSeparator,
				this.tsiRejectNew,
				this.tsiAcceptReplace,
				this.tsiRejectReplace,
				this.tsiAcceptCancel,
				this.tsiRejectCancel,
				this.tsiCancelBiAutoExecution,
				this.tsiDetails,
				this.tsiReplace,
				this.tsiCopyOrderAndResend,
				this.tsiCancel,
				this.tsiAssignUser,
				this.tsiDoneForTheDay,
				this.tsiTradeBust,
				this.tsiBiManualOrder,
				this.tsiPasteBiManualExecs,
				this.tsiConfigureColorRules,
				this.tsiCheckPastDcTrade,
				this.toolStripMenuItem2,
				this.tsiHideOrder});
			this.ctxOrder.Name = "ctxOrder";
			resources.ApplyResources(this.ctxOrder, "ctxOrder");
			this.ctxOrder.Opening += new System.ComponentModel.CancelEventHandler(this.ctxOrder_Opening);
			// 
			// tsiBuy
			// 
			resources.ApplyResources(this.tsiBuy, "tsiBuy");
			this.tsiBuy.Name = "tsiBuy";
			this.tsiBuy.Click += new System.EventHandler(this.tsiBuy_Click);
			this.tsiBuy.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tsiBuy_MouseMove);
			// 
			// tsiSell
			// 
			resources.ApplyResources(this.tsiSell, "tsiSell");
			this.tsiSell.Name = "tsiSell";
			this.tsiSell.Click += new System.EventHandler(this.tsiSell_Click);
			this.tsiSell.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tsiSell_MouseMove);
			// 
			// tsiSepBeforeBiOrderExecutions
			// 
			this.tsiSepBeforeBiOrderExecutions.Name = "tsiSepBeforeBiOrderExecutions";
			resources.ApplyResources(this.tsiSepBeforeBiOrderExecutions, "tsiSepBeforeBiOrderExecutions");
			// 
			// tsiSepBeforeBiRobotOrderShortcut
			// 
			this.tsiSepBeforeBiRobotOrderShortcut.Name = "tsiSepBeforeBiRobotOrderShortcut";
			resources.ApplyResources(this.tsiSepBeforeBiRobotOrderShortcut, "tsiSepBeforeBiRobotOrderShortcut");
			// 
			// tsiRobotOrders
			// 
			this.tsiRobotOrders.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.dummyItemToolStripMenuItem});
			resources.ApplyResources(this.tsiRobotOrders, "tsiRobotOrders");
			this.tsiRobotOrders.Name = "tsiRobotOrders";
			this.tsiRobotOrders.DropDownOpening += new System.EventHandler(this.tsiRobotOrders_DropDownOpening);
			// 
			// dummyItemToolStripMenuItem
			// 
			this.dummyItemToolStripMenuItem.Name = "dummyItemToolStripMenuItem";
			resources.ApplyResources(this.dummyItemToolStripMenuItem, "dummyItemToolStripMenuItem");
			// 
			// tsiSepAfterRobotOrders
			// 
			this.tsiSepAfterRobotOrders.Name = "tsiSepAfterRobotOrders";
			resources.ApplyResources(this.tsiSepAfterRobotOrders, "tsiSepAfterRobotOrders");
			// 
			// tsiCopy
			// 
			this.tsiCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
			this.tsiCopy.Name = "tsiCopy";
			resources.ApplyResources(this.tsiCopy, "tsiCopy");
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// tsiAcceptNew
			// 
			resources.ApplyResources(this.tsiAcceptNew, "tsiAcceptNew");
			this.tsiAcceptNew.Name = "tsiAcceptNew";
			this.tsiAcceptNew.Click += new System.EventHandler(this.tsiAcceptNew_Click);
			// 
			// tsiAfterAcceptNewSeparator
			// 
			this.tsiAfterAcceptNewSeparator.Name = "tsiAfterAcceptNewSeparator";
			resources.ApplyResources(this.tsiAfterAcceptNewSeparator, "tsiAfterAcceptNewSeparator");
			// 
			// tsiRejectNew
			// 
			resources.ApplyResources(this.tsiRejectNew, "tsiRejectNew");
			this.tsiRejectNew.Name = "tsiRejectNew";
			this.tsiRejectNew.Click += new System.EventHandler(this.tsiRejectNew_Click);
			// 
			// tsiAcceptReplace
			// 
			resources.ApplyResources(this.tsiAcceptReplace, "tsiAcceptReplace");
			this.tsiAcceptReplace.Name = "tsiAcceptReplace";
			this.tsiAcceptReplace.Click += new System.EventHandler(this.tsiAcceptReplace_Click);
			// 
			// tsiRejectReplace
			// 
			resources.ApplyResources(this.tsiRejectReplace, "tsiRejectReplace");
			this.tsiRejectReplace.Name = "tsiRejectReplace";
			this.tsiRejectReplace.Click += new System.EventHandler(this.tsiRejectReplace_Click);
			// 
			// tsiAcceptCancel
			// 
			resources.ApplyResources(this.tsiAcceptCancel, "tsiAcceptCancel");
			this.tsiAcceptCancel.Name = "tsiAcceptCancel";
			this.tsiAcceptCancel.Click += new System.EventHandler(this.tsiAcceptCancel_Click);
			// 
			// tsiRejectCancel
			// 
			resources.ApplyResources(this.tsiRejectCancel, "tsiRejectCancel");
			this.tsiRejectCancel.Name = "tsiRejectCancel";
			this.tsiRejectCancel.Click += new System.EventHandler(this.tsiRejectCancel_Click);
			// 
			// tsiCancelBiAutoExecution
			// 
			this.tsiCancelBiAutoExecution.Image = global::LorraLin.Interface.Core.Properties.Resources.stop_button;
			this.tsiCancelBiAutoExecution.Name = "tsiCancelBiAutoExecution";
			resources.ApplyResources(this.tsiCancelBiAutoExecution, "tsiCancelBiAutoExecution");
			this.tsiCancelBiAutoExecution.Click += new System.EventHandler(this.tsiCancelBiAutoExecution_Click);
			// 
			// tsiDetails
			// 
			this.tsiDetails.Image = global::LorraLin.Interface.Core.Properties.Resources.zoom_more_18;
			this.tsiDetails.Name = "tsiDetails";
			resources.ApplyResources(this.tsiDetails, "tsiDetails");
			this.tsiDetails.Click += new System.EventHandler(this.tsiDetails_Click);
			// 
			// tsiReplace
			// 
			resources.ApplyResources(this.tsiReplace, "tsiReplace");
			this.tsiReplace.Name = "tsiReplace";
			this.tsiReplace.Click += new System.EventHandler(this.tsiReplace_Click);
			// 
			// tsiCopyOrderAndResend
			// 
			this.tsiCopyOrderAndResend.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
			this.tsiCopyOrderAndResend.Name = "tsiCopyOrderAndResend";
			resources.ApplyResources(this.tsiCopyOrderAndResend, "tsiCopyOrderAndResend");
			this.tsiCopyOrderAndResend.Click += new System.EventHandler(this.tsiCopyOrderAndResend_Click);
			// 
			// tsiCancel
			// 
			resources.ApplyResources(this.tsiCancel, "tsiCancel");
			this.tsiCancel.Name = "tsiCancel";
			this.tsiCancel.Click += new System.EventHandler(this.tsiCancel_Click);
			// 
			// tsiAssignUser
			// 
			this.tsiAssignUser.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.dummyItemToolStripMenuItem1});
			this.tsiAssignUser.Image = global::LorraLin.Interface.Core.Properties.Resources.users_icon_16;
			this.tsiAssignUser.Name = "tsiAssignUser";
			resources.ApplyResources(this.tsiAssignUser, "tsiAssignUser");
			this.tsiAssignUser.DropDownOpening += new System.EventHandler(this.tsiAssignUser_DropDownOpening);
			// 
			// dummyItemToolStripMenuItem1
			// 
			this.dummyItemToolStripMenuItem1.Name = "dummyItemToolStripMenuItem1";
			resources.ApplyResources(this.dummyItemToolStripMenuItem1, "dummyItemToolStripMenuItem1");
			// 
			// tsiDoneForTheDay
			// 
			this.tsiDoneForTheDay.Image = global::LorraLin.Interface.Core.Properties.Resources.done_for_the_day;
			this.tsiDoneForTheDay.Name = "tsiDoneForTheDay";
			resources.ApplyResources(this.tsiDoneForTheDay, "tsiDoneForTheDay");
			this.tsiDoneForTheDay.Click += new System.EventHandler(this.tsiDoneForTheDay_Click);
			// 
			// tsiTradeBust
			// 
			this.tsiTradeBust.Image = global::LorraLin.Interface.Core.Properties.Resources.undo;
			this.tsiTradeBust.Name = "tsiTradeBust";
			resources.ApplyResources(this.tsiTradeBust, "tsiTradeBust");
			this.tsiTradeBust.Click += new System.EventHandler(this.tsiTradeBust_Click);
			// 
			// tsiBiManualOrder
			// 
			this.tsiBiManualOrder.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
			this.tsiBiManualOrder.Name = "tsiBiManualOrder";
			resources.ApplyResources(this.tsiBiManualOrder, "tsiBiManualOrder");
			this.tsiBiManualOrder.Click += new System.EventHandler(this.tsiBiManualOrder_Click);
			// 
			// tsiPasteBiManualExecs
			// 
			this.tsiPasteBiManualExecs.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
			this.tsiPasteBiManualExecs.Name = "tsiPasteBiManualExecs";
			resources.ApplyResources(this.tsiPasteBiManualExecs, "tsiPasteBiManualExecs");
			this.tsiPasteBiManualExecs.Click += new System.EventHandler(this.tsiPasteBiManualExecs_Click);
			// 
			// tsiConfigureColorRules
			// 
			this.tsiConfigureColorRules.Image = global::LorraLin.Interface.Core.Properties.Resources.color_rules;
			this.tsiConfigureColorRules.Name = "tsiConfigureColorRules";
			resources.ApplyResources(this.tsiConfigureColorRules, "tsiConfigureColorRules");
			this.tsiConfigureColorRules.Click += new System.EventHandler(this.tsiConfigureColorRules_Click);
			// 
			// tsiCheckPastDcTrade
			// 
			this.tsiCheckPastDcTrade.Name = "tsiCheckPastDcTrade";
			resources.ApplyResources(this.tsiCheckPastDcTrade, "tsiCheckPastDcTrade");
			this.tsiCheckPastDcTrade.Click += new System.EventHandler(this.tsiCheckPastDcTrade_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// 
			// tsiHideOrder
			// 
			resources.ApplyResources(this.tsiHideOrder, "tsiHideOrder");
			this.tsiHideOrder.Name = "tsiHideOrder";
			this.tsiHideOrder.Click += new System.EventHandler(this.tsiHideOrder_Click);
			// 
			// ctxDataGridExtra
			// 
			this.ctxDataGridExtra.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.ctxDataGridExtra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsiLoadSave});
			this.ctxDataGridExtra.Name = "ctxDataGridExtra";
			resources.ApplyResources(this.ctxDataGridExtra, "ctxDataGridExtra");
			// 
			// tsiLoadSave
			// 
			this.tsiLoadSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsiMakeColumnsDefault});
			this.tsiLoadSave.Name = "tsiLoadSave";
			resources.ApplyResources(this.tsiLoadSave, "tsiLoadSave");
			// 
			// tsiMakeColumnsDefault
			// 
			this.tsiMakeColumnsDefault.Name = "tsiMakeColumnsDefault";
			resources.ApplyResources(this.tsiMakeColumnsDefault, "tsiMakeColumnsDefault");
			this.tsiMakeColumnsDefault.Click += new System.EventHandler(this.tsiMakeColumnsDefault_Click);
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.BackColor = System.Drawing.SystemColors.Info;
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.VisibleChanged += new System.EventHandler(this.lblInfo_VisibleChanged);
			// 
			// dtg
			// 
			this.dtg.AllowUserToAddRows = false;
			this.dtg.AllowUserToDeleteRows = false;
			this.dtg.AllowUserToOrderColumns = true;
			this.dtg.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources(this.dtg, "dtg");
			this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colOrderId,
				this.colIcon,
				this.colCategory,
				this.colClOrdId,
				this.colSymbol,
				this.colSide,
				this.colStatus,
				this.colStrategy,
				this.colClientName,
				this.colClientAccount,
				this.colExecBroker,
				this.colOrderQty,
				this.colExecQty,
				this.colOpenQty,
				this.colLeavesQty,
				this.colPrice,
				this.colAvgPx,
				this.colCashExecQty,
				this.colOrdType,
				this.colTimeInForce,
				this.colTransactTime,
				this.colSendReceiveTime,
				this.colOrigTime,
				this.colExpireDateTime,
				this.colExchange,
				this.colOrdStatus,
				this.colInternalStrRepresentation,
				this.colText});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(103, 179, 255);
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.DefaultCellStyle = dataGridViewCellStyle3;
			this.dtg.Name = "dtg";
			this.dtg.ReadOnly = true;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtg.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dtg.RowHeadersVisible = false;
			this.dtg.RowTemplate.Height = 24;
			this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dtg.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellClick);
			this.dtg.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellDoubleClick);
			this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
			this.dtg.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtg_CellMouseClick);
			this.dtg.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtg_CellToolTipTextNeeded);
			this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
			this.dtg.Sorted += new System.EventHandler(this.dtg_Sorted);
			this.dtg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtg_KeyDown);
			this.dtg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dtg_MouseUp);
			// 
			// colOrderId
			// 
			this.colOrderId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colOrderId.DataPropertyName = "OrderId";
			this.colOrderId.FillWeight = 50F;
			resources.ApplyResources(this.colOrderId, "colOrderId");
			this.colOrderId.Name = "colOrderId";
			this.colOrderId.ReadOnly = true;
			// 
			// colIcon
			// 
			this.colIcon.DataPropertyName = "Icon";
			resources.ApplyResources(this.colIcon, "colIcon");
			this.colIcon.Name = "colIcon";
			this.colIcon.ReadOnly = true;
			// 
			// colCategory
			// 
			this.colCategory.DataPropertyName = "CategoryString";
			resources.ApplyResources(this.colCategory, "colCategory");
			this.colCategory.Name = "colCategory";
			this.colCategory.ReadOnly = true;
			// 
			// colClOrdId
			// 
			this.colClOrdId.DataPropertyName = "ClOrdID";
			resources.ApplyResources(this.colClOrdId, "colClOrdId");
			this.colClOrdId.Name = "colClOrdId";
			this.colClOrdId.ReadOnly = true;
			// 
			// colSymbol
			// 
			this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colSymbol.DataPropertyName = "Symbol";
			resources.ApplyResources(this.colSymbol, "colSymbol");
			this.colSymbol.Name = "colSymbol";
			this.colSymbol.ReadOnly = true;
			// 
			// colSide
			// 
			this.colSide.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colSide.DataPropertyName = "Side";
			this.colSide.FillWeight = 30F;
			resources.ApplyResources(this.colSide, "colSide");
			this.colSide.Name = "colSide";
			this.colSide.ReadOnly = true;
			// 
			// colStatus
			// 
			this.colStatus.DataPropertyName = "Status";
			resources.ApplyResources(this.colStatus, "colStatus");
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			// 
			// colStrategy
			// 
			this.colStrategy.DataPropertyName = "StrategyName";
			resources.ApplyResources(this.colStrategy, "colStrategy");
			this.colStrategy.Name = "colStrategy";
			this.colStrategy.ReadOnly = true;
			// 
			// colClientName
			// 
			this.colClientName.DataPropertyName = "ClientName";
			resources.ApplyResources(this.colClientName, "colClientName");
			this.colClientName.Name = "colClientName";
			this.colClientName.ReadOnly = true;
			// 
			// colClientAccount
			// 
			this.colClientAccount.DataPropertyName = "ClientAccount";
			resources.ApplyResources(this.colClientAccount, "colClientAccount");
			this.colClientAccount.Name = "colClientAccount";
			this.colClientAccount.ReadOnly = true;
			// 
			// colExecBroker
			// 
			this.colExecBroker.DataPropertyName = "ExecBroker";
			resources.ApplyResources(this.colExecBroker, "colExecBroker");
			this.colExecBroker.Name = "colExecBroker";
			this.colExecBroker.ReadOnly = true;
			// 
			// colOrderQty
			// 
			this.colOrderQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colOrderQty.DataPropertyName = "OrderQty";
			dataGridViewCellStyle5.Format = "N0";
			this.colOrderQty.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.colOrderQty, "colOrderQty");
			this.colOrderQty.Name = "colOrderQty";
			this.colOrderQty.ReadOnly = true;
			// 
			// colExecQty
			// 
			this.colExecQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colExecQty.DataPropertyName = "CumQty";
			dataGridViewCellStyle6.Format = "N0";
			this.colExecQty.DefaultCellStyle = dataGridViewCellStyle6;
			this.colExecQty.FillWeight = 70F;
			resources.ApplyResources(this.colExecQty, "colExecQty");
			this.colExecQty.Name = "colExecQty";
			this.colExecQty.ReadOnly = true;
			// 
			// colOpenQty
			// 
			this.colOpenQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colOpenQty.DataPropertyName = "OpenQty";
			dataGridViewCellStyle7.Format = "N0";
			this.colOpenQty.DefaultCellStyle = dataGridViewCellStyle7;
			resources.ApplyResources(this.colOpenQty, "colOpenQty");
			this.colOpenQty.Name = "colOpenQty";
			this.colOpenQty.ReadOnly = true;
			// 
			// colLeavesQty
			// 
			this.colLeavesQty.DataPropertyName = "LeavesQty";
			resources.ApplyResources(this.colLeavesQty, "colLeavesQty");
			this.colLeavesQty.Name = "colLeavesQty";
			this.colLeavesQty.ReadOnly = true;
			// 
			// colPrice
			// 
			this.colPrice.DataPropertyName = "Price";
			dataGridViewCellStyle8.Format = "N0";
			this.colPrice.DefaultCellStyle = dataGridViewCellStyle8;
			resources.ApplyResources(this.colPrice, "colPrice");
			this.colPrice.Name = "colPrice";
			this.colPrice.ReadOnly = true;
			// 
			// colAvgPx
			// 
			this.colAvgPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colAvgPx.DataPropertyName = "AvgPx";
			dataGridViewCellStyle9.Format = "N2";
			this.colAvgPx.DefaultCellStyle = dataGridViewCellStyle9;
			this.colAvgPx.FillWeight = 70F;
			resources.ApplyResources(this.colAvgPx, "colAvgPx");
			this.colAvgPx.Name = "colAvgPx";
			this.colAvgPx.ReadOnly = true;
			// 
			// colCashExecQty
			// 
			this.colCashExecQty.DataPropertyName = "ExecCashQty";
			dataGridViewCellStyle10.Format = "N2";
			this.colCashExecQty.DefaultCellStyle = dataGridViewCellStyle10;
			resources.ApplyResources(this.colCashExecQty, "colCashExecQty");
			this.colCashExecQty.Name = "colCashExecQty";
			this.colCashExecQty.ReadOnly = true;
			// 
			// colOrdType
			// 
			this.colOrdType.DataPropertyName = "OrdTypeString";
			resources.ApplyResources(this.colOrdType, "colOrdType");
			this.colOrdType.Name = "colOrdType";
			this.colOrdType.ReadOnly = true;
			// 
			// colTimeInForce
			// 
			this.colTimeInForce.DataPropertyName = "TimeInForceString";
			resources.ApplyResources(this.colTimeInForce, "colTimeInForce");
			this.colTimeInForce.Name = "colTimeInForce";
			this.colTimeInForce.ReadOnly = true;
			// 
			// colTransactTime
			// 
			this.colTransactTime.DataPropertyName = "TransactTime";
			resources.ApplyResources(this.colTransactTime, "colTransactTime");
			this.colTransactTime.Name = "colTransactTime";
			this.colTransactTime.ReadOnly = true;
			// 
			// colSendReceiveTime
			// 
			this.colSendReceiveTime.DataPropertyName = "SendReceiveTime";
			resources.ApplyResources(this.colSendReceiveTime, "colSendReceiveTime");
			this.colSendReceiveTime.Name = "colSendReceiveTime";
			this.colSendReceiveTime.ReadOnly = true;
			// 
			// colOrigTime
			// 
			this.colOrigTime.DataPropertyName = "OrigTime";
			resources.ApplyResources(this.colOrigTime, "colOrigTime");
			this.colOrigTime.Name = "colOrigTime";
			this.colOrigTime.ReadOnly = true;
			// 
			// colExpireDateTime
			// 
			this.colExpireDateTime.DataPropertyName = "ExpireDateTime";
			resources.ApplyResources(this.colExpireDateTime, "colExpireDateTime");
			this.colExpireDateTime.Name = "colExpireDateTime";
			this.colExpireDateTime.ReadOnly = true;
			// 
			// colExchange
			// 
			this.colExchange.DataPropertyName = "Exchange";
			resources.ApplyResources(this.colExchange, "colExchange");
			this.colExchange.Name = "colExchange";
			this.colExchange.ReadOnly = true;
			// 
			// colOrdStatus
			// 
			this.colOrdStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colOrdStatus.DataPropertyName = "OrdStatus";
			resources.ApplyResources(this.colOrdStatus, "colOrdStatus");
			this.colOrdStatus.Name = "colOrdStatus";
			this.colOrdStatus.ReadOnly = true;
			// 
			// colInternalStrRepresentation
			// 
			this.colInternalStrRepresentation.DataPropertyName = "InternalStrRepresentation";
			resources.ApplyResources(this.colInternalStrRepresentation, "colInternalStrRepresentation");
			this.colInternalStrRepresentation.Name = "colInternalStrRepresentation";
			this.colInternalStrRepresentation.ReadOnly = true;
			// 
			// colText
			// 
			this.colText.DataPropertyName = "Text";
			resources.ApplyResources(this.colText, "colText");
			this.colText.Name = "colText";
			this.colText.ReadOnly = true;
			// 
			// ucFilter
			// 
			resources.ApplyResources(this.ucFilter, "ucFilter");
			this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(2, 2, 3, 2);
			this.ucFilter.FillEmptySpaceWithFilters = false;
			this.ucFilter.LabelMaxSize = new System.Drawing.Size(300, 30);
			this.ucFilter.MaxItemsOnDropDown = 30;
			this.ucFilter.Name = "ucFilter";
			this.ucFilter.RefreshButtonEnabled = true;
			this.ucFilter.RefreshButtonVisible = false;
			this.ucFilter.Separator = ", ";
			this.ucFilter.RefreshClick += new System.EventHandler(this.ucFilter_RefreshClick);
			this.ucFilter.Resize += new System.EventHandler(this.ucFilter_Resize);
			// 
			// dataGridViewImageColumn1
			// 
			this.dataGridViewImageColumn1.DataPropertyName = "Icon";
			resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
			this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
			this.dataGridViewImageColumn1.ReadOnly = true;
			// 
			// FrmOrderTypeList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.lblSelected);
			this.Controls.Add(this.dtg);
			this.Controls.Add(this.ucFilter);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmOrderTypeList";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmOrderTypeList_FormClosed);
			this.Load += new System.EventHandler(this.FrmOrderTypeList_Load);
			this.Shown += new System.EventHandler(this.FrmOrderTypeList_Shown);
			this.VisibleChanged += new System.EventHandler(this.FrmOrderTypeList_VisibleChanged);
			this.Resize += new System.EventHandler(this.FrmOrderTypeList_Resize);
			this.ctxOrder.ResumeLayout(false);
			this.ctxDataGridExtra.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label lblSelected;
		private UcFilter ucFilter;
		private System.Windows.Forms.ToolStripMenuItem tsiBuy;
		private System.Windows.Forms.ToolStripMenuItem tsiSell;
		private System.Windows.Forms.ToolStripMenuItem tsiReplace;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem tsiRejectNew;
		private System.Windows.Forms.ToolStripMenuItem tsiAcceptReplace;
		private System.Windows.Forms.ToolStripMenuItem tsiRejectReplace;
		private System.Windows.Forms.ToolStripMenuItem tsiAcceptCancel;
		private System.Windows.Forms.ToolStripMenuItem tsiRejectCancel;
		private System.Windows.Forms.ToolStripMenuItem tsiCancel;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem tsiHideOrder;
		private System.Windows.Forms.ContextMenuStrip ctxDataGridExtra;
		private System.Windows.Forms.ToolStripMenuItem tsiLoadSave;
		private System.Windows.Forms.ToolStripMenuItem tsiMakeColumnsDefault;
		private System.Windows.Forms.ToolStripMenuItem dummyItemToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsiDetails;
		private System.Windows.Forms.ToolStripMenuItem tsiAssignUser;
		private System.Windows.Forms.ToolStripMenuItem tsiDoneForTheDay;
		private System.Windows.Forms.ToolStripMenuItem tsiTradeBust;
		private System.Windows.Forms.ToolStripMenuItem tsiCopyOrderAndResend;
		private System.Windows.Forms.ToolStripMenuItem tsiBiManualOrder;
		private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
		private System.Windows.Forms.ToolStripMenuItem tsiCopy;
		private System.Windows.Forms.ToolStripMenuItem tsiPasteBiManualExecs;
		private System.Windows.Forms.ToolStripMenuItem tsiCheckPastDcTrade;
		private System.Windows.Forms.Label lblInfo;
		/// <summary>
		/// Protected so subclasses can add columns and handlers to the grid.
		/// </summary>
		protected TryCatchDataGridView dtg;
		private System.Windows.Forms.ToolStripMenuItem tsiConfigureColorRules;
		/// <summary>
		/// Shared with the parent window and subclasses, which change item and separator visibility
		/// before AdjustMenu runs.
		/// </summary>
		protected internal System.Windows.Forms.ContextMenuStrip ctxOrder;
		protected internal System.Windows.Forms.ToolStripSeparator tsiSepBeforeBiOrderExecutions;
		protected internal System.Windows.Forms.ToolStripMenuItem tsiRobotOrders;
		protected internal System.Windows.Forms.ToolStripSeparator tsiSepBeforeBiRobotOrderShortcut;
		protected internal System.Windows.Forms.ToolStripSeparator tsiSepAfterRobotOrders;
		private System.Windows.Forms.ToolStripMenuItem dummyItemToolStripMenuItem1;
		protected internal System.Windows.Forms.ToolStripMenuItem tsiAcceptNew;
		protected internal System.Windows.Forms.ToolStripSeparator tsiAfterAcceptNewSeparator;
		protected internal System.Windows.Forms.ToolStripMenuItem tsiCancelBiAutoExecution;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrderId;
		private System.Windows.Forms.DataGridViewImageColumn colIcon;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCategory;
		private System.Windows.Forms.DataGridViewTextBoxColumn colClOrdId;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSide;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStrategy;
		private System.Windows.Forms.DataGridViewTextBoxColumn colClientName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colClientAccount;
		private System.Windows.Forms.DataGridViewTextBoxColumn colExecBroker;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrderQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colExecQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOpenQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLeavesQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPrice;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAvgPx;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCashExecQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrdType;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTimeInForce;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTransactTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSendReceiveTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrigTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colExpireDateTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn colExchange;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrdStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colInternalStrRepresentation;
		private System.Windows.Forms.DataGridViewTextBoxColumn colText;

		#endregion
	}
}
