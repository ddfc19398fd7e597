using System.IO;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Collects one day's history as the server sends it: the newest version of each robot order
	/// and the last execution report of each of its legs. WriteAll writes the orders to Filename
	/// (replacing it), and Close adds the reports and the end marker.
	/// </summary>
	internal class HistorySaver : HistoryMapper
	{
		public string Filename
		{
			get { return _filename; }
			set { _filename = value; }
		}

		public override void OnVirtualOrder(object sender, EFVirtualOrderMsg msg)
		{
			VirtualOrder vo = msg.VirtualOrder;
			var key = tuple.Make(vo.VirtualOrderID, vo.RobotID ?? "");
			using (Safe.LockInternal(_lastSavedVos))
			{
				VirtualOrder prevVo;
				_lastSavedVos.TryGetValue(key, out prevVo);
				if (IsNewer(vo, prevVo))
					_lastSavedVos[key] = vo;
			}
		}

		public override void OnVirtualExecReport(object sender, EFVirtualExecReportMsg msg)
		{
			VirtualExecReport ve = msg.VirtualExecReport;
			var key = tuple.Make(ve.VirtualOrderID, ve.RobotID ?? "", ve.SymbolIndex);
			using (Safe.LockInternal(_lastVes))
			{
				_lastVes[key] = ve;
			}
		}

		/// <summary>
		/// Creates the file and writes the orders collected; the reports are written by Close.
		/// </summary>
		public void WriteAll()
		{
			OpenToWrite(Filename, Day, FileMode.Create);
			using (Safe.LockInternal(_lastSavedVos))
			{
				foreach (VirtualOrder vo in _lastSavedVos.Values)
					Write(vo);
			}
		}
	}
}
