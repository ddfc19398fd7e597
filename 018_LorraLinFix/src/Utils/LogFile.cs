using System;
using System.IO;
using LorraLin.Common.Utils;

namespace LorraLin.Fix.Utils
{
    /// <summary>
    /// Text log of a FIX session, one entry a line: "HH:mm:ss.fff : " and the text or message
    /// bytes. The file is opened on first use (appending) and writes are buffered in
    /// _pendingBytes until Flush, Close or the buffer fills.
    /// </summary>
    public class LogFile : ILogFile
    {
        const int MaxPendingBytes = 64 * 1024;
        static readonly byte[] Separator = Util.Encoding.GetBytes(" : ");
        static readonly byte[] NewLine = Util.Encoding.GetBytes(Environment.NewLine);

        private readonly object _syncRoot = new object();
        protected FileStream _fileStream;
        protected MemoryStream _pendingBytes = new MemoryStream();
        protected bool _closed;

        public LogFile(string filename, FileAccess fileAccess)
        {
            Filename = filename;
            FileAccess = fileAccess;
        }

        public string Filename { get; }
        public FileAccess FileAccess { get; set; }
        public bool FileCreated { get; private set; }
        public bool IsOpen { get { return _fileStream != null; } }
        public object SyncRoot { get { return _syncRoot; } }

        /// <summary>
        /// Opens (creating it and its folder when missing) the file at its end.
        /// </summary>
        public virtual void OpenFile()
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(Filename));
            Directory.CreateDirectory(folder);
            FileCreated = !File.Exists(Filename);
            _fileStream = new FileStream(Filename, FileMode.OpenOrCreate, FileAccess, FileShare.ReadWrite);
            _fileStream.Seek(0, SeekOrigin.End);
            _closed = false;
        }

        public void CheckFileOpen()
        {
            lock (_syncRoot) CheckFileOpen_SyncRoot();
        }

        /// <summary>
        /// CheckFileOpen for callers already holding SyncRoot.
        /// </summary>
        protected void CheckFileOpen_SyncRoot()
        {
            if (_fileStream == null) OpenFile();
        }

        public void Write(string line)
        {
            byte[] bytes = Util.Encoding.GetBytes(line);
            Write(bytes, 0, bytes.Length);
        }

        public void Write(string format, params object[] args)
        {
            Write(string.Format(format, args));
        }

        /// <summary>
        /// Nothing is written after Close.
        /// </summary>
        public void Write(byte[] bytes, int offset, int count)
        {
            lock (_syncRoot)
            {
                if (_closed) return;
                CheckFileOpen_SyncRoot();
                byte[] time = Util.Encoding.GetBytes(DateTime.Now.ToString("HH:mm:ss.fff"));
                _pendingBytes.Write(time, 0, time.Length);
                _pendingBytes.Write(Separator, 0, Separator.Length);
                _pendingBytes.Write(bytes, offset, count);
                _pendingBytes.Write(NewLine, 0, NewLine.Length);
                if (_pendingBytes.Length >= MaxPendingBytes) WritePending();
            }
        }

        public void Flush()
        {
            lock (_syncRoot)
            {
                if (_fileStream == null) return;
                WritePending();
                _fileStream.Flush();
            }
        }

        /// <summary>
        /// Closes the file; the next write opens it again.
        /// </summary>
        public void Reset()
        {
            lock (_syncRoot)
            {
                CloseFile();
                _closed = false;
            }
        }

        public void Close()
        {
            lock (_syncRoot)
            {
                CloseFile();
                _closed = true;
            }
        }

        private void CloseFile()
        {
            if (_fileStream == null) return;
            Flush();
            _fileStream.Dispose();
            _fileStream = null;
        }

        private void WritePending()
        {
            _pendingBytes.WriteTo(_fileStream);
            _pendingBytes.SetLength(0);
        }
    }
}
