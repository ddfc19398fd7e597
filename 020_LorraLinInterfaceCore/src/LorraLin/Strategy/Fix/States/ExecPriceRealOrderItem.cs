using LorraLin.Common.Utils;
using LorraLin.Interface.Core;

namespace LorraLin.Strategy.Fix.States
{
	/// <summary>
	/// The exchange order rows grouped price by price: one row per order and execution price.
	/// </summary>
	internal class ExecPriceRealOrderItem
	{
		/// <summary>The row's key: the order's id and the price of its last execution.</summary>
		public static tuple<long, double> GetKey(IRealOrderItem item)
		{
			return new tuple<long, double>(item.RealOrderId, item.RealExecReport.LastPrice);
		}
	}
}
