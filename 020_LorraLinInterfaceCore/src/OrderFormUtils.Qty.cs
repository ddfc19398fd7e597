/*
 * Connects the quantity inputs of an order form (NumericUpDown or TextBox) to validation and
 * helper handlers. Each quantity control gets a QtyData in its Tag, which links it to the
 * SymbolData held in the symbol ComboBox's Tag. The Configure methods create that QtyData first
 * and then subscribe the handlers chosen by the ValidationOptions flags. Those handlers later read
 * the Tag back to find the symbol, the StockInfo and the limits. The validators check for positive
 * integers, round-lot multiples (posting warnings to the parent form's warning panel) and
 * fat-finger limits on quantity and on estimated cash volume, reporting through separate error and
 * warning validators. Text-box quantities can also be stepped by one round lot with the arrow keys
 * or the mouse wheel.
 */
using System;
using System.Windows.Forms;
using LorraLin.Broker;
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using System.ComponentModel;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    public partial class OrderFormUtils
    {
        /// <summary>
        /// Reuses the QtyData already in the Tag, or creates one with no symbol, and then attaches
        /// the handlers selected by the option flags. A RoundLot request throws unless an earlier
        /// CreateQtyData call has set SymbolData. KeyPress is unsubscribed before being subscribed,
        /// so it stays attached once across repeated calls. The other handlers are added with plain
        /// +=.
        /// </summary>
        public void ConfigureQtyCtrl( NumericUpDown nudQty, ValidationOptions options = ValidationOptions.None )
        {
            QtyData data = GetOrCreateQtyData(nudQty, null, options);
            SymbolData symData = data.SymbolData;

            nudQty.TextChanged += new EventHandler(ClearErrorsAndWarnings);
            // Lifting the cap from the default Maximum stops the up-down from clamping large
            // entries, so oversized values still reach the fat-finger checks.
            nudQty.Maximum = Decimal.MaxValue;
            // The spin arrows step by the user's default round lot.
            nudQty.Increment = Config.User.DefaultRoundLot;

            // Either flag attaches the same check, which requires an integer greater than zero.
            if ((options & (ValidationOptions.ValidNonZero | ValidationOptions.DoNotAllowZeros)) != 0)
            {
                nudQty.Validating += new CancelEventHandler(ValidateQtyValidNonZero);
            }
            if ((options & ValidationOptions.RoundLot) != 0)
            {
                if (symData == null)
                {
                    throw new InvalidOperationException("Can't configure a Qty control's validation to ValidateQtyControlRoundLot if it is not assigned to any symbol.");
                }
                // The handler resolves to the private (object, EventArgs) overload. It discards
                // the bool result and never sets Cancel, so a round-lot mismatch only raises a
                // warning and does not hold focus.
                nudQty.Validating += new CancelEventHandler(ValidateQtyRoundLot);
            }
            if ((options & ValidationOptions.Enabled) != 0)
            {
                // Validating handlers run in subscription order, so this one runs after the
                // nonzero and round-lot checks. It clears any error they left on a disabled
                // control.
                nudQty.Validating += new CancelEventHandler(ValidateQtyEnabled);
            }
            nudQty.KeyPress -= new KeyPressEventHandler(nudAdd000_KeyPress);
            nudQty.KeyPress += new KeyPressEventHandler(nudAdd000_KeyPress);
            if ((options & ValidationOptions.FatFinger) != 0)
            {
                // ValueChanged gives feedback while the value is edited, but its plain EventArgs
                // cannot cancel. The Validating subscription passes CancelEventArgs, which lets
                // the check set Cancel.
                nudQty.ValueChanged += new EventHandler(ValidateQtyFatFinger);
                nudQty.Validating += new CancelEventHandler(ValidateQtyFatFinger);
            }
            if ((options & ValidationOptions.IndFatFinger) != 0)
            {
                nudQty.ValueChanged += new EventHandler(ValidateIndQtyFatFinger);
                nudQty.Validating += new CancelEventHandler(ValidateIndQtyFatFinger);
            }
        }

        public void ConfigureQtyCtrl( NumericUpDown nudQty, ComboBox cmbSymbol, ValidationOptions options = ValidationOptions.None )
        {
            // The combo's Tag must hold a SymbolData. Another type makes the cast throw, and a
            // null Tag fails at the Add below.
            SymbolData symData = (SymbolData) cmbSymbol.Tag;
            // This must run before ConfigureQtyCtrl. CreateQtyData replaces the Tag with a QtyData
            // that knows the symbol, and GetOrCreateQtyData then reuses it. In the reverse order
            // the QtyData would have no symbol and a RoundLot option would throw.
            CreateQtyData(nudQty, cmbSymbol, options);
            ConfigureQtyCtrl(nudQty, options);
            symData.RelatedQtyUpDowns.Add(nudQty);
            // Removing before adding keeps a single subscription on a combo, even when several
            // quantity controls share it.
            cmbSymbol.Leave -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.Leave += OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdateProportionalQty;
        }

        public void ConfigureProportionalQtyCtrl( TextBox txtQty, ComboBox cmbSymbol, ValidationOptions options = ValidationOptions.None )
        {
            SymbolData symData = (SymbolData) cmbSymbol.Tag;
            CreateQtyData(txtQty, cmbSymbol, options);
            ConfigureQtyCtrl(txtQty, options);
            // Here a text box joins ProportionalQtyTextBoxes only under RoundLotProportional,
            // while the NumericUpDown overload below always joins ProportionalQtyUpDowns.
            if ((options & ValidationOptions.RoundLotProportional) != 0)
            {
                symData.ProportionalQtyTextBoxes.Add( txtQty );
            }
            // The arrow-key and wheel handlers are unsubscribed first so that repeated
            // configuration does not step twice per key press.
            if ((options & ValidationOptions.IncrementWithShortcut) != 0)
            {
              txtQty.KeyDown -= new KeyEventHandler(txtQty_IncrementOnKeyDown);
              txtQty.KeyDown += new KeyEventHandler(txtQty_IncrementOnKeyDown);
              txtQty.MouseWheel -= new MouseEventHandler(txtQty_IncrementOnMouseWheel);
              txtQty.MouseWheel += new MouseEventHandler(txtQty_IncrementOnMouseWheel);
            }
            cmbSymbol.Leave -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.Leave += OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdateProportionalQty;
        }

        public void ConfigureProportionalQtyCtrl( NumericUpDown nudQty, ComboBox cmbSymbol, ValidationOptions options )
        {
            SymbolData symData = (SymbolData) cmbSymbol.Tag;
            CreateQtyData(nudQty, cmbSymbol, options);
            ConfigureQtyCtrl(nudQty, options);
            symData.ProportionalQtyUpDowns.Add(nudQty);
            cmbSymbol.Leave -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.Leave += OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged -= OnCmbSymbol_UpdateProportionalQty;
            cmbSymbol.SelectedIndexChanged += OnCmbSymbol_UpdateProportionalQty;
        }

        /// <summary>
        /// A null control throws. An empty Tag returns null without logging. A Tag of some other
        /// type is logged and also yields null.
        /// </summary>
        public QtyData GetQtyData(Control qtyControl)
        {
            if (qtyControl == null)
            {
                throw new NullReferenceException("OrderFormUtils.GetQtyData() can't have as null parameter.");
            }
            if (qtyControl.Tag == null)
            {
                return null;
            }
            QtyData data = qtyControl.Tag as QtyData;
            if (data == null)
            {
                Log.Error("Could not convert control '{0}' Tag property of type {1} to a QtyData.", qtyControl.Name, qtyControl.Tag.GetType().FullName);
            }
            return data;
        }

        /// <summary>
        /// Always overwrites the control's Tag. With no combo, or with a combo whose Tag is null
        /// (logged), the QtyData carries a null SymbolData.
        /// </summary>
        private QtyData CreateQtyData( Control qtyControl, ComboBox cmbSymbol, ValidationOptions options )
        {
            SymbolData symData = null;
            if (cmbSymbol != null)
            {
              symData = (SymbolData)cmbSymbol.Tag;
              if (symData == null)
              {
                Log.Error("No SymbolData assigned to Symbol control '{0}' of type '{1}'", cmbSymbol.Name, cmbSymbol.GetType().FullName);
              }
            }
            QtyData data = new QtyData();
            data.SymbolData = symData;
            data.Options = options;
            qtyControl.Tag = data;
            return data;
        }

        /// <summary>
        /// A Tag that is not a QtyData is logged and then replaced by a new QtyData.
        /// </summary>
        private QtyData GetOrCreateQtyData( Control qtyControl, ComboBox cmbSymbol, ValidationOptions options )
        {
            if (qtyControl.Tag != null)
            {
                QtyData data = qtyControl.Tag as QtyData;
                if (data != null)
                {
                    return data;
                }
                Log.Error("Invalid Qty Control Tag type '{0}': {1}", qtyControl.Tag, qtyControl.Tag.GetType().FullName);
            }
            return CreateQtyData(qtyControl, cmbSymbol, options);
        }

        /// <summary>
        /// Both overloads format with the form's own format provider, the same one used to parse
        /// quantities.
        /// </summary>
        public string PrintPrice(string symbol, float price)
        {
            return Utils.PrintPrice( symbol, price, _formatProvider );
        }

        public string PrintPrice(string symbol, double price)
        {
            return Utils.PrintPrice( symbol, price, _formatProvider );
        }

        /// <summary>
        /// Never cancels. It only marks a disabled control as valid, so hidden errors do not block
        /// the form.
        /// </summary>
        public void ValidateQtyEnabled(object sender, CancelEventArgs e)
        {
            Control control = (Control) sender;
            if (!control.Enabled)
            {
                _errorValidator.ValidateSuccess( control );
            }
        }

        /// <summary>
        /// A null text means there is nothing to check. Otherwise the error validator must accept
        /// the text as an integer greater than 0. For example, "0" or "-5" sets Cancel, which keeps
        /// focus on the control.
        /// </summary>
        public void ValidateQtyValidNonZero( object sender, CancelEventArgs e)
        {
            Control ctrl = (Control) sender;
            String text = GetControlText(ctrl);
            if (text == null)
            {
                return; // No text to validate
            }
            e.Cancel = !_errorValidator.ValidateInt( ctrl, text, Validator.Compare.IsGreater, 0 );
        }

        /// <summary>
        /// Performs the same integer-greater-than-zero check as ValidateQtyValidNonZero. The
        /// Configure methods here do not attach it.
        /// </summary>
        public void ValidateQtyValidNonZeroWithName(object sender, CancelEventArgs e)
        {
            Control ctrl = (Control) sender;
            String text = GetControlText(ctrl);
            if (text == null)
            {
                return; // No text to validate
            }
            e.Cancel = !_errorValidator.ValidateInt( ctrl, text, Validator.Compare.IsGreater, 0 );
        }

        public void ValidateQtyValidOrEmpty( object sender, CancelEventArgs e )
        {
            // If an earlier Validating handler has already cancelled, this one returns so that it
            // does not overwrite that handler's error.
            if (e.Cancel)
            {
                // skip
                return;
            }
            Control ctrl = (Control) sender;
            String text = GetControlText(ctrl);
            if (text == null)
            {
                return; // No text to validate
            }
            // Blank or whitespace text is accepted and marked as a success, so an optional
            // quantity may be left empty.
            if (text.Trim().Length == 0)
            {
                if (!e.Cancel)
                {
                    _errorValidator.ValidateSuccess( ctrl );
                }
                return;
            }
            e.Cancel = !_errorValidator.ValidateInt( ctrl, text, Validator.Compare.IsGreaterOrEqual, -20000000 );
        }

        /// <summary>
        /// Builds the same identifier that ValidateQtyRoundLot uses, so the warning it removes is
        /// the one posted for that control. For example, control "nudQty" on row 3 gives the
        /// prefix, then "-nudQty.3". Row -1 omits the row suffix.
        /// </summary>
        public void RemoveUcWarning(string controlName, SymbolData symData)
        {
            string warningId = this.QTY_ROUNDLOT_WARNING + "-" + controlName;

            if (symData.Row != -1)
              warningId = warningId + "." + symData.Row.ToString();

            this._parentFrmOrder.UcWarning.RemoveWarning(warningId);
        }

        /// <summary>
        /// Returns false when there is no text or when the quantity is not a multiple of the round
        /// lot. It returns true when the stock is unknown, the control is disabled or hidden, the
        /// text does not parse, or the quantity fits. Any earlier warning for this control is
        /// removed first, so a corrected value clears it. For example, 150 with RoundLot 100 leaves
        /// a remainder of 50 and fails, while 200 passes.
        /// </summary>
        public bool ValidateQtyRoundLot( Control control )
        {
            String controlName = _errorValidator.GetControlName(control);
            String text = GetControlText(control);
            if (text == null)
                return false; // No text to validate

            QtyData data = (QtyData) control.Tag;
            SymbolData symData = data.SymbolData;
            StockInfo stock = null;
            if (symData != null)
            {
                stock = DataManager.GetInfo( symData.CmbSymbol.Text.Trim() );
            }

            string warningId = this.QTY_ROUNDLOT_WARNING + "-" + control.Name;

            if (symData.Row != -1)
              warningId = warningId + "." + symData.Row.ToString();

            this._parentFrmOrder.UcWarning.RemoveWarning(warningId);

            if (stock != null && control.Enabled && control.Visible)
            {
                // -1 marks text that does not parse, and the check is skipped. A typed -1 is
                // treated the same way.
                int quantity = ParseIntOrDefault(text, -1);

                if (quantity != -1)
                {
                    int remainder;
                    string warning = "";

                    Math.DivRem(quantity, stock.RoundLot, out remainder);
                    if (remainder != 0)
                    {
                        // When the robot has no logon response or does not allow fractions, the
                        // message adds the reminder about the fractional market. When the active
                        // order form does not use fractions, the message is posted without it.
                        // When both allow fractions, no warning is posted, but the method still
                        // returns false.
                        if( ClientManager.RobotClient.LastLogonResp == null || !ClientManager.RobotClient.LastLogonResp.UseFraction )
                        {
                            if (!string.IsNullOrEmpty(controlName))
                            {
                                warning = string.Format(Resources.InvalidQtyForRoundLotWithName, quantity, stock.RoundLot, stock.Symbol, controlName ) + " " + Resources.RememberThatRobotDoesNotOperateFractionaryMarket;
                            }
                            else
                            {
                                warning = string.Format(Resources.InvalidQtyForRoundLot, quantity, stock.RoundLot, stock.Symbol ) + " " + Resources.RememberThatRobotDoesNotOperateFractionaryMarket;
                            }
                        }
                        else if( !ParentFrmOrder.ActiveOrderForm.UseFraction )
                        {
                            if (!string.IsNullOrEmpty(controlName))
                            {
                                warning = string.Format(Resources.InvalidQtyForRoundLotWithName, quantity, stock.RoundLot, stock.Symbol, controlName );
                            }
                            else
                            {
                                warning = string.Format(Resources.InvalidQtyForRoundLot, quantity, stock.RoundLot, stock.Symbol );
                            }                            
                        }
                        
                        if( !string.IsNullOrEmpty( warning ) )
                        {
                            _parentFrmOrder.UcWarning.AddWarning(warningId, warning);
                        }
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Adapter used as a Validating handler. It ignores the result, so the event is never
        /// cancelled.
        /// </summary>
        private void ValidateQtyRoundLot( object sender, EventArgs e )
        {
            Control control = (Control) sender;
            this.ValidateQtyRoundLot(control);
        }

        /// <summary>
        /// Picks the quantity limits by exchange. A BOVESPA stock uses only the Bvsp limits and a
        /// BMF stock only the Bmf ones. An unknown stock takes the smaller of both; for example,
        /// Bvsp error 100000 and Bmf error 5000 give 5000. A stock on any other exchange keeps
        /// Decimal.MaxValue, so no quantity limit applies.
        /// </summary>
        public bool ValidateQtyFatFinger(Control control, EventArgs e)
        {
            String text = GetControlText(control);
            if (text == null)
            {
                return false; // No text to validate
            }
            if (!Config.User.TicketFatFingerEnabled)
            {
                return true;
            }

            // Init with max value.
            decimal maxWarning = Decimal.MaxValue;
            decimal maxError = Decimal.MaxValue;

            QtyData data = (QtyData) control.Tag;
            SymbolData symData = data.SymbolData;

            StockInfo stock = null;
            if (symData != null)
            {
                stock = DataManager.GetInfo( symData.CmbSymbol.Text.Trim() );
            }            
            if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BOVESPA )
            {
                maxWarning = Config.User.TicketBvspQtyFatFingerWarn;
                maxError = Config.User.TicketBvspQtyFatFingerError;
            }
            if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BMF )
            {
                maxWarning = Math.Min( maxWarning, Config.User.TicketBmfQtyFatFingerWarn );
                maxError = Math.Min( maxError, Config.User.TicketBmfQtyFatFingerError );
            }
            bool crossValidateCashQty = Config.User.TicketCrossValidateFatFingerCashQtyFromQty;

            // Unparsable text becomes -1, which falls below any positive limit and skips the
            // quantity checks.
            int quantity = ParseIntOrDefault(text, -1);
            // The error branch clears the warning first, so only the error is shown. When blocking
            // is off in the configuration, the user may bypass the error.
            if (quantity >= maxError)
            {
                // Avoid running the OnCellValidating event
                if (e is CancelEventArgs) ((CancelEventArgs)e).Cancel = true;
                
                _warningValidator.ValidateSuccess(control);

                _errorValidator.ValidateError(control, Resources.QuantityX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stock,quantity), Utils.PrintQuantity(stock,maxError)); 
                if (!Config.User.TicketFatFingerBlockOnError)
                {
                    _errorValidator.SetAllowErrorBypass(control);
                }
                return false;
            }
            else if( quantity >= maxWarning )
            {
                // Avoid running the OnCellValidating event
                if (e is CancelEventArgs) ((CancelEventArgs)e).Cancel = true;

                if (_warningValidator == null)
                {
                    Log.Error("WarningValidator is not assigned to Utils on '{0}'", ControlUtils.GetTopLevelForm(this._parentFrmOrder).Text );
                    return false;
                }

                _warningValidator.ValidateError(control, Resources.QuantityX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stock,quantity), Utils.PrintQuantity(stock,maxWarning) ); 
            }

            // The cash check needs the cross-validation flag, a symbol, combo text other than the
            // null-symbol placeholder and a strategy value request. If any of these is missing,
            // the else branch logs an error, and that includes the case where the flag is simply
            // off.
            if( crossValidateCashQty && symData != null
            
                && !string.Equals(symData.CmbSymbol.Text, UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase)
                && _strategyValueRequest != null )
            {
                // A symbol not held after subscribing (none yet, or an unknown one) cannot be
                // cross-checked: the quantity passes, as no message refuses it.
                if (!_strategyValueRequest.HasSymbol(symData.CmbSymbol.Text) && !CheckSubscribeSymbols())
                {
                    return true;
                }

                IxnoZa.Structures.StrategyValue sv = _strategyValueRequest.GetStrategyValue(symData.CmbSymbol.Text);
                if (sv != null)
                {
                    // The estimated cash volume is computed from the last price in the strategy
                    // value and the entered quantity, for this symbol.
                    float price = Utils.GetLastPrice(sv);
                    double cashQty = Utils.CalcVolume( symData.CmbSymbol.Text, price, quantity );
                    // Init with max value.
                    decimal maxCashWarning = Decimal.MaxValue;
                    decimal maxCashError = Decimal.MaxValue;

                    if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BOVESPA )
                    {
                        maxCashWarning = Config.User.TicketBvspCashQtyFatFingerWarn;
                        maxCashError = Config.User.TicketBvspCashQtyFatFingerError;
                    }
                    if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BMF )
                    {
                        maxCashWarning = Math.Min( maxCashWarning, Config.User.TicketBmfCashQtyFatFingerWarn );
                        maxCashError = Math.Min( maxCashError, Config.User.TicketBmfCashQtyFatFingerError );
                        // For a known BMF stock with BMF cash checking disabled, the method
                        // returns true before comparing cash. Any quantity warning set above stays
                        // in place.
                        if( stock != null && !Config.User.TicketBmfCashQtyFatFingerEnabled)
                        {
                          return true;
                        }
                    }
                    
                    // Cash limits are compared as doubles, because the estimated volume is a
                    // double.
                    if( cashQty >= (double)maxCashError )
                    {
                        _warningValidator.ValidateSuccess(control);
                        _errorValidator.ValidateError(control, Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2, Utils.PrintPrice( stock, cashQty ), Utils.GetCalcVolumeFormula( stock, price, quantity ), Utils.PrintPrice( stock, maxCashError ) ); 
                        if (!Config.User.TicketFatFingerBlockOnError)
                        {
                            _errorValidator.SetAllowErrorBypass(control);
                        }
                        return false;
                    }
                    else if( cashQty >= (double)maxCashWarning )
                    {
                        _warningValidator.ValidateError(control, Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2, Utils.PrintPrice( stock, cashQty ), Utils.GetCalcVolumeFormula( stock, price, quantity ), Utils.PrintPrice( stock, maxCashWarning ) );
                    }
                }
                else
                {
                  // Without a price the cash check cannot run. A group-ignorable warning is posted
                  // only for a positive quantity and only when the form is not the multi-edit
                  // master.
                  if (quantity > 0 && !this._parentFrmOrder.IsMultiEditMaster)
                    this._parentFrmOrder.UcWarning.AddWarning(this.FATFINGER_SV_NOT_AVAILABLE_WARNING, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.CrossFatFingerCantBeEstimatedPriceOfXIsNotAvailable, symData.CmbSymbol.Text);
                }

            }
            else
            {
                Log.Error("StrategyValueRequest is not assigned to OrderFormUtils of '{0}'", this.ParentFrmOrder != null ? this.ParentFrmOrder.Text : "<null>");
            }
            return true;
        }


        public void ValidateQtyFatFinger( object sender, EventArgs e )
        {
            Control control = (Control) sender;
            this.ValidateQtyFatFinger(control, e);
        }

        /// <summary>
        /// Checks individual orders, so only the Bmf individual limits apply, and only to BMF or
        /// unknown stocks. A BOVESPA stock has no quantity limit here, though the cash check below
        /// still uses the Bvsp cash limits.
        /// </summary>
        public bool ValidateIndQtyFatFinger(Control control, EventArgs e)
        {
            String text = GetControlText(control);
            if (text == null)
            {
                return false; // No text to validate
            }
            if (!Config.User.TicketFatFingerEnabled)
            {
                return true;
            }

            // Init with max value.
            decimal maxWarning = Decimal.MaxValue;
            decimal maxError = Decimal.MaxValue;

            QtyData data = (QtyData) control.Tag;
            SymbolData symData = data.SymbolData;

            StockInfo stock = null;
            if (symData != null)
            {
                stock = DataManager.GetInfo( symData.CmbSymbol.Text.Trim() );
            }

            // Individual orders only happens in BMF
            if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BMF )
            {
                // Only individually validated orders.
                maxWarning = Math.Min( maxWarning, Config.User.TicketBmfIndQtyFatFingerWarn );
                maxError = Math.Min( maxError, Config.User.TicketBmfIndQtyFatFingerError );
            }
            bool crossValidateCashQty = Config.User.TicketCrossValidateFatFingerCashQtyFromQty;

            int quantity = ParseIntOrDefault(text, -1);
            if (quantity >= maxError)
            {
                // Avoid running the OnCellValidating event
                if (e is CancelEventArgs)
                  ((CancelEventArgs)e).Cancel = true;

                _warningValidator.ValidateSuccess(control);

                _errorValidator.ValidateError(control, Resources.QuantityX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stock,quantity), Utils.PrintQuantity(stock,maxError)); 
                if (!Config.User.TicketFatFingerBlockOnError)
                {
                    _errorValidator.SetAllowErrorBypass(control);
                }
                return false;
            }
            else if( quantity >= maxWarning )
            {
                // Avoid running the OnCellValidating event
                if (e is CancelEventArgs) 
                  ((CancelEventArgs)e).Cancel = true;

                if (_warningValidator == null)
                {
                    Log.Error("WarningValidator is not assigned to Utils on '{0}'", ControlUtils.GetTopLevelForm(this._parentFrmOrder).Text );
                    return false;
                }

                _warningValidator.ValidateError(control, Resources.QuantityX0IsMoreThanConfiguredFatfingerX1, Utils.PrintQuantity(stock,quantity), Utils.PrintQuantity(stock,maxWarning) ); 
            }

            if( crossValidateCashQty && symData != null
            
                && !string.Equals(symData.CmbSymbol.Text, UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase)
                && _strategyValueRequest != null )
            {
                // Unlike ValidateQtyFatFinger, a symbol that is neither held nor subscribed makes
                // this check return false rather than pass.
                if (!_strategyValueRequest.HasSymbol(symData.CmbSymbol.Text) && !CheckSubscribeSymbols())
                {
                    return false;
                }

                IxnoZa.Structures.StrategyValue sv = _strategyValueRequest.GetStrategyValue(symData.CmbSymbol.Text);
                if (sv != null)
                {
                    float price = Utils.GetLastPrice(sv);
                    double cashQty = Utils.CalcVolume(symData.CmbSymbol.Text, price, quantity);
                    // Init with max value.
                    decimal maxCashWarning = Decimal.MaxValue;
                    decimal maxCashError = Decimal.MaxValue;

                    if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BOVESPA )
                    {
                        maxCashWarning = Config.User.TicketBvspCashQtyFatFingerWarn;
                        maxCashError = Config.User.TicketBvspCashQtyFatFingerError;
                    }
                    if( stock == null || stock.Exchange == IxnoZa.Structures.Exchange.BMF )
                    {
                        maxCashWarning = Math.Min( maxCashWarning, Config.User.TicketBmfCashQtyFatFingerWarn );
                        maxCashError = Math.Min( maxCashError, Config.User.TicketBmfCashQtyFatFingerError );
                        if( stock != null && !Config.User.TicketBmfCashQtyFatFingerEnabled)
                        {
                          return true;
                        }
                    }

                    if (cashQty >= (double)maxCashError)
                    {
                        _warningValidator.ValidateSuccess(control);
                        _errorValidator.ValidateError(control, Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2, Utils.PrintPrice( stock, cashQty ), Utils.GetCalcVolumeFormula( stock, price, quantity ), Utils.PrintPrice( stock, maxCashError ) ); 
                        if (!Config.User.TicketFatFingerBlockOnError)
                        {
                            _errorValidator.SetAllowErrorBypass(control);
                        }
                        return false;
                    }
                    else if (cashQty >= (double)maxCashWarning)
                    {
                        _warningValidator.ValidateError(control, Resources.EstimatedCashQtyX0WithFormulaX1IsMoreThanConfiguredFatfingerX2, Utils.PrintPrice( stock, cashQty ), Utils.GetCalcVolumeFormula( stock, price, quantity ), Utils.PrintPrice( stock, maxCashWarning ) );
                    }
                }
                else
                {
                  if (quantity > 0 && !this._parentFrmOrder.IsMultiEditMaster)
                    this._parentFrmOrder.UcWarning.AddWarning(this.FATFINGER_SV_NOT_AVAILABLE_WARNING, UcWarning.WarningOptions.AllowIgnoreOnGroup, Resources.CrossFatFingerCantBeEstimatedPriceOfXIsNotAvailable, symData.CmbSymbol.Text);
                }
            }
            else
            {
                Log.Error("StrategyValueRequest is not assigned to OrderFormUtils of '{0}'", this.ParentFrmOrder != null ? this.ParentFrmOrder.Text : "<null>");
            }
            return true;
        }

        public void ValidateIndQtyFatFinger(object sender, EventArgs e)
        {
            Control control = (Control) sender;
            this.ValidateIndQtyFatFinger(control, e);
        }

        /// <summary>
        /// Only the direction is used here. IncrementQtyTextField replaces the magnitude with the
        /// symbol's round lot. Keys other than Up and Down are ignored.
        /// </summary>
        private void txtQty_IncrementOnKeyDown(object sender, KeyEventArgs e)
        {
            double step;
            switch (e.KeyCode)
            {
              case Keys.Up:
                step = 1;
                break;
              case Keys.Down:
                step = -1;
                break;
              default:
                return;
            }
            Control control = (Control) sender;
            this.IncrementQtyTextField( control, step );
        }

        private void txtQty_IncrementOnMouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch reports a Delta of 120, so 120 gives 1. Integer division turns
            // deltas under 120 into 0, which are ignored. Only the sign of larger deltas matters
            // downstream.
            int step = e.Delta / 120;
            if (step == 0)
                return;
            this.IncrementQtyTextField( (Control) sender, step );
        }

        /// <summary>
        /// Blank text starts from 0. Text that does not parse, or a control without QtyData, leaves
        /// the field unchanged. The step is always one round lot in the given direction. For
        /// example, "300" with RoundLot 100 and a Down step gives "200". From "50", the result of
        /// -50 falls below the threshold and the text is left as it was.
        /// </summary>
        private void IncrementQtyTextField(Control control, double inc)
        {
            double value;
            if (control.Text.Trim().Length != 0)
            {
              if (!double.TryParse( control.Text, System.Globalization.NumberStyles.Number, _formatProvider, out value ))
              {
                return;
              }
            }
            else
            {
              value = 0;
            }

            QtyData data = control.Tag as QtyData;
            if (data == null)
            {
              return;
            }

            if (inc > 0)
            {
              inc = data.SymbolData.RoundLot;
            }
            else
            {
              inc  = - data.SymbolData.RoundLot;
            }
            value += inc;
            // The small negative tolerance lets a result that is zero up to floating-point error
            // through, while rejecting truly negative quantities.
            if (value >= -1E-10)
            {
              // Written with the same format provider used for parsing, so the value parses back
              // the same way on the next step.
              control.Text = value.ToString( _formatProvider );
            }
        }
    }
}
