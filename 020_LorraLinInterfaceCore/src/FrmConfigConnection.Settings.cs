/*
 * Shows connection and alert settings in this form's controls and writes each user change back to
 * Config, and for some settings also to the running robot client. The constructor fills every
 * control inside a _selfUpdate lock, so the change handlers that fire while it assigns values
 * return early instead of writing those same values back. Time thresholds are kept as TimeSpan but
 * shown in date-time pickers as today's date plus the span, and are read back through TimeOfDay.
 * Each handler maps one control to its setting.
 */
using LorraLin.Common.Utils;
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    public partial class FrmConfigConnection : Form
    {
        /// <summary>
        /// Registry handed in by the caller of the constructor.
        /// </summary>
        private IRegistry _context;

        /// <summary>
        /// Held while the constructor loads values; handlers test Locked and return, so the
        /// constructor's own assignments are not stored again.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        public FrmConfigConnection(IRegistry context)
        {
            // Must run first so the controls exist before values are put into them.
            InitializeComponent();

            this._context = context;

            // Disposing the lock at the end of this block lets later user edits reach the
            // handlers.
            using (_selfUpdate.CreateLock())
            {
                // Shown as seconds, e.g. a 30 s TimeSpan becomes 30.
                nudReceiveHeartbeatAlertTime.Value = (decimal)Config.Application.ReceiveHeartbeatAlertTime.TotalSeconds;
                nudReceiveLatencyWarning.Value = Config.Application.ReceiveLatencyWarning;
                // Shown as minutes; the spinPacketLossWarning handler turns it back with
                // FromMinutes.
                spinPacketLossWarning.Value = (decimal)Config.Application.PacketLossAlertTime.TotalMinutes;
                // A span of 00:00:05 shows as today at 00:00:05; TimeOfDay later keeps only the
                // part under 24 hours.
                dtpRobotReceiverFullLoadWarning.Value = DateTime.Today.Add(Config.Application.RobotReceiverFullLoadWarning);
                dtpRobotReceiverFullLoadError.Value = DateTime.Today.Add(Config.Application.RobotReceiverFullLoadError);
                dtpBeginInvokeWarningTime.Value = DateTime.Today.Add(Config.Application.BeginInvokeWarningTime);
                dtpBeginInvokeErrorTime.Value = DateTime.Today.Add(Config.Application.BeginInvokeErrorTime);

                // TimeSpan.MaxValue means no limit and is shown as an unchecked picker.
                TimeSpan delay = Config.User.MaxSystemStatusTimeDelay;
                dtpMaxSystemStatusTimeDelay.Checked = (delay != TimeSpan.MaxValue);
                // Adding MaxValue to a date would throw, so a disabled picker just shows midnight
                // today.
                if (delay != TimeSpan.MaxValue)
                    dtpMaxSystemStatusTimeDelay.Value = DateTime.Today.Add(delay);
                else
                    dtpMaxSystemStatusTimeDelay.Value = DateTime.Today;

                chkWriteRecvMsgsToLog.Checked = Config.Application.WriteRecvMsgsToLog;
                chkPrintDecodedBinaryMessage.Checked = Config.User.PrintDecodedBinaryMessage;
                chkShowMinilogOnProcessThread.Checked = Config.Application.ShowMinilogOnProcessThread;

                // Each item pairs an enum value with its display text, in the order listed here.
                cmbTcpReceiverType.Items.Add(new DataItem<ApplicationConfigSet.TcpReceiverTypes>(ApplicationConfigSet.TcpReceiverTypes.Single, "Thread única"));
                cmbTcpReceiverType.Items.Add(new DataItem<ApplicationConfigSet.TcpReceiverTypes>(ApplicationConfigSet.TcpReceiverTypes.Dual, "Duas threads"));
                cmbTcpReceiverType.Items.Add(new DataItem<ApplicationConfigSet.TcpReceiverTypes>(ApplicationConfigSet.TcpReceiverTypes.SingleWithProcessThread, "Thread indep. p/ recepção"));
                cmbTcpReceiverType.Items.Add(new DataItem<ApplicationConfigSet.TcpReceiverTypes>(ApplicationConfigSet.TcpReceiverTypes.DualAsync, "Threads alternadas com receb. assíncrono"));

                // Picks the item whose value matches the stored type; because this happens under
                // the lock, SelectedIndexChanged does not write it back.
                DataItem<ApplicationConfigSet.TcpReceiverTypes>.SetSelectedItem(cmbTcpReceiverType, Config.Application.TcpReceiverType);
            }
        }

        private void dtpReceiveHeartbeatAlert_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // The seconds are applied to the live client in milliseconds as well, e.g. 30 becomes
            // 30000.
            TimeSpan delay = TimeSpan.FromSeconds((double)nudReceiveHeartbeatAlertTime.Value);
            Config.Application.ReceiveHeartbeatAlertTime = delay;

            ClientManager.RobotClient.EfFixClient.HeartbeatReceiveMaxInterval = delay.TotalMilliseconds;
        }

        private void dtpRobotReceiverFullLoadWarning_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            Config.Application.RobotReceiverFullLoadWarning = dtpRobotReceiverFullLoadWarning.Value.TimeOfDay;
        }

        private void dtpRobotReceiverFullLoadError_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            Config.Application.RobotReceiverFullLoadError = dtpRobotReceiverFullLoadError.Value.TimeOfDay;
        }

        private void dtpBeginInvokeWarningTime_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            Config.Application.BeginInvokeWarningTime = dtpBeginInvokeWarningTime.Value.TimeOfDay;
        }

        private void dtpBeginInvokeErrorTime_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            Config.Application.BeginInvokeErrorTime = dtpBeginInvokeErrorTime.Value.TimeOfDay;
        }

        /// <summary>
        /// Mirrors the constructor: a checked picker stores its time, an unchecked one stores
        /// MaxValue.
        /// </summary>
        private void dtpMaxSystemStatusTimeDelay_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            if (dtpMaxSystemStatusTimeDelay.Checked)
                Config.User.MaxSystemStatusTimeDelay = dtpMaxSystemStatusTimeDelay.Value.TimeOfDay;
            else
                Config.User.MaxSystemStatusTimeDelay = TimeSpan.MaxValue;
        }

        private void chkWriteRecvMsgsToLog_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // Saved to Config and applied at once to the running client.
            Config.Application.WriteRecvMsgsToLog = chkWriteRecvMsgsToLog.Checked;
            ClientManager.RobotClient.WriteRecvMsgsToLog = chkWriteRecvMsgsToLog.Checked;
        }

        private void chkPrintDecodedBinaryMessage_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // Stored in user settings and pushed to the running client.
            bool newValue = chkPrintDecodedBinaryMessage.Checked;
            Config.User.PrintDecodedBinaryMessage = newValue;
            ClientManager.RobotClient.PrintDecodedBinaryMessage = newValue;
        }

        private void chkPrintNetworkDebug_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            bool newValue = chkPrintNetworkDebug.Checked;
            Config.User.PrintNetworkDebug = newValue;
            ClientManager.RobotClient.PrintNetworkDebug = newValue;
        }

        private void cmbTcpReceiverType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // The cast holds because every item added in the constructor is a DataItem of
            // TcpReceiverTypes.
            DataItem<ApplicationConfigSet.TcpReceiverTypes> dataItem = (DataItem<ApplicationConfigSet.TcpReceiverTypes>)cmbTcpReceiverType.SelectedItem;

            ApplicationConfigSet.TcpReceiverTypes type = dataItem.Value;
            Config.Application.TcpReceiverType = type;
        }

        private void chkShowMinilogOnProcessThread_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;
            Config.Application.ShowMinilogOnProcessThread = chkShowMinilogOnProcessThread.Checked;
        }

        private void nudReceiveDelayWarning_ValueChanged(object sender, EventArgs e)
        {
        }

        private void nudReceiveLatencyWarning_ValueChanged(object sender, EventArgs e)
        {
            Config.Application.ReceiveLatencyWarning = nudReceiveLatencyWarning.Value;
        }

        private void spinPacketLossWarning_ValueChanged(object sender, EventArgs e)
        {
            if (_selfUpdate.Locked)
                return;

            // Minutes back to a TimeSpan, e.g. 2.5 becomes 150 seconds.
            TimeSpan delay = TimeSpan.FromMinutes((double)spinPacketLossWarning.Value);
            Config.Application.PacketLossAlertTime = delay;
        }

    }
}
