/*
 * Mirrors a list of objects into a ListView, one item per element. Each item's Tag holds its
 * element, and its text comes from INameProvider.GetName with the model's context, or else from
 * ToString. Refresh rebuilds all items from List under the list's SyncRoot. An assigned
 * BindingList also becomes List, and its ListChanged events are applied by index so the view stays
 * parallel without full rebuilds, except on Reset.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;

namespace LorraLin.DataView
{
    public class ListViewModel
    {
        private ListView _listView;
        private IList _list;
        private IBindingList _bindingList;
        private object _context;

        public ListViewModel(ListView listView)
        {
            _listView = listView;
        }

        public IList List
        {
            get { return _list; }
            set { _list = value; }
        }

        public IBindingList BindingList
        {
            get { return _bindingList; }
            // value must not be null, since its SyncRoot is locked. The previous list's handler is
            // detached first so only the current list updates the view. The subscription and the
            // initial Refresh both run under the new list's lock.
            set
            {
                if (_bindingList != null)
                {
                    _bindingList.ListChanged -= OnListChanged;
                }

                lock (value.SyncRoot)
                {
                    _bindingList = value;
                    _list = value;

                    _bindingList.ListChanged += OnListChanged;

                    Refresh();
                }
            }
        }

        public object Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// List must be set before calling. Changing Context does not update existing item texts
        /// until the next Refresh or item change.
        /// </summary>
        public void Refresh()
        {
            lock (_list.SyncRoot)
            {
                _listView.Items.Clear();

                foreach (object third in _list)
                {
                    ListViewItem item = new ListViewItem();
                    AssignItem(item, third);

                    _listView.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Each case assumes view item i matches list element i, which holds as long as every
        /// change arrives through this handler after a Refresh. For ItemDeleted, NewIndex is the
        /// removed position. For ItemChanged, the whole item is rebuilt rather than its text
        /// patched.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                {
                    ListViewItem newItem = new ListViewItem();
                    AssignItem(newItem, _bindingList[e.NewIndex]);
                    _listView.Items.Insert(e.NewIndex, newItem);
                    break;
                }
                case ListChangedType.ItemChanged:
                {
                    ListViewItem newItem = new ListViewItem();
                    AssignItem(newItem, _bindingList[e.NewIndex]);
                    ReplaceItem(e.NewIndex, newItem);
                    break;
                }
                case ListChangedType.ItemDeleted:
                {
                    DeleteItemAt(e.NewIndex);
                    break;
                }
                case ListChangedType.ItemMoved:
                {
                    MoveItem(e.OldIndex, e.NewIndex);
                    break;
                }
                case ListChangedType.Reset:
                {
                    Refresh();
                    break;
                }
                // Property descriptor changes are not mirrored.
                default:
                    break;
            }
        }

        private void AssignItem(ListViewItem item, object obj)
        {
            INameProvider nameProvider = obj as INameProvider;

            if (nameProvider != null)
            {
                item.Text = nameProvider.GetName(_context);
            }
            else
            {
                item.Text = obj.ToString();
            }

            item.Tag = obj;
        }

        private void AddItem(ListViewItem item)
        {
            _listView.Items.Add(item);
        }

        private void ReplaceItem(int index, ListViewItem item)
        {
            _listView.Items[index] = item;
        }

        private void DeleteItemAt(int index)
        {
            _listView.Items.RemoveAt(index);
        }

        /// <summary>
        /// Removing first shifts later items down, so toIndex then addresses the final position.
        /// For example, moving 0 to 2 in [a,b,c] gives [b,c,a].
        /// </summary>
        private void MoveItem(int fromIndex, int toIndex)
        {
            ListViewItem item = _listView.Items[fromIndex];
            _listView.Items.RemoveAt(fromIndex);
            _listView.Items.Insert(toIndex, item);
        }
    }
}
