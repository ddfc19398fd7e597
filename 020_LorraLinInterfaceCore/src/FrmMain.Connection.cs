/*
 * Runs the main form's session lifecycle: setting up user state once every client has connected,
 * tearing it down on disconnect, resetting the day's data at local midnight, and an automatic
 * reset that either restarts the process or ends the session. Handlers raised on other threads
 * re-post themselves to the UI thread with BeginInvoke before touching forms. The order across
 * sessions matters: Disconnect saves the window layout and conditions into the user config and
 * clears _stateWasLoaded, and the next OnAllClientsConnected reads that config back and reloads
 * the conditions. The file also holds startup checks of the runtime and library assemblies, the
 * login dialog, thread-monitor logging and the update-check timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using welterix.Common.UI.Controls;
using welterix.Common.UI.Graph;
using EFMsgs;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using LorraLin.AutoUpdate;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using LorraLin.App.Fix;
using IxnoZa.Structures;
using ZenraVan;
using System.Runtime.CompilerServices;
using CollapsePanel = welterix.Common.UI.Controls.CollapsePanel;
using Telerik.WinControls;
using Telerik.WinControls.Themes;
using welterix.Common.UI;

namespace LorraLin.Interface.Core
{
   public partial class FrmMain : FrmBase
   {
      /// <summary>
      /// Scheduler callback for the automatic disconnect time scheduled in OnAllClientsConnected,
      /// also run from a menu item; both arguments are ignored.
      /// </summary>
      private void AutoReset(object sender, object userData)
      {
         if (InvokeRequired)
         {
            // Queued without waiting, so the calling timer thread is not blocked while the UI
            // thread does the reset.
            BeginInvoke(new Deleg<object, object>(AutoReset), sender, userData);
            return;
         }

         // The user setting picks between restarting the whole process and only ending the session
         // while the process keeps running.
         if (Config.User.ResetApplication)
         {
            Log.Info("Application will auto reset.");
            // The form is closed here on the UI thread, and the restart then runs on a pool
            // thread; that thread ends the process with Environment.Exit, so this process never
            // continues after a reset.
            ForceCloseForm();
            ThreadPool.QueueUserWorkItem(RestartApp);
            return;
         }

         Log.Info("Application will auto disconnect.");
         DisconnectAndShowLoginDialog();
      }

      private void RestartApp(object userData)
      {
         try
         {
            // The new instance is the same executable, started with no arguments.
            Process proc = new Process();
            proc.StartInfo.FileName = Application.ExecutablePath;
            bool started = proc.Start();

            if (!started)
            {
               MessageBox.Show("Could not start new instance of FastTrade Interface. " + Environment.NewLine +
                  "ExitCode: " + proc.ExitCode,
                  "Error starting InterfaceServer", MessageBoxButtons.OK, MessageBoxIcon.Error);

               MessageBox.Show("Could not start new instance of FastTrade Interface. " + Environment.NewLine +
                  "ExitCode: " + proc.ExitCode + Environment.NewLine +
                  "Error: " + proc.StandardOutput.ReadLine(),
                  "Error starting InterfaceServer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(@"Could not start new instance of FastTrade Interface: " + Environment.NewLine + Environment.NewLine +
               ex.Message);
         }

         // Reached after a successful start, a failed start or an exception, so the current
         // process exits with code 0 in every case.
         Environment.Exit(0);
      }

      /// <summary>
      /// The scheduler's call at local midnight, on its timer thread: re-posted to the UI thread,
      /// where the reset runs and the next midnight's is scheduled.
      /// </summary>
      private void DailyResetData(object a, object b)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new Deleg<object, object>(DailyResetData), a, b);
            return;
         }

         // Scheduling comes before the reset, so the next midnight's event is already in place
         // even if a reset step throws.
         ScheduleDailyReset();
         DailyResetData();
      }

      private Scheduler.IEvent _dailyReset;

      /// <summary>Schedules the daily reset of the day's data at the next midnight (local).</summary>
      private void ScheduleDailyReset()
      {
         // The previous event is removed first, so rescheduling leaves a single pending daily
         // reset.
         Utils.Scheduler.Remove(_dailyReset);
         // Tomorrow's local midnight, as a UTC time of day; for example at UTC-3, local 00:00 is
         // 03:00 UTC, so the event is set for 03:00 UTC.
         _dailyReset = Utils.Scheduler.AtUtcTimeTodayOrTomorrow(DateTime.Today.AddDays(1).ToUniversalTime().TimeOfDay, DailyResetData, null);
      }

      private void DailyResetData()
      {
         Log.Trace("Executing daily data reset");
         DataManager.Reset(false);
         Orders.DirOrdDataManager.Reset();
         // Market data, direct order data and history are emptied before the open lists' titles
         // are refreshed below.
         HistoryManager.Reset();
         // The robot order lists' titles follow the emptied lists (those in tabs and detached).
         foreach (FrmVirtualOrderList list in Application.OpenForms.OfType<FrmVirtualOrderList>().ToList())
         {
            list.UpdateRobotOrdersTitle();
            list.UpdateSentOrdersCollapsePanelTitle();
         }
      }


      /// <summary>
      /// Runs the same path as the scheduled automatic reset, so the configured restart or
      /// disconnect can be tried at once.
      /// </summary>
      private void tsiSimulateDailyResetOrLogoff_Click(object sender, EventArgs e)
      {
         AutoReset(null, null);
      }

      /// <summary>
      /// Returns false at the first failing group, after showing a message for it: the runtime
      /// checks first, then the library assemblies.
      /// </summary>
      private bool SelfTest()
      {
         try
         {
            CheckNetFrameworkDependencies();
            CheckNetFramework35_SP1_Dependencies();
         }
         catch (Exception ex)
         {
            MessageBox.Show(this, Properties.Resources.DotNetRuntimeNotFound + ex.Message,
               Properties.Resources.SelfCheckError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         try
         {
            CheckDependencyAssemblies();
         }
         catch (Exception ex)
         {
            MessageBox.Show(this, Properties.Resources.NewVersionExecFailed + ": " + ex.Message,
               Properties.Resources.SelfCheckError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Matches the thread-pool callback shape; the result is discarded and any exception that
      /// gets past the checks is only logged.
      /// </summary>
      private void SelfTest(object state)
      {
         try
         {
            SelfTest();
         }
         catch (Exception ex)
         {
            Log.Exception("Unexpected error", ex);
         }
      }

      private void CauseStackOverFlow()
      {
         CauseStackOverFlow();
      }

      /// <summary>
      /// Called when every client connection is up; restores the user's culture, windows,
      /// conditions and scheduled events, and enables feed subscriptions.
      /// </summary>
      private void OnAllClientsConnected()
      {
         if (InvokeRequired)
         {
            BeginInvoke(new DelegVoid(OnAllClientsConnected));
            return;
         }

         // A form that has not been created, or is already gone, gets no setup.
         if (!Created)
            return;

         // The feed manager is given this form as its sync control before any user state is loaded
         // into it.
         FeedDataMngr.SyncControl = this;

         UpdateFormTitle();

         FrmReport.InitGroupNames();

         try
         {
            if (_updater != null)
               _updater.AutoInstallTimer = TimeSpan.Zero; // disable while not connected

            if (Config.User != null)
            {
               //
               // Load user settings
               //

               if (Config.Application.LoadUserPreferences)
               {
                  // open robot package tracker
                  string traderId = Config.User.TraderId;
                  // The trader id is copied into a local before the thread starts, so the thread (one, started at the
                  // first login, ending with the program) keeps the id it started with even after Disconnect sets Config.User.TraderId
                  // to null.
                  if (_packetLossThread == null)
                  {
                     _packetLossThread = new Thread(() => RunPacketLossStatistics(traderId)) { IsBackground = true };
                     _packetLossThread.Start();
                  }

                  // An unknown culture name throws here; the catch at the end logs it and every
                  // later step of this method is skipped.
                  CultureInfo cultInfo = CultureInfo.CreateSpecificCulture(Config.User.CultureInfo);

                  SetCultureInfo(cultInfo);

                  //
                  // Load window positions
                  //
                  // dont close windows if config wasnt saved (reminder of 'not saving config if EFLogon was not received')
                  if (Config.UserConfigNotReloaded == false)
                  {
                     WindowManager.CloseWindows(false);
                  }
                  else
                  {
                     Log.Info("Not loading user config WindowState as it was already loaded on previous connect.");
                  }

                  XmlConfig userConfig = Config.User.ConfigSource as XmlConfig;
                  // This lookup can return null, for example when no layout was ever saved; the
                  // check further down then creates a first form instead.
                  XmlElement elementForm = userConfig.GetXmlElement("//Configuration/Windows", true);

                  // Reset to false by Disconnect, which also empties the conditions: they are loaded once a logon.
                  if (!_stateWasLoaded)
                  {
                     // Conditions come from the same user config that SaveUserConfig_UI wrote at
                     // the last disconnect.
                     FeedDataMngr.LoadState(userConfig);
                     Feeding.Condition.FrmConditionList.ReloadOpenInstance();
                  }
                  // Set even when nothing was loaded, so a reconnect without a Disconnect does not
                  // load the conditions a second time.
                  _stateWasLoaded = true;
                  EFSystemLogonResponseMsg loginMsg = ClientManager.RobotClient.LogonResp;

                  if (ClientManager.RobotClient.ClearDataOnLogonResponse)
                  {
                     // ao alterar a conta
                     FeedDataMngr.SubscriptionManager.Enabled = false;

                     // When the logon response asks for data to be cleared, open windows are
                     // closed and rebuilt from the saved Windows element. Subscriptions are
                     // disabled first and enabled again below, once the feed is active.
                     WindowManager.CloseWindows(false);
                     if (elementForm != null)
                     {
                        WindowManager.LoadState(userConfig.XmlDocument, elementForm);
                     }
                     else
                     {
                        // ao abrir a app pela primeira vez
                        Instance.CheckAtLeaseOneFormCreated();
                     }
                  }

                  // The current tab is refreshed whether or not the windows were rebuilt.
                  tabContainer.RefreshCurrentTab();

                  // History requests still pending from before the connection came up are sent
                  // again, logged at Info level.
                  HistoryManager.ResendPendingRequests(Log.Level.Info);

                  TimeSpan autoDisconnectTime = Config.User.AutoDisconnectTime;
                  // TimeSpan.MaxValue in the user setting turns the automatic disconnect off.
                  if (autoDisconnectTime != TimeSpan.MaxValue)
                  {
                     Scheduler.IEvent ev = Utils.Scheduler.AtUtcTimeTodayOrTomorrow(autoDisconnectTime, AutoReset, null);
                     // The log shows the UTC time from the setting beside the local time of the
                     // scheduled event.
                     Log.Info("Auto disconnect scheduled to {0} (GMT) / {1} (local)", autoDisconnectTime, ev.DateTime.ToLocalTime());
                  }
               }

               if (Config.User.DdeAutoActivateWhenAppStarted)
               {
                  string idDdeServerPermission = "Interface.Server.Dde.Enabled";
                  PermissionSet permissions = _userContext.Get<PermissionSet>();
                  // The DDE server starts only when the user's permission set holds this
                  // permission id; otherwise the error names the permission and the trader id, is
                  // logged and is shown.
                  if (permissions.Has(idDdeServerPermission))
                  {
                     LocalServer.DdeServerManager.PlugDdeServer.Start();
                  }
                  else
                  {
                     string message = String.Format(Properties.Resources.XIsDisabled, Properties.Resources.DdeServer) + Environment.NewLine +
                        Environment.NewLine + String.Format(Properties.Resources.PermissionX0RequiredNotAssignedToYourUserX1,
                        idDdeServerPermission, Config.User.TraderId);
                     Log.Error(message);
                     MessageBox.Show(this, message, Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }
               }
            }

            if (ClientManager.FeedActive)
            {
               // The market-data time source joins the composite time source only when the feed is
               // active.
               _compTimeSource.TimeSources.Add(FeedDataMngr.MdTimeSource);
               // The connection's subscriptions are live: closing a window unsubscribes at the server.
               FeedDataMngr.SubscriptionManager.Enabled = true;

               //
               // Show initial positions
               //

               if (Config.User.InitialPositionShown == false)
               {
                  FrmInitialPositions frm = new FrmInitialPositions(_userContext);
                  frm.Show();
                  // The flag is set right after the form is shown, and the user config that
                  // Disconnect saves keeps it, so the initial positions open once per user config.
                  Config.User.InitialPositionShown = true;
               }
            }
         }
         catch (Exception ex)
         {
            // Any failure is logged with its details; the steps after the failing one are not run.
            Log.Error("Error after client connection: " + Print.PrintException(ex));
         }
      }

      private void OnSystemStatus(EFFixClient sender, EFSystemStatusMsg msg)
      {

      }

      private void RemoveBlankForm()
      {
         // Only a blank form in the active tab is removed; other tabs are left as they are.
         if ((tabContainer.ActiveTab != -1) && (tabContainer.GetControl(tabContainer.ActiveTab) is FrmBlank))
         {
            tabContainer.RemoveTab(tabContainer.ActiveTab, false);
            tabContainer.Refresh();
         }
      }

      private void InsertBlankForm()
      {
         try
         {
            // A blank tab is added unless the active tab already holds one.
            if (tabContainer.ActiveTab == -1 || tabContainer.NumTabs == 0
               || !(tabContainer.GetControl(tabContainer.ActiveTab) is FrmBlank))
            {
               FrmBlank form = new FrmBlank();
               // The blank tab goes just before the last tab; for example with tabs [A, X] it
               // becomes [A, blank, X], and the active index is 3 - 2 = 1, the blank one.
               tabContainer.InsertTab(tabContainer.NumTabs - 1, Properties.Resources.NewTab, PrepareForm(form));
               tabContainer.ActiveTab = tabContainer.NumTabs - 2;
               tabContainer.Refresh();
            }
            // With a single tab, an extra tab with an empty title and no control is added after
            // it.
            if (tabContainer.NumTabs == 1)
            {
               tabContainer.AddTab("", null);
            }
         }
         catch (Exception ex)
         {
            Log.Exception("Error inserting blank form", ex);
         }
      }

      /// <summary>
      /// Re-posted to the UI thread, then only traced when trace logging is on.
      /// </summary>
      private void OnOmOrOmsError(IxnoZa.Structures.SystemModule module)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new Deleg<IxnoZa.Structures.SystemModule>(OnOmOrOmsError), module);
            return;
         }

         if (Log.HasTrace)
         {
            Log.Trace("FrmMain.OnOmOrOmsError( " + module + " )");
         }
      }

      private FrmSecurityList CreateAndShowNewFrmSecurityList(bool createNewWindow)
      {
         FrmSecurityList frmSecurity = new FrmSecurityList(_userContext);
         // True opens the list in a new tab; false hands it to the window manager as the active
         // window.
         if (createNewWindow)
         {
            WindowManager.AddNewTabbedWindow(frmSecurity);
         }
         else
         {
            WindowManager.SetActiveWindow(frmSecurity);
         }

         return frmSecurity;
      }

      /// <summary>
      /// A form must stop being top-level before WinForms lets it be hosted inside another control
      /// such as a tab, and the border is removed so it fills the tab.
      /// </summary>
      private Control PrepareForm(Form frm)
      {
         frm.TopLevel = false;
         frm.FormBorderStyle = FormBorderStyle.None;
         return frm;
      }

      /// <summary>
      /// Ends the session: the user config is saved, per-session state is cleared and the robot
      /// connection is closed.
      /// </summary>
      private void Disconnect()
      {
         //
         // Save user settings
         //
         try
         {
            if (Config.User != null)
            {
               // Saving happens before the trader id is cleared; if the save throws, the trader id
               // keeps its value.
               SaveUserConfig_UI();
               Config.User.TraderId = null;
            }
         }
         catch (Exception ex)
         {
            Log.Exception(Properties.Resources.UserConfigSaveError, ex);
         }

         // Makes the next OnAllClientsConnected load the conditions from the user config again.
         _stateWasLoaded = false;
         // Each trigger is deactivated before the list is emptied, so none stays active after it
         // is removed.
         FeedDataMngr.IfThenTriggers.ForEach(ifThen => ifThen.Active = false);
         FeedDataMngr.IfThenTriggers.Clear();
         Feeding.Condition.FrmConditionList.ReloadOpenInstance();

         EnabledStrategies.PermissionSet = null;

         // Disconnect client
         try
         {
            // The flag is cleared on every disconnect, and the robot client is disconnected only
            // if it is active; failures are logged and not rethrown.
            ClientManager.RobotClient.OptimizeRoAndRePositionOnNextLogin = false;
            if (ClientManager.RobotActive)
               ClientManager.RobotClient.Disconnect();

         }
         catch (Exception ex)
         {
            Log.Exception(Properties.Resources.RobotDisconnectError, ex);
         }
      }

      private void SaveUserConfig_UI()
      {
         // The windows' layout and the conditions go into the user config first, where OnAllClientsConnected reads
         // them back at the next logon.
         XmlConfig userConfig = Config.User.ConfigSource as XmlConfig;
         // Unlike the lookup at logon, this creates the Windows element when it is missing, so the
         // layout always has somewhere to go.
         WindowManager.SaveState(userConfig.XmlDocument, userConfig.GetOrCreateXmlElement("//Configuration/Windows"));
         FeedDataMngr.SaveState(userConfig);
         // The config is written out only after both the layout and the feed state are in it.
         Config.SaveUserConfig();
      }

      private void CheckDependencies()
      {
         // The app config can switch these checks off completely.
         if (Config.Application.CheckDependencies == false)
         {
            Log.Info("Dependencies checks disabled on app config.");
            return;
         }

         try
         {
            CheckNetFrameworkDependencies();
            CheckNetFramework35_SP1_Dependencies();
         }
         catch
         {
            // On failure the user picks: Yes continues starting up, No calls Application.Exit.
            DialogResult result = MessageBox.Show(this, Properties.Resources.ErrorInDotNetRunTime,
               Properties.Resources.ErrorInDotNetRunTimeTitle,
               MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (result == DialogResult.No)
            {
               Log.Info("User selected 'no' at 'invalid .NET Framework 3.5. continue?' dialog");
               Application.Exit();
            }
         }

         Log.Info("All dependencies are OK");
      }

      /// <summary>
      /// Not inlined, so the runtime types used inside are resolved when this method itself is
      /// compiled and called, and a failure is thrown inside the caller's try block.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void CheckNetFrameworkDependencies()
      {
         // uses .NET Framework 3.5
         Int64[] someLongs = new long[] { };
         // The sequence is never enumerated; only the reference to the LINQ method is needed.
         IEnumerable<Int64> distinct = someLongs.Distinct();

         // use .NET Framework 4.0 (e.g. CultureInfo)
         CultureInfo cultInfo = CultureInfo.CreateSpecificCulture("pt-BR");

         // uses .NET Framework 4.0 (e.g. HashSet)
         HashSet<int> hashSet = new HashSet<int>(8);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      private void CheckNetFramework35_SP1_Dependencies()
      {
         // Waits one millisecond on an unsignalled event, which only needs this WaitOne overload
         // to exist.
         System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
         mre.WaitOne(1);
      }

      private void CheckDependencyAssemblies()
      {
         // Each line below uses a type from a different library, which loads that assembly, so the
         // stopwatch measures how long loading all of them takes.
         Stopwatch sw = Stopwatch.StartNew();
         string ver1 = EFMsgs.Version.Number.ToString();
         LogLevel ver2 = LogLevel.Trace;
         int ver3 = Revision.RepositoryRevision;
         FileLog.OpenAction ver4 = FileLog.OpenAction.Overwrite;
         LorraLin.AutoUpdate.Version ver5 = new LorraLin.AutoUpdate.Version();
         CollapsePanel ver6 = new welterix.Common.UI.Controls.CollapsePanel();
         LinearScale ver7 = new welterix.Common.UI.Graph.LinearScale();
         welterix.Common.UI.Controls.TabContainer ver8 = new welterix.Common.UI.Controls.TabContainer();
         TimeSpan delay = sw.Elapsed;
         // Under two seconds is only traced; two seconds or more is logged as a critical error.
         if (delay.TotalSeconds < 2)
            Log.Trace("Assemblies were checked in {0}", Print.PrintTime(delay));
         else
            Log.CriticalError("Assemblies were checked in {0}. Please, check if an installed AntiVirus is causing this delay.", Print.PrintTime(delay));
      }

      private void InitLog()
      {
         // The log feedback listener receives every later log entry.
         _logFeedback = new LogFeedback();
         Log.AddListener(_logFeedback);
      }

      /// <summary>
      /// Shows the login dialog
      /// </summary>
      public void ShowLoginDialog(string message)
      {
         // A login dialog that is still open and visible is brought to the front instead of
         // opening a second one.
         if (_lastFrmlogin != null && _lastFrmlogin.Visible && _lastFrmlogin.Created)
         {
            _lastFrmlogin.Activate();
            return;
         }

         FrmLogin frmLogin = new FrmLogin(_userContext);
         _lastFrmlogin = frmLogin;
         // Demo values are set first, so stored address, login and password values set below
         // replace them.
         if (Config.Application.DemoMode)
         {
            frmLogin.RobotAddress = "sample-host.example";
            frmLogin.Login = "demo";
            frmLogin.Password = "demo";
         }
         if (_robotAddress != null)
         {
            frmLogin.RobotAddress = _robotAddress;
         }
         if (_login != null)
         {
            frmLogin.Login = _login;
         }
         // The stored hash is set before the plain password, so when both are stored the password
         // is also set.
         if (_passwordSha1 != null)
         {
            frmLogin.PasswordSha1 = _passwordSha1;
         }
         if (_password != null)
         {
            frmLogin.Password = _password;
         }
         frmLogin.AutoConnect = _autoConnect;
         // Auto-connect is used once: later dialogs, for example after a disconnect, wait for the
         // user.
         _autoConnect = false;
         if (!String.IsNullOrEmpty(message))
         {
            frmLogin.SetMessage(message);
         }
         frmLogin.Show(this);
         // Toggling TopMost brings the dialog in front of other windows and then lets them cover
         // it again.
         frmLogin.TopMost = true;
         frmLogin.Activate();
         frmLogin.TopMost = false;
      }

      /// <summary>
      /// Shows the login dialog
      /// </summary>
      private void ShowLoginDialog()
      {
         ShowLoginDialog(null);
      }

#region Show Form methods        

      private void ShowLog()
      {
         Utils.ShowLogView();
         FrmLogView.Instance.ShowInfo = true;
         // Trace entries are shown only when the trace option is on; info entries are always
         // turned on.
         if (_showLogTrace)
         {
            FrmLogView.Instance.ShowTrace = true;
         }
      }

#endregion


      private void tmiImportOrders_Click(object sender, EventArgs e)
      {
         // A failure to build or show the import form is logged and shown, not rethrown.
         try
         {
            FrmImport frm = new FrmImport(_userContext);
            WindowManager.ShowAndActivate(frm, FormStartPosition.CenterScreen);
         }
         catch (Exception ex)
         {
            Log.Exception("Error showing import form", ex);
            MessageBox.Show(this, Properties.Resources.ErrorShowingForm + " - " + Properties.Resources.BasketImport +
               Environment.NewLine + Environment.NewLine + Print.PrintException(ex),
              Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      private void ctxChangePassword_Click(object sender, EventArgs e)
      {
         FrmChangePassword frm = new FrmChangePassword(_userContext);
         // Modal, owned by this form.
         frm.ShowDialog(this);
      }

      /// <summary>
      /// Uses the local clock; both ends are inclusive, so with 10:00 to 17:00, 17:00:00 counts as
      /// open, and a start later than the end never matches.
      /// </summary>
      private bool IsMarketOpen()
      {
         DateTime localTime = DateTime.Now;

         return (localTime.TimeOfDay >= Config.Application.StartOfTradingDay) &&
                (localTime.TimeOfDay <= Config.Application.EndOfTradingDay);
      }

      private void tmAutoCheckUpdates_Tick(object sender, EventArgs e)
      {
         // The timer turns itself off for good when there is no updater or the user refused the
         // update.
         if (_updater == null || _updater.UserAnsweredNo)
         {
            tmAutoCheckUpdates.Enabled = false;
            return;
         }
         // The first argument is 30 * 60 * 1000 = 1,800,000 ms, that is 30 minutes.
         CheckForUpdates(30*60*1000, true, true, Utils.AUTO_UPDATE_RC_BETA_TAGS);
      }

      private void OnUpdateAutoCheckIntervalChanged(TimeSpan span)
      {
         // A WinForms timer interval must be at least 1 ms; a zero span makes this setter throw.
         tmAutoCheckUpdates.Interval = (int) span.TotalMilliseconds;
      }

      private void OnUpdateAutoCheckEnabledChanged(bool value)
      {
         tmAutoCheckUpdates.Enabled = value;
      }

      private void tsiPrintStackTrace_Click(object sender, EventArgs e)
      {
         IList<ThreadTracker.StackTraceInfo> stackInfo = ThreadTracker.GetAllMonitoredStackTraces();
         if (stackInfo == null || stackInfo.Count == 0)
         {
            Log.Info("No stacktrace info to print. ThreadTracker.Active={0}", ThreadTracker.Active);
            return;
         }

         foreach (ThreadTracker.StackTraceInfo info in stackInfo)
         {
            string threadName = info.ThreadInfo.ThreadName;
            // Unnamed threads are shown by managed id, for example "#12".
            if (threadName == null)
               threadName = "#" + info.ThreadInfo.Thread.ManagedThreadId;
            Log.Info("Thread [{0}] Stack Trace: {1}", threadName, info.StackTrace);
         }
         // Flushed so the traces are written out right away.
         Log.Flush();
      }

      private void OnSingleThreadNotResponding(DeadlockMonitor.SingleThreadNotRespondingArgs arg)
      {
         // The format places the unresponsive time at {2}, after the stack trace at {1}, while the
         // arguments come in the other order.
         Log.Error("Thread [{0}] has not responded for {2} s: {1}", arg.ThreadInfo.ThreadName, arg.StackTrace, arg.UnresponsiveTime.TotalSeconds);
         Log.FileLog.Flush();
      }

      private void OnAnyThreadsNotResponding(DeadlockMonitor.AnyThreadsNotRespondingArgs arg)
      {
         // One header line with the thread count and minimum time, then one line per thread with
         // name, native id and stack.
         StringBuilder text = new StringBuilder();
         text.AppendFormat("Threads ({0}) have not responded for at least {1} s: " + Environment.NewLine,
            arg.NonRespondingThreads.Count, arg.MinUnresponsiveTime);
         foreach (ThreadTracker.ThreadInfo info in arg.NonRespondingThreads)
         {
            text.AppendFormat("Thread [{0} / {1}]: {2}" + Environment.NewLine,
               info.ThreadName,
               info.NativeThreadId,
               ThreadTracker.GetStackTraceString(info.Thread));
         }
         Log.Error(text.ToString());
         Log.FileLog.Flush();
      }

      private void OnBeginInvokeDelayed(object sender, LogLevel level, TimeSpan delay)
      {
         // The delay is logged at the reported level, converted into the logging library's level.
         Log.Level serverLogLevel = LogAdapter.Convert(level);
         Log.Write(
            serverLogLevel,
            Properties.Resources.UiThreadDelayDetected,
            Print.PrintTime(delay),
            serverLogLevel);
      }


      private void spl_SplitterMoving(object sender, SplitterCancelEventArgs e)
      {
         // Set only while the user drags the splitter, so SplitterMoved can tell that move from
         // one made by code.
         _userIsMovingSplitter = true;
      }

      private void spl_SplitterMoved(object sender, SplitterEventArgs e)
      {
         if (_userIsMovingSplitter)
         {
            // After a user drag, the log view's current height becomes its maximum height; a move
            // without a preceding drag leaves the maximum unchanged.
            ucLogListView.MaxHeight = ucLogListView.Height;
         }
         
         _userIsMovingSplitter = false;
      }

      private void OnInconsistentLockDetected(string desc)
      {
         Log.Error("Inconsistent lock ordering: {0}", desc);
      }

      private void OnActivateWindow(object sender, EventArgs e)
      {
         // Each window menu item carries its form in Tag; a Tag that is not a Form makes the cast
         // throw.
         ToolStripMenuItem mi = (ToolStripMenuItem) sender;
         Form frm = (Form) mi.Tag;

         frm.Activate();
      }

      private void tsiShowImprovements_Click(object sender, EventArgs e)
      {
         ShowFrmImprovements(true);
      }

      private void ShowFrmImprovements(bool showIfVisited)
      {
         // A copy of the configured URLs, so adding the protocol entry leaves the config list
         // unchanged; protocol version 5, for example, adds "p5".
         List<string> improvementsUrls = new List<string>(Config.Application.ImprovementsUrls);
         improvementsUrls.Add(
            "p" + ClientManager.RobotClient.ProtocolVersion);

         FrmImprovements f = FrmImprovements.Instance(_userContext);
         f.ShowIfVisited = showIfVisited;
         f.CheckShow(improvementsUrls);
      }

      /// <summary>
      /// Really cleanup all resources.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            // The designer's components are disposed only on an explicit dispose, before the base
            // class runs.
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
