/*
 * Logon message contract that adds a timestamp and holds the login and password as raw byte
 * arrays.
 */
using System;
using System.Security;

namespace LorraLin.ClientServer.Binary.Messages
{
    public interface ILogon : IMessage
    {
        DateTime TimeStamp { get; set; }
        byte[] Login { get; set; }
        byte[] Password { get; set; }
    }
}
