/*
 * Lists the packages of the IUserLicense taken from the registry and lets the caller choose which
 * exits may close the form with OK. The caller sets the required package and message through
 * SetRequiredPackageForNewOrder and the two button flags before showing the form. The list is
 * filled on Load from that state. Closing or Esc gives Cancel, the place button gives OK without
 * touching the licence, and the upgrade button makes a package active and then gives OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The user's licence packages, the active one marked. When a new order needs a bigger
    /// package, the reason is shown with it; the order goes ahead (DialogResult OK) only when the
    /// package is upgraded here (LocalLicenseUpgrade) or placing is allowed anyway
    /// (AlwaysAllowPlacing).
    /// </summary>
    internal class FrmLicensePackages : Form
    {
        private readonly IRegistry _context;
        private readonly Label lblMessage;
        private readonly ListView lvwPackages;
        private readonly Button btnUpgrade;
        private readonly Button btnPlace;
        /// <summary>
        /// Set by SetRequiredPackageForNewOrder and read by FillPackages to mark and preselect a
        /// row, and by btnUpgrade_Click as the fallback when no row is selected.
        /// </summary>
        private LicensePackage _requiredPackage;

        public FrmLicensePackages(IRegistry context)
        {
            _context = context;
            Text = "Pacotes de licença";
            Size = new Size(480, 320);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            lblMessage = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(6) };
            lvwPackages = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            lvwPackages.Columns.Add("Pacote", 200);
            lvwPackages.Columns.Add("Preço", 120);
            lvwPackages.Columns.Add("", 120);

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnClose = new Button { Text = "Fechar", Size = new Size(100, 26), DialogResult = DialogResult.Cancel };
            btnPlace = new Button { Text = "Enviar assim mesmo", Size = new Size(130, 26), Visible = false };
            // OK here leaves the active package unchanged.
            btnPlace.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            btnUpgrade = new Button { Text = "Usar este pacote", Size = new Size(130, 26), Visible = false };
            btnUpgrade.Click += btnUpgrade_Click;
            // With right-to-left flow, Close sits rightmost, then place, then upgrade; a hidden
            // button leaves no gap.
            pnlButtons.Controls.AddRange(new Control[] { btnClose, btnPlace, btnUpgrade });

            // The Fill list is added first so it is docked last and takes only the space left
            // after the bottom buttons and the top message.
            Controls.Add(lvwPackages);
            Controls.Add(pnlButtons);
            Controls.Add(lblMessage);
            CancelButton = btnClose;
            // Filling on Load means the required package must be set before the form is shown, or
            // no row is marked or preselected.
            Load += (s, e) => FillPackages();
        }

        /// <summary>
        /// Shows the upgrade button.
        /// </summary>
        public bool LocalLicenseUpgrade
        {
            get { return btnUpgrade.Visible; }
            set { btnUpgrade.Visible = value; }
        }

        /// <summary>
        /// Shows the button that places the order without upgrading.
        /// </summary>
        public bool AlwaysAllowPlacing
        {
            get { return btnPlace.Visible; }
            set { btnPlace.Visible = value; }
        }

        /// <summary>
        /// A null package clears the requirement and leaves the message text as it was.
        /// </summary>
        public void SetRequiredPackageForNewOrder(LicensePackage pack, string actionDesc, string packUpgradeReason)
        {
            _requiredPackage = pack;
            if (pack == null)
                return;
            // LicensePackage.Inexistent is shown as "(nenhum)" instead of a package name.
            string packName = pack != null && pack != LicensePackage.Inexistent ? pack.PackageName : "(nenhum)";
            lblMessage.Text = string.Format("{0}: {1}{2}Pacote necessário: {3}", actionDesc, packUpgradeReason, Environment.NewLine, packName);
        }

        private IUserLicense CurrentLicense
        {
            // Read from the registry on every access and may be null.
            get { return _context.Get<IUserLicense>(); }
        }

        private void FillPackages()
        {
            lvwPackages.Items.Clear();
            IUserLicense license = CurrentLicense;
            if (license == null)
            {
                // Without a licence the list stays empty.
                return;
            }

            LicensePackage active = license.ActivePackage;
            foreach (LicensePackage pack in license.Packages)
            {
                // Active wins over required: if the required package is already active, its row
                // reads "Ativo".
                string state = pack == active ? "Ativo" : pack == _requiredPackage ? "Necessário" : "";
                ListViewItem item = new ListViewItem(new[] { pack.PackageName, pack.PackagePrice, state });
                item.Tag = pack;
                if (pack == active)
                {
                    item.Font = new Font(lvwPackages.Font, FontStyle.Bold);
                }
                lvwPackages.Items.Add(item);
                // Selected is set after the item is added, so only the required row ends up
                // highlighted; HideSelection false keeps it visible without focus.
                item.Selected = pack == _requiredPackage;
            }
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            LicensePackage pack = _requiredPackage;
            // A row chosen by the user overrides the required package: with B required and row A
            // selected, A becomes active.
            if (lvwPackages.SelectedItems.Count > 0)
            {
                pack = (LicensePackage)lvwPackages.SelectedItems[0].Tag;
            }
            // With nothing usable the click does nothing and the form stays open.
            if (pack == null || pack == LicensePackage.Inexistent)
            {
                return;
            }

            Log.Info("UserLicense - package changed to '{0}'", pack.PackageName);
            CurrentLicense.ActivePackage = pack;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
