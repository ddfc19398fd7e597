namespace LorraLin.Interface.Core.Orders
{
	/// <summary>
	/// Price rule of a basket of sent orders: each order's own price (Manual), at market, a
	/// percentage over the last trade, or the best counter offer. None: no rule chosen.
	/// </summary>
	public enum PriceType
	{
		None,
		Manual,
		Market,
		PercentagemFromLastTrade,
		BestCounterOffer
	}
}
