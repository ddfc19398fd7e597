/*
 * Holds the fields of a Windows Forms order form built on FrmStrategyBase and IOrderForm, with no
 * methods of its own. The fields cover one constant string and the working state for a two-sided
 * buy and sell order: symbols, entry sides, a ratio, a strategy object and an execution list. They
 * also hold the pieces of a displayed formula, UI signals, fifty HiddeableControl wrappers and the
 * form's controls. Most controls come as mirrored Buy and Sell sets. Only _hasLargerLot has an
 * initializer, so every field starts at its type's default, which is null for references, until
 * something assigns it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        #region Constants

        /// <summary>
        /// As a private const, it is readable only inside this class and its value is fixed at
        /// compile time. Its suffix matches the _financialLimitHc field in the Hideable Controls
        /// region.
        /// </summary>
        private const string FINANCIAL_LIM_HC = "FinancialLimit";

        #endregion

        #region Fields

        private TimeUpdate _timeUpdate;

        /// <summary>
        /// Current loaded VirtualOrder on the current Strategy.
        /// </summary>
        private IxnoZa.Structures.VirtualOrder _loadedVirtualOrder;

        /// <summary>
        /// Fields from here on have no access modifier, so in a C# class they are private, like the
        /// explicitly private ones above.
        /// </summary>
        GridLayout _gridLayout;

        /// <summary>
        /// These names match the Label controls lblBuyEstimatedQty1 and lblSellEstimatedQty1. The
        /// 0-suffixed estimate labels, lblBuyEstimatedQty0 and lblSellEstimatedQty0, have no
        /// LabelLink field.
        /// </summary>
        LabelLink _buyEstimatedQty1LabelLink;
        LabelLink _sellEstimatedQty1LabelLink;

        /// <summary>
        /// These three TextBox fields sit among the working state rather than in the Controls
        /// region. Nothing here creates them, so they stay null until assigned.
        /// </summary>
        TextBox _txtSide1;
        TextBox _txtSide2;
        TextBox _txtAutoQtyCalculation;
        /// <summary>
        /// Plain strings stored apart from the cmbBuySymbol and cmbSellSymbol selectors. The stored
        /// symbol and the selector's current choice can therefore differ until one is copied into
        /// the other.
        /// </summary>
        string _buySymbol;
        string _sellSymbol;

        /// <summary>
        /// Starts false, which a bool field would hold by default anyway, so the initializer makes
        /// no difference at run time.
        /// </summary>
        bool _hasLargerLot = false;
        /// <summary>
        /// Two entry sides suffixed 0 and 1, not named buy and sell like most fields here.
        /// OrderSide is used again for _skewStockSide below.
        /// </summary>
        IxnoZa.Structures.OrderSide _entrySide0;
        IxnoZa.Structures.OrderSide _entrySide1;

        /// <summary>
        /// _strat, _resultingExecs, _buySellRatio and _formulaFeedback hold working values rather
        /// than controls. _buySellRatio is a double, so any ratio stored there carries binary
        /// rounding; for example, 1.0 / 3 is not held exactly.
        /// </summary>
        SpreadStrategy _strat;
        ExecutionList _resultingExecs;
        double _buySellRatio;
        string _formulaFeedback;
        IxnoZa.Structures.OrderSide _skewStockSide;

        /// <summary>
        /// A second strategy reference typed as UiStrategy, kept separately from _strat, which is
        /// typed as SpreadStrategy.
        /// </summary>
        UiStrategy _lastSetUiStrategy;

        /// <summary>
        /// Held as text, so any arithmetic on it needs a parse that can fail on blank or
        /// non-numeric content.
        /// </summary>
        string _reversionGain;

        /// <summary>
        /// Thirteen formula items: two DetailsStringFormulaItem, two ComboBoxFormulaItem and nine
        /// LabelFormulaItem. The A and B sets mirror each other, each with a price item, a
        /// multiplier item, a prefix and a multiplier prefix. _formulaSufix, the two equal items,
        /// _mrktDiffFormula and _operationFormula have no A/B counterpart.
        /// </summary>
        DetailsStringFormulaItem _aPriceFormula;
        DetailsStringFormulaItem _bPriceFormula;
        ComboBoxFormulaItem _aMultFormula;
        ComboBoxFormulaItem _bMultFormula;
        LabelFormulaItem _aFormulaPrefix;
        LabelFormulaItem _bFormulaPrefix;
        LabelFormulaItem _aFormulaMultPrefix;
        LabelFormulaItem _bFormulaMultPrefix;
        LabelFormulaItem _formulaSufix;
        LabelFormulaItem _equal0Formula;
        LabelFormulaItem _equal1Formula;
        LabelFormulaItem _mrktDiffFormula;
        LabelFormulaItem _operationFormula;

        /// <summary>
        /// This name spells agress, as do _agressiveProclaimHc and lblAgressiveCoef.
        /// chkAggressiveProclaim and btnAggressiveProclaim spell aggress, so a rename needs a
        /// search for both spellings.
        /// </summary>
        BlinkingForeColor _agressPercCoefBlinkingForeColor;

        /// <summary>
        /// One UiMultiSignal plus four UiSignal fields, named for what they update: the current
        /// spread label, the calculations, work-days visibility and the tolerance controls.
        /// </summary>
        UiMultiSignal _uiMultiSignal;
        UiSignal _updateCurSpreadLabel;
        UiSignal _updateCalcsSignal;
        UiSignal _updateWorkDaysVisibilitySignal;
        UiSignal _updateToleranceControlsSignal;
        #endregion

        #region Hideable Controls

        /// <summary>
        /// Fifty HiddeableControl fields in all, each with an Hc suffix. Many share a stem with an
        /// options button in the Controls region, for example _maxReplacementHc with
        /// btnMaxReplacementOptions, which helps locate the controls each wrapper concerns.
        /// </summary>
        HiddeableControl _financialLimitHc;
        HiddeableControl _gainLossHc;
        HiddeableControl _maxReplacementHc;
        HiddeableControl _suspendTimeHc;
        HiddeableControl _pxTolHc;
        HiddeableControl _maxVolumeParticipationHc;
        HiddeableControl _invertHc;
        HiddeableControl _compensateCoefHc;
        HiddeableControl _addDirectsHc;
        HiddeableControl _respectBookDepthHc;
        HiddeableControl _spreadCloseIntervalHc;
        HiddeableControl _spreadCloseIncrementHc;
        HiddeableControl _coefWouldHc;
        HiddeableControl _priceLimitHc;
        /// <summary>
        /// The Inv suffix sets it apart from _priceLimitHc. The Controls region has two price-limit
        /// sets: nudBuyPriceLimit with nudSellPriceLimit, and nudBuyMinPriceLimit with
        /// nudSellMaxPriceLimit.
        /// </summary>
        HiddeableControl _priceLimitHcInv;
        HiddeableControl _missLegQtyHc;
        HiddeableControl _ignoredQtyHc;
        HiddeableControl _spreadMethodHc;
        HiddeableControl _undSymbolHc;
        HiddeableControl _pxAdderHc;
        HiddeableControl _pxUnderlyingAdderHc;
        HiddeableControl _rateHc;
        HiddeableControl _undRateHc;
        HiddeableControl _workDaysHc;
        HiddeableControl _undWorkDaysHc;
        HiddeableControl _proclaimHc;
        HiddeableControl _execOnlyOnPriceHc;
        HiddeableControl _onlyTopOfferHc;
        HiddeableControl _followProclaimHc;
        HiddeableControl _useLargerLotMarginHc;
        HiddeableControl _proclaimExtraOrderHc;
        HiddeableControl _keepExtraOrderHc;
        HiddeableControl _notCancelProclaimOfferHc;
        HiddeableControl _firstTradeAsLimPriceHc;
        HiddeableControl _minQtyHc;
        /// <summary>
        /// Spelled Efafect, matching btnSpreadTwapEfafectOptions but not chkSpreadTwapEffect, so
        /// searching for one spelling misses the other.
        /// </summary>
        HiddeableControl _spreadTwapEfafectHc;
        HiddeableControl _maintainPriceHc;
        HiddeableControl _ignoreTunnelHc;
        HiddeableControl _agressiveProclaimHc;
        HiddeableControl _jumpLimPricesHc;
        HiddeableControl _jumpLimQtyTradesHc;
        HiddeableControl _keepAveragePriceHc;
        HiddeableControl _suspendSpreadCloseHc;
        HiddeableControl _changeIntervalHc;
        HiddeableControl _bookDepthHc;
        HiddeableControl _partialQtyHc;
        HiddeableControl _maxExposureHc;
        HiddeableControl _oppositeClientHc;
        HiddeableControl _sigmaTolHc;
        HiddeableControl _partialMissLegQtyHc;

        #endregion

        #region Controls

        /// <summary>
        /// Follows the Windows Forms convention of an IContainer that collects components created
        /// with it, so they can be disposed together with the form.
        /// </summary>
        IContainer components;
        LblSelCoef lblCoef;
        CheckBox chkProclaim;
        /// <summary>
        /// TextBox inputs such as this one hand back their value as a string in Text. Every numeric
        /// use needs a parse that can fail on empty or badly formed input, and a culture with a
        /// comma decimal separator reads 1.5 differently.
        /// </summary>
        TextBox txtBuyQty;
        /// <summary>
        /// DateTimePicker.Value must lie between MinDate and MaxDate, or the assignment throws
        /// ArgumentOutOfRangeException. The same holds for dtpEndTime, dtpEndDate and
        /// dtpSuspendTime.
        /// </summary>
        DateTimePicker dtpStartTime;
        CheckBox chkUseExecutionStartTime;
        ComboBox cmbSellBookDepth;
        ComboBox cmbBuyBookDepth;
        Label lblSellBookDepth;
        ComboBox cmbClient;
        Label lblBuyBookDepth;
        Label lblClient;
        ComboBox cmbMethod;
        DateTimePicker dtpEndTime;
        TextBox txtBuyRate;
        /// <summary>
        /// One of two ErrorProvider instances, with warningProvider further down. Each keeps its
        /// own icon, blink settings and per-control messages, so setting an error on one leaves the
        /// other's mark on the same control untouched.
        /// </summary>
        ErrorProvider errorProvider;
        TextBox txtCoef;
        TextBox txtPartialQty;
        Label lblBuyRate;
        TextBox txtSellQty;
        Label lblCoefTitle;
        Label lblPartialQty;
        Label lblStartTime;
        Label lblSpreadMethod;
        Label lblSellQty;
        CheckBox chkInvert;
        Label lblSellEstimatedQty0;
        Label lblBuyEstimatedQty0;
        CheckBox chkExecOnlyOnPrice;
        ToolTip toolTip;
        CheckBox chkCompensateCoef;
        Label lblBuyWorkDays;
        Label lblSellWorkDays;
        /// <summary>
        /// NumericUpDown.Value is a decimal kept between Minimum and Maximum, and assigning a value
        /// outside that range throws ArgumentOutOfRangeException. Limits must be in place before
        /// stored values are loaded into this or any other NumericUpDown here.
        /// </summary>
        NumericUpDown nudSellWorkDays;
        NumericUpDown nudBuyWorkDays;
        TextBox txtMaxReplacement;
        Label lblMaxReplacement;
        CheckBox chkBuyAutoWorkDays;
        CheckBox chkSellAutoWorkDays;
        Button btnBuyCalendar;
        Button btnSellCalendar;
        Label lblBuyJumpQty;
        Label lblSellJumpQty;
        NumericUpDown nudBuyJumpQty;
        NumericUpDown nudSellJumpQty;
        Label lblSellUnderlyingQty;
        Label lblBuyUnderlyingQty;
        NumericUpDown nudBuyUnderlyingQty;
        NumericUpDown nudSellUnderlyingQty;
        Label lblBuyQtySide;
        Label lblBuyUnderlyingQtyColor;
        Label lblBuyJumpQtyColor;
        Label lblBuyWorkDaysColor;
        Label lblBookDepthColorBuy;
        Label lblSellUnderlyingQtyColor;
        Label lblSellJumpQtyColor;
        Label lblSellWorkDaysColor;
        Label lblBookDepthColorSell;
        Label lblSellQtyColor;
        TextBox txtCash;
        Label lblCash;
        Label lblSellCashQtyColor;
        Label lblBuyCashQtyColor;
        Label txtSellFinancialEstim;
        Label lblBuyFinancialEstim;
        Label lblBuyFinancial;
        TextBox txtBuyFinancial;
        TextBox txtSellFinancial;
        Label lblSellFinancial;
        TextBox txtSellRate;
        Label lblSellRate;
        Label lblSellRateSource;
        Label lblBuyRateSource;
        CheckBox chkRespectBookDepth;
        CheckBox chkUseLargerLotMargin;
        PictureBox picAboutStrategy;
        Label lblSellTolColor;
        NumericUpDown nudSellTol;
        NumericUpDown nudBuyTol;
        Label lblSellTol;
        Label lblBuyTol;
        Label lblBuyRateColor;
        Label lblBuyTolColor;
        Label lblSellYearRateColor;
        Label lblExecCondition;
        Label lblFormulaTitle;
        UcFormula ucFormula;
        NumericUpDown nudBuyMaxVolumeParticipation;
        NumericUpDown nudSellMaxVolumeParticipation;
        Label lblSellMaxVolumeParticipation;
        Label lblBuyMaxVolumeParticipation;
        Label lblBuyMaxVolumeParticipationColor;
        Label lblSellMaxVolumeParticipationColor;
        CheckBox chkAddDirects;
        /// <summary>
        /// A FlowLayoutPanel lays out only visible children, so hiding one of its checkboxes closes
        /// the gap instead of leaving an empty slot.
        /// </summary>
        FlowLayoutPanel flpCheckBoxes;
        Panel pnlClient;
        Panel pnlStartTime;
        Panel pnlSpreadMethod;
        Panel pnlEndTime;
        FlowLayoutPanel pnlCoefficient;
        Panel pnlBuyFinancial;
        Panel pnlSellFinancial;
        Panel pnlBuyBookDepth;
        Panel pnlSellBookDepth;
        Panel pnlSellRate;
        Panel pnlBuyRate;
        /// <summary>
        /// Buy and sell inputs come as named sets. Here pnlBuyTol goes with lblBuyTol, nudBuyTol,
        /// lblBuyTolColor and btnBuyTolOptions, mirrored by the Sell set. Changing one side usually
        /// means changing its twin.
        /// </summary>
        Panel pnlBuyTol;
        Panel pnlSellTol;
        Panel pnlSellWorkDays;
        Panel pnlBuyWorkDays;
        Panel pnlAboutStrategy;
        Panel pnlSellJumpQty;
        Panel pnlBuyJumpQty;
        Panel pnlSellMaxVolumeParticipation;
        Panel pnlBuyMaxVolumeParticipation;
        Panel pnlSellUnderlyingQty;
        Panel pnlUnderlyingQty;
        ContextMenuStrip ctxCoefficientOptions;
        ToolStripMenuItem tsiSetStopCoefficient;
        Button btnBuyFinancialOptions;
        Button btnSellFinancialOptions;
        Button btnCoefficientOptions;
        Button btnSpreadMethodOptions;
        ContextMenuStrip ctxFieldOptions;
        ToolStripMenuItem tsiHideField;
        Button btnHiddenControls;
        Button btnGainLossOptions;
        FlowLayoutPanel flpCash;
        Button btnSellQtyOptions;
        Button btnBuyQtyOptions;
        TableLayoutPanel tlpSellQty;
        Label lblSellQtyMult;
        TextBox txtSellQtyMult;
        ContextMenuStrip ctxQtyOptions;
        ToolStripMenuItem tsiSetQtyByMult;
        Label lblBuyQtyMult;
        TextBox txtBuyQtyMult;
        ContextMenuStrip ctxPartialAndIgnoredQtyOptions;
        ToolStripMenuItem tsiSetPartialQty;
        ToolStripMenuItem tsiPercentualPartialQty;
        Panel pnlBidPQty;
        Label lblBidPQty;
        NumericUpDown nudBidPQty;
        Label lblBidPQtyColor;
        Panel pnlAskPQty;
        Label lblAskPQty;
        NumericUpDown nudAskPQty;
        Label lblAskPQtyColor;
        Button btnPartialQtyOptions;
        Button btnBidPQtyOptions;
        Button btnAskPQtyOptions;
        Button btnSellJumpQtyOptions;
        Button btnBuyJumpQtyOptions;
        Button btnMaxReplacementOptions;
        Button btnInvertOptions;
        Button btnCompensateCoefOptions;
        Button btnAddDirectsOptions;
        Button btnRespectBookDepthOptions;
        Button btnSellMaxVolumeParticipationOptions;
        Button btnBuyMaxVolumeParticipationOptions;
        Button btnSellTolOptions;
        Button btnBuyTolOptions;
        CheckBox chkProclaimExtraOrder;
        Label lblBuySymbol;
        Label lblBuySymbolColor;
        ToolStripMenuItem tsiExternalLink;
        Label lblGreeks;
        Label lblBuyUnderlyingQtyEstimate;
        Label lblSellUnderlyingQtyEstimate;
        LblSelCoef lblCoefByLast;
        Label lblSellAdder;
        Button btnSellAdder;
        NumericUpDown nudSellAdder;
        Label lblSellAdderColor;
        Label lblBuyAdder;
        Button btnBuyAdder;
        NumericUpDown nudBuyAdder;
        Label lblBuyAdderColor;
        FlowLayoutPanel pnlBuyUndSymbol;
        Label lblBuyUndSymbol;
        Button btnBuyUndSymbolOptions;
        FlowLayoutPanel pnlSellUndSymbol;
        Label lblSellUndSymbol;
        Button btnSellUndSymbolOptions;
        Label lblBuyUndSymbolColor;
        Label lblSellUndSymbolColor;
        /// <summary>
        /// A RichTextBox rather than a Label, so its text can carry different formatting on
        /// different ranges.
        /// </summary>
        RichTextBox rtbProclaimPx;
        Panel pnlSellUnderlyingAdder;
        Label lblSellUnderlyingAdder;
        Button btnSellUnderlyingAdder;
        NumericUpDown nudSellUnderlyingAdder;
        Label lblSellUnderlyingAdderColor;
        Panel pnlBuyUnderlyingAdder;
        Label lblBuyUnderlyingAdder;
        Button btnBuyUnderlyingAdder;
        NumericUpDown nudBuyUnderlyingAdder;
        Label lblBuyUnderlyingAdderColor;
        Panel pnlSellUndWorkDays;
        Label lblSellUndWorkDays;
        NumericUpDown nudSellUndWorkDays;
        CheckBox chkSellUndAutoWorkDays;
        Label lblSellUndWorkDaysColor;
        Button btnSellUndCalendar;
        Panel pnlBuyUndWorkDays;
        Label lblBuyUndWorkDays;
        NumericUpDown nudBuyUndWorkDays;
        CheckBox chkBuyUndAutoWorkDays;
        Button btnBuyUndCalendar;
        Label lblBuyUndWorkDaysColor;
        Panel pnlSellUndRate;
        Label lblSellUndRate;
        TextBox txtSellUndRate;
        Label lblSellUndRateColor;
        Label lblSellUndRateSource;
        Panel pnlBuyUndRate;
        Label lblBuyUndRate;
        TextBox txtBuyUndRate;
        Label lblBuyUndRateColor;
        Label lblBuyUndRateSource;
        Panel pnlSellMissLegQty;
        Label lblSellMissLegQty;
        Button btnSellMissLegQtyOptions;
        NumericUpDown nudSellMissLegQty;
        Label lblSellMissLegQtyColor;
        Panel pnlBuyMissLegQty;
        Label lblBuyMissLegQty;
        Button btnBuyMissLegQtyOptions;
        Label lblBuyMissLegQtyColor;
        NumericUpDown nudBuyMissLegQty;
        Label lblSpreadCloseInterval;
        TextBox txtSpreadCloseInterval;
        CheckBox chkNotCancelProclaimOffer;
        FlowLayoutPanel flpPartialQty;
        CheckBox chkFollowProclaim;
        Label label3;
        Label label32;
        Label lblSuspendTime;
        DateTimePicker dtpSuspendTime;
        Panel pnlSellPriceLimit;
        Label lblSellPriceLimit;
        NumericUpDown nudSellPriceLimit;
        Label lblSellPriceLimitColor;
        Panel pnlBuyPriceLimit;
        Label lblBuyPriceLimit;
        NumericUpDown nudBuyPriceLimit;
        Label lblBuyPriceLimitColor;
        NumericUpDown numericUpDown2;
        Label label39;
        CheckBox chkOnlyTopOffer;
        CheckBox chkKeepExtraOrder;
        UcSimulationBook ucSimulationBook2;
        TableLayoutPanel tlpBuySimul;
        Label lblBuySimul;
        TableLayoutPanel tableLayoutPanel1;
        TableLayoutPanel tlpSellSimul;
        TableLayoutPanel tableLayoutPanel2;
        Label lblBuySimulation;
        Label lblSellSimulation;
        Button btnSpreadCloseIntervalOptions;
        Button btnSellPriceLimitOptions;
        Button btnBuyPriceLimitOptions;
        ToolStripMenuItem tsiHideIgnoredQty;
        FlowLayoutPanel flpBuyAdder;
        FlowLayoutPanel flpSellAdder;
        Button btnSellRateOptions;
        Button btnBuyRateOptions;
        Button btnBuyUndRateOptions;
        Button btnSellUndRateOptions;
        Button btnSellWorkDaysOptions;
        Button btnSellUndWorkDaysOptions;
        Button btnBuyWorkDaysOptions;
        Button btnBuyUndWorkDaysOptions;
        Button btnExecOnlyOnPriceOptions;
        Button btnProclaimOptions;
        Button btnOnlyTopOfferOptions;
        Button btnFollowProclaimOptions;
        Button button2;
        Button button3;
        Button btnUseLargerLotMarginOptions;
        Button button1;
        Button btnProclaimExtraOrderOptions;
        Button btnKeepExtraOrderOptions;
        Button btnNotCancelProclaimOfferOptions;
        FlowLayoutPanel flpMinQty;
        Label lblMinQty;
        Button btnMinQtyOptions;
        TextBox txtMinQty;
        FlowLayoutPanel flpDapPriceStartGain;
        Label lblDapPriceStartGain;
        TextBox txtDapPriceStartGain;
        FlowLayoutPanel flpDapLastPriceMaxPercentVar;
        Label lblDapLastPriceMaxPercentVar;
        TextBox txtDapLastPriceMaxPercentVar;
        ErrorProvider warningProvider;
        CheckBox chkSpreadTwapEffect;
        FlowLayoutPanel flpFirstTradeAsLimPrice;
        Label lblFirstTradeAsLimPrice;
        TextBox txtFirstTradeAsLimPrice;
        Button btnFirstTradeAsLimPriceOptions;
        Button btnSpreadTwapEfafectOptions;
        TableLayoutPanel tlpBuyQty;
        CheckBox chkMaintainPrice;
        Label lblBuyQty;
        CheckBox chkBuySymbol;
        TableLayoutPanel tlpBuySymbol;
        Panel pnlEndDate;
        DateTimePicker dtpEndDate;
        CheckBox chkEndDate;
        CheckBox chkEndTime;
        Label lblBuyEstimatedQty1;
        Label lblSellEstimatedQty1;
        Button btnMaintainPriceOptions;
        CheckBox chkIgnoreTunnel;
        Button btnIgnoreTunnelOptions;
        CmbSymbolWithType cmbBuySymbol;
        /// <summary>
        /// Four CmbSymbolWithType selectors cover the buy, sell and two underlying symbols.
        /// chkBuySymbol, chkSellSymbol, chkBuyUndSymbol and chkSellUndSymbol are the checkboxes
        /// with matching names.
        /// </summary>
        CmbSymbolWithType cmbBuyUndSymbol;
        CmbSymbolWithType cmbSellUndSymbol;
        FlowLayoutPanel flpSuspendTime;
        Button btnSuspendTimeOptions;
        FlowLayoutPanel flpRevertTol;
        Label lblRevertTolTitle;
        Button btnRevertTolOptions;
        TextBox txtRevertTol;
        Panel pnlStopCoef;
        /// <summary>
        /// The stop coefficient is entered as two separate texts, txtStopCoefTrigger and
        /// txtStopCoefSend, so each needs its own parse and may be blank independently of the
        /// other.
        /// </summary>
        TextBox txtStopCoefSend;
        Label lblStopCoefSend;
        Label lblStopTitle;
        Label lblStopCoefTrigger;
        TextBox txtStopCoefTrigger;
        Label label7;
        Label lblStopInfo;
        CheckBox chkRevertTol;
        Label lblRevertInfo;
        Label lblCashInfo0;
        Label lblCashInfo1;
        FlowLayoutPanel flpMaxReplacement;
        FlowLayoutPanel flpSpreadCloseInterval;
        PictureBox picYoutube;
        /// <summary>
        /// Like lblAboutStrategy, this is a LinkLabel, which raises LinkClicked and opens nothing
        /// by itself.
        /// </summary>
        LinkLabel lblLinkYoutube;
        CheckBox chkBuyUndSymbol;
        CheckBox chkSellUndSymbol;
        LinkLabel lblAboutStrategy;
        CheckBox chkAggressiveProclaim;
        Button btnAggressiveProclaim;
        TableLayoutPanel tlpSellSymbol;
        CheckBox chkSellSymbol;
        Button btnSwap;
        Label lblSellSymbol;
        Label lblSellSymbolColor;
        CmbSymbolWithType cmbSellSymbol;
        FlowLayoutPanel flpFormula;
        FlowLayoutPanel flpCoefWould;
        Label lblCoefWould;
        TextBox txtCoefWould;
        FlowLayoutPanel flowLayoutPanel2;
        Panel pnlJumpLimQtyTradesBuy;
        Label lblJumpLimQtyTradesBuyColor;
        NumericUpDown nudJumpLimQtyTradesBuy;
        Label lblJumpLimQtyTradesBuy;
        Panel pnlJumpLimQtyTradesSell;
        NumericUpDown nudJumpLimQtyTradesSell;
        Label lblJumpLimQtyTradesSell;
        Label lblJumpLimQtyTradesSellColor;
        Button btnJumpLimQtyTradesSell;
        Button btnJumpLimQtyTradesBuy;
        Panel pnlSellMaxPriceLimit;
        Button btnSellMaxPriceLimitOptions;
        Label label42;
        NumericUpDown nudSellMaxPriceLimit;
        Label lblSellMaxPriceLimit;
        Panel pnlBuyMinPriceLimit;
        Button btnBuyMinPriceLimitOptions;
        NumericUpDown nudBuyMinPriceLimit;
        Label lblBuyMinPriceLimit;
        Label label45;
        CheckBox chkJumpLimPrices;
        Button btnJumpLimPrices;
        CheckBox chkKeepAveragePrice;
        FlowLayoutPanel flpSpreadCloseIncrement;
        Label lblSpreadCloseIncrement;
        Button btnSpreadCloseIncrement;
        TextBox txtSpreadCloseIncrement;
        Button btnKeepAveragePrice;
        FlowLayoutPanel flpChangeInterval;
        Label lblChangeInterval;
        TextBox txtChangeInterval;
        Button btnChangeInterval;
        FlowLayoutPanel flpCoef2;
        Label lblCoef2;
        TextBox txtCoef2;
        FlowLayoutPanel flpMaxExposure;
        Label lblMaxExposure;
        TextBox txtMaxExposure;
        FlowLayoutPanel flpClient2;
        Label lblClient2;
        /// <summary>
        /// Unlike cmbClient, which is a plain ComboBox, this selector is a CmbClientAccount. Code
        /// that handles one client selector cannot assume the other's members.
        /// </summary>
        CmbClientAccount cmbClient2;
        Button btnSellBookDepth;
        Button btnBuyBookDepth;
        Button btnMaxExposure;
        Button btnCoef2;
        Button btnClient2;
        FlowLayoutPanel flpSigmaTol2;
        Label lblSigmaTol2;
        TextBox txtSigmaTol2;
        Button btnCoefWould;
        Panel pnlSellPartialMissLegQty;
        Label lblSellPartialMissLegQty;
        Button btnSellPartialMissLegQtyOptions;
        NumericUpDown nudSellPartialMissLegQty;
        Label label2;
        Panel pnlBuyPartialMissLegQty;
        Label lblBuyPartialMissLegQty;
        Button btnBuyPartialMissLegQtyOptions;
        NumericUpDown nudBuyPartialMissLegQty;
        Label label5;
        Label lblAgressiveCoef;
        /// <summary>
        /// txtSpreadStopInterval, like txtSpreadCloseInterval and txtChangeInterval, takes an
        /// interval as free text. Its unit and format are fixed only by whatever parses it.
        /// </summary>
        FlowLayoutPanel flpSpreadStopInterval;
        Label lblSpreadStopInterval;
        TextBox txtSpreadStopInterval;
        /// <summary>
        /// Shares its stem with _suspendSpreadCloseHc in the Hideable Controls region and with
        /// btnSuspendSpreadClose just below.
        /// </summary>
        CheckBox chkSuspendSpreadClose;
        Button btnSuspendSpreadClose;

        #endregion
    }
}
