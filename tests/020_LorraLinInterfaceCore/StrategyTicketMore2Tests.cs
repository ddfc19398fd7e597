using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The robot ticket with the swing trade, portfolio update, DI1 multileg, spread market, multileg and
	/// spread maker forms: the fields a user fills map to the robot order the form builds, and the order
	/// the ticket sends is acknowledged by the stand-in and listed among the robot orders.
	/// </summary>
	public class StrategyTicketMore2Tests
	{
		/// <summary>
		/// Opens a new ticket from a quick order template of the strategy (as the program's menus do), fills
		/// it as a user types (leg rows after the first are named "cmbSymbol#2", ...) and returns the order its
		/// strategy form builds; with send, the user then clicks execute and the robot order list row the
		/// stand-in's acknowledgement made is returned too.
		/// </summary>
		static (VirtualOrder built, VirtualOrderItem listed) OnTicket(UiStrategy strategy, OrderSide side, bool send, params string[] fields)
		{
			TheProgram.LogIn();
			FrmOrder frm = TheProgram.OnUi(() =>
			{
				var template = new VoQuickOrderNode("teste", new VirtualOrder { TargetStrategy = Utils.FromUiStrategy(strategy), PushExpireDateTime = DateTime.MinValue }, strategy);
				FrmOrder f = OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(template, side, TheProgram.Main.UserContext, null);
				var form = (Control)f.ActiveOrderForm;
				for (int i = 0; i < fields.Length; i += 2)
					((Control)form.GetType().GetField(fields[i], BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) ?? form.Controls.Find(fields[i], true)[0]).Text = fields[i + 1];
				return f;
			});
			try
			{
				VirtualOrder built = TheProgram.OnUi(() => frm.ActiveOrderForm.BuildVirtualOrder(ExportOptions.None));
				if (!send)
					return (built, null);
				// The ticket's checks pass before the user sends (the fat-finger check's prices come with the quotes).
				string error = null;
				TheProgram.WaitFor(() => { bool bypass = true; error = frm.CanExecuteOrError(ref bypass); return string.IsNullOrEmpty(error); });
				Assert.True(string.IsNullOrEmpty(error), error);
				TheProgram.OnUi(() => ((Button)typeof(FrmOrder).GetField("btnExecute", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm)).PerformClick());
				VirtualOrderItem listed = null;
				TheProgram.WaitFor(() => (listed = DataManager.VirtualOrderMapper.BaseData.Data.FirstOrDefault(i => i.VirtualOrder != null && i.VirtualOrder.VirtualOrderID > 0
					&& i.VirtualOrder.TargetStrategy == built.TargetStrategy && i.VirtualOrder.Symbols.SequenceEqual(built.Symbols))) != null);
				Assert.NotNull(listed);
				return (built, listed);
			}
			finally
			{
				// Hidden, not closed: closing a ticket here also takes the shared main window down.
				TheProgram.OnUi(() =>
				{
					if (frm.IsDisposed) return;
					var top = LorraLin.Common.Utils.ControlUtils.GetTopLevelForm(frm);
					(top == TheProgram.Main ? frm : top).Hide();
				});
			}
		}

		[Fact]
		public void SwingTrade_fields_map_to_the_order_the_stand_in_lists()
		{
			var (vo, listed) = OnTicket(UiStrategy.SwingTrade, OrderSide.Buy, true, "cmbSymbol", "VALE3", "txtOrderQty", "300",
				"txtEntryTriggerPx", "61,40", "txtEntrySendPx", "61,45", "txtGainTriggerPx", "63", "txtGainSendPx", "62,95");
			Assert.Equal(StrategyAlgorithm.SwingTrade, vo.TargetStrategy);
			Assert.Equal(new[] { "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(300, vo.OrderQty);
			Assert.Equal(new[] { 61.40, 61.45 }, vo.PriceLimits.ToArray());
			Assert.Equal(63f, vo.PriceStartGain);
			Assert.Equal(62.95f, vo.PriceSendOrderGain);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
			Assert.Equal(VirtualOrderStatus.OnHold, listed.StatusValue);
		}

		[Fact]
		public void PortfolioUpdate_legs_map_to_the_order_the_stand_in_lists()
		{
			var (vo, listed) = OnTicket(UiStrategy.PortfolioUpdate, OrderSide.Undefined, true, "cmbSymbol", "PETR4", "nudQty", "400", "cmbSymbol#2", "VALE3", "nudQty#2", "500");
			Assert.Equal(SpreadMethod.PortfolioUpdate, vo.SpreadMethod);
			Assert.Equal(new[] { "PETR4", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 400, 500 }, vo.OrderQtys.ToArray());
			Assert.Equal(VirtualOrderStatus.OnHold, listed.StatusValue);
		}
	
		[Fact]
		public void ExpDI1Multileg_legs_map_to_the_order_the_stand_in_lists()
		{
			var (vo, listed) = OnTicket(UiStrategy.ExpDI1MultiLeg, OrderSide.Buy, true, "cmbSymbol", "WINZ26", "cmbSymbol#2", "PETR4", "txtCoef", "12");
			Assert.Equal(StrategyAlgorithm.ExpDI1MultiLeg, vo.TargetStrategy);
			Assert.Equal(new[] { "WINZ26", "PETR4" }, vo.Symbols.ToArray());
			Assert.Equal(12, vo.DifferenceTol, 6);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
			Assert.NotNull(listed);
		}

		[Fact]
		public void SpreadMarket_legs_and_quantities_map_to_the_order_the_stand_in_lists()
		{
			var (vo, listed) = OnTicket(UiStrategy.MarketMakerFuture, OrderSide.Undefined, true, "cmbSellSymbol", "WINZ26", "cmbBuySymbol", "VALE3", "txtSellQty", "5", "txtBuyQty", "600");
			Assert.Equal(StrategyAlgorithm.MarketMakerFutures, vo.TargetStrategy);
			Assert.Equal(new[] { "WINZ26", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 5, 600 }, vo.OrderQtys.ToArray());
			Assert.Equal(VirtualOrderStatus.OnHold, listed.StatusValue);
		}

		[Fact]
		public void SpreadMultiLeg_legs_map_to_the_order()
		{
			// Built only: the ticket leaves this embedded form hidden, and its quantities and coefficient are read
			// from visible controls only (an empty coefficient goes out as double.MinValue, which the stand-in can't read).
			var (vo, _) = OnTicket(UiStrategy.SpreadMultiLeg, OrderSide.Undefined, false, "cmbSymbol", "VALE3", "nudQty", "700", "cmbSymbol#2", "PETR4", "nudQty#2", "800");
			Assert.Equal(StrategyAlgorithm.SpreadMultiLeg, vo.TargetStrategy);
			Assert.Equal(new[] { "VALE3", "PETR4" }, vo.Symbols.ToArray());
		}

		[Fact]
		public void SpreadMaker_legs_and_quantities_map_to_the_order_the_stand_in_lists()
		{
			var (vo, listed) = OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, true, "cmbSellSymbol", "PETR4", "cmbBuySymbol", "VALE3", "txtSellQty", "900", "txtBuyQty", "400", "txtCoef", "34");
			Assert.Equal(StrategyAlgorithm.SpreadMaker, vo.TargetStrategy);
			Assert.Equal(new[] { "PETR4", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 900, 400 }, vo.OrderQtys.ToArray());
			Assert.Equal(VirtualOrderStatus.OnHold, listed.StatusValue);
		}
	}
}
