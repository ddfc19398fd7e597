/*
 * Describes a server connection that can be started and disconnected. It sends several message
 * kinds: EFMsg singly or as a batch, FIX and binary IMessage types, and StructuredTextNessage. It
 * also exposes a settable EFFixClient and an EFFixReceiver.
 */
using EFMsgs;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
    public interface IServer
    {
        void Start();
        void Disconnect();
        void Send(EFMsg msg);
        /// <summary>
        /// The batch overload hands back an Exception object instead of returning nothing, so the
        /// caller inspects the returned value.
        /// </summary>
        System.Exception Send(IEnumerable<EFMsg> msgs);
        /// <summary>
        /// Both the Fix and the binary message namespaces are imported and each defines IMessage,
        /// so the two overloads name their types in full.
        /// </summary>
        void Send(LorraLin.Fix.IMessage msg);
        void Send(LorraLin.ClientServer.Binary.Messages.IMessage msg);
        void Send(StructuredTextNessage msg);

        EFFixClient Client { get; set; }

        EFFixReceiver MessageReceiver { get; }
    }
}
