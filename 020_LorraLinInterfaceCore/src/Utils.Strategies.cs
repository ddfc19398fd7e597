using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	internal static partial class Utils
	{
		/// <summary>
		/// The strategies of a one-symbol order.
		/// </summary>
		public static IEnumerable<UiStrategy> GetDirectionalStrategies()
		{
			return s_directionalStrategies;
		}

		/// <summary>
		/// The strategies offered for a single leg, which are the directional ones.
		/// </summary>
		public static IEnumerable<UiStrategy> GetSingleLegStrategies()
		{
			return GetDirectionalStrategies();
		}

		/// <summary>
		/// The strategies of an order on two symbols: the spreads.
		/// </summary>
		public static IEnumerable<UiStrategy> GetTwoSymbolStrategies()
		{
			return GetSpreadStrategies();
		}

		/// <summary>
		/// The strategies of an order on more than two symbols.
		/// </summary>
		public static IEnumerable<UiStrategy> GetMultilegStrategies()
		{
			return MultilegStrategies;
		}
	}
}
