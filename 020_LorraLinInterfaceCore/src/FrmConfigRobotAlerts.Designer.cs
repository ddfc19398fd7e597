namespace LorraLin.Interface.Core
{
	partial class FrmConfigRobotAlerts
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigRobotAlerts));
			this.txtTicketIntoCoefficientWarningPercentage = new System.Windows.Forms.TextBox();
			this.txtTicketOutOfCoefficientWarningPercentage = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudCashQtyAlertValue0 = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nudCashQtyAlertValue1 = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.nudCashQtyAlertValue2 = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.nudCashQtyAlertValue3 = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.flpAlertColor4 = new System.Windows.Forms.FlowLayoutPanel();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.nudBvspQtyFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.nudBvspQtyFatFingerWarn = new System.Windows.Forms.NumericUpDown();
			this.tlpFatFingers = new System.Windows.Forms.TableLayoutPanel();
			this.nudBmfIndQtyFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.nudBmfIndQtyFatFingerWarn = new System.Windows.Forms.NumericUpDown();
			this.label41 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.nudBmfQtyFatFingerWarn = new System.Windows.Forms.NumericUpDown();
			this.nudBmfQtyFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.label32 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.nudBvspCashQtyFatFingerWarn = new System.Windows.Forms.NumericUpDown();
			this.nudBmfCashQtyFatFingerWarn = new System.Windows.Forms.NumericUpDown();
			this.nudBvspCashQtyFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.nudBmfCashQtyFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.chkBmfCashQtyFatFinger = new System.Windows.Forms.CheckBox();
			this.lblFeeFatFinger = new System.Windows.Forms.Label();
			this.nudFeeFatFingerError = new System.Windows.Forms.NumericUpDown();
			this.indexQty = new System.Windows.Forms.Label();
			this.chkTicketCrossValidateFatFingerCashQtyFromQty = new System.Windows.Forms.CheckBox();
			this.pnlFatFingers = new System.Windows.Forms.Panel();
			this.chkFatFingerBlockOnError = new System.Windows.Forms.CheckBox();
			this.chkFatFingerEnabled = new System.Windows.Forms.CheckBox();
			this.label33 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.nudPercentCoefAlert3 = new System.Windows.Forms.NumericUpDown();
			this.label28 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.nudPercentCoefAlert2 = new System.Windows.Forms.NumericUpDown();
			this.label30 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.nudPercentCoefAlert1 = new System.Windows.Forms.NumericUpDown();
			this.label34 = new System.Windows.Forms.Label();
			this.label37 = new System.Windows.Forms.Label();
			this.label38 = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label39 = new System.Windows.Forms.Label();
			this.label40 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkKeepEqualQtySpread = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue3)).BeginInit();
			this.flpAlertColor4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspQtyFatFingerError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspQtyFatFingerWarn)).BeginInit();
			this.tlpFatFingers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfIndQtyFatFingerError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfIndQtyFatFingerWarn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfQtyFatFingerWarn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfQtyFatFingerError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspCashQtyFatFingerWarn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfCashQtyFatFingerWarn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspCashQtyFatFingerError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfCashQtyFatFingerError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFeeFatFingerError)).BeginInit();
			this.pnlFatFingers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtTicketIntoCoefficientWarningPercentage
			// 
			resources.ApplyResources(this.txtTicketIntoCoefficientWarningPercentage, "txtTicketIntoCoefficientWarningPercentage");
			this.txtTicketIntoCoefficientWarningPercentage.Name = "txtTicketIntoCoefficientWarningPercentage";
			this.txtTicketIntoCoefficientWarningPercentage.TextChanged += new System.EventHandler(this.txtTicketIntoCoefficientWarningPercentage_TextChanged);
			// 
			// txtTicketOutOfCoefficientWarningPercentage
			// 
			resources.ApplyResources(this.txtTicketOutOfCoefficientWarningPercentage, "txtTicketOutOfCoefficientWarningPercentage");
			this.txtTicketOutOfCoefficientWarningPercentage.Name = "txtTicketOutOfCoefficientWarningPercentage";
			this.txtTicketOutOfCoefficientWarningPercentage.TextChanged += new System.EventHandler(this.txtTicketOutOfCoefficientWarningPercentage_TextChanged);
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.Silver;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// nudCashQtyAlertValue0
			// 
			resources.ApplyResources(this.nudCashQtyAlertValue0, "nudCashQtyAlertValue0");
			this.nudCashQtyAlertValue0.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudCashQtyAlertValue0.Name = "nudCashQtyAlertValue0";
			this.nudCashQtyAlertValue0.ValueChanged += new System.EventHandler(this.nudCashQtyAlertValue0_ValueChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.Gray;
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// nudCashQtyAlertValue1
			// 
			resources.ApplyResources(this.nudCashQtyAlertValue1, "nudCashQtyAlertValue1");
			this.nudCashQtyAlertValue1.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudCashQtyAlertValue1.Name = "nudCashQtyAlertValue1";
			this.nudCashQtyAlertValue1.ValueChanged += new System.EventHandler(this.nudCashQtyAlertValue1_ValueChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// nudCashQtyAlertValue2
			// 
			resources.ApplyResources(this.nudCashQtyAlertValue2, "nudCashQtyAlertValue2");
			this.nudCashQtyAlertValue2.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudCashQtyAlertValue2.Name = "nudCashQtyAlertValue2";
			this.nudCashQtyAlertValue2.ValueChanged += new System.EventHandler(this.nudCashQtyAlertValue2_ValueChanged);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.ForeColor = System.Drawing.Color.OrangeRed;
			this.label10.Name = "label10";
			// 
			// nudCashQtyAlertValue3
			// 
			resources.ApplyResources(this.nudCashQtyAlertValue3, "nudCashQtyAlertValue3");
			this.nudCashQtyAlertValue3.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudCashQtyAlertValue3.Name = "nudCashQtyAlertValue3";
			this.nudCashQtyAlertValue3.ValueChanged += new System.EventHandler(this.nudCashQtyAlertValue3_ValueChanged);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.ForeColor = System.Drawing.Color.OrangeRed;
			this.label16.Name = "label16";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// flpAlertColor4
			// 
			resources.ApplyResources(this.flpAlertColor4, "flpAlertColor4");
			this.flpAlertColor4.Controls.Add(this.label16);
			this.flpAlertColor4.Controls.Add(this.label17);
			this.flpAlertColor4.Name = "flpAlertColor4";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.BackColor = System.Drawing.Color.Silver;
			this.label18.Name = "label18";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// nudBvspQtyFatFingerError
			// 
			resources.ApplyResources(this.nudBvspQtyFatFingerError, "nudBvspQtyFatFingerError");
			this.nudBvspQtyFatFingerError.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBvspQtyFatFingerError.Name = "nudBvspQtyFatFingerError";
			this.nudBvspQtyFatFingerError.ValueChanged += new System.EventHandler(this.nudBvspQtyFatFingerError_ValueChanged);
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// nudBvspQtyFatFingerWarn
			// 
			resources.ApplyResources(this.nudBvspQtyFatFingerWarn, "nudBvspQtyFatFingerWarn");
			this.nudBvspQtyFatFingerWarn.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBvspQtyFatFingerWarn.Name = "nudBvspQtyFatFingerWarn";
			this.nudBvspQtyFatFingerWarn.ValueChanged += new System.EventHandler(this.nudBvspQtyFatFingerWarn_ValueChanged);
			// 
			// tlpFatFingers
			// 
			resources.ApplyResources(this.tlpFatFingers, "tlpFatFingers");
			this.tlpFatFingers.Controls.Add(this.nudBmfIndQtyFatFingerError, 3, 3);
			this.tlpFatFingers.Controls.Add(this.nudBmfIndQtyFatFingerWarn, 2, 3);
			this.tlpFatFingers.Controls.Add(this.label41, 1, 3);
			this.tlpFatFingers.Controls.Add(this.label22, 3, 0);
			this.tlpFatFingers.Controls.Add(this.nudBvspQtyFatFingerError, 3, 1);
			this.tlpFatFingers.Controls.Add(this.label23, 2, 0);
			this.tlpFatFingers.Controls.Add(this.nudBvspQtyFatFingerWarn, 2, 1);
			this.tlpFatFingers.Controls.Add(this.label21, 0, 4);
			this.tlpFatFingers.Controls.Add(this.label24, 1, 1);
			this.tlpFatFingers.Controls.Add(this.nudBmfQtyFatFingerWarn, 2, 2);
			this.tlpFatFingers.Controls.Add(this.nudBmfQtyFatFingerError, 3, 2);
			this.tlpFatFingers.Controls.Add(this.label32, 1, 4);
			this.tlpFatFingers.Controls.Add(this.label25, 1, 2);
			this.tlpFatFingers.Controls.Add(this.nudBvspCashQtyFatFingerWarn, 2, 4);
			this.tlpFatFingers.Controls.Add(this.nudBmfCashQtyFatFingerWarn, 2, 5);
			this.tlpFatFingers.Controls.Add(this.nudBvspCashQtyFatFingerError, 3, 4);
			this.tlpFatFingers.Controls.Add(this.nudBmfCashQtyFatFingerError, 3, 5);
			this.tlpFatFingers.Controls.Add(this.label20, 0, 1);
			this.tlpFatFingers.Controls.Add(this.chkBmfCashQtyFatFinger, 1, 5);
			this.tlpFatFingers.Controls.Add(this.lblFeeFatFinger, 0, 6);
			this.tlpFatFingers.Controls.Add(this.nudFeeFatFingerError, 3, 6);
			this.tlpFatFingers.Controls.Add(this.indexQty, 0, 3);
			this.tlpFatFingers.Name = "tlpFatFingers";
			// 
			// nudBmfIndQtyFatFingerError
			// 
			resources.ApplyResources(this.nudBmfIndQtyFatFingerError, "nudBmfIndQtyFatFingerError");
			this.nudBmfIndQtyFatFingerError.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfIndQtyFatFingerError.Name = "nudBmfIndQtyFatFingerError";
			this.nudBmfIndQtyFatFingerError.ValueChanged += new System.EventHandler(this.nudBmfIndQtyFatFingerError_ValueChanged);
			// 
			// nudBmfIndQtyFatFingerWarn
			// 
			resources.ApplyResources(this.nudBmfIndQtyFatFingerWarn, "nudBmfIndQtyFatFingerWarn");
			this.nudBmfIndQtyFatFingerWarn.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfIndQtyFatFingerWarn.Name = "nudBmfIndQtyFatFingerWarn";
			this.nudBmfIndQtyFatFingerWarn.ValueChanged += new System.EventHandler(this.nudBmfIndQtyFatFingerWarn_ValueChanged);
			// 
			// label41
			// 
			resources.ApplyResources(this.label41, "label41");
			this.label41.Name = "label41";
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// nudBmfQtyFatFingerWarn
			// 
			resources.ApplyResources(this.nudBmfQtyFatFingerWarn, "nudBmfQtyFatFingerWarn");
			this.nudBmfQtyFatFingerWarn.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfQtyFatFingerWarn.Name = "nudBmfQtyFatFingerWarn";
			this.nudBmfQtyFatFingerWarn.ValueChanged += new System.EventHandler(this.nudBmfQtyFatFingerWarn_ValueChanged);
			// 
			// nudBmfQtyFatFingerError
			// 
			resources.ApplyResources(this.nudBmfQtyFatFingerError, "nudBmfQtyFatFingerError");
			this.nudBmfQtyFatFingerError.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfQtyFatFingerError.Name = "nudBmfQtyFatFingerError";
			this.nudBmfQtyFatFingerError.ValueChanged += new System.EventHandler(this.nudBmfQtyFatFingerError_ValueChanged);
			// 
			// label32
			// 
			resources.ApplyResources(this.label32, "label32");
			this.label32.Name = "label32";
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// nudBvspCashQtyFatFingerWarn
			// 
			resources.ApplyResources(this.nudBvspCashQtyFatFingerWarn, "nudBvspCashQtyFatFingerWarn");
			this.nudBvspCashQtyFatFingerWarn.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBvspCashQtyFatFingerWarn.Name = "nudBvspCashQtyFatFingerWarn";
			this.nudBvspCashQtyFatFingerWarn.ValueChanged += new System.EventHandler(this.nudBvspCashQtyFatFingerWarn_ValueChanged);
			// 
			// nudBmfCashQtyFatFingerWarn
			// 
			resources.ApplyResources(this.nudBmfCashQtyFatFingerWarn, "nudBmfCashQtyFatFingerWarn");
			this.nudBmfCashQtyFatFingerWarn.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfCashQtyFatFingerWarn.Name = "nudBmfCashQtyFatFingerWarn";
			this.nudBmfCashQtyFatFingerWarn.ValueChanged += new System.EventHandler(this.nudBmfCashQtyFatFingerWarn_ValueChanged);
			// 
			// nudBvspCashQtyFatFingerError
			// 
			resources.ApplyResources(this.nudBvspCashQtyFatFingerError, "nudBvspCashQtyFatFingerError");
			this.nudBvspCashQtyFatFingerError.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBvspCashQtyFatFingerError.Name = "nudBvspCashQtyFatFingerError";
			this.nudBvspCashQtyFatFingerError.ValueChanged += new System.EventHandler(this.nudBvspCashQtyFatFingerError_ValueChanged);
			// 
			// nudBmfCashQtyFatFingerError
			// 
			resources.ApplyResources(this.nudBmfCashQtyFatFingerError, "nudBmfCashQtyFatFingerError");
			this.nudBmfCashQtyFatFingerError.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudBmfCashQtyFatFingerError.Name = "nudBmfCashQtyFatFingerError";
			this.nudBmfCashQtyFatFingerError.ValueChanged += new System.EventHandler(this.nudBmfCashQtyFatFingerError_ValueChanged);
			// 
			// chkBmfCashQtyFatFinger
			// 
			resources.ApplyResources(this.chkBmfCashQtyFatFinger, "chkBmfCashQtyFatFinger");
			this.chkBmfCashQtyFatFinger.Name = "chkBmfCashQtyFatFinger";
			this.chkBmfCashQtyFatFinger.UseVisualStyleBackColor = true;
			this.chkBmfCashQtyFatFinger.CheckedChanged += new System.EventHandler(this.chkBmfCashQtyFatFinger_CheckedChanged);
			// 
			// lblFeeFatFinger
			// 
			resources.ApplyResources(this.lblFeeFatFinger, "lblFeeFatFinger");
			this.lblFeeFatFinger.Name = "lblFeeFatFinger";
			// 
			// nudFeeFatFingerError
			// 
			resources.ApplyResources(this.nudFeeFatFingerError, "nudFeeFatFingerError");
			this.nudFeeFatFingerError.Name = "nudFeeFatFingerError";
			this.nudFeeFatFingerError.ValueChanged += new System.EventHandler(this.nudFeeFatFingerError_ValueChanged);
			// 
			// indexQty
			// 
			resources.ApplyResources(this.indexQty, "indexQty");
			this.indexQty.Name = "indexQty";
			// 
			// chkTicketCrossValidateFatFingerCashQtyFromQty
			// 
			resources.ApplyResources(this.chkTicketCrossValidateFatFingerCashQtyFromQty, "chkTicketCrossValidateFatFingerCashQtyFromQty");
			this.chkTicketCrossValidateFatFingerCashQtyFromQty.Name = "chkTicketCrossValidateFatFingerCashQtyFromQty";
			this.chkTicketCrossValidateFatFingerCashQtyFromQty.UseVisualStyleBackColor = true;
			this.chkTicketCrossValidateFatFingerCashQtyFromQty.CheckedChanged += new System.EventHandler(this.chkTicketCrossValidateFatFingerCashQtyFromQty_CheckedChanged);
			// 
			// pnlFatFingers
			// 
			resources.ApplyResources(this.pnlFatFingers, "pnlFatFingers");
			this.pnlFatFingers.Controls.Add(this.chkTicketCrossValidateFatFingerCashQtyFromQty);
			this.pnlFatFingers.Controls.Add(this.chkFatFingerBlockOnError);
			this.pnlFatFingers.Controls.Add(this.tlpFatFingers);
			this.pnlFatFingers.Controls.Add(this.chkFatFingerEnabled);
			this.pnlFatFingers.Name = "pnlFatFingers";
			// 
			// chkFatFingerBlockOnError
			// 
			resources.ApplyResources(this.chkFatFingerBlockOnError, "chkFatFingerBlockOnError");
			this.chkFatFingerBlockOnError.Name = "chkFatFingerBlockOnError";
			this.chkFatFingerBlockOnError.UseVisualStyleBackColor = true;
			this.chkFatFingerBlockOnError.CheckedChanged += new System.EventHandler(this.chkFatFingerBlockOnError_CheckedChanged);
			// 
			// chkFatFingerEnabled
			// 
			resources.ApplyResources(this.chkFatFingerEnabled, "chkFatFingerEnabled");
			this.chkFatFingerEnabled.Name = "chkFatFingerEnabled";
			this.chkFatFingerEnabled.UseVisualStyleBackColor = true;
			this.chkFatFingerEnabled.CheckedChanged += new System.EventHandler(this.chkFatFingerEnabled_CheckedChanged);
			// 
			// label33
			// 
			resources.ApplyResources(this.label33, "label33");
			this.label33.BackColor = System.Drawing.Color.Silver;
			this.label33.Name = "label33";
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.label26.ForeColor = System.Drawing.Color.OrangeRed;
			this.label26.Name = "label26";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// nudPercentCoefAlert3
			// 
			resources.ApplyResources(this.nudPercentCoefAlert3, "nudPercentCoefAlert3");
			this.nudPercentCoefAlert3.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudPercentCoefAlert3.Name = "nudPercentCoefAlert3";
			this.nudPercentCoefAlert3.ValueChanged += new System.EventHandler(this.nudPercentCoefAlert3_ValueChanged);
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.label28.Name = "label28";
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// nudPercentCoefAlert2
			// 
			resources.ApplyResources(this.nudPercentCoefAlert2, "nudPercentCoefAlert2");
			this.nudPercentCoefAlert2.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudPercentCoefAlert2.Name = "nudPercentCoefAlert2";
			this.nudPercentCoefAlert2.ValueChanged += new System.EventHandler(this.nudPercentCoefAlert2_ValueChanged);
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.ForeColor = System.Drawing.Color.Gray;
			this.label31.Name = "label31";
			// 
			// nudPercentCoefAlert1
			// 
			resources.ApplyResources(this.nudPercentCoefAlert1, "nudPercentCoefAlert1");
			this.nudPercentCoefAlert1.Maximum = new decimal(new int[] {
			-1530494976,
			232830,
			0,
			0
			});
			this.nudPercentCoefAlert1.Name = "nudPercentCoefAlert1";
			this.nudPercentCoefAlert1.ValueChanged += new System.EventHandler(this.nudPercentCoefAlert1_ValueChanged);
			// 
			// label34
			// 
			resources.ApplyResources(this.label34, "label34");
			this.label34.Name = "label34";
			// 
			// label37
			// 
			resources.ApplyResources(this.label37, "label37");
			this.label37.Name = "label37";
			// 
			// label38
			// 
			resources.ApplyResources(this.label38, "label38");
			this.label38.BackColor = System.Drawing.Color.Silver;
			this.label38.Name = "label38";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label39);
			this.flowLayoutPanel1.Controls.Add(this.label40);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// label39
			// 
			resources.ApplyResources(this.label39, "label39");
			this.label39.ForeColor = System.Drawing.Color.OrangeRed;
			this.label39.Name = "label39";
			// 
			// label40
			// 
			resources.ApplyResources(this.label40, "label40");
			this.label40.Name = "label40";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.chkKeepEqualQtySpread);
			this.panel1.Controls.Add(this.pnlFatFingers);
			this.panel1.Controls.Add(this.label26);
			this.panel1.Controls.Add(this.label18);
			this.panel1.Controls.Add(this.label27);
			this.panel1.Controls.Add(this.label33);
			this.panel1.Controls.Add(this.nudPercentCoefAlert3);
			this.panel1.Controls.Add(this.label19);
			this.panel1.Controls.Add(this.label28);
			this.panel1.Controls.Add(this.label13);
			this.panel1.Controls.Add(this.label29);
			this.panel1.Controls.Add(this.label14);
			this.panel1.Controls.Add(this.nudPercentCoefAlert2);
			this.panel1.Controls.Add(this.txtTicketOutOfCoefficientWarningPercentage);
			this.panel1.Controls.Add(this.label30);
			this.panel1.Controls.Add(this.txtTicketIntoCoefficientWarningPercentage);
			this.panel1.Controls.Add(this.label31);
			this.panel1.Controls.Add(this.label12);
			this.panel1.Controls.Add(this.nudPercentCoefAlert1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label34);
			this.panel1.Controls.Add(this.flpAlertColor4);
			this.panel1.Controls.Add(this.label37);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label38);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.flowLayoutPanel1);
			this.panel1.Controls.Add(this.nudCashQtyAlertValue0);
			this.panel1.Controls.Add(this.label10);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label15);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.nudCashQtyAlertValue3);
			this.panel1.Controls.Add(this.nudCashQtyAlertValue1);
			this.panel1.Controls.Add(this.label11);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.label8);
			this.panel1.Controls.Add(this.nudCashQtyAlertValue2);
			this.panel1.Name = "panel1";
			// 
			// chkKeepEqualQtySpread
			// 
			resources.ApplyResources(this.chkKeepEqualQtySpread, "chkKeepEqualQtySpread");
			this.chkKeepEqualQtySpread.Name = "chkKeepEqualQtySpread";
			this.chkKeepEqualQtySpread.UseVisualStyleBackColor = true;
			this.chkKeepEqualQtySpread.CheckedChanged += new System.EventHandler(this.chkKeepEqualQtySpread_CheckedChanged);
			// 
			// FrmConfigRobotAlerts
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Name = "FrmConfigRobotAlerts";
			this.Load += new System.EventHandler(this.FrmConfigRobotAlerts_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCashQtyAlertValue3)).EndInit();
			this.flpAlertColor4.ResumeLayout(false);
			this.flpAlertColor4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspQtyFatFingerError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspQtyFatFingerWarn)).EndInit();
			this.tlpFatFingers.ResumeLayout(false);
			this.tlpFatFingers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfIndQtyFatFingerError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfIndQtyFatFingerWarn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfQtyFatFingerWarn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfQtyFatFingerError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspCashQtyFatFingerWarn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfCashQtyFatFingerWarn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBvspCashQtyFatFingerError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBmfCashQtyFatFingerError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFeeFatFingerError)).EndInit();
			this.pnlFatFingers.ResumeLayout(false);
			this.pnlFatFingers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentCoefAlert1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.TextBox txtTicketIntoCoefficientWarningPercentage;
		private System.Windows.Forms.TextBox txtTicketOutOfCoefficientWarningPercentage;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudCashQtyAlertValue0;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudCashQtyAlertValue1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown nudCashQtyAlertValue2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown nudCashQtyAlertValue3;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.FlowLayoutPanel flpAlertColor4;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.NumericUpDown nudBvspQtyFatFingerError;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.NumericUpDown nudBvspQtyFatFingerWarn;
		private System.Windows.Forms.TableLayoutPanel tlpFatFingers;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.NumericUpDown nudBmfQtyFatFingerWarn;
		private System.Windows.Forms.NumericUpDown nudBmfQtyFatFingerError;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.NumericUpDown nudBvspCashQtyFatFingerWarn;
		private System.Windows.Forms.NumericUpDown nudBmfCashQtyFatFingerWarn;
		private System.Windows.Forms.NumericUpDown nudBvspCashQtyFatFingerError;
		private System.Windows.Forms.NumericUpDown nudBmfCashQtyFatFingerError;
		private System.Windows.Forms.CheckBox chkTicketCrossValidateFatFingerCashQtyFromQty;
		private System.Windows.Forms.Panel pnlFatFingers;
		private System.Windows.Forms.CheckBox chkBmfCashQtyFatFinger;
		private System.Windows.Forms.CheckBox chkFatFingerBlockOnError;
		private System.Windows.Forms.CheckBox chkFatFingerEnabled;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label lblFeeFatFinger;
		private System.Windows.Forms.NumericUpDown nudFeeFatFingerError;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.NumericUpDown nudPercentCoefAlert3;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.NumericUpDown nudPercentCoefAlert2;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.NumericUpDown nudPercentCoefAlert1;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.NumericUpDown nudBmfIndQtyFatFingerError;
		private System.Windows.Forms.NumericUpDown nudBmfIndQtyFatFingerWarn;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label indexQty;
		private System.Windows.Forms.CheckBox chkKeepEqualQtySpread;
	}
}
