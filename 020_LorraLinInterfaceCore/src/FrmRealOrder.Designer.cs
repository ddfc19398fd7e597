namespace LorraLin.Interface.Core
{
	partial class FrmRealOrder
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRealOrder));
			this.pnlBackground = new System.Windows.Forms.Panel();
			this.tlpQtyAndPrice = new System.Windows.Forms.TableLayoutPanel();
			this.tlpPrice = new System.Windows.Forms.TableLayoutPanel();
			this.lblPrice = new System.Windows.Forms.Label();
			this.btnPrice = new System.Windows.Forms.Button();
			this.nudOrderQty = new System.Windows.Forms.NumericUpDown();
			this.nudPrice = new System.Windows.Forms.NumericUpDown();
			this.lblAlreadyExecuted = new System.Windows.Forms.Label();
			this.tlpQty = new System.Windows.Forms.TableLayoutPanel();
			this.btnOrderQty = new System.Windows.Forms.Button();
			this.lblOrderQty = new System.Windows.Forms.Label();
			this.tlpCheckBoxes = new System.Windows.Forms.TableLayoutPanel();
			this.chkResetVolume = new System.Windows.Forms.CheckBox();
			this.lblUpdating = new System.Windows.Forms.Label();
			this.lblResetVolume = new System.Windows.Forms.Label();
			this.nudMaxShow = new System.Windows.Forms.NumericUpDown();
			this.cmbSymbol = new System.Windows.Forms.ComboBox();
			this.cmbVirtualOrder = new System.Windows.Forms.ComboBox();
			this.lblMaxShow = new System.Windows.Forms.Label();
			this.lblVirtualOrder = new System.Windows.Forms.Label();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.rbtBuy = new System.Windows.Forms.RadioButton();
			this.btnBuy = new System.Windows.Forms.Button();
			this.rbtSell = new System.Windows.Forms.RadioButton();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSell = new System.Windows.Forms.Button();
			this.btnReplace = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
			this.svr = new StrategyValueRequest();
			this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlBackground.SuspendLayout();
			this.tlpQtyAndPrice.SuspendLayout();
			this.tlpPrice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).BeginInit();
			this.tlpQty.SuspendLayout();
			this.tlpCheckBoxes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.tlp.SuspendLayout();
			this.tlpButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBackground
			// 
			this.pnlBackground.BackColor = System.Drawing.Color.White;
			this.pnlBackground.Controls.Add(this.tlpQtyAndPrice);
			this.pnlBackground.Controls.Add(this.tlpCheckBoxes);
			this.pnlBackground.Controls.Add(this.nudMaxShow);
			this.pnlBackground.Controls.Add(this.cmbSymbol);
			this.pnlBackground.Controls.Add(this.cmbVirtualOrder);
			this.pnlBackground.Controls.Add(this.lblMaxShow);
			this.pnlBackground.Controls.Add(this.lblVirtualOrder);
			this.pnlBackground.Controls.Add(this.lblSymbol);
			resources.ApplyResources(this.pnlBackground, "pnlBackground");
			this.pnlBackground.Name = "pnlBackground";
			// 
			// tlpQtyAndPrice
			// 
			resources.ApplyResources(this.tlpQtyAndPrice, "tlpQtyAndPrice");
			this.tlpQtyAndPrice.Controls.Add(this.tlpPrice, 0, 3);
			this.tlpQtyAndPrice.Controls.Add(this.nudOrderQty, 0, 1);
			this.tlpQtyAndPrice.Controls.Add(this.nudPrice, 0, 4);
			this.tlpQtyAndPrice.Controls.Add(this.lblAlreadyExecuted, 0, 2);
			this.tlpQtyAndPrice.Controls.Add(this.tlpQty, 0, 0);
			this.tlpQtyAndPrice.Name = "tlpQtyAndPrice";
			// 
			// tlpPrice
			// 
			resources.ApplyResources(this.tlpPrice, "tlpPrice");
			this.tlpPrice.Controls.Add(this.lblPrice, 0, 0);
			this.tlpPrice.Controls.Add(this.btnPrice, 1, 0);
			this.tlpPrice.Name = "tlpPrice";
			// 
			// lblPrice
			// 
			resources.ApplyResources(this.lblPrice, "lblPrice");
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Click += new System.EventHandler(this.btnPrice_Click);
			// 
			// btnPrice
			// 
			this.btnPrice.FlatAppearance.BorderSize = 0;
			this.btnPrice.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnPrice, "btnPrice");
			this.btnPrice.Name = "btnPrice";
			this.btnPrice.TabStop = false;
			this.btnPrice.UseVisualStyleBackColor = true;
			this.btnPrice.Click += new System.EventHandler(this.btnPrice_Click);
			// 
			// nudOrderQty
			// 
			resources.ApplyResources(this.nudOrderQty, "nudOrderQty");
			this.nudOrderQty.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudOrderQty.Name = "nudOrderQty";
			this.nudOrderQty.Leave += new System.EventHandler(this.nudOrderQty_Leave);
			// 
			// nudPrice
			// 
			resources.ApplyResources(this.nudPrice, "nudPrice");
			this.nudPrice.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudPrice.Name = "nudPrice";
			this.nudPrice.ValueChanged += new System.EventHandler(this.nudPrice_ValueChanged);
			// 
			// lblAlreadyExecuted
			// 
			resources.ApplyResources(this.lblAlreadyExecuted, "lblAlreadyExecuted");
			this.lblAlreadyExecuted.Name = "lblAlreadyExecuted";
			// 
			// tlpQty
			// 
			resources.ApplyResources(this.tlpQty, "tlpQty");
			this.tlpQty.Controls.Add(this.btnOrderQty, 1, 0);
			this.tlpQty.Controls.Add(this.lblOrderQty, 0, 0);
			this.tlpQty.Name = "tlpQty";
			// 
			// btnOrderQty
			// 
			this.btnOrderQty.FlatAppearance.BorderSize = 0;
			this.btnOrderQty.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.btnOrderQty, "btnOrderQty");
			this.btnOrderQty.Name = "btnOrderQty";
			this.btnOrderQty.TabStop = false;
			this.btnOrderQty.UseVisualStyleBackColor = true;
			this.btnOrderQty.Click += new System.EventHandler(this.btnOrderQty_Click);
			// 
			// lblOrderQty
			// 
			this.lblOrderQty.AutoEllipsis = true;
			resources.ApplyResources(this.lblOrderQty, "lblOrderQty");
			this.lblOrderQty.Name = "lblOrderQty";
			this.lblOrderQty.Click += new System.EventHandler(this.btnOrderQty_Click);
			// 
			// tlpCheckBoxes
			// 
			resources.ApplyResources(this.tlpCheckBoxes, "tlpCheckBoxes");
			this.tlpCheckBoxes.Controls.Add(this.chkResetVolume, 0, 0);
			this.tlpCheckBoxes.Controls.Add(this.lblUpdating, 1, 1);
			this.tlpCheckBoxes.Controls.Add(this.lblResetVolume, 1, 0);
			this.tlpCheckBoxes.Name = "tlpCheckBoxes";
			// 
			// chkResetVolume
			// 
			resources.ApplyResources(this.chkResetVolume, "chkResetVolume");
			this.chkResetVolume.Name = "chkResetVolume";
			this.toolTip.SetToolTip(this.chkResetVolume, resources.GetString("chkResetVolume.ToolTip"));
			this.chkResetVolume.UseVisualStyleBackColor = true;
			// 
			// lblUpdating
			// 
			resources.ApplyResources(this.lblUpdating, "lblUpdating");
			this.lblUpdating.Name = "lblUpdating";
			// 
			// lblResetVolume
			// 
			resources.ApplyResources(this.lblResetVolume, "lblResetVolume");
			this.lblResetVolume.Name = "lblResetVolume";
			// 
			// nudMaxShow
			// 
			resources.ApplyResources(this.nudMaxShow, "nudMaxShow");
			this.nudMaxShow.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudMaxShow.Name = "nudMaxShow";
			// 
			// cmbSymbol
			// 
			this.cmbSymbol.FormattingEnabled = true;
			this.warningProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment"))));
			this.errorProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment1"))));
			resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
			this.cmbSymbol.Name = "cmbSymbol";
			this.cmbSymbol.SelectedIndexChanged += new System.EventHandler(this.cmbSymbol_SelectedIndexChanged);
			this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
			// 
			// cmbVirtualOrder
			// 
			this.cmbVirtualOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVirtualOrder.DropDownWidth = 220;
			resources.ApplyResources(this.cmbVirtualOrder, "cmbVirtualOrder");
			this.cmbVirtualOrder.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.cmbVirtualOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbVirtualOrder.IconAlignment"))));
			this.cmbVirtualOrder.Name = "cmbVirtualOrder";
			this.cmbVirtualOrder.SelectedIndexChanged += new System.EventHandler(this.cmbVirtualOrder_SelectedIndexChanged);
			// 
			// lblMaxShow
			// 
			resources.ApplyResources(this.lblMaxShow, "lblMaxShow");
			this.lblMaxShow.Name = "lblMaxShow";
			// 
			// lblVirtualOrder
			// 
			resources.ApplyResources(this.lblVirtualOrder, "lblVirtualOrder");
			this.lblVirtualOrder.Name = "lblVirtualOrder";
			// 
			// lblSymbol
			// 
			resources.ApplyResources(this.lblSymbol, "lblSymbol");
			this.lblSymbol.Name = "lblSymbol";
			// 
			// rbtBuy
			// 
			resources.ApplyResources(this.rbtBuy, "rbtBuy");
			this.rbtBuy.Name = "rbtBuy";
			this.rbtBuy.TabStop = true;
			this.rbtBuy.UseVisualStyleBackColor = false;
			this.rbtBuy.CheckedChanged += new System.EventHandler(this.rbtBuy_CheckedChanged);
			// 
			// btnBuy
			// 
			resources.ApplyResources(this.btnBuy, "btnBuy");
			this.btnBuy.Image = Properties.Resources.button_add;
			this.btnBuy.Name = "btnBuy";
			this.btnBuy.UseVisualStyleBackColor = true;
			this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
			// 
			// rbtSell
			// 
			resources.ApplyResources(this.rbtSell, "rbtSell");
			this.rbtSell.Name = "rbtSell";
			this.rbtSell.TabStop = true;
			this.rbtSell.UseVisualStyleBackColor = true;
			this.rbtSell.CheckedChanged += new System.EventHandler(this.rbtSell_CheckedChanged);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Image = Properties.Resources.button_cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnSell
			// 
			resources.ApplyResources(this.btnSell, "btnSell");
			this.btnSell.Image = Properties.Resources.button_subtract;
			this.btnSell.Name = "btnSell";
			this.btnSell.UseVisualStyleBackColor = true;
			this.btnSell.Click += new System.EventHandler(this.btnSell_Click);
			// 
			// btnReplace
			// 
			resources.ApplyResources(this.btnReplace, "btnReplace");
			this.btnReplace.Image = Properties.Resources.button_ok;
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.UseVisualStyleBackColor = true;
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// tlp
			// 
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.Controls.Add(this.tlpButtons, 0, 2);
			this.tlp.Controls.Add(this.pnlBackground, 0, 0);
			this.tlp.Controls.Add(this.svr, 0, 1);
			this.tlp.Name = "tlp";
			this.tlp.SizeChanged += new System.EventHandler(this.tlp_SizeChanged);
			// 
			// tlpButtons
			// 
			resources.ApplyResources(this.tlpButtons, "tlpButtons");
			this.tlpButtons.Controls.Add(this.btnBuy, 0, 0);
			this.tlpButtons.Controls.Add(this.rbtBuy, 1, 0);
			this.tlpButtons.Controls.Add(this.rbtSell, 2, 0);
			this.tlpButtons.Controls.Add(this.btnClose, 5, 0);
			this.tlpButtons.Controls.Add(this.btnSell, 3, 0);
			this.tlpButtons.Controls.Add(this.btnReplace, 4, 0);
			this.tlpButtons.Name = "tlpButtons";
			// 
			// svr
			// 
			this.svr.BackColor = System.Drawing.SystemColors.Info;
			resources.ApplyResources(this.svr, "svr");
			this.svr.Name = "svr";
			this.svr.RequestHighFreqyHeartbeats = false;
			this.svr.RequestMdFeedingIfAvailable = false;
			this.svr.SingleLine = false;
			this.svr.SyncControl = null;
			// 
			// warningProvider
			// 
			this.warningProvider.ContainerControl = this;
			resources.ApplyResources(this.warningProvider, "warningProvider");
			// 
			// FrmRealOrder
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.tlp);
			this.Name = "FrmRealOrder";
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.FrmRealOrder_Load);
			this.Shown += new System.EventHandler(this.FrmRealOrder_Shown);
			this.pnlBackground.ResumeLayout(false);
			this.pnlBackground.PerformLayout();
			this.tlpQtyAndPrice.ResumeLayout(false);
			this.tlpPrice.ResumeLayout(false);
			this.tlpPrice.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudOrderQty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).EndInit();
			this.tlpQty.ResumeLayout(false);
			this.tlpQty.PerformLayout();
			this.tlpCheckBoxes.ResumeLayout(false);
			this.tlpCheckBoxes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxShow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.tlp.ResumeLayout(false);
			this.tlp.PerformLayout();
			this.tlpButtons.ResumeLayout(false);
			this.tlpButtons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel pnlBackground;
		private System.Windows.Forms.ComboBox cmbSymbol;
		private System.Windows.Forms.Label lblVirtualOrder;
		private System.Windows.Forms.Label lblSymbol;
		private System.Windows.Forms.Label lblPrice;
		private System.Windows.Forms.Button btnBuy;
		private System.Windows.Forms.Button btnSell;
		private System.Windows.Forms.RadioButton rbtBuy;
		private System.Windows.Forms.RadioButton rbtSell;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Label lblAlreadyExecuted;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label lblUpdating;
		private System.Windows.Forms.Label lblMaxShow;
		private System.Windows.Forms.ErrorProvider warningProvider;
		private System.Windows.Forms.NumericUpDown nudPrice;
		private System.Windows.Forms.NumericUpDown nudOrderQty;
		private System.Windows.Forms.NumericUpDown nudMaxShow;
		private System.Windows.Forms.CheckBox chkResetVolume;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TableLayoutPanel tlpCheckBoxes;
		private System.Windows.Forms.Label lblResetVolume;
		private System.Windows.Forms.TableLayoutPanel tlpQtyAndPrice;
		private System.Windows.Forms.TableLayoutPanel tlpPrice;
		private System.Windows.Forms.Button btnPrice;
		private System.Windows.Forms.TableLayoutPanel tlpQty;
		private System.Windows.Forms.Button btnOrderQty;
		private System.Windows.Forms.Label lblOrderQty;
		private System.Windows.Forms.ComboBox cmbVirtualOrder;
		private StrategyValueRequest svr;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.TableLayoutPanel tlpButtons;
	}
}
