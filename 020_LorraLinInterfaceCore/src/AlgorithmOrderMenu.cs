using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Containers;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The robot order menu: the user's quick order tree, a submenu per group and an item per visible
	/// template, with the template in the item's Tag. Given strategies, templates of other
	/// strategies are listed disabled (callers put a tooltip on them or skip them), and so are groups
	/// with no enabled template.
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
					item.Enabled = item.DropDownItems.Cast<ToolStripItem>().Any(i => i.Enabled);
				}
				else
				{
					item.Enabled = strategies == null || strategies.Contains(node.UiStrategy);
					item.Tag = node;
					item.Click += onClick;
				}
				items.Add(item);
			}
		}

		/// <summary>
		/// Bolds the templates, in every submenu, whose strategy is among strategies.
		/// </summary>
		public static void MakeStrategiesBold(this ContextMenuStrip menu, ICollection<UiStrategy> strategies)
		{
			MakeStrategiesBold(menu.Items, strategies);
		}

		private static void MakeStrategiesBold(ToolStripItemCollection items, ICollection<UiStrategy> strategies)
		{
			foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
			{
				var node = item.Tag as IQuickOrderNode;
				if (node != null && strategies.Contains(node.UiStrategy))
					item.Font = new Font(item.Font, FontStyle.Bold);
				MakeStrategiesBold(item.DropDownItems, strategies);
			}
		}
	}
}
