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

		[Fact]
		public void Quantity_typed_in_the_multi_edit_goes_to_every_selected_order_and_an_invalid_one_is_refused()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			foreach (string symbol in new[] { "PETR4", "VALE3" })
			{
				var vo = new VirtualOrder { TraderID = "trader", TargetStrategy = StrategyAlgorithm.VWAP, PriceLimit = 3.21, OrderSide = OrderSide.Buy, Status = VirtualOrderStatus.OnHold };
				vo.Symbols.Add(symbol);
				vo.OrderQtys.Add(100);
				vo.OrderSides.Add(OrderSide.Buy);
				TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(vo)));
			}
			Assert.True(TheProgram.WaitFor(() => Orders(3.21).Count == 2), "both orders listed");
			var ids = Orders(3.21).Select(v => v.VirtualOrderID).ToList();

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
			Assert.Contains("O valor de Quantidade deve ser maior que 0", refused);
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
	}
}
