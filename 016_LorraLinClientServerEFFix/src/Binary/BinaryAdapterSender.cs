/*
 * Sends messages by serializing each one into a byte array and passing it to the ByteSender of an
 * EFFixClient, then storing the returned IAsyncResult as the last result. EF messages are wrapped
 * in an EfFixBinaryContainer and serialized with the client's BinarySerializer. Binary IMessages
 * use the assigned serializer under the client's SyncRoot lock and reuse one send buffer. While a
 * deserialize-check handler is subscribed, each binary message sent is checked against a lazily
 * cloned copy of the binary client's receiver deserializer.
 */
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using EFMsgs;
using IMessage = LorraLin.ClientServer.Binary.Messages.IMessage;

namespace LorraLin.ClientServer.EFFix.Binary {
  public class BinaryAdapterSender : ISender, IBinarySender {

    private bool _writeUndecodedSentMsgs;
    private event Action<object, IMessage, IMessage> _deserializeCheckEvent;

    private EFFixClient _effixClient;
    private BinaryClient _binaryClient;
    private ISerializer _serializer;
    private IDeserializer _checkDeserializer;
    /// <summary>
    /// Starts empty. The serializer may replace it by ref with a larger array, and each binary send
    /// stores that array back so later sends reuse it.
    /// </summary>
    private byte[] _sendBuffer = new byte[0];
    private System.IAsyncResult _lastAsyncResult;
    private HashSet<string> _allowedMsgs = new HashSet<string>();

    public BinaryAdapterSender() {
    }

    event Action<object, IMessage, IMessage> IBinarySender.DeserializeCheckEvent {
      add { _deserializeCheckEvent += value; }
      remove { _deserializeCheckEvent -= value; }
    }

    public bool WriteDecodedSentMsgs {
      get { return _writeUndecodedSentMsgs; }
      set { _writeUndecodedSentMsgs = value; }
    }


    public IAsyncResult LastAsyncResult {
      get { return _lastAsyncResult; }
    }

    public IByteSender ByteSender {
      get { return _effixClient.ByteSender; }
      // The setter only logs an error, because the sender always comes from the EF client.
      set { Log.Error("Can't set BinaryAdapterSender.ByteSender"); }
    }

    public EFFixClient EffixClient {
      get { return _effixClient; }
      set { _effixClient = value; }
    }

    public void AddAllowedMsg(string msgType) {
      _allowedMsgs.Add(msgType);
    }

    public IAsyncResult Send(EFMsgs.EFMsg msg) {
      EfFixBinaryContainer container = new EfFixBinaryContainer();
      container.Msg = msg;
      int sendlength = 0;
      byte[] array = new byte[0];
      // This uses a fresh empty array on each call rather than _sendBuffer. The serializer grows
      // it by ref and reports the written length in sendlength, and only that many bytes are sent.
      _effixClient.BinarySerializer.Serialize(container, ref array, ref sendlength);

      IAsyncResult asyncResult = _effixClient.ByteSender.Send(array, 0, sendlength);
      _lastAsyncResult = asyncResult;
      return asyncResult;
    }

    /// <summary>
    /// Messages are sent in order, and the result of the last one is returned, or null when the
    /// sequence is empty.
    /// </summary>
    public IAsyncResult Send(IEnumerable<EFMsg> msgs) {
      IAsyncResult lastAsyncResult = null;
      foreach (EFMsg msg in msgs)
        lastAsyncResult = Send(msg);
      return lastAsyncResult;
    }

    public IAsyncResult Send(LorraLin.Fix.IMessage msg) {
      return null;
    }

    public IAsyncResult Send(OptimizedEFMsg msg) {
      string type = msg.OriginalMsg.MsgType;
      // For types EF14 and EF12 an error is logged, but the original EF message is still sent
      // below.
      if (type == "EF14" || type == "EF12") {
        Log.Error("Can't send OptimizedEFMsg '{0}' through binary channel: {1}", 
                  (msg != null && msg.OriginalMsg != null ? msg.OriginalMsg.MsgType : "?"),
                  (msg != null ? Encoding.ASCII.GetString(msg.MsgBytes) : "<null msg>"));
      }
      return Send(msg.OriginalMsg);
    }

    public IAsyncResult Send(OptimizedFixMsg msg) {
      return null;
    }

    public IAsyncResult Send(LorraLin.ClientServer.Binary.Messages.IMessage msg) {
      // Holding SyncRoot keeps the shared buffer and the serializer's last-sent state consistent
      // for callers that lock the same object, including the lazy creation of the check
      // deserializer.
      using (LorraLin.Common.Utils.Safe.Lock(_effixClient.SyncRoot)) {
        int sendlength = 0;
        byte[] array = _sendBuffer;
        _serializer.Serialize(msg, ref array, ref sendlength);
        _serializer.SetLastSent(msg);
        IAsyncResult asyncResult = _effixClient.ByteSender.Send(array, 0, sendlength);
        _lastAsyncResult = asyncResult;
        if (_writeUndecodedSentMsgs)
          Log.Trace("=> msg to int [{0}]: {1}", _effixClient.Username, msg);
        // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it between
        // the check and the call.
        var checkEvent = _deserializeCheckEvent;
        if (checkEvent != null) {
          var deser = GetOrCraeteCheckDeserializer();
          BinarySender.DeserializeCheck(this._binaryClient, array, msg, checkEvent, deser, MesasgeEquals);
        }
        // Stores back the buffer the serializer may have reallocated.
        _sendBuffer = array;
        return asyncResult;
      }
    }

    public IAsyncResult Send(StructuredTextNessage msg) {
      return Send((IMessage)msg);
    }

    public BinaryClient BinaryClient {
      get { return _binaryClient; }
      set { _binaryClient = value; }
    }

    public ISerializer Serializer {
      get { return _serializer; }
      set { _serializer = value; }
    }

    /// <summary>
    /// Returns the current shared buffer itself, not a copy.
    /// </summary>
    public byte[] CreateOrReuseBuffer() {
      return _sendBuffer;
    }

    public virtual void SetLastSent(IMessage message) {
      _serializer.SetLastSent(message);
      // Keeps the check deserializer's last-received state in step with the serializer's last-sent
      // state, so its decoding matches what was sent.
      if (_deserializeCheckEvent != null)
        GetOrCraeteCheckDeserializer().SetLastRecv(message);
    }

    private IDeserializer GetOrCraeteCheckDeserializer() {
      // The lock-free fast path returns an existing clone. The recheck under the lock ensures that
      // only one clone is created and stored.
      var checkDeser = _checkDeserializer; // atomic
      if (checkDeser != null)
        return checkDeser;

      using (LorraLin.Common.Utils.Safe.Lock(_effixClient.SyncRoot)) {

        checkDeser = _checkDeserializer;
        if (checkDeser != null)
          return checkDeser;

        checkDeser = (IDeserializer)_binaryClient.Receiver.Deserializer.Clone();
        _checkDeserializer = checkDeser;
      }
      return checkDeser;
    }

    private bool MesasgeEquals(IMessage a, IMessage b) {
      if (a == null) {
        if (b == null)
          return true;
        return false;
      }

      if (b == null || a.MsgType != b.MsgType)
        return false;

      if (a.MsgType == RobotOrder.Id) {
        RobotOrder A = (RobotOrder)a;
        RobotOrder B = (RobotOrder)b;
        return A.Equals(B, RobotOrder.CompareOptions.Create | RobotOrder.CompareOptions.FixMessageId);
      }

      return a.Equals(b);
    }
  }
}
