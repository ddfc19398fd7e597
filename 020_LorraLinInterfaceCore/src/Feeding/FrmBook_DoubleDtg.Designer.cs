namespace LorraLin.Interface.Core.Feeding
{
    partial class FrmBook_DoubleDtg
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtgBuy = new LorraLin.Interface.Core.TryCatchDataGridView();
            this.colBuyBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuyQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuyPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSelectSecurity = new System.Windows.Forms.Button();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.dtgSell = new LorraLin.Interface.Core.TryCatchDataGridView();
            this.colSellPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSellQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSellBroker = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ucSymbolInput = new LorraLin.Interface.Core.UcSymbolInput();
            ((System.ComponentModel.ISupportInitialize)(this.dtgBuy)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgSell)).BeginInit();
            this.SuspendLayout();
            // 
            // dtgBuy
            // 
            this.dtgBuy.AllowUserToAddRows = false;
            this.dtgBuy.AllowUserToDeleteRows = false;
            this.dtgBuy.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtgBuy.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dtgBuy.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgBuy.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgBuy.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtgBuy.ColumnHeadersHeight = 18;
            this.dtgBuy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgBuy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBuyBroker,
            this.colBuyQty,
            this.colBuyPrice});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Trebuchet MS", 7.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgBuy.DefaultCellStyle = dataGridViewCellStyle3;
            this.dtgBuy.Location = new System.Drawing.Point(0, 0);
            this.dtgBuy.Name = "dtgBuy";
            this.dtgBuy.RowHeadersVisible = false;
            this.dtgBuy.RowTemplate.Height = 16;
            this.dtgBuy.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dtgBuy.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtgBuy.Size = new System.Drawing.Size(142, 380);
            this.dtgBuy.TabIndex = 1;
            this.dtgBuy.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtg_CellMouseClick);
            this.dtgBuy.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtgBuy.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellMouseEnter);
            this.dtgBuy.MouseLeave += new System.EventHandler(this.dtg_MouseLeave);
            this.dtgBuy.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.dtg_RowContextMenuStripNeeded);
            this.dtgBuy.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            // 
            // colBuyBroker
            // 
            this.colBuyBroker.DataPropertyName = "PartyNameOrCode";
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Gray;
            this.colBuyBroker.DefaultCellStyle = dataGridViewCellStyle4;
            this.colBuyBroker.HeaderText = "Corr C";
            this.colBuyBroker.Name = "colBuyBroker";
            this.colBuyBroker.ToolTipText = "Corr C - Corretora Compradora";
            // 
            // colBuyQty
            // 
            this.colBuyQty.DataPropertyName = "Qty";
            this.colBuyQty.HeaderText = "Qtd C";
            this.colBuyQty.Name = "colBuyQty";
            this.colBuyQty.ToolTipText = "Qtd C - Quantidade Compra";
            // 
            // colBuyPrice
            // 
            this.colBuyPrice.DataPropertyName = "Price";
            this.colBuyPrice.HeaderText = "Pr C";
            this.colBuyPrice.Name = "colBuyPrice";
            this.colBuyPrice.ToolTipText = "Pr C - Preço Compra";
            // 
            // btnSelectSecurity
            // 
            this.btnSelectSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSelectSecurity.Image = global::LorraLin.Interface.Core.Properties.Resources.select_item_icon;
            this.btnSelectSecurity.Location = new System.Drawing.Point(5, 3);
            this.btnSelectSecurity.Name = "btnSelectSecurity";
            this.btnSelectSecurity.Size = new System.Drawing.Size(86, 25);
            this.btnSelectSecurity.TabIndex = 3;
            this.btnSelectSecurity.Text = "&Sel. Ativo";
            this.btnSelectSecurity.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectSecurity.UseVisualStyleBackColor = true;
            this.btnSelectSecurity.Click += new System.EventHandler(this.btnSelectSecurity_Click);
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.pnlToolbar.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.ch_toolbar_up;
            this.pnlToolbar.Controls.Add(this.button1);
            this.pnlToolbar.Controls.Add(this.btnSelectSecurity);
            this.pnlToolbar.Location = new System.Drawing.Point(0, 380);
            this.pnlToolbar.MaximumSize = new System.Drawing.Size(2000000000, 32);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(284, 32);
            this.pnlToolbar.TabIndex = 10;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon;
            this.button1.Location = new System.Drawing.Point(97, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(45, 25);
            this.button1.TabIndex = 3;
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // dtgSell
            // 
            this.dtgSell.AllowUserToAddRows = false;
            this.dtgSell.AllowUserToDeleteRows = false;
            this.dtgSell.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtgSell.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dtgSell.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgSell.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgSell.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dtgSell.ColumnHeadersHeight = 18;
            this.dtgSell.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgSell.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSellPrice,
            this.colSellQty,
            this.colSellBroker});
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Trebuchet MS", 7.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtgSell.DefaultCellStyle = dataGridViewCellStyle7;
            this.dtgSell.Location = new System.Drawing.Point(141, 0);
            this.dtgSell.Name = "dtgSell";
            this.dtgSell.RowHeadersVisible = false;
            this.dtgSell.RowTemplate.Height = 16;
            this.dtgSell.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dtgSell.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtgSell.Size = new System.Drawing.Size(143, 380);
            this.dtgSell.TabIndex = 11;
            this.dtgSell.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dtgSell_Scroll);
            this.dtgSell.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtg_CellMouseClick);
            this.dtgSell.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtgSell.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellMouseEnter);
            this.dtgSell.MouseLeave += new System.EventHandler(this.dtg_MouseLeave);
            this.dtgSell.RowContextMenuStripNeeded += new System.Windows.Forms.DataGridViewRowContextMenuStripNeededEventHandler(this.dtg_RowContextMenuStripNeeded);
            this.dtgSell.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
            // 
            // colSellPrice
            // 
            this.colSellPrice.DataPropertyName = "Price";
            this.colSellPrice.HeaderText = "Pr V";
            this.colSellPrice.Name = "colSellPrice";
            this.colSellPrice.ToolTipText = "Pr V - Preço Venda";
            // 
            // colSellQty
            // 
            this.colSellQty.DataPropertyName = "Qty";
            this.colSellQty.HeaderText = "Qtd V";
            this.colSellQty.Name = "colSellQty";
            this.colSellQty.ToolTipText = "Qtd V - Quantidade Venda";
            // 
            // colSellBroker
            // 
            this.colSellBroker.DataPropertyName = "PartyNameOrCode";
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.Gray;
            this.colSellBroker.DefaultCellStyle = dataGridViewCellStyle8;
            this.colSellBroker.HeaderText = "Corr V";
            this.colSellBroker.Name = "colSellBroker";
            this.colSellBroker.ToolTipText = "Corr V - Corretora Vendedora";
            // 
            // ucSymbolInput
            // 
            this.ucSymbolInput.Active = true;
            this.ucSymbolInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ucSymbolInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ucSymbolInput.Location = new System.Drawing.Point(66, 306);
            this.ucSymbolInput.Name = "ucSymbolInput";
            this.ucSymbolInput.OkButtonEnabled = true;
            this.ucSymbolInput.Size = new System.Drawing.Size(150, 58);
            this.ucSymbolInput.TabIndex = 12;
            // 
            // FrmBook_DoubleDtg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 412);
            this.Controls.Add(this.ucSymbolInput);
            this.Controls.Add(this.dtgSell);
            this.Controls.Add(this.pnlToolbar);
            this.Controls.Add(this.dtgBuy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmBook_DoubleDtg";
            this.Text = "Book";
            this.VisibleChanged += new System.EventHandler(FrmBook_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBook_FormClosed);
            this.Resize += new System.EventHandler(this.FrmBook_DoubleDtg_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dtgBuy)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgSell)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dtgBuy;
        private System.Windows.Forms.Button btnSelectSecurity;
        private System.Windows.Forms.Panel pnlToolbar;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridView dtgSell;
        private UcSymbolInput ucSymbolInput;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBuyBroker;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBuyQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBuyPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSellPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSellQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSellBroker;

        public class BookEntryArgs
        {
            public double Price;
            public double Qty;
            public double AccumQty;
            public int RowIndex = -1;
        }
    }
}
