namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Who runs a strategy: the robot server (TraderRobot) or the exchange through FIX (Fix).
	/// </summary>
	public enum StrategyType
	{
		TraderRobot,
		Fix
	}
}
