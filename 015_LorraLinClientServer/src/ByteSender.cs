/*
 * Writes byte ranges to one connection in one of three modes, chosen on each call by two flags:
 * counted but not written, written synchronously, or begun asynchronously with AfterAsyncSend as
 * the completion. SyncRoot guards the count of pending asynchronous sends, and Start or Clear
 * resets that count. When an asynchronous send ends, the count drops and the bytes are reported to
 * the wrapper. A slow send is logged, AllSendsComplete fires once nothing is pending, and then the
 * caller's callback runs. A failure records the error on the wrapper and disconnects it.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Sends bytes over a TcpClient's network stream (or its socket when UseNetworkStream is off),
    /// asynchronously unless OnlySyncSend is set. AllSendsComplete is raised when the last pending
    /// asynchronous send ends; a send that fails disconnects the client with Error.
    /// </summary>
    public class ByteSender : IByteSender
    {
        private readonly object _syncRoot = new object();

        public ByteSender(TcpClient client)
        {
            TcpClient = client;
        }

        public TcpClient TcpClient { get; }

        public object SyncRoot { get { return _syncRoot; } }

        /// <summary>
        /// Sends are counted but nothing is written to the network.
        /// </summary>
        public bool SupressNetworkSend { get; set; }

        /// <summary>
        /// Writes block until the data is handed to the network.
        /// </summary>
        public bool OnlySyncSend { get; set; }

        /// <summary>
        /// Asynchronous sends begun and not yet ended.
        /// </summary>
        protected int AsyncSendsActive { get; set; }

        /// <summary>
        /// True while at least one BeginWrite or BeginSend has not yet reached its finally block in
        /// AfterAsyncSend.
        /// </summary>
        public bool AsyncSendActive { get { return AsyncSendsActive > 0; } }

        /// <summary>
        /// A send that takes this long to end is logged as a warning (error); MaxValue turns it off.
        /// </summary>
        public TimeSpan EndAsyncSendWarningTime { get; set; } = TimeSpan.MaxValue;
        public TimeSpan EndAsyncSendErrorTime { get; set; } = TimeSpan.MaxValue;

        public long NumBytesSent { get { return TcpClient.NumBytesSent; } }

        public event Deleg<object> AllSendsComplete;

        /// <summary>
        /// Returns the current handler list so that a subclass can raise the event, which C# only
        /// allows inside the declaring class.
        /// </summary>
        protected Deleg<object> GetAllSendsComplete()
        {
            return AllSendsComplete;
        }

        public virtual void Start()
        {
            Clear();
        }

        public void Clear()
        {
            // Taken under the lock so the reset cannot interleave with an increment in Send or a
            // decrement in AfterAsyncSend.
            using (Safe.Lock(SyncRoot)) AsyncSendsActive = 0;
        }

        public void Flush()
        {
            // Skipped when disconnected or when sends go straight to the socket, since only the
            // stream path buffers.
            if (TcpClient.DotNetTcpClient != null && TcpClient.UseNetworkStream) TcpClient.Flush();
        }

        public virtual IAsyncResult Send(byte[] buffer, int offset, int size)
        {
            return Send(buffer, offset, size, null, null);
        }

        /// <summary>
        /// Returns null when the client has no connection or the send failed.
        /// </summary>
        public virtual IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback, object userData)
        {
            var client = TcpClient.DotNetTcpClient;
            // With no underlying client nothing is counted, logged or disconnected; the caller
            // just gets null.
            if (client == null) return null;
            try
            {
                using (Safe.Lock(SyncRoot))
                {
                    var data = new TcpClient.AsyncSendUserData
                    {
                        Client = TcpClient,
                        NumBytes = size,
                        Stopwatch = TcpClient.TimeAsyncSends ? Stopwatch.StartNew() : null,
                        Callback = callback,
                        UserData = userData,
                    };
                    IAsyncResult result;
                    // In this mode and the synchronous one AfterAsyncSend never runs. The pending
                    // count, AllSendsComplete and the callback are therefore not touched, and the
                    // returned result only carries the send data.
                    if (SupressNetworkSend)
                        result = new AsyncResultBase(data);
                    else if (OnlySyncSend)
                    {
                        if (TcpClient.UseNetworkStream) client.GetStream().Write(buffer, offset, size);
                        else client.Client.Send(buffer, offset, size, SocketFlags.None);
                        result = new AsyncResultBase(data);
                    }
                    else
                    {
                        // Incremented before BeginWrite or BeginSend, so the completion's
                        // decrement always has a matching increment even if the send ends at once
                        // on another thread.
                        AsyncSendsActive++;
                        result = TcpClient.UseNetworkStream
                            ? client.GetStream().BeginWrite(buffer, offset, size, AfterAsyncSend, data)
                            : client.Client.BeginSend(buffer, offset, size, SocketFlags.None, AfterAsyncSend, data);
                    }
                    // Reached in all three modes, so NumBytesSent grows by size even when the
                    // network write is suppressed.
                    TcpClient.OnBeginSend(size, data.Stopwatch);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Exception("Error sending message to {0}", ex, TcpClient.Name);
                TcpClient.LastMessage = Print.PrintException(ex);
                TcpClient.LastException = ex;
                // The connection is dropped on any send failure; the exception stays on
                // LastException for callers to inspect.
                TcpClient.Disconnect(ConnectionStatus.Error);
                return null;
            }
        }

        private void AfterAsyncSend(IAsyncResult ar)
        {
            var data = (TcpClient.AsyncSendUserData)ar.AsyncState;
            bool allDone;
            using (Safe.Lock(SyncRoot))
            {
                try
                {
                    var client = TcpClient.DotNetTcpClient;
                    // A send that ends after the client was dropped is ignored. The finally block
                    // still decrements the count, but the accounting, the event and the callback
                    // below are skipped.
                    if (client == null) return;
                    if (TcpClient.UseNetworkStream) client.GetStream().EndWrite(ar);
                    else client.Client.EndSend(ar);
                }
                catch (Exception ex)
                {
                    TcpClient.LastMessage = ex.Message;
                    TcpClient.Disconnect(ConnectionStatus.Error);
                    return;
                }
                finally
                {
                    // Runs on every path out of the try, including both early returns, so the
                    // pending count cannot drift upward after failures.
                    AsyncSendsActive--;
                }
                TcpClient.ComputeSentAsyncMessage(data);
                // Read inside the lock, so exactly one completion sees the count reach zero for a
                // given batch.
                allDone = AsyncSendsActive == 0;
            }
            if (data.Stopwatch != null)
            {
                TimeSpan took = data.Stopwatch.Elapsed;
                // The error threshold is tested first, so a send over both logs only once. With a
                // warning time of 1 s and an error time of 5 s, a 3 s send logs a warning and a 6
                // s send logs an error.
                if (took >= EndAsyncSendErrorTime)
                    Log.Error("Data is taking too long to reach {0}: {1} to send {2:N0} bytes", TcpClient.Name, Print.PrintTime(took), data.NumBytes);
                else if (took >= EndAsyncSendWarningTime)
                    Log.Warning("Data is taking too long to reach {0}: {1} to send {2:N0} bytes", TcpClient.Name, Print.PrintTime(took), data.NumBytes);
            }
            // The event and the callback run after the lock is released, so handlers may call Send
            // without holding SyncRoot.
            var allSendsDone = GetAllSendsComplete();
            // Handlers receive the connection's Sender when it has one, otherwise the wrapper
            // itself.
            if (allDone && allSendsDone != null) allSendsDone(TcpClient.Sender ?? TcpClient);
            data.Callback?.Invoke(ar, data.UserData);
        }
    }
}
