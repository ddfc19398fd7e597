using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Robot.Orders;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Members of the robot order list that its other files use: construction, the lists bound to
	/// the grids, the filter drop-down caches and their helpers, and the properties FrmMain sets.
	/// </summary>
	public partial class FrmVirtualOrderList
	{
		/// <summary>Which simple (sent) orders the lower grid shows.</summary>
		public enum ShowRoModes
		{
			ShowAll,
			OnlyForSelectedVirtualOrders,
			OnlyForSelectedVirtualOrdersLegs
		}

		/// <summary>How a robot order is sent again from the list: a copy, the opposite side, or the rest of it.</summary>
		private enum ResendMode
		{
			Copy,
			Revert,
			Complete
		}

		/// <summary>The collapse panel's items, in order.</summary>
		private enum ufCollapsablePanelContent
		{
			Filter,
			VirtualOrderList,
			RealOrderList
		}

		/// <summary>Separator of the checked items in a checked drop-down's text.</summary>
		private static readonly char[] FILTER_SEPARATORS = new[] { ';' };

		/// <summary>Back colour of a status cell with a message, and of highlighted sent orders.</summary>
		internal static readonly System.Drawing.Color StatusWithMessageBackColor = System.Drawing.Color.LightSalmon;

		/// <summary>Selection colour of the order grids, blended with the highlight colours.</summary>
		internal static readonly System.Drawing.Color SelectionBackColor = System.Drawing.Color.FromArgb(103, 179, 255);

		private readonly BoolLock _selfUpdate = new BoolLock();
		private readonly List<IDisposable> _disposables = new List<IDisposable>();
		private readonly CancellationTokenSource _cts = new CancellationTokenSource();
		private readonly ReaderWriterLockSlim _voSyncLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		private readonly LorraLin.Common.UI.SortableBindingList<IVirtualOrderItem> _voList = new LorraLin.Common.UI.SortableBindingList<IVirtualOrderItem>();
		private readonly LorraLin.Common.UI.SortableBindingList<IRealOrderItem> _roList = new LorraLin.Common.UI.SortableBindingList<IRealOrderItem>();
		private RealOrderGroupBy _groupBy = RealOrderGroupBy.Orders;

		// Filter drop-downs: the items offered (_ddl*) and the texts already in them (_filtered*).
		private readonly List<RadCheckedListDataItem> _ddlVoSymbol = new List<RadCheckedListDataItem>();
		private readonly List<RadCheckedListDataItem> _ddlTraderIds = new List<RadCheckedListDataItem>();
		private readonly List<RadCheckedListDataItem> _ddlVoUnderlyingSymbol = new List<RadCheckedListDataItem>();
		private readonly List<RadCheckedListDataItem> _ddlVoAccount = new List<RadCheckedListDataItem>();
		private readonly List<RadCheckedListDataItem> _ddlVoStrategies = new List<RadCheckedListDataItem>();
		private readonly List<RadCheckedListDataItem> _ddlUserText = new List<RadCheckedListDataItem>();
		private readonly HashSet<string> _filteredSymbolItems = new HashSet<string>();
		private readonly HashSet<string> _filteredItems = new HashSet<string>();
		private readonly HashSet<string> _filteredUnderlyingSymbolItems = new HashSet<string>();
		private readonly HashSet<string> _filteredVoAccount = new HashSet<string>();
		private readonly HashSet<string> _filteredStratItems = new HashSet<string>();
		private readonly HashSet<string> _filteredUserText = new HashSet<string>();

		// Order groups (ClOrdID -> group id) and the number of rows of each group per trader.
		private readonly Dictionary<string, int> _groupIdsA = new Dictionary<string, int>();
		private readonly Dictionary<(int, string), int> _groupCounts = new Dictionary<(int, string), int>();
		private int _selectedGroupId = -1;
		private string _selectedTraderId;
		private float _tlpBottomSelectGroupWidth = float.NaN;

		/// <summary>Display indexes of the columns whose values are shown without their field formatting.</summary>
		private readonly HashSet<int> _removedFieldFormattings = new HashSet<int>();
		private DateTime _filterDateChangeDateTime = DateTime.UtcNow;
		private int _dtgVoDisplayedRowIndexBeforeDisconnect = -1;

		public FrmVirtualOrderList(IRegistry context)
		{
			_context = context;
			InitializeComponent();
			// The collapse panel's items, in the order ufCollapsablePanelContent names them.
			collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(pnlFilter, Properties.Resources.Filter, false));
			collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(pnlVo, Properties.Resources.RobotOrders, false));
			collapsePanel.AddItem(new welterix.Common.UI.Controls.CollapsePanelItem(pnlRo, flpSentOrderOptions, Properties.Resources.OrdersSentToExchange, false));
			// The bottom bar's column styles, read by index (its layout resource is not in the tree).
			foreach (float width in new float[] { 116, 0, 0, 120, 0, 0 })
				tlpBottonButtons.ColumnStyles.Add(width > 0 ? new ColumnStyle(SizeType.Absolute, width) : new ColumnStyle(SizeType.AutoSize));
			_btnCancelResize = new BtnResize(btnCancel);
			_btnReplaceResize = new BtnResize(btnReplaceVo);
			_btnSelectAllResize = new BtnResize(btnSelectAll);
			_btnHideResize = new BtnResize(btnHide);
			_btnPauseResumeResize = new BtnResize(btnPauseResume);
			_btnSelectGroupResize = new BtnResize(btnSelectGroup);
			collapsePanel.BeforeCollapseChanged += OnCollapsePanel_BeforeCollapseChanged;
			collapsePanel.CollapseChanged += OnCollapsePanel_CollapseChanged;

			_showRealOrdersMode = Config.User != null ? Config.User.ShowRealOrdersMode : ShowRoModes.OnlyForSelectedVirtualOrders;
			_voFilter = new VirtualOrderFilter();
			// The robot order filter's entering firm and robot id boxes, in their panels (the list
			// adds an item for each robot order it shows, from its first load on).
			_voEnteringFirmNameFilterGroup = new FilterGroup<string>(flpEnteringFirmName.Controls) { SyncControl = this };
			_voEnteringFirmNameFilterGroup.EnabledItemsUpdated += UpdateEnteringFirmNameFilter;
			_voRobotIdFilterGroup = new FilterGroup<string>(flpRobotId.Controls) { SyncControl = this };
			_voRobotIdFilterGroup.EnabledItemsUpdated += UpdateRobotIdFilter;
			_roFilter = new RealOrderFilter();
			// The sent order status filter in its panel (nothing created it): a box for each status the
			// list names (Utils.GetRoStatusName) and each status its presets check.
			_roStatusFilterGroup = new FilterGroup<RealOrderStatus>(pnlRoStatus.Controls) { SyncControl = this };
			foreach (var status in new[] { RealOrderStatus.Created, RealOrderStatus.PendingNew, RealOrderStatus.New, RealOrderStatus.Open,
				RealOrderStatus.PartFilled, RealOrderStatus.Filled, RealOrderStatus.PendingReplace, RealOrderStatus.Replaced,
				RealOrderStatus.PendingCancel, RealOrderStatus.Canceled, RealOrderStatus.Rejected, RealOrderStatus.Suspended,
				RealOrderStatus.Stopped, RealOrderStatus.Expired, RealOrderStatus.DoneForDay, RealOrderStatus.Dead,
				RealOrderStatus.AcceptedForBidding, RealOrderStatus.CancelRequestRejected, RealOrderStatus.CancelReplaceRequestReject,
				RealOrderStatus.OMSLOSTOFFER, RealOrderStatus.NotInFeeding, RealOrderStatus.Unknown })
				_roStatusFilterGroup.AddItem(status, RealOrderMapper.BuildStatusString(status));
			_roStatusFilterGroup.EnabledItemsUpdated += UpdateRealOrderStatusFilter;
			_utils = new OrderFormUtils();
			// The grids' column managers that SaveState, LoadState and InitColumnGroups read (nothing created them).
			_dtgVirtualOrderColumnManager = new GroupedDtgColumnManager<VoColumnGroups>(this, dtgVo);
			_dtgRealOrderColumnManager = new DtgColumnManager(this, dtgRo);
			InitColumnGroups();

			_roAddedOrUpdatedSignal = new TimerUiSignal(this, "FrmVirtualOrderList.RoAddedOrUpdated");
			_roAddedOrUpdatedSignal.Callback += OnRoAddedOrUpdated_UI;
			_voAddedOrUpdatedSignal = new TimerUiSignal(this, "FrmVirtualOrderList.VoAddedOrUpdated");
			_voAddedOrUpdatedSignal.Callback += RefreshVoItem;
			_roAutoScrollSignal = new TimerUiSignal(this, "FrmVirtualOrderList.RoAutoScroll");
			_roAutoScrollSignal.Callback += ScrollToLastLine;
			_dtgVoButtonUpdateSignal = new TimerUiSignal(this, "FrmVirtualOrderList.DtgVoButtonUpdate");
			_dtgVoButtonUpdateSignal.Callback += UpdateDtgVoButtons;
			_dtgVoScrolled = new UiSignal(this, "FrmVirtualOrderList.DtgVoScrolled");
			_dtgVoScrolled.Callback += DtgVoScrolled;
			_refreshRoList = new UiSignal(this, "FrmVirtualOrderList.RefreshRoList");
			_refreshRoList.Callback += RefreshRoList;
			_updateSentOrdersTextSignal = new UiSignal(this, "FrmVirtualOrderList.UpdateSentOrdersText");
			_updateSentOrdersTextSignal.Callback += UpdateSentOrdersPresetLabel;
			_numReceivedMsgs = new UiSignal(this, "FrmVirtualOrderList.NumReceivedMsgs");
			_numReceivedMsgs.Callback += UpdatteNumReceivedMsgs;
			_updateFilterSignal = new UiSignal(this, "FrmVirtualOrderList.UpdateFilter");
			_updateFilterSignal.Callback += UpdateFilterCaption;
			_refreshVoListSignal = new UiSignal(this, "FrmVirtualOrderList.RefreshVoList");
			_refreshVoListSignal.Callback += () => RefreshVoList();

			FormClosing += FrmVirtualOrderList_FormClosing;
		}

		/// <summary>A history tab shows past robot orders: it neither sends nor cancels.</summary>
		public bool IsHistoryTab
		{
			get { return _historyTab; }
			set { _historyTab = value; }
		}

		public bool FilterVisible
		{
			get { return !collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Collapsed; }
			set { collapsePanel.GetItem((int)ufCollapsablePanelContent.Filter).Collapsed = !value; }
		}

		public bool RealOrdersVisible
		{
			get { return !collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed; }
			set { collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed = !value; }
		}

		internal VirtualOrderFilter VoFilter
		{
			get { return _voFilter; }
		}

		/// <summary>First day of the robot orders this tab shows.</summary>
		internal DateTime MinDate
		{
			get { return _voFilter.MinDate; }
		}

		/// <summary>Last day of the robot orders this tab shows.</summary>
		internal DateTime MaxDate
		{
			get { return _voFilter.MaxDate; }
		}

		internal RealOrderFilter RoFilter
		{
			get { return _roFilter; }
		}

		internal DataGridView VoDtg
		{
			get { return dtgVo; }
		}

		internal DataGridView RoDtg
		{
			get { return dtgRo; }
		}

		/// <summary>
		/// A duplicated tab starts as the tab it copies: the same robot order and sent order
		/// filters, and the same columns (shown, order, width) in both grids.
		/// </summary>
		internal void CopyFrmParameters(VirtualOrderFilter voFilter, RealOrderFilter roFilter, DataGridView voDtg, DataGridView roDtg)
		{
			_voFilter.CopyFrom(voFilter);
			_roFilter.CopyFrom(roFilter);
			CopyColumns(voDtg, dtgVo);
			CopyColumns(roDtg, dtgRo);
			UpdateUiFromData();
			UpdateFilterCaption();
			RefreshVoList();
		}

		private static void CopyColumns(DataGridView source, DataGridView target)
		{
			foreach (DataGridViewColumn sourceCol in source.Columns)
			{
				DataGridViewColumn col = target.Columns[sourceCol.Name];
				if (col == null)
					continue;
				col.Visible = sourceCol.Visible;
				col.Width = sourceCol.Width;
				col.DisplayIndex = sourceCol.DisplayIndex;
			}
		}

		internal DateTimePicker DtpFilterStart
		{
			get { return dtpFilterStart; }
		}

		internal DateTimePicker DtpFilterEnd
		{
			get { return dtpFilterEnd; }
		}

		/// <summary>Sent orders shown for the robot orders: all, or those of the selected orders or legs.</summary>
		internal ShowRoModes ShowRoMode
		{
			get { return _showRealOrdersMode; }
			set
			{
				_showRealOrdersMode = value;
				_refreshRoList.Signal();
			}
		}

		/// <summary>Whether the history of robot orders may be asked of the server.</summary>
		internal bool HistoryEnabled { get; set; }

		/// <summary>
		/// Returns true if user has permission to approve an order for other users
		/// </summary>
		public bool HasApprovePermission
		{
			get
			{
				PermissionSet permissionSet = _context.Get<PermissionSet>();
				return permissionSet.Has("Robot.Order.Approve") || permissionSet.Has("Robot.Orders.ApproveOtherUsers");
			}
		}

		/// <summary>Readers of the robot order sync take this; rebuilding the sync takes it for writing.</summary>
		private ReadLock _voSyncReadLock
		{
			get { return new ReadLock(_voSyncLock); }
		}

		private struct ReadLock
		{
			private readonly ReaderWriterLockSlim _lock;

			public ReadLock(ReaderWriterLockSlim rwLock)
			{
				_lock = rwLock;
			}

			public IDisposable AcquireReadLock()
			{
				_lock.EnterReadLock();
				return new Releaser(_lock);
			}

			private sealed class Releaser : IDisposable
			{
				private readonly ReaderWriterLockSlim _lock;

				public Releaser(ReaderWriterLockSlim rwLock)
				{
					_lock = rwLock;
				}

				public void Dispose()
				{
					_lock.ExitReadLock();
				}
			}
		}

		/// <summary>Filters the robot orders again, after the filter changed: every visible order is offered to the list again.</summary>
		private void RefreshVoList()
		{
			if (_voSync == null)
				return;
			using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
			{
				DataManager.VisibleVirtualOrders.FullRefresh(_voSync);
			}
		}

		/// <summary>Repaints the robot order rows, so changed values of their items show.</summary>
		private void RefreshVoItem()
		{
			dtgVo.Invalidate();
		}

		/// <summary>Sorts the robot orders again by the grid's sort, after rows were added out of place.</summary>
		private void PackVoOrdering()
		{
			if (_voList.SortProperty != null)
				_voList.ApplySortCore(_voList.SortProperty.Name, _voList.SortDirection);
		}

		/// <summary>A robot order was added or changed in DataManager: its user text goes to the filter drop-down and the rows repaint.</summary>
		private void OnVoAddedOrUpdated(IDataSync<tuple<long, int>, IVirtualOrderItem> sender, IVirtualOrderItem item)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<IVirtualOrderItem>(OnVoAddedOrUpdated_UI), item);
				return;
			}
			OnVoAddedOrUpdated_UI(item);
		}

		private void OnVoAddedOrUpdated_UI(IVirtualOrderItem item)
		{
			if (item.Symbol != null)
				AddToRadCheckedDropDownList(_filteredSymbolItems, _ddlVoSymbol, item.Symbol);
			if (!string.IsNullOrEmpty(item.TraderId))
				AddToRadCheckedDropDownList(_filteredItems, _ddlTraderIds, item.TraderId);
			LoadUserTexts(item);
			_voAddedOrUpdatedSignal.Signal();
		}

		/// <summary>The open orders preset: the sent order statuses UpdateSentOrdersPresetLabel names so.</summary>
		private void tsiSentOrderPresetOpenOrders_Click(object sender, EventArgs e)
		{
			_roStatusFilterGroup.CheckedItems = new[] { RealOrderStatus.Cancelled, RealOrderStatus.Dead, RealOrderStatus.Open, RealOrderStatus.Rejected };
			tsiSentOrderPresetAllOrders.Checked = false;
			tsiSentOrderPresetMissingOrders.Checked = false;
			UpdateRealOrderStatusFilter();
			UpdateSentOrdersPresetLabel();
		}

		/// <summary>Shows the sent orders that went missing: lost by the order system or not found in the feed.</summary>
		private void tsiSentOrderPresetMissingOrders_Click(object sender, EventArgs e)
		{
			_roStatusFilterGroup.CheckedItems = new[] { RealOrderStatus.OMSLOSTOFFER, RealOrderStatus.NotInFeeding };
			tsiSentOrderPresetAllOrders.Checked = false;
			tsiSentOrderPresetOpenOrders.Checked = false;
			UpdateRealOrderStatusFilter();
			UpdateSentOrdersPresetLabel();
		}

		/// <summary>Shows again the robot orders hidden on this tab.</summary>
		private void tsiRestoreHiddenOnThisTab_Click(object sender, EventArgs e)
		{
			_voFilter.HiddenIds.Clear();
			RefreshVoList();
		}

		/// <summary>Shows again the robot orders hidden on every tab.</summary>
		private void tsiRestoreHiddenOnAllTabs_Click(object sender, EventArgs e)
		{
			foreach (string fullId in DataManager.GetInvisibleRobotOrderFullIds())
			{
				IRobotOrder order = DataManager.GetRobotOrder(fullId);
				if (order != null)
					DataManager.RemoveHiddenOrder(order);
			}
			RefreshVoList();
		}

		/// <summary>The filter's description opens the filter panel.</summary>
		private void lblFilterDesc_Click(object sender, EventArgs e)
		{
			FilterVisible = true;
		}

		#region Filter drop-downs

		/// <summary>
		/// Adds an item with the text to the drop-down's cached items, once: texts already offered are skipped.
		/// </summary>
		private Task AddToRadCheckedDropDownList(ICollection<string> filteredItems, List<RadCheckedListDataItem> ddlItems, string text)
		{
			if (!string.IsNullOrEmpty(text) && !filteredItems.Contains(text))
			{
				filteredItems.Add(text);
				ddlItems.Add(new RadCheckedListDataItem { Text = text });
			}
			return Task.CompletedTask;
		}

		/// <summary>True when the items shown differ, in texts or order, from the cached ones.</summary>
		private bool RadCheckedDropDownListsDifferent(IList<RadListDataItem> shownItems, IEnumerable<RadListDataItem> cachedItems)
		{
			return !shownItems.Select(item => item.Text).SequenceEqual(cachedItems.Select(item => item.Text));
		}

		/// <summary>Shows the cached items in the drop-down; their checks stay as they were.</summary>
		private void LoadDropDownItemsList(RadCheckedDropDownList cddl, IEnumerable<RadListDataItem> items)
		{
			using (_selfUpdate.CreateLock())
			{
				cddl.Items.Clear();
				foreach (var item in items.ToList())
					cddl.Items.Add(item);
			}
		}

		/// <summary>
		/// Checks the drop-down's item with the text; when the drop-down lacks it and has a cache,
		/// the item is added to the cache and the drop-down first.
		/// </summary>
		private void CheckFilterItems(string text, RadCheckedDropDownList cddl, List<RadCheckedListDataItem> ddlItems, ICollection<string> filteredItems)
		{
			var item = cddl.Items.OfType<RadCheckedListDataItem>().FirstOrDefault(i => i.Text == text);
			if (item == null)
			{
				if (ddlItems == null)
					return;
				AddToRadCheckedDropDownList(filteredItems, ddlItems, text);
				item = ddlItems.FirstOrDefault(i => i.Text == text);
				if (item == null)
					return;
				cddl.Items.Add(item);
			}
			item.Checked = true;
		}

		private void cddlVoSymbol_Click(object sender, EventArgs e)
		{
			ShowSortedDropDownItems(cddlVoSymbol, _ddlVoSymbol);
		}

		private void cddlTraderId_Click(object sender, EventArgs e)
		{
			ShowSortedDropDownItems(cddlTraderId, _ddlTraderIds);
		}

		/// <summary>Shows the cached items sorted by text, reloading the drop-down only when they differ from its items.</summary>
		private void ShowSortedDropDownItems(RadCheckedDropDownList cddl, List<RadCheckedListDataItem> ddlItems)
		{
			try
			{
				List<RadCheckedListDataItem> items = new List<RadCheckedListDataItem>(ddlItems);
				items.Sort((item1, item2) => string.Compare(item1.Text, item2.Text));
				if (RadCheckedDropDownListsDifferent(cddl.Items.ToList(), items))
					LoadDropDownItemsList(cddl, items);
				cddl.Focus();
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString());
			}
		}

		private void cddlTraderId_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (_selfUpdate.Locked || ItemCheckedInRadCheckList(cddlTraderId)) return;
				cddlTraderId.CheckedDropDownListElement.ClosePopup();
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString());
			}
		}

		/// <summary>The checked trader ids (or the typed one) become the filter's accepted traders.</summary>
		private void cddlTraderId_ItemCheckedChanged(object sender, RadCheckedListDataItemEventArgs e)
		{
			try
			{
				if (_selfUpdate.Locked)
					return;
				using (Safe.Lock(_voFilter.SyncRoot))
				{
					_voFilter.AcceptedTraderIds.Clear();
					if (cddlTraderId.Text.Trim().Length > 0)
					{
						string[] traderIds = cddlTraderId.Text.Split(FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
						foreach (string traderId in traderIds)
							_voFilter.AddAcceptedBroker(traderId.Trim());
					}
				}
				RefreshVoList();
				UpdateFilterCaption();
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString());
			}
		}

		#endregion
	}
}
