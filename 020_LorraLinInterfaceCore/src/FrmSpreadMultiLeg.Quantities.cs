/*
 * Handles bulk edits on the selected legs, derives leg quantities from per-leg multipliers
 * relative to one lead leg, and computes up to three suggested quantity ratios (duration, forward
 * break-even and fly derivative) for DI spread methods. CheckSuggestQtys writes each suggestion as
 * label text and keeps the raw per-leg list in that label's Tag. Clicking a label calls
 * AssignQtyMultipliers, which copies the Tag list into the legs' multiplier boxes under the
 * _selfUpdate lock. It then calls OnQtyMultControlTextChanged(null), so every non-lead leg's
 * quantity is recomputed from the lead leg. The symbol-control handlers refresh the suggestions,
 * and for SwaptionsDI they keep the first three legs' symbols linked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using LorraLin.Common.Utils;
using EFMsgs;
using WELTERIX.Common;
using WELTERIX.Common.Util;
using Telerik.WinControls.UI;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.App;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Sets the book depth combo of every leg in _changeToLegs to 4. The third argument, false,
        /// is passed to OrderFormUtils.SetBookDepth unchanged.
        /// </summary>
        private void tsiChangeBookDepthTo4_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. BookDepth=4");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                OrderFormUtils.SetBookDepth(leg.cmbBookDepth, 4, false);
            }
        }

        private void tsiChangeToBuy_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs to buy");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                leg.rbtBuy.Checked = true;
            }
        }

        private void tsiChangeToSell_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs to sell");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                leg.rbtSell.Checked = true;
            }
        }

        /// <summary>
        /// Legs with neither side checked are left unchanged.
        /// </summary>
        private void inverterCompraVendaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Trace("Changing selected legs. Inverting BuySell");
            foreach (UcSymbolList.LegControls leg in _changeToLegs)
            {
                // The else-if is needed. With two separate ifs, a leg just switched to sell would
                // match the second test and be switched straight back to buy.
                if (leg.rbtBuy.Checked)
                {
                    leg.rbtSell.Checked = true;
                }
                else if (leg.rbtSell.Checked)
                {
                    leg.rbtBuy.Checked = true;
                }
            }
        }

        /// <summary>
        /// Where is deferred, so the trace is logged when this is called, but the book depth combos
        /// are only read when the caller enumerates the result.
        /// </summary>
        private IEnumerable<UcSymbolList.LegControls> SelectByBookDepth(int value)
        {
            Log.Trace("Selecting legs where BookDepth=" + value);
            return ucSymbolList.EffectiveLegs.Where(l => OrderFormUtils.GetBookDepth(l.cmbBookDepth) == value);
        }

        #region CPV quick qty changes via qty multipliers

        /// <summary>
        /// A null leg is passed after AssignQtyMultipliers writes a whole set of multipliers, so
        /// every non-lead leg is recomputed.
        /// </summary>
        void OnQtyMultControlTextChanged(UcSymbolList.LegControls leg)
        {
            CheckUpdateQtyFromMultiplier(leg);
        }

        void CheckUpdateQtyFromMultiplier(UcSymbolList.LegControls leg)
        {
            // AssignQtyMultipliers and UpdateQtyFromMultuplier hold this lock while they write
            // controls, so their own writes do not start another recalculation.
            if (_selfUpdate.Locked)
            {
                return;
            }

            var leadLeg = GetLeadMultiplierLeg();
            if (leadLeg == null)
            {
                return;
            }

            // For a specific leg, only that leg is updated. If that leg is the lead itself, its
            // empty multiplier fails to parse, so UpdateQtyFromMultuplier logs an error and
            // returns.
            if (leg != null)
            {
                UpdateQtyFromMultuplier(leadLeg, leg);
            }
            else
            {
                foreach (var otherLeg in ucSymbolList.EffectiveLegs)
                {
                    if (otherLeg != leadLeg)
                    {
                        UpdateQtyFromMultuplier(leadLeg, otherLeg);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the only effective leg that has a quantity but an empty multiplier box. Example:
        /// legs (qty 10, mult ""), (qty "", mult 2) and (qty 5, mult 0.5) give the first leg. Two
        /// such legs, or none, log an error and return null, so no quantity is derived.
        /// </summary>
        private UcSymbolList.LegControls GetLeadMultiplierLeg()
        {
            UcSymbolList.LegControls retValue = null;
            var n = ucSymbolList.NumEffectiveLegs;
            for (int i = 0; i < n; ++i)
            {
                var leg = ucSymbolList.Legs[i];
                // Whitespace-only text counts as empty. A leg with both boxes empty is not a
                // candidate and does not block the search.
                if (leg.txtQtyMult.Text.Trim().Length == 0 && leg.nudQty.Text.Trim().Length != 0)
                {
                    if (retValue == null)
                    {
                        retValue = leg;
                    }
                    else
                    {
                        Log.Error("Can't use Qty Multipliers with 2 or more symbol lines without a multiplier");
                        return null;
                    }
                }
            }

            if (retValue == null)
            {
                Log.Error("Can't use Qty Multipliers without exactly one symbol line without a multiplier");
                return null;
            }

            return retValue;
        }

        /// <summary>
        /// The leg quantity is the lead leg's quantity times this leg's multiplier, rounded to a
        /// whole number of the leg symbol's RoundLot when its info is known. Example: lead 300,
        /// multiplier 1.72 and RoundLot 5 give 516, then 103.2 lots, rounded to 103, so 515.
        /// </summary>
        private void UpdateQtyFromMultuplier(UcSymbolList.LegControls leadLeg, UcSymbolList.LegControls leg)
        {
            double multiplier;
            // double.TryParse without a format provider uses the current culture's decimal
            // separator.
            if (!double.TryParse(leg.txtQtyMult.Text, out multiplier))
            {
                Log.Error("Can't parse multiplier '{0}'", leg.txtQtyMult.Text);
                return;
            }

            // Both this form's lock and the symbol list's SelfUpdate lock are held while nudQty is
            // written. While _selfUpdate is locked, CheckUpdateQtyFromMultiplier returns early.
            using (_selfUpdate.CreateLock())
            {
                using (ucSymbolList.SelfUpdate.CreateLock())
                {
                    // Calculate new qty
                    double qty = (double)leadLeg.nudQty.Value * multiplier;

                    // Round to nearest authorized integer multiple of leg RoundLot
                    var info = DataManager.GetInfo(leg.cmbSymbol.Text);
                    if (info != null)
                    {
                        // Math.Round defaults to rounding half to even. Example: qty 125 with
                        // RoundLot 50 is 2.5 lots, which rounds to 2, giving 100 rather than 150.
                        qty = Math.Round(qty / info.RoundLot) * info.RoundLot;
                    }

                    // Change value of control
                    var qtyString = ((decimal)qty).ToString();
                    // Both Text and Value are written. The text comes from decimal.ToString, so it
                    // uses the current culture.
                    leg.nudQty.Text = qtyString;
                    leg.nudQty.Value = (decimal)qty;
                }
            }
        }

        #endregion

        #region Suggesão de qty para inclinações do DI1

        /// <summary>
        /// Se tiver informações de preço para todas as pernas do DI1, sugere automaticamente qtys para
        /// alinhar a duração das pernas, e para permitir a finaceirisação ou desfinanceirisação.
        /// </summary>
        bool CheckSuggestQtys()
        {
            // Only the four DI spread methods go on. Any other method hides the option panel and
            // all three suggestion labels and returns false.
            switch (Method)
            {
                case SpreadMethod.DrvDi_CPV:
                case SpreadMethod.DrvDi_CVC:
                case SpreadMethod.DrvDi_Butterfly:
                case SpreadMethod.DrvDi_PVPV_AddDIPos:
                    break;
                default:
                    flpSymbolOptions.Visible = false;
                    lblFlyDerivateQty.Visible = false;
                    lblDurationQty.Visible = false;
                    lblForwardQty.Visible = false;
                    return false;
            }

            // Descobre qual é o di1 mais longo e sua qty
            double longQty = double.MinValue;
            // The first pass finds the effective leg with the latest MaturityDate. The comparison
            // is strict, so on equal dates the earlier leg is kept. longQty takes that leg's
            // quantity, and double.MinValue marks a zero quantity.
            DateTime longMaturityDate = DateTime.MinValue;
            StockInfo info1Longest = null;
            UcSymbolList.LegControls legLongest = null;
            IStrategyValueRequest reg = this.im.Get<IStrategyValueRequest>();
            foreach (var leg in ucSymbolList.EffectiveLegs)
            {
                var info = DataManager.GetInfo(leg.cmbSymbol.Text.Trim());
                // Any leg with an unknown symbol, or whose info is neither Commodity.BmfIndex nor
                // asset "DAP", ends the method with false. The labels keep whatever visibility and
                // text they already had.
                if (info == null || (info.Commodity != Commodity.BmfIndex && info.Asset != "DAP"))
                {
                    return false;
                }

                if (info.MaturityDate > longMaturityDate)
                {
                    legLongest = leg;
                    info1Longest = info;
                    longMaturityDate = info.MaturityDate;
                    // A zero quantity on the latest leg sets the marker, so the check below
                    // returns false before any suggestion is computed.
                    if (leg.nudQty.Value != 0m)
                    {
                        longQty = (double)leg.nudQty.Value;
                    }
                    else
                    {
                        longQty = double.MinValue;
                    }
                }
            }

            // With no effective legs, info1Longest stays null and the method returns false.
            if (info1Longest == null || longQty == double.MinValue)
            {
                return false;
            }

            // now is the reference date for every work-day count below.
            var time = this.im.Get<ITimeSource>();
            var now = time.GetCurrentDateTime();

            int n = ucSymbolList.NumEffectiveLegs;
            bool isValueValid = false;
            var txtSymbols = new SeparatorStringBuilder(" / ");
            var txtForSymbols = new SeparatorStringBuilder(" / ");
            // qtyList gets one entry per processed leg position, with double.MinValue at the
            // longest leg. AssignQtyMultipliers uses that marker to clear the longest leg's
            // multiplier box. The capacity n - 1 does not limit the count.
            var qtyList = new List<double>(n - 1);

            // Calcula qtys baseadas na duração
            for (int i = 0; i < n; i++)
            {
                // Legs are read by index 0..NumEffectiveLegs-1, and that index also decides the
                // doubling and the "#" label below.
                var shortLeg = ucSymbolList.Legs[i];
                if (shortLeg == legLongest)
                {
                    qtyList.Add(double.MinValue);
                    continue;
                }

                var infoToChange = DataManager.GetInfo(shortLeg.cmbSymbol.Text.Trim());
                if (infoToChange == null)
                {
                    Log.Error("Unknown symbol '{0}'", shortLeg.cmbSymbol.Text);
                    continue;
                }

                string workDaysError = null;
                int workDays1 = OrderFormUtils.CalcAutoWorkDays(info1Longest, now, _utils, ref workDaysError);
                int workDaysToChange = OrderFormUtils.CalcAutoWorkDays(infoToChange, now, _utils, ref workDaysError);

                // Get di1 prices
                var strategyValue1 = reg.GetStrategyValue(info1Longest.Symbol);
                var strategyValueToChange = reg.GetStrategyValue(infoToChange.Symbol);
                // A missing strategy value for either symbol ends the whole method with false,
                // even if earlier legs already added text.
                if (strategyValue1 == null || strategyValueToChange == null)
                {
                    Log.Trace("FrmSpreadMaker.CheckSuggestDI1Qty() - At least one StrategyValue is not present. FrmText={0}", _utils.FrmTitle);
                    return false;
                }
                float price1 = Utils.GetLastPrice(strategyValue1);
                float priceToChange = Utils.GetLastPrice(strategyValueToChange);

                // Cria função de calculo de PU de TP para cada di1
                // Função: PU(price, dia_util) = 100.000 / (1 + price) ^ (dia_util / 252)
                double funcTP = Math.Pow(1 + price1 * 0.01, workDays1 / -252d);
                // Each factor is (1 + rate/100)^(-workDays/252). Example: a rate of 10 over 126
                // work days gives 1.1^-0.5 ≈ 0.95346, which becomes a PU of about 95346 after the
                // multiplication by 100000 below.
                double funcTPToChange = Math.Pow(1 + priceToChange * 0.01, workDaysToChange / -252d);

                // Cria função de calculo do PU alternativo (deslocado em 1bp na compra do maior) de TP para cada di1
                double funcTPPlusPU = Math.Pow(1 + (price1 + 0.01) * 0.01, workDays1 / -252d);
                // The bumped variants use the rate plus 0.01 in percent. Example: 10.00 becomes
                // 10.01, and the same work-day exponent is kept.
                double funcTPToChangePlusPU = Math.Pow(1 + (priceToChange + 0.01) * 0.01, workDaysToChange / -252d);

                // Calcula precison de TP
                // TP(i) = PU(i, dias_uteis)
     
                funcTP *= 100000;
                funcTPPlusPU *= 100000;

                // Calcula precison de TP para perna que queremos mudar a duração
                // TPToChange(i) = PU(i, dias_uteis_2)

                funcTPToChange *= 100000;
                funcTPToChangePlusPU *= 100000;

                // Monta expressões do ajuste TP
                // (TP(shortestDI1) - TP(shortestDI1+0.01)) / (TPToChange(shortestDI1) - TPToChange(shortestDI1+0.01))
                double expresionTP = funcTP - funcTPPlusPU;
                // Each difference is the PU drop for that bump. The ratio of the longest leg's
                // drop to this leg's drop gives how many of this leg offset one of the longest
                // leg. Example: drops of 20 and 5 give 4.
                double expresionTPToChange = funcTPToChange - funcTPToChangePlusPU;

                // Calcula qty da perna para alinhar a duração
                double qtyToChange = expresionTP / expresionTPToChange;

                // If multipliers are visible and this leg's box already holds the computed ratio
                // within 0.00001, the ratio is recorded without adding text. When every other leg
                // matches, txtSymbols stays empty and the duration label is hidden.
                if (ucSymbolList.QtyMultVisible && double.TryParse(shortLeg.txtQtyMult.Text, out double qtyChangeMult) && Math.Abs(qtyToChange - qtyChangeMult) < 0.00001) // floating-point comparison, precision 0.00001
                {
                    qtyList.Add(qtyToChange);
                    continue;
                }

                // The displayed quantity uses legLongest.Qty here, not longQty from the first
                // pass.
                var leadLegQty = legLongest.Qty;

                if (leadLegQty != 0)
                {
                    // A leg that is neither first nor last gets double the ratio. The doubled
                    // value is also what goes into qtyList. Example: a middle ratio of 1.5 is
                    // stored and shown as 3.
                    if (i != 0 && i != n - 1)
                    {
                        qtyToChange *= 2;
                    }

                    // multiply instead of divide to ease the user's frustration if he doesn't get the exact qty he expected
                    double qty = (double)leadLegQty * qtyToChange;
                    // Example: a lead quantity of 100, a ratio of 2.37 and RoundLot 5 give 237,
                    // then 47.4 lots, rounded to 47, so "235" is shown.
                    int qtyInt = (int)Math.Round(qty / infoToChange.RoundLot) * infoToChange.RoundLot;

                    txtSymbols.Append(qtyInt.ToString("N0"));   // "N0": numeric string with zero decimal places. Decimal point and thousands grouping, if any, are inserted.
                }
                else
                {
                    // With a zero lead quantity, the bare ratio is shown with four decimals, such
                    // as "x2.3700", in the current culture.
                    txtSymbols.Append("x" + qtyToChange.ToString("N4"));
                }
                // Legs are labelled by their 1-based position followed by the symbol, for example
                // "#2 " plus the leg's symbol.
                txtForSymbols.Append("#" + (i + 1) + " " + shortLeg.Symbol);

                qtyList.Add(qtyToChange);
            }

            // Configura tipo e valores do ComboBox
            if (txtSymbols.Length > 0)
            {
                flpSymbolOptions.Visible = true;
                lblSymbolOptionsTitle.Text = string.Format(Resources.AssignQtysToLegsX, txtForSymbols);
                lblDurationQty.Visible = true;
                lblDurationQty.Text = Resources.Duration + ": " + txtSymbols;
                lblDurationQty.Tag = qtyList;
                // Records which suggestion was set up by storing the enum name as text.
                _txtAutoQtyCalculation.Text = SymbolOptionType.AssignQtyByDuration.ToString();

                isValueValid = true;
            }
            else
            {
                flpSymbolOptions.Visible = false;
                lblDurationQty.Visible = false;
            }

            // Calcula qtys baseadas no forward break-even
            #region forward calcs
            List<double> multiplierList;
            // The forward suggestion uses only legs whose symbol info is known. It sorts them from
            // latest to earliest maturity and keeps each leg's pre-sort position in OriginalI.
            n = ucSymbolList.NumEffectiveLegs;
            {
                var leftLegList = new List<LegQtyEstimateData>(ucSymbolList.NumEffectiveLegs);
                foreach (var leg in ucSymbolList.EffectiveLegs)
                {
                    var info = DataManager.GetInfo(leg.cmbSymbol.Text.Trim());
                    if (info != null)
                    {
                        var legControls = new LegQtyEstimateData();
                        // OriginalI is the count before adding, so it equals the leg position only
                        // while every earlier leg had known info.
                        legControls.OriginalI = leftLegList.Count;
                        legControls.Controls = leg;
                        legControls.Info = info;
                        leftLegList.Add(legControls);
                    }
                }
                // List.Sort is not stable, so legs with equal maturity dates may come out in
                // either order.
                leftLegList.Sort(SortLegLongestToShortest);
                n = leftLegList.Count;

                var infoList = new List<StockInfo>();
                for (int i = 0; i < n; ++i)
                {
                    infoList.Add(leftLegList[i].Info);
                }

                // infoList[0] is the latest-maturity leg after the sort. GetMultiplierList's first
                // entry is double.MinValue, which stands for that leg.
                multiplierList = GetMultiplierList(n, info1Longest, infoList, reg);

                if (multiplierList.Count != 0)
                {
                    SeparatorStringBuilder txtForwardSymbols = new SeparatorStringBuilder(" / ");
                    var longLegQty = legLongest.Qty;

                    // convert qty multiplier into each leg's original order and remove the leg that has longest duration
                    var multipliers = new List<double>(multiplierList.Count);
                    for (int i = 0; i < leftLegList.Count; i++)
                    {
                        ArrayUtils.SetElem(multipliers, leftLegList[i].OriginalI, multiplierList[i], double.MinValue);
                    }
                    for (int i = 0; i < multipliers.Count; ++i) 
                    {
                        double multiplier = multipliers[i];
                        if (multiplier != double.MinValue)
                        {
                            StockInfo infoToChange;
                            // multipliers is in leg order, but the RoundLot comes from
                            // leftLegList[i + 1] in sorted order. The last index uses
                            // DataManager.DefaultInfo.
                            if (i + 1 < leftLegList.Count)
                            {
                                infoToChange = leftLegList[i + 1].Info;
                            }
                            else
                            {
                                infoToChange = DataManager.DefaultInfo;
                            }

                            // multiply instead of divide to ease the user's frustration if he doesn't get the exact qty he expected
                            if (longLegQty != 0)
                            {
                                // Example: a longest-leg quantity of 200, a multiplier of 0.8 and
                                // RoundLot 10 give 160, then 16 lots, so "160" is shown.
                                txtForwardSymbols.Append(
                                    ((int)Math.Round((double)longLegQty * multiplier / infoToChange.RoundLot) * infoToChange.RoundLot).ToString("N0")
                                );   // "N0": numeric string with zero decimal places. Decimal point and thousands grouping, if any, are inserted.
                            }
                            else
                            {
                                txtForwardSymbols.Append("x" + multiplier.ToString("N4"));
                            }
                        }
                    }

                    // The label is shown whenever the list is not empty. With a single known leg,
                    // the list holds only the marker and the label shows just its prefix.
                    lblForwardQty.Visible = true;
                    lblForwardQty.Text = Resources.Forward + ": " + txtForwardSymbols;
                    // The Tag keeps the unrounded multipliers in leg order, with double.MinValue
                    // in the longest leg's slot.
                    lblForwardQty.Tag = multipliers;
                }
                else
                {
                    lblForwardQty.Visible = false;
                }
            }
            #endregion

            // Calcula qty pela m3 do cupom limpo
            var maxDate = DateTime.MinValue;
            // i1Fly2 ends as the quantity of the latest-maturity leg, and maxDate tracks that
            // leg's date. On equal dates the earlier leg wins.
            double i1Fly2 = double.NaN;
            {
                // i3Pos counts the legs collected so far. actualPossitionDI ends as the index of
                // the latest-maturity leg.
                int i3Pos = 0;
                n = ucSymbolList.NumEffectiveLegs;
                int actualPossitionDI = -1;
                var legRateSymbol= new List<double>(n);
                var legWorkDays = new List<int>(n);
                var legsOrderSides = new List<OrderSide>(n);
                bool hasLegData = true;

                foreach (var leg in ucSymbolList.EffectiveLegs)
                {
                    // A missing strategy value, an unknown symbol or a negative work-day count
                    // stops collecting and hides the fly label. The partly filled lists are then
                    // not used.
                    var strategyValue = GetRecentOrOldStrategyValue(reg, leg.Symbol);
                    if (strategyValue == null)
                    {
                        lblFlyDerivateQty.Visible = false;
                        hasLegData = false;
                        break;
                    }

                    var rate = Utils.GetLastPrice(strategyValue);
                    legRateSymbol.Add(rate);

                    var info = DataManager.GetInfo(leg.Symbol);
                    if (info == null)
                    {
                        lblFlyDerivateQty.Visible = false;
                        hasLegData = false;
                        break;
                    }

                    legsOrderSides.Add(leg.Side);

                    string workDaysError = null;
                    int workDays = OrderFormUtils.CalcAutoWorkDays(info, now, _utils, ref workDaysError);
                    if (workDays < 0)
                    {
                        lblFlyDerivateQty.Visible = false;
                        hasLegData = false;
                        break;
                    }

                    legWorkDays.Add(workDays);

                    // Find 3rd Di1 position and qty
                    if (maxDate < info.MaturityDate)
                    {
                        actualPossitionDI = i3Pos;
                        i1Fly2 = (double)leg.nudQty.Value;
                        maxDate = info.MaturityDate;
                    }

                    ++i3Pos;
                }

                // A zero quantity on the latest leg hides the label. The tolerance check below is
                // therefore only reached for nonzero values under 0.00001, such as 0.000005.
                if (!hasLegData || i1Fly2 == 0)
                {
                    lblFlyDerivateQty.Visible = false;
                }
                else
                {
                    bool addValues = false;

                    if (Math.Abs(i1Fly2) < 0.00001) // floating-point comparison, precision 0.00001
                    {
                        // O IRR does springer só faz o cálculo quando a 3 perna for não nula.
                        // Para resolver esse problema, quando vier uma qty vazia ou nula, a adaptamos para 1,
                        // e depois desfazemos essa adaptação.

                        i1Fly2 = 1;
                        // addValues makes the loop below show raw ratios with "x" instead of
                        // rounded lot quantities.
                        addValues = true;
                    }
                    
                    // isDiPos is true only for exactly four legs whose sides match
                    // _legsOrderSidesCVVC or _legsOrderSidesVCCV position by position.
                    bool isDiPos = CompareOrderSide(legsOrderSides, _legsOrderSidesCVVC) || CompareOrderSide(legsOrderSides, _legsOrderSidesVCCV);

                    // Only error code 1 counts as success. rateResult1, auxRates, qtyListCalc and
                    // errorStr are not read here.
                    var errCode = EFMath.RateDIsQties(legRateSymbol, legWorkDays, isDiPos, i1Fly2, out double rateResult1, out List<double> auxRates, out List<double> qtyListCalc, out List<double> qtyResult2, out string errorStr);

                    if (errCode != 1)
                    {
                        lblFlyDerivateQty.Visible = false;
                    }
                    else
                    {
                        SeparatorStringBuilder txtQtysInclination = new SeparatorStringBuilder(" / ");
                        // revertingM3 rescales the results into multipliers per unit of the latest
                        // leg. Example: a latest-leg quantity of 50 and a result of 120 store 2.4.
                        double revertingM3 = 1.0 / i1Fly2;
                        // Garante que a qty da 3a perna seja 1, não caindo na condição do else abaixo
                        if (qtyResult2.Count == n)
                            qtyResult2.RemoveAt(actualPossitionDI);             // retira o qty da 3a posição com qty diferente de zero

                        // Formata a string das qtys do cupom limpo                        
                        for (i3Pos = 0; i3Pos < qtyResult2.Count; i3Pos++)
                        {
                            // When the latest leg's entry was removed, later entries sit one index
                            // earlier. The RoundLot lookup and AssignQtyMultipliers both use that
                            // shifted index against ucSymbolList.Legs.
                            double newQty = qtyResult2[i3Pos];
                            if (!addValues)
                            {
                                // Example: newQty 137 with RoundLot 5 gives 27.4 lots, rounded to
                                // 27, so "135" is shown.
                                StockInfo infoToChange = DataManager.GetInfoOrDefault(ucSymbolList.Legs[i3Pos].Symbol);
                                txtQtysInclination.Append(((int)Math.Round(newQty / infoToChange.RoundLot) * infoToChange.RoundLot).ToString("N0"));   // "N0": numeric string with zero decimal places. Decimal point and thousands grouping, if any, are inserted.
                            }
                            else
                            {
                                txtQtysInclination.Append("x" + newQty.ToString("N4"));
                            }

                            // Corrigindo valor para 1
                            qtyResult2[i3Pos] = newQty * revertingM3;
                        }

                        // Preenche a label da qty do clico limpo
              
                        lblFlyDerivateQty.Text = Resources.FlyDerivate + ": " + txtQtysInclination;
                        // The Tag holds the rescaled multipliers, while the text shows quantities
                        // before the rescaling.
                        lblFlyDerivateQty.Tag = qtyResult2;
                        lblFlyDerivateQty.Visible = true;
                    }
                }

                // Panel visibility depends only on the forward and duration labels. The return
                // value reflects only whether a duration suggestion was built.
                flpSymbolOptions.Visible = (lblForwardQty.Visible || lblDurationQty.Visible);
                return isValueValid;
            }
        }

        /// <summary>
        /// Returns true only when legsSides has exactly four entries and each equals compare at the
        /// same index. compare needs at least four entries.
        /// </summary>
        bool CompareOrderSide(List<OrderSide> legsSides, List<OrderSide> compare)
        {
            bool areEquals = true;
            // Verifca se tem 4 dis
            if (legsSides.Count == 4)
            {
                for (int i = 0; i < legsSides.Count; i++)
                {
                    areEquals = legsSides[i] == compare[i];
                    if (!areEquals)
                    {
                        return false;
                    }
                }
            }
            else
            {
                areEquals = false;
            }

            return areEquals;
        }

        /// <summary>
        /// Forward break-even method.
        /// </summary>
        /// <param name="count">Number of multipliers to produce</param>
        /// <param name="longInfo">The longest dated instrument, with which all other instruments are compared</param>
        /// <param name="infoList">The symbols with which we will compare the subject instrument. The subject instrument is not there.</param>
        /// <param name="svr">Strategy value provider</param>
        /// <returns>Multipliers with which is guaranteed positive return in 1 bp ALTA, and at least big enough moves will be positive return</returns>
        public List<double> GetMultiplierList(int count, StockInfo longInfo, List<StockInfo> infoList, IStrategyValueRequest svr)
        {
            // Walks the sorted points with a sliding window. At step i, rate0/T0 is the previous
            // point, rate1/T2 the current one and rate0i/T0i the next one from infoList[i + 1].
            // Step 0 adds double.MinValue for the longest leg and fixes the scale multiplier0.
            // Each later step adds adjFactors / zeroDI × multiplier0, so count entries are
            // returned.
            var time = this.im.Get<ITimeSource>();
            var now = time.GetCurrentDateTime();
            // The capacity count - 1 is only a hint; the method adds count entries.
            List<double> multiplierList = new List<double>(count - 1);
            string workDaysError = null;

            // action -- estimate the appropriate qtys for each leg

            // yL
            var strategyValue0 = GetRecentOrOldStrategyValue(svr, longInfo.Symbol);
            var rate0 = Utils.GetLastPrice(strategyValue0);

            // Td0 -- workdays until expiration
            int daysToMaturity0 = OrderFormUtils.CalcAutoWorkDays(longInfo, now, _utils, ref workDaysError);

            // T0 -- workdays until expiration (years)
            double T0 = daysToMaturity0 / 252.0;

            // coeff[0]
            double multiplier0 = double.NaN;

            // Both start at the longest point, so at step 0 the current point is the longest leg
            // itself.
            float rate1 = rate0;   // yj
            double T2 = T0;         // Ti
            for (int i = 0; i < count; i++)
            {
                double adjFactors = 0;

                float rate0i = float.NaN;     // yi + 1
                double T0i = double.NaN;
                // Only the last step has no next point, so there adjFactors holds only the
                // previous-point term added below.
                if (i < count - 1)
                {
                    // yi + 1
                    var info0i = infoList[i + 1];
                    var strategyValue = GetRecentOrOldStrategyValue(svr, info0i.Symbol);  // one of the other points on di1 curve
                    rate0i = Utils.GetLastPrice(strategyValue);

                    // Ti + 1
                    int daysToMaturity0i = OrderFormUtils.CalcAutoWorkDays(info0i, now, _utils, ref workDaysError);
                    T0i = daysToMaturity0i / 252.0;

                    // This term divides by T2 - T0i, so two points with the same work-day count
                    // produce infinite or NaN values.
                    adjFactors += Math.Pow(1 + rate0i * 0.01, -T0i / (T2 - T0i)) * T2 / (T2 - T0i) * Math.Pow(1 + rate1 * 0.01, T2 / (T2 - T0i) - 1);
                }

                if (i == 0)
                {
                    // Example: rate 10 and T0 = 1 give zeroDI = 10 × 1.1^-2 ≈ 8.264.
                    double zeroDI = 10 * T0 * Math.Pow(1 + rate0 * 0.01, -T0 - 1);
                    // With count 1, adjFactors stays 0 and multiplier0 becomes infinite. It is not
                    // read again because no later step runs.
                    multiplier0 = zeroDI / adjFactors;

                    multiplierList.Add(double.MinValue);
                }
                else if (i > 0)
                {
                    // By this step, the shift at the end of the previous iteration has moved
                    // rate0/T0 to the previous point.
                    var pow = -Math.Pow(1 + rate0 * 0.01, T0 / (T0 - T2)) * (-T2 / (T0 - T2)) * Math.Pow(1 + rate1 * 0.01, -T2 / (T0 - T2) - 1);
                    adjFactors += pow;

                    double zeroDI = 10 * T2 * Math.Pow(1 + rate1 * 0.01, -T2 - 1);
                    double multiplier1 = adjFactors / zeroDI * multiplier0;

                    multiplierList.Add(multiplier1);
                }

                // Shifts the window so that the current point becomes the previous one for the
                // next step.
                rate0 = rate1;
                T0 = T2;

                if (i < count - 1)
                {
                    rate1 = rate0i;
                    T2 = T0i;
                }
            }

            return multiplierList;
        }

        /// <summary>
        /// Compares b to a, so later maturity dates sort first.
        /// </summary>
        int SortLegLongestToShortest(LegQtyEstimateData a, LegQtyEstimateData b) => b.Info.MaturityDate.CompareTo(a.Info.MaturityDate);



        /// <summary>
        /// First hides the panel and the duration and forward labels. On a master multi-edit form,
        /// the call is repeated on each item's form, which uses its own label Tags. A failed cast
        /// logs an error and stops, leaving the items already handled changed. The direct cast of
        /// ActiveOrderForm throws if the form is of another type.
        /// </summary>
        void AssignQtyMultipliers(SymbolOptionType type)
        {
            flpSymbolOptions.Visible = false;
            lblDurationQty.Visible = false;
            lblForwardQty.Visible = false;

            if (this.ParentFrmOrder != null && this.ParentFrmOrder.MultiEdit != null && this.ParentFrmOrder.MultiEdit.IsMasterMultiEdit)
            {
                var formOwner = this.ParentFrmOrder.MultiEdit as FrmMultiEdit;
                if (formOwner == null)
                {
                    Log.Error("Can't cast MultiEdit to FrmMultiEdit");
                    return;
                }

                var multiEditGroup = formOwner.MultiEditGroup;
                foreach (var item in multiEditGroup.Items)
                {
                    var multiEditItem = item as VoMultiEditItem;
                    if (multiEditItem ==  null)
                    {
                        Log.Error("Can't cast IMultiEdit to VoMultiEditItem");
                        return;
                    }

                    var formItem = (FrmSpreadMultiLeg)multiEditItem.FrmOrder.ActiveOrderForm;
                    formItem.AssignQtyMultipliers(type);
                }
                return;
            }

            using (_selfUpdate.CreateLock())
            {
                List<double> multiplierList;
                switch (type)
                {
                    case SymbolOptionType.AssignQtyByDuration:
                        // The list is whatever CheckSuggestQtys last stored in that label's Tag.
                        multiplierList = (List<double>)lblDurationQty.Tag;
                        break;
                    case SymbolOptionType.AssignQtyByForward:
                        multiplierList = (List<double>)lblForwardQty.Tag;
                        break;
                    case SymbolOptionType.AssignQtyByFlyDerivate:
                        multiplierList = (List<double>)lblFlyDerivateQty.Tag;
                        break;
                    default:
                        Log.Error("Unexpected SymbolOptionType: {0} on FrmSpreadMultileg.AssignQtyMultipliers()", type);
                        return;
                }

                IFormatProvider fp = this.im.Get<IFormatProvider>();
                // Turns on the multiplier column before filling it. Index i of the list is written
                // to leg i.
                ucSymbolList.QtyMultVisible = true;

                for (int i = 0; i < multiplierList.Count; i++)
                {
                    double d = multiplierList[i];

                    if (d != double.MinValue)   // Quando Long Leg, o valor é double.MinValue, o que deve ser ignorado.
                    {
                        // Formats with the IFormatProvider obtained from im.
                        ucSymbolList.Legs[i].txtQtyMult.Text = d.ToString(fp);
                    }
                    else
                    {
                        ucSymbolList.Legs[i].txtQtyMult.Text = "";
                    }
                }
            }
            // mesmo pos update manual
            OnQtyMultControlTextChanged(null);           
        }

        /// <summary>
        /// Each suggestion label applies its own list when clicked.
        /// </summary>
        private void lblDurationQty_Click(object sender, EventArgs e)
        {
            AssignQtyMultipliers(SymbolOptionType.AssignQtyByDuration);
        }

        private void lblForwardQty_Click(object sender, EventArgs e)
        {
            AssignQtyMultipliers(SymbolOptionType.AssignQtyByForward);
        }

        private void lblFlyDerivateQty_Click(object sender, EventArgs e)
        {
            AssignQtyMultipliers(SymbolOptionType.AssignQtyByFlyDerivate);
        }

        #endregion

        #region UiNullableList<SymbolControls> Events

        /// <summary>
        /// Leaving a symbol control refreshes the method, menu, client label, inversion and
        /// suggestions in this order. CheckSuggestQtys's return value is ignored. Afterwards,
        /// proportional quantities are updated for every effective leg's symbol combo.
        /// </summary>
        private void OnSymbolControlLeave(object sender, EventArgs e)
        {
            UpdateCmbMethod();
            _updateEstCoefSignal.Signal();
            UpdateChangeToMenu();
            UpdateClientLabel();
            CheckInvert();
            CheckSuggestQtys();
            UpdateStrategyValues(false);

            // Leave another leg, sender is the other leg
            var leg = ucSymbolList.GetLeg(sender);
            
            // Quando a qty for de um básico, atualiza as demais pernas onde a qty for proporcional
            for (int i = ucSymbolList.NumEffectiveLegs, j = 0; j < i; j++)
            {
                var currentLeg = ucSymbolList.Legs[j];
                _utils.UpdateProportionalQtys(ucSymbolList.Legs[j].cmbSymbol);
            }
        }

        /// <summary>
        /// The event is cancelled only when the asset permission check fails for this leg's symbol.
        /// For SwaptionsDI, legs #2 and #3 are checked against the symbols derived from leg #1, and
        /// a mismatch sets a validator error without cancelling the event. Legs[1] and Legs[2] are
        /// indexed without checking the leg count.
        /// </summary>
        private void OnSymbolControlValidating(object sender, CancelEventArgs e)
        {
            var leg = ucSymbolList.GetLeg(sender);
            bool cancelEvent = !_utils.CheckBlockAssetPermission("Robot.Strategy.Spread.MultiLeg", leg.cmbSymbol);
            if (Strategy == UiStrategy.SwaptionsDI)
            {
                var first = ucSymbolList.Legs[0];
                var firstInfo = DataManager.GetInfo(first.Symbol);
                string symbol1, symbol2;
                if (GetDi1ForSwapOption(firstInfo, out symbol1, out symbol2))
                {
                    _errorValidator.ValidateEqualWithName(ucSymbolList.Legs[1].cmbSymbol, symbol1, true, string.Format(Resources.LegX, "#2"));
                    _errorValidator.ValidateEqualWithName(ucSymbolList.Legs[2].cmbSymbol, symbol2, true, string.Format(Resources.LegX, "#3"));
                }
                else
                {
                    _errorValidator.ValidateSuccess(ucSymbolList.Legs[1].cmbSymbol);
                    _errorValidator.ValidateSuccess(ucSymbolList.Legs[2].cmbSymbol);
                }                
            }

            if (cancelEvent)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rate entry is enabled only for the three money-market segments. Under SwaptionsDI, the
        /// work-days control keeps its current enabled state.
        /// </summary>
        private void OnSymbolControlTextChanged(object sender, EventArgs e)
        {
            _updateEstCoefSignal.Signal();

            var leg = ucSymbolList.GetLeg(sender);
            if (leg == null)
                return;

            var info = DataManager.GetInfo(leg.Symbol);
            if (info != null)
            {
                bool isMoneyMarket;
                switch (info.MarketSegment)
                {
                    case MarketSegmentEF.MoneyMarketForex:
                    case MarketSegmentEF.MoneyMarket:
                    case MarketSegmentEF.MoneyMarket28200:
                        isMoneyMarket = true;
                        break;
                    default:
                        isMoneyMarket = false;
                        break;
                }
                leg.txtRate.Enabled = isMoneyMarket;
                if (this.Strategy != UiStrategy.SwaptionsDI)
                {
                    leg.nudWorkDays.Enabled = isMoneyMarket;
                }
            }

            // Quando a estrutura for swaption-di, traz as 3 pernas juntas
            if (this.Strategy == UiStrategy.SwaptionsDI)
            {
                // Returns during self-updates, such as the symbol assignments below that pass
                // _selfUpdate, and when fewer than three legs exist.
                if (_selfUpdate.Locked || ucSymbolList.Legs.Count < 3)
                    return;

                var index = leg.Index;
                // A change on leg #1 fills legs #2 and #3 with the derived symbols, then rechecks
                // quantity and symbol validation for leg #1.
                if (index == 0)
                {
                    string symbol1, symbol2;
                    if (GetDi1ForSwapOption(info, out symbol1, out symbol2))
                    {
                        var first = ucSymbolList.Legs[0];

                        _utils.CheckAssignSymbol(_selfUpdate, ucSymbolList.Legs[1], symbol1);
                        _utils.CheckAssignSymbol(_selfUpdate, ucSymbolList.Legs[2], symbol2);

                        // Chama para verificar a qty
                        OnSideAndQtySwaptionsDIValidate(first, false);

                        // Force check to avoid different symbols
                        OnSymbolControlValidating(first.cmbSymbol, new CancelEventArgs());
                    }
                }
                else if (index == 1 || index == 2)
                {
                    // A change on leg #2 or #3 looks for options on leg #3's symbol whose
                    // characters 3–5 match leg #2's, ignoring case. Example: "ABC123" and "XYZ123"
                    // both compare "123".
                    var first = ucSymbolList.Legs[0];
                    var middle = ucSymbolList.Legs[1];
                    var last = ucSymbolList.Legs[2];
                    var dapInfo = DataManager.GetInfo(middle.Symbol);
                    var di1Info = DataManager.GetInfo(last.Symbol);

                    if (dapInfo == null || di1Info == null)
                        return;

                    var securities = DataManager.GetSecurities(SymbolType.BmfFOption);
                    if (securities == null)
                        return;

                    var newOption = new List<string>();
                    // Enumeration of the shared securities collection happens while holding
                    // DataManager.SecuritiesSyncRoot.
                    using (Safe.LockInternal(DataManager.SecuritiesSyncRoot))
                    {
                        foreach (var option in securities.Values)
                        {
                            if (option.UnderlyingSymbol != di1Info.Symbol)
                                continue;
                            if (dapInfo.Symbol.Length < 6 || option.Symbol.Length < 6)
                                continue;
                            var secondMath = option.Symbol.Substring(3, 3);
                            var firstMath = dapInfo.Symbol.Substring(3, 3);
                            if (String.Compare(secondMath, firstMath, true) != 0)
                                continue; // maturity not equal

                            // If leg #1 already holds a matching option, nothing is changed.
                            if (option.Symbol == first.Symbol)
                                return;

                            newOption.Add(option.Symbol);
                        }
                    }

                    if (newOption.Count == 0)
                        return;

                    // Fewer than eight candidates are passed as a list to leg #1. Otherwise leg #1
                    // gets the first six characters of the first candidate in enumeration order.
                    if (newOption.Count < 8)
                    {
                        _utils.CheckAssignSymbols(_selfUpdate, first, newOption);
                        return;
                    }

                    if (newOption[0].Length >= 6)
                    {
                        _utils.CheckAssignSymbol(_selfUpdate, first, newOption[0].Substring(0, 6));
                        return;
                    }
                }
            }
        }

        #endregion UiNullableList<SymbolControls> Events
    }
}
