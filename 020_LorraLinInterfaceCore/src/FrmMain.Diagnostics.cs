/*
 * Holds the main form's diagnostics, shutdown and update handling. Old log files go to a
 * background compressor, and its completion callback logs the elapsed time and then runs the
 * caller's continuation. A UI-side tick stamps _lastAliveTime while a System.Timers callback on a
 * pool thread reads that stamp and logs how long the UI has been stuck, adding thread stack traces
 * for stalls that fall late in a 30-second cycle. Closing runs through FrmMain_FormClosing, which
 * may ask about pending orders, detaches handlers and saves configuration, then FrmMain_FormClosed
 * disconnects the server and closes the log. The updater callbacks set _stateWasLoaded,
 * _saveAppConfigOnExit and _closeAutomatically so that the later close skips the prompt and the
 * save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using welterix.Common.UI;
using welterix.Common.UI.Controls;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using LorraLin.AutoUpdate;
using LorraLin.Broker;
using LorraLin.Logging;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.InterfaceServer.Dsa;
using System.IO;
using System.Management;
using Microsoft.Web.WebView2.Core;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
    public partial class FrmMain : FrmBase
    {
        #region CompressOldFilesInDir

        /// <summary>
        /// Starts compressing the files in dirFileLister on a background compressor at below-normal
        /// priority and returns at once, and callbackAfter runs when compression ends. An empty
        /// lister runs callbackAfter immediately. When the configured compressor is None the method
        /// returns without compressing and without invoking callbackAfter. BasePath is made
        /// absolute with GetFullPath, which resolves it against the current directory, while
        /// targetPath is passed on as given.
        /// </summary>
        internal static void CompressOldFiles(DirFileLister dirFileLister, String targetName, String basePath, String targetPath, Action callbackAfter)
        {
            if (dirFileLister.Count == 0)
            {
                Log.Info("No {0} to compress", targetName);
                callbackAfter?.Invoke();
                return;
            }

            IIndividualFileCmpressor fileCompressor = BuildFileCompressor();
            if (fileCompressor == null)
            {
                return;
            }

            fileCompressor.BasePath = Path.GetFullPath(basePath);
            fileCompressor.TargetPath = targetPath;


            ICollection<String> filenames = dirFileLister.FilenamesOnly;
            Log.Info("Compressing {0:N0} {1}: {2}.", filenames.Count, targetName, Print.PrintEnumerable(filenames, ", "));

            Stopwatch sw = Stopwatch.StartNew();

            fileCompressor.ThreadPriority = ThreadPriority.BelowNormal;
            // The tuple carries the target name, the file names, the running stopwatch and the
            // continuation as async state, which OnOldFilesCompressed unpacks by position as First
            // to Fourth.
            fileCompressor.BeginCompress(OnOldFilesCompressed, dirFileLister.FullpathFilenames, new tuple<String, ICollection<String>, Stopwatch, Action>(targetName, dirFileLister.FilenamesOnly, sw, callbackAfter));
        }

        /// <summary>
        /// Completion callback for BeginCompress. The cast must match the tuple type built in
        /// CompressOldFiles exactly, or it throws InvalidCastException. The stopwatch was never
        /// stopped, so the logged time covers everything since compression was requested.
        /// </summary>
        static void OnOldFilesCompressed(IAsyncResult ar)
        {
            var state = (tuple<String, ICollection<String>, Stopwatch, Action>)ar.AsyncState;
            Log.Info("Finished compressing {0:N0} {1} in {2}.", state.Second.Count, state.First, Print.PrintTime(state.Third));

            state.Fourth?.Invoke();
        }

        /// <summary>
        /// Maps Config.Log.PreferedCompressor to a compressor. None yields null, which
        /// CompressOldFiles treats as no compression. Zip yields a new ZipFileCompressor. Any other
        /// enum value falls out of the switch and throws ApplicationException.
        /// </summary>
        static IIndividualFileCmpressor BuildFileCompressor()
        {
            LogConfigSet.Compressor preferedCompressor = Config.Log.PreferedCompressor;

            switch (preferedCompressor)
            {
                case LogConfigSet.Compressor.None:
                    Log.Info("No file compressor assigned.");
                    return null;

                case LogConfigSet.Compressor.Zip:
                    return new ZipFileCompressor();
            }

            throw new ApplicationException("Invalid prefered compressor '" + preferedCompressor.ToString() + "'");
        }

        #endregion

        #region Alive Deadlock stack etc.

        /// <summary>
        /// An ElapsedEventArgs handler runs on a System.Timers pool thread, so it keeps firing
        /// while the UI thread is blocked. It measures the gap since _lastAliveTime, which only
        /// tmAlive_Tick updates. Any exception here is logged rather than escaping the timer
        /// thread.
        /// </summary>
        private void OnAliveTimer(object sender, ElapsedEventArgs e)
        {
            try
            {
                DateTime now = DateTime.UtcNow;
                TimeSpan timeSinceLastAlive = now.Subtract(_lastAliveTime);

                // A tick is 100 ns, so 100,000,000 ticks is 10 s. Nothing is logged until the UI
                // has been silent for more than 10 s.
                if (timeSinceLastAlive.Ticks > 100000000)
                {
                    // The stall length is taken modulo 30 s (300,000,000 ticks) and split at 9 s
                    // (90,000,000 ticks). A 35 s stall leaves 5 s and takes the short info branch.
                    // A 25 s stall leaves 25 s and a 50 s stall leaves 20 s, and both take the
                    // warning branch with stack traces. Every stall from 10 s to 30 s takes the
                    // warning branch.
                    long ticks = timeSinceLastAlive.Ticks % 300000000;
                    if (ticks < 90000000)
                    {
                        float cpuValue = _cpuCounter.NextValue();
                        StringBuilder sb = new StringBuilder();
                        sb.Append($"UI Thread not responding for {Print.PrintTime(timeSinceLastAlive)}, Process Name: {_process.ProcessName}, Process ID: {_process.Id}, - CPU Usage: {cpuValue}%, Memory: {_processRam} MB");

                        Log.Info(sb.ToString());
                    }
                    else
                    {
                        // Stack collection and the warnings are skipped while a debugger is
                        // attached, where a paused UI thread would otherwise be reported as a
                        // stall.
                        if (!Debugger.IsAttached)
                        {
                            double processRam = _process.WorkingSet64 / 1048576.0;
                            float cpuValue = _cpuCounter.NextValue();
                            StringBuilder sb = new StringBuilder();
                            sb.Append($"UI Thread not responding for {Print.PrintTime(timeSinceLastAlive)}" + Environment.NewLine + Environment.NewLine + "Stack traces: " + ThreadTracker.GetStackTraces(ThreadTracker.GetAllMonitoredStackTraces()));
                            Log.Warning(sb.ToString());
                            Log.Warning(" Process Name: {0}, Process ID: {1}, - CPU Usage: {2}%, Memory: {3} MB", _process.ProcessName, _process.Id, cpuValue, _processRam);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex.Message, ex);
            }
        }

        #endregion

        #region AlivePacketLoss


  

        /// <summary>
        /// Loops forever, logging packet loss for traderId once per round and then sleeping for
        /// Config.Application.PacketLossAlertTime. It blocks its calling thread for good, so it has
        /// to be started on a thread of its own. The setting is read again each round, so a changed
        /// value applies from the next sleep.
        /// </summary>
        void RunPacketLossStatistics(string traderId)
        {
           
            while (true)
            {
                PrintPacketsStatistics(traderId);
                if(Config.Application.PacketLossAlertTime.TotalMinutes ==  5)
                {
                    Thread.Sleep(TimeSpan.FromMinutes(5));
                }
                else
                {
                    Thread.Sleep(Config.Application.PacketLossAlertTime);
                }
                
            }
            
        }

        /// <summary>
        /// Pings only the first IPv4 gateway of the interface picked by GetDefaultGatewayInterface.
        /// When that interface lists only IPv6 gateways, nothing is pinged and nothing is logged
        /// apart from the no-interface trace.
        /// </summary>
        void PrintPacketsStatistics(string traderId)
        {
            NetworkInterface gatewayInterface = GetDefaultGatewayInterface();
            if (gatewayInterface == null)
            {
                Log.Trace("No default network interface found.");
                return;
            }

            // Retrieve the IP address of the gateway
            foreach (var ipAddressInfo in gatewayInterface.GetIPProperties().GatewayAddresses)
            {
                if (ipAddressInfo.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) //for Ipv6 chnage AddressFamily.InterNetworkV6
                {
                    string gatewayIP = ipAddressInfo.Address.ToString();
                    PingGateway(gatewayIP, traderId); 
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first interface, in the order GetAllNetworkInterfaces reports them, that is
        /// Up and lists at least one gateway of any address family. Returns null when no interface
        /// qualifies. No metric or route is compared between interfaces.
        /// </summary>
        NetworkInterface GetDefaultGatewayInterface()
        {
            // Retrieve all network interfaces
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                // Check if the network interface is operational and has a valid gateway
                if (
                    networkInterface.OperationalStatus == OperationalStatus.Up
                )
                {
                    IPInterfaceProperties properties = networkInterface.GetIPProperties();
                    GatewayIPAddressInformation gatewayInfo = properties.GatewayAddresses.FirstOrDefault();

                    if (gatewayInfo != null)
                    {
                        return networkInterface; // Return the default gateway interface
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sends 20 synchronous pings, each a 32-byte ASCII payload with DontFragment set and a 120
        /// ms timeout. One round can block for about 2.4 s when every reply times out. Any status
        /// other than Success, including TimedOut, counts as lost.
        /// </summary>
        void PingGateway(string gatewayIP, string traderId)
        {
            Ping ping = new Ping();
            PingOptions options = new PingOptions();
            options.DontFragment = true;
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
            int timeout = 120;
            int totalPings = 20;
            int lostPackets = 0;

            try
            {
                for (int i = 0; i < totalPings; i++)
                {
                    PingReply reply = ping.Send(gatewayIP, timeout, buffer, options);
                    if (reply.Status != IPStatus.Success)
                    {

                        lostPackets++;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop early. Pings not yet sent are not counted as lost,
                // but the percentage below is still taken over all 20.
                Log.Error(e.Message);
            }
           

            // Each lost ping is 5 % of 20, so a single loss crosses the > 2 threshold. One lost
            // ping gives 5 % and raises the critical error, while zero lost gives 0 % and logs
            // nothing.
            double percentLost = ((double)lostPackets / totalPings) * 100;
            if (percentLost > 2)
            {
                Log.CriticalError(String.Format(Properties.Resources.UserX0ExpericingPacketLoss, traderId, percentLost));
            }
        }
        #endregion
        private void FrmMain_Activated(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }
        }

        /// <summary>
        /// Each time the form becomes visible, the thread UI language is checked again and
        /// CheckShowWelcomeMessage runs. Hiding the form does nothing here.
        /// </summary>
        private void FrmMain_VisibleChanged(object sender, EventArgs e)
        {
            RobotClient rb = ClientManager.RobotClient;
            StrategyValueManager sr = StrategyValueManager.Instance;
            if (Visible)
            {
                Utils.CheckThreadUiLanguage();
                CheckShowWelcomeMessage();
            }
        }

        /// <summary>
        /// Both resume and suspend call Instance.Refresh, and other power modes are ignored.
        /// </summary>
        private void OnPowerChange(object s, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    Instance.Refresh();
                    break;

                case Microsoft.Win32.PowerModes.Suspend:
                    Instance.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Handles every close request. It may cancel the close. Otherwise it tears down in a fixed
        /// order: mark closing, tell the login form, notify DataManager, stop heartbeats and
        /// disconnect, detach handlers, save configuration, then close windows and history.
        /// prevIsClosing records whether an earlier pass already committed, so a repeated close
        /// does not save configuration twice.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool prevIsClosing = _isClosing;

            try
            {
                // When raised off the UI thread, the handler re-runs itself synchronously on the
                // UI thread because it shows a message box and touches controls. The same e object
                // is passed, so setting e.Cancel there still reaches the caller.
                if (InvokeRequired)
                {
                    this.Invoke(new Deleg<Object, FormClosingEventArgs>(FrmMain_FormClosing), sender, e);
                    return;
                }

                Log.Trace("FrmMain_FormClosing( {0} ) - Pre-processing - closeAutomatically={1}", e.CloseReason, _closeAutomatically);

                // Automatic closes, from the updater shutdown or ForceCloseForm, skip the
                // pending-orders question.
                if( !_closeAutomatically )
                {
                    DictionarySet<long> virtualOrdersWithOrders = new DictionarySet<long>();
                    foreach (VirtualOrderItem virtualOrderItem in DataManager.GetAllBaseVirtualOrderItems())
                    {
                        if (virtualOrderItem.StatusValue != VirtualOrderStatus.Inited)
                        {
                            continue;
                        }

                        // Only Inited orders that have an id and a VirtualOrder and are not
                        // history orders count as pending.
                        if (virtualOrderItem.VirtualOrderIdValue == null || virtualOrderItem.VirtualOrder == null || HistoryManager.IsHistoryVo(virtualOrderItem.VirtualOrder))
                        {
                            continue;
                        }

                        virtualOrdersWithOrders.Set(virtualOrderItem.VirtualOrderIdValue.Value);
                    }

                    if (virtualOrdersWithOrders.Count > 0)
                    {
                        String ordersMsg = Print.PluralFormat(Properties.Resources.ExitWithPendingOrders, virtualOrdersWithOrders.Count);

                        // TopMost is raised for the modal question so it shows above other
                        // windows, and then it is restored to its previous value.
                        bool wasOnTop = TopMost;
                        TopMost = true;
                        var reply = MessageBox.Show(this, ordersMsg, Properties.Resources.ActiveOrders, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        TopMost = wasOnTop;

                        Log.Info("FrmMain_FormClosing() - User answered {0} to close question: {1}", reply, ordersMsg);
                        // Any answer other than Yes cancels the close before anything is torn
                        // down, so the application keeps running unchanged.
                        if (reply != DialogResult.Yes)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // The close is committed from here on. _isClosing is set before teardown so that a
                // later pass sees prevIsClosing as true.
                _isClosing = true;
                Log.Trace("FrmMain_FormClosing( {0} ) - Start", e.CloseReason);

                if (_lastFrmlogin != null)
                {
                    _lastFrmlogin.SetClosing();
                }

                DataManager.AppClosing();
                // Heartbeats are stopped before Disconnect, and the log is flushed right after, so
                // the disconnect entries are written before the rest of the teardown runs.
                ClientManager.RobotClient.EfFixClient.HeartbeatSendTimerEnabled = false;

                ClientManager.RobotClient.Disconnect();
                Log.Flush();

                RobotClient cm = ClientManager.RobotClient;
                tabContainer.HideAllTabControls();
                // Detaching these handlers stops power, server and strategy-value events from
                // reaching the form or DataManager's mapper during and after disposal.
                Microsoft.Win32.SystemEvents.PowerModeChanged -= OnPowerChange;

                cm.EfFixClient.Receiver.SystemStatus -= this.OnSystemStatus;
                cm.Connected -= this.OnAllClientsConnected;
                cm.OnTwoFactorLogonResponse -= OnLogonTwoFactorAuthResponse;

                // The null-conditional form skips the detach when there is no _server.
                _server?.MessageReceiver.StrategyValue -= StrategyValueManager.Instance.OnStrategyValue;

                StrategyValueManager.Instance.RealStrategyValue -= DataManager.StrategyValueMapper.OnStrategyValue;
                StrategyValueManager.Instance.ArtificialStrategyValue -= DataManager.StrategyValueMapper.OnArtificialStrategyValue;
                _server?.Client.ConnectionStopped -= DataManager.StrategyValueMapper.OnDisconnect;

                UiSignal.BeginInvokeDelayed -= OnBeginInvokeDelayed;

                // Configuration is saved only when state was loaded or an exit save was requested,
                // and only on the first committed pass. The updater's pre-shutdown clears both
                // flags after saving on its own, so a close caused by an update skips this whole
                // block, including CloseWindows and HistoryManager.Close.
                if (_stateWasLoaded || _saveAppConfigOnExit)
                {
                    if (!prevIsClosing)
                    {
                        if (Config.Application.InternalConfig.PendingSave)
                        {
                            Config.SaveApplicationConfig(true);
                        }
                        else
                        {
                            Log.Trace("FrmMain_FormClosing() - No PendingSave on AppConfig");
                        }

                        // User config needs _stateWasLoaded. _saveAppConfigOnExit alone covers
                        // only the application config.
                        if (_stateWasLoaded)
                        {
                            if (Config.User.InternalConfig.PendingSave)
                            {
                                SaveUserConfig_UI();
                            }
                            else
                            {
                                Log.Trace("FrmMain_FormClosing() - No PendingSave on UserConfig");
                            }
                        }
                    }

                    WindowManager.CloseWindows(true);
                    HistoryManager.Close();
                }

                Log.Trace("FrmMain_FormClosing( {0} ) - End", e.CloseReason);
                Log.Flush();
            }
            catch (Exception ex)
            {
                // Teardown errors are logged and swallowed, and e.Cancel stays false, so the form
                // still closes.
                Log.Exception("Error terminating application", ex);
            }
        }

        /// <summary>
        /// Final teardown after the form has closed. It re-invokes itself on the UI thread if
        /// needed, then stops latency statistics, events and the server connection, closes the mini
        /// log and the file log, and exits the process when _terminateApplication is set.
        /// LatencyStatistics.Close runs outside the try, so an exception there escapes the handler.
        /// Everything after it swallows exceptions silently.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {

            if (InvokeRequired)
            {
                Invoke(new FormClosedEventHandler(FrmMain_FormClosed), sender, e);
                return;
            }


            LatencyStatistics.Close();
            try
            {
                EventManager.Active = false;
                if (_server != null &&_server != null)
                {
                    _server.Disconnect();
                }

                if (_frmMiniLog != null)
                {
                    _frmMiniLog.Close();
                    _frmMiniLog = null;
                }

                Log.WriteOverride("Exiting Application Normally (" + e.CloseReason + ")");

                // this should be the last thing.
                Log.Flush();
                Log.FileLog.Close();

                tabContainer.Hide();

                if (_terminateApplication)
                {
                    // Environment.Exit ends the whole process with exit code 0, including
                    // foreground threads that would otherwise keep it alive.
                    Environment.Exit(0);
                    Application.Exit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Syncs both check boxes with the live log settings each time the menu opens. The
        /// separate-thread box shows the inverse of Log.QueueBypass.
        /// </summary>
        private void logToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            tsiAutoFlushLog.Checked = Log.FileLog.AutoFlush;
            tsiSeparateLogThread.Checked = !Log.QueueBypass;
        }

        private void tsiReconnectToServer_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Info("Simulating server reconnect");
                ClientManager.RobotClient.EfFixClient.Reconnect();
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error simulating server reconnect", ex);
            }
        }

        private void tsiAutoFlushLog_Click(object sender, EventArgs e)
        {
            // Copies the check state into AutoFlush. The box was set from AutoFlush when the menu
            // last opened.
            Log.FileLog.AutoFlush = tsiAutoFlushLog.Checked;
        }

        private void tsiSeparateLogThread_Click(object sender, EventArgs e)
        {
            // Checked maps to QueueBypass false, which is the same inverse mapping used when the
            // menu opens.
            Log.QueueBypass = !tsiSeparateLogThread.Checked;
        }

        private void tsiPerformanceInfo_Click(object sender, EventArgs e)
        {
            FrmPerformanceInfo frmPerformanceInfo = new FrmPerformanceInfo();
            frmPerformanceInfo.Show();
        }

        private void tsiInitialPositions_Click(object sender, EventArgs e)
        {
            FrmInitialPositions frmInitialPositions = new FrmInitialPositions(_userContext);
            frmInitialPositions.Show();
        }

        /// <summary>
        /// This Tick handler with plain EventArgs is the UI side of the alive check. It feeds
        /// DeadlockMonitor and stamps _lastAliveTime. While the UI thread is blocked it does not
        /// run, the stamp goes stale, and OnAliveTimer reports the gap.
        /// </summary>
        private void tmAlive_Tick(object sender, EventArgs e)
        {
            DeadlockMonitor.NotifyCurrentThreadAlive();
            _lastAliveTime = DateTime.UtcNow;
        }

        private void tsiFlushCacheAndOpenLogFolder_Click(object sender, EventArgs e)
        {
            Log.Debug("Flushing log");
            Log.FileLog.FlushAndOpenLogFolder();
        }

        private void tsiShowLicenseInfo_Click(object sender, EventArgs e)
        {
            License.ShowLicenseInfo();
        }

        private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Log.Debug("toolStrip_ItemClicked() - {0} / '{1}'", e.ClickedItem.Name, e.ClickedItem.Text);
        }

        private void toolStrip_Click(object sender, EventArgs e)
        {
            Log.Debug("toolStrip_Click()");
        }

        private void toolStrip_MouseUp(object sender, MouseEventArgs e)
        {
            Log.Debug("toolStrip_MouseUp()");
        }

        private void toolStrip_Enter(object sender, EventArgs e)
        {
            Log.Debug("toolStrip_Enter()");
        }

        private void tsiSimulateException_Click(object sender, EventArgs e)
        {
            // The exception propagates out of the click handler into the application's UI-thread
            // exception handling.
            throw new ApplicationException(Properties.Resources.SimulatedException);
        }

        private void tsiSimulateCriticalError_Click(object sender, EventArgs e)
        {
            Log.CriticalError(Properties.Resources.SimulatedCriticalError);
        }

        private void tsiSimulateError_Click(object sender, EventArgs e)
        {
            Log.Error(Properties.Resources.SimulatedError);
        }

        private void tsiSimulateWarning_Click(object sender, EventArgs e)
        {
            Log.Warning(Properties.Resources.SimulatedWarning);
        }

        private void tsiSimulateStackOverflow_Click(object sender, EventArgs e)
        {
            Log.Trace("Causing simulated stack overflow");
            CauseStackOverFlow();
        }

        private void tsiConditions_Click(object sender, EventArgs e)
        {
            Feeding.Condition.FrmConditionList frmConditionList = Feeding.Condition.FrmConditionList.NewOrOpenInstance();
            frmConditionList.StartPosition = FormStartPosition.CenterScreen;
            frmConditionList.Show();
            frmConditionList.Activate();
        }

        /// <summary>
        /// Rebuilds the submenu on each open from SendingTimeManager's senders. Each item is tagged
        /// with its sender name for OnLatencyInfoClicked. When there are no senders, a single
        /// disabled placeholder item is shown instead.
        /// </summary>
        private void tsiShowLatencyInformation_DropDownOpening(object sender, EventArgs e)
        {
            tsiShowLatencyInformation.DropDownItems.Clear();

            String[] senders = SendingTimeManager.GetSenders();
            foreach (String sender2 in senders)
            {
                ToolStripMenuItem tsi = new ToolStripMenuItem();
                tsi.Text = string.Format(Properties.Resources.NetworkPlusProcessingTimeAfter, sender2);
                tsi.Tag = sender2;
                tsi.Click += OnLatencyInfoClicked;
                tsiShowLatencyInformation.DropDownItems.Add(tsi);
            }

            if (tsiShowLatencyInformation.DropDownItems.Count == 0)
            {
                ToolStripMenuItem tsi = new ToolStripMenuItem();
                tsi.Text = "<" + Properties.Resources.EmptyValue + ">";
                tsi.Enabled = false;
                tsiShowLatencyInformation.DropDownItems.Add(tsi);
            }
        }

        private void tsiSimulateUiDelay10s_Click(object sender, EventArgs e)
        {
            // Blocks the UI thread to exercise OnAliveTimer, which reports stalls longer than 10
            // s.
            Thread.Sleep(10000);
        }

        private void tsiSimulateUiDelay20s_Click(object sender, EventArgs e)
        {
            Thread.Sleep(20000);
        }

        /// <summary>
        /// Asks for a count, defaulting to 1000, and writes that many trace entries on the UI
        /// thread. Cancel, or text that does not parse as an int, returns without writing. Zero or
        /// a negative count writes nothing.
        /// </summary>
        private void chkSimulateNLogWrites_Click(object sender, EventArgs e)
        {
            using (FrmLineInput2 frm = new FrmLineInput2()
            {
                ItemTitle = "Number of log entries to write",
                TextValue = 1000.ToString()
            })
            {
                DialogResult reply = frm.ShowDialog(this);
                if (reply != DialogResult.OK)
                {
                    return;
                }

                if (!int.TryParse(frm.TextValue, out var writeCount))
                {
                    return;
                }

                for (Int32 ii = 0; ii < writeCount; ii++)
                {
                    Log.Trace("Simulated Log Write");
                }
            }
        }

        private void tsiCloseAllFloatingWindows_Click(object sender, EventArgs e)
        {
            // Closes every floating window except this form. Casting to object makes the
            // comparison a reference check.
            foreach (Form frm in WindowManager.FloatingWindows)
            {
                if (frm != (object)this)
                {
                    frm.Close();
                }
            }
        }

        private void tsiWidows_DropDownOpened(object sender, EventArgs e)
        {
            // The first four entries are fixed menu items. Everything after them is the previous
            // window list and is rebuilt on each open.
            while (tsiWindows.DropDownItems.Count > 4)
            {
                tsiWindows.DropDownItems.RemoveAt(tsiWindows.DropDownItems.Count - 1);
            }

            // windowCount counts only the listed windows, excluding this form, and ends up in the
            // caption of the Close All item.
            Int32 windowCount = 0;
            foreach (Form frm in WindowManager.FloatingWindows)
            {
                if (frm == (object)this)
                {
                    continue;
                }

                String text = frm.Text;
                // Windows without a caption are labelled with their type name and their Created
                // and Disposing flags, so they can still be told apart.
                if (string.IsNullOrEmpty(text))
                {
                    text = string.Format("{0} - {1} (Created: {2} Disposing: {3})", Properties.Resources.Unnamed, frm.GetType().FullName, frm.Created, frm.Disposing);
                }

                ToolStripMenuItem tsiWindow = new ToolStripMenuItem();
                tsiWindow.Text = text;
                // Tag holds the form itself for OnActivateWindow.
                tsiWindow.Tag = frm;
                tsiWindow.Click += OnActivateWindow;
                tsiWindows.DropDownItems.Add(tsiWindow);

                windowCount++;
            }

            tsiCloseAllFloatingWindows.Text = Properties.Resources.CloseAllFloatingWindows + " (" + windowCount + ")";
        }

        private void tsiOptionMonitor_Click(object sender, EventArgs e)
        {
            FrmOptionMonitor frmLog = new FrmOptionMonitor(_userContext);
            WindowManager.AddNewFloattingWindow(frmLog);
            WindowManager.ShowAndActivate(frmLog);
        }

        /// <summary>
        /// Reads the sender name stored in Tag when the latency submenu was built, and shows that
        /// sender's latency table in a grid owned by this form.
        /// </summary>
        private void OnLatencyInfoClicked(object sender, EventArgs e)
        {
            ToolStripItem tsi = (ToolStripItem)sender;
            String senderValue = (String)tsi.Tag;
            DataTable dataTable = SendingTimeManager.GenerateLatencyInfo(senderValue);
            FrmDataGridView frm = new FrmDataGridView();
            frm.DataSource = dataTable;
            frm.Show(this);
        }

        private void tbtHelp_Click(object sender, EventArgs e)
        {
            // Drops the help menu under the Help button, with x at the button's left edge and y at
            // the toolstrip's bottom edge.
            Utils.ShowContextMenu(toolStrip, tbtHelp.Bounds.Left, toolStrip.Bounds.Top + toolStrip.Bounds.Height, ctxHelp);
        }

        /// <summary>
        /// Returns the DsaFieldTag member name for a numeric tag. Enum.GetName returns null when no
        /// member has that value.
        /// </summary>
        public String DsaFieldTagTranslator(int tag)
        {
            String name = Enum.GetName(typeof(DsaFieldTag), tag);
            return name;
        }

        #region Automatic Updates

        #region InitAutoUpdater

        /// <summary>
        /// Configures the updater: it hooks both shutdown callbacks, sets the update source and
        /// current version, derives the install, executable and backup paths from the running
        /// executable, and removes old backups. It then sets the tags to rc and beta and publishes
        /// the updater in _applicationContext. When auto-check is enabled, it checks once right
        /// away and may schedule periodic checks.
        /// </summary>
        private void InitAutoUpdater()
        {
            String updatePath = Config.Application.UpdatePath;

            _updater = new UpdaterUI();
            _updater.Updater.ApplicationPreShutdown += OnUpdaterApplicationPreShutdown;
            _updater.Updater.ApplicationShutdown += OnUpdaterApplicationShutdown;
            _updater.Updater.UpdatePath = updatePath;
            _updater.Updater.CurrentVersion = Version.AutoUpdateVersion;

            FileInfo updateExeFileInfo = new FileInfo(Application.ExecutablePath);

            // The install root is the parent of the executable's folder, or the folder above it
            // when that parent is itself a "bin" folder.
            String installDestPath = updateExeFileInfo.Directory.Parent.FullName;
            // For example, an executable in Root/bin/Release has parent Root/bin, named bin, so
            // the install root becomes Root. An executable in Root/bin has parent Root, which is
            // used as is.
            if (Path.GetFileName(installDestPath) == "bin")
            {
                installDestPath = Path.GetDirectoryName(installDestPath);
            }
            _updater.Updater.InstallDestionationPath = installDestPath;
            _updater.Updater.InstallDestionationApplication = installDestPath + "/bin/" + Config.Application.ApplicationExeName;
            // The backup folder uses the unadjusted parent of the executable's folder, so it sits
            // somewhere other than the install root when the bin step above applied.
            _updater.Updater.BackupFolder = updateExeFileInfo.Directory.Parent.FullName + "/backup";

            // One finder, covering exe, dll and pdb files in all subfolders of bin, serves as both
            // the current-version and the new-version file finder.
            DirFileFinder newVersionFinder = new DirFileFinder(installDestPath + "/bin/", "*.exe", "*.dll", "*.pdb");
            newVersionFinder.SearchOption = SearchOption.AllDirectories;

            _updater.Updater.CurrentVersionFileFinder = newVersionFinder;
            _updater.Updater.NewVersionFileFinder = newVersionFinder;
            _updater.Updater.CleanBackups();

            _updater.Updater.Tags.Clear();
            _updater.Updater.Tags.AddRange(new[] { "_rc_", "_beta_" });

            _applicationContext.Set(_updater);

            if (Config.Application.UpdateAutoCheckEnabled)
            {
                // The startup check passes true for both auto-install flags, unlike the menu
                // check, which passes false.
                CheckForUpdatesWithDefaultSettings(true, true);

                TimeSpan interval = Config.Application.UpdateAutoCheckInterval;
                // An interval of zero keeps only the startup check. Otherwise the timer gets the
                // interval converted to int milliseconds.
                if (interval.TotalSeconds != 0)
                {
                    tmAutoCheckUpdates.Interval = (int)interval.TotalMilliseconds;
                    tmAutoCheckUpdates.Enabled = true;
                }
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Before the updater shuts the application down, this disconnects and saves the
        /// application config, and also the user config when one exists. SaveUserConfig_UI is
        /// invoked on the UI thread. Clearing _stateWasLoaded and _saveAppConfigOnExit afterwards
        /// makes FrmMain_FormClosing skip its own save block.
        /// </summary>
        private void OnUpdaterApplicationPreShutdown()
        {
            ClientManager.RobotClient.Disconnect();

            Config.SaveApplicationConfig(true);

            // SaveUserConfig_UI is marshalled to the UI thread, because this updater callback is
            // not assumed to run there. At the login dialog no user config is loaded yet.
            if (Config.User != null)
                Invoke(new Action(SaveUserConfig_UI));

            _stateWasLoaded = false;
            _saveAppConfigOnExit = false;
            Log.FileLog.Close();
        }

        /// <summary>
        /// Runs on the UI thread, re-invoking itself if needed. It marks the close as automatic so
        /// FrmMain_FormClosing asks nothing about pending orders, then closes the other windows and
        /// finally this form.
        /// </summary>
        private void OnUpdaterApplicationShutdown()
        {
            if (InvokeRequired)
            {
                Invoke(new DelegVoid(OnUpdaterApplicationShutdown));
                return;
            }

            _closeAutomatically = true;
            WindowManager.CloseWindows(false);
            Close();
        }

        #endregion

        private void tmiCheckUpdates_Click(object sender, EventArgs e)
        {
            // Passes false for both flags that CheckForUpdatesWithDefaultSettings names
            // autoInstallIfNotMarketHour and autoInstallIfNotLoggedOn.
            CheckForUpdatesWithDefaultSettings(false, false);
        }

        private void tsiCheckForUpdatesRc_Click(object sender, EventArgs e)
        {
            CheckForUpdates(0, false, false, Utils.AUTO_UPDATE_BETA_TAGS);
        }

        private void tsiCheckForUpdatesBeta_Click(object sender, EventArgs e)
        {
            CheckForUpdates(0, false, false);
        }

        private void CheckForUpdatesWithDefaultSettings(Boolean autoInstallIfNotMarketHour, Boolean autoInstallIfNotLoggedOn)
        {
            // Forwards both auto-install flags with the RC and beta tag set and a first argument
            // of 0.
            CheckForUpdates(0, autoInstallIfNotMarketHour, autoInstallIfNotLoggedOn, Utils.AUTO_UPDATE_RC_BETA_TAGS);
        }

        /// <summary>
        /// Reloads UpdatePath from configuration before listing, so a path changed since
        /// InitAutoUpdater is used. With no updater, only a critical error is logged.
        /// </summary>
        private void tsiListUpdates_Click(object sender, EventArgs e)
        {
            if (_updater == null)
            {
                Log.CriticalError("No updater assigned. Can't find updates path.");
                return;
            }

            _updater.Updater.UpdatePath = Config.Application.UpdatePath;
            _updater.ShowAvailableUpdates(this, "RC");
        }

        #endregion

        #region Simulate Deadlocks

        /// <summary>
        /// Two pool threads take the same two objects in opposite order. Each holds its first lock
        /// through a 2 s sleep, so both are waiting on the other's lock when they reach their
        /// second one.
        /// </summary>
        private void tsiSimulateDeadlockSafeLock_Click(object sender, EventArgs e)
        {
            Log.Info("SimulateDeadlockSafeLock");
            Object obj1 = new object();
            Object obj2 = new object();
            ThreadPool.QueueUserWorkItem(LockInOrderSafeLock, new object[] { obj1, obj2 });
            ThreadPool.QueueUserWorkItem(LockInOrderSafeLock, new object[] { obj2, obj1 });
        }

        private void tsiSimulateDeadlockStandard_Click(object sender, EventArgs e)
        {
            Log.Info("SimulateDeadlockStandard");
            object obj1 = new object();
            object obj2 = new object();
            ThreadPool.QueueUserWorkItem(LockInOrderStanrardLock, new object[] { obj1, obj2 });
            ThreadPool.QueueUserWorkItem(LockInOrderStanrardLock, new object[] { obj2, obj1 });
        }

        /// <summary>
        /// UI-thread variant: the UI thread holds obj1 while a pool thread takes obj2 and then
        /// waits for obj1. After 2 s the UI thread waits for obj2, so the UI thread itself stalls
        /// and OnAliveTimer reports it.
        /// </summary>
        private void tsiSimulateUiDeadlockSafeLock_Click(object sender, EventArgs e)
        {
            Log.Info("SimulateUiDeadlockSafeLock");
            object obj1 = new object();
            object obj2 = new object();
            using (Safe.Lock(obj1))
            {
                ThreadPool.QueueUserWorkItem(LockInOrderSafeLock, new object[] { obj2, obj1 });
                Thread.Sleep(2000);
                using (Safe.Lock(obj2))
                {
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Same sequence as the safe-lock UI variant, but with plain lock statements, which wait
        /// without any time limit.
        /// </summary>
        private void tsiSimulateUiDeadlockStandard_Click(object sender, EventArgs e)
        {
            Log.Info("SimulateUiDeadlockStandard");
            object obj1 = new object();
            object obj2 = new object();
            lock (obj1)
            {
                ThreadPool.QueueUserWorkItem(LockInOrderStanrardLock, new object[] { obj2, obj1 });
                Thread.Sleep(2000);
                lock (obj2)
                {
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Unpacks the two-element array passed to QueueUserWorkItem. The element order decides
        /// which object is locked first.
        /// </summary>
        private void LockInOrderSafeLock(object state)
        {
            object[] objectArray = (object[])state;
            LockInOrderSafeLock(objectArray[0], objectArray[1]);
        }

        private void LockInOrderStanrardLock(object state)
        {
            object[] objectArray = (object[])state;
            LockInOrderStandardLock(objectArray[0], objectArray[1]);
        }

        private void LockInOrderSafeLock(object a, object b)
        {
            using (Safe.Lock(5000, a))
            {
                Thread.Sleep(2000);
                using (Safe.LockInternal(5000, b))
                {
                    Thread.Sleep(2000);
                }
            }
            Log.Error("Finished executing FrmMain.LockInOrderSafeLock(). Should have deadlocked.");
        }

        /// <summary>
        /// Registers the thread with ThreadTracker and DeadlockMonitor before locking, so the stuck
        /// thread is tracked. RemoveCurrentThread is reached only if both locks are obtained.
        /// </summary>
        private void LockInOrderStandardLock(object a, object b)
        {
            ThreadTracker.AddCurrentThreadGuardian(String.Format("LockInOrderStandardLock - [{0}] - [{1}]", a, b));
            DeadlockMonitor.NotifyCurrentThreadAlive();
            lock (a)
            {
                Thread.Sleep(2000);
                lock (b)
                {
                    Thread.Sleep(2000);
                }
            }
            DeadlockMonitor.RemoveCurrentThread();
        }

        #endregion

        /// <summary>
        /// Marks the close as automatic first, so it skips the pending-orders question.
        /// </summary>
        public void ForceCloseForm()
        {
            _closeAutomatically = true;
            Close();
        }
    }
}
