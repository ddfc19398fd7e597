/*
 * Sends bytes over a client's SSL stream and makes asynchronous writes run one at a time in
 * arrival order. Send builds per-send tracking data under SyncRoot, and then either queues the
 * request, writes it synchronously, or, when network sends are suppressed, returns a result
 * without writing. EnqueueData starts ProcessNextWrite only when no write is in flight.
 * AfterAsyncSend ends the write, logs slow sends and runs the callbacks, and its finally block
 * clears _isWriting and starts the next queued request. The queue and _isWriting are shared under
 * writeLock, and every path that takes both locks takes SyncRoot before writeLock.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Text;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Provides buffering and ordering of data sent by the application.
    /// This will ensure all data is written only once to the underlying stream.
    /// </summary>
    public class ByteSenderSsl : ByteSender
    {

        /// <summary>
        /// Indicates when the instance of the class is being used to write bytes.
        /// </summary>
        private bool _isWriting;

        /// <summary>
        /// Used to synchronize access to the queue of write requests.
        /// </summary>
        private readonly object writeLock = new object();
        /// <summary>
        /// FIFO list of write requests to perform.
        /// </summary>
        private Queue<BufferedSendUserData> writeQueue = new Queue<BufferedSendUserData>();

        public ByteSenderSsl(TcpClient client)
            : base(client)
        {
        }

        /// <summary>
        /// The stopwatch is started only when the client times its sends; AfterAsyncSend skips
        /// slow-send logging when it is null.
        /// </summary>
        private TcpClient.AsyncSendUserData BuildUserData(int numBytes)
        {
            TcpClient.AsyncSendUserData data = new TcpClient.AsyncSendUserData();

            data.Client = TcpClient;
            data.NumBytes = numBytes;

            if (TcpClient.TimeAsyncSends)
            {
                data.Stopwatch = Stopwatch.StartNew();
            }

            return data;
        }


        /// <summary>
        /// Called from Send while SyncRoot is held; the request keeps the caller's buffer array
        /// itself, so its bytes must stay unchanged until the write completes.
        /// </summary>
        private System.IAsyncResult EnqueueData(byte[] buffer, int offset, int size, TcpClient.AsyncSendUserData data)
        {
            BufferedSendUserData writeRequest = new BufferedSendUserData(buffer, offset, size, data);
            lock (writeLock)
            {
                // queue the write regardless of whether it will be processed immediately so that FIFO order is maintained.
                writeQueue.Enqueue(writeRequest);
                // When a write is already in flight, the request waits in the queue until the
                // finally block of AfterAsyncSend dequeues it.
                if (!_isWriting)
                {
                    return ProcessNextWrite();

                }
            }
            // A request queued behind an in-flight write gets no IAsyncResult; Send passes this
            // null back to its caller.
            return null;
        }

        /// <summary>
        /// Respects the locking state if this is the only entry point for writing data to the stream if there are multiple threads accessing this instance.
        /// </summary>
        private System.IAsyncResult ProcessNextWrite()
        {
            // C# lock is reentrant, so taking writeLock again here works when the caller,
            // EnqueueData or AfterAsyncSend, already holds it.
            lock (writeLock)
            {
                if (writeQueue.Count > 0)
                {
                    BufferedSendUserData request = writeQueue.Dequeue();
                    // The flag is set before BeginWrite so that EnqueueData calls on other threads
                    // only queue their requests and do not start a second write.
                    _isWriting = true;
                    try
                    {
                        string mensagem = Encoding.ASCII.GetString(request.Buffer, request.Offset, request.Size);
                        Log.Debug("Writing operation is in process - Current message: " + mensagem);
                        if (((SslTcpClient)TcpClient).DotNetSslStream != null)
                        {
                            // The AsyncSendUserData built by Send travels as the AsyncState, which
                            // is how AfterAsyncSend finds the callback and the stopwatch.
                            return ((SslTcpClient)TcpClient).DotNetSslStream.BeginWrite(request.Buffer, request.Offset, request.Size, AfterAsyncSend, request.Data);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The request is lost: the failure is logged and kept on the client, which
                        // is disconnected with Error, as Send does for its own failures.
                        Log.Exception("Erro ao escrever no stream de {0}", ex, TcpClient.Name);
                        TcpClient.LastMessage = Print.PrintException(ex);
                        TcpClient.LastException = ex;
                        TcpClient.Disconnect(ConnectionStatus.Error);
                        _isWriting = false;

                        // Se houver mais itens na fila, continue processando
                        if (writeQueue.Count > 0)
                        {
                            // A failed request is dropped and the next one is tried; each
                            // consecutive failure adds one level of recursion while writeLock
                            // stays held.
                            return ProcessNextWrite();
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Holds one pending write: the slice of the buffer to send, plus the tracking object that
        /// becomes the BeginWrite state.
        /// </summary>
        internal class BufferedSendUserData
        {
            public byte[] Buffer { get; set; }
            public int Offset { get; set; }
            public int Size { get; set; }
            public object Data { get; set; }
            public BufferedSendUserData(byte[] buffer, int offset, int size, object data)
            {
                Buffer = buffer;
                Offset = offset;
                Size = size;
                Data = data;
            }
        }

        /// <summary>
        /// Returns null when there is no client, no SSL stream or no network stream, when the send
        /// fails, or when the request was queued behind another write. Exceptions from the inner
        /// block are logged and end in a disconnect. Only an exception outside that block is
        /// rethrown, after it is recorded on the client.
        /// </summary>
        public override IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback, object userData)
        {
            TcpClient.AsyncSendUserData data = null;
            SslTcpClient _tcpClient = (SslTcpClient)TcpClient;

            if (_tcpClient == null)
            {
                return null;
            }

            try
            {
                if (_tcpClient.DotNetSslStream == null)
                {
                    Log.Error("ByteSender's _tcpClient has a null DotNetTcpClient: {0}", _tcpClient.Name);
                    return null;
                }

                try
                {
                    // SyncRoot is held while the tracking data is built and the write is
                    // dispatched, so concurrent Send calls enter the queue one at a time.
                    using (Safe.Lock(SyncRoot))
                    {
                        IAsyncResult result;

                        data = BuildUserData(size);
                        data.Callback = callback;
                        data.UserData = userData;

                        var dotNetTcpClient = _tcpClient.DotNetTcpClient; // just to single-step through the code
                        // With network sends suppressed, no bytes are written, but the send is
                        // still counted and reported to OnBeginSend.
                        if (!SupressNetworkSend)
                        {
                            if (_tcpClient.DotNetSslStream != null)
                            {
                                if (_tcpClient.UseNetworkStream)
                                {
                                    // The asynchronous path only queues the request; the actual
                                    // BeginWrite may happen later, from AfterAsyncSend.
                                    if (OnlySyncSend == false)
                                    {
                                        if (_tcpClient.PrintSendsToLog && Log.HasDebug)
                                        {
                                            Log.Debug("TcpClient[{0}] - NetworkStream.BeginWrite( bytes, {1}, {2} )", _tcpClient.Name, offset, size);
                                        }

                                        // Enviar resposta para o cliente 
                                        string mensagem = Encoding.ASCII.GetString(buffer, offset, size);
                                        Log.Debug("Writing operation is in process - Current message: " + mensagem);

                                        result = EnqueueData(buffer, offset, size, data);
                                    }
                                    else
                                    {
                                        if (_tcpClient.PrintSendsToLog && Log.HasDebug)
                                        {
                                            Log.Debug("TcpClient[{0}] - NetworkStream.Write( bytes, {1}, {2} )", _tcpClient.Name, offset, size);
                                        }
                                        // The synchronous write takes writeLock, so it cannot run
                                        // while another thread is changing the queue or starting a
                                        // queued write.
                                        lock (writeLock)
                                        {
                                            _tcpClient.DotNetSslStream.Write(buffer, offset, size);
                                            _tcpClient.DotNetSslStream.Flush();
                                            result = new AsyncResultBase();
                                        }
                                    }
                                }
                                else
                                {
                                    if (_tcpClient.PrintSendsToLog && Log.HasDebug)
                                    {
                                        Log.Debug("TcpClient[{0}] - No NetworkStream ( bytes, {1}, {2} )", _tcpClient.Name, offset, size);
                                    }
                                    return null;
                                }
                            }
                            else
                            {
                                // The stream was checked before SyncRoot was taken; if it has
                                // since become null, a result is returned without writing.
                                result = new AsyncResultBase();
                            }
                        }
                        else
                        {
                            result = new AsyncResultBase();
                        }
                        // Counts every send that reaches this point, whether it was written
                        // synchronously, queued or suppressed.
                        AsyncSendsActive++;

                        _tcpClient.OnBeginSend(size, data.Stopwatch);

                        return result;
                    }
                }
                catch (Exception ex)
                {
                    // TcpClient is read again because the client may have disconnected while the
                    // send was running.
                    _tcpClient = (SslTcpClient)TcpClient; // incase the tcpClient has already been Disconnected.
                    Log.Exception("Error sending message to server - ByteSenderSsl {0} - Sample: [{1}]", ex, _tcpClient?.Name, Encoding.ASCII.GetString(buffer, offset, size));
                    if (_tcpClient != null)
                    {
                        _tcpClient.Disconnect(ConnectionStatus.Error);
                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                _tcpClient.LastMessage = Print.PrintException(ex);
                _tcpClient.LastException = ex;
                Log.Exception("Error sending message to server - ByteSenderSsl {0} - Sample: [{1}]", ex, TcpClient.Name, data);
                _tcpClient.Disconnect(ConnectionStatus.Error);
                throw;
            }
        }

        /// <summary>
        /// Completion callback passed to BeginWrite; it can run on an I/O thread, so it takes
        /// SyncRoot before touching shared state.
        /// </summary>
        private void AfterAsyncSend(System.IAsyncResult ar)
        {
            try
            {
                TcpClient.AsyncSendUserData data = (TcpClient.AsyncSendUserData)ar.AsyncState;

                // incase the client has Disconnected while we are still waiting for data
                if (TcpClient == null || ((SslTcpClient)TcpClient).DotNetSslStream == null)
                {
                    return;
                }

                // The delegates are read before SyncRoot is taken so that they are invoked outside
                // the lock further down.
                Deleg<object> allSendsDone = GetAllSendsComplete();
                Deleg<IAsyncResult, object> callback = data.Callback;
                bool connectionError = false;

                using (Safe.Lock(SyncRoot))
                {
                    try
                    {
                        if (TcpClient != null && ((SslTcpClient)TcpClient).DotNetSslStream != null)
                        {
                            if (TcpClient.UseNetworkStream)
                            {
                                if (TcpClient.PrintSendsToLog && Log.HasDebug)
                                {
                                    Log.Debug("TcpClient[{1} - NetworkStream.EndWrite() - ar.CompletedSynchronously={0}", ar.CompletedSynchronously, TcpClient.Name);
                                }

                                ((SslTcpClient)TcpClient).DotNetSslStream.EndWrite(ar);
                                _isWriting = false;
                            }
                            else
                            {
                                _isWriting = false;
                            }
                        }

                        AsyncSendsActive--;
                    }
                    catch (System.InvalidOperationException)
                    {
                        connectionError = true;
                    }
                    catch (System.IO.IOException)
                    {
                        connectionError = true;
                    }

                    // Send statistics are updated even when EndWrite failed.
                    TcpClient.ComputeSentAsyncMessage(data);
                }

                if (connectionError)
                {
                    TcpClient.Disconnect(ConnectionStatus.Error);
                }
                else
                {
                    if (data.Stopwatch != null)
                    {
                        // A threshold of long.MaxValue ticks turns that check off. Error is tested
                        // first, so with error at 50 ticks and warning at 10, an elapsed time of
                        // 60 logs at Error and 20 logs at Warning.
                        bool warningTimeOk = EndAsyncSendWarningTime.Ticks != long.MaxValue;
                        bool errorTimeOk = EndAsyncSendErrorTime.Ticks != long.MaxValue;

                        if (warningTimeOk || errorTimeOk)
                        {
                            Log.Level loggingAt = Log.Level.Unknown;
                            long elapsedTicks = data.Stopwatch.ElapsedTicks;

                            if (loggingAt == Log.Level.Unknown && errorTimeOk)
                            {
                                if (elapsedTicks >= EndAsyncSendErrorTime.Ticks)
                                {
                                    loggingAt = Log.Level.Error;
                                }
                            }

                            if (loggingAt == Log.Level.Unknown && warningTimeOk)
                            {
                                if (elapsedTicks >= EndAsyncSendWarningTime.Ticks)
                                {
                                    loggingAt = Log.Level.Warning;
                                }
                            }

                            if (loggingAt != Log.Level.Unknown)
                            {
                                Log.Write(loggingAt, "Data is taking too long to reach {2}: {0} to send {1:N0} bytes (EndSend returning)", Print.PrintStopwatchTimeInTicks(elapsedTicks), data.NumBytes, TcpClient.Name);
                            }
                        }
                    }
                    if (allSendsDone != null)
                    {
                        // The all-sends-complete handler gets the client's Sender when it has one,
                        // and the client itself otherwise.
                        allSendsDone(TcpClient.Sender ?? TcpClient);
                    }

                    if (callback != null)
                    {
                        // The caller's callback gets the IAsyncResult from BeginWrite together
                        // with the userData that was passed to Send.
                        callback(ar, data.UserData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure while finishing the send disconnects the client with Error;
                // the finally block still runs afterwards.
                Log.Exception("Error ending async send to {0}", ex, TcpClient.Name);

                TcpClient client = TcpClient;

                if (client != null)
                {
                    client.Disconnect(ConnectionStatus.Error);
                }
            }
            finally
            {
                // Cleared on every path so the queue can never stall after a failed completion.
                // SyncRoot is taken before writeLock, the same order Send uses.
                using (Safe.Lock(SyncRoot))
                {
                    lock (writeLock)
                    {
                        _isWriting = false;

                        // maintain FIFO order by ensuring any waiting writes are processed.
                        if (writeQueue.Count > 0)
                        {
                            // The IAsyncResult returned here is discarded; that write reports its
                            // completion through another call to AfterAsyncSend.
                            ProcessNextWrite();
                        }
                    }
                }
            }
        }

    }
}
