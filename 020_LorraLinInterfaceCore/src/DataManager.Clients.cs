using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EFMsgs;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The trading clients: the accounts the logon response grants (from the server) and those of
	/// the user's config (local), and the groups of clients.
	/// </summary>
	internal static partial class DataManager
	{
		private static readonly BindingList<TradingClient> s_clients = new BindingList<TradingClient>();
		private static readonly List<TradingClient> s_clientsFromServer = new List<TradingClient>();
		private static readonly List<TradingGroup> s_tradingGroups = new List<TradingGroup>();
		private static readonly List<string> s_onBehalfOfUsers = new List<string>();
		private static bool s_hasMultipleRobotIds;
		private static readonly List<Issuer> s_issuers = new List<Issuer>();

		/// <summary>The issuers loaded (no message of the protocol carries them, so the list stays empty).</summary>
		public static List<Issuer> AllIssuers
		{
			get { lock (s_issuers) return new List<Issuer>(s_issuers); }
		}

		public static int TotalIssuersCount
		{
			get { lock (s_issuers) return s_issuers.Count; }
		}

		/// <summary>The issuers assigned to an account on an exchange; null when none is known.</summary>
		public static List<Issuer> GetIssuers(string account, string exchange)
		{
			return null;
		}

		/// <summary>Every client (server ones first); lock it to read it.</summary>
		public static BindingList<TradingClient> Clients
		{
			get { return s_clients; }
		}

		public static List<TradingClient> ClientsFromServer
		{
			get
			{
				lock (s_clients)
					return new List<TradingClient>(s_clientsFromServer);
			}
		}

		public static List<TradingGroup> TradingGroups
		{
			get { return s_tradingGroups; }
		}

		/// <summary>Users the logged user may place orders for.</summary>
		public static List<string> OnBehalfOfUsers
		{
			get
			{
				lock (s_onBehalfOfUsers)
					return new List<string>(s_onBehalfOfUsers);
			}
		}

		/// <summary>The user's orders may go to several robots (robot ids are shown).</summary>
		public static bool HasMultipleRobotIds
		{
			get { return s_hasMultipleRobotIds; }
		}

		/// <summary>
		/// The accounts of the logon response become the server clients; the local ones follow.
		/// A BVSP and a BMF account of the same name make one client.
		/// </summary>
		private static void SetClientsFromServer(EFSystemLogonResponseMsg msg)
		{
			var byName = new Dictionary<string, TradingClient>();
			var fromServer = new List<TradingClient>();
			AddServerAccounts(msg.BvspAccounts, msg.BvspAccountIds, false, byName, fromServer);
			AddServerAccounts(msg.BmfAccounts, msg.BmfAccountIds, true, byName, fromServer);

			s_hasMultipleRobotIds = msg.Permissions != null && msg.Permissions.Contains(InterfacePermissions.MultipleRobotIdsEnabled);
			lock (s_onBehalfOfUsers)
			{
				s_onBehalfOfUsers.Clear();
				if (msg.TraderRobotUsers != null)
					s_onBehalfOfUsers.AddRange(msg.TraderRobotUsers);
			}

			lock (s_clients)
			{
				s_clientsFromServer.Clear();
				s_clientsFromServer.AddRange(fromServer);
				s_clients.RaiseListChangedEvents = false;
				s_clients.Clear();
				foreach (TradingClient client in fromServer)
					s_clients.Add(client);
				foreach (TradingClient client in TradingClient.LocalClients)
					if (FindClient(client.BvspAccount, client.BmfAccount) == null)
						s_clients.Add(client);
				s_clients.RaiseListChangedEvents = true;
			}
			s_clients.ResetBindings();
		}

		private static void AddServerAccounts(List<KeyValuePair<string, string>> accounts, List<int> ids, bool bmf,
			Dictionary<string, TradingClient> byName, List<TradingClient> fromServer)
		{
			if (accounts == null)
				return;
			for (int i = 0; i < accounts.Count; i++)
			{
				string name = accounts[i].Key;
				string account = accounts[i].Value;
				int id = ids != null && i < ids.Count ? ids[i] : -1;
				TradingClient client;
				if (!byName.TryGetValue(name, out client))
				{
					client = new TradingClient(name, null, null);
					client.BvspAccountId = -1;
					client.BmfAccountId = -1;
					client.FromServer = true;
					client.Visible = true;
					byName[name] = client;
					fromServer.Add(client);
				}
				if (bmf)
				{
					client.BmfAccount = account;
					client.BmfAccountId = id;
				}
				else
				{
					client.BvspAccount = account;
					client.BvspAccountId = id;
				}
			}
		}

		/// <summary>The client with both accounts (an empty one matches any); null when none.</summary>
		private static TradingClient FindClient(string bvspAccount, string bmfAccount)
		{
			bool hasBvsp = !string.IsNullOrEmpty(bvspAccount);
			bool hasBmf = !string.IsNullOrEmpty(bmfAccount);
			if (!hasBvsp && !hasBmf)
				return null;
			lock (s_clients)
				return s_clients.FirstOrDefault(c => (!hasBvsp || c.BvspAccount == bvspAccount) && (!hasBmf || c.BmfAccount == bmfAccount));
		}

		public static TradingClient GetClient(string bvspAccount, string bmfAccount)
		{
			return GetClient(bvspAccount, bmfAccount, false, false);
		}

		public static TradingClient GetClient(string bvspAccount, string bmfAccount, bool addIfMissing)
		{
			return GetClient(bvspAccount, bmfAccount, addIfMissing, false);
		}

		/// <summary>
		/// The client with the accounts. A missing one is added to Clients with addIfMissing, or
		/// given unnamed (not added) with newIfMissing; else null.
		/// </summary>
		public static TradingClient GetClient(string bvspAccount, string bmfAccount, bool addIfMissing, bool newIfMissing)
		{
			TradingClient client = FindClient(bvspAccount, bmfAccount);
			if (client != null || (!addIfMissing && !newIfMissing))
				return client;
			client = new TradingClient("", bvspAccount, bmfAccount);
			if (addIfMissing)
			{
				lock (s_clients)
					s_clients.Add(client);
			}
			return client;
		}

		public static TradingClient GetClientByAccountId(int accountId)
		{
			lock (s_clients)
				return s_clients.FirstOrDefault(c => c.HasAccountId(accountId));
		}

		/// <summary>The client owning the account on the exchange of the symbol (or exchange name).</summary>
		public static TradingClient GetClientByAccountNumber(string account, string symbolOrExchange)
		{
			if (string.IsNullOrEmpty(account))
				return null;
			lock (s_clients)
				return s_clients.FirstOrDefault(c => c.HasAccount(account, symbolOrExchange));
		}

		public static TradingClient GetOrCreateClientByAccountNumber(string account, string symbol)
		{
			return GetOrCreateClientByAccountNumber(account, Utils.GetExchange(symbol));
		}

		/// <summary>The client owning the account on the exchange; one with only that account is added when none.</summary>
		public static TradingClient GetOrCreateClientByAccountNumber(string account, Exchange exchange)
		{
			TradingClient client = GetClientByAccountNumber(account, Utils.GetExchangeName(exchange));
			if (client != null || string.IsNullOrEmpty(account))
				return client;
			return exchange == Exchange.BMF ? GetClient(null, account, true) : GetClient(account, null, true);
		}

		public static string GetClientName(string symbol, string account)
		{
			TradingClient client = GetClientByAccountNumber(account, symbol);
			return client == null ? null : client.Name;
		}

		/// <summary>The server's id of the account on the exchange of the symbol; -1 when unknown.</summary>
		public static int GetClientAccountIdByAccountNumber(string account, string symbol)
		{
			TradingClient client = GetClientByAccountNumber(account, symbol);
			if (client == null)
				return -1;
			return Utils.GetExchange(symbol) == Exchange.BMF ? client.BmfAccountId : client.BvspAccountId;
		}
	}
}
