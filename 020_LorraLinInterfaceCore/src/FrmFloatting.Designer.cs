namespace LorraLin.Interface.Core
{
	using Drawing = Properties.Resources;

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// FrmFloatting
	/// </summary>
	/// <remarks>
	/// Floatting form
	/// </remarks>
	partial class FrmFloatting
	{
		private System.ComponentModel.IContainer components;
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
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
			this.SuspendLayout();
			// 
			// FrmFloatting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmFloatting";
			this.Text = "FrmFloatting";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FrmFloatting_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmFloatting_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmFloatting_MouseDown);
			this.MouseLeave += new System.EventHandler(this.FrmFloatting_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmFloatting_MouseMove);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
