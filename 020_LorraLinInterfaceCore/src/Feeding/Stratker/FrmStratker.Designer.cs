namespace LorraLin.Interface.Core.Feeding.Stratker
{
partial class FrmStratker {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if(disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.colSymbols = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTrades = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastTrade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbols,
            this.colTrades,
            this.colLastTrade});
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(360, 237);
            this.dataGridView1.TabIndex = 0;
            // 
            // colSymbols
            // 
            this.colSymbols.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSymbols.DataPropertyName = "Symbols";
            this.colSymbols.HeaderText = "Ativos";
            this.colSymbols.Name = "colSymbols";
            // 
            // colTrades
            // 
            this.colTrades.DataPropertyName = "Trades";
            this.colTrades.HeaderText = "Negócios";
            this.colTrades.Name = "colTrades";
            this.colTrades.Width = 70;
            // 
            // colLastTrade
            // 
            this.colLastTrade.DataPropertyName = "LastTrade";
            this.colLastTrade.DefaultCellStyle.Format = "HH:mm:ss";
            this.colLastTrade.HeaderText = "Último negócio";
            this.colLastTrade.Name = "colLastTrade";
            this.colLastTrade.Width = 90;
            // 
            // FrmStratker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.dataGridView1);
            this.Name = "FrmStratker";
            this.Text = "Acompanhamento de estratégias";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn colSymbols;
    private System.Windows.Forms.DataGridViewTextBoxColumn colTrades;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLastTrade;
};
}
