/*
 * A single update message: it inherits all update state and reports MdMsgType.MdUpdate, cast to
 * MsgType, as its type.
 */
using LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.Binary.MD
{
    public class MdUpdate : MdUpdateOrBatchUpdate, IMessage
    {
        public MdUpdate()
        {
        }

        public MsgType MsgType => (MsgType) MdMsgType.MdUpdate;
    }
}
