/*
 * Lists the text-box members a caller needs, with the same types the Windows Forms controls use,
 * so a control subclass can satisfy it through its inherited members.
 */
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal interface ITextControl
    {

        string Text { get; set; }
        int SelectionStart { get; set; }
        int SelectionLength { get; set; }
        event KeyPressEventHandler KeyPress;
        event KeyEventHandler KeyDown;
        event EventHandler TextChanged;
    }

}
