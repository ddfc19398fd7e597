using System;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using Xunit;
using static LorraLin.Tests.InterfaceCore.OrdersWindowsTests;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The quotes window (Cotações) opened from the main window's toolbar, used as a user does.</summary>
	public class FeedingQuotesTests
	{
		/// <summary>
		/// PETR4 typed into the quotes window: once the stand-in reports it and its group trading, "Último"
		/// follows the trades away from the opening price (the data file's first trade, 27,22) and "Var. %" is
		/// reckoned from it against the close (27,24).
		/// </summary>
		[Fact]
		public void The_last_price_moves_with_the_trades_once_the_symbol_is_trading()
		{
			TheProgram.LogIn();
			var frm = TheProgram.OnUi(() =>
			{
				Field<ToolStripButton>(TheProgram.Main, "tbtPrices").PerformClick();
				return Application.OpenForms.OfType<FrmSecuriyQuotes>().Last();
			});
			try
			{
				TheProgram.OnUi(() =>
				{
					var input = Field<UcSymbolInput>(frm, "ucSymbolInput");
					Field<ComboBox>(input, "cmbSymbol").Text = "PETR4";
					Field<Button>(input, "btnOk").PerformClick();
				});
				var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETR4"));
				var dtg = TheProgram.OnUi(() => Field<DataGridView>(frm, "dtg"));
				string seen = "";
				Assert.True(TheProgram.WaitFor(() =>
				{
					if (dtg.Rows.Count != 1 || sec.LastTrade == null)
						return false;
					var last = (double?)dtg.Rows[0].Cells["colLastPrice"].Value;
					var variation = (double?)dtg.Rows[0].Cells["colVariation"].Value;
					seen = last + " " + variation + " last trade " + sec.LastTrade.Price;
					return last == sec.LastTrade.Price && last != 27.22 && variation.HasValue && Math.Abs(variation.Value - (last.Value - 27.24) / 27.24) < 1e-6;
				}), seen);
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Quotes window, "PETR;VALE3" in its symbol box and the 4 typed back after PETR: the box's list offers PETR4,
		/// the symbol at the caret.
		/// </summary>
		[Fact]
		public void The_symbol_box_lists_the_symbol_typed_before_a_separator()
		{
			TheProgram.LogIn();
			var frm = TheProgram.OnUi(() =>
			{
				Field<ToolStripButton>(TheProgram.Main, "tbtPrices").PerformClick();
				return Application.OpenForms.OfType<FrmSecuriyQuotes>().Last();
			});
			try
			{
				var input = TheProgram.OnUi(() => Field<UcSymbolInput>(frm, "ucSymbolInput"));
				var box = TheProgram.OnUi(() => Field<CmbSymbol2>(input, "cmbSymbol"));
				TheProgram.OnUi(() => { input.ShowAndFocus(); box.Text = "PETR;VALE3"; box.Select(4, 0); box.SelectedText = "4"; });
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => box.Dropdown.Filler.SelectedSecurity?.Symbol == "PETR4")),
					TheProgram.OnUi(() => box.Text + " | " + box.CustomFilterText));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// The strategies the quotes window's robot menu enables on two symbols: the two-leg spreads, each once,
		/// the delta difference with them.
		/// </summary>
		[Fact]
		public void The_robot_menu_on_two_symbols_offers_each_spread_once_with_the_delta_difference()
		{
			var strategies = Utils.GetTwoSymbolStrategies().ToList();
			Assert.Contains(UiStrategy.SpreadDifferenceDelta, strategies);
			Assert.Equal(strategies.Distinct(), strategies);
		}
	}
}
