/*
 * Static logging front end: most writes drop an entry unless its level is at or below a shared
 * maximum, tag it with the calling thread's name when that thread has one, and put it on a queue
 * created for a single consumer. The queue's callback then hands each entry to every registered
 * listener. Turning QueueBypass on skips the queue, so the listeners run on the writing thread
 * instead. Listeners sit in a copy-on-write list, and UpdateMaxLogLevel recomputes the shared
 * maximum from them, so it has to be called again after listeners change. LogAdapter offers the
 * same calls through Common.Utils.ILogger and converts its levels.
 */
namespace LorraLin.Logging
{
    public static partial class Log
    {
        /// <summary>
        /// Smaller values mean more important entries, and an entry passes when its value is at
        /// most the current maximum. With a maximum of Info (4), levels 0 to 4 pass while Trace and
        /// Debug are dropped. Several names share one value (LowestPriority, Verbose and Debug are
        /// all 6), so they compare equal, and ToString on such a value may return any of those
        /// names.
        /// </summary>
        public enum Level : byte { HighestPriority = 0, CriticalError = 1, Error = 2, Warning = 3, Info = 4, Trace = 5, Debug = 6, LowestPriority = 6, DisableEntry = 11, Unknown = byte.MaxValue,
            // Names 020 (LorraLin.Interface.Core) uses.
            Warn = Warning, Important = HighestPriority, LOG = Info, Verbose = Debug, OFF = HighestPriority };

        /// <summary>
        /// Created on the first read of the MemoryLog or FileLog property, which also registers the
        /// instance as a listener.
        /// </summary>
        private static MemoryLog s_memoryLog = null;
        private static FileLog s_fileLog = null;

        /// <summary>
        /// AddListener and RemoveListener replace this list as a whole instead of changing it in
        /// place, so an enumeration in OnQueueConsume or UpdateMaxLogLevel keeps working on the
        /// list it started with.
        /// </summary>
        private static System.Collections.Generic.List<IListener> _listeners = new System.Collections.Generic.List<IListener>();
        /// <summary>
        /// Entries whose level is above this value are dropped. It starts at Debug, so everything
        /// up to Debug passes until UpdateMaxLogLevel sets it from the listeners.
        /// </summary>
        private static Level _maxLogLevel = Level.Debug;
        private static LorraLin.Common.Containers.ProducerConsumerQueue<ILogEntry> _queue;
        private static System.Collections.Generic.List<LogCategory> _logCategories = new System.Collections.Generic.List<LogCategory>();

        private static bool _usePerfCounter = false;

        /// <summary>
        /// When true, entries go straight to the listeners on the writing thread instead of passing
        /// through _queue.
        /// </summary>
        private static bool _queueByPass = false;

        /// <summary>
        /// Set once in the static constructor from the local zone at that moment; Now adds it to
        /// UtcNow, so a later change in the zone's offset is not followed.
        /// </summary>
        private static System.TimeSpan _utcOffSet = System.TimeSpan.Zero;

        /// <summary>
        /// Per-call-site counter behind the Error overloads that take a token; CheckToken raises
        /// Count atomically and nothing here ever lowers it.
        /// </summary>
        private class Token : IToken
        {
            public int Count = 0;
            public System.DateTime LastPrint = System.DateTime.MinValue;
        }

        /// <summary>
        /// Wires the queue's dequeue callback to OnQueueConsume, so every entry the queue consumes
        /// later is delivered to the listeners.
        /// </summary>
        static Log()
        {
            _queue = new LorraLin.Common.Containers.ProducerConsumerQueue<ILogEntry>(Common.Containers.ProducerConsumerQueue.ConsumeMethod.SingleConsumer, "Log");
            _queue.DequeCallback = OnQueueConsume;
            _utcOffSet = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
        }

        /// <summary>
        /// Each flag is true when that level would pass the current maximum; with a maximum of
        /// Info, HasWarning is true and HasTrace is false, so callers can test a flag before
        /// building a costly message.
        /// </summary>
        public static bool HasDebug { get { return (_maxLogLevel >= Level.Debug); } }
        public static bool HasTrace { get { return (_maxLogLevel >= Level.Trace); } }
        public static bool HasInfo { get { return (_maxLogLevel >= Level.Info); } }
        public static bool HasWarning { get { return (_maxLogLevel >= Level.Warning); } }
        public static bool HasError { get { return (_maxLogLevel >= Level.Error); } }

        internal static System.Collections.Generic.List<LogCategory> LogCategories
        {
            get { return _logCategories; }
            set { _logCategories = value; }
        }

        public static System.DateTime Now
        {
            get
            {
                if (_usePerfCounter)
                    return Common.Utils.PerfCounter.Now;

                return System.DateTime.UtcNow.Add(_utcOffSet);
            }
        }

        public static bool UsePerfCounter
        {
            get { return _usePerfCounter; }
            set { _usePerfCounter = value; }
        }

        public static Level MaxLogLevel { get { return _maxLogLevel; } }
        /// <summary>
        /// Each read builds a new FeedbackChannelAdapter.
        /// </summary>
        public static IFeedbackChannel FeedbackChannel { get { return new FeedbackChannelAdapter(); } }

        public static Common.Containers.ProducerConsumerQueue Queue { get { return _queue; } }
        public static Common.Containers.ProducerConsumerQueue.ConsumeMethod QueueConsumeMethod
        {
            get { return _queue.QueueConsumeMethod; }
            set { _queue.QueueConsumeMethod = value; }
        }

        /// <summary>
        /// Returns early when the level does not pass. A null or empty message is replaced by a
        /// text carrying the current stack trace, and any exception is swallowed, so this overload
        /// does not throw.
        /// </summary>
        public static void Write(Level logLevel, string message)
        {
            if (!CheckLogLevel(logLevel))
                return;

            try
            {
                if (string.IsNullOrEmpty(message))
                    message = BuildNullOrEmptyLogMsgString();

                LogEntry logEntry = new LogEntry(logLevel, Now, message);
                Write(logEntry);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// The text is not built here: CallbackLogEntry calls callback with data each time its
        /// Message is read, which happens later in the listeners unless QueueBypass is on, so data
        /// must still be usable at that point.
        /// </summary>
        public static void Write(Level logLevel, System.Func<object, string> callback, object data)
        {
            if (logLevel > _maxLogLevel)
                return;

            try
            {
                CallbackLogEntry logEntry = new CallbackLogEntry(logLevel, Now, callback, data);
                Write(logEntry);
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// A null listActionsCallback turns this into a plain Write; otherwise the callback is
        /// stored on a FeedbackLogEntry for listeners to use.
        /// </summary>
        public static void Write(Level logLevel, Common.Utils.RetDeleg<System.Collections.Generic.IList<Common.Interfaces.IAction>, object> listActionsCallback, string message)
        {
            if (listActionsCallback == null)
            {
                Write(logLevel, message);
                return;
            }

            if (logLevel > _maxLogLevel)
                return;

            try 
            {
                if (string.IsNullOrEmpty(message))
                    message = BuildNullOrEmptyLogMsgString();

                FeedbackLogEntry logEntry = new FeedbackLogEntry(logLevel, Now, message);
                logEntry.ListActionsCallback = listActionsCallback;

                Write(logEntry);
            }
            catch (System.Exception ) { }
        }

        /// <summary>
        /// Repeats the steps of Write(ILogEntry) inline, with the category attached to the entry;
        /// the category is only stored, and its state is not checked here.
        /// </summary>
        public static void Write(LogCategory logCategory, Level logLevel, string message)
        {
            try
            {
                if (logLevel > _maxLogLevel)
                    return;

                if (string.IsNullOrEmpty(message))
                    message = BuildNullOrEmptyLogMsgString();

                LogEntry logEntry = new LogEntry(logLevel, Now, message);
                logEntry.LogCategory = logCategory;

                System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;

                if (currentThread.Name != null)
                    logEntry.MessagePrefix = currentThread.Name;

                if (!_queueByPass)
                    _queue.Enqueue(logEntry);
                else
                    OnQueueConsume(_queue, logEntry);
            }
            catch (System.Exception) {}
        }

        /// <summary>
        /// The message is formatted before the guarded Write, so a bad format string or a null
        /// message makes string.Format throw to the caller.
        /// </summary>
        public static void Write(Level logLevel, string message, params object[] args)
        {
            Write(logLevel, string.Format(message, args));
        }

        public static void Write(Level logLevel, Common.Utils.RetDeleg<System.Collections.Generic.IList<Common.Interfaces.IAction>, object> listActionsCallback, string message, params object[] args)
        {
            Write(logLevel, listActionsCallback, string.Format(message, args));
        }

        public static void Write(LogCategory logCategory, Level logLevel, string message, params object[] args)
        {
            Write(logCategory, logLevel, string.Format(message, args));
        }

        /// <summary>
        /// Common path for entries built elsewhere, so the level is checked again here.
        /// </summary>
        public static void Write(ILogEntry logEntry)
        {
            try
            {
                if (logEntry.Level > _maxLogLevel)
                    return;

                System.Threading.Thread currentThread = System.Threading.Thread.CurrentThread;

                // A thread without a name leaves any prefix already on the entry unchanged.
                if (currentThread.Name != null)
                    logEntry.MessagePrefix = currentThread.Name;

                // With bypass on, the listeners are called synchronously here; otherwise they are
                // called when the queue consumes the entry.
                if (!_queueByPass)
                    _queue.Enqueue(logEntry);
                else
                    OnQueueConsume(_queue, logEntry);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Writes at HighestPriority with no level check and no thread-name prefix, so the message
        /// goes out whatever the maximum is.
        /// </summary>
        public static void WriteOverride(string message)
        {
            try
            {
                if (string.IsNullOrEmpty(message))
                    message = BuildNullOrEmptyLogMsgString();

                LogEntry logEntry = new LogEntry(Level.HighestPriority, Now, message);

                if (!_queueByPass)
                    _queue.Enqueue(logEntry);
                else
                    OnQueueConsume(_queue, logEntry);
            }
            catch (System.Exception) { }
        }

        public static void WriteOverride(string message, params object[] args)
        {
            WriteOverride(string.Format(message, args));
        }

        /// <summary>
        /// True when entries at this level would pass; HighestPriority always passes, because the
        /// maximum cannot be below 0.
        /// </summary>
        public static bool HasLevel(Level level)
        {
            return (_maxLogLevel >= level);
        }

        // Debug
        public static void Debug(string message) { Write(Level.Debug, message); }
        public static void Debug(string message, params object[] args) { Write(Level.Debug, message, args); }
        public static void Debug(LogCategory logCategory, string message) { Write(logCategory, Level.Debug, message); }
        public static void Debug(LogCategory logCategory, string message, params object[] args) { Debug(logCategory, string.Format(message, args)); }

        // Trace
        public static void Trace(string message) { Write(Level.Trace, message); }
        public static void Trace(string message, params object[] args) { Trace(string.Format(message, args)); }
        public static void Trace(LogCategory logCategory, string message) { Write(logCategory, Level.Trace, message); }
        public static void Trace(LogCategory logCategory, string message, params object[] args) { Trace(logCategory, string.Format(message, args)); }

        // Info
        public static void Info(string message) { Write(Level.Info, message); }
        public static void Info(string message, params object[] args) { Info(string.Format(message, args)); }

        // Warning
        public static void Warning(string message) { Write(Level.Warning, message); }
        public static void Warning(string message, params object[] args) { Write(Level.Warning, string.Format(message, args)); }
        public static void Warning(Common.Utils.RetDeleg<System.Collections.Generic.IList<Common.Interfaces.IAction>, object> listActionsCallback, string message, params object[] args) { Write(Level.Warning, listActionsCallback, string.Format(message, args)); }

        // Error
        public static void Error(string message)
        {
            if (!CheckLogLevel(Level.Error))
                return;

            // The time comes from System.DateTime.Now, not Log.Now, so UsePerfCounter has no
            // effect on these Error entries.
            Write(new LogEntry(Level.Error, System.DateTime.Now, ref message));
        }
        public static void Error(IToken token, string message)
        {
            if (!CheckLogLevel(Level.Error))
                return;

            System.DateTime now = System.DateTime.Now;
            // The limit of 1 means only the first call for a given token is written.
            if (!CheckToken(token, now, 1))
                return;

            Write(new LogEntry(Level.Error, now, message));
        }
        public static void Error(string message, params object[] args)
        {
            if (!CheckLogLevel(Level.Error))
                return;

            Write(new LogEntry(Level.Error, message, args));
        }
        /// <summary>
        /// Rate limit per token: with maxPrints 3, calls one to three are written, while the fourth
        /// raises Count to 4, which is over the limit, so it and every later call on that token are
        /// dropped. The token must come from CreateToken, because CheckToken casts it to the
        /// private Token class.
        /// </summary>
        public static void Error(IToken token, int maxPrints, string message, params object[] args)
        {
            if (!CheckLogLevel(Level.Error))
                return;

            System.DateTime now = System.DateTime.Now;
            if (!CheckToken(token, now, maxPrints))
                return;

            Write(new LogEntry(Level.Error, now, message, args));
        }

        // Exception
        public static void Exception(string message, System.Exception ex) { Write(Level.Error, message + ": " + ToString(ex)); }
        public static void Exception(string message, System.Exception ex, params object[] args) { Write(Level.Error, string.Format(message, args) + ": " + ToString(ex)); }
        public static void Exception(Level level, string message, System.Exception ex) { Write(level, message + ": " + ToString(ex)); }
        public static void Exception(Level level, string message, System.Exception ex, params object[] args) { Write(level, string.Format(message, args) + ": " + ToString(ex)); }
        public static string ToString(System.Exception ex) { return Common.Print.PrintException(ex); }

        // Critical error
        public static void CriticalError(string message) { Write(Level.CriticalError, message); }
        public static void CriticalError(string message, params object[] args) { Write(Level.CriticalError, message, args); }

        // Listener management
        public static void AddListener(IListener listener) 
        {
            // Adding a listener that is already present does nothing. Otherwise the list is
            // copied, extended and swapped in, so a dispatch already running never sees it change;
            // the maximum level is not recomputed here.
            lock (_listeners)
            {
                System.Collections.Generic.List<IListener> listListeners = new System.Collections.Generic.List<IListener>(_listeners);

                if (listListeners.Contains(listener))
                    return;

                listListeners.Add(listener);
                _listeners = listListeners;
            }
        }
        public static void RemoveListener(IListener listener)
        {
            lock (_listeners)
            {
                // Removing a listener that is not present leaves the same members, still swapped
                // in as a new list.
                System.Collections.Generic.List<IListener> listListeners = new System.Collections.Generic.List<IListener>(_listeners);
                listListeners.Remove(listener);
                _listeners = listListeners;
            }
        }
        public static void UpdateMaxLogLevel()
        {
            // Starts from HighestPriority and keeps the largest level any listener asks for. With
            // listeners at Warning (3) and Trace (5) the result is Trace, and with no listeners
            // only HighestPriority entries pass afterwards.
            _maxLogLevel = Level.HighestPriority;

            foreach (IListener l in _listeners)
            {
                Level ll = l.GetMaxLogLevel();
                if (ll > _maxLogLevel)
                    _maxLogLevel = ll;
            }
        }

        // Internal listeners
        public static MemoryLog MemoryLog 
        {
            get
            {
                // The first read creates the instance and registers it as a listener; later reads
                // return the same object.
                if (s_memoryLog == null)
                {
                    s_memoryLog = new MemoryLog();
                    AddListener(s_memoryLog);
                }

                return s_memoryLog;
            }
        }
        
        public static FileLog FileLog
        {
            get
            {
                // Same lazy create-and-register as the MemoryLog property.
                if (s_fileLog == null)
                {
                    s_fileLog = new FileLog();
                    AddListener(s_fileLog);
                }

                return s_fileLog;
            }
        }

        public static bool QueueBypass 
        {
            get { return _queueByPass; }
            set
            {
                // The flag is set under the queue's SyncRoot, and turning bypass on then calls
                // WaitUntilEmpty while the lock is still held.
                lock (_queue.SyncRoot)
                {
                    _queueByPass = value;
                    if (value)
                        _queue.WaitUntilEmpty();
                }
            }
        }

        public static void Flush()
        {
            // Waits for the queue to drain, then flushes the file listener; reading FileLog here
            // creates and registers one if none exists yet.
            _queue.WaitUntilEmpty();
            FileLog.Flush();
        }

        // Log Categories Support
        public static LogCategory CreateCategory(string name, bool active)
        {
            // Every call adds a new category, even for a name already used, and keeps it in the
            // list exposed by LogCategories.
            LogCategory cat = new LogCategory(name, active);
            _logCategories.Add(cat);

            return cat;
        }

        // Log Token
        public static IToken CreateToken()
        {
            // Each token counts on its own, so every rate-limited call site needs its own token.
            return new Token();
        }

        public static void SetQueueSizeWarning(int queueSizeWarning, double queueSizeWarningMultiplier)
        {
            _queue.SetQueueSizeWarning(queueSizeWarning, queueSizeWarningMultiplier);
        }

        public static void SetCountDecreaseBeforeWarning(int value)
        {
            _queue.SizeDecreaseBeforeWarning = value;
        }

        static string BuildNullOrEmptyLogMsgString()
        {
            // Replacement text for null or empty messages, carrying the calling thread's stack
            // trace so the source of the call can be found.
            return string.Format("Null or empty message passed to log engine. StackTrace: {0}", Common.Utils.ThreadTracker.GetStackTraceString(System.Threading.Thread.CurrentThread));
        }

        static bool CheckToken(IToken token, System.DateTime now, int maxCount)
        {
            // The cast makes any IToken that did not come from CreateToken throw
            // InvalidCastException.
            Token t = (Token)token;

            // The counter is raised atomically, and the call is allowed while the count is at most
            // maxCount; LastPrint records the time of the last allowed call.
            int count = System.Threading.Interlocked.Increment(ref t.Count);
            if (t.Count > maxCount)
                return false;

            t.LastPrint = now;
            return true;
        }

        static bool CheckLogLevel(Level logLevel)
        {
            // Same test as HasLevel: a lower or equal value passes.
            return (logLevel <= _maxLogLevel);
        }

        /// <summary>
        /// Called by the queue for each consumed entry, or directly when bypass is on.
        /// </summary>
        static void OnQueueConsume(object sender, ILogEntry entry)
        {
            foreach (IListener listener in _listeners)
            {
                try
                {
                    // An exception from one listener is swallowed, so the remaining listeners
                    // still receive the entry.
                    listener.Log(entry);
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// Lets code written against Common.Utils.ILogger log through Log; every call converts the
    /// level and forwards to the static methods.
    /// </summary>
    public class LogAdapter : Common.Utils.ILogger, IListener
    {
        public static Log.Level Convert(Common.Utils.LogLevel level)
        {
            // Debug and Verbose both map to Debug; any value not listed falls back to
            // HighestPriority, which always passes the level check.
            switch (level)
            {
                case Common.Utils.LogLevel.Debug:
                    return LorraLin.Logging.Log.Level.Debug;

                case Common.Utils.LogLevel.Verbose:
                    return LorraLin.Logging.Log.Level.Debug;

                case Common.Utils.LogLevel.Trace:
                    return LorraLin.Logging.Log.Level.Trace;

                case Common.Utils.LogLevel.Info:
                    return LorraLin.Logging.Log.Level.Info;

                case Common.Utils.LogLevel.Warning:
                    return LorraLin.Logging.Log.Level.Warning;

                case Common.Utils.LogLevel.Error:
                    return LorraLin.Logging.Log.Level.Error;
            }

            return LorraLin.Logging.Log.Level.HighestPriority;
        }

        public bool HasLevel(Common.Utils.LogLevel level)
        {
            return LorraLin.Logging.Log.HasLevel(Convert(level));
        }

        public void Log(Common.Utils.LogLevel level, string message)
        {
            LorraLin.Logging.Log.Write(Convert(level), message);
        }

        public void Log(Common.Utils.LogLevel level, string message, params object[] args)
        {
            LorraLin.Logging.Log.Write(Convert(level), message, args);
        }

        public bool HasError { get { return LorraLin.Logging.Log.HasError; } }
        public void Error(string message) { LorraLin.Logging.Log.Error(message); }
        public void Error(string message, params object[] args) { LorraLin.Logging.Log.Error(message, args); }
        public void Exception(string message, System.Exception ex) { LorraLin.Logging.Log.Exception(message, ex); }
        public void Exception(string message, System.Exception ex, params object[] args) { LorraLin.Logging.Log.Exception(message, ex, args); }


        public bool HasWarning { get { return LorraLin.Logging.Log.HasWarning; } }
        public void Warning(string message) { LorraLin.Logging.Log.Warning(message); }
        public void Warning(string message, params object[] args) { LorraLin.Logging.Log.Warning(message, args); }

        public bool HasInfo { get { return LorraLin.Logging.Log.HasInfo; } }
        public void Info(string message) { LorraLin.Logging.Log.Info(message); }
        public void Info(string message, params object[] args) { LorraLin.Logging.Log.Info(message, args); }

        public bool HasTrace { get { return LorraLin.Logging.Log.HasTrace; } }
        public void Trace(string message) { LorraLin.Logging.Log.Trace(message); }
        public void Trace(string message, params object[] args) { LorraLin.Logging.Log.Trace(message, args); }

        public bool HasDebug { get { return LorraLin.Logging.Log.HasDebug; } }
        public void Debug(string message) { LorraLin.Logging.Log.Debug(message); }
        public void Debug(string message, params object[] args) { LorraLin.Logging.Log.Debug(message, args); }
        public void Debug(Common.Utils.ILogCategory category, string message, params object[] args) 
        {
            // A category that is not a LogCategory gives null from the cast, and the message is
            // then dropped without error.
            LogCategory cat = (LogCategory)(category as LogCategory);
            if (cat != null)
                LorraLin.Logging.Log.Debug(cat, message, args);
        }

        public Common.Utils.ILogCategory CreateCategory(string name, bool active)
        {
            return LorraLin.Logging.Log.CreateCategory(name, active);
        }

        public void Log(ILogEntry logEntry)
        {
            // Forwards the entry to Log.Write, where the usual level check and queueing apply.
            LorraLin.Logging.Log.Write(logEntry);
        }

        public Log.Level GetMaxLogLevel()
        {
            return LorraLin.Logging.Log.MaxLogLevel;
        }
    }
}
