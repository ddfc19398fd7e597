using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The session's data as the robot server sends it: robot (virtual) orders and their rows,
	/// symbol info, clients and the up-to-date notices. VirtualOrderMapper turns the EF10/EF12
	/// messages into the rows of VirtualOrders (shown), BaseVirtualOrders (every leg) and
	/// VisibleVirtualOrders (without the orders the user hid); the lists subscribe to those syncs.
	/// </summary>
	internal static partial class DataManager
	{
		/// <summary>What a generated ClOrdID was made for; it is part of the id.</summary>
		public enum ClOrdIdActions
		{
			New,
			Repl,
			Pend,
			Revert,
			Complete,
			Resend,
			Paste,
			Import,
			MultiEdit,
			MultiEditImport,
			BiMultiEditImport,
			BiAutoExec
		}

		private static readonly object s_syncRoot = new object();
		private static readonly CompositeDataSync<tuple<long, int>, IVirtualOrderItem> s_virtualOrders =
			new CompositeDataSync<tuple<long, int>, IVirtualOrderItem>(item => item.Key);
		private static readonly CompositeDataSync<tuple<long, int>, VirtualOrderItem> s_baseVirtualOrders =
			new CompositeDataSync<tuple<long, int>, VirtualOrderItem>(item => item.Key);
		private static readonly CompositeDataSync<tuple<long, int>, IVirtualOrderItem> s_visibleVirtualOrders =
			new CompositeDataSync<tuple<long, int>, IVirtualOrderItem>(item => item.Key);
		private static readonly VirtualOrderMapper s_virtualOrderMapper = new VirtualOrderMapper();
		private static readonly StrategyValueMapper s_strategyValueMapper = new StrategyValueMapper();
		private static readonly RealOrderMapper s_realOrderMapper = new RealOrderMapper();

		/// <summary>The last VO received for each local id, and every version of it (history).</summary>
		private static readonly Dictionary<long, VirtualOrder> s_vos = new Dictionary<long, VirtualOrder>();
		private static readonly Dictionary<long, List<VirtualOrder>> s_voHistory = new Dictionary<long, List<VirtualOrder>>();
		private static readonly Dictionary<long, VoRobotOrderAdapter> s_robotOrders = new Dictionary<long, VoRobotOrderAdapter>();
		private static readonly Dictionary<string, IRobotOrder> s_robotOrderByOrderId = new Dictionary<string, IRobotOrder>();
		private static readonly Dictionary<long, List<VirtualOrderItem>> s_voItemCache = new Dictionary<long, List<VirtualOrderItem>>();
		/// <summary>VOs sent and not yet confirmed, by ClOrdID.</summary>
		private static readonly Dictionary<string, VirtualOrder> s_pendingLocalVos = new Dictionary<string, VirtualOrder>();
		private static readonly Dictionary<string, Deleg<IRobotOrder>> s_clOrdIdCallbacks = new Dictionary<string, Deleg<IRobotOrder>>();
		private static readonly Dictionary<long, List<Deleg<IRobotOrder>>> s_replacedVoIdCallbacks = new Dictionary<long, List<Deleg<IRobotOrder>>>();
		private static readonly Dictionary<string, HighlightInfo> s_voHighlightInfos = new Dictionary<string, HighlightInfo>();
		/// <summary>Full ids ("robot-id" or "id") of the robot orders the user hid.</summary>
		private static readonly HashSet<string> s_hiddenOrderIds = new HashSet<string>();

		private static readonly List<Func<VirtualOrder, IWin32Window, string>> s_newVoValidators = new List<Func<VirtualOrder, IWin32Window, string>>();
		private static readonly List<Func<VirtualOrder, VirtualOrder, string>> s_voReplaceValidators = new List<Func<VirtualOrder, VirtualOrder, string>>();

		private static long s_lastLocalVoId;
		private static long s_lastHistoryVoId;
		private static int s_lastClOrdId;
		private static int s_lastGroupId;
		private static bool s_upToDate;
		private static bool s_upToDateWithSentOrders;
		private static bool s_symbolsUpToDate;
		private static int s_lastEqualCheckCount;
		private static bool s_hasPushOrders;
		private static bool s_hasAuthOrders;
		private static readonly HashSet<string> s_requestedSymbols = new HashSet<string>();
		private static readonly HashSet<long> s_sentOrderHistoryRequested = new HashSet<long>();

		/// <summary>True once the server said every robot order was sent (false after a reset).</summary>
		public static event Action<bool> UpToDateChanged;
		public static event DelegVoid SymbolsUpToDateActivated;
		/// <summary>The rows changed in a way that may change their order on screen.</summary>
		public static event DelegVoid SortUpdated;
		public static event Action<VirtualOrderItem, VirtualExecReport, VirtualExecReport> ExecQtyUpdated;
		public static event Action<IVirtualOrderItem> ShortLegUpdated;

		static DataManager()
		{
			s_visibleVirtualOrders.Filter = new CallbackDataFilter<IVirtualOrderItem>(item => !IsHidden(item));
			s_virtualOrders.AddSync(s_visibleVirtualOrders);
			s_virtualOrderMapper.Data = s_virtualOrders;
			s_virtualOrderMapper.BaseData = s_baseVirtualOrders;
		}

		#region Session

		/// <summary>
		/// Hands the messages of the robot connection to the mappers (RobotClient calls it once).
		/// </summary>
		public static void Subscribe(EFFixReceiver receiver)
		{
			receiver.VirtualOrder += s_virtualOrderMapper.OnVirtualOrder;
			receiver.VirtualExecReport += s_virtualOrderMapper.OnVirtualExecReport;
			receiver.RealOrder += s_realOrderMapper.OnRealOrder;
			receiver.RealExecReport += s_realOrderMapper.OnRealExecReport;
			receiver.Notify += OnNotify;
			receiver.ClosePriceUpdate += OnClosePriceUpdate;
			receiver.OpenPriceUpdate += OnOpenPriceUpdate;
			receiver.Rates += OnRates;
			receiver.News += s_virtualOrderMapper.OnNewsMessage;
			receiver.SystemLogonResponse += OnSystemLogonResponse;
		}

		/// <summary>Empties the data of the previous session (a new logon); the logon's notices mark the orders up to date again and announce the robots.</summary>
		public static void Reset()
		{
			Reset(false);
			s_upToDateWithSentOrders = false;
			SetUpToDate(false);
			lock (s_robots)
				s_robots.Clear();
		}

		/// <summary>
		/// Empties the robot orders; with clearSecurities also the symbol info. They stay marked up to date and the robots
		/// stay (the daily reset, while logged in, gets no logon notices); Reset() marks them not up to date and empties the robots.
		/// </summary>
		public static void Reset(bool clearSecurities)
		{
			Log.Info("DataManager.Reset( clearSecurities={0} )", clearSecurities);
			using (Safe.LockMulti(s_virtualOrders.SyncRoot, s_baseVirtualOrders.SyncRoot, s_visibleVirtualOrders.SyncRoot))
			{
				s_virtualOrderMapper.Reset();
				s_virtualOrders.Clear();
				s_baseVirtualOrders.Clear();
				s_visibleVirtualOrders.Clear();
			}
			lock (s_syncRoot)
			{
				s_vos.Clear();
				s_voHistory.Clear();
				s_robotOrders.Clear();
				s_robotOrderByOrderId.Clear();
				s_voItemCache.Clear();
				s_pendingLocalVos.Clear();
			}
			s_hasPushOrders = false;
			s_hasAuthOrders = false;
			lock (s_requestedSymbols)
				s_requestedSymbols.Clear();
			ClearRealOrders();
			if (clearSecurities)
				ClearSecurities(true);
		}

		/// <summary>The program is closing: nothing more is delivered to the windows.</summary>
		public static void AppClosing()
		{
			UpToDateChanged = null;
			SortUpdated = null;
			ExecQtyUpdated = null;
			ShortLegUpdated = null;
			SymbolsUpToDateActivated = null;
		}

		/// <summary>The server's trading date (from the logon); today before a logon.</summary>
		public static DateTime Date
		{
			get
			{
				DateTime date = s_virtualOrderMapper.Date;
				return date == DateTime.MinValue ? DateTime.Today : date;
			}
			set { s_virtualOrderMapper.Date = value; }
		}

		public static bool UpToDate
		{
			get { return s_upToDate; }
		}

		public static bool UpToDateWithSentOrders
		{
			get { return s_upToDateWithSentOrders; }
		}

		public static bool SymbolsUpToDate
		{
			get { return s_symbolsUpToDate; }
		}

		private static void SetUpToDate(bool value)
		{
			if (s_upToDate == value)
				return;
			s_upToDate = value;
			var utc = UpToDateChanged;
			if (utc != null)
				utc(value);
		}

		private static void OnSystemLogonResponse(EFFixClient sender, EFSystemLogonResponseMsg msg)
		{
			if (!msg.Accepted)
				return;
			s_virtualOrderMapper.Date = msg.ServerDateTime.Date;
			SetClientsFromServer(msg);
		}

		private static void OnNotify(EFFixClient sender, EFNotifyMsg msg)
		{
			switch (msg.NotifyCode)
			{
				case NotifyCodes.VirtualOrders_UpToDate:
					Log.Info("Robot orders up to date ({0:N0} rows).", s_virtualOrders.Count);
					SetUpToDate(true);
					break;
				case NotifyCodes.Orders_UpToDate:
				case NotifyCodes.RobotSentOrders_UpToDate:
					s_upToDateWithSentOrders = true;
					break;
				case NotifyCodes.Symbols_UpToDate:
					Log.Info("Symbols up to date ({0:N0}).", SecurityCount);
					s_symbolsUpToDate = true;
					var suda = SymbolsUpToDateActivated;
					if (suda != null)
						suda();
					break;
				case NotifyCodes.MinorErrorCodes:
					s_virtualOrderMapper.SetMinorErrorCodes(msg.Text);
					break;
				default:
					OnDataNotify(msg);
					break;
			}
		}

		#endregion

		#region Virtual orders

		public static VirtualOrderMapper VirtualOrderMapper
		{
			get { return s_virtualOrderMapper; }
		}

		/// <summary>The exchange orders the robots sent, as rows.</summary>
		public static RealOrderMapper RealOrderMapper
		{
			get { return s_realOrderMapper; }
		}

		/// <summary>One row per exchange order (by real order id).</summary>
		public static CompositeDataSync<long, IRealOrderItem> RealOrders
		{
			get { return s_realOrderMapper.Data; }
		}

		/// <summary>One row per execution (by exec id).</summary>
		public static CompositeDataSync<string, IRealOrderItem> RealOrdersByExec
		{
			get { return s_realOrderMapper.ByExec; }
		}

		/// <summary>The executions by order and price.</summary>
		public static CompositeDataSync<tuple<long, double>, IRealOrderItem> RealOrdersByExecPrices
		{
			get { return s_realOrderMapper.ByExecPrice; }
		}

		public static void ClearRealOrders()
		{
			s_realOrderMapper.Clear();
		}

		/// <summary>Republishes robot order rows when strategy values of their symbols change.</summary>
		public static StrategyValueMapper StrategyValueMapper
		{
			get { return s_strategyValueMapper; }
		}

		/// <summary>Rows shown: single legs, composites and combined rows.</summary>
		public static CompositeDataSync<tuple<long, int>, IVirtualOrderItem> VirtualOrders
		{
			get { return s_virtualOrders; }
		}

		/// <summary>Every leg row, also those hidden inside a composite.</summary>
		public static CompositeDataSync<tuple<long, int>, VirtualOrderItem> BaseVirtualOrders
		{
			get { return s_baseVirtualOrders; }
		}

		/// <summary>VirtualOrders without the orders the user hid.</summary>
		public static CompositeDataSync<tuple<long, int>, IVirtualOrderItem> VisibleVirtualOrders
		{
			get { return s_visibleVirtualOrders; }
		}

		/// <summary>
		/// Called by VirtualOrderMapper after it mapped the VO (its id is the local one by then).
		/// </summary>
		public static void OnVo(EFFixClient sender, EFVirtualOrderMsg message)
		{
			VirtualOrder vo = message.VirtualOrder;
			Deleg<IRobotOrder> created = null;
			List<Deleg<IRobotOrder>> replaced = null;
			VoRobotOrderAdapter robotOrder;
			lock (s_syncRoot)
			{
				s_vos[vo.VirtualOrderID] = vo;
				s_hasPushOrders |= vo.Status == VirtualOrderStatus.PushPending;
				s_hasAuthOrders |= vo.Status == VirtualOrderStatus.AuthPending;
				robotOrder = GetOrCreateRobotOrder(vo.VirtualOrderID);
				robotOrder.VirtualOrder = vo;
				if (vo.ClOrdID != null && s_clOrdIdCallbacks.TryGetValue(vo.ClOrdID, out created))
					s_clOrdIdCallbacks.Remove(vo.ClOrdID);
				if (s_replacedVoIdCallbacks.TryGetValue(vo.VirtualOrderID, out replaced))
					replaced = new List<Deleg<IRobotOrder>>(replaced);
			}
			if (created != null)
				created(robotOrder);
			if (replaced != null)
				foreach (var callback in replaced)
					callback(robotOrder);
		}

		public static VirtualOrder GetVirtualOrder(long voId)
		{
			lock (s_syncRoot)
			{
				VirtualOrder vo;
				return s_vos.TryGetValue(voId, out vo) ? vo : null;
			}
		}

		/// <summary>The VO the robot named origVoId (its own id), under the local id it got here.</summary>
		public static VirtualOrder GetVirtualOrderByOrigVoId(long origVoId, string robotId)
		{
			return GetVirtualOrder(s_virtualOrderMapper.GetRemappedVoId(origVoId, robotId));
		}

		/// <summary>Every version of the VO received, oldest first; the list is its own lock.</summary>
		public static List<VirtualOrder> GetVirtualOrderHistory(long voId)
		{
			lock (s_syncRoot)
			{
				List<VirtualOrder> history;
				return s_voHistory.TryGetValue(voId, out history) ? history : null;
			}
		}

		public static void UpdateVirtualOrderHistory(VirtualOrder vo)
		{
			List<VirtualOrder> history;
			lock (s_syncRoot)
				history = s_voHistory.GetOrCreate(vo.VirtualOrderID);
			lock (history)
				history.Add(vo);
		}

		public static VirtualOrderStatus? GetStatusForVoId(long voId)
		{
			VirtualOrder vo = GetVirtualOrder(voId);
			return vo == null ? (VirtualOrderStatus?)null : vo.Status;
		}

		public static VoRobotOrderAdapter GetOrCreateRobotOrder(long voId)
		{
			lock (s_syncRoot)
			{
				VoRobotOrderAdapter order;
				if (!s_robotOrders.TryGetValue(voId, out order))
				{
					VirtualOrder vo;
					s_vos.TryGetValue(voId, out vo);
					order = new VoRobotOrderAdapter(vo, null);
					s_robotOrders[voId] = order;
				}
				return order;
			}
		}

		/// <summary>The robot order of the virtual order id; null when none is known.</summary>
		public static IRobotOrder GetRobotOrder(long voId)
		{
			lock (s_syncRoot)
			{
				VoRobotOrderAdapter order;
				return s_robotOrders.TryGetValue(voId, out order) ? order : null;
			}
		}

		/// <summary>The robot order with the given full id ("robot-id" or "id") or exchange order id.</summary>
		public static IRobotOrder GetRobotOrder(string fullOrderId)
		{
			long voId = s_virtualOrderMapper.GetRemappedVoId(fullOrderId);
			lock (s_syncRoot)
			{
				VoRobotOrderAdapter order;
				if (s_robotOrders.TryGetValue(voId, out order))
					return order;
				IRobotOrder byOrderId;
				return s_robotOrderByOrderId.TryGetValue(fullOrderId, out byOrderId) ? byOrderId : null;
			}
		}

		/// <summary>A leg took another exchange order id: its robot order is found by the new one.</summary>
		public static void UpdateRobotOrderByOrderid(IRobotOrder robotOrder, string orderId, string oldOrderId)
		{
			lock (s_syncRoot)
			{
				if (!string.IsNullOrEmpty(oldOrderId))
					s_robotOrderByOrderId.Remove(oldOrderId);
				if (!string.IsNullOrEmpty(orderId) && robotOrder != null)
					s_robotOrderByOrderId[orderId] = robotOrder;
			}
		}

		#region Items

		public static List<VirtualOrderItem> GetBaseVirtualOrderItemsFor(long voId)
		{
			return GetVirtualOrderListCache(voId);
		}

		public static List<VirtualOrderItem> GetBaseVirtualOrderItemsFor(IEnumerable<long> voIds)
		{
			var result = new List<VirtualOrderItem>();
			foreach (long voId in voIds)
				result.AddRange(GetVirtualOrderListCache(voId));
			return result;
		}

		public static VirtualOrderItem GetBaseVirtualOrderItemFor(long voId, int symbolIndex)
		{
			using (Safe.Lock(s_baseVirtualOrders.SyncRoot))
				return s_baseVirtualOrders.Get(new tuple<long, int>(voId, symbolIndex));
		}

		public static VirtualOrderItem GetBaseVirtualOrderItemFor(long voId)
		{
			return GetBaseVirtualOrderItemFor(voId, 0);
		}

		public static VirtualOrderItem GetBaseVirtualOrderItemFor(IVirtualOrderItem item, int symbolIndex)
		{
			return GetBaseVirtualOrderItemFor(item.Key.First, symbolIndex);
		}

		public static VirtualOrderItem GetBaseVirtualOrderItemFor(long voId, string symbol, OrderSide side)
		{
			return GetVirtualOrderListCache(voId).FirstOrDefault(item => item.Symbol == symbol
				&& (side == OrderSide.NotSet || item.OrderSideValue == side));
		}

		/// <summary>The result line of the VO (the one row of that order type).</summary>
		public static VirtualOrderItem GetBaseVirtualOrderItemFor(long voId, LorraLin.Interface.Core.Orders.OrderTypeEnum orderType)
		{
			return GetVirtualOrderListCache(voId).FirstOrDefault(item => orderType == LorraLin.Interface.Core.Orders.OrderTypeEnum.Result && item.IsResultLine);
		}

		public static VirtualOrderItem GetFirstBaseVirtualOrderItemFor(long voId)
		{
			return GetBaseVirtualOrderItemFor(voId, 0);
		}

		/// <summary>The row shown for the leg: the leg itself or the composite holding it.</summary>
		public static IVirtualOrderItem GetVirtualOrderItemFor(long voId, int symbolIndex)
		{
			using (Safe.Lock(s_virtualOrders.SyncRoot))
				return s_virtualOrders.Get(new tuple<long, int>(voId, symbolIndex));
		}

		public static IVirtualOrderItem GetFirstBaseOrCombinedVirtualOrderItemFor(long voId)
		{
			return (IVirtualOrderItem)GetFirstBaseVirtualOrderItemFor(voId) ?? GetVirtualOrderItemFor(voId, 0);
		}

		/// <summary>The VO's only leg, or null when it has several.</summary>
		public static VirtualOrderItem GetSingleVirtualOrderItemFor(long voId)
		{
			List<VirtualOrderItem> items = GetVirtualOrderListCache(voId);
			return items.Count == 1 ? items[0] : null;
		}

		public static List<IVirtualOrderItem> GetDisplayedVirtualOrderItemsFor(long voId)
		{
			using (Safe.Lock(s_virtualOrders.SyncRoot))
				return s_virtualOrders.Data.Where(item => item.Key.First == voId).ToList();
		}

		public static List<IVirtualOrderItem> GetDisplayedVirtualOrderItemsFor(IEnumerable<long> voIds)
		{
			var ids = new HashSet<long>(voIds);
			using (Safe.Lock(s_virtualOrders.SyncRoot))
				return s_virtualOrders.Data.Where(item => ids.Contains(item.Key.First)).ToList();
		}

		public static List<VirtualOrderItem> GetAllBaseVirtualOrderItems()
		{
			using (Safe.Lock(s_baseVirtualOrders.SyncRoot))
				return s_baseVirtualOrders.Data.ToList();
		}

		/// <summary>Every leg row; a composite row is given as its legs.</summary>
		public static IList<IVirtualOrderItem> GetAllBaseSplitedVirtualOrderItems()
		{
			return GetAllBaseVirtualOrderItems().Cast<IVirtualOrderItem>().ToList();
		}

		/// <summary>The first leg of every VO.</summary>
		public static List<VirtualOrderItem> GetAllFirstBaseVirtualOrderItems()
		{
			return GetAllBaseVirtualOrderItems().Where(item => item.SymbolIndex == 0).ToList();
		}

		public static List<VirtualOrderItem> GetAllTodayBaseVirtualOrderItems()
		{
			DateTime today = Date;
			return GetAllBaseVirtualOrderItems().Where(item => item.DateValue.Date == today).ToList();
		}

		public static List<VirtualOrderItem> GetAllTodayFirstBaseVirtualOrderItems()
		{
			DateTime today = Date;
			return GetAllFirstBaseVirtualOrderItems().Where(item => item.DateValue.Date == today).ToList();
		}

		/// <summary>The result line of the VO.</summary>
		public static VirtualOrderItem GetResultItem(long voId)
		{
			return GetVirtualOrderListCache(voId).FirstOrDefault(item => item.IsResultLine);
		}

		/// <summary>
		/// Rebuilds the VO's list of leg rows (by symbol index) from BaseVirtualOrders.
		/// </summary>
		public static void RefreshVirtualOrderItemCache(long voId)
		{
			List<VirtualOrderItem> items;
			using (Safe.Lock(s_baseVirtualOrders.SyncRoot))
				items = s_baseVirtualOrders.Data.Where(item => item.Key.First == voId).OrderBy(item => item.SymbolIndex).ToList();
			lock (s_syncRoot)
				s_voItemCache[voId] = items;
		}

		/// <summary>The VO's leg rows by symbol index (a copy).</summary>
		public static List<VirtualOrderItem> GetVirtualOrderListCache(long voId)
		{
			lock (s_syncRoot)
			{
				List<VirtualOrderItem> items;
				if (s_voItemCache.TryGetValue(voId, out items))
					return new List<VirtualOrderItem>(items);
			}
			RefreshVirtualOrderItemCache(voId);
			lock (s_syncRoot)
				return new List<VirtualOrderItem>(s_voItemCache[voId]);
		}

		/// <summary>The VO's leg rows that are shown inside a composite row.</summary>
		public static List<VirtualOrderItem> GetAllCompositeVoItemCache(long voId)
		{
			var shownAlone = new HashSet<tuple<long, int>>();
			using (Safe.Lock(s_virtualOrders.SyncRoot))
				foreach (IVirtualOrderItem item in s_virtualOrders.Data)
					if (item.Key.First == voId && item is VirtualOrderItem)
						shownAlone.Add(item.Key);
			return GetVirtualOrderListCache(voId).Where(item => !shownAlone.Contains(item.Key)).ToList();
		}

		/// <summary>Both rows belong to the same group of orders (same ClOrdID group).</summary>
		public static bool AreInSameGroup(IVirtualOrderItem a, IVirtualOrderItem b)
		{
			int group = GetClOrdIdGroupId(a.ClOrdID);
			return group != -1 && group == GetClOrdIdGroupId(b.ClOrdID);
		}

		public static void NotifyExecQtyUpdated(VirtualOrderItem item, VirtualExecReport ve, VirtualExecReport previousVe)
		{
			var equ = ExecQtyUpdated;
			if (equ != null)
				equ(item, ve, previousVe);
			var su = SortUpdated;
			if (su != null)
				su();
		}

		public static void NotifyShortLegUpdated(IVirtualOrderItem item)
		{
			var slu = ShortLegUpdated;
			if (slu != null)
				slu(item);
		}

		/// <summary>The robot order lists show the new count of exchange orders and replaces.</summary>
		public static void UpdateSentOrdersCollapsePanelTitle()
		{
			foreach (FrmVirtualOrderList list in WindowManager.GetWindowsByType<FrmVirtualOrderList>())
			{
				if (list.IsHandleCreated)
					list.BeginInvoke(new Action(list.UpdateSentOrdersCollapsePanelTitle));
			}
		}

		/// <summary>Logs how many VOs and reports came again unchanged (every 1000).</summary>
		public static void CheckEqualMsgs()
		{
			VirtualOrderMapper m = s_virtualOrderMapper;
			int count = m.NumEqualVos + m.NumEqualVes;
			if (count - s_lastEqualCheckCount < 1000)
				return;
			s_lastEqualCheckCount = count;
			Log.Info("Robot orders received again unchanged: {0:N0} VOs, {1:N0} reports (changed: {2:N0} VOs, {3:N0} reports).",
				m.NumEqualVos, m.NumEqualVes, m.NumDifferentVos, m.NumDifferentVes);
		}

		/// <summary>
		/// The legs of an order not (yet) in the lists, as rows (licence counts). An order has one at
		/// least: the import's template, whose symbols each row gives (its ticket shows "Múltiplo"), has
		/// none of its own, so its leg is the row of no symbol (index -1, symbol "?").
		/// </summary>
		public static List<VirtualOrderItem> CreateVoItems(VirtualOrder vo)
		{
			var items = new List<VirtualOrderItem>(vo.Symbols.Count);
			for (int i = vo.Symbols.Count == 0 ? -1 : 0; i < vo.Symbols.Count; i++)
			{
				var item = new VirtualOrderItem(ClientManager.RobotClient.Context);
				item.SymbolIndex = i;
				item.VirtualOrder = vo;
				items.Add(item);
			}
			return items;
		}

		/// <summary>Some leg of the order has executed exchange orders.</summary>
		public static bool GetRealOrdersExecuted(VirtualOrder vo)
		{
			return GetBaseVirtualOrderItemsFor(vo.VirtualOrderID).Any(item => item.ExecutedOrders.Count != 0);
		}

		/// <summary>Some leg of the order has sent exchange orders.</summary>
		public static bool GetRealOrdersSent(VirtualOrder vo)
		{
			return GetBaseVirtualOrderItemsFor(vo.VirtualOrderID).Any(item => item.SentOrders.Count != 0);
		}

		/// <summary>
		/// Executed and ordered quantities of the legs of the robot orders placed for the
		/// parent (BI) order: its parent, or the leg's OrderID (a robot order sent from its row).
		/// </summary>
		public static void GetRobotOrderQtysForParentOrderId(string parentOrderId, out int cumQty, out long totalQty)
		{
			cumQty = 0;
			totalQty = 0;
			foreach (VirtualOrderItem leg in GetAllBaseVirtualOrderItems())
			{
				VirtualOrder vo = leg.VirtualOrder;
				if (vo == null || leg.IsResultLine || (vo.ParentOrderID != parentOrderId && leg.OrderID != parentOrderId))
					continue;
				cumQty += leg.ConfAccumQtyValue ?? 0;
				// A robot order that ended (cancelled, rejected, expired) counts what it executed.
				bool ended = leg.StatusValue == VirtualOrderStatus.Cancelled || leg.StatusValue == VirtualOrderStatus.Rejected || leg.StatusValue == VirtualOrderStatus.Expired;
				totalQty += ended ? leg.ConfAccumQtyValue ?? 0 : leg.OrderQtyValue;
			}
		}

		/// <summary>
		/// Cash of the robot orders of a parent order (quantity x price limit); an error text when a
		/// leg has no price limit.
		/// </summary>
		public static string GetRobotOrderCashQtysForParentOrderId(string parentOrderId, out double totalCashQty)
		{
			totalCashQty = 0;
			foreach (VirtualOrderItem leg in GetAllBaseVirtualOrderItems())
			{
				VirtualOrder vo = leg.VirtualOrder;
				if (vo == null || leg.IsResultLine || (vo.ParentOrderID != parentOrderId && leg.OrderID != parentOrderId))
					continue;
				if (leg.Price == null)
					return string.Format("Ordem {0} sem preço limite", leg.Symbol);
				totalCashQty += Utils.CalcVolume(leg.Symbol, leg.Price.Value, leg.OrderQtyValue);
			}
			return null;
		}

		/// <summary>
		/// Orders of past days (history tab) come without their exchange orders: these are asked
		/// from the server once an order (FIX order mass status, robot sent order history). True
		/// when a request was sent.
		/// </summary>
		public static bool CheckRequestSentOrderHistory(IEnumerable<long> voIds, bool isHistoryTab)
		{
			if (!isHistoryTab)
				return false;
			IServer server = ClientManager.RobotClient.Context == null ? null : ClientManager.RobotClient.Context.Get<IServer>();
			if (server == null)
				return false;
			bool requested = false;
			foreach (long voId in voIds)
			{
				VirtualOrder vo = GetVirtualOrder(voId);
				lock (s_sentOrderHistoryRequested)
				{
					if (vo == null || !s_sentOrderHistoryRequested.Add(voId))
						continue;
				}
				var request = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();
				request.EmsMassStatusReqType = LorraLin.InterfaceServer.Core.EmsMassStatusReqType.RobotSentOrderHistory;
				request.OrderID = vo.OrigVirtualOrderID.ToString();
				request.StartDate = request.EndDate = HistoryManager.GetDate(vo);
				server.Send(request);
				requested = true;
			}
			return requested;
		}

		/// <summary>Some robot order of the session waited for the client's push confirmation.</summary>
		public static bool HasPushOrders
		{
			get { return s_hasPushOrders; }
		}

		/// <summary>Some robot order of the session waited for an authorization.</summary>
		public static bool HasAuthOrders
		{
			get { return s_hasAuthOrders; }
		}

		/// <summary>
		/// A row of a symbol without info: the info is asked from the server (once a symbol).
		/// </summary>
		public static void CheckRefreshSymbolInfo(VirtualOrderItem item)
		{
			string symbol = item.Symbol;
			if (string.IsNullOrEmpty(symbol) || item.IsResultLine || HasInfo(symbol))
				return;
			lock (s_requestedSymbols)
			{
				if (!s_requestedSymbols.Add(symbol))
					return;
			}
			IServer server = ClientManager.RobotClient.Context == null ? null : ClientManager.RobotClient.Context.Get<IServer>();
			if (server == null)
				return;
			var request = new EFSymbolSubscriptionRequestMsg();
			request.Requests[symbol] = RequestTypeCodes.Subscribe;
			server.Send(request);
		}

		#endregion

		#region Ids

		/// <summary>Local ids (pending lines, remapped robot ids): -1, -2, ...</summary>
		public static long GenerateLocalVoId()
		{
			return System.Threading.Interlocked.Decrement(ref s_lastLocalVoId);
		}

		/// <summary>Ids of orders loaded from history: below -1000000000, apart from the local ids.</summary>
		public static long GenerateHistoryVoId()
		{
			return System.Threading.Interlocked.Decrement(ref s_lastHistoryVoId) - 1000000000L;
		}

		public static int GenerateNewGroupId()
		{
			return System.Threading.Interlocked.Increment(ref s_lastGroupId);
		}

		/// <summary>ACTION.iN: N counts up and never repeats one the server sent back.</summary>
		public static string GenerateClOrdId(ClOrdIdActions action)
		{
			return action + ".i" + System.Threading.Interlocked.Increment(ref s_lastClOrdId);
		}

		/// <summary>ACTION.gGROUP.iN: orders sent together share the group.</summary>
		public static string GenerateGroupedClOrdId(ClOrdIdActions action, int groupId)
		{
			return action + ".g" + groupId + ".i" + System.Threading.Interlocked.Increment(ref s_lastClOrdId);
		}

		/// <summary>The first order of a group starts a new group; the next ones join the last group started.</summary>
		public static string GenerateGroupedClOrdId(ClOrdIdActions action, bool firstInGroup)
		{
			return GenerateGroupedClOrdId(action, firstInGroup ? GenerateNewGroupId() : System.Threading.Volatile.Read(ref s_lastGroupId));
		}

		/// <summary>The group of a generated ClOrdID; -1 when it has none.</summary>
		public static int GetClOrdIdGroupId(string clOrdId)
		{
			if (string.IsNullOrEmpty(clOrdId))
				return -1;
			int start = clOrdId.IndexOf(".g", StringComparison.Ordinal);
			if (start < 0)
				return -1;
			start += 2;
			int end = clOrdId.IndexOf('.', start);
			int groupId;
			return int.TryParse(end < 0 ? clOrdId.Substring(start) : clOrdId.Substring(start, end - start), out groupId) ? groupId : -1;
		}

		/// <summary>
		/// "iN" of a ClOrdID the server sent back: later ids (and groups) count on from it.
		/// </summary>
		public static void SetReceivedClOrdId(string strippedClOrdId)
		{
			int n;
			if (strippedClOrdId.Length < 2 || strippedClOrdId[0] != 'i' || !int.TryParse(strippedClOrdId.Substring(1), out n))
				return;
			int current;
			while ((current = s_lastClOrdId) < n)
				System.Threading.Interlocked.CompareExchange(ref s_lastClOrdId, n, current);
		}

		/// <summary>The callback runs once when the VO sent with this ClOrdID comes back.</summary>
		public static void AddClOrdIdCallback(string clOrdId, Deleg<IRobotOrder> callback)
		{
			lock (s_syncRoot)
				s_clOrdIdCallbacks[clOrdId] = callback;
		}

		/// <summary>The callback runs each time the VO comes back (a replace was confirmed).</summary>
		public static void AddReplacedVoIdCallback(long voId, Deleg<IRobotOrder> callback)
		{
			lock (s_syncRoot)
				s_replacedVoIdCallbacks.GetOrCreate(voId).Add(callback);
		}

		public static void RemoveReplacedVoIdCallback(long voId, Deleg<IRobotOrder> callback)
		{
			lock (s_syncRoot)
			{
				List<Deleg<IRobotOrder>> callbacks;
				if (s_replacedVoIdCallbacks.TryGetValue(voId, out callbacks))
					callbacks.Remove(callback);
			}
		}

		/// <summary>A VO sent and shown at once (pending line) until the server confirms it.</summary>
		public static void AddPendingLocalVo(VirtualOrder vo)
		{
			lock (s_syncRoot)
				s_pendingLocalVos[vo.ClOrdID] = vo;
		}

		public static VirtualOrder GetPendingLocalVo(string clOrdId)
		{
			if (clOrdId == null)
				return null;
			lock (s_syncRoot)
			{
				VirtualOrder vo;
				return s_pendingLocalVos.TryGetValue(clOrdId, out vo) ? vo : null;
			}
		}

		public static void RemovePendingLocalVo(string clOrdId)
		{
			if (clOrdId == null)
				return;
			lock (s_syncRoot)
				s_pendingLocalVos.Remove(clOrdId);
		}

		#endregion

		#region Highlight and hidden orders

		public static void AddVoHighlightInfo(string fullVoId, HighlightInfo info)
		{
			AddVoHighlightInfoWithoutSaving(fullVoId, info);
			List<KeyValuePair<string, HighlightInfo>> all;
			lock (s_voHighlightInfos)
				all = s_voHighlightInfos.ToList();
			if (Config.User != null)
				Config.User.VoHighlightColors = all;
		}

		/// <summary>A null info removes the highlight.</summary>
		public static void AddVoHighlightInfoWithoutSaving(string fullVoId, HighlightInfo info)
		{
			lock (s_voHighlightInfos)
			{
				if (info == null)
					s_voHighlightInfos.Remove(fullVoId);
				else
					s_voHighlightInfos[fullVoId] = info;
			}
		}

		public static HighlightInfo GetVoHighlightInfo(string fullVoId)
		{
			lock (s_voHighlightInfos)
			{
				HighlightInfo info;
				return fullVoId != null && s_voHighlightInfos.TryGetValue(fullVoId, out info) ? info : null;
			}
		}

		private static bool IsHidden(IVirtualOrderItem item)
		{
			lock (s_hiddenOrderIds)
				return s_hiddenOrderIds.Count != 0 && s_hiddenOrderIds.Contains(item.FullVirtualOrderId);
		}

		public static void AddHiddenOrder(IEnumerable<IRobotOrder> orders)
		{
			lock (s_hiddenOrderIds)
				foreach (IRobotOrder order in orders)
					s_hiddenOrderIds.Add(order.FullId);
			RefreshVisible();
		}

		public static void RemoveHiddenOrder(IRobotOrder order)
		{
			lock (s_hiddenOrderIds)
				s_hiddenOrderIds.Remove(order.FullId);
			RefreshVisible();
		}

		/// <summary>Every row is offered again to the visible rows, whose filter drops the hidden ones.</summary>
		private static void RefreshVisible()
		{
			using (Safe.LockMulti(s_virtualOrders.SyncRoot, s_visibleVirtualOrders.SyncRoot))
				s_virtualOrders.FullRefresh();
		}

		/// <summary>Local ids of the hidden robot orders.</summary>
		public static HashSet<long> HiddenOrderIds
		{
			get
			{
				lock (s_hiddenOrderIds)
					return new HashSet<long>(s_hiddenOrderIds.Select(id => s_virtualOrderMapper.GetRemappedVoId(id)));
			}
		}

		public static HashSet<string> GetInvisibleRobotOrderFullIds()
		{
			lock (s_hiddenOrderIds)
				return new HashSet<string>(s_hiddenOrderIds);
		}

		public static List<IRobotOrder> GetInvisibleRobotOrders()
		{
			var result = new List<IRobotOrder>();
			foreach (string id in GetInvisibleRobotOrderFullIds())
			{
				IRobotOrder order = GetRobotOrder(id);
				if (order != null)
					result.Add(order);
			}
			return result;
		}

		/// <summary>Full ids ("robot-id") to local ids; with ignoreUnknown the unknown ones are left out.</summary>
		public static List<long> FullIdToVoIdList(IEnumerable<string> fullIds, bool ignoreUnknown)
		{
			var result = new List<long>();
			foreach (string fullId in fullIds)
			{
				if (string.IsNullOrEmpty(fullId))
					continue;
				long voId = s_virtualOrderMapper.GetRemappedVoId(fullId);
				if (!ignoreUnknown || GetVirtualOrder(voId) != null)
					result.Add(voId);
			}
			return result;
		}

		public static List<string> VoIdToFullIdList(IEnumerable<long> voIds)
		{
			var result = new List<string>();
			foreach (long voId in voIds)
			{
				VirtualOrderItem item = GetFirstBaseVirtualOrderItemFor(voId);
				if (item != null)
					result.Add(item.FullVirtualOrderId);
			}
			return result;
		}

		#endregion

		#region Validation

		/// <summary>Checks a new robot order must pass (licence, BI); each returns an error text or null.</summary>
		public static List<Func<VirtualOrder, IWin32Window, string>> NewVoValidators
		{
			get { return s_newVoValidators; }
		}

		public static List<Func<VirtualOrder, VirtualOrder, string>> VoReplaceValidators
		{
			get { return s_voReplaceValidators; }
		}

		/// <summary>The first error of the new order validators; null when it may be sent.</summary>
		public static string ValidateNewOrder(VirtualOrder vo, IWin32Window owner)
		{
			foreach (var validator in s_newVoValidators.ToArray())
			{
				string error = validator(vo, owner);
				if (!string.IsNullOrEmpty(error))
					return error;
			}
			return null;
		}

		public static string ValidateOrderReplace(VirtualOrder vo, VirtualOrder previousVo)
		{
			foreach (var validator in s_voReplaceValidators.ToArray())
			{
				string error = validator(vo, previousVo);
				if (!string.IsNullOrEmpty(error))
					return error;
			}
			return null;
		}

		#endregion

		#endregion
	}
}
