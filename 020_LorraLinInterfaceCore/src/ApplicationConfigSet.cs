/*
 * Holds the trading interface's settings and serves them to the rest of the application through
 * one object. Some settings live only in fields, with defaults given in the declarations or the
 * constructor and changed by callers at startup. Others are read from and written to an IConfig by
 * XPath-style key on every access, with a fallback default given at each call. Load must run
 * before the config-backed members are used, because it attaches the config and fills the values
 * cached in fields. Some setters also push the new value to other components, and the class keeps
 * in-memory registries of enabled strategies, ignored permissions and disabled symbol, import and
 * execution types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Globalization;

using LorraLin.Common.Containers;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Common.Config;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core {
	/// <summary>
	/// Implements IConfigSet. Properties that use _config write through to it at once, so their
	/// changes reach the document immediately rather than at a later save.
	/// </summary>
	public class ApplicationConfigSet : IConfigSet {
		/// <summary>
		/// Null until Load assigns it. Every config-backed member reads and writes through this one
		/// object, so all of them see each other's changes at once.
		/// </summary>
		private IConfig _config;
		private int _maxShowsDefault;
		private int _partialQtyDefault = 500;
		/// <summary>
		/// Cached copy of ReceiveLatencyWarning converted by ToTicks into 100-nanosecond ticks. It
		/// is zero until Load or the ReceiveLatencyWarning setter fills it.
		/// </summary>
		private long _receiveLatencyWarningTicks;
		/// <summary>
		/// Kept in memory only, unlike NumRecentTradersToKeep, which is stored in the config.
		/// </summary>
		private int _numRecentAddressesToKeep = 5;
		/// <summary>
		/// Combined with _configPath by AppConfigRelativePathAndFilename to give the relative
		/// location of the settings file.
		/// </summary>
		private string _appConfigFilename = "algotrading_interface.config";
		private string _configPath = "../cfg/";
		private string _defaultUpdatePath;
		private string _fullName;
		private string _email;
		private bool _logAnalysisMode;

		/// <summary>
		/// Fallback used by the UiLanguage getter when the config has no stored language.
		/// </summary>
		private string _uiLanguageDefault = "pt-BR";
		private string _languageDefault = "pt-BR";

		private bool _demoMode;
		private bool _resetPasswordInitiallyVisible;
		private bool _eMailRequiredOnResetPasswordInitiallyVisible = true;
		private bool _disableDateFilter;
		private bool _offlineMode;
		private bool _loginToIsOnly;
		private bool _debugLogging;
		private bool _muteAllSounds;
		/// <summary>
		/// Fallback for DisableBottomLog when the key is absent. The setter also overwrites it, so
		/// a later read gets the same value even if the key disappears.
		/// </summary>
		private bool _disableBottomLogDefault = true;
		private bool _multiEditIssuerColumn = true;
		private bool _saveToDiskSecurities;
		private bool _isRetail;
		/// <summary>
		/// Filled with a single entry by the constructor. It is exposed as a live list through
		/// DefaultQuickOrderIds.
		/// </summary>
		private List<int> _defaultQuickOrderIds;

		/// <summary>
		/// Returned by RecentTraderIds only when the config yields no list at all.
		/// </summary>
		private IEnumerable<string> _defaultRecentTraderIds = new List<string>();

		/// <summary>
		/// Event names for which mini-log and message-box output are turned on. Both are exposed as
		/// live sets that callers fill directly.
		/// </summary>
		private LorraLin.Common.Containers.ISet<string> _eventMiniLogEnabledFor = new DictionarySet<string>();
		private LorraLin.Common.Containers.ISet<string> _eventMessageBoxEnabledFor = new DictionarySet<string>();

		/// <summary>
		/// Permission names added through AddPermissionIgnored and tested with IsPermissionIgnored.
		/// The HashSet ignores duplicate adds.
		/// </summary>
		private HashSet<string> _ignoredPermissions = new HashSet<string>();

		/// <summary>
		/// Enabled and grayed strategies are tracked independently. A strategy can be in both sets,
		/// and disabling it leaves the grayed set untouched.
		/// </summary>
		private HashSet<UiStrategy> _enabledStrategies = new HashSet<UiStrategy>();
		private HashSet<UiStrategy> _grayedStrategies = new HashSet<UiStrategy>();
		/// <summary>
		/// A List rather than a set, so repeated SetStrategyValueEnabled calls store duplicates.
		/// Contains still reports correctly.
		/// </summary>
		private List<StrategyValueType> _enabledStrategyValues = new List<StrategyValueType>();

		private List<string> _improvementsUrls = new List<string>(new [] { "all" });
		private int _maxBookDepth = 5;
		#region buildconfig
		private string _applicationExeName = "LorraLin.Interface.exe";
		private string _applicationComercialName = "FastTrader";
		#endregion
		/// <summary>
		/// int.MaxValue places no practical limit on the leg count until a caller lowers it.
		/// </summary>
		private int _maxMultilegLegs = int.MaxValue;
		private bool _cashCarryAllowOnlyTopPrice = true;
		/// <summary>
		/// Trading-day times of day held in memory only. The BMF effective end has no initializer
		/// and is TimeSpan.Zero until set.
		/// </summary>
		private TimeSpan _startOfTradingDay = new TimeSpan(10, 0, 0);
		private TimeSpan _startOfTradingDayBMF = new TimeSpan(9, 0, 0);
		private TimeSpan _endOfTradingDay = new TimeSpan(20, 0, 0);
		private TimeSpan _effectiveEndOfTradingDay = new TimeSpan(17, 54, 0);
		private TimeSpan _effectiveEndOfTradingDayBMF;
		private bool _enableBrokerageAndFeesCalculation = true;
		private bool _enableMultilegFastChange = true;
		private bool _enableMediaPlayerSoundEngine = true;
		private bool _loadUserPreferences = true;
		/// <summary>
		/// Fallback client settings. The constructor creates them, and the Default* properties can
		/// replace them by reference.
		/// </summary>
		private ClientSetting _defaultOmsClientSettings;
		private ClientSetting _defaultRobotClientSettings;
		private ClientSetting _defaultMktDataClientSettings;
		private bool _importAlgoOrderByClientAccount = true;
		private bool _jumpLimPricesDefault;

		#region UI
		private bool _uiLanguageSwitchEnabled = true;

		private bool _siteLinksVisible = true;
		private bool _emailLinksVisible = true;
		private string _siteLink;
		private string _emailLink;
		private bool _siteLinkClickable = true;

		#endregion
        private bool _loaded;
        private bool _validateLicense;
        private bool _simulatedDate;

        private bool _robotAddressDisabled;
        private bool _loginFieldDisabled;
        private bool _passwordFieldDisabled;
        private bool _ticketFatFingerBlockOnErrorDefault;

		private Stream _demoModeLogStream;
		/// <summary>
		/// Starts at TimeSpan.MinValue and is changed only through DemoModeLogStartTime.
		/// </summary>
		private TimeSpan _demoModeLogStartTime = TimeSpan.MinValue;

		/// <summary>
		/// Each pair of strategy and symbol type disables one combination. Only the presence of the
		/// key matters, because the stored value is always true.
		/// </summary>
		private DictionarySet<RealOrderGroupBy> _disabledRealOrderGroupBys = new DictionarySet<RealOrderGroupBy>();
		private Dictionary<tuple<UiStrategy, SymbolType>, bool> _disabledSymbolTypes = new Dictionary<tuple<UiStrategy, SymbolType>, bool>();
		private DictionarySet<FrmImport.OrderType> _disabledImportOrderTypeDisabled = new DictionarySet<FrmImport.OrderType>();
        /// <summary>
        /// Replaceable through their setters. Callers holding the old set keep the old instance.
        /// </summary>
        private LorraLin.Common.Containers.ISet<ExecutionOption> _disabledExecutionOptions = new DictionarySet<ExecutionOption>();
        private LorraLin.Common.Containers.ISet<SpreadMethod> _disabledMultilegMethods = new DictionarySet<SpreadMethod>();

		/// <summary>
		/// Creates the three default client settings, each with an empty address list. Only the
		/// robot default starts active. It also seeds the quick-order id list with one entry, and
		/// it does not touch _config.
		/// </summary>
		public ApplicationConfigSet() {
			_defaultOmsClientSettings = new ClientSetting(false, new List<string>());
			_defaultRobotClientSettings = new ClientSetting(true, new List<string>());
			_defaultMktDataClientSettings = new ClientSetting(false, new List<string>());

			_defaultQuickOrderIds = new List<int>(1);
			_defaultQuickOrderIds.Add(15);
		}

		[Obsolete("Use File menu instead.")]
		public bool SaveConfigFileOnOpen {
			get { return _config.GetBool("//Configuration/Config/SaveConfigFileOnOpen", false); }
			set { _config.SetBool("//Configuration/Config/SaveConfigFileOnOpen", value); }
		}

		/// <summary>
		/// The OnLoad and OnSave flags are separate child keys under one
		/// GiveFullFileSystemPermission node. Both default to false when absent.
		/// </summary>
		public bool GiveFullFileSystemPermissionOnLoad {
			get { return _config.GetBool("//Configuration/Config/GiveFullFileSystemPermission/OnLoad", false); }
			set { _config.SetBool("//Configuration/Config/GiveFullFileSystemPermission/OnLoad", value); }
		}

		public bool GiveFullFileSystemPermissionOnSave {
			get { return _config.GetBool("//Configuration/Config/GiveFullFileSystemPermission/OnSave", false); }
			set { _config.SetBool("//Configuration/Config/GiveFullFileSystemPermission/OnSave", value); }
		}

		#region UI

		public string UiLanguageDefault {
			get { return _uiLanguageDefault; }
			set { _uiLanguageDefault = value; }
		}

		public string LanguageDefault {
			get { return _languageDefault; }
			set { _languageDefault = value; }
		}

		public bool UiLanguageSwitchEnabled {
			get { return _uiLanguageSwitchEnabled; }
			set { _uiLanguageSwitchEnabled = value; }
		}

		/// <summary>
		/// Before Load, the getter returns the current thread's UI culture name instead of the
		/// configured one. After Load, it returns the stored value or _uiLanguageDefault. The
		/// setter needs _config and throws before Load.
		/// </summary>
		public string UiLanguage {
			get {
				if (_config != null)
					return _config.GetString("//Configuration/Language/UiLanguage", _uiLanguageDefault);
				return System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			}
			set {
				_config.SetString("//Configuration/Language/UiLanguage", value);
			}
		}

		/// <summary>
		/// Builds a new CultureInfo on each call from whatever UiLanguage returns. An unrecognized
		/// culture name makes the CultureInfo constructor throw.
		/// </summary>
		public CultureInfo UiLanguageCulture {
			get {
				string uiLanguage = UiLanguage;
				CultureInfo ret = new CultureInfo(uiLanguage);
				return ret;
			}
		}

		/// <summary>
		/// Falls back to _defaultUpdatePath, which stays null unless a caller sets
		/// DefaultUpdatePath.
		/// </summary>
		public string UpdatePath {
			get { return _config.GetString("//Configuration/UpdateCheck/Path", _defaultUpdatePath); }
			set { _config.SetString("//Configuration/UpdateCheck/Path", value); }
		}

		public string DefaultUpdatePath {
			get { return _defaultUpdatePath; }
			set { _defaultUpdatePath = value; }
		}

		public bool UpdateAutoCheckEnabled {
			get { return _config.GetBool("//Configuration/UpdateCheck/Enabled", true); }
			// The event is raised after the value is written, so handlers that re-read the
			// property see the new value.
			set {
				_config.SetBool("//Configuration/UpdateCheck/Enabled", value);
				if (UpdateAutoCheckEnabledEvent != null) 
					UpdateAutoCheckEnabledEvent(value);
			}
		}

		public bool UpdateAutoInstallOutsideMarketHours {
			get { return _config.GetBool("//Configuration/UpdateCheck/AutoInstallOutsideMarketHours", false); }
			set { _config.SetBool("//Configuration/UpdateCheck/AutoInstallOutsideMarketHours", value); }
		}

		public TimeSpan UpdateAutoCheckInterval {
			// Stored as whole seconds, with a default of 5 * 60 = 300 seconds, five minutes. The
			// setter truncates: 90.7 seconds is stored as 90.
			get { return TimeSpan.FromSeconds(_config.GetInt("//Configuration/UpdateCheck/AutoCheckInterval", 5 * 60)); }
			set {
				_config.SetInt("//Configuration/UpdateCheck/AutoCheckInterval", (int)value.TotalSeconds);
				if (UpdateAutoCheckIntervalEvent != null) 
					UpdateAutoCheckIntervalEvent(value);
			}
		}

		/// <summary>
		/// Raised only from the matching setters, not when the stored value changes by other means
		/// such as a reload.
		/// </summary>
		public event Deleg<bool> UpdateAutoCheckEnabledEvent;
		public event Deleg<TimeSpan> UpdateAutoCheckIntervalEvent;

		public bool SiteLinksVisible {
			get { return _siteLinksVisible; }
			set { _siteLinksVisible = value; }
		}

		public bool EmailLinksVisible {
			get { return _emailLinksVisible; }
			set { _emailLinksVisible = value; }
		}

		public string SiteLink {
			get { return _siteLink; }
			set { _siteLink = value; }
		}
		
		public string EmailLink {
			get { return _emailLink; }
			set { _emailLink = value; }
		}

		public bool SiteLinkClickable {
			get { return _siteLinkClickable; }
			set { _siteLinkClickable = value; }
		}

		public bool ResetPasswordInitiallyVisible {
			get { return _resetPasswordInitiallyVisible; }
			set { _resetPasswordInitiallyVisible = value; }
		}

		public bool EMailRequiredOnResetPasswordInitiallyVisible {
			get { return _eMailRequiredOnResetPasswordInitiallyVisible; }
			set { _eMailRequiredOnResetPasswordInitiallyVisible = value; }
		}

		public bool SuppressUsernameFromTitle {
			get { return _config.GetBool("//Configuration/MainForm/Title/SupressUsername", false); }
			// The setter is internal, so outside the assembly the flag can only be read.
			internal set { _config.SetBool("//Configuration/MainForm/Title/SupressUsername", value); }
		}

		/// <summary>
		/// Returns null before Load. If the stored list is missing or empty, it falls back to a
		/// fresh built-in list. The setter writes each pair under TradeParty entries, using the
		/// same Code and Name fields the getter reads.
		/// </summary>
		internal List<LorraLin.Common.Utils.tuple<string, string>> TradeParties {
			get {
				if (_config == null) return null;
				List<tuple<string, string>> result = _config.GetStringStringPairList("//Configuration/TradeParties", "Code", "Name");
				if (result == null || result.Count == 0) {
					result = BuildDefaultBvspTradeParties();
				}
				return result;
			}
			set {
				_config.SetStringStringPairList("//Configuration/TradeParties", "TradeParty", "Code", "Name", value);
			}
		}

		/// <summary>
		/// Returns the live list, so callers add or remove URLs in place. It starts with one entry.
		/// </summary>
		public List<string> ImprovementsUrls {
			get { return _improvementsUrls; }
		}

		public bool DebugLogging {
			get { return _debugLogging; }
			set { _debugLogging = value; }
		}

		#region UnsafeConfigSettings

		public bool LoginFieldDisabled {
			get { return _loginFieldDisabled; }
			set { _loginFieldDisabled = value; }
		}

		#endregion

		#endregion

		public bool LogAnalysisMode {
			get { return _logAnalysisMode; }
			set { _logAnalysisMode = value; }
		}

		/// <summary>
		/// The three log switches default to true when their keys are absent.
		/// </summary>
		public bool AutoFlushLog {
			get { return _config.GetBool("//Configuration/Log/AutoFlush", true); }
			set { _config.SetBool("//Configuration/Log/AutoFlush", value); }
		}

		public bool SeparateLogThread {
			get { return _config.GetBool("//Configuration/Log/SeparateThread", true); }
			set { _config.SetBool("//Configuration/Log/SeparateThread", value); }
		}

		public bool WriteRecvMsgsToLog {
			get { return _config.GetBool("//Configuration/Log/WriteRecvMsgs", true); }
			set { _config.SetBool("//Configuration/Log/WriteRecvMsgs", value); }
		}

		public bool DisableBottomLog {
			get { return _config.GetBool("//Configuration/Log/DisableBottomLog", _disableBottomLogDefault); }
			// Updates the in-memory fallback before writing the key. A later read then returns the
			// new value either way.
			set { _disableBottomLogDefault = value;  _config.SetBool("//Configuration/Log/DisableBottomLog", value); }
		}

		public bool MuteAllSounds {
			// The field acts as the fallback when the key is missing. The setter updates the field
			// first and then writes the same value.
			get { return _config.GetBool("//Configuration/Sound/MuteAllSounds", _muteAllSounds); }
			set { _muteAllSounds = value;  _config.SetBool("//Configuration/Sound/MuteAllSounds", _muteAllSounds); }
		}

		public bool MultiEditIssuerColumn {
			get { return _multiEditIssuerColumn; }
			set { _multiEditIssuerColumn = value; }
		}

		public bool DeadlockMonitorActive {
			get { return _config.GetBool("//Configuration/DeadlockMonitorActive", false); }
			set { _config.SetBool("//Configuration/DeadlockMonitorActive", value); }
		}

		#region Performance
		/// <summary>
		/// Use -1 to disable
		/// </summary>
		public int UiDelayWarningMiliseconds {
			// These four settings share the UiDelay node and are told apart by the name given as
			// second argument.
			get { return _config.GetInt("//Configuration/Performance/UiDelay", "Warning", -1); }
			set { _config.SetInt("//Configuration/Performance/UiDelay", "Warning", value); }
		}

		public bool UiDelayPrintStackTraces {
			get { return _config.GetBool("//Configuration/Performance/UiDelay", "PrintStackTraces", false); }
			set { _config.SetBool("//Configuration/Performance/UiDelay", "PrintStackTraces", value); }
		}

		public int UiDelayExtraStackTracesInerval {
			// Defaults are 3000 for the interval and 10 for the count of extra traces.
			get { return _config.GetInt("//Configuration/Performance/UiDelay", "ExtraStackTracesInerval", 3000); }
			set { _config.SetInt("//Configuration/Performance/UiDelay", "ExtraStackTracesInerval", value); }
		}

		public int UiDelayNumExtraStackTraces {
			get { return _config.GetInt("//Configuration/Performance/UiDelay", "NumExtraStackTraces", 10); }
			set { _config.SetInt("//Configuration/Performance/UiDelay", "NumExtraStackTraces", value); }
		}
		#endregion Performance

		public ClientSetting RobotClientSetting {
			// Reads the stored robot node and merges in the default robot addresses. Assigning
			// writes the node back through WriteClientSettings, which needs an XmlConfig.
			get { return ReadClientSettingsOrDefault("//Configuration/Clients/Robot", _defaultRobotClientSettings); }
			set { WriteClientSettings("//Configuration/Clients/Robot", value); }
		}

		/// <summary>
		/// Plain fields that are not persisted. Among these three, only the robot default feeds a
		/// read path, through RobotClientSetting.
		/// </summary>
		public ClientSetting DefaultOmsClientSettings {
			get {
				return _defaultOmsClientSettings;
			}
			set {
				_defaultOmsClientSettings = value;
			}
		}

		public ClientSetting DefaultRobotClientSettings {
			get {
				return _defaultRobotClientSettings;
			}
			set {
				_defaultRobotClientSettings = value;
			}
		}

		public ClientSetting DefaultMktDataClientSettings {
			get {
				return _defaultMktDataClientSettings;
			}
			set {
				_defaultMktDataClientSettings = value;
			}
		}

		/// <summary>
		/// Returns null when the node is absent, which ReadClientSettingsOrDefault treats as
		/// missing. The address list comes from the Address entries under RecentAddresses.
		/// </summary>
		private ClientSetting ReadClientSettings(string address) {
			if (!_config.ContainsKey(address)) {
				return null;
			}
			IList<string> addresses = _config.GetStringList(address + "/RecentAddresses", "Address");

			// Strips only leading empty entries and stops at the first non-empty one. For example,
			// ["", "", "h:1", ""] becomes ["h:1", ""].
			while (addresses.Count != 0 && string.IsNullOrEmpty(addresses[0])) {
				addresses.RemoveAt(0);
			}
			ClientSetting settings = new ClientSetting(_config.GetBool(address + "/Active"), addresses);
			return settings;
		}


		/// <summary>
		/// Gets the stored setting, then appends each default address that is not already present,
		/// keeping the stored ones first. Any exception, with a trace log when tracing is on, makes
		/// it return defaultSettings unchanged. With a null default and nothing stored, the result
		/// is null.
		/// </summary>
		private ClientSetting ReadClientSettingsOrDefault(string address, ClientSetting defaultSettings) {
			ClientSetting res;
			try {
				res = ReadClientSettings(address);
				if (defaultSettings != null) {
					if (res == null) {
						// A missing node yields an active setting whatever the default's Active
						// flag is. Its list is presized to the number of default addresses.
						res = new ClientSetting(true, new List<string>(defaultSettings.RecentAddresses.Count));
					}
					// Merges in order without duplicating entries. For example, stored [A, B] with
					// defaults [B, C] gives [A, B, C]. The list read from the config is mutated in
					// place.
					for (int i = 0; i < defaultSettings.RecentAddresses.Count; i++) {
						string k = defaultSettings.RecentAddresses[i];
						if (!res.RecentAddresses.Contains(k)) {
							res.RecentAddresses.Add(k);
						}
					}
				}
			} catch (Exception ex) {
				if (LorraLin.Logging.Log.HasTrace)
					LorraLin.Logging.Log.Trace("ApplicationConfigSet.ReadClientSettingsOrDefault() failed: " + ex.Message);
				res = null;
			}
			// A null res, either because nothing was stored with no default or because of the
			// catch, falls back to defaultSettings.
			if (res != null)
				return res;
			return defaultSettings;
		}

		/// <summary>
		/// Casts _config to XmlConfig, so any other IConfig implementation throws
		/// InvalidCastException here. It makes sure the node exists before writing the Active flag
		/// and the address list beneath it.
		/// </summary>
		private void WriteClientSettings(string address, ClientSetting value) {
			XmlConfig config = (XmlConfig)_config;
			XmlDocument doc = config.XmlDocument;
			config.GetOrCreateXmlElement(address);
			_config.SetBool(address + "/Active", value.Active);
			_config.SetStringList(address + "/RecentAddresses", "Address", value.RecentAddresses);
		}

		/// <summary>
		/// Exposes the backing config itself, which is null before Load.
		/// </summary>
		public IConfig InternalConfig {
			get { return _config; }
		}

		/// <summary>
		/// Load sets this to true. It can also be set directly without loading anything.
		/// </summary>
		public bool Loaded {
			get { return _loaded; }
			set { _loaded = value; }
		}

		public bool RobotAddressDisabled {
			get { return _robotAddressDisabled; }
			set { _robotAddressDisabled = value; }
		}

		public bool PasswordFieldDisabled {
			get { return _passwordFieldDisabled; }
			set { _passwordFieldDisabled = value; }
		}

		#region Demo Mode
		public bool DemoMode {
			get { return _demoMode; }
			set { _demoMode = value; }
		}

        public bool IsRetail
        {
            get { return _isRetail; }
            set { _isRetail = value ; }
        }
		#endregion

		public bool RequestBinaryProtocol {
			// Stored beneath the same robot client node that RobotClientSetting reads and writes.
			get { return _config.GetBool("//Configuration/Clients/Robot/Binary/Request", false); }
			set { _config.SetBool("//Configuration/Clients/Robot/Binary/Request", value); }
		}

		public bool EnableFatFingerEdit {
			get { return _config.GetBool("//Configuration/Ticket/FatFinger/EnableEdit", true); }
			set { _config.SetBool("//Configuration/Ticket/FatFinger/EnableEdit", value); }
		}

		/// <summary>
		/// Recomputed on each call, so changes to ConfigPath or AppConfigFilename take effect
		/// immediately.
		/// </summary>
		public string AppConfigRelativePathAndFilename {
			get {
				return PathUtil.Merge(this._configPath, this._appConfigFilename);
			}
		}

		public string AppConfigFilename {
			get { return _appConfigFilename; }
			set { _appConfigFilename = value; }
		}

		public string ConfigPath {
			get { return _configPath; }
			set { _configPath = value; }
		}
		#region trader
		public string FullName {
			get { return _fullName; }
			set { _fullName = value; }
		}

		public string Email {
			get { return _email; }
			set { _email = value; }
		}
		#endregion

		public Stream DemoModeLogStream {
			get { return _demoModeLogStream; }
			set { _demoModeLogStream = value; }
		}
		public TimeSpan DemoModeLogStartTime {
			get { return _demoModeLogStartTime; }
			set { _demoModeLogStartTime = value; }
		}
		/// <summary>
		/// Returns the live set for callers to fill or query. There is no setter.
		/// </summary>
		public LorraLin.Common.Containers.ISet<RealOrderGroupBy> DisabledRealOrderGroupBys {
			get { return _disabledRealOrderGroupBys; }
		}

		/// <summary>
		/// Defaults are 60 for the warning and 120 for the error threshold, so a fresh config warns
		/// before it errors.
		/// </summary>
		public double MessageNotReceivedWarningTime {
			get { return _config.GetDouble("//Configuration/MessageNotReceivedWarningTime", 60); }
			set { _config.SetDouble("//Configuration/MessageNotReceivedWarningTime", value); }
		}

		public double MessageNotReceivedErrorTime {
			get { return _config.GetDouble("//Configuration/MessageNotReceivedErrorTime", 120); }
			set { _config.SetDouble("//Configuration/MessageNotReceivedErrorTime", value); }
		}

		public int PartialQtyDefault {
			get { return _partialQtyDefault; }
			set { _partialQtyDefault = value; }
		}
		public int MaxShowsDefault {
			get { return this._maxShowsDefault; }
			set { this._maxShowsDefault = value; }
		}

		public string SenderCompId {
			// No default, so the getter returns null when the key is absent. TargetCompId below
			// falls back to a fixed default string instead.
			get { return _config.GetString("//Configuration/OMS/SenderCompID", null); }
			set { _config.SetString("//Configuration/OMS/SenderCompID", value); }
		}

		public string TargetCompId {
			get { return _config.GetString("//Configuration/OMS/TargetCompID", "PNTOMS"); }
			set { _config.SetString("//Configuration/OMS/TargetCompID", value); }
		}

		public int MaxBookDepth {
			get { return _maxBookDepth; }
			set { _maxBookDepth = value; }
		}

		public string ClientAccountAcceptedChars {
			// Defaults accept only the ten decimal digits, with a length range of 0 to
			// int.MaxValue, so a fresh config imposes no real length limit.
			get { return _config.GetString("//Configuration/ClientAccounts/AcceptedChars", "0123456789"); }
			set { _config.SetString("//Configuration/ClientAccounts/AcceptedChars", value); }
		}

		public int MinClientAccountDigits {
			get { return _config.GetInt("//Configuration/ClientAccounts/MinDigits", 0); }
			set { _config.SetInt("//Configuration/ClientAccounts/MinDigits", value); }
		}

		public int MaxClientAccountDigits {
			get { return _config.GetInt("//Configuration/ClientAccounts/MaxDigits", int.MaxValue); }
			set { _config.SetInt("//Configuration/ClientAccounts/MaxDigits", value); }
		}

		public bool JumpLimPricesDefault {
			get { return _jumpLimPricesDefault; }
			set { this._jumpLimPricesDefault = value; }
		}

		/// <summary>
		/// A stored "*" is treated as no limit: the key is removed, any failure in removing it is
		/// ignored, and int.MaxValue is returned. A later read then finds no key and gets
		/// int.MaxValue from the default. Any other value is parsed as an integer.
		/// </summary>
		public int ClientAccountVerificationDigits {
			get {
				string s = _config.GetString("//Configuration/ClientAccounts/VerificationDigits", null);
				if (s == "*") {
					try {
						_config.RemoveKey("//Configuration/ClientAccounts/VerificationDigits");
					} catch (Exception) { }
					return int.MaxValue;
				}
				return _config.GetInt("//Configuration/ClientAccounts/VerificationDigits", int.MaxValue);
			}
			set { _config.SetInt("//Configuration/ClientAccounts/VerificationDigits", value); }
		}

		public bool PadLeftWithZeroes {
			get { return _config.GetBool("//Configuration/ClientAccounts/PadLeftWithZeroes", false); }
			set { _config.SetBool("//Configuration/ClientAccounts/PadLeftWithZeroes", value); }
		}

		public bool OfflineMode {
			get { return _offlineMode; }
			set { _offlineMode = value; }
		}

		private bool _robotSimulation;

		public bool RobotSimulation {
			get { return _robotSimulation; }
			set { _robotSimulation = value; }
		}

		/// <summary>
		/// Builds a new list on each call, so callers may modify the result without affecting later
		/// fallbacks. Codes are kept as strings, and entries appear in insertion order, which is
		/// not strictly ascending by code.
		/// </summary>
		private List<tuple<string, string>> BuildDefaultBvspTradeParties() {
			List<tuple<string, string>> result = new List<tuple<string, string>>();
			result.Add(new tuple<string, string>("1", "Magliano"));
			result.Add(new tuple<string, string>("2", "Souza Barros"));
			result.Add(new tuple<string, string>("3", "XP"));
			result.Add(new tuple<string, string>("5", "Isoldi"));
			result.Add(new tuple<string, string>("8", "Link"));
			result.Add(new tuple<string, string>("9", "Deutsche Bank"));
			result.Add(new tuple<string, string>("10", "Spinelli"));
			result.Add(new tuple<string, string>("13", "Merrill Lynch"));
			result.Add(new tuple<string, string>("14", "Cruzeiro do Sul"));
			result.Add(new tuple<string, string>("15", "Guide"));
			result.Add(new tuple<string, string>("16", "JP Morgan"));
			result.Add(new tuple<string, string>("21", "Votorantim"));
			result.Add(new tuple<string, string>("23", "Concordia"));
			result.Add(new tuple<string, string>("27", "Santander CCT"));
			result.Add(new tuple<string, string>("29", "Uniletra"));
			result.Add(new tuple<string, string>("33", "Lerosa"));
			result.Add(new tuple<string, string>("34", "Schahin"));
			result.Add(new tuple<string, string>("35", "Petra"));
			result.Add(new tuple<string, string>("37", "Umurama"));
			result.Add(new tuple<string, string>("38", "Corval"));
			result.Add(new tuple<string, string>("39", "Ágora"));
			result.Add(new tuple<string, string>("40", "Morgan-Stanley"));
			result.Add(new tuple<string, string>("45", "Credit-Suisse"));
			result.Add(new tuple<string, string>("47", "Solidez"));
			result.Add(new tuple<string, string>("54", "BES"));
			result.Add(new tuple<string, string>("57", "Brascan"));
			result.Add(new tuple<string, string>("58", "Socopa"));
			result.Add(new tuple<string, string>("59", "Safra"));
			result.Add(new tuple<string, string>("63", "Novinvet"));
			result.Add(new tuple<string, string>("70", "HSBC"));
			result.Add(new tuple<string, string>("72", "Bradesco"));
			result.Add(new tuple<string, string>("74", "Coinvalores"));
			result.Add(new tuple<string, string>("75", "Talarico"));
			result.Add(new tuple<string, string>("76", "Finabank"));
			result.Add(new tuple<string, string>("77", "Intra"));
			result.Add(new tuple<string, string>("82", "Tov"));
			result.Add(new tuple<string, string>("83", "Maxima"));
			result.Add(new tuple<string, string>("85", "BTG Pactual"));
			result.Add(new tuple<string, string>("86", "Walpires"));
			result.Add(new tuple<string, string>("88", "CM"));
			result.Add(new tuple<string, string>("90", "Título"));
			result.Add(new tuple<string, string>("95", "CS Hedging Griffo"));
			result.Add(new tuple<string, string>("98", "Alpes"));
			result.Add(new tuple<string, string>("99", "Tendência"));
			result.Add(new tuple<string, string>("102", "Banif"));
			result.Add(new tuple<string, string>("106", "Mercantil"));
			result.Add(new tuple<string, string>("107", "Terra"));
			result.Add(new tuple<string, string>("110", "SLW"));
			result.Add(new tuple<string, string>("114", "Itaú"));
			result.Add(new tuple<string, string>("115", "Hencorp"));
			result.Add(new tuple<string, string>("120", "Flow"));
			result.Add(new tuple<string, string>("122", "BCG"));
			result.Add(new tuple<string, string>("127", "Tullett Prebon"));
			result.Add(new tuple<string, string>("131", "Fator Doria"));
			result.Add(new tuple<string, string>("147", "Ativa"));
			result.Add(new tuple<string, string>("129", "Planner"));
			result.Add(new tuple<string, string>("131", "Fator"));
			result.Add(new tuple<string, string>("134", "Barclays"));
			result.Add(new tuple<string, string>("140", "Diferencial"));
			result.Add(new tuple<string, string>("150", "Prosper"));
			result.Add(new tuple<string, string>("157", "Ruy Lage"));
			result.Add(new tuple<string, string>("172", "Concordia"));
			result.Add(new tuple<string, string>("173", "Geração Futuro"));
			result.Add(new tuple<string, string>("174", "Elite"));
			result.Add(new tuple<string, string>("175", "Omar Camargo"));
			result.Add(new tuple<string, string>("177", "Solidus"));
			result.Add(new tuple<string, string>("181", "Mundinvest"));
			result.Add(new tuple<string, string>("186", "Geral"));
			result.Add(new tuple<string, string>("187", "Sita"));
			result.Add(new tuple<string, string>("189", "Prime"));
			result.Add(new tuple<string, string>("190", "Pilla"));
			result.Add(new tuple<string, string>("191", "Senso"));
			result.Add(new tuple<string, string>("192", "Geraldo Correa"));
			result.Add(new tuple<string, string>("226", "Amaril Franklin"));
			result.Add(new tuple<string, string>("227", "Gradual"));
			result.Add(new tuple<string, string>("232", "H.H. Picchioni"));
			result.Add(new tuple<string, string>("234", "Codepe"));
			result.Add(new tuple<string, string>("237", "Oliveira FCO"));
			result.Add(new tuple<string, string>("238", "Goldman Sachs"));
			result.Add(new tuple<string, string>("239", "Interfloat"));
			result.Add(new tuple<string, string>("564", "Nova Futura"));
			result.Add(new tuple<string, string>("735", "EVVIFEN do Brasil"));
			result.Add(new tuple<string, string>("736", "Pax"));
			result.Add(new tuple<string, string>("820", "BB"));
			result.Add(new tuple<string, string>("3830", "WHG"));
			return result;
		}

		public TimeSpan StartOfTradingDay {
			get { return _startOfTradingDay; }
			set { _startOfTradingDay = value; }
		}

		public TimeSpan StartOfTradingDayBMF {
			get { return _startOfTradingDayBMF; }
			set { _startOfTradingDayBMF = value; }
		}

		public TimeSpan EndOfTradingDay {
			get { return _endOfTradingDay; }
			set { _endOfTradingDay = value; }
		}

		public TimeSpan EffectiveEndOfTradingDay {
			get { return _effectiveEndOfTradingDay; }
			set { _effectiveEndOfTradingDay = value; }
		}

		public TimeSpan EffectiveEndOfTradingDayBMF {
			get { return _effectiveEndOfTradingDayBMF; }
			set { _effectiveEndOfTradingDayBMF = value; }
		}

		/// <summary>
		/// When the config returns a list, leading empty entries are stripped and the list is
		/// returned, even if that leaves it empty. Only a null list from the config falls back to
		/// DefaultRecentTraderIds.
		/// </summary>
		public IEnumerable<string> RecentTraderIds {
			get {
				IList<string> list = _config.GetStringList("//Configuration/RecentTraderIds", "TraderId");
				if (list != null) {
					while (list.Count != 0 && string.IsNullOrEmpty(list[0])) {
						list.RemoveAt(0);
					}
					return list;
				}
				return DefaultRecentTraderIds;
			}
			// Writes the sequence as TraderId entries. Trimming the list to NumRecentTradersToKeep
			// is left to the caller.
			set {
				_config.SetStringList("//Configuration/RecentTraderIds", "TraderId", value);
			}
		}

		public IEnumerable<string> DefaultRecentTraderIds {
			get { return _defaultRecentTraderIds; }
			set { _defaultRecentTraderIds = value; }
		}

		/// <summary>
		/// All minimum counts default to 0, and the special-character set defaults to null, so a
		/// fresh config adds no password requirements here.
		/// </summary>
		public int PasswordMinSize {
			get { return _config.GetInt("//Configuration/Login/PasswordRules/MinSize", 0); }
			set { _config.SetInt("//Configuration/Login/PasswordRules/MinSize", value); }
		}

		public int PasswordMinUpperChars {
			get { return _config.GetInt("//Configuration/Login/PasswordRules/MinUpperChars", 0); }
			set { _config.SetInt("//Configuration/Login/PasswordRules/MinUpperChars", value); }
		}

		public int PasswordMinLowerChars {
			get { return _config.GetInt("//Configuration/Login/PasswordRules/MinLowerChars", 0); }
			set { _config.SetInt("//Configuration/Login/PasswordRules/MinLowerChars", value); }
		}

		public int PasswordMinDigitChars {
			get { return _config.GetInt("//Configuration/Login/PasswordRules/MinDigitChars", 0); }
			set { _config.SetInt("//Configuration/Login/PasswordRules/MinDigitChars", value); }
		}

		public int PasswordMinSpecialChars {
			get { return _config.GetInt("//Configuration/Login/PasswordRules/MinSpecialChars", 0); }
			set { _config.SetInt("//Configuration/Login/PasswordRules/MinSpecialChars", value); }
		}

		public string PasswordSpecialChars {
			get { return _config.GetString("//Configuration/Login/PasswordRules/SpecialChars", null); }
			set { _config.SetString("//Configuration/Login/PasswordRules/SpecialChars", value); }
		}

		public int NumRecentTradersToKeep {
			// Stored in the config with a default of 5, unlike NumRecentAddressesToKeep, which is
			// a plain field.
			get { return _config.GetInt("//Configuration/NumRecentTradersToKeep", 5); }
			set { _config.SetInt("//Configuration/NumRecentTradersToKeep", value); }
		}

		public int NumRecentAddressesToKeep {
			get { return _numRecentAddressesToKeep; }
			set { _numRecentAddressesToKeep = value; }
		}

		public bool CheckDependencies {
			get { return _config.GetBool("//Configuration/Initialization/CheckDependencies", false); }
			set { _config.SetBool("//Configuration/Initialization/CheckDependencies", value); }
		}

		public bool GraphEnabled {
			get { return _config.GetBool("//Configuration/Graph/Enabled", true); }
			set { _config.SetBool("//Configuration/Graph/Enabled", value); }
		}

		public bool StrategyValueRequestEnabled {
			get { return _config.GetBool("//Configuration/StrategyValueRequestEnabled", true); }
			set { _config.SetBool("//Configuration/StrategyValueRequestEnabled", value); }
		}

		/// <summary>
		/// Both stored hashes are returned exactly as saved, with null when absent. Any encoding or
		/// comparison happens in the caller.
		/// </summary>
		public string PasswordSha1 {
			get { return _config.GetString("//Configuration/StoredPassword/Sha1", null); }
			set { _config.SetString("//Configuration/StoredPassword/Sha1", value); }
		}

		public string PasswordMd5 {
			get { return _config.GetString("//Configuration/StoredPassword/Md5", null); }
			set { _config.SetString("//Configuration/StoredPassword/Md5", value); }
		}

		public string ApplicationExeName {
			get { return _applicationExeName; }
			set { _applicationExeName = value;  }
		}

		public string ApplicationComercialName {
			get { return _applicationComercialName; }
			set { _applicationComercialName = value; }
		}

		public bool CashCarryAllowOnlyTopPrice {
			get { return _cashCarryAllowOnlyTopPrice; }
			set { _cashCarryAllowOnlyTopPrice = value; }
		}

		public int MaxMultilegLegs {
			get { return _maxMultilegLegs; }
			set { _maxMultilegLegs = value; }
		}

        public LorraLin.Common.Containers.ISet<ExecutionOption> DisabledExecutionOptions {
            get {
                return _disabledExecutionOptions;
            }
            set {
                _disabledExecutionOptions = value;
            }
        }
        public LorraLin.Common.Containers.ISet<SpreadMethod> DisabledMultilegMethods {
            get
            {
                return _disabledMultilegMethods;
            }
            set
            {
                _disabledMultilegMethods = value;
            }
        }

		public bool EnableBrokerageAndFeesCalculation {
			get { return _enableBrokerageAndFeesCalculation; }
			set { _enableBrokerageAndFeesCalculation = value; }
		}

		public bool EnableMultilegFastChange {
			get { return _enableMultilegFastChange; }
			set { _enableMultilegFastChange = value; }
		}

		public bool EnableMediaPlayerSoundEngine {
			get { return _enableMediaPlayerSoundEngine; }
			set { _enableMediaPlayerSoundEngine = value; }
		}

		public bool LoadUserPreferences {
			get { return _loadUserPreferences; }
			set { _loadUserPreferences = value; }
		}
		
		public bool ValidateLicense {
			get { return _validateLicense; }
			set { _validateLicense = value; }
		}

		public bool ImportAlgoOrderByClientAccount {
			get { return _importAlgoOrderByClientAccount; }
			set { _importAlgoOrderByClientAccount = value; }
		}
		
		/// <summary>
		/// Live sets that callers fill directly to choose which events produce mini-log or
		/// message-box output.
		/// </summary>
		public LorraLin.Common.Containers.ISet<string> EventMiniLogEnabledFor {
			get { return _eventMiniLogEnabledFor; }
		}
		
		public LorraLin.Common.Containers.ISet<string> EventMessageBoxEnabledFor {
			get { return _eventMessageBoxEnabledFor; }
		}

		public double ErrorFeedbackInterval {
			get { return _config.GetDouble("//Configuration/ErrorFeedbackInterval", 10.0); }
			set { _config.SetDouble("//Configuration/ErrorFeedbackInterval", value); }
		}

		public bool DisableDateFilter {
			get { return _disableDateFilter; }
			set { _disableDateFilter = value; }
		}
		#region quick order
		/// <summary>
		/// Returns the live list seeded by the constructor, so callers may change it in place.
		/// </summary>
		public List<int> DefaultQuickOrderIds {
			get { return _defaultQuickOrderIds; }
		}
		#endregion

		public bool PerformanceStatsQueryCpu {
			get { return _config.GetBool("//Configuration/PerformanceStats/QueryCpu", false); }
			set { _config.SetBool("//Configuration/PerformanceStats/QueryCpu", value); }
		}

		public bool PerformanceStatsQueryWorkingSet {
			get { return _config.GetBool("//Configuration/PerformanceStats/QueryWorkingSet", false); }
			set { _config.SetBool("//Configuration/PerformanceStats/QueryWorkingSet", value); }
		}

		public bool PerformanceStatsQueryThreads {
			get { return _config.GetBool("//Configuration/PerformanceStats/QueryThreads", false); }
			set { _config.SetBool("//Configuration/PerformanceStats/QueryThreads", value); }
		}

		public bool PerformanceStatsQueryOtherProcesses {
			get { return _config.GetBool("//Configuration/PerformanceStats/QueryOtherProcessesCpu", false); }
			set { _config.SetBool("//Configuration/PerformanceStats/QueryOtherProcessesCpu", value); }
		}

		public bool PerformanceStatsQueryPhysicalDisks {
			get { return _config.GetBool("//Configuration/PerformanceStats/QueryPhysicalDisks", false); }
			set { _config.SetBool("//Configuration/PerformanceStats/QueryPhysicalDisks", value); }
		}

		public TimeSpan PerformanceStatsInterval {
			// Read as a TimeSpan through GetTime, with a default of five minutes.
			get { return _config.GetTime("//Configuration/PerformanceStats/Interval", TimeSpan.FromMinutes(5)); }
			set { _config.SetTime("//Configuration/PerformanceStats/Interval", value); }
		}

		public TimeSpan ReceiveHeartbeatAlertTime {
			get { return _config.GetTime("//Configuration/Connection/ReceiveHeartbeatWarningTime", TimeSpan.FromSeconds(30)); }
			set { _config.SetTime("//Configuration/Connection/ReceiveHeartbeatWarningTime", value); }
		}

		public TimeSpan PacketLossAlertTime {
			get { return _config.GetTime("//Configuration/Connection/PacketLossAlertTime", TimeSpan.FromMinutes(5)); }
			set { _config.SetTime("//Configuration/Connection/PacketLossAlertTime", value); }
		}

		/// <summary>
		/// The setter refreshes the cached tick count together with the stored value. Otherwise
		/// ReceiveLatencyWarningTicks would keep the value computed by Load.
		/// </summary>
		public decimal ReceiveLatencyWarning {
			get { return _config.GetDecimal("//Configuration/Connection/ReceiveLatencyWarning", 30.0M); }
			set { _config.SetDecimal("//Configuration/Connection/ReceiveLatencyWarning", value); _receiveLatencyWarningTicks = ToTicks(value); }
		}

		/// <summary>
		/// Read-only view of the cache. It returns 0 before Load or the first set.
		/// </summary>
		public long ReceiveLatencyWarningTicks { get { return _receiveLatencyWarningTicks; } }

		/// <summary>
		/// Read-only, with defaults of 5.0 and 1.0 when the keys are absent.
		/// </summary>
		public double HeartbeatSendIntervalConnectedToIs {
			get { return _config.GetDouble("//Configuration/Connection/ReceiveHeartbeatSendInterval", 5.0); }
		}

		public double HeartbeatSendIntervalHighFreq {
			get { return _config.GetDouble("//Configuration/Connection/HeartbeatSendIntervalHighFreq", 1.0); }
		}

		public TimeSpan RobotReceiverFullLoadWarning {
			get { return _config.GetTime("//Configuration/Performance/RobotReceiverFullLoad/Warning", TimeSpan.FromSeconds(5)); }
			set { _config.SetTime("//Configuration/Performance/RobotReceiverFullLoad/Warning", value); }
		}

		public TimeSpan RobotReceiverFullLoadError {
			get { return _config.GetTime("//Configuration/Performance/RobotReceiverFullLoad/Error", TimeSpan.FromSeconds(15)); }
			set { _config.SetTime("//Configuration/Performance/RobotReceiverFullLoad/Error", value); }
		}

		public TimeSpan BeginInvokeWarningTime {
			// The default comes from UiSignal's current static value. The setter writes the key
			// and then updates UiSignal, so monitoring picks up the change immediately.
			get { return _config.GetTime("//Configuration/Performance/BeginInvokeTime/Warning", UiSignal.BeginInvokeWarningTime); }
			set {
				_config.SetTime("//Configuration/Performance/BeginInvokeTime/Warning", value);
				UiSignal.BeginInvokeWarningTime = value;
			}
		}

		public TimeSpan BeginInvokeErrorTime {
			get { return _config.GetTime("//Configuration/Performance/BeginInvokeTime/Error", UiSignal.BeginInvokeErrorTime); }
			set {
				_config.SetTime("//Configuration/Performance/BeginInvokeTime/Error", value);
				UiSignal.BeginInvokeErrorTime = value;
			}
		}

		public TcpReceiverTypes TcpReceiverType {
			// Stored as an enum name, with Dual as the default.
			get { return _config.GetEnum<TcpReceiverTypes>("//Configuration/Network/TcpReceiverType", TcpReceiverTypes.Dual); }
			set { _config.SetEnum<TcpReceiverTypes>("//Configuration/Network/TcpReceiverType", value); }
		}

		public bool ShowMinilogOnProcessThread {
			get { return _config.GetBool("//Configuration/Network/ShowMinilogOnProcessThread", false); }
			// Also pushes the value to the robot client through ClientManager, which must already
			// exist when this setter runs.
			set {
				_config.SetBool("//Configuration/Network/ShowMinilogOnProcessThread", value);
				ClientManager.RobotClient.ShowMinilogOnProcessThread = value;
			}
		}

		public bool LoginToIsOnly {
			get { return _loginToIsOnly; }
			set { _loginToIsOnly = value; }
		}

		/// <summary>
		/// Filled by Load with defaults of 1 and 5 seconds. Afterwards they are served from these
		/// fields without re-reading the config.
		/// </summary>
		private TimeSpan _robotMsgQueueWarningTime;
		private TimeSpan _robotMsgQueueErrorTime;

		public TimeSpan RobotMsgQueueWarningTime {
			get { return _robotMsgQueueWarningTime; }
			// Updates the cache before writing, so the getter reflects the change even though it
			// never reads the config.
			set {
				_robotMsgQueueWarningTime = value;
				_config.SetTime("//Configuration/Network/RobotMsgQueueWarningTime", value);
			}
		}

		public TimeSpan RobotMsgQueueErrorTime {
			get { return _robotMsgQueueErrorTime; }
			set {
				_robotMsgQueueErrorTime = value;
				_config.SetTime("//Configuration/Network/RobotMsgQueueErrorTime", value);
			}
		}

		public bool SimulatedDate {
			get { return _simulatedDate; }
			set { _simulatedDate = value; }
		}
		
		public bool TicketFatFingerBlockOnErrorDefault {
			get { return _ticketFatFingerBlockOnErrorDefault; }
			set { _ticketFatFingerBlockOnErrorDefault = value; }
		}
		
		/// <summary>
		/// Only strategies explicitly added with SetStrategyEnabled report true. A null set reports
		/// false.
		/// </summary>
		public bool IsStrategyEnabled(UiStrategy strategy) {
			if (_enabledStrategies == null)
				return false;
			return _enabledStrategies.Contains(strategy);
		}

		public void SetStrategyEnabled(UiStrategy strategy) {
			_enabledStrategies.Add(strategy);
		}

		public void SetStrategyDisabled(UiStrategy strategy) {
			_enabledStrategies.Remove(strategy);
		}

		public void SetStrategyGrayed(UiStrategy strategy) {
			_grayedStrategies.Add(strategy);
		}

		internal bool IsPermissionIgnored(string perm) {
			return _ignoredPermissions.Contains(perm);
		}

		internal void AddPermissionIgnored(string perm) {
			_ignoredPermissions.Add(perm);
		}
		
		public ICollection<UiStrategy> EnabledStrategies {
			get { return _enabledStrategies; }
		}

		public ICollection<UiStrategy> GrayedStrategies {
			get { return _grayedStrategies; }
		}

		public void SetStrategyValueEnabled(StrategyValueType type) {
			_enabledStrategyValues.Add(type);
		}

		public bool IsStrategyValueEnabled(StrategyValueType type) {
			return _enabledStrategyValues.Contains(type);
		}

		/// <summary>
		/// Marks each given symbol type as disabled for this strategy. Calling it again with the
		/// same pair has no further effect.
		/// </summary>
		public void SetSymbolTypeDisabled(UiStrategy strategy, params SymbolType[] types) {
			foreach (SymbolType t in types) {
				tuple<UiStrategy, SymbolType> key = new tuple<UiStrategy, SymbolType>(strategy, t);
				_disabledSymbolTypes[key] = true;
			}
		}

		/// <summary>
		/// Every pair counts as enabled unless it was disabled through SetSymbolTypeDisabled.
		/// </summary>
		public bool IsSymbolTypeEnabled(UiStrategy strategy, SymbolType type) {
			tuple<UiStrategy, SymbolType> key = new tuple<UiStrategy, SymbolType>(strategy, type);
			return !_disabledSymbolTypes.ContainsKey(key);
		}

		public void SetImportOrderTypeDisabled(FrmImport.OrderType type) {
			_disabledImportOrderTypeDisabled.Set(type);
		}

		/// <summary>
		/// Import order types are enabled by default. Only those passed to
		/// SetImportOrderTypeDisabled report false.
		/// </summary>
		public bool IsImportOrderTypeEnabled(FrmImport.OrderType type) {
			return !_disabledImportOrderTypeDisabled.Contains(type);
		}
		
		/// <summary>
		/// If a value exists under the alternate Optimizatino path, it is removed there, rewritten
		/// through the setter to the OnlyNew value under the Optimization path, and returned. Later
		/// reads then find only the new location.
		/// </summary>
		public bool OptimizeInitialStateSendingSecurities {
			get {
				bool? val = _config.GetNullableBool("//Configuration/Login/Optimizatino/InitialStateSending/Securities");
				if (val != null) {
					_config.RemoveKey("//Configuration/Login/Optimizatino/InitialStateSending/Securities");
					// Must run after RemoveKey so that the value ends up stored only once, under
					// the Optimization path.
					OptimizeInitialStateSendingSecurities = val.Value;
					return val.Value;
				}
				// Defaults to false here, while the RosAndRes counterpart below defaults to true.
				return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "OnlyNew", false);
			}
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "OnlyNew", value); }
		}
		
		public bool OptimizeInitialStateSendingRosAndRes {
			get {
				bool? val = _config.GetNullableBool("//Configuration/Login/Optimizatino/InitialStateSending/RosAndRes");
				if (val != null) {
					_config.RemoveKey("//Configuration/Login/Optimizatino/InitialStateSending/RosAndRes");
					OptimizeInitialStateSendingRosAndRes = val.Value;
					return val.Value;
				}
				return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/RosAndRes", "OnlyNew", true);
			}
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/RosAndRes", "OnlyNew", value); }
		}

		public bool LoadFromDiskInitialStateSendingSecurities {
			// Several Securities flags share this node and are told apart by the name given as
			// second argument.
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "LoadFromDisk", false); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "LoadFromDisk", value); }
		}

        public bool SubscribeRo
        {
            get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/SubscribeRo", true); }
            set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/SubscribeRo", value); }
        }

		/// <summary>
		/// The getter returns the field, which Load primed with a default of true. The setter
		/// writes the key and then the field, so both stay in step.
		/// </summary>
		public bool SaveToDiskSecurities {
			get { return _saveToDiskSecurities; }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "SaveToDisk", value); _saveToDiskSecurities = value; }
		}

		public bool UseLoadedSecuritiesAlways {
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseFromDiskAlways", false); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseFromDiskAlways", value); }
		}

		public bool UseLoadedSecuritiesIfGeneratedToday {
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseFromDiskIfGeneratedToday", true); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseFromDiskIfGeneratedToday", value); }
		}

		public bool UseSecuritiesFromAnotherServer {
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseSecuritiesFromOnAnotherServer", false); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "UseSecuritiesFromOnAnotherServer", value); }
		}

		public bool WarnIfLessSecuritiesReceived {
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "WarnIfLessSecuritiesReceived", true); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "WarnIfLessSecuritiesReceived", value); }
		}

		public bool LoadFromDiskInitialStateSendingRosAndRes {
			get { return _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/RosAndRes", "LoadFromDisk", false); }
			set { _config.SetBool("//Configuration/Login/Optimization/InitialStateSending/RosAndRes", "LoadFromDisk", value); }
		}

		/// <summary>
		/// Must run before any config-backed member is used: it stores the config and caches the
		/// latency ticks, the two queue times, debug logging and the save-to-disk flag. It always
		/// returns true.
		/// </summary>
		public virtual bool Load(IConfig config) {
			_config = config;
			// Converts the stored latency, 30 by default, into ticks: 30 becomes 300,000,000.
			_receiveLatencyWarningTicks = ToTicks((decimal)_config.GetDecimal("//Configuration/Connection/ReceiveLatencyWarning", 30.0M));
			_robotMsgQueueWarningTime = _config.GetTime("//Configuration/Network/RobotMsgQueueWarningTime", new TimeSpan(0, 0, 1));
			_robotMsgQueueErrorTime = _config.GetTime("//Configuration/Network/RobotMsgQueueErrorTime", new TimeSpan(0, 0, 5));
			_loaded = true;
			_debugLogging = _config.GetBool("//Configuration/Log/DebugLogging", false);
			// The key is read only here and in the setter, so later edits to the document are not
			// seen by the SaveToDiskSecurities getter.
			_saveToDiskSecurities = _config.GetBool("//Configuration/Login/Optimization/InitialStateSending/Securities", "SaveToDisk", true);
			return true;
		}

		public void Save(IConfig config) {
		}

		/// <summary>
		/// Multiplies seconds by 10^7 to get TimeSpan ticks, 100 nanoseconds each. For example, 0.5
		/// gives 5,000,000. The cast truncates any fraction, and a result beyond the range of long
		/// throws OverflowException.
		/// </summary>
		private long ToTicks(decimal value) {
			return (long)(value * 10000000M);
		}

		/// <summary>
		/// Mutable pair of an active flag and a recent-address list. ReadClientSettingsOrDefault
		/// appends to the list it receives, so the list object is shared with whoever built the
		/// setting.
		/// </summary>
		public class ClientSetting {
			public bool Active;
			public IList<string> RecentAddresses;

			public ClientSetting(bool active, IList<string> recentAddresses) {
				Active = active;
				RecentAddresses = recentAddresses;
			}
		}

		/// <summary>
		/// Choices stored by TcpReceiverType. The enum name is what ends up in the config.
		/// </summary>
		public enum TcpReceiverTypes {
			Single,
			Dual,
			SingleWithProcessThread,
			DualAsync
		}
	}
}
