using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;

namespace LorraLin.App.Action
{
    /// <summary>
    /// Puts one item per visible action at the top of a context menu. New removes the items of
    /// the previous Build; a click runs the item's action.
    /// </summary>
    public class ActionListMenuFactory
    {
        private readonly List<ToolStripItem> _items = new List<ToolStripItem>();

        public ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>
        /// Appended to the text of an action that asks for it when it stands for several targets;
        /// {0} is the count.
        /// </summary>
        public string AppendTargetCountFormat { get; set; }

        public void New()
        {
            foreach (var item in _items)
            {
                ContextMenuStrip.Items.Remove(item);
                item.Dispose();
            }
            _items.Clear();
        }

        public void Build(IList<IAction> actions)
        {
            foreach (var action in actions)
            {
                if (!action.Visible)
                    continue;
                var item = new ToolStripMenuItem(ActionListControlFactory.GetText(action, AppendTargetCountFormat));
                item.Image = action.GetIcon(null, 16, 16);
                item.Enabled = action.Enabled;
                item.Tag = action;
                item.Click += OnActionClick;
                ContextMenuStrip.Items.Insert(_items.Count, item);
                _items.Add(item);
            }
        }

        private void OnActionClick(object sender, System.EventArgs e)
        {
            ((IAction)((ToolStripItem)sender).Tag).Run(null);
        }
    }
}
