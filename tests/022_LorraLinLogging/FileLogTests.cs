/*
 * Writes log entries to real files in a temporary directory, checking the line layout, the level
 * filter, and how AppendToBasename names and reopens a file. Each test gets a new class instance,
 * so the constructor and Dispose create and remove a fresh directory every time.
 */
using System;
using System.IO;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.LorraLinLogging
{
	public class FileLogTests : IDisposable
	{
		readonly string _dir = Path.Combine(Path.GetTempPath(), "h022-filelog-" + Guid.NewGuid().ToString("N"));

		public FileLogTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		static FileLog NewLog(Log.Level level)
		{
			return new FileLog { LogLevel = level, AutoFlush = true };
		}

		[Fact]
		public void WritesLevelLetterTimePrefixAndMessageAndDropsLevelsAboveItsOwn()
		{
			FileLog log = NewLog(Log.Level.Info);
			string path = log.Open(Path.Combine(_dir, "app.log"), FileLog.OpenAction.Overwrite);
			// A fixed time makes the 14:05:09.123 prefix predictable.
			var time = new DateTime(2024, 5, 6, 14, 5, 9, 123);

			log.Log(new LogEntry(Log.Level.Error, time, "falhou") { MessagePrefix = "Main" });
			log.Log(new LogEntry(Log.Level.Warning, time, "cuidado"));
			log.Log(new LogEntry(Log.Level.Trace, time, "detalhe"));
			log.Close();

			// Each line is the level letter, the time, an optional " - prefix", then ": message".
			// The Trace entry is dropped because it is more detailed than Info.
			Assert.Equal(new[] { "e 14:05:09.123 - Main: falhou", "w 14:05:09.123: cuidado" }, File.ReadAllLines(path));
		}

		[Fact]
		public void AppendToBasenamePutsTheTextInTheNameAndKeepsEarlierContent()
		{
			string name = Path.Combine(_dir, "app.log");
			FileLog first = NewLog(Log.Level.Info);
			string path = first.Open(name, FileLog.OpenAction.AppendToBasename, "PC1");
			first.Log(new LogEntry(Log.Level.Info, DateTime.Now, "primeira"));
			first.Close();

			FileLog second = NewLog(Log.Level.Info);
			// Opening the same name with the same text again returns the same path, app_PC1.log.
			Assert.Equal(path, second.Open(name, FileLog.OpenAction.AppendToBasename, "PC1"));
			second.Log(new LogEntry(Log.Level.Info, DateTime.Now, "segunda"));
			second.Close();

			Assert.Equal(Path.Combine(_dir, "app_PC1.log"), path);
			string text = File.ReadAllText(path);
			Assert.Contains(": primeira\n", text);
			// Appending writes a notice line between the two runs' entries.
			Assert.Contains("FileLog appended to an existing file with", text);
			Assert.EndsWith(": segunda\n", text);
		}
	}
}
