using System;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common.UI;
using LorraLin.Common;
using welterix.Common.UI.Controls;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    partial class UcOptionMonitor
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
            this.dtg0 = new System.Windows.Forms.DataGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRegion = new System.Windows.Forms.DataGridViewImageColumn();
            this.colStrikePrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPutOrCall = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaturityDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIntrinsecPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExtrinsecPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAsk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTradedQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTradedVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumTrades = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colThetaPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colThetaPerc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRho = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVega = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGamma = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDelta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlDtgParent = new System.Windows.Forms.Panel();
            this.btnWorkDays = new System.Windows.Forms.Button();
            this.lblWorkDays = new System.Windows.Forms.Label();
            this.nudWorkDays = new System.Windows.Forms.NumericUpDown();
            this.lblSelected = new System.Windows.Forms.Label();
            this.ucSymbolInput = new UcSymbolInput();
            this.collapsePanelOptionMonitor = new welterix.Common.UI.Controls.CollapsePanel();
            this.pnlUnderlyingQuotes = new System.Windows.Forms.Panel();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.svr = new StrategyValueRequest();
            this.ucFilter = new UcFilter();
            ((System.ComponentModel.ISupportInitialize)(this.dtg0)).BeginInit();
            this.pnlDtgParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).BeginInit();
            this.SuspendLayout();
            // 
            // dtg0
            // 
            this.dtg0.AccessibleName = "dtg0";
            this.dtg0.AllowUserToAddRows = false;
            this.dtg0.AllowUserToDeleteRows = false;
            this.dtg0.AllowUserToResizeRows = false;
            this.dtg0.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtg0.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dtg0.ColumnHeadersHeight = 34;
            this.dtg0.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg0.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colRegion,
            this.colStrikePrice,
            this.colPutOrCall,
            this.colMaturityDate,
            this.colIntrinsecPx,
            this.colExtrinsecPx,
            this.colBid,
            this.colAsk,
            this.colLastPx,
            this.colVariation,
            this.colTradedQty,
            this.colTradedVolume,
            this.colNumTrades,
            this.colThetaPx,
            this.colThetaPerc,
            this.colRho,
            this.colVega,
            this.colGamma,
            this.colDelta,
            this.colVol});
            this.dtg0.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtg0.Location = new System.Drawing.Point(8, 2);
            this.dtg0.Margin = new System.Windows.Forms.Padding(2);
            this.dtg0.Name = "dtg0";
            this.dtg0.RowHeadersVisible = false;
            this.dtg0.RowHeadersWidth = 62;
            this.dtg0.Size = new System.Drawing.Size(545, 312);
            this.dtg0.TabIndex = 2;
            this.dtg0.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg0.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.HeaderText = "Symbol";
            this.colSymbol.MinimumWidth = 77;
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSymbol.Width = 77;
            // 
            // colRegion
            // 
            this.colRegion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRegion.DataPropertyName = "Region";
            this.colRegion.HeaderText = "Region";
            this.colRegion.Name = "colRegion";
            this.colRegion.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colRegion.Visible = false;
            // 
            // colStrikePrice
            // 
            this.colStrikePrice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStrikePrice.DataPropertyName = "StrikePrice";
            this.colStrikePrice.HeaderText = "Strike";
            this.colStrikePrice.MinimumWidth = 8;
            this.colStrikePrice.Name = "colStrikePrice";
            this.colStrikePrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPutOrCall
            // 
            this.colPutOrCall.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPutOrCall.DataPropertyName = "PutOrCall";
            this.colPutOrCall.HeaderText = "# Type";
            this.colPutOrCall.MinimumWidth = 8;
            this.colPutOrCall.Name = "colPutOrCall";
            this.colPutOrCall.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMaturityDate
            // 
            this.colMaturityDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMaturityDate.DataPropertyName = "MaturityDate";
            this.colMaturityDate.HeaderText = "Maturity date";
            this.colMaturityDate.MinimumWidth = 8;
            this.colMaturityDate.Name = "colMaturityDate";
            this.colMaturityDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colMaturityDate.Visible = false;
            // 
            // colIntrinsecPx
            // 
            this.colIntrinsecPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colIntrinsecPx.DataPropertyName = "IntrinsecPx";
            this.colIntrinsecPx.HeaderText = "Px intrinsec";
            this.colIntrinsecPx.MinimumWidth = 8;
            this.colIntrinsecPx.Name = "colIntrinsecPx";
            this.colIntrinsecPx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colIntrinsecPx.Visible = false;
            // 
            // colExtrinsecPx
            // 
            this.colExtrinsecPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colExtrinsecPx.DataPropertyName = "ExtrinsecPx";
            this.colExtrinsecPx.HeaderText = "Px extrinsec";
            this.colExtrinsecPx.MinimumWidth = 8;
            this.colExtrinsecPx.Name = "colExtrinsecPx";
            this.colExtrinsecPx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colExtrinsecPx.Visible = false;
            // 
            // colBid
            // 
            this.colBid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colBid.DataPropertyName = "Bid";
            this.colBid.HeaderText = "Bid";
            this.colBid.MinimumWidth = 8;
            this.colBid.Name = "colBid";
            this.colBid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colAsk
            // 
            this.colAsk.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAsk.DataPropertyName = "Ask";
            this.colAsk.HeaderText = "Ask";
            this.colAsk.MinimumWidth = 8;
            this.colAsk.Name = "colAsk";
            this.colAsk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colLastPx
            // 
            this.colLastPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLastPx.DataPropertyName = "LastPx";
            this.colLastPx.HeaderText = "Last Px";
            this.colLastPx.MinimumWidth = 8;
            this.colLastPx.Name = "colLastPx";
            this.colLastPx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colLastPx.Visible = false;
            // 
            // colVariation
            // 
            this.colVariation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVariation.DataPropertyName = "Variation";
            this.colVariation.HeaderText = "Variation (%)";
            this.colVariation.MinimumWidth = 8;
            this.colVariation.Name = "colVariation";
            this.colVariation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colVariation.Visible = false;
            // 
            // colTradedQty
            // 
            this.colTradedQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTradedQty.DataPropertyName = "TradedQty";
            this.colTradedQty.HeaderText = "Traded qty";
            this.colTradedQty.Name = "colTradedQty";
            this.colTradedQty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colTradedQty.Visible = false;
            // 
            // colTradedVolume
            // 
            this.colTradedVolume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colTradedVolume.DataPropertyName = "TradedVolume";
            this.colTradedVolume.HeaderText = "Volume";
            this.colTradedVolume.Name = "colTradedVolume";
            this.colTradedVolume.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colTradedVolume.Visible = false;
            // 
            // colNumTrades
            // 
            this.colNumTrades.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colNumTrades.DataPropertyName = "NumTrades";
            this.colNumTrades.HeaderText = "Num trades";
            this.colNumTrades.MinimumWidth = 8;
            this.colNumTrades.Name = "colNumTrades";
            this.colNumTrades.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colNumTrades.Visible = false;
            // 
            // colThetaPx
            // 
            this.colThetaPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colThetaPx.DataPropertyName = "ThetaPx";
            this.colThetaPx.HeaderText = "Theta ($)";
            this.colThetaPx.MinimumWidth = 8;
            this.colThetaPx.Name = "colThetaPx";
            this.colThetaPx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colThetaPx.Visible = false;
            // 
            // colThetaPerc
            // 
            this.colThetaPerc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colThetaPerc.DataPropertyName = "ThetaPerc";
            this.colThetaPerc.HeaderText = "Theta (%)";
            this.colThetaPerc.MinimumWidth = 8;
            this.colThetaPerc.Name = "colThetaPerc";
            this.colThetaPerc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colThetaPerc.Visible = false;
            // 
            // colRho
            // 
            this.colRho.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRho.DataPropertyName = "Rho";
            this.colRho.HeaderText = "Rho";
            this.colRho.MinimumWidth = 8;
            this.colRho.Name = "colRho";
            this.colRho.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colRho.Visible = false;
            // 
            // colVega
            // 
            this.colVega.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVega.DataPropertyName = "Vega";
            this.colVega.HeaderText = "Vega";
            this.colVega.MinimumWidth = 8;
            this.colVega.Name = "colVega";
            this.colVega.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colVega.Visible = false;
            // 
            // colGamma
            // 
            this.colGamma.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colGamma.DataPropertyName = "Gamma";
            this.colGamma.HeaderText = "Gamma";
            this.colGamma.MinimumWidth = 8;
            this.colGamma.Name = "colGamma";
            this.colGamma.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colGamma.Visible = false;
            // 
            // colDelta
            // 
            this.colDelta.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDelta.DataPropertyName = "Delta";
            this.colDelta.HeaderText = "Delta";
            this.colDelta.MinimumWidth = 8;
            this.colDelta.Name = "colDelta";
            this.colDelta.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colVol
            // 
            this.colVol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVol.DataPropertyName = "Vol";
            this.colVol.HeaderText = "VOL (%)";
            this.colVol.MinimumWidth = 8;
            this.colVol.Name = "colVol";
            this.colVol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pnlDtgParent
            // 
            this.pnlDtgParent.AccessibleName = "pnlDtgParent";
            this.pnlDtgParent.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlDtgParent.Controls.Add(this.btnWorkDays);
            this.pnlDtgParent.Controls.Add(this.lblWorkDays);
            this.pnlDtgParent.Controls.Add(this.nudWorkDays);
            this.pnlDtgParent.Controls.Add(this.lblSelected);
            this.pnlDtgParent.Controls.Add(this.ucSymbolInput);
            this.pnlDtgParent.Controls.Add(this.dtg0);
            this.pnlDtgParent.Location = new System.Drawing.Point(269, 208);
            this.pnlDtgParent.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.pnlDtgParent.Name = "pnlDtgParent";
            this.pnlDtgParent.Size = new System.Drawing.Size(557, 341);
            this.pnlDtgParent.TabIndex = 31;
            // 
            // btnWorkDays
            // 
            this.btnWorkDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWorkDays.Enabled = false;
            this.btnWorkDays.Location = new System.Drawing.Point(125, 316);
            this.btnWorkDays.Name = "btnWorkDays";
            this.btnWorkDays.Size = new System.Drawing.Size(75, 22);
            this.btnWorkDays.TabIndex = 32;
            this.btnWorkDays.Text = "Aplicar DU";
            this.btnWorkDays.UseVisualStyleBackColor = true;
            // 
            // lblWorkDays
            // 
            this.lblWorkDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWorkDays.AutoSize = true;
            this.lblWorkDays.Location = new System.Drawing.Point(10, 318);
            this.lblWorkDays.Name = "lblWorkDays";
            this.lblWorkDays.Size = new System.Drawing.Size(61, 13);
            this.lblWorkDays.TabIndex = 31;
            this.lblWorkDays.Text = "Work days:";
            // 
            // nudWorkDays
            // 
            this.nudWorkDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudWorkDays.Enabled = false;
            this.nudWorkDays.Location = new System.Drawing.Point(76, 317);
            this.nudWorkDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.nudWorkDays.Name = "nudWorkDays";
            this.nudWorkDays.Size = new System.Drawing.Size(43, 20);
            this.nudWorkDays.TabIndex = 30;
            // 
            // lblSelected
            // 
            this.lblSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSelected.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.lblSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSelected.Location = new System.Drawing.Point(1, -5);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(3, 324);
            this.lblSelected.TabIndex = 29;
            this.lblSelected.Visible = false;
            // 
            // ucSymbolInput
            // 
            this.ucSymbolInput.Active = true;
            this.ucSymbolInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ucSymbolInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ucSymbolInput.InvokeMultipleSecuritiesMethodForSingleSecurity = true;
            this.ucSymbolInput.Location = new System.Drawing.Point(194, 230);
            this.ucSymbolInput.Margin = new System.Windows.Forms.Padding(4);
            this.ucSymbolInput.MaximumSize = new System.Drawing.Size(1000000, 56);
            this.ucSymbolInput.MinimumSize = new System.Drawing.Size(0, 58);
            this.ucSymbolInput.Name = "ucSymbolInput";
            this.ucSymbolInput.OkButtonEnabled = true;
            this.ucSymbolInput.RemoveInvalidSymbols = false;
            this.ucSymbolInput.Size = new System.Drawing.Size(176, 58);
            this.ucSymbolInput.TabIndex = 12;
            this.ucSymbolInput.WarnOfInvalidSymbols = false;
            this.ucSymbolInput.SecuritySet += new System.Action<object, ISecurity>(this.ucSymbolInput_SecuritySet);
            // 
            // collapsePanelOptionMonitor
            // 
            this.collapsePanelOptionMonitor.AccessibleName = "collapsePanelOptionMonitor";
            this.collapsePanelOptionMonitor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.collapsePanelOptionMonitor.BackColor = System.Drawing.SystemColors.Control;
            this.collapsePanelOptionMonitor.Location = new System.Drawing.Point(3, 35);
            this.collapsePanelOptionMonitor.Name = "collapsePanelOptionMonitor";
            this.collapsePanelOptionMonitor.Size = new System.Drawing.Size(836, 277);
            this.collapsePanelOptionMonitor.TabIndex = 28;
            this.collapsePanelOptionMonitor.Text = "collapsePanel1";
            // 
            // pnlUnderlyingQuotes
            // 
            this.pnlUnderlyingQuotes.Location = new System.Drawing.Point(89, 565);
            this.pnlUnderlyingQuotes.Name = "pnlUnderlyingQuotes";
            this.pnlUnderlyingQuotes.Padding = new System.Windows.Forms.Padding(8, 2, 4, 0);
            this.pnlUnderlyingQuotes.Size = new System.Drawing.Size(523, 81);
            this.pnlUnderlyingQuotes.TabIndex = 32;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewImageColumn1.DataPropertyName = "Region";
            this.dataGridViewImageColumn1.HeaderText = "Region";
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewImageColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewImageColumn1.Visible = false;
            // 
            // svr
            // 
            this.svr.AutoUpdate = true;
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            this.svr.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.svr.Location = new System.Drawing.Point(0, 654);
            this.svr.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.svr.Name = "svr";
            this.svr.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.RequestMdFeedingIfAvailable = true;
            this.svr.ShowOnlyOnError = false;
            this.svr.SingleLine = false;
            this.svr.Size = new System.Drawing.Size(848, 21);
            this.svr.SyncControl = null;
            this.svr.TabIndex = 13;
            this.svr.VisibleChanged += new System.EventHandler(this.svr_VisibleChanged);
            // 
            // ucFilter
            // 
            this.ucFilter.AccessibleName = "ucFilter";
            this.ucFilter.BackColor = System.Drawing.SystemColors.Control;
            this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.ucFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucFilter.FillEmptySpaceWithFilters = false;
            this.ucFilter.LabelMaxSize = new System.Drawing.Size(2147483647, 2147483647);
            this.ucFilter.Location = new System.Drawing.Point(0, 0);
            this.ucFilter.Margin = new System.Windows.Forms.Padding(0);
            this.ucFilter.MaxItemsOnDropDown = 30;
            this.ucFilter.Name = "ucFilter";
            this.ucFilter.RefreshButtonEnabled = true;
            this.ucFilter.RefreshButtonVisible = false;
            this.ucFilter.Separator = ", ";
            this.ucFilter.Size = new System.Drawing.Size(848, 32);
            this.ucFilter.TabIndex = 0;
            // 
            // UcOptionMonitor
            // 
            this.AccessibleDescription = "";
            this.AccessibleName = "UcOptionMonitor";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlUnderlyingQuotes);
            this.Controls.Add(this.svr);
            this.Controls.Add(this.ucFilter);
            this.Controls.Add(this.pnlDtgParent);
            this.Controls.Add(this.collapsePanelOptionMonitor);
            this.Name = "UcOptionMonitor";
            this.Size = new System.Drawing.Size(848, 675);
            this.Load += new System.EventHandler(this.UcOptionMonitor_Load);
            this.SizeChanged += new System.EventHandler(this.UcOptionMonitor_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.UcOptionMonitor_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dtg0)).EndInit();
            this.pnlDtgParent.ResumeLayout(false);
            this.pnlDtgParent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).EndInit();
            this.ResumeLayout(false);

        }

        internal System.Windows.Forms.DataGridView dtg0;
        private System.Windows.Forms.Panel pnlDtgParent;
        private System.Windows.Forms.Label lblSelected;
        private UcSymbolInput ucSymbolInput;
        private StrategyValueRequest svr;
        private UcFilter ucFilter;
        private welterix.Common.UI.Controls.CollapsePanel collapsePanelOptionMonitor;
        private System.Windows.Forms.NumericUpDown nudWorkDays;
        private System.Windows.Forms.Button btnWorkDays;
        private System.Windows.Forms.Label lblWorkDays;
        private System.Windows.Forms.Panel pnlUnderlyingQuotes;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewImageColumn colRegion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStrikePrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPutOrCall;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaturityDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIntrinsecPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExtrinsecPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBid;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAsk;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVariation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTradedQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTradedVolume;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumTrades;
        private System.Windows.Forms.DataGridViewTextBoxColumn colThetaPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colThetaPerc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRho;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVega;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGamma;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDelta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVol;
    }
}
