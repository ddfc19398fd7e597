/*
 * Message type codes that MdUpdate and SecurityInfo cast to MsgType.
 */
namespace LorraLin.ClientServer.Binary.MD
{
    public enum MdMsgType
    {
        MdUpdate = 4,
        MdBatchUpdate = 5,
        SecurityInfo = 512
    }
}
