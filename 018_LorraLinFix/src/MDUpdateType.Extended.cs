using System; 
using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Type of market data update
	/// </summary>
	public enum MDUpdateType : byte 
	{
        /// <summary>
        /// Undefined is 255 because FullRefresh uses 0.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// Full Refresh
		/// </summary>
		FullRefresh = 0,

		/// <summary>
		/// Incremental Refresh
		/// </summary>
		IncrementalRefresh = 1
	}
}
