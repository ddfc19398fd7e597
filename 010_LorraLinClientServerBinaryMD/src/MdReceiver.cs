/*
 * Routes each received message by type to the MdUpdate or SecurityInfo event and passes every
 * other type to the base receiver. When an event has no subscribers, that message is dropped
 * without error.
 */
using LorraLin.ClientServer.Binary.Messages;
using System;

namespace LorraLin.ClientServer.Binary.MD
{
  public class MdReceiver : BinaryReceiver
  {
    public event Action<object, MdUpdate> MdUpdate;
    public event Action<object, SecurityInfo> SecurityInfo;


    public override void Receive(object sender, IMessage msg, object deserializeData)
    {
      switch (msg.MsgType)
      {
        case (MsgType)MdMsgType.MdUpdate:
          {
            var updateMsg = (MdUpdate)msg;
            MdUpdate?.Invoke(sender, updateMsg);
            break;
          }
        case (MsgType)MdMsgType.SecurityInfo:
          {
            var updateMsg = (SecurityInfo)msg;
            SecurityInfo?.Invoke(sender, updateMsg);
            break;
          }
        default:
          {
            base.Receive(sender, msg, deserializeData);
            break;
          }
      }
    }
  }
}
