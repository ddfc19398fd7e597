/*
 * Contract for reading IMessage objects from a byte array at a position passed by reference, with
 * an overload for a known size and type, plus last-received tracking and type descriptions.
 */
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common;

namespace LorraLin.ClientServer.Binary
{
    public interface IDeserializer
    {
        IMessage Deserialize(byte[] bytes, ref int pos);
        IMessage Deserialize(byte[] bytes, uint msgSize, MsgType msgType, ref int pos, ref object data);

        void SetLastRecv(IMessage message);
        void OnBinSetMessage(object sender, StructuredTextNessage msg);

        string GetMsgTypeDesc(MsgType msgType);
    }
}
