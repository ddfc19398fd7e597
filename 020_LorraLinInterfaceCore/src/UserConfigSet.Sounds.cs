/*
 * Reads and writes user preferences kept in an XmlConfig: sound setups per tag (optionally per UI
 * strategy), display, order and market-data options, book broker colors, copy-column sets and
 * improvement URL visits, and merges trees of quick-order nodes. Load must run first, since it
 * stores the config that almost every other member reads. It pushes part of what it reads into
 * DataManager, EventManager and FeedDataMngr. LoadAfterVoUpToDate runs later to resolve saved
 * hidden robot orders. Save writes runtime state (hidden orders, hidden result lines, broker
 * colors) back under the same keys Load reads. _bookBrokerColors and the two visited-improvement
 * sets are shared between the load paths and the accessors further down.
 */
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace LorraLin.Interface.Core
{
    public partial class UserConfigSet : IConfigSet
    {
        /// <summary>
        /// Lists the strategies that have their own sound setup under a tag by reading the element
        /// names below the tag's strategies node. Those are the children that the strategy overload
        /// of SetSoundSettingsFor creates. Returns an empty list when no config is loaded or the
        /// node is absent.
        /// </summary>
        public List<UiStrategy> GetSrategiesForSoundSettings(string soundTag)
        {
            // Guards against calls made before Load has stored a config.
            if (_config == null)
            {
                return new List<UiStrategy>();
            }

            // The cast assumes the loaded config is an XmlConfig; any other IConfig implementation
            // throws InvalidCastException here.
            var bcfg = (XmlConfig)_config;
            XmlElement childNode = bcfg.GetXmlElement(SoundSettingsRoot + soundTag + SoundSettingsStrategiesTagWithSlash, true);
            if (childNode == null)
            {
                return new List<UiStrategy>();
            }

            List<UiStrategy> result = new List<UiStrategy>(childNode.ChildNodes.Count);
            foreach (XmlNode child in childNode.ChildNodes)
            {
                // Names that match no UiStrategy member are logged and skipped, so the result can
                // be shorter than the child count. Non-element children such as comments, named
                // "#comment", also fail the parse and are logged.
                if (!System.Enum.TryParse(child.Name, out UiStrategy strat))
                {
                    Log.Error("Could not parse SoundSettings config node '{0}' to an UiStrategy", child.Name);
                    continue;
                }

                result.Add(strat);
            }
            return result;
        }

        /// <param name="soundTag">This tag is added to every sound setting save, in order to distinguish between sound setups</param>
        public void SetSoundSettingsFor(string soundTag, SoundSetting settings)
        {
            // Writes the four basic fields under SoundSettingsRoot + tag, creating elements as
            // needed, then caches the settings under the same tag.
            XmlConfig bcfg = (XmlConfig)_config;
            var doc = bcfg.XmlDocument;
            XmlElement xmlElement = bcfg.GetOrCreateXmlElement(SoundSettingsRoot + soundTag);
            // Booleans are stored through ToString, so the XML holds "True" or "False".
            Xml.GetOrCreateElement(xmlElement, "Enabled").InnerText = settings.SoundEnabled.ToString();
            Xml.GetOrCreateElement(xmlElement, "Path").InnerText = settings.SoundPath;
            Xml.GetOrCreateElement(xmlElement, "ShowMiniLog").InnerText = settings.ShowMiniLog.ToString();
            Xml.GetOrCreateElement(xmlElement, "ShowMessageBox").InnerText = settings.ShowMessageBox.ToString();

            // Custom bools are rewritten only when the dictionary has entries. A null or empty
            // dictionary leaves any custom bools saved earlier under this tag in place.
            if (settings.CustomBools != null && settings.CustomBools.Count > 0)
            {
                var customBoolsNode = Xml.GetOrCreateElement(xmlElement, "CustomBools");
                // Clearing the node first drops keys that are no longer in the dictionary before
                // the current ones are written back.
                customBoolsNode.RemoveAll();
                foreach (var customBool in settings.CustomBools)
                {
                    // Each dictionary key becomes an element name under CustomBools, and its value
                    // is stored as text.
                    XmlElement customBoolNode = Xml.GetOrCreateElement(customBoolsNode, customBool.Key);
                    customBoolNode.InnerText = customBool.Value.ToString();
                }
            }

            Log.Trace("SoundSettings saved: {0}", xmlElement.OuterXml);
            // The cache is updated after the XML write, so the cached entry and the XML stay keyed
            // by the same tag.
            _soundSettingsCache[soundTag] = settings;
        }

        /// <param name="soundTag">This tag is added to every sound setting save, in order to distinguish between sound setups</param>
        public string SetSoundSettingsFor(string soundTag, SoundSetting settings, UiStrategy strategy)
        {
            // Builds the composite tag tag + strategies tag + strategy name, e.g. for
            // UiStrategy.MarketMakerTrade the last part is "MarketMakerTrade". This is the path
            // GetSrategiesForSoundSettings enumerates.
            soundTag = soundTag + SoundSettingsStrategiesTagWithSlash + strategy;

            // The composite tag is returned so the caller can later use it with
            // RemoveSoundSettingsFor.
            SetSoundSettingsFor(soundTag, settings);

            // Only return the soundTag we actually used if we're setting by Strategy
            return soundTag;
        }

        /// <param name="soundTag">This tag is added to every sound setting save, in order to distinguish between sound setups</param>
        public bool RemoveSoundSettingsFor(string soundTag)
        {
            // The cache entry is dropped even when the XML key is missing. The return value
            // reports only whether RemoveKey removed something.
            _soundSettingsCache.Remove(soundTag);
            var bcfg = (XmlConfig)_config;
            return bcfg.RemoveKey(SoundSettingsRoot + soundTag);
        }

        /// <summary>
        /// Stores the config and subscribes to its updates. It then copies settings into fields,
        /// using the second argument of each getter as the default when a key is missing, and hands
        /// some values to other managers. Returns true once every step has run; exceptions from
        /// unguarded steps leave the method.
        /// </summary>
        public bool Load(IConfig config)
        {
            _config = config;
            _config.ValueUpdated += OnConfigValueUpdated;
            // Missing nodes among the first few optional keys are logged at Trace only. Logging
            // goes back to Warn right after them.
            config.LogWhenNodeNotFound = LogLevel.Trace;

            var bConfg = (XmlConfig)config;

            _showServerStatusChanges = _config.GetBool("//Configuration/ShowServerStatusChanges", true);
            _defaultClientName = _config.GetString("//Configuration/Orders/DefaultAlgorithmClient", null);
            _defaultSymbolType = _config.GetEnum<SymbolType>("//Configuration/Orders/RobotOrders/DefaultSymbolType", _defaultSymbolType);
            _biAcceptNewAssignsToCurrentUser = _config.GetBool("//Configuration/Bi/OrderList/Accept/New", "AssignsToCurrentUser", true);
            config.LogWhenNodeNotFound = LogLevel.Warn;
            TradingClient.SaveLocalClientsToConfig(this.ClientsFromConfig);

            _saveMdLog = _config.GetBool("//Configuration/MarketData/Log/Save/", false);
            _quotesDtgRowBackColor = _config.GetColor("//Configuration/MarketData/Quotes/Style/Row/BackColor", Color.White);
            _quotesDtgAltRowBackColor = _config.GetColor("//Configuration/MarketData/Quotes/Style/AltRow/BackColor", Color.WhiteSmoke);

            // Each broker entry gives a Code and a Color. Entries whose color reads as Color.Empty
            // are skipped, and a repeated code keeps the last color read. Save writes these
            // entries back in this same Code/Color shape.
            var bookbrokerCfgs = _config.BuildConfigsForKeysIn("//Configuration/MarketData/Book/Brokers", true);
            if (bookbrokerCfgs != null)
            {
                foreach (var bookBrokerConfig in bookbrokerCfgs)
                {
                    var code = bookBrokerConfig.GetString("Code", "");
                    var color = bookBrokerConfig.GetColor("Color", Color.Empty);
                    if (!color.IsEmpty)
                        _bookBrokerColors[code] = color;
                }
            }

            _highlightVirtualOrderQtyChange = _config.GetBool("//Configuration/Orders/Highlight/OrderQtyChange/Enabled", true);
            // Defaults here are 3 for the quantity-change highlight time and 5 for both
            // coefficient highlight times; the unit is whatever the readers of these fields
            // assume.
            _highlightVirtualOrderQtyChangeTime = _config.GetDouble("//Configuration/Orders/Highlight/OrderQtyChange/Time", 3);

            _highlightVirtualOrderQtyChangeFullRow = _config.GetBool("//Configuration/Orders/Highlight/OrderQtyChange/FullRow", false);

            _preventRealOrderManualChangeToFalse = _config.GetBool("//Configuration/Orders/PreventRealOrderManualChangeToFalse", false);
            _useLocalExecCoef = _config.GetBool("//Configuration/Orders/UseLocalExecCoef", false);
            _intradayPositionReversionUseCounterPx = _config.GetBool("//Configuration/Orders/IntradayPosition/Reversion/UseCounterPx", false);

            _disableSymbolLists = _config.GetBool("//Configuration/Ticket/DisableSymbolLists", false);

            _highlightVirtualOrderSelCoefChange = _config.GetBool("//Configuration/Orders/Highlight/SelCoefChange/Enabled", true);
            _highlightVirtualOrderMarketCoefChange = _config.GetBool("//Configuration/Orders/Highlight/MarketCoefChange/Enabled", false);
            _highlightVirtualOrderMarketCoefChangeTime = _config.GetDouble("//Configuration/Orders/Highlight/MarketCoefChange/Time", 5);
            _highlightVirtualOrderSelCoefChangeTime = _config.GetDouble("//Configuration/Orders/Highlight/SelCoefChange/Time", 5);

            _showVirtualOrderIdOnAllLines = _config.GetBool("//Configuration/Orders/ShowVirtualOrderIdOnAllLines", false);

            _confAveragePricePrecision = _config.GetInt("//Configuration/Orders/ConfAveragePricePrecision", 4);
            _execCoefPxPrecision = _config.GetInt("//Configuration/Orders/ExecCoefPxPrecision", 4);

            {
                // Each text entry is added to the invisible-strategy set. "MarketMaker" is mapped
                // to UiStrategy.MarketMakerTrade before any parsing. Unknown names log a warning,
                // and an exception on one entry is logged without stopping the rest.
                var invisibleStrategyCfgs = _config.GetStringList("//Configuration/Orders/InvisibleStrategies", "Strategy");
                if (invisibleStrategyCfgs != null)
                {
                    foreach (string strategyText in invisibleStrategyCfgs)
                    {
                        try
                        {
                            if (strategyText == "MarketMaker")
                            {
                                _invisibleStrategies.Set(UiStrategy.MarketMakerTrade);
                                continue;
                            }

                            if (!Enum.TryParse(strategyText, out UiStrategy uiStrategy))
                            {
                                Log.Warning("Unrecognized invisible strategy '{0}' on user config.", strategyText);
                                continue;
                            }

                            _invisibleStrategies.Set(uiStrategy);
                        }
                        catch (Exception e)
                        {
                            Log.Exception("Error loading invisible strategies for '{0}'", e, strategyText);
                        }
                    }
                }
            }

            try
            {
                // Save writes this key as a semicolon-joined list. Split keeps empty parts, so
                // "a;;b" passes three ids, one of them empty.
                var hiddenResultLinesFullVoIds = _config.GetString("//Configuration/Orders/RobotOrders/HiddenResultLinesFullVoIds", "");
                if (!string.IsNullOrEmpty(hiddenResultLinesFullVoIds))
                {
                    var fullVoIds = hiddenResultLinesFullVoIds.Split(';');
                    DataManager.VirtualOrderMapper.SetHiddenResultLinesFullVoIds(fullVoIds);
                }
            }
            catch (Exception e)
            {
                Log.Exception("Error loading hidden result lines", e);
            }

            LoadParentOrdersConfig(bConfg);
            DirOrdDataManager.Load();

            _maxPastStatusCount = _config.GetInt("//Configuration/TicketList/MaxPastStatusCount", 10);
            // TimeSpan.MinValue serves as the "not configured" marker checked just below.
            _displayTimeIncrementBvsp = _config.GetTime("//Configuration/Market/BVSP/DisplayTimeIncrement", TimeSpan.MinValue);
            _displayTimeIncrementBmf = _config.GetTime("//Configuration/Market/BMF/DisplayTimeIncrement", TimeSpan.MinValue);
            _dtgRowBackColor = _config.GetColor("//Configuration/Orders/RobotOrders/List/Style/Row/BackColor", Color.White);
            _dtgAltRowBackColor = _config.GetColor("//Configuration/Orders/RobotOrders/List/Style/AltRow/BackColor", Color.WhiteSmoke);
            _evenRowBackColor = _config.GetColor("//Configuration/Appearance/Style/EvenRow/BackColor", Color.White);
            _oddRowBackColor = _config.GetColor("//Configuration/Appearance/Style/OddRow/BackColor", Color.WhiteSmoke);

            // When unset, the increment is the negated UTC time of day of local midnight. In a
            // UTC-3 zone local midnight is 03:00 UTC, giving -03:00. In a UTC+2 zone it is 22:00
            // UTC of the previous day, giving -22:00.
            if (_displayTimeIncrementBvsp == TimeSpan.MinValue)
                _displayTimeIncrementBvsp = -DateTime.Today.ToUniversalTime().TimeOfDay; // Default to BVSP

            if (_displayTimeIncrementBmf == TimeSpan.MinValue)
                _displayTimeIncrementBmf = -DateTime.Today.ToUniversalTime().TimeOfDay; // Default to BMF

            // Hidden security types come from the SecurityType entries of the list and are held in
            // a set.
            _hideSecurityTypes = new DictionarySet<SymbolType>(_config.GetEnumList<SymbolType>("//Configuration/Ticket/HideSecurityTypes", "SecurityType"));
            // Both visited sets start empty on every Load. GetImprovementLastVisited and
            // SetImprovementLastVisit fill them later.
            _visitedImprovementUrls = new HashSet<string>();
            _visitedImprovementHashes = new HashSet<string>();

            var lastSave = _config.GetDateTime("//Configuration/ConfigFile/SaveDateTime", DateTime.MinValue);

            // EventManager is initialised here, and ReloadPlayer is called on it at the end of
            // Load.
            EventManager.Init();

            UpdateMeasureOperationTimes();

            try
            {
                // Highlight colors are pushed into DataManager through the "WithoutSaving" call. A
                // failure is logged and does not stop Load.
                var voHighlightColors = VoHighlightColors;
                if (voHighlightColors != null)
                    foreach (var info in voHighlightColors)
                        DataManager.AddVoHighlightInfoWithoutSaving(info.Key, info.Value);
            }
            catch (Exception e)
            {
                Log.Exception("Error loading Robot Order highlight colors", e);
            }

            _useOrderSideForeColor = _config.GetBool("//Configuration/Orders/UseOrderSideForeColor", true);
            _useOrderSideBackColor = _config.GetBool("//Configuration/Orders/UseOrderSideBackColor", false);
            _useOrderSideInSymbolColumn = _config.GetBool("//Configuration/Orders/UseOrderSideInSymbolColumn", true);
            _useGainColorScale = _config.GetBool("//Configuration/Orders/UseGainColorScale", true);
            _orderSideBuyForeColor = _config.GetColor("//Configuration/Orders/OrderSideBuyForeColor", Color.RoyalBlue);
            _orderSideSellForeColor = _config.GetColor("//Configuration/Orders/OrderSideSellForeColor", Color.Firebrick);
            _orderSideBuyBackColor = _config.GetColor("//Configuration/Orders/OrderSideBuyBackColor", Color.PowderBlue);
            _orderSideSellBackColor = _config.GetColor("//Configuration/Orders/OrderSideSellBackColor", Color.LightSalmon);

            _assignNumberToLogItems = _config.GetBool("//Configuration/Log/AssignNumberToLogItems", false);
            _logItemsMaxColumns = _config.GetInt("//Configuration/Log/LogItemsMaxColumns", 3);

            _dtgCellFormattingWarningTime = _config.GetTime("//Configuration/TicketList/DtgCellFormattingWarningTime", TimeSpan.FromSeconds(1));
            _simplifyStatusMsgForRobotOrders = _config.GetBool("//Configuration/Orders/RobotOrders/SimplifyStatusMsgForRobotOrders", false);

            FeedDataMngr.UpdateDoubleCheckBooksInterval();

            try
            {
                // The list is cleared before refilling, so calling Load again does not duplicate
                // groups.
                DataManager.TradingGroups.Clear();
                foreach (var group in TradingGroups)
                    DataManager.TradingGroups.Add(group);
            }
            catch (Exception e)
            {
                Log.Exception("Error loading trading groups", e);
            }

            // LoadVoCopyColumns also moves legacy ColumnSet nodes under the Robot key before
            // reading them.
            LoadVoHighInfos();
            LoadVoCopyColumns();
            LoadRoCopyColumns();
            LoadParentOrdersCopyColumns();
            EventManager.ReloadPlayer();

            return true;
        }

        /// <summary>
        /// Resolves the semicolon-separated order ids saved by Save into robot orders through
        /// DataManager, so it finds only orders DataManager can already return. Ids that resolve to
        /// null or throw are left out, and the rest are hidden in one call.
        /// </summary>
        public void LoadAfterVoUpToDate()
        {
            // The key name here must stay spelled exactly as Save writes it.
            var invisibleOrders = _config.GetString("//Configuration/Orders/RobotOrders/InivisbleOrders", "");
            if (!string.IsNullOrEmpty(invisibleOrders))
            {
                try
                {
                    var splittedInvisibleOrders = invisibleOrders.Split(';');

                    var orders = new List<IRobotOrder>(splittedInvisibleOrders.Length);
                    foreach (var fullOrderId in splittedInvisibleOrders)
                    {
                        try
                        {
                            var order = DataManager.GetRobotOrder(fullOrderId);
                            if (order != null)
                                orders.Add(order);
                        }
                        catch (Exception e)
                        {
                            // A failure on one id is logged and the remaining ids are still
                            // resolved.
                            Log.Exception("Error loading invisible order '{0}'", e, fullOrderId);
                        }
                    }
                    DataManager.AddHiddenOrder(orders);
                }
                catch (Exception e)
                {
                    Log.Exception("Error loading invisible orders", e);
                }
            }
        }

        internal void Save()
        {
            // The save time and the current UTC offset are taken from the same instant.
            var now = DateTime.Now;
            _config.SetDateTime("//Configuration/ConfigFile/SaveDateTime", now);
            _config.SetTime("//Configuration/ConfigFile/TimeZone", TimeZone.CurrentTimeZone.GetUtcOffset(now));

            // força a remoção dos brokers configurados primeiro, para depois resalva-los de novo
            _config.ClearKey("//Configuration/MarketData/Book/Brokers/");

            // The key is written only when the set is non-empty; on an empty set nothing is
            // written here and the key keeps any earlier value.
            var invisibleOrderKeySet = DataManager.GetInvisibleRobotOrderFullIds();
            if (invisibleOrderKeySet.Count != 0)
            {
                // The ';' separator matches the Split in LoadAfterVoUpToDate.
                _config.SetString("//Configuration/Orders/RobotOrders/InivisbleOrders", invisibleOrderKeySet.PrintEnumerable(';'));
            }

            var resultLinesFullVoIds = DataManager.VirtualOrderMapper.GetHiddenResultLinesFullVoIds();
            if (resultLinesFullVoIds.Count != 0)
            {
                _config.SetString("//Configuration/Orders/RobotOrders/HiddenResultLinesFullVoIds", resultLinesFullVoIds.PrintEnumerable(';'));
            }

            // Save Parent Order Levels before saving Virtual Order Levels (so that ParentOrder isn't null)
            SaveParentOrdersConfig();

            // Writes one Broker entry with Code and Color for each dictionary entry, after the
            // ClearKey above removed the old ones. This is the shape Load reads back.
            foreach (var kvp in _bookBrokerColors)
            {
                var cfg = _config.BuildConfigForKey("//Configuration/MarketData/Book/Brokers/Broker",
                    true, true, false);
                cfg.SetString("Code", kvp.Key);
                cfg.SetColor("Color", kvp.Value);
            }
        }

        private void UpdateMeasureOperationTimes()
        {
            // Any level other than Debug turns measuring on. Each call while it is on replaces the
            // stopwatch with a new one. The log line is written only when the state switches.
            if (MeasureOperationTimes != Log.Level.Debug)
            {
                if (Utils.Stopwatch == null)
                    Log.Info("Multilevel Stopwatch STARTED.");

                // Measuring is on here, so the stopwatch is replaced with a fresh one.
                Utils.Stopwatch = Utils.CreateMultilevelStopwatch();
            }
            else
            {
                if (Utils.Stopwatch != null)
                    Log.Info("Multilevel Stopwatch STOPPED.");

                Utils.Stopwatch = null;
            }
        }

        public void ResetOnReconnect()
        {
            // Clears the cached quick-order preferences and sets the user id to -1.
            _quickOrderPrefs = null;
            _userId = -1;
        }

        public bool GetMultiEditImportColumnVisible(string group, string name, bool defaultValue)
        {
            // Visibility is read from the "Visible" attribute of the element at
            // Strategies/group/name.
            return _config.GetBool($"//Configuration/Import/MultiEdit/Strategies/{group}/{name}", "Visible", defaultValue);
        }

        public void SetMultiEditImportColumnVisible(string group, string name, bool value)
        {
            // Only the group is validated as an XML tag before writing; the name goes into the
            // path unchecked.
            ThrowExceptionIfNotValidXmlTag(group, "//Configuration/Import/MultiEdit/Strategies");
            _config.SetBool($"//Configuration/Import/MultiEdit/Strategies/{group}/{name}", "Visible", value);
        }

        public IList<string> GetMultiEditColumnOrder(string group)
        {
            // The column order is stored as one semicolon-joined string. A missing key gives an
            // empty list, while a stored empty string gives a list holding one empty name.
            var columnOrder = _config.GetString($"//Configuration/Import/MultiEdit/Strategies/{group}/ColumnOrder/", null);
            if (columnOrder == null)
            {
                return new List<string>();
            }
            var columnNames = columnOrder.Split(';');
            return columnNames.ToList();
        }

        public void SetMultiEditColumnOrder(string group, IList<string> columnNames)
        {
            ThrowExceptionIfNotValidXmlTag(group, "//Configuration/Import/MultiEdit/Strategies");

            _config.SetString($"//Configuration/Import/MultiEdit/Strategies/{group}/ColumnOrder/", columnNames.PrintEnumerable(";"));
        }

        internal Color GetBookBrokerColor(string brokerCode, Color defaultColor)
        {
            // Reads take the same lock as SetBookBrokerColor, so they never see the dictionary
            // while it is being changed.
            lock (_bookBrokerColors)
            {
                Color color;
                // A null code returns the default without looking in the dictionary.
                if (brokerCode != null && _bookBrokerColors.TryGetValue(brokerCode, out color))
                    return color;
                return defaultColor;
            }
        }

        internal void SetBookBrokerColor(string brokerCode, Color color)
        {
            lock (_bookBrokerColors)
            {
                // An empty color means "no custom color" and removes the entry instead of storing
                // it.
                if (!color.IsEmpty)
                    _bookBrokerColors[brokerCode] = color;
                else
                    _bookBrokerColors.Remove(brokerCode);
            }
            // The config write happens after the lock is released, and an empty color is written
            // too.
            _config.SetColor("//Configuration/MarketData/Book/Brokers/" + brokerCode + "/Color", color);
        }

        public void Reset()
        {
            // Reset only sets the restricted flag; no other field is touched.
            _isRestricted = true;
        }

        public bool IsStrategyInvisible(UiStrategy strat)
        {
            return _invisibleStrategies.Contains(strat);
        }

        internal bool IsAlreadyVisitedImprovementHash(string hash)
        {
            // Safe.LockInternal returns a disposable, so the lock is released when the using block
            // ends.
            using (Safe.LockInternal(_visitedImprovementHashes))
                return _visitedImprovementHashes.Contains(hash);
        }

        internal bool IsAlreadyVisitedImprovementUrl(string url)
        {
            using (Safe.LockInternal(_visitedImprovementUrls))
                return _visitedImprovementUrls.Contains(url);
        }

        /// <summary>
        /// Replaces the stored visit record for a URL with a new one holding its last visit time
        /// and content hash, then marks both as visited. Returns early without writing when the
        /// Urls config cannot be built.
        /// </summary>
        public void SetImprovementLastVisit(string url, DateTime lastVisit, string hash)
        {
            var cfg = _config.BuildConfigForKey("//Configuration/Improvement/Urls", true, false, true);
            if (cfg == null)
                return;
            var bConfig = (XmlConfig)_config;
            var urlsElement = bConfig.GetXmlElement("//Configuration/Improvement/Urls", false);
            if (urlsElement != null)

                for (int i = 0; i < urlsElement.ChildNodes.Count; i++)
                {
                    var child = urlsElement.ChildNodes[i];
                    if (child == null)
                        return;

                    // A child named after the URL itself causes RemoveAll on the whole Urls
                    // element, which clears every child. Count then drops to zero and the loop
                    // ends.
                    if (child.Name != "Url")
                    {
                        if (child.Name == url)
                            urlsElement.RemoveAll();
                    }
                    else
                    {
                        // Url children are matched by their "name" attribute. The first one
                        // without that attribute stops the scan, and a match is detached and the
                        // scan ends.
                        var attText = Xml.GetAttributeText(child, "name");
                        if (attText == null)
                            break;
                        if (attText == url)
                        {
                            child.RemoveAll();
                            urlsElement.RemoveChild(child);
                            break;
                        }
                    }
                }

            // The new entry is appended after the removal, so each call leaves at most one Url
            // entry for this name among those scanned.
            var childCfg = cfg.BuildConfigForKey("Url", true, true, false);
            childCfg.SetString(null, "name", url);
            childCfg.SetDateTime("LastVisit", lastVisit);
            childCfg.SetString("Hash", hash);
            _visitedImprovementHashes.Add(hash);
            _visitedImprovementUrls.Add(url);
        }

        /// <summary>
        /// Returns the saved last-visit time for a URL, or DateTime.MinValue when no usable record
        /// exists. As a side effect it records the URL, and its hash when non-empty, as visited.
        /// </summary>
        public DateTime GetImprovementLastVisited(string url)
        {
            var bConfig = (XmlConfig)_config;
            var urlsElement = bConfig.GetXmlElement("//Configuration/Improvement/Urls", true);
            var lastSavedDate = DateTime.MinValue;
            if (urlsElement == null)
                return DateTime.MinValue;
            for (int i = 0; i < urlsElement.ChildNodes.Count; i++)
            {
                var child = urlsElement.ChildNodes[i];
                // An out-of-range index is the only way ChildNodes[i] can be null here, so this
                // mainly ends the scan defensively.
                if (child == null)
                    return DateTime.MinValue;

                if (child.Name != "Url")
                    continue;

                var urlLastVisit = Xml.GetElement(child, "LastVisit");
                var attName = Xml.GetAttributeText(child, "name");
                // A Url entry lacking a name or a LastVisit ends the lookup with MinValue, even if
                // a later entry would match.
                if (attName == null || urlLastVisit == null)
                    return DateTime.MinValue;
                var lastSavedDateStr = urlLastVisit.InnerText;

                if (attName == url)
                {
                    // The date is parsed with the invariant culture and taken as local time. A
                    // parse failure leaves MinValue, but the URL is still recorded as visited
                    // below.
                    var ret = DateTime.TryParse(lastSavedDateStr, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var savedDate);
                    if (ret)
                        lastSavedDate = savedDate;

                    var urlHash = Xml.GetElement(child, "Hash");
                    var lastSavedHash = urlHash.InnerText;
                    if (lastSavedHash != string.Empty)
                        _visitedImprovementHashes.Add(lastSavedHash);

                    _visitedImprovementUrls.Add(attName);
                    break;
                }
            }

            if (lastSavedDate != DateTime.MinValue)
                return lastSavedDate;

            return DateTime.MinValue;
        }

        internal int GenerateQuickOrderId()
        {
            // The atomic decrement gives concurrent callers distinct ids counting downward. If the
            // field starts at 0, the first ids are -1, -2, -3.
            var id = Interlocked.Decrement(ref _lastQuickOrderId);
            return id;
        }


        public void ForceModified()
        {
            // Raises the modified notification even when no setting changed.
            OnModified();
        }

        private void EmitTicketColorChanged()
        {
            // The null-conditional call makes emitting with no subscribers a no-op.
            TicketColorChanged?.Invoke();
        }

        /// <summary>
        /// Dispatches to the typed merge when both nodes are VoQuickOrderNode. If only a is one, a
        /// clone of a is returned. If a is not one, including null, b is returned as is.
        /// </summary>
        private IQuickOrderNode Merge(IQuickOrderNode a, IQuickOrderNode b, LorraLin.Common.Containers.ISet<int> includedIds)
        {
            if (a is VoQuickOrderNode aVo)
            {
                if (!(b is VoQuickOrderNode bVo))
                {
                    Log.Error("Incompatible QuickOrderNode types: '{0}' and '{1}' during Merge()", a.GetType().Name, b.GetType().Name);
                    return (IQuickOrderNode)aVo.Clone();
                }
                else
                    return Merge(aVo, bVo, includedIds);
            }
            else
            {
                if (a != null)
                    Log.Error("Can't cast IQuickOrderNode a on UserConfig.Merge to a VoQuickOrderNode (a.Name='{0}' typeof( a )={1}).", a.Name, a.GetType().Name);
                else
                    Log.Error("Can't cast IQuickOrderNode a on UserConfig.Merge to a VoQuickOrderNode (a is null).");
                return b;
            }
        }

        /// <summary>
        /// Builds a new node from a and fills its gaps from b. VirtualOrder, UiStrategy and
        /// FromFactory come from b when a has no VirtualOrder. b's Id wins unless it is
        /// int.MinValue, the "unset" marker used here. A blank name, empty symbol types and missing
        /// ticket-param keys are taken from b. Children are then merged, b-only children are
        /// inserted, and the order is adjusted by PositionBeforeIds.
        /// </summary>
        private VoQuickOrderNode Merge(VoQuickOrderNode a, VoQuickOrderNode b, LorraLin.Common.Containers.ISet<int> includedIds)
        {
            var ret = new VoQuickOrderNode(a, VoQuickOrderNode.CopyOptions.None);

            // Ticket params
            if (a.VirtualOrder == null)
            {
                ret.VirtualOrder = b.VirtualOrder;
                ret.UiStrategy = b.UiStrategy;
                ret.FromFactory = b.FromFactory;
            }

            if (b.Id != int.MinValue)
            {
                ret.Id = b.Id;
            }

            if (a.Name.IsNullOrWhiteSpace())
                ret.Name = b.Name;
            if (ret.SymbolTypes == null || ret.SymbolTypes.Count == 0)
            {
                if (b.SymbolTypes != null && b.SymbolTypes.Count > 0)
                    ret.SymbolTypes = new List<SymbolType>(b.SymbolTypes);
            }

            foreach (var kvp in b.TicketParams)
            {
                if (!ret.TicketParams.ContainsKey(kvp.Key))
                    ret.TicketParams[kvp.Key] = kvp.Value;
            }

            var dirtyDefaultIds = new DictionarySet<string>();
            // Each child of a is matched with the first child of b sharing its name or its id and
            // merged recursively. b's hidden flag and non-MinValue id win, and unmatched a
            // children are cloned.
            foreach (var aChild in a.Children)
            {
                // includedIds is shared across every recursion level, so an id seen anywhere in a
                // nested merge also counts as included when the parent's b children are checked.
                includedIds.Set(aChild.Id);
                dirtyDefaultIds.Set(aChild.Name);
                bool found = false;
                foreach (var bChild in b.Children)
                {
                    if (aChild.Name == bChild.Name || aChild.Id == bChild.Id)
                    {
                        includedIds.Set(bChild.Id);
                        var c = Merge(aChild, bChild, includedIds);
                        if (!bChild.Visible)
                            c.Visible = false;
                        if (bChild.Id != int.MinValue)
                        {
                            c.Id = bChild.Id;
                        }

                        if (c == null)
                            break;
                        ret.AddChild(c);
                        found = true;
                        break;
                    }
                }

                if (!found)
                    ret.AddChild((IQuickOrderNode)aChild.Clone());
            }

            // A child of b not yet included is inserted at b's index into ret's list, right after
            // the last included b child. Example: b = [X, Y, Z] with X and Z included. i=0 sets
            // bStart=1, Y is inserted at ret index 1, then i=2 sets bStart=3.
            int bStart = 0;
            for (int i = 0; i < b.Children.Count; i++)
            {
                var bChild = b.Children[i];

                if (includedIds.Contains(bChild.Id))
                {
                    bStart = i + 1;
                    continue;
                }

                var cBackupChild = (IQuickOrderNode)bChild.Clone();

                if (bStart < b.Children.Count)
                    ret.InsertChild(bStart, cBackupChild);
                else
                    ret.AddChild(cBackupChild);

                bStart++;
            }

            // A node that lists the id of an earlier node in PositionBeforeIds is moved to that
            // earlier node's index. The first match wins, and index 0 is never moved.
            for (int i = 1; i < ret.Children.Count; i++)
            {
                var cNode = ret.Children[i];
                if (cNode.PositionBeforeIds != null && cNode.PositionBeforeIds.Count > 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        var cPrevNode = ret.Children[j];
                        if (cNode.PositionBeforeIds != null
                            && cNode.PositionBeforeIds.Contains(cPrevNode.Id))
                        {
                            ret.MoveChildToIndex(i, j);
                            break;
                        }
                    }

                }
            }
            // After reordering, each pair where an earlier node lists a later node in
            // PositionAfterIds is collected as "a>b" and logged as one error. The order itself is
            // not changed.
            var psb = new SeparatorStringBuilder(", ");

            for (int i = 0; i < ret.Children.Count; i++)
            {
                var cNode = ret.Children[i];
                for (int j = i + 1; j < ret.Children.Count; j++)
                {
                    var cNextNode = ret.Children[j];
                    if (cNode.PositionAfterIds.Contains(cNextNode.Id))
                        psb.AppendFormat("{0}>{1}", cNode.Id, cNextNode.Id);
                }
            }

            if (psb.Length > 0)
                Log.Error("Invalid Quick Order ordering. These should have their position swapped: {0}", psb);

            return ret;
        }

        private void LoadVoCopyColumns()
        {
            try
            {
                // Legacy ColumnSet nodes directly under CopyColumns are moved one by one under
                // CopyColumns/Robot. The loop ends when no legacy node is left.
                if (_config.ContainsKey("Configuration/Orders/CopyColumns/ColumnSet"))
                {
                    var xCfg = _config as XmlConfig;

                    while (true)
                    {
                        var xNode = xCfg.GetXmlNode("Configuration/Orders/CopyColumns/ColumnSet", true);
                        if (xNode == null)
                            break;

                        xNode.ParentNode.RemoveChild(xNode);
                        var newNode = xCfg.GetOrCreateXmlElement("Configuration/Orders/CopyColumns/Robot");
                        newNode.AppendChild(xNode);
                    }
                }

                // A null result means nothing is configured, so two built-in sets are used for the
                // robot list.
                _voListCopyColumns = LoadCopyColumns("//Configuration/Orders/CopyColumns/Robot");
                if (_voListCopyColumns == null)
                {
                    var list = new List<CopyColumnSet>();

                    var set = new CopyColumnSet();
                    set.ColumnNames.Add("colVirtSymbol");
                    set.ColumnNames.Add("colOrderSide");
                    set.ColumnNames.Add("colVoExecQty");
                    set.ColumnNames.Add("colVoOrderQty");
                    set.ColumnNames.Add("colAvgPrice");
                    list.Add(set);

                    set = new CopyColumnSet();
                    set.ColumnNames.Add("colVirtSymbol");
                    set.ColumnNames.Add("colOrderSide");
                    set.ColumnNames.Add("colShortQty");
                    set.ColumnNames.Add("colShortPx");
                    list.Add(set);

                    _voListCopyColumns = list;
                }

                // The report columns fall back to three built-in sets, each ending with the
                // confirmed quantity and average price columns.
                _reportCopyColumns = LoadCopyColumns("//Configuration/Report/CopyColumns");
                if (_reportCopyColumns == null)
                {
                    var list = new List<CopyColumnSet>();

                    var set = new CopyColumnSet();
                    set.ColumnNames.Add("colOrderSide");
                    set.ColumnNames.Add("colSymbol");
                    set.ColumnNames.Add("colConfQty");
                    set.ColumnNames.Add("colConfAveragePrice");
                    list.Add(set);

                    set = new CopyColumnSet();
                    set.ColumnNames.Add("colType");
                    set.ColumnNames.Add("colOrderSide");
                    set.ColumnNames.Add("colSymbol");
                    set.ColumnNames.Add("colConfQty");
                    set.ColumnNames.Add("colConfAveragePrice");
                    list.Add(set);

                    set = new CopyColumnSet();
                    set.ColumnNames.Add("colTime");
                    set.ColumnNames.Add("colOrderSide");
                    set.ColumnNames.Add("colSymbol");
                    set.ColumnNames.Add("colConfQty");
                    set.ColumnNames.Add("colConfAveragePrice");
                    list.Add(set);

                    _reportCopyColumns = list;
                }
            }
            catch (Exception e)
            {
                Log.Exception("Error loading Robot Order copy column configs", e);
            }
        }

        private void LoadRoCopyColumns()
        {
            // Sent-order copy columns fall back to one built-in set when none is configured.
            _roListCopyColumns = LoadCopyColumns("//Configuration/Orders/CopyColumns/SentOrders");
            if (_roListCopyColumns == null)
            {
                var list = new List<CopyColumnSet>();

                var set = new CopyColumnSet();
                set.ColumnNames.Add("colSymbol");
                set.ColumnNames.Add("colBuySell");
                set.ColumnNames.Add("colExecQty");
                set.ColumnNames.Add("colExecPrice");
                list.Add(set);

                _roListCopyColumns = list;
            }
        }
    }
}
