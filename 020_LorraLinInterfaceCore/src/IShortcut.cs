/*
 * Lets a shortcut receive a key event from a sender and answer with a bool.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal interface IShortcut
    {
        bool Handle(object sender, System.Windows.Forms.KeyEventArgs e);
    }

}
