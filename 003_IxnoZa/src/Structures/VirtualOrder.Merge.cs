/*
 * Builds a new VirtualOrder from two existing ones, with a as the primary source and b as the
 * fallback; assignments go only to the new instance. For each field the code decides whether a's
 * value counts as set, using a sentinel for that field such as null, an empty string, zero, NaN,
 * DateTime.MinValue, a named default constant or a small tolerance. It takes b's value only when
 * a's is not set. Strategy parameters are unioned by parameterType, most boolean flags are ORed,
 * and a few flags let false win instead. Fields that neither side sets keep whatever the
 * VirtualOrder constructor gave the new instance.
 */
using System;
using System.Collections.Generic;

namespace IxnoZa.Structures
{
	public partial class VirtualOrder : Order
	{
		/// <summary>
		/// Both arguments are required. The result is always a fresh instance, so passing the same
		/// order as a and b works, and either input can be reused afterward.
		/// </summary>
		public static VirtualOrder Merge(VirtualOrder a, VirtualOrder b)
		{
			// Both checks run before any field is read, so a null argument fails here with a
			// message naming the parameter, not at some later member access.
			if (a == null)
			{
				throw new NullReferenceException("VirtualOrder.Merge() parameter a can't be null");
			}
			if (b == null)
			{
				throw new NullReferenceException("VirtualOrder.Merge() parameter b can't be null");
			}
			VirtualOrder virtualOrder = new VirtualOrder();
			// The parameter list starts with every parameter from a, in order, including any that
			// share a parameterType with each other.
			foreach (StrategyParameter parameter in a.Parameters)
			{
				virtualOrder.Parameters.Add(parameter);
			}
			// A parameter from b is appended only when no entry already in the result has the same
			// parameterType, so a wins on conflicts. The scan covers the growing result list, so a
			// type repeated inside b is also added only once. Example by type: a {X, Y} and b {Y,
			// Z, Z} give {X, Y, Z}. The nested scan costs about len(result) × len(b) comparisons.
			foreach (StrategyParameter parameterB in b.Parameters)
			{
				bool found = false;
				foreach (StrategyParameter resultParameter in virtualOrder.Parameters)
				{
					if (resultParameter.parameterType == parameterB.parameterType)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					virtualOrder.Parameters.Add(parameterB);
				}
			}
			// From here most boolean flags follow an OR rule: true on a forces true, otherwise b's
			// value is copied, so the result equals a || b.
			if (a.usePriority)
			{
				virtualOrder.usePriority = true;
			}
			else
			{
				virtualOrder.usePriority = b.usePriority;
			}
			// The same OR rule applies to each of the auction, tunnel, spread and first-limit
			// flags that follow.
			if (a.OnlyTopOffer)
			{
				virtualOrder.OnlyTopOffer = true;
			}
			else
			{
				virtualOrder.OnlyTopOffer = b.OnlyTopOffer;
			}
			if (a.OnlyGoodForCloseAuction)
			{
				virtualOrder.OnlyGoodForCloseAuction = true;
			}
			else
			{
				virtualOrder.OnlyGoodForCloseAuction = b.OnlyGoodForCloseAuction;
			}
			if (a.OnlyLastTradeForAuctionPrice)
			{
				virtualOrder.OnlyLastTradeForAuctionPrice = true;
			}
			else
			{
				virtualOrder.OnlyLastTradeForAuctionPrice = b.OnlyLastTradeForAuctionPrice;
			}
			if (a.IgnoreTunnel)
			{
				virtualOrder.IgnoreTunnel = true;
			}
			else
			{
				virtualOrder.IgnoreTunnel = b.IgnoreTunnel;
			}
			if (a.OnlyGoodForAuction)
			{
				virtualOrder.OnlyGoodForAuction = true;
			}
			else
			{
				virtualOrder.OnlyGoodForAuction = b.OnlyGoodForAuction;
			}
			if (a.SuspendSpreadClose)
			{
				virtualOrder.SuspendSpreadClose = true;
			}
			else
			{
				virtualOrder.SuspendSpreadClose = b.SuspendSpreadClose;
			}
			if (a.SpreadTwapEffect)
			{
				virtualOrder.SpreadTwapEffect = true;
			}
			else
			{
				virtualOrder.SpreadTwapEffect = b.SpreadTwapEffect;
			}
			if (a.KeepFirstlim_price)
			{
				virtualOrder.KeepFirstlim_price = true;
			}
			else
			{
				virtualOrder.KeepFirstlim_price = b.KeepFirstlim_price;
			}
			// NaN marks an unset float here. When a's value is NaN, b's value is copied even if it
			// is also NaN, and the result then stays unset. Any real number on a, including 0,
			// wins.
			if (!float.IsNaN(a.RandomPercent))
			{
				virtualOrder.RandomPercent = a.RandomPercent;
			}
			else
			{
				virtualOrder.RandomPercent = b.RandomPercent;
			}
			// Same NaN rule: a real increment or first-trade price on a, including 0, overrides b.
			if (!float.IsNaN(a.SpreadCloseIncrement))
			{
				virtualOrder.SpreadCloseIncrement = a.SpreadCloseIncrement;
			}
			else
			{
				virtualOrder.SpreadCloseIncrement = b.SpreadCloseIncrement;
			}
			if (!float.IsNaN(a.FirstTradeAsLimPrice))
			{
				virtualOrder.FirstTradeAsLimPrice = a.FirstTradeAsLimPrice;
			}
			else
			{
				virtualOrder.FirstTradeAsLimPrice = b.FirstTradeAsLimPrice;
			}
			if (a.UseFraction)
			{
				virtualOrder.UseFraction = true;
			}
			else
			{
				virtualOrder.UseFraction = b.UseFraction;
			}
			// The OR rule again, written with a's value instead of the literal true.
			if (a.ParticipateOwnVolume)
			{
				virtualOrder.ParticipateOwnVolume = a.ParticipateOwnVolume;
			}
			else
			{
				virtualOrder.ParticipateOwnVolume = b.ParticipateOwnVolume;
			}
			// Reference fields use null as unset. When both sides are null nothing is assigned,
			// and the constructed value remains. An empty string on a still counts as set.
			if (a.EnteringFirm != null)
			{
				virtualOrder.EnteringFirm = a.EnteringFirm;
			}
			else if (b.EnteringFirm != null)
			{
				virtualOrder.EnteringFirm = b.EnteringFirm;
			}
			// The same null-only test covers the firm name, desk, memo and client IP fields below.
			if (a.EnteringFirmName != null)
			{
				virtualOrder.EnteringFirmName = a.EnteringFirmName;
			}
			else if (b.EnteringFirmName != null)
			{
				virtualOrder.EnteringFirmName = b.EnteringFirmName;
			}
			if (a.DeskIDBVSP != null)
			{
				virtualOrder.DeskIDBVSP = a.DeskIDBVSP;
			}
			else if (b.DeskIDBVSP != null)
			{
				virtualOrder.DeskIDBVSP = b.DeskIDBVSP;
			}
			if (a.DeskIDBVSP2 != null)
			{
				virtualOrder.DeskIDBVSP2 = a.DeskIDBVSP2;
			}
			else if (b.DeskIDBVSP2 != null)
			{
				virtualOrder.DeskIDBVSP2 = b.DeskIDBVSP2;
			}
			if (a.userMemo != null)
			{
				virtualOrder.userMemo = a.userMemo;
			}
			else if (b.userMemo != null)
			{
				virtualOrder.userMemo = b.userMemo;
			}
			if (a.IPClient != null)
			{
				virtualOrder.IPClient = a.IPClient;
			}
			else if (b.IPClient != null)
			{
				virtualOrder.IPClient = b.IPClient;
			}
			// a's PushID must be non-empty to win, while b's is taken whenever it is not null. An
			// empty string on b can therefore still be copied.
			if (!string.IsNullOrEmpty(a.PushID))
			{
				virtualOrder.PushID = a.PushID;
			}
			else if (b.PushID != null)
			{
				virtualOrder.PushID = b.PushID;
			}
			// Language must be non-empty on either side. When both are null or empty the field is
			// left as constructed.
			if (!string.IsNullOrEmpty(a.Language))
			{
				virtualOrder.Language = a.Language;
			}
			else if (!string.IsNullOrEmpty(b.Language))
			{
				virtualOrder.Language = b.Language;
			}
			// A start time counts as set only when its time of day is not midnight. a.StartTime at
			// 10:00 on any date wins, while a value at exactly 00:00, even with a real date, gives
			// b.StartTime unconditionally.
			if (a.StartTime.TimeOfDay.Ticks != 0)
			{
				virtualOrder.StartTime = a.StartTime;
			}
			else
			{
				virtualOrder.StartTime = b.StartTime;
			}
			// TimeSpan.Zero marks an unset maximum span. A negative span on a still counts as set.
			if (a.MaxTimeSpan != TimeSpan.Zero)
			{
				virtualOrder.MaxTimeSpan = a.MaxTimeSpan;
			}
			else
			{
				virtualOrder.MaxTimeSpan = b.MaxTimeSpan;
			}
			// Same midnight rule as StartTime: only the time-of-day part is tested, so the date
			// part of a plays no role in the choice.
			if (a.Endtime.TimeOfDay.Ticks != 0)
			{
				virtualOrder.Endtime = a.Endtime;
			}
			else
			{
				virtualOrder.Endtime = b.Endtime;
			}
			// DateTime.MinValue is the unset marker for these full date-time fields. Unlike
			// StartTime, a value at midnight is accepted.
			if (a.EndDayTime != DateTime.MinValue)
			{
				virtualOrder.EndDayTime = a.EndDayTime;
			}
			else
			{
				virtualOrder.EndDayTime = b.EndDayTime;
			}
			if (a.ChangeDateTime != DateTime.MinValue)
			{
				virtualOrder.ChangeDateTime = a.ChangeDateTime;
			}
			else
			{
				virtualOrder.ChangeDateTime = b.ChangeDateTime;
			}
			if (a.PushExpireDateTime != DateTime.MinValue)
			{
				virtualOrder.PushExpireDateTime = a.PushExpireDateTime;
			}
			else
			{
				virtualOrder.PushExpireDateTime = b.PushExpireDateTime;
			}
			// The BMF desk and trader identifiers use the same null-only test as the other
			// reference fields.
			if (a.DeskIDBMF != null)
			{
				virtualOrder.DeskIDBMF = a.DeskIDBMF;
			}
			else if (b.DeskIDBMF != null)
			{
				virtualOrder.DeskIDBMF = b.DeskIDBMF;
			}
			if (a.DeskIDBMF2 != null)
			{
				virtualOrder.DeskIDBMF2 = a.DeskIDBMF2;
			}
			else if (b.DeskIDBMF2 != null)
			{
				virtualOrder.DeskIDBMF2 = b.DeskIDBMF2;
			}
			if (a.TraderID != null)
			{
				virtualOrder.TraderID = a.TraderID;
			}
			else if (b.TraderID != null)
			{
				virtualOrder.TraderID = b.TraderID;
			}
			if (a.OnBehalfOfTraderID != null)
			{
				virtualOrder.OnBehalfOfTraderID = a.OnBehalfOfTraderID;
			}
			else if (b.OnBehalfOfTraderID != null)
			{
				virtualOrder.OnBehalfOfTraderID = b.OnBehalfOfTraderID;
			}
			if (a.ModifyingTraderID != null)
			{
				virtualOrder.ModifyingTraderID = a.ModifyingTraderID;
			}
			else if (b.ModifyingTraderID != null)
			{
				virtualOrder.ModifyingTraderID = b.ModifyingTraderID;
			}
			// An account list counts only when it is non-null and has at least one entry. The
			// winning list is copied into a new List, so adding to the result's list leaves a and
			// b unchanged.
			if (a.bVSPAccounts != null && a.bVSPAccounts.Count > 0)
			{
				virtualOrder.bVSPAccounts = new List<string>(a.bVSPAccounts);
			}
			else if (b.bVSPAccounts != null && b.bVSPAccounts.Count > 0)
			{
				virtualOrder.bVSPAccounts = new List<string>(b.bVSPAccounts);
			}
			if (a.bMFAccounts != null && a.bMFAccounts.Count > 0)
			{
				virtualOrder.bMFAccounts = new List<string>(a.bMFAccounts);
			}
			else if (b.bMFAccounts != null && b.bMFAccounts.Count > 0)
			{
				virtualOrder.bMFAccounts = new List<string>(b.bMFAccounts);
			}
			// Trim is used only for the test. A whitespace-only account such as "  " counts as
			// unset and falls through to b, but the value stored is the untrimmed original.
			if (a.ClientAccount != null && a.ClientAccount.Trim().Length > 0)
			{
				virtualOrder.ClientAccount = a.ClientAccount;
			}
			else if (b.ClientAccount != null && b.ClientAccount.Trim().Length > 0)
			{
				virtualOrder.ClientAccount = b.ClientAccount;
			}
			// Zero is the unset value for OrderSide. When both sides are zero the field keeps its
			// constructed value.
			if (a.OrderSide != 0)
			{
				virtualOrder.OrderSide = a.OrderSide;
			}
			else if (b.OrderSide != 0)
			{
				virtualOrder.OrderSide = b.OrderSide;
			}
			// OrderSides is appended into the result's existing list rather than replaced. The
			// entries come from one side only, never mixed: an empty list on a means all of b's
			// entries are used.
			if (a.OrderSides.Count > 0)
			{
				virtualOrder.OrderSides.AddRange(a.OrderSides);
			}
			else if (b.OrderSides.Count > 0)
			{
				virtualOrder.OrderSides.AddRange(b.OrderSides);
			}
			if (a.LegSides.Count > 0)
			{
				virtualOrder.LegSides.AddRange(a.LegSides);
			}
			else if (b.LegSides.Count > 0)
			{
				virtualOrder.LegSides.AddRange(b.LegSides);
			}
			// These four flags are plain ORs and are only ever set to true. When both sides are
			// false the constructor value is kept.
			if (a.ForceByPassXP || b.ForceByPassXP)
			{
				virtualOrder.ForceByPassXP = true;
			}
			if (a.AutoSetPriceLimit || b.AutoSetPriceLimit)
			{
				virtualOrder.AutoSetPriceLimit = true;
			}
			if (a.ByPassXP || b.ByPassXP)
			{
				virtualOrder.ByPassXP = true;
			}
			if (a.OnPriceBreak || b.OnPriceBreak)
			{
				virtualOrder.OnPriceBreak = true;
			}
			// Symbol-style lists are null-checked on the inputs and then appended into the
			// collections the new instance already holds.
			if (a.Symbols != null && a.Symbols.Count > 0)
			{
				virtualOrder.Symbols.AddRange(a.Symbols);
			}
			else if (b.Symbols != null && b.Symbols.Count > 0)
			{
				virtualOrder.Symbols.AddRange(b.Symbols);
			}
			if (a.UnderLyingIndices != null && a.UnderLyingIndices.Count > 0)
			{
				virtualOrder.UnderLyingIndices.AddRange(a.UnderLyingIndices);
			}
			else if (b.UnderLyingIndices != null && b.UnderLyingIndices.Count > 0)
			{
				virtualOrder.UnderLyingIndices.AddRange(b.UnderLyingIndices);
			}
			if (a.HedgeSymbols != null && a.HedgeSymbols.Count > 0)
			{
				virtualOrder.HedgeSymbols.AddRange(a.HedgeSymbols);
			}
			else if (b.HedgeSymbols != null && b.HedgeSymbols.Count > 0)
			{
				virtualOrder.HedgeSymbols.AddRange(b.HedgeSymbols);
			}
			if (a.MiniSymbols != null && a.MiniSymbols.Count > 0)
			{
				virtualOrder.MiniSymbols.AddRange(a.MiniSymbols);
			}
			else if (b.MiniSymbols != null && b.MiniSymbols.Count > 0)
			{
				virtualOrder.MiniSymbols.AddRange(b.MiniSymbols);
			}
			// Status and Ostatus always receive a value. If a's is zero, b's is copied even when
			// it is also zero, unlike the else-if fields that may stay at the constructed value.
			if (a.Status != 0)
			{
				virtualOrder.Status = a.Status;
			}
			else
			{
				virtualOrder.Status = b.Status;
			}
			if (a.Ostatus != 0)
			{
				virtualOrder.Ostatus = a.Ostatus;
			}
			else
			{
				virtualOrder.Ostatus = b.Ostatus;
			}
			// Zero means no strategy was chosen. A nonzero strategy on a wins even if b has a
			// different one.
			if (a.TargetStrategy != 0)
			{
				virtualOrder.TargetStrategy = a.TargetStrategy;
			}
			else if (b.TargetStrategy != 0)
			{
				virtualOrder.TargetStrategy = b.TargetStrategy;
			}
			// OrderQtys is read without a null check on either input, so both a and b must carry a
			// list here.
			if (a.OrderQtys.Count > 0)
			{
				virtualOrder.OrderQtys.AddRange(a.OrderQtys);
			}
			else if (b.OrderQtys.Count > 0)
			{
				virtualOrder.OrderQtys.AddRange(b.OrderQtys);
			}
			// Scalar quantities use 0 as unset. A negative quantity on a counts as set.
			if (a.OrderQty != 0)
			{
				virtualOrder.OrderQty = a.OrderQty;
			}
			else if (b.OrderQty != 0)
			{
				virtualOrder.OrderQty = b.OrderQty;
			}
			if (a.SecondOrderQty != 0)
			{
				virtualOrder.SecondOrderQty = a.SecondOrderQty;
			}
			else if (b.SecondOrderQty != 0)
			{
				virtualOrder.SecondOrderQty = b.SecondOrderQty;
			}
			// NotZero decides whether a financial limit counts as set, and a's value is kept
			// whenever NotZero accepts it.
			if (NotZero(a.FinancialLim))
			{
				virtualOrder.FinancialLim = a.FinancialLim;
			}
			else if (NotZero(b.FinancialLim))
			{
				virtualOrder.FinancialLim = b.FinancialLim;
			}
			if (NotZero(a.SecFinancialLim))
			{
				virtualOrder.SecFinancialLim = a.SecFinancialLim;
			}
			else if (NotZero(b.SecFinancialLim))
			{
				virtualOrder.SecFinancialLim = b.SecFinancialLim;
			}
			// Per-leg integer and float lists are copied into new lists, taken from the first side
			// that has at least one element.
			if (a.missLegPartials != null && a.missLegPartials.Count > 0)
			{
				virtualOrder.missLegPartials = new List<int>(a.missLegPartials);
			}
			else if (b.missLegPartials != null && b.missLegPartials.Count > 0)
			{
				virtualOrder.missLegPartials = new List<int>(b.missLegPartials);
			}
			if (a.minQtys != null && a.minQtys.Count > 0)
			{
				virtualOrder.minQtys = new List<int>(a.minQtys);
			}
			else if (b.minQtys != null && b.minQtys.Count > 0)
			{
				virtualOrder.minQtys = new List<int>(b.minQtys);
			}
			if (a.MaxVolumeParticipations != null && a.MaxVolumeParticipations.Count > 0)
			{
				virtualOrder.MaxVolumeParticipations = new List<float>(a.MaxVolumeParticipations);
			}
			else if (b.MaxVolumeParticipations != null && b.MaxVolumeParticipations.Count > 0)
			{
				virtualOrder.MaxVolumeParticipations = new List<float>(b.MaxVolumeParticipations);
			}
			if (a.MinVolumeParticipations != null && a.MinVolumeParticipations.Count > 0)
			{
				virtualOrder.MinVolumeParticipations = new List<float>(a.MinVolumeParticipations);
			}
			else if (b.MinVolumeParticipations != null && b.MinVolumeParticipations.Count > 0)
			{
				virtualOrder.MinVolumeParticipations = new List<float>(b.MinVolumeParticipations);
			}
			// The comparison with 0f is exact, so any nonzero participation on a, however small,
			// wins.
			if (a.MinVolumeParticipation != 0f)
			{
				virtualOrder.MinVolumeParticipation = a.MinVolumeParticipation;
			}
			else if (b.MinVolumeParticipation != 0f)
			{
				virtualOrder.MinVolumeParticipation = b.MinVolumeParticipation;
			}
			if (a.MaxVolumeParticipation != 0f)
			{
				virtualOrder.MaxVolumeParticipation = a.MaxVolumeParticipation;
			}
			else if (b.MaxVolumeParticipation != 0f)
			{
				virtualOrder.MaxVolumeParticipation = b.MaxVolumeParticipation;
			}
			// Like OrderQtys, bookDepths is read without a null check on either input.
			if (a.bookDepths.Count > 0)
			{
				virtualOrder.bookDepths = new List<int>(a.bookDepths);
			}
			else if (b.bookDepths.Count > 0)
			{
				virtualOrder.bookDepths = new List<int>(b.bookDepths);
			}
			// Difference tolerances accept any non-NaN value, including 0 and negatives, while the
			// division tolerances also require a value above 0.0. Example: a.RevertDifferenceTol =
			// 0 keeps 0 from a, but a.RevertDivisionTol = 0 falls through to b.
			if (!double.IsNaN(a.RevertDifferenceTol))
			{
				virtualOrder.RevertDifferenceTol = a.RevertDifferenceTol;
			}
			else if (!double.IsNaN(b.RevertDifferenceTol))
			{
				virtualOrder.RevertDifferenceTol = b.RevertDifferenceTol;
			}
			// A division tolerance must be a positive real number. NaN, 0 and negatives on a defer
			// to b, and if b fails too the field is left untouched.
			if (!double.IsNaN(a.RevertDivisionTol) && a.RevertDivisionTol > 0.0)
			{
				virtualOrder.RevertDivisionTol = a.RevertDivisionTol;
			}
			else if (!double.IsNaN(b.RevertDivisionTol) && b.RevertDivisionTol > 0.0)
			{
				virtualOrder.RevertDivisionTol = b.RevertDivisionTol;
			}
			if (!double.IsNaN(a.RevertDivisionTolOnLoss) && a.RevertDivisionTolOnLoss > 0.0)
			{
				virtualOrder.RevertDivisionTolOnLoss = a.RevertDivisionTolOnLoss;
			}
			else if (!double.IsNaN(b.RevertDivisionTolOnLoss) && b.RevertDivisionTolOnLoss > 0.0)
			{
				virtualOrder.RevertDivisionTolOnLoss = b.RevertDivisionTolOnLoss;
			}
			// The on-loss and on-stop difference tolerances follow the same any-non-NaN rule.
			if (!double.IsNaN(a.RevertDifferenceTolOnLoss))
			{
				virtualOrder.RevertDifferenceTolOnLoss = a.RevertDifferenceTolOnLoss;
			}
			else if (!double.IsNaN(b.RevertDifferenceTolOnLoss))
			{
				virtualOrder.RevertDifferenceTolOnLoss = b.RevertDifferenceTolOnLoss;
			}
			// The on-stop division tolerance follows the same positive-only rule.
			if (!double.IsNaN(a.RevertDivisionTolOnStop) && a.RevertDivisionTolOnStop > 0.0)
			{
				virtualOrder.RevertDivisionTolOnStop = a.RevertDivisionTolOnStop;
			}
			else if (!double.IsNaN(b.RevertDivisionTolOnStop) && b.RevertDivisionTolOnStop > 0.0)
			{
				virtualOrder.RevertDivisionTolOnStop = b.RevertDivisionTolOnStop;
			}
			if (!double.IsNaN(a.RevertDifferenceTolOnStop))
			{
				virtualOrder.RevertDifferenceTolOnStop = a.RevertDifferenceTolOnStop;
			}
			else if (!double.IsNaN(b.RevertDifferenceTolOnStop))
			{
				virtualOrder.RevertDifferenceTolOnStop = b.RevertDifferenceTolOnStop;
			}
			// The gain tolerances repeat the same split: the difference form accepts any non-NaN
			// value, the division form only positive ones.
			if (!double.IsNaN(a.GainDifferenceTol))
			{
				virtualOrder.GainDifferenceTol = a.GainDifferenceTol;
			}
			else if (!double.IsNaN(b.GainDifferenceTol))
			{
				virtualOrder.GainDifferenceTol = b.GainDifferenceTol;
			}
			if (!double.IsNaN(a.GainDivisionTol) && a.GainDivisionTol > 0.0)
			{
				virtualOrder.GainDivisionTol = a.GainDivisionTol;
			}
			else if (!double.IsNaN(b.GainDivisionTol) && b.GainDivisionTol > 0.0)
			{
				virtualOrder.GainDivisionTol = b.GainDivisionTol;
			}
			if (!double.IsNaN(a.DifferenceTol2))
			{
				virtualOrder.DifferenceTol2 = a.DifferenceTol2;
			}
			else if (!double.IsNaN(b.DifferenceTol2))
			{
				virtualOrder.DifferenceTol2 = b.DifferenceTol2;
			}
			// A partial quantity of 0 is unset.
			if (a.PartialQty != 0)
			{
				virtualOrder.PartialQty = a.PartialQty;
			}
			else if (b.PartialQty != 0)
			{
				virtualOrder.PartialQty = b.PartialQty;
			}
			// MAX_REPLACEMENT_DEFAULT is the unset marker. An explicit value on a that equals the
			// default cannot override a different value on b.
			if (a.MaxReplacement != MAX_REPLACEMENT_DEFAULT)
			{
				virtualOrder.MaxReplacement = a.MaxReplacement;
			}
			else if (b.MaxReplacement != MAX_REPLACEMENT_DEFAULT)
			{
				virtualOrder.MaxReplacement = b.MaxReplacement;
			}
			// MaxShows entries are appended from the first side whose list is non-null and
			// non-empty.
			if (a.MaxShows != null && a.MaxShows.Count > 0)
			{
				virtualOrder.MaxShows.AddRange(a.MaxShows);
			}
			else if (b.MaxShows != null && b.MaxShows.Count > 0)
			{
				virtualOrder.MaxShows.AddRange(b.MaxShows);
			}
			// CrossMethod.None is the unset marker for the cross method.
			if (a.CrossMethod != CrossMethod.None)
			{
				virtualOrder.CrossMethod = a.CrossMethod;
			}
			else if (b.CrossMethod != CrossMethod.None)
			{
				virtualOrder.CrossMethod = b.CrossMethod;
			}
			// Both SIGMA_TOL_DEFAULT and float.MinValue count as unset. A sigma tolerance on a
			// explicitly set to the default therefore gives b's non-default value when b has one.
			if (a.SigmaTol != SIGMA_TOL_DEFAULT && a.SigmaTol != float.MinValue)
			{
				virtualOrder.SigmaTol = a.SigmaTol;
			}
			else if (b.SigmaTol != SIGMA_TOL_DEFAULT && b.SigmaTol != float.MinValue)
			{
				virtualOrder.SigmaTol = b.SigmaTol;
			}
			// SigmaTol2 counts only when strictly positive. 0, negatives and NaN all fall through,
			// since NaN > 0f is false.
			if (a.SigmaTol2 > 0f)
			{
				virtualOrder.SigmaTol2 = a.SigmaTol2;
			}
			else if (b.SigmaTol2 > 0f)
			{
				virtualOrder.SigmaTol2 = b.SigmaTol2;
			}
			// For a, the division tolerance must differ from DIVISION_TOL_DEFAULT, 0.0 and
			// double.MinValue. For b, it is taken whenever it differs from DIVISION_TOL_DEFAULT
			// and double.MinValue.
			if (a.DivisionTol != DIVISION_TOL_DEFAULT && a.DivisionTol != 0.0 && a.DivisionTol != double.MinValue)
			{
				virtualOrder.DivisionTol = a.DivisionTol;
			}
			else if (b.DivisionTol != DIVISION_TOL_DEFAULT && b.DivisionTol != double.MinValue)
			{
				virtualOrder.DivisionTol = b.DivisionTol;
			}
			if (a.SpreadMethod != 0)
			{
				virtualOrder.SpreadMethod = a.SpreadMethod;
			}
			else if (b.SpreadMethod != 0)
			{
				virtualOrder.SpreadMethod = b.SpreadMethod;
			}
			// A four-step cascade picks, in order: a nonzero, non-MinValue value from a, then the
			// same from b, then a zero from a, then a zero from b. Example: a = 0 and b =
			// double.MinValue fail the first two steps, and a's 0 is stored at the third. With
			// both at double.MinValue nothing is assigned.
			if (a.DifferenceTol != 0.0 && a.DifferenceTol != double.MinValue)
			{
				virtualOrder.DifferenceTol = a.DifferenceTol;
			}
			else if (b.DifferenceTol != 0.0 && b.DifferenceTol != double.MinValue)
			{
				virtualOrder.DifferenceTol = b.DifferenceTol;
			}
			else if (a.DifferenceTol != double.MinValue)
			{
				virtualOrder.DifferenceTol = a.DifferenceTol;
			}
			else if (b.DifferenceTol != double.MinValue)
			{
				virtualOrder.DifferenceTol = b.DifferenceTol;
			}
			// Each rate uses an exact comparison with 0f as its unset test.
			if (a.Rate != 0f)
			{
				virtualOrder.Rate = a.Rate;
			}
			else if (b.Rate != 0f)
			{
				virtualOrder.Rate = b.Rate;
			}
			if (a.Rate2 != 0f)
			{
				virtualOrder.Rate2 = a.Rate2;
			}
			else if (b.Rate2 != 0f)
			{
				virtualOrder.Rate2 = b.Rate2;
			}
			if (a.Rate3 != 0f)
			{
				virtualOrder.Rate3 = a.Rate3;
			}
			else if (b.Rate3 != 0f)
			{
				virtualOrder.Rate3 = b.Rate3;
			}
			if (a.Rate4 != 0f)
			{
				virtualOrder.Rate4 = a.Rate4;
			}
			else if (b.Rate4 != 0f)
			{
				virtualOrder.Rate4 = b.Rate4;
			}
			// Price limit lists are appended rather than copied into new lists, and they are read
			// without a null check on the inputs.
			if (a.PriceLimits.Count > 0)
			{
				virtualOrder.PriceLimits.AddRange(a.PriceLimits);
			}
			else if (b.PriceLimits.Count > 0)
			{
				virtualOrder.PriceLimits.AddRange(b.PriceLimits);
			}
			if (a.PriceAvgLimits.Count > 0)
			{
				virtualOrder.PriceAvgLimits.AddRange(a.PriceAvgLimits);
			}
			else if (b.PriceAvgLimits.Count > 0)
			{
				virtualOrder.PriceAvgLimits.AddRange(b.PriceAvgLimits);
			}
			// The scalar price limits defer to NotZero for the unset test.
			if (NotZero(a.PriceLimit))
			{
				virtualOrder.PriceLimit = a.PriceLimit;
			}
			else if (NotZero(b.PriceLimit))
			{
				virtualOrder.PriceLimit = b.PriceLimit;
			}
			if (NotZero(a.PriceLimit2))
			{
				virtualOrder.PriceLimit2 = a.PriceLimit2;
			}
			else if (NotZero(b.PriceLimit2))
			{
				virtualOrder.PriceLimit2 = b.PriceLimit2;
			}
			// Proclaim, InvertOnInterface and ExecOnlyOnPrice are assigned only when one side is
			// true. The result is true if either is true and otherwise keeps its constructed
			// value.
			if (a.Proclaim)
			{
				virtualOrder.Proclaim = a.Proclaim;
			}
			else if (b.Proclaim)
			{
				virtualOrder.Proclaim = b.Proclaim;
			}
			if (a.InvertOnInterface)
			{
				virtualOrder.InvertOnInterface = a.InvertOnInterface;
			}
			else if (b.InvertOnInterface)
			{
				virtualOrder.InvertOnInterface = b.InvertOnInterface;
			}
			// AddDirects and CompensateSigma invert the usual rule: false on either side forces
			// false, and when both are true nothing is assigned, so the constructor's value stays.
			// Example: a true and b false give false.
			if (!a.AddDirects)
			{
				virtualOrder.AddDirects = a.AddDirects;
			}
			else if (!b.AddDirects)
			{
				virtualOrder.AddDirects = b.AddDirects;
			}
			if (!a.CompensateSigma)
			{
				virtualOrder.CompensateSigma = a.CompensateSigma;
			}
			else if (!b.CompensateSigma)
			{
				virtualOrder.CompensateSigma = b.CompensateSigma;
			}
			if (a.ExecOnlyOnPrice)
			{
				virtualOrder.ExecOnlyOnPrice = a.ExecOnlyOnPrice;
			}
			else if (b.ExecOnlyOnPrice)
			{
				virtualOrder.ExecOnlyOnPrice = b.ExecOnlyOnPrice;
			}
			// The same false-wins rule, written with the literal false.
			if (!a.AddSameBuySellPs)
			{
				virtualOrder.AddSameBuySellPs = false;
			}
			else if (!b.AddSameBuySellPs)
			{
				virtualOrder.AddSameBuySellPs = false;
			}
			// This flag only ever becomes true, when either input has it set.
			if (a.NotCancelProclaimOffer)
			{
				virtualOrder.NotCancelProclaimOffer = true;
			}
			else if (b.NotCancelProclaimOffer)
			{
				virtualOrder.NotCancelProclaimOffer = true;
			}
			// Stop-loss and send-order prices defer to NotZero for the unset test.
			if (NotZero(a.PriceStopLoss))
			{
				virtualOrder.PriceStopLoss = a.PriceStopLoss;
			}
			else if (NotZero(b.PriceStopLoss))
			{
				virtualOrder.PriceStopLoss = b.PriceStopLoss;
			}
			if (NotZero(a.PriceSendOrderLoss))
			{
				virtualOrder.PriceSendOrderLoss = a.PriceSendOrderLoss;
			}
			else if (NotZero(b.PriceSendOrderLoss))
			{
				virtualOrder.PriceSendOrderLoss = b.PriceSendOrderLoss;
			}
			// The loss increments in money and percent use NotZero too. The same fields are
			// visited again further down.
			if (NotZero(a.OrderLossIncMoney))
			{
				virtualOrder.OrderLossIncMoney = a.OrderLossIncMoney;
			}
			else if (NotZero(b.OrderLossIncMoney))
			{
				virtualOrder.OrderLossIncMoney = b.OrderLossIncMoney;
			}
			if (NotZero(a.OrderLossIncPerc))
			{
				virtualOrder.OrderLossIncPerc = a.OrderLossIncPerc;
			}
			else if (NotZero(b.OrderLossIncPerc))
			{
				virtualOrder.OrderLossIncPerc = b.OrderLossIncPerc;
			}
			// NaN is the unset test for this price, so 0 on a counts as set here.
			if (!float.IsNaN(a.PriceInitOrderLossInc))
			{
				virtualOrder.PriceInitOrderLossInc = a.PriceInitOrderLossInc;
			}
			else if (!float.IsNaN(b.PriceInitOrderLossInc))
			{
				virtualOrder.PriceInitOrderLossInc = b.PriceInitOrderLossInc;
			}
			if (NotZero(a.PriceStartGain))
			{
				virtualOrder.PriceStartGain = a.PriceStartGain;
			}
			else if (NotZero(b.PriceStartGain))
			{
				virtualOrder.PriceStartGain = b.PriceStartGain;
			}
			// The send-gain price is read through the lowercase member on both sides.
			if (NotZero(a.priceSendOrderGain))
			{
				virtualOrder.priceSendOrderGain = a.priceSendOrderGain;
			}
			else if (NotZero(b.priceSendOrderGain))
			{
				virtualOrder.priceSendOrderGain = b.priceSendOrderGain;
			}
			// This second pass over PriceInitOrderLossInc runs after the NaN-based one above. When
			// NotZero accepts a or b, its choice replaces the earlier one.
			if (NotZero(a.PriceInitOrderLossInc))
			{
				virtualOrder.PriceInitOrderLossInc = a.PriceInitOrderLossInc;
			}
			else if (NotZero(b.PriceInitOrderLossInc))
			{
				virtualOrder.PriceInitOrderLossInc = b.PriceInitOrderLossInc;
			}
			if (NotZero(a.OrderLossIncPerc))
			{
				virtualOrder.OrderLossIncPerc = a.OrderLossIncPerc;
			}
			else if (NotZero(b.OrderLossIncPerc))
			{
				virtualOrder.OrderLossIncPerc = b.OrderLossIncPerc;
			}
			if (NotZero(a.OrderLossIncMoney))
			{
				virtualOrder.OrderLossIncMoney = a.OrderLossIncMoney;
			}
			else if (NotZero(b.orderLossIncMoney))
			{
				virtualOrder.OrderLossIncMoney = b.OrderLossIncMoney;
			}
			// JumpQtys entries are appended from the first side that has a non-null, non-empty
			// list.
			if (a.JumpQtys != null && a.JumpQtys.Count > 0)
			{
				virtualOrder.JumpQtys.AddRange(a.JumpQtys);
			}
			else if (b.JumpQtys != null && b.JumpQtys.Count > 0)
			{
				virtualOrder.JumpQtys.AddRange(b.JumpQtys);
			}
			// The OrderIDs list is chosen by whether the singular OrderID string is non-empty, not
			// by the list's own count, and it is copied into a new list.
			if (a.OrderIDs != null && !string.IsNullOrEmpty(a.OrderID))
			{
				virtualOrder.OrderIDs = new List<string>(a.OrderIDs);
			}
			else if (b.OrderIDs != null && !string.IsNullOrEmpty(b.OrderID))
			{
				virtualOrder.OrderIDs = new List<string>(b.OrderIDs);
			}
			// Identifier strings must be non-empty to count. An empty value on a defers to b.
			if (!string.IsNullOrEmpty(a.ParentOrderID))
			{
				virtualOrder.ParentOrderID = a.ParentOrderID;
			}
			else if (!string.IsNullOrEmpty(b.ParentOrderID))
			{
				virtualOrder.ParentOrderID = b.ParentOrderID;
			}
			if (!string.IsNullOrEmpty(a.ClOrdID))
			{
				virtualOrder.ClOrdID = a.ClOrdID;
			}
			else if (!string.IsNullOrEmpty(b.ClOrdID))
			{
				virtualOrder.ClOrdID = b.ClOrdID;
			}
			// Zero means unset for the handling instruction.
			if (a.OrigHandlInst != 0)
			{
				virtualOrder.OrigHandlInst = a.OrigHandlInst;
			}
			else if (b.OrigHandlInst != 0)
			{
				virtualOrder.OrigHandlInst = b.OrigHandlInst;
			}
			if (a.JumpLimPrices)
			{
				virtualOrder.JumpLimPrices = true;
			}
			else if (b.JumpLimPrices)
			{
				virtualOrder.JumpLimPrices = true;
			}
			// IntervalAdder, VwapInterval and MaxExposure all use exact zero as unset.
			if (a.IntervalAdder != 0)
			{
				virtualOrder.IntervalAdder = a.IntervalAdder;
			}
			else if (b.IntervalAdder != 0)
			{
				virtualOrder.IntervalAdder = b.IntervalAdder;
			}
			// Both NaN and double.MinValue mark an unset percentage adder. 0 on a counts as set.
			if (!double.IsNaN(a.FinPercentAdder) && a.FinPercentAdder != double.MinValue)
			{
				virtualOrder.FinPercentAdder = a.FinPercentAdder;
			}
			else if (!double.IsNaN(b.FinPercentAdder) && b.FinPercentAdder != double.MinValue)
			{
				virtualOrder.FinPercentAdder = b.FinPercentAdder;
			}
			if (a.VwapInterval != 0)
			{
				virtualOrder.VwapInterval = a.VwapInterval;
			}
			else if (b.VwapInterval != 0)
			{
				virtualOrder.VwapInterval = b.VwapInterval;
			}
			if (a.MaxExposure != 0)
			{
				virtualOrder.MaxExposure = a.MaxExposure;
			}
			else if (b.MaxExposure != 0)
			{
				virtualOrder.MaxExposure = b.MaxExposure;
			}
			// The percentage variation limits use NotZero, while the increment limit just below
			// uses NaN as unset.
			if (NotZero(a.LastPriceMaxPercentVar))
			{
				virtualOrder.LastPriceMaxPercentVar = a.LastPriceMaxPercentVar;
			}
			else if (NotZero(b.LastPriceMaxPercentVar))
			{
				virtualOrder.LastPriceMaxPercentVar = b.LastPriceMaxPercentVar;
			}
			if (!float.IsNaN(a.LastPriceMaxIncVar))
			{
				virtualOrder.LastPriceMaxIncVar = a.LastPriceMaxIncVar;
			}
			else if (!float.IsNaN(b.LastPriceMaxIncVar))
			{
				virtualOrder.LastPriceMaxIncVar = b.LastPriceMaxIncVar;
			}
			if (NotZero(a.AskBidMaxPercentVar))
			{
				virtualOrder.AskBidMaxPercentVar = a.AskBidMaxPercentVar;
			}
			else if (NotZero(b.AskBidMaxPercentVar))
			{
				virtualOrder.AskBidMaxPercentVar = b.AskBidMaxPercentVar;
			}
			if (NotZero(a.JumpLimQtyTrades))
			{
				virtualOrder.JumpLimQtyTrades = a.JumpLimQtyTrades;
			}
			else if (NotZero(b.JumpLimQtyTrades))
			{
				virtualOrder.JumpLimQtyTrades = b.JumpLimQtyTrades;
			}
			// The long list is copied into a new List from the first side with entries.
			if (a.LJumpLimQtyTrades != null && a.LJumpLimQtyTrades.Count > 0)
			{
				virtualOrder.LJumpLimQtyTrades = new List<long>(a.LJumpLimQtyTrades);
			}
			else if (b.LJumpLimQtyTrades != null && b.LJumpLimQtyTrades.Count > 0)
			{
				virtualOrder.LJumpLimQtyTrades = new List<long>(b.LJumpLimQtyTrades);
			}
			// The proclaim and keep flags from here on only ever become true.
			if (a.ProclaimOnlyBestOffer)
			{
				virtualOrder.ProclaimOnlyBestOffer = true;
			}
			else if (b.ProclaimOnlyBestOffer)
			{
				virtualOrder.ProclaimOnlyBestOffer = true;
			}
			if (a.AggressiveProclaim)
			{
				virtualOrder.AggressiveProclaim = a.AggressiveProclaim;
			}
			else if (b.AggressiveProclaim)
			{
				virtualOrder.AggressiveProclaim = b.AggressiveProclaim;
			}
			// An empty user text on a defers to b.
			if (!string.IsNullOrEmpty(a.UserText))
			{
				virtualOrder.UserText = a.UserText;
			}
			else if (!string.IsNullOrEmpty(b.UserText))
			{
				virtualOrder.UserText = b.UserText;
			}
			if (a.ProclaimExtraOrder)
			{
				virtualOrder.ProclaimExtraOrder = true;
			}
			else if (b.ProclaimExtraOrder)
			{
				virtualOrder.ProclaimExtraOrder = true;
			}
			if (a.KeepExtraOrder)
			{
				virtualOrder.KeepExtraOrder = true;
			}
			else if (b.KeepExtraOrder)
			{
				virtualOrder.KeepExtraOrder = true;
			}
			if (a.KeepProclaim)
			{
				virtualOrder.KeepProclaim = true;
			}
			else if (b.KeepProclaim)
			{
				virtualOrder.KeepProclaim = true;
			}
			if (a.keepAveragePrice)
			{
				virtualOrder.keepAveragePrice = true;
			}
			else if (b.keepAveragePrice)
			{
				virtualOrder.keepAveragePrice = true;
			}
			if (a.FollowProclaim)
			{
				virtualOrder.FollowProclaim = true;
			}
			else if (b.FollowProclaim)
			{
				virtualOrder.FollowProclaim = true;
			}
			if (a.RespectBookDepth)
			{
				virtualOrder.RespectBookDepth = true;
			}
			else if (b.RespectBookDepth)
			{
				virtualOrder.RespectBookDepth = true;
			}
			// Same false-wins rule as AddDirects: the result gets false when either side is false,
			// and when both are true the constructor value is kept.
			if (!a.UseLargerLotMargin)
			{
				virtualOrder.UseLargerLotMargin = false;
			}
			else if (!b.UseLargerLotMargin)
			{
				virtualOrder.UseLargerLotMargin = false;
			}
			// Zero is a valid interval here, and only negative values count as unset.
			// a.SpreadStopInterval = 0 therefore overrides any value on b.
			if (a.SpreadStopInterval >= 0)
			{
				virtualOrder.SpreadStopInterval = a.SpreadStopInterval;
			}
			else if (b.SpreadStopInterval >= 0)
			{
				virtualOrder.SpreadStopInterval = b.SpreadStopInterval;
			}
			// The close interval uses the usual zero-as-unset rule, unlike the stop interval
			// above.
			if (a.SpreadCloseInterval != 0)
			{
				virtualOrder.SpreadCloseInterval = a.SpreadCloseInterval;
			}
			else if (b.SpreadCloseInterval != 0)
			{
				virtualOrder.SpreadCloseInterval = b.SpreadCloseInterval;
			}
			if (a.MissLegQtys != null && a.MissLegQtys.Count > 0)
			{
				virtualOrder.MissLegQtys = new List<int>(a.MissLegQtys);
			}
			else if (b.MissLegQtys != null && b.MissLegQtys.Count > 0)
			{
				virtualOrder.MissLegQtys = new List<int>(b.MissLegQtys);
			}
			// Values within 1E-05 of zero count as unset. 0.000005 on a defers to b, while -0.5 on
			// a is kept, since the test uses the absolute value.
			if (Math.Abs(a.MaxJumpPercent) > 1E-05)
			{
				virtualOrder.MaxJumpPercent = a.MaxJumpPercent;
			}
			else if (Math.Abs(b.MaxJumpPercent) > 1E-05)
			{
				virtualOrder.MaxJumpPercent = b.MaxJumpPercent;
			}
			if (Math.Abs(a.MaxJumpPercent2) > 1E-05)
			{
				virtualOrder.MaxJumpPercent2 = a.MaxJumpPercent2;
			}
			else if (Math.Abs(b.MaxJumpPercent2) > 1E-05)
			{
				virtualOrder.MaxJumpPercent2 = b.MaxJumpPercent2;
			}
			if (Math.Abs(a.MaxLeftPercent) > 1E-05)
			{
				virtualOrder.MaxLeftPercent = a.MaxLeftPercent;
			}
			else if (Math.Abs(b.MaxLeftPercent) > 1E-05)
			{
				virtualOrder.MaxLeftPercent = b.MaxLeftPercent;
			}
			// Reduction and sniper prices and quantities use NaN as unset, so 0 is a legitimate
			// value that overrides b.
			if (!float.IsNaN(a.PriceStartReduction))
			{
				virtualOrder.PriceStartReduction = a.PriceStartReduction;
			}
			else if (!float.IsNaN(b.PriceStartReduction))
			{
				virtualOrder.PriceStartReduction = b.PriceStartReduction;
			}
			if (!float.IsNaN(a.PriceSendOrderReduction))
			{
				virtualOrder.PriceSendOrderReduction = a.PriceSendOrderReduction;
			}
			else if (!float.IsNaN(b.PriceSendOrderReduction))
			{
				virtualOrder.PriceSendOrderReduction = b.PriceSendOrderReduction;
			}
			// The last-price percent limit uses the same 1E-05 absolute threshold as the jump
			// percentages.
			if (Math.Abs(a.LastPricePercentLimit) > 1E-05)
			{
				virtualOrder.LastPricePercentLimit = a.LastPricePercentLimit;
			}
			else if (Math.Abs(b.LastPricePercentLimit) > 1E-05)
			{
				virtualOrder.LastPricePercentLimit = b.LastPricePercentLimit;
			}
			if (!float.IsNaN(a.PriceStartSniper))
			{
				virtualOrder.PriceStartSniper = a.PriceStartSniper;
			}
			else if (!float.IsNaN(b.PriceStartSniper))
			{
				virtualOrder.PriceStartSniper = b.PriceStartSniper;
			}
			if (!float.IsNaN(a.QtdStartSniper))
			{
				virtualOrder.QtdStartSniper = a.QtdStartSniper;
			}
			else if (!float.IsNaN(b.QtdStartSniper))
			{
				virtualOrder.QtdStartSniper = b.QtdStartSniper;
			}
			if (!float.IsNaN(a.PartQtdStartBOffer))
			{
				virtualOrder.PartQtdStartBOffer = a.PartQtdStartBOffer;
			}
			else if (!float.IsNaN(b.PartQtdStartBOffer))
			{
				virtualOrder.PartQtdStartBOffer = b.PartQtdStartBOffer;
			}
			// OR rule, assigned only when the chosen side is true.
			if (a.ResetQtdStartSniper)
			{
				virtualOrder.ResetQtdStartSniper = a.ResetQtdStartSniper;
			}
			else if (b.ResetQtdStartSniper)
			{
				virtualOrder.ResetQtdStartSniper = b.ResetQtdStartSniper;
			}
			// Reference-typed values such as EnteringFirm and the StrategyParameter entries are
			// assigned as-is, not cloned, so they may be shared with a or b.
			return virtualOrder;
		}
	}
}
