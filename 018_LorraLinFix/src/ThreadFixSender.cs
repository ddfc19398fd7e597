/*
 * Separates callers from the socket write by queuing a clone of each outgoing message and sending
 * it later through the wrapped target sender on a thread-pool worker. Events, encoder, byte
 * sender, sequence counter, PrepareToSend and Resend are forwarded to the target unchanged.
 * _queueCount counts messages queued but not yet handed to the target. The increment that lifts it
 * from 0 to 1 schedules a worker, which drains the queue until the count falls back to 0. Sequence
 * numbers are assigned by the target when the worker sends, in dequeue order, not at enqueue time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Fix
{
    public class ThreadFixSender : IFixSender
    {
        private IFixSender _target;
        private ConcurrentQueue<IMessage> _queue;
        private int _queueCount;
        /// <summary>
        /// Upper bound on how many messages are passed together to the target's batch Send. 0x100 /
        /// 4 is 64.
        /// </summary>
        private int _maxMsgsToGroup = 0x100 / 4;
        /// <summary>
        /// Reset when a worker is scheduled and set when the worker leaves its loop because the
        /// count reached 0 or below.
        /// </summary>
        private ManualResetEvent _queueEmptyEvent = new ManualResetEvent(true);

        public ThreadFixSender(IFixSender target)
        {
            _target = target;
            _queue = new ConcurrentQueue<IMessage>();
            Log.Warning("ThreadFixSender is still EXPERIMENTAL. Disable it for correct ResendRequest handling.");
        }

        public IFixSender Target
        {
            get
            {
                return _target;
            }
        }

        public event Deleg<IFixClient, BeforeSendEvengArgs> BeforeSend
        {
            add
            {
                _target.BeforeSend += value;
            }
            remove
            {
                _target.BeforeSend -= value;
            }
        }
        public event Deleg<object, IMessage, byte[], int, int> AfterSend
        {
            add
            {
                _target.AfterSend += value;
            }
            remove
            {
                _target.AfterSend -= value;
            }
        }

        public object SyncRoot
        {
            get
            {
                return _target.SyncRoot;
            }
        }

        public int MsgSeqNum
        {
            get
            {
                return _target.MsgSeqNum;
            }
            set
            {
                _target.MsgSeqNum = value;
            }
        }

        public IByteSender ByteSender
        {
            get
            {
                return _target.ByteSender;
            }
            set
            {
                _target.ByteSender = value;
            }
        }

        public IFixEncoder Encoder
        {
            get
            {
                return _target.Encoder;
            }
            set
            {
                _target.Encoder = value;
            }
        }

        public void Send(IMessage msg)
        {
            // for now, always enqueue.
            IMessage cloneMsg = (IMessage) msg.Clone(false);
            // The queue holds a clone, so the caller may reuse or change its message after Send
            // returns. A failed clone is raised to the caller at once instead of surfacing on the
            // worker.
            if (cloneMsg == null)
                throw new ApplicationException("FIX message could not be cloned. Check optimizations.");
            if (cloneMsg.FieldSet == null)
                throw new ApplicationException("FIX message FieldSet could not be cloned. Check optimizations.");
            _queue.Enqueue(cloneMsg);

            IncrementQueueCount();
        }

        /// <summary>
        /// A clone of each message is queued. The worker's send numbers it.
        /// </summary>
        public void Send(System.Collections.Generic.IEnumerable<IMessage> msgs)
        {
            IEnumerator<IMessage> iter = msgs.GetEnumerator();
            if (!iter.MoveNext())
                return;

            // for now, always enqueue.
            int prevSendCount;
            {
                IMessage msg = iter.Current;
                _queue.Enqueue((IMessage) msg.Clone());
            
                // Only the first message's increment is checked. If it lifted the count from 0,
                // the worker is scheduled after the whole batch is queued; otherwise a worker that
                // is already running picks the batch up.
                prevSendCount = Interlocked.Increment(ref _queueCount);
            }

            while (iter.MoveNext())
            {
                IMessage msg = iter.Current;
                _queue.Enqueue((IMessage) msg.Clone());

                Interlocked.Increment(ref _queueCount);
            }

            if (prevSendCount == 1)
                OnIncrementQueueCount1();
        }

        public bool PrepareToSend(IMessage msg)
        {
            return _target.PrepareToSend(msg);
        }

        public void Resend(IMessage msg)
        {
            _target.Resend(msg);
        }

        public void Flush()
        {
        }

        /// <summary>
        /// Drains the queue on a pool thread. A single waiting message goes through the target's
        /// single Send; more are taken, up to _maxMsgsToGroup, and sent as one batch. Send errors
        /// are logged and the messages still count as done, so one failure does not stop the loop.
        /// </summary>
        void Dequeue(object state)
        {
            while (true)
            {
                int msgsGroupCount = Math.Min(_queue.Count, _maxMsgsToGroup);
                
                if (msgsGroupCount <= 1)
                {
                    // take it and send
                    IMessage msg;
                    if (!_queue.TryDequeue(out msg))
                    {
                        return;
                    }
                    
                    try
                    {
                        // _target.Send numbers the message inside its own lock.
                        _target.Send(msg);
                    }
                    catch (Exception e)
                    {
                        Log.Exception("Error sending FIX Message in ThreadedFixSender", e);
                    }
                    
                    msgsGroupCount = Interlocked.Decrement(ref _queueCount);
                    if (msgsGroupCount <= 0)
                        break;
                }
                else
                {
                    IMessage msg;

                    // take many and send using many-message method
                    var queue = new List<IMessage>(msgsGroupCount);
                    while (--msgsGroupCount >= 0 && _queue.TryDequeue(out msg))
                    {
                        queue.Add(msg);
                    }

                    try
                    {
                        _target.Send(queue);
                    }
                    catch (Exception e)
                    {
                        Log.Exception("Error sending FIX Message in ThreadedFixSender", e);
                    }
                    
                    // The count drops by the number actually taken. A result above 0 means more
                    // messages are still counted, so the loop continues. With 70 queued, the first
                    // pass takes 64 and the next pass takes the remaining 6.
                    msgsGroupCount = Interlocked.Add(ref _queueCount, -(queue.Count));
                    if (msgsGroupCount <= 0)
                        break;
                }
            }

            _queueEmptyEvent.Set();
        }

        void IncrementQueueCount()
        {
            if (Interlocked.Increment(ref _queueCount) == 1)
                OnIncrementQueueCount1();
        }

        /// <summary>
        /// Called only on the transition from 0 to 1, so the event is reset before the worker that
        /// will set it again is queued.
        /// </summary>
        private void OnIncrementQueueCount1()
        {
            _queueEmptyEvent.Reset();

            ThreadPool.QueueUserWorkItem(Dequeue);
        }
    }
}
