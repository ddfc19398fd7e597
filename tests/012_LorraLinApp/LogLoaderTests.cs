using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LorraLin.App;
using Xunit;

namespace LorraLin.Tests.LorraLinApp
{
	public class LogLoaderTests
	{
		/// <summary>Loads the text as a log file with one processor a title, each message read as "title|message".</summary>
		static List<string> LoadedMessages(string text, params string[] titles)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text);
			try
			{
				List<string> messages = new List<string>();
				LorraLinLogLoader loader = new LorraLinLogLoader();
				foreach (string title in titles)
					loader.AddMessageProcessor(title, a => messages.Add(title + "|" + a.InMsg));
				ManualResetEvent finished = new ManualResetEvent(false);
				loader.Finished += sender => finished.Set();

				loader.Load(file);

				Assert.True(finished.WaitOne(10000));
				return messages;
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void InterfaceLogLinesGoToTheProcessorOfTheirTitle()
		{
			List<string> messages = LoadedMessages(
				"  10:00:01.000 INFO Recv: EF01 login=ana\r\n" +
				"\n" +
				"  short line\n" +
				"  10:00:02.000 INFO Recv: HB\n" +
				"  10:00:03.000 INFO Sent: EF02 ok=Y\n" +
				"  10:00:04.000 no separator in this line\n", "EF01", "EF02");
			Assert.Equal(new[] { "EF01|login=ana", "EF02|ok=Y" }, messages);
		}

		[Fact]
		public void ALastLineWithoutNewlineStillReachesItsProcessor()
		{
			List<string> messages = LoadedMessages("  10:00:01.000 INFO Recv: EF01 a=1\n  10:00:02.000 INFO Recv: EF01 a=2", "EF01");
			Assert.Equal(new[] { "EF01|a=1", "EF01|a=2" }, messages);
		}

		/// <summary>
		/// Records a second apart replayed ten times faster: after the first, each waits its own 100 ms, the third too
		/// (the wait before the second is no time spent on the third).
		/// </summary>
		[Fact]
		public void EachReplayedRecordWaitsItsGapAfterTheWaitBeforeIt()
		{
			LogDelay delay = new LogDelay { TimeAcceleration = 10, SpeedLoadUntil = TimeSpan.Zero };
			DateTime start = new DateTime(2024, 3, 4, 10, 0, 0);
			Assert.False(delay.CheckDelay(start));
			Assert.True(delay.CheckDelay(start.AddSeconds(1)));
			Stopwatch third = Stopwatch.StartNew();
			delay.CheckDelay(start.AddSeconds(2));
			Assert.True(third.ElapsedMilliseconds >= 80, third.ElapsedMilliseconds + " ms");
		}
	}
}
