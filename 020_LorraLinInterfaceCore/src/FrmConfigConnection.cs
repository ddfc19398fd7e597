/*
 * Declares the form's controls as fields: standard Windows Forms pickers, numeric boxes,
 * checkboxes, a combo box and labels, plus Telerik spinner, labels and theme components. The
 * settings handlers read and set these fields.
 */
namespace LorraLin.Interface.Core
{
    public partial class FrmConfigConnection
    {
        /// <summary>
        /// These pickers show TimeSpan thresholds as a time of day on today's date.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpBeginInvokeErrorTime;
        private System.Windows.Forms.DateTimePicker dtpRobotReceiverFullLoadError;
        private System.Windows.Forms.DateTimePicker dtpBeginInvokeWarningTime;
        private System.Windows.Forms.DateTimePicker dtpRobotReceiverFullLoadWarning;
        private System.Windows.Forms.Label lblErrorDelayInvokingThread;
        private System.Windows.Forms.Label lblThreadErrorIn;
        private System.Windows.Forms.Label lblWarningDelayInvokingThread;
        private System.Windows.Forms.Label lblThreadWarningIn;
        private System.Windows.Forms.Label lblDelayInvokeThread;
        private System.Windows.Forms.Label lblWarningThreadReception;
        private System.Windows.Forms.Label lblInfoDelayThread;
        private System.Windows.Forms.Label lblInfoWarningThreadReception;
        private System.Windows.Forms.Label lblHeartbeatNotReceived;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblInfoHeartbeat;
        private System.Windows.Forms.Label lblRobotServerStatusDelay;
        /// <summary>
        /// Its Checked state turns the limit on; when unchecked the stored delay is
        /// TimeSpan.MaxValue.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpMaxSystemStatusTimeDelay;
        private System.Windows.Forms.CheckBox chkPrintDecodedBinaryMessage;
        private System.Windows.Forms.CheckBox chkPrintNetworkDebug;
        /// <summary>
        /// Holds DataItem entries that wrap each TcpReceiverTypes value with display text.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbTcpReceiverType;
        private System.Windows.Forms.Label lblThreadModelMsgs;
        private System.Windows.Forms.CheckBox chkShowMinilogOnProcessThread;
        private System.Windows.Forms.Label lblSecSeparator;
        private System.Windows.Forms.Label lblNetwork;
        private System.Windows.Forms.Label lblWarnings;
        private System.Windows.Forms.Label lblFirstSeparator;
        /// <summary>
        /// Its value is read as seconds and turned into a TimeSpan for the heartbeat alert.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudReceiveHeartbeatAlertTime;
        private System.Windows.Forms.Label lblReceiveDelayWarning;
        private System.Windows.Forms.NumericUpDown nudReceiveDelayWarning;
        private System.Windows.Forms.Label lblHeartbeatReceivedSec;
        private System.Windows.Forms.Label lblReceiveDelayWarningSec;
        private System.Windows.Forms.Label lblInfoDelay;
        private System.Windows.Forms.CheckBox chkWriteRecvMsgsToLog;
        private System.Windows.Forms.Label lblInfoLatWarning;
        private System.Windows.Forms.Label lblReceiveLatencyWarning;
        /// <summary>
        /// Its decimal value goes straight into Config without conversion.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudReceiveLatencyWarning;
        private System.Windows.Forms.Label lblReceiveLatencyWarningSec;
        /// <summary>
        /// Its value is read as minutes for the packet loss alert time.
        /// </summary>
        private Telerik.WinControls.UI.RadSpinEditor spinPacketLossWarning;
        /// <summary>
        /// Theme components used by the Telerik controls on this form.
        /// </summary>
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme1;
        private Telerik.WinControls.UI.RadLabel lblPacketLossWarning;
        private Telerik.WinControls.UI.RadLabel lblPacketLossMinute;
        private Telerik.WinControls.UI.RadLabel lblInfoPacketLoss;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
    }
}
