/*
 * Gathers log messages from any thread into in-memory queues, and one background writer thread
 * moves them once a second into a numbered, dated log file and, when a message is within the
 * level, to a text writer. Initialize must run first. It erases old dated files, picks the file
 * number, opens the file, creates a run file whose presence at the next start marks an unclean
 * shutdown, and reads back the last message ID after such a crash. Write only queues lines, and
 * the writer thread starts with the first message once the file is open. Close writes out both
 * file queues, closes the file and deletes the run file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace IxnoZa.Util
{
    public class LogHandler
    {
        /// <summary>
        /// When set, the writer thread calls AddThreadInfo on this instance once, as it starts, so
        /// a subclass can run its own setup on that thread.
        /// </summary>
        public static LogHandler _loghandler = null;

        /// <summary>
        /// A message passes a threshold when its level is at or below it. With a threshold of None
        /// (0), Error, Verbose and Debug messages are all turned away.
        /// </summary>
        public enum LogLevels : short
        {
            None = 0,
            Error,
            Verbose,
            Debug
        }

        private const LogLevels defaultLogLevel = LogLevels.Error;
        protected static LogLevels logLevelConsole;
        protected static LogLevels logLevelFile;

        /// <summary>
        /// These hold the current log file. openNextLogFile replaces them, and swLog is written
        /// only under Lock_swLog, which also guards the swap.
        /// </summary>
        protected static FileStream fsLog = null;
        protected static FileStream fsRun = null;
        protected static StreamWriter swLog = null;

        protected static object Lock_swLog = new object();

        /// <summary>
        /// twConsole starts as Console.Out, but the writer thread reads only twConsole2, which
        /// stays null until the TwConsole setter runs. Console output therefore starts only after
        /// TwConsole is assigned.
        /// </summary>
        protected static TextWriter twConsole = Console.Out;
        protected static TextWriter twConsole2 = null;
        protected static string runFile = "";
        protected static bool fromCrash = false;

        /// <summary>
        /// These hold the message ID file. It stays open from Initialize to Close, and WriteMsgID
        /// rewrites its whole content on each call.
        /// </summary>
        private static FileStream fsMsg = null;
        private static StreamWriter swMsg = null;
        private static string lastMsgID = null;
        private static DateTime lastMsgDate = DateTime.MinValue;

        /// <summary>
        /// A value of 0 or less turns off the truncation of console lines in DoWriteLog.
        /// </summary>
        private static int maxConsoleMsgSize = 0;

        public const long MegaByte=1048576;
        private const long MaxFileLenght = 500 * MegaByte; // 500MB ~ 4M lines
        private static int logFileCount = 0;
        /// <summary>
        /// This is a running estimate of the current file's size. It starts from the file's length
        /// when opened and grows by each line's character count plus 3 in the writer thread,
        /// without the date prefix that is added afterwards.
        /// </summary>
        private static long fileLenght = 0;

        public static bool FromCrash
        {
            get { return fromCrash; }
        }

        public static string LastMsgID
        {
            get { return lastMsgID; }
        }

        public static DateTime LastMsgDate
        {
            get { return lastMsgDate; }
        }

        /// <summary>
        /// Setting this also sets twConsole2, which releases the writer thread from its one-second
        /// wait loop. Setting it back to null makes the writer skip console output and leave those
        /// lines queued.
        /// </summary>
        public static TextWriter TwConsole
        {
            get
            {
                return twConsole;
            }
            set
            {
                twConsole = twConsole2 = value;
            }
        }

        /// <summary>
        /// Both overloads pass 0 for the console size, so lines are never truncated, and the
        /// shorter one also passes a StringBuilder that nobody reads.
        /// </summary>
        public static bool Initialize()
        {
            return Initialize(new StringBuilder());
        } 

        public static bool Initialize(StringBuilder WGOn)
        {
            return Initialize(0,WGOn);
        } 
        

        #region log file count

        /// <summary>
        /// Counts the files in the log folder that match "&lt;name&gt;*-????-??-??.log" and carry
        /// today's date, so the next open appends to the highest number instead of starting over at
        /// 1. Only today's date counts, because a file dated yesterday is at least a full day older
        /// than DateTime.Now. With no match the count is 1.
        /// </summary>
        private static void SetlogFileCount()
        {
            string logFile = ConfigHandler.LogFile;
            string logExtension = ".log";
            if (logFile.EndsWith(logExtension))
                logFile = logFile.Remove(logFile.Length - logExtension.Length, logExtension.Length);
            string[] logFiles=Directory.GetFiles(Directory.GetParent(logFile).ToString(),
                logFile.Substring(logFile.LastIndexOfAny(@"\/".ToCharArray())+1)+"*-????-??-??"+logExtension);
            foreach(string iFile in logFiles) {
                int year,month,day;
                // In a name ending in "YYYY-MM-DD.log", the year is the 4 characters starting 14
                // from the end, the month is 2 at 9 and the day is 2 at 6. Digits that form no
                // real date make the DateTime constructor throw, and Initialize's outer handler
                // reports that as a startup failure.
                if(int.TryParse(iFile.Substring(iFile.Length-(10+logExtension.Length),4), out year)
                    && int.TryParse(iFile.Substring(iFile.Length - (5+logExtension.Length), 2), out month)
                    && int.TryParse(iFile.Substring(iFile.Length - (2+logExtension.Length), 2), out day)) {
                        if(DateTime.Now.Subtract(new DateTime(year, month, day)).TotalDays < 1){
                            // only take into account log files made in the last day
                            logFileCount++;
                        }
                }
            }
            if (logFileCount <= 0)
                logFileCount = 1;
        }

        #endregion
        #region open log file

        /// <summary>
        /// If a file is open, closes it and moves to the next number. It then opens
        /// "&lt;name&gt;-&lt;count&gt;" through FileHandler.DatedFileName in append mode. While the
        /// file found there already exceeds MaxFileLenght, it closes it and tries the next number.
        /// For example, if number 3 already holds 600 MB, the loop ends on number 4.
        /// </summary>
        private static void openNextLogFile()
        {
            if (fsLog!=null)
            {
                try
                {
                    fsLog.Close();
                }
                catch { }
                logFileCount++;
            }
            // Starting above the limit makes the loop body run at least once.
            fileLenght = Int64.MaxValue;
            while (fileLenght > MaxFileLenght)
            {
                string logFile = ConfigHandler.LogFile;
                string logExtension = ".log";
                if (logFile.EndsWith(logExtension))
                    logFile = logFile.Remove(logFile.Length - logExtension.Length, logExtension.Length);
                fsLog = new FileStream(FileHandler.DatedFileName(logFile + "-" + logFileCount, logExtension), FileMode.Append, FileAccess.Write);
                swLog = new StreamWriter(fsLog);
                // AutoFlush is off because the writer thread flushes once per pass, after writing
                // a whole batch.
                swLog.AutoFlush = false;
                fileLenght = swLog.BaseStream.Length;
                if (fileLenght > MaxFileLenght)
                {
                    logFileCount++;
                    try
                    {
                        fsLog.Close();
                    }
                    catch { }
                }
            }
        }

        #endregion

        /// <summary>
        /// Each step that fails (log file, run file, ID file) shows its own message box on a
        /// background thread and does not stop the others, so startup goes on with what succeeded.
        /// WGOn receives a timestamped line for each step. Only an exception that escapes the inner
        /// handlers makes the result false, after the pending box threads are aborted.
        /// </summary>
        public static bool Initialize(int maximumConsoleMsg, StringBuilder WGOn)
        {
            bool result = true;
            List<Thread> checkThreads = new List<Thread>();
            // Any messages queued before this call are dropped here.
            ListLog.Clear();
            ListLog2.Clear();
            try
            {
                // Both thresholds are fixed at Error here, whatever the configuration.
                logLevelConsole = LogLevels.Error;
                logLevelFile = LogLevels.Error;
                maxConsoleMsgSize = maximumConsoleMsg;

                try
                {
                    FileHandler.EraseOldDatedFiles(ConfigHandler.LogFile, ".log");
                    WGOn.Append(Environment.NewLine + " LogHandler.FileHandler.EraseOldDatedFiles at " + DateTime.Now.ToString("HH:mm:ss fff"));
                }
                catch { }

                SetlogFileCount();

                // create logs file
                try
                {
                    // On failure, fsLog and swLog are left null below, and the writer thread is
                    // never started, since DoWriteLog checks swLog before starting it.
                    openNextLogFile();
                    WGOn.Append(Environment.NewLine + " LogHandler.openNextLogFile at " + DateTime.Now.ToString("HH:mm:ss fff"));
                }
                catch (Exception ex)
                {
                    try
                    {
                        if (fsLog != null)
                        {
                            fsLog.Close();
                        }
                    }
                    catch
                    {
                    }
                    fsLog = null;
                    swLog = null;
                    string startupMsg = "Failed to create the log file. Log entries will be written only to the screen! " +
                    "It is advised to stop the application and try to fix this problem, or subsequent errors or crashes " +
                    "may not be traceable." + Environment.NewLine + Environment.NewLine +
                    "Error: " + ex.Message;

                    // The thread is a background thread, so the box neither blocks startup nor
                    // keeps the process alive on exit.
                    Thread checkStartupErrorThread = new Thread(new ParameterizedThreadStart(ShowStartupError));
                    checkThreads.Add(checkStartupErrorThread);
                    checkStartupErrorThread.IsBackground = true;
                    checkStartupErrorThread.Start(startupMsg);
                }

                // create run file
                runFile = ConfigHandler.RunFile;
                // Close deletes the run file. If the file is still there at startup, the previous
                // run ended without reaching Close.
                if (RunExists()) fromCrash = true;
                else fromCrash = false;
                try
                {
                    // The file is created and closed at once, because only its existence is
                    // checked.
                    fsRun = new FileStream(runFile, FileMode.Create, FileAccess.Write);
                    fsRun.Close();
                }
                catch (Exception ex)
                {
                    string startupMsg = "Failed to create the runfile. It is advised to stop the application " +
                    "and try to fix this problem, or a unclean shutdown may go unnoticed." +
                    Environment.NewLine + Environment.NewLine + "Error: " + ex.Message;

                    Thread checkStartupErrorThread = new Thread(new ParameterizedThreadStart(ShowStartupError));
                    checkThreads.Add(checkStartupErrorThread);
                    checkStartupErrorThread.IsBackground = true;
                    checkStartupErrorThread.Start(startupMsg);
                }
                WGOn.Append(Environment.NewLine + " LogHandler Created the run file at " + DateTime.Now.ToString("HH:mm:ss fff"));

                // create message ID file
                if (ConfigHandler.MessageIDFile.Length > 0)
                {
                    try
                    {
                        string msgIDFile = ConfigHandler.MessageIDFile;
                        // The last ID is read back only after a crash. Otherwise FileMode.Create
                        // below empties the file, and lastMsgID keeps its current value.
                        if (fromCrash && File.Exists(msgIDFile))
                        {
                            fsMsg = new FileStream(msgIDFile, FileMode.Open, FileAccess.Read);
                            StreamReader sr = new StreamReader(fsMsg);
                            lastMsgID = sr.ReadToEnd();
                            lastMsgDate = File.GetLastWriteTime(msgIDFile);
                            sr.Close();
                            fsMsg.Close();
                        }

                        fsMsg = new FileStream(msgIDFile, FileMode.Create, FileAccess.Write);
                        swMsg = new StreamWriter(fsMsg);
                    }
                    catch (Exception ex)
                    {
                        if (fsMsg != null)
                            fsMsg.Close();
                        fsMsg = null;
                        swMsg = null;
                        string startupMsg = "Failed to create the ID recording file. It is advised to stop the application " +
                            "and try to fix this problem, or recovery from subsequent crashes may not be possible." +
                            Environment.NewLine + Environment.NewLine + "Error: " + ex.Message;

                        Thread checkStartupErrorThread = new Thread(new ParameterizedThreadStart(ShowStartupError));
                        checkThreads.Add(checkStartupErrorThread);
                        checkStartupErrorThread.IsBackground = true;
                        checkStartupErrorThread.Start(startupMsg);
                    }
                }
                WGOn.Append(Environment.NewLine + " LogHandler Created MessageIDFile file at " + DateTime.Now.ToString("HH:mm:ss fff"));
            }
            catch (Exception ex)
            {
                // kill all the started threads
                foreach (Thread thread in checkThreads)
                    if (thread.IsAlive)
                        thread.Abort();
                MessageBox.Show("Failed to start the logging subsystem:" + Environment.NewLine + ex.Message +
                    Environment.NewLine + "Quitting...", "Logging Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns true when the level is within either threshold. For example, with the console at
        /// Error and the file at Debug, a Verbose message returns true.
        /// </summary>
        public static bool IsLevelEnabled(LogLevels level)
        {
            return (level <= logLevelConsole) || !(level > logLevelFile);
        }

        /// <summary>
        /// logLevelFile is passed as the threshold, but DoWriteLog uses it only to decide whether
        /// the line also goes to the console queue. The file queue takes every non-empty message.
        /// </summary>
        public static void Write(LogLevels messageLevel, string message)
        {
            //Log message
            DoWriteLog(logLevelFile, messageLevel, message, false);
        }

        public static void WriteForceToFile(LogLevels messageLevel, string message)
        {
            DoWriteLog(logLevelFile,  messageLevel, message, true);
        }

        /// <summary>
        /// Writes synchronously to Console.Out and bypasses the queues and the file, filtered by
        /// the console threshold. Any exception is swallowed, so a failing console never reaches
        /// the caller.
        /// </summary>
        public static void WriteFailsafe(LogLevels messageLevel, string message)
        {
            try
            {
                DoWrite(Console.Out, logLevelConsole, messageLevel, message, false);
            }
            catch
            {
            }
        }

        public static bool RunExists()
        {
            bool result=File.Exists(runFile);
            return result;
        }

        /// <summary>
        /// Replaces the file's content with msgID. It seeks to the start, writes, flushes, then
        /// truncates at the current position, so a shorter ID leaves no tail: after "12345",
        /// writing "99" would otherwise read "99345". It does nothing when the ID file couldn't be
        /// opened.
        /// </summary>
        public static void WriteMsgID(string msgID)
        {
            if (fsMsg == null)
                return;

            fsMsg.Seek(0, SeekOrigin.Begin);
            swMsg.Write(msgID);
            swMsg.Flush();
            fsMsg.SetLength(fsMsg.Position);
            lastMsgDate = File.GetLastWriteTime(ConfigHandler.MessageIDFile);
        }

        public virtual void AddThreadInfo()
        { }

        /// <summary>
        /// The match is case-sensitive, and any other string, including "error", gives
        /// defaultLogLevel (Error).
        /// </summary>
        private static LogLevels ConvertLevel(string levelStr)
        {
            LogLevels level;
            switch (levelStr)
            {
                case ("None"):
                    level = LogLevels.None;
                    break;
                case ("Error"):
                    level = LogLevels.Error;
                    break;
                case ("Verbose"):
                    level = LogLevels.Verbose;
                    break;
                case ("Debug"):
                    level = LogLevels.Debug;
                    break;
                default:
                    level = defaultLogLevel;
                    break;
            }
            return level;
        }

        /// <summary>
        /// The thread name is added only when the threshold is Verbose or higher and the thread has
        /// a name. The writer object is locked so lines from different threads don't interleave,
        /// and the writer thread takes the same kind of lock when it writes to the console.
        /// </summary>
        private static void DoWrite(TextWriter output, LogLevels currentLevel, LogLevels messageLevel, string message, bool force)
        {
            if (output == null)
            {
                return;
            }

            if ((messageLevel> currentLevel) && !force)
            {
                return;
            }



            string threadName = "";
            if ((currentLevel >= LogLevels.Verbose) && (Thread.CurrentThread.Name!=null))
            {
                threadName = " - "+Thread.CurrentThread.Name;
            }
            DateTime time = DateTime.Now;

            string toWrite = time.ToString() + " " + time.Millisecond +
                threadName+": " + message;

            lock (output)
            {
                output.WriteLine(toWrite);
            }
        }

        /// <summary>
        /// Only queues a "FLUSH" marker line. The real flush happens on the writer thread's next
        /// pass, and nothing is queued when no file is open.
        /// </summary>
        public static void Flush()
        {
            if (swLog == null)
            {
                return;
            }

            WriteForceToFile(LogLevels.Error, "FLUSH");
        }

        /// <summary>
        /// Takes lockListLog before Lock_swLog. The writer thread never holds both at once, so the
        /// two don't deadlock. ListLog2 is drained before ListLog because it holds the older lines.
        /// Console queues are not written out. Setting swLog to null makes the writer skip file
        /// writes from then on, and deleting the run file keeps the next start from reporting a
        /// crash.
        /// </summary>
        public static void Close()
        {
            lock (lockListLog)
            {
                lock (Lock_swLog)
                {
                    if (swLog != null)
                    {
                        while (ListLog2.Count > 0)
                        {
                            swLog.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss fff") + " - " + ListLog2.Dequeue());
                        }
                        while (ListLog.Count > 0)
                        {
                            swLog.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss fff") + " - " + ListLog.Dequeue());
                        }
                        swLog.Close();
                        swLog = null;
                    }
                }
            }
            if (ConfigHandler.MessageIDFile.Length>0 && swMsg!=null)
            {
                swMsg.Close();
            }
            try
            {
                File.Delete(runFile);
            }
            catch{ }
        }

        /// <summary>
        /// These are double buffers. Callers add to ListLog and OutPutList under lockListLog, and
        /// the writer swaps them with the "2" queues and drains those outside the lock. tempListLog
        /// is only the scratch slot for the swap.
        /// </summary>
        static object lockListLog = new object();
        static Queue<string> ListLog = new Queue<string>();
        static Queue<string> ListLog2 = new Queue<string>();
        static Queue<string> tempListLog = null;
        static Queue<string> OutPutList = new Queue<string>();
        static Queue<string> OutPutList2 = new Queue<string>();

        /// <summary>
        /// Every non-empty message is queued for the file, prefixed with the time and the calling
        /// thread's name. The first message that arrives while a file is open starts the writer
        /// thread, and uDoWriteLog keeps a second one from starting. Only messages within
        /// currentLevel are also queued for the console, cut to maxConsoleMsgSize: with 10, a
        /// 15-character message becomes its first 10 characters plus "...".
        /// </summary>
        private static void DoWriteLog(LogLevels currentLevel, LogLevels messageLevel, string message, bool force)
        {
            if (string.IsNullOrEmpty(message))
                return;

            DateTime time = DateTime.Now;

            string toWrite = time.ToString("HH:mm:ss fff") + " - " +
                System.Threading.Thread.CurrentThread.Name + ": " + message;
            lock (lockListLog)
            {
                toWrite = DateTime.Now.ToString("HH:mm:ss fff") + " - " + toWrite;
                ListLog.Enqueue(toWrite);
                if (uDoWriteLog && swLog != null)
                {
                    Thread thread;
                    thread = new Thread(new ParameterizedThreadStart(DoWriteLog));
                    thread.Start();
                    uDoWriteLog = false;
                }

                if (messageLevel > currentLevel)
                {
                    return;
                }
                if ((maxConsoleMsgSize > 0) && (message.Length > maxConsoleMsgSize))
                {
                    message = message.Remove(maxConsoleMsgSize) + "...";
                }
                toWrite = time.ToString("HH:mm:ss fff") + " : " + message;
                OutPutList.Enqueue(toWrite);
            }
        }

        /// <summary>
        /// True while no writer thread runs. The writer's catch sets it back to true, so the next
        /// message starts a new writer.
        /// </summary>
        static bool uDoWriteLog = true;
        /// <summary>
        /// This is the writer thread's loop. It waits until twConsole2 is set, which holds back
        /// file output as well, and then on each pass it swaps in the filled queues, writes the
        /// console lines, writes the file lines, flushes, rolls to a new file once the estimate
        /// passes the limit, and sleeps one second. An exception that escapes ends the thread.
        /// </summary>
        private static void DoWriteLog(Object obj)
        {
            string msgTxt;
            try
            {
                Thread.CurrentThread.Name = "DoWriteLog (" + Thread.CurrentThread.GetHashCode() + ")";
                Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
                if(_loghandler!=null)
                {
                    _loghandler.AddThreadInfo();
                }
                msgTxt = null;
                while (twConsole2 == null)
                {
                    Thread.Sleep(1000);
                }
                while (true)
                {
                    lock (lockListLog)
                    {
                        // A queue is swapped only once the writer's side is empty, so lines left
                        // from an earlier pass are written before newer ones.
                        if (ListLog2.Count <= 0)
                        {
                            tempListLog = ListLog2;
                            ListLog2 = ListLog;
                            ListLog = tempListLog;
                        }
                        if (OutPutList2.Count <= 0)
                        {
                            tempListLog = OutPutList2;
                            OutPutList2 = OutPutList;
                            OutPutList = tempListLog;
                        }
                    }

                    while (true)
                    {
                        if (twConsole2 == null)
                        {
                            break;
                        }
                        if (OutPutList2.Count <= 0)
                        {
                            break;
                        }
                        msgTxt = OutPutList2.Dequeue();
                        if (msgTxt == null)
                        {
                            break;
                        }


                        try
                        {
                            TextWriter output;
                            output = twConsole2;
                            lock (output)
                            {
                                twConsole2.WriteLine(msgTxt);
                            }
                        }
                        catch (Exception)
                        {
                            // If the configured writer throws, the line goes to Console.Out
                            // instead, so it is not lost.
                            lock (Console.Out)
                            {
                                Console.Out.WriteLine(msgTxt);
                            }
                        }
                    }

                    while (true)
                    {
                        if (ListLog2.Count <= 0)
                        {
                            break;
                        }
                        msgTxt = ListLog2.Dequeue();
                        if (msgTxt == null)
                        {
                            break;
                        }

                        lock (Lock_swLog)
                        {
                            // The added 3 counts the line's separators on top of its characters.
                            // The size limit is checked against this estimate, not the real stream
                            // length.
                            fileLenght += msgTxt.Length+3;
                            msgTxt = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss fff") + " - " + msgTxt;
                            if (swLog != null)
                            {
                                swLog.WriteLine(msgTxt);
                            }
                        }
                    }

                    lock (Lock_swLog)
                    {
                        if (swLog != null)
                        {
                            swLog.Flush();
                        }

                        // The rollover runs under Lock_swLog, so Close cannot write to a writer
                        // that is being replaced.
                        if (fileLenght > MaxFileLenght)
                        {
                            openNextLogFile();
                        }
                    }

                    Thread.Sleep(1000);
                }
            }
            catch
            {
                lock (lockListLog)
                {
                    uDoWriteLog = true;
                    Thread.CurrentThread.Priority = ThreadPriority.Normal;
                }
            }
        }

        /// <summary>
        /// This runs on its own background thread, one per failed startup step.
        /// </summary>
        private static void ShowStartupError(Object errorMsg)
        {
            MessageBox.Show((string)errorMsg, "Logging Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
