/*
 * Contract for writing messages into a byte array at a position passed by reference, where the
 * array itself may be replaced, with SyncRoot available for locking around these calls.
 */
using LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.Binary
{
    public interface ISerializer
    {
        object SyncRoot { get; }

        void Serialize(IMessage message, ref byte[] bytes, ref int pos);
        void Reset();
        void SetLastSent(IMessage message);
        bool CheckCalculatedAndWrittenMsgSize(IMessage msg, IMessage latMsg, ref byte[] bytes, int calculatedMsgSize, int startAfterMsgSize, ref int msgEnd);
    }
}
