/*
 * Asks the user for a two-factor code after logon, sends it to the server and closes on success.
 * The protected constructor is reached through Instance, which keeps one live form. The
 * constructor subscribes to two-factor responses on the server receiver and to status updates from
 * the robot client. The Verify button or the Enter key goes through VerifyTwoFactorAuthCode to
 * SendTwoFactorAuthConfirmationCode, which sends the code together with the logon's login.
 * OnTwoFactorAuthResponse either marks the logon response TwoFactorTerminated and closes the form,
 * or shows an invalid-code message. That flag is what lets FormClosing skip the cancel
 * confirmation.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.ClientServer;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using EFMsgs;
using LorraLin.ClientServer.EFFix;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Layouts;
using LorraLin.Logging;

namespace LorraLin.Interface.Core {
    public partial class FrmAuthenticateTwoFactorCode : RadForm {
        private IRegistry _context;
        /// <summary>
        /// Shared between SetMessage and SetMessage_UI. The text is stored at once and read later
        /// on the UI thread, so if SetMessage is called twice before a posted update runs, that
        /// update shows the newer text.
        /// </summary>
        private string _statusMessage;
        private EFSystemLogonResponseMsg _logResp;
        /// <summary>
        /// Last form built by Instance; it is reused only while its handle exists.
        /// </summary>
        private static FrmAuthenticateTwoFactorCode s_instance;
        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme1;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private Telerik.WinControls.UI.RadLabel lblTraderLogin;
        private Telerik.WinControls.UI.RadLabel lblEnterCode;
        private Telerik.WinControls.UI.RadLabel lblEnterCodeToSignIn;
        private Telerik.WinControls.UI.RadButtonTextBox txtEnterCode;
        private Telerik.WinControls.UI.RadButton btnVerify;
        private Telerik.WinControls.RootRadElement object_798b9e80_bc5c_42f4_8153_4467a0db0cfa;
        private Telerik.WinControls.UI.RadLabel lblStatus;
        private System.Windows.Forms.FlowLayoutPanel flpStatus;
        private Telerik.WinControls.UI.RadWaitingBar uiWaitBar;
        private System.Windows.Forms.PictureBox picLogo;
        private Telerik.WinControls.UI.RadWaitingBar waitBar;
        private Telerik.WinControls.UI.FadingRingWaitingBarIndicatorElement circleWaitingBar;
        private System.Windows.Forms.FlowLayoutPanel flpLogoWaitBar;
        private System.Windows.Forms.FlowLayoutPanel flpLogo;

        /// <summary>
        /// Protected, so other classes get the form through Instance. The trader label shows the
        /// login, and the wait bar stays hidden until a code is sent.
        /// </summary>
        protected FrmAuthenticateTwoFactorCode(IRegistry context, EFSystemLogonResponseMsg resp) {
            InitializeComponent();
            _context = context;
            _logResp = resp;
            this.lblTraderLogin.Text = resp.Login;
            waitBar.Visible = false;

            IServer server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;
            receiver.TwoFactorAutheticationResponse += OnTwoFactorAuthResponse;

            // Needs ClientManager.RobotClient and its EfFixClient to exist when the form is built.
            ClientManager.RobotClient.EfFixClient.LastMessageUpdated += OnLastMessageUpdated;
        }

        /// <summary>
        /// Returns the live form if there is one, otherwise builds a new one. When a live form is
        /// returned, the arguments are ignored.
        /// </summary>
        public static FrmAuthenticateTwoFactorCode Instance(IRegistry context, EFSystemLogonResponseMsg resp) {
            if (s_instance != null && s_instance.Created) {
                return s_instance;
            }

            FrmAuthenticateTwoFactorCode form = new FrmAuthenticateTwoFactorCode(context, resp);
            s_instance = form;
            return form;
        }

        /// <summary>
        /// Callable from any thread. Off the UI thread it posts SetMessage_UI with BeginInvoke and
        /// returns at once; on the UI thread it updates the label directly.
        /// </summary>
        public void SetMessage(string text) {
            _statusMessage = text;

            if (this.InvokeRequired) {
                this.BeginInvoke(new Action(this.SetMessage_UI));
            } else {
                SetMessage_UI();
            }
        }

        private void FrmAuthenticateTwoFactorCode_Load(object sender, EventArgs e) {
            SetMessage(Resources.TypeAuthenticationCode);
        }

        private void SetMessage_UI() {
            // A single "&" would be taken as a mnemonic marker, so it is doubled to show
            // literally. Null or empty text hides the label, and non-empty text makes it visible
            // again.
            string safeMsg = _statusMessage?.Replace("&", "&&");

            if (!string.IsNullOrEmpty(safeMsg)) {
                this.lblStatus.Text = safeMsg;
                this.lblStatus.Visible = true;
            } else {
                this.lblStatus.Visible = false;
            }
        }

        private void btnVerify_Click(object sender, EventArgs e) {
            VerifyTwoFactorAuthCode();
        }

        private void txtEnterCode_KeyDown(object sender, KeyEventArgs e) {
            // Only Enter starts a verification; other keys are left to the text box.
            if (e.KeyCode == Keys.Enter) {
                VerifyTwoFactorAuthCode();
            }
        }

        /// <summary>
        /// Raised by the robot's FIX client. It does nothing until the handle exists, because
        /// BeginInvoke needs one, and otherwise posts UpdateClientsState to the UI thread.
        /// </summary>
        private void OnLastMessageUpdated(object sender, string lastMessage) {
            if (!this.Created) {
                return;
            }
            
            this.BeginInvoke(new System.Action(UpdateClientsState));
        }

        /// <summary>
        /// Builds one status line from every client in ClientManager.Clients. Example: client A is
        /// Connecting with message "logon" and client B is Connected. This gives the connecting
        /// text "A: logon", so the status becomes the Connecting text followed by "A: logon...",
        /// and allConnected is false because of A.
        /// </summary>
        public void UpdateClientsState() {
            bool allConnected = true;
            bool allDisconnected = true;
            StringBuilder connectingText = new StringBuilder();
            StringBuilder msgText = new StringBuilder();

            foreach (var client in ClientManager.Clients) {
                var lastMessage = client.LastMessage;

                if (client.CurrentStatus == ConnectionStatus.Connecting) {
                    if (connectingText.Length > 0) connectingText.Append(", ");
                    connectingText.Append(client.Name);

                    if (!string.IsNullOrEmpty(lastMessage)) {
                        connectingText.Append($": {client.LastMessage}");
                    }
                }

                if (!string.IsNullOrEmpty(lastMessage)) {
                    if (msgText.Length > 0) msgText.Append(", ");
                    msgText.Append($"{client.Name}: {client.LastMessage}");
                }
                
                if (client.CurrentStatus != ConnectionStatus.Connected) {
                    allConnected = false;
                }

                // A client counts as disconnected when it is NotConnected or in Error. Any other
                // status, including Connecting, clears allDisconnected. With no clients at all
                // both flags stay true, and the allConnected branch is taken first.
                if (client.CurrentStatus != ConnectionStatus.NotConnected && client.CurrentStatus != ConnectionStatus.Error) {
                    allDisconnected = false;
                }
            };

            // While the robot is in Error or waiting for two-factor, its FIX client's
            // AutoReconnectInterval is set to -1. In other states the value is left as it is.
            if (ClientManager.RobotClient.CurrentStatus == ConnectionStatus.Error || ClientManager.RobotClient.CurrentStatus == ConnectionStatus.TwoFactorAuthentication) {
                ClientManager.RobotClient.EfFixClient.AutoReconnectInterval = -1;
            }

            // The checks run in this order: connecting clients, then a robot waiting for
            // two-factor, then all connected, then all disconnected. A mixed state that matches
            // none of them leaves statusMsg null, and SetMessage then hides the label.
            string statusMsg = null;

            if (connectingText.Length > 0) {
                statusMsg = $"{Resources.Connecting} {connectingText}...";

            } else if (ClientManager.RobotClient.CurrentStatus == ConnectionStatus.TwoFactorAuthentication) {
                statusMsg = Resources.VerifyTwoFactorAuth;

            } else if (allConnected) {
                statusMsg = Resources.Connected;

                if (waitBar.IsWaiting) {
                    waitBar.Visible = false;
                    this.waitBar.StopWaiting();
                }

            } else if (allDisconnected) {
                // The collected client messages are shown, for example "A: timeout, B: refused".
                // The Disconnected text is used only when no client has a message.
                if (msgText.Length > 0) { 
                    statusMsg = msgText.ToString(); 
                } else {
                    statusMsg = Resources.Disconnected;
                }
                
                Log.Warning("Error in connection: {0}, User connection status: {1}", statusMsg, ClientManager.RobotClient.CurrentStatus);
                if (waitBar.IsWaiting) {
                    waitBar.Visible = false;
                    this.waitBar.StopWaiting();
                }
            }

            Log.Trace("FrmAuthenticateTwoFactorAuth.UpdateClientsState() - statusMsg={2} allConnected={0} allDisconnected={1}", allConnected, allDisconnected, statusMsg);
            SetMessage(statusMsg);
        }

        /// <summary>
        /// Empty input only shows the prompt again. Otherwise the handler is removed and then added
        /// on the robot's UI event, so repeated clicks leave a single subscription. Then the wait
        /// bar starts and the code is sent.
        /// </summary>
        private void VerifyTwoFactorAuthCode() {
            Log.Trace("FrmAuthenticateTwoFactorCode.btnVerify_Click");

            if (string.IsNullOrEmpty(txtEnterCode.Text)) {
                SetMessage(Resources.TypeAuthenticationCode);
                return;
            }

            var robot = ClientManager.RobotClient;
            robot.TwoFactorAuthResponse_UI -= OnTwoFactorAuthResponse;
            robot.TwoFactorAuthResponse_UI += OnTwoFactorAuthResponse;

            this.waitBar.StartWaiting();
            waitBar.Visible = true;

            SendTwoFactorAuthConfirmationCode();
        }

        /// <summary>
        /// Sends only when the logon was accepted; otherwise nothing is sent or shown here. If
        /// setting up or sending throws, the same request is sent again with Response set to Error
        /// and the exception text is logged. An exception from that second Send is not caught here.
        /// </summary>
        private void SendTwoFactorAuthConfirmationCode() {
            Log.Trace("FrmAuthenticateTwoFactorCode.OnTwoFactorResponse_UI");
            EFTwoFactorAuthRequestMsg request = new EFTwoFactorAuthRequestMsg();
            request.LogonAccepted = _logResp.Accepted;
            request.Login = _logResp.Login;
            IServer server = _context.Get<IServer>();

            try {
                if (request.LogonAccepted) {
                    request.ConfirmationCode = txtEnterCode.Text;
                    request.Response = EFTwoFactorAuthRequestMsg.Response2FAuthServer.BrokerVerification;

                    SetMessage(Resources.VerifyTwoFactorAuth);
                    waitBar.StartWaiting();
                    server.Send(request);
                }

            } catch (Exception ex) {
                request.Response = EFTwoFactorAuthRequestMsg.Response2FAuthServer.Error;
                Log.Error(string.Format(Resources.FailureInTwoFactorAuth, ex.PrintException()));
                server.Send(request);
            }
        }

        /// <summary>
        /// Can be reached from both the server receiver and the robot client's UI event. Off the UI
        /// thread it re-posts itself. Only OK and NotOK are handled; any other code does nothing.
        /// </summary>
        private void OnTwoFactorAuthResponse(EFFixClient sender, EFTwoFactorAuthResponseMsg msg) {
            Log.Trace("FrmAuthenticateTwoFactorCode.OnTwoFactorAuthResponse - Response: '{0}'", msg.Response2FA);

            if (this.InvokeRequired) {
                this.BeginInvoke(new Deleg<EFFixClient, EFTwoFactorAuthResponseMsg>(OnTwoFactorAuthResponse), sender, msg);
                return;
            }

            switch (msg.Response2FA) {
                case EFTwoFactorAuthResponseMsg.Response2FACode.OK:
                    Log.Trace("FrmAuthenticateTwoFactorCode.OnTwoFactorAuthResponse: 2FA code accepted");
                    SetMessage(Resources.TwoFactorAuthenticationSuccess);
                    waitBar.StopWaiting();
                    waitBar.Visible = false;
                    msg.TwoFAVerification = false;
                    // Set before Close so that FormClosing returns early, without asking for
                    // confirmation or disconnecting.
                    _logResp.TwoFactorTerminated = true;

                    IServer server = _context.Get<IServer>();
                    EFFixReceiver receiver = server.MessageReceiver;
                    receiver.TwoFactorAutheticationResponse -= OnTwoFactorAuthResponse;

                    this.Close();
                    break;

                case EFTwoFactorAuthResponseMsg.Response2FACode.NotOK:
                    SetMessage(Resources.Invalid2FAAuthCode);
                    waitBar.StopWaiting();
                    waitBar.Visible = false;
                    Log.Error(Resources.Invalid2FAAuthCode);
                    break;
            }
        }

        // The X button was clicked or the form was closed by the code.
        private void FrmAuthenticateTwoFactorCode_FormClosed(object sender, FormClosedEventArgs e) {
            // Removes both response subscriptions whenever the form closes. Removing a handler
            // that is already gone has no effect, so repeating the removal done on success does no
            // harm.
            IServer server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;
            receiver.TwoFactorAutheticationResponse -= OnTwoFactorAuthResponse;
            ClientManager.RobotClient.TwoFactorAuthResponse_UI -= OnTwoFactorAuthResponse;
        }

        // The form is about to close.
        private void FrmAuthenticateTwoFactorCode_FormClosing(object sender, FormClosingEventArgs e) {
            if (_logResp.TwoFactorTerminated) {
                return; // closing the form after 2FA was validated
            }

            string msg = Resources.TwoFactorAuthCancelConfirmation;
            // The question is shown with this form as owner. Answering No cancels the close and
            // keeps the code prompt open.
            DialogResult result = FrmMain.Instance.ShowMsgBoxOnWin_UI(this, msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No) {
                e.Cancel = true;
                return;
            }

            // When the yes is confirmed, the user is disconnected and the form is closed
            if (ClientManager.RobotActive) {
                ClientManager.RobotClient.Disconnect();
            }

            Log.Trace("Client disconnected. 2FA Form closing");
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion
    }
}
