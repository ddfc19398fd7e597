namespace LorraLin.Interface.Core.UiControls
{
    partial class UcSecurityQuotes
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSecurityQuotes));
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBidPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAskPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBidFirstQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAskFirstQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBidPxSumQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAskPxSumQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colYesterdayClosePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colImbalance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTradedQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumTrades = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSettlementDMinus1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSessionHighPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSessionLowPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUpdatedSettlementDMinus1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSettlementD0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUpdatedSettlementD0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastTradeDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuctionBandLow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuctionBandHigh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.colDirection = new System.Windows.Forms.DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToOrderColumns = true;
            this.dtg.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtg.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colLastPrice,
            this.colBidPrice,
            this.colAskPrice,
            this.colBidFirstQty,
            this.colAskFirstQty,
            this.colBidPxSumQty,
            this.colAskPxSumQty,
            this.colDirection,
            this.colVariation,
            this.colYesterdayClosePrice,
            this.colImbalance,
            this.colVolume,
            this.colTradedQty,
            this.colNumTrades,
            this.colSettlementDMinus1,
            this.colSessionHighPx,
            this.colSessionLowPx,
            this.colUpdatedSettlementDMinus1,
            this.colSettlementD0,
            this.colUpdatedSettlementD0,
            this.colLastTradeDateTime,
            this.colStatus,
            this.colAuctionBandLow,
            this.colAuctionBandHigh});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Trebuchet MS", 7.75F);
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSymbol.DataPropertyName = "Symbol";
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            // 
            // colLastPrice
            // 
            this.colLastPrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLastPrice.DataPropertyName = "LastPrice";
            resources.ApplyResources(this.colLastPrice, "colLastPrice");
            this.colLastPrice.Name = "colLastPrice";
            // 
            // colBidPrice
            // 
            this.colBidPrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colBidPrice.DataPropertyName = "BidPrice";
            resources.ApplyResources(this.colBidPrice, "colBidPrice");
            this.colBidPrice.Name = "colBidPrice";
            // 
            // colAskPrice
            // 
            this.colAskPrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAskPrice.DataPropertyName = "AskPrice";
            resources.ApplyResources(this.colAskPrice, "colAskPrice");
            this.colAskPrice.Name = "colAskPrice";
            // 
            // colBidFirstQty
            // 
            this.colBidFirstQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colBidFirstQty.DataPropertyName = "BidFirstPxQty";
            resources.ApplyResources(this.colBidFirstQty, "colBidFirstQty");
            this.colBidFirstQty.Name = "colBidFirstQty";
            // 
            // colAskFirstQty
            // 
            this.colAskFirstQty.DataPropertyName = "AskFirstPxQty";
            resources.ApplyResources(this.colAskFirstQty, "colAskFirstQty");
            this.colAskFirstQty.Name = "colAskFirstQty";
            // 
            // colBidPxSumQty
            // 
            this.colBidPxSumQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colBidPxSumQty.DataPropertyName = "BidFirstQty";
            resources.ApplyResources(this.colBidPxSumQty, "colBidPxSumQty");
            this.colBidPxSumQty.Name = "colBidPxSumQty";
            // 
            // colAskPxSumQty
            // 
            this.colAskPxSumQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAskPxSumQty.DataPropertyName = "AskFirstQty";
            resources.ApplyResources(this.colAskPxSumQty, "colAskPxSumQty");
            this.colAskPxSumQty.Name = "colAskPxSumQty";
            // 
            // colVariation
            // 
            this.colVariation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVariation.DataPropertyName = "Variation";
            resources.ApplyResources(this.colVariation, "colVariation");
            this.colVariation.Name = "colVariation";
            // 
            // colYesterdayClosePrice
            // 
            this.colYesterdayClosePrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colYesterdayClosePrice.DataPropertyName = "YesterdayClosePrice";
            resources.ApplyResources(this.colYesterdayClosePrice, "colYesterdayClosePrice");
            this.colYesterdayClosePrice.Name = "colYesterdayClosePrice";
            // 
            // colImbalance
            // 
            this.colImbalance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colImbalance.DataPropertyName = "Imbalance";
            resources.ApplyResources(this.colImbalance, "colImbalance");
            this.colImbalance.Name = "colImbalance";
            // 
            // colVolume
            // 
            this.colVolume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVolume.DataPropertyName = "Volume";
            resources.ApplyResources(this.colVolume, "colVolume");
            this.colVolume.Name = "colVolume";
            // 
            // colTradedQty
            // 
            this.colTradedQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTradedQty.DataPropertyName = "TradedQty";
            resources.ApplyResources(this.colTradedQty, "colTradedQty");
            this.colTradedQty.Name = "colTradedQty";
            // 
            // colNumTrades
            // 
            this.colNumTrades.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colNumTrades.DataPropertyName = "NumTrades";
            resources.ApplyResources(this.colNumTrades, "colNumTrades");
            this.colNumTrades.Name = "colNumTrades";
            // 
            // colSettlementDMinus1
            // 
            this.colSettlementDMinus1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSettlementDMinus1.DataPropertyName = "SettlementDMinus1";
            resources.ApplyResources(this.colSettlementDMinus1, "colSettlementDMinus1");
            this.colSettlementDMinus1.Name = "colSettlementDMinus1";
            // 
            // colSessionHighPx
            // 
            this.colSessionHighPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSessionHighPx.DataPropertyName = "SessionHighPx";
            resources.ApplyResources(this.colSessionHighPx, "colSessionHighPx");
            this.colSessionHighPx.Name = "colSessionHighPx";
            // 
            // colSessionLowPx
            // 
            this.colSessionLowPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSessionLowPx.DataPropertyName = "SessionLowPx";
            resources.ApplyResources(this.colSessionLowPx, "colSessionLowPx");
            this.colSessionLowPx.Name = "colSessionLowPx";
            // 
            // colUpdatedSettlementDMinus1
            // 
            this.colUpdatedSettlementDMinus1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colUpdatedSettlementDMinus1.DataPropertyName = "UpdatedSettlementDMinus1";
            resources.ApplyResources(this.colUpdatedSettlementDMinus1, "colUpdatedSettlementDMinus1");
            this.colUpdatedSettlementDMinus1.Name = "colUpdatedSettlementDMinus1";
            // 
            // colSettlementD0
            // 
            this.colSettlementD0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSettlementD0.DataPropertyName = "SettlementD0";
            resources.ApplyResources(this.colSettlementD0, "colSettlementD0");
            this.colSettlementD0.Name = "colSettlementD0";
            // 
            // colUpdatedSettlementD0
            // 
            this.colUpdatedSettlementD0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colUpdatedSettlementD0.DataPropertyName = "UpdatedSettlementD0";
            resources.ApplyResources(this.colUpdatedSettlementD0, "colUpdatedSettlementD0");
            this.colUpdatedSettlementD0.Name = "colUpdatedSettlementD0";
            // 
            // colLastTradeDateTime
            // 
            this.colLastTradeDateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLastTradeDateTime.DataPropertyName = "LastTradeDateTime";
            resources.ApplyResources(this.colLastTradeDateTime, "colLastTradeDateTime");
            this.colLastTradeDateTime.Name = "colLastTradeDateTime";
            // 
            // colStatus
            // 
            this.colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStatus.DataPropertyName = "StatusString";
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.Name = "colStatus";
            // 
            // colAuctionBandLow
            // 
            this.colAuctionBandLow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAuctionBandLow.DataPropertyName = "AuctionBandLow";
            resources.ApplyResources(this.colAuctionBandLow, "colAuctionBandLow");
            this.colAuctionBandLow.Name = "colAuctionBandLow";
            // 
            // colAuctionBandHigh
            // 
            this.colAuctionBandHigh.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAuctionBandHigh.DataPropertyName = "AuctionBandHigh";
            resources.ApplyResources(this.colAuctionBandHigh, "colAuctionBandHigh");
            this.colAuctionBandHigh.Name = "colAuctionBandHigh";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewImageColumn1.DataPropertyName = "Direction";
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            // 
            // colDirection
            // 
            this.colDirection.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDirection.DataPropertyName = "Direction";
            resources.ApplyResources(this.colDirection, "colDirection");
            this.colDirection.Name = "colDirection";
            // 
            // UcSecurityQuotes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtg);
            this.Name = "UcSecurityQuotes";
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBidPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAskPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBidFirstQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAskFirstQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBidPxSumQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAskPxSumQty;
        private System.Windows.Forms.DataGridViewImageColumn colDirection;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVariation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colYesterdayClosePrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colImbalance;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVolume;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTradedQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumTrades;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSettlementDMinus1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSessionHighPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSessionLowPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUpdatedSettlementDMinus1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSettlementD0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUpdatedSettlementD0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastTradeDateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAuctionBandLow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAuctionBandHigh;
    }
}
