/*
 * Holds the selection state of a filter over items of type T labelled by strings, and can build a
 * toolbar combo box to change it. A null _enabledItems means accept all; otherwise its keys are
 * the selected items, and InvertBehaviour turns them into excluded ones. SetItemEnabled,
 * SetEnabledItems and SetAcceptAll each end by raising EnabledItemsChanged with the keys, or with
 * null for accept all. Text typed into the combo box that matches no label can become an item
 * through StringParseCallback; such items keep their text as label and are merged into item lists
 * by AddEnabledItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.App.Fix.UI
{
	public abstract class BaseFilterClass<T> : IFilterClass<T>, IFilterClass
	{
		public enum CustomToolstripItemTypes
		{
			None,
			ComboBox
		}

		public delegate bool StringParseCallbackDeleg(string str, out T value);

		private StringParseCallbackDeleg _stringParseCallback;

		private string _name;

		private string _internalName;

		private bool _removeEnabled = true;

		private string _acceptAllName = "Todos";

		private string _acceptNoneName = "Nenhum";

		private string _separator;

		private bool _alwaysShowName;

		private bool _shortcut = true;

		private bool _saveRecent = true;

		private bool _invertBehaviour;

		private CustomToolstripItemTypes _customToolstripItemType;

		/// <summary>
		/// Null means every item passes. The values are always true and only the keys matter.
		/// </summary>
		protected Dictionary<T, bool> _enabledItems;

		private bool _multiSelect = true;

		/// <summary>
		/// Items created from typed text, with that text as label; an item is dropped from here
		/// when it is unmarked.
		/// </summary>
		private Dictionary<T, string> _manuallyAddedItems = new Dictionary<T, string>();

		public StringParseCallbackDeleg StringParseCallback
		{
			get
			{
				return _stringParseCallback;
			}
			set
			{
				_stringParseCallback = value;
			}
		}

		public string Name => _name;

		public string InternalName
		{
			get
			{
				return _internalName;
			}
			set
			{
				_internalName = value;
			}
		}

		public string AcceptAllName
		{
			get
			{
				return _acceptAllName;
			}
			set
			{
				_acceptAllName = value;
			}
		}

		public string AcceptNoneName
		{
			get
			{
				return _acceptNoneName;
			}
			set
			{
				_acceptNoneName = value;
			}
		}

		public string Separator => _separator;

		public abstract IEnumerable<tuple<T, string>> Items { get; }

		public bool AlwaysShowName
		{
			get
			{
				return _alwaysShowName;
			}
			set
			{
				_alwaysShowName = value;
			}
		}

		public bool RemoveEnabled
		{
			get
			{
				return _removeEnabled;
			}
			set
			{
				_removeEnabled = value;
			}
		}

		/// <summary>
		/// Boxes each (T, label) pair as (object, label); a null pair stays null, and a null Items
		/// gives null.
		/// </summary>
		public virtual IEnumerable<tuple<object, string>> ItemObjects => Items?.Select((tuple<T, string> t) => (t == null) ? null : new tuple<object, string>(t.First, t.Second));

		public virtual bool HasCustomForm => false;

		public CustomToolstripItemTypes CustomToolstripItemType
		{
			get
			{
				return _customToolstripItemType;
			}
			set
			{
				_customToolstripItemType = value;
			}
		}

		public virtual bool HasCustomToolStripItem => _customToolstripItemType != CustomToolstripItemTypes.None;

		public bool SaveRecent
		{
			get
			{
				return _saveRecent;
			}
			set
			{
				_saveRecent = value;
			}
		}

		public virtual bool InvertBehaviour
		{
			get
			{
				return _invertBehaviour;
			}
			set
			{
				_invertBehaviour = value;
			}
		}

		public bool Shortcut
		{
			get
			{
				return _shortcut;
			}
			set
			{
				_shortcut = value;
			}
		}

		public bool MultiSelect
		{
			get
			{
				return _multiSelect;
			}
			set
			{
				_multiSelect = value;
			}
		}

		/// <summary>
		/// Starts with an empty handler, so raising it needs no null check.
		/// </summary>
		public event Deleg<object, IEnumerable<T>> EnabledItemsChanged = delegate
		{
		};

		internal BaseFilterClass(string internalName, string name)
		{
			_internalName = internalName;
			_name = name;
		}

		public bool IsAcceptAll()
		{
			return _enabledItems == null;
		}

		/// <summary>
		/// In inverted mode, accept all is an empty exclusion set rather than null, so IsAcceptAll
		/// returns false there.
		/// </summary>
		public void SetAcceptAll()
		{
			if (!InvertBehaviour)
			{
				_enabledItems = null;
			}
			else
			{
				_enabledItems = new Dictionary<T, bool>();
			}
			NotifyEnabledItemsChanged();
		}

		/// <summary>
		/// With a set, an item passes if it is a key, or if it is not a key in inverted mode. The
		/// cast requires value to be a T.
		/// </summary>
		public bool IsItemEnabled(object value)
		{
			if (_enabledItems == null)
			{
				if (!InvertBehaviour)
				{
					return true;
				}
				return false;
			}
			T key = (T)value;
			bool enabled = _enabledItems.ContainsKey(key);
			if (InvertBehaviour)
			{
				enabled = !enabled;
			}
			return enabled;
		}

		public bool IsItemEnabled(T value)
		{
			if (_enabledItems == null)
			{
				if (!InvertBehaviour)
				{
					return true;
				}
				return false;
			}
			bool enabled = _enabledItems.ContainsKey(value);
			if (InvertBehaviour)
			{
				enabled = !enabled;
			}
			return enabled;
		}

		/// <summary>
		/// True status adds the item and false removes it. unmarkOthers clears the set first, or,
		/// when removing, clears everything. Single-select forces unmarkOthers, and inverted mode
		/// flips status and never clears. For example, in inverted mode, enabling X while X is
		/// excluded removes X, and the empty set is kept so it still means "exclude none".
		/// </summary>
		public virtual void SetItemEnabled(object value, bool status, bool unmarkOthers)
		{
			if (!_multiSelect)
			{
				unmarkOthers = true;
			}
			if (InvertBehaviour)
			{
				status = !status;
				unmarkOthers = false;
			}
			T val = (T)value;
			if (status)
			{
				if (_enabledItems == null)
				{
					_enabledItems = new Dictionary<T, bool>();
				}
				if (unmarkOthers)
				{
					foreach (T key in _enabledItems.Keys)
					{
						_manuallyAddedItems.Remove(key);
					}
					_enabledItems.Clear();
				}
				_enabledItems[val] = true;
			}
			else if (_enabledItems != null)
			{
				if (!unmarkOthers)
				{
					_enabledItems.Remove(val);
					_manuallyAddedItems.Remove(val);
				}
				else
				{
					_enabledItems.Clear();
					_manuallyAddedItems.Clear();
				}
				// Removing the last selected item in normal mode returns to accept all rather than
				// accept none.
				if (_enabledItems.Count == 0 && !InvertBehaviour)
				{
					_enabledItems = null;
				}
			}
			else
			{
				// Removing from accept all builds a set of every item except val, so items A, B
				// and C with B removed leave {A, C}.
				_enabledItems = new Dictionary<T, bool>();
				if (status)
				{
					_enabledItems.Add(val, value: true);
				}
				else
				{
					foreach (tuple<T, string> item in Items)
					{
						if (!item.First.Equals(val))
						{
							_enabledItems[item.First] = true;
						}
					}
				}
			}
			NotifyEnabledItemsChanged();
		}

		/// <summary>
		/// Replaces the set with the given values, so an empty sequence selects nothing in normal
		/// mode, and null means accept all. Add throws on a duplicate value.
		/// </summary>
		public virtual void SetEnabledItems(IEnumerable<object> values)
		{
			if (values == null)
			{
				SetAcceptAll();
				return;
			}
			if (_enabledItems == null)
			{
				_enabledItems = new Dictionary<T, bool>();
			}
			_enabledItems.Clear();
			foreach (T value in values)
			{
				_enabledItems.Add(value, true);
			}
			NotifyEnabledItemsChanged();
		}

		/// <summary>
		/// Typed form of the overload above, with the same rules.
		/// </summary>
		public virtual void SetEnabledItems(IEnumerable<T> values)
		{
			if (values == null)
			{
				SetAcceptAll();
				return;
			}
			if (_enabledItems == null)
			{
				_enabledItems = new Dictionary<T, bool>();
			}
			_enabledItems.Clear();
			foreach (T value in values)
			{
				_enabledItems.Add(value, true);
			}
			NotifyEnabledItemsChanged();
		}

		public virtual bool IsAdjascent(object a, object b)
		{
			return false;
		}

		/// <summary>
		/// Merges manually added items into the given list, and a manual label wins for a key that
		/// is already present. Null keys are dropped and duplicate keys appear once; with no manual
		/// items the list is returned as is.
		/// </summary>
		protected IEnumerable<tuple<T, string>> AddEnabledItems(IEnumerable<tuple<T, string>> items)
		{
			if (_manuallyAddedItems.Count == 0)
			{
				return items;
			}
			Dictionary<T, string> labelsByKey = new Dictionary<T, string>();
			foreach (tuple<T, string> item in items)
			{
				if (item.First != null)
				{
					labelsByKey[item.First] = item.Second;
				}
			}
			foreach (KeyValuePair<T, string> manualItem in _manuallyAddedItems)
			{
				labelsByKey[manualItem.Key] = manualItem.Value;
			}
			return labelsByKey.Select((KeyValuePair<T, string> kvp) => new tuple<T, string>(kvp.Key, kvp.Value));
		}

		private void NotifyEnabledItemsChanged()
		{
			if (_enabledItems != null)
			{
				this.EnabledItemsChanged(this, _enabledItems.Keys);
			}
			else
			{
				this.EnabledItemsChanged(this, null);
			}
		}

		public virtual bool ShowCustomForm(IWin32Window owner, out IEnumerable<object> items)
		{
			throw new InvalidOperationException("FilterClass has no Custom Form");
		}

		/// <summary>
		/// Only the ComboBox type is supported. The list is filled once from Items at build time,
		/// and items with an empty label are left out.
		/// </summary>
		public virtual ToolStripItem BuildCustomToolStripItem()
		{
			switch (_customToolstripItemType)
			{
			case CustomToolstripItemTypes.ComboBox:
				break;
			default:
				throw new InvalidOperationException("Cannot call BuildCustomToolStripItem() with _customToolstripItemType==" + _customToolstripItemType);
			}
			ToolStripComboBox toolStripComboBox = new ToolStripComboBox();
			foreach (tuple<T, string> item in Items)
			{
				if (!string.IsNullOrEmpty(item.Second))
				{
					toolStripComboBox.Items.Add(new DataItem<T>(item.First, item.Second));
				}
			}
			toolStripComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
			toolStripComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
			toolStripComboBox.KeyDown += CustomComboBox_KeyDown;
			toolStripComboBox.SelectedIndexChanged += CustomComboBox_SelectedIndexChanged;
			return toolStripComboBox;
		}

		private void CustomComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ToolStripComboBox toolStripComboBox = (ToolStripComboBox)sender;
			// Choosing an entry selects only that entry. If Ctrl is held and the filter is not
			// accepting all, the entry is added to the selection instead.
			SetCurrentItem(toolStripComboBox.Text.Trim(), (Control.ModifierKeys & Keys.Control) == 0 || IsAcceptAll());
		}

		private void CustomComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Return)
			{
				return;
			}
			ToolStripComboBox item = (ToolStripComboBox)sender;
			string text = item.Text.Trim();
			// Enter first tries a case-insensitive label match. If none matches,
			// StringParseCallback may turn the text into a value, which is remembered with the
			// text as its label and then enabled, with Ctrl working as for a selection.
			if (SetCurrentItem(text, !e.Control || IsAcceptAll()))
			{
				HideDropDown(item);
			}
			else if (_stringParseCallback != null && _stringParseCallback(text, out T value))
			{
				_manuallyAddedItems[value] = text;
				SetItemEnabled(value, status: true, !e.Control || IsAcceptAll());
				HideDropDown(item);
			}
		}

		/// <summary>
		/// Takes the first item whose label equals txt, ignoring case.
		/// </summary>
		private bool SetCurrentItem(string txt, bool unmarkOthers)
		{
			foreach (tuple<T, string> item in Items)
			{
				if (string.Compare(item.Second, txt, ignoreCase: true) == 0)
				{
					SetItemEnabled(item.First, status: true, unmarkOthers);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Hides the tool strip that owns the item.
		/// </summary>
		private void HideDropDown(ToolStripItem item)
		{
			item.Owner.Hide();
		}
	}
}
