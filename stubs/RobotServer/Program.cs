// Stand-in for the robot (strategy) server, the program's one trading connection. Not the real server:
// a small console program that speaks the EF text protocol on 127.0.0.1 and runs no strategy.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RobotServer
{
	/// <summary>
	/// Usage: RobotServer.exe PORT LOGIN PASSWORD [2FA-CODE] [--activation] [--data FILE]
	/// Listens on 127.0.0.1:PORT and accepts LOGIN/PASSWORD; with a 2FA code the logon asks for it
	/// (EF21/EF22); with --activation the user has no 2FA yet and must activate it first.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

			int port;
			if (args.Length < 3 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("Uso: mono RobotServer.exe PORTA LOGIN SENHA [CODIGO-2FA] [--activation] [--data ARQUIVO]");
				return 2;
			}

			var account = new Account(args[1], args[2]);
			string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "robot-data.txt");
			for (int i = 3; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) dataFile = args[++i];
				else if (args[i] == "--activation") account.TwoFactorRegistered = false;
				else account.TwoFactorCode = args[i];
			}
			if (account.TwoFactorCode == null && !account.TwoFactorRegistered)
			{
				Console.Error.WriteLine("--activation precisa de um codigo 2FA.");
				return 2;
			}

			var data = RobotData.Load(dataFile);
			var server = new Server(account, data);
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Robot server stand-in listening on 127.0.0.1:{0} ({1} symbols from {2})",
				port, data.Symbols.Count, dataFile);

			using (new Timer(_ => server.Tick(), null, data.IntervalMs, data.IntervalMs))
			{
				while (true)
				{
					TcpClient tcp = listener.AcceptTcpClient();
					var session = new Session(server, tcp);
					server.Add(session);
					new Thread(session.Run) { IsBackground = true, Name = "session " + tcp.Client.RemoteEndPoint }.Start();
				}
			}
		}
	}

	/// <summary>The one user the stand-in accepts, as given on the command line.</summary>
	public class Account
	{
		public readonly string Login;
		public string Password;
		public string TwoFactorCode;
		public bool TwoFactorRegistered = true;

		public Account(string login, string password)
		{
			Login = login;
			Password = password;
		}
	}
}
