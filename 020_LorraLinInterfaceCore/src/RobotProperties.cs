using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A robot the user's orders may go to, as the server announced it (RobotIdAvailable notice),
	/// with the trading hours it keeps when it overrides the day's.
	/// </summary>
	public class RobotProperties
	{
		public string RobotId;
		public string FullName;
		public string CustomName;
		public string EnteringFirmName;
		public bool OverrideRobotStartAndEndOfTradingDay;
		public TimeSpan StartOfTradingDayBvsp;
		public TimeSpan StartOfTradingDayBmf;
		public TimeSpan EffectiveEndOfTradingDayBvsp;
		public TimeSpan EffectiveEndOfTradingDayBmf;
	}
}
