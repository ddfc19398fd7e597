/*
 * Log that accepts every call and writes nothing; one shared Instance serves all users.
 */
using System.IO;

namespace LorraLin.Fix.Utils
{
    /// <summary>
    /// Log that writes nothing, for clients without an event log.
    /// </summary>
    public class NullLogFile : ILogFile
    {
        public static readonly NullLogFile Instance = new NullLogFile();

        /// <summary>
        /// SyncRoot returns a real object, so callers that lock on it before writing still work.
        /// </summary>
        private readonly object _syncRoot = new object();

        public bool IsOpen { get { return false; } }
        public bool FileCreated { get { return false; } }
        public string Filename { get { return null; } }
        /// <summary>
        /// Only stores what is set; nothing here reads it.
        /// </summary>
        public FileAccess FileAccess { get; set; }
        public object SyncRoot { get { return _syncRoot; } }

        public void Flush() { }
        public void Reset() { }
        public void Close() { }
        public void Write(string line) { }
        public void Write(byte[] bytes, int offset, int count) { }
        public void Write(string format, params object[] args) { }
        public void OpenFile() { }
        public void CheckFileOpen() { }
    }
}
