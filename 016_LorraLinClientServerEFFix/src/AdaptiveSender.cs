/*
 * Sends EF messages through an IByteSender while keeping the bytes in flight near a target, and
 * queues messages once that target is reached or a queue already exists. Single EF and optimized
 * EF sends go out at once when the in-flight count is under the target and nothing is queued.
 * Otherwise they are queued, and a queued, still unsent message with the same order or exec-report
 * key is overwritten in place instead of adding a second entry. Each completed byte-level send
 * lowers the in-flight count in AfterAsyncSend, which then drains the queue while under the target
 * and clears the key maps once the queue is empty. FIX, pre-encoded FIX and batch sends skip the
 * queue, except that a batch goes through it when messages are already waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;

using LorraLin.Common.Utils;
using LorraLin.Fix;
using EFMsgs;
using BINMessages = LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.EFFix
{
  /// <summary>
  /// An opimized sender that would automatically throttle when there is to much data queued
  /// and replace/drop older pending messages when there are too much messages buffered
  /// </summary>
  public class AdaptiveSender : ISender
  {
    /// <summary>
    /// ASCII gives one byte per character, which lets Send(IEnumerable) size its buffer from string
    /// lengths alone.
    /// </summary>
    static public readonly ASCIIEncoding ENCODING = new ASCIIEncoding();

    /// <summary>
    /// FIFO of entries waiting for the backlog to drop; the same object is returned as SyncRoot, so
    /// it is also this sender's lock.
    /// </summary>
    private Queue<IPendingMsg> _pendingMsgs = new Queue<IPendingMsg>();
    /// <summary>
    /// Unsent queued EF11 entries by RealOrderID, so a newer update for the same order overwrites
    /// the queued one instead of queueing again.
    /// </summary>
    private Dictionary<long, EfPendingMsg> _realOrder = new Dictionary<long, EfPendingMsg>();
    /// <summary>
    /// Same tracking for EF13 messages, keyed by the exec report's RealOrderID.
    /// </summary>
    private Dictionary<long, EfPendingMsg> _realExecReport = new Dictionary<long, EfPendingMsg>();
    /// <summary>
    /// EF12 entries keyed by VirtualOrderID together with Symbol.
    /// </summary>
    private Dictionary<tuple<long, string>, EfPendingMsg> _virtualExecReports = new Dictionary<tuple<long, string>, EfPendingMsg>();
    private IByteSender _byteSender;
    private IAsyncResult _lastAsyncResult;
    private EFFixClient _effixClient;
    /// <summary>
    /// Bytes handed to the byte sender whose completion callback has not yet run; changed with
    /// Interlocked because callbacks can run on other threads.
    /// </summary>
    private int _pendingBytes;
    /// <summary>
    /// At or above this many in-flight bytes, single sends are queued and the drain loop in
    /// AfterAsyncSend stops.
    /// </summary>
    private int _targetPendingBytes = 16384;
    /// <summary>
    /// Counts messages overwritten while queued; suppressed bytes are only added for optimized
    /// messages.
    /// </summary>
    private int _numSuppressedMsgs;
    private int _numSuppressedBytes;
    /// <summary>
    /// Entry CreatePendingMsg made during the current Send, so Send enqueues that very object and
    /// the key map and queue share it; reset to null before each check.
    /// </summary>
    private EfPendingMsg _trackedPendingMsg;

    /// <summary>
    /// Sent becomes true when the entry leaves the queue, after which CheckHasPendingMsg no longer
    /// overwrites it.
    /// </summary>
    private class PendingMsg : IPendingMsg
    {
      public bool Sent { get; set; }
    }

    private class EfPendingMsg : PendingMsg, IPendingMsg
    {
      public EFMsg Msg;
      public IAsyncResult AsyncResult;
    }

    /// <summary>
    /// Also carries the pre-encoded message, which ReplacePendingMsg updates along with Msg.
    /// </summary>
    private class OptimizedEfPendingMsg : EfPendingMsg, IPendingMsg
    {
      public OptimizedEFMsg OptimizedMsg;
    }

    private interface IPendingMsg
    {
      bool Sent { get; set; }
    }

    public AdaptiveSender(EFFixClient effixClient)
    {
      _effixClient = effixClient;
      // Declares the client's lock as taken before this sender's; each LockMulti below takes
      // client, base client, then sender in that order.
      DebugLock.SetLockOrder(effixClient.SyncRoot, this.SyncRoot);
    }

    public IAsyncResult LastAsyncResult
    {
      get { return _lastAsyncResult; }
    }

    public IByteSender ByteSender
    {
      get { return _byteSender; }
      set { _byteSender = value; }
    }

    public EFFixClient EffixClient
    {
      get { return _effixClient; }
    }

    /// <summary>
    /// The result is the byte sender's own result, the earlier result of a queued message that was
    /// overwritten, or a new AsyncResultBase for a freshly queued entry. For example, with 20000
    /// bytes in flight and the default target of 16384 the message is queued even when the queue is
    /// empty. When an existing entry is overwritten the method returns before OnAfterSendMessage.
    /// </summary>
    public IAsyncResult Send(EFMsg msg)
    {
      _effixClient.OnBeforeSendMessage(this, msg);
      IAsyncResult ar;
      using (Safe.LockMulti(_effixClient.SyncRoot, _effixClient.BaseClient.SyncRoot, this.SyncRoot))
      {
        // only async send if we are not building a backlog of data
        if (_pendingBytes < _targetPendingBytes && _pendingMsgs.Count == 0)
        {
          ar = AsyncSend(msg);
        }
        else
        {
          // Cleared so an entry left over from an earlier call is not enqueued; CheckHasPendingMsg
          // sets it only when it starts tracking this message.
          _trackedPendingMsg = null;
          ar = CheckHasPendingMsg(msg, null);
          if (ar != null)
          {
            return ar;
          }
          ar = new AsyncResultBase();
          // Reusing the tracked entry keeps the key map and the queue pointing at the same object,
          // so a later overwrite changes what is eventually sent.
          EfPendingMsg pendingMsg = _trackedPendingMsg ?? new EfPendingMsg
          {
            Msg = msg,
          };
          pendingMsg.AsyncResult = ar;
          _pendingMsgs.Enqueue(pendingMsg);
        }
      }
      _effixClient.OnAfterSendMessage(this, msg);
      return ar;
    }

    /// <summary>
    /// If anything is queued, each message goes through the single Send so it stays behind the
    /// queue and can be coalesced; the last result is returned, or null for an empty sequence.
    /// Otherwise all messages go out as one newline-separated buffer whatever the backlog. msgs is
    /// enumerated up to three times, so it must yield the same items each time.
    /// </summary>
    public IAsyncResult Send(IEnumerable<EFMsg> msgs)
    {
      IAsyncResult ar = null;
      if (_pendingMsgs.Count > 0)
      {
        foreach (EFMsg msg in msgs)
        {
          ar = Send(msg);
        }
        return ar;
      }

      foreach (EFMsg msg in msgs)
      {
        _effixClient.OnBeforeSendMessage(this, msg);
      }

      ICollection coll = msgs as ICollection;
      List<string> msgStrings;
      if (coll != null)
      {
        msgStrings = new List<string>(coll.Count);
      }
      else
      {
        msgStrings = new List<string>();
      }
      int totalSize = 0;

      foreach (EFMsg msg in msgs)
      {
        msgStrings.Add(msg.ToString());
        // Length plus one for the newline equals the byte count under ASCII; for "A=1" and "B=22"
        // the buffer is 4 + 5 = 9 bytes.
        totalSize += msgStrings[msgStrings.Count - 1].Length + 1;
      }
      int byteStart = 0;
      byte[] buffer = new byte[totalSize];

      for (int i = 0; i < msgStrings.Count; i++)
      {
        string strMsg = msgStrings[i];

        int strMsgLen = strMsg.Length;
        ENCODING.GetBytes(strMsg, 0, strMsgLen, buffer, byteStart);
        byteStart += strMsgLen;
        buffer[byteStart] = (byte)'\n';
        byteStart++;
      }

      // Raised before sending so the completion callback's decrement by the same size balances it
      // even if the callback runs at once.
      Interlocked.Add(ref _pendingBytes, buffer.Length);
      ar = AsyncSend(buffer, 0, buffer.Length);
      // A null result stops before the last result is recorded and before the after-send
      // notifications.
      if (ar == null)
      {
        return ar;
      }

      _lastAsyncResult = ar;

      foreach (EFMsg msg in msgs)
      {
        _effixClient.OnAfterSendMessage(this, msg);
      }
      return ar;
    }

    /// <summary>
    /// Stamps SendingTime in UTC, then encodes with the client's FixEncoder; throws
    /// ApplicationException when none is set. The bytes go out directly, never through the queue.
    /// </summary>
    public IAsyncResult Send(IMessage msg)
    {
      IFixEncoder encoder = _effixClient.FixEncoder;
      if (encoder == null)
      {
        throw new ApplicationException("Can't send FIX message to EFFix Client. No IFixEncoder assigned.");
      }

      msg.SendingTime = DateTime.UtcNow;
      byte[] buffer = encoder.ToBytes(msg);

      _effixClient.ComputeSentMessage(buffer.Length);

      Interlocked.Add(ref _pendingBytes, buffer.Length);
      IAsyncResult ar = AsyncSend(buffer, 0, buffer.Length);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;
      return ar;
    }

    /// <summary>
    /// Same flow as Send(EFMsg), except the direct path sends the pre-encoded bytes; the client's
    /// events receive OriginalMsg.
    /// </summary>
    public IAsyncResult Send(OptimizedEFMsg msg)
    {
      _effixClient.OnBeforeSendMessage(this, msg.OriginalMsg);
      IAsyncResult ar;
      using (Safe.LockMulti(_effixClient.SyncRoot, _effixClient.BaseClient.SyncRoot, this.SyncRoot))
      {
        // only async send if we are not building a backlog of data
        if (_pendingBytes < _targetPendingBytes && _pendingMsgs.Count == 0)
        {
          ar = AsyncSend(msg);
        }
        else
        {
          _trackedPendingMsg = null;
          ar = CheckHasPendingMsg(msg.OriginalMsg, msg);
          if (ar != null)
          {
            return ar;
          }

          ar = new AsyncResultBase();
          // CreatePendingMsg builds an OptimizedEfPendingMsg whenever an optimized message is
          // passed, so this cast succeeds for an entry tracked during this call.
          OptimizedEfPendingMsg pendingMsg = (_trackedPendingMsg as OptimizedEfPendingMsg) ?? new OptimizedEfPendingMsg
          {
            Msg = msg.OriginalMsg,
            OptimizedMsg = msg,
          };
          pendingMsg.AsyncResult = ar;
          _pendingMsgs.Enqueue(pendingMsg);
        }
      }
      _effixClient.OnAfterSendMessage(this, msg.OriginalMsg);
      return ar;
    }

    /// <summary>
    /// Pre-encoded FIX bytes are counted and sent directly, bypassing the queue.
    /// </summary>
    public IAsyncResult Send(OptimizedFixMsg msg)
    {
      _effixClient.ComputeSentMessage(msg.MsgBytes.Length);
      Interlocked.Add(ref _pendingBytes, msg.MsgBytes.Length);
      IAsyncResult ar = AsyncSend(msg.MsgBytes, 0, msg.MsgBytes.Length);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;
      return ar;
    }

    public IAsyncResult Send(BINMessages.StructuredTextNessage msg)
    {
      // Converted to an EF notify message and passed through Send(EFMsg), so it is throttled and
      // queued like any other EF message.
      EFNotifyMsg notify = EFFixSender.ToNotifyMsg(msg);
      return Send((EFMsg)notify);
    }

    public object SyncRoot
    {
      get { return _pendingMsgs; }
    }

    public int TargetPendingBytes
    {
      get { return _targetPendingBytes; }
      set { _targetPendingBytes = value; }
    }

    public int NumSuppressedMsgs
    {
      get { return _numSuppressedMsgs; }
      set { _numSuppressedMsgs = value; }
    }

    public int NumSuppressedBytes
    {
      get { return _numSuppressedBytes; }
      set { _numSuppressedBytes = value; }
    }

    /// <summary>
    /// Returns the existing entry's result when an unsent entry with the same key exists, after
    /// overwriting its message; returns null when the caller must enqueue. The first time a key is
    /// seen, it creates and records an entry and sets _trackedPendingMsg. If the entry for the key
    /// was already sent, the key is dropped and the new message is queued untracked. An ID of zero,
    /// and any type other than EF11, EF12 or EF13, is never coalesced.
    /// </summary>
    private IAsyncResult CheckHasPendingMsg(EFMsg msg, OptimizedEFMsg optimizedMsg)
    {
      string msgType = msg.MsgType;
      switch (msgType)
      {
        case "EF11":
          long realOrderID = ((EFRealOrderMsg)msg).RealOrder.RealOrderID;
          if (realOrderID == 0)
          {
            break;
          }

          EfPendingMsg exPendingMsg;
          if (_realOrder.TryGetValue(realOrderID, out exPendingMsg))
          {
            if (!exPendingMsg.Sent)
            {
              // Propagate any pending awaitresult to the new message
              return ReplacePendingMsg(exPendingMsg, msg, optimizedMsg);
            }
            _realOrder.Remove(realOrderID);
            break;
          }

          // This tracking entry is the object Send enqueues, so later updates write to the queued
          // message until it is sent.
          exPendingMsg = CreatePendingMsg(msg, optimizedMsg);
          _realOrder[realOrderID] = exPendingMsg;

          break;
        case "EF13":
          long realOrderID2 = ((EFRealExecReportMsg)msg).RealExecReport.RealOrderID;
          if (realOrderID2 == 0)
          {
            break;
          }

          EfPendingMsg exPendingMsg2;
          if (_realExecReport.TryGetValue(realOrderID2, out exPendingMsg2))
          {
            if (!exPendingMsg2.Sent)
            {
              // Propagate any pending awaitresult to the new message
              return ReplacePendingMsg(exPendingMsg2, msg, optimizedMsg);
            }
            _realExecReport.Remove(realOrderID2);
            break;
          }

          exPendingMsg2 = CreatePendingMsg(msg, optimizedMsg);
          _realExecReport[realOrderID2] = exPendingMsg2;

          break;
        case "EF12":
          EFVirtualExecReportMsg evxRMsg = (EFVirtualExecReportMsg)msg;
          long virtualorderID = evxRMsg.VirtualExecReport.VirtualOrderID;
          // EF12 messages are tracked only when VirtualOrderID is nonzero and Symbol is null or
          // empty.
          if (virtualorderID == 0 || !string.IsNullOrEmpty(evxRMsg.VirtualExecReport.Symbol))
          {
            break;
          }

          tuple<long, string> key = tuple.Make(virtualorderID, evxRMsg.VirtualExecReport.Symbol);

          EfPendingMsg exPendingMsg3;
          if (_virtualExecReports.TryGetValue(key, out exPendingMsg3))
          {
            if (!exPendingMsg3.Sent)
            {
              // Propagate any pending awaitresult to the new message
              return ReplacePendingMsg(exPendingMsg3, msg, optimizedMsg);
            }
            _virtualExecReports.Remove(key);
            break;
          }

          exPendingMsg3 = CreatePendingMsg(msg, optimizedMsg);
          _virtualExecReports[key] = exPendingMsg3;

          break;
        default:
          break;
      }
      return null;
    }

    private IAsyncResult AsyncSend(EFMsg msg)
    {
      // The newline ends each message on the wire; ASCII gives one byte per character.
      string strMsg = msg.ToString() + "\n";
      byte[] buffer = ENCODING.GetBytes(strMsg);
      _effixClient.ComputeSentMessage(buffer.Length);

      int buflen = buffer.Length;
      Interlocked.Add(ref _pendingBytes, buflen);
      IAsyncResult ar = AsyncSend(buffer, 0, buflen);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;
      return ar;
    }

    private IAsyncResult AsyncSend(OptimizedEFMsg msg)
    {
      byte[] buffer = msg.MsgBytes;
      _effixClient.ComputeSentMessage(buffer.Length);

      int buflen = buffer.Length;
      Interlocked.Add(ref _pendingBytes, buflen);
      IAsyncResult ar = AsyncSend(buffer, 0, buflen);
      if (ar == null)
      {
        return ar;
      }
      _lastAsyncResult = ar;
      return ar;
    }

    /// <summary>
    /// Marks the entry sent first so no later message overwrites it, drops its Msg reference and
    /// sends by serializing the latest Msg; entries that are not EfPendingMsg return null.
    /// </summary>
    private IAsyncResult AsyncSend(IPendingMsg msg)
    {
      msg.Sent = true;
      EfPendingMsg pmsg = msg as EfPendingMsg;
      if (pmsg != null)
      {
        EFMsg pendingMsg = pmsg.Msg;
        pmsg.Msg = null;
        return AsyncSend(pendingMsg);
      }
      return (null);
    }

    private IAsyncResult AsyncSend(byte[] buffer, int offset, int size)
    {
      // size is the user data so the callback subtracts exactly what this send added.
      return _byteSender.Send(buffer, offset, size, this.AfterAsyncSend, size);
    }

    /// <summary>
    /// Runs after each byte-level send: subtracts its size, then under the locks dequeues and sends
    /// entries while the in-flight count stays under the target.
    /// </summary>
    private void AfterAsyncSend(object userData)
    {
      int size = (int)userData;
      Interlocked.Add(ref _pendingBytes, -size);

      using (Safe.LockMulti(_effixClient.SyncRoot, _effixClient.BaseClient.SyncRoot, this.SyncRoot))
      {
        int pendingBytes = _pendingBytes;

        while (_pendingMsgs.Count > 0 && pendingBytes < _targetPendingBytes)
        {
          IPendingMsg pmsg = _pendingMsgs.Dequeue();
          AsyncSend(pmsg);
          // AsyncSend raised _pendingBytes, so it is re-read: with target 16384 and 10000 in
          // flight, a 4000-byte entry gives 14000, the next 3000-byte entry gives 17000 and the
          // loop stops.
          pendingBytes = Thread.VolatileRead(ref _pendingBytes);
        }
        // With the queue empty no unsent entries remain to overwrite, so the key maps are cleared
        // and later messages start fresh tracking.
        if (_pendingMsgs.Count == 0)
        {
          _realOrder.Clear();
          _realExecReport.Clear();
          _virtualExecReports.Clear();
        }
      }
    }

    // Callback from asynchronous send of single message
    private void AfterAsyncSend(IAsyncResult ar, object userData)
    {
      if (!ar.CompletedSynchronously)
      {
        AfterAsyncSend(userData);
        return;
      }

      // Queue up as work-item to avoid taking locks and sending more data on receive thread
      ThreadPool.QueueUserWorkItem(this.AfterAsyncSend, userData);
    }

    /// <summary>
    /// Assigns the new entry to _trackedPendingMsg so Send enqueues that same object.
    /// </summary>
    private EfPendingMsg CreatePendingMsg(EFMsg msg, OptimizedEFMsg optimizedMsg)
    {
      if (optimizedMsg == null)
      {
        return _trackedPendingMsg = new EfPendingMsg
        {
          Msg = msg,
        };
      }

      return _trackedPendingMsg = new OptimizedEfPendingMsg
      {
        OptimizedMsg = optimizedMsg,
        Msg = msg,
      };
    }

    /// <summary>
    /// Counters change under the locks; the queued entry then holds the latest message, and the
    /// caller gets that entry's AsyncResult, so both callers share one result. OptimizedMsg is only
    /// updated when the existing entry is of the optimized type.
    /// </summary>
    private IAsyncResult ReplacePendingMsg(EfPendingMsg exPendingMsg, EFMsg msg, OptimizedEFMsg optimizedMsg)
    {
      using (Safe.LockMulti(_effixClient.SyncRoot, _effixClient.BaseClient.SyncRoot, this.SyncRoot))
      {
        _numSuppressedMsgs++;
        if (optimizedMsg != null)
        {
          _numSuppressedBytes += optimizedMsg.MsgBytes.Length;
        }
      }

      // Propagate any pending awaitresult to the new message
      exPendingMsg.Msg = msg;
      if (optimizedMsg != null)
      {
        OptimizedEfPendingMsg opt = exPendingMsg as OptimizedEfPendingMsg;
        if (opt != null)
        {
          opt.OptimizedMsg = optimizedMsg;
        }
      }
      return exPendingMsg.AsyncResult;
    }
  }
}
