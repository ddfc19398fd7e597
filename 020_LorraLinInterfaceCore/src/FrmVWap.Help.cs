/*
 * Handles the price-limit and start-sniper inputs of a strategy order panel that sits inside a
 * parent order form. Text and check changes re-run validation, warnings, visibility and dependent
 * updates, and a self-update lock (_selfUpdate) stops handlers from re-entering while they write
 * other fields. Validation reports through an error validator and a warning provider; one warning
 * flags a best-offer price limit that is more conservative than the start-sniper price. Other
 * methods set localized captions, per-strategy help texts in the parent's online help panel,
 * keyboard navigation order, background tints and cell painting, and disable controls by protocol
 * version at load. Many methods read ParentFrmOrder, so they need the panel attached to a parent
 * form.
 */
using ProtocolFeature = EFMsgs.Version.Features;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
    internal partial class FrmVWap : FrmStrategyBase, IOrderForm
    {        

        private void txtPriceLimit_TextChanged(object sender, EventArgs e)
        {
            // Parsed before the lock check so _priceLimit follows the text even when the change
            // comes from this panel's own updates, which return early below.
            _priceLimit = _utils.ParseDoubleOrMinValue(txtPriceLimit.Text);
            // The updates below write other fields whose change handlers would run this chain
            // again; while the lock is held, nested calls stop here after refreshing only
            // _priceLimit.
            if (_selfUpdate.Locked)
            {
                return;
            }

            // With no parent form there is no strategy to check against;
            // ValidateBestOfferSniperPriceLimit reads ParentFrmOrder.Strategy with no null check,
            // so this return must stay ahead of it.
            if (ParentFrmOrder == null)
            {
                return;
            }

            using (_selfUpdate.CreateLock())
            {
                UpdatePriceLimitFeedback();
                ValidateBestOfferSniperPriceLimit();
                // Calling the validating handler here shows its result while typing, not only when
                // focus leaves; it receives null event args.
                txtPriceLimit_Validating(sender, null);
                UpdateEstimatedQtyAndVolume();
                UpdateJumpLimPrices();
                UpdateProclaimOnlyBestOffer();
            }
            // Runs after the lock is released and copies the jump-limit label text, refreshed by
            // UpdateJumpLimPrices above, into its tooltip so the two match.
            this.toolTip.SetToolTip(this.lblJumpLimPrices, this.lblJumpLimPrices.Text);            
        }

        private void lblPriceLimit_Click(object sender, EventArgs e)
        {
            // Clicking the caption toggles the checkbox only while it is shown, so a hidden
            // checkbox cannot be changed through its label.
            if (chkPriceLimit.Visible)
            {
                chkPriceLimit.Checked = !chkPriceLimit.Checked;
            }
        }

        private void chkPriceLimit_CheckedChanged(object sender, EventArgs e)
        {
            // limpa o campo texto do preco limite apenas quando o checkbox estiver desmarcado            
            if (!chkPriceLimit.Checked && !StringUtils.IsNullOrWhiteSpace(txtPriceLimit.Text))
            {
                // Clearing the text raises txtPriceLimit_TextChanged, which reparses _priceLimit
                // from the empty string; text that is only whitespace is left as it is.
                txtPriceLimit.Text = "";
                UpdatePriceLimitFeedback();
            }
            // Runs whether or not the text was cleared, so both checking and unchecking refresh
            // the enabled state, colours and validation; null sender and args are passed to the
            // validating handler.
            UpdatePriceLimitEnabled();
            UpdatePriceLimitsAppearance();
            txtPriceLimit_Validating(null, null);
        }

        private void txtPriceStartSniper_TextChanged(object sender, EventArgs e)
        {
            // Skipped while the panel holds its self-update lock, so programmatic writes to this
            // field do not re-run the warning and visibility logic.
            if (_selfUpdate.Locked)
            {
                return;
            }
            ValidateBestOfferSniperPriceLimit();            
            // The quantity rows appear only once at least one start-sniper field has text, so
            // typing a start price can reveal them.
            UpdateWouldFieldsVisibility();
        }

        private void txtPriceStartSniper_Validating(object sender, CancelEventArgs e)
        {
            // A disabled field is cleared of any earlier error instead of validated, so an old
            // error mark does not stay after the control is turned off.
            if (!txtPriceStartSniper.Enabled)
            {
                _errorValidator.ValidateSuccess(txtPriceStartSniper);
                return;
            }

            // With neither start-sniper price nor quantity in use, nothing is validated and any
            // existing error is left as it was.
            if (HasStartSniperPx || HasStartSniperQty)
            {
                ValidateStartSniperFields();
            }
        }

        private void ValidateStartSniperFields()
        {
            // Exits early only when the strategy is not BestOfferSniper and all three fields are
            // blank; each ValidateEmpty runs only after its own field has been found blank,
            // because && stops at the first false test. Under BestOfferSniper the checks below run
            // even when all fields are blank.
            if (
                this.Strategy != UiStrategy.BestOfferSniper
                && txtStartSniperQty.Text.Trim().Length == 0 && _errorValidator.ValidateEmpty(txtStartSniperQty)  // We don't want to issue 2 error msgs if there are 2 blank fields, so issue notification for only one of them
                && txtPriceStartSniper.Text.Trim().Length == 0 && _errorValidator.ValidateEmpty(txtPriceStartSniper)// We don't want to issue 2 error msgs if there are 2 blank fields, so issue notification for only one of them
                && txtPartQtdStartBOffer.Text.Trim().Length == 0 && _errorValidator.ValidateEmpty(txtPartQtdStartBOffer)// We don't want to issue 2 error msgs if there are 2 blank fields, so issue notification for only one of them
                )
            {
                return;
            }

            // Symbol info decides the sign rule for the price; when no info is found, the stricter
            // positive-only rule applies.
            StockInfo info = DataManager.GetInfo(cmbSymbol.Text.Trim());
            if (info == null || info.NoNegativePrice)
            {
                // Positive-only rule: "0" or "-1.5" fails the IsGreater 0 test and "10.25" passes.
                // The other branch uses the overload with no comparison, so no sign limit applies
                // there and the Enabled check is skipped.
                if (txtPriceStartSniper.Enabled)
                {
                    _errorValidator.ValidateDoubleWithName(txtPriceStartSniper, txtPriceStartSniper.Text, Validator.Compare.IsGreater, 0d, lblPriceStartSniper.Text);
                }
            }
            else
            {
                _errorValidator.ValidateDoubleWithName(txtPriceStartSniper, txtPriceStartSniper.Text, lblPriceStartSniper.Text);
            }

            // Quantities are optional: a blank field goes no further than ValidateEmpty, and a
            // filled one must be a number of zero or more, so "0" passes here while a price of 0
            // fails under the positive-only rule.
            if (!_errorValidator.ValidateEmpty(txtStartSniperQty))
            {
                _errorValidator.ValidateDoubleWithName(txtStartSniperQty, txtStartSniperQty.Text, Validator.Compare.IsGreaterOrEqual, 0d, lblStartSniperQty.Text);
            }
            if (!_errorValidator.ValidateEmpty(txtPartQtdStartBOffer))
            {
                _errorValidator.ValidateDoubleWithName(txtPartQtdStartBOffer, txtPartQtdStartBOffer.Text, Validator.Compare.IsGreaterOrEqual, 0d, lblPartQtdStartBOffer.Text);
            }
        }

        private void txtQtyStartSniper_Validating(object sender, CancelEventArgs e)
        {
            // Runs the same field checks as the price field does on losing focus, but without the
            // Enabled and HasStartSniper gates that handler applies first.
            ValidateStartSniperFields();            
        }

        private void txtPartQtdStartBOffer_TextChanged(object sender, EventArgs e)
        {
            // Validates on every edit of the partial quantity, not only when focus leaves.
            ValidateStartSniperFields();
        }

        private void txtStartSniperQty_TextChanged(object sender, EventArgs e)
        {
            // The reset checkbox needs a non-blank start quantity and protocol version 91 or
            // later; quantity "500" on version 90 keeps it hidden.
            bool showCheckBox = txtStartSniperQty.Text.Trim().Length != 0
                && ProtocolVersion >= 91;

            if (showCheckBox)
            {
                // The partial-quantity box gets a bottom margin of 2 while the checkbox shows and
                // 6 while it is hidden, so the row height changes together with the checkbox.
                Utils.SetMarginBottom(txtPartQtdStartBOffer, 2);
            }
            else
            {
                Utils.SetMarginBottom(txtPartQtdStartBOffer, 6);
            }
            // Enabled is set together with Visible so the hidden checkbox cannot take input.
            this.chkResetQtdStartSniper.Enabled = showCheckBox;
            this.chkResetQtdStartSniper.Visible = showCheckBox;
        }

        private void UpdateWouldFieldsVisibility()
        {
            // Whitespace-only text counts as blank. Only the two dependent rows change here; the
            // start price field keeps its own visibility.
            var visible = txtPriceStartSniper.Text.Trim().Length != 0
                || txtStartSniperQty.Text.Trim().Length != 0
                || txtPartQtdStartBOffer.Text.Trim().Length != 0;
            
            // Each row also needs its own Has flag: with price "10" typed and HasStartSniperQty
            // false, the quantity row stays hidden while the partial-quantity row can still show.
            var startSniperFieldsVisible = HasStartSniperQty && visible;
            lblStartSniperQty.Enabled = startSniperFieldsVisible;
            lblStartSniperQty.Visible = startSniperFieldsVisible;
            txtStartSniperQty.Enabled = startSniperFieldsVisible;
            txtStartSniperQty.Visible = startSniperFieldsVisible;
            flpStartSniperQty.Visible = startSniperFieldsVisible;

            var startSniperFieldsVisible2 = HasPartQtdStartBOffer && visible;
            lblPartQtdStartBOffer.Enabled = startSniperFieldsVisible2;
            txtPartQtdStartBOffer.Enabled = startSniperFieldsVisible2;
            lblPartQtdStartBOffer.Visible = startSniperFieldsVisible2;
            txtPartQtdStartBOffer.Visible = startSniperFieldsVisible2;
            flpPartQtdStartBOffer.Visible = startSniperFieldsVisible2;
        }

        private void UpdateControlsBackColor()
        {
            // Colours are taken from existing labels, so these three labels act as the palette:
            // changing their BackColor changes what the panels below receive.
            Color defaultColor = lblOrderQty.BackColor;
            Color incrementBackground = lblPriceLimit2Iceberg.BackColor;
            Color startSniperColor = lblPriceStartSniper.BackColor;

            // Any text in the iceberg price increment, even whitespace, switches the six
            // price-limit panels to the increment tint; emptying it restores the default colour.
            if (txtDifferenceTolIceberg.Text.Length == 0)
            {
                flpPxLim.BackColor = defaultColor;
                flpFirsTrAsLimPrice.BackColor = defaultColor;
                flpDiffTolBestOffer.BackColor = defaultColor;
                flpLastPrMaxPercVar.BackColor = defaultColor;
                flpLastPrMaxIncVar.BackColor = defaultColor;
                flpAskBidMaxPercVar.BackColor = defaultColor;
            }
            else
            {
                flpPxLim.BackColor = incrementBackground;
                flpFirsTrAsLimPrice.BackColor = incrementBackground;
                flpDiffTolBestOffer.BackColor = incrementBackground;
                flpLastPrMaxPercVar.BackColor = incrementBackground;
                flpLastPrMaxIncVar.BackColor = incrementBackground;
                flpAskBidMaxPercVar.BackColor = incrementBackground;
            }
            flpOrderQty.BackColor = defaultColor;
            flpFinancialLim.BackColor = defaultColor;
            flpPartialQty.BackColor = defaultColor;
            flpPartialQty2.BackColor = defaultColor;
            flpMaxShow.BackColor = defaultColor;
            // These panels are tinted only while their labels are visible; when a label is hidden
            // its panels' BackColor is not touched and keeps whatever was set before.
            if (lblPriceLimit2Iceberg.Visible)
            {
                flpPriceLimit2Iceberg.BackColor = incrementBackground;
                flpDifferenceTolIceberg.BackColor = incrementBackground;
                flpChangeInterval.BackColor = incrementBackground;
            }
            if (lblPriceStartSniper.Visible)
            {
                flpPriceStartSniper.BackColor = startSniperColor;
                flpStartSniperQty.BackColor = startSniperColor;
                flpPartQtdStartBOffer.BackColor = startSniperColor;
            }            
        }

        /// <summary>
        /// Pinta o fundo com a cor indicada apenas na busca pela informação ou inputtext
        /// caso contrário ele mantém o fundo com a cor default ( this.BackColor )        
        /// </summary>
        /// <param name="e"></param>
        private void CellPaintTintedBackground(TableLayoutCellPaintEventArgs e, Color color)
        {
            // desenha a parte que se mantem pintada com a cor default            
            using (SolidBrush brushBackDefault = new SolidBrush(this.BackColor))
            {
                // Example: a cell at X=10 with width 100 gets the form colour from X 10 to 15 and
                // the tint from X 15 to 110, a width of 95.
                e.Graphics.FillRectangle(brushBackDefault, e.CellBounds.X, e.CellBounds.Y, 5, e.CellBounds.Height);
            }
            // desenha a parte que foi alterada para a cor selecionada
            using (SolidBrush brushFocus = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brushFocus, e.CellBounds.X + 5, e.CellBounds.Y, e.CellBounds.Width - 5, e.CellBounds.Height);
            }
        }

        /// <summary>
        /// Pinta o fundo ( toda a area ) com a cor default
        /// </summary>
        /// <param name="e"></param>
        private void CellPaintBlankBackground(TableLayoutCellPaintEventArgs e)
        {
            // Pinta toda a area com a cor default de background para esconder qualquer outra cor que esteja por baixo            
            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);
            }
        }

        private void ScheduleUpdateFormSize()
        {
            // Size updates go through the parent order form's scheduler; with no parent attached
            // the request is dropped.
            if (this.ParentFrmOrder != null)
            {
                ParentFrmOrder.ScheduleUpdateSize();
            }
        }

        public override void UpdateFormSize()
        {

        }

        private void UpdateFlpCheckBoxesLocation()
        {
            // The checkbox panel goes directly under the taller of the two columns: bottoms 240
            // and 310 move it to top 310.
            int maxOfBottomColBottoms = Math.Max(_cs3.Bottom, _cs4.Bottom);            
            // Returning when the panel is already in place avoids setting Top again and keeps
            // repeated entries out of the trace log.
            if (flpCheckBoxes.Top == maxOfBottomColBottoms)
            {
                return;
            }
            Log.Trace("FrmVWap - UpdateFlpCheckBoxesLocation() - tlpCol3.Bottom={0}, tlpCol4.Bottom={1}, previous top={2}", 
                _cs3.Bottom, _cs4.Bottom, flpCheckBoxes.Top);
            flpCheckBoxes.Top = maxOfBottomColBottoms;
        }


        protected override void OnLoad(EventArgs e)
        {
            // Base load runs first. Controls for features the protocol lacks are then disabled:
            // below 77 the last-price maximum increment item, field and label; below 91 only the
            // first-trade menu item. Version 80 keeps the increment controls and disables the
            // first-trade item.
            base.OnLoad(e);

            if (this.ProtocolVersion < 77)
            {
                tsiLastPriceMaxIncVar.Enabled = false;
                txtLastPriceMaxIncVar.Enabled = false;
                lblLastPriceMaxIncVar.Enabled = false;
            }

            if (this.ProtocolVersion < 91)
            {
                tsiFirstTradeAsLimPrice.Enabled = false;
            }

            chkMaxShow.Text = LorraLin.Interface.Core.Properties.Resources.Active;
        }

        private void InitControlNames()
        {
            lblSymbol.Text = LorraLin.Interface.Core.Properties.Resources.Symbol;
            lblMinVolumePartic.Text = LorraLin.Interface.Core.Properties.Resources.MinQtyPartic;
            lblMaxVolumePartic.Text = LorraLin.Interface.Core.Properties.Resources.MaxQtyPartic;
            lblDifferenceTolBestOffer.Text = LorraLin.Interface.Core.Properties.Resources.BestOfferPxInc;
            lblDifferenceTolIceberg.Text = LorraLin.Interface.Core.Properties.Resources.PriceIncrement;
            lblMaxTimeSpan.Text = LorraLin.Interface.Core.Properties.Resources.MaxTimeSpan;
            lblAvgPriceLimit.Text = LorraLin.Interface.Core.Properties.Resources.LabelAvgPriceLimit;
            UpdateFinancialLimTitle();
            chkProclaimOnlyBestOffer.Text = LorraLin.Interface.Core.Properties.Resources.ProclaimOnlyBestOfferTitle;
            chkParticipateOwnVolume.Text = LorraLin.Interface.Core.Properties.Resources.ParticipateOwnVolumeTitle;
            chkAddDirect.Text = LorraLin.Interface.Core.Properties.Resources.AddDirectsTitle;
            chkAggressiveProclaim.Text = LorraLin.Interface.Core.Properties.Resources.AggressiveProclaimTitle;
            lblHedgeRatio.Text = LorraLin.Interface.Core.Properties.Resources.HedgeRatioTitle;
            lblStartSniperQty.Text = LorraLin.Interface.Core.Properties.Resources.StartSniperQtyTitle;
            lblPartQtdStartBOffer.Text = LorraLin.Interface.Core.Properties.Resources.PartQtdStartBOfferTitle;
            chkResetQtdStartSniper.Text = LorraLin.Interface.Core.Properties.Resources.ResetQtdStartSniperTitleAbrev;
            lblOnlyGoodFor.Text = LorraLin.Interface.Core.Properties.Resources.OnlyGoodForTitle;
            // Items are appended on each call, so a second call would list each time-in-force
            // choice twice.
            cmbOnlyGoodFor.Items.Add(DataItem.Make(TimeInForce.AuctionOrCancel, LorraLin.Interface.Core.Properties.Resources.KeepAfterAuction));
            cmbOnlyGoodFor.Items.Add(DataItem.Make(TimeInForce.ImmediateOrCancel, LorraLin.Interface.Core.Properties.Resources.OnlyAuction));
            cmbOnlyGoodFor.Items.Add(DataItem.Make(TimeInForce.GoodTillCrossing, LorraLin.Interface.Core.Properties.Resources.CloseAuctionOnly));
            lblEndTime.Text = LorraLin.Interface.Core.Properties.Resources.EndTimeTitle;
            lblMaxReplacement.Text = LorraLin.Interface.Core.Properties.Resources.MaxReplacementTitle;
            lblLastPriceMaxIncVar.Text = LorraLin.Interface.Core.Properties.Resources.LastPriceMaxIncVarTitle;
            tsiLastPriceMaxIncVar.Text = LorraLin.Interface.Core.Properties.Resources.LastPriceMaxIncVarTitle;
            lblAskBidMaxPercentVar.Text = LorraLin.Interface.Core.Properties.Resources.AskBidMaxPercentVarTitle;
            tsiAskBidMaxPercentVar.Text = LorraLin.Interface.Core.Properties.Resources.AskBidMaxPercentVarTitle;
            tsiLastPriceMaxPercentVar.Text = LorraLin.Interface.Core.Properties.Resources.LastPriceMaxPercentVarTitle;
            lblFirstTradeAsLimPrice.Text = LorraLin.Interface.Core.Properties.Resources.FirstTradeAsLimPriceTitle;
            tsiFirstTradeAsLimPrice.Text = LorraLin.Interface.Core.Properties.Resources.FirstTradeAsLimPriceTitle;
            lblIgnoreTunnel.Text = LorraLin.Interface.Core.Properties.Resources.IgnoreTunnelTitle;
            lblQuoteID.Text = LorraLin.Interface.Core.Properties.Resources.QuoteIdTitle;
            lblQuoteDuration.Text = LorraLin.Interface.Core.Properties.Resources.QuoteDurationTitle;
            chkShowPrice.Text = LorraLin.Interface.Core.Properties.Resources.ShowPrivatePriceTitle;
            chkShowSide.Text = LorraLin.Interface.Core.Properties.Resources.ShowPrivateSideTitle;
            chkShowQty.Text = LorraLin.Interface.Core.Properties.Resources.ShowPrivateQtdTitle;
            // Runs after lblPartQtdStartBOffer.Text is set above, so the validator receives the
            // localized caption for this field.
            _errorValidator.UpdateControlLabelText(this.txtPartQtdStartBOffer, this.lblPartQtdStartBOffer);
        }

        private void UpdateResetVolumeText()
        {
            chkResetVolume.Text = LorraLin.Interface.Core.Properties.Resources.ResetVolumeTitle;
        }       

        /// <summary>
        /// Valida se o preco limite na Melhor Oferta e muito mais conservador do que o preco limite do Sniper.
        /// Se for, uma warning e colocada no campo do preco limite da Melhor Oferta
        /// </summary>
        private void ValidateBestOfferSniperPriceLimit()
        {
            // The warning applies only to BestOfferSniper with the user option on; any other case
            // clears it, so switching strategy or turning the option off removes an old warning.
            // ParentFrmOrder must be non-null here.
            if (
                ParentFrmOrder.Strategy != UiStrategy.BestOfferSniper
                || !Config.User.WarnIfBestOfferPxMoreConservativeThanSniperPx
                )
            {
                warningProvider.SetError(txtPriceLimit, "");
                return;
            }

            int directionCompareBestOfferSniperPrice;
            // The direction is the compare result that counts as conservative: Buy expects +1
            // (sniper above best offer) and Sell expects -1; any other side gives 0 and clears the
            // warning.
            switch (OrderSide)
            {
                case OrderSide.Buy:
                    directionCompareBestOfferSniperPrice = +1;
                    break;
                case OrderSide.Sell:
                    directionCompareBestOfferSniperPrice = -1;
                    break;
                default:
                    directionCompareBestOfferSniperPrice = 0;
                    break;
            }

            // A blank price on either side also clears the warning; whitespace counts as blank.
            if (
                directionCompareBestOfferSniperPrice == 0
                || txtPriceLimit.Text.Trim().Length == 0
                || txtPriceStartSniper.Text.Trim().Length == 0
                )
            {
                warningProvider.SetError(txtPriceLimit, "");
                return;
            }

            // Text that cannot be parsed as a best-offer price falls back to decimal.MinValue.
            decimal bestOfferPrice = _utils.ParseDecimalOrDefault(
                txtPriceLimit.Text,
                decimal.MinValue);
            double sniperPrice = _utils.ParseDouble(
                txtPriceStartSniper.Text,
                double.MinValue);
            // NaN needs its own test because Math.Abs(NaN) >= x is false. The double.MinValue
            // passed to ParseDouble has a magnitude above decimal.MaxValue, so that value also
            // lands here and clears the warning instead of reaching the cast below.
            if (double.IsNaN(sniperPrice) || Math.Abs(sniperPrice) >= (double)decimal.MaxValue)
            {
                warningProvider.SetError(txtPriceLimit, "");
                return;
            }

            // Throws OverflowException if sniperPrice cannot fit in a decimal, which is why the
            // check above runs first. Example: Buy, best offer 10.20, sniper 10.50 gives Compare =
            // +1, which matches direction +1, so the warning shows. Sell, best offer 10.50, sniper
            // 10.20 gives -1, which matches -1, so it warns too. Equal prices give 0 and never
            // warn.
            var compareSniperPriceToBestOfferPrice = decimal.Compare((decimal)sniperPrice, bestOfferPrice);
            // The direction is never 0 at this point, so a 0 result from equal prices cannot
            // match.
            if (SignEqualNonZero(compareSniperPriceToBestOfferPrice, directionCompareBestOfferSniperPrice))
            {
                warningProvider.SetError(txtPriceLimit, LorraLin.Interface.Core.Properties.Resources.BestOfferPxMoreConservativeThanSniperPx);
                return;
            }

            warningProvider.SetError(txtPriceLimit, "");
        }

        /// <summary>
        /// Returns true when both values are zero as well as when both share a sign; mixed signs or
        /// a single zero give false. Examples: (3, 1) true, (-2, -1) true, (0, 0) true, (0, 1)
        /// false.
        /// </summary>
        private bool SignEqualNonZero(int a, int b)
        {
            if (a > 0 && b > 0)
            {
                return true;
            }
            if (a < 0 && b < 0)
            {
                return true;
            }
            if (a == 0 && b == 0)
            {
                return true;
            }
            return false;
        }

        private void CreateNavigator()
        {
            // Controls are added in the order listed, ending with the parent's strategy selector
            // and buy/sell buttons; the navigator is tied to the parent's top-level form, so
            // ParentFrmOrder must be set before this runs.
            var navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = ControlUtils.GetTopLevelForm(this.ParentFrmOrder);
            navigator.AddControl(cmbSymbol);
            navigator.AddControl(txtPriceLimit);
            navigator.AddControl(cmbPriceLimitType);
            navigator.AddControl(cmbClient);
            navigator.AddControl(cmbClient2);
            navigator.AddControl(txtFinancialLim);
            navigator.AddControl(txtOrderQty);
            navigator.AddControl(nudPartialQty);
            navigator.AddControl(nudPartialQty2);
            navigator.AddControl(txtRate);
            navigator.AddControl(txtMaxVolumePartic);
            navigator.AddControl(txtMinVolumePartic);
            navigator.AddControl(txtMaxReplacement);
            navigator.AddControl(txtChangeInterval);
            navigator.AddControl(nudJumpQty);
            navigator.AddControl(chkProclaim);
            navigator.AddControl(dtpStartTime);
            navigator.AddControl(dtpEndTime);
            navigator.AddControl(chkAddDirect);
            navigator.AddControl(chkProclaim);
            navigator.AddControl(chkStartTime);
            navigator.AddControl(chkForceCompletion);
            navigator.AddControl(this.ParentFrmOrder.StrategyControl);
            navigator.AddControl(ParentFrmOrder.RbtBuy);
            navigator.AddControl(ParentFrmOrder.RbtSell);
        }

        

        /// <summary>
        /// Atualiza os textos de ajuda nas várias fieldsets
        /// </summary>
        private void UpdateOnlineHelp()
        {
            // Needs ParentFrmOrder set; every help text below goes into the parent's shared help
            // panel.
            UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;

            onlineHelp.SetHelpText(cmbSymbol, OnlineHelpTexts.SymbolWithType);
            onlineHelp.SetRelatedControl(cmbSymbol, lblSymbol);
            onlineHelp.SetRelatedControl(cmbSymbol, cmbSymbolType);

            // The price-limit and force-completion help depend on the strategy: best-offer
            // variants describe taking the counteroffer, OnSchedule depends on protocol features,
            // and the others depend on whether force completion is visible.
            switch (Strategy)
            {
                case UiStrategy.BestOffer:
                case UiStrategy.TwapBestOffer:
                case UiStrategy.BestOfferSniper:
                    onlineHelp.SetHelpText(chkForceCompletion, OnlineHelpTexts.TakeCounteroffer);
                    onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitBestOffer);                    
                    break;
                case UiStrategy.Sniper:
                case UiStrategy.DirectOrder:
                case UiStrategy.MarketOnOpen:
                case UiStrategy.Iceberg:
                case UiStrategy.InvisibleOrder:
                case UiStrategy.Peg:
                case UiStrategy.PriceImprovement:
                    onlineHelp.SetHelpText(chkForceCompletion, OnlineHelpTexts.ForceCompletion);
                    if (IsForceCompletionVisible)
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitWithForceExec);
                    }
                    else
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitMandatory);
                    }                    
                    break;
                case UiStrategy.OnSchedule:
                    onlineHelp.SetHelpText(chkForceCompletion, OnlineHelpTexts.ForceCompletion);
                    // Connections whose features reach PriceLimitOptional get the OnSchedule text;
                    // lower ones get the mandatory text.
                    if (ProtocolFeatures >= ProtocolFeature.PriceLimitOptional)
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitOnSchedule);
                    }
                    else
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitMandatory);
                    }                    
                    break;
                default:
                    onlineHelp.SetHelpText(chkForceCompletion, OnlineHelpTexts.ForceCompletion);
                    if (IsForceCompletionVisible)
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitWithForceExec);
                    }
                    else
                    {
                        onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimit);
                    }
                    break;
            }
            // Set once after the switch, because every branch sets help for the same
            // txtPriceLimit.
            onlineHelp.SetRelatedControl(txtPriceLimit, this.lblPriceLimit);

            if (Strategy == UiStrategy.BestOfferSniper)
            {
                onlineHelp.SetHelpText(txtPriceStartSniper, OnlineHelpTexts.PriceLimitSniper);
            }
            else
            {
                onlineHelp.SetHelpText(txtPriceStartSniper, OnlineHelpTexts.StartSniperPx);
            }
            onlineHelp.SetRelatedControl(txtPriceStartSniper, lblPriceStartSniper);

            onlineHelp.SetHelpText(chkAggressiveProclaim, OnlineHelpTexts.AggressiveProclaim);

            onlineHelp.SetHelpText(txtStartSniperQty, OnlineHelpTexts.StartSniperQty);
            onlineHelp.SetRelatedControl(txtStartSniperQty, lblStartSniperQty);

            onlineHelp.SetHelpText(cmbPriceLimitType, OnlineHelpTexts.PriceLimitType);
            onlineHelp.SetHelpText(cmbClient, OnlineHelpTexts.SingleClientAccount);
            onlineHelp.SetRelatedControl(cmbClient, lblClient);

            onlineHelp.SetHelpText(cmbClient2, OnlineHelpTexts.SingleDirectOtherClientAccount);
            onlineHelp.SetRelatedControl(cmbClient2, lblClient2);

            onlineHelp.SetHelpText(nudVwapInterval, OnlineHelpTexts.IntervalVwap);
            onlineHelp.SetHelpText(txtOrderQty, OnlineHelpTexts.OrderQty);
            onlineHelp.SetRelatedControl(txtOrderQty, lblOrderQty);

            onlineHelp.SetHelpText(txtRate, OnlineHelpTexts.Rate);
            onlineHelp.SetRelatedControl(txtRate, this.lblRate);

            onlineHelp.SetHelpText(nudWorkDays, OnlineHelpTexts.WorkDays);
            onlineHelp.SetRelatedControl(nudWorkDays, lblWorkDays, chkAutoWorkDays);

            onlineHelp.SetHelpText(txtFinancialLim, OnlineHelpTexts.FinancialLim);
            onlineHelp.SetRelatedControl(txtFinancialLim, this.lblFinancialLim);

            // The max field reuses the shared min/max help with its title swapped for the max
            // caption; the min field keeps the original title.
            onlineHelp.SetHelpText(txtMaxVolumePartic, OnlineHelpTexts.MinMaxVolumePartic.MakeCopyWithDifTitle(LorraLin.Interface.Core.Properties.Resources.MaxQtyPartic));
            onlineHelp.SetRelatedControl(txtMaxVolumePartic, lblMaxVolumePartic);
            onlineHelp.SetHelpText(txtMinVolumePartic, OnlineHelpTexts.MinMaxVolumePartic);
            onlineHelp.SetRelatedControl(txtMinVolumePartic, lblMinVolumePartic);

            onlineHelp.SetHelpText(txtMaxReplacement, OnlineHelpTexts.MaxReplacement);
            onlineHelp.SetRelatedControl(txtMaxReplacement, lblMaxReplacement);

            // Jump quantity help for Sniper differs from the help used for every other strategy.
            if (ParentFrmOrder != null && ParentFrmOrder.Strategy == UiStrategy.Sniper)
            {
                onlineHelp.SetHelpText(nudJumpQty, OnlineHelpTexts.JumpQtySniper);
            }
            else
            {
                onlineHelp.SetHelpText(nudJumpQty, OnlineHelpTexts.JumpQtyDirectional);
            }
            onlineHelp.SetRelatedControl(nudJumpQty, lblJumpQty);

            var partialQtyHelp = OnlineHelpTexts.DirectionalPartialQty;
            // The title comes from lblPartialQty's current text rather than from the help entry,
            // so it follows whatever caption the label shows when this runs.
            onlineHelp.SetHelpText(nudPartialQty, lblPartialQty.Text, partialQtyHelp.Text, partialQtyHelp.EndTags, partialQtyHelp.Warning);
            onlineHelp.SetRelatedControl(nudPartialQty, lblPartialQty);

            onlineHelp.SetHelpText(nudPartialQty2, OnlineHelpTexts.DirectionalSniperPartialQty);
            onlineHelp.SetRelatedControl(nudPartialQty2, lblPartialQty2);

            
            onlineHelp.SetHelpText(chkJumpLimPrices, OnlineHelpTexts.JumpLimPrices);
            onlineHelp.SetRelatedControl(chkJumpLimPrices, lblJumpLimPrices);

            onlineHelp.SetHelpText(lblJumpLimQtyTrades, OnlineHelpTexts.JumpLimQtyTrades);

            onlineHelp.SetHelpText(chkParticipateOwnVolume, OnlineHelpTexts.ParticipateOwnVolume);

            onlineHelp.SetHelpText(txtChangeInterval, OnlineHelpTexts.ChangeInterval);
            onlineHelp.SetRelatedControl(this.txtChangeInterval, lblChangeInterval);

            onlineHelp.SetHelpText(chkAddDirect, OnlineHelpTexts.AddDirects);

            onlineHelp.SetHelpText(chkProclaim, OnlineHelpTexts.Proclaim);
            onlineHelp.SetHelpText(chkMaintainPrice, OnlineHelpTexts.MaintainPriceDirectional);
            onlineHelp.SetHelpText(chkProclaimOnlyBestOffer, OnlineHelpTexts.ProclaimOnlyBestOffer);

            onlineHelp.SetHelpText(chkStartTime, OnlineHelpTexts.StartTime);


            onlineHelp.SetHelpText(cmbOnlyGoodFor, OnlineHelpTexts.OnlyGoodFor);
            onlineHelp.SetRelatedControl(cmbOnlyGoodFor, lblOnlyGoodFor);

            onlineHelp.SetHelpText(chkResetVolume, OnlineHelpTexts.ResetVolume);

            onlineHelp.SetHelpText(txtMaxShow, OnlineHelpTexts.MaxShowExchange);

            // Help for the reset checkbox is built from two resource strings, with null as the
            // last argument.
            onlineHelp.SetHelpText(chkResetQtdStartSniper, 
                LorraLin.Interface.Core.Properties.Resources.ResetQtdStartSniperTitle,
                LorraLin.Interface.Core.Properties.Resources.ResetQtdStartSniperHelp, null);

            onlineHelp.SetHelpText(txtLastPriceMaxPercentVar, OnlineHelpTexts.LastPriceMaxPercentVar);
            onlineHelp.SetRelatedControl(txtLastPriceMaxPercentVar, lblLastPriceMaxPercentVar);

            onlineHelp.SetHelpText(txtLastPriceMaxIncVar, OnlineHelpTexts.LastPriceMaxIncVar);
            onlineHelp.SetRelatedControl(txtLastPriceMaxIncVar, lblLastPriceMaxIncVar);

            onlineHelp.SetHelpText(txtAskBidMaxPercentVar, OnlineHelpTexts.AskBidMaxPercentVar);
            onlineHelp.SetRelatedControl(txtAskBidMaxPercentVar, lblAskBidMaxPercentVar);

            onlineHelp.SetHelpText(txtFirstTradeAsLimPrice, OnlineHelpTexts.FirstTradeAsLimPrice);
            onlineHelp.SetRelatedControl(txtFirstTradeAsLimPrice, lblFirstTradeAsLimPrice);

            onlineHelp.SetHelpText(cmbHedgeSymbol, OnlineHelpTexts.HedgeSymbol);
            onlineHelp.SetRelatedControl(cmbHedgeSymbol, lblHedgeSymbol);
            onlineHelp.SetHelpText(txtHedgeRatio, OnlineHelpTexts.HedgeRatio);
            onlineHelp.SetRelatedControl(txtHedgeRatio, lblHedgeRatio);

            // The title is taken from lblMaxTimeSpan's current text, and the help is marked as
            // optional.
            onlineHelp.SetHelpText(cmbMaxTimeSpan, lblMaxTimeSpan.Text, LorraLin.Interface.Core.Properties.Resources.MaxTimeSpanHelp, OnlineHelpTexts.Optional);
            onlineHelp.SetRelatedControl(cmbMaxTimeSpan, lblMaxTimeSpan);

            onlineHelp.SetHelpText(chkIgnoreTunnel, OnlineHelpTexts.IgnoreTunnel);

            // Increment help is added only when the protocol supports Iceberg and the parent
            // strategy is Iceberg.
            if (ProtocolFeatures >= ProtocolFeature.Iceberg && ParentFrmOrder.Strategy == UiStrategy.Iceberg)
            {
                onlineHelp.SetHelpText(txtDifferenceTolIceberg, OnlineHelpTexts.DifferenceTolIceberg);
                onlineHelp.SetRelatedControl(txtDifferenceTolIceberg, this.lblDifferenceTolIceberg);
                onlineHelp.SetHelpText(txtPriceLimit2Iceberg, OnlineHelpTexts.PriceLimit2Iceberg);
                onlineHelp.SetRelatedControl(txtPriceLimit2Iceberg, this.lblPriceLimit2Iceberg);
            }

            // recalcula o layout
            onlineHelp.RefreshText();
        }

        private void UpdateIncrementFieldsHelp()
        {
            UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;
            // Overrides the price-limit and change-interval help only for Iceberg once an
            // increment has been typed; when the increment is empty nothing is reset here and only
            // RefreshText runs.
            if (ProtocolFeatures >= ProtocolFeature.Iceberg && ParentFrmOrder.Strategy == UiStrategy.Iceberg && txtDifferenceTolIceberg.Text.Length != 0)
            {
                onlineHelp.SetHelpText(txtPriceLimit, OnlineHelpTexts.PriceLimitIceberg);
                onlineHelp.SetRelatedControl(txtPriceLimit, this.lblPriceLimit);
                onlineHelp.SetHelpText(txtChangeInterval, OnlineHelpTexts.IntervalOnIceberg);
                onlineHelp.SetRelatedControl(this.txtChangeInterval, this.lblChangeInterval);
            }



            // recalcula o layout
            onlineHelp.RefreshText();
        }


    }
}
