/*
 * Contracts for nodes that build detail controls, and for dialogs exposing a HideWhenRemoved flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.DataView
{
    public interface IDialogBuilder
    {
        ICollection<Control> BuildDialog();
    }

    public interface IDialogBuilderDialog
    {
        bool HideWhenRemoved { get; }
    }
}
