/*
 * Declares the row values of the robot order lists, mostly as getters. Only CreateTime,
 * ManuallySorted and StatusValue can be set, and SavePastStatus is the one void method.
 * HasAccountPart, HasOrderSides, HasStatus and HasSymbol take a value and answer whether the row
 * matches it. RobotOrder, VirtualOrder, TradingClient and UiStrategy hand back the objects that
 * the shown text is taken from.
 */
using System.Collections.Generic;
using System.Collections;
using IxnoZa.Structures;
using System;
using LorraLin.Interface.Core.Robot.Orders;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Row of the robot order lists: one robot order (VirtualOrderItem), a composite or combined
	/// group of them, or the totals row. Values come both typed (...Value) and as shown text.
	/// </summary>
	internal interface IVirtualOrderItem
	{
		/// <summary>
		/// Text and typed value come in pairs: AccValue, ConfAccumQty, ConfAveragePrice, Date,
		/// OrderQty, PercGain and VirtualOrderId each have a ...Value twin. The twins are nullable,
		/// except DateValue and OrderQtyValue.
		/// </summary>
		string AccValue { get; }
		double? AccValueValue { get; }
		string AcessorCode { get; }
		string AuthID { get; }
		/// <summary>
		/// BaseVoItems is typed as VirtualOrderItem, the single-order row, so a group row hands out
		/// its order rows through this list.
		/// </summary>
		IList<VirtualOrderItem> BaseVoItems { get; }
		string BestCounterOffer { get; }
		string ClOrdID { get; }
		string ClientAccount { get; }
		/// <summary>
		/// The ...Tooltip members (here, and ClientNameTooltip and StrategyParamsTooltip) give a
		/// second text beside the cell text of the same value.
		/// </summary>
		string ClientAccountTooltip { get; }
		string ClientName { get; }
		string ClientNameTooltip { get; }
		string CoefOnMissLegPxInc { get; }
		string CoefOnMissLegTake { get; }
		string ConfAccumQty { get; }
		int? ConfAccumQtyValue { get; }
		string ConfAveragePrice { get; }
		double? ConfAveragePriceValue { get; }
		string ConfQtyAndTotalOrderQty { get; }
		DateTime CreateTime { get; set; }
		string Date { get; }
		DateTime DateValue { get; }
		string DiffDay { get; }
		string DiffPeriod { get; }
		/// <summary>
		/// End and start times come in several shapes: EndTime and StartTime are TimeSpan and the
		/// others are DateTime, so a caller picks the one that matches its column type.
		/// </summary>
		DateTime EndDate { get; }
		DateTime EndDateTime { get; }
		DateTime EndDayTime { get; }
		TimeSpan EndTime { get; }
		DateTime EndTimeValue { get; }
		string EnteringFirm { get; }
		string EnteringFirmName { get; }
		string Exchange { get; }
		string ExecCoef { get; }
		string ExecCoefSource { get; }
		string ExecDelta { get; }
		string ExecVega { get; }
		string FinancialLim { get; }
		string FullVirtualOrderId { get; }
		string Gain { get; }
		HandlInst HandlInst { get; }
		/// <summary>
		/// HasAccountPart tests an account together with an Exchange, so the same account string on
		/// two exchanges gives two separate tests.
		/// </summary>
		bool HasAccountPart(string account, Exchange exchange);
		bool HasNonTradingState { get; }
		bool HasOpenManualOrders { get; }
		bool HasOrderSides(ICollection<OrderSide> list);
		bool HasStatus(VirtualOrderStatus status);
		bool HasStatusMessage { get; }
		bool HasSymbol(string symbol);
		HighlightInfo HighlightInfo { get; }
		string InputPrice { get; }
		bool IsResultLine { get; }
		string Issuer { get; }
		/// <summary>
		/// Key pairs a long with an int using the project's tuple type, the same type that Progress
		/// uses for its two floats.
		/// </summary>
		Common.Utils.tuple<long, int> Key { get; }
		string LMarketAccumQty { get; }
		string LastRealExecTime { get; }
		string LastRealSendTime { get; }
		string LatencyInfo { get; }
		string LeavesQty { get; }
		ICollection<RealOrderItem> ManualOpenOrders { get; }
		int? ManualOpenQtyValue { get; }
		bool ManuallySorted { get; set; }
		string MarketAccumQty { get; }
		string MarketCoef { get; }
		string MarketCoefSource { get; }
		string MarketDelta { get; }
		string MarketDif { get; }
		string MarketIgnoredQty { get; }
		string MarketParticipation { get; }
		string MarketVega { get; }
		string NetResultDay { get; }
		string NetResultLastMarket { get; }
		string NetResultPeriod { get; }
		string NrCanceled { get; }
		string NrExecuted { get; }
		string NrOverrun { get; }
		string NrRejected { get; }
		string NrReplaced { get; }
		string NrSent { get; }
		int NumEffectiveLegs { get; }
		string OnBehalfOfTraderId { get; }
		string OpenPrice { get; }
		string OpenQty { get; }
		string OrderDesc { get; }
		string OrderID { get; }
		string OrderQty { get; }
		long OrderQtyValue { get; }
		string OrderSide { get; }
		/// <summary>
		/// OrderSide is text. OrderSideValue and OrderSide0Value give the typed side, with the 0 as
		/// in Symbol0, and SortedSides holds a list of sides.
		/// </summary>
		OrderSide OrderSide0Value { get; }
		OrderSide OrderSideValue { get; }
		string OrigClOrdID { get; }
		string OrigTraderId { get; }
		long? OrigVirtualOrderIdValue { get; }
		bool OutofPxLimit { get; }
		string PercGain { get; }
		double? PercGainValue { get; }
		double PlaceOrderIndex { get; }
		string PriceLimit { get; }
		string Priority { get; }
		Common.Utils.tuple<float, float> Progress { get; }
		string PushID { get; }
		string QtyHistoryTooltip { get; }
		bool RecentOverrun { get; }
		string RobotId { get; }
		IRobotOrder RobotOrder { get; }
		/// <summary>
		/// SavePastStatus takes no arguments and returns nothing, so whatever it keeps comes from
		/// the row's own state.
		/// </summary>
		void SavePastStatus();
		string SelCoef { get; }
		string SelCoefSource { get; }
		string SendingTime { get; }
		bool ShortLeg { get; }
		double ShortPx { get; }
		double ShortQty { get; }
		bool ShowShortLegs { get; }
		IList<OrderSide> SortedSides { get; }
		HashSet<string> SortedSymbols { get; }
		int? Speed { get; }
		DateTime StartDate { get; }
		string StartSniperPx { get; }
		string StartSniperQty { get; }
		TimeSpan StartTime { get; }
		DateTime StartTimeDate { get; }
		string Status { get; }
		/// <summary>
		/// Status is the text, while StatusValue and Status2Value both give a VirtualOrderStatus,
		/// so code that reads a status must choose which of the two it means.
		/// </summary>
		IxnoZa.Structures.VirtualOrderStatus Status2Value { get; }
		DateTime StatusTime { get; }
		IxnoZa.Structures.VirtualOrderStatus StatusValue { get; set; }
		string StopSendCoef { get; }
		string StopTriggerCoef { get; }
		string StrategyName { get; }
		string StrategyOnly { get; }
		string StrategyParams { get; }
		string StrategyParamsTooltip { get; }
		StrategyAlgorithm? StrategyValue { get; }
		string SuspendTime { get; }
		string Symbol { get; }
		/// <summary>
		/// Symbol0 and Symbol1 give two single symbols. Symbols, SymbolsCount and the HashSet
		/// SortedSymbols give the whole set, and SymbolIndex is an int.
		/// </summary>
		string Symbol0 { get; }
		string Symbol1 { get; }
		int SymbolIndex { get; }
		IEnumerable<string> Symbols { get; }
		int SymbolsCount { get; }
		string TraderId { get; }
		string TraderRole { get; }
		ITradingClient TradingClient { get; }
		UiStrategy UiStrategy { get; }
		string UsedCoef { get; }
		string UsedCoefSource { get; }
		string UserText { get; }
		string VePrint { get; }
		IxnoZa.Structures.VirtualOrder VirtualOrder { get; }
		string VirtualOrderId { get; }
		long? VirtualOrderIdValue { get; }
		bool Visible { get; }
		string VoPrint { get; }
		string VwapDay { get; }
		int? VwapInterval { get; }
		string VwapPeriod { get; }
	}
}
