/*
 * Logon message data holder with its type fixed to MsgType.Logon. The timestamp starts at
 * DateTime.MinValue and the login and password arrays start null; the setters store the given
 * array references rather than copies.
 */
using System;
using System.Security;

namespace LorraLin.ClientServer.Binary.Messages
{
    public class Logon : ILogon
    {
        DateTime _timeStamp = DateTime.MinValue;
        byte [] _login;
        byte[] _password;

        public MsgType MsgType { get { return MsgType.Logon; } }

        public DateTime TimeStamp { get { return _timeStamp; } set { _timeStamp = value; } }
        public byte [] Login { get { return _login; } set { _login = value; } }
        public byte [] Password { get { return _password; } set { _password = value; } }
    }
}
