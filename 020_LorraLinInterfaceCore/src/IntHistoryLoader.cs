using EFMsgs;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Reads a local history file (written by HistorySaver) into the interface's robot orders:
	/// each order and execution report read goes to the robot order mapper as if received from
	/// the server.
	/// </summary>
	internal class IntHistoryLoader : HistoryLoader
	{
		public override void OnVirtualOrderRead(EFVirtualOrderMsg msg)
		{
			DataManager.VirtualOrderMapper.OnVirtualOrder(null, msg);
		}

		public override void OnVirtualExecReportRead(EFVirtualExecReportMsg msg)
		{
			DataManager.VirtualOrderMapper.OnVirtualExecReport(null, msg);
		}
	}
}
