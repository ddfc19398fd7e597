/*
 * Extends the log file to record sent and received FIX messages with their sequence numbers, raise
 * Loaded and Opened events, and read messages back.
 */
using LorraLin.Common.Utils;
using System.Collections.Generic;

namespace LorraLin.Fix.Utils
{
    public interface IMessageLogFile : ILogFile
    {
        event Deleg<object, IFixClient> Loaded;
        event Deleg<object, IFixClient> Opened;

        int LastSentMsgSeqNum { get; }

        int LastReceivedMsgSeqNum { get; }

        bool ReadBackOnOpen { get; set; }

        void WriteSentMsg(int? msgSeqNum, byte[] bytes, int start, int count);

        void WriteReceivedMsg(int? msgSeqNum, byte[] bytes, int start, int count);

        /// <summary>
        /// GetAllMessages fills two lists passed by ref, one for each direction, and returns an
        /// int.
        /// </summary>
        int GetAllMessages(ref List<IMessage> sentMsgs, ref List<IMessage> recvMsgs);

        /// <summary>
        /// beginSeqNo and endSeqNo mirror the range in IResendRequest, where an EndSeqNo of 0 means
        /// infinity.
        /// </summary>
        bool GetSentMessages(int beginSeqNo, int endSeqNo,
            out IEnumerable<IMessage> messages);

        void ResetSeqNum();
    }
}
