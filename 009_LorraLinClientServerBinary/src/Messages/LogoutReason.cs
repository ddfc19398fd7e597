/*
 * Reasons carried by a Logout. None is the zero value, so it is what an unset reason field holds.
 */
namespace LorraLin.ClientServer.Binary.Messages
{
    public enum LogoutReason
    {
        None,
        WrongLogin,
        WrongPassword,
        WrongTimeStamp,
        DisconnectReconnectAllowed,
        DisconnectDontReconnect
    }
}
