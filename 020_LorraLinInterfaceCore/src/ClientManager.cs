using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The program's connections. The robot connection is the only one: it carries robot orders,
	/// exchange orders and market data. Clients lists the connections the user chose to use.
	/// </summary>
	internal static class ClientManager
	{
		private static readonly RobotClient s_robotClient = new RobotClient();
		private static readonly List<IClient> s_clients = new List<IClient>();

		public static RobotClient RobotClient
		{
			get { return s_robotClient; }
		}

		public static List<IClient> Clients
		{
			get { return s_clients; }
		}

		/// <summary>The robot connection is among those the login form connects.</summary>
		public static bool RobotActive
		{
			get { return s_clients.Contains(s_robotClient); }
			set
			{
				if (value == RobotActive)
					return;
				if (value)
					s_clients.Add(s_robotClient);
				else
					s_clients.Remove(s_robotClient);
			}
		}

		/// <summary>Market data is received (over the robot connection).</summary>
		public static bool FeedActive
		{
			get { return s_robotClient.FeedActive; }
		}
	}
}
