using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Interface.Core;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The program as an edition starts it, behind the licence step (tests begin there), in a
	/// folder laid out like out/EDITION (bin, cfg with the shipped config, log). One start a test
	/// run: FrmMain and the configuration are the program's single instances.
	/// </summary>
	static class TheProgram
	{
		static FrmMain s_main;
		// Runs the tests' calls on the window thread: a control of its own, whose handle stays while the program's
		// windows recreate theirs (Mono does when some of their properties change).
		static Control s_invoker;
		static readonly object s_lock = new object();

		public static string Root { get; private set; }

		public static FrmMain Main
		{
			get
			{
				lock (s_lock)
				{
					if (s_main == null)
						Start();
					return s_main;
				}
			}
		}

		static void Start()
		{
			Root = Path.Combine(Path.GetTempPath(), "lorralin-tests-" + Process.GetCurrentProcess().Id);
			string bin = Path.Combine(Root, "bin");
			Directory.CreateDirectory(bin);
			Directory.CreateDirectory(Path.Combine(Root, "cfg"));
			Directory.CreateDirectory(Path.Combine(Root, "log"));
			File.Copy(Path.Combine(RepoRoot, "019_LorraLinInterface/cfg/algotrading_interface.config"), Path.Combine(Root, "cfg/algotrading_interface.config"), true);
			// The tests' users have their daily reset a minute before the run starts, so it falls a day later: at
			// its default time (03:01 UTC) it restarts the program, here the test host, and a run then ended there.
			foreach (string user in new[] { "trader", "offline" })
				File.WriteAllText(Path.Combine(Root, "cfg/user_" + user + ".config"), "<Configuration><Maintenance><AutoDisconnectTime>"
					+ DateTime.UtcNow.AddMinutes(-1).TimeOfDay.ToString(@"hh\:mm\:ss") + "</AutoDisconnectTime></Maintenance></Configuration>");
			Directory.SetCurrentDirectory(bin);

			var started = new ManualResetEventSlim();
			Exception error = null;
			var ui = new Thread(() =>
			{
				try
				{
					ProgramCommon.PreInit(true, false);
					FrmBlank.DefaultClient = FrmBlank.Clients.LorraLin;
					s_invoker = new Control();
					s_invoker.CreateControl();
					s_main = FrmMain.Instance;
					ProgramCommon.InitializeCommonStrategies();
					ProgramCommon.Initialize();
					s_main.ProcessCommandLine(new[] { "-nologin" });
					s_main.InitAfterLicense();
					// The first idle moment of the message loop: the window is up (Mono raises no Shown here).
					EventHandler idle = null;
					idle = (s, e) => { Application.Idle -= idle; started.Set(); };
					Application.Idle += idle;
				}
				catch (Exception ex)
				{
					error = ex;
					started.Set();
					return;
				}
				ProgramCommon.MainLoop(s_main); // as the editions do: unexpected errors are logged, the window keeps running
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			if (!started.Wait(60000))
				throw new TimeoutException("The main window did not open");
			if (error != null)
				throw new Exception("The start failed", error);
		}

		static RobotServer s_server;

		/// <summary>The stand-in the session logs in to (login "trader", password "secret1"), started once.</summary>
		public static RobotServer Server
		{
			get
			{
				lock (s_lock)
				{
					if (s_server == null)
					{
						s_server = new RobotServer("trader", "secret1");
						// Ended with the test run (the tests' domain is unloaded, or the process exits).
						EventHandler end = (s, e) => { s_server?.Dispose(); s_server = null; };
						AppDomain.CurrentDomain.DomainUnload += end;
						AppDomain.CurrentDomain.ProcessExit += end;
					}
					return s_server;
				}
			}
		}

		/// <summary>
		/// Logs the program in to the shared stand-in as a user does with the login dialog's data
		/// (unless it is logged in already) and waits for the logon to be accepted.
		/// </summary>
		public static RobotClient LogIn()
		{
			var main = Main;
			var server = Server;
			var client = ClientManager.RobotClient;
			if (client.CurrentStatus == ConnectionStatus.Connected && client.LogonResp != null && client.LogonResp.Accepted
				&& client.ServerAddress == server.Address)
				return client;
			OnUi(() =>
			{
				if (client.CurrentStatus != ConnectionStatus.Disconnected)
					client.Disconnect();
				// As the login dialog does before it connects.
				Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("trader");
				Config.User.TraderId = "trader";
				client.ServerAddress = server.Address;
				client.Login = "trader";
				client.TextPassword = "secret1";
				client.ConnectInWorkerThread();
			});
			for (int i = 0; i < 200 && !(client.CurrentStatus == ConnectionStatus.Connected && client.LogonResp != null); i++)
				Thread.Sleep(100);
			if (client.LogonResp == null || !client.LogonResp.Accepted)
				throw new Exception("The logon to the stand-in failed");
			return client;
		}

		/// <summary>Waits (up to 20 s) for the condition, checked on the window thread.</summary>
		public static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 200; i++)
			{
				if (OnUi(condition))
					return true;
				Thread.Sleep(100);
			}
			return false;
		}

		/// <summary>Runs on the program's window thread.</summary>
		public static T OnUi<T>(Func<T> f)
		{
			_ = Main;
			return (T)s_invoker.Invoke(f);
		}

		public static void OnUi(Action a)
		{
			_ = Main;
			s_invoker.Invoke(a);
		}

		public static string RepoRoot
		{
			get
			{
				var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
				while (!File.Exists(Path.Combine(dir.FullName, "LorraLin.sln")))
					dir = dir.Parent;
				return dir.FullName;
			}
		}

		public static int FreePort()
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}

	/// <summary>The robot-server stand-in (stubs/RobotServer), started as a user starts it.</summary>
	sealed class RobotServer : IDisposable
	{
		readonly Process _process;
		public readonly int Port = TheProgram.FreePort();

		public RobotServer(string login, string password, params string[] more)
		{
			string exe = Path.Combine(TheProgram.RepoRoot, "stubs/RobotServer/bin/Debug/net48/RobotServer.exe");
			var info = new ProcessStartInfo("mono", $"\"{exe}\" {Port} {login} {password} {string.Join(" ", more)}")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			_process = Process.Start(info);
			_process.OutputDataReceived += (s, e) => { };
			_process.ErrorDataReceived += (s, e) => { };
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (new System.Net.Sockets.TcpClient("127.0.0.1", Port))
						return;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			throw new TimeoutException("The robot-server stand-in did not start");
		}

		public string Address => "127.0.0.1:" + Port;

		public void Dispose()
		{
			if (!_process.HasExited)
				_process.Kill();
			_process.Dispose();
		}
	}
}

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The offline simulator's test logs the one program on to the simulator, which leaves its feed and order
	/// objects behind: it runs after every other test class (the others keep their order).
	/// </summary>
	public class SimulatorLastOrderer : Xunit.ITestCollectionOrderer
	{
		public System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> testCollections)
		{
			return System.Linq.Enumerable.OrderBy(testCollections, c => c.DisplayName.Contains(nameof(LocalServerSimulatorTests)) ? 1 : 0);
		}
	}
}
