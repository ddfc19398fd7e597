/*
 * Declares ISender. Its Send overloads each take one message form, or a sequence of EFMsg, and
 * return an IAsyncResult, and it exposes the byte sender and client it works with. The file also
 * declares EFMsgDelegate for typed handlers, plus IMsg and IOptimizedMsg, which expose a message's
 * bytes.
 */
using System;
using System.Collections.Generic;
using EFMsgs;

using LorraLin.Common;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.ClientServer.EFFix.Binary.Messages;

namespace LorraLin.ClientServer.EFFix
{
    public delegate void EFMsgDelegate<T>(EFFixClient sender, T msg) where T : EFMsg;

    public interface ISender
    {
        IAsyncResult LastAsyncResult { get; }
        IByteSender ByteSender { get; set; }
        EFFixClient EffixClient { get; }
        IAsyncResult Send(EFMsg msg);
        IAsyncResult Send(IEnumerable<EFMsg> msgs);
        IAsyncResult Send(IMessage msg);
        IAsyncResult Send(OptimizedEFMsg msg);
        IAsyncResult Send(OptimizedFixMsg msg);
        IAsyncResult Send(LorraLin.ClientServer.Binary.Messages.StructuredTextNessage msg);
    }

    public interface IMsg
    {
        byte[] ToBytes();
    }

    public interface IOptimizedMsg
    {
        byte[] MsgBytes { get; }
    }
}
