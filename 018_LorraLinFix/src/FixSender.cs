/*
 * Numbers, stamps and encodes outgoing FIX messages, then writes their bytes through a byte
 * sender, either one at a time or as a batch in one buffer. Both Send overloads lock on the same
 * object SyncRoot returns. Under that lock they run PrepareToSend_internal to fill header fields,
 * take the next MsgSeqNum and let BeforeSend handlers veto the send. They then encode and write,
 * but only while the client is Connected or Connecting. A failed write can leave the bytes in the
 * client's disconnected queue before the error propagates, and AfterSend handlers run after the
 * lock is released. Resend re-encodes a message under the number it already has.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Reflection;
using System.Threading;

namespace LorraLin.Fix
{
    /// <summary>
    /// Passed to each BeforeSend handler. A handler that sets AbortSend makes
    /// PrepareToSend_internal return the sequence number it took and report the message as not
    /// sent.
    /// </summary>
    public class BeforeSendEvengArgs
    {
        public IMessage Message;
        public bool AbortSend;
    }

    public class FixSender : IFixSender
    {
        private IByteSender _byteSender;
        private IFixEncoder _encoder;
        /// <summary>
        /// Last sequence number used. PrepareToSend_internal increments it before stamping, so
        /// setting it to 0 makes the next message carry 1.
        /// </summary>
        private int _msgSeqNum;
        private IFixClient _client;

        /// <summary>
        /// When true, AfterSend handlers and the disconnected queue also get messages that a
        /// BeforeSend handler aborted. It starts as false.
        /// </summary>
        bool _callAfterSendForAbortedMsg = false;

        public FixSender(IFixClient fixClient)
        {
            _client = fixClient;
        }

        public event Deleg<IFixClient, BeforeSendEvengArgs> BeforeSend;

        // called after sending a message
        // e is (msg, msgBytes, msgStart, msgLen)
        public event Deleg<object, IMessage, byte[], int, int> AfterSend;

        public event Deleg<object, IMessage, byte[]> AfterResend;

        public IByteSender ByteSender
        {
            get
            {
                return _byteSender;
            }
            set
            {
                _byteSender = value;
            }
        }

        public IFixEncoder Encoder
        {
            get
            {
                return _encoder;
            }
            set
            {
                _encoder = value;
            }
        }

        public int MsgSeqNum
        {
            get
            {
                return _msgSeqNum;
            }
            set
            {
                _msgSeqNum = value;
            }
        }

        /// <summary>
        /// Uses the byte sender's lock when it exposes one, so FIX numbering and raw writes on the
        /// same connection are serialised under one object. Otherwise it falls back to this
        /// instance.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                if (_byteSender != null)
                {
                    object so = _byteSender.SyncRoot;
                    if (so != null)
                        return so;
                }

                return this;
            }
        }

        public bool PrepareToSend(IMessage msg)
        {
            using (Safe.LockInternal(SyncRoot))
                return PrepareToSend_internal(msg);
        }

        public void Send(IMessage msg)
        {
            IByteSender byteSender = _byteSender;

            object sync = byteSender == null ? SyncRoot : (byteSender.SyncRoot ?? this);

            byte[] msgBytes;
            bool hasSent;
            IFixClient client;

            using (Safe.LockInternal(sync))
            {
                // acquire a MsgSeqNum
                hasSent = PrepareToSend_internal(msg);

                // Encoding runs even for an aborted message, because those bytes still reach
                // AfterSend when _callAfterSendForAbortedMsg is set.
                msgBytes = _encoder.ToBytes(msg);

                client = _client;
                
                try
                {

                    if (hasSent && client != null && _byteSender != null)
                    {
                        if (client.Status == ConnectionStatus.Connected ||
                            client.Status == ConnectionStatus.Connecting)
                        {
                            IByteSender bs = _byteSender;

                            if (bs == null)
                            {
                                Log.Error("Can't send message on FixClient {0}: {1}", client.Name, msg);
                                return;
                            }

                            bs.Send(msgBytes, 0, msgBytes.Length);
                        }
                    }
                }
                catch (Exception e)
                {
                    // When the client queues messages while disconnected, the already numbered
                    // bytes are stored under their MsgSeqNum before the error is rethrown wrapped
                    // in a new exception.
                    if (_client.QueueMessagesWhenDisconnected)
                    {
                        if (hasSent || _callAfterSendForAbortedMsg)
                        {
                            _client.QueueSentMsg(msg.MsgSeqNum, msgBytes, 0, msgBytes.Length);
                        }
                    }

                    throw new Exception(e.Message, e);
                }
            }

            // to avoid loop of many sent messages:
            // process the AfterSend events outside the sender sync scope.
            var after = AfterSend;

            // AfterSend fires even when the write was skipped because the client was not Connected
            // or Connecting, and it receives the whole buffer with start 0.
            if (hasSent || _callAfterSendForAbortedMsg)
                if (after != null)
                    after(_client, msg, msgBytes, 0, msgBytes.Length);
        }

        public void Send(System.Collections.Generic.IEnumerable<IMessage> msgs)
        {
            IByteSender byteSender = _byteSender;
            bool hasSent = true;
            
            object sync = byteSender == null ? SyncRoot : (byteSender.SyncRoot ?? this);

            // All messages are encoded back to back into one growing buffer, and msgOffsets
            // records where each one ends. For messages of 100 and 80 bytes the offsets are 100
            // and 180, so the second is found at start 100 with length 80.
            var arrayBuilder = new ArrayBuilder<byte>();

            var msgOffsets = new List<int>();

            using (Safe.LockInternal(sync))
            {
                foreach (IMessage msg in msgs)
                {
                    hasSent = PrepareToSend_internal(msg);

                    _encoder.ToBytes(msg, arrayBuilder);
                    msgOffsets.Add(arrayBuilder.Length);

                    // if there is a pre-send event which abort the send,
                    // stop as well.
                    if (!hasSent)
                    {
                        // Rolls back every number taken in this batch: the aborted message already
                        // returned its own, and this subtracts the rest. With the counter at 10
                        // and the third of three messages aborted, it rises to 12, the abort
                        // leaves it at 12, and adding 1 - 3 brings it back to 10. Nothing is
                        // written because hasSent stays false.
                        Interlocked.Add(ref _msgSeqNum, 1 - msgOffsets.Count);
                        break;
                    }
                }

                IFixClient client = _client;
                try
                {
                    if (hasSent && _byteSender != null)
                    {
                        if (client.Status == ConnectionStatus.Connected ||
                            client.Status == ConnectionStatus.Connecting)
                        {
                            _byteSender.Send(arrayBuilder.Array, 0, arrayBuilder.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    if (_client.QueueMessagesWhenDisconnected)
                    {
                        if (hasSent || _callAfterSendForAbortedMsg)
                        {
                            // msgs is enumerated a second time and paired by index with
                            // msgOffsets. It has to yield the same messages in the same order as
                            // the first pass.
                            IEnumerator<IMessage> iter = msgs.GetEnumerator();
                            int msgOffset = 0;
                            for (int i = 0; i < msgOffsets.Count; i++)
                            {
                                if (!iter.MoveNext())
                                    break;

                                int messageEnd = msgOffsets[i];
                                int messageLen = messageEnd - msgOffset;

                                _client.QueueSentMsg(iter.Current.MsgSeqNum, arrayBuilder.Array, msgOffset, messageLen);

                                msgOffset = messageEnd;
                            }
                        }
                    }
                    throw;
                }
            }

            // to avoid loop of many sent messages:
            // process the AfterSend events outside the sender sync scope.
            var after = AfterSend;

            if (hasSent || _callAfterSendForAbortedMsg)
            {
                if (after != null)
                {
                    IEnumerator<IMessage> iter = msgs.GetEnumerator();
                    int msgOffset = 0;
                    for (int i = 0; i < msgOffsets.Count; i++)
                    {
                        if (!iter.MoveNext())
                            break;

                        int messageEnd = msgOffsets[i];
                        int messageLen = messageEnd - msgOffset;

                        after(_client, iter.Current, arrayBuilder.Array, msgOffset, messageLen);

                        msgOffset = messageEnd;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the message's existing MsgSeqNum. The previous SendingTime moves to
        /// OrigSendingTime and a fresh UTC time is stamped before re-encoding. No lock is taken,
        /// the client status is not checked and BeforeSend is not raised.
        /// </summary>
        public void Resend(IMessage msg)
        {
            msg.OrigSendingTime = msg.SendingTime;
            msg.SendingTime = DateTime.UtcNow;

            byte[] msgBytes = _encoder.ToBytes(msg);

            _byteSender.Send(msgBytes, 0, msgBytes.Length);

            var after = AfterResend;
            if (after != null)
                after(_client, msg, msgBytes);
        }

        public void Flush()
        {
        }

        /// <summary>
        /// Compares only the MethodInfo of each subscriber, so a handler bound to any target
        /// instance counts as a match.
        /// </summary>
        public bool HasBeforeSendEvent(MethodInfo method)
        {
            var beforeSend = BeforeSend;
            if (beforeSend == null)
                return false;

            foreach (Delegate d in beforeSend.GetInvocationList())
            {
                if (d.Method == method)
                    return true;
            }

            return false;
        }

        // assumes the message has been locked.
        bool PrepareToSend_internal(IMessage msg)
        {
            // Session defaults are applied first. BeginString is replaced only when
            // OverrideMsgWithSessionBeginSring is on and the values differ. SenderCompID and
            // TargetCompID are filled only where the message has none.
            FixSession session = _client.Session;
            if (session != null)
            {
                if (session.BeginString != null &&
                    _client.OverrideMsgWithSessionBeginSring &&
                    session.BeginString != msg.BeginString)
                    msg.BeginString = session.BeginString;

                if (session.SenderCompId != null &&
                    msg.SenderCompID == null)
                    msg.SenderCompID = session.SenderCompId;

                if (session.TargetCompId != null &&
                    msg.TargetCompID == null)
                    msg.TargetCompID = session.TargetCompId;
            }

            msg.SendingTime = DateTime.UtcNow;

            // The counter advances before BeforeSend runs, so handlers see the number the message
            // will go out with and may change it.
            int msgSeqNum = Interlocked.Increment(ref _msgSeqNum);

            msg.MsgSeqNum = msgSeqNum;

            IFixClient client = _client;
            if (client != null && client.Receiver != null &&
                client.SendLastMsgSeqNumProcessed)
            {
                msg.LastMsgSeqNumProcessed = _client.LastRecvMsgSeqNum;
            }

            // The 'before send' event(s).
            // When AbortSend is true, the send is aborted.
            // When AbortSend is not set and MsgSeqNum is changed, the new seq num is used for send.
            Deleg<IFixClient, BeforeSendEvengArgs> bs = BeforeSend;
            if (bs != null)
            {
                BeforeSendEvengArgs args = new BeforeSendEvengArgs();
                args.Message = msg;

                try
                {
                    // Handler exceptions are logged and swallowed. AbortSend is still checked
                    // afterwards, so a handler that set it before throwing still aborts the send.
                    bs(_client, args);
                }
                catch (Exception e)
                {
                    Log.Exception("Unexpected error calling 'before send' callback(s).", e);
                }

                // if pre-send event aborted the send
                if (args.AbortSend)
                {
                    // Returns the number to the counter and marks the message with -1. The caller
                    // sees false and skips the write.
                    Interlocked.Decrement(ref _msgSeqNum);
                    msg.MsgSeqNum = -1;
                    return false;
                }
            }

            return true;
        }
    }
}
