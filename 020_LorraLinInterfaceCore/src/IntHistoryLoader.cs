using System;
using EFMsgs;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Reads a local history file (written by HistorySaver) into the interface's robot orders:
	/// each order and execution report read goes to the robot order mapper as if received from
	/// the server, its rows dated by the file's day.
	/// </summary>
	internal class IntHistoryLoader : HistoryLoader
	{
		private DateTime _day;

		public override bool Load(string filename, DateTime day)
		{
			_day = day;
			return base.Load(filename, day);
		}

		public override void OnVirtualOrderRead(EFVirtualOrderMsg msg)
		{
			// The mapper dates the rows it makes by its Date (the session's day): for the file's
			// orders it is the file's day, so the robot order history tab of that day lists them.
			VirtualOrderMapper mapper = DataManager.VirtualOrderMapper;
			using (Safe.Lock(mapper.Data.SyncRoot))
			{
				DateTime sessionDate = mapper.Date;
				mapper.Date = _day;
				try
				{
					mapper.OnVirtualOrder(msg.VirtualOrder, true);
				}
				finally
				{
					mapper.Date = sessionDate;
				}
			}
			DataManager.OnVo(null, msg);
		}

		public override void OnVirtualExecReportRead(EFVirtualExecReportMsg msg)
		{
			DataManager.VirtualOrderMapper.OnVirtualExecReport(null, msg);
		}
	}
}
