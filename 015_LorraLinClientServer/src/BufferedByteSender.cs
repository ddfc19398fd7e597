using System;
using System.Collections.Generic;
using System.Diagnostics;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Base of byte senders that keep one write on the wire at a time: data sent while a write is
    /// active is appended to pending buffers, which the subclass's completion handler sends next
    /// through FlushPendingAsyncSends. The array of a buffer already sent is kept in LastBytes
    /// for reuse.
    /// </summary>
    public abstract class BufferedByteSender : IByteSender
    {
        /// <summary>
        /// Pending data past this size is logged as a warning, once per doubling.
        /// </summary>
        const int PendingWarningBytes = 16 * 1024 * 1024;

        public class BufferedSendUserData : TcpClient.AsyncSendUserData
        {
            /// <summary>
            /// Whether the completion of this send sends the next pending buffer.
            /// </summary>
            public bool FlushAfterSend = true;
        }

        public class PendingSendData
        {
            public ArrayBuilder<byte> Data = new ArrayBuilder<byte>();
            public BufferedSendUserData UserData;
        }

        private readonly object _syncRoot = new object();
        private int _pendingWarningBytes = PendingWarningBytes;

        protected BufferedByteSender(TcpClient tcpClient)
        {
            TcpClient = tcpClient;
        }

        public TcpClient TcpClient { get; }
        public object SyncRoot { get { return _syncRoot; } }
        public bool AsyncSendActive { get; protected set; }
        public long NumBytesSent { get; protected set; }
        public TimeSpan EndAsyncSendWarningTime { get; set; } = TimeSpan.MaxValue;

        /// <summary>
        /// Data sent while a write is active joins the last pending buffer when that one has no
        /// callback.
        /// </summary>
        public bool TryToAppendToLastBuffer { get; set; } = true;

        protected Queue<PendingSendData> PendingSends { get; } = new Queue<PendingSendData>();

        /// <summary>
        /// The pending buffer being written, null when none.
        /// </summary>
        protected PendingSendData PendingSend { get; set; }

        /// <summary>
        /// Array of the last buffer written, for the next pending buffer to reuse.
        /// </summary>
        protected WeakReference LastBytes { get; set; }

        public event Deleg<object> AllSendsComplete;

        protected Deleg<object> GetAllSendsComplete()
        {
            return AllSendsComplete;
        }

        public abstract IAsyncResult Send(byte[] buffer, int offset, int size);
        public abstract IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback, object userData);

        /// <summary>
        /// Writes size bytes of buffer, asynchronously when async is set.
        /// </summary>
        protected abstract IAsyncResult SendBuffer(byte[] buffer, int offset, int size, BufferedSendUserData data, bool async);

        public void Start()
        {
            Clear();
        }

        public void Flush()
        {
            if (TcpClient.DotNetTcpClient != null && TcpClient.UseNetworkStream) TcpClient.Flush();
        }

        public void Clear()
        {
            using (Safe.Lock(SyncRoot))
            {
                PendingSends.Clear();
                PendingSend = null;
                AsyncSendActive = false;
            }
        }

        protected BufferedSendUserData BuildUserData(int numBytes)
        {
            return new BufferedSendUserData
            {
                Client = TcpClient,
                NumBytes = numBytes,
                Stopwatch = TcpClient.TimeAsyncSends ? Stopwatch.StartNew() : null,
            };
        }

        protected void CheckPendingAsyncSendsGrowth(ArrayBuilder<byte> data, int size)
        {
            if (data.Length + size <= _pendingWarningBytes) return;
            Log.Warning("{0} bytes are waiting to be sent to {1}", data.Length + size, TcpClient.Name);
            _pendingWarningBytes *= 2;
        }

        /// <summary>
        /// Ends the pending buffer just written and writes the next one; with none left the sender
        /// is idle again.
        /// </summary>
        protected void FlushPendingAsyncSends(bool async)
        {
            PendingSendData next;
            using (Safe.Lock(SyncRoot))
            {
                if (PendingSend != null)
                {
                    LastBytes = new WeakReference(PendingSend.Data.Array);
                    PendingSend = null;
                }
                if (PendingSends.Count == 0)
                {
                    AsyncSendActive = false;
                    _pendingWarningBytes = PendingWarningBytes;
                    return;
                }
                next = PendingSends.Dequeue();
                PendingSend = next;
            }
            next.UserData.NumBytes = next.Data.Length;
            SendBuffer(next.Data.Array, 0, next.Data.Length, next.UserData, async);
        }
    }
}
