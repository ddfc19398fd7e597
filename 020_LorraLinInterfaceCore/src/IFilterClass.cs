/*
 * Declares a filter whose items are objects, each paired with a display string, and tracks which
 * items are enabled. Callers can enable or disable one item, replace the enabled set, or switch to
 * accept-all. When the filter offers them, it can also show a custom form or build a custom
 * tool-strip item. The generic variant exposes the same kind of pairs typed as T. It raises an
 * event carrying the enabled T values.
 */
using LorraLin.Common.Utils;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{

    public interface IFilterClass
    {
        string Name { get; }
        string InternalName { get; }
        string AcceptAllName { get; }
        string AcceptNoneName { get; }
        string Separator { get; }

        IEnumerable<tuple<object, string>> ItemObjects { get; }
        bool RemoveEnabled { get; }

        /// <summary>
        /// The chosen items come back through the out parameter as plain objects, the same type
        /// SetEnabledItems takes, so they can be passed straight to it.
        /// </summary>
        bool ShowCustomForm(IWin32Window owner, out IEnumerable<object> items);
        ToolStripItem BuildCustomToolStripItem();

        bool ShowWhenAllItemsEnabled { get; }
        bool AlwaysShowName { get; }

        bool HasCustomForm { get; }
        bool HasCustomToolStripItem { get; }
        bool PreserveAmperstands { get; set; }

        bool IsItemEnabled(object value);

        bool IsDefaultValue { get; }
        bool IsAcceptAll { get; }
        bool IsAcceptNone { get; }
        void SetAcceptAll();

        /// <summary>
        /// The unmarkOthers flag lets a single call both set this item's status and clear the rest
        /// of the selection.
        /// </summary>
        bool SetItemEnabled(object value, bool status, bool unmarkOthers);
        void SetEnabledItems(IEnumerable<object> values);
        bool SaveRecent { get; set; }

        bool InvertBehaviour { get; set; }

        bool Shortcut { get; }

        bool MultiSelect { get; set; }

        bool IsAdjascent(object a, object b);

        string GetShortDescription(FilterClassDescriptionOptions options);
    }

    public interface IFilterClass<T> : IFilterClass
    {
        IEnumerable<tuple<T, string>> Items { get; }

        event Deleg<object, IEnumerable<T>> EnabledItemsChanged;
    }

}
