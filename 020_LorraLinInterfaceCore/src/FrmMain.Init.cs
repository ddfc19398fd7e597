using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The start of the main window (command line, Init) and the members the other parts of
    /// FrmMain and the rest of the interface call.
    /// </summary>
    public partial class FrmMain : FrmBase
    {
        private FixServerManager _fixServerManager;
        private FlowServerStatus _flowServerStatus;

        #region Command line

        /// <summary>
        /// Sets the command-line fields from the switches. Switches start with '-' or '/' and are
        /// case-insensitive; those that take a value read it from the next argument. Returns false
        /// (the program stops) on an unknown switch, a missing or bad value, or a help request.
        /// </summary>
        public bool ProcessCommandLine(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.Length < 2 || (arg[0] != '-' && arg[0] != '/'))
                {
                    return CommandLineError("Argumento inválido: '" + arg + "'.");
                }

                string name = arg.Substring(1).ToLowerInvariant();
                switch (name)
                {
                    case "autoconnect": _autoConnect = true; continue;
                    case "showlog": _showLog = true; continue;
                    case "showlogtrace": _showLog = true; _showLogTrace = true; continue;
                    case "simfeeding": _feedingSimulationMode = true; continue;
                    case "simrobotecho": _robotEchoMode = true; continue;
                    case "simrobotorders": _robotSimulatedOrdersMode = true; continue;
                    case "simoms": _omsSimulationMode = true; continue;
                    case "simuserlicense": _userLicenseSimulation = true; continue;
                    case "selfupdate": _selfUpdate = true; continue;
                    case "nologin": _showLoginFrm = false; continue;
                    case "closeautomatically": _closeAutomatically = true; continue;
                    case "bookhistory": _bookhistory = true; continue;
                    case "help":
                    case "?":
                        Console.WriteLine(CommandLineUsage);
                        return false;
                }

                if (i + 1 >= args.Length)
                {
                    return CommandLineError(Array.IndexOf(ValueSwitches, name) < 0 ? "Opção desconhecida: '" + arg + "'." : "Falta o valor de '" + arg + "'.");
                }
                string value = args[++i];

                switch (name)
                {
                    case "address": _robotAddress = value; break;
                    case "login": _login = value; break;
                    case "password": _password = value; break;
                    case "passwordsha1":
                        try
                        {
                            _passwordSha1 = IxnoZa.Util.Conversion.ToByteArray(value);
                        }
                        catch (Exception)
                        {
                            return CommandLineError("Valor inválido de '" + arg + "': '" + value + "'.");
                        }
                        break;
                    case "loadlog": _logFileNameToLoad = value; break;
                    case "loadfixlog": _ordFixLogFileNameToLoad = value; break;
                    case "loadmdfixlog": _mdFixLogFileNameToLoad = value; break;
                    case "loaddat": _mdDatLogFilenameToLoad = value; break;
                    case "logdate":
                        if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _logDate))
                        {
                            return CommandLineError("Valor inválido de '" + arg + "': '" + value + "' (aaaa-mm-dd).");
                        }
                        break;
                    case "logtime":
                        if (!TimeSpan.TryParseExact(value, @"hh\:mm\:ss", CultureInfo.InvariantCulture, out _logTime))
                        {
                            return CommandLineError("Valor inválido de '" + arg + "': '" + value + "' (hh:mm:ss).");
                        }
                        break;
                    case "goto":
                        // "-goto Ticket NAME" opens the quick order NAME once the user is logged on.
                        if (!string.Equals(value, "Ticket", StringComparison.OrdinalIgnoreCase) || i + 1 >= args.Length)
                        {
                            return CommandLineError("Uso: -goto Ticket NOME");
                        }
                        string quickOrderName = args[++i];
                        _afterLoginCallbacks.Add(() => goto_quickOrder(quickOrderName));
                        break;
                    default:
                        return CommandLineError("Opção desconhecida: '" + arg + "'.");
                }
            }

            return true;
        }

        /// <summary>The switches that take a value (the second switch of ProcessCommandLine).</summary>
        private static readonly string[] ValueSwitches = { "address", "login", "password", "passwordsha1", "loadlog", "loadfixlog", "loadmdfixlog", "loaddat", "logdate", "logtime", "goto" };

        private const string CommandLineUsage =
            "Opções:" + "\n" +
            "  -address HOST:PORTA    servidor de robôs" + "\n" +
            "  -login USUARIO         usuário" + "\n" +
            "  -password SENHA        senha" + "\n" +
            "  -passwordsha1 HEX      senha (SHA-1)" + "\n" +
            "  -autoconnect           conecta ao abrir a tela de login" + "\n" +
            "  -nologin               não abre a tela de login" + "\n" +
            "  -showlog               mostra o log" + "\n" +
            "  -showlogtrace          mostra o log com trace" + "\n" +
            "  -closeautomatically    fecha sem perguntar" + "\n" +
            "  -selfupdate            início após atualização" + "\n" +
            "  -simfeeding            simula dados de mercado" + "\n" +
            "  -simrobotecho          simula o robô (eco)" + "\n" +
            "  -simrobotorders        simula ordens do robô" + "\n" +
            "  -simoms                simula o OMS" + "\n" +
            "  -simuserlicense        simula a licença do usuário" + "\n" +
            "  -loadlog ARQ           carrega log da interface" + "\n" +
            "  -loadfixlog ARQ        carrega log FIX de ordens" + "\n" +
            "  -loadmdfixlog ARQ      carrega log FIX de market data" + "\n" +
            "  -loaddat ARQ           carrega arquivo .dat" + "\n" +
            "  -logdate AAAA-MM-DD    data do log carregado" + "\n" +
            "  -logtime HH:MM:SS      carrega rápido até esta hora" + "\n" +
            "  -bookhistory           guarda o histórico do livro" + "\n" +
            "  -goto Ticket NOME      abre a ordem rápida NOME após o login";

        private static bool CommandLineError(string message)
        {
            Log.Error("Command line: " + message);
            Console.Error.WriteLine(message);
            Console.Error.WriteLine(CommandLineUsage);
            return false;
        }

        #endregion

        #region Init

        /// <summary>
        /// Runs once after ProcessCommandLine. The licence comes first: Validate ends the program
        /// on any result other than Ok, and LoadSettings reads the licence node it loaded.
        /// </summary>
        public void Init()
        {
            Log.Trace("FrmMain.Init()");

            License.ClientName = FrmBlank.DefaultClient.ToString();
            License.Validate();
            License.LoadSettings();
            InitAfterLicense();
        }

        /// <summary>What the start does once the licence is accepted.</summary>
        internal void InitAfterLicense()
        {
            InitLog();
            CheckDependencies();
            if (_selfUpdate)
            {
                // A new version checks that its assemblies load.
                ThreadPool.QueueUserWorkItem(SelfTest);
            }

            _graphMaxWindowLimit = DEFAULT_LIMIT_WINDOWS_GRAPH;

            // Contexts: the updater lives in the application context, everything of the session in
            // the user context, which falls back on the application context.
            _applicationContext = new DictionaryRegistry();
            _userContext = new DictionaryRegistry();
            _userContext.ChainedRegistry = _applicationContext;
            _compTimeSource = new CompositeTimeSource();
            _userContext.Set<ITimeSource>(_compTimeSource);
            _userContext.Set<IFormatProvider>(CultureInfo.CurrentCulture);
            _userContext.Set<IFeedbackChannel>(Log.FeedbackChannel);
            _userContext.Set(new RobotAlgoControl(_userContext));
            _userContext.Set(new RobotSentOrderControl(_userContext));
            _userContext.Set(new BiOrderControl(_userContext));
            _userContext.Set(new ExecutionControl(_userContext));
            _userContext.Set(new ChildOrderControl(_userContext));

            // The windows and the robot client (with the data managers) work in the user context.
            WindowManager.Context = _userContext;
            WindowManager.SetActiveTabContainer(tabContainer);
            RobotClient robotClient = ClientManager.RobotClient;
            robotClient.Context = _userContext;

            // The robot server connection; its client stays the robot client's.
            _server = new Server();
            _server.Client = robotClient.EfFixClient;
            _userContext.Set<IServer>(_server);
            _userContext.Set(new NotifyProcessor(robotClient.EfFixClient.Receiver));
            _userContext.Set<UExchangeTimeConversion>(new ExchangeTimeConversion());

            // Market data comes over the robot connection: EF/binary through its client, FIX lines
            // through its FixReceiver. The robot order history is read from ../history.
            FeedDataMngr.Init(robotClient.EfFixClient, _userContext);
            FeedDataMngr.Init(robotClient.FixReceiver);
            _userContext.Set(robotClient.FixReceiver);
            _userContext.Set(FeedDataMngr.SubscriptionManager);
            HistoryManager.Init(_userContext);

            robotClient.LogonResponse += OnRobotLogonResponse;
            robotClient.EfFixClient.Receiver.SystemStatus += OnSystemStatus;
            robotClient.Connected += OnAllClientsConnected;
            robotClient.Connected += OnRobotConnected;
            robotClient.OnTwoFactorLogonResponse += OnLogonTwoFactorAuthResponse;
            _server.MessageReceiver.StrategyValue += StrategyValueManager.Instance.OnStrategyValue;
            StrategyValueManager.Instance.RealStrategyValue += DataManager.StrategyValueMapper.OnStrategyValue;
            StrategyValueManager.Instance.ArtificialStrategyValue += DataManager.StrategyValueMapper.OnArtificialStrategyValue;
            _server.Client.ConnectionStopped += DataManager.StrategyValueMapper.OnDisconnect;

            // The servers' status icons in the toolbar.
            _flowServerStatus = new FlowServerStatus(flpServerStatus, _userContext, components);
            _flowServerStatus.ToolTip = toolTip;

            // The DDE links of the tickets are updated on this window's thread.
            DdeLinkManager.SyncObject = this;

            // The local FIX order server opens after logon when the user config and the
            // permission say so (FixServerManager.CheckAutoInit).
            _fixServerManager = new FixServerManager();
            _fixServerManager.Context = _userContext;
            _userContext.Set(_fixServerManager);
            robotClient.Connected += _fixServerManager.CheckAutoInit;

            // Diagnostics
            UiSignal.BeginInvokeDelayed += OnBeginInvokeDelayed;
            DeadlockMonitor.SingleThreadNotResponding += OnSingleThreadNotResponding;
            DeadlockMonitor.AnyThreadsNotResponding += OnAnyThreadsNotResponding;
            DeadlockMonitor.Active = Config.Application.DeadlockMonitorActive;
            DebugLock.InconsistentLock += OnInconsistentLockDetected;
            UpdateUiTreadDelayInfo();

            // Update timer and menus follow the config.
            Config.Application.UpdateAutoCheckEnabledEvent += OnUpdateAutoCheckEnabledChanged;
            Config.Application.UpdateAutoCheckIntervalEvent += OnUpdateAutoCheckIntervalChanged;
            InitAutoUpdater();

            togSound.Value = !Config.Application.MuteAllSounds;
            EventManager.Active = !Config.Application.MuteAllSounds;

            // Daily reset of the day's data at each midnight (local).
            ScheduleDailyReset();

            UpdateFormTitle();
            UpdateToolButtons();

            if (_showLog)
            {
                ShowLog();
            }

            if (_feedingSimulationMode || _robotEchoMode || _robotSimulatedOrdersMode || _omsSimulationMode || _userLicenseSimulation)
            {
                StartOfflineSimulator();
                return;
            }

            if (LoadLogFilesFromCommandLine())
            {
                return;
            }

            if (_showLoginFrm)
            {
                // The login dialog is owned by this window, so it is shown once the window is.
                WhenShown(ShowLoginDialog);
            }
        }

        /// <summary>
        /// Runs the action once the window is up: posted from Load, so it runs after the window is
        /// shown (Mono raises no Shown for this window).
        /// </summary>
        private void WhenShown(Action action)
        {
            Load += (s, e) => BeginInvoke(action);
        }

        /// <summary>
        /// The simulation switches log on to the offline simulator instead of a server.
        /// </summary>
        private void StartOfflineSimulator()
        {
            // The simulated logon is user "offline" (SimulateLogin); the simulator's state lives in
            // its user config, loaded here as the login dialog loads the user's.
            Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
            Config.User.TraderId = "offline";
            FrmOfflineSimulator sim = new FrmOfflineSimulator(_userContext);
            sim.UserLicenseSimulation = _userLicenseSimulation;
            WhenShown(() =>
            {
                sim.Show(this);
                sim.SimulateLogin(_robotEchoMode || _robotSimulatedOrdersMode, _feedingSimulationMode, _omsSimulationMode, -1);
                if (_omsSimulationMode)
                {
                    sim.PreInitOmsSim();
                    sim.InitOmsSim();
                }
                if (_feedingSimulationMode)
                {
                    sim.InitLiveFeederSim();
                }
            });
        }

        /// <summary>
        /// The log switches load their file for analysis once the window is shown, instead of the
        /// login dialog. Returns whether any was given.
        /// </summary>
        private bool LoadLogFilesFromCommandLine()
        {
            LogAnalysisModes modes = 0;
            if (_logFileNameToLoad != null) modes |= LogAnalysisModes.RobotStateHistory;
            if (_ordFixLogFileNameToLoad != null) modes |= LogAnalysisModes.ExchangeOrders;
            if (_mdFixLogFileNameToLoad != null || _mdDatLogFilenameToLoad != null)
                modes |= LogAnalysisModes.QuoteServerStateHistory;
            if (modes == 0)
            {
                return false;
            }

            WhenShown(() =>
            {
                if (_logFileNameToLoad != null)
                    new LogLoader().LoadLogFile(_logFileNameToLoad, this, _userContext, true);
                if (_ordFixLogFileNameToLoad != null)
                    Utils.LoadOrdersFixFile(_ordFixLogFileNameToLoad, this, _userContext);
                if (_mdFixLogFileNameToLoad != null)
                    Utils.LoadMdFixFile(_mdFixLogFileNameToLoad, _userContext, _logTime, _bookhistory);
                if (_mdDatLogFilenameToLoad != null)
                    Utils.LoadMdDatFile(_mdDatLogFilenameToLoad, this, _userContext);
                Utils.EnterLogAnalysisMode(modes);
            });
            return true;
        }

        private void OnRobotConnected()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegVoid(OnRobotConnected));
                return;
            }

            UpdateToolButtons();

            // Each command-line action runs after the first logon only.
            List<Action> callbacks = new List<Action>(_afterLoginCallbacks);
            _afterLoginCallbacks.Clear();
            foreach (Action callback in callbacks)
            {
                callback();
            }
        }

        #endregion

        #region Session

        /// <summary>
        /// Saves the user's settings, disconnects and shows the login dialog again.
        /// </summary>
        internal void DisconnectAndShowLoginDialog()
        {
            Log.Trace("FrmMain.DisconnectAndShowLoginDialog()");
            Disconnect();
            UpdateFormTitle();
            ShowLoginDialog();
        }

        /// <summary>
        /// An accepted logon gives the user's permissions, read by the windows from the user
        /// context (Disconnect clears them).
        /// </summary>
        private void OnRobotLogonResponse(EFFixClient sender, EFSystemLogonResponseMsg msg)
        {
            if (!msg.Accepted)
            {
                return;
            }
            // A new session (after a logoff or a dropped connection) has none of the old one's market data: the subscriptions
            // kept across it are asked for again.
            FeedDataMngr.SubscriptionManager.FlagActieSubscriptionsAsPendingRefresh();
            PermissionSet permissions = new PermissionSet(msg.Permissions);
            _userContext.Set(permissions);
            EnabledStrategies.PermissionSet = permissions;
            // The BI desk's users come as "TraderId;UserId" (what assigning a BI order sends): the user's own id.
            foreach (string userAndId in msg.BiUsersAndGroups ?? new List<string>())
                if (userAndId.StartsWith(Config.User.TraderId + ";", StringComparison.OrdinalIgnoreCase) && int.TryParse(userAndId.Substring(Config.User.TraderId.Length + 1), out int userId))
                    Config.User.UserId = userId;
        }

        /// <summary>
        /// The logon was accepted but waits for the second factor: a user with it registered types
        /// the code, any other activates it first.
        /// </summary>
        private void OnLogonTwoFactorAuthResponse(EFFixClient sender, EFSystemLogonResponseMsg msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Deleg<EFFixClient, EFSystemLogonResponseMsg>(OnLogonTwoFactorAuthResponse), sender, msg);
                return;
            }

            if (!msg.Accepted || msg.TwoFactorTerminated)
            {
                return;
            }

            Form frm;
            if (msg.HasTwoFactorAuthentication)
            {
                frm = FrmAuthenticateTwoFactorCode.Instance(_userContext, msg);
            }
            else
            {
                frm = Frm2FAActivation.Instance(_userContext, msg);
            }
            // A code accepted (the form marks the logon response terminated) completes the logon:
            // the login dialog, which stayed open for it, closes.
            frm.FormClosed += (s, e) =>
            {
                if (msg.TwoFactorTerminated && _lastFrmlogin != null && _lastFrmlogin.Created)
                {
                    _lastFrmlogin.IsTwoFactorAuthenticationComplete = true;
                    _lastFrmlogin.Close();
                }
            };
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Show(this);
            frm.Activate();
        }

        /// <summary>
        /// The title is the edition's title, then the trader and the server while logged on.
        /// </summary>
        private void UpdateFormTitle()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegVoid(UpdateFormTitle));
                return;
            }

            string title = _titleStart ?? Config.Application.ApplicationComercialName;
            if (Config.User != null && !string.IsNullOrEmpty(Config.User.TraderId))
            {
                if (!Config.Application.SuppressUsernameFromTitle)
                {
                    title += " - " + Config.User.TraderId;
                }
                string server = ClientManager.RobotClient.ServerName;
                if (!string.IsNullOrEmpty(server))
                {
                    title += " @ " + server;
                }
            }
            Text = title;
        }

        /// <summary>
        /// The log-off button shows only while logged on.
        /// </summary>
        private void UpdateToolButtons()
        {
            tbtLogoff.Enabled = Config.User != null && !string.IsNullOrEmpty(Config.User.TraderId);
        }

        private void CheckShowWelcomeMessage()
        {
            // Shown once.
            if (string.IsNullOrEmpty(_welcomeMessage))
            {
                return;
            }
            string msg = _welcomeMessage;
            _welcomeMessage = null;
            MessageBox.Show(this, msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void SetCultureInfo(CultureInfo cultInfo)
        {
            Thread.CurrentThread.CurrentCulture = cultInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultInfo;
            _userContext.Set<IFormatProvider>(cultInfo);
        }

        /// <summary>
        /// A link to the support request page carrying the trader, the version and the robot
        /// orders the request is about.
        /// </summary>
        internal string GenerateSupportLink(string robotOrderIds = null)
        {
            string traderId = Config.User != null ? Config.User.TraderId : null;
            string link = "https://support.example/hc/pt-br/requests/new"
                + "?login=" + Uri.EscapeDataString(traderId ?? "")
                + "&version=" + Uri.EscapeDataString(Version.Text);
            if (!string.IsNullOrEmpty(robotOrderIds))
            {
                link += "&orders=" + Uri.EscapeDataString(robotOrderIds);
            }
            return link;
        }

        #endregion

        #region Updates

        /// <summary>
        /// Time a found update waits for the user's answer before installing by itself, when it
        /// may install by itself.
        /// </summary>
        private static readonly TimeSpan AutoInstallDelay = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Checks the update path for versions without the given tags; the check's window shows after
        /// suppressVisibilityFor ms, or when an update is found. A found update installs by itself
        /// when asked for and the market is closed (and the config allows it) or nobody is logged
        /// on.
        /// </summary>
        internal void CheckForUpdates(int suppressVisibilityFor, bool autoInstallIfNotMarketHour, bool autoInstallIfNotLoggedOn, string[] tags = null)
        {
            if (_updater == null)
            {
                Log.CriticalError("No updater assigned. Can't check for updates.");
                return;
            }

            bool loggedOn = ClientManager.RobotClient.CurrentStatus == ConnectionStatus.Connected;
            bool autoInstall = (autoInstallIfNotMarketHour && Config.Application.UpdateAutoInstallOutsideMarketHours && !IsMarketOpen())
                || (autoInstallIfNotLoggedOn && !loggedOn);

            _updater.Updater.UpdatePath = Config.Application.UpdatePath;
            _updater.CheckForUpdates(suppressVisibilityFor, autoInstall ? AutoInstallDelay : TimeSpan.Zero, tags);
        }

        #endregion

        #region Windows

        /// <summary>
        /// Sockets are the program's only link to its servers: a machine where they can't be
        /// opened is told so at once.
        /// </summary>
        private void TestSockets()
        {
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Unable to create a network socket", ex);
                MessageBox.Show(this, "Não foi possível criar um socket de rede: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void DisableBottomLog()
        {
            spl.Panel2Collapsed = true;
            _frmMiniLog = FrmMiniLog.Instance;
        }

        internal void ShowBottomLog()
        {
            spl.Panel2Collapsed = false;
        }

        /// <summary>
        /// The UI-thread delay settings of the config, read again after each change.
        /// </summary>
        internal void UpdateUiTreadDelayInfo()
        {
            _uiTreadDelayInfo = new UiTreadDelayInfo(
                Config.Application.UiDelayWarningMiliseconds,
                Config.Application.UiDelayPrintStackTraces,
                Config.Application.UiDelayExtraStackTracesInerval,
                Config.Application.UiDelayNumExtraStackTraces);
        }

        /// <summary>
        /// Log analysis: the login dialog is closed and its values are not kept.
        /// </summary>
        internal void EnterLogFileAnalysisMode()
        {
            _autoConnect = false;
            if (_lastFrmlogin != null && _lastFrmlogin.Created)
            {
                _lastFrmlogin.Close();
            }
            RemoveBlankForm();
        }

        /// <summary>
        /// With no tab left, the blank start tab comes back.
        /// </summary>
        internal void CheckAtLeaseOneFormCreated()
        {
            if (tabContainer.NumTabs <= 1 || tabContainer.ActiveTab == -1)
            {
                InsertBlankForm();
            }
        }

        internal FrmVirtualOrderList CreateNewFrmVirtualOrderList(bool showSimpleOrders)
        {
            FrmVirtualOrderList frm = new FrmVirtualOrderList(_userContext);
            frm.RealOrdersVisible = showSimpleOrders;
            return frm;
        }

        /// <summary>
        /// A new tab, or the active tab's place (the blank tab first goes).
        /// </summary>
        internal FrmVirtualOrderList CreateAndShowNewFrmVirtualOrderList(bool createNewWindow, bool showSimpleOrders)
        {
            FrmVirtualOrderList frm = CreateNewFrmVirtualOrderList(showSimpleOrders);
            ShowTabbed(frm, createNewWindow);
            return frm;
        }

        private FrmVirtualOrderList CreateAndShowNewHistory(bool createNewWindow)
        {
            FrmVirtualOrderList frm = CreateNewFrmVirtualOrderList(false);
            frm.IsHistoryTab = true;
            frm.FilterVisible = true;
            ShowTabbed(frm, createNewWindow);
            return frm;
        }

        internal FrmOrderList CreateAndShowNewFrmOrderList(bool createNewWindow)
        {
            FrmOrderList frm = new FrmOrderList(_userContext);
            ShowTabbed(frm, createNewWindow);
            return frm;
        }

        internal FrmReport CreateAndShowNewFrmReport(bool createNewWindow)
        {
            FrmReport frm = new FrmReport(_userContext);
            ShowTabbed(frm, createNewWindow);
            return frm;
        }

        private void ShowTabbed(Form frm, bool createNewWindow)
        {
            if (createNewWindow)
            {
                RemoveBlankForm();
                WindowManager.AddNewTabbedWindow(frm);
            }
            else
            {
                WindowManager.SetActiveWindow(frm);
            }
        }

        #endregion

        #region Message boxes

        internal void ShowMsgBox(string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            ShowMsgBox(str, title, buttons, icon, DialogResult.None, null);
        }

        /// <summary>
        /// Runs resultCallback when the user's answer is result.
        /// </summary>
        internal void ShowMsgBox_UI(string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon, DialogResult result, Action resultCallback)
        {
            DialogResult answer = ShowMsgBox_UI(str, title, buttons, icon);
            if (answer == result && resultCallback != null)
            {
                resultCallback();
            }
        }

        internal DialogResult ShowMsgBox_UI(string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMsgBoxOnWin_UI(this, str, title, buttons, icon);
        }

        internal DialogResult ShowMsgBox_UI(MessageBoxButtons buttons, MessageBoxIcon icon, string str, params object[] args)
        {
            return ShowMsgBoxOnWin_UI(this, buttons, icon, str, args);
        }

        /// <summary>
        /// Must run on the UI thread. The text is logged with the answer.
        /// </summary>
        internal DialogResult ShowMsgBoxOnWin_UI(IWin32Window owner, string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult answer = MessageBox.Show(owner, str, title, buttons, icon);
            Log.Info("Message shown to user ({0}): {1} - answer: {2}", icon, str, answer);
            return answer;
        }

        #endregion
    }
}
