using LorraLin.Common;

namespace LorraLin.Fix.DataTypes
{
    /// <summary>
	/// Reason for the rejection of a market data request
	/// </summary>
	public enum MDReqRejReason : byte 
	{
		/// <summary>
		/// Unknown symbol.
		/// </summary>
		UnknownSymbol = 0,

		/// <summary>
		/// Duplicate MDReqID
		/// </summary>
		DuplicateMDReqID = 1,

		/// <summary>
		/// Insufficient Bandwidth
		/// </summary>
		InsufficientBandwidth = 2,

		/// <summary>
		/// Insufficient Permissions
		/// </summary>
		InsufficientPermissions = 3,

		/// <summary>
		/// Unsupported SubscriptionRequestType(263).
		/// </summary>
		UnsupportedSubscriptionRequestType = 4,

		/// <summary>
		/// Unsupported market depth
		/// </summary>
		UnsupportedMarketDepth = 5,

		/// <summary>
		/// Unsupported MDUpdateType(275).
		/// </summary>
		UnsupportedMDUpdateType = 6,

		/// <summary>
		/// Unsupported AggregatedBook(266).
		/// </summary>
		UnsupportedAggregatedBook = 7,

		/// <summary>
		/// Unsupported MDEntryType(269)
		/// </summary>
		UnsupportedMDEntryType = 8,

		/// <summary>
		/// Unsupported TradingSessionID(336).
		/// </summary>
		UnsupportedTradingSessionID = 9,

		/// <summary>
		/// Unsupported Scope(546).
		/// </summary>
		UnsupportedScope = 10,

		/// <summary>
		/// Unsupported OpenCloseSettlFlag(286).
		/// </summary>
		UnsupportedOpenCloseSettlFlag = 11,

		/// <summary>
		/// Unsupported MDImplicitDelete(547).
		/// </summary>
		UnsupportedMDImplicitDelete = 12
	}
}
