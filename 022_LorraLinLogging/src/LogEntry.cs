/*
 * Entry types that give listeners a Message: LogEntry stores a fixed string, ByteLogEntry keeps
 * bytes and decodes them as ASCII when read, and CallbackLogEntry builds the text from a callback
 * on every read.
 */
namespace LorraLin.Logging
{
    public partial class LogEntry : BaseLogEntry, ILogEntry
    {
        string _message;

        public LogEntry(Log.Level level, System.DateTime time, string message)
            : base(level, time)
        {
            _message = message;
        }

        /// <summary>
        /// Stores the message just as the value constructor does; the ref parameter is not changed.
        /// </summary>
        public LogEntry(Log.Level level, System.DateTime time, ref string message)
            : base(level, time)
        {
            _message = message;
        }

        public LogEntry(Log.Level level, string message, params object[] args)
            : this(level, System.DateTime.Now, string.Format(message, args))
        {
        }

        /// <summary>
        /// Formats at construction, so a bad format string throws here rather than in a listener.
        /// </summary>
        public LogEntry(Log.Level level, System.DateTime time, string message, params object[] args)
            : base(level, time)
        {
            _message = string.Format(message, args);
        }

        public virtual string Message { get { return _message; } set { _message = value; } }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Level, Message);
        }
    }

    public class ByteLogEntry : BaseLogEntry, ILogEntry
    {
        byte[] _bytes;
        int _byteStart = 0;
        int _byteLen = 0;

        public ByteLogEntry(Log.Level level, System.DateTime time, byte[] bytes)
            : base(level, time)
        {
            _bytes = bytes;
        }

        public virtual string Message
        {
            // Decodes the whole array as ASCII, so any byte above 127 shows as '?'. The setter
            // replaces the array and leaves ByteStart and ByteLen unchanged.
            get { return (System.Text.Encoding.ASCII.GetString(_bytes)); }
            set { _bytes = System.Text.Encoding.ASCII.GetBytes(value); }
        }

        public byte[] Bytes { get { return _bytes; } set { _bytes = value; } }
        public int ByteStart { get { return _byteStart; } set { _byteStart = value; } }
        public int ByteLen { get { return _byteLen; } set { _byteLen = value; } }
    }

    public class CallbackLogEntry : LogEntry
    {
        object _data;
        System.Func<object, string> _callback;

        public CallbackLogEntry(Log.Level level, System.DateTime time, System.Func<object, string> callback, object data)
            : base(level, time, (string)null)
        {
            _callback = callback;
            _data = data;
        }

        public override string Message 
        {
            // Runs the callback on every read, so readers may get different text. A value set
            // through Message goes to the base field, but this getter never returns it.
            get { return _callback(_data); }
            set { base.Message = value; }
        }
    }
}
