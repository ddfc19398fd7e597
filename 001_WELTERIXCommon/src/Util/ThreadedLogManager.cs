using System;
using System.Collections.Concurrent;
using System.Threading;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Hands each entry to one background thread that writes it through a LogManager, in the order
    /// given, so the calling thread never waits for the file or the log box.
    /// </summary>
    public class ThreadedLogManager
    {
        private LogManager logManager;
        private BlockingCollection<Action<LogManager>> entries = new BlockingCollection<Action<LogManager>>();

        public ThreadedLogManager(LogManager logManager)
        {
            this.logManager = logManager;

            Thread thread = new Thread(this.WriteEntries);
            thread.IsBackground = true;
            thread.Name = "ThreadedLogManager";
            thread.Start();
        }

        public void WriteError(string message)
        {
            entries.Add(log => log.WriteError(message));
        }

        public void WriteInfo(string message)
        {
            entries.Add(log => log.WriteInfo(message));
        }

        public void WriteVerbose(string message)
        {
            entries.Add(log => log.WriteVerbose(message));
        }

        public void WriteWarning(string message)
        {
            entries.Add(log => log.WriteWarning(message));
        }

        public void WriteException(string message, Exception ex)
        {
            entries.Add(log => log.WriteException(message, ex));
        }

        private void WriteEntries()
        {
            foreach (Action<LogManager> entry in entries.GetConsumingEnumerable())
            {
                entry(logManager);
            }
        }
    }
}
