using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Used in requesting symbols
	/// </summary>
	public enum SecurityListRequestType : byte 
	{
        /// <summary>
        /// Undefined is 255 because Symbol uses 0.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// Symbol
		/// </summary>
		Symbol = 0,

		/// <summary>
		/// SecurityType and/or CFICode(207)
		/// </summary>
		SecurityType = 1,

		/// <summary>
		/// Product(460)
		/// </summary>
		Product = 2,

		/// <summary>
		/// TradingSessionID(336)
		/// </summary>
		TradingSessionID = 3,

		/// <summary>
		/// Returns all Securities maintained by a specific FIX server.
		/// </summary>
		AllSecurities = 4
	}
}
