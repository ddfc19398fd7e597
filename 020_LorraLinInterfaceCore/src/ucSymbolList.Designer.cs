namespace LorraLin.Interface.Core
{
	partial class UcSymbolList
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSymbolList));
			this.nudQty = new System.Windows.Forms.NumericUpDown();
			this.rbtSell = new System.Windows.Forms.RadioButton();
			this.rbtBuy = new System.Windows.Forms.RadioButton();
			this.lblQty = new System.Windows.Forms.Label();
			this.lblOrderSide = new System.Windows.Forms.Label();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.lblSellCoef = new System.Windows.Forms.Label();
			this.lblBuyCoef = new System.Windows.Forms.Label();
			this.lblPartialQty = new System.Windows.Forms.Label();
			this.nudSellCoef = new System.Windows.Forms.NumericUpDown();
			this.nudBuyCoef = new System.Windows.Forms.NumericUpDown();
			this.nudPartialQty = new System.Windows.Forms.NumericUpDown();
			this.nudWorkDays2 = new System.Windows.Forms.NumericUpDown();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.chkWorkDays2 = new System.Windows.Forms.CheckBox();
			this.lblWorkDays2 = new System.Windows.Forms.Label();
			this.lblMissLegPartial = new System.Windows.Forms.Label();
			this.nudMinParticipation = new System.Windows.Forms.NumericUpDown();
			this.nudMissLegPartial = new System.Windows.Forms.NumericUpDown();
			this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbolWithType();
			this.flpQty = new System.Windows.Forms.FlowLayoutPanel();
			this.btnPartialQtyOptions = new System.Windows.Forms.Button();
			this.flpRates = new System.Windows.Forms.FlowLayoutPanel();
			this.txtRates = new System.Windows.Forms.TextBox();
			this.btnRemoveLeg = new System.Windows.Forms.Button();
			this.lblBookDepth = new System.Windows.Forms.Label();
			this.nudWorkDays = new System.Windows.Forms.NumericUpDown();
			this.flpBuySell = new System.Windows.Forms.FlowLayoutPanel();
			this.lblPrice = new System.Windows.Forms.Label();
			this.nudPrice = new System.Windows.Forms.NumericUpDown();
			this.lblLastColumn = new System.Windows.Forms.Label();
			this.cmbBookDepth = new System.Windows.Forms.ComboBox();
			this.lblMissLegQty = new System.Windows.Forms.Label();
			this.nudMissLegQty = new System.Windows.Forms.NumericUpDown();
			this.lblRates = new System.Windows.Forms.Label();
			this.lblId = new System.Windows.Forms.Label();
			this.nudJumpQty = new System.Windows.Forms.NumericUpDown();
			this.lblJumpQty = new System.Windows.Forms.Label();
			this.lblQtyMult = new System.Windows.Forms.Label();
			this.txtQtyMult = new System.Windows.Forms.TextBox();
			this.flpWorkDays = new System.Windows.Forms.FlowLayoutPanel();
			this.chkWorkDays = new System.Windows.Forms.CheckBox();
			this.lblWorkDays = new System.Windows.Forms.Label();
			this.nudFinancialLim = new System.Windows.Forms.NumericUpDown();
			this.lblFinancialLim = new System.Windows.Forms.Label();
			this.nudMaxParticipation = new System.Windows.Forms.NumericUpDown();
			this.lblMaxPart = new System.Windows.Forms.Label();
			this.lblMinPart = new System.Windows.Forms.Label();
			this.tmQtyChanged = new System.Windows.Forms.Timer(this.components);
			this.lblUpdating = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudQty)).BeginInit();
			this.tlp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSellCoef)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBuyCoef)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWorkDays2)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinParticipation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMissLegPartial)).BeginInit();
			this.flpQty.SuspendLayout();
			this.flpRates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).BeginInit();
			this.flpBuySell.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMissLegQty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).BeginInit();
			this.flpWorkDays.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFinancialLim)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxParticipation)).BeginInit();
			this.SuspendLayout();
			// 
			// nudQty
			// 
			resources.ApplyResources(this.nudQty, "nudQty");
			this.nudQty.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudQty.Name = "nudQty";
			// 
			// rbtSell
			// 
			resources.ApplyResources(this.rbtSell, "rbtSell");
			this.rbtSell.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
			this.rbtSell.Name = "rbtSell";
			this.rbtSell.TabStop = true;
			this.rbtSell.UseVisualStyleBackColor = true;
			// 
			// rbtBuy
			// 
			resources.ApplyResources(this.rbtBuy, "rbtBuy");
			this.rbtBuy.Image = global::LorraLin.Interface.Core.Properties.Resources.button_add;
			this.rbtBuy.Name = "rbtBuy";
			this.rbtBuy.TabStop = true;
			this.rbtBuy.UseVisualStyleBackColor = true;
			// 
			// lblQty
			// 
			resources.ApplyResources(this.lblQty, "lblQty");
			this.lblQty.Name = "lblQty";
			// 
			// lblOrderSide
			// 
			resources.ApplyResources(this.lblOrderSide, "lblOrderSide");
			this.lblOrderSide.Name = "lblOrderSide";
			// 
			// lblSymbol
			// 
			resources.ApplyResources(this.lblSymbol, "lblSymbol");
			this.lblSymbol.Name = "lblSymbol";
			// 
			// tlp
			// 
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.BackColor = System.Drawing.Color.White;
			this.tlp.Controls.Add(this.lblSellCoef, 18, 0);
			this.tlp.Controls.Add(this.lblBuyCoef, 17, 0);
			this.tlp.Controls.Add(this.lblPartialQty, 16, 0);
			this.tlp.Controls.Add(this.nudSellCoef, 18, 1);
			this.tlp.Controls.Add(this.nudBuyCoef, 17, 1);
			this.tlp.Controls.Add(this.nudPartialQty, 16, 1);
			this.tlp.Controls.Add(this.nudWorkDays2, 8, 1);
			this.tlp.Controls.Add(this.flowLayoutPanel1, 8, 0);
			this.tlp.Controls.Add(this.lblMissLegPartial, 12, 0);
			this.tlp.Controls.Add(this.nudMinParticipation, 13, 1);
			this.tlp.Controls.Add(this.nudMissLegPartial, 12, 1);
			this.tlp.Controls.Add(this.cmbSymbol, 1, 1);
			this.tlp.Controls.Add(this.flpQty, 3, 0);
			this.tlp.Controls.Add(this.flpRates, 9, 1);
			this.tlp.Controls.Add(this.btnRemoveLeg, 19, 1);
			this.tlp.Controls.Add(this.lblBookDepth, 15, 0);
			this.tlp.Controls.Add(this.nudWorkDays, 7, 1);
			this.tlp.Controls.Add(this.lblSymbol, 1, 0);
			this.tlp.Controls.Add(this.lblOrderSide, 2, 0);
			this.tlp.Controls.Add(this.flpBuySell, 2, 1);
			this.tlp.Controls.Add(this.lblPrice, 6, 0);
			this.tlp.Controls.Add(this.nudPrice, 6, 1);
			this.tlp.Controls.Add(this.lblLastColumn, 19, 0);
			this.tlp.Controls.Add(this.cmbBookDepth, 15, 1);
			this.tlp.Controls.Add(this.lblMissLegQty, 11, 0);
			this.tlp.Controls.Add(this.nudMissLegQty, 11, 1);
			this.tlp.Controls.Add(this.lblRates, 9, 0);
			this.tlp.Controls.Add(this.lblId, 0, 1);
			this.tlp.Controls.Add(this.nudJumpQty, 10, 1);
			this.tlp.Controls.Add(this.lblJumpQty, 10, 0);
			this.tlp.Controls.Add(this.lblQtyMult, 4, 0);
			this.tlp.Controls.Add(this.txtQtyMult, 4, 1);
			this.tlp.Controls.Add(this.flpWorkDays, 7, 0);
			this.tlp.Controls.Add(this.nudFinancialLim, 5, 1);
			this.tlp.Controls.Add(this.lblFinancialLim, 5, 0);
			this.tlp.Controls.Add(this.nudMaxParticipation, 14, 1);
			this.tlp.Controls.Add(this.lblMaxPart, 14, 0);
			this.tlp.Controls.Add(this.lblMinPart, 13, 0);
			this.tlp.Controls.Add(this.nudQty, 3, 1);
			this.tlp.Name = "tlp";
			this.tlp.Resize += new System.EventHandler(this.tlp_Resize);
			// 
			// lblSellCoef
			// 
			resources.ApplyResources(this.lblSellCoef, "lblSellCoef");
			this.lblSellCoef.Name = "lblSellCoef";
			// 
			// lblBuyCoef
			// 
			resources.ApplyResources(this.lblBuyCoef, "lblBuyCoef");
			this.lblBuyCoef.Name = "lblBuyCoef";
			// 
			// lblPartialQty
			// 
			resources.ApplyResources(this.lblPartialQty, "lblPartialQty");
			this.lblPartialQty.Name = "lblPartialQty";
			// 
			// nudSellCoef
			// 
			this.nudSellCoef.DecimalPlaces = 2;
			resources.ApplyResources(this.nudSellCoef, "nudSellCoef");
			this.nudSellCoef.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.nudSellCoef.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.nudSellCoef.Name = "nudSellCoef";
			this.nudSellCoef.Validating += new System.ComponentModel.CancelEventHandler(this.nudSellCoef_Validating);
			// 
			// nudBuyCoef
			// 
			this.nudBuyCoef.DecimalPlaces = 2;
			resources.ApplyResources(this.nudBuyCoef, "nudBuyCoef");
			this.nudBuyCoef.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.nudBuyCoef.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.nudBuyCoef.Name = "nudBuyCoef";
			this.nudBuyCoef.Validating += new System.ComponentModel.CancelEventHandler(this.nudBuyCoef_Validating);
			// 
			// nudPartialQty
			// 
			resources.ApplyResources(this.nudPartialQty, "nudPartialQty");
			this.nudPartialQty.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudPartialQty.Name = "nudPartialQty";
			this.nudPartialQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudPartialQty_Validating);
			// 
			// nudWorkDays2
			// 
			resources.ApplyResources(this.nudWorkDays2, "nudWorkDays2");
			this.nudWorkDays2.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudWorkDays2.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this.nudWorkDays2.Name = "nudWorkDays2";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.chkWorkDays2);
			this.flowLayoutPanel1.Controls.Add(this.lblWorkDays2);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// chkWorkDays2
			// 
			resources.ApplyResources(this.chkWorkDays2, "chkWorkDays2");
			this.chkWorkDays2.Name = "chkWorkDays2";
			this.chkWorkDays2.UseVisualStyleBackColor = true;
			this.chkWorkDays2.CheckedChanged += new System.EventHandler(this.chkWorkDays2_CheckedChanged);
			// 
			// lblWorkDays2
			// 
			resources.ApplyResources(this.lblWorkDays2, "lblWorkDays2");
			this.lblWorkDays2.Name = "lblWorkDays2";
			this.lblWorkDays2.Click += new System.EventHandler(this.lblWorkDays2_Click);
			// 
			// lblMissLegPartial
			// 
			resources.ApplyResources(this.lblMissLegPartial, "lblMissLegPartial");
			this.lblMissLegPartial.Name = "lblMissLegPartial";
			// 
			// nudMinParticipation
			// 
			this.nudMinParticipation.DecimalPlaces = 2;
			resources.ApplyResources(this.nudMinParticipation, "nudMinParticipation");
			this.nudMinParticipation.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.nudMinParticipation.Name = "nudMinParticipation";
			// 
			// nudMissLegPartial
			// 
			resources.ApplyResources(this.nudMissLegPartial, "nudMissLegPartial");
			this.nudMissLegPartial.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudMissLegPartial.Name = "nudMissLegPartial";
			// 
			// cmbSymbol
			// 
			this.cmbSymbol.AllowResizeDropDown = false;
			this.cmbSymbol.ControlSize = new System.Drawing.Size(210, 195);
			this.cmbSymbol.CustomFilterText = null;
			this.cmbSymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
			this.cmbSymbol.DropSize = new System.Drawing.Size(160, 220);
			resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
			this.cmbSymbol.Name = "cmbSymbol";
			this.cmbSymbol.SelectionStart2 = 0;
			// 
			// flpQty
			// 
			resources.ApplyResources(this.flpQty, "flpQty");
			this.flpQty.Controls.Add(this.lblQty);
			this.flpQty.Controls.Add(this.btnPartialQtyOptions);
			this.flpQty.Name = "flpQty";
			// 
			// btnPartialQtyOptions
			// 
			this.btnPartialQtyOptions.FlatAppearance.BorderSize = 0;
			this.btnPartialQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnPartialQtyOptions, "btnPartialQtyOptions");
			this.btnPartialQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
			this.btnPartialQtyOptions.Name = "btnPartialQtyOptions";
			this.btnPartialQtyOptions.TabStop = false;
			this.btnPartialQtyOptions.UseVisualStyleBackColor = true;
			// 
			// flpRates
			// 
			this.flpRates.Controls.Add(this.txtRates);
			resources.ApplyResources(this.flpRates, "flpRates");
			this.flpRates.Name = "flpRates";
			// 
			// txtRates
			// 
			resources.ApplyResources(this.txtRates, "txtRates");
			this.txtRates.Name = "txtRates";
			// 
			// btnRemoveLeg
			// 
			resources.ApplyResources(this.btnRemoveLeg, "btnRemoveLeg");
			this.btnRemoveLeg.FlatAppearance.BorderSize = 0;
			this.btnRemoveLeg.Image = global::LorraLin.Interface.Core.Properties.Resources.close2;
			this.btnRemoveLeg.Name = "btnRemoveLeg";
			this.btnRemoveLeg.UseVisualStyleBackColor = true;
			this.btnRemoveLeg.LocationChanged += new System.EventHandler(this.btnRemoveLeg_LocationChanged);
			// 
			// lblBookDepth
			// 
			resources.ApplyResources(this.lblBookDepth, "lblBookDepth");
			this.lblBookDepth.Name = "lblBookDepth";
			// 
			// nudWorkDays
			// 
			resources.ApplyResources(this.nudWorkDays, "nudWorkDays");
			this.nudWorkDays.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudWorkDays.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this.nudWorkDays.Name = "nudWorkDays";
			// 
			// flpBuySell
			// 
			resources.ApplyResources(this.flpBuySell, "flpBuySell");
			this.flpBuySell.Controls.Add(this.rbtBuy);
			this.flpBuySell.Controls.Add(this.rbtSell);
			this.flpBuySell.Name = "flpBuySell";
			// 
			// lblPrice
			// 
			resources.ApplyResources(this.lblPrice, "lblPrice");
			this.lblPrice.Name = "lblPrice";
			// 
			// nudPrice
			// 
			resources.ApplyResources(this.nudPrice, "nudPrice");
			this.nudPrice.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudPrice.Name = "nudPrice";
			// 
			// lblLastColumn
			// 
			resources.ApplyResources(this.lblLastColumn, "lblLastColumn");
			this.lblLastColumn.Name = "lblLastColumn";
			// 
			// cmbBookDepth
			// 
			this.cmbBookDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBookDepth.DropDownWidth = 100;
			resources.ApplyResources(this.cmbBookDepth, "cmbBookDepth");
			this.cmbBookDepth.FormattingEnabled = true;
			this.cmbBookDepth.Name = "cmbBookDepth";
			// 
			// lblMissLegQty
			// 
			resources.ApplyResources(this.lblMissLegQty, "lblMissLegQty");
			this.lblMissLegQty.Name = "lblMissLegQty";
			// 
			// nudMissLegQty
			// 
			resources.ApplyResources(this.nudMissLegQty, "nudMissLegQty");
			this.nudMissLegQty.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudMissLegQty.Name = "nudMissLegQty";
			// 
			// lblRates
			// 
			resources.ApplyResources(this.lblRates, "lblRates");
			this.lblRates.Name = "lblRates";
			// 
			// lblId
			// 
			resources.ApplyResources(this.lblId, "lblId");
			this.lblId.ForeColor = System.Drawing.Color.DarkGray;
			this.lblId.Name = "lblId";
			// 
			// nudJumpQty
			// 
			resources.ApplyResources(this.nudJumpQty, "nudJumpQty");
			this.nudJumpQty.Increment = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nudJumpQty.Name = "nudJumpQty";
			// 
			// lblJumpQty
			// 
			resources.ApplyResources(this.lblJumpQty, "lblJumpQty");
			this.lblJumpQty.Name = "lblJumpQty";
			// 
			// lblQtyMult
			// 
			resources.ApplyResources(this.lblQtyMult, "lblQtyMult");
			this.lblQtyMult.Name = "lblQtyMult";
			// 
			// txtQtyMult
			// 
			resources.ApplyResources(this.txtQtyMult, "txtQtyMult");
			this.txtQtyMult.Name = "txtQtyMult";
			// 
			// flpWorkDays
			// 
			resources.ApplyResources(this.flpWorkDays, "flpWorkDays");
			this.flpWorkDays.Controls.Add(this.chkWorkDays);
			this.flpWorkDays.Controls.Add(this.lblWorkDays);
			this.flpWorkDays.Name = "flpWorkDays";
			// 
			// chkWorkDays
			// 
			resources.ApplyResources(this.chkWorkDays, "chkWorkDays");
			this.chkWorkDays.Name = "chkWorkDays";
			this.chkWorkDays.UseVisualStyleBackColor = true;
			this.chkWorkDays.CheckedChanged += new System.EventHandler(this.chkWorkDays_CheckedChanged);
			// 
			// lblWorkDays
			// 
			resources.ApplyResources(this.lblWorkDays, "lblWorkDays");
			this.lblWorkDays.Name = "lblWorkDays";
			this.lblWorkDays.Click += new System.EventHandler(this.lblWorkDays_Click);
			// 
			// nudFinancialLim
			// 
			resources.ApplyResources(this.nudFinancialLim, "nudFinancialLim");
			this.nudFinancialLim.Name = "nudFinancialLim";
			// 
			// lblFinancialLim
			// 
			resources.ApplyResources(this.lblFinancialLim, "lblFinancialLim");
			this.lblFinancialLim.Name = "lblFinancialLim";
			// 
			// nudMaxParticipation
			// 
			this.nudMaxParticipation.DecimalPlaces = 2;
			resources.ApplyResources(this.nudMaxParticipation, "nudMaxParticipation");
			this.nudMaxParticipation.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.nudMaxParticipation.Name = "nudMaxParticipation";
			// 
			// lblMaxPart
			// 
			resources.ApplyResources(this.lblMaxPart, "lblMaxPart");
			this.lblMaxPart.Name = "lblMaxPart";
			// 
			// lblMinPart
			// 
			resources.ApplyResources(this.lblMinPart, "lblMinPart");
			this.lblMinPart.Name = "lblMinPart";
			// 
			// tmQtyChanged
			// 
			this.tmQtyChanged.Tick += new System.EventHandler(this.tmQtyChanged_Tick);
			// 
			// lblUpdating
			// 
			resources.ApplyResources(this.lblUpdating, "lblUpdating");
			this.lblUpdating.ForeColor = System.Drawing.Color.DimGray;
			this.lblUpdating.Name = "lblUpdating";
			// 
			// UcSymbolList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblUpdating);
			this.Controls.Add(this.tlp);
			this.Name = "UcSymbolList";
			this.BackColorChanged += new System.EventHandler(this.UcSymbolList_BackColorChanged);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.UcSymbolList_Validating);
			((System.ComponentModel.ISupportInitialize)(this.nudQty)).EndInit();
			this.tlp.ResumeLayout(false);
			this.tlp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSellCoef)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBuyCoef)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPartialQty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWorkDays2)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinParticipation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMissLegPartial)).EndInit();
			this.flpQty.ResumeLayout(false);
			this.flpQty.PerformLayout();
			this.flpRates.ResumeLayout(false);
			this.flpRates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWorkDays)).EndInit();
			this.flpBuySell.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMissLegQty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudJumpQty)).EndInit();
			this.flpWorkDays.ResumeLayout(false);
			this.flpWorkDays.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFinancialLim)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxParticipation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton rbtSell;
		private System.Windows.Forms.RadioButton rbtBuy;
		private System.Windows.Forms.Label lblQty;
		private System.Windows.Forms.Label lblOrderSide;
		private System.Windows.Forms.Label lblSymbol;
		private System.Windows.Forms.NumericUpDown nudQty;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.FlowLayoutPanel flpBuySell;
		private System.Windows.Forms.NumericUpDown nudWorkDays;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.NumericUpDown nudPrice;
		private System.Windows.Forms.Timer tmQtyChanged;
		private System.Windows.Forms.Label lblMissLegQty;
		private System.Windows.Forms.NumericUpDown nudMissLegQty;
		private System.Windows.Forms.Label lblRates;
		private System.Windows.Forms.FlowLayoutPanel flpRates;
		private System.Windows.Forms.TextBox txtRates;
		private System.Windows.Forms.Label lblId;
		private System.Windows.Forms.NumericUpDown nudJumpQty;
		private System.Windows.Forms.Label lblJumpQty;
		private System.Windows.Forms.Label lblQtyMult;
		private System.Windows.Forms.TextBox txtQtyMult;
		private System.Windows.Forms.FlowLayoutPanel flpQty;
		private System.Windows.Forms.Button btnPartialQtyOptions;
		private System.Windows.Forms.FlowLayoutPanel flpWorkDays;
		private System.Windows.Forms.CheckBox chkWorkDays;
		private System.Windows.Forms.Label lblWorkDays;
		private System.Windows.Forms.Label lblUpdating;
		private System.Windows.Forms.NumericUpDown nudFinancialLim;
		private System.Windows.Forms.Label lblFinancialLim;
		private System.Windows.Forms.Label lblMaxPart;
		private System.Windows.Forms.NumericUpDown nudMaxParticipation;
		private CmbSymbolWithType cmbSymbol;
		private System.Windows.Forms.NumericUpDown nudWorkDays2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.CheckBox chkWorkDays2;
		private System.Windows.Forms.Label lblWorkDays2;
		private System.Windows.Forms.NumericUpDown nudMissLegPartial;
		private System.Windows.Forms.Label lblMissLegPartial;
		private System.Windows.Forms.NumericUpDown nudMinParticipation;
		private System.Windows.Forms.Button btnRemoveLeg;
		private System.Windows.Forms.Label lblBookDepth;
		private System.Windows.Forms.Label lblLastColumn;
		private System.Windows.Forms.ComboBox cmbBookDepth;
		private System.Windows.Forms.Label lblMinPart;
		private System.Windows.Forms.Label lblSellCoef;
		private System.Windows.Forms.Label lblBuyCoef;
		private System.Windows.Forms.Label lblPartialQty;
		private System.Windows.Forms.NumericUpDown nudSellCoef;
		private System.Windows.Forms.NumericUpDown nudBuyCoef;
		private System.Windows.Forms.NumericUpDown nudPartialQty;
	}
}
