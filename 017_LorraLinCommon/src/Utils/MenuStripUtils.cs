/*
 * Copies WinForms menu item trees and regroups long flat item lists into labelled submenus. The
 * Copy overloads recurse through DropDownItems and rebuild only ToolStripMenuItem entries, keeping
 * text, image and shortcut keys; separators and other item types are skipped. SplitInSortedGroups
 * sorts items by text and cuts them into consecutive runs of at most the given size. Each run is
 * wrapped in a new item whose label holds prefixes that tell its first and last entries apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Common.Utils
{
    public static class MenuStripUtils
    {
        public static ContextMenuStrip Copy(this ContextMenuStrip menu)
        {
            // The new strip shares the source strip's container, and its items are filled by the
            // two-argument Copy.
            var menu2 = new ContextMenuStrip(menu.Container);
            Copy(menu.Items, menu2.Items);
            return menu2;
        }

        public static void Copy(ToolStripItemCollection from, ToolStripItemCollection to)
        {
            foreach (ToolStripItem item in from)
            {
                ToolStripMenuItem itemCopy;

                var itemC = item as ToolStripMenuItem;

                if (itemC != null)
                {
                    itemCopy = new ToolStripMenuItem(itemC.Text, itemC.Image);
                    // The copy has no handlers of its own. Its Click calls PerformClick on the
                    // original, so the original's handlers run with the original as sender.
                    itemCopy.Click += delegate
                    {
                        itemC.PerformClick();
                    };
                    itemCopy.ShortcutKeys = itemC.ShortcutKeys;
                    Copy(itemC.DropDownItems, itemCopy.DropDownItems);
                    to.Add(itemCopy);
                }
            }
        }

        public static void Copy(ToolStripItemCollection from, ToolStripItemCollection to, bool copyEvents, Func<ToolStripItem, bool> filterFunc)
        {
            foreach (ToolStripItem item in from)
            {
                // The filter and copyEvents apply only at this level. Submenus are copied by the
                // two-argument Copy, which forwards clicks through PerformClick.
                if (!filterFunc(item))
                    continue;
                ToolStripMenuItem itemCopy;

                var itemC = item as ToolStripMenuItem;

                if (itemC != null)
                {
                    itemCopy = new ToolStripMenuItem(itemC.Text, itemC.Image);
                    itemCopy.Name = item.Name;
                    if (copyEvents == true)
                    {
                        var handlers = DelegUtils.GetEventHandlers(item, "EventClick");
                        for (int i = 0; i < handlers.Length; i++)
                        {
                            Delegate deleg = handlers[i];
                            // deleg is declared inside the loop, so each wrapper captures its own
                            // handler, and the copy's sender and args are passed on to it.
                            itemCopy.Click += delegate (object s, EventArgs e)
                            {
                                deleg.DynamicInvoke(s, e);
                            };
                        }
                    }
                    itemCopy.ShortcutKeys = itemC.ShortcutKeys;
                    Copy(itemC.DropDownItems, itemCopy.DropDownItems);
                    to.Add(itemCopy);
                }
            }
        }
        /// <summary>
        /// When there are too many options for a menu, smash them into arbitrary groups
        /// </summary>
        public static ToolStripItem[] SplitInSortedGroups(ToolStripItem[] items, int maxNumElementsPerGroup)
        {
            // Sorts the caller's array in place, even when that array is then returned unchanged
            // below.
            Sort(items);

            int first = 0;
            var newItems = new List<ToolStripItem>();

            if (maxNumElementsPerGroup > items.Length)
                return items;

            do
            {
                int last = first + maxNumElementsPerGroup - 1;
                if (last >= items.Length)
                {
                    last = items.Length - 1;
                    // A lone leftover item is added as it is, not wrapped in a group.
                    if (first == last)
                    {
                        newItems.Add(items[first]);
                        break;
                    }
                }

                string startStr = items[first].Text;
                string lastStr = items[last].Text;
                string start = null;
                string end = null;

                // Finds the shortest prefixes that differ between the first and last texts. It
                // then shrinks the group while the next item outside it starts with the same end
                // prefix. For example, with max 3 over Apple, Apricot, Banana, Berry and Cherry,
                // the first group's "A - B" clashes with Berry, so last drops to Apricot and the
                // label becomes "App - Apr". The next group, Banana to Cherry, gives "B - C".
                while(true)
                {
                    int j = 1;
                    for (; j <= startStr.Length && j <= lastStr.Length; j++)
                    {
                        start = startStr.Substring(0, j);
                        end = lastStr.Substring(0, j);
                        if (start != end)
                            break;
                    }

                    // Stops at the end of the array, or when the group has shrunk to its first
                    // item.
                    if (last + 1 >= items.Length || last <= first)
                        break;
                    if (items[last + 1].Text.Substring(0, j) != end)
                        break;
                    last--;
                    lastStr = items[last].Text;
                }

                var itemCopy = new ToolStripMenuItem();
                itemCopy.Text = start + " - " + end;

                for (int i = first; i <= last; i++)
                    itemCopy.DropDownItems.Add(items[i]);

                newItems.Add(itemCopy);

                first = last + 1;
            }
            while (first < items.Length);

            return newItems.ToArray();
        }

        private static void Sort(ToolStripItem[] items)
        {
            Array.Sort(items, delegate (ToolStripItem a, ToolStripItem b)
            {
                return String.Compare(a.Text, b.Text, true);
            });
        }
    }
}
