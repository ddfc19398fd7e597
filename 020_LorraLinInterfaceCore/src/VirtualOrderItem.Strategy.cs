/*
 * Turns one virtual order record (_vo) and its execution snapshot (_ve) into strings and nullable
 * values that the order grid shows as columns and tooltips. A missing record or snapshot usually
 * yields an empty string, null, or a sentinel such as double.MinValue rather than an error. Many
 * per-leg values pick their leg through _symbolIndex, which indexes the order's Symbols and
 * PriceLimits lists. A few members hold view state: the leg-visibility setters and LastHops store
 * values, and ShowShortLegs also pushes its value to DataManager.VirtualOrderMapper.
 * StartSniperQty, StartSniperPx and ExecCoef recompute cached fields on demand the first time they
 * are read.
 */
namespace LorraLin.Interface.Core
{
    using LorraLin.Interface.Core.Feeding;
    using LorraLin.Interface.Core.Orders;
    using LorraLin.Interface.Core.Properties;
    using LorraLin.Interface.Core.Robot.Strategy;
    using LorraLin.Common;
    using LorraLin.Common.Containers;
    using LorraLin.Common.Interfaces;
    using LorraLin.Common.UI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Telerik.WinControls.UI;
    using Structures = IxnoZa.Structures;

    /// <summary>
    /// Item da lista de ordens virtuais que estão correndo no sniper.
    /// </summary>
    internal partial class VirtualOrderItem : VirtualOrderOrCompositeItem, IVirtualOrderItem, IUiOrder, IVisibleInControl, IActionListProvider
    {
        /// <summary>
        /// Valor da participação no mercado.
        /// </summary>
        public float? MarketParticipationValue
        {
            // Gives the confirmed accumulated quantity as a percentage of the market accumulated
            // quantity. It returns null when the market quantity is missing or zero, so there is
            // never a division by zero. For example, 250 confirmed against 1000 in the market
            // gives 25.
            get
            {
                var mq = MarketAccumQtyValue;
                if (mq == null || mq.Value == 0)
                    return null;
                return ConfAccumQtyValue.Value * 100f / mq.Value;
            }
        }

        private string PriceTagName
        {
            get
            {
                // Starts as true only when the order has at least one symbol, so an empty symbol
                // list ends as "preço". The aggregate result symbol is skipped, and any other
                // symbol whose security is not priced in points turns the flag off.
                var inPts = _vo.Symbols.Count != 0;
                foreach (var sym in _vo.Symbols)
                {
                    if (string.Compare(sym, RESULT_SYMBOL, true) == 0)
                        continue;

                    // The lookup goes through GetSecurityOrDefault, so an unknown symbol still
                    // gets a security object whose IsPxInPoints decides the label.
                    var sec = DataManager.GetSecurityOrDefault(sym);
                    if (!sec.IsPxInPoints)
                        inPts = false;
                }
                if (inPts)
                    return "pontos";
                return "preço";
            }
        }

        /// <summary>
        /// Estratégia de execução.
        /// </summary>
        public string StrategyName
        {
            get
            {
                // Returns an empty string when there is no order record, so the grid can bind
                // before the order arrives.
                if (_vo == null)
                    return "";
                Structures.StrategyAlgorithm cod = _vo.TargetStrategy;
                // Spread and multileg strategies show the strategy name followed by " - " and the
                // short name of the spread method. All other strategies use the plain name for the
                // whole order.
                if (Utils.IsSpreadOrMultileg(UiStrategy))
                    return Utils.GetStrategyName(cod, true) + " - " + Utils.GetSpreadMethodShortName(_vo.SpreadMethod);
                return Utils.GetStrategyName(_vo);
            }
        }

        /// <summary>
        /// Parâmetros da estratégia de execução.
        /// </summary>
        public string StrategyParams
        {
            get
            {
                if (_vo == null)
                    return "";
                // Builds the compact parameter column. Every fragment starts with a space, so the
                // result begins with a space whenever anything at all is printed.
                var sb = new StringBuilder(16);
                Structures.VirtualOrder vo = _vo;
                if (_vo.Proclaim)
                    sb.AppendFormat(" ({0})", Resources.PostAbrev2);
                // Only the two deep strategies and FrontRunning get extra flags here. Every other
                // strategy skips straight to the common flags that follow.
                switch (_vo.TargetStrategy)
                {
                    case Structures.StrategyAlgorithm.DeepingAutomatico:
                    case Structures.StrategyAlgorithm.AggressiveDeep:
                    {
                        if (_vo.ExecOnlyOnPrice)
                            sb.Append(" (WL)");
                        // The sigma compensation flag and the larger-lot margin flag combine into
                        // one mutually exclusive tag: both set give (CCL), sigma alone gives (CC),
                        // and lot margin alone gives (CL).
                        if (_vo.CompensateSigma == true && _vo.UseLargerLotMargin == true)
                            sb.Append(" (CCL)");
                        else if (_vo.CompensateSigma == true)
                            sb.Append(" (CC)");
                        else if (_vo.UseLargerLotMargin == true)
                            sb.Append(" (CL)");
                        if (_vo.ProclaimExtraOrder == true)
                            sb.Append(" (MP)");
                        if (_vo.InvertOnInterface)
                            sb.Append(" (In)");
                        // DeepingAutomatico in proclaim mode shows its two separate book depths.
                        // In every other case a non-empty BookDepths list is shown as a
                        // comma-separated list, for example " (bookD:1,3)".
                        if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico && _vo.Proclaim == true)
                        {
                            sb.Append(" (dB" + _vo.BookDepth1.ToString() + ")");
                            sb.Append(" (dS" + _vo.BookDepth2.ToString() + ")");
                        }
                        else if (_vo.BookDepths.Count != 0)
                        {
                            sb.Append(" (bookD:");
                            for (int i = 0; i < _vo.BookDepths.Count; i++)
                            {
                                if (i != 0)
                                    sb.Append(',');
                                sb.Append(_vo.BookDepths[i]);
                            }
                            sb.Append(")");
                        }
                        break;
                    }
                    case Structures.StrategyAlgorithm.FrontRunning:
                    {
                        // The (In) tag appears when the inversion flag matches the buy side. So a
                        // buy order shows it when it is inverted, and a sell order shows it when
                        // it is not.
                        if (_vo.InvertOnInterface == (_vo.OrderSide == Structures.OrderSide.Buy))
                            sb.Append(" (In)");
                        break;
                    }
                }
                if (_vo.ForceCompletion == true)
                    sb.AppendFormat(" ({0})", Resources.ForceCompletionAbrev2);
                if (_vo.AddDirects == true)
                    sb.Append(" (AD)");
                if (_vo.MaxVolumeParticipation > 0)
                    sb.Append(" (M" + _vo.MaxVolumeParticipation.ToString() + ")");
                if (_vo.MinVolumeParticipation > 0)
                    sb.Append(" (m" + _vo.MinVolumeParticipation.ToString() + ")");
                // With exactly one price limit, the order-level PriceLimit is shown rounded to two
                // decimals, but only when it is positive. With several limits, every one is
                // printed, whatever its value.
                if (_vo.PriceLimits.Count == 1)
                {
                    if (_vo.PriceLimit > 0)
                        sb.Append(" (Pr:" + Math.Round(_vo.PriceLimit, 2).ToString() + ")");
                }
                else if (_vo.PriceLimits.Count > 1)
                {
                    sb.Append(" (Prs:");
                    Print.PrintEnumerable(sb, _vo.PriceLimits, ",");
                    sb.Append(")");
                }
                // The format provider from the context is used only by the N4 formatting of the
                // stop tolerances further down.
                var provider = _context.Get<IFormatProvider>();
                // Trigger-type values such as gain and stop loss are hidden when they are NaN or
                // within 0.00001 of zero. The send-order values are hidden only when NaN, so an
                // explicit 0 is still printed.
                if(!float.IsNaN(vo.PriceStartGain) && Math.Abs(vo.PriceStartGain) > 0.00001)
                {
                    sb.Append(" GaT:");
                    sb.Append(vo.PriceStartGain);
                }
                if (!float.IsNaN(vo.PriceSendOrderGain))
                {
                    sb.Append(" GaS:");
                    sb.Append(vo.PriceSendOrderGain);
                }
                if(!float.IsNaN(vo.PriceStartReduction)) 
                {
                    sb.Append(" RedT:");
                    sb.Append(vo.PriceStartReduction);
                }
                if (!float.IsNaN(vo.PriceSendOrderReduction))
                {
                    sb.Append(" RedS:");
                    sb.Append(vo.PriceSendOrderReduction);
                }
                // A MaxLeftPercent of exactly zero counts as unset and is not shown.
                if (vo.MaxLeftPercent != 0f)
                {
                    sb.Append(" LPerc:");
                    sb.Append(vo.MaxLeftPercent);
                }
                if (!float.IsNaN(vo.PriceStopLoss) && Math.Abs(vo.PriceStopLoss) > 0.00001)
                {
                    sb.Append(" LosT:");
                    sb.Append(vo.PriceStopLoss);
                }
                if (!float.IsNaN(vo.PriceSendOrderLoss))
                {
                    sb.Append(" LosS:");
                    sb.Append(vo.PriceSendOrderLoss);
                }
                // For the stop trigger tolerance, a present difference tolerance takes priority
                // and the division tolerance is only the fallback. The fallback prints the
                // Inversible variant once the raw value is non-zero. Both are formatted N4 with
                // the context provider.
                if(vo.StopDifferenceTol.HasValue)
                    sb.Append(" StT: " + vo.StopDifferenceTol.Value.ToString("N4", provider));
                else if(vo.StopDivisionTol != 0)
                    sb.Append(" StT: " + vo.InversibleStopDivisionTol.ToString("N4", provider));
                // The stop-send tolerance follows the same pattern: a non-zero loss difference
                // tolerance wins, otherwise a non-zero loss division tolerance is shown. Both
                // paths print the Inversible variants.
                if(vo.LossDifferenceTol != 0)
                    sb.Append(" StS: " + vo.InversibleLossDifferenceTol.ToString("N4", provider));
                else if (vo.LossDivisionTol != 0)
                    sb.Append(" StS: " + vo.InversibleLossDivisionTol.ToString("N4", provider));
                // Partial quantities and iceberg sizes may be null or empty. Either case hides the
                // tag, and otherwise the tag lists the values separated by commas.
                if (vo.partialQtys != null && vo.partialQtys.Count != 0)
                {
                    sb.Append(" (pQt:");
                    sb.Append(vo.partialQtys.PrintEnumerable(','));
                    sb.Append(")");
                }
                if (vo.MaxShows != null && vo.MaxShows.Count != 0)
                {
                    sb.Append(" (icE:");
                    sb.Append(vo.MaxShows.PrintEnumerable(','));
                    sb.Append(")");
                }
                if (vo.ByPassXP)
                    sb.Append(" BpA");
                if (vo.ForceByPassXP)
                    sb.Append(" FBpA");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Uma versão mais detalhada dos parâmetros da estratégia de execução.
        /// </summary>
        public string StrategyParamsTooltip
        {
            // Builds the long tooltip form of the parameters. It starts with the strategy name and
            // then spells the flags out with fuller labels. Its conditions do not match
            // StrategyParams case for case, so a change made to one does not carry over to the
            // other.
            get
            {
                if (_vo == null)
                    return "";

                var sb = new StringBuilder();
                Structures.VirtualOrder vo = _vo;
                sb.Append(Utils.GetStrategyName(_vo.TargetStrategy));
                if (_vo.Proclaim)
                    sb.AppendFormat(" ({0})", Resources.ProclaimTitle);
                if (_vo.ProclaimExtraOrder)
                    sb.Append(" (Multi Order Post)");
                if (vo.OnlyGoodForAuction)
                    sb.Append(" OnlyAuct");
                // The wait-leg, coefficient-compensation, inversion and book-depth details are
                // added only for the two deep strategies.
                if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico ||
                    _vo.TargetStrategy == Structures.StrategyAlgorithm.AggressiveDeep)
                {
                    if (_vo.ExecOnlyOnPrice)
                        sb.AppendFormat(" ({0})", Resources.WaitLeg);
                    if (_vo.CompensateSigma == true)
                        sb.Append(" (Comp. Coef.)");
                    if (_vo.InvertOnInterface)
                        sb.Append(" (Inv.)");
                    if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico && _vo.Proclaim == true)
                    {
                        sb.AppendFormat(" ({0}:{1})", Resources.SellDepthAbrev, _vo.BookDepth1);
                        sb.AppendFormat("{0} ({1}:)", Resources.BuyDepthAbrev, _vo.BookDepth2);
                    }
                }
                if (_vo.ForceCompletion)
                    sb.Append(" (For. Exec.)");
                if (_vo.AddDirects == true)
                    sb.AppendFormat(" ({0})", Resources.ConsiderCrossAbrev);
                if (_vo.MaxVolumeParticipation > 0)
                    sb.AppendFormat(" (Max.:{0})", _vo.MaxVolumeParticipation);
                if (_vo.MinVolumeParticipation > 0)
                    sb.AppendFormat(" (Min.:{0})", _vo.MinVolumeParticipation);
                // Unlike the column text, the tooltip shows the order-level PriceLimit whenever it
                // is positive, no matter how many per-leg limits exist.
                if (_vo.PriceLimit > 0)
                    sb.AppendFormat(" ({0}:{1})", Resources.LimitPxAbrev, Math.Round(_vo.PriceLimit, 2));
                var provider = _context.Get<IFormatProvider>();
                if (!float.IsNaN(vo.PriceStartGain) && Math.Abs(vo.PriceStartGain) > 0.00001)
                {
                    sb.Append(" PriceStartGain:");
                    sb.Append(vo.PriceStartGain);
                }
                if (!float.IsNaN(vo.PriceSendOrderGain))
                {
                    sb.Append(" PriceSendOrderGain:");
                    sb.Append(vo.PriceSendOrderGain);
                }
                if (!float.IsNaN(vo.PriceStartReduction))
                {
                    sb.Append("PriceStartReduction:");
                    sb.Append(vo.PriceStartReduction);
                }
                if (!float.IsNaN(vo.PriceSendOrderReduction))
                {
                    sb.Append(" PriceSendOrderReduction:");
                    sb.Append(vo.PriceSendOrderReduction);
                }
                if (vo.MaxLeftPercent != 0f)
                {
                    sb.Append(" MaxLeftPercent:");
                    sb.Append(vo.MaxLeftPercent);
                }
                if (!float.IsNaN(vo.PriceStopLoss) && Math.Abs(vo.PriceStopLoss) > 0.00001)
                {
                    sb.Append(" PriceStopLoss:");
                    sb.Append(vo.PriceStopLoss);
                }
                if (!float.IsNaN(vo.PriceSendOrderLoss))
                {
                    sb.Append(" PriceSendOrderLoss:");
                    sb.Append(vo.PriceSendOrderLoss);
                }
                // The labels here are appended without a leading space, so they run directly onto
                // the previous fragment.
                if(vo.StopDifferenceTol.HasValue)
                    sb.Append("Stop Trigger Dif: " + vo.StopDifferenceTol.ToString());
                else if (vo.InversibleStopDivisionTol != 0)
                    sb.Append("Stop Trigger Ratio: " + vo.StopDivisionTol.ToString());
                if (vo.LossDifferenceTol != 0)
                    sb.Append("Stop Send Dif: " + vo.InversibleLossDifferenceTol.ToString());
                else if (vo.LossDivisionTol != 0)
                    sb.Append("Stop Send Ratio: " + vo.InversibleLossDivisionTol.ToString());
                if (vo.partialQtys != null && vo.partialQtys.Count != 0)
                {
                    sb.Append(" (Partial Qty:");
                    sb.Append(vo.partialQtys.PrintEnumerable(','));
                    sb.Append(")");
                }
                if (vo.MaxShows != null && vo.MaxShows.Count != 0)
                {
                    sb.Append(" (Iceberg Qty:");
                    sb.Append(vo.MaxShows.PrintEnumerable(','));
                    sb.Append(")");
                }
                if (vo.ByPassXP)
                    sb.Append(" ByPassAuth");
                if (vo.ForceByPassXP)
                    sb.Append(" ForceByPassAuth");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Estratégia de execução apenas (sem parâmetros).
        /// </summary>
        public string StrategyOnly
        {
            get 
            { 
                return Utils.GetStrategyName(_vo.TargetStrategy);
            }
        }

        /// <summary>
        /// Valor em Structures.StrategyAlgorithm da estratégia de execução.
        /// </summary>
        public Structures.StrategyAlgorithm? StrategyValue
        {
            // Null means that no order record is attached yet.
            get
            {
                if (_vo != null)
                    return _vo.TargetStrategy;
                return null;
            }
        }

        /// <summary>
        /// Valor em Structures.StrategyAlgorithm da estratégia de execução ou ZERO.
        /// </summary>
        public Structures.StrategyAlgorithm StrategyAlgorithmValue
        {
            // Returns the enum value 0 when there is no order record, so callers that cannot take
            // a nullable still get a value.
            get
            {
                if (_vo != null)
                    return _vo.TargetStrategy;
                return 0;
            }
        }

        /// <summary>
        /// Estratégia de execução da ordem sintética/robo/ordem composta no padrão RoboTrader.
        /// </summary>
        public UiStrategy UiStrategy
        {
            // Returns the cached _uiStrategy field. Issuer, StrategyName and other members all
            // branch on it.
            get
            {
                return _uiStrategy;
            }
        }

        /// <summary>
        /// Chooses which desk pair to show. For directional cross strategies, leg index 1 uses the
        /// second pair and any other leg uses the first. For non-directional crosses, buy orders
        /// use the second pair and every other side uses the first. Strategies that are not crosses
        /// always use the first pair.
        /// </summary>
        public string Issuer
        {
            get
            {
                if (_vo == null)
                    return "";
                UiStrategy uiStrategy = UiStrategy;
                if (Utils.IsCross(uiStrategy))
                {
                    if (Utils.IsDirectional(uiStrategy))
                    {
                        if (SymbolIndex == 1)
                            return Issuer1;
                    }
                    else
                    {
                        Structures.OrderSide side = this.OrderSideValue;
                        if (side != Structures.OrderSide.Buy)
                            return Issuer0;
                        return Issuer1;
                    }
                }
                return Issuer0;
            }
        }

        /// <summary>
        /// Merges the two desk IDs of the first pair. Both empty gives "". An empty second ID, or
        /// two equal IDs, gives the first ID. An empty first ID gives the second. Two different IDs
        /// give "A / B".
        /// </summary>
        public string Issuer0
        {
            get
            {
                if (string.IsNullOrEmpty(_vo.DeskIDBVSP) && string.IsNullOrEmpty(_vo.DeskIDBMF))
                    return "";
                if (string.IsNullOrEmpty(_vo.DeskIDBMF) || string.Compare(_vo.DeskIDBVSP, _vo.DeskIDBMF) == 0)
                    return _vo.DeskIDBVSP;
                if (string.IsNullOrEmpty(_vo.DeskIDBVSP))
                    return _vo.DeskIDBMF;
                return _vo.DeskIDBVSP + " / " + _vo.DeskIDBMF;
            }
        }

        /// <summary>
        /// Same merge rule as Issuer0, applied to the second desk pair of the order.
        /// </summary>
        public string Issuer1
        {
            get
            {
                if (string.IsNullOrEmpty(_vo.DeskIDBVSP2) && string.IsNullOrEmpty(_vo.DeskIDBMF2))
                    return "";
                if (string.IsNullOrEmpty(_vo.DeskIDBMF2) || string.Compare(_vo.DeskIDBVSP2, _vo.DeskIDBMF2) == 0)
                    return _vo.DeskIDBVSP2;
                if (string.IsNullOrEmpty(_vo.DeskIDBVSP2))
                    return _vo.DeskIDBMF2;
                return _vo.DeskIDBVSP2 + " / " + _vo.DeskIDBMF2;
            }
        }

        /// <summary>
        /// Conta dos clientes para essa ordem.
        /// </summary>
        public IEnumerable<string> ClientAccounts
        {
            get
            {
                // Wraps the single ClientAccount, so callers that expect several accounts always
                // get exactly one element.
                return new SingleEnumerable<string>(ClientAccount);
            }
        }

        public string VwapDay
        {
            get
            {
                // The day VWAP is formatted with four decimals and becomes empty when there is no
                // execution snapshot.
                if (_ve != null)
                    return _ve.VWAPDay.ToString("N4");
                return "";
            }
        }

        public float? VwapDayValue
        {
            get
            {
                if (_ve != null)
                    return _ve.VWAPDay;
                return null;
            }
        }

        public string VwapPeriod
        {
            get
            {
                if (_ve != null)
                    return _ve.VWAPPeriod.ToString("N4");
                return "";
            }
        }

        /// <summary>
        /// Unlike VwapDayValue, a period VWAP of exactly zero is reported as null and treated as
        /// unavailable.
        /// </summary>
        public float? VwapPeriodValue
        {
            get
            {
                if (_ve != null)
                {
                    if (_ve.VWAPPeriod != 0)
                        return _ve.VWAPPeriod;
                }
                return null;
            }
        }

        public bool HasNonTradingState 
        {
            get
            {
                if (_ve != null)
                {
                    // The order counts as being in a non-trading state when its security is
                    // non-trading, its quotation group is in a trading auction, or its price is
                    // outside limits. Any one of these is enough.
                    if (_ve.StockStatus == Structures.SISecurityStatus.NonTrading ||
                        _ve.GroupStatus == Structures.QuotationGroupStatusTypes.TradingAuction ||
                        _ve.OutOfLimPrice)
                        return true;
                }
                return false;
            }
        }

        public string NetResultPeriod
        {
            get
            {
                // The result is formatted N4, and the string is empty whenever the value is null.
                var v = NetResultPeriodValue;
                if (v == null)
                    return "";
                return v.Value.ToString("N4");
            }
        }

        /// <summary>
        /// Resultado Líquido do Período (net_result_period)
        /// </summary>
        public double? NetResultPeriodValue
        {
            get
            {
                // The deep strategies have no single execution result to report here, so they
                // always return null, even when an execution snapshot exists.
                if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico ||
                    _vo.TargetStrategy == Structures.StrategyAlgorithm.AggressiveDeep)
                    return null;
                if (_ve == null)
                    return null;
                // The result is confirmed quantity times (period VWAP minus average execution
                // price), with the sign flipped for any side other than Buy. For example, buying
                // 100 at an average of 10.00 against a VWAP of 10.50 gives +50, and the same
                // numbers on a sell give −50.
                double val = _ve.ConfAccumQty * (_ve.VWAPPeriod - _ve.ConfAveragePrice);
                if (_vo.OrderSide != Structures.OrderSide.Buy)
                    val = -val;
                return val;
            }
        }

        public string NetResultDay
        {
            get
            {
                var v = NetResultDayValue;
                if (v == null)
                    return "";
                return v.Value.ToString("N4");
            }
        }

        /// <summary>
        /// Resultado Líquido do dia (net_result_day)
        /// </summary>
        public double? NetResultDayValue
        {
            get
            {
                if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico ||
                    _vo.TargetStrategy == Structures.StrategyAlgorithm.AggressiveDeep)
                    return null;
                if (_ve == null)
                    return null;
                // Same calculation as the period result but against the day VWAP. For example, a
                // sell of 200 at 20.10 with a day VWAP of 20.00 gives −(200 × −0.10) = +20.
                double val = _ve.ConfAccumQty * (_ve.VWAPDay - _ve.ConfAveragePrice);
                if (_vo.OrderSide != Structures.OrderSide.Buy)
                    val = -val;
                return val;
            }
        }

        public string NetResultLastMarket
        {
            get
            {
                var v = NetResultLastMarketValue;
                if (v == null)
                    return "";
                // This result uses two decimals, while the VWAP-based results use four.
                return v.Value.ToString("N2");
            }
        }

        /// <summary>
        /// Resultado líquido contra o último preço de mercado. (net_result_last_market)
        /// </summary>
        public double? NetResultLastMarketValue
        {
            get
            {
                if (_vo.TargetStrategy == Structures.StrategyAlgorithm.DeepingAutomatico ||
                    _vo.TargetStrategy == Structures.StrategyAlgorithm.AggressiveDeep)
                    return null;
                if (_ve == null)
                    return null;

                // Returns null when there is no last strategy value for the leg symbol.
                var diff = DiffLastValue;
                if (diff == null)
                    return null;
                double val = _ve.ConfAccumQty * diff.Value;
                // DiffLastValue is average execution price minus last market price, so the sign
                // flips for Buy rather than for Sell. For example, buying 100 at 10.00 with the
                // last price at 10.50 gives diff −0.50, then −50, then +50 after the flip.
                if (_vo.OrderSide == Structures.OrderSide.Buy)
                    val = -val;
                return val;
            }
        }

        /// <summary>
        /// Diferença entre o preço do execução e VWAP período.
        /// </summary>
        public string DiffPeriod
        {
            get
            {
                if (_ve == null)
                    return "";
                // The average price is cast to float before the subtraction, so the text can
                // differ slightly from DiffPeriodValue, which subtracts without that cast.
                return ((float)_ve.ConfAveragePrice - _ve.VWAPPeriod).ToString("N4");
            }
        }

        /// <summary>
        /// Diferença entre o preço do execução e VWAP período.
        /// </summary>
        public double? DiffPeriodValue
        {
            get
            {
                if (_ve == null)
                    return null;
                return _ve.ConfAveragePrice - _ve.VWAPPeriod;
            }
        }

        /// <summary>
        /// Diferença entre o preço do execução e VWAP dia.
        /// Se o preço executado for maior que o da cotação sem ter ido à ordem, 
        /// ou menor que o da cotação em caso de venda, estará negativo, ruim.
        /// </summary>
        public string DiffDay
        {
            get
            {
                if (_ve == null)
                    return "";
                // Same float cast as DiffPeriod, here against the day VWAP.
                return ((float)_ve.ConfAveragePrice - _ve.VWAPDay).ToString("N4");
            }
        }

        /// <summary>
        /// Diferença entre o preço do execução e VWAP dia.
        /// </summary>
        public double? DiffDayValue
        {
            get
            {
                if (_ve == null)
                    return null;
                return _ve.ConfAveragePrice - _ve.VWAPDay;
            }
        }

        /// <summary>
        /// Diferença entre o preço executado e o último preço de mercado.
        /// Diferença negativa indica que seria preferível que a ordem tivesse sido executada na notificação.
        /// </summary>
        public double? DiffLastValue
        {
            get
            {
                if (_ve == null)
                    return null;
                // Looks up the last strategy value for this row's own leg, selected by
                // SymbolIndex, and uses its trade price as the market reference.
                var sv = StrategyValueManager.Instance.GetLastStrategyValue(_vo.Symbols[SymbolIndex]);
                if (sv == null)
                    return null;
                double tradePrice = sv.tradePrice;
                double dif = _ve.ConfAveragePrice - tradePrice;
                return dif;
            }
        }

        public string ExecDelta
        {
            get
            {
                // An execution snapshot without an ExecDelta gives an empty cell instead of a
                // formatted zero.
                if (_ve == null || !_ve.ExecDelta.HasValue)
                    return "";
                return ((double)_ve.ExecDelta.Value).ToString("N4");
            }
        }

        public float? ExecDeltaValue
        {
            get
            {
                if (_ve == null)
                    return null;
                return _ve.ExecDelta;
            }
        }

        public string MarketDelta
        {
            get
            {
                if (_ve == null || !_ve.MarketDelta.HasValue)
                    return "";
                return ((double)_ve.MarketDelta.Value).ToString("N4");
            }
        }

        public string ExecVega
        {
            get
            {
                if (_ve == null || !_ve.ExecVega.HasValue)
                    return "";
                return _ve.ExecVega.Value.ToString("N4");
            }
        }

        public float? ExecVegaValue
        {
            get
            {
                if (_ve == null)
                    return null;
                return _ve.ExecVega;
            }
        }

        public string MarketVega
        {
            get
            {
                if (_ve == null || !_ve.MarketVega.HasValue)
                    return "";
                return _ve.MarketVega.Value.ToString("N4");
            }
        }

        /// <summary>
        /// Preço de mercado registrado no momento da criação da ordem de execução.
        /// </summary>
        public string InputPrice
        {
            get
            {
                // A NaN input price means no price was recorded, so the cell stays empty.
                // Otherwise the price is printed with the symbol's own formatting.
                if (_ve == null || float.IsNaN(_ve.InputPrice))
                    return "";
                return Utils.PrintPrice(this.Symbol, _ve.InputPrice);
            }
        }

        /// <summary>
        /// Diferença atual entre o preço de mercado e o preço de mercado registrado no momento da criação da ordem de execução.
        /// </summary>
        public string MarketDif
        {
            get
            {
                // Both the current per-leg price limit and a recorded input price are needed. If
                // either is missing, the cell is empty.
                var price = Price;
                if (price == null)
                    return "";
                if (_ve == null || float.IsNaN(_ve.InputPrice))
                    return "";
                // The result is current limit minus input price, negated only for SellShort. For
                // example, a limit of 10.20 with an input of 10.00 gives 0.20, or −0.20 on a short
                // sale.
                double dif = price.Value - _ve.InputPrice;
                if (OrderSideValue == Structures.OrderSide.SellShort)
                    dif = -dif;
                return Utils.PrintPrice(this.Symbol, dif);
            }
        }

        /// <summary>
        /// int.MaxValue means show every leg. Visible also tests for the specific value 2.
        /// </summary>
        private int _showNumLegs = int.MaxValue;
        private bool _showShortLegs = false;

        public int ShowNumLegs
        {
            get { return _showNumLegs; }
            // The setter only stores the value. Visible reads it on its next evaluation.
            set
            {
                _showNumLegs = value;
            }
        }

        public bool ShowShortLegs
        {
            get { return _showShortLegs; }
            set
            {
                _showShortLegs = value;
                // Besides storing the flag locally, the setter records it in the virtual order
                // mapper under this order's ID, so it requires VirtualOrderIdValue to have a
                // value.
                DataManager.VirtualOrderMapper.SetShowShortLegs(VirtualOrderIdValue.Value, value);
            }
        }

        public bool Visible
        {
            get
            {
                // A null StrategyValue, which happens when there is no order record, falls through
                // to the default branch.
                switch (StrategyValue)
                {
                    case Structures.StrategyAlgorithm.FrontRunning:
                    case Structures.StrategyAlgorithm.ManualSyntheticSpread:
                    case Structures.StrategyAlgorithm.AutomaticSyntheticSpread:
                    case Structures.StrategyAlgorithm.ClosingLot:
                    {
                        if (_showNumLegs == int.MaxValue)
                            return true;
                        // With two legs requested, spread-like rows show the first and last legs,
                        // plus short legs when short legs are enabled. Because && binds tighter
                        // than ||, the short-leg condition only adds rows. For example, with three
                        // symbols, index 1 is hidden unless it is a short leg and _showShortLegs
                        // is true.
                        if (_showNumLegs == 2)
                            return _symbolIndex == 0 || _symbolIndex == _vo.Symbols.Count - 1 || ShortLeg && _showShortLegs;
                        return false;
                    }
                    case Structures.StrategyAlgorithm.AggressiveDeep:
                    {
                        if (_showNumLegs == int.MaxValue)
                            return true;
                        // For AggressiveDeep with two legs, only the last leg shows, plus enabled
                        // short legs. With any other count below MaxValue, only short legs can be
                        // visible, and only when _showShortLegs is set.
                        if (_showNumLegs == 2)
                            return _symbolIndex == _vo.Symbols.Count - 1 || ShortLeg && _showShortLegs;
                        else
                        {
                            if (ShortLeg)
                                return _showShortLegs;
                            else
                                return false;
                        }
                    }
                    default:
                    {
                        // Every other strategy, including a missing one, is visible only when more
                        // than one leg is requested.
                        return _showNumLegs > 1;
                    }
                }
            }
        }

        public string Exchange
        {
            get
            {
                Structures.Exchange val = ExchangeValue;
                return Utils.GetExchangeName(val);
            }
        }

        public Structures.Exchange ExchangeValue
        {
            get
            {
                // A symbol without info maps to EF_UNDEF, which GetExchangeName then turns into
                // display text.
                var info = DataManager.GetInfo(Symbol);
                if (info != null)
                    return info.Exchange;
                return Structures.Exchange.EF_UNDEF;
            }
        }

        public int ShortLegQtyValue
        {
            get
            {
                if (!ShortLeg)
                    return 0;
                IRealOrderItem orderItem = GetOpenManualOrder();
                if (orderItem == null)
                    return 0;
                // The open quantity is order quantity minus cumulative filled quantity, with a
                // missing CumQty read as 0. For example, 500 ordered and 200 filled gives 300.
                // Rows that are not short legs, or have no open manual order, give 0.
                return (int)orderItem.OrderQty - (int)orderItem.CumQty.GetValueOrDefault();
            }
        }

        public double ShortLegLimitPriceValue
        {
            get
            {
                if (!ShortLeg)
                    return 0;
                IRealOrderItem orderItem = GetOpenManualOrder();
                if (orderItem == null)
                    return 0;
                // Gives the limit price of the open manual order on a short leg, and 0 when the
                // row is not a short leg or has no such order.
                return (double)orderItem.PriceLimit;
            }
        }


        /// <summary>
        /// Prioridade e subprioridade a que ordens obedecem nos leilões.
        /// </summary>
        public string Priority
        {
            get
            {
                // Shows the priority and sub-priority as "priority/subpriority".
                if (_ve != null)
                    return _ve.Priority.ToString() + "/" + _ve.SubPriority.ToString();
                return "";
            }
        }

        /// <summary>
        /// Representação textual dos dados da ordem.
        /// </summary>
        public string VoPrint
        {
            get
            {
                if (_vo != null)
                    return _vo.ToString();
                return "";
            }
        }

        /// <summary>
        /// Representação textual dos dados de execução.
        /// </summary>
        public string VePrint
        {
            get
            {
                if (_ve != null)
                    return _ve.ToString();
                return "";
            }
        }

        /// <summary>
        /// Read from outside only through the read-only PastStatuses view.
        /// </summary>
        List<PastStatus> _pastStatuses = new List<PastStatus>();

        /// <summary>
        /// Hop timing data shown by LatencyInfo. The setter replaces the whole list.
        /// </summary>
        internal List<SendingTimeManager.HopData> _lastHops = new List<SendingTimeManager.HopData>();

        internal List<SendingTimeManager.HopData> LastHops
        {
            get
            {
                return _lastHops;
            }
            set
            {
                _lastHops = value;
            }
        }

        /// <summary>
        /// Informações sobre a latencia das mensagens relacionadas a essa ordem.
        /// </summary>
        public string LatencyInfo
        {
            get
            {
                if (_ve == null)
                    return "";
                var sb = new StringBuilder();
                // Lists each hop as its comp ID followed by its relative drift printed in seconds,
                // separated by commas. The result is empty when there is no execution snapshot or
                // no hops.
                if (_lastHops.Count != 0)
                {
                    sb.Append("Trans. de msgs: ");
                    for(int i = 0; i < _lastHops.Count; i++)
                    {
                        var hop = _lastHops[i];
                        if (i != 0)
                            sb.Append(", ");
                        sb.AppendFormat("{0} {1}", hop.Hop.HopCompID, Print.PrintTimeInSeconds(hop.RelativeDrift));
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Texto de usuário.
        /// </summary>
        public string UserText
        {
            get
            {
                if (_vo != null)
                {
                    // When a memo exists, it always comes first with a " (Memo)" suffix and is
                    // joined to any user text with "; ". For example, memo "A" and text "B" give
                    // "A (Memo); B".
                    if (!string.IsNullOrEmpty(_vo.UserMemo))
                    {
                        if (string.IsNullOrEmpty(_vo.UserText))
                            return _vo.UserMemo + " (Memo)";
                        else
                            return _vo.UserMemo + " (Memo); " + _vo.UserText;
                    }
                    else if (!string.IsNullOrEmpty(_vo.UserText))
                        return _vo.UserText;
                }
                return "";
            }
        }

        /// <summary>
        /// Quantidade de títulos short sellados (short sell area).
        /// </summary>
        public double ShortQty
        {
            get
            {
                // double.MinValue marks a missing execution snapshot. Callers must test for it
                // before treating the value as a quantity.
                if (_ve != null)
                    return _ve.ShortVol;
                return double.MinValue;
            }
        }

        /// <summary>
        /// Preço médio dos títulos shorts.
        /// </summary>
        public double ShortPx
        {
            get
            {
                // Uses the same double.MinValue sentinel as ShortQty when there is no execution
                // snapshot.
                if (_ve != null)
                    return _ve.ShortPrice;
                return double.MinValue;
            }
        }

        /// <summary>
        /// PriceLimit desse symbol. Pode ser nulo se for do "resultado total" de um Spread, Cross, Ratio...
        /// </summary>
        public double? Price
        {
            get
            {
                // Returns null when there is no order record or when _symbolIndex falls outside
                // PriceLimits, for example on a row whose index has no matching limit entry.
                if (_vo == null || _symbolIndex >= _vo.PriceLimits.Count || _symbolIndex < 0)
                    return null;
                return _vo.PriceLimits[_symbolIndex];
            }
        }

        /// <summary>
        /// PriceLimit do symbol ou NaN.
        /// </summary>
        public double PriceZeroAsNaN
        {
            get
            {
                // Maps a missing per-leg price to NaN, so numeric consumers can skip it without
                // checking for null.
                var val = Price;
                if (val == null)
                    return double.NaN;
                return val.Value;
            }
        }

        public string PriceLimit 
        {
            get
            {
                // Uses the same index guard as Price. A stored NaN limit is shown as empty, and
                // any other limit uses the instrument's decimal precision.
                if (_vo == null || _symbolIndex >= _vo.PriceLimits.Count || _symbolIndex < 0)
                    return "";
                var val = _vo.PriceLimits[_symbolIndex];
                if (!double.IsNaN(val))
                    return val.ToString("N" + PricePrecision.ToString());
                return "";
            }
        }

        /// <summary>
        /// Falls back to two decimals when there is no security or it does not declare its decimal
        /// digits.
        /// </summary>
        public int PricePrecision => _security == null ? 2 : (_security.DecimalDigits ?? 2);

        public string EnteringFirm 
        {
            get
            { 
                if (_vo != null)
                    return _vo.EnteringFirm;
                return "";
            }
        }

        public string EnteringFirmName
        {
            get
            {
                if (_vo != null)
                    return _vo.EnteringFirmName;
                return "";
            }
        }

        public string StartSniperQty
        {
            get 
            {
                // The start values are computed lazily: the first read after they become invalid
                // runs UpdateRoCalculations. int.MinValue afterwards means no start quantity is
                // available.
                if (!_roCalculationsValid)
                    UpdateRoCalculations();
                if(_startSniperQty != int.MinValue)
                    return _startSniperQty.ToString("N0");
                return "";
            }
        }

        public string StartSniperPx 
        {
            get 
            {
                // Same lazy refresh as StartSniperQty. Here double.MinValue marks a missing start
                // price.
                if (!_roCalculationsValid)
                    UpdateRoCalculations();
                if(_startSniperPx != double.MinValue)
                    return _startSniperPx.ToString("N" + PricePrecision.ToString());
                return "";
            }
        }

        public bool InvertCoef
        {
            get
            {
                var vo = _vo;
                // False when there is no order record.
                return vo != null && vo.InvertOnInterface;
            }
        }

        public bool ExecCoefLessThanSelCoef
        {
            get
            {
                // True for every comparer value except More, including any default or unset value.
                return _comparer != Comparer.More;
            }
        }

        public HashSet<string> SortedSymbols
        {
            get
            {
                // Delegates to _robotOrder, so this needs a robot order to be attached.
                return _robotOrder.SortedSymbols;
            }
        }

        public IList<Structures.OrderSide> SortedSides
        {
            get
            {
                return _robotOrder.SortedSides;
            }
        }

        internal IReadOnlyList<PastStatus> PastStatuses => _pastStatuses;

        /// <summary>
        /// Último coef de mercado registrado para essa ordem.
        /// </summary>
        public string MarketCoef
        {
            get
            {
                if (_coefMarket == null)
                    return "";
                // A missing market coefficient gives an empty cell. Otherwise the text comes from
                // FindBestStrSize, starting from 4 and also given the selected and used
                // coefficients.
                return FindBestStrSize(4, _coefMarket, _selCoef, _usedCoef);
            }
        }

        public string MarketCoefSource
        {
            get
            {
                return _coefMarketSource;
            }
        }

        public string ExecCoef
        {
            get
            {
                // Formats the reported execution coefficient with the user's configured precision.
                // A missing coefficient leaves both the display text and the comparison level
                // empty.
                var px = Config.User.ExecCoefPxPrecision;
                var displayText = "";
                var val = 0d;
                string formatLevel;
                if (_execCoef != null)
                {
                    val = _execCoef.Value;
                    formatLevel = val.ToString("N" + px);
                    displayText = formatLevel;
                }
                else
                    formatLevel = "";

                // When local coefficients are enabled, decimal.MinValue marks the local value as
                // not yet computed. It is then computed while holding SyncRoot, and the field is
                // read again afterwards.
                if (Config.User.UseLocalExecCoef)
                {
                    var localExecCoef = _localExecCoef;
                    if (localExecCoef == decimal.MinValue)
                    {
                        using (LorraLin.Common.Utils.Safe.Lock(SyncRoot))
                        {
                            CalcLocalExecCoef();
                            localExecCoef = _localExecCoef;
                        }
                    }
                    // decimal.MaxValue means no local coefficient is available, and the reported
                    // text stays unchanged.
                    if (localExecCoef != decimal.MaxValue)
                    {
                        var localLevel = localExecCoef.ToString("N" + px);
                        // The local value replaces the text only when it rounds differently at the
                        // configured precision. For example, at two decimals with a reported 1.234
                        // and a local 1.2451, the levels "1.23" and "1.25" differ, so the result
                        // is "1.2451 (R: 1.23)". With no reported value, the text becomes "1.2451
                        // (R: )".
                        if (localLevel != formatLevel)
                            displayText = localExecCoef.ToString() + " (R: " + displayText + ")";
                    }
                }
                return displayText;
            }
        }

        public double? ExecCoefValue
        {
            get
            {
                return _execCoef;
            }
        }

        public string ExecCoefSource
        {
            get
            {
                return _execCoefSource;
            }
        }
    }
}
