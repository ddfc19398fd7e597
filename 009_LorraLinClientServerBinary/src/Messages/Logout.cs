/*
 * Logout message with its type fixed to MsgType.Logout, a timestamp that starts at
 * DateTime.MinValue, and a reason that starts at LogoutReason.None.
 */
using System;

namespace LorraLin.ClientServer.Binary.Messages
{
    public class Logout : ILogout
    {
        DateTime _timeStamp = DateTime.MinValue;
        LogoutReason _logoutReason;

        public MsgType MsgType { get { return MsgType.Logout; } }

        public DateTime TimeStamp { get { return _timeStamp; } set { _timeStamp = value; } }
        public LogoutReason LogoutReason { get { return _logoutReason; } set { _logoutReason = value; } }
    }
}
