/*
 * TCP server that exchanges BinaryFormatter-serialized SerializedMessage objects with any number
 * of clients. Start opens a TcpListener on ServerIP and ServerPort and starts two background
 * threads. KeepListening accepts connections and adds them to clientConnections. KeepReceiving
 * polls each connection for buffered data and raises MessageReceived for every message it
 * deserializes. The connection list is shared between these threads and callers, so every access
 * locks it and iteration uses a copy; each TcpClient is also locked so a send and a read never
 * interleave on one stream. A send or read failure closes and removes only that connection, and
 * raises ClientConnectionRemoved.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using WELTERIX.Common.Util;

namespace WELTERIX.Common.Serializing
{
    public class SerializedServer : IDisposable
    {
        #region Constants

        /// <summary>
        /// Used as the send and receive buffer size, in bytes, for each accepted client.
        /// </summary>
        public const int BUFFER_SIZE = 32768; //32KB

        #endregion

        #region Fields

        private string serverIP = string.Empty;
        /// <summary>
        /// int.MinValue means no port is set. Start fails on it while creating the TcpListener and
        /// ends in StartError.
        /// </summary>
        private int serverPort = int.MinValue;

        private SerializedServerStatus status;
        /// <summary>
        /// Holds the last distinct status before the current one, so that StopServer can restore
        /// Error or StartError instead of reporting Off.
        /// </summary>
        private SerializedServerStatus previousStatus;

        private TcpListener serverListener;
        private List<SerializedClientConnection> clientConnections;

        /// <summary>
        /// Both flags are polled by the worker threads. Clearing a flag ends that thread's loop at
        /// its next check.
        /// </summary>
        private bool keepListening;
        private bool keepReceiving;

        /// <summary>
        /// Start, Stop and the worker threads call this without a null check, so it has to be set
        /// before Start.
        /// </summary>
        private ThreadedLogManager threadedLogManager;

        #endregion

        #region Constructors

        public SerializedServer()
        {
            clientConnections = new List<SerializedClientConnection>();
        }

        #endregion

        #region Properties

        public int CountClientConnections
        {
            get
            {
                lock (clientConnections)
                {
                    return clientConnections.Count;
                }
            }
        }

        /// <summary>
        /// Returns a snapshot, so callers and the receive loop can iterate it while connections are
        /// being added or removed.
        /// </summary>
        public List<SerializedClientConnection> ListClientConnections
        {
            get
            {
                lock (clientConnections)
                {
                    return new List<SerializedClientConnection>(clientConnections);
                }
            }
        }

        public string ServerIP
        {
            get
            {
                return serverIP;
            }
            set
            {
                serverIP = value;
            }
        }

        public int ServerPort
        {
            get
            {
                return serverPort;
            }
            set
            {
                serverPort = value;
            }
        }

        public SerializedServerStatus Status
        {
            get
            {
                return status;
            }
            private set
            {
                // Assigning the current value again is ignored, so previousStatus keeps the last
                // real change. For example, On to Error to Stopping leaves previousStatus at
                // Error, which StopServer then restores.
                if (value == status)
                {
                    return;
                }

                previousStatus = status;
                status = value;
            }
        }

        public ThreadedLogManager ThreadedLogManager
        {
            set
            {
                threadedLogManager = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true if the server is already On, and false while it is Starting or Stopping.
        /// From Off, Error or StartError it goes ahead with a full start.
        /// </summary>
        public bool Start()
        {
            if (this.Status == SerializedServerStatus.On)
            {
                this.threadedLogManager.WriteInfo("Serialized server is already running.");
                return true;
            }
            else if (this.Status == SerializedServerStatus.Starting)
            {
                this.threadedLogManager.WriteError("Serialized server is already starting.");
                return false;
            }
            else if (this.Status == SerializedServerStatus.Stopping)
            {
                this.threadedLogManager.WriteError("Serialized server is stopping.");
                return false;
            }

            this.threadedLogManager.WriteInfo("Starting serialized server...");

            try
            {
                this.Status = SerializedServerStatus.Starting;

                // IPAddress.Parse throws on unparsable text, including the empty default ServerIP.
                // That lands in the catch block and ends in StartError.
                IPAddress ip = IPAddress.Parse(this.serverIP);
                this.serverListener = new TcpListener(ip, this.serverPort);
                this.serverListener.Start();

                keepReceiving = true;
                Thread receivingThread = new Thread(this.KeepReceiving);
                // Background threads do not keep the process alive after the foreground threads
                // end.
                receivingThread.IsBackground = true;
                receivingThread.Start();

                this.keepListening = true;
                Thread thread = new Thread(this.KeepListening);
                thread.IsBackground = true;
                thread.Start();

                // Status becomes On only after both threads are running, so the threads briefly
                // run while Status is still Starting.
                this.Status = SerializedServerStatus.On;
                this.threadedLogManager.WriteInfo("Serialized server was started and is running.");

                return true;
            }
            catch (Exception exc)
            {
                this.threadedLogManager.WriteException("Unexpected error while starting serialized server.", exc);
                this.Status = SerializedServerStatus.StartError;

                if (this.serverListener != null)
                {
                    // Stopping the listener releases the port, so a later Start can bind to it
                    // again.
                    this.serverListener.Stop();
                    this.serverListener = null;
                }

                this.keepListening = false;
                return false;
            }
        }
        
        public void Stop()
        {
            // Error counts as stopped because the thread that set Error has already run
            // StopServer. StartError is not in this list, so Stop after a failed Start still runs
            // StopServer, which restores StartError as the final status.
            if (this.Status == SerializedServerStatus.Off || this.Status == SerializedServerStatus.Error)
            {
                this.threadedLogManager.WriteInfo("Serialized server is already stopped.");
                return;
            }
            else if (this.Status == SerializedServerStatus.Stopping)
            {
                this.threadedLogManager.WriteInfo("Serialized server is already stopping.");
                return;
            }

            this.threadedLogManager.WriteInfo("Stopping serialized server...");
            this.StopServer();
        }

        /// <summary>
        /// Returns false for a null argument, a disconnected client or a serialization failure. In
        /// the last two cases the connection is also removed.
        /// </summary>
        public bool SendMessage(SerializedClientConnection clientConnection, SerializedMessage message)
        {
            bool messageSuccess = false;

            if (clientConnection == null || message == null)
            {
                return messageSuccess;
            }

            TcpClient tcpClient = clientConnection.TcpClient;
            // TcpClient.Connected reflects only the last socket operation, so a dropped peer may
            // be detected only when Serialize throws below.
            if (tcpClient == null || !tcpClient.Connected)
            {
                this.RemoveClientConnection(clientConnection);
                return messageSuccess;
            }

            try
            {
                // KeepReceiving takes the same lock while it reads, which keeps this write from
                // interleaving with a read on the same NetworkStream.
                lock (tcpClient)
                {
                    clientConnection.Formatter.Serialize(tcpClient.GetStream(), message);
                }
                messageSuccess = true;
            }
            catch (Exception exc)
            {
                this.threadedLogManager.WriteWarning("Could not send serialized message to client. Client was not reached. Client will be removed.");
                this.threadedLogManager.WriteWarning(exc.Message);
                this.RemoveClientConnection(clientConnection);
                messageSuccess = false;
            }

            return messageSuccess;
        }

        public void CloseClientConnection(SerializedClientConnection clientConnection)
        {
            if (clientConnection == null)
            {
                return;
            }

            lock (this.clientConnections)
            {
                // Checking membership first means a connection this server does not hold is never
                // closed, because RemoveClientConnection closes the socket before it checks the
                // list.
                if (!this.clientConnections.Contains(clientConnection))
                {
                    return;
                }
            }

            this.RemoveClientConnection(clientConnection);
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            this.Stop();
        }

        #endregion

        #region Events

        public event SerializedClientConnectionHandler ClientConnectionAdded;

        /// <summary>
        /// Each event is raised on the thread that caused it: KeepListening for added connections,
        /// and KeepReceiving or the calling thread for removals and received messages.
        /// </summary>
        protected virtual void OnClientConnectionAdded(SerializedClientConnection clientConnection)
        {
            SerializedClientConnectionHandler handler = this.ClientConnectionAdded;
            if (handler != null)
            {
                handler(clientConnection);
            }
        }

        public event SerializedClientConnectionHandler ClientConnectionRemoved;

        protected virtual void OnClientConnectionRemoved(SerializedClientConnection clientConnection)
        {
            SerializedClientConnectionHandler handler = this.ClientConnectionRemoved;
            if (handler != null)
            {
                handler(clientConnection);
            }
        }

        public event SerializedClientMessageReceivedEventHandler MessageReceived;

        protected virtual void OnMessageReceived(SerializedClientConnection clientConnection, SerializedMessage message)
        {
            SerializedClientMessageReceivedEventHandler handler = this.MessageReceived;
            if (handler != null)
            {
                handler(clientConnection, message);
            }
        }

        #endregion

        #region Private Methods

        private void AddClientConnection(SerializedClientConnection clientConnection)
        {
            lock (this.clientConnections)
            {
                this.clientConnections.Add(clientConnection);
            }

            // The event is raised after the lock is released, so other threads are not blocked on
            // the list while handlers run.
            this.OnClientConnectionAdded(clientConnection);
        }

        private void KeepListening()
        {
            try
            {
                while (this.keepListening && this.serverListener != null)
                {
                    // Polling Pending every 200 ms, instead of blocking in AcceptTcpClient, lets
                    // the loop notice a cleared keepListening within about 200 ms.
                    if (!this.serverListener.Pending())
                    {
                        Thread.Sleep(200);
                        continue;
                    }

                    TcpClient client = null;

                    try
                    {
                        client = this.serverListener.AcceptTcpClient();
                        // NoDelay disables Nagle's algorithm, so small serialized messages go out
                        // immediately instead of being coalesced.
                        client.NoDelay = true;
                        client.ReceiveBufferSize = BUFFER_SIZE;
                        client.SendBufferSize = BUFFER_SIZE;

                        this.threadedLogManager.WriteInfo("New incoming serialized client is connected to server.");

                        SerializedClientConnection clientConnection = new SerializedClientConnection(client);
                        this.AddClientConnection(clientConnection);
                    }
                    catch (Exception exc)
                    {
                        // A failed accept closes only that client, and the loop keeps listening.
                        if (client != null)
                        {
                            client.Close();
                        }
                        this.threadedLogManager.WriteException("An unexpected error occurred while accepting new incoming serialized client.", exc);
                    }
                }
            }
            catch (Exception exc)
            {
                this.threadedLogManager.WriteException("An unexpected error occurred while listening to new incoming serialized clients.", exc);
                this.Status = SerializedServerStatus.Error;
                this.StopServer();
            }
            finally
            {
                // This is where the listening socket is closed after StopServer clears
                // keepListening, because StopServer itself does not stop the listener.
                if (this.serverListener != null)
                {
                    this.serverListener.Stop();
                }
            }
        }

        private void KeepReceiving()
        {
            try
            {
                // This formatter is used only by this thread for every connection. Sends use each
                // connection's own Formatter.
                IFormatter formatter = new BinaryFormatter();
                while (this.keepReceiving)
                {
                    if (this.CountClientConnections == 0)
                    {
                        // When there are no clients, the loop waits 5 ms at a time.
                        Thread.Sleep(5);
                        continue;
                    }

                    bool anyMessageRead = false;

                    // The loop iterates a snapshot because RemoveClientConnection changes the list
                    // during the pass.
                    foreach (SerializedClientConnection clientConnection in this.ListClientConnections)
                    {
                        try
                        {
                            TcpClient tcpClient = clientConnection.TcpClient;
                            if (tcpClient == null || !tcpClient.Connected)
                            {
                                this.RemoveClientConnection(clientConnection);
                                continue;
                            }

                            lock (tcpClient)
                            {
                                // Skipping clients with no buffered bytes keeps Deserialize from
                                // blocking on an idle client, which would stall every other
                                // client. Once Deserialize starts, it blocks until a whole message
                                // has arrived.
                                if (tcpClient.Available == 0)
                                {
                                    continue;
                                }
                            }

                            SerializedMessage nextMessage = null;
                            lock (tcpClient)
                            {
                                // Each call reads exactly one object. An object that is not a
                                // SerializedMessage fails the cast, is caught below, and gets this
                                // client removed.
                                nextMessage = ((SerializedMessage)formatter.Deserialize(tcpClient.GetStream()));
                            }
                            // The handler runs outside the TcpClient lock, so it can call
                            // SendMessage on the same connection.
                            this.OnMessageReceived(clientConnection, nextMessage);
                        }
                        catch (Exception exc)
                        {
                            this.threadedLogManager.WriteError("Error while reading serialized messages for client.");
                            this.threadedLogManager.WriteError(exc.Message);
                            this.threadedLogManager.WriteError("Serialized client connection will be removed.");
                            // Only the failing client is dropped. The pass continues with the
                            // remaining connections.
                            this.RemoveClientConnection(clientConnection);
                        }
                    }

                    if (!anyMessageRead)
                    {
                        Thread.Sleep(5);
                    }
                }
            }
            catch (Exception exc)
            {
                this.threadedLogManager.WriteException("An unexpected error occurred while receiving serialized messages from client connections.", exc);
                // A failure outside the per-client handling stops the whole server, and the Error
                // status is then kept by StopServer.
                this.Status = SerializedServerStatus.Error;
                this.StopServer();
            }
        }

        private void RemoveClientConnection(SerializedClientConnection clientConnection)
        {
            if (clientConnection == null || clientConnection.TcpClient == null)
            {
                return;
            }

            // The socket is closed before the membership check. Only the call that actually
            // removes the connection raises ClientConnectionRemoved, so concurrent removals from a
            // send and the receive loop raise it only once.
            clientConnection.TcpClient.Close();
            lock (this.clientConnections)
            {
                if (!this.clientConnections.Contains(clientConnection))
                {
                    return;
                }
                this.clientConnections.Remove(clientConnection);
            }

            this.OnClientConnectionRemoved(clientConnection);
        }

        private void StopServer()
        {
            this.threadedLogManager.WriteVerbose("Disposing serialized server resources...");
            // Setting Stopping first makes Start and Stop refuse to act while teardown runs.
            this.Status = SerializedServerStatus.Stopping;

            this.keepListening = false;

            foreach (SerializedClientConnection clientConnection in this.ListClientConnections)
            {
                this.RemoveClientConnection(clientConnection);
            }

            // The receiving thread exits at its next check of keepReceiving.
            this.keepReceiving = false;

            // A stop caused by a failure keeps Error or StartError visible, while a normal stop
            // ends in Off.
            if (this.previousStatus == SerializedServerStatus.Error || this.previousStatus == SerializedServerStatus.StartError)
            {
                this.Status = this.previousStatus;
            }
            else
            {
                this.Status = SerializedServerStatus.Off;
            }

            this.threadedLogManager.WriteInfo("Serialized server was stopped.");
        }

        #endregion
    }
}
