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
		readonly MemoryLog _listener = new MemoryLog();

		public LogTests()
		{
			Log.QueueBypass = true;
			Log.AddListener(_listener);
			_listener.LogLevel = Log.Level.Info;
		}

		public void Dispose()
		{
			Log.RemoveListener(_listener);
			Log.UpdateMaxLogLevel();
			Log.QueueBypass = true;
		}

		string[] Messages()
		{
			// Sessions that other test classes opened may still log from their threads: leave their lines out.
			return _listener.LogItems.Select(e => e.Message).Where(m => !m.StartsWith("Received ") && !m.StartsWith("Sent ")).ToArray();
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
			Assert.Equal(Log.Level.Error, _listener.LogItems.First().Level);

			// a more detailed listener raises the level for everyone; each listener still filters itself
			var detailed = new MemoryLog();
			Log.AddListener(detailed);
			detailed.LogLevel = Log.Level.Trace;
			try
			{
				Log.Trace("trace 2");
				Assert.True(Log.HasTrace);
				Assert.Equal(new[] { "trace 2" }, detailed.LogItems.Select(e => e.Message).ToArray());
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

			ILogEntry entry = _listener.LogItems.Single();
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

			var entry = Assert.IsType<FeedbackLogEntry>(_listener.LogItems.Single());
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
