using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.LocalServer
{
    /// <summary>
    /// The local servers other programs use: the DDE server (service "plug") and the FIX order
    /// server (port of the user config, default 17002). Each starts only with its permission.
    /// </summary>
    public class FrmDdeServer : Form
    {
        private const string DdePermission = "Interface.Server.Dde.Enabled";
        private const string FixOrdersPermission = "Interface.Server.FixOrders.Enabled";

        private static FrmDdeServer s_currentForm;

        private readonly IRegistry _context;
        private readonly Label lblDdeStatus;
        private readonly Button btnDde;
        private readonly CheckBox chkDdeDebug;
        private readonly Label lblFixStatus;
        private readonly Button btnFix;

        /// <summary>
        /// The open form, if any; null once it is closed.
        /// </summary>
        public static FrmDdeServer CurrentForm
        {
            get { return s_currentForm; }
        }

        internal FrmDdeServer(IRegistry context)
        {
            _context = context;
            Text = "Servidores locais";
            Size = new Size(420, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            GroupBox grpDde = new GroupBox { Text = "Servidor DDE (plug)", Location = new Point(8, 8), Size = new Size(390, 80) };
            lblDdeStatus = new Label { Location = new Point(10, 22), Size = new Size(250, 20) };
            btnDde = new Button { Location = new Point(280, 18), Size = new Size(100, 26) };
            chkDdeDebug = new CheckBox { Text = "Log detalhado", Location = new Point(10, 48), Size = new Size(200, 22) };
            btnDde.Click += btnDde_Click;
            chkDdeDebug.CheckedChanged += (s, e) => DdeServerManager.PlugDdeServer.PrintExtendedDebugInfo = chkDdeDebug.Checked;
            grpDde.Controls.AddRange(new Control[] { lblDdeStatus, btnDde, chkDdeDebug });

            GroupBox grpFix = new GroupBox { Text = "Servidor FIX de ordens", Location = new Point(8, 96), Size = new Size(390, 60) };
            lblFixStatus = new Label { Location = new Point(10, 22), Size = new Size(250, 20) };
            btnFix = new Button { Location = new Point(280, 18), Size = new Size(100, 26) };
            btnFix.Click += btnFix_Click;
            grpFix.Controls.AddRange(new Control[] { lblFixStatus, btnFix });

            Controls.Add(grpDde);
            Controls.Add(grpFix);

            s_currentForm = this;
            FormClosed += (s, e) => { if (s_currentForm == this) s_currentForm = null; };
            chkDdeDebug.Checked = DdeServerManager.PlugDdeServer.PrintExtendedDebugInfo;
            UpdateStatus();
        }

        private FixServerManager FixServerManager
        {
            get { return _context.Get<FixServerManager>(); }
        }

        private void UpdateStatus()
        {
            bool ddeStarted = DdeServerManager.PlugDdeServer.Started;
            lblDdeStatus.Text = ddeStarted ? "Ativo" : "Parado";
            btnDde.Text = ddeStarted ? "Parar" : "Iniciar";

            bool fixStarted = FixServerManager != null && FixServerManager.IsFixOrdersServerStarted;
            string port = Config.User != null ? Config.User.FixOrderServerPort.ToString() : "-";
            lblFixStatus.Text = (fixStarted ? "Ativo" : "Parado") + " (porta " + port + ")";
            btnFix.Text = fixStarted ? "Parar" : "Iniciar";
        }

        private bool CheckPermission(string permission)
        {
            PermissionSet perms = _context.Get<PermissionSet>();
            if (perms != null && perms.Has(permission))
            {
                return true;
            }
            string traderId = Config.User != null ? Config.User.TraderId : null;
            string message = string.Format(Properties.Resources.PermissionX0RequiredNotAssignedToYourUserX1, permission, traderId);
            Log.Error(message);
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        private void btnDde_Click(object sender, EventArgs e)
        {
            PlugDdeServer server = DdeServerManager.PlugDdeServer;
            if (server.Started)
            {
                server.Stop();
            }
            else if (CheckPermission(DdePermission))
            {
                server.Start();
            }
            UpdateStatus();
        }

        private void btnFix_Click(object sender, EventArgs e)
        {
            FixServerManager manager = FixServerManager;
            if (manager.IsFixOrdersServerStarted)
            {
                manager.FixOrdersServer.ClosePort();
                Config.User.FixOrderServerEnabled = false;
            }
            else if (CheckPermission(FixOrdersPermission))
            {
                // The server listens only while enabled in the user config.
                Config.User.FixOrderServerEnabled = true;
                FixOrdersServer server = manager.FixOrdersServer;
                server.Init();
                if (!manager.IsFixOrdersServerStarted)
                {
                    server.ReopenPort();
                }
            }
            UpdateStatus();
        }
    }
}
