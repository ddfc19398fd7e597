using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EFMsgs;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The rows of robot orders show market values read from the last strategy value of their
	/// symbols: a new value (or a lost connection, which makes them stale) republishes the rows of
	/// the orders on that symbol so the lists show them again.
	/// </summary>
	internal class StrategyValueMapper
	{
		public void OnStrategyValue(EFFixClient sender, EFStrategyValuesMsg msg)
		{
			if (msg.strategyValue != null)
				Republish(msg.strategyValue.securitySymbol);
		}

		/// <summary>
		/// Raised under StrategyValueManager.SyncRoot, which the caller (StrategyValueRequest) holds and
		/// which comes after the rows' locks (VoMultiEdit.BeforeInsertItems takes VirtualOrders, its
		/// SyncRoot, then it): republished on the thread pool, out of that lock, or the two deadlock.
		/// </summary>
		public void OnArtificialStrategyValue(EFFixClient sender, EFStrategyValuesMsg msg)
		{
			if (msg.strategyValue != null)
			{
				string symbol = msg.strategyValue.securitySymbol;
				ThreadPool.QueueUserWorkItem(state => Republish(symbol));
			}
		}

		public void OnDisconnect(EFFixClient sender)
		{
			Republish(null);
		}

		/// <summary>The rows of the orders with the symbol (every row when null).</summary>
		private static void Republish(string symbol)
		{
			var voIds = new HashSet<long>();
			using (Safe.Lock(DataManager.BaseVirtualOrders.SyncRoot))
				foreach (VirtualOrderItem leg in DataManager.BaseVirtualOrders.Data)
					if (symbol == null || leg.Symbol == symbol)
						voIds.Add(leg.Key.First);
			var rows = DataManager.VirtualOrders;
			List<IVirtualOrderItem> changed;
			using (Safe.Lock(rows.SyncRoot))
				changed = rows.Data.Where(item => voIds.Contains(item.Key.First)).ToList();
			foreach (IVirtualOrderItem item in changed)
				rows.AddOrUpdate(item);
		}
	}
}
