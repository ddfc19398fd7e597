/*
 * Contract for a filter that receives a log entry and returns nothing.
 */
namespace LorraLin.Logging
{
    public interface IMessageFilter
    {
        void Filter(ILogEntry logEntry);
    }
}
