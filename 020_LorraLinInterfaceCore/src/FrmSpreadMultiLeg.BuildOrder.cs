/*
 * Turns the multi-leg spread ticket's controls into a VirtualOrder and registers those controls as
 * multi-edit grid columns. BuildVirtualOrder starts from a copy of a previously loaded order, or
 * from a new one. It clears the per-leg lists, then walks the effective legs and appends an entry
 * to each list whose column is visible or when IsMultiEdit is set. After the legs it copies the
 * strategy-wide flags, times, tolerances, client and fee settings. InitMultiEdit names each
 * per-leg column as a field plus a zero-based leg index, such as "Qty2", and
 * OnMultiEditValueUpdated splits that index back off the column name. Method, Invert and the
 * enable properties read or set the underlying controls directly.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using static LorraLin.Interface.Core.FrmOrder;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Most scalar fields follow one pattern: they are written only when their panel is visible
        /// or IsMultiEdit is set. Otherwise they keep the value carried over from the loaded order,
        /// or the default of a new order. Several per-leg lists skip blank or zero entries, so a
        /// position in such a list need not match the leg's index in Symbols.
        /// </summary>
        VirtualOrder IOrderForm.BuildVirtualOrder( ExportOptions options )
        {
            // Read once and reused for the SwaptionsDI checks and for TargetStrategy near the end.
            UiStrategy strategy = Strategy;

            VirtualOrder order;

            // When editing a loaded order, the copy keeps every setting this method does not
            // touch. The per-leg lists are cleared so the loop below refills them from the current
            // controls instead of appending after the old entries. LotPrimes and MissLegPartials
            // are reset separately further down.
            if( _loadedVirtualOrder != null )
            {
                order = new VirtualOrder( _loadedVirtualOrder );

                order.Symbols.Clear();
                order.OrderSides.Clear();
                
                order.LegSymbols.Clear();
                order.LegSides.Clear();

                order.OrderQtys.Clear();
                order.FinancialLims.Clear();
                order.InterfaceQtyMultipliers.Clear();
                order.BookDepths.Clear();
                order.WorkDays.Clear();
                order.PriceLimits.Clear();
                order.JumpQtys.Clear();
                order.MissLegQtys.Clear();
                order.InterfaceQtyMultipliers.Clear();
                order.MaxVolumeParticipations.Clear();
                order.MinVolumeParticipations.Clear();
                order.UnderLyingIndices.Clear();
                order.Rates.Clear();
            }
            else
            {
                order = new VirtualOrder();
            }

            // These are snapshots of which leg columns are shown. Each one gates whether the
            // matching per-leg list is filled, unless IsMultiEdit forces the field in.
            bool incFinLim =  ucSymbolList.FinancialLimVisible;
            bool incQm =      ucSymbolList.QtyMultVisible;
            bool incWorkDays =    ucSymbolList.WorkDaysVisible;
            bool incWorkDays2 = ucSymbolList.WorkDays2Visible;
            bool incPrice =   ucSymbolList.PriceVisible;
            bool incMQtys =   ucSymbolList.MissLegQtysVisible;
            bool incJumpQty = ucSymbolList.JumpQtyVisible;
            bool incRates =   ucSymbolList.RatesVisible;
            bool incBookDepth = ucSymbolList.BookDepthVisible;
            bool incMissLegPartial =  ucSymbolList.MissLegPartialVisible;
            bool incMinParticipation = ucSymbolList.MinParticipationVisible;
            bool incMaxParticipation = ucSymbolList.MaxParticipationVisible;

            // Replaced on every call, so MissLegPartials values from the loaded order never
            // survive; only the legs read below fill it.
            order.MissLegPartials = new List<int>();

            bool hasExtraleg = false;

            // When the symbol list is disabled and multi-edit is off, no leg is read and every
            // per-leg list stays empty.
            if( ucSymbolList.Enabled || IsMultiEdit )
            {
                // Checked over all Legs, not only the effective ones. When any leg has an
                // underlying leg, every effective leg adds an UnderLyingIndices entry, with -1 for
                // a leg that has none, so the list stays aligned with Symbols. Example: legs A and
                // B, where B's underlying is A, give [-1, 0].
                hasExtraleg = ucSymbolList.Legs.Any( l => l.UnderlyingLeg != null );

                // Only the first NumEffectiveLegs entries are read here; the automatic extra leg
                // is added after the loop.
                for( int i = 0; i < ucSymbolList.NumEffectiveLegs; i++ )
                {
                    UcSymbolList.LegControls leg = ucSymbolList.Legs[i];

                    OrderSide ask = OrderSide.None;
                    // The combo text is stored untrimmed here, unlike the extra-leg path below,
                    // which trims it before checking.
                    order.Symbols.Add( leg.cmbSymbol.Text );

                    if( hasExtraleg )
                    {
                        int underlyingIndex = -1;

                        if( leg.UnderlyingLeg != null )
                        {
                            underlyingIndex = ucSymbolList.Legs.IndexOf( leg.UnderlyingLeg );
                        }

                        order.UnderLyingIndices.Add( underlyingIndex );
                    }

                    // Zero participations are skipped, so these two lists hold only the legs that
                    // have a value.
                    if( ( IsMultiEdit || incMaxParticipation ) && leg.nudMaxParticipation.Value != 0M )
                    {
                        order.MaxVolumeParticipations.Add( (float)leg.nudMaxParticipation.Value );
                    }
                    if( ( IsMultiEdit || incMinParticipation ) && leg.nudMinParticipation.Value != 0M )
                    {
                        order.MinVolumeParticipations.Add( (float)leg.nudMinParticipation.Value );
                    }
                    
                    // A side counts only when its radio button is both checked and visible; a
                    // checked but hidden button yields None. OrderSides gets exactly one entry per
                    // effective leg.
                    if( leg.rbtBuy.Checked && leg.rbtBuy.IsVisible() )
                    {
                        ask = OrderSide.Buy;
                    }
                    else if( leg.rbtSell.Checked && leg.rbtSell.IsVisible() )
                    {
                        ask = OrderSide.Sell;
                    }
                    else
                    {
                        ask = OrderSide.None;
                    }

                    order.OrderSides.Add( ask );

                    // Rollover info
                    _utils.AddRolloverLegs( leg.cmbSymbol.Text, ask, ref order );

                    // Text that cannot be parsed becomes 0, so a visible quantity field always
                    // contributes one entry.
                    if( IsMultiEdit || leg.nudQty.IsVisible() )
                    {
                        order.OrderQtys.Add( _utils.ParseLongOrDefault( leg.nudQty.Text, 0 ) );
                    }
                    
                    // NaN is the sentinel for empty or unparseable text, and the next check drops
                    // it instead of storing it.
                    float financialLim = _utils.ParseFloatOrDefault( leg.nudFinancialLim.Text, Single.NaN );

                    if( ( IsMultiEdit || incFinLim ) && !Single.IsNaN( financialLim ) )
                    {
                        order.FinancialLims.Add( financialLim );
                    }
                    
                    if( ( IsMultiEdit || incBookDepth ) && leg.cmbBookDepth.SelectedItem != null )
                    {
                        order.BookDepths.Add( OrderFormUtils.GetBookDepth( leg.cmbBookDepth ) );
                    }
                    
                    // Per-leg work days are skipped when SuppressAutoFields is set, when the value
                    // is 0, or for SwaptionsDI, which fills WorkDays with its own fixed layout
                    // after the loop. Unlike most fields, IsMultiEdit does not force this one in.
                    if( incWorkDays && ( options & ExportOptions.SuppressAutoFields ) == 0 && ( leg.nudWorkDays.Value > 0 && strategy != UiStrategy.SwaptionsDI ) )
                    {
                        order.WorkDays.Add( (int)leg.nudWorkDays.Value );
                    }
                    
                    // AddPriceToList gets both the target list and the control; a blank price text
                    // adds nothing.
                    if( ( IsMultiEdit || incPrice ) && !String.IsNullOrEmpty( leg.nudPrice.Text ) )
                    {
                        _utils.AddPriceToList( order.PriceLimits, leg.nudPrice );
                    }
                    
                    // JumpQtys and MissLegQtys get an entry for every leg whenever they are shown.
                    // Blank text becomes 0, so both lists stay one-to-one with the legs.
                    if( IsMultiEdit || incJumpQty )
                    {
                        order.JumpQtys.Add( _utils.ParseIntOrDefault( leg.nudJumpQty.Text, 0 ) );
                    }
                    
                    if( IsMultiEdit || incMQtys )
                    {
                        order.MissLegQtys.Add( _utils.ParseIntOrDefault( leg.nudMissLegQty.Text, 0 ) );
                    }
                    
                    if( IsMultiEdit || incMissLegPartial )
                    {
                        // Zero partials are left out, so MissLegPartials may be shorter than the
                        // number of legs.
                        if( leg.nudMissLegPartial.Value != 0 )
                        {
                            order.MissLegPartials.Add( (int)leg.nudMissLegPartial.Value );
                        }
                    }
                    
                    // Rates depend only on the column flag, with no multi-edit override. Text that
                    // cannot be parsed is stored as 0.
                    if( incRates && !String.IsNullOrEmpty( leg.txtRate.Text ) )
                    {
                        order.Rates.Add( _utils.ParseDouble( leg.txtRate.Text, 0 ) );
                    }
                    if( IsMultiEdit || incQm )
                    {
                        // Unparseable multiplier text stores -1.0 for this leg; the extra-leg path
                        // below uses 1 as its fallback instead.
                        order.InterfaceQtyMultipliers.Add( _utils.ParseDouble( leg.txtQtyMult.Text, -1.0 ) );
                    }
                }

                // The automatic extra leg is exported only for quick-order exports. It is the last
                // of NumLegs, and each of its fields is appended only when non-blank. Lists can
                // therefore end with one more entry than there are effective legs.
                if( ( options & ExportOptions.QuickOrderFields ) != 0 && ucSymbolList.AutomaticExtraLeg )
                {
                    UcSymbolList.LegControls leg = ucSymbolList.Legs[ucSymbolList.NumLegs - 1]; // Last leg

                    string symbol = leg.cmbSymbol.Text.Trim();

                    // A blank symbol, or one equal to SYMBOL_NULL in any letter case, is not
                    // added.
                    if( symbol.Length != 0 && !String.Equals( symbol, UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        order.Symbols.Add( leg.cmbSymbol.Text );
                    }

                    // If neither side button is checked and visible, the extra leg adds nothing to
                    // OrderSides.
                    if( leg.rbtBuy.Checked && leg.rbtBuy.IsVisible() )
                    {
                        order.OrderSides.Add( OrderSide.Buy );
                    }
                    else if( leg.rbtSell.Checked && leg.rbtSell.IsVisible() )
                    {
                        order.OrderSides.Add( OrderSide.Sell );
                    }
                    
                    // Requires non-blank text and a visible control; multi-edit does not override
                    // this one.
                    if( leg.nudQty.Text.Trim().Length != 0 && leg.nudQty.IsVisible() )
                    {
                        order.OrderQtys.Add( _utils.ParseLongOrDefault( leg.nudQty.Text, 0 ) );
                    }
                    
                    if( ( IsMultiEdit || incFinLim ) && leg.nudFinancialLim.Text.Trim().Length != 0 )
                    {
                        order.FinancialLims.Add(_utils.ParseFloatOrDefault(leg. nudFinancialLim.Text, Single.NaN ) );
                    }
                    
                    // Gated on the combo's own visibility rather than on the book-depth column
                    // flag used in the main loop.
                    if( IsMultiEdit || leg.cmbBookDepth.IsVisible() )
                    {
                        order.BookDepths.Add( OrderFormUtils.GetBookDepth( leg.cmbBookDepth ) );
                    }
                    
                    if( ( IsMultiEdit || incQm ) && leg.txtQtyMult.Text.Trim().Length != 0 )
                    {
                        // For this leg, unparseable multiplier text falls back to 1.
                        order.InterfaceQtyMultipliers.Add( _utils.ParseDouble( leg.txtQtyMult.Text, 1 ) );
                    }
                    
                    if( ( IsMultiEdit || incJumpQty ) && leg.nudJumpQty.Text.Trim().Length != 0 )
                    {
                        order.JumpQtys.Add( _utils.ParseIntOrDefault( leg.nudJumpQty.Text, 0 ) );
                    }
                    
                    if( ( IsMultiEdit || incMQtys ) && leg.nudMissLegQty.Text.Trim().Length != 0 )
                    {
                        order.MissLegQtys.Add( _utils.ParseIntOrDefault( leg.nudMissLegQty.Text, 0 ) );
                    }
                }
            }

            // SwaptionsDI stores four work-day values in a fixed order: leg 0 WorkDays, leg 2
            // WorkDays, leg 0 WorkDays2, leg 2 WorkDays2. Example: leg 0 = 21/42 and leg 2 = 63/84
            // give [21, 63, 42, 84]. The loop above never adds work days for this strategy, so
            // these are the only entries.
            if( strategy == UiStrategy.SwaptionsDI )
            {
                // With fewer than three legs the error is logged and WorkDays stays empty;
                // building the order continues.
                if( ucSymbolList.Legs.Count >= 3 )
                {
                    order.WorkDays.Add( (int)ucSymbolList.Legs[0].nudWorkDays.Value );
                    order.WorkDays.Add( (int)ucSymbolList.Legs[2].nudWorkDays.Value );
                    order.WorkDays.Add( (int)ucSymbolList.Legs[0].nudWorkDays2.Value );
                    order.WorkDays.Add( (int)ucSymbolList.Legs[2].nudWorkDays2.Value );

                    //remover dias uteis da nota de DI
                    UcSymbolList.LegControls leg = ucSymbolList.Legs[1];
                    // The middle leg's work-day control is only affected when both work-day
                    // columns are shown.
                    if( ucSymbolList.WorkDaysVisible && ucSymbolList.WorkDays2Visible )
                    {
                        _utils.UnconfigureWorkDaysCtrl( leg.cmbSymbol, leg );
                    }
                }
                else
                {
                    Log.Error( "Multileg Ticket - WorkDays won't be saved, not enough legs: {0}", ucSymbolList.Legs.Count );
                }
            }

            // The order's strategy comes from the UI strategy read at the top, not from the loaded
            // order.
            order.TargetStrategy = Utils.FromUiStrategy( strategy );

            // Hidden and not multi-edit means CompensateSigma keeps its copied or default value.
            if( IsMultiEdit || flpCompensateCoef.IsVisible() )
            {
                order.CompensateSigma = chkCompensateCoef.Checked;
            }

            // Proclaim, AddDirects and ForceCompletion are always written, whatever the
            // visibility.
            order.Proclaim = chkProclaim.Checked;
            order.AddDirects = chkAddDirects.Checked;

            if( IsMultiEdit || flpProclaimExtraOrder.IsVisible() )
            {
                order.ProclaimExtraOrder = chkProclaimExtraOrder.Checked;
            }
            if( IsMultiEdit || flpKeepExtraOrder.IsVisible() )
            {
                order.KeepExtraOrder = chkKeepExtraOrder.Checked;
            }

            if( IsMultiEdit || flpMaxReplacement.IsVisible() )
            {
                order.MaxReplacement = _utils.ParseIntOrDefault( txtMaxReplacement.Text, 0 );
            }

            // Set from the combo here; LotPrimes overwrites it with DifferenceMarket near the end.
            order.SpreadMethod = Method;

            if( IsMultiEdit || flpUseLargerLotMargin.IsVisible() )
            {
                order.UseLargerLotMargin = chkUseLargerLotMargin.Checked;
            }
            if( IsMultiEdit || flpFollowProclaim.IsVisible() )
            {
                order.FollowProclaim = chkFollowProclaim.Checked;
            }

            order.ForceCompletion = chkForceCompletion.Checked;

            if( IsMultiEdit || flpAddSameBuySellPs.IsVisible() )
            {
                order.AddSameBuySellPs = chkAddSameBuySellPs.Checked;
            }
            
            if( IsMultiEdit || flpAggressiveProclaim.IsVisible() )
            {
                order.AggressiveProclaim = chkAggressiveProclaim.Checked;
            }

            // Written only when the robot client reports protocol version 83 or later; otherwise
            // the field keeps its prior value.
            if( ClientManager.RobotClient.ProtocolVersion >= 83 )
            {
                order.NotCancelProclaimOffer = chkNotCancelProclaimOffer.Checked;
            }

            // A disabled checkbox leaves OnlyTopOffer untouched, even in multi-edit.
            if( chkOnlyTopOffer.Enabled )
            {
                if( IsMultiEdit || flpOnlyTopOffer.IsVisible() )
                {
                    order.OnlyTopOffer = chkOnlyTopOffer.Checked;
                }
            }

            if( IsMultiEdit || flpIgnoreTunnel.IsVisible() )
            {
                order.IgnoreTunnel = chkIgnoreTunnel.Checked;
            }

            if( IsMultiEdit || flpSuspendSpreadClose.IsVisible() )
            {
                order.SuspendSpreadClose = chkSuspendSpreadClose.Checked;
            }

            // Start and end times are always copied from the pickers.
            order.StartTime = dtpStartTime.Value;
            order.Endtime = dtpEndTime.Value;

            if( _suspendTimeVisible )
            {
                // A suspend time of exactly 00:00:00 counts as "no suspend time", and SuspendTime
                // is then left as it was.
                if( dtpSuspendTime.Value.TimeOfDay.Ticks != 0 )
                {
                    order.SuspendTime = dtpSuspendTime.Value;
                }
            }

            // EndDayTime is read from _timeUpdate only after this Export call.
            _timeUpdate.Export( order, options );

            if( IsMultiEdit || dtpEndDate.IsVisible() )
            {
                order.EndDayTime = _timeUpdate.EndDayTime;
            }

            // Blank interval text leaves SpreadCloseInterval untouched, even in multi-edit;
            // unparseable text stores 0.
            if( txtSpreadCloseInterval.Text.Trim().Length != 0 )
            {
                if( IsMultiEdit || txtSpreadCloseInterval.IsVisible() )
                {
                    order.SpreadCloseInterval = _utils.ParseIntOrDefault( txtSpreadCloseInterval.Text, 0 );
                }
            }

            // Written only from protocol version 55.
            if( ClientManager.RobotClient.ProtocolVersion >= 55 )
            {
                if( IsMultiEdit || flpExecOnlyOnPrice.IsVisible() )
                {
                    order.ExecOnlyOnPrice = chkExecOnlyOnPrice.Checked;
                }
            }

            // Invert reads the checkbox's Checked state even when it is disabled. The sign and
            // reciprocal changes below therefore apply whenever it is ticked.
            bool invert = Invert;

            SpreadMethod method = Method;

            // InvertOnInterface is set only for the listed methods, and only when the checkbox is
            // enabled or _longSymbolIsSell holds. DifferenceLimit is not among them.
            if( chkInvert.Enabled || _longSymbolIsSell )
            {
                switch( method )
                {
                    case SpreadMethod.DifferenceMarket:
                    case SpreadMethod.Bayesian:
                    case SpreadMethod.CompositionOfLotsSalesMargins:
                    case SpreadMethod.ImpliedRate:
                    case SpreadMethod.LotPrimes:
                    case SpreadMethod.Division:
                    case SpreadMethod.Ratio:
                        order.InvertOnInterface = invert;
                        break;
                }
            }

            double coef;

            // The coefficient goes to exactly one tolerance. Division with invert stores the
            // reciprocal: 2.0 becomes DivisionTol 0.5, and a 0 becomes positive infinity. Any
            // other method with invert negates it: 1.5 becomes DifferenceTol -1.5. The tolerance
            // that is not written keeps its prior value.
            if( txtCoef.Text != null && txtCoef.Text.Trim().Length != 0 && txtCoef.IsVisible() )
            {
                coef = _utils.ParseDouble( txtCoef.Text, 0 );

                switch( method )
                {
                    case SpreadMethod.Division:
                        if( invert )
                        {
                            coef = 1.0 / coef;
                        }
                        order.DivisionTol = coef;
                        break;

                    default:
                        if( invert )
                        {
                            coef = -coef;
                        }
                        order.DifferenceTol = coef;
                        break;
                }
            }
            else
            {
                // With no usable coefficient, both tolerances are set to double.MinValue and
                // SigmaTol to float.MinValue, and the three sigma parameters are removed from the
                // order.
                order.DifferenceTol = double.MinValue;
                order.DivisionTol = double.MinValue;

                order.SigmaTol = float.MinValue;
                order.RemoveParameter( StrategyParameterType.SigmaStopDelta );
                order.RemoveParameter( StrategyParameterType.SigmaLimitDelta );
                order.RemoveParameter( StrategyParameterType.SigmaOffer );
            }

            // Uses Visible rather than IsVisible, and has no multi-edit override; unparseable text
            // stores NaN.
            if( txtCoef2.Enabled && txtCoef2.Visible )
            {
                order.DifferenceTol2 = _utils.ParseDouble( txtCoef2.Text, double.NaN );
            }

            IFormatProvider ainvariant = im.Get<IFormatProvider>();
            
            // Reset on every build, so revert tolerances from a loaded order never carry over when
            // the field is hidden.
            order.RevertDivisionTol = double.NaN;
            order.RevertDifferenceTol = double.NaN;

            // The revert tolerance goes through the Inversible setter for its method family.
            // ImpliedRate and Ratio match neither case, so both revert tolerances stay NaN for
            // them.
            if( RevertTolVisible )
            {
                String streTol = txtRevertTol.Text;

                coef = _utils.ParseDouble( streTol, double.NaN );

                switch( method )
                {
                    case SpreadMethod.DifferenceMarket:
                    case SpreadMethod.DifferenceLimit:
                    case SpreadMethod.Bayesian:
                    case SpreadMethod.CompositionOfLotsSalesMargins:
                    case SpreadMethod.LotPrimes:
                        order.InversibleRevertDifferenceTol = coef;
                        break;
                    case SpreadMethod.Division:
                        order.InversibleRevertDivisionTol = coef;
                        break;
                }
            }

            // Stop, loss and revert-on values are reset first. The switch below then sets only
            // what the visible controls provide, so no stop setting survives from a loaded order.
            order.StopDivisionTol = 0;
            order.LossDivisionTol = 0;

            order.RevertDivisionTolOnLoss = double.NaN;
            order.RevertDivisionTolOnStop = double.NaN;

            // For Difference
            order.StopDifferenceTol = null;
            order.LossDifferenceTol = 0;

            order.RevertDifferenceTolOnLoss = double.NaN;
            order.RevertDifferenceTolOnStop = double.NaN;

            // Both stop inputs become NaN when blank or unparseable.
            double stopCoefTrigger = _utils.ParseDouble( txtStopCoefTrigger.Text, double.NaN);
            double stopCoefSend = _utils.ParseDouble( txtStopCoefSend.Text, double.NaN );

            // The trigger field feeds the "Stop" or "OnStop" value, and the send field feeds the
            // "Loss" or "OnLoss" value. RevertTolVisible picks the revert-on pair over the plain
            // pair. For the difference family a NaN input is skipped, leaving the reset value.
            // Division assigns the parsed values even when they are NaN. LotPrimes, ImpliedRate
            // and Ratio set nothing here.
            switch( method )
            {
                case SpreadMethod.DifferenceMarket:
                case SpreadMethod.DifferenceLimit:
                case SpreadMethod.Bayesian:
                case SpreadMethod.CompositionOfLotsSalesMargins:
                    if( RevertTolVisible )
                    {
                        if( IsMultiEdit || ( flpStopCoefTrigger.IsVisible() && flpStopCoefSend.IsVisible() ) )
                        {
                            if( !double.IsNaN( stopCoefTrigger ) )
                                order.InversibleRevertDifferenceTolOnStop = stopCoefTrigger;
                            if( !double.IsNaN( stopCoefSend ) )
                                order.InversibleRevertDifferenceTolOnLoss = stopCoefSend;
                        }
                    }
                    else
                    {
                        if( IsMultiEdit || ( flpStopCoefTrigger.IsVisible() && flpStopCoefSend.IsVisible() ) )
                        {
                            if( !double.IsNaN( stopCoefTrigger ) )
                            {
                                order.InversibleStopDifferenceTol = stopCoefTrigger;
                            }

                            if( !double.IsNaN( stopCoefSend ) )
                            {
                                order.InversibleLossDifferenceTol = stopCoefSend;
                            }
                        }
                    }
                    break;
                case SpreadMethod.Division:
                    if( RevertTolVisible )
                    {
                        if( IsMultiEdit || ( flpStopCoefTrigger.IsVisible() && flpStopCoefSend.IsVisible() ) )
                        {
                            order.InversibleRevertDivisionTolOnStop = stopCoefTrigger;
                            order.InversibleRevertDivisionTolOnLoss = stopCoefSend;
                        }
                    }
                    else
                    {
                        if( IsMultiEdit || ( flpStopCoefTrigger.IsVisible() && flpStopCoefSend.IsVisible() ) )
                        {
                            order.InversibleStopDivisionTol = stopCoefTrigger;
                            order.InversibleLossDivisionTol = stopCoefSend;
                        }
                    }
                    break;
            }

            if( flpSpreadStopInterval.IsVisible() )
            {
                // Defaults to 3 when the text cannot be parsed. Negative values, or a protocol
                // without the SpreadStopInterval feature, leave the field unset.
                int spreadStopInterval = _utils.ParseIntOrDefault( txtSpreadStopInterval.Text, 3 );

                if( spreadStopInterval >= 0 && ProtocolFeatures >= EFMsgs.Version.Features.SpreadStopInterval )
                {
                    order.SpreadStopInterval = spreadStopInterval;
                }
            }

            // The client account is written into the order through the ref parameter.
            if( cmbClient.Enabled )
            {
                _utils.GetClientAccount( cmbClient, ref order );
            }

            if( cmbClient2.Enabled )
            {
                if( IsMultiEdit || cmbClient2.IsVisible() )
                {
                    _utils.GetClientAccount2( cmbClient2, ref order );
                }
            }

            // PartialQty, MinQty and MaxExposure need their control enabled, then visible or
            // multi-edit. Unparseable text stores 0.
            if( nudPartialQty.Enabled )
            {
                if( IsMultiEdit || nudPartialQty.IsVisible() )
                {
                    order.PartialQty = _utils.ParseIntOrDefault( nudPartialQty.Text, 0 );
                }
            }

            if( nudMinQty.Enabled )
            {
                if( IsMultiEdit || nudMinQty.IsVisible() )
                {
                    order.MinQty = _utils.ParseIntOrDefault( nudMinQty.Text, 0 );
                }
            }

            // Gated only on Visible, with no multi-edit override.
            if( txtChangeInterval.Visible )
            {
                order.ChangeInterval = _utils.ParseIntOrDefault( txtChangeInterval.Text, 0 );
            }

            if( txtMaxExposure.Enabled )
            {
                if( IsMultiEdit || txtMaxExposure.IsVisible() )
                {
                    order.MaxExposure = _utils.ParseIntOrDefault( txtMaxExposure.Text, 0 );
                }
            }

            if( txtFirstTradeAsLimPrice.Visible )
            {
                if( txtFirstTradeAsLimPrice.Text.Trim().Length != 0 )
                {
                    // The entered value is scaled by 0.01, so typing 25 stores 0.25. Unparseable
                    // text stays NaN after scaling, and blank text stores NaN directly.
                    order.FirstTradeAsLimPrice = _utils.ParseFloatOrDefault( txtFirstTradeAsLimPrice.Text, float.NaN ) * 0.01f;
                }
                else
                {
                    order.FirstTradeAsLimPrice = float.NaN;
                }
            }

            // Fee fields are exported only from protocol version 31. One checkbox drives both
            // UseBVSPfee and UseBVSPBrokerage.
            if( ClientManager.RobotClient.ProtocolVersion >= 31 )
            {
                if( txtBvspFee.Visible )
                {
                    order.BVSPfee = _utils.ParseDoubleOrMinValue( txtBvspFee.Text );
                }
                if( txtBvspBrokerageDeduction.Visible )
                {
                    order.BVSPBrokerageDeduction = _utils.ParseDoubleOrMinValue( txtBvspBrokerageDeduction.Text );
                }
                if( chkCalculateBvspBrokerage.Visible )
                {
                    order.UseBVSPfee = chkCalculateBvspBrokerage.Checked;
                    order.UseBVSPBrokerage = chkCalculateBvspBrokerage.Checked;
                }
            }

            // LotPrimes is sent as DifferenceMarket with UseLotPrimes set. The earlier switches
            // still saw LotPrimes, because they used the local method. Each effective leg adds one
            // LotPrimes entry, 0 for a missing or blank multiplier. Example: "1", "", "-2.5" give
            // [1, 0, -2.5].
            if( Method == SpreadMethod.LotPrimes )
            {
                order.LotPrimes.Clear();
                order.SpreadMethod = SpreadMethod.DifferenceMarket;
                order.UseLotPrimes = true;

                for( int i = 0; i < ucSymbolList.NumEffectiveLegs; i++ )
                {
                    ComboBox mult = multilegFormula.GetCmbMultiplier( i + 1, 0 ); // comboboxes are 1-based
                    if( mult != null && !StringUtils.IsNullOrWhiteSpace( mult.Text ) )
                    {
                        double lp;
                        // This TryParse overload uses the current culture, so the decimal
                        // separator must match the user's locale.
                        if( !double.TryParse( mult.Text, out lp ) )
                        {
                            // Throwing here aborts the whole build, and no order is returned.
                            throw new InvalidOperationException( "Could not parse '" + mult.Text + "' as a floating point number when creating/changing Robot Order." );
                        }

                        order.LotPrimes.Add( lp );
                    }
                    else
                    {
                        order.LotPrimes.Add( 0 );
                    }
                }
            }

            return order;
        }

        /// <summary>
        /// TwapMultileg is the only strategy that rejects multi-edit.
        /// </summary>
        public override bool IsMultiEditSupported()
        {
            if( Strategy == UiStrategy.TwapMultileg )
                return false;

            return true;
        }

        /// <summary>
        /// Column names pair a field with a zero-based leg index, while the headers show the index
        /// plus one. Legs must hold at least sideCount entries, or the indexing throws. The method
        /// always returns true.
        /// </summary>
        public override bool InitMultiEdit( IMultiEdit multiEdit )
        {
            // The AutoQtyCalculation column at the end is registered outside this timing scope.
            using( MultilevelStopwatch.StartGuardian( Utils.Stopwatch, "FrmSpreadMultiLeg.InitMultiEdit()" ) )
            {
                InitControlNames();

                // Only VoMultiEditItem instances get the value-update handler; other IMultiEdit
                // implementations are registered without it.
                VoMultiEditItem voitem = multiEdit as VoMultiEditItem;

                if( voitem != null )
                {
                    voitem.ValueUpdated += OnMultiEditValueUpdated;
                }

                if( multiEdit.IsMasterMultiEdit )
                {
                    ucSymbolList.Enabled = false;  //Multiedit of legs is considered too problematic.
                }

                // When replacing, one leg past NumEffectiveLegs is included: two effective legs
                // give indices 0 to 2.
                int sideCount = ParentFrmOrder
                                .IsReplacing
                                ? ucSymbolList.NumEffectiveLegs + 1
                                : ucSymbolList.NumEffectiveLegs;
                
                // Columns are registered field by field, symbols for every leg first, rather than
                // leg by leg.
                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];

                    // The "Symbol" + index name is what OnMultiEditValueUpdated parses back:
                    // "Symbol1" is leg index 1, shown as "Symbol 2".
                    multiEdit.AddColumnControl( controls.cmbSymbol,
                                                "Symbol" + i,
                                                Resources.Symbol + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];

                    // Sides go through the parent form, with a 1-based suffix string instead of a
                    // zero-based column name.
                    ParentFrmOrder.InitMultiEditSide( controls.rbtBuy,
                                                              controls.rbtSell,
                                                              ( i + 1 ).ToString() );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];

                    multiEdit.AddColumnControl( controls.nudQty,
                                                "Qty" + i,
                                                Resources.Quantity4 + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];
                    multiEdit.AddColumnControl( controls.nudPrice,
                                                "Price" + i,
                                                Resources.Price.FromControlText() + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];
                    
                    multiEdit.AddColumnControl( controls.cmbBookDepth, 
                                                "BookDepth" + i,
                                                Resources.BookDepthAbrev12 + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];

                    multiEdit.AddColumnControl( controls.nudWorkDays,
                                                "WorkDays" + i,
                                                Resources.WorkDaysAbrev8 + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];
                    
                    multiEdit.AddColumnControl( controls.nudJumpQty,
                                                "JumpQty" + i,
                                                Resources.JumpQtyTitle12 + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                for( int i = 0; i < sideCount; i++ )
                {
                    UcSymbolList.LegControls controls = ucSymbolList.Legs[i];
                                        
                    multiEdit.AddColumnControl( controls.nudMissLegQty,
                                                "MissLegQty" + i,
                                                Resources.MissLegQty8 + " " + ( i + 1 ),
                                                MultiEditOptions.UseTextBox );
                }

                // Strategy-wide fields each get a single column with no index suffix, so the
                // handler below parses no index from them.
                multiEdit.AddColumnControl( txtCoef, "Tolerance", Resources.Coefficient, MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( txtCoef2, "Difference2", lblCoef2.Text, MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( txtMaxReplacement, "MaxReplacement", Resources.MaxReplacementTitle, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( nudPartialQty, "PartialQty", lblPartialQty.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( txtSpreadCloseInterval, "SpreadCloseInterval", lblSpreadCloseInterval.Text, MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( chkProclaim, "Proclaim", Resources.PlacingBidAsk, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkUseLargerLotMargin, "UseLargerLotMargin", lblUseLargerLotMargin.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkProclaimExtraOrder, "ProclaimExtraOrder", lblProclaimExtraOrder.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkKeepExtraOrder, "KeepExtraOrder", lblKeepExtraOrder.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkFollowProclaim, "FollowProclaim", lblFollowProclaim.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkExecOnlyOnPrice, "ExecOnlyOnPrice", lblExecOnlyOnPrice.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkOnlyTopOffer, "OnlyTopOffer", lblOnlyTopOffer.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkInvert, "Invert", lblInvert.Text, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( chkCompensateCoef, "CompensateCoef", lblCompensateCoef.Text, MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( dtpStartTime, "StartTime", Resources.StartTimeTitle, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( dtpSuspendTime, "SuspendTime", Resources.SuspendTimeTitle, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( dtpEndTime, "EndTime", Resources.EndTimeTitle, MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( cmbClient, "Client", Resources.Client, MultiEditOptions.UseTextBox );
                multiEdit.AddColumnControl( cmbClient2, "Client2", Resources.Client + " 2", MultiEditOptions.UseTextBox );

                multiEdit.AddColumnControl( cmbMaxTimeSpan, "MaxTimeSpan", Resources.MaxTimeSpan, MultiEditOptions.UseTextBox );
            }

            // This column is the only one registered with both the TextBox and CheckBox options.
            multiEdit.AddColumnControl( _txtAutoQtyCalculation, "AutoQtyCalculation", "AutoQtyCalculation", MultiEditOptions.UseTextBox | MultiEditOptions.UseCheckBox );

            return true;
        }

        /// <summary>
        /// Splits a trailing run of digits off the column name by scanning back from the end.
        /// "MissLegQty12" becomes "MissLegQty" with index 12. "Tolerance" ends in a letter, so it
        /// breaks at once with index -1. A name made only of digits never hits a non-digit and
        /// stays whole, with index -1.
        /// </summary>
        private void OnMultiEditValueUpdated( object sender, MultiEditColumn mec )
        {
            int index = -1;
            string columnName = mec.Name;

            for( int j = columnName.Length - 1; j >= 0; j-- )
            {
                if( !char.IsNumber( columnName[j] ) )
                {
                    if( j != columnName.Length - 1 )
                    {
                        // we got the number in the column name
                        index = Int32.Parse( columnName.Substring( j + 1 ), CultureInfo.InvariantCulture );
                        columnName = columnName.Substring( 0, j + 1 );
                        break;
                    }
                    else
                    {
                        // it is not a column with a number, stop everything
                        break;
                    }
                }
            }

            if( columnName == "Symbol" )
            {
                // The index is checked against Legs.Count before that leg is read.
                if( ucSymbolList.Legs.Count > index )
                {
                    UcSymbolList.LegControls legControls = ucSymbolList.Legs[index];
                    SymbolType type = legControls.cmbSymbol.SymbolType;
                }
            }
        }

        /// <summary>
        /// After a multi-edit row is inserted, auto work days are refreshed for each effective leg
        /// first. Then the estimated coefficient, the suggested quantities and the strategy values
        /// are recomputed, in that order.
        /// </summary>
        public override void NotifyMultiEditRowInserted()
        {
            for( int i = 0; i < ucSymbolList.NumEffectiveLegs; i++ )
            {
                UcSymbolList.LegControls controls = ucSymbolList.Legs[i];

                ComboBox symbol = controls.cmbSymbol;

                _utils.UpdateAutoWorkDays( symbol, controls.nudWorkDays );
            }

            UpdateEstCoef();

            CheckSuggestQtys();

            UpdateStrategyValues( true );
        }

        /// <summary>
        /// Reports only the Checked state, never whether the checkbox is enabled.
        /// </summary>
        internal bool Invert
        {
            get
            {
                bool invert = chkInvert.Checked;
                return invert;
            }
        }

        /// <summary>
        /// The getter reports only the picker's state; the setter switches the label, the
        /// execution-start checkbox and the picker together.
        /// </summary>
        internal bool StartTimeEnabled
        {
            get
            {
                return dtpStartTime.Enabled;
            }
            set
            {
                lblStartTime.Enabled = value;
                chkUseExecutionStartTime.Enabled = value;
                dtpStartTime.Enabled = value;
            }
        }

        internal bool EndTimeEnabled
        {
            get
            {
                // True when either the picker or its checkbox is enabled; the setter always sets
                // both to the same value.
                return ( dtpEndTime.Enabled || chkEndTime.Enabled );
            }
            set
            {
                dtpEndTime.Enabled = value;
                chkEndTime.Enabled = value;
            }
        }

        /// <summary>
        /// The getter reports only the date picker; the setter switches the checkbox and the picker
        /// together.
        /// </summary>
        internal bool EndDateEnabled
        {
            get
            {
                return dtpEndDate.Enabled;
            }
            set
            {
                chkEndDate.Enabled = value;
                dtpEndDate.Enabled = value;
            }
        }

        private SpreadMethod Method
        {
            get
            {
                // The explicit cast throws if the combo holds an item of another type. No
                // selection yields SpreadMethod.None.
                DataItem<SpreadMethod> item = (DataItem<SpreadMethod>)cmbMethod.SelectedItem;

                if( item != null )
                {
                    return item.Value;
                }

                return SpreadMethod.None;
            }
            set
            {
                DataItem<SpreadMethod>.SetSelectedItem( cmbMethod, value );
            }
        }

        /// <summary>
        /// Always returns the constant 0.0050; nothing in the form changes it.
        /// </summary>
        protected double BvspBrokerage
        {
            get
            {
                return 0.0050;
            }
        }
    }
}
