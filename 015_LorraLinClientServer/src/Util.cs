/*
 * Combines two connection statuses into one, and the worse state wins.
 */
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
    public static class Util
    {
        /// <summary>
        /// Precedence is Error, then Stopped, Stopping and Starting; any other pair, such as
        /// Started with Undefined or Waiting, yields Started. Example: Starting and Stopped gives
        /// Stopped.
        /// </summary>
        public static ConnectionStatus Intersection(ConnectionStatus a, ConnectionStatus b)
        {
            // Stopped = 0,
            // Stopping = 1,
            // Starting = 2,
            // Started = 3,
            // Error = 4,
            // Undefined = 5,
            // WaitingFor2FA = 6,
            // Error2FA = 7,
            // Waiting = 8,

            if (a == ConnectionStatus.Error || b == ConnectionStatus.Error)
                return ConnectionStatus.Error;

            if (a == ConnectionStatus.Stopped || b == ConnectionStatus.Stopped)
                return ConnectionStatus.Stopped;

            if (a == ConnectionStatus.Stopping || b == ConnectionStatus.Stopping)
                return ConnectionStatus.Stopping;

            if (a == ConnectionStatus.Starting || b == ConnectionStatus.Starting)
                return ConnectionStatus.Starting;

            return ConnectionStatus.Started;
        }

    }
}
