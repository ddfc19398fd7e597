/*
 * Exposes per-user settings as typed properties backed by an IConfig store, where each value lives
 * under a slash path such as "//Configuration/Ticket/..." and a default is supplied at read time
 * when the key is absent. Most properties read and write the store directly on every access, but a
 * few also keep a copy in a field (display time increments, symbol-list switch, warning-level
 * lists), so the field and the key are both written on set. Trading-day start and end times use
 * TimeSpan.MinValue to mean unset and fall back to application-wide values. Per-security times
 * come from the TimeConfigs list, which moves two older single keys into the list format when
 * read. Apart from the CultureInfo getter, every member that touches the store assumes _config has
 * been assigned first.
 */
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Timers;

namespace LorraLin.Interface.Core
{
	public partial class UserConfigSet : IConfigSet
	{
		#region Quick Order Constants

		/// <summary>
		/// Ids used to pick a quick order type; the next two are chained, so LongShort is 14 + 1 =
		/// 15 and SpreadPriceDif is 15 + 1 = 16, and changing the simple-order id shifts both.
		/// </summary>
		public const int QuickOrderSimpleOrderId = 14;
		public const int QuickOrderLongShortId = QuickOrderSimpleOrderId + 1;
		public const int QuickOrderSpreadPriceDifId = QuickOrderLongShortId + 1;
		public const int QuickOrderSwingTradeId = 79;
		public const int QuickOrderOnScheduleId = 34;
		public const int QuickOrderTwapId = 3;
		public const int QuickOrderIcebergId = 5;

		#endregion
		#region DI1 Constants

		/// <summary>
		/// One string of control names separated by single spaces.
		/// </summary>
		private const string Di1InvisibleControls = "FinancialLimit GainLoss MaxVolumeParticipation InvertSpread AddDirects RespectBookDepth MaxReplacement ShortLegTol CompensateCoef Proclaim PriceLimit FirstTradeAsLimPrice SpreadTwapEfafectHc MinQty SpreadCloseInterval";

		#endregion
		#region Sound Settings Nodes

		private const string SoundSettingsStrategiesTag = "Strategies";
		/// <summary>
		/// Evaluates to "/Strategies/" and is built from the private tag, so changing the tag
		/// changes this public value too.
		/// </summary>
		public const string SoundSettingsStrategiesTagWithSlash = "/" + SoundSettingsStrategiesTag + "/";

		#endregion
		private const string SoundSettingsRoot = "//Configuration/Sound/";

		/// <summary>
		/// These four events start with an empty handler, so they can be raised without a null
		/// check even when nobody has subscribed.
		/// </summary>
		public event Deleg<float> VirtualOrderListFontSizeChanged = delegate { };
		public event Deleg<int> VirtualOrderListRowHeightChanged = delegate { };

		public event Deleg<float> RealOrderListFontSizeChanged = delegate { };
		public event Deleg<int> RealOrderListRowHeightChanged = delegate { };

		/// <summary>
		/// Unlike the events above, these two have no initial handler and stay null until someone
		/// subscribes.
		/// </summary>
		public event DelegVoid TicketColorChanged;
		public event DelegVoid ClientAccountNamingUpdated;

		IConfig _config;
		/// <summary>
		/// Cache of the parsed CashQtyWarningLevelsString; null means it must be parsed again on
		/// the next read.
		/// </summary>
		List<double> _cashQtyWarningLevels;
		/// <summary>
		/// Cache of the parsed DefaultPercentCoefWarningLevelsString, cleared to null by that
		/// string's setter.
		/// </summary>
		List<double> _percentCoefWarningLevels;
		Dictionary<string, Color> _bookBrokerColors = new Dictionary<string, Color>();
		Dictionary<int, string> _shortCut = new Dictionary<int, string>();
		IList<CopyColumnSet> _voListCopyColumns;
		IList<CopyColumnSet> _roListCopyColumns;
		IList<CopyColumnSet> _reportCopyColumns;
		IList<CopyColumnSet> _parentOrdersCopyColumns;
		/// <summary>
		/// Kept in memory by DisplayTimeIncrementBvsp; its getter reads only this field, never the
		/// store key.
		/// </summary>
		TimeSpan _displayTimeIncrementBvsp;
		TimeSpan _displayTimeIncrementBmf;
		TimeSpan _dtgCellFormattingWarningTime;
		/// <summary>
		/// Held only in memory: RobotTimeDif never reads or writes the store.
		/// </summary>
		int _robotTimeDif;

		VoQuickOrderNode _quickOrderPrefs;

		string _traderId;
		string _userRole;
		string _defaultClientName;
		TradingClient _defaultClient;

		bool _isRestricted;
		bool _preventRealOrderManualChangeToFalse;

		bool _assignNumberToLogItems;

		bool _useLocalExecCoef = false;

		bool _simplifyStatusMsgForRobotOrders = false;

		bool _disableSymbolLists = false;
		bool _automaticallySetSymbolType;
		bool _saveMdLog;
		int _maxPastStatusCount;
		double _maxDiff;
		SymbolType _defaultSymbolType;
		DictionarySet<SymbolType> _hideSecurityTypes;
		HashSet<string> _visitedImprovementHashes;
		HashSet<string> _visitedImprovementUrls;
		IList<HighlightInfo> _voHighlightInfos;
		int _lastQuickOrderId;

		/// <summary>
		/// Static, so its value is shared by every UserConfigSet instance rather than held per
		/// user.
		/// </summary>
		static bool s_blockNewOrderIfAnySymbolIsUnknownFactoryDefault;

		bool _showVirtualOrderIdOnAllLines;
		bool _showClientOnAllLines;
		bool _showValuesOnAllLines;
		bool _showTotalQtyInParentheses;

		bool _biAcceptNewAssignsToCurrentUser;
		/// <summary>
		/// Starts at -1 before any user id has been assigned.
		/// </summary>
		int _userId = -1;
		int _confAveragePricePrecision;
		int _execCoefPxPrecision;

		Color _dtgRowBackColor;
		Color _dtgBiRowBackColor;
		Color _dtgBiBuyRowBackColor;
		Color _dtgBiSellRowBackColor;
		Color _dtgAltRowBackColor;

		Color _quotesDtgRowBackColor;
		Color _quotesDtgAltRowBackColor;

		Color _oddRowBackColor;
		Color _evenRowBackColor;

		/// <summary>
		/// Serves only as the fallback for PreventStrategyAutoChange when its key is absent from
		/// the store; it is not persisted.
		/// </summary>
		bool _preventStrategyAutoChangeDefailt;

		bool _highlightVirtualOrderQtyChange;
		bool _highlightVirtualOrderQtyChangeFullRow;
		double _highlightVirtualOrderQtyChangeTime;
		bool _highlightVirtualOrderMarketCoefChange;
		bool _highlightVirtualOrderSelCoefChange;
		double _highlightVirtualOrderMarketCoefChangeTime;
		double _highlightVirtualOrderSelCoefChangeTime;

		bool _useGainColorScale;

		bool _useOrderSideForeColor;
		bool _useOrderSideBackColor;
		bool _useOrderSideInSymbolColumn;

		Color _orderSideBuyForeColor;
		Color _orderSideSellForeColor;

		Color _orderSideBuyBackColor;
		Color _orderSideSellBackColor;

		bool _intradayPositionReversionUseCounterPx;

		bool _showRejections = true;
		bool _limitNumberOfOrdersInMultiEdit = true;

		bool _biPopUp = true;

		#region Sound Configuration Members

		int _logItemsMaxColumns = 2;

		double _maxShowBvspMinMultiplierDefault = 10;

		/// <summary>
		/// Kept sorted by its string key.
		/// </summary>
		SortedDictionary<string, SoundSetting> _soundSettingsCache = new SortedDictionary<string, SoundSetting>();

		#endregion

		DictionarySet<UiStrategy> _invisibleStrategies = new DictionarySet<UiStrategy>();
		bool _showServerStatusChanges = true;

		public UserConfigSet()
		{
			// The constructor does nothing except call Reset.
			Reset();
		}

		/// <summary>
		/// Culture name for the user interface; only this getter tolerates a missing store and
		/// returns null when _config is unset, while the setter still needs _config.
		/// </summary>
		public string CultureInfo
		{
			get
			{
				if (_config == null)
				{
					return null;
				}
				return _config.GetString("//Configuration/CultureInfo", Config.Application.LanguageDefault);
			}

			set
			{
				_config.SetString("//Configuration/CultureInfo", value);
			}
		}


		public string ReportCultureInfo
		{
			get
			{
				// Falls back to the CultureInfo property rather than a constant, so the chain is:
				// report key, then the user culture key, then the application language default.
				return _config.GetString("//Configuration/Report/CultureInfo", CultureInfo);
			}

			set
			{
				_config.SetString("//Configuration/Report/CultureInfo", value);
			}
		}


		public string ImportCultureInfo
		{
			get
			{
				// Unlike the report culture, this falls back straight to the application language
				// default and ignores the user culture.
				return _config.GetString("//Configuration/Excel/CultureInfo", Config.Application.LanguageDefault);
			}

			set
			{
				_config.SetString("//Configuration/Excel/CultureInfo", value);
			}
		}


		public RoundingOptions GenerateIndexStocksDefaultFracType
		{
			get
			{
				return _config.GetEnum("//Configuration/GenerateIndexStocks/FracType", RoundingOptions.NoRounding);
			}

			set
			{
				_config.SetEnum("//Configuration/GenerateIndexStocks/FracType", value);
			}
		}


		public RoundingOptions PriceRangeRoundingOption
		{
			get
			{
				return _config.GetEnum("//Configuration/Ticket/PriceRangeRoundingOption", RoundingOptions.RoundConservative);
			}

			set
			{
				_config.SetEnum("//Configuration/Ticket/PriceRangeRoundingOption", value);
			}
		}


		public RoundingOptions ImportPriceRoundingOption
		{
			get
			{
				return _config.GetEnum("//Configuration/Import/PriceRoundingOption", RoundingOptions.RoundConservative);
			}

			set
			{
				_config.SetEnum("//Configuration/Import/PriceRoundingOption", value);
			}
		}


		public RoundingOptions ImportQtyRoundingOption
		{
			get
			{
				return _config.GetEnum("//Configuration/Import/QtyRoundingOption", RoundingOptions.RoundToNearest);
			}

			set
			{
				_config.SetEnum("//Configuration/Import/QtyRoundingOption", value);
			}
		}


		#region Application maintenance

		internal TimeSpan AutoDisconnectTime
		{
			get
			{
				// If no value is stored, the default is 3 hours 1 minute.
				return _config.GetTime("//Configuration/Maintenance/AutoDisconnectTime", new TimeSpan(3, 1, 0));  // 3:01 a.m.
			}

			set
			{
				_config.SetTime("//Configuration/Maintenance/AutoDisconnectTime", value);
			}
		}

		public bool ResetApplication
		{
			get
			{
				return _config.GetBool("//Configuration/Maintenance/ResetApplicationOnResetTime", true);
			}

			set
			{
				_config.SetBool("//Configuration/Maintenance/ResetApplicationOnResetTime", value);
			}
		}

		public bool DisableToolTipAndDragDrops
		{
			get
			{
				return _config.GetBool("//Configuration/Maintenance/DisableToolTipAndDragDrops", false);
			}

			set
			{
				_config.SetBool("//Configuration/Maintenance/DisableToolTipAndDragDrops", value);
			}
		}

		public bool DisableGridCustomTooltips
		{
			get
			{
				return _config.GetBool("//Configuration/Maintenance/DisableGridCustomTooltips", false);
			}

			set
			{
				_config.SetBool("//Configuration/Maintenance/DisableGridCustomTooltips", value);
			}
		}

		public int PerformanceInfoCount
		{
			get
			{
				// Count and Interval are two separately named values kept under the same
				// PerformanceInfo node; the second argument picks which one.
				return _config.GetInt("//Configuration/Maintenance/PerformanceInfo", "Count", 12);
			}

			set
			{
				_config.SetInt("//Configuration/Maintenance/PerformanceInfo", "Count", value);
			}
		}

		public decimal PerformanceInfoInterval
		{
			get
			{
				return _config.GetDecimal("//Configuration/Maintenance/PerformanceInfo", "Interval", 5);
			}

			set
			{
				_config.SetDecimal("//Configuration/Maintenance/PerformanceInfo", "Interval", value);
			}
		}
		#endregion

		#region Application configuration

		/// <summary>
		/// Raw stored value with no fallback: returns TimeSpan.MinValue when the key is absent, so
		/// callers can tell an unset user value from the application default.
		/// </summary>
		public TimeSpan EffectiveEndOfTradingDayDirectBvsp
		{
			get
			{
				return _config.GetTime("//Configuration/Ticket/EndTimeDefault", TimeSpan.MinValue);
			}

			set
			{
				// Delegates to the effective setter so both properties share one rule for writing
				// or removing the key.
				EffectiveEndOfTradingDayBvsp = value;
			}
		}

		public TimeSpan EffectiveEndOfTradingDayBvsp
		{
			get
			{
				// TimeSpan.MinValue is the unset marker: a missing key returns it, and the getter
				// then replaces it with the application-wide end of day.
				TimeSpan t = _config.GetTime("//Configuration/Ticket/EndTimeDefault", TimeSpan.MinValue);
				if (t == TimeSpan.MinValue)
				{
					return Config.Application.EffectiveEndOfTradingDay;
				}

				return t;
			}

			set
			{
				// Assigning TimeSpan.MinValue removes the key instead of storing the marker, so
				// afterwards the Direct getter gives MinValue and this getter gives the
				// application default.
				if (value != TimeSpan.MinValue)
				{
					_config.SetTime("//Configuration/Ticket/EndTimeDefault", value);
				}
				else
				{
					_config.RemoveKey("//Configuration/Ticket/EndTimeDefault");
				}
			}
		}

		/// <summary>
		/// Same raw-read pattern as the BVSP variant, on the separate EndTimeDefaultBmf key.
		/// </summary>
		public TimeSpan EffectiveEndOfTradingDayDirectBmf
		{
			get
			{
				return _config.GetTime("//Configuration/Ticket/EndTimeDefaultBmf", TimeSpan.MinValue);
			}

			set
			{
				EffectiveEndOfTradingDayBmf = value;
			}
		}

		public TimeSpan EffectiveEndOfTradingDayBmf
		{
			get
			{
				// With no user key, the BMF end of day comes from the application's own BMF value,
				// not the BVSP one.
				TimeSpan t = _config.GetTime("//Configuration/Ticket/EndTimeDefaultBmf", TimeSpan.MinValue);
				if (t == TimeSpan.MinValue)
				{
					return Config.Application.EffectiveEndOfTradingDayBMF;
				}

				return t;
			}

			set
			{
				if (value != TimeSpan.MinValue)
				{
					_config.SetTime("//Configuration/Ticket/EndTimeDefaultBmf", value);
				}
				else
				{
					_config.RemoveKey("//Configuration/Ticket/EndTimeDefaultBmf");
				}
			}
		}

		/// <summary>
		/// Raw read of the BVSP start-time key, giving TimeSpan.MinValue when it is unset.
		/// </summary>
		public TimeSpan EffectiveStartOfTradingDayDirectBvsp
		{
			get
			{
				return _config.GetTime("//Configuration/Ticket/StartTimeDefault", TimeSpan.MinValue);
			}

			set
			{
				EffectiveStartOfTradingDayBvsp = value;
			}
		}

		public TimeSpan EffectiveStartOfTradingDayBvsp
		{
			get
			{
				// Falls back to the application start of day when the key is missing.
				TimeSpan t = _config.GetTime("//Configuration/Ticket/StartTimeDefault", TimeSpan.MinValue);
				if (t == TimeSpan.MinValue)
				{
					return Config.Application.StartOfTradingDay;
				}

				return t;
			}

			set
			{
				// Same remove-on-MinValue rule as the end-time setters.
				if (value != TimeSpan.MinValue)
				{
					_config.SetTime("//Configuration/Ticket/StartTimeDefault", value);
				}
				else
				{
					_config.RemoveKey("//Configuration/Ticket/StartTimeDefault");
				}
			}
		}

		/// <summary>
		/// Raw read of the BMF start-time key; its setter goes through the effective property.
		/// </summary>
		public TimeSpan EffectiveStartOfTradingDayDirectBmf
		{
			get
			{
				return _config.GetTime("//Configuration/Ticket/StartTimeDefaultBmf", TimeSpan.MinValue);
			}

			set
			{
				EffectiveStartOfTradingDayBmf = value;
			}
		}

		public TimeSpan EffectiveStartOfTradingDayBmf
		{
			get
			{
				// Falls back to the application BMF start of day when the key is missing.
				TimeSpan t = _config.GetTime("//Configuration/Ticket/StartTimeDefaultBmf", TimeSpan.MinValue);
				if (t == TimeSpan.MinValue)
				{
					return Config.Application.StartOfTradingDayBMF;
				}

				return t;
			}

			set
			{
				if (value != TimeSpan.MinValue)
				{
					_config.SetTime("//Configuration/Ticket/StartTimeDefaultBmf", value);
				}
				else
				{
					_config.RemoveKey("//Configuration/Ticket/StartTimeDefaultBmf");
				}
			}
		}

		/// <summary>
		/// Scans the time configurations in stored order and returns the safe start time of the
		/// first entry that matches; if none match it returns TimeSpan.MinValue, the same unset
		/// marker used above.
		/// </summary>
		public TimeSpan GetStartTime(StockInfo info)
		{
			// TimeConfigs rebuilds its list from the store on each access, and that access can
			// also migrate older keys, so reading it once into a local avoids doing this twice.
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.SafeStartTime;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// Uses the same first-match rule as GetStartTime, so the description it returns comes from
		/// the same entry that supplied the time; it returns null when nothing matches.
		/// </summary>
		internal string GetStartTimeSource(StockInfo info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.ShortDescription;
				}
			}
			return null;
		}


		/// <summary>
		/// Mirrors GetStartTime but returns SafeEndTime, or TimeSpan.MinValue when no entry
		/// matches.
		/// </summary>
		public TimeSpan GetEndTime(StockInfo info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.SafeEndTime;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// Returns the short description of the first matching entry, the same one GetEndTime uses,
		/// or null.
		/// </summary>
		internal string GetEndTimeSource(StockInfo info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.ShortDescription;
				}
			}
			return null;
		}


		/// <summary>
		/// Overload for ISecurity that uses the same first-match scan as the StockInfo version.
		/// </summary>
		public TimeSpan GetStartTime(ISecurity info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.SafeStartTime;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// ISecurity form of GetEndTime, giving TimeSpan.MinValue when no entry matches.
		/// </summary>
		public TimeSpan GetEndTime(ISecurity info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.SafeEndTime;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// ISecurity form of the end-time source lookup; it returns null when no entry matches.
		/// </summary>
		internal string GetEndTimeSource(ISecurity info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.ShortDescription;
				}
			}
			return null;
		}

		/// <summary>
		/// ISecurity form of the start-time source lookup; it returns null when no entry matches.
		/// </summary>
		internal string GetStartTimeSource(ISecurity info)
		{
			var configs = TimeConfigs;
			foreach (var conf in configs)
			{
				if (conf.Match(info))
				{
					return conf.ShortDescription;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a fresh list on every get, so changes to the returned list are not stored until
		/// it is assigned back through the setter.
		/// </summary>
		internal IList<SecurityInfoTimeConfig> TimeConfigs
		{
			get
			{
				var list = new List<SecurityInfoTimeConfig>();
				// Each child under Times becomes one SecurityInfoTimeConfig, which loads itself
				// from its child node; if nothing is returned, the list starts empty.
				var timeConfigs = _config.BuildConfigsForKeysIn("//Configuration/Ticket/Times", true);
				if (timeConfigs != null)
				{
					foreach (var timeConf in timeConfigs)
					{
						var tc = new SecurityInfoTimeConfig();
						tc.Load(timeConf);
						list.Add(tc);
					}
				}
				bool changed = false;
				// An older single end-of-day key for DI1 futures; if present, it is turned into a
				// DI1 entry appended after the stored entries, so a stored entry that also matches
				// wins in the first-match lookups.
				var di1 = _config.GetTime("//Configuration/Ticket/EffectiveEndOfTradingDayDiFuture", TimeSpan.MinValue);
				if (di1 != TimeSpan.MinValue)
				{
					//we clear this key, moving it to the new key format:
					_config.RemoveKey("//Configuration/Ticket/EffectiveEndOfTradingDayDiFuture");
					// The DI1 entry is built from the end time alone, giving it the same shape as
					// the stored entries.
					var tc = new SecurityInfoTimeConfig(Commodity.DI1, di1);
					list.Add(tc);
					changed = true;
				}

				// Same migration for the older dollar-future key, which becomes a DOL entry.
				var di3 = _config.GetTime("//Configuration/Ticket/EffectiveEndOfTradingDayDolarFuture", TimeSpan.MinValue);
				if (di3 != TimeSpan.MinValue)
				{
					//we clear this key, moving it to the new key format:
					_config.RemoveKey("//Configuration/Ticket/EffectiveEndOfTradingDayDolarFuture");
					var tc = new SecurityInfoTimeConfig(Commodity.DOL, di3);
					list.Add(tc);
					changed = true;
				}
				// Writing back only when a legacy key was found keeps plain reads from rewriting
				// the store; because both legacy keys were removed above, this write happens at
				// most once.
				if (changed)
				{
					// save the new structure if anything's changed
					TimeConfigs = list;
				}
				return list;
			}

			set
			{
				// Clears the whole Times node first, so the stored list is replaced rather than
				// merged; a null value throws in the loop after the clear has already run.
				_config.ClearKey("//Configuration/Ticket/Times");
				foreach (var v in value)
				{
					// Gets a node under Times/Time for each entry and lets that entry save itself
					// into it.
					var conf = _config.BuildConfigForKey("//Configuration/Ticket/Times/Time", true, true, true);
					v.Save(conf);
				}
			}
		}

		public int RobotTimeDif
		{
			get
			{
				return _robotTimeDif;
			}
			set
			{
				_robotTimeDif = value;
			}
		}

		internal TimeSpan DisplayTimeIncrementBvsp
		{
			get
			{
				return _displayTimeIncrementBvsp;
			}
			set
			{
				// Writes the store and then the field; the getter above sees only the field.
				_config.SetTime("//Configuration/Market/BVSP/DisplayTimeIncrement", value);
				_displayTimeIncrementBvsp = value;
			}
		}

		internal TimeSpan DisplayTimeIncrementBmf
		{
			get
			{
				return _displayTimeIncrementBmf;
			}
			set
			{
				// Same pattern as BVSP: the store is updated for persistence and the field serves
				// the getter.
				_config.SetTime("//Configuration/Market/BMF/DisplayTimeIncrement", value);
				_displayTimeIncrementBmf = value;
			}
		}

		public bool ShowOnlineHelpOnTicket
		{
			get { return _config.GetBool("//Configuration/Ticket/ShowOnlineHelp", true); }
			set { _config.SetBool("//Configuration/Ticket/ShowOnlineHelp", value); }
		}

		public bool PreventStrategyAutoChange
		{
			// When the key is missing, the fallback is the in-memory default set through
			// PreventStrategyAutoChangeDefailt, not a constant.
			get { return _config.GetBool("//Configuration/Ticket/PreventStrategyAutoChange", _preventStrategyAutoChangeDefailt); }
			set { _config.SetBool("//Configuration/Ticket/PreventStrategyAutoChange", value); }
		}

		public bool PreventStrategyAutoChangeDefailt
		{
			get { return _preventStrategyAutoChangeDefailt; }
			set { _preventStrategyAutoChangeDefailt = value; }
		}

		public bool RequestHighFreqyHeartbeats
		{
			get { return _config.GetBool("//Configuration/Ticket/RequestHighFreqyHeartbeats", false); }
			set { _config.SetBool("//Configuration/Ticket/RequestHighFreqyHeartbeats", value); }
		}

		public bool AllowTicketResize
		{
			get { return _config.GetBool("//Configuration/Ticket/AllowTicketResize", false); }
			set { _config.SetBool("//Configuration/Ticket/AllowTicketResize", value); }
		}

		public int MaxReplacementDefault
		{
			// A missing key gives 1000.
			get { return _config.GetInt("//Configuration/Ticket/MaxReplacementDefault", 1000); }
			set { _config.SetInt("//Configuration/Ticket/MaxReplacementDefault", value); }
		}

		public int JumpQtyDefault
		{
			// A missing key gives 500.
			get { return _config.GetInt("//Configuration/Ticket/JumpQtyDefault", 500); }
			set { _config.SetInt("//Configuration/Ticket/JumpQtyDefault", value); }
		}

		public int DiffTolerancePortfolioUpdateCashDefault
		{
			get { return _config.GetInt("//Configuration/Ticket/DiffTolerancePortfolioUpdateCashDefault", 10); }
			set { _config.SetInt("//Configuration/Ticket/DiffTolerancePortfolioUpdateCashDefault", value); }
		}

		public bool EnableImprovementsIfChecked
		{
			get { return _config.GetBool("//Configuration/Config/EnableImprovementsIfChecked", true); }
			set { _config.SetBool("//Configuration/Config/EnableImprovementsIfChecked", value); }
		}

		public bool HeartbeatAbscenceAlert
		{
			get { return _config.GetBool("//Configuration/Config/HeartbeatAbscenceAlert", false); }
			set { _config.SetBool("//Configuration/Config/HeartbeatAbscenceAlert", value); }
		}

		#region Ticket layout

		public int PartialQtyDefault
		{
			// The fallback comes from application config, so changing the application default
			// affects every user who has not stored a value.
			get { return _config.GetInt("//Configuration/Ticket/PartialQtyDefault", Config.Application.PartialQtyDefault); }
			set { _config.SetInt("//Configuration/Ticket/PartialQtyDefault", value); }
		}

		public int MaxShowsDefault
		{
			get { return _config.GetInt("//Configuration/Ticket/MaxShowsDefault", Config.Application.MaxShowsDefault); }
			set { _config.SetInt("//Configuration/Ticket/MaxShowsDefault", value); }
		}

		public Color TicketBuyBorder
		{
			// Each ticket color setter below stores the value and then calls
			// EmitTicketColorChanged; the getters supply fixed defaults when nothing is stored.
			get { return _config.GetColor("//Configuration/Ticket/Buy/Border", Color.FromArgb(50, 117, 212)); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Buy/Border", value);
				EmitTicketColorChanged();
			}
		}

		public Color TicketBuyBackground
		{
			get { return _config.GetColor("//Configuration/Ticket/Buy/Background", Color.White); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Buy/Background", value);
				EmitTicketColorChanged();
			}
		}

		public Color TicketSellBorder
		{
			get { return _config.GetColor("//Configuration/Ticket/Sell/Border", Color.FromArgb(229, 65, 65)); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Sell/Border", value);
				EmitTicketColorChanged();
			}
		}

		public Color TicketSellBackground
		{
			get { return _config.GetColor("//Configuration/Ticket/Sell/Background", Color.White); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Sell/Background", value);
				EmitTicketColorChanged();
			}
		}

		public Color TicketSpreadBorder
		{
			get { return _config.GetColor("//Configuration/Ticket/Spread/Border", Color.LightGray); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Spread/Border", value);
				EmitTicketColorChanged();
			}
		}

		public Color TicketSpreadBackground
		{
			get { return _config.GetColor("//Configuration/Ticket/Spread/Background", Color.White); }
			set
			{
				_config.SetColor("//Configuration/Ticket/Spread/Background", value);
				EmitTicketColorChanged();
			}
		}

		public bool AlertOfModuleErrorsOnTicketDisplay
		{
			get { return _config.GetBool("//Configuration/Ticket/AlertOfModuleErrorsOnTicketDisplay", false); }
			set { _config.SetBool("//Configuration/Ticket/AlertOfModuleErrorsOnTicketDisplay", value); }
		}

		public bool TicketShowValidationErrorOnMsgBox
		{
			get { return _config.GetBool("//Configuration/Ticket/TicketShowValidationErrorOnMsgBox", true); }
			set { _config.SetBool("//Configuration/Ticket/TicketShowValidationErrorOnMsgBox", value); }
		}
		#endregion
		public bool AllowCmbClientEditForRestrictedUsers
		{
			get { return _config.GetBool("//Configuration/Ticket/AllowCmbClientEditForRestrictedUsers", false); }
			set { _config.SetBool("//Configuration/Ticket/AllowCmbClientEditForRestrictedUsers", value); }
		}

		public bool AllRobotTicketsAsTopMost
		{
			get { return _config.GetBool("//Configuration/Ticket/AllRobotTicketsAsTopMost", false); }
			set { _config.SetBool("//Configuration/Ticket/AllRobotTicketsAsTopMost", value); }
		}

		public bool SuppressUsernameFromTickets
		{
			get { return _config.GetBool("//Configuration/Ticket/SuppressUsername", false); }
			// Anyone can read this flag, but only code in the same assembly can change it.
			internal set { _config.SetBool("//Configuration/Ticket/SuppressUsername", value); }
		}

		public bool CurrentTimeToStartTime
		{
			get { return _config.GetBool("//Configuration/Ticket/CurrentTimeToStartTime", false); }
			internal set { _config.SetBool("//Configuration/Ticket/CurrentTimeToStartTime", value); }
		}

		public TimeSpan AddToMarketOnCloseOrderEndTime
		{
			// The stored key name differs from the property name; renaming the key would leave
			// existing stored values unreadable and the getter would return its 30-minute default.
			get { return _config.GetTime("//Configuration/Ticket/AddOrdersFinalTime", new TimeSpan(0, 30, 0)); }
			internal set { _config.SetTime("//Configuration/Ticket/AddOrdersFinalTime", value); }
		}

		public TimeSpan SubtractStartTimeMarketOnReserved
		{
			// Stored under the SubtractStartTimeAuction key, with a 15-minute default.
			get { return _config.GetTime("//Configuration/Ticket/SubtractStartTimeAuction", new TimeSpan(0, 15, 0)); }
			internal set { _config.SetTime("//Configuration/Ticket/SubtractStartTimeAuction", value); }
		}

		/// <summary>
		/// The getter returns only the field; the setter updates both the field and the store key.
		/// </summary>
		public bool DisableSymbolLists
		{
			get
			{
				return _disableSymbolLists;
			}
			internal set
			{
				_disableSymbolLists = value;
				_config.SetBool("//Configuration/Ticket/DisableSymbolLists", value);
			}
		}
		#endregion

		#region Warning settings

		public string CashQtyWarningLevelsString
		{
			// Semicolon-separated numbers; the default parses to 100000, 1000000, 5000000 and
			// 10000000.
			get { return _config.GetString("//Configuration/Ticket/Warnings/CashQtyLevels", "100000; 1000000; 5000000; 10000000"); }
			set
			{
				// Clearing the cache before storing makes the next CashQtyWarningLevels read parse
				// the new string.
				_cashQtyWarningLevels = null;
				_config.SetString("//Configuration/Ticket/Warnings/CashQtyLevels", value);
			}
		}

		public string DefaultPercentCoefWarningLevelsString
		{
			// The default "2; 5; 20" parses to the list 2, 5, 20.
			get { return _config.GetString("//Configuration/Ticket/Warnings/PercentCoefLevels", "2; 5; 20"); }
			set
			{
				_percentCoefWarningLevels = null;
				_config.SetString("//Configuration/Ticket/Warnings/PercentCoefLevels", value);
			}
		}
		#endregion

		#region Robot Id Settings

		public string DefaultRobotId
		{
			// Returns null when no default robot id has been stored.
			get { return _config.GetString("//Configuration/Ticket/RobotId/Default", null); }
			set { _config.SetString("//Configuration/Ticket/RobotId/Default", value); }
		}

		public string EnteringFirmName
		{
			get { return _config.GetString("//Configuration/Ticket/RobotId/EnteringFirmName", null); }
			set { _config.SetString("//Configuration/Ticket/RobotId/EnteringFirmName", value); }
		}

		public string RememberLastRobotId
		{
			// Stored as a string, not a bool; RememberLastRobotIdDefault is the separate bool
			// setting.
			get { return _config.GetString("//Configuration/Ticket/RobotId/RememberLast", null); }
			set { _config.SetString("//Configuration/Ticket/RobotId/RememberLast", value); }
		}

		public bool CopyRobotIdOnResend
		{
			get { return _config.GetBool("//Configuration/Ticket/RobotId/CopyOnResend", true); }
			set { _config.SetBool("//Configuration/Ticket/RobotId/CopyOnResend", value); }
		}

		public bool RememberLastRobotIdDefault
		{
			get { return _config.GetBool("//Configuration/Ticket/RobotId/RememberLastRobotIdDefault", true); }
			set { _config.SetBool("//Configuration/Ticket/RobotId/RememberLastRobotIdDefault", value); }
		}

		public bool AutoAssignRobot
		{
			get { return _config.GetBool("//Configuration/Ticket/RobotId/AutoAssignRobot", false); }
			set { _config.SetBool("//Configuration/Ticket/RobotId/AutoAssignRobot", value); }
		}
		#endregion

		/// <summary>
		/// Parsed list of cash-quantity warning levels, cached after the first successful parse.
		/// </summary>
		public List<double> CashQtyWarningLevels
		{
			get
			{
				// The field is read into a local once, so a concurrent reset to null cannot change
				// the value between the check and the return.
				var warnings = _cashQtyWarningLevels;
				if (warnings != null)
				{
					return warnings;
				}
				// Parsing happens under the store's sync root; the fast path above returns the
				// cached list without taking the lock.
				using (Safe.LockInternal(_config.SyncRoot))
				{
					string warningSetting = CashQtyWarningLevelsString;
					// Each piece between semicolons is trimmed and parsed with the invariant
					// culture, so "100000; 1000000" gives 100000 and 1000000 whatever the user's
					// culture; an empty piece, such as one after a trailing ';', makes
					// double.Parse throw FormatException and nothing is cached.
					string[] buffer = warningSetting.Split(';');
					warnings = new List<double>(buffer.Length);
					foreach (string s in buffer)
					{
						warnings.Add(double.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture));
					}
					_cashQtyWarningLevels = warnings;
					return warnings;
				}
			}
			set
			{
				// Writes through CashQtyWarningLevelsString, whose setter clears the cache, so the
				// list is parsed again from the stored string on the next read; numbers are
				// formatted with the invariant culture to match the parser.
				CashQtyWarningLevelsString = value.PrintEnumerable("; ", d => d.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Same cached parse as CashQtyWarningLevels, applied to the percent-coefficient string.
		/// </summary>
		public List<double> PercentCoefWarningLevels
		{
			get
			{
				// A single read of the field into a local guards against it being reset to null
				// concurrently, as in the cash version.
				var warnings = _percentCoefWarningLevels;
				if (warnings != null)
				{
					return warnings;
				}
				using (Safe.LockInternal(_config.SyncRoot))
				{
					string warningSetting = DefaultPercentCoefWarningLevelsString;
					// Splitting on ';' and parsing with the invariant culture turns "2; 5; 20"
					// into 2, 5, 20; an unparsable piece throws and leaves the cache empty.
					string[] buffer = warningSetting.Split(';');
					warnings = new List<double>(buffer.Length);
					foreach (string s in buffer)
					{
						warnings.Add(double.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture));
					}
					_percentCoefWarningLevels = warnings;
					return warnings;
				}
			}
			set
			{
				// Goes through the string setter, which nulls the cache, so the next read parses
				// the new text.
				DefaultPercentCoefWarningLevelsString = value.PrintEnumerable("; ", d => d.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		public bool TicketFatFingerEnabled
		{
			// A missing key gives true.
			get { return _config.GetBool("//Configuration/Ticket/FatFinger/Enabled", true); }
			set { _config.SetBool("//Configuration/Ticket/FatFinger/Enabled", value); }
		}

		public bool TicketFatFingerBlockOnError
		{
			// The fallback is the application-level default rather than a constant.
			get { return _config.GetBool("//Configuration/Ticket/FatFinger/BlockOnError", Config.Application.TicketFatFingerBlockOnErrorDefault); }
			set { _config.SetBool("//Configuration/Ticket/FatFinger/BlockOnError", value); }
		}
	}
}
