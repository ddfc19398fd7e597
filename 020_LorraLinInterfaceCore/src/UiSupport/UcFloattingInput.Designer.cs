namespace LorraLin.Interface.Core.UiSupport
{
    partial class UcFloattingInput
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmb = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmb
            // 
            this.cmb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmb.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.tlp.SetColumnSpan(this.cmb, 2);
            this.cmb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmb.FormattingEnabled = true;
            this.cmb.Location = new System.Drawing.Point(3, 3);
            this.cmb.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.cmb.Name = "cmb";
            this.cmb.Size = new System.Drawing.Size(142, 21);
            this.cmb.TabIndex = 0;
            this.cmb.TextUpdate += new System.EventHandler(this.cmb_TextUpdate);
            this.cmb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_KeyDown);
            this.cmb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSymbol_KeyPress);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnCancel.Location = new System.Drawing.Point(63, 27);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "#&Cancelar";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOk.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnOk.Location = new System.Drawing.Point(3, 27);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(54, 26);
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
            this.tlp.Controls.Add(this.cmb, 0, 0);
            this.tlp.Controls.Add(this.btnOk, 0, 1);
            this.tlp.Controls.Add(this.btnCancel, 1, 1);
            this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp.Location = new System.Drawing.Point(0, 0);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 2;
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.Size = new System.Drawing.Size(148, 56);
            this.tlp.TabIndex = 3;
            // 
            // UcFloattingInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Controls.Add(this.tlp);
            this.Name = "UcFloattingInput";
            this.Size = new System.Drawing.Size(148, 56);
            this.Load += new System.EventHandler(this.UcFloattingInput_Load);
            this.VisibleChanged += new System.EventHandler(this.UcFloattingInput_VisibleChanged);
            this.ParentChanged += new System.EventHandler(this.UcFloattingInput_ParentChanged);
            this.tlp.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmb;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TableLayoutPanel tlp;
    }
}
