/*
 * Holds the client's in-memory registry of securities, keyed by symbol, and applies feed traffic
 * to it: EF and binary symbol info, FIX security lists, instrument and group status, market-data
 * snapshots and incremental refreshes, binary book updates, news and trades. Handlers resolve a
 * security through GetUiSecurity or one of the GetUiSecurityOrCreate overloads, change its book or
 * fields, and republish it into the _uiSecurities data sync only when SecurityExists finds it
 * there. Sorted, per-type and per-exchange lists derived from the registry are built lazily and
 * dropped by DirtyAllOptimizedSecuritiesLists whenever membership changes. SecuritiesSyncRoot, the
 * _securitiesBySymbol dictionary itself, guards the registry; trades, news and trade parties use
 * their own locks. Init must run before any handler, because handlers use the subscription manager
 * and the registry context it sets.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using EFMsgs;
using IxnoZa.Structures;
using System.Xml;
using System.ComponentModel;

using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.ClientServer.EFFix;
using LorraLin.ClientServer.EFFix.Binary;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core.Md;
using MdSecurityType = LorraLin.ClientServer.Binary.MD.SecurityType;
using MdSecurityInfo = LorraLin.ClientServer.Binary.MD.SecurityInfo;
using Exchange = LorraLin.Fix.Exchange;
using PutOrCall = IxnoZa.Structures.PutOrCall;
using PriceType = LorraLin.Fix.PriceType;

namespace LorraLin.Interface.Core.Feeding
{
	internal static partial class FeedDataMngr
	{
		#region Constants
		/// <summary>
		/// Characters stripped from the front of a trade-party code, in any mix, so "0042" and "
		/// 42" both become "42"; a code made only of these characters trims to the empty string.
		/// </summary>
		private static char[] TRADE_PARTY_TRIM_CODE = new char[]{ '0', ' ' };
		
		/// <summary>
		/// Asset Group Id (LorraLin/EF specific)
		/// </summary>
		private const FieldTag GroupId = (FieldTag) 1151;
		#endregion
		#region Members
		/// <summary>
		/// Every security known by symbol, including UiRefSecurity placeholders and bare entries
		/// that were never published to _uiSecurities. The dictionary object is also the lock
		/// returned by SecuritiesSyncRoot, and its keys enumerate in the default string comparer's
		/// order.
		/// </summary>
		private static SortedDictionary<string, IUiSecurity> _securitiesBySymbol = new SortedDictionary<string, IUiSecurity>();
		/// <summary>
		/// Maps a fractional security's symbol to its UnderlyingSymbol; AddOrUpdateSecurity fills
		/// it and GetIntegralSymbol reads it.
		/// </summary>
		private static Dictionary<string, string> _fractionalUnderlyings = new Dictionary<string, string>();
		/// <summary>
		/// Cache for OptionUnderlyings; null means it must be rebuilt on the next read.
		/// </summary>
		private static List<IUiSecurity> _optionUnderlyings = null;
		/// <summary>
		/// Parties keyed by their trimmed code; every access locks this dictionary itself.
		/// </summary>
		private static Dictionary<string, TradeParty> _tradeParties = new Dictionary<string, TradeParty>();
		/// <summary>
		/// Clock driven by market data: OnSecurityTrade and OnMd move it forward whenever an entry
		/// or trade carries a later time, and never move it back.
		/// </summary>
		private static ManualTimeSource _mdTimeSource = new ManualTimeSource();
		/// <summary>
		/// Data sync keyed by security Id that consumers observe; membership here, not in
		/// _securitiesBySymbol, is what SecurityExists checks before any handler republishes a
		/// security.
		/// </summary>
		private static CompositeDataSync<int, IUiSecurity> _uiSecurities;
		/// <summary>
		/// Groups keyed by group id, shared by every security that names the same group, so one
		/// group status message can update all its members.
		/// </summary>
		private static Dictionary<string, UiSecurityGroup> _securityGroups = new Dictionary<string, UiSecurityGroup>();
		
		//Optimization stuff
		private static Dictionary<Exchange, object[]> _objSecuritiesList = new Dictionary<Exchange, object[]>();
		#endregion
		
		#region Events
		/// <summary>
		/// Raised after a security list or symbol info has been processed, and when a security is
		/// removed from _uiSecurities.
		/// </summary>
		public static event DelegVoid SecurityListUpdated;
		
		/// <summary>
		/// Raised only when AddOrUpdateSecurity or OnIndexComposition sees a symbol for the first
		/// time; SecurityAddedOrUpdated follows on every call.
		/// </summary>
		public static event Deleg<IUiSecurity> SecurityAdded;
		public static event Deleg<IUiSecurity> SecurityAddedOrUpdated;
		/// <summary>
		/// Second argument is the FIX news message, or null when the news came from the EF feed.
		/// </summary>
		public static event Action<IUiNews, INews> NewsReceived;
		#endregion
		#region Innards
		//Innards
		private static List<IUiSecurity> _allSecuritiesSorted = null;
		/// <summary>
		/// Official securities that are not flagged NoMarketData, built by the same
		/// UpdateSecurities pass as _allSecuritiesSorted.
		/// </summary>
		private static List<IUiSecurity> _allMdSecuritiesSorted = null;
		/// <summary>
		/// Indexed by (int)SymbolType + 1; UpdateSecurities logs and leaves out any security whose
		/// index would reach the array length.
		/// </summary>
		private static List<IUiSecurity>[] _allSecuritiesSortedByType = new List<IUiSecurity>[9];
		/// <summary>
		/// Symbols of _allSecuritiesSorted, in the same order, as an object array handed to callers
		/// as is until the caches are dirtied.
		/// </summary>
		private static object[] _allSymbolsObjArray = null;
		private static object[] _allUiSecuritiesObjArray = null;
		/// <summary>
		/// Live list of every key in _securitiesBySymbol, refilled by OnSecuritiesUpdated; callers
		/// get this same instance.
		/// </summary>
		private static BindingList<string> _allSecuritiesList = new BindingList<string>();
		private static ICollection<tuple<string, string>> _allSymbolsTupleCollection = null;
		//security status
		private static int _securityNotFoundOnSnapshotWarnings = 0;
		/// <summary>
		/// Count of sorted official securities taken by OnUpToDate, before later symbol traffic
		/// changes it.
		/// </summary>
		private static int _securityCountBeforeConnect = 0;
		//trades

		internal static CompositeDataSync<double, UiTrade> UiTrades => _allTradesSync;

		//news
		internal static CompositeDataSync<string, IUiNews> UiNews => _newsSync;

		/// <summary>
		/// Exposes _mdTimeSource, the clock advanced by market-data times.
		/// </summary>
		internal static ManualTimeSource MdTimeSource => _mdTimeSource;
		/// <summary>
		/// Counter behind AllocateNewSecurityId; incremented atomically, so the first Id handed out
		/// is 1.
		/// </summary>
		private static int _lastSecurityId = 0;

		/// <summary>
		/// Created by Init; OnMd, OnMdSnapshot, OnSecurityStatus and OnBinaryMdUpdate all read it,
		/// so they fail if a message arrives before Init.
		/// </summary>
		private static SubscriptionManager _subsManager;
		private static SubscriptionManagerOrRobotSv _subsManagerOrRobotSv;
		private static EFFixClient _efFixClient = null;
		/// <summary>
		/// Trades keyed by SortedId, the milliseconds since the start of the current day plus a
		/// tie-breaking offset that OnSecurityTrade computes.
		/// </summary>
		private static CompositeDataSync<double, UiTrade> _allTradesSync = new CompositeDataSync<double, UiTrade>(new KeyRetriever<double, UiTrade>(UiTrade.GetKey));
		/// <summary>
		/// Incremented under lock(_newsSync) for each accepted news item; GetNewsBySymbol sorts by
		/// it to give arrival order.
		/// </summary>
		private static int _newsSeqNum = 0;
		private static CompositeDataSync<string, IUiNews> _newsSync = new CompositeDataSync<string, IUiNews>(new KeyRetriever<string, IUiNews>(LorraLin.Interface.Core.Feeding.UiNews.GetKey));
		/// <summary>
		/// News per (symbol, exchange) pair, each inner dictionary keyed by UiNews.GetKey so a
		/// repeated key overwrites the earlier item.
		/// </summary>
		private static Dictionary<tuple<string, Exchange>, Dictionary<string, IUiNews>> _newsBySymbol = new Dictionary<tuple<string, Exchange>, Dictionary<string, IUiNews>>();
		private static Dictionary<tuple<string, string>, Dictionary<string, IUiNews>> _newsBySymbolDic = new Dictionary<tuple<string, string>, Dictionary<string, IUiNews>>();
		/// <summary>
		/// Triggers read from the user config by LoadState and written back by SaveState.
		/// </summary>
		private static List<IfThen> _ifThenTriggers = new List<IfThen>();
		private static Control _syncControl;
		/// <summary>
		/// Its Callback runs OnSecuritiesUpdated, which refills _allSecuritiesList.
		/// </summary>
		private static UiSignal _securitiesUpdatedSignal;
		/// <summary>
		/// Created lazily by UpdateDoubleCheckBooksInterval the first time a configured interval is
		/// found.
		/// </summary>
		private static BookDoubleCheck _bookDoubleCheck;
		/// <summary>
		/// Registry set by Init; OnSecurityTrade and CreateNewIndexUiSecurity read the ITimeSource
		/// from it.
		/// </summary>
		private static IRegistry _context;
		private static UiBrokerStatisticsSource _uiBrokerStatisticsSource;
		private static IUiSecurity _defaultUiSecurity;
		/// <summary>
		/// When set, OnMd applies book entries at their MDEntryPositionNo; an entry without a
		/// position still falls back to the search by id and price.
		/// </summary>
		private static bool _trustMdEntryPositionNo = true;
		#endregion

		/// <summary>
		/// Static field initializers, including _tradeParties and _exchangeCodeInts, run before
		/// this body, so the configured trade parties below can already be created. _uiSecurities
		/// is created and wired first, because removing an item must dirty the cached lists.
		/// </summary>
		static FeedDataMngr()
		{
			_uiSecurities = new CompositeDataSync<int, IUiSecurity>(new KeyRetriever<int, IUiSecurity>(UiSecurity.GetKey));
			_uiSecurities.ItemRemoved += OnSecurityRemoved;

			// Each configured pair is (code, name): the party is created or fetched by code and
			// given the name.
			List<tuple<string, string>> configuredTradeParties = Config.Application.TradeParties;
			if (configuredTradeParties != null)
			{
				configuredTradeParties.ForEach(p => GetOrCreateTradePartyByCode(p.First).Name = p.Second);
			}

			// Binding the signal to FrmMain.Instance means the main form must exist before this
			// class is first used.
			_securitiesUpdatedSignal = new UiSignal(FrmMain.Instance, "FeedDataMngr.EecuritiesUpdatedSignal");
			_securitiesUpdatedSignal.Callback += OnSecuritiesUpdated;

			DebugLock.SetLockName(_uiSecurities.SyncRoot, "FeedDataMngr.UiSecurities");
			DebugLock.SetLockName(_allTradesSync.SyncRoot, "FeedDataMngr.AllTradesSync");
			DebugLock.SetLockName(_newsSync.SyncRoot, "FeedDataMngr.NewsSync");
			DebugLock.SetLockName(SecuritiesSyncRoot, "FeedDataMngr.SecuritiesSyncRoot");

			// Wraps DataManager.DefaultSecurity once; DefaultUiSecurity returns this same instance
			// on every call.
			_defaultUiSecurity = new UiSecurity(DataManager.DefaultSecurity);
		}

		#region Public Properties
		/// <summary>
		/// Builds the caches on first use under the registry lock and returns the shared array; the
		/// same instance is returned until DirtyAllOptimizedSecuritiesLists nulls it.
		/// </summary>
		public static object[] GetAllSymbolsObjArray()
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if(_allSymbolsObjArray == null)
				{
					UpdateSecurities();
				}
				return _allSymbolsObjArray;
			}
		}
		
		/// <summary>
		/// Same lazy pattern as GetAllSymbolsObjArray, but for the (symbol, symbol) pairs built by
		/// UpdateSecuritiesTupleCollection.
		/// </summary>
		public static ICollection<tuple<string, string>> GetAllSymbolsTupleCollection()
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if (_allSymbolsTupleCollection == null)
				{
					UpdateSecuritiesTupleCollection();
				}
				return _allSymbolsTupleCollection;
			}
		}
		
		public static object[] GetAllUiSecuritiesAsObjArray()
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if(_allUiSecuritiesObjArray == null)
				{
					UpdateSecurities();
				}
				return _allUiSecuritiesObjArray;
			}
		}
		
		
		/// <summary>
		/// Rebuilds every sorted cache in one pass: it collects official securities from
		/// _uiSecurities, drops those whose SymbolType the user hides, splits off the market-data
		/// subset, sorts by symbol and buckets by type. The finished lists are assigned to the
		/// fields only at the end, so unlocked readers such as AllSecuritiesSorted see either the
		/// old list or the complete new one.
		/// </summary>
		private static void UpdateSecurities()
		{
			int mdCount = 0;
			List<IUiSecurity> newAllSecurities = new List<IUiSecurity>(SecurityCount);
			LorraLin.Common.Containers.ISet<SymbolType> hideSecurityTypesSet = null;
			// With no user config, or no hidden-type set in it, an empty set is used, so nothing
			// is filtered out.
			if (Config.User != null)
			{
				hideSecurityTypesSet = Config.User.HideSecurityTypesSet;;
			}
			if (hideSecurityTypesSet == null)
			{
				hideSecurityTypesSet = new DictionarySet<SymbolType>();
			}
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				// Securities that are not IsOfficial never reach any cached list.
				foreach (IUiSecurity sec in _uiSecurities.Data)
				{
					if (sec.IsOfficial)
					{
						// The SymbolType is computed only when some type is hidden, which skips a
						// DataManager lookup per security in the common case.
						if (hideSecurityTypesSet.Count != 0)
						{
							SymbolType symbolType = DataManager.GetSymbolType(sec.Security);
							if (hideSecurityTypesSet.Contains(symbolType))
							{
								continue;
							}
						}

						if (!sec.Security.NoMarketData)
						{
							// Used only as the initial capacity of the market-data list below.
							++mdCount;
						}
						newAllSecurities.Add(sec);
					}
				}
			}

			List<IUiSecurity> newAllMdSecurities = new List<IUiSecurity>(mdCount);
			foreach (IUiSecurity sec in newAllSecurities)
			{
				if (!sec.Security.NoMarketData)
				{
					newAllMdSecurities.Add(sec);
				}
			}

			// Existing per-type lists are cleared and refilled in place, so a list handed out
			// earlier by GetSecuritiesSortedByType changes under its holder;
			// DirtyAllOptimizedSecuritiesLists instead swaps in a new array, which detaches the
			// old lists.
			for(int i = 0; i < _allSecuritiesSortedByType.Length; ++i)
			{
				if (_allSecuritiesSortedByType[i] == null)
					_allSecuritiesSortedByType[i] = new List<IUiSecurity>();
				else
					_allSecuritiesSortedByType[i].Clear();
			}
			
			// Case-insensitive symbol order from CompareSecurities; the object arrays and per-type
			// lists below inherit it.
			newAllSecurities.Sort(CompareSecurities);
			object[] newAllObjSymbols = new object[newAllSecurities.Count];
			object[] newAllObjUiSecurities = new object[newAllSecurities.Count];
			
			for(int i = 0, end = newAllSecurities.Count; i < end; ++i)
			{
				IUiSecurity sec = newAllSecurities[i];
				newAllObjUiSecurities[i] = sec;
				newAllObjSymbols[i] = sec.Symbol;
				SymbolType type = DataManager.GetSymbolType(sec.Security);
				// A security whose SymbolType has the integer value 2 lands in slot 3.
				int typeInt = (int)type+1; //+1 because of the "all" represented as means
				if (typeInt < _allSecuritiesSortedByType.Length)
				{
					_allSecuritiesSortedByType[typeInt].Add(sec);
				}
				else
				{
					Log.Error("SymbolType too high '{0}'", sec);
				}
			}
			
			_allSecuritiesSorted = newAllSecurities;
			_allMdSecuritiesSorted = newAllMdSecurities;
			_allSymbolsObjArray = newAllObjSymbols;
			_allUiSecuritiesObjArray = newAllObjUiSecurities;
		}
		
		/// <summary>
		/// Builds the (symbol, symbol) pairs from _allSecuritiesSorted, rebuilding that list first
		/// when it is null.
		/// </summary>
		private static void UpdateSecuritiesTupleCollection()
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if (_allSecuritiesSorted == null)
				{
					UpdateSecurities(); //This one guarantees _allSecuritiesSorted != null
				}
				// If the list is still null after the rebuild, an ApplicationException is thrown
				// rather than a null collection being stored.
				if (_allSecuritiesSorted == null)
				{
					throw new System.ApplicationException("Error updating local security list");
				}
				
				List<tuple<string, string>> newAllSymbolsTupleCollection = new List<tuple<string, string>>(_allSecuritiesSorted.Count);
				foreach(IUiSecurity sec in _allSecuritiesSorted)
				{
					// Both halves of each pair are the symbol.
					newAllSymbolsTupleCollection.Add(tuple.Make(sec.Symbol, sec.Symbol));
				}
				_allSymbolsTupleCollection = newAllSymbolsTupleCollection;
			}
		}
		
		/// <summary>
		/// Returns the live list that OnSecuritiesUpdated clears and refills, not a snapshot.
		/// </summary>
		public static BindingList<string> GetAllSecuritiesAsList()
		{
			return _allSecuritiesList;
		}
		
		/// <summary>
		/// Lock-free fast path when the list exists; otherwise takes the registry lock and rebuilds
		/// when the object-array cache is null, which UpdateSecurities sets together with this list
		/// and DirtyAllOptimizedSecuritiesLists nulls together with it.
		/// </summary>
		internal static List<IUiSecurity> AllSecuritiesSorted
		{
			get {
				List<IUiSecurity> secs = _allSecuritiesSorted;
				if (secs != null)
				{
					return secs;
				}
				using (Safe.Lock(SecuritiesSyncRoot))
				{
					if(_allSymbolsObjArray == null)
					{
						UpdateSecurities(); //This one guarantees _allSecuritiesSorted != null
					}
					return _allSecuritiesSorted;
				}
			}
		}

		/// <summary>
		/// Same pattern as AllSecuritiesSorted, returning the non-NoMarketData subset.
		/// </summary>
		internal static List<IUiSecurity> AllMdSecuritiesSorted
		{
			get {
				List<IUiSecurity> secs = _allMdSecuritiesSorted;
				if (secs != null)
				{
					return secs;
				}
				using (Safe.Lock(SecuritiesSyncRoot))
				{
					if(_allSymbolsObjArray == null)
					{
						UpdateSecurities(); //This one guarantees _allSecuritiesSorted != null
					}
					return _allMdSecuritiesSorted;
				}
			}
		}

		/// <summary>
		/// Returns the shared list for the type, the full sorted list for SymbolType.All, or a new
		/// empty list when the type's slot is past the end of the array.
		/// </summary>
		internal static List<IUiSecurity> GetSecuritiesSortedByType(SymbolType type)
		{
			List<IUiSecurity> secs;
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if(_allSymbolsObjArray == null)
				{
					UpdateSecurities(); //This one guarantees _allSecuritiesSortedByType != null
				}
				if (type == SymbolType.All)
				{
					secs = _allSecuritiesSorted;
				}
				else
				{
					int typeInt = (int)type+1; //+1 because of the "all" represented as means
					if (_allSecuritiesSortedByType.Length <= typeInt)
					{
						secs = new List<IUiSecurity>();
					}
					else
					{
						secs = _allSecuritiesSortedByType[typeInt];
					}
				}
			}
			return secs;
		}
		
		/// <summary>
		/// Returns <strong>a read only copy</strong> (that wont get update while the user is iterating) of the symbol list!
		/// Be carefull when using it to optimize!
		/// </summary>
		/// <param name="exchange"></param>
		/// <returns></returns>
		public static object[] GetSecuritiesList(Exchange exchange)
		{
			// Builds the official symbols of one exchange on first request and caches the array
			// per exchange; DirtyAllOptimizedSecuritiesLists replaces the whole dictionary, so
			// every exchange is rebuilt after any membership change.
			lock(SecuritiesSyncRoot)
			{
				object[] list;
				
				if (!_objSecuritiesList.TryGetValue(exchange, out list))
				{
					List<object> newList = new List<object>();
					foreach (UiSecurity sec in UiSecurities.Data)
					{
						if (sec.IsOfficial && sec.Security.Exchange == exchange)
						{
							newList.Add(sec.Symbol);
						}
					}
					
					list = newList.ToArray();
					_objSecuritiesList.Add(exchange, list);
				}
				return list;
			}
		}
		
		public static IUiSecurity DefaultUiSecurity
		{
			get {
				return _defaultUiSecurity;
			}
		}
		
		public static CompositeDataSync<int, IUiSecurity> UiSecurities
		{
			get {
				return _uiSecurities;
			}

			set
			{
				_uiSecurities = value;
			}
		}
		
		public static SubscriptionManager SubscriptionManager
		{
			get {
				return _subsManager;
			}
		}
		
		internal static SubscriptionManagerOrRobotSv SubscriptionManagerOrRobotSv
		{
			get {
				return _subsManagerOrRobotSv;
			}
			set {
				_subsManagerOrRobotSv = value;
			}
		}
		
		/// <summary>
		/// The setter moves the five receiver handlers from the previous client to the new one, so
		/// each message fires one handler once, and points the subscription manager at the same
		/// client; _subsManager must already exist, which Init ensures by creating it first. The
		/// new value is dereferenced without a check, so it cannot be null.
		/// </summary>
		public static EFFixClient EFFixClient
		{
			get
			{
				return _efFixClient;
			}

			set
			{
				if (_efFixClient != null)
				{
					_efFixClient.Receiver.SymbolInfo -= OnSymbolInfo;
					_efFixClient.Receiver.SymbolStatus -= OnSymbolStatus;
					_efFixClient.Receiver.TopOffersUpdate -= OnTopOffersUpdate;
					_efFixClient.Receiver.ClosePriceUpdate -= OnClosePriceUpdate;
					_efFixClient.Receiver.IndexComposition -= OnIndexComposition;
				}
				
				_efFixClient = value;
				_subsManager.EFFixClient = value;


				_efFixClient.Receiver.SymbolInfo += OnSymbolInfo;
				_efFixClient.Receiver.SymbolStatus += OnSymbolStatus;
				_efFixClient.Receiver.TopOffersUpdate += OnTopOffersUpdate;
				_efFixClient.Receiver.ClosePriceUpdate += OnClosePriceUpdate;
				_efFixClient.Receiver.IndexComposition += OnIndexComposition;
			}
		}
		
		public static Control SyncControl
		{
			get {
				return _syncControl;
			}

			set
			{
				_syncControl = value;
			}
		}
		
		/// <summary>
		/// Highest symbol position seen, raised by AddOrUpdateSecurity and zeroed by
		/// ResetOnConnectToDifferentServer.
		/// </summary>
		public static long LastSymbolPosition
		{
			get {
				return _lastSymbolPosition;
			}

			set
			{
				_lastSymbolPosition = value;
			}
		}
		
		/// <summary>
		/// Highest close-price position seen, raised by OnClosePriceUpdate.
		/// </summary>
		public static long LastClosePxPosition
		{
			get {
				return _lastClosePxPosition;
			}

			set
			{
				_lastClosePxPosition = value;
			}
		}
		
		/// <summary>
		/// The registry dictionary itself, so lock(SecuritiesSyncRoot) and the Safe.Lock calls all
		/// contend on one object.
		/// </summary>
		public static object SecuritiesSyncRoot
		{
			get {
				return _securitiesBySymbol;
			}
		}
		
		public static int SecurityCount
		{
			get
			{
				lock(SecuritiesSyncRoot)
				{
					return _securitiesBySymbol.Count;
				}
			}
		}
		
		/// <summary>
		/// long.MinValue until a StockInfo with a total count arrives, and again after
		/// ResetOnConnectToAnyServer; Interlocked.Read keeps the 64-bit read atomic.
		/// </summary>
		public static long StockInfoTotalCountOnServer
		{
			get { return System.Threading.Interlocked.Read(ref _stockInfoTotalCountOnServer); }
		}
		
		public static List<IfThen> IfThenTriggers
		{
			get {
				return _ifThenTriggers;
			}

			set
			{
				_ifThenTriggers = value;
			}
		}

		/// <summary>
		/// Live value collection of _tradeParties; TradePartiesAsIntStringTuples locks the
		/// dictionary while enumerating it.
		/// </summary>
		public static ICollection<TradeParty> TradeParties
		{
			get {
				return _tradeParties.Values;
			}
		}
		
		public static int SecurityCountBeforeConnect
		{
			get {
				return _securityCountBeforeConnect;
			}
		}
		
		/// <summary>
		/// Double-checked lazy build: the first pass collects the UnderlyingSymbol of every option
		/// in AllSecuritiesSorted into a set, the second keeps each sorted security whose symbol is
		/// in that set. Ten options on "ABC" therefore add "ABC" once, and the result follows the
		/// sorted order; a null value from DirtyAllOptimizedSecuritiesLists triggers a rebuild.
		/// </summary>
		public static List<IUiSecurity> OptionUnderlyings
		{
			get
			{
				List<IUiSecurity> opUnds = _optionUnderlyings;
				if (opUnds != null)
				{
					return opUnds;
				}

				using(Safe.LockInternal(SecuritiesSyncRoot))
				{
					opUnds = _optionUnderlyings;
					if (opUnds != null)
					{
						return opUnds;
					}
				
					HashSet<string> hs = new HashSet<string>();
					opUnds = new List<IUiSecurity>();
					List<IUiSecurity> allSecs = AllSecuritiesSorted;
					
					foreach(IUiSecurity sec in allSecs)
					{
						if (sec.Security.IsOption)
						{
							string und = sec.UnderlyingSymbol;
							if (und != null)
							{
								hs.Add(und);
							}
						}
					}
					
					foreach(IUiSecurity sec in allSecs)
					{
						if (hs.Contains(sec.Symbol))
						{
							opUnds.Add(sec);
						}
					}
					
					_optionUnderlyings = opUnds;
				}
				
				return opUnds;
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Builds (ExchangeCodeInt, label) pairs under the trade-party lock, where the label is
		/// "Name (Code)" when a name is set and the bare code otherwise, then sorts the pairs
		/// case-insensitively by label outside the lock.
		/// </summary>
		public static IEnumerable<tuple<int, string>> TradePartiesAsIntStringTuples()
		{
			HashSet<int> existingNames = new HashSet<int>();
			List<tuple<int, string>> tuples;
			lock(_tradeParties)
			{
				tuples = new List<tuple<int, string>>(TradeParties.Count);
				foreach(TradeParty party in TradeParties)
				{
					if (!string.IsNullOrEmpty(party.Name))
					{
						tuples.Add(tuple.Make(party.ExchangeCodeInt, string.Format("{0} ({1})", party.Name, party.ExchangeCode)));
					}
					else
					{
						tuples.Add(tuple.Make(party.ExchangeCodeInt, party.ExchangeCode));
					}
				}
			}
			tuples.Sort((tuple<int, string> a, tuple<int, string> b) => string.Compare(a.Second, b.Second, true));

			return tuples;
		}
		
		/// <summary>
		/// Nulls every lazily built list so the next reader rebuilds it. Swapping in a new per-type
		/// array, instead of clearing, leaves lists already handed out unchanged;
		/// _allSecuritiesList is left alone because OnSecuritiesUpdated maintains it.
		/// </summary>
		public static void DirtyAllOptimizedSecuritiesLists()
		{
			_allSymbolsObjArray = null;
			_allSecuritiesSorted = null;
			_allMdSecuritiesSorted = null;
			_allUiSecuritiesObjArray = null;
			_allSymbolsTupleCollection = null;
			_optionUnderlyings = null;
			_objSecuritiesList = new Dictionary<Exchange, object[]>();
			_allSecuritiesSortedByType = new List<IUiSecurity>[9];
		}

		/// <summary>
		/// Records a trade in the global trade sync. A security not in _uiSecurities stops here and
		/// the trade is dropped. The key is the trade time in milliseconds since the start of the
		/// current day, bumped by 0.000001 while the slot holds a different trade, so two distinct
		/// trades at 10:00:00.000 get 36000000 and 36000000.000001, while the same security and
		/// TradeID replace the stored trade.
		/// </summary>
		public static void OnSecurityTrade(IUiSecurity sec, UiTrade trade, IMessage msg)
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if (!SecurityExists(sec, "Trade"))
					return;
				
				_uiSecurities.AddOrUpdate(sec);
			}
			
			// The market-data clock only moves forward: an older trade leaves it untouched.
			DateTime momentToSetCurrTime = _mdTimeSource.GetCurrentDateTime();
			if (trade.TransactTime > momentToSetCurrTime)
			{
				SetCurrentDateTime(trade.TransactTime);
			}

			// The day start comes from the registry's ITimeSource, which need not be
			// _mdTimeSource, and this needs _context from Init.
			ITimeSource timeSource = _context.Get<ITimeSource>();
			DateTime currTime = timeSource.GetCurrentDateTime();
			DateTime todayStart = currTime.Date;

			lock (UiTrades.SyncRoot)
			{
				TimeSpan span = trade.TransactTime.Subtract(todayStart);
				double time = span.TotalMilliseconds;
				
				//procurar trade com mesmo SorteId (tempo + segId) para o mesmo Trade.Security
				//se não houver, inserir diretamente
				
				UiTrade existingTrade = UiTrades.Get(time);
				// A slot is reused only when it holds the same security Id and TradeID; a slot
				// holding a trade without a security, or any other trade, moves the key on.
				while (existingTrade != null && 
				       (existingTrade.Security == null || existingTrade.Security.Id != trade.Security.Id || existingTrade.TradeID != trade.TradeID))
				{
					//lets just add a microsec each time
					time += 0.000001;
					existingTrade = UiTrades.Get(time);
				}
				
				trade.SortedId = time;
				UiTrades.AddOrUpdate(trade);
			}
		}
		
		/// <summary>
		/// Overload used by security Trade events, which carry no message.
		/// </summary>
		public static void OnSecurityTrade(IUiSecurity sec, UiTrade trade)
		{
			OnSecurityTrade(sec, trade, null);
		}
		
		/// <summary>
		/// Forwards one price level change to every composite book attached to the security; with
		/// none attached it does nothing.
		/// </summary>
		private static void UpdateCompositeBook(UiSecurity sec, MDEntryType type, double px, DateTime time, int estimatedPos, bool checkCompositeBook)
		{
			foreach(ICompositeBook book in sec.CompositeBooks)
			{
				book.UpdateCompositeBook(sec, type, px, time, estimatedPos);
			}
		}
		
		/// <summary>
		/// Republishes the security so observers of _uiSecurities see the book change; the offers
		/// list itself is not read.
		/// </summary>
		public static void OnSecurityBidsOrAsksUpdated(IUiSecurity sender, BindingList<UiOffer> offers)
		{
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if (!SecurityExists(sender, "Bid as updated"))
					return;
				
				_uiSecurities.AddOrUpdate(sender);
			}
		}
		
		/// <summary>
		/// Entry point for EF and cached symbol info: the StockInfo gets fresh user data and is
		/// registered with DataManager, whose third argument is false only when the sender is a
		/// DatCache. Futures stop after that, without a UI security. Otherwise the security is
		/// created or updated, marked official and passed to AddOrUpdateSecurity, and
		/// SecurityListUpdated is raised.
		/// </summary>
		public static void OnSymbolInfo(object sender, StockInfo info)
		{
			info.UserData = new StockInfoUserData();
			DatCache datCache = sender as DatCache;
			bool isFromCache = datCache != null;
			DataManager.AddSecurity(info, true, !isFromCache);
			// long.MinValue means the message carries no total count, and the stored count is left
			// unchanged.
			if (info.TotalCount != long.MinValue)
			{
				System.Threading.Interlocked.Exchange(ref _stockInfoTotalCountOnServer, info.TotalCount);
			}
			
			if (info.MarketSegment == MarketSegmentEF.FUTURES)
			{
				// LorraLin has no futures sec type, needs more classification
				return;
			}
			
			// Taken before the create call, after which the lookup would always succeed; a symbol
			// known only as a ref placeholder counts as existing, so SecurityAdded is not raised
			// for it.
			bool added = GetUiSecurity(info.Symbol) == null;
			IUiSecurity sec = GetUiSecurityOrCreateNonRef(info, true);
			sec.IsOfficial = true;
			AddOrUpdateSecurity(sec, added);
			
			if (SecurityListUpdated != null)
				SecurityListUpdated();
		}
		
		public static void OnSymbolInfo(object sender, EFMsgs.EFSymbolInfoMsg msg)
		{
			OnSymbolInfo(sender, msg.StockInfo);
		}

		/// <summary>
		/// Stores the composition, then publishes the index security if DataManager knows a
		/// StockInfo for its code. The security is added and the caches dirtied only the first
		/// time, which is also the only time SecurityAdded fires; SecurityAddedOrUpdated fires on
		/// every message.
		/// </summary>
		public static void OnIndexComposition(object sender, EFMsgs.EFIndexCompositionMsg msg)
		{
			IndexComposition composition = msg.IndexComposition;
			DataManager.AddIndexComposition(composition);
			StockInfo si = DataManager.GetInfo(msg.IndexComposition.IndexCode);
			if (si == null)
				return;
			
			// updateInfo is false, so an existing security keeps its StockInfo.
			IUiSecurity indexUiSec = GetUiSecurityOrCreateNonRef(si, false);
			indexUiSec.IsOfficial = true;
			bool added = false;
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				if (!SecurityExists(indexUiSec, "IndexComposition"))
				{
					added = true;
					_uiSecurities.AddOrUpdate(indexUiSec);
					DirtyAllOptimizedSecuritiesLists();
				}
			}
			
			if (added && SecurityAdded != null)
				SecurityAdded(indexUiSec);

			if (SecurityAddedOrUpdated != null)
				SecurityAddedOrUpdated(indexUiSec);
		}
		
		/// <summary>
		/// Copies opening and update times from each status into the matching security and
		/// republishes it. Symbols that are unknown, or whose registry entry is not a UiSecurity
		/// such as a placeholder or an index, are gathered into one warning logged after the lock
		/// is released.
		/// </summary>
		public static void OnSymbolStatus(object sender, EFSymbolStatusMsg msg)
		{
			StringBuilder sb = new StringBuilder();
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				foreach(KeyValuePair<string, SymbolStatusInfo> pair in msg.Statuses)
				{
					if (!(GetUiSecurity(pair.Key) is UiSecurity sec))
					{
						if (sb.Length != 0) sb.Append(", ");
						sb.Append(pair.Key);
						continue;
					}
					
					SymbolStatusInfo statusInfo = pair.Value;
					UiSecurityStatus status = (UiSecurityStatus)sec.Status;
					
					sec.OpeningTime = statusInfo.OpeningTime;
					sec.UpdateDateTime = statusInfo.UpdateDateTime;
					
					if(SecurityExists(sec, "SymbolStatus"))
						_uiSecurities.AddOrUpdate(sec);
				}
			}

			if (sb.Length != 0)
					Log.Warning("Symbol status received for unknown symbols ({0})", sb.ToString());
		}

		public static void OnTopOffersUpdate(object sender, EFTopOffersUpdateMsg msg)
		{
		}

		/// <summary>
		/// Takes the registry lock and the subscription lock, in the same order as
		/// OnSecurityStatus, and records the highest close-price position. The price is applied
		/// only when a ClosePrice subscription was never requested, so subscribed ClosePrice
		/// entries handled in OnMd prevail.
		/// </summary>
		public static void OnClosePriceUpdate(object sender, EFPriceUpdateMsg msg)
		{
			using (Safe.LockMulti(new object[] { SecuritiesSyncRoot, SubscriptionManager.SyncRoot }))
			{
				UiSecurity sec = GetUiSecurity(msg.StockSymbol) as UiSecurity;
				if (sec == null)
					return;
				
				if (msg.Position > _lastClosePxPosition)
					_lastClosePxPosition = msg.Position;
				
				SubscriptionStatus status = SubscriptionManager.GetSubscriptionStatus(sec.Security, MDEntryType.ClosePrice); 
				if (status == SubscriptionStatus.NeverRequested)
				{
					sec.YesterdayClosePrice = (double) msg.Price;
				}
				if(SecurityExists(sec, "ClosePriceUpdate"))
					_uiSecurities.AddOrUpdate(sec);
			}
		}
		
		/// <summary>
		/// Source of TradeIDs for index-price entries that arrive without one, incremented
		/// atomically in OnMd.
		/// </summary>
		private static long _lastTradeId = 0;
		private static long _lastSymbolPosition = 0;
		private static long _lastClosePxPosition = 0;
		private static long _stockInfoTotalCountOnServer = long.MinValue;
		private static int _lastSecId = 0;

		/// <summary>
		/// Snapshots the official security count once the feed reports being up to date; reading
		/// AllSecuritiesSorted may rebuild the caches.
		/// </summary>
		public static void OnUpToDate()
		{
			List<IUiSecurity> allSecuritiesSorted = AllSecuritiesSorted;
			_securityCountBeforeConnect = allSecuritiesSorted.Count;
		}

		/// <summary>
		/// Rebuilds a composite book from the security's current book: each side is cleared and
		/// every offer price replayed with position -1, holding the same list lock that OnMd takes
		/// while editing that side.
		/// </summary>
		internal static void UpdateCompositeBook(IUiSecurity security, CompositeBook compBook)
		{
			BindingList<UiOffer> listBids = security.BuyOffers;
			BindingList<UiOffer> listOffers = security.SellOffers;
			
			lock(listBids)
			{
				compBook.ClearBids();
				for (int i = listBids.Count, j = 0; j < i; ++j)
				{
					UiOffer offer = listBids[j];
					compBook.UpdateCompositeBook(security, MDEntryType.Bid, offer.Price, offer.CreateTime, -1);
				}
			}
			
			lock(listOffers)
			{
				compBook.ClearOffers();
				for (int i = listOffers.Count, j = 0; j < i; ++j)
				{
					UiOffer offer = listOffers[j];
					compBook.UpdateCompositeBook(security, MDEntryType.OfferAsk, offer.Price, offer.CreateTime, -1);
				}
			}
		}
        #region News
        /// <summary>
        /// FIX news adapter: wraps the message and passes it on, so NewsReceived gets the message
        /// too.
        /// </summary>
        public static void OnNews(object sender, MessageEventArgs<INews> e)
		{
			OnNews(new UiNews(e.Message), e.Message);
		}
		
		/// <summary>
		/// EF news adapter; NewsReceived gets null as its message argument.
		/// </summary>
		public static void OnNews(object sender, EFMsgs.EFMsg msg)
		{
			OnNews(new UiNews((EFMsgs.EFNewsMsg) msg), null);
		}

		/// <summary>
		/// Keeps the news (once: the same original time and text again is dropped), by symbol as
		/// GetNewsBySymbol reads it, and raises NewsReceived with the FIX message it came in (null for EF).
		/// </summary>
		private static void OnNews(UiNews news, INews msg)
		{
			// The duplicate test scans every stored item, so the cost grows with the stored news.
			// Accepted items get the next SeqNum and are filed under (symbol, exchange) using the
			// exchange known at arrival, or Exchange.None when the news has no symbol;
			// GetNewsBySymbol must be asked with that same pair.
			lock(_newsSync)
			{
				foreach(UiNews existingNews in _newsSync.Data)
				{
					if (      (news.OrigTime == existingNews.OrigTime)
					       && (news.Text == existingNews.Text))
					{
						return;
					}
				}
				
				news.SeqNum = ++_newsSeqNum;
				_newsSync.AddOrUpdate(news);
				
				string key = LorraLin.Interface.Core.Feeding.UiNews.GetKey(news);
				Dictionary<string, IUiNews> newsDic = _newsBySymbol.GetOrCreate(tuple.Make(news.Symbol, news.Symbol != null ? GetExchangeBySymbol(news.Symbol) : Exchange.None));
				newsDic[key] = news;
			}
			// Raised outside the lock, and only for news that was not dropped as a duplicate.
			NewsReceived?.Invoke(news, msg);
		}
        #endregion

        /// <summary>
        /// Publishes every security of a FIX security list as official; securities that cannot be
        /// built are skipped without stopping the rest, and SecurityListUpdated is raised once at
        /// the end.
        /// </summary>
        public static void OnSecurityList(object sender, MessageEventArgs<ISecurityList> e)
		{
			foreach (LorraLin.Fix.ISecurity sec in e.Message.Securities)
			{
				// The incoming message is changed in place: a common stock, preferred stock or
				// cash security with exactly one underlying instrument is relabelled "FRACTIONAL"
				// before it is stored.
				if ((sec.SecurityType == "CS" || sec.SecurityType == "PS" || sec.SecurityType == "CASH") &&
				    (sec.UnderlyingInstruments.Count == 1))
				{
					sec.SecurityType = "FRACTIONAL";
				}
				bool added = GetUiSecurity(sec) == null;
				IUiSecurity uiSec = GetUiSecurityOrCreateNonRef(sec);
				// A null result, such as an index with no known composition, is skipped and the
				// remaining securities are still processed.
				if(uiSec == null)
				{
					continue;
				}
				uiSec.IsOfficial = true;
				AddOrUpdateSecurity(uiSec, added);
			}
			
			if(SecurityListUpdated != null)
				SecurityListUpdated();
		}

		private static int GetNextSecId()
		{
			return System.Threading.Interlocked.Increment(ref _lastSecId);
		}
				
		/// <summary>
		/// Handles two kinds of status message. Without a group id it updates one instrument,
		/// republishes it and, after the locks are released, marks its InstrumentState subscription
		/// accepted. With a group id and no symbol it updates the shared group and every member. A
		/// message with both or neither is logged and dropped.
		/// </summary>
		public static void OnSecurityStatus(object sender, MessageEventArgs<ISecurityStatus> e)
		{
			ISecurityStatus secStatus = e.Message;
			string groupId = e.Message.FieldSet.GetString(GroupId);
			if (groupId == null)
			{
				if (secStatus.Symbol == null)
				{
					Log.Error("SecurityStatus (f) message has no Symbol (55) and no Group Id (1151): " + e.Message?.ToString());
					return;
				}
				
				ISubscriptionTarget target = null;
				// Lock order is the registry first, then the subscription manager, matching
				// OnClosePriceUpdate.
				using (Safe.LockMulti(new object[] { SecuritiesSyncRoot, SubscriptionManager.SyncRoot }))
				{
					UiSecurity sec = GetUiSecurity(secStatus) as UiSecurity;
					ISecurity secOrDefaultSec = null;
					if (sec != null)
					{
						secOrDefaultSec = sec.Security;
						sec.UpdateSecurityStatus(e.Message);
					}
					else
					{
						Log.Warning("Unknown security: " + e.Message?.ToString());
						//lets try to get the ISecurity instance by symbol only
						secOrDefaultSec = GetSecurityBySymbol(secStatus.Symbol);
					}
					// The target is found even for a security missing from the registry, as long
					// as a security is found by symbol, so the subscription is still accepted.
					if (secOrDefaultSec != null)
					{
						target = _subsManager.GetTarget(secOrDefaultSec, MDEntryType.InstrumentState);
					}
					
					if (sec != null)
					{
						CheckNewSecStatus(sec);
						if(SecurityExists(sec, "SecurityStatus"))
							_uiSecurities.AddOrUpdate(sec);
					}
				}

				// Accepted outside the locks, after the security status has been applied.
				if (target != null)
				{
					_subsManager.SetSubscriptionTargetAccepted(target);
				}
			}
			else
			{
				if (secStatus.Symbol != null)
				{
					Log.Error("SecurityStatus (f) message for group status received WITH Symbol (55) and Group Id (1151): " + e.Message?.ToString());
					return;
				}
				
				// The group may be created here before any security refers to it.
				UiSecurityGroup group = _securityGroups.GetOrCreate(groupId);
				group.GroupId = groupId;
				// Optimization - security update only if the state has changed.
				if (group.Status == secStatus.SecurityTradingStatus)
					return;
				
				// DateTime.MinValue means absent; the stored group times are overwritten only when
				// the message carries a value.
				DateTime tradSesOpenTime = secStatus.FieldSet.GetDateTime((FieldTag)342); //TradSesOpenTime
				if (tradSesOpenTime != DateTime.MinValue)
					group.TradSesOpenTime = tradSesOpenTime;
				
				DateTime transactTime = secStatus.TransactTime;
				if (transactTime != DateTime.MinValue)
					group.TransactTime = transactTime;

				SecurityTradingStatus previousStatus = group.Status;
				SecurityTradingStatus newStatus = secStatus.SecurityTradingStatus;
				// In log analysis mode an UNKNOWN trading status is replaced by the integer read
				// from the tag noted below, narrowed to a byte, when the message carries it.
				if (Config.Application.LogAnalysisMode && newStatus == SecurityTradingStatus.UNKNOWN)
				{
					//special handling of the secstatus received on log analysis mode for preopen/close data
					int actualStatus = secStatus.FieldSet.GetIntOrMinValue((FieldTag)625); //TradingSessionSubID
					if (actualStatus != int.MinValue)
						newStatus = (SecurityTradingStatus)(byte) actualStatus;
				}
				
				// The group status is set before the loop so CheckNewSecStatus, through
				// IsSecurityAndGroupTrading, sees the new value for each member.
				group.Status = newStatus;
				using (Safe.LockInternal(SecuritiesSyncRoot))
				{
					// Members are matched by group object reference, across every registry entry
					// including placeholders.
					foreach(IUiSecurity sec in _securitiesBySymbol.Values)
					{
						if (sec.SecurityGroup == group)
						{
							CheckNewSecStatus(sec);
							if(!SecurityExists(sec, "SecurityStatus"))
								return;
							_uiSecurities.AddOrUpdate(sec);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The subscription manager handles the snapshot first and returns the status the
		/// subscription had before it. For a known UiSecurity this loop does not apply entries; it
		/// only clears the book side at each change of entry type, and only when the subscription
		/// was not already accepted, so a fresh snapshot replaces old data. All entries are then
		/// passed to OnMd, which applies them.
		/// </summary>
		public static void OnMdSnapshot(object sender, MessageEventArgs<IMarketDataSnapshot> e)
		{
			SubscriptionStatus prevStatus = _subsManager.OnMarketDataSnapshot(sender, e);
			
			IUiSecurity instrSec = GetUiSecurity(e.Message);
			if (instrSec is UiSecurity sec)
			{
				List<int> removeEntries = new List<int>();
				
				MDEntryType lastEntryType = (MDEntryType)0xFF;
				BindingList<UiOffer> lastOffers = null;
				
				for (int entryIndex = 0; entryIndex < e.Message.MarketDataEntries.Count; ++entryIndex)
				{
					IMarketDataEntry entry = e.Message.MarketDataEntries[entryIndex];

					// A null entry is logged with the message's update action and skipped; the
					// remaining entries still go through.
					if(entry == null)
					{
						string updateAction = e.Message.FieldSet.GetString((FieldTag)279); //279: MDUpdateAction 
						Log.Warning("Null MDEntry #{0} on received message #{1} - MDUpdateAction is '{2}': {3}", entryIndex, e.Message.MsgSeqNum, updateAction, e.Message);
						continue;
					}

					// Clearing happens at type transitions: a snapshot of three bids then two
					// offers clears the bids at the first bid and the offers at the first offer.
					// Because entries are applied only later in OnMd, interleaved types just clear
					// a side twice.
					if(entry.MDEntryType != lastEntryType)
					{
						switch(entry.MDEntryType)
						{
							case MDEntryType.Bid:
								lastOffers = sec.BuyOffers;
								break;
							case MDEntryType.OfferAsk:
								lastOffers = sec.SellOffers;
								break;
							case MDEntryType.InstrumentState:
								Log.Warning("InstrumenState MdEntry received.");
								break;
						}

						// An accepted subscription means this snapshot refreshes a live stream, so
						// existing offers are kept.
						if (prevStatus != SubscriptionStatus.Accepted)
						{
							if (lastOffers != null)
							{
								Log.Info("MD - Snapshot for {5} '{0}' with {1} {2} emtries, clearing existing {3} entries (prevStatus={4}).",
								         e.Message.MDReqID, e.Message.MarketDataEntries.Count.ToString("N0"), entry.MDEntryType, lastOffers.Count.ToString("N0"), prevStatus, sec.Symbol);
								lastOffers.Clear();
							}
							else
							{
								Log.Info("MD - Snapshot for {4} '{0}' received with {1} {2} entries, no existing offers to clear (prevStatus={3}).",
								         e.Message.MDReqID, e.Message.MarketDataEntries.Count.ToString("N0"), entry.MDEntryType, prevStatus, sec.Symbol);
							}

							// Composite books are cleared for the same side, so they are rebuilt
							// from the entries OnMd applies next.
							foreach(ICompositeBook compBook in sec.CompositeBooks)
							{
								switch(entry.MDEntryType)
								{
									case MDEntryType.Bid:
										compBook.ClearBids();
										break;
									case MDEntryType.OfferAsk:
										compBook.ClearOffers();
										break;
								}
							}
						}
						else
						{
							Log.Info("MD - Snapshot '{0}' received ({1}), not clearing previous data, subscription was still active.", e.Message.MDReqID, entry.MDEntryType);
						}

						lastEntryType = entry.MDEntryType;
					}
				}
				for(int i = removeEntries.Count-1; i >= 0; --i)
				{
					e.Message.MarketDataEntries.RemoveAt(removeEntries[i]);
				}
				
				// A snapshot with no entries is not passed to OnMd.
				if(e.Message.MarketDataEntries.Count == 0)
				{
					return;
				}
			}
			else if (instrSec != null)
			{
				// The registry holds a placeholder or other non-UiSecurity for the symbol; the
				// message still goes to OnMd, which resolves it again.
				Log.Warning("Unknown security, ref security exists: " + e.Message?.ToString());
			}
			else
			{
				Log.Warning("Unknown security: " + e.Message?.ToString());
			}
			
			OnMd(e.Message, new List<IMarketDataEntry>(e.Message.MarketDataEntries.Cast<IMarketDataEntry>()), e.Message);
		}
		
		/// <summary>
		/// Applies an incremental refresh. When all entries share the first entry's symbol and
		/// exchange string, they go to OnMd in one call; otherwise they are grouped per (symbol,
		/// exchange), keeping message order within a group, and each group is applied separately.
		/// Entries A, B, A give A = [0, 2] and B = [1].
		/// </summary>
		public static void OnMdIncRefresh(object sender, MessageEventArgs<IMarketDataIncrementalRefresh> e)
		{
			var message = e.Message;
			if (message.MarketDataEntries.Count == 0)
				return;
			
			bool diffSymbols = false;
			int count = message.MarketDataEntries.Count;
			for (int i = 1; i < count; ++i)
			{
				if (!IsInstrumentSimilar(message.MarketDataEntries[i], message.MarketDataEntries[0]))
				{
					diffSymbols = true;
				}
			}
			
			if (diffSymbols)
			{
				Dictionary<tuple<string, string>, List<IMarketDataEntry>> dic = new Dictionary<tuple<string, string>, List<IMarketDataEntry>>(count);
				for (int i = 0; i < count; ++i)
				{
					List<IMarketDataEntry> entryList = dic.GetOrCreate(tuple.Make(message.MarketDataEntries[i].Symbol, message.MarketDataEntries[i].SecurityExchangeString));
					entryList.Add(message.MarketDataEntries[i]);
				}

				foreach (List<IMarketDataEntry> smallerList in dic.Values)
				{
					// The group's first entry serves as the instrument for the lookup, which picks
					// the OnMd(IInstrument, ...) overload.
					OnMd((IMarketDataIncrementalEntry)smallerList[0], smallerList, e.Message);
				}
			}
			else
			{
				IInstrument sec = message.MarketDataEntries[0];
				// A null symbol would throw in GetUiSecurity, so this case is logged and the
				// message dropped.
				if (sec.Symbol == null)
				{
					Log.Error("Symbol not informed in first entry of MdIncRefresh. MDReqID={0}", message.MDReqID);
				}
				else
				{
					OnMd(sec, new List<IMarketDataEntry>(message.MarketDataEntries.Cast<IMarketDataEntry>()), e.Message);
				}
			}
		}

		/// <summary>
		/// Applies market-data entries to one security in order. Entries that are not book entries
		/// update single fields and republish the security when it is in _uiSecurities. Bid and
		/// offer entries edit the book under its list lock, either at their MDEntryPositionNo or by
		/// searching by id and price. Update events are raised once at the end, not per entry.
		/// </summary>
		public static void OnMd(UiSecurity sec, IList<IMarketDataEntry> entries, IMessage msg)
		{
			int modifiedIndex = -1;
			UiOffer lastModifiedOffer = null;
			HistoryBook book = sec.HistoryBook;
			Stopwatch timer = Stopwatch.StartNew();
			bool bidsUpdated = false;
			bool asksUpdated = false;
			bool updatedTradesBook = false;
			int entriesCount = 0;
			foreach (IMarketDataEntry entry in entries)
			{
				IMarketDataIncrementalEntry incEntry = entry as IMarketDataIncrementalEntry;
				// Snapshot entries have no update action and are applied as New.
				MDUpdateAction updateAction = incEntry?.UpdateAction ?? MDUpdateAction.New;
				MDEntryType entryType = entry.MDEntryType;
				++entriesCount;
				
				ISubscriptionTarget target = SubscriptionManager.GetTarget(sec.Security, entryType);
				if (target != null)
				{
					SubscriptionStatus status = target.Status;
					// A cancelled subscription ends the whole call: the remaining entries and the
					// final update events are skipped.
					if (status == SubscriptionStatus.Cancelled)
					{
						//this can happen on very heavy mds where a cancel was made but we receive a message
						//of a new point of time beause the multicast is faster than the read from the connection
						//with the server.
						return;
					}
				}

				bool isBid;
				BindingList<UiOffer> offers;
				switch(entryType)
				{
					case MDEntryType.Bid:
						isBid = true;
						bidsUpdated = true;
						offers = sec.BuyOffers;
						DateTime prevBidAskTime = entry.MDEntryDateTime;
						// The last bid/ask update time only moves forward.
						if (prevBidAskTime > sec.LastBidAskUpdateDateTime)
							sec.LastBidAskUpdateDateTime = prevBidAskTime;
						break;
						
					case MDEntryType.OfferAsk:
						isBid = false;
						asksUpdated = true;
						offers = sec.SellOffers;
						DateTime prevBidAskTime2 = entry.MDEntryDateTime;
						if (prevBidAskTime2 > sec.LastBidAskUpdateDateTime)
							sec.LastBidAskUpdateDateTime = prevBidAskTime2;
						break;
						
					case MDEntryType.Trade:
						// The trade goes to the global trade sync first, then to the security's
						// own trades.
						UiTrade uiTrade = ConvertTrade(sec.Security, msg, entry);
						uiTrade.ReceiveTime = DateTime.Now;
						OnSecurityTrade(sec, uiTrade, msg);
						sec.AddTrade(uiTrade);
						continue;

					case MDEntryType.ClosePrice:
						sec.YesterdayClosePrice = entry.MDEntryPx;
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if (SecurityExists(sec, "MD Refresh"))
								_uiSecurities.AddOrUpdate(sec);
						}

						sec.InvokeYesterdayClosePriceUpdated(entry.MDEntryPx);
						continue;

					case MDEntryType.SettlementPrice:
						OpenCloseSettlFlag openingFlag = entry.OpenCloseSettlFlag;
						// Missing fields come back as PriceType.Unknown and int.MinValue.
						PriceType priceType = entry.FieldSet.GetIntEnum<PriceType>((FieldTag)423, PriceType.Unknown); //PriceType
						int secondaryPriceLimitType = entry.FieldSet.GetIntOrMinValue((FieldTag)731);
						sec.AddSettlementPx(entry.MDEntryPx, openingFlag, priceType, secondaryPriceLimitType);
						
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if (SecurityExists(sec, "MD Refresh"))
								_uiSecurities.AddOrUpdate(sec);
						}
						continue;
						
					case MDEntryType.IndexPrice:
						// Index prices are kept only for index securities. An index price without
						// a TradeID gets a counter value, so two prices at the same instant are
						// not taken by OnSecurityTrade for one trade.
						if (sec.Security.SecurityType != SecurityType.Index)
							continue;
						
						UiTrade uiIndexPrice = ConvertTrade(sec.Security, msg, entry);
						if (uiIndexPrice.TradeID == null)
						{
							uiIndexPrice.TradeID = System.Threading.Interlocked.Increment(ref _lastTradeId).ToString(CultureInfo.InvariantCulture);
						}

						sec.AddTrade(uiIndexPrice);
						OnSecurityTrade(sec, uiIndexPrice, msg);
						continue;
						
					case MDEntryType.PriceBandMarker:
						// The band fields are read from the entry's tags; absent values stay Unset
						// or double.MinValue.
						UiSecurity.PriceBand priceBand = new UiSecurity.PriceBand();
						priceBand.PxBandType = entry.FieldSet.GetIntEnum<PriceBandType>((FieldTag)6939, PriceBandType.Unset);
						priceBand.PxLimType = entry.FieldSet.GetIntEnum<PriceLimitType>((FieldTag)1306, PriceLimitType.Unset);
						priceBand.Low = entry.FieldSet.GetDoubleOrMinValue((FieldTag)1148);
						priceBand.High = entry.FieldSet.GetDoubleOrMinValue((FieldTag)1149);
						sec.AddPriceBand(priceBand);
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if (SecurityExists(sec, "MD Refresh"))
								_uiSecurities.AddOrUpdate(sec);
						}
						continue;
						
					case MDEntryType.OpeningPrice:
						// Snapshot entries have no update action, so they compare as not Delete
						// and set the values; a Delete resets both to double.MinValue.
						bool newOpening = incEntry?.UpdateAction != MDUpdateAction.Delete;
						if (newOpening)
						{
							sec.OpeningPx = entry.MDEntryPx;
							sec.OpeningQty = entry.MDEntrySize;
						}
						else
						{
							sec.OpeningPx = double.MinValue;
							sec.OpeningQty = double.MinValue;
						}
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if(SecurityExists(sec, "MD Refresh"))
								_uiSecurities.AddOrUpdate(sec);
						}

						sec.InvokeOpeningPxOrQtyOrImbalanceUpdated();
						continue;

					case MDEntryType.ImbalancePrice:
						// A deleted entry, or one without a size, resets the imbalance to NaN.
						bool newImbalance = incEntry?.UpdateAction != MDUpdateAction.Delete;
						if (newImbalance && entry.MDEntrySize != double.MinValue)
						{
							sec.Imbalance = entry.MDEntrySize;
						}
						else
						{
							sec.Imbalance = double.NaN;
						}
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if(SecurityExists(sec, "MD Refresh"))
								_uiSecurities.AddOrUpdate(sec);
						}

						sec.InvokeOpeningPxOrQtyOrImbalanceUpdated();
						continue;
							
					case MDEntryType.TradeVolume:
						// Each of the three values is written only when present, double.MinValue
						// meaning absent; this case does not republish the security.
						if (entry.MDEntrySize != double.MinValue)
							sec.NumTrades = entry.MDEntrySize;
						if (entry.MDEntryPx != double.MinValue)
							sec.VolumeCashQty = entry.MDEntryPx;
						double dataVolume = entry.FieldSet.GetDoubleOrMinValue((FieldTag)1020);
						if (dataVolume == double.MinValue)
							continue;
						sec.TradedQty = dataVolume;
						continue;

					case MDEntryType.SessionHighTrade:
						sec.UpdateSessionHighPx(entry.MDEntryPx);
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if(SecurityExists(sec, "MD Refresh - Session High"))
								_uiSecurities.AddOrUpdate(sec);
						}
						continue;
						
					case MDEntryType.SessionLowTrade:
						sec.UpdateSessionLowPx(entry.MDEntryPx);
						using (Safe.Lock(SecuritiesSyncRoot))
						{
							if(SecurityExists(sec, "MD Refresh - Session Low"))
								_uiSecurities.AddOrUpdate(sec);
						}
						continue;

					default:
						// Any other entry type is logged and skipped; the remaining entries still
						// go through.
						Log.Error("Unsupported MdEntryType: " + entry.MDEntryType.PrintDescAndValue());
						continue;
				}

				lock (offers)
				{
					// -1 means no place found yet, a value of 0 or more is the index to insert at,
					// and -2 means the entry has already been placed or removed.
					int insertionIndex = -1; // 0 = add at the begining; 1 = at the end
					int searchStart = 0;
					UiOffer newOffer = ConvertOffer(entry);
					// When this offer sorts at or after the previous entry's offer on the same
					// side, the search starts at that offer's index. Bids: after a 10.0 bid lands
					// at index 3, a 9.9 bid compares as 1, since CompareOffers negates the price
					// order for buys, and its search starts at 3.
					if (lastModifiedOffer != null && newOffer.OfferSide == lastModifiedOffer.OfferSide)
					{
						if (CompareOffers(newOffer, lastModifiedOffer) >= 0)
						{
							searchStart = modifiedIndex;
						}
					}
					// Cleared so only the entry immediately before can shorten the next search.
					lastModifiedOffer = null;

					string replacingMdEntryId = null;
					if (incEntry != null)
						replacingMdEntryId = incEntry.MDEntryRefID;
					if (replacingMdEntryId == null)
						replacingMdEntryId = entry.MDEntryID;
					
					// A bid with no price becomes double.MaxValue, matching ConvertOffer, so it
					// sorts to the top of the bids.
					double entryPx = entry.MDEntryPx;
					if (entryPx == double.MinValue && entryType == MDEntryType.Bid)
						entryPx = double.MaxValue;

					// MDEntryPositionNo
					switch (updateAction)
					{
						// For these actions MDEntryPositionNo is the number of offers removed from
						// the top of the side, capped at the current count with a warning. With
						// five offers and a count of 2, the last three move up and the tail is
						// cut.
						case MDUpdateAction.DeleteThru:
						case MDUpdateAction.DeleteFrom:
							int numOffersToDelete = entry.MDEntryPositionNo;
							if (offers.Count < numOffersToDelete)
							{
								Log.Warning("Delete From MDIncUpdate asked to delete more offers ({0}) than exist ({1}).", numOffersToDelete, offers.Count);
								numOffersToDelete = offers.Count;
							}

							UiOffer[] deletedOffers = null;
							if (book != null)
							{
								deletedOffers = new UiOffer[numOffersToDelete];
								for (int i = 0; i < numOffersToDelete; ++i)
								{
									deletedOffers[i] = offers[i];
								}
							}
							
							List<double> firstPxOrDistinct = null;
							// Composite books get one update per price level that disappears, and
							// this work is done only when some composite book is attached.
							bool isGetDistintFirstPrices = sec.CompositeBooks.Count != 0;
							if (isGetDistintFirstPrices)
							{
								firstPxOrDistinct = new List<double>();
							}
							int originalOfferCount = offers.Count;
							if (isGetDistintFirstPrices)
							{
								// Records a price each time the next removed offer has a different
								// price. The last removed price is recorded only when the first
								// remaining offer has another price, or nothing remains, because
								// otherwise the level still exists. Removed prices 10, 10, 9.9
								// with 9.9 next in the book give [10].
								double lastPx = double.MinValue;
								for (int i = 0; i < numOffersToDelete; ++i)
								{
									UiOffer offer = offers[i];
									if (i != 0 && System.Math.Abs(offer.Price - lastPx) > 0.00001)
									{
										firstPxOrDistinct.Add(lastPx);
									}
									lastPx = offer.Price;
								}
								
								//ICH! cabou de sobrar só as ultimas quantidades!, tudo que era diferente de eu já limpei o composite book
								if (lastPx != double.MinValue)
								{
									if (numOffersToDelete >= originalOfferCount || System.Math.Abs(offers[numOffersToDelete].Price - lastPx) > 0.00001)
										firstPxOrDistinct.Add(lastPx);
								}
							}

							// Moving each survivor up by the removed count and then cutting the
							// same count from the end leaves the same list as removing the first
							// offers one by one.
							for (int i = 0; i < (originalOfferCount-numOffersToDelete); ++i)
							{
								offers[i] = offers[i + numOffersToDelete];
							}
							for (int i = 0; i < numOffersToDelete; ++i)
							{
								offers.RemoveAt(offers.Count - 1);
							}
							
							if (firstPxOrDistinct != null && firstPxOrDistinct.Count != 0)
							{
								foreach (ICompositeBook compBook in sec.CompositeBooks)
								{
									foreach (double px in firstPxOrDistinct)
									{
										compBook.UpdateCompositeBook(sec, entryType, px, DateTime.MinValue, -1);
									}
								}
							}
							else
							{
								//we dont touch the compBook if nobody is using it
							}
							
							break;

						case MDUpdateAction.Overlay:
							// Overlay changes nothing in the book; it is only logged, and the
							// position branch below skips it.
							Log.Warning("Received MDUpdateAction=Overlay (5) at msg #{0} with MDEntryPositionNo={1}", msg.MsgSeqNum, entry.MDEntryPositionNo);
							break;
					}

					// Decided per entry: an entry without a position, int.MinValue, takes the
					// search branch even when positions are normally used.
					bool trustEntryPositionNo = _trustMdEntryPositionNo;
					if (trustEntryPositionNo && entry.MDEntryPositionNo == int.MinValue)
					{
						trustEntryPositionNo = false;
					}

					if (trustEntryPositionNo)
					{	
						// MDEntryPositionNo 1 is index 0.
						int posToChange = entry.MDEntryPositionNo-1; //MDEntryPositionNo is 1 indexed 
						if (updateAction != MDUpdateAction.New)
						{
							// These actions were already applied, or ignored, above.
							if (updateAction == MDUpdateAction.DeleteThru || updateAction == MDUpdateAction.DeleteFrom || updateAction == MDUpdateAction.Overlay)
								continue;

							// Change and Delete need an existing offer; an out-of-range position
							// is logged and the entry skipped.
							if (posToChange < 0 || posToChange >= offers.Count)
							{
								Log.Error("Invalid MDEntryPositionNo {0}. A number between 1 and the offers count ({1}) is expected{2}. Entry: {3}",
									entry.MDEntryPositionNo, offers.Count, (msg.MsgSeqNum != null ? " in msg #" + msg.MsgSeqNum : ""), entry);
								continue;
							}
						}

						switch (updateAction)
						{
							case MDUpdateAction.New:
								// A New position past the end, or below 1, appends; any other
								// position inserts there and shifts the rest down.
								if (posToChange < 0 || posToChange >= offers.Count)
								{
									if (book != null)
									{
										book.AddOffer(entry, newOffer, null);
										updatedTradesBook = true;
									}
								
									offers.Add(newOffer);
									UpdateCompositeBook(sec, entryType, entryPx, entry.MDEntryDateTime, -1, true);
								}
								else
								{
									offers.Insert(posToChange, newOffer);
									UpdateCompositeBook(sec, entryType, entryPx, entry.MDEntryDateTime, -1, true);
								}
								break;
								
							case MDUpdateAction.Change:
								if (book != null)
								{
									// The history book gets the offer being replaced alongside the
									// new one.
									UiOffer[] replacedOffersList = new UiOffer[] { offers[posToChange] };
									book.AddOffer(entry, newOffer, replacedOffersList);
									updatedTradesBook = true;
								}
								
								offers[posToChange] = newOffer;
								UpdateCompositeBook(sec, entryType, entryPx, entry.MDEntryDateTime, -1, true);
								break;
								
							case MDUpdateAction.Delete:
								if (book != null)
								{
									UiOffer[] deletedOffers = new UiOffer[] { offers[posToChange] };
									book.AddOffer(entry, newOffer, deletedOffers);
									updatedTradesBook = true;
								}
								// A delete without a price uses the removed offer's price, so the
								// composite book updates the right level.
								if (entryPx == double.MinValue || entryPx == double.MaxValue)
								{
									entryPx = offers[posToChange].Price;
								}

								offers.RemoveAt(posToChange);
								UpdateCompositeBook(sec, entryType, entryPx, entry.MDEntryDateTime, -1, true);
								break;
							
							default:
								Log.Warning("Received unknown MDUpdateAction={0} at msg #{1}", updateAction, msg.MsgSeqNum);
								break;
						}
					}
					else
					{
						// One pass from searchStart does two jobs: it handles the offer with the
						// same MDEntryID and finds where the new offer sorts.
						int i = searchStart;
						for (;i < offers.Count; ++i)
						{
							UiOffer offer = offers[i];
							
							if (offer.Id == entry.MDEntryID) //Same id ... 
							{
								// not comparing time or price in this case
								if (updateAction <= MDUpdateAction.Change)
								{
									// Same id at the same price replaces in place, keeping queue
									// position; a different price removes the old offer, so it can
									// be reinserted at its new price.
									if (Math.Abs(offer.Price - entryPx) < 0.00001)
									{
										offers[i] = newOffer;
										insertionIndex = -2; //means that we already performed the sort
									}
									else
									{
										// we can safely remove because we have a update price
										offers.RemoveAt(i);
										// Stepping back re-examines the offer that moved into
										// index i, since the insertion point is still unknown;
										// once an insertion point was found at a lower index,
										// removing here does not shift it.
										if (insertionIndex < 0)
										{
											--i; // reposition pointer
											continue;
										}
									}
								}
								else if (updateAction == MDUpdateAction.Delete)
								{
									offers.RemoveAt(i);
									insertionIndex = -2; // means that we already performed the sort
								}
								else
								{
									Log.Warning("Unknown UpdateAction: {0}", updateAction);
									return;
								}
							}

							// finding the insert position
							if (insertionIndex == -1)
							{
								// Hypotheses: 1) book is ordered
								double offerPrice;
								// A price of 0 stands for a market order and sorts first:
								// double.MaxValue for bids and double.MinValue for asks.
								if (offers[i].Price != 0)
								{
									offerPrice = offers[i].Price;
								}
								else if (isBid)
								{
									//special value when book has market price 
									offerPrice = double.MaxValue;
								}
								else
								{
									offerPrice = double.MinValue;
								}

								// Bids insert before the first lower price, asks before the first
								// higher one, and at an equal price before the first offer created
								// later than the entry. Bids 10.0, 9.9, 9.8 with a later 9.9 give
								// index 2, so the result is 10.0, 9.9, 9.9, 9.8.
								if (isBid && offerPrice < entryPx)
								{
									insertionIndex = i;
								}
								else if (!isBid && offerPrice > entryPx)
								{
									insertionIndex = i;
								}
								else if (offerPrice == entryPx)
								{
									if (entry.MDEntryDateTime < offers[i].CreateTime)
									{
										insertionIndex = i;
									}
								}
							}
						}

						// Deletes never insert, and -2 means already done; otherwise the offer
						// goes to the found index or is appended, and its index is kept for the
						// next entry's search start.
						if (updateAction != MDUpdateAction.Delete && insertionIndex >= -1)
						{
							// was updated or just removed?
							if (insertionIndex >= 0)
							{
								offers.Insert(insertionIndex, newOffer);
							}
							else if (insertionIndex == -1)
							{
								// just add
								offers.Add(newOffer);
								insertionIndex = offers.Count - 1;
							}

							// store last seen offer
							if (insertionIndex >= 0)
							{
								modifiedIndex = insertionIndex;
								lastModifiedOffer = newOffer;
							}
						}
					}
				}

				switch (entry.MDEntryType)
				{
					case MDEntryType.Bid:
					case MDEntryType.OfferAsk:
						// Book entries that reach here move the market-data clock forward, never
						// back.
						DateTime time = _mdTimeSource.GetCurrentDateTime();
						if (entry.MDEntryDateTime > time)
						{
							SetCurrentDateTime(entry.MDEntryDateTime);
						}

						break;
				}
			}

			if (updatedTradesBook)
			{
				book.MarkSnapshot(); //do this before next method to avoid double checking sec the sec book
			}

			// Each event fires at most once per call, however many entries touched the side.
			if (bidsUpdated)
				sec.InvokeBidsUpdated();
			if (asksUpdated)
				sec.InvokeAsksUpdated();
			if (bidsUpdated | asksUpdated)
				sec.InvokeBidsOrAsksUpdated();

			// If its taking too much time... than tell us
			if (timer.ElapsedMilliseconds > 5000)
			{
				// Logged only when the whole call took more than five seconds.
				Log.Error("Book update processing of '{0}' took {1}. Update contains {2:N0} itens.", Utils.GetDesc(sec), Print.PrintTime(timer.Elapsed), entriesCount);
			}
		}
		
		/// <summary>
		/// Resolves the instrument by symbol and applies the entries. A miss is logged only for the
		/// first 1000 misses; from the 1001st on they are dropped silently, and nothing here resets
		/// the counter.
		/// </summary>
		public static void OnMd(IInstrument instr, IList<IMarketDataEntry> entries, IMessage msg)
		{
			UiSecurity sec = GetUiSecurity(instr) as UiSecurity;
			if(sec == null)
			{
				if ((_securityNotFoundOnSnapshotWarnings += 1) > 1000)
				{
					return;
				}
				Log.Error("Could not find security '{0}' when receiveing MD Snapshot. Instrument: {1}", instr.Symbol, instr);
				return;
			}

			OnMd(sec, entries, msg);
		}
		#endregion

		#region Binary
		/// <summary>
		/// Maps a binary security description onto a StockInfo and feeds it through the same
		/// OnSymbolInfo path as EF symbol info. Any security not flagged put, options or not, gets
		/// PutOrCall.Call. The trading-day times of day are added to today's local date.
		/// </summary>
		private static void OnBinarySecurityInfo(object sender, MdSecurityInfo secInfo)
		{
			StockInfo info = new StockInfo();
			info.Symbol = secInfo.Symbol;
			info.Asset = secInfo.Asset;
			info.Exchange = Utils.ToEfFix(secInfo.Exchange);
			info.MarketSegment = ToEfSecurityTypeFromMd(secInfo);
			info.SecuritySubType = ToEfSecuritySubTypeFromMd(secInfo.SecuritySubType);
			info.RoundLot = (int) secInfo.RoundLot;
			// double.MinValue means absent, and the StockInfo default is then kept.
			if (secInfo.ContractMultiplier != double.MinValue)
				info.ContractMultiplier = secInfo.ContractMultiplier;
			if (secInfo.StrikePx != double.MinValue)
				info.StrikePrice = (float) secInfo.StrikePx;
			int tickSizeDenominator = (int)(secInfo.TickSizeDenominator);
			info.TickSizeDenominator = tickSizeDenominator;
			info.MaturityDate = secInfo.MaturityDate;
			info.NoNegativePrice = !secInfo.HasNegativePx ; 
			if (secInfo.IsOptionPut)
				info.OptionType = PutOrCall.Put;
			else info.OptionType = PutOrCall.Call;
			
			if (secInfo.HasStartOfTradingDay)
				info.StartOfTradingDay = DateTime.Today.Add(secInfo.StartOfTradingDay);
			if (secInfo.HasEndOfTradingDay)
				info.EndOfTradingDay = DateTime.Today.Add(secInfo.EndOfTradingDay);
			if (secInfo.HasRegularEndOfTradingDay)
				info.EffectiveEndOfTradingDay = DateTime.Today.Add(secInfo.RegularEndOfTradingDay);
			
			OnSymbolInfo(sender, info);
		}
		#endregion

		#region State Persistance
		/// <summary>
		/// Triggers are appended to the current list, not replacing it, and each is activated after
		/// it is added. One bad node is logged and skipped without stopping the rest, and a null
		/// config section means there is nothing to load.
		/// </summary>
		public static void LoadState(XmlConfig config)
		{
			try
			{
				XmlConfig triggersConfig = (XmlConfig) config.BuildConfigForKey("//Configuration/Triggers/IfThenTriggers", false, true);
				if (triggersConfig == null)
					return;
				
				ConditionLoaderSaver cls = new ConditionLoaderSaver();
				foreach (XmlNode node in triggersConfig.BaseNode.ChildNodes)
				{
					try
					{
						IfThen ifThen = new IfThen();
						cls.LoadIfThen(node, ifThen);

						_ifThenTriggers.Add(ifThen);
						ifThen.Active = true;
					}
					catch (Exception err)
					{
						Log.Exception("Could not load IfThen Trigger", err);
					}
				}
			}
			catch(Exception err)
			{
				Log.Exception("Could not load user config's configured Triggers.", err);
			}
		}
		
		/// <summary>
		/// Rewrites the triggers section from scratch on each save; with no triggers the section is
		/// removed from the config.
		/// </summary>
		public static void SaveState(XmlConfig config)
		{
			if (_ifThenTriggers.Count != 0)
			{
				ConditionLoaderSaver cls = new ConditionLoaderSaver();
				XmlConfig trgConfig = (XmlConfig) config.BuildConfigForKey("//Configuration/Triggers/IfThenTriggers", true, true);
				trgConfig.ClearChildren();
				foreach (IfThen ifThen in _ifThenTriggers)
				{
					cls.SaveIfThen(trgConfig.BaseNode, ifThen);
				}
			}
			else
			{
				config.ClearKey("//Configuration/Triggers/IfThenTriggers");
			}
		}
		#endregion
		#region UiSecurityProvider overriden functions
		/// <summary>
		/// Looks up by the UI security Id, so only securities published to _uiSecurities are found.
		/// </summary>
		public static ISecurity GetSecurityById(int id)
		{
			lock(SecuritiesSyncRoot)
			{
				IUiSecurity uiSec = _uiSecurities.Get(id);
				if(uiSec != null)
				{
					return uiSec.Security;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the full symbol registry, so a placeholder's Security is returned as it is.
		/// </summary>
		public static ISecurity GetSecurityBySymbol(string symbol)
		{
			IUiSecurity uiSec = GetUiSecurity(symbol);
			if (uiSec != null)
				return uiSec.Security;

			return null;
		}

		/// <summary>
		/// The exchange must match the stored ExchangeString exactly; a mismatch is logged and
		/// treated as not found.
		/// </summary>
		public static ISecurity GetSecurityBySymbol(string symbol, string exchange)
		{
			IUiSecurity uiSec = GetUiSecurity(symbol);
			if(uiSec == null)
			{
				return null;
			}
			if(uiSec.ExchangeString != exchange)
			{
				Log.Error("Security found by symbol '{0}' has wrong Exchange '{1}'. Expected '{2}'", symbol, uiSec.ExchangeString, exchange);
				return null;
			}
			return uiSec.Security;
		}
		
		/// <summary>
		/// Falls back in order: a registered security, then a new StockInfoSecurity wrapping
		/// DataManager's info, built on every call, then DataManager.DefaultSecurity.
		/// </summary>
		public static ISecurity GetSecurityBySymbolOrDefault(string symbol)
		{
			ISecurity sec = GetSecurityBySymbol(symbol);
			if (sec != null)
				return sec;
			
			StockInfo info = DataManager.GetInfo(symbol);
			if (info != null)
				return new StockInfoSecurity(info);

			return DataManager.DefaultSecurity;
		}
		
		/// <summary>
		/// Creates the UI security when the symbol is unknown or held only by a UiRefSecurity
		/// placeholder; otherwise it swaps a fresh FixSecurity into the existing UiSecurity and
		/// notifies listeners of the change. A new security replaces the placeholder in the
		/// registry, keeping its Id, and the placeholder is pointed at it. Returns null when an
		/// index has no known composition.
		/// </summary>
		public static IUiSecurity GetUiSecurityOrCreateNonRef(IInstrument instr)
		{
			IUiSecurity ret = null;
			bool created;
			UiRefSecurity existingRef;
			IUiSecurity existing;
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				created = false;
				existingRef = null;
				if (_securitiesBySymbol.TryGetValue(instr.Symbol, out existing))
				{
					ret = existing;
					existingRef = existing as UiRefSecurity;
					if (existingRef != null)
					{
						created = true;
					}
				}
				else
				{
					created = true;
				}
			
				FixSecurity sec = new FixSecurity((LorraLin.Fix.ISecurity) instr.Clone());
				
				// A rebuilt security keeps the Id of the one it replaces. A new one takes
				// DataManager's count plus one, so 250 known securities give 251; this is the
				// FixSecurity Id, not the UI Id that AssignUniqueIdAndRegister sets.
				if (ret != null && ret.Security != null && ret.Security.Id != int.MinValue)
				{
					sec.Id = ret.Security.Id;
				}
				else
				{
					sec.Id = DataManager.SecurityCount + 1;
				}
				
				if(created)
				{
					SecurityType type = sec.SecurityType;
					IUiSecurity newSec;
					if (type != SecurityType.Index)
					{
						newSec = new UiSecurity(sec);
					}
					else
					{
						// CreateNewIndexUiSecurity registers the index itself; returning null
						// leaves through the using block, so the lock is released.
						newSec = CreateNewIndexUiSecurity(instr);
						if(newSec == null)
						{
							return null;
						}
					}
					
					// A history book is attached only when the user config asks for it.
					if(Config.User != null && Config.User.KeepHistoryBook && newSec.HistoryBook == null)
					{
						newSec.HistoryBook = new HistoryBook(newSec);
					}
	
					UiSecurityStatus uiSecStatus = new UiSecurityStatus();
					uiSecStatus.UiSecurity = newSec;
					newSec.Status = uiSecStatus;
					
					ret = newSec;
					AssignUniqueIdAndRegister(ret);
					if(existingRef != null)
					{
						existingRef.RefSecurity = newSec;
					}
				}
				else
				{
					UiSecurity nonRefSec = ret as UiSecurity;
					if(nonRefSec != null)
					{
						ISecurity oldSec = nonRefSec.Security;
						nonRefSec.Security = sec;
						sec.NotifySecurityUpdated(sec, oldSec);
					}
				}
				
				// The group tag is read from the instrument, and the group is reassigned only when
				// it is a different object.
				string group = instr.FieldSet.GetString(GroupId);
				if (group != null)
				{
					var securityGroup = _securityGroups.GetOrCreate(group);
					securityGroup.GroupId = group;
					if (ret.SecurityGroup != securityGroup)
						ret.SecurityGroup = securityGroup;
				}
			}
			return ret;
		}
		
		public static IUiSecurity GetUiSecurityOrCreateNonRef(LorraLin.Fix.ISecurity sec)
		{
			return GetUiSecurityOrCreateNonRef(sec as IInstrument);
		}
		
		/// <summary>
		/// Creates a bare Security carrying only the symbol and stores it straight in the registry,
		/// with no Id assigned and no entry in _uiSecurities, so SecurityExists is false for it
		/// until a full security replaces it.
		/// </summary>
		public static IUiSecurity GetUiSecurityOrCreateNonRef(string symbol)
		{
			IUiSecurity sec;
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				if(!_securitiesBySymbol.TryGetValue(symbol, out sec))
				{
					Security s = new Security();
					s.Symbol = symbol;
					UiSecurity uiSec = new UiSecurity(s);
					UiSecurityStatus uiSecStatus = new UiSecurityStatus();
					uiSecStatus.UiSecurity = uiSec;
					uiSec.Status = uiSecStatus;
					_securitiesBySymbol[symbol] = uiSec;
					sec = uiSec;
				}
			}
			return sec;
		}
		
		/// <summary>
		/// StockInfo path used by symbol info and index composition. The security is created when
		/// unknown or held only by a placeholder: futures go through CreateNewIndexUiSecurity,
		/// everything else becomes a UiSecurity whose own Trade and book events republish it
		/// through this class. For an existing security, updateInfo swaps in the new StockInfo and
		/// dirties the caches.
		/// </summary>
		public static IUiSecurity GetUiSecurityOrCreateNonRef(StockInfo info, bool updateInfo)
		{
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				bool created = false;
				UiRefSecurity existingRef = null;
				
				IUiSecurity newOrExisting;
				if (_securitiesBySymbol.TryGetValue(info.Symbol, out newOrExisting))
				{
					existingRef = newOrExisting as UiRefSecurity;
					if (existingRef != null)
					{
						created = true; //to generalize after
					}
				}
				else
				{
					created = true;
				}
				
				if (created)
				{
					MarketSegmentEF marketSegment = info.MarketSegment;
					// OnSymbolInfo returns before this call for futures, so this branch is reached
					// only from other callers such as OnIndexComposition.
					if (marketSegment == MarketSegmentEF.FUTURES)
					{
						newOrExisting = CreateNewIndexUiSecurity(info.Symbol);
					}
					else
					{
						StockInfoSecurity sec = new StockInfoSecurity(info);
						UiSecurity newSec = new UiSecurity(sec);
						newSec.Trade += OnSecurityTrade;
						newSec.BidsUpdated += OnSecurityBidsOrAsksUpdated;
						newSec.AsksUpdated += OnSecurityBidsOrAsksUpdated;
						
						UiSecurityStatus uiSecStatus = new UiSecurityStatus();
						uiSecStatus.UiSecurity = newSec;
						newSec.Status = uiSecStatus;
					
						AssignUniqueIdAndRegister(newSec);
					
						newOrExisting = newSec;
					}
					
					// The quotation group is taken only when the security is created here.
					string newGroup = info.QuotationGroup;
					if (newGroup != null)
					{
						var group = _securityGroups.GetOrCreate(newGroup);
						group.GroupId = newGroup;
						if (newOrExisting.SecurityGroup != group)
							newOrExisting.SecurityGroup = group;
					}
				}
				else if(updateInfo)
				{
					StockInfoSecurity sec = newOrExisting.Security as StockInfoSecurity;
					if(sec != null)
					{
						sec.Info = info;
						//Dirty cache
						DirtyAllOptimizedSecuritiesLists();
					}
				}
				
				if(existingRef != null)
				{
					existingRef.RefSecurity = newOrExisting;
				}
				
				return newOrExisting;
			}
		}
		
		public static IUiSecurity GetUiSecurityOrCreateRef(IInstrument instr)
		{
			return GetUiSecurityOrCreateRef(instr.Symbol);
		}
		
		/// <summary>
		/// Creates a UiRefSecurity placeholder for a symbol not known yet, such as an index
		/// constituent, with a fresh Id. It is added to the registry before
		/// AssignUniqueIdAndRegister, which then finds the same object and changes nothing; a real
		/// security registered later takes over this Id.
		/// </summary>
		public static IUiSecurity GetUiSecurityOrCreateRef(string symbol)
		{
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				IUiSecurity sec;
				if(!_securitiesBySymbol.TryGetValue(symbol, out sec))
				{
					UiRefSecurity uiSec = new UiRefSecurity();
					uiSec.Trade += OnSecurityTrade;
					uiSec.BidsUpdated += OnSecurityBidsOrAsksUpdated;
					uiSec.AsksUpdated += OnSecurityBidsOrAsksUpdated;
					uiSec.Symbol = symbol;
					uiSec.Id = AllocateNewSecurityId();
					_securitiesBySymbol.Add(symbol, uiSec);
					AssignUniqueIdAndRegister(uiSec);
					sec = uiSec;
				}
				return sec;
			}
		}
		#endregion

		/// <summary>
		/// Same lookup as GetSecurityById, returning the UI security itself.
		/// </summary>
		public static IUiSecurity GetUiSecurityById(int id)
		{
			lock(SecuritiesSyncRoot)
			{
				IUiSecurity uiSec = _uiSecurities.Get(id);
				if(uiSec != null)
				{
					return uiSec;
				}
			}
			return null;
		}
		
		/// <summary>
		/// A null symbol throws a NullReferenceException explicitly; placeholders and bare entries
		/// are returned like any other security.
		/// </summary>
		public static IUiSecurity GetUiSecurity(string symbol)
		{
			if (symbol == null)
				throw new NullReferenceException(
					"Symbol can't be null in FeedDataMngr.GetUiSecurityBySymbol()");
			
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				IUiSecurity uiSec;
				if(_securitiesBySymbol.TryGetValue(symbol, out uiSec))
				{
					return uiSec;
				}
				return null;
			}
		}
		
		public static IUiSecurity GetUiSecurity(ISecurity security)
		{
			return GetUiSecurity(security.Symbol);
		}

		public static IUiSecurity GetUiSecurity(IInstrument intrument)
		{
			return GetUiSecurity(intrument.Symbol);
		}
		
		/// <summary>
		/// Linear scan of the registry, in key order, for the first fractional security whose
		/// UnderlyingSymbol equals the given symbol.
		/// </summary>
		public static IUiSecurity GetFractionalUiSecurity(string symbol)
		{
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				foreach(IUiSecurity sec in _securitiesBySymbol.Values)
				{
					if (sec.UnderlyingSymbol == symbol)
					{
						if (sec.IsFractional)
						{
							return sec;
						}
					}
				}
			}

			return null;
		}

		public static IUiSecurity GetFractionalUiSecurity(ISecurity sec)
		{
			return GetFractionalUiSecurity(sec.Symbol);
		}

		#region Traderparties
		public static TradeParty GetOrCreateTradePartyByCode(string code)
		{
			string.IsNullOrEmpty(code);
			// Parties are keyed by the trimmed code: "0042" and "42" share one party, and every
			// code made only of zeros and spaces maps to the empty string.
			code = code.TrimStart(TRADE_PARTY_TRIM_CODE); // avoid the "0" prefix
			
			lock(_tradeParties)
			{
				TradeParty party;
				if(_tradeParties.TryGetValue(code, out party))
				{
					return party;
				}
				else
				{
					party = new TradeParty();
					AssignExchangeCode(party, code);
					_tradeParties.Add(code, party);
					return party;
				}
			}
		}

		/// <summary>
		/// The number is formatted with the invariant culture before the string lookup.
		/// </summary>
		public static TradeParty GetOrCreateTradePartyByCode(uint code)
		{
			return GetOrCreateTradePartyByCode(code.ToString(CultureInfo.InvariantCulture));
		}
		
		/// <summary>
		/// The code is looked up as given, without the trim applied on creation, so "0042" finds
		/// nothing where "42" would; an unknown code is returned unchanged.
		/// </summary>
		public static string GetTradePartyNameByCode(string code)
		{
			lock(_tradeParties)
			{
				TradeParty party;
				if(!_tradeParties.TryGetValue(code, out party))
				{
					return code;
				}
				
				return party.NameOrExchangeCode;
			}
		}
		public static string GetTradePartyNameAndCodeByCode(string code)
		{
			lock(_tradeParties)
			{
				TradeParty party;
				if(!_tradeParties.TryGetValue(code, out party))
				{
					return code;
				}
				
				return party.NameAndExchangeCode;
			}
		}
		
		/// <summary>
		/// Order matters: the registry context and the subscription manager come first, because the
		/// EFFixClient setter and the binary Init both use _subsManager. The manager's FIX requests
		/// are sent through an adapter over the same EF client.
		/// </summary>
		public static void Init(EFFixClient efFixClient, IRegistry context)
		{
			_context = context;
			
			//Initialize stuff
			_subsManager = new SubscriptionManager(efFixClient, context);
			// Its FIX requests go over the same connection.
			_subsManager.FixClient = new LorraLin.Fix.FixClient(ClientManager.RobotClient.FixFactory) { Sender = new FixSenderAdapter(efFixClient) };
			_subsManagerOrRobotSv = new SubscriptionManagerOrRobotSv();
			EFFixClient = efFixClient;
			IWriteableRegistry reg = (IWriteableRegistry) context;
			_uiBrokerStatisticsSource = new UiBrokerStatisticsSource(_context);
			reg.Set<IUiBrokerStatisticsSource>(_uiBrokerStatisticsSource);
			// Wires the EF client's binary receiver through the IntReceiver overload.
			Init(efFixClient.BinaryReceiver);
			
			CompositeBook.InitBookAlerts();
		}
		
		public static void Init(FixReceiver receiver)
		{
			AddReceiver(receiver);
		}

		/// <summary>
		/// Binary security info becomes StockInfo through OnBinarySecurityInfo, and binary book and
		/// trade updates go to OnBinaryMdUpdate.
		/// </summary>
		public static void Init(IntReceiver receiver)
		{
			receiver.SecurityInfo += OnBinarySecurityInfo;
			receiver.MdUpdate += OnBinaryMdUpdate;
			_subsManager.AddReceiver(receiver);
		}
		#endregion


		/// <summary>
		/// Each call adds the handlers again, so a receiver added twice would deliver every message
		/// twice.
		/// </summary>
		public static void AddReceiver(FixReceiver receiver)
		{
			receiver.News += OnNews;
			receiver.SecurityList += OnSecurityList;
			receiver.MarketDataSnapshot += OnMdSnapshot;
			receiver.MarketDataIncrementalRefresh += OnMdIncRefresh;
			receiver.SecurityStatus += OnSecurityStatus;
			
			_subsManager.AddReceiver(receiver);
		}
		
		#region Before Restarting Connection
		/// <summary>
		/// Zeroing the positions makes the next symbol and close-price retrieval start from the
		/// beginning; the per-symbol news indexes are cleared, but the stored news in _newsSync
		/// stays.
		/// </summary>
		internal static void ResetOnConnectToDifferentServer()
		{
			//for now, full reset
			_lastSymbolPosition = 0;
			_lastClosePxPosition = 0;
			_newsBySymbol.Clear();
			_newsBySymbolDic.Clear();
		}

		/// <summary>
		/// When connection is terminated with any USM server.
		/// </summary>
		internal static void ResetOnConnectToAnyServer(bool clearAlsoOptimized)
		{
			List<IUiSecurity> a = _allSecuritiesSorted;
			Log.Trace("FeedDataMngr.ResetOnConnectToAnyServer() - allSecuritiesSorted: {0}", a != null ? a.Count.ToString("N0") : "<null>", _securityCountBeforeConnect);

			// The caches are dropped and the server's total count is reset before the registry is
			// possibly cleared below.
			DirtyAllOptimizedSecuritiesLists();
			
			System.Threading.Interlocked.Exchange(ref _stockInfoTotalCountOnServer, long.MinValue);

			using (Safe.LockInternal(SecuritiesSyncRoot))
			{
				// The registry is cleared unless a configuration option keeps the securities
				// already loaded; clearAlsoOptimized forces the clear anyway.
				if (clearAlsoOptimized ||
				    (!Config.Application.OptimizeInitialStateSendingSecurities &&
				     !Config.Application.UseLoadedSecuritiesIfGeneratedToday &&
				     !Config.Application.UseLoadedSecuritiesAlways))
				{
					_securitiesBySymbol.Clear();
					_fractionalUnderlyings.Clear();
					_uiSecurities.Clear();
					if (_allSecuritiesSorted != null)
						_allSecuritiesSorted.Clear();
					if (_allMdSecuritiesSorted != null)
						_allMdSecuritiesSorted.Clear();
					if (_optionUnderlyings != null)
						_optionUnderlyings.Clear();
					for (int i = 0; i < _allSecuritiesSortedByType.Length; ++i)
						if (_allSecuritiesSortedByType[i] != null)
							_allSecuritiesSortedByType[i].Clear();
				}
				
				//Cleanup sec statuses, needs to be recalculated
				foreach(IUiSecurity sec in _securitiesBySymbol.Values)
				{
					// Every security still in the registry has its connection state reset, so
					// statuses are rebuilt from the new session.
					sec.ResetOnConnect();
				}
			}
		}
		#endregion

		/// <summary>
		/// Exchange.None when the symbol is not registered.
		/// </summary>
		public static Exchange GetExchangeBySymbol(string symbol)
		{
			ISecurity sec = GetSecurityBySymbol(symbol);
			if (sec != null)
			{
				return sec.Exchange;
			}
			return Exchange.None;
		}
		
		/// <summary>
		/// Reads the fractional map without locking; returns null for a symbol that was never
		/// published as fractional.
		/// </summary>
		internal static string GetIntegralSymbol(string symbol)
		{
			string intSym;
			if(_fractionalUnderlyings.TryGetValue(symbol, out intSym))
			{
				return intSym;
			}
			return null;
		}
		
		/// <summary>
		/// Returns a new list, sorted by SeqNum and so in arrival order, so later news does not
		/// change it; null when nothing was filed under this exact (symbol, exchange) pair.
		/// </summary>
		internal static ICollection<IUiNews> GetNewsBySymbol(string symbol, Exchange exchange)
		{
			Dictionary<string, IUiNews> newsDic;
			if(!_newsBySymbol.TryGetValue(tuple.Make(symbol, exchange), out newsDic))
			{
				return null;
			}
			
			//New collection since the source one will change
			List<IUiNews> news = new List<IUiNews>(newsDic.Values);
			news.Sort(CompareUiNewsSeqNum);
			return news;
		}
		
		internal static ICollection<IUiNews> GetNewsBySymbol(IUiSecurity uiSec)
		{
			return GetNewsBySymbol(uiSec.Symbol, uiSec.Exchange);
		}
		
		public static int AllocateNewSecurityId()
		{
			return System.Threading.Interlocked.Increment(ref _lastSecurityId);
		}
		
		#region Configuration
		/// <summary>
		/// The configured interval is in seconds and is converted to milliseconds, so 2.5 becomes
		/// 2500. double.MinValue disables the checker if one exists without creating one, and
		/// errors are logged rather than thrown.
		/// </summary>
		public static void UpdateDoubleCheckBooksInterval()
		{
			// Double Check ComBooks
			try
			{
				double dblCheckInterval = Config.User.DoubleCheckBooksInterval;
				if (dblCheckInterval == double.MinValue)
				{
					if (_bookDoubleCheck != null)
					{
						_bookDoubleCheck.Interval = double.MinValue;
					}
					return;
				}

				if (_bookDoubleCheck == null)
				{
					_bookDoubleCheck = new BookDoubleCheck();
				}

				_bookDoubleCheck.Interval = dblCheckInterval*1000;
			}
			catch( Exception err )
			{
				Log.Exception("Error updating book double check interval", err);
			}
		}
		#endregion

		#region Msg Conversion
		/// <summary>
		/// Converts an EF market-data entry. A zero price becomes double.MaxValue for bids and
		/// double.MinValue otherwise, and the party is set from the buyer or seller matching the
		/// side.
		/// </summary>
		private static UiOffer Convert(EFMarketDataMsg.MarketDataEntry entry)
		{
			UiOffer offer = new UiOffer();

			if(entry.Type == EFMarketDataMsg.MDEntryType.Bid)
				offer.OfferSide = Side.Buy;
			else if(entry.Type == EFMarketDataMsg.MDEntryType.Offer)
				offer.OfferSide = Side.Sell;
			else offer.OfferSide = Side.Undisclosed;
			offer.Id = entry.ID;
			offer.Qty = entry.Size;
			offer.CreateTime = entry.DateTime;
			if(entry.Px != 0)
			{
				offer.Price = entry.Px;
			}
			else if(offer.OfferSide == Side.Buy) //maximum value
			{
				offer.Price = double.MaxValue;
			}
			else //null value (can be used to clear the compo book
			{
				offer.Price = double.MinValue;
			}
			
			if(offer.OfferSide == Side.Buy)
			{
				if(entry.Buyer != null)
				{
					offer.Party = FeedDataMngr.GetOrCreateTradePartyByCode((string) entry.Buyer);
				}
			}
			else if(offer.OfferSide == Side.Sell)
			{
				if(entry.Seller != null)
				{
					offer.Party = FeedDataMngr.GetOrCreateTradePartyByCode((string) entry.Seller);
				}
			}
			return offer;
		}

		/// <summary>
		/// Converts a FIX book entry into an offer; entry types other than bid and offer get
		/// Side.Undisclosed and no party.
		/// </summary>
		public static UiOffer ConvertOffer(IMarketDataEntry entry)
		{
			UiOffer offer = new UiOffer();

			switch(entry.MDEntryType)
			{
				case MDEntryType.Bid:
					offer.OfferSide = Side.Buy;
					break;
				case MDEntryType.OfferAsk:
					offer.OfferSide = Side.Sell;
					break;
				default:
					offer.OfferSide = Side.Undisclosed;
					break;
			}
			offer.Id = entry.MDEntryID;
			offer.Qty = entry.MDEntrySize;
			offer.Price = entry.MDEntryPx;
			offer.CreateTime = entry.MDEntryDateTime;

			// Only a missing bid price becomes double.MaxValue, matching OnMd's entryPx; a missing
			// ask price stays double.MinValue.
			double px = entry.MDEntryPx;
			if (px == double.MinValue && offer.OfferSide == Side.Buy)
				px = double.MaxValue;
			
			offer.Price = px;
			
			string party;
			switch(offer.OfferSide)
			{
				case Side.Buy:
					party = entry.MDEntryBuyer;
					break;
				case Side.Sell:
					party = entry.MDEntrySeller;
					break;
				default:
					party = null;
					break;
			}
			
			if(party != null)
			{
				offer.Party = GetOrCreateTradePartyByCode(party);
			}
			return offer;
		}
		
		/// <summary>
		/// Converts a binary book entry; the integer price is scaled by mult, so 12345 with two
		/// decimal digits, mult 0.01, becomes 123.45.
		/// </summary>
		public static UiOffer ConvertOffer(MdUpdate msg, MdEntry entry, double mult)
		{
			UiOffer offer = new UiOffer();

			offer.Qty = entry.Quantity;
			offer.CreateTime = entry.Time;

			// int.MinValue and -1 both mean no price, stored as double.MinValue.
			if (entry.Price != int.MinValue && entry.Price != -1)
			{
				offer.Price = entry.Price * mult;
			}
			else
			{
				offer.Price = double.MinValue;
			}

			switch (msg.Type)
			{
				case EntryType.Bid:
					offer.OfferSide = Side.Buy;
					offer.Party = FeedDataMngr.GetOrCreateTradePartyByCode(entry.Buyer);
					break;
					
				case EntryType.Ask:
					offer.OfferSide = Side.Sell;
					offer.Party = FeedDataMngr.GetOrCreateTradePartyByCode(entry.Seller);
					break;
					
				default:
					offer.OfferSide = Side.Undisclosed;
					break;
			}

			return offer;
		}
		
		/// <summary>
		/// Builds a UiTrade from a FIX entry: the market segment comes from DataManager when it
		/// knows the symbol, the size is truncated to an int, and the TradeID falls back to a tag
		/// in the entry when MDEntryID is null.
		/// </summary>
		private static UiTrade ConvertTrade(ISecurity sec, IMessage msg, IMarketDataEntry entry)
		{
			UiTrade trade = new UiTrade();

			trade.Security = sec;
			StockInfo info = DataManager.GetInfo(sec.Symbol);
			if (info != null)
				trade.MarketSegment = info.MarketSegment;
			trade.Price = entry.MDEntryPx;
			trade.Volume = (int) entry.MDEntrySize;

			trade.TransactTime = entry.MDEntryDateTime;
			if (msg.MsgSeqNum != null) 
				trade.MsgSeqNum = (int) msg.MsgSeqNum;

			trade.TradeID = (string) entry.MDEntryID ?? entry.FieldSet.GetString((FieldTag)1003);

			if (entry.MDEntryBuyer != null)
				trade.BuyingParty = GetOrCreateTradePartyByCode((string) entry.MDEntryBuyer);
			if (entry.MDEntrySeller != null)
				trade.SellingParty = GetOrCreateTradePartyByCode((string) entry.MDEntrySeller);
			return trade;
		}

		/// <summary>
		/// Applies a binary market-data update to the security its request was made for, like OnMd does
		/// for the text messages. Prices come in units of 10^-DecimalDigits; a book entry's Position is
		/// 1-indexed like MDEntryPositionNo (0 when absent).
		/// </summary>
		private static void OnBinaryMdUpdate(object sender, MdUpdate msg)
		{
			ISubscriptionTarget target = _subsManager.GetTargetByBinaryReqId(msg.ReqId);
			// As in OnMd, updates of a cancelled request are late arrivals and are dropped.
			if (target == null || target.Status == SubscriptionStatus.Cancelled)
				return;
			UiSecurity sec = GetUiSecurity(target.Security) as UiSecurity;
			if (sec == null)
			{
				Log.Warning("Unknown security on binary MD update: {0}", msg);
				return;
			}
			// Prices arrive as integers in units of 10^-DecimalDigits: two digits give mult 0.01,
			// and a security without DecimalDigits gives 1.
			double mult = Math.Pow(10, -(target.Security.DecimalDigits ?? 0));
			if (msg.Type == EntryType.Trade)
			{
				// Each trade entry is recorded in the global trade sync first, then in the
				// security's own trades.
				foreach (MdEntry entry in msg.Entries)
				{
					UiTrade trade = new UiTrade();
					trade.Security = sec.Security;
					trade.Price = entry.Price * mult;
					trade.Volume = (int) entry.Quantity;
					trade.TransactTime = entry.Time;
					trade.ReceiveTime = DateTime.Now;
					trade.BuyingParty = GetOrCreateTradePartyByCode(entry.Buyer);
					trade.SellingParty = GetOrCreateTradePartyByCode(entry.Seller);
					OnSecurityTrade(sec, trade, null);
					sec.AddTrade(trade);
				}
				return;
			}
			if (msg.Type != EntryType.Bid && msg.Type != EntryType.Ask)
			{
				Log.Error("Unsupported binary MD EntryType: " + msg.Type);
				return;
			}
			bool isBid = msg.Type == EntryType.Bid;
			// The enum value chosen for asks here is the one passed to the composite books with
			// each level change.
			MDEntryType entryType = isBid ? MDEntryType.Bid : MDEntryType.Offer;
			BindingList<UiOffer> offers = isBid ? sec.BuyOffers : sec.SellOffers;
			lock (offers)
			{
				// The first update of a request is the side's snapshot: it replaces the book.
				if (msg.IsFirstUpdate)
				{
					offers.Clear();
					foreach (ICompositeBook compBook in sec.CompositeBooks)
					{
						if (isBid) compBook.ClearBids();
						else compBook.ClearOffers();
					}
				}
				foreach (MdEntry entry in msg.Entries)
				{
					UiOffer offer = ConvertOffer(msg, entry, mult);
					int pos = (int) entry.Position - 1;
					double px = offer.Price;
					switch (entry.UpdateAction)
					{
						case UpdateAction.DeleteThru:
						case UpdateAction.DeleteFrom:
							// As in OnMd, the position is the number of offers dropped from the top.
							for (int i = Math.Min((int) entry.Position, offers.Count); i > 0; --i)
							{
								px = offers[0].Price;
								offers.RemoveAt(0);
								UpdateCompositeBook(sec, entryType, px, DateTime.MinValue, -1, true);
							}
							continue;
						case UpdateAction.Update:
						case UpdateAction.Delete:
							// Update and Delete need an existing offer; a position that is 0,
							// absent or past the end is logged and the entry skipped.
							if (pos < 0 || pos >= offers.Count)
							{
								Log.Error("Invalid position {0} on binary MD update of '{1}' ({2} offers).", entry.Position, sec.Symbol, offers.Count);
								continue;
							}
							if (entry.UpdateAction == UpdateAction.Update)
								offers[pos] = offer;
							else
							{
								// A deleted offer's own price is the level the composite books
								// must update.
								px = offers[pos].Price;
								offers.RemoveAt(pos);
							}
							break;
						default:
							// New: at its position, or where its price sorts when it has none.
							if (pos < 0 || pos > offers.Count)
							{
								pos = 0;
								while (pos < offers.Count && CompareOffers(offers[pos], offer) <= 0)
									++pos;
							}
							offers.Insert(pos, offer);
							break;
					}
					UpdateCompositeBook(sec, entryType, px, entry.Time, -1, true);
					// The last bid/ask update time only moves forward.
					if (entry.Time > sec.LastBidAskUpdateDateTime)
						sec.LastBidAskUpdateDateTime = entry.Time;
				}
			}
			if (isBid)
				sec.InvokeBidsUpdated();
			else sec.InvokeAsksUpdated();
			sec.InvokeBidsOrAsksUpdated();
		}

		/// <summary>
		/// Unlisted binary security types map to MarketSegmentEF.NONE.
		/// </summary>
		private static MarketSegmentEF ToEfSecurityTypeFromMd(MdSecurityInfo secInfo)
		{
			//EF Mapper
			switch (secInfo.SecurityType)
			{
				case MdSecurityType.CommonStock:
				case MdSecurityType.PreferredStock:
					return MarketSegmentEF.EQUITIES;

				case MdSecurityType.Index:
					return MarketSegmentEF.INDEX;

				case MdSecurityType.Currency:
					return MarketSegmentEF.FOREX;

				case MdSecurityType.Future:
					return MarketSegmentEF.FUTURES;

				case MdSecurityType.MultiLeg:
					return MarketSegmentEF.MULTILEGS;

				case MdSecurityType.Option:
					return MarketSegmentEF.OPTIONS;
				
				case MdSecurityType.None:
				default:
					return MarketSegmentEF.NONE;
			}
		}
		
		/// <summary>
		/// Unlisted binary subtypes map to EFSecuritySubType.NONE.
		/// </summary>
		private static EFSecuritySubType ToEfSecuritySubTypeFromMd(SecuritySubType type)
		{
			switch (type)
			{
				case SecuritySubType.EquityOption:
					return EFSecuritySubType.EQUITYOPTION;
				case SecuritySubType.FutureRollingSpread:
					return EFSecuritySubType.FUTURE_ROLLING_SPREAD;
				case SecuritySubType.IndexOption:
					return EFSecuritySubType.INDEXOPTION;
				case SecuritySubType.EquitiesOdd:
					return EFSecuritySubType.EQUITIESODD;
				case SecuritySubType.InterSectorSpread:
					return EFSecuritySubType.INTERSECTORSPREAD;
				case SecuritySubType.MixedSpread:
					return EFSecuritySubType.MIXEDSPREAD;
				case SecuritySubType.VarianceFuture:
					return EFSecuritySubType.VARIANCEFUTURE;
				case SecuritySubType.VarianceOption:
					return EFSecuritySubType.VARIANCEOPTION;
				case SecuritySubType.Simple:
					return EFSecuritySubType.SIMPLE;
				case SecuritySubType.Vanilla:
					return EFSecuritySubType.VANILLA;
				case SecuritySubType.Forward:
					return EFSecuritySubType.FORWARD;
				case SecuritySubType.Spot:
					return EFSecuritySubType.SPOT;
				default:
					return EFSecuritySubType.NONE;
			}
		}
		#endregion
		#region Security Comparison Functions
		/// <summary>
		/// Book order: a zero-priced (market) offer comes first, sells ascend by price, buys
		/// descend, and equal prices fall back to earlier CreateTime first. Bids 10.0 and 9.9
		/// compare as -1, so 10.0 comes first.
		/// </summary>
		private static int CompareOffers(UiOffer a, UiOffer b)
		{
			if(a.Price == 0 && b.Price != 0) return -1;
			if(b.Price == 0 && a.Price != 0) return 1;
			
			int ret;
			if(a.Price != b.Price)
			{
				//Only compares prices, but in case of identical prices, compares CreateTimes too
				ret = Comparer<double>.Default.Compare(a.Price, b.Price);
				if(a.OfferSide == Side.Sell)
					return ret;
				else return -ret;
			}
			else if(a.Price > b.Price)
			{
				return 1; //orders first the offer with MOST aggressive value
			}
			int ret2 = DateTime.Compare(a.CreateTime, b.CreateTime);
			return ret2;
		}

		/// <summary>
		/// Orders bids by higher price first and every other type by lower price first, then by
		/// earlier entry time.
		/// </summary>
		private static int CompareMostAggFirst(IMarketDataEntry a, IMarketDataSnapshotEntry b)
		{
			switch(a.MDEntryType)
			{
				case MDEntryType.Bid	: 
					if(a.MDEntryPx > b.MDEntryPx) return -1;
					else if(a.MDEntryPx < b.MDEntryPx) return 1;
					break;

				case MDEntryType.OfferAsk: 
				default:
				if(a.MDEntryPx < b.MDEntryPx) return -1;
				else if(a.MDEntryPx > b.MDEntryPx) return 1;
				break;

			}

			if (a.MDEntryDateTime < b.MDEntryDateTime) return -1;
			else if (a.MDEntryDateTime > b.MDEntryDateTime) return 1;
			
			return 0;
		}

		/// <summary>
		/// Ascending SeqNum, which is arrival order.
		/// </summary>
		private static int CompareUiNewsSeqNum(IUiNews a, IUiNews b)
		{
			return a.SeqNum - b.SeqNum;
		}
		#endregion

		/// <summary>
		/// Any removal from _uiSecurities changes the membership the cached lists were built from.
		/// </summary>
		private static void OnSecurityRemoved(IDataSync<int, IUiSecurity> sender, int securityKey)
		{
			DirtyAllOptimizedSecuritiesLists();
			if (SecurityListUpdated != null)
				SecurityListUpdated();
		}
		
		/// <summary>
		/// Ref security is discarded when we receive a non ref..
		/// </summary>
		private static void AssignUniqueIdAndRegister(IUiSecurity sec)
		{
			// When another object already holds the symbol, the new one takes its Id and replaces
			// it, so a placeholder "ABC" with Id 7 hands Id 7 to the real "ABC". An unknown symbol
			// gets a new Id, and re-registering the same object changes nothing. Only the symbol
			// registry is touched here, not _uiSecurities.
			using(Safe.LockInternal(SecuritiesSyncRoot))
			{
				bool overridePrevious = false;
				IUiSecurity previous;
				if(_securitiesBySymbol.TryGetValue(sec.Symbol, out previous))
				{
					if (sec != previous)
					{
						sec.Id = previous.Id;
						overridePrevious = true;
					}
				}
				else
				{
					overridePrevious = true;
					sec.Id = AllocateNewSecurityId();
				}

				if (overridePrevious)
				{
					_securitiesBySymbol[sec.Symbol] = sec;
				}
			}
		}
		
		#region Data and Related Functions
		private static int CompareSecurities(IUiSecurity a, IUiSecurity b)
		{
			// Case-insensitive ordering by symbol, used to sort the cached lists.
			return string.Compare(a.Symbol, b.Symbol, true);
		}
		
		//MD-related stuff
		private static bool IsInstrumentSimilar(IInstrument a, IInstrument b)
		{
			// Same symbol and the same exchange string; a difference in either splits an
			// incremental refresh into groups.
			return a.Symbol == b.Symbol && a.SecurityExchangeString == b.SecurityExchangeString;
		}
		
		/// <summary>
		/// Refills the bound list with every registry key, placeholders and bare entries included,
		/// in the dictionary's key order.
		/// </summary>
		private static void OnSecuritiesUpdated()
		{
			using (Safe.LockInternal(SecuritiesSyncRoot))
			{
				_allSecuritiesList.Clear();
				foreach (string tradableSecuritySymbol in _securitiesBySymbol.Keys)
				{
					_allSecuritiesList.Add(tradableSecuritySymbol);
				}
			}
		}

		/// <summary>
		/// Publishes a security and dirties the caches only when its Id is new to _uiSecurities or
		/// held by an object that is not equal to it. It then raises the highest symbol position,
		/// records fractional mappings and raises the events outside the lock.
		/// </summary>
		private static void AddOrUpdateSecurity(IUiSecurity sec, bool added)
		{
			IUiSecurity existingSecurity;
			using (Safe.Lock(SecuritiesSyncRoot))
			{
				existingSecurity = _uiSecurities.Get(sec.Id);
				if (existingSecurity == null || !existingSecurity.Equals(sec)) 
				{
					DirtyAllOptimizedSecuritiesLists();
				}
				_uiSecurities.AddOrUpdate(sec);
			}
			
			//Last stock symbol position is important to know whether to get
			//incremental stock Symbol again when reconnecting with log file 
			//or not.
			long newPosition = sec.Position;
			if (newPosition > _lastSymbolPosition)
			{
				_lastSymbolPosition = newPosition;				
			}
			
			if (sec.IsFractional)
			{
				_fractionalUnderlyings[sec.Symbol] = sec.UnderlyingSymbol;
			}
			
			if (added)
			{
				if (SecurityAdded != null)
					SecurityAdded(sec);
			}
			
			if (SecurityAddedOrUpdated != null)
				SecurityAddedOrUpdated(sec);
		}
		
		private static WeightedSumUiSecurity CreateNewIndexUiSecurity(IInstrument instr)
		{
			return CreateNewIndexUiSecurity(instr.Symbol);
		}

		/// <summary>
		/// Builds a weighted-sum index from DataManager's composition, each constituent resolved or
		/// created as a placeholder and weighted by its theoretical quantity. A composition dated
		/// on a day other than the registry clock's current day puts a notice in StatusMessage.
		/// Without a composition, an error is logged and null returned.
		/// </summary>
		private static WeightedSumUiSecurity CreateNewIndexUiSecurity(string symbol)
		{
			// These could come by an IndexComposition message...
				
			IndexComposition indexComp = DataManager.GetIndexComposition(symbol);

			if(indexComp != null)
			{
				WeightedSumUiSecurity sec = new WeightedSumUiSecurity();
				sec.Symbol = symbol;
				sec.Formula = symbol;
				sec.IsOfficial = true;

				foreach(IndexStock indexStock in indexComp.IndexStocks)
				{
					IUiSecurity actSec = GetUiSecurityOrCreateRef(indexStock.Symbol);
					sec.AddSecurity(actSec, indexStock.TheoricalQty);
				}

				Log.Trace("Creating Index UISecurity for '{0}' using BM&F Bovespa's index composition", symbol);
				// The current day comes from the registry's ITimeSource, so this needs Init to
				// have set _context.
				if (indexComp.UpdateDate.Date != _context.Get<ITimeSource>().GetCurrentDateTime().Date)
				{
					string txt = Resources.IndexUpdateDate + " '" + indexComp.IndexCode + "': " + indexComp.UpdateDate.ToShortDateString() + ")";
					sec.StatusMessage = txt;
					Log.Trace(txt);
				}
				
				using (Safe.LockInternal(SecuritiesSyncRoot))
				{
					AssignUniqueIdAndRegister(sec);
				}
				return sec;
			}// Otherwise is unknown
			else
			{
				Log.Error("No UnderlyingInstruments found whe creating Index UiSecurity for '{0}'", symbol);
			}
			return null;
		}
		
		/// <summary>
		/// A numeric code is used as its own integer. A non-numeric code gets the next negative
		/// number in order of first appearance: "ABC" -1, then "XYZ" -2. Each code reaches here
		/// once, because GetOrCreateTradePartyByCode creates a party only for codes it has not
		/// cached.
		/// </summary>
		private static void AssignExchangeCode(TradeParty party, string exchangeCode)
		{
			party.ExchangeCode = exchangeCode;
			int exchangeCodeInt; 
			if (!int.TryParse(exchangeCode, NumberStyles.Integer, CultureInfo.InvariantCulture, out exchangeCodeInt))
			{
				//string is not numeric, assign an int to it
				lock (_exchangeCodeInts)
				{
					exchangeCodeInt = -_exchangeCodeInts.Count-1;
					_exchangeCodeInts.Add(exchangeCode, exchangeCodeInt);
				}
			}
			party.ExchangeCodeInt = exchangeCodeInt;
		}
		
		private static Dictionary<string, int> _exchangeCodeInts = new Dictionary<string, int>();
		#endregion
		#region Status Related Properties
		private static void CheckNewSecStatus(IUiSecurity sec)
		{
			// Called after status changes for one instrument and for each member of a group.
			if (sec.Status.IsSecurityAndGroupTrading)
			{
				//Invalida imediatamente o OpeningPx , OpeningQty e Imbalance dos
				//securities quando eles estão negociando.
				sec.OpeningPx = double.MinValue;
				sec.OpeningQty = double.MinValue;
				sec.Imbalance = double.NaN;

				if (sec is UiSecurity uiSec)
				{
					uiSec.InvokeOpeningPxOrQtyOrImbalanceUpdated();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Before adding any UiSecurity via one of this class's methods, check if the
		/// security exists...
		/// </summary>
		/// <param name="sec"></param>
		/// <returns></returns>
		private static bool SecurityExists(IUiSecurity sec, string operationDesc)
		{
			// Membership in _uiSecurities decides, not the symbol registry, so placeholders and
			// bare entries from the string overload stay unpublished by the handlers.
			if (!_uiSecurities.Contains(sec))
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Also moves DataManager.Date when the new time falls on a different day; callers pass
		/// only times later than the current clock.
		/// </summary>
		private static void SetCurrentDateTime(DateTime time)
		{
			_mdTimeSource.SetCurrentDateTime(time);
			if (DataManager.Date != time.Date)
			{
				DataManager.Date = time.Date;
			}
		}
	}
}
