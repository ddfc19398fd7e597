/*
 * Recomputes and displays the estimated coefficient of a multi-leg spread order from live and
 * last-traded prices of each leg, using a different calculation per spread method: rate
 * differences between leg pairs, a buy-over-sell notional ratio, a signed weighted sum of leg
 * prices, or a sum of implied volatilities. The single method runs on the UI thread, fills the
 * per-leg formula labels, accumulates a take-price value and a last-price value, and stores the
 * take-price result in _coef. Any failure sets _coef to NaN and reports through SetEstCoefError or
 * the log. A successful run then formats both values into labels, sets the formula tooltip and
 * updates the into-market warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using WELTERIX.Common.Util;

using IxnoZa.Structures;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Logging;
namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
	{
		private void UpdateEstCoef()
		{
			// Skips work until the form's window exists, because the method touches labels and
			// tooltips.
			if (!this.Created)
			{
				return;
			}

			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmSpreadMultiLeg.UpdateEstCoef()"))
			{
				switch (this.Method)
				{
					// Invalid is rejected before the thread check so no BeginInvoke is queued for
					// a method that cannot be estimated.
					case SpreadMethod.Invalid:
						_coef = double.NaN;
						SetEstCoefError("Method: " + this.Method.ToString());
						return;
				}

				// Called from a non-UI thread, the method queues itself on the UI thread and
				// returns; _coef is NaN until that queued call runs.
				if (this.InvokeRequired)
				{
					_coef = double.NaN;
					this.BeginInvoke(new DelegVoid(this.UpdateEstCoef));
					return;
				}

				this.UpdateLargerLotFeedback();

				// Only these three methods show the free-text formula label; it is filled at the
				// end with the same method set.
				var isFloat = (this.Method == SpreadMethod.PairSpread || this.Method == SpreadMethod.BvspPrice || this.Method == SpreadMethod.DifferenceByLast);
				this.lblFormula.Text = "";
				this.lblFormula.Visible = isFloat;

				double value = 0;
				double lastValue = 0;
				var sbFormula = new StringBuilder();

				// Price source for every leg; each branch below looks up strategy values by symbol
				// through it and fails with a NoPrice message when one is missing.
				var dict = im.Get<IStrategyValueRequest>();

				lblEstCoef.Text = "";
				lblEstCoefByLast.Text = "";
				try
				{
					formulaToolTip.SetToolTip(lblEstCoef, null);
				}
				catch (Exception ex)
				{
					Log.Exception("Error setting estimated diff ToolTip", ex);
				}
				// SwaptionsDI gets no estimate; this return comes before SuspendLayout, so nothing
				// is left suspended.
				if (Strategy == UiStrategy.SwaptionsDI)
				{
					_coef = double.NaN;
					return;
				}
				int partialQty = (int)nudPartialQty.Value;
				// The guard below resumes both layouts when its block exits, including every early
				// return and caught exception inside it.
				this.multilegFormula.SuspendLayout();
				this.multilegFormula.LayoutControl.SuspendLayout();

				var lblText00 = multilegFormula.GetLblText(0, 0);
				lblText00.Visible = !(Method == SpreadMethod.Volatility);
				using (Guardian.Guard(() =>
				{
					this.multilegFormula.LayoutControl.ResumeLayout(true);
					this.multilegFormula.ResumeLayout(true);
				}))
				{
					try
					{
						// Whitelist of methods that can be estimated; FixedLegPrice, though
						// handled further down, is rejected here.
						switch (Method)
						{
							case SpreadMethod.Block:
							case SpreadMethod.Multileg:
							case SpreadMethod.BvspPrice:
							case SpreadMethod.Spread:
							case SpreadMethod.ExpressionEvaluation:
							case SpreadMethod.Volatility:
							case SpreadMethod.DifferenceByLast:
							case SpreadMethod.PairSpread:
								break;
							default:
								this._coef = double.NaN;
								SetEstCoefError("Invalid method: " + this.Method.ToString());
								return;
						}

						bool byQty = false;
						if (Method == SpreadMethod.Spread)
						{
							byQty = true; // Method = "T" -> estimative is a spread by quantity
						}

						// Effective Legs
						int effectiveLegs = ucSymbolList.NumEffectiveLegs;

						// calc gdc
						IList<double> aQtys = GetLegsQtys(byQty);
						int gdc = CalcGdc(aQtys);

						// Correct gdc if zero
						if (gdc < 0)
						{
							gdc = 1;
						}

						// Suggested Qtys
						IList<double> suggQtys = GetLegsQtys(true);
						int suggDmc = CalcGdc(suggQtys);

						// Correct dmc if zero
						if (suggDmc < 0)
						{
							suggDmc = 1;
						}

						// Legs Min Increment
						decimal minIncr = decimal.MaxValue;
						List<decimal> divQtys = new List<decimal>();

						// Create Lbls to show suggQty of each leg
						if ((suggQtys != null) && (gdc != 0))
						{
							// For each leg the suggested quantity is divided by suggDmc and scaled
							// by the leg's round lot (100 when no info is found). If suggDmc were
							// 100, legs of 200 and 300 would show 2 and 3, and with round lot 100
							// give 200 and 300.
							for (int i = 0; i < suggQtys.Count; i++)
							{
								int labIdx = i + 1;
								// divide the suggested qty by DMC
								decimal suggQty = (decimal)suggQtys[i] / suggDmc;
								divQtys.Add(suggQty);
								UcSymbolList.LegControls currLeg = ucSymbolList.Legs[i];

								// Get roundLot
								int roundLot = 100; // default

								// verify StockInfo, cause can also be a FuturesInfo
								var otherInfo = DataManager.GetInfo(ucSymbolList.Legs[i].cmbSymbol.Text);
								if (otherInfo != null)
								{
									roundLot = otherInfo.RoundLot;
								}

								suggQty *= roundLot;

								// minIncr is a running minimum, so each leg's nWorkMult uses the
								// smallest scaled quantity among legs up to and including it, not
								// over all legs.
								if (suggQty < minIncr)
								{
									minIncr = suggQty;
								}

								// Number of minimum increments needed to cover the partial
								// quantity, rounded up: partialQty 250 with minIncr 100 gives
								// ceil(2.5) = 3.
								int nWorkMult = (int)Math.Ceiling(partialQty / (double)minIncr);


								// Create Labels to show the Suggested Qty
								// and its calculation
								if ((divQtys != null) && (divQtys.Count > i))
								{
									multilegFormula.GetLblText(labIdx, 2).Text = divQtys[i].ToString("N0");

									// Executed quantity for the label is the divided quantity
									// times round lot times nWorkMult; with 2, 100 and 3 it is
									// 600.
									decimal formulaMult = ((divQtys[i]) * roundLot) * nWorkMult;

									// Created Labels on the last cell to show the total executed Qty
									var lblExecQty = multilegFormula.GetLblText(labIdx, 3);
									// For the pair-based methods the first leg shows a dash in
									// place of its executed quantity.
									if (Method == SpreadMethod.PairSpread || Method == SpreadMethod.DifferenceByLast)
									{
										if (i == 0)
										{
											lblExecQty.Text = "-";
										}
										else
										{
											lblExecQty.Text = formulaMult.ToString();
										}
									}
									else
									{
										lblExecQty.Text = formulaMult.ToString();
									}

									// An executed quantity above the leg's typed quantity is shown
									// bold in firebrick; otherwise normal black.
									if (formulaMult <= currLeg.Qty)
									{
										lblExecQty.ForeColor = System.Drawing.Color.Black;
										lblExecQty.Font = Utils.SetFontBold(lblExecQty.Font, false);
									}
									else
									{
										lblExecQty.ForeColor = System.Drawing.Color.Firebrick;
										lblExecQty.Font = Utils.SetFontBold(lblExecQty.Font, true);
									}
								}
								else
								{
									multilegFormula.GetLblText(labIdx, 2).Text = "";
									multilegFormula.GetLblText(labIdx, 3).Text = "";
								}
							}
						}

						switch (Method)
						{
							case SpreadMethod.Multileg:
							case SpreadMethod.BvspPrice:
							case SpreadMethod.PairSpread:
							case SpreadMethod.DifferenceByLast:
								break;
							default:
								// min increment value's
								if ((gdc != -1) && (gdc != 0) && (aQtys != null))
								{
									// For Spread the quantities are reduced by gdc so they act as
									// ratios: 300 and 500 with a gdc of 100 become 3 and 5, later
									// used as quantityMult.
									if ((Method == SpreadMethod.Spread) && (gdc != 0))
									{
										for (int j = 0; j < aQtys.Count; j++)
										{
											aQtys[j] = aQtys[j] / gdc;
										}
									}
								}
								else
								{
									lblEstCoef.Text = "";
								}

								break;
						}



						for (int i = 0; i < effectiveLegs; i++)
						{
							UcSymbolList.LegControls currLeg = ucSymbolList.Legs[i];
							int labIdx = i + 1;
							// Leaves the symbol label alone while the user is typing in that leg's
							// combo, so the label does not follow partial input.
							if (!currLeg.cmbSymbol.Focused)
							{
								if (!string.IsNullOrEmpty(currLeg.cmbSymbol.Text))
								{
									multilegFormula.GetLblText(labIdx, 1).Text = currLeg.cmbSymbol.Text.Trim();
								}
							}

							ComboBox cmbMultiplier;

							// Only ExpressionEvaluation creates a missing multiplier combo; other
							// methods skip legs without one, and show none.
							if (Method == SpreadMethod.ExpressionEvaluation)
							{
								cmbMultiplier = multilegFormula.GetOrCreateCmbMultiplier(labIdx, 0);
							}
							else
							{
								cmbMultiplier = multilegFormula.GetCmbMultiplier(labIdx, 0);
								if (cmbMultiplier == null)
								{
									continue;
								}
							}

							cmbMultiplier.Visible = Method == SpreadMethod.ExpressionEvaluation;
						}

						// The flag is reset here so the cleanup of the removed leg's labels and
						// panel runs once per removal.
						if (ucSymbolList.BtnRemovedPressed)
						{
							ucSymbolList.BtnRemovedPressed = false;
							// remove empty labels, if any
							for (int rCol = 0; rCol < multilegFormula.RowCount; rCol++)
							{
								multilegFormula.GetLblText(effectiveLegs + 1, rCol).Text = "";
							}

							multilegFormula.RemoveFlp(effectiveLegs + 1, 0, ucSymbolList.RemovedRowIndex + 1);
						}

						switch (Method)
						{
							case SpreadMethod.DifferenceByLast:
							case SpreadMethod.PairSpread:
								var symbols = new List<string>();
								var workDays = new List<int>();
								var sides = new List<OrderSide>();
								var fraPairs = new Dictionary<string, string>();

								// Finds longest tenor leg to use on Difference calculation
								var mainSymbol = string.Empty; // Used on Difference calc - Main symbol = Longest tenor Leg
								var mainTenor = 0; // Used on Difference calc - Main symbol = Longest tenor Leg
								// Collects symbol, working days and side per leg in leg order; the
								// three lists stay index-aligned for the lookups below.
								for (int i = 0; i < effectiveLegs; i++)
								{
									var leg = ucSymbolList.Legs[i];
									symbols.Add(leg.cmbSymbol.Text.Trim());
									workDays.Add((int)leg.nudWorkDays.Value);
									if (leg.rbtBuy.Checked)
									{
										sides.Add(OrderSide.Buy);
									}
									else
									{
										sides.Add(OrderSide.Sell);
									}
								}

								string reason;
								bool ret = false;
								try
								{
									// RateDIPairs fills fraPairs from the legs; a false result or
									// an exception ends the estimate with the reason shown as an
									// error.
									ret = EFMath.RateDIPairs(symbols, workDays, sides, fraPairs, out reason);
									Log.Trace("EFMath.RateDIPairs( symbols={0}, workDays={1}, sides={2}, out fraPairs={3}, out reason={4} ) = {5}", 
										Print.PrintEnumerable(symbols, " "),
										Print.PrintEnumerable(workDays, " "),
										Print.PrintEnumerable(sides, " "),
										Print.PrintEnumerable(fraPairs.Select(p => p.Key + "/" + p.Value), " "),
										reason,
										ret);

									if (!ret)
									{
										_coef = double.NaN;
										SetEstCoefError(Resources.Error + ": " + reason);
										return;
									}
								}
								catch (Exception ex)
								{
									// Treats Exception of EF.Common.Util.EFMath on SetEstCoefError
									_coef = double.NaN;
									SetEstCoefError(Resources.Error + ": " + ex.Message);
									return;
								}

								// The main symbol is the leg with the most working days; the
								// strict comparison keeps the first leg on ties, and legs with
								// zero or fewer days are never chosen.
								for (int i = 0; i < workDays.Count; i++)
								{
									if (mainTenor < workDays[i])
									{
										mainTenor = workDays[i];
										mainSymbol = symbols[i];
									}
								}
								var legIdx = -1;
								int legCount = fraPairs.Count;
								foreach (var pair in fraPairs)
								{
									legIdx++;
									// Both symbols of each pair need a strategy value; a missing
									// one aborts with that symbol named.
									var virtValue = dict.GetStrategyValue(pair.Key);
									var virtValue2 = dict.GetStrategyValue(pair.Value);

									if (virtValue == null)
									{
										_coef = double.NaN;
										SetEstCoefError(Resources.NoPrice + " '" + pair.Key + "'");
										return;
									}

									if (virtValue2 == null)
									{
										_coef = double.NaN;
										SetEstCoefError(Resources.NoPrice + " '" + pair.Value + "'");
										return;
									}

									int workDay = -1;
									OrderSide side1 = 0;
									// Side and working days are looked up by symbol; a symbol
									// absent from the legs leaves workDay at -1 and the side at 0.
									for (int i = 0; i < symbols.Count; i++)
									{
										if (symbols[i] == pair.Key)
										{
											side1 = sides[i];

											workDay = workDays[i];
											break;
										}
									}

									int workDay2 = -1;
									OrderSide side2 = 0;
									for (int i = 0; i < symbols.Count; i++)
									{
										if (symbols[i] == pair.Value)
										{
											side2 = sides[i];
											workDay2 = workDays[i];
											break;
										}
									}

									double price1 = Utils.GetPrice(virtValue, side1);
									double price2 = Utils.GetPrice(virtValue2, side2);

									double lastPrice1 = Utils.GetLastPrice(virtValue);
									double lastPrice2 = Utils.GetLastPrice(virtValue2);

									string signal = "";

									// Duplicate value of coefficient in case it is a middle leg
									double multiplier = 1;

									// Is it the main symbol of a Difference calculation?
									if (Method == SpreadMethod.DifferenceByLast && mainSymbol == virtValue.securitySymbol)
									{
										double thisValue = price1;

										Log.Info("Longest Leg ( {0}, {1} ) = {2}  Symbol: ( {3} )", price1, workDay, thisValue, pair.Value);

										if (thisValue >= 0)
										{
											signal = "+";
										}
										sbFormula.AppendFormat("{0}{1:N4} ({2}:{3}) ", signal, thisValue,
											pair.Key, Utils.PrintPrice(pair.Key, price1));

										value += thisValue;
									}
									else
									{
										// Get diff between rates
										var diff = EFMath.RateFras(price1, workDay, price2, workDay2, pair.Key);
										var diffLast = EFMath.RateFras(lastPrice1, workDay, lastPrice2, workDay2, pair.Key);

										Log.Info("EFMath.RateFras( {0}, {1}, {2}, {3} ) = {4}  Pair: ( {5}, {6} )", price1, workDay, price2, workDay2, diff, pair.Key, pair.Value);

										// The difference is negated when exactly one of "first
										// side is Sell" and Invert holds, so Sell with Invert
										// keeps its sign.
										var switchSide = (side1 == OrderSide.Sell);

										if (Invert)
										{
											switchSide = !switchSide;
										}

										if (switchSide)
										{
											diff = -diff;
											diffLast = -diffLast;
										}

										if (diff >= 0)
										{
											signal = "+";
										}

										// Pairs strictly between the first and last are counted
										// twice: with four pairs, indices 1 and 2 get multiplier
										// 2.
										if ((legIdx > 0) && (legIdx < legCount - 1))
										{
											// Duplicates pairs in the middle
											signal += "2*";
											multiplier = 2;
										}
										sbFormula.AppendFormat("{0}{1:N4} ({2};{3}: {4};{5}) ", signal, diff,
											pair.Key, pair.Value,
											Utils.PrintPrice(pair.Key, price1), Utils.PrintPrice(pair.Value, price2));


										value += (diff * multiplier);

										lastValue += (diffLast * multiplier);
									}
								}

								_coef = value;
								break;
							case SpreadMethod.BvspPrice:
								{
									// Sell legs accumulate into valueBvsp, buy legs into value;
									// the result is buy notional over sell notional, both as
									// quantity times price.
									double valueBvsp = 0;
									double valueBvspByLast = 0;
									StringBuilder sellPrices = new StringBuilder();
									StringBuilder buyPrices = new StringBuilder();
									for (int i = 0; i < effectiveLegs; i++)
									{
										UcSymbolList.LegControls currLeg = ucSymbolList.Legs[i];
										string sym = currLeg.cmbSymbol.Text.Trim();
										// A blank symbol on any effective leg aborts with the
										// leg's one-based number in the message.
										if (StringUtils.IsNullOrWhiteSpace(sym))
										{
											this._coef = double.NaN;
											SetEstCoefError(Resources.EmptyValue + " - " + Resources.Symbol + " #" + (i + 1));
											return;
										}
										var virtualValue = dict.GetStrategyValue(sym);
										if (virtualValue == null)
										{
											this._coef = double.NaN;
											SetEstCoefError(Resources.NoPrice + " '" + (currLeg.cmbSymbol.Text) + "'");
											return;
										}
										var qty = currLeg.Qty;
										var side = currLeg.Side;
										double price;
										double last;
										if (side == OrderSide.Sell)
										{
											price = Utils.GetSellPrice(virtualValue);
											last = Utils.GetLastPrice(virtualValue);
											valueBvsp += (double)qty * price;
											valueBvspByLast += (double)qty * last;
											if (sellPrices.Length > 0)
											{
												sellPrices.Append(" + ");
											}

											sellPrices.AppendFormat("{0} x {1}", Utils.PrintPrice(sym, price), qty.ToString("N0"));
										}
										else
										{
											price = Utils.GetBuyPrice(virtualValue);
											last = Utils.GetLastPrice(virtualValue);

											value += (double)qty * price;
											lastValue += (double)qty * last;

											if (buyPrices.Length > 0)
											{
												buyPrices.Append(" + ");
											}
											buyPrices.AppendFormat("{0} x {1}", Utils.PrintPrice(sym, price), qty.ToString("N0"));
										}
									}
									// The double division does not throw: with no sell notional it
									// yields infinity or NaN, which flows into the displayed
									// value.
									value = value / valueBvsp;
									lastValue = lastValue / valueBvspByLast;
									// Invert swaps the printed ratio and takes the reciprocal of
									// both values, so a ratio of 2.0 becomes 0.5.
									if (!Invert)
									{
										sbFormula.AppendFormat("( {0} ) / ( {1} )", buyPrices, sellPrices);
									}
									else
									{
										sbFormula.AppendFormat("( {0} ) / ( {1} )", sellPrices, buyPrices);
										value = 1 / value;
										lastValue = 1 / lastValue;
									}
									_coef = value;

									break;
								}

							case SpreadMethod.Spread:
							case SpreadMethod.FixedLegPrice:
							case SpreadMethod.Block:
							case SpreadMethod.Multileg:
							case SpreadMethod.ExpressionEvaluation:
								{

									// Check if all legs have prices, so that cross can be calculated
									bool allLegsHavePxs = ucSymbolList.EffectiveLegs.All(leg => leg.nudPrice.Value != 0);
									double valueLegPx;
									for (int i = 0; i < effectiveLegs; i++)
									{
										UcSymbolList.LegControls currLeg = ucSymbolList.Legs[i];
										var virtValue = dict.GetStrategyValue(currLeg.cmbSymbol.Text);

										// The number of the current control is i + 1
										int labIdx = i + 1;

										double legWorkMult = 0;
										double lastWorkMult = 0;
										double quantityMult = 1;
										double contractMult = 1;     // contract multiplier
										ComboBox tCmbWorkMult = multilegFormula.GetCmbMultiplier(labIdx, 0);
										// Remembers whether the combo was visible before this
										// pass, so its width is recalculated only when it newly
										// appears.
										bool wasVisible = (tCmbWorkMult != null) ? tCmbWorkMult.Visible : false;
										if (virtValue == null)
										{
											_coef = double.NaN;
											// A missing price always aborts with NaN, but the
											// message is shown only while the coefficient box is
											// enabled.
											if (txtCoef.Enabled)
											{
												SetEstCoefError(Resources.NoPrice + " '" + currLeg.cmbSymbol.Text + "'");
											}
											return;
										}

										var fut = FeedDataMngr.GetSecurityBySymbolOrDefault(currLeg.cmbSymbol.Text.Trim());

										switch (Method)
										{
											case SpreadMethod.Spread:
											case SpreadMethod.Block:
												if (string.IsNullOrEmpty(currLeg.nudQty.Text))
												{
													_coef = double.NaN;
													SetEstCoefError(Resources.NoQtyForX, currLeg.cmbSymbol.Text);
													return;
												}

												// Spread and Block weight each leg by its
												// gdc-reduced quantity; when no ratio exists for the
												// leg the weight is 1.
												if ((aQtys != null) && (aQtys.Count > i))
												{
													// Get quantity in gdc ratio
													quantityMult = aQtys[i];
												}
												else
												{
													quantityMult = 1;
												}

												if (tCmbWorkMult != null)
												{
													tCmbWorkMult.Items.Clear();
													tCmbWorkMult.Items.Add(quantityMult.ToString());
												}
												break;
											case SpreadMethod.ExpressionEvaluation:
												// In ExpressionEvaluation a parseable multiplier
												// typed in the combo wins; otherwise the leg's
												// quantity is used.
												if ((tCmbWorkMult.Text != "") && double.TryParse(tCmbWorkMult.Text, out quantityMult))
												{
												}
												else
												{
													if (aQtys != null)
													{
														quantityMult = aQtys[i];
													}
												}
												break;
											default:
												quantityMult = 1;
												break;
										}



										StockInfo sInfo;
										// Only Block applies a contract multiplier, and only when
										// it differs from 1 by more than 0.00001.
										if (Method == SpreadMethod.Block)
										{
											sInfo = DataManager.GetInfoOrDefault(currLeg.Symbol);
											if (Math.Abs(sInfo.ContractMultiplier - 1) > 0.00001)
											{
												contractMult = sInfo.ContractMultiplier;
											}
										}

										bool side1IsSell = currLeg.rbtSell.Checked;
										// Sell legs are priced at the sell price, buy legs at the
										// buy price.
										if (side1IsSell)
										{
											legWorkMult = Utils.GetSellPrice(virtValue);
										}
										else
										{
											legWorkMult = Utils.GetBuyPrice(virtValue);
										}
										// lastWorkMult determines estimation based on last traded price
										lastWorkMult = Utils.GetLastPrice(virtValue);
										if ((allLegsHavePxs) && (Strategy == UiStrategy.MultiLegCross) &&
											(currLeg.nudPrice.Value != 0))
										{
											valueLegPx = (double)currLeg.nudPrice.Value;
											legWorkMult = valueLegPx;
											lastWorkMult = valueLegPx;
										}

										// The leg price is negated when the leg is a sell and the
										// form is not inverted, or a buy and inverted; other legs
										// stay positive.
										if (side1IsSell != Invert)
										{
											legWorkMult = -legWorkMult;
											lastWorkMult = -lastWorkMult;
										}

										// Round lot's new calculation, creates premium when in days before expiration
										double valueRountLot = 0;
										double valueRountLotByLast = 0;
										if (chkCalculateBvspBrokerage.Checked)
										{
											double brokerage = this.BvspBrokerage;
											double brokerDeduction = this.BvspBrokerageDeduction;
											double fee = this.BvspFee;
											if (double.IsNaN(fee))
											{
												_coef = double.NaN;
												SetEstCoefError(Resources.InvalidValueX0OnX1, this.txtBvspFee.Text, this.lblBvspFee.Text);
												return;
											}
											if (double.IsNaN(brokerDeduction))
											{
												_coef = double.NaN;
												SetEstCoefError(Resources.InvalidValueX0OnX1, this.txtBvspBrokerageDeduction.Text, this.lblBvspBrokerageDeduction.Text);
												return;
											}

											// Add-on per unit of price is fee plus brokerage
											// reduced by the deduction fraction: brokerage 0.0005
											// with deduction 0.2 and fee 0.0003 gives 0.0007.
											double brokerageFinalvalue = brokerage * (1 - BvspBrokerageDeduction);

											valueRountLot += (fee + brokerageFinalvalue);
										}

										if (valueRountLot != 0)
										{
											// The fee and brokerage add-on is scaled by the
											// already-signed leg price, and the by-last figure is
											// derived from the unscaled add-on, so these two lines
											// must stay in this order.
											valueRountLotByLast = lastWorkMult * valueRountLot;
											valueRountLot = legWorkMult * valueRountLot;
										}
										// Invert the value of a sold leg before sum
										if (currLeg.rbtSell.Checked)
										{
											valueRountLot = -valueRountLot;
										}
										// Each leg adds quantity weight times contract multiplier
										// times its signed price plus add-on; lastValue uses the
										// last price and its own add-on.
										value += (quantityMult * contractMult) * (legWorkMult + valueRountLot);

										lastValue += (quantityMult * contractMult) * (lastWorkMult + valueRountLotByLast);

										StringBuilder tmpFormula = new StringBuilder();
										bool printRL = Math.Abs(valueRountLot) > 0.00001;
										// Rounding for protocol versions below 94 happens after
										// the sums above, so it changes only the text shown, not
										// value or lastValue.
										if (quantityMult != 1)
										{
											if (this.ProtocolVersion < 94)
											{
												quantityMult = (int)(quantityMult + 0.5);
											}
											if (Method != SpreadMethod.ExpressionEvaluation)
											{
												tmpFormula.AppendFormat(quantityMult.ToString() + "x ");
											}
										}

										if (contractMult != 1)
										{
											if (this.ProtocolVersion < 94)
											{
												contractMult = (int)(contractMult + 0.5);
											}
											tmpFormula.AppendFormat(contractMult.ToString() + "x");
										}
										// Print formula with symbols + priceArb visualization + round lot price
										if (printRL)
										{
											tmpFormula.Append("(");
										}
										tmpFormula.Append(Utils.PrintPrice(fut, legWorkMult));
										if (printRL)
										{
											if (valueRountLot >= 0)
											{
												tmpFormula.Append("+");
											}
											tmpFormula.Append(_utils.PrintPrice(currLeg.cmbSymbol.Text, valueRountLot));
											tmpFormula.Append(")");
										}

										// Separator between legs
										if (i < effectiveLegs - 1)
										{
											tmpFormula.Append(" + ");
										}
										// ExpressionEvaluation shows its multiplier in the combo,
										// so the label gets a leading "x " instead of the quantity
										// prefix.
										if (Method != SpreadMethod.ExpressionEvaluation)
										{
											multilegFormula.GetLblText(labIdx, 0).Text = tmpFormula.ToString();
										}
										else
										{
											multilegFormula.GetLblText(labIdx, 0).Text = "x " + tmpFormula.ToString();
										}

										// Other methods write the weight back into the combo so it
										// matches the label.
										if (tCmbWorkMult != null && Method != SpreadMethod.ExpressionEvaluation)
										{
											if (quantityMult != long.MinValue)
											{
												tCmbWorkMult.Text = quantityMult.ToString();
											}
											else
											{
												tCmbWorkMult.Text = "";
											}
										}

										// Resize combobox according to text
										if (tCmbWorkMult != null && tCmbWorkMult.Visible && !wasVisible)
										{
											UpdateWidth(tCmbWorkMult);
										}
										if (Method == SpreadMethod.ExpressionEvaluation)
										{
											sbFormula.AppendFormat("{0}x ", quantityMult.ToString());
										}
										sbFormula.Append(tmpFormula.ToString());
									}
									break;
								}
							case SpreadMethod.Volatility:
								for (int i = 0; i < effectiveLegs; i++)
								{
									// Effective Legs: controls displayed starting from index 1
									int labIdx = i + 1;

									UcSymbolList.LegControls currLeg = ucSymbolList.Legs[i];

									// Disable underlying legs calculation. Option legs already includes IV of its underlyings on calculation
									bool current = ucSymbolList.Legs.Any(l => l.UnderlyingLeg == currLeg);
									// Legs that serve as another leg's underlying are skipped,
									// because the option leg's calculation already uses them.
									if (current)
									{
										continue;
									}

									float OptionPrice = 0;
									string error = null;
									// GetOptionCalc may set error; the message includes it when
									// present.
									OptionsCalculator f = ucSymbolList.GetOptionCalc(i, ref error);

									// Can't compute IV
									if (f == null || !f.CanComputeVolatility())
									{
										_coef = double.NaN;
										if (string.IsNullOrEmpty(error))
										{
											SetEstCoefError("Can't comp. VOL of: " + currLeg.Symbol);
										}
										else
										{
											SetEstCoefError(error + ". Can't comp. VOL of: " + currLeg.Symbol);
										}
										return;
									}

									// The first volatility uses the calculator's current option
									// price and must be taken before OptionPrice is replaced by
									// the last price for the second one.
									double ivFromPrice = f.ComputeVolatility();
									if (ivFromPrice < 0)
									{
										_coef = double.NaN;
										SetEstCoefError("Can't comp. VOL of: " + currLeg.Symbol);
										return;
									}
									var legVirtualValue = dict.GetStrategyValue(currLeg.Symbol);
									OptionPrice = (float)Utils.GetLastPrice(legVirtualValue);
									f.OptionPrice = OptionPrice;
									double ivFromClose = f.ComputeVolatility();
									// Both volatilities are converted to percent before being
									// summed, sell legs subtracted and buy legs added.
									ivFromPrice *= 100;
									ivFromClose *= 100;
									if (currLeg.Side == OrderSide.Sell)
									{
										value -= ivFromPrice;
										lastValue -= ivFromClose;
									}
									else
									{
										value += ivFromPrice;
										lastValue += ivFromClose;
									}

									this._coef = value;
									// A plus sign separates positive terms after the first leg;
									// negative terms carry their own minus.
									if (i != 0 && ivFromPrice > 0)
									{
										sbFormula.Append("+");
									}
									sbFormula.Append(ivFromPrice.ToString("N4"));
									sbFormula.AppendFormat(" (opPx={0} undPx={1})", f.OptionPrice, f.StockPrice);

									multilegFormula.GetLblText(labIdx, 0).Text = ivFromPrice.ToString("N4");
								}

								break;
						}

					}
					catch (InvalidSymbolException exInvSym)
					{
						this._coef = double.NaN;
						SetEstCoefError("'" + exInvSym.Symbol + "' " + Resources.InvalidSymbol.ToLower());
						return;
					}
					catch (Exception ex)
					{
						this._coef = double.NaN;
						Log.Exception("Error calculating difference", ex);
						return;
					}

					string comparerPrefix = "";

					try
					{
						// The virtual order built from the form resolves a strategy whose comparer
						// symbol prefixes the labels and whose check uses the take-price value;
						// with no strategy the into-market warning is removed.
						var req = ((IOrderForm)this).BuildVirtualOrder(ExportOptions.None);
						string reason;
						var strategy = DataManager.GetStrategy(req, out reason);

						if (strategy != null)
						{
							comparerPrefix = strategy.ComparerSymbol;
							if (!string.IsNullOrEmpty(comparerPrefix))
							{
								comparerPrefix += " ";
							}

							CheckIntoOrFarFromMarketCoef(strategy, value);
						}
						else
						{
							ParentFrmOrder.UcWarning.RemoveWarning(COEFFICIENT_INTO_MARKET_WARNING);
						}
					}
					catch (Exception ex)
					{
						Log.Exception("Error creating IStrategy objectin Multileg Ticket", ex);
					}

					// The formula always ends with the value to two decimals, even where the
					// labels use four.
					sbFormula.Append(" = " + value.ToString("N2"));
					string finalFormula = sbFormula.ToString();
					IFormatProvider culture = im.Get<IFormatProvider>();

					// Rate-difference and volatility methods display four decimals; the others
					// display two.
					string format = this.Method != SpreadMethod.PairSpread && this.Method != SpreadMethod.Volatility && this.Method != SpreadMethod.DifferenceByLast ? "N2" : "N4";
					// For a cross the single label shows the value under the last-price caption
					// and the by-last label is left empty.
					if (!IsCross)
					{
						lblEstCoef.SetValue(String.Format("{0}: {1}", Resources.TakeRefCoef, comparerPrefix) + "{0}", value.ToString(format, culture));

						lblEstCoefByLast.SetValue(String.Format("{0}: {1}", Resources.LastPxAbrev, comparerPrefix) + "{0}", lastValue.ToString(format, culture));
					}
					else
					{
						lblEstCoef.SetValue(String.Format("{0}: {1}", Resources.LastPxAbrev, comparerPrefix) + "{0}", value.ToString(format, culture));
						lblEstCoefByLast.Text = "";
					}

					this._coef = value;

					try
					{
						formulaToolTip.SetToolTip(lblEstCoef, finalFormula);
					}
					catch (Exception ex)
					{
						Log.Exception("Error setting estimated diff ToolTip", ex);
					}

					Log.Info("Multileg coef estimation updated: [{0}]. Formula: {1}", lblEstCoef.Text, finalFormula);

					switch (Method)
					{
						case SpreadMethod.PairSpread:
						case SpreadMethod.BvspPrice:
						case SpreadMethod.DifferenceByLast:
							lblFormula.Text = String.Format("{0}: {1}", Resources.Formula, finalFormula);
							break;
					}

					bool showBlockPanel = !(Method == SpreadMethod.PairSpread || Method == SpreadMethod.BvspPrice || Method == SpreadMethod.DifferenceByLast);
					// The first formula row is hidden for the three methods that show their
					// formula in lblFormula; row 3 is hidden for MultiLegCross.
					multilegFormula.SetRowVisible(0, showBlockPanel);
					multilegFormula.SetRowVisible(3, this.Strategy != UiStrategy.MultiLegCross);

					if (Log.HasTrace)
					{
						Log.Trace("FrmSpreadMultileg - Typed coef: '{0}'. Estimated coef: '{1}'", txtCoef.Text, finalFormula);
					}
				}
			}
		}
	}
}
