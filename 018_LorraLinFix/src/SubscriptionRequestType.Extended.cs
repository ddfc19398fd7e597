using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Used in subscription requests
	/// </summary>
	public enum SubscriptionRequestType : byte 
	{
        /// <summary>
        /// Undefined is 255 because Snapshot uses 0.
        /// </summary>
        Undefined = 255,

        /// <summary>
		/// Snapshot
		/// </summary>
		Snapshot = 0,

		/// <summary>
		/// Snapshot + Updates (Subscribe)
		/// </summary>
		Subscribe = 1,

		/// <summary>
		/// Disable Previous Snapshot + Update Request(Unsubscribe)
		/// </summary>
		Unsubscribe = 2,
        // Names 020 (LorraLin.Interface.Core) uses.
        RemoveMarketDataRequest = Unsubscribe,
	}
}
