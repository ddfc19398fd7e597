using System; 
using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Type of market data entry update
	/// </summary>
	public enum MDUpdateAction : byte 
	{
        /// <summary>
        /// Undefined is 255 because New uses 0.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// New
		/// </summary>
		New = 0,

		/// <summary>
		/// Change
		/// </summary>
		Change = 1,

		/// <summary>
		/// Delete
		/// </summary>
		Delete = 2,
        // Names 020 (LorraLin.Interface.Core) uses.
        DeleteFrom = 4,
        DeleteThru = 3,
        Overlay = 5,
        Update = Change,
    }
}
