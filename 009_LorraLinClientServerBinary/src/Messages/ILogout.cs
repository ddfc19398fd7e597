namespace LorraLin.ClientServer.Binary.Messages
{
    /// <summary>
    /// Logout message (see Logout).
    /// </summary>
    public interface ILogout : IMessage
    {
    }
}
