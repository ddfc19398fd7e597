using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Keeps a UI-bound list equal to a source list that changes on other threads: every change of
    /// the source signals a copy, which runs on the sync control's thread.
    /// </summary>
    internal class BindingListSync<T>
    {
        BindingList<T> _source;
        BindingList<T> _target;
        UiSignal _changedSignal;

        public BindingListSync(BindingList<T> source, BindingList<T> target, Control syncControl)
        {
            _source = source;
            _target = target;
            _changedSignal = new UiSignal(syncControl);
            _changedSignal.Callback += Copy;
            _source.ListChanged += OnSourceListChanged;
            _changedSignal.Signal();
        }

        public void Close()
        {
            _source.ListChanged -= OnSourceListChanged;
        }

        void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            _changedSignal.Signal();
        }

        /// <summary>
        /// Only rows whose item differs are replaced, so the grid repaints just those.
        /// </summary>
        void Copy()
        {
            lock (_source)
            {
                int count = _source.Count;
                for (int i = 0; i < count; i++)
                {
                    if (i < _target.Count)
                    {
                        if (!object.Equals(_target[i], _source[i]))
                            _target[i] = _source[i];
                    }
                    else
                        _target.Add(_source[i]);
                }
                while (_target.Count > count)
                    _target.RemoveAt(_target.Count - 1);
            }
        }
    }
}
