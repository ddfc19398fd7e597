using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Ferramentas → Avançado and the server status, against the logged-in stand-in.</summary>
	public class DiagnosticsTests
	{
		/// <summary>Status do servidor lists the states the main window's status icons hold (the stand-in's robot module).</summary>
		[Fact]
		public void Server_status_window_lists_the_servers_states()
		{
			var client = TheProgram.LogIn();
			var states = OrdersWindowsTests.Field<IEnumerable<EFSystemStatusMsg>>(TheProgram.Main, "_flowServerStatus");
			Assert.True(TheProgram.WaitFor(() => states.Any()), "a state held");
			var frm = TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiRemoteStatus").PerformClick();
				return Application.OpenForms.OfType<FrmStatusView>().Last();
			});
			try
			{
				var names = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList());
				Assert.Contains(names, n => n.EndsWith(client.LogonResp.ServerName));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// The stand-in's hop on a robot order's reports gives the order its latency and Latência its
		/// sender, whose window lists the hop times.
		/// </summary>
		[Fact]
		public void Latency_menu_lists_the_hop_of_a_robot_orders_reports()
		{
			var client = TheProgram.LogIn();
			IServer server = client.Context.Get<IServer>();
			TheProgram.OnUi(() => server.Send(new EFVirtualOrderMsg(OrdersTests.NewRobotOrder("VALE3", 900))));
			Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("VALE3", 900).Any(i => i.LastHops.Count > 0)), "hops");
			string sender = TheProgram.OnUi(() => OrdersTests.ItemsOf("VALE3", 900).First().LastHops[0].Hop.HopCompID);

			var frm = TheProgram.OnUi(() =>
			{
				var menu = OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiShowLatencyInformation");
				// As opening the menu does.
				typeof(FrmMain).GetMethod("tsiShowLatencyInformation_DropDownOpening", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(TheProgram.Main, new object[] { menu, EventArgs.Empty });
				menu.DropDownItems.Cast<ToolStripItem>().Single(i => (string)i.Tag == sender).PerformClick();
				return Application.OpenForms.OfType<FrmDataGridView>().Last();
			});
			try
			{
				Assert.True(TheProgram.OnUi(() => ((DataTable)frm.DataSource).Rows.Count) > 0);
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}
	}
}
