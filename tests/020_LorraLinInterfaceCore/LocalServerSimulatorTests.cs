using System;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public partial class LocalServerSimulatorTests
	{
		/// <summary>
		/// Opens the offline simulator as FrmMain.StartOfflineSimulator does and runs a switch's start on
		/// it (the simulated logon first).
		/// </summary>
		internal static FrmOfflineSimulator StartSimulator(Action<FrmOfflineSimulator> start)
		{
			FrmOfflineSimulator sim = null;
			TheProgram.OnUi(() =>
			{
				Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
				Config.User.TraderId = "offline";
				sim = new FrmOfflineSimulator(TheProgram.Main.UserContext);
				sim.Show(TheProgram.Main);
				start(sim);
			});
			return sim;
		}

		/// <summary>
		/// Its window refuses a close, and its timer would go on feeding the session: disposed. The shared
		/// session goes back to the robot-server stand-in.
		/// </summary>
		internal static void StopSimulator(FrmOfflineSimulator sim, IServer server)
		{
			TheProgram.OnUi(() =>
			{
				((System.Timers.Timer)typeof(FrmOfflineSimulator).GetField("_timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sim))?.Dispose();
				sim?.Dispose();
				TheProgram.Main.UserContext.Set<IServer>(server);
				ClientManager.RobotClient.Disconnect();
			});
		}

		/// <summary>
		/// The simulation switches (-simfeeding -simoms) log the program on to the offline simulator
		/// instead of a server and send the simulator's securities (stocks, options, DI1 futures); the
		/// OMS script's broker reports (BI orders, their replaces, child orders, fills) are each of a
		/// report type the order lists take.
		/// </summary>
		[Fact]
		public void Offline_simulator_logs_the_program_on_and_sends_its_securities()
		{
			RobotClient client = ClientManager.RobotClient;
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			var errors = new MemoryLog { LogLevel = Log.Level.Error };
			Log.AddListener(errors);
			try
			{
				// As FrmMain.StartOfflineSimulator does for -simfeeding -simoms.
				sim = StartSimulator(s =>
				{
					s.SimulateLogin(false, true, true, -1);
					s.PreInitOmsSim();
					s.InitOmsSim();
					s.InitLiveFeederSim();
				});
				Assert.True(client.LogonResp.Accepted);
				Assert.Equal("Sim. Offline", client.LogonResp.ServerName);

				// The OMS script sends the simulator's own securities first.
				Assert.True(TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETRD40") != null));
				Log.Flush();
				lock (errors.LogItems)
					Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("ReportType"));
			}
			finally
			{
				Log.RemoveListener(errors);
				StopSimulator(sim, server);
			}
		}

		/// <summary>
		/// -simrobotecho -goto Ticket VWAP: the simulated logon reaches the after-login actions once its permissions
		/// are set, as a server's does, so the quick order's ticket opens.
		/// </summary>
		[Fact]
		public void Offline_simulator_logon_opens_the_goto_ticket()
		{
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			FrmOrder ticket = null;
			var before = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmOrder>().ToList());
			try
			{
				TheProgram.OnUi(() =>
				{
					// As at the program's first logon: no permissions yet.
					ClientManager.RobotClient.Disconnect();
					TheProgram.Main.UserContext.Set<PermissionSet>(null);
					TheProgram.Main.ProcessCommandLine(new[] { "-goto", "Ticket", "VWAP" });
				});
				sim = StartSimulator(s => s.SimulateLogin(true, false, false, -1));
				Assert.True(TheProgram.WaitFor(() => (ticket = Application.OpenForms.OfType<FrmOrder>().FirstOrDefault(t => t.Visible && !before.Contains(t))) != null), "ticket");
			}
			finally
			{
				TheProgram.OnUi(() => ticket?.Close());
				StopSimulator(sim, server);
			}
		}

		/// <summary>
		/// -simrobotecho: the simulated logon is followed, as a server's, by the notices that the robot orders are up to
		/// date, so Ordens robô opened from the toolbar hides its "Atualizando as ordens..." panel.
		/// </summary>
		[Fact]
		public void Offline_simulator_logon_leaves_the_robot_order_list_up_to_date()
		{
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			FrmVirtualOrderList list = null;
			try
			{
				sim = StartSimulator(s => s.SimulateLogin(true, false, false, -1));
				list = TheProgram.OnUi(() =>
				{
					OrdersWindowsTests.Field<ToolStripButton>(TheProgram.Main, "tbtRobotOrder").PerformClick();
					return (FrmVirtualOrderList)TheProgram.Main.TabContainer.GetControl(TheProgram.Main.TabContainer.ActiveTab);
				});
				Assert.True(TheProgram.WaitFor(() => !OrdersWindowsTests.Field<Panel>(list, "pnlUpdating").Visible), "panel hidden");
			}
			finally
			{
				TheProgram.OnUi(() => list?.Close());
				StopSimulator(sim, server);
			}
		}

		/// <summary>
		/// Prices typed in the simulator's price grid are forced and saved; the next start loads them back
		/// into the grid and forces them again, and a row then typed into its new row is taken too.
		/// </summary>
		[Fact]
		public void Offline_simulator_fixed_prices_come_back_at_the_next_start()
		{
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			try
			{
				sim = StartSimulator(s => s.SimulateLogin(false, true, false, -1));
				TypePrices(sim, "PETR4", 30.10, 30.20, 30.15);
				TypePrices(sim, "VALE3", 60.50, 60.70, 60.60);
				StopSimulator(sim, server);

				sim = StartSimulator(s => s.SimulateLogin(false, true, false, -1));
				var rows = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(sim, "dtgPrices").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
					.Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)))).ToList());
				Assert.Equal(new[] { "PETR4 30.1 30.2 30.15", "VALE3 60.5 60.7 60.6" }, rows);
				Assert.Equal(30.15, TheProgram.OnUi(() => OrdersWindowsTests.Field<SimulatedServer>(sim, "_server").GetTradePrice("PETR4")));

				// A row typed into the new row after the reload is forced and saved with the loaded ones.
				TypePrices(sim, "MGLU3", 10.10, 10.30, 10.20);
				Assert.Equal(10.20, TheProgram.OnUi(() => OrdersWindowsTests.Field<SimulatedServer>(sim, "_server").GetTradePrice("MGLU3")));
				Assert.Equal(3, TheProgram.OnUi(() => Config.User.InternalConfig.BuildConfigsForKeysIn("//Configuration/Simulation/FixedPrices", true).Count()));
			}
			finally
			{
				TheProgram.OnUi(() => Config.User.InternalConfig.ClearKey("//Configuration/Simulation/FixedPrices"));
				StopSimulator(sim, server);
			}
		}

		/// <summary>
		/// Types a symbol and its prices into the price grid's new row as the user does: each cell edited
		/// in turn and left with Tab, as the grid gets it from its editing box.
		/// </summary>
		static void TypePrices(FrmOfflineSimulator sim, string symbol, params double[] prices)
		{
			TheProgram.OnUi(() =>
			{
				var grid = OrdersWindowsTests.Field<DataGridView>(sim, "dtgPrices");
				grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
				foreach (string text in new[] { symbol }.Concat(prices.Select(p => p.ToString())))
				{
					grid.BeginEdit(true);
					grid.EditingControl.Text = text;
					typeof(DataGridView).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
						.Invoke(grid, new object[] { Keys.Tab });
				}
			});
		}
	}
}
