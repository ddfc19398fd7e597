using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.Common.Utils;

using Telerik.WinControls.UI;

using IxnoZa.Structures;
using StrategyAlgorithm = IxnoZa.Structures.StrategyAlgorithm;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
	public partial class FrmOrder : Form, IEscapeCloseableForm
	{
		#region Fields & Properties

		private VirtualOrderStatus _sendVoStatus;
		/// <summary>
		/// Defines the status of the Virtual Order being sent.
		/// </summary>
		public VirtualOrderStatus SendVoStatus
		{
		  get { return _sendVoStatus; }
		  set { _sendVoStatus = value; }
		}

		private string _executeResumedCaption;
		/// <summary>
		/// Texto do botão Execute quando a ordem for re-executada.
		/// </summary>
		public string ExecuteResumedCaption
		{
			get { return _executeResumedCaption; }
			set { _executeResumedCaption = value; }
		}

		private string _executeSuspendedCaption;
		/// <summary>
		/// Texto do botão Execute quando a ordem for executada pela primeira vez.
		/// </summary>
		public string ExecuteSuspendedCaption
		{
			get { return _executeSuspendedCaption; }
			set { _executeSuspendedCaption = value; }
		}

		internal EditTypes EditType
		{
			get { return _editType; }
		}

		private HandlInst _origHandlInst = HandlInst.Unknown;
		/// <summary>
		/// HandlInst da ordem original.
		/// </summary>
		public HandlInst OrigHandlInst
		{
			get { return _origHandlInst; }
			set { _origHandlInst = value; }
		}

		private int _uniqueId;
		/// <summary>
		/// Id único desta instãncia do FrmOrder.
		/// </summary>
		public int UniqueId
		{
			get { return _uniqueId; }
			set { _uniqueId = value; }
		}

		public bool Initialized
		{
			get { return _initialized; }
		}

		public bool IsEditingQuickOrder
		{
			get { return _isEditingQuickOrder; }
			set { _isEditingQuickOrder = value; }
		}

		public bool ForceUseFraction
		{
			get { return _forceUseFraction; }
			set { _forceUseFraction = value; }
		}

		/// <summary>
		/// Issuer combo.
		/// </summary>
		public string IssuerCode
		{
			get
			{
				// With no item selected, the typed combo text is returned.
				DataItem<Issuer> di = cmbIssuer.SelectedItem as DataItem<Issuer>;
				if(di != null)
					return di.Value.Code;

				return cmbIssuer.Text;
			}
		}

		/// <summary>
		/// Second Issuer combo.
		/// </summary>
		public string IssuerCode2
		{
			get
			{
				DataItem<Issuer> di = cmbIssuer2.SelectedItem as DataItem<Issuer>;
				if (di != null)
					return di.Value.Code;

				return cmbIssuer2.Text;
			}
		}

		private FrmMultiPanel _frmMultiPanel;
		public FrmMultiPanel FrmMultiPanel
		{
			get { return _frmMultiPanel; }
			// The host window closes in the ticket's place: the ticket's checks may cancel it, else the ticket closes.
			set { _frmMultiPanel = value; value.FormClosing += FrmOrder_FormClosing; value.FormClosed += FrmOrder_FormClosed; }
		}

		/// <summary>
		/// Defines if this instance of FrmOrder performs the UI updates.
		/// Please, use this instead of UiSelfUpdate=false.
		/// </summary>
		public Boolean UiSelfUpdates
		{
			get
			{ 
				// True while any lock on _selfUpdate is held, including one taken for the duration
				// of an import, not only the local lock.
				return _selfUpdate.Locked || _selfUpdateLocalLock != null;
			}
			set
			{
				// Forwarded to the active form's utils before the local lock changes, whatever the
				// local lock state already is.
				if (ActiveOrderForm != null && ActiveOrderForm.OrderUtils != null)
					ActiveOrderForm.OrderUtils.UiSelfUpdates = value;

				if(value)
				{ //Disconnect this ticket from global defaults for ticket sizes and other settings using local BoolLock.
					// Idempotent: setting true twice must not create a second lock, or setting
					// false would dispose only one of them.
					if(_selfUpdateLocalLock!=null) return;
					_selfUpdateLocalLock = _selfUpdate.CreateLock();
				}
				else
				{ //Connect this ticket with global defaults for ticket sizes and other settings.
					if(_selfUpdateLocalLock!=null)
						_selfUpdateLocalLock.Dispose();
					_selfUpdateLocalLock = null;
				}
			}
		}

		public BoolLock SelfUpdateLock
		{
			get { return _selfUpdate; }
		}

		private String _debugName = null;
		/// <summary>
		/// Name of the Ticket used for debugging.
		/// </summary>
		public String DebugName
		{
			get { return _debugName; }
			set { _debugName = value; }
		}


		private Control _lastActiveControl;
		/// <summary>
		/// Last active control withing the active Order Form.
		/// </summary>
		public Control LastActiveControl
		{
			get { return _lastActiveControl; }
			set
			{
				// Buttons, forms, panels and the help control are ignored, so the previous value
				// is kept when focus moves to them.
				if (value is Button || value is Form || value is Panel || value is UcOnlineHelp)
					return;

				_lastActiveControl = value;
			}
		}

		/// <summary>
		/// A control that represents the strategy selection on the form.
		/// </summary>
		public Control StrategyControl
		{
			get { return lblStrategy; }
		}

		/// <summary>
		/// Defines the version of the Robot Protocol currently being used.
		/// </summary>
		public int ProtocolVersion
		{
			get { return ClientManager.RobotClient.ProtocolVersion; }
		}


		private string _buyTitle = Resources.Buy;
		/// <summary>
		/// Buy radio button text.
		/// </summary>
		public string BuyTitle
		{
			get { return _buyTitle; }
			set
			{
				_buyTitle = value;
				rbtBuy.Text = value;
			}
		}

		private string _sellTitle = Resources.Sell;
		/// <summary>
		/// Sell radio button text.
		/// </summary>
		public string SellTitle
		{
			get { return _sellTitle; }
			set
			{
				_sellTitle = value;
				rbtSell.Text = value;
			}
		}

		private bool _susppressAlertsOnExecute;
		/// <summary>
		/// Use this to disable alert notifications.
		/// Suppress the alerts (i.e. only the quoting robot would be affected).
		/// </summary>
		public bool SusppressAlertsOnExecute
		{
		  get { return _susppressAlertsOnExecute; }
		  set { _susppressAlertsOnExecute = value; }
		}

		#endregion

		#region SupportsResumedExecution
		/// <summary>
        /// Defines if the strategy execution can be resumed, or if it has been started from clean (e.g. Algo Exec).
		/// </summary>
		public bool SupportsResumedExecution
		{
			get
			{
				// Checked first by the mapped algorithm, then by the UI strategy. Any strategy not
				// listed supports resuming.
				UiStrategy gui = Strategy;
				switch(Utils.FromUiStrategy(gui))
				{
					case StrategyAlgorithm.AlgoExec:
					case StrategyAlgorithm.AlgoExechua:
					  return false;
				}
				switch(gui)
				{
					case UiStrategy.Oco:
					case UiStrategy.MultiSniper:
					case UiStrategy.PortfolioAlgo:
					case UiStrategy.FOneShotExecution:
					case UiStrategy.PortfolioUpdate:
					case UiStrategy.MultiLegCross:
					case UiStrategy.TwapMultileg:
						return false;
				}
				return true;
			}
		}
		#endregion

		/// <summary>
		/// Sets the visibility of the online help.
		/// </summary>
		/// <param name="value"></param>
		public void SetOnlineHelpVisible(bool value)
		{
			tmiShowQuickHelp.Checked = value;
			ucOnlineHelp.Visible = value;
			// The tick timer runs only while the help is shown.
			tmTick.Enabled = value;
		}

		/// <summary>
		/// Temporarily disables the Execute button.
		/// </summary>
		public void DisableExecuteTemporarily()
		{
		  // Returns early for an already disabled button, so the timer isn't started for a button
		  // disabled for another reason.
		  if (!btnExecute.Enabled) return; //It's already disabled.
			btnExecute.Enabled = false;
			tmDisableExecute.Start();
		}

		public void NewVirtualOrder() 
		{ 
			Log.Trace("FrmOrder[{0}].NewVirtualOrder()",_debugName);

			// Ensures a form exists before _activeOrderForm is used below.
			if (_activeOrderForm == null)
				LoadDefaultFrm();

			_editType = EditTypes.Creating;
			_activeOrderForm.NewVirtualOrder();

			FrmMultiEdit multiEdit = _multiEdit as FrmMultiEdit;
			// The suspended default applies only when no status was set beforehand.
			if (_sendVoStatus == VirtualOrderStatus.Unknown && Config.User.CreateNewRobotOrderSuspended)
			{
				_sendVoStatus = VirtualOrderStatus.Suspended;
			}

			AssignTraderIdForNewOrder();

			UpdateOrderStatus();
			OnNewOrLoadVo();

			CheckUpdateSimulExecButton();

			//Disable hide/fast if we are working with a pending robot order.
			TestPushPending(_sendVoStatus);

			lblUpdateNum.Visible = false;
			btnPrevUpdate.Visible = false;
			btnNextUpdate.Visible = false;

			DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();
			
			OrderFormUtils utils = _activeOrderForm.OrderUtils;
			TimeUpdate timeUpdate = utils.TimeUpdate;
			utils.AddValidatedControl(lblRobotId);

			// A zero time of day means the picker was never set or was left at midnight by
			// ImportVirtualOrder. For example, an end-of-day time of 18:00 sets the value to today
			// at 18:00.
			if (dtpPushExpireDateTime.Value.TimeOfDay.Ticks == 0)
			{ //Default PushExpireDateTime to end of trading day.
				dtpPushExpireDateTime.Value = now.Date.Add(timeUpdate.EffectiveEndOfTradingDayTime);
			}
		}

		/// <summary>
		/// Configures this instance of FrmOrder to be a specific Strategy and to fill its forms with
		/// default information.
		/// The New operation is being performed upon the return of this function.
		/// </summary>
		public void NewVirtualOrder(UiStrategy strategy)
		{
		  // Unlike the parameterless overload, no default form is loaded here, so setting Strategy
		  // must leave an active form.
		  Strategy = strategy;
			_editType = EditTypes.Creating;
			_activeOrderForm.NewVirtualOrder();

			AssignTraderIdForNewOrder();

			OnNewOrLoadVo();
		}

		/// <summary>
		/// Enables the control identified as controlName, if it exists.
		/// </summary>
		/// <param name="controlName"></param>
		/// <param name="text"></param>
		/// <param name="enabled"></param>
		/// <returns>true, if the control was actually enabled, false otherwise</returns>
		///<remarks>Currently available_names: UserText, Issuer, RobotID, StrategyCombo, BuySell</remarks>
		public bool EnableControl(String controlName, String text, Boolean enabled)
		{
			// The disabled state is recorded before dispatch, so IsControlEnabled reflects it even
			// when no control handles the name.
			if(!enabled) _disabledControls[controlName] = text;
			else _disabledControls.Remove(controlName);

			// The active form gets the first chance. A true result from it skips the fallback
			// below.
			if(_activeOrderForm != null)
			{
			 	bool enabledTheControl = _activeOrderForm.EnableControl(controlName,text,enabled);
				if(enabledTheControl) return true;
			}
			
			// Of the fallback cases only OnBehalfOfTrader returns true. The others apply the
			// change but still return false.
			switch(controlName)
			{
				case "BuySell":
					rbtBuy.Enabled = enabled;
					rbtSell.Enabled = enabled;
					if (!enabled)
					{
						//Always uncheck both sides in disabled look to test for circuit breaker in LorraLinOrder.
						rbtBuy.Checked = false;
						rbtSell.Checked = false;
					}
					break;
				case "UserText":
					tsiShowUserText.Enabled = enabled;
					// The multiple-values marker leaves the panel and text untouched.
					if (text != "<Múltiplos>")
					{
					  pnlUserText.Visible = true;
					  txtUserText.Text = text;
					}
					break;
				case "Issuer":
					cmbIssuer.Enabled = enabled;
					// Any non-null text clears the combo instead of setting it.
					if (text != null)
						cmbIssuer.Text = "";
					break;
				case "Issuer1":
					cmbIssuer2.Enabled = enabled;
					if (text != null)
						cmbIssuer2.Text = "";
					break;
				case "RobotID":
					lblRobotId.Enabled = enabled;
					ctxRobotId.Enabled = enabled;
					picRobotIdDrop.Enabled = enabled;
					if (text != null)
						lblRobotId.Text = text;
					break;
				case "OnBehalfOfTrader":
					cmbTraderId.Enabled = enabled;
					if (text != null)
						cmbTraderId.Text = text;
					return true;
			}

			return false;
		}

		public Boolean IsControlEnabled(String controlName)
		{
		  return !_disabledControls.ContainsKey(controlName);
		}

		/// <summary>
		/// Defines the list of enabled strategies.
		/// </summary>
		/// <param name="strategies"></param>
		public void SetEnabledStrategies(IEnumerable<UiStrategy> strategies)
		{
			// The list is replaced, not merged. With no PermissionSet in the context, only
			// configuration filters the strategies.
			_enabledStrategies = new List<UiStrategy>();

			PermissionSet permSet = _context.Get<PermissionSet>();
			
			//loop through all the strategies.
			foreach(var item in strategies)
			{
				//check if the selected strategy is enabled and if the circuit breaker has permissions
				if(Config.Application.IsStrategyEnabled(item) && !Config.User.IsStrategyInvisible(item) &&
					(permSet == null || permSet.Has(item, StrategyType.TraderRobot)))
				{ 
					//if it is, add the ui strategy to the enabled strategies.
					_enabledStrategies.Add(item);
				}
			}
		}

		/// <summary>
		/// Configures this form's buttons to represent the specified state.
		/// </summary>
		/// <param name="state"></param>
		public void ChangeState(State state)
		{
			switch(state)
			{
				case State.Ready:
					// Ready restores the stored Execute state rather than forcing it on. States
					// other than these two leave the buttons as they are.
					btnExecute.Enabled = _executeEnabled;
					btnClose.Enabled = true;
					break;
				case State.SendingOrder:
					btnExecute.Enabled = false;
					btnClose.Enabled = false;
					break;
			}
		}


		/// <summary>
		/// Sets the Strategy Name string on the title to null.
		/// </summary>
		public void ClearStrategyName()
		{
		  _strategyName = null;
		  UpdateTitle();
		}

		/// <summary>
		/// Atualiza titulo da janela.
		/// </summary>
		public void UpdateTitle()
		{
			// Builds "<side> - ABC/XYZ - <strategy> - <Replacing> #7-1234". The side is omitted
			// for non-directional strategies, and the robot ID prefix appears only when several
			// robot IDs exist.
			StringBuilder sb = new StringBuilder(16);
			ValidateOptionExpiringToday();

			if (Utils.IsNotDirectional(Strategy) == false)
			{
				string side = null;
				if (_activeOrderForm != null)
					side = _activeOrderForm.GetCustomSideString();

				// With no custom side and neither radio checked, side stays null and the title
				// starts with " - ".
				if (side == null)
				{
					if (rbtBuy.Checked) side = Resources.Buy;
					else if (rbtSell.Checked) side = Resources.Sell;
				}
				sb.AppendFormat(CultureInfo.CurrentCulture, "{0} - ", side);
			}

			if (_activeOrderForm != null)
			{
				StringBuilder text = new StringBuilder(4);
				Boolean first = true;
				IEnumerable<String> symbols = _activeOrderForm.Symbols;
				Log.Trace("UpdateTitle - Symbols on list:{0} ", symbols.Count());
				foreach (String symbol in symbols)
				{
					if (!first) text.Append("/");
					first = false;

					text.Append(symbol);
				}

				// No symbols gives "<NoneSecurity>" in place of the symbol list.
				if (text.Length == 0)
				{
					text.AppendFormat(CultureInfo.CurrentCulture, "<{0}>", Resources.NoneSecurity);
				}
				sb.Append(text);

			}

			sb.Append(" - ");
			
			if (_strategyName == null)
			{
				switch(_strategyType)
				{
					case StrategyType.Fix:
						sb.Append(lblStrategy.Text + " (FIX)");
						break;
					default:
						sb.Append(lblStrategy.Text);
						break;
				}
			}
			else
			{
			  sb.Append(_strategyName);
			}

			if (_virtualOrder == null)
			{
				sb.AppendFormat(" - {0}", Resources.New_RefOrder);
			}
			else
			{
				sb.AppendFormat(" - {0} #", Resources.Replacing);
				if (DataManager.HasMultipleRobotIds)
				{
					sb.Append(_virtualOrder.RobotID);
					sb.Append('-');
				}

				// Se está alterando, mostrar o VirtualOrderID antigo.
				if (_virtualOrder.OrigVirtualOrderID != 0)
					sb.Append(_virtualOrder.OrigVirtualOrderID);
				else
					sb.Append(_virtualOrder.VirtualOrderID);
			}

			string newText = sb.ToString();
			// Only a changed title is traced. Text is assigned either way.
			if (newText != Text)
			{
				Log.Trace("FrmOrder[{0}].UpdateWindowTitle() - Text='{1}'", _debugName, newText);
			}
			Text = newText;

			// Necessary for case when ENTERING
			if (!_selfUpdate.Locked)
			{
				CheckUpdateSimulExecButton();
			}
		}

		/// <summary>
		/// Carrega na tela as informações de uma RobotVO existente.
		/// </summary>
		/// <param name="vo"></param>
		/// <param name="strategy"></param>
		public void LoadVirtualOrder(VirtualOrder vo, UiStrategy strategy)
		{
			if (Log.HasTrace)
			{
				if (vo != null) Log.Trace("FrmOrder[{0}].LoadVirtualOrder( VoID={1}, OrigVoID={2} )", _debugName, vo.VirtualOrderID, vo.OrigVirtualOrderID);
				else Log.Trace("FrmOrder[{0}].LoadVirtualOrder( VO is null )", _debugName);
			}

			//Prevent this vo from being updated when it is changed with the _activeOrderForm.
			vo = new VirtualOrder(vo);

			// -1 means the order's ClOrdID belongs to no group. The ClOrdID is cleared, and the
			// next send uses a newly generated replace ID, grouped when a group was found.
			int groupId = -1;
			if (vo.ClOrdID != null)
			{
				groupId = DataManager.GetClOrdIdGroupId(vo.ClOrdID);
				vo.ClOrdID = null;
			}
			
			if(groupId == -1)
			{
				ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.Repl);
			}
			else
			{
				ClOrdIdOnNextSend = DataManager.GenerateGroupedClOrdId(DataManager.ClOrdIdActions.Repl, groupId);
			}

			// _virtualOrder holds its own copy, separate from the vo handed to the active form, so
			// later edits in the form don't change it.
			_virtualOrder = new VirtualOrder(vo);
			_editType = EditTypes.Updating;

			//Disable side buttons (it's a consensus after our last talk about this matter).
			rbtBuy.Enabled = false;
			rbtSell.Enabled = false;

			ctxRobotId.Enabled = false;
			lblRobotId.Enabled = false;
			picRobotIdDrop.Enabled = false;

			// The edit is tracked under the original ID, not the current VirtualOrderID.
			_virtualOrderId = vo.OrigVirtualOrderID;

			this.ImportVirtualOrder(vo, strategy, true);
			// The import leaves no active form when the strategy can't be shown. Returning right
			// after Close keeps the calls below from touching a null form.
			if (this._activeOrderForm == null)
			{
			  string msg = String.Format("Não foi possível gerar o diálogo para '{0}'. Por favor, verifique as configurações de visibilidade em FERRAMENTAS > CONFIGURAÇÕES > ESTRATÉGIAS ou as permissões do seu usuário configuradas no OMSReport.",
			    Utils.GetStrategyName(Utils.GetUiStrategy(vo)));
				Log.Error(msg);
				MessageBox.Show(ControlUtils.GetTopLevelForm(this), msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Close();
				return;
			}
			
			_activeOrderForm.SetVirtualOrderLoaded(vo);
			_activeOrderForm.OrderUtils.SetVirtualOrderLoaded(vo);
			DataManager.AddReplacedVoIdCallback(vo.VirtualOrderID, _disableReplace);
			UpdateOrderStatus();
			UpdateMultiEditButton();
			CheckUpdateSimulExecButton();

			AssignTraderIdForLoadedOrder();

			VirtualOrderStatus? status = DataManager.GetStatusForVoId(vo.VirtualOrderID);

			//Alterando Ordem Robô ou Ordem de Remessa?
			if (Utils.ReqApproval(vo))
			{
				//Enable option to Approve order.
				tsiApprove.Visible = HasApprovePermission;
				//Replace button "Execute" with button "Approve"
				btnExecute.Click -= this.btnExecute_Click;
				// The regular handler is removed before the approve handler is added, so one click
				// never runs both.
				btnExecute.Click += this.tsiApprove_btnExecute_Click;
				//Change label "Execute" to "Approve"
				_executeResumedCaption = "Cancela pedido original de subst.";
				_executeSuspendedCaption = "Cancela pedido original de subst.";

				//Disable all edit fields if UI user has Approve permission: approving sends the order as it is, and that user's execute items are disabled.
				if (HasApprovePermission) MakeFieldsReadOnly();
			}

			//Save original HandlInst of this Virtual Order, to disallow user to change it for a new execution.
			switch (vo.OrigHandlInst)
			{
				// Only Private and Public are recorded. Any other value leaves _origHandlInst
				// unchanged, initially Unknown.
				case HandlInst.Private:
				case HandlInst.Public:
					_origHandlInst = vo.OrigHandlInst;
					break;
			}

			OnNewOrLoadVo();

			if (ActiveOrderForm != null && ActiveOrderForm.OrderUtils != null)
			{
				bool valid = true;
				ActiveOrderForm.OrderUtils.ValidateAllControls(ControlUtils.GetTopLevelForm(this), ref valid);
			}

			// A hidden multi-edit ticket skips the layout resume and the size update.
			bool doUpdate = !IsMultiEdit || this.Visible;
			if (doUpdate)
			{
				Form frmActive = this.ActiveOrderForm as Form;
				if (frmActive != null)
					frmActive.ResumeLayout();

				_updateSize.Signal();
			}
		}

		public void ImportVirtualOrder(VirtualOrder vo, UiStrategy strategy, Boolean loading)
		{
			// Every exception below, including the explicit NullReferenceExceptions, is caught and
			// shown in a message box. None of them reaches the caller, and LoadVirtualOrder then
			// goes on with whatever state was reached.
			try
			{
				using (var _ = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ImportVirtualOrder( VirtualOrder )"))
				using (_selfUpdate.CreateLock())
				{
					if (vo == null)
					{
						Log.Error("Ordem Robô nula em FrmOrder.ImportVirtualOrder(). ");
						return;
					}
					
					if (_enabledStrategies == null)
						throw new NullReferenceException("FrmOrder._enabledStrategies can't be null.");

					this.Strategy = strategy;

					// Loads the directional form so that _activeOrderForm is not null for the rest
					// of the import.
					if (strategy == UiStrategy.None)
					{
						//Clique duplo em ordem rascunho inválida ou sem Estratégia setada.
						LoadDefaultFrm();
					}

					if (loading)
						_activeOrderForm.SetVirtualOrderLoadedBeforeImport(vo);

					PermissionSet permSet = _context.Get<PermissionSet>();

					OrderFormUtils utils = _activeOrderForm.OrderUtils;
					TimeUpdate timeUpdate = utils.TimeUpdate;
					
					//Verify if the current user has the permission to use the order tag.
					if(_isEditingQuickOrder==false && _activeOrderForm.HasPermission == false)
					{
						string message = Resources.CheckStrategyPermissions;
						string strategyName = permSet.GetPermissionForStrategy(strategy, StrategyType.TraderRobot);
						if (String.IsNullOrEmpty(strategyName))
							strategyName = "<" + Resources.BlankRefData + "> (" + strategy.ToString() + ")";

						message += Environment.NewLine + Environment.NewLine + String.Format(Resources.RequiredStrategy, strategyName);
						Log.Error(message);
						MessageBox.Show(ControlUtils.GetTopLevelForm(this), message, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						
						//..disable the ability to resend this order and to allow the splitter to be visible so they can look at the information.
						ExecuteEnabled = false;
						btnExecute.Text += " (No Robot Permission)";
					}
				
					if (loading)
					{
						if (_activeOrderForm.OrderUtils == null)
							throw new NullReferenceException("_activeOrderForm.OrderUtils can't be null.");

						_activeOrderForm.OrderUtils.PrepareVirtualOrderLoad(vo);
					}

					
					rbtBuy.Checked = vo.OrderSide == OrderSide.Buy;
					rbtSell.Checked = vo.OrderSide == OrderSide.Sell;

					UpdateRobotIdSelectionVisible(loading);
					if (DataManager.Robots.Count>1)
						UpdateRobotIDsList();

					//======================================
					using (var __=MultilevelStopwatch.StartGuardian(Utils.Stopwatch,"_activeOrderForm.ImportVirtualOrder()"))
					 _activeOrderForm.ImportVirtualOrder(vo, ImportOptions.EditedFields);
					//======================================
					
					if(_forceEarlyInitMultiEdit || IsReplacing == true && _multiEdit!=null && !_multiEdit.IsLoaded)
					{
					  //The multieditform was already loaded, so we need to reset it so it can reloaded with the right data.
					  _multiEdit.DisableUpdates = false;
					  _multiEdit.Reset();
					  bool success = InitMultiEdit();
					}
					
					//Check to imprt after QO or under base case of not loading.
					var copyRobotID = loading || Config.User.CopyRobotIdOnResend && lblRobotId.Enabled;
					
					if(!String.IsNullOrEmpty(vo.RobotID) && copyRobotID)
					{ 
						_robotEnteringFirm = vo.EnteringFirmName;
						RobotId = vo.RobotID;
					}
					// The strategy is passed to the active form only when both the current and the
					// requested strategy are directional.
					if(!Utils.IsNotDirectional(Strategy) && !Utils.IsNotDirectional(strategy))
					{
					  _activeOrderForm.Strategy = strategy;
					}

					if ((vo.OrderIDs.Count != 0 && ParentOrderIDs == null) || ParentOrderIDs.Count == 0)
						ParentOrderIDs.AddRange(vo.OrderIDs);

					DateTime now = _context.Get<ITimeSource>().GetCurrentDateTime();
					// Only a Duplicated order keeps its stored expiry; any other status with an
					// expiry is reset to today at the end of the trading day. With no expiry it
					// becomes midnight today, which NewVirtualOrder treats as unset and replaces
					// with the end-of-day time.
					if (vo.PushExpireDateTime != DateTime.MinValue)
					{ //Caso contrário, o default será inicializado com o Today (NewVirtualOrder) da metrade de trás deste bloco.
						dtpPushExpireDateTime.Value = vo.PushExpireDateTime;
						if(vo.Status != VirtualOrderStatus.Duplicated)
						{
							dtpPushExpireDateTime.Value = now.Date.Add(timeUpdate.EffectiveEndOfTradingDayTime);
						}
					}
					else dtpPushExpireDateTime.Value = now.Date;

					// Set again only if the import left a different strategy in place.
					if (Strategy != strategy) //Will not automatically change if instance is already of desired strategy - and extra verificiation proof done by LorraLinOrder.
					  Strategy = strategy; //Implies in IssuerVisible != false;

					// Index 0 fills the first issuer combo and index 1 the second, each from its
					// own pair of desk IDs.
					ImportIssuer(0,  cmbIssuer,  vo.DeskIDBVSP,  vo.DeskIDBMF,  lblIssuer.Text);
					ImportIssuer(1,  cmbIssuer2,  vo.DeskIDBVSP2,  vo.DeskIDBMF2,  lblIssuer2.Text);

					UpdateExtraInfo(vo);

					//Checking if UserMemo exists, and setting our user owned observation field.
					if (!String.IsNullOrEmpty(vo.UserMemo))
					{
						UserText = vo.UserMemo;
						SendUserTextToMemo = true;

						//just for log purpose, if UserText has a different field than Null or Empty, there's a problem and must be reported.
						if (!String.IsNullOrEmpty(vo.UserText))
						{
							String msg = String.Format("User observations are defined both on the user only field (UserText='{0}') and on the field that is sent to the exchange (UserMemo='{1}'). Please, contact IT.", 
								vo.UserMemo, vo.UserText);
							Log.CriticalError(msg);
							MessageBox.Show(ControlUtils.GetTopLevelForm(this), msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					// UserText is applied after UserMemo, so when both are filled UserText wins
					// and SendUserTextToMemo ends up false.
					if (!String.IsNullOrEmpty(vo.UserText))
					{
						UserText = vo.UserText;
						SendUserTextToMemo = false;
					}
					
					//Disable hide/fast if we are working with a pending robot order.
					TestPushPending(vo);
					
					UpdateOrderHistory();
					
					//If this is a simple new robot order, and NOT (Updating or Replacing)
					if (!IsReplacing && _multiEdit != null && !_multiEditInitialized)
					{
						//The multieditform might already have been loaded, if so we need to reset it so
						//it can reloaded with the right data.
						_multiEdit.Reset();
						bool success = InitMultiEdit();
						success = success && _multiEdit.Columns.Count > 0;
						tsiMultiEdit.Enabled = success;
						if (!success) MultiEditVisible = false;
					}

					if (this.Visible)
						this.Refresh();
				}
			}
			catch(Exception ex)
			{
				string msg = Resources.UnexpectedErrorStartingToEditRobotOrders +
					Environment.NewLine +
					Environment.NewLine +
					Print.PrintException(ex);

				Log.Error(msg);
				Form frmTop = ControlUtils.GetTopLevelForm(this);
				MessageBox.Show(frmTop, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	    public void ImportVirtualOrder(VirtualOrder vo, bool loading)
	    {
	        //Getting StrategyName + Recovering strategy
	        UiStrategy strat = Utils.GetUiStrategy(vo);
	        
	        // Standard virtualOrder strategy
	        ImportVirtualOrder(vo, strat, loading);
	    }
	    
	    public void ImportVirtualOrder(IQuickOrderNode node, bool loading)
		{
			// A node of neither type is ignored.
			if(node is VoQuickOrderNode)
			{ 
				ImportVirtualOrder((VoQuickOrderNode)node, loading);
			}
			if(node is FixQuickOrderNode)
			{
				ImportVirtualOrder((FixQuickOrderNode)node, loading);
			}
		}
	    
		public void ImportVirtualOrder(VoQuickOrderNode node, bool loading)
		{
			if (node.VirtualOrder == null)
				return;

			using (var _ = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ImportVirtualOrder( VoQuickOrderNode )"))
			using(_selfUpdate.CreateLock())
			{
				// The import works on a new VirtualOrder built from the node's order, not on the
				// node's instance.
				var vo = new VirtualOrder(node.VirtualOrder);
				ImportVirtualOrder(vo, node.UiStrategy, loading);

				if(_activeOrderForm != null)
				{
					List<SymbolType> sts = node.SymbolTypes;
					if(sts != null && sts.Count!=0)
					{
						SymbolType defaultSt = Config.User.DefaultSymbolType;
						// Unknown symbol types are replaced only when the user default is itself
						// known. The list is copied first, so the node's own list stays unchanged.
						if(defaultSt != SymbolType.Unknown && sts.Contains(SymbolType.Unknown))
						{
							sts = new List<SymbolType>(sts);
							for(int i=0; i<sts.Count; ++i)
							{
								if(sts[i] == SymbolType.Unknown)
									sts[i] = defaultSt;
							}

							Log.Error("SymbolType had to be set to DefaultSymbolType={0} when importing QuickOrderNode '{1}'",defaultSt,node.Name);
						}

						_activeOrderForm.SymbolTypes = sts;
					}
					if(node.HiddenSpreadMethods != null)
					{
					  _activeOrderForm.HiddenSpreadMethods = node.HiddenSpreadMethods;
					}
					_activeOrderForm.TicketParams = node.TicketParams;
				}
				// A non-null name makes UpdateTitle show it instead of the strategy label, and the
				// " (FIX)" suffix is then omitted.
				_strategyName = node.Name;
				UpdateTitle();
			}
		}
		
		internal void ImportVirtualOrder(FixQuickOrderNode node, bool loading)
		{
			// StrategyType.Fix is set before the strategy changes, so a title built during the
			// change already carries " (FIX)".
			_strategyType = StrategyType.Fix;
			UiStrategy uiStrategy = node.UiStrategy;
			LoadFrmFixDirectional();
		    this.Strategy = node.UiStrategy;
		}

		/// <summary>
		/// Forcibly changes the Strategy, even if it is the same as the current one.
		/// </summary>
		internal void ForceStrategy(UiStrategy strat)
		{
			_lastStrategy = strat;
			Strategy = strat;
		}

		/// <summary>
		/// Loads the most standard BUY or SELL - i.e. directional form.
		/// </summary>
		public void LoadDefaultFrm()
		{
			LoadFrmDirectional();
			_activeOrderForm.UpdateForm();
			UpdateBorderAndBackground();
		}

		/// <summary>
		/// Loads a Form used for BUYs and SELLs.
		/// </summary>
		public void LoadFrmDirectional()
		{
			// Created once. The ticket type is chosen by the user setting at first creation, and a
			// later setting change doesn't replace it.
			if (_frmDirectional == null)
			{
				//================================
				if (Config.User.UseGroupedDirectionalTicket==false)
				{
					_frmDirectional = new FrmVWap(_context);
				}
				else
				{
					_frmDirectional = new FrmDirectional(_context);
				}
				//================================
				_frmDirectional.ParentFrmOrder = this;
				EmbedForm((Form)_frmDirectional);
				// A fresh form is reset only when creating. For an update, the caller imports the
				// order into it.
				if (_editType == EditTypes.Creating)
					_frmDirectional.NewVirtualOrder();
			}

			// The previous form is hidden before switching, so only one embedded form is visible.
			if (_activeOrderForm != null)
				_activeOrderForm.Visible = false;
			
			ActiveOrderForm = _frmDirectional;
		}

		/// <summary>
		/// Loads a form used for FIX Session, "Directional" array of strategies.
		/// </summary>
		public void LoadFrmFixDirectional()
		{
			if(_frmFixDirectional == null)
			{
				_frmFixDirectional = new FrmSrDirectional(_context);
				EmbedForm(_frmFixDirectional);
			}
		}

		/// <summary>
		/// Loads a Form used for spread creation and updating.
		/// </summary>
		public void LoadFrmSpreadMaker()
		{
			using (var _ = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.LoadFrmSpreadMaker()"))
			{ 
				if (_frmSpread == null)
				{
					//================================
					if (Config.User.UseGroupedSpreadTicket==false)
					{
						// This variant needs Init after construction, while the grouped one takes
						// the context in its constructor.
						FrmSpreadMaker sp = new FrmSpreadMaker();
						sp.SuspendLayout();
						sp.Init(_context);
						_frmSpread = sp;
					}
					else
					{
						FrmSpreadMakerGrouped spg = new FrmSpreadMakerGrouped(_context);
						spg.SuspendLayout();
						_frmSpread = spg;
					}
					//================================
					_frmSpread.ParentFrmOrder = this;
					EmbedForm((Form)_frmSpread);
					if (_editType == EditTypes.Creating)
						_frmSpread.NewVirtualOrder();
				}
				// Switching is skipped when the spread form is already active, so it isn't hidden
				// and re-shown.
				if (_activeOrderForm != _frmSpread)
				{
					if (_activeOrderForm != null)
						_activeOrderForm.Visible = false;
					ActiveOrderForm = _frmSpread;
				}

				UpdateBuySellStrategyControls();
				UpdateBorderAndBackground();
				UpdateDisabledControls();
			}
		}
		
		/// <summary>
		/// Loads the version of the form used for Multilegs.
		/// </summary>
		public void LoadFrmSpreadMultiLeg()
		{
			if(_frmSpreadMultiLeg == null)
			{
				_frmSpreadMultiLeg = new FrmSpreadMultiLeg(_context);

				_frmSpreadMultiLeg.ParentFrmOrder = this;
				EmbedForm(_frmSpreadMultiLeg);
				if(_editType == EditTypes.Creating)
				{
					var orderForm = (IOrderForm)_frmSpreadMultiLeg;
					// An empty order is imported before NewVirtualOrder on a freshly created
					// multileg form.
					orderForm.ImportVirtualOrder(new VirtualOrder(), ImportOptions.EditedFields);
					orderForm.NewVirtualOrder();
				}
			}

			if(_activeOrderForm != null)
				_activeOrderForm.Visible = false;

			ActiveOrderForm = _frmSpreadMultiLeg;

			UpdateBuySellStrategyControls(); //This call will force IssuerVisible!=null, which enables the portfolio controls.

			UpdateBorderAndBackground();
			UpdateDisabledControls();
		}
		
		/// <summary>
		/// Loads a form used for both Stop Loss and Start Gain.
		/// </summary>
		public void LoadFrmStopLossStartGain()
		{
			if (null == _frmStopLossStartGain)
			{
				_frmStopLossStartGain = new FrmStopLossStartGain(_context);
				_frmStopLossStartGain.ParentFrmOrder = this;
				EmbedForm(_frmStopLossStartGain);
				if(_editType == EditTypes.Creating)
				{
					((IOrderForm)_frmStopLossStartGain).NewVirtualOrder();
				}
			}

			if (null != _activeOrderForm)
				_activeOrderForm.Visible = false;
			
			ActiveOrderForm = _frmStopLossStartGain;			
			
			UpdateBuySellStrategyControls();
			_updateSize.Signal();
			UpdateBorderAndBackground();
			UpdateDisabledControls();
		}
		
	}
}
