/*
 * Reads existing log files into a FrmLogView on a background thread. BackgroundLoaderManager.Load
 * opens the file at once, queues a BackgroundLoader and starts a worker thread if none is running.
 * That thread drains the queue in batches and runs each loader in turn. A loader reads its file
 * line by line, turns each line into a LogEntry with ToLogEntry, and reports progress and entries
 * to the view. ToLogEntry parses the level letters and HH:mm:ss.fff stamp that FileLog writes, so
 * a change to either format needs the same change here.
 */
using System;
using System.IO;

namespace LorraLin.Logging
{
    #region BackgroundLoader
    internal class BackgroundLoader 
    {
        private string                      _filename;
        private FileStream                  _fileStream;
        private BackgroundLoaderManager     _manager;
        private FrmLogView                  _frmLogView;

        public BackgroundLoader(string filename, BackgroundLoaderManager manager, FrmLogView frmLogView)
        {
            _manager = manager;
            _filename = filename;
            _frmLogView = frmLogView;
            // The file is opened here, on the caller's thread, so a missing or locked file throws
            // from BackgroundLoaderManager.Load before anything is queued.
            _fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 16384, FileOptions.Asynchronous | FileOptions.SequentialScan);
        }

        #region ToLogEntry
        /// <summary>
        /// Example: "w 12:34:56.789: disk low" gives Warning, 12:34:56.789 on DateTime's minimum
        /// date, and the text ": disk low". A line with no recognized level letter followed by a
        /// space stays Debug, with time MinValue and its full text.
        /// </summary>
        public static LogEntry ToLogEntry(string line)
        {
            Log.Level level = Log.Level.Debug;
            DateTime time = DateTime.MinValue;

            // parse format: [eiwcdt ] [\d{2}:\d{2}:\d{2}(\.\d{3})?] {\[b (\d+)( \+)?\])? text
            if (line.Length >= 2 && line[1] == ' ') 
            {
                // set the level from the first char
                switch (line[0])
                {
                    case 'i':   level = Log.Level.Info; break;
                    case 'w':   level = Log.Level.Warning; break;
                    case 'e':   level = Log.Level.Error; break;
                    case 'c':   level = Log.Level.CriticalError; break;
                    case 'd':   level = Log.Level.Debug; break;
                    case 't':   level = Log.Level.Trace; break;
                    case ' ':   level = Log.Level.HighestPriority; break;
                }

                if (level != Log.Level.Debug)
                {
                    line = line.Substring(2);

                    // set the timestamp
                    if (line.Length >= 12)
                    {
                        // Only the digit positions are read; the separators at indexes 2, 5 and 8
                        // are not checked.
                        int h0 = (line[0] - '0') * 10 + (line[1] - '0');
                        int m0 = (line[3] - '0') * 10 + (line[4] - '0');
                        int s0 = (line[6] - '0') * 10 + (line[7] - '0');
                        int msec = (line[9] - '0') * 100 + (line[10] - '0') * 10 + (line[11] - '0');

                        // If a field is out of range, the stamp stays in the text and the time
                        // stays MinValue.
                        if (h0 >= 0 && h0 <= 23 && m0 >= 0 && m0 <= 59 && s0 >= 0 && s0 <= 59 && msec >= 0 && msec <= 999)
                        {
                            time = new DateTime(1, 1, 1, h0, m0, s0, msec);
                            line = line.Substring(12);
                        }
                    }
                }
            }

            LogEntry logEntry = new LogEntry(level, time, line);
            return logEntry;
        }
        #endregion
        
        public void Run()
        {
            StreamReader sr = new StreamReader(_fileStream);
            long fileLength = _fileStream.Length;

            while (true)
            {
                string line = null;

                try
                {
                    line = sr.ReadLine();
                    if (line == null) return;

                    // Position belongs to the underlying stream, which the StreamReader reads
                    // ahead in blocks, so progress can run ahead of the lines delivered. An empty
                    // file has already returned above, before this division by a zero length.
                    double progress = (double)_fileStream.Position / (double)fileLength;

                    _frmLogView.SetProgress(progress);
                    LogEntry logEntry = ToLogEntry(line);
                    _frmLogView.AddLogEntry(logEntry);
                }
                catch (Exception)
                {
                    // If ReadLine itself threw, line is still null and nothing is added. Otherwise
                    // the raw line is retried as a plain entry with level 0 and no time, and a
                    // second failure drops it.
                    try
                    {
                        if (!string.IsNullOrEmpty(line)) _frmLogView.AddLogEntry(0, DateTime.MinValue, line);
                    }   
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    #endregion BackgroundLoader

    #region BackgroundManager
    internal class BackgroundLoaderManager 
    {
        private FrmLogView              _frmLogView;
        private bool                    _active = true;
        private System.Threading.Thread _thread = null;
        private System.Collections.Generic.List<BackgroundLoader> _loaders = new System.Collections.Generic.List<BackgroundLoader>();

        public BackgroundLoaderManager(FrmLogView frmLogView)
        {
            _frmLogView = frmLogView;
        }

        public void Load(string filename)
        {
            BackgroundLoader loader = new BackgroundLoader(filename, this, _frmLogView);

            // Locking makes sure only one worker thread runs at a time, however many files are
            // loaded.
            lock(this)
            {
                _loaders.Add(loader);
                if (_thread == null)
                {
                    _thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
                    _thread.Start();
                }
            }
        }

        private void Run()
        {
            // Each pass runs the loaders added since the last pass; the thread ends when none are
            // left.
            while (_active)
            {
                BackgroundLoader[] loaders;
                lock(this)
                {
                    // Clearing _thread under the same lock that Load uses means a Load arriving
                    // after this sees null and starts a new thread, so no queued file is left
                    // unread.
                    if (_loaders.Count == 0) { _thread = null; return; }
                    loaders = _loaders.ToArray();
                    _loaders.Clear();
                }
                // Loaders run outside the lock, so Load can queue files while one is being read.
                // The next pass picks those files up in the order they were added.
                foreach (BackgroundLoader loader in loaders) loader.Run();
            }
        }
    }
    #endregion BackgroundManager
}
