/*
 * Part of the order ticket form: it keeps the robot selection menu and label in step with
 * DataManager.Robots, loads the strategy-specific sub-form into _activeOrderForm, recolours the
 * ticket when the side changes, and sends or replaces the virtual order from the execute button
 * and its drop-down. Robot menu items carry the robot's full name in Tag; a click resolves it back
 * to a RobotId, updates lblRobotId and remembers the choice in Config.User. Most handlers act on
 * _activeOrderForm when it is set, so LoadStrategyForm has to run before methods that dereference
 * it unguarded, such as MakeFieldsReadOnly. Validation and sending go through Execute and SendVe.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;

using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using EFMsgs;
using ZenraVan;
using LorraLin.Broker;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Common;
using IxnoZa.Structures;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiForms.Strategies;

namespace LorraLin.Interface.Core
{
	public partial class FrmOrder : Form, IEscapeCloseableForm
	{
		/// <summary>
		/// Rebuilds the robot entries of ctxRobotId so that the first robots.Count items match
		/// DataManager.Robots in order, with tsiAutoAssignRobot after them. Existing items are
		/// relabelled in place until the auto-assign item is reached. New items are then inserted
		/// for the remaining robots. Example: with 2 items already present and 4 robots, items 0–1
		/// are relabelled and items for robots 2–3 are inserted at indexes 2 and 3.
		/// </summary>
		private void UpdateRobotIDsList()
		{
			var robots = DataManager.Robots;
			var i = 0;

			while (i < robots.Count)
			{
				// Reaching the auto-assign item means there are no more reusable robot items, so
				// the rest must be created by the next loop.
				if (ctxRobotId.Items[i] == tsiAutoAssignRobot) break;

				var r = robots[i];
				var robotId = r.RobotId;
				var tsi = ctxRobotId.Items[i];

				if (Config.User.IncludeRobotId)
				{
					tsi.Text = r.FullName;
				}
				else
				{
					tsi.Text = r.CustomName;
				}

				// Tag always holds FullName whatever the label shows, because OnRobotIdItemClick
				// reads the Tag to resolve the robot.
				tsi.Tag = r.FullName;

				++i;
			}

			//Build a menu item for each RobotId available
			while (i < robots.Count)
			{
				var r = robots[i];
				var robotId = r.RobotId;
				var tsi = new ToolStripMenuItem(Config.User.IncludeRobotId ? r.FullName : r.CustomName);

				tsi.CheckOnClick = true;
				tsi.Tag = r.FullName;
				tsi.Click += OnRobotIdItemClick;
				ctxRobotId.Items.Insert(i, tsi); // insert is before "Auto assign tsi"

				++i;
			}

			//Hide "Auto assign tsi" if multiple robots have the same ID
			var perm = _context.Get<PermissionSet>();
			var hasPerm = perm.Has("Interface.Robot.MultipleRobotIds.AutoAssign");

			// Only neighbouring entries are compared. For example, IDs A, A, B clear hasPerm and
			// hide the auto-assign item, even when the user has the permission.
			for (var j = 0; j < robots.Count - 1; j++)
			{
				if (robots[j].RobotId == robots[j + 1].RobotId)
				{
					hasPerm = false;
					Log.Info("FrmOrder.UpdateRobotListID - MultipleRobotIdsAutoAssign permission disabled");
					break;
				}
			}

			tsiAutoAssignRobot.Visible = hasPerm;
			tsiAutoAssignRobot.Tag = "";
			// When a multi-edit resend copies the robot ID, the copied selection is kept, so the
			// default or last robot is not applied over it.
			var isReSendMultiEdit = IsResendMultiEdit && Config.User.CopyRobotIdOnResend;
			
			if (!isReSendMultiEdit)
			{
				SetDefaultOrLastRobotId();
			}
		}

		/// <summary>
		/// The selector is shown only when there is more than one robot and the user has the
		/// MultipleRobotIds permission. It stays disabled while a quick order from a basket import
		/// is being edited or the order is being replaced.
		/// </summary>
		private void UpdateRobotIdSelectionVisible(bool loading)
		{
			var robots = DataManager.Robots;
			var perm = _context.Get<PermissionSet>();
			var lastRobotId = Config.User.RememberLastRobotId;
			var robotIdPerm = perm.Has("Interface.Robot.MultipleRobotIds.Enabled");
			var showRobotIdSelection = robots.Count > 1 && robotIdPerm;

			Log.Info("FrmOrder.UpdateRobotIdSelectionVisible: RobotIDs.Count: {0}, Perms: {1}", robots.Count,
				robotIdPerm);

			var robotCaption = Resources.Robot;

			lblRobotId.Enabled =
				picRobotIdDrop.Enabled =
					ctxRobotId.Enabled =
						(showRobotIdSelection && !(_isEditingQuickOrder && _isBasketImport) && !IsReplacing);
			lblRobotId.Font = new Font(lblRobotId.Font.Name, lblRobotId.Font.Size, FontStyle.Bold);

			var robotIdIsNullOrEmpty = string.IsNullOrEmpty(lastRobotId);
			// With the selector visible and no remembered robot, RobotId is set to the generic
			// caption so the label shows "Robot" instead of being blank.
			if (showRobotIdSelection && robotIdIsNullOrEmpty)
			{
				RobotId = robotCaption;
			}

			lblRobotId.Visible = showRobotIdSelection;
			picRobotIdDrop.Visible = showRobotIdSelection;
			Log.Info("UpdateRobotIdSelectionVisible.Visibility: {0}", lblRobotId.Enabled);

			var isReSendMultiEdit = IsResendMultiEdit && Config.User.CopyRobotIdOnResend;
			if (!isReSendMultiEdit)
			{
				// An empty RobotId with a remembered robot means the remembered full name is
				// resolved against the entering firm before it is shown. Otherwise the current
				// RobotId is shown as it is.
				if (string.IsNullOrEmpty(RobotId) && !string.IsNullOrEmpty(lastRobotId))
				{
					var robotName = FindRobotNameUsingEnteringFirmName(lastRobotId, Config.User.EnteringFirmName);
					UpdateRobotLbl(robotName);
				}
				else
				{
					UpdateRobotLbl(RobotId);
				}
			}
		}

		/// <summary>
		/// Handles a click on a robot menu item. It resolves the Tag's full name to a RobotId,
		/// marks the item, remembers the full name, and then re-evaluates end times, either for the
		/// multi-edit rows or for the single active order form.
		/// </summary>
		private void OnRobotIdItemClick(object sender, EventArgs e)
		{
			var tsi = (ToolStripMenuItem) sender;
			var robotFullName = (string) tsi.Tag;

			RobotId = GetRobotIdFromRobotFullName(robotFullName);
			MarkConfiguredRobotIdItem(robotFullName);

			Config.User.RememberLastRobotId = robotFullName;

			if (_multiEdit != null)
			{
				var ME = _multiEdit as FrmMultiEdit;
				var res = FrmMain.Instance.ShowMsgBoxOnWin_UI(this,
					Resources.KeepEndTimeOnChange, Resources.RobotChange,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				// Answering No to keeping the end time recalculates the end time for every
				// selected row in the multi-edit grid.
				if (res == DialogResult.No)
				{
					foreach (DataRow row in ME.SelectedRows)
					{
						var multiEdit = ME.MultiEditGroup.GetItem(row);
						ME.UpdatedEndTime(multiEdit, true);
					}
				}
			}
			else if (_activeOrderForm != null && _activeOrderForm.OrderUtils != null)
			{
				var orderUtils = _activeOrderForm.OrderUtils;
				orderUtils.UpdateTimeUpdate();
			}
		}

		/// <summary>
		/// Returns the RobotId of the first robot whose FullName or CustomName equals the given
		/// text, or "" when none matches. As a side effect it sets lblRobotId to the custom name or
		/// full name, according to IncludeRobotId, and stores that robot's entering firm in
		/// _robotEnteringFirm. Nothing is changed when there is no match.
		/// </summary>
		private string GetRobotIdFromRobotFullName(string robotFullName)
		{
			var robots = DataManager.Robots;
			RobotProperties robotProp = null;
			for (var i = 0; i < robots.Count; i++)
			{
				if ((robotFullName == robots[i].FullName) || (robotFullName == robots[i].CustomName))
				{
					robotProp = robots[i];
					break;
				}
			}

			if (robotProp == null)
			{
				return "";
			}

			Log.Info("OnRobotIdItemClick.User clicked on item: {0}", robotFullName);

			if (!Config.User.IncludeRobotId)
			{
				lblRobotId.Text = robotProp.CustomName;
			}
			else
			{
				lblRobotId.Text = robotFullName;
			}

			_robotEnteringFirm = robotProp.EnteringFirmName;

			Log.Info(
				"OnRobotIdItemClick, robot returned: RobotId='{0}', RobotFullName = '{1}', EnteringFirmName = '{2}'",
				robotProp.RobotId, robotProp.FullName, robotProp.EnteringFirmName);

			return robotProp.RobotId;
		}

		private void robotIdDrop_Click(object sender, EventArgs e)
		{
			// Opens the menu directly under the robot label.
			ctxRobotId.Show(lblRobotId, 0, lblRobotId.Height);
		}

		private void ctxRobotId_Opening(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// The check state is toggled by hand. Unchecking also clears the "default" option and its
		/// stored flag, because a default needs a remembered robot.
		/// </summary>
		private void tsiRememberLastRobotId_Click(object sender, EventArgs e)
		{
			tsiRememberLastRobotId.Checked = !tsiRememberLastRobotId.Checked;
			if (!tsiRememberLastRobotId.Checked)
			{
				tsiRobotIdDefault.Checked = false;
				Config.User.RememberLastRobotIdDefault = false;
			}
		}

		/// <summary>
		/// A second click on an already checked auto-assign item only unchecks it and leaves
		/// RobotId as it was. The first click clears RobotId and any default so that no specific
		/// robot is sent.
		/// </summary>
		private void tsiAutoAssignRobot_Click(object sender, EventArgs e)
		{
			if (tsiAutoAssignRobot.Checked)
			{
				tsiAutoAssignRobot.Checked = false;
				return;
			}

			RobotId = null;
			tsiRobotIdDefault.Checked = false;

			var text = "Auto-atribuir robô";
			lblRobotId.Text = text;

			MarkConfiguredRobotIdItem(text);
			tsiAutoAssignRobot.Checked = true;
		}

		/// <summary>
		/// Only unchecking writes to the config: it clears DefaultRobotId. Checking it stores
		/// nothing here.
		/// </summary>
		private void tsiRobotIdDefault_Click(object sender, EventArgs e)
		{
			tsiRobotIdDefault.Checked = !tsiRobotIdDefault.Checked;
			if (!tsiRobotIdDefault.Checked)
			{
				Config.User.DefaultRobotId = "";
			}
		}

		private void InitControlNames()
		{
			rbtBuy.Text = _buyTitle;
			rbtSell.Text = _sellTitle;
			lblRobotId.Text = Resources.Robot;
		}

		private void UpdateDisabledControls()
		{
			if (_activeOrderForm == null)
			{
				return;
			}

			// The loop runs over a copy, so changes to _disabledControls made during the loop
			// cannot break the enumeration. Each key/value pair is passed with false to disable
			// that control on the active form.
			var listcpy = new List<KeyValuePair<string, string>>(_disabledControls);
			foreach (var sc in listcpy)
			{
				_activeOrderForm.EnableControl(sc.Key, sc.Value, false);
			}
		}

		/// <summary>
		/// Picks the sub-form for the strategy. For TraderRobot it tries each form's Handles in
		/// turn and loads the first match, so the order of the checks decides which form wins when
		/// several accept the same strategy. Fix always gets the FIX directional form.
		/// </summary>
		private void LoadStrategyForm(UiStrategy strat)
		{
			Log.Trace("FrmOrder.LoadStrategyForm( {0} )", strat);

			using (var g = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ShowStrategyForm()"))
			{
				switch (_strategyType)
				{
					case StrategyType.TraderRobot:
						if (FrmVWap.Handles(strat))
						{
							LoadFrmDirectional();
						}
						else if (FrmSpreadMaker.Handles(strat))
						{
							LoadFrmSpreadMaker();
						}
						else if (FrmSpreadMultiLeg.Handles(strat))
						{
							LoadFrmSpreadMultiLeg();
						}
						else if (FrmStopLossStartGain.Handles(strat))
						{
							LoadFrmStopLossStartGain();	
						}
						else if (FrmIntradayAvg.Handles(strat))
						{
							LoadFrmIntradayAvg();
						}
						else if (FrmConditionOrders.Handles(strat))
						{
							LoadFrmCondition();
						}
						else if (FrmCashCarry.Handles(strat))
						{
							LoadFrmCashCarry();
						}
						else if (FrmMarketMaker.Handles(strat))
						{
							LoadFrmMarketMaker();
						}
						else if (FrmLinearGradient.Handles(strat))
						{
							LoadFrmLinearGradient();
						}
						else if (FrmSymbolIndexer.Handles(strat))
						{
							LoadFrmSymbolIndexer();
						}
						else if (FrmDirectOtd.Handles(strat))
						{
							LoadFrmDirectOtd();
						}
						else if (FrmPortfolioUpdate.Handles(strat))
						{
							LoadFrmPortfolioUpdate();
						}
						else if (FrmSwingTrade.Handles(strat))
						{
							LoadFrmSwingTrade();
						}
                        else if (FrmExpDI1Multileg.Handles(strat))
                        {
                            LoadFrmExpDi1Multileg();
                        }
                        else if (UiForms.Strategies.FrmSpreadMarket.Handles(strat))
                        {
                            LoadFrmSpreadMarket();
                        }
                        else if (_activeOrderForm == null)
						{
							Log.Error("Could not load Order Form for {0}.", strat);
							LoadFrmDirectional();
						}
						break;
					case StrategyType.Fix:
						LoadFrmFixDirectional();
						break;
				}

				// _activeOrderForm must be set at this point. This holds for TraderRobot, but
				// strategy types other than TraderRobot and Fix load nothing here.
				_activeOrderForm.Strategy = strat;
				_activeOrderForm.UpdateForm();
			}
		}

		private void FrmOrder_Paint(object sender, PaintEventArgs e)
		{
		}

		private void UpdateBorderAndBackground()
		{
			var buy = rbtBuy.Checked;
			var sell = rbtSell.Checked;
			// Non-directional strategies always use the spread colours, whatever radio button is
			// checked. For example, a spread strategy with Buy checked is painted with
			// TicketSpreadBorder and TicketSpreadBackground.
			if (Utils.IsNotDirectional(Strategy))
			{
				buy = false;
				sell = false;
			}

			if (Config.User != null)
			{
				Color borderColor, backgroundColor;
				if (buy)
				{
					borderColor = Config.User.TicketBuyBorder;
					backgroundColor = Config.User.TicketBuyBackground;
				}
				else if (sell)
				{
					borderColor = Config.User.TicketSellBorder;
					backgroundColor = Config.User.TicketSellBackground;
				}
				else
				{
					borderColor = Config.User.TicketSpreadBorder;
					backgroundColor = Config.User.TicketSpreadBackground;
				}

				if (_borderPainter != null)
				{
					_borderPainter.Color = borderColor;
				}

				var ctl = _activeOrderForm as Control;
				if (ctl != null)
				{
					ctl.BackColor = backgroundColor;
				}
			}

			// The form is refreshed even when Config.User is null, so the border painter redraws.
			Refresh();
		}

		private void UpdateBuySellStrategyControls()
		{
			if (Utils.IsSideIndependant(Strategy))
			{
				rbtBuy.Visible = false;
				rbtSell.Visible = false;
				return;
			}
			// This strategy hides only the Buy button. Sell keeps whatever visibility it already
			// had.
			if (Strategy == UiStrategy.PortfolioUpdateCashCarry)
			{
				rbtBuy.Visible = false;
				return;
			}
			rbtBuy.Visible = true;
			rbtSell.Visible = true;
		}

		private void rbtBuy_CheckedChanged(object sender, EventArgs e)
		{
			var btn = (RadioButton) sender;
			// Logging is skipped while _selfUpdate is locked, that is while the side is being set
			// from code.
			if (!_selfUpdate.Locked)
			{
				Log.Trace("Ticket side changed. Buy={0} Sell={1}", btn.Checked, rbtSell.Checked, Text);
			}

			if (_activeOrderForm != null)
			{
				// The sub-form is updated before the border, title, execute button and validation,
				// so those steps can read the state of the updated form.
				_activeOrderForm.UpdateForm();
			}

			UpdateBorderAndBackground();
			UpdateTitle();
			UpdateExecuteButton();
			ValidateBuySell();

			var evt = OrderSideChanged;
			if (evt != null)
			{
				evt();
			}

			TextBox txtBuySell;

			// Radio buttons raise this handler both when they become checked and when they become
			// unchecked. Only the newly checked one writes its side into the linked multi-edit
			// text box.
			if (btn.Checked && _multiEditTextBox.TryGetValue(btn, out txtBuySell))
				txtBuySell.Text = Resources.Buy1;
		}

		private void rbtSell_CheckedChanged(object sender, EventArgs e)
		{
			var btn = (RadioButton) sender;

			if (!_selfUpdate.Locked)
			{
				Log.Trace("Ticket side changed. Buy={0} Sell={1}", rbtBuy.Checked, btn.Checked, Text);
			}

			if (_activeOrderForm != null)
			{
				_activeOrderForm.UpdateForm();
			}

			UpdateBorderAndBackground();
			UpdateTitle();
			UpdateExecuteButton();
			ValidateBuySell();

			var evt = OrderSideChanged;
			if (evt != null)
			{
				evt();
			}

			TextBox txtBuySell;

			if (btn.Checked && _multiEditTextBox.TryGetValue(btn, out txtBuySell))
				txtBuySell.Text = Resources.Sell1;
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			try
			{
				Log.Trace("FrmOrder.btnExecute_Click()");

				// An explicit _sendVoStatus is used as it is. If it is Undefined, a loaded order
				// keeps Suspended when it is suspended and otherwise becomes Active. A new
				// multileg, cross or PortfolioUpdate order is sent Suspended. Any other new order
				// stays Undefined.
				var status = _sendVoStatus;

				if (status == VirtualOrderStatus.Undefined && _virtualOrder != null)
				{
					status = VoStatus == VirtualOrderStatus.Suspended
						? VirtualOrderStatus.Suspended
						: VirtualOrderStatus.Active;
				}
				else if (status == VirtualOrderStatus.Undefined && _virtualOrder == null)
				{
					if (Utils.IsMultilegOrCross(Strategy) || (Strategy == UiStrategy.PortfolioUpdate))
					{
						status = VirtualOrderStatus.Suspended;
					}
				}

				var error = Execute(status, true);
				_wasExecuted = true; //Do not ever remove this flag!

				// Duplicate errors are skipped. Other errors are always logged and shown in a
				// message box only when the user setting asks for it.
				if (!_errorDuplicate && !string.IsNullOrEmpty(error))
				{
					error = Resources.ErrorValidatingTicket + ":" + Environment.NewLine + Environment.NewLine + error;
					Log.Error(error);

					if (Config.User.TicketShowValidationErrorOnMsgBox)
					{
						MessageBox.Show(ControlUtils.GetTopLevelForm(this), error, FrmMain.Instance.Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ControlUtils.GetTopLevelForm(this),
					"Erro inesperado executando boleta de algoritmos" + Environment.NewLine + Environment.NewLine +
					LorraLin.Common.Print.PrintException(ex), FrmMain.Instance.Text, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				Log.Exception("Erro inesperado executando boleta de algoritmos", ex);
			}
		}

		private void tsiApprove_btnExecute_Click(object sender, EventArgs e)
		{
			// Sends the approval status for the current virtual order and then closes the window
			// that hosts this ticket.
			SendVe(VirtualOrderStatus.ReadyToSend);
			ControlUtils.GetTopLevelForm(this).Close();
		}

		/// <summary>
		/// Warns when any symbol on the ticket is an option (it has an underlying) whose maturity
		/// date is today by the context's time source. The first such symbol adds the warning and
		/// stops the scan. With no such symbol, or no active form, the warning is removed.
		/// </summary>
		private void ValidateOptionExpiringToday()
		{
			if (_activeOrderForm != null)
			{
				var now = _context.Get<ITimeSource>().GetCurrentDateTime();

				foreach (var symbol in _activeOrderForm.Symbols)
				{
					var info = DataManager.GetInfo(symbol);

					if (info != null && info.UnderlyingSymbol != null)
					{
						if (info.MaturityDate.Date == now.Date)
						{
							UcWarning.AddWarning(MATURITY_DATE_WARNING, "A opção '" + info.Symbol + "' vence hoje " +
								"verifique as condições abaixo e clique em ignorar." + Environment.NewLine +
								" - Verifique a Hora Final na boleta. A ordem deve terminar antes do horário de vencimento." + Environment.NewLine +
								" - Certifique-se de que você não está abrindo nenhuma nova posição na opção que está vencendo. Só é recomendado fechar posições hoje.");

							return;
						}
					}
				}
			}

			UcWarning.RemoveWarning(MATURITY_DATE_WARNING);
		}

		private void btnTools_Click(object sender, EventArgs e)
		{
			Utils.ShowContextMenu(btnTools, ctxTools);
		}

		private void tmiConfig_Click(object sender, EventArgs e)
		{
			FrmConfigTree.Instance.Context = _context;
			FrmConfigTree.Instance.ConfigItem = FrmConfigTree.ConfigItems.Ticket;
			FrmConfigTree.Instance.ShowAndActivate();
		}

		private void tmiAddQuickOrders_Click(object sender, EventArgs e)
		{
			var frm = new FrmQuickOrders(_context);
			// The quick-order dialog is shown only when a virtual order could be built from the
			// ticket.
			var vo = BuildVirtualOrderForQuickOrders();
			if (vo == null) return;

			frm.PreviewVisible = false;
			frm.AskToSaveQuickOrder(vo, Strategy, _activeOrderForm);
			frm.ShowDialog(this);
		}

		private void tmiShowQuickHelp_Click(object sender, EventArgs e)
		{
			SetOnlineHelpVisible(tmiShowQuickHelp.Checked);
			Config.User.ShowOnlineHelpOnTicket = tmiShowQuickHelp.Checked;
		}

		/// <summary>
		/// Polls ActiveControl and raises ActiveControlChanged only when the focused control
		/// changes by reference, so subscribers are not notified on every tick.
		/// </summary>
		private void tmTick_Tick(object sender, EventArgs e)
		{
			var ctl = ActiveControl;
			if (!ReferenceEquals(ctl, _activeControl))
			{
				_activeControl = ctl;
				if (ActiveControlChanged != null)
				{
					ActiveControlChanged(_activeControl);
				}
			}
		}

		/// <summary>
		/// Acts as a one-shot delay: it applies the pending _executeEnabled value once and then
		/// stops the timer.
		/// </summary>
		private void tmDisableExecute_Tick(object sender, EventArgs e)
		{
			btnExecute.Enabled = _executeEnabled;
			tmDisableExecute.Stop();
		}

		/// <summary>
		/// Prepares the execute drop-down before showing it. A loaded order changes the captions to
		/// Replace. When no approval is needed, the item for the order's current status is bolded
		/// and the other is disabled. When approval is needed, Approve is bolded and both execute
		/// items are enabled only for users without the approve permission.
		/// </summary>
		private void btnExecuteDropDown_Click(object sender, EventArgs e)
		{
			var status = _sendVoStatus;

			if (status == VirtualOrderStatus.Undefined && _virtualOrder != null)
			{
				status = VoStatus;
			}

			var fmt = _context.Get<IFormatProvider>();
			tsiExecuteResumed.Enabled = true;
			tsiExecuteSuspended.Enabled = true;

			string btnText;
			if (_virtualOrder != null)
			{
				if (Utils.ReqApproval(_virtualOrder) == false)
				{
					// Ticket was ALREADY marked to be suspended or active so werite "Replace" rather than "Execute"
					if (VoStatus == VirtualOrderStatus.Suspended)
					{
						tsiExecuteResumed.Font = FontUtils.SetBold(tsiExecuteResumed.Font, false);
						tsiExecuteSuspended.Font = FontUtils.SetBold(tsiExecuteSuspended.Font, true);
						tsiApprove.Font = FontUtils.SetBold(tsiExecuteResumed.Font, false);
						tsiExecuteResumed.Enabled = false;
					}
					else
					{
						tsiExecuteResumed.Font = FontUtils.SetBold(tsiExecuteResumed.Font, true);
						tsiExecuteSuspended.Font = FontUtils.SetBold(tsiExecuteSuspended.Font, false);
						tsiApprove.Font = FontUtils.SetBold(tsiExecuteResumed.Font, false);
						tsiExecuteSuspended.Enabled = false;
					}
					btnText = Resources.Replace;
				}
				else
				{
					tsiExecuteResumed.Font = FontUtils.SetBold(tsiExecuteResumed.Font, false);
					tsiExecuteSuspended.Font = FontUtils.SetBold(tsiExecuteSuspended.Font, false);
					tsiApprove.Font = FontUtils.SetBold(tsiApprove.Font, true);
					btnText = Resources.Replace;
					tsiExecuteResumed.Enabled = !HasApprovePermission;
					tsiExecuteSuspended.Enabled = !HasApprovePermission;
				}
			}
			else
			{
				btnText = Resources.Execute;
			}

			// With no custom caption, the item text is rebuilt. With a custom caption it is added
			// only when that mode is supported. Otherwise the previous text stays.
			if (string.IsNullOrEmpty(_executeResumedCaption))
			{
				tsiExecuteResumed.Text = btnText + " (" + Resources.Active + ")";
			}
			else if (SupportsResumedExecution)
			{
				tsiExecuteResumed.Text = btnText + " (" + Resources.Active + " - " + _executeResumedCaption + ")";
			}

			if (string.IsNullOrEmpty(_executeSuspendedCaption))
			{
				tsiExecuteSuspended.Text = btnText + " (" + Resources.SuspendedRefSecurity + ")";
			}
			else if (SupportsSuspendedExecution)
			{
				tsiExecuteSuspended.Text =
					btnText + " (" + Resources.SuspendedRefSecurity + " - " + _executeSuspendedCaption + ")";
			}

			var strategy = Strategy;
			// Inactive or executed orders cannot be sent again in either mode. For other statuses,
			// a mode that is the only unsupported one is disabled. For example, with suspended
			// unsupported and resumed supported, the Suspended item is disabled and gets the
			// OnlyExecuteResumed suffix.
			if (status == VirtualOrderStatus.Inactive || status == VirtualOrderStatus.Executed)
			{
				tsiExecuteSuspended.Enabled = false;
				tsiExecuteResumed.Enabled = false;
				tsiExecuteResumed.Text += " - " + string.Format(Resources.DisableForStatusOrder, Utils.GetVoStatusName(status));
				tsiExecuteResumed.Font = FontUtils.SetBold(tsiExecuteResumed.Font, false);
				tsiExecuteSuspended.Font = FontUtils.SetBold(tsiExecuteSuspended.Font, false);
			}
			else
			{
				if (!SupportsSuspendedExecution && SupportsResumedExecution)
				{
					tsiExecuteSuspended.Enabled = false;
					tsiExecuteSuspended.Text += " - " + Resources.OnlyExecuteResumed;
				}

				if (!SupportsResumedExecution && SupportsSuspendedExecution)
				{
					tsiExecuteResumed.Enabled = false;
					tsiExecuteResumed.Text += " - " + Resources.OnlyExecuteSuspended;
				}
			}

			ctxExecute.Show(btnExecute, 0, btnExecute.Bottom - 2);
		}

		private void FrmOrder_Resize(object sender, EventArgs e)
		{
			// Resize will be done by _uiThread to avoid deadlocks
			if (_resizing)
				return;

			_updateSize.Signal();
		}

		private void btnPrevUpdate_Click(object sender, EventArgs e)
		{
			MoveInHistoryOffset(-1);
		}

		private void btnNextUpdate_Click(object sender, EventArgs e)
		{
			MoveInHistoryOffset(1);
		}

		/// <summary>
		/// Builds a new menu on each click with one entry per history update. Tag holds the
		/// zero-based index and the text shows it one-based, so 3 entries give "#1" to "#3" with
		/// tags 0 to 2. The history list is locked while it is read.
		/// </summary>
		private void lblUpdateNum_Click(object sender, EventArgs e)
		{
			if (_virtualOrder == null)
			{
				return;
			}

			var ctx = new ContextMenuStrip();
			var history = DataManager.GetVirtualOrderHistory(_virtualOrder.VirtualOrderID);
			lock (history)
			{
				for (var i = 0; i < history.Count; i++)
				{
					var tsi = new ToolStripMenuItem();
					tsi.Tag = i;
					tsi.Text = string.Format("Exibir #{0}", i + 1);
					tsi.Click += OnHistoryItemClick;

					ctx.Items.Add(tsi);
				}
			}

			ctx.Show(lblUpdateNum, 0, lblUpdateNum.Height - 1);
		}

		private void UpdateUcWarningGroup()
		{
			// The warning group key is the normalized strategy name. None falls back to the
			// display name "Default".
			var strat = Utils.Normalize(Strategy);
			if (strat != UiStrategy.None)
			{
				ucWarning.SetGroup(strat.ToString(), Utils.GetStrategyName(strat));
			}
			else
			{
				ucWarning.SetGroup(strat.ToString(), "Default");
			}
		}

		private void FrmOrder_Load(object sender, EventArgs e)
		{
			// Setting AcceptButton makes the Enter key run btnExecute_Click.
			if (Config.User.ExecuteOnEnter)
			{
				AcceptButton = btnExecute;
			}

			Icon = FrmMain.Instance.Icon;

			Utils.CheckThreadUiLanguage();

			UpdateUcWarningGroup();

			var lic = _context.Get<IUserLicense>();
			tsiUpdateLicense.Enabled = (lic != null);

			_ticketOpenTime = DateTime.Now;

			// The remember option starts checked when the default flag is set or when a last robot
			// is already stored.
			tsiRememberLastRobotId.Checked = Config.User.RememberLastRobotIdDefault || !string.IsNullOrEmpty(Config.User.RememberLastRobotId);
			tsiRobotIdDefault.Checked = !string.IsNullOrEmpty(Config.User.DefaultRobotId);
			tsiAutoAssignRobot.Checked = Config.User.AutoAssignRobot;
			lblStrategyOfUser.Text = Resources.OfRefAmmountXOfY.ToLower();

			ucOnlineHelp.ShowHelpText(Resources.ClickOrPassMouseOverFieldForHelp);

			// Pra ficar padrão com o resto da aplicação quando formatado AM/PM
			dtpPushExpireDateTime.Format = DateTimePickerFormat.Custom;
			dtpPushExpireDateTime.CustomFormat =
				CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
				CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

			// Assigning the property to itself runs its setter again with the current value, so
			// its side effects apply once the form has loaded.
			SendUserTextToMemo = SendUserTextToMemo;

			Boolean autoSendEmail = ClientManager.RobotClient.ClientPushAvailable;
			tsiClientPush.Visible = autoSendEmail;
			tsiClientPush.Enabled = autoSendEmail;
		}

		private void tsiExecuteResumed_Click(object sender, EventArgs e)
		{
			// Unlike btnExecute_Click, the status here is fixed by the menu item and not derived,
			// and the returned error text is not shown.
			Execute(VirtualOrderStatus.Active, true);
		}

		private void tsiExecuteSuspended_Click(object sender, EventArgs e)
		{
			Execute(VirtualOrderStatus.Suspended, true);
		}

		private void FrmOrder_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				ucWarning.UpdateData();
			}
		}

		private void MakeFieldsReadOnly()
		{
			// Needs _activeOrderForm to be loaded. The trader selector is disabled here and
			// everything else is handed to the sub-form.
			using (var g = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.MakeFieldsReadOnly()"))
			{
				lblTraderId.Enabled =
					cmbTraderId.Enabled = false;
				_activeOrderForm.MakeFieldsReadOnly();
			}
		}

		/// <summary>
		/// Sends only a status change for _virtualOrderId through the context's IServer. The robot
		/// is copied only when a virtual order is loaded.
		/// </summary>
		private void SendVe(VirtualOrderStatus status)
		{
			var ve = new VirtualExecReport();
			ve.VirtualOrderID = _virtualOrderId;
			ve.Status = status;

			if (_virtualOrder != null)
			{
				ve.RobotID = _virtualOrder.RobotID;
			}

			var msg = new EFVirtualExecReportMsg(ve);

			var server = _context.Get<IServer>();
			server.Send(msg);
		}

		private string ValidateTemporaryVoId()
		{
			//Verificar presença de VO temporários
			if (_virtualOrder != null)
			{
				// Negative IDs belong to orders that exist only on this client. A replace is
				// refused when the original ID is negative, or when there is no original and the
				// order's own ID is negative. For example, orig 0 with ID -5 is refused, while
				// orig 12 with ID -5 passes. The message is shown and also returned.
				if ((_virtualOrder.OrigVirtualOrderID < 0) ||
				    ((_virtualOrder.OrigVirtualOrderID == 0) && (_virtualOrder.VirtualOrderID < 0)))
				{
					MessageBox.Show(ControlUtils.GetTopLevelForm(this), Resources.CantReplaceNegativeVoId,
						FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return Resources.CantReplaceNegativeVoId;
				}
			}

			return null;
		}
	}
}
