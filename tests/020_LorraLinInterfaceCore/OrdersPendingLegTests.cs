using System;
using System.Linq;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Pending legs of a robot order, opened from the robot order list's menu and closed again.</summary>
	public class OrdersPendingLegTests
	{
		[Fact]
		public void Pending_legs_window_with_a_leg_closes_and_the_program_goes_on()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			var robotOrder = new VirtualOrder { TraderID = "trader", TargetStrategy = StrategyAlgorithm.VWAP, PriceLimit = 4.56, Status = VirtualOrderStatus.OnHold };
			robotOrder.Symbols.Add("PETR4");
			robotOrder.OrderQtys.Add(1600);
			robotOrder.OrderSides.Add(OrderSide.Buy);
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(robotOrder)));
			VirtualOrderItem leg = null;
			Assert.True(TheProgram.WaitFor(() => (leg = DataManager.VirtualOrderMapper.BaseData.Data.FirstOrDefault(i => i.Symbol == "PETR4" && i.VirtualOrder?.OrderQtys.FirstOrDefault() == 1600)) != null), "robot order");
			// A manual order on it, resting under the book, is its pending leg.
			TheProgram.OnUi(() => server.Send(new EFRealOrderMsg(new RealOrder { Manual = true, Symbol = "PETR4", OrderSide = OrderSide.Buy, OrderQty = 200, PriceLimit = 27.00f,
				OrdType = OrderType.LIMIT, VirtualOrderID = leg.VirtualOrder.VirtualOrderID, TraderID = "trader", OrderStatus = RealOrderStatus.MessageQueuedRoSend })));
			Assert.True(TheProgram.WaitFor(() => leg.HasOpenManualOrders), "manual order");

			// The robot order list: the order's row selected, then its menu's pending legs item.
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(false, false));
			var rows = OrdersWindowsTests.Field<DataGridView>(list, "dtgVo");
			bool Mine(DataGridViewRow r) => r.DataBoundItem is IVirtualOrderItem i && i.VirtualOrderIdValue == leg.VirtualOrderIdValue;
			Assert.True(TheProgram.WaitFor(() => rows.Rows.Cast<DataGridViewRow>().Any(Mine)), "row");
			FrmPendingLeg legs = TheProgram.OnUi(() =>
			{
				rows.ClearSelection();
				rows.Rows.Cast<DataGridViewRow>().First(Mine).Selected = true;
				OrdersWindowsTests.Field<ToolStripMenuItem>(list, "tsiShowPendingLegDialog").PerformClick();
				return Application.OpenForms.OfType<FrmPendingLeg>().Last();
			});
			var grid = OrdersWindowsTests.Field<DataGridView>(legs, "dtg");
			Assert.True(TheProgram.WaitFor(() => grid.Rows.Count == 1), "pending leg row");
			Assert.DoesNotContain("", TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray()));

			TheProgram.OnUi(() => legs.Close());
			// The buttons' re-enable timer (750 ms) has run by then: the window thread still answers.
			System.Threading.Thread.Sleep(1500);
			IAsyncResult answer = TheProgram.Main.BeginInvoke(new Func<bool>(() => TheProgram.Main.Visible));
			Assert.True(answer.AsyncWaitHandle.WaitOne(10000), "the program runs on");
			Assert.True((bool)TheProgram.Main.EndInvoke(answer));
		}
	}
}
