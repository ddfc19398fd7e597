/*
 * Message type codes stored as uint. Ranges bounded by the UserMsgStart and UserMsgEnd members sit
 * between fixed system codes, and Undefined takes the all-ones value.
 */
namespace LorraLin.ClientServer.Binary.Messages
{
    public enum MsgType : uint
    {
        EncodedContent = 0x00,
        UserMsgStart0 = 0x04,
        UserMsgEnd0 = 0x7f,

        StructuredTextMessage = 0x80,
        Container = 0x81,
        UserMsgStart1 = 0x200,
        UserMsgEnd1   = 0x807f,

        Logon = 0x8080,
        Logout = 0x8081,
        Heartbeat = 0x8082,

        UserMsgStart2 = 0x1807f,

        Undefined = 0xffffffff
    }
}
