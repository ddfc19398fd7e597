using System; 
using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
	/// Used to communicate the instrument state
	/// </summary>
	public enum SecurityTradingStatus : byte 
	{
        /// <summary>
        /// Undefined is 255; 11 is not used, and values from 100 upward are venue-specific.
        /// </summary>
        Undefined = 255,

		/// <summary>
		/// Opening Delay
		/// </summary>
		OpeningDelay = 1,

		/// <summary>
		/// Trading Halt
		/// </summary>
		TradingHalt = 2,

		/// <summary>
		/// Resume
		/// </summary>
		Resume = 3,

		/// <summary>
		/// No Open No Resume
		/// </summary>
		NoOpenNoResume = 4,

		/// <summary>
		/// Price Indication
		/// </summary>
		PriceIndication = 5,

		/// <summary>
		/// Trading Range Indication
		/// </summary>
		TradingRangeIndication = 6,

		/// <summary>
		/// Market Imbalance Buy
		/// </summary>
		MarketImbalanceBuy = 7,

		/// <summary>
		/// Market Imbalance Sell
		/// </summary>
		MarketImbalanceSell = 8,

		/// <summary>
		/// Market On Close Imbalance Buy
		/// </summary>
		MarketOnCloseImbalanceBuy = 9,

		/// <summary>
		/// Market On Close Imbalance Sell
		/// </summary>
		MarketOnCloseImbalanceSell = 10,

		/// <summary>
		/// No Market Imbalance
		/// </summary>
		NoMarketImbalance = 12,

		/// <summary>
		/// No Market On Close Imbalance
		/// </summary>
		NoMarketOnCloseImbalance = 13,

		/// <summary>
		/// ITS Pre-Opening
		/// </summary>
		ItsPreOpening = 14,

		/// <summary>
		/// New Price Indication
		/// </summary>
		NewPriceIndication = 15,

		/// <summary>
		/// Trade Dissemination Time
		/// </summary>
		TradeDisseminationTime = 16,

		/// <summary>
		/// Ready to trade (start of session)
		/// </summary>
		ReadyToTrade = 17,

		/// <summary>
		/// Not available for trading (end of session)
		/// </summary>
		NotAvailableForTrading = 18,

		/// <summary>
		/// Not traded on this market
		/// </summary>
		NotTradedOnThisMarket = 19,

		/// <summary>
		/// Unknown or Invalid
		/// </summary>
		UnknownOrInvalid = 20,

		/// <summary>
		/// Pre-Open
		/// </summary>
		PreOpen = 21,

		/// <summary>
		/// Opening Rotation
		/// </summary>
		OpeningRotation = 22,

		/// <summary>
		/// Fast Market
		/// </summary>
		FastMarket = 23,

		/// <summary>
		/// ARCA: 100 - Not Started
		/// </summary>
		NotStarted = 100,

		/// <summary>
		/// ARCA: 101 - Trading
		/// </summary>
		Trading = 101,

		/// <summary>
		/// ARCA: 102 - Auction 
		/// </summary>
		Auction = 102,

		/// <summary>
		/// ARCA: 103 - Forbidden
		/// </summary>
		Forbidden = 103,

		/// <summary>
		/// ARCA: 104 - Finished auction
		/// </summary>
		FinishedAuction = 104,

		/// <summary>
		/// ARCA: 105 - Suspended
		/// </summary>
		Suspended = 105,

		/// <summary>
		/// ARCA: 106 - Pre auction
		/// </summary>
		PreAuction = 106,

		/// <summary>
		/// ARCA: 107 - Post auction
		/// </summary>
		PostAuction = 107,

		/// <summary>
		/// ARCA: 108 - Revoked
		/// </summary>
		Revoked = 108,

		/// <summary>
		/// ARCA: 109 - Canceled
		/// </summary>
		Canceled = 109,

		/// <summary>
		/// ARCA: 110 - Matching
		/// </summary>
		Matching = 110,

		/// <summary>
		/// ARCA: 111 - No bidder
		/// </summary>
		NoBidder = 111,

		/// <summary>
		/// ARCA: 112 - Minimum bid not reached
		/// </summary>
		MinimumBidNotReached = 112,

		/// <summary>
		/// ARCA: 113 - Adjudicated
		/// </summary>
		Adjudicated = 113,

		/// <summary>
		/// ARCA: 114 - Accepted
		/// </summary>
		Accepted = 114,

		/// <summary>
		/// ARCA: 115 - Impugned
		/// </summary>
		Impugned = 115,

		/// <summary>
		/// ARCA: 116 - Forbidden(reserved)
		/// </summary>
		ForbiddenReserved = 116,

		/// <summary>
		/// ARCA: 117 - Subject to interference
		/// </summary>
		SubjectToInterference = 117,

		/// <summary>
		/// ARCA: 118 - Frozen
		/// </summary>
		Frozen = 118,

		/// <summary>
		/// ARCA: 119 - Extended auction
		/// </summary>
		ExtendedAuction = 119,

		/// <summary>
		/// ARCA: 120 - Expired
		/// </summary>
		Expired = 120,

		/// <summary>
		/// ARCA: 121 - Random closing
		/// </summary>
		RandomClosing = 121,

		/// <summary>
		/// ARCA: 122 - Halted
		/// </summary>
		Halted = 122,

		/// <summary>
		/// ARCA: 123 - Forbidden(suspended)
		/// </summary>
		ForbiddenSuspended = 123,

		/// <summary>
		/// ARCA: 124 - Forbidden(trading)
		/// </summary>
		ForbiddenTrading = 124,
        // Names 020 (LorraLin.Interface.Core) uses.
        ClosedRefGroup = 125,
        FinalClosingCall = 126,
        NotAvailable = NotAvailableForTrading,
        Open = ReadyToTrade,
        OpeningAuction = 127,
        OpeningValidation = 128,
        OrderAcceptance = 129,
        OrderAcceptanceEnded = 130,
        SingleAuction = 131,
        TradingRefCehObrigatorio = 132,
        Unknown = UnknownOrInvalid,
        Pre_Open = PreOpen,
        UNKNOWN = Unknown,
	}
}
