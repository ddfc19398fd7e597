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
	/// <summary>The robot ticket a user opens for a new order: its strategy form on screen, filled and sent to the stand-in.</summary>
	public class TicketTests
	{
		[Fact]
		public void New_ticket_shows_its_strategy_form_and_sends_an_order_the_stand_in_acknowledges()
		{
			var created = Send(f =>
			{
				var form = (Control)f.ActiveOrderForm;
				Assert.True(form.Visible && form.Width > 0, "strategy form on screen");
			});
			Assert.NotEqual(VirtualOrderStatus.Rejected, created.Status);
			Assert.Equal(500, created.OrderQty);
		}

		/// <summary>
		/// The stand-in announces two robots at the logon: a new ticket shows the robot label, its menu lists both, and the
		/// order sent on the second carries its id to the stand-in, as it acknowledges it; also after the daily reset, which
		/// keeps the robots the logon announced.
		/// </summary>
		[Fact]
		public void Robot_ticket_lists_both_robots_and_sends_the_chosen_ones_id_also_after_the_daily_reset()
		{
			// Sends a ticket on the second robot of its menu: the robot label shown, the menu's robots, the id the order carries.
			Func<string> sendOnSecond = () =>
			{
				string seen = null;
				var created = Send(f =>
				{
					var robots = OrdersWindowsTests.Field<ContextMenuStrip>(f, "ctxRobotId").Items.Cast<ToolStripItem>()
						.TakeWhile(i => !(i is ToolStripSeparator) && i.Name != "tsiAutoAssignRobot").ToList();
					seen = OrdersWindowsTests.Field<Label>(f, "lblRobotId").Visible + " " + string.Join(", ", robots.Select(i => i.Text));
					robots.LastOrDefault()?.PerformClick();
				});
				return seen + ": " + TheProgram.OnUi(() => DataManager.GetVirtualOrder(created.VirtualOrderId).RobotID);
			};
			try
			{
				Assert.Equal("True Robo Principal (R1), Robo Reserva (R2): R2", sendOnSecond());
				TheProgram.OnUi(() => typeof(FrmMain).GetMethod("DailyResetData", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(TheProgram.Main, null));
				Assert.Equal("True Robo Principal (R1), Robo Reserva (R2): R2", sendOnSecond());
			}
			finally
			{
				// The robot chosen is remembered for the next tickets.
				TheProgram.OnUi(() => Config.User.RememberLastRobotId = "");
			}
		}

		/// <summary>Lembrar último robô ticked and R2 chosen and sent: the next ticket shows R2 and its order goes to R2.</summary>
		[Fact]
		public void Robot_ticket_shows_the_remembered_robot_and_sends_on_it()
		{
			try
			{
				Send(f =>
				{
					var menu = OrdersWindowsTests.Field<ContextMenuStrip>(f, "ctxRobotId").Items;
					if (!((ToolStripMenuItem)menu["tsiRememberLastRobotId"]).Checked)
						menu["tsiRememberLastRobotId"].PerformClick();
					menu.Cast<ToolStripItem>().First(i => i.Text == "Robo Reserva (R2)").PerformClick();
				});
				string seen = null;
				var created = Send(f => seen = OrdersWindowsTests.Field<Label>(f, "lblRobotId").Text);
				Assert.Equal("Robo Reserva (R2): R2", seen + ": " + TheProgram.OnUi(() => DataManager.GetVirtualOrder(created.VirtualOrderId).RobotID));
			}
			finally
			{
				TheProgram.OnUi(() => Config.User.RememberLastRobotId = "");
			}
		}

		/// <summary>Opens a VWAP ticket as the robot order list does, fills it, runs onTicket, sends it; returns the order the stand-in acknowledged.</summary>
		static IRobotOrder Send(Action<FrmOrder> onTicket)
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
				onTicket(f);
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
				return created;
			}
			finally
			{
				// Hidden, not closed: closing a ticket here also takes the shared main window down.
				TheProgram.OnUi(() => { if (!frm.IsDisposed) frm.Hide(); });
			}
		}
	}
}
