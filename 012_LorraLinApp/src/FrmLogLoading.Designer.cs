using System;
using System.Windows.Forms;

namespace LorraLin.App
{
    partial class FrmLogLoading
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.dtpSpeedUpUntil = new System.Windows.Forms.DateTimePicker();
            this.nudTimeAccel = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lblSpeedTitle = new System.Windows.Forms.Label();
            this.lblLastData = new System.Windows.Forms.Label();
            this.lblNumLoadedItems = new System.Windows.Forms.Label();
            this.lblLoadedSize = new System.Windows.Forms.Label();
            this.lblLoadedTime = new System.Windows.Forms.Label();
            this.lblLastDataTitle = new System.Windows.Forms.Label();
            this.lblNumLoadedItemsTitle = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAccel)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(10, 209);
            this.progressBar.Maximum = 1000;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(342, 23);
            this.progressBar.TabIndex = 0;
            // 
            // dtpSpeedUpUntil
            // 
            this.dtpSpeedUpUntil.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSpeedUpUntil.Location = new System.Drawing.Point(140, 48);
            this.dtpSpeedUpUntil.Name = "dtpSpeedUpUntil";
            this.dtpSpeedUpUntil.Size = new System.Drawing.Size(115, 20);
            this.dtpSpeedUpUntil.TabIndex = 1;
            this.dtpSpeedUpUntil.Value = new System.DateTime(2010, 8, 20, 8, 0, 0, 0);
            this.dtpSpeedUpUntil.ValueChanged += new System.EventHandler(this.dtpSpeedUpUntil_ValueChanged);
            // 
            // nudTimeAccel
            // 
            this.nudTimeAccel.DecimalPlaces = 4;
            this.nudTimeAccel.Location = new System.Drawing.Point(140, 18);
            this.nudTimeAccel.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudTimeAccel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudTimeAccel.Name = "nudTimeAccel";
            this.nudTimeAccel.Size = new System.Drawing.Size(115, 20);
            this.nudTimeAccel.TabIndex = 2;
            this.nudTimeAccel.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTimeAccel.ValueChanged += new System.EventHandler(this.nudSimulationSpeed_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Speed up until (GMT)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Simulation speed";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblSpeed);
            this.panel1.Controls.Add(this.lblSpeedTitle);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.dtpSpeedUpUntil);
            this.panel1.Controls.Add(this.lblLastData);
            this.panel1.Controls.Add(this.lblNumLoadedItems);
            this.panel1.Controls.Add(this.lblLoadedSize);
            this.panel1.Controls.Add(this.lblLoadedTime);
            this.panel1.Controls.Add(this.lblLastDataTitle);
            this.panel1.Controls.Add(this.lblNumLoadedItemsTitle);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.nudTimeAccel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(362, 242);
            this.panel1.TabIndex = 4;
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoEllipsis = true;
            this.lblSpeed.Location = new System.Drawing.Point(121, 137);
            this.lblSpeed.MinimumSize = new System.Drawing.Size(128, 0);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(231, 13);
            this.lblSpeed.TabIndex = 5;
            // 
            // lblSpeedTitle
            // 
            this.lblSpeedTitle.AutoSize = true;
            this.lblSpeedTitle.Location = new System.Drawing.Point(20, 137);
            this.lblSpeedTitle.Name = "lblSpeedTitle";
            this.lblSpeedTitle.Size = new System.Drawing.Size(38, 13);
            this.lblSpeedTitle.TabIndex = 4;
            this.lblSpeedTitle.Text = "Speed";
            // 
            // lblLastData
            // 
            this.lblLastData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLastData.AutoEllipsis = true;
            this.lblLastData.Location = new System.Drawing.Point(121, 186);
            this.lblLastData.MinimumSize = new System.Drawing.Size(128, 0);
            this.lblLastData.Name = "lblLastData";
            this.lblLastData.Size = new System.Drawing.Size(231, 13);
            this.lblLastData.TabIndex = 3;
            // 
            // lblNumLoadedItems
            // 
            this.lblNumLoadedItems.AutoEllipsis = true;
            this.lblNumLoadedItems.Location = new System.Drawing.Point(121, 109);
            this.lblNumLoadedItems.MinimumSize = new System.Drawing.Size(128, 0);
            this.lblNumLoadedItems.Name = "lblNumLoadedItems";
            this.lblNumLoadedItems.Size = new System.Drawing.Size(231, 13);
            this.lblNumLoadedItems.TabIndex = 3;
            // 
            // lblLoadedSize
            // 
            this.lblLoadedSize.AutoEllipsis = true;
            this.lblLoadedSize.Location = new System.Drawing.Point(121, 81);
            this.lblLoadedSize.MinimumSize = new System.Drawing.Size(128, 0);
            this.lblLoadedSize.Name = "lblLoadedSize";
            this.lblLoadedSize.Size = new System.Drawing.Size(231, 13);
            this.lblLoadedSize.TabIndex = 3;
            // 
            // lblLoadedTime
            // 
            this.lblLoadedTime.AutoEllipsis = true;
            this.lblLoadedTime.Location = new System.Drawing.Point(121, 160);
            this.lblLoadedTime.MinimumSize = new System.Drawing.Size(128, 0);
            this.lblLoadedTime.Name = "lblLoadedTime";
            this.lblLoadedTime.Size = new System.Drawing.Size(231, 13);
            this.lblLoadedTime.TabIndex = 3;
            // 
            // lblLastDataTitle
            // 
            this.lblLastDataTitle.AutoSize = true;
            this.lblLastDataTitle.Location = new System.Drawing.Point(20, 187);
            this.lblLastDataTitle.Name = "lblLastDataTitle";
            this.lblLastDataTitle.Size = new System.Drawing.Size(49, 13);
            this.lblLastDataTitle.TabIndex = 3;
            this.lblLastDataTitle.Text = "Last item";
            // 
            // lblNumLoadedItemsTitle
            // 
            this.lblNumLoadedItemsTitle.AutoSize = true;
            this.lblNumLoadedItemsTitle.Location = new System.Drawing.Point(20, 109);
            this.lblNumLoadedItemsTitle.Name = "lblNumLoadedItemsTitle";
            this.lblNumLoadedItemsTitle.Size = new System.Drawing.Size(70, 13);
            this.lblNumLoadedItemsTitle.TabIndex = 3;
            this.lblNumLoadedItemsTitle.Text = "Loaded items";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Loaded bytes";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 161);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Loaded until";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(262, 246);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPause
            // 
            this.btnPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPause.Image = global::LorraLin.App.Properties.Resources.pause_button;
            this.btnPause.Location = new System.Drawing.Point(229, 246);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(28, 23);
            this.btnPause.TabIndex = 4;
            this.btnPause.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnResume
            // 
            this.btnResume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResume.Image = global::LorraLin.App.Properties.Resources.play_button;
            this.btnResume.Location = new System.Drawing.Point(199, 246);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(28, 23);
            this.btnResume.TabIndex = 4;
            this.btnResume.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnResume.UseVisualStyleBackColor = true;
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // FrmLogLoading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 274);
            this.Controls.Add(this.btnResume);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogLoading";
            this.Text = "Log file loading";
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAccel)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ProgressBar progressBar;
        private DateTimePicker dtpSpeedUpUntil;
        private NumericUpDown nudTimeAccel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private Button btnCancel;
        private Label lblLoadedTime;
        private Label label3;
        private Label lblLastDataTitle;
        private Label lblLastData;
        private Label lblLoadedSize;
        private Label label4;
        private Label lblNumLoadedItems;
        private Label lblNumLoadedItemsTitle;
        private Button btnPause;
        private Button btnResume;
        private Label lblSpeed;
        private Label lblSpeedTitle;
    }
}
