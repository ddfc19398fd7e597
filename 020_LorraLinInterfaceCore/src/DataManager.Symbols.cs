using System.Collections.Generic;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Symbol info (EF14, handed on by FeedDataMngr), close and open prices and index compositions.
	/// </summary>
	internal static partial class DataManager
	{
		private static readonly object s_securitiesSyncRoot = new object();
		private static readonly Dictionary<string, StockInfo> s_stockInfos = new Dictionary<string, StockInfo>();
		private static readonly Dictionary<string, ISecurity> s_securities = new Dictionary<string, ISecurity>();
		private static readonly Dictionary<string, PriceInfo> s_priceInfos = new Dictionary<string, PriceInfo>();
		private static readonly Dictionary<string, IndexComposition> s_robotIndexCompositions = new Dictionary<string, IndexComposition>();
		private static readonly StockInfo s_defaultInfo = new StockInfo { Symbol = "" };
		private static readonly ISecurity s_defaultSecurity = new StockInfoSecurity(s_defaultInfo);
		private static readonly ISecurity s_unknownSecurity = new StockInfoSecurity(new StockInfo { Symbol = "?" });

		public static object SecuritiesSyncRoot
		{
			get { return s_securitiesSyncRoot; }
		}

		/// <summary>
		/// Keeps the symbol's info (a later one replaces it when overwrite is set); live tells info
		/// from the server apart from info loaded from the local cache.
		/// </summary>
		public static void AddSecurity(StockInfo info, bool overwrite, bool live)
		{
			if (string.IsNullOrEmpty(info.Symbol))
				return;
			using (Safe.Lock(s_securitiesSyncRoot))
			{
				if (!overwrite && s_stockInfos.ContainsKey(info.Symbol))
					return;
				s_stockInfos[info.Symbol] = info;
				s_securities[info.Symbol] = new StockInfoSecurity(info) { Id = s_securities.Count + 1 };
			}
			if (Log.HasTrace)
				Log.Trace("Symbol info {0} ({1}) from {2}", info.Symbol, info.MarketSegment, live ? "server" : "cache");
		}

		/// <summary>Forgets the symbol info; with clearIndexCompositions also the robot's index compositions.</summary>
		public static void ClearSecurities(bool clearIndexCompositions)
		{
			using (Safe.Lock(s_securitiesSyncRoot))
			{
				s_stockInfos.Clear();
				s_securities.Clear();
				if (clearIndexCompositions)
					s_robotIndexCompositions.Clear();
			}
			s_symbolsUpToDate = false;
		}

		public static StockInfo GetInfo(string symbol)
		{
			if (symbol == null)
				return null;
			using (Safe.Lock(s_securitiesSyncRoot))
			{
				StockInfo info;
				return s_stockInfos.TryGetValue(symbol, out info) ? info : null;
			}
		}

		public static StockInfo GetInfoOrDefault(string symbol)
		{
			return GetInfo(symbol) ?? s_defaultInfo;
		}

		public static bool HasInfo(string symbol)
		{
			return GetInfo(symbol) != null;
		}

		/// <summary>An empty info for a symbol not (yet) known.</summary>
		public static StockInfo DefaultInfo
		{
			get { return s_defaultInfo; }
		}

		public static List<StockInfo> AllStockInfos
		{
			get
			{
				using (Safe.Lock(s_securitiesSyncRoot))
					return s_stockInfos.Values.ToList();
			}
		}

		public static ISecurity GetSecurity(string symbol)
		{
			if (symbol == null)
				return null;
			using (Safe.Lock(s_securitiesSyncRoot))
			{
				ISecurity security;
				return s_securities.TryGetValue(symbol, out security) ? security : null;
			}
		}

		public static ISecurity GetSecurityOrDefault(string symbol)
		{
			return GetSecurity(symbol) ?? s_defaultSecurity;
		}

		public static ISecurity DefaultSecurity
		{
			get { return s_defaultSecurity; }
		}

		/// <summary>Template for a symbol the server does not know (callers clone it).</summary>
		public static ISecurity UnknownSecurity
		{
			get { return s_unknownSecurity; }
		}

		public static Dictionary<string, StockInfo> GetSecurities(SymbolType type)
		{
			using (Safe.Lock(s_securitiesSyncRoot))
				return s_stockInfos.Values.Where(info => GetSymbolType(info) == type).ToDictionary(info => info.Symbol);
		}

		public static int SecurityCount
		{
			get
			{
				using (Safe.Lock(s_securitiesSyncRoot))
					return s_stockInfos.Count;
			}
		}

		public static int GetNumSecurities()
		{
			return SecurityCount;
		}

		public static List<string> GetSymbolList(SymbolType type)
		{
			using (Safe.Lock(s_securitiesSyncRoot))
				return s_stockInfos.Values.Where(info => type == SymbolType.All || GetSymbolType(info) == type).Select(info => info.Symbol).OrderBy(s => s).ToList();
		}

		/// <summary>Null when the symbol is not known.</summary>
		public static SymbolType? GetSymbolType(this string symbol)
		{
			StockInfo info = GetInfo(symbol);
			return info == null ? (SymbolType?)null : GetSymbolType(info);
		}

		public static SymbolType GetSymbolType(this ISecurity security)
		{
			return GetSymbolType(security.Symbol) ?? SymbolType.Unknown;
		}

		/// <summary>The type from the exchange and market segment of the info.</summary>
		private static SymbolType GetSymbolType(StockInfo info)
		{
			if (info.Exchange == Exchange.Bovespa)
			{
				switch (info.MarketSegment)
				{
					case MarketSegmentEF.Cash:
					case MarketSegmentEF.ETF:
						return SymbolType.BvspStock;
					case MarketSegmentEF.Options:
						return SymbolType.BvspOption;
					case MarketSegmentEF.Index:
					case MarketSegmentEF.ETFIndex:
						return SymbolType.BvspIndex;
					case MarketSegmentEF.Fractional:
						return SymbolType.Fractionary;
				}
			}
			else if (info.Exchange == Exchange.BMF)
			{
				switch (info.MarketSegment)
				{
					case MarketSegmentEF.Future:
					case MarketSegmentEF.Forward:
						return string.IsNullOrEmpty(info.UnderlyingIndex) ? SymbolType.BmfFut : SymbolType.BmfIndexFut;
					case MarketSegmentEF.Options:
						return SymbolType.BmfOption;
					case MarketSegmentEF.FOptions:
						return SymbolType.BmfFOption;
					default:
						return SymbolType.BmfOther;
				}
			}
			return SymbolType.Unknown;
		}

		public static bool HasExchange(Exchange exchange)
		{
			using (Safe.Lock(s_securitiesSyncRoot))
				return s_stockInfos.Values.Any(info => info.Exchange == exchange);
		}

		public static bool HasUnknownSymbolType
		{
			get
			{
				using (Safe.Lock(s_securitiesSyncRoot))
					return s_stockInfos.Values.Any(info => GetSymbolType(info) == SymbolType.Unknown);
			}
		}

		#region Long minus short

		private static HashSet<string> s_longMinusShortCommodities;

		/// <summary>
		/// The symbol's spread is long minus short: every BMF symbol when the user config says so,
		/// else the commodities (symbol prefixes, e.g. DI1) it names.
		/// </summary>
		public static bool IsLongMinusShort(StockInfo info)
		{
			if (info == null || info.Symbol == null || Config.User == null)
				return false;
			if (Config.User.MakeAllBmfLongMinusShortEnabled && info.Exchange == Exchange.BMF)
				return true;
			if (!Config.User.MakeCommoditiesLongMinusShortEnabled)
				return false;
			HashSet<string> commodities = s_longMinusShortCommodities;
			if (commodities == null)
			{
				commodities = new HashSet<string>(Config.User.MakeCommoditiesLongMinusShortNames
					.Split(';').Select(name => name.Trim()).Where(name => name.Length != 0));
				s_longMinusShortCommodities = commodities;
			}
			return info.Symbol.Length >= 3 && commodities.Contains(info.Symbol.Substring(0, 3));
		}

		/// <summary>The commodity names changed: they are read again on the next check.</summary>
		public static void ResetLongMinusShortCommodities()
		{
			s_longMinusShortCommodities = null;
		}

		/// <summary>The dollar future (DOL) that matures first, from today on; null when none.</summary>
		public static StockInfo GetShortesDol()
		{
			System.DateTime today = System.DateTime.Today;
			using (Safe.Lock(s_securitiesSyncRoot))
				return s_stockInfos.Values
					.Where(info => info.Symbol.StartsWith("DOL") && info.MarketSegment == MarketSegmentEF.Future && info.MaturityDate >= today)
					.OrderBy(info => info.MaturityDate)
					.FirstOrDefault();
		}

		#endregion

		#region Prices

		private static PriceInfo GetOrCreatePriceInfo(string symbol)
		{
			PriceInfo info;
			if (!s_priceInfos.TryGetValue(symbol, out info))
			{
				info = new PriceInfo();
				s_priceInfos[symbol] = info;
			}
			return info;
		}

		private static void OnClosePriceUpdate(EFFixClient sender, EFPriceUpdateMsg msg)
		{
			lock (s_priceInfos)
				GetOrCreatePriceInfo(msg.StockSymbol).ClosePrice = msg.Price;
		}

		private static void OnOpenPriceUpdate(EFFixClient sender, EFPriceUpdateMsg msg)
		{
			lock (s_priceInfos)
				GetOrCreatePriceInfo(msg.StockSymbol).OpenPrice = msg.Price;
		}

		/// <summary>The symbol's close and open prices; null when none came.</summary>
		public static PriceInfo GetPriceInfo(string symbol)
		{
			if (symbol == null)
				return null;
			lock (s_priceInfos)
			{
				PriceInfo info;
				return s_priceInfos.TryGetValue(symbol, out info) ? info : null;
			}
		}

		/// <summary>Symbols with prices received.</summary>
		public static int PriceInfoCount
		{
			get
			{
				lock (s_priceInfos)
					return s_priceInfos.Count;
			}
		}

		/// <summary>The previous close the server sent; double.MinValue when none.</summary>
		public static double GetClosePrice(string symbol)
		{
			PriceInfo info = GetPriceInfo(symbol);
			return info == null ? double.MinValue : info.ClosePrice;
		}

		/// <summary>The day's opening price; double.MinValue when none.</summary>
		public static double GetOpenPrice(string symbol)
		{
			PriceInfo info = GetPriceInfo(symbol);
			return info == null ? double.MinValue : info.OpenPrice;
		}

		#endregion

		#region Rates

		private static readonly Dictionary<Commodity, SortedList<int, float>> s_rateCurves = new Dictionary<Commodity, SortedList<int, float>>();

		/// <summary>EF71: the commodity's rate curve (rate by work days) replaces the previous one.</summary>
		private static void OnRates(EFFixClient sender, EFRatesMsg msg)
		{
			var curve = new SortedList<int, float>();
			foreach (RateDU point in msg.RateDUs.Keys)
				curve[point.DU] = point.Rate;
			lock (s_rateCurves)
				s_rateCurves[msg.Commodity] = curve;
		}

		/// <summary>The commodity's rate curve (a copy); null when none came.</summary>
		public static SortedList<int, float> GetRates(Commodity commodity)
		{
			lock (s_rateCurves)
			{
				SortedList<int, float> curve;
				return s_rateCurves.TryGetValue(commodity, out curve) ? new SortedList<int, float>(curve) : null;
			}
		}

		/// <summary>
		/// The rate for the work days on the user's rate curve: a point of the curve or the line
		/// between the two points around it; null outside the curve or without one.
		/// </summary>
		public static float? GetRate(int workDays)
		{
			if (Config.User == null)
				return null;
			SortedList<int, float> curve = GetRates(Config.User.RateCurveCommodity);
			if (curve == null || curve.Count == 0)
				return null;
			float rate;
			if (curve.TryGetValue(workDays, out rate))
				return rate;
			IList<int> days = curve.Keys;
			for (int i = 1; i < days.Count; i++)
			{
				if (days[i] > workDays)
				{
					if (days[i - 1] > workDays)
						return null;
					float r0 = curve.Values[i - 1], r1 = curve.Values[i];
					return r0 + (r1 - r0) * (workDays - days[i - 1]) / (days[i] - days[i - 1]);
				}
			}
			return null;
		}

		#endregion

		#region Index compositions

		public static void AddIndexComposition(IndexComposition composition)
		{
			lock (s_robotIndexCompositions)
				s_robotIndexCompositions[composition.IndexCode] = composition;
		}

		/// <summary>The composition the robot server sent for the index.</summary>
		public static IndexComposition GetRobotIndexComposition(string indexCode)
		{
			if (indexCode == null)
				return null;
			lock (s_robotIndexCompositions)
			{
				IndexComposition composition;
				return s_robotIndexCompositions.TryGetValue(indexCode, out composition) ? composition : null;
			}
		}

		/// <summary>The composition loaded from the site (user config) for the index, else the robot's.</summary>
		public static IndexComposition GetIndexComposition(string indexCode)
		{
			IndexComposition site = Config.User != null ? Config.User.SiteIndexComposition : null;
			if (site != null && site.IndexCode == indexCode)
				return site;
			return GetRobotIndexComposition(indexCode);
		}

		#endregion
	}
}
