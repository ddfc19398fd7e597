/*
 * Lets a tab's hosted control supply the menu TabContainer shows on right-click.
 */
using System.Windows.Forms;

namespace welterix.Common.UI.Controls
{
    public interface IContextMenuGenerator
    {
        ContextMenuStrip BuildContextMenu();
    }
}
