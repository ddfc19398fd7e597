using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Logging
{
    /// <summary>
    /// This class is used for all the loggging, it should be a singleton and is instantiated by the main program.
    /// It delegates the logging to the appropriate listeners which are configurable.
    /// It depends on a LogCategory which tells what the context of the log is.
    /// Below is an example of how a LogCategory should be created:
    /// const LogCategory logCategory = new LogCategory("ClassName", 0);
    /// logCategory.LevelToExclude = Log.Level.VERBOSE;
    /// 
    /// "ClassName" describes what context the log is written in and the 0 is a number that is increments for each log written. 
    /// This is to place the log entries after each other in case they would have the same timestamp.
    /// 
    /// Finally the line below should be around the log writing lines to stop writing unneccesary messages for log levels below VERBOSE in the example.
    /// if (Log.MayLog(logCategory))
    /// 
    /// So now the Log class can be used in the context of ClassName to write different kind of log messages on the following format:
    /// Log.Write(logCategory, Log.Level.VERBOSE, "some message");
    /// Log.Write(logCategory, Log.Level.ERROR, ex);
    /// 
    /// By call Log.RemoveMessageFilter(IMessageFilter messageFilter) or Log.AddMessageFilter(IMessageFilter messageFilter), the application can insert own filters to remove messages
    /// </summary>
    public partial class Log
    {
    }
}
