/*
 * Contract for a sink that receives log entries and reports its maximum level.
 */
namespace LorraLin.Logging
{
    public interface IListener
    {
        void Log(ILogEntry logEntry);

        Log.Level GetMaxLogLevel();
    }
}
