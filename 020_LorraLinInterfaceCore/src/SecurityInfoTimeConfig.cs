using System;
using IxnoZa.Structures;
using LorraLin.Common.Config;
using LorraLin.Interface.Core.Properties;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The user's start and end times for the securities of one commodity (a row of the ticket's
	/// times grid, a Ticket/Times/Time node of the user config). TimeSpan.MinValue means the
	/// time is not set here, so the lookups fall back on the other settings.
	/// </summary>
	public class SecurityInfoTimeConfig
	{
		public SecurityInfoTimeConfig()
		{
			SafeStartTime = TimeSpan.MinValue;
			SafeEndTime = TimeSpan.MinValue;
		}

		/// <summary>An end time only (the old per-commodity end time keys).</summary>
		public SecurityInfoTimeConfig(Commodity commodity, TimeSpan safeEndTime)
			: this()
		{
			Commodity = commodity;
			SafeEndTime = safeEndTime;
		}

		public Commodity Commodity { get; set; }
		public TimeSpan SafeStartTime { get; set; }
		public TimeSpan SafeEndTime { get; set; }

		/// <summary>Shown as the source of a time taken from this row.</summary>
		public string ShortDescription
		{
			get { return Resources.CustomConfigAbrev10 + " (" + Commodity + ")"; }
		}

		/// <summary>A row without a commodity matches nothing.</summary>
		public bool Match(StockInfo info)
		{
			return info != null && Commodity != Commodity.UNKNOWN && info.Commodity == Commodity;
		}

		/// <summary>A security's asset is the name of its commodity.</summary>
		public bool Match(ISecurity security)
		{
			return security != null && Commodity != Commodity.UNKNOWN && security.Asset == Commodity.ToString();
		}

		public void Load(IConfig config)
		{
			Commodity = config.GetEnum("Commodity", Commodity.UNKNOWN);
			SafeStartTime = config.GetTime("SafeStartTime", TimeSpan.MinValue);
			SafeEndTime = config.GetTime("SafeEndTime", TimeSpan.MinValue);
		}

		/// <summary>Times not set are not written.</summary>
		public void Save(IConfig config)
		{
			config.SetEnum("Commodity", Commodity);
			if (SafeStartTime != TimeSpan.MinValue)
				config.SetTime("SafeStartTime", SafeStartTime);
			if (SafeEndTime != TimeSpan.MinValue)
				config.SetTime("SafeEndTime", SafeEndTime);
		}
	}
}
