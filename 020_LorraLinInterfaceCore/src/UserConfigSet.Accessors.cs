/*
 * Exposes user preferences as typed properties over the configuration store held in _config, and
 * most of them map to a key under //Configuration. Most getters read the store on every access and
 * pass a default that is returned when the key is absent, and most setters write straight back. A
 * few properties instead return a cached field that only their setter refreshes, so the field and
 * the stored key must be kept in step. Some setters run a change callback or a save method after
 * storing, and two getters rewrite the store by turning a boolean key into an enum key. List
 * settings are stored as repeated child elements, and their defaults are built fresh on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Common.Config;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;
using System.Windows.Forms;
using System.Xml;

namespace LorraLin.Interface.Core
{
    public partial class UserConfigSet : IConfigSet
    {
        #region Accessors

        #region Application Configs
        /// <summary>
        /// Backed by the cached field, not the store: the getter never rereads the key, so only
        /// this setter keeps both in step. The field is assigned before the key is written.
        /// </summary>
        public Color DtgAltRowBackColor
        {
            get
            {
                return _dtgAltRowBackColor;
            }
            set
            {
                _dtgAltRowBackColor = value;
                _config.SetColor("//Configuration/Orders/RobotOrders/List/Style/AltRow/BackColor", value);
            }
        }

        /// <summary>
        /// Same cached pattern as DtgAltRowBackColor: the field answers reads and the setter
        /// updates the field and then the key under Appearance/Quotes/Style.
        /// </summary>
        public Color OddRowBackColor
        {
            get
            {
                return _oddRowBackColor;
            }
            set
            {
                _oddRowBackColor = value;
                _config.SetColor("//Configuration/Appearance/Quotes/Style/OddRow/BackColor", value);
            }
        }

        /// <summary>
        /// Cached like the other row colors. Its key sits under Appearance/Style with no Quotes
        /// segment, so it is a separate entry from OddRowBackColor's.
        /// </summary>
        public Color EvenRowBackColor
        {
            get
            {
                return _evenRowBackColor;
            }
            set
            {
                _evenRowBackColor = value;
                _config.SetColor("//Configuration/Appearance/Style/EvenRow/BackColor", value);
            }
        }

        /// <summary>
        /// The SPREAD OUT OF LIMIT WARNING will appear if spread is this much percent away from what it is supposed to be.
        /// </summary>
        public double TicketOutOfCoefficientWarningPercentage
        {
            // Read fresh from the store each time. It falls back to 3 when the key is absent, so a
            // missing key behaves as 3 percent.
            get
            {
                return _config.GetDouble("//Configuration/Ticket/Spread/TicketOutOfCoefficientWarningPercentage", 3d);
            }
            set
            {
                _config.SetDouble("//Configuration/Ticket/Spread/TicketOutOfCoefficientWarningPercentage", value);
            }
        }

        /// <summary>
        /// The SPREAD INTO LIMIT WARNING will appear spread is this much percent away from what it is supposed to be.
        /// </summary>
        public double TicketIntoCoefficientWarningPercentage
        {
            get
            {
                // Read fresh each time, and falls back to the given default when the key is
                // absent. The value is stored and returned unchanged; nothing here rounds or
                // checks its range.
                return _config.GetDouble("//Configuration/Ticket/Spread/TicketIntoCoefficientWarningPercentage", 0.0000000001d);
            }
            set
            {
                _config.SetDouble("//Configuration/Ticket/Spread/TicketIntoCoefficientWarningPercentage", value);
            }
        }

        /// <summary>
        /// Resolves the display order from two keys: the enum key wins, and the boolean key
        /// ClientAccountBeforeName is consulted only when the enum reads as Undefined.
        /// </summary>
        public AccountDisplayModes AccountDisplayMode
        {
            get
            {
                var mode = _config.GetEnum("//Configuration/Clients/AccountDisplayMode", AccountDisplayModes.Undefined);
                // Undefined is both the default for a missing key and the signal to fall through.
                // An explicitly stored Undefined therefore also triggers the boolean lookup.
                if (mode != AccountDisplayModes.Undefined) return mode;
                var opt = _config.GetNullableBool("//Configuration/Clients/ClientAccountBeforeName");
                // With neither key present, NameBeforeAccount is returned and nothing is written,
                // so every later read repeats this lookup.
                if (opt == null) return AccountDisplayModes.NameBeforeAccount;
                // A true boolean is rewritten as AccountBeforeName in the enum key, and the
                // boolean is then removed. Later reads stop at the enum check, so this conversion
                // runs at most once per stored boolean.
                if ((bool)opt)
                {
                    _config.SetEnum("//Configuration/Clients/AccountDisplayMode", AccountDisplayModes.AccountBeforeName);
                    _config.RemoveKey("//Configuration/Clients/ClientAccountBeforeName");
                    return AccountDisplayModes.AccountBeforeName;
                }
                // A false boolean is only removed and is not written to the enum key. The next
                // read therefore finds neither key and reaches the NameBeforeAccount default by
                // the null branch.
                _config.RemoveKey("//Configuration/Clients/ClientAccountBeforeName");
                return AccountDisplayModes.NameBeforeAccount;
            }
            set
            {
                _config.SetEnum("//Configuration/Clients/AccountDisplayMode", value);
            }
        }

        /// <summary>
        /// Mirrors AccountDisplayMode for broker codes. It reads CodeDisplayMode first, falls back
        /// to the CodeBeforeName boolean, and converts a true boolean into the enum key before
        /// removing it.
        /// </summary>
        public CodeDisplayModes CodeDisplayMode
        {
            get
            {
                var mode = _config.GetEnum("//Configuration/Broker/CodeDisplayMode", CodeDisplayModes.Undefined);
                if (mode != CodeDisplayModes.Undefined) return mode;
                var opt = _config.GetNullableBool("//Configuration/Broker/CodeBeforeName");
                if (opt == null) return CodeDisplayModes.NameBeforeCode;
                // For example, a stored CodeBeforeName of true makes this read write
                // CodeBeforeName into CodeDisplayMode and delete the boolean, and it returns
                // CodeBeforeName. The next read then returns at the enum check.
                if ((bool)opt)
                {
                    _config.SetEnum("//Configuration/Broker/CodeDisplayMode", CodeDisplayModes.CodeBeforeName);
                    _config.RemoveKey("//Configuration/Broker/CodeBeforeName");
                    return CodeDisplayModes.CodeBeforeName;
                }
                // As with accounts, a false boolean is dropped without writing the enum, so the
                // default NameBeforeCode keeps coming from the null path afterwards.
                _config.RemoveKey("//Configuration/Broker/CodeBeforeName");
                return CodeDisplayModes.NameBeforeCode;
            }
            set
            {
                _config.SetEnum("//Configuration/Broker/CodeDisplayMode", value);
            }
        }

        public bool ConfirmVirtualOrder
        {
            get
            {
                // The property name differs from its key ConfirmBeforeSending; the key string is
                // what is persisted, so renaming the property alone does not move stored values.
                return _config.GetBool("//Configuration/Ticket/ConfirmBeforeSending", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/ConfirmBeforeSending", value);
            }
        }

        public bool ExecuteOnEnter
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/ExecuteOnEnter", true);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/ExecuteOnEnter", value);
            }
        }

        public FrmVirtualOrderList.ShowRoModes ShowRealOrdersMode
        {
            get
            {
                // The enum type is nested in FrmVirtualOrderList, and OnlyForSelectedVirtualOrders
                // is used when the key is absent.
                return _config.GetEnum("//Configuration/TicketList/ShowRealOrdersMode", FrmVirtualOrderList.ShowRoModes.OnlyForSelectedVirtualOrders);
            }
            set
            {
                _config.SetEnum("//Configuration/TicketList/ShowRealOrdersMode", value);
            }
        }

        public bool RealOrdersAutoScroll
        {
            get
            {
                return _config.GetBool("//Configuration/TicketList/RealOrdersAutoScroll", true);
            }
            set
            {
                _config.SetBool("//Configuration/TicketList/RealOrdersAutoScroll", value);
            }
        }

        public bool HideVoForEachTab
        {
            get
            {
                return _config.GetBool("//Configuration/TicketList/HideVoForEachTab", false);
            }
            set
            {
                _config.SetBool("//Configuration/TicketList/HideVoForEachTab", value);
            }
        }

        /// <summary>
        /// Returns the stored rejection reasons, or, when none are stored, a new list of eight
        /// built-in reasons. The fallback is not written back, so the store stays empty until the
        /// setter runs.
        /// </summary>
        public IList<string> RecentBIRejectionReasons
        {
            get
            {
                // Entries are read as repeated RejectionReason children of the RejectionReasons
                // element. The setter writes under the same element and child names, so a list
                // written there reads back here.
                IList<string> l = _config.GetStringList("//Configuration/Bi/RejectionReasons", "RejectionReason");
                if (l == null) l = _config.GetStringList("//Configuration/Bi/RejectionReasons", "RejectionReason");
                if (l == null)
                {
                    // A fresh list is built on every read with nothing stored, so a caller that
                    // edits the returned default changes only its own copy.
                    l = new List<string>();
                    l.Add("Broker option");
                    l.Add("Duplicate order");
                    l.Add("Exchange is closed");
                    l.Add("Order price too low");
                    l.Add("Order price too high");
                    l.Add("Order quantity too low");
                    l.Add("Order quantity too high");
                    l.Add("Unknown stock symbol");
                }
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Bi/RejectionReasons", "RejectionReason", value);
            }
        }

        /// <summary>
        /// Falls back to a single default reason when nothing is stored. The fallback is rebuilt
        /// per call and never persisted by the getter.
        /// </summary>
        public IList<string> RecentBICancelReasons
        {
            get
            {
                IList<string> l = _config.GetStringList("//Configuration/Bi/RecentBICancelReasons", "CancelReason");
                if (l == null)
                {
                    l = new List<string>();
                    l.Add("Canceled by Broker");
                }
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Bi/RecentBICancelReasons", "CancelReason", value);
            }
        }

        public IList<string> RecentOrderCancelReasons
        {
            get
            {
                // Unlike the BI reason lists, this one has no built-in entries: a missing key
                // yields a new empty list rather than null.
                IList<string> l = _config.GetStringList("//Configuration/Order/RecentCancelReasons", "CancelReason");
                if (l == null) l = new List<string>();
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Order/RecentCancelReasons", "CancelReason", value);
            }
        }

        public IList<string> RecentBIDoneForTheDayReasons
        {
            get
            {
                // Child elements are named Reason here, while the other cancel lists use
                // CancelReason. The name passed must match the one the setter uses for the same
                // key.
                IList<string> l = _config.GetStringList("//Configuration/Bi/RecentBIDoneForTheDayReasons", "Reason");
                if (l == null)
                {
                    l = new List<string>();
                    l.Add("Broker Option");
                }
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Bi/RecentBIDoneForTheDayReasons", "Reason", value);
            }
        }

        public IList<string> RecentBiTradeBustReasons
        {
            get
            {
                // Shares the child name Reason with the done-for-the-day list but lives under its
                // own parent key, so the two lists never mix.
                IList<string> l = _config.GetStringList("//Configuration/Bi/RecentBiTradeBustReasons", "Reason");
                if (l == null)
                {
                    l = new List<string>();
                    l.Add("Broker Option");
                }
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Bi/RecentBiTradeBustReasons", "Reason", value);
            }
        }

        public IList<string> RecentVirtualOrderUserTexts
        {
            get
            {
                // A missing key gives a new empty list, so callers can add to the result without a
                // null check.
                IList<string> l = _config.GetStringList("//Configuration/Ticket/RecentVirtualOrderUserTexts", "UserText");
                if (l == null)
                {
                    l = new List<string>();
                }
                return l;
            }
            set
            {
                _config.SetStringList("//Configuration/Ticket/RecentVirtualOrderUserTexts", "UserText", value);
            }
        }

        public bool JumpQtyWarning
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/JumpQtyWarning", true);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/JumpQtyWarning", value);
            }
        }

        public bool ShowBookOnNewOrderDialogs
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/ShowBookOnNewOrderDialogs", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ShowBookOnNewOrderDialogs", value);
            }
        }

        public bool ReplaceAlertOnBmf
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/ReplaceAlertOnBmf", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ReplaceAlertOnBmf", value);
            }
        }

        public bool AutoUpdatePreview
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/AutoUpdatePreview", false);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/AutoUpdatePreview", value);
            }
        }

        public bool SendUserTextToMemoByDefault
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/UserText/SendToToMemoByDefault", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/UserText/SendToToMemoByDefault", value);
            }
        }

        /// <summary>
        /// Returned as stored, with 1.0 when the key is absent. No bounds are applied here, so zero
        /// or negative values pass through to callers.
        /// </summary>
        public double SimulationLoadSpeed
        {
            get
            {
                return _config.GetDouble("//Configuration/Simulation/LoadSpeed", 1.0);
            }
            set
            {
                _config.SetDouble("//Configuration/Simulation/LoadSpeed", value);
            }
        }

        public TimeSpan SimulationSpeedLoadUntil
        {
            get
            {
                // The default is a TimeSpan of 10 hours, 0 minutes and 0 seconds, used only when
                // the key is absent.
                return _config.GetTime("//Configuration/Simulation/SpeedLoadUntil", new TimeSpan(10, 0, 0));
            }
            set
            {
                _config.SetTime("//Configuration/Simulation/SpeedLoadUntil", value);
            }
        }

        /// <summary>
        /// Unlike the other string-list getters, this one passes the store's result through with no
        /// fallback. When nothing is stored, callers receive whatever GetStringList returns for a
        /// missing key, which other getters here treat as possibly null.
        /// </summary>
        public IList<string> RecentSymbols
        {
            get
            {
                return _config.GetStringList("//Configuration/Orders/RecentSymbols", "Symbol");
            }
            set
            {
                _config.SetStringList("//Configuration/Orders/RecentSymbols", "Symbol", value);
            }
        }

        /// <summary>
        /// The getter returns the cached name only. The setter writes the key
        /// DefaultAlgorithmClient first and then the field, so the two match after any set.
        /// </summary>
        public string DefaultClientName
        {
            get
            {
                return _defaultClientName;
            }
            set
            {
                _config.SetString("//Configuration/Orders/DefaultAlgorithmClient", value);
                _defaultClientName = value;
            }
        }
        /// <summary>
        /// Held only in memory: neither accessor touches _config, so this client object is not
        /// persisted by this property.
        /// </summary>
        public TradingClient DefaultClient
        {
            get
            {
                return _defaultClient;
            }
            set
            {
                _defaultClient = value;
            }
        }

        /// <summary>
        /// Read-only view of the cached broker color collection; nothing here loads or saves it.
        /// </summary>
        public ICollection<KeyValuePair<string, Color>> BookBrokerColors
        {
            get
            {
                return _bookBrokerColors;
            }
        }

        public Log.Level ShowErrorLevel
        {
            get
            {
                return _config.GetEnum("//Configuration/Log/ShowErrorLevel", Log.Level.Warn);
            }
            set
            {
                _config.SetEnum("//Configuration/Log/ShowErrorLevel", value);
            }
        }

        /// <summary>
        /// The getter exposes the keys of the in-memory collection. The setter replaces that
        /// collection and persists the strategies by their ToString text.
        /// </summary>
        public ICollection<UiStrategy> InvisibleStrategies
        {
            get
            {
                return _invisibleStrategies.Keys;
            }
            set
            {
                // The collection is cleared before Set so the new set replaces the old one instead
                // of merging with it.
                _invisibleStrategies.Clear();
                _invisibleStrategies.Set(value);
                // Strategies are stored as text under repeated Strategy children, so the stored
                // form depends on UiStrategy.ToString. Reading them back needs a matching
                // conversion elsewhere.
                List<string> l = new List<string>();
                foreach (UiStrategy n in value)
                {
                    l.Add(n.ToString());
                }
                _config.SetStringList("//Configuration/Orders/InvisibleStrategies", "Strategy", l);
            }
        }

        public bool BlankOnBehalfOfTraderIdOnNewTickets
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/BlankOnBehalfOfTraderIdOnNewTickets", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/BlankOnBehalfOfTraderIdOnNewTickets", value);
            }
        }

        public IList<string> IgnoredOnGroupWarnings
        {
            get
            {
                return _config.GetStringList("//Configuration/Ticket/IgnoredOnGroupWarnings", "WarningItem");
            }
            set
            {
                _config.SetStringList("//Configuration/Ticket/IgnoredOnGroupWarnings", "WarningItem", value);
            }
        }

        /// <summary>
        /// Pairs view over IgnoredOnGroupWarnings: each stored string holds two parts joined by a
        /// vertical bar. A null underlying list gives null here rather than an empty sequence.
        /// </summary>
        public IEnumerable<tuple<string, string>> IgnoredOnGroupWarningsSeparated
        {
            get
            {
                var l = IgnoredOnGroupWarnings;
                if (l == null) return null;
                List<tuple<string, string>> n = new List<tuple<string, string>>();
                foreach (var s in l)
                {
                    // Each entry must contain at least one '|'. Without it p has one element and
                    // p[1] throws. For example "Grp|Warn" gives ("Grp","Warn"), and "A|B|C" gives
                    // ("A","B") because parts after the second are dropped.
                    var p = s.Split('|');
                    n.Add(tuple.Make(p[0], p[1]));
                }
                return n;
            }
            set
            {
                // The inverse of the getter: each pair is joined as First + "|" + Second. A First
                // value that itself contains '|' would split differently when read back.
                List<string> n = new List<string>();
                foreach (var t in value)
                {
                    n.Add(t.First + "|" + t.Second);
                }
                // Assigns through the IgnoredOnGroupWarnings property so the joined strings land
                // under the same key and WarningItem children the getter reads.
                IgnoredOnGroupWarnings = n;
            }
        }

        public int HistoryDefaultNumDays
        {
            get
            {
                return _config.GetInt("//Configuration/History/DefaultNumDays", 30);
            }
            set
            {
                _config.SetInt("//Configuration/History/DefaultNumDays", value);
            }
        }

        public HistorySources HistorySource
        {
            get
            {
                return _config.GetEnum("//Configuration/History/Sources", HistorySources.BothPreferServer);
            }
            set
            {
                _config.SetEnum("//Configuration/History/Sources", value);
            }
        }

        public bool DisableLocalHistorySaving
        {
            get
            {
                return _config.GetBool("//Configuration/History/DisableLocalSaving", false);
            }
            set
            {
                _config.SetBool("//Configuration/History/DisableLocalSaving", value);
            }
        }

        public bool ExportExecutionsReportToFile
        {
            get
            {
                return _config.GetBool("//Configuration/ExportExecutionsReportToFile", false);
            }
            set
            {
                _config.SetBool("//Configuration/ExportExecutionsReportToFile", value);
            }
        }

        public string ExportExecutionsReportToFilename
        {
            get
            {
                // Returned as stored; the brace tokens such as {user} and {yyyy} are left
                // untouched here, so any substitution has to happen in the caller.
                return _config.GetString("//Configuration/ExportExecutionsReportToFilename", "../report/fasttrader_execs_{user}_{yyyy}-{MM}-{dd}.csv");
            }
            set
            {
                _config.SetString("//Configuration/ExportExecutionsReportToFilename", value);
            }
        }

        public TimeSpan ExportExecutionsReportInterval
        {
            get
            {
                // The default is 10 minutes, used only when the key is absent.
                return _config.GetTime("//Configuration/ExportExecutionsReportInterval", new TimeSpan(0, 10, 0));
            }
            set
            {
                _config.SetTime("//Configuration/ExportExecutionsReportInterval", value);
            }
        }

        public TimeSpan ExportExecutionsReportDelay
        {
            get
            {
                // The default is 1 minute, used only when the key is absent.
                return _config.GetTime("//Configuration/ExportExecutionsReportDelay", new TimeSpan(0, 1, 0));
            }
            set
            {
                _config.SetTime("//Configuration/ExportExecutionsReportDelay", value);
            }
        }

        public IEnumerable<int> DefaultQuickOrderIds
        {
            get
            {
                // The fallback wraps Config.Application.DefaultQuickOrderIds in a new List<int>,
                // so the store call never gets the application's own sequence as its default.
                return _config.GetIntList("//Configuration/TicketList/DefaultQuickOrderIds", "Id", new List<int>(Config.Application.DefaultQuickOrderIds));
            }
            set
            {
                _config.SetIntList("//Configuration/TicketList/DefaultQuickOrderIds", "Id", value);
            }
        }

        #region Lists
        /// <summary>
        /// The stored size is read as double and cast to float. Results at or below 0.01, including
        /// a stored zero or a negative value, are replaced by 8.25, so callers never get a
        /// non-positive font size.
        /// </summary>
        public float VirtualOrderListFontSize
        {
            get
            {
                var v = (float)_config.GetDouble("//Configuration/Orders/VirtualOrderListFontSize", Control.DefaultFont.Size);
                if (v > 0.01) return v;
                return 8.25f;
            }
            set
            {
                // The size is stored first and then VirtualOrderListFontSizeChanged is invoked
                // with it, so a handler that rereads the property already sees the new value.
                _config.SetDouble("//Configuration/Orders/VirtualOrderListFontSize", value);
                VirtualOrderListFontSizeChanged(value);
            }
        }

        public int VirtualOrderListRowHeight
        {
            get
            {
                // The getter returns the stored value as is, 22 if absent; only the setter applies
                // the minimum height.
                return _config.GetInt("//Configuration/Orders/VirtualOrderListRowHeight", 22);
            }
            set
            {
                // The minimum height is the larger of 18 and the default control font size rounded
                // up. For example, a default size of 8.25 rounds up to 9, so the minimum is 18 and
                // a request of 12 is stored as 18. A default size of 20.5 would raise the minimum
                // to 21.
                var defFontSize = Control.DefaultFont.Size;
                var defFontGridHeight = (int)Math.Ceiling(defFontSize);
                var hmin = Math.Max(18, defFontGridHeight);
                if (value < hmin)
                    value = hmin;
                // The clamped height, not the requested one, is both stored and passed to
                // VirtualOrderListRowHeightChanged.
                _config.SetInt("//Configuration/Orders/VirtualOrderListRowHeight", value);
                VirtualOrderListRowHeightChanged(value);
            }
        }

        public float RealOrderListFontSize
        {
            get
            {
                // Same guard as the virtual order list: stored sizes at or below 0.01 yield 8.25.
                var v = (float)_config.GetDouble("//Configuration/Orders/RealOrderListFontSize", Control.DefaultFont.Size);
                if (v > 0.01) return v;
                return 8.25f;
            }
            set
            {
                _config.SetDouble("//Configuration/Orders/RealOrderListFontSize", value);
                RealOrderListFontSizeChanged(value);
            }
        }

        public int RealOrderListRowHeight
        {
            get
            {
                return _config.GetInt("//Configuration/Orders/RealOrderListRowHeight", 22);
            }
            // The value is stored and passed to RealOrderListRowHeightChanged as given, with no
            // minimum applied.
            set
            {
                _config.SetInt("//Configuration/Orders/RealOrderListRowHeight", value);
                RealOrderListRowHeightChanged(value);
            }
        }
        #endregion

        public int GenerateIndexStocksDefaultQty
        {
            get
            {
                return _config.GetInt("//Configuration/GenerateIndexStocks/DefaultQty", 5);
            }
            set
            {
                _config.SetInt("//Configuration/GenerateIndexStocks/DefaultQty", value);
            }
        }

        public bool RealOrderUseRemainingQty
        {
            get
            {
                return _config.GetBool("//Configuration/RealOrderUseRemainingQty", true);
            }
            set
            {
                _config.SetBool("//Configuration/RealOrderUseRemainingQty", value);
            }
        }

        public bool DisableDateFilter
        {
            get
            {
                return _config.GetBool("//Configuration/DisableDateFilter", Config.Application.DisableDateFilter);
            }
            set
            {
                _config.SetBool("//Configuration/DisableDateFilter", value);
            }
        }

        public Log.Level MeasureOperationTimes
        {
            get
            {
                return _config.GetEnum("//Configuration/MeasureOperationTimes", Log.Level.Info);
            }
            // The level is persisted first, and then UpdateMeasureOperationTimes runs, so it sees
            // the new level if it reads this property.
            set
            {
                _config.SetEnum("//Configuration/MeasureOperationTimes", value);
                UpdateMeasureOperationTimes();
            }
        }

        /// <summary>
        /// Builds the key from the two arguments. For example, category "Px" and fieldName "Step"
        /// read //Configuration/FrmMultiEdit/Px/Step. decimal.MinValue comes back when nothing is
        /// stored, so callers can tell unset from any real increment.
        /// </summary>
        public decimal GetDefaultMultiEditInc(string category, string fieldName)
        {
            return _config.GetDecimal("//Configuration/FrmMultiEdit/" + category + "/" + fieldName, decimal.MinValue);
        }

        /// <summary>
        /// Writes to the same composed key that GetDefaultMultiEditInc reads. Arguments containing
        /// '/' add extra path levels to the key.
        /// </summary>
        public void SetDefaultMultiEditInc(string category, string fieldName, decimal value)
        {
            _config.SetDecimal("//Configuration/FrmMultiEdit/" + category + "/" + fieldName, value);
        }

        #region Highlight
        /// <summary>
        /// The getter returns the cached list. The setter replaces it and rewrites the stored
        /// Recents children from it, or removes the Recents key when given null.
        /// </summary>
        public IList<HighlightInfo> HighlightColors
        {
            get
            {
                return _voHighlightInfos;
            }
            set
            {
                _voHighlightInfos = value;
                // Null removes the Recents key entirely, while an empty list clears it and writes
                // nothing. The cached field is null in the first case and empty in the second.
                if (value == null)
                {
                    _config.RemoveKey("//Configuration/Highlight/Recents");
                    return;
                }
                // Existing children are cleared first, so each set leaves exactly the items passed
                // in rather than adding to what was stored.
                _config.ClearKey("//Configuration/Highlight/Recents");
                foreach (HighlightInfo v in value)
                {
                    // BuildConfigForKey is called once per item, and each HighlightInfo writes
                    // itself into the config returned for that call, giving one Recent entry per
                    // item.
                    IConfig c = _config.BuildConfigForKey("//Configuration/Highlight/Recents/Recent", true, true, true);
                    v.Write(c);
                }
            }
        }

        /// <summary>
        /// Builds the list from the stored ByVoId children on every read. Each child supplies a
        /// HighlightInfo and an Id string.
        /// </summary>
        public IEnumerable<KeyValuePair<string, HighlightInfo>> VoHighlightColors
        {
            get
            {
                var l = new List<KeyValuePair<string, HighlightInfo>>();
                IEnumerable<IConfig> conf = _config.BuildConfigsForKeysIn("//Configuration/Highlight/ByVoId", true);
                // A null result from BuildConfigsForKeysIn gives an empty list, not null.
                if (conf != null)
                {
                    foreach (var c in conf)
                    {
                        var hl = HighlightInfo.Read(c);
                        // A child without an Id gets the literal key "<null>". Several such
                        // children would all share that key in the returned pairs.
                        var id = c.GetString("Id", "<null>");
                        l.Add(new KeyValuePair<string, HighlightInfo>(id, hl));
                    }
                }
                return l;
            }
            set
            {
                // The stored map is cleared before writing, so the given pairs replace all earlier
                // ByVoId entries.
                _config.ClearKey("//Configuration/Highlight/ByVoId");
                foreach (var kp in value)
                {
                    // One Info child is built per pair. The Id is stored before the highlight
                    // data, and both go into the same child config so the getter can read them
                    // back together.
                    var c = _config.BuildConfigForKey("//Configuration/Highlight/ByVoId/Info", true, true, true);
                    c.SetString("Id", kp.Key);
                    kp.Value.Write(c);
                }
            }
        }
        #endregion Highlight

        #region ReportBuilder
        public IEnumerable<KeyValuePair<string, int>> ReportMaxDecimalPlaces
        {
            get
            {
                // Stored as string pairs of PropName and Value. A missing list gives an empty
                // result.
                var l = _config.GetStringStringPairList("//Configuration/Report/MaxDecimalPlaces", "PropName", "Value");
                List<KeyValuePair<string, int>> r = new List<KeyValuePair<string, int>>();
                if (l == null) return r;
                int v;
                foreach (var kp in l)
                {
                    // Values that do not parse as int are skipped silently. For example, pairs
                    // ("Price","4") and ("Qty","x") yield only ("Price",4).
                    if (int.TryParse(kp.Second, out v))
                    {
                        r.Add(new KeyValuePair<string, int>(kp.First, v));
                    }
                }
                return r;
            }
            set
            {
                // Integers are written with the invariant culture, and each pair is stored under
                // an Item child with PropName and Value fields, which is the shape the getter's
                // pair read expects.
                _config.SetStringStringPairList("//Configuration/Report/MaxDecimalPlaces", "Item", "PropName", "Value", value.Select(v => tuple.Make(v.Key, v.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            }
        }
        #endregion ReportBuilder


        public DateTime HighlightDate
        {
            get
            {
                // DateTime.MinValue is returned when no date is stored, so callers can test for it
                // to detect an unset date.
                return _config.GetDateTime("//Configuration/Highlight/Date", DateTime.MinValue);
            }
            set
            {
                _config.SetDateTime("//Configuration/Highlight/Date", value);
            }
        }


        public bool OptimizedDataGridUpdate
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/OptimizedDataGridUpdate", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/OptimizedDataGridUpdate", value);
            }
        }

        /// <summary>
        /// Cached like the color properties: the getter returns the field, and only the setter
        /// writes both the key and the field.
        /// </summary>
        public bool ShowVirtualOrderIdOnAllLines
        {
            get
            {
                return _showVirtualOrderIdOnAllLines;
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ShowVirtualOrderIdOnAllLines", value);
                _showVirtualOrderIdOnAllLines = value;
            }
        }

        public bool ShowClientOnAllLines
        {
            get
            {
                // Reads the key on each access, using the cached field as the default. A stored
                // key therefore overrides the field, and the field only shows through when the key
                // is absent.
                return _config.GetBool("//Configuration/Orders/ShowClientOnAllLines", _showClientOnAllLines);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ShowClientOnAllLines", value);
                _showClientOnAllLines = value;
            }
        }

        public bool ShowValuesOnAllLines
        {
            get
            {
                // Same pattern as ShowClientOnAllLines: the stored value wins, and the field is
                // the fallback when the key is missing.
                return _config.GetBool("//Configuration/Orders/ShowValuesOnAllLines", _showValuesOnAllLines);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ShowValuesOnAllLines", value);
                _showValuesOnAllLines = value;
            }
        }

        public bool ShowTotalQtyInParentheses
        {
            get
            {
                // Key first, field as fallback; the setter writes both so they agree after a set.
                return _config.GetBool("//Configuration/Orders/ShowTotalQtyInParentheses", _showTotalQtyInParentheses);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ShowTotalQtyInParentheses", value);
                _showTotalQtyInParentheses = value;
            }
        }

        /// <summary>
        /// Reads come from the cached field only. The setter persists the value and then updates
        /// the field, so a value changed directly in the store is not seen here until the field is
        /// refreshed.
        /// </summary>
        public int ConfAveragePricePrecision
        {
            get
            {
                return _confAveragePricePrecision;
            }
            set
            {
                _config.SetInt("//Configuration/Orders/ConfAveragePricePrecision", value);
                _confAveragePricePrecision = value;
            }
        }

        /// <summary>
        /// Cached the same way as ConfAveragePricePrecision: the getter never touches the store.
        /// </summary>
        public int ExecCoefPxPrecision
        {
            get
            {
                return _execCoefPxPrecision;
            }
            set
            {
                _config.SetInt("//Configuration/Orders/ExecCoefPxPrecision", value);
                _execCoefPxPrecision = value;
            }
        }

        public bool CreateOrderGroupForAccountGroup
        {
            get
            {
                return _config.GetBool("//Configuration/SimpleOrders/CreateOrderGroupForAccountGroup", true);
            }
            set
            {
                _config.SetBool("//Configuration/SimpleOrders/CreateOrderGroupForAccountGroup", value);
            }
        }

        public bool ResetOrderDefaultOnVirtualOrderLoad
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/ResetOrderDefaultOnVirtualOrderLoad", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/ResetOrderDefaultOnVirtualOrderLoad", value);
            }
        }

        public bool AutoGroupCashAndCarry
        {
            get
            {
                return _config.GetBool("//Configuration/Orders/AutoGroupCashAndCarry", true);
            }
            set
            {
                _config.SetBool("//Configuration/Orders/AutoGroupCashAndCarry", value);
            }
        }

        /// <summary>
        /// Cached like the row colors: the field is assigned first and then persisted under
        /// RobotOrders.
        /// </summary>
        public bool SimplifyStatusMsgForRobotOrders
        {
            get
            {
                return _simplifyStatusMsgForRobotOrders;
            }
            set
            {
                _simplifyStatusMsgForRobotOrders = value;
                _config.SetBool("//Configuration/Orders/RobotOrders/SimplifyStatusMsgForRobotOrders", value);
            }
        }

        /// <summary>
        /// Holds the list in a field and saves it through SaveVoListCopyColumns. That method takes
        /// no argument, so the new list reaches it only through the field assigned first.
        /// </summary>
        public IList<CopyColumnSet> VoListCopyColumns
        {
            get
            {
                return _voListCopyColumns;
            }
            set
            {
                _voListCopyColumns = value;
                SaveVoListCopyColumns();
            }
        }

        /// <summary>
        /// The field is assigned before SaveRoListCopyColumns, which takes no argument and so can
        /// only see the new list through the field.
        /// </summary>
        public IList<CopyColumnSet> RoListCopyColumns
        {
            get
            {
                return _roListCopyColumns;
            }
            set
            {
                _roListCopyColumns = value;
                SaveRoListCopyColumns();
            }
        }

        /// <summary>
        /// Same order as the other copy-column sets: the field first, then the parameterless save.
        /// </summary>
        public IList<CopyColumnSet> ReportCopyColumns
        {
            get
            {
                return _reportCopyColumns;
            }
            set
            {
                _reportCopyColumns = value;
                SaveReportCopyColumns();
            }
        }

        /// <summary>
        /// The field is set and then SaveParentOrdersCopyColumns runs; swapping the two lines would
        /// leave the save working from the earlier list.
        /// </summary>
        public IList<CopyColumnSet> ParentOrdersCopyColumns
        {
            get
            {
                return _parentOrdersCopyColumns;
            }
            set
            {
                _parentOrdersCopyColumns = value;
                SaveParentOrdersCopyColumns();
            }
        }

        #region Ticket
        public bool UseGroupedDirectionalTicket
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/UseGroupedDirectionalTicket", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/UseGroupedDirectionalTicket", value);
            }
        }
        public bool UseGroupedSpreadTicket
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/UseGroupedSpreadTicket", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/UseGroupedSpreadTicket", value);
            }
        }
        public bool CreateNewRobotOrderSuspended
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/CreateNewRobotOrderSuspended", false);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/CreateNewRobotOrderSuspended", value);
            }
        }

        public bool WarnIfBestOfferPxMoreConservativeThanSniperPx
        {
            get
            {
                return _config.GetBool("//Configuration/Ticket/WarnIfBestOfferPxMoreConservativeThanSniperPx", true);
            }
            set
            {
                _config.SetBool("//Configuration/Ticket/WarnIfBestOfferPxMoreConservativeThanSniperPx", value);
            }
        }

        public int DefaultRoundLot
        {
            get
            {
                // Falls back to 100 when the key is absent; no check for zero or negative lots is
                // made here.
                return _config.GetInt("//Configuration/Ticket/DefaultRoundLot", 100);
            }
            set
            {
                _config.SetInt("//Configuration/Ticket/DefaultRoundLot", value);
            }
        }

        #endregion

        public TimeSpan CreatedOrderTimeout
        {
            get
            {
                // The default is 10 seconds, built with TimeSpan.FromSeconds.
                return _config.GetTime("//Configuration/Orders/CreatedOrderTimeout", TimeSpan.FromSeconds(10));
            }
            set
            {
                _config.SetTime("//Configuration/Orders/CreatedOrderTimeout", value);
            }
        }

        public string BmfBovespaIndexParseRegex
        {
            get
            {
                // The default pattern matches an HTML table row of five cells and captures named
                // groups symbol, name, type, qty and partic. Each cell's text may be wrapped in an
                // optional span.
                return _config.GetString("//Configuration/Ticket/CashCarry/BmfBovespaIndexParseRegex",
                                         @"<tr[^>]*>[^<]*<td[^>]*>[^<]*(<span[^>]*>)?(?<symbol>[^<]+)(</span>)?[^<]*</td>[^<]*<td[^>]*>[^<]*(<span[^>]*>)?(?<name>[^<]+)(</span>)?[^<]*</td>[^<]*<td[^>]*>[^<]*(<span[^>]*>)?(?<type>[^<]+)(</span>)?[^<]*</td>[^<]*<td[^>]*>[^<]*(<span[^>]*>)?(?<qty>[^<]+)(</span>)?[^<]*</td>[^<]*<td[^>]*>[^<]*(<span[^>]*>)?(?<partic>[^<]+)(</span>)?[^<]*</td>[^<]*</tr>");
            }
            set
            {
                _config.SetString("//Configuration/Ticket/CashCarry/BmfBovespaIndexParseRegex", value);
            }
        }

        public string BmfBovespaReductorParseRegex
        {
            get
            {
                // The default captures the text of a span whose id ends in lblRedutorResultado
                // into the group qty. The key sits under Ticked, the same parent that
                // GetIndexCompUpdateUrlIndices reads.
                return _config.GetString("//Configuration/Ticked/CashCarry/BmfBovespaReductorParseRegex",
                                         "<span id=\"[a-zA-Z0-9_]*lblRedutorResultado\"[^>]*>(?<qty>[^<]+)</span>");
            }
            set
            {
                _config.SetString("//Configuration/Ticked/CashCarry/BmfBovespaReductorParseRegex", value);
            }
        }


        #endregion Application Configs

        #endregion Accessors


        #region Accessor Implementation
        /// <summary>
        /// Lists the child element names under the index-site key and makes sure IBOV and IBXL are
        /// included. It works only when _config is an XmlConfig, because it reads the XML document
        /// directly.
        /// </summary>
        internal List<string> GetIndexCompUpdateUrlIndices()
        {
            var xmlConf = _config as XmlConfig;
            // With any other config type it logs an error and returns null, not an empty list, so
            // callers must handle null.
            if (xmlConf == null)
            {
                Log.Error("Error converting UserConfig config object to an XmlConfig.");
                return null;
            }
            // A missing element leaves root null. The list then starts empty and ends up holding
            // only the two names added below.
            var root = Xml.GetElement(xmlConf.XmlDocument, "//Configuration/Ticked/CashCarry/BmfBovespaIndexSite/");
            var l = new List<string>();
            if (root != null)
            {
                foreach (XmlNode child in root.ChildNodes)
                {
                    l.Add(child.Name);
                }
            }
            // The two names are appended only when absent, in this order. For example, stored
            // children IBOV and SMLL give IBOV, SMLL, IBXL, and no children give IBOV, IBXL.
            if (!l.Contains("IBOV")) l.Add("IBOV");
            if (!l.Contains("IBXL")) l.Add("IBXL");
            return l;
        }
        #endregion Accessor Implementation
    }
}
