/*
 * Gives every added TcpClient its own copy of one template receiver. AddReceiver clones the
 * wrapped ITcpReceiver through ICloneable, registers the client with the clone and stores the
 * clone in the client's TcpReceiver, so the factory itself keeps no clients. Active, IsShared and
 * TraceLogging pass through to the template.
 */
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
    public class TcpReceiverCloneFactory : ITcpReceiver
    {
        private readonly ITcpReceiver _tcpReceiver;

        public TcpReceiverCloneFactory(ITcpReceiver tcpReceiver)
        {
            _tcpReceiver = tcpReceiver;
            // A receiver without ICloneable is only logged here; AddReceiver's cast then throws
            // InvalidCastException.
            if (!(tcpReceiver is System.ICloneable))
                Log.Error("ICloneable not implemented on ITcpReceiver ({0}) supplied to TcpReceiverCloneFactory.", tcpReceiver.GetType().FullName);
        }

        public bool Active
        {
            get { return _tcpReceiver.Active; }
        }

        public bool IsShared
        {
            get { return _tcpReceiver.IsShared; }
        }

        public bool TraceLogging
        {
            get { return _tcpReceiver.TraceLogging; }
            set { _tcpReceiver.TraceLogging = value; }
        }

        public string Name
        {
            get
            {
                if (_tcpReceiver != null)
                    return "Clone Factory: " + _tcpReceiver.Name;
                return "Clone Factory TCP Receiver";
            }
        }

        public void AddReceiver(TcpClient receiver)
        {
            ITcpReceiver clone = (ITcpReceiver)((System.ICloneable)_tcpReceiver).Clone();
            clone.AddReceiver(receiver);
            receiver.TcpReceiver = clone;
        }

        /// <summary>
        /// Always false, because clients live in their clones and not here.
        /// </summary>
        public bool RemoveReceiver(TcpClient receiver)
        {
            return false;
        }

        public bool ContainsReceiver(TcpClient receiver)
        {
            return false;
        }
    }
}
