/*
 * Holds what every log entry carries: level, time stamp, an optional message prefix (Log.Write
 * puts the thread name there) and an optional category. All of these can be set after
 * construction, and the prefix starts as null.
 */
namespace LorraLin.Logging
{
    public class BaseLogEntry
    {
        private Log.Level _level;
        private System.DateTime _time;
        private string _messagePrefix;
        private LogCategory _logCategory = null;

        public BaseLogEntry(Log.Level level, System.DateTime time)
        {
            _level = level;
            _time = time;
        }

        public Log.Level Level { get { return _level; } set { _level = value; } }
        public System.DateTime Time { get { return _time; } set { _time = value; } }
        public string MessagePrefix { get { return _messagePrefix; } set { _messagePrefix = value; } }
        public LogCategory LogCategory { get { return _logCategory; } set { _logCategory = value; } }
    }
}
