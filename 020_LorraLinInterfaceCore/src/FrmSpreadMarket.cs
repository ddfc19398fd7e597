/*
 * Windows Forms panel for a two-leg spread order, where leg 0 is the sell side and leg 1 the buy
 * side, serving a host FrmOrder through IOrderForm. ImportVirtualOrder copies a VirtualOrder into
 * the controls, EnableControl lets the host lock or prefill single fields by name, and
 * SetVirtualOrderLoaded freezes the symbols, client and subdivision count once an order is loaded.
 * UI changes flow back through UpdateStrategyFromUi and RequestStrategyValues, which sends both
 * symbols for strategy values once each has at least three characters. Programmatic updates run
 * inside _selfUpdate locks, so code that checks the lock skips reentrant work. The ParentFrmOrder
 * setter has to run before the strategy and request paths, since they dereference it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    using IxnoZa.Structures;
    using EFMsgs;

    internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Fills every control from the order, with index 0 of each per-leg list going to the sell
        /// control and index 1 to the buy control. When a list is too short, the sell symbol, buy
        /// symbol and both quantities are cleared, but only if their text does not start with
        /// "&lt;". Miss-leg values are left untouched instead. For example, with Symbols ["A"], the
        /// sell box gets "A" and the buy box is emptied.
        /// </summary>
        void IOrderForm.ImportVirtualOrder( VirtualOrder vo, ImportOptions options )
        {
            // This format provider formats every number this method writes into a text field.
            var formatProvider = ( ( Registry<Dictionary<Type, object>, Dictionary<tuple<Type, ObjectArrayWrapper>, object>> )ip ).Get<IFormatProvider>( );

            if ( vo.Symbols.Count > 0 )
            {
                cmbSellSymbol.Text = vo.Symbols[ 0 ];
                // Proportional quantities are reset after the symbol is assigned. The time update
                // runs only when the trimmed symbol is non-empty.
                _utils.ResetProportionalQtys( cmbSellSymbol );

                if ( cmbSellSymbol.Text.Trim( ) .Length!= 0)
                    _utils.UpdateTimeUpdate();

                // The base TextChanged logic is raised explicitly once the symbol text and its
                // dependent state are in place.
                cmbSellSymbol.CallBaseTextChanged( );
            }
            else if ( !cmbSellSymbol.Text.StartsWith( "<" ) ) cmbSellSymbol.Text = "";

            if ( vo.Symbols.Count > 1 )
            {
                cmbBuySymbol.Text = vo.Symbols[ 1 ];
                // For the buy leg, proportional quantities are first updated and then reset, in
                // that order.
                _utils.UpdateProportionalQtys( cmbBuySymbol );
                _utils.ResetProportionalQtys( cmbBuySymbol );

                if ( cmbBuySymbol.Text.Trim( ) .Length != 0 )
                    _utils.UpdateTimeUpdate( );

                cmbBuySymbol.CallBaseTextChanged( );
            } else if ( !cmbBuySymbol.Text.StartsWith( "<" ) ) cmbBuySymbol.Text = "";

            // Quantities are written under the self-update lock, so code guarded by _selfUpdate
            // does not react to these programmatic edits. A zero quantity counts as absent.
            using ( _selfUpdate.CreateLock( ) )
            {
                if ( vo.OrderQty != 0 )                
                    txtSellQty.Text = vo.OrderQty.ToString( "N0", formatProvider);                
                else if ( !txtSellQty.Text.StartsWith( "<" ) ) txtSellQty.Text = "";

                if ( vo.SecondOrderQty != 0 )                
                    txtBuyQty.Text = vo.SecondOrderQty.ToString( "N0", formatProvider );                
                else if(!txtBuyQty.Text.StartsWith("<"))
                    txtBuyQty.Text = "";
            }
            
            // The MarketMakerFuture strategy always zeroes the sell jump quantity and ignores
            // JumpQtys[0]. The buy jump quantity is taken from JumpQtys[1] or else zeroed,
            // whatever the strategy.
            if ( Strategy == UiStrategy.MarketMakerFuture )
            {
                nudSellJumpQty.Value = decimal.Zero;
            }
            else if ( vo.JumpQtys.Count>0)
            {
                nudSellJumpQty.Value = vo.JumpQtys[0];
            }
            else
            {
                nudSellJumpQty.Value = decimal.Zero;
            }
            if ( vo.JumpQtys.Count > 1 )
            {
                nudBuyJumpQty.Value = vo.JumpQtys[1];
            }
            else
            {
                nudBuyJumpQty.Value = decimal.Zero;
            }
            // Unlike the jump quantities, miss-leg values are only written when present, so
            // missing entries keep whatever the controls already hold.
            if ( vo.MissLegQtys != null)
            {
                if ( vo.MissLegQtys.Count > 0 ) nudSellMissLegQty.Value = vo.MissLegQtys[ 0 ];
                if ( vo.MissLegQtys.Count > 1 ) nudBuyMissLegQty.Value = vo.MissLegQtys[ 1 ];
            }

            if ( vo.MissLegPartials != null )
            {
                if ( vo.MissLegPartials.Count > 0 )
                    nudSellPartialMissLegQty.Value = vo.MissLegPartials[ 0 ];

                if ( vo.MissLegPartials.Count > 1 )
                    nudBuyPartialMissLegQty.Value = vo.MissLegPartials[ 1 ];
            }

            _timeUpdate.ImportStartTime(vo);
            _timeUpdate.ImportEndTime(vo);
            // DateTime.MinValue marks an unset suspend time. Otherwise the value is passed to
            // Utils.CreateTodayDateTime before it reaches the picker.
            if ( vo.SuspendTime != DateTime.MinValue) dtpSuspendTime.Value = Utils.CreateTodayDateTime(vo.SuspendTime);

            using ( Utils.Stopwatch.StartGuardian( "FrmSpreadMaker.ImportVirtualOrder() -> set work days" ) )
            {
                // A value of -1 is passed when the order has no entry for a side or holds a
                // negative one. For example, WorkDays [3] gives sell 3 and buy -1, and WorkDays
                // [-2, 5] gives sell -1 and buy 5.
                int sellWorkDays = -1;
                int buyWorkDays = -1;
                if ( vo.WorkDays.Count >= 1 && vo.WorkDays[0] >= 0 )
                    sellWorkDays = vo.WorkDays[0];

                if ( vo.WorkDays.Count >= 2 && vo.WorkDays[1] >= 0 )
                    buyWorkDays = vo.WorkDays[1];
                
                using ( Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudSellWorkDays )") )
                    _utils.SetWorkDays( nudSellWorkDays, chkSellAutoWorkDays, GetOptionsCalculator(OrderSide.Sell, false),sellWorkDays );

                using ( Utils.Stopwatch.StartGuardian("_utils.SetWorkDays( nudBuyWorkDays )") )
                    _utils.SetWorkDays( nudBuyWorkDays, chkBuyAutoWorkDays, GetOptionsCalculator(OrderSide.Buy, false),buyWorkDays );
            }
            
            // Rates are shown with six decimals ("N6"), and a zero rate clears the field.
            if ( vo.Rate != 0.0F )
                txtSellRate.Text = vo.Rate.ToString( "N6", formatProvider);
            else txtSellRate.Text = "";

            if ( vo.Rate2 != 0.0F )
                txtBuyRate.Text = vo.Rate2.ToString( "N6", formatProvider);
            else txtBuyRate.Text = "";

            try
            {
                // An account is assigned when either the BVSP or the BMF account is present. A
                // failure here is logged and does not stop the remaining fields from importing.
                if ( vo.BVSPAccount != null || vo.BMFAccount != null )
                    _utils.AssignClientAccount( cmbClient, vo.BVSPAccount, vo.BMFAccount, Properties.Resources.ImportVirtualOrder );
                else cmbClient.Text = "";
            }
            catch ( Exception exc )
            {
                Log.Exception( "Error setting client account on FrmSpreadMarket", exc );
            }

            if ( vo.DivisionTol > 0 )
            {
                // DivisionTol is stored as a fraction and shown as a percent, so 0.05 becomes 5
                // before formatting.
                var perc = vo.DivisionTol * 100;
                txtSellDivisionTol.Text = Utils.PrintPercent( cmbSellSymbol.Text, 100, perc, formatProvider);
            }

            if ( vo.DivisionTol2 > 0 )
            {
                var perc = vo.DivisionTol2 * 100;
                txtBuyDivisionTol.Text = Utils.PrintPercent( cmbSellSymbol.Text, 100, perc, formatProvider);
            }

            // Price tolerances are always overwritten, so an order with zero tolerances sets both
            // controls to 0.
            nudBuyTol.Value = ( decimal )vo.BuyPriceTol;
            nudSellTol.Value = ( decimal )vo.SellPriceTol;

            // A zero SpreadCloseInterval leaves the field as it is, while a zero MaxReplacement
            // clears its field.
            if ( vo.SpreadCloseInterval != 0 ) txtSpreadCloseInterval.Text = vo.SpreadCloseInterval.ToString( "N0", formatProvider );

            if ( vo.MaxReplacement != 0 ) txtMaxReplacement.Text = vo.MaxReplacement.ToString( "N0", formatProvider);
            else txtMaxReplacement.Text = "";

            if ( vo.MaxExposure != 0 ) txtMaxExposure.Text = vo.MaxExposure.ToString( formatProvider );

            // The outer form lock and the symbol list's own lock are both held while the legs are
            // filled.
            using ( _selfUpdate.CreateLock( ) )
            {
                using ( ucSymbolList.SelfUpdate.CreateLock( ) )
                {
                    // The loop runs once per leg, up to vo.MaxExposure, and indexes
                    // ucSymbolList.Legs up to MaxExposure - 1. LdivisionTols holds the sell
                    // coefficients first and then the buy coefficients, with the buy value for leg
                    // j at j + i. For example, MaxExposure 3 and [a0, a1, a2, b0, b1, b2] give leg
                    // 1 sell a1 and buy b1, at index 4.
                    for ( int i = vo.MaxExposure, j = 0; j < i; j++ )
                    {
                        UcSymbolList.LegControls leg = ucSymbolList.Legs[ j ];
                        int max = vo.LdivisionTols.Count / 2;

                        // Coefficients are only written for legs below half the list length, and a
                        // missing buy entry prints as 0%.
                        if ( max > j )
                        {
                            double perc1 = vo.LdivisionTols[ j ] * 100;
                            double perc2 = 0;
                            if ( j + i < vo.LdivisionTols.Count )
                                perc2 = vo.LdivisionTols[ j + i ] * 100;

                            ucSymbolList.Legs[ j ].nudSellCoef.Text = Utils.PrintPercent( cmbSellSymbol.Text, 100, perc1, formatProvider);
                            ucSymbolList.Legs[ j ].nudBuyCoef.Text = Utils.PrintPercent( cmbSellSymbol.Text, 100, perc2, formatProvider);
                        }

                        // A leg with no partial quantity, or a zero one, gets an empty box rather
                        // than "0".
                        if ( vo.PartialQtys.Count > j && vo.PartialQtys[ j ] != 0 )
                            ucSymbolList.Legs[ j ].nudPartialQty.Text = Utils.PrintQuantity(cmbSellSymbol.Text , vo.PartialQtys[ j ] );
                        else
                            ucSymbolList.Legs[ j ].nudPartialQty.Text = string.Empty;

                    }
                }
            }
            chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
            chkExecOnlyOnPrice.Checked = vo.ExecOnlyOnPrice;
        }

        /// <summary>
        /// Marks an order as loaded. It stores the order, focuses the buy symbol, requests strategy
        /// values, refreshes the work-day controls and syncs the strategy, then disables the
        /// client, both symbols and the subdivision count so they cannot change for this order.
        /// </summary>
        public override void SetVirtualOrderLoaded( VirtualOrder vo )
        {
            Log.Trace( "FrmSpreadMarket.IOrderForm.SetVirtualOrderLoaded( VoID={0} )", vo.VirtualOrderID );

            base.SetVirtualOrderLoaded( vo );

            // An order counts as new when it has no ID yet or when DataManager reports executed
            // real orders for it.
            bool isNew = vo.VirtualOrderID == 0 || DataManager.GetRealOrdersExecuted(vo);
            _loadedVirtualOrder = vo;

            FocusFirstControlOnActivate(cmbBuySymbol);
            CheckRequestStrategyValues();
            UpdateBuyWorkDaysControls();
            UpdateSellWorkDaysControls();
            UpdateStrategyFromUi( );

            lblClient.Enabled = false;
            cmbClient.Enabled = false;

            lblBuySymbol.Enabled = false;
            cmbBuySymbol.Enabled = false;

            lblSellSymbol.Enabled = false;
            cmbSellSymbol.Enabled = false;

            txtMaxExposure.Enabled = false;
            lblMaxExposure.Enabled = false;
        }

        /// <summary>
        /// Arranges the panels as four vertical columns (buy, sell, coefficients and time) joined
        /// by one horizontal string. ucSymbolList belongs to both the third and the fourth column
        /// and is registered as the long control that spans them. Layout stays disabled until
        /// LoadInterfaceInvisibleControls enables it.
        /// </summary>
        void InitGridLayout( )
        {
            _gridLayout = new GridLayout( this );
            _gridLayout.ParentControl = this;
            _gridLayout.AreaUpdated += OnGridLayoutAreaUpdated;
            _gridLayout.RowSizeErrorMargin = 30;

            _cs0 = _gridLayout.CreateString( GridLayout.Direction.Vertical, tlpBuySymbol, tlpBuyQty, pnlBuyDivisionTol, pnlBuyRate, pnlBuyWorkDays, pnlBuyJumpQty, pnlBuyTol, pnlBuyMissLegQty, pnlBuyPartialMissLegQty );
            _cs1 = _gridLayout.CreateString( GridLayout.Direction.Vertical, tlpSellSymbol, tlpSellQty, pnlSellDivisionTol, pnlSellRate, pnlSellWorkDays, pnlSellJumpQty, pnlSellTol, pnlSellMissLegQty, pnlSellPartialMissLegQty );
            _cs2 = _gridLayout.CreateString( GridLayout.Direction.Vertical, pnlClient, flpSpreadCloseInterval, flpMaxReplacement, flpMaxExposure, ucSymbolList );
            _cs3 = _gridLayout.CreateString( GridLayout.Direction.Vertical, pnlStartTime, flpSuspendTime, pnlEndTime, flpCheckBoxes, ucSymbolList );
            _gridLayout.SetLongControl( ucSymbolList );
            
            _cs0.Name = "Buy Column";
            _cs1.Name = "Sell Column";
            _cs2.Name = "Coef Column";
            _cs3.Name = "TimeColumn";

            _gridLayout.CreateString( GridLayout.Direction.Horizontal, _cs0, _cs1, _cs2, _cs3 );
            _gridLayout.Start = 12;
        }

        /// <summary>
        /// Resizes the form to fit the laid-out area plus 4 pixels. A resize happens only when the
        /// new height is larger, or more than 6 pixels smaller, which avoids churn on small
        /// changes. For example, at height 400, area.Bottom 390 gives 394 and no resize, while 389
        /// gives 393 and a resize.
        /// </summary>
        private void OnGridLayoutAreaUpdated( object sender, Rectangle area )
        {
            var newSize = new System.Drawing.Size( ClientSize.Width, area.Bottom + 4 );
            if ( newSize.Width > ClientSize.Width || newSize.Width < ClientSize.Width - 6 ||
                 newSize.Height > ClientSize.Height || newSize.Height < ClientSize.Height - 6 )
            {
                ClientSize = newSize;

                // When hosted, the parent is asked to schedule its own size update, and both forms
                // are repainted.
                if ( ParentFrmOrder != null )
                {
                    ParentFrmOrder.ScheduleUpdateSize();
                    Refresh();
                    ParentFrmOrder.Refresh( );
                }
            }
        }

        /// <summary>
        /// The checkbox panel's layout is suspended while the base class loads its controls, and
        /// then sized by PanelAutoSize. Only after that is the grid layout enabled and moved to
        /// final positions, so the columns use the panel's final height.
        /// </summary>
        public override void LoadInterfaceInvisibleControls( )
        {
            flpCheckBoxes.SuspendLayout( );
            base.LoadInterfaceInvisibleControls( );
            flpCheckBoxes.ResumeLayout( );
            flpCheckBoxes.PerformLayout( );

            var panelAutoSize = new PanelAutoSize( flpCheckBoxes );

            panelAutoSize.UpdateSize();

            _gridLayout.Enabled = true;
            _gridLayout.MoveToFinalPositions( );
        }

        /// <summary>
        /// No field checks are done here, and an empty string is always returned.
        /// </summary>
        string IOrderForm.ValidateFields( )
        {
            return string.Empty;
        }

        /// <summary>
        /// Lets the host enable, disable or prefill a field by name. It returns true for every
        /// recognized name and false for any other. A null text leaves the field's contents alone.
        /// </summary>
        bool IOrderForm.EnableControl( string controlName, string text, bool enabled )
        {
            switch ( controlName )
            {
                case "BuySymbol":
                    cmbBuySymbol.Enabled = enabled;
                    lblBuySymbol.Enabled = enabled;
                    if ( text != null ) cmbBuySymbol.Text = text;
                    return true;
                case "SellSymbol":
                    cmbSellSymbol.Enabled = enabled;
                    lblSellSymbol.Enabled = enabled;
                    if ( text != null ) cmbSellSymbol.Text = text;
                    return true;
                case "BuyQty":
                    txtBuyQty.Enabled = enabled;
                    lblBuyQty.Enabled = enabled;
                    if ( text != null ) txtBuyQty.Text = text;
                    return true;
                case "SellQty":
                    txtSellQty.Enabled = enabled;
                    lblSellQty.Enabled = enabled;
                    if ( text != null ) txtSellQty.Text = text;
                    return true;
                case "ClientAccount":
                    lblClient.Enabled = enabled;
                    cmbClient.Enabled = enabled;
                    if ( text != null )
                    {
                        _utils.AssignClientAccount( cmbClient, text );
                        cmbClient.Text = text;
                    }

                    return true;
                // The coefficient and partial-quantity cases force three legs, and always disable
                // and blank those boxes whatever the value of enabled.
                case "MarketMakerCoefBuy0":
                    ucSymbolList.NumLegs = 3;
                    for ( int i = 0; i < 3; i++ )
                    {
                        ucSymbolList.Legs[ i ].nudBuyCoef.Enabled = false;
                        Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[ i ].nudBuyCoef).Text = "";
                    }
                    
                    return true;
                case "MarketMakerCoefSell0":
                    ucSymbolList.NumLegs = 3;
                    for ( int i = 0; i < 3; i++ )
                    {
                        ucSymbolList.Legs[ i ].nudSellCoef.Enabled = false;
                        Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[ i ].nudSellCoef).Text = "";

                    }
                    return true;
                case "PartialQtys0":
                    ucSymbolList.NumLegs = 3;
                    for ( int i = 0; i < 3; i++ )
                    {
                        ucSymbolList.Legs[ i ].nudPartialQty.Enabled = false;
                        Utils.GetNumericUpDownTextBox(ucSymbolList.Legs[ i ].nudPartialQty).Text = "";
                    }
                    return true;
                case "DivisionTol0":
                    lblSellDivisionTol.Enabled = enabled;
                    txtSellDivisionTol.Enabled = enabled;
                    if ( text != null ) txtSellDivisionTol.Text = text;
                    return true;
                case "DivisionTol1":
                    lblBuyDivisionTol.Enabled = enabled;
                    txtBuyDivisionTol.Enabled = enabled;
                    if ( text != null ) txtBuyDivisionTol.Text = text;
                    return true;
                // Writing work days by hand unchecks the automatic work-days option, so the typed
                // value is kept.
                case "WorkDays":
                    lblSellWorkDays.Enabled = enabled;
                    nudSellWorkDays.Enabled = enabled;
                    if ( text != null )
                    {
                        Utils.GetNumericUpDownTextBox(nudSellWorkDays).Text = text;
                        chkSellAutoWorkDays.Checked = false;
                    }
                    return true;
                case "MissLegQty0":
                    lblSellMissLegQty.Enabled = enabled;
                    nudSellMissLegQty.Enabled = enabled;
                    if ( text != null ) Utils.GetNumericUpDownTextBox(nudSellMissLegQty).Text = text;
                    return true;
                case "MissLegQty1":
                    lblBuyMissLegQty.Enabled = enabled;
                    nudBuyMissLegQty.Enabled = enabled;
                    if ( text != null ) Utils.GetNumericUpDownTextBox(nudBuyMissLegQty).Text = text;
                    return true;
                case "PartialMissLegQty":
                    lblBuyPartialMissLegQty.Enabled = enabled;
                    nudBuyPartialMissLegQty.Enabled = enabled;
                    if ( text != null ) Utils.GetNumericUpDownTextBox(nudBuyPartialMissLegQty).Text = text;
                    return true;
                case "SpreadCloseInterval":
                    lblSpreadCloseInterval.Enabled = enabled;
                    txtSpreadCloseInterval.Enabled = enabled;
                    return true;
                case "MaxReplacement":
                    lblMaxReplacement.Enabled = enabled;
                    txtMaxReplacement.Enabled = enabled;
                    return true;
                case "MaxExposure":
                    lblMaxExposure.Enabled = enabled;
                    txtMaxExposure.Enabled = enabled;
                    if ( text != null ) txtMaxExposure.Text = text;
                    return true;
                case "SellRate":
                    lblSellRate.Enabled = enabled;
                    txtSellRate.Enabled = enabled;
                    if ( text != null ) txtSellRate.Text = text;
                    return true;
                case "BuyRate":
                    lblBuyRate.Enabled = enabled;
                    txtBuyRate.Enabled = enabled;
                    if ( text != null ) txtBuyRate.Text = text;
                    return true;
                case "JumpQty":
                    lblBuyJumpQty.Enabled = enabled;
                    nudBuyJumpQty.Enabled = enabled;
                    lblSellJumpQty.Enabled = enabled;
                    nudSellJumpQty.Enabled = enabled;
                    Utils.GetNumericUpDownTextBox(nudBuyJumpQty).Text = string.Empty;
                    Utils.GetNumericUpDownTextBox(nudSellJumpQty).Text = string.Empty;
                    return true;
                // Outside a basket import, the picker resets to midnight today. In a basket
                // import, a custom format of a single space shows the picker as blank.
                case "StartTime":
                    StartTimeEnabled = enabled;
                    lblStartTime.Text = Properties.Resources.StartTimeTitle + " " + text;
                    if ( !ParentFrmOrder.IsBasketImport )
                        dtpStartTime.Value = DateTime.Today;
                    else
                    {
                        dtpStartTime.Format = DateTimePickerFormat.Custom;
                        dtpStartTime.CustomFormat = " ";
                    }
                    return true;
                case "EndTime":
                    EndTimeEnabled = enabled;
                    chkEndTime.Text = Properties.Resources.EndTimeTitle + " " + text;
                    // When several orders have different end times, an end time equal to midnight
                    // today is nudged forward by 10,000,000 ticks, which is one second, outside a
                    // basket import.
                    if ( text == VirtualOrderImporter.MULTIPLE )
                    {
                        if ( !ParentFrmOrder.IsBasketImport )
                        {
                            var today = DateTime.Today;
                            if ( dtpEndTime.Value == today ) dtpEndTime.Value = today.AddTicks( 10000000 );
                        }
                        else
                        {
                            dtpEndTime.Format = DateTimePickerFormat.Custom;
                            dtpEndTime.CustomFormat = " ";
                        }
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The setter returns at once if a self-update is already running. Otherwise it holds the
        /// lock while it applies the symbol types for the strategy, refreshes the interface,
        /// applies the symbol types again, and relabels the sides, then clears any strategy error
        /// on the host's strategy control.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            set
            {
                if ( _selfUpdate.Locked ) return;

                using ( _selfUpdate.CreateLock( ) )
                {
                    UpdateUiFromStrategy( );
                    UpdateInterface( );
                    UpdateUiFromStrategy( );
                    UpdateBuyAndSellLabels( );

                    var method = Method;
                    _errorValidator.ValidateSuccess( ParentFrmOrder.StrategyControl );
                }
            }
        }

        string IOrderForm.ClientAccount
        {
            set { _utils.AssignClientAccount( cmbClient, value ); }
        }

        bool IOrderForm.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool IOrderForm.AllowResizing
        {
            get { return false; }
        }

        bool IOrderForm.Proclaim
        {
            get { return false; }
            set
            {
            }
        }

        bool IOrderForm.Handles( UiStrategy strategy )
        {
            return Handles( strategy );
        }

        /// <summary>
        /// Sides are fixed for this form, so assignments are ignored.
        /// </summary>
        public override IList<OrderSide> Sides
        {
            set { }
        }

        public override bool IsMultiEditSupported( )
        {
            return false;
        }

        public List<string> GetMultiEditColumnDefault( )
        {
            return new List<string>( new[] {"Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol", "Coefficient"} );
        }

        public override void UpdateFormSize( )
        {
            base.UpdateFormSize( );
        }

        public IDisposable CreateSelfUpdateLock( )
        {
            return _selfUpdate.CreateLock( );
        }

        /// <summary>
        /// The order matters: the base property is set first because ucSymbolList.Init reads
        /// ParentFrmOrder back, and _utils receives the parent before it is handed to the symbol
        /// list. The keyboard navigator is created last, once the parent form is known.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                ucSymbolList.Init(_utils, ParentFrmOrder.OnlineHelp);
                ucSymbolList.ConfigurePartialQty( cmbSellSymbol );
                
                _utils.AddValidatedControls( new Control[] {ParentFrmOrder.StrategyControl});

                CreateNavigator( );
            }
        }

        void IOrderForm.TicketClosed( )
        {
        }

        void IOrderForm.UpdateForm( )
        {
        }

        /// <summary>
        /// MarketMakerFuture is the only strategy this form claims.
        /// </summary>
        public static bool Handles( UiStrategy strategy )
        {
            return strategy == UiStrategy.MarketMakerFuture;
        }

        /// <summary>
        /// Writes a whole-number quantity into the sell box for leg 0 or the buy box for leg 1. Any
        /// other index is logged, and no field changes. For example, 1500 shown with "N0" fills in
        /// the formatted whole number.
        /// </summary>
        public void SetQuantity( int legIndex, double qty )
        {
            var formatProvider = ( ( Registry<Dictionary<Type, object>, Dictionary<tuple<Type, ObjectArrayWrapper>, object>> )ip ).Get<IFormatProvider>( );

            string formatedQty = qty.ToString( "N0", formatProvider );
            switch ( legIndex )
            {
                case 0:
                    txtSellQty.Text = formatedQty;
                    break;
                case 1:
                    txtBuyQty.Text = formatedQty;
                    break;
                default:
                    Log.Error( "Invalid legIndex={0} in FrmSpreadMarket", legIndex );
                    break;
            }
        }

        /// <summary>
        /// Labels come from localized resources. Some controls use resource entries whose names
        /// differ from the control, such as the sell quantity using the exposure label and the
        /// max-exposure field using the subdivisions label.
        /// </summary>
        void InitControlNames( )
        {
            lblMaxReplacement.Text = Properties.Resources.MaxReplacementTitle;
            chkExecOnlyOnPrice.Text = Properties.Resources.ExecOnlyOnPriceTitle;
            lblSuspendTime.Text = Properties.Resources.SuspendTimeTitle;
            lblSpreadCloseInterval.Text = Properties.Resources.SpreadCloseIntervalTitle16;
            lblClient.Text = Properties.Resources.Client;
            lblMaxExposure.Text = Properties.Resources.NumberOfSubdivisions;
            lblBuyQty.Text = Properties.Resources.BuyQtyTitle8;
            lblSellQty.Text = Properties.Resources.ExposureQtyLabel;
            chkIgnoreTunnel.Text = Properties.Resources.IgnoreTunnelTitle;
            lblBuyMissLegQty.Text = Properties.Resources.BuyMissLegQty;
            lblSellMissLegQty.Text = Properties.Resources.SellMissLegQty;
            lblBuyJumpQty.Text = Properties.Resources.BuyJumpQty;
            lblSellJumpQty.Text = Properties.Resources.SellJumpQty;
            lblBuyPartialMissLegQty.Text = Properties.Resources.BuyPartialMissLegQty;
            lblSellPartialMissLegQty.Text = Properties.Resources.SellPartialMissLegQty;
            lblBuyDivisionTol.Text = Properties.Resources.BuyDivisionTolLabel;
            lblSellDivisionTol.Text = Properties.Resources.SellDivisionTolLabel;
            lblBuyWorkDays.Text = Properties.Resources.BuyWorkDays;
            lblSellWorkDays.Text = Properties.Resources.SellWorkDays;
        }

        /// <summary>
        /// Places value at index and pads any gap before it with fillValue. For example, [5] with
        /// index 3, value 9 and fill -1 becomes [5, -1, -1, 9]. An existing slot is overwritten.
        /// </summary>
        private void SetItem( List<int> list, int index, int value, int fillValue )
        {
            while ( list.Count < index )
                list.Add( fillValue );

            if ( list.Count == index )
                list.Add( value );
            else
                list[ index ] = value;
        }

        /// <summary>
        /// The keyboard navigator visits the controls in the order listed, buy before sell within
        /// each pair of fields.
        /// </summary>
        private void CreateNavigator( )
        {
            var autoKeyboardNavigator = new AutoKeyboardNavigator();
                autoKeyboardNavigator.ParentForm = ParentFrmOrder;

                autoKeyboardNavigator.AddControls(
                                   cmbBuySymbol, cmbSellSymbol, cmbClient,
                                   txtBuyQty, txtSellQty, txtSpreadCloseInterval, txtMaxReplacement,
                                   dtpStartTime, chkUseExecutionStartTime,dtpEndTime,
                                   txtBuyRate, txtSellRate,
                                   nudBuyTol, nudSellTol,
                                   nudBuyMissLegQty, nudSellMissLegQty,
                                   nudBuyWorkDays,nudBuyPartialMissLegQty,
                                   nudSellPartialMissLegQty, nudSellWorkDays, nudBuyJumpQty,nudSellJumpQty	,
                                   chkExecOnlyOnPrice
                                   );
        }

        /// <summary>
        /// Values are only requested once both symbols have at least three characters, so partial
        /// typing sends nothing.
        /// </summary>
        void CheckRequestStrategyValues( )
        {
            if ( cmbBuySymbol.Text.Length < 3 || cmbSellSymbol.Text.Length < 3 ) return;

            RequestStrategyValues( );
        }

        /// <summary>
        /// Throws if no parent form is set. Nothing is requested when the host has disabled either
        /// symbol or while a self-update is running. Symbols are sent buy first, then sell, and a
        /// request goes out only when SetSymbols accepts them.
        /// </summary>
        void RequestStrategyValues( )
        {
            var strategyValueRequest = ( ( Registry<Dictionary<Type, object>, Dictionary<tuple<Type, ObjectArrayWrapper>, object>> )ip ).Get<IStrategyValueRequest>( );
            var formOrder = ParentFrmOrder;
            if ( formOrder == null )
                throw new NullReferenceException( "ParentFrmOrder not assigned to FrmSpreadMarket" );

            if ( formOrder.DisabledControls.ContainsKey( "BuySymbol" ) ||
                 formOrder.DisabledControls.ContainsKey( "SellSymbol" ) )
                return;

            if ( _selfUpdate.Locked ) return;

            _buySymbol = cmbBuySymbol.Text;
            _sellSymbol = cmbSellSymbol.Text;

            var symbols = new List<string>( );
            symbols.Add( cmbBuySymbol.Text.Trim( ) );
            symbols.Add( cmbSellSymbol.Text.Trim( ) );

            var valid = strategyValueRequest.SetSymbols( symbols );
            if ( valid ) strategyValueRequest.RequestStrategyValues( );
        }

        /// <summary>
        /// For MarketMakerFuture, the buy side is forced to a stock symbol type and the sell side
        /// to a BMF future, and any type that already matches is kept.
        /// </summary>
        void UpdateUiFromStrategy( )
        {
            var strategy = ParentFrmOrder.Strategy;
            switch ( strategy )
            {
                case UiStrategy.MarketMakerFuture:
                {
                    if (!Utils.IsStock(cmbBuySymbol.SymbolType)) cmbBuySymbol.SymbolType = _utils.GetCurDefaultStock( );
                    if (!Utils.IsFuture(cmbSellSymbol.SymbolType)) cmbSellSymbol.SymbolType = SymbolType.BmfFut;
                }
                    break;
            }
        }

        /// <summary>
        /// Returns None when there is no parent form, or when the current strategy is not
        /// MarketMakerFuture.
        /// </summary>
        UiStrategy GetStrategyForCurrentUi( )
        {
            if ( ParentFrmOrder == null ) return UiStrategy.None;

            var strategy = Strategy;
            switch ( strategy )
            {
                case UiStrategy.MarketMakerFuture:              
                    return UiStrategy.MarketMakerFuture;
            }
            return UiStrategy.None;
        }

        /// <summary>
        /// Pushes the UI's strategy to the parent when they differ. If the user picked a strategy
        /// and the configuration forbids automatic changes, an error is shown on the strategy
        /// control instead, and nothing changes.
        /// </summary>
        void UpdateStrategyFromUi( )
        {
            var strategy = GetStrategyForCurrentUi( );
            if ( strategy != UiStrategy.None )
            {
                if ( strategy != ParentFrmOrder.Strategy )
                {
                    if ( ParentFrmOrder.StrategyPicked && Interface.Config.User.PreventStrategyAutoChange )
                    {
                        _errorValidator.ValidateError( ParentFrmOrder.StrategyControl,
                            Properties.Resources.InvalidStrategyForSymbolAndMethodCombination );
                        return;
                    }

                    _lastSetUiStrategy = strategy;
                    ParentFrmOrder.Strategy = strategy;
                }
                _errorValidator.ValidateSuccess( ParentFrmOrder.StrategyControl );
            }
        }

        /// <summary>
        /// Sets the leg count from the subdivision text, with 3 as the fallback given to
        /// ParseIntOrDefault. A value of zero or less also yields 3 legs but raises a validation
        /// error on the field. For example, "5" gives five legs and "0" gives three.
        /// </summary>
        private void txtMaxExposure_TextChanged(object sender, EventArgs e)
        {            
            var num = _utils.ParseIntOrDefault( txtMaxExposure.Text, 3);
            if ( num <= 0 )
            {
                num = 3;
                _errorValidator.ValidateIntWithName( txtMaxExposure, txtMaxExposure.Text, Validator.Compare.IsGreater, 0,
                    lblMaxExposure.Text );
            }
            ucSymbolList.NumLegs = num;
            ucSymbolList.ConfigurePartialQty( cmbSellSymbol);
        }

        /// <summary>
        /// The buy side prefers the ask price, then the last trade, then the bid. For example, ask
        /// 0 and trade 10.5 give 10.5.
        /// </summary>
        private float GetBuyPrice( StrategyValue value )
        {
            if ( value.askPrice != 0.0 ) return value.askPrice;
            if ( value.tradePrice != 0.0 ) return value.tradePrice;
            return value.bidPrice;
        }

        /// <summary>
        /// The sell side mirrors this: the bid first, then the last trade, then the ask.
        /// </summary>
        private float GetSellPrice( StrategyValue value )
        {
            if ( value.bidPrice != 0.0 ) return value.bidPrice;
            if ( value.tradePrice != 0.0 ) return value.tradePrice;
            return value.askPrice;
        }

        private void cmbBuySymbol_Validating( object sender, CancelEventArgs e )
        {
            ValidateSymbols( e );
        }

        private void cmbSellSymbol_Validating( object sender, CancelEventArgs e )
        {
            ValidateSymbols( e );
        }

        /// <summary>
        /// A user-triggered validation also revalidates the other quantity. Passing a null sender
        /// to the other handler stops it from calling back, which prevents endless recursion.
        /// </summary>
        private void txtBuyQty_Validating( object sender, CancelEventArgs e )
        {
            if ( !txtBuyQty.Enabled ) return;

            if ( sender != null ) txtSellQty_Validating( null, null );
            ValidateQty( txtBuyQty, lblBuyQty.Text, txtSellQty, e );
        }

        private void txtSellQty_Validating( object sender, CancelEventArgs e )
        {
            if ( !txtSellQty.Enabled ) return;

            if ( sender != null ) txtBuyQty_Validating( null, null );
            ValidateQty( txtSellQty, lblSellQty.Text, txtBuyQty, e );
        }

        /// <summary>
        /// When the other quantity is filled, the protocol is 68 or later, the user lacks the
        /// Robot.Order.AutoQty permission and this field is empty, an error is raised. Otherwise an
        /// empty field is acceptable only under the MissLegQty method with the other quantity
        /// filled. Anything else must be non-empty, a positive integer and pass the fat-finger
        /// check.
        /// </summary>
        void ValidateQty( TextBox txtQty, string txtQtyTitle, TextBox txtOtherQty, EventArgs e )
        {
            var toolModel = ( ( Registry<Dictionary<Type, object>, Dictionary<tuple<Type, ObjectArrayWrapper>, object>> )ip ).Get<PermissionSet>( );

            var validateAgainstTrailingQty = txtOtherQty.Text.Length != 0;
            if (validateAgainstTrailingQty && ProtocolVersion >= 68 && !toolModel.Has("Robot.Order.AutoQty") && txtQty.Text.Length == 0 )
            {
                _errorValidator.ValidateError( txtQty, Properties.Resources.FieldCannotBeEmptyNoPermission,
                    "Robot.Order.AutoQty" );
                return;
            }
            
            var method = Method;
            if ( method != SpreadMethod.MissLegQty ) validateAgainstTrailingQty = false;

            if ( !validateAgainstTrailingQty &&
                 !_errorValidator.ValidateNotEmptyWithName( txtQty, txtQty.Text, txtQtyTitle,
                     String.Format( Properties.Resources.FieldCannotBeEmptyOn, Strategy.ToString( ) ) ) )
                return;

            // In the miss-leg case, when ValidateEmpty returns true, the integer and fat-finger
            // checks are skipped.
            if ( validateAgainstTrailingQty && _errorValidator.ValidateEmpty( txtQty, txtQty.Text ) )
                return;

            _errorValidator.ValidateInt( txtQty, Validator.Compare.IsGreater, 0 );

            _utils.ValidateQtyFatFinger( txtQty, e );
        }
    }
}
