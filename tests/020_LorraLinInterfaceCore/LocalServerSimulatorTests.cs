using System;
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
	}
}
