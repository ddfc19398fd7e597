/*
 * Base contract for the messages here: each one reports the MsgType code it travels as.
 */
namespace LorraLin.ClientServer.Binary.Messages
{
    public interface IMessage
    {
        MsgType MsgType { get; }
    }
}
