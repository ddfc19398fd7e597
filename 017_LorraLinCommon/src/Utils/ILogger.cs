/*
 * Supplies a do-nothing ILogger and a shared static logger slot that starts out holding it.
 * NullLogger reports every level as disabled and discards every message. The categories it creates
 * are never active.
 */
using System;

namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Every member is implemented explicitly, so none is callable through a NullLogger variable,
    /// only through an ILogger reference.
    /// </summary>
    public class NullLogger : ILogger
    {
        bool ILogger.HasLevel(LogLevel level)
        {
            return false;
        }

        void ILogger.Log(LogLevel level, string message)
        {
        }

        void ILogger.Log(LogLevel level, string message, params object[] args)
        {
        }

        bool ILogger.HasError { get { return false; } }

        void ILogger.Error(string message)
        {
        }

        void ILogger.Error(string message, params object[] args)
        {
        }

        bool ILogger.HasWarning { get { return false; } }

        void ILogger.Warning(string message)
        {
        }

        void ILogger.Warning(string message, params object[] args)
        {
        }

        bool ILogger.HasInfo { get { return false; } }

        void ILogger.Info(string message)
        {
        }

        void ILogger.Info(string message, params object[] args)
        {
        }

        bool ILogger.HasTrace { get { return false; } }

        void ILogger.Trace(string message)
        {
        }

        void ILogger.Trace(string message, params object[] args)
        {
        }

        bool ILogger.HasDebug { get { return false; } }

        void ILogger.Debug(string message)
        {
        }

        void ILogger.Debug(string message, params object[] args)
        {
        }

        void ILogger.Debug(ILogCategory category, string message, params object[] args)
        {
        }

        void ILogger.Exception(string message, Exception ex, params object[] args)
        {
        }

        /// <summary>
        /// Name and enabled are ignored; each call returns a new NullLogCategory.
        /// </summary>
        ILogCategory ILogger.CreateCategory(string name, bool enabled)
        {
            return new NullLogCategory();
        }
    }

    class NullLogCategory : ILogCategory
    {
        bool ILogCategory.Active
        {
            get { return false; }
        }
    }

    public static class CommonLogger
    {
        /// <summary>
        /// Public mutable field: assigning another ILogger here redirects everything that logs
        /// through CommonLogger.Logger, and until then messages are dropped.
        /// </summary>
        public static ILogger Logger = new NullLogger();
    }
}
