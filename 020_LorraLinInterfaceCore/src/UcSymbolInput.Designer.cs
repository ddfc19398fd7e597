namespace LorraLin.Interface.Core
{
	partial class UcSymbolInput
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
			this.cmbSymbol = new CmbSymbol2();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.tlp.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
			this.btnCancel.Location = new System.Drawing.Point(56, 30);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(1, 1, 4, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "# &Canc";
			this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.BackColor = System.Drawing.SystemColors.Control;
			this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnOk.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
			this.btnOk.Location = new System.Drawing.Point(4, 30);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4, 1, 2, 5);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(49, 25);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&Ok";
			this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// tlp
			// 
			this.tlp.ColumnCount = 2;
			this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlp.Controls.Add(this.btnCancel, 1, 1);
			this.tlp.Controls.Add(this.cmbSymbol, 0, 0);
			this.tlp.Controls.Add(this.btnOk, 0, 1);
			this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlp.Location = new System.Drawing.Point(0, 0);
			this.tlp.Margin = new System.Windows.Forms.Padding(2);
			this.tlp.Name = "tlp";
			this.tlp.RowCount = 2;
			this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlp.Size = new System.Drawing.Size(140, 60);
			this.tlp.TabIndex = 0;
			// 
			// cmbSymbol
			// 
			this.cmbSymbol.AllowResizeDropDown = false;
			this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.tlp.SetColumnSpan(this.cmbSymbol, 2);
			this.cmbSymbol.ControlSize = new System.Drawing.Size(1, 1);
			this.cmbSymbol.CustomFilterText = null;
			this.cmbSymbol.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbSymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
			this.cmbSymbol.DropSize = new System.Drawing.Size(121, 106);
			this.cmbSymbol.FormattingEnabled = true;
			this.cmbSymbol.Location = new System.Drawing.Point(5, 5);
			this.cmbSymbol.Margin = new System.Windows.Forms.Padding(5, 5, 5, 3);
			this.cmbSymbol.Name = "cmbSymbol";
			this.cmbSymbol.SelectionStart2 = 0;
			this.cmbSymbol.Size = new System.Drawing.Size(130, 21);
			this.cmbSymbol.TabIndex = 0;
			this.cmbSymbol.TextUpdate += new System.EventHandler(this.cmbSymbol_TextUpdate);
			this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
			this.cmbSymbol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSymbol_KeyDown);
			this.cmbSymbol.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSymbol_KeyPress);
			// 
			// UcSymbolInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.Controls.Add(this.tlp);
			this.MaximumSize = new System.Drawing.Size(750000, 60);
			this.MinimumSize = new System.Drawing.Size(0, 60);
			this.Name = "UcSymbolInput";
			this.Size = new System.Drawing.Size(140, 60);
			this.Load += new System.EventHandler(this.UcSymbolInput_Load);
			this.VisibleChanged += new System.EventHandler(this.UcSymbolInput_VisibleChanged);
			this.Resize += new System.EventHandler(this.UcSymbolInput_Resize);
			this.ParentChanged += new System.EventHandler(this.UcSymbolInput_ParentChanged);
			this.tlp.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private CmbSymbol2 cmbSymbol;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TableLayoutPanel tlp;
	}
}
