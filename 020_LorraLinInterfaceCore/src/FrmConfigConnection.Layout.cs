/*
 * Builds the connection settings panel in code as a four-column TableLayoutPanel that gains one
 * row per Row call, filled by small factory helpers for titles, captions, grey info labels,
 * separators, check boxes, numeric fields and time pickers. The Check and Duration factories
 * attach the given handler before returning, so each edit reaches its handler straight away. Rows
 * appear in the order Row is called, so moving a Row call moves that line of the panel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmConfigConnection
    {
        /// <summary>
        /// Columns are text, value, unit and info, in that order; rows are added by Row only.
        /// </summary>
        private TableLayoutPanel tlp;

        /// <summary>
        /// The panel's controls in one grid (text, value, unit), in three groups: network, alerts
        /// and the threads' delays. The info labels give each setting's explanation.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new ToolTip(this.components);
            this.windows11Theme1 = new Telerik.WinControls.Themes.Windows11Theme();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.tlp = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, AutoScroll = true, Padding = new Padding(8) };
            this.SuspendLayout();

            this.lblNetwork = Title("Rede");
            this.lblThreadModelMsgs = Caption("Recepção das mensagens");
            this.cmbTcpReceiverType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            this.cmbTcpReceiverType.SelectedIndexChanged += new System.EventHandler(this.cmbTcpReceiverType_SelectedIndexChanged);
            this.chkShowMinilogOnProcessThread = Check("Mini log na thread de processamento", this.chkShowMinilogOnProcessThread_CheckedChanged);
            this.chkWriteRecvMsgsToLog = Check("Gravar no log as mensagens recebidas", this.chkWriteRecvMsgsToLog_CheckedChanged);
            this.chkPrintDecodedBinaryMessage = Check("Gravar no log as mensagens binárias decodificadas", this.chkPrintDecodedBinaryMessage_CheckedChanged);
            this.chkPrintNetworkDebug = Check("Gravar no log a depuração da rede", this.chkPrintNetworkDebug_CheckedChanged);
            this.lblFirstSeparator = Separator();

            this.lblWarnings = Title("Alertas");
            this.lblHeartbeatNotReceived = Caption("Heartbeat não recebido em");
            this.nudReceiveHeartbeatAlertTime = Number(0, 3600, 0);
            this.nudReceiveHeartbeatAlertTime.ValueChanged += new System.EventHandler(this.dtpReceiveHeartbeatAlert_ValueChanged);
            this.lblHeartbeatReceivedSec = Caption("s");
            this.lblInfoHeartbeat = Info("Alerta quando o servidor fica esse tempo sem enviar heartbeat.");
            this.lblReceiveDelayWarning = Caption("Atraso na recepção");
            this.nudReceiveDelayWarning = Number(0, 3600, 1);
            this.nudReceiveDelayWarning.ValueChanged += new System.EventHandler(this.nudReceiveDelayWarning_ValueChanged);
            this.lblReceiveDelayWarningSec = Caption("s");
            this.lblInfoDelay = Info("Alerta quando uma mensagem chega com esse atraso.");
            this.lblReceiveLatencyWarning = Caption("Latência na recepção");
            this.nudReceiveLatencyWarning = Number(0, 3600, 1);
            this.nudReceiveLatencyWarning.ValueChanged += new System.EventHandler(this.nudReceiveLatencyWarning_ValueChanged);
            this.lblReceiveLatencyWarningSec = Caption("s");
            this.lblInfoLatWarning = Info("Alerta quando a latência passa desse valor.");
            this.lblPacketLossWarning = new Telerik.WinControls.UI.RadLabel { Text = "Medir perda de pacotes a cada", AutoSize = true, Anchor = AnchorStyles.Left };
            this.spinPacketLossWarning = new Telerik.WinControls.UI.RadSpinEditor { Minimum = 1, Maximum = 1440, DecimalPlaces = 1, Width = 80 };
            this.spinPacketLossWarning.ValueChanged += new System.EventHandler(this.spinPacketLossWarning_ValueChanged);
            this.lblPacketLossMinute = new Telerik.WinControls.UI.RadLabel { Text = "min", AutoSize = true, Anchor = AnchorStyles.Left };
            this.lblInfoPacketLoss = new Telerik.WinControls.UI.RadLabel { Text = "Perda de pacotes até o gateway da rede.", AutoSize = true, ForeColor = Color.Gray, Anchor = AnchorStyles.Left };
            this.lblRobotServerStatusDelay = Caption("Atraso máximo do status do servidor");
            this.dtpMaxSystemStatusTimeDelay = Duration(this.dtpMaxSystemStatusTimeDelay_ValueChanged);
            this.dtpMaxSystemStatusTimeDelay.ShowCheckBox = true;
            this.lblSecSeparator = Separator();

            this.lblDelayInvokeThread = Title("Atraso das threads");
            this.lblWarningThreadReception = Caption("Recepção do robô sobrecarregada");
            this.lblThreadWarningIn = Caption("alerta em");
            this.dtpRobotReceiverFullLoadWarning = Duration(this.dtpRobotReceiverFullLoadWarning_ValueChanged);
            this.lblThreadErrorIn = Caption("erro em");
            this.dtpRobotReceiverFullLoadError = Duration(this.dtpRobotReceiverFullLoadError_ValueChanged);
            this.lblInfoWarningThreadReception = Info("Tempo que uma mensagem espera na fila de recepção.");
            this.lblWarningDelayInvokingThread = Caption("Atraso da tela: alerta em");
            this.dtpBeginInvokeWarningTime = Duration(this.dtpBeginInvokeWarningTime_ValueChanged);
            this.lblErrorDelayInvokingThread = Caption("Atraso da tela: erro em");
            this.dtpBeginInvokeErrorTime = Duration(this.dtpBeginInvokeErrorTime_ValueChanged);
            this.lblInfoDelayThread = Info("Tempo que uma atualização espera pela thread da tela.");

            Row(this.lblNetwork);
            Row(this.lblThreadModelMsgs, this.cmbTcpReceiverType);
            Row(this.chkShowMinilogOnProcessThread);
            Row(this.chkWriteRecvMsgsToLog);
            Row(this.chkPrintDecodedBinaryMessage);
            Row(this.chkPrintNetworkDebug);
            Row(this.lblFirstSeparator);
            Row(this.lblWarnings);
            Row(this.lblHeartbeatNotReceived, this.nudReceiveHeartbeatAlertTime, this.lblHeartbeatReceivedSec, this.lblInfoHeartbeat);
            Row(this.lblReceiveDelayWarning, this.nudReceiveDelayWarning, this.lblReceiveDelayWarningSec, this.lblInfoDelay);
            Row(this.lblReceiveLatencyWarning, this.nudReceiveLatencyWarning, this.lblReceiveLatencyWarningSec, this.lblInfoLatWarning);
            Row(this.lblPacketLossWarning, this.spinPacketLossWarning, this.lblPacketLossMinute, this.lblInfoPacketLoss);
            Row(this.lblRobotServerStatusDelay, this.dtpMaxSystemStatusTimeDelay);
            Row(this.lblSecSeparator);
            Row(this.lblDelayInvokeThread);
            Row(this.lblWarningThreadReception, null, null, this.lblInfoWarningThreadReception);
            Row(this.lblThreadWarningIn, this.dtpRobotReceiverFullLoadWarning);
            Row(this.lblThreadErrorIn, this.dtpRobotReceiverFullLoadError);
            Row(this.lblWarningDelayInvokingThread, this.dtpBeginInvokeWarningTime, null, this.lblInfoDelayThread);
            Row(this.lblErrorDelayInvokingThread, this.dtpBeginInvokeErrorTime);

            this.ClientSize = new Size(640, 520);
            this.Controls.Add(this.tlp);
            this.Text = "Conexão";
            this.ResumeLayout(false);
        }

        private void Row(Control text, Control value = null, Control unit = null, Control info = null)
        {
            // Post-increment hands back the old count as the new row's index: the first call gets
            // row 0 and leaves RowCount at 1.
            int row = this.tlp.RowCount++;
            this.tlp.Controls.Add(text, 0, row);
            // A row with only its text cell spans all four columns; titles, separators and check
            // boxes use this.
            if (value == null && unit == null && info == null)
            {
                this.tlp.SetColumnSpan(text, 4);
                return;
            }
            // Null cells stay empty, so a row can carry info in column 3 with no value or unit
            // beside it.
            if (value != null) this.tlp.Controls.Add(value, 1, row);
            if (unit != null) this.tlp.Controls.Add(unit, 2, row);
            if (info != null) this.tlp.Controls.Add(info, 3, row);
        }

        private static Label Title(string text)
        {
            return new Label { Text = text, AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold), Margin = new Padding(3, 8, 3, 3) };
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        private static Label Info(string text)
        {
            return new Label { Text = text, AutoSize = true, ForeColor = Color.Gray, Anchor = AnchorStyles.Left };
        }

        private static Label Separator()
        {
            return new Label { BorderStyle = BorderStyle.Fixed3D, Height = 2, Dock = DockStyle.Fill };
        }

        private static CheckBox Check(string text, System.EventHandler changed)
        {
            CheckBox chk = new CheckBox { Text = text, AutoSize = true };
            chk.CheckedChanged += changed;
            return chk;
        }

        private static NumericUpDown Number(int min, int max, int decimals)
        {
            // decimals sets the shown precision, so Number(0, 3600, 1) steps through 0.0 to
            // 3600.0.
            return new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals, Width = 80 };
        }

        private static DateTimePicker Duration(System.EventHandler changed)
        {
            // The picker is used as a duration: only hours through milliseconds are shown, edited
            // with up-down arrows instead of a calendar.
            DateTimePicker dtp = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss.fff", ShowUpDown = true, Width = 110 };
            dtp.ValueChanged += changed;
            return dtp;
        }
    }
}
