/*
 * Hosts the configured FIX client sessions for the application. It exposes them as child nodes and
 * names the server after its listening port. Two lists are kept: _clients holds every configured
 * client, and _connectedClients holds those that passed logon. Start launches active initiator
 * clients before the base server. Each incoming logon goes through FindAndValidateSession, which
 * refuses live duplicates, hands the TCP transport to the client owning the matched session, hooks
 * its events and records it as connected. A later Stopped or Closed status removes it again
 * through Disconnect. Log files are named per session and local day under a base folder. Stop asks
 * each connected client to log out within one shared timeout.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Text;
using System.Diagnostics;

using LorraLin.Logging;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;

using LorraLin.Fix;
using LorraLin.Fix.Utils;
using LorraLin.Fix.Text;
using LorraLin.DataView;
using LorraLin.ClientServer;


#endregion


namespace LorraLin.App.Fix
{
	public class FixServer : LorraLin.Fix.FixServer, INode, INameProvider, IUpdateable, IActionListProvider
	{
		/// <summary>
		/// Gates UpdateService: the server adds itself to the services list only while this is
		/// true.
		/// </summary>
		protected bool _listeningEnabled= true;
		IList<INode> _services;
		/// <summary>
		/// Full log names are this prefix concatenated directly with the file name, so the value
		/// needs a trailing separator.
		/// </summary>
		private string _baseLogFolder = "../log/fix/";
		protected string _clientsName = "FIX Clients";
		/// <summary>
		/// Every configured client, each owning a session. Its ListChanged event reruns
		/// UpdateService.
		/// </summary>
		protected BindingList<FixClient> _clients;
		protected TcpListener _tcpListener = new TcpListener();

		public event Deleg<object> Updated;

		/// <summary>
		/// Clients that completed logon. Entries are added in FindAndValidateSession, and removed
		/// there when stale or in Disconnect.
		/// </summary>
		private RareWriteBindingList<FixClient> _connectedClients = new RareWriteBindingList<FixClient>();
		/// <summary>
		/// One 15-second budget shared by all clients during Stop, not 15 seconds each.
		/// </summary>
		private TimeSpan _waitForLogoutTimeout= new TimeSpan(0, 0, 15);




		public  FixServer()
		{
			_tcpListener = new TcpListener();
			_tcpListener.Name = "DSA Server Listener";
			// Listener status changes raise Updated, so a node showing the port name can refresh.
			_tcpListener.StatusUpdated += new Deleg<IConnector, ConnectionStatus>(OnStatusUpdated);

			_clients = new BindingList<FixClient>();
			_clients.ListChanged += new ListChangedEventHandler(OnClientListChanged);

			Listener = _tcpListener;
			ClientConnected += OnClientConnected;
			ClientAccepted += OnClientAccepted;
			ClientRejected += OnClientRejected;

			FixEncoder = new LorraLin.Fix.Text.FixEncoder();
			FixDecoder = new LorraLin.Fix.Text.FieldSource();
			
			// One background receive poller serves every connection accepted by this server.
			TcpReceivePoll poller = new TcpReceivePoll();
			poller.ThreadName = "DSA Server thread";
			poller.ThreadType = ThreadTypes.Background;

			SingleReceivePool = poller;
		}


		#region INode methods

		public IList<INode> Services
		{
			get
			{
				return _services;
			}
			set
			{
				// Assigning the list immediately adds the server to it when listening is enabled.
				_services= value;
				UpdateService();
			}
		}

		bool INode.GetHasChildren(object context)
		{
			// Readers of _clients lock on the list itself, as FindAndValidateSession and Remove
			// do.
			lock (_clients)
				return _clients.Count != 0;
		}

		IList<INode> INode.GetChildren(object context)
		{
			lock (_clients)
				return new List<INode>(_clients.Cast<INode>());
		}

		object INode.UserData
		{
			get
			{
				return null;
			}
			set
			{				
			}
		}

		public virtual string GetName(object context)
		{
			int port = _tcpListener.Port;
			int activePort = _tcpListener.ActivePort;

			string strPort;
			// When the active port differs from the configured one both are shown. Configured 9876
			// and active 9877 gives "(port 9877 > 9876)".
			if (activePort != port)
				strPort= activePort.ToString() + " > " + port.ToString();
			else
				strPort = activePort.ToString();

			return Utils.GetServerName(this, _clientsName + " (port " + strPort + ")");
		}


		#endregion

		public BindingList<FixClient> Clients
		{
			get { return _clients; }
		}

		public object SyncRoot
		{
			get { return this; }
		}


		public string BaseLogFolder
		{
			get { return _baseLogFolder; }
			set {_baseLogFolder= value; }
		}


		public RareWriteBindingList<FixClient> ConnectedClients
		{
			get { return _connectedClients; }
		}

		public override void Start()
		{
			// The factory is built lazily through the virtual BuildFixFactory before any client
			// starts, because clients take it from the server.
			if (Factory == null)
				Factory = BuildFixFactory();

			int initiators = 0;
			int acceptors = 0;
			// Only active sessions count. Initiators start connecting here, while acceptors wait
			// for an incoming logon matched in FindAndValidateSession.
			foreach (FixClient fixClient in _clients)
			{
				FixSession session = fixClient.Session;
				if (session != null && session.Active)
				{
					if (session.ConnectionType == ConnectionType.Initiator)
					{
						initiators++;
						fixClient.Start();
					}
					else
						acceptors++;
				}
			}
			
			Log.Info("Started {0} initiator FIX Clients. There are {1} acceptor clients waiting for connection.", initiators, acceptors);
			
			// The base server is started only after the initiators.
			base.Start();
		}

		public override void Stop()
		{
			base.Stop();
			
			// request stop to all clients
			foreach(FixClient fixClient in _connectedClients)
				fixClient.RequestStop("Server was requested to stop");
				
			Stopwatch sw= Stopwatch.StartNew();	
			foreach(FixClient fixClient in _connectedClients)
			{
				// wait for clients to send logout and stop
				TimeSpan waitLeft= _waitForLogoutTimeout.Subtract(sw.Elapsed);
				if	(waitLeft.Ticks > 0)
					fixClient.StoppedEvent.WaitOne(waitLeft);
				fixClient.Stop();
			}
		}

		public IList<IAction> ListActions(object context)
		{
			return new List<IAction> {
				new StaticAction("Add client", AddNewClient)
			};
		}

		public virtual bool Remove(FixClient client)
		{
			lock (_clients)
			{
				// The session leaves the base Sessions and the client leaves the list under one
				// lock. The result tells whether the client was in the list.
				Sessions.Remove(client.Session);
				bool ret= _clients.Remove(client);
				NotifyUpdated();
				return ret;
			}
		}

		public void SetPort(int port)
		{
			_tcpListener.Port = port;
			NotifyUpdated();
		}


		public void CheckAssignLogFile(FixClient fixClient)
		{
			// File names include the local date. The first check after the day changes therefore
			// sees a different name and opens new files.
			if (
				fixClient.MessagesLog == null || 
				fixClient.EventLog== null || 
				fixClient.MessagesLog.Filename != GetMessageLogFullFilename(fixClient) ||
				fixClient.EventLog.Filename != GetEventLogFullFilename(fixClient)
				)
				AssignLogFile(fixClient);
		}

		#region Log Files

		public static string GetMessageLogFilename(FixClient fixClient)
		{
			FixSession session = fixClient.Session;
			// Gives names such as "B-S-T.messages-yyyy-MM-dd.log" built from BeginString,
			// SenderCompId and TargetCompId. The client must already have a session.
			string sessionName = string.Format("{0}-{1}-{2}", session.BeginString, session.SenderCompId, session.TargetCompId);
			string today = DateTime.Now.Date.ToString("yyyy-MM-dd");
			return string.Format("{0}.messages-{1}.log", sessionName, today);
		}

		public static string GetEventLogFilename(FixClient fixClient)
		{
			FixSession session = fixClient.Session;
			string sessionName = string.Format("{0}-{1}-{2}", session.BeginString, session.SenderCompId, session.TargetCompId);
			string today = DateTime.Now.Date.ToString("yyyy-MM-dd");
			return string.Format("{0}.event-{1}.log", sessionName, today);
		}

		#endregion

		#region NewClients

		public override LorraLin.Fix.FixClient BuildNewFixClient(LorraLin.Fix.FixServer fixServer)
		{
			FixClient fixClient = new FixClient(fixServer.Factory);

			// The id is chosen before the client is added to _clients.
			AssignUniqueId(fixClient);

			return fixClient;
		}
		

		#endregion

		public void NotifyUpdated()
		{
			if (Updated != null)
				Updated(this);
		}

		#region Virtual methods

		protected virtual IFixFactory BuildFixFactory()
		{
			return new FixFactory_44();
		}

		protected void UpdateService()
		{
			if (_services == null)
				return;

			using (_services.LockInternal())
			{
				// Runs on every change of the clients list, so Contains keeps the server from
				// being added twice.
				if (_listeningEnabled && !_services.Contains(this))
					_services.Add(this);
			}
		}

		protected override FixSession FindAndValidateSession(ref IFixClient client, ILogon logon, ref string responseText)
		{
			lock (_clients)
			{		
				// check if the initiator client is already connected
				foreach(FixClient fixClient in _connectedClients)
				{
					if (
						fixClient.Session.SenderCompId == logon.TargetCompID &&
						fixClient.Session.TargetCompId == logon.SenderCompID &&
						fixClient.Session.BeginString == logon.BeginString
						)
					{
						// clear if client is not connected or connecting
						if (fixClient.Status == ConnectionStatus.Closed || fixClient.Status == ConnectionStatus.Disabled || fixClient.Status == ConnectionStatus.Stopped || 
							fixClient.TransportClient == null || fixClient.TransportClient.Status != ConnectionStatus.Connected)
						{
							fixClient.Stop();
							_connectedClients.Remove(fixClient);
							break;
						}
						else
						{
							// A live duplicate is refused, and responseText carries the reason
							// back to the caller.
							responseText = string.Format("Session {0}: {1}->{2} is already logged on", logon.BeginString, logon.TargetCompID, logon.SenderCompID);
							Log.Warning("FIX Algo client ({0}) rejected: {1}", fixClient.Session.Identifier, responseText);
							return null;
						}
					}
				}
				
				FixSession session= base.FindAndValidateSession(ref client, logon, ref responseText); // base will create FixClient based in the configured session

				if (session == null)
				{
					Log.Write(new LorraLin.Logging.LogEntry(LorraLin.Logging.Log.Level.Error, DateTime.Now, "FIX - Client ({0}: {1}->{2}) rejected: {3}", logon.BeginString, logon.SenderCompID, logon.TargetCompID, responseText));
					return null;
				}

				// A session configured as initiator only dials out, so an incoming logon for it is
				// refused.
				if (session.ConnectionType == ConnectionType.Initiator)
				{
					responseText = string.Format("FIX - Client ({0}: {1}->{2}) rejected: Client is an initiator and can't accept connections.", logon.BeginString, logon.SenderCompID, logon.TargetCompID, responseText);
					LorraLin.Logging.Log.Write(LorraLin.Logging.Log.Level.Error, responseText);
					return null;
				}

				IFixClient tcpClient= client;
				// session.UserData holds the client that owns the session. The first logon makes
				// the incoming client the owner, and later logons reuse that owner.
				FixClient sesFixClient = session.UserData as FixClient;
				if (sesFixClient == null)
				{
					sesFixClient = client as FixClient;
					session.UserData = client;					
					// Its log (and the sequence numbers it holds) is the session's from the logon on.
					sesFixClient.Session = session;
					CheckAssignLogFile(sesFixClient);
				}

				client = sesFixClient;
															
				// An incoming client that became the session's own is already started on its transport.
				if (client != tcpClient)
				{
				// The transport moves from the temporary incoming client to the session owner. The
				// owner is marked Connecting and started, and the temporary client is disabled and
				// loses its transport reference, leaving one owner of the connection.
				client.TransportClient = tcpClient.TransportClient;
				client.AutoReconnectDelay = tcpClient.AutoReconnectDelay;
				client.SetStatus(ConnectionStatus.Connecting);
				tcpClient.Disable();
				client.Start();				
				tcpClient.TransportClient = null;
				}

				// Handlers are removed before being added, so a client that logs on repeatedly
				// does not get duplicate subscriptions.
				client.StatusUpdated -= OnClientStatusUpdated;
				client.Receiver.Reject -= OnMessageReject;
				client.Receiver.Logout -= OnClientLogout;
				
				client.StatusUpdated += OnClientStatusUpdated;
				client.Receiver.Reject += OnMessageReject;
				client.Receiver.Logout += OnClientLogout;
				
				_connectedClients.Add(sesFixClient);
				return session;
			}
		}

		protected string GetNextNewClientName(string nameBase)
		{
			int index= 1;

			while (true)
			{
				string nameCandidate = string.Format("New {0} #{1}", nameBase, index);
				// Example: with "New Acceptor #1" taken, nameBase "Acceptor" yields "New Acceptor
				// #2". Every client in the list needs a session for this check.
				if (!_clients.Any(c => c.Session.Name == nameCandidate))
					return nameCandidate;

				index++;
			}
		}

		#endregion

		#region Events Handling


		private void OnStatusUpdated(IConnector sender, ConnectionStatus status)
		{
			if (Updated != null)
				Updated(this);
		}

		private void OnClientStatusUpdated(IConnector sender, ConnectionStatus status)
		{
			// The sender arrives as an IConnector and is cast through IFixClient to this
			// application's FixClient.
			FixClient fixClient = (FixClient)(IFixClient)sender;

			// Only Stopped and Closed end the connection. Other statuses are ignored here.
			if (status.In(ConnectionStatus.Stopped, ConnectionStatus.Closed))
				Disconnect(fixClient);
		}

		protected virtual void OnClientConnected(object sender, LorraLin.Fix.FixClient client)
		{
			Log.Info("FIX - Client connected (" + client.SessionNameAndAddress + "), waiting for login");
		}


		protected virtual void OnClientAccepted(object sender, LorraLin.Fix.FixClient client, ILogon msg)
		{
			Log.Info("FIX - Client logged on ({0}) - Sent SeqNum: {2}  Recv SeqNum: {3}  Type: {1}", 
				client.SessionNameAndAddress,
				(client.Session != null ? client.Session.ConnectionType.ToString() : "<null>"),
				(client.Sender != null ? client.Sender.MsgSeqNum.ToString("N0") : "<null>"),
				client.LastRecvMsgSeqNum);
		}

		private void OnClientRejected(object sender, LorraLin.Fix.FixClient client, ILogout msg)
		{
			Log.Warning(GetActionsForReject(client, msg.Text), "FIX - Client rejected ({0}/{1}) '{2}': {3}", client.Session.Identifier, client.Address, msg.Text, msg);
		}

		private void OnMessageReject(object sender, MessageEventArgs<IReject> e)
		{
			IReject msg= e.Message;
			IFixClient fixClient = (IFixClient)sender;

			if (msg.SessionRejectReason == SessionRejectReason.RequiredTagMissing)
				Log.Warning("FIX - Client ({0}/{1}) message rejected because of '{2}' in tag '{3}' ({4}): {5}", fixClient.Session.Identifier, fixClient.TransportClient.Address, msg.SessionRejectReason, msg.RefTagID, msg.Text, msg);
			else
				Log.Warning("FIX - Client ({0}/{1}) message rejected '{2}': {3}", fixClient.Session.Identifier, fixClient.TransportClient.Address, msg.Text, msg);
		}

		#region Disconnect

		protected virtual void Disconnect(FixClient isFixClient)
		{
			// The transport may already be gone, so an empty address is logged instead.
			Log.Info("FIX - Client disconnected ({0}/{1})", isFixClient.Session.Identifier, (isFixClient.TransportClient != null ? isFixClient.TransportClient.Address : ""));

			lock (_clients)
			{
				// Taken under the same lock as FindAndValidateSession, so a logon check never sees
				// a half-removed entry.
				_connectedClients.Remove(isFixClient);				
			}

			isFixClient.StatusUpdated -= OnClientStatusUpdated;
		}

		
		#endregion

		protected virtual void InitOnLoad(FixClient fixClient)
		{
			// An existing receive pool is kept. Otherwise the client shares the server's
			// _tcpReceiver.
			if (fixClient.ReceivePool == null)
				fixClient.ReceivePool = _tcpReceiver;

			fixClient.Factory = Factory;

			fixClient.Receiver.Logout += new Deleg<object, MessageEventArgs<ILogout>>(OnClientLogout);
			fixClient.ReceivedMessageRejected += new Deleg<object, MessageEventArgs<IReject>>(OnReceivedMessageRejected);
			fixClient.ResendRequestSent += new Deleg<object, MessageEventArgs<IResendRequest>>(OnResendRequestSent);	
		}

		protected void AssignUniqueId(FixClient client)
		{
			// get client unique ids
			int uniqueId = 1;

			// Picks the lowest positive id not used by another client. With ids 1, 2 and 4 taken,
			// it picks 3, and the client's own current id is not counted.
			while (_clients.Any(exClient => exClient != client && exClient.UniqueId == uniqueId))
				uniqueId++;
			
			client.UniqueId = uniqueId;
		}

		private void OnClientLogout(object sender, MessageEventArgs<ILogout> e)
		{
			FixClient client = (FixClient)sender;
			string rejectText= e.Message.Text;

			// Null text is logged as <Not supplied> and other text is quoted. The reject actions
			// still get the raw text.
			if (rejectText == null)
				rejectText = "<Not supplied>";
			else
				rejectText = "'" + rejectText + "'";

			Log.Warning(GetActionsForReject(client, e.Message.Text), "FIX - Client ({0}) logout request received: Text={1}", client.Session.Identifier, rejectText);
		}


		private RetDeleg<IList<IAction>, object> GetActionsForReject(LorraLin.Fix.FixClient client, string rejectText)
		{
			LorraLin.App.Action.StaticActionList actions = new LorraLin.App.Action.StaticActionList();

			// A reset-on-next-logon action is offered only when the text mentions "MsgSeqNum".
			// With no actions the method returns null, so the warning carries no action list.
			if (rejectText != null && rejectText.Contains("MsgSeqNum"))
				actions.Actions.Add(new StaticAction(string.Format(Properties.Resources.resetMsgSeqNumOnNextLogonAction, client.Name), (Deleg<object, object>)client.SetResetOnNextLogon));

			if (actions.Actions.Count > 0)
				return actions.ListActionsCallback;
			else
				return null;
		}

		private void OnReceivedMessageRejected(object sender, MessageEventArgs<IReject> e)
		{
			FixClient client = (FixClient)sender;
			Log.Warning("Received message from FIX client ({0}) rejected ({1}): {2}", client.Session.Identifier, e.Message.Text, e.Message);
		}

		private void OnResendRequestSent(object sender, MessageEventArgs<IResendRequest> e)
		{
			FixClient client = (FixClient)sender;
			IResendRequest resendRequest= e.Message;
			
			string start;
			// Zero means open-ended: BeginSeqNo 0 prints "first" and EndSeqNo 0 prints "last".
			if (resendRequest.BeginSeqNo != 0)
				start= resendRequest.BeginSeqNo.ToString("N0");
			else
				start= "first";

			string end;
			if (resendRequest.EndSeqNo != 0)
				end= resendRequest.EndSeqNo.ToString("N0");
			else
				end= "last";

			Log.Warning("Received message from FIX client ({0}) with unexpected sequence number. Requesting resend from {1} to {2}: {3}", client.Session.Identifier, start, end, resendRequest);
		}

		private void OnClientListChanged(object sender, ListChangedEventArgs e)
		{
			UpdateService();
		}

		#endregion

		#region Assign Logs

		protected void AssignLogFile(FixClient fixClient)
		{
			// Existing logs are closed before new ones are opened for the current session and
			// date.
			if (fixClient.EventLog != null)
				fixClient.EventLog.Close();

			if (fixClient.MessagesLog != null)
				fixClient.MessagesLog.Close();

			LorraLin.Fix.Text.MessageLogFile messageLogFile = new LorraLin.Fix.Text.MessageLogFile(GetMessageLogFullFilename(fixClient), Factory, fixClient.Session.SenderCompId, fixClient.Session.TargetCompId, FileAccess.ReadWrite, fixClient);
			// The message log is opened read-write with 32 MiB read-back windows. The event log is
			// write-only.
			messageLogFile.InitialReadBackSize = 32 * 1024 * 1024;
			messageLogFile.IncrementalReadBackSize = 32 * 1024 * 1024;

			fixClient.MessagesLog = messageLogFile;
			fixClient.EventLog = new LogFile(GetEventLogFullFilename(fixClient), FileAccess.Write);
		}

		private string GetMessageLogFullFilename(FixClient fixClient)
		{
			return _baseLogFolder + GetMessageLogFilename(fixClient);
		}

		private string GetEventLogFullFilename(FixClient fixClient)
		{
			return _baseLogFolder + GetEventLogFilename(fixClient);
		}

		#endregion
		
		#region Add/Remove

		protected virtual void AddNewClient(object sender, object userData)
		{
			// New clients are acceptors with a fresh session if needed, their own text encoder and
			// decoder, and a unique id. Adding one to _clients reruns UpdateService through
			// ListChanged.
			FixClient fixClient = (FixClient)BuildNewFixClient(this);
			if (fixClient.Session == null)
			{
				FixSession session = new FixSession();
				fixClient.Session = session;
			}

			fixClient.Session.ConnectionType = ConnectionType.Acceptor;
			fixClient.Sender.Encoder = new LorraLin.Fix.Text.FixEncoder();
			fixClient.Decoder = new LorraLin.Fix.Text.FieldSource();
			_clients.Add(fixClient);

			NotifyUpdated();
		}

		#endregion

	}


}
