using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
    /// Defines the common interface for classes which implements a transport-level network service.
    public interface IConnector
    {
        /// <summary>
        /// Raised with the connector and its new status whenever the status changes.
        /// </summary>
        event Deleg<IConnector, ConnectionStatus> StatusUpdated;

        ConnectionStatus Status { get; set; }

        /// <summary>
        /// True when the connector is stopped or in error.
        /// </summary>
        bool IsStoppedOrError { get; }

        string Name { get; }

        string LastMessage { get; set; }

        bool HasWarnings { get; }

        void Start();

        void Stop();
    }
}
