/*
 * Presents any IEnumerable<T> as a tree node whose children are rebuilt from the source on each
 * request. GetChildren enumerates the source and turns every element into an INode through the
 * build-node callback. It then optionally sorts the result with NodeComparer using the caller's
 * context. When a sync root is given, enumeration runs under Safe.Lock on it. SetName or
 * NotifyUpdated raises Updated so views can redraw; the other properties are plain settable state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    public class EnumerableNode<T> : INode, IUpdateable
    {
        private string _name;
        private IEnumerable<T> _srcEnumerable;
        private object _syncRoot;
        private bool _sort = true;
        private object _userData;
        private Func<IEnumerable<T>, T, INode> _buildNodeCallback;
        private RetDeleg<ICollection<Control>, INode> _buildDialogCallback;

        private static readonly CultureInfo CULTURE_INFO = CultureInfo.GetCultureInfo("pt-BR");

        private class NodeComparer : IComparer<INode>
        {
            private object _context;

            public NodeComparer(object context)
            {
                _context = context;
            }

            /// <summary>
            /// Names come from INode.GetName with the context captured at construction. Any pair
            /// where either name is null, empty or starts with a non-digit uses the
            /// case-insensitive, culture-aware comparison. For example, "apple" sorts before
            /// "Banana", whereas an ordinal comparison would put 'B' first.
            /// </summary>
            public int Compare(INode a, INode b)
            {
                string aText = a.GetName(_context);
                string bText = b.GetName(_context);

                if (StartsWithDigit(aText) && StartsWithDigit(bText))
                {
                    // compare alphabetically so that "11" < "9"
                    return string.CompareOrdinal(aText, bText);
                }
                else
                {
                    return string.Compare(aText, bText, true);
                }
            }

            private bool StartsWithDigit(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                return char.IsDigit(text[0]);
            }
        }
        
        /// <summary>
        /// syncRoot may be null, in which case GetChildren enumerates without locking.
        /// buildNodeCallback is called once per element and receives both the whole source and the
        /// element.
        /// </summary>
        public EnumerableNode(string name, IEnumerable<T> srcEnumerable, object syncRoot, Func<IEnumerable<T>, T, INode> buildNodeCallback)
        {
            _name = name;
            _syncRoot = syncRoot;
            _srcEnumerable = srcEnumerable;
            _buildNodeCallback = buildNodeCallback;
        }
        
        public event Deleg<object> Updated;
        
        public ICollection<Control> BuildDialog()
        {
            if (_buildDialogCallback != null)
            {
                return _buildDialogCallback(this);
            }

            return null;
        }
        
        /// <summary>
        /// Reports children by checking whether the source yields at least one element, without
        /// building any nodes.
        /// </summary>
        public bool GetHasChildren(object context)
        {
            using (Safe.Lock(_syncRoot))
            {
                return _srcEnumerable.GetEnumerator().MoveNext();
            }
        }

        /// <summary>
        /// Every call returns a new list filled by the callback, so changes to the returned list do
        /// not reach the source.
        /// </summary>
        public IList<INode> GetChildren(object context)
        {
            if (_syncRoot != null)
            {
                using (Safe.Lock(_syncRoot))
                {
                    return GetChildren_Locked(context);
                }
            }
            else
            {
                return GetChildren_Locked(context);
            }
        }

        public string GetName(object context)
        {
            return _name;
        }

        /// <summary>
        /// Renaming raises Updated through NotifyUpdated; the Sort and UserData setters do not.
        /// </summary>
        public void SetName(string name)
        {
            _name = name;

            NotifyUpdated();
        }

        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        public bool Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        
        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public RetDeleg<ICollection<Control>, INode> BuildDialogCallback
        {
            get { return _buildDialogCallback; }
            set { _buildDialogCallback = value; }
        }
        
        /// <summary>
        /// Copying the event to a local first means a handler unsubscribing between the null check
        /// and the call cannot cause a NullReferenceException.
        /// </summary>
        public void NotifyUpdated()
        {
            var handler = Updated;

            if (handler != null)
            {
                handler(this);
            }
        }
        
        /// <summary>
        /// The caller holds the lock whenever a sync root exists. With Sort off, children keep the
        /// source's enumeration order.
        /// </summary>
        private IList<INode> GetChildren_Locked(object context)
        {
            IEnumerator<T> e = _srcEnumerable.GetEnumerator();
            List<INode> result = new List<INode>();

            while (e.MoveNext())
            {
                result.Add(_buildNodeCallback(_srcEnumerable, e.Current));
            }

            if (_sort)
            {
                NodeComparer comparer = new NodeComparer(context);
                result.Sort(comparer);
            }

            return result;
        }
    }
}
