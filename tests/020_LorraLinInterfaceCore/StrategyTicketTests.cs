using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Robot.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The robot ticket (FrmOrder built by OrderFormBuilder) with each strategy form it hosts: the
	/// fields a user fills map to the robot order the form builds, and an invalid field is refused.
	/// </summary>
	public class StrategyTicketTests
	{
		/// <summary>Opens a new ticket on the strategy as a quick order template does, fills it as a user types, runs the check on the window thread.</summary>
		internal static T OnTicket<T>(UiStrategy strategy, OrderSide side, string[] fields, Func<FrmOrder, IOrderForm, T> check, OrderFormBuilder.Options options = OrderFormBuilder.Options.None)
		{
			TheProgram.LogIn();
			return TheProgram.OnUi(() =>
			{
				var template = new VoQuickOrderNode("teste", new VirtualOrder { TargetStrategy = Utils.FromUiStrategy(strategy), PushExpireDateTime = DateTime.MinValue }, strategy);
				FrmOrder frm = OrderFormBuilder.BuildFrmOrder(template, side, TheProgram.Main.UserContext, options);
				try
				{
					Assert.NotNull(frm);
					Assert.NotNull(frm.ActiveOrderForm);
					frm.NewVirtualOrder();
					OrderFormBuilder.Show(frm, null);
					var form = frm.ActiveOrderForm;
					for (int i = 0; i < fields.Length; i += 2)
						((Control)form).Controls.Find(fields[i], true)[0].Text = fields[i + 1];
					return check(frm, form);
				}
				finally
				{
					// Hidden, not closed: closing a ticket here also takes the shared main window down.
					var top = LorraLin.Common.Utils.ControlUtils.GetTopLevelForm(frm);
					(top == TheProgram.Main ? frm : top).Hide();
				}
			});
		}

		internal static VirtualOrder Build(IOrderForm form)
		{
			return form.BuildVirtualOrder(ExportOptions.None);
		}

		[Fact]
		public void Vwap_fields_map_to_the_order()
		{
			var vo = OnTicket(UiStrategy.Vwap, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "500", "txtPriceLimit", "27,5" }, (f, o) => Build(o));
			Assert.Equal(StrategyAlgorithm.VWAP, vo.TargetStrategy);
			Assert.Equal("PETR4", vo.Symbols[0]);
			Assert.Equal(500, vo.OrderQty);
			Assert.Equal(27.5, vo.PriceLimit, 6);
			Assert.Equal(OrderSide.Buy, vo.OrderSide);
		}

		/// <summary>
		/// The VWAP, Iceberg and indexer tickets: Tab out of Quantidade leaves the box with a
		/// good quantity, typed before the symbol too, and keeps it with a zero one, naming the
		/// fault; a Tab after a click on Executar goes on.
		/// </summary>
		[Theory]
		[InlineData(UiStrategy.Vwap, "txtPriceLimit")]
		[InlineData(UiStrategy.Iceberg, "txtPriceLimit")]
		[InlineData(UiStrategy.SymbolIndexer, "nudPriceLimit")]
		public void Quantity_box_is_left_with_a_good_quantity_and_kept_with_zero(UiStrategy strategy, string price)
		{
			var seen = OnTicket(strategy, OrderSide.Buy, new[] { price, "27,5" }, (f, o) =>
			{
				var form = (ContainerControl)o;
				var qty = form.Controls.Find("txtOrderQty", true)[0];
				Func<string, string> tab = text =>
				{
					qty.Focus();
					qty.Text = text;
					form.SelectNextControl(qty, true, true, true, true);
					return form.ActiveControl == qty ? "kept" : "left";
				};
				string shown = tab("100");
				form.Controls.Find("cmbSymbol", true)[0].Text = "PETR4";
				shown += " " + tab("100") + " " + tab("0") + " " + OrdersWindowsTests.Field<ErrorProvider>(o, "errorProvider").GetError(qty);
				// A click on Executar with the zero still there, then Tab as the key goes from the box: under Mono the
				// form is left with no active control, and the Tab must not throw.
				f.Controls.Find("btnExecute", true)[0].Focus();
				typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(qty, new object[] { Keys.Tab });
				return shown;
			});
			// The indexer's message names no field.
			Assert.Matches("^left left kept O valor (de Quantidade )?deve ser maior que 0$", seen);
		}

		[Fact]
		public void StopLossStartGain_fields_map_to_the_order()
		{
			var vo = OnTicket(UiStrategy.StopLossStartGain, OrderSide.Sell, new[] { "cmbSymbol", "VALE3", "nudOrderQty", "300", "txtPriceStopLoss", "60,5", "txtPriceStartGain", "63" }, (f, o) => Build(o));
			Assert.Equal(StrategyAlgorithm.StopLossStartGain, vo.TargetStrategy);
			Assert.Equal("VALE3", vo.Symbols[0]);
			Assert.Equal(300, vo.OrderQty);
			Assert.Equal(60.5f, vo.PriceStopLoss);
			Assert.Equal(63f, vo.PriceStartGain);
			Assert.Equal(OrderSide.Sell, vo.OrderSide);
		}

		/// <summary>Stop loss picked in the strategy menu of a VWAP ticket, and No answered to "Clique em Sim para alterar ... ou em Não para cancelar a alteração".</summary>
		[Fact]
		public void Strategy_change_answered_no_keeps_the_last_strategy_and_its_form()
		{
			bool picked = false;
			var frm = OnTicket(UiStrategy.Vwap, OrderSide.Buy, new string[0], (f, o) =>
			{
				var pick = new ToolStripMenuItem { Tag = UiStrategy.StopLossStartGain };
				f.BeginInvoke(new Action(() => { typeof(FrmOrder).GetMethod("OnStrategyItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { pick, EventArgs.Empty }); picked = true; }));
				return f;
			});
			OrdersWindowsTests.Answer("MessageBoxForm", b => b.DialogResult = DialogResult.No);
			Assert.True(TheProgram.WaitFor(() => picked));
			Assert.Equal("Vwap FrmVWap", TheProgram.OnUi(() => frm.Strategy + " " + frm.ActiveOrderForm.GetType().Name));
		}

		[Fact]
		public void MarketMaker_fields_map_to_the_order()
		{
			var vo = OnTicket(UiStrategy.MarketMakerBidAsk, OrderSide.Undefined, new[] { "cmbSymbol", "PETR4", "nudOrderQty", "200" }, (f, o) => Build(o));
			Assert.Equal(StrategyAlgorithm.MarketMaker_BidAsk, vo.TargetStrategy);
			Assert.Equal(new[] { "PETR4", "PETR4" }, vo.Symbols.ToArray());
			Assert.Equal(200, vo.OrderQty);
		}

		[Fact]
		public void LinearGradient_fields_map_to_the_order()
		{
			var vo = OnTicket(UiStrategy.LinearGradient, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "nudPriceLimit", "27,3", "nudPriceStopLoss", "26,9" }, (f, o) => Build(o));
			Assert.Equal(StrategyAlgorithm.LinearGradient, vo.TargetStrategy);
			Assert.Equal("PETR4", vo.Symbols[0]);
			Assert.Equal(27.3, vo.PriceLimit, 6);
			Assert.Equal(26.9f, vo.PriceStopLoss);
		}

		/// <summary>A bare number typed in Duração máx. over a picked span counts as hours, not as days cut to "Até a hora de fim".</summary>
		[Fact]
		public void Vwap_max_time_span_typed_as_a_bare_number_is_hours()
		{
			var vo = OnTicket(UiStrategy.Vwap, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "500", "txtPriceLimit", "27,5" }, (f, o) =>
			{
				var span = (ComboBox)((Control)o).Controls.Find("cmbMaxTimeSpan", true)[0];
				span.SelectedIndex = 1;
				span.Text = "2";
				return Build(o);
			});
			Assert.Equal(TimeSpan.FromHours(2), vo.MaxTimeSpan);
		}

		/// <summary>The Iceberg ticket refuses a price increment that is no number.</summary>
		[Fact]
		public void Iceberg_refuses_a_price_increment_that_is_no_number()
		{
			var refused = OnTicket(UiStrategy.Iceberg, OrderSide.Buy, new[] { "cmbSymbol", "PETR4", "txtOrderQty", "500", "txtPriceLimit", "27,5", "txtDifferenceTolIceberg", "abc" }, (f, o) =>
			{
				bool bypass = true;
				return f.CanExecuteOrError(ref bypass);
			});
			Assert.Contains("O valor abc de Incremento automático de preço", refused);
		}
	}
}
