namespace LorraLin.Interface.Core
{
	using Resources = Properties.Resources;

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	partial class FrmDateInput
	{
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cal = new System.Windows.Forms.MonthCalendar();
			this.ctx = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsiMark = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiUnmark = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.pnl = new System.Windows.Forms.Panel();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.lblNumWorkDays = new System.Windows.Forms.Label();
			this.txtNumWorkDays = new System.Windows.Forms.TextBox();
			this.ctx.SuspendLayout();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// cal
			// 
			this.cal.CalendarDimensions = new System.Drawing.Size(3, 1);
			this.cal.Location = new System.Drawing.Point(2, 2);
			this.cal.MaxSelectionCount = 3000;
			this.cal.Name = "cal";
			this.cal.ShowToday = false;
			this.cal.ShowWeekNumbers = true;
			this.cal.TabIndex = 1;
			this.cal.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cal_MouseUp);
			// 
			// ctx
			// 
			this.ctx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMark,
            this.tsiUnmark});
			this.ctx.Name = "ctx";
			this.ctx.Size = new System.Drawing.Size(131, 48);
			// 
			// tsiMark
			// 
			this.tsiMark.Name = "tsiMark";
			this.tsiMark.Size = new System.Drawing.Size(130, 22);
			this.tsiMark.Text = "&Marcar";
			this.tsiMark.Click += new System.EventHandler(this.tsiMark_Click);
			// 
			// tsiUnmark
			// 
			this.tsiUnmark.Name = "tsiUnmark";
			this.tsiUnmark.Size = new System.Drawing.Size(130, 22);
			this.tsiUnmark.Text = "&Desmarcar";
			this.tsiUnmark.Click += new System.EventHandler(this.tsiUnmark_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Image = Properties.Resources.button_cancel;
			this.btnCancel.Location = new System.Drawing.Point(671, 169);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancelar";
			this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Image = Properties.Resources.button_ok;
			this.btnOk.Location = new System.Drawing.Point(590, 169);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "&OK";
			this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// pnl
			// 
			this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnl.BackColor = System.Drawing.Color.White;
			this.pnl.Controls.Add(this.cal);
			this.pnl.Location = new System.Drawing.Point(0, 0);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(758, 165);
			this.pnl.TabIndex = 3;
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// lblNumWorkDays
			// 
			this.lblNumWorkDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNumWorkDays.AutoSize = true;
			this.lblNumWorkDays.Location = new System.Drawing.Point(448, 174);
			this.lblNumWorkDays.Name = "lblNumWorkDays";
			this.lblNumWorkDays.Size = new System.Drawing.Size(73, 13);
			this.lblNumWorkDays.TabIndex = 4;
			this.lblNumWorkDays.Text = "Total de Dias:";
			// 
			// txtNumWorkDays
			// 
			this.txtNumWorkDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtNumWorkDays.Location = new System.Drawing.Point(527, 171);
			this.txtNumWorkDays.Name = "txtNumWorkDays";
			this.txtNumWorkDays.ReadOnly = true;
			this.txtNumWorkDays.Size = new System.Drawing.Size(57, 20);
			this.txtNumWorkDays.TabIndex = 5;
			// 
			// FrmDateInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(759, 199);
			this.Controls.Add(this.txtNumWorkDays);
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblNumWorkDays);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmDateInput";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Calendário de Dias Úteis";
			this.ResizeBegin += new System.EventHandler(this.FrmWorkDaysCalendar_ResizeBegin);
			this.Shown += new System.EventHandler(this.FrmWorkDaysCalendar_Shown);
			this.ResizeEnd += new System.EventHandler(this.FrmWorkDaysCalendar_ResizeEnd);
			this.ctx.ResumeLayout(false);
			this.pnl.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private MonthCalendar cal;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Panel pnl;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.Label lblNumWorkDays;
		private System.Windows.Forms.TextBox txtNumWorkDays;
		private System.Windows.Forms.ContextMenuStrip ctx;
		private System.Windows.Forms.ToolStripMenuItem tsiMark;
		private System.Windows.Forms.ToolStripMenuItem tsiUnmark;
	}

}
