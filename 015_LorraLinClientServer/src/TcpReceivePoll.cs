/*
 * Reads incoming data for many TcpClient connections on one shared thread. Clients register
 * through AddReceiver. Poll gathers the sockets of live clients and waits on them with
 * Socket.Select, then calls each readable client's Receive into one shared buffer and passes the
 * byte count to Process. Run repeats Poll while _active is set and sleeps 100 ms whenever a round
 * delivers nothing. The receiver list's SyncRoot guards the list, the socket cache and the thread
 * field. ThreadType decides whether the thread follows the first and last receiver or runs only
 * through StartPollThread and StopPollThread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
    public class TcpReceivePoll : ITcpReceiver
    {
        /// <summary>
        /// Registered clients; its SyncRoot also guards _socketMap and _thread.
        /// </summary>
        private readonly RareWriteList<TcpClient> _receivers = new RareWriteList<TcpClient>();
        /// <summary>
        /// Cache from socket to owning client, filled by Poll and pruned by RemoveReceiver, so most
        /// lookups skip a scan of _receivers.
        /// </summary>
        private readonly Dictionary<Socket, TcpClient> _socketMap = new Dictionary<Socket, TcpClient>();
        private Thread _thread;
        private ThreadTypes _threadType;
        /// <summary>
        /// One 262,144-byte buffer (0x40000) reused for every Receive; the next readable socket
        /// overwrites it.
        /// </summary>
        private byte[] _buffer = new byte[0x40000];
        private Log.Level _logStartAndStop = Log.Level.Trace;
        /// <summary>
        /// Volatile because StartPollThread_internal and StopPollThread_internal set it while Run
        /// and Poll read it on the poll thread.
        /// </summary>
        private volatile bool _active;
        private string _threadName = "TcpReceivePoll Thread";
        private bool _traceLogging;
        private long _warningSwTicks = long.MaxValue;
        /// <summary>
        /// Stopwatch-tick threshold for the whole-round warning in Poll; at long.MaxValue no round
        /// can exceed it.
        /// </summary>
        private long _warningSwTicksAllClients = long.MaxValue;

        public bool Active
        {
            get { return _active; }
        }

        public string ThreadName
        {
            get { return _threadName; }
            set { _threadName = value; }
        }

        public string ThreadNameWithThreadId
        {
            // Takes the id of whichever thread reads it, which is not necessarily the poll thread.
            get { return ThreadName + " #" + Thread.CurrentThread.ManagedThreadId; }
        }

        public int BufferSize
        {
            get { return _buffer.Length; }
            // Replaces the buffer outright; no data is carried over.
            set { _buffer = new byte[value]; }
        }

        public ThreadTypes ThreadType
        {
            get { return _threadType; }
            set { _threadType = value; }
        }

        public Log.Level LogStartAndStop
        {
            get { return _logStartAndStop; }
            set { _logStartAndStop = value; }
        }

        public bool TraceLogging
        {
            get { return _traceLogging; }
            set { _traceLogging = value; }
        }

        public long WarningSwTicks
        {
            get { return _warningSwTicks; }
            set { _warningSwTicks = value; }
        }

        public long WarningSwTicksAllClients
        {
            get { return _warningSwTicksAllClients; }
            set { _warningSwTicksAllClients = value; }
        }

        public bool IsShared
        {
            // Always true: one instance serves many clients.
            get { return true; }
        }

        public string Name
        {
            get { return _threadName; }
        }

        public void AddReceiver(TcpClient receiver)
        {
            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                // A duplicate only draws a warning, so each client appears once.
                if (_receivers.Contains(receiver))
                    Log.Warning("TcpClient [{0}] was already present on TcpReceivePoll.", receiver.Name);
                else
                    _receivers.Add(receiver);
                // Only AutoStartAndStop starts the thread here, and only when none is running, so
                // the first receiver starts it.
                if (_threadType == ThreadTypes.AutoStartAndStop && _thread == null)
                {
                    StartPollThread_internal();
                }
            }
        }

        public bool RemoveReceiver(TcpClient receiver)
        {
            var removed = false;
            var stop = false;

            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                removed = _receivers.Remove(receiver);
                // The cache is keyed by socket, so its entry is found through the client's .NET
                // TcpClient; without one, no cache entry is removed.
                if (receiver.DotNetTcpClient != null)
                    _socketMap.Remove(receiver.DotNetTcpClient.Client);

                // The thread stops when the last receiver leaves. The join happens after the
                // lock is released.
                if (_receivers.Count == 0 && _threadType == ThreadTypes.AutoStartAndStop && _thread != null)
                {
                    stop = true;
                }
            }

            if (stop)
            {
                // Poll takes the same lock, so joining while holding it could stall the poll
                // thread for the whole 10 s wait.
                StopPollThread_internal();
                // A receiver added while the thread was stopping gets a new thread.
                using (Safe.LockInternal(_receivers.SyncRoot))
                {
                    if (_receivers.Count > 0 && _threadType == ThreadTypes.AutoStartAndStop && _thread == null)
                        StartPollThread_internal();
                }
            }

            return removed;
        }

        public bool ContainsReceiver(TcpClient receiver)
        {
            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                return _receivers.Contains(receiver);
            }
        }

        public bool Poll()
        {
            // Only sockets of clients that have a .NET client, are connected and are not stopped
            // are gathered, and each one's cache entry is refreshed.
            var readableSockets = new List<Socket>();
            Stopwatch sw = Stopwatch.StartNew();
            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                foreach (TcpClient receiver in _receivers)
                {
                    if (receiver.DotNetTcpClient == null)
                        continue;

                    var sock = receiver.DotNetTcpClient.Client;

                    if (!sock.Connected)
                        continue;

                    if (receiver.IsStopped)
                        continue;

                    readableSockets.Add(sock);
                    _socketMap[sock] = receiver;
                }
            }

            if (readableSockets.Count == 0)
            {
                if (_traceLogging)
                    Log.Trace("TcpReceivePoll[{0}] - Socket.Select() - No readableSockerts", ThreadNameWithThreadId);
                // With no sockets, Run sleeps 100 ms before the next round.
                return false;
            }

            // The thread leaves deadlock monitoring before Select, which can block for up to
            // 2,000,000 microseconds (2 s) when no socket is ready.
            DeadlockMonitor.RemoveCurrentThread();
            // Select prunes both lists in place: readableSockets keeps the sockets with data and
            // acceptableSockets the ones with an error. The error list feeds only the trace line
            // below.
            var acceptableSockets = new List<Socket>(readableSockets);
            int numReadable = readableSockets.Count;

            using (ThreadTracker.StartWaitGuardian("TcpReceivePoll - Socket.Select"))
                Socket.Select(readableSockets, null, acceptableSockets, 2000000);

            if (_traceLogging)
            {
                if (readableSockets.Count > 0 || acceptableSockets.Count > 0)
                {
                    string activePreString = null;
                    if (!_active)
                        activePreString = " NOT active -";
                    Log.Trace("TcpReceivePoll[{0}] -{1} Socket.Select( sockets with data: {2}/{3}, sockets with error: {4} )",
                        ThreadNameWithThreadId, activePreString, readableSockets.Count, numReadable, acceptableSockets.Count);
                }
            }

            // A timeout with nothing readable ends the round; error sockets get no further
            // handling here.
            if (readableSockets.Count == 0)
                return false;

            DeadlockMonitor.NotifyCurrentThreadAlive();

            // Ticks spent gathering and in Select; the warning below subtracts this to report
            // processing time.
            long startStopWatchTicks = sw.ElapsedTicks;
            bool anyReceived = false;

            for (int i = 0; i < readableSockets.Count; i++)
            {
                Socket sock = readableSockets[i];

                try
                {
                    // Checked per socket, so a stop takes effect mid-round and the remaining
                    // readable sockets are not read.
                    if (!_active)
                    {
                        if (_traceLogging)
                            Log.Trace("TcpReceivePoll[{0}] - NOT active - Aborted.", ThreadNameWithThreadId);
                        return false;
                    }

                    Stopwatch receiveSw = Stopwatch.StartNew();

                    TcpClient receiver;
                    using (Safe.LockInternal(_receivers.SyncRoot))
                    {
                        if (!_socketMap.TryGetValue(sock, out receiver))
                        {
                            // If we didn't find the TcpClient in our cache, do the slow find using all receivers
                            foreach (TcpClient r in _receivers)
                            {
                                if (r.DotNetTcpClient != null && r.DotNetTcpClient.Client == sock)
                                {
                                    receiver = r;
                                    _socketMap[sock] = r;
                                    break;
                                }
                            }
                        }
                    }

                    // A socket whose client was removed between Select and this point finds no
                    // receiver and is skipped.
                    if (receiver == null)
                    {
                        if (_traceLogging)
                        {
                            try
                            {
                                Log.Trace("TcpReceivePoll[{0}] - Receiver not found for socket '{1}'.", ThreadNameWithThreadId, sock.LocalEndPoint);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        continue;
                    }

                    // Receive fills the shared buffer and returns the byte count; on zero, nothing
                    // reaches Process.
                    var receivedBytesInt = receiver.Receive(this, _buffer);

                    if (_traceLogging)
                        Log.Trace("TcpReceivePoll[{0}] - [{1}].Receive() - received {2:N0} bytes", ThreadNameWithThreadId, receiver.Name, receivedBytesInt);


                    long receiveSwTicks = receiveSw.ElapsedTicks;

                    if (receivedBytesInt == 0)
                        continue;

                    // Process gets the buffer with the count; for example, 1,200 bytes read gives
                    // ProcessArgs(_buffer, 1200), and only those first bytes are new.
                    receiver.Process(new TcpClient.ProcessArgs(_buffer, receivedBytesInt));
                    anyReceived = true;
                }
                catch (Exception e)
                {
                    // An exception from one client is logged and the loop moves on to the next
                    // socket.
                    Log.Error("Error processing received data: " + Print.PrintException(e) + Environment.NewLine + "Data: " + new System.Text.ASCIIEncoding().GetString(_buffer));
                }
            }

            long receivedStopWatchTicks = sw.ElapsedTicks;
            // Example: with a threshold of 1,000,000 ticks, a round of 300,000 ticks in select and
            // 900,000 in processing totals 1,200,000 and logs a warning.
            if (receivedStopWatchTicks > _warningSwTicksAllClients)
            {
                Log.Warning("TcpReceivePoll processing took {0} + {1} for {2:N0} clients (select + process).",
                    Print.PrintStopwatchTimeInTicks(receivedStopWatchTicks - startStopWatchTicks),
                    Print.PrintStopwatchTimeInTicks(startStopWatchTicks), readableSockets.Count);
            }

            // True only if some client received bytes; false makes Run sleep 100 ms.
            return anyReceived;
        }

        public Thread StartPollThread()
        {
            // Manual start and stop are allowed only with ManualStarting; every other type throws.
            if (_threadType != ThreadTypes.ManualStarting)
                throw new InvalidOperationException("TcpReceivePoll.StartPollThread() should not be called with ThreadType=" + _threadType);

            return StartPollThread_internal();
        }

        public void StopPollThread()
        {
            if (_threadType != ThreadTypes.ManualStarting)
                throw new InvalidOperationException("TcpReceivePoll.StopPollThread() should not be called with ThreadType=" + _threadType);

            StopPollThread_internal();
        }

        public override string ToString()
        {
            return "TcpReceivePoll [" + _threadName + "]";
        }

        private Thread StartPollThread_internal()
        {
            // A second start is refused with a critical log and an exception while a thread is
            // still assigned.
            if (_thread != null)
            {
                string msg = string.Format("Thread was already assigned at TcpReceivePoll.StartPollThread_internal() - Name={0}", _threadName);
                Log.CriticalError(msg);
                throw new ApplicationException(msg);
            }

            // _active is set before Start so that Run's loop sees true on entry.
            _active = true;
            _thread = new Thread(Run);
            if (_threadName != null && _thread.Name == null)
                _thread.Name = _threadName + " #" + _thread.ManagedThreadId;
            if (_logStartAndStop != Log.Level.DisableEntry)
                Log.Write(_logStartAndStop, "Starting '{0}' TcpReceivePoll thread", _thread.Name);
            _thread.Start();

            return _thread;
        }

        private void StopPollThread_internal()
        {
            if (_logStartAndStop != Log.Level.DisableEntry && _thread != null)
                Log.Write(_logStartAndStop, "Stopping '{0}' TcpReceivePoll thread", _thread.Name);

            // Cleared first so that Run leaves its loop and Poll abandons its round.
            _active = false;

            Thread thread;
            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                thread = _thread;
                if (thread == null)
                    return;
            }

            // When called from the poll thread itself, the join is skipped, since a thread joining
            // itself would never return.
            if (thread != Thread.CurrentThread)
            {
                // Waits at most 10 s; on timeout only a warning is logged and cleanup still runs.
                if (!thread.Join(10000))
                {
                    Log.Warning("Warning: TcpReceivePoll thread '{0}' could not be terminated after 10s", thread.Name);
                }
            }
            using (Safe.LockInternal(_receivers.SyncRoot))
            {
                DeadlockMonitor.RemoveThread(thread);
                ThreadTracker.RemoveThread(thread);
                // Cleared only if it still refers to the joined thread, which leaves any newer
                // thread in place.
                if (_thread == thread)
                    _thread = null;
            }
        }

        private void Run()
        {
            // Registers the poll thread with ThreadTracker under a label that includes the thread
            // name when one is set.
            if (string.IsNullOrEmpty(_threadName))
                ThreadTracker.AddCurrentThread("TcpReceivePoll.Run()");
            else
                ThreadTracker.AddCurrentThread("TcpReceivePoll.Run() - " + _threadName);
            while (_active)
            {
                try
                {
                    // With no data this round, the thread reports alive and sleeps 100 ms, and the
                    // wait is tracked by ThreadTracker.
                    if (!Poll())
                    {
                        DeadlockMonitor.NotifyCurrentThreadAlive();
                        ThreadTracker.StartWait("TcpReceivePoll - Sleep");
                        Thread.Sleep(100);
                        ThreadTracker.EndWait();
                    }
                }
                catch (Exception ex)
                {
                    var v = ex.Message;
                    ThreadTracker.EndWait();
                    // The loop survives any exception: it is logged and the next round runs.
                    Log.Exception("Error on TcpReceivePoll loop", ex);
                }
            }
            // Unregisters from both trackers once _active turns false.
            ThreadTracker.RemoveCurrentThread();
            DeadlockMonitor.RemoveCurrentThread();
        }
    }
}
