using System;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Containers;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The robot order menu: the user's quick order tree, a submenu per group and an item per visible
	/// template, with the template in the item's Tag. Given strategies, only templates of those
	/// strategies show, and groups left empty are dropped.
	/// </summary>
	static class AlgorithmOrderMenu
	{
		public static ContextMenuStrip BuildAlgorithmMenu(EventHandler onClick)
		{
			return BuildAlgorithmMenu(onClick, null);
		}

		public static ContextMenuStrip BuildAlgorithmMenu(EventHandler onClick, DictionarySet<UiStrategy> strategies)
		{
			var menu = new ContextMenuStrip();
			AddNodes(menu.Items, Config.User.QuickOrderPrefs, onClick, strategies);
			return menu;
		}

		private static void AddNodes(ToolStripItemCollection items, IQuickOrderNode parent, EventHandler onClick, DictionarySet<UiStrategy> strategies)
		{
			foreach (IQuickOrderNode node in parent.Children)
			{
				if (!node.Visible)
					continue;
				var item = new ToolStripMenuItem(node.Name);
				if (node.Children.Count != 0)
				{
					AddNodes(item.DropDownItems, node, onClick, strategies);
					if (item.DropDownItems.Count == 0)
						continue;
				}
				else
				{
					if (strategies != null && !strategies.Contains(node.UiStrategy))
						continue;
					item.Tag = node;
					item.Click += onClick;
				}
				items.Add(item);
			}
		}
	}
}
