/*
 * Keeps an order form's rate, price, price-difference, cash-quantity and quantity inputs in step
 * with the symbol picked in a combo box. Each configured control gets a PriceData or QtyData tag,
 * or the SymbolData itself, and joins one of that SymbolData's related-control lists; the combo's
 * Leave and SelectedIndexChanged events go to OnCmbSymbol_UpdatePrice so those controls can be
 * refreshed. Rates come from the rate curve unless the user typed one, and the _selfUpdate flag
 * keeps txtRate_TextChanged from treating such writes as typing. Validating handlers, chosen by
 * ValidationOptions flags, check emptiness, sign and fat-finger limits through _errorValidator and
 * _warningValidator. Configure methods need the combo's Tag to already hold its SymbolData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using Util = IxnoZa.Util;

// ReSharper disable InconsistentNaming

namespace LorraLin.Interface.Core
{
    public partial class OrderFormUtils
    {
        /// <summary>
        /// Looks up the curve rate for a symbol. With WorkDays controls, the loop returns on its
        /// first pass, so only the first control's value is used as the curve point, and an empty
        /// list gives null. Without them, the point is the working-day count from today to the
        /// symbol's maturity date. An unknown symbol gives null.
        /// </summary>
        private float? GetRateFromRateCurve(SymbolData data)
        {
            string symbol = data.CmbSymbol.Text.Trim();
            if (data.WorkDays != null)
            {
                foreach (NumericUpDown ctrl in data.WorkDays)
                {
                    float? rate = DataManager.GetRate((int)ctrl.Value);
                    // A zero rate at day 0 is not trusted as a real rate. It is returned as 0 only
                    // when the symbol matures on today's date. Otherwise null is returned so the
                    // caller leaves the rate box as it is.
                    if (rate != null && Math.Abs((float)rate) < 1E-5 && ctrl.Value == 0)
                    {
                        //There's no rate yet for debenture on first workday of coupon.
                        StockInfo info = DataManager.GetInfo(symbol);
                        // Both sides are compared as dates, so the time of day from the time
                        // source plays no part.
                        if (info != null && info.MaturityDate == _context.Get<ITimeSource>().GetCurrentDateTime().Date)
                            return 0;
                        return null;
                    }
                    if (rate != null)
                        return rate;
                    return null;
                }
                return null;
            }

            StockInfo stockInfo = DataManager.GetInfo(symbol);
            if (stockInfo != null)
            {
                DateTime today = _context.Get<ITimeSource>().GetCurrentDateTime();
                // This count is the curve point used for symbols that have no WorkDays controls.
                int nthBusinessDay = Util.WorkDays.computeWorkingDaysBetweenDates(today.Date, stockInfo.MaturityDate);
                return DataManager.GetRate(nthBusinessDay);
            }
            return null;
        }
        /// <summary>
        /// The combo's Tag must hold the SymbolData, because the cast below is the only lookup.
        /// </summary>
        public bool CheckRate(ComboBox cmbSymbol)
        {
            return CheckRate((SymbolData)cmbSymbol.Tag);
        }

        /// <summary>
        /// Writes the curve rate into the rate box unless there is no box or the user typed a
        /// non-empty rate. An empty box marked as typed is still refilled. Returns true only when
        /// the written text differs from what was shown, so re-applying the same curve value
        /// returns false. A null curve rate leaves the box and label untouched.
        /// </summary>
        private bool CheckRate(SymbolData data)
        {
            if (data.TxtRate == null || (data.TxtRate.Text.Length != 0 && data.IsTypedRate))
                return false;

            bool changed = false;

            float? curveRate = GetRateFromRateCurve(data);
            IFormatProvider formatProvider = _context.Get<IFormatProvider>();
            if (curveRate != null)
            {
                IxnoZa.Structures.Commodity commodity = Config.User.RateCurveCommodity;
                // Raised around the write so txtRate_TextChanged returns at once and does not
                // reclassify this value as manually typed.
                _selfUpdate = true;
                // N6 gives six decimals with the provider's separators, e.g. 0.1234 becomes
                // "0.123400" under a provider that uses '.' for decimals.
                string curveRateStr = ((float)curveRate).ToString("N6", formatProvider);
                changed = curveRateStr != data.TxtRate.Text;
                data.TxtRate.Text = curveRateStr;
                if (data.LblRateSource != null)
                    data.LblRateSource.Text = string.Format("{0} ({1})", Resources.RatesCurve, commodity);
                data.IsTypedRate = false;
                _selfUpdate = false;
            }

            return changed;
        }
        /// <summary>
        /// Uses |= rather than || so every symbol is refreshed even after an earlier one reported a
        /// change.
        /// </summary>
        public bool CheckRates()
        {
            bool changed = false;

            foreach (SymbolData symbolData in _symbols)
            {
                changed |= CheckRate(symbolData);
            }

            return changed;
        }

        /// <summary>
        /// Classifies a user edit of the rate box. Text that does not parse clears the source label
        /// and leaves IsTypedRate unchanged. A value within RATE_PRECISION of the curve is treated
        /// as curve-sourced, and anything else is marked as manually typed.
        /// </summary>
        private void txtRate_TextChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
                return;

            SymbolData symbolData = (SymbolData)((Control)sender).Tag;

            float rate;
            if (!float.TryParse(symbolData.TxtRate.Text, out rate))
            {
                if (symbolData.LblRateSource != null)
                    symbolData.LblRateSource.Text = "";
                return;
            }

            float? curveRate = GetRateFromRateCurve(symbolData);
            // For example, with a curve value of 0.1234, typing 0.1234 keeps the curve label and
            // IsTypedRate false. Typing 0.2 switches the label to manually typed, which later
            // stops CheckRate from overwriting it.
            if (curveRate != null && Math.Abs((float)curveRate - rate) < RATE_PRECISION)
            {
                IxnoZa.Structures.Commodity commodity = Config.User.RateCurveCommodity;
                if (symbolData.LblRateSource != null)
                    symbolData.LblRateSource.Text = string.Format("{0} ({1})", Resources.RatesCurve, commodity);
                symbolData.IsTypedRate = false;
            }
            else
            {
                if (symbolData.LblRateSource != null)
                    symbolData.LblRateSource.Text = Resources.ManuallyTyped;
                symbolData.IsTypedRate = true;
            }
        }

        /// <summary>
        /// Masks the box with thousands separators, tags it with PriceData and, when a combo is
        /// given, links it into RelatedPriceTxts. Unlike the named overload, this one hooks no
        /// combo events and does not call UpdatePriceControlsFromSymbol.
        /// </summary>
        public void ConfigurePriceCtrl(TextBox txt, ComboBox cmbSymbol, bool defaultValidation = true)
        {
            InputMask mask = new InputMask(new TextBoxTextControl(txt), _thousandsSepInputMaskHandler);
            PriceData priceData = new PriceData();
            txt.Tag = priceData;
            if (cmbSymbol != null)
            {
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                priceData.SymbolData = symbolData;
                // Call this once per box. A second call adds the box to the list again and
                // attaches another Validating handler.
                symbolData.RelatedPriceTxts.Add(txt);
            }
            if (defaultValidation)
                txt.Validating += ValidatePriceInvisibleOrNonZero;
        }

        public void ConfigurePriceCtrl(TextBox txt, bool defaultValidation = true)
        {
            ConfigurePriceCtrl(txt, null, defaultValidation);
        }

        /// <summary>
        /// Limits the value to 0..10^12. cmbSymbol must not be null, because its Tag is read before
        /// the null check below.
        /// </summary>
        public void ConfigurePriceCtrl(NumericUpDown nud, ComboBox cmbSymbol, ValidationOptions options)
        {
            nud.Minimum = 0;
            nud.Maximum = 1000000000000;
            SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
            symbolData.RelatedPriceNuds.Add(nud);
            PriceData priceData = new PriceData { SymbolData = symbolData };
            nud.Tag = priceData;
            // The flags are independent. Each set flag adds its own handler, and all of them run
            // on Validating in the order they are added here.
            if ((options & ValidationOptions.ValidNonZero) != 0)
                nud.Validating += nudPrice_ValudateValidAndNonEmpty;
            if ((options & ValidationOptions.ValidOrEmpty) != 0)
                nud.Validating += nudPrice_ValudateValidOrEmpty;
            if ((options & ValidationOptions.Enabled) != 0)
                nud.Validating += nudPrice_ValidateSuccessIfDisabled;
            nud.KeyPress += nudPrice_KeyPress;

            if (cmbSymbol != null)
            {
                cmbSymbol.Leave -= OnCmbSymbol_UpdatePrice; // prevent adding the eventHandler twice
                cmbSymbol.Leave += OnCmbSymbol_UpdatePrice;

                // then do the same with SelectedIndexChanged
                cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdatePrice;
                cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdatePrice;

                // Pushes the current symbol's settings into its controls now, so they match before
                // any combo event fires.
                UpdatePriceControlsFromSymbol(cmbSymbol);
            }
        }

        /// <summary>
        /// With default validation, the ValidNonZero check runs first. For a disabled control, the
        /// Enabled handler added after it then calls ValidateSuccess.
        /// </summary>
        public void ConfigurePriceCtrl(NumericUpDown nud, ComboBox cmbSymbol, bool defaultValidation)
        {
            ValidationOptions options;
            if (defaultValidation)
                options = ValidationOptions.ValidNonZero | ValidationOptions.Enabled;
            else
                options = ValidationOptions.None;

            ConfigurePriceCtrl(nud, cmbSymbol, options);
        }
        /// <summary>
        /// Name goes into PriceData so that ValidatePriceNonEmpty can name the field in its
        /// messages.
        /// </summary>
        public void ConfigurePriceCtrl(TextBox txt, ComboBox cmbSymbol, string name, ValidationOptions options = ValidationOptions.None)
        {
            InputMask mask = new InputMask(new TextBoxTextControl(txt), _thousandsSepInputMaskHandler);
            PriceData priceData = new PriceData();
            priceData.Name = name;
            txt.Tag = priceData;
            if (cmbSymbol != null)
            {
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                symbolData.RelatedPriceTxts.Add(txt);
                priceData.SymbolData = symbolData;
            }
            if ((options & ValidationOptions.ValidNonZero) != 0)
                txt.Validating += txtPrice_ValudateValidAndNonEmpty;
            if ((options & ValidationOptions.ValidOrEmpty) != 0)
                txt.Validating += txtPrice_ValudateValidOrEmpty;
            if ((options & ValidationOptions.Enabled) != 0)
                txt.Validating += txtPrice_ValidateSuccessIfDisabled;
            // Arrow keys and the mouse wheel step the price by one tick. The -= before += keeps
            // repeated calls from stacking these handlers.
            if ((options & ValidationOptions.IncrementWithShortcut) != 0)
            {
                txt.KeyDown -= txtPrice_IncrementOnKeyDown;
                txt.KeyDown += txtPrice_IncrementOnKeyDown;
                txt.MouseWheel -= txtPrice_IncrementOnMouseWheel;
                txt.MouseWheel += txtPrice_IncrementOnMouseWheel;
            }

            if (cmbSymbol != null)
            {
                cmbSymbol.Leave -= OnCmbSymbol_UpdatePrice; // prevent adding the eventHandler twice
                cmbSymbol.Leave += OnCmbSymbol_UpdatePrice;

                // then do the same with SelectedIndexChanged
                cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdatePrice;
                cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdatePrice;

                UpdatePriceControlsFromSymbol(cmbSymbol);
            }
        }
        public void ConfigurePriceCtrl(TextBox txt, ComboBox cmbSymbol, ValidationOptions options)
        {
            ConfigurePriceCtrl(txt, cmbSymbol, null, options);
        }

        /// <summary>
        /// ValidOrEmpty takes precedence over ValidNonZero through the else-if. FatFinger hooks
        /// both Validating and TextChanged so limits are checked while typing as well.
        /// </summary>
        public void ConfigureCashQtyCtrl(TextBox txt, ComboBox cmbSymbol, ValidationOptions options)
        {
            InputMask mask = new InputMask(new TextBoxTextControl(txt), _thousandsSepInputMaskHandler);
            // Subscribed before the fat-finger TextChanged handler, so on each edit old errors are
            // cleared first and the fat-finger check then runs on the new text.
            txt.TextChanged += ClearErrorsAndWarnings;
            PriceData priceData = new PriceData();
            txt.Tag = priceData;
            if (cmbSymbol != null)
            {
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                priceData.SymbolData = symbolData;
                symbolData.RelatedCashQtyTxts.Add(txt);
            }

            if ((options & ValidationOptions.ValidOrEmpty) != 0)
                txt.Validating += ValidateCashQtyInvisibleOrEmpty;
            else if ((options & ValidationOptions.ValidNonZero) != 0)
                txt.Validating += ValidateCashQtyInvisibleOrNonZero;
            if ((options & ValidationOptions.FatFinger) != 0)
            {
                txt.Validating += ValidateCashQtyFatFinger;
                txt.TextChanged += ValidateCashQtyFatFinger;
            }
        }
        /// <summary>
        /// Here the Tag is the SymbolData itself rather than a PriceData, which is why the
        /// cash-quantity validators accept either kind of tag. Without a combo, the Tag and the two
        /// decimal places are not set.
        /// </summary>
        public void ConfigureCashQtyCtrl(NumericUpDown nud, ComboBox cmbSymbol, ValidationOptions options = ValidationOptions.None)
        {
            nud.Maximum = decimal.MaxValue;
            // The -= then += pairs make reconfiguring safe for these handlers. The Validating
            // handlers below are only added, so they stack on repeated calls.
            nud.TextChanged -= ClearErrorsAndWarnings;
            nud.TextChanged += ClearErrorsAndWarnings;
            nud.KeyPress -= nudAdd000_KeyPress;
            nud.KeyPress += nudAdd000_KeyPress;
            if (cmbSymbol != null)
            {
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                nud.Tag = symbolData;

                nud.DecimalPlaces = 2;
                symbolData.RelatedCashQtyNuds.Add(nud);
            }

            if ((options & ValidationOptions.ValidOrEmpty) != 0)
                nud.Validating += ValidateCashQtyInvisibleOrEmpty;
            else if ((options & ValidationOptions.ValidNonZero) != 0)
                nud.Validating += ValidateCashQtyInvisibleOrNonZero;
            if ((options & ValidationOptions.FatFinger) != 0)
            {
                nud.Validating += ValidateCashQtyFatFinger;
                nud.TextChanged += ValidateCashQtyFatFinger;
            }
        }

        /// <summary>
        /// Moves a price box to another symbol's list. After this, the Tag holds SymbolData, so
        /// code reading it as PriceData gets null, and a later call no longer removes the box from
        /// the previous list. Handlers that also accept SymbolData still find the symbol.
        /// </summary>
        public void ReconfigurePriceCtrl(TextBox txt, ComboBox cmbSymbol)
        {
            if (cmbSymbol != null)
            {
                if (txt.Tag is PriceData priceData)
                {
                    priceData.SymbolData?.RelatedPriceTxts.Remove(txt);
                }
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                txt.Tag = symbolData;
                symbolData.RelatedPriceTxts.Add(txt);
            }
        }

        /// <summary>
        /// The range is ±10^12 because a difference can be negative. Unlike the price overload, the
        /// combo is required here.
        /// </summary>
        public void ConfigurePriceDiffCtrl(NumericUpDown nud, ComboBox cmbSymbol, bool defaultValidation)
        {
            nud.Minimum = -1000000000000;
            nud.Maximum = 1000000000000;
            PriceData priceData = new PriceData();
            nud.Tag = priceData;
            SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
            priceData.SymbolData = symbolData;
            symbolData.RelatedPriceDiffNuds.Add(nud);

            cmbSymbol.Leave -= OnCmbSymbol_UpdatePrice; // prevent adding the eventHandler twice
            cmbSymbol.Leave += OnCmbSymbol_UpdatePrice;

            // then do the same with SelectedIndexChanged
            cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdatePrice;
            cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdatePrice;

            if (defaultValidation)
                nud.Validating += nudPrice_Validating;
            nud.KeyPress += nudPrice_KeyPress;

            UpdatePriceControlsFromSymbol(cmbSymbol);
        }

        /// <summary>
        /// Difference text boxes go into the same RelatedPriceTxts list as plain prices, and no
        /// validation is attached.
        /// </summary>
        public void ConfigurePriceDiffCtrl(TextBox txt, ComboBox cmbSymbol)
        {
            InputMask mask = new InputMask(new TextBoxTextControl(txt), _thousandsSepInputMaskHandler);
            PriceData priceData = new PriceData();
            txt.Tag = priceData;
            if (cmbSymbol != null)
            {
                SymbolData symbolData = (SymbolData)cmbSymbol.Tag;
                priceData.SymbolData = symbolData;
                symbolData.RelatedPriceTxts.Add(txt);

                cmbSymbol.Leave -= OnCmbSymbol_UpdatePrice; // prevent adding the eventHandler twice
                cmbSymbol.Leave += OnCmbSymbol_UpdatePrice;

                // then do the same with SelectedIndexChanged
                cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdatePrice;
                cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdatePrice;

                UpdatePriceControlsFromSymbol(cmbSymbol);
            }
        }

        /// <summary>
        /// Empty text fails. For a security that allows negative prices, any non-empty text passes
        /// without a numeric check. Otherwise the text must parse as a double greater than 0, so
        /// "0" fails, and messages use the PriceData name when present.
        /// </summary>
        public void ValidatePriceNonEmpty(TextBox txt)
        {
            string name = null;
            PriceData priceData = txt.Tag as PriceData;

            if (priceData != null)
            {
                name = priceData.Name;
            }

            if (!_errorValidator.ValidateNotEmptyWithName(txt, txt.Text, name))
                return;

            if (priceData != null && priceData.SymbolData != null)
            {
                ISecurity security = FeedDataMngr.GetSecurityBySymbol(priceData.SymbolData.CmbSymbol.Text);
                if (security != null && security.AllowNegativePx)
                {
                    _errorValidator.ValidateSuccess(txt);
                    return;
                }
            }

            _errorValidator.ValidateDoubleWithName(txt, txt.Text, Validator.Compare.IsGreater, 0, name);
        }

        /// <summary>
        /// Disabled or hidden boxes always pass. For negative-price symbols, only a valid number of
        /// any sign is required, read via GetControlText. Otherwise the value must be greater than
        /// 0.
        /// </summary>
        private void ValidatePriceInvisibleOrNonZero(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control txt = (Control)sender;

            if (!txt.Enabled || !txt.Visible)
            {
                _errorValidator.ValidateSuccess(txt);
            }
            else
            {
                // The Tag can be a SymbolData, as set by ReconfigurePriceCtrl or the cash-quantity
                // NumericUpDown overload, or a PriceData that points to one.
                SymbolData symbolData = txt.Tag as SymbolData ?? (txt.Tag as PriceData)?.SymbolData;
                if (symbolData != null)
                {
                    ISecurity securityBySymbol = FeedDataMngr.GetSecurityBySymbol(symbolData.CmbSymbol.Text.Trim());
                    if (securityBySymbol != null && securityBySymbol.AllowNegativePx)
                    {
                        string text = GetControlText(txt);
                        _errorValidator.ValidateDouble(txt, text);
                        return;
                    }
                }

                _errorValidator.ValidateDouble(txt, txt.Text, Validator.Compare.IsGreater, 0);
            }
        }


        /// <summary>
        /// Disabled, hidden or empty fields pass. For a symbol that allows negative prices, any
        /// cash quantity is an error naming the symbol. Otherwise the value must be greater than 0,
        /// with the control's name in the message when the validator knows one.
        /// </summary>
        private void ValidateCashQtyInvisibleOrEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control control = (Control)sender;
            string controlName = _errorValidator.GetControlName(control);
            if (!control.Enabled || !control.Visible)
            {
                _errorValidator.ValidateSuccess(control);
                return;
            }

            string text = GetControlText(control);
            if (_errorValidator.ValidateEmpty(control, text))
                return;

            SymbolData symbolData = control.Tag as SymbolData ?? (control.Tag as PriceData)?.SymbolData;
            if (symbolData != null)
            {
                ISecurity securityBySymbol = FeedDataMngr.GetSecurityBySymbol(symbolData.CmbSymbol.Text.Trim());
                if (securityBySymbol != null && securityBySymbol.AllowNegativePx)
                {
                    // Cash quantity must stay empty for negative-price symbols, so non-empty text
                    // fails here with the symbol-specific message.
                    _errorValidator.ValidateEmpty(control, control.Text, string.Format(Resources.CantFillCashQtyForNegativePxSymbolX0, symbolData.CmbSymbol.Text));
                    return;
                }
            }

            if (!string.IsNullOrEmpty(controlName))
                _errorValidator.ValidateDoubleWithName(control, control.Text, Validator.Compare.IsGreater, 0, controlName);
            else
                _errorValidator.ValidateDouble(control, control.Text, Validator.Compare.IsGreater, 0);
        }

        /// <summary>
        /// Same as the empty-tolerant variant, except that empty text is not exempted and goes on
        /// to the greater-than-zero check.
        /// </summary>
        private void ValidateCashQtyInvisibleOrNonZero(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control control = (Control)sender;
            string controlName = _errorValidator.GetControlName(control);
            if (!control.Enabled || !control.Visible)
            {
                _errorValidator.ValidateSuccess(control);
                return;
            }

            string text = GetControlText(control);
            SymbolData symbolData = control.Tag as SymbolData ?? (control.Tag as PriceData)?.SymbolData;
            if (symbolData != null)
            {
                ISecurity securityBySymbol = FeedDataMngr.GetSecurityBySymbol(symbolData.CmbSymbol.Text.Trim());
                if (securityBySymbol != null && securityBySymbol.AllowNegativePx)
                {
                    _errorValidator.ValidateEmpty(control, control.Text, string.Format(Resources.CantFillCashQtyForNegativePxSymbolX0, symbolData.CmbSymbol.Text));
                    return;
                }
            }

            if (!string.IsNullOrEmpty(controlName))
                _errorValidator.ValidateDoubleWithName(control, control.Text, Validator.Compare.IsGreater, 0, controlName);
            else
                _errorValidator.ValidateDouble(control, control.Text, Validator.Compare.IsGreater, 0);
        }

        /// <summary>
        /// Checks a cash quantity against the configured fat-finger limits. Null text returns
        /// false, and a disabled feature returns true without touching either validator. Limits
        /// start at decimal.MaxValue, so exchanges other than Bovespa and BMF never trip. For an
        /// unknown symbol, the lower of both exchanges' limits applies: with a Bovespa warning of
        /// 1,000,000 and a BMF warning of 500,000, the warning is 500,000.
        /// </summary>
        public bool ValidateCashQtyFatFinger(Control control, EventArgs e)
        {
            string text = GetControlText(control);
            if (text == null)
            {
                return false;
            }

            if (!Config.User.TicketFatFingerEnabled)
            {
                return true;
            }
            decimal error = decimal.MaxValue;
            decimal warning = decimal.MaxValue;
            StockInfo stockInfo = null;
            SymbolData symbolData;
            var priceData = control.Tag as PriceData;
            if (priceData != null)
            {
                symbolData = priceData.SymbolData;
            }
            else
                symbolData = control.Tag as SymbolData;

            if (symbolData != null)
                stockInfo = DataManager.GetInfo(symbolData.CmbSymbol.Text.Trim());

            if (stockInfo == null || stockInfo.Exchange == Exchange.Bovespa)
            {
                warning = Config.User.TicketBvspCashQtyFatFingerWarn;
                error = Config.User.TicketBvspCashQtyFatFingerError;
            }
            if (stockInfo == null || stockInfo.Exchange == Exchange.BMF)
            {
                warning = Math.Min(warning, Config.User.TicketBmfCashQtyFatFingerWarn);
                error = Math.Min(error, Config.User.TicketBmfCashQtyFatFingerError);
                // Only known BMF symbols can skip the check when BMF cash fat-finger is off. An
                // unknown symbol is still checked against the combined limits.
                if (stockInfo != null && !Config.User.TicketBmfCashQtyFatFingerEnabled)
                {
                    _errorValidator.ValidateSuccess(control);
                    _warningValidator.ValidateSuccess(control);
                    return true;
                }
            }

            // Text that does not parse becomes -1, which stays below any limit of zero or more and
            // so passes.
            decimal price = ParseDecimalOrDefault(text, -1M);
            // The error limit is tested before the warning limit, so a value over both is reported
            // only as an error. The error can be bypassed unless blocking on error is configured.
            if (price >= error)
            {
                _errorValidator.ValidateError(control, Resources.CashQtyX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stockInfo, price), Utils.PrintQuantity(stockInfo, error));
                if (!Config.User.TicketFatFingerBlockOnError)
                    _errorValidator.SetAllowErrorBypass(control);
                return false;
            }
            // Reaching only the warning limit still returns false, so callers cannot tell a
            // warning from an error by the result alone.
            if (price >= warning)
            {
                _warningValidator.ValidateError(control, Resources.CashQtyX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stockInfo, price), Utils.PrintQuantity(stockInfo, warning));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adapts the check to event signatures and discards the result. It never sets Cancel, so
        /// this handler does not hold focus by itself.
        /// </summary>
        private void ValidateCashQtyFatFinger(object sender, EventArgs e)
        {
            Control control = (Control)sender;

            ValidateCashQtyFatFinger(control, e);
        }

        private void nudPrice_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Stops when the box is empty. For negative-price symbols, any value passes; otherwise it
        /// must be greater than 0.
        /// </summary>
        private void nudPrice_ValudateValidAndNonEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NumericUpDown nudPrice = (NumericUpDown)sender;
            if (!_errorValidator.ValidateNotEmpty(nudPrice))
                return;

            PriceData priceData = nudPrice.Tag as PriceData;
            if (priceData != null && priceData.SymbolData != null)
            {
                ISecurity security = FeedDataMngr.GetSecurityBySymbol(priceData.SymbolData.CmbSymbol.Text);
                if (security != null && security.AllowNegativePx)
                {
                    _errorValidator.ValidateSuccess(nudPrice);
                    return;
                }
            }

            _errorValidator.ValidateDecimal(nudPrice, Validator.Compare.IsGreater, 0);
        }

        /// <summary>
        /// An empty price, as judged by ValidateEmptyPx, passes and ends the check. Otherwise the
        /// same sign rules as the non-empty variant apply.
        /// </summary>
        private void nudPrice_ValudateValidOrEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NumericUpDown nudPrice = (NumericUpDown)sender;
            if (_errorValidator.ValidateEmptyPx(nudPrice))
                return;

            PriceData priceData = nudPrice.Tag as PriceData;
            if (priceData != null && priceData.SymbolData != null)
            {
                ISecurity security = FeedDataMngr.GetSecurityBySymbol(priceData.SymbolData.CmbSymbol.Text);
                if (security != null && security.AllowNegativePx)
                {
                    _errorValidator.ValidateSuccess(nudPrice);
                    return;
                }
            }

            _errorValidator.ValidateDecimal(nudPrice, Validator.Compare.IsGreater, 0);
        }

        /// <summary>
        /// Does nothing for enabled boxes. Because it is added after the other checks, for a
        /// disabled box it runs last and marks it valid.
        /// </summary>
        private void nudPrice_ValidateSuccessIfDisabled(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NumericUpDown nudPrice = (NumericUpDown)sender;
            if (nudPrice.Enabled)
                return;

            _errorValidator.ValidateSuccess(nudPrice);
        }

        /// <summary>
        /// Goes through ValidatePriceNonEmpty so the PriceData name, if set, appears in messages.
        /// </summary>
        private void txtPrice_ValudateValidAndNonEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox txtPrice = (TextBox)sender;
            ValidatePriceNonEmpty(txtPrice);
        }

        private void txtPrice_ValudateValidOrEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox txtPrice = (TextBox)sender;
            if (_errorValidator.ValidateEmpty(txtPrice))
                return;

            PriceData priceData = txtPrice.Tag as PriceData;
            if (priceData != null && priceData.SymbolData != null)
            {
                ISecurity security = FeedDataMngr.GetSecurityBySymbol(priceData.SymbolData.CmbSymbol.Text);
                if (security != null && security.AllowNegativePx)
                {
                    _errorValidator.ValidateSuccess(txtPrice);
                    return;
                }
            }

            _errorValidator.ValidateDouble(txtPrice, txtPrice.Text, Validator.Compare.IsGreater, 0);
        }

        private void txtPrice_ValidateSuccessIfDisabled(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox txtPrice = (TextBox)sender;
            if (txtPrice.Enabled)
                return;

            _errorValidator.ValidateSuccess(txtPrice);
        }

        /// <summary>
        /// Only Up and Down step the price. Other keys return at once and are handled normally.
        /// </summary>
        private void txtPrice_IncrementOnKeyDown(object sender, KeyEventArgs e)
        {
            double incDirection;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    incDirection = 1;
                    break;
                case Keys.Down:
                    incDirection = -1;
                    break;
                default:
                    return;
            }

            Control txtPrice = (Control)sender;
            IncrementPriceTextField(txtPrice, incDirection);
        }

        private void txtPrice_IncrementOnMouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch reports a Delta of 120, so this gives ±1 per notch. A partial delta
            // under 120 gives 0 and is ignored, and only the sign is used later.
            int incDirection = e.Delta / 120;
            if (incDirection == 0)
                return;
            IncrementPriceTextField((Control)sender, incDirection);
        }

        /// <summary>
        /// Empty text counts as 0, and unparsable text leaves the box unchanged. The box must have
        /// a PriceData with SymbolData, so boxes retagged by ReconfigurePriceCtrl do not step. The
        /// step is always one MinPriceIncrement in the sign of inc.
        /// </summary>
        private void IncrementPriceTextField(Control control, double inc)
        {
            double price;
            if (control.Text.Trim().Length != 0)
            {
                if (!double.TryParse(control.Text, System.Globalization.NumberStyles.Number, _formatProvider, out price))
                    return;
            }
            else
                price = 0;

            PriceData priceData = control.Tag as PriceData;
            if (priceData == null || priceData.SymbolData == null)
            {
                return;
            }

            ISecurity security = FeedDataMngr.GetSecurityBySymbolOrDefault(priceData.SymbolData.CmbSymbol.Text);

            if (inc > 0)
                inc = security.MinPriceIncrement;
            else
                inc = -security.MinPriceIncrement;

            // Moves one tick and snaps to the tick grid, with the small extra amount steering
            // rounding at .5 ties. With a tick of 0.01, 10.00 rises to 10.01 via 1000 + 1.00005
            // rounded to 1001. Stepping down, the step is -0.01, giving -1000 + 1.00005 rounded to
            // -999, which is 9.99. Off-grid 10.003 goes up to 10.01 and down to 9.99.
            price = Math.Round(price / inc + 1.00005) * inc;
            // The -1e-10 tolerance lets a step land on zero despite floating noise. Going below
            // zero is refused unless the security allows negative prices.
            if (price < -1e-10 && !security.AllowNegativePx)
                return;

            control.Text = price.ToString(_formatProvider);
        }

        /// <summary>
        /// Runs the quantity validators outside a Validating event with one shared CancelEventArgs,
        /// so a cancel from the first check stops the second. The ValidOrZero flag selects
        /// ValidateQtyValidOrEmpty here.
        /// </summary>
        internal bool ValidateQty(NumericUpDown nud)
        {
            QtyData qtyData = GetQtyData(nud);

            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
            if ((qtyData.Options & ValidationOptions.ValidNonZero) != 0)
            {
                ValidateQtyValidNonZero(nud, e);
                if (e.Cancel)
                    return false;
            }

            if ((qtyData.Options & ValidationOptions.ValidOrZero) != 0)
            {
                ValidateQtyValidOrEmpty(nud, e);
                if (e.Cancel)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// AcceptXKey builds a separate mask handler that also accepts 'x' and 'X'; otherwise the
        /// shared handler is used. An existing Tag is reused and must be a QtyData, or the cast
        /// below throws.
        /// </summary>
        internal void ConfigureQtyCtrl(TextBox txtQty, ValidationOptions options)
        {
            txtQty.TextChanged += ClearErrorsAndWarnings;

            InputMask.IHandler handler;
            if ((options & ValidationOptions.AcceptXKey) != 0)
            {
                ThousandsSepInputMaskHandler handler2 = new ThousandsSepInputMaskHandler(_context.Get<IFormatProvider>());
                handler2.AcceptedChars.Add('x');
                handler2.AcceptedChars.Add('X');
                handler = handler2;
            }
            else
                handler = _thousandsSepInputMaskHandler;

            if (txtQty.Tag == null)
            {
                CreateQtyData(txtQty, null, options);
            }

            QtyData qtyData = (QtyData)txtQty.Tag;

            SymbolData symbolData = qtyData.SymbolData;
            if (symbolData != null)
                symbolData.RelatedQtyTextBoxes.Add(txtQty);

            InputMask mask = new InputMask(new TextBoxTextControl(txtQty), handler);
            if ((options & ValidationOptions.ValidNonZero) != 0)
                txtQty.Validating += ValidateQtyValidNonZero;
            else if ((options & ValidationOptions.ValidOrEmpty) != 0)
                txtQty.Validating += ValidateQtyValidOrEmpty;

            // Setting both flags throws here, after the mask and the ValidNonZero handler have
            // already been attached.
            if ((options & ValidationOptions.ValidNonZero) != 0 && (options & ValidationOptions.ValidOrEmpty) != 0)
                throw new ApplicationException("Invalid ValidationOptions. ValidNonZero and ValidOrEmpty can't be set at the same time.");

            // A round-lot check needs a symbol, so a QtyData without SymbolData makes this throw
            // InvalidOperationException.
            if ((options & ValidationOptions.RoundLot) != 0)
            {
                if (symbolData == null)
                    throw new System.InvalidOperationException("Can't configure a Qty control's validation to ValidateQtyControlRoundLot if it is not assigned to any symbol.");
                txtQty.Validating += ValidateQtyRoundLot;
            }

            if ((options & ValidationOptions.Enabled) != 0)
                txtQty.Validating += ValidateQtyEnabled;

            // As with cash quantities, the fat-finger check runs both on Validating and on each
            // text change.
            if ((options & ValidationOptions.FatFinger) != 0)
            {
                txtQty.Validating += ValidateQtyFatFinger;
                txtQty.TextChanged += ValidateQtyFatFinger;
            }
        }
    }
}
