/*
 * Assembles a FIX 4.4 client over TCP. A constructor creates or adopts the FixClient and gives it
 * a FixFactory_44 and a receive poll. The TcpClient property lazily wires a TCP transport to both.
 * Build then attaches a new decoder and encoder and links the sender to the transport's byte
 * sender, so unless the client already has a transport, TcpClient must be read before Build.
 * CheckCreateLogFilesIn separately points a client's event and message logs at files named per
 * session and per day.
 */
using System;
using System.IO;
using LorraLin.ClientServer;
using LorraLin.Fix.Utils;


namespace LorraLin.Fix.Text
{
	public class ClientFactory
	{
		private FixClient _client;
        private TcpClient _tcpClient;
        private TcpReceivePoll _tcpReceivePoll;
		private FixSession _session;

		public ClientFactory()
		{
            FixFactory_44 factory = new FixFactory_44();
			factory.Init();

			_client = new FixClient(factory);
			
            _tcpReceivePoll = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop };
		}
		public ClientFactory(FixClient fixClient)
		{
			_client = fixClient;
			
            FixFactory_44 factory = new FixFactory_44();

			_tcpReceivePoll = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop };
			_client.Factory = factory;
		}

        public TcpClient TcpClient {
            get {
                // The transport is created and wired only on the first read; later reads return
                // the same instance, so the sender, receiver and client links are set up once.
                if (_tcpClient == null) {
                    _tcpClient = new TcpClient();
                    _tcpClient.Sender = _client;
                    _tcpClient.TcpReceiver = _tcpReceivePoll;
                    _client.TransportClient = _tcpClient;
                }
                return _tcpClient;
            }
		}
        
        
        public FixSession Session {
			get { return _session; }
			set { _session = value; }
		}

		/// <summary>
		/// Each call replaces the client's decoder and encoder with new instances.
		/// </summary>
		public FixClient Build()
		{
			FieldSource decoder = new FieldSource();
			_client.Decoder = decoder;
			FixEncoder encoder = new FixEncoder();
			_client.Sender.Encoder = encoder;

			// This needs a transport already on the client, normally the one set by the TcpClient
			// getter.
			_client.Sender.ByteSender = _client.TransportClient.ByteSender;

            // The poll thread is named after the session only while it is inactive and only when
            // the client has a session.
            if (_tcpReceivePoll != null && !_tcpReceivePoll.Active && _client.Session != null) {
                _tcpReceivePoll.ThreadName = "Client Poll: " + _client.Session.Identifier;
            }

			return _client;
		}

		public static void CheckCreateLogFilesIn(FixClient client, string path)
		{
			FixSession session = client.Session;
			string sessionId = String.Format("{0}-{1}-{2}", 
				session.BeginString, 
				session.SenderCompId, 
				session.TargetCompId);
			string today = DateTime.Today.ToString("yyyy-MM-dd");
			// With BeginString X, SenderCompId S and TargetCompId T, the event log is named
			// X-S-T.event-yyyy-MM-dd.log using today's date.
			string eventLogName = String.Format("{0}.event-{1}.log", sessionId, today);
			string msgLogName = String.Format("{0}.message-{1}.log", sessionId, today);
			// A separator is added so that directory and name join correctly: "logs" becomes
			// "logs/", while "logs\" is left as it is.
			if (!path.EndsWith("/") && !path.EndsWith("\\"))
			{
				path += "/";
			}
			eventLogName = path + eventLogName;
			msgLogName = path + msgLogName;
			// A log is replaced only when the client has none or its file name differs. Repeated
			// calls on the same day keep the open files, and the first call on a new day or with a
			// new path opens new ones.
			if (client.EventLog == null || client.EventLog.Filename != eventLogName)
			{
				LogFile evLog = new LogFile(eventLogName, FileAccess.Write);
				client.EventLog = evLog;
			}
			if (client.MessagesLog == null || ((ILogFile)client.MessagesLog).Filename != msgLogName)
			{
				MessageLogFile msgLog = new MessageLogFile(msgLogName, client.Factory, session.SenderCompId, session.TargetCompId, FileAccess.ReadWrite, client);
				client.MessagesLog = msgLog;
			}
		}
	}
}
