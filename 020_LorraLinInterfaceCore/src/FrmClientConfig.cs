/*
 * Edits the user's own trading clients in a single-instance grid window. Instance reuses the open
 * form, or builds a new one once the old one is disposed. On Load, the grid is filled with unbound
 * rows from Config.User.ClientsFromConfig. Save rebuilds the list from those rows, refuses it if
 * any client has no name, then stores it in the user config and closes. Without a logged-on user,
 * the form warns and closes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The user's own client accounts (name, Bovespa and BM&amp;F accounts, visible), kept in the
    /// user config beside the clients the server sends.
    /// </summary>
    internal class FrmClientConfig : Form
    {
        /// <summary>
        /// Shared by Instance; a closed (disposed) window is replaced rather than reopened.
        /// </summary>
        private static FrmClientConfig s_instance;

        private readonly IRegistry _context;
        private readonly DataGridView dtgClients;
        /// <summary>
        /// Holds the loaded clients, then the list rebuilt on save.
        /// </summary>
        private BindingList<TradingClient> _clients;

        /// <summary>
        /// The open window, or a new one when there is none.
        /// </summary>
        public static FrmClientConfig Instance(IRegistry context)
        {
            if (s_instance == null || s_instance.IsDisposed)
            {
                s_instance = new FrmClientConfig(context);
            }
            return s_instance;
        }

        private FrmClientConfig(IRegistry context)
        {
            _context = context;
            Text = "Clientes";
            Size = new Size(560, 360);

            // The column order here is the cell order Save reads by index: 0 name, 1 Bovespa, 2
            // BM&F, 3 visible.
            dtgClients = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
            dtgClients.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Nome", DataPropertyName = "Name", Width = 200 });
            dtgClients.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Conta Bovespa", DataPropertyName = "BvspAccount", Width = 120 });
            dtgClients.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Conta BM&F", DataPropertyName = "BmfAccount", Width = 120 });
            dtgClients.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Visível", DataPropertyName = "Visible", Width = 60 });

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "Cancelar", Size = new Size(90, 26) };
            btnCancel.Click += (s, e) => Close();
            Button btnSave = new Button { Text = "Salvar", Size = new Size(90, 26) };
            btnSave.Click += btnSave_Click;
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnSave });

            Controls.Add(dtgClients);
            Controls.Add(pnlButtons);
            Load += (s, e) => LoadClients();
        }

        private void LoadClients()
        {
            if (Config.User == null)
            {
                MessageBox.Show(this, Properties.Resources.YouAreNotLoggedOnCantAccessConfigValues, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The close is posted to run after the Load handler returns, instead of closing
                // the form while it is still loading.
                BeginInvoke(new Action(Close));
                return;
            }
            _clients = Config.User.ClientsFromConfig;
            // The rows are filled here and read back on save, not bound: under Mono a grid bound to
            // the list throws (and loses the row) when the user types into its new row.
            foreach (TradingClient client in _clients)
                dtgClients.Rows.Add(client.Name, client.BvspAccount, client.BmfAccount, client.Visible);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited, so its value is read below.
            dtgClients.EndEdit();
            _clients = new BindingList<TradingClient>();
            foreach (DataGridViewRow row in dtgClients.Rows)
            {
                // The placeholder row that AllowUserToAddRows keeps at the end holds no client. A
                // blank text cell gives a null account, and an unchecked or untouched check box
                // gives Visible false.
                if (!row.IsNewRow)
                    _clients.Add(new TradingClient((string)row.Cells[0].Value, (string)row.Cells[1].Value, (string)row.Cells[2].Value) { Visible = true.Equals(row.Cells[3].Value) });
            }
            foreach (TradingClient client in _clients)
            {
                // The check runs after the whole list is built. For example, rows "A" and "" show
                // the warning, nothing is stored and the window stays open.
                if (string.IsNullOrEmpty(client.Name))
                {
                    MessageBox.Show(this, "Todo cliente precisa de um nome.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The new list replaces the one in memory before both save calls persist it.
            Config.User.ClientsFromConfig = _clients;
            TradingClient.SaveLocalClientsToConfig(_clients);
            Config.SaveUserConfig();
            Log.Info("Client config saved: {0} client(s)", _clients.Count);
            Close();
        }
    }
}
