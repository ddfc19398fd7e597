namespace LorraLin.Interface.Core
{
	/// <summary>
	/// How a report column is totalled (kept in the column's ExtendedProperties["Aggregate"]).
	/// </summary>
	public enum Aggregates
	{
		None,
		Add,
		Count,
		Min,
		Max,
		WeightedByQtyAvg,
		WeightedByVolumeAvg,
		WeightedByAbsVolumeAvg
	}
}
