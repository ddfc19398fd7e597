namespace LorraLin.Interface.Core
{
    public partial class FrmMain : FrmBase
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.spl = new System.Windows.Forms.SplitContainer();
            this.tabContainer = new welterix.Common.UI.Controls.TabContainer();
            this.ucLogListView = new LorraLin.Logging.UcLogListView();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLoadSaveConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowImprovements = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiImportOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiClientConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRiskAllocation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRfqNews = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLicensePackages = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiQuickOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiDdeServer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiConditions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRemoteStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiApi = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRates = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRatesDi1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRatesOc1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMarketData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiQuotePanel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiQuotePanelIbovInd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOptionMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAuctionPriceMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAuctionSecurityList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBrokerRanking = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMdWriter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiStrategyTracker = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiInitialPositions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCloseAllFloatingWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiFloatingWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiCheckUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCheckForUpdatesRc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCheckForUpdatesBeta = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiListUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.dummyItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiCountRobotOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPerformanceInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPrintStackTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowLicenseInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateDailyResetOrLogoff = new System.Windows.Forms.ToolStripMenuItem();
            this.chkSimulateNLogWrites = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMemory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLogoffAndClearMemory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGarbageCollection = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowLatencyInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.dummyItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deadlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateDeadlockSafeLock = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateUiDeadlockSafeLock = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateDeadlockStandard = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateUiDeadlockStandard = new System.Windows.Forms.ToolStripMenuItem();
            this.atrasosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateUiDelay10s = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateUiDelay20s = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBlockMsgThread = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSlowdownMsgThread = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReconnectToServer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateException = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateCriticalError = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateError = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateWarning = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateStackOverflow = new System.Windows.Forms.ToolStripMenuItem();
            this.carregarlogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportRunFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportInterfaceLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportFixLog = new System.Windows.Forms.ToolStripMenuItem();
            this.logToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiShowLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiFlushCacheAndOpenLogFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiAutoFlushLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSeparateLogThread = new System.Windows.Forms.ToolStripMenuItem();
            this.tmAutoCheckUpdates = new System.Windows.Forms.Timer(this.components);
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.tmAlive = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlDragServerStatus = new DragScrollPanel();
            this.pnlSound = new System.Windows.Forms.Panel();
            this.picSound = new Telerik.WinControls.UI.RadPictureBox();
            this.togSound = new Telerik.WinControls.UI.RadToggleSwitch();
            this.flpServerStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStrip = new LorraLin.Common.UI.LorraLinToolStrip();
            this.tbtRobotOrder = new System.Windows.Forms.ToolStripButton();
            this.tbtRobotOrdersButton = new System.Windows.Forms.ToolStripButton();
            this.tbtOrders = new System.Windows.Forms.ToolStripButton();
            this.tbtBasketImport = new System.Windows.Forms.ToolStripButton();
            this.tbtReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtSecurityList = new System.Windows.Forms.ToolStripButton();
            this.tbtPrices = new System.Windows.Forms.ToolStripButton();
            this.tbtBook = new System.Windows.Forms.ToolStripButton();
            this.tbtOptionMonitor = new System.Windows.Forms.ToolStripButton();
            this.tbtTradeList = new System.Windows.Forms.ToolStripButton();
            this.tbtBrokerRanking = new System.Windows.Forms.ToolStripButton();
            this.tbtGraph = new System.Windows.Forms.ToolStripButton();
            this.tbtRecommendation = new System.Windows.Forms.ToolStripButton();
            this.tbtNews = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtTools = new System.Windows.Forms.ToolStripButton();
            this.tsiDetachWindow = new System.Windows.Forms.ToolStripButton();
            this.tbtHelp = new System.Windows.Forms.ToolStripButton();
            this.tbtLogoff = new System.Windows.Forms.ToolStripButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ctxHelp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiHelpCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAskHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxRobot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiRobotOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRobotOrdersHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.windows11Theme1 = new Telerik.WinControls.Themes.Windows11Theme();
            ((System.ComponentModel.ISupportInitialize)(this.spl)).BeginInit();
            this.spl.Panel1.SuspendLayout();
            this.spl.Panel2.SuspendLayout();
            this.spl.SuspendLayout();
            this.ctxTools.SuspendLayout();
            this.pnlDragServerStatus.SuspendLayout();
            this.pnlSound.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSound)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.togSound)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.ctxHelp.SuspendLayout();
            this.ctxRobot.SuspendLayout();
            this.SuspendLayout();
            // 
            // spl
            // 
            resources.ApplyResources(this.spl, "spl");
            this.spl.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spl.Name = "spl";
            // 
            // spl.Panel1
            // 
            this.spl.Panel1.Controls.Add(this.tabContainer);
            resources.ApplyResources(this.spl.Panel1, "spl.Panel1");
            // 
            // spl.Panel2
            // 
            this.spl.Panel2.Controls.Add(this.ucLogListView);
            resources.ApplyResources(this.spl.Panel2, "spl.Panel2");
            this.spl.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.spl_SplitterMoving);
            this.spl.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.spl_SplitterMoved);
            // 
            // tabContainer
            // 
            this.tabContainer.ActiveTab = -1;
            resources.ApplyResources(this.tabContainer, "tabContainer");
            this.tabContainer.ForeColor = System.Drawing.Color.Black;
            this.tabContainer.IncludeNewTabShortcut = true;
            this.tabContainer.Logger = null;
            this.tabContainer.Name = "tabContainer";
            this.tabContainer.Tag = "TabContainer";
            // 
            // ucLogListView
            // 
            this.ucLogListView.AppName = null;
            resources.ApplyResources(this.ucLogListView, "ucLogListView");
            this.ucLogListView.LevelToDisplay = LorraLin.Logging.Log.Level.Trace;
            this.ucLogListView.LogItemsMaxColumns = 2;
            this.ucLogListView.MaxHeight = 100;
            this.ucLogListView.Name = "ucLogListView";
            this.ucLogListView.NumberLogItems = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // ctxTools
            // 
            this.ctxTools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiConfig,
            this.tsiLoadSaveConfig,
            this.tsiShowImprovements,
            this.toolStripMenuItem2,
            this.tmiImportOrders,
            this.tmiClientConfig,
            this.tsiRiskAllocation,
            this.tsiPosition,
            this.tsiRfqNews,
            this.tsiLicensePackages,
            this.tmiChangePassword,
            this.tmiQuickOrders,
            this.tsiDdeServer,
            this.tsiConditions,
            this.tsiRemoteStatus,
            this.tsiApi,
            this.tmiRates,
            this.tsiMarketData,
            this.tsiWindows,
            this.toolStripMenuItem1,
            this.tmiUpdates,
            this.tsiAdvanced,
            this.logToolStripMenuItem});
            this.ctxTools.Name = "ctxTools";
            resources.ApplyResources(this.ctxTools, "ctxTools");
            // 
            // tmiConfig
            // 
            this.tmiConfig.Name = "tmiConfig";
            resources.ApplyResources(this.tmiConfig, "tmiConfig");
            this.tmiConfig.Click += new System.EventHandler(this.tmiConfig_Click);
            // 
            // tsiLoadSaveConfig
            // 
            this.tsiLoadSaveConfig.Name = "tsiLoadSaveConfig";
            resources.ApplyResources(this.tsiLoadSaveConfig, "tsiLoadSaveConfig");
            this.tsiLoadSaveConfig.Click += new System.EventHandler(this.tsiLoadSaveConfig_Click);
            // 
            // tsiShowImprovements
            // 
            this.tsiShowImprovements.Name = "tsiShowImprovements";
            resources.ApplyResources(this.tsiShowImprovements, "tsiShowImprovements");
            this.tsiShowImprovements.Click += new System.EventHandler(this.tsiShowImprovements_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // tmiImportOrders
            // 
            this.tmiImportOrders.Name = "tmiImportOrders";
            resources.ApplyResources(this.tmiImportOrders, "tmiImportOrders");
            this.tmiImportOrders.Click += new System.EventHandler(this.tmiImportOrders_Click);
            // 
            // tmiClientConfig
            // 
            this.tmiClientConfig.Name = "tmiClientConfig";
            resources.ApplyResources(this.tmiClientConfig, "tmiClientConfig");
            this.tmiClientConfig.Click += new System.EventHandler(this.tmiClientConfig_Click);
            // 
            // tsiRiskAllocation
            // 
            this.tsiRiskAllocation.Name = "tsiRiskAllocation";
            resources.ApplyResources(this.tsiRiskAllocation, "tsiRiskAllocation");
            this.tsiRiskAllocation.Click += new System.EventHandler(this.tsiRiskAllocation_Click);
            // 
            // tsiPosition
            // 
            this.tsiPosition.Name = "tsiPosition";
            resources.ApplyResources(this.tsiPosition, "tsiPosition");
            this.tsiPosition.Click += new System.EventHandler(this.tsiPosition_Click);
            // 
            // tsiRfqNews
            // 
            this.tsiRfqNews.Name = "tsiRfqNews";
            resources.ApplyResources(this.tsiRfqNews, "tsiRfqNews");
            this.tsiRfqNews.Click += new System.EventHandler(this.tsiRfqNews_Click);
            // 
            // tsiLicensePackages
            // 
            this.tsiLicensePackages.Name = "tsiLicensePackages";
            resources.ApplyResources(this.tsiLicensePackages, "tsiLicensePackages");
            this.tsiLicensePackages.Click += new System.EventHandler(this.tsiLicensePackages_Click);
            // 
            // tmiChangePassword
            // 
            this.tmiChangePassword.Name = "tmiChangePassword";
            resources.ApplyResources(this.tmiChangePassword, "tmiChangePassword");
            this.tmiChangePassword.Click += new System.EventHandler(this.ctxChangePassword_Click);
            // 
            // tmiQuickOrders
            // 
            this.tmiQuickOrders.Name = "tmiQuickOrders";
            resources.ApplyResources(this.tmiQuickOrders, "tmiQuickOrders");
            this.tmiQuickOrders.Click += new System.EventHandler(this.tmiQuickOrders_Click);
            // 
            // tsiDdeServer
            // 
            this.tsiDdeServer.Name = "tsiDdeServer";
            resources.ApplyResources(this.tsiDdeServer, "tsiDdeServer");
            this.tsiDdeServer.Click += new System.EventHandler(this.tsiDdeServer_Click);
            // 
            // tsiConditions
            // 
            this.tsiConditions.Name = "tsiConditions";
            resources.ApplyResources(this.tsiConditions, "tsiConditions");
            this.tsiConditions.Click += new System.EventHandler(this.tsiConditions_Click);
            // 
            // tsiRemoteStatus
            // 
            resources.ApplyResources(this.tsiRemoteStatus, "tsiRemoteStatus");
            this.tsiRemoteStatus.Name = "tsiRemoteStatus";
            this.tsiRemoteStatus.Click += new System.EventHandler(this.tsiRemoteStatus_Click);
            // 
            // tsiApi
            // 
            resources.ApplyResources(this.tsiApi, "tsiApi");
            this.tsiApi.Name = "tsiApi";
            this.tsiApi.Click += new System.EventHandler(this.tsiApi_Click);
            // 
            // tmiRates
            // 
            this.tmiRates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiRatesDi1,
            this.tmiRatesOc1});
            this.tmiRates.Name = "tmiRates";
            resources.ApplyResources(this.tmiRates, "tmiRates");
            // 
            // tmiRatesDi1
            // 
            this.tmiRatesDi1.Name = "tmiRatesDi1";
            resources.ApplyResources(this.tmiRatesDi1, "tmiRatesDi1");
            this.tmiRatesDi1.Click += new System.EventHandler(this.tmiRatesDi1_Click);
            // 
            // tmiRatesOc1
            // 
            this.tmiRatesOc1.Name = "tmiRatesOc1";
            resources.ApplyResources(this.tmiRatesOc1, "tmiRatesOc1");
            this.tmiRatesOc1.Click += new System.EventHandler(this.tmiRatesOc1_Click);
            // 
            // tsiMarketData
            // 
            this.tsiMarketData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiQuotePanel,
            this.tsiOptionMonitor,
            this.tsiAuctionPriceMonitor,
            this.tsiAuctionSecurityList,
            this.tsiBrokerRanking,
            this.tsiMdWriter,
            this.tsiStrategyTracker});
            this.tsiMarketData.Name = "tsiMarketData";
            resources.ApplyResources(this.tsiMarketData, "tsiMarketData");
            // 
            // tsiQuotePanel
            // 
            this.tsiQuotePanel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiQuotePanelIbovInd});
            resources.ApplyResources(this.tsiQuotePanel, "tsiQuotePanel");
            this.tsiQuotePanel.Name = "tsiQuotePanel";
            // 
            // tsiQuotePanelIbovInd
            // 
            this.tsiQuotePanelIbovInd.Name = "tsiQuotePanelIbovInd";
            resources.ApplyResources(this.tsiQuotePanelIbovInd, "tsiQuotePanelIbovInd");
            this.tsiQuotePanelIbovInd.Click += new System.EventHandler(this.tsiQuotePanelIbovInd_Click);
            // 
            // tsiOptionMonitor
            // 
            this.tsiOptionMonitor.Name = "tsiOptionMonitor";
            resources.ApplyResources(this.tsiOptionMonitor, "tsiOptionMonitor");
            this.tsiOptionMonitor.Click += new System.EventHandler(this.tsiOptionMonitor_Click);
            // 
            // tsiAuctionPriceMonitor
            // 
            this.tsiAuctionPriceMonitor.Name = "tsiAuctionPriceMonitor";
            resources.ApplyResources(this.tsiAuctionPriceMonitor, "tsiAuctionPriceMonitor");
            this.tsiAuctionPriceMonitor.Click += new System.EventHandler(this.tsiAuctionPriceMonitor_Click);
            // 
            // tsiAuctionSecurityList
            // 
            resources.ApplyResources(this.tsiAuctionSecurityList, "tsiAuctionSecurityList");
            this.tsiAuctionSecurityList.Name = "tsiAuctionSecurityList";
            this.tsiAuctionSecurityList.Click += new System.EventHandler(this.tsiAuctionSecurityList_Click);
            // 
            // tsiBrokerRanking
            // 
            this.tsiBrokerRanking.Name = "tsiBrokerRanking";
            resources.ApplyResources(this.tsiBrokerRanking, "tsiBrokerRanking");
            this.tsiBrokerRanking.Click += new System.EventHandler(this.BrokerRanking_Click);
            // 
            // tsiMdWriter
            // 
            this.tsiMdWriter.Name = "tsiMdWriter";
            resources.ApplyResources(this.tsiMdWriter, "tsiMdWriter");
            this.tsiMdWriter.Click += new System.EventHandler(this.tsiMdWriter_Click);
            // 
            // tsiStrategyTracker
            // 
            resources.ApplyResources(this.tsiStrategyTracker, "tsiStrategyTracker");
            this.tsiStrategyTracker.Name = "tsiStrategyTracker";
            this.tsiStrategyTracker.Click += new System.EventHandler(this.tsiStrategyTracker_Click);
            // 
            // tsiWindows
            // 
            this.tsiWindows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiInitialPositions,
            this.tsiCloseAllFloatingWindows,
            this.toolStripMenuItem5,
            this.tsiFloatingWindows});
            this.tsiWindows.Name = "tsiWindows";
            resources.ApplyResources(this.tsiWindows, "tsiWindows");
            this.tsiWindows.DropDownOpened += new System.EventHandler(this.tsiWidows_DropDownOpened);
            // 
            // tsiInitialPositions
            // 
            this.tsiInitialPositions.Name = "tsiInitialPositions";
            resources.ApplyResources(this.tsiInitialPositions, "tsiInitialPositions");
            this.tsiInitialPositions.Click += new System.EventHandler(this.tsiInitialPositions_Click);
            // 
            // tsiCloseAllFloatingWindows
            // 
            this.tsiCloseAllFloatingWindows.Name = "tsiCloseAllFloatingWindows";
            resources.ApplyResources(this.tsiCloseAllFloatingWindows, "tsiCloseAllFloatingWindows");
            this.tsiCloseAllFloatingWindows.Click += new System.EventHandler(this.tsiCloseAllFloatingWindows_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // tsiFloatingWindows
            // 
            resources.ApplyResources(this.tsiFloatingWindows, "tsiFloatingWindows");
            this.tsiFloatingWindows.Name = "tsiFloatingWindows";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // tmiUpdates
            // 
            this.tmiUpdates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiCheckUpdates,
            this.tsiCheckForUpdatesRc,
            this.tsiCheckForUpdatesBeta,
            this.toolStripMenuItem3,
            this.tsiListUpdates});
            this.tmiUpdates.Name = "tmiUpdates";
            resources.ApplyResources(this.tmiUpdates, "tmiUpdates");
            // 
            // tmiCheckUpdates
            // 
            this.tmiCheckUpdates.Name = "tmiCheckUpdates";
            resources.ApplyResources(this.tmiCheckUpdates, "tmiCheckUpdates");
            this.tmiCheckUpdates.Click += new System.EventHandler(this.tmiCheckUpdates_Click);
            // 
            // tsiCheckForUpdatesRc
            // 
            this.tsiCheckForUpdatesRc.Name = "tsiCheckForUpdatesRc";
            resources.ApplyResources(this.tsiCheckForUpdatesRc, "tsiCheckForUpdatesRc");
            this.tsiCheckForUpdatesRc.Click += new System.EventHandler(this.tsiCheckForUpdatesRc_Click);
            // 
            // tsiCheckForUpdatesBeta
            // 
            this.tsiCheckForUpdatesBeta.Name = "tsiCheckForUpdatesBeta";
            resources.ApplyResources(this.tsiCheckForUpdatesBeta, "tsiCheckForUpdatesBeta");
            this.tsiCheckForUpdatesBeta.Click += new System.EventHandler(this.tsiCheckForUpdatesBeta_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // tsiListUpdates
            // 
            this.tsiListUpdates.Name = "tsiListUpdates";
            resources.ApplyResources(this.tsiListUpdates, "tsiListUpdates");
            this.tsiListUpdates.Click += new System.EventHandler(this.tsiListUpdates_Click);
            // 
            // tsiAdvanced
            // 
            this.tsiAdvanced.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiLanguage,
            this.toolStripMenuItem4,
            this.tsiCountRobotOrdersToolStripMenuItem,
            this.tsiPerformanceInfo,
            this.tsiPrintStackTrace,
            this.tsiShowLicenseInfo,
            this.tsiSimulateDailyResetOrLogoff,
            this.chkSimulateNLogWrites,
            this.tsiMemory,
            this.tsiShowLatencyInformation,
            this.simToolStripMenuItem,
            this.carregarlogsToolStripMenuItem});
            this.tsiAdvanced.Name = "tsiAdvanced";
            resources.ApplyResources(this.tsiAdvanced, "tsiAdvanced");
            // 
            // tsiLanguage
            // 
            this.tsiLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyItemToolStripMenuItem1});
            this.tsiLanguage.Name = "tsiLanguage";
            resources.ApplyResources(this.tsiLanguage, "tsiLanguage");
            this.tsiLanguage.DropDownOpening += new System.EventHandler(this.tsiLanguage_DropDownOpening);
            // 
            // dummyItemToolStripMenuItem1
            // 
            this.dummyItemToolStripMenuItem1.Name = "dummyItemToolStripMenuItem1";
            resources.ApplyResources(this.dummyItemToolStripMenuItem1, "dummyItemToolStripMenuItem1");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // tsiCountRobotOrdersToolStripMenuItem
            // 
            this.tsiCountRobotOrdersToolStripMenuItem.Name = "tsiCountRobotOrdersToolStripMenuItem";
            resources.ApplyResources(this.tsiCountRobotOrdersToolStripMenuItem, "tsiCountRobotOrdersToolStripMenuItem");
            this.tsiCountRobotOrdersToolStripMenuItem.Click += new System.EventHandler(this.tsiCountRobotOrdersToolStripMenuItem_Click);
            // 
            // tsiPerformanceInfo
            // 
            this.tsiPerformanceInfo.Name = "tsiPerformanceInfo";
            resources.ApplyResources(this.tsiPerformanceInfo, "tsiPerformanceInfo");
            this.tsiPerformanceInfo.Click += new System.EventHandler(this.tsiPerformanceInfo_Click);
            // 
            // tsiPrintStackTrace
            // 
            this.tsiPrintStackTrace.Name = "tsiPrintStackTrace";
            resources.ApplyResources(this.tsiPrintStackTrace, "tsiPrintStackTrace");
            this.tsiPrintStackTrace.Click += new System.EventHandler(this.tsiPrintStackTrace_Click);
            // 
            // tsiShowLicenseInfo
            // 
            this.tsiShowLicenseInfo.Name = "tsiShowLicenseInfo";
            resources.ApplyResources(this.tsiShowLicenseInfo, "tsiShowLicenseInfo");
            this.tsiShowLicenseInfo.Click += new System.EventHandler(this.tsiShowLicenseInfo_Click);
            // 
            // tsiSimulateDailyResetOrLogoff
            // 
            this.tsiSimulateDailyResetOrLogoff.Name = "tsiSimulateDailyResetOrLogoff";
            resources.ApplyResources(this.tsiSimulateDailyResetOrLogoff, "tsiSimulateDailyResetOrLogoff");
            this.tsiSimulateDailyResetOrLogoff.Click += new System.EventHandler(this.tsiSimulateDailyResetOrLogoff_Click);
            // 
            // chkSimulateNLogWrites
            // 
            this.chkSimulateNLogWrites.Name = "chkSimulateNLogWrites";
            resources.ApplyResources(this.chkSimulateNLogWrites, "chkSimulateNLogWrites");
            this.chkSimulateNLogWrites.Click += new System.EventHandler(this.chkSimulateNLogWrites_Click);
            // 
            // tsiMemory
            // 
            this.tsiMemory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiLogoffAndClearMemory,
            this.tsiGarbageCollection});
            this.tsiMemory.Name = "tsiMemory";
            resources.ApplyResources(this.tsiMemory, "tsiMemory");
            // 
            // tsiLogoffAndClearMemory
            // 
            this.tsiLogoffAndClearMemory.Name = "tsiLogoffAndClearMemory";
            resources.ApplyResources(this.tsiLogoffAndClearMemory, "tsiLogoffAndClearMemory");
            this.tsiLogoffAndClearMemory.Click += new System.EventHandler(this.tsiLogoffAndClearMemory_Click);
            // 
            // tsiGarbageCollection
            // 
            this.tsiGarbageCollection.Name = "tsiGarbageCollection";
            resources.ApplyResources(this.tsiGarbageCollection, "tsiGarbageCollection");
            this.tsiGarbageCollection.Click += new System.EventHandler(this.tsiGarbageCollection_Click);
            // 
            // tsiShowLatencyInformation
            // 
            this.tsiShowLatencyInformation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyItemToolStripMenuItem});
            this.tsiShowLatencyInformation.Name = "tsiShowLatencyInformation";
            resources.ApplyResources(this.tsiShowLatencyInformation, "tsiShowLatencyInformation");
            this.tsiShowLatencyInformation.DropDownOpening += new System.EventHandler(this.tsiShowLatencyInformation_DropDownOpening);
            // 
            // dummyItemToolStripMenuItem
            // 
            this.dummyItemToolStripMenuItem.Name = "dummyItemToolStripMenuItem";
            resources.ApplyResources(this.dummyItemToolStripMenuItem, "dummyItemToolStripMenuItem");
            // 
            // simToolStripMenuItem
            // 
            this.simToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deadlockToolStripMenuItem,
            this.atrasosToolStripMenuItem,
            this.tsiBlockMsgThread,
            this.tsiSlowdownMsgThread,
            this.tsiReconnectToServer,
            this.tsiSimulateException,
            this.tsiSimulateCriticalError,
            this.tsiSimulateError,
            this.tsiSimulateWarning,
            this.tsiSimulateStackOverflow});
            this.simToolStripMenuItem.Name = "simToolStripMenuItem";
            resources.ApplyResources(this.simToolStripMenuItem, "simToolStripMenuItem");
            // 
            // deadlockToolStripMenuItem
            // 
            this.deadlockToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSimulateDeadlockSafeLock,
            this.tsiSimulateUiDeadlockSafeLock,
            this.tsiSimulateDeadlockStandard,
            this.tsiSimulateUiDeadlockStandard});
            this.deadlockToolStripMenuItem.Name = "deadlockToolStripMenuItem";
            resources.ApplyResources(this.deadlockToolStripMenuItem, "deadlockToolStripMenuItem");
            // 
            // tsiSimulateDeadlockSafeLock
            // 
            this.tsiSimulateDeadlockSafeLock.Name = "tsiSimulateDeadlockSafeLock";
            resources.ApplyResources(this.tsiSimulateDeadlockSafeLock, "tsiSimulateDeadlockSafeLock");
            this.tsiSimulateDeadlockSafeLock.Click += new System.EventHandler(this.tsiSimulateDeadlockSafeLock_Click);
            // 
            // tsiSimulateUiDeadlockSafeLock
            // 
            this.tsiSimulateUiDeadlockSafeLock.Name = "tsiSimulateUiDeadlockSafeLock";
            resources.ApplyResources(this.tsiSimulateUiDeadlockSafeLock, "tsiSimulateUiDeadlockSafeLock");
            this.tsiSimulateUiDeadlockSafeLock.Click += new System.EventHandler(this.tsiSimulateUiDeadlockSafeLock_Click);
            // 
            // tsiSimulateDeadlockStandard
            // 
            this.tsiSimulateDeadlockStandard.Name = "tsiSimulateDeadlockStandard";
            resources.ApplyResources(this.tsiSimulateDeadlockStandard, "tsiSimulateDeadlockStandard");
            this.tsiSimulateDeadlockStandard.Click += new System.EventHandler(this.tsiSimulateDeadlockStandard_Click);
            // 
            // tsiSimulateUiDeadlockStandard
            // 
            this.tsiSimulateUiDeadlockStandard.Name = "tsiSimulateUiDeadlockStandard";
            resources.ApplyResources(this.tsiSimulateUiDeadlockStandard, "tsiSimulateUiDeadlockStandard");
            this.tsiSimulateUiDeadlockStandard.Click += new System.EventHandler(this.tsiSimulateUiDeadlockStandard_Click);
            // 
            // atrasosToolStripMenuItem
            // 
            this.atrasosToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSimulateUiDelay10s,
            this.tsiSimulateUiDelay20s});
            this.atrasosToolStripMenuItem.Name = "atrasosToolStripMenuItem";
            resources.ApplyResources(this.atrasosToolStripMenuItem, "atrasosToolStripMenuItem");
            // 
            // tsiSimulateUiDelay10s
            // 
            this.tsiSimulateUiDelay10s.Name = "tsiSimulateUiDelay10s";
            resources.ApplyResources(this.tsiSimulateUiDelay10s, "tsiSimulateUiDelay10s");
            this.tsiSimulateUiDelay10s.Click += new System.EventHandler(this.tsiSimulateUiDelay10s_Click);
            // 
            // tsiSimulateUiDelay20s
            // 
            this.tsiSimulateUiDelay20s.Name = "tsiSimulateUiDelay20s";
            resources.ApplyResources(this.tsiSimulateUiDelay20s, "tsiSimulateUiDelay20s");
            this.tsiSimulateUiDelay20s.Click += new System.EventHandler(this.tsiSimulateUiDelay20s_Click);
            // 
            // tsiBlockMsgThread
            // 
            this.tsiBlockMsgThread.CheckOnClick = true;
            this.tsiBlockMsgThread.Name = "tsiBlockMsgThread";
            resources.ApplyResources(this.tsiBlockMsgThread, "tsiBlockMsgThread");
            this.tsiBlockMsgThread.Click += new System.EventHandler(this.tsiBlockMsgThread_Click);
            // 
            // tsiSlowdownMsgThread
            // 
            this.tsiSlowdownMsgThread.CheckOnClick = true;
            this.tsiSlowdownMsgThread.Name = "tsiSlowdownMsgThread";
            resources.ApplyResources(this.tsiSlowdownMsgThread, "tsiSlowdownMsgThread");
            this.tsiSlowdownMsgThread.Click += new System.EventHandler(this.tsiSlowdownMsgThread_Click);
            // 
            // tsiReconnectToServer
            // 
            this.tsiReconnectToServer.Name = "tsiReconnectToServer";
            resources.ApplyResources(this.tsiReconnectToServer, "tsiReconnectToServer");
            this.tsiReconnectToServer.Click += new System.EventHandler(this.tsiReconnectToServer_Click);
            // 
            // tsiSimulateException
            // 
            this.tsiSimulateException.Name = "tsiSimulateException";
            resources.ApplyResources(this.tsiSimulateException, "tsiSimulateException");
            this.tsiSimulateException.Click += new System.EventHandler(this.tsiSimulateException_Click);
            // 
            // tsiSimulateCriticalError
            // 
            this.tsiSimulateCriticalError.Name = "tsiSimulateCriticalError";
            resources.ApplyResources(this.tsiSimulateCriticalError, "tsiSimulateCriticalError");
            this.tsiSimulateCriticalError.Click += new System.EventHandler(this.tsiSimulateCriticalError_Click);
            // 
            // tsiSimulateError
            // 
            this.tsiSimulateError.Name = "tsiSimulateError";
            resources.ApplyResources(this.tsiSimulateError, "tsiSimulateError");
            this.tsiSimulateError.Click += new System.EventHandler(this.tsiSimulateError_Click);
            // 
            // tsiSimulateWarning
            // 
            this.tsiSimulateWarning.Name = "tsiSimulateWarning";
            resources.ApplyResources(this.tsiSimulateWarning, "tsiSimulateWarning");
            this.tsiSimulateWarning.Click += new System.EventHandler(this.tsiSimulateWarning_Click);
            // 
            // tsiSimulateStackOverflow
            // 
            this.tsiSimulateStackOverflow.Name = "tsiSimulateStackOverflow";
            resources.ApplyResources(this.tsiSimulateStackOverflow, "tsiSimulateStackOverflow");
            this.tsiSimulateStackOverflow.Click += new System.EventHandler(this.tsiSimulateStackOverflow_Click);
            // 
            // carregarlogsToolStripMenuItem
            // 
            this.carregarlogsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiImportRunFile,
            this.tsiImportInterfaceLogFile,
            this.tsiImportFixLog});
            this.carregarlogsToolStripMenuItem.Name = "carregarlogsToolStripMenuItem";
            resources.ApplyResources(this.carregarlogsToolStripMenuItem, "carregarlogsToolStripMenuItem");
            // 
            // tsiImportRunFile
            // 
            this.tsiImportRunFile.Name = "tsiImportRunFile";
            resources.ApplyResources(this.tsiImportRunFile, "tsiImportRunFile");
            // 
            // tsiImportInterfaceLogFile
            // 
            this.tsiImportInterfaceLogFile.Name = "tsiImportInterfaceLogFile";
            resources.ApplyResources(this.tsiImportInterfaceLogFile, "tsiImportInterfaceLogFile");
            this.tsiImportInterfaceLogFile.Click += new System.EventHandler(this.tsiImportInterfaceLogFile_Click);
            // 
            // tsiImportFixLog
            // 
            this.tsiImportFixLog.Name = "tsiImportFixLog";
            resources.ApplyResources(this.tsiImportFixLog, "tsiImportFixLog");
            this.tsiImportFixLog.Click += new System.EventHandler(this.tsiImportFixLog_Click);
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiShowLog,
            this.tsiFlushCacheAndOpenLogFolder,
            this.toolStripMenuItem6,
            this.tsiAutoFlushLog,
            this.tsiSeparateLogThread});
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            resources.ApplyResources(this.logToolStripMenuItem, "logToolStripMenuItem");
            this.logToolStripMenuItem.DropDownOpening += new System.EventHandler(this.logToolStripMenuItem_DropDownOpening);
            // 
            // tmiShowLog
            // 
            this.tmiShowLog.Name = "tmiShowLog";
            resources.ApplyResources(this.tmiShowLog, "tmiShowLog");
            this.tmiShowLog.Click += new System.EventHandler(this.tmiShowLog_Click);
            // 
            // tsiFlushCacheAndOpenLogFolder
            // 
            this.tsiFlushCacheAndOpenLogFolder.Image = global::LorraLin.Interface.Core.Properties.Resources.open_small;
            this.tsiFlushCacheAndOpenLogFolder.Name = "tsiFlushCacheAndOpenLogFolder";
            resources.ApplyResources(this.tsiFlushCacheAndOpenLogFolder, "tsiFlushCacheAndOpenLogFolder");
            this.tsiFlushCacheAndOpenLogFolder.Click += new System.EventHandler(this.tsiFlushCacheAndOpenLogFolder_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // tsiAutoFlushLog
            // 
            this.tsiAutoFlushLog.CheckOnClick = true;
            this.tsiAutoFlushLog.Name = "tsiAutoFlushLog";
            resources.ApplyResources(this.tsiAutoFlushLog, "tsiAutoFlushLog");
            this.tsiAutoFlushLog.Click += new System.EventHandler(this.tsiAutoFlushLog_Click);
            // 
            // tsiSeparateLogThread
            // 
            this.tsiSeparateLogThread.CheckOnClick = true;
            this.tsiSeparateLogThread.Name = "tsiSeparateLogThread";
            resources.ApplyResources(this.tsiSeparateLogThread, "tsiSeparateLogThread");
            this.tsiSeparateLogThread.Click += new System.EventHandler(this.tsiSeparateLogThread_Click);
            // 
            // tmAutoCheckUpdates
            // 
            this.tmAutoCheckUpdates.Tick += new System.EventHandler(this.tmAutoCheckUpdates_Tick);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.toolStripButton1.Image = global::LorraLin.Interface.Core.Properties.Resources.new_window;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.toolStripButton2.Image = global::LorraLin.Interface.Core.Properties.Resources.arrange_all_windows;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.toolStripButton3.Image = global::LorraLin.Interface.Core.Properties.Resources.split_window;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = global::LorraLin.Interface.Core.Properties.Resources.users_icon;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Image = global::LorraLin.Interface.Core.Properties.Resources.orderlist_icon;
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.Name = "toolStripButton5";
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.Image = global::LorraLin.Interface.Core.Properties.Resources.graph_icon;
            resources.ApplyResources(this.toolStripButton6, "toolStripButton6");
            this.toolStripButton6.Name = "toolStripButton6";
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.Image = global::LorraLin.Interface.Core.Properties.Resources.graph_icon;
            resources.ApplyResources(this.toolStripButton7, "toolStripButton7");
            this.toolStripButton7.Name = "toolStripButton7";
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.Image = global::LorraLin.Interface.Core.Properties.Resources.graph_icon;
            resources.ApplyResources(this.toolStripButton8, "toolStripButton8");
            this.toolStripButton8.Name = "toolStripButton8";
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.Image = global::LorraLin.Interface.Core.Properties.Resources.graph_icon;
            resources.ApplyResources(this.toolStripButton9, "toolStripButton9");
            this.toolStripButton9.Name = "toolStripButton9";
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton10, "toolStripButton10");
            this.toolStripButton10.Name = "toolStripButton10";
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.Image = global::LorraLin.Interface.Core.Properties.Resources.users_icon;
            resources.ApplyResources(this.toolStripButton11, "toolStripButton11");
            this.toolStripButton11.Name = "toolStripButton11";
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton12, "toolStripButton12");
            this.toolStripButton12.Name = "toolStripButton12";
            // 
            // tmAlive
            // 
            this.tmAlive.Enabled = true;
            this.tmAlive.Interval = 10000;
            this.tmAlive.Tick += new System.EventHandler(this.tmAlive_Tick);
            // 
            // pnlDragServerStatus
            // 
            resources.ApplyResources(this.pnlDragServerStatus, "pnlDragServerStatus");
            this.pnlDragServerStatus.BackColor = System.Drawing.Color.Transparent;
            this.pnlDragServerStatus.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.toolbar_background;
            this.pnlDragServerStatus.ButtonsHeight = 30;
            this.pnlDragServerStatus.ButtonsTop = 13;
            this.pnlDragServerStatus.ButtonsWidth = 9;
            this.pnlDragServerStatus.ChildControl = null;
            this.pnlDragServerStatus.Controls.Add(this.pnlSound);
            this.pnlDragServerStatus.Controls.Add(this.flpServerStatus);
            this.pnlDragServerStatus.Name = "pnlDragServerStatus";
            // 
            // pnlSound
            // 
            resources.ApplyResources(this.pnlSound, "pnlSound");
            this.pnlSound.BackColor = System.Drawing.Color.Transparent;
            this.pnlSound.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.toolbar_background;
            this.pnlSound.Controls.Add(this.picSound);
            this.pnlSound.Controls.Add(this.togSound);
            this.pnlSound.Name = "pnlSound";
            // 
            // picSound
            // 
            resources.ApplyResources(this.picSound, "picSound");
            this.picSound.DefaultImage = null;
            this.picSound.Image = global::LorraLin.Interface.Core.Properties.Resources.sound_on_icon_15;
            this.picSound.Name = "picSound";
            // 
            // togSound
            // 
            resources.ApplyResources(this.togSound, "togSound");
            this.togSound.AnimationFrames = 1;
            this.togSound.AnimationInterval = 1;
            this.togSound.Name = "togSound";
            ((Telerik.WinControls.RadItem)(this.togSound.RootElement)).BorderHighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(119)))), ((int)(((byte)(119)))));
            ((Telerik.WinControls.RadItem)(this.togSound.RootElement)).BorderHighlightThickness = 2;
            ((Telerik.WinControls.RadItem)(this.togSound.RootElement)).FocusBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            ((Telerik.WinControls.RadElement)(this.togSound.RootElement)).MaxSize = new System.Drawing.Size(30, 10);
            ((Telerik.WinControls.RadElement)(this.togSound.RootElement)).MinSize = new System.Drawing.Size(30, 10);
            ((Telerik.WinControls.RadItem)(this.togSound.RootElement)).RippleAnimationColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(63)))), ((int)(((byte)(111)))), ((int)(((byte)(219)))));
            this.togSound.ThemeName = "Windows11";
            this.togSound.ThumbTickness = 16;
            this.togSound.ValueChanged += new System.EventHandler(this.togSound_ValueChanged);
            ((Telerik.WinControls.UI.RadToggleSwitchElement)(this.togSound.GetChildAt(0))).ThumbTickness = 16;
            ((Telerik.WinControls.UI.RadToggleSwitchElement)(this.togSound.GetChildAt(0))).ThumbOffset = 14;
            ((Telerik.WinControls.UI.RadToggleSwitchElement)(this.togSound.GetChildAt(0))).BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(108)))));
            ((Telerik.WinControls.VisualElement)(this.togSound.GetChildAt(0))).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(187)))), ((int)(((byte)(234)))));
            // 
            // flpServerStatus
            // 
            resources.ApplyResources(this.flpServerStatus, "flpServerStatus");
            this.flpServerStatus.Name = "flpServerStatus";
            // 
            // toolStrip
            // 
            this.toolStrip.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.toolbar_background;
            this.toolStrip.ClickThrough = false;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtRobotOrder,
            this.tbtRobotOrdersButton,
            this.tbtOrders,
            this.tbtBasketImport,
            this.tbtReport,
            this.toolStripSeparator4,
            this.tbtSecurityList,
            this.tbtPrices,
            this.tbtBook,
            this.tbtOptionMonitor,
            this.tbtTradeList,
            this.tbtBrokerRanking,
            this.tbtGraph,
            this.tbtRecommendation,
            this.tbtNews,
            this.toolStripSeparator5,
            this.tbtTools,
            this.tsiDetachWindow,
            this.tbtHelp,
            this.tbtLogoff});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.SuppressHighlighting = true;
            this.toolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
            this.toolStrip.Click += new System.EventHandler(this.toolStrip_Click);
            this.toolStrip.Enter += new System.EventHandler(this.toolStrip_Enter);
            this.toolStrip.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseUp);
            // 
            // tbtRobotOrder
            // 
            resources.ApplyResources(this.tbtRobotOrder, "tbtRobotOrder");
            this.tbtRobotOrder.Image = global::LorraLin.Interface.Core.Properties.Resources.Server;
            this.tbtRobotOrder.Name = "tbtRobotOrder";
            this.tbtRobotOrder.Click += new System.EventHandler(this.tbtRobotOrder_Click);
            // 
            // tbtRobotOrdersButton
            // 
            resources.ApplyResources(this.tbtRobotOrdersButton, "tbtRobotOrdersButton");
            this.tbtRobotOrdersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtRobotOrdersButton.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_down;
            this.tbtRobotOrdersButton.Name = "tbtRobotOrdersButton";
            this.tbtRobotOrdersButton.Click += new System.EventHandler(this.tbtRobotOrdersButton_Click);
            // 
            // tbtOrders
            // 
            resources.ApplyResources(this.tbtOrders, "tbtOrders");
            this.tbtOrders.Image = global::LorraLin.Interface.Core.Properties.Resources.orderlist_icon;
            this.tbtOrders.Name = "tbtOrders";
            this.tbtOrders.Click += new System.EventHandler(this.tbtOrders_Click);
            // 
            // tbtBasketImport
            // 
            this.tbtBasketImport.Image = global::LorraLin.Interface.Core.Properties.Resources.basket_import_icon;
            resources.ApplyResources(this.tbtBasketImport, "tbtBasketImport");
            this.tbtBasketImport.Name = "tbtBasketImport";
            this.tbtBasketImport.Click += new System.EventHandler(this.tbtBasketImport_Click);
            // 
            // tbtReport
            // 
            resources.ApplyResources(this.tbtReport, "tbtReport");
            this.tbtReport.Image = global::LorraLin.Interface.Core.Properties.Resources.table_of_contents;
            this.tbtReport.Name = "tbtReport";
            this.tbtReport.Click += new System.EventHandler(this.tbtReport_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tbtSecurityList
            // 
            resources.ApplyResources(this.tbtSecurityList, "tbtSecurityList");
            this.tbtSecurityList.Image = global::LorraLin.Interface.Core.Properties.Resources.name_manager;
            this.tbtSecurityList.Name = "tbtSecurityList";
            this.tbtSecurityList.Click += new System.EventHandler(this.tbtSecurityList_Click);
            // 
            // tbtPrices
            // 
            resources.ApplyResources(this.tbtPrices, "tbtPrices");
            this.tbtPrices.Image = global::LorraLin.Interface.Core.Properties.Resources.report_icon;
            this.tbtPrices.Name = "tbtPrices";
            this.tbtPrices.Click += new System.EventHandler(this.tbtSecurities_Click);
            // 
            // tbtBook
            // 
            resources.ApplyResources(this.tbtBook, "tbtBook");
            this.tbtBook.Image = global::LorraLin.Interface.Core.Properties.Resources.book;
            this.tbtBook.Name = "tbtBook";
            this.tbtBook.Click += new System.EventHandler(this.tbtBook_Click);
            // 
            // tbtOptionMonitor
            // 
            this.tbtOptionMonitor.Image = global::LorraLin.Interface.Core.Properties.Resources.option_monitor;
            resources.ApplyResources(this.tbtOptionMonitor, "tbtOptionMonitor");
            this.tbtOptionMonitor.Name = "tbtOptionMonitor";
            this.tbtOptionMonitor.Click += new System.EventHandler(this.tbtOptionMonitor_Click);
            // 
            // tbtTradeList
            // 
            resources.ApplyResources(this.tbtTradeList, "tbtTradeList");
            this.tbtTradeList.Image = global::LorraLin.Interface.Core.Properties.Resources.trade;
            this.tbtTradeList.Name = "tbtTradeList";
            this.tbtTradeList.Click += new System.EventHandler(this.tbtTradeList_Click);
            // 
            // tbtBrokerRanking
            // 
            resources.ApplyResources(this.tbtBrokerRanking, "tbtBrokerRanking");
            this.tbtBrokerRanking.Name = "tbtBrokerRanking";
            this.tbtBrokerRanking.Click += new System.EventHandler(this.BrokerRanking_Click);
            // 
            // tbtGraph
            // 
            resources.ApplyResources(this.tbtGraph, "tbtGraph");
            this.tbtGraph.Image = global::LorraLin.Interface.Core.Properties.Resources.graph_icon;
            this.tbtGraph.Name = "tbtGraph";
            this.tbtGraph.Click += new System.EventHandler(this.tbtGraph_Click);
            // 
            // tbtRecommendation
            // 
            resources.ApplyResources(this.tbtRecommendation, "tbtRecommendation");
            this.tbtRecommendation.Name = "tbtRecommendation";
            this.tbtRecommendation.Click += new System.EventHandler(this.tbtRecommendation_Click);
            // 
            // tbtNews
            // 
            resources.ApplyResources(this.tbtNews, "tbtNews");
            this.tbtNews.Image = global::LorraLin.Interface.Core.Properties.Resources.news;
            this.tbtNews.Name = "tbtNews";
            this.tbtNews.Click += new System.EventHandler(this.tbtNews_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tbtTools
            // 
            resources.ApplyResources(this.tbtTools, "tbtTools");
            this.tbtTools.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon_large;
            this.tbtTools.Name = "tbtTools";
            this.tbtTools.Click += new System.EventHandler(this.tbtTools_Click);
            // 
            // tsiDetachWindow
            // 
            resources.ApplyResources(this.tsiDetachWindow, "tsiDetachWindow");
            this.tsiDetachWindow.Image = global::LorraLin.Interface.Core.Properties.Resources.new_window;
            this.tsiDetachWindow.Name = "tsiDetachWindow";
            this.tsiDetachWindow.Click += new System.EventHandler(this.tsiDetachWindow_Click);
            // 
            // tbtHelp
            // 
            resources.ApplyResources(this.tbtHelp, "tbtHelp");
            this.tbtHelp.Image = global::LorraLin.Interface.Core.Properties.Resources.help;
            this.tbtHelp.Name = "tbtHelp";
            this.tbtHelp.Click += new System.EventHandler(this.tbtHelp_Click);
            // 
            // tbtLogoff
            // 
            resources.ApplyResources(this.tbtLogoff, "tbtLogoff");
            this.tbtLogoff.Image = global::LorraLin.Interface.Core.Properties.Resources.users_icon;
            this.tbtLogoff.Name = "tbtLogoff";
            this.tbtLogoff.Click += new System.EventHandler(this.tbtLogoff_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.toolbar_division;
            this.panel2.Name = "panel2";
            // 
            // ctxHelp
            // 
            this.ctxHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiHelpCenter,
            this.tsiAskHelp});
            this.ctxHelp.Name = "ctxHelp";
            resources.ApplyResources(this.ctxHelp, "ctxHelp");
            // 
            // tsiHelpCenter
            // 
            this.tsiHelpCenter.Name = "tsiHelpCenter";
            resources.ApplyResources(this.tsiHelpCenter, "tsiHelpCenter");
            this.tsiHelpCenter.Click += new System.EventHandler(this.tsiHelpCenter_Click);
            // 
            // tsiAskHelp
            // 
            this.tsiAskHelp.Name = "tsiAskHelp";
            resources.ApplyResources(this.tsiAskHelp, "tsiAskHelp");
            this.tsiAskHelp.Click += new System.EventHandler(this.tsiAskHelp_Click);
            // 
            // ctxRobot
            // 
            this.ctxRobot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiRobotOrders,
            this.tmiRobotOrdersHistory});
            this.ctxRobot.Name = "ctxRobot";
            resources.ApplyResources(this.ctxRobot, "ctxRobot");
            // 
            // tmiRobotOrders
            // 
            this.tmiRobotOrders.Name = "tmiRobotOrders";
            resources.ApplyResources(this.tmiRobotOrders, "tmiRobotOrders");
            this.tmiRobotOrders.Click += new System.EventHandler(this.tmiRobotOrders_Click);
            // 
            // tmiRobotOrdersHistory
            // 
            this.tmiRobotOrdersHistory.Name = "tmiRobotOrdersHistory";
            resources.ApplyResources(this.tmiRobotOrdersHistory, "tmiRobotOrdersHistory");
            this.tmiRobotOrdersHistory.Click += new System.EventHandler(this.tmiRobotOrdersHistory_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.pnlDragServerStatus);
            this.Controls.Add(this.spl);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.panel2);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.KeyPreview = true;
            this.Name = "FrmMain";
            this.Activated += new System.EventHandler(this.FrmMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.VisibleChanged += new System.EventHandler(this.FrmMain_VisibleChanged);
            this.spl.Panel1.ResumeLayout(false);
            this.spl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spl)).EndInit();
            this.spl.ResumeLayout(false);
            this.ctxTools.ResumeLayout(false);
            this.pnlDragServerStatus.ResumeLayout(false);
            this.pnlDragServerStatus.PerformLayout();
            this.pnlSound.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSound)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.togSound)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ctxHelp.ResumeLayout(false);
            this.ctxRobot.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
