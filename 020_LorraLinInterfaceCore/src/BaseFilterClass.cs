using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
	public class BaseFilterClass
	{
		public static bool SingleStringParse(ref string str, out IEnumerable<string> value)
		{
			value = new SingleEnumerable<string>(str);
			return true;
		}

		public enum CustomToolstripItemTypes
		{
			None,
			TextBox,
			ComboBox
		}
	}

	/// <summary>
	/// Filter state: _enabledItems null means accept all, an empty set means accept none, otherwise
	/// only the listed items. With InvertBehaviour the set holds the rejected items instead.
	/// </summary>
	public abstract class BaseFilterClass<T> : BaseFilterClass, IFilterClass<T>, IFilterClass
	{
		public delegate bool StringParseCallbackDeleg(ref string str, out IEnumerable<T> value);
		private StringParseCallbackDeleg _stringParseCallback;

		private string _name;
		private string _internalName;
		private string _acceptAllName = Resources.AllMasculine;
		private string _acceptNoneName = Resources.None;
		private string _separator;
		private bool _alwaysShowName;
		private bool _invertBehaviour;
		private bool _removeEnabled = true;
		private bool _showWhenAllItemsEnabled;
		private bool _shortcut = true;
		private bool _saveRecent = true;
		private bool _multiSelect = true;
		private bool _preserveAmperstands = true;
		private CustomToolstripItemTypes _customToolstripItemType;
		private Dictionary<T, string> _manuallyAddedItems = new Dictionary<T, string>();
		protected HashSet<T> _enabledItems;
		private HashSet<T> _defaultValues;

		internal BaseFilterClass(string internalName, string name)
		{
			_internalName = internalName;
			_name = name;
		}

		public event Deleg<object, IEnumerable<T>> EnabledItemsChanged;

		/// <summary>
		/// Callback invoked in SetItemEnabled(object) and in CustomToolStripItem event handlers, to parse the passed value.
		/// </summary>
		public StringParseCallbackDeleg StringParseCallback {
			get { return _stringParseCallback; }
			set { _stringParseCallback = value; }
		}

		/// <summary>
		/// Human-readable name of description.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Internal name used to identifying filter class on serializing and such
		/// </summary>
		public string InternalName
		{
			get { return _internalName; }
			set { _internalName = value; }
		}

		public string AcceptAllName
		{
			get { return _acceptAllName; }
			set { _acceptAllName = value; }
		}

		public string AcceptNoneName
		{
			get { return _acceptNoneName; }
			set { _acceptNoneName = value; }
		}

		/// <summary>
		/// String separator between filter name and value in user visible text, for eample ": " in 'Type: Warning'
		/// </summary>
		public string Separator
		{
			get { return _separator; }
		}

		/// <summary>
		/// Filter will be added to table even if all items are enabled
		/// </summary>
		public bool ShowWhenAllItemsEnabled
		{
			get { return _showWhenAllItemsEnabled; }
			set { _showWhenAllItemsEnabled = value; }
		}

		public bool AlwaysShowName
		{
			get { return _alwaysShowName; }
			set { _alwaysShowName = value; }
		}

		/// <summary>
		/// Show the 'remove' checkbox in the UI.
		/// </summary>
		public bool RemoveEnabled
		{
			get { return _removeEnabled; }
			set { _removeEnabled = value; }
		}

		/// <summary>
		/// Read only collection of enabled items
		/// </summary>
		public virtual IEnumerable<T> EnabledItems
		{
			get { return _enabledItems; }
		}

		public virtual IEnumerable<tuple<object, string>> ItemObjects
		{
			get { return Items == null ? null : Items.Select(t => t == null ? null : new tuple<object, string>(t.First, t.Second)); }
		}

		/// <summary>
		/// Read only collection of enabled item names
		/// </summary>
		public string EnabledItemNamesAsString
		{
			get {
				// ";" stands for accept none, which an empty string (accept all) can't tell
				// apart. Inverted, null accepts none and the empty set accepts all.
				if (InvertBehaviour ? _enabledItems == null : IsAcceptNone)
					return ";";
				if (_enabledItems == null)
					return "";
				// Items are joined with ';' and the setter splits on ';'. A value whose text
				// contains ';' therefore reads back as several entries.
				SeparatorStringBuilder ssb = new SeparatorStringBuilder(";");
				foreach (T s in _enabledItems)
					ssb.Append(s.ToString());
				return ssb.ToString();
			}
			set {
				// An empty string means accept all and ";" accept none.
				if (value == ";") {
					SetAcceptNone();
				} else if (value.Length > 0) {
					string[] vs = value.Split(new char[] { ';' });
					// Strings go through StringParseCallback. Without a callback they are dropped,
					// leaving accept none.
					SetEnabledItems(vs.Cast<object>());
				} else {
					SetAcceptAll();
				}
			}
		}

		public abstract IEnumerable<tuple<T, string>> Items { get; }

		public virtual bool HasCustomForm
		{
			get { return false; }
		}

		public CustomToolstripItemTypes CustomToolstripItemType
		{
			get { return _customToolstripItemType; }
			set { _customToolstripItemType = value; }
		}

		public virtual bool HasCustomToolStripItem
		{
			get { return _customToolstripItemType != CustomToolstripItemTypes.None; }
		}

		public bool SaveRecent
		{
			get { return _saveRecent; }
			set { _saveRecent = value; }
		}

		/// <summary>
		/// Invert filter behaviour so that AcceptAll == AcceptNone and vice versa
		/// </summary>
		public virtual bool InvertBehaviour
		{
			get { return _invertBehaviour; }
			set { _invertBehaviour = value; }
		}

		public bool Shortcut
		{
			get { return _shortcut; }
			set { _shortcut = value; }
		}

		public bool MultiSelect
		{
			get { return _multiSelect; }
			set { _multiSelect = value; }
		}

		public virtual bool IsDefaultValue {
			get {
				HashSet<T> defaults = _defaultValues;
				if (defaults == null)
					return IsAcceptAll;

				// True only when every listed item is a default and the counts match. Defaults
				// {A,B} with items A,B give true; items A alone give false.
				int c = 0;
				foreach (tuple<T, string> t in Items) {
					if (!_defaultValues.Contains(t.First))
						return false;
					c++;
				}
				return c == defaults.Count;
			}
		}

		public ICollection<T> DefaultValues {
			get { return _defaultValues; }
			set {
				if (value == null) {
					_defaultValues = null;
				} else {
					// Copied into a new set, so later changes to the caller's collection do not
					// alter the defaults.
					HashSet<T> def = new HashSet<T>(value);
					_defaultValues = def;
				}
			}
		}

		public bool IsAcceptAll
		{
			get { return _enabledItems == null; }
		}

		public bool IsAcceptNone
		{
			get { return _enabledItems != null && _enabledItems.Count == 0; }
		}

		/// <summary>
		/// Gets or sets whether UI has to preserve '&' in item names.
		/// </summary>
		public bool PreserveAmperstands
		{
			get { return _preserveAmperstands; }
			set { _preserveAmperstands = value; }
		}

		//
		// Methods
		//
		public void SetAcceptAll()
		{
			if (!InvertBehaviour) {
				_enabledItems = null;
			} else {
				// Inverted, an empty set accepts everything, because membership is negated in
				// IsItemEnabled.
				_enabledItems = new HashSet<T>();
			}
			NotifyEnabledItemsChanged();
		}

		public void SetAcceptNone()
		{
			if (!InvertBehaviour) {
				_enabledItems = new HashSet<T>();
			} else {
				_enabledItems = null;
			}
			NotifyEnabledItemsChanged();
		}

		public bool IsItemEnabled(object value)
		{
			if (_enabledItems == null) {
				if (InvertBehaviour)
					return false;
				return true;
			}
			// Once a set exists, null is never enabled. The cast below throws for a value that is
			// not a T.
			if (value == null)
				return false;

			T castValue = (T)value;
			bool ret = _enabledItems.Contains(castValue);
			if (InvertBehaviour)
				ret = !ret;
			return ret;
		}

		public bool IsItemEnabled(T value)
		{
			if (_enabledItems == null) {
				if (InvertBehaviour)
					return false;
				return true;
			}
			bool ret = value == null ? false : _enabledItems.Contains(value);
			if (InvertBehaviour)
				ret = !ret;
			return ret;
		}

		/// <summary>
		/// Adds or removes item from EnabledItems. If collection was null and it became
		/// empty then it is changed to null again, meaning it accepts all again.
		/// </summary>
		/// <param name="value">Item to toggle from EnabledItems</param>
		/// <param name="status">True to enable, False to disable</param>
		/// <param name="unmarkOthers">True to clear any other, False to leave others marked.</param>
		/// <returns>True if success</returns>
		public virtual bool SetItemEnabled(T value, bool status, bool unmarkOthers)
		{
			return SetItemEnabled(value, status, unmarkOthers, true);
		}

		/// <summary>
		/// Adds or removes item from EnabledItems. If collection was null and it became
		/// empty then it is changed to null again, meaning it accepts all again.
		/// </summary>
		/// <param name="value">Item to toggle from EnabledItems</param>
		/// <param name="status">True to enable, False to disable</param>
		/// <param name="unmarkOthers">True to clear any other, False to leave others marked.</param>
		/// <returns>True if success</returns>
		protected virtual bool SetItemEnabled(T castValue, bool status, bool unmarkOthers, bool addRecent)
		{
			// Single-select always replaces the current selection.
			if (!_multiSelect)
				unmarkOthers = true;

			// Inverted, the set holds rejected items, so enabling means removing. Clearing others
			// would re-enable them all, so unmarkOthers is dropped.
			if (InvertBehaviour) {
				status = !status;
				unmarkOthers = false;
			}

			if (status) {
				// state enabled
				if (_enabledItems == null) {
					_enabledItems = new HashSet<T>();
				}
				if (unmarkOthers) {
					foreach (T i in _enabledItems)
						_manuallyAddedItems.Remove(i);
					_enabledItems.Clear();
				}
				_enabledItems.Add(castValue);                   // add to list, or re-add.
			} else {
				// state disabled.
				if (_enabledItems != null) {
					// if collection exists, we're adding/removing from it
					if (!unmarkOthers) {
						_enabledItems.Remove(castValue);
						_manuallyAddedItems.Remove(castValue);
					} else {
						_enabledItems.Clear();
						_manuallyAddedItems.Clear();
					}
					// An empty set normally means accept none, so removing the last item falls
					// back to accept all. Inverted, an empty set already accepts all.
					if (_enabledItems.Count == 0 && !InvertBehaviour)
						_enabledItems = null;
				}else{
					// collection was null(accept all), so we have to create it with all enumerable items minus selected
					_enabledItems = new HashSet<T>();                   // we HAD an accept all, and we'll save some items
					if (status) {   // metaSetAcceptAll == !status
						_enabledItems.Add(castValue);
					} else {
						// add all because it was accept all
						foreach (tuple<T, string> kvp in Items) {
							if (!kvp.First.Equals(castValue))
								_enabledItems.Add(kvp.First);
						}
					}
				}
			}
			NotifyEnabledItemsChanged();
			return true;
		}

		public virtual bool SetItemEnabled(object value, bool status, bool unmarkOthers)
		{
			// Recorded before parsing, so values that fail to parse are recorded too.
			UcFilterCommonConfig.AddRecentItem(InternalName, value.ToString());
			T castValue;
			if (value is T) {
				castValue = (T)value;
			} else {
				string s = value as string;
				if (s != null) {
					var scb = StringParseCallback;
					if (scb == null) {
						Log.Error("BaseFilterClass.SetItemEnabled can't parse '{0}', no parse callback registered.", s);
						return false;
					}

					IEnumerable<T> parsedValue;
					// Only the first parsed value is used; any further ones are logged and
					// ignored.
					if (scb(ref s, out parsedValue)) {
						var iter = parsedValue.GetEnumerator();
						if (!iter.MoveNext()) {
							Log.Error("BaseFilterClass.SetItemEnabled can't parse '{0}', parse callback returned 0 elements.", s);
							return false;
						}
						castValue = iter.Current;
						if (iter.MoveNext())
							Log.Error("BaseFilterClass.SetItemEnabled parse warning for '{0}', parse callback returned more than 1 elemnts.", s);
					} else {
						Log.Error("BaseFilterClass.SetItemEnabled can't parse '{0}', parse callback returned false.", s);
						return false;
					}
				} else {
					Log.Error("BaseFilterClass.SetItemEnabled can't parse '{0}'. Type '{1}' is not a string and not a '{2}'.", value, value.GetType().FullName, typeof(T).FullName);
					return false;
				}
			}
			return SetItemEnabled(castValue, status, unmarkOthers, false);
		}

		public virtual void SetEnabledItems(IEnumerable<object> values)
		{
			if (values == null) {
				SetAcceptAll();
				return;
			}

			// The existing set is reused and emptied. Values that are neither T nor handled by the
			// callback are skipped.
			if (_enabledItems == null)
				_enabledItems = new HashSet<T>();
			_enabledItems.Clear();

			StringParseCallbackDeleg scb = StringParseCallback;
			foreach (object o in values) {
				if (o is T) {
					T t = (T)o;
					_enabledItems.Add(t);
				} else if (scb != null) {
					string s = o.ToString();
					IEnumerable<T> parsedValue;
					if (scb(ref s, out parsedValue) && parsedValue != null) {
						foreach (T t in parsedValue) {
							_enabledItems.Add(t);
						}
					}
				}
			}

			// An empty values list yields an empty set, i.e. accept none, not accept all.
			NotifyEnabledItemsChanged();
		}

		public virtual void SetEnabledItems(IEnumerable<T> values)
		{
			if (values == null) {
				SetAcceptAll();
				return;
			}

			if (_enabledItems == null)
				_enabledItems = new HashSet<T>();
			_enabledItems.Clear();

			foreach (T t in values) {
				_enabledItems.Add(t);
			}

			NotifyEnabledItemsChanged();
		}

		/// <summary>
		/// Checks if 'a' compares Adjascent to 'b', usually defined in CompareType.
		/// </summary>
		public virtual bool IsAdjascent(object a, object b)
		{
			return false;
		}

		public void AddManualItem(T value, string representation)
		{
			// Overwrites earlier text for the same value. AddEnabledItems lists the value with
			// this text even when the item source does not return it.
			_manuallyAddedItems[value] = representation;
		}

		/// <summary>
		/// Internal descriptive string of filter class.
		/// </summary>
		public string GetShortDescription(FilterClassDescriptionOptions options)
		{
			if (IsAcceptAll) {
				if ((options & FilterClassDescriptionOptions.AcceptAllEmptyDescription) != 0)
					return "";
				if ((options & FilterClassDescriptionOptions.IncludeFilterName) == 0)
					return _acceptAllName;
				else
					return Name + ": " + _acceptAllName;
			}
			IEnumerable<tuple<T,string>> items = Items;      // do not enumerate twice in ICollection-only enumerables
			ICollection<tuple<T,string>> collection = items as System.Collections.Generic.ICollection<tuple<T,string>>;
			// Capacity guesses 8 characters per item, e.g. 10 items reserve 80.
			SeparatorStringBuilder ssb = collection == null ? new SeparatorStringBuilder(", ") : new SeparatorStringBuilder(", ", collection.Count * 8);
			foreach (tuple<T,string> t in items) {
			}
			return ssb.ToString();
		}

		public static bool EnumStringParse(ref string str, out IEnumerable<T> value)
		{
			T v;
			try {
				v = (T)Enum.Parse(typeof(T), str);
			} catch (ArgumentException) {
				value = null;
				return false;
			}
			value = new SingleEnumerable<T>(v);
			return true;
		}

		protected IEnumerable<tuple<T, string>> AddEnabledItems(IEnumerable<tuple<T, string>> items)
		{
			HashSet<T> enabledItems = _enabledItems;
			// Nothing to merge, so the source enumerable is returned unchanged.
			if (_manuallyAddedItems.Count == 0) {
				if (enabledItems == null || enabledItems.Count == 0)
					return items;
			}

			// Order matters: source items first, then manual items override their text, then
			// enabled values not yet present get their ToString. This keeps enabled values listed
			// after the source drops them. Null keys are skipped because Dictionary rejects them.
			Dictionary<T, string> unique = new Dictionary<T, string>();
			foreach (tuple<T, string> t in items) {
				if (t.First != null)
					unique[t.First] = t.Second;
			}
			foreach (KeyValuePair<T, string> kvp in _manuallyAddedItems) {
				unique[kvp.Key] = kvp.Value;
			}
			if (enabledItems != null) {
				foreach (T t in enabledItems) {
					if (!unique.ContainsKey(t))
						unique[t] = t.ToString();
				}
			}
			return unique.Select(kvp => new tuple<T, string>(kvp.Key, kvp.Value));
		}

		private void NotifyEnabledItemsChanged()
		{
			if (EnabledItemsChanged != null) {
				// Subscribers get the live set, or null for accept all.
				if (_enabledItems != null)
					EnabledItemsChanged(this, _enabledItems);
				else
					EnabledItemsChanged(this, null);
			}
		}

		public virtual bool ShowCustomForm(IWin32Window owner, out IEnumerable<object> items) { throw new InvalidOperationException("FilterClass has no Custom Form"); }

		public virtual ToolStripItem BuildCustomToolStripItem() {
			switch (_customToolstripItemType) {
			case CustomToolstripItemTypes.None:
				break;
			case CustomToolstripItemTypes.TextBox:
				ToolStripTextBox tb = new ToolStripTextBox();
				tb.KeyDown += CustomTextBox_KeyDown;
				return tb;
			case CustomToolstripItemTypes.ComboBox:
				ToolStripComboBox toolStripComboBox = new ToolStripComboBox();
				
				// Items without text are left out, since they cannot be picked by name.
				foreach (tuple<T, string> t in Items) {
					if(!string.IsNullOrEmpty(t.Second))
						toolStripComboBox.Items.Add(new DataItem<T>(t.First, t.Second));
				}
				
				toolStripComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
				toolStripComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
				toolStripComboBox.KeyDown += CustomComboBox_KeyDown;
				toolStripComboBox.SelectedIndexChanged += CustomComboBox_SelectedIndexChanged;
				return toolStripComboBox;
			}
			// None reaches here through the break.
			throw new InvalidOperationException("Cannot call BuildCustomToolStripItem() with _customToolstripItemType==" + _customToolstripItemType.ToString());
		}

		void CustomComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ToolStripComboBox tscb = (ToolStripComboBox)sender;
			// Replaces the selection unless Ctrl is held while a selection exists.
			SetCurrentItem(tscb.Text.Trim(), (Control.ModifierKeys & Keys.Control) == 0 || IsAcceptAll);
		}

		void CustomComboBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				ToolStripComboBox tscb = (ToolStripComboBox)sender;
				string value = tscb.Text.Trim();
				// Typed text is matched against item names first; only unmatched text goes to the
				// parse callback.
				bool selectSingle = SetCurrentItem(value, !e.Control || IsAcceptAll);
				if (selectSingle) {
					HideDropDown(tscb);
					return;
				}
				IEnumerable<T> tryParsedValues;
				if (_stringParseCallback != null && _stringParseCallback(ref value, out tryParsedValues)) {
					foreach (T t in tryParsedValues) {
						// Parsed values are remembered with the typed text so Items keeps listing
						// them.
						_manuallyAddedItems[t] = value;
					}
					if (e.Control && !IsAcceptAll) {
						List<T> b = new List<T>(tryParsedValues);
						foreach (var i in Items) {
							if (!b.Contains(i.First))
								b.Add(i.First);
						}
					}
					// The parsed values replace the whole enabled set.
					SetEnabledItems(tryParsedValues);
					HideDropDown(tscb);
				}
			}
		}

		void CustomTextBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				ToolStripTextBox tstb = (ToolStripTextBox)sender;
				string value = tstb.Text.Trim();
				// Holds the Ctrl state despite its name.
				bool shift = e.Control;
				bool selectSingle = SetCurrentItem(value, !shift || IsAcceptAll);
				if (selectSingle)
					return;
				if (_stringParseCallback != null) {
					IEnumerable<T> parsedValue;
					if (_stringParseCallback(ref value, out parsedValue)) {
						IEnumerable<tuple<T, string>> items = Items;
						// Stops at the first parsed value that Items already lists; later values
						// are not recorded as manual items.
						foreach (T t in parsedValue) {
							if (items.Any(kvp => kvp.First.Equals(t)))
								break;
							_manuallyAddedItems[t] = value;
						}
						// The first value replaces the selection unless Ctrl is held; the rest are
						// added to it.
						bool unmarkOthers = !shift || IsAcceptAll;
						foreach (T t in parsedValue) {
							SetItemEnabled(t, true, unmarkOthers);
							unmarkOthers = false;
						}
					} else {
						MessageBox.Show(tstb.Owner, string.Format(Resources.CouldNotInsertValueX0, value), FrmMain.Instance.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
			}
		}

		private bool SetCurrentItem(string txt, bool unmarkOthers) {
			foreach (tuple<T, string> kvp in Items) {
				// Names match case-insensitively; the first match wins.
				if (String.Compare(kvp.Second, txt, true) == 0) {
					SetItemEnabled(kvp.First, true, unmarkOthers);
					return true;
				}
			}
			return false;
		}

		private void HideDropDown(ToolStripItem item) {
			// Hides the strip that owns the item, closing the drop-down.
			item.Owner.Hide();
		}
	}
}
