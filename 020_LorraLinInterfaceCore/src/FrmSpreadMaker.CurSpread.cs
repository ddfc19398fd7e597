/*
 * Rounds a price difference to the fewest decimals that keep its cash gain estimate, and rebuilds
 * the current-spread display of the spread order form. UpdateCurSpreadLabel reads both leg symbols
 * from the combo boxes and gets an IStrategy for the execution-condition text. It then fetches
 * strategy values for both legs and computes a market coefficient from book prices and a second
 * one from last prices, according to the selected SpreadMethod. Each method fills the shared
 * formula controls (prefixes, price parts, operator, result), the coefficient labels and the
 * tooltip, and Invert swaps or negates the legs first. The refresh runs with ucFormula layout
 * suspended and is skipped while _selfUpdate is locked.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

using EFMsgs;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.App.Fix;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary.MD;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
	{
        #region round numbers

		/// <summary>
		/// Calcula arredondamento para primeiro dígito ou digito significativo, se mais de 1 dígito.
		/// </summary>
		private static double RoundDiffPreservingGainEstimate(
			double diff, 
			double qty, 
			double gain,
			double mult, bool invert,
			StockInfo buyInfo,
			StockInfo sellInfo)
		{
			// Works in two passes. The first finds the power of ten that makes diff an integer.
			// The second removes one decimal at a time while the gain from CalcCashGainFromDiff,
			// rounded to tick precision, still matches the given gain. For diff = 0.125 the first
			// pass ends with multADiff = 1000, and the second tries 0.12, 0.1 and 0 (Math.Round
			// sends halves to even, so 12.5 becomes 12 and 1.25 becomes 1).
			double roundedRoundedDiff;
			double multADiff = 1;
			double scaledDiff = diff;

			while(true)
			{
				// The 0.00001 tolerance absorbs binary floating error, so a value such as 0.1 * 10
				// counts as integral.
				roundedRoundedDiff = Math.Round(scaledDiff);
				if (Math.Abs(roundedRoundedDiff - scaledDiff) < 0.00001)
					break;

				// multADiff stays an exact power of ten, and scaledDiff is recomputed from diff
				// each time rather than multiplied step by step, so error does not accumulate.
				multADiff *= 10;
				scaledDiff = diff * multADiff;
			}

			// multADiff still at 1 means diff was already a whole number, so there is nothing to
			// round away.
			if (multADiff < 1.1)
				return diff;

			// Gain precision uses the larger tick denominator of the two legs, but never fewer
			// than two decimals; a null StockInfo simply leaves the current value.
			int ticks = 2;
			if (buyInfo != null && buyInfo.TickSizeDenominator > ticks)
				ticks =  buyInfo.TickSizeDenominator;
			if (sellInfo != null && sellInfo.TickSizeDenominator > ticks)
				ticks =  sellInfo.TickSizeDenominator;

			// With ticks = 2, m10Ticks is 100 and mFrac is 0.01, so a gain of 12.3456 is compared
			// as 12.35.
			double m10Ticks = Math.Pow(10, ticks);
			double mFrac = 1d/m10Ticks;
			// The reference gain is rounded once up front, so every candidate is compared at the
			// same precision.
			gain = Math.Round(gain * m10Ticks) * mFrac;
			double lastBestDiff = diff;

			while (multADiff > 1d)
			{
				multADiff /= 10;
				// Each pass drops one decimal place by dividing multADiff by 10 and rounding diff
				// at that scale.
				scaledDiff = Math.Round(diff * multADiff) / multADiff;

				double gainNow = Math.Round(CalcCashGainFromDiff(scaledDiff, qty, mult, invert) * m10Ticks) * mFrac;

				// The first candidate whose rounded gain differs stops the search, and the
				// previous candidate is returned (initially diff itself).
				if (Math.Abs(gainNow - gain) > 0.00001)
					return lastBestDiff;

				lastBestDiff = scaledDiff;

			}

			return diff;
		}

		/// <summary>
		/// Instance wrapper that resolves the StockInfo of both legs from the current combo box
		/// texts. It passes _formulaMult and Invert to the static routine, and GetInfo results go
		/// through unchanged, including null.
		/// </summary>
		private double RoundDiffPreservingGainEstimatee(
			double diff, 
			double qty, 
			double gain)
		{
			StockInfo buyInfo = DataManager.GetInfo(cmbBuySymbol.Text);
			StockInfo sellInfo = DataManager.GetInfo(cmbSellSymbol.Text);

			return RoundDiffPreservingGainEstimate(diff, qty, gain, _formulaMult, this.Invert, buyInfo, sellInfo);
		}
		#endregion

		/// <summary>
		/// Recomputes the spread shown in the formula strip, the coefficient labels and the
		/// tooltip. It returns at once while _selfUpdate is locked, so changes the form makes to
		/// its own controls do not re-enter it.
		/// </summary>
		void UpdateCurSpreadLabel()
		{
			if (_selfUpdate.Locked )
				return;

			var method = this.Method;

			// Every formula prefix and the suffix are cleared first, so text set by a previous
			// method, such as the RatioMult "(" prefix, does not survive a method change. The null
			// checks let this run before those controls exist.
			if(_aFormulaPrefix != null)
				_aFormulaPrefix.Text = "";
			if(_bFormulaPrefix != null)
				_bFormulaPrefix.Text = "";
			if(_aFormulaMultPrefix != null)
				_aFormulaMultPrefix.Text = "";
			if(_bFormulaMultPrefix != null)
				_bFormulaMultPrefix.Text = "";
			if(_formulaSufix != null)
				_formulaSufix.Text = "";

			// Only weighted differences show the multiplier formula parts; every other case hides
			// them here.
			if(IsWeightedDifference())
			{
				_aMultFormula.Visible = true;
				_bMultFormula.Visible = true;
				UpdateWeightedDiffMultFormula();
			}
			else
			{
				HideMultFormulas();
			}
			
			
			IStrategyValueRequest req = im.Get<IStrategyValueRequest>();

			// These placeholders are set before the checks below, so an early return leaves "-"
			// visible instead of a stale value.
			lblCoef.Text = Properties.Resources.CoefficientAbrev4 + ": - ";
			lblCoefByLast.Text = Properties.Resources.LastAbrev4 + ": - ";

			// Without a parent order form, or when either leg holds the MULTIPLE marker, no single
			// spread can be computed and the rest is skipped.
			if(null == ParentFrmOrder ||
				string.Equals(cmbBuySymbol.Text, VirtualOrderImporter.MULTIPLE, StringComparison.CurrentCultureIgnoreCase) ||
				string.Equals(cmbSellSymbol.Text, VirtualOrderImporter.MULTIPLE, StringComparison.CurrentCultureIgnoreCase) )
				return;

			lblSellUnderlyingQtyEstimate.Text = "";
			lblBuyUnderlyingQtyEstimate.Text = "";

			// Layout is suspended here and resumed through the guard built from
			// UcFormula_ResumeLayout. The using block disposes that guard on every exit, including
			// the many early returns below.
			ucFormula.SuspendLayout();
			using ( var deferedLayout = Guardian.Guard(UcFormula_ResumeLayout) )
			{
				// Trimmed here, while the MULTIPLE comparison above used the untrimmed text.
				string symbol1 = cmbBuySymbol.Text.Trim();
				string symbol2 = cmbSellSymbol.Text.Trim();

				StockInfo info1 = DataManager.GetInfo(symbol1);
				StockInfo info2 = DataManager.GetInfo(symbol2);

				// buySymbol keeps the original leg order even after symbol1 and symbol2 are
				// swapped for Invert; ForwardEstimate compares the rollover's long future against
				// it.
				string buySymbol = symbol1;
				string sellSymbol = symbol2;

				StockInfo buyInfo = info1;
				StockInfo sellInfo = info2;
				// A leg without StockInfo is treated as having a contract multiplier of 1.
				double buyMult = 1;
				double sellMult = 1;

				if (info1 != null)
					buyMult = info1.ContractMultiplier;
				if (info2 != null)
					sellMult = info2.ContractMultiplier;

				
				IStrategy strat = null;
				string serr;
				// The strategy is built from the virtual order only to read its ComparerSymbol. If
				// building throws, the error is logged and a SpreadStrategy constructed with null
				// is used, so the condition text below still gets filled.
				try
				{
					strat = GetStrategy(((IOrderForm)this).BuildVirtualOrder(ExportOptions.None),out serr);
				}
				catch(Exception e)
				{
					Log.Exception(
						Log.Level.Error,
						"Não foi possivel criar objeto Robot.Strategy para '{0}'.",
						e,
						ParentFrmOrder.Text);
				}
				// This also covers GetStrategy returning null without throwing.
				if (strat == null)
				{
					strat = new SpreadStrategy(null);
				}

				string selectSymbol = strat.ComparerSymbol;
				_equal1Formula.Text = "=";


				// Sets the left side of the formula and the execution-condition text; a method not
				// listed here keeps whatever text was there before.
				switch(method)
				{
					case SpreadMethod.Diff:
					case SpreadMethod.ExpressionDiff:
					case SpreadMethod.DiffMinDupL:
					case SpreadMethod.DiffMaxDupL:
					case SpreadMethod.DiffGetNoCost:
					case SpreadMethod.WeightedDiff:
					case SpreadMethod.ForwardEstimate:
					case SpreadMethod.ExpressionSum:
					case SpreadMethod.YieldCurveInversionCutEstimateDI:
					case SpreadMethod.YieldCurveInversionRiskPerMaturity:
					case SpreadMethod.BoxSpread:
						_equal0Formula.Text = "D = ";
						lblExecCondition.Text = string.Format("{0} D {1} DIF_SEL", Properties.Resources.ExecuteIf, selectSymbol);
						break;								
					case SpreadMethod.Ratio:
					case SpreadMethod.RatioMult:
						_equal0Formula.Text = "RAT =";
						lblExecCondition.Text = string.Format("{0} RAT {1} RAT_SEL", Properties.Resources.ExecuteIf, selectSymbol);
						break;
					case SpreadMethod.VolComp:
					case SpreadMethod.VolDif:
						_equal0Formula.Text = "VOL =";
						lblExecCondition.Text = string.Format("{0} VOL {1} VOL_SEL", Properties.Resources.ExecuteIf, selectSymbol);
						break;
				}



				StrategyValue w1;
				StrategyValue w2;


				// Everything from fetching the strategy values to writing the coefficient labels
				// runs inside the scope returned by Safe.Lock on lblCoef.
				using(Safe.Lock(lblCoef))
				{
				w1 = req.GetStrategyValue(symbol1);
				w2 = req.GetStrategyValue(symbol2);

				// If either leg has no value, the placeholders set earlier stay visible.
				if(w1 == null || w2 == null)
					return;

				ValidateCoefficient();

				// double.MinValue means "not computed". A method that reaches no branch of the
				// switch below keeps this value, and the coefficient label is then not rewritten.
				double marketCoef = double.MinValue;
				double lastPxCoef = double.MinValue;
				string curCoefValueExpl = null, curCoefValueExplByLast = null;
				IFormatProvider fp = im.Get<IFormatProvider >();

				// Volatility methods compute no price coefficient and always return here. With one
				// option leg and one non-option leg, the tooltip is cleared and the buy/sell
				// volatility label updated. With two option legs, only VolDif refreshes the skew
				// label.
				if (method == SpreadMethod.VolDif || method == SpreadMethod.VolComp)
				{
					if (BuyIsOption != SellIsOption)
					{
						SetCurSpreadTooltip("", "");
						UpdateVolBuySellLabel(strat);
						return;
					}

					if(BuyIsOption && SellIsOption && method != SpreadMethod.VolComp)
						UpdateVolSkewLabel();
					return;
				}

				// Book prices come from GetBuyPrice and GetSellPrice, last prices from
				// Utils.GetLastPrice. Each method derives marketCoef from the former and
				// lastPxCoef from the latter with the same formula.
				double buyPrice = GetBuyPrice(w1);
				double sellPrice = GetSellPrice(w2);
				double buyLastPrice = Utils.GetLastPrice(w1);
				double sellLastPrice = Utils.GetLastPrice(w2);

				// Copies taken before any Invert swap or RatioMult conversion.
				double origBuyPrice = buyPrice;
				double origSellPrice = sellPrice;
				double origBuyLastPrice = buyLastPrice;
				double origSellLastPrice = sellLastPrice;
				IFormatProvider cir = im.Get<IFormatProvider >();



				switch(method)
				{
					case SpreadMethod.Diff:
					case SpreadMethod.ExpressionDiff:
					case SpreadMethod.DiffMinDupL:
					case SpreadMethod.WeightedDiff:
					case SpreadMethod.DiffMaxDupL:
					case SpreadMethod.DiffGetNoCost:
					case SpreadMethod.BoxSpread:
						{
						// With MULTIPLE quantities the expression and box methods cannot weight
						// the legs, so only the marker is shown.
						if((method == SpreadMethod.ExpressionDiff || method == SpreadMethod.BoxSpread) &&
							(string.Compare(txtBuyQty.Text, VirtualOrderImporter.MULTIPLE, true) == 0 ||
							 string.Compare(txtSellQty.Text, VirtualOrderImporter.MULTIPLE, true) == 0))
						{
							lblCoef.Text = VirtualOrderImporter.MULTIPLE;
							lblCoefByLast.Text = "";
							lblAgressiveCoef.Visible = false;
							SetCurSpreadTooltip("", "");
							return;
						}

						lblGreeks.Visible = false;

						// Unparsable quantities count as 0 lots.
						long buyLots = _utils.ParseLongOrDefault(txtBuyQty.Text, 0);
						long sellLots = _utils.ParseLongOrDefault(txtSellQty.Text, 0);

						// BoxSpread values each leg as price × lots × contract multiplier. Buy 10
						// × 2 lots × 1 minus sell 8 × 3 lots × 1 gives 20 − 24 = −4, which is then
						// scaled by _formulaMult. Invert swaps the legs first, lots and
						// multipliers included, so the result becomes sell leg minus buy leg.
						if(method == SpreadMethod.BoxSpread)
						{
							if(Invert)
							{
								Swap(ref buyPrice, ref sellPrice);
								Swap(ref buyLastPrice, ref sellLastPrice);
								Swap(ref buyLots, ref sellLots);
								Swap(ref symbol1, ref symbol2);
								Swap(ref info1, ref info2);
								Swap(ref origBuyLastPrice, ref origSellLastPrice);
								Swap(ref buyMult, ref sellMult);
							}

							marketCoef = buyPrice * buyLots * buyMult - sellPrice * sellLots * sellMult;
							lastPxCoef = buyLastPrice * buyLots * buyMult - sellLastPrice * sellLots * sellMult;
							curCoefValueExpl = "";

							marketCoef *= _formulaMult;
							lastPxCoef *= _formulaMult;

							_aFormulaPrefix.Text = Utils.PrintQuantity(info1, buyLots) + " x ";
							_bFormulaPrefix.Text = Utils.PrintQuantity(info2, sellLots) + " x ";
							// A multiplier of 1 adds no "1 x " to the strip.
							_aFormulaMultPrefix.Text = buyMult == 1 ? "" : buyMult.ToString() + " x ";
							_bFormulaMultPrefix.Text = sellMult == 1 ? "" : sellMult.ToString() + " x ";

							_aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice);
							_bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice);

							_aPriceFormula.DetailsText = symbol1;
							_bPriceFormula.DetailsText = symbol2;

							_operationFormula.Text = "-";
							_mrktDiffFormula.Text = Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir);
						}
						else if(!IsWeightedDifference())
						{
							// Plain difference is buy minus sell, e.g. 105.50 − 103.25 = 2.25.
							// With Invert the legs are swapped first, giving −2.25. _formulaMult
							// is not applied in this branch.
							if(Invert)
							{
								Swap(ref buyPrice, ref sellPrice);
								Swap(ref buyLastPrice, ref sellLastPrice);
								Swap(ref symbol1, ref symbol2);
								Swap(ref info1, ref info2);
								Swap(ref origBuyLastPrice, ref origSellLastPrice);
								Swap(ref buyMult, ref sellMult);
							}


							marketCoef = buyPrice - sellPrice;
							lastPxCoef = buyLastPrice - sellLastPrice;

							curCoefValueExpl = string.Format(fp, "{0:N2} - {1:N2} = {2}-{3}", buyPrice, sellPrice, symbol1, symbol2);
							curCoefValueExplByLast = string.Format(fp, "{0:N2} - {1:N2} = {2}-{3}", buyLastPrice, sellLastPrice, symbol1, symbol2);



							_aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice);
							_bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice);
							_aPriceFormula.DetailsText = symbol1;
							_bPriceFormula.DetailsText = symbol2;

							_operationFormula.Text = "-";
							_mrktDiffFormula.Text = Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir);
							HideMultFormulas();
						}
						else
						{
						    // The buy price is scaled by the ratio of lots and multipliers before
						    // subtracting. Buy 50 with 2 lots against 4 sell lots, both
						    // multipliers 1, and sell 20 gives 50 × 2 / 4 − 20 = 5. With zero sell
						    // lots the double division yields infinity or NaN rather than
						    // throwing.
						    marketCoef = buyPrice * buyLots * buyMult / (sellLots * sellMult) - sellPrice;
						    lastPxCoef = buyLastPrice * buyLots * buyMult / (sellLots * sellMult) - sellLastPrice;
						    // Invert negates the computed values here; the swap that follows only
						    // changes which prices and symbols are displayed on each side.
						    if(Invert)
						    {
							marketCoef = -marketCoef;
							lastPxCoef = -lastPxCoef;
						    }

						    if(Invert)
						    {
							Swap(ref buyPrice, ref sellPrice);
							Swap(ref buyLastPrice, ref sellLastPrice);
							Swap(ref symbol1, ref symbol2);
							Swap(ref info1, ref info2);
							Swap(ref origBuyLastPrice, ref origSellLastPrice);
							Swap(ref buyMult, ref sellMult);
						    }

						    curCoefValueExpl = "";

						    marketCoef *= _formulaMult;
						    lastPxCoef *= _formulaMult;

						    _aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice);
						    _bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice);

						    _aPriceFormula.DetailsText = symbol1;
						    _bPriceFormula.DetailsText = symbol2;

						    _operationFormula.Text = "-";
						    _mrktDiffFormula.Text = Utils.PrintPriceRatio(symbol1, symbol2, marketCoef, cir);
						}
						}
						break;
				
					case SpreadMethod.ForwardEstimate:
						{
							
							lblGreeks.Visible = false;
							// Work days become years on a 252-day basis, so 126 days gives 0.5.
							double buyWorkdaystoSettlement = (double)nudBuyWorkDays.Value / 252.0;
							double sellWorkdaystoSettlement = (double)nudSellWorkDays.Value / 252.0;

							// A missing or unparsable rate parses as −1, and any negative rate
							// stops the computation with an error shown in the formula strip.
							double buyRate = _utils.ParseDouble(txtBuyRate.Text, -1);
							double sellRate = _utils.ParseDouble(txtSellRate.Text, -1);

							if(buyRate<0 || sellRate<0)
							{
								SetFormulaError("(" + Properties.Resources.Rates + ")");
								SetCurSpreadTooltip("", "");
								return;
							}

							buyRate = WorkDays.ToContinuousRate(buyRate);
							sellRate = WorkDays.ToContinuousRate(sellRate);

							// The rollover instrument is looked up from the two leg symbols.
							// Without one, or without a strategy value for it, the formula shows
							// an error and the method returns.
							string rollSymbol = GetRolloverSymbol(
								cmbBuySymbol.Text.Trim(),
								cmbSellSymbol.Text.Trim());

							if(rollSymbol == null)
							{
								SetFormulaError("(" + Properties.Resources.UnknownRollover12 + ")");
								return;
							}

							StrategyValue wRollover = req.GetStrategyValue(rollSymbol);
							if(wRollover == null)
							{
								SetFormulaError("(" + Properties.Resources.NoRolloverPx12 + ")");
								return;
							}

							StockInfo roleLongInfo = DataManager.GetInfo(rollSymbol);
							double rolloverWorkdaystoSettlement;
							double rolloverRate;
							double rolloverPrice;
							double rolloverLastPrice;

							// The rollover takes the term and rate of the other leg. When its long
							// future is the buy symbol, its buy-side price is negated so it is
							// subtracted; otherwise its sell-side price is added as is.
							if(roleLongInfo.FutureLong == buySymbol)
							{
								rolloverWorkdaystoSettlement = sellWorkdaystoSettlement;
								rolloverRate = sellRate;
								rolloverPrice = -GetBuyPrice(wRollover);
								rolloverLastPrice = -Utils.GetLastPrice(wRollover);
							}
							else
							{
								rolloverWorkdaystoSettlement = buyWorkdaystoSettlement;
								rolloverRate = buyRate;
								rolloverPrice = GetSellPrice(wRollover);
								rolloverLastPrice = Utils.GetLastPrice(wRollover);
							}


							// Invert flips the rollover sign again, to match the reversed leg
							// order used in the coefficient below.
							if(Invert)
							{
								rolloverPrice = -rolloverPrice;
								rolloverLastPrice = -rolloverLastPrice;
							}

							// Each price, the rollover included, is brought to present value with
							// its own term and rate before they are combined.
							double forwardBuyPrice = WorkDays.ConvertToPresentPrice(buyPrice, buyWorkdaystoSettlement, buyRate);
							double forwardSellPrice = WorkDays.ConvertToPresentPrice(sellPrice, sellWorkdaystoSettlement, sellRate);
							double forwardRolloverPrice = WorkDays.ConvertToPresentPrice(rolloverPrice, rolloverWorkdaystoSettlement, rolloverRate);


							double forwardBuyLastPrice = WorkDays.ConvertToPresentPrice(buyLastPrice, buyWorkdaystoSettlement, buyRate);
							double forwardSellLastPrice = WorkDays.ConvertToPresentPrice(sellLastPrice, sellWorkdaystoSettlement, sellRate);
							double forwardRolloverLastPrice = WorkDays.ConvertToPresentPrice(rolloverLastPrice, rolloverWorkdaystoSettlement, rolloverRate);

							// echar carries the rollover's sign into the display, where only its
							// absolute value is printed.
							char echar = rolloverPrice >=0 ? '+' : '-'; 

							if(!Invert)
							{
								_aPriceFormula.Text = Utils.PrintPrice(info1, forwardBuyPrice);
								_bPriceFormula.Text = Utils.PrintPrice(info2, forwardSellPrice) +
										" " + echar + " " + Utils.PrintPrice(rollSymbol, Math.Abs(forwardRolloverPrice));
								_aPriceFormula.DetailsText = symbol1;
								_bPriceFormula.DetailsText = symbol2 + " " + echar + " " + rollSymbol;
							}
							else
							{
								_aPriceFormula.Text = Utils.PrintPrice(info2, forwardSellPrice) +
										" " + echar + " " + Utils.PrintPrice(rollSymbol, Math.Abs(forwardRolloverPrice));
								_bPriceFormula.Text = Utils.PrintPrice(info1, forwardBuyPrice);
								
								_aPriceFormula.DetailsText = symbol2;
								_bPriceFormula.DetailsText = symbol1 + " " + echar + " " + rollSymbol;
							}

							
							_operationFormula.Text = "-";

							// marketCoef is forward buy − forward sell + signed forward rollover,
							// e.g. 100 − 95 + (−2) = 3; with Invert the two legs trade places
							// instead.
							if(!Invert)
							{
								marketCoef = forwardBuyPrice - forwardSellPrice + forwardRolloverPrice;
								lastPxCoef = forwardBuyLastPrice - forwardSellLastPrice + forwardRolloverLastPrice;

								// The tooltip lists the present values, then the raw prices inside
								// p(...), then the symbols, with the rollover shown as an absolute
								// value after echar.
								curCoefValueExpl = string.Format("{0:N2} - {1:N2} {6} {2:N0} = p({7:N2}) - p({8:N2}) {6} p({9:N0}) = {3}-({4}{6}{5}))",
									forwardBuyPrice, forwardSellPrice, Math.Abs(forwardRolloverPrice),
									symbol1, symbol2, rollSymbol, echar, buyPrice, sellPrice, Math.Abs(rolloverPrice));

								curCoefValueExplByLast = string.Format("{0:N2} - {1:N2} {6} {2:N0} = p({7:N2}) - p({8:N2}) {6} p({9:N0}) = {3}-({4}{6}{5}))",
									forwardBuyLastPrice, forwardSellLastPrice, Math.Abs(forwardRolloverLastPrice),
									symbol1, symbol2, rollSymbol, echar, buyLastPrice, sellLastPrice, Math.Abs(rolloverLastPrice));
								_mrktDiffFormula.Text = Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir);
							}
							else
							{
								marketCoef = forwardSellPrice - forwardBuyPrice + forwardRolloverPrice;
								lastPxCoef = forwardSellLastPrice - forwardBuyLastPrice + forwardRolloverLastPrice;

								curCoefValueExpl = string.Format("{0:N2} - {1:N2} {6} {2:N0} = p({7:N2}) - p({8:N2}) {6} p({9:N0}) = {3}-({4}{6}{5}))",
									forwardSellPrice, forwardBuyPrice, Math.Abs(forwardRolloverPrice),
									symbol2, symbol1, rollSymbol, echar, sellPrice, buyPrice, Math.Abs(rolloverPrice));

								curCoefValueExplByLast = string.Format("{0:N2} - {1:N2} {6} {2:N0} = p({7:N2}) - p({8:N2}) {6} p({9:N0}) = {3}-({4}{6}{5}))",
									forwardSellLastPrice, forwardBuyLastPrice, Math.Abs(forwardRolloverLastPrice),
									symbol2, symbol1, rollSymbol, echar, sellLastPrice, buyLastPrice, Math.Abs(rolloverLastPrice));
								_mrktDiffFormula.Text = Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir);
							}
							
						}
						break;

					case SpreadMethod.Ratio:
					case SpreadMethod.RatioMult:
						lblGreeks.Visible = false;
						// These copies keep the quotes before the percent conversion, so the strip
						// and tooltip show them as entered.
						double origBuyPriceStock = buyPrice;
						double origSellPriceStock = sellPrice;
						double origBuyLastPriceStock = buyLastPrice;
						double origSellLastPriceStock = sellLastPrice;
						if(method == SpreadMethod.RatioMult)
						{
							
							// RatioMult reads the quotes as percentages and turns them into growth
							// factors, so 5 becomes 1.05. The zero-price check after the switch
							// sees these factors, so a raw quote of 0 reaches it as 1.
							buyPrice = buyPrice * 0.01 + 1;
							sellPrice = sellPrice * 0.01 + 1;
							buyLastPrice = buyLastPrice * 0.01 + 1;
							sellLastPrice = sellLastPrice * 0.01 + 1;
						}

						if (Invert)
						{
							Utils.Swap(ref buyPrice, ref sellPrice);
							Utils.Swap(ref buyLastPrice, ref sellLastPrice);
							Utils.Swap(ref origBuyPriceStock, ref origSellPriceStock);
							Utils.Swap(ref origBuyLastPriceStock, ref origSellLastPriceStock);
							Utils.Swap(ref info1, ref info2);
							Utils.Swap(ref symbol1, ref symbol2);
						}


						if(method == SpreadMethod.RatioMult)
						{
							// Example: 5% against 2% gives (1.05 / 1.02 − 1) × 100 ≈ 2.94.
							marketCoef = (buyPrice / sellPrice - 1) * 100;
							lastPxCoef = (buyLastPrice / sellLastPrice - 1) * 100;

							curCoefValueExpl = string.Format("( ( {0:N2}/100 + 1 ) / ( {1:N2}/100 + 1 ) - 1 )*100", origBuyPriceStock, origSellPriceStock);
							curCoefValueExplByLast = string.Format("( ( {0:N2}/100 + 1 ) / ( {1:N2}/100 + 1 ) - 1 )*100", origBuyLastPriceStock, origSellLastPriceStock);

							_aFormulaPrefix.Text = "(";
                            _aPriceFormula.Text = Utils.PrintPrice(info1, origBuyPriceStock) + "%";
                            _bPriceFormula.Text = Utils.PrintPrice(info2, origSellPriceStock) + "%";
							_formulaSufix.Text = " - 1 )*100";
						}
						else
						{
							// Plain ratio, e.g. 30 / 20 = 1.5; after an Invert swap the same legs
							// give about 0.667.
							marketCoef = buyPrice / sellPrice;
							lastPxCoef = buyLastPrice / sellLastPrice;
							curCoefValueExpl = string.Format("{0:N2}/{1:N2}", buyPrice, sellPrice);
							curCoefValueExplByLast = string.Format("{0:N2}/{1:N2}", buyLastPrice, sellLastPrice);

                            _aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice);
                            _bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice);

						}


                        _aPriceFormula.DetailsText = symbol1;
                        _bPriceFormula.DetailsText = symbol2;
						_operationFormula.Text = "/";
						_mrktDiffFormula.Text = Utils.PrintPriceRatio(symbol1, symbol2, marketCoef, cir);
						_aMultFormula.Visible = false;
						HideMultFormulas();

						
						break;

					case SpreadMethod.ExpressionSum:
						{
						// Work days are used as whole numbers here, and Invert swaps them along
						// with the prices, so each leg keeps its own term.
						int daysToSettlementBuy = (int)nudBuyWorkDays.Value;
						int daysToSettlementSell = (int)nudSellWorkDays.Value;

						if(Invert)
						{
							Swap(ref buyPrice, ref sellPrice);
							Swap(ref symbol1, ref symbol2);
							Swap(ref info1, ref info2);
							Swap(ref daysToSettlementBuy, ref daysToSettlementSell);
							Swap(ref buyLastPrice, ref sellLastPrice);
						}

						// forceDI is true only when both legs have StockInfo and both are
						// Commodity.Brazil. It is passed to RateFras and selects the formula name
						// shown.
						bool forceDI = 
							info1 != null && info1.Commodity == Commodity.Brazil &&
							info2 != null && info2.Commodity == Commodity.Brazil;

						marketCoef = WELTERIX.Common.Util.EFMath.RateFras(buyPrice, daysToSettlementBuy, sellPrice, daysToSettlementSell, forceDI);

						lastPxCoef = WELTERIX.Common.Util.EFMath.RateFras(buyLastPrice, daysToSettlementBuy, sellLastPrice, daysToSettlementSell, forceDI);

                        string rateFormulaName;
                        if (!forceDI)
                            rateFormulaName = "RateFRA_DI";
                        else
                            rateFormulaName = "RateFRA_FRC";

						curCoefValueExpl = string.Format(fp, "{6}({0:N2}; {4}; {1:N2}; {5}) = Rate({2}; DU; {3}; DU)", 
							buyPrice, sellPrice, symbol1, symbol2, daysToSettlementBuy, daysToSettlementSell, rateFormulaName);
						curCoefValueExplByLast = string.Format(fp, "{6}({0:N2}; {4}; {1:N2}; {5}) = Rate({2}; DU; {3}; DU)",
							buyLastPrice, sellLastPrice, symbol1, symbol2, daysToSettlementBuy, daysToSettlementSell, rateFormulaName);
						// The strip reads as a function call, with "= name(" before the first
						// price, " )" after the second and ";" as the operator.
						_equal1Formula.Text = string.Format("= {0}(", rateFormulaName);
                        _aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice) + "; " + daysToSettlementBuy; 
                        _bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice) + "; " + daysToSettlementSell + " )";
						_aPriceFormula.DetailsText = symbol1;
						_bPriceFormula.DetailsText = symbol2;

						_operationFormula.Text = ";";
						_mrktDiffFormula.Text = marketCoef.ToString("N4", cir);
						HideMultFormulas();
						}
						break;
					
					
					
					case SpreadMethod.YieldCurveInversionCutEstimateDI:
					case SpreadMethod.YieldCurveInversionRiskPerMaturity:
						{
							lblGreeks.Visible = false;

							// Lots default to 0 when unparsable and only affect the weighted
							// variant below.
							long buyLots = _utils.ParseLongOrDefault(txtBuyQty.Text, 0);
							long sellLots = _utils.ParseLongOrDefault(txtSellQty.Text, 0);

							double buyWorkdaystoSettlement = (double)nudBuyWorkDays.Value / 252.0;
							double sellWorkdaystoSettlement = (double)nudSellWorkDays.Value / 252.0;

							double buyRate = -1;
							double sellRate = -1;

							// A rate is read only from an enabled box. A disabled or invalid box
							// leaves −1, and at least one leg must supply a rate.
							if (txtBuyRate.Enabled )
								buyRate = _utils.ParseDouble(txtBuyRate.Text, -1);
							if (txtSellRate.Enabled)
								sellRate = _utils.ParseDouble(txtSellRate.Text, -1);

							if(buyRate<0 && sellRate<0)
							{
								SetFormulaError("(" + Properties.Resources.RateExpectedOnAtLeastOneLeg + ")");
								SetCurSpreadTooltip("", "");
								return;
							}

							if(buyRate>=0)
							    buyRate = WorkDays.ToContinuousRate(buyRate);
							if(sellRate>=0)
								sellRate = WorkDays.ToContinuousRate(sellRate);


							// Each multiplier defaults to 1, so a leg without a rate is not
							// adjusted. A rate is compounded over its leg's term: a converted rate
							// of 0.10 over 126 workdays (t = 0.5) gives 1.1^0.5 ≈ 1.0488.
							double MultThat = 1.0;
							double MultEstimate = 1.0;
							string mulThatStr = "";
							string multEstimateStr = "";
							// The buy-leg factor MultEstimate scales the sell price and the
							// sell-leg factor MultThat scales the buy price in the formula below.
							if (buyRate >= 0)
							{
								MultEstimate = Math.Pow(1 + buyRate, buyWorkdaystoSettlement);
								multEstimateStr = " x " + MultEstimate.ToString("0.####");
							}

							if (sellRate >= 0)
							{
							    MultThat = Math.Pow(1 + sellRate, sellWorkdaystoSettlement);
                                mulThatStr = " x " + MultThat.ToString("0.####");
							}

							// For weighted differences the buy side also takes the lot and
							// multiplier ratio, as in the weighted difference branch above.
							if(IsWeightedDifference())
							{
								MultThat *= buyLots * buyMult / ( sellLots * sellMult);
							}

							// Invert swaps the factors together with the prices, so each factor
							// stays with the price it scales.
							if(Invert)
							{
								Swap(ref buyPrice, ref sellPrice);
								Swap(ref MultThat, ref MultEstimate);
								Swap(ref buyLastPrice, ref sellLastPrice);
								Swap(ref symbol1, ref symbol2);
								Swap(ref info1, ref info2);
								Swap(ref origBuyLastPrice, ref origSellLastPrice);
							}


							// Example: buy 100 with MultThat 1.05 and sell 98 with MultEstimate
							// 1.02 gives 105 − 99.96 = 5.04, then scaled by _formulaMult.
							marketCoef = buyPrice * MultThat - sellPrice * MultEstimate;
							lastPxCoef = buyLastPrice * MultThat - sellLastPrice * MultEstimate;

							marketCoef *= _formulaMult;
							lastPxCoef *= _formulaMult;

							curCoefValueExpl = string.Format(fp, "{0:N2}{4} - {1:N2}{5} = {2}-{3}",
							   	buyPrice, sellPrice, symbol1, symbol2, mulThatStr, multEstimateStr);
						    
							curCoefValueExplByLast = string.Format(fp, "{0:N2}{4} - {1:N2}{5} = {2}-{3}",
							    buyLastPrice, sellLastPrice, symbol1, symbol2, mulThatStr, multEstimateStr);



							_aPriceFormula.Text = Utils.PrintPrice(info1, buyPrice) + mulThatStr;
							_bPriceFormula.Text = Utils.PrintPrice(info2, sellPrice) + multEstimateStr;
							_aPriceFormula.DetailsText = symbol1;
							_bPriceFormula.DetailsText = symbol2;

							_operationFormula.Text = "-";
							_mrktDiffFormula.Text = Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir);
						}
						break;
				}


				// A zero working price on either leg, after any swap or conversion, clears all
				// coefficient labels and the tooltip.
				if(buyPrice == 0 || sellPrice == 0)
				{
					lblCoef.Text = "";
					lblCoefByLast.Text = "";
					lblAgressiveCoef.Visible = false;
					SetCurSpreadTooltip("", "");
					return;
				}
				else
				{
					// reason appends the long-minus-short note and the comparer symbol text to the
					// market coefficient label only, never to the last-price label.
					if(marketCoef != double.MinValue )
					{
						string reason = "";

						if( IsLongMinusShort)
						{
							reason = " (" + Properties.Resources.LongMinusShort.ToLower() +")";
						}

						reason += ComparerSymbolInsideParens; 

						// Caption and format follow the method: differences go through
						// PrintPriceDifference, ratios through PrintPriceRatio, and ExpressionSum
						// uses four decimals. The default branch writes only lblCoef.
						switch(method)
						{
						case SpreadMethod.Diff:
						case SpreadMethod.ExpressionDiff:
						case SpreadMethod.DiffMinDupL:
						case SpreadMethod.DiffGetNoCost:
						case SpreadMethod.WeightedDiff:
						case SpreadMethod.DiffMaxDupL:
						case SpreadMethod.ForwardEstimate:
						case SpreadMethod.BoxSpread:
							lblCoef.SetValue(Properties.Resources.DiffAbrev + ": {0}" + reason , Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir));
							lblCoefByLast.SetValue(Properties.Resources.LastAbrev4 + " : {0}", Utils.PrintPriceDifference(symbol1, symbol2, lastPxCoef, cir));
							break;
						case SpreadMethod.ExpressionSum:
							lblCoef.SetValue(Properties.Resources.DiffAbrev + ": {0}" + reason, marketCoef.ToString("N4", cir));
							lblCoefByLast.SetValue(Properties.Resources.LastAbrev4 + ": {0}", lastPxCoef.ToString("N4", cir));
							break;
						case SpreadMethod.Ratio:
							lblCoef.SetValue(Properties.Resources.Ratio3 + ": {0}" + reason, Utils.PrintPriceRatio(symbol1, symbol2, marketCoef, cir));
							lblCoefByLast.SetValue(Properties.Resources.LastAbrev4 + ": {0}", Utils.PrintPriceRatio(symbol1, symbol2, lastPxCoef, cir));
							break;
						case SpreadMethod.RatioMult:
							lblCoef.SetValue(Properties.Resources.Ratio3 + ": {0} %" + reason, Utils.PrintPriceRatio(symbol1, symbol2, marketCoef, cir));
							lblCoefByLast.SetValue(Properties.Resources.LastAbrev4 + ": {0} %", Utils.PrintPriceRatio(symbol1, symbol2, lastPxCoef, cir));
							break;
						case SpreadMethod.YieldCurveInversionCutEstimateDI:
						case SpreadMethod.YieldCurveInversionRiskPerMaturity:
							lblCoef.SetValue("Dif F: {0}" + reason, Utils.PrintPriceDifference(symbol1, symbol2, marketCoef, cir));
							lblCoefByLast.SetValue(Properties.Resources.LastAbrev4 + " : {0}", Utils.PrintPriceDifference(symbol1, symbol2, lastPxCoef, cir));
							break;
						default:
							lblCoef.SetValue("Coef: {0}" + reason, marketCoef.ToString(cir));
							break;
						}
						
					}

					// Runs even when marketCoef is still double.MinValue. The tooltip gets the
					// explanation strings built above, which may be null or empty.
					CalcPercentCoefficient(marketCoef);
					SetCurSpreadTooltip(curCoefValueExpl, curCoefValueExplByLast);
				}
				}

				// Reached only when no early return happened; then the price parts and operator
				// are shown and the strip height recalculated.
				_aPriceFormula.Visible = true;
				_bPriceFormula.Visible = true;
				_operationFormula.Visible = true;

				UpdateFormulaHeight();
			 }
		}
	}
}
