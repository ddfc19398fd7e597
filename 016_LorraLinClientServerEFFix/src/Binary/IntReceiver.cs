/*
 * Routes each incoming binary message by its type, raising typed events for robot orders and sent
 * orders, and passing the message wrapped in a container to the sending client's own receiver. Any
 * other type goes to the base receiver.
 */
namespace LorraLin.ClientServer.EFFix.Binary
{
    using System;
    using LorraLin.ClientServer.Binary.Messages;
    using LorraLin.ClientServer.Binary.MD;
    using LorraLin.ClientServer.EFFix.Binary.Messages;
    using LorraLin.Logging;

    public class IntReceiver : MdReceiver
    {
        public event Action<object, RobotSentOrder> RobotSentOrder;

        public event Action<object, RobotSentOrderArgs> RobotSentOrderArgs;

        public event Action<object, RobotOrder> RobotOrder;

        public override void Receive(object sender, IMessage msg, object deserializeData)
        {
            switch (msg.MsgType)
            {
                case (MsgType)IntMsgType.RobotOrder:
                    var robotOrder = (RobotOrder) msg;
                    this.RobotOrder?.Invoke(sender, robotOrder);
                    break;

                case (MsgType)IntMsgType.RobotSentOrder:
                    var robotSentOrder = (RobotSentOrder) msg;
                    this.RobotSentOrder?.Invoke(sender, robotSentOrder);
                    // The deserializeData argument is cast to RobotSentOrderArgs, so for this
                    // message type the caller must pass that object, or the cast throws. The args
                    // event fires after the message event.
                    var robotSentOrderArgs = (RobotSentOrderArgs) deserializeData;
                    this.RobotSentOrderArgs?.Invoke(sender, robotSentOrderArgs);
                    break;

                case (MsgType)IntMsgType.EfFixBinaryContainer:
                    var efmsg = ((EfFixBinaryContainer) msg).Msg;
                    // The sender must be an EFFixClient. The inner message goes to its Receiver
                    // through ForceReceive.
                    var clientSocket = (EFFixClient) sender;
                    clientSocket.Receiver.ForceReceive(clientSocket, efmsg);
                    break;

                default:
                    base.Receive(sender, msg, deserializeData);
                    break;
            }
        }
    }
}
