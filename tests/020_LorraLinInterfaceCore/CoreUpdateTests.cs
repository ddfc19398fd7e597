using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LorraLin.AutoUpdate;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// Updates from a folder holding an untagged, an RC and a beta installer (harmless scripts that
	/// write their name and arguments to a file), checked from the main window's menus.
	/// </summary>
	public class CoreUpdateTests : IDisposable
	{
		readonly string _dir = Path.Combine(Path.GetTempPath(), "lorralin-updates-" + Guid.NewGuid().ToString("N"));
		readonly string _prevDefaultPath;

		public CoreUpdateTests()
		{
			TheProgram.Main.ToString();
			Directory.CreateDirectory(_dir);
			foreach (string name in new[] { "setup_3.0.0300_.exe", "setup_3.0.0400_rc_.exe", "setup_3.0.0500_beta_.exe" })
			{
				string file = Path.Combine(_dir, name);
				File.WriteAllText(file, "#!/bin/sh\necho \"" + name + " $*\" > \"" + Installed + "\"\n");
				Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
			}
			// As an edition sets its update address (the test config names none).
			_prevDefaultPath = Config.Application.DefaultUpdatePath;
			Config.Application.DefaultUpdatePath = _dir;
		}

		public void Dispose()
		{
			Config.Application.DefaultUpdatePath = _prevDefaultPath;
			Directory.Delete(_dir, true);
		}

		string Installed => Path.Combine(_dir, "installed.txt");

		static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>Clicks the main window's menu item; the check's window then asks about the version found.</summary>
		static Form Check(string menuItem)
		{
			TheProgram.OnUi(() => ((ToolStripItem)Field(FrmMain.Instance, menuItem)).PerformClick());
			Form window = null;
			Assert.True(TheProgram.WaitFor(() => (window = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "FrmBackgroundOperation")) != null
				&& window.Controls.Find("flpQuestion", true)[0].Controls.OfType<LinkLabel>().Any()));
			return window;
		}

		static string Question(Form window)
		{
			return TheProgram.OnUi(() => window.Controls.Find("flpQuestion", true)[0].Controls[0].Text);
		}

		static void Close(Form window)
		{
			TheProgram.OnUi(() => ((Button)window.Controls.Find("btnCancel", true)[0]).PerformClick());
		}

		[Fact]
		public void Each_update_menu_offers_the_newest_version_it_takes()
		{
			foreach (var (item, offered) in new[] { ("tmiCheckUpdates", "3.0.300 "), ("tsiCheckForUpdatesRc", "3.0.400 RC "), ("tsiCheckForUpdatesBeta", "3.0.500 BETA ") })
			{
				Form window = Check(item);
				try
				{
					Assert.Contains("versão " + offered + "está disponível", Question(window));
				}
				finally
				{
					Close(window);
				}
			}
		}

		/// <summary>
		/// Nobody has logged in yet (no user config, as at the login dialog): "sim" saves what there
		/// is and starts the installer. The shared main window stays open (the updater's shutdown,
		/// which closes it, is held back) and the installed files aren't backed up (the test host
		/// is no installed edition).
		/// </summary>
		[Fact]
		public void An_update_taken_before_anyone_logs_in_starts_its_installer()
		{
			FrmMain main = TheProgram.Main;
			bool wasLoggedIn = ClientManager.RobotClient.CurrentStatus == ConnectionStatus.Connected;
			Updater updater = ((UpdaterUI)Field(main, "_updater")).Updater;
			var shutdown = (DelegVoid)Delegate.CreateDelegate(typeof(DelegVoid), main, "OnUpdaterApplicationShutdown");
			IFileFinder finder = updater.CurrentVersionFileFinder;
			FieldInfo user = typeof(Config).GetField("s_user", BindingFlags.Static | BindingFlags.NonPublic);
			object prevUser = user.GetValue(null);
			string log = Directory.GetFiles(Path.Combine(TheProgram.Root, "log"), "*.log").Single();
			updater.ApplicationShutdown -= shutdown;
			updater.CurrentVersionFileFinder = null;
			user.SetValue(null, null);
			Form window = Check("tsiCheckForUpdatesBeta");
			try
			{
				TheProgram.OnUi(() =>
				{
					LinkLabel yes = window.Controls.Find("flpQuestion", true)[0].Controls.OfType<LinkLabel>().First();
					typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(yes, new object[] { new LinkLabelLinkClickedEventArgs(yes.Links[0]) });
				});
				for (int i = 0; i < 200 && !File.Exists(Installed); i++)
					Thread.Sleep(100);
				Assert.True(File.Exists(Installed), "the installer did not start");
				Assert.StartsWith("setup_3.0.0500_beta_.exe " + updater.InstallDestionationPath + " ", File.ReadAllText(Installed));
			}
			finally
			{
				Close(window);
				user.SetValue(null, prevUser);
				updater.CurrentVersionFileFinder = finder;
				updater.ApplicationShutdown += shutdown;
				if (updater.TempLocalInstallFile != null)
					File.Delete(updater.TempLocalInstallFile);
				// The update closes the program's log file, as before an installer's restart.
				Log.FileLog.Close();
				Log.FileLog.Open(log, true);
				if (wasLoggedIn)
					TheProgram.LogIn();
			}
		}
	}
}
