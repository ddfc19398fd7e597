/*
 * Samples the stack traces of the threads that ThreadTracker monitors, a chosen number of times at
 * a chosen interval, and appends each sample to the text box and to the debug log. The collect
 * button toggles a run: when idle it starts Collect on a new thread, and while running it clears
 * _collecting, which the worker checks after each sleep. The worker passes every UI update back to
 * the UI thread with BeginInvoke, through SetInfo and SetProgressInfo. Count and interval are
 * saved to Config.User when they change and when a run starts, and loading the form restores them
 * and starts a run at once.
 */
using LorraLin.Logging;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using static LorraLin.Common.Utils.ThreadTracker;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using LorraLin.Common;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// This interface will collect and display various indicators of application performance
    /// </summary>
    public partial class FrmPerformanceInfo : Form
    {

        /// <summary>
        /// Shared by the UI thread and the worker. It is set true only when a run starts, and
        /// cleared by cancel, by closing the form, or by SetInfo when a run finishes.
        /// </summary>
        private bool _collecting = false;
        /// <summary>
        /// While this is Locked, the two ValueChanged handlers return without updating the label or
        /// the saved settings.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        public FrmPerformanceInfo()
        {
            InitializeComponent();
        }

        private void FrmPerformanceInfo_Load(object sender, EventArgs e)
        {
            this.btnCopy.Text = Properties.Resources.MenuCopy+"...";

            var tempCount = Config.User.PerformanceInfoCount;
            var tempInterval = Config.User.PerformanceInfoInterval;

            // Setting Value raises ValueChanged, which refreshes the runtime label and writes the
            // value back to Config.User. The designer limits count to 1..10000 and interval to
            // 0.01..10000 seconds.
            this.nudCollectCount.Value = tempCount;
            this.nudCollectInterval.Value = tempInterval;

            // _collecting is still false here, so this call starts a run.
            this.btnCollect_Click(null, null);
        }


        private void FrmPerformanceInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The worker sees this after its current sleep, or stops earlier because the window
            // handle is gone.
            this._collecting = false;
        }

        private void btnCollect_Click(object sender, EventArgs e)
        {
            if (!this._collecting)
            {
                this.txtInfo.Text = "";
                this.btnCollect.Text = Properties.Resources.CancelAction;
                this.btnCollect.Image = Properties.Resources.stop_button;
                this._collecting = true;
                Thread th = new Thread(Collect);
                th.Start();
            }
            else
            {
                // The button stays disabled until the worker reports a finished state through
                // SetInfo.
                this.btnCollect.Text = Properties.Resources.Cancelling+"...";
                this.btnCollect.Enabled = false;
                this._collecting = false;
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.txtInfo.Text, TextDataFormat.Text);
        }

        private void nudCollectCount_ValueChanged(object sender, EventArgs e)
        {
            if (this._selfUpdate.Locked)
            {
                return;
            }
            // Shows count × interval, so 5 samples at 2.00 s give 10 seconds.
            this.UpdateRunTime();
            Config.User.PerformanceInfoCount = (int)this.nudCollectCount.Value;
        }

        private void nudCollectInterval_ValueChanged(object sender, EventArgs e)
        {
            if (this._selfUpdate.Locked)
            {
                return;
            }
            this.UpdateRunTime();
            Config.User.PerformanceInfoInterval = this.nudCollectInterval.Value;
        }

        private void UpdateRunTime()
            {
            this.lblRuntime.Text = string.Format(Properties.Resources.WillRunForX, 
                Common.Print.PrintTimeInSeconds((double)(nudCollectCount.Value * nudCollectInterval.Value), 1));
            }


        private void Collect()
        {
            if (!this.Created)
            {
                return;
            }
            int collectCount = (int)this.nudCollectCount.Value;

            StringBuilder sbStack = new StringBuilder(64);
            Config.User.PerformanceInfoCount = collectCount;
            Config.User.PerformanceInfoInterval = this.nudCollectInterval.Value;

            for (int i = 0; i < collectCount; i++)
            {
                // The count is read again on every pass, so changing the spinner during a run
                // lengthens or shortens it.
                collectCount = (int)this.nudCollectCount.Value;
                // Converts seconds to milliseconds, so 0.25 becomes 250.
                int waitMiliseconds = (int)(this.nudCollectInterval.Value * 1000);

                // The first sample is taken at once. Later samples wait first, so a cancel can
                // take up to one interval to be noticed.
                if (i != 0)
                {
                    Thread.Sleep(waitMiliseconds);

                    // A closed window stops the run too (BeginInvoke on it would end the program
                    // from this thread).
                    if (!this.IsHandleCreated)
                        return;
                    if (!this._collecting)
                    {
                        this.BeginInvoke(new Action<string, bool>(SetInfo), 
                            "<"+Properties.Resources.Cancelled+">", true);
                        return;
                    }
                }

                // Gives, for example, " (3 / 10)".
                string str = " (" + (i + 1) + " / " + collectCount + ")";

                // Remaining time is (count - i) × wait, so i=2, count 10 and 500 ms give 4000 ms.
                this.BeginInvoke(new Action<string>(SetProgressInfo), 
                    Properties.Resources.Collecting + str + Environment.NewLine + 
                    string.Format(Properties.Resources.XTimeRemaining,
                        Common.Print.PrintTimeInMiliseconds((double)(collectCount - i) * waitMiliseconds, 1)) +
                    "...");

                IList<StackTraceInfo> allStackTraces = ThreadTracker.GetAllMonitoredStackTraces();

                sbStack.Append("Threads Information" + str);
                if (i == 0)
                {
                    sbStack.Append(" - " + DateTime.Now.ToString());
                }

                // If no traces are returned, the run ends with a message and finished=true, which
                // resets the button.
                if (allStackTraces == null || allStackTraces.Count == 0)
                {
                    this.BeginInvoke(new Action<string, bool>(SetInfo),
                        string.Format("No stacktrace info to print. ThreadTracker.Active={0}", Common.Utils.ThreadTracker.Active), true);
                    return;
                }
                foreach (StackTraceInfo stInfo in allStackTraces)
                {
                    string thStr = stInfo.ThreadInfo.ThreadName;
                    if (thStr == null)
                    {
                        thStr = "#" + stInfo.ThreadInfo.Thread.ManagedThreadId;
                    }
                    // The header is already in the builder, so a blank line comes before every
                    // thread, including the first.
                    if (sbStack.Length != 0)
                    {
                        sbStack.Append(Environment.NewLine + Environment.NewLine);
                    }
                    sbStack.AppendFormat("Thread [{0}] Stack Trace: {1}", thStr, stInfo.StackTrace);
                }

                Log.Debug(sbStack.ToString());

                // Later samples start with a blank line. The builder is then cleared, so each
                // sample holds only its own text.
                this.BeginInvoke(new Action<string, bool>(this.SetInfo),
                    (i == 0 ? sbStack.ToString() : Environment.NewLine + Environment.NewLine + sbStack), false);
                sbStack.Clear();
            }
            // After the loop the builder is empty, so this call only marks the run as finished.
            this.BeginInvoke(new Action<string, bool>(SetInfo), sbStack.ToString(), true);
        }
        private void SetInfo(string str, bool finished)
        {
            this.txtInfo.AppendText(str);
            if (finished)
            {
                // Restores the idle button state and clears _collecting, so the next click starts
                // a new run.
                this.btnCollect.Text = Properties.Resources.CollectAgain;
                this.btnCollect.Enabled = true;
                this.btnCollect.Image = Properties.Resources.copy;
                this.lblProgressInfo.Visible = false;
                this._collecting = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread and shows the progress label, which SetInfo hides again when a run
        /// finishes.
        /// </summary>
        private void SetProgressInfo(string str)
        {
            this.lblProgressInfo.Text = str;
            this.lblProgressInfo.Visible = true;
        }

    }
}
