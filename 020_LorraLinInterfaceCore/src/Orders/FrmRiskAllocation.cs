/*
 * Shows and changes the daily cash risk limit of one client account on the XBSP exchange, through
 * one shared dialog. The form builds "Risk.Get" and "Risk.Set" structured text messages and sends
 * them through the IServer taken from Context. The "Risk.Get.Result" and "Risk.Set.Result" replies
 * arrive on the receiver's thread and are passed to the UI thread with BeginInvoke or Invoke. Each
 * request takes a new id from a static counter and records it as the form's active id, and an OK
 * Get reply carrying any other id is dropped. Reply callbacks are registered in Load and removed
 * in FormClosed.
 */
using String = System.String;
using Double = System.Double;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;

namespace LorraLin.Interface.Core.Orders
{
    public partial class FrmRiskAllocation : Form
    {
        /// <summary>
        /// Source of the IFormatProvider and IServer used by this form. Load reads it without
        /// checking for null, so it must be assigned before the form is shown.
        /// </summary>
        IRegistry _context;

        /// <summary>
        /// Reports to errorProvider. ValidateAccount uses it only to mark the account combo as
        /// valid.
        /// </summary>
        Validator _validator;

        /// <summary>
        /// Shared by every instance and incremented atomically in NewReqId, so request ids never
        /// repeat within the process. The first id handed out is 1.
        /// </summary>
        static int s_reqId;

        /// <summary>
        /// Id of the latest Get or Set sent from this form, or -1 when no OK Get reply is awaited.
        /// A Set overwrites it, so a Get reply still in flight when Change is pressed is then
        /// treated as stale.
        /// </summary>
        int _activeReqId = -1;

        /// <summary>
        /// Form returned by Instance for as long as its handle exists.
        /// </summary>
        static FrmRiskAllocation s_instance;

        /// <summary>
        /// Copied into rbtUntilChanged.Enabled on every activation. OnLogonResponse resets it to
        /// false.
        /// </summary>
        static bool s_untilCancelEnabled;

        /// <summary>
        /// Copied into rbtValidToDate.Enabled on every activation. OnLogonResponse resets it to
        /// false.
        /// </summary>
        static bool s_validToDateEnabled;

        protected FrmRiskAllocation()
        {
            InitializeComponent();

            _validator = new Validator(new ErrorProviderValidatorResult(errorProvider));
        }

        /// <summary>
        /// Reuses the stored form only while Created is true. Otherwise it builds a new form and
        /// subscribes OnLogonResponse before storing the form.
        /// </summary>
        public static FrmRiskAllocation Instance
        {
            get
            {
                FrmRiskAllocation scheduleForm = s_instance;
                if ((scheduleForm != null) && scheduleForm.Created)
                {
                    return scheduleForm;
                }

                scheduleForm = new FrmRiskAllocation();

                ClientManager.RobotClient.LogonResponse += OnLogonResponse;

                s_instance = scheduleForm;
                return scheduleForm;
            }
        }

        public IRegistry Context { get => _context; set => _context = value; }

        /// <summary>
        /// Reads BvspAccount of the client currently selected in the combo, with no BMF comparison
        /// and no prompt.
        /// </summary>
        public string Account
        {
            get
            {
                ITradingClient client = cmbAccount.Selected;
                return client.BvspAccount;
            }
        }

        public static bool UntilCancelEnabled
        {
            get { return s_untilCancelEnabled; }
            set { s_untilCancelEnabled = value; }
        }


        public static bool ValidToDateEnabled
        {
            get { return s_validToDateEnabled; }
            set { s_validToDateEnabled = value; }
        }

        /// <summary>
        /// Resolves the account sent in Get and Set requests. It returns null when no client is
        /// selected or typed. If BmfAccount is non-blank and differs from BvspAccount (for example
        /// "123" and "456"), the user must answer Yes to a modal question, or null is returned.
        /// Callers treat null as a silent abort.
        /// </summary>
        string? BvspOnlyAccount
        {
            get
            {
                ITradingClient? tradingClient = cmbAccount.SelectedOrTyped;
                if (tradingClient == null)
                {
                    return null;
                }

                string? account = tradingClient.BvspAccount;
                if (!StringUtils.IsNullOrWhiteSpace(tradingClient.BmfAccount) && tradingClient.BmfAccount != account)
                {
                    var msg = $"Different accounts '{account}' and '{tradingClient.BmfAccount}'";

                    DialogResult answer = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    
                    Log.Info(Resources.UserAnsweredX0ToQuestionX1, answer, msg);
                    
                    if (answer != DialogResult.Yes)
                    {
                        return null;
                    }
                }

                return account;
            }
        }

        /// <summary>
        /// Runs for every logon response and disables both validity options until something sets
        /// the flags again.
        /// </summary>
        static void OnLogonResponse(object sender, EFSystemLogonResponseMsg msg)
        {
            s_untilCancelEnabled = s_validToDateEnabled = false;
        }

        /// <summary>
        /// Reapplies the static flags each time the form gains focus. The handler is then called
        /// directly with null arguments to sync the date picker's Enabled state and the radio
        /// colours.
        /// </summary>
        void FrmRiskAllocation_Activated(object sender, EventArgs e)
        {
            rbtValidToDate.Enabled = s_validToDateEnabled;
            rbtUntilChanged.Enabled = s_untilCancelEnabled;
            rbtValidToDate_CheckedChanged(null, null);
        }

        /// <summary>
        /// SelectedIndexChanged is hooked before the default client is assigned, so selecting that
        /// client can already send a Risk.Get request.
        /// </summary>
        void FrmRiskAllocation_Load(object sender, EventArgs e)
        {
            cmbAccount.Exchange = LorraLin.Fix.Exchange.Brazil;
            OrderFormUtils.UpdateClientAccountStyle(cmbAccount, false);
            cmbAccount.SelectedIndexChanged += cmbAccount_SelectedIndexChanged;
            cmbAccount.ScheduleListRefresh();
            TradingClient defaultClient = Config.User.DefaultClient;

            if (defaultClient != null)
            {
                cmbAccount.SelectedClient = defaultClient;
            }

            // Installs an input mask on the amount box that formats with this provider's thousands
            // separator. btnChange parses with the same provider.
            IFormatProvider formatProvider = _context.Get<IFormatProvider>();
            ThousandsSepInputMaskHandler thousandsSepInputMaskHandler = new ThousandsSepInputMaskHandler(formatProvider);
            new InputMask(new TextBoxTextControl(txtCashAmmount), thousandsSepInputMaskHandler);

            ClientManager.RobotClient.LogonResponse_UI += OnLogonResponse_UI;
            ClientManager.RobotClient.EfFixClient.BinaryReceiver.AddStructuredTextMessageCallback("Risk.Get.Result", OnRiskGetResult_NonUI);
            ClientManager.RobotClient.EfFixClient.BinaryReceiver.AddStructuredTextMessageCallback("Risk.Set.Result", OnRiskSetResult_NonUI);

            // Passing null clears the current-limit label's text.
            SetCurCashAmmount(null);

            // Keeps the picker from offering a past expiry date.
            dtpValidity.MinDate = DateTime.Today;
        }

        /// <summary>
        /// Removes the same callbacks that Load added. The static OnLogonResponse subscription made
        /// in Instance is left in place.
        /// </summary>
        void FrmRiskAllocation_FormClosed(object sender, FormClosedEventArgs e)
        {
            ClientManager.RobotClient.EfFixClient.BinaryReceiver.RemoveStructuredTextMessageCallback("Risk.Get.Result", OnRiskGetResult_NonUI);
            ClientManager.RobotClient.EfFixClient.BinaryReceiver.RemoveStructuredTextMessageCallback("Risk.Set.Result", OnRiskSetResult_NonUI);
            ClientManager.RobotClient.LogonResponse_UI -= OnLogonResponse_UI;
        }

        /// <summary>
        /// Checks run in this order: context, non-blank account text, a parsable amount, then
        /// account resolution, which may prompt the user. Only after all of them pass is Risk.Set
        /// built and sent.
        /// </summary>
        void btnChange_Click(object sender, EventArgs e)
        {
            if (_context == null)
            {
                Log.Error("Context can't be null on FrmRiskAllocation");
                return;
            }
            
            if (!ValidateAccount())
            {
                return;
            }

            IFormatProvider formatProvider = _context.Get<IFormatProvider>();
            // Accepts surrounding spaces, a sign, a decimal point, group separators and an
            // exponent. Under a culture using ',' for thousands, "1,500.50" parses to 1500.5 and
            // "1e3" to 1000.
            if (!Double.TryParse(
                    txtCashAmmount.Text,
                    NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
                        NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                    formatProvider,
                    out double dailyLimit))
            {
                string msg = string.Format(Resources.ValueOfControlMustBeFilled, Utils.FromControlText(lblCashAmmount.Text));
                Log.Error("Risk API -" + msg);

                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string? account = BvspOnlyAccount;
            if (account == null)
            {
                return;
            }
			
            StructuredTextNessage msgText = new StructuredTextNessage();
            msgText.MsgNode.Name = "Risk.Set";
            // NewReqId also makes this id the active one.
            msgText.MsgNode.Set("ReqId", NewReqId());

            StructuredTextNessage.INode accountElement = msgText.MsgNode.AddWithNoValue("Account");
            accountElement.Set("AccountNumber", account);

            StructuredTextNessage.INode exchangeElement = msgText.MsgNode.AddWithNoValue("Exchange");
            // Fixed to XBSP, the only exchange code OnRiskGetResultOk_UI will display.
            exchangeElement.Set("ExchangeCode", "XBSP");

            // Sent as the literal text "null", not as a missing value.
            msgText.MsgNode.Set("Product", "null");

            msgText.MsgNode.Set("DailyLimit", dailyLimit);
            msgText.MsgNode.Set("ActorIP", ClientManager.RobotClient.IpAddress);
            msgText.MsgNode.Set("ActorName", ClientManager.RobotClient.Login);

            // Today's date for the today option, the picker's date for the to-date option, and the
            // "<Unlimited>" marker for until-changed. Dates are sent as yyyy-MM-dd.
            string riskExpiryDate = null;

            if (rbtValidToday.Checked)
            {
                riskExpiryDate = DateTime.Today.ToString("yyyy-MM-dd");
            }
            else if (rbtValidToDate.Checked)
            {
                riskExpiryDate = dtpValidity.Value.ToString("yyyy-MM-dd");
            }
            else
            {
                riskExpiryDate = "<Unlimited>";
            }
            msgText.MsgNode.Set("RiskExpiryDate", riskExpiryDate);

            // Shows a progress text and hides the message bar before sending.
            // OnRiskSetResult_NonUI replaces both when the reply arrives.
            SetCurCashAmmount(Resources.AllocatingLimit + "...");
            SetError_UI(null);

            IServer server = _context.Get<IServer>();
            server.Send(msgText);

            Log.Info("Risk allocation change sent: {0}", msgText);
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            SetError_UI(null);
            RequestRefresh_UI();
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void rbtValidToday_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidityControls();
        }

        void rbtUntilChanged_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidityControls();
        }

        void rbtValidToDate_CheckedChanged(object sender, EventArgs e)
        {
            dtpValidity.Enabled = rbtValidToDate.Checked;
            UpdateValidityControls();
        }

        void tlpTextBoxes_Resize(object sender, EventArgs e)
        {
            // Makes the top row as tall as the larger of the picture and the text box table, plus
            // 6 pixels.
            tlpTop.Height = Math.Max(pic.Height, tlpTextBoxes.Height) + 6;
        }

        void cmbAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetError_UI(null);
            RequestRefresh_UI();
        }

        /// <summary>
        /// A non-empty Error field takes precedence over Status. When Status is empty, nothing on
        /// screen changes. A Status other than OK, BadRequest, AccountNotFound or NoRiskAllocation
        /// is shown in the success style as "Status: X". Any exception is logged and shown as a
        /// retrieval error.
        /// </summary>
        void OnRiskGetResult_UI(object? sender, StructuredTextNessage msg)
        {
            try
            {
                string error = msg.MsgNode.GetString("Error");
                if (!String.IsNullOrEmpty(error))
                {
                    SetRiskGetError_UI(error);
                    return;
                }

                string status = msg.MsgNode.GetString("Status");
                if (!String.IsNullOrEmpty(status))
                {
                    switch (status)
                    {
                        case "OK":
                            OnRiskGetResultOk_UI(sender, msg);
                            break;

                        case "BadRequest":
                            string message = msg.MsgNode.GetString("Message");
                            if (String.IsNullOrEmpty(message))
                            {
                                // A BadRequest without a Message falls back to a generic server
                                // error text.
                                SetError_UI(Resources.ServerError + ' ' + Resources.RetrievingLimit.ToLower());
                            }
                            else
                            {
                                SetRiskGetError_UI(message);
                            }
                            break;

                        case "AccountNotFound":
                        case "NoRiskAllocation":
                            SetCurCashAmmount(String.Format(Resources.NoLimitAllocatedForX, cmbAccount.Text));
                            break;

                        default:
                            message = msg.MsgNode.GetString("Message");
                            if (String.IsNullOrEmpty(message))
                            {
                                message = status;
                            }

                            SetSuccess_UI(Resources.Status + ": " + status);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                string exStr = Print.PrintException(ex);
                Log.Error("Risk API - Error: " + exStr);
                SetRiskGetError_UI(exStr);
            }
        }

        /// <summary>
        /// Only the reply to the active request is shown, and the active id is then reset to -1.
        /// Results are scanned in order, and the first XBSP result sets the label and ends the
        /// method. Results on other exchanges are collected and reported only when no XBSP result
        /// exists.
        /// </summary>
        void OnRiskGetResultOk_UI(object sender, StructuredTextNessage msg)
        {
            int reqId = msg.MsgNode.GetInt("ReqId");
            if (reqId != _activeReqId)
            {
                Log.Warning("Risk API - Past ReqId {0} received, while expecting {1}.", reqId, _activeReqId);
                return;
            }
            
            _activeReqId = -1;

            StructuredTextNessage.INode? results = msg.MsgNode.GetNode("Results");
            if (results == null)
            {
                SetRiskGetError_UI("Result node not received or empty: " + msg);
                return;
            }

            // An empty Results node means no limit is registered, which is not treated as an
            // error.
            if (results.Nodes.Count == 0)
            {
                SetCurCashAmmount(Resources.LimitNotRegistered);
                return;
            }

            var unsupportedExchangeCodes = new HashSet<string>();
            foreach (StructuredTextNessage.INode node in results.Nodes)
            {
                if (node.Name != "Result")
                {
                    // A wrongly named child is only logged and is still processed.
                    Log.Error("Risk API - Invalid Result/Result name: " + node.Name);
                }

                StructuredTextNessage.INode? resultElementExchange = node.GetNode("Exchange");
                if (resultElementExchange == null)
                {
                    Log.Error("Risk API - Echange node not found on Result: " + node);
                    continue;
                }
                string exchangeCode = resultElementExchange.GetString("ExchangeCode");
                if (exchangeCode != "XBSP")
                {
                    unsupportedExchangeCodes.Add(Utils.ToControlText(exchangeCode));
                    continue;
                }

                double dailyLimit;
                // Double.MinValue stands for unlimited, both for the "<Unlimited>" marker and for
                // a value GetDouble cannot read.
                if (node.GetString("DailyLimit") == "<Unlimited>")
                {
                    dailyLimit = Double.MinValue;
                }
                else
                {
                    dailyLimit = node.GetDouble("DailyLimit", Double.MinValue);
                }

                if (dailyLimit != Double.MinValue)
                {
                    IFormatProvider formatProvider = _context.Get<IFormatProvider>();
                    // For example, 250000 under a culture using ',' and '.' shows "Current:
                    // 250,000.00 (XBSP)".
                    SetCurCashAmmount(Resources.Current + ": " + dailyLimit.ToString("N2", formatProvider) + " (" + exchangeCode + ")");
                    return;
                }

                SetCurCashAmmount(Resources.UnlimitedRisk + ": " + exchangeCode);
                return;
            }

            if (unsupportedExchangeCodes.Count > 0)
            {
                SetError_UI(Resources.OnlyRegisteredIn + ": " + Print.PrintEnumerable(unsupportedExchangeCodes, ", "));
            }
        }

        void OnRiskGetResult_NonUI(object sender, StructuredTextNessage msg)
        {
            // BeginInvoke posts the reply to the UI thread without blocking the receiver thread.
            this.BeginInvoke(new Action<object, StructuredTextNessage>(OnRiskGetResult_UI), sender, msg);
        }
        
        /// <summary>
        /// Runs on the receiver thread and does not compare ReqId. Error is read first, and Status
        /// is used only when Error is null. An OK result shows success and then queues a Get, so
        /// the label shows the new limit.
        /// </summary>
        void OnRiskSetResult_NonUI(object sender, StructuredTextNessage msg)
        {
            string error = msg.MsgNode.GetString("Error") ?? msg.MsgNode.GetString("Status");

            if (error == "OK")
            {
                SetSuccess_NonUI(Resources.LimitAllocatedSucessfully);
                this.BeginInvoke(new Action(RequestRefresh_UI));
            }
            else
            {
                // BadRequest maps to the server error text and null maps to "<null>". With a
                // Message, the text becomes "message (code)".
                string errorCode = error == "BadRequest" ? Resources.ServerError : (error?.ToString() ?? "<null>");

                string message = msg.MsgNode.GetString("Message");
                if (!String.IsNullOrEmpty(message))
                {
                    // Invoke blocks the receiver thread until the UI thread has shown the error.
                    this.Invoke(new Action<string>(SetRiskSetError_UI), message + " (" + errorCode + ")");
                }
                else
                {
                    this.Invoke(new Action<string>(SetRiskSetError_UI), errorCode);
                }
            }
        }

        /// <summary>
        /// An empty message hides the bar, but it is still logged.
        /// </summary>
        void SetSuccess_UI(string msg)
        {
            lblMessage.Text = msg;
            picMessage.Image = Resources.button_ok;
            bool visible = !String.IsNullOrEmpty(msg);
            flpMessage.Visible = visible;

            Log.Info("Risk API - Status: " + msg);
        }

        void SetSuccess_NonUI(string msg)
        {
            this.Invoke(new Action<string>(SetSuccess_UI), msg);
        }

        /// <summary>
        /// Called with null to clear the bar before a request is sent. Only a visible error is
        /// logged.
        /// </summary>
        void SetError_UI(string msg)
        {
            lblMessage.Text = msg;
            picMessage.Image = Resources.button_cancel;
            bool visible = !String.IsNullOrEmpty(msg);
            flpMessage.Visible = visible;

            if (visible)
            {
                Log.Error("Risk API - Error: " + msg);
            }
        }

        void SetError_NonUI(string msg)
        {
            this.Invoke(new Action<string>(SetError_UI), msg);
        }

        /// <summary>
        /// Shows the error in the message bar and clears the current-limit text, so a stale value
        /// is not left on screen.
        /// </summary>
        void SetRiskGetError_UI(string msg)
        {
            SetError_UI(Resources.Error + ' ' + Resources.RetrievingLimit.ToLower() + ": " + msg);

            SetCurCashAmmount(null);
        }

        void SetRiskSetError_UI(string msg)
        {
            SetError_UI(Resources.Error + ' ' + Resources.AllocatingLimit.ToLower() + ": " + msg);

            SetCurCashAmmount(null);
        }

        /// <summary>
        /// Null clears the text but leaves visibility and colour as they are. Any other text also
        /// resets the colour to DimGray and shows the label.
        /// </summary>
        void SetCurCashAmmount(string msg)
        {
            if (msg == null)
            {
                lblCurCashAmmount.Text = null;
                return;
            }

            lblCurCashAmmount.Text = msg;
            lblCurCashAmmount.ForeColor = Color.DimGray;
            lblCurCashAmmount.Visible = true;
        }

        /// <summary>
        /// Shared by the Refresh button, account changes and successful Set replies. It uses the
        /// same account checks as btnChange, so a BVSP/BMF mismatch prompts the user here as well.
        /// </summary>
        void RequestRefresh_UI()
        {
            if (!ValidateAccount())
            {
                return;
            }

            string account = BvspOnlyAccount;
            if (account == null)
            {
                return;
            }

            StructuredTextNessage msgText = new StructuredTextNessage();
            msgText.MsgNode.Name = "Risk.Get";
            msgText.MsgNode.Set("ReqId", NewReqId());

            StructuredTextNessage.INode findByElement = msgText.MsgNode.AddWithNoValue("FindBy");
            findByElement.Set("AccountNumber", account);
            
            SetCurCashAmmount(Resources.RetrievingLimit + "...");

            IServer server = _context.Get<IServer>();
            server.Send(msgText);

            Log.Info("Risk allocation retrieve request sent: {0}", msgText);
        }

        /// <summary>
        /// Interlocked keeps the shared counter consistent if several forms request ids at once.
        /// The id returned also becomes this form's active id.
        /// </summary>
        int NewReqId()
        {
            int reqId = Interlocked.Increment(ref s_reqId);
            _activeReqId = reqId;

            return reqId;
        }

        /// <summary>
        /// Only checks that the combo text is not blank. On failure it logs, shows a warning box
        /// and returns false, leaving errorProvider as it was.
        /// </summary>
        bool ValidateAccount()
        {
            if (!StringUtils.IsNullOrWhiteSpace(cmbAccount.Text))
            {
                _validator.ValidateSuccess(cmbAccount);
                return true;
            }

            var msg = string.Format(Resources.ValueOfControlMustBeFilled, Utils.FromControlText(lblAccount.Text));
            Log.Error(Resources.AlertShownToUser + msg);
            MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Reloads the account list after each logon, because the available clients can differ.
        /// </summary>
        void OnLogonResponse_UI(EFFixClient sender, EFSystemLogonResponseMsg msg)
        {
            cmbAccount.ScheduleListRefresh();
        }

        /// <summary>
        /// The checked option is drawn in black and the others in dim gray.
        /// </summary>
        void UpdateValidityControls()
        {
            rbtValidToday.ForeColor = (rbtValidToday.Checked ? Color.Black : Color.DimGray);
            rbtUntilChanged.ForeColor = (rbtUntilChanged.Checked ? Color.Black : Color.DimGray);
            rbtValidToDate.ForeColor = (rbtValidToDate.Checked ? Color.Black : Color.DimGray);
        }
    }
}
