using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Containers;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The menu of the user's quick order templates (Config.User.QuickOrderPrefs), one item per
	/// visible node, categories as submenus. Clicking a template calls the given handler with the
	/// item as sender and the template node (VoQuickOrderNode) in its Tag.
	/// </summary>
	internal static class AlgorithmOrderMenu
	{
		/// <summary>
		/// Builds the menu afresh. When enabledStrategies is given, templates of any other strategy
		/// are listed disabled, and a category is disabled when none of its templates is enabled.
		/// </summary>
		public static ContextMenuStrip BuildAlgorithmMenu(EventHandler onClick, DictionarySet<UiStrategy> enabledStrategies = null)
		{
			var menu = new ContextMenuStrip();
			AddNodes(menu.Items, Config.User.QuickOrderPrefs, onClick, enabledStrategies);
			return menu;
		}

		/// <summary>
		/// Bolds the templates (in every submenu) whose strategy is among strategies.
		/// </summary>
		public static void MakeStrategiesBold(this ContextMenuStrip menu, ICollection<UiStrategy> strategies)
		{
			MakeStrategiesBold(menu.Items, strategies);
		}

		static void MakeStrategiesBold(ToolStripItemCollection items, ICollection<UiStrategy> strategies)
		{
			foreach (ToolStripItem item in items)
			{
				var menuItem = item as ToolStripMenuItem;
				if (menuItem == null) continue;
				var node = menuItem.Tag as IQuickOrderNode;
				if (node != null && strategies.Contains(node.UiStrategy))
					menuItem.Font = new Font(menuItem.Font, FontStyle.Bold);
				MakeStrategiesBold(menuItem.DropDownItems, strategies);
			}
		}

		/// <summary>
		/// Adds the visible children of parent to items; returns whether any added item is enabled.
		/// </summary>
		static bool AddNodes(ToolStripItemCollection items, IQuickOrderNode parent, EventHandler onClick, DictionarySet<UiStrategy> enabledStrategies)
		{
			bool anyEnabled = false;
			foreach (IQuickOrderNode node in parent.Children)
			{
				if (!node.Visible) continue;
				var item = new ToolStripMenuItem(node.Name);
				if (node.Children.Count > 0)
				{
					item.Enabled = AddNodes(item.DropDownItems, node, onClick, enabledStrategies);
				}
				else
				{
					item.Tag = node;
					item.Click += onClick;
					item.Enabled = enabledStrategies == null || enabledStrategies.Contains(node.UiStrategy);
				}
				anyEnabled |= item.Enabled;
				items.Add(item);
			}
			return anyEnabled;
		}
	}
}
