/*
 * Persists securities, sent orders and sent order reports to three text files and reloads them at
 * startup so initial state is available before the server resends it. Dump requests only set flags
 * and restart a ten-minute timer; when it fires, OnDumpTimer snapshots the shared collections
 * under their locks and writes whichever files were flagged. Each file holds an optional
 * session-hash line, an optional timestamp line, one message per line, and a closing End marker.
 * Init queues LoadFiles on the thread pool; each file is parsed line by line into the data
 * managers, and _loaded is signalled when loading ends. OnLogonResp compares the server's session
 * hash with the one read from the files to decide whether feed positions must restart from zero.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using System.IO;
using LorraLin.Common;
using LorraLin.Common.UI;
using IxnoZa.Structures;
using EFMsgs;
using System.Globalization;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using System.Text;
using System.Diagnostics;
using LorraLin.Logging;
using ISecurity = LorraLin.Fix.ISecurity;
using Util = LorraLin.Fix.Util;
using String = System.String;
using Timer = System.Timers.Timer;
using System.Linq;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Shared flags and the session hash are touched by the timer thread, the loader thread and
    /// callers of the SetDump methods.
    /// </summary>
    internal class DatCache
    {
        /// <summary>
        /// Relative paths resolve against the process's current directory, not the executable's
        /// folder.
        /// </summary>
        private const string SECURITYINFO_DAT_FILENAME = @"..\cfg\SecurityInfos.dat";
        private const string SENTORDERS_DAT_FILENAME = @"..\cfg\SentOrders.dat";
        private const string SENTORDERREPORTS_DAT_FILENAME = @"..\cfg\SentOrderReports.dat";
        /// <summary>
        /// Header prefixes and the trailer written by OnDumpTimer and checked by LoadFile; a file
        /// without the End line is treated as truncated and its loaded data is cleared.
        /// </summary>
        private const string SESSION_HASH_PREFIX = "SessionHash=";
        private const string DATETIME_PREFIX = "DateTime=";
        private const string FILE_END = "End";
        /// <summary>
        /// Started or restarted by the SetDump methods and stopped at the start of each dump, so it
        /// fires once per batch of requests rather than on a fixed schedule.
        /// </summary>
        private Timer _dumpTimer;
        private bool _dumpSecurities;
        private bool _dumpRos;
        private bool _dumpRes;
        /// <summary>
        /// Session hash read from the first loaded file's header; it becomes "&lt;MULTIPLE&gt;"
        /// when later files disagree, and OnLogonResp compares it with the server's hash.
        /// </summary>
        private string _datCacheSessionHash;
        public string SecurityStatus { get { return _securityStatus; } set { _securityStatus = value; } }
        /// <summary>
        /// Updated through ref by LoadFile, which sets or appends messages describing the outcome
        /// of each load.
        /// </summary>
        private string _securityStatus = "Not yet initialized";
        private string _sentOrdersStatus = "Not yet initialized";
        private string _sentOrderReportssStatus = "Not yet initialized";
        /// <summary>
        /// Stays unset until LoadFiles finishes, whether it succeeds or fails, so WaitForLoad
        /// callers are not left blocked by an error.
        /// </summary>
        private ManualResetEvent _loaded;

        public DatCache()
        {
            _dumpTimer = new Timer();
            // 10 * 60 * 1000 = 600,000 ms, so data is written ten minutes after the first pending
            // request.
            _dumpTimer.Interval = 10 * 60 * 1000;
            _dumpTimer.Elapsed += OnDumpTimer;

            _loaded = new ManualResetEvent(false);
        }

        internal void Init()
        {
            // Loading runs on a pool thread, so Init returns at once; callers that need the data
            // use WaitForLoad.
            ThreadPool.QueueUserWorkItem(LoadFiles);

            ClientManager.RobotClient.LogonResponse += OnLogonResp;
        }

        public void Close()
        {
            // The timer is only enabled while a dump is pending, so this writes outstanding
            // changes synchronously before shutdown and does nothing otherwise.
            if (_dumpTimer.Enabled)
                OnDumpTimer(null, null);
        }

        /// <summary>
        /// Only the first request in a batch restarts the timer; later requests return early, so a
        /// steady stream of updates cannot keep postponing the write.
        /// </summary>
        public void SetDumpSecurities()
        {
            if (_dumpSecurities)
                return;

            // Unlike orders and reports, securities dumping can be disabled in configuration, in
            // which case the request is dropped.
            if (!Config.Application.SaveToDiskSecurities)
                return;

            _dumpSecurities = true;

            // Stop followed by Start resets the countdown to the full interval.
            _dumpTimer.Stop();
            _dumpTimer.Start();
        }

        /// <summary>
        /// Same batching as SetDumpSecurities, with no configuration check.
        /// </summary>
        public void SetDumpRo()
        {
            if (_dumpRos)
                return;

            _dumpTimer.Stop();
            _dumpTimer.Start();

            _dumpRos = true;
        }

        public void SetDumpRe()
        {
            if (_dumpRes)
                return;

            _dumpTimer.Stop();
            _dumpTimer.Start();

            _dumpRes = true;
        }

        /// <summary>
        /// Timeout is in milliseconds; returns false if loading has not finished in time, or true
        /// at once once it has.
        /// </summary>
        public bool WaitForLoad(int timeout)
        {
            return _loaded.WaitOne(timeout);
        }

        /// <summary>
        /// Also called directly by Close with null arguments.
        /// </summary>
        public void OnDumpTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first so a repeating timer does not fire again while the files are being
            // written.
            _dumpTimer.Stop();

            Stopwatch watch = Stopwatch.StartNew();

            try
            {
                List<IRealOrderItem> roItems;
                List<IUiSecurity> sis;

                // All four locks are held only long enough to copy the order and security lists;
                // file writing then works on the copies without blocking other threads.
                using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, FeedDataMngr.SecuritiesSyncRoot, DataManager.RealOrders.SyncRoot, DataManager.SecuritiesSyncRoot))
                {
                    roItems = new List<IRealOrderItem>(DataManager.RealOrders.Data);
                    sis = new List<IUiSecurity>(FeedDataMngr.AllSecuritiesSorted);
                }

                int securities = 0;

                _dumpTimer.Stop();

                // Flags are captured and cleared together so requests arriving during the write
                // set them again and trigger a later dump.
                bool writeSecurities = _dumpSecurities;
                bool writeRos = _dumpRos;
                bool writeRes = _dumpRes;
                _dumpSecurities = false;
                _dumpRos = false;
                _dumpRes = false;

                DateTime today = DateTime.Today; // .Today is in local time

                // The server's date takes precedence over the local date when a logon response
                // exists, so "today's" orders follow the server calendar.
                if (ClientManager.RobotClient.LastLogonResp != null)
                    today = ClientManager.RobotClient.LastLogonResp.ServerDateTime.Date;

                // FileMode.Create truncates any existing file, so each dump fully replaces the
                // previous contents.
                FileMode fileMode = FileMode.Create;
                FileAccess fileAccess = FileAccess.Write;
                FileShare fileShare = FileShare.Read;
                FileOptions fileOptions = FileOptions.Asynchronous | FileOptions.SequentialScan;

                if (writeSecurities)
                {
                    // If fewer securities are held than the server reports, writing is skipped so
                    // an incomplete snapshot does not replace a previous file; clearing
                    // writeSecurities also keeps them out of the summary log.
                    long serverSecurities = FeedDataMngr.StockInfoTotalCountOnServer;
                    if (sis.Count < serverSecurities)
                    {
                        try
                        {
                            FileInfo file = new FileInfo(SECURITYINFO_DAT_FILENAME);
                            string message;
                            if (file.Exists)
                                message = "Not creating .dat file, keeping existing file.";
                            else
                                message = "Not creating .dat file, no existing file.";

                            writeSecurities = false;
                            Log.Error("Security count {0:N0} is less than {1:N0} expected when connected to '{2}'. {3}", sis.Count, serverSecurities, ClientManager.RobotClient.ServerName, message);

                            goto ContinueRos;
                        }
                        catch (Exception ex)
                        {
                            Log.Exception("Error deleting", ex);
                            goto ContinueRos;
                        }
                    }

                    // File layout: SessionHash= line, DateTime= line in UTC, one security per
                    // line, then End.
                    FileStream securitiesFile = new FileStream(SECURITYINFO_DAT_FILENAME, fileMode, fileAccess, fileShare, 4096, fileOptions);
                    StreamWriter securityWriter = new StreamWriter(securitiesFile);
                    securityWriter.AutoFlush = false;

                    string sessionHash = null;
                    if (ClientManager.RobotClient.LogonResp != null)
                        sessionHash = ClientManager.RobotClient.LogonResp.SessionHash;

                    // A missing logon response writes an empty hash, which LoadFile later reads as
                    // an empty string rather than null.
                    securityWriter.Write(SESSION_HASH_PREFIX);
                    securityWriter.WriteLine(sessionHash);

                    securityWriter.Write(DATETIME_PREFIX);
                    securityWriter.WriteLine(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));


                    ISecurityList fixList = null;

                    // Sorted by position so the file is replayed in feed order when loaded.
                    sis.Sort(CompareSecurityPosition);
                    foreach (IUiSecurity ss in sis)
                    {
                        StockInfoSecurity ssStock = ss.Security as StockInfoSecurity;
                        if (ssStock != null)
                        {
                            securityWriter.WriteLine(new EFSymbolInfoMsg(ssStock.Info).ToString());
                            securities++;
                        }
                        else
                        {
                            FixSecurity fixStock = ss.Security as FixSecurity;
                            if (fixStock != null)
                            {
                                EFFixClient efFixClient = ClientManager.RobotClient.EfFixClient;

                                // One security list object is reused, holding exactly one security
                                // each time, so every FIX security is encoded as its own
                                // single-entry list on its own line.
                                if (fixList == null)
                                    fixList = ClientManager.RobotClient.FixFactory.NewSecurityList();
                                else
                                    fixList.Securities.Clear();

                                fixList.Securities.Add(fixStock.Data);

                                string encoded = efFixClient.FixEncoder.ToString(fixList);

                                // The encoder's trailing newline is removed so WriteLine leaves
                                // exactly one line per record, which LoadFile reads with ReadLine.
                                if (encoded.Length > 0 && encoded[encoded.Length - 1] == '\n')
                                    encoded = encoded.Substring(0, encoded.Length - 1);

                                securityWriter.WriteLine(encoded);
                                securities++;
                            }
                        }
                    }
                    // Written last; its presence tells LoadFile the file was completely written.
                    securityWriter.WriteLine(FILE_END);
                    securityWriter.Flush();
                    securityWriter.Close();
                }

            ContinueRos:
                int ros = 0;
                int res = 0;

                // Orders and reports come from the same items, so both files are written in a
                // single pass, each writer being null unless its file was requested.
                if (writeRos || writeRes)
                {
                    StreamWriter roWriter = null;
                    StreamWriter reWriter = null;
                    if (writeRos)
                    {
                        FileStream roFile = new FileStream(SENTORDERS_DAT_FILENAME, fileMode, fileAccess, fileShare, 4096, fileOptions);
                        roWriter = new StreamWriter(roFile, Encoding.ASCII, 1024 * 1024 * 4, false);
                        roWriter.AutoFlush = false;

                        // Unlike the securities file, these files get a session-hash line only
                        // when a hash exists, and they never get a DateTime line.
                        if (ClientManager.RobotClient.LogonResp != null && ClientManager.RobotClient.LogonResp.SessionHash != null)
                        {
                            roWriter.Write(SESSION_HASH_PREFIX);
                            roWriter.WriteLine(ClientManager.RobotClient.LogonResp.SessionHash);
                        }
                    }

                    if (writeRes)
                    {
                        FileStream reFile = new FileStream(SENTORDERREPORTS_DAT_FILENAME, fileMode, fileAccess, fileShare, 4096, fileOptions);
                        reWriter = new StreamWriter(reFile, Encoding.ASCII, 1024 * 1024 * 4, false);
                        reWriter.AutoFlush = false;

                        if (ClientManager.RobotClient.LogonResp != null && ClientManager.RobotClient.LogonResp.SessionHash != null)
                        {
                            reWriter.Write(SESSION_HASH_PREFIX);
                            reWriter.WriteLine(ClientManager.RobotClient.LogonResp.SessionHash);
                        }
                    }

                    // Ordered by position and then symbol, the same way as securities.
                    roItems.Sort(CompareRoPosition);
                    foreach (IRealOrderItem roItem in roItems)
                    {
                        // Cache only orders from today
                        if (roItem.Date == today)
                        {
                            RealOrder ro = roItem.RealOrder;
                            RealExecReport re = roItem.RealExecReport;

                            if (ro != null)
                            {
                                // The copy receives the original ID, and the report is copied too
                                // so both records carry the same ID; the assignments are made on
                                // the new objects, not on the ones held by the item.
                                if (ro.VirtualOrderID < 0 && ro.OrigVirtualOrderID != 0)
                                {
                                    // Fix orders received from server with OCA related order.VirtualOrderID
                                    ro = new RealOrder(ro);
                                    ro.VirtualOrderID = ro.OrigVirtualOrderID;

                                    if (re != null)
                                    {
                                        re = new RealExecReport(re);
                                        re.VirtualOrderID = ro.VirtualOrderID;
                                    }
                                }

                                // ro is non-null here; the flag check decides which files receive
                                // the record.
                                if (writeRos && ro != null)
                                {
                                    ros++;
                                    roWriter.WriteLine(new EFRealOrderMsg(ro).ToString());
                                }

                                if (writeRes && re != null)
                                {
                                    res++;
                                    reWriter.WriteLine(new EFRealExecReportMsg(re).ToString());
                                }
                            }
                        }
                    }

                    // The End trailers are written only after every item, so an interrupted write
                    // leaves a file that LoadFile rejects as truncated.
                    if (writeRos)
                    {
                        roWriter.WriteLine(FILE_END);
                        roWriter.Flush();
                        roWriter.Close();
                    }
                    if (writeRes)
                    {
                        reWriter.WriteLine(FILE_END);
                        reWriter.Flush();
                        reWriter.Close();
                    }
                }


                // Counts appear only for files actually written; securities skipped because of the
                // count check are omitted.
                Log.Info("Data files written in {0}: {1}", Print.PrintTime(watch.Elapsed),
                    (writeSecurities ? "Securities (" + securities.ToString("N0") + "); " : "")
                    + (writeRos ? "Sent orders (" + ros.ToString("N0") + "); " : "")
                    + (writeRes ? "Sent order reports (" + res.ToString("N0") + "); " : ""));
            }
            catch (Exception ex)
            {
                Log.Exception("DatCache - Error writting security file to disk", ex);
            }
        }

        /// <summary>
        /// Runs on every logon response and takes the security locks so the position reset does not
        /// interleave with feed processing.
        /// </summary>
        private void OnLogonResp(EFFixClient sender, EFSystemLogonResponseMsg resp)
        {
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, DataManager.SecuritiesSyncRoot))
            {
                // An empty server hash or one equal to the hash from the files means cached
                // positions still apply; a "<MULTIPLE>" hash can never match, so a reset follows.
                if (string.IsNullOrEmpty(resp.SessionHash) || _datCacheSessionHash == resp.SessionHash)
                {
                    // All previous securities should still be valid
                    Log.Warning("Server is the same. NOT resetting state data cache. SessionHash: {0}", _datCacheSessionHash);
                    return;
                }

                // State feed needs to be sent all
                FeedDataMngr.LastSymbolPosition = 0;
                // Positions restarting at zero make the feed send every symbol and close price
                // again instead of resuming from the cached point.
                FeedDataMngr.LastClosePxPosition = 0;

                Log.Warning("Server has changed or was restarted. resetting state data cache");
            }
        }

        /// <summary>
        /// Files load in a fixed order: securities, then orders, then reports. The first file with
        /// a header sets _datCacheSessionHash, and later files are compared with it.
        /// </summary>
        private void LoadFiles(object state)
        {
            try
            {
                Stopwatch watch = Stopwatch.StartNew();

                string securityStr;

                // Each group has its own configuration switch; a disabled group is reported in the
                // summary log and leaves its status unchanged.
                if (Config.Application.LoadFromDiskInitialStateSendingSecurities)
                {
                    int securitiesCount = LoadFile(SECURITYINFO_DAT_FILENAME,
                        new object[] { DataManager.BaseVirtualOrders.SyncRoot, FeedDataMngr.SecuritiesSyncRoot, DataManager.SecuritiesSyncRoot },
                        LoadSecurityLine, ClearSecurities, ref _securityStatus);

                    securityStr = string.Format("Read: {0:N0} securities", securitiesCount);
                }
                else
                {
                    securityStr = "Securities read DISABLED";
                }

                string orderStr;

                if (Config.Application.LoadFromDiskInitialStateSendingRosAndRes)
                {
                    // Orders and reports both use ClearSentOrders, so a truncated reports file
                    // also clears orders already loaded from the orders file.
                    int ordersCount = LoadFile(SENTORDERS_DAT_FILENAME,
                        new object[] { DataManager.VirtualOrders.SyncRoot, DataManager.VisibleVirtualOrders.SyncRoot, DataManager.RealOrders.SyncRoot },
                        LoadRoLine, ClearSentOrders, ref _sentOrdersStatus);

                    int orderReportsCount = LoadFile(SENTORDERREPORTS_DAT_FILENAME,
                       new object[] { DataManager.VirtualOrders.SyncRoot, DataManager.BaseVirtualOrders.SyncRoot, DataManager.VisibleVirtualOrders.SyncRoot, DataManager.RealOrders.SyncRoot },
                        LoadReLine, ClearSentOrders, ref _sentOrderReportssStatus);

                    orderStr = string.Format("{0:N0} sent orders and {1:N0} sent order reports", ordersCount, orderReportsCount);
                }
                else
                {
                    orderStr = "sent orders read DISABLED";
                }

                Log.Info("DatCache - Finished loading .dat files. {0}, {1} in {2}.", securityStr, orderStr, Print.PrintTime(watch));
            }
            catch (Exception ex)
            {
                Log.Exception("Unexpected error", ex);
            }

            // Outside the try so waiters are released even after an unexpected error.
            _loaded.Set();
        }

        /// <summary>
        /// Returns the number of lines accepted by parseLineCallback. Returns 0 when the file is
        /// missing, when its session hash differs from the current logon response, or when its date
        /// is rejected. Every lock in lockObjs is held for the whole read. A file without the End
        /// trailer has its data cleared through fileEndFoundCallback, although the count is still
        /// returned.
        /// </summary>
        private int LoadFile(string filename, object[] lockObjs, Func<string, int, bool, string, int> parseLineCallback, Action fileEndFoundCallback, ref string status)
        {
            int count = 0;

            Stopwatch watch = Stopwatch.StartNew();

            try
            {
                FileInfo file = new FileInfo(filename);
                // Checked before taking the locks; the later FileNotFoundException catch handles a
                // file removed between the check and the open.
                if (!file.Exists)
                {
                    status = string.Format("Data cache file '{0}' not found.", filename);
                    return 0;
                }

                using (Safe.LockMulti(lockObjs))
                {
                    FileMode fileMode = FileMode.Open;
                    FileAccess fileAccess = FileAccess.Read;
                    FileShare fileShare = FileShare.Read;
                    FileOptions fileOptions = FileOptions.Asynchronous | FileOptions.SequentialScan;
                    FileStream securitiesFile;
                    try
                    {
                        securitiesFile = new FileStream(filename, fileMode, fileAccess, fileShare, 4096, fileOptions);
                    }
                    catch (FileNotFoundException)
                    {
                        Log.Info("Data cache file '{0}' not found.", filename);
                        return 0;
                    }

                    StreamReader securityReader = new StreamReader(securitiesFile, Encoding.ASCII, false, 4194304, false);
                    int lineNum = 0;
                    string line;
                    string fileSessionHash = null;

                    // The header is optional: if the first line is not a session hash, it stays in
                    // line and is parsed as data in the loop below.
                    line = securityReader.ReadLine();
                    if (line != null && line.StartsWith(SESSION_HASH_PREFIX))
                    {
                        fileSessionHash = line.Substring(SESSION_HASH_PREFIX.Length);
                        // A mismatch between files marks the hash as "<MULTIPLE>" and clears the
                        // client's hash; a match, or the first file seen, passes the hash on to
                        // the client.
                        if (_datCacheSessionHash != null && _datCacheSessionHash != fileSessionHash)
                        {
                            Log.Trace("Multiple SessionHashes found in data cache files: {0} and {1} for '{2}'", _datCacheSessionHash, fileSessionHash, filename);
                            _datCacheSessionHash = "<MULTIPLE>";
                            ClientManager.RobotClient.SessionHash = null;
                        }
                        else
                        {
                            _datCacheSessionHash = fileSessionHash;
                            ClientManager.RobotClient.SessionHash = fileSessionHash;
                            ClientManager.RobotClient.LastSessionHash = fileSessionHash;
                        }

                        line = securityReader.ReadLine();
                        lineNum++;
                    }

                    // True when no logon response has arrived yet, or when it carries the same
                    // hash as the file; false when a logon response exists but the file has no
                    // hash, in which case records load with their positions reset to 0.
                    bool sessionHashMatchOrNotReceived = false;

                    if (ClientManager.RobotClient.LogonResp == null)
                    {
                        sessionHashMatchOrNotReceived = true;
                    }
                    else if (fileSessionHash != null)
                    {
                        // A hash different from the live session rejects the whole file, because
                        // its positions belong to another server session.
                        if (ClientManager.RobotClient.LogonResp.SessionHash == fileSessionHash)
                            sessionHashMatchOrNotReceived = true;
                        else
                        {
                            Log.Info("Different Sessoin hashes on data cache file and logon reponse: '{0}' and '{1}'",
                                fileSessionHash, ClientManager.RobotClient.LogonResp.SessionHash);
                            securityReader.Close();
                            return 0;
                        }
                    }


                    // Only securities files have a timestamp line; orders and reports files go
                    // straight to data lines.
                    if (line != null && line.StartsWith(DATETIME_PREFIX))
                    {
                        string fileTimeStr = line.Substring(DATETIME_PREFIX.Length);
                        DateTime fileTime;
                        // With AssumeUniversal alone the UTC text is converted to local time, so
                        // its date is compared with the local date below.
                        if (!DateTime.TryParse(fileTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out fileTime))
                        {
                            status = string.Format("Could not parse DateTime= line: '{0}'", line);
                            Log.Error(status);
                            securityReader.Close();
                            return 0;
                        }

                        DateTime today = DateTime.Today; // .Today is in local time
                        if (fileTime.Date != today)
                        {
                            status = string.Format("Data cache file '{0}' is from a different date '{1}'. ", filename, fileTimeStr);
                            Log.Warning(status);

                            // Stale files are dropped unless configured to be used anyway, in
                            // which case the warning stays in status and loading continues.
                            if (!Config.Application.UseLoadedSecuritiesAlways)
                            {
                                securityReader.Close();
                                return 0;
                            }
                        }
                        else
                            status = "";
                    }

                    bool fileEndFound = false;

                    // Blank or trailing-space lines still go to the callback; only a trimmed "End"
                    // stops the loop.
                    while (line != null)
                    {
                        if (line.Trim() == FILE_END)
                        {
                            fileEndFound = true;
                            break;
                        }
                        // A line that throws is logged and skipped without adding to count, so one
                        // bad record does not abort the file.
                        try
                        {
                            lineNum++;
                            count += parseLineCallback(line, lineNum, sessionHashMatchOrNotReceived, filename);
                        }
                        catch (Exception ex)
                        {
                            Log.Exception("Unexpected error reading data cache line {0} of '{1}'", ex, lineNum, filename);
                        }

                        line = securityReader.ReadLine();
                    }

                    // Appended to status, which holds an empty string or the date warning when a
                    // DateTime line was read.
                    status += string.Format("Read: {0:N0} data cache items. ", count);

                    int unparsedLines = 0;
                    // Lines after the End marker are counted only for the error log and are never
                    // parsed.
                    line = securityReader.ReadLine();
                    while (line != null)
                    {
                        unparsedLines++;
                        line = securityReader.ReadLine();
                    }

                    if (unparsedLines != 0)
                    {
                        Log.Error("DatCache - Found {0:N0} lines after end of file in '{1}'.", unparsedLines, filename);
                    }

                    securityReader.Close();

                    // A missing End marker means the write was cut short, so everything loaded
                    // from this file is discarded through the callback.
                    if (!fileEndFound)
                    {
                        Log.Error("File end not found on '{0}' after {1:N0} lines read, clearing loaded data.", filename, lineNum);
                        fileEndFoundCallback();
                    }
                }
            }
            catch (Exception ex)
            {
                // Returns the count reached before the error, and skips the completion log.
                Log.Exception("Error loading data cache file '{0}'", ex, filename);
                return count;
            }

            Log.Info("Data cache file '{0}' loaded in {1}. (SessionHash: {2})", filename, Print.PrintTime(watch.Elapsed), _datCacheSessionHash);
            return count;
        }

        /// <summary>
        /// Accepts two line formats told apart by their FIX begin-string prefix with the SOH
        /// delimiter. Returns 0 for a rejected message type or a FIX line that cannot be decoded;
        /// every other line, including lines matching neither prefix and FIX messages of another
        /// type, returns 1.
        /// </summary>
        private int LoadSecurityLine(string line, int lineNum, bool sessionHashMatchOrNotReceived, string filename)
        {
            // EF-format lines must be of type EF14 to be turned into a symbol info record.
            if (line.StartsWith("8=FIX.EF1\x1"))
            {
                EFMsg msg = new EFMsg(line);

                if (msg.MsgType != "EF14")
                {
                    Log.Error("Invalid MsgType ({0}) in line {1} of '{2}'. Contents: {3}", msg.MsgType, lineNum, filename, line);
                    return 0;
                }

                StockInfoUserData userData = new StockInfoUserData();
                // The record is marked as read from the local file before it is passed to the feed
                // manager.
                userData.ReadFromLocalFile = true;

                EFSymbolInfoMsg siMsg = new EFSymbolInfoMsg(msg);
                siMsg.StockInfo.UserData = userData;

                // Position 0 drops the cached feed position when the file's session is not
                // confirmed.
                if (!sessionHashMatchOrNotReceived)
                    siMsg.StockInfo.Position = 0;

                FeedDataMngr.OnSymbolInfo(this, siMsg.StockInfo);
            }
            else if (line.StartsWith("8=FIX.4.4\x1"))
            {
                // The decoder is loaded with the line first; FixReceiver.Decode then builds the
                // message from the decoder's state, so the two calls must stay in this order.
                ClientManager.RobotClient.FixDecoder.Decode(line);

                IMessage msg = FixReceiver.Decode((IFixDecoder)ClientManager.RobotClient.FixDecoder, (IFixFactory)ClientManager.RobotClient.FixFactory);

                if (msg == null)
                {
                    Log.Error("Could not decode FIX Security when reading '{0}' file.", SECURITYINFO_DAT_FILENAME);
                    return 0;
                }

                switch (msg.MsgType)
                {
                    case MsgType.SecurityList:
                        ISecurityList securityList = msg as ISecurityList;
                        // Files written by OnDumpTimer hold one security per list, so the whole
                        // list is passed on once.
                        foreach (ISecurity sec in securityList.Securities)
                        {
                            FeedDataMngr.OnSecurityList(null, new MessageEventArgs<ISecurityList>(securityList, null, 0, 0));
                        }
                        break;
                    default:
                        Log.Error("Unknown Security on '{0}' file. Expected a SecurityList (y), but foun a {1}.", SECURITYINFO_DAT_FILENAME, Util.PrintDescAndValue(msg.MsgType));
                        break;
                }
            }

            return 1;
        }

        /// <summary>
        /// Orders file lines must be of type EF11; accepted orders go to the real-order mapper with
        /// the same position rule as securities.
        /// </summary>
        private int LoadRoLine(string line, int lineNum, bool sessionHashMatchOrNotReceived, string filename)
        {
            EFMsg msg = new EFMsg(line);

            if (msg.MsgType != "EF11")
            {
                Log.Error("Invalid MsgType ({0}) in line {1} of '{2}'. Contents: {3}", msg.MsgType, lineNum, filename, line);
                return 0;
            }

            EFRealOrderMsg roMsg = new EFRealOrderMsg(msg);
            if (!sessionHashMatchOrNotReceived)
                roMsg.RealOrder.Position = 0;

            DataManager.RealOrderMapper.OnRealOrder(null, roMsg);
            return 1;
        }
        /// <summary>
        /// Reports file lines must be of type EF13 and are handed to the mapper's exec-report
        /// handler.
        /// </summary>
        private int LoadReLine(string line, int lineNum, bool sessionHashMatchOrNotReceived, string filename)
        {
            EFMsg msg = new EFMsg(line);

            if (msg.MsgType != "EF13")
            {
                Log.Error("Invalid MsgType ({0}) in line {1} of '{2}'. Contents: {3}", msg.MsgType, lineNum, filename, line);
                return 0;
            }

            EFRealExecReportMsg reMsg = new EFRealExecReportMsg(msg);
            if (!sessionHashMatchOrNotReceived)
                reMsg.RealExecReport.Position = 0;

            DataManager.RealOrderMapper.OnRealExecReport(null, reMsg);
            return 1;
        }

        /// <summary>
        /// Orders by position and then by a culture-sensitive symbol comparison; for example
        /// positions 5 and 3 give 2, so the second security sorts first, and equal positions fall
        /// back to the symbols.
        /// </summary>
        private int CompareSecurityPosition(IUiSecurity a, IUiSecurity b)
        {
            int temp = (int)(a.Position - b.Position);

            if (temp != 0)
                return temp;

            temp = String.Compare(a.Symbol, b.Symbol);
            if (temp != 0)
                return temp;

            return 0;
        }
        /// <summary>
        /// Same ordering as CompareSecurityPosition, applied to order items.
        /// </summary>
        private int CompareRoPosition(IRealOrderItem a, IRealOrderItem b)
        {
            int temp = (int)(a.Position - b.Position);

            if (temp != 0)
                return temp;

            temp = String.Compare(a.Symbol, b.Symbol);
            if (temp != 0)
                return temp;

            return 0;
        }

        /// <summary>
        /// Run through LoadFile's callback when the securities file has no End marker.
        /// </summary>
        private void ClearSecurities()
        {
            DataManager.ClearSecurities(false);
        }
        /// <summary>
        /// Used for both the orders and the reports file, so either one being truncated clears all
        /// real orders.
        /// </summary>
        private void ClearSentOrders()
        {
            DataManager.ClearRealOrders();
        }
    }
}
