namespace LorraLin.Interface.Core
{
    partial class FrmPendingLeg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FrmPendingLeg ) );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.spl = new System.Windows.Forms.SplitContainer();
            this.tlpLegList = new System.Windows.Forms.TableLayoutPanel();
            this.lblLegTitle = new System.Windows.Forms.Label();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSide = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrdPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRevertCashQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkGroupOrders = new System.Windows.Forms.CheckBox();
            this.lblManualInfo = new System.Windows.Forms.Label();
            this.txtOtherSide = new System.Windows.Forms.TextBox();
            this.txtDec = new System.Windows.Forms.TextBox();
            this.txtInc = new System.Windows.Forms.TextBox();
            this.txtLast = new System.Windows.Forms.TextBox();
            this.txtCurSide = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnManual = new System.Windows.Forms.Button();
            this.btnOtherSide = new System.Windows.Forms.Button();
            this.btnDec = new System.Windows.Forms.Button();
            this.btnInc = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.nudManual = new System.Windows.Forms.NumericUpDown();
            this.nudDec = new System.Windows.Forms.NumericUpDown();
            this.nudOtherSide = new System.Windows.Forms.NumericUpDown();
            this.nudInc = new System.Windows.Forms.NumericUpDown();
            this.btnCurSide = new System.Windows.Forms.Button();
            this.nudLast = new System.Windows.Forms.NumericUpDown();
            this.nudCurSide = new System.Windows.Forms.NumericUpDown();
            this.cmbVo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlStrategy = new System.Windows.Forms.Panel();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.btnCollapse = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.svr = new StrategyValueRequest();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tmEnableExec = new System.Windows.Forms.Timer( this.components );
            ( (System.ComponentModel.ISupportInitialize)( this.spl ) ).BeginInit();
            this.spl.Panel1.SuspendLayout();
            this.spl.Panel2.SuspendLayout();
            this.spl.SuspendLayout();
            this.tlpLegList.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.dtg ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudManual ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudDec ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudOtherSide ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudInc ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudLast ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudCurSide ) ).BeginInit();
            this.pnlStrategy.SuspendLayout();
            this.tlp.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // spl
            // 
            resources.ApplyResources( this.spl, "spl" );
            this.spl.Name = "spl";
            // 
            // spl.Panel1
            // 
            this.spl.Panel1.Controls.Add( this.tlpLegList );
            // 
            // spl.Panel2
            // 
            this.spl.Panel2.Controls.Add( this.lblManualInfo );
            this.spl.Panel2.Controls.Add( this.txtOtherSide );
            this.spl.Panel2.Controls.Add( this.txtDec );
            this.spl.Panel2.Controls.Add( this.txtInc );
            this.spl.Panel2.Controls.Add( this.txtLast );
            this.spl.Panel2.Controls.Add( this.txtCurSide );
            this.spl.Panel2.Controls.Add( this.label6 );
            this.spl.Panel2.Controls.Add( this.label3 );
            this.spl.Panel2.Controls.Add( this.label4 );
            this.spl.Panel2.Controls.Add( this.btnManual );
            this.spl.Panel2.Controls.Add( this.btnOtherSide );
            this.spl.Panel2.Controls.Add( this.btnDec );
            this.spl.Panel2.Controls.Add( this.btnInc );
            this.spl.Panel2.Controls.Add( this.btnLast );
            this.spl.Panel2.Controls.Add( this.nudManual );
            this.spl.Panel2.Controls.Add( this.nudDec );
            this.spl.Panel2.Controls.Add( this.nudOtherSide );
            this.spl.Panel2.Controls.Add( this.nudInc );
            this.spl.Panel2.Controls.Add( this.btnCurSide );
            this.spl.Panel2.Controls.Add( this.nudLast );
            this.spl.Panel2.Controls.Add( this.nudCurSide );
            // 
            // tlpLegList
            // 
            resources.ApplyResources( this.tlpLegList, "tlpLegList" );
            this.tlpLegList.Controls.Add( this.lblLegTitle, 0, 0 );
            this.tlpLegList.Controls.Add( this.dtg, 0, 1 );
            this.tlpLegList.Controls.Add( this.chkGroupOrders, 0, 2 );
            this.tlpLegList.Name = "tlpLegList";
            // 
            // lblLegTitle
            // 
            resources.ApplyResources( this.lblLegTitle, "lblLegTitle" );
            this.lblLegTitle.AutoEllipsis = true;
            this.lblLegTitle.Name = "lblLegTitle";
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dtg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources( this.dtg, "dtg" );
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colSymbol,
            this.colQty,
            this.colSide,
            this.colOrdPx,
            this.colLastPx,
            this.colRevertCashQty} );
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler( this.dtg_CellFormatting );
            this.dtg.SelectionChanged += new System.EventHandler( this.dtg_SelectionChanged );
            // 
            // colId
            // 
            this.colId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colId.DataPropertyName = "Id";
            resources.ApplyResources( this.colId, "colId" );
            this.colId.Name = "colId";
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colSymbol.DataPropertyName = "Symbol";
            resources.ApplyResources( this.colSymbol, "colSymbol" );
            this.colSymbol.Name = "colSymbol";
            // 
            // colQty
            // 
            this.colQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colQty.DataPropertyName = "Qty";
            dataGridViewCellStyle3.Format = "N0";
            this.colQty.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources( this.colQty, "colQty" );
            this.colQty.Name = "colQty";
            // 
            // colSide
            // 
            this.colSide.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSide.DataPropertyName = "Side";
            resources.ApplyResources( this.colSide, "colSide" );
            this.colSide.Name = "colSide";
            // 
            // colOrdPx
            // 
            this.colOrdPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colOrdPx.DataPropertyName = "OrdPx";
            resources.ApplyResources( this.colOrdPx, "colOrdPx" );
            this.colOrdPx.Name = "colOrdPx";
            // 
            // colLastPx
            // 
            this.colLastPx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colLastPx.DataPropertyName = "LastPx";
            resources.ApplyResources( this.colLastPx, "colLastPx" );
            this.colLastPx.Name = "colLastPx";
            // 
            // colRevertCashQty
            // 
            this.colRevertCashQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRevertCashQty.DataPropertyName = "RevertCashQty";
            resources.ApplyResources( this.colRevertCashQty, "colRevertCashQty" );
            this.colRevertCashQty.Name = "colRevertCashQty";
            // 
            // chkGroupOrders
            // 
            this.chkGroupOrders.Checked = true;
            this.chkGroupOrders.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources( this.chkGroupOrders, "chkGroupOrders" );
            this.chkGroupOrders.Name = "chkGroupOrders";
            this.chkGroupOrders.UseVisualStyleBackColor = true;
            this.chkGroupOrders.CheckedChanged += new System.EventHandler( this.chkGroupOrders_CheckedChanged );
            // 
            // lblManualInfo
            // 
            this.lblManualInfo.AutoEllipsis = true;
            resources.ApplyResources( this.lblManualInfo, "lblManualInfo" );
            this.lblManualInfo.Name = "lblManualInfo";
            // 
            // txtOtherSide
            // 
            this.txtOtherSide.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources( this.txtOtherSide, "txtOtherSide" );
            this.txtOtherSide.Name = "txtOtherSide";
            this.txtOtherSide.ReadOnly = true;
            // 
            // txtDec
            // 
            this.txtDec.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources( this.txtDec, "txtDec" );
            this.txtDec.Name = "txtDec";
            this.txtDec.ReadOnly = true;
            // 
            // txtInc
            // 
            this.txtInc.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources( this.txtInc, "txtInc" );
            this.txtInc.Name = "txtInc";
            this.txtInc.ReadOnly = true;
            // 
            // txtLast
            // 
            this.txtLast.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources( this.txtLast, "txtLast" );
            this.txtLast.Name = "txtLast";
            this.txtLast.ReadOnly = true;
            // 
            // txtCurSide
            // 
            this.txtCurSide.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources( this.txtCurSide, "txtCurSide" );
            this.txtCurSide.Name = "txtCurSide";
            this.txtCurSide.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources( this.label6, "label6" );
            this.label6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources( this.label3, "label3" );
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources( this.label4, "label4" );
            this.label4.Name = "label4";
            // 
            // btnManual
            // 
            this.btnManual.AutoEllipsis = true;
            this.btnManual.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_manual;
            resources.ApplyResources( this.btnManual, "btnManual" );
            this.btnManual.Name = "btnManual";
            this.btnManual.UseVisualStyleBackColor = true;
            this.btnManual.Click += new System.EventHandler( this.btnManual_Click );
            // 
            // btnOtherSide
            // 
            this.btnOtherSide.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_ask;
            resources.ApplyResources( this.btnOtherSide, "btnOtherSide" );
            this.btnOtherSide.Name = "btnOtherSide";
            this.btnOtherSide.UseVisualStyleBackColor = true;
            this.btnOtherSide.Click += new System.EventHandler( this.btnOtherSide_Click );
            // 
            // btnDec
            // 
            this.btnDec.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_middle;
            resources.ApplyResources( this.btnDec, "btnDec" );
            this.btnDec.Name = "btnDec";
            this.btnDec.UseVisualStyleBackColor = true;
            this.btnDec.Click += new System.EventHandler( this.btnDec_Click );
            // 
            // btnInc
            // 
            this.btnInc.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_middle;
            resources.ApplyResources( this.btnInc, "btnInc" );
            this.btnInc.Name = "btnInc";
            this.btnInc.UseVisualStyleBackColor = true;
            this.btnInc.Click += new System.EventHandler( this.btnInc_Click );
            // 
            // btnLast
            // 
            this.btnLast.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_middle;
            resources.ApplyResources( this.btnLast, "btnLast" );
            this.btnLast.Name = "btnLast";
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler( this.btnLast_Click );
            // 
            // nudManual
            // 
            this.nudManual.DecimalPlaces = 2;
            resources.ApplyResources( this.nudManual, "nudManual" );
            this.nudManual.Maximum = new decimal( new int[] { 1000000000, 0, 0, 0 } );
            this.nudManual.Name = "nudManual";
            this.nudManual.Value = new decimal( new int[] { 3345, 0, 0, 131072 } );
            // 
            // nudDec
            // 
            this.nudDec.DecimalPlaces = 2;
            this.nudDec.Increment = new decimal( new int[] { 1, 0, 0, 131072 } );
            resources.ApplyResources( this.nudDec, "nudDec" );
            this.nudDec.Maximum = new decimal( new int[] { 0, 0, 0, 0 } );
            this.nudDec.Minimum = new decimal( new int[] { 1000000000, 0, 0, -2147483648 } );
            this.nudDec.Name = "nudDec";
            this.nudDec.Value = new decimal( new int[] { 1, 0, 0, -2147352576 } );
            this.nudDec.ValueChanged += new System.EventHandler( this.UpdateFinalPrices );
            // 
            // nudOtherSide
            // 
            this.nudOtherSide.DecimalPlaces = 2;
            this.nudOtherSide.Increment = new decimal( new int[] { 1, 0, 0, 131072 } );
            resources.ApplyResources( this.nudOtherSide, "nudOtherSide" );
            this.nudOtherSide.Maximum = new decimal( new int[] { 1000000000, 0, 0, 0 } );
            this.nudOtherSide.Minimum = new decimal( new int[] { 1000000000, 0, 0, -2147483648 } );
            this.nudOtherSide.Name = "nudOtherSide";
            this.nudOtherSide.ValueChanged += new System.EventHandler( this.UpdateFinalPrices );
            // 
            // nudInc
            // 
            this.nudInc.DecimalPlaces = 2;
            this.nudInc.Increment = new decimal( new int[] { 1, 0, 0, 131072 } );
            resources.ApplyResources( this.nudInc, "nudInc" );
            this.nudInc.Maximum = new decimal( new int[] { 1000000000, 0, 0, 0 } );
            this.nudInc.Name = "nudInc";
            this.nudInc.Value = new decimal( new int[] { 1, 0, 0, 131072 } );
            this.nudInc.ValueChanged += new System.EventHandler( this.UpdateFinalPrices );
            // 
            // btnCurSide
            // 
            this.btnCurSide.Image = global::LorraLin.Interface.Core.Properties.Resources.proclaim_bid;
            resources.ApplyResources( this.btnCurSide, "btnCurSide" );
            this.btnCurSide.Name = "btnCurSide";
            this.btnCurSide.UseVisualStyleBackColor = true;
            this.btnCurSide.Click += new System.EventHandler( this.btnCurSide_Click );
            // 
            // nudLast
            // 
            this.nudLast.DecimalPlaces = 2;
            this.nudLast.Increment = new decimal( new int[] { 1, 0, 0, 131072 } );
            resources.ApplyResources( this.nudLast, "nudLast" );
            this.nudLast.Maximum = new decimal( new int[] { 1000000000, 0, 0, 0 } );
            this.nudLast.Minimum = new decimal( new int[] { 1000000000, 0, 0, -2147483648 } );
            this.nudLast.Name = "nudLast";
            this.nudLast.ValueChanged += new System.EventHandler( this.UpdateFinalPrices );
            // 
            // nudCurSide
            // 
            this.nudCurSide.DecimalPlaces = 2;
            this.nudCurSide.Increment = new decimal( new int[] { 1, 0, 0, 131072 } );
            resources.ApplyResources( this.nudCurSide, "nudCurSide" );
            this.nudCurSide.Maximum = new decimal( new int[] { 1000000000, 0, 0, 0 } );
            this.nudCurSide.Minimum = new decimal( new int[] { 1000000000, 0, 0, -2147483648 } );
            this.nudCurSide.Name = "nudCurSide";
            this.nudCurSide.Value = new decimal( new int[] { 1, 0, 0, 131072 } );
            this.nudCurSide.ValueChanged += new System.EventHandler( this.UpdateFinalPrices );
            // 
            // cmbVo
            // 
            resources.ApplyResources( this.cmbVo, "cmbVo" );
            this.cmbVo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVo.FormattingEnabled = true;
            this.cmbVo.Name = "cmbVo";
            this.cmbVo.DropDown += new System.EventHandler( this.cmbVo_DropDown );
            this.cmbVo.SelectedIndexChanged += new System.EventHandler( this.cmbVo_SelectedIndexChanged );
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // pnlStrategy
            // 
            resources.ApplyResources( this.pnlStrategy, "pnlStrategy" );
            this.pnlStrategy.Controls.Add( this.label1 );
            this.pnlStrategy.Controls.Add( this.cmbVo );
            this.pnlStrategy.Name = "pnlStrategy";
            // 
            // tlp
            // 
            this.tlp.BackColor = System.Drawing.Color.White;
            resources.ApplyResources( this.tlp, "tlp" );
            this.tlp.Controls.Add( this.pnlTitle, 0, 0 );
            this.tlp.Controls.Add( this.spl, 0, 2 );
            this.tlp.Controls.Add( this.pnlStrategy, 0, 1 );
            this.tlp.Controls.Add( this.pnlBottom, 0, 3 );
            this.tlp.Name = "tlp";
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add( this.btnCollapse );
            this.pnlTitle.Controls.Add( this.label8 );
            this.pnlTitle.Controls.Add( this.label7 );
            resources.ApplyResources( this.pnlTitle, "pnlTitle" );
            this.pnlTitle.Name = "pnlTitle";
            // 
            // btnCollapse
            // 
            this.btnCollapse.Image = global::LorraLin.Interface.Core.Properties.Resources.collapse_button;
            resources.ApplyResources( this.btnCollapse, "btnCollapse" );
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.UseVisualStyleBackColor = true;
            this.btnCollapse.Click += new System.EventHandler( this.btnCollapse_Click );
            // 
            // label8
            // 
            resources.ApplyResources( this.label8, "label8" );
            this.label8.BackColor = System.Drawing.Color.FromArgb( 54, 128, 209 );
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources( this.label7, "label7" );
            this.label7.Name = "label7";
            // 
            // pnlBottom
            // 
            resources.ApplyResources( this.pnlBottom, "pnlBottom" );
            this.pnlBottom.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBottom.Controls.Add( this.btnClose );
            this.pnlBottom.Controls.Add( this.svr );
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnClose
            // 
            resources.ApplyResources( this.btnClose, "btnClose" );
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler( this.btnClose_Click );
            // 
            // svr
            // 
            resources.ApplyResources( this.svr, "svr" );
            this.svr.BackColor = System.Drawing.SystemColors.Info;
            this.svr.Name = "svr";
            this.svr.RequestHighFreqyHeartbeats = false;
            this.svr.RequestMdFeedingIfAvailable = false;
            this.svr.SingleLine = true;
            this.svr.SyncControl = null;
            this.svr.StrategyValueUpdated += new LorraLin.Common.Utils.Deleg<object, IxnoZa.Structures.StrategyValue>( this.svr_StrategyValueUpdated );
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LorraLin.Interface.Core.Properties.Resources.pending_leg;
            resources.ApplyResources( this.pictureBox1, "pictureBox1" );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tmEnableExec
            // 
            this.tmEnableExec.Interval = 750;
            this.tmEnableExec.Tick += new System.EventHandler( this.tmEnableExec_Tick );
            // 
            // FrmPendingLeg
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add( this.pictureBox1 );
            this.Controls.Add( this.tlp );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPendingLeg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FrmPendingLeg_FormClosing );
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.FrmPendingLeg_FormClosed );
            this.Load += new System.EventHandler( this.FrmPendingLeg_Load );
            this.Shown += new System.EventHandler( this.FrmPendingLeg_Shown );
            this.Resize += new System.EventHandler( this.FrmPendingLeg_Resize );
            this.spl.Panel1.ResumeLayout( false );
            this.spl.Panel2.ResumeLayout( false );
            this.spl.Panel2.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.spl ) ).EndInit();
            this.spl.ResumeLayout( false );
            this.tlpLegList.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.dtg ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudManual ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudDec ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudOtherSide ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudInc ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudLast ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudCurSide ) ).EndInit();
            this.pnlStrategy.ResumeLayout( false );
            this.pnlStrategy.PerformLayout();
            this.tlp.ResumeLayout( false );
            this.pnlTitle.ResumeLayout( false );
            this.pnlTitle.PerformLayout();
            this.pnlBottom.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox1 ) ).EndInit();
            this.ResumeLayout( false );
        }

        private System.Windows.Forms.Label lblLegTitle;
        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Button btnOtherSide;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnCurSide;
        private System.Windows.Forms.NumericUpDown nudCurSide;
        private System.Windows.Forms.NumericUpDown nudLast;
        private System.Windows.Forms.NumericUpDown nudOtherSide;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SplitContainer spl;
        private System.Windows.Forms.TextBox txtOtherSide;
        private System.Windows.Forms.TextBox txtLast;
        private System.Windows.Forms.TextBox txtCurSide;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnManual;
        private System.Windows.Forms.NumericUpDown nudManual;
        private System.Windows.Forms.Panel pnlStrategy;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbVo;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnCollapse;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer tmEnableExec;
        private System.Windows.Forms.Label lblManualInfo;
        private System.Windows.Forms.CheckBox chkGroupOrders;
        private System.Windows.Forms.TableLayoutPanel tlpLegList;
        private System.Windows.Forms.TextBox txtInc;
        private System.Windows.Forms.Button btnInc;
        private System.Windows.Forms.NumericUpDown nudInc;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnClose;
        private StrategyValueRequest svr;
        private System.Windows.Forms.TextBox txtDec;
        private System.Windows.Forms.Button btnDec;
        private System.Windows.Forms.NumericUpDown nudDec;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSide;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrdPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRevertCashQty;
    }
}
