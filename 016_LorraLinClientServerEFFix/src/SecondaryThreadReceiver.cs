/*
 * Moves EF message handling off the receiving thread. Messages raised by an EFFixReceiver's
 * Message event are cloned and put on a producer-consumer queue, and the thread started by
 * StartThread dequeues them and raises the typed event that matches each MsgType string. Real
 * order and real exec report messages are dropped at enqueue time when nobody is subscribed to
 * their event, while other types are queued regardless. Handler exceptions are caught and logged
 * per message, so one failing handler does not stop the dequeue loop.
 */
namespace LorraLin.ClientServer.EFFix
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using LorraLin.Common;
    using LorraLin.Common.Containers;
    using LorraLin.Common.Utils;
    using LorraLin.Logging;

    using EFMsgs;

    public class SecondaryThreadReceiver
    {
        /// <summary>
        /// Pairs a message with the user data handed only to the two Virtual events.
        /// </summary>
        struct QueuedMsg
        {
            public EFMsg Msg;
            public object UserData;

            public QueuedMsg(EFMsg msg)
            {
                this.Msg = msg;
                this.UserData = null;
            }

            public QueuedMsg(EFMsg msg, object userData)
            {
                this.Msg = msg;
                this.UserData = userData;
            }
        }

        public SecondaryThreadReceiver(string queueName)
        {
            _msgs = new ProducerConsumerQueue<QueuedMsg>(ProducerConsumerQueue.BurstyLoopSleepOptions, queueName);
        }

        /// <summary>
        /// The custom accessors forward to private events, so QueueMessage can test whether anyone
        /// is subscribed before queueing.
        /// </summary>
        public event Deleg<object, EFRealOrderMsg> RealOrder
        {
            add { _realOrder += value; }
            remove { _realOrder -= value; }
        }

        public event Deleg<object, EFRealExecReportMsg> RealExecReport
        {
            add { _realExecReport += value; }
            remove { _realExecReport -= value; }
        }

        public event Deleg<object, EFVirtualOrderMsg, object> VirtualOrderWithUserData
        {
            add { _virtualOrderWithUserData += value; }
            remove { _virtualOrderWithUserData -= value; }
        }

        public event Deleg<object, EFVirtualExecReportMsg, object> VirtualExecReportWithUserData
        {
            add { _virtualExecReportWithUserData += value; }
            remove { _virtualExecReportWithUserData -= value; }
        }

        /// <summary>
        /// For debugging
        /// </summary>
        public bool DebugLogging
        {
            get { return _debugLogging; }
            set { _debugLogging = value; }
        }

        public ProducerConsumerQueue Queue
        {
            get { return _msgs; }
        }

        /// <summary>
        /// Takes the same lock as enqueueing, so a clear cannot interleave with a message being
        /// added.
        /// </summary>
        public void Clear()
        {
            lock(_msgs)
                _msgs.Clear();
        }

        /// <summary>
        /// Removing before adding keeps repeated AssignTo calls from subscribing twice, which would
        /// queue every message twice.
        /// </summary>
        public void AssignTo(EFFixReceiver receiver)
        {
            receiver.Message -= this.QueueMessage;
            receiver.Message += this.QueueMessage;
        }

        /// <summary>
        /// ProcessMsg runs on this thread once for every dequeued item, so all events are raised on
        /// that thread.
        /// </summary>
        public void StartThread()
        {
            _msgs.StartThreadAndKeepDequeueing(_msgs.QueueName, ProcessMsg);
        }

        public void StopThread()
        {
            _msgs.Stop();
        }

        /// <summary>
        /// Example: an "EF11" message with no RealOrder subscriber returns at once and is never
        /// queued; an "EF10" message is queued even when nothing handles VirtualOrderWithUserData.
        /// </summary>
        public void QueueMessage(object sender, EFMsg msg, object userData)
        {
            switch(msg.MsgType)
            {
                case "EF11":
                    if(_realOrder == null)
                    {
                        if(_debugLogging)
                            Log.Debug("SecondaryThreadReceiver.QueueMessage() - Ignoring message, RealOrder event not subscribed.");
                        return; // Nobody subscribed, so don't queue it
                    }
                    break;
                case "EF13":
                    if(_realExecReport == null)
                    {
                        if(_debugLogging)
                            Log.Debug("SecondaryThreadReceiver.QueueMessage() - Ignoring message, RealExecReport event not subscribed.");
                        return; // Nobody subscribed, so don't queue it
                    }
                    break;
            }
            msg = (EFMsg)msg.Clone();
            this.QueueMessage(new QueuedMsg(msg, userData));
        }

        /// <summary>
        /// Matches the two-argument Message event used by AssignTo; user data is null, so Virtual
        /// handlers receive null.
        /// </summary>
        public void QueueMessage(object sender, EFMsg msg)
        {
            this.QueueMessage(sender, msg, null);
        }

        void QueueMessage(QueuedMsg queuedMsg)
        {
            lock(_msgs)
            {
                _msgs.Enqueue(queuedMsg);
            }
        }

        void ProcessMsg(object sender, QueuedMsg queuedMsg)
        {
            try
            {
                try
                {
                    EFMsg msg = queuedMsg.Msg;
                    // The casts rely on the MsgType string matching the concrete class; a mismatch
                    // throws and is logged by the inner catch. Types not listed here are dequeued
                    // and dropped.
                    switch(msg.MsgType)
                    {
                        case "EF11":
                            _realOrder?.Invoke(this, (EFRealOrderMsg)msg);
                            break;
                        case "EF13":
                            _realExecReport?.Invoke(this, (EFRealExecReportMsg)msg);
                            break;
                        case "EF10":
                            _virtualOrderWithUserData?.Invoke(this, (EFVirtualOrderMsg)msg, queuedMsg.UserData);
                            break;
                        case "EF12":
                            _virtualExecReportWithUserData?.Invoke(this, (EFVirtualExecReportMsg)msg, queuedMsg.UserData);
                            break;
                    }
                    if (_debugLogging)
                        Log.Debug("SecondaryThreadReceiver.ProcessMsgs() - Finished processing message: " + GetShortDesc(queuedMsg));
                }
                catch(Exception ex)
                {
                    LorraLin.Logging.Log.Exception("Unexpected error processing message in Secondary Thread", ex);
                }
            }
            catch(Exception ex)
            {
                LorraLin.Logging.Log.Exception("Unexpected error", ex);
            }
        }

        /// <summary>
        /// Builds the debug text, falling back to just the MsgType when the message is not the
        /// expected class or its payload is null.
        /// </summary>
        string GetShortDesc(QueuedMsg queuedMsg)
        {
            EFMsg msg = queuedMsg.Msg;
            switch(msg.MsgType)
            {
                case "EF11":
                    EFRealOrderMsg roMsg = msg as EFRealOrderMsg;
                    if(roMsg != null)
                    {
                        var un = roMsg.RealOrder;
                        if(un != null)
                            return "RealOrder ID=" + un.RealOrderID.ToString() + " VoID=" + un.VirtualOrderID.ToString();
                    }
                    break;
                case "EF13":
                    EFRealExecReportMsg reMsg = msg as EFRealExecReportMsg;
                    if(reMsg != null)
                    {
                        var un = reMsg.RealExecReport;
                        if(un != null)
                            return "RealOrder ID=" + un.RealOrderID.ToString() + " VoID=" + un.VirtualOrderID.ToString() + " CumQty=" + un.CumQty.ToString();
                    }
                    break;
            }
            return "MsgType=" + msg.MsgType;
        }

        private ProducerConsumerQueue<QueuedMsg> _msgs;
        private bool _threadStarted;
        bool _debugLogging;
        private event Deleg<object, EFRealOrderMsg> _realOrder;
        private event Deleg<object, EFRealExecReportMsg> _realExecReport;
        private event Deleg<object, EFVirtualOrderMsg, object> _virtualOrderWithUserData;
        private event Deleg<object, EFVirtualExecReportMsg, object> _virtualExecReportWithUserData;
    }
}
