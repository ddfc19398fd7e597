/*
 * Renders a VirtualOrder as one line of text. It starts from the base Order's text and appends "
 * Name=value" pairs for this order's own settings, lists and flags. Most entries appear only when
 * the value differs from a marker that means unset, such as zero, NaN, null, empty, -1, false,
 * DateTime.MinValue or CrossMethod.None. A fixed set of labels and flags is written on every call,
 * and list fields are expanded element by element. Strategy parameters come last, and the method
 * only reads fields, so calling it leaves the order unchanged.
 */
using System;
using System.Text;

#pragma warning disable IDE0060

namespace IxnoZa.Structures
{
    public partial class VirtualOrder : Order
    {
        /// <summary>
        /// Builds the text in a single pass over a StringBuilder, so the order of the appends below
        /// sets the order of fields in the output. Several collections are read without a null
        /// test: Symbols, hedgeSymbols, MiniSymbols, excSymbols, FakeSymbols, OrderQtys, MaxShows,
        /// FinancialLims, OrderSides, BookDepths, WorkDays, JumpQtys, rates,
        /// InterfaceQtyMultipliers and Parameters. Each of these must be non-null, or the call ends
        /// with a NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            // 64 is only the starting capacity. The builder grows as text is added, so a long
            // order costs some extra reallocations but is not cut short.
            StringBuilder orderString = new StringBuilder(64);

            // The base Order text comes first, so each append below supplies its own leading space
            // to separate it from what came before.
            orderString.Append(base.ToString());
            // The version follows a literal "p", so a version of 3 shows as " ProtocolVersion=p3".
            orderString.Append(" ProtocolVersion=p");
            orderString.Append(ProtocolVersion);

            // Zero and negative IDs are both treated as unset and left out.
            if (VirtualOrderID > 0)
            {
                orderString.Append(" VirtualOrderID=" + VirtualOrderID.ToString());
            }
            // A null list and an empty list both produce no OrderIDs entry at all.
            if (OrderIDs != null && OrderIDs.Count > 0)
            {
                orderString.Append(" OrderIDs=");
                for (int i = 0; i < OrderIDs.Count; ++i)
                {
                    // The ", " separator goes before every item except the first, so IDs 5 and 7
                    // give " OrderIDs=5, 7" with nothing after the last ID.
                    if (i != 0)
                    {
                        orderString.Append(", ");
                    }

                    orderString.Append(OrderIDs[i]);
                }
            }
            // These string IDs are tested only for null. An empty string still prints its label,
            // with nothing after the "=".
            if (ParentOrderID != null)
            {
                orderString.Append(" ParentOrderID=" + ParentOrderID);
            }
            if (AuthID != null)
            {
                orderString.Append(" AuthID=" + AuthID);
            }
            if (ClOrdID != null)
            {
                orderString.Append(" ClOrdID=" + ClOrdID);
            }
            if (OrigClOrdID != null)
            {
                orderString.Append(" OrigClOrdID=" + OrigClOrdID);
            }

            // A quantity of zero counts as unset and is omitted.
            if (askPQty != 0)
            {
                orderString.Append(" AskPQty=" + AskPQty.ToString());
            }
            if (bidPQty != 0)
            {
                orderString.Append(" BidPQty=" + BidPQty.ToString());
            }
            // For these double settings NaN is the unset marker, so a value of 0 is still written.
            // Numbers formatted with ToString() follow the current culture, so 1.5 may appear as
            // "1,5" where the decimal separator is a comma.
            if (!Double.IsNaN(FinGain))
            {
                orderString.Append(" FinGain=" + FinGain.ToString());
            }
            if (!Double.IsNaN(FinIncGain))
            {
                orderString.Append(" FinIncGain=" + FinIncGain.ToString());
            }
            if (!Double.IsNaN(FinPercentAdder))
            {
                orderString.Append(" FinPercentAdder=" + FinPercentAdder.ToString());
            }
            // Here zero, not NaN, marks the value as unset. A NaN would compare unequal to 0 and
            // be printed as "NaN".
            if (LastPriceMaxPercentVar != 0)
            {
                orderString.Append(" LastPriceMaxPercentVar=" + LastPriceMaxPercentVar.ToString());
            }
            // Both NaN and 0 are skipped here. The NaN test is needed because NaN != 0 is true, so
            // the zero test alone would let NaN through.
            if (!Single.IsNaN(LastPriceMaxIncVar) && LastPriceMaxIncVar != 0)
            {
                orderString.Append(" LastPriceMaxIncVar=" + LastPriceMaxIncVar.ToString());
            }
            if (AskBidMaxPercentVar != 0)
            {
                orderString.Append(" AskBidMaxPercentVar=" + AskBidMaxPercentVar.ToString());
            }

            // The Symbols label is always written. With no entries it reads " Symbols=[EMPTY]".
            orderString.Append(" Symbols=");
            if (Symbols.Count != 0)
            {
                for (int i = 0; i < Symbols.Count; ++i)
                {
                    // Each symbol is wrapped in single quotes and followed by a space, so A and B
                    // give "'A' 'B' ". The next field's own leading space then leaves a double
                    // gap.
                    orderString.Append("'" + Symbols[i] + "' ");
                }
            }
            else
            {
                orderString.Append("[EMPTY]");
            }
            if (UnderLyingIndices != null && UnderLyingIndices.Count > 0)
            {
                orderString.Append(" UnderLyingIndices = ");
                // Each index is written as " x, ". For example, 1 and 2 give " UnderLyingIndices =
                // 1,  2, ".
                for (int i = 0; i < UnderLyingIndices.Count; i++)
                {
                    orderString.Append(" " + UnderLyingIndices[i].ToString() + ", ");
                }
            }
            // Written only when set. PrintBool supplies the text for the flag.
            if (ExcludeSymbols)
            {
                orderString.Append(" Exclude Symbols=" + PrintBool(ExcludeSymbols));
            }
            // hedgeSymbols, MiniSymbols, excSymbols and FakeSymbols are tested only by Count, so
            // they must be non-null. Their entries are quoted the same way as Symbols.
            if (hedgeSymbols.Count != 0)
            {
                orderString.Append(" hedgeSymbols Symbols=");
                for (int i = 0; i < hedgeSymbols.Count; ++i)
                {
                    orderString.Append("'" + hedgeSymbols[i] + "' ");
                }
            }
            if (MiniSymbols.Count != 0)
            {
                orderString.Append(" MiniSymbols Symbols=");
                for (int i = 0; i < MiniSymbols.Count; ++i)
                {
                    orderString.Append("'" + MiniSymbols[i] + "' ");
                }
            }
            if (excSymbols.Count != 0)
            {
                orderString.Append(" Excluded Symbols=");
                for (int i = 0; i < ExcSymbols.Count; ++i)
                {
                    orderString.Append("'" + ExcSymbols[i] + "' ");
                }
            }
            // LegSymbols and LegSides are null-checked, so either may be absent without error.
            if (LegSymbols != null && LegSymbols.Count != 0)
            {
                orderString.Append(" Leg Symbols=");
                for (int i = 0; i < LegSymbols.Count; ++i)
                {
                    orderString.Append("'" + LegSymbols[i] + "' ");
                }
            }
            if (LegSides != null && LegSides.Count != 0)
            {
                orderString.Append(" LegSides=");
                for (int i = 0; i < LegSides.Count; ++i)
                {
                    // Each side is written through its ToString followed by a single space.
                    orderString.Append(LegSides[i].ToString() + " ");
                }
            }

            if (FakeSymbols.Count != 0)
            {
                orderString.Append(" Fake Symbols=");
                for (int i = 0; i < FakeSymbols.Count; ++i)
                {
                    // Fake symbols get a space before the opening quote as well as after the
                    // closing one.
                    orderString.Append(" '" + FakeSymbols[i] + "' ");
                }
            }

            // As with Symbols, this label is always written. With an empty list the output is a
            // bare " OrderQtys=" followed directly by the next field.
            orderString.Append(" OrderQtys=");
            for (int i = 0; i < OrderQtys.Count; ++i)
            {
                orderString.Append(OrderQtys[i].ToString() + " ");
            }
            // MaxShows and FinancialLims are read without a null test and written as
            // space-terminated values.
            if (MaxShows.Count != 0)
            {
                orderString.Append(" MaxShows=");
                for (int i = 0; i < MaxShows.Count; ++i)
                {
                    orderString.Append(MaxShows[i].ToString() + " ");
                }
            }
            if (FinancialLims.Count != 0)
            {
                orderString.Append(" FinancialLims=");
                for (int i = 0; i < FinancialLims.Count; ++i)
                {
                    orderString.Append(FinancialLims[i].ToString() + " ");
                }
            }
            // Only a positive exposure is shown, so zero and negative values are both dropped.
            if (MaxExposure > 0)
            {
                orderString.Append(" MaxExposure=" + MaxExposure.ToString());
            }
            // For these numeric settings 0 marks the value as unset.
            if (VwapInterval != 0)
            {
                orderString.Append(" VwapInterval=" + VwapInterval.ToString());
            }
            if (IntervalAdder != 0)
            {
                orderString.Append(" IntervalAdder=" + IntervalAdder.ToString());
            }
            if (SpreadStopInterval != 0)
            {
                orderString.Append(" SpreadStopInterval=" + SpreadStopInterval.ToString());
            }
            if (SpreadCloseInterval != 0)
            {
                orderString.Append(" SpreadCloseInterval=" + SpreadCloseInterval.ToString());
            }
            if (MegaBolsaPortNumber != 0)
            {
                orderString.Append(" MegaBolsaPortNumber=" + MegaBolsaPortNumber.ToString());
            }
            if (MaxVolumeParticipation != 0)
            {
                orderString.Append(" MaxVolumeParticipation=" + MaxVolumeParticipation.ToString());
            }
            if (MinVolumeParticipation != 0)
            {
                orderString.Append(" MinVolumeParticipation=" + MinVolumeParticipation.ToString());
            }
            // ForceCompletion and IgnoreCumQuantity appear whether true or false, unlike the
            // neighbouring flags that appear only when set.
            orderString.Append(" ForceCompletion=" + PrintBool(ForceCompletion));
            orderString.Append(" IgnoreCumQuantity=" + PrintBool(IgnoreCumQuantity));
            // Shown only when the flag is set.
            if (usegainZeroF)
            {
                orderString.Append(" UsegainZeroF=" + PrintBool(UsegainZeroF));
            }
            // Both participation lists are null-checked and written as space-terminated values.
            if (MaxVolumeParticipations != null && MaxVolumeParticipations.Count != 0)
            {
                orderString.Append(" MaxVolumeParticipations=");
                for (int i = 0; i < MaxVolumeParticipations.Count; ++i)
                {
                    orderString.Append(MaxVolumeParticipations[i].ToString() + " ");
                }
            }
            if (MinVolumeParticipations != null && MinVolumeParticipations.Count != 0)
            {
                orderString.Append(" MinVolumeParticipations=");
                for (int i = 0; i < MinVolumeParticipations.Count; ++i)
                {
                    orderString.Append(MinVolumeParticipations[i].ToString() + " ");
                }
            }
            if (BVSPAccounts != null && BVSPAccounts.Count != 0)
            {
                orderString.Append(" BVSPAccounts=");
                for (int i = 0; i < BVSPAccounts.Count; ++i)
                {
                    // Each account is appended as separate char and string pieces, wrapped in
                    // single quotes with a trailing space. For example, A1 and B2 give "'A1' 'B2'
                    // ".
                    orderString.Append('\'');
                    orderString.Append(BVSPAccounts[i]);
                    orderString.Append("' ");
                }
            }
            if (BMFAccounts != null && BMFAccounts.Count != 0)
            {
                orderString.Append(" BMFAccounts=");
                for (int i = 0; i < BMFAccounts.Count; ++i)
                {
                    orderString.Append('\'');
                    orderString.Append(BMFAccounts[i]);
                    orderString.Append("' ");
                }
            }
            // Only null is skipped, so an empty TraderID or TraderRole still shows its label.
            if (TraderID != null)
            {
                orderString.Append(" TraderID=");
                orderString.Append(TraderID);
            }
            if (TraderRole != null)
            {
                orderString.Append(" TraderRole=");
                orderString.Append(TraderRole);
            }

            // Zero marks MaxLostPoints as unset.
            if (MaxLostPoints != 0)
            {
                orderString.Append(" MaxLostPoints=" + MaxLostPoints.ToString());
            }
            // NaN marks these float settings as unset, so 0 is still printed.
            if (!Single.IsNaN(PriceStartSniper))
            {
                orderString.Append(" PriceStartSniper=" + PriceStartSniper.ToString());
            }
            if (!Single.IsNaN(QtdStartSniper))
            {
                orderString.Append(" QtdStartSniper=" + QtdStartSniper.ToString());
            }
            if (!Single.IsNaN(PartQtdStartBOffer))
            {
                orderString.Append(" PartQtdStartBOffer=" + PartQtdStartBOffer.ToString());
            }
            // This run of flags, plus the RandomPercent and SpreadCloseIncrement numbers, is
            // written on every call regardless of value.
            orderString.Append(" ResetQtdStartSniper=" + PrintBool(ResetQtdStartSniper));
            orderString.Append(" UsePriority=" + PrintBool(usePriority));
            orderString.Append(" OnlyTopOffer=" + PrintBool(OnlyTopOffer));
            orderString.Append(" spreadTwapEffect=" + PrintBool(SpreadTwapEffect));
            orderString.Append(" IgnoreTunnel=" + PrintBool(IgnoreTunnel));
            orderString.Append(" RandomPercent =" + RandomPercent.ToString());
            orderString.Append(" SpreadCloseIncrement=" + SpreadCloseIncrement.ToString());
            orderString.Append(" OnlyGoodForCloseAuction=" + PrintBool(OnlyGoodForCloseAuction));
            orderString.Append(" OnlyLastTradeForAuctionPrice=" + PrintBool(OnlyLastTradeForAuctionPrice));
            orderString.Append(" KeepFirstlim_price=" + PrintBool(KeepFirstlim_price));
            // From here each flag appears only when true, so a flag missing from the output was
            // false.
            if (forceByPassXP)
            {
                orderString.Append(" ForceByPassXP=" + PrintBool(forceByPassXP));
            }
            if (byPassXP)
            {
                orderString.Append(" ByPassXP=" + PrintBool(byPassXP));
            }
            if (AutoSetPriceLimit)
            {
                orderString.Append(" AutoSetPriceLimit=" + PrintBool(AutoSetPriceLimit));
            }
            if (onPriceBreak)
            {
                orderString.Append(" OnPriceBreak=" + PrintBool(onPriceBreak));
            }
            if (onlyGoodForAuction)
            {
                orderString.Append(" OnlyGoodForAuction=" + PrintBool(onlyGoodForAuction));
            }           
            if (SuspendSpreadClose)
            {
                orderString.Append(" SuspendSpreadClose=" + PrintBool(SuspendSpreadClose));
            }
            // NaN is the unset marker for firstTradeAsLimPrice, so 0 is printed.
            if (!Single.IsNaN(firstTradeAsLimPrice))
            {
                orderString.Append(" firstTradeAsLimPrice=" + firstTradeAsLimPrice.ToString());
            }
            if (useFraction)
            {
                orderString.Append(" UseFraction=" + PrintBool(useFraction));
            }
            if (addSameBuySellPs)
            {
                orderString.Append(" AddSameBuySellPs=" + PrintBool(AddSameBuySellPs));
            }
            if (notCancelProclaimOffer)
            {
                orderString.Append(" NotCancelProclaimOffer=" + PrintBool(NotCancelProclaimOffer));
            }            
            // Zero marks the frequency as unset.
            if (MaxOrderFrequency != 0)
            {
                orderString.Append(" MaxOrderFrequency=" + MaxOrderFrequency.ToString());
            }
            // -1 is the unset marker here, so a denominator of 0 is still printed.
            if (TickSizeDenominator != -1)
            {
                orderString.Append(" TickSizeDenominator=" + TickSizeDenominator.ToString());
            }
            if (useLotPrimes)
            {
                orderString.Append(" UseLotPrimes=" + PrintBool(UseLotPrimes));
            }
            if (followProclaim)
            {
                orderString.Append(" FollowProclaim=" + PrintBool(FollowProclaim));
            }
            // Zero marks JumpLimQtyTrades as unset.
            if (JumpLimQtyTrades != 0)
            {
                orderString.Append(" jumpLimQtyTrades=" + JumpLimQtyTrades.ToString());
            }
            if (LJumpLimQtyTrades != null && LJumpLimQtyTrades.Count > 0)
            {
                orderString.Append(" LJumpLimQtyTrades= ");
                for (int i = 0; i < LJumpLimQtyTrades.Count; i++)
                {
                    // Each element is followed by two spaces rather than one.
                    orderString.Append(LJumpLimQtyTrades[i].ToString() + "  ");
                }
            }
            // The jumpLimPrices flag is always written.
            orderString.Append(" jumpLimPrices=" + PrintBool(JumpLimPrices));
            // Zero marks these percentage limits as unset. Each one is tested and printed
            // independently.
            if (MaxLeftPercent != 0)
            {
                orderString.Append(" MaxLeftPercent=" + MaxLeftPercent.ToString());
            }
            // NaN marks these two reduction prices as unset.
            if (!Single.IsNaN(PriceStartReduction))
            {
                orderString.Append(" PriceStartReduction=" + PriceStartReduction.ToString());
            }
            if (!Single.IsNaN(PriceSendOrderReduction))
            {
                orderString.Append(" PriceSendOrderReduction=" + PriceSendOrderReduction.ToString());
            }
            if (MaxJumpPercent != 0)
            {
                orderString.Append(" MaxJumpPercent=" + MaxJumpPercent.ToString());
            }
            if (MaxJumpPercent2 != 0)
            {
                orderString.Append(" MaxJumpPercent2=" + MaxJumpPercent2.ToString());
            }
            if (LastPricePercentLimit != 0)
            {
                orderString.Append(" LastPricePercentLimit=" + LastPricePercentLimit.ToString());
            }
            // Each of these lists is null-checked, left out when empty, and otherwise written as
            // space-terminated values.
            if (LotPrimes != null && LotPrimes.Count != 0)
            {
                orderString.Append(" LotPrimes=");
                for (int i = 0; i < LotPrimes.Count; ++i)
                {
                    orderString.Append(LotPrimes[i].ToString() + " ");
                }
            }
            if (adders != null && adders.Count != 0)
            {
                orderString.Append(" Adders=");
                for (int i = 0; i < adders.Count; ++i)
                {
                    orderString.Append(adders[i].ToString() + " ");
                }
            }
            if (bMult != null && bMult.Count != 0)
            {
                orderString.Append(" bMult=");
                for (int i = 0; i < bMult.Count; ++i)
                {
                    orderString.Append(bMult[i].ToString() + " ");
                }
            }
            if (aMult != null && aMult.Count != 0)
            {
                orderString.Append(" aMult=");
                for (int i = 0; i < aMult.Count; ++i)
                {
                    orderString.Append(aMult[i].ToString() + " ");
                }
            }
            if (PriceLimits != null && PriceLimits.Count != 0)
            {
                orderString.Append(" PriceLimits=");
                for (int i = 0; i < PriceLimits.Count; ++i)
                {
                    // The element goes straight to StringBuilder.Append, with no explicit
                    // ToString() call, followed by a space.
                    orderString.Append(PriceLimits[i]);
                    orderString.Append(" ");
                }
            }
            if (LdivisionTols != null && LdivisionTols.Count != 0)
            {
                orderString.Append(" LdivisionTols=");
                for (int i = 0; i < LdivisionTols.Count; ++i)
                {
                    orderString.Append(LdivisionTols[i].ToString() + " ");
                }
            }
            if (PriceAvgLimits != null && PriceAvgLimits.Count != 0)
            {
                orderString.Append(" PriceAvgLimits=");
                for (int i = 0; i < PriceAvgLimits.Count; ++i)
                {
                    orderString.Append(PriceAvgLimits[i]);
                    orderString.Append(" ");
                }
            }
            // Each list from here on is skipped both when null and when empty.
            if (missLegQtys != null && missLegQtys.Count != 0)
            {
                orderString.Append(" missLegQtys=");
                for (int i = 0; i < missLegQtys.Count; ++i)
                {
                    orderString.Append(missLegQtys[i].ToString() + " ");
                }
            }
            // The OrderSides label is always written, and it stays bare when there are no sides.
            orderString.Append(" OrderSides=");
            if (OrderSides.Count != 0)
            {
                for (int i = 0; i < OrderSides.Count; ++i)
                {
                    orderString.Append(OrderSides[i].ToString() + " ");
                }
            }
            // BookDepths, WorkDays and JumpQtys are read without a null test and appear only when
            // non-empty.
            if (BookDepths.Count != 0)
            {
                orderString.Append(" BookDepths=");
                for (int i = 0; i < BookDepths.Count; ++i)
                {
                    orderString.Append(BookDepths[i].ToString() + " ");
                }
            }
            if (partialQtys != null && partialQtys.Count != 0)
            {
                orderString.Append(" PartialQtys=");
                for (int i = 0; i < partialQtys.Count; ++i)
                {
                    orderString.Append(partialQtys[i].ToString() + " ");
                }
            }
            if (missLegPartials != null && missLegPartials.Count != 0)
            {
                orderString.Append(" missLegPartials=");
                for (int i = 0; i < missLegPartials.Count; ++i)
                {
                    orderString.Append(missLegPartials[i].ToString() + " ");
                }
            }
            if (minQtys != null && minQtys.Count != 0)
            {
                orderString.Append(" minQtys=");
                for (int i = 0; i < minQtys.Count; ++i)
                {
                    orderString.Append(minQtys[i].ToString() + " ");
                }
            }
            if (WorkDays.Count != 0)
            {
                orderString.Append(" WorkDays=");
                for (int i = 0; i < WorkDays.Count; ++i)
                {
                    orderString.Append(WorkDays[i].ToString() + " ");
                }
            }
            if (JumpQtys.Count != 0)
            {
                orderString.Append(" JumpQtys=");
                for (int i = 0; i < JumpQtys.Count; ++i)
                {
                    orderString.Append(JumpQtys[i].ToString() + " ");
                }
            }
            // Only null is skipped, so an empty firm string still prints its label.
            if (EnteringFirm != null)
            {
                orderString.Append(" EnteringFirm=" + EnteringFirm);
            }
            if (EnteringFirmName != null)
            {
                orderString.Append(" EnteringFirmName=" + EnteringFirmName);
            }
            // ExecutionOption is always written, preceded by two spaces.
            orderString.Append("  ExecutionOption=" + ExecutionOption.ToString());
            if (OrigHandlInst != 0)
            {
                orderString.Append(" OrigHandlInst=" + OrigHandlInst.ToString());
            }
            if (OrderSide != 0)
            {
                orderString.Append(" OrderSide=" + OrderSide.ToString());
            }

            // Strategy, Status and O.Status are always written, so every rendered order carries
            // its strategy and both status values.
            orderString.Append(" Strategy=" + TargetStrategy.ToString());
            orderString.Append(" Status=" + Status.ToString());
            orderString.Append(" O.Status=" + Ostatus.ToString());
            // The description is single-quoted. An empty string still appears as ''.
            if (ErrorDescription != null)
            {
                orderString.Append(" ErrorDescription='" + ErrorDescription + "'");
            }

            // DateTime.MinValue marks an unset timestamp. The value is appended through its
            // default ToString, which follows the current culture.
            if (ErrorDescriptionTime != DateTime.MinValue)
            {
                orderString.Append(" ErrorDescriptionTime=");
                orderString.Append(ErrorDescriptionTime);
            }
            // TimeSpan.Zero marks the span as unset.
            if (MaxTimeSpan != TimeSpan.Zero)
            {
                orderString.Append(" MaxTimeSpan=" + MaxTimeSpan.ToString());
            }
            if (SuspendTime != DateTime.MinValue)
            {
                orderString.Append(" SuspendTime=" + SuspendTime.ToString());
            }
            if (EndDayTime != DateTime.MinValue)
            {
                orderString.Append(" EndDayTime=" + EndDayTime.ToString());
            }
            if (AuthText != null)
            {
                orderString.Append(" AuthText=");
                orderString.Append(AuthText);
            }
            // Rates are separated by single spaces, with none before the first or after the last.
            // For example, 1 and 2 give " Rates=1 2".
            if (rates.Count != 0)
            {
                orderString.Append(" Rates=");
                for (int i = 0; i < rates.Count; i++)
                {
                    if (i != 0)
                    {
                        orderString.Append(" ");
                    }
                    orderString.Append(rates[i]);
                }
            }
            // The BVSP desk IDs are wrapped in single quotes, while the BMF desk IDs below are
            // not.
            if (DeskIDBVSP != null)
            {
                orderString.Append(" DeskIDBVSP='");
                orderString.Append(DeskIDBVSP);
                orderString.Append("'");
            }
            if (DeskIDBVSP2 != null)
            {
                orderString.Append(" DeskIDBVSP2='");
                orderString.Append(DeskIDBVSP2);
                orderString.Append("'");
            }
            if (DeskIDBMF != null)
            {
                orderString.Append(" DeskIDBMF=" + DeskIDBMF);
            }
            if (DeskIDBMF2 != null)
            {
                orderString.Append(" DeskIDBMF2=" + DeskIDBMF2);
            }
            // These flags and the SpreadMethod and CompensateSigma values are written on every
            // call.
            orderString.Append(" Proclaim=" + PrintBool(Proclaim));
            orderString.Append(" AddDirects=" + PrintBool(AddDirects));
            orderString.Append(" InvertOnInterface=" + PrintBool(InvertOnInterface));
            orderString.Append(" UseLargerLotMargin=" + PrintBool(UseLargerLotMargin));
            orderString.Append(" RevertExec=" + PrintBool(revertExec));
            orderString.Append(" UseBVSPfee=" + PrintBool(UseBVSPfee));
            orderString.Append(" ResetVolume=" + PrintBool(ResetVolume));
            orderString.Append(" SpreadMethod=" + SpreadMethod.ToString());
            orderString.Append(" CompensateSigma=" + CompensateSigma.ToString());
            // CrossMethod.None is treated as the default and left out.
            if (CrossMethod != IxnoZa.Structures.CrossMethod.None)
            {
                orderString.Append(" CrossMethod=" + CrossMethod.ToString());
            }
            if (DistributeWeight)
            {
                orderString.Append(" DistributeWeight=" + PrintBool(DistributeWeight));
            }
            if (proclaim)
            {
                orderString.Append(" ProclaimExtraOrder=" + PrintBool(ProclaimExtraOrder));
            }
            if (KeepExtraOrder)
            {
                orderString.Append(" KeepExtraOrder=" + PrintBool(KeepExtraOrder));
            }
            if (keepAveragePrice)
            {
                orderString.Append(" keepAveragePrice=" + PrintBool(keepAveragePrice));
            }
            // This test is inverted: keepProclaim appears only when false, so its absence means it
            // is true.
            if (!keepProclaim)
            {
                orderString.Append(" KeepProclaim=" + PrintBool(keepProclaim));
            }
            if (UseOrderQtys)
            {
                orderString.Append(" UseorderQtys=" + PrintBool(UseOrderQtys));
            }
            // UseTQtys is always written, through its own ToString rather than PrintBool.
            orderString.Append(" UseTQtys=" + UseTQtys.ToString());
            if (TQtys != null && TQtys.Count != 0)
            {
                // TQtys and Weights are bracketed, with a space after every element. For example,
                // 3 and 4 give " TQtys=[3 4 ]".
                orderString.Append(" TQtys=[");
                for (int i = 0; i < TQtys.Count; ++i)
                {
                    orderString.Append(TQtys[i].ToString() + " ");
                }
                orderString.Append("]");
            }
            if (Weights != null && Weights.Count > 0)
            {
                orderString.Append(" Weights=[");
                for (int i = 0; i < Weights.Count; ++i)
                {
                    orderString.Append(Weights[i].ToString() + " ");
                }
                orderString.Append("]");
            }
            // 1 is the neutral multiplier and is left out.
            if (InterfaceMultiplier != 1)
            {
                orderString.Append(" InterfaceMultiplier=" + InterfaceMultiplier.ToString());
            }

            // The label and the flag text are appended in two steps, and the pair appears only
            // when the flag is true.
            if (RequiresAuthorizedUserApproval)
            {
                orderString.Append(" RequiresAuthorizedUserApproval=");
                orderString.Append(PrintBool(RequiresAuthorizedUserApproval));
            }
            if (RequiresApproval)
            {
                orderString.Append(" RequiresApproval=");
                orderString.Append(PrintBool(RequiresApproval));
            }
            if (AggressiveProclaim)
            {
                orderString.Append(" Agressiveproclaim=" + PrintBool(AggressiveProclaim));
            }
            if (MaintainPrice)
            {
                orderString.Append(" MaintainPrice=" + PrintBool(MaintainPrice));
            }
            if (ProclaimOnlyBestOffer)
            {
                orderString.Append(" ProclaimOnlyBestOffer=" + PrintBool(ProclaimOnlyBestOffer));
            }
            orderString.Append(" ParticipateOwnVolume=" + PrintBool(ParticipateOwnVolume));

            // These strings use IsNullOrEmpty, so unlike the null-only tests above, an empty
            // string is omitted too. Printed values are single-quoted.
            if (!String.IsNullOrEmpty(userText))
            {
                orderString.Append(" UserText='" + userText + "'");
            }
            if (!String.IsNullOrEmpty(userMemo))
            {
                orderString.Append(" UserMemo='" + userMemo + "'");
            }
            if (!String.IsNullOrEmpty(IPClient))
            {
                orderString.Append(" IPClient='" + IPClient + "'");
            }
            if (!String.IsNullOrEmpty(PushID))
            {
                orderString.Append(" PushID='" + PushID + "'");
            }
            // DateTime.MinValue marks the push expiry as unset.
            if (_pushExpireDateTime != DateTime.MinValue)
            {
                orderString.Append(" PushExpireDateTime=" + _pushExpireDateTime.ToString());
            }


            // These two timestamps go through PrintDateTime instead of the default DateTime text
            // used for the other timestamps.
            if (ChangeDateTime != DateTime.MinValue)
            {
                orderString.Append(" ChangeDateTime=" + PrintDateTime(ChangeDateTime));
            }
            if (CreateDateTime != DateTime.MinValue)
            {
                orderString.Append(" CreateDateTime=" + PrintDateTime(CreateDateTime));
            }

            // InterfaceQtyMultipliers is read without a null test and written as space-terminated
            // values.
            if (InterfaceQtyMultipliers.Count != 0)
            {
                orderString.Append(" InterfaceQtyMultipliers=");
                for (int i = 0; i < InterfaceQtyMultipliers.Count; ++i)
                {
                    orderString.Append(InterfaceQtyMultipliers[i].ToString() + " ");
                }
            }
            if (!String.IsNullOrEmpty(InterfaceInvisibleControls))
            {
                // The control list is wrapped in square brackets and followed by a space.
                orderString.Append("InterfaceInvisibleControls=[" + InterfaceInvisibleControls + "] ");
            }

            // NaN marks these tolerances as unset, so 0 is still printed.
            if (!Double.IsNaN(DifferenceTol2))
            {
                orderString.Append(" DifferenceTol2=" + DifferenceTol2.ToString());
            }
            if (!Double.IsNaN(RevertDifferenceTol))
            {
                orderString.Append(" RevertDifferenceTol=" + RevertDifferenceTol.ToString());
            }
            if (!Double.IsNaN(RevertDivisionTol))
            {
                orderString.Append(" RevertDivisionTol=" + RevertDivisionTol.ToString());
            }
            if (!Double.IsNaN(RevertDivisionTolOnLoss))
            {
                orderString.Append(" RevertDivisionTolOnLoss=" + RevertDivisionTolOnLoss.ToString());
            }
            if (!Double.IsNaN(RevertDifferenceTolOnLoss))
            {
                orderString.Append(" RevertDifferenceTolOnLoss=" + RevertDifferenceTolOnLoss.ToString());
            }
            if (!Double.IsNaN(RevertDivisionTolOnStop))
            {
                orderString.Append(" RevertDivisionTolOnStop=" + RevertDivisionTolOnStop.ToString());
            }
            if (!Double.IsNaN(RevertDifferenceTolOnStop))
            {
                orderString.Append(" RevertDifferenceTolOnStop=" + RevertDifferenceTolOnStop.ToString());
            }
            if (!Double.IsNaN(GainDifferenceTol))
            {
                orderString.Append(" GainDifferenceTol=" + GainDifferenceTol.ToString());
            }
            if (!Double.IsNaN(GainDivisionTol))
            {
                orderString.Append(" GainDivisionTol=" + GainDivisionTol.ToString());
            }
            // Only a positive SigmaTol2 is shown, so zero and negative values are dropped.
            if (SigmaTol2 > 0)
            {
                orderString.Append(" SigmaTol2=" + SigmaTol2.ToString());
            }

            // Every parameter is written as " Type=value", in the collection's order, after all
            // fixed fields. parameterValue must be non-null because IndexOf is called on it.
            foreach (StrategyParameter strategyParam in Parameters)
            {
                string printVal;
                // A value containing a space is wrapped in double quotes so its extent stays
                // clear: abc stays abc, while a b becomes "a b". Only the space character is
                // tested, so a value with a tab stays unquoted.
                if (strategyParam.parameterValue.IndexOf(' ') == -1)
                {
                    printVal = strategyParam.parameterValue;
                }
                else
                {
                    printVal = "\"" + strategyParam.parameterValue + "\"";
                }

                // The type is rendered through its own ToString, so the label is whatever that
                // returns for each parameter.
                orderString.Append(" " + strategyParam.parameterType.ToString() + "=" + printVal);
            }

            // The builder's contents become the final string in one copy.
            return orderString.ToString();
        }
    }
}
