/*
 * Base listener that keeps its own level, so subclasses only need to write Log.
 */
using System.Windows.Forms;

namespace LorraLin.Logging
{
    public abstract class DefaultListener : IListener
    {
        private Log.Level _logLevel = LorraLin.Logging.Log.Level.HighestPriority;
        
        public abstract void Log(ILogEntry logEntry);

        public Log.Level GetMaxLogLevel()
        {
            return _logLevel;
        }

        public Log.Level LogLevel
        {
            get => _logLevel; 
            set
            {
                // The value is stored first so the static UpdateMaxLogLevel call runs with the new
                // level already in place.
                _logLevel = value;
                LorraLin.Logging.Log.UpdateMaxLogLevel();
            }
        }
    }
}
