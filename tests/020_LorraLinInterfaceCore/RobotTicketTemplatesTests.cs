using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using IxnoZa.Structures;
using LorraLin.Interface.Core;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// Robot tickets opened from the templates the robot order list's Compra/Venda menu lists, filled as a user
	/// types and sent to the stand-in.
	/// </summary>
	public class RobotTicketTemplatesTests
	{
		/// <summary>The enabled template of the strategy in the robot order menu (null when none).</summary>
		static IQuickOrderNode MenuTemplate(UiStrategy strategy)
		{
			var menu = AlgorithmOrderMenu.BuildAlgorithmMenu((s, e) => { });
			return menu.Items.OfType<ToolStripMenuItem>().Where(i => i.Enabled).Select(i => i.Tag as IQuickOrderNode)
				.FirstOrDefault(n => n != null && n.UiStrategy == strategy);
		}

		/// <summary>A control of the strategy form by its field (designer fields without a name) or its name.</summary>
		static Control Field(Control form, string name)
		{
			return (Control)form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form) ?? form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Opens the strategy's template as the menu item does, fills it, picks the client account (by default the
		/// first), presses Executar and answers Yes to the questions the send asks; returns the order as the
		/// stand-in acknowledged it (null when none came).
		/// </summary>
		static VirtualOrder Send(UiStrategy strategy, Action<Control> fill, int account = 0)
		{
			TheProgram.LogIn();
			LorraLin.Interface.Core.Robot.Orders.IRobotOrder created = null;
			FrmOrder frm = TheProgram.OnUi(() =>
			{
				FrmOrder f = OrderFormBuilder.BuildFrmOrder(MenuTemplate(strategy), OrderSide.Buy, TheProgram.Main.UserContext);
				f.NewVirtualOrder();
				OrderFormBuilder.Show(f, null);
				fill((Control)f.ActiveOrderForm);
				return f;
			});
			try
			{
				// The client accounts the user picks from (the form lists them once it is on screen): the first is the
				// Bovespa one, the second the client with a Bovespa and a BM&F account.
				var client = TheProgram.OnUi(() => (ComboBox)Field((Control)frm.ActiveOrderForm, "cmbClient"));
				TheProgram.WaitFor(() => client.Items.Count > account);
				TheProgram.OnUi(() =>
				{
					client.SelectedIndex = account;
					frm.OrderNewConfirmed = o => created = o;
					frm.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.New);
					frm.BeginInvoke(new Action(((Button)frm.Controls.Find("btnExecute", true)[0]).PerformClick));
				});
				TheProgram.WaitFor(() =>
				{
					Application.OpenForms.OfType<Form>().Where(b => b.GetType().Name == "MessageBoxForm").ToList().ForEach(b => b.DialogResult = DialogResult.Yes);
					return created != null;
				});
				return created == null ? null : TheProgram.OnUi(() => DataManager.GetVirtualOrder(created.VirtualOrderId));
			}
			finally
			{
				// Hidden, not closed: closing a ticket here also takes the shared main window down.
				TheProgram.OnUi(() => { if (!frm.IsDisposed) frm.Hide(); });
			}
		}

		[Fact]
		public void Spread_longshort_opens_on_its_method_and_is_acknowledged_with_the_typed_legs_and_ratio()
		{
			SpreadMethod method = SpreadMethod.None;
			var vo = Send(UiStrategy.SpreadLongshort, form =>
			{
				method = ((LorraLin.Common.Utils.DataItem<SpreadMethod>)((ComboBox)Field(form, "cmbMethod")).SelectedItem).Value;
				Field(form, "cmbBuySymbol").Text = "VALE3";
				Field(form, "cmbSellSymbol").Text = "PETR4";
				Field(form, "txtSellQty").Text = "900";
				Field(form, "txtBuyQty").Text = "400";
				Field(form, "txtCoef").Text = "2,25";
			});
			Assert.Equal(SpreadMethod.Ratio, method);
			Assert.NotNull(vo);
			Assert.Equal(VirtualOrderStatus.OnHold, vo.Status);
			Assert.Equal(SpreadMethod.Ratio, vo.SpreadMethod);
			Assert.Equal(new[] { "PETR4", "VALE3" }, vo.Symbols.ToArray());
			Assert.Equal(new long[] { 900, 400 }, vo.OrderQtys.ToArray());
			// The ratio typed is the order's division tolerance, and a ticket opened on the order (Alterar) shows it.
			Assert.Equal(2.25, vo.DivisionTol, 6);
			Assert.Equal("2,25", TheProgram.OnUi(() =>
			{
				FrmOrder f = OrderFormBuilder.BuildFrmOrder(vo, TheProgram.Main.UserContext);
				f.ImportVirtualOrder(vo, false);
				return Field((Control)f.ActiveOrderForm, "txtCoef").Text.TrimEnd('0');
			}));
		}

		[Fact]
		public void Oco_legs_are_acknowledged_with_their_typed_values()
		{
			// The leg list's coefficient, partial and participation columns are hidden: good legs pass its checks.
			var vo = Send(UiStrategy.Oco, form =>
			{
				var legs = ((UcSymbolList)Field(form, "ucSymbolList")).Legs;
				legs[0].cmbSymbol.Text = "PETR4";
				legs[0].rbtSell.Checked = true;
				legs[0].nudQty.Value = 100;
				legs[0].nudPrice.Value = 28;
				legs[1].cmbSymbol.Text = "PETR4";
				legs[1].rbtSell.Checked = true;
				legs[1].nudQty.Value = 100;
				legs[1].nudPrice.Value = 26;
			});
			Assert.NotNull(vo);
			Assert.Equal(StrategyAlgorithm.OCO, vo.TargetStrategy);
			Assert.Equal(new long[] { 100, 100 }, vo.OrderQtys.ToArray());
			Assert.Equal(new[] { 28.0, 26.0 }, vo.PriceLimits.ToArray());
		}

		/// <summary>
		/// Exp DI1 Curve with DI1F27 and DI1F28 and the other legs empty: Executar refuses the empty leg #3; once
		/// the empty legs are removed with their button (#3 twice), Executar sends the order.
		/// </summary>
		[Fact]
		public void Exp_di1_curve_is_sent_once_the_refused_empty_leg_is_removed()
		{
			string refused = null;
			var vo = Send(UiStrategy.ExpDI1MultiLeg, form =>
			{
				var legs = ((UcSymbolList)Field(form, "ucSymbolList")).Legs;
				legs[0].cmbSymbol.Text = "DI1F27";
				legs[1].cmbSymbol.Text = "DI1F28";
				foreach (var leg in legs.Skip(2))
					leg.cmbSymbol.Text = "";
				Field(form, "txtCoef").Text = "12";
				Field(form, "txtCoef2").Text = "2";
				Field(form, "txtSpreadCloseInterval").Text = "3";
				// The check Executar runs first.
				bool bypass = true;
				refused = ((FrmOrder)LorraLin.Common.Utils.ControlUtils.GetTopLevelForm(form)).CanExecuteOrError(ref bypass);
				((Button)Field(form, "btnRemoveLeg#3")).PerformClick();
				((Button)Field(form, "btnRemoveLeg#3")).PerformClick();
			}, 1);
			Assert.Contains("Linha #3", refused);
			Assert.NotNull(vo);
			Assert.Equal(new[] { "DI1F27", "DI1F28" }, vo.Symbols.ToArray());
		}

		/// <summary>
		/// Exp DI1 Curve with four legs: one click on leg #3's remove button removes that leg alone, and the
		/// order goes with the three left.
		/// </summary>
		[Fact]
		public void Exp_di1_curve_remove_button_removes_its_leg_alone()
		{
			string[] left = null;
			var vo = Send(UiStrategy.ExpDI1MultiLeg, form =>
			{
				var list = (UcSymbolList)Field(form, "ucSymbolList");
				// Filling the last row adds an empty one below it.
				var symbols = new[] { "DI1F27", "DI1F28", "DI1F29", "DI1F30" };
				for (int i = 0; i < symbols.Length; i++)
					list.Legs[i].cmbSymbol.Text = symbols[i];
				Field(form, "txtCoef").Text = "12";
				Field(form, "txtCoef2").Text = "2";
				Field(form, "txtSpreadCloseInterval").Text = "3";
				((Button)Field(form, "btnRemoveLeg#3")).PerformClick();
				left = list.Legs.Select(l => l.cmbSymbol.Text).ToArray();
			}, 1);
			// The spare row below keeps the template's "DI1".
			Assert.Equal(new[] { "DI1F27", "DI1F28", "DI1F30", "DI1" }, left);
			Assert.Equal(new[] { "DI1F27", "DI1F28", "DI1F30" }, vo.Symbols.ToArray());
		}

		/// <summary>
		/// The Exp DI1 Curve and multileg tickets open from their menu template with no leg list error logged (an
		/// error pops the log window up over the ticket).
		/// </summary>
		[Theory]
		[InlineData(UiStrategy.ExpDI1MultiLeg)]
		[InlineData(UiStrategy.SpreadMultiLeg)]
		public void Leg_list_ticket_opens_with_no_error_logged(UiStrategy strategy)
		{
			TheProgram.LogIn();
			var template = TheProgram.OnUi(() => MenuTemplate(strategy));
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			LorraLin.Logging.Log.AddListener(errors);
			TheProgram.OnUi(() =>
			{
				FrmOrder f = OrderFormBuilder.BuildFrmOrder(template, OrderSide.Buy, TheProgram.Main.UserContext);
				f.NewVirtualOrder();
				OrderFormBuilder.Show(f, null);
				f.Hide();
			});
			LorraLin.Logging.Log.Flush();
			LorraLin.Logging.Log.RemoveListener(errors);
			lock (errors.LogItems)
				Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("Can't extract SymbolData"));
		}

		[Theory]
		[InlineData(UiStrategy.LinearGradient, typeof(FrmLinearGradient))]
		[InlineData(UiStrategy.SymbolIndexer, typeof(FrmSymbolIndexer))]
		[InlineData(UiStrategy.PortfolioUpdate, typeof(FrmPortfolioUpdate))]
		[InlineData(UiStrategy.MarketMakerFuture, typeof(LorraLin.Interface.Core.UiForms.Strategies.FrmSpreadMarket))]
		[InlineData(UiStrategy.Oco, typeof(FrmConditionOrders))]
		[InlineData(UiStrategy.MarketMakerBidAsk, typeof(FrmMarketMaker))]
		public void Robot_order_menu_opens_a_ticket_of_the_strategy_form(UiStrategy strategy, Type form)
		{
			TheProgram.LogIn();
			var opened = TheProgram.OnUi(() =>
			{
				var template = MenuTemplate(strategy);
				Assert.NotNull(template);
				FrmOrder f = OrderFormBuilder.BuildFrmOrder(template, OrderSide.Buy, TheProgram.Main.UserContext);
				// The market maker ticket's strategy menu lists the market maker strategies (FrmMarketMaker's).
				Assert.Equal(strategy == UiStrategy.MarketMakerBidAsk, f.IsMarketMaker);
				return f.ActiveOrderForm.GetType();
			});
			Assert.Equal(form, opened);
		}
	}
}
