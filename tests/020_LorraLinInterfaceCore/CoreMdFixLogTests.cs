using System;
using System.IO;
using System.Text;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreMdFixLogTests
	{
		/// <summary>
		/// A market data FIX log with a line that is no FIX message between two messages, read by
		/// the loader as -loadmdfixlog sets it up (messages processed on their own thread): the
		/// message after that line is processed too, and the file's time reaches its sending time.
		/// </summary>
		[Fact]
		public void A_market_data_FIX_log_is_read_past_a_line_that_is_no_FIX_message()
		{
			var loader = new MdFixFileLoader(TheProgram.Main.UserContext, ClientManager.RobotClient.FixFactory);
			loader.UseDecodingAndProcessingThreads = true;
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "10:15:30.000 " + Heartbeat(2, new DateTime(2024, 5, 2, 10, 15, 30)) + "\nnot a FIX message\n"
					+ "10:15:31.000 " + Heartbeat(3, new DateTime(2024, 5, 2, 10, 15, 31)) + "\n", Encoding.ASCII);
				loader.Load(file);

				Assert.True(TheProgram.WaitFor(() => loader.TimeSource.GetCurrentDateTime() == new DateTime(2024, 5, 2, 10, 15, 31)),
					"last message processed: " + loader.LastData);
			}
			finally
			{
				File.Delete(file);
			}
		}

		static string Heartbeat(int seq, DateTime sendingTime)
		{
			IHeartbeat heartbeat = ClientManager.RobotClient.FixFactory.NewHeartbeat();
			heartbeat.SenderCompID = "MD";
			heartbeat.TargetCompID = "CLI";
			heartbeat.MsgSeqNum = seq;
			heartbeat.SendingTime = sendingTime;
			return Encoding.ASCII.GetString(new FixEncoder().ToBytes(heartbeat));
		}
	}
}
