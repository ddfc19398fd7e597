/*
 * Converts order sides and exchanges between the client's OrderSide, the Fix side enum and the
 * market-data exchange enum. It sorts UI strategies and algorithms into overlapping groups:
 * directional, spread, multileg, cross, VWAP/TWAP and fractional-quantity support. It also turns
 * times, prices, ratios, fractions and quantities into display strings. The group tests build on
 * each other: IsNotDirectional starts from IsSpreadOrMultileg, which combines IsTwoLegSpread and
 * IsMultilegOrCross. Most price overloads end in a PrintPrice that takes a digit count, chosen
 * from a StockInfo tick size denominator, a feed security's DecimalDigits, or a fallback of 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MD = LorraLin.ClientServer.Binary.MD;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Strategy = LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
	using Strategy = LorraLin.Interface.Core.Robot.Strategy;
	internal static partial class Utils
	{
		/// <summary>
		/// Maps a Fix side to a short resource label. BuyMinus and SellPlus reuse the buy and sell
		/// labels with "-" or "+" appended, Undisclosed prints empty, and any other side prints its
		/// enum name.
		/// </summary>
		public static string GetSideAbreviation(Fix.Side side)
		{
			switch (side)
			{
				case Fix.Side.Buy: return Properties.Resources.Buy1;
				case Fix.Side.Sell: return Properties.Resources.Sell1;
				case Fix.Side.BuyMinus: return Properties.Resources.Buy1 + "-";
				case Fix.Side.SellPlus: return Properties.Resources.Sell1 + "+";
				case Fix.Side.SellShort: return Properties.Resources.SideSellShort1;
				case Fix.Side.SellShortExempt: return Properties.Resources.SideSellShortExempt1;
				case Fix.Side.Undisclosed: return "";
				default: return side.ToString();
			}
		}

		/// <summary>
		/// Only Buy and Sell get localized names. Undisclosed prints empty and any other value
		/// prints "?", whereas the Fix overload below prints the enum name.
		/// </summary>
		public static string GetSideName(OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy: return Properties.Resources.Buy;
				case OrderSide.Sell: return Properties.Resources.Sell;
				case OrderSide.Undisclosed: return "";
				default: return "?";
			}
		}

		/// <summary>
		/// BuyMinus, SellPlus and the short-sell sides print their enum names here, not a localized
		/// word.
		/// </summary>
		public static string GetSideName(Fix.Side side)
		{
			switch (side)
			{
				case Fix.Side.Buy: return Properties.Resources.Buy;
				case Fix.Side.Sell: return Properties.Resources.Sell;
				case Fix.Side.Undisclosed: return "";
				default: return side.ToString();
			}
		}

		/// <summary>
		/// Swaps More and Less and keeps Unknown. Any other value is logged as an error and also
		/// becomes Unknown, so callers only ever get one of the three named comparers back.
		/// </summary>
		public static Strategy.Comparer Inv(Strategy.Comparer comp)
		{
			switch (comp)
			{
				case Strategy.Comparer.More: return Strategy.Comparer.Less;
				case Strategy.Comparer.Less: return Strategy.Comparer.More;
				case Strategy.Comparer.Unknown: return Strategy.Comparer.Unknown;
				default:
					Log.Error("Unknown comparer on Inv: " + comp);
					return Strategy.Comparer.Unknown;
			}
		}

		/// <summary>
		/// Undisclosed and any other value come back unchanged.
		/// </summary>
		public static OrderSide Inv(this OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy: return OrderSide.Sell;
				case OrderSide.Sell: return OrderSide.Buy;
				case OrderSide.Undisclosed:
				default: return side;
			}
		}

		/// <summary>
		/// Only Buy and Sell swap. BuyMinus, SellPlus and the short-sell sides are returned as they
		/// are, not turned into an opposite side.
		/// </summary>
		public static Fix.Side Inv(Fix.Side side)
		{
			switch (side)
			{
				case Fix.Side.Buy: return Fix.Side.Sell;
				case Fix.Side.Sell: return Fix.Side.Buy;
				case Fix.Side.Undisclosed:
				default: return side;
			}
		}

		#region Strategy Categories

		/// <summary>
		/// Equal strategies are always similar. Otherwise the result is true only when b is in a's
		/// group, and a strategy with no group is similar only to itself.
		/// </summary>
		public static bool IsSimilarStrategy(UiStrategy a, UiStrategy b)
		{
			if (a == b) return true;

			var similar = GetSimilarStrategies(a);
			if (similar == null) return false;

			return similar.Contains(b);
		}

		/// <summary>
		/// Returns the same static collection instance on every call, so any change a caller makes
		/// is seen by all later callers. Returns null for strategies that have no group.
		/// </summary>
		public static ICollection<UiStrategy> GetSimilarStrategies(UiStrategy strat)
		{
			switch (strat)
			{
				case UiStrategy.Vwap:
				case UiStrategy.Vwap2:
				case UiStrategy.VwapDynamic:
					return s_vwapStrategies;

				case UiStrategy.Twap:
				case UiStrategy.Twap2:
					return s_twapStrategies;

				default: return null;
			}
		}
		#endregion

		#region Conversion from LorraLin/OptionsAPI to EF Side
		/// <summary>
		/// Only Buy and Sell map across; every other side becomes Fix.Side.Undisclosed.
		/// </summary>
		public static Fix.Side ToLorralinFix(this OrderSide side)
		{
			switch (side)
			{
				case OrderSide.Buy: return Fix.Side.Buy;
				case OrderSide.Sell: return Fix.Side.Sell;
				case OrderSide.Undisclosed:
				default: return Fix.Side.Undisclosed;
			}
		}


		/// <summary>
		/// Strict mapping: BuyMinus, SellPlus and the short-sell sides become Undisclosed here.
		/// ToEfFixWithConversion is the overload that folds them into Buy or Sell.
		/// </summary>
		public static OrderSide ToEfFix(Fix.Side side)
		{
			switch (side)
			{
				case Fix.Side.Buy: return OrderSide.Buy;
				case Fix.Side.Sell: return OrderSide.Sell;
				case Fix.Side.Undisclosed:
				default: return OrderSide.Undisclosed;
			}
		}

		/// <summary>
		/// Folds side variants into two sides: BuyMinus becomes Buy, and SellPlus, SellShort and
		/// SellShortExempt become Sell. Anything else becomes Undisclosed.
		/// </summary>
		internal static OrderSide ToEfFixWithConversion(Fix.Side side)
		{
			switch (side)
			{
				case Fix.Side.Buy:
				case Fix.Side.BuyMinus:
					return OrderSide.Buy;

				case Fix.Side.Sell:
				case Fix.Side.SellPlus:
				case Fix.Side.SellShort:
				case Fix.Side.SellShortExempt:
					return OrderSide.Sell;

				default:
					return OrderSide.Undisclosed;
			}
		}
		#endregion


		#region Conversion from m/d to EF Exchange
		/// <summary>
		/// Only Brazil and MDFeed have a mapping. Any other exchange yields (Exchange)100 instead
		/// of an error.
		/// </summary>
		internal static Exchange ToEfFix(MD.Exchange exchange)
		{
			switch (exchange)
			{
				case MD.Exchange.Brazil: return Exchange.Brazil;
				case MD.Exchange.MDFeed: return Exchange.MDFeed;
			}
			return (Exchange)100;
		}
		#endregion

		#region UiStrategies

		#region IsNotDirectional
		/// <summary>
		/// Every two-leg spread and every multileg or cross strategy counts as not directional
		/// through IsSpreadOrMultileg. The switch adds further kinds such as market makers, OCO,
		/// OTD, snipers and multileg TWAP.
		/// </summary>
		public static bool IsNotDirectional(UiStrategy strategy)
		{
			if (IsSpreadOrMultileg(strategy)) return true;

			switch (strategy)
			{
				case UiStrategy.SpreadLongshort:
				case UiStrategy.SpreadDifference:
				case UiStrategy.SpreadBuyVol:
				case UiStrategy.SpreadSellVol:
				case UiStrategy.SpreadSkew:
				case UiStrategy.SpreadStiff:
				case UiStrategy.SpreadMakerCross:
				case UiStrategy.SpreadStiffBuyVol:
				case UiStrategy.SpreadStiffSellVol:
				case UiStrategy.SpreadMultiLegStiff:
				case UiStrategy.SwaptionsDI:
				case UiStrategy.ArbitrageRollover:
				case UiStrategy.Oco:
				case UiStrategy.MarketMakerTrade:
				case UiStrategy.MarketMakerBidAsk:
				case UiStrategy.MultiSniper:
				case UiStrategy.DirectOtd:
				case UiStrategy.DirectOtd2:
				case UiStrategy.MultiLegCross:
				case UiStrategy.DirectOrderCross:
				case UiStrategy.SniperCrossOTD:
				case UiStrategy.SpreadTaxRatio:
				case UiStrategy.TwapMultileg:
				case UiStrategy.TwapMultilegCross:
				case UiStrategy.PortfolioUpdate:
				case UiStrategy.MarketMakerFuture:
					return true;
				default:
					return false;
			}
		}
		#endregion

		#region IsNotDirectional2
		/// <summary>
		/// The four listed strategies return true directly; every other strategy defers to
		/// IsNotDirectional.
		/// </summary>
		public static bool IsNotDirectional2(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.DirectOtd:
				case UiStrategy.DirectOtd2:
				case UiStrategy.TwapMultileg:
				case UiStrategy.TwapMultilegCross:
					return true;
				default: return IsNotDirectional(strategy);
			}
		}
		#endregion
		#region IsNotDirectional(IxnoZa.Structures.StrategyAlgorithm strategy)
		/// <summary>
		/// The stiff, arbitrage and two-leg spread algorithms are decided here (a spread's UI strategy
		/// needs its method). Every other algorithm is decided by its mapped UI strategy.
		/// </summary>
		public static bool IsNotDirectional(StrategyAlgorithm strategy)
		{
			switch (strategy)
			{
				case StrategyAlgorithm.SpreadStiff:
				case StrategyAlgorithm.SpreadStiffSkew:
				case StrategyAlgorithm.SpreadStiffBuyVol:
				case StrategyAlgorithm.SpreadStiffSellVol:
				case StrategyAlgorithm.SpreadMultiLegStiff:
				case StrategyAlgorithm.SpreadMultiLegCrossStiff:
				case StrategyAlgorithm.Arbitrage:
				case StrategyAlgorithm.SpreadMaker:
					return true;
			}
			return IsNotDirectional(GetUiStrategy(strategy));
		}
		#endregion

		/// <summary>
		/// Directional is defined only as the negation, so adding a strategy to a not-directional
		/// list makes it non-directional here as well.
		/// </summary>
		public static bool IsDirectional(StrategyAlgorithm strategy)
		{
			return !IsNotDirectional(strategy);
		}

		public static bool IsDirectional(UiStrategy strategy)
		{
			return !IsNotDirectional(strategy);
		}

		public static bool IsDirectional2(UiStrategy strategy)
		{
			return !IsNotDirectional2(strategy);
		}




		internal static bool IsCross(StrategyAlgorithm strat)
		{
			switch (strat)
			{
				case StrategyAlgorithm.SpreadMultiLegStiff:
				case StrategyAlgorithm.SpreadMakerCross:
				case StrategyAlgorithm.SpreadStiff:
				case StrategyAlgorithm.DirectOrderCross:
				case StrategyAlgorithm.Hedge:
				case StrategyAlgorithm.SniperCrossOTD:
					return true;
				default: return false;
			}
		}

		/// <summary>
		/// Maps the UI strategy through FromUiStrategy first, so the result depends on that mapping
		/// as well as on the list above.
		/// </summary>
		internal static bool IsCross(UiStrategy strat)
		{
			return IsCross(FromUiStrategy(strat));
		}

		internal static bool IsVwap(StrategyAlgorithm strat)
		{
			switch (strat)
			{
				case StrategyAlgorithm.VWAP:
				case StrategyAlgorithm.VWAP2:
				case StrategyAlgorithm.VwapDynamic:
					return true;
				default: return false;
			}
		}

		/// <summary>
		/// Single-leg TWAP kinds only; IsTwapOrMultiTwap also accepts the multileg variants.
		/// </summary>
		internal static bool IsTwap(StrategyAlgorithm strat)
		{
			switch (strat)
			{
				case StrategyAlgorithm.TWAP:
				case StrategyAlgorithm.TwapX:
					return true;
				default: return false;
			}
		}


		internal static bool IsTwapOrMultiTwap(StrategyAlgorithm strat)
		{
			switch (strat)
			{
				case StrategyAlgorithm.TWAP:
				case StrategyAlgorithm.TwapX:

				case StrategyAlgorithm.TWAPMultileg:
				case StrategyAlgorithm.TWAPMultilegCross:
					return true;
				default: return false;
			}
		}


		/// <summary>
		/// Spread UI strategies built from exactly two legs. IsSpreadOrMultileg and
		/// IsNotDirectional build on this list.
		/// </summary>
		public static bool IsTwoLegSpread(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.SpreadCashDif:
				case UiStrategy.SpreadLongshort:
				case UiStrategy.SpreadDifference:
				case UiStrategy.SpreadDebitCredit:
				case UiStrategy.SpreadWeightedDifference:
				case UiStrategy.SpreadBuyVol:
				case UiStrategy.SpreadSellVol:
				case UiStrategy.SpreadBuyFutureVol:
				case UiStrategy.SpreadSellFutureVol:
				case UiStrategy.SpreadSkew:
				case UiStrategy.SpreadStiff:
				case UiStrategy.SpreadMakerCross:
				case UiStrategy.SpreadStiffBuyVol:
				case UiStrategy.SpreadStiffSellVol:
				case UiStrategy.ArbitrageRollover:
				case UiStrategy.SpreadRateDifference:
				case UiStrategy.SpreadDifferenceDelta:
				case UiStrategy.SpreadTaxRatio:
				case UiStrategy.SpreadTaxDifference:
				case UiStrategy.SpreadDifferenceFuture:
				case UiStrategy.SpreadWeightedDifferenceFuture:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// At the algorithm level only SpreadLongshort and SpreadTaxRatio count; every other
		/// algorithm, spread ones included, returns false.
		/// </summary>
		public static bool IsTwoLegSpread(StrategyAlgorithm strategy)
		{
			switch (strategy)
			{
				case StrategyAlgorithm.SpreadLongshort:
				case StrategyAlgorithm.SpreadTaxRatio:
					return true;
			}
			return false;
		}

		public static bool IsSpreadOrMultileg(UiStrategy strategy)
		{
			return IsTwoLegSpread(strategy) || IsMultilegOrCross(strategy);
		}

		public static bool IsSpreadOrMultileg(StrategyAlgorithm strategy)
		{
			return IsTwoLegSpread(strategy) || IsMultilegOrCross(strategy);
		}

		/// <summary>
		/// IsMultilegWithMethod already includes IsMultilegOrCross. This therefore equals
		/// IsSpreadOrMultileg plus SpreadMultiLegStiffMethod and SpreadMultiLegCrossStiff.
		/// </summary>
		public static bool IsSpreadOrMultilegWithMethods(UiStrategy strategy)
		{
			return IsTwoLegSpread(strategy) || IsMultilegWithMethod(strategy);
		}

		/// <summary>
		/// SpreadMultiLegStiff and MultiLegCross, plus every strategy IsPureMultileg accepts.
		/// </summary>
		public static bool IsMultilegOrCross(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.SpreadMultiLegStiff:
				case UiStrategy.MultiLegCross:
					return true;
				default:
					return IsPureMultileg(strategy);
			}
		}

		/// <summary>
		/// A fixed list of three algorithms, with no pure-multileg fallback as in the UI overload.
		/// </summary>
		public static bool IsMultilegOrCross(StrategyAlgorithm strategy)
		{
			switch (strategy)
			{
				case StrategyAlgorithm.SpreadMultiLegStiff:
				case StrategyAlgorithm.MultiLegCross:
				case StrategyAlgorithm.SpreadMultiLeg:
					return true;
				default: return false;
			}
		}

		public static bool IsMultilegWithMethod(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.SpreadMultiLegStiffMethod:
				case UiStrategy.SpreadMultiLegCrossStiff:
					return true;
				default: return IsMultilegOrCross(strategy);
			}
		}

		public static bool IsPureMultileg(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.SpreadMultiLeg:
				case UiStrategy.SpreadMultiLegDif:
				case UiStrategy.SpreadMultiLegCashDif:
				case UiStrategy.SpreadMultiLegManualDif:
				case UiStrategy.SpreadMultiLegVol:
				case UiStrategy.SpreadMultiLegCashRatio:
				case UiStrategy.SpreadMultiLegFraDif:
				case UiStrategy.SpreadMultilegRatePriceDif:
				case UiStrategy.CashCarryBasket:
					return true;
				default: return false;
			}
		}

		/// <summary>
		/// The first twelve strategies always allow fractional quantities. The rest depend on the
		/// robot client's protocol version. For example, at version 102 OnSchedule returns true
		/// while Vwap2 and DirectOtd still return false, since they need 104.
		/// ClientManager.RobotClient is read only in those version-checked cases.
		/// </summary>
		public static bool SupportsFractionary(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.Vwap:
				case UiStrategy.Twap:
				case UiStrategy.VolumePartic:
				case UiStrategy.BestOffer:
				case UiStrategy.Sniper:
				case UiStrategy.TwapBestOffer:
				case UiStrategy.DirectOrder:
				case UiStrategy.MarketOnReserved:
				case UiStrategy.MarketOnClose:
				case UiStrategy.Iceberg:
				case UiStrategy.BestOfferSniper:
				case UiStrategy.MarketOnReservedParticipate:
					return true;

				case UiStrategy.OnSchedule:
					return ClientManager.RobotClient.ProtocolVersion >= 101;

				case UiStrategy.SniperCrossOTD:
					return ClientManager.RobotClient.ProtocolVersion >= 104;

				case UiStrategy.SniperSymbolIndexer:
				case UiStrategy.DirectOtd:
				case UiStrategy.DirectOtd2:
					return ClientManager.RobotClient.ProtocolVersion >= 104;

				case UiStrategy.Vwap2:
				case UiStrategy.Twap2:
					return ClientManager.RobotClient.ProtocolVersion >= 104;

				default: return false;
			}
		}

		/// <summary>
		/// Holds the same twelve strategies that SupportsFractionary accepts unconditionally,
		/// without the version-checked ones. The expression body builds a new array on every
		/// access, so a caller may change it without affecting anyone else.
		/// </summary>
		public static UiStrategy[] SupportsFractionaryStrategyList =>
				new UiStrategy[] { UiStrategy.Vwap, UiStrategy.Twap, UiStrategy.Sniper, UiStrategy.Iceberg, UiStrategy.BestOffer,
					UiStrategy.DirectOrder, UiStrategy.VolumePartic, UiStrategy.MarketOnClose, UiStrategy.BestOfferSniper,
					UiStrategy.MarketOnReserved, UiStrategy.TwapBestOffer, UiStrategy.MarketOnReservedParticipate,
				};
		#endregion


		#region Security-related
		/// <summary>
		/// Not-directional strategies plus IntradayAvg.
		/// </summary>
		public static bool IsSideIndependant(UiStrategy strategy)
		{
			return IsNotDirectional(strategy) ||
				strategy == UiStrategy.IntradayAvg;
		}

		#endregion

		#region Print and format

		#region Dates and time
		/// <summary>
		/// Prints a DateTime holding only the time.
		/// 
		/// Prints one of the following formats if applicable, otherwise prints to the minute:
		///     HH:mm:ss.fff
		///     HH:mm:ss
		///     HH:mm
		/// </summary>
		public static String PrintTimeWithOptionalSeconds(DateTime time)
		{
			string dataStr;

			// Examples: 09:30:15.250 prints "09:30:15.250", 09:30:15.000 prints "09:30:15",
			// 09:30:00 prints "09:30". A time with milliseconds but zero seconds still prints its
			// seconds.
			if (time.Millisecond != 0)
				dataStr = time.ToString("HH:mm:ss.fff");
			else if (time.Second != 0)
				dataStr = time.ToString("HH:mm:ss");
			else
				dataStr = time.ToString("HH:mm");
			return dataStr;
		}

		/// <summary>
		/// date is compared with time.Date, so it must have no time-of-day part. A date carrying a
		/// time part never matches, and the short date would then always be appended.
		/// </summary>
		public static String PrintTimeWithOptionalSeconds(DateTime date, DateTime time)
		{
			var timeStr = PrintTimeWithOptionalSeconds(time);
			if (time.Date != date)
			{
				timeStr += " " + time.Date.ToShortDateString();
			}
			return timeStr;
		}

		/// <summary>
		/// With a time source, the reference is the current date it reports. Without a registry or
		/// time source, time.Date is compared with itself, so no date is appended.
		/// </summary>
		public static String PrintTimeWithOptionalSeconds(IRegistry registry, DateTime time)
		{
			if (registry != null)
			{
				var timeSource = registry.Get<ITimeSource>();
				if (timeSource != null)
				{
					return PrintTimeWithOptionalSeconds(timeSource.GetCurrentDateTime().Date, time);
				}
			}

			return PrintTimeWithOptionalSeconds(time.Date, time);
		}

		/// <summary>
		/// Prints a DateTime as <b>HH:mm:ss</b> (with milliseconds if present).
		/// Appends the date if it is not the current date.
		/// </summary>
		public static String PrintTimeWithSeconds(IRegistry registry, DateTime time)
		{
			// Always prints seconds, and milliseconds when they are nonzero. The date is appended
			// only when a registry provides a time source whose current date differs; otherwise it
			// never is.
			var timeStr = time.Millisecond != 0 ?
					time.ToString("HH:mm:ss.fff") :
					time.ToString("HH:mm:ss");

			if (registry != null)
			{
				var timeSource = registry.Get<ITimeSource>();
				if (timeSource != null)
				{
					if (timeSource.GetCurrentDateTime().Date != time.Date)
					{
						timeStr += " " + time.Date.ToShortDateString();
					}
				}
			}

			return timeStr;
		}

		/// <summary>
		/// Uses DataManager.Date as the reference day and compares it with == against time.Date.
		/// placeParens wraps the appended short date in parentheses, as in "10:05:00 (date)".
		/// </summary>
		internal static String PrintTimeWithSeconds(DateTime time, bool placeParens)
		{
			var timeStr = time.Millisecond != 0 ?
							time.ToString("HH:mm:ss.fff") :
							time.ToString("HH:mm:ss");
			if (DataManager.Date == time.Date) return timeStr;
			return (placeParens) ?
					timeStr + " (" + time.Date.ToShortDateString() + ")" :
					timeStr + " " + time.Date.ToShortDateString();
		}

		internal static String PrintMaturityDate(DateTime? date)
		{
			if (!date.HasValue) return "";

			// Needs FrmMain.Instance and the culture its user context holds as the format provider.
			var culture = (System.Globalization.CultureInfo)FrmMain.Instance.UserContext.Get<IFormatProvider>();
			var today = DateTime.Today;
			var monthDayPattern = culture.DateTimeFormat.MonthDayPattern;
			// A month-day pattern starting with 'M' marks a month-first culture. For a
			// current-year date such as 7 March, month-first cultures print "3/7" and others
			// "7/3", with no zero padding. Dates in other years use ToShortDateString, which
			// follows the thread's current culture, not the culture read above.
			var isMonthDay = monthDayPattern != null && monthDayPattern.Length > 0 && Char.ToUpper(monthDayPattern[0]) == 'M';
			if (date.Value.Year == today.Year) // change format to ignore current year
				return !isMonthDay ? date.Value.Day.ToString() + "/" + date.Value.Month.ToString()
								   : date.Value.Month.ToString() + "/" + date.Value.Day.ToString();

			return date.Value.ToShortDateString();
		}
		/// <summary>
		/// The work-day count runs from today to the date through OrderFormUtils.CalcAutoWorkDays.
		/// It is formatted with the PrintWorkDays resource and appended after the maturity date.
		/// </summary>
		internal static String PrintMaturityDateWithWorkDays(DateTime? date)
		{
			if (!date.HasValue) return "";

			var today = DateTime.Today;
			var workDays = OrderFormUtils.CalcAutoWorkDays(today, date.Value);
			var workDaysString = String.Format(LorraLin.Interface.Core.Properties.Resources.PrintWorkDays, workDays);

			return PrintMaturityDate(date) + workDaysString;
		}
		#endregion


		#region Prices
		/// <summary>
		/// Uses the default format provider and no extra digits. The overload it calls falls back
		/// to 2 digits when info is null.
		/// </summary>
		public static String PrintPrice(StockInfo info, double price)
		{
			return PrintPrice(info, price, _defaultFormatProvider, 0);
		}

		/// <summary>
		/// A null price prints the marker "&lt;null px&gt;", while the nullable symbol-based
		/// overloads below return null.
		/// </summary>
		public static String PrintPrice(StockInfo info, double? price)
		{
			if (price == null) return "<null px>";
			return PrintPrice(info, price.Value, _defaultFormatProvider, 0);
		}

		public static String PrintPrice(StockInfo info, decimal price)
		{
			return PrintPrice(info, price, _defaultFormatProvider, 0, 2);
		}


		/// <summary>
		/// These symbol-based convenience overloads fill in the default provider, zero extra digits
		/// or 2 fallback digits, then call the full overload for their numeric type.
		/// </summary>
		public static String PrintPrice(string symbol, float price)
		{
			return PrintPrice(symbol, price, _defaultFormatProvider, 0, 2);
		}

		public static String PrintPrice(string symbol, double price)
		{
			return PrintPrice(symbol, price, _defaultFormatProvider, 0, 2);
		}

		public static String PrintPrice(string symbol, decimal price)
		{
			return PrintPrice(symbol, price, _defaultFormatProvider, 0, 2);
		}


		public static String PrintPrice(string symbol, double price, int additionalDecimalDigits)
		{
			return PrintPrice(symbol, price, _defaultFormatProvider, additionalDecimalDigits, 2);
		}

		public static String PrintPrice(string symbol, float price, IFormatProvider formatProvider)
		{
			return PrintPrice(symbol, price, formatProvider, 0, 2);
		}

		public static String PrintPrice(string symbol, double? price, int additionalDecimalDigits)
		{
			if (price == null) return null;
			return PrintPrice(symbol, price.Value, _defaultFormatProvider, additionalDecimalDigits, 2);
		}

		public static String PrintPrice(string symbol, float? price, IFormatProvider formatProvider)
		{
			if (price == null) return null;
			return PrintPrice(symbol, price.Value, formatProvider, 0, 2);
		}

		/// <summary>
		/// NaN prints as empty. A symbol with StockInfo uses its tick size denominator as the digit
		/// count with the given provider. Otherwise the price is printed with
		/// decimalDigitsIfSymbolNotFound in the current culture.
		/// </summary>
		public static String PrintPrice(string symbol, float price, IFormatProvider formatProvider, int additionalDecimalDigits, int decimalDigitsIfSymbolNotFound)
		{
			if (Single.IsNaN(price)) return "";
			var tickSizeDenominator = 2;
			if (!String.IsNullOrEmpty(symbol))
			{
				var info = DataManager.GetInfo(symbol);
				if (info != null)
				{
					tickSizeDenominator = info.TickSizeDenominator;
					return PrintPrice(tickSizeDenominator, price, formatProvider);
				}
			}

			return price.ToString("N" + decimalDigitsIfSymbolNotFound);
		}

		/// <summary>
		/// Lookup order after the NaN check: the StockInfo tick size denominator, then the feed
		/// security's DecimalDigits, each plus additionalDecimalDigits, then the fallback. For
		/// example, denominator 2, one extra digit and price 12.3456 give "N3", which prints
		/// 12.346. The fallback adds no extra digits and ignores formatProvider.
		/// </summary>
		public static String PrintPrice(string symbol, double price, IFormatProvider formatProvider, int additionalDecimalDigits, int decimalDigitsIfSymbolNotFound)
		{
			if (Double.IsNaN(price)) return "";
			if (!String.IsNullOrEmpty(symbol))
			{
				var info = DataManager.GetInfo(symbol);
				if (info != null)
				{
					var tickSizeDenominator = info.TickSizeDenominator;
					return PrintPrice(tickSizeDenominator + additionalDecimalDigits, price, formatProvider);
				}
				var security = Feeding.FeedDataMngr.GetSecurityBySymbol(symbol);
				if (security is not null &&
					security.DecimalDigits is not null)
				{
					return PrintPrice(security.DecimalDigits.Value + additionalDecimalDigits, price, formatProvider);
				}
			}

			return price.ToString("N" + decimalDigitsIfSymbolNotFound);
		}

		public static String PrintPrice(string symbol, decimal price, IFormatProvider formatProvider)
		{
			return PrintPrice(symbol, price, formatProvider, 0, 2);
		}

		/// <summary>
		/// Decimal has no NaN, so there is no check. Unlike the double overload there is no
		/// feed-security lookup, so an unknown symbol goes straight to the fallback digits.
		/// </summary>
		public static String PrintPrice(string symbol, decimal price, IFormatProvider formatProvider, int additionalDecimalDigits, int decimalDigitsIfSymbolNotFound)
		{
			if (!String.IsNullOrEmpty(symbol))
			{
				var info = DataManager.GetInfo(symbol);
				if (info != null)
				{
					var tickSizeDenominator = info.TickSizeDenominator;
					return PrintPrice(tickSizeDenominator + additionalDecimalDigits, price, formatProvider);
				}
			}

			return price.ToString("N" + decimalDigitsIfSymbolNotFound);
		}

		/// <summary>
		/// info is dereferenced without a null check here.
		/// </summary>
		public static String PrintPrice(StockInfo info, float price, IFormatProvider formatProvider, int additionalDecimalDigits)
		{
			var tickSizeDenominator = info.TickSizeDenominator;
			return PrintPrice(tickSizeDenominator + additionalDecimalDigits, price, formatProvider);
		}

		/// <summary>
		/// A null info falls back to 2 digits, and the extra digits are still added.
		/// </summary>
		public static String PrintPrice(StockInfo info, double price, IFormatProvider formatProvider, int additionalDecimalDigits)
		{
			var tickSizeDenominator = 2;
			if (info != null)
			{
				tickSizeDenominator = info.TickSizeDenominator;
			}
			return PrintPrice(tickSizeDenominator + additionalDecimalDigits, price, formatProvider);
		}

		/// <summary>
		/// A null info falls back to decimalDigitsIfSymbolNotFound, and additionalDecimalDigits is
		/// added in both cases.
		/// </summary>
		public static String PrintPrice(StockInfo info, decimal price, IFormatProvider formatProvider, int additionalDecimalDigits, int decimalDigitsIfSymbolNotFound)
		{
			var tickSizeDenominator = decimalDigitsIfSymbolNotFound;
			if (info != null)
			{
				tickSizeDenominator = info.TickSizeDenominator;
			}
			return PrintPrice(tickSizeDenominator + additionalDecimalDigits, price, formatProvider);
		}

		public static String PrintPrice(Feeding.ISecurity sec, double price)
		{
			return PrintPrice(sec, price, _defaultFormatProvider);
		}

		/// <summary>
		/// A null security, or one without DecimalDigits, prints with 2 digits.
		/// </summary>
		public static String PrintPrice(Feeding.ISecurity sec, double price, IFormatProvider fp)
		{
			var tickSizeDenominator = 2;
			if (sec is not null)
			{
				tickSizeDenominator = sec.DecimalDigits ?? 2;
			}
			return PrintPrice(tickSizeDenominator, price, fp);
		}

		/// <summary>
		/// sec is dereferenced without a null check; a missing DecimalDigits means 2 digits.
		/// </summary>
		public static String PrintPrice(Feeding.IUiSecurity sec, double price)
		{
			return PrintPrice(sec.DecimalDigits ?? 2, price, _defaultFormatProvider);
		}

		/// <summary>
		/// The "N" format prints group separators and exactly decimalDigits decimals, rounding as
		/// needed. For example, 1234.5 with 2 digits prints "1,234.50" in an English culture.
		/// </summary>
		public static String PrintPrice(int decimalDigits, float price, IFormatProvider formatProvider)
		{
			return price.ToString("N" + decimalDigits, formatProvider);
		}

		public static String PrintPrice(int decimalDigits, double price, IFormatProvider formatProvider)
		{
			return price.ToString("N" + decimalDigits, formatProvider);
		}

		public static String PrintPrice(int decimalDigits, decimal price, IFormatProvider formatProvider)
		{
			return price.ToString("N" + decimalDigits, formatProvider);
		}

		public static String PrintPrice(string symbol, double price, IFormatProvider formatProvider)
		{
			return PrintPrice(symbol, price, formatProvider, 0, 2);
		}

		/// <summary>
		/// For Sell, a lower a than b is aggressive. Every other side, including Undisclosed and
		/// the short-sell sides, uses a &gt; b, so a buy at 10.5 against 10.0 is aggressive.
		/// </summary>
		public static bool IsAggressive(double a, double b, Fix.Side side)
		{
			if (side == Fix.Side.Sell)
				return a < b;
			return a > b;
		}

		/// <summary>
		/// When the smaller value is under about 1, both values are scaled by 1/min so that the
		/// smaller becomes 1 before truncating to int. For example, (0.5, 1.5) becomes (1, 3),
		/// which prints "1/3". Values of 1 or more are truncated directly, so (2.7, 4) becomes (2,
		/// 4), which prints "1/2".
		/// </summary>
		public static string PrintFraction(double a, double b)
		{
			var x = Math.Min(a, b);
			// For less then 1, we amplify fractions to print integers.
			if (x < 0.99999)
			{
				var l = 1 / x;
				a *= l;
				b *= l;
			}

			return PrintFraction((int)a, (int)b);
		}

		/// <summary>
		/// Zero numerator prints "0", and a zero denominator prints "a/0" without reducing.
		/// Otherwise both are divided by their GCD, and a denominator that reduces to 1 prints a
		/// whole number. For example, (6, 3) prints "2" and (4, 6) prints "2/3".
		/// </summary>
		public static string PrintFraction(int a, int b)
		{
			if (a == 0)
				return "0";
			if (b == 0)
				return a.ToString("N0") + "/0";
			var gcd = IxnoZa.Util.GreatestCommonDivisor.Calc(a, b);
			return (b == gcd) ? (a / gcd).ToString("N0") : (a / gcd).ToString("N0") + "/" + (b / gcd).ToString("N0");
		}


		#region Price Difference & Ratios
		/// <summary>
		/// Uses the largest tick size denominator among the symbols, counting an unknown symbol as
		/// 2. For example, symbols with 2 and 4 give "N4". An empty sequence prints with no
		/// decimals.
		/// </summary>
		public static String PrintPriceDifference(IEnumerable<string> symbols, double price, IFormatProvider formatProvider)
		{
			var tickSizeDenominator = 0;
			foreach (var symbol in symbols)
			{
				var info = DataManager.GetInfo(symbol);
				if (info != null)
				{
					tickSizeDenominator = Math.Max(tickSizeDenominator, info.TickSizeDenominator);
				}
				else
				{
					tickSizeDenominator = Math.Max(tickSizeDenominator, 2);
				}
			}
			return price.ToString("N" + tickSizeDenominator, formatProvider);
		}

		public static string PrintPriceDifference(string symbolA, string symbolB, double price, IFormatProvider formatProvider)
		{
			return PrintPriceDifference(new[] { symbolA, symbolB }, price, formatProvider);
		}

		public static string PrintPriceDifference(string symbol, double price, IFormatProvider formatProvider)
		{
			return PrintPriceDifference(new[] { symbol }, price, formatProvider);
		}
		/// <summary>
		/// Digits are the sum of both denominators, each defaulting to 2, and both lookups are
		/// skipped if either symbol is empty. Ratios below 1 get ceil(-log10) more: with 2 + 2
		/// digits and ratio 0.05, log10 is -1.30, which adds 2 for "N6". A zero ratio gives
		/// -Infinity and a negative one NaN, and both add nothing.
		/// </summary>
		public static string PrintPriceRatio(string symbolA, string symbolB, double ratio, IFormatProvider formatProvider)
		{
			var tickSizeDenominatorA = 2;
			var tickSizeDenominatorB = 2;
			if (!String.IsNullOrEmpty(symbolA) && !String.IsNullOrEmpty(symbolB))
			{
				var infoA = DataManager.GetInfo(symbolA);
				var infoB = DataManager.GetInfo(symbolB);
				if (infoA != null)
				{
					tickSizeDenominatorA = infoA.TickSizeDenominator;
				}
				if (infoB != null)
				{
					tickSizeDenominatorB = infoB.TickSizeDenominator;
				}
			}
			var digits = tickSizeDenominatorA + tickSizeDenominatorB;
			var log = Math.Log10(ratio);
			if (!Double.IsInfinity(log) && log < 0)
				digits += (int)Math.Ceiling(-log);
			return ratio.ToString("N" + digits, formatProvider);
		}

		/// <summary>
		/// Unlike the two-symbol overload, each known symbol overwrites the count, so the last
		/// known symbol's denominator is used rather than a sum or maximum.
		/// </summary>
		public static string PrintPriceRatio(IEnumerable<string> symbols, double ratio, IFormatProvider formatProvider)
		{
			var tickSizeDenominator = 2;
			foreach (var symbol in symbols)
			{
				var info = DataManager.GetInfo(symbol);
				if (info != null)
				{
					tickSizeDenominator = info.TickSizeDenominator;
				}
			}
			var digits = tickSizeDenominator;
			var log = Math.Log10(ratio);
			if (!Double.IsInfinity(log) && log < 0)
				digits += (int)Math.Ceiling(-log);
			return ratio.ToString("N" + digits, formatProvider);
		}


		/// <summary>
		/// Decimals are 1 plus the rounded |log10| of the minimum increment as a percentage of
		/// total. For example, increment 0.01 and total 50 give 0.02, log10 -1.70, which rounds to
		/// 2, so 3 decimals. A zero total gives Infinity and stays at 1 decimal.
		/// </summary>
		public static string PrintPercent(string symbol, double total, double percentual, IFormatProvider formatProvider)
		{
			int param = 1;
			var info = DataManager.GetInfoOrDefault(symbol);
			var pxInc = info.MinPriceIncrement;
			var spread = (pxInc * 100) / total;
			var logRate = Math.Log10(Math.Abs(spread));
			if (!Double.IsInfinity(logRate) && !Double.IsNaN(logRate))
				param += (int)Math.Round(Math.Abs(logRate));

			return Math.Round(percentual, param).ToString(formatProvider);
		}

		#endregion

		#endregion

		#region Quantity
		/// <summary>
		/// The scaled value uses the provider's plain ToString without rounding, so 1,234,567
		/// prints "1.234567m". Values below 1000, including every negative value, print as whole
		/// numbers with "N0" in the current culture.
		/// </summary>
		public static string PrintQuantity(double quantity, IFormatProvider formatProvider)
		{
			if (quantity >= 1000000000)
			{
				return (quantity / 1000000000).ToString(formatProvider) + "b";
			}

			if (quantity >= 1000000)
			{
				return (quantity / 1000000).ToString(formatProvider) + "m";
			}

			if (quantity >= 1000)
			{
				return (quantity / 1000).ToString(formatProvider) + "k";
			}

			return quantity.ToString("N0");
		}

		/// <summary>
		/// Uses the same thresholds and suffixes, with PrintMaxPrecision formatting the scaled
		/// value.
		/// </summary>
		public static string PrintQuantity(double quantity, int maxDecimalPrecision, IFormatProvider formatProvider)
		{
			if (quantity >= 1000000000)
			{
				return PrintMaxPrecision(quantity / 1000000000, maxDecimalPrecision, formatProvider) + "b";
			}

			if (quantity >= 1000000)
			{
				return PrintMaxPrecision(quantity / 1000000, maxDecimalPrecision, formatProvider) + "m";
			}

			if (quantity >= 1000)
			{
				return PrintMaxPrecision(quantity / 1000, maxDecimalPrecision, formatProvider) + "k";
			}


			return PrintMaxPrecision(quantity, maxDecimalPrecision, formatProvider);
		}

		/// <summary>
		/// Passes the looked-up security to the ISecurity overload, which prints a whole number
		/// with "N0".
		/// </summary>
		public static string PrintQuantity(string symbol, double quantity)
		{
			var sec = Feeding.FeedDataMngr.GetSecurityBySymbolOrDefault(symbol);
			return PrintQuantity(sec, quantity);
		}

		/// <summary>
		/// Integer division truncates, so 1,999,999 prints "1m" and 1,500 prints "1k". There is no
		/// billions bucket for int.
		/// </summary>
		public static string PrintQuantity(int quantity, IFormatProvider formatProvider)
		{
			if (quantity >= 1000000)
			{
				return (quantity / 1000000).ToString(formatProvider) + "m";
			}

			if (quantity >= 1000)
			{
				return (quantity / 1000).ToString(formatProvider) + "k";
			}

			return quantity.ToString("N0");
		}

		/// <summary>
		/// These overloads print "N0" in the current culture, so double and decimal quantities are
		/// rounded to whole units.
		/// </summary>
		public static string PrintQuantity(StockInfo info, int quantity)
		{
			return quantity.ToString("N0");
		}

		public static string PrintQuantity(StockInfo info, long quantity)
		{
			return quantity.ToString("N0");
		}

		public static string PrintQuantity(StockInfo info, double quantity)
		{
			return quantity.ToString("N0");
		}

		public static string PrintQuantity(Feeding.ISecurity sec, double quantity)
		{
			return quantity.ToString("N0");
		}

		public static string PrintQuantity(StockInfo info, decimal quantity)
		{
			return quantity.ToString("N0");
		}
		#endregion
		#endregion
	}
}
