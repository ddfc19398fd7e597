using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LorraLin.App;
using Xunit;

namespace LorraLin.Tests.LorraLinApp
{
	public class LogLoaderTests
	{
		[Fact]
		public void InterfaceLogLinesGoToTheProcessorOfTheirTitle()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file,
				"  10:00:01.000 INFO Recv: EF01 login=ana\r\n" +
				"\n" +
				"  short line\n" +
				"  10:00:02.000 INFO Recv: HB\n" +
				"  10:00:03.000 INFO Sent: EF02 ok=Y\n" +
				"  10:00:04.000 no separator in this line\n");
			try
			{
				List<string> messages = new List<string>();
				LorraLinLogLoader loader = new LorraLinLogLoader();
				loader.AddMessageProcessor("EF01", a => { messages.Add("EF01|" + a.InMsg); });
				loader.AddMessageProcessor("EF02", a => messages.Add("EF02|" + a.InMsg));
				ManualResetEvent finished = new ManualResetEvent(false);
				loader.Finished += sender => finished.Set();

				loader.Load(file);

				Assert.True(finished.WaitOne(10000));
				Assert.Equal(new[] { "EF01|login=ana", "EF02|ok=Y" }, messages);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ALastLineWithoutNewlineStillReachesItsProcessor()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "  10:00:01.000 INFO Recv: EF01 a=1\n  10:00:02.000 INFO Recv: EF01 a=2");
			try
			{
				List<string> messages = new List<string>();
				LorraLinLogLoader loader = new LorraLinLogLoader();
				loader.AddMessageProcessor("EF01", a => messages.Add(a.InMsg));
				ManualResetEvent finished = new ManualResetEvent(false);
				loader.Finished += sender => finished.Set();

				loader.Load(file);

				Assert.True(finished.WaitOne(10000));
				Assert.Equal(new[] { "a=1", "a=2" }, messages);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
