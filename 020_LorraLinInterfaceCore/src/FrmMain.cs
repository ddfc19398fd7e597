/*
 * Defines the application's main window as a single shared instance, reached through Instance,
 * which builds it on first use. The constructor registers the calling thread with ThreadTracker,
 * subscribes to power-mode changes, builds the designer controls and then adjusts the toolbar and
 * panels. Most public properties are thin wrappers that read or set the Visible or Enabled flag of
 * a toolbar button or menu item, or a plain backing field. LoadState and SaveState persist the
 * active tab index and the log list view in an XML element, then hand the same element to the base
 * form. Which fields and flags are used by the rest of the class is not settled by the code here.
 */
namespace LorraLin.Interface.Core
{
    using Telerik.WinControls;
    using Telerik.WinControls.UI;
    using LorraLin.Common.Utils;
    using welterix.Common.UI.Controls;
    using ZenraVan;
    using Fix;
    using Logging;
    using Microsoft.Win32;
    using App;
    using LorraLin.AutoUpdate;
    using LorraLin.Common.UI;
    using LorraLin.Common;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    public partial class FrmMain : FrmBase
    {
        /// <summary>
        /// The constructor is protected, so outside code gets the form only through Instance. The
        /// thread that runs it is recorded as "UI Thread", so the first read of Instance decides
        /// which thread carries that name.
        /// </summary>
        protected FrmMain()
        {
            Log.Trace("FrmMain.FrmMain()");

            ThreadTracker.Active = true;
            ThreadTracker.AddCurrentThread("UI Thread");

            // SystemEvents.PowerModeChanged is a static event, so the form stays referenced by it
            // until the handler is removed.
            SystemEvents.PowerModeChanged += OnPowerChange;

            // InitializeComponent creates every designer field, such as toolStrip,
            // pnlDragServerStatus and tsiSeparateLogThread. Those fields are null until it runs,
            // so any statement that touches them must come after this call.
            this.InitializeComponent();
            this.InsertBlankForm();

            toolStrip.ClickThrough = true;

            // Links the server status flow panel to the drag panel. Both controls exist only once
            // InitializeComponent has run.
            this.pnlDragServerStatus.ChildControl = this.flpServerStatus;

            Utils.CheckThreadUiLanguage();

            DefaultContextMenu = false;
            this.AllowAttachment = false;
            this.AllowTitleOverride = false;

            TabContainer.Logger = CommonLogger.Logger;
            // Hides the separate-log-thread menu item at startup, whatever the designer set.
            tsiSeparateLogThread.Visible = false;
        }

        private const int DEFAULT_LIMIT_WINDOWS_GRAPH = 1;

        private bool _closeAutomatically;
        private bool _userIsMovingSplitter;
        private bool _showLog;
        private bool _showLogTrace;
        private bool _feedingSimulationMode;
        private bool _robotEchoMode;
        private bool _robotSimulatedOrdersMode;
        private bool _omsSimulationMode;
        private bool _userLicenseSimulation;
        private bool _stateWasLoaded;
        private bool _saveAppConfigOnExit;
        private bool _selfUpdate;
        private bool _isClosing;
        private bool _autoConnect;
        private bool _bookhistory;
        private bool _terminateApplication;
        private int _quantityGraphsOpen;
        private int _graphMaxWindowLimit;
        private FrmMiniLog _frmMiniLog;
        private UpdaterUI _updater;
        private FrmLogin _lastFrmlogin;
        private UiTreadDelayInfo _uiTreadDelayInfo;
        private IServer _server;
        private byte[] _passwordSha1;
        private string _login;
        private string _password;
        private string _robotAddress;
        private string _logFileNameToLoad;
        private string _ordFixLogFileNameToLoad;
        private string _mdFixLogFileNameToLoad;
        private string _lorralinMdLogFileNameToLoad;
        private string _mdDatLogFilenameToLoad;
        private string _titleStart;
        private string _welcomeMessage;
        private LogFeedback _logFeedback;
        private CompositeTimeSource _compTimeSource;
        private DictionaryRegistry _applicationContext;
        private DictionaryRegistry _userContext;
        private System.Timers.Timer _aliveTimer;
        private Thread _packetLossThread;
        private Process _process;
        private double _processRam;
        private PerformanceCounter _cpuCounter;
        /// <summary>
        /// Starts true. It is the only flag in this list with a non-default starting value.
        /// </summary>
        private bool _showLoginFrm = true;
        private ContextMenuStrip _ctxBasketImport = new ContextMenuStrip();
        /// <summary>
        /// _logTime starts at TimeSpan.MinValue and _logDate at DateTime.MinValue. LogDate
        /// therefore returns DateTime.MinValue until something assigns it.
        /// </summary>
        private TimeSpan _logTime = TimeSpan.MinValue;
        private DateTime _logDate = DateTime.MinValue;
        /// <summary>
        /// Created empty at construction, so actions can be added without a null check.
        /// </summary>
        private List<Action> _afterLoginCallbacks = new List<Action>();
        /// <summary>
        /// Starts at DateTime.MaxValue rather than the default DateTime.MinValue.
        /// </summary>
        private DateTime _lastAliveTime = DateTime.MaxValue;
        private CollapsePanel _collapsePanel = new CollapsePanel();

        /// <summary>
        /// Designer-managed controls, all assigned in InitializeComponent and null before it.
        /// </summary>
        private IContainer components;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButton7;
        private ToolStripButton toolStripButton8;
        private ToolStripButton toolStripButton9;
        private ToolStripButton toolStripButton10;
        private ToolStripButton toolStripButton11;
        private ToolStripButton toolStripButton12;
        private LorraLinToolStrip toolStrip;
        private ToolStripButton tbtLogoff;
        private ToolStripButton tbtRobotOrder;
        private ToolStripButton tbtGraph;
        private ToolStripSeparator toolStripSeparator4;
        private Panel panel2;
        private TabContainer tabContainer;
        private ToolStripButton tbtTools;
        private ContextMenuStrip ctxTools;
        private ToolStripMenuItem tmiImportOrders;
        private ToolStripButton tbtReport;
        private ToolStripMenuItem tmiChangePassword;
        private ToolStripMenuItem tmiClientConfig;
        private ToolStripMenuItem tmiConfig;
        private ToolStripMenuItem tmiQuickOrders;
        private System.Windows.Forms.Timer tmAutoCheckUpdates;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripButton tbtOrders;
        private ToolStripButton tbtPrices;
        private ToolStripButton tbtBook;
        private ToolStripButton tsiDetachWindow;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsiAdvanced;
        private ToolStripMenuItem tsiDdeServer;
        private ToolStripButton tbtSecurityList;
        private ToolStripMenuItem tmiRates;
        private ToolStripButton tbtTradeList;
        private ToolStripMenuItem tsiPrintStackTrace;
        private System.Windows.Forms.Timer tmAlive;
        private ToolStripMenuItem logToolStripMenuItem;
        private ToolStripMenuItem tmiShowLog;
        private ToolStripMenuItem tsiFlushCacheAndOpenLogFolder;
        private ToolStripMenuItem tmiUpdates;
        private ToolStripMenuItem tmiCheckUpdates;
        private ToolStripMenuItem tsiCheckForUpdatesRc;
        private ToolStripMenuItem tsiCheckForUpdatesBeta;
        private ToolStripMenuItem tsiShowLicenseInfo;
        private ToolStripMenuItem tsiListUpdates;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripButton tbtNews;
        private ToolStripMenuItem simToolStripMenuItem;
        private ToolStripMenuItem tsiSimulateException;
        private ToolStripMenuItem tsiSimulateCriticalError;
        private ToolStripMenuItem tsiSimulateError;
        private ToolStripMenuItem tsiSimulateWarning;
        private ToolStripMenuItem carregarlogsToolStripMenuItem;
        private ToolStripMenuItem tsiImportRunFile;
        private ToolStripMenuItem tsiImportInterfaceLogFile;
        private ToolStripMenuItem tsiImportFixLog;
        private ToolStripMenuItem tsiConditions;
        private ToolStripMenuItem tsiShowLatencyInformation;
        private ToolStripMenuItem dummyItemToolStripMenuItem;
        private ToolStripMenuItem tsiSimulateStackOverflow;
        private UcLogListView ucLogListView;
        private SplitContainer spl;
        private ToolTip toolTip;
        private FlowLayoutPanel flpServerStatus;
        private DragScrollPanel pnlDragServerStatus;
        private ToolStripMenuItem tsiGarbageCollection;
        private ToolStripMenuItem tmiRatesDi1;
        private ToolStripMenuItem tmiRatesOc1;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem tsiLanguage;
        private ToolStripMenuItem dummyItemToolStripMenuItem1;
        private ToolStripMenuItem tsiBlockMsgThread;
        private ToolStripMenuItem tsiLicensePackages;
        private ToolStripMenuItem tsiRemoteStatus;
        private ToolStripMenuItem deadlockToolStripMenuItem;
        private ToolStripMenuItem tsiSimulateDeadlockStandard;
        private ToolStripMenuItem tsiSimulateDeadlockSafeLock;
        private ToolStripMenuItem tsiSimulateUiDeadlockStandard;
        private ToolStripMenuItem tsiPosition;
        private ToolStripButton tbtBrokerRanking;
        private ToolStripMenuItem tsiMarketData;
        private ToolStripMenuItem tsiStrategyTracker;
        private ToolStripMenuItem tsiLoadSaveConfig;
        private ToolStripMenuItem tsiApi;
        private ToolStripMenuItem tsiAuctionPriceMonitor;
        private ToolStripButton tbtRecommendation;
        private ToolStripMenuItem tsiMdWriter;
        private ToolStripMenuItem tsiBrokerRanking;
        private ToolStripMenuItem tsiSimulateDailyResetOrLogoff;
        private ToolStripMenuItem chkSimulateNLogWrites;
        private ToolStripMenuItem tsiQuotePanel;
        private ToolStripMenuItem tsiQuotePanelIbovInd;
        private ToolStripMenuItem tsiAuctionSecurityList;
        private ToolStripMenuItem tsiSlowdownMsgThread;
        private ToolStripMenuItem tsiSimulateUiDeadlockSafeLock;
        private ToolStripMenuItem tsiWindows;
        private ToolStripMenuItem tsiCloseAllFloatingWindows;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem tsiFloatingWindows;
        private ToolStripMenuItem tsiReconnectToServer;
        private ToolStripMenuItem tsiPerformanceInfo;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem tsiAutoFlushLog;
        private ToolStripMenuItem tsiSeparateLogThread;
        private ToolStripMenuItem tsiInitialPositions;
        private ToolStripMenuItem atrasosToolStripMenuItem;
        private ToolStripMenuItem tsiSimulateUiDelay10s;
        private ToolStripMenuItem tsiSimulateUiDelay20s;
        private ToolStripMenuItem tsiOptionMonitor;
        private ToolStripMenuItem tsiCountRobotOrdersToolStripMenuItem;
        private ToolStripMenuItem tsiShowImprovements;
        private ToolStripMenuItem tsiRiskAllocation;
        private ToolStripButton tbtHelp;
        private ContextMenuStrip ctxHelp;
        private ToolStripMenuItem tsiHelpCenter;
        private ToolStripMenuItem tsiAskHelp;
        private ContextMenuStrip ctxRobot;
        private ToolStripMenuItem tmiRobotOrders;
        private ToolStripMenuItem tmiRobotOrdersHistory;
        private ToolStripButton tbtRobotOrdersButton;
        private ToolStripMenuItem tsiLogoffAndClearMemory;
        private ToolStripMenuItem tsiMemory;
        private ToolStripButton tbtBasketImport;
        private Panel pnlSound;
        private RadToggleSwitch togSound;
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme1;
        private RadPictureBox picSound;
        private ToolStripMenuItem tsiRfqNews;
        private ToolStripButton tbtOptionMonitor;

        #region Properties

        /// <summary>
        /// Plain backing-field access with no bounds check, so any int, including a negative one,
        /// is stored as given.
        /// </summary>
        public int QuantityChartsOpen
        {
            get { return this._quantityGraphsOpen; }
            set { this._quantityGraphsOpen = value; }
        }

        /// <summary>
        /// No validation on set. The field is 0 until something assigns it.
        /// </summary>
        public int GraphMaxWindowLimit
        {
            get
            {
                return this._graphMaxWindowLimit;
            }
            set
            {
                this._graphMaxWindowLimit = value;
            }
        }

        internal LogFeedback LogFeedback
        {
            get { return this._logFeedback; }
            set { this._logFeedback = value; }
        }

        /// <summary>
        /// The setter calls UpdateFormTitle right after storing the value, so the caption changes
        /// at once. Writing _titleStart directly would skip that refresh.
        /// </summary>
        public string TitleStart
        {
            get { return this._titleStart; }

            set
            {
                this._titleStart = value;
                this.UpdateFormTitle();
            }
        }

        /// <summary>
        /// Built from the current display text of the tools button and the config menu item, each
        /// with trailing dots trimmed. For example, "Tools..." and "Settings..." give "Tools &gt;
        /// Settings". The result follows whatever those texts hold at the time of the call.
        /// </summary>
        public string ConfigurationPath
        {
            get { return this.tbtTools.Text.TrimEnd('.') + " > " + this.tmiConfig.Text.TrimEnd('.'); }
        }

        /// <summary>
        /// Enables or disables the tools context menu itself, not the tbtTools button that opens
        /// it.
        /// </summary>
        public bool ToolsMenuEnabled
        {
            get { return ctxTools.Enabled; }
            set { ctxTools.Enabled = value; }
        }

        /// <summary>
        /// Despite its name, this maps to Visible. Setting it false hides the risk allocation item
        /// rather than greying it out.
        /// </summary>
        public bool RiskMenuEnabled
        {
            get { return tsiRiskAllocation.Visible; }
            set { tsiRiskAllocation.Visible = value; }
        }

        public TabContainer TabContainer
        {
            get { return this.tabContainer; }
        }

        /// <summary>
        /// Read-only from outside. Its value comes from _omsSimulationMode, which is false unless
        /// assigned within the class.
        /// </summary>
        public bool OmsSimulationMode
        {
            get { return this._omsSimulationMode; }
        }

        public DictionaryRegistry UserContext
        {
            get { return this._userContext; }
        }

        /// <summary>
        /// Controls Enabled on the trade list button. TradeListVisible controls Visible on the same
        /// button, and the two flags are independent, so the button can be visible but disabled.
        /// </summary>
        public bool TbtTradeListEnabled
        {
            get
            {
                return this.tbtTradeList.Enabled;
            }

            set
            {
                this.tbtTradeList.Enabled = value;
            }
        }

        /// <summary>
        /// A plain flag with no side effects. Setting it does not start or stop closing the form.
        /// </summary>
        public bool IsClosing
        {
            get { return this._isClosing; }
            set { this._isClosing = value; }
        }

        public bool SaveAppConfigOnExit
        {
            get { return this._saveAppConfigOnExit; }
            set { this._saveAppConfigOnExit = value; }
        }

        internal UcLogListView LogListView
        {
            get { return ucLogListView; }
        }

        /// <summary>
        /// This property and the ones below it each map one-to-one to the Visible flag of a single
        /// toolbar button, with no other effect.
        /// </summary>
        public bool LogoffVisible
        {
            get
            {
                return this.tbtLogoff.Visible;
            }

            set
            {
                this.tbtLogoff.Visible = value;
            }
        }

        public bool GraphVisible
        {
            get
            {
                return this.tbtGraph.Visible;
            }

            set
            {
                this.tbtGraph.Visible = value;
            }
        }

        public bool OrdersVisible
        {
            get
            {
                return this.tbtOrders.Visible;
            }

            set
            {
                this.tbtOrders.Visible = value;
            }
        }

        public bool SecurityListVisible
        {
            get
            {
                return this.tbtSecurityList.Visible;
            }

            set
            {
                this.tbtSecurityList.Visible = value;
            }
        }

        public bool BookVisible
        {
            get
            {
                return this.tbtBook.Visible;
            }

            set
            {
                this.tbtBook.Visible = value;
            }
        }

        public bool PricesVisible
        {
            get
            {
                return this.tbtPrices.Visible;
            }

            set
            {
                this.tbtPrices.Visible = value;
            }
        }

        public bool NewsVisible
        {
            get
            {
                return this.tbtNews.Visible;
            }

            set
            {
                this.tbtNews.Visible = value;
            }
        }

        public bool TradeListVisible
        {
            get
            {
                return this.tbtTradeList.Visible;
            }

            set
            {
                this.tbtTradeList.Visible = value;
            }
        }

        public bool BrokerRankingVisible
        {
            get
            {
                return this.tbtBrokerRanking.Visible;
            }

            set
            {
                this.tbtBrokerRanking.Visible = value;
            }
        }
        #endregion

        public DateTime LogDate
        {
            get { return this._logDate; }

            set { this._logDate = value; }
        }

        public string WelcomeMessage
        {
            get
            {
                return this._welcomeMessage;
            }

            set
            {
                this._welcomeMessage = value;
            }
        }

        /// <summary>
        /// Backed by _closeAutomatically. The name differs from the field, but they hold the same
        /// value.
        /// </summary>
        public bool CloseWithoutAsking
        {
            get { return this._closeAutomatically; }

            set { this._closeAutomatically = value; }
        }

        /// <summary>
        /// Only child nodes named ActiveTab are acted on; every other node is ignored. A failure on
        /// one node is logged with its name and does not stop the loop, so later nodes are still
        /// read.
        /// </summary>
        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            foreach (XmlNode node in elem.ChildNodes)
            {
                try
                {
                    string nodeName = node.Name;
                    if (nodeName == "ActiveTab")
                    {
                        // int.Parse throws on non-numeric text. The catch below turns that into a
                        // warning and leaves the active tab unchanged.
                        int activeTab = int.Parse(node.InnerText);
                        // An index at or beyond the tab count is rejected with a warning. For
                        // example, a saved "3" with only 2 tabs logs the warning and keeps the
                        // current tab.
                        if (activeTab < this.tabContainer.NumTabs)
                        {
                            this.tabContainer.ActiveTab = activeTab;
                        }
                        else
                        {
                            Log.Warning(
                                "Invalid ActiveTab value ({0}) when loading user preferences. Only {1} tab(s) are available",
                                activeTab,
                                this.tabContainer.NumTabs);
                        }
                    }
                }
                catch (Exception)
                {
                    Log.Warning("Error reading state from node '{0}'.", node.Name);
                }
            }

            // elem["UcLogListView"] returns the first child element with that name, or null when
            // the saved state has none.
            this.ucLogListView.LoadState(doc, elem["UcLogListView"]);
            // This assignment comes after the log view restores its own state, so the user
            // configuration value is the one left in effect.
            this.ucLogListView.NumberLogItems = Config.User.AssignNumberToLogItems;

            // The base form reads the same element after the tab and log view have been restored.
            base.LoadState(doc, elem);

            // After the base has read the element, the TopMost attribute is removed and TopMost is
            // forced false. Any saved top-most setting therefore never survives a load.
            Xml.RemoveAttribute(elem, "TopMost");
            
            TopMost = false;

            // Whether the improvements form opens depends only on the user configuration flag.
            // When it is off, the skip is logged at info level.
            if (Config.User.EnableImprovementsIfChecked)
            {
                ShowFrmImprovements(false);
            }
            else
            {
                Log.Info("Improvements page NOT shown, as configured.");
            }

            // The basket import context menu is rebuilt as the last step of loading state.
            LoadBasketImportCtx();
        }

        /// <summary>
        /// Writes the same layout that LoadState reads: the active tab index as text in an
        /// ActiveTab child, and the log view in a UcLogListView child.
        /// </summary>
        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            int activeTab = this.tabContainer.ActiveTab;

            // GetOrCreateElement reuses an existing child, so saving repeatedly into the same
            // element overwrites the index instead of adding a second ActiveTab node.
            XmlElement tabElem = Xml.GetOrCreateElement(elem, "ActiveTab");
            tabElem.InnerText = activeTab.ToString();

            // The log view receives its own child element, matching the lookup by name in
            // LoadState.
            this.ucLogListView.SaveState(doc, Xml.GetOrCreateElement(elem, "UcLogListView"));

            // The base form saves into the parent element after this class's own children are
            // written.
            base.SaveState(doc, elem);
        }

        #region Singleton

        /// <summary>
        /// Holds the single form instance and stays null until the first read of Instance.
        /// </summary>
        private static FrmMain s_instance;

        /// <summary>
        /// Creates the form on the first get and returns that same object on every later get. The
        /// constructor therefore runs once, on whichever thread reads Instance first.
        /// </summary>
        public static FrmMain Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new FrmMain();
                }

                return s_instance;
            }
        }

        #endregion
    }
}
