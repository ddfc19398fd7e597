using System.Collections.Generic;
using System.Xml;
using LorraLin.Common.Utils;
using Exchange = IxnoZa.Structures.Exchange;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A client and its account on each exchange (Bovespa and BM&amp;F), from the server or from
	/// the user's config. Account ids are the server's numbers of those accounts (-1 when
	/// unknown).
	/// </summary>
	public class TradingClient : ITradingClient
	{
		/// <summary>
		/// Account of orders sent without one.
		/// </summary>
		public const string BlankAccount = "";

		/// <summary>
		/// Entry that stands for every client (no client filter); the main window gives it its
		/// caption.
		/// </summary>
		public static TradingClient AllClients = new TradingClient("(Todos)", null, null, false);

		/// <summary>
		/// Entry of the blank account on both exchanges.
		/// </summary>
		public static readonly TradingClient BlankClient = new TradingClient("(Sem conta)", BlankAccount, BlankAccount);

		static List<TradingClient> _localClients = new List<TradingClient>();

		public TradingClient()
		{
			Visible = true;
			BvspAccountId = -1;
			BmfAccountId = -1;
		}

		public TradingClient(string name, string bvspAccount)
			: this(name, bvspAccount, null)
		{
		}

		public TradingClient(string name, string bvspAccount, string bmfAccount)
			: this()
		{
			Name = name;
			BvspAccount = bvspAccount;
			BmfAccount = bmfAccount;
		}

		public TradingClient(string name, string bvspAccount, string bmfAccount, bool fromServer)
			: this(name, bvspAccount, bmfAccount)
		{
			FromServer = fromServer;
		}

		public string Name { get; set; }
		public string BvspAccount { get; set; }
		public string BmfAccount { get; set; }
		public int BvspAccountId { get; set; }
		public int BmfAccountId { get; set; }
		public bool Visible { get; set; }
		public bool FromServer { get; set; }

		public bool IsGroup
		{
			get { return false; }
		}

		/// <summary>
		/// Clients kept in the user's config (not sent by the server).
		/// </summary>
		internal static IList<TradingClient> LocalClients
		{
			get { return _localClients; }
		}

		/// <summary>
		/// Keeps the clients read from the user's config as the local clients.
		/// </summary>
		public static void SaveLocalClientsToConfig(IEnumerable<TradingClient> clients)
		{
			_localClients = clients == null ? new List<TradingClient>() : new List<TradingClient>(clients);
		}

		/// <summary>
		/// The accounts as the client box takes them: "bvsp / bmf", or the one account.
		/// </summary>
		public string SeparatedAccounts
		{
			get
			{
				bool hasBvsp = !string.IsNullOrEmpty(BvspAccount);
				bool hasBmf = !string.IsNullOrEmpty(BmfAccount);
				if (hasBvsp && hasBmf)
					return string.Format("{0} / {1}", BvspAccount, BmfAccount);
				return hasBvsp ? BvspAccount : hasBmf ? BmfAccount : string.Empty;
			}
		}

		/// <summary>
		/// "Name (bvsp / bmf)".
		/// </summary>
		public string NameWithAccounts
		{
			get { return string.Format("{0} ({1})", Name, SeparatedAccounts); }
		}

		public string GetAccount(Exchange exchange)
		{
			switch (exchange)
			{
				case Exchange.Bovespa:
					return BvspAccount;
				case Exchange.BMF:
					return BmfAccount;
				default:
					return null;
			}
		}

		/// <summary>
		/// Account on the exchange of the symbol (null when the symbol is unknown).
		/// </summary>
		public string GetAccountBySymbol(string symbol)
		{
			return GetAccount(GetExchange(symbol));
		}

		/// <summary>
		/// Account id on an exchange given as its code (XBSP/BOVESPA, XBMF/BMF), or -1.
		/// </summary>
		public int GetAccountId(string exchange)
		{
			string e = exchange.ToUpperInvariant();
			if (e.Contains("BMF") || e.Contains("BM&F"))
				return BmfAccountId;
			if (e.Contains("BSP") || e.Contains("BOVESPA") || e.Contains("BVSP"))
				return BvspAccountId;
			return -1;
		}

		public bool HasAccountId(int id)
		{
			return id != -1 && (BvspAccountId == id || BmfAccountId == id);
		}

		/// <summary>
		/// Whether account is this client's account on the exchange named by symbolOrExchange (an
		/// exchange name as Utils.GetExchangeName gives it, or a symbol); on either exchange when
		/// that exchange is unknown.
		/// </summary>
		public bool HasAccount(string account, string symbolOrExchange)
		{
			if (account == null)
				return false;
			Exchange exchange;
			if (symbolOrExchange == Utils.GetExchangeName(Exchange.Bovespa))
				exchange = Exchange.Bovespa;
			else if (symbolOrExchange == Utils.GetExchangeName(Exchange.BMF))
				exchange = Exchange.BMF;
			else
				exchange = GetExchange(symbolOrExchange);
			if (exchange == Exchange.Bovespa || exchange == Exchange.BMF)
				return account == GetAccount(exchange);
			return account == BvspAccount || account == BmfAccount;
		}

		public ITradingClient Merge(ITradingClient tradingClient)
		{
			var merged = new TradingClient(Name, BvspAccount, BmfAccount);
			merged.BvspAccountId = BvspAccountId;
			merged.BmfAccountId = BmfAccountId;
			merged.Visible = Visible;
			merged.FromServer = FromServer;
			if (tradingClient == null)
				return merged;
			if (string.IsNullOrEmpty(merged.Name))
				merged.Name = tradingClient.Name;
			if (string.IsNullOrEmpty(merged.BvspAccount))
				merged.BvspAccount = tradingClient.BvspAccount;
			if (string.IsNullOrEmpty(merged.BmfAccount))
				merged.BmfAccount = tradingClient.BmfAccount;
			merged.FromServer |= tradingClient.FromServer;
			return merged;
		}

		/// <summary>
		/// Writes the client as CmbClientAccount reads it back: Name and Accounts/XBSP, XBMF.
		/// </summary>
		public void Save(XmlDocument doc, XmlElement elem)
		{
			Xml.GetOrCreateElement(elem, "Name").InnerText = Name ?? string.Empty;
			XmlElement accounts = Xml.GetOrCreateElement(elem, "Accounts");
			if (BvspAccount != null)
				Xml.GetOrCreateElement(accounts, "XBSP").InnerText = BvspAccount;
			if (BmfAccount != null)
				Xml.GetOrCreateElement(accounts, "XBMF").InnerText = BmfAccount;
		}

		static Exchange GetExchange(string symbol)
		{
			if (string.IsNullOrEmpty(symbol))
				return Exchange.Unknown;
			var info = DataManager.GetInfo(symbol);
			return info == null ? Exchange.Unknown : info.Exchange;
		}
	}
}
