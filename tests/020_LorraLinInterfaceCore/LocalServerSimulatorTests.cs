using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class LocalServerSimulatorTests
	{
		/// <summary>
		/// The simulation switches (-simfeeding -simoms) log the program on to the offline simulator
		/// instead of a server and send the simulator's securities (stocks, options, DI1 futures).
		/// The shared session goes back to the robot-server stand-in afterwards.
		/// </summary>
		[Fact]
		public void Offline_simulator_logs_the_program_on_and_sends_its_securities()
		{
			FrmMain main = TheProgram.Main;
			RobotClient client = ClientManager.RobotClient;
			IServer server = TheProgram.OnUi(() => main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			try
			{
				// As FrmMain.StartOfflineSimulator does for -simfeeding -simoms.
				TheProgram.OnUi(() =>
				{
					Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
					Config.User.TraderId = "offline";
					sim = new FrmOfflineSimulator(main.UserContext);
					sim.Show(main);
					sim.SimulateLogin(false, true, true, -1);
					sim.PreInitOmsSim();
					sim.InitOmsSim();
					sim.InitLiveFeederSim();
				});
				Assert.True(client.LogonResp.Accepted);
				Assert.Equal("Sim. Offline", client.LogonResp.ServerName);

				// The OMS script sends the simulator's own securities first.
				Assert.True(TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETRD40") != null));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					// Its window refuses a close, and its quote timer would go on feeding the session.
					((System.Timers.Timer)typeof(FrmOfflineSimulator).GetField("_timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sim))?.Dispose();
					sim?.Dispose();
					main.UserContext.Set<IServer>(server);
					client.Disconnect();
				});
			}
		}
	}
}
