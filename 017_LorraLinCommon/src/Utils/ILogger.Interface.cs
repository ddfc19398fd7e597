using System;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Severity of a log call. Values match LorraLin.Logging's Log.Level (lower is more urgent), so
    /// a level compares directly against a logger's maximum level; Verbose sits past Debug.
    /// </summary>
    public enum LogLevel
    {
        Error = 2,
        Warning = 3,
        Warn = Warning,
        Info = 4,
        Trace = 5,
        Debug = 6,
        Verbose = 7,
    }

    /// <summary>
    /// A named group of debug entries that can be switched on and off.
    /// </summary>
    public interface ILogCategory
    {
        bool Active { get; }
    }

    /// <summary>
    /// Logging front end the common parts write to (CommonLogger.Logger by default). Each Has*
    /// tells whether that level is written, so callers can skip building a message.
    /// </summary>
    public interface ILogger
    {
        bool HasLevel(LogLevel level);
        void Log(LogLevel level, string message);
        void Log(LogLevel level, string message, params object[] args);

        bool HasError { get; }
        void Error(string message);
        void Error(string message, params object[] args);

        bool HasWarning { get; }
        void Warning(string message);
        void Warning(string message, params object[] args);

        bool HasInfo { get; }
        void Info(string message);
        void Info(string message, params object[] args);

        bool HasTrace { get; }
        void Trace(string message);
        void Trace(string message, params object[] args);

        bool HasDebug { get; }
        void Debug(string message);
        void Debug(string message, params object[] args);
        void Debug(ILogCategory category, string message, params object[] args);

        void Exception(string message, Exception ex, params object[] args);

        ILogCategory CreateCategory(string name, bool enabled);
    }
}
