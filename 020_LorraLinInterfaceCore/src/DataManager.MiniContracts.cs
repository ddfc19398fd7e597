using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	internal static partial class DataManager
	{
		/// <summary>
		/// The mini contracts of each full contract, by the full contract's symbol: a mini
		/// contract (sub type MiniContract) names its full contract as its underlying symbol.
		/// Built anew on each call from the symbol infos.
		/// </summary>
		public static Dictionary<string, List<string>> MiniContracts
		{
			get
			{
				var minis = new Dictionary<string, List<string>>();
				using (Safe.Lock(s_securitiesSyncRoot))
				{
					foreach (StockInfo info in s_stockInfos.Values)
					{
						if (info.SecuritySubType != EFSecuritySubType.MiniContract || string.IsNullOrEmpty(info.UnderlyingSymbol))
							continue;
						List<string> symbols;
						if (!minis.TryGetValue(info.UnderlyingSymbol, out symbols))
							minis[info.UnderlyingSymbol] = symbols = new List<string>();
						symbols.Add(info.Symbol);
					}
				}
				return minis;
			}
		}
	}
}
