using System.Windows.Forms;

namespace LorraLin.App.Fix.UI
{
    /// <summary>
    /// Details panel of a FIX client in the data view: its configuration in a property grid.
    /// </summary>
    public class FrmFixClientConfig : UserControl
    {
        private PropertyGrid _grid = new PropertyGrid();

        public FrmFixClientConfig()
        {
            _grid.Dock = DockStyle.Fill;
            Controls.Add(_grid);
        }

        /// <summary>
        /// The server the client was accepted by; null for an initiating client.
        /// </summary>
        public FixServer FixServer { get; set; }

        public void LoadClient(FixClient client)
        {
            _grid.SelectedObject = client.Config;
        }
    }
}
