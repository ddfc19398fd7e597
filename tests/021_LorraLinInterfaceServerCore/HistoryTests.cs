/*
 * Writes virtual orders and execution reports to a temporary history file through a HistoryMapper
 * subclass and reads them back. The test Mapper exposes the protected writer and the saved-order
 * dictionary. It also records which execution reports Load hands to OnVirtualExecReportRead. The
 * live-message handlers are left empty, so only reading is observed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceServerCore
{
	public class HistoryTests
	{
		class Mapper : HistoryMapper
		{
			public readonly List<long> ExecReportsRead = new List<long>();

			/// <summary>
			/// The flag decides whether Load fails on a file that has no end.
			/// </summary>
			public Mapper(bool requireFileEnd)
			{
				_requireFileEnd = requireFileEnd;
			}

			/// <summary>
			/// Saved orders are keyed by virtual order id and robot id.
			/// </summary>
			public Dictionary<tuple<long, string>, VirtualOrder> SavedVos => _lastSavedVos;

			public void Save(VirtualOrder vo) => Write(vo);

			public void Save(VirtualExecReport ve) => Write(ve);

			public override void OnVirtualOrder(object sender, EFVirtualOrderMsg msg)
			{
			}

			public override void OnVirtualExecReport(object sender, EFVirtualExecReportMsg msg)
			{
			}

			public override void OnVirtualExecReportRead(EFVirtualExecReportMsg msg)
			{
				ExecReportsRead.Add(msg.VirtualExecReport.VirtualOrderID);
			}
		}

		static string TempFile()
		{
			return Path.Combine(Path.GetTempPath(), "hist_" + Guid.NewGuid().ToString("N") + ".txt");
		}

		[Fact]
		public void SavedOrdersAndReportsAreReadBackKeyedByIdAndRobot()
		{
			string file = TempFile();
			try
			{
				var writer = new Mapper(false);
				writer.OpenToWrite(file, DateTime.Today, FileMode.Create);
				writer.Save(new VirtualOrder { VirtualOrderID = 41, RobotID = "R1" });
				writer.Save(new VirtualOrder { VirtualOrderID = 42 });
				writer.Save(new VirtualExecReport { VirtualOrderID = 42 });
				writer.Close();

				var reader = new Mapper(true);
				// The reader requires the file end, so this also shows that Close leaves the file
				// ended.
				Assert.True(reader.Load(file, DateTime.Today));
				Assert.Equal(41, reader.SavedVos[tuple.Make(41L, "R1")].VirtualOrderID);
				// An order without robot is kept under the empty robot id.
				Assert.Equal(42, reader.SavedVos[tuple.Make(42L, "")].VirtualOrderID);
				Assert.Equal(new List<long> { 42 }, reader.ExecReportsRead);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void FileWithoutEndFailsWhenEndIsRequiredButBadLinesAreSkipped()
		{
			string file = TempFile();
			try
			{
				var vo = new EFVirtualOrderMsg(new VirtualOrder { VirtualOrderID = 7, RobotID = "R2" });
				// The file holds a text line, a blank line and one serialized order, with nothing
				// that ends it.
				File.WriteAllLines(file, new[] { "not a message", "", vo.ToString() });

				var reader = new Mapper(true);
				Assert.False(reader.Load(file, DateTime.Today));
				// Load returns false yet still keeps the readable order after skipping the bad
				// lines.
				Assert.True(reader.SavedVos.ContainsKey(tuple.Make(7L, "R2")));
				Assert.True(new Mapper(false).Load(file, DateTime.Today));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
