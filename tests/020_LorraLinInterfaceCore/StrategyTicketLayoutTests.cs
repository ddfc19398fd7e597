using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The layouts the strategy forms read from their .resx: leg columns side by side, the leg grid
	/// sized to its cells, and the spread history window that reads a .resx of its own.
	/// </summary>
	public class StrategyTicketLayoutTests
	{
		static Control Find(IOrderForm form, string name)
		{
			return ((Control)form).Controls.Find(name, true)[0];
		}

		static Control Field(IOrderForm form, string name)
		{
			return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		[Fact]
		public void SpreadMaker_buy_and_sell_columns_stand_side_by_side()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], (f, o) =>
			{
				Control buy = Find(o, "tlpBuySymbol"), sell = Find(o, "tlpSellSymbol"), client = Find(o, "pnlClient");
				Assert.True(buy.Right <= sell.Left, buy.Bounds + " / " + sell.Bounds);
				Assert.True(sell.Right <= client.Left, sell.Bounds + " / " + client.Bounds);
				return 0;
			});
		}

		[Fact]
		public void SpreadMaker_client_method_time_and_book_depth_fields_sit_below_their_labels_in_their_panels()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], (f, o) =>
			{
				string[] pairs = { "lblClient", "cmbClient", "lblSpreadMethod", "cmbMethod", "lblStartTime", "dtpStartTime", "chkEndTime", "dtpEndTime", "lblBuyBookDepth", "cmbBuyBookDepth" };
				for (int i = 0; i < pairs.Length; i += 2)
				{
					// Unnamed in the designer, so read through the form's fields.
					Control label = Field(o, pairs[i]), field = Field(o, pairs[i + 1]);
					Assert.True(label.Bottom <= field.Top && field.Right <= field.Parent.Width && field.Bottom <= field.Parent.Height, label.Bounds + " / " + field.Bounds + " in " + field.Parent.Size);
				}
				return 0;
			});
		}

		[Fact]
		public void SpreadMaker_choosing_a_method_without_extra_order_clears_the_extra_order_box()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], (f, o) =>
			{
				var method = (ComboBox)Field(o, "cmbMethod");
				var extra = (CheckBox)Field(o, "chkProclaimExtraOrder");
				extra.Checked = true;
				// Only Ratio, Diff, WeightedDiff, Fra and TaxRatio keep the proclaim-extra-order box.
				var keep = new[] { SpreadMethod.Ratio, SpreadMethod.Diff, SpreadMethod.WeightedDiff, SpreadMethod.Fra, SpreadMethod.TaxRatio };
				var other = method.Items.Cast<DataItem<SpreadMethod>>().First(i => i != method.SelectedItem && !keep.Contains(i.Value));
				method.SelectedItem = other;
				Assert.False(extra.Checked, other.Value.ToString());
				return 0;
			});
		}

		[Fact]
		public void CashCarry_formula_stays_below_the_index_stocks_when_the_ticket_sizes_the_form()
		{
			StrategyTicketTests.OnTicket(UiStrategy.CashCarryIndex, OrderSide.Buy, new string[0], (f, o) =>
			{
				Control formula = Find(o, "tlpFormula"), stocks = Find(o, "pnlIndexStocks");
				// The grid lays the shown form out from its window messages; the ticket then sizes the form
				// on every layout change, and the formula must not climb.
				for (int i = 0; i < 40 && stocks.Top == 0; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
				o.UpdateFormSize();
				o.UpdateFormSize();
				Assert.True(formula.Top >= stocks.Bottom && formula.Bottom <= ((Control)o).Height, formula.Bounds + " / " + stocks.Bounds + " in " + ((Control)o).Size);
				return 0;
			});
		}

		[Fact]
		public void MultiLeg_leg_grid_shows_its_first_leg_row()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadMultiLeg, OrderSide.Undefined, new string[0], (f, o) =>
			{
				var grid = (TableLayoutPanel)Find(o, "tlp");
				Control symbol = Find(o, "cmbSymbol"), qty = Find(o, "nudQty");
				// The table grows to its cells, so the first leg's fields lie inside it, side by side.
				Assert.True(grid.Width >= qty.Right && grid.Height >= symbol.Bottom, grid.Bounds + " / " + qty.Bounds);
				Assert.True(symbol.Right <= qty.Left);
				return 0;
			});
		}

		[Fact]
		public void SpreadMaker_and_MultiLeg_option_and_leg_menus_name_each_item()
		{
			foreach (var strategy in new[] { UiStrategy.SpreadDifference, UiStrategy.SpreadMultiLeg })
				StrategyTicketTests.OnTicket(strategy, OrderSide.Undefined, new string[0], (f, o) =>
				{
					// The items read their texts from the form's .resx only.
					foreach (var menu in o.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.FieldType == typeof(ContextMenuStrip)))
						foreach (var item in ((ContextMenuStrip)menu.GetValue(o)).Items.OfType<ToolStripMenuItem>())
							Assert.False(string.IsNullOrEmpty(item.Text), menu.Name + " / " + item.Name);
					return 0;
				});
		}

		[Fact]
		public void SpreadMaker_field_options_button_opens_the_field_menu_whose_hide_item_hides_the_field()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], (f, o) =>
			{
				var menu = (ContextMenuStrip)o.GetType().GetField("ctxFieldOptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
				Control field = Find(o, "flpPartialQty");
				Assert.True(field.Visible);
				((Button)Find(o, "btnPartialQtyOptions")).PerformClick();
				var hide = menu.Items.OfType<ToolStripMenuItem>().Single();
				Assert.True(menu.Visible && hide.Text.StartsWith("Ocultar "), hide.Text);
				hide.PerformClick();
				Assert.False(field.Visible);
				return 0;
			});
		}

		/// <summary>
		/// Each quantity's options button lies inside its table, and so does the multiplier box its Definir qtd. por
		/// mult. shows, wide enough to type in.
		/// </summary>
		[Fact]
		public void SpreadMaker_quantity_options_buttons_and_multiplier_boxes_lie_inside_their_tables()
		{
			StrategyTicketTests.OnTicket(UiStrategy.SpreadDifference, OrderSide.Undefined, new string[0], (f, o) =>
			{
				var item = (ToolStripMenuItem)o.GetType().GetField("tsiSetQtyByMult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
				foreach (string side in new[] { "Buy", "Sell" })
				{
					Control table = Find(o, "tlp" + side + "Qty"), button = Find(o, "btn" + side + "QtyOptions"), mult = Find(o, "txt" + side + "QtyMult");
					((Button)button).PerformClick();
					item.PerformClick();
					Assert.True(mult.Visible);
					var inside = new System.Drawing.Rectangle(System.Drawing.Point.Empty, table.Size);
					Assert.True(inside.Contains(button.Bounds) && inside.Contains(mult.Bounds) && mult.Width >= 50, table.Size + ": " + button.Bounds + ", " + mult.Bounds);
				}
				return 0;
			});
		}

		[Fact]
		public void SpreadHistory_window_opens_with_its_grid_below_the_filters()
		{
			TheProgram.OnUi(() =>
			{
				using (var frm = new FrmSpreadHistory())
				{
					Control top = frm.Controls["flpTop"], grid = frm.Controls["dtg"];
					Assert.True(top.Bottom <= grid.Top && grid.Height > 100, top.Bounds + " / " + grid.Bounds);
				}
			});
		}
	}
}
