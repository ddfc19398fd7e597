/*
 * Implements IServer over an EFFixClient that is assigned through the Client property. EF
 * messages, FIX messages and binary messages are routed to the client's text or binary sender.
 * When the user setting asks for it, a new robot order sent as EF10 also gets a pending local
 * copy, which is injected into the client's receiver. The single-message EF send turns a failed
 * send or a late heartbeat into a message box whose text depends on the message type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using EFMsgs;
using IxnoZa.Structures;

using EFClient = LorraLin.ClientServer.EFFix.EFFixClient;
using IMessage = LorraLin.Fix.IMessage;
using LorraLin.Common;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.ClientServer.EFFix;
using String = System.String;

namespace LorraLin.Interface.Core
{
  internal class Server : IServer
  {
    // The robot protocol version that first sends coef updates is not in the tree; 0 leaves grouping by coef to the config.
    internal const int PROTOCOL_VERSION_USE_COEF_UPDATE = 0;
    #region Constructors
    public Server()
    {
    }
    /// <summary>
    /// Must be set before any send or MessageReceiver use, because those members use _client
    /// without a null check.
    /// </summary>
    LorraLin.ClientServer.EFFix.EFFixClient IServer.Client
    {
      set { _client = value; }
      get { return _client; }
    }
    void IServer.Start()
    {
    }
    void IServer.Disconnect()
    {
    }
    void IServer.Send(EFMsg msg)
    {
      // txt stays null unless the send failed or heartbeats are late, and only then is a box
      // shown. icon stays Error for the failure case.
      string txt              = null;
      MessageBoxIcon icon     = MessageBoxIcon.Error;
      try
      {
        switch (msg.MsgType)
        {
          case "EF10":
            // The pending copy is made before sending, so it exists even when the send then
            // reports failure.
            ValidateSentVo( (EFVirtualOrderMsg) msg );
            break;
        }
        // A null result from the sender is treated as being disconnected.
        if (_client.Sender.Send( msg ) == null)
        {
          txt = Properties.Resources.DisconnectedFromServerOperationFailed;
        }
        else if (_client.IsHeartbeatDelayed && Config.User.HeartbeatAbscenceAlert)
        {
          icon = MessageBoxIcon.Warning;
          txt = String.Format( Properties.Resources.NoHeartbeatForX, 
            Print.PrintTime(_client.TimeSinceLastMessage) ) + ". " + Properties.Resources.YourRequestMayFail;
        }
      }
      catch (Exception ex)
      {
        // An exception leaves txt null, so it is only logged and no box appears.
        Log.Error( "Unable to send message: " + Print.PrintException( ex ) );
      }
      if (!String.IsNullOrEmpty( txt ))
        switch( msg.MsgType )
        { 
         // EF08 problems never produce a message box.
         case "EF08": break;
         case "EF10" :
            EFVirtualOrderMsg vm = (EFVirtualOrderMsg)msg;
            string s = "";
            // VirtualOrderID 0 marks an order being created; any other ID is a replace.
            if (vm.VirtualOrder.VirtualOrderID == 0)
               s = Properties.Resources.RobotOrderCreation;
            else s = Properties.Resources.RobotOrderReplace;
            FrmMain.Instance.ShowMsgBox( 
              txt +Environment.NewLine + Environment.NewLine +
                 s, 
               FrmMain.Instance.Text, 
               MessageBoxButtons.OK, 
               icon );
               break;
            case "EF12" :
               EFVirtualExecReportMsg evm = (EFVirtualExecReportMsg)msg;
               string s2 = "";
               // Names the action from the requested status. Any other status leaves s2 empty, so
               // the box shows only txt and blank lines.
               switch (evm.VirtualExecReport.Status)
               {
                  // Replace strips the ampersand, which in WinForms text marks a keyboard
                  // mnemonic.
                  case VirtualOrderStatus.Suspended     :  s2 = 
                     String.Format(Properties.Resources.RobotOrderX,
                                 Properties.Resources.Suspend.Replace("&","") );
                     break;
                  case VirtualOrderStatus.Active        :  s2 = 
                     String.Format(Properties.Resources.RobotOrderX,
                                 Properties.Resources.Resume.Replace("&","") );
                     break;
                  case VirtualOrderStatus.Canceled      :  s2 = 
                     String.Format(Properties.Resources.RobotOrderX,
                                 Properties.Resources.CancelAction.Replace("&","") );
                     break;
               }
               FrmMain.Instance.ShowMsgBox(
                  txt + Environment.NewLine + Environment.NewLine
                     + s2,
                  FrmMain.Instance.Text,
                  MessageBoxButtons.OK,
                  icon);
               break;
            case "EF11": 
               EFRealOrderMsg rm = (EFRealOrderMsg)msg;
               string s1 = "";
               if (rm.RealOrder.VirtualOrderID == 0)
                  s1 = Properties.Resources.RobotSentOrderCreation;
               else s1 = Properties.Resources.RobotSentOrderReplace;
               FrmMain.Instance.ShowMsgBox( 
                 txt + Environment.NewLine + Environment.NewLine + s1, 
                  FrmMain.Instance.Text, 
                  MessageBoxButtons.OK, 
                  icon );
               break;
            default :
               FrmMain.Instance.ShowMsgBox( 
                 txt +Environment.NewLine + Environment.NewLine +
                  Properties.Resources.MessageType + ": " + msg.MsgType, 
                  FrmMain.Instance.Text, 
                  MessageBoxButtons.OK, 
                  icon );
               break;
        }
   }

    /// <summary>
    /// Send a list of EFMsg's.
    /// </summary>
    /// <param name="msgs">EFMsgs to send</param>
    /// <returns>any exception that occurred, null on success</returns>
    Exception IServer.Send( IEnumerable<EFMsg> msgs )
    {
      try
      {
        // The whole batch is sent first, and pending copies for EF10 new orders are made
        // afterwards, in a second pass over msgs.
        _client.Sender.Send( msgs );
        foreach (EFMsg msg in msgs)
        {
          switch (msg.MsgType)
          {
            case "EF10":
              ValidateSentVo( (EFVirtualOrderMsg) msg );
              break;
          }
        }
        return null;
      }
      catch ( Exception ex )
      {
        Log.Error( "Unable to send message: " + Print.PrintException( ex ) );
        // Errors are returned rather than thrown, leaving the reporting to the caller.
        return ex;
      }
    }

    void IServer.Send( IMessage msg )
    {
      try
      {
        // A message built without a BeginString takes the one from the robot client's FIX factory.
        if ( msg.BeginString == null )
          msg.BeginString = ClientManager.RobotClient.FixFactory.BeginString;
        _client.Sender.Send( msg );
      }
      catch ( Exception ex )
      {
        Log.Error("Unable to send message: " + Print.PrintException(ex));
      }
    }
    void IServer.Send(global::LorraLin.ClientServer.Binary.Messages.IMessage msg)
    {
      // In binary mode every binary message goes to the binary sender. Otherwise only structured
      // text messages are allowed, and they take the text path.
      if (_client.BinaryMode)
        _client.BinarySender.Send( msg );
      else if ( msg.MsgType != global::LorraLin.ClientServer.Binary.Messages.MsgType.StructuredTextMessage )
        throw new ArgumentException( String.Format( "Can't send Binary message ({0}) through EFFix", msg.MsgType ) );
      else 
      {
        StructuredTextNessage stm = (StructuredTextNessage) msg;
        // BinaryMode is false on this branch, so this reaches the text Sender.
        this.Send( stm );
      }
    }
    public void Send( StructuredTextNessage msg )
    {
      if (_client.BinaryMode)
        _client.BinarySender.Send( msg );
      else
        _client.Sender.Send( msg );
    }
    LorraLin.ClientServer.EFFix.EFFixReceiver IServer.MessageReceiver
    {
      get { return _client.Receiver; }
    }
    /// <summary>
    /// Wraps the raw text in an EFMsg and uses the EFMsg send, so it gets the same checks and
    /// alerts.
    /// </summary>
    [Obsolete("Use Send( EFMsg msg )")] public void Send(string msg)
    {
      ((IServer)this).Send( new EFMsg( msg ) );
    }
    #endregion


    /// <summary>
    /// Makes a local pending copy of a new robot order and feeds it back in as a received order.
    /// Returns false for a replace (nonzero ID) or when the setting is off.
    /// </summary>
    private bool ValidateSentVo( EFVirtualOrderMsg msg )
    { // validate it
      if ( msg.VirtualOrder.VirtualOrderID != 0 )
       return false; // don't do anything...
      if ( !Config.User.KeepPendingNewLineForNewRobotOrder ) return false;
      VirtualOrder pendingVo = new VirtualOrder( msg.VirtualOrder );
      
      // A suspended order becomes PendingReplace; any other status becomes PendingNew.
      if ( pendingVo.Status != VirtualOrderStatus.Suspended )
         pendingVo.Status       = VirtualOrderStatus.PendingNew;
      else
         pendingVo.Status       = VirtualOrderStatus.PendingReplace;
      // The placing note follows any existing description, joined by " - ".
      if ( string.IsNullOrEmpty( pendingVo.ErrorDescription ) )
         pendingVo.ErrorDescription =
               Properties.Resources.PlacingNewOrder;
      else
         pendingVo.ErrorDescription =
            pendingVo.ErrorDescription + " - " + Properties.Resources.PlacingNewOrder;
      if ( string.IsNullOrEmpty(pendingVo.ClOrdID ) )
        pendingVo.ClOrdID                          = DataManager.GenerateClOrdId( DataManager.ClOrdIdActions.Pend );
      // The local ID replaces the 0 the order was sent with.
      pendingVo.VirtualOrderID                     = DataManager.GenerateLocalVoId();
      pendingVo.CreateDateTime = DateTime.UtcNow;
      DataManager.AddPendingLocalVo(pendingVo);
      DataManager.VirtualOrderMapper.ForceRemappedVoId( "", pendingVo.VirtualOrderID, pendingVo.VirtualOrderID );
      // Pushes the pending order through the receiver as if it had arrived from the client, so
      // receiving code handles it like any other virtual order message.
      _client.Receiver.ForceReceive( _client,  new EFVirtualOrderMsg( pendingVo ) );
      if ( Log.HasTrace )
        Log.Trace( "Adding pending local VO: {0}", pendingVo );
      return true;
    }
    #region Private Members
    private EFClient _client;
    #endregion
  }
}
