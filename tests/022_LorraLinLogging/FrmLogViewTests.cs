using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.LorraLinLogging
{
	[Collection("Log")]
	public class FrmLogViewTests
	{
		static void Pump(int milliseconds)
		{
			var sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		[Fact]
		public void ViewerOpensAndShowsCheckedLevelsOfActiveCategoriesOnly()
		{
			Log.QueueBypass = true;
			Log.MemoryLog.LogLevel = Log.Level.Debug;
			LogCategory hidden = Log.CreateCategory("Oculta", false);
			FrmLogView view = FrmLogView.ShowInstance();
			try
			{
				Pump(500);
				view.Clear();
				Pump(100);

				Log.Error("erro visível");
				Log.Trace("trace oculto");
				Log.Write(hidden, Log.Level.Error, "categoria desligada");
				Pump(500);

				// The program that other test classes start in this process may log too: only these lines count.
				var shown = view.LogEntries.Select(e => e.Message).ToArray();
				Assert.True(view.Visible);
				Assert.Contains("erro visível", shown);
				Assert.DoesNotContain("trace oculto", shown);
				Assert.DoesNotContain("categoria desligada", shown);
				Assert.True(view.DataGridView.RowCount >= 1);
			}
			finally
			{
				view.Close();
				Log.MemoryLog.LogLevel = Log.Level.HighestPriority;
			}
		}

		/// <summary>
		/// An entry logged on another thread is handed to the viewer's thread, and the viewer is closed before it gets
		/// there: the entry starts no grid update on the closed viewer (its grid, disposed, has no columns: under Mono
		/// setting its row count then ends the program).
		/// </summary>
		[Fact]
		public void Viewer_closed_with_an_entry_on_its_way_starts_no_update()
		{
			Log.QueueBypass = true;
			Log.MemoryLog.LogLevel = Log.Level.Debug;
			FrmLogView view = FrmLogView.ShowInstance();
			try
			{
				Pump(500);
				System.Threading.Tasks.Task.Run(() => Log.Error("a caminho")).Wait();
				view.Close();
				Pump(100);
				var timer = (Timer)typeof(FrmLogView).GetField("tmUpdateUi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
				bool started = timer.Enabled;
				timer.Stop();
				Assert.Contains("a caminho", view.LogEntries.Select(e => e.Message));
				Assert.False(started);
			}
			finally
			{
				Log.MemoryLog.LogLevel = Log.Level.HighestPriority;
			}
		}

		/// <summary>
		/// Two log files opened in the viewer one after the other (as Abrir does for each file chosen): the lines of both
		/// show.
		/// </summary>
		[Fact]
		public void Two_log_files_opened_one_after_the_other_both_show()
		{
			Log.QueueBypass = true;
			string first = Path.GetTempFileName(), second = Path.GetTempFileName();
			File.WriteAllText(first, "e 10:15:30.120: primeiro arquivo\n");
			File.WriteAllText(second, "e 10:15:31.200: segundo arquivo\n");
			FrmLogView view = FrmLogView.ShowInstance();
			try
			{
				Pump(500);
				view.LoadFile(first);
				Pump(500);
				view.LoadFile(second);
				Pump(500);
				var shown = view.LogEntries.Select(e => e.Message).ToArray();
				Assert.Contains(": primeiro arquivo", shown);
				Assert.Contains(": segundo arquivo", shown);
			}
			finally
			{
				view.Close();
				File.Delete(first);
				File.Delete(second);
			}
		}
	}
}
