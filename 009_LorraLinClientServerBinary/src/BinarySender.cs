/*
 * Sends messages over the client's transport. Send serializes into a reused buffer under the
 * serializer's lock and deserializes the bytes again with a private clone of the receiver's
 * deserializer, before handing them to the transport's byte sender. The round-trip comparison runs
 * only while DeserializeCheckEvent has a subscriber. It reports each message whose copy differs,
 * or null when deserializing throws.
 */
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;

namespace LorraLin.ClientServer.Binary
{
    public class BinarySender : IBinarySender
    {
        BinaryClient _binaryClient;
        public BinaryClient BinaryClient
        {
            get => _binaryClient;
            set => _binaryClient = value;
        }

        ISerializer _serializer;
        public ISerializer Serializer
        {
            get => _serializer;
            set => _serializer = value;
        }

        object SybcRoot => _serializer.SyncRoot;

        event Action<object, IMessage, IMessage> _deserializeCheckEvent;

        public event Action<object, IMessage, IMessage> DeserializeCheckEvent
        {
            add => _deserializeCheckEvent += value;
            remove => _deserializeCheckEvent -= value;
        }

        IDeserializer _checkDeserializer;
        /// <summary>
        /// A weak reference lets the buffer be reclaimed between sends; the next send then starts
        /// from an empty array that the serializer grows.
        /// </summary>
        WeakReference<byte[]> _buffer = new WeakReference<byte[]>(null);

        public BinarySender()
        {
        }

        public IAsyncResult Send(IMessage msg)
        {
            if (_serializer == null)
                throw new NullReferenceException("BinaryClient's BinarySerializer is not assigned");

            // The lock spans serialization, the shared buffer, the check deserializer and the
            // transport send, so concurrent sends cannot interleave their bytes.
            using (Safe.Lock(_serializer.SyncRoot))
            {
                int byteCount = 0;
                byte[] bytes = CreateOrReuseBuffer();

                // The serializer may swap in a larger array and sets byteCount; only the first
                // byteCount bytes are sent.
                _serializer.Serialize(msg, ref bytes, ref byteCount);
                _buffer.SetTarget(bytes);

                var check = _checkDeserializer;
                if(check == null)
                {
                    // Cloned once on the first send so the check keeps its own state apart from
                    // the receiver's deserializer.
                    check = (IDeserializer)_binaryClient.Receiver.Deserializer.Clone();
                    _checkDeserializer = check;
                }

                BinarySender.DeserializeCheck(_binaryClient, bytes, msg, _deserializeCheckEvent, check, MesasgeEquals);

                return _binaryClient.TranspClient.ByteSender.Send(bytes, 0, byteCount);
            }
        }

        public byte[] CreateOrReuseBuffer()
        {
            if (!_buffer.TryGetTarget(out var bytes) || bytes == null)
                bytes = new byte[0];

            return bytes;
        }

        public virtual void SetLastSent(IMessage message)
        {
            _serializer.SetLastSent(message);

            // Gives the check deserializer the same last message as the serializer so both keep a
            // matching last-message state.
            var des = _checkDeserializer;
            if (des != null)
                des.SetLastRecv(message);
        }

        public static void DeserializeCheck(object sender, byte[] bytes, IMessage msg, Action<object, IMessage, IMessage> ev, IDeserializer des, Func<IMessage, IMessage, bool> equals)
        {
            if (ev == null)
                return;

            try
            {
				if(msg.MsgType == MsgType.StructuredTextMessage)
				{
					var stmsg = (StructuredTextNessage)msg;

					// An outgoing BinSet is first applied to the check deserializer, just as the
					// receiving side applies it, before messages sent after it are deserialized.
					if (stmsg.MsgNode != null && stmsg.MsgNode.Name != null && stmsg.MsgNode.Name == "BinSet")
					{
						des.OnBinSetMessage(sender, stmsg);
					}
				}				
				
				int posStart = 0;
                var msgDes = des.Deserialize(bytes, ref posStart);
                des.SetLastRecv(msgDes);

                if (!equals(msg, msgDes))
                    ev(sender, msg, msgDes);
            }
            catch (Exception exc)
            {
                Log.Exception("Error on deserialize selfcheck", exc);
                ev(sender, msg, null);
            }
        }

        /// <summary>
        /// Two nulls are equal, a single null is not, and messages of different MsgType are never
        /// equal; otherwise the message's own Equals decides.
        /// </summary>
        bool MesasgeEquals(IMessage a, IMessage b)
        {
            if(a == null)
            {
                if (b == null)
                    return true;
                else
                    return false;
            }

            if (b == null)
                return false;

            if (a.MsgType != b.MsgType)
                return false;

            return a.Equals(b);
        }
    }
}
