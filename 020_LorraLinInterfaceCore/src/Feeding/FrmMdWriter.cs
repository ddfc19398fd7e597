using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding.MdWriter;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Front of the market data writer: one output path (with the "{date:FORMAT}" and "{symbol}" tags), the
    /// symbols and an active switch, handed to MdWriterManager on Apply. There is one window for the
    /// whole program; closing it only hides it, so the settings stay.
    /// </summary>
    public class FrmMdWriter : Form
    {
        static FrmMdWriter _instance;

        MdWriterManager _manager = new MdWriterManager();
        MdWriterConfig _config = new MdWriterConfig();

        CheckBox chkActive;
        TextBox txtPath;
        TextBox txtSymbols;
        Button btnApply;

        public static FrmMdWriter Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                    _instance = new FrmMdWriter();
                return _instance;
            }
        }

        FrmMdWriter()
        {
            InitializeComponent();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        void btnApply_Click(object sender, EventArgs e)
        {
            _config.Active = chkActive.Checked;
            _config.Path = txtPath.Text.Trim();
            _config.Symbols.Clear();
            foreach (string symbol in txtSymbols.Text.Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                _config.Symbols.Add(symbol.ToUpperInvariant());

            _manager.ApplyConfigs(new List<MdWriterConfig> { _config });
        }

        void InitializeComponent()
        {
            var tlp = new TableLayoutPanel();
            chkActive = new CheckBox();
            txtPath = new TextBox();
            txtSymbols = new TextBox();
            btnApply = new Button();

            tlp.ColumnCount = 2;
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlp.Dock = DockStyle.Fill;
            tlp.Controls.Add(new Label { Text = "Arquivo ({symbol}, {date:yyyyMMdd}):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            tlp.Controls.Add(txtPath, 1, 0);
            tlp.Controls.Add(new Label { Text = "Ativos:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            tlp.Controls.Add(txtSymbols, 1, 1);
            tlp.Controls.Add(chkActive, 0, 2);
            tlp.Controls.Add(btnApply, 1, 2);

            txtPath.Dock = DockStyle.Fill;
            txtSymbols.Dock = DockStyle.Fill;
            chkActive.Text = "Ativo";
            btnApply.Text = "Aplicar";
            btnApply.Anchor = AnchorStyles.Right;
            btnApply.Click += btnApply_Click;

            ClientSize = new System.Drawing.Size(420, 100);
            Controls.Add(tlp);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Gravação de market data";
        }
    }
}
