/*
 * Builds and reads back an order ticket for the intraday-average strategy. The ticket holds a
 * symbol, a quantity, a client account, maximum buy and sell positions, buy and sell differences,
 * a start/end time control and a proclaim checkbox. The constructor hands each input to the shared
 * OrderFormUtils helper for formatting and validation. The ParentFrmOrder setter must run
 * afterwards, because it sets up the time control, online help and keyboard navigation from the
 * parent form. ImportVirtualOrder copies a VirtualOrder's non-default values into the controls,
 * and BuildVirtualOrder reads them back, starting from a copy of any order passed to
 * SetVirtualOrderLoaded.
 */
using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using System.Collections.Generic;
using System.Linq;

namespace LorraLin.Interface.Core
{
    internal class FrmIntradayAvg : FrmStrategyBase, IOrderForm
    {
        public FrmIntradayAvg(IRegistry context) : base(context)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Validating handlers still run and mark errors, but focus is allowed to leave a field
            // that failed.
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            // Failures are reported through errorProvider, and numbers are read with the
            // application's format provider, the same one SetQuantity and ImportVirtualOrder use
            // to write them.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = im.Get<IFormatProvider>();

            _utils = new OrderFormUtils();
            // The time-update delegate taken here is replaced in the ParentFrmOrder setter, after
            // the time control has been initialised.
            _utils.Init(im, errorProvider, _errorValidator, ucOrderStartEndTime.TimeUpdate);
            OrderUtils = _utils;

            // Each difference-type combo gets one entry and is disabled with that entry selected,
            // so the average type cannot be changed by the user.
            cmbBuyDiffType.Items.Add("Rel. ao VWAP");
            cmbSellDiffType.Items.Add("Rel. ao VWAP");
            cmbBuyDiffType.Enabled = false;
            cmbSellDiffType.Enabled = false;
            cmbBuyDiffType.SelectedIndex = 0;
            cmbSellDiffType.SelectedIndex = 0;

            _utils.ConfigureSymbolCtrl(cmbSymbol, cmbSymbolType);
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
            // The total quantity gets three checks, while the two position boxes below get only
            // the auction odd-value check.
            _utils.ConfigureProportionalQtyCtrl(
                txtOrderQty,
                cmbSymbol,
                OrderFormUtils.ValidationOptions.NoOverOffer |
                OrderFormUtils.ValidationOptions.NoOddValuesWhileInTheAuction |
                OrderFormUtils.ValidationOptions.MaxValue);
            _utils.ConfigureProportionalQtyCtrl(txtOrderBuyPosition, cmbSymbol, OrderFormUtils.ValidationOptions.NoOddValuesWhileInTheAuction);
            _utils.ConfigureProportionalQtyCtrl(txtOrderSellPosition, cmbSymbol, OrderFormUtils.ValidationOptions.NoOddValuesWhileInTheAuction);
            _utils.ConfigurePriceCtrl(txtOrderBuyDif);
            _utils.ConfigurePriceCtrl(txtOrderSellDif);

            _utils.AddValidatedControl(cmbSymbol);
            _utils.AddValidatedControl(cmbClient);
            _utils.AddValidatedControl(txtOrderBuyPosition);
            _utils.AddValidatedControl(txtOrderSellPosition);
            _utils.AddValidatedControl(txtOrderBuyDif);
            _utils.AddValidatedControl(txtOrderSellDif);
            _utils.AddValidatedControl(cmbBuyDiffType);
            _utils.AddValidatedControl(cmbSellDiffType);
            _utils.AddValidatedControl(chkProclaim);
            _utils.AddValidatedControl(cmbSymbolType);
            // Called after every AddValidatedControl above, so it runs with all inputs already
            // registered.
            _utils.ApplyDefaultValidatingSettings();

            // Check Permission
            PermissionSet per = im.Get<PermissionSet>();
            // Only the checkbox's visibility depends on the permission; its value is still read
            // and written by BuildVirtualOrder and ImportVirtualOrder.
            if (!per.Has("Robot.Order.Proclaim.Enabled"))
            {
                chkProclaim.Visible = false;
            }

            AfterConstructorInit();
        }

        #region IOrderForm

        /// <summary>
        /// The helper fills isEditing by reference, but the updated value is discarded and only the
        /// returned string is passed on.
        /// </summary>
        string IOrderForm.ValidateFields()
        {
            bool isEditing = true;
            return _utils.ValidateAllControls(this, ref isEditing);
        }


        /// <summary>
        /// This form has no dynamically enabled controls, so it always reports false.
        /// </summary>
        bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
        {
            return false;
        }

        /// <summary>
        /// The setters in this region accept a value and ignore it.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            set { }
        }


        void IOrderForm.TicketClosed()
        {
        }

        int IOrderForm.JumpQty
        {
            set { }
        }

        double IOrderForm.PriceLimit
        {
            set { }
        }

        void IOrderForm.NewVirtualOrder()
        {
            // Symbol lists are refreshed before the helper resets its state for the new order.
            _utils.UpdateSymbols(cmbSymbol, cmbSymbolType);
            _utils.NewVirtualOrder();
        }

        private VirtualOrder _loadedVirtualOrder;

        /// <summary>
        /// Locks the client account, turns off execution start time and keeps the order, so
        /// BuildVirtualOrder starts from a copy of it.
        /// </summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            base.SetVirtualOrderLoaded(vo);
            cmbClient.Enabled = false;
            ucOrderStartEndTime.UseExecutionStartTime = false;
            _loadedVirtualOrder = vo;
        }

        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            // Unless the EditedFields bit is set in options, the form is left exactly as it was.
            if ((options & ImportOptions.EditedFields) == 0)
            {
                return;
            }

            IFormatProvider fp = im.Get<IFormatProvider>();
            // 1. Symbols
            if (vo.Symbols.Count > 0)
            {
                // Only the first symbol is used, and proportional quantities are reset because
                // they depend on the selected symbol.
                cmbSymbol.Text = vo.Symbols[0];
                _utils.ResetProportionalQtys(cmbSymbol);
            }

            // Runs even when no symbol was imported, so the type combo matches whatever symbol
            // text is present.
            _utils.CheckSymbolType(cmbSymbol, cmbSymbolType);

            // 2. Order Quantity
            if (vo.OrderQty != 0)
            {
                // Zero counts as not set and leaves the box as is; otherwise "N0" with the current
                // culture gives, for example, 1500 as "1,500" under en-US.
                txtOrderQty.Text = vo.OrderQty.ToString("N0");
            }

            // 3. Client Account
            if (vo.BVSPAccount != null || vo.BMFAccount != null)
            {
                // Assigned when at least one of the two accounts is present.
                _utils.AssignClientAccount(cmbClient, vo.BVSPAccount, vo.BMFAccount, Resources.ImportVirtualOrder);
            }

            // 4. Values
            if (vo.OrderBuyPositioning != 0)
            {
                txtOrderBuyPosition.Text = vo.OrderBuyPositioning.ToString("N0");
            }
            if (vo.OrderSellPositioning != 0)
            {
                txtOrderSellPosition.Text = vo.OrderSellPositioning.ToString("N0");
            }
            if (vo.OrderBuyDif != 0.0)
            {
                txtOrderBuyPosition.Text = vo.OrderBuyPositioning.ToString("N0");
            }
            // Differences are always written, including 0, using the application's format
            // provider.
            txtOrderBuyDif.Text = vo.OrderBuyDif.ToString(fp);
            txtOrderSellDif.Text = vo.OrderSellDif.ToString(fp);

            chkProclaim.Checked = vo.Proclaim;
            // DateTime.MinValue means the time was not set, so the control keeps its own value.
            if (vo.StartTime != DateTime.MinValue)
            {
                ucOrderStartEndTime.StartTime = vo.StartTime;
            }
            if (vo.Endtime != DateTime.MinValue)
            {
                ucOrderStartEndTime.EndTime = vo.Endtime;
            }
        }

        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            // Starting from a copy of the loaded order keeps any fields this form does not show.
            var vo = _loadedVirtualOrder != null ? new VirtualOrder(_loadedVirtualOrder) : new VirtualOrder();

            vo.TargetStrategy = StrategyAlgorithm.IntradayAveragePrice;
            // Symbols is cleared and then gets at most one entry, so an empty symbol box yields an
            // empty list.
            vo.Symbols.Clear();
            if (!string.IsNullOrEmpty(cmbSymbol.Text))
            {
                vo.Symbols.Add(cmbSymbol.Text);
            }
            _utils.GetClientAccount(cmbClient, ref vo);

            // Each numeric field is parsed with 0 passed as the default.
            vo.OrderBuyPositioning = _utils.ParseIntOrDefault(txtOrderBuyPosition.Text, 0);
            vo.OrderSellPositioning = _utils.ParseIntOrDefault(txtOrderSellPosition.Text, 0);
            vo.OrderBuyDif = _utils.ParseFloatOrDefault(txtOrderBuyDif.Text, 0);
            vo.OrderSellDif = _utils.ParseFloatOrDefault(txtOrderSellDif.Text, 0);

            vo.OrderQty = _utils.ParseIntOrDefault(txtOrderQty.Text, 0);
            vo.StartTime = ucOrderStartEndTime.StartTime;
            vo.Endtime = ucOrderStartEndTime.EndTime;
            vo.Proclaim = chkProclaim.Checked;

            return vo;
        }

        void IOrderForm.UpdateForm()
        {
            UpdateOnlineHelp();
        }

        IEnumerable<string> IOrderForm.Symbols
        {
            set
            {
                // Only the first symbol is kept, and First throws InvalidOperationException when
                // the sequence is empty.
                cmbSymbol.Text = value.First();
            }
            // Always returns a one-element array, even when the symbol text is empty.
            get => new[] { cmbSymbol.Text };
        }

        List<SymbolType> IOrderForm.SymbolTypes
        {
            set
            {
                // An empty list is ignored, and only the first type is applied.
                if (value.Count >= 1)
                {
                    _utils.SetSymbolType(cmbSymbol, value[0]);
                }
            }
            get
            {
                var types = new List<SymbolType>(1);
                types.Add(_utils.GetSymbolType(cmbSymbolType));
                return types;
            }
        }

        /// <summary>
        /// This is a single-leg form, so the legs are described by the symbol alone.
        /// </summary>
        IEnumerable<string> IOrderForm.LegsDescription => ((IOrderForm)this).Symbols;

        string IOrderForm.ClientAccount
        {
            set
            {
                DataItem<string>.SetSelectedItemOrText(cmbClient, value);
            }
        }

        bool IOrderForm.Visible { get => this.Visible; set => this.Visible = value; }
        bool IOrderForm.AllowResizing => false;

        bool IOrderForm.Proclaim { get => chkProclaim.Checked; set => chkProclaim.Checked = value; }

        List<SpreadMethod> IOrderForm.HiddenSpreadMethods { get => new List<SpreadMethod>(); set { } }

        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return Handles(strategy);
        }


        /// <summary>
        /// Only leg 0 exists here; any other index is logged and ignored. "N0" rounds to whole
        /// units, e.g. 100.6 becomes "101".
        /// </summary>
        public void SetQuantity(int legIndex, double qty)
        {
            string s = qty.ToString("N0", im.Get<IFormatProvider>());
            if (legIndex == 0)
            {
                txtOrderQty.Text = s;
            }
            else
            {
                Log.Error("Invalid legIndex={0} in FrmIntradayAvg", legIndex);
            }
        }


        #endregion


        #region Parent Interface

        public override FrmOrder ParentFrmOrder
        {
            set
            {
                // The base setter runs first because every later line reads ParentFrmOrder back
                // through the getter.
                base.ParentFrmOrder = value;
                ucOrderStartEndTime.Init(im, _utils, ParentFrmOrder.OnlineHelp);
                _utils.ParentFrmOrder = ParentFrmOrder;
                // As the condition orders form: the start/end times exist once the control is initialised.
                _utils.TimeUpdate = ucOrderStartEndTime.TimeUpdate;
                // Both calls below dereference the parent form, so they can only run once it has
                // been set.
                UpdateOnlineHelp();
                CreateNavigator();
            }
            get
            {
                return base.ParentFrmOrder;
            }
        }
        /// <summary>
        /// Default column names used when several orders are edited together.
        /// </summary>
        public List<string> GetMultiEditColumnDefault()
        {
            return new List<string> { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
        }

        /// <summary>
        /// No lock object is provided, so callers receive null.
        /// </summary>
        public IDisposable CreateSelfUpdateLock()
        {
            return null;
        }
        #endregion

#pragma warning disable IDE0060

        public void UpdateFormSize()
        {
        }

        /// <summary>
        /// Hides the base Handles with its own rule: true only for UiStrategy.IntradayAvg.
        /// </summary>
        public static new bool Handles(UiStrategy strategy)
        {
            if (strategy == UiStrategy.IntradayAvg)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads ParentFrmOrder.OnlineHelp, so it needs a parent; it is called from the
        /// ParentFrmOrder setter and from UpdateForm.
        /// </summary>
        private void UpdateOnlineHelp()
        {
            var oh = ParentFrmOrder.OnlineHelp;

            oh.SetHelpText(cmbSymbol, OnlineHelpTexts.Symbol);
            oh.SetRelatedControl(cmbSymbol, lblSymbol);

            oh.SetHelpText(cmbSymbolType, OnlineHelpTexts.SymbolType);

            oh.SetHelpText(txtOrderQty, OnlineHelpTexts.OrderQty);
            oh.SetRelatedControl(txtOrderQty, lblOrderQty);

            oh.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            oh.SetRelatedControl(cmbClient, lblClient);

            oh.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            oh.SetRelatedControl(cmbClient, lblClient);

            // The label's current text becomes the help title, so the help follows any change to
            // the label.
            oh.SetHelpText(txtOrderBuyPosition, lblOrderBuyPosition.Text, "Posição máxima na compra.", "(Obrigatório)");
            oh.SetRelatedControl(txtOrderBuyPosition, lblOrderBuyPosition);

            oh.SetHelpText(txtOrderSellPosition, lblOrderSellPosition.Text, "Posição máxima na venda.", "(Obrigatório)");
            oh.SetRelatedControl(txtOrderSellPosition, lblOrderSellPosition);

            oh.SetHelpText(txtOrderBuyDif, lblOrderBuyDif.Text, "Diferença máxima entre a média e o preço de compra deste ativo, abaixo desta média.", "(Obrigatório)");
            oh.SetRelatedControl(txtOrderBuyDif, lblOrderBuyDif);

            oh.SetHelpText(txtOrderSellDif, lblOrderSellDif.Text, "Diferença máxima entre a média e o preço de venda deste ativo, acima desta média.", "(Obrigatório)");
            oh.SetRelatedControl(txtOrderSellDif, lblOrderSellDif);

            oh.SetHelpText(cmbBuyDiffType, "Tipo de média (compra)", "O tipo de média usada na perna de compra.", "(Obrigatório)");
            oh.SetHelpText(cmbSellDiffType, "Tipo de média (venda)", "O tipo de média usada na perna de venda.", "(Obrigatório)");
            oh.SetHelpText(chkProclaim, OnlineHelpTexts.Proclaim);
        }


        private void CreateNavigator()
        {
            // The order of AddControl calls sets keyboard order: symbol fields, then differences
            // before positions, the time control, and finally the parent's strategy and side
            // buttons.
            AutoKeyboardNavigator navigator = new AutoKeyboardNavigator();

            navigator.ParentForm = ParentFrmOrder;

            navigator.AddControl(cmbSymbol);
            navigator.AddControl(cmbSymbolType);
            navigator.AddControl(txtOrderQty);
            navigator.AddControl(cmbClient);
            navigator.AddControl(txtOrderBuyDif);
            navigator.AddControl(txtOrderSellDif);
            navigator.AddControl(txtOrderBuyPosition);
            navigator.AddControl(txtOrderSellPosition);
            navigator.AddControl(chkProclaim);
            navigator.AddControl(ucOrderStartEndTime.DtpStartTime);
            navigator.AddControl(ucOrderStartEndTime.DtpEndTime);
            navigator.AddControl(ucOrderStartEndTime.DtpEndDate);
            navigator.AddControl(ucOrderStartEndTime.ChkUseExecutionStartTime);
            navigator.AddControl(ParentFrmOrder.StrategyControl);
            navigator.AddControl(ParentFrmOrder.RbtBuy);
            navigator.AddControl(ParentFrmOrder.RbtSell);
        }



        /// <summary>
        /// Only marks the field through the validator; e.Cancel is never set, matching the
        /// AutoValidate mode chosen in the constructor.
        /// </summary>
        private void txtOrderBuyDif_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _errorValidator.ValidateDouble(txtOrderBuyDif, txtOrderBuyDif.Text);
        }

        private void txtOrderSellDif_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _errorValidator.ValidateDouble(txtOrderSellDif, txtOrderSellDif.Text);
        }

        private void txtOrderBuyPosition_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Positions must be integers of at least 0.
            _errorValidator.ValidateInt(txtOrderBuyPosition, Validator.Compare.IsGreaterOrEqual, 0);
        }

        private void txtOrderSellPosition_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _errorValidator.ValidateInt(txtOrderSellPosition, Validator.Compare.IsGreaterOrEqual, 0);
        }


        /// <summary>
        /// Client accounts are loaded when the form is first shown, not in the constructor.
        /// </summary>
        private void FrmIntradayAvg_Shown(object sender, EventArgs e)
        {
            _utils.UpdateClientAccounts();
        }


        #region Component Designer generated code

        /** Required designer variable. */
        private System.ComponentModel.IContainer components = null;

        /** 
		 * Clean up any resources being used.
		 * 
		 * @param disposing true if managed resources should be disposed; otherwise, false.
		 */
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base class handles
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /**
         * Required method for Designer support - do not modify the contents of this
         * method with the code editor.
         */
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkProclaim = new System.Windows.Forms.CheckBox();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lblOrderBuyPosition = new System.Windows.Forms.Label();
            this.cmbSymbol = new System.Windows.Forms.ComboBox();
            this.lblOrderBuyDif = new System.Windows.Forms.Label();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.lblClient = new System.Windows.Forms.Label();
            this.txtOrderBuyPosition = new System.Windows.Forms.TextBox();
            this.txtOrderBuyDif = new System.Windows.Forms.TextBox();
            this.cmbSymbolType = new System.Windows.Forms.ComboBox();
            this.cmbBuyDiffType = new System.Windows.Forms.ComboBox();
            this.txtOrderSellPosition = new System.Windows.Forms.TextBox();
            this.lblOrderSellPosition = new System.Windows.Forms.Label();
            this.cmbSellDiffType = new System.Windows.Forms.ComboBox();
            this.txtOrderSellDif = new System.Windows.Forms.TextBox();
            this.lblOrderSellDif = new System.Windows.Forms.Label();
            this.lblExclusive = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtOrderQty = new System.Windows.Forms.TextBox();
            this.lblOrderQty = new System.Windows.Forms.Label();
            this.ucOrderStartEndTime = new LorraLin.Interface.Core.UcOrderStartEndTime();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkProclaim
            // 
            this.chkProclaim.AutoSize = true;
            this.chkProclaim.Location = new System.Drawing.Point(318, 148);
            this.chkProclaim.Name = "chkProclaim";
            this.chkProclaim.Size = new System.Drawing.Size(69, 17);
            this.chkProclaim.TabIndex = 32;
            this.chkProclaim.Text = "Apregoar";
            this.chkProclaim.UseVisualStyleBackColor = true;
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbol.Location = new System.Drawing.Point(20, 10);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(31, 13);
            this.lblSymbol.TabIndex = 30;
            this.lblSymbol.Text = "Ativo";
            // 
            // lblOrderBuyPosition
            // 
            this.lblOrderBuyPosition.AutoSize = true;
            this.lblOrderBuyPosition.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderBuyPosition.Location = new System.Drawing.Point(171, 11);
            this.lblOrderBuyPosition.Name = "lblOrderBuyPosition";
            this.lblOrderBuyPosition.Size = new System.Drawing.Size(84, 13);
            this.lblOrderBuyPosition.TabIndex = 24;
            this.lblOrderBuyPosition.Text = "Posição Compra";
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSymbol.FormattingEnabled = true;
            this.cmbSymbol.Location = new System.Drawing.Point(23, 26);
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.Size = new System.Drawing.Size(130, 21);
            this.cmbSymbol.TabIndex = 25;
            // 
            // lblOrderBuyDif
            // 
            this.lblOrderBuyDif.AutoSize = true;
            this.lblOrderBuyDif.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderBuyDif.Location = new System.Drawing.Point(315, 11);
            this.lblOrderBuyDif.Name = "lblOrderBuyDif";
            this.lblOrderBuyDif.Size = new System.Drawing.Size(106, 13);
            this.lblOrderBuyDif.TabIndex = 26;
            this.lblOrderBuyDif.Text = "Diferença p/ Compra";
            // 
            // cmbClient
            // 
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.Location = new System.Drawing.Point(23, 90);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Size = new System.Drawing.Size(130, 21);
            this.cmbClient.Sorted = true;
            this.cmbClient.TabIndex = 28;
            // 
            // lblClient
            // 
            this.lblClient.AutoSize = true;
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.Location = new System.Drawing.Point(20, 74);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(39, 13);
            this.lblClient.TabIndex = 29;
            this.lblClient.Text = "Cliente";
            // 
            // txtOrderBuyPosition
            // 
            this.txtOrderBuyPosition.Location = new System.Drawing.Point(174, 27);
            this.txtOrderBuyPosition.Name = "txtOrderBuyPosition";
            this.txtOrderBuyPosition.Size = new System.Drawing.Size(120, 20);
            this.txtOrderBuyPosition.TabIndex = 31;
            this.txtOrderBuyPosition.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderBuyPosition_Validating);
            // 
            // txtOrderBuyDif
            // 
            this.txtOrderBuyDif.Location = new System.Drawing.Point(318, 27);
            this.txtOrderBuyDif.Name = "txtOrderBuyDif";
            this.txtOrderBuyDif.Size = new System.Drawing.Size(130, 20);
            this.txtOrderBuyDif.TabIndex = 27;
            this.txtOrderBuyDif.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderBuyDif_Validating);
            // 
            // cmbSymbolType
            // 
            this.cmbSymbolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSymbolType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSymbolType.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSymbolType.FormattingEnabled = true;
            this.cmbSymbolType.Location = new System.Drawing.Point(23, 47);
            this.cmbSymbolType.Name = "cmbSymbolType";
            this.cmbSymbolType.Size = new System.Drawing.Size(130, 20);
            this.cmbSymbolType.TabIndex = 35;
            // 
            // cmbBuyDiffType
            // 
            this.cmbBuyDiffType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBuyDiffType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbBuyDiffType.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBuyDiffType.FormattingEnabled = true;
            this.cmbBuyDiffType.Location = new System.Drawing.Point(318, 47);
            this.cmbBuyDiffType.Name = "cmbBuyDiffType";
            this.cmbBuyDiffType.Size = new System.Drawing.Size(130, 20);
            this.cmbBuyDiffType.TabIndex = 34;
            // 
            // txtOrderSellPosition
            // 
            this.txtOrderSellPosition.Location = new System.Drawing.Point(174, 90);
            this.txtOrderSellPosition.Name = "txtOrderSellPosition";
            this.txtOrderSellPosition.Size = new System.Drawing.Size(120, 20);
            this.txtOrderSellPosition.TabIndex = 31;
            this.txtOrderSellPosition.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderSellPosition_Validating);
            // 
            // lblOrderSellPosition
            // 
            this.lblOrderSellPosition.AutoSize = true;
            this.lblOrderSellPosition.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderSellPosition.Location = new System.Drawing.Point(171, 74);
            this.lblOrderSellPosition.Name = "lblOrderSellPosition";
            this.lblOrderSellPosition.Size = new System.Drawing.Size(79, 13);
            this.lblOrderSellPosition.TabIndex = 24;
            this.lblOrderSellPosition.Text = "Posição Venda";
            // 
            // cmbSellDiffType
            // 
            this.cmbSellDiffType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSellDiffType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbSellDiffType.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSellDiffType.FormattingEnabled = true;
            this.cmbSellDiffType.Location = new System.Drawing.Point(318, 110);
            this.cmbSellDiffType.Name = "cmbSellDiffType";
            this.cmbSellDiffType.Size = new System.Drawing.Size(130, 20);
            this.cmbSellDiffType.TabIndex = 34;
            // 
            // txtOrderSellDif
            // 
            this.txtOrderSellDif.Location = new System.Drawing.Point(318, 90);
            this.txtOrderSellDif.Name = "txtOrderSellDif";
            this.txtOrderSellDif.Size = new System.Drawing.Size(130, 20);
            this.txtOrderSellDif.TabIndex = 27;
            this.txtOrderSellDif.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderSellDif_Validating);
            // 
            // lblOrderSellDif
            // 
            this.lblOrderSellDif.AutoSize = true;
            this.lblOrderSellDif.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderSellDif.Location = new System.Drawing.Point(315, 74);
            this.lblOrderSellDif.Name = "lblOrderSellDif";
            this.lblOrderSellDif.Size = new System.Drawing.Size(101, 13);
            this.lblOrderSellDif.TabIndex = 26;
            this.lblOrderSellDif.Text = "Diferença p/ Venda";
            // 
            // lblExclusive
            // 
            this.lblExclusive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExclusive.AutoSize = true;
            this.lblExclusive.ForeColor = System.Drawing.Color.DarkGray;
            this.lblExclusive.Location = new System.Drawing.Point(7, 174);
            this.lblExclusive.Name = "lblExclusive";
            this.lblExclusive.Size = new System.Drawing.Size(204, 13);
            this.lblExclusive.TabIndex = 37;
            this.lblExclusive.Text = "Estratégia exclusiva da Nortevale Investimentos";
            // 
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // txtOrderQty
            // 
            this.txtOrderQty.Location = new System.Drawing.Point(174, 146);
            this.txtOrderQty.Name = "txtOrderQty";
            this.txtOrderQty.Size = new System.Drawing.Size(120, 20);
            this.txtOrderQty.TabIndex = 31;
            // 
            // lblOrderQty
            // 
            this.lblOrderQty.AutoSize = true;
            this.lblOrderQty.BackColor = System.Drawing.Color.Transparent;
            this.lblOrderQty.Location = new System.Drawing.Point(171, 130);
            this.lblOrderQty.Name = "lblOrderQty";
            this.lblOrderQty.Size = new System.Drawing.Size(62, 13);
            this.lblOrderQty.TabIndex = 24;
            this.lblOrderQty.Text = "Quantidade";
            // 
            // ucOrderStartEndTime
            // 
            this.ucOrderStartEndTime.BackColor = System.Drawing.Color.White;
            this.ucOrderStartEndTime.EndTime = new System.DateTime(2010, 3, 11, 16, 15, 37, 539);
            this.ucOrderStartEndTime.Location = new System.Drawing.Point(451, 10);
            this.ucOrderStartEndTime.Name = "ucOrderStartEndTime";
            this.ucOrderStartEndTime.Size = new System.Drawing.Size(152, 170);
            this.ucOrderStartEndTime.StartTime = new System.DateTime(2010, 3, 11, 16, 15, 37, 529);
            this.ucOrderStartEndTime.TabIndex = 36;
            this.ucOrderStartEndTime.UseExecutionStartTime = false;
            // 
            // FrmIntradayAvg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(613, 194);
            this.Controls.Add(this.lblExclusive);
            this.Controls.Add(this.ucOrderStartEndTime);
            this.Controls.Add(this.chkProclaim);
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.lblOrderQty);
            this.Controls.Add(this.lblOrderSellPosition);
            this.Controls.Add(this.lblOrderBuyPosition);
            this.Controls.Add(this.cmbSymbol);
            this.Controls.Add(this.lblOrderSellDif);
            this.Controls.Add(this.lblOrderBuyDif);
            this.Controls.Add(this.cmbClient);
            this.Controls.Add(this.lblClient);
            this.Controls.Add(this.txtOrderQty);
            this.Controls.Add(this.txtOrderSellPosition);
            this.Controls.Add(this.txtOrderBuyPosition);
            this.Controls.Add(this.txtOrderSellDif);
            this.Controls.Add(this.txtOrderBuyDif);
            this.Controls.Add(this.cmbSymbolType);
            this.Controls.Add(this.cmbSellDiffType);
            this.Controls.Add(this.cmbBuyDiffType);
            this.Name = "FrmIntradayAvg";
            this.Text = "FrmIntradayAvg";
            this.Shown += new System.EventHandler(this.FrmIntradayAvg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Component Designer generated code
        /// <summary>
        /// Control fields created and laid out in InitializeComponent.
        /// </summary>
        private CheckBox chkProclaim;
        private Label lblSymbol;
        private Label lblOrderBuyPosition;
        private ComboBox cmbSymbol;
        private Label lblOrderBuyDif;
        private ComboBox cmbClient;
        private Label lblClient;
        private TextBox txtOrderBuyPosition;
        private TextBox txtOrderBuyDif;
        private ComboBox cmbSymbolType;
        private ComboBox cmbBuyDiffType;
        private UcOrderStartEndTime ucOrderStartEndTime;
        private TextBox txtOrderSellPosition;
        private Label lblOrderSellPosition;
        private ComboBox cmbSellDiffType;
        private TextBox txtOrderSellDif;
        private Label lblOrderSellDif;
        private Label lblExclusive;
        private ErrorProvider errorProvider;
        private Label lblOrderQty;
        private TextBox txtOrderQty;
    }
}
