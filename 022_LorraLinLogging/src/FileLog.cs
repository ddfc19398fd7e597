/*
 * Writes log entries to a file, each ending in '\n': a level letter, a time of day, an optional
 * byte-count tag and prefix, then the message. Open derives the actual file name from an
 * OpenAction and prunes old per-run or per-day logs by age or count. It also stores its arguments,
 * so Log can reopen the file once it grows past MaxLogFileSize. WriteLog formats a line, encodes
 * it into a shared buffer under a lock, and either queues an asynchronous write of a copy or, with
 * AutoFlush, writes and flushes synchronously. Timestamp formatting is static and shared by all
 * instances.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace LorraLin.Logging
{
    /// <summary>
    /// A fast file log.
    /// It writes to the file asynchronously unless AutoFlush is set.
    /// </summary>
    public class FileLog : DefaultListener
    {
        /// <summary>
        /// Append and Overwrite use the given name. OneLogPerRun and OneLogPerDay derive numbered
        /// or dated names and prune old logs. AppendToBasename inserts extra text before the
        /// extension and appends to that file.
        /// </summary>
        public enum OpenAction { Append, Overwrite, OneLogPerRun, OneLogPerDay, AppendToBasename }

        public FileLog()
        {
           // The ".000" to ".999" table is built once and shared. GetNowTimeStamp at the default
           // precision of 3 therefore needs at least one FileLog to have been constructed.
           if (s_milisecondsCache == null)
            {
                string[] milisecondsCache = new string[1000];
                for (int i = 0; i < 1000; i++) milisecondsCache[i] = "." + i.ToString().PadLeft(3, '0');
                s_milisecondsCache = milisecondsCache;
            }

            // Each instance subscribes, so its stream is flushed when the process exits.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(Application_ApplicationExit);
        }

        public static bool ExtendedTimePrecision { get { return _extendedTimePrecision; } set { _extendedTimePrecision = value; } }  
        public string   FileName { get { return _fileName;} }    
        public bool     AutoFlush { get { return _autoFlush;} set { _autoFlush = value;} }  
        public bool     SuppressWrite { get { return _suppressWrite;} set { _suppressWrite = value; } }  
        public int      NumLogFiles { get { return _numLogFiles;} set { _numLogFiles = value;} }
        public DateTime LogDateTime { get { return _logDateTime; } set { _logDateTime = value; } }
        public long     MaxLogFileSize { get { return _maxLogFileSize; } set { _maxLogFileSize = value; } }     
        public int      NumDaysToKeep { get { return _numDaysToKeep; } set { _numDaysToKeep = value; } }
        /// <summary>
        /// Static, so changing it affects every FileLog. The divisor reduces the 10,000,000 ticks
        /// per second to the chosen number of digits: precision 3 gives 10,000,000 / Pow(10, 3) =
        /// 10,000.
        /// </summary>
        public static short SubSecondPrecision { get { return _subSecondPrecision; } set { _subSecondPrecision = value; _ticksDivisor = 10000000L / Pow(10, value); } }
        public bool     OnAppendSkipLine  { get { return _onAppendSkipLine;  } set { _onAppendSkipLine = value; } }
        public bool     OnAppendPrintExistingFileSize  { get { return _onAppendPrintExistingFileSize; } set { _onAppendPrintExistingFileSize = value; } }

        /// <summary>
        /// Writes first, then checks the size. Once the file exceeds MaxLogFileSize (0 or less
        /// disables the check), a critical note goes into the old file and Open reruns with the
        /// stored name, action and text.
        /// </summary>
        public override void Log(ILogEntry logEntry)
        {
            WriteLog(logEntry);

            if (_fileStream != null)
            {
                long len = _fileStream.Length; 
                if (_maxLogFileSize > 0 && len > _maxLogFileSize) 
                {
                    WriteLog(new LogEntry(LorraLin.Logging.Log.Level.CriticalError, "FileLog closing log file with size {0:N0} > {1:N0}", len, _maxLogFileSize));
                    Open(_fileName, _openAction, _appendText);
                }
            }
        }

        public string Open(string filename, bool append)
        {
            // FileMode.Append leaves Position at the end of the existing file and Create
            // truncates, so a nonzero Position below means a non-empty file was appended to.
            FileMode fileMode = append ? FileMode.Append : FileMode.Create;
            FileStream fileStream = new FileStream(filename, fileMode, FileAccess.Write, FileShare.Read, 4096, FileOptions.Asynchronous | FileOptions.SequentialScan);
            _fileStream = fileStream;

            if (_onAppendSkipLine || _onAppendPrintExistingFileSize)
            {
                lock (this)
                {
                    // If the file existed already and there are new lines append a new line,
                    // so that the log file will remain "readable"
                    long len = fileStream.Position;
                    if (len != 0) 
                    {
                        if (_onAppendSkipLine) fileStream.Write(new byte[] { (byte)'\n', (byte)'\r' }, 0, 2);
                        // Written directly, so it obeys LogLevel but does not trigger another
                        // size-limit reopen.
                        if (_onAppendPrintExistingFileSize) WriteLog(new LogEntry(0, DateTime.Now, string.Format("FileLog appended to an existing file with {0:N0} bytes.", len)));
                    }
                }
            }

            return filename;
        }

        /// <summary>
        /// Stores the arguments before closing the old stream, so a size-triggered reopen in Log
        /// repeats the same choice. Returns the name actually opened. A null filename only closes
        /// the file and returns null.
        /// </summary>
        public string Open(string filename, OpenAction action, string appendText)
        {
            _fileName = filename;
            _openAction = action;
            _appendText = appendText;

            // close existing file
            Close();

            if (filename != null) switch (action)
            {
                case OpenAction.Append:
                case OpenAction.Overwrite:
                    return Open(filename, action == OpenAction.Append);

                case OpenAction.OneLogPerRun:
                case OpenAction.OneLogPerDay:
                    filename = ClearOldLogsAndGenerateName(filename, action, appendText);
                    return Open(filename, true);

                case OpenAction.AppendToBasename:
                    // The text (e.g. the machine name) goes between the base name and the
                    // extension: "log.txt" with "PC1" opens "log_PC1.txt", in append mode.
                    if (!string.IsNullOrEmpty(appendText))
                        filename = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "_" + appendText + Path.GetExtension(filename));
                    return Open(filename, true);
            }

            return null;
        }

        public string Open(string filename, OpenAction action)
        {
            return Open(filename, action, "");
        }

        /// <summary>
        /// Flushes before closing. Nulling the field makes later WriteLog calls return without
        /// writing.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                if (_fileStream != null)
                {
                    Flush();
                    _fileStream.Close();
                    _fileStream = null;
                }
            }
        }

        /// <summary>
        /// Flush errors are ignored, so this does not throw at process exit or before opening the
        /// log folder.
        /// </summary>
        public void Flush()
        {
            try
            {
                lock (this)
                {
                    FileStream fileStream = _fileStream;
                    if (fileStream != null) fileStream.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Write(string logMsg)
        {
            LogEntry logEntry = new LogEntry(0, DateTime.Now, logMsg);
            this.Log(logEntry);
        }

        public void Write(string logMsg, params object[] args)
        {
            LogEntry logEntry = new LogEntry(0, DateTime.Now, string.Format(logMsg, args));
            this.Log(logEntry);
        }

        public void FlushAndOpenLogFolder()
        {
            Flush();
            System.IO.FileInfo fi = new System.IO.FileInfo(this.FileName);
            System.Diagnostics.Process.Start(fi.DirectoryName);
        }

        public static string GetNowTimeStamp(DateTime now)
        {
            StringBuilder sb = new StringBuilder();
            GetNowTimeStamp(now, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Appends HH:mm:ss, then the sub-second part. Precision 3 uses the cached ".mmm" strings
        /// and 0 adds nothing. Any other precision divides the ticks within the second by
        /// _ticksDivisor: at precision 4 the divisor is 1,000, so 1,234,567 ticks give ".1234".
        /// </summary>
        public static void GetNowTimeStamp(DateTime now, StringBuilder sb)
        {
            sb.Append(now.ToString("HH:mm:ss")); 

            // Only precision 3 without extended precision gives the 12-character stamp that
            // BackgroundLoader.ToLogEntry parses.
            switch (_subSecondPrecision)
            {
                case 3: 
                    sb.Append(s_milisecondsCache[now.Millisecond]);
                    break;
                case 0:
                    break;
                default:
                    sb.Append('.');
                    sb.Append(((now.Ticks % (10000000L)) / _ticksDivisor).ToString("D" + _subSecondPrecision.ToString()));
                    break;
            }

            // optional, additional time precision
            if (_extendedTimePrecision) 
            {
                sb.Append('.');
                sb.Append((now.Ticks % 10000L).ToString("D4"));
            }
        }

        public override string ToString()
        {
            return "FileLog '" + _fileName + "'";
        }

        #region Privates

        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            Flush();
        }


        /// <summary>
        /// Example: "logs\app.txt" with appendText "PC1" gives the base "app_PC1_" and the search
        /// pattern "app_PC1_*.txt". Per-run names are app_PC1_1.txt, app_PC1_2.txt and so on;
        /// per-day names are app_PC1_yyyy-MM-dd.txt.
        /// </summary>
        private string ClearOldLogsAndGenerateName(string filename, OpenAction action, string appendText)
        {
            FileInfo fi = new FileInfo(filename);
            DirectoryInfo dirInfo =  fi.Directory;
            string baseName = Path.GetFileNameWithoutExtension(fi.Name) + "_";
            if (!string.IsNullOrEmpty(appendText)) baseName += appendText + "_";
           
            if (!dirInfo.Exists) 
                dirInfo.Create();

            FileInfo[] logs = dirInfo.GetFiles(baseName + "*" + fi.Extension);
            int maxFiles = this.NumLogFiles;
            // Reserves a slot for the new file: NumLogFiles 5 leaves room for 4 existing logs.
            if (maxFiles != int.MaxValue) maxFiles--; // new file is counted

            string currLogFilename = null;

            if (action == OpenAction.OneLogPerDay)
            {
                string prefix = string.Format("{0}\\{1}{2}", fi.DirectoryName, baseName, _logDateTime.ToString("yyyy-MM-dd"));
                currLogFilename = prefix + fi.Extension;
                FileInfo currLog = new FileInfo(currLogFilename);

                // With a size limit, an existing day file larger than the limit is passed over for
                // the next suffix: first the plain name, then _2, _3 and so on, because the name
                // uses suffix + 1.
                if (_maxLogFileSize > 0) for (int suffix = 1; ; suffix++)
                {
                    if (!currLog.Exists) break;
                    long len = currLog.Length;
                    if (len <= _maxLogFileSize) 
                    {
                        if (currLogFilename != _fileName) break;
                        LorraLin.Logging.Log.Error("FileLog selected a repeated filename size {0:N0} < {1:N0}.", len, _maxLogFileSize);
                    }
                    currLogFilename = prefix + "_" + (suffix+1).ToString() + fi.Extension;
                    currLog = new FileInfo(currLogFilename);
                }

                //If exists -> then we have to assume that there is maxFile logs + this log
                if (currLog.Exists) maxFiles++;
            }

            // The age and count rules exclude each other. With the default NumDaysToKeep of 30,
            // logs last written more than 30 days before LogDateTime are deleted and NumLogFiles
            // is ignored. The count rule applies only when NumDaysToKeep is int.MaxValue.
            if  (_numDaysToKeep != int.MaxValue)
            {
                DateTime min = _logDateTime.AddDays(-_numDaysToKeep);
                foreach (FileInfo log in logs)
                {
                    if (log.LastWriteTime < min) 
                        log.Delete();
                }
            }
            else if (maxFiles != int.MaxValue && logs.Length > maxFiles)
            {
                // Sort the logs by last write time, oldest first.
                Array.Sort(logs, CompareLastWriteTime);
                // Deletes the oldest surplus: with maxFiles 4 and 7 matching logs, the 3 oldest
                // go. A file that cannot be deleted is skipped.
                for (int i=0; i < logs.Length - maxFiles; i++) 
                {
                    try 
                    {
                        logs[i].Delete();
                    }
                    catch 
                    {
                    }
                }
            }

            switch (action)
            {
                case OpenAction.OneLogPerRun:
                    // Takes the lowest unused number, so numbers freed by deletions are reused
                    // first.
                    for(int i = 1; ;i++)
                    {
                        FileInfo newLog = new FileInfo(
                            string.Format("{0}\\{1}{2}{3}", fi.DirectoryName, baseName, i, fi.Extension));

                        if (!newLog.Exists)
                            return newLog.FullName;
                    }

                case OpenAction.OneLogPerDay:
                    System.Diagnostics.Debug.Assert(currLogFilename != null);
                    return currLogFilename;
            }

            System.Diagnostics.Debug.Assert(false);
            return filename;
        }

        private int CompareLastWriteTime(FileInfo a, FileInfo b)
        {
            if (a.LastWriteTime < b.LastWriteTime) return -1;
            if (a.LastWriteTime > b.LastWriteTime) return 1;
            return 0;
        }

        /// <summary>
        /// ASCII gives one byte per character, so the line needs len bytes plus the '\n'.
        /// Characters outside ASCII are encoded as '?'.
        /// </summary>
        private int ConvertToBytes(string str)
        {
            int len = str.Length;
            int lenEx = len + 1;

            EnsureBufferSize(lenEx);         // ensure buffer size
            _encoding.GetBytes(str, 0, len, _buffer, 0);    
            _buffer[len] = (byte)'\n';
            return lenEx;
        }

        private void EnsureBufferSize(int len)
        {
            int bufferLen = (_buffer != null) ? _buffer.Length : 0;
            if (bufferLen < len)
            {
                // Grows by at least 25% so slowly growing lines don't reallocate every time. The
                // old content is kept.
                bufferLen = bufferLen * 5 / 4;
                // Example: a 100-byte buffer needing 110 grows to 125. An empty buffer grows
                // straight to len.
                if (bufferLen < len) bufferLen = len;
                Array.Resize(ref _buffer, bufferLen);
            }
        }

        #region privates

        /// <summary>
        /// Completes a write started by WriteLog. Errors are ignored so they cannot escape the I/O
        /// callback.
        /// </summary>
        private void OnWrite(IAsyncResult ar)
        {
            try 
            {
                FileStream fileStream = _fileStream;
                if (fileStream != null) fileStream.EndWrite(ar);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a line such as "w 12:34:56.789 - prefix: message". The entry is dropped when its
        /// Level is greater than LogLevel, when no file is open, or while SuppressWrite is set.
        /// </summary>
        private void WriteLog(ILogEntry logEntry)
        {
            if (logEntry.Level > LogLevel || _fileStream == null || _suppressWrite)
                return;

            if (_writtingLog)
            {
                System.Diagnostics.Debug.Assert(_writtingLog, "Multiple simultaneous log writes");
            }

            _writtingLog = true;

            try
            {
                DateTime time = logEntry.Time;
                string   msg = logEntry.Message;
                if (msg == null) msg = "";
                int estimatedLenght = 8 + msg.Length;
                if (logEntry.MessagePrefix != null) estimatedLenght += logEntry.MessagePrefix.Length;

                var sb = new StringBuilder(estimatedLenght);
                switch (logEntry.Level)
                {
                    case LorraLin.Logging.Log.Level.CriticalError:   sb.Append("c ");   break;
                    case LorraLin.Logging.Log.Level.Error:           sb.Append("e ");   break;
                    case LorraLin.Logging.Log.Level.Warning:         sb.Append("w ");   break;
                    case LorraLin.Logging.Log.Level.Info:            sb.Append("i ");   break;
                    case LorraLin.Logging.Log.Level.Debug:           sb.Append("i ");   break;
                    case LorraLin.Logging.Log.Level.Trace:           sb.Append("t ");   break;
                    default:                                    sb.Append("  ");  break;
                }                

                GetNowTimeStamp(time, sb);

                // For a ByteLogEntry the header records the byte count, with '+' when the bytes
                // start at a nonzero offset, e.g. " [b 16+]". The raw bytes are written in place
                // of the message.
                ByteLogEntry byteLogEntry = logEntry as ByteLogEntry;
                if (byteLogEntry != null)
                {
                    sb.Append(" [b ");
                    sb.Append(byteLogEntry.ByteLen);
                    if (byteLogEntry.ByteStart != 0) sb.Append('+');
                    sb.Append("]");
                }

                if (logEntry.MessagePrefix != null)
                {
                    sb.Append(" - ");
                    sb.Append(logEntry.MessagePrefix);
                }

                sb.Append(": ");
                if (byteLogEntry == null) sb.Append(msg);
                lock (this)  // sync to avoid random crashes on race condition
                {
                    try 
                    {
                        // Checked again under the lock because Close may have cleared the stream
                        // since the check at the top.
                        if (_fileStream == null) 
                        {
                            _writtingLog = false;
                            return;
                        }

                        int logSize;

                        logSize = ConvertToBytes(sb.ToString());

                        // Example: a 20-character header fills bytes 0 to 19 with '\n' at 20, so
                        // logSize is 21. Eight bytes copied from index 20 overwrite that '\n',
                        // logSize becomes 29, and the final '\n' lands at index 28.
                        if (byteLogEntry != null)
                        {
                            // EnsureBufferSize keeps the encoded header when it grows the
                            // buffer.
                            EnsureBufferSize(logSize + byteLogEntry.ByteLen);

                            Common.Utils.ArrayUtils.Copy(byteLogEntry.Bytes, byteLogEntry.ByteStart, byteLogEntry.ByteLen, this._buffer, logSize - 1);
                            logSize += byteLogEntry.ByteLen;
                            this._buffer[logSize - 1] = (byte)'\n';
                        }

                        if (!_autoFlush)
                        {
                            // The async write gets its own copy, so the next entry can reuse the
                            // shared buffer.
                            byte[] data = new byte[logSize];
                            Array.Copy(_buffer, data, logSize);
                            _fileStream.BeginWrite(data, 0, logSize, new AsyncCallback(OnWrite), null);
                        }
                        else
                        {
                            // The write completes before the lock is released, so the shared
                            // buffer needs no copy.
                            _fileStream.Write(_buffer, 0, logSize);
                            _fileStream.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(false, logEntry.Message + Environment.NewLine + Common.Print.PrintException(ex)); 
                    }
                }
            }
            catch
            {
            }
            _writtingLog = false;
        }

        /// <summary>
        /// Square-and-multiply over the bits of power, starting at the highest set bit. For Pow(10,
        /// 3), the first loop shifts 3 left until the sign bit is set, leaving i = 2. The second
        /// loop runs once; the next bit is set, so pow = 10 * 10 * 10 = 1000.
        /// </summary>
        private static long Pow(long x, short power) 
        {
            if (power == 0)	return 1;
            if (power == 1) return x;

            int i = 15;
            while (!((power <<=1) < 0)) i--;

            long pow = x;
            while (--i > 0) pow = pow * pow * ((power <<=1) < 0 ? x : 1);
            return pow;
        }


        #endregion privates

        #endregion Private

        #region Vars

        static string[]    s_milisecondsCache = null;

        OpenAction  _openAction;
        string      _appendText;

        bool        _autoFlush = false;
        bool        _suppressWrite = false;
        string      _fileName = null;
        private FileStream _fileStream = null;
        private int       _numDaysToKeep = 30;
        /// <summary>
        /// int.MaxValue means no count limit and also skips the reserved slot in
        /// ClearOldLogsAndGenerateName.
        /// </summary>
        private int       _numLogFiles = int.MaxValue;
        private bool      _onAppendPrintExistingFileSize = true;
        private bool      _onAppendSkipLine = true;
        private static byte[] NEWLINE = new byte[] { (byte)'\r', (byte)'\n' };

        /// <summary>
        /// Used for the per-day file name and as the reference for the age cutoff. It keeps the
        /// construction time unless assigned.
        /// </summary>
        private DateTime  _logDateTime = DateTime.Now;
        /// <summary>
        /// 0 or less disables both the size limit and the per-day suffix search.
        /// </summary>
        private long      _maxLogFileSize = -1;

        readonly static char[] _numberChars = new[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }; 

        static bool       _extendedTimePrecision = false;
        static short      _subSecondPrecision = 3;
        static long       _ticksDivisor = 10000; // 10^(7-_subSecondPrecision)

        Encoding          _encoding = System.Text.Encoding.ASCII;
        /// <summary>
        /// Reused by every entry and written only inside WriteLog's lock.
        /// </summary>
        byte[]            _buffer;
        bool              _writtingLog = false;

        #endregion Vars
    }
}
