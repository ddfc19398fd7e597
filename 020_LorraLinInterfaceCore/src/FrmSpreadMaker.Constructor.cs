/*
 * Builds the spread-maker order form at run time, after the designer has created its controls. It
 * adjusts the buy-quantity layout and creates a hidden quantity text box. It wires both symbol
 * combos so that any edit reaches CheckRolloverSymbol with that combo's side. It creates named UI
 * signals whose callbacks recalculate, toggle work-day visibility, refresh tolerance controls and
 * update the current spread label. The fields hold the warning texts and the form's starting
 * spread state.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using static LorraLin.Interface.Core.OrderFormUtils;

namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm
    {
        #region warning messages

        private readonly string QTY_PROPORTIONS_WARNING = "Qty Proportions";
        private readonly string FINANCIAL_LIM_PROPORTIONS_WARNING = "Financial Lim Proportions";
        private readonly string RESPECT_BOOK_DEPTH_WARNING = "Respect Book Depth";
        private readonly string PRICES_NOT_OBTAINED_WARNING = "Prices not obtained";
        private readonly string COEFFICIENT_INTO_MARKET_WARNING = "Spread Coefficient into Market";
        private readonly string COEFFICIENT_OUTOF_MARKET_WARNING = "Spread Coefficient out of Market";
        private readonly string BUY_SELL_VOL_STOCK_PROCLAIM_WARNING = "Buy/sell VOL stock proclaim";
        private readonly string BUY_SELL_TOLL_TOO_HIGH = "Buy/sell toll is above maximum threshold";

        private readonly string SELL_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT =
            "Sell price limit invert filled without conservative price limit";

        private readonly string BUY_PRICELIMIT_INVERT_WITHOUT_NORMAL_PRICELIMIT =
            "Buy price limit invert filled without conservative price limit";

        #endregion

        #region Private Properties

        private BoolLock _selfUpdate = new BoolLock();
        private BoolLock _recursiveUpdateVolSkewLabel = new BoolLock();
        private double _formulaMult = 1d;
        /// <summary>
        /// Both start as NaN, so any arithmetic on them yields NaN until they are assigned.
        /// </summary>
        private double _reversionCashGain = double.NaN;
        private double _reversionCash = double.NaN;

        #endregion

        #region Properties

        /// <summary>
        /// The current method starts as None, while the user's choice defaults to Coefficient, so
        /// the two differ until something sets the current one.
        /// </summary>
        private SpreadMethod _curSpreadMethod = SpreadMethod.None;

        private SpreadMethod _userSetMethod = SpreadMethod.Coefficient;
        private string _buySellRatioTooltip = "";

        #endregion
        
        public FrmSpreadMaker()
        {
            // The guard is disposed when the using block ends, so it spans all of construction,
            // including the early DesignMode return.
            using (Utils.Stopwatch.StartGuardian("FrmSpreadMaker.FrmSpreadMaker()"))
            {
                InitializeComponent();
                // In the designer only InitializeComponent runs; none of the event and signal
                // wiring below is set up.
                if (DesignMode) return;

                // The buy quantity label and text box each span two table columns, and the text
                // box loses its left margin.
                tlpBuyQty.SetColumnSpan(lblBuyQty, 2);
                tlpBuyQty.SetColumnSpan(txtBuyQty, 2);
                txtBuyQty.Margin = new Padding(0, 1, 1, 1);

                _uiMultiSignal = new UiMultiSignal(this, "FrmSpreadMaker Multi Signal");
                _txtAutoQtyCalculation = new TextBox();
                _txtAutoQtyCalculation.TextChanged += txtAutoQtyCalculation_TextChanged;

                // Each side gets one handler, which both TextChanged and SelectedValueChanged use,
                // so both kinds of edit go through the same connection bound to that side's
                // OrderSide.
                EventHandler buySignal =
                    _uiMultiSignal.ConnectTo<OrderSide>(CheckRolloverSymbol, OrderSide.Bid)
                                  .GetEventHandler();
                EventHandler sellSignal =
                    _uiMultiSignal.ConnectTo<OrderSide>(CheckRolloverSymbol, OrderSide.Ask)
                                  .GetEventHandler();

                cmbBuySymbol.TextChanged += buySignal;
                cmbSellSymbol.TextChanged += sellSignal;

                cmbBuySymbol.SelectedValueChanged += buySignal;
                cmbSellSymbol.SelectedValueChanged += sellSignal;

                cmbBuySymbol.ValidSecuritySet += cmbBuySymbol_ValidSecuritySet;
                // The sell combo reuses the buy combo's ValidSecuritySet handler, so a handler
                // change affects both sides.
                cmbSellSymbol.ValidSecuritySet += cmbBuySymbol_ValidSecuritySet;

                // Both combos share this one options instance, so a change to it later applies to
                // both.
                var opts = new SymbolTypeListOptions
                {
                    ListBvspIndices = false
                };

                cmbBuySymbol.SymbolTypeOptions = opts;
                cmbSellSymbol.SymbolTypeOptions = opts;


                // Unlike the other signals, this one is created with FrmMain.Instance rather than
                // this form.
                _updateCalcsSignal = new UiSignal(FrmMain.Instance, "updateCalcs");
                _updateCalcsSignal.Callback += UpdateCalcs;

                _updateWorkDaysVisibilitySignal = new UiSignal(this, "updateWorkDaysVisibility");
                _updateWorkDaysVisibilitySignal.Callback += UpdateWorkDaysVisibility;

                _updateToleranceControlsSignal = new UiSignal(this, "updateToleranceControlsSignal");
                // IgnoreSignals is set to true as soon as this signal is created.
                _updateToleranceControlsSignal.IgnoreSignals = true;
                _updateToleranceControlsSignal.Callback += UpdateToleranceControls;

                _updateCurSpreadLabel = new UiSignal(this, "updateCurSpreadLabel");
                _updateCurSpreadLabel.Callback += UpdateCurSpreadLabel;

                DoubleBuffered = true;
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

                // Validation still runs when focus changes, but focus may leave a control even
                // when its validation fails.
                AutoValidate = AutoValidate.EnableAllowFocusChange;
            }
        }
    }
}
