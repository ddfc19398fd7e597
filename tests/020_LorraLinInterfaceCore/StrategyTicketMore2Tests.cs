using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Robot.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The robot ticket with the swing trade, portfolio update, DI1 multileg, spread market, multileg and
	/// spread maker forms: the fields a user fills map to the robot order the form builds.
	/// </summary>
	public class StrategyTicketMore2Tests
	{
		/// <summary>
		/// Opens a new ticket from a quick order template of the strategy (as the program's menus do), fills
		/// it as a user types (leg rows after the first are named "cmbSymbol#2", ...) and returns the order its
		/// strategy form builds.
		/// </summary>
		static VirtualOrder OnTicket(UiStrategy strategy, OrderSide side, params string[] fields)
		{
			return OnTicket(strategy, side, fields, frm => TheProgram.OnUi(() => frm.ActiveOrderForm.BuildVirtualOrder(ExportOptions.None)));
		}

		static T OnTicket<T>(UiStrategy strategy, OrderSide side, string[] fields, Func<FrmOrder, T> use)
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
				return use(frm);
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
			var vo = OnTicket(UiStrategy.SwingTrade, OrderSide.Buy, "cmbSymbol", "VALE3", "txtOrderQty", "300",
				"txtEntryTriggerPx", "61,40", "txtEntrySendPx", "61,45", "txtGainTriggerPx", "63", "txtGainSendPx", "62,95");
			Assert.Equal(StrategyAlgorithm.SwingTrade, vo.TargetStrategy);
			Assert.Equal(new[] { "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(300, vo.OrderQty);
			Assert.Equal(new[] { 61.40, 61.45 }, vo.PriceLimits.ToArray());
			Assert.Equal(63f, vo.PriceStartGain);
			Assert.Equal(62.95f, vo.PriceSendOrderGain);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
		}

		[Fact]
		public void PortfolioUpdate_legs_map_to_the_order_the_stand_in_lists()
		{
			var vo = OnTicket(UiStrategy.PortfolioUpdate, OrderSide.Undefined, "cmbSymbol", "PETR4", "nudQty", "400", "cmbSymbol#2", "VALE3", "nudQty#2", "500");
			Assert.Equal(SpreadMethod.PortfolioUpdate, vo.SpreadMethod);
			Assert.Equal(new[] { "PETR4", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 400, 500 }, vo.OrderQtys.ToArray());
		}
	
		[Fact]
		public void ExpDI1Multileg_legs_map_to_the_order_the_stand_in_lists()
		{
			var vo = OnTicket(UiStrategy.ExpDI1MultiLeg, OrderSide.Buy, "cmbSymbol", "WINZ26", "cmbSymbol#2", "PETR4", "txtCoef", "12");
			Assert.Equal(StrategyAlgorithm.ExpDI1MultiLeg, vo.TargetStrategy);
			Assert.Equal(new[] { "WINZ26", "PETR4" }, vo.Symbols.ToArray());
			Assert.Equal(12, vo.DifferenceTol, 6);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
		}

		/// <summary>
		/// The spread market ticket's legs map to the order; with the future emptied (which empties the stock
		/// leg too) the ticket refuses to send, naming the field (on the MarketMaker - Futuro ticket).
		/// </summary>
		[Fact]
		public void SpreadMarket_legs_and_quantities_map_to_the_order_and_an_empty_leg_is_refused()
		{
			string refused = null;
			var vo = OnTicket(UiStrategy.MarketMakerFuture, OrderSide.Undefined, new[] { "cmbSellSymbol", "WINZ26", "cmbBuySymbol", "VALE3", "txtSellQty", "5", "txtBuyQty", "600" }, frm => TheProgram.OnUi(() =>
			{
				var built = frm.ActiveOrderForm.BuildVirtualOrder(ExportOptions.None);
				frm.Controls.Find("cmbSellSymbol", true)[0].Text = "";
				bool bypass = true;
				refused = frm.CanExecuteOrError(ref bypass);
				return built;
			}));
			Assert.Equal(StrategyAlgorithm.MarketMakerFutures, vo.TargetStrategy);
			Assert.Equal(new[] { "WINZ26", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 5, 600 }, vo.OrderQtys.ToArray());
			Assert.Contains("O campo Futuro deve ser preenchido.", refused);
		}

		[Fact]
		public void SpreadMultiLeg_legs_map_to_the_order()
		{
			// Built only: the ticket leaves this embedded form hidden, and its quantities and coefficient are read
			// from visible controls only (an empty coefficient goes out as double.MinValue, the form's unset value).
			var vo = OnTicket(UiStrategy.SpreadMultiLeg, OrderSide.Undefined, "cmbSymbol", "VALE3", "nudQty", "700", "cmbSymbol#2", "PETR4", "nudQty#2", "800");
			Assert.Equal(StrategyAlgorithm.SpreadMultiLeg, vo.TargetStrategy);
			Assert.Equal(new[] { "VALE3", "PETR4" }, vo.Symbols.ToArray());
		}

		[Fact]
		public void SpreadMaker_legs_and_quantities_map_to_the_order_the_stand_in_lists()
		{
			var vo = OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, "cmbSellSymbol", "PETR4", "cmbBuySymbol", "VALE3", "txtSellQty", "900", "txtBuyQty", "400", "txtCoef", "34");
			Assert.Equal(StrategyAlgorithm.SpreadMaker, vo.TargetStrategy);
			Assert.Equal(new[] { "PETR4", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 900, 400 }, vo.OrderQtys.ToArray());
		}

		/// <summary>
		/// The spread ticket's methods read under their other names: Diferença ponderada weighs the legs in the
		/// formula (buy 1000 against sell 500: 2 x PETR4 - 1 x VALE3), and Rolagem, with two futures typed, looks
		/// up their rollover (the stand-in has none: the message on the buy underlying).
		/// </summary>
		[Fact]
		public void SpreadMaker_weighted_difference_weighs_the_legs_and_rollover_looks_up_the_futures()
		{
			var seen = OnTicket(UiStrategy.SpreadLongshort, OrderSide.Undefined, new[] { "cmbBuySymbol", "PETR4", "txtBuyQty", "1000", "cmbSellSymbol", "VALE3", "txtSellQty", "500" }, frm =>
			{
				var o = frm.ActiveOrderForm;
				Func<string, object> field = name => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
				var method = (ComboBox)field("cmbMethod");
				TheProgram.OnUi(() => LorraLin.Common.Utils.DataItem<SpreadMethod>.SetSelectedItem(method, SpreadMethod.WeightedDiff));
				// The formula's leg multipliers, shown only for a weighted difference.
				Func<Control, string> shown = null;
				shown = c => string.Concat(c.Controls.Cast<Control>().Select(k => k is ComboBox && k.Visible ? k.Text + " " : shown(k)));
				string weights = null;
				TheProgram.WaitFor(() => (weights = shown((Control)field("ucFormula"))) != "");
				// Two futures typed leg by leg, as a user tabs through them; the list then offers Rolagem.
				TheProgram.OnUi(() =>
				{
					foreach (var leg in new[] { "cmbBuySymbol DI1F27", "cmbSellSymbol DI1F28" })
					{
						var box = (Control)field(leg.Split(' ')[0]);
						box.Focus();
						box.Text = leg.Split(' ')[1];
					}
					((Control)field("txtSellQty")).Focus();
					LorraLin.Common.Utils.DataItem<SpreadMethod>.SetSelectedItem(method, SpreadMethod.Rollover);
				});
				return weights + "| " + TheProgram.OnUi(() => ((ErrorProvider)field("errorProvider")).GetError((Control)field("cmbBuyUndSymbol")));
			});
			Assert.Equal("2 1 | Nenhum ativo de rolagem para DI1F27 e DI1F28.", seen);
		}

		/// <summary>
		/// The spread ticket's Diferença ($): the formula area shows the market's
		/// difference of DI1F27 and DI1F28, and with the sell leg emptied the ticket refuses to send, naming the field.
		/// </summary>
		[Fact]
		public void SpreadMaker_difference_shows_the_market_difference_and_refuses_an_empty_leg()
		{
			var seen = OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new[] { "cmbBuySymbol", "DI1F27", "cmbSellSymbol", "DI1F28", "txtBuyQty", "10", "txtSellQty", "10", "txtCoef", "0,45" }, frm =>
			{
				var o = frm.ActiveOrderForm;
				Func<string, Control> field = name => OrdersWindowsTests.Field<Control>(o, name);
				TheProgram.OnUi(() => LorraLin.Common.Utils.DataItem<SpreadMethod>.SetSelectedItem((ComboBox)field("cmbMethod"), SpreadMethod.Diff));
				TheProgram.WaitFor(() => field("lblCoef").Text.StartsWith("Dif.: 0,"));
				return TheProgram.OnUi(() =>
				{
					string coef = field("lblCoef").Text;
					field("cmbSellSymbol").Text = "";
					bool bypass = true;
					return coef + " | " + frm.CanExecuteOrError(ref bypass);
				});
			});
			Assert.Matches(@"(?s)^Dif\.: 0,\d{3} .*\| .*O campo Ativo de venda deve ser preenchido\.", seen);
			// The empty leg is not listed as an unknown symbol with a blank name.
			Assert.DoesNotContain("Ativo não encontrado", seen);
		}

		/// <summary>
		/// The multileg ticket's rows filled one by one (each filled last row adds one below), then its leg menu's
		/// Todas as pernas, Inverter compra/venda: every leg changes side.
		/// </summary>
		[Fact]
		public void SpreadMultiLeg_filled_rows_are_all_inverted_by_the_leg_menu()
		{
			var sides = OnTicket(UiStrategy.SpreadMultiLeg, OrderSide.Undefined, new string[0], frm =>
			{
				var o = (Control)frm.ActiveOrderForm;
				var list = TheProgram.OnUi(() => (UcSymbolList)o.Controls.Find("ucSymbolList", true)[0]);
				TheProgram.OnUi(() =>
				{
					var symbols = new[] { "PETR4", "VALE3", "ABEV3" };
					for (int i = 0; i < symbols.Length; i++)
					{
						list.Legs[i].cmbSymbol.Text = symbols[i];
						(i == 1 ? list.Legs[i].rbtSell : list.Legs[i].rbtBuy).Checked = true;
						list.Legs[i].nudQty.Value = 100;
					}
				});
				// The leg menu reads each leg's book depth, listed once its symbol is taken.
				TheProgram.WaitFor(() => list.EffectiveLegs.All(l => l.cmbBookDepth.SelectedIndex != -1));
				return TheProgram.OnUi(() =>
				{
					((Button)o.Controls.Find("btnEditLegs", true)[0]).PerformClick();
					Func<string, ToolStripMenuItem> item = name => (ToolStripMenuItem)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
					item("tsiAllLegs").ShowDropDown();
					item("inverterCompraVendaToolStripMenuItem").PerformClick();
					return string.Join(",", list.EffectiveLegs.Select(l => l.rbtBuy.Checked ? "C" : l.rbtSell.Checked ? "V" : "-"));
				});
			});
			Assert.Equal("V,C,V", sides);
		}

		/// <summary>
		/// The multileg ticket's Colar, with a negative quantity on the first row: the rows are all filled (that
		/// quantity at the control's least, 0) and the table is shown again.
		/// </summary>
		[Fact]
		public void SpreadMultiLeg_paste_of_a_negative_quantity_fills_every_row()
		{
			var rows = OnTicket(UiStrategy.SpreadMultiLeg, OrderSide.Undefined, new string[0], frm =>
			{
				var o = (Control)frm.ActiveOrderForm;
				var list = TheProgram.OnUi(() => (UcSymbolList)o.Controls.Find("ucSymbolList", true)[0]);
				TheProgram.OnUi(() => Clipboard.SetText("PETR4\tC\t-100\nVALE3\tV\t200\n"));
				TheProgram.Main.BeginInvoke(new Action(() => ((Button)o.Controls.Find("btnPaste", true)[0]).PerformClick()));
				// The paste dialog, with the rows taken: OK.
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() =>
				{
					var import = Application.OpenForms.OfType<FrmImport>().FirstOrDefault(f => f.Visible);
					if (import != null) import.DialogResult = DialogResult.OK;
					return import != null;
				})), "paste dialog");
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => !Application.OpenForms.OfType<FrmImport>().Any(f => f.Visible))), "closed");
				return TheProgram.OnUi(() => ((Control)list.Controls.Find("tlp", true)[0]).Visible + " " + string.Join(",", list.Legs.Take(2).Select(l => l.cmbSymbol.Text + " " + l.nudQty.Value)));
			});
			Assert.Equal("True PETR4 0,VALE3 200", rows);
		}

		/// <summary>Portfolio update targets of 70% and 50% (120% in all) are refused, naming the limit.</summary>
		[Fact]
		public void PortfolioUpdate_targets_over_100_percent_in_all_are_refused()
		{
			var refused = OnTicket(UiStrategy.PortfolioUpdate, OrderSide.Undefined, new[] { "cmbSymbol", "PETR4", "nudQty", "400", "cmbSymbol#2", "VALE3", "nudQty#2", "500" }, frm => TheProgram.OnUi(() =>
			{
				var legs = ((UcSymbolList)((Control)frm.ActiveOrderForm).Controls.Find("ucSymbolList", true)[0]).Legs;
				legs[0].nudMaxParticipation.Value = 70;
				legs[1].nudMaxParticipation.Value = 50;
				bool bypass = true;
				return frm.CanExecuteOrError(ref bypass);
			}));
			Assert.Contains("deve ser menor ou igual a 100", refused);
		}

		/// <summary>
		/// A portfolio update order in cash with the coefficient 2 inverted, opened again on a ticket whose invert
		/// box is off, shows 2.
		/// </summary>
		[Fact]
		public void PortfolioUpdate_inverted_cash_coefficient_opens_as_typed()
		{
			var shown = OnTicket(UiStrategy.PortfolioUpdate, OrderSide.Undefined, new[] { "cmbSymbol", "PETR4", "nudQty", "400", "txtCoefficient", "2" }, frm => TheProgram.OnUi(() =>
			{
				var form = (Control)frm.ActiveOrderForm;
				var invert = (CheckBox)form.Controls.Find("chkInvert", true)[0];
				invert.Checked = true;
				var vo = frm.ActiveOrderForm.BuildVirtualOrder(ExportOptions.None);
				invert.Checked = false;
				frm.ImportVirtualOrder(vo, UiStrategy.PortfolioUpdate, false);
				return form.Controls.Find("txtCoefficient", true)[0].Text;
			}));
			Assert.Equal("2,00", shown);
		}

		/// <summary>
		/// The spread ticket with a stop coefficient shows its stop interval; 1,5 typed there is refused as not a whole
		/// number, not sent as an order with no interval.
		/// </summary>
		[Fact]
		public void SpreadMaker_stop_interval_that_is_not_a_whole_number_is_refused()
		{
			var refused = OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], frm => TheProgram.OnUi(() =>
			{
				var o = frm.ActiveOrderForm;
				o.GetType().GetProperty("StopCoefVisible").SetValue(o, true); // as the coefficient menu's Stop does
				OrdersWindowsTests.Field<Control>(o, "txtStopCoefSend").Text = "1";
				OrdersWindowsTests.Field<Control>(o, "txtSpreadStopInterval").Text = "1,5";
				bool bypass = true;
				return frm.CanExecuteOrError(ref bypass);
			}));
			Assert.Contains("Valor '1,5' de '' não é inteiro", refused);
		}

		/// <summary>
		/// A sell swing trade whose stop is sent between the entry and the stop trigger: the stop send price is
		/// checked against the entry send price, and the stop trigger is not refused for it.
		/// </summary>
		[Fact]
		public void SwingTrade_sell_stop_sent_below_its_trigger_is_checked_on_the_stop_send_price()
		{
			var refused = OnTicket(UiStrategy.SwingTrade, OrderSide.Sell, new[] { "cmbSymbol", "VALE3", "txtOrderQty", "300",
				"txtEntryTriggerPx", "61,40", "txtEntrySendPx", "61,35", "txtStopTriggerPx", "62", "txtStopSendPx", "61,90" }, frm => TheProgram.OnUi(() =>
			{
				bool bypass = true;
				return frm.CanExecuteOrError(ref bypass);
			}));
			Assert.DoesNotContain("do stop", refused);
		}
	}
}
