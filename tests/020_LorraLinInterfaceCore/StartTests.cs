using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class StartTests
	{
		/// <summary>A second main window, only to read what its command line set.</summary>
		class CommandLineFrmMain : FrmMain
		{
		}

		static T Field<T>(FrmMain frm, string name)
		{
			return (T)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
		}

		[Fact]
		public void Command_line_sets_the_start_fields_and_stops_on_a_bad_switch()
		{
			TheProgram.OnUi(() =>
			{
				using (var frm = new CommandLineFrmMain())
				{
					Assert.True(frm.ProcessCommandLine(new[] { "-address", "127.0.0.1:1", "/LOGIN", "ana", "-autoconnect", "-nologin", "-logdate", "2024-05-02" }));
					Assert.Equal("127.0.0.1:1", Field<string>(frm, "_robotAddress"));
					Assert.Equal("ana", Field<string>(frm, "_login"));
					Assert.True(Field<bool>(frm, "_autoConnect"));
					Assert.False(Field<bool>(frm, "_showLoginFrm"));
					Assert.Equal(new DateTime(2024, 5, 2), Field<DateTime>(frm, "_logDate"));

					Assert.False(frm.ProcessCommandLine(new[] { "-nosuchswitch" }));
					Assert.False(frm.ProcessCommandLine(new[] { "-logdate", "02/05/2024" }));
					Assert.False(frm.ProcessCommandLine(new[] { "-login" }));
				}
			});
		}

		/// <summary>
		/// The main window's tool strip as it starts: Negócios and Ranking (the buttons that leave the overflow
		/// drop-down for the strip) are in the drop-down or on the strip in a place of their own, not drawn over Ordens Robô.
		/// </summary>
		[Fact]
		public void Trade_list_and_ranking_buttons_are_reachable_on_the_started_tool_strip()
		{
			TheProgram.OnUi(() =>
			{
				var strip = Field<ToolStrip>(TheProgram.Main, "toolStrip");
				foreach (string name in new[] { "tbtTradeList", "tbtBrokerRanking" })
				{
					ToolStripItem button = strip.Items[name];
					if (button.Placement == ToolStripItemPlacement.Overflow)
						continue;
					Assert.Equal(ToolStripItemPlacement.Main, button.Placement);
					Assert.True(strip.DisplayRectangle.Contains(button.Bounds), name + " " + button.Bounds);
					foreach (ToolStripItem other in strip.Items)
						Assert.False(other != button && other.Placement == ToolStripItemPlacement.Main && other.Bounds.IntersectsWith(button.Bounds), name + " over " + other.Name);
				}
			});
		}

		/// <summary>
		/// The Xp edition started as its README says, in a folder without license.lic: the licence
		/// step reports the refusal and the start goes no further (nothing after the licence runs).
		/// </summary>
		[Fact]
		public void Edition_without_a_licence_file_stops_at_the_licence_step()
		{
			string root = Path.Combine(Path.GetTempPath(), "lorralin-edition-" + Process.GetCurrentProcess().Id);
			string bin = Path.Combine(root, "bin");
			Directory.CreateDirectory(bin);
			Directory.CreateDirectory(Path.Combine(root, "cfg"));
			Directory.CreateDirectory(Path.Combine(root, "log"));
			foreach (string file in Directory.GetFiles(Path.Combine(TheProgram.RepoRoot, "out/Xp/bin")))
				File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
			File.Copy(Path.Combine(TheProgram.RepoRoot, "019_LorraLinInterface/cfg/algotrading_interface.config"), Path.Combine(root, "cfg/algotrading_interface.config"), true);
			string log = Path.Combine(root, "log/algotrading_interface.log");

			var info = new ProcessStartInfo("mono", "LorraLin.Interface.Xp.exe") { WorkingDirectory = bin, UseShellExecute = false };
			using (Process edition = Process.Start(info))
			{
				try
				{
					string text = "";
					for (int i = 0; i < 600 && !text.Contains("licen"); i++)
					{
						Thread.Sleep(100);
						text = ReadShared(log);
					}
					Thread.Sleep(2000);
					text = ReadShared(log);
					Assert.Contains("license.lic", text);
					Assert.Matches("(?m)^e .*licen", text);
					// CheckDependencies and HistoryManager.Init come right after the licence step.
					Assert.DoesNotContain("Dependencies checks", text);
					Assert.DoesNotContain("local history days", text);
				}
				finally
				{
					if (!edition.HasExited)
						edition.Kill();
					Directory.Delete(root, true);
				}
			}
		}

		static string ReadShared(string file)
		{
			if (!File.Exists(file))
				return "";
			using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var reader = new StreamReader(stream))
				return reader.ReadToEnd();
		}
	}
}
