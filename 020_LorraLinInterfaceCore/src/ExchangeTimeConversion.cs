/*
 * Converts times of day between GMT and the user's display time by adding or subtracting a
 * per-exchange increment read from the user config. Only Bmf and Bvsp have their own increment.
 * Any other exchange, or a null security, or one whose exchange is None, is logged and uses the
 * Bvsp increment. RobotTimeToGmt shifts by an hour offset from the config.
 */
using System;
using LorraLin.Fix;
using LorraLin.Logging;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core
{
	class ExchangeTimeConversion : UExchangeTimeConversion
    {
        public TimeSpan DisplayTimeFromGmt(Exchange exchange, TimeSpan time)
        {
			switch (exchange)
            {
				case Exchange.Bmf:
					return time.Add(Config.User.DisplayTimeIncrementBmf);

				case Exchange.Bvsp:
					return time.Add(Config.User.DisplayTimeIncrementBvsp);

			}
			
			Log.Error("Unknown exchange on GetDisplayTime( {0}, {1} )", exchange, time);
            return time.Add(Config.User.DisplayTimeIncrementBvsp);
        }
		
		public TimeSpan DisplayTimeFromGmt(ISecurity security, TimeSpan time)
		{
			if (security != null && security.Exchange != Exchange.None)
				return DisplayTimeFromGmt(security.Exchange, time);

			if (security == null)
				Log.Error("Null security on GetDisplayTime( null, {0} )", time);
			else
				Log.Error("Unknown exchange on GetDisplayTime( {0}, {1} )", security.Exchange, time);

			return DisplayTimeFromGmt(Exchange.Bvsp, time);
		}

        /// <summary>
        /// Inverse of DisplayTimeFromGmt: it subtracts the same increment, so with a Bvsp increment
        /// of 3h a display time of 13:00 maps back to 10:00.
        /// </summary>
        public TimeSpan DisplayTimeToGmt(Exchange exchange, TimeSpan time)
        {
            switch (exchange)
            {
				case Exchange.Bmf:
					return time.Subtract(Config.User.DisplayTimeIncrementBmf);

				case Exchange.Bvsp:
					return time.Subtract(Config.User.DisplayTimeIncrementBvsp);
			}

            Log.Error("Unknown exchange on GetDisplayTime( {0}, {1} )", exchange, time);
            return time.Subtract(Config.User.DisplayTimeIncrementBvsp);
        }

        public TimeSpan RobotTimeToGmt(TimeSpan time)
        {
            // Adds the negated offset; with RobotTimeDif 2, 14:00 becomes 12:00.
            return time.Add(TimeSpan.FromHours(-Config.User.RobotTimeDif));
        }
    }
}	
