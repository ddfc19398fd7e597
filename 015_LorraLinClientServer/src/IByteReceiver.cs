using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
    /// Defines the interface for a class which can be used to send and receive bytes.
    public interface IByteReceiver
    {
        /// <summary>
        /// The object reported as the origin of DataReceived events.
        /// </summary>
        object Sender { get; set; }

        event Deleg<object, DataReceivedArgs> DataReceived;
    }
}
