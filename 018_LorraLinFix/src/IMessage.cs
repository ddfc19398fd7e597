/*
 * Header and trailer fields shared by the FIX message interfaces here (orders, rejects, news,
 * security lists), layered on IFieldMapper so the same values can be read or set as typed
 * properties.
 */
using System;

namespace LorraLin.Fix
{
    public interface IMessage : IFieldMapper
    {
        /// <summary>
        /// FixVersion has only a getter, while BeginString beside it is settable.
        /// </summary>
        FixVersion FixVersion { get; }
        string BeginString { get; set; }
        int BodyLength { get; set; }
        /// <summary>
        /// MsgType and MsgTypeString are each settable, giving an enum form and a string form of
        /// the message type.
        /// </summary>
        MsgType MsgType { get; set; }
        string MsgTypeString { get; set; }
        string SenderCompID { get; set; }
        string TargetCompID { get; set; }
        string TargetSubID { get; set; }
        string OnBehalfOfCompID { get; set; }
        string OnBehalfOfSubID { get; set; }
        string DeliverToCompID { get; set; }
        /// <summary>
        /// MsgSeqNum, LastMsgSeqNumProcessed and CheckSum are int?, so null stays distinct from 0,
        /// while SendingTime and OrigSendingTime are plain DateTime and have no null.
        /// </summary>
        int? MsgSeqNum { get; set; }
        DateTime SendingTime { get; set; }
        bool PossDupFlag { get; set; }
        bool PossResend { get; set; }
        DateTime OrigSendingTime { get; set; }
        int? LastMsgSeqNumProcessed { get; set; }
        int? CheckSum { get; set; }
    }
}
