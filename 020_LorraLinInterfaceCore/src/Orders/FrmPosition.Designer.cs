using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Orders
{
	partial class FrmPosition
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPosition));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colInstrument = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuyQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuyPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuyCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSellQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSellPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSellCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colReversionCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetReversionCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNetReversionPerc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ctxDtgOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiRefreshData = new System.Windows.Forms.ToolStripMenuItem();
            this.svr = new LorraLin.Interface.Core.StrategyValueRequest();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.ctxDtgOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInstrument,
            this.colBuyQty,
            this.colBuyPx,
            this.colBuyCashQty,
            this.colSellQty,
            this.colSellPx,
            this.colSellCashQty,
            this.colNetQty,
            this.colNetPx,
            this.colNetCashQty,
            this.colReversionCashQty,
            this.colNetReversionCashQty,
            this.colNetReversionPerc});
            this.dtg.ContextMenuStrip = this.ctxDtgOptions;
            this.dtg.Name = "dtg";
            this.dtg.ReadOnly = true;
            this.dtg.RowHeadersVisible = false;
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtg_CellToolTipTextNeeded);
            this.dtg.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dtg_ColumnStateChanged);
            this.dtg.SelectionChanged += new System.EventHandler(this.dtg_SelectionChanged);
            // 
            // colInstrument
            // 
            this.colInstrument.DataPropertyName = "Symbol";
            resources.ApplyResources(this.colInstrument, "colInstrument");
            this.colInstrument.Name = "colInstrument";
            this.colInstrument.ReadOnly = true;
            // 
            // colBuyQty
            // 
            this.colBuyQty.DataPropertyName = "BuyQty";
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            this.colBuyQty.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.colBuyQty, "colBuyQty");
            this.colBuyQty.Name = "colBuyQty";
            this.colBuyQty.ReadOnly = true;
            // 
            // colBuyPx
            // 
            this.colBuyPx.DataPropertyName = "BuyPx";
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            this.colBuyPx.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colBuyPx, "colBuyPx");
            this.colBuyPx.Name = "colBuyPx";
            this.colBuyPx.ReadOnly = true;
            // 
            // colBuyCashQty
            // 
            this.colBuyCashQty.DataPropertyName = "BuyCashQty";
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            this.colBuyCashQty.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.colBuyCashQty, "colBuyCashQty");
            this.colBuyCashQty.Name = "colBuyCashQty";
            this.colBuyCashQty.ReadOnly = true;
            // 
            // colSellQty
            // 
            this.colSellQty.DataPropertyName = "SellQty";
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.colSellQty.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colSellQty, "colSellQty");
            this.colSellQty.Name = "colSellQty";
            this.colSellQty.ReadOnly = true;
            // 
            // colSellPx
            // 
            this.colSellPx.DataPropertyName = "SellPx";
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.colSellPx.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.colSellPx, "colSellPx");
            this.colSellPx.Name = "colSellPx";
            this.colSellPx.ReadOnly = true;
            // 
            // colSellCashQty
            // 
            this.colSellCashQty.DataPropertyName = "SellCashQty";
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.colSellCashQty.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.colSellCashQty, "colSellCashQty");
            this.colSellCashQty.Name = "colSellCashQty";
            this.colSellCashQty.ReadOnly = true;
            // 
            // colNetQty
            // 
            this.colNetQty.DataPropertyName = "NetQty";
            resources.ApplyResources(this.colNetQty, "colNetQty");
            this.colNetQty.Name = "colNetQty";
            this.colNetQty.ReadOnly = true;
            // 
            // colNetPx
            // 
            this.colNetPx.DataPropertyName = "NetPx";
            resources.ApplyResources(this.colNetPx, "colNetPx");
            this.colNetPx.Name = "colNetPx";
            this.colNetPx.ReadOnly = true;
            // 
            // colNetCashQty
            // 
            this.colNetCashQty.DataPropertyName = "NetCashQty";
            resources.ApplyResources(this.colNetCashQty, "colNetCashQty");
            this.colNetCashQty.Name = "colNetCashQty";
            this.colNetCashQty.ReadOnly = true;
            // 
            // colReversionCashQty
            // 
            this.colReversionCashQty.DataPropertyName = "ReversionCashQty";
            resources.ApplyResources(this.colReversionCashQty, "colReversionCashQty");
            this.colReversionCashQty.Name = "colReversionCashQty";
            this.colReversionCashQty.ReadOnly = true;
            // 
            // colNetReversionCashQty
            // 
            this.colNetReversionCashQty.DataPropertyName = "NetReversionCashQty";
            resources.ApplyResources(this.colNetReversionCashQty, "colNetReversionCashQty");
            this.colNetReversionCashQty.Name = "colNetReversionCashQty";
            this.colNetReversionCashQty.ReadOnly = true;
            // 
            // colNetReversionPerc
            // 
            this.colNetReversionPerc.DataPropertyName = "NetReversionPerc";
            resources.ApplyResources(this.colNetReversionPerc, "colNetReversionPerc");
            this.colNetReversionPerc.Name = "colNetReversionPerc";
            this.colNetReversionPerc.ReadOnly = true;
            // 
            // ctxDtgOptions
            // 
            this.ctxDtgOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxDtgOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiRefreshData});
            this.ctxDtgOptions.Name = "ctxDtgOptions";
            resources.ApplyResources(this.ctxDtgOptions, "ctxDtgOptions");
            // 
            // tsiRefreshData
            // 
            this.tsiRefreshData.Name = "tsiRefreshData";
            resources.ApplyResources(this.tsiRefreshData, "tsiRefreshData");
            this.tsiRefreshData.Click += new System.EventHandler(this.tsiRefreshData_Click);
            // 
            // svr
            // 
            resources.ApplyResources(this.svr, "svr");
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            this.svr.Name = "svr";
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.RequestMdFeedingIfAvailable = false;
            this.svr.SingleLine = true;
            this.svr.SyncControl = null;
            this.svr.AutoUpdateChanged += new System.Action<object, bool>(this.svr_AutoUpdateChanged);
            // 
            // FrmPosition
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.svr);
            this.Controls.Add(this.dtg);
            this.Name = "FrmPosition";
            this.Load += new System.EventHandler(this.FrmPosition_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ctxDtgOptions.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private DataGridView dtg;
        private StrategyValueRequest svr;
        private ContextMenuStrip ctxDtgOptions;
        private ToolStripMenuItem tsiRefreshData;
        private DataGridViewTextBoxColumn colInstrument;
        private DataGridViewTextBoxColumn colBuyQty;
        private DataGridViewTextBoxColumn colBuyPx;
        private DataGridViewTextBoxColumn colBuyCashQty;
        private DataGridViewTextBoxColumn colSellQty;
        private DataGridViewTextBoxColumn colSellPx;
        private DataGridViewTextBoxColumn colSellCashQty;
        private DataGridViewTextBoxColumn colNetQty;
        private DataGridViewTextBoxColumn colNetPx;
        private DataGridViewTextBoxColumn colNetCashQty;
        private DataGridViewTextBoxColumn colReversionCashQty;
        private DataGridViewTextBoxColumn colNetReversionCashQty;
        private DataGridViewTextBoxColumn colNetReversionPerc;
	}
}
