using LorraLin.Interface.Core;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class LocalServerSimulatorTests
	{
		/// <summary>
		/// The simulation switches (-simfeeding) log the program on to the offline simulator
		/// instead of a server. The shared session goes back to the robot-server stand-in afterwards.
		/// </summary>
		[Fact]
		public void Offline_simulator_logs_the_program_on()
		{
			FrmMain main = TheProgram.Main;
			RobotClient client = ClientManager.RobotClient;
			IServer server = TheProgram.OnUi(() => main.UserContext.Get<IServer>());
			FrmOfflineSimulator sim = null;
			try
			{
				// As FrmMain.StartOfflineSimulator does for -simfeeding.
				TheProgram.OnUi(() =>
				{
					Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("offline");
					Config.User.TraderId = "offline";
					sim = new FrmOfflineSimulator(main.UserContext);
					sim.Show(main);
					sim.SimulateLogin(false, true, false, -1);
					sim.InitLiveFeederSim();
				});
				Assert.True(client.LogonResp.Accepted);
				Assert.Equal("Sim. Offline", client.LogonResp.ServerName);
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					sim?.Close();
					main.UserContext.Set<IServer>(server);
					client.Disconnect();
				});
			}
		}
	}
}
