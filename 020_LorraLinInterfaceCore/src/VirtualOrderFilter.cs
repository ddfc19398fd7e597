/*
 * Decides which robot orders one list tab shows. Filter checks the criteria in a fixed order under
 * SyncRoot and stops at the first that fails, returning that criterion's name through rollupCode.
 * The always-present collections accept every order while empty. The nullable sets behind
 * AcceptedSides through AcceptedEnteringFirmNames differ: null accepts every order, but an empty
 * non-null set accepts none. CopyFrom clones another filter under both filters' locks, so that tab
 * starts with identical, independent criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Filter of one robot order list tab. An empty set of symbols, traders, accounts or user texts
	/// accepts every order; a null set of sides, statuses, strategies, robot ids or entering firms
	/// does too. Orders of HiddenIds and orders outside MinDate..MaxDate are never shown.
	/// </summary>
	internal class VirtualOrderFilter : IDataFilter<IVirtualOrderItem>, IFilterItemContainer
	{
		/// <summary>
		/// Filter and CopyFrom lock this object, but the Add, Set, Clear and AcceptAll methods
		/// below do not take it themselves.
		/// </summary>
		private readonly object _syncRoot = new object();
		/// <summary>
		/// Starts in set-all mode, where its criterion passes every order without looking up symbol
		/// info.
		/// </summary>
		private readonly DictionaryFilterItem<string> _underlyingSymbols;
		/// <summary>
		/// These five sets switch between null (accept all) and a set of allowed values. An empty
		/// set means nothing is allowed.
		/// </summary>
		private HashSet<OrderSide> _acceptedSides;
		private HashSet<VirtualOrderStatus> _acceptedStatus;
		private HashSet<UiStrategy> _acceptedStrategies;
		private HashSet<string> _acceptedRobotIds;
		private HashSet<string> _acceptedEnteringFirmNames;

		public VirtualOrderFilter()
		{
			_underlyingSymbols = new DictionaryFilterItem<string>(this);
			_underlyingSymbols.SetAll();
			// Both bounds are today, so a new filter shows only today's orders. Only the date part
			// is compared.
			MinDate = DateTime.Today;
			MaxDate = DateTime.Today;
			// All four flags start true, so the short-leg and push checks pass every order until
			// one flag is turned off.
			ShowShortLeg = true;
			ShowNonShortLeg = true;
			ShowPush = true;
			ShowNonPush = true;
		}

		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		public DateTime MinDate { get; set; }
		public DateTime MaxDate { get; set; }
		public bool ShowShortLeg { get; set; }
		public bool ShowNonShortLeg { get; set; }
		public bool ShowPush { get; set; }
		public bool ShowNonPush { get; set; }

		/// <summary>Text typed in the list's quick filter: an order shows when one of its main fields contains it.</summary>
		public string AutoFilter { get; set; }

		public ICollection<long> HiddenIds { get; } = new HashSet<long>();
		public ICollection<string> AcceptedSymbols { get; } = new HashSet<string>();
		public ICollection<string> AcceptedTraderIds { get; } = new HashSet<string>();
		public ICollection<string> AcceptedBvspAccounts { get; } = new HashSet<string>();
		public ICollection<string> AcceptedBmfAccounts { get; } = new HashSet<string>();
		public ICollection<string> AcceptedUserTexts { get; } = new HashSet<string>();

		public DictionaryFilterItem<string> UnderlyingSymbols
		{
			get { return _underlyingSymbols; }
		}

		public ICollection<OrderSide> AcceptedSides
		{
			get { return _acceptedSides; }
		}

		public ICollection<VirtualOrderStatus> AcceptedStatus
		{
			get { return _acceptedStatus; }
		}

		public ICollection<UiStrategy> AcceptedStrategies
		{
			get { return _acceptedStrategies; }
		}

		public ICollection<string> AcceptedRobotIds
		{
			get { return _acceptedRobotIds; }
		}

		public ICollection<string> AcceptedEnteringFirmNames
		{
			get { return _acceptedEnteringFirmNames; }
		}

		/// <summary>Takes every criterion of the other filter (a duplicated tab).</summary>
		public void CopyFrom(VirtualOrderFilter other)
		{
			// Both locks are held so neither filter's criteria change halfway through the copy.
			using (Safe.LockMulti(_syncRoot, other._syncRoot))
			{
				MinDate = other.MinDate;
				MaxDate = other.MaxDate;
				ShowShortLeg = other.ShowShortLeg;
				ShowNonShortLeg = other.ShowNonShortLeg;
				ShowPush = other.ShowPush;
				ShowNonPush = other.ShowNonPush;
				AutoFilter = other.AutoFilter;
				// The contents are copied into this filter's own collections because they are
				// get-only. Each filter keeps its own instances.
				CopySet(other.HiddenIds, HiddenIds);
				CopySet(other.AcceptedSymbols, AcceptedSymbols);
				CopySet(other.AcceptedTraderIds, AcceptedTraderIds);
				CopySet(other.AcceptedBvspAccounts, AcceptedBvspAccounts);
				CopySet(other.AcceptedBmfAccounts, AcceptedBmfAccounts);
				CopySet(other.AcceptedUserTexts, AcceptedUserTexts);
				// Set-all is copied as a mode rather than as a list of values.
				if (other._underlyingSymbols.IsSetAll)
					_underlyingSymbols.SetAll();
				else
				{
					_underlyingSymbols.Clear();
					foreach (string symbol in other._underlyingSymbols.Values)
						_underlyingSymbols.Set(symbol);
				}
				// Clone keeps null as null, so accept-all stays accept-all, and otherwise makes a
				// new set. Later edits on one tab then never reach the other.
				_acceptedSides = Clone(other._acceptedSides);
				_acceptedStatus = Clone(other._acceptedStatus);
				_acceptedStrategies = Clone(other._acceptedStrategies);
				_acceptedRobotIds = Clone(other._acceptedRobotIds);
				_acceptedEnteringFirmNames = Clone(other._acceptedEnteringFirmNames);
			}
		}

		private static void CopySet<T>(ICollection<T> source, ICollection<T> target)
		{
			target.Clear();
			foreach (T item in source)
				target.Add(item);
		}

		private static HashSet<T> Clone<T>(HashSet<T> set)
		{
			return set == null ? null : new HashSet<T>(set);
		}

		public void NotifyFilterUpdated()
		{
		}

		/// <summary>True when the id was not hidden yet.</summary>
		public bool AddInvisibleId(long voId)
		{
			if (HiddenIds.Contains(voId))
				return false;
			HiddenIds.Add(voId);
			return true;
		}

		public void AddAcceptedSymbol(string symbol)
		{
			AcceptedSymbols.Add(symbol);
		}

		public void ClearValidStockSymbol()
		{
			AcceptedSymbols.Clear();
		}

		public void AddAcceptedBroker(string traderId)
		{
			AcceptedTraderIds.Add(traderId);
		}

		public void AddAcceptedBvspAccount(string account)
		{
			AcceptedBvspAccounts.Add(account);
		}

		public void AddAcceptedBmfAccount(string account)
		{
			AcceptedBmfAccounts.Add(account);
		}

		public void ClearValidClientAccounts()
		{
			AcceptedBvspAccounts.Clear();
			AcceptedBmfAccounts.Clear();
		}

		public void AddAcceptedUserTexts(string userText)
		{
			AcceptedUserTexts.Add(userText);
		}

		public void ClearValidUserText()
		{
			AcceptedUserTexts.Clear();
		}

		/// <summary>
		/// The first add turns null (accept all) into a one-element set, so adding one side narrows
		/// the list to that side only.
		/// </summary>
		public void AddAcceptedSide(OrderSide side)
		{
			(_acceptedSides ?? (_acceptedSides = new HashSet<OrderSide>())).Add(side);
		}

		/// <summary>No side accepted: the list shows no order until a side is added.</summary>
		public void ClearValidOrderSides()
		{
			_acceptedSides = new HashSet<OrderSide>();
		}

		public void AcceptAllOrderSides()
		{
			// Going back to null makes the side check pass every order, unlike
			// ClearValidOrderSides, which passes none.
			_acceptedSides = null;
		}

		public void AddAcceptedStatus(VirtualOrderStatus status)
		{
			(_acceptedStatus ?? (_acceptedStatus = new HashSet<VirtualOrderStatus>())).Add(status);
		}

		public void SetValidStatus(IEnumerable<VirtualOrderStatus> statuses)
		{
			// An empty sequence leaves a non-null empty set, so no order passes the status check.
			_acceptedStatus = new HashSet<VirtualOrderStatus>(statuses);
		}

		public void AcceptAllStatus()
		{
			_acceptedStatus = null;
		}

		public void AddAcceptedStrategy(UiStrategy strategy)
		{
			(_acceptedStrategies ?? (_acceptedStrategies = new HashSet<UiStrategy>())).Add(strategy);
		}

		public void SetValidStrategies(IEnumerable<UiStrategy> strategies)
		{
			_acceptedStrategies = new HashSet<UiStrategy>(strategies);
		}

		public void AcceptAllStrategies()
		{
			_acceptedStrategies = null;
		}

		public void SetValidRobotIds(IEnumerable<string> robotIds)
		{
			_acceptedRobotIds = new HashSet<string>(robotIds);
		}

		public void AcceptAllRobotIds()
		{
			_acceptedRobotIds = null;
		}

		public void SetValidEnteringFirmNames(IEnumerable<string> names)
		{
			_acceptedEnteringFirmNames = new HashSet<string>(names);
		}

		public void AcceptAllEnteringFirmNames()
		{
			_acceptedEnteringFirmNames = null;
		}

		public bool Filter(IVirtualOrderItem item)
		{
			string rollupCode = null;
			// The name of the rejecting criterion is not needed here and is dropped.
			return Filter(item, ref rollupCode);
		}

		/// <summary>
		/// True when the order is shown; otherwise rollupCode names the criterion that hid it.
		/// </summary>
		public bool Filter(IVirtualOrderItem item, ref string rollupCode)
		{
			using (Safe.Lock(_syncRoot))
			{
				// Orders without an id can never be hidden.
				if (item.VirtualOrderIdValue.HasValue && HiddenIds.Contains(item.VirtualOrderIdValue.Value))
					return Reject(ref rollupCode, "Hidden");
				// Time of day is ignored. With both bounds set to today, an order dated 23:59
				// yesterday fails with "Date".
				if (item.DateValue.Date < MinDate.Date || item.DateValue.Date > MaxDate.Date)
					return Reject(ref rollupCode, "Date");
				// The order passes when it has at least one of the accepted symbols.
				if (AcceptedSymbols.Count > 0 && !AcceptedSymbols.Any(item.HasSymbol))
					return Reject(ref rollupCode, "Symbol");
				// The order passes when any of its symbols maps to an accepted underlying.
				if (!_underlyingSymbols.IsSetAll && !item.Symbols.Any(IsUnderlyingSymbolAccepted))
					return Reject(ref rollupCode, "UnderlyingSymbol");
				if (AcceptedTraderIds.Count > 0 && !AcceptedTraderIds.Contains(item.TraderId))
					return Reject(ref rollupCode, "TraderId");
				// One check covers both account sets, and a match in either one passes. When only
				// one set has entries, the empty set just adds no match.
				if ((AcceptedBvspAccounts.Count > 0 || AcceptedBmfAccounts.Count > 0)
					&& !AcceptedBvspAccounts.Any(account => item.HasAccountPart(account, Exchange.Bovespa))
					&& !AcceptedBmfAccounts.Any(account => item.HasAccountPart(account, Exchange.BMF)))
					return Reject(ref rollupCode, "Account");
				if (AcceptedUserTexts.Count > 0 && !AcceptedUserTexts.Contains(item.UserText))
					return Reject(ref rollupCode, "UserText");
				if (_acceptedSides != null && !item.HasOrderSides(_acceptedSides))
					return Reject(ref rollupCode, "Side");
				if (_acceptedStatus != null && !_acceptedStatus.Any(item.HasStatus))
					return Reject(ref rollupCode, "Status");
				if (_acceptedStrategies != null && !_acceptedStrategies.Contains(item.UiStrategy))
					return Reject(ref rollupCode, "Strategy");
				if (_acceptedRobotIds != null && !_acceptedRobotIds.Contains(item.RobotId))
					return Reject(ref rollupCode, "RobotId");
				if (_acceptedEnteringFirmNames != null && !_acceptedEnteringFirmNames.Contains(item.EnteringFirmName))
					return Reject(ref rollupCode, "EnteringFirm");
				// The flag chosen depends on the order's kind. With ShowShortLeg false and
				// ShowNonShortLeg true, only short-leg orders are hidden.
				if (item.ShortLeg ? !ShowShortLeg : !ShowNonShortLeg)
					return Reject(ref rollupCode, "ShortLeg");
				// A null or empty PushID counts as a non-push order.
				if (string.IsNullOrEmpty(item.PushID) ? !ShowNonPush : !ShowPush)
					return Reject(ref rollupCode, "Push");
				if (!string.IsNullOrEmpty(AutoFilter) && !MatchesAutoFilter(item))
					return Reject(ref rollupCode, "AutoFilter");
				return true;
			}
		}

		private static bool Reject(ref string rollupCode, string criterion)
		{
			rollupCode = criterion;
			return false;
		}

		private bool IsUnderlyingSymbolAccepted(string symbol)
		{
			// A symbol with no info is never accepted. A null underlying is looked up as "", so it
			// only matches when "" itself was set.
			StockInfo info = DataManager.GetInfo(symbol);
			return info != null
				&& (_underlyingSymbols.Contains(info.UnderlyingSymbol ?? "") || _underlyingSymbols.Contains(info.UnderlyingSymbolBMF ?? ""));
		}

		private bool MatchesAutoFilter(IVirtualOrderItem item)
		{
			// Null fields are skipped, and matching is a case-insensitive substring test, so "abc"
			// matches a Symbol of "XABC1".
			return new[] { item.Symbol, item.TraderId, item.ClientName, item.UserText, item.StrategyName, item.Status, item.VirtualOrderId }
				.Any(text => text != null && text.IndexOf(AutoFilter, StringComparison.OrdinalIgnoreCase) >= 0);
		}

		public override string ToString()
		{
			return string.Format("Dates: {0:d}-{1:d}; Symbols: {2}; Traders: {3}; Accounts: {4}/{5}; UserTexts: {6}; Sides: {7}; Status: {8}; Strategies: {9}; RobotIds: {10}; EnteringFirms: {11}; Hidden: {12}; AutoFilter: {13}",
				MinDate, MaxDate, Print(AcceptedSymbols), Print(AcceptedTraderIds), Print(AcceptedBvspAccounts), Print(AcceptedBmfAccounts),
				Print(AcceptedUserTexts), Print(_acceptedSides), Print(_acceptedStatus), Print(_acceptedStrategies), Print(_acceptedRobotIds),
				Print(_acceptedEnteringFirmNames), HiddenIds.Count, AutoFilter);
		}

		private static string Print<T>(IEnumerable<T> items)
		{
			// A null set prints "*" for accept all, while an empty set prints nothing.
			return items == null ? "*" : string.Join(",", items);
		}
	}
}
