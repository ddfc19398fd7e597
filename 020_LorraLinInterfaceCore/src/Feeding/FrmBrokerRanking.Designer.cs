namespace LorraLin.Interface.Core.Feeding
{
	partial class FrmBrokerRanking
	{
		private enum PeriodType
		{
			AllDay,
			SlidingStartTime,
			Interval,
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBrokerRanking));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.ctxPeriod = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsiPeriodAllDay = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLastFixedPeriodItem = new System.Windows.Forms.ToolStripSeparator();
			this.ucSymbolInput = new LorraLin.Interface.Core.UcSymbolInput();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.tlpTopOptions = new System.Windows.Forms.TableLayoutPanel();
			this.pnlIntervalEdit = new System.Windows.Forms.Panel();
			this.btnRejectInterval = new System.Windows.Forms.Button();
			this.btnAcceptInterval = new System.Windows.Forms.Button();
			this.txtIntervalEndHour = new System.Windows.Forms.TextBox();
			this.txtIntervalEndMin = new System.Windows.Forms.TextBox();
			this.txtIntervalStartHour = new System.Windows.Forms.TextBox();
			this.txtIntervalStartMin = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.rbtNet = new System.Windows.Forms.RadioButton();
			this.rbtBuy = new System.Windows.Forms.RadioButton();
			this.pnlFilter = new System.Windows.Forms.Panel();
			this.lblFilter = new System.Windows.Forms.Label();
			this.btnPeriod = new System.Windows.Forms.Button();
			this.rbtSell = new System.Windows.Forms.RadioButton();
			this.dtg = new LorraLin.Interface.Core.TryCatchDataGridView();
			this.colBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colBuyQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colBuyCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colBuyAvgPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSellQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSellCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSellAvgPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ctxPeriod.SuspendLayout();
			this.tlp.SuspendLayout();
			this.tlpTopOptions.SuspendLayout();
			this.pnlIntervalEdit.SuspendLayout();
			this.pnlFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
			this.SuspendLayout();
			// 
			// ctxPeriod
			// 
			this.ctxPeriod.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiPeriodAllDay,
            this.tsiLastFixedPeriodItem});
			this.ctxPeriod.Name = "ctxPeriod";
			resources.ApplyResources(this.ctxPeriod, "ctxPeriod");
			// 
			// tsiPeriodAllDay
			// 
			this.tsiPeriodAllDay.Checked = true;
			this.tsiPeriodAllDay.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsiPeriodAllDay.Name = "tsiPeriodAllDay";
			resources.ApplyResources(this.tsiPeriodAllDay, "tsiPeriodAllDay");
			this.tsiPeriodAllDay.Click += new System.EventHandler(this.tsiPeriodAllDay_Click);
			// 
			// tsiLastFixedPeriodItem
			// 
			this.tsiLastFixedPeriodItem.Name = "tsiLastFixedPeriodItem";
			resources.ApplyResources(this.tsiLastFixedPeriodItem, "tsiLastFixedPeriodItem");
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
			this.ucSymbolInput.SecuritySet += new System.Action<object, LorraLin.Interface.Core.Feeding.ISecurity>(this.ucSymbolInput_SecuritySet);
			// 
			// tlp
			// 
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.Controls.Add(this.tlpTopOptions, 0, 0);
			this.tlp.Controls.Add(this.dtg, 0, 1);
			this.tlp.Name = "tlp";
			// 
			// tlpTopOptions
			// 
			resources.ApplyResources(this.tlpTopOptions, "tlpTopOptions");
			this.tlpTopOptions.BackColor = System.Drawing.SystemColors.Control;
			this.tlpTopOptions.Controls.Add(this.pnlIntervalEdit, 1, 0);
			this.tlpTopOptions.Controls.Add(this.rbtNet, 2, 0);
			this.tlpTopOptions.Controls.Add(this.rbtBuy, 3, 0);
			this.tlpTopOptions.Controls.Add(this.pnlFilter, 0, 0);
			this.tlpTopOptions.Controls.Add(this.rbtSell, 4, 0);
			this.tlpTopOptions.Name = "tlpTopOptions";
			// 
			// pnlIntervalEdit
			// 
			this.pnlIntervalEdit.Controls.Add(this.btnRejectInterval);
			this.pnlIntervalEdit.Controls.Add(this.btnAcceptInterval);
			this.pnlIntervalEdit.Controls.Add(this.txtIntervalEndHour);
			this.pnlIntervalEdit.Controls.Add(this.txtIntervalEndMin);
			this.pnlIntervalEdit.Controls.Add(this.txtIntervalStartHour);
			this.pnlIntervalEdit.Controls.Add(this.txtIntervalStartMin);
			this.pnlIntervalEdit.Controls.Add(this.label3);
			this.pnlIntervalEdit.Controls.Add(this.label2);
			this.pnlIntervalEdit.Controls.Add(this.label1);
			resources.ApplyResources(this.pnlIntervalEdit, "pnlIntervalEdit");
			this.pnlIntervalEdit.Name = "pnlIntervalEdit";
			// 
			// btnRejectInterval
			// 
			this.btnRejectInterval.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
			resources.ApplyResources(this.btnRejectInterval, "btnRejectInterval");
			this.btnRejectInterval.Name = "btnRejectInterval";
			this.btnRejectInterval.UseVisualStyleBackColor = true;
			this.btnRejectInterval.Click += new System.EventHandler(this.btnRejectInterval_Click);
			// 
			// btnAcceptInterval
			// 
			this.btnAcceptInterval.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
			resources.ApplyResources(this.btnAcceptInterval, "btnAcceptInterval");
			this.btnAcceptInterval.Name = "btnAcceptInterval";
			this.btnAcceptInterval.UseVisualStyleBackColor = true;
			this.btnAcceptInterval.Click += new System.EventHandler(this.btnAcceptInterval_Click);
			// 
			// txtIntervalEndHour
			// 
			resources.ApplyResources(this.txtIntervalEndHour, "txtIntervalEndHour");
			this.txtIntervalEndHour.Name = "txtIntervalEndHour";
			this.txtIntervalEndHour.Tag = "24";
			// 
			// txtIntervalEndMin
			// 
			resources.ApplyResources(this.txtIntervalEndMin, "txtIntervalEndMin");
			this.txtIntervalEndMin.Name = "txtIntervalEndMin";
			this.txtIntervalEndMin.Tag = "60";
			// 
			// txtIntervalStartHour
			// 
			resources.ApplyResources(this.txtIntervalStartHour, "txtIntervalStartHour");
			this.txtIntervalStartHour.Name = "txtIntervalStartHour";
			this.txtIntervalStartHour.Tag = "24";
			// 
			// txtIntervalStartMin
			// 
			resources.ApplyResources(this.txtIntervalStartMin, "txtIntervalStartMin");
			this.txtIntervalStartMin.Name = "txtIntervalStartMin";
			this.txtIntervalStartMin.Tag = "60";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// rbtNet
			// 
			resources.ApplyResources(this.rbtNet, "rbtNet");
			this.rbtNet.Checked = true;
			this.rbtNet.Name = "rbtNet";
			this.rbtNet.TabStop = true;
			this.rbtNet.UseVisualStyleBackColor = true;
			this.rbtNet.Click += new System.EventHandler(this.rbtNet_Click);
			// 
			// rbtBuy
			// 
			resources.ApplyResources(this.rbtBuy, "rbtBuy");
			this.rbtBuy.Name = "rbtBuy";
			this.rbtBuy.UseVisualStyleBackColor = true;
			this.rbtBuy.Click += new System.EventHandler(this.rbtBuy_Click);
			// 
			// pnlFilter
			// 
			resources.ApplyResources(this.pnlFilter, "pnlFilter");
			this.pnlFilter.BackColor = System.Drawing.SystemColors.Control;
			this.pnlFilter.Controls.Add(this.lblFilter);
			this.pnlFilter.Controls.Add(this.btnPeriod);
			this.pnlFilter.Name = "pnlFilter";
			// 
			// lblFilter
			// 
			resources.ApplyResources(this.lblFilter, "lblFilter");
			this.lblFilter.BackColor = System.Drawing.Color.PowderBlue;
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Click += new System.EventHandler(this.lblFilter_Click);
			this.lblFilter.MouseEnter += new System.EventHandler(this.lblFilter_MouseEnter);
			this.lblFilter.MouseLeave += new System.EventHandler(this.lblFilter_MouseLeave);
			// 
			// btnPeriod
			// 
			resources.ApplyResources(this.btnPeriod, "btnPeriod");
			this.btnPeriod.BackColor = System.Drawing.SystemColors.Control;
			this.btnPeriod.FlatAppearance.BorderSize = 0;
			this.btnPeriod.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
			this.btnPeriod.Name = "btnPeriod";
			this.btnPeriod.UseVisualStyleBackColor = false;
			this.btnPeriod.Click += new System.EventHandler(this.btnPeriod_Click);
			// 
			// rbtSell
			// 
			resources.ApplyResources(this.rbtSell, "rbtSell");
			this.rbtSell.Name = "rbtSell";
			this.rbtSell.UseVisualStyleBackColor = true;
			this.rbtSell.Click += new System.EventHandler(this.rbtSell_Click);
			// 
			// dtg
			// 
			this.dtg.AllowUserToAddRows = false;
			this.dtg.AllowUserToDeleteRows = false;
			this.dtg.AllowUserToOrderColumns = true;
			this.dtg.AllowUserToResizeRows = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dtg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.dtg, "dtg");
			this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBroker,
            this.colQty,
            this.colCashQty,
            this.colBuyQty,
            this.colBuyCashQty,
            this.colBuyAvgPx,
            this.colSellQty,
            this.colSellCashQty,
            this.colSellAvgPx});
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Trebuchet MS", 7.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtg.DefaultCellStyle = dataGridViewCellStyle6;
			this.dtg.Name = "dtg";
			this.dtg.RowHeadersVisible = false;
			this.dtg.RowTemplate.Height = 16;
			this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
			// 
			// colBroker
			// 
			this.colBroker.DataPropertyName = "Broker";
			this.colBroker.FillWeight = 90.52488F;
			resources.ApplyResources(this.colBroker, "colBroker");
			this.colBroker.Name = "colBroker";
			// 
			// colQty
			// 
			this.colQty.DataPropertyName = "Qty";
			dataGridViewCellStyle1.Format = "N0";
			this.colQty.DefaultCellStyle = dataGridViewCellStyle1;
			this.colQty.FillWeight = 113.1561F;
			resources.ApplyResources(this.colQty, "colQty");
			this.colQty.Name = "colQty";
			// 
			// colCashQty
			// 
			this.colCashQty.DataPropertyName = "CashQty";
			this.colCashQty.FillWeight = 117.8709F;
			resources.ApplyResources(this.colCashQty, "colCashQty");
			this.colCashQty.Name = "colCashQty";
			// 
			// colBuyQty
			// 
			this.colBuyQty.DataPropertyName = "BuyQty";
			dataGridViewCellStyle2.Format = "N0";
			this.colBuyQty.DefaultCellStyle = dataGridViewCellStyle2;
			this.colBuyQty.FillWeight = 92.68966F;
			resources.ApplyResources(this.colBuyQty, "colBuyQty");
			this.colBuyQty.Name = "colBuyQty";
			// 
			// colBuyCashQty
			// 
			this.colBuyCashQty.DataPropertyName = "BuyCashQty";
			this.colBuyCashQty.FillWeight = 104.7087F;
			resources.ApplyResources(this.colBuyCashQty, "colBuyCashQty");
			this.colBuyCashQty.Name = "colBuyCashQty";
			// 
			// colBuyAvgPx
			// 
			this.colBuyAvgPx.DataPropertyName = "BuyAvgPx";
			this.colBuyAvgPx.FillWeight = 90.52488F;
			resources.ApplyResources(this.colBuyAvgPx, "colBuyAvgPx");
			this.colBuyAvgPx.Name = "colBuyAvgPx";
			// 
			// colSellQty
			// 
			this.colSellQty.DataPropertyName = "SellQty";
			dataGridViewCellStyle3.Format = "N0";
			this.colSellQty.DefaultCellStyle = dataGridViewCellStyle3;
			this.colSellQty.FillWeight = 90.52488F;
			resources.ApplyResources(this.colSellQty, "colSellQty");
			this.colSellQty.Name = "colSellQty";
			// 
			// colSellCashQty
			// 
			this.colSellCashQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colSellCashQty.DataPropertyName = "SellCashQty";
			resources.ApplyResources(this.colSellCashQty, "colSellCashQty");
			this.colSellCashQty.Name = "colSellCashQty";
			// 
			// colSellAvgPx
			// 
			this.colSellAvgPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colSellAvgPx.DataPropertyName = "SellAvgPx";
			resources.ApplyResources(this.colSellAvgPx, "colSellAvgPx");
			this.colSellAvgPx.Name = "colSellAvgPx";
			// 
			// FrmBrokerRanking
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ucSymbolInput);
			this.Controls.Add(this.tlp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmBrokerRanking";
			this.ctxPeriod.ResumeLayout(false);
			this.tlp.ResumeLayout(false);
			this.tlpTopOptions.ResumeLayout(false);
			this.tlpTopOptions.PerformLayout();
			this.pnlIntervalEdit.ResumeLayout(false);
			this.pnlIntervalEdit.PerformLayout();
			this.pnlFilter.ResumeLayout(false);
			this.pnlFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private UcSymbolInput ucSymbolInput;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.TableLayoutPanel tlpTopOptions;
		private System.Windows.Forms.Panel pnlIntervalEdit;
		private System.Windows.Forms.Button btnRejectInterval;
		private System.Windows.Forms.Button btnAcceptInterval;
		private System.Windows.Forms.TextBox txtIntervalEndHour;
		private System.Windows.Forms.TextBox txtIntervalEndMin;
		private System.Windows.Forms.TextBox txtIntervalStartHour;
		private System.Windows.Forms.TextBox txtIntervalStartMin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbtNet;
		private System.Windows.Forms.RadioButton rbtBuy;
		private System.Windows.Forms.Panel pnlFilter;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Button btnPeriod;
		private System.Windows.Forms.ContextMenuStrip ctxPeriod;
		private System.Windows.Forms.ToolStripMenuItem tsiPeriodAllDay;
		private System.Windows.Forms.ToolStripSeparator tsiLastFixedPeriodItem;
		private System.Windows.Forms.RadioButton rbtSell;
		private TryCatchDataGridView dtg;
		private System.Windows.Forms.DataGridViewTextBoxColumn colBroker;
		private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCashQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colBuyQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colBuyCashQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colBuyAvgPx;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSellQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSellCashQty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSellAvgPx;
	}
}
