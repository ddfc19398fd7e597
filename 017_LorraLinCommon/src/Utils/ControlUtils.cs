/*
 * Helpers for Windows Forms control trees. Some walk upward through Parent links: to build a
 * slash-separated path name, find the root or nearest form, read a usable Name, or close stacked
 * forms. ForEach walks downward through Controls to visit every control of one type. The ComboBox
 * methods rewrite a list's items in place from a given index, and the margin helpers replace only
 * the left edge of a Padding. The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using H = System.Windows.Forms.Control;
using LorraLin.Common.Interfaces;


namespace LorraLin.Common.Utils
{
    public static class ControlUtils
    {
        /// <summary>
        /// FullName ex: "MainFrame:PageV3/AXI_Checksums:AXI_X_Timeout/NumBox:Time"
        /// </summary>
        public static string GetControlFullname(Control control)
        {
            StringBuilder sb = new StringBuilder();
            GetControlFullname(control, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Recursing into the parent before appending puts the outermost control first. Each
        /// segment is the runtime class name, followed by ":" and Name only when the two differ
        /// ignoring case. For example, a TextBox named "Time" on a form of type MainFrame named
        /// "Main" gives "MainFrame:Main/TextBox:Time". A Panel named "panel" gives just "Panel",
        /// and an empty Name gives "Label:".
        /// </summary>
        public static void GetControlFullname(Control control, StringBuilder sb)
        {
            if (control.Parent != null)
            {
                GetControlFullname(control.Parent, sb);
                sb.Append('/');
            }
            string className = control.GetType().Name;
            string name = control.Name;
            sb.Append(className);
            if (!className.Equals(name, StringComparison.InvariantCultureIgnoreCase))
            {
                sb.Append(':');
                sb.Append(name);
            }
        }

        public static Form GetTopLevelForm(this Control form)
        {
            // Gives null when the root, or the control substituted for it, is not a Form.
            return GetTopLevelControl(form) as Form;
        }

        /// <summary>
        /// Climbs to the control with no parent. If that root implements ISingleControlContainer,
        /// its SingleControl is returned instead of the root.
        /// </summary>
        public static Control GetTopLevelControl(Control control)
        {
            while (true)
            {
                if (control.Parent == null)
                {
                    ISingleControlContainer c = control as ISingleControlContainer;
                    if (c != null)
                        return c.SingleControl;
                    return control;
                }
                else
                    control = control.Parent;
            }
        }

        /// <summary>
        /// Returns "&lt;null&gt;" for a null control. With the flag set, it climbs past controls
        /// with an empty Name until it finds a named one or reaches the root, whose Name is then
        /// returned even if it is empty.
        /// </summary>
        public static string GetName(Control control, bool searchParentIfNameNull)
        {
            if (control == null)
            {
                return "<null>";
            }
            else if (searchParentIfNameNull && string.IsNullOrEmpty(control.Name) && control.Parent != null)
            {
                return GetName(control.Parent, true);
            }
            return control.Name;
        }

        /// <summary>
        /// Each matching control is acted on exactly once, the starting control included. Leaf
        /// children are handled here. A child with children of its own is skipped here and handled
        /// by the recursive call instead, which tests that child first.
        /// </summary>
        public static void ForEach<T>(Control parent, Action<T> action)
            where T : class
        {
            T control = parent as T;
            if (control != null)
                action(control);
            foreach (Control child in parent.Controls)
            {
                control = child as T;
                if (control != null && child.Controls.Count == 0)
                    action(control);
                if (child.Controls.Count > 0)
                    ForEach(child, action);
            }
        }

        /// <summary>
        /// Checks the control itself before its ancestors, and returns null when no Form appears up
        /// to the root.
        /// </summary>
        public static Form GetNearestForm(this Control c)
        {
            while (true)
            {
                if (c == null)
                    return null;
                Form f = c as Form;
                if (f != null)
                    return f;
                c = c.Parent;
            }
        }

        /// <summary>
        /// Items before cmbStartI are left untouched. From there, existing slots are overwritten in
        /// order. If the source runs out first, the list is cut to that length; leftover source
        /// items are appended. For example, a list of 5 with start 1 and 2 new items overwrites
        /// indexes 1 and 2, removes 3 and 4, and ends with 3 items.
        /// </summary>
        public static void ReplaceItemsFromEnumerable(ComboBox cmb, int cmbStartI, IEnumerable<object> items)
        {
            var itemsEnum = items.GetEnumerator();
            for (int i = cmbStartI; i < cmb.Items.Count; i++)
            {
                if (!itemsEnum.MoveNext())
                {
                    while (cmb.Items.Count > i)
                        cmb.Items.RemoveAt(cmb.Items.Count - 1);
                    return;
                }
                cmb.Items[i] = itemsEnum.Current;
            }
            while (itemsEnum.MoveNext())
            {
                cmb.Items.Add(itemsEnum.Current);
            }
        }

        public static void ReplaceItems<T>(ComboBox cmb, int cmbStartI, ICollection<T> items)
        {
            var itemsEnum = items.GetEnumerator();
            int i = cmbStartI;
            for (int iEnd = cmb.Items.Count; i < iEnd; i++)
            {
                if (!itemsEnum.MoveNext())
                {
                    while (cmb.Items.Count > i)
                        cmb.Items.RemoveAt(cmb.Items.Count - 1);
                    return;
                }
                cmb.Items[i] = itemsEnum.Current;
            }

            // i2 counts the items already written into existing slots, and the rest are added in
            // one AddRange. For example, a list of 3 with start 1 and 5 items writes 2, so i2 is 2
            // and items 2 to 4 are appended, giving 6 in all.
            int i2 = i - cmbStartI;
            if (i2 < items.Count)
            {
                var array = ArrayUtils.ExtractObjectArray(items, i2, items.Count - i2);
                cmb.Items.AddRange(array);
            }
        }

        /// <summary>
        /// Padding is a struct, so this returns a new value with only Left changed.
        /// </summary>
        public static Padding SetLeftPadding(Padding padding, int left)
        {
            return new Padding(left, padding.Top, padding.Right, padding.Bottom);
        }

        public static void SetLeftMargin(this Control control, int left)
        {
            // The result must be assigned back, because changing the copy returned by Margin would
            // not affect the control.
            control.Margin = SetLeftPadding(control.Margin, left);
        }

        /// <summary>
        /// Closes the form and, recursively, every parent that is itself a form
        /// </summary>
        public static void CloseFormAndParens(Form frm)
        {
            // The parent is read before Close. The recursion goes upward only while the parent is
            // a Form and stops at the first parent that is not.
            Control parent = frm.Parent;
            frm.Close();
            if (parent == null) return;
            Form parentForm = parent as Form;
            if (parentForm != null) CloseFormAndParens(parentForm);
        }
    }
}
