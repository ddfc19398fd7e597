/*
 * Checks the spread order form's fields and keeps the parent order form's warnings and field
 * errors in step with them. ValidateCoefficient works out the buy and sell prices implied by the
 * typed coefficient, the spread method and the current market prices. It then posts an
 * out-of-market or into-market warning when those prices are too far from the market, using the
 * user's configured percentages. ValidateStrategy keeps only the enabled strategies that fit both
 * legs' instrument types. ValidateSymbols and ValidateQty report through the shared
 * _errorValidator. The Validating handlers re-check their sibling fields by calling each other
 * with a null sender, so the calls do not loop back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ZenraVan;
using IxnoZa.Structures;
using IxnoZa.Util;

using LorraLin.Common.Utils;
using LorraLin.App;
using LorraLin.App.Fix;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

using Telerik.WinControls.UI;

using static LorraLin.Interface.Core.Robot.Strategy.ExecutionList;
using LorraLin.ClientServer;

namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMaker:FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// Works out myPx1, the buy-leg price implied by the coefficient and the market sell price,
		/// and myPx2, the sell-leg price implied by the coefficient and the market buy price. It
		/// then compares each with its market price and sets at most one of the two coefficient
		/// warnings.
		/// </summary>
		private void ValidateCoefficient()
		{
			// If the parent form has disabled either symbol control, nothing is checked or
			// changed.
			if ( ParentFrmOrder.DisabledControls.ContainsKey( "BuySymbol" ) || ParentFrmOrder.DisabledControls.ContainsKey( "SellSymbol" ) )
				return;

			// The prices warning is cleared only when both symbols are blank; the coefficient
			// warnings are left as they were.
			if ( String.IsNullOrEmpty( this.cmbBuySymbol.Text ) && string.IsNullOrEmpty( this.cmbSellSymbol.Text ) )
			{
				this.ParentFrmOrder.UcWarning.RemoveWarning( PRICES_NOT_OBTAINED_WARNING );
				return;
			}

			var valueRequest = im.Get<IStrategyValueRequest>();

			StrategyValue buyPriceData = valueRequest.GetStrategyValue( this.cmbBuySymbol.Text );
			StrategyValue sellPriceData = valueRequest.GetStrategyValue( this.cmbSellSymbol.Text );

			// A missing price for either leg raises the prices warning, unless this form is the
			// multi-edit master. The coefficient warnings are then left untouched.
			if ( buyPriceData == null || sellPriceData == null )
			{
				if ( !this.ParentFrmOrder.IsMultiEditMaster )
					this.ParentFrmOrder.UcWarning.AddWarning( PRICES_NOT_OBTAINED_WARNING,
						UcWarning.WarningOptions.AllowIgnoreOnGroup,
						Properties.Resources.PricesNotObtainedWarning );
				return;
			}

			this.ParentFrmOrder.UcWarning.RemoveWarning( PRICES_NOT_OBTAINED_WARNING );

			var buyInfo = DataManager.GetInfoOrDefault( this.cmbBuySymbol.Text.Trim() );
			var sellInfo = DataManager.GetInfoOrDefault( this.cmbSellSymbol.Text.Trim() );

			var buyPx = Utils.GetBuyPrice( buyPriceData );
			var sellPx = Utils.GetSellPrice( sellPriceData );

			// These are "not computed" sentinels. A branch that cannot derive a price leaves them
			// in place, so the check below is skipped and both coefficient warnings are cleared at
			// the end.
			double myPx1 = double.MinValue;
			double myPx2 = double.MaxValue;

			var coefType = Resources.TheTypedCoefficient;
			
			// A coefficient that parses to NaN clears both coefficient warnings and stops here.
			double coef = this._utils.ParseDouble( this.txtCoef.Text );
			
			if ( double.IsNaN( coef ) )
			{
				this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_INTO_MARKET_WARNING );
				this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_OUTOF_MARKET_WARNING );
				return;
			}

			switch ( this.Method )
			{
				// Example: coef 2, sellPx 10 and buyPx 21 give myPx1 = 20 and myPx2 = 10.5. With
				// Invert set, a typed 2 is used as 0.5.
				case SpreadMethod.Ratio:
					coefType = Resources.TheTypedRatio;
				
					//invert typed coef if necessary
					if ( this.Invert )
						coef = 1 / coef;

					myPx1 = coef * sellPx;
					myPx2 = buyPx / coef;
					break;
				
				case SpreadMethod.Difference:
				case SpreadMethod.WeightedDifference:
				case SpreadMethod.DifferenceDelta:
				
					// Invert negates the coefficient rather than taking its reciprocal. Without
					// weighting, mult and den stay 1. Example: coef 3, sellPx 10 and buyPx 14 give
					// myPx1 = 13 and myPx2 = 11.
					coefType = Resources.TheTypedDif;
				
					//invert typed coef if necessary
					if ( this.Invert )
						coef = -coef;

					double buyQty = this._utils.ParseDouble( this.txtBuyQty.Text, 0 );
					double sellQty = this._utils.ParseDouble( this.txtSellQty.Text, 0 );
					double mult = 1;
					if ( this.IsWeightedDifference() )
					{
						mult = 1 / this._formulaMult;
					}
					double proportion = 1;
					// Weighted difference scales the coefficient by 1/_formulaMult and divides by
					// the buy/sell quantity ratio. Example: _formulaMult 10, buyQty 200, sellQty
					// 100 and coef 3 give a scaled coef of 0.3 and den 2. With sellPx 10 and buyPx
					// 14 that yields myPx1 = 5.15 and myPx2 = 27.7.
					if ( this.IsWeightedDifference() )
					{
						proportion = buyQty / sellQty;
					}

					double den = proportion;
					
					myPx1 = ( ( coef * mult ) + sellPx ) / den;
					myPx2 = buyPx * den - ( coef * mult );
					break;
				
				case SpreadMethod.eBuyVol:
				case SpreadMethod.eSellVol:
				
					// Prices are derived only when exactly one leg is an option (XOR). The
					// coefficient is read as a volatility in percent, so a typed 25 becomes 0.25.
					if ( this.BuyIsOption ^ this.SellIsOption )
					{
						coefType = Resources.TheTypedVol;
					
						OrderSide side = OrderSide.OS_None;
						if ( this.BuyIsOption )
							side = OrderSide.OS_Buy;
						else if ( this.SellIsOption )
							side = OrderSide.OS_Sell;

						double coefIntoMarket = coef * 0.01;

						var calculator = this.GetOptionsCalculator( side, false );
						// A StrikePrice of -1 from the calculator leaves both prices at their
						// sentinels.
						if ( calculator.StrikePrice != -1 )
						{
							// minimoPx is the Black-Scholes option price at the typed volatility
							// and the calculator's stock price, time and rate.
							double minimoPx = EFBlackScholes.BSPrice( calculator.StockPrice,
								coefIntoMarket, calculator.NormalizedWorkDays, calculator.SqrtNormalizedWorkDays,
								calculator.StrikePrice, calculator.ContinuousRate, 0, calculator.OptionType,
								new NormalDist( 0, 1 ) );
							Log.Trace( "EFBlackScholes.BSPrice( StockPrice={0} sigma={1} dT={2} StrikePrice={3} ContinuousRate={4} Payout=0 OptionType={5} NormalDist=( 0, 1 ) ) = {6}",
								calculator.StockPrice, coefIntoMarket, calculator.NormalizedWorkDays, calculator.StrikePrice, calculator.ContinuousRate, calculator.OptionType, minimoPx );

							double startPx = calculator.StrikePrice + 1;
							bool isResult = true; //is result (not infinite)
							// maximoPx is the stock price that gives the calculator's option price
							// at the typed volatility. The search starts one unit above the
							// strike. When isResult comes back false, both sentinels are kept.
							double maximoPx = EFBlackScholes.BSStockPrice( startPx,
								coefIntoMarket, (double)calculator.OptionPrice, calculator.NormalizedWorkDays, calculator.SqrtNormalizedWorkDays,
								calculator.StrikePrice, calculator.ContinuousRate, 0, calculator.OptionType,
								new NormalDist( 0, 1 ), ref isResult );
							Log.Trace( "EFBlackScholes.BSStockPrice( startPrice={0} sigma={1} OptionPrice={2} dT={3} StrikePrice={4} ContinuousRate={5} Payout=0 OptionType={6} NormalDist=( 0, 1 ) isResult={7} ) = {8}",
								startPx, coefIntoMarket, calculator.OptionPrice, calculator.NormalizedWorkDays, calculator.StrikePrice, calculator.ContinuousRate, calculator.OptionType, isResult, maximoPx );

							if ( isResult )
							{
								// The option leg takes the option price and the stock leg takes
								// the stock price, whichever side each one is on.
								if ( this.BuyIsOption )
								{
									myPx1 = minimoPx;
									myPx2 = maximoPx;
								}
								else if ( this.SellIsOption )
								{
									myPx1 = maximoPx;
									myPx2 = minimoPx;
								}
							}
						}
					}
				
					break;
				default:
				
					// For other methods, the prices come from the average prices of the first two
					// resulting executions. The side of the first execution decides which of them
					// is the buy. A -1 AvgPx on either execution leaves the sentinels.
					if ( this._resultingExecs != null && this._resultingExecs.Count >= 2 )
					{
						if ( this._resultingExecs[0].AvgPx != -1 && this._resultingExecs[1].AvgPx != -1 )
						{
							switch ( this._resultingExecs[0].Side )
							{
								case Side.Buy:
									myPx1 = (double)this._resultingExecs[0].AvgPx;
									myPx2 = (double)this._resultingExecs[1].AvgPx;
									break;
								case Side.Sell:
									myPx2 = (double)this._resultingExecs[0].AvgPx;
									myPx1 = (double)this._resultingExecs[1].AvgPx;
									break;
							}
						}
					}
				
					break;
			}
			
			//subtract adders
			if ( this.flpBuyAdder.Visible )
				myPx1 -= (double)this.nudBuyAdder.Value;
			// The adders are subtracted from both prices when their panels are visible. For adder
			// values far smaller than the sentinels, the sentinels stay unchanged in double
			// precision, so the check below still works.
			if ( this.flpSellAdder.Visible )
				myPx2 -= (double)this.nudSellAdder.Value;

			// diffBuyCoef is the percent by which myPx1 is below the market buy price, and
			// diffSellCoef is the percent by which myPx2 is above the market sell price. Example:
			// buyPx 20 and myPx1 19 give 5. The out-of-market warning needs both legs past
			// coefOut; the into-market warning needs only one leg below -coefIn.
			if ( myPx1 != double.MinValue && myPx2 != double.MaxValue )
			{
				double diffBuyCoef = ( buyPx - myPx1 ) / buyPx * 100;
				double diffSellCoef = ( myPx2 - sellPx ) / sellPx * 100;
				double coefOut = Config.User.TicketOutOfCoefficientWarningPercentage;
				double coefIn = Config.User.TicketIntoCoefficientWarningPercentage;

				if ( diffBuyCoef > coefOut && diffSellCoef > coefOut )
				{
					// Rounds each price away from the market to a valid tick (down for the buy, up
					// for the sell). The percentages are then recomputed so that the message shows
					// reachable prices.
					myPx1 = Utils.RoundPxDown(buyInfo, myPx1 );
					myPx2 = Utils.RoundPxUp(sellInfo, myPx2 );

					diffBuyCoef = ( buyPx - myPx1 ) / buyPx * 100;
					diffSellCoef = ( myPx2 - sellPx ) / sellPx * 100;
					
					this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_INTO_MARKET_WARNING );
					this.ParentFrmOrder.UcWarning.AddWarning( COEFFICIENT_OUTOF_MARKET_WARNING, UcWarning.WarningOptions.AllowIgnoreOnGroup,
						string.Format( Properties.Resources.CoefficientOutOfMarketWarning, this.cmbBuySymbol.Text, diffBuyCoef.ToString( "N1" ), Utils.PrintPrice( buyInfo, myPx1 ), this.cmbSellSymbol.Text, diffSellCoef.ToString( "N1" ), Utils.PrintPrice( sellInfo, myPx2 ), coefType ) );
					return;
				}
				else if ( diffBuyCoef < -coefIn || diffSellCoef < -coefIn )
				{
					// Rounds toward the market and then moves one more tick, so the shown price
					// crosses. The percentages are recomputed with the sign flipped, so a positive
					// value means crossing. Example: buyPx 20, myPx1 20.3 and tick 0.01 give 20.31
					// and 1.55%.
					myPx1 = Utils.RoundPxUp(buyInfo, myPx1 ) + buyInfo.MinPriceIncrement;
					myPx2 = Utils.RoundPxDown(sellInfo, myPx2 ) - sellInfo.MinPriceIncrement;

					diffBuyCoef = ( myPx1 - buyPx ) / buyPx * 100;
					diffSellCoef = ( sellPx - myPx2 ) / sellPx * 100;

					StringBuilder sb = new StringBuilder();
					sb.AppendFormat( Properties.Resources.CoefficientIntoMarketWarning_SpreadWillExecuteUnless, coefType, this.txtCoef.Text );

					// hasComma records that a clause has been written, so the sell clause is
					// joined with "and". The warning is added only if at least one clause was
					// written; otherwise only the out-of-market warning is removed.
					bool hasComma = false;
					if ( diffBuyCoef > 0 )
					{
						sb.Append( " " );
						sb.AppendFormat( Properties.Resources.CoefficientIntoMarketWarning_ThePriceOfXVariatesY, this.cmbBuySymbol.Text, Utils.PrintNonZero( diffBuyCoef, 1 ), Utils.PrintPrice( buyInfo, myPx1 ) );
						hasComma = true;
					}
					if ( diffSellCoef > 0 )
					{
						if ( hasComma )
							sb.Append( " " + Resources.And );
						sb.Append( " " );
						sb.AppendFormat( Properties.Resources.CoefficientIntoMarketWarning_ThePriceOfXVariatesY, this.cmbSellSymbol.Text, Utils.PrintNonZero( diffSellCoef, 1 ), Utils.PrintPrice( sellInfo, myPx2 ) );
						hasComma = true;
					}
					sb.Append( "." );

					this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_OUTOF_MARKET_WARNING );
					if ( hasComma )
						this.ParentFrmOrder.UcWarning.AddWarning( COEFFICIENT_INTO_MARKET_WARNING,
							UcWarning.WarningOptions.AllowIgnoreOnGroup, sb.ToString() );
					return;
				}
			}
			// Reached when the prices are within both thresholds or were never derived: both
			// coefficient warnings are cleared.
			this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_INTO_MARKET_WARNING );
			this.ParentFrmOrder.UcWarning.RemoveWarning( COEFFICIENT_OUTOF_MARKET_WARNING );
		}

		/// <summary>
		/// Checks the form's quantities against the ratio of the loaded virtual order. Example:
		/// OrderQty 100, SecondOrderQty 200 and a sell qty of 50 expect a buy qty of 100. Any gap
		/// of one unit or more warns. Any exception is logged as a warning and not raised.
		/// </summary>
		private void ValidateQtyProportions()
		{
			if ( this._loadedVirtualOrder == null )
				return;

			// The warning is removed first, so an early return or a failure leaves no stale
			// warning behind.
			this.ParentFrmOrder.UcWarning.RemoveWarning( QTY_PROPORTIONS_WARNING );

			try
			{
				long buyRoot = this._loadedVirtualOrder.OrderQty;
				long buyProportion = this._loadedVirtualOrder.SecondOrderQty;
				// The sell box supplies the root and the buy box supplies the compared value. A -1
				// from parsing, which is the default passed in, skips the check.
				long sellRoot = this._utils.ParseLongOrDefault( this.txtSellQty.Text, -1 );
				long sellProportion = this._utils.ParseLongOrDefault( this.txtBuyQty.Text, -1 );

				//not validate 
				if ( sellRoot == -1 || sellProportion == -1 )
					return;

				double thisProportion = (double)buyProportion / (double)buyRoot * sellRoot;
				if ( Math.Abs( thisProportion - sellProportion ) > 0.99999 )
					this.ParentFrmOrder.UcWarning.AddWarning( QTY_PROPORTIONS_WARNING,
						string.Format( Resources.QtyProportionsWarning, thisProportion, sellProportion ) );
			}
			catch ( Exception err )
			{
				Log.Warning( "Error when validating qty proportions: " + err.Message );
			}
		}

		/// <summary>
		/// Same check as ValidateQtyProportions, applied to the loaded order's financial limits:
		/// the sell financial box is the root and the buy box is compared with the derived value. A
		/// -1 parse skips the check, and exceptions are only logged.
		/// </summary>
		private void ValidateFinancialLimProportions()
		{
			if ( this._loadedVirtualOrder == null )
				return;

			this.ParentFrmOrder.UcWarning.RemoveWarning( FINANCIAL_LIM_PROPORTIONS_WARNING );
			try
			{
				double root = this._loadedVirtualOrder.FinancialLim;
				double proportion = this._loadedVirtualOrder.SecFinancialLim;
				double thisRoot = this._utils.ParseDouble( this.txtSellFinancial.Text, -1 );
				double thisProportion = this._utils.ParseDouble( this.txtBuyFinancial.Text, -1 );

				//not validate 
				if ( thisRoot == -1 || thisProportion == -1 )
					return;

				double proportionRule = proportion / root * thisRoot;
				if ( Math.Abs( proportionRule - thisProportion ) > 0.99999 )
					this.ParentFrmOrder.UcWarning.AddWarning( FINANCIAL_LIM_PROPORTIONS_WARNING,
						Resources.FinancialLimProportionsWarning );
			}
			catch ( Exception err )
			{
				Log.Warning( "Error when validating financial lim proportions: " + err.Message );
			}
		}

		private void chkRespectBookDepth_CheckedChanged( object sender, EventArgs e )
		{
			// Removing the warning first and re-adding it only when checked keeps at most one
			// copy.
			ParentFrmOrder.UcWarning.RemoveWarning( RESPECT_BOOK_DEPTH_WARNING );
			if ( this.chkRespectBookDepth.Checked )
				ParentFrmOrder.UcWarning.AddWarning( RESPECT_BOOK_DEPTH_WARNING,
					Resources.RespectBookDepthWarning, this.chkRespectBookDepth.Text );
		}

		/// <summary>
		/// A null sender makes each handler validate only its own field, without re-validating the
		/// other one.
		/// </summary>
		private void ValidateQtys()
		{
			this.txtBuyQty_Validating( null, null );
			this.txtSellQty_Validating( null, null );
		}

		private void ValidateFinancialLims()
		{
			this.ValidateFinancialLim( false, this.txtBuyFinancial, this.pnlBuyFinancial, this.lblBuyFinancial );
			this.ValidateFinancialLim( false, this.txtSellFinancial, this.pnlSellFinancial, this.lblSellFinancial );
		}

		private void ValidateExecuteBuySell()
		{
		}

		/// <summary>
		/// Starts from the strategies enabled in the application config and removes those whose leg
		/// instrument types don't fit. The parent form's strategy is then marked valid if it
		/// survives, and otherwise gets an error listing the allowed ones. Only the dictionary's
		/// keys are read.
		/// </summary>
		private void ValidateStrategy()
		{
			if ( ParentFrmOrder == null ) 
				return;
			
			Dictionary<UiStrategy, bool> strategies = new Dictionary<UiStrategy, bool>();

			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadLongshort ) )
				strategies.Add( UiStrategy.SpreadLongshort, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadDifference ) )
				strategies.Add( UiStrategy.SpreadDifference, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadWeightedDifference ) )
				strategies.Add( UiStrategy.SpreadWeightedDifference, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadCashDif ) )
				strategies.Add( UiStrategy.SpreadCashDif, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadBuyVol ) )
				strategies.Add( UiStrategy.SpreadBuyVol, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadSellVol ) )
				strategies.Add( UiStrategy.SpreadSellVol, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadSkew ) )
				strategies.Add( UiStrategy.SpreadSkew, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadBuyFutureVol ) )
				strategies.Add( UiStrategy.SpreadBuyFutureVol, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadSellFutureVol ) )
				strategies.Add( UiStrategy.SpreadSellFutureVol, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.ArbitrageRollover ) )
				strategies.Add( UiStrategy.ArbitrageRollover, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadRateDifference ) )
				strategies.Add( UiStrategy.SpreadRateDifference, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadDifferenceDelta ) )
				strategies.Add( UiStrategy.SpreadDifferenceDelta, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadTaxRatio ) )
				strategies.Add( UiStrategy.SpreadTaxRatio, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadTaxDifference ) )
				strategies.Add( UiStrategy.SpreadTaxDifference, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadWeightedDifferenceFuture ) )
				strategies.Add( UiStrategy.SpreadWeightedDifferenceFuture, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadDifferenceFuture ) )
				strategies.Add( UiStrategy.SpreadDifferenceFuture, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadStiff ) )
				strategies.Add( UiStrategy.SpreadStiff, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadMakerCross ) )
				strategies.Add( UiStrategy.SpreadMakerCross, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadStiffSellVol ) )
				strategies.Add( UiStrategy.SpreadStiffSellVol, true );
			if ( Config.Application.IsStrategyEnabled( UiStrategy.SpreadStiffBuyVol ) )
				strategies.Add( UiStrategy.SpreadStiffBuyVol, true );
			

			//validate Longshot
			if ( ClientManager.RobotClient.ProtocolVersion < 46 )
			{
				// Below protocol version 46, long-short requires each leg to be a stock or a
				// future.
				if ( !( this.BuyIsStock || this.BuyIsFuture ) || !( this.SellIsStock || this.SellIsFuture ) )
				{
					strategies.Remove( UiStrategy.SpreadLongshort );
				}
			}

			//validate LongshortVol
			bool IsBuyStock = this.BuyIsStock;
			bool IsSellStock = this.SellIsStock;
			// Buy-vol survives if the buy leg is an option and the sell leg a stock, or if
			// IsUnderlying holds for the buy and sell symbols. Sell-vol applies the same rule with
			// the legs swapped.
			if ( !( this.BuyIsOption && IsSellStock ) )
			{
				if ( !IsUnderlying( this.cmbBuySymbol.Text.Trim(), this.cmbSellSymbol.Text.Trim() ) )
					strategies.Remove( UiStrategy.SpreadBuyVol );
			}
			if ( !( this.SellIsOption && IsBuyStock ) )
			{
				if ( !IsUnderlying( this.cmbSellSymbol.Text.Trim(), this.cmbBuySymbol.Text.Trim() ) )
					strategies.Remove( UiStrategy.SpreadSellVol );
			}
			//validate SpreadSkew
			if ( !( this.BuyIsOption && this.SellIsOption ) )
				strategies.Remove( UiStrategy.SpreadSkew );
			//validate SpreadBuyFutureVol
			if ( !( ( this.BuyIsFOption || this.BuyIsOption ) && this.SellIsFuture ) )
				strategies.Remove( UiStrategy.SpreadBuyFutureVol );
			//validate SpreadSellFutureVol
			if ( !( ( this.SellIsFOption || this.SellIsOption ) && this.BuyIsFuture ) )
				strategies.Remove( UiStrategy.SpreadSellFutureVol );
			//validate Arbitrage Rollover
			if ( !this.BuyIsFuture || !this.SellIsFuture )
			{
				// Rollover and rate difference both need two futures.
				strategies.Remove( UiStrategy.ArbitrageRollover );
				strategies.Remove( UiStrategy.SpreadRateDifference );
			}

			if ( strategies.ContainsKey( ParentFrmOrder.Strategy ) )
				this._errorValidator.ValidateSuccess( this.ParentFrmOrder.StrategyControl );
			else
			{
				// The error is posted unless both symbol controls are disabled.
				if ( !ParentFrmOrder.DisabledControls.ContainsKey( "SellSymbol" ) || !ParentFrmOrder.DisabledControls.ContainsKey( "BuySymbol" ) )
				{
					StringBuilder sb = new StringBuilder();
					foreach ( UiStrategy strat in strategies.Keys )
					{
						if ( sb.Length != 0 ) 
							sb.Append( ", " );
						// Spread or multileg strategies are listed by spread-method name, and all
						// others by strategy name.
						if ( Utils.IsSpreadOrMultileg( strat ) )
							sb.Append( Utils.GetSpreadMethodName( strat ) );
						else
							sb.Append( Utils.GetStrategyName( strat ) );
					}
				    sb.Append( Environment.NewLine + Environment.NewLine );
				    // Method is placeholder {8} but is printed first; the leg flags follow it so
				    // the message shows why the strategy was rejected.
				    sb.AppendFormat( "(Method={8} BuyIsOption={0} SellIsOption={1} BuyIsStock={2} SellIsStock={3} BuyIsFOption={4} SellIsFOption={5} BuyIsFuture={6} SellIsFuture={7})", 
				        this.BuyIsOption, this.SellIsOption, this.BuyIsStock, this.SellIsStock, this.BuyIsFOption, this.SellIsFOption, this.BuyIsFuture, this.SellIsFuture, Method );
					this._errorValidator.ValidateError( this.ParentFrmOrder.StrategyControl, Resources.InvalidStrategyForSymbolAndMethodCombination + Environment.NewLine + sb.ToString() );
				}
			}
		}

		/// <summary>
		/// Each check adds its own errors. Success is marked only when both legs are filled and
		/// exchange and block permissions pass.
		/// </summary>
		private void ValidateSymbols( CancelEventArgs e )
		{
			using ( Utils.Stopwatch.StartGuardian( "FrmSpreadMaker.ValidateSymbols()" ) )
			{
				// Blank symbols are shown in messages as a bracketed label instead of an empty
				// string.
				string buySymbolPretty = this.cmbBuySymbol.Text;
				if ( string.IsNullOrEmpty( buySymbolPretty.Trim() ) )
					buySymbolPretty = "<" + Resources.BuySecurity + ">";
				string sellSymbolPretty = this.cmbSellSymbol.Text;
				if ( string.IsNullOrEmpty( sellSymbolPretty.Trim() ) )
					sellSymbolPretty = "<" + Resources.SellSecurity + ">";

				SymbolType buySymbolType = this.cmbBuySymbol.SymbolType;
				SymbolType sellSymbolType = this.cmbSellSymbol.SymbolType;
				StockInfo buyInfo = DataManager.GetInfo( this.cmbBuySymbol.Text );
				StockInfo sellInfo = DataManager.GetInfo( this.cmbSellSymbol.Text );

				// Each null dependency is logged and ends validation early, so no success is
				// marked.
				if ( this._errorValidator == null )
				{
					Log.Error( "_errorValidator is null on FrmSpreadMaker.ValidateSymbols()" );
					return;
				}

				// ret combines only the not-empty results and the later permission results. Errors
				// set by the checks in between are not combined into it.
				bool ret = this._errorValidator.ValidateNotEmptyWithName( this.cmbBuySymbol, this.cmbBuySymbol.Text,
															   this.lblBuySymbol.Text );
				ret &= this._errorValidator.ValidateNotEmptyWithName( this.cmbSellSymbol, this.cmbSellSymbol.Text,
															   this.lblSellSymbol.Text );

				// Two future options on both legs are rejected on both controls.
				if ( buySymbolType == SymbolType.BmfFOption && sellSymbolType == SymbolType.BmfFOption )
				{
					this._errorValidator.ValidateError( this.cmbBuySymbol, Resources.CantOperateSkewOfFutureOptions );
					this._errorValidator.ValidateError( this.cmbSellSymbol, Resources.CantOperateSkewOfFutureOptions );
				}

				if ( this._utils == null )
				{
					Log.Error( "_utils is null on FrmSpreadMaker.ValidateSymbols()" );
					return;
				}

				this._utils.cmbSymbol_ValidateOptionExpireDay( this.cmbBuySymbol, e );
				this._utils.cmbSymbol_ValidateOptionExpireDay( this.cmbSellSymbol, e );

				switch ( this.Method )
				{
					case SpreadMethod.TaxRatio:
					case SpreadMethod.TaxDifference:
						// For tax methods, each leg's asset must be one of the two listed codes,
						// and missing info also fails. The two legs may not share the same asset.
						if ( buyInfo == null || ( buyInfo.Asset != "DI1" && buyInfo.Asset != "DAP" ) )
							this._errorValidator.ValidateError( this.cmbBuySymbol, string.Format( Resources.ConditionX0MustBeX1ForX2, buySymbolPretty, "DI1 " + Resources.Or + " DAP", Resources.TaxRatio ) );
						if ( sellInfo == null || ( sellInfo.Asset != "DI1" && sellInfo.Asset != "DAP" ) )
							this._errorValidator.ValidateError( this.cmbSellSymbol, string.Format( Resources.ConditionX0MustBeX1ForX2, sellSymbolPretty, "DI1 " + Resources.Or + " DAP", Resources.TaxRatio ) );
						if ( buyInfo != null && sellInfo != null && buyInfo.Asset == sellInfo.Asset )
						{
							string sErr = string.Format( Resources.X0AndX1CantBothBeX2, buySymbolPretty, sellSymbolPretty, buyInfo.Asset );
							this._errorValidator.ValidateError( this.cmbBuySymbol, sErr );
							this._errorValidator.ValidateError( this.cmbSellSymbol, sErr );
						}

						break;
				}

				// A fractional-segment leg needs the named permission. When it is missing, only
				// one control gets the error: the buy leg if it is fractional, otherwise the sell
				// leg.
				if ( ( buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.F ) ||
					 ( sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.F ) )
				{
					var permissions = im.Get<PermissionSet>();
					if ( permissions == null )
					{
						Log.Error( "PermissionSet is null on FrmSpreadMaker.ValidateSymbols()" );
						return;
					}

					if ( !permissions.Has( "Robot.Strategy.FractionaryArbitrage" ) )
					{
						if ( buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.F )
							this._errorValidator.ValidateError( this.cmbBuySymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage" );
						else if ( sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.F )
							this._errorValidator.ValidateError( this.cmbSellSymbol, Resources.NoPermission8 + ": Robot.Strategy.FractionaryArbitrage" );
					}
				}

				ret &= this._utils.ValidateSymbolExchangePermissions( this.cmbBuySymbol );
				ret &= this._utils.ValidateSymbolExchangePermissions( this.cmbSellSymbol );
				// The block-asset permission is checked only when every earlier check in ret
				// passed.
				if ( ret )
					ret &= this._utils.CheckBlockAssetPermission( "Robot.Strategy.Spread" );
				if ( ret )
				{
					this._errorValidator.ValidateSuccess( this.cmbBuySymbol );
					this._errorValidator.ValidateSuccess( this.cmbSellSymbol );
				}
			}
		}

		/// <summary>
		/// When the protocol features are at or below the listed feature and either leg is in the
		/// fractional segment, chkRevertTol is grayed and unchecked and the method returns true.
		/// Otherwise it changes nothing and returns false.
		/// </summary>
		public bool BlockGainSpreadOnFractionarySymbols()
		{
			var buyInfo = DataManager.GetInfo( this.cmbBuySymbol.Text );
			var sellInfo = DataManager.GetInfo( this.cmbSellSymbol.Text );

			if ( this.ProtocolFeatures <= EFMsgs.Version.Features.BlockGainSpreadOnFractionarySymbols )
			{
				if ( ( buyInfo != null && buyInfo.MarketSegment == MarketSegmentEF.F ) ||
					 ( sellInfo != null && sellInfo.MarketSegment == MarketSegmentEF.F ) )
				{
					this.chkRevertTol.ForeColor = Color.Gray;
					this.chkRevertTol.Checked = false;
					return true;
				}
			}
			return false;
		}

		private void cmbBuySymbol_Validating( object sender, CancelEventArgs e )
		{
			this.ValidateSymbols( e );
		}

		private void cmbSellSymbol_Validating( object sender, CancelEventArgs e )
		{
			this.ValidateSymbols( e );
		}

		private void txtBuyQty_Validating( object sender, CancelEventArgs e )
		{
			if ( !this.txtBuyQty.Enabled )
				return;

			// A non-null sender means the control raised the event, so the sell quantity and sell
			// financial fields are also re-checked. Passing a null sender to them stops them from
			// calling back here.
			if ( sender != null )
			{
				this.txtSellQty_Validating( null, null );
				this.txtSellFinancial_Validating( null, null );
			}

			this.ValidateQty( this.txtBuyQty, this.lblBuyQty.Text, this.txtSellQty, 
				this.txtBuyFinancial, e );
		}

		private void txtSellQty_Validating( object sender, CancelEventArgs e )
		{
			if ( !this.txtSellQty.Enabled )
				return;

			// Mirrors txtBuyQty_Validating with the buy fields.
			if ( sender != null )
			{
				this.txtBuyQty_Validating( null, null );
				this.txtBuyFinancial_Validating( null, null );
			}

			this.ValidateQty( this.txtSellQty, this.lblSellQty.Text, this.txtBuyQty, 
				this.txtSellFinancial, e );
		}

		private void ValidateQty( TextBox txtQty, string txtQtyTitle, TextBox txtOtherQty,
			TextBox txtCashQty, EventArgs e )
		{
			var permissions = im.Get<PermissionSet>();

			// "Other field" means the other quantity or either financial limit. The other quantity
			// box is not trimmed, but the financial boxes are.
			bool
				hasOtherFieldFilled = txtOtherQty.Text.Length != 0 ||
									  this.txtBuyFinancial.Text.Trim().Length != 0 ||
									  this.txtSellFinancial.Text.Trim().Length != 0;

			// From protocol version 68, an empty quantity next to a filled other field is an error
			// unless the user holds the auto-quantity permission.
			if ( hasOtherFieldFilled &&
				 this.ProtocolVersion >= 68 &&
				 !permissions.Has( "Robot.Order.AutoQty" ) &&
				 txtQty.Text.Length == 0 )
			{
				this._errorValidator.ValidateError( txtQty,
					Resources.FieldCannotBeEmptyNoPermission,
					"Robot.Order.AutoQty" );
				return;
			}

			// Only these four methods may leave the quantity empty when another field is filled.
			// For every other method the flag is cleared, so the quantity is required.
			switch ( this.Method )
			{
				case SpreadMethod.Ratio:
				case SpreadMethod.eBuyVol:
				case SpreadMethod.WeightedDifference:
				case SpreadMethod.eSellVol:
					break;
				default:
					hasOtherFieldFilled = false;
					break;
			}

			if ( hasOtherFieldFilled == false )
			{
				if ( !this._errorValidator.ValidateNotEmptyWithName(
						txtQty, txtQty.Text, txtQtyTitle,
						string.Format( Resources.FieldCannotBeEmptyOn, cmbMethod.Text ) ) )
					return;
			}

			// Quantity and cash quantity for the same leg are mutually exclusive.
			if ( txtQty.Text.Trim().Length != 0 &&
				 txtCashQty.Text.Trim().Length != 0 )
			{
				this._errorValidator.ValidateError( txtQty,
					Resources.DoNotFillQtyAndCashQty, txtQtyTitle );
				return;
			}

			// For the four methods with another field filled, an empty quantity is accepted and
			// stops here.
			if ( hasOtherFieldFilled && this._errorValidator.ValidateEmpty( txtQty, txtQty.Text ) )
				return;

			// A non-empty quantity must be an integer greater than zero, and then passes the
			// fat-finger check.
			this._errorValidator.ValidateInt( txtQty, Validator.Compare.IsGreater, 0 );

			this._utils.ValidateQtyFatFinger( txtQty, e );
		}

		private void txtFirstTradeAsLimPrice_Validating( object sender, CancelEventArgs e )
		{
			// An empty value is accepted. Otherwise the value must be a number strictly between
			// -100 and 100.
			if ( this._errorValidator.ValidateEmpty( this.txtFirstTradeAsLimPrice ) )
				return;

			this._errorValidator.ValidateDoubleWithName(
				this.txtFirstTradeAsLimPrice, this.txtFirstTradeAsLimPrice.Text,
				Validator.Compare.IsGreater, -100,
				Validator.Compare.IsLess, 100,
				this.lblFirstTradeAsLimPrice.Text );
		}
	}
}
