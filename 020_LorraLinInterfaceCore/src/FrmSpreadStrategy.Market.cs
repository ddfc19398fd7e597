/*
 * Builds and drives the two-leg market spread order form, where one leg is sold and the other
 * bought. The constructor wires shared validators, a TimeUpdate helper and an OrderFormUtils
 * helper to each buy/sell control pair, and it must run in that order because each helper is
 * handed the ones built before it. The classification properties look up the typed symbol in
 * DataManager first and fall back to the combo's SymbolType when no info exists. The IOrderForm
 * members always list the sell leg first and the buy leg second. NewVirtualOrder re-enables the
 * symbol combos and resets the helpers for a fresh order.
 */
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Fix;
using IxnoZa.Structures;
using Telerik.WinControls.UI;
using DockStyle = System.Windows.Forms.DockStyle;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
    {
        private IxnoZa.Structures.VirtualOrder _loadedVirtualOrder;
        private bool _hasLargerLot;
        private bool _longSymbolIsSell;
        private bool _revertDisabled;
        private TimeUpdate _timeUpdate;
        private TextBox _txtAutoQtyCalculation;

        SpreadStrategy _strat = null;
        private GridLayout _gridLayout;
        private GridLayout.ControlString _cs0;
        private GridLayout.ControlString _cs1;
        private GridLayout.ControlString _cs2;
        private GridLayout.ControlString _cs3;
        private string _reversionGain;
        /// <summary>
        /// Fixed warning texts held as per-instance readonly strings rather than constants.
        /// </summary>
        private readonly string QTY_PROPORTIONS_WARNING = "Qty Proportions";
        private readonly string PRICES_NOT_OBTAINED_WARNING = "Prices not obtained";
        private readonly string COEFFICIENT_INTO_MARKET_WARNING = "Spread Coefficient into Market";
        private readonly string COEFFICIENT_OUTOF_MARKET_WARNING = "Spread Coefficient out of Market";
        private readonly string BUY_SELL_TOLL_TOO_HIGH = "Buy/sell toll is above maximum threshold";
        private BoolLock _selfUpdate = new BoolLock();
        private bool _suspendTimeVisible = true;
        private bool _revertInfoVisible = true;
        private string _buySymbol;
        private string _sellSymbol;
        /// <summary>
        /// Starts as NaN, so every comparison against it is false until a real coefficient is
        /// stored.
        /// </summary>
        private double _coef = Double.NaN;
        private List<UcSymbolList.LegControls> _changeToLegs;
        private LorraLin.Common.UI.UiSignal _updateEstCoefSignal;
        private LorraLin.Common.UI.UiSignal _updateFormSize;
        private UiStrategy _lastSetUiStrategy;
        private IxnoZa.Structures.OrderSide _entrySide0;
        private IxnoZa.Structures.OrderSide _entrySide1;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer controls come in buy/sell twins (panel, options button, label, input, color
        /// label); the constructor configures each twin against its own side's symbol combo.
        /// </summary>
        private System.Windows.Forms.Panel pnlSellRate;
        private System.Windows.Forms.Button btnSellRateOptions;
        private System.Windows.Forms.Label lblSellRate;
        private System.Windows.Forms.TextBox txtSellRate;
        private System.Windows.Forms.Label lblSellYearRateColor;
        private System.Windows.Forms.Label lblSellRateSource;
        private System.Windows.Forms.Panel pnlBuyRate;
        private System.Windows.Forms.Button btnBuyRateOptions;
        private System.Windows.Forms.Label lblBuyRate;
        private System.Windows.Forms.TextBox txtBuyRate;
        private System.Windows.Forms.Label lblBuyRateColor;
        private System.Windows.Forms.Label lblBuyRateSource;
        private System.Windows.Forms.Panel pnlSellWorkDays;
        private System.Windows.Forms.Button btnSellWorkDaysOptions;
        private System.Windows.Forms.Label lblSellWorkDays;
        private System.Windows.Forms.NumericUpDown nudSellWorkDays;
        private System.Windows.Forms.CheckBox chkSellAutoWorkDays;
        private System.Windows.Forms.Label lblSellWorkDaysColor;
        private System.Windows.Forms.Button btnSellCalendar;
        private System.Windows.Forms.Panel pnlBuyWorkDays;
        private System.Windows.Forms.Button btnBuyWorkDaysOptions;
        private System.Windows.Forms.Label lblBuyWorkDays;
        private System.Windows.Forms.NumericUpDown nudBuyWorkDays;
        private System.Windows.Forms.CheckBox chkBuyAutoWorkDays;
        private System.Windows.Forms.Button btnBuyCalendar;
        private System.Windows.Forms.Label lblBuyWorkDaysColor;
        private System.Windows.Forms.Panel pnlSellJumpQty;
        private System.Windows.Forms.Button btnSellJumpQtyOptions;
        private System.Windows.Forms.Label lblSellJumpQty;
        private System.Windows.Forms.NumericUpDown nudSellJumpQty;
        private System.Windows.Forms.Label lblSellJumpQtyColor;
        private System.Windows.Forms.Panel pnlBuyJumpQty;
        private System.Windows.Forms.Button btnBuyJumpQtyOptions;
        private System.Windows.Forms.Label lblBuyJumpQty;
        private System.Windows.Forms.NumericUpDown nudBuyJumpQty;
        private System.Windows.Forms.Label lblBuyJumpQtyColor;
        private System.Windows.Forms.Panel pnlSellTol;
        private System.Windows.Forms.Label lblSellTol;
        private System.Windows.Forms.Button btnSellTolOptions;
        private System.Windows.Forms.NumericUpDown nudSellTol;
        private System.Windows.Forms.Label lblSellTolColor;
        private System.Windows.Forms.Panel pnlSellMissLegQty;
        private System.Windows.Forms.Label lblSellMissLegQty;
        private System.Windows.Forms.Button btnSellMissLegQtyOptions;
        private System.Windows.Forms.NumericUpDown nudSellMissLegQty;
        private System.Windows.Forms.Label lblSellMissLegQtyColor;
        private System.Windows.Forms.Panel pnlBuyTol;
        private System.Windows.Forms.Label lblBuyTol;
        private System.Windows.Forms.Button btnBuyTolOptions;
        private System.Windows.Forms.Label lblBuyTolColor;
        private System.Windows.Forms.NumericUpDown nudBuyTol;
        private System.Windows.Forms.Panel pnlBuyMissLegQty;
        private System.Windows.Forms.Label lblBuyMissLegQty;
        private System.Windows.Forms.Button btnBuyMissLegQtyOptions;
        private System.Windows.Forms.Label lblBuyMissLegQtyColor;
        private System.Windows.Forms.NumericUpDown nudBuyMissLegQty;
        private System.Windows.Forms.Panel pnlSellPartialMissLegQty;
        private System.Windows.Forms.Label lblSellPartialMissLegQty;
        private System.Windows.Forms.Button btnSellPartialMissLegQtyOptions;
        private System.Windows.Forms.NumericUpDown nudSellPartialMissLegQty;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlBuyPartialMissLegQty;
        private System.Windows.Forms.Label lblBuyPartialMissLegQty;
        private System.Windows.Forms.Button btnBuyPartialMissLegQtyOptions;
        private System.Windows.Forms.NumericUpDown nudBuyPartialMissLegQty;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tlpSellSymbol;
        private System.Windows.Forms.Label lblSellSymbol;
        private System.Windows.Forms.Label lblSellSymbolColor;
        private CmbSymbolWithType cmbSellSymbol;
        private System.Windows.Forms.TableLayoutPanel tlpBuySymbol;
        private System.Windows.Forms.Label lblBuySymbolColor;
        private System.Windows.Forms.Label lblBuySymbol;
        private CmbSymbolWithType cmbBuySymbol;
        private System.Windows.Forms.Panel pnlClient;
        private System.Windows.Forms.ComboBox cmbClient;
        private System.Windows.Forms.Label lblClient;
        private System.Windows.Forms.FlowLayoutPanel flpSpreadCloseInterval;
        private System.Windows.Forms.Label lblSpreadCloseInterval;
        private System.Windows.Forms.Button btnSpreadCloseIntervalOptions;
        private System.Windows.Forms.TextBox txtSpreadCloseInterval;
        private System.Windows.Forms.FlowLayoutPanel flpMaxReplacement;
        private System.Windows.Forms.Label lblMaxReplacement;
        private System.Windows.Forms.Button btnMaxReplacementOptions;
        private System.Windows.Forms.TextBox txtMaxReplacement;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flpSuspendTime;
        private System.Windows.Forms.Label lblSuspendTime;
        private System.Windows.Forms.Button btnSuspendTimeOptions;
        private System.Windows.Forms.DateTimePicker dtpSuspendTime;
        private System.Windows.Forms.Panel pnlEndTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.CheckBox chkEndTime;
        private System.Windows.Forms.Panel pnlStartTime;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.CheckBox chkUseExecutionStartTime;
        private UcSymbolList ucSymbolList;
        private System.Windows.Forms.FlowLayoutPanel flpMaxExposure;
        private System.Windows.Forms.Label lblMaxExposure;
        private System.Windows.Forms.Button btnCoef2;
        private System.Windows.Forms.TextBox txtMaxExposure;
        private System.Windows.Forms.CheckBox chkIgnoreTunnel;
        private System.Windows.Forms.CheckBox chkExecOnlyOnPrice;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FlowLayoutPanel flpCheckBoxes;
        private System.Windows.Forms.Panel pnlSellDivisionTol;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblSellDivisionTol;
        private System.Windows.Forms.TextBox txtSellDivisionTol;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel pnlBuyDivisionTol;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lblBuyDivisionTol;
        private System.Windows.Forms.TextBox txtBuyDivisionTol;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel tlpSellQty;
        private System.Windows.Forms.Label lblSellQty;
        private System.Windows.Forms.TextBox txtSellQty;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel tlpBuyQty;
        private System.Windows.Forms.Label lblBuyQty;
        private System.Windows.Forms.TextBox txtBuyQty;
        private System.Windows.Forms.Label label11;

        public FrmSpreadMarket(IRegistry context)
            : base(context)
        {
            // Must run first: every control field used below stays null until the designer code
            // creates it.
            InitializeComponent();

            // Errors and warnings use separate validators, each backed by its own ErrorProvider,
            // so a warning icon never blocks like an error does; both share the injected format
            // provider so numbers parse in the same culture as the text boxes.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = ip.Get<System.IFormatProvider>();
            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = ip.Get<System.IFormatProvider>();
            // TimeUpdate gets the error validator and all three pickers before Update() is called,
            // so the first refresh sees every control it manages.
            _timeUpdate = new TimeUpdate(ip);

            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
            _timeUpdate.DtpStartTime = dtpStartTime;
            _timeUpdate.DtpSuspendTime = dtpSuspendTime;
            _timeUpdate.ErrorProvider = errorProvider;            
            _timeUpdate.TimeSource = ip.Get<ITimeSource>();
            _timeUpdate.SetLblStartTime(lblStartTime, false);
            _timeUpdate.Update();

            // Utils is initialized with the validators and _timeUpdate built above, so those must
            // exist first; it is then published through OrderUtils.
            _utils = new OrderFormUtils();
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            _utils.WarningProvider = warningProvider;
            _utils.WarningValidator = _warningValidator;
            OrderUtils = _utils;

            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
            // The trailing indexes give sell 0 and buy 1, matching the sell-first order used by
            // IOrderForm.Symbols and SymbolTypes.
            _utils.ConfigureSymbolCtrl(this.cmbBuySymbol, false, 1);
            _utils.ConfigureSymbolCtrl(this.cmbSellSymbol, false, 0);
                        
            // Validation options are flags combined with bitwise OR; each quantity box is checked
            // for round lot, allowed min/max and a value above zero against its own side's symbol.
            _utils.ConfigureProportionalQtyCtrl(txtBuyQty, this.cmbBuySymbol, OrderFormUtils.ValidationOptions.RoundLot | OrderFormUtils.ValidationOptions.MaxMinAllowed | OrderFormUtils.ValidationOptions.ValueGreaterZero);
            _utils.ConfigureProportionalQtyCtrl(txtSellQty, this.cmbSellSymbol, OrderFormUtils.ValidationOptions.RoundLot | OrderFormUtils.ValidationOptions.MaxMinAllowed| OrderFormUtils.ValidationOptions.ValueGreaterZero);
            _utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.ValueGreaterZero | OrderFormUtils.ValidationOptions.MaxMinAllowed);
            // Work days are tied to each side's symbol and its auto checkbox, so the buy and sell
            // legs can differ.
            _utils.ConfigureWorkDaysCtrl(nudBuyWorkDays, lblBuyWorkDays, cmbBuySymbol, chkBuyAutoWorkDays, true);
            _utils.ConfigureWorkDaysCtrl(nudSellWorkDays, lblSellWorkDays, cmbSellSymbol, chkSellAutoWorkDays, true);
            _utils.ConfigurePriceCtrl(txtSpreadCloseInterval, false);
            _utils.ConfigureRateCtrl(txtBuyRate, cmbBuySymbol, this.lblBuyRateSource);
            _utils.ConfigureRateCtrl(txtSellRate, cmbSellSymbol, this.lblSellRateSource);

            // Full and partial miss-leg quantities are validated per side against that side's
            // symbol, with the same greater-than-zero and min/max rules.
            _utils.ConfigureQtyCtrl(nudBuyMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.ValueGreaterZero | OrderFormUtils.ValidationOptions.MaxMinAllowed);
            _utils.ConfigureQtyCtrl(nudSellMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.ValueGreaterZero | OrderFormUtils.ValidationOptions.MaxMinAllowed);
            _utils.ConfigureQtyCtrl(nudBuyPartialMissLegQty, cmbBuySymbol, OrderFormUtils.ValidationOptions.ValueGreaterZero | OrderFormUtils.ValidationOptions.MaxMinAllowed);
            _utils.ConfigureQtyCtrl(nudSellPartialMissLegQty, cmbSellSymbol, OrderFormUtils.ValidationOptions.ValueGreaterZero | OrderFormUtils.ValidationOptions.MaxMinAllowed);
            _utils.ConfigureJumpQtyCtrl(nudBuyJumpQty, cmbBuySymbol, true);
            _utils.ConfigureJumpQtyCtrl(nudSellJumpQty, cmbSellSymbol, true);
            // Tolerances are configured as price controls of their own leg's symbol.
            _utils.ConfigurePriceCtrl(nudBuyTol, cmbBuySymbol, false);
            _utils.ConfigurePriceCtrl(nudSellTol, cmbSellSymbol, false);

            // These handlers run in addition to whatever validation the utils configured above for
            // the same boxes.
            txtBuyQty.Validating += txtBuyQty_Validating;
            txtSellQty.Validating += txtSellQty_Validating;

            _utils.ToolTip = toolTip;

            // Registers the inputs that take part in the utils validation pass; an input left out
            // of this list is not included in it.
            _utils.AddValidatedControls(cmbBuySymbol, cmbSellSymbol, txtSellQty, txtBuyQty, cmbClient, txtMaxReplacement, 
                txtBuyRate, txtSellRate, nudBuyWorkDays, nudSellWorkDays,
                dtpStartTime, dtpEndTime, nudSellJumpQty, nudBuyJumpQty, nudBuyMissLegQty, nudSellMissLegQty, nudBuyTol, nudSellTol, nudBuyPartialMissLegQty, nudSellPartialMissLegQty, 
                txtMaxExposure, ucSymbolList, txtSpreadCloseInterval, txtSellDivisionTol, txtBuyDivisionTol);

            // Dont want to show BVSP indices in Market Spread combos
            OrderFormUtils.SymbolTypeListOptions symbolTypeListOptions = new OrderFormUtils.SymbolTypeListOptions { ListBvspIndices = false };
            this.cmbBuySymbol.SymbolTypeOptions = symbolTypeListOptions;
            this.cmbSellSymbol.SymbolTypeOptions = symbolTypeListOptions;

            // Assigned only after _utils is fully initialized, closing the two-way link between
            // TimeUpdate and the utils.
            _timeUpdate.OrderFormUtils = _utils;
            InitGridLayout();
            InitControlNames();
            // Both symbol combos start disabled; NewVirtualOrder enables them unless the parent
            // form lists them as disabled.
            this.cmbBuySymbol.Enabled = false;
            this.cmbSellSymbol.Enabled = false;
            AfterConstructorInit();
            // Partial miss-leg quantities from the symbol list are routed through
            // ValidatePartialQtys.
            ucSymbolList.PartialQtyValidate += ValidatePartialQtys;
            // The tab chain runs buy symbol, sell symbol, buy qty, sell qty, client, max exposure,
            // buy partial qty, sell partial qty.
            AddCustomTabPair(this.cmbBuySymbol, this.cmbSellSymbol);
            AddCustomTabPair(this.cmbSellSymbol, this.txtBuyQty);
            AddCustomTabPair(this.txtBuyQty, this.txtSellQty);
            AddCustomTabPair(this.txtSellQty, this.cmbClient);
            AddCustomTabPair(cmbClient, this.txtMaxExposure);
            AddCustomTabPair(txtMaxExposure, this.nudBuyPartialMissLegQty);
            AddCustomTabPair(nudBuyPartialMissLegQty, this.nudSellPartialMissLegQty);

            // Masks add thousands separators with the same format provider that SellQty and BuyQty
            // parse with, so displayed and parsed numbers agree.
            System.IFormatProvider format = ip.Get<System.IFormatProvider>();
            ThousandsSepInputMaskHandler thousandsHandler = new ThousandsSepInputMaskHandler(format);
            var inp01 = new InputMask(new TextBoxTextControl(txtSpreadCloseInterval), thousandsHandler);
            var inp02 = new InputMask(new TextBoxTextControl(txtMaxExposure), thousandsHandler);
            var inp03 = new InputMask(new TextBoxTextControl(txtSellDivisionTol), thousandsHandler);
            var inp04 = new InputMask(new TextBoxTextControl(txtBuyDivisionTol), thousandsHandler);
        }

        #region Properties

        /// <summary>
        /// Parses with AllowThousands only. For a provider whose group separator is '.', "1.000"
        /// yields 1000, while "-5", " 5" or a decimal value fail and yield 0. Empty text also
        /// yields 0, so callers cannot tell invalid input from zero.
        /// </summary>
        protected long SellQty 
        {
            get
            {
                var format = ip.Get<System.IFormatProvider>();
                long sellQty = 0;
                if (long.TryParse(txtSellQty.Text, NumberStyles.AllowThousands, format, out sellQty))
                    return sellQty;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same parsing rules as SellQty, applied to the buy quantity box.
        /// </summary>
        protected long BuyQty
        {
            get
            {
                var format = ip.Get<System.IFormatProvider>();
                long buyQty = 0;
                if (long.TryParse(txtBuyQty.Text, NumberStyles.AllowThousands, format, out buyQty))
                    return buyQty;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Always Market, whatever the legs are.
        /// </summary>
        internal IxnoZa.Structures.SpreadMethod Method { get { return SpreadMethod.Market; } }

        /// <summary>
        /// When DataManager knows the symbol, only its market segment decides, using three
        /// segments. Without info, an Unknown symbol type returns true, so an unresolved symbol is
        /// not excluded by this check; otherwise the type decides.
        /// </summary>
        internal bool BuyIsStock
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BovespaAVista ||
                        info.MarketSegment == MarketSegmentEF.BovespaLoteFracionario ||
                        info.MarketSegment == MarketSegmentEF.CCEEA;

                // An Unknown type makes every stock/option/future/FOption/Bvsp check return true,
                // so a symbol whose type is not resolved yet passes all of them at once.
                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsStock(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Mirror of BuyIsStock for the sell combo.
        /// </summary>
        internal bool SellIsStock
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BovespaAVista ||
                        info.MarketSegment == MarketSegmentEF.BovespaLoteFracionario ||
                        info.MarketSegment == MarketSegmentEF.CCEEA;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsStock(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Both the Bovespa and BMF option segments count, so any symbol for which BuyIsFOption is
        /// true is also an option here.
        /// </summary>
        internal bool BuyIsOption
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BovespaOpcoes
                        || info.MarketSegment == MarketSegmentEF.BMFOpcoes;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsOption(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Mirror of BuyIsOption for the sell combo.
        /// </summary>
        internal bool SellIsOption
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BovespaOpcoes
                        || info.MarketSegment == MarketSegmentEF.BMFOpcoes;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsOption(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Only the BMFFinanceiro segment counts as a future when info exists.
        /// </summary>
        internal bool BuyIsFuture
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BMFFinanceiro;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFuture(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Mirror of BuyIsFuture for the sell combo.
        /// </summary>
        internal bool SellIsFuture
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BMFFinanceiro;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFuture(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Narrower than BuyIsOption: only the BMF option segment qualifies.
        /// </summary>
        internal bool BuyIsFOption
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BMFOpcoes;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFOption(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Mirror of BuyIsFOption for the sell combo.
        /// </summary>
        internal bool SellIsFOption
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.MarketSegment == MarketSegmentEF.BMFOpcoes;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsFOption(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Uses the exchange instead of the market segment, so any segment listed on Bovespa
        /// qualifies.
        /// </summary>
        internal bool BuyIsBvsp
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.Exchange == Exchange.Bovespa;

                if (cmbBuySymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsBvsp(cmbBuySymbol.SymbolType);
            }
        }

        /// <summary>
        /// Mirror of BuyIsBvsp for the sell combo.
        /// </summary>
        internal bool SellIsBvsp
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.Exchange == Exchange.Bovespa;

                if (cmbSellSymbol.SymbolType == SymbolType.Unknown)
                    return true;

                return Utils.IsBvsp(cmbSellSymbol.SymbolType);
            }
        }

        /// <summary>
        /// Unlike the other checks, Unknown is not short-circuited to true, so an unresolved symbol
        /// reads as not an index. Info only accepts the BVSPIndex subtype, while the type fallback
        /// also accepts BmfIndexFut.
        /// </summary>
        internal bool BuyIsIndex
        {
            get
            {
                var info = DataManager.GetInfo(cmbBuySymbol.Text);
                if (info != null)
                    return info.SecuritySubType == EFSecuritySubType.BVSPIndex;

                var symbolType = cmbBuySymbol.SymbolType;
                return symbolType == SymbolType.BvspIndex || symbolType == SymbolType.BmfIndexFut;
            }
        }

        /// <summary>
        /// Mirror of BuyIsIndex for the sell combo.
        /// </summary>
        internal bool SellIsIndex
        {
            get
            {
                var info = DataManager.GetInfo(cmbSellSymbol.Text);
                if (info != null)
                    return info.SecuritySubType == EFSecuritySubType.BVSPIndex;

                var symbolType = cmbSellSymbol.SymbolType;
                return symbolType == SymbolType.BvspIndex || symbolType == SymbolType.BmfIndexFut;
            }
        }

        /// <summary>
        /// Always returns exactly two entries, even when a combo is empty.
        /// </summary>
        IEnumerable<string> IOrderForm.Symbols
        {
            get
            {
                // Sell symbol is the first.
                return new[] { cmbSellSymbol.Text, cmbBuySymbol.Text };
            }
            // With a single value only the sell combo changes, and extra values are ignored.
            // Count() and ElementAt walk the sequence again on each call, so a lazy sequence is
            // evaluated more than once.
            set
            {
                // Sell symbol is the first.
                if (value.Count() >= 1)
                    cmbSellSymbol.Text = value.ElementAt(0);

                if (value.Count() >= 2)
                    cmbBuySymbol.Text = value.ElementAt(1);
            }
        }

        /// <summary>
        /// Same sell-then-buy order as Symbols; a shorter list in the setter leaves the buy type
        /// untouched.
        /// </summary>
        List<SymbolType> IOrderForm.SymbolTypes
        {
            get
            {
                List<SymbolType> types = new List<SymbolType>(2);

                // Sell side is first.
                types.Add(cmbSellSymbol.SymbolType);
                types.Add(cmbBuySymbol.SymbolType);

                return types;
            }
            set
            {
                // Sell side is first.
                if (value.Count >= 1)
                    cmbSellSymbol.SymbolType = value[0];

                if (value.Count >= 2)
                    cmbBuySymbol.SymbolType = value[1];
            }
        }

        /// <summary>
        /// Each entry is the symbol text followed by the localized side word, sell leg first.
        /// </summary>
        IEnumerable<string> IOrderForm.LegsDescription
        {
            get
            {
                return new[]
                    { 
                        string.Format("{0} {1}", cmbSellSymbol.Text, Resources.Sell1),
                        string.Format("{0} {1}", cmbBuySymbol.Text, Resources.Buy1)
                    };
            }
        }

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
        /// The segment is resolved from both the text and the symbol type, so it still yields a
        /// value when the symbol has no DataManager info.
        /// </summary>
        internal IxnoZa.Structures.MarketSegmentEF BuySegment
        {
            get { return GetSegment(cmbBuySymbol.Text, cmbBuySymbol.SymbolType); }
        }

        internal IxnoZa.Structures.MarketSegmentEF SellSegment
        {
            get { return GetSegment(cmbSellSymbol.Text, cmbSellSymbol.SymbolType); }
        }

        /// <summary>
        /// Can be null when DataManager has no info for the text, which is the case the Is*
        /// properties fall back from.
        /// </summary>
        internal IxnoZa.Structures.StockInfo BuyInfo
        {
            get { return DataManager.GetInfo(cmbBuySymbol.Text); }
        }

        internal IxnoZa.Structures.StockInfo SellInfo
        {
            get { return DataManager.GetInfo(cmbSellSymbol.Text); }
        }

        /// <summary>
        /// The getter reads only the picker, while the setter toggles the label, checkbox and
        /// picker together.
        /// </summary>
        internal bool StartTimeEnabled
        {
            get { return dtpStartTime.Enabled; }
            set 
            {
                this.lblStartTime.Enabled  = value;
                this.chkUseExecutionStartTime.Enabled = value;
                this.dtpStartTime.Enabled = value;
            }
        }

        /// <summary>
        /// Reports true if either the end picker or the until-end-of-day checkbox is enabled.
        /// </summary>
        internal bool EndTimeEnabled
        {
            get { return dtpEndTime.Enabled || chkEndTime.Enabled; }
            set 
            {
                this.dtpEndTime.Enabled = value;
                this.chkEndTime.Enabled = value;
            }
        }
        #endregion

        /// <summary>
        /// Prepares the form for a new order. Strategy values are checked first, then the symbol
        /// combos are enabled, then the helpers are reset, and the work-day controls refresh after
        /// the utils reset.
        /// </summary>
        void IOrderForm.NewVirtualOrder()
        {
            CheckRequestStrategyValues();
            Log.Trace("FrmSpreadMaker.IOrderForm.NewVirtualOrder()");
            // The keys "BuySymbol" and "SellSymbol" in the parent's DisabledControls keep the
            // matching combo locked for the new order.
            if (!ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol"))
            {
                this.cmbBuySymbol.Enabled = true;
            }
            if (!ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol"))
            {
                this.cmbSellSymbol.Enabled = true;
            }
            // Focus lands on the buy symbol, which is also where the custom tab chain starts.
            FocusFirstControlOnActivate(cmbBuySymbol);
            _utils.NewVirtualOrder();
            // Runs after _utils.NewVirtualOrder so the work-day controls reflect the state that
            // call leaves behind.
            UpdateBuyWorkDaysControls();
            UpdateSellWorkDaysControls();
            _timeUpdate.OnNew();
            // New symbol-list rows scroll into view, and the list resizes to its current content.
            ucSymbolList.ScrollDownOnNewLine = true;
            ucSymbolList.UpdateSize();
        }
    }
}
