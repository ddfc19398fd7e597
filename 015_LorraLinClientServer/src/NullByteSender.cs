using System;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// Byte sender that writes nothing: every send completes at once (its callback runs) and only
    /// the byte count grows. Used to run a client with no connection.
    /// </summary>
    public class NullByteSender : IByteSender
    {
        private readonly object _syncRoot = new object();
        private long _numBytesSent;

        public bool AsyncSendActive { get { return false; } }
        public object SyncRoot { get { return _syncRoot; } }
        public long NumBytesSent { get { return _numBytesSent; } }

        public event Deleg<object> AllSendsComplete;

        public void Start() { }
        public void Flush() { }
        public void Clear() { }

        public IAsyncResult Send(byte[] buffer, int offset, int size)
        {
            return Send(buffer, offset, size, null, null);
        }

        public IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback, object userData)
        {
            _numBytesSent += size;
            var result = new AsyncResultBase(userData);
            callback?.Invoke(result, userData);
            AllSendsComplete?.Invoke(this);
            return result;
        }
    }
}
