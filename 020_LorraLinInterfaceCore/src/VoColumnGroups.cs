namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Column groups of the robot order list.
	/// </summary>
	public enum VoColumnGroups
	{
		Symbols,
		Quantities,
		NumberOfOrders,
		Coefficients,
		Time,
		Strategies,
		Prices,
		Financial,
		AccountAndTrader,
		Ids
	}
}
