using System;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Robot.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The robot ticket a user opens for a new order: its strategy form on screen, filled and sent to the stand-in.</summary>
	public class TicketTests
	{
		[Fact]
		public void New_ticket_shows_its_strategy_form_and_sends_an_order_the_stand_in_acknowledges()
		{
			TheProgram.LogIn();
			IRobotOrder created = null;
			var frm = TheProgram.OnUi(() =>
			{
				// As the robot order list opens it from a quick order template.
				var template = new VoQuickOrderNode("teste", new VirtualOrder { TargetStrategy = StrategyAlgorithm.VWAP, PushExpireDateTime = DateTime.MinValue }, UiStrategy.Vwap);
				FrmOrder f = OrderFormBuilder.BuildFrmOrder(template, OrderSide.Buy, TheProgram.Main.UserContext);
				f.NewVirtualOrder();
				OrderFormBuilder.Show(f, null);
				var form = (Control)f.ActiveOrderForm;
				Assert.True(form.Visible && form.Width > 0, "strategy form on screen");
				form.Controls.Find("cmbSymbol", true)[0].Text = "PETR4";
				form.Controls.Find("txtOrderQty", true)[0].Text = "500";
				form.Controls.Find("txtPriceLimit", true)[0].Text = "27,5";
				// The client account the user picks (the Bovespa one).
				((ComboBox)form.Controls.Find("cmbClient", true)[0]).SelectedIndex = 0;
				f.OrderNewConfirmed = o => created = o;
				f.ClOrdIdOnNextSend = DataManager.GenerateClOrdId(DataManager.ClOrdIdActions.New);
				f.BeginInvoke(new Action(((Button)f.Controls.Find("btnExecute", true)[0]).PerformClick));
				return f;
			});
			try
			{
				// The send asks whether to go on without a price estimate (fat finger check): the user goes on.
				Assert.True(TheProgram.WaitFor(() =>
				{
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
						box.DialogResult = DialogResult.Yes;
					return created != null;
				}), "order acknowledged");
				Assert.NotEqual(VirtualOrderStatus.Rejected, created.Status);
				Assert.Equal(500, created.OrderQty);
			}
			finally
			{
				// Hidden, not closed: closing a ticket here also takes the shared main window down.
				TheProgram.OnUi(() => { if (!frm.IsDisposed) frm.Hide(); });
			}
		}
	}
}
