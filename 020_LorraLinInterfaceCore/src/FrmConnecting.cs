using LorraLin.ClientServer;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The connection in progress, as the import and the quote requests report it: the robot
	/// server is the one source; it is done once connected.
	/// </summary>
	internal static class FrmConnecting
	{
		public static readonly ConnectingData Data = new ConnectingData();

		internal class ConnectingData
		{
			public bool IsDone
			{
				get { return ClientManager.RobotClient.CurrentStatus == ConnectionStatus.Connected; }
			}

			/// <summary>The server being connected to, and 0 or 1 as the connection is done.</summary>
			public void GetStatus(out string source, out double progress)
			{
				source = ClientManager.RobotClient.ServerAddress;
				progress = IsDone ? 1 : 0;
			}
		}
	}
}
