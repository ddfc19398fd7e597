/*
 * Adds nothing to SecurityQty: its only constructor calls the base constructor, so it behaves
 * exactly like SecurityQty.
 */
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core.UiControls
{
    public class SecurityMaxShowQty : SecurityQty
    {
        public SecurityMaxShowQty() : base()
        {
        }
    }
}
