/*
 * Numbers the message types added here; RobotSentOrder casts its entry into the shared MsgType.
 */
using EFMsgs;

using LorraLin.Fix;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.EFFix.Binary.Messages;

namespace LorraLin.ClientServer.EFFix.Binary
{
    internal enum IntMsgType
    {
        EfFixBinaryContainer = 640,
        RobotOrder = 641,
        RobotSentOrder = 642,
    }
}
