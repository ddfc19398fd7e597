/*
 * Byte-sized codes for how an update changes an entry; Undefined is 127.
 */
namespace LorraLin.ClientServer.Binary.MD
{
    public enum UpdateAction : byte
    {
        Undefined = 127,
        New = 0,
        Update = 1,
        Delete = 2,
        DeleteThru = 3,
        DeleteFrom = 4
    }
}
