/*
 * Holds one process-wide Scheduler that ScheduledReconnect reads on each update; the setter
 * replaces it.
 */
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer.Utils
{
    public static class CommonScheduler
    {
        private static Scheduler _scheduler = new Scheduler();

        public static Scheduler Scheduler
        {
            get { return _scheduler; }
            set { _scheduler = value; }
        }
    }
}
