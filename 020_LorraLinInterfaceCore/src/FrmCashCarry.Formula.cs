/*
 * Implements the calculation and layout logic of a cash-and-carry order form. It compares a
 * future's price with its underlying index, carried forward to a future value using an interest
 * rate and a count of work days. The index composition can come from the site or from the robot;
 * _indexComp holds the one in use, and the index-stocks subform (_frmIndexStocks) shows it and
 * reports which stocks are excluded. UpdateStrategyValues tells IStrategyValueRequest which
 * symbols to track, and UpdateFormula reads those values back to fill the price and difference
 * labels. OnLoad enables, hides and relabels controls according to the protocol version, protocol
 * features and selected strategy.
 */
using ovProtocolVersion = EFMsgs.Version.Features;
using ovProtocolFeatures = EFMsgs.Version.Features;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common;

namespace LorraLin.Interface.Core
{
   internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
    {
        
        /// <summary>
        /// Refreshes the site-index labels and link after a site composition has been checked.
        /// maxDiff is shown when there are no remarks, and it is always stored in
        /// Config.User.MaxDifIndex.
        /// </summary>
        private void UpdateIndexLabel(double maxDiff, bool siteIndexLoaded)
        {
            // A composition whose UpdateDate is DateTime.MinValue counts as undated, so the date
            // label and the stale-date check are skipped.
            if (_siteIndexComp != null && _siteIndexComp.UpdateDate != DateTime.MinValue)
            {
                lblIndexCompDate.Text = Resources.IndexUpdateDate + ": " + _siteIndexComp.UpdateDate.ToString("dd/MM/yyyy");
                // If the site composition's date is not today's date according to ITimeSource, it
                // is marked as an error. IndexCompError is only set here, never cleared;
                // UseIndexFromSite clears it.
                if (im.Get<ITimeSource>().GetCurrentDateTime().Date.Date != _siteIndexComp.UpdateDate.Date)
                {
                    IndexCompError = true;
                }
            }
        
            // The caption says whether the site composition is the one currently in use.
            if (_indexComp == _siteIndexComp)
            {
                lblIndexLoadedFromSite.Text = Resources.IndexLoadedFromSiteAndUsed;
            }
            else
            {
                lblIndexLoadedFromSite.Text = Resources.IndexLoadedFromSite;
            } 
            
            // Remarks from the site check replace the "no difference" text, which would otherwise
            // report maxDiff.
            if (!string.IsNullOrEmpty(_siteIndexCompRemarks))
            {
                lblIndexLoadedFromSite.Text += (": " + _siteIndexCompRemarks);
            }
            else
            {
                lblIndexLoadedFromSite.Text += " (" + Resources.IndexNoDifferenceToServer + " - " + Resources.MaxDiffAbrev8 + ": " + maxDiff.ToString() + ")";
            }
                
            // The site composition is saved to user config only when it exists, has no remarks and
            // is dated today. For example, a composition dated yesterday sets IndexCompError
            // above, so it is not saved.
            if (_siteIndexComp != null && string.IsNullOrEmpty(_siteIndexCompRemarks) && !IndexCompError)
            {
                Config.User.SiteIndexComposition = _siteIndexComp;
            }
            

            // The link offers the source that is not in use: "use from site" while the robot
            // composition is active, and "use from robot" otherwise.
            if (_indexComp != _siteIndexComp)
            {
                lnkUseFromSiteOrRobot.Text = Resources.IndexUseFromSite;
                
            }
            else
            {
                lnkUseFromSiteOrRobot.Text = Resources.IndexUseFromRobot;
            }

            lnkUseFromSiteOrRobot.Visible = siteIndexLoaded;
            lblIndexLoadedFromSite.Visible = siteIndexLoaded;

            Config.User.MaxDifIndex = maxDiff;
        }

        /// <summary>
        /// Hides the site link and label without touching _indexComp or the stored config.
        /// </summary>
        private void ClearIndexFromSite()
        {
            lnkUseFromSiteOrRobot.Visible = false;
            lblIndexLoadedFromSite.Visible = false;  
        }

        /// <summary>
        /// Makes the site composition the active one and loads its stocks into the subform. The
        /// elapsed time is logged.
        /// </summary>
        private void UseIndexFromSite()
        {
            var stopWatch = Stopwatch.StartNew();

            // The stock list and the original composition are set while DtgConnected is false. The
            // connection is restored before sorting by participation.
            _frmIndexStocks.Edit = true;
            _indexComp = _siteIndexComp;
            var stocks = ToStocks(_siteIndexComp);
            
            _frmIndexStocks.DtgConnected = false;
            _frmIndexStocks.Stocks = stocks;
            _frmIndexStocks.UpdateCalculations();
            _frmIndexStocks.OriginalIndexComp = _siteIndexComp;
            _frmIndexStocks.DtgConnected = true;
            _frmIndexStocks.SortByParticipation();

            // After the switch, the site check is run again and the link and label text are
            // refreshed. Then the subform recalculates a second time.
            CheckIndexFromSite(false, null);
            UpdateIndexFromSiteControls();
            _frmIndexStocks.UpdateCalculations();
            Log.Trace("FrmCashCarry.UseIndexFromSite():  - Index conversion time from Robot to API {0}", Print.PrintTime(stopWatch));

            // Cleared last, after the switch, so a stale-date flag from an earlier site check does
            // not stay on the composition the user chose to use.
            IndexCompError = false;
        }

        /// <summary>
        /// Hides the refresh link and runs LoadIndexFromSite on a thread-pool thread, so the site
        /// download does not block the UI thread.
        /// </summary>
        private void lblUpdateSite_Click(object sender, EventArgs e)
        {
            lblUpdateSite.Visible = false;
            ThreadPool.QueueUserWorkItem(LoadIndexFromSite);
        }    

        /// <summary>
        /// Switches back to the robot composition. The subform's Index is cleared, and
        /// CheckIndexComp rebuilds it from _indexComp. OriginalIndexComp still points at the site
        /// composition, so the two can be compared.
        /// </summary>
        private void UseIndexFromRobot()
        {
            _indexComp = _robotIndexComp;
            _frmIndexStocks.Index = null;
            _frmIndexStocks.OriginalIndexComp = _siteIndexComp;
            CheckIndexComp();

            CheckIndexFromSite(false, null);
            UpdateIndexFromSiteControls();
        }

        /// <summary>
        /// Turns each IndexStock into a grid row, keeping the order of comp.IndexStocks. Each row
        /// gets its symbol and theoretical quantity, a zero third argument, true as the fourth, and
        /// Execute set to true. A null comp throws on the foreach.
        /// </summary>
        private List<FrmIndexStocks.UiIndexStock> ToStocks(IndexComposition comp)
        {
            var stocks = new List<FrmIndexStocks.UiIndexStock>();
            foreach (IndexStock stock in comp.IndexStocks)
            {
                var uiStock = new FrmIndexStocks.UiIndexStock(stock.Symbol, stock.TheoricalQty, 0, true) {Execute = true};
                stocks.Add(uiStock);
            }

            return stocks;
        }


        /// <summary>
        /// base.OnLoad runs first. The version checks below only disable or hide controls and never
        /// re-enable them. The two strategy-specific methods run last, so their visibility settings
        /// win over earlier ones such as pnlIntervalAdder and chkProclaim.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateIndexFromSiteControls();
            var version = ProtocolVersion;

            

            // ProtocolVersion is compared as an int against each feature's enum value. Any version
            // below a feature's threshold disables the matching controls.
            if (version < (int) ovProtocolVersion.pvWithAggressiveProclaim)
            {
                chkAggressiveProclaim.Enabled = false;
            }

            if (version < (int) ovProtocolVersion.pvWithFollowProclaim)
            {
                chkFollowProclaim.Enabled = false;
            }

            if (version < (int) ovProtocolVersion.pvWith_CumQty_Execution_Params)
            {
                chkIgnoreCumQuantity.Enabled = false;
                chkUsePriority.Enabled = false;
                lblMaxLostPoints.Enabled = false;
                nudMaxLostPoints.Enabled = false;
            }
        
            if (version < (int) ovProtocolVersion.pvWithJumpPerimeters)
            {
                lblMaxJumpPercent2.Enabled = false;
                nudMaxJumpPercent2.Enabled = false;
                lblLastPricePercentLimit.Enabled = false;
                nudLastPricePercentLimit.Enabled = false;
                lblMaxLeftPercent.Enabled = false;
                nudMaxLeftPercent.Enabled = false;
            }
        
            var isTwap = Strategy == UiStrategy.CashCarryTwap;

            // Before the on-close upgrade version, non-TWAP strategies lose keep-average-price,
            // auction-only and the adder column. TWAP always shows the adder column, whatever the
            // version.
            if (version < (int) ovProtocolVersion.pvWithCashCarryOnCloseBeforeUpgrade && !isTwap)
            {
                chkKeepAveragePrice.Enabled = false;
                chkOnlyGoodForAuction.Enabled = false;
                _frmIndexStocks.AdderColumnVisible = false;
            }
            else
            {
                _frmIndexStocks.AdderColumnVisible= true;
            }
        
            // The interval adder panel needs both conditions: at least the upgrade version, and a
            // TWAP strategy.
            pnlIntervalAdder.Visible = version >= (int) ovProtocolVersion.pvWithCashCarryOnCloseBeforeUpgrade && isTwap;
        
            chkProclaim.Visible = isTwap;

            // The suspend time picker is enabled only from the version with the cash TWAP suspend
            // time.
            dtpSuspendTime.Enabled = version >= (int) ovProtocolVersion.pvCashTwapSuspendTime;
            InitControlNames();
            UpdatePortfolioUpdateCashAndCarryControls();
            UpdateControlsCashCarryOnClose();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UpdateFormula();
        }

        /// <summary>
        /// Sets control captions from resources. chkJumpCorrectQty is not set here, and its caption
        /// is reused in the help texts in UpdateOnlineHelp.
        /// </summary>
        private void InitControlNames()
        {
            chkProclaim.Text = Resources.ProclaimTitle;
            chkFollowProclaim.Text = Resources.FollowProclaim;
            chkIgnoreCumQuantity.Text = Resources.IgnoreCumQuantity;
            chkUsePriority.Text = Resources.UsePriorityTitle;
            lblMaxLostPoints.Text = Resources.MaxLostPointsTitle;
            lblMaxJumpPercent.Text = Resources.MaxJumpPercentTitle;
            lblMaxJumpPercent2.Text = Resources.MaxJumpPercent2Title;
            lblLastPricePercentLimit.Text = Resources.LastPricePercentTitle;
            lblMaxLeftPercent.Text = Resources.MaxLeftPercentTitle;
            lblSuspendTime.Text = Resources.SuspendTimeTitle;
            lblIntervalAdder.Text = Resources.IntervalAdderTitle;
            chkResetOrder.Text = Resources.ResetVolumeTitle;
            chkKeepAveragePrice.Text = Resources.KeepAveragePriceCashTitle;
            chkOnlyGoodForAuction.Text = Resources.OnlyGoodForAuctionTitle;

            lblUpdateSite.Text = Resources.RefreshText;

            lblHedgeRatio.Text = Resources.HedgeRatioTitle;


            chkTwapEffect.Text = Resources.SpreadTwapEffect;
            chkSuspendSpreadClose.Text = Resources.SuspendSpreadCloseTitle;

        }

        /// <summary>
        /// Keeps the subform's index side in step with the parent order form's buy or sell side.
        /// </summary>
        private void OnOrderSideChanged()
        {
            _frmIndexStocks.IndexSide = ParentFrmOrder.Side;
        }

        /// <summary>
        /// Registers the navigable controls with an AutoKeyboardNavigator bound to the parent order
        /// form, in this sequence. The form's own fields come first, then the parent's strategy
        /// control and buy and sell buttons.
        /// </summary>
        private void CreateNavigator()
        {
            var keyboardNavigator = new AutoKeyboardNavigator();
            keyboardNavigator.ParentForm = ParentFrmOrder;
            keyboardNavigator.AddControl(cmbSymbol);
            keyboardNavigator.AddControl(cmbClient);
            keyboardNavigator.AddControl(nudMaxJumpPercent);
            keyboardNavigator.AddControl(nudMaxJumpPercent2);
            keyboardNavigator.AddControl(nudMaxLeftPercent);
            keyboardNavigator.AddControl(nudLastPricePercentLimit);
            keyboardNavigator.AddControl(nudOrderQty);
            keyboardNavigator.AddControl(txtRate);
            keyboardNavigator.AddControl(nudWorkDays);
            keyboardNavigator.AddControl(chkAutoWorkDays);
            keyboardNavigator.AddControl(chkJumpCorrectQty);
            keyboardNavigator.AddControl(cmbBookDepth);
            keyboardNavigator.AddControl(txtMaxReplacement);
            keyboardNavigator.AddControl(ParentFrmOrder.StrategyControl);
            keyboardNavigator.AddControl(ParentFrmOrder.RbtBuy);
            keyboardNavigator.AddControl(ParentFrmOrder.RbtSell);
        }

        /// <summary>
        /// Attaches help text to each input and links it to its caption label. Some controls pass a
        /// title, a body resource and the Mandatory marker; others use a shared OnlineHelpTexts
        /// entry.
        /// </summary>
        private void UpdateOnlineHelp()
        {

            var help = ParentFrmOrder.OnlineHelp;
            help.SetHelpText(cmbSymbol, Resources.FutureIndex12, Resources.IndexFutHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(cmbSymbol, lblSymbol);

            help.SetHelpText(txtRate, OnlineHelpTexts.Rate);
            help.SetRelatedControl(txtRate, lblRate);

            help.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            help.SetRelatedControl(cmbClient, lblClient);

            help.SetHelpText(nudMaxJumpPercent, Resources.MaxJumpPercentTitle, Resources.MaxJumpPercentHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(nudMaxJumpPercent, lblMaxJumpPercent);

            help.SetHelpText(nudOrderQty, OnlineHelpTexts.OrderQty);
            help.SetRelatedControl(nudOrderQty, lblOrderQty);

            help.SetHelpText(nudPartialQty, OnlineHelpTexts.SpreadPartialQty);
            help.SetRelatedControl(nudPartialQty, lblPartialQty);

            help.SetHelpText(nudWorkDays, OnlineHelpTexts.WorkDays);
            help.SetRelatedControl(nudWorkDays, lblWorkDays);

            help.SetHelpText(chkJumpCorrectQty, chkJumpCorrectQty.Text, Resources.JumpCorrectQtyHelp, OnlineHelpTexts.Mandatory);

            help.SetHelpText(nudDifference, lblDifference.Text, Resources.CashDifferenceHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(nudDifference, lblDifference);

            // The execution-option help is converted with ToRtf and then formatted. The
            // jump-correct-quantity checkbox's current caption is passed as the format argument.
            help.SetHelpText(cmbExecutionOption, lblExecutionOption.Text, string.Format(OnlineHelpTexts.ToRtf(Resources.ExecutionOptionHelp), chkJumpCorrectQty.Text), OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(cmbExecutionOption, lblExecutionOption);


            help.SetHelpText(cmbBookDepth, OnlineHelpTexts.BookDepth);
            help.SetRelatedControl(cmbBookDepth, lblBookDepth);

            help.SetHelpText(txtMaxReplacement, OnlineHelpTexts.MaxReplacement);
            help.SetRelatedControl(txtMaxReplacement, lblMaxReplacement);
            help.SetHelpText(chkIgnoreCumQuantity, OnlineHelpTexts.IgnoreCumQuantity);

            help.SetHelpText(chkUsePriority, OnlineHelpTexts.UsePriorityCash);

            help.SetHelpText(chkKeepAveragePrice, OnlineHelpTexts.KeepAveragePriceCash);

            help.SetHelpText(chkOnlyGoodForAuction, OnlineHelpTexts.OnlyGoodForAuction);

            help.SetHelpText(nudMaxLostPoints, OnlineHelpTexts.MaxLostPoints);

            help.SetHelpText(nudIntervalAdder, OnlineHelpTexts.IntervalAdder);


            help.SetRelatedControl(nudMaxLostPoints, lblMaxLostPoints);
        }

        /// <summary>
        /// Passes the symbol controls to the shared work-days helper. The options calculator
        /// argument is null when the symbol is unknown, see GetOptionsCalculator.
        /// </summary>
        private void UpdateWorkDaysControls()
        {
            _utils.UpdateAutoWorkDays( cmbSymbol,  chkAutoWorkDays,  lblWorkDays,  nudWorkDays, true, GetOptionsCalculator(cmbSymbol.Text));
        }

        /// <summary>
        /// Applies the portfolio-update cash-and-carry layout. It only does so from feature level
        /// pfPortfolioUpdateCashAndCarry107 upward, and only for the PortfolioUpdateCashCarry
        /// strategy.
        /// </summary>
        private void UpdatePortfolioUpdateCashAndCarryControls()
        {
            if (ProtocolFeatures < ovProtocolFeatures.pfPortfolioUpdateCashAndCarry107)
                return;


            if (Strategy != UiStrategy.PortfolioUpdateCashCarry)
                return; 




            // Past the two guards, hide is true whenever this line runs. Every "!hide" below
            // therefore hides its control, and every "hide" shows it.
            var hide = ProtocolFeatures >= ovProtocolFeatures.pfPortfolioUpdateCashAndCarry107 && Strategy == UiStrategy.PortfolioUpdateCashCarry;
            pnlRate.Visible = !hide;
            pnlOrderQty.Visible = !hide;
            pnlPartialQty.Visible = !hide;
            pnlWorkDays.Visible = !hide;
            pnlMaxReplacement.Visible = !hide;
            pnlExecutionOption.Visible = !hide;
            pnlLastPricePercentLimit.Visible = !hide;
            pnlMaxJumpPercent.Visible = !hide;
            pnlMaxJumpPercent2.Visible = !hide;
            pnlMaxLostPoints.Visible = !hide;
            pnlMaxLeftPercent.Visible = !hide;
            pnlIntervalAdder.Visible = !hide;
            pnlSuspendTime.Visible = !hide;
            pnlBookDepth.Visible = !hide;
            chkKeepAveragePrice.Visible = !hide;
            chkResetOrder.Visible = !hide;
            chkUsePriority.Visible = !hide;
            chkIgnoreCumQuantity.Visible = !hide;
            chkJumpCorrectQty.Visible = !hide;
            chkAggressiveProclaim.Visible = !hide;
            chkOperateSymbol0.Visible = !hide;
            chkSuspendSpreadClose.Visible = !hide;
            _frmIndexStocks.EditVisible = !hide;
            _frmIndexStocks.DistributeWeightVisible = !hide;
            _frmIndexStocks.IncludedVisible = !hide;
            _frmIndexStocks.BtnDistributeWeightVisible = !hide;

            // In this layout the fraction checkbox is shown and checked. The difference panel is
            // shown with the financial-limit caption, along with the coefficient and hedge-ratio
            // rows.
            chkUseFraction.Visible = hide;
            chkUseFraction.Checked = hide;
            chkFollowProclaim.Visible = hide;
            lblDifference.Text = Resources.HelpFinancialLimTitle;
         
            pnlDifference.Visible = hide;
            flpCoef2.Visible = hide;
            flpHedgeRatio.Visible = hide;

        }

        /// <summary>
        /// Applies the on-close layout. It only does so from feature level
        /// pfPortfolioUpdateCashAndCarry107 upward, and only for the CashCarryOnClose strategy. The
        /// quantity control is configured for the symbol before the panels change.
        /// </summary>
        private void UpdateControlsCashCarryOnClose()
        {
            if (ProtocolFeatures < ovProtocolFeatures.pfPortfolioUpdateCashAndCarry107)
                return;


            if (Strategy != UiStrategy.CashCarryOnClose)
                return;

            _utils.ConfigureQtyCtrl(nudOrderQty, cmbSymbol);

            // As in the portfolio layout, hide is true whenever this line runs. Only the order
            // quantity and max-jump panels stay visible from the usual inputs.
            var hide = ProtocolFeatures >= ovProtocolFeatures.pfPortfolioUpdateCashAndCarry107 && Strategy == UiStrategy.CashCarryOnClose;
            pnlRate.Visible = !hide;
            flpHedgeRatio.Visible = !hide;
            chkOperateSymbol0.Visible = !hide;
            pnlOrderQty.Visible = hide;
            pnlPartialQty.Visible = !hide;
            pnlWorkDays.Visible = !hide;
            pnlMaxReplacement.Visible = !hide;
            pnlMaxJumpPercent.Visible = hide;
            pnlDifference.Visible = !hide;
            flpCoef2.Visible = !hide;
            pnlBookDepth.Visible = !hide;
            pnlExecutionOption.Visible = !hide;
            pnlChangeInterval.Visible = !hide;
            pnlLastPricePercentLimit.Visible = !hide;
            pnlMaxJumpPercent2.Visible = !hide;
            pnlMaxLostPoints.Visible = !hide;
            pnlMaxLeftPercent.Visible = !hide;
            pnlIntervalAdder.Visible = !hide;
            pnlSuspendTime.Visible = !hide;


            pnlEndDate.Visible = !hide;
            pnlTimeSpan.Visible = !hide;
            chkProclaim.Visible = !hide;
            chkCompensateSigma.Visible = !hide;
            chkJumpCorrectQty.Visible = !hide;
            chkAggressiveProclaim.Visible = !hide;
            chkFollowProclaim.Visible = !hide;
            chkIgnoreCumQuantity.Visible = !hide;
            chkUsePriority.Visible = !hide;
            chkResetOrder.Visible = !hide;
            chkKeepAveragePrice.Visible = !hide;
            chkOnlyGoodForAuction.Visible = !hide;
            chkTwapEffect.Visible = !hide;
            chkSuspendSpreadClose.Visible = !hide;


            // The on-close layout adds fraction, start time, end time and invert, and gives the
            // max-jump label its on-close caption.
            chkUseFraction.Visible = hide;
            pnlStartTime.Visible = hide;
            pnlEndTime.Visible = hide;
            chkInvert.Visible = hide;
            lblMaxJumpPercent.Text = Resources.MaxJumpPercentOnCloseTitle;


        }




        /// <summary>
        /// Builds a calculator for the symbol and the current ITimeSource time. It returns null,
        /// not the calculator, when DataManager has no info for the symbol.
        /// </summary>
        OptionsCalculator GetOptionsCalculator(string optionSymbol)
        {
        
            var optionsCalculator = new OptionsCalculator();
            optionsCalculator.OptionSymbol = optionSymbol;
            optionsCalculator.CurrentDateTime = im.Get<ITimeSource>().GetCurrentDateTime();

            var opt  = DataManager.GetInfo(optionSymbol);
            
            if (opt == null)
            return null ;

            return optionsCalculator;


        }

       
        /// <summary>
        /// Puts focus on the symbol combo when the form is activated.
        /// </summary>
        private void FrmCashCarry_Shown(object sender, EventArgs e)
        {
            FocusFirstControlOnActivate(cmbSymbol);
        }

        /// <summary>
        /// Rate must parse as a double greater than zero. Otherwise _errorValidator flags txtRate.
        /// </summary>
        private void txtRate_Validating(object sender, CancelEventArgs e)
        {
            _errorValidator.ValidateDouble(txtRate, txtRate.Text, Validator.Compare.IsGreater, 0d);
        }

        private void chkAutoWorkDays_CheckedChanged(object sender, EventArgs e)
        {
            UpdateWorkDaysControls();
        }

        /// <summary>
        /// A new symbol invalidates the loaded composition, so _indexComp is cleared and the date
        /// label and picture are reset.
        /// </summary>
        private void cmbSymbol_TextChanged(object sender, EventArgs e)
        {
            _indexComp = null;
            lblIndexCompDate.Text = Resources.UnknownIndexUpdateDate;
            picIndexCompDate.Visible = false;

            StockInfo opt = DataManager.GetInfo(cmbSymbol.Text);

            // Increments come from the symbol's info. The difference step is at least 1, so
            // MinPriceIncrement 0.5 gives 1 and 5 gives 5. The quantity steps are at least 2, so
            // RoundLot 1 gives 2 and 100 gives 100.
            if (opt != null )
            {
                var increment = Math.Max(1m, (decimal)opt.MinPriceIncrement);
                nudDifference.Increment = increment;
                nudOrderQty.Increment = Math.Max(2, opt.RoundLot);
                nudPartialQty.Increment = Math.Max(2, opt.RoundLot);
            }
            

            // Work days and tracked symbols are always refreshed. The index is reloaded only once
            // the control is Created, so text changes during initialization skip
            // UpdateIndexFromSymbol.
            UpdateWorkDaysControls();
            UpdateStrategyValues();
            if (Created)
                UpdateIndexFromSymbol();

        }

        /// <summary>
        /// Collects the symbols whose strategy values UpdateFormula will read and hands them to
        /// IStrategyValueRequest.
        /// </summary>
        void UpdateStrategyValues()
        {
            var optSymbols = new List<string>();
            
            StockInfo opt = DataManager.GetInfo(cmbSymbol.Text.Trim());
            var indexStocks = IndexStocksForm;
            
            var mustCalculateIndexPriceByIndividualStocks = MustCalculateIndexPriceByIndividualStocks;
            
            // A known future with an underlying index adds its own symbol. The index symbol is
            // added only when the index price is not built from individual stocks.
            if (opt != null && opt.UnderlyingIndex != null)
            {
                optSymbols.Add(opt.Symbol);
                if(!mustCalculateIndexPriceByIndividualStocks)
                    optSymbols.Add(opt.UnderlyingIndex);
            }

            // When the index price is built from stocks, each grid stock with a symbol that is not
            // excluded is added. This happens even if the future symbol is unknown.
            if (mustCalculateIndexPriceByIndividualStocks)
            {
                foreach (var uiStock in indexStocks.Stocks)
                {
                    if (uiStock.Symbol!=null && !indexStocks.ExcludedStocks.Contains(uiStock.Symbol))
                    {
                        optSymbols.Add(uiStock.Symbol);
                    }
                }
            }

            // No request is made for an empty list. Values are requested only when SetSymbols
            // reports that the set was applied.
            if (optSymbols.Count != 0)
            {
                var symbolRequest = im.Get<IStrategyValueRequest>();
                var wasSet = symbolRequest.SetSymbols(optSymbols);
                if (wasSet)
                    symbolRequest.RequestStrategyValues();
            }
        }

        /// <summary>
        /// Recomputes the price labels. Calls from other threads are re-posted to the UI thread
        /// with BeginInvoke and return at once.
        /// </summary>
        private void UpdateFormula()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegVoid(UpdateFormula));
                return;
            }
        
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch,$"{nameof(FrmCashCarry)}.{nameof(UpdateFormula)}()"))
            {
                    
                // Layout is suspended on the form and three panels during the update. It is
                // resumed in the finally block, so early returns inside the try also resume it.
                SuspendLayout();
                flpFormula.SuspendLayout();
                flpBuy.SuspendLayout();
                flpSell.SuspendLayout();

                // Labels are reset to "?" or empty first. Any early return below leaves the form
                // in this unknown state instead of showing old prices.
                lblMktDiff.Text = "?";

                lblCurFut.Text = "?";
                lblCurInd.Text = "?";
                lblCurFutInfo.Text = "";
                lblCurIndInfo.Text = "";

                try
                {
                    
                    // The execution condition shows "<" normally and ">" when InvertedToRobot is
                    // set.
                    if (!InvertedToRobot)
                    {
                        lblExecCondition.Text = string.Format(Resources.CashExecuteCondition, "<");
                    }
                    else
                    {
                        lblExecCondition.Text = string.Format(Resources.CashExecuteCondition, ">");
                    }

                    StockInfo opt = DataManager.GetInfo(cmbSymbol.Text.Trim());

                    // Nothing more is computed without a known future symbol that has an
                    // underlying index, or without a strategy value for it.
                    if (opt == null || opt.UnderlyingIndex == null)
                        return;

                    var optSymbol = opt.Symbol;
                    var indexSymbol = opt.UnderlyingIndex;

                    var symbolRequest = im.Get<IStrategyValueRequest>();
                    var optsv = symbolRequest.GetStrategyValue(optSymbol);

                    if (optsv == null)
                        return;

                    int rejectCount = 0;
                    // The future is priced on the order's side, and its last price is taken too.
                    double optSideValue = Utils.GetStrategyValue(optsv, ParentFrmOrder.Side);
                    double optLastValue = Utils.GetLastPrice(optsv);

                    var optSideValueExact = Utils.GetExactStrategyValue(optsv, ParentFrmOrder.Side);

                    if (!optSideValueExact.HasValue) rejectCount++;
                    
                    var side = ParentFrmOrder.Side;
                    var invertedSide = Utils.Inv(side);
                    bool calculatingIndexPrice = false;

                    double indSideValue;
                    double indLastValue; 
                    
                    // The index price comes either from the index symbol's own strategy value or
                    // from the subform's stock-by-stock calculation. Only the first path sets
                    // calculatingIndexPrice, which later enables the exclusion coefficient.
                    if (!MustCalculateIndexPriceByIndividualStocks)
                    {
                        StrategyValue indsv = symbolRequest.GetStrategyValue(indexSymbol);

                        
                        // The index is read on the opposite side to the order. For example, a Buy
                        // order prices the future on its buy side and the index on its sell side.
                        indSideValue = Utils.GetStrategyValue(indsv, invertedSide);
                        indLastValue = Utils.GetStrategyValue(indsv, OrderSide.Undefined);
                        

                        calculatingIndexPrice = true;

                        var indSideValueExact = Utils.GetExactStrategyValue(indsv, invertedSide);
                        if (!indSideValueExact.HasValue) rejectCount++;

                    }
                    else
                    {
                        indSideValue = IndexStocksForm.CalculatedIndexBuyOrSellPrice;
                        indLastValue = IndexStocksForm.CalculatedIndexTradePrice;
                        
                    }
                    

                    // If both index values are zero there is nothing to show. If only the side
                    // value is zero, the last price is used for it.
                    if (indSideValue == 0 && indLastValue == 0)
                    {
                        return;
                    }
                    else
                    {
                        if (indSideValue == 0)
                            indSideValue = indLastValue;
                    }

                    // An unparsable rate becomes -1. Any negative rate puts the literal "(Juros)"
                    // in lblEstDiff and stops.
                    var rate = _utils.ParseDouble(txtRate.Text, -1d);
                    if (rate < 0)
                    {
                        lblEstDiff.Text = "(Juros)";
                        return;
                    }

                    rate = WorkDays.ToContinuousRate(rate);
                    // When the index price comes from the index symbol and a composition is
                    // loaded, each excluded stock's weight, scaled by 0.01, is subtracted from 1.
                    // For example, excluded weights of 10 and 5 give 1 - 0.15 = 0.85.
                    double indexCoefficient = 1;
                    
                    if (calculatingIndexPrice && _indexComp != null)
                    {
                        var excludedStocks = _frmIndexStocks.ExcludedStocks;
                        foreach (IndexStock indexStock in _indexComp.IndexStocks)
                        {
                            if (excludedStocks.Contains(indexStock.Symbol))
                            {
                                indexCoefficient -= indexStock.Weight*0.01;
                            }
                        }
                    }
                    
                    
                    Label lblFut, lblFutInfo, lblInd, lblIndInfo;
                    // With chkInvert checked, the future and index values are written into each
                    // other's labels.
                    if (!chkInvert.Checked)
                    {
                        
                        lblFut = lblCurFut;
                        lblFutInfo = lblCurFutInfo;
                        lblInd = lblCurInd;
                        lblIndInfo = lblCurIndInfo;
                    
                    }
                    else
                    {
                        lblFut = lblCurInd;
                        lblFutInfo = lblCurIndInfo;
                        lblInd = lblCurFut;
                        lblIndInfo = lblCurFutInfo;
                    }


                    lblFut.Text = _utils.PrintPrice(optSymbol, optSideValue);
                    lblFutInfo.Text = "($ " + optSymbol + ")";


                    // The unadjusted index side value is kept for the info label. Both index
                    // values are then carried forward using rate and nudWorkDays/252; for example,
                    // 21 work days gives 0.0833. After that they are scaled by the coefficient.
                    var backupIndSideValue = indSideValue;
                    indSideValue = WorkDays.ConvertToFuturePrice(indSideValue, ((double)nudWorkDays.Value/252), rate);
                    indLastValue = WorkDays.ConvertToFuturePrice(indLastValue, ((double)nudWorkDays.Value / 252), rate);

                    indSideValue *= indexCoefficient;
                    indLastValue *= indexCoefficient;

                    
                    lblInd.Text = Utils.PrintPrice(indexSymbol, indSideValue, 2);
                    lblIndInfo.Text = "($ " + indexSymbol + ": " + Utils.PrintPrice(indexSymbol, backupIndSideValue*indexCoefficient, 2);
                    // A coefficient below 1, allowing a tolerance of 0.00001, also shows the full
                    // index price after "de".
                    if(indexCoefficient < 0.99999)
                    {
                        lblIndInfo.Text += " de "+ _utils.PrintPrice(indexSymbol, backupIndSideValue);

                    }
                    lblIndInfo.Text += ")";
                    // Difference = future side price minus carried index side price, and likewise
                    // for the last prices. Invert negates both.
                    var mktDiff = optSideValue - indSideValue;
                    var mktDiffLast = optLastValue - indLastValue;

                    if (chkInvert.Checked)
                    {
                        mktDiff = -mktDiff;
                        mktDiffLast = -mktDiffLast;
                    }


                    var mktDiffTxt = new System.Text.StringBuilder();
                    mktDiffTxt.Append(_utils.PrintPriceDifference(optSymbol, indexSymbol, mktDiff));
                    // The last-price difference is appended only when it differs from the side
                    // difference by more than 0.01. For example, 12.5 against 12.505 shows only
                    // 12.5.
                    if (Math.Abs(mktDiff - mktDiffLast) > 0.01)
                    {
                        mktDiffTxt.AppendFormat(" ({1}: {0})", _utils.PrintPriceDifference(optSymbol, indexSymbol, mktDiffLast), Resources.LastAbrev4.ToLower());
                    }
                                   
                    lblMktDiff.Text = mktDiffTxt.ToString();
                    lblEstDiff.Text = lblMktDiff.Text;
                }
                catch (Exception ex)
                {
                    Log.Debug($"{nameof(FrmCashCarry)}.{nameof(UpdateFormula)}() - {ex.Message}");
                }
                finally
                {
                    ResumeLayout();
                    flpFormula.ResumeLayout();
                    flpBuy.ResumeLayout();
                    flpSell.ResumeLayout();
                }

            }
        }

        /// <summary>
        /// Under the RealOrders lock, finds real orders of the given virtual order and symbol with
        /// a non-zero CumQty, and keeps the one with the latest TransactTime. A null time counts as
        /// DateTime.MinValue, and on equal times the later one in the list wins.
        /// </summary>
        double GetLastExecPx(long voId, string symbol)
        {
            using (Safe.Lock(DataManager.RealOrders.SyncRoot))
            {
                IRealOrderItem realOrder = null;
                foreach (var iter in DataManager.RealOrders.Data)
                {
                    if (iter.VirtualOrderId == voId && iter.Symbol == symbol && iter.CumQty.HasValue && iter.CumQty.Value != 0)
                    {
                        if (realOrder != null && (realOrder.TransactTime ?? DateTime.MinValue) > (iter.TransactTime ?? DateTime.MinValue))
                            continue;

                        realOrder = iter;
                    }
                }

                // Returns that order's AvgPx. double.MinValue means no matching order, or a match
                // without an average price.
                if (realOrder != null && realOrder.AvgPx.HasValue)
                    return realOrder.AvgPx.Value;
            }
            return double.MinValue;
        }

        private void txtRate_TextChanged(object sender, EventArgs e)
        {
            UpdateFormula();
        }

        private void nudOrderQty_ValueChanged(object sender, EventArgs e)
        {
            // The subform scales its stock quantities by the order quantity.
            _frmIndexStocks.QtyMultiplier = (double)nudOrderQty.Value;
        }

        /// <summary>
        /// Changing which stocks are included changes both the tracked symbols and the exclusion
        /// coefficient. The symbols are re-requested before the formula is recomputed.
        /// </summary>
        private void OnStockInclusionUpdated(object sender, int index)
        {
            UpdateStrategyValues();
            UpdateFormula();
        }

        private void chkInvert_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFormula();
        }

        private void FrmCashCarry_Load(object sender, EventArgs e)
        {
     
        }

        private void FrmCashCarry_FormClosing(object sender, FormClosingEventArgs e)
        {
            var webDownloader = new WebDownloader();
            webDownloader.DownloadSucceded += OnDownloadIndexFromSiteSucceded;
            webDownloader.DownloadError += OnDownloadIndexFromSiteError;
        }

        /// <summary>
        /// SelectedIndex -1 means no execution type is chosen; _errorValidator then reports an
        /// error on the combo. Any selection clears it.
        /// </summary>
        private void cmbExecutionOption_Validating(object sender, CancelEventArgs e)
        {
            if (cmbExecutionOption.SelectedIndex == -1)
            {
                _errorValidator.ValidateError(cmbExecutionOption,"Tipo de Execução deve ser selecionado");
            }
            else
            {
                _errorValidator.ValidateSuccess(cmbExecutionOption);
            }
        }
    }
}
