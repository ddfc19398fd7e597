// Stand-in for NDde.Client.DdeClient, written from part 020's callers: it connects by service and topic to
// an NDde.Server.DdeServer registered in this process, requests and advises items there, and fails with
// InvalidOperationException where the server is missing or refuses.
using System;
using System.ComponentModel;
using System.Text;
using NDde.Server;

namespace NDde.Client
{
	public class DdeClient
	{
		/// <summary>Clipboard text format, the one a request for a string asks for.</summary>
		private const int TextFormat = 1;
		private static readonly Encoding s_latin1 = Encoding.GetEncoding(28591);

		private DdeServer _server;
		private DdeConversation _conversation;

		/// <summary>No event is raised here, so the synchronizing object is not used.</summary>
		public DdeClient(string service, string topic, ISynchronizeInvoke synchronizingObject)
		{
			Service = service;
			Topic = topic;
		}

		public string Service { get; }
		public string Topic { get; }

		public bool IsConnected
		{
			get { return _conversation != null && !_conversation.Closed; }
		}

		public void Connect()
		{
			if (IsConnected)
				throw new InvalidOperationException("The client is already connected.");
			var server = DdeServer.Find(Service);
			if (server == null)
				throw new InvalidOperationException(string.Format("No DDE server is registered for service '{0}'.", Service));
			var conversation = server.Connect(Topic);
			if (conversation == null)
				throw new InvalidOperationException(string.Format("The DDE server '{0}' refused topic '{1}'.", Service, Topic));
			_server = server;
			_conversation = conversation;
		}

		public void Disconnect()
		{
			CheckConnected();
			_server.Disconnect(_conversation);
			_conversation = null;
			_server = null;
		}

		/// <summary>Starts an advise loop on the item. The call is synchronous, so hot, acknowledge, timeout and state change nothing.</summary>
		public void StartAdvise(string item, int format, bool hot, bool acknowledge, int timeout, object adviseState)
		{
			CheckConnected();
			if (!_server.StartAdvise(_conversation, item, format))
				throw new InvalidOperationException(string.Format("The DDE server refused to advise '{0}!{1}'.", Topic, item));
		}

		public void StopAdvise(string item, int timeout)
		{
			CheckConnected();
			_server.StopAdvise(_conversation, item);
		}

		/// <summary>Requests the item in text format; the server's bytes come back as Latin-1 text, one character per byte.</summary>
		public string Request(string item, int timeout)
		{
			CheckConnected();
			var data = _server.Request(_conversation, item, TextFormat);
			if (data == null)
				throw new InvalidOperationException(string.Format("The DDE server did not process the request for '{0}!{1}'.", Topic, item));
			return s_latin1.GetString(data);
		}

		private void CheckConnected()
		{
			if (!IsConnected)
				throw new InvalidOperationException("The client is not connected.");
		}
	}
}
