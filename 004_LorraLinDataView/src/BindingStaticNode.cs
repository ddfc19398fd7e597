/*
 * A StaticNode whose children live in an IBindingList, so changes to that list surface as child
 * events. The constructor adopts the list as the child collection and subscribes to its
 * ListChanged. OnListChanged turns ItemAdded and ItemDeleted into AfterChildAdded and
 * AfterChildRemoved, each carrying the affected index.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    public class BindingStaticNode : StaticNode, IBindingNode
    {
        public BindingStaticNode(string name)
          : this(name, new BindingList<INode>())
        {
        }

        public BindingStaticNode(string name, IBindingList list)
        {
            _name = name;
            // The list must also implement IList<INode>, or this cast throws InvalidCastException.
            _children = (IList<INode>)list;

            list.ListChanged += OnListChanged;
        }

        /// <summary>
        /// Both events start with an empty delegate, so raising them needs no null check.
        /// </summary>
        public event Deleg<object, INode, int> AfterChildAdded = delegate {};
        public event Deleg<object, int> AfterChildRemoved = delegate {};

        /// <summary>
        /// For ItemDeleted, NewIndex is the removed position. Other change kinds, such as moves,
        /// item changes or resets, raise nothing.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    AfterChildAdded(this, _children[e.NewIndex], e.NewIndex);
                    break;

                case ListChangedType.ItemDeleted:
                    AfterChildRemoved(this, e.NewIndex);
                    break;

                default:
                    return;
            }
        }
    }
}
