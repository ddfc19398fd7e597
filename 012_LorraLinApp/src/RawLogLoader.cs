/*
 * Reads a log stream asynchronously in 12 MiB chunks, splits it on newline bytes and hands each
 * line to a subclass through ProcessLine. Load records the stream length and starts the first
 * BeginRead. Each completion runs OnRead, which processes the chunk's complete lines and only then
 * schedules the next read, so one read is outstanding at a time. A line split across chunks is
 * carried over and joined with the next chunk; at end of stream the tail is processed and Finished
 * is raised.
 */
using System;
using System.IO;
using System.Threading;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.App
{
    /// <summary>
    /// Snapshot sent with ProgressUpdated; Progress is bytes consumed divided by the total stream
    /// size.
    /// </summary>
    public class LogLoaderProgressUpdatedArgs
    {
        public double Progress;
        public DateTime Time;
        public int NumLoadedLines;
        public long NumBytesRead;
        public string LastMsgDesc;
        public TimeSpan SlowestMsgProcDelay;
        public string SlowestMsgProcDesc;

        public LogLoaderProgressUpdatedArgs(double progress, DateTime time, int numLoadedLines, long numBytesRead, string lastMsgDesc,
            TimeSpan slowestMsgProcDelay, string slowestMsgProcDesc)
        {
            Time = time;
            Progress = progress;
            NumLoadedLines = numLoadedLines;
            NumBytesRead = numBytesRead;
            LastMsgDesc = lastMsgDesc;
            SlowestMsgProcDelay = slowestMsgProcDelay;
            SlowestMsgProcDesc = slowestMsgProcDesc;
        }
    }

    public abstract class LineLogLoader
    {
        private FileStream _fileStream;
        private Stream _stream;
        
        /// <summary>
        /// Starts signaled, so WaitOne in OnRead passes at once; while reset, the reading thread
        /// blocks before each line.
        /// </summary>
        private ManualResetEvent _suspendedEvent = new ManualResetEvent(true);

        private LogDelay _logDelay = new LogDelay();
        
        /// <summary>
        /// Reused for every chunk, so ProcessLine must copy any bytes it wants to keep.
        /// </summary>
        private byte[] _buffer = new byte[12*1024 * 1024];

        /// <summary>
        /// Bytes after a chunk's last newline, waiting to be joined with the next chunk's first
        /// line; null when the chunk ended on a newline.
        /// </summary>
        private byte[] _lastLineRemainder = null;
        private bool _cancel = false;
        /// <summary>
        /// Counts only line bytes given to ProcessLine, not the newline bytes.
        /// </summary>
        private long _readBytes = 0;
        private long _fileSize = long.MaxValue;
        private int _numLinesRead = 0;

         protected string _lastDataDesc = "";
        /// <summary>
        /// While this stays DateTime.MinValue, OnRead applies no pacing delay; it is also reported
        /// as Time in progress updates.
        /// </summary>
        protected DateTime _lastReadDateTime = DateTime.MinValue;

        /// <summary>
        /// Called once per line with its bytes excluding the '\n'; a preceding '\r' is kept.
        /// </summary>
        protected abstract void ProcessLine(byte[] bytes, int start, int length);


        public event Deleg<object, LogLoaderProgressUpdatedArgs> ProgressUpdated;
        public event Action<object> Finished;

        public string LastData
        {
            get { return _lastDataDesc; }
        }
        public long ReadSize
        {
            get { return _readBytes; }
        }

        public long TotalSize
        {
            get { return _fileSize; }
        }

        public int NumLoadedItems
        {
            get { return _numLinesRead; }
        }

        public double TimeAcceleration
        {
            get { return _logDelay.TimeAcceleration; }
            set { _logDelay.TimeAcceleration = value; }
        }

        public TimeSpan SpeedLoadUntil
        {
            get { return _logDelay.SpeedLoadUntil; }
            set { _logDelay.SpeedLoadUntil = value;}
        }
        
        public void Load(string filename)
        {
            // FileShare.ReadWrite lets others keep the file open for writing.
            _fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, _buffer.Length,
                FileOptions.Asynchronous | FileOptions.SequentialScan);

            _stream = _fileStream;

            Load(_fileStream);
        }
         
        /// <summary>
        /// The stream must support seeking and Length, because its size is taken before reading
        /// restarts at the beginning.
        /// </summary>
        public void Load(Stream stream)
        {
            _stream = stream;

            _stream.Seek(0, SeekOrigin.End);
            _fileSize = _stream.Length;
            _stream.Seek(0, SeekOrigin.Begin);

            // HINT : when an asynchronous read operation reads the end of the stream, EndRead returns zero (0).
            // HINT : One read operation will not necessarily read all the bytes requested.

            _stream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
        }

        private void OnRead(IAsyncResult ar)
        {
            try
            {
                // ProgressUpdated and Finished are raised on the thread running this callback, not
                // the caller of Load.
                int read = _stream.EndRead(ar);

                if (read == 0)
                {
                    // A final line with no trailing newline is still delivered here.
                    if (_lastLineRemainder != null)
                    {
                        int tailSize = _lastLineRemainder.Length;
                        ProcessLine(_lastLineRemainder, 0, tailSize);
                        _lastLineRemainder = null;
                        _numLinesRead++;
                        _readBytes += tailSize;
                    }

                    if (Finished != null)
                        Finished(this);
                    return;
                }

                int s = 0;
                while (s < read)
                {
                    if (_cancel)
                        break;

                    _suspendedEvent.WaitOne();

                    // Example: for the chunk "ab\ncd", e is 2, giving the line "ab"; the search
                    // from s = 3 finds nothing, so "cd" becomes the remainder.
                    int e = Array.IndexOf(_buffer, (byte) '\n', s, read - s);
                    if (e == -1)
                    {
                        int size = read - s;

                        _lastLineRemainder = new byte[size];
                        Array.Copy(_buffer, s, _lastLineRemainder, 0, size);
                        break;
                    }

                    int size2 = e - s;
                    

                    // This branch only runs for the first newline after a read, while s is 0,
                    // which is why copying starts at index 0. Example: remainder "cd" and chunk
                    // "e\n" give size2 = 1 + 2 = 3 and the line "cde".
                    if (_lastLineRemainder != null)
                    {
                        size2 += _lastLineRemainder.Length;
                        byte[] buffer = new byte[size2];
                        Array.Copy(_lastLineRemainder, buffer, _lastLineRemainder.Length);
                        Array.Copy(_buffer, 0, buffer, _lastLineRemainder.Length, size2 - _lastLineRemainder.Length);

                        ProcessLine(buffer, 0, size2);


                        _lastLineRemainder = null;


                        _numLinesRead++;
                        _readBytes += size2;
                    }
                    else
                    {
                        ProcessLine(_buffer, s, size2);
                        _numLinesRead++;
                        _readBytes += size2;
                    }

                    s = e + 1;


                    // Set a delay for this packet if send speed is needed
                    if (_lastReadDateTime != DateTime.MinValue)
                        _logDelay.CheckDelay(_lastReadDateTime);


                    if (ProgressUpdated != null)
                    {
                        {
                            // The slowest-processing fields are not measured here and are sent as
                            // TimeSpan.MinValue and null.
                            var args = new LogLoaderProgressUpdatedArgs((double)_readBytes/_fileSize, _lastReadDateTime, _numLinesRead,
                                _readBytes,
                                _lastDataDesc, TimeSpan.MinValue, null);
                            
                            if (ProgressUpdated != null)
                                ProgressUpdated(this, args);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and the next read is still scheduled below.
                Log.Exception("Error reading simulation file", e);
            }

            ScheduleRead();
        }

         

        /// <summary>
        /// At end of stream OnRead returns early, so no further read is started.
        /// </summary>
        private void ScheduleRead()
        {
            _stream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
        }
    }
}
