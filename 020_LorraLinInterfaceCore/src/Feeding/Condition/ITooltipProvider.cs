/*
 * A WinForms ToolTip that callers can read or replace.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    interface ITooltipProvider
    {
        ToolTip ToolTip { get; set; }
    }
}
