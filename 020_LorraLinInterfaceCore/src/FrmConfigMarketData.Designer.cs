namespace LorraLin.Interface.Core
{
	partial class FrmConfigMarketData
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigMarketData));
			this.chkDoubleCheckBooks = new System.Windows.Forms.CheckBox();
			this.nudDoubleCheckBooksInterval = new System.Windows.Forms.NumericUpDown();
			this.chkAutoUpdateNewFrmPositionPrices = new System.Windows.Forms.CheckBox();
			this.chkSaveMdLog = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkKeepHistoryBook = new System.Windows.Forms.CheckBox();
			this.lblDtgRowBackColor = new System.Windows.Forms.Label();
			this.lblDtgAltRowBackColor = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.chkRetrieveSvFromMdFeed = new System.Windows.Forms.CheckBox();
			this.lblBroker = new System.Windows.Forms.Label();
			this.lblLine = new System.Windows.Forms.Label();
			this.label33 = new System.Windows.Forms.Label();
			this.flpAccountDesc = new System.Windows.Forms.FlowLayoutPanel();
			this.lblBrokerNaming = new System.Windows.Forms.Label();
			this.rbtNameOnly = new System.Windows.Forms.RadioButton();
			this.rbtNameCode = new System.Windows.Forms.RadioButton();
			this.rbtCodeName = new System.Windows.Forms.RadioButton();
			this.rbtCodeOnly = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudDoubleCheckBooksInterval)).BeginInit();
			this.flpAccountDesc.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkDoubleCheckBooks
			// 
			resources.ApplyResources(this.chkDoubleCheckBooks, "chkDoubleCheckBooks");
			this.chkDoubleCheckBooks.AutoEllipsis = true;
			this.chkDoubleCheckBooks.Name = "chkDoubleCheckBooks";
			this.chkDoubleCheckBooks.UseVisualStyleBackColor = true;
			this.chkDoubleCheckBooks.CheckedChanged += new System.EventHandler(this.chkDoubleCheckBooks_CheckedChanged);
			// 
			// nudDoubleCheckBooksInterval
			// 
			resources.ApplyResources(this.nudDoubleCheckBooksInterval, "nudDoubleCheckBooksInterval");
			this.nudDoubleCheckBooksInterval.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudDoubleCheckBooksInterval.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudDoubleCheckBooksInterval.Name = "nudDoubleCheckBooksInterval";
			this.nudDoubleCheckBooksInterval.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nudDoubleCheckBooksInterval.ValueChanged += new System.EventHandler(this.nudDoubleCheckBooksInterval_ValueChanged);
			// 
			// chkAutoUpdateNewFrmPositionPrices
			// 
			resources.ApplyResources(this.chkAutoUpdateNewFrmPositionPrices, "chkAutoUpdateNewFrmPositionPrices");
			this.chkAutoUpdateNewFrmPositionPrices.AutoEllipsis = true;
			this.chkAutoUpdateNewFrmPositionPrices.Name = "chkAutoUpdateNewFrmPositionPrices";
			this.chkAutoUpdateNewFrmPositionPrices.UseVisualStyleBackColor = true;
			this.chkAutoUpdateNewFrmPositionPrices.CheckedChanged += new System.EventHandler(this.chkAutoUpdateNewFrmPositionPrices_CheckedChanged);
			// 
			// chkSaveMdLog
			// 
			resources.ApplyResources(this.chkSaveMdLog, "chkSaveMdLog");
			this.chkSaveMdLog.Name = "chkSaveMdLog";
			this.chkSaveMdLog.UseVisualStyleBackColor = true;
			this.chkSaveMdLog.CheckedChanged += new System.EventHandler(this.chkSaveMdLog_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// chkKeepHistoryBook
			// 
			resources.ApplyResources(this.chkKeepHistoryBook, "chkKeepHistoryBook");
			this.chkKeepHistoryBook.Name = "chkKeepHistoryBook";
			this.chkKeepHistoryBook.UseVisualStyleBackColor = true;
			this.chkKeepHistoryBook.CheckedChanged += new System.EventHandler(this.chkKeepHistoryBook_CheckedChanged);
			// 
			// lblDtgRowBackColor
			// 
			resources.ApplyResources(this.lblDtgRowBackColor, "lblDtgRowBackColor");
			this.lblDtgRowBackColor.BackColor = System.Drawing.Color.RoyalBlue;
			this.lblDtgRowBackColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDtgRowBackColor.Name = "lblDtgRowBackColor";
			this.lblDtgRowBackColor.Click += new System.EventHandler(this.lblDtgRowBackColor_Click);
			// 
			// lblDtgAltRowBackColor
			// 
			resources.ApplyResources(this.lblDtgAltRowBackColor, "lblDtgAltRowBackColor");
			this.lblDtgAltRowBackColor.BackColor = System.Drawing.Color.Firebrick;
			this.lblDtgAltRowBackColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDtgAltRowBackColor.Name = "lblDtgAltRowBackColor";
			this.lblDtgAltRowBackColor.Click += new System.EventHandler(this.lblDtgAltRowBackColor_Click);
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.AutoEllipsis = true;
			this.label9.Name = "label9";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// chkRetrieveSvFromMdFeed
			// 
			resources.ApplyResources(this.chkRetrieveSvFromMdFeed, "chkRetrieveSvFromMdFeed");
			this.chkRetrieveSvFromMdFeed.AutoEllipsis = true;
			this.chkRetrieveSvFromMdFeed.Name = "chkRetrieveSvFromMdFeed";
			this.chkRetrieveSvFromMdFeed.UseVisualStyleBackColor = true;
			this.chkRetrieveSvFromMdFeed.CheckedChanged += new System.EventHandler(this.chkRetrieveSvFromMdFeed_CheckedChanged);
			// 
			// lblBroker
			// 
			resources.ApplyResources(this.lblBroker, "lblBroker");
			this.lblBroker.Name = "lblBroker";
			// 
			// lblLine
			// 
			resources.ApplyResources(this.lblLine, "lblLine");
			this.lblLine.BackColor = System.Drawing.Color.Silver;
			this.lblLine.Name = "lblLine";
			// 
			// label33
			// 
			resources.ApplyResources(this.label33, "label33");
			this.label33.Name = "label33";
			// 
			// flpAccountDesc
			// 
			resources.ApplyResources(this.flpAccountDesc, "flpAccountDesc");
			this.flpAccountDesc.Controls.Add(this.lblBrokerNaming);
			this.flpAccountDesc.Controls.Add(this.rbtNameOnly);
			this.flpAccountDesc.Controls.Add(this.rbtNameCode);
			this.flpAccountDesc.Controls.Add(this.rbtCodeName);
			this.flpAccountDesc.Controls.Add(this.rbtCodeOnly);
			this.flpAccountDesc.Name = "flpAccountDesc";
			// 
			// lblBrokerNaming
			// 
			resources.ApplyResources(this.lblBrokerNaming, "lblBrokerNaming");
			this.flpAccountDesc.SetFlowBreak(this.lblBrokerNaming, true);
			this.lblBrokerNaming.Name = "lblBrokerNaming";
			// 
			// rbtNameOnly
			// 
			resources.ApplyResources(this.rbtNameOnly, "rbtNameOnly");
			this.rbtNameOnly.Name = "rbtNameOnly";
			this.rbtNameOnly.UseVisualStyleBackColor = true;
			this.rbtNameOnly.CheckedChanged += new System.EventHandler(this.rbtNameOnly_CheckedChanged);
			// 
			// rbtNameCode
			// 
			resources.ApplyResources(this.rbtNameCode, "rbtNameCode");
			this.rbtNameCode.Name = "rbtNameCode";
			this.rbtNameCode.UseVisualStyleBackColor = true;
			this.rbtNameCode.CheckedChanged += new System.EventHandler(this.rbtNameCode_CheckedChanged);
			// 
			// rbtCodeName
			// 
			resources.ApplyResources(this.rbtCodeName, "rbtCodeName");
			this.rbtCodeName.Name = "rbtCodeName";
			this.rbtCodeName.UseVisualStyleBackColor = true;
			this.rbtCodeName.CheckedChanged += new System.EventHandler(this.rbtCodeName_CheckedChanged);
			// 
			// rbtCodeOnly
			// 
			resources.ApplyResources(this.rbtCodeOnly, "rbtCodeOnly");
			this.rbtCodeOnly.Name = "rbtCodeOnly";
			this.rbtCodeOnly.UseVisualStyleBackColor = true;
			this.rbtCodeOnly.CheckedChanged += new System.EventHandler(this.rbtCodeOnly_CheckedChanged);
			// 
			// FrmConfigMarketData
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.flpAccountDesc);
			this.Controls.Add(this.label33);
			this.Controls.Add(this.lblBroker);
			this.Controls.Add(this.lblLine);
			this.Controls.Add(this.lblDtgRowBackColor);
			this.Controls.Add(this.lblDtgAltRowBackColor);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.chkKeepHistoryBook);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkSaveMdLog);
			this.Controls.Add(this.nudDoubleCheckBooksInterval);
			this.Controls.Add(this.chkRetrieveSvFromMdFeed);
			this.Controls.Add(this.chkAutoUpdateNewFrmPositionPrices);
			this.Controls.Add(this.chkDoubleCheckBooks);
			this.Name = "FrmConfigMarketData";
			((System.ComponentModel.ISupportInitialize)(this.nudDoubleCheckBooksInterval)).EndInit();
			this.flpAccountDesc.ResumeLayout(false);
			this.flpAccountDesc.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox chkDoubleCheckBooks;
		private System.Windows.Forms.NumericUpDown nudDoubleCheckBooksInterval;
		private System.Windows.Forms.CheckBox chkAutoUpdateNewFrmPositionPrices;
		private System.Windows.Forms.CheckBox chkSaveMdLog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkKeepHistoryBook;
		private System.Windows.Forms.Label lblDtgRowBackColor;
		private System.Windows.Forms.Label lblDtgAltRowBackColor;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chkRetrieveSvFromMdFeed;
		private System.Windows.Forms.Label lblBroker;
		private System.Windows.Forms.Label lblLine;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.FlowLayoutPanel flpAccountDesc;
		private System.Windows.Forms.Label lblBrokerNaming;
		private System.Windows.Forms.RadioButton rbtNameOnly;
		private System.Windows.Forms.RadioButton rbtNameCode;
		private System.Windows.Forms.RadioButton rbtCodeName;
		private System.Windows.Forms.RadioButton rbtCodeOnly;
	}
}
