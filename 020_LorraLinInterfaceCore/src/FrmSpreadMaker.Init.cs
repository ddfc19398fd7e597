/*
 * Sets up the spread-maker order form. Init creates an error validator and a warning validator, a
 * TimeUpdate for the schedule pickers and an OrderFormUtils. It binds each buy, sell and
 * underlying input to the symbol combo it validates against. It then builds the formula strip and
 * a four-column GridLayout, and hides features the server protocol version cannot handle.
 * InitAfterShown enables the layout and requests strategy values, whose answer arrives through the
 * handler Init subscribed. TicketParams turns per-symbol round lots into strings and back, and the
 * Is* properties classify the buy and sell legs from DataManager data, falling back to the combo's
 * SymbolType.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

using OrderSide = IxnoZa.Structures.OrderSide;
using System;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// base.Init runs first and everything after it resolves services through im.Get, so later
        /// steps rely on the base setup having been done; the step order below also matters because
        /// validators and utilities must exist before controls are registered with them.
        /// </summary>
        public override void Init(IRegistry context)
        {
            // The whole initialization runs inside a stopwatch guardian scope, which the using
            // block disposes whether Init returns normally or throws.
            using (Utils.Stopwatch.StartGuardian("FrmSpreadMaker.Init()"))
            {
                base.Init(context);
                // One format provider is shared by both validators and, further down, by the
                // thousands-separator input masks, so all numeric fields parse and format the same
                // way.
                IFormatProvider formatProvider = im.Get<IFormatProvider>();

                // Errors and warnings go to separate providers; only the error validator is handed
                // to im.Set, and it is also the one TimeUpdate and OrderFormUtils receive.
                _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
                _errorValidator.FormatProvider = formatProvider;
                im.Set(_errorValidator);
                _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
                _warningValidator.FormatProvider = formatProvider;
                
                // TimeUpdate is given the start, end, suspend and end-date pickers and their
                // checkboxes one by one; Update is called only after every control, the error
                // provider and the time source are assigned.
                _timeUpdate = new TimeUpdate(im);
                _timeUpdate.Validator = _errorValidator;
                _timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
                _timeUpdate.DtpEndTime = dtpEndTime;
                _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
                _timeUpdate.SetLblStartTime(lblStartTime, true);
                _timeUpdate.DtpStartTime = dtpStartTime;
                _timeUpdate.DtpSuspendTime = dtpSuspendTime;

                _timeUpdate.DtpEndDate = dtpEndDate;
                _timeUpdate.SetChkEndDate(chkEndDate, true);

                _timeUpdate.ErrorProvider = errorProvider;
                _timeUpdate.TimeSource = im.Get<ITimeSource>();
                _timeUpdate.Update();

                // OrderFormUtils
                _utils = new OrderFormUtils();
                // Without a context, _utils.Init is skipped, but all the Configure calls below
                // still run on the uninitialized utilities.
                if (context != null) _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
                _utils.WarningValidator = _warningValidator;
                _utils.WarningProvider = warningProvider;
                OrderUtils = _utils;
                // Both client combos share lblClient and differ only by the index argument, 0 and
                // 1.
                _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient, 0);
                _utils.ConfigureClientAccountsCtrl(cmbClient2, lblClient, 1);
                // The buy symbol combo is configured with index 1, the sell combo with 0 and both
                // underlying combos with -1.
                _utils.ConfigureSymbolCtrl(cmbBuySymbol, false, 1);
                _utils.ConfigureSymbolCtrl(cmbSellSymbol, false, 0);
                _utils.ConfigureSymbolCtrl(cmbBuyUndSymbol, false, -1);
                _utils.ConfigureSymbolCtrl(cmbSellUndSymbol, false, -1);
                // Each quantity box is tied to the symbol combo passed with it, and the flag set
                // is a bitwise OR of validation options checked for that symbol.
                _utils.ConfigureProportionalQtyCtrl(txtBuyQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.Rate | OrderFormUtils.ValidationOptions.MinMax | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureProportionalQtyCtrl(txtSellQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.Rate | OrderFormUtils.ValidationOptions.MinMax | OrderFormUtils.ValidationOptions.RoundLot);
                // These form-level Validating handlers are attached after
                // ConfigureProportionalQtyCtrl has configured the same boxes.
                txtBuyQty.Validating += txtBuyQty_Validating;
                txtSellQty.Validating += txtSellQty_Validating;
                _utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.PositiveNumber);
                _utils.ConfigureBookDepthCtrl(cmbBuyBookDepth, cmbBuySymbol);
                _utils.ConfigureBookDepthCtrl(cmbSellBookDepth, cmbSellSymbol);
                _utils.ConfigureJumpQtyCtrl(nudBuyJumpQty, cmbBuySymbol, true);
                _utils.ConfigureJumpQtyCtrl(nudSellJumpQty, cmbSellSymbol, true);

                // Partial quantity and minimum quantity are both validated against the sell
                // symbol; minimum quantity also gets MinMax, which partial quantity does not.
                _utils.ConfigureProportionalQtyCtrl(txtPartialQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.PositiveNumber | OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureProportionalQtyCtrl(txtMinQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.PositiveNumber | OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.MinMax | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigurePriceCtrl(txtCash, false);
                _utils.ConfigurePriceCtrl(txtDapPriceStartGain, cmbBuySymbol, true);
                _utils.ConfigurePriceCtrl(txtCoef2, false);
                _utils.ConfigurePriceCtrl(txtSpreadCloseIncrement, false);
                _utils.ConfigureQtyCtrl(nudSellUnderlyingQty, cmbSellUndSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudBuyUnderlyingQty, cmbBuyUndSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudJumpLimQtyTradesBuy, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudJumpLimQtyTradesSell, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);

                // The financial (cash amount) boxes use Rate and RoundLot but not Quantity, unlike
                // the plain quantity boxes above.
                _utils.ConfigureCashQtyCtrl(txtBuyFinancial, cmbBuySymbol, OrderFormUtils.ValidationOptions.Rate | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureCashQtyCtrl(txtSellFinancial, cmbSellSymbol, OrderFormUtils.ValidationOptions.Rate | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigurePriceCtrl(nudBuyTol, cmbBuySymbol, false);
                _utils.ConfigurePriceCtrl(nudSellTol, cmbSellSymbol, false);
                _utils.ConfigurePriceCtrl(nudBuyPriceLimit, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigurePriceCtrl(nudBuyMinPriceLimit, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigurePriceCtrl(nudSellPriceLimit, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigurePriceCtrl(nudSellMaxPriceLimit, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudBuyMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudSellMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudBuyPartialMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                _utils.ConfigureQtyCtrl(nudSellPartialMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.Quantity | OrderFormUtils.ValidationOptions.RoundLot);
                // Adders are configured as price differences against their leg's symbol, including
                // the two underlying legs.
                _utils.ConfigurePriceDiffCtrl(nudBuyAdder, cmbBuySymbol, false);
                _utils.ConfigurePriceDiffCtrl(nudSellAdder, cmbSellSymbol, false);
                _utils.ConfigurePriceDiffCtrl(nudBuyUnderlyingAdder, cmbBuyUndSymbol, false);
                _utils.ConfigurePriceDiffCtrl(nudSellUnderlyingAdder, cmbSellUndSymbol, false);
                // Each work-days control is grouped with its label, its symbol combo and its auto
                // checkbox, for the two main legs and the two underlyings.
                _utils.ConfigureWorkDaysCtrl(nudBuyWorkDays, lblBuyWorkDays, cmbBuySymbol, chkBuyAutoWorkDays, true);
                _utils.ConfigureWorkDaysCtrl(nudSellWorkDays, lblSellWorkDays, cmbSellSymbol, chkSellAutoWorkDays, true);
                _utils.ConfigureWorkDaysCtrl(nudBuyUndWorkDays, lblBuyUndWorkDays, cmbBuyUndSymbol, chkBuyUndAutoWorkDays, true);
                _utils.ConfigureWorkDaysCtrl(nudSellUndWorkDays, lblSellUndWorkDays, cmbSellUndSymbol, chkSellUndAutoWorkDays, true);
                _utils.ToolTip = toolTip;
                // _timeUpdate received _utils only now, after _utils was initialized with
                // _timeUpdate at the top, so the two objects reference each other from here on.
                _timeUpdate.OrderFormUtils = _utils;
                // Selecting a valid security in either underlying combo raises ValidSecuritySet,
                // which these handlers react to.
                cmbBuyUndSymbol.ValidSecuritySet += cmbBuyUndSymbol_ValidSecuritySet;
                cmbSellUndSymbol.ValidSecuritySet += cmbSellUndSymbol_ValidSecuritySet;

                // The spread method combo is refreshed here and again after the input masks are
                // set up.
                UpdateCmbSpreadMethod();
                // Signals the tolerance-control update; InitAfterShown signals it again once the
                // form is visible.
                _updateToleranceControlsSignal.Signal();

                // Both book depth combos start with the item whose value is 1.
                DataItem<int>.SetSelectedItem(cmbBuyBookDepth, 1);
                DataItem<int>.SetSelectedItem(cmbSellBookDepth, 1);
                chkUseExecutionStartTime.Text = Properties.Resources.UseAutomaticStartTimeTitle;
                IServer server = im.Get<IServer>();
                // Every control in this list is put under _utils validation, and the default
                // validating settings are applied right after the list is registered.
                _utils.AddValidatedControls(new Control[] { cmbBuySymbol, cmbSellSymbol, txtSellQty, txtBuyQty, txtPartialQty, txtBuyFinancial, txtSellFinancial, txtBuyQtyMult, txtSellQtyMult, nudBidPQty, nudAskPQty, cmbMethod, cmbClient, txtCoef, txtRevertTol, txtStopCoefTrigger, txtStopCoefSend, txtMaxReplacement, txtBuyRate, txtSellRate, nudBuyPriceLimit, nudSellPriceLimit, nudBuyMinPriceLimit, nudSellMaxPriceLimit, txtBuyUndRate, txtSellUndRate, nudBuyWorkDays, nudSellWorkDays, nudBuyUndWorkDays, nudSellUndWorkDays, dtpStartTime, dtpEndTime, dtpEndDate, cmbBuyUndSymbol, cmbSellUndSymbol, nudSellJumpQty, nudBuyJumpQty, nudSellUnderlyingQty, nudBuyUnderlyingQty, nudBuyMissLegQty, nudSellMissLegQty, nudBuyTol, nudSellTol, nudBuyMaxVolumeParticipation, nudSellMaxVolumeParticipation, nudBuyPartialMissLegQty, nudSellPartialMissLegQty, nudBuyAdder, nudSellAdder, nudBuyUnderlyingAdder, nudSellUnderlyingAdder, txtMaxExposure, txtDapPriceStartGain, txtDapLastPriceMaxPercentVar, txtCoef2, txtSpreadStopInterval, txtMinQty, cmbClient2, txtCoefWould, txtSigmaTol2, txtFirstTradeAsLimPrice, txtSpreadCloseInterval, txtCash, cmbSellBookDepth, chkInvert, chkEndDate });
                ApplyDefaultValidatingSettings();

                DateTime minDate = DateTime.Now;
                // A single thousands-separator handler built from the shared format provider
                // serves all eleven masked text boxes.
                ThousandsSepInputMaskHandler thousandsSepManager = new ThousandsSepInputMaskHandler(formatProvider);
                new InputMask(new TextBoxTextControl(txtCoef), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtRevertTol), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtSigmaTol2), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtStopCoefTrigger), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtStopCoefSend), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtCash), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtCoefWould), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtSpreadCloseInterval), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtSpreadStopInterval), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtChangeInterval), thousandsSepManager);
                new InputMask(new TextBoxTextControl(txtMaxExposure), thousandsSepManager);
                // Each rate box is linked to its leg's symbol combo and to a label that shows the
                // rate source.
                _utils.ConfigureRateCtrl(
                    txtBuyRate,
                    cmbBuySymbol,
                    lblBuyRateSource);
                _utils.ConfigureRateCtrl(
                    txtSellRate,
                    cmbSellSymbol,
                    lblSellRateSource);
                _utils.ConfigureRateCtrl(
                    txtBuyUndRate,
                    cmbBuyUndSymbol,
                    lblBuyUndRateSource);
                _utils.ConfigureRateCtrl(
                    txtSellUndRate,
                    cmbSellUndSymbol,
                    lblSellUndRateSource);

                // The quantity multiplier boxes are configured as price controls with true, while
                // txtCash, txtCoef2 and the close increment box above use false.
                _utils.ConfigurePriceCtrl(txtBuyQtyMult, true);
                _utils.ConfigurePriceCtrl(txtSellQtyMult, true);

                // Coefficient labels start empty and the aggressive coefficient label hidden until
                // strategy values or method changes fill them.
                lblCoef.Text = "";
                lblCoefByLast.Text = "";
                lblAgressiveCoef.Visible = false;
                UpdateCmbSpreadMethod();
                // Subscribes to the bulk strategy-value event here; the request that triggers it
                // is made in InitAfterShown.
                IStrategyValueRequest strategyValueRequest = im.Get<IStrategyValueRequest>();
                strategyValueRequest.AllStrategyValuesUpdated += new DelegVoid(OnAllStrategyValueReceived);

                // The handlers are invoked with null sender and args to apply the initial checkbox
                // and method state to dependent controls, so they must accept nulls.
                chkProclaim_CheckedChanged(null, null);
                chkExecOnlyOnPrice_CheckedChanged(null, null);
                cmbMethod_SelectedIndexChanged(null, null);

                // The formula strip is built from items added in this order: "D=", "?", "=", A
                // quantity prefix, A multiplier prefix, A multiplier combo, Buy price, "-", then
                // the same four B items with Sell, then a suffix; the fields keep each item so
                // later code can change its text or visibility.
                ucFormula.Visible = true;
                _equal0Formula = ucFormula.Add("D=");
                _mrktDiffFormula = ucFormula.Add("?");
                _equal1Formula = ucFormula.Add("=");
                _aFormulaPrefix = ucFormula.Add("");
                _aFormulaMultPrefix = ucFormula.Add("");
                // Each multiplier combo starts with the single entry "1" mapped to 1.0 and is
                // hidden a few lines below.
                _aMultFormula = ucFormula.AddComboBox("1", 1d);
                _aPriceFormula = ucFormula.Add(Properties.Resources.Buy, Properties.Resources.Buy);
                _operationFormula = ucFormula.Add("-");
                _bFormulaPrefix = ucFormula.Add("");
                _bFormulaMultPrefix = ucFormula.Add("");
                _bMultFormula = ucFormula.AddComboBox("1", 1d);
                _bPriceFormula = ucFormula.Add(Properties.Resources.Sell, Properties.Resources.Sell);
                _formulaSufix = ucFormula.Add("");

                // The empty prefix labels get tooltips for contract multiplier and quantity, so
                // their meaning shows on hover once they carry text.
                toolTip.SetToolTip(_aFormulaMultPrefix.Label, Properties.Resources.ContractMultiplier);
                toolTip.SetToolTip(_bFormulaMultPrefix.Label, Properties.Resources.ContractMultiplier);
                toolTip.SetToolTip(_aFormulaPrefix.Label, Properties.Resources.Quantity);
                toolTip.SetToolTip(_bFormulaPrefix.Label, Properties.Resources.Quantity);

                // The price detail labels get a 6.5-point copy of the existing font through
                // Utils.SetFontSize.
                _aPriceFormula.DetailsLabel.Font = Utils.SetFontSize(_aPriceFormula.DetailsLabel.Font, 6.5f);
                _bPriceFormula.DetailsLabel.Font = Utils.SetFontSize(_aPriceFormula.DetailsLabel.Font, 6.5f);

                _aMultFormula.ComboBox.Width = 60;
                _bMultFormula.ComboBox.Width = 60;

                // Error icons on the multiplier combos appear to their left, and both combos share
                // one SelectedIndexChanged handler.
                errorProvider.SetIconAlignment(_aMultFormula.ComboBox, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetIconAlignment(_bMultFormula.ComboBox, ErrorIconAlignment.MiddleLeft);
                _aMultFormula.Visible = false;
                _bMultFormula.Visible = false;
                _aMultFormula.ComboBox.SelectedIndexChanged += OnMultFormula_SelectedIndexChanged;
                _bMultFormula.ComboBox.SelectedIndexChanged += OnMultFormula_SelectedIndexChanged;

                // "align" of underlying price limit
                pnlJumpLimQtyTradesBuy.Left = pnlUnderlyingQty.Left;
                pnlJumpLimQtyTradesSell.Left = pnlSellUnderlyingQty.Left;
                pnlBuyMinPriceLimit.Left = pnlUnderlyingQty.Left;
                pnlSellMaxPriceLimit.Left = pnlSellUnderlyingQty.Left;

                // The grid layout manages this form's own controls; a row-size error margin of 30
                // is set before any strings are created.
                _gridLayout = new GridLayout(this);
                _gridLayout.ParentControl = this;
                _gridLayout.AreaUpdated += OnGridLayoutAreaUpdated;
                _gridLayout.RowSizeErrorMargin = 30; 

                // Column horizontal positions are computed before the control strings are built.
                UpdateColHorizontalLocation();

                // Each vertical string lists one column's panels top to bottom; the buy and sell
                // strings hold matching panels in the same order so their rows pair up.
                GridLayout.ControlString buyColumn = _gridLayout.CreateString(GridLayout.Direction.Vertical,
                    tlpBuySymbol,
                    tlpBuyQty,
                    pnlBuyFinancial,
                    pnlBuyBookDepth,
                    pnlBuyRate,
                    pnlBuyUndRate,
                    pnlBuyWorkDays,
                    pnlBuyUndWorkDays,
                    pnlBuyJumpQty,
                    pnlBuyTol,
                    pnlBuyMissLegQty,
                    pnlBuyPartialMissLegQty,
                    pnlAskPQty,
                    pnlBuyPriceLimit,
                    pnlBuyMinPriceLimit,
                    pnlBuyMaxVolumeParticipation,
                    pnlBuyUndSymbol,                    
                    flpBuyAdder,
                    pnlBuyUnderlyingAdder,
                    pnlUnderlyingQty,
                    pnlJumpLimQtyTradesBuy,
                    tlpBuySimul
                    );

                GridLayout.ControlString sellColumn = _gridLayout.CreateString(GridLayout.Direction.Vertical,
                    tlpSellSymbol,
                    tlpSellQty,
                    pnlSellFinancial,
                    pnlSellBookDepth,
                    pnlSellRate,
                    pnlSellUndRate,
                    pnlSellWorkDays,
                    pnlSellUndWorkDays,
                    pnlSellJumpQty,
                    pnlSellTol,
                    pnlSellMissLegQty,
                    pnlSellPartialMissLegQty,
                    pnlBidPQty,
                    pnlSellPriceLimit,
                    pnlSellMaxPriceLimit,
                    pnlSellMaxVolumeParticipation,
                    pnlSellUndSymbol,                    
                    flpSellAdder,
                    pnlSellUnderlyingAdder,
                    pnlSellUnderlyingQty,
                    pnlJumpLimQtyTradesSell,
                    tlpSellSimul
                    );

                // flpFormula appears in both column 3 and column 4 and, like pnlAboutStrategy and
                // flpCheckBoxes, is marked as a long control below.
                GridLayout.ControlString col3 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
                    pnlClient,
                    flpClient2,
                    pnlSpreadMethod,
                    pnlCoefficient,
                    flpCoef2,
                    flpSigmaTol2,
                    flpRevertTol,
                    flpChangeInterval,
                    flpMaxExposure,
                    flpCash,
                    pnlStopCoef,
                    flpSpreadStopInterval,
                    flpPartialQty,
                    flpMinQty,
                    flpFirstTradeAsLimPrice,
                    flpDapPriceStartGain,
                    flpDapLastPriceMaxPercentVar,
                    flpCoefWould,
                    flpSpreadCloseInterval,
                    flpSpreadCloseIncrement,
                    flpMaxReplacement,
                    pnlAboutStrategy,
                    flpFormula
                    );

                GridLayout.ControlString col4 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
                    pnlStartTime,
                    flpSuspendTime,
                    pnlEndTime,
                    pnlEndDate,
                    flpCheckBoxes,
                    flpFormula
                    );

                _gridLayout.SetLongControl(pnlAboutStrategy);
                _gridLayout.SetLongControl(flpCheckBoxes);
                _gridLayout.SetLongControl(flpFormula);
                buyColumn.Name = "Buy Column";
                sellColumn.Name = "Sell Column";
                col3.Name = "Column [3]";
                col4.Name = "Column [4]";

                // The four named vertical strings are joined left to right into one horizontal
                // string: buy, sell, column 3, column 4.
                GridLayout.ControlString columns = _gridLayout.CreateString(GridLayout.Direction.Horizontal,
                    buyColumn,
                    sellColumn,
                    col3,
                    col4
                    );

                _gridLayout.Start = 12;

                BtnHiddenControls = btnHiddenControls;

                // Features are gated by protocol version: below 46 the stop coefficient menu item
                // is disabled, below 69 the spread close interval is hidden, below 76 the suspend
                // time is hidden; for example version 70 shows the close interval but hides
                // suspend time.
                int ver = ProtocolVersion;
                if (ver < 46)
                    tsiSetStopCoefficient.Enabled = false;

                if (ver < 69)
                {
                    flpSpreadCloseInterval.Visible = false;
                    txtSpreadCloseInterval.Enabled = false;
                    lblSpreadCloseInterval.Enabled = false;
                }
                if (ver < 76)
                {
                    flpSuspendTime.Visible = false;
                    dtpSuspendTime.Enabled = false;
                    lblSuspendTime.Enabled = false;
                }
                
                // The percentual partial quantity option starts hidden, and both symbol combos
                // start disabled.
                PercentualPartialQtyVisible = false;

                cmbBuySymbol.Enabled = false;
                cmbSellSymbol.Enabled = false;

                // Coefficient-would visibility is set before AfterConstructorInit; the jump-limit,
                // price-limit and close-increment updates come after it.
                UpdateCoefWouldVisibility();

                AfterConstructorInit();

                UpdateJumpLimQtyTrades(); // after validation set up, because it sets ranges
                UpdatePriceLimitInvVisibility();
                UpdateJumpLimPrices();
                UpdateSpreadCloseIncrement();

                // Custom tab pairs chain focus from buy symbol through sell symbol, both
                // quantities, both financial boxes, client, method and coefficient to the buy book
                // depth; the later pairs link single buy controls to their sell counterparts.
                AddCustomTabPair(cmbBuySymbol, cmbSellSymbol);
                AddCustomTabPair(cmbSellSymbol, txtBuyQty);
                AddCustomTabPair(txtBuyQty, txtSellQty);
                AddCustomTabPair(txtSellQty, txtBuyFinancial);
                AddCustomTabPair(txtBuyFinancial, txtSellFinancial);
                AddCustomTabPair(txtSellFinancial, cmbClient);
                AddCustomTabPair(cmbClient, cmbMethod);
                AddCustomTabPair(cmbMethod, txtCoef);
                AddCustomTabPair(txtCoef, cmbBuyBookDepth);
                
                AddCustomTabPair(nudBuyUnderlyingQty, cmbSellBookDepth);
                AddCustomTabPair(nudJumpLimQtyTradesBuy, nudJumpLimQtyTradesSell);
                AddCustomTabPair(nudBuyMinPriceLimit, nudSellMaxPriceLimit);
                AddCustomTabPair(nudBuyPartialMissLegQty, nudSellPartialMissLegQty);
                UpdateClientLabel();
                UpdateChangeIntervalLabel();
                InitControlNames();
                InitHideableControls();
                // Linking these controls to their labels lets the error validator relate messages
                // to the label as well as the input.
                _errorValidator.AssociatedControlWithLabel(txtPartialQty, lblPartialQty);
                _errorValidator.AssociatedControlWithLabel(nudSellJumpQty, lblSellJumpQty);
                _errorValidator.AssociatedControlWithLabel(nudBuyJumpQty, lblBuyJumpQty);
                _errorValidator.AssociatedControlWithLabel(txtMaxReplacement, lblMaxReplacement);
                // The formula panel gets a fixed height of 130 here; InitAfterShown later
                // recomputes it through UpdateFormulaHeight.
                flpFormula.Height = 130;

                rtbProclaimPx.AllowDrop = false;
                // The 800-pixel height is applied only at run time, leaving the designer size
                // untouched.
                if (!DesignMode){
                    Height = 800;
                }
            }
        }

        /// <summary>
        /// The grid layout is enabled only now, before base.InitAfterShown, so layout passes start
        /// once the form is shown rather than during Init. Strategy values are requested here and
        /// answered through OnAllStrategyValueReceived. The tolerance signal and the
        /// revert-tolerance handler run again so that dependent controls match the shown state.
        /// </summary>
        public override void InitAfterShown()
        {
            _gridLayout.Enabled = true;
            base.InitAfterShown();

            RequestStrategyValues();
            UpdateFormulaHeight();
            UpdateWorkDaysVisibility();
            _updateToleranceControlsSignal.Signal();            
            chkRevertTol_CheckedChanged(null, null);
        }

        /// <summary>
        /// Returns a lock from _selfUpdate; the caller must dispose it to release the lock,
        /// typically through a using block.
        /// </summary>
        public IDisposable CreateSelfUpdateLock (){
            return _selfUpdate.CreateLock();
        }

        /// <summary>
        /// Setter only: forwards the parent form to the base class and to _utils, puts the parent's
        /// strategy control under validation and then creates the navigator; _utils must already
        /// exist, so this needs Init to have run first.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                _utils.AddValidatedControls(new Control[] { ParentFrmOrder.StrategyControl });
                CreateNavigator();
            }
        }

        #region IOrderForm Members

        /// <summary>
        /// Only symbols whose round lot differs from the user's default are written, keyed
        /// "RoundLot" plus the symbol index and formatted with the invariant culture; with a
        /// default of 100 and symbol 1 at 1, the result is {"RoundLot1": "1"}.
        /// </summary>
        public override Dictionary<string, string> TicketParams
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                int rl = Config.User.DefaultRoundLot;
                for (int i = 0; i < _utils.Symbols.Count; ++i)
                {
                    OrderFormUtils.SymbolData symbolData = _utils.Symbols[i];
                    if (symbolData.RoundLot != rl)
                        result["RoundLot" + i.ToString()] = symbolData.RoundLot.ToString(System.Globalization.CultureInfo.InvariantCulture);                    
                }

                return result;
            }
            // Reads keys RoundLot0 to RoundLot3 only, skipping missing keys and indices beyond the
            // current symbol count; each parsed lot resets that symbol's proportional quantities,
            // and a parse failure is logged without stopping the other indices.
            set
            {
                for (int i = 0; i < 4; ++i)
                {
                    string rlstr = value.Get("RoundLot" + i.ToString());
                    if (rlstr != null && _utils.Symbols.Count > i)
                    {
                        try
                        {
                            OrderFormUtils.SymbolData symbolData = _utils.Symbols[i];
                            symbolData.RoundLot = int.Parse(rlstr, System.Globalization.CultureInfo.InvariantCulture);
                            _utils.ResetProportionalQtys(symbolData);
                        }
                        catch (Exception ex)
                        {
                            LorraLin.Logging.Log.Exception("Could not parse TicketParams.RoundLot{0} with value '{1}'", ex, i, rlstr);
                        }
                    }
                }
            }
        }

        #endregion

        #region IMultiOrderForm members

        /// <summary>
        /// The assigned side list is ignored.
        /// </summary>
        public override IList<OrderSide> Sides { set { } }

        /// <summary>
        /// Supplies the default column names for the multi-edit view of this form.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol", "Coefficient" };
        }

        #endregion

        /// <summary>
        /// After the base resizing, volume participation and the DI symbol check are refreshed.
        /// </summary>
        public override void UpdateFormSize()
        {
            base.UpdateFormSize();
            UpdateVolumePartic();
            CheckDiSymbols();
        }

        #region IOrderForm Members

        /// <summary>
        /// The symbol properties read and write the combo text directly, without validation.
        /// </summary>
        internal string BuySymbol
        {
            get { return cmbBuySymbol.Text; }
            set { cmbBuySymbol.Text = value; }
        }

        internal string SellSymbol
        {
            get { return cmbSellSymbol.Text; }
            set { cmbSellSymbol.Text = value; }
        }

        /// <summary>
        /// The checkbox is shown whenever value is true but enabled only while the form is not
        /// loaded, so a loaded form keeps it visible and locked.
        /// </summary>
        internal bool BuySymbolEnableVisible
        {
            get { return chkBuySymbol.Visible; }
            set { chkBuySymbol.Enabled = value && !IsLoaded; chkBuySymbol.Visible = value; }
        }

        internal bool SellSymbolEnableVisible
        {
            get { return chkSellSymbol.Visible; }
            set { chkSellSymbol.Enabled = value && !IsLoaded; chkSellSymbol.Visible = value; }
        }

        /// <summary>
        /// When the checkbox is hidden, the label gets a 22-pixel left margin, presumably to occupy
        /// the space; when it is shown, the margin is 0.
        /// </summary>
        internal bool BuySymbolUndEnableVisible
        {
            get { return chkBuyUndSymbol.Visible; }
            set
            {
                chkBuyUndSymbol.Enabled = value && !IsLoaded;
                chkBuyUndSymbol.Visible = value;
                lblBuyUndSymbol.SetLeftMargin(value ? 0 : 22);
            }
        }

        internal bool SellSymbolUndEnableVisible
        {
            get { return chkSellUndSymbol.Visible; }
            set
            {
                chkSellUndSymbol.Enabled = value && !IsLoaded;
                chkSellUndSymbol.Visible = value;
                lblSellUndSymbol.SetLeftMargin(value ? 0 : 22);
            }
        }

        /// <summary>
        /// Known instruments are classified by market segment, where EQUITY, ETF and EQUITY_F count
        /// as stock. Without DataManager info, an Unknown symbol type yields true, so an
        /// unrecognized symbol reads as stock, option and future at once in these properties;
        /// otherwise Utils.IsStock decides from the combo's type.
        /// </summary>
        internal bool BuyIsStock
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbBuySymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.EQUITY || symbol.MarketSegment == MarketSegmentEF.ETF || symbol.MarketSegment == MarketSegmentEF.EQUITY_F;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsStock(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Same rules as BuyIsStock, applied to the sell symbol combo.
        /// </summary>
        internal bool SellIsStock
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbSellSymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.EQUITY || symbol.MarketSegment == MarketSegmentEF.ETF || symbol.MarketSegment == MarketSegmentEF.EQUITY_F;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsStock(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// OPTION and FOPTION segments both count as options, so an option on a future is an option
        /// here but not a future in BuyIsFuture.
        /// </summary>
        internal bool BuyIsOption
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbBuySymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.OPTION || symbol.MarketSegment == MarketSegmentEF.FOPTION;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsOption(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Same rules as BuyIsOption, applied to the sell symbol combo.
        /// </summary>
        internal bool SellIsOption
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbSellSymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.OPTION || symbol.MarketSegment == MarketSegmentEF.FOPTION;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsOption(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Only the FUTURE segment counts; the Unknown fallback to true and the Utils.IsFuture
        /// check follow the same pattern as the stock and option properties.
        /// </summary>
        internal bool BuyIsFuture
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbBuySymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.FUTURE;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFuture(cmbBuySymbol.SymbolType);
            }
        }
        /// <summary>
        /// Same rules as BuyIsFuture, applied to the sell symbol combo.
        /// </summary>
        internal bool SellIsFuture
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbSellSymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.FUTURE;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFuture(cmbSellSymbol.SymbolType);
            }
        }
        /// <summary>
        /// Narrower than BuyIsOption: only the FOPTION segment matches, with the same
        /// Unknown-means-true fallback.
        /// </summary>
        internal bool BuyIsFOption
        {
            get
            {
                var symbol = DataManager.GetInfo(cmbBuySymbol.Text);
                if (symbol != null)
                    return symbol.MarketSegment == MarketSegmentEF.FOPTION;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFOption(cmbBuySymbol.SymbolType);
            }
        }

        #endregion

    }
}
