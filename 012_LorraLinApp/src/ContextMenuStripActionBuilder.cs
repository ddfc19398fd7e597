using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;

namespace LorraLin.App
{
    public class ContextMenuStripActionBuilder
    {
        private object _context;

        public ContextMenuStrip Build(IList<IAction> actions)
        {
            return Build(actions, null);
        }

        public ContextMenuStrip Build(IList<IAction> actions, object context)
        {
            // The context is also kept on the menu itself, so each menu's items run with the
            // context that menu was built with.
            _context = context;
            var contextMenu = new ContextMenuStrip();
            contextMenu.Tag = context;
            foreach (var action in actions)
            {
                var menu = new ToolStripMenuItem();
                menu.Text = action.GetText(context);
                // The click handler reads the action back from the Tag, so one handler serves
                // every item.
                menu.Tag = action;
                menu.Click += OnActionClick;
                contextMenu.Items.Add(menu);
            }
            return contextMenu;
        }

        public void BuildAndShow(IList<IAction> actions, Point screenLocation)
        {
            BuildAndShow(actions, screenLocation, null);
        }

        public void BuildAndShow(IList<IAction> actions, Point screenLocation, object context)
        {
            var menu = Build(actions, context);
            menu.Show(screenLocation);
        }

        private void OnActionClick(object sender, System.EventArgs e)
        {
            var menu = (ToolStripMenuItem)sender;
            var action = (IAction)menu.Tag;
            // The action runs with the context this menu was built with.
            action.Run(menu.Owner != null ? menu.Owner.Tag : _context);
        }
    }
}
