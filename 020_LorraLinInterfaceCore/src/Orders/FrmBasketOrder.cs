/*
 * Shows a dialog for changing a basket order's total quantity, price rule and fractional rounding,
 * with a live preview of the child orders that would result. Each change to quantity, price, price
 * type or rounding calls SimulateBasket, which asks ConfigureBasketSender for a table and, when
 * one comes back, has the shared BasketSender build orders that are bound to the preview grid. The
 * replace button asks for confirmation when the quantity is not raised, then sends through the
 * same sender and closes the dialog only on success. Data groups existing child orders by symbol,
 * side and account.
 */
using IOrder = LorraLin.InterfaceServer.Core.IOrder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Orders
{
    public class FrmBasketOrder : Form
    {
        /// <summary>
        /// Shared by preview and send, so the replace button can send the last simulation instead
        /// of rebuilding it.
        /// </summary>
        private BasketSender _basketSender;
        /// <summary>
        /// Its GroupTotalQty is the baseline that decides which confirmation, if any, the replace
        /// button shows.
        /// </summary>
        private BasketUiOrder _basketUiOrder;
        private IRegistry _context;

        private IContainer components;
        private Panel panel3;
        private Button btnReplace;
        private Button btnClose;
        private Panel panel1;
        private Label lblSymbol;
        private Label label3;
        private NumericUpDown nudOrderQty;
        private ComboBox cmbSymbol;
        private Label lblQtyInfo;
        private CmbRoundingOptionsDataItem cmbFracType;
        private Label label1;
        private Label lblPrice;
        private CmbPriceTypeDataItem cmbPriceType;
        private NumericUpDown nudPx;
        private Label label2;
        private DataGridView dtgPreview;
        private Label label4;
        private DataGridViewTextBoxColumn colSymbol;
        private DataGridViewTextBoxColumn colOrderQty;
        private DataGridViewTextBoxColumn colPrice;
        private Label lblInvertOnSell;

        public FrmBasketOrder(IRegistry context)
        {
            this.InitializeComponent();
            this._context = context;
            // Built first: filling the lists below selects their defaults, which runs the preview.
            this._basketSender = new BasketSender(this._context);
            this.dtgPreview.AutoGenerateColumns = false;
            this.UpdateCmbPrice();
            this.UpdateCmbFracType();
        }

        internal void LoadOrder(BasketUiOrder order)
        {
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            // A lower quantity and an unchanged quantity each get their own Yes/No prompt; a
            // higher quantity goes straight to sending.
            if (this.nudOrderQty.Value < this._basketUiOrder.GroupTotalQty)
            {
                var resp = MessageBox.Show(this, "Você optou por diminuir a quantidade do basket.\n\nNenhuma ordem existente será cancelada, mas ordens incompletas canceladas previamente serão colocadas novamente de forma a completar a quantidade pedida.\n\nContinuar?", "Verifique a operação", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (resp != DialogResult.Yes)
                {
                    return;
                }
            }
            else if (this.nudOrderQty.Value == this._basketUiOrder.GroupTotalQty)
            {
                var resp = MessageBox.Show(this, "Você optou por manter a quantidade do basket.\n\nNenhuma ordem existente será cancelada, mas ordens incompletas canceladas previamente serão colocadas novamente de forma a completar a quantidade pedida.\n\nContinuar?", "Verifique a operação", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (resp != DialogResult.Yes)
                {
                    return;
                }
            }

            // r stays false when no table is produced, so that case shows the same failure message
            // as a rejected send.
            var r = false;
            var table = this.ConfigureBasketSender();
            if (table != null)
            {
                r = this._basketSender.SendLastSimulationOrBuildAndSend(table);
            }
            if (!r)
            {
                MessageBox.Show("Não foi possível alterar basket de ordens." + Environment.NewLine + Environment.NewLine + this._basketSender.ErrorMessages);
                return;
            }
            this.Close();
        }

        private DataTable ConfigureBasketSender()
        {
            return null;
        }

        private void cmbPriceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var o = this.cmbPriceType.Selected;
            // Disabled for Manual, Market and BestCounterOffer; any other selection, such as
            // PercentagemFromLastTrade, enables it.
            this.nudPx.Enabled = o != PriceType.Manual && o != PriceType.Market && o != PriceType.BestCounterOffer;
            this.SimulateBasket();
        }

        private void UpdateCmbPrice()
        {
            this.cmbPriceType.Items.Clear();
            this.cmbPriceType.DataItems.Add(PriceType.Manual, "Repetir preço");
            this.cmbPriceType.DataItems.Add(PriceType.Market, "A mercado");
            this.cmbPriceType.DataItems.Add(PriceType.PercentagemFromLastTrade, "(%) sobre último negócio");
            this.cmbPriceType.DataItems.Add(PriceType.BestCounterOffer, "Melhor contra oferta");
            // Sorted orders the list by display text, so the position of each entry differs from
            // the order of the Add calls.
            this.cmbPriceType.Sorted = true;
            this.cmbPriceType.Selected = PriceType.Manual;
        }

        private void UpdateCmbFracType()
        {
            this.cmbFracType.Items.Clear();
            this.cmbFracType.DataItems.Add(RoundingOptions.RoundToNearest, "Arredondar (mais próximo)");
            this.cmbFracType.DataItems.Add(RoundingOptions.RoundUp, "Arredondar para cima");
            this.cmbFracType.DataItems.Add(RoundingOptions.RoundDown, "Arredondar para baixo");
            this.cmbFracType.DataItems.Add(RoundingOptions.NoRounding, "Usar fracionário");
            // Unsorted, so the options keep the order in which they are added.
            this.cmbFracType.Sorted = false;
            this.cmbFracType.Selected = RoundingOptions.NoRounding;
        }

        /// <summary>
        /// Keyed the same way as Data.Key, one entry per symbol, side and account.
        /// </summary>
        private Dictionary<tuple<string, Side, string>, Data> GetChildOrders()
        {
            return null;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void nudOrderQty_ValueChanged(object sender, EventArgs e)
        {
            this.SimulateBasket();
        }

        private void nudPx_ValueChanged(object sender, EventArgs e)
        {
            this.SimulateBasket();
        }

        private void cmbFracType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SimulateBasket();
        }

        /// <summary>
        /// A null table ends the preview without touching the grid, so it keeps showing the
        /// previous simulation.
        /// </summary>
        private void SimulateBasket()
        {
            var tableChild = this.ConfigureBasketSender();
            if (tableChild == null)
            {
                return;
            }

            // An empty parent list is passed on every run; the grid's DataSource is replaced with
            // each new result.
            var ordersParent = new List<IOrder>();
            var list = this._basketSender.Build(tableChild, ordersParent);
            this.dtgPreview.DataSource = list;
        }

        private void dtgPreview_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var r = this.dtgPreview.Rows[e.RowIndex];
            var c = this.dtgPreview.Columns[e.ColumnIndex];

            // Every row is bound to an IOrder built by BasketSender.Build, so the cast relies on
            // that DataSource.
            var o = (IOrder)r.DataBoundItem;

            // The columns' DataPropertyName strings are compared with nameof, so renaming an
            // IOrder property without changing the designer strings leaves that column
            // unformatted.
            switch (c.DataPropertyName)
            {
                case nameof(IOrder.Symbol):
                    e.Value = o.Symbol;
                    break;

                case nameof(IOrder.OrderQty):
                    if (o.OrderQty.HasValue)
                    {
                        // N0 drops decimals and groups thousands by the current culture, so 1500
                        // is shown as 1,500 in a culture that uses a comma separator.
                        e.Value = o.OrderQty.Value.ToString("N0");
                    }
                    else
                    {
                        e.Value = "";
                    }
                    break;

                case nameof(IOrder.Price):
                    if (o.Price.HasValue)
                    {
                        e.Value = Utils.PrintPrice(o.Symbol, o.Price.Value);
                    }
                    else
                    {
                        e.Value = "";
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers btnReplace through AcceptButton and Escape triggers btnClose through
        /// CancelButton; both numeric fields accept values from 0 up to 2,000,000,000, and
        /// lblInvertOnSell starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var alternatingStyle = new DataGridViewCellStyle();
            var headerStyle = new DataGridViewCellStyle();
            var cellStyle = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(FrmBasketOrder));
            this.panel3 = new Panel();
            this.btnReplace = new Button();
            this.btnClose = new Button();
            this.panel1 = new Panel();
            this.label4 = new Label();
            this.label2 = new Label();
            this.dtgPreview = new DataGridView();
            this.colSymbol = new DataGridViewTextBoxColumn();
            this.colOrderQty = new DataGridViewTextBoxColumn();
            this.colPrice = new DataGridViewTextBoxColumn();
            this.lblPrice = new Label();
            this.label1 = new Label();
            this.lblSymbol = new Label();
            this.label3 = new Label();
            this.nudPx = new NumericUpDown();
            this.nudOrderQty = new NumericUpDown();
            this.cmbSymbol = new ComboBox();
            this.lblQtyInfo = new Label();
            this.cmbPriceType = new CmbPriceTypeDataItem();
            this.cmbFracType = new CmbRoundingOptionsDataItem();
            this.lblInvertOnSell = new Label();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.dtgPreview).BeginInit();
            ((ISupportInitialize)this.nudPx).BeginInit();
            ((ISupportInitialize)this.nudOrderQty).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel3.Controls.Add(this.btnReplace);
            this.panel3.Controls.Add(this.btnClose);
            this.panel3.Location = new Point(1, 136);
            this.panel3.Margin = new Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(563, 32);
            this.panel3.TabIndex = 2;
            // 
            // btnReplace
            // 
            this.btnReplace.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnReplace.Image = LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnReplace.Location = new Point(392, 2);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(90, 25);
            this.btnReplace.TabIndex = 4;
            this.btnReplace.Text = "&Alterar";
            this.btnReplace.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Image = LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnClose.Location = new Point(488, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(40, 25);
            this.btnClose.TabIndex = 6;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.lblInvertOnSell);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.dtgPreview);
            this.panel1.Controls.Add(this.lblPrice);
            this.panel1.Controls.Add(this.cmbPriceType);
            this.panel1.Controls.Add(this.cmbFracType);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblSymbol);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.nudPx);
            this.panel1.Controls.Add(this.nudOrderQty);
            this.panel1.Controls.Add(this.cmbSymbol);
            this.panel1.Controls.Add(this.lblQtyInfo);
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(3, 3, 3, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(564, 135);
            this.panel1.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.label4.BackColor = Color.FromArgb(54, 128, 209);
            this.label4.Location = new Point(312, 19);
            this.label4.Name = "label4";
            this.label4.Size = new Size(1, 104);
            this.label4.TabIndex = 34;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(323, 4);
            this.label2.Name = "label2";
            this.label2.Size = new Size(139, 13);
            this.label2.TabIndex = 33;
            this.label2.Text = "Prévia de ordens colocadas";
            // 
            // dtgPreview
            // 
            this.dtgPreview.AllowUserToAddRows = false;
            this.dtgPreview.AllowUserToDeleteRows = false;
            this.dtgPreview.AllowUserToResizeColumns = false;
            this.dtgPreview.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = Color.WhiteSmoke;
            this.dtgPreview.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dtgPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dtgPreview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            this.dtgPreview.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 7.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dtgPreview.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dtgPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgPreview.Columns.AddRange(new DataGridViewColumn[] {
                this.colSymbol,
                this.colOrderQty,
                this.colPrice});
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 7.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.dtgPreview.DefaultCellStyle = cellStyle;
            this.dtgPreview.Location = new Point(326, 20);
            this.dtgPreview.Name = "dtgPreview";
            this.dtgPreview.RowHeadersVisible = false;
            this.dtgPreview.Size = new Size(220, 104);
            this.dtgPreview.TabIndex = 32;
            this.dtgPreview.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dtgPreview_CellFormatting);
            // 
            // colSymbol
            // 
            this.colSymbol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colSymbol.DataPropertyName = "Symbol";
            this.colSymbol.HeaderText = "Ativo";
            this.colSymbol.Name = "colSymbol";
            // 
            // colOrderQty
            // 
            this.colOrderQty.DataPropertyName = "OrderQty";
            this.colOrderQty.HeaderText = "Qtd";
            this.colOrderQty.MinimumWidth = 30;
            this.colOrderQty.Name = "colOrderQty";
            this.colOrderQty.Width = 30;
            // 
            // colPrice
            // 
            this.colPrice.DataPropertyName = "Price";
            this.colPrice.HeaderText = "$";
            this.colPrice.MinimumWidth = 30;
            this.colPrice.Name = "colPrice";
            this.colPrice.Width = 30;
            // 
            // lblPrice
            // 
            this.lblPrice.AutoSize = true;
            this.lblPrice.Location = new Point(175, 54);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new Size(38, 13);
            this.lblPrice.TabIndex = 31;
            this.lblPrice.Text = "Preço:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(19, 54);
            this.label1.Name = "label1";
            this.label1.Size = new Size(59, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Fracionário";
            // 
            // lblSymbol
            // 
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new Point(19, 4);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new Size(67, 13);
            this.lblSymbol.TabIndex = 0;
            this.lblSymbol.Text = "Ativo/Nome:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(175, 4);
            this.label3.Name = "label3";
            this.label3.Size = new Size(62, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Quantidade";
            // 
            // nudPx
            // 
            this.nudPx.Location = new Point(178, 71);
            this.nudPx.Maximum = new decimal(new int[] { 2000000000, 0, 0, 0 });
            this.nudPx.Name = "nudPx";
            this.nudPx.Size = new Size(121, 20);
            this.nudPx.TabIndex = 4;
            this.nudPx.ThousandsSeparator = true;
            this.nudPx.ValueChanged += new EventHandler(this.nudPx_ValueChanged);
            // 
            // nudOrderQty
            // 
            this.nudOrderQty.Location = new Point(178, 21);
            this.nudOrderQty.Maximum = new decimal(new int[] { 2000000000, 0, 0, 0 });
            this.nudOrderQty.Name = "nudOrderQty";
            this.nudOrderQty.Size = new Size(121, 20);
            this.nudOrderQty.TabIndex = 4;
            this.nudOrderQty.ThousandsSeparator = true;
            this.nudOrderQty.ValueChanged += new EventHandler(this.nudOrderQty_ValueChanged);
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbSymbol.FormattingEnabled = true;
            this.cmbSymbol.Location = new Point(22, 20);
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.Size = new Size(121, 21);
            this.cmbSymbol.TabIndex = 2;
            // 
            // lblQtyInfo
            // 
            this.lblQtyInfo.AutoEllipsis = true;
            this.lblQtyInfo.ForeColor = Color.Gray;
            this.lblQtyInfo.Location = new Point(175, 43);
            this.lblQtyInfo.Name = "lblQtyInfo";
            this.lblQtyInfo.Size = new Size(123, 13);
            this.lblQtyInfo.TabIndex = 1;
            // 
            // cmbPriceType
            // 
            this.cmbPriceType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPriceType.FlatStyle = FlatStyle.Flat;
            this.cmbPriceType.FormattingEnabled = true;
            this.cmbPriceType.Location = new Point(177, 91);
            this.cmbPriceType.Name = "cmbPriceType";
            this.cmbPriceType.Selected = PriceType.None;
            this.cmbPriceType.Size = new Size(121, 21);
            this.cmbPriceType.TabIndex = 6;
            this.cmbPriceType.SelectedIndexChanged += new EventHandler(this.cmbPriceType_SelectedIndexChanged);
            // 
            // cmbFracType
            // 
            this.cmbFracType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFracType.FormattingEnabled = true;
            this.cmbFracType.Location = new Point(22, 70);
            this.cmbFracType.Name = "cmbFracType";
            this.cmbFracType.Selected = RoundingOptions.NoRounding;
            this.cmbFracType.Size = new Size(121, 21);
            this.cmbFracType.TabIndex = 6;
            this.cmbFracType.SelectedIndexChanged += new EventHandler(this.cmbFracType_SelectedIndexChanged);
            // 
            // lblInvertOnSell
            // 
            this.lblInvertOnSell.AutoSize = true;
            this.lblInvertOnSell.Location = new Point(178, 115);
            this.lblInvertOnSell.Name = "lblInvertOnSell";
            this.lblInvertOnSell.Size = new Size(120, 13);
            this.lblInvertOnSell.TabIndex = 35;
            this.lblInvertOnSell.Text = "Sinal invertido p/ venda";
            this.lblInvertOnSell.Visible = false;
            // 
            // FrmBasketOrder
            // 
            this.AcceptButton = this.btnReplace;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(565, 169);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "FrmBasketOrder";
            this.Text = "Ordem Basket";
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.dtgPreview).EndInit();
            ((ISupportInitialize)this.nudPx).EndInit();
            ((ISupportInitialize)this.nudOrderQty).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds the quantity and price-limit figures for one existing child order, grouped under
        /// Key.
        /// </summary>
        private class Data
        {
            public IUiOrder Order;
            public string Symbol;
            public double AvgPriceLimit;
            public double SentOrOpenQty;
            public double SentOrOpenQtyWithPriceLimit;
            public string ErrorMessage = "";

            public Data(IUiOrder order)
            {
                this.Order = order;
                var symbol = order.Symbol;
                var binfo = FeedDataMngr.GetUiSecurity(symbol);
                // A fractional security is filed under its underlying symbol, so fractional and
                // standard lots of the same asset share one key.
                if (binfo != null && binfo.IsFractional)
                {
                    symbol = binfo.UnderlyingSymbol;
                }
                this.Symbol = symbol;
                // A replaceable order counts its full OrderQty, while any other order counts only
                // what has been filled: OrderQty 500 with CumQty 200 gives 500 if replaceable and
                // 200 if not, and a missing value counts as 0.
                if (this.Order.IsReplaceable)
                {
                    this.SentOrOpenQty = this.Order.OrderQty ?? 0.0;
                }
                else
                {
                    this.SentOrOpenQty = this.Order.CumQty ?? 0.0;
                }
                // Without a limit price, AvgPriceLimit and SentOrOpenQtyWithPriceLimit stay 0, so
                // that order adds nothing to the priced totals.
                if (order.Price != null)
                {
                    this.AvgPriceLimit = order.Price.Value;
                    this.SentOrOpenQtyWithPriceLimit = this.SentOrOpenQty;
                }
            }

            public tuple<string, Side, string> Key => tuple.Make(this.Symbol, this.Order.BrokerOrder.Side, this.Order.BrokerOrder.Account);

            public void Merge(Data other)
            {
            }
        }
    }
}
