/*
 * Listener that stores each entry passing its own LogLevel in a list, then raises LogReceivedEvent
 * with that entry; Log.MemoryLog creates one and registers it. The ForceLogMessage overloads build
 * a plain entry from level and message and hand it to Log here. That skips Log's global level
 * check and its queue, though this listener's own level check still applies.
 */
namespace LorraLin.Logging
{
    public class MemoryLog : DefaultListener, IFeedbackChannel
    {
        System.Collections.Generic.List<ILogEntry> _logItems = new System.Collections.Generic.List<ILogEntry>();

        public MemoryLog()
        {
        }

        public event LorraLin.Common.Utils.Deleg<ILogEntry> LogReceivedEvent;

        public override void Log(ILogEntry logEntry)
        {
            if (logEntry.Level > LogLevel)
                return;

            // The lock covers only the add. The event is then raised from a local copy, so a
            // handler removed in the meantime cannot make the call fail on null.
            lock (_logItems)
            {
                _logItems.Add(logEntry);
            }

            LorraLin.Common.Utils.Deleg<ILogEntry> evt = LogReceivedEvent;
            if (evt != null)
                evt(logEntry);
        }

        public Log.Level LevelToDisplay
        {
            get
            {
                // Reports Log's shared maximum, not this listener's LogLevel.
                return LorraLin.Logging.Log.MaxLogLevel;
            }

            set
            {
            }
        }

        public void ForceLogMessage(Log.Level logLevel, string message)
        {
            Log(new LogEntry(logLevel, System.DateTime.Now, message));
        }

        public void ForceLogMessage(Log.Level logLevel, string message, LogOptions options)
        {
            Log(new LogEntry(logLevel, System.DateTime.Now, message));
        }

        public void ForceLogMessage(Log.Level logLevel, string message, LorraLin.Common.Utils.Deleg<object> detailsCallback, object userData)
        {
            Log(new LogEntry(logLevel, System.DateTime.Now, message));
        }

        public void ForceLogMessage(Log.Level logLevel, string message, LorraLin.Common.Utils.Deleg<object> detailsCallback, object userData, LogOptions options)
        {
            Log(new LogEntry(logLevel, System.DateTime.Now, message));
        }

        public System.Collections.Generic.ICollection<ILogEntry> LogItems
        {
            get
            {
                // Returns the internal list itself, which is the same object Log locks while
                // adding entries.
                return _logItems;
            }
        }

        public int MsgCount
        {
            get { return _logItems.Count; }
        }

        public void RemoveByUserData(object userData)
        {
        }

        public void HideFeedback()
        {
        }
    }
}
