using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
    public partial class FrmAuthenticateTwoFactorCode {
        /// <summary>
        /// The controls the form uses, one under the other: logo, trader, the code box and its
        /// button, the waiting bar and the status line.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.windows11Theme1 = new Telerik.WinControls.Themes.Windows11Theme();
            this.tlp = new TableLayoutPanel();
            this.flpLogo = new FlowLayoutPanel();
            this.picLogo = new PictureBox();
            this.lblTraderLogin = new Telerik.WinControls.UI.RadLabel();
            this.lblEnterCodeToSignIn = new Telerik.WinControls.UI.RadLabel();
            this.lblEnterCode = new Telerik.WinControls.UI.RadLabel();
            this.txtEnterCode = new Telerik.WinControls.UI.RadButtonTextBox();
            this.btnVerify = new Telerik.WinControls.UI.RadButton();
            this.flpLogoWaitBar = new FlowLayoutPanel();
            this.waitBar = new Telerik.WinControls.UI.RadWaitingBar();
            this.flpStatus = new FlowLayoutPanel();
            this.lblStatus = new Telerik.WinControls.UI.RadLabel();
            this.tlp.SuspendLayout();
            this.SuspendLayout();

            this.tlp.Dock = DockStyle.Fill;
            this.tlp.ColumnCount = 1;
            this.tlp.Padding = new Padding(12);
            this.tlp.Controls.Add(this.flpLogo);
            this.tlp.Controls.Add(this.lblTraderLogin);
            this.tlp.Controls.Add(this.lblEnterCodeToSignIn);
            this.tlp.Controls.Add(this.lblEnterCode);
            this.tlp.Controls.Add(this.txtEnterCode);
            this.tlp.Controls.Add(this.btnVerify);
            this.tlp.Controls.Add(this.flpLogoWaitBar);
            this.tlp.Controls.Add(this.flpStatus);

            this.flpLogo.AutoSize = true;
            this.flpLogo.Controls.Add(this.picLogo);
            this.picLogo.Image = global::LorraLin.Interface.Core.Properties.Resources.login_logo;
            this.picLogo.Size = new Size(300, 60);
            this.picLogo.SizeMode = PictureBoxSizeMode.Zoom;

            this.lblTraderLogin.AutoSize = true;
            this.lblTraderLogin.Font = new Font(this.Font, FontStyle.Bold);
            this.lblEnterCodeToSignIn.AutoSize = true;
            this.lblEnterCodeToSignIn.Text = "Digite o código de autenticação para entrar.";
            this.lblEnterCode.AutoSize = true;
            this.lblEnterCode.Text = "Código:";

            this.txtEnterCode.Size = new Size(300, 24);
            this.txtEnterCode.KeyDown += new KeyEventHandler(this.txtEnterCode_KeyDown);
            this.btnVerify.Size = new Size(120, 30);
            this.btnVerify.Text = "Verificar";
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);

            this.flpLogoWaitBar.AutoSize = true;
            this.flpLogoWaitBar.Controls.Add(this.waitBar);
            this.waitBar.Size = new Size(300, 10);

            this.flpStatus.AutoSize = true;
            this.flpStatus.Controls.Add(this.lblStatus);
            this.lblStatus.AutoSize = true;
            this.lblStatus.MaximumSize = new Size(300, 0);

            this.AcceptButton = this.btnVerify;
            this.ClientSize = new Size(330, 330);
            this.Controls.Add(this.tlp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Autenticação em dois fatores";
            this.ThemeName = "Windows11";
            this.Load += new System.EventHandler(this.FrmAuthenticateTwoFactorCode_Load);
            this.FormClosing += new FormClosingEventHandler(this.FrmAuthenticateTwoFactorCode_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrmAuthenticateTwoFactorCode_FormClosed);
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
