namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One indicator of IxnoZa.Structures.StrategyValue: each member has the name and the order
	/// of the StrategyValue field it stands for.
	/// </summary>
	public enum StrategyValueType
	{
		vWapDay,
		vWapShort,
		vWapLong,
		vWapMid,
		tWapDay,
		tWapShort,
		tWapLong,
		tWapMid,
		volShort,
		volLong,
		volMid,
		tradePrice,
		bidPrice,
		askPrice,
		currVol,
		med_,
		desv1Min,
		desv3Min,
		desv5Min,
		price1Min,
		price3Min,
		price5Min,
		maxShort,
		minShort,
		maxMid,
		minMid,
		maxLong,
		minLong,
		desv1MinExp,
		desv3MinExp,
		desv5MinExp,
		price1MinExp,
		price3MinExp,
		price5MinExp,
		volatilityShort,
		volatilityMid,
		volatilityLong,
		volatilityDay
	}
}
