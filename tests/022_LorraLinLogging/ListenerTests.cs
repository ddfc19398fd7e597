/*
 * Checks the in-memory log and the composite listeners: level filtering, the received event,
 * forwarding to several children, and mapping the common ILogger levels onto Log levels.
 */
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Xunit;

namespace LorraLin.Tests.LorraLinLogging
{
	public class ListenerTests
	{
		[Fact]
		public void MemoryLogKeepsOnlyItsLevelAndRaisesItsEvent()
		{
			var memory = new MemoryLog();
			memory.LogLevel = Log.Level.Warning;
			ILogEntry received = null;
			memory.LogReceivedEvent += e => received = e;

			memory.Log(new LogEntry(Log.Level.Info, System.DateTime.Now, "info"));
			// Info is more detailed than the Warning level, so it is neither stored nor raised.
			Assert.Null(received);
			memory.Log(new LogEntry(Log.Level.Error, System.DateTime.Now, "erro"));

			Assert.Equal("erro", received.Message);
			Assert.Equal(1, memory.MsgCount);
		}

		[Fact]
		public void CompositeForwardsToEveryChildAndReportsTheMostDetailedLevel()
		{
			var warnings = new MemoryLog { LogLevel = Log.Level.Warning };
			var traces = new MemoryLog { LogLevel = Log.Level.Trace };
			var composite = new CompositeListener();
			// With no children, the composite reports the HighestPriority level.
			Assert.Equal(Log.Level.HighestPriority, composite.GetMaxLogLevel());
			composite.Add(warnings);
			composite.Add(traces);

			composite.Log(new LogEntry(Log.Level.Info, System.DateTime.Now, "info"));

			// The composite's level is the most detailed of its children's, and each child still
			// filters the forwarded Info entry by its own level.
			Assert.Equal(Log.Level.Trace, composite.GetMaxLogLevel());
			Assert.Equal(0, warnings.MsgCount);
			Assert.Equal(1, traces.MsgCount);
		}

		[Fact]
		public void ListenerLoggerMapsCommonLevelsOntoLogLevels()
		{
			var child = new MemoryLog { LogLevel = Log.Level.Info };
			var logger = new CompositeListenerLogger();
			logger.Add(child);
			ILogger front = logger;

			front.Log(LogLevel.Warning, "alerta {0}", 1);
			front.Error("erro");
			front.Trace("trace");

			// Only the Warning and Error calls reach the Info-level child, and HasInfo and
			// HasTrace follow that child's level.
			Assert.True(front.HasInfo);
			Assert.False(front.HasTrace);
			Assert.Equal(new[] { Log.Level.Warning, Log.Level.Error }, child.LogItems.Select(e => e.Level).ToArray());
			Assert.Equal("alerta 1", child.LogItems.First().Message);
		}
	}
}
