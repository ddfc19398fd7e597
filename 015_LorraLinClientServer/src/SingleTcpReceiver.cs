using System;
using System.Diagnostics;
using System.Threading;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using static LorraLin.Logging.Log;

namespace LorraLin.ClientServer
{
    /// <inheritdoc />
    /// <summary>
    /// Simple single threaded implementation of the <see cref="T:LorraLin.ClientServer.ITcpReceiver" />.
    /// </summary>
    /// <remarks>
    /// Only supports one receiver at a time.
    /// </remarks>
    public class SingleTcpReceiver : ITcpReceiver
    {
        /// <summary>
        /// Default receive buffer of 256 KiB, that is 262,144 bytes per Receive call.
        /// </summary>
        public SingleTcpReceiver() : this(256 * 1024)
        {
        }

        private bool _traceLogging;
        private bool _useProcessThread;
        private volatile bool _processingThreadActive;
        private int _numReadsWithDataAvailable;
        private bool _timeFullloadReceive;
        private ConnectionStatus _status = ConnectionStatus.NotStarted;
        private TcpClient _receiver;
        private byte[] _buffer;
        private Thread _recvThread;
        private ArrayBuilder<byte> _backgroundBuffer = new ArrayBuilder<byte>();
        private int _numReadsWithDataAvailableToFireProcessThread = 10;
        private AutoResetEvent _backgroundRead = new AutoResetEvent(false);

        #region Eventhandling

        /// <inheritdoc />
        public event Deleg<object> ProcessThreadStarted = delegate { };
        /// <inheritdoc />
        public event Deleg<object> ProcessThreadEnded = delegate { };

        #endregion
        
        #region Construction

        public SingleTcpReceiver(int bufferSize)
        {
            _buffer = new byte[bufferSize];
        }

        #endregion

        #region ITcpClient

        /// <inheritdoc />
        public bool IsShared => false;

        /// <inheritdoc />
        public void AddReceiver(TcpClient receiver)
        {
            // Only one receiver is held; a second add throws rather than replacing it.
            if(_receiver != null)
                throw new InvalidOperationException("A receiver is already assigned to this SingleThreadTcpReceiver. Can't assign another.");

            _receiver = receiver;

            if (_traceLogging)
                Log.Trace("SingleTcpReceiver[{0}].AddReceiver( '{1}' )", _threadName, receiver?.Name ?? "<null>");

            //start the sender/receiver thread if it has been created, or is supposed to be created on start.
            if (_recvThread == null)
            {
                switch (_threadType)
                {
                    case ThreadTypes.AutoStartAndStop:
                    case ThreadTypes.AlwaysOn:
                        StartThread_internal();
                        break;
                }
            }
        }

        /// <inheritdoc />
        public bool RemoveReceiver(TcpClient receiver)
        {
            if (!ReferenceEquals(_receiver, receiver))
            {
                if (_traceLogging)
                    Log.Trace("SingleTcpReceiver[{0}].RemoveReceiver( '{1}' ) failed, wrong receiver assigned: '{2}'.", _threadName, receiver?.Name ?? "<null>", _receiver?.Name ?? "<null>");

                return false;
            }

            if (_traceLogging)
                Log.Trace("SingleTcpReceiver[{0}].RemoveReceiver( '{1}' )", _threadName, receiver?.Name ?? "<null>");

            // The thread is only stopped, never started, by this type's receiver changes under
            // AutoStartAndStop.
            if (_threadType == ThreadTypes.AutoStartAndStop)
                StopThread_internal();

            _receiver = null;
            return true;
        }

        /// <inheritdoc />
        public bool ContainsReceiver(TcpClient receiver)
        {
            return ReferenceEquals(_receiver, receiver);
        }

        /// <inheritdoc />
        public bool Active
        {
            get => _status != ConnectionStatus.NotStarted;
            set
            {
                // Any other combination, including setting true while Stopped, only logs an error.
                if (value && _status == ConnectionStatus.NotStarted)
                    StartThread_internal();
                else if (!value && _status == ConnectionStatus.Started)
                    StopThread_internal();
                else
                    Error("Can't set SingleTcpReceiver.Active={0} if Status={1}", value, _status);
            }
        }

        /// <inheritdoc />
        public bool TraceLogging
        {
            get => _traceLogging;
            set => _traceLogging = value;
        }

        #endregion

        #region Thread Naming & Control

        private string _threadName = "SingTcpRecv";
        private ThreadTypes _threadType = ThreadTypes.AutoStartAndStop;

        /// <inheritdoc />
        public string Name => _threadName;

        /// <inheritdoc />
        public string ReceiveThreadName
        {
            get => _threadName;
            set => _threadName = value;
        }

        /// <inheritdoc />
        public ThreadTypes ReceiveThreadType
        {
            get => _threadType;
            set
            {
                // Only AutoStartAndStop is accepted, so AlwaysOn in AddReceiver can never be
                // reached through this setter.
                if(value != ThreadTypes.AutoStartAndStop)
                    throw new ArgumentException($"SingleTcpReceiver ReceiveThreadType = {value} not supported, only AutoStartAndStop is supported.");
                _threadType = value;
            }
        }

        private Level _logStartAndStop = Level.Debug;

        /// <inheritdoc />
        public Level LogStartAndStop
        {
            get => _logStartAndStop;
            set => _logStartAndStop = value;
        }

        private Level _processThreadStartEndLogLevel = Level.Debug;

        /// <summary>
        /// Log level being used when logging start/end of process thread.
        /// </summary>
        public Level ProcessThreadStartEndLogLevel
        {
            get => _processThreadStartEndLogLevel;
            set => _processThreadStartEndLogLevel = value;
        }

        #endregion

        #region Diagnostics
        
        /// <summary>
        /// Controls whether the SingleTcpReceiver is keeping track of how
        /// much time has been spent in full-load receive, e.g. whether 
        /// reads has been returning data as quickly as possible (in a tight 
        /// loop with no thread sleeping) for 5 or 30 seconds.
        /// </summary>
        public bool TimeFullloadReceive
        {
            get => _timeFullloadReceive;
            set => _timeFullloadReceive = value;
        }

        private TimeSpan _fullloadReceiveWarning = new TimeSpan(0, 0, 5);
        private TimeSpan _fullloadReceiveError = TimeSpan.MaxValue;

        /// <summary>
        /// Specifies when to warn that the receiver has been in full-load receive
        /// </summary>
        public TimeSpan FullloadReceiveWarning
        {
            get => _fullloadReceiveWarning;
            set => _fullloadReceiveWarning = value;
        }

        /// <summary>
        /// Specifies when to log an error that the receiver has been in full-load receive
        /// </summary>
        public TimeSpan FullloadReceiveError
        {
            get => _fullloadReceiveError;
            set => _fullloadReceiveError = value;
        }

        #endregion

        #region Background Processing

        /// <summary>
        /// Specifies whether the SingleThreadTcpReceiver should start a
        /// processing thread if we're receiver data too fast to process it
        /// in the same thread as we're receiving on. This supports madly
        /// high throughput servers/clients, when we have a tight loop of
        /// receiving data -> updating objects -> responding with new data,
        /// that goes over the network, is processed by the remote end...
        /// leading to both ends being busy 100% of the time.
        /// </summary>
        /// <remarks>
        /// Can be changed at runtime, but is only considered when returning
        /// data from the <see cref="RunReceiveThread"/>, so changing it will
        /// only take effect after at least a single successful Receive.
        /// </remarks>
        public bool UseProcessThread
        {
            get => _useProcessThread;
            set
            {
                _useProcessThread = value;
                // Resetting when disabled means re-enabling starts counting from zero rather than
                // firing the worker on the first full read.
                if(!_useProcessThread)
                    _numReadsWithDataAvailable = 0; //reset the counter, to avoid hard switches if number is larger than #reads required.
            }
        }

        /// <summary>
        /// How many packages needs to have been received and still have data
        /// available before the receive thread will start a backgorund thread to process the
        /// data being received, to avoid full-load in recv thread.
        /// </summary>
        /// <remarks>
        /// DO not set this value lower than 1, as that will result in the
        /// processing thread IP thread being started even when a normal Process
        /// call is the right thing to do.
        /// </remarks>
        public int NumReadsWithDataAvailableToFireProcessThread
        {
            get => _numReadsWithDataAvailableToFireProcessThread;
            set => _numReadsWithDataAvailableToFireProcessThread = value;
        }

        #endregion
        
        #region Thread main loops

        /// <summary>
        /// Thread loop responsible for doing the actual
        /// receiving of data over the network.
        /// </summary>
        private void RunReceiveThread()
        {
            var thisThread = Thread.CurrentThread;

            // A thread that is not the current _recvThread (for example after a restart replaced
            // it) exits at once without touching status.
            if (!ReferenceEquals(thisThread, _recvThread))
            {
                var recvTmp = _recvThread;
                Error("Can't start SingleThreadTcpReceiver thread '{0}', threadId={1}, expected {2}",
                    _threadName, thisThread.ManagedThreadId, recvTmp?.ManagedThreadId.ToString() ?? "<null>");
                return;
            }

            _status = ConnectionStatus.Started;

            Log.Write(_logStartAndStop, "Started SingleThreadTcpReceiver thread '{0}' / {1}.",
                _threadName, thisThread.ManagedThreadId);

            try
            {
                var threadName = !string.IsNullOrEmpty(_threadName) ? _threadName : "SingTcpRecv";
                using (ThreadTracker.AddCurrentThreadGuardian(threadName))
                {
                    Stopwatch fullloadReceiveTimer = null;
                    bool fullloadReceive = false;

                    // The loop ends once StopThread_internal clears _recvThread or a new
                    // StartThread_internal replaces it with another thread.
                    while (ReferenceEquals(thisThread, _recvThread))
                    {
                        try
                        {
                            int receivedBytes = 0;
                            TcpClient receiver = _receiver;

                            if(receiver != null)
                            {
                                //remove from monitoring while receiving, as we're waiting a lot for the socket
                                DeadlockMonitor.RemoveCurrentThread();
                                Stopwatch receiveTimeUse = null;
                                // Stays long.MinValue when trace logging is off; it is only
                                // printed in trace output.
                                long receiveElapsedTicks = long.MinValue;
                                if (_traceLogging)
                                    receiveTimeUse = Stopwatch.StartNew();

                                receivedBytes = receiver.Receive(this, _buffer);
                                
                                if (receiveTimeUse != null)
                                    receiveElapsedTicks = receiveTimeUse.ElapsedTicks;

                                //re-add to monitoring
                                DeadlockMonitor.NotifyCurrentThreadAlive();

                                // While the worker is active, received data must go into the
                                // background buffer in arrival order, never be processed inline
                                // ahead of buffered bytes.
                                if (!_processingThreadActive)
                                {
                                    ThreadTracker.AddCurrentThread(_threadName);

                                    bool processThreadStarted = false;
                                    if(receiver.DataWasAvailableOnLastRead)
                                    {
                                        //we're receiving at the absolut max reception rate, indicating that we're probably getting bombarded
                                        if (_useProcessThread)
                                        {
                                            _numReadsWithDataAvailable++;
                                            // With the default of 10, ten consecutive reads that
                                            // left data pending switch processing to the worker; a
                                            // value below 1 fires on the first such read.
                                            if (_numReadsWithDataAvailable >= _numReadsWithDataAvailableToFireProcessThread)
                                            {
                                                // The lock orders this append against the worker's
                                                // RemoveRange and the final Clear, which run on
                                                // another thread.
                                                lock (_backgroundBuffer)
                                                {
                                                    AddToBackgroundBuffer(_buffer,0, receivedBytes);
                                                }

                                                if (_traceLogging)
                                                    Log.Trace("SingleTcpReceiver[{1}] - receiver.Receive() received {0:N0} bytes, waited {5}, starting processing thread, added {3} to buffer, now with {4} - NetworkStream.DataAvailable={2}",
                                                        receivedBytes, _threadName, receiver.DataWasAvailableOnLastRead, Print.PrintByteSize(receivedBytes), Print.PrintByteSize(_backgroundBuffer.Length), Print.PrintStopwatchTimeInTicks(receiveElapsedTicks));

                                                //RaiseEvent
                                                ProcessThreadStarted(this);

                                                //start the thread
                                                _processingThreadActive = true;
                                                ThreadPool.QueueUserWorkItem(RunProcessThread);
                                                processThreadStarted = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Not reaching full load state, disabling
                                        _numReadsWithDataAvailable = 0;
                                    }

                                    if (!processThreadStarted)
                                    {
                                        //we can handle the received message here and now.
                                        receiver.Process(new TcpClient.ProcessArgs(_buffer, receivedBytes));

                                        if (_traceLogging)
                                            Log.Trace("SingleTcpReceiver[{1}] - receiver.Receive() received {0:N0} bytes, waited {3}, processing in same thread - NetworkStream.DataAvailable={2}",
                                                receivedBytes, _threadName, receiver.DataWasAvailableOnLastRead, Print.PrintStopwatchTimeInTicks(receiveElapsedTicks));
                                    }
                                }
                                else
                                {
                                    //we're caught in full-load, add to the background array if the process thread is still active
                                    ThreadTracker.AddCurrentThread(_threadName + "/receive");

                                    lock (_backgroundBuffer)
                                    {
                                        //only add to the buffer without checking for full-load status, if
                                        //the process thread wasn't shut down/finished
                                        //while WE were waiting for it go.
                                        if (_processingThreadActive)
                                        {
                                            AddToBackgroundBuffer(_buffer, 0, receivedBytes);
                                            if (_traceLogging)
                                                Log.Trace("SingleTcpReceiver[{1}] - receiver.Receive() received {0:N0} bytes, waited {5}, added {3} to buffer, now with {4} - NetworkStream.DataAvailable={2}",
                                                    receivedBytes, _threadName, receiver.DataWasAvailableOnLastRead, Print.PrintByteSize(receivedBytes), Print.PrintByteSize(_backgroundBuffer.Length), Print.PrintStopwatchTimeInTicks(receiveElapsedTicks));
                                        }
                                        else
                                        {
                                            //Handle the process in the same thread, same as above
                                            receiver.Process(new TcpClient.ProcessArgs(_buffer, receivedBytes));
                                            if (_traceLogging)
                                            {
                                                long processStart = 0;
                                                if (receiveTimeUse != null)
                                                    processStart = receiveTimeUse.ElapsedTicks - receiveElapsedTicks;
                                                Log.Trace("SingleTcpReceiver[{0}] - receiver.Receive() received {1:N0} bytes, waited {2}, processed in same thread in {3} - NetworkStream.DataAvailable={4}",
                                                    _threadName, receivedBytes, Print.PrintStopwatchTimeInTicks(receiveElapsedTicks), Print.PrintStopwatchTimeInTicks(processStart), receiver.DataWasAvailableOnLastRead);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Error("Error in SingleTcpReceiver[{0}] loop: No receiver assigned when running thread.", _threadName);
                            }
                                                        
                            //fullload?
                            if (_timeFullloadReceive)
                            {
                                // receiver is null when no receiver is assigned, so this
                                // dereference throws and is logged by the inner catch each pass.
                                if (receiver.DataWasAvailableOnLastRead && !fullloadReceive)
                                {
                                    fullloadReceive = true;
                                    fullloadReceiveTimer = Stopwatch.StartNew();
                                }
                                else if (!receiver.DataWasAvailableOnLastRead & fullloadReceive)
                                {
                                    if (fullloadReceiveTimer != null)
                                        OnFullload(fullloadReceiveTimer.Elapsed);

                                    fullloadReceive = false;
                                    fullloadReceiveTimer = null;
                                }
                            }

                            // Only an empty read sleeps, so a receiver delivering data
                            // continuously is polled in a tight loop.
                            if ((receivedBytes == 0) && _status == ConnectionStatus.Started)
                            {
                                //nothing received, wait 100 ms before checking again.
                                Thread.Sleep(100);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Exception("Error in SingleThreadTcpReceiver inner loop", e);
                        }
                    }

                    // Reached when this thread was replaced or stopped; when stopped it sets status
                    // Stopping if still Started.
                    if (_recvThread == null)
                        StopThread_internal();
                } //implicit disposing of thread tracking
            }
            catch (Exception e)
            {
                Log.Exception("Error in SingleThreadTcpReceiver receive method", e);
            }

            //Remove thread from tracking, handle thread aborts etc.
            try
            {
                // Only does anything when _recvThread is still set, which after
                // StopThread_internal it normally is not.
                RemoveThreadFromMonitoring();
            }
            catch (Exception e)
            {
                Log.Exception("Unexpected error removing Thread '{0}' / {1} from monitoring.", e, _threadName, thisThread.ManagedThreadId);
            }
            
            // Final status is Stopped, so Active stays true and only the NotStarted state allows a
            // restart through the Active setter.
            if (_recvThread == null)
                _status = ConnectionStatus.Stopped;
            Log.Write(_logStartAndStop, "Stopped SingleThreadTcpReceiver thread '{0}' / {1}.",
                _threadName, Thread.CurrentThread.ManagedThreadId);
        }

        private void AddToBackgroundBuffer(byte[] buffer, int index, int count)
        {
            // Set after appending so a waiting worker always finds the new bytes when it wakes.
            _backgroundBuffer.Append(buffer, index, count);
            _backgroundRead.Set();
        }

        private Thread StartThread_internal()
        {
            // Starting from a non-NotStarted state is logged but still proceeds, replacing
            // _recvThread and so ending any older loop.
            if(_status != ConnectionStatus.NotStarted)
                Error("SingleThreadTcpReceiver thread '{0}' was already active. Starting a new instance. Current status: {1}", _threadName, _status);

            _status = ConnectionStatus.Starting;

            string assignedThreadName = null;

            var recvThread = new Thread(RunReceiveThread);
            _recvThread = recvThread;
            // Reset under the lock so a worker still finishing cannot interleave with the new
            // thread's state.
            lock(_backgroundBuffer)
            {
                _numReadsWithDataAvailable = 0;
                _processingThreadActive = false;
                _backgroundBuffer.Clear();
            }

            //if thread name is manually set, and the thread doesn't have a name already:
            if (_threadName != null &&
                recvThread.Name == null)
            {
                //then set it
                recvThread.Name = _threadName;
                assignedThreadName = _threadName;
            }

            // Passes null for the name when the thread was not named here.
            if (_logStartAndStop != Level.DisableEntry)
                Log.Write(_logStartAndStop, "Starting SingleThreadTcpReceiver thread '{0}'.",
                    assignedThreadName);
            
            recvThread.Start();

            return _recvThread;
        }

        private void StopThread_internal()
        {
            var recvThread = _recvThread;
            // Clearing the field is what ends the receive loop; the thread itself is not joined or
            // interrupted.
            _recvThread = null;

            if (_status == ConnectionStatus.Started)
            {
                // we're running the thread. Log that its ending.
                if(_logStartAndStop != Level.DisableEntry && recvThread != null)
                    Log.Write(_logStartAndStop, "Stopping SingleThreadTcpReceiver thread '{0}'.", recvThread.Name);

                _status = ConnectionStatus.Stopping;
            }

            _backgroundRead.Set();
        }
        
        /// <summary>
        /// Safely remove the thread from any DeadlockMonitor and
        /// ThreadTracker systems.
        /// </summary>
        private void RemoveThreadFromMonitoring()
        {
            var recvThread = _recvThread;
            if(recvThread == null)
                return;

            //both DeadlockMonitor and ThreadTracker handle aborts gracefully.
            DeadlockMonitor.RemoveThread(recvThread);
            ThreadTracker.RemoveThread(recvThread);
        }

        /// <summary>
        /// Logs an error on fullload
        /// </summary>
        /// <param name="elapsed">How long the receiver has run in full-load receive</param>
        private void OnFullload(TimeSpan elapsed)
        {
            // The error level is checked first so an interval past both limits logs once as error;
            // the error default of MaxValue means only warnings by default.
            if (elapsed >= _fullloadReceiveError)
            {
                Error("SingleThreadTcpReceiver ({0}) has received data in full-load for {1} s", _threadName, elapsed.TotalSeconds);
            }
            else if (elapsed >= _fullloadReceiveWarning)
            {
                // With the default of 5 s, a 7 s full-load period logs a warning; periods under 5
                // s log nothing.
                Warning("SingleThreadTcpReceiver ({0}) has received data in full-load for {1} s", _threadName, elapsed.TotalSeconds);
            }
        }

        private void RunProcessThread(object state)
        {
            try
            {
                int delayedEndProcess = 0;

                using (ThreadTracker.AddCurrentThreadGuardian(_threadName+"/process"))
                {
                    // The worker is queued from the receive loop, but the status may have changed
                    // before the pool runs it; the flag is cleared so the receive thread resumes
                    // processing inline.
                    if(_status != ConnectionStatus.Started)
                    {
                        Error("Can't start SingleThreadTcpReceiver thread '{0}'.Current status: {1}", _threadName, _status);
                        _processingThreadActive = false;
                        return;
                    }

                    while (_status == ConnectionStatus.Started)
                    {
                        var receiver = _receiver;
                        if (receiver == null)
                            break;

                        int len = _backgroundBuffer.Length;
                        bool waited = (len == 0);
                        if (len == 0)
                        {
                            // Woken by AddToBackgroundBuffer, or by StopThread_internal when the
                            // receive thread stops.
                            _backgroundRead.WaitOne();
                            len = _backgroundBuffer.Length;
                        }

                        receiver.Process(new TcpClient.ProcessArgs(_backgroundBuffer.Array, len));

                        lock (_backgroundBuffer)
                        {
                            //if we just processed data, reset the counter.
                            if (waited)
                                delayedEndProcess++;
                            else
                                delayedEndProcess = 0;

                            //just remove the range we just handled, there may be new data at the end of the buffer
                            //that hasn't been read or sent to processing yet, so we can't just blindly clear
                            _backgroundBuffer.RemoveRange(0, len);

                            //Shut down after having had to wait for data 50 times in a row
                            if (delayedEndProcess >= 50)
                            {
                                // Cleared under the lock, so a receive thread that then takes the
                                // lock sees the flag false and processes its own data instead of
                                // appending to a buffer no one drains.
                                _processingThreadActive = false;
                                // Hands tracking back to the receive thread under its plain name,
                                // since while the worker ran it was tracked under the "/receive"
                                // suffix.
                                ThreadTracker.AddThread(_recvThread, _threadName);
                                break;
                            }
                        }
                    }

                    //if we reached status!=started due to stop, just make sure we're marked as stopped
                    //if we reached the number of timeouts, then we need to kill the process thread before
                    //issuing the receive again, we can't be guaranteed that data is not in the middle of the
                    //array when we're going to receive more
                    lock (_backgroundBuffer)
                    {
                        _processingThreadActive = false;
                        _backgroundBuffer.Clear();
                    }
                } //implicit disposing of thread tracking

                Log.Write(_processThreadStartEndLogLevel, "SingleTcpReceiver[{0}] - Ending processing thread. _backgroundBuffer.Length={1}",
                    _threadName, _backgroundBuffer.Length);
                ProcessThreadEnded.Invoke(this);
            }
            catch (Exception e)
            {
                Log.Exception("Unexpected error", e);
            }
        }

        #endregion
    }
}
