/*
 * Shows a client's logo centred above the product logo, with a version label and a site link
 * below. Setting Client picks a resource bitmap for the chosen client, centres the product logo
 * horizontally at 60% of the client-area height, moves the link under it, then stacks the client
 * logo 32 px above the product logo. The form's Load handler applies the static DefaultClient and
 * the configured link settings. A right-click on the client logo opens a menu whose items each set
 * Client, but only while the static LockLogos is false. LockLogos, DefaultClient and the two
 * layout fields are static, so they are shared by every instance of the form.
 */
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmBlank : Form
    {
        public FrmBlank()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When locked (default), the user cannot change
        ///   the logo displayed.
        /// </summary>
        public static bool LockLogos
        {
            get { return _lockLogos; }
            set { _lockLogos = value; }
        }
        /// <summary>
        /// Starts true, so the right-click client menu stays hidden until some caller sets
        /// LockLogos to false. Being static, one change affects every open form.
        /// </summary>
        private static bool _lockLogos = true;

        public static Clients DefaultClient
        {
            get { return FrmBlank._defaultClient; }
            set { FrmBlank._defaultClient = value; }
        }
        /// <summary>
        /// Read only in FrmBlank_Load, so a change takes effect on forms loaded after it is set,
        /// not on forms already shown.
        /// </summary>
        private static Clients _defaultClient = Clients.None;

        /// <summary>
        /// Gap in pixels between the bottom of the client logo and the top of the product logo,
        /// used by UpdateClientLogoPosition.
        /// </summary>
        private static int _clientToLorraLinLogoDistance = 32;
        /// <summary>
        /// Fraction of the client-area height used as the product logo's Top. Both fields are reset
        /// at the start of every Client assignment.
        /// </summary>
        private static double _picLorralinTop = 0.6;

        /// <summary>
        /// Values are positional from zero. Generic shares None's value, so the two cannot be told
        /// apart and take the same switch branch.
        /// </summary>
        public enum Clients
        {
            None,
            Agora,
            Alpes,
            Ativa,
            Syderen,
            Norrano,
            Belvilor,
            Callaria,
            Cm,
            Coin,
            AlviNex,
            Elite,
            Fator,
            RalvaVio,
            Alritia,
            Gradual,
            Guide,
            Evvifen,
            Link,
            Lev,
            Taltevia,
            Modal,
            Talmetia,
            JaltaRen,
            Octo,
            Orama,
            LorraLin,
            Plural,
            Prosper,
            Raptor,
            Garnetia,
            BRARAZO,
            Synonex,
            Telbeno,
            Zenleria,
            Terra,
            Britelio,
            Evrelia,
            Obledor,
            Um,
            Xp,
            LorralinDev,
            Evnevel,
            DMA4,
            TalteviaDMA4,
            /// <summary>
            /// No particular client: the same as None.
            /// </summary>
            Generic = None,
        };

        /// <summary>
        /// Write-only; there is no getter, so the chosen client is not stored on the form. The
        /// steps run in a fixed order: the logo is chosen, the product logo is placed, the link is
        /// moved, and the client logo is placed last against the product logo's new position.
        /// </summary>
        public Clients Client
        {
            set
            {
                Log.Trace("FrmBlank.Client = {0}", value);

                // Set true here, so the link-repositioning block below runs on every assignment.
                bool akamai = true;
                _picLorralinTop = 0.6;
                _clientToLorraLinLogoDistance = 32;
                // Each assignment also resets the start of the main window's title to the
                // configured commercial name plus the fixed suffix.
                FrmMain.Instance.TitleStart = Config.Application.ApplicationComercialName + " - Quote Station";

                switch (value)
                {
                    case Clients.None:
                    case Clients.LorraLin:
                    case Clients.Plural:
                    case Clients.LorralinDev:
                    // Any member without its own case falls here, including None, Generic,
                    // LorraLin, Plural, LorralinDev, DMA4 and TalteviaDMA4. The client logo is
                    // then cleared, and UpdateClientLogoPosition keeps the box's old size.
                    default:
                        this.picClientLogo.Image = null;
                        break;

                    case Clients.Agora:
                        // Each client case goes through the ClientLogo setter rather than
                        // assigning the image directly, so the box is resized to the bitmap and
                        // centred. It is placed against the product logo's old position until the
                        // final UpdateClientLogoPosition call.
                        this.ClientLogo = Resources.logo_cliente_agora;
                        break;

                    case Clients.Alpes:
                        this.ClientLogo = Resources.logo_cliente_alpes;
                        break;

                    case Clients.Ativa:
                        this.ClientLogo = Resources.logo_cliente_ativa;
                        break;

                    case Clients.Norrano:
                        this.ClientLogo = Resources.logo_cliente_norrano;
                        break;

                    case Clients.AlviNex:
                        this.ClientLogo = Resources.logo_cliente_alvinex;
                        break;

                    case Clients.Evvifen:
                        this.ClientLogo = Resources.logo_cliente_evvifen;
                        break;
                    case Clients.Syderen:
                        this.ClientLogo = Resources.logo_cliente_syderen;
                        break;
                    case Clients.Callaria:
                        this.ClientLogo = Resources.logo_cliente_callaria;
                        break;
                    case Clients.Cm:
                        this.ClientLogo = Resources.logo_cliente_cm;
                        break;
                    case Clients.Link:
                        this.ClientLogo = Resources.logo_cliente_link;
                        break;
                    case Clients.Lev:
                        this.ClientLogo = Resources.logo_cliente_lev;
                        break;
                    case Clients.Modal:
                        this.ClientLogo = Resources.logo_cliente_modal;
                        break;
                    case Clients.Talmetia:
                        this.ClientLogo = Resources.logo_cliente_talmetia;
                        break;
                    case Clients.Octo:
                        this.ClientLogo = Resources.logo_cliente_octo;
                        break;
                    case Clients.Orama:
                        this.ClientLogo = Resources.logo_cliente_orama;
                        break;
                    case Clients.Prosper:
                        this.ClientLogo = Resources.logo_cliente_prosper;
                        break;
                    case Clients.Raptor:
                        this.ClientLogo = Resources.logo_cliente_raptor;
                        break;
                    case Clients.BRARAZO:
                        this.ClientLogo = Resources.logo_cliente_brarazo;
                        break;
                    case Clients.Garnetia:
                        this.ClientLogo = Resources.logo_cliente_garnetia;
                        break;
                    case Clients.Synonex:
                        this.ClientLogo = Resources.logo_cliente_synonex;
                        break;
                    case Clients.Taltevia:
                        this.ClientLogo = Resources.logo_cliente_taltevia;
                        break;
                    case Clients.JaltaRen:
                        this.ClientLogo = Resources.logo_cliente_jaltaren;
                        break;
                    case Clients.Xp:
                        this.ClientLogo = Resources.logo_cliente_xp;
                        break;
                    case Clients.Terra:
                        this.ClientLogo = Resources.logo_cliente_terra;
                        break;
                    case Clients.Britelio:
                        this.ClientLogo = Resources.logo_cliente_britelio;
                        break;
                    case Clients.Evrelia:
                        this.ClientLogo = Resources.logo_cliente_evrelia;
                        break;
                    case Clients.Elite:
                        this.ClientLogo = Resources.logo_cliente_elite;
                        break;
                    case Clients.Fator:
                        this.ClientLogo = Resources.logo_cliente_fator;
                        break;
                    case Clients.RalvaVio:
                        this.ClientLogo = Resources.logo_cliente_ralvavio;
                        break;
                    case Clients.Alritia:
                        this.ClientLogo = Resources.logo_cliente_alritia;
                        break;
                    case Clients.Guide:
                        this.ClientLogo = Resources.logo_cliente_guide;
                        break;
                    case Clients.Gradual:
                        this.ClientLogo = Resources.logo_cliente_gradual;
                        break;
                    case Clients.Telbeno:
                        this.ClientLogo = Resources.logo_cliente_renascença;
                        break;
                    case Clients.Zenleria:
                        this.ClientLogo = Resources.logo_cliente_zenleria;
                        break;
                    case Clients.Belvilor:
                        this.ClientLogo = Resources.logo_cliente_belvilor;
                        break;
                    case Clients.Evnevel:
                        this.ClientLogo = Resources.logo_cliente_evnevel;
                        break;
                    case Clients.Obledor:
                        this.ClientLogo = Resources.logo_cliente_obledor;
                        break;
                    case Clients.Um:
                        this.ClientLogo = Resources.logo_cliente_um;
                        break;
                    case Clients.Coin:
                        this.ClientLogo = Resources.logo_cliente_coin;
                        break;
                }

                // LorraLin Logo
                this.picLorraLin.Anchor = AnchorStyles.None;
                // Needs picLorraLin to have an image, which the designer assigns. The box takes
                // the image's own size, so the centring below uses the real logo width.
                picLorraLin.Size = picLorraLin.Image.Size;
                // Centres on the client area. For example, with a 611 px client width and a 160 px
                // wide logo, Left = (611 - 160) / 2 = 225.
                picLorraLin.Left = (this.ClientRectangle.Width - picLorraLin.Width) / 2;
                // The product logo's Top is 60% of the client height, truncated. For a 472 px
                // client height, (int)(472 * 0.6) = 283.
                picLorraLin.Top = (int)(this.ClientRectangle.Height * _picLorralinTop);
                if (akamai)
                {
                    this.lnkSite.Anchor = AnchorStyles.None;
                    this.lnkSite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    // The link sits directly under the product logo. It takes the client logo's
                    // current horizontal span, widened by 50 px on each side. For a client logo at
                    // Left 155 and 300 px wide, the link gets Left 105 and Width 400. Because this
                    // runs before the final UpdateClientLogoPosition, it uses the client logo's
                    // position from the ClientLogo setter, or the previous one when the image was
                    // cleared.
                    this.lnkSite.Top = picLorraLin.Bottom;
                    this.lnkSite.Left = picClientLogo.Left - 50;
                    this.lnkSite.Width = picClientLogo.Width + 100;
                }

                // Places the client logo against the product logo's new Top. Without this call it
                // would still be placed against the old Top from the ClientLogo setter.
                UpdateClientLogoPosition();
            }
        }

        /// <summary>
        /// Write-only. It sets the image and lays out the client logo at once, so callers outside
        /// the Client switch also get the logo sized and centred.
        /// </summary>
        public System.Drawing.Bitmap ClientLogo
        {
            set
            {
                this.picClientLogo.Image = value;
                UpdateClientLogoPosition();
            }
        }


        // ----------------------------------------------------------
        private void FrmBlank_Load(object sender, System.EventArgs e)
        {
            // The designer text ends in "Versão: ", so the version is appended to that label. Load
            // runs once per form, so the version is not appended twice.
            this.lblVersion.Text = this.lblVersion.Text + Version.Text;
            // Runs the full Client layout with the static default. With the initial value None
            // this clears the client logo and still places the product logo and link.
            Client = DefaultClient;
            this.lnkSite.Visible = Config.Application.SiteLinksVisible;


            // Only the displayed text comes from siteLink. The address opened on click stays the
            // one in lnkSite.Tag.
            string siteLink = Config.Application.SiteLink;
            string emailLink = Config.Application.EmailLink;
            bool siteLinkClickable = Config.Application.SiteLinkClickable;

            // When no link is configured, the designer's text is kept.
            if (siteLink != null)
            {
                this.lnkSite.Text = siteLink;
            }
            // A disabled LinkLabel raises no LinkClicked, so the link is shown but cannot open
            // anything.
            if (!siteLinkClickable)
            {
                this.lnkSite.Enabled = false;
            }


        }

        /// <summary>
        /// Each menu handler below assigns one fixed member to Client, which relays out the whole
        /// form. The menu has no item for None or the other members that only clear the logo.
        /// </summary>
        private void tsiAgora_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Agora;
        }

        private void tsiAtiva_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Ativa;
        }

        private void tsiAlpes_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Alpes;
        }

        private void tsiNorrano_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Norrano;
        }

        private void tsiCallaria_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Callaria;
        }

        private void tsiAlviNex_Click(object sender, System.EventArgs e)
        {
            Client = Clients.AlviNex;
        }

        private void tsiCm_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Cm;
        }

        /// <summary>
        /// Under the first submenu, with the label "&amp;E".
        /// </summary>
        private void tsiElite_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Elite;
        }

        private void tsiLink_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Link;
        }

        private void tsiLev_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Lev;
        }

        private void tsiXp_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Xp;
        }

        private void tsiObledor_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Obledor;
        }

        private void tsiOcto_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Octo;
        }

        private void tsiOrama_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Orama;
        }

        private void tsiProsper_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Prosper;
        }

        private void tsiEvvifen_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Evvifen;
        }

        private void tsiTalmetia_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Talmetia;
        }

        private void tsiSyderen_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Syderen;
        }

        private void tsiSynonex_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Synonex;
        }

        private void tsiGarnetia_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Garnetia;
        }

        private void tsiBrarazo_Click(object sender, System.EventArgs e)
        {
            Client = Clients.BRARAZO;
        }

        private void tsiTerra_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Terra;
        }

        private void tsiBritelio_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Britelio;
        }

        /// <summary>
        /// This handler and the next eleven belong to the second submenu, "F-N".
        /// </summary>
        private void tsiFator_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Fator;
        }
        private void tsiGradual_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Gradual;
        }
        private void tsiGuide_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Guide;
        }

        private void tsiRaptor_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Raptor;
        }

        private void tsiTelbeno_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Telbeno;
        }

        private void btnBelvilor_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Belvilor;
        }

        private void tsiEvnevel_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Evnevel;
        }

        private void tsiZenleria_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Zenleria;
        }

        private void tsiUm_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Um;
        }

        private void tsiCoin_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Coin;
        }

        private void tsiAlritia_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Alritia;
        }

        private void tsiRalvavio_Click(object sender, System.EventArgs e)
        {
            Client = Clients.RalvaVio;
        }

        private void tsiModal_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Modal;
        }

        private void tsiTaltevia_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Taltevia;
        }

        /// <summary>
        /// Under the third submenu, labelled "&amp;Vi".
        /// </summary>
        private void tsiEvrelia_Click(object sender, System.EventArgs e)
        {
            Client = Clients.Evrelia;
        }

        private void tsiJaltaRen_Click(object sender, System.EventArgs e)
        {
            Client = Clients.JaltaRen;
        }

        /// <summary>
        /// The menu opens only on a right button press while logos are unlocked. It is shown at the
        /// cursor's screen position rather than relative to the picture box.
        /// </summary>
        private void picClientLogo_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_lockLogos && e.Button == MouseButtons.Right)
            {
                this.ctxClientLogo.Show(System.Windows.Forms.Cursor.Position);
            }
        }

        private void lnkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Tag must hold a string, or the cast throws InvalidCastException. When Tag is null
            // the click does nothing.
            if (lnkSite.Tag != null)
            {
                // The string is handed to Process.Start, so the system's default handler for that
                // address opens it.
                System.Diagnostics.Process.Start((string)lnkSite.Tag);
            }
        }

        // -------------------------

        private void UpdateClientLogoPosition()
        {
            // With no image, the box keeps its existing size and horizontal position, and only Top
            // is recomputed below from its current Height.
            if (this.picClientLogo.Image != null)
            {
                // The box takes the bitmap's pixel size so that the centring and the stacking
                // below use the real logo dimensions.
                this.picClientLogo.Width = this.picClientLogo.Image.Width;
                this.picClientLogo.Height = this.picClientLogo.Image.Height;
                // Centres using the form's outer Width, while the product logo is centred on
                // ClientRectangle.Width.
                this.picClientLogo.Left = (this.Width - this.picClientLogo.Width) / 2;
            }

            if (this.picLorraLin.Anchor == 0)
            {
                // Anchor 0 is AnchorStyles.None, the state the Client setter leaves picLorraLin
                // in. The client logo then sits 32 px above the product logo. With the product
                // logo at 283 and a 100 px tall logo, Top = 283 - 32 - 100 = 151.
                this.picClientLogo.Top = this.picLorraLin.Top - _clientToLorraLinLogoDistance - this.picClientLogo.Height;
            }
            else
            {
                // When picLorraLin has any anchor set, the client logo is instead aligned to the
                // bottom edge of the client area.
                this.picClientLogo.Top = this.ClientRectangle.Height - this.picClientLogo.Height;
            }
        }
    }
}
