/*
 * Declares the sending side of the binary protocol: a replaceable serializer, an asynchronous Send
 * of an IMessage, tracking of the last sent message, and a byte buffer source.
 */
using System;
using System.Runtime.CompilerServices;

using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common;

namespace LorraLin.ClientServer.Binary
{
    public interface IBinarySender
    {
        ISerializer Serializer { get; set; }

        event Action<object, IMessage, IMessage> DeserializeCheckEvent;

        IAsyncResult Send(IMessage msg);
        void SetLastSent(IMessage msg);

        byte[] CreateOrReuseBuffer();
    }
}
