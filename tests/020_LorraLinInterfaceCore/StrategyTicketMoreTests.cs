using System;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The robot ticket with the strategy forms of cash and carry, symbol indexer, direct OTD,
	/// intraday average and condition orders: the fields a user fills map to the robot order the
	/// form builds, and an invalid field is refused.
	/// </summary>
	public class StrategyTicketMoreTests
	{
		[Fact]
		public void CashCarry_fields_map_to_the_order()
		{
			var vo = StrategyTicketTests.OnTicket(UiStrategy.CashCarryIndex, OrderSide.Buy, new[] { "cmbSymbol", "WINZ26" }, (f, o) =>
			{
				((NumericUpDown)((Control)o).Controls.Find("nudOrderQty", true)[0]).Value = 10;
				return StrategyTicketTests.Build(o);
			});
			Assert.Equal(UiStrategy.CashCarryIndex, Utils.GetUiStrategy(vo));
			Assert.Equal("WINZ26", vo.Symbols[0]);
			Assert.Equal(10, vo.OrderQty);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
		}

		[Fact]
		public void CashCarry_index_composition_of_the_day_comes_with_the_logon()
		{
			// What the ticket's send checks before it asks whether to go on with an out-of-date composition: the
			// composition of the future's index, dated today.
			TheProgram.LogIn();
			IndexComposition comp = null;
			Assert.True(TheProgram.WaitFor(() => (comp = DataManager.GetRobotIndexComposition(DataManager.GetInfo("WINZ26").UnderlyingIndex)) != null));
			Assert.Equal(DateTime.Today, comp.UpdateDate.Date);
			Assert.Equal(new[] { "PETR4", "VALE3" }, comp.IndexStocks.Cast<IndexStock>().Select(s => s.Symbol).ToArray());
		}

		[Fact]
		public void SymbolIndexer_fields_map_to_the_order()
		{
			var vo = StrategyTicketTests.OnTicket(UiStrategy.SymbolIndexer, OrderSide.Sell, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "300", "nudPriceLimit", "27,5" }, (f, o) => StrategyTicketTests.Build(o));
			Assert.Equal(StrategyAlgorithm.SymbolIndexer, vo.TargetStrategy);
			Assert.Equal("PETR4", vo.Symbols[0]);
			Assert.Equal(300, vo.OrderQty);
			Assert.Equal(27.5, vo.PriceLimit, 6);
			Assert.Equal(OrderSide.Sell, vo.OrderSide);
			// A new ticket takes the user's saved execution option, by default the last trade.
			Assert.Equal(ExecutionOption.LastTrade, vo.ExecutionOption);
		}

		[Fact]
		public void DirectOtd_fields_map_to_the_order()
		{
			var vo = StrategyTicketTests.OnTicket(UiStrategy.DirectOtd, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "1000", "nudBuyPx", "27,2", "nudSellPx", "27,3" }, (f, o) => StrategyTicketTests.Build(o));
			Assert.Equal(StrategyAlgorithm.DirectOtd, vo.TargetStrategy);
			Assert.Equal("PETR4", vo.Symbols[0]);
			Assert.Equal(1000, vo.OrderQty);
			Assert.Equal(27.3, vo.PriceLimit, 6);
			Assert.Equal(27.2, vo.PriceLimit2, 6);
		}

		[Fact]
		public void IntradayAvg_fields_map_to_the_order()
		{
			// As a quick order template is edited: a new intraday average order is refused on opening, since its
			// algorithm names no permission (RobotPermissions.GetPermissionFor), so no user may send it.
			var vo = StrategyTicketTests.OnTicket(UiStrategy.IntradayAvg, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "500", "txtOrderBuyPosition", "100", "txtOrderSellPosition", "200", "txtOrderBuyDif", "0,05" }, (f, o) => StrategyTicketTests.Build(o), OrderFormBuilder.Options.QuickOrderEditing);
			Assert.Equal(StrategyAlgorithm.IntradayAvg, vo.TargetStrategy);
			Assert.Equal("PETR4", vo.Symbols[0]);
			Assert.Equal(500, vo.OrderQty);
			Assert.Equal(100, vo.OrderBuyPositioning);
			Assert.Equal(200, vo.OrderSellPositioning);
			Assert.Equal(0.05, vo.OrderBuyDif, 6);
		}

		[Fact]
		public void ConditionOrders_fields_map_to_the_order()
		{
			var vo = StrategyTicketTests.OnTicket(UiStrategy.Oco, OrderSide.Undefined, new string[0], (f, o) =>
			{
				// One condition order a row: sell PETR4 at a gain or at a loss, whichever comes first.
				var legs = ((UcSymbolList)((Control)o).Controls.Find("ucSymbolList", true)[0]).Legs;
				Assert.Equal(2, legs.Count);
				legs[0].cmbSymbol.Text = "PETR4";
				legs[0].rbtSell.Checked = true;
				legs[0].nudQty.Text = "100";
				legs[0].nudPrice.Value = 28;
				legs[1].cmbSymbol.Text = "PETR4";
				legs[1].rbtSell.Checked = true;
				legs[1].nudQty.Text = "100";
				legs[1].nudPrice.Value = 26;
				((Form)o).ValidateChildren();
				return StrategyTicketTests.Build(o);
			});
			Assert.Equal(StrategyAlgorithm.OCO, vo.TargetStrategy);
			Assert.Equal(new[] { "PETR4", "PETR4" }, vo.Symbols.ToArray());
			Assert.Equal(new[] { OrderSide.Sell, OrderSide.Sell }, vo.OrderSides.ToArray());
			Assert.Equal(new long[] { 100, 100 }, vo.OrderQtys.ToArray());
			Assert.Equal(new[] { 28.0, 26.0 }, vo.PriceLimits.ToArray());
		}
	
		[Fact]
		public void ConditionOrders_single_leg_is_refused_with_its_message()
		{
			// The check the send button runs first (CanExecuteOrError): it marks the row and returns the message;
			// the send then offers a bypass in a question box, so the test stops at the check.
			var error = StrategyTicketTests.OnTicket(UiStrategy.Oco, OrderSide.Undefined, new string[0], (f, o) =>
			{
				var legs = ((UcSymbolList)((Control)o).Controls.Find("ucSymbolList", true)[0]).Legs;
				legs[0].cmbSymbol.Text = "PETR4";
				legs[0].rbtSell.Checked = true;
				legs[0].nudQty.Value = 100;
				legs[0].nudPrice.Value = 28;
				bool bypass = true;
				return f.CanExecuteOrError(ref bypass);
			});
			Assert.Contains(string.Format(LorraLin.Interface.Core.Properties.Resources.MinimumNumLegsIsX, 2), error);
		}

		[Fact]
		public void CashCarry_edited_effective_quantities_go_with_the_order()
		{
			var vo = StrategyTicketTests.OnTicket(UiStrategy.CashCarryIndex, OrderSide.Buy, new[] { "cmbSymbol", "WINZ26" }, (f, o) =>
			{
				var stocks = (FrmIndexStocks)o.GetType().GetField("_frmIndexStocks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
				stocks.EditEffectiveQty = true;
				foreach (var s in stocks.Stocks) s.EffectiveQty = 300;
				return StrategyTicketTests.Build(o);
			});
			Assert.True(vo.UseOrderQtys);
			Assert.Equal(new long[] { 300, 300 }, vo.OrderQtys.Skip(1).ToArray());
		}
	}
}
