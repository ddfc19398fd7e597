/*
 * Shows a web page window where a user can set up two-factor authentication, and keeps a mandatory
 * setup from being skipped. The constructor subscribes to two-factor responses from the server's
 * message receiver and then starts the browser. The browser setup builds a query string from the
 * logon response's broker code and login, navigates, and only then shows the form. When a response
 * reports that two-factor authentication is active, the handler unsubscribes and closes the form.
 * While setup is mandatory and no active response has arrived, closing is blocked and a request is
 * sent to the server instead; any close that is allowed disconnects the robot client if it is
 * active.
 */
using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using EFMsgs;
using LorraLin.ClientServer;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using LorraLin.Logging;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.ClientServer.EFFix;
using LorraLin.Fix.Text;

namespace LorraLin.Interface.Core {
    public class Frm2FAActivation : RadForm {
        /// <summary>
        /// Holds the last form built by Instance. It is reused only while its window handle exists,
        /// so once that form is closed a new one is built on the next call.
        /// </summary>
        private static Frm2FAActivation s_instance;

        const string TWO_FACTOR_BASE_URL = "https://auth.vendor.example/authorizationserverprovider/Account/LoginInterface";
        private IRegistry _context;
        private EFSystemLogonResponseMsg _logResp;
        private EFTwoFactorAuthResponseMsg _twoFAResp;
        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme1;
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme2;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView;

        /// <summary>
        /// The response handler is attached before InitBrowser starts. InitBrowser is async void,
        /// so the constructor returns while the browser is still initializing, and the form stays
        /// hidden until InitBrowser calls Show.
        /// </summary>
        public Frm2FAActivation(IRegistry context, EFSystemLogonResponseMsg resp) {
            InitializeComponent();
            _context = context;
            _logResp = resp;
            IServer server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;
            receiver.TwoFactorAutheticationResponse += OnTwoFactorAuthResponse;
            InitBrowser();
        }

        /// <summary>
        /// Returns the live form if there is one, otherwise builds a new one. When a live form is
        /// returned, the context and logon response passed in are ignored and the old ones stay in
        /// effect.
        /// </summary>
        public static Frm2FAActivation Instance(IRegistry context, EFSystemLogonResponseMsg resp) {
            if (s_instance != null && s_instance.Created) {
                return s_instance;
            }

            Frm2FAActivation form = new Frm2FAActivation(context, resp);
            s_instance = form;
            return form;
        }

        private async Task Initialize() {
            // With null, WebView2 uses its default environment. The await finishes once
            // CoreWebView2 is ready, which the caller needs because it reads CoreWebView2 right
            // after.
            await webView.EnsureCoreWebView2Async(null);
        }

        private async void InitBrowser() {
            // For example, BrokerCode B1 and Login user1 give ?Broker=B1&Login=user1, appended to
            // the base address.
            string broker = $"?Broker={_logResp.BrokerCode}";
            string login = $"&Login={_logResp.Login}";
            try {
                await Initialize();
                var title = webView.CoreWebView2.DocumentTitle;
                // A page title starting with "HTTP 4" marks the result as failed. The flag is
                // tested only after Navigate, so the request is sent either way, and the throw
                // then skips Show.
                var allEffectResult = !title.StartsWith("HTTP 4");
                var url = TWO_FACTOR_BASE_URL;

                if (!string.IsNullOrEmpty(broker) && !string.IsNullOrEmpty(login)) {
                    url = TWO_FACTOR_BASE_URL + broker + login;
                } else {
                    Log.Error("Frm2FAActivation.InitBrowser - Broker or Login is null or empty. The URL is missing the correct parameters. The default URL will be sent. ");
                }

                webView.CoreWebView2.Navigate(url);

                if (!allEffectResult) {
                    // The catch below only logs this exception, because it is not a
                    // DllNotFoundException, so the form stays hidden.
                    throw new ApplicationException(Resources.ErrorOnTwoFactorAuth);
                }

                this.Show();
                this.BringToFront();
                Log.Info("Frm2FActivation.InitBrowser - Url reached:", url);

            } catch (Exception ex) {
                // Every exception is logged. Only a missing native library also shows the form and
                // the error box; any other exception leaves the form hidden.
                Log.Info("Frm2FActivation.InitBrowser - Exception", ex);
                // Mono has no WebView2 (its loader library is missing): the window opens and says
                // that the page can't be shown, as the chart window does.
                if (ex is DllNotFoundException) {
                    this.Show();
                    FrmMain.Instance.ShowMsgBox(Resources.ErrorOnTwoFactorAuth, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private void Frm2FAActivation_Load(object sender, EventArgs e) {
            // We are with an invisible form while it validates if user has 2FA
        }

        /// <summary>
        /// Runs on every close attempt, including the Close in OnTwoFactorAuthResponse. When
        /// two-factor is mandatory but not set on the account, the close is cancelled unless a
        /// response with HasTwoFactorAuthentication has been stored. Each cancelled attempt sends
        /// one more request with TwoFactorActivatedInInt set.
        /// </summary>
        private void Frm2FAActivation_FormClosing(object sender, FormClosingEventArgs e) {
            if (!_logResp.HasTwoFactorAuthentication && _logResp.TwoFactorMandatory) {
                if (_twoFAResp == null || !_twoFAResp.HasTwoFactorAuthentication) {
                    Log.Trace("Frm2FAActivation_FormClosing");
                    EFTwoFactorAuthRequestMsg twoFA = new EFTwoFactorAuthRequestMsg();
                    twoFA.LogonAccepted = _logResp.Accepted;
                    twoFA.Login = _logResp.Login;
                    IServer server = _context.Get<IServer>();
                    twoFA.TwoFactorActivatedInInt = true;
                    server.Send(twoFA);
                    e.Cancel = true;
                    return;
                }
            }

            // Reached only when the close is allowed: the robot client is disconnected if it is
            // active.
            if (ClientManager.RobotActive) {
                ClientManager.RobotClient.Disconnect();            
            }

            Log.Trace("Frm2FAActivation.FormClosing - Client disconnected. HasTwoFA: {0}, TwoFactorMandatory: {1}, TwoFactorResp: {2}", 
                _logResp.HasTwoFactorAuthentication, _logResp.TwoFactorMandatory, _twoFAResp);
        }

        /// <summary>
        /// Can be raised off the UI thread; in that case it re-posts itself with BeginInvoke, so
        /// the work below always runs on the UI thread.
        /// </summary>
        private void OnTwoFactorAuthResponse(EFFixClient sender, EFTwoFactorAuthResponseMsg msg) {
            Log.Trace("Frm2FAActivation.OnTwoFactorAuthResponse - Response: '{0}'", msg.Response2FA);

            if (this.InvokeRequired) {
                this.BeginInvoke(new Deleg<EFFixClient, EFTwoFactorAuthResponseMsg>(OnTwoFactorAuthResponse), sender, msg);
                return;
            }

            // Stored before the check so that FormClosing sees the latest response, including a
            // negative one.
            _twoFAResp = msg;

            if (msg.HasTwoFactorAuthentication) {
                IServer server = _context.Get<IServer>();
                EFFixReceiver receiver = server.MessageReceiver;
                // The handler is removed before Close. Because _twoFAResp now reports activation,
                // the FormClosing check lets this close go through.
                receiver.TwoFactorAutheticationResponse -= OnTwoFactorAuthResponse;

                Log.Info("Frm2FAActivation.OnTwoFactorAuthResponse - TwoFactorAuthentication: {0}", msg.HasTwoFactorAuthentication);
                this.Close();
                return;
            }

            // A negative response leaves the form open and still subscribed, and warns the user
            // that the window must not be closed.
            string msgBox = Resources.TwoFactorMandatoryDoNotCloseForm;
            FrmMain.Instance.ShowMsgBox(msgBox, MessageBoxButtons.OK, MessageBoxIcon.Error);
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm2FAActivation));
            this.windows11Theme1 = new Telerik.WinControls.Themes.Windows11Theme();
            this.windows11Theme2 = new Telerik.WinControls.Themes.Windows11Theme();
            this.webView = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // webView
            // 
            this.webView.AllowExternalDrop = true;
            this.webView.CreationProperties = null;
            this.webView.DefaultBackgroundColor = System.Drawing.Color.White;
            resources.ApplyResources(this.webView, "webView");
            this.webView.Name = "webView";
            this.webView.Source = new System.Uri("https://www.microsoft.com", System.UriKind.Absolute);
            this.webView.ZoomFactor = 1D;
            // 
            // Frm2FAActivation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.webView);
            this.Name = "Frm2FAActivation";
            this.ThemeName = "Windows11";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm2FAActivation_FormClosing);
            this.Load += new System.EventHandler(this.Frm2FAActivation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
