/*
 * Turns the ILogger calls (Error, Warning, Info, Trace, Debug, Exception and the level-based Log)
 * into LogEntry objects stamped with Log.Now. It hands each entry to the abstract Log(ILogEntry),
 * so subclasses supply only that method and LogLevel. HasLevel and the Has properties decide by
 * comparing against GetMaxLogLevel, which by default returns LogLevel.
 */
using LorraLin.Common;

namespace LorraLin.Logging
{
    using System;
    using global::LorraLin.Common;
    using global::LorraLin.Common.Utils;

    public abstract class DefaultListenerLogger : IListener, ILogger
    {
        public abstract void Log(ILogEntry logEntry);
        public abstract Log.Level LogLevel { get; set; }

        public bool HasLevel(LogLevel level)
        {
            // The Common.Utils level and Log.Level are different enums, so they are compared by
            // numeric value. The result is true when the listener's maximum is at or above the
            // number of the level asked for.
            return (byte) GetMaxLogLevel() >= (int) level;
        }

        public void Log(LogLevel level, string message)
        {
            // Only these two overloads take the Common.Utils level, so LogAdapter.Convert maps it
            // to Log.Level; the other methods use Log.Level directly.
            Log(new LogEntry(LogAdapter.Convert(level), LorraLin.Logging.Log.Now, message));
        }

        public void Log(LogLevel level, string message, params object[] args)
        {
            Log(new LogEntry(LogAdapter.Convert(level), LorraLin.Logging.Log.Now, message, args));
        }

        #region Errors
        public bool HasError => HasLevel(LorraLin.Common.Utils.LogLevel.Error);
        public void Error(string message)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Error, LorraLin.Logging.Log.Now, message));
        }
        public void Error(string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Error, LorraLin.Logging.Log.Now, message, args));
        }

        public void Exception(string message, Exception ex)
        {
             // The printed exception is appended after ': ' to the message as given, with no
             // formatting.
             Log(new LogEntry(LorraLin.Logging.Log.Level.Error, LorraLin.Logging.Log.Now,message+": "+Print.PrintException(ex)));
        }
        public void Exception(string message, Exception ex, params object[] args)
        {
             // Here message is run through string.Format with args before the exception is
             // appended, instead of passing args to LogEntry as the other params overloads do. The
             // braces in message must therefore match args.
             Log(new LogEntry(LorraLin.Logging.Log.Level.Error, LorraLin.Logging.Log.Now,string.Format(message,args)+": "+Print.PrintException(ex)));
        }

        
        #endregion


        #region Warnings
        public bool HasWarning => HasLevel(LorraLin.Common.Utils.LogLevel.Warning);

        public void Warning(string message)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Warning, LorraLin.Logging.Log.Now, message));
        }
        public void Warning(string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Warning, LorraLin.Logging.Log.Now, message, args));
        }
        #endregion
        
        #region Information
        public bool HasInfo => HasLevel(LorraLin.Common.Utils.LogLevel.Info);

        public void Info(string message)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Info, LorraLin.Logging.Log.Now, message));
        }
        public void Info(string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Info, LorraLin.Logging.Log.Now, message, args));
        }
        #endregion

        #region Trace
        public bool HasTrace => HasLevel(LorraLin.Common.Utils.LogLevel.Trace);

        public void Trace(string message)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Trace, LorraLin.Logging.Log.Now, message));
        }
        
        public void Trace(string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Trace, LorraLin.Logging.Log.Now, message, args));
        }
        #endregion

        public bool HasDebug => HasLevel(LorraLin.Common.Utils.LogLevel.Debug);

        public void Debug(string message)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Debug, LorraLin.Logging.Log.Now, message));
        }
        public void Debug(string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Debug, LorraLin.Logging.Log.Now, message, args));
        }

        public void Debug(ILogCategory category, string message, params object[] args)
        {
            Log(new LogEntry(LorraLin.Logging.Log.Level.Debug, LorraLin.Logging.Log.Now, message, args));
        }

        public ILogCategory CreateCategory(string name, bool enabled)
        {
            return null;
        }

        /// <summary>
        /// An override that also routes LogLevel back here, as CompositeListenerLogger does, must
        /// not call this base version. Otherwise LogLevel and GetMaxLogLevel would call each other
        /// without end.
        /// </summary>
        public virtual Log.Level GetMaxLogLevel()
        {
            return LogLevel;
        }
    }

}
