using LorraLin.Common;

namespace LorraLin.Fix
{
    /// <summary>
    /// Defines the trade condition
    /// </summary>
	public enum TradeCondition : int
	{
		/// <summary>
		/// A trade involving an instrument traded only for cash
		/// </summary>
		CashOnlyMarket = 10,

		/// <summary>
		/// A trade involving a total quantity, and offered at a per-unit-based
		/// price calculated as a volume weighted average of trades within the last
		/// trading hour. The volume weighted average is to be reset for each
		/// instrument at the beginning of the day. This price reset applies only to
		/// the FRC Average (FC) code.
		/// </summary>
		AveragePriceTrade = 11,

		/// <summary>
		/// A trade involving a security traded only for cash and with sameday
		/// clearing.
		/// </summary>
		CashTradeSameDayClearing = 12,

		/// <summary>
		/// A trade involving an instrument traded only for next day delivery.
		/// </summary>
		NextDayOnlyMarket = 13,

		/// <summary>
		/// A trade involving a specific intraday time frame to be disseminated
		/// with the underlying last sale report. The time frame must be between zero
		/// (0:00) hours and ten minutes after market opens for business.
		/// </summary>
		OpeningReopeningTradeDetail = 14,

		/// <summary>
		/// A trade involving a specific intraday time frame to be disseminated
		/// with the underlying last sale report. The time frame must be between ten
		/// minutes after the market opens for business and ten minutes before the market closes for business
		/// </summary>
		IntradayTradeDetail = 15,

		/// <summary>
		/// A trade involving a block size reported pursuant to Section 127B of
		/// Regulation B of the Securities Act of 1933 unless otherwise specified by a
		/// PSE
		/// </summary>
		Rule127Trade = 16,

		/// <summary>
		/// A trade involving a block size reported pursuant to Section 155 of the NYSE constitution.
		/// This condition is not used by AMEX, PSE, ISE, or the NASD.
		/// </summary>
		Rule155Trade = 17,

		/// <summary>
		/// A trade which is the last reported trade received with a
		/// trade-through report label attached.
		/// </summary>
		SoldLastLateReporting = 18,

		/// <summary>
		/// a trade involving a specific intraday time.  This
		/// time must be more than ten minutes before the market closes for business,
		/// and may only be used with the FRC Next Day (NT) code.
		/// </summary>
		NextDayTradeOrClearing = 19,

		/// <summary>
		/// A trade report that is the first trade reported for its
		/// instrument which is to be transactionally clearable the following day.
		/// </summary>
		OpenedLateReportOfOpenedTrade = 20,

		/// <summary>
		/// A trade of a block being sold through the specialist as a
		/// broker pursuant to AMEX Rule 148.
		/// </summary>
		Seller = 21,

		/// <summary>
		/// A trade which is the last reported trade received with an
		/// out-of-sequence report label attached.  The old-trade-out-of-sequence
		/// report contains a size of zero and is disseminated with an unchanged
		/// dissemination code.  This FRC is valid only for the FRC Acquisition and
		/// Pacific Stock Exchange transaction reports.
		/// </summary>
		SoldOutOfSequence = 22,

		/// <summary>
		/// A trade involving a stock whose price exceeds a certain price,
		/// as defined by the PSE, which does not have a price range in order to be in
		/// compliance with the PSE examinations program.  This code applies only to
		/// PSE trades for insurance or investment purposes.
		/// </summary>
		StoppedStock = 23,

		/// <summary>
		/// A trade reported when the seller has up to four times the
		/// amount of buyers of a particular instrument during the Pre-Opening period.
		/// Used when a specific instrument opens outside of its specific quote range
		/// parameters, and the price range is expanded to open the option.
		/// </summary>
		ImbalanceMoreBuyers = 25,

		/// <summary>
		/// A trade reported when the buyer has up to four times the
		/// amount of sellers of a particular option during the Pre-Opening period.
		/// Used when a specific option opens outside of its specific quote range
		/// parameters, and the price range is expanded to open the option.
		/// </summary>
		ImbalanceMoreSellers = 26,

		/// <summary>
		/// A trade used when reporting an instrument's open on an
		/// average-per-unit price, even though the instrument traded on the exchange
		/// at different prices during that morning's Pre-Opening period.
		/// </summary>
		OpeningPrice = 27
	}
}
