using LorraLin.Logging;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common;
using static LorraLin.Interface.Core.Utils;
using static LorraLin.Interface.Core.CustomComboBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiForms.Strategies
{
    internal partial class FrmSpreadMarket : FrmStrategyBase, IOrderForm
    {
        // An older copy of the form's constructor, validation and order mapping, written against a settings API
        // (AppSettingsManager, BaseParams, ...) that no part holds; nothing calls it. Never defined: see the README.
#if APP_SETTINGS_PARAMS
        private FrmStrategyBase frmConfirmation;
        private AppStrSpreadMarket appStrSpreadMarket;
        private AppStrOptions dbStrategy;
        private SpreadMarketOutput spreadMarketOutput;

        #region Construtores

        public FrmSpreadMarket()
        {
            // base.appStr is already set here because the base constructor runs before this body.
            this.appStrSpreadMarket = (AppStrSpreadMarket)base.appStr;
            this.appStrSpreadMarket.FormControl = this;

            InitializeComponent();

            // SetupOrderForm runs only at run time, not inside the designer.
            if (this.DesignMode == false)
            {
                this.SetupOrderForm();
            }
        }

        public FrmSpreadMarket(AppStrSpreadMarket appStr)
        {
            this.appStrSpreadMarket = appStr;
            this.appStrSpreadMarket.FormControl = this;

            InitializeComponent();

            if (this.DesignMode == false)
            {
                this.SetupOrderForm();
            }
        }

        #endregion
        #region Eventos Básicos
        #endregion
        #region TextBox Events

        #endregion

        #region Botões de Atalho

        #endregion

        #region ComboSymbol Events


        #endregion

        #region Persistência

        public override ValidationResult IsControlValid()
        {
            // Base validation runs first, and its non-Valid result is returned unchanged.
            ValidationResult obj = base.IsControlValid();
            if (obj != ValidationResult.Valid)
            {
                return obj;
            }

            #region Ambiente

            // A symbol made only of spaces counts as empty.
            if (string.IsNullOrEmpty(cmbBuySymbol.Text.Trim()))
            {
                return ValidationResult.InvalidParams;
            }
            if (string.IsNullOrEmpty(cmbSellSymbol.Text.Trim()))
            {
                return ValidationResult.InvalidParams;
            }
            #endregion


            return ValidationResult.Valid;
        }

        public override BaseParams RefreshSendParam(bool askConfirmation = false)
        {
            // The generic fields are refreshed before the spread-specific ones.
            this.RefreshSendParamGeneric(AppSettingsManager.AppSettings);

            #region Ambiente

            // The work-day convention comes from the sell symbol first, then the buy symbol, with
            // both texts trimmed.
            var workdaysConvention = PathTreeCtrl.GetWdConvention(cmbSellSymbol.Text.Trim(), cmbBuySymbol.Text.Trim());

            //Venda
            var comboSym = (CmbSymbolWithType)cmbSellSymbol;
            var symSell = new FinancialInstrument();
            symSell.Symbol = comboSym.Symbol;
            symSell.Type = comboSym.CodeType;
            var sideSell = OrderSide.Sell;

            //Compra
            comboSym = (CmbSymbolWithType)cmbBuySymbol;
            var symBuy = new FinancialInstrument();
            symBuy.Symbol = comboSym.Symbol;
            symBuy.Type = comboSym.CodeType;
            var sideBuy = OrderSide.Purchase;

            // Each symbol gets a buy leg and a sell leg with coefficient 1.0. Sym1 always holds
            // the buy symbol and Sym2 the sell symbol, and AssignParam relies on that to read them
            // back.
            AppSettingsManager.AppSettings.SpreadMrkt_Sym1Legs = new List<OrderRequestLeg>();
            AppSettingsManager.AppSettings.SpreadMrkt_Sym1Legs.Add(new OrderRequestLeg(0, symBuy, sideBuy, workdaysConvention, 1.0, TradingSecurities.CalculateClosePrice(symBuy), 0, 0));
            AppSettingsManager.AppSettings.SpreadMrkt_Sym1Legs.Add(new OrderRequestLeg(0, symBuy, sideSell, workdaysConvention, 1.0, TradingSecurities.CalculateClosePrice(symBuy), 0, 0));

            AppSettingsManager.AppSettings.SpreadMrkt_Sym2Legs = new List<OrderRequestLeg>();
            AppSettingsManager.AppSettings.SpreadMrkt_Sym2Legs.Add(new OrderRequestLeg(0, symSell, sideBuy, workdaysConvention, 1.0, TradingSecurities.CalculateClosePrice(symSell), 0, 0));
            AppSettingsManager.AppSettings.SpreadMrkt_Sym2Legs.Add(new OrderRequestLeg(0, symSell, sideSell, workdaysConvention, 1.0, TradingSecurities.CalculateClosePrice(symSell), 0, 0));

            // With no client selected, -1 is stored.
            AppSettingsManager.AppSettings.SpreadMrkt_ClientId = cmbClient.SelectedValue == null ? -1 : Convert.ToInt32(cmbClient.SelectedValue);
            AppSettingsManager.AppSettings.SpreadMrkt_Explicit = false;
            // The '0' prefix turns empty text into "0" and "15" into "015", which is 15. A leading
            // minus gives "0-5", which does not parse and throws FormatException.
            AppSettingsManager.AppSettings.SpreadMrkt_SpreadCloseInterval = Convert.ToInt32(('0' + txtSpreadCloseInterval.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_MaxReplacement = Convert.ToInt32(('0' + txtMaxReplacement.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_MaxExposure = Convert.ToDouble(('0' + txtMaxExposure.Text.Trim()));


            // DateTime.MinValue marks "use the current time". AssignParam turns it back into a
            // checked box with the picker at UtcNow.
            AppSettingsManager.AppSettings.SpreadMrkt_StartTime = chkUseExecutionStartTime.Checked == true ? DateTime.MinValue : dtpStartTime.Value;
            AppSettingsManager.AppSettings.SpreadMrkt_SuspendTime = dtpSuspendTime.Value;
            // Without an explicit end time, the end time is DateTime.MaxValue when UseNoEndTime is
            // on, otherwise the suspend time.
            if (chkEndTime.Checked == true)
            {
                AppSettingsManager.AppSettings.SpreadMrkt_EndTime = dtpEndTime.Value;
            }
            else
            {
                if (AppSettingsManager.AppSettings.SpreadMrkt_StartTime > AppSettingsManager.AppSettings.SpreadMrkt_SuspendTime)
                {
                    AppSettingsManager.AppSettings.SpreadMrkt_EndTime = MasterFeaturesProvider.UseNoEndTime ? DateTime.MaxValue : AppSettingsManager.AppSettings.SpreadMrkt_SuspendTime;
                }
                else
                {
                    AppSettingsManager.AppSettings.SpreadMrkt_EndTime = MasterFeaturesProvider.UseNoEndTime ? DateTime.MaxValue : AppSettingsManager.AppSettings.SpreadMrkt_SuspendTime;
                }
            }

            AppSettingsManager.AppSettings.SpreadMrkt_IgnoreTunnel = chkIgnoreTunnel.Checked;
            AppSettingsManager.AppSettings.SpreadMrkt_OnlyLimit = false;
            AppSettingsManager.AppSettings.SpreadMrkt_ExecOnlyOnPrice = chkExecOnlyOnPrice.Checked;

            // Taxas
            AppSettingsManager.AppSettings.SpreadMrkt_SellRateAbs = Convert.ToDouble(('0' + txtSellRate.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_BuyRateAbs = Convert.ToDouble(('0' + txtBuyRate.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellWorkDays = Convert.ToInt32(nudSellWorkDays.Value);
            AppSettingsManager.AppSettings.SpreadMrkt_BuyWorkDays = Convert.ToInt32(nudBuyWorkDays.Value);
            AppSettingsManager.AppSettings.SpreadMrkt_SellWorkDays = Convert.ToInt32(nudSellWorkDays.Value);

            AppSettingsManager.AppSettings.SpreadMrkt_BuyJumpQty = Convert.ToInt32(('0' + nudBuyJumpQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellJumpQty = Convert.ToInt32(('0' + nudSellJumpQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_BuyMissLegQty = Convert.ToInt32(('0' + nudBuyMissLegQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellMissLegQty = Convert.ToInt32(('0' + nudSellMissLegQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_BuyPartialMissLegQty = Convert.ToInt32(('0' + nudBuyPartialMissLegQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellPartialMissLegQty = Convert.ToInt32(('0' + nudSellPartialMissLegQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_BuyTol = Convert.ToDouble(('0' + nudBuyTol.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellTol = Convert.ToDouble(('0' + nudSellTol.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_SellQty = Convert.ToInt32(('0' + txtSellQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_BuyQty = Convert.ToInt32(('0' + txtBuyQty.Text.Trim()));
            AppSettingsManager.AppSettings.SpreadMrkt_ViewOutput = false;
            #endregion

            // The settings written above are handed back through SpreadMrkt_Params.
            return AppSettingsManager.AppSettings.SpreadMrkt_Params;
        }

        public override void AssignParam(BaseParams baseParam)
        {
            // The parameter must be a StrAppSettings, or the cast throws InvalidCastException.
            var param = (StrAppSettings)baseParam;
            base.AssignParamGeneric(param);

            #region Ambiente

            // The lookups expect Sym2Legs to hold a sell-side leg and Sym1Legs a buy-side leg, as
            // RefreshSendParam writes them. FirstOrDefault returns null otherwise, and reading
            // .Symbol then throws.
            cmbSellSymbol.Text = param.SpreadMrkt_Sym2Legs.FirstOrDefault(obj => obj.Side.IsSellSide()).Symbol.Symbol;
            cmbBuySymbol.Text = param.SpreadMrkt_Sym1Legs.FirstOrDefault(obj => obj.Side.IsBuySide()).Symbol.Symbol;

            SetComboValue(cmbClient, "Value", param.SpreadMrkt_ClientId.ToString());
            txtSpreadCloseInterval.Text = param.SpreadMrkt_SpreadCloseInterval.ToString();
            txtMaxReplacement.Text = param.SpreadMrkt_MaxReplacement.ToString();
            txtMaxExposure.Text = param.SpreadMrkt_MaxExposure.ToString();

            // A start of DateTime.MinValue means "use the current time".
            chkUseExecutionStartTime.Checked = param.SpreadMrkt_StartTime == DateTime.MinValue ? true : false;
            dtpStartTime.Value = (chkUseExecutionStartTime.Checked ? DateTime.UtcNow : param.SpreadMrkt_StartTime);
            // A MinValue end becomes DateTime.MaxValue under UseNoEndTime, otherwise the trading
            // schedule end. The picker can't hold DateTime.MaxValue, so such an end keeps its time
            // of day on today's date.
            dtpEndTime.Value = FixDateRangeForDateTimePicker(param.SpreadMrkt_EndTime == DateTime.MinValue ? MasterFeaturesProvider.UseNoEndTime ? DateTime.MaxValue : ExecutionControllerProvider.EndTradingSchedule : param.SpreadMrkt_EndTime);
            // A MinValue suspend time falls back to the start picker, so dtpStartTime must be set
            // before this line.
            dtpSuspendTime.Value = (param.SpreadMrkt_SuspendTime == DateTime.MinValue ? dtpStartTime.Value : param.SpreadMrkt_SuspendTime);
            // The box follows the server schedule flag, not the saved parameters.
            chkEndTime.Checked = MasterFeaturesProvider.HasServerSchedule;

            chkIgnoreTunnel.Checked = param.SpreadMrkt_IgnoreTunnel;
            chkExecOnlyOnPrice.Checked = param.SpreadMrkt_ExecOnlyOnPrice;


            #endregion

            #region Params
            //Taxas
            txtSellRate.Text = param.SpreadMrkt_SellRateAbs.ToString(DefaultValueDot);
            // Rates are written with DefaultValueDot, and on saving they are read back through the
            // '0'-prefix conversion.
            txtBuyRate.Text = param.SpreadMrkt_BuyRateAbs.ToString(DefaultValueDot);
            nudSellWorkDays.Value = Convert.ToDecimal(param.SpreadMrkt_SellWorkDays);
            nudBuyWorkDays.Value = Convert.ToDecimal(param.SpreadMrkt_BuyWorkDays);
            // The jump and partial miss-leg boxes keep the default 0–100 range. A saved value
            // outside it makes the Value setter throw ArgumentOutOfRangeException.
            nudSellJumpQty.Value = Convert.ToDecimal(param.SpreadMrkt_SellJumpQty);
            nudBuyJumpQty.Value = Convert.ToDecimal(param.SpreadMrkt_BuyJumpQty);

            nudSellMissLegQty.Value = Convert.ToDecimal(param.SpreadMrkt_SellMissLegQty);
            nudBuyMissLegQty.Value = Convert.ToDecimal(param.SpreadMrkt_BuyMissLegQty);
            nudSellPartialMissLegQty.Value = Convert.ToDecimal(param.SpreadMrkt_SellPartialMissLegQty);
            nudBuyPartialMissLegQty.Value = Convert.ToDecimal(param.SpreadMrkt_BuyPartialMissLegQty);
            // The tolerances are set after the miss-leg quantities, so their ValueChanged handlers
            // leave each miss-leg box stepping by the loaded tolerance.
            nudSellTol.Value = Convert.ToDecimal(param.SpreadMrkt_SellTol);
            nudBuyTol.Value = Convert.ToDecimal(param.SpreadMrkt_BuyTol);

            txtSellQty.Text = param.SpreadMrkt_SellQty.ToString();
            txtBuyQty.Text = param.SpreadMrkt_BuyQty.ToString();
            #endregion
        }

        public SpreadMarketOutput GetSpreadMarketOutput()
        {
            return spreadMarketOutput;
        }

        /// <summary>
        /// The previous output is disposed before it is replaced, so this form owns whatever is
        /// passed in. Passing the instance already held disposes it and then keeps it. Passing null
        /// disposes the old one and clears the field.
        /// </summary>
        public void SetSpreadMarketOutput(SpreadMarketOutput output)
        {
            if (spreadMarketOutput != null)
            {
                spreadMarketOutput.Dispose();
            }

            this.spreadMarketOutput = output;
        }
        #endregion
#endif

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSpreadMarket));
            this.pnlSellRate = new Panel();
            this.btnSellRateOptions = new Button();
            this.lblSellRate = new Label();
            this.txtSellRate = new TextBox();
            this.lblSellYearRateColor = new Label();
            this.lblSellRateSource = new Label();
            this.pnlBuyRate = new Panel();
            this.btnBuyRateOptions = new Button();
            this.lblBuyRate = new Label();
            this.txtBuyRate = new TextBox();
            this.lblBuyRateColor = new Label();
            this.lblBuyRateSource = new Label();
            this.pnlSellWorkDays = new Panel();
            this.btnSellWorkDaysOptions = new Button();
            this.lblSellWorkDays = new Label();
            this.nudSellWorkDays = new NumericUpDown();
            this.chkSellAutoWorkDays = new CheckBox();
            this.lblSellWorkDaysColor = new Label();
            this.btnSellCalendar = new Button();
            this.pnlBuyWorkDays = new Panel();
            this.btnBuyWorkDaysOptions = new Button();
            this.lblBuyWorkDays = new Label();
            this.nudBuyWorkDays = new NumericUpDown();
            this.chkBuyAutoWorkDays = new CheckBox();
            this.btnBuyCalendar = new Button();
            this.lblBuyWorkDaysColor = new Label();
            this.pnlSellJumpQty = new Panel();
            this.btnSellJumpQtyOptions = new Button();
            this.lblSellJumpQty = new Label();
            this.nudSellJumpQty = new NumericUpDown();
            this.lblSellJumpQtyColor = new Label();
            this.pnlBuyJumpQty = new Panel();
            this.btnBuyJumpQtyOptions = new Button();
            this.lblBuyJumpQty = new Label();
            this.nudBuyJumpQty = new NumericUpDown();
            this.lblBuyJumpQtyColor = new Label();
            this.pnlSellTol = new Panel();
            this.lblSellTol = new Label();
            this.btnSellTolOptions = new Button();
            this.nudSellTol = new NumericUpDown();
            this.lblSellTolColor = new Label();
            this.pnlSellMissLegQty = new Panel();
            this.lblSellMissLegQty = new Label();
            this.btnSellMissLegQtyOptions = new Button();
            this.nudSellMissLegQty = new NumericUpDown();
            this.lblSellMissLegQtyColor = new Label();
            this.pnlBuyTol = new Panel();
            this.lblBuyTol = new Label();
            this.btnBuyTolOptions = new Button();
            this.lblBuyTolColor = new Label();
            this.nudBuyTol = new NumericUpDown();
            this.pnlBuyMissLegQty = new Panel();
            this.lblBuyMissLegQty = new Label();
            this.btnBuyMissLegQtyOptions = new Button();
            this.lblBuyMissLegQtyColor = new Label();
            this.nudBuyMissLegQty = new NumericUpDown();
            this.pnlSellPartialMissLegQty = new Panel();
            this.lblSellPartialMissLegQty = new Label();
            this.btnSellPartialMissLegQtyOptions = new Button();
            this.nudSellPartialMissLegQty = new NumericUpDown();
            this.label2 = new Label();
            this.pnlBuyPartialMissLegQty = new Panel();
            this.lblBuyPartialMissLegQty = new Label();
            this.btnBuyPartialMissLegQtyOptions = new Button();
            this.nudBuyPartialMissLegQty = new NumericUpDown();
            this.label5 = new Label();
            this.tlpSellSymbol = new TableLayoutPanel();
            this.lblSellSymbol = new Label();
            this.lblSellSymbolColor = new Label();
            this.cmbSellSymbol = new CmbSymbolWithType();
            this.tlpBuySymbol = new TableLayoutPanel();
            this.lblBuySymbolColor = new Label();
            this.lblBuySymbol = new Label();
            this.cmbBuySymbol = new CmbSymbolWithType();
            this.pnlClient = new Panel();
            this.cmbClient = new ComboBox();
            this.lblClient = new Label();
            this.flpSpreadCloseInterval = new FlowLayoutPanel();
            this.lblSpreadCloseInterval = new Label();
            this.btnSpreadCloseIntervalOptions = new Button();
            this.txtSpreadCloseInterval = new TextBox();
            this.flpMaxReplacement = new FlowLayoutPanel();
            this.lblMaxReplacement = new Label();
            this.btnMaxReplacementOptions = new Button();
            this.txtMaxReplacement = new TextBox();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.flpSuspendTime = new FlowLayoutPanel();
            this.lblSuspendTime = new Label();
            this.btnSuspendTimeOptions = new Button();
            this.dtpSuspendTime = new DateTimePicker();
            this.pnlEndTime = new Panel();
            this.dtpEndTime = new DateTimePicker();
            this.chkEndTime = new CheckBox();
            this.pnlStartTime = new Panel();
            this.dtpStartTime = new DateTimePicker();
            this.lblStartTime = new Label();
            this.chkUseExecutionStartTime = new CheckBox();
            this.ucSymbolList = new UcSymbolList();
            this.flpMaxExposure = new FlowLayoutPanel();
            this.lblMaxExposure = new Label();
            this.btnCoef2 = new Button();
            this.txtMaxExposure = new TextBox();
            this.chkIgnoreTunnel = new CheckBox();
            this.chkExecOnlyOnPrice = new CheckBox();
            this.errorProvider = new ErrorProvider(this.components);
            this.txtBuyDivisionTol = new TextBox();
            this.txtSellDivisionTol = new TextBox();
            this.txtSellQty = new TextBox();
            this.txtBuyQty = new TextBox();
            this.warningProvider = new ErrorProvider(this.components);
            this.toolTip = new ToolTip(this.components);
            this.flpCheckBoxes = new FlowLayoutPanel();
            this.pnlBuyDivisionTol = new Panel();
            this.button2 = new Button();
            this.lblBuyDivisionTol = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.pnlSellDivisionTol = new Panel();
            this.button1 = new Button();
            this.lblSellDivisionTol = new Label();
            this.label3 = new Label();
            this.label8 = new Label();
            this.tlpSellQty = new Panel();
            this.lblSellQty = new Label();
            this.label4 = new Label();
            this.tlpBuyQty = new Panel();
            this.lblBuyQty = new Label();
            this.label11 = new Label();
            this.pnlSellRate.SuspendLayout();
            this.pnlBuyRate.SuspendLayout();
            this.pnlSellWorkDays.SuspendLayout();
            ((ISupportInitialize)(this.nudSellWorkDays)).BeginInit();
            this.pnlBuyWorkDays.SuspendLayout();
            ((ISupportInitialize)(this.nudBuyWorkDays)).BeginInit();
            this.pnlSellJumpQty.SuspendLayout();
            ((ISupportInitialize)(this.nudSellJumpQty)).BeginInit();
            this.pnlBuyJumpQty.SuspendLayout();
            ((ISupportInitialize)(this.nudBuyJumpQty)).BeginInit();
            this.pnlSellTol.SuspendLayout();
            ((ISupportInitialize)(this.nudSellTol)).BeginInit();
            this.pnlSellMissLegQty.SuspendLayout();
            ((ISupportInitialize)(this.nudSellMissLegQty)).BeginInit();
            this.pnlBuyTol.SuspendLayout();
            ((ISupportInitialize)(this.nudBuyTol)).BeginInit();
            this.pnlBuyMissLegQty.SuspendLayout();
            ((ISupportInitialize)(this.nudBuyMissLegQty)).BeginInit();
            this.pnlSellPartialMissLegQty.SuspendLayout();
            ((ISupportInitialize)(this.nudSellPartialMissLegQty)).BeginInit();
            this.pnlBuyPartialMissLegQty.SuspendLayout();
            ((ISupportInitialize)(this.nudBuyPartialMissLegQty)).BeginInit();
            this.tlpSellSymbol.SuspendLayout();
            this.tlpBuySymbol.SuspendLayout();
            this.pnlClient.SuspendLayout();
            this.flpSpreadCloseInterval.SuspendLayout();
            this.flpMaxReplacement.SuspendLayout();
            this.flpSuspendTime.SuspendLayout();
            this.pnlEndTime.SuspendLayout();
            this.pnlStartTime.SuspendLayout();
            this.flpMaxExposure.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            ((ISupportInitialize)(this.warningProvider)).BeginInit();
            this.flpCheckBoxes.SuspendLayout();
            this.pnlBuyDivisionTol.SuspendLayout();
            this.pnlSellDivisionTol.SuspendLayout();
            this.tlpSellQty.SuspendLayout();
            this.tlpBuyQty.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSellRate
            // 
            this.pnlSellRate.AccessibleName = "pnlSellRate";
            this.pnlSellRate.Controls.Add(this.btnSellRateOptions);
            this.pnlSellRate.Controls.Add(this.lblSellRate);
            this.pnlSellRate.Controls.Add(this.txtSellRate);
            this.pnlSellRate.Controls.Add(this.lblSellYearRateColor);
            this.pnlSellRate.Controls.Add(this.lblSellRateSource);
            this.pnlSellRate.Location = new Point(162, 169);
            this.pnlSellRate.Margin = new Padding(1);
            this.pnlSellRate.Name = "pnlSellRate";
            this.pnlSellRate.Size = new Size(159, 57);
            this.pnlSellRate.TabIndex = 14;
            // 
            // btnSellRateOptions
            // 
            this.btnSellRateOptions.AccessibleName = "btnSellRateOptions";
            this.btnSellRateOptions.FlatAppearance.BorderSize = 0;
            this.btnSellRateOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellRateOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellRateOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellRateOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellRateOptions.ImeMode = ImeMode.NoControl;
            this.btnSellRateOptions.Location = new Point(141, 2);
            this.btnSellRateOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnSellRateOptions.Name = "btnSellRateOptions";
            this.btnSellRateOptions.Size = new Size(15, 12);
            this.btnSellRateOptions.TabIndex = 2;
            this.btnSellRateOptions.TabStop = false;
            this.btnSellRateOptions.UseVisualStyleBackColor = true;
            this.btnSellRateOptions.Visible = false;
            // 
            // lblSellRate
            // 
            this.lblSellRate.AccessibleName = "lblSellRate";
            this.lblSellRate.AutoEllipsis = true;
            this.lblSellRate.BackColor = Color.Transparent;
            this.lblSellRate.ImeMode = ImeMode.NoControl;
            this.lblSellRate.Location = new Point(26, 1);
            this.lblSellRate.Name = "lblSellRate";
            this.lblSellRate.Size = new Size(124, 14);
            this.lblSellRate.TabIndex = 0;
            this.lblSellRate.Text = "Sell year. rate (%)";
            this.lblSellRate.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtSellRate
            // 
            this.txtSellRate.AccessibleName = "txtSellRate";
            this.errorProvider.SetIconAlignment(this.txtSellRate, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellRate, ErrorIconAlignment.MiddleLeft);
            this.txtSellRate.Location = new Point(28, 17);
            this.txtSellRate.Name = "txtSellRate";
            this.txtSellRate.Size = new Size(120, 20);
            this.txtSellRate.TabIndex = 1;
            this.txtSellRate.Validating += new CancelEventHandler(this.txtSellRate_Validating);
            // 
            // lblSellYearRateColor
            // 
            this.lblSellYearRateColor.AccessibleName = "lblSellYearRateColor";
            this.lblSellYearRateColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellYearRateColor.ImeMode = ImeMode.NoControl;
            this.lblSellYearRateColor.Location = new Point(25, 18);
            this.lblSellYearRateColor.Name = "lblSellYearRateColor";
            this.lblSellYearRateColor.Size = new Size(2, 18);
            this.lblSellYearRateColor.TabIndex = 16;
            // 
            // lblSellRateSource
            // 
            this.lblSellRateSource.AutoEllipsis = true;
            this.lblSellRateSource.ForeColor = Color.Gray;
            this.lblSellRateSource.ImeMode = ImeMode.NoControl;
            this.lblSellRateSource.Location = new Point(22, 39);
            this.lblSellRateSource.Name = "lblSellRateSource";
            this.lblSellRateSource.Size = new Size(131, 13);
            this.lblSellRateSource.TabIndex = 56;
            // 
            // pnlBuyRate
            // 
            this.pnlBuyRate.AccessibleName = "pnlBuyRate";
            this.pnlBuyRate.Controls.Add(this.btnBuyRateOptions);
            this.pnlBuyRate.Controls.Add(this.lblBuyRate);
            this.pnlBuyRate.Controls.Add(this.txtBuyRate);
            this.pnlBuyRate.Controls.Add(this.lblBuyRateColor);
            this.pnlBuyRate.Controls.Add(this.lblBuyRateSource);
            this.pnlBuyRate.Location = new Point(5, 169);
            this.pnlBuyRate.Margin = new Padding(1);
            this.pnlBuyRate.Name = "pnlBuyRate";
            this.pnlBuyRate.Size = new Size(156, 57);
            this.pnlBuyRate.TabIndex = 13;
            // 
            // btnBuyRateOptions
            // 
            this.btnBuyRateOptions.AccessibleName = "btnBuyRateOptions";
            this.btnBuyRateOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyRateOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyRateOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyRateOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyRateOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyRateOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyRateOptions.Location = new Point(139, 2);
            this.btnBuyRateOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyRateOptions.Name = "btnBuyRateOptions";
            this.btnBuyRateOptions.Size = new Size(15, 12);
            this.btnBuyRateOptions.TabIndex = 2;
            this.btnBuyRateOptions.TabStop = false;
            this.btnBuyRateOptions.UseVisualStyleBackColor = true;
            this.btnBuyRateOptions.Visible = false;
            // 
            // lblBuyRate
            // 
            this.lblBuyRate.AccessibleName = "lblBuyRate";
            this.lblBuyRate.AutoEllipsis = true;
            this.lblBuyRate.BackColor = Color.Transparent;
            this.lblBuyRate.ImeMode = ImeMode.NoControl;
            this.lblBuyRate.Location = new Point(20, 1);
            this.lblBuyRate.Name = "lblBuyRate";
            this.lblBuyRate.Size = new Size(124, 14);
            this.lblBuyRate.TabIndex = 0;
            this.lblBuyRate.Text = "Buy year. rate (%)";
            this.lblBuyRate.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtBuyRate
            // 
            this.txtBuyRate.AccessibleName = "txtBuyRate";
            this.errorProvider.SetIconAlignment(this.txtBuyRate, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyRate, ErrorIconAlignment.MiddleLeft);
            this.txtBuyRate.Location = new Point(22, 17);
            this.txtBuyRate.Name = "txtBuyRate";
            this.txtBuyRate.Size = new Size(120, 20);
            this.txtBuyRate.TabIndex = 1;
            this.txtBuyRate.Validating += new CancelEventHandler(this.txtBuyRate_Validating);
            // 
            // lblBuyRateColor
            // 
            this.lblBuyRateColor.AccessibleName = "lblBuyRateColor";
            this.lblBuyRateColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuyRateColor.ImeMode = ImeMode.NoControl;
            this.lblBuyRateColor.Location = new Point(18, 18);
            this.lblBuyRateColor.Name = "lblBuyRateColor";
            this.lblBuyRateColor.Size = new Size(2, 18);
            this.lblBuyRateColor.TabIndex = 25;
            // 
            // lblBuyRateSource
            // 
            this.lblBuyRateSource.AutoEllipsis = true;
            this.lblBuyRateSource.ForeColor = Color.Gray;
            this.lblBuyRateSource.ImeMode = ImeMode.NoControl;
            this.lblBuyRateSource.Location = new Point(18, 39);
            this.lblBuyRateSource.Name = "lblBuyRateSource";
            this.lblBuyRateSource.Size = new Size(131, 13);
            this.lblBuyRateSource.TabIndex = 0;
            // 
            // pnlSellWorkDays
            // 
            this.pnlSellWorkDays.Controls.Add(this.btnSellWorkDaysOptions);
            this.pnlSellWorkDays.Controls.Add(this.lblSellWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.nudSellWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.chkSellAutoWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.lblSellWorkDaysColor);
            this.pnlSellWorkDays.Controls.Add(this.btnSellCalendar);
            this.pnlSellWorkDays.Location = new Point(162, 227);
            this.pnlSellWorkDays.Margin = new Padding(1);
            this.pnlSellWorkDays.Name = "pnlSellWorkDays";
            this.pnlSellWorkDays.Size = new Size(158, 61);
            this.pnlSellWorkDays.TabIndex = 18;
            // 
            // btnSellWorkDaysOptions
            // 
            this.btnSellWorkDaysOptions.AccessibleName = "btnSellWorkDaysOptions";
            this.btnSellWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnSellWorkDaysOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellWorkDaysOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellWorkDaysOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellWorkDaysOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellWorkDaysOptions.ImeMode = ImeMode.NoControl;
            this.btnSellWorkDaysOptions.Location = new Point(142, 2);
            this.btnSellWorkDaysOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnSellWorkDaysOptions.Name = "btnSellWorkDaysOptions";
            this.btnSellWorkDaysOptions.Size = new Size(15, 12);
            this.btnSellWorkDaysOptions.TabIndex = 2;
            this.btnSellWorkDaysOptions.TabStop = false;
            this.btnSellWorkDaysOptions.UseVisualStyleBackColor = true;
            this.btnSellWorkDaysOptions.Visible = false;
            // 
            // lblSellWorkDays
            // 
            this.lblSellWorkDays.AccessibleName = "lblSellWorkDays";
            this.lblSellWorkDays.AutoSize = true;
            this.lblSellWorkDays.Enabled = false;
            this.lblSellWorkDays.ImeMode = ImeMode.NoControl;
            this.lblSellWorkDays.Location = new Point(25, 2);
            this.lblSellWorkDays.Name = "lblSellWorkDays";
            this.lblSellWorkDays.Size = new Size(75, 13);
            this.lblSellWorkDays.TabIndex = 0;
            this.lblSellWorkDays.Text = "Sell work days";
            // 
            // nudSellWorkDays
            // 
            this.nudSellWorkDays.AccessibleName = "nudSellWorkDays";
            this.nudSellWorkDays.Location = new Point(28, 17);
            this.nudSellWorkDays.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.nudSellWorkDays.Name = "nudSellWorkDays";
            this.nudSellWorkDays.Size = new Size(95, 20);
            this.nudSellWorkDays.TabIndex = 1;
            this.nudSellWorkDays.ThousandsSeparator = true;
            // 
            // chkSellAutoWorkDays
            // 
            this.chkSellAutoWorkDays.AccessibleName = "chkSellAutoWorkDays";
            this.chkSellAutoWorkDays.AutoSize = true;
            this.chkSellAutoWorkDays.Checked = true;
            this.chkSellAutoWorkDays.CheckState = CheckState.Checked;
            this.chkSellAutoWorkDays.ImeMode = ImeMode.NoControl;
            this.chkSellAutoWorkDays.Location = new Point(28, 38);
            this.chkSellAutoWorkDays.Name = "chkSellAutoWorkDays";
            this.chkSellAutoWorkDays.Size = new Size(48, 17);
            this.chkSellAutoWorkDays.TabIndex = 3;
            this.chkSellAutoWorkDays.TabStop = false;
            this.chkSellAutoWorkDays.Text = "Auto";
            this.chkSellAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkSellAutoWorkDays.CheckedChanged += new EventHandler(this.chkSellAutoWorkDays_CheckedChanged);
            // 
            // lblSellWorkDaysColor
            // 
            this.lblSellWorkDaysColor.AccessibleName = "lblSellWorkDaysColor";
            this.lblSellWorkDaysColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellWorkDaysColor.ImeMode = ImeMode.NoControl;
            this.lblSellWorkDaysColor.Location = new Point(25, 18);
            this.lblSellWorkDaysColor.Name = "lblSellWorkDaysColor";
            this.lblSellWorkDaysColor.Size = new Size(2, 18);
            this.lblSellWorkDaysColor.TabIndex = 27;
            // 
            // btnSellCalendar
            // 
            this.btnSellCalendar.AccessibleName = "btnSellCalendar";
            this.btnSellCalendar.Image = LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnSellCalendar.ImeMode = ImeMode.NoControl;
            this.btnSellCalendar.Location = new Point(125, 16);
            this.btnSellCalendar.Name = "btnSellCalendar";
            this.btnSellCalendar.Size = new Size(30, 22);
            this.btnSellCalendar.TabIndex = 2;
            this.btnSellCalendar.TabStop = false;
            this.btnSellCalendar.UseVisualStyleBackColor = true;
            this.btnSellCalendar.Click += new EventHandler(this.btnSellCalendar_Click);
            // 
            // pnlBuyWorkDays
            // 
            this.pnlBuyWorkDays.AccessibleName = "pnlBuyWorkDays";
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyWorkDaysOptions);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.nudBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.chkBuyAutoWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyCalendar);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDaysColor);
            this.pnlBuyWorkDays.Location = new Point(5, 227);
            this.pnlBuyWorkDays.Margin = new Padding(1);
            this.pnlBuyWorkDays.Name = "pnlBuyWorkDays";
            this.pnlBuyWorkDays.Size = new Size(153, 61);
            this.pnlBuyWorkDays.TabIndex = 17;
            // 
            // btnBuyWorkDaysOptions
            // 
            this.btnBuyWorkDaysOptions.AccessibleName = "btnBuyWorkDaysOptions";
            this.btnBuyWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyWorkDaysOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyWorkDaysOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyWorkDaysOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyWorkDaysOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyWorkDaysOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyWorkDaysOptions.Location = new Point(135, 3);
            this.btnBuyWorkDaysOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyWorkDaysOptions.Name = "btnBuyWorkDaysOptions";
            this.btnBuyWorkDaysOptions.Size = new Size(15, 12);
            this.btnBuyWorkDaysOptions.TabIndex = 2;
            this.btnBuyWorkDaysOptions.TabStop = false;
            this.btnBuyWorkDaysOptions.UseVisualStyleBackColor = true;
            this.btnBuyWorkDaysOptions.Visible = false;
            // 
            // lblBuyWorkDays
            // 
            this.lblBuyWorkDays.AccessibleName = "lblBuyWorkDays";
            this.lblBuyWorkDays.AutoSize = true;
            this.lblBuyWorkDays.Enabled = false;
            this.lblBuyWorkDays.ImeMode = ImeMode.NoControl;
            this.lblBuyWorkDays.Location = new Point(19, 2);
            this.lblBuyWorkDays.Name = "lblBuyWorkDays";
            this.lblBuyWorkDays.Size = new Size(76, 13);
            this.lblBuyWorkDays.TabIndex = 0;
            this.lblBuyWorkDays.Text = "Buy work days";
            // 
            // nudBuyWorkDays
            // 
            this.nudBuyWorkDays.AccessibleName = "nudBuyWorkDays";
            this.nudBuyWorkDays.Location = new Point(22, 17);
            this.nudBuyWorkDays.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.nudBuyWorkDays.Name = "nudBuyWorkDays";
            this.nudBuyWorkDays.Size = new Size(96, 20);
            this.nudBuyWorkDays.TabIndex = 1;
            this.nudBuyWorkDays.ThousandsSeparator = true;
            // 
            // chkBuyAutoWorkDays
            // 
            this.chkBuyAutoWorkDays.AccessibleName = "chkBuyAutoWorkDays";
            this.chkBuyAutoWorkDays.AutoSize = true;
            this.chkBuyAutoWorkDays.Checked = true;
            this.chkBuyAutoWorkDays.CheckState = CheckState.Checked;
            this.chkBuyAutoWorkDays.ImeMode = ImeMode.NoControl;
            this.chkBuyAutoWorkDays.Location = new Point(22, 38);
            this.chkBuyAutoWorkDays.Name = "chkBuyAutoWorkDays";
            this.chkBuyAutoWorkDays.Size = new Size(48, 17);
            this.chkBuyAutoWorkDays.TabIndex = 3;
            this.chkBuyAutoWorkDays.TabStop = false;
            this.chkBuyAutoWorkDays.Text = "Auto";
            this.chkBuyAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkBuyAutoWorkDays.CheckedChanged += new EventHandler(this.chkBuyAutoWorkDays_CheckedChanged);
            // 
            // btnBuyCalendar
            // 
            this.btnBuyCalendar.AccessibleName = "btnBuyCalendar";
            this.btnBuyCalendar.Image = LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnBuyCalendar.ImeMode = ImeMode.NoControl;
            this.btnBuyCalendar.Location = new Point(121, 16);
            this.btnBuyCalendar.Name = "btnBuyCalendar";
            this.btnBuyCalendar.Size = new Size(30, 22);
            this.btnBuyCalendar.TabIndex = 2;
            this.btnBuyCalendar.TabStop = false;
            this.btnBuyCalendar.UseVisualStyleBackColor = true;
            this.btnBuyCalendar.Click += new EventHandler(this.btnBuyCalendar_Click);
            // 
            // lblBuyWorkDaysColor
            // 
            this.lblBuyWorkDaysColor.AccessibleName = "lblBuyWorkDaysColor";
            this.lblBuyWorkDaysColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuyWorkDaysColor.ImeMode = ImeMode.NoControl;
            this.lblBuyWorkDaysColor.Location = new Point(19, 18);
            this.lblBuyWorkDaysColor.Name = "lblBuyWorkDaysColor";
            this.lblBuyWorkDaysColor.Size = new Size(2, 18);
            this.lblBuyWorkDaysColor.TabIndex = 25;
            // 
            // pnlSellJumpQty
            // 
            this.pnlSellJumpQty.AccessibleName = "pnlSellJumpQty";
            this.pnlSellJumpQty.Controls.Add(this.btnSellJumpQtyOptions);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.nudSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQtyColor);
            this.pnlSellJumpQty.Location = new Point(162, 289);
            this.pnlSellJumpQty.Margin = new Padding(1);
            this.pnlSellJumpQty.Name = "pnlSellJumpQty";
            this.pnlSellJumpQty.Size = new Size(158, 46);
            this.pnlSellJumpQty.TabIndex = 26;
            // 
            // btnSellJumpQtyOptions
            // 
            this.btnSellJumpQtyOptions.AccessibleName = "btnSellJumpQtyOptions";
            this.btnSellJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellJumpQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellJumpQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellJumpQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellJumpQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellJumpQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnSellJumpQtyOptions.Location = new Point(132, 3);
            this.btnSellJumpQtyOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnSellJumpQtyOptions.Name = "btnSellJumpQtyOptions";
            this.btnSellJumpQtyOptions.Size = new Size(15, 12);
            this.btnSellJumpQtyOptions.TabIndex = 2;
            this.btnSellJumpQtyOptions.TabStop = false;
            this.btnSellJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellJumpQtyOptions.Visible = false;
            // 
            // lblSellJumpQty
            // 
            this.lblSellJumpQty.AccessibleName = "lblSellJumpQty";
            this.lblSellJumpQty.AutoSize = true;
            this.lblSellJumpQty.BackColor = Color.Transparent;
            this.lblSellJumpQty.ImeMode = ImeMode.NoControl;
            this.lblSellJumpQty.Location = new Point(25, 2);
            this.lblSellJumpQty.Name = "lblSellJumpQty";
            this.lblSellJumpQty.Size = new Size(104, 13);
            this.lblSellJumpQty.TabIndex = 0;
            this.lblSellJumpQty.Text = "Qtd. ignorada venda";
            // 
            // nudSellJumpQty
            // 
            this.nudSellJumpQty.AccessibleName = "nudSellJumpQty";
            this.nudSellJumpQty.Location = new Point(28, 17);
            this.nudSellJumpQty.Name = "nudSellJumpQty";
            this.nudSellJumpQty.Size = new Size(120, 20);
            this.nudSellJumpQty.TabIndex = 1;
            this.nudSellJumpQty.ThousandsSeparator = true;
            // 
            // lblSellJumpQtyColor
            // 
            this.lblSellJumpQtyColor.AccessibleName = "lblSellJumpQtyColor";
            this.lblSellJumpQtyColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellJumpQtyColor.ImeMode = ImeMode.NoControl;
            this.lblSellJumpQtyColor.Location = new Point(25, 18);
            this.lblSellJumpQtyColor.Name = "lblSellJumpQtyColor";
            this.lblSellJumpQtyColor.Size = new Size(2, 18);
            this.lblSellJumpQtyColor.TabIndex = 33;
            // 
            // pnlBuyJumpQty
            // 
            this.pnlBuyJumpQty.AccessibleName = "pnlBuyJumpQty";
            this.pnlBuyJumpQty.Controls.Add(this.btnBuyJumpQtyOptions);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.nudBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQtyColor);
            this.pnlBuyJumpQty.Location = new Point(5, 289);
            this.pnlBuyJumpQty.Margin = new Padding(1);
            this.pnlBuyJumpQty.Name = "pnlBuyJumpQty";
            this.pnlBuyJumpQty.Size = new Size(153, 46);
            this.pnlBuyJumpQty.TabIndex = 25;
            // 
            // btnBuyJumpQtyOptions
            // 
            this.btnBuyJumpQtyOptions.AccessibleName = "btnBuyJumpQtyOptions";
            this.btnBuyJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyJumpQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyJumpQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyJumpQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyJumpQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyJumpQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyJumpQtyOptions.Location = new Point(135, 3);
            this.btnBuyJumpQtyOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyJumpQtyOptions.Name = "btnBuyJumpQtyOptions";
            this.btnBuyJumpQtyOptions.Size = new Size(15, 12);
            this.btnBuyJumpQtyOptions.TabIndex = 2;
            this.btnBuyJumpQtyOptions.TabStop = false;
            this.btnBuyJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyJumpQtyOptions.Visible = false;
            // 
            // lblBuyJumpQty
            // 
            this.lblBuyJumpQty.AccessibleName = "lblBuyJumpQty";
            this.lblBuyJumpQty.AutoSize = true;
            this.lblBuyJumpQty.BackColor = Color.Transparent;
            this.lblBuyJumpQty.ImeMode = ImeMode.NoControl;
            this.lblBuyJumpQty.Location = new Point(20, 2);
            this.lblBuyJumpQty.Name = "lblBuyJumpQty";
            this.lblBuyJumpQty.Size = new Size(109, 13);
            this.lblBuyJumpQty.TabIndex = 0;
            this.lblBuyJumpQty.Text = "Qtd. ignorada compra";
            // 
            // nudBuyJumpQty
            // 
            this.nudBuyJumpQty.AccessibleName = "nudBuyJumpQty";
            this.nudBuyJumpQty.Location = new Point(22, 17);
            this.nudBuyJumpQty.Name = "nudBuyJumpQty";
            this.nudBuyJumpQty.Size = new Size(120, 20);
            this.nudBuyJumpQty.TabIndex = 1;
            this.nudBuyJumpQty.ThousandsSeparator = true;
            // 
            // lblBuyJumpQtyColor
            // 
            this.lblBuyJumpQtyColor.AccessibleName = "lblBuyJumpQtyColor";
            this.lblBuyJumpQtyColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuyJumpQtyColor.ImeMode = ImeMode.NoControl;
            this.lblBuyJumpQtyColor.Location = new Point(19, 18);
            this.lblBuyJumpQtyColor.Name = "lblBuyJumpQtyColor";
            this.lblBuyJumpQtyColor.Size = new Size(2, 18);
            this.lblBuyJumpQtyColor.TabIndex = 32;
            // 
            // pnlSellTol
            // 
            this.pnlSellTol.AccessibleName = "pnlSellTol";
            this.pnlSellTol.Controls.Add(this.lblSellTol);
            this.pnlSellTol.Controls.Add(this.btnSellTolOptions);
            this.pnlSellTol.Controls.Add(this.nudSellTol);
            this.pnlSellTol.Controls.Add(this.lblSellTolColor);
            this.pnlSellTol.Location = new Point(162, 336);
            this.pnlSellTol.Margin = new Padding(1);
            this.pnlSellTol.Name = "pnlSellTol";
            this.pnlSellTol.Size = new Size(158, 46);
            this.pnlSellTol.TabIndex = 28;
            this.pnlSellTol.Visible = false;
            // 
            // lblSellTol
            // 
            this.lblSellTol.AccessibleName = "lblSellTol";
            this.lblSellTol.AutoSize = true;
            this.lblSellTol.BackColor = Color.Transparent;
            this.lblSellTol.ImeMode = ImeMode.NoControl;
            this.lblSellTol.Location = new Point(25, 2);
            this.lblSellTol.Name = "lblSellTol";
            this.lblSellTol.Size = new Size(106, 13);
            this.lblSellTol.TabIndex = 0;
            this.lblSellTol.Text = "Sell missleg max $ dif";
            // 
            // btnSellTolOptions
            // 
            this.btnSellTolOptions.AccessibleName = "btnSellTolOptions";
            this.btnSellTolOptions.FlatAppearance.BorderSize = 0;
            this.btnSellTolOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellTolOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellTolOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellTolOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellTolOptions.ImeMode = ImeMode.NoControl;
            this.btnSellTolOptions.Location = new Point(140, 3);
            this.btnSellTolOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnSellTolOptions.Name = "btnSellTolOptions";
            this.btnSellTolOptions.Size = new Size(15, 12);
            this.btnSellTolOptions.TabIndex = 2;
            this.btnSellTolOptions.TabStop = false;
            this.btnSellTolOptions.UseVisualStyleBackColor = true;
            this.btnSellTolOptions.Visible = false;
            // 
            // nudSellTol
            // 
            this.nudSellTol.AccessibleName = "nudSellTol";
            this.nudSellTol.DecimalPlaces = 2;
            this.nudSellTol.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudSellTol.Location = new Point(28, 17);
            this.nudSellTol.Name = "nudSellTol";
            this.nudSellTol.Size = new Size(120, 20);
            this.nudSellTol.TabIndex = 1;
            this.nudSellTol.ThousandsSeparator = true;
            this.nudSellTol.ValueChanged += new EventHandler(this.nudSellTol_ValueChanged);
            this.nudSellTol.Validating += new CancelEventHandler(this.nudSellTol_Validating);
            // 
            // lblSellTolColor
            // 
            this.lblSellTolColor.AccessibleName = "lblSellTolColor";
            this.lblSellTolColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellTolColor.ImeMode = ImeMode.NoControl;
            this.lblSellTolColor.Location = new Point(25, 18);
            this.lblSellTolColor.Name = "lblSellTolColor";
            this.lblSellTolColor.Size = new Size(2, 18);
            this.lblSellTolColor.TabIndex = 75;
            // 
            // pnlSellMissLegQty
            // 
            this.pnlSellMissLegQty.AccessibleName = "pnlSellMissLegQty";
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.btnSellMissLegQtyOptions);
            this.pnlSellMissLegQty.Controls.Add(this.nudSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQtyColor);
            this.pnlSellMissLegQty.Location = new Point(162, 383);
            this.pnlSellMissLegQty.Margin = new Padding(1);
            this.pnlSellMissLegQty.Name = "pnlSellMissLegQty";
            this.pnlSellMissLegQty.Size = new Size(158, 46);
            this.pnlSellMissLegQty.TabIndex = 30;
            // 
            // lblSellMissLegQty
            // 
            this.lblSellMissLegQty.AccessibleName = "lblSellMissLegQty";
            this.lblSellMissLegQty.AutoSize = true;
            this.lblSellMissLegQty.BackColor = Color.Transparent;
            this.lblSellMissLegQty.ImeMode = ImeMode.NoControl;
            this.lblSellMissLegQty.Location = new Point(26, 2);
            this.lblSellMissLegQty.Name = "lblSellMissLegQty";
            this.lblSellMissLegQty.Size = new Size(117, 13);
            this.lblSellMissLegQty.TabIndex = 0;
            this.lblSellMissLegQty.Text = "Qtd. despern. max. ven";
            // 
            // btnSellMissLegQtyOptions
            // 
            this.btnSellMissLegQtyOptions.AccessibleName = "btnSellMissLegQtyOptions";
            this.btnSellMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellMissLegQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellMissLegQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellMissLegQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellMissLegQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellMissLegQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnSellMissLegQtyOptions.Location = new Point(140, 4);
            this.btnSellMissLegQtyOptions.Margin = new Padding(2, 3, 0, 2);
            this.btnSellMissLegQtyOptions.Name = "btnSellMissLegQtyOptions";
            this.btnSellMissLegQtyOptions.Size = new Size(15, 12);
            this.btnSellMissLegQtyOptions.TabIndex = 2;
            this.btnSellMissLegQtyOptions.TabStop = false;
            this.btnSellMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellMissLegQtyOptions.Visible = false;
            // 
            // nudSellMissLegQty
            // 
            this.nudSellMissLegQty.AccessibleName = "nudSellMissLegQty";
            this.nudSellMissLegQty.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudSellMissLegQty.Location = new Point(28, 17);
            this.nudSellMissLegQty.Name = "nudSellMissLegQty";
            this.nudSellMissLegQty.Size = new Size(120, 20);
            this.nudSellMissLegQty.TabIndex = 1;
            this.nudSellMissLegQty.ThousandsSeparator = true;
            // 
            // lblSellMissLegQtyColor
            // 
            this.lblSellMissLegQtyColor.AccessibleName = "lblSellMissLegQtyColor";
            this.lblSellMissLegQtyColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellMissLegQtyColor.ImeMode = ImeMode.NoControl;
            this.lblSellMissLegQtyColor.Location = new Point(25, 18);
            this.lblSellMissLegQtyColor.Name = "lblSellMissLegQtyColor";
            this.lblSellMissLegQtyColor.Size = new Size(2, 18);
            this.lblSellMissLegQtyColor.TabIndex = 75;
            // 
            // pnlBuyTol
            // 
            this.pnlBuyTol.AccessibleName = "pnlBuyTol";
            this.pnlBuyTol.Controls.Add(this.lblBuyTol);
            this.pnlBuyTol.Controls.Add(this.btnBuyTolOptions);
            this.pnlBuyTol.Controls.Add(this.lblBuyTolColor);
            this.pnlBuyTol.Controls.Add(this.nudBuyTol);
            this.pnlBuyTol.Location = new Point(5, 336);
            this.pnlBuyTol.Margin = new Padding(1);
            this.pnlBuyTol.Name = "pnlBuyTol";
            this.pnlBuyTol.Size = new Size(153, 46);
            this.pnlBuyTol.TabIndex = 27;
            this.pnlBuyTol.Visible = false;
            // 
            // lblBuyTol
            // 
            this.lblBuyTol.AccessibleName = "lblBuyTol";
            this.lblBuyTol.AutoSize = true;
            this.lblBuyTol.BackColor = Color.Transparent;
            this.lblBuyTol.ImeMode = ImeMode.NoControl;
            this.lblBuyTol.Location = new Point(19, 2);
            this.lblBuyTol.Name = "lblBuyTol";
            this.lblBuyTol.Size = new Size(121, 13);
            this.lblBuyTol.TabIndex = 0;
            this.lblBuyTol.Text = "Margem $ despern. com";
            // 
            // btnBuyTolOptions
            // 
            this.btnBuyTolOptions.AccessibleName = "btnBuyTolOptions";
            this.btnBuyTolOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyTolOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyTolOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyTolOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyTolOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyTolOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyTolOptions.Location = new Point(138, 3);
            this.btnBuyTolOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyTolOptions.Name = "btnBuyTolOptions";
            this.btnBuyTolOptions.Size = new Size(15, 12);
            this.btnBuyTolOptions.TabIndex = 2;
            this.btnBuyTolOptions.TabStop = false;
            this.btnBuyTolOptions.UseVisualStyleBackColor = true;
            this.btnBuyTolOptions.Visible = false;
            // 
            // lblBuyTolColor
            // 
            this.lblBuyTolColor.AccessibleName = "lblBuyTolColor";
            this.lblBuyTolColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuyTolColor.ImeMode = ImeMode.NoControl;
            this.lblBuyTolColor.Location = new Point(18, 18);
            this.lblBuyTolColor.Name = "lblBuyTolColor";
            this.lblBuyTolColor.Size = new Size(2, 18);
            this.lblBuyTolColor.TabIndex = 25;
            // 
            // nudBuyTol
            // 
            this.nudBuyTol.AccessibleName = "nudBuyTol";
            this.nudBuyTol.DecimalPlaces = 2;
            this.nudBuyTol.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudBuyTol.Location = new Point(22, 17);
            this.nudBuyTol.Name = "nudBuyTol";
            this.nudBuyTol.Size = new Size(120, 20);
            this.nudBuyTol.TabIndex = 1;
            this.nudBuyTol.ThousandsSeparator = true;
            this.nudBuyTol.ValueChanged += new EventHandler(this.nudBuyTol_ValueChanged);
            this.nudBuyTol.Validating += new CancelEventHandler(this.nudBuyTol_Validating);
            // 
            // pnlBuyMissLegQty
            // 
            this.pnlBuyMissLegQty.AccessibleName = "pnlBuyMissLegQty";
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQty);
            this.pnlBuyMissLegQty.Controls.Add(this.btnBuyMissLegQtyOptions);
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQtyColor);
            this.pnlBuyMissLegQty.Controls.Add(this.nudBuyMissLegQty);
            this.pnlBuyMissLegQty.Location = new Point(5, 383);
            this.pnlBuyMissLegQty.Margin = new Padding(1);
            this.pnlBuyMissLegQty.Name = "pnlBuyMissLegQty";
            this.pnlBuyMissLegQty.Size = new Size(153, 46);
            this.pnlBuyMissLegQty.TabIndex = 29;
            // 
            // lblBuyMissLegQty
            // 
            this.lblBuyMissLegQty.AccessibleName = "lblBuyMissLegQty";
            this.lblBuyMissLegQty.AutoSize = true;
            this.lblBuyMissLegQty.BackColor = Color.Transparent;
            this.lblBuyMissLegQty.ImeMode = ImeMode.NoControl;
            this.lblBuyMissLegQty.Location = new Point(20, 2);
            this.lblBuyMissLegQty.Name = "lblBuyMissLegQty";
            this.lblBuyMissLegQty.Size = new Size(119, 13);
            this.lblBuyMissLegQty.TabIndex = 0;
            this.lblBuyMissLegQty.Text = "Qtd. despern. max. com";
            // 
            // btnBuyMissLegQtyOptions
            // 
            this.btnBuyMissLegQtyOptions.AccessibleName = "btnBuyMissLegQtyOptions";
            this.btnBuyMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyMissLegQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyMissLegQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyMissLegQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyMissLegQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyMissLegQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyMissLegQtyOptions.Location = new Point(136, 3);
            this.btnBuyMissLegQtyOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyMissLegQtyOptions.Name = "btnBuyMissLegQtyOptions";
            this.btnBuyMissLegQtyOptions.Size = new Size(15, 12);
            this.btnBuyMissLegQtyOptions.TabIndex = 2;
            this.btnBuyMissLegQtyOptions.TabStop = false;
            this.btnBuyMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyMissLegQtyOptions.Visible = false;
            // 
            // lblBuyMissLegQtyColor
            // 
            this.lblBuyMissLegQtyColor.AccessibleName = "lblBuyMissLegQtyColor";
            this.lblBuyMissLegQtyColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuyMissLegQtyColor.ImeMode = ImeMode.NoControl;
            this.lblBuyMissLegQtyColor.Location = new Point(18, 18);
            this.lblBuyMissLegQtyColor.Name = "lblBuyMissLegQtyColor";
            this.lblBuyMissLegQtyColor.Size = new Size(2, 18);
            this.lblBuyMissLegQtyColor.TabIndex = 25;
            // 
            // nudBuyMissLegQty
            // 
            this.nudBuyMissLegQty.AccessibleName = "nudBuyMissLegQty";
            this.nudBuyMissLegQty.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudBuyMissLegQty.Location = new Point(22, 17);
            this.nudBuyMissLegQty.Name = "nudBuyMissLegQty";
            this.nudBuyMissLegQty.Size = new Size(120, 20);
            this.nudBuyMissLegQty.TabIndex = 1;
            this.nudBuyMissLegQty.ThousandsSeparator = true;
            // 
            // pnlSellPartialMissLegQty
            // 
            this.pnlSellPartialMissLegQty.AccessibleName = "pnlSellPartialMissLegQty";
            this.pnlSellPartialMissLegQty.Controls.Add(this.lblSellPartialMissLegQty);
            this.pnlSellPartialMissLegQty.Controls.Add(this.btnSellPartialMissLegQtyOptions);
            this.pnlSellPartialMissLegQty.Controls.Add(this.nudSellPartialMissLegQty);
            this.pnlSellPartialMissLegQty.Controls.Add(this.label2);
            this.pnlSellPartialMissLegQty.Location = new Point(162, 430);
            this.pnlSellPartialMissLegQty.Margin = new Padding(1);
            this.pnlSellPartialMissLegQty.Name = "pnlSellPartialMissLegQty";
            this.pnlSellPartialMissLegQty.Size = new Size(153, 46);
            this.pnlSellPartialMissLegQty.TabIndex = 104;
            // 
            // lblSellPartialMissLegQty
            // 
            this.lblSellPartialMissLegQty.AccessibleName = "lblSellPartialMissLegQty";
            this.lblSellPartialMissLegQty.AutoSize = true;
            this.lblSellPartialMissLegQty.ImeMode = ImeMode.NoControl;
            this.lblSellPartialMissLegQty.Location = new Point(25, 2);
            this.lblSellPartialMissLegQty.Name = "lblSellPartialMissLegQty";
            this.lblSellPartialMissLegQty.Size = new Size(122, 13);
            this.lblSellPartialMissLegQty.TabIndex = 0;
            this.lblSellPartialMissLegQty.Text = "Qtd. despern. parc. ven.";
            // 
            // btnSellPartialMissLegQtyOptions
            // 
            this.btnSellPartialMissLegQtyOptions.AccessibleName = "btnSellPartialMissLegQtyOptions";
            this.btnSellPartialMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellPartialMissLegQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSellPartialMissLegQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnSellPartialMissLegQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellPartialMissLegQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSellPartialMissLegQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnSellPartialMissLegQtyOptions.Location = new Point(144, 3);
            this.btnSellPartialMissLegQtyOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnSellPartialMissLegQtyOptions.Name = "btnSellPartialMissLegQtyOptions";
            this.btnSellPartialMissLegQtyOptions.Size = new Size(15, 12);
            this.btnSellPartialMissLegQtyOptions.TabIndex = 2;
            this.btnSellPartialMissLegQtyOptions.TabStop = false;
            this.btnSellPartialMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellPartialMissLegQtyOptions.Visible = false;
            // 
            // nudSellPartialMissLegQty
            // 
            this.nudSellPartialMissLegQty.AccessibleName = "nudSellPartialMissLegQty";
            this.nudSellPartialMissLegQty.Location = new Point(28, 17);
            this.nudSellPartialMissLegQty.Name = "nudSellPartialMissLegQty";
            this.nudSellPartialMissLegQty.Size = new Size(120, 20);
            this.nudSellPartialMissLegQty.TabIndex = 1;
            this.nudSellPartialMissLegQty.ThousandsSeparator = true;
            // 
            // label2
            // 
            this.label2.AccessibleName = "lblSellUnderlyingAdderColor";
            this.label2.BackColor = Color.FromArgb(255, 215, 186);
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new Point(25, 18);
            this.label2.Name = "label2";
            this.label2.Size = new Size(2, 18);
            this.label2.TabIndex = 33;
            // 
            // pnlBuyPartialMissLegQty
            // 
            this.pnlBuyPartialMissLegQty.AccessibleName = "pnlBuyPartialMissLegQty";
            this.pnlBuyPartialMissLegQty.Controls.Add(this.lblBuyPartialMissLegQty);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.btnBuyPartialMissLegQtyOptions);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.nudBuyPartialMissLegQty);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.label5);
            this.pnlBuyPartialMissLegQty.Location = new Point(5, 430);
            this.pnlBuyPartialMissLegQty.Margin = new Padding(1);
            this.pnlBuyPartialMissLegQty.Name = "pnlBuyPartialMissLegQty";
            this.pnlBuyPartialMissLegQty.Size = new Size(153, 46);
            this.pnlBuyPartialMissLegQty.TabIndex = 103;
            // 
            // lblBuyPartialMissLegQty
            // 
            this.lblBuyPartialMissLegQty.AccessibleName = "lblBuyPartialMissLegQty";
            this.lblBuyPartialMissLegQty.AutoSize = true;
            this.lblBuyPartialMissLegQty.BackColor = Color.Transparent;
            this.lblBuyPartialMissLegQty.ImeMode = ImeMode.NoControl;
            this.lblBuyPartialMissLegQty.Location = new Point(20, 2);
            this.lblBuyPartialMissLegQty.Name = "lblBuyPartialMissLegQty";
            this.lblBuyPartialMissLegQty.Size = new Size(124, 13);
            this.lblBuyPartialMissLegQty.TabIndex = 0;
            this.lblBuyPartialMissLegQty.Text = "Qtd. despern. parc. com.";
            // 
            // btnBuyPartialMissLegQtyOptions
            // 
            this.btnBuyPartialMissLegQtyOptions.AccessibleName = "btnBuyPartialMissLegQtyOptions";
            this.btnBuyPartialMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyPartialMissLegQtyOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnBuyPartialMissLegQtyOptions.FlatStyle = FlatStyle.Flat;
            this.btnBuyPartialMissLegQtyOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyPartialMissLegQtyOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnBuyPartialMissLegQtyOptions.ImeMode = ImeMode.NoControl;
            this.btnBuyPartialMissLegQtyOptions.Location = new Point(140, 3);
            this.btnBuyPartialMissLegQtyOptions.Margin = new Padding(0, 3, 0, 2);
            this.btnBuyPartialMissLegQtyOptions.Name = "btnBuyPartialMissLegQtyOptions";
            this.btnBuyPartialMissLegQtyOptions.Size = new Size(15, 12);
            this.btnBuyPartialMissLegQtyOptions.TabIndex = 2;
            this.btnBuyPartialMissLegQtyOptions.TabStop = false;
            this.btnBuyPartialMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyPartialMissLegQtyOptions.Visible = false;
            // 
            // nudBuyPartialMissLegQty
            // 
            this.nudBuyPartialMissLegQty.AccessibleName = "nudBuyPartialMissLegQty";
            this.nudBuyPartialMissLegQty.Location = new Point(22, 17);
            this.nudBuyPartialMissLegQty.Name = "nudBuyPartialMissLegQty";
            this.nudBuyPartialMissLegQty.Size = new Size(120, 20);
            this.nudBuyPartialMissLegQty.TabIndex = 1;
            this.nudBuyPartialMissLegQty.ThousandsSeparator = true;
            // 
            // label5
            // 
            this.label5.AccessibleName = "lblBuyUnderlyingAdderColor";
            this.label5.BackColor = Color.FromArgb(208, 255, 208);
            this.label5.ImeMode = ImeMode.NoControl;
            this.label5.Location = new Point(18, 18);
            this.label5.Name = "label5";
            this.label5.Size = new Size(2, 18);
            this.label5.TabIndex = 110;
            // 
            // tlpSellSymbol
            // 
            this.tlpSellSymbol.AccessibleName = "tlpSellSymbol";
            this.tlpSellSymbol.ColumnCount = 3;
            this.tlpSellSymbol.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 17F));
            this.tlpSellSymbol.ColumnStyles.Add(new ColumnStyle());
            this.tlpSellSymbol.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpSellSymbol.Controls.Add(this.lblSellSymbol, 2, 0);
            this.tlpSellSymbol.Controls.Add(this.lblSellSymbolColor, 1, 1);
            this.tlpSellSymbol.Controls.Add(this.cmbSellSymbol, 2, 1);
            this.tlpSellSymbol.Location = new Point(159, 12);
            this.tlpSellSymbol.Name = "tlpSellSymbol";
            this.tlpSellSymbol.RowCount = 2;
            this.tlpSellSymbol.RowStyles.Add(new RowStyle(SizeType.Percent, 28.30189F));
            this.tlpSellSymbol.RowStyles.Add(new RowStyle(SizeType.Percent, 71.69811F));
            this.tlpSellSymbol.Size = new Size(159, 53);
            this.tlpSellSymbol.TabIndex = 106;
            // 
            // lblSellSymbol
            // 
            this.lblSellSymbol.AccessibleName = "lblSellSymbol";
            this.lblSellSymbol.ImeMode = ImeMode.NoControl;
            this.lblSellSymbol.Location = new Point(30, 2);
            this.lblSellSymbol.Margin = new Padding(0, 2, 3, 0);
            this.lblSellSymbol.Name = "lblSellSymbol";
            this.lblSellSymbol.Size = new Size(100, 13);
            this.lblSellSymbol.TabIndex = 114;
            this.lblSellSymbol.Text = "# Sell symbol";
            // 
            // lblSellSymbolColor
            // 
            this.lblSellSymbolColor.AccessibleName = "lblSellSymbolColor";
            this.lblSellSymbolColor.BackColor = Color.FromArgb(255, 215, 186);
            this.lblSellSymbolColor.ImeMode = ImeMode.NoControl;
            this.lblSellSymbolColor.Location = new Point(28, 17);
            this.lblSellSymbolColor.Margin = new Padding(11, 2, 0, 0);
            this.lblSellSymbolColor.Name = "lblSellSymbolColor";
            this.lblSellSymbolColor.Size = new Size(2, 18);
            this.lblSellSymbolColor.TabIndex = 1;
            // 
            // cmbSellSymbol
            // 
            this.cmbSellSymbol.AccessibleName = "cmbSellSymbol";
            this.cmbSellSymbol.AllowResizeDropDown = false;
            this.cmbSellSymbol.ControlSize = new Size(150, 150);
            this.cmbSellSymbol.CustomFilterText = null;
            this.cmbSellSymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbSellSymbol.DropSize = new Size(200, 160);
            this.warningProvider.SetIconAlignment(this.cmbSellSymbol, ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbSellSymbol, ErrorIconAlignment.MiddleLeft);
            this.cmbSellSymbol.Location = new Point(31, 17);
            this.cmbSellSymbol.Margin = new Padding(1, 2, 0, 1);
            this.cmbSellSymbol.Name = "cmbSellSymbol";
            this.cmbSellSymbol.SelectionStart2 = 0;
            this.cmbSellSymbol.Size = new Size(120, 21);
            this.cmbSellSymbol.TabIndex = 114;
            this.cmbSellSymbol.TextChanged += new EventHandler(this.cmbSellSymbol_TextChanged);
            this.cmbSellSymbol.Leave += new EventHandler(this.cmbSellSymbol_Leave);
            this.cmbSellSymbol.Validating += new CancelEventHandler(this.cmbSellSymbol_Validating);
            // 
            // tlpBuySymbol
            // 
            this.tlpBuySymbol.AccessibleName = "tlpBuySymbol";
            this.tlpBuySymbol.ColumnCount = 2;
            this.tlpBuySymbol.ColumnStyles.Add(new ColumnStyle());
            this.tlpBuySymbol.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpBuySymbol.Controls.Add(this.lblBuySymbolColor, 0, 1);
            this.tlpBuySymbol.Controls.Add(this.lblBuySymbol, 1, 0);
            this.tlpBuySymbol.Controls.Add(this.cmbBuySymbol, 1, 1);
            this.tlpBuySymbol.Location = new Point(5, 12);
            this.tlpBuySymbol.Name = "tlpBuySymbol";
            this.tlpBuySymbol.RowCount = 2;
            this.tlpBuySymbol.RowStyles.Add(new RowStyle());
            this.tlpBuySymbol.RowStyles.Add(new RowStyle());
            this.tlpBuySymbol.Size = new Size(154, 53);
            this.tlpBuySymbol.TabIndex = 105;
            // 
            // lblBuySymbolColor
            // 
            this.lblBuySymbolColor.AccessibleName = "lblBuySymbolColor";
            this.lblBuySymbolColor.BackColor = Color.FromArgb(208, 255, 208);
            this.lblBuySymbolColor.ImeMode = ImeMode.NoControl;
            this.lblBuySymbolColor.Location = new Point(17, 19);
            this.lblBuySymbolColor.Margin = new Padding(17, 3, 0, 0);
            this.lblBuySymbolColor.Name = "lblBuySymbolColor";
            this.lblBuySymbolColor.Size = new Size(2, 18);
            this.lblBuySymbolColor.TabIndex = 1;
            // 
            // lblBuySymbol
            // 
            this.lblBuySymbol.AccessibleName = "lblBuySymbol";
            this.lblBuySymbol.AutoSize = true;
            this.lblBuySymbol.BackColor = Color.Transparent;
            this.lblBuySymbol.ImeMode = ImeMode.NoControl;
            this.lblBuySymbol.Location = new Point(19, 2);
            this.lblBuySymbol.Margin = new Padding(0, 2, 0, 1);
            this.lblBuySymbol.Name = "lblBuySymbol";
            this.lblBuySymbol.Size = new Size(70, 13);
            this.lblBuySymbol.TabIndex = 0;
            this.lblBuySymbol.Text = "# Buy symbol";
            // 
            // cmbBuySymbol
            // 
            this.cmbBuySymbol.AccessibleName = "cmbBuySymbol";
            this.cmbBuySymbol.AllowResizeDropDown = false;
            this.cmbBuySymbol.ControlSize = new Size(150, 150);
            this.cmbBuySymbol.CustomFilterText = null;
            this.cmbBuySymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbBuySymbol.DropSize = new Size(200, 160);
            this.warningProvider.SetIconAlignment(this.cmbBuySymbol, ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbBuySymbol, ErrorIconAlignment.MiddleLeft);
            this.cmbBuySymbol.Location = new Point(22, 17);
            this.cmbBuySymbol.Margin = new Padding(3, 1, 3, 1);
            this.cmbBuySymbol.Name = "cmbBuySymbol";
            this.cmbBuySymbol.SelectionStart2 = 0;
            this.cmbBuySymbol.Size = new Size(120, 21);
            this.cmbBuySymbol.TabIndex = 2;
            this.cmbBuySymbol.TextChanged += new EventHandler(this.cmbBuySymbol_TextChanged);
            this.cmbBuySymbol.Leave += new EventHandler(this.cmbBuySymbol_Leave);
            this.cmbBuySymbol.Validating += new CancelEventHandler(this.cmbBuySymbol_Validating);
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleName = "pnlClient";
            this.pnlClient.Controls.Add(this.cmbClient);
            this.pnlClient.Controls.Add(this.lblClient);
            this.pnlClient.Location = new Point(333, 12);
            this.pnlClient.Margin = new Padding(1);
            this.pnlClient.Name = "pnlClient";
            this.pnlClient.Size = new Size(201, 53);
            this.pnlClient.TabIndex = 107;
            // 
            // cmbClient
            // 
            this.cmbClient.AccessibleName = "cmbClient";
            this.cmbClient.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbClient, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.cmbClient, ErrorIconAlignment.MiddleLeft);
            this.cmbClient.Location = new Point(20, 17);
            this.cmbClient.Margin = new Padding(1, 0, 3, 3);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Size = new Size(155, 21);
            this.cmbClient.TabIndex = 2;
            // 
            // lblClient
            // 
            this.lblClient.AccessibleName = "lblClient";
            this.lblClient.AutoSize = true;
            this.lblClient.BackColor = Color.Transparent;
            this.lblClient.ImeMode = ImeMode.NoControl;
            this.lblClient.Location = new Point(18, 2);
            this.lblClient.Margin = new Padding(3, 0, 3, 3);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new Size(49, 13);
            this.lblClient.TabIndex = 42;
            this.lblClient.Text = "# Cliente";
            // 
            // flpSpreadCloseInterval
            // 
            this.flpSpreadCloseInterval.AccessibleName = "flpSpreadCloseInterval";
            this.flpSpreadCloseInterval.Controls.Add(this.lblSpreadCloseInterval);
            this.flpSpreadCloseInterval.Controls.Add(this.btnSpreadCloseIntervalOptions);
            this.flpSpreadCloseInterval.Controls.Add(this.txtSpreadCloseInterval);
            this.flpSpreadCloseInterval.Location = new Point(333, 66);
            this.flpSpreadCloseInterval.Margin = new Padding(2);
            this.flpSpreadCloseInterval.Name = "flpSpreadCloseInterval";
            this.flpSpreadCloseInterval.Size = new Size(201, 40);
            this.flpSpreadCloseInterval.TabIndex = 113;
            // 
            // lblSpreadCloseInterval
            // 
            this.lblSpreadCloseInterval.AccessibleName = "lblSpreadCloseInterval";
            this.lblSpreadCloseInterval.AutoSize = true;
            this.lblSpreadCloseInterval.BackColor = Color.Transparent;
            this.lblSpreadCloseInterval.ImeMode = ImeMode.NoControl;
            this.lblSpreadCloseInterval.Location = new Point(18, 1);
            this.lblSpreadCloseInterval.Margin = new Padding(18, 1, 0, 0);
            this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
            this.lblSpreadCloseInterval.Size = new Size(122, 13);
            this.lblSpreadCloseInterval.TabIndex = 24;
            this.lblSpreadCloseInterval.Text = "# Auto close leg after (s)";
            // 
            // btnSpreadCloseIntervalOptions
            // 
            this.btnSpreadCloseIntervalOptions.AccessibleName = "btnSpreadCloseIntervalOptions";
            this.btnSpreadCloseIntervalOptions.FlatAppearance.BorderSize = 0;
            this.btnSpreadCloseIntervalOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSpreadCloseIntervalOptions.FlatStyle = FlatStyle.Flat;
            this.flpSpreadCloseInterval.SetFlowBreak(this.btnSpreadCloseIntervalOptions, true);
            this.btnSpreadCloseIntervalOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSpreadCloseIntervalOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSpreadCloseIntervalOptions.ImeMode = ImeMode.NoControl;
            this.btnSpreadCloseIntervalOptions.Location = new Point(141, 1);
            this.btnSpreadCloseIntervalOptions.Margin = new Padding(1, 1, 0, 0);
            this.btnSpreadCloseIntervalOptions.Name = "btnSpreadCloseIntervalOptions";
            this.btnSpreadCloseIntervalOptions.Size = new Size(15, 12);
            this.btnSpreadCloseIntervalOptions.TabIndex = 1;
            this.btnSpreadCloseIntervalOptions.TabStop = false;
            this.btnSpreadCloseIntervalOptions.UseVisualStyleBackColor = true;
            this.btnSpreadCloseIntervalOptions.Visible = false;
            // 
            // txtSpreadCloseInterval
            // 
            this.txtSpreadCloseInterval.AccessibleName = "txtSpreadCloseInterval";
            this.errorProvider.SetIconAlignment(this.txtSpreadCloseInterval, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSpreadCloseInterval, ErrorIconAlignment.MiddleLeft);
            this.txtSpreadCloseInterval.Location = new Point(20, 16);
            this.txtSpreadCloseInterval.Margin = new Padding(20, 2, 3, 3);
            this.txtSpreadCloseInterval.Name = "txtSpreadCloseInterval";
            this.txtSpreadCloseInterval.Size = new Size(155, 20);
            this.txtSpreadCloseInterval.TabIndex = 0;
            this.txtSpreadCloseInterval.Validating += new CancelEventHandler(this.txtSpreadCloseInterval_Validating);
            // 
            // flpMaxReplacement
            // 
            this.flpMaxReplacement.AccessibleName = "flpMaxReplacement";
            this.flpMaxReplacement.Controls.Add(this.lblMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.btnMaxReplacementOptions);
            this.flpMaxReplacement.Controls.Add(this.txtMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.flowLayoutPanel2);
            this.flpMaxReplacement.Location = new Point(333, 108);
            this.flpMaxReplacement.Margin = new Padding(2);
            this.flpMaxReplacement.Name = "flpMaxReplacement";
            this.flpMaxReplacement.Size = new Size(201, 40);
            this.flpMaxReplacement.TabIndex = 114;
            // 
            // lblMaxReplacement
            // 
            this.lblMaxReplacement.AccessibleName = "lblMaxReplacement";
            this.lblMaxReplacement.AutoSize = true;
            this.lblMaxReplacement.BackColor = Color.Transparent;
            this.lblMaxReplacement.ImeMode = ImeMode.NoControl;
            this.lblMaxReplacement.Location = new Point(18, 1);
            this.lblMaxReplacement.Margin = new Padding(18, 1, 0, 0);
            this.lblMaxReplacement.Name = "lblMaxReplacement";
            this.lblMaxReplacement.Size = new Size(103, 13);
            this.lblMaxReplacement.TabIndex = 24;
            this.lblMaxReplacement.Text = "# Replacement alert";
            // 
            // btnMaxReplacementOptions
            // 
            this.btnMaxReplacementOptions.AccessibleName = "btnMaxReplacementOptions";
            this.btnMaxReplacementOptions.FlatAppearance.BorderSize = 0;
            this.btnMaxReplacementOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnMaxReplacementOptions.FlatStyle = FlatStyle.Flat;
            this.flpMaxReplacement.SetFlowBreak(this.btnMaxReplacementOptions, true);
            this.btnMaxReplacementOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnMaxReplacementOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnMaxReplacementOptions.ImeMode = ImeMode.NoControl;
            this.btnMaxReplacementOptions.Location = new Point(121, 3);
            this.btnMaxReplacementOptions.Margin = new Padding(0, 3, 0, 0);
            this.btnMaxReplacementOptions.Name = "btnMaxReplacementOptions";
            this.btnMaxReplacementOptions.Size = new Size(15, 12);
            this.btnMaxReplacementOptions.TabIndex = 1;
            this.btnMaxReplacementOptions.TabStop = false;
            this.btnMaxReplacementOptions.UseVisualStyleBackColor = true;
            this.btnMaxReplacementOptions.Visible = false;
            // 
            // txtMaxReplacement
            // 
            this.txtMaxReplacement.AccessibleName = "txtMaxReplacement";
            this.errorProvider.SetIconAlignment(this.txtMaxReplacement, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtMaxReplacement, ErrorIconAlignment.MiddleLeft);
            this.txtMaxReplacement.Location = new Point(20, 18);
            this.txtMaxReplacement.Margin = new Padding(20, 3, 3, 3);
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            this.txtMaxReplacement.Size = new Size(155, 20);
            this.txtMaxReplacement.TabIndex = 0;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Location = new Point(3, 44);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(200, 100);
            this.flowLayoutPanel2.TabIndex = 25;
            // 
            // flpSuspendTime
            // 
            this.flpSuspendTime.AccessibleName = "flpSuspendTime";
            this.flpSuspendTime.Controls.Add(this.lblSuspendTime);
            this.flpSuspendTime.Controls.Add(this.btnSuspendTimeOptions);
            this.flpSuspendTime.Controls.Add(this.dtpSuspendTime);
            this.flpSuspendTime.Location = new Point(544, 67);
            this.flpSuspendTime.Name = "flpSuspendTime";
            this.flpSuspendTime.Size = new Size(188, 39);
            this.flpSuspendTime.TabIndex = 117;
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.AccessibleName = "lblSuspendTime";
            this.lblSuspendTime.AutoEllipsis = true;
            this.lblSuspendTime.AutoSize = true;
            this.lblSuspendTime.BackColor = Color.Transparent;
            this.lblSuspendTime.ImeMode = ImeMode.NoControl;
            this.lblSuspendTime.Location = new Point(20, 1);
            this.lblSuspendTime.Margin = new Padding(20, 1, 0, 0);
            this.lblSuspendTime.Name = "lblSuspendTime";
            this.lblSuspendTime.Size = new Size(82, 13);
            this.lblSuspendTime.TabIndex = 0;
            this.lblSuspendTime.Text = "# SuspendTime";
            // 
            // btnSuspendTimeOptions
            // 
            this.btnSuspendTimeOptions.AccessibleName = "btnSuspendTimeOptions";
            this.btnSuspendTimeOptions.FlatAppearance.BorderSize = 0;
            this.btnSuspendTimeOptions.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnSuspendTimeOptions.FlatStyle = FlatStyle.Flat;
            this.btnSuspendTimeOptions.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSuspendTimeOptions.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSuspendTimeOptions.ImeMode = ImeMode.NoControl;
            this.btnSuspendTimeOptions.Location = new Point(102, 3);
            this.btnSuspendTimeOptions.Margin = new Padding(0, 3, 0, 0);
            this.btnSuspendTimeOptions.Name = "btnSuspendTimeOptions";
            this.btnSuspendTimeOptions.Size = new Size(15, 12);
            this.btnSuspendTimeOptions.TabIndex = 1;
            this.btnSuspendTimeOptions.TabStop = false;
            this.btnSuspendTimeOptions.UseVisualStyleBackColor = true;
            this.btnSuspendTimeOptions.Visible = false;
            // 
            // dtpSuspendTime
            // 
            this.dtpSuspendTime.AccessibleName = "dtpSuspendTime";
            this.dtpSuspendTime.CalendarTitleBackColor = SystemColors.ControlText;
            this.dtpSuspendTime.CalendarTitleForeColor = Color.Silver;
            this.dtpSuspendTime.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.dtpSuspendTime.Format = DateTimePickerFormat.Time;
            this.dtpSuspendTime.Location = new Point(23, 16);
            this.dtpSuspendTime.Margin = new Padding(23, 1, 3, 3);
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.Size = new Size(163, 20);
            this.dtpSuspendTime.TabIndex = 1;
            // 
            // pnlEndTime
            // 
            this.pnlEndTime.AccessibleName = "pnlEndTime";
            this.pnlEndTime.Controls.Add(this.dtpEndTime);
            this.pnlEndTime.Controls.Add(this.chkEndTime);
            this.pnlEndTime.Location = new Point(544, 107);
            this.pnlEndTime.Margin = new Padding(1);
            this.pnlEndTime.Name = "pnlEndTime";
            this.pnlEndTime.Size = new Size(188, 38);
            this.pnlEndTime.TabIndex = 116;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.AccessibleName = "dtpEndTime";
            this.dtpEndTime.Format = DateTimePickerFormat.Time;
            this.dtpEndTime.Location = new Point(23, 18);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new Size(163, 20);
            this.dtpEndTime.TabIndex = 1;
            // 
            // chkEndTime
            // 
            this.chkEndTime.AccessibleName = "chkEndTime";
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.ImeMode = ImeMode.NoControl;
            this.chkEndTime.Location = new Point(23, 2);
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.Size = new Size(162, 17);
            this.chkEndTime.TabIndex = 0;
            this.chkEndTime.Text = "# Hora final";
            this.chkEndTime.UseVisualStyleBackColor = true;
            // 
            // pnlStartTime
            // 
            this.pnlStartTime.AccessibleName = "pnlStartTime";
            this.pnlStartTime.Controls.Add(this.dtpStartTime);
            this.pnlStartTime.Controls.Add(this.lblStartTime);
            this.pnlStartTime.Controls.Add(this.chkUseExecutionStartTime);
            this.pnlStartTime.Location = new Point(544, 12);
            this.pnlStartTime.Margin = new Padding(1);
            this.pnlStartTime.Name = "pnlStartTime";
            this.pnlStartTime.Size = new Size(188, 53);
            this.pnlStartTime.TabIndex = 115;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new Point(23, 17);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new Size(163, 20);
            this.dtpStartTime.TabIndex = 1;
            // 
            // lblStartTime
            // 
            this.lblStartTime.AccessibleName = "lblStartTime";
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.BackColor = Color.Transparent;
            this.lblStartTime.ImeMode = ImeMode.NoControl;
            this.lblStartTime.Location = new Point(19, 2);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new Size(167, 13);
            this.lblStartTime.TabIndex = 0;
            this.lblStartTime.Text = "Start time";
            // 
            // chkUseExecutionStartTime
            // 
            this.chkUseExecutionStartTime.AccessibleName = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.AutoSize = true;
            this.chkUseExecutionStartTime.BackColor = Color.Transparent;
            this.chkUseExecutionStartTime.Font = new Font("Microsoft Sans Serif", 7F);
            this.chkUseExecutionStartTime.ImeMode = ImeMode.NoControl;
            this.chkUseExecutionStartTime.Location = new Point(22, 37);
            this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.Size = new Size(106, 17);
            this.chkUseExecutionStartTime.TabIndex = 2;
            this.chkUseExecutionStartTime.Text = "# Usar hora atual";
            this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
            // 
            // ucSymbolList
            // 
            this.ucSymbolList.AutomaticExtraLeg = false;
            this.ucSymbolList.BackColor = Color.White;
            this.ucSymbolList.BookDepthDefault = 0;
            this.ucSymbolList.BookDepthEnabled = false;
            this.ucSymbolList.BookDepthVisible = false;
            this.ucSymbolList.BtnRemovedPressed = false;
            this.ucSymbolList.BuyCoefVisible = true;
            this.ucSymbolList.FillSymbols = true;
            this.ucSymbolList.FinancialLimVisible = false;
            this.ucSymbolList.HasBookDepth0 = false;
            this.ucSymbolList.JumpQtyDefault = 0;
            this.ucSymbolList.JumpQtyVisible = false;
            this.ucSymbolList.Location = new Point(333, 207);
            this.ucSymbolList.ManualWorkDays = false;
            this.ucSymbolList.ManualWorkDays2 = false;
            this.ucSymbolList.Margin = new Padding(10, 6, 3, 3);
            this.ucSymbolList.MaxBookDepth = int.MaxValue;
            this.ucSymbolList.MaxHeight = int.MaxValue;
            this.ucSymbolList.MaxLegs = 6;
            this.ucSymbolList.MinimumSize = new Size(64, 64);
            this.ucSymbolList.MissLegQtysVisible = false;
            this.ucSymbolList.Name = "ucSymbolList";
            this.ucSymbolList.OrderSideTitle = "B/S";
            this.ucSymbolList.OrderSideVisible = false;
            this.ucSymbolList.PartialQtyVisible = true;
            this.ucSymbolList.PriceEnabled = false;
            this.ucSymbolList.PriceVisible = false;
            this.ucSymbolList.QtyMultVisible = false;
            this.ucSymbolList.QtyRoundLotAlert = false;
            this.ucSymbolList.QtyVisible = false;
            this.ucSymbolList.RatesVisible = false;
            this.ucSymbolList.RemoveLegVisible = false;
            this.ucSymbolList.ScrollDownOnNewLine = true;
            this.ucSymbolList.SellCoefVisible = true;
            this.ucSymbolList.Size = new Size(399, 104);
            this.ucSymbolList.SymbolsEnabled = false;
            this.ucSymbolList.SymbolsVisible = false;
            this.ucSymbolList.TabIndex = 118;
            this.ucSymbolList.WorkDays2Visible = false;
            this.ucSymbolList.WorkDaysVisible = false;
            // 
            // flpMaxExposure
            // 
            this.flpMaxExposure.AccessibleName = "flpMaxExposure";
            this.flpMaxExposure.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpMaxExposure.Controls.Add(this.lblMaxExposure);
            this.flpMaxExposure.Controls.Add(this.btnCoef2);
            this.flpMaxExposure.Controls.Add(this.txtMaxExposure);
            this.flpMaxExposure.Location = new Point(333, 155);
            this.flpMaxExposure.Margin = new Padding(3, 0, 3, 1);
            this.flpMaxExposure.Name = "flpMaxExposure";
            this.flpMaxExposure.Size = new Size(201, 45);
            this.flpMaxExposure.TabIndex = 119;
            // 
            // lblMaxExposure
            // 
            this.lblMaxExposure.AccessibleName = "lblCoef2";
            this.lblMaxExposure.AutoEllipsis = true;
            this.lblMaxExposure.AutoSize = true;
            this.lblMaxExposure.BackColor = Color.Transparent;
            this.lblMaxExposure.ImeMode = ImeMode.NoControl;
            this.lblMaxExposure.Location = new Point(18, 2);
            this.lblMaxExposure.Margin = new Padding(18, 2, 3, 0);
            this.lblMaxExposure.Name = "lblMaxExposure";
            this.lblMaxExposure.Size = new Size(84, 13);
            this.lblMaxExposure.TabIndex = 65;
            this.lblMaxExposure.Text = "# Max Exposure";
            this.lblMaxExposure.TextAlign = ContentAlignment.BottomLeft;
            // 
            // btnCoef2
            // 
            this.btnCoef2.AccessibleName = "btnCoef2";
            this.btnCoef2.Anchor = AnchorStyles.Right;
            this.btnCoef2.FlatAppearance.BorderSize = 0;
            this.btnCoef2.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnCoef2.FlatStyle = FlatStyle.Flat;
            this.flpMaxExposure.SetFlowBreak(this.btnCoef2, true);
            this.btnCoef2.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnCoef2.ImageAlign = ContentAlignment.MiddleRight;
            this.btnCoef2.ImeMode = ImeMode.NoControl;
            this.btnCoef2.Location = new Point(105, 3);
            this.btnCoef2.Margin = new Padding(0, 3, 0, 0);
            this.btnCoef2.Name = "btnCoef2";
            this.btnCoef2.Size = new Size(12, 12);
            this.btnCoef2.TabIndex = 67;
            this.btnCoef2.TabStop = false;
            this.btnCoef2.UseVisualStyleBackColor = true;
            this.btnCoef2.Visible = false;
            // 
            // txtMaxExposure
            // 
            this.txtMaxExposure.AccessibleName = "txtMaxExposure";
            this.errorProvider.SetIconAlignment(this.txtMaxExposure, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtMaxExposure, ErrorIconAlignment.MiddleLeft);
            this.txtMaxExposure.Location = new Point(20, 18);
            this.txtMaxExposure.Margin = new Padding(20, 3, 0, 0);
            this.txtMaxExposure.Name = "txtMaxExposure";
            this.txtMaxExposure.Size = new Size(155, 20);
            this.txtMaxExposure.TabIndex = 1;
            this.txtMaxExposure.TextChanged += new EventHandler(this.txtMaxExposure_TextChanged);
            this.txtMaxExposure.Validating += new CancelEventHandler(this.txtMaxExposure_Validating);
            // 
            // chkIgnoreTunnel
            // 
            this.chkIgnoreTunnel.AccessibleName = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.AutoSize = true;
            this.chkIgnoreTunnel.ImeMode = ImeMode.NoControl;
            this.chkIgnoreTunnel.Location = new Point(0, 0);
            this.chkIgnoreTunnel.Margin = new Padding(0);
            this.chkIgnoreTunnel.Name = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.Size = new Size(99, 17);
            this.chkIgnoreTunnel.TabIndex = 120;
            this.chkIgnoreTunnel.Text = "# IgnoreTunnel";
            this.chkIgnoreTunnel.UseVisualStyleBackColor = true;
            // 
            // chkExecOnlyOnPrice
            // 
            this.chkExecOnlyOnPrice.AccessibleName = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.AutoSize = true;
            this.chkExecOnlyOnPrice.ImeMode = ImeMode.NoControl;
            this.chkExecOnlyOnPrice.Location = new Point(0, 17);
            this.chkExecOnlyOnPrice.Margin = new Padding(0);
            this.chkExecOnlyOnPrice.Name = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.Size = new Size(89, 17);
            this.chkExecOnlyOnPrice.TabIndex = 121;
            this.chkExecOnlyOnPrice.Text = "# Wait leg px";
            this.chkExecOnlyOnPrice.UseVisualStyleBackColor = true;
            this.chkExecOnlyOnPrice.CheckedChanged += new EventHandler(this.chkExecOnlyOnPrice_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // txtBuyDivisionTol
            // 
            this.txtBuyDivisionTol.AccessibleName = "txtBuyDivisionTol";
            this.errorProvider.SetIconAlignment(this.txtBuyDivisionTol, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyDivisionTol, ErrorIconAlignment.MiddleLeft);
            this.txtBuyDivisionTol.Location = new Point(22, 17);
            this.txtBuyDivisionTol.Name = "txtBuyDivisionTol";
            this.txtBuyDivisionTol.Size = new Size(120, 20);
            this.txtBuyDivisionTol.TabIndex = 1;
            this.txtBuyDivisionTol.Validating += new CancelEventHandler(this.txtBuyDivisionTol_Validating);
            // 
            // txtSellDivisionTol
            // 
            this.txtSellDivisionTol.AccessibleName = "txtSellDivisionTol";
            this.errorProvider.SetIconAlignment(this.txtSellDivisionTol, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellDivisionTol, ErrorIconAlignment.MiddleLeft);
            this.txtSellDivisionTol.Location = new Point(28, 17);
            this.txtSellDivisionTol.Name = "txtSellDivisionTol";
            this.txtSellDivisionTol.Size = new Size(120, 20);
            this.txtSellDivisionTol.TabIndex = 1;
            this.txtSellDivisionTol.Validating += new CancelEventHandler(this.txtSellDivisionTol_Validating);
            // 
            // txtSellQty
            // 
            this.txtSellQty.AccessibleName = "txtSellQty";
            this.errorProvider.SetIconAlignment(this.txtSellQty, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellQty, ErrorIconAlignment.MiddleLeft);
            this.txtSellQty.Location = new Point(28, 17);
            this.txtSellQty.Name = "txtSellQty";
            this.txtSellQty.Size = new Size(120, 20);
            this.txtSellQty.TabIndex = 1;
            // 
            // txtBuyQty
            // 
            this.txtBuyQty.AccessibleName = "txtBuyQty";
            this.errorProvider.SetIconAlignment(this.txtBuyQty, ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyQty, ErrorIconAlignment.MiddleLeft);
            this.txtBuyQty.Location = new Point(22, 17);
            this.txtBuyQty.Name = "txtBuyQty";
            this.txtBuyQty.Size = new Size(120, 20);
            this.txtBuyQty.TabIndex = 1;
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = (Icon)resources.GetObject("warningProvider.Icon");
            // 
            // flpCheckBoxes
            // 
            this.flpCheckBoxes.Controls.Add(this.chkIgnoreTunnel);
            this.flpCheckBoxes.Controls.Add(this.chkExecOnlyOnPrice);
            this.flpCheckBoxes.Location = new Point(567, 155);
            this.flpCheckBoxes.Name = "flpCheckBoxes";
            this.flpCheckBoxes.Size = new Size(165, 37);
            this.flpCheckBoxes.TabIndex = 122;
            // 
            // pnlBuyDivisionTol
            // 
            this.pnlBuyDivisionTol.AccessibleName = "pnlBuyRate";
            this.pnlBuyDivisionTol.Controls.Add(this.button2);
            this.pnlBuyDivisionTol.Controls.Add(this.lblBuyDivisionTol);
            this.pnlBuyDivisionTol.Controls.Add(this.txtBuyDivisionTol);
            this.pnlBuyDivisionTol.Controls.Add(this.label6);
            this.pnlBuyDivisionTol.Controls.Add(this.label7);
            this.pnlBuyDivisionTol.Location = new Point(5, 121);
            this.pnlBuyDivisionTol.Margin = new Padding(1);
            this.pnlBuyDivisionTol.Name = "pnlBuyDivisionTol";
            this.pnlBuyDivisionTol.Size = new Size(153, 46);
            this.pnlBuyDivisionTol.TabIndex = 123;
            // 
            // button2
            // 
            this.button2.AccessibleName = "btnBuyRateOptions";
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button2.ImageAlign = ContentAlignment.MiddleRight;
            this.button2.ImeMode = ImeMode.NoControl;
            this.button2.Location = new Point(139, 2);
            this.button2.Margin = new Padding(0, 3, 0, 2);
            this.button2.Name = "button2";
            this.button2.Size = new Size(15, 12);
            this.button2.TabIndex = 2;
            this.button2.TabStop = false;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // lblBuyDivisionTol
            // 
            this.lblBuyDivisionTol.AccessibleName = "lblBtcBuy";
            this.lblBuyDivisionTol.AutoEllipsis = true;
            this.lblBuyDivisionTol.BackColor = Color.Transparent;
            this.lblBuyDivisionTol.ImeMode = ImeMode.NoControl;
            this.lblBuyDivisionTol.Location = new Point(20, 1);
            this.lblBuyDivisionTol.Name = "lblBuyDivisionTol";
            this.lblBuyDivisionTol.Size = new Size(124, 14);
            this.lblBuyDivisionTol.TabIndex = 0;
            this.lblBuyDivisionTol.Text = "#BTC a favor";
            this.lblBuyDivisionTol.TextAlign = ContentAlignment.BottomLeft;
            // 
            // label6
            // 
            this.label6.AccessibleName = "lblBuyRateColor";
            this.label6.BackColor = Color.FromArgb(208, 255, 208);
            this.label6.ImeMode = ImeMode.NoControl;
            this.label6.Location = new Point(18, 18);
            this.label6.Name = "label6";
            this.label6.Size = new Size(2, 18);
            this.label6.TabIndex = 25;
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            this.label7.ForeColor = Color.Gray;
            this.label7.ImeMode = ImeMode.NoControl;
            this.label7.Location = new Point(18, 39);
            this.label7.Name = "label7";
            this.label7.Size = new Size(131, 13);
            this.label7.TabIndex = 0;
            // 
            // pnlSellDivisionTol
            // 
            this.pnlSellDivisionTol.AccessibleName = "pnlSellRate";
            this.pnlSellDivisionTol.Controls.Add(this.button1);
            this.pnlSellDivisionTol.Controls.Add(this.lblSellDivisionTol);
            this.pnlSellDivisionTol.Controls.Add(this.txtSellDivisionTol);
            this.pnlSellDivisionTol.Controls.Add(this.label3);
            this.pnlSellDivisionTol.Controls.Add(this.label8);
            this.pnlSellDivisionTol.Location = new Point(162, 121);
            this.pnlSellDivisionTol.Margin = new Padding(1);
            this.pnlSellDivisionTol.Name = "pnlSellDivisionTol";
            this.pnlSellDivisionTol.Size = new Size(159, 46);
            this.pnlSellDivisionTol.TabIndex = 124;
            // 
            // button1
            // 
            this.button1.AccessibleName = "btnSellRateOptions";
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Image = LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button1.ImageAlign = ContentAlignment.MiddleRight;
            this.button1.ImeMode = ImeMode.NoControl;
            this.button1.Location = new Point(141, 2);
            this.button1.Margin = new Padding(0, 3, 0, 2);
            this.button1.Name = "button1";
            this.button1.Size = new Size(15, 12);
            this.button1.TabIndex = 2;
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // lblSellDivisionTol
            // 
            this.lblSellDivisionTol.AccessibleName = "lblBtcSell";
            this.lblSellDivisionTol.AutoEllipsis = true;
            this.lblSellDivisionTol.BackColor = Color.Transparent;
            this.lblSellDivisionTol.ImeMode = ImeMode.NoControl;
            this.lblSellDivisionTol.Location = new Point(26, 1);
            this.lblSellDivisionTol.Name = "lblSellDivisionTol";
            this.lblSellDivisionTol.Size = new Size(124, 14);
            this.lblSellDivisionTol.TabIndex = 0;
            this.lblSellDivisionTol.Text = "#BTC contra";
            this.lblSellDivisionTol.TextAlign = ContentAlignment.BottomLeft;
            // 
            // label3
            // 
            this.label3.AccessibleName = "lblSellYearRateColor";
            this.label3.BackColor = Color.FromArgb(255, 215, 186);
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(25, 18);
            this.label3.Name = "label3";
            this.label3.Size = new Size(2, 18);
            this.label3.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            this.label8.ForeColor = Color.Gray;
            this.label8.ImeMode = ImeMode.NoControl;
            this.label8.Location = new Point(22, 39);
            this.label8.Name = "label8";
            this.label8.Size = new Size(131, 13);
            this.label8.TabIndex = 56;
            // 
            // tlpSellQty
            // 
            this.tlpSellQty.AccessibleName = "tlpSellQty";
            this.tlpSellQty.Controls.Add(this.lblSellQty);
            this.tlpSellQty.Controls.Add(this.txtSellQty);
            this.tlpSellQty.Controls.Add(this.label4);
            this.tlpSellQty.Location = new Point(162, 66);
            this.tlpSellQty.Margin = new Padding(1);
            this.tlpSellQty.Name = "tlpSellQty";
            this.tlpSellQty.Size = new Size(159, 53);
            this.tlpSellQty.TabIndex = 126;
            // 
            // lblSellQty
            // 
            this.lblSellQty.AccessibleName = "lblSellQty";
            this.lblSellQty.AutoEllipsis = true;
            this.lblSellQty.BackColor = Color.Transparent;
            this.lblSellQty.ImeMode = ImeMode.NoControl;
            this.lblSellQty.Location = new Point(26, 1);
            this.lblSellQty.Name = "lblSellQty";
            this.lblSellQty.Size = new Size(124, 14);
            this.lblSellQty.TabIndex = 0;
            this.lblSellQty.Text = "Sell qty";
            this.lblSellQty.TextAlign = ContentAlignment.BottomLeft;
            // 
            // label4
            // 
            this.label4.AccessibleName = "lblSellYearRateColor";
            this.label4.BackColor = Color.FromArgb(255, 215, 186);
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(25, 18);
            this.label4.Name = "label4";
            this.label4.Size = new Size(2, 18);
            this.label4.TabIndex = 16;
            // 
            // tlpBuyQty
            // 
            this.tlpBuyQty.AccessibleName = "tlpBuyQty";
            this.tlpBuyQty.Controls.Add(this.lblBuyQty);
            this.tlpBuyQty.Controls.Add(this.txtBuyQty);
            this.tlpBuyQty.Controls.Add(this.label11);
            this.tlpBuyQty.Location = new Point(5, 66);
            this.tlpBuyQty.Margin = new Padding(1);
            this.tlpBuyQty.Name = "tlpBuyQty";
            this.tlpBuyQty.Size = new Size(156, 53);
            this.tlpBuyQty.TabIndex = 125;
            // 
            // lblBuyQty
            // 
            this.lblBuyQty.AccessibleName = "lblBuyQty";
            this.lblBuyQty.AutoEllipsis = true;
            this.lblBuyQty.BackColor = Color.Transparent;
            this.lblBuyQty.ImeMode = ImeMode.NoControl;
            this.lblBuyQty.Location = new Point(20, 1);
            this.lblBuyQty.Name = "lblBuyQty";
            this.lblBuyQty.Size = new Size(124, 14);
            this.lblBuyQty.TabIndex = 0;
            this.lblBuyQty.Text = "# Buy qty";
            this.lblBuyQty.TextAlign = ContentAlignment.BottomLeft;
            // 
            // label11
            // 
            this.label11.AccessibleName = "lblBuyRateColor";
            this.label11.BackColor = Color.FromArgb(208, 255, 208);
            this.label11.ImeMode = ImeMode.NoControl;
            this.label11.Location = new Point(18, 18);
            this.label11.Name = "label11";
            this.label11.Size = new Size(2, 18);
            this.label11.TabIndex = 25;
            // 
            // FrmSpreadMarket
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(744, 530);
            this.Controls.Add(this.tlpSellQty);
            this.Controls.Add(this.tlpBuyQty);
            this.Controls.Add(this.pnlSellDivisionTol);
            this.Controls.Add(this.pnlBuyDivisionTol);
            this.Controls.Add(this.flpCheckBoxes);
            this.Controls.Add(this.flpMaxExposure);
            this.Controls.Add(this.ucSymbolList);
            this.Controls.Add(this.flpSuspendTime);
            this.Controls.Add(this.pnlEndTime);
            this.Controls.Add(this.pnlStartTime);
            this.Controls.Add(this.flpSpreadCloseInterval);
            this.Controls.Add(this.flpMaxReplacement);
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.tlpSellSymbol);
            this.Controls.Add(this.tlpBuySymbol);
            this.Controls.Add(this.pnlSellPartialMissLegQty);
            this.Controls.Add(this.pnlBuyPartialMissLegQty);
            this.Controls.Add(this.pnlSellJumpQty);
            this.Controls.Add(this.pnlBuyJumpQty);
            this.Controls.Add(this.pnlSellTol);
            this.Controls.Add(this.pnlSellMissLegQty);
            this.Controls.Add(this.pnlBuyTol);
            this.Controls.Add(this.pnlBuyMissLegQty);
            this.Controls.Add(this.pnlSellWorkDays);
            this.Controls.Add(this.pnlBuyWorkDays);
            this.Controls.Add(this.pnlSellRate);
            this.Controls.Add(this.pnlBuyRate);
            this.Name = "FrmSpreadMarket";
            this.Sides = new OrderSide[0];
            this.Text = "FrmSpreadMarket";
            this.UserHiddenControlNames = (List<string>)resources.GetObject("$this.UserHiddenControlNames");
            this.Shown += new EventHandler(this.FrmSpreadMarket_Shown);
            this.pnlSellRate.ResumeLayout(false);
            this.pnlSellRate.PerformLayout();
            this.pnlBuyRate.ResumeLayout(false);
            this.pnlBuyRate.PerformLayout();
            this.pnlSellWorkDays.ResumeLayout(false);
            this.pnlSellWorkDays.PerformLayout();
            ((ISupportInitialize)(this.nudSellWorkDays)).EndInit();
            this.pnlBuyWorkDays.ResumeLayout(false);
            this.pnlBuyWorkDays.PerformLayout();
            ((ISupportInitialize)(this.nudBuyWorkDays)).EndInit();
            this.pnlSellJumpQty.ResumeLayout(false);
            this.pnlSellJumpQty.PerformLayout();
            ((ISupportInitialize)(this.nudSellJumpQty)).EndInit();
            this.pnlBuyJumpQty.ResumeLayout(false);
            this.pnlBuyJumpQty.PerformLayout();
            ((ISupportInitialize)(this.nudBuyJumpQty)).EndInit();
            this.pnlSellTol.ResumeLayout(false);
            this.pnlSellTol.PerformLayout();
            ((ISupportInitialize)(this.nudSellTol)).EndInit();
            this.pnlSellMissLegQty.ResumeLayout(false);
            this.pnlSellMissLegQty.PerformLayout();
            ((ISupportInitialize)(this.nudSellMissLegQty)).EndInit();
            this.pnlBuyTol.ResumeLayout(false);
            this.pnlBuyTol.PerformLayout();
            ((ISupportInitialize)(this.nudBuyTol)).EndInit();
            this.pnlBuyMissLegQty.ResumeLayout(false);
            this.pnlBuyMissLegQty.PerformLayout();
            ((ISupportInitialize)(this.nudBuyMissLegQty)).EndInit();
            this.pnlSellPartialMissLegQty.ResumeLayout(false);
            this.pnlSellPartialMissLegQty.PerformLayout();
            ((ISupportInitialize)(this.nudSellPartialMissLegQty)).EndInit();
            this.pnlBuyPartialMissLegQty.ResumeLayout(false);
            this.pnlBuyPartialMissLegQty.PerformLayout();
            ((ISupportInitialize)(this.nudBuyPartialMissLegQty)).EndInit();
            this.tlpSellSymbol.ResumeLayout(false);
            this.tlpBuySymbol.ResumeLayout(false);
            this.tlpBuySymbol.PerformLayout();
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.flpSpreadCloseInterval.ResumeLayout(false);
            this.flpSpreadCloseInterval.PerformLayout();
            this.flpMaxReplacement.ResumeLayout(false);
            this.flpMaxReplacement.PerformLayout();
            this.flpSuspendTime.ResumeLayout(false);
            this.flpSuspendTime.PerformLayout();
            this.pnlEndTime.ResumeLayout(false);
            this.pnlStartTime.ResumeLayout(false);
            this.pnlStartTime.PerformLayout();
            this.flpMaxExposure.ResumeLayout(false);
            this.flpMaxExposure.PerformLayout();
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            ((ISupportInitialize)(this.warningProvider)).EndInit();
            this.flpCheckBoxes.ResumeLayout(false);
            this.flpCheckBoxes.PerformLayout();
            this.pnlBuyDivisionTol.ResumeLayout(false);
            this.pnlBuyDivisionTol.PerformLayout();
            this.pnlSellDivisionTol.ResumeLayout(false);
            this.pnlSellDivisionTol.PerformLayout();
            this.tlpSellQty.ResumeLayout(false);
            this.tlpSellQty.PerformLayout();
            this.tlpBuyQty.ResumeLayout(false);
            this.tlpBuyQty.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
