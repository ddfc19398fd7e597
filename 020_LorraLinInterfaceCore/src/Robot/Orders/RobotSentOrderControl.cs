/*
 * Handles the Cancel and Change actions on robot-sent orders. Both actions receive the selected
 * rows as untyped user data, cast them to IRealOrderItem and hand them to Cancel or Replace.
 * Replace opens the order-change form unless the order belongs to a push-monitoring strategy.
 * Cancel sends one manual cancel message per selected order through the server found in the
 * registry, then shows a single warning about strategies that may place new orders on their own.
 */
using System;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using EFMsgs;
using LorraLin.Logging;
using LorraLin.Common.Containers;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Interface.Core;

namespace LorraLin.Interface.Core.Robot.Orders
{
	internal class RobotSentOrderControl
	{
		/// <summary>
		/// Registry passed to the change form and used to look up the server when cancelling.
		/// </summary>
		private IRegistry _context;
		private StaticAction _replaceAction, _cancelAction;

		public RobotSentOrderControl(IRegistry context)
		{
			_context = context;
			// Each action is bound to its handler here, so the properties below expose working
			// actions unless they are replaced through their setters.
			_cancelAction = new StaticAction("&Cancelar", OnCancel);
			_replaceAction = new StaticAction("&Alterar...", OnReplace);
		}

		[UIAction]
		public StaticAction ReplaceAction
		{
			get { return _replaceAction; }
			set { _replaceAction = value; }
		}

		[UIAction]
		public StaticAction CancelAction
		{
			get { return _cancelAction; }
			set { _cancelAction = value; }
		}

		internal void Replace(IRealOrderItem item)
		{
			try
			{
				// Orders that carry a PushID and target either push-monitoring strategy cannot be
				// changed by hand: the user is warned and no form is created.
				VirtualOrder vo = DataManager.GetVirtualOrder(item.VirtualOrderId);
				if (vo != null && !string.IsNullOrEmpty(vo.PushID))
				{
					switch (vo.TargetStrategy)
					{
						case StrategyAlgorithm.StrategyAlgorithmPushOrderMonitoring:
						case StrategyAlgorithm.StrategyAlgorithmPushOrderStockMonitoring:
							System.Windows.Forms.MessageBox.Show(FrmMain.Instance, string.Format(Resources.NotAllowedToPlaceOrModifyManualOrdersOnPushX0, Utils.GetStrategyName(vo.TargetStrategy)), FrmMain.Instance.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
							return;
					}
				}
				// The form is built and filled from the item, but it is shown only while the order
				// can still change; for Expired, Canceled, StrategyCanceled or Filled orders
				// nothing is displayed.
				var form = new FrmRealOrder(_context);
				form.Replace(item);
				switch(item.Status)
				{
					case RealOrderStatus.Expired:
					case RealOrderStatus.Canceled:
					case RealOrderStatus.StrategyCanceled:
					case RealOrderStatus.Filled:
						break;
					default:
						WindowManager.Show(form);
						break;
				}
			}
			catch (Exception ex)
			{
				// Any failure while loading the order or building the form ends here, with the
				// printed exception appended to the message.
				MessageBox.Show(FrmMain.Instance, "Não foi possível mostrar o diálogo de alteração de ordem por um erro interno. Por favor, entre em contato com o suporte.\n\n" + LorraLin.Common.Print.PrintException(ex), "Erro interno", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		public void Cancel(IEnumerable<IRealOrderItem> ros)
		{
			// Collects the strategies of cancelled orders that may send new orders by themselves;
			// its Count picks singular or plural wording in the final warning.
			DictionarySet<StrategyAlgorithm> autoCancelError = new DictionarySet<StrategyAlgorithm>();
			int manualOrders = 0;
			int ordersWitoutStrategy = 0;

			foreach (var item in ros)
			{
				// The cancel request reuses the sent order's original IDs, robot and symbol, is
				// flagged manual and carries the Canceled status. It is sent before the strategy
				// is looked at, so the later warning never holds a cancel back.
				RealOrder ro = new RealOrder();
				ro.Manual = true;
				ro.RealOrderID = item.OrigRealOrderId;
				ro.VirtualOrderID = item.OrigVirtualOrderIdValue;
				ro.RobotID = item.RobotId;
				ro.Symbol = item.Symbol;
				ro.OrderStatus = RealOrderStatus.Canceled;
				_context.Get<IServer>().Send(new EFRealOrderMsg(ro));
				var vo = DataManager.GetVirtualOrder(item.VirtualOrderId);
				// When no virtual order is found, vo?.TargetStrategy is null and no case matches,
				// so the order is cancelled without a warning; push-monitoring and indifferent
				// orders add nothing either.
				switch (vo?.TargetStrategy)
				{
					case StrategyAlgorithm.StrategyAlgorithmCashVsFuture:
					case StrategyAlgorithm.StrategyAlgorithmCashCarry:
					case StrategyAlgorithm.StrategyAlgorithmCashCarryNew:
					case StrategyAlgorithm.StrategyAlgorithmDirectional:
					case StrategyAlgorithm.StrategyAlgorithmMultiLeg:
						autoCancelError.Set(vo.TargetStrategy);
						break;
					case StrategyAlgorithm.StrategyAlgorithmPushOrderMonitoring:
						break;
					case StrategyAlgorithm.StrategyAlgorithmIndifferent:
						break;
				}
				if (item.Manual) manualOrders++;
			}

			if (ordersWitoutStrategy != 0 && manualOrders == 0)
			{
				System.Windows.Forms.MessageBox.Show(FrmMain.Instance, "Desculpe. Você só pode cancelar ordens colocadas manualmente.", "Ordem Inválida", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}

			// One warning covers the whole selection, naming the strategies separated by commas,
			// and the same text is written to the log.
			if (autoCancelError.Count != 0)
			{
				string msg = Print.PluralFormat(Resources.RequestedSentOrderCancelOnStrategyThatCanSendNewOrder, autoCancelError.Count, Print.PrintEnumerable(from s in autoCancelError select Utils.GetStrategyName(s), ", "));
				Log.Info("Alert shown to user: " + msg);
				System.Windows.Forms.MessageBox.Show(FrmMain.Instance, msg, FrmMain.Instance.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		private void OnCancel(object sender, object userData)
		{
			// Cast is lazy, so the selection is enumerated only inside Cancel's loop.
			var ls = ((System.Collections.IEnumerable)userData).Cast<IRealOrderItem>();
			Cancel(ls);
		}

		private void OnReplace(object sender, object userData)
		{
			// The selection is materialised so it can be counted: exactly one row opens the change
			// form, while none or several show a warning instead.
			var list = ((System.Collections.IEnumerable)userData).Cast<IRealOrderItem>().ToList();
			if (list.Count == 1)
				Replace(list.Single());
			else if (list.Count == 0)
				System.Windows.Forms.MessageBox.Show(FrmMain.Instance, Resources.SelectOneSentOrder, FrmMain.Instance.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			else
				System.Windows.Forms.MessageBox.Show(FrmMain.Instance, Resources.SelectNoMoreThanOneSentOrder, FrmMain.Instance.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}
	}
}
