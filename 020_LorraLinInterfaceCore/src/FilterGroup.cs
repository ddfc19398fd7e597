/*
 * Manages a row of check boxes in a control collection: one box per item, with the item stored in
 * Tag, and a leading all box. Toggling the all box sets every item box, and toggling an item box
 * recomputes the all box; both paths raise EnabledItemsUpdated. Items can also be added from
 * another thread through SyncControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
	internal class FilterGroup<T>
	{
		public FilterGroup(System.Windows.Forms.Control.ControlCollection collection)
		{
			_collection = collection;
			_chkAll = new CheckBox();
			if (_statusIsMasculine)
				_chkAll.Text = Resources.AllMasculine;
			else
				_chkAll.Text = Resources.AllFeminine;
			_chkAll.AutoSize = true;
			_chkAll.Checked = true;
			_chkAll.CheckedChanged += OnChkAll_CheckedChanged;
			_collection.Add(_chkAll);
		}

		private List<CheckBox> _checkBoxes = new List<CheckBox>();
		private List<T> _alwaysEnabledItems = new List<T>();

		System.Windows.Forms.Control.ControlCollection _collection;
		System.Windows.Forms.CheckBox _chkAll;
		/// <summary>
		/// Set while code changes check states in bulk so both CheckedChanged handlers return
		/// early; bulk setters clear it and then call the handler once themselves.
		/// </summary>
		bool _lockEvents;

		private bool _statusIsMasculine = true;
		private Control _syncControl;
		private bool _sortByDescription;

		public event DelegVoid EnabledItemsUpdated;

		public object SyncRoot { get { return _checkBoxes; } }

		public Control SyncControl
		{
			get { return _syncControl; }
			set { _syncControl = value; }
		}

		public bool SortByDescription {
			get { return _sortByDescription; }
			set { _sortByDescription = value; }
		}

		public IList<T> AlwaysEnabledItems {
			get { return _alwaysEnabledItems; }
		}

		public IEnumerable<T> CheckedItems
		{
			get
			{
				List<T> ret = new List<T>();
				foreach (CheckBox c in _checkBoxes) {
					if (c.Checked)
						ret.Add((T)c.Tag);
				}
				// Always-enabled items have no box, so they are appended and count as checked
				// whatever the boxes show.
				ret.AddRange(_alwaysEnabledItems);
				return ret;
			}
			set
			{
				_lockEvents = true;
				foreach (CheckBox c in _checkBoxes) {
					c.Checked = false;
					foreach (T t in value) {
						if (object.Equals((T)c.Tag, t))
							c.Checked = true;
					}
				}
				_lockEvents = false;
				// Box events were suppressed, so the all box and listeners are updated once here,
				// with null arguments.
				OnCheckBox_CheckedChanged(null, null);
			}
		}

		public IEnumerable<T> Items
		{
			get
			{
				List<T> ret = new List<T>();
				foreach (CheckBox c in _checkBoxes) {
					ret.Add((T)c.Tag);
				}
				return ret;
			}
		}

		public bool CheckAllItem
		{
			set
			{
				_lockEvents = true;
				_chkAll.CheckState = CheckState.Unchecked;
				// Events stay locked, so this changes only the all box and leaves the item boxes
				// and listeners untouched.
				_chkAll.Checked = value;
				_lockEvents = false;
			}
		}

		public bool AllItemsChecked
		{
			get
			{
				return _chkAll.CheckState == CheckState.Checked;
			}
			set
			{
				_lockEvents = true;
				foreach (CheckBox c in _checkBoxes) {
					c.Checked = value;
				}
				_lockEvents = false;
				OnCheckBox_CheckedChanged(null, null);
			}
		}

		public void AddItem(T item, string description)
		{
			CheckBox c = new CheckBox();
			c.Text = description;
			c.AutoSize = true;
			c.Tag = item;
			c.Checked = true;
			c.CheckedChanged += OnCheckBox_CheckedChanged;
			_collection.Add(c);
			_checkBoxes.Add(c);

			if (_sortByDescription) {
				// Index 0 holds the all box, so the scan starts at 1. The new box moves before the
				// first box whose text sorts after it, ignoring case: with Apple and Cherry
				// present, adding Banana takes Cherry's index. With no such box it stays last.
				for (int i = 1; i < _collection.Count; i++) {
					CheckBox other = _collection[i] as CheckBox;
					if (other != null && string.Compare(other.Text, c.Text, true) > 0) {
						_collection.SetChildIndex(c, i);
						break;
					}
				}
			}
		}

		public void TryAddItem(T item, string description)
		{
			lock(SyncRoot) {
				if (ContainsItem(item))
					return;

				AddItem(item, description);
			}
		}

		public void TryAddItemOnUiThread(T item, string description)
		{
			// This check avoids a cross-thread call when the item is already present; TryAddItem
			// checks again under the lock on the UI thread, so a concurrent TryAddItem cannot add
			// it twice.
			lock (SyncRoot) {
				if (ContainsItem(item))
					return;
			}

			if (_syncControl == null)
				throw new NullReferenceException("FilterGroup.SyncControl was not assigned.");

			if (!_syncControl.Created || _syncControl.IsDisposed) {
				Log.Error("FilterGroup.TryAddItemOnUiThread() can't work on control that is not Created.");
				return;
			}

			if (!_syncControl.Disposing) {
				try {
					_syncControl.Invoke(new Deleg<T, string>(TryAddItem), item, description);
				} catch (Exception ex) {
					Log.Error(string.Format("FilterGroup.TryAddItemOnUiThread() failed adding item '{0}'. {1}", item.ToString(), ex.Message), ex.StackTrace);
				}
			}
		}

		public bool ContainsItem(T item)
		{
			foreach (CheckBox c in _checkBoxes) {
				if (c.Tag is T) {
					if (((T)c.Tag).Equals(item))
						return true;
				}
			}
			return false;
		}

		public void Clear()
		{
			// Every control, including the all box, is removed under suspended layout, then the
			// all box is added back so it stays first.
			_collection.Owner.SuspendLayout();
			_collection.Clear();
			_checkBoxes.Clear();
			if (_chkAll != null) {
				_collection.Add(_chkAll);
			}
			_collection.Owner.ResumeLayout();
		}

		public void ClearCheckedItems()
		{
			// Events are not locked here, so each box that changes raises the handler and
			// EnabledItemsUpdated separately.
			foreach (CheckBox c in _checkBoxes) {
				c.Checked = false;
			}
		}

		public void SetItem(T item, bool value)
		{
			foreach (CheckBox c in _checkBoxes) {
				if (((T)c.Tag).Equals(item)) {
					c.Checked = value;
				}
			}
		}

		private void OnChkAll_CheckedChanged(object sender, EventArgs e)
		{
			if (_lockEvents)
				return;
			_lockEvents = true;

			if (_chkAll.CheckState != CheckState.Indeterminate) {
				foreach (CheckBox c in _checkBoxes) {
					c.Checked = _chkAll.Checked;
				}
			}

			_lockEvents = false;

			if (EnabledItemsUpdated != null)
				EnabledItemsUpdated();
		}

		private void OnCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (_lockEvents)
				return;

			bool has_checked = false;
			bool has_unchecked = false;
			foreach (CheckBox c in _checkBoxes) {
				if (c.Checked)
					has_checked = true;
				else
					has_unchecked = true;
			}

			_lockEvents = true;
			// With three boxes, two checked and one unchecked give Indeterminate; with no boxes
			// both flags stay false and the all box becomes Unchecked.
			if (has_checked && has_unchecked)
				_chkAll.CheckState = CheckState.Indeterminate;
			else if (has_checked)
				_chkAll.CheckState = CheckState.Checked;
			else
				_chkAll.CheckState = CheckState.Unchecked;
			_lockEvents = false;

			if (EnabledItemsUpdated != null)
				EnabledItemsUpdated();
		}
	}
}
