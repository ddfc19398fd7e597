using System;
using System.Diagnostics;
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
	}
}
