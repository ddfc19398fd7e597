using System;
using System.Collections.Generic;
using System.Data;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Latency of the robot's messages on their way to the interface: each hop (FIX 628/629) of a
	/// message, with the time from that hop to the next one, or to the message's arrival for the
	/// last hop (network plus processing after that sender). The last MAX_ENTRIES times of each
	/// sender are kept for the diagnostics menu.
	/// </summary>
	internal static class SendingTimeManager
	{
		private const int MAX_ENTRIES = 1000;

		/// <summary>A hop of a message and the seconds from it to the next step.</summary>
		public class HopData
		{
			public Hop Hop;
			public double RelativeDrift;
		}

		private static readonly Dictionary<string, List<HopData>> s_bySender = new Dictionary<string, List<HopData>>();

		internal static Dictionary<string, List<HopData>> BySender { get { return s_bySender; } }

		/// <summary>
		/// Records the hops of a message that arrived at receiveTime (local time); returns them
		/// with their times. Hop times carry the time of day only.
		/// </summary>
		public static List<HopData> AddHops(IList<Hop> hops, DateTime receiveTime)
		{
			var result = new List<HopData>(hops.Count);
			for (int i = 0; i < hops.Count; i++)
			{
				TimeSpan next = i + 1 < hops.Count ? hops[i + 1].HopSendingTime.TimeOfDay : receiveTime.TimeOfDay;
				TimeSpan drift = next - hops[i].HopSendingTime.TimeOfDay;
				// Past midnight between the two steps.
				if (drift < TimeSpan.FromHours(-12))
					drift += TimeSpan.FromDays(1);
				result.Add(new HopData { Hop = hops[i], RelativeDrift = drift.TotalSeconds });
			}
			lock (s_bySender)
			{
				foreach (var data in result)
				{
					string sender = data.Hop.HopCompID ?? "";
					List<HopData> list;
					if (!s_bySender.TryGetValue(sender, out list))
						s_bySender[sender] = list = new List<HopData>();
					if (list.Count >= MAX_ENTRIES)
						list.RemoveAt(0);
					list.Add(data);
				}
			}
			return result;
		}

		/// <summary>The senders seen in hops, sorted.</summary>
		public static string[] GetSenders()
		{
			lock (s_bySender)
			{
				var senders = new List<string>(s_bySender.Keys);
				senders.Sort(StringComparer.Ordinal);
				return senders.ToArray();
			}
		}

		/// <summary>One row per message: the hop's time and the seconds until the next step.</summary>
		public static DataTable GenerateLatencyInfo(string sender)
		{
			var table = new DataTable(sender);
			table.Columns.Add("Horário", typeof(TimeSpan));
			table.Columns.Add("Segundos", typeof(double));
			lock (s_bySender)
			{
				List<HopData> list;
				if (s_bySender.TryGetValue(sender, out list))
				{
					foreach (var data in list)
						table.Rows.Add(data.Hop.HopSendingTime.TimeOfDay, data.RelativeDrift);
				}
			}
			return table;
		}
	}

	/// <summary>The latency kept for the diagnostics menu; closed when the program ends, it drops what was kept.</summary>
	internal static class LatencyStatistics
	{
		public static void Close()
		{
			lock (SendingTimeManager.BySender)
				SendingTimeManager.BySender.Clear();
		}
	}
}
