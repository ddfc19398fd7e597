/*
 * Adapts an EFFixClient to IFixSender, so code that holds an IFixSender sends FIX messages through
 * the client's Sender. Only sending, the AfterSend event and SyncRoot reach the client. The other
 * members return fixed values or do nothing.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EFMsgs;

using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.ClientServer.EFFix;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using IMessage = LorraLin.Fix.IMessage;
using LorraLin.Fix.Text;

namespace LorraLin.Interface.Core
{
  /// <summary>
  /// This class implements IFixSender to publish EFFixClient as the Server.
  /// 
  /// Many Intf classes reference IFixSender through Server.T.FixSender 
  /// instead of Server.T.Send.
  /// </summary>
  internal class FixSenderAdapter : IFixSender
  {
    #region Constructors
    public FixSenderAdapter( EFFixClient client )
    {
      _client = client;
    }
    #endregion


    #region Implement IFixSender
    /// <summary>
    /// Handlers added here are dropped, so nothing is ever raised before a send.
    /// </summary>
    public event Deleg<IFixClient, BeforeSendEvengArgs> BeforeSend
    {
      add { }
      remove { }
    }
    public event Deleg<object, IMessage, byte[], int, int> AfterSend
    {
      // Subscribers are attached to the client's own AfterSendFixMessage event rather than stored
      // here.
      add { _client.AfterSendFixMessage += value; }
      remove { _client.AfterSendFixMessage -= value; }
    }
    public object SyncRoot
    { get { return _client.SyncRoot; } }
    public int MsgSeqNum
    {
      // Sequence numbers are not kept here: reads give 0 and writes are ignored.
      get { return 0; }
      set { }
    }
    public IByteSender ByteSender
    {
      get { return null; }
      set { }
    }
    public IFixEncoder Encoder
    {
      get { return null; }
      set { }
    }
    public void Send( IMessage msg )
    {
      _client.Sender.Send( msg );
    }
    public void Send( IEnumerable<IMessage> msgs )
    {
      // Each message goes to the client on its own, in enumeration order.
      foreach ( IMessage m in msgs )
      {
        _client.Sender.Send( m );
      }
    }
    public bool PrepareToSend( IMessage msg )
    {
      // Logs an error and still reports true, so callers go ahead with the message unprepared.
      Log.Error( "FixSenderAdapter.PrepareToSend() is not implemented." );
      return true;
    }
    public void Resend( IMessage msg )
    {
    }
    #endregion


    #region Public Members


    #endregion


    #region Private Members
    private EFFixClient _client;
    #endregion


  }
}
