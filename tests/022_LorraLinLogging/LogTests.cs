using System;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.LorraLinLogging
{
	/// <summary>
	/// Log is static: every test that writes through it runs in this one collection.
	/// </summary>
	[CollectionDefinition("Log", DisableParallelization = true)]
	public class LogCollection
	{
	}

	[Collection("Log")]
	public class LogTests : IDisposable
	{
		// The program that other test classes start in this process keeps its own listeners (a trace-level file log):
		// each test sees only its own listener, and the others come back after it.
		static readonly System.Reflection.FieldInfo s_listeners = typeof(Log).GetField("_listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		readonly object _otherListeners = s_listeners.GetValue(null);
		readonly MemoryLog _listener = new MemoryLog();

		public LogTests()
		{
			s_listeners.SetValue(null, new System.Collections.Generic.List<IListener>());
			Log.QueueBypass = true;
			Log.AddListener(_listener);
			_listener.LogLevel = Log.Level.Info;
			Log.UpdateMaxLogLevel();
		}

		public void Dispose()
		{
			s_listeners.SetValue(null, _otherListeners);
			Log.UpdateMaxLogLevel();
			Log.QueueBypass = true;
		}

		// Sessions and the program that other test classes started may still log from their threads: only the lines
		// the tests write count.
		static readonly System.Text.RegularExpressions.Regex s_ours = new System.Text.RegularExpressions.Regex(
			"^(falha 1|info|trace( 2)?|n[0-9]+|repetido [0-9]|com categoria|confirme|via adaptador|debug|Null or empty message)");

		/// <summary>The listener's entries as they stand: the shared program's threads log into it meanwhile.</summary>
		static ILogEntry[] Snapshot(MemoryLog log)
		{
			lock (log.LogItems)
				return log.LogItems.ToArray();
		}

		ILogEntry[] Entries()
		{
			return Snapshot(_listener).Where(e => s_ours.IsMatch(e.Message)).ToArray();
		}

		string[] Messages()
		{
			return Entries().Select(e => e.Message).ToArray();
		}

		[Fact]
		public void WriteReachesListenersUpToTheMostDetailedLevelAnyListenerWants()
		{
			Assert.True(Log.HasInfo);
			Assert.False(Log.HasTrace);

			Log.Error("falha {0}", 1);
			Log.Info("info");
			Log.Trace("trace");

			Assert.Equal(new[] { "falha 1", "info" }, Messages());
			Assert.Equal(Log.Level.Error, Entries().First().Level);

			// a more detailed listener raises the level for everyone; each listener still filters itself
			var detailed = new MemoryLog();
			Log.AddListener(detailed);
			detailed.LogLevel = Log.Level.Trace;
			try
			{
				Log.Trace("trace 2");
				Assert.True(Log.HasTrace);
				Assert.Equal(new[] { "trace 2" }, Snapshot(detailed).Select(e => e.Message).Where(m => s_ours.IsMatch(m)).ToArray());
				Assert.DoesNotContain("trace 2", Messages());
			}
			finally
			{
				Log.RemoveListener(detailed);
				Log.UpdateMaxLogLevel();
			}
			Assert.False(Log.HasTrace);
		}

		[Fact]
		public void QueuedEntriesArriveInOrderOnceTheQueueIsDrained()
		{
			Log.QueueBypass = false;
			for (int i = 0; i < 50; i++)
				Log.Info("n{0}", i);
			Log.Flush();

			Assert.Equal(Enumerable.Range(0, 50).Select(i => "n" + i), Messages());
		}

		[Fact]
		public void CategoryAndThreadNameAreAttachedToTheEntry()
		{
			LogCategory category = Log.CreateCategory("Ordens", true);
			var thread = new System.Threading.Thread(() => Log.Write(category, Log.Level.Warning, "com categoria"));
			thread.Name = "T1";
			thread.Start();
			thread.Join();

			ILogEntry entry = Entries().Single();
			Assert.Same(category, entry.LogCategory);
			Assert.Equal("T1", entry.MessagePrefix);
			Assert.True(category.Active);
		}

		[Fact]
		public void EmptyMessageIsReplacedByANoteWithTheCallersStack()
		{
			Log.Write(Log.Level.Error, "");

			string message = Messages().Single();
			Assert.StartsWith("Null or empty message passed to log engine", message);
		}

		[Fact]
		public void TokenLimitsHowOftenAnErrorIsPrinted()
		{
			IToken token = Log.CreateToken();
			for (int i = 0; i < 5; i++)
				Log.Error(token, 3, "repetido {0}", i);

			Assert.Equal(new[] { "repetido 0", "repetido 1", "repetido 2" }, Messages());
		}

		[Fact]
		public void FeedbackChannelWritesFeedbackEntriesWithTheirOptions()
		{
			Log.FeedbackChannel.ForceLogMessage(Log.Level.Warning, "confirme", LogOptions.RequestConfirmation);

			var entry = Assert.IsType<FeedbackLogEntry>(Entries().Single());
			Assert.Equal(LogOptions.RequestConfirmation, entry.Options);
			Assert.Equal("confirme", entry.Message);
		}

		[Fact]
		public void LogAdapterServesTheCommonLoggerThroughLog()
		{
			ILogger logger = new LogAdapter();
			ILogCategory category = logger.CreateCategory("Adaptador", true);

			logger.Log(LogLevel.Warning, "via {0}", "adaptador");
			logger.Debug("debug");
			Assert.False(logger.HasDebug);

			Assert.Equal(new[] { "via adaptador" }, Messages());
			Assert.IsType<LogCategory>(category);
		}
	}
}
