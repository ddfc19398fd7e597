namespace LorraLin.Interface.Core
{
	public partial class FrmOfflineSimulator : System.Windows.Forms.Form
	{
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOfflineSimulator));
            this.label4 = new System.Windows.Forms.Label();
            this.txtTimerInterval = new System.Windows.Forms.TextBox();
            this.chkLoopbackSentMessages = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudBvspTimeShift = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudBmfTimeShift = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpToday = new System.Windows.Forms.DateTimePicker();
            this.dtgPrices = new System.Windows.Forms.DataGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAsk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTrade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label12 = new System.Windows.Forms.Label();
            this.rbtStatusOk = new System.Windows.Forms.RadioButton();
            this.rbtStatusError = new System.Windows.Forms.RadioButton();
            this.rbtStatusUpdating = new System.Windows.Forms.RadioButton();
            this.cmbStatusModule = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtStatusDescription = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkLoopbackDelay = new System.Windows.Forms.CheckBox();
            this.chkIsRestricted = new System.Windows.Forms.CheckBox();
            this.btnCreatePreviewVo = new System.Windows.Forms.Button();
            this.chkShortlegOrders = new System.Windows.Forms.CheckBox();
            this.chkSendErrorRobotOrder = new System.Windows.Forms.CheckBox();
            this.chkSendCreatedRo = new System.Windows.Forms.CheckBox();
            this.btnCreateBiOrder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudBvspTimeShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBmfTimeShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgPrices)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Timer Interval:";
            // 
            // txtTimerInterval
            // 
            this.txtTimerInterval.Location = new System.Drawing.Point(206, 12);
            this.txtTimerInterval.Name = "txtTimerInterval";
            this.txtTimerInterval.Size = new System.Drawing.Size(85, 20);
            this.txtTimerInterval.TabIndex = 5;
            this.txtTimerInterval.Text = "1000";
            this.txtTimerInterval.TextChanged += new System.EventHandler(this.txtTimerInterval_TextChanged);
            // 
            // chkLoopbackSentMessages
            // 
            this.chkLoopbackSentMessages.AutoSize = true;
            this.chkLoopbackSentMessages.Checked = true;
            this.chkLoopbackSentMessages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLoopbackSentMessages.Location = new System.Drawing.Point(12, 138);
            this.chkLoopbackSentMessages.Name = "chkLoopbackSentMessages";
            this.chkLoopbackSentMessages.Size = new System.Drawing.Size(197, 17);
            this.chkLoopbackSentMessages.TabIndex = 10;
            this.chkLoopbackSentMessages.Text = "Loopback das mensagens enviadas";
            this.chkLoopbackSentMessages.UseVisualStyleBackColor = true;
            this.chkLoopbackSentMessages.CheckedChanged += new System.EventHandler(this.chkLoopbackSentMessages_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "BVSP time shift:";
            // 
            // nudBvspTimeShift
            // 
            this.nudBvspTimeShift.DecimalPlaces = 2;
            this.nudBvspTimeShift.Location = new System.Drawing.Point(206, 38);
            this.nudBvspTimeShift.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudBvspTimeShift.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudBvspTimeShift.Name = "nudBvspTimeShift";
            this.nudBvspTimeShift.Size = new System.Drawing.Size(85, 20);
            this.nudBvspTimeShift.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "BM&F time shift:";
            // 
            // nudBmfTimeShift
            // 
            this.nudBmfTimeShift.DecimalPlaces = 2;
            this.nudBmfTimeShift.Location = new System.Drawing.Point(206, 64);
            this.nudBmfTimeShift.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudBmfTimeShift.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.nudBmfTimeShift.Name = "nudBmfTimeShift";
            this.nudBmfTimeShift.Size = new System.Drawing.Size(85, 20);
            this.nudBmfTimeShift.TabIndex = 12;
            this.nudBmfTimeShift.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Simulation date:";
            // 
            // dtpToday
            // 
            this.dtpToday.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpToday.Location = new System.Drawing.Point(206, 90);
            this.dtpToday.Name = "dtpToday";
            this.dtpToday.Size = new System.Drawing.Size(85, 20);
            this.dtpToday.TabIndex = 13;
            this.dtpToday.ValueChanged += new System.EventHandler(this.dtpToday_ValueChanged);
            // 
            // dtgPrices
            // 
            this.dtgPrices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgPrices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colBid,
            this.colAsk,
            this.colTrade});
            this.dtgPrices.Location = new System.Drawing.Point(14, 249);
            this.dtgPrices.Name = "dtgPrices";
            this.dtgPrices.RowHeadersWidth = 15;
            this.dtgPrices.Size = new System.Drawing.Size(487, 119);
            this.dtgPrices.TabIndex = 14;
            this.dtgPrices.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgPrices_CellEndEdit);
            // 
            // colSymbol
            // 
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.HeaderText = "Ativo";
            this.colSymbol.Name = "colSymbol";
            // 
            // colBid
            // 
            this.colBid.DataPropertyName = "Bid";
            this.colBid.HeaderText = "Bid";
            this.colBid.Name = "colBid";
            // 
            // colAsk
            // 
            this.colAsk.DataPropertyName = "Ask";
            this.colAsk.HeaderText = "Ask";
            this.colAsk.Name = "colAsk";
            // 
            // colTrade
            // 
            this.colTrade.DataPropertyName = "Trade";
            this.colTrade.HeaderText = "Ult";
            this.colTrade.Name = "colTrade";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(129, 197);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 13);
            this.label12.TabIndex = 16;
            this.label12.Text = "Status";
            // 
            // rbtStatusOk
            // 
            this.rbtStatusOk.AutoSize = true;
            this.rbtStatusOk.Location = new System.Drawing.Point(132, 214);
            this.rbtStatusOk.Name = "rbtStatusOk";
            this.rbtStatusOk.Size = new System.Drawing.Size(39, 17);
            this.rbtStatusOk.TabIndex = 15;
            this.rbtStatusOk.TabStop = true;
            this.rbtStatusOk.Text = "Ok";
            this.rbtStatusOk.UseVisualStyleBackColor = true;
            this.rbtStatusOk.CheckedChanged += new System.EventHandler(this.rbtStatusOk_CheckedChanged);
            // 
            // rbtStatusError
            // 
            this.rbtStatusError.AutoSize = true;
            this.rbtStatusError.Location = new System.Drawing.Point(195, 214);
            this.rbtStatusError.Name = "rbtStatusError";
            this.rbtStatusError.Size = new System.Drawing.Size(47, 17);
            this.rbtStatusError.TabIndex = 15;
            this.rbtStatusError.TabStop = true;
            this.rbtStatusError.Text = "Error";
            this.rbtStatusError.UseVisualStyleBackColor = true;
            this.rbtStatusError.CheckedChanged += new System.EventHandler(this.rbtStatusError_CheckedChanged);
            // 
            // rbtStatusUpdating
            // 
            this.rbtStatusUpdating.AutoSize = true;
            this.rbtStatusUpdating.Location = new System.Drawing.Point(265, 214);
            this.rbtStatusUpdating.Name = "rbtStatusUpdating";
            this.rbtStatusUpdating.Size = new System.Drawing.Size(68, 17);
            this.rbtStatusUpdating.TabIndex = 15;
            this.rbtStatusUpdating.TabStop = true;
            this.rbtStatusUpdating.Text = "Updating";
            this.rbtStatusUpdating.UseVisualStyleBackColor = true;
            this.rbtStatusUpdating.CheckedChanged += new System.EventHandler(this.rbtStatusUpdating_CheckedChanged);
            // 
            // cmbStatusModule
            // 
            this.cmbStatusModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStatusModule.FormattingEnabled = true;
            this.cmbStatusModule.Location = new System.Drawing.Point(14, 213);
            this.cmbStatusModule.Name = "cmbStatusModule";
            this.cmbStatusModule.Size = new System.Drawing.Size(99, 21);
            this.cmbStatusModule.TabIndex = 17;
            this.cmbStatusModule.SelectedIndexChanged += new System.EventHandler(this.cmbStatusModule_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 197);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Module";
            // 
            // txtStatusDescription
            // 
            this.txtStatusDescription.Location = new System.Drawing.Point(354, 213);
            this.txtStatusDescription.Name = "txtStatusDescription";
            this.txtStatusDescription.Size = new System.Drawing.Size(148, 20);
            this.txtStatusDescription.TabIndex = 18;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(351, 197);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Message";
            // 
            // chkLoopbackDelay
            // 
            this.chkLoopbackDelay.AutoSize = true;
            this.chkLoopbackDelay.Checked = true;
            this.chkLoopbackDelay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLoopbackDelay.Location = new System.Drawing.Point(12, 161);
            this.chkLoopbackDelay.Name = "chkLoopbackDelay";
            this.chkLoopbackDelay.Size = new System.Drawing.Size(270, 17);
            this.chkLoopbackDelay.TabIndex = 10;
            this.chkLoopbackDelay.Text = "Delay no loopback (dificulta analise do StackTrace)";
            this.chkLoopbackDelay.UseVisualStyleBackColor = true;
            this.chkLoopbackDelay.CheckedChanged += new System.EventHandler(this.chkLoopbackDelay_CheckedChanged);
            // 
            // chkIsRestricted
            // 
            this.chkIsRestricted.AutoSize = true;
            this.chkIsRestricted.Location = new System.Drawing.Point(12, 116);
            this.chkIsRestricted.Name = "chkIsRestricted";
            this.chkIsRestricted.Size = new System.Drawing.Size(121, 17);
            this.chkIsRestricted.TabIndex = 10;
            this.chkIsRestricted.Text = "Restrição de contas";
            this.chkIsRestricted.UseVisualStyleBackColor = true;
            this.chkIsRestricted.CheckedChanged += new System.EventHandler(this.chkIsRestricted_CheckedChanged);
            // 
            // btnCreatePreviewVo
            // 
            this.btnCreatePreviewVo.Location = new System.Drawing.Point(335, 10);
            this.btnCreatePreviewVo.Name = "btnCreatePreviewVo";
            this.btnCreatePreviewVo.Size = new System.Drawing.Size(166, 23);
            this.btnCreatePreviewVo.TabIndex = 19;
            this.btnCreatePreviewVo.Text = "Create preview VO";
            this.btnCreatePreviewVo.UseVisualStyleBackColor = true;
            this.btnCreatePreviewVo.Click += new System.EventHandler(this.btnCreatePreviewVo_Click);
            // 
            // chkShortlegOrders
            // 
            this.chkShortlegOrders.AutoSize = true;
            this.chkShortlegOrders.Location = new System.Drawing.Point(335, 39);
            this.chkShortlegOrders.Name = "chkShortlegOrders";
            this.chkShortlegOrders.Size = new System.Drawing.Size(142, 17);
            this.chkShortlegOrders.TabIndex = 20;
            this.chkShortlegOrders.Text = "Generate shortleg orders";
            this.chkShortlegOrders.UseVisualStyleBackColor = true;
            // 
            // chkSendErrorRobotOrder
            // 
            this.chkSendErrorRobotOrder.AutoSize = true;
            this.chkSendErrorRobotOrder.Location = new System.Drawing.Point(335, 62);
            this.chkSendErrorRobotOrder.Name = "chkSendErrorRobotOrder";
            this.chkSendErrorRobotOrder.Size = new System.Drawing.Size(155, 17);
            this.chkSendErrorRobotOrder.TabIndex = 20;
            this.chkSendErrorRobotOrder.Text = "Generate Robot Order error";
            this.chkSendErrorRobotOrder.UseVisualStyleBackColor = true;
            // 
            // chkSendCreatedRo
            // 
            this.chkSendCreatedRo.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSendCreatedRo.Location = new System.Drawing.Point(335, 85);
            this.chkSendCreatedRo.Name = "chkSendCreatedRo";
            this.chkSendCreatedRo.Size = new System.Drawing.Size(167, 30);
            this.chkSendCreatedRo.TabIndex = 20;
            this.chkSendCreatedRo.Text = "Send created and not confirmed sent order";
            this.chkSendCreatedRo.UseVisualStyleBackColor = true;
            // 
            // btnCreateBiOrder
            // 
            this.btnCreateBiOrder.Location = new System.Drawing.Point(335, 121);
            this.btnCreateBiOrder.Name = "btnCreateBiOrder";
            this.btnCreateBiOrder.Size = new System.Drawing.Size(166, 23);
            this.btnCreateBiOrder.TabIndex = 19;
            this.btnCreateBiOrder.Text = "Create BI Ordder";
            this.btnCreateBiOrder.UseVisualStyleBackColor = true;
            this.btnCreateBiOrder.Click += new System.EventHandler(this.btnCreateBiOrder_Click);
            // 
            // FrmOfflineSimulator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 406);
            this.Controls.Add(this.chkSendCreatedRo);
            this.Controls.Add(this.chkSendErrorRobotOrder);
            this.Controls.Add(this.chkShortlegOrders);
            this.Controls.Add(this.btnCreateBiOrder);
            this.Controls.Add(this.btnCreatePreviewVo);
            this.Controls.Add(this.txtStatusDescription);
            this.Controls.Add(this.cmbStatusModule);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.rbtStatusUpdating);
            this.Controls.Add(this.rbtStatusError);
            this.Controls.Add(this.rbtStatusOk);
            this.Controls.Add(this.dtgPrices);
            this.Controls.Add(this.dtpToday);
            this.Controls.Add(this.nudBmfTimeShift);
            this.Controls.Add(this.nudBvspTimeShift);
            this.Controls.Add(this.chkLoopbackDelay);
            this.Controls.Add(this.chkIsRestricted);
            this.Controls.Add(this.chkLoopbackSentMessages);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtTimerInterval);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmOfflineSimulator";
            this.Text = "Simulação Offline";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmOfflineSimulator_FormClosing);
            this.Load += new System.EventHandler(this.FrmOfflineSimulator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudBvspTimeShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBmfTimeShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgPrices)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
