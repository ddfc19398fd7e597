/*
 * Declares a receiver that serves TcpClient instances added to and removed from it, with activity,
 * sharing and trace-logging flags.
 */
namespace LorraLin.ClientServer
{
    public interface ITcpReceiver
    {
        bool Active { get; }

        bool IsShared { get; }

        bool TraceLogging { get; set; }

        string Name { get; }

        void AddReceiver(TcpClient receiver);

        bool RemoveReceiver(TcpClient receiver);

        bool ContainsReceiver(TcpClient receiver);
    }
}
