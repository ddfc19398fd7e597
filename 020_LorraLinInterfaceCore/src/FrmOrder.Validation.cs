/*
 * Holds the FrmOrder ticket logic that runs around execution: copying the robot choice onto a
 * virtual order, checking the ticket before it executes, sending a FIX order through the broker,
 * setting the execute button's image, text and enabled state, closing the ticket with its linked
 * forms, and reacting to strategy changes. CanExecuteOrError is the validation entry point: it
 * returns null when the order may go out, or an error text, and clears a by-ref flag when the user
 * may not bypass the errors. Closing runs through FrmOrder_FormClosing, which can veto, then
 * CloseForm, whose _isClosing guard makes it run once, then FrmOrder_FormClosed for cleanup.
 * Strategy handling shares _lastStrategy and the _selfUpdate lock, so a rejected change can be
 * rolled back without asking again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Orders;
using System.Drawing.Drawing2D;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using Telerik.WinControls.UI;
using LorraLin.App;
using LorraLin.Common;
using LorraLin.Logging;
using Timer = System.Windows.Forms.Timer;
using System.Threading;
using LorraLin.Broker;
using Newtonsoft.Json;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        #region RobotID
        /// <summary>
        /// Writes RobotID and EnteringFirmName onto vo from the robot label. This happens only when
        /// the label has text and either it is visible with its menu enabled, a robot must be
        /// forced, or several orders are edited at once. With no robots in DataManager, vo is left
        /// untouched.
        /// </summary>
        private void SendVoRobotId(VirtualOrder vo)
        {
            var lblRobotID = this.lblRobotId.Text;
            // The placeholder text meaning no robot was picked; a label equal to it makes the code
            // fall back to the first robot.
            var robotNotDefined = Resources.Robot;
            var robots = DataManager.Robots;
            if (robots.Count == 0)
                return;

            // The fallback robot is always the first entry of DataManager.Robots, which is why the
            // empty case returns above.
            var robot = robots[0].FullName;
            var isRobotIdVisible = lblRobotId.Visible && ctxRobotId.Enabled;
            if (!string.IsNullOrEmpty(lblRobotID) && (isRobotIdVisible || _forceToAssignRobotID || IsMultiEdit))
            {
                if (lblRobotID != robotNotDefined)
                {
                    // A picked robot is resolved from the label text, and the entering firm comes
                    // from that same text.
                    var robotId = FindRobotId(lblRobotID);
                    vo.EnteringFirmName = CheckEnteringFirmName(lblRobotID);
                    vo.RobotID = robotId;
                }
                else
                {
                    // In the fallback the entering firm is derived from the resolved RobotID
                    // rather than from the label, which only shows the placeholder.
                    vo.RobotID = GetRobotIdFromRobotFullName(robot);
                    vo.EnteringFirmName = CheckEnteringFirmName(vo.RobotID);
                }

                // Only a manual pick on a ticket that is not replacing, with the label visible, is
                // saved to the user config. The local is overwritten with the id, so the config
                // stores the id and not the full name.
                if (lblRobotID != robotNotDefined && !IsReplacing && lblRobotId.Visible)
                { // Manual Robot selected
                    lblRobotID = vo.RobotID;
                    Config.User.EnteringFirmName = vo.EnteringFirmName;                    
                    // Default and remember-last exclude each other. If both items are checked,
                    // this branch unchecks remember-last, so the next test fails and the default
                    // wins.
                    if (tsiRobotIdDefault.Checked)
                    {
                        Config.User.DefaultRobotId = lblRobotID;
                        Config.User.RememberLastRobotId = "";
                        tsiRememberLastRobotId.Checked = false;
                    }
                    if (tsiRememberLastRobotId.Checked)
                    {
                        Config.User.RememberLastRobotId = lblRobotID;
                        Config.User.DefaultRobotId = "";
                        tsiRobotIdDefault.Checked = false;
                    }
                    LorraLin.Logging.Log.Info("BuildVirtualOrder - DefaultRobotID set to: '{0}', EnteringFirmName: '{1}'", lblRobotID, _robotEnteringFirm);
                }
            }
            LorraLin.Logging.Log.Info("BuildVirtualOrder - RobotID sent to IS: {0}", vo.RobotID);

            // The auto-assign choice is saved only for new orders with a visible label; the trace
            // logs the old value before it is overwritten.
            if (!IsReplacing && lblRobotId.Visible)
            {
                Log.Trace("BuildVirtualOrder - AutoAssignRobot: {0}", Config.User.AutoAssignRobot);
                Config.User.AutoAssignRobot = tsiAutoAssignRobot.Checked;
            }
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// Removes the replaced order id before closing, so the removal still happens when the
        /// top-level form goes away.
        /// </summary>
        void OnCloseExecutedRequested(bool shouldClose, bool removeReplacedVoId)
		{ // Called when Execute() executes successfully
            if (removeReplacedVoId)
                this.RemoveReplacedVoIdCallback();

            if (shouldClose)
                this.GetTopLevelForm().Close();
        }
        #endregion

        #region Validations

        /// <summary>
        /// Wraps the errors in a header and a continue question, then shows a Yes/No box over the
        /// top-level form and logs both the question and the answer. Yes returns true. No sets
        /// _errorDuplicate and returns false.
        /// </summary>
        private bool AskUserToBypassErrors(string error)
        {
            error = Resources.ErrorValidatingTicket + ":" + Environment.NewLine
                + Environment.NewLine + error + Environment.NewLine
                + Environment.NewLine + Resources.ContinueAnyway;

            Log.Trace(Resources.AlertShownToUser + ": " + error);
            var top = this.GetTopLevelForm();
            var result = MessageBox.Show(top, error, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
            Log.Info(Resources.UserAnsweredX0ToQuestionX1, result, error);

            if (result == DialogResult.No)
            {
                _errorDuplicate = true;
            }

            return result == DialogResult.Yes;
        }
        #endregion

        #region Create / Update Order
        /// <summary>
        /// Returns null on success or the exception message on failure. Every exception is logged
        /// and turned into the return value, so callers must test the string and not catch.
        /// </summary>
        string ExecuteFixOrder(VirtualOrderStatus status)
        {
            try
            {
                IFixOrderForm fixOrderForm = _activeOrderForm as IFixOrderForm;
                var order = (LorraLin.InterfaceServer.Core.IOrder)fixOrderForm.BuildFixOrder();

                {
                    // An order built as an IFixOrder has its MsgType set to NewOrderCross before
                    // it is sent.
                    var crossOrder = order as IFixOrder;
                    if (crossOrder != null)
                        crossOrder.MsgType = MsgType.NewOrderCross;
                }

                // The report type must be set before SendNewOrder, since the broker gets the same
                // object.
                order.ReportType = LorraLin.InterfaceServer.Core.ReportType.Confirmation;

                IBroker broker = _context.Get<IBroker>();
                broker.SendNewOrder((LorraLin.Broker.IOrder)order);

                {
                    // The event is copied to a local so a handler unsubscribing between the null
                    // test and the call cannot cause a null call. Handlers get (false, true):
                    // remove the replaced id but do not close. CloseForm runs only when someone
                    // subscribed.
                    var tmp = this.CloseExecuteRequested;
                    if (tmp != null)
                    {
                        tmp(false, true);
                        this.CloseForm();
                    }
                }

                return null; // Result:Success
            }catch(Exception ex)
            {
                Log.Error(ex.ToString());
                return ex.Message;
            }
        }
        #endregion

        /// <summary>
        /// The first three checks always all run, so the user sees every symbol, field and control
        /// error at once, joined by ";  ". For example, symbol error "S", no field error and
        /// control error "K" give "S;  K". The later checks run only when those three pass, and
        /// each stops at its first failure. Any check may clear errorsAllowBypass.
        /// </summary>
        public string CanExecuteOrError(ref bool errorsAllowBypass)
        {
            var syncError  = ValidateMissingSymbols(ref errorsAllowBypass);
            var fieldError = ValidateFields(ref errorsAllowBypass);

            // Controls are validated individually: tlp.ValidateChildren() doesn't work well
            // with ErrorProvider and telerik's combobox.
            var controlsError = this._activeOrderForm.OrderUtils.ValidateAllControls(this, ref errorsAllowBypass);

            if(!string.IsNullOrEmpty(syncError) ||
               !string.IsNullOrEmpty(fieldError) ||
               !string.IsNullOrEmpty(controlsError))
            {
                var sb = new SeparatorStringBuilder(";  ");

                if (!string.IsNullOrEmpty(syncError))
                    sb.Append(syncError);

                if (!string.IsNullOrEmpty(fieldError))
                    sb.Append(fieldError);

                // Field validation also gathers control errors, so the control text is trimmed of
                // errors already in the field text, but only when both are present.
                if (!string.IsNullOrEmpty(controlsError) && !string.IsNullOrEmpty(fieldError))
                    controlsError = EraseDuplicateErrors(fieldError, controlsError);

                // If the control errors match the field errors exactly, they are skipped so the
                // same text is not shown twice.
                if (!string.IsNullOrEmpty(controlsError) && fieldError != controlsError)
                    sb.Append(controlsError);

                return sb.ToString();
            }

            // Reached only when the symbol, field and control checks found nothing.
            this.ValidateOptionExpiringToday();

            {
                // The remaining checks return at the first failure, so a temporary-id error hides
                // any linked-form or warning error.
                string error = ValidateTemporaryVoId();
                if (!string.IsNullOrEmpty(error))
                    return error;
            }

            {
                string error = ValidateLinkedForms();
                if (error != null)
                    return error;
            }

            // Any active warning blocks execution. The message lists each warning as "[warning]",
            // one per line, after a fixed prefix.
            if(this.ucWarning.HasActiveWarnings())
                return "Alertas ativos: " + this.ucWarning.ActiveWarnings.PrintEnumerableFormat("[{0}]", Environment.NewLine);

            return null;
        }
        
        /// <summary>
        /// Returns null when all fields pass, or the errors joined by ";  ". A buy/sell error
        /// returns alone and also clears errorsAllowBypass.
        /// </summary>
        public string ValidateFields(ref bool errorsAllowBypass)
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ValidateFields()"))
            {
                // Blinking is off while every child is validated at once, then set back to blink
                // only when an error changes.
                errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                this.ValidateChildren();
                errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;

                // Called directly with null arguments; the handler uses neither, so it works
                // outside the Validating event.
                this.cmbTraderId_Validating(null, null);

                // The length error is recorded on the control through _validator rather than
                // returned from here.
                if (this.txtUserText.Text.Length > 200)
                {
                    _validator.ValidateError(txtUserText, "Campo deve ter 200 caracteres ou menos.");
                }

                {
                    // A buy/sell error ends validation at once and can never be bypassed; the
                    // checks below do not run.
                    var error = this.ValidateBuySell();
                    if (!string.IsNullOrEmpty(error))
                    {
                        errorsAllowBypass = false;
                        return error;
                    }
                }

                this.ValidateUserMemo();
                this.ValidateIssuer();

                var sb = new SeparatorStringBuilder(";  ");

                if (_activeOrderForm != null)
                {
                    var err = _activeOrderForm.ValidateFields();
                    if (!string.IsNullOrEmpty(err))
                        sb.Append(err);
                }

                if (_activeOrderForm != null)
                {
                    // Only the bypass flag is kept here; the text is dropped. The local starts
                    // true, so this call can clear errorsAllowBypass but never set it.
                    bool activeFormAllowsBypass = true;
                    var utils = _activeOrderForm.OrderUtils;
                    utils.ValidateAllControls((Form)_activeOrderForm, ref activeFormAllowsBypass);
                    if (!activeFormAllowsBypass)
                        errorsAllowBypass = false;
                }

                // Collects the error text each validated control now shows, after all the checks
                // above have run.
                foreach (Control c in _validatedControls)
                {
                    string err = errorProvider.GetError(c);

                    if (!string.IsNullOrEmpty(err))
                        sb.Append(err);
                }

                // Any error returns the combined text before the robot label is marked valid.
                if (sb.Length > 0)
                    return sb.ToString();

                var ps = _context.Get<PermissionSet>();

                // On full success the robot label is cleared of any error mark.
                this._validator.ValidateSuccess(lblRobotId);
                return null;
            }
        }

        #region Notifications - parcial logic
        /// <summary>
        /// Forwards to the active order form's OrderUtils; _activeOrderForm must be set, since it
        /// is not checked for null.
        /// </summary>
        public void StopCmbSymbolTimerOnMeRowChanged(CmbSymbol2 cmbSymbol)
        {
            var utils = _activeOrderForm.OrderUtils;
            utils.StopCmbSymbolTimerOnMeRowChanged(cmbSymbol);
        }

        /// <summary>
        /// Same forwarding as above, and it needs an active order form in the same way.
        /// </summary>
        public void ReassignSymbolCallback(CmbSymbol2 cmbSymbol)
        {
            var utils = this._activeOrderForm.OrderUtils;
            utils.ReassignSymbolCallback(cmbSymbol);
        }
        #endregion

        /// <summary>
        /// Linked forms added here are asked CanClose when the ticket closes, and each is closed
        /// along with it.
        /// </summary>
        public void AddLinkedForm(ILinkedForm frm)
        {
            _linkedForms.Add(frm);
        }

        /// <summary>
        /// Refreshes the extra info from the order loaded in this ticket.
        /// </summary>
        public void UpdateExtraInfo()
        {
            this.UpdateExtraInfo(_virtualOrder);
        }

        #region Update Size
        /// <summary>
        /// Only grows the ticket, never shrinks it. Each side becomes the larger of the ticket and
        /// the active order form. For example, a 400x300 ticket with a 450x280 active form becomes
        /// 450x300. The multi panel, when present, grows to the same size; with no active form its
        /// target is the ticket's own size.
        /// </summary>
        internal void CheckSize()
        {
            var realWidth = this.Width;
            var realHeight = this.Height;

            if (ActiveOrderForm != null)
            {
                var ctrl = (ActiveOrderForm as Control);
                if(ctrl != null)
                {
                    if (realWidth < ctrl.Width)
                        realWidth = ctrl.Width;

                    if (realHeight < ctrl.Height)
                        realHeight = ctrl.Height;
                }

                if (this.Width < realWidth || this.Height < realHeight)
                    this.Size = new Size(realWidth, realHeight);
            }

            if (_frmMultiPanel != null)
            {
                if (_frmMultiPanel.Width < realWidth || _frmMultiPanel.Height < realHeight)
                {
                    _frmMultiPanel.Size = new Size(realWidth, realHeight);
                    _frmMultiPanel.Size = new Size(realWidth, realHeight);
                }
            }
        }
        #endregion

        /// <summary>
        /// Passes null when the active order form is not a Form.
        /// </summary>
        internal void FocusControlsOnClick()
        {
            var form = ActiveOrderForm as Form;
            FocusControlsOnClick(form);
        }

        /// <summary>
        /// Disposing the result releases the lock. When asked to, and when the active order form
        /// gives its own lock, both are wrapped in one DisposableSet so a single Dispose releases
        /// both; otherwise only this form's lock is returned.
        /// </summary>
        public IDisposable CreateSelfUpdateLock(bool lockActiveOrderFrm)
        {
            IDisposable selfLock = _selfUpdate.CreateLock();
            if (!lockActiveOrderFrm)
                return selfLock;

            var _activeOrderFrmLock = this.ActiveOrderForm;
            if (_activeOrderFrmLock == null)
                return selfLock;

            var orderFrmLock = _activeOrderFrmLock.CreateSelfUpdateLock();
            if (orderFrmLock == null)
                return selfLock;

            return new DisposableSet(selfLock, orderFrmLock);
        }

        #region Execute button
        public void UpdateExecuteButton()
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.UpdateExecuteButton()"))
            {
                // The send status is used unless it is New and an order is loaded; then the loaded
                // order's status decides.
                VirtualOrderStatus status = _sendVoStatus;
                UiStrategy strat = Strategy;

                bool canApprove = Utils.ReqApproval(_virtualOrder);
                if (status == VirtualOrderStatus.New && _virtualOrder != null)
                    status = VoStatus;

                // The approve image is shown only when the order needs approval and the user may
                // approve. Otherwise, with suspended execution supported, QueuedApproval shows
                // pause, resumable orders show play, and the rest show pause.
                if (!canApprove || !this.HasApprovePermission)
                {
                    if (SupportsSuspendedExecution)
                    {
                        if (status == VirtualOrderStatus.QueuedApproval)
                            btnExecute.Image = Resources.pause_button;
                        else if(SupportsResumedExecution)
                            btnExecute.Image = Resources.play_button;
                        else
                            btnExecute.Image = Resources.pause_button;
                    }
                    else
                        btnExecute.Image = Resources.play_button;
                }
                else
                {
                    btnExecute.Image = tsiApprove.Image;
                }

                if (_virtualOrder != null)
                {
                    // History orders show the year-day-month date of the order, plus " < " and the
                    // server date when the server date is not today. They stay disabled unless the
                    // simulated-date option is on, and return early so the text below is not
                    // applied.
                    if (HistoryManager.IsHistoryVo(_virtualOrder))
                    {
                        var dt = HistoryManager.GetDate(_virtualOrder);
                        var text = dt.ToString("yyyy-dd-MM");

                        if (HistoryManager.ServerDate != DateTime.Today)
                            text += " < " + HistoryManager.ServerDate.ToString("yyyy-dd-MM");

                        btnExecute.Text = string.Format("{0} ({1})", Resources.HistoryAbrev4, text);
                        if (!Config.Application.SimulatedDate)
                            btnExecute.Enabled = false;
                        return;
                    }

                    // Qualquer order with status Replaced or DuplicatedRobotCheck
                    if (status == VirtualOrderStatus.Replaced ||
                        status == VirtualOrderStatus.DuplReject)
                    {
                        // if no BI-LEG operation, the user must be able to see the 
                        // reason for the !Enabled button.
                        if (!this.ContainsLinkedFormOfType<FrmBiLegAssignment>())
                        {
                            // Replaced or DuplReject orders without a bi-leg assignment form are
                            // disabled with a non-ignorable warning naming the status. With that
                            // form linked, they fall through to _executeEnabled.
                            btnExecute.Enabled = false;
                            btnExecute.Text = Resources.Replace;
                            this.UcWarning.AddWarning(
				                /* _warningCode     */ CANT_REPLACE_ON_STATUS_ORDER,
				                /* _warningOptions  */ UcWarning.WarningOptions.NoIgnore,
				                /* _warningMessage  */ Resources.CantReplaceOnStatusOrder,
				                /* _warningArgs     */ Utils.GetVoStatusName(_virtualOrder.Status)
			                );
                            return;
                        }
                    }

                    // Otherwise the enabled state comes from _executeEnabled. With no order
                    // loaded, Enabled is not changed here.
                    btnExecute.Enabled = _executeEnabled;
                }

                // Creating shows Execute, or the buy/sell variant for directional strategies when
                // a side is chosen. Updating shows Replace only when enabled. In approve mode the
                // text is always Approve.
                if (!canApprove || !this.HasApprovePermission)
                {
                    switch (_editType)
                    {
                        case EditTypes.Creating:
                            btnExecute.Text = Resources.Execute;
                            if (!Utils.IsNotDirectional(Strategy))
                            {
                                if (rbtBuy.Checked)
                                    btnExecute.Text = Resources.ExecuteBuyAbrev8;
                                else if (rbtSell.Checked)
                                    btnExecute.Text = Resources.ExecuteSellAbrev8;
                            }
                            break;
                        case EditTypes.Updating:
                            if (btnExecute.Enabled)
                                btnExecute.Text = Resources.Replace;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    btnExecute.Text = Resources.Approve;
                }
            }
        }
        #endregion

        #region Form Closing

        /// <summary>
        /// Runs once: _isClosing is set before any work and stays set even if closing fails, so
        /// later calls return at once. The ticket is hidden first, then the active order form and
        /// each linked form are closed. Errors are logged and not rethrown. The ticket itself is
        /// not closed here.
        /// </summary>
        private void CloseForm()
        {
            if (this._isClosing)
                return;

            var title = this.Text;
            Log.Trace("FrmOrder.CloseForm() - '{0}'", title);

            this._isClosing = true;
            this.Hide();

            try
            {
                {
                    var frm = this.ActiveOrderForm as Form;
                    if (frm != null)
                    {
                        frm.Close();
                        Log.Trace("FrmOrder.ActiveOrderForm.Close() executed. Will now close {0} linkedForms - '{1}'", _linkedForms.Count, title);
                    }
                }

                foreach (var frm in _linkedForms)
                {
                    frm.Close(this);
                }

                Log.Trace("FrmOrder.Close() executed - '{0}'", this.Text);
            }
            catch(Exception ex)
            {
                Log.Exception("FrmOrder.Close() - Unexpected error closing Order Form - '{0}'", ex, title);
            }
        }
        #endregion

        #region IClosableForm

        /// <summary>
        /// Cleans up after the ticket has closed: notifies svr, removes the window, tells the
        /// active order form the ticket closed and closes it, then unregisters events and disposes.
        /// Any exception is logged so the rest of shutdown is not interrupted.
        /// </summary>
        private void FrmOrder_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                svr.Closed();
                WindowManager.RemoveWindow(this);

                if (_activeOrderForm != null)
                {
                    var frm = _activeOrderForm as IOrderForm;
                    frm.TicketClosed();

                    var form = (Form)_activeOrderForm;
                    form.Close();
                }

                // Unhooks the config event, which would otherwise keep a reference to this closed
                // form and keep calling it.
                Config.User.TicketColorChanged -= this.UpdateBorderAndBackground;

                _controlEventLogger.UnregisterToChildEvents(this);
                {
                    var ctrl = this.ActiveOrderForm as Control;
                    if (ctrl != null)
                        _controlEventLogger.UnregisterToChildEvents(ctrl);
                }

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// A linked bi-leg assignment form on an unexecuted replace asks the user first, and No
        /// cancels. Any linked form whose CanClose fails also cancels. Both checks run before
        /// CloseForm, so a cancel leaves every form open. An exception is logged and does not
        /// cancel.
        /// </summary>
        private void FrmOrder_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                var biLegAssembly = _linkedForms.FindFirst<FrmBiLegAssignment, ILinkedForm>(null);

                // bilegassembly does cleanup on its Dispose method while being closed.
                if (biLegAssembly != null && IsReplacing && !this.WasExecuted && !IsClosing)
                {
                    var response = FrmMain.Instance.ShowMsgBoxOnWin_UI(this.GetTopLevelForm(), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    Resources.ClickOnChangeToAssignBIOrder, this.Text);

                    if (response == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                foreach (var f in _linkedForms)
                {
                    if (!f.CanClose(this))
                    {
                        Log.Trace("FrmOrder[{0}].FrmOrder_FormClosing() - Cancelled, frm[{1} : {2}].CanClose() returned false.",
                            _debugName, f, f.GetType().Name);

                        e.Cancel = true;
                        return;
                    }
                }

                Log.Trace("FrmOrder[{0}].FrmOrder_FormClosing() - Closing {1} linked forms.", _debugName, _linkedForms.Count);

                CloseForm();
                RemoveReplacedVoIdCallback();

                e.Cancel = false;

            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion

        #region FrmOrder Controls event handlers
        /// <summary>
        /// Sets the Cancel result before closing the top-level form.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.SetDialogResult(DialogResult.Cancel);
            this.GetTopLevelForm().Close();
        }

        /// <summary>
        /// The trader is required only while the combo is enabled and no on-behalf-of trader is
        /// set; otherwise any old error is cleared.
        /// </summary>
        private void cmbTraderId_Validating(object sender, CancelEventArgs e)
        {
            if (cmbTraderId.Enabled && string.IsNullOrEmpty(OnBehalfOfTraderId))
                _validator.ValidateError(cmbTraderId, Resources.FieldXMustBeFilled, Resources.Trader);
            else
                _validator.ValidateSuccess(cmbTraderId);
        }

        /// <summary>
        /// A hidden or disabled picker always passes. Otherwise the expiry must be later than the
        /// server time and, after that, later than the local clock. For example, server 10:00,
        /// local 10:05 and value 10:03 pass the first check and fail the second, and the error gets
        /// the local-clock note so the user can tell which clock rejected it.
        /// </summary>
        private void dtpPushExpireDateTime_Validating(object sender, CancelEventArgs e)
        {
            if (!dtpPushExpireDateTime.Visible || !dtpPushExpireDateTime.Enabled)
            {
                _validator.ValidateSuccess(dtpPushExpireDateTime);
                return;
            }

            var time = this._context.Get<ITimeSource>();

            {
                var serverTime = time.GetCurrentDateTime();
                if (!_validator.ValidateDateTime(dtpPushExpireDateTime, dtpPushExpireDateTime.Value, Validator.Compare.IsGreater, serverTime, lblPushExpireDateTime.Text))
                    return;
            }

            {
                var localTime = DateTime.Now;
                if (!_validator.ValidateDateTime(dtpPushExpireDateTime, dtpPushExpireDateTime.Value, Validator.Compare.IsGreater, localTime, lblPushExpireDateTime.Text))
                {
                    _validator.ValidateError(dtpPushExpireDateTime, _validator.GetError(dtpPushExpireDateTime) + " (" + Resources.LocalSystemClock + ")");
                    return;
                }
            }
        }
        #endregion

        #region Context menu strip
        /// <summary>
        /// Forwards to ForceUpdateSize.
        /// </summary>
        private void tsiUpdateFormSize_Click(object sender, EventArgs e)
        {
            this.ForceUpdateSize();
        }

        /// <summary>
        /// Also sets ShowBordersAndPanels on the active order form, so one must be loaded.
        /// </summary>
        private void tsiShowBorderAndPanels_CheckedChanged(object sender, EventArgs e)
        {
            if (tsiShowBorderAndPanels.Checked)
                tlp.BackColor = Color.LightSteelBlue;
            else
                tlp.BackColor = Color.Transparent;

            ActiveOrderForm.ShowBordersAndPanels = tsiShowBorderAndPanels.Checked;
        }
        #endregion

        #region Updates on strategy changed
        /// <summary>
        /// Returns false at once when strat equals _lastStrategy, so nothing reloads. Otherwise the
        /// form and UI are rebuilt for strat, and only while _selfUpdate is not locked is
        /// CheckStrategyChange asked, its result being returned. Any exception shows an error,
        /// closes the ticket and returns false.
        /// </summary>
        private bool StrategyChanged(UiStrategy strat)
        {
            if (_lastStrategy == strat)
                return false;

            try
            {
                using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.StrategyChanged()"))
                {
                    // Cleared so the name of the previous strategy is not reused for the title and
                    // lists below.
                    _strategyName = null;

                    this.UpdateExecuteButton();
                    this.LoadStrategyForm(strat);

                    this.UpdateTitle();
                    this.InitIssuerList();
                    this.UpdateBorderAndBackground();
                    this.UpdateUcWarningGroup();

                    // The newly loaded active form is shown only if the ticket itself is visible.
                    if (this.Visible)
                        _activeOrderForm.Visible = true;

                    bool retVal = false;

                    if (!_selfUpdate.Locked && _activeOrderForm != null)
                    {
                        retVal = CheckStrategyChange(strat, _lastStrategy);
                    }

                    // Strategy, not strat: a No in CheckStrategyChange has set it back to the last
                    // one.
                    _lastStrategy = Strategy;
                    return retVal;
                }
            }
            catch(Exception ex)
            {
                ErrorOnStrategyModification(ex);
                return false;
            }
        }

        /// <summary>
        /// Re-runs the change handling for the current Strategy value.
        /// </summary>
        private void StrategyChanged()
        {
            StrategyChanged(this.Strategy);
        }

        /// <summary>
        /// Returns true when strat equals lastStrat or after Yes or No, and false after a forced
        /// switch, Cancel, or a missing quick-order default. Switching within one family is forced
        /// with no dialog: from SpreadMultiLeg to any multileg or cross strategy, between buy and
        /// sell volatility, or from any listed two-leg spread to another two-leg spread.
        /// </summary>
        private bool CheckStrategyChange(UiStrategy strat, UiStrategy lastStrat)
        {
            if (strat == lastStrat)
                return true;

            // _lastStrategy matches lastStrat when called from StrategyChanged; the log is skipped
            // when there was no strategy before.
            if (_lastStrategy != UiStrategy.None)
            {
                Log.Info("Changing FrmOrder Strategy from {0} to {1}", _lastStrategy, strat);
            }

            switch (lastStrat)
            {
                case UiStrategy.SpreadMultiLeg:
                    if (Utils.IsMultilegOrCross(strat))
                    {
                        ForceStrategy(strat);
                        return false;
                    }

                    break;

                case UiStrategy.SpreadBuyVol:
                case UiStrategy.SpreadSellVol:

                    if (strat == UiStrategy.SpreadBuyVol ||
                        strat == UiStrategy.SpreadSellVol)
                    {
                        ForceStrategy(strat);
                        return false;
                    }
                    break;

                case UiStrategy.SpreadCashDif:
                case UiStrategy.SpreadLongshort:
                case UiStrategy.SpreadDifference:
                case UiStrategy.SpreadDebitCredit:
                case UiStrategy.SpreadWeightedDifference:
                case UiStrategy.SpreadBuyFutureVol:
                case UiStrategy.SpreadSellFutureVol:
                case UiStrategy.SpreadSkew:
                case UiStrategy.ArbitrageRollover:
                case UiStrategy.SpreadRateDifference:
                case UiStrategy.SpreadDifferenceDelta:
                case UiStrategy.SpreadTaxRatio:
                case UiStrategy.SpreadTaxDifference:
                case UiStrategy.SpreadDifferenceFuture:
                case UiStrategy.SpreadWeightedDifferenceFuture:
                    if (Utils.IsTwoLegSpread(strat))
                    {
                        ForceStrategy(strat);
                        return false;
                    }

                    break;
            }

            string stratStr;

            if (lastStrat != UiStrategy.None)
            {
                stratStr = Utils.GetStrategyName(lastStrat);
            }
            else
            {
                stratStr = String.Format("({0})", Resources.NoneStrategy);
            }

            // The text names the new strategy, then the old and new strategies for the Yes/No
            // choice.
            string msgBoxTxt = String.Format(Resources.NotRecommendedToChangeStrategy, Utils.GetStrategyName(strat));
            //{0} is not recommended to change.

            msgBoxTxt += Environment.NewLine + Environment.NewLine + String.Format(Resources.ChangingFromX0ToX1, Utils.GetStrategyName(lastStrat), Utils.GetStrategyName(strat));
            //Please click on No to cancel the change or Yes to change from {previousStrategy} to {newStrategy}.

            var resp = FrmMain.Instance.ShowMsgBoxOnWin_UI(
                this.GetTopLevelForm(),
                msgBoxTxt,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning
            );

            switch (resp)
            {
                case DialogResult.Yes:
                    // Yes on a loaded order only logs a critical error and returns true. With no
                    // order loaded, the ticket is rebuilt from the user's default quick order for
                    // strat.
                    if (_virtualOrder != null)
                    {
                        Log.CriticalError("NotRecommendedToChangeStrategy dialog was shown for loaded Robot Order.");
                    }
                    else
                    {
                        // A missing default for strat leaves the ticket as it is and returns
                        // false.
                        var vqo = (VoQuickOrderNode)Config.User.QuickOrderPrefs.FindCategoryDefault(strat);
                        if (vqo == null)
                            return false;

                        // The edits below go to a clone, not to the node kept in QuickOrderPrefs.
                        vqo = (VoQuickOrderNode)vqo.Clone();
                        VirtualOrder lastVo = vqo.VirtualOrder;
                        // Reads the values the user already entered so they can be carried over.
                        VirtualOrder vo = this.BuildVirtualOrder(ExportOptions.SuppressAutoFields);
                        var side = this.Side;

                        // The side is carried over only when one was chosen.
                        if (side != OrderSide.NotInformed)
                            vqo.VirtualOrder.OrderSide = side;

                        // Quantities replace the default only if any is nonzero. For example, [0,
                        // 0] keeps the default and [0, 5] replaces it with [0, 5].
                        if (vo.OrderQtys.Count > 0)
                        {
                            if (vo.OrderQtys.Any((q) => q != 0))
                            {
                                lastVo.OrderQtys.Clear();

                                for (int i = 0; i < vo.OrderQtys.Count; i++)
                                {
                                    lastVo.OrderQtys.Add(vo.OrderQtys[i]);
                                }
                            }
                        }
                        if (vo.PriceLimits.Count > 0)
                        {
                            // Prices replace the default only if any is a number; a list of NaN
                            // values keeps the default prices.
                            if (vo.PriceLimits.Any((p) => !Double.IsNaN(p)))
                            {
                                lastVo.PriceLimits.Clear();

                                for (int i = 0; i < vo.PriceLimits.Count; i++)
                                {
                                    lastVo.PriceLimits.Add(vo.PriceLimits[i]);
                                }
                            }
                        }
                        if (vo.FinancialLims.Count > 0)
                        {
                            // Financial limits follow the same rule: they are carried over only if
                            // any is nonzero.
                            if (vo.FinancialLims.Any((q) => q != 0f))
                            {
                                lastVo.FinancialLims.Clear();

                                for (int i = 0; i < vo.FinancialLims.Count; i++)
                                {
                                    lastVo.FinancialLims.Add(vo.FinancialLims[i]);
                                }
                            }
                        }

                        ImportVirtualOrder(vqo, false);
                    }
                    break;

                case DialogResult.No:
                    // No cancels the change: Strategy goes back to the last one, if there was one.
                    // _lastStrategy is set to the new one first, so StrategyChanged loads the last
                    // one's form again. The lock makes StrategyChanged skip CheckStrategyChange, so
                    // setting Strategy here does not show the dialog again.
                    using (_selfUpdate.CreateLock())
                    {
                        _lastStrategy = strat;
                        Strategy = lastStrat != UiStrategy.None ? lastStrat : strat;
                    }
                    break;

                // Unlike No, Cancel rolls nothing back: Strategy keeps the new value and the
                // method returns false.
                case DialogResult.Cancel:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the error with its stack trace, then abandons the ticket. CloseForm sets
        /// _isClosing first, so the CloseForm called again during FormClosing returns at once.
        /// </summary>
        private void ErrorOnStrategyModification(Exception ex)
        {
            var msgBoxTxt = Resources.AnErrorOcurredOnStrategyModification + Environment.NewLine;
            msgBoxTxt += Environment.NewLine + "StackTrace:" + ex.StackTrace;

            FrmMain.Instance.ShowMsgBoxOnWin_UI(
                this.GetTopLevelForm(),
                msgBoxTxt,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
            );

            CloseForm();
            this.GetTopLevelForm().Close();
        }

        private void OnStrategyItemClicked(object sender, EventArgs e)
        {
            // The menu item's Tag must hold a UiStrategy; any other Tag makes the cast throw.
            var tsi = (ToolStripMenuItem)sender;
            var strat = (UiStrategy)tsi.Tag;

            Strategy = strat;
            _strategyPicked = true;
        }
        #endregion

        #region Get/set symbol consistency values
        /// <summary>
        /// Does nothing while the robot id is disabled. It marks the menu item whose robot matches
        /// the current RobotId and EnteringFirmName, and only when one is found.
        /// </summary>
        public void UpdatedCheckedRobotIdByMultiEdit()
        {
            if (!RobotIdEnabled)
                return;

            var fullname = FindRobotNameUsingEnteringFirmName(RobotId, EnteringFirmName);
            if (!string.IsNullOrEmpty(fullname))
                MarkConfiguredRobotIdItem(fullname);
        }

        /// <summary>
        /// Reacts only to the robot label, and ignores it when it is empty.
        /// </summary>
        public void UpdatedCheckedRobotIdByMultiEdit(Control control)
        {
            if (control != lblRobotId)
                return;

            var fullname = lblRobotId.Text;
            if (string.IsNullOrEmpty(fullname))
                return;

            MarkConfiguredRobotIdItem(fullname);
        }

        /// <summary>
        /// Like the method above, but first sets RobotId from the label's full name, then marks the
        /// menu item.
        /// </summary>
        public void UpdatedRobotIdByMultiEdit(Control control)
        {
            if (control != lblRobotId)
                return;

            var fullname = lblRobotId.Text;
            if (string.IsNullOrEmpty(fullname))
                return;

            RobotId = GetRobotIdFromRobotFullName(lblRobotId.Text);

            MarkConfiguredRobotIdItem(fullname);
        }
        #endregion
    }
}
