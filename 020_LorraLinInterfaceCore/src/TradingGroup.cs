using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A named group of clients the user made (user config); an order for the group is one order
	/// per client. A group has no account of its own.
	/// </summary>
	public class TradingGroup : ITradingClient
	{
		private readonly List<ITradingClient> _clients = new List<ITradingClient>();

		public bool IsGroup
		{
			get { return true; }
		}

		public bool Visible { get; set; }
		public string Name { get; set; }

		public string BvspAccount
		{
			get { return null; }
		}

		public string BmfAccount
		{
			get { return null; }
		}

		public bool FromServer
		{
			get { return false; }
		}

		public List<ITradingClient> Clients
		{
			get { return _clients; }
		}

		/// <summary>A copy of the group; another client or group adds nothing to it.</summary>
		public ITradingClient Merge(ITradingClient tradingClient)
		{
			var merged = new TradingGroup { Name = Name, Visible = Visible };
			merged.Clients.AddRange(_clients);
			return merged;
		}
	}
}
