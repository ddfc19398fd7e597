/*
 * User control holding one grid, all of it built by the designer-generated InitializeComponent.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiControls.CmbSymbol
{
    public partial class DtgDropdown : UserControl
    {
        public DtgDropdown()
        {
            InitializeComponent();
        }
    }
}
