using System;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using WELTERIX.Common.Util;

namespace WELTERIX.Common.Remoting
{
    public class RemoteServer : IDisposable
    {
        #region Constructors

        public RemoteServer(int port, string objectURI)
        {
            // The Port setter enforces the 0 to 65535 range and throws outside it.
            this.Port = port;
            this.objectURI = objectURI;
        }

        #endregion

        #region Properties

        private RemoteServerStatus status;
        private int port;
        private string objectURI = "Default";

        private RemoteHandler remoteHandler;
        private ObjRef remoteService;
        private TcpChannel tcpChannel;

        private LogManager logManager;
        private ThreadedLogManager threadedLogManager;

        public LogManager LogManager
        {
            set
            {
                this.logManager = value;
            }
        }

        public ThreadedLogManager ThreadedLogManager
        {
            set
            {
                this.threadedLogManager = value;
            }
        }

        public string ObjectURI
        {
            get
            {
                return this.objectURI;
            }
        }

        public int Port
        {
            get
            {
                return this.port;
            }
            set
            {
                if (value > 65535 || value < 0)
                {
                    throw new ArgumentOutOfRangeException("Port", "Port number is out of range [" + 0 + ", " + 65535 + "].");
                }
                this.port = value;
            }
        }

        public RemoteHandler RemoteHandler
        {
            get
            {
                return this.remoteHandler;
            }
        }

        public RemoteServerStatus Status
        {
            get
            {
                return this.status;
            }
        }

        #endregion

        #region Methods

        public bool Start()
        {
            // Stopping first makes Start repeatable: a second Start releases the earlier channel
            // instead of registering another one on the same port.
            this.Stop();

            try
            {
                this.status = RemoteServerStatus.Starting;

                this.tcpChannel = new TcpChannel(this.port);
                // Channel registration is process-wide in ChannelServices. Passing false registers
                // the channel without security.
                ChannelServices.RegisterChannel(this.tcpChannel, false);

                // A new handler is created on each Start, so MessageReceived subscriptions on an
                // earlier handler do not carry over. Read RemoteHandler again after Start.
                this.remoteHandler = new RemoteHandler();
                // Marshal publishes this instance under objectURI. The returned ObjRef is kept so
                // that Stop can release it.
                this.remoteService = RemotingServices.Marshal(this.remoteHandler, this.objectURI);

                this.status = RemoteServerStatus.On;
                return true;
            }
            catch (Exception exc)
            {
                if (this.logManager != null)
                {
                    this.logManager.WriteException("Error while starting remote server.", exc);
                }
                if (this.threadedLogManager != null)
                {
                    this.threadedLogManager.WriteException("Error while starting remote server.", exc);
                }
                // Stop releases whatever was registered before the failure. Because Stop sets
                // Status to Off, StartError has to be assigned after it.
                this.Stop();
                this.status = RemoteServerStatus.StartError;
                return false;
            }
        }

        public void Stop()
        {
            this.status = RemoteServerStatus.Stopping;

            // Each resource is released only if it was created, so Stop works after a partial
            // Start or when nothing was started.
            if (this.remoteService != null)
            {
                RemotingServices.Unmarshal(this.remoteService);
            }
            if (this.remoteHandler != null)
            {
                RemotingServices.Disconnect(this.remoteHandler);
            }
            if (this.tcpChannel != null)
            {
                ChannelServices.UnregisterChannel(this.tcpChannel);
            }

            // Clearing the fields means a repeated Stop only changes the status.
            this.remoteService = null;
            this.remoteHandler = null;
            this.tcpChannel = null;

            this.status = RemoteServerStatus.Off;
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            this.Stop();
        }

        #endregion
    }
}
