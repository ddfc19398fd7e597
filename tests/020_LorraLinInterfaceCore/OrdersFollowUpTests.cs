using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// How orders go on after they are sent: what a FIX client of the local order server hears of its
	/// order, the intraday position of the fills, pausing and resuming a robot order from its list.
	/// </summary>
	public class OrdersFollowUpTests
	{
		/// <summary>A FIX client's order that fills against the stand-in's book: the client hears New and the fill, each naming its ClOrdID and the OrderID.</summary>
		[Fact]
		public void Fix_client_hears_its_order_become_new_and_fill()
		{
			FixClient client = LocalServerFixOrdersTests.StartAndLogOn(out FrmDdeServer form);
			var reports = new List<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => { lock (reports) reports.Add(e.Message); };
			try
			{
				client.Sender.Send(LocalServerFixOrdersTests.NewOrder(client, "FU-1", LorraLin.Fix.Side.Buy, 100, 27.30));
				Assert.True(SpinWait.SpinUntil(() => { lock (reports) return reports.Any(r => r.OrdStatus == OrdStatus.New); }, 10000), "new");
				Assert.True(SpinWait.SpinUntil(() => { lock (reports) return reports.Any(r => r.ExecType == ExecType.Trade); }, 10000), "fill");
				lock (reports) Assert.All(reports.Where(r => r.OrdStatus != OrdStatus.PendingNew), r => { Assert.Equal("FU-1", r.ClOrdID); Assert.False(string.IsNullOrEmpty(r.OrderID)); });
			}
			finally
			{
				LocalServerFixOrdersTests.Stop(client, form);
			}
		}

		/// <summary>After a fill the intraday position window (Ferramentas) shows the net price: net cash over net quantity.</summary>
		[Fact]
		public void Intraday_position_shows_the_net_price_of_the_fills()
		{
			FixClient client = LocalServerFixOrdersTests.StartAndLogOn(out FrmDdeServer form);
			client.Sender.Send(LocalServerFixOrdersTests.NewOrder(client, "FU-2", LorraLin.Fix.Side.Buy, 200, 27.30));
			TheProgram.OnUi(() => OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiPosition").PerformClick());
			FrmPosition window = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmPosition>().Single());
			try
			{
				InstrumentPosition petr = null;
				Assert.True(TheProgram.WaitFor(() => (petr = OrdersWindowsTests.Field<DataGridView>(window, "dtg").Rows.Cast<DataGridViewRow>()
					.Select(r => r.DataBoundItem as InstrumentPosition).FirstOrDefault(p => p != null && p.Symbol == "PETR4" && p.NetQty != 0)) != null), "PETR4 row");
				Assert.Equal((petr.BuyCashQty - petr.SellCashQty) / petr.NetQty, petr.NetPx, 6);
			}
			finally
			{
				TheProgram.OnUi(() => window.Close());
				LocalServerFixOrdersTests.Stop(client, form);
			}
		}

		/// <summary>Posição intradiária open, a fill of a symbol it has no row of yet (PETR4's call PETRA265, sold at its bid): the new row goes above the Total, which stays last.</summary>
		[Fact]
		public void Intraday_position_puts_a_new_symbols_row_above_the_total()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiPosition").PerformClick());
			FrmPosition window = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmPosition>().Single());
			var grid = OrdersWindowsTests.Field<DataGridView>(window, "dtg");
			try
			{
				OrdersTests.Ticket(client, LorraLin.Fix.Side.SELL, "PETRA265", 100, 1.28);
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => ((InstrumentPosition)r.DataBoundItem).Symbol == "PETRA265")), "PETRA265 row");
				Assert.Equal("__Total", TheProgram.OnUi(() => ((InstrumentPosition)grid.Rows[grid.Rows.Count - 1].DataBoundItem).UniqueName));
			}
			finally
			{
				TheProgram.OnUi(() => window.Close());
			}
		}

		/// <summary>
		/// The robot order list's Suspender pauses the selected robot order and the button becomes Retomar,
		/// which resumes it and turns back to Suspender.
		/// </summary>
		[Fact]
		public void Robot_order_list_button_suspends_and_then_resumes_the_selected_order()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(OrdersTests.NewRobotOrder("VALE3", 2200))));
			Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("VALE3", 2200).Any()), "acknowledged");
			// The robot order list of the main window's tabs, or one the menu opens (a tab put in another's place leaves that one subscribed).
			var list = TheProgram.OnUi(() => Enumerable.Range(0, TheProgram.Main.TabContainer.NumTabs).Select(i => TheProgram.Main.TabContainer.GetControl(i))
				.OfType<FrmVirtualOrderList>().FirstOrDefault(f => f.Visible && !f.IsHistoryTab) ?? TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(false, false));
			var grid = TheProgram.OnUi(() => (DataGridView)list.Controls.Find("dtgVo", true)[0]);
			var button = TheProgram.OnUi(() => (Button)list.Controls.Find("btnPauseResume", true)[0]);
			Assert.True(TheProgram.WaitFor(() =>
			{
				DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is VirtualOrderItem i && i.Symbol == "VALE3"
					&& i.VirtualOrder.OrderQtys.FirstOrDefault() == 2200);
				if (row != null && !row.Selected)
				{
					grid.ClearSelection();
					row.Selected = true;
				}
				return row != null && button.Enabled && button.Text == LorraLin.Interface.Core.Properties.Resources.Suspend;
			}), "Suspender: " + button.Text);

			TheProgram.OnUi(() => button.PerformClick());
			Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("VALE3", 2200).All(i => i.StatusValue == VirtualOrderStatus.NotActive)), "paused");
			Assert.True(TheProgram.WaitFor(() => button.Text == LorraLin.Interface.Core.Properties.Resources.Resume), "Retomar: " + button.Text);

			TheProgram.OnUi(() => button.PerformClick());
			Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("VALE3", 2200).All(i => i.StatusValue == VirtualOrderStatus.Active)), "resumed");
			Assert.True(TheProgram.WaitFor(() => button.Text == LorraLin.Interface.Core.Properties.Resources.Suspend), "Suspender again: " + button.Text);
		}
	}
}
