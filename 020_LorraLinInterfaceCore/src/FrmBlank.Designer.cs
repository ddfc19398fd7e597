namespace LorraLin.Interface.Core
{
    partial class FrmBlank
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
            this.components = new System.ComponentModel.Container();
            this.lblVersion = new System.Windows.Forms.Label();
            this.ctxClientLogo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiAToC = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAgora = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAlpes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAtiva = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSyderen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiZenleria = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiNorrano = new System.Windows.Forms.ToolStripMenuItem();
            this.btnBelvilor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCm = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCallaria = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAlviNex = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCoin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiElite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiFToN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiFator = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRalvavio = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAlritia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGradual = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEvvifen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLev = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLink = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTaltevia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiModal = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTalmetia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiJaltaRen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOToX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOcto = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOrama = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiProsper = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRaptor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTelbeno = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBrarazo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSynonex = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGarnetia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiTerra = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiBritelio = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUm = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEvrelia = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiXp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiObledor = new System.Windows.Forms.ToolStripMenuItem();
            this.picClientLogo = new System.Windows.Forms.PictureBox();
            this.picLorraLin = new System.Windows.Forms.PictureBox();
            this.lnkSite = new System.Windows.Forms.LinkLabel();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.tsiEvnevel = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxClientLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClientLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLorraLin)).BeginInit();
            this.tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(3, 459);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(46, 13);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = "Versão: ";
            // 
            // ctxClientLogo
            // 
            this.ctxClientLogo.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxClientLogo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiAToC,
            this.tsiFToN,
            this.tsiOToX});
            this.ctxClientLogo.Name = "ctxClientLogo";
            this.ctxClientLogo.Size = new System.Drawing.Size(181, 92);
            // 
            // tsiAToC
            // 
            this.tsiAToC.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiAgora,
            this.tsiAlpes,
            this.tsiAtiva,
            this.tsiSyderen,
            this.tsiZenleria,
            this.tsiNorrano,
            this.btnBelvilor,
            this.tsiCm,
            this.tsiCallaria,
            this.tsiAlviNex,
            this.tsiCoin,
            this.tsiElite});
            this.tsiAToC.Name = "tsiAToC";
            this.tsiAToC.Size = new System.Drawing.Size(180, 22);
            this.tsiAToC.Text = "&A-E";
            // 
            // tsiAgora
            // 
            this.tsiAgora.Name = "tsiAgora";
            this.tsiAgora.Size = new System.Drawing.Size(180, 22);
            this.tsiAgora.Text = "Ag";
            this.tsiAgora.Click += new System.EventHandler(this.tsiAgora_Click);
            // 
            // tsiAlpes
            // 
            this.tsiAlpes.Name = "tsiAlpes";
            this.tsiAlpes.Size = new System.Drawing.Size(180, 22);
            this.tsiAlpes.Text = "Al";
            this.tsiAlpes.Click += new System.EventHandler(this.tsiAlpes_Click);
            // 
            // tsiAtiva
            // 
            this.tsiAtiva.Name = "tsiAtiva";
            this.tsiAtiva.Size = new System.Drawing.Size(180, 22);
            this.tsiAtiva.Text = "At";
            this.tsiAtiva.Click += new System.EventHandler(this.tsiAtiva_Click);
            // 
            // tsiSyderen
            // 
            this.tsiSyderen.Name = "tsiSyderen";
            this.tsiSyderen.Size = new System.Drawing.Size(180, 22);
            this.tsiSyderen.Text = "Ba";
            this.tsiSyderen.Click += new System.EventHandler(this.tsiSyderen_Click);
            // 
            // tsiZenleria
            // 
            this.tsiZenleria.Name = "tsiZenleria";
            this.tsiZenleria.Size = new System.Drawing.Size(180, 22);
            this.tsiZenleria.Text = "Brad";
            this.tsiZenleria.Click += new System.EventHandler(this.tsiZenleria_Click);
            // 
            // tsiNorrano
            // 
            this.tsiNorrano.Name = "tsiNorrano";
            this.tsiNorrano.Size = new System.Drawing.Size(180, 22);
            this.tsiNorrano.Text = "Bras";
            this.tsiNorrano.Click += new System.EventHandler(this.tsiNorrano_Click);
            // 
            // btnBelvilor
            // 
            this.btnBelvilor.Name = "btnBelvilor";
            this.btnBelvilor.Size = new System.Drawing.Size(180, 22);
            this.btnBelvilor.Text = "Bt";
            this.btnBelvilor.Click += new System.EventHandler(this.btnBelvilor_Click);
            // 
            // tsiCm
            // 
            this.tsiCm.Name = "tsiCm";
            this.tsiCm.Size = new System.Drawing.Size(180, 22);
            this.tsiCm.Text = "Ca";
            this.tsiCm.Click += new System.EventHandler(this.tsiCm_Click);
            // 
            // tsiCallaria
            // 
            this.tsiCallaria.Name = "tsiCallaria";
            this.tsiCallaria.Size = new System.Drawing.Size(180, 22);
            this.tsiCallaria.Text = "Ci";
            this.tsiCallaria.Click += new System.EventHandler(this.tsiCallaria_Click);
            // 
            // tsiAlviNex
            // 
            this.tsiAlviNex.Name = "tsiAlviNex";
            this.tsiAlviNex.Size = new System.Drawing.Size(180, 22);
            this.tsiAlviNex.Text = "Cr";
            this.tsiAlviNex.Click += new System.EventHandler(this.tsiAlviNex_Click);
            // 
            // tsiCoin
            // 
            this.tsiCoin.Name = "tsiCoin";
            this.tsiCoin.Size = new System.Drawing.Size(180, 22);
            this.tsiCoin.Text = "Co";
            this.tsiCoin.Click += new System.EventHandler(this.tsiCoin_Click);
            // 
            // tsiElite
            // 
            this.tsiElite.Name = "tsiElite";
            this.tsiElite.Size = new System.Drawing.Size(180, 22);
            this.tsiElite.Text = "&E";
            this.tsiElite.Click += new System.EventHandler(this.tsiElite_Click);
            // 
            // tsiFToN
            // 
            this.tsiFToN.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiFator,
            this.tsiRalvavio,
            this.tsiAlritia,
            this.tsiGradual,
            this.tsiGuide,
            this.tsiEvvifen,
            this.tsiLev,
            this.tsiLink,
            this.tsiTaltevia,
            this.tsiModal,
            this.tsiTalmetia,
            this.tsiJaltaRen});
            this.tsiFToN.Name = "tsiFToN";
            this.tsiFToN.Size = new System.Drawing.Size(180, 22);
            this.tsiFToN.Text = "&F-N";
            // 
            // tsiFator
            // 
            this.tsiFator.Name = "tsiFator";
            this.tsiFator.Size = new System.Drawing.Size(180, 22);
            this.tsiFator.Text = "Fa";
            this.tsiFator.Click += new System.EventHandler(this.tsiFator_Click);
            // 
            // tsiRalvavio
            // 
            this.tsiRalvavio.Name = "tsiRalvavio";
            this.tsiRalvavio.Size = new System.Drawing.Size(180, 22);
            this.tsiRalvavio.Text = "&Fc";
            this.tsiRalvavio.Click += new System.EventHandler(this.tsiRalvavio_Click);
            // 
            // tsiAlritia
            // 
            this.tsiAlritia.Name = "tsiAlritia";
            this.tsiAlritia.Size = new System.Drawing.Size(180, 22);
            this.tsiAlritia.Text = "G&e";
            this.tsiAlritia.Click += new System.EventHandler(this.tsiAlritia_Click);
            // 
            // tsiGradual
            // 
            this.tsiGradual.Name = "tsiGradual";
            this.tsiGradual.Size = new System.Drawing.Size(180, 22);
            this.tsiGradual.Text = "&Gra";
            this.tsiGradual.Click += new System.EventHandler(this.tsiGradual_Click);
            // 
            // tsiGuide
            // 
            this.tsiGuide.Name = "tsiGuide";
            this.tsiGuide.Size = new System.Drawing.Size(180, 22);
            this.tsiGuide.Text = "G&ui";
            this.tsiGuide.Click += new System.EventHandler(this.tsiGuide_Click);
            // 
            // tsiEvvifen
            // 
            this.tsiEvvifen.Name = "tsiEvvifen";
            this.tsiEvvifen.Size = new System.Drawing.Size(180, 22);
            this.tsiEvvifen.Text = "Ic";
            this.tsiEvvifen.Click += new System.EventHandler(this.tsiEvvifen_Click);
            // 
            // tsiLev
            // 
            this.tsiLev.AccessibleName = "tsiLev";
            this.tsiLev.Name = "tsiLev";
            this.tsiLev.Size = new System.Drawing.Size(180, 22);
            this.tsiLev.Text = "Lev";
            this.tsiLev.Click += new System.EventHandler(this.tsiLev_Click);
            // 
            // tsiLink
            // 
            this.tsiLink.Name = "tsiLink";
            this.tsiLink.Size = new System.Drawing.Size(180, 22);
            this.tsiLink.Text = "Link";
            this.tsiLink.Click += new System.EventHandler(this.tsiLink_Click);
            // 
            // tsiTaltevia
            // 
            this.tsiTaltevia.Name = "tsiTaltevia";
            this.tsiTaltevia.Size = new System.Drawing.Size(180, 22);
            this.tsiTaltevia.Text = "Mi";
            this.tsiTaltevia.Click += new System.EventHandler(this.tsiTaltevia_Click);
            // 
            // tsiModal
            // 
            this.tsiModal.Name = "tsiModal";
            this.tsiModal.Size = new System.Drawing.Size(180, 22);
            this.tsiModal.Text = "&Mo";
            this.tsiModal.Click += new System.EventHandler(this.tsiModal_Click);
            // 
            // tsiTalmetia
            // 
            this.tsiTalmetia.Name = "tsiTalmetia";
            this.tsiTalmetia.Size = new System.Drawing.Size(180, 22);
            this.tsiTalmetia.Text = "&Ne";
            this.tsiTalmetia.Click += new System.EventHandler(this.tsiTalmetia_Click);
            // 
            // tsiJaltaRen
            // 
            this.tsiJaltaRen.Name = "tsiJaltaRen";
            this.tsiJaltaRen.Size = new System.Drawing.Size(180, 22);
            this.tsiJaltaRen.Text = "No";
            this.tsiJaltaRen.Click += new System.EventHandler(this.tsiJaltaRen_Click);
            // 
            // tsiOToX
            // 
            this.tsiOToX.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiOcto,
            this.tsiOrama,
            this.tsiProsper,
            this.tsiRaptor,
            this.tsiTelbeno,
            this.tsiBrarazo,
            this.tsiSynonex,
            this.tsiGarnetia,
            this.tsiTerra,
            this.tsiBritelio,
            this.tsiUm,
            this.tsiEvrelia,
            this.tsiEvnevel,
            this.tsiXp,
            this.tsiObledor});
            this.tsiOToX.Name = "tsiOToX";
            this.tsiOToX.Size = new System.Drawing.Size(180, 22);
            this.tsiOToX.Text = "O-X";
            // 
            // tsiOcto
            // 
            this.tsiOcto.Name = "tsiOcto";
            this.tsiOcto.Size = new System.Drawing.Size(180, 22);
            this.tsiOcto.Text = "Oc";
            this.tsiOcto.Click += new System.EventHandler(this.tsiOcto_Click);
            // 
            // tsiOrama
            // 
            this.tsiOrama.Name = "tsiOrama";
            this.tsiOrama.Size = new System.Drawing.Size(180, 22);
            this.tsiOrama.Text = "Or";
            this.tsiOrama.Click += new System.EventHandler(this.tsiOrama_Click);
            // 
            // tsiProsper
            // 
            this.tsiProsper.Name = "tsiProsper";
            this.tsiProsper.Size = new System.Drawing.Size(180, 22);
            this.tsiProsper.Text = "&P";
            this.tsiProsper.Click += new System.EventHandler(this.tsiProsper_Click);
            // 
            // tsiRaptor
            // 
            this.tsiRaptor.Name = "tsiRaptor";
            this.tsiRaptor.Size = new System.Drawing.Size(180, 22);
            this.tsiRaptor.Text = "R&a";
            this.tsiRaptor.Click += new System.EventHandler(this.tsiRaptor_Click);
            // 
            // tsiTelbeno
            // 
            this.tsiTelbeno.Name = "tsiTelbeno";
            this.tsiTelbeno.Size = new System.Drawing.Size(180, 22);
            this.tsiTelbeno.Text = "&Re";
            this.tsiTelbeno.Click += new System.EventHandler(this.tsiTelbeno_Click);
            // 
            // tsiBrarazo
            // 
            this.tsiBrarazo.Name = "tsiBrarazo";
            this.tsiBrarazo.Size = new System.Drawing.Size(180, 22);
            this.tsiBrarazo.Text = "Sl";
            this.tsiBrarazo.Click += new System.EventHandler(this.tsiBrarazo_Click);
            // 
            // tsiSynonex
            // 
            this.tsiSynonex.Name = "tsiSynonex";
            this.tsiSynonex.Size = new System.Drawing.Size(180, 22);
            this.tsiSynonex.Text = "So";
            this.tsiSynonex.Click += new System.EventHandler(this.tsiSynonex_Click);
            // 
            // tsiGarnetia
            // 
            this.tsiGarnetia.Name = "tsiGarnetia";
            this.tsiGarnetia.Size = new System.Drawing.Size(180, 22);
            this.tsiGarnetia.Text = "Sp";
            this.tsiGarnetia.Click += new System.EventHandler(this.tsiGarnetia_Click);
            // 
            // tsiTerra
            // 
            this.tsiTerra.Name = "tsiTerra";
            this.tsiTerra.Size = new System.Drawing.Size(180, 22);
            this.tsiTerra.Text = "&Te";
            this.tsiTerra.Click += new System.EventHandler(this.tsiTerra_Click);
            // 
            // tsiBritelio
            // 
            this.tsiBritelio.Name = "tsiBritelio";
            this.tsiBritelio.Size = new System.Drawing.Size(180, 22);
            this.tsiBritelio.Text = "&To";
            this.tsiBritelio.Click += new System.EventHandler(this.tsiBritelio_Click);
            // 
            // tsiUm
            // 
            this.tsiUm.Name = "tsiUm";
            this.tsiUm.Size = new System.Drawing.Size(180, 22);
            this.tsiUm.Text = "&U";
            this.tsiUm.Click += new System.EventHandler(this.tsiUm_Click);
            // 
            // tsiEvrelia
            // 
            this.tsiEvrelia.Name = "tsiEvrelia";
            this.tsiEvrelia.Size = new System.Drawing.Size(180, 22);
            this.tsiEvrelia.Text = "&Vi";
            this.tsiEvrelia.Click += new System.EventHandler(this.tsiEvrelia_Click);
            // 
            // tsiXp
            // 
            this.tsiXp.Name = "tsiXp";
            this.tsiXp.Size = new System.Drawing.Size(180, 22);
            this.tsiXp.Text = "&X";
            this.tsiXp.Click += new System.EventHandler(this.tsiXp_Click);
            // 
            // tsiObledor
            // 
            this.tsiObledor.Name = "tsiObledor";
            this.tsiObledor.Size = new System.Drawing.Size(180, 22);
            this.tsiObledor.Text = "X&q";
            this.tsiObledor.Click += new System.EventHandler(this.tsiObledor_Click);
            // 
            // picClientLogo
            // 
            this.picClientLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picClientLogo.Location = new System.Drawing.Point(141, 61);
            this.picClientLogo.Name = "picClientLogo";
            this.picClientLogo.Size = new System.Drawing.Size(328, 189);
            this.picClientLogo.TabIndex = 0;
            this.picClientLogo.TabStop = false;
            this.picClientLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picClientLogo_MouseDown);
            // 
            // picLorraLin
            // 
            this.picLorraLin.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picLorraLin.Image = global::LorraLin.Interface.Core.Properties.Resources.logo_lorralin;
            this.picLorraLin.Location = new System.Drawing.Point(225, 325);
            this.picLorraLin.Name = "picLorraLin";
            this.picLorraLin.Size = new System.Drawing.Size(160, 106);
            this.picLorraLin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLorraLin.TabIndex = 0;
            this.picLorraLin.TabStop = false;
            // 
            // lnkSite
            // 
            this.lnkSite.ActiveLinkColor = System.Drawing.Color.Black;
            this.lnkSite.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lnkSite.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkSite.LinkColor = System.Drawing.Color.DarkGray;
            this.lnkSite.Location = new System.Drawing.Point(141, 445);
            this.lnkSite.Name = "lnkSite";
            this.lnkSite.Size = new System.Drawing.Size(328, 13);
            this.lnkSite.TabIndex = 7;
            this.lnkSite.TabStop = true;
            this.lnkSite.Tag = "http://www.quotestation.example";
            this.lnkSite.Text = "www.quotestation.example";
            this.lnkSite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lnkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSite_LinkClicked);
            // 
            // tlp
            // 
            this.tlp.ColumnCount = 1;
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.Controls.Add(this.picClientLogo, 0, 0);
            this.tlp.Controls.Add(this.picLorraLin, 0, 1);
            this.tlp.Controls.Add(this.lblVersion, 0, 4);
            this.tlp.Controls.Add(this.lnkSite, 0, 2);
            this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp.Location = new System.Drawing.Point(0, 0);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 5;
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp.Size = new System.Drawing.Size(611, 472);
            this.tlp.TabIndex = 8;
            // 
            // tsiEvnevel
            // 
            this.tsiEvnevel.Name = "tsiEvnevel";
            this.tsiEvnevel.Size = new System.Drawing.Size(180, 22);
            this.tsiEvnevel.Text = "&W";
            this.tsiEvnevel.Click += new System.EventHandler(this.tsiEvnevel_Click);
            // 
            // FrmBlank
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(611, 472);
            this.Controls.Add(this.tlp);
            this.Name = "FrmBlank";
            this.Text = "FrmBlank";
            this.Load += new System.EventHandler(this.FrmBlank_Load);
            this.ctxClientLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClientLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLorraLin)).EndInit();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picLorraLin;
        private System.Windows.Forms.PictureBox picClientLogo;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.ContextMenuStrip ctxClientLogo;
        private System.Windows.Forms.ToolStripMenuItem tsiLink;
        private System.Windows.Forms.ToolStripMenuItem tsiXp;
        private System.Windows.Forms.ToolStripMenuItem tsiProsper;
        private System.Windows.Forms.ToolStripMenuItem tsiEvvifen;
        private System.Windows.Forms.ToolStripMenuItem tsiGarnetia;
        private System.Windows.Forms.LinkLabel lnkSite;
        private System.Windows.Forms.ToolStripMenuItem tsiBrarazo;
        private System.Windows.Forms.ToolStripMenuItem tsiSynonex;
        private System.Windows.Forms.ToolStripMenuItem tsiOcto;
        private System.Windows.Forms.ToolStripMenuItem tsiBritelio;
        private System.Windows.Forms.ToolStripMenuItem tsiFator;
        private System.Windows.Forms.ToolStripMenuItem tsiGuide;
        private System.Windows.Forms.ToolStripMenuItem tsiTelbeno;
        private System.Windows.Forms.ToolStripMenuItem tsiObledor;
        private System.Windows.Forms.ToolStripMenuItem tsiUm;
        private System.Windows.Forms.ToolStripMenuItem tsiGradual;
        private System.Windows.Forms.ToolStripMenuItem tsiTerra;
        private System.Windows.Forms.ToolStripMenuItem tsiOrama;
        private System.Windows.Forms.ToolStripMenuItem tsiAlritia;
        private System.Windows.Forms.ToolStripMenuItem tsiTalmetia;
        private System.Windows.Forms.ToolStripMenuItem tsiRalvavio;
        private System.Windows.Forms.ToolStripMenuItem tsiModal;
        private System.Windows.Forms.ToolStripMenuItem tsiTaltevia;
        private System.Windows.Forms.ToolStripMenuItem tsiJaltaRen;
        private System.Windows.Forms.ToolStripMenuItem tsiAToC;
        private System.Windows.Forms.ToolStripMenuItem tsiAgora;
        private System.Windows.Forms.ToolStripMenuItem tsiAlpes;
        private System.Windows.Forms.ToolStripMenuItem tsiAtiva;
        private System.Windows.Forms.ToolStripMenuItem tsiSyderen;
        private System.Windows.Forms.ToolStripMenuItem tsiZenleria;
        private System.Windows.Forms.ToolStripMenuItem tsiNorrano;
        private System.Windows.Forms.ToolStripMenuItem btnBelvilor;
        private System.Windows.Forms.ToolStripMenuItem tsiCm;
        private System.Windows.Forms.ToolStripMenuItem tsiCallaria;
        private System.Windows.Forms.ToolStripMenuItem tsiAlviNex;
        private System.Windows.Forms.ToolStripMenuItem tsiCoin;
        private System.Windows.Forms.ToolStripMenuItem tsiFToN;
        private System.Windows.Forms.ToolStripMenuItem tsiOToX;
        private System.Windows.Forms.ToolStripMenuItem tsiElite;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.ToolStripMenuItem tsiEvrelia;
        private System.Windows.Forms.ToolStripMenuItem tsiRaptor;
        private System.Windows.Forms.ToolStripMenuItem tsiLev;
        private System.Windows.Forms.ToolStripMenuItem tsiEvnevel;
    }
}
