using System;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
    /// Defines the interface for a class which can be used to send and receive bytes.
    public interface IByteSender
    {
        void Start();

        /// <summary>
        /// Returns an IAsyncResult for the send, which may finish later.
        /// </summary>
        IAsyncResult Send(byte[] buffer, int offset, int size);
        
        IAsyncResult Send(byte[] buffer, int offset, int size, Deleg<IAsyncResult, object> callback, object userData);

        void Flush();

        /// <summary>
        /// True while asynchronous sends are still outstanding. AllSendsComplete is raised when
        /// they finish.
        /// </summary>
        bool AsyncSendActive { get; }

        object SyncRoot { get; }

        event Deleg<object> AllSendsComplete;

        long NumBytesSent { get; }
        void Clear();
    }
}
