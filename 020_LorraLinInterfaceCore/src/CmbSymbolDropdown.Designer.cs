using SafeDataGridView = LorraLin.Interface.Core.TryCatchDataGridView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using success = System.Boolean;
using System.Windows.Forms;
using System.Drawing;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    public class CmbSymbolDropdown : UserControl, ICmbSymbolDropdown
    {
        DtgDropdownFiller _filler;

        public CmbSymbolDropdown()
        {
            InitializeComponent();
        }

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtg = new TryCatchDataGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.AllowUserToResizeRows = false;
            this.dtg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtg.BackgroundColor = System.Drawing.Color.White;
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.ColumnHeadersVisible = false;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colDetails});
            this.dtg.Location = new System.Drawing.Point(0, 0);
            this.dtg.Name = "dtg";
            this.dtg.ReadOnly = true;
            this.dtg.RowHeadersVisible = false;
            this.dtg.RowHeadersWidth = 51;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtg.Size = new System.Drawing.Size(210, 195);
            this.dtg.TabIndex = 2;
            this.dtg.VirtualMode = true;
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.HeaderText = "Symbol";
            this.colSymbol.MinimumWidth = 65;
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.ReadOnly = true;
            // 
            // colDetails
            // 
            this.colDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colDetails.DataPropertyName = "Details";
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Gray;
            this.colDetails.DefaultCellStyle = dataGridViewCellStyle1;
            this.colDetails.FillWeight = 80F;
            this.colDetails.HeaderText = "Details";
            this.colDetails.MinimumWidth = 6;
            this.colDetails.Name = "colDetails";
            this.colDetails.ReadOnly = true;
            this.colDetails.Width = 6;
            // 
            // CmbSymbolDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtg);
            this.Name = "CmbSymbolDropdown";
            this.Size = new System.Drawing.Size(210, 195);
            this.VisibleChanged += new System.EventHandler(this.CmbSymbolDropdown_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.ResumeLayout(false);

        }


        public DtgDropdownFiller Filler { get { return _filler; } }

        internal DataGridView Dtg { get { return dtg; } }

        internal void Init(CmbSymbol2 cmb)
        {
            var dropdown = new DtgDropdownFiller();
            dropdown.Init(cmb, this, dtg, DesignMode);
            _filler = dropdown;
        }

        public void UpdateFocus()
        {
            dtg.Focus();
        }

        private void CmbSymbolDropdown_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible && _filler != null)
                _filler.Dtg.RowCount = 0;
        }

        private System.ComponentModel.IContainer components = null;
        private TryCatchDataGridView dtg;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDetails;
    }
}
