// Stand-in for NDde.Server (DdeServer, DdeConversation, RequestResult), written from part 020's callers.
// There is no DDE here: a server registers its service name in this process, and an NDde.Client.DdeClient
// of the same process connects to it by service and topic. Calls run synchronously on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NDde.Server
{
	/// <summary>One client's connection to a server on a topic, with the items it advises and their formats.</summary>
	public sealed class DdeConversation
	{
		internal readonly Dictionary<string, int> Advises = new Dictionary<string, int>();
		internal bool Closed;

		internal DdeConversation(string service, string topic)
		{
			Service = service;
			Topic = topic;
		}

		public string Service { get; }
		public string Topic { get; }
		public bool IsPaused { get; }
		public object Tag { get; set; }
	}

	/// <summary>A server's answer to a request: the data, or NotProcessed.</summary>
	public struct RequestResult
	{
		public static readonly RequestResult NotProcessed = new RequestResult();

		public RequestResult(byte[] data)
		{
			Data = data;
		}

		internal byte[] Data { get; }
	}

	public abstract class DdeServer
	{
		private static readonly Dictionary<string, DdeServer> s_registered = new Dictionary<string, DdeServer>(StringComparer.OrdinalIgnoreCase);
		private readonly List<DdeConversation> _conversations = new List<DdeConversation>();

		protected DdeServer(string service)
		{
			Service = service;
		}

		public string Service { get; }
		public bool IsRegistered { get; private set; }

		/// <summary>Registers the service in this process; a service name another server holds leaves this one unregistered.</summary>
		public void Register()
		{
			lock (s_registered)
			{
				if (!s_registered.ContainsKey(Service))
				{
					s_registered[Service] = this;
					IsRegistered = true;
				}
			}
		}

		/// <summary>Unregisters the service and ends its conversations.</summary>
		public void Unregister()
		{
			lock (s_registered)
			{
				if (IsRegistered)
					s_registered.Remove(Service);
				IsRegistered = false;
			}
			lock (_conversations)
			{
				foreach (var conversation in _conversations)
					conversation.Closed = true;
				_conversations.Clear();
			}
		}

		/// <summary>Tells the conversations advising the item on the topic that it changed: OnAdvise builds its data once per format.</summary>
		public void Advise(string topic, string item)
		{
			List<int> formats;
			lock (_conversations)
			{
				formats = _conversations
					.Where(c => !c.IsPaused && string.Equals(c.Topic, topic, StringComparison.OrdinalIgnoreCase) && c.Advises.ContainsKey(item))
					.Select(c => c.Advises[item]).Distinct().ToList();
			}
			foreach (var format in formats)
				OnAdvise(topic, item, format);
		}

		protected virtual bool OnBeforeConnect(string topic)
		{
			return true;
		}

		protected virtual bool OnStartAdvise(DdeConversation conversation, string item, int format)
		{
			return true;
		}

		protected virtual void OnStopAdvise(DdeConversation conversation, string item)
		{
		}

		protected virtual RequestResult OnRequest(DdeConversation conversation, string item, int format)
		{
			return RequestResult.NotProcessed;
		}

		protected virtual byte[] OnAdvise(string topic, string item, int format)
		{
			return null;
		}

		internal static DdeServer Find(string service)
		{
			lock (s_registered)
			{
				DdeServer server;
				return s_registered.TryGetValue(service, out server) ? server : null;
			}
		}

		internal DdeConversation Connect(string topic)
		{
			if (!OnBeforeConnect(topic))
				return null;
			var conversation = new DdeConversation(Service, topic);
			lock (_conversations)
				_conversations.Add(conversation);
			return conversation;
		}

		/// <summary>Ends the conversation; its advise loops stop first.</summary>
		internal void Disconnect(DdeConversation conversation)
		{
			foreach (var item in conversation.Advises.Keys.ToList())
				StopAdvise(conversation, item);
			conversation.Closed = true;
			lock (_conversations)
				_conversations.Remove(conversation);
		}

		internal bool StartAdvise(DdeConversation conversation, string item, int format)
		{
			if (!OnStartAdvise(conversation, item, format))
				return false;
			lock (_conversations)
				conversation.Advises[item] = format;
			return true;
		}

		internal void StopAdvise(DdeConversation conversation, string item)
		{
			bool removed;
			lock (_conversations)
				removed = conversation.Advises.Remove(item);
			if (removed)
				OnStopAdvise(conversation, item);
		}

		internal byte[] Request(DdeConversation conversation, string item, int format)
		{
			return OnRequest(conversation, item, format).Data;
		}
	}
}
