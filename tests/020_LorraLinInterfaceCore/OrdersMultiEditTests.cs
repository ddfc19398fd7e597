using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// Multi edit of robot orders: several orders selected in the robot order list are edited in the ticket's
	/// grid (RobotAlgoControl.Replace), one field changed for all of them and sent to the stand-in.
	/// </summary>
	public class OrdersMultiEditTests
	{
		static List<VirtualOrder> Orders(double price)
		{
			return DataManager.VirtualOrderMapper.BaseData.Data
				.Where(i => i.VirtualOrder != null && i.VirtualOrder.TargetStrategy == StrategyAlgorithm.VWAP && Math.Abs(i.VirtualOrder.PriceLimit - price) < 1e-6)
				.Select(i => i.VirtualOrder).GroupBy(v => v.VirtualOrderID).Select(g => g.First()).ToList();
		}

		/// <summary>Clicks the grid's execute button and returns the texts of the message boxes it shows, answered as given.</summary>
		static string Execute(FrmMultiEdit multiEdit, DialogResult answer)
		{
			TheProgram.Main.BeginInvoke(new Action(() => typeof(FrmMultiEdit).GetMethod("btnExecute_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(multiEdit, new object[] { null, null })));
			string texts = "";
			for (int i = 0; i < 30; i++)
			{
				System.Threading.Thread.Sleep(100);
				texts += TheProgram.OnUi(() =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null) return "";
					string t = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
					box.DialogResult = answer;
					return t;
				});
			}
			return texts;
		}

		/// <summary>Sends a VWAP order on PETR4 (quantity 100) and one on VALE3 (the quantity given) at the price; their ids.</summary>
		static List<long> SendOrders(double price, int vale3Qty)
		{
			IServer server = TheProgram.LogIn().Context.Get<IServer>();
			foreach (string symbol in new[] { "PETR4", "VALE3" })
			{
				var vo = new VirtualOrder { TraderID = "trader", TargetStrategy = StrategyAlgorithm.VWAP, PriceLimit = price, OrderSide = OrderSide.Buy, Status = VirtualOrderStatus.OnHold };
				vo.Symbols.Add(symbol);
				vo.OrderQtys.Add(symbol == "PETR4" ? 100 : vale3Qty);
				vo.OrderSides.Add(OrderSide.Buy);
				TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(vo)));
			}
			Assert.True(TheProgram.WaitFor(() => Orders(price).Count == 2), "both orders listed");
			return Orders(price).Select(v => v.VirtualOrderID).ToList();
		}

		[Fact]
		public void Quantity_typed_in_the_multi_edit_goes_to_every_selected_order_and_an_invalid_one_is_refused()
		{
			var client = TheProgram.LogIn();
			var ids = SendOrders(3.21, 100);

			// As the robot order list's edit button with both orders selected.
			FrmMultiEdit multiEdit = TheProgram.OnUi(() =>
			{
				client.Context.Get<RobotAlgoControl>().Replace(ids, null);
				return Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("dtg", true)).Select(c => c.FindForm()).OfType<FrmMultiEdit>().Last();
			});
			Assert.NotNull(multiEdit);
			var group = (VoMultiEdit)multiEdit.MultiEditGroup;
			TextBox qty = TheProgram.OnUi(() => (TextBox)((Control)group.FrmOrder.ActiveOrderForm).Controls.Find("txtOrderQty", true)[0]);
			Assert.True(TheProgram.WaitFor(() => multiEdit.SelectedRows.Count == 2), "both rows selected");

			// A quantity that is no number is refused with its message and nothing is sent.
			TheProgram.OnUi(() => qty.Text = "1x0");
			string refused = Execute(multiEdit, DialogResult.Cancel);
			Assert.Contains("não é possível importar 2 de 2", refused);
			// The ticket's strategy form is on screen: its checks name the field.
			Assert.Contains("Valor '1x0' de 'Quantidade' não é inteiro", refused);
			Assert.Equal(new long[] { 100, 100 }, Orders(3.21).Select(v => v.OrderQty));

			TheProgram.OnUi(() => qty.Text = "700");
			// The maximum participation the orders were sent without, which the visible form asks for.
			TheProgram.OnUi(() => ((Control)group.FrmOrder.ActiveOrderForm).Controls.Find("txtMaxVolumePartic", true)[0].Text = "1000");
			Assert.Equal(new[] { "700", "700" }, TheProgram.OnUi(() => multiEdit.DataTable.Rows.Cast<System.Data.DataRow>().Select(r => r["OrderQty"].ToString()).ToArray()));
			// The stand-in has no quote yet for the fat finger check: the user sends anyway.
			Execute(multiEdit, DialogResult.Yes);
			Assert.True(TheProgram.WaitFor(() => Orders(3.21).Count(v => ids.Contains(v.VirtualOrderID) && v.OrderQty == 700) == 2), "both orders replaced with 700");
			Assert.True(TheProgram.OnUi(() => TheProgram.Main.Visible), "the main window stays");
		}

		[Fact]
		public void Multi_edit_window_opened_from_the_robot_order_list_closes_with_Fechar_after_the_change()
		{
			var ids = SendOrders(3.31, 200);
			// Ordens robô: both rows selected, then Alterar (2). The quantities differ: the ticket shows <Múltiplos>.
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(false, false));
			var rows = OrdersWindowsTests.Field<DataGridView>(list, "dtgVo");
			bool Mine(DataGridViewRow r) => r.DataBoundItem is IVirtualOrderItem i && ids.Contains(i.VirtualOrderIdValue ?? -1);
			Assert.True(TheProgram.WaitFor(() => rows.Rows.Cast<DataGridViewRow>().Count(Mine) == 2), "both rows listed");
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			LorraLin.Logging.Log.AddListener(errors);
			FrmMultiEdit multiEdit = TheProgram.OnUi(() =>
			{
				rows.ClearSelection();
				foreach (var r in rows.Rows.Cast<DataGridViewRow>().Where(Mine))
					r.Selected = true;
				OrdersWindowsTests.Field<Button>(list, "btnReplaceVo").PerformClick();
				return Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("dtg", true)).Select(c => c.FindForm()).OfType<FrmMultiEdit>().Last();
			});
			var ticket = (Control)((VoMultiEdit)multiEdit.MultiEditGroup).FrmOrder;
			Assert.True(TheProgram.WaitFor(() => multiEdit.SelectedRows.Count == 2), "both rows selected");
			LorraLin.Logging.Log.Flush();
			LorraLin.Logging.Log.RemoveListener(errors);
			// Opening reports no error: the ticket's <Múltiplos> quantity is no error.
			lock (errors.LogItems)
				Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains(LorraLin.Interface.Core.Properties.Resources.TicketHasErrorsOrWarningsOnControls));
			// Partic. máx. changed (the orders were sent without it) and sent.
			TheProgram.OnUi(() => ticket.Controls.Find("txtMaxVolumePartic", true)[0].Text = "15");
			Execute(multiEdit, DialogResult.Yes);
			Assert.True(TheProgram.WaitFor(() => Orders(3.31).Count(v => v.GetParameter(StrategyParameterType.MaxVolumeParticipation) == "15") == 2), "both orders changed");

			Form window = TheProgram.OnUi(() => multiEdit.TopLevelControl as Form);
			TheProgram.OnUi(() => ticket.Controls.Find("btnClose", true).OfType<Button>().First().PerformClick());
			Assert.True(TheProgram.WaitFor(() => window.IsDisposed), "the multi edit window is closed");
		}

		/// <summary>
		/// The loading of the orders into the grid cancelled (its Cancelar link, clicked as soon as the loading lets
		/// it): the robot orders sent afterwards are listed (the cancel leaves the order lists free).
		/// </summary>
		[Fact]
		public void Cancelling_the_loading_of_the_multi_edit_leaves_later_orders_listed()
		{
			var client = TheProgram.LogIn();
			var ids = SendOrders(3.61, 400);
			TheProgram.OnUi(() =>
			{
				TheProgram.Main.BeginInvoke(new Action(() =>
				{
					FrmMultiEdit loading = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("dtg", true)).Select(c => c.FindForm()).OfType<FrmMultiEdit>().Last();
					typeof(FrmMultiEdit).GetMethod("lnkCancel_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(loading, new object[] { null, null });
				}));
				client.Context.Get<RobotAlgoControl>().Replace(ids, null);
			});
			SendOrders(3.71, 100);
		}

		/// <summary>
		/// Colar over the two orders' rows with three lines: refused with its message; the progress bar goes and the
		/// robot orders sent afterwards are listed (the paste leaves the order lists free).
		/// </summary>
		[Fact]
		public void Pasting_more_lines_than_orders_is_refused_and_later_orders_are_still_listed()
		{
			var client = TheProgram.LogIn();
			var ids = SendOrders(3.41, 300);
			FrmMultiEdit multiEdit = TheProgram.OnUi(() =>
			{
				client.Context.Get<RobotAlgoControl>().Replace(ids, null);
				return Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("dtg", true)).Select(c => c.FindForm()).OfType<FrmMultiEdit>().Last();
			});
			Assert.True(TheProgram.WaitFor(() => multiEdit.SelectedRows.Count == 2), "both rows selected");
			TheProgram.OnUi(() => Clipboard.SetText("700\n700\n700\n"));
			Assert.Contains("Foram coladas 3 linhas", OrdersImportTests.WithBoxes(() => OrdersWindowsTests.Field<Button>(multiEdit, "btnPaste").PerformClick(), DialogResult.OK));
			Assert.False(TheProgram.OnUi(() => multiEdit.Controls.Find("lorralinProgress", true)[0].Visible), "progress hidden");
			SendOrders(3.51, 100);
		}
	}
}
