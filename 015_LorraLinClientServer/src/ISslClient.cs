/*
 * Declares two settable flags that mark an SSL endpoint as client or server.
 */
namespace LorraLin.ClientServer
{
    public interface ISslClient
    {
        bool IsClient { get; set; }

        bool IsServer { get; set; }
    }
}
