using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// List of the news received from the feed, newest last, filtered by the search text (symbol
    /// prefix, or text in the headline or body). In request-for-quote mode only RFQ news is listed
    /// (see UiNewsFilter). A double click opens the news text.
    /// </summary>
    public class FrmNews : FrmBase
    {
        IRegistry _context;
        UiNewsFilter _filter;
        BindingList<IUiNews> _list = new BindingList<IUiNews>();
        ListDataSync<string, IUiNews> _sync;

        TextBox txtSearch;
        DataGridView dtg;

        public FrmNews(IRegistry context)
            : this(context, false)
        {
        }

        public FrmNews(IRegistry context, bool requestForQuote)
        {
            _context = context;
            InitializeComponent();
            Text = requestForQuote ? "Notícias RFQ" : "Notícias";

            _filter = new UiNewsFilter(requestForQuote);
            _sync = new ListDataSync<string, IUiNews>(UiNews.GetKey, _list, this);
            _sync.Filter = _filter;
            dtg.DataSource = _list;
            FeedDataMngr.UiNews.AddSync(_sync);
            // The news already received are rows now: the window has no handle yet to take them later.
            _sync.Update();
        }

        protected override void OnClosed(EventArgs e)
        {
            FeedDataMngr.UiNews.RemoveSync(_sync);
            base.OnClosed(e);
        }

        void txtSearch_TextChanged(object sender, EventArgs e)
        {
            string text = txtSearch.Text.Trim();
            _filter.SearchText = text.Length != 0 ? text : null;
            // The filter raises nothing by itself; every item is passed through it again.
            FeedDataMngr.UiNews.FullRefresh();
        }

        void dtg_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            IUiNews news = (IUiNews)dtg.Rows[e.RowIndex].DataBoundItem;
            FrmNewsText frm = new FrmNewsText(_context, news);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.Show(this);
        }

        static DataGridViewTextBoxColumn NewColumn(string property, string header)
        {
            var col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = property;
            col.HeaderText = header;
            return col;
        }

        void InitializeComponent()
        {
            txtSearch = new TextBox();
            dtg = new DataGridView();
            ((ISupportInitialize)dtg).BeginInit();
            SuspendLayout();

            txtSearch.Dock = DockStyle.Top;
            txtSearch.TextChanged += txtSearch_TextChanged;

            var colTime = NewColumn("OrigTime", "Hora");
            colTime.DefaultCellStyle.Format = "HH:mm:ss";
            var colHeadline = NewColumn("Headline", "Manchete");
            colHeadline.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dtg.AllowUserToAddRows = false;
            dtg.AllowUserToDeleteRows = false;
            dtg.AutoGenerateColumns = false;
            dtg.Columns.AddRange(new DataGridViewColumn[] { colTime, NewColumn("Symbol", "Ativo"), colHeadline, NewColumn("SourceAgency", "Fonte") });
            dtg.Dock = DockStyle.Fill;
            dtg.ReadOnly = true;
            dtg.RowHeadersVisible = false;
            dtg.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtg.CellDoubleClick += dtg_CellDoubleClick;

            ClientSize = new System.Drawing.Size(600, 400);
            Controls.Add(dtg);
            Controls.Add(txtSearch);
            Name = "FrmNews";
            ((ISupportInitialize)dtg).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
