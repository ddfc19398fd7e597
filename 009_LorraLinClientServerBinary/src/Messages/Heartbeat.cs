/*
 * Heartbeat message, visible only inside its assembly, with its type fixed to MsgType.Heartbeat.
 * It carries two ping flags and a sending time, which default to false, false and
 * DateTime.MinValue.
 */
using System;

namespace LorraLin.ClientServer.Binary.Messages
{
    class Heartbeat : IMessage
    {
        bool _requestPing;
        bool _pingReply;
        DateTime _sendingTime;

        public MsgType MsgType { get { return MsgType.Heartbeat; } }

        public bool RequestPing { get { return _requestPing; } set { _requestPing = value; } }
        public bool PingReply { get { return _pingReply; } set { _pingReply = value; } }
        public DateTime SendingTime { get { return _sendingTime; } set { _sendingTime = value; } }
    }
}
