namespace LorraLin.Interface.Core.Feeding
{
    partial class FrmSecurityList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSecurityList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ctxSecurity = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiCreateCondition = new System.Windows.Forms.ToolStripMenuItem();
            this.ucSymbolInput = new LorraLin.Interface.Core.UcSymbolInput();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.ucFilter = new LorraLin.Interface.Core.UcFilter();
            this.pnl = new System.Windows.Forms.Panel();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSecurityID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSecurityIDSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketSegment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCommodity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoundLot = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colContractMultiplier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaturityDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTheoricalQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllowNegativePx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnderlyingSymbols = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnderlyingSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnderlyingSymbolBMF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUnderlyingIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colForcedUnderlyings = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStrikePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMinPriceIncrement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDecimalDigits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPricePercentLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSignalSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStringRepresentation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ctxOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiShowInTaskbar = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxSecurity.SuspendLayout();
            this.tlp.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.ctxOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxSecurity
            // 
            this.ctxSecurity.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxSecurity.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCreateCondition});
            this.ctxSecurity.Name = "ctxSecurity";
            resources.ApplyResources(this.ctxSecurity, "ctxSecurity");
            // 
            // tsiCreateCondition
            // 
            this.tsiCreateCondition.Name = "tsiCreateCondition";
            resources.ApplyResources(this.tsiCreateCondition, "tsiCreateCondition");
            this.tsiCreateCondition.Click += new System.EventHandler(this.tsiCreateCondition_Click);
            // 
            // ucSymbolInput
            // 
            this.ucSymbolInput.Active = true;
            resources.ApplyResources(this.ucSymbolInput, "ucSymbolInput");
            this.ucSymbolInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ucSymbolInput.InvokeMultipleSecuritiesMethodForSingleSecurity = true;
            this.ucSymbolInput.Name = "ucSymbolInput";
            this.ucSymbolInput.OkButtonEnabled = true;
            this.ucSymbolInput.RemoveInvalidSymbols = false;
            this.ucSymbolInput.WarnOfInvalidSymbols = false;
            this.ucSymbolInput.SymbolTextChanged += new LorraLin.Common.Utils.Deleg<object, string>(this.ucSymbolInput_SymbolTextChanged);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.pnlTop, 0, 0);
            this.tlp.Controls.Add(this.pnl, 0, 1);
            this.tlp.Name = "tlp";
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.btnRefresh);
            this.pnlTop.Controls.Add(this.btnOptions);
            this.pnlTop.Controls.Add(this.ucFilter);
            this.pnlTop.Name = "pnlTop";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // ucFilter
            // 
            resources.ApplyResources(this.ucFilter, "ucFilter");
            this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(2, 2, 3, 2);
            this.ucFilter.FillEmptySpaceWithFilters = false;
            this.ucFilter.LabelMaxSize = new System.Drawing.Size(2147483647, 2147483647);
            this.ucFilter.MaxItemsOnDropDown = 30;
            this.ucFilter.Name = "ucFilter";
            this.ucFilter.RefreshButtonEnabled = true;
            this.ucFilter.RefreshButtonVisible = false;
            this.ucFilter.Separator = ", ";
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.ucSymbolInput);
            this.pnl.Controls.Add(this.dtg);
            resources.ApplyResources(this.pnl, "pnl");
            this.pnl.Name = "pnl";
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colSecurityID,
            this.colSecurityIDSource,
            this.colExchange,
            this.colMarketSegment,
            this.colCommodity,
            this.colRoundLot,
            this.colContractMultiplier,
            this.colMaturityDate,
            this.colTheoricalQty,
            this.colAllowNegativePx,
            this.colUnderlyingSymbols,
            this.colUnderlyingSymbol,
            this.colUnderlyingSymbolBMF,
            this.colUnderlyingIndex,
            this.colForcedUnderlyings,
            this.colStrikePrice,
            this.colMinPriceIncrement,
            this.colDecimalDigits,
            this.colPut,
            this.colPricePercentLimit,
            this.colSignalSource,
            this.colStringRepresentation,
            this.colStatus});
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dtg_MouseMove);
            // 
            // colSymbol
            // 
            this.colSymbol.DataPropertyName = "Symbol";
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            // 
            // colSecurityID
            // 
            this.colSecurityID.DataPropertyName = "SecurityID";
            resources.ApplyResources(this.colSecurityID, "colSecurityID");
            this.colSecurityID.Name = "colSecurityID";
            // 
            // colSecurityIDSource
            // 
            this.colSecurityIDSource.DataPropertyName = "SecurityIDSource";
            resources.ApplyResources(this.colSecurityIDSource, "colSecurityIDSource");
            this.colSecurityIDSource.Name = "colSecurityIDSource";
            // 
            // colExchange
            // 
            this.colExchange.DataPropertyName = "ExchangeString";
            resources.ApplyResources(this.colExchange, "colExchange");
            this.colExchange.Name = "colExchange";
            // 
            // colMarketSegment
            // 
            this.colMarketSegment.DataPropertyName = "MarketSegmentString";
            resources.ApplyResources(this.colMarketSegment, "colMarketSegment");
            this.colMarketSegment.Name = "colMarketSegment";
            // 
            // colCommodity
            // 
            this.colCommodity.DataPropertyName = "CommodityString";
            resources.ApplyResources(this.colCommodity, "colCommodity");
            this.colCommodity.Name = "colCommodity";
            // 
            // colRoundLot
            // 
            this.colRoundLot.DataPropertyName = "RoundLot";
            resources.ApplyResources(this.colRoundLot, "colRoundLot");
            this.colRoundLot.Name = "colRoundLot";
            // 
            // colContractMultiplier
            // 
            this.colContractMultiplier.DataPropertyName = "ContractMultiplier";
            resources.ApplyResources(this.colContractMultiplier, "colContractMultiplier");
            this.colContractMultiplier.Name = "colContractMultiplier";
            // 
            // colMaturityDate
            // 
            this.colMaturityDate.DataPropertyName = "MaturityDate";
            resources.ApplyResources(this.colMaturityDate, "colMaturityDate");
            this.colMaturityDate.Name = "colMaturityDate";
            // 
            // colTheoricalQty
            // 
            this.colTheoricalQty.DataPropertyName = "TheoricalQty";
            resources.ApplyResources(this.colTheoricalQty, "colTheoricalQty");
            this.colTheoricalQty.Name = "colTheoricalQty";
            // 
            // colAllowNegativePx
            // 
            this.colAllowNegativePx.DataPropertyName = "AllowNegativePx";
            resources.ApplyResources(this.colAllowNegativePx, "colAllowNegativePx");
            this.colAllowNegativePx.Name = "colAllowNegativePx";
            // 
            // colUnderlyingSymbols
            // 
            this.colUnderlyingSymbols.DataPropertyName = "UnderlyingSymbols";
            resources.ApplyResources(this.colUnderlyingSymbols, "colUnderlyingSymbols");
            this.colUnderlyingSymbols.Name = "colUnderlyingSymbols";
            // 
            // colUnderlyingSymbol
            // 
            this.colUnderlyingSymbol.DataPropertyName = "UnderlyingSymbol";
            resources.ApplyResources(this.colUnderlyingSymbol, "colUnderlyingSymbol");
            this.colUnderlyingSymbol.Name = "colUnderlyingSymbol";
            // 
            // colUnderlyingSymbolBMF
            // 
            this.colUnderlyingSymbolBMF.DataPropertyName = "UnderlyingSymbolBMF";
            resources.ApplyResources(this.colUnderlyingSymbolBMF, "colUnderlyingSymbolBMF");
            this.colUnderlyingSymbolBMF.Name = "colUnderlyingSymbolBMF";
            // 
            // colUnderlyingIndex
            // 
            this.colUnderlyingIndex.DataPropertyName = "UnderlyingIndex";
            resources.ApplyResources(this.colUnderlyingIndex, "colUnderlyingIndex");
            this.colUnderlyingIndex.Name = "colUnderlyingIndex";
            // 
            // colForcedUnderlyings
            // 
            this.colForcedUnderlyings.DataPropertyName = "ForcedUnderlyings";
            resources.ApplyResources(this.colForcedUnderlyings, "colForcedUnderlyings");
            this.colForcedUnderlyings.Name = "colForcedUnderlyings";
            // 
            // colStrikePrice
            // 
            this.colStrikePrice.DataPropertyName = "StrikePrice";
            resources.ApplyResources(this.colStrikePrice, "colStrikePrice");
            this.colStrikePrice.Name = "colStrikePrice";
            // 
            // colMinPriceIncrement
            // 
            this.colMinPriceIncrement.DataPropertyName = "MinPriceIncrement";
            resources.ApplyResources(this.colMinPriceIncrement, "colMinPriceIncrement");
            this.colMinPriceIncrement.Name = "colMinPriceIncrement";
            // 
            // colDecimalDigits
            // 
            this.colDecimalDigits.DataPropertyName = "DecimalDigits";
            resources.ApplyResources(this.colDecimalDigits, "colDecimalDigits");
            this.colDecimalDigits.Name = "colDecimalDigits";
            // 
            // colPut
            // 
            this.colPut.DataPropertyName = "IsPut";
            resources.ApplyResources(this.colPut, "colPut");
            this.colPut.Name = "colPut";
            // 
            // colPricePercentLimit
            // 
            this.colPricePercentLimit.DataPropertyName = "PricePercentLimit";
            resources.ApplyResources(this.colPricePercentLimit, "colPricePercentLimit");
            this.colPricePercentLimit.Name = "colPricePercentLimit";
            // 
            // colSignalSource
            // 
            this.colSignalSource.DataPropertyName = "SignalSource";
            resources.ApplyResources(this.colSignalSource, "colSignalSource");
            this.colSignalSource.Name = "colSignalSource";
            // 
            // colStringRepresentation
            // 
            this.colStringRepresentation.DataPropertyName = "StringRepresentation";
            resources.ApplyResources(this.colStringRepresentation, "colStringRepresentation");
            this.colStringRepresentation.Name = "colStringRepresentation";
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "StatusString";
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            // 
            // ctxOptions
            // 
            this.ctxOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowInTaskbar});
            this.ctxOptions.Name = "ctxOptions";
            resources.ApplyResources(this.ctxOptions, "ctxOptions");
            this.ctxOptions.Opening += new System.ComponentModel.CancelEventHandler(this.ctxOptions_Opening);
            // 
            // tsiShowInTaskbar
            // 
            this.tsiShowInTaskbar.CheckOnClick = true;
            this.tsiShowInTaskbar.Name = "tsiShowInTaskbar";
            resources.ApplyResources(this.tsiShowInTaskbar, "tsiShowInTaskbar");
            this.tsiShowInTaskbar.Click += new System.EventHandler(this.tsiShowInTaskbar_Click);
            // 
            // FrmSecurityList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "FrmSecurityList";
            this.Activated += new System.EventHandler(this.FrmSecurityList_Activated);
            this.VisibleChanged += new System.EventHandler(this.FrmSecurityList_VisibleChanged);
            this.ctxSecurity.ResumeLayout(false);
            this.tlp.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ctxOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private UcSymbolInput ucSymbolInput;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.ContextMenuStrip ctxSecurity;
        private System.Windows.Forms.ToolStripMenuItem tsiCreateCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSecurityID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSecurityIDSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExchange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketSegment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCommodity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoundLot;
        private System.Windows.Forms.DataGridViewTextBoxColumn colContractMultiplier;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaturityDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTheoricalQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllowNegativePx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnderlyingSymbols;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnderlyingSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnderlyingSymbolBMF;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUnderlyingIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colForcedUnderlyings;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStrikePrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinPriceIncrement;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDecimalDigits;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPut;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPricePercentLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSignalSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStringRepresentation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.ContextMenuStrip ctxOptions;
        private System.Windows.Forms.ToolStripMenuItem tsiShowInTaskbar;
        private System.Windows.Forms.Button btnRefresh;
        private UcFilter ucFilter;
    }
}
