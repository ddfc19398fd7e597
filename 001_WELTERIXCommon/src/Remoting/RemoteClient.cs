/*
 * Sends a RemoteMessage over a .NET Remoting TCP channel to a RemoteHandler published by a remote
 * server. The endpoint is built from the IP, port and object URI each time a message is sent, so
 * changing IP or Port takes effect on the next send. A Blocked flag lets callers suppress sends
 * without them failing. Any failure is logged to whichever log managers were set and is reported
 * as false.
 */
using System;
using System.Runtime.Remoting;

using WELTERIX.Common.Util;

namespace WELTERIX.Common.Remoting
{
    public class RemoteClient
    {
        #region Constructors

        /// <summary>
        /// Port is assigned through its setter, so a port outside 0 to 65535 makes the constructor
        /// throw ArgumentOutOfRangeException. ReferenceTime starts at DateTime.MinValue.
        /// </summary>
        public RemoteClient(string ip, int port, string objectURI)
        {
            this.referenceTime = DateTime.MinValue;
            this.ip = ip;
            this.Port = port;
            this.objectURI = objectURI;
        }

        #endregion

        #region Properties

        private string ip;
        private int port;
        /// <summary>
        /// The constructor always overwrites this default, even when it is given null.
        /// </summary>
        private string objectURI = "Default";

        private bool blocked;

        private LogManager logManager;
        private ThreadedLogManager threadedLogManager;

        private DateTime referenceTime;

        public bool Blocked
        {
            get
            {
                return this.blocked;
            }
            set
            {
                this.blocked = value;
            }
        }

        public string IP
        {
            get
            {
                return this.ip;
            }
            set
            {
                this.ip = value;
            }
        }

        public LogManager LogManager
        {
            set
            {
                this.logManager = value;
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
                // For example, 70000 or -1 throws, while 0 and 65535 are accepted.
                if (value > 65535 || value < 0)
                {
                    throw new ArgumentOutOfRangeException("Port", "Port number is out of range [" + 0 + ", " + 65535 + "].");
                }
                this.port = value;
            }
        }

        public string ObjectURL
        {
            get
            {
                //tcp://127.0.0.1:8100/HelloWorld
                string url = "tcp://" + this.ip + ":" + this.port + "/" + this.objectURI;
                return url;
            }
        }

        public DateTime ReferenceTime
        {
            get
            {
                return this.referenceTime;
            }
            set
            {
                this.referenceTime = value;
            }
        }

        public ThreadedLogManager ThreadedLogManager
        {
            set
            {
                this.threadedLogManager = value;
            }
        }

        #endregion

        #region Methods

        public bool SendMessage(RemoteMessage message)
        {
            return this.SendMessage(message, false);
        }

        /// <summary>
        /// While Blocked is set, this returns true without sending, so callers treat a suppressed
        /// message as delivered. Passing skipBlock true sends anyway.
        /// </summary>
        public bool SendMessage(RemoteMessage message, bool skipBlock)
        {
            if (!skipBlock && this.Blocked)
            {
                return true;
            }

            try
            {
                // Activator.GetObject only builds a proxy and does not contact the server.
                // Connection errors therefore surface on the handler.SendMessage call and are
                // caught below.
                RemoteHandler handler = (RemoteHandler)Activator.GetObject(typeof(RemoteHandler), this.ObjectURL);
                // The result is what the server-side RemoteHandler returns, which is the value
                // given by its MessageReceived subscriber.
                return handler.SendMessage(message);
            }
            catch (Exception exc)
            {
                // Both log managers are optional. When both are set, each one receives the
                // exception.
                if (this.logManager != null)
                {
                    this.logManager.WriteException("Could not send remote message.", exc);
                }
                if (this.threadedLogManager != null)
                {
                    this.threadedLogManager.WriteException("Could not send remote message.", exc);
                }
                return false;
            }
        }

        #endregion
    }
}
