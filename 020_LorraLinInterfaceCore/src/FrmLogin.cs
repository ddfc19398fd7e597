/*
 * Runs the logon dialog: it collects a server address, username and password, hands them to the
 * shared robot client, and closes once a logon is accepted or an offline analysis mode is entered.
 * The constructor fills the fields from application config, Load builds the allowed-character sets
 * and the menu checks, and Shown can start an automatic connect. Connection progress comes back
 * through client events, which are moved to the UI thread and end in UpdateClientsState, which
 * sets the buttons, the status panel and what is saved on the first connection. Password hashes
 * are recomputed whenever the username or password text changes, and hashes stored in config are
 * shown as fixed text until the user types over them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.ClientServer;
using LorraLin.Interface.Core.Properties;
using EFMsgs;
using System.Net.Sockets;

namespace LorraLin.Interface.Core
{
    public partial class FrmLogin : Form
    {
        /// <summary>
        /// Raised from UpdateClientsState each time every client in ClientManager.Clients is
        /// connected and none is connecting or waiting on two-factor, so it can fire on every later
        /// status or message update, not just once.
        /// </summary>
        public event DelegVoid AllConnectedEvent;

        /// <summary>
        /// Written into the password box when hashes come from config or from the PasswordSha1
        /// setter. ConnectRobotClient compares the box against it so this text is not sent as the
        /// plain password, and UpdateCalculatedPasswords clears it on the first edit.
        /// </summary>
        public const string FAKE_TEXT_PASSWORD = "xxxxxxxxxxxx";

        /// <summary>
        /// Registry given by the owner; used to look up the updater and the server, and passed as
        /// context to the log and file loaders and the reset-password form.
        /// </summary>
        IWriteableRegistry _context;
        /// <summary>
        /// Set by SetClosing or by a Yes in the exit prompt, so that FormClosing lets the close go
        /// through without asking again.
        /// </summary>
        bool _closing;

        public List<string> SubscribedStocks
        {
            get { return _subscribedStocks; }
        }
        List<string> _subscribedStocks;
        /// <summary>
        /// True once any client reports Connected, or when demo mode, an accepted logon or a log
        /// analysis mode ends the dialog. FormClosing asks before exiting while it is false.
        /// UpdateClientsState recomputes it from the client list on every call.
        /// </summary>
        bool _anyConnected;
        /// <summary>
        /// True while the password box shows the stored-hash text loaded from config; the first
        /// edit clears it and also unchecks remember-password, so the old stored hashes are not
        /// kept.
        /// </summary>
        bool _fakeTextPassword;
        /// <summary>
        /// Read in Shown to start Connect at once, and in the status handlers to keep the connect
        /// buttons disabled after an automatic logon was rejected.
        /// </summary>
        bool _autoConnect;
        /// <summary>
        /// Username given through the Login setter; Shown writes it back into the combo box after
        /// the constructor defaults have run.
        /// </summary>
        string _login;
        /// <summary>
        /// Hash built from the password and the username together, recomputed on each text change
        /// and saved to or restored from config.
        /// </summary>
        string _md5Password;
        /// <summary>
        /// Digest bytes of the password, recomputed on each text change; SavePassword stores them
        /// as text, and the constructor turns that text back into bytes with the matching
        /// conversion.
        /// </summary>
        byte[] _sha1Password;
        /// <summary>
        /// Latest text asked for through SetMessage; SetMessage_UI reads it on the UI thread, so
        /// when several calls queue up, each queued update shows the last value written.
        /// </summary>
        string _statusMessage;
        /// <summary>
        /// Characters allowed in the username and the password. Both sets stay empty until
        /// FrmLogin_Load fills them, so a ConnectRobotClient call before Load would report the
        /// first character of each field as invalid.
        /// </summary>
        HashSet<char> _loginValidChars = new HashSet<char>();
        HashSet<char> _passwordValidChars = new HashSet<char>();
        /// <summary>
        /// Only stored and returned by the IsTwoFactorAuthenticationComplete property; nothing else
        /// in this class reads it.
        /// </summary>
        private bool _isTwoFactorAuthenticationComplete;

        /// <summary>
        /// Most assignments to the combo boxes and the password box below raise TextChanged, which
        /// runs UpdateCalculatedPasswords, so the order of these steps decides which hash values
        /// are left at the end.
        /// </summary>
        internal FrmLogin(IWriteableRegistry context)
        {
            InitializeComponent();
            _context = context;
            
            // Recent usernames are kept newest first (OnFirstClientConnected inserts at the
            // front), so index 0 picks the last one used; selecting it raises TextChanged and
            // recomputes the hashes.
            cmbUsername.Items.Clear();
            foreach (string recentTraderId in Config.Application.RecentTraderIds)
                cmbUsername.Items.Add (recentTraderId);
            if (cmbUsername.Items.Count > 0)
                cmbUsername.SelectedIndex = 0;
            Log.Trace("Login assigned: " + cmbUsername.Text);
            // Lets focus leave a control even when its validation fails.
            AutoValidate = AutoValidate.EnableAllowFocusChange;

            // Handlers added per form instance; FormClosed removes the status and logon-response
            // handlers, and OnLastMessageUpdated checks Created before touching the form.
            ClientManager.RobotClient.ConnectionStatusUpdated += new Deleg<ConnectionStatus>(OnRobotStateUpdated);
            ClientManager.RobotClient.EfFixClient.LastMessageUpdated += new Action<object, string>(OnLastMessageUpdated);

            var robotClientSetting = Config.Application.RobotClientSetting;
            // Restores whether the robot panel was shown last time; SetRobotActive also sets
            // ClientManager.RobotActive, which decides whether Connect starts the robot
            // connection.
            SetRobotActive(robotClientSetting.Active);
            
            // if all windows were hidden force the robot visible.
            if (ClientManager.Clients.Count == 0)
            {
                SetRobotActive(true);
            }

            // Draws a light grey border around the message panel.
            BorderPainter borderPainter = new BorderPainter(pnlMessage);
            borderPainter.Color = Color.FromArgb(192,192,192);

            Log.Trace("FrmLogin.FrmLogin_Shown()");
            
            // Replays the current status only when the client is not connected, so the buttons
            // start in the matching enabled state.
            ConnectionStatus s = ClientManager.RobotClient.CurrentStatus; 
            if (s != ConnectionStatus.Connected)
            {
                OnRobotStateUpdated(ClientManager.RobotClient.CurrentStatus);
            }

            // The replay above can reach UpdateClientsState, which sets a status message and
            // button states on this thread; these lines reset the panel, the cancel text and the
            // connect button afterwards.
            pnlMessage.Visible = false;
            btnCancel.Text = Resources.CancelAction;
            btnConnect.Enabled = true;

            // Reseting
            mtxtPassword.Text = "";
            // Items are cleared before the list is bound to the recent addresses; index 0 is the
            // most recent address that SaveClientsState put at the front.
            cmbRobotAddress.Items.Clear();
            cmbRobotAddress.DataSource =Config.Application.RobotClientSetting.RecentAddresses;
            if (cmbRobotAddress.Items.Count > 0) cmbRobotAddress.SelectedIndex = 0;
            Log.Trace("Robot address selected: {0}", cmbRobotAddress.Text);

            // Stored hashes are used only when both are present. The box text is set first because
            // that raises TextChanged and recomputes both hashes from the shown text; the config
            // values assigned afterwards overwrite them, and _fakeTextPassword is raised only
            // after the text change so it is not handled as a user edit.
            if (!string.IsNullOrEmpty(Config.Application.PasswordMd5) && !string.IsNullOrEmpty(Config.Application.PasswordSha1))
            {
                mtxtPassword.Text = FAKE_TEXT_PASSWORD;
                chkRememberPassword.Checked = true;
                _fakeTextPassword = true;
                _md5Password = Config.Application.PasswordMd5;
                _sha1Password = IxnoZa.Util.Conversion.ToByteArray (Config.Application.PasswordSha1);
            }

            // Focus goes to the first empty field in the order address, username, password, and
            // back to the address box when all three have text. Example: an address from config
            // and a remembered username but no stored password put the cursor in the password box.
            Control activeControl;
            if (cmbRobotAddress.Text.Length == 0) activeControl = cmbRobotAddress;
            else if (cmbUsername.Text.Length == 0) activeControl = cmbUsername;
            else if (mtxtPassword.Text.Length == 0) activeControl = mtxtPassword;
            else activeControl = cmbRobotAddress;
            ActiveControl = activeControl;
            activeControl.Focus();
        }

        /// <summary>
        /// Same flag UpdateClientsState and the closing logic use; true after any accepted logon or
        /// offline mode.
        /// </summary>
        public bool Connected
        {
            get { return _anyConnected; }
        }

        /// <summary>
        /// The getter reads the combo box live; the setter also keeps the value so Shown can apply
        /// it again.
        /// </summary>
        public string Login
        {
            get { return cmbUsername.Text; }
            set
            {
                _login = value;
                cmbUsername.Text = value;
            }
        }

        public bool IsTwoFactorAuthenticationComplete
        {
            get { return _isTwoFactorAuthenticationComplete; }
            set { _isTwoFactorAuthenticationComplete = value; }
        }

        /// <summary>
        /// Raw box text, which can be the stored-hash text rather than a typed password.
        /// </summary>
        public string Password
        {
            get { return mtxtPassword.Text; }
            set { mtxtPassword.Text = value; }
        }

        /// <summary>
        /// The setter writes the box text before storing the bytes, because that text change
        /// recomputes _sha1Password and would otherwise replace the value just given.
        /// </summary>
        public byte[] PasswordSha1
        {
            get { return _sha1Password; }
            set
            {
                mtxtPassword.Text = FAKE_TEXT_PASSWORD;
                _sha1Password = value;
            }
        }

        public bool AutoConnect
        {
            get { return _autoConnect; }
            set { _autoConnect = value; }
        }

        public string RobotAddress
        {
            get { return cmbRobotAddress.Text; }
            set
            {
                // Clears the list selection first so the given text stays as typed instead of
                // being tied to a bound list entry.
                cmbRobotAddress.SelectedIndex = -1;
                cmbRobotAddress.Text = value;
            }
        }

        /// <summary>
        /// Runs after Load, so the allowed-character sets already exist when an automatic connect
        /// checks the fields.
        /// </summary>
        private void FrmLogin_Shown(object sender, EventArgs e)
        {
            // Applies a username given through Login again, since the initial selection in the
            // constructor could have replaced it.
            if (_login != null) 
                cmbUsername.Text = _login;

            //  Solicita login automático
            if(_autoConnect) Connect();
            else ClientManager.RobotClient.EfFixClient.AutoReconnectInterval = -1;
        }

        /// <summary>
        /// Can be called from worker threads: the text is stored first and the display update is
        /// queued with BeginInvoke when not on the UI thread. Null or empty text hides the message
        /// panel.
        /// </summary>
        public void SetMessage(string text)
        {
            _statusMessage = text;
            if (InvokeRequired)
            {
                BeginInvoke((Action)SetMessage_UI);
                return;
            }
            SetMessage_UI();
        }

        #region Client commands

        /// <summary>
        /// Checks the fields, copies credentials and options onto the shared RobotClient and starts
        /// its connection on a worker thread. With sendEmptyPassword all three password forms are
        /// cleared instead of one being required; every call shown here passes false. Invalid
        /// characters do not stop the connect: they are collected into a warning shown after the
        /// connection has started.
        /// </summary>
        private void ConnectRobotClient(bool sendEmptyPassword)
        {
            Log.Trace("FrmLogin.ConnectRobotClient()");
            
            // An empty username, or an empty password when one is required, stops here with a
            // status message and nothing is passed to the client.
            if (string.IsNullOrEmpty(cmbUsername.Text))
            {
                SetMessage(Resources.TypeUsername);
                return;
            }
            if (!sendEmptyPassword && mtxtPassword.Text == string.Empty)
            {
                SetMessage(Resources.TypePassword);
                return;
            }
            string msg = "";

            bool afterAt = false;

            // Only the first invalid character is reported, then the scan stops. After the first
            // '@', each '-', '@' or '_' adds its own warning line. Example: "a.b@c-d_e" passes the
            // character check but adds two warnings, one for '-' and one for '_'.
            foreach (char c in cmbUsername.Text)
            {
                if (!_loginValidChars.Contains(c))
                {
                    msg += string.Format(Resources.InvalidCharacterX0InX, c, Resources.Username) + Environment.NewLine;
                    break;
                }
                if (afterAt && (c == '-' || c == '@' || c == '_'))
                {
                    msg += string.Format(Resources.InvalidCharXAfterAtSignInY, c, "Login") + Environment.NewLine;
                }
                if (!afterAt && c == '@')
                    afterAt = true;
            }

            // Same first-invalid-character check for the password box; when the box shows the
            // stored-hash text, that text is what gets checked.
            foreach (char c in mtxtPassword.Text)
            {
                if (!_passwordValidChars.Contains(c))
                {
                    msg += string.Format(Resources.InvalidCharacterX0InX, c, Resources.Password) + Environment.NewLine;
                    break;
                }
            }

            if (Log.HasInfo) Log.Info("chkRememberPassword.Checked = {0}; chkSupervisionMode.Checked = forced to true", chkRememberPassword.Checked);
            
            // Drops an "alias: " prefix so the client receives only the text after it.
            string remoteAddress = FilterServerAlias(cmbRobotAddress.Text);

            RobotClient rc = ClientManager.RobotClient;
            // Removing before adding keeps exactly one handler when the user presses connect
            // several times.
            rc.LogonResponse_UI -= OnLogonResponse_UI;
            rc.LogonResponse_UI += OnLogonResponse_UI;
            rc.RequestSupervisionMode = chkSupervisor.Checked;

            rc.Login = cmbUsername.Text;
            
            // The simulated login name is sent only while the menu item is checked; otherwise it
            // is cleared, even if text is left in the hidden combo box.
            if (tsiSimulateLoginAs.Checked) rc.SimulateLoginAs = cmbSimulateLoginAs.Text;
            else rc.SimulateLoginAs = null;


            // When the box still shows the stored-hash text, TextPassword is not assigned here and
            // the hashes restored from config are sent instead.
            if (!sendEmptyPassword)
            {
                if (mtxtPassword.Text != FAKE_TEXT_PASSWORD)
                    rc.TextPassword = mtxtPassword.Text;
                rc.Md5Password = _md5Password;
                rc.Sha1Password = _sha1Password;
            }
            else
            {
                rc.TextPassword = null;
                rc.Md5Password = null;
                rc.Sha1Password = null;
            }

            // The binary-protocol request is carried in SenderTextPassword; OnLogonResponse_UI
            // checks that the server sends the same string back in SenderPassword.
            if (tsiRequestBinaryProtocol.Checked)
                rc.SenderTextPassword = "SWITCH TO BINARY";
            else
                rc.SenderTextPassword = null;

            // Read from the menu checks at connect time; typing an address or a username unchecks
            // both through DisablePositionOptimizations.
            rc.OptimizeSymbolPosition = tsiOptimizeInitialStateSendingSecurities.Checked;
            rc.OptimizeRoAndRePosition = tsiOptimizeInitialStateSendingRosAndRes.Checked;

            // Same value Shown writes when not auto-connecting and UpdateClientsState writes
            // during reconnect or two-factor wait.
            rc.EfFixClient.AutoReconnectInterval = -1;
            // Assigning the address can throw. On failure the message panel shows the error, with
            // the socket error code when it is a SocketException, both connect buttons are enabled
            // again so the user can correct the address, and no connection is started.
            try
            {
                rc.ServerAddress = remoteAddress;
            }

            catch (Exception ex)
            {
                Log.Exception("Unexpected error connecting to address '{0}'", ex, remoteAddress);

                SocketException se = ex as SocketException;

                if (se != null)
                {   
                    SocketError error = se.SocketErrorCode;
                    SetMessage(Resources.ErrorParsingAddress + " ("+se.SocketErrorCode.ToString()+"): " + ex.Message);
                }
                else
                    SetMessage(Resources.ErrorParsingAddress + ": " + ex.Message);

                btnConnect.Enabled = true;
                btnConnectRobot.Enabled = true;

                return;
            }

            // Results come back through ConnectionStatusUpdated and LogonResponse_UI, handled by
            // OnRobotStateUpdated and OnLogonResponse_UI.
            rc.ConnectInWorkerThread();

            // The collected character warnings are shown only now, after the connection has
            // started; the attempt continues whatever the user answers.
            if (!string.IsNullOrEmpty(msg))
            {
                Log.Info("Warning shown to user: {0}", msg);
                MessageBox.Show(msg + Environment.NewLine + Environment.NewLine + Resources.PleaseReviseParametersInCaaseOfError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shared by the connect button and the automatic connect in Shown. Outside demo mode it
        /// disables the button, starts tmConnect and connects the robot only when it is active. In
        /// demo mode it marks the form connected, starts the simulated server, can replay a log and
        /// closes at once.
        /// </summary>
        private void Connect()
        {
            Log.Trace("FrmLogin.btnConnect_Click() - Robot Address={0} Login={1}", cmbRobotAddress.Text, cmbUsername.Text);

            // Check whether the user preferences have been loaded with the information
            // provided by the user in the form. If they haven't been the debug 
            // configurations may be erased, so its important to check.
            CheckUserConfigLoaded();

            // Hides a reset-password link left from an earlier attempt; UpdateClientsState shows
            // it again if the last logon response offers a reset.
            lnkMessage.Visible = false;

            if (!Config.Application.DemoMode)
            {
                btnConnect.Enabled = false;
             
                // The timer turns the connect button back on after its interval unless two-factor
                // confirmation is pending; see tmConnect_Tick.
                tmConnect.Start();
                if(ClientManager.RobotActive) ConnectRobotClient(false);
            }
            
            else
            {
                // Set before Close so FormClosing does not ask whether to exit without a logon.
                _anyConnected = true;
                SimulatedServer server = ClientManager.RobotClient.ActivateSimulatedServer();
                server.PreferClosePrice = true;

                // With a demo log stream configured, the log is replayed into the main window,
                // loaded quickly up to the configured start time.
                if (Config.Application.DemoModeLogStream != null)
                {
                    
                    LogLoader box = new LogLoader(); 
                    LorraLin.App.ILogLoader lfrl = box.LoadLogFile(Config.Application.DemoModeLogStream, FrmMain.Instance, _context, false);
                    lfrl.SpeedLoadUntil = Config.Application.DemoModeLogStartTime;
                }
                
                Close();
            }
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            Connect();
        }

        private void DisconnectRobotClient()
        {
            ClientManager.RobotClient.Disconnect();
        }

        #endregion

        #region Menu
        /// <summary>
        /// The three update items differ only in the tag list passed; the beta item passes none.
        /// </summary>
        private void tsiCheckUpdates_Click(object sender, EventArgs e)
        {
            FrmMain.Instance.CheckForUpdates(0, false, false, Utils.AUTO_UPDATE_RC_BETA_TAGS);
        }

        private void tsiCheckUpdatesRc_Click(object sender, EventArgs e)
        {
            FrmMain.Instance.CheckForUpdates(0, false, false, Utils.AUTO_UPDATE_BETA_TAGS);
        }

        private void tsiCheckUpdatesBeta_Click(object sender, EventArgs e)
        {
            FrmMain.Instance.CheckForUpdates(0, false, false);
        }

        /// <summary>
        /// Stops the client from clearing its data on a logon response before the analysis mode
        /// starts; the history manager is enabled after the form has closed.
        /// </summary>
        private void tsiViewOfflineHistory_Click(object sender, EventArgs e)
        {
            ClientManager.RobotClient.ClearDataOnLogonResponse = false;
            EnterLogAnalysisMode(LogAnalysisModes.OfflineHistory);
            HistoryManager.Enabled = true;
        }

        /// <summary>
        /// Applied straight to the client's message subscriptions and not written to config, unlike
        /// the other check items in this menu.
        /// </summary>
        private void tsiSubscribeSymbolInfo_Click(object sender, EventArgs e)
        {
            if (tsiSubscribeSymbolInfo.Checked)
                ClientManager.RobotClient.EfFixClient.SetMessageSubscriptions("EF14");
            else
                ClientManager.RobotClient.EfFixClient.RemoveMessageSubscriptions("EF14");
        }

        /// <summary>
        /// Only stored in config and saved on exit; nothing here changes the current connection.
        /// </summary>
        private void tsiSubscribeRo_Click(object sender, EventArgs e)
        {
            bool subscribe = tsiSubscribeRo.Checked;
            Config.Application.SubscribeRo = subscribe;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }

        /// <summary>
        /// Shows or hides the simulate-login row; ConnectRobotClient sends the name only while this
        /// item is checked.
        /// </summary>
        private void tsiSimulateLoginAs_Click(object sender, EventArgs e)
        {
            bool simulateLoginAs = tsiSimulateLoginAs.Checked;
            lblSimulateLoginAs.Visible = simulateLoginAs;
            pnlSimulateLogon.Visible = simulateLoginAs;
        }

        /// <summary>
        /// The updater comes from the registry; when none is registered the failure is logged and
        /// no list is shown.
        /// </summary>
        private void tsiListUpdates_Click(object sender, EventArgs e)
        {
            LorraLin.AutoUpdate.UpdaterUI updater = _context.Get<LorraLin.AutoUpdate.UpdaterUI>();

            if (updater == null)
            {
                Log.CriticalError("No updater assigned. Can't find updates path.");
                return;
            }

            updater.ShowAvailableUpdates(this, new [] { "RC" });
        }

        /// <summary>
        /// Writes and saves config at once, then tells the user a restart is needed for the change.
        /// </summary>
        private void tsiEnableDeadlockMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Config.Application.DeadlockMonitorActive = tsiEnableDeadlockMonitorToolStripMenuItem.Checked;
            Config.SaveApplicationConfig(true);
            MessageBox.Show(this, Resources.AppNeedsToBeRestartedForChangesToTakeEffect,
                FrmMain.Instance.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reloads the check from config each time the Advanced menu opens, since the value is held
        /// only in config.
        /// </summary>
        private void tsiAdvanced_DropDownOpening(object sender, EventArgs e)
        {
            tsiEnableDeadlockMonitorToolStripMenuItem.Checked = Config.Application.DeadlockMonitorActive;
        }

        /// <summary>
        /// Each optimisation item from here on writes its check into config and asks FrmMain to
        /// save config on exit; FrmLogin_Load reads the same fields back into the checks.
        /// </summary>
        private void tsiOptimizeInitialStateSendingSecurities_Click(object sender, EventArgs e)
        {
            Config.Application.OptimizeInitialStateSendingSecurities = tsiOptimizeInitialStateSendingSecurities.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }

        private void tsiOptimizeInitialStateSendingRosAndRes_Click(object sender, EventArgs e)
        {
            Config.Application.OptimizeInitialStateSendingRosAndRes = tsiOptimizeInitialStateSendingRosAndRes.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }

        private void tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk_Click(object sender, EventArgs e)
        {
            Config.Application.LoadFromDiskInitialStateSendingSecurities = tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }
        
        private void tsiSaveSecuritiesToDisk_Click(object sender, EventArgs e)
        {
            Config.Application.SaveToDiskSecurities = tsiSaveSecuritiesToDisk.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }
        
        private void tsiUseLoadedSecuritiesAlways_Click(object sender, EventArgs e)
        {
            Config.Application.UseLoadedSecuritiesAlways = tsiUseLoadedSecuritiesAlways.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }
        
        private void tsiUseLoadedSecuritiesIfGeneratedToday_Click(object sender, EventArgs e)
        {
            Config.Application.UseLoadedSecuritiesIfGeneratedToday = tsiUseLoadedSecuritiesIfGeneratedToday.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }
        
        private void tsiUseLoadedSecuritiesGeneratedOnAnotherServer_Click(object sender, EventArgs e)
        {
            Config.Application.UseSecuritiesFromAnotherServer = tsiUseLoadedSecuritiesGeneratedOnAnotherServer.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }

        private void tsiWarnIfLessSecuritiesReceived_Click(object sender, EventArgs e)
        {
            Config.Application.WarnIfLessSecuritiesReceived = tsiWarnIfLessSecuritiesReceived.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }
        
        private void tsiOptimizeInitialStateSendingRosAndResLoadFromDisk_Click(object sender, EventArgs e)
        {
            Config.Application.LoadFromDiskInitialStateSendingRosAndRes = tsiOptimizeInitialStateSendingRosAndResLoadFromDisk.Checked;
            FrmMain.Instance.SaveAppConfigOnExit = true;
        }

        /// <summary>
        /// Stored in config; ConnectRobotClient reads the menu check, not this config value, when
        /// it connects.
        /// </summary>
        private void tsiRequestBinaryProtocol_Click(object sender, EventArgs e)
        {
            Config.Application.RequestBinaryProtocol = tsiRequestBinaryProtocol.Checked;
        }

        /// <summary>
        /// Copies the current digest bytes as Base64: those of the box text, or the stored value
        /// when it was loaded from config.
        /// </summary>
        private void tsiCopyPasswordSha1sBase64_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Clipboard.SetText(Convert.ToBase64String(_sha1Password));
        }

        /// <summary>
        /// base.OnLoad raises Load, so FrmLogin_Load has already run when the flag image is set
        /// from the configured language; the reset-password link can also be shown from the start
        /// through config.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateLangImage(null);

            if (Config.Application.ResetPasswordInitiallyVisible)
            {
                SetMessage(Resources.WelcomeToFastTrader);
                ShowPasswordResetLink();
            }
        }

        #endregion

        /// <summary>
        /// Handles LogonResponse from server.
        /// </summary>
        private void OnLogonResponse_UI(LorraLin.ClientServer.EFFix.EFFixClient sender, EFSystemLogonResponseMsg msg)
        {
            Log.Trace("FrmLogin.OnLogonResponse_UI() - SessionRejectReason={0}", msg.SessionRejectReason);
            
            // Arrives on a worker thread; it queues itself on the UI thread with the same
            // arguments and returns.
            if (InvokeRequired)
            {
                BeginInvoke((Deleg<LorraLin.ClientServer.EFFix.EFFixClient, EFSystemLogonResponseMsg>)OnLogonResponse_UI, sender, msg);
                return;
            }

            // Stops the timer and keeps the connect button off when an automatic logon is
            // rejected, or when a logon is accepted but two-factor is not finished. Example:
            // autoConnect false, Accepted true, TwoFactorTerminated false gives a stopped timer
            // and a disabled button until a status update enables it.
            if ((_autoConnect && !msg.Accepted) || (msg.Accepted && !msg.TwoFactorTerminated))
            {
                tmConnect.Stop();
                btnConnect.Enabled = false;
            }

            if (msg.Accepted)
            {
                // The form closes only once the logon is fully complete: accepted, and either
                // without two-factor (code or enrolment) or with two-factor finished.
                if (!msg.TwoFAVerification || msg.TwoFactorTerminated)
                {
                    // A server that does not echo the binary request only triggers a warning; the
                    // logon still completes and the form closes.
                    if (tsiRequestBinaryProtocol.Checked)
                    {
                        if (msg.SenderPassword == null || 
                            msg.SenderPassword != "SWITCH TO BINARY")
                        {
                            string text = Resources.BinaryProtocolNotSupported;
                            if (msg.DetailsText != null)
                            {
                                text += Environment.NewLine + Environment.NewLine + msg.DetailsText;
                            }

                            MessageBox.Show(text,
                                FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    // Set before Close so FormClosing lets the form close without the exit prompt.
                    _anyConnected = true;
                    Close();
                }
                
            }

        }


        private void SetMessage_UI()
        {
           string v = _statusMessage;
            // A label treats '&' as a mnemonic prefix, so each one is doubled to show it as typed;
            // "A & B" becomes "A && B" and displays as "A & B".
            if (v != null) v = v.Replace("&", "&&");
            
            if (!string.IsNullOrEmpty(v))
            {
                lblMessage.Text = v;
                pnlMessage.Visible = true;
               
            }
            else
            {
                pnlMessage.Visible = false;
            }
        }


        /// <summary>
        /// Maps the robot status onto the enabled state of the three robot buttons, then calls
        /// UpdateClientsState for the message panel and first-connection saving. Status updates
        /// from worker threads are queued onto the UI thread first.
        /// </summary>
        void OnRobotStateUpdated(ConnectionStatus state)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Deleg<ConnectionStatus>)OnRobotStateUpdated, state);
                return;
            }

            Log.Trace("FrmLogin.OnRobotStateUpdated() (UI Thread) - State={0}", state);

            switch (state)
            {
                case ConnectionStatus.Connecting:
                    btnConnect.Enabled = false;
                    btnConnectRobot.Enabled = false;
                    btnDisconnectRobot.Enabled = false;
                    break;
                case ConnectionStatus.AwaitingTwoFaConfirmation:
                    btnConnect.Enabled = false;
                    btnConnectRobot.Enabled = false;
                    btnDisconnectRobot.Enabled = false;
                    break;
                case ConnectionStatus.Disconnecting:
                    btnConnectRobot.Enabled = false;
                    btnDisconnectRobot.Enabled = false;
                    break;
                case ConnectionStatus.Connected:
                    btnConnectRobot.Enabled = false;
                    btnDisconnectRobot.Enabled = true;
                    break;
                case ConnectionStatus.Disconnected:
                case ConnectionStatus.Reconnecting:
                // After a disconnect or reconnect the connect buttons come back unless this was an
                // automatic logon whose last response was a rejection; then they stay disabled.
                // The disconnect button is turned off in both cases.
                if (!_autoConnect || 
                   ClientManager.RobotClient.LastLogonResp == null ||
                   ClientManager.RobotClient.LastLogonResp.Accepted)
                {
                    btnConnect.Enabled = true;
                    btnConnectRobot.Enabled = true;
                }
                      
                    btnDisconnectRobot.Enabled = false;
                    break;
                case ConnectionStatus.TwoFaConfirmationFailed:
                    // Under the same condition as above a two-factor failure disables both connect
                    // buttons; the disconnect button is left as it was.
                    if (!_autoConnect || 
                       ClientManager.RobotClient.LastLogonResp == null ||
                       ClientManager.RobotClient.LastLogonResp.Accepted)
                    {
                        btnConnect.Enabled = false;
                        btnConnectRobot.Enabled = false;
                    }
                    break;
            }

            UpdateClientsState();
        }

        void OnLastMessageUpdated (object sender, string lastMessage)
        {
            // Can be called off the UI thread; BeginInvoke needs a window handle, so nothing is
            // queued before the form is created.
            if (!Created) return;
            BeginInvoke ((Action) UpdateClientsState);
        }

        /// <summary>
        /// The robot address is moved to the front of the recent list without duplicates and capped
        /// at the configured count, only while the robot is active; the setting is assigned back to
        /// config at the end so the change is stored.
        /// </summary>
        void SaveClientsState()
        {
            ApplicationConfigSet.ClientSetting setting;

            setting = Config.Application.RobotClientSetting;
            if (ClientManager.RobotActive)
            {
                setting.RecentAddresses = Utils.InsertAtBeginningRemovingDuplicates(
                    setting.RecentAddresses,
                    cmbRobotAddress.Text,
                    Config.Application.NumRecentAddressesToKeep);
                setting.Active = true;
            }
            else
            {
                setting.Active = false;
            }
            Config.Application.RobotClientSetting = setting;
        }

        /// <summary>
        /// Task commonly executed when the main windows are displayed.
        /// </summary>
        private void OnFirstClientConnected()
        {
            SaveClientsState();

            // The remember checkbox is disabled when config disables the password field; then the
            // stored hashes are cleared even if it is checked.
            if (chkRememberPassword.Enabled && chkRememberPassword.Checked)
            {
                SavePassword();
            }
            else
            {
                ClearPassword();
            }

            // Puts the username at the front of the recent list, which the constructor selects at
            // index 0 next time.
            Config.Application.RecentTraderIds = Utils.InsertAtBeginningRemovingDuplicates(
                Config.Application.RecentTraderIds,
                cmbUsername.Text,
                Config.Application.NumRecentTradersToKeep);
        }

        /// <summary>
        /// Recomputes the flags from the whole client list on every call. With no clients, both
        /// allConnected and allDisconnected stay true. The status message is chosen by priority:
        /// clients connecting, two-factor wait, two-factor failure, all connected, all
        /// disconnected; when none applies it stays null and the panel is hidden.
        /// </summary>
        public void UpdateClientsState()
        {
            bool prevAnyConnected = _anyConnected;
            _anyConnected = false;
            bool allConnected = true;

            bool allDisconnected = true;

            StringBuilder connectingTo = new StringBuilder();
            StringBuilder lastCommonMessage = new StringBuilder();


            lnkMessage.Visible = false;
            foreach (IClient iclient in ClientManager.Clients)
            {
                string currentMessage = iclient.LastMessage;
                // Connecting clients are joined by commas, each with its last message. Example:
                // clients A and B connecting, only B with message m, gives "A, B: m" in the
                // builder.
                if (iclient.CurrentStatus == ConnectionStatus.Connecting)
                {
                    if (connectingTo.Length != 0) connectingTo.Append(", ");
                    connectingTo.Append(iclient.Name);
                    if (!string.IsNullOrEmpty(currentMessage)) 
                    {
                        connectingTo.Append(": " + iclient.LastMessage);
                    }
                }
                if (!string.IsNullOrEmpty(currentMessage))
                {
                    if (lastCommonMessage.Length != 0) lastCommonMessage.Append(", ");
                    lastCommonMessage.Append(iclient.Name + ": " + iclient.LastMessage);

                    RobotClient robotClient = iclient as RobotClient;

                    if (robotClient != null)
                    {
                        EFSystemLogonResponseMsg response = robotClient.LastLogonResp;
                        // A rejected robot logon that offers a password reset shows the reset link
                        // beside the message.
                        if (response != null && !response.Accepted && response.PasswordResetAvailable)
                        {
                            ShowPasswordResetLink();
                        }
                    }
                }

                if (iclient.CurrentStatus != ConnectionStatus.Connected)
                {
                    allConnected = false;
                }
                else
                {
                    _anyConnected = true;
                }
                

                // Reconnecting counts as disconnected for the all-disconnected message.
                if (iclient.CurrentStatus != ConnectionStatus.Disconnected && iclient.CurrentStatus != ConnectionStatus.Reconnecting)
                    allDisconnected = false;
            }

            // Writes the same -1 reconnect interval as ConnectRobotClient while the robot is
            // reconnecting or waiting for two-factor confirmation.
            if (ClientManager.RobotClient.CurrentStatus == ConnectionStatus.Reconnecting 
                || ClientManager.RobotClient.CurrentStatus == ConnectionStatus.AwaitingTwoFaConfirmation)
            {
                ClientManager.RobotClient.EfFixClient.AutoReconnectInterval = -1;
            }

            UpdateConnectButtonText();

            // OnFirstClientConnected runs only on the change from no client connected to some
            // client connected. Example: the robot becomes Connected while prevAnyConnected is
            // false, so the address, password choice and username are saved; later calls with it
            // still connected skip the save.
            if (_anyConnected)
            {
                btnCancel.Text = Resources.CloseAction;
                if (!prevAnyConnected)
                    OnFirstClientConnected();
            }
            else
            {
                btnCancel.Text = Resources.CancelAction;
            }

            string clientStatusMessage = null;
            // Builds for example the resource text, a space, "A, B: m" and "...".
            if (connectingTo.Length != 0)
            {
                clientStatusMessage =
                    Resources.Connecting + " " + connectingTo + "...";
            }
            else if (ClientManager.RobotClient.CurrentStatus == ConnectionStatus.AwaitingTwoFaConfirmation) 
            {
                clientStatusMessage = Resources.VerifyTwoFactorAuth;
                btnConnect.Enabled = false;
            }
            else if (ClientManager.RobotClient.CurrentStatus == ConnectionStatus.TwoFaConfirmationFailed) 
            {
                clientStatusMessage = Resources.ErrorOnTwoFactorAuth;
            }
            else if (allConnected)
            {
                clientStatusMessage = Resources.Connected;

                if (AllConnectedEvent != null)
                    AllConnectedEvent();
            }
            else if (allDisconnected)
            {
                if (lastCommonMessage.Length != 0)
                {
                    clientStatusMessage = lastCommonMessage.ToString();
                }
                else
                {
                    clientStatusMessage = Resources.Disconnected;
                }
            }

            Log.Trace("FrmLogin.UpdateClientsState() - statusMsg={4} btnCancel.Text={0} _anyConnected={1} allConnected={2} allConnected={3}", btnCancel.Text, _anyConnected, allConnected, allDisconnected, clientStatusMessage);
            SetMessage(clientStatusMessage);

        }

        /// <summary>
        /// Loads or creates the user config for the typed username before connecting, then warns
        /// when operation-time measuring is set to any level other than Debug.
        /// </summary>
        void CheckUserConfigLoaded ()
        {
            string newTraderId = cmbUsername.Text;
            Config.LoadOrCreateUserConfigIfNotAlreadyLoaded(newTraderId);
            Config.User.TraderId = newTraderId;

            SeparatorStringBuilder msgs = new SeparatorStringBuilder (Environment.NewLine);
            if (Config.User.MeasureOperationTimes != Log.Level.Debug)
            {
                msgs.Append("- " + Resources.OperationTimeMeasuringActive);
            }
            if (msgs.Length != 0)
            {
                MessageBox.Show(FrmMain.Instance, Resources.WarningDebugOptionActivated + Environment.NewLine + Environment.NewLine + msgs, FrmMain.Instance.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        void SavePassword()
        {
            // Stores the digest as text; the constructor converts it back with the matching
            // ToByteArray call.
            Config.Application.PasswordMd5 = _md5Password;
            Config.Application.PasswordSha1 = IxnoZa.Util.Conversion.ToString(_sha1Password);
        }

        void ClearPassword()
        {
            Config.Application.PasswordMd5 = null;
            Config.Application.PasswordSha1 = null;
        }

        /// <summary>
        /// Splits "host:port", taking the address after the last space or colon before the port.
        /// Example: "srv 10:9000" with any default gives address "10" and port 9000; "srv" gives
        /// "srv" and the default port.
        /// </summary>
        void SplitIpAndPort(string addressAndPort, out string address, out int port, int defaultPort)
        {
            int colon = addressAndPort.LastIndexOf(':');
            if (colon == -1)
            {
                port = defaultPort;
                colon = addressAndPort.Length;
            }
            int whitespace = addressAndPort.LastIndexOfAny(new[] { ' ', ':' }, colon - 1);
            if (whitespace == -1)
            {
                whitespace = 0;
            }
            else
            {
                whitespace++;
            }

            if (colon != -1 && colon < addressAndPort.Length)
            {
                port = int.Parse(addressAndPort.Substring(colon + 1));
                address = addressAndPort.Substring(whitespace, colon - whitespace);
            }
            else
            {
                address = addressAndPort.Substring(whitespace);
                port = defaultPort;
            }
        }

        /// <summary>
        /// Lets the owner close this form later without the exit prompt in FormClosing.
        /// </summary>
        public void SetClosing ()
        {
            _closing = true;
        }
        
        #region Eventos da UI

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Log.Trace("FrmLogin.btnCancel_Click()");
            Close();
        }
        
        /// <summary>
        /// Removes the status and logon-response handlers from the shared robot client. The
        /// server's MessageReceiver value is read and discarded, so only its getter runs.
        /// </summary>
        private void FrmLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            Log.Trace("FrmLogin.FrmLogin_FormClosed()");
            var server = _context.Get<IServer>();
            if (server != null)
            {
                _ = server.MessageReceiver;
            }
            RobotClient rc = ClientManager.RobotClient;
            rc.LogonResponse_UI -= OnLogonResponse_UI;
            rc.ConnectionStatusUpdated -= OnRobotStateUpdated;
        }

        private void FrmLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Trace("FrmLogin.FrmLogin_FormClosing()");
            // Closes from Application.Exit or after SetClosing pass unchanged. Otherwise, while
            // nothing is connected, the user is asked: Yes forces the main window closed, No
            // cancels this close.
            if (_closing || e.CloseReason == CloseReason.ApplicationExitCall)
                return;
            if (!_anyConnected)
            {
                var dlr = MessageBox.Show(this, Resources.UnableToUseAppWithoutLogon,
                    FrmMain.Instance.TitleStart, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (dlr == DialogResult.Yes)
                {
                    Log.Info("User selected yes on 'can't connect without logging in. exit?'");
                    _closing = true;
                    try
                    {                        
                        FrmMain.Instance.ForceCloseForm();
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("Error closing FrmMain inside FrmLogin closing event.", ex);
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        private void btnTools_Click(object sender, EventArgs e)
        {
            Log.Trace("FrmLogin.btnTools_Click()");
            // Opens the tools menu at the tools button.
            Utils.ShowContextMenu(btnTools, ctxTools);
        }

        private void exibirLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Trace("FrmLogin.exibirLogToolStripMenuItem_Click()");
            Utils.ShowLogView();
        }

        private void btnMoreServers_Click(object sender, EventArgs e)
        {
            // Opens the server menu just below the button's lower edge.
            ctxMoreServers.Show(btnMoreServers, 0, btnMoreServers.Height);
        }

        private void btnHideRobot_Click(object sender, EventArgs e)
        {
            // The robot panel is hidden only while the market-data panel is visible.
            if (!pnlMarketData.Visible) return;
            SetRobotActive(false);
        }

        private void btnHideOms_Click(object sender, EventArgs e)
        {
        }
        
        private void btnHideMarketData_Click(object sender, EventArgs e)
        {
        }

        private void tsiRobot_CheckedChanged(object sender, EventArgs e)
        {
            // SetRobotActive assigns tsiRobot.Checked again with the same value, which raises no
            // further CheckedChanged, so the call does not repeat.
            SetRobotActive(tsiRobot.Checked);
        }
        
        private void tsiMarketData_CheckedChanged(object sender, EventArgs e)
        {
        }
        
        private void tsiOms_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion Eventos da UI

        #region Control logic

        private void btnConnectRobot_Click(object sender, EventArgs e)
        {
            ConnectRobotClient(false);
        }

        private void btnDisconnectRobot_Click(object sender, EventArgs e)
        {
            DisconnectRobotClient();
        }
        
        #endregion
      
        private void btnConnectMarketData_Click(object sender, EventArgs e)
        {
        }

        private void btnDisconnectMarketData_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the client manager flag, the panel and the menu check in step; setting the check
        /// raises CheckedChanged only when the value changes.
        /// </summary>
        private void SetRobotActive(bool value)
        {
            ClientManager.RobotActive = value;
            pnlRobot.Visible = value;
            tsiRobot.Checked = value;
        }

        /// <summary>
        /// Returns the text after the last ": ". Example: "Main: srv1:5000" gives "srv1:5000";
        /// "srv1:5000" has no ": " and is returned unchanged.
        /// </summary>
        internal static string FilterServerAlias (string address)
        {
            int pos = address.LastIndexOf(": ");
            if (pos == -1)
                return address;
            return address.Substring(pos+2);
        }

        private void UpdateCalculatedPasswords()
        {
            // The first edit after the stored-hash text was shown clears the flag, unchecks
            // remember-password and empties the box if it still holds that text. Emptying the box
            // raises TextChanged and re-enters this method, which then only recomputes the hashes.
            if (_fakeTextPassword)
            {
                _fakeTextPassword = false;
                chkRememberPassword.Checked = false;
                if (mtxtPassword.Text == FAKE_TEXT_PASSWORD)
                    mtxtPassword.Text = string.Empty;
            }
            // The MD5 value depends on the username too, which is why username changes also call
            // this method.
            _md5Password = IxnoZa.Util.MD5.Convert(mtxtPassword.Text, cmbUsername.Text);
            _sha1Password = WELTERIX.Common.Util.Criptography.Encrypt(mtxtPassword.Text);
        }

        private void cmbTraderId_TextChanged(object sender, EventArgs e)
        {
            UpdateCalculatedPasswords();
        }

        private void cmbTraderId_TextUpdate(object sender, EventArgs e)
        {
            Log.Trace("Login typed: " + cmbUsername.Text);
            // Typing (not list selection) in the username box unchecks the position optimisations.
            DisablePositionOptimizations();
        }

        private void mtxtPassword_TextChanged(object sender, EventArgs e)
        {
            // Recomputes the hashes first, then checks the configured creation rules, which can
            // replace the status message.
            UpdateCalculatedPasswords();
            CheckPasswordCreationRules();
        }

        /// <summary>
        /// Checks the rules in a fixed order (length, lowercase, uppercase, digit, special) and
        /// shows only the first rule that fails; when all pass, SetMessage(null) hides the panel,
        /// which also removes any other status shown. With every rule zero and no special set it
        /// returns without touching the message.
        /// </summary>
        void CheckPasswordCreationRules ()
        {
            string password = mtxtPassword.Text;

            int passwordMinSize = Config.Application.PasswordMinSize;
            int passwordMinLowerChars = Config.Application.PasswordMinLowerChars;
            int passwordMinUpperChars = Config.Application.PasswordMinUpperChars;
            int passwordMinDigitChars = Config.Application.PasswordMinDigitChars;
            int passwordMinSpecialChars = Config.Application.PasswordMinSpecialChars;
            string passwordSpecialChars = Config.Application.PasswordSpecialChars;

            if (passwordMinSize == 0 &&
                passwordMinLowerChars == 0 &&
                passwordMinUpperChars == 0 &&
                passwordMinDigitChars == 0 &&
                passwordMinSpecialChars == 0 &&
                string.IsNullOrEmpty (passwordSpecialChars))
            {
                return;
            }

            // An empty password skips the length check but still fails any minimum count above
            // zero. Example: minimum size 8 and "abc" shows the length message and stops.
            if (password.Length != 0 && password.Length < passwordMinSize)
            {
                SetMessage(LorraLin.Common.Print.PluralFormat(Resources.PasswordMinLengthIsX, passwordMinSize));
                return;
            }

            int countLower = 0, countUpper = 0, countSpecial = 0, countDigit = 0;
            // Each character counts in the first class it matches; characters outside
            // PasswordSpecialChars count nowhere. Example: "Ab1!" with "!" as special gives one
            // lowercase, one uppercase, one digit and one special.
            foreach (char c in password)
            {
                if (char.IsLower(c)) countLower++;
                else if (char.IsUpper(c)) countUpper++;
                else if (char.IsDigit(c)) countDigit++;
                else if (passwordSpecialChars != null && passwordSpecialChars.IndexOf (c) != -1) countSpecial++;
            }

            if (countLower < passwordMinLowerChars)
            {
                SetMessage(LorraLin.Common.Print.PluralFormat(Resources.PasswordMinLowerCharsIsX, passwordMinLowerChars));
                return;
            }
            if (countUpper < passwordMinUpperChars)
            {
                SetMessage(LorraLin.Common.Print.PluralFormat(Resources.PasswordMinUpperCharsIsX, passwordMinUpperChars));
                return;
            }
            if (countDigit < passwordMinDigitChars)
            {
                SetMessage(LorraLin.Common.Print.PluralFormat(Resources.PasswordMinDigitCharsIsX, passwordMinDigitChars));
                return;
            }
            if (countSpecial < passwordMinSpecialChars)
            {
                SetMessage(LorraLin.Common.Print.PluralFormat(Resources.PasswordMinSpecialCharsYIsX, passwordMinSpecialChars, passwordSpecialChars));
                return;
            }

            SetMessage(null);
        }

        private void tmConnect_Tick(object sender, EventArgs e)
        {
            // Runs every 6000 ms after Connect starts the timer. While two-factor confirmation is
            // pending it keeps ticking; otherwise it stops and enables the connect button again.
            if (ClientManager.RobotClient.CurrentStatus != ConnectionStatus.AwaitingTwoFaConfirmation)
            {
                tmConnect.Stop();
                btnConnect.Enabled = true;
                UpdateConnectButtonText();
            }
        }

        void UpdateConnectButtonText()
        {
            // Can be queued from other threads, and only once the handle exists.
            if (InvokeRequired)
            {
                if (Created)
                    BeginInvoke((Action)UpdateConnectButtonText);
                return;
            }

            bool isClientConnecting = false;
            foreach (IClient iclient in ClientManager.Clients)
            {
                if (iclient.CurrentStatus == ConnectionStatus.Connecting)
                {
                    isClientConnecting = true;
                    break;
                }
            }


            // The alternative caption appears only while some client is connecting and the button
            // is enabled, for example after the timer turns the button back on during a slow
            // connection.
            if (!isClientConnecting || !btnConnect.Enabled)
            {
                btnConnect.Text = Resources.ConnectAction;
            }
            else
            {
                btnConnect.Text = Resources.ForceConnectAbrev8;
            }


        }

        /// <summary>
        /// Each file import opens a dialog and loads the chosen files; only a successful load
        /// enters the analysis mode, and exceptions are logged without closing the form.
        /// </summary>
        private void tsiImportRunFile_Click(object sender, EventArgs e)
        {
            
            try
            {
                bool loadSuccessful = Utils.ShowDialogAndLoadRunFiles(this, _context);
                if (loadSuccessful)
                    EnterLogAnalysisMode(LogAnalysisModes.OfflineHistory);
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorLoadingRunFile, ex);
            }
        }

        /// <summary>
        /// Log files open robot state history analysis.
        /// </summary>
        private void tsiImportLogFile_Click(object sender, EventArgs e)
        {
            try
            {
                bool loadSuccessful = Utils.ShowDialogAndLoadLogFiles(this, _context);
                if (loadSuccessful)
                    EnterLogAnalysisMode(LogAnalysisModes.RobotStateHistory);
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorLoadingLogFile, ex);
            }
            
        }

        /// <summary>
        /// Somente as mensagens que impactam na atualização da telas de order, execution e failed são lidas do log.
        /// </summary>
        private void tsiImportFixFile_Click(object sender, EventArgs e)
        {
            try
            {
                bool loadSuccessful = Utils.ShowDialogAndLoadOrdersFixFiles(this, _context);
                if (loadSuccessful)
                    EnterLogAnalysisMode(LogAnalysisModes.ExchangeOrders);
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorLoadingFixLogFile, ex);
            }
        }

        /// <summary>
        /// FIX market-data files open quote server state history analysis, as .dat files do below.
        /// </summary>
        private void tsiImportFixMdFile_Click(object sender, EventArgs e)
        {
            try
            {
                bool loadSuccessful = Utils.ShowDialogAndLoadFixMdFiles(this, _context);
                if (loadSuccessful)
                    EnterLogAnalysisMode(LogAnalysisModes.QuoteServerStateHistory);
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorLoadingFixLogFile, ex);
            }
        }

        private void tsiImportLorralinMdFile_Click(object sender, EventArgs e)
        {
        }

        private void tsiLoadDatFile_Click(object sender, EventArgs e)
        {
            try
            {
                bool loadSuccessful = Utils.ShowDialogAndLoadDatFiles(this, _context);
                if (loadSuccessful)
                    EnterLogAnalysisMode(LogAnalysisModes.QuoteServerStateHistory);
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorLoadingRunFile, ex);
            }
        }
        
        void EnterLogAnalysisMode (LogAnalysisModes mode)
        {
            // Marked first: entering the mode already closes this form (FrmMain.EnterLogFileAnalysisMode).
            _anyConnected = true;
            Utils.EnterLogAnalysisMode(mode);
            Close();
        }

        /// <summary>
        /// Builds the allowed-character sets, sets the menu checks from config and applies the
        /// config switches that disable fields. It runs before Shown, so an automatic connect sees
        /// the filled sets.
        /// </summary>
        private void FrmLogin_Load(object sender, EventArgs e)
        {
            // This import item is always hidden.
            tsiImportLorralinMdFile.Visible = false;
            
            // Set window's icon
            this.Icon = FrmMain.Instance.Icon;
            
            // Optimizations
            tsiOptimizeInitialStateSendingSecurities.Checked = Config.Application.OptimizeInitialStateSendingSecurities;
            tsiOptimizeInitialStateSendingRosAndRes.Checked = Config.Application.OptimizeInitialStateSendingRosAndRes;
            tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk.Checked = Config.Application.LoadFromDiskInitialStateSendingSecurities;
            tsiOptimizeInitialStateSendingRosAndResLoadFromDisk.Checked = Config.Application.LoadFromDiskInitialStateSendingRosAndRes;
            tsiUseLoadedSecuritiesAlways.Checked = Config.Application.UseLoadedSecuritiesAlways;
            tsiUseLoadedSecuritiesIfGeneratedToday.Checked = Config.Application.UseLoadedSecuritiesIfGeneratedToday;  
            tsiUseLoadedSecuritiesGeneratedOnAnotherServer.Checked = Config.Application.UseSecuritiesFromAnotherServer;
            tsiWarnIfLessSecuritiesReceived.Checked = Config.Application.WarnIfLessSecuritiesReceived;
            tsiSubscribeRo.Checked = Config.Application.SubscribeRo;
            tsiRequestBinaryProtocol.Checked = Config.Application.RequestBinaryProtocol;
            
            btnLanguage.Visible = Config.Application.UiLanguageSwitchEnabled;
            UpdateConnectButtonText();
            
            UpdateTopLogoBitmap();
            InitControlNames();

            if (Config.Application.RobotAddressDisabled)
                cmbRobotAddress.Enabled = false;
            if (Config.Application.LoginFieldDisabled)
                cmbUsername.Enabled = false;
            // Disabling the password field also turns off remember-password, so
            // OnFirstClientConnected clears any stored hashes.
            if (Config.Application.PasswordFieldDisabled)
            {
                mtxtPassword.Enabled = false;
                chkRememberPassword.Checked = false;
                chkRememberPassword.Enabled = false;
            }

            // 'z' - 'a' is 25, so the loop runs 26 times and adds A to Z and a to z to both sets.
            for (int i = 0; i <= ('z' - 'a'); i++)
            {
                _loginValidChars.Add((char)('A' + i));
                _loginValidChars.Add((char)('a' + i));

                _passwordValidChars.Add((char)('A' + i));
                _passwordValidChars.Add((char)('a' + i));
            }
            for (int i = 0; i < 10; i++)
            {
                _loginValidChars.Add((char)('0' + i));
                _passwordValidChars.Add((char)('0' + i));
            }
            // Usernames also allow '.', '@', '-' and '_'; ConnectRobotClient adds its own rule for
            // these after '@'. The password set adds a wider list of punctuation.
            Collections.AddChars(_loginValidChars, ".@-_");
            Collections.AddChars(_passwordValidChars, "!#$%&'()*+,-./:;<>?@[]^_`{|}~");

        }

        /// <summary>
        /// Accessible names come from the label texts, so the labels must already hold their final
        /// text; lblRobot is set first for that reason.
        /// </summary>
        private void InitControlNames()
        {
            lblRobot.Text = Resources.ServerTitle;
            
            cmbRobotAddress.AccessibleName = lblRobot.Text;
            cmbUsername.AccessibleName = lblUsername.Text;

            cmbSimulateLoginAs.AccessibleName = lblSimulateLoginAs.Text;
            mtxtPassword.AccessibleName = lblPassword.Text;
            
            btnTools.AccessibleRole = AccessibleRole.PushButton;
            btnLanguage.AccessibleRole = AccessibleRole.PushButton;
            btnTools.AccessibleName = Resources.ToolsTitle;
            btnLanguage.AccessibleName = Resources.Language;

            tsiSubscribeRo.Text = Resources.RequestSentOrders;
        }

        private void btnLanguage_Click(object sender, EventArgs e)
        {
            // RestartApp is set before the menu is built, and LanguageChanged refreshes the flag
            // image on the button.
            var langMenu = new LanguageMenu(this);
            langMenu.RestartApp = true;
            ContextMenuStrip menu = langMenu.CreateContextMenuStrip();
            langMenu.LanguageChanged += UpdateLangImage;
            Point menuPos = new Point(btnLanguage.Left + 1, btnLanguage.Bottom);
            // The position is taken below the button and converted to screen coordinates through
            // pnlConnect.
            menuPos = pnlConnect.PointToScreen(menuPos);
            menu.Show(menuPos, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Shows the flag whose language entry matches the configured language; with no match the
        /// image is left as it was.
        /// </summary>
        private void UpdateLangImage(object sender)
        {
            string curLang = Config.Application.UiLanguage;
            for ( int i = 0; i < LanguageMenu.UI_LANGUAGES.Length; i++)
            {
                if (curLang == LanguageMenu.UI_LANGUAGES[i])
                {
                    btnLanguage.Image = LanguageMenu.UI_LANGUAGE_IMAGES[i];
                    break;
                }
            }
        }

        private void cmbRobotAddress_TextUpdate(object sender, EventArgs e)
        {
            Log.Trace("Robot address typed: " + cmbRobotAddress.Text);
            // Typing a new address unchecks the position optimisations, as typing a username does.
            DisablePositionOptimizations();
        }

        private void DisablePositionOptimizations()
        {
            tsiOptimizeInitialStateSendingSecurities.Checked = false;
            tsiOptimizeInitialStateSendingRosAndRes.Checked = false;
        }

        void UpdateTopLogoBitmap()
        {
            // Copies the logo and draws the configured commercial name on the copy, at 6, 18 in a
            // 25-point font.
            var brush = new SolidBrush(Color.FromArgb(55, 53, 53));
            var font = new Font ("Calibri", 25);

            Bitmap origBmp = new Bitmap(picTopLogo.Image);
            using (var g = Graphics.FromImage(origBmp))
            {
                g.DrawString(Config.Application.ApplicationComercialName, font, brush, 6, 18);
            }
            picTopLogo.Image = origBmp;

            
        }

        /// <summary>
        /// Points the robot client at the chosen address before opening the reset form; if the
        /// address cannot be set, the error is shown and no form opens. Without a previous reset
        /// response, e-mail comes from config and the taxpayer id is required.
        /// </summary>
        void ResetPassword(object sender, EventArgs e)
        {
            FrmResetPassword frm = new FrmResetPassword(_context);
            frm.Login = cmbUsername.Text;
            string address = FilterServerAlias(cmbRobotAddress.Text);
            try
            {
                ClientManager.RobotClient.ServerAddress = address;
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error connecting to address '{0}'", ex, address);
                SetMessage(Resources.ErrorParsingAddress + ": " + ex.Message);
                return;
            }
            frm.ServerAddress = address;

            EFSystemLogonResponseMsg msg = ClientManager.RobotClient.LastPasswordResetLogonResp;

            if (msg != null)
            {
                frm.EMailRequiredOnPasswordReset = msg.EMailRequiredOnPasswordReset;
                frm.TaxPayerIdRequiredOnPasswordReset = msg.TaxPayerIdRequiredOnPasswordReset;
            }
            else
            {
                frm.EMailRequiredOnPasswordReset = Config.Application.EMailRequiredOnResetPasswordInitiallyVisible;
                frm.TaxPayerIdRequiredOnPasswordReset = true;
            }
            frm.ShowDialog(this);
        }

        void ShowPasswordResetLink()
        {
            // Removing before adding keeps a single click handler however often the link is shown.
            lnkMessage.Visible = true;
            lnkMessage.Text = Resources.ResetPassword;
            lnkMessage.Click -= ResetPassword;
            lnkMessage.Click += ResetPassword;
            return;
        }

        private void eyes_Click(object sender, EventArgs e)
        {
            // While the box shows the stored-hash text there is no typed password to reveal, so a
            // warning is shown instead of switching visibility.
            if (this._fakeTextPassword)
            {
                MessageBox.Show("A senha é armazenada de forma criptografada. Não é possível mostrá-la quando a interface tiver sido fechada após sua digitação.", FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Otherwise each click toggles between masked and plain text and swaps the eye
                // image to match.
                if (!mtxtPassword.UseSystemPasswordChar)
                {
                    eyes.Image = Properties.Resources.eyesclosed;
                    mtxtPassword.UseSystemPasswordChar = true;

                }
                else
                {
                    eyes.Image = Properties.Resources.eyesopened;
                    mtxtPassword.UseSystemPasswordChar = false;
                }
            }
        }

        private void mtxtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A letter or digit typed over the stored-hash text first empties the box; that raises
            // TextChanged, which clears the flag, unchecks remember-password and recomputes the
            // hashes, and then the typed character is added.
            if (_fakeTextPassword)
            {
                if (char.IsLetterOrDigit(e.KeyChar))
                    mtxtPassword.Text = "";
            }
        }

        private void cmbSimulateLoginAs_TextChanged(object sender, EventArgs e)
        {
            cmbSimulateLoginAs.Text = cmbSimulateLoginAs.Text.Trim();
        }
    }
}
