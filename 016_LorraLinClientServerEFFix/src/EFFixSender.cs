/*
 * Serializes EF messages as UTF-8, newline-terminated text and passes the bytes straight to an
 * IByteSender, with no queueing or throttling. Single EF sends raise the client's before- and
 * after-send events around the send and record the last result. Batch sends serialize every
 * message first, then split them into chunks of at most _maxSendSize bytes, each sent with its own
 * call. After EF text sends, a heartbeat can be sent once a configured number of bytes has gone
 * out since the last one. Structured text messages go to the binary sender in binary mode,
 * otherwise to the client's Sender as EF notify messages.
 */
using System;
using System.Text;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Fix;
using EFMsgs;
using IxnoZa.Structures;
using BINMessages = LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.EFFix
{
  /// <summary>
  /// EFFixSender is responsible for sending EFMessages to an
  /// EF server.
  /// It mainly deals with the asynchronous sending of the data.
  /// </summary>
  public class EFFixSender : ISender
  {
    /// <summary>
    /// UTF-8 can use several bytes per character, so buffer sizes come from GetByteCount rather
    /// than string length.
    /// </summary>
    public static readonly UTF8Encoding ENCODING = new UTF8Encoding(); // No BOM 

    private const double NORMAL_SEND_TIME = 2.0;
    private const double WARNING_SEND_TIME = 5.0;
    private const double ERROR_SEND_TIME = 12.0;

    private IByteSender _byteSender;
    private IAsyncResult _lastAsyncResult;

    private EFFixClient _effixClient;
    /// <summary>
    /// Largest chunk a batch send writes and sends at once: 8 MiB.
    /// </summary>
    private int _maxSendSize = 8 * 1024 * 1024;
    /// <summary>
    /// int.MaxValue turns the heartbeat check off.
    /// </summary>
    private int _sendHeartbeatEveryNumBytes = int.MaxValue;

    public EFFixSender(EFFixClient effixClient)
    {
      _effixClient = effixClient;
      // The byte sender comes from the client at construction; the setter can replace it later.
      this.ByteSender = effixClient.ByteSender;
    }

    public IByteSender ByteSender
    {
      get { return _byteSender; }
      set { _byteSender = value; }
    }

    public IAsyncResult LastAsyncResult
    {
      get { return _lastAsyncResult; }
      set { _lastAsyncResult = value; }
    }

    public EFFixClient EffixClient
    {
      get { return _effixClient; }
    }

    public int SendHeartbeatEveryNumBytes
    {
      get { return _sendHeartbeatEveryNumBytes; }
      set { _sendHeartbeatEveryNumBytes = value; }
    }

    #region ISender members

    /// <summary>
    /// EF18 messages do not trigger the heartbeat check; the result is stored as the last result
    /// even when null.
    /// </summary>
    public virtual IAsyncResult Send(EFMsg msg)
    {
      _effixClient.OnBeforeSendMessage(this, msg);

      string strMsg = msg.ToString() + "\n";
      byte[] buffer = ENCODING.GetBytes(strMsg);
      _effixClient.ComputeSentMessage(buffer.Length);
      IAsyncResult ar = AsyncSend(buffer, 0, buffer.Length);
      _lastAsyncResult = ar;
      if (msg.MsgType != "EF18")
      {
        CheckSendHeartbeat();
      }
      _effixClient.OnAfterSendMessage(this, msg);
      return ar;
    }

    /// <summary>
    /// Counts messages and raises before-send events, serializes each and sizes it with
    /// GetByteCount plus one for the newline. Then it writes messages into one buffer until the
    /// next would pass _maxSendSize, sends that chunk and subtracts its size from totalSize. The
    /// result is that of the last chunk sent.
    /// </summary>
    public virtual IAsyncResult Send(System.Collections.Generic.IEnumerable<EFMsg> msgs)
    {
      int msgCount = 0;
      foreach (EFMsg msg in msgs)
      {
        msgCount++;
        _effixClient.OnBeforeSendMessage(this, msg);
      }

      System.Collections.ICollection coll = msgs as System.Collections.ICollection;
      System.Collections.Generic.List<string> msgStrings;
      if (coll != null)
      {
        msgStrings = new System.Collections.Generic.List<string>(coll.Count);
      }
      else
      {
        msgStrings = new System.Collections.Generic.List<string>();
      }

      IAsyncResult ar = null;
      int totalSize = 0;

      foreach (EFMsg msg in msgs)
      {
        string strMsg = null;
        try
        {
          strMsg = msg.ToString();
          msgStrings.Add(strMsg);
          totalSize += ENCODING.GetByteCount(msgStrings[msgStrings.Count - 1]) + 1;
        }
        catch (Exception e)
        {
          throw new ApplicationException("Can't serialize EFMsg: " + strMsg, e);
        }
      }
      int byteStart = 0;
      int maxSend = _maxSendSize;

      byte[] buffer = null;
      while (totalSize > 0)
      {
        int bufferSize = -1;
        try
        {
          if (totalSize <= _maxSendSize)
          {
            bufferSize = totalSize;
            // The buffer is allocated once, sized by the first chunk, and later chunks reuse it
            // from the start; when the whole batch fits under the limit, one pass sends it all.
            buffer = buffer ?? new byte[bufferSize];
          }
          else
          {
            bufferSize = _maxSendSize;
            buffer = buffer ?? new byte[_maxSendSize];
          }
        }
        catch (OutOfMemoryException oom)
        {
          throw new OutOfMemoryException(string.Format("Error allocating buffer to send multiple messages of length: {0:N0} / {1:N0}", bufferSize, totalSize), oom);
        }

        int begin = 0;
        // byteStart is a message index, not a byte offset, and it persists across chunks, so each
        // chunk resumes at the first message not yet written.
        for (; byteStart < msgStrings.Count; byteStart++)
        {
          string strMsg;
          try
          {
            strMsg = msgStrings[byteStart];
            int strMsgLen = strMsg.Length;

            int end = begin + ENCODING.GetByteCount(strMsg) + 1;

            // With an 8 MiB limit and 8 MiB minus 10 bytes written, a 20-byte message exceeds the
            // limit, so the chunk closes and that message starts the next one.
            if (end > maxSend)
            {
              if (_effixClient.TraceLogging)
                Log.Trace("EFFixSender.Send() - Send buffer of {0} broken in {1} chunk", totalSize, end);
              break;
            }

            // GetBytes returns the bytes written, which exceeds the character count for non-ASCII
            // text, so begin advances by bytes.
            strMsgLen = ENCODING.GetBytes(msgStrings[byteStart], 0, strMsgLen, buffer, begin);
            begin += strMsgLen;
            buffer[begin] = (byte)'\n';
            begin++;
          }
          catch (Exception e)
          {
            throw new ApplicationException("Can't serialize EFMsg: " + msgStrings[byteStart], e);
          }
        }

        // Only the written part of the buffer is sent.
        _effixClient.ComputeSentMessages(begin, msgCount);

        ar = AsyncSend(buffer, 0, begin);
        if (ar == null)
        {
          return ar;
        }

        // A single message larger than _maxSendSize leaves the chunk empty; after that empty send
        // the loop logs and stops, leaving the rest unsent.
        if (begin == 0)
        {
          Log.Error("EFFixSender.Send( IEnumerable<EFMsg> ) had a zero  byteStart");
          break;
        }

        totalSize -= begin;
        _lastAsyncResult = ar;
      }
      // The heartbeat check runs once per batch, not once per chunk.
      CheckSendHeartbeat();

      foreach (EFMsg msg in msgs)
      {
        _effixClient.OnAfterSendMessage(this, msg);
      }
      return ar;
    }

    /// <summary>
    /// Stamps SendingTime in UTC, encodes, counts and sends; the after-send event gets the encoded
    /// bytes only when the byte sender returned a result.
    /// </summary>
    public virtual IAsyncResult Send(IMessage msg)
    {
      IFixEncoder encoder = _effixClient.FixEncoder;
      if (encoder == null)
      {
        throw new ApplicationException("Can't send FIX message to EFFix Client. No IFixEncoder assigned.");
      }

      msg.SendingTime = DateTime.UtcNow;
      byte[] buffer = encoder.ToBytes(msg);

      _effixClient.ComputeSentMessage(buffer.Length);
      IAsyncResult ar = AsyncSend(buffer, 0, buffer.Length);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;

      _effixClient.OnAfterSendFixMessage(_effixClient, msg, buffer, 0, buffer.Length);
      return ar;
    }

    /// <summary>
    /// Routed through the IOptimizedMsg overload, which raises the before- and after-send events
    /// with OriginalMsg.
    /// </summary>
    public virtual IAsyncResult Send(OptimizedEFMsg msg)
    {
      _effixClient.ComputeSentMessage(msg.MsgBytes.Length);
      return AsyncSend(msg, true, null);
    }

    public virtual IAsyncResult Send(OptimizedFixMsg msg)
    {
      _effixClient.ComputeSentMessage(msg.MsgBytes.Length);
      IAsyncResult ar = AsyncSend(msg.MsgBytes, 0, msg.MsgBytes.Length);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;
      return ar;
    }

    public virtual IAsyncResult Send(BINMessages.StructuredTextNessage msg)
    {
      // The client's byte count is read before and after, and the difference is reported as one
      // sent message.
      long numBytesSend = _effixClient.NumBytesSent;
      IAsyncResult ar;
      if (_effixClient.BinaryMode)
      {
        ar = _effixClient.BinarySender.Send((BINMessages.IMessage)msg);
      }
      else
      {
        EFNotifyMsg notify = ToNotifyMsg(msg);
        ar = _effixClient.Sender.Send((EFMsg)notify);
      }
      _effixClient.ComputeSentMessage((int)(_effixClient.NumBytesSent - numBytesSend));
      return ar;
    }
    #endregion

    public void Flush()
    {
      _byteSender.Flush();
    }

    /// <summary>
    /// Wraps the node's text in braces and stores it as the notify text; the StringBuilder capacity
    /// is only a starting size.
    /// </summary>
    public static EFNotifyMsg ToNotifyMsg(BINMessages.StructuredTextNessage msg)
    {
      BINMessages.StructuredTextNessage.INode node = msg.MsgNode;
      EFNotifyMsg notify = new EFNotifyMsg(NotifyCodes.StructuredTextMessage);
      StringBuilder sb = new StringBuilder(node.Name != null ? node.Name.Length : (node.Nodes.Count * 4));
      sb.Append('{');
      node.ToString(sb);
      sb.Append('}');
      notify.TextWithEquals = sb.ToString();
      return notify;
    }

    #region TCP socket AsyncSend

    // Send the specified buffer
    private IAsyncResult AsyncSend(byte[] buffer, int offset, int size)
    {
      return (_byteSender.Send(buffer, offset, size));
    }

    // Send the specified buffer
    private IAsyncResult AsyncSend(byte[] buffer, int offset, int size, bool increaseBackgroundMsgsBudget, object userData)
    {
      return (_byteSender.Send(buffer, offset, size));
    }

    // Send the specified buffer
    private IAsyncResult AsyncSend(IOptimizedMsg msg, bool increaseBackgroundMsgsBudget, object userData)
    {
      // Callers here pass only OptimizedEFMsg, whose OriginalMsg feeds the client's events.
      OptimizedEFMsg efMsg = msg as OptimizedEFMsg;

      _effixClient.OnBeforeSendMessage(this, efMsg.OriginalMsg);

      _effixClient.ComputeSentMessage(msg.MsgBytes.Length);
      IAsyncResult ar = AsyncSend(msg.MsgBytes, 0, msg.MsgBytes.Length, increaseBackgroundMsgsBudget, userData);
      _lastAsyncResult = ar;

      _effixClient.OnAfterSendMessage(this, efMsg.OriginalMsg);

      return ar;
    }

    // Callback from asynchronous send of single message
    private void AfterAsyncSend(IAsyncResult ar, object userData)
    {
      // Invokes the callback with UserData only when the user data is a BackgroundMessageData
      // carrying a callback.
      BackgroundMessageData msgData = userData as BackgroundMessageData;

      if (msgData != null && msgData.Callback != null)
      {
        msgData.Callback(msgData.UserData);
      }
    }

    #endregion

    /// <summary>
    /// Bundles an optimized message with a callback and its user data, which AfterAsyncSend
    /// unpacks.
    /// </summary>
    private class BackgroundMessageData
    {
      public IOptimizedMsg Msg;
      public Deleg<object> Callback;
      public object UserData;

      public BackgroundMessageData(IOptimizedMsg msg, Deleg<object> callback, object userData)
      {
        Msg = msg;
        Callback = callback;
        UserData = userData;
      }
    }

    // Determine whether we should send a heartbeat (and send it)
    private void CheckSendHeartbeat()
    {
      // With every 1000 bytes, last heartbeat at 5000 and 6200 sent, the 1200-byte gap triggers a
      // heartbeat.
      int everyNumBytes = _sendHeartbeatEveryNumBytes;
      if (everyNumBytes == int.MaxValue)
      {
        return;
      }

      long numBytesSent = _byteSender.NumBytesSent;
      if (numBytesSent - _effixClient.LastHeartbeatNumBytesSent >= everyNumBytes)
      {
        using (Safe.Lock(_effixClient.SyncRoot))
        {
          _effixClient.SendHeartbeat(_effixClient.RequestHeartbeatEcho);
          // The next interval is measured from the client's byte count right after this heartbeat.
          _effixClient.LastHeartbeatNumBytesSent = _effixClient.NumBytesSent;
        }
      }
    }
  }
}
