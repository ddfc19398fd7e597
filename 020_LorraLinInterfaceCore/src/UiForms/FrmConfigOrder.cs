/*
 * Windows Forms dialog whose constructor only builds its designer-defined controls.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiForms
{
    public partial class FrmConfigOrder : Form
    {
        public FrmConfigOrder()
        {
            InitializeComponent();
        }
    }
}
