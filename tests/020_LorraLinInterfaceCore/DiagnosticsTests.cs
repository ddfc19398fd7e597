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

		/// <summary>
		/// Ferramentas → Log → Mostrar log after Alocação de risco: the viewer's first update replays the day's log through
		/// its message filters, the stand-in's answer (a structured text notice, logged as received) among it. The replay
		/// logs nothing, it lists the answer's line and the program goes on.
		/// </summary>
		[Fact]
		public void Log_view_replays_the_risk_answer()
		{
			TheProgram.LogIn();
			var memory = LorraLin.Logging.Log.MemoryLog;
			var level = memory.LogLevel;
			// The program's level (the logging tests change it).
			memory.LogLevel = LorraLin.Logging.Log.Level.Info;
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			var frm = TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiRiskAllocation").PerformClick();
				return Application.OpenForms.OfType<LorraLin.Interface.Core.Orders.FrmRiskAllocation>().Last();
			});
			try
			{
				var account = OrdersWindowsTests.Field<ComboBox>(frm, "cmbAccount");
				Assert.True(TheProgram.WaitFor(() => account.Items.Count > 0), "accounts");
				TheProgram.OnUi(() => account.SelectedIndex = account.Items.Cast<object>().ToList().FindIndex(i => account.GetItemText(i).Contains("12345")));
				Assert.True(TheProgram.WaitFor(() => { lock (memory.LogItems) return memory.LogItems.Any(e => e.Message.Contains("Risk.Get.Result")); }), "answer");
				LorraLin.Logging.Log.AddListener(errors);
				var shown = TheProgram.OnUi(() =>
				{
					Utils.ShowLogView();
					var view = LorraLin.Logging.FrmLogView.Instance;
					// The update timer's first tick, here so that a failure reaches the test (the program's loop ends the program).
					typeof(LorraLin.Logging.FrmLogView).GetMethod("tmFullUpdate_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
					return view.LogEntries.Select(e => e.Message).ToList();
				});
				Assert.Contains(shown, m => m.Contains("Risk.Get.Result"));
				Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("StructuredTextNessage"));
			}
			finally
			{
				LorraLin.Logging.Log.RemoveListener(errors);
				memory.LogLevel = level;
				TheProgram.OnUi(() => { LorraLin.Logging.FrmLogView.Instance.Close(); frm.Close(); });
			}
		}
	}
}
