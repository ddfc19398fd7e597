namespace LorraLin.Interface.Core
{
    partial class FrmIndexStocks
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmIndexStocks));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtg = new System.Windows.Forms.DataGridView();
            this.colInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colExecute = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTheoreticalQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParticipation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEffectiveQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEffectiveParticipation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAdder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblIndexStocks = new System.Windows.Forms.Label();
            this.pnlBottomControls = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDistributeWeight = new System.Windows.Forms.CheckBox();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.flpEditSelectors = new System.Windows.Forms.FlowLayoutPanel();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnDistributeWeight = new System.Windows.Forms.Button();
            this.btnRemoveStocks = new System.Windows.Forms.Button();
            this.chkEditEffectiveQty = new System.Windows.Forms.CheckBox();
            this.pnlRemoveStock = new System.Windows.Forms.Panel();
            this.dtgStocksToReceivePart = new System.Windows.Forms.DataGridView();
            this.colTargetStock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParticToAdd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAddStockToReceivePart = new System.Windows.Forms.Button();
            this.btnAddStockToRemove = new System.Windows.Forms.Button();
            this.lstStocksToRemove = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblRemoveStocks = new System.Windows.Forms.Label();
            this.btnConfirmRedist = new System.Windows.Forms.Button();
            this.btnUndoRedist = new System.Windows.Forms.Button();
            this.flpImportOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbNumberFormat = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.flpImportTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.rbtTheoreticalQty = new System.Windows.Forms.RadioButton();
            this.rbtParticipation = new System.Windows.Forms.RadioButton();
            this.chkRemoveNonImportedSymbols = new System.Windows.Forms.CheckBox();
            this.lblAddedSymbols = new System.Windows.Forms.Label();
            this.btnConfirmImport = new System.Windows.Forms.Button();
            this.btnUndoImport = new System.Windows.Forms.Button();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.cmbStockToReceivePart = new CmbSymbol();
            this.cmbStockToRemove = new CmbSymbol();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.pnlBottomControls.SuspendLayout();
            this.flpEditSelectors.SuspendLayout();
            this.pnlRemoveStock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgStocksToReceivePart)).BeginInit();
            this.flpImportOptions.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flpImportTarget.SuspendLayout();
            this.tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dtg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtg.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInclude,
            this.colExecute,
            this.colSymbol,
            this.colTheoreticalQty,
            this.colParticipation,
            this.colEffectiveQty,
            this.colEffectiveParticipation,
            this.colAdder});
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dtg.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dtgIndexStocks_CellBeginEdit);
            this.dtg.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgIndexStocks_CellEndEdit);
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgIndexStocks_CellFormatting);
            this.dtg.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtgIndexStocks_CellMouseUp);
            this.dtg.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dtgIndexStocks_CellParsing);
            this.dtg.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtg_CellToolTipTextNeeded);
            this.dtg.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgIndexStocks_CellValueChanged);
            this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtgIndexStocks_DataError);
            this.dtg.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dtgIndexStocks_DefaultValuesNeeded);
            this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
            this.dtg.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dtg_RowsRemoved);
            this.dtg.Leave += new System.EventHandler(this.dtg_Leave);
            // 
            // colInclude
            // 
            this.colInclude.DataPropertyName = "Included";
            this.colInclude.FillWeight = 68F;
            resources.ApplyResources(this.colInclude, "colInclude");
            this.colInclude.Name = "colInclude";
            // 
            // colExecute
            // 
            this.colExecute.DataPropertyName = "Execute";
            this.colExecute.FillWeight = 68F;
            resources.ApplyResources(this.colExecute, "colExecute");
            this.colExecute.Name = "colExecute";
            // 
            // colSymbol
            // 
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.FillWeight = 88.07501F;
            resources.ApplyResources(this.colSymbol, "colSymbol");
            this.colSymbol.Name = "colSymbol";
            this.colSymbol.ReadOnly = true;
            // 
            // colTheoreticalQty
            // 
            this.colTheoreticalQty.DataPropertyName = "TheoreticalQty";
            this.colTheoreticalQty.FillWeight = 88.07501F;
            resources.ApplyResources(this.colTheoreticalQty, "colTheoreticalQty");
            this.colTheoreticalQty.Name = "colTheoreticalQty";
            this.colTheoreticalQty.ReadOnly = true;
            // 
            // colParticipation
            // 
            this.colParticipation.DataPropertyName = "Participation";
            dataGridViewCellStyle3.Format = "N4";
            this.colParticipation.DefaultCellStyle = dataGridViewCellStyle3;
            this.colParticipation.FillWeight = 88.07501F;
            resources.ApplyResources(this.colParticipation, "colParticipation");
            this.colParticipation.Name = "colParticipation";
            this.colParticipation.ReadOnly = true;
            // 
            // colEffectiveQty
            // 
            this.colEffectiveQty.DataPropertyName = "EffectiveQty";
            dataGridViewCellStyle4.Format = "N0";
            this.colEffectiveQty.DefaultCellStyle = dataGridViewCellStyle4;
            this.colEffectiveQty.FillWeight = 88.07501F;
            resources.ApplyResources(this.colEffectiveQty, "colEffectiveQty");
            this.colEffectiveQty.Name = "colEffectiveQty";
            this.colEffectiveQty.ReadOnly = true;
            // 
            // colEffectiveParticipation
            // 
            this.colEffectiveParticipation.DataPropertyName = "EffectiveParticipation";
            dataGridViewCellStyle5.Format = "N2";
            this.colEffectiveParticipation.DefaultCellStyle = dataGridViewCellStyle5;
            this.colEffectiveParticipation.FillWeight = 88.07501F;
            resources.ApplyResources(this.colEffectiveParticipation, "colEffectiveParticipation");
            this.colEffectiveParticipation.Name = "colEffectiveParticipation";
            this.colEffectiveParticipation.ReadOnly = true;
            // 
            // colAdder
            // 
            this.colAdder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colAdder.DataPropertyName = "Adder";
            resources.ApplyResources(this.colAdder, "colAdder");
            this.colAdder.Name = "colAdder";
            // 
            // lblIndexStocks
            // 
            resources.ApplyResources(this.lblIndexStocks, "lblIndexStocks");
            this.lblIndexStocks.BackColor = System.Drawing.Color.Transparent;
            this.lblIndexStocks.Name = "lblIndexStocks";
            // 
            // pnlBottomControls
            // 
            resources.ApplyResources(this.pnlBottomControls, "pnlBottomControls");
            this.pnlBottomControls.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottomControls.Controls.Add(this.btnOk);
            this.pnlBottomControls.Controls.Add(this.btnCancel);
            this.pnlBottomControls.Name = "pnlBottomControls";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkDistributeWeight
            // 
            resources.ApplyResources(this.chkDistributeWeight, "chkDistributeWeight");
            this.chkDistributeWeight.Name = "chkDistributeWeight";
            this.chkDistributeWeight.UseVisualStyleBackColor = true;
            this.chkDistributeWeight.CheckedChanged += new System.EventHandler(this.chkDistributeWeight_CheckedChanged);
            // 
            // chkEdit
            // 
            resources.ApplyResources(this.chkEdit, "chkEdit");
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.UseVisualStyleBackColor = true;
            this.chkEdit.CheckedChanged += new System.EventHandler(this.chkEdit_CheckedChanged);
            // 
            // flpEditSelectors
            // 
            resources.ApplyResources(this.flpEditSelectors, "flpEditSelectors");
            this.flpEditSelectors.Controls.Add(this.btnPaste);
            this.flpEditSelectors.Controls.Add(this.btnDistributeWeight);
            this.flpEditSelectors.Controls.Add(this.btnRemoveStocks);
            this.flpEditSelectors.Controls.Add(this.chkDistributeWeight);
            this.flpEditSelectors.Controls.Add(this.chkEdit);
            this.flpEditSelectors.Controls.Add(this.chkEditEffectiveQty);
            this.flpEditSelectors.Controls.Add(this.pnlRemoveStock);
            this.flpEditSelectors.Controls.Add(this.flpImportOptions);
            this.flpEditSelectors.Name = "flpEditSelectors";
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Image = global::LorraLin.Interface.Core.Properties.Resources.button_paste;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnDistributeWeight
            // 
            resources.ApplyResources(this.btnDistributeWeight, "btnDistributeWeight");
            this.btnDistributeWeight.Image = global::LorraLin.Interface.Core.Properties.Resources.column_all;
            this.btnDistributeWeight.Name = "btnDistributeWeight";
            this.btnDistributeWeight.UseVisualStyleBackColor = true;
            this.btnDistributeWeight.Click += new System.EventHandler(this.btnDistributeWeight_Click);
            // 
            // btnRemoveStocks
            // 
            this.btnRemoveStocks.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            resources.ApplyResources(this.btnRemoveStocks, "btnRemoveStocks");
            this.btnRemoveStocks.Name = "btnRemoveStocks";
            this.btnRemoveStocks.UseVisualStyleBackColor = true;
            this.btnRemoveStocks.Click += new System.EventHandler(this.btnRemoveStocks_Click);
            // 
            // chkEditEffectiveQty
            // 
            resources.ApplyResources(this.chkEditEffectiveQty, "chkEditEffectiveQty");
            this.flpEditSelectors.SetFlowBreak(this.chkEditEffectiveQty, true);
            this.chkEditEffectiveQty.Name = "chkEditEffectiveQty";
            this.chkEditEffectiveQty.UseVisualStyleBackColor = true;
            this.chkEditEffectiveQty.CheckedChanged += new System.EventHandler(this.chkEditEffectiveQty_CheckedChanged);
            // 
            // pnlRemoveStock
            // 
            this.pnlRemoveStock.BackColor = System.Drawing.Color.LightYellow;
            this.pnlRemoveStock.Controls.Add(this.dtgStocksToReceivePart);
            this.pnlRemoveStock.Controls.Add(this.btnAddStockToReceivePart);
            this.pnlRemoveStock.Controls.Add(this.btnAddStockToRemove);
            this.pnlRemoveStock.Controls.Add(this.cmbStockToReceivePart);
            this.pnlRemoveStock.Controls.Add(this.cmbStockToRemove);
            this.pnlRemoveStock.Controls.Add(this.lstStocksToRemove);
            this.pnlRemoveStock.Controls.Add(this.label4);
            this.pnlRemoveStock.Controls.Add(this.lblRemoveStocks);
            this.pnlRemoveStock.Controls.Add(this.btnConfirmRedist);
            this.pnlRemoveStock.Controls.Add(this.btnUndoRedist);
            resources.ApplyResources(this.pnlRemoveStock, "pnlRemoveStock");
            this.pnlRemoveStock.Name = "pnlRemoveStock";
            this.pnlRemoveStock.VisibleChanged += new System.EventHandler(this.pnlRemoveStock_VisibleChanged);
            // 
            // dtgStocksToReceivePart
            // 
            this.dtgStocksToReceivePart.AllowUserToAddRows = false;
            resources.ApplyResources(this.dtgStocksToReceivePart, "dtgStocksToReceivePart");
            this.dtgStocksToReceivePart.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dtgStocksToReceivePart.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTargetStock,
            this.colParticToAdd,
            this.Weight});
            this.dtgStocksToReceivePart.Name = "dtgStocksToReceivePart";
            this.dtgStocksToReceivePart.RowHeadersVisible = false;
            this.dtgStocksToReceivePart.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dtgStocksToReceivePart_CellParsing);
            this.dtgStocksToReceivePart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtgStocksToReceivePart_KeyDown);
            // 
            // colTargetStock
            // 
            this.colTargetStock.DataPropertyName = "Symbol";
            resources.ApplyResources(this.colTargetStock, "colTargetStock");
            this.colTargetStock.Name = "colTargetStock";
            // 
            // colParticToAdd
            // 
            this.colParticToAdd.DataPropertyName = "ParticToAdd";
            resources.ApplyResources(this.colParticToAdd, "colParticToAdd");
            this.colParticToAdd.Name = "colParticToAdd";
            // 
            // Weight
            // 
            this.Weight.DataPropertyName = "ParticWeight";
            resources.ApplyResources(this.Weight, "Weight");
            this.Weight.Name = "Weight";
            // 
            // btnAddStockToReceivePart
            // 
            resources.ApplyResources(this.btnAddStockToReceivePart, "btnAddStockToReceivePart");
            this.btnAddStockToReceivePart.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            this.btnAddStockToReceivePart.Name = "btnAddStockToReceivePart";
            this.btnAddStockToReceivePart.UseVisualStyleBackColor = true;
            this.btnAddStockToReceivePart.Click += new System.EventHandler(this.btnAddStockToReceivePart_Click);
            // 
            // btnAddStockToRemove
            // 
            this.btnAddStockToRemove.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            resources.ApplyResources(this.btnAddStockToRemove, "btnAddStockToRemove");
            this.btnAddStockToRemove.Name = "btnAddStockToRemove";
            this.btnAddStockToRemove.UseVisualStyleBackColor = true;
            this.btnAddStockToRemove.Click += new System.EventHandler(this.btnAddStockToRemove_Click);
            // 
            // lstStocksToRemove
            // 
            resources.ApplyResources(this.lstStocksToRemove, "lstStocksToRemove");
            this.lstStocksToRemove.FormattingEnabled = true;
            this.lstStocksToRemove.Name = "lstStocksToRemove";
            this.lstStocksToRemove.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstStocksToRemove_KeyDown);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.AutoEllipsis = true;
            this.label4.Name = "label4";
            // 
            // lblRemoveStocks
            // 
            resources.ApplyResources(this.lblRemoveStocks, "lblRemoveStocks");
            this.lblRemoveStocks.Name = "lblRemoveStocks";
            // 
            // btnConfirmRedist
            // 
            resources.ApplyResources(this.btnConfirmRedist, "btnConfirmRedist");
            this.btnConfirmRedist.AutoEllipsis = true;
            this.btnConfirmRedist.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnConfirmRedist.Name = "btnConfirmRedist";
            this.btnConfirmRedist.UseVisualStyleBackColor = true;
            this.btnConfirmRedist.Click += new System.EventHandler(this.btnConfirmRedist_Click);
            // 
            // btnUndoRedist
            // 
            resources.ApplyResources(this.btnUndoRedist, "btnUndoRedist");
            this.btnUndoRedist.AutoEllipsis = true;
            this.btnUndoRedist.Image = global::LorraLin.Interface.Core.Properties.Resources.undo;
            this.btnUndoRedist.Name = "btnUndoRedist";
            this.btnUndoRedist.UseVisualStyleBackColor = true;
            this.btnUndoRedist.Click += new System.EventHandler(this.btnUndoRedist_Click);
            // 
            // flpImportOptions
            // 
            resources.ApplyResources(this.flpImportOptions, "flpImportOptions");
            this.flpImportOptions.BackColor = System.Drawing.Color.LightYellow;
            this.flpImportOptions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpImportOptions.Controls.Add(this.tableLayoutPanel1);
            this.flpImportOptions.Controls.Add(this.chkRemoveNonImportedSymbols);
            this.flpImportOptions.Controls.Add(this.lblAddedSymbols);
            this.flpImportOptions.Controls.Add(this.btnConfirmImport);
            this.flpImportOptions.Controls.Add(this.btnUndoImport);
            this.flpEditSelectors.SetFlowBreak(this.flpImportOptions, true);
            this.flpImportOptions.Name = "flpImportOptions";
            this.flpImportOptions.VisibleChanged += new System.EventHandler(this.flpPasteOptions_VisibleChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cmbNumberFormat, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flpImportTarget, 1, 1);
            this.flpImportOptions.SetFlowBreak(this.tableLayoutPanel1, true);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cmbNumberFormat
            // 
            this.cmbNumberFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumberFormat.FormattingEnabled = true;
            resources.ApplyResources(this.cmbNumberFormat, "cmbNumberFormat");
            this.cmbNumberFormat.Name = "cmbNumberFormat";
            this.cmbNumberFormat.SelectedIndexChanged += new System.EventHandler(this.cmbNumberFormat_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flpImportTarget
            // 
            this.flpImportTarget.Controls.Add(this.rbtTheoreticalQty);
            this.flpImportTarget.Controls.Add(this.rbtParticipation);
            resources.ApplyResources(this.flpImportTarget, "flpImportTarget");
            this.flpImportTarget.Name = "flpImportTarget";
            // 
            // rbtTheoreticalQty
            // 
            resources.ApplyResources(this.rbtTheoreticalQty, "rbtTheoreticalQty");
            this.rbtTheoreticalQty.Name = "rbtTheoreticalQty";
            this.rbtTheoreticalQty.TabStop = true;
            this.rbtTheoreticalQty.Tag = "TheoreticalQty";
            this.rbtTheoreticalQty.UseVisualStyleBackColor = true;
            this.rbtTheoreticalQty.CheckedChanged += new System.EventHandler(this.rbtTheoreticalQty_CheckedChanged);
            // 
            // rbtParticipation
            // 
            resources.ApplyResources(this.rbtParticipation, "rbtParticipation");
            this.flpImportTarget.SetFlowBreak(this.rbtParticipation, true);
            this.rbtParticipation.Name = "rbtParticipation";
            this.rbtParticipation.TabStop = true;
            this.rbtParticipation.Tag = "Participation";
            this.rbtParticipation.UseVisualStyleBackColor = true;
            this.rbtParticipation.CheckedChanged += new System.EventHandler(this.rbtParticipation_CheckedChanged);
            // 
            // chkRemoveNonImportedSymbols
            // 
            this.chkRemoveNonImportedSymbols.AutoEllipsis = true;
            resources.ApplyResources(this.chkRemoveNonImportedSymbols, "chkRemoveNonImportedSymbols");
            this.chkRemoveNonImportedSymbols.Checked = true;
            this.chkRemoveNonImportedSymbols.CheckState = System.Windows.Forms.CheckState.Checked;
            this.flpImportOptions.SetFlowBreak(this.chkRemoveNonImportedSymbols, true);
            this.chkRemoveNonImportedSymbols.ForeColor = System.Drawing.Color.Black;
            this.chkRemoveNonImportedSymbols.Name = "chkRemoveNonImportedSymbols";
            this.chkRemoveNonImportedSymbols.UseVisualStyleBackColor = true;
            this.chkRemoveNonImportedSymbols.CheckedChanged += new System.EventHandler(this.chkRemoveNonImportedSymbols_CheckedChanged);
            // 
            // lblAddedSymbols
            // 
            this.lblAddedSymbols.AutoEllipsis = true;
            this.flpImportOptions.SetFlowBreak(this.lblAddedSymbols, true);
            resources.ApplyResources(this.lblAddedSymbols, "lblAddedSymbols");
            this.lblAddedSymbols.Name = "lblAddedSymbols";
            // 
            // btnConfirmImport
            // 
            resources.ApplyResources(this.btnConfirmImport, "btnConfirmImport");
            this.btnConfirmImport.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnConfirmImport.Name = "btnConfirmImport";
            this.btnConfirmImport.UseVisualStyleBackColor = true;
            this.btnConfirmImport.Click += new System.EventHandler(this.btnConfirmImport_Click);
            // 
            // btnUndoImport
            // 
            resources.ApplyResources(this.btnUndoImport, "btnUndoImport");
            this.btnUndoImport.Image = global::LorraLin.Interface.Core.Properties.Resources.undo;
            this.btnUndoImport.Name = "btnUndoImport";
            this.btnUndoImport.UseVisualStyleBackColor = true;
            this.btnUndoImport.Click += new System.EventHandler(this.btnUndoImport_Click);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.BackColor = System.Drawing.Color.Transparent;
            this.tlp.Controls.Add(this.lblIndexStocks, 0, 0);
            this.tlp.Controls.Add(this.flpEditSelectors, 0, 2);
            this.tlp.Controls.Add(this.dtg, 0, 1);
            this.tlp.Name = "tlp";
            // 
            // cmbStockToReceivePart
            // 
            this.cmbStockToReceivePart.AllItemsText = null;
            this.cmbStockToReceivePart.AllowClickToResize = false;
            this.cmbStockToReceivePart.AlwaysDirty = false;
            resources.ApplyResources(this.cmbStockToReceivePart, "cmbStockToReceivePart");
            this.cmbStockToReceivePart.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbStockToReceivePart.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbStockToReceivePart.ChangedByUser = false;
            this.cmbStockToReceivePart.DefaultSelectedIndex = -1;
            this.cmbStockToReceivePart.EnumerateSymbolsCallback = null;
            this.cmbStockToReceivePart.FirstItemIsAllItems = false;
            this.cmbStockToReceivePart.FormattingEnabled = true;
            this.cmbStockToReceivePart.Name = "cmbStockToReceivePart";
            this.cmbStockToReceivePart.UpdateAutoCompleteOnTextUpdate = true;
            this.cmbStockToReceivePart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbStockToReceivePart_KeyDown);
            // 
            // cmbStockToRemove
            // 
            this.cmbStockToRemove.AllItemsText = null;
            this.cmbStockToRemove.AllowClickToResize = false;
            this.cmbStockToRemove.AlwaysDirty = false;
            this.cmbStockToRemove.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbStockToRemove.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbStockToRemove.ChangedByUser = false;
            this.cmbStockToRemove.DefaultSelectedIndex = -1;
            this.cmbStockToRemove.EnumerateSymbolsCallback = null;
            this.cmbStockToRemove.FirstItemIsAllItems = false;
            this.cmbStockToRemove.FormattingEnabled = true;
            resources.ApplyResources(this.cmbStockToRemove, "cmbStockToRemove");
            this.cmbStockToRemove.Name = "cmbStockToRemove";
            this.cmbStockToRemove.UpdateAutoCompleteOnTextUpdate = true;
            this.cmbStockToRemove.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbStockToRemove_KeyDown);
            // 
            // FrmIndexStocks
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlp);
            this.Controls.Add(this.pnlBottomControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmIndexStocks";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmIndexStocks_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.pnlBottomControls.ResumeLayout(false);
            this.flpEditSelectors.ResumeLayout(false);
            this.flpEditSelectors.PerformLayout();
            this.pnlRemoveStock.ResumeLayout(false);
            this.pnlRemoveStock.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgStocksToReceivePart)).EndInit();
            this.flpImportOptions.ResumeLayout(false);
            this.flpImportOptions.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flpImportTarget.ResumeLayout(false);
            this.flpImportTarget.PerformLayout();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Label lblIndexStocks;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlBottomControls;
        private System.Windows.Forms.CheckBox chkDistributeWeight;
        private System.Windows.Forms.FlowLayoutPanel flpEditSelectors;
        private System.Windows.Forms.CheckBox chkEdit;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.CheckBox chkEditEffectiveQty;
        private System.Windows.Forms.Button btnDistributeWeight;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.FlowLayoutPanel flpImportOptions;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbtTheoreticalQty;
        private System.Windows.Forms.RadioButton rbtParticipation;
        private System.Windows.Forms.ComboBox cmbNumberFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkRemoveNonImportedSymbols;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flpImportTarget;
        private System.Windows.Forms.Button btnConfirmImport;
        private System.Windows.Forms.Button btnUndoImport;
        private System.Windows.Forms.Label lblAddedSymbols;
        private System.Windows.Forms.Panel pnlRemoveStock;
        private System.Windows.Forms.Button btnConfirmRedist;
        private System.Windows.Forms.Button btnUndoRedist;
        private System.Windows.Forms.Label lblRemoveStocks;
        private System.Windows.Forms.ListBox lstStocksToRemove;
        private System.Windows.Forms.Button btnAddStockToReceivePart;
        private System.Windows.Forms.Button btnAddStockToRemove;
        private CmbSymbol cmbStockToReceivePart;
        private CmbSymbol cmbStockToRemove;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView dtgStocksToReceivePart;
        private System.Windows.Forms.Button btnRemoveStocks;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTargetStock;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParticToAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn Weight;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colInclude;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colExecute;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTheoreticalQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParticipation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEffectiveQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEffectiveParticipation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAdder;
    }
}
