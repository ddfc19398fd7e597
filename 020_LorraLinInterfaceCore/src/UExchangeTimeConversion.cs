using System;
using LorraLin.Fix;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Converts times of day between GMT, the exchange's display time and the robot server's time.
	/// </summary>
	interface UExchangeTimeConversion
	{
		TimeSpan DisplayTimeFromGmt(Exchange exchange, TimeSpan time);
		TimeSpan DisplayTimeFromGmt(Feeding.ISecurity security, TimeSpan time);
		TimeSpan DisplayTimeToGmt(Exchange exchange, TimeSpan time);
		TimeSpan RobotTimeToGmt(TimeSpan time);
	}
}
