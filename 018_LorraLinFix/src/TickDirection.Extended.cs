using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Indicates the direction of the trade in relation to previous trade
	/// </summary>
	public enum TickDirection : byte 
	{
		/// <summary>
		/// Plus Tick
		/// </summary>
		PlusTick = 0,

		/// <summary>
		/// Zero-Plus Tick
		/// </summary>
		ZeroPlusTick = 1,

		/// <summary>
		/// Minus Tick
		/// </summary>
		MinusTick = 2,

		/// <summary>
		/// Zero-Minus Tick
		/// </summary>
		ZeroMinusTick = 3
    }
}
