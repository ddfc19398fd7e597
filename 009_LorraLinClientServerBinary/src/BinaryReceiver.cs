/*
 * Turns the transport's byte stream into messages. OnDataReceived prepends bytes left over from
 * the previous call, then walks the data frame by frame. Each frame starts with a varint total
 * length that counts the prefix itself, then a varint message code and a body for the
 * deserializer. For each frame the raw, message and message-bytes events fire, and Receive
 * dispatches by type, with structured-text messages going to callbacks registered per node name
 * and to the general event. A trailing partial frame is kept for the next call, so calls must
 * arrive in stream order.
 */
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorraLin.ClientServer.Binary
{
    public class BinaryReceiver
    {
        /// <summary>
        /// Guards callback registration; if it is still unset, assigning BinaryClient takes the
        /// client's SyncRoot.
        /// </summary>
        object _syncRoot;

        public event Action<object, string> RawMessage
        {
            add => _rawMessageEvent += value;
            remove => _rawMessageEvent -= value;
        }

        public event Action<object, ILogon> Logon
        {
            add => _logonEvent += value;
            remove => _logonEvent -= value;
        }

        public event Action<object, IMessage> Message
        {
            add => _messageEvent += value;
            remove => _messageEvent -= value;
        }

        public event Action<object, IMessage, byte[], int, int> MessageBytes
        {
            add => _messageBytesEvent += value;
            remove => _messageBytesEvent -= value;
        }

        public event Action<object, StructuredTextNessage> StructuredTextNessage
        {
            add => _structuredTextNessageEvent += value;
            remove => _structuredTextNessageEvent -= value;
        }

        public BinaryDeserializer Deserializer
        {
            get => _deserializer;
            set => _deserializer = value;
        }

        public object SyncRoot
        {
            get => _syncRoot;
            set => _syncRoot = value;
        }

        /// <summary>
        /// Node names already reported as having no handler, so each one is logged only once.
        /// </summary>
        HashSet<string> _unhandledStructuredTextNessageNames = new HashSet<string>();
        /// <summary>
        /// Callbacks keyed by node name. Receive takes a list's StaticList under the lock but
        /// invokes the callbacks after releasing it.
        /// </summary>
        Dictionary<string, RareWriteList<Action<object, StructuredTextNessage>>> _structuredTextMessageCallbacks
            = new Dictionary<string, RareWriteList<Action<object, StructuredTextNessage>>>();

        public BinaryClient BinaryClient
        {
            get => _binaryClient;
            set
            {
                _binaryClient = value;

                if (_syncRoot == null)
                    _syncRoot = value.SyncRoot;
            }
        }


        event Action<object, ILogon> _logonEvent;
        event Action<object, IMessage> _messageEvent;
        event Action<object, string> _rawMessageEvent;
        event Action<object, IMessage, byte[], int, int> _messageBytesEvent;
        event Action<object, StructuredTextNessage> _structuredTextNessageEvent;

        /// <summary>
        /// Start of an incomplete frame, carried over to the next OnDataReceived call;
        /// _pendingMsgLength counts its valid bytes.
        /// </summary>
        byte[] _pendingMsg;
        int _pendingMsgLength;
        BinaryClient _binaryClient;
        BinaryDeserializer _deserializer;

        public void OnDataReceived(object sender, DataReceivedArgs e)
        {
            int byteCount = e.BytesRead;
            byte[] bytes = e.Data;

            // Check pending messages (to be used next).
            if (_pendingMsg != null)
            {
                // Leftover bytes go first so the frame they begin continues with the new data; for
                // example, 3 leftover plus 10 new bytes gives byteCount 13.
                bytes = ArrayUtils.Concatenate(_pendingMsg, 0, _pendingMsgLength, bytes, 0, byteCount);
                byteCount += _pendingMsgLength;
                _pendingMsg = null;
                _pendingMsgLength = 0;
            }

            // Too few bytes to parse are kept whole and retried with the next data.
            if (bytes.Length < 4)
            {
                // Not enough bytes...To be considered the next time.
                _pendingMsg = bytes;
                _pendingMsgLength = byteCount;
                return;
            }

            int pos = 0;
            do
            {
                // Message length in bytes as an unsigned integer...
                int msgStartInBytes = pos;
                // Reads the varint length without going past byteCount, leaving pos just after the
                // prefix.
                var length = VarInt.GetUint(bytes, ref pos, byteCount);
                if (length <= (uint)(pos - msgStartInBytes))
                {
                    // A message must extend beyond its own length prefix; the framing
                    // of the remaining data can't be determined, so it is dropped.
                    _binaryClient.Logger.Error("Error receiving BinaryClient message: invalid message length {0}.", length);
                    return;
                }

                // Example: a frame starting at 20 with length 50, when byteCount is 60, copies the
                // 40 bytes from 20 onward; frames already handled before it are not kept.
                if (msgStartInBytes + length > byteCount)
                {
                    // Not enought bytes...To be considered the next time.
                    _pendingMsgLength = byteCount - msgStartInBytes;
                    _pendingMsg = new byte[_pendingMsgLength];
                    Array.Copy(bytes, msgStartInBytes, _pendingMsg, 0, _pendingMsgLength);
                    return;
                }

                uint msgCode;
                IMessage msg;
                object deserializeData = null;

                try
                {
                    msgCode = VarInt.GetUint(bytes, ref pos, byteCount);
                    // deserializeData receives extra per-message data from the deserializer and is
                    // passed on to Receive.
                    msg = _deserializer.Deserialize(bytes, length, (MsgType)msgCode, ref pos, ref deserializeData);

                    // A null result or an exception skips only this frame. MessageBytes still
                    // fires with a null message, and in a do-while, continue goes to the loop
                    // condition, so a frame ending at byteCount ends the loop.
                    if (msg == null)
                    {
                        _binaryClient.Logger.Error("Error deserializing BinaryClient message: Unknown error.");
                        CheckInvokeMessageBytesEvent(null, bytes, msgStartInBytes, (int)length);
                        pos = msgStartInBytes + (int)length;
                        continue;
                    }
                }
                catch (Exception exc)
                {
                    _binaryClient.Logger.Error("Error deserializing BinaryClient message: {0}", Print.PrintException(exc));
                    CheckInvokeMessageBytesEvent(null, bytes, msgStartInBytes, (int)length);
                    pos = msgStartInBytes + (int)length;
                    continue;
                }

                // Raw message event...
                var raw = _rawMessageEvent;
                if (raw != null)
                {
                    raw(sender, Encoding.ASCII.GetString(e.Data, 0, e.BytesRead));
                }

                CheckInvokeMessageEvent(msg);
                CheckInvokeMessageBytesEvent(msg, bytes, msgStartInBytes, (int)length);

                Receive(_binaryClient, msg, deserializeData);

                // Advances by the declared length, not by how far the deserializer read, so a
                // partly read body does not shift the framing of later frames.
                pos = msgStartInBytes + (int)length;
            }
            while (pos < byteCount);
        }

        /// <summary>
        /// Returns false when an equal delegate (same target and method) is already registered
        /// under the name; otherwise it adds it, creating the name's list if needed.
        /// </summary>
        public bool AddStructuredTextMessageCallback(string name, Action<object, StructuredTextNessage> callback)
        {
            using (Safe.Lock(_syncRoot))
            {
                var r = _structuredTextMessageCallbacks.GetOrCreate(name);

                foreach (var v in r)
                {
                    if (v == callback)
                        return false;
                }

                r.Add(callback);
                return true;
            }
        }

        /// <summary>
        /// Returns false when the name has no list; otherwise returns the list's Remove result, and
        /// an emptied list stays in the dictionary.
        /// </summary>
        public bool RemoveStructuredTextMessageCallback(string name, Action<object, StructuredTextNessage> callback)
        {
            using (Safe.Lock(_syncRoot))
            {
                if (_structuredTextMessageCallbacks.Get(name) is RareWriteList<Action<object, StructuredTextNessage>> r)
                    return r.Remove(callback);
                return false;
            }
        }

        public virtual void Receive(object sender, IMessage msg, object deserializeData)
        {
            switch (msg.MsgType)
            {
                case MsgType.StructuredTextMessage:
                    {
                        var m = (StructuredTextNessage)msg;
                        var name = m.MsgNode.Name;

                        IList<Action<object, StructuredTextNessage>> list = null;
                        Action<object, StructuredTextNessage> recv;

                        using (Safe.Lock(_syncRoot))
                        {
                            var cb = _structuredTextMessageCallbacks.Get(name);

                            if(cb != null && cb.Count > 0)
                                list = cb.StaticList;
                        }

                        recv = _structuredTextNessageEvent;
                        if(list != null)
                        {
                            foreach(var cb in list)
                                cb(sender, m);
                        } 

                        // Per-name callbacks and the general event both run; the one-time error is
                        // logged only when neither exists for the name.
                        if (recv != null)
                        {
                            recv(sender, m);
                        }
                        else
                        {
                            // Only alert for missing types once...
                            if(list == null)
                            {
                                lock(_unhandledStructuredTextNessageNames)
                                {
                                    if(! _unhandledStructuredTextNessageNames.Contains(name))
                                    {
                                        _unhandledStructuredTextNessageNames.Add(name);

                                        Log.Error("No callback registered to handle {{{0}=...}} StructuredTextNessage or all StructuredTextNessages.", name);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case MsgType.Logon:
                    {
                        var recv = _logonEvent;
                        if (recv == null)
                        {
                            break;
                        }

                        recv(sender, (ILogon)msg);
                        break;
                    }

                // A Logout is not dispatched here; BinaryClient judges the first message after
                // Logon through the Message event instead.
                case MsgType.Logout:
                    {
                        break;
                    }

                default:
                    Log.Warning("Could not decode Binary MsgType={0}", msg.MsgType);
                    break;
            }
        }

        public void CheckInvokeMessageEvent(IMessage msg)
        {
            var handler = _messageEvent;
            if (handler != null)
            {
                // Handlers get the BinaryClient as sender, not the transport object that raised
                // the data.
                handler(_binaryClient, msg);
            }
        }

        public void CheckInvokeMessageBytesEvent(IMessage msg, byte[] bytes, int start, int len)
        {
            var handler = _messageBytesEvent;
            if (handler != null)
            {
                handler(_binaryClient, msg, bytes, start, len);
            }
        }
    }
}
