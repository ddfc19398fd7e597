/*
 * Shows one small panel, a chip, for each filter class and lets the user change which items each
 * class enables through context menus. Filter classes sit in an ordered list. The add-filter
 * button and each chip label open menus built by BuildMenuItems, and clicks on those menus call
 * into the filter class. When a class raises EnabledItemsChanged, OnEnabledItemsChanged redraws
 * its chip through UpdateControls and re-raises the event. While _selfUpdate is locked, as during
 * LoadState, those notifications are ignored and chips are refreshed explicitly instead.
 * UpdateSize keeps the control's height matched to the lowest visible chip.
 */
namespace LorraLin.Interface.Core {
	using System;
	using System.Linq;
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml;
	using System.Collections.Generic;
	using LorraLin.Logging;
	using LorraLin.Common;
	using LorraLin.Common.Utils;

	public partial class UcFilter : UserControl {
		private Color _filteredForecolor = Color.Black;
		private Color _acceptAllForecolor = Color.DarkGray;
		/// <summary>
		/// Held during LoadState and ShortDescription; while it is held, OnEnabledItemsChanged
		/// returns at once, so chips are not redrawn and EnabledItemsChanged is not forwarded.
		/// </summary>
		private BoolLock _selfUpdate = new BoolLock();
		private bool _fillEmptySpaceWithFilters;
		/// <summary>
		/// The order of this list is the order of the add-filter menu, of ShortDescription, of
		/// SaveState output and of the chips FillEmptySpaces creates.
		/// </summary>
		private List<IFilterClass> _filterClasses = new List<IFilterClass>();
		/// <summary>
		/// Cap on the value items BuildMenuItems puts in one dropdown; enabled and recent items are
		/// kept first when the cap is hit.
		/// </summary>
		private int _maxItemsOnDropDown = 30;
		/// <summary>
		/// Used only when a filter class's own Separator is null.
		/// </summary>
		private string _separator = ", ";
		/// <summary>
		/// Copied into each label's MaximumSize when its chip is created, so changing it later does
		/// not resize chips that already exist.
		/// </summary>
		private Size _labelMaxSize = new Size(int.MaxValue, int.MaxValue);

		#region Publics
		public UcFilter() {
			InitializeComponent();
		}

		/// <summary>
		/// Forwards to the refresh button, which the designer hides; set RefreshButtonVisible to
		/// show it.
		/// </summary>
		public event EventHandler RefreshClick {
			add { this.btnRefresh.Click += value; }
			remove { this.btnRefresh.Click -= value; }
		}

		/// <summary>
		/// Raised after the sender's chip has been redrawn, with the filter class as sender and the
		/// items it reported; it is not raised while _selfUpdate is locked.
		/// </summary>
		public event Deleg<object, System.Collections.IEnumerable> EnabledItemsChanged;

		public string ShortDescription {
			get {
				// Joins each class's short description with a single space, in list order.
				SeparatorStringBuilder text = new SeparatorStringBuilder(" ");
				using (_selfUpdate.CreateLock()) {
					foreach (IFilterClass filterClass in _filterClasses)
						text.Append(filterClass.GetShortDescription(FilterClassDescriptionOptions.AcceptAllEmptyDescription));
				}
				return text.ToString();
			}
		}

		public bool RefreshButtonVisible {
			get { return this.btnRefresh.Visible; }
			set { this.btnRefresh.Visible = value; }
		}

		public bool RefreshButtonEnabled {
			get { return this.btnRefresh.Enabled; }
			set { this.btnRefresh.Enabled = value; }
		}

		public bool FillEmptySpaceWithFilters {
			get { return _fillEmptySpaceWithFilters; }
			set { _fillEmptySpaceWithFilters = value; }
		}

		/// <summary>
		/// True when the list is empty, since the loop then never returns false.
		/// </summary>
		public bool IsAcceptAll {
			get {
				foreach (IFilterClass filterClass in _filterClasses)
					if (!filterClass.IsAcceptAll)
						return false;
				return true;
			}
		}

		public Padding ContentsMargin {
			// Left, Top and Bottom come from the refresh button, but Right comes from lblProgress,
			// which the setter never changes.
			get { return new Padding(this.btnRefresh.Margin.Left, this.btnRefresh.Margin.Top, this.lblProgress.Margin.Right, this.btnRefresh.Margin.Bottom); }
			set {
				this.btnRefresh.Margin = new Padding(value.Left, value.Top, 3, value.Bottom);
				this.btnAddFilter.Margin = new Padding(value.Left, value.Top, 3, value.Bottom);
				// Chips that already exist keep the padding they were created with; only new chips
				// read ContentsMargin.
				this.pnlProgress.Margin = new Padding(3, value.Top, 3, value.Bottom);
				// Height depends on ContentsMargin, so it is recomputed here.
				UpdateSize();
			}
		}
		public string Separator {
			get { return _separator; }
			set { _separator = value; }
		}
		public Size LabelMaxSize {
			get { return _labelMaxSize; }
			set { _labelMaxSize = value; }
		}

		public int MaxItemsOnDropDown {
			get { return _maxItemsOnDropDown; }
			set { _maxItemsOnDropDown = value; }
		}

		public void AddFilterClass<T>(IFilterClass<T> item) {
			// Only registers the class and subscribes; no chip appears until UpdateControls or
			// FillEmptySpaces runs.
			_filterClasses.Add(item);
			item.EnabledItemsChanged += this.OnEnabledItemsChanged<T>;
		}

		/// <summary>Adds the filter class right after another one (last when that one is not there).</summary>
		public void AddFilterClass<T>(IFilterClass<T> item, IFilterClass after) {
			// Example: with [A, B, C] and after = B, the index is 1, so the item goes to index 2,
			// giving [A, B, X, C]; IndexOf returns -1 for a missing class, which maps to Count.
			int index = _filterClasses.IndexOf(after);
			_filterClasses.Insert(index < 0 ? _filterClasses.Count : index + 1, item);
			item.EnabledItemsChanged += this.OnEnabledItemsChanged<T>;
		}

		public void RemoveFilterClass<T>(IFilterClass<T> item) {
			_filterClasses.Remove(item);
			// The handler is the same generic method with the same T, so this unsubscribes the
			// delegate added above; the chip panel, if any, is left in flpFilters.
			item.EnabledItemsChanged -= this.OnEnabledItemsChanged<T>;
		}
		#endregion

		#region VirtualMethods
		public virtual void SaveState(XmlElement elem) {
			XmlDocument doc = elem.OwnerDocument;
			// Clears elem first, so the result is always one EnabledItems element holding one
			// child per class that is not at its default value, named by InternalName, with an
			// Item element for each enabled key's ToString text.
			elem.RemoveAll();
			XmlElement itemsElem = Xml.CreateNewElement(doc, elem, "EnabledItems");

			foreach (IFilterClass fc in _filterClasses) {
				// Classes at their default value are omitted, so LoadState leaves them untouched.
				if (!fc.IsDefaultValue) {
					XmlElement classElem = Xml.CreateNewElement(doc, itemsElem, fc.InternalName);

					foreach (tuple<object, string> item in fc.ItemObjects) {
						if (fc.IsItemEnabled(item.First))
							Xml.CreateNewElement(classElem, "Item", item.First.ToString());
					}
				}
			}
		}

		public virtual void LoadState(XmlElement elem) {
			// The lock keeps each SetItemEnabled call below from redrawing the chip one item at a
			// time; UpdateControls is called once per class instead.
			using (_selfUpdate.CreateLock()) {
				try {
					if (elem == null)
						return;

					XmlDocument doc = elem.OwnerDocument;
					XmlElement itemsElem = Xml.GetElement(doc, elem, "EnabledItems");
					if (itemsElem != null) {
						foreach (XmlNode item in itemsElem.ChildNodes) {
							IFilterClass fc = null;
							try {
								// A saved element is matched to the first class whose InternalName
								// equals its element name; unmatched elements are skipped.
								foreach (IFilterClass efc in _filterClasses)
									if (efc.InternalName == item.Name) {
										fc = efc;
										break;
									}

								if (fc == null)
									continue;

								// Maps each key's ToString text back to the key object, mirroring
								// how SaveState wrote it; keys with the same text collapse to the
								// last one.
								Dictionary<string, object> lut = new Dictionary<string, object>();
								foreach (tuple<object, string> i in fc.ItemObjects)
									if (i.First != null)
										lut[i.First.ToString()] = i.First;

								foreach (XmlNode enabledItem in item.ChildNodes) {
									string iValue = enabledItem.InnerText;
									object region;
									// Three fallbacks in order: an exact text match, then adding
									// the text as a manual item on a string callback class, then
									// letting the class convert the raw string, which it reports
									// through the return value.
									if (lut.TryGetValue(iValue, out region)) {
										// The third argument is false, the same value
										// OnMenuItemClick passes for a Ctrl-click.
										fc.SetItemEnabled(region, true, false);
										continue;
									} else if (fc is CallbackFilterClass<string>) {
										CallbackFilterClass<string> sfc = (CallbackFilterClass<string>) fc;
										sfc.AddManualItem(iValue, iValue);
										sfc.SetItemEnabled(enabledItem.InnerText, true, false);
										continue;
									} else if (fc.SetItemEnabled(enabledItem.InnerText, true, false)) {
										continue;
									}
									Log.Warning("UcFilter.LoadState(): Can't find '{0}' in '{1}' and can't automatically convert value in {2}.", enabledItem.Name, fc.InternalName, fc.GetType().FullName);
								}
								UpdateControls(fc, fc.ShowWhenAllItemsEnabled);
							} catch (Exception ex) {
								// Failures are caught per class, so one bad class does not stop
								// the remaining ones from loading.
								Log.Warning("UcFilter.LoadState(): Can't load '{0}': {1}", fc.InternalName, Print.PrintException(ex));
							}
						}
					}

					if (_fillEmptySpaceWithFilters)
						FillEmptySpaces();
				} catch (Exception ex) {
					Log.Exception("Error loading filter state", ex);
				}
			}
		}
		#endregion

		#region UserInteractions
		public void SetItem(IFilterClass filterClass, object item, bool itemValue, bool unmarkOthers) {
			filterClass.SetItemEnabled(item, itemValue, unmarkOthers);
		}

		public void UpdateProgress(int receivedItems, int totalItems) {
			// Calls from another thread are re-posted to the UI thread once the handle exists.
			if (this.Created && this.InvokeRequired) {
				this.BeginInvoke((Deleg<int, int>) UpdateProgress, receivedItems, totalItems);
				return;
			}

			// The panel hides once receivedItems reaches totalItems, for example 7 of 7 or 0 of 0.
			bool showProgress = receivedItems < totalItems;
			pnlProgress.Visible = showProgress;
			if (showProgress) {
				// Scales to the bar's Maximum (1000 in the designer). Example: 3 of 7 gives 3000/7
				// = 428. The product is computed as a long so that large counts do not overflow.
				// totalItems is never zero here, since receivedItems < totalItems.
				pbrProgress.Value = (int)((long)receivedItems * pbrProgress.Maximum / totalItems);
				lblProgress.Text = receivedItems.ToString("N0") + " / " + totalItems.ToString("N0");
			}
		}
		#endregion

		#region Display

		public void UpdateControls(IFilterClass filterClass, bool createItemForAcceptAll) {
			// Classes without Shortcut never get a chip.
			if (!filterClass.Shortcut)
				return;

			FlowLayoutPanel panel = GetPanel(filterClass);
			// A class accepting all gets no new chip unless asked; an existing chip is always
			// refreshed.
			if (panel == null && !createItemForAcceptAll && filterClass.IsAcceptAll)
				return;

			Label lbl;
			if (panel == null) {
				panel = new FlowLayoutPanel();
				panel.WrapContents = false;
				panel.Tag = filterClass;
				panel.AutoSize = true;
				panel.BackColor = Color.WhiteSmoke;
				panel.Margin = new Padding(0, 3, 3, 2);
				flpFilters.Controls.Add(panel);

				Padding margin = this.ContentsMargin;
				lbl = new Label();
				lbl.AutoEllipsis = true;
				lbl.Padding = new Padding(0, margin.Top + 4, 0, margin.Bottom + 2);
				lbl.AutoSize = true;
				lbl.Click += this.OnLabelClick;
				lbl.MaximumSize = _labelMaxSize;
				panel.Controls.Add(lbl);

				PictureBox close = new PictureBox();
				close.Image = Properties.Resources.close2;
				close.Size = close.Image.Size;
				close.Margin = new Padding(0, margin.Top + 4, 3, margin.Bottom + 2);
				close.Click += this.OnCloseClick;
				panel.Controls.Add(close);
			}

			// The label was the first control added to the panel, so it is always at index 0.
			lbl = (Label) panel.Controls[0];
			if (filterClass.IsAcceptNone) {
				lbl.Text = filterClass.Name + ": " + filterClass.AcceptNoneName;
				lbl.ForeColor = _acceptAllForecolor;
			} else if (!filterClass.IsAcceptAll) {
				List<tuple<object, string>> list = new List<tuple<object, string>>(filterClass.ItemObjects);
				List<tuple<object, string>> onlyEnabled = new List<tuple<object, string>>();
				list.Sort();
				for (int i = 0; i < list.Count; i++) {
					tuple<object, string> item = list[i];
					// Items with a null key are always kept in the text.
					if (item.First == null || filterClass.IsItemEnabled(item.First))
						onlyEnabled.Add(item);
				}
				list = onlyEnabled;
				string sep = filterClass.Separator ?? this.Separator;
				StringBuilder text = new StringBuilder(list.Count * 4);
				bool isCorrido = false;
				for (int i = 0; i < list.Count; i++) {
					tuple<object, string> item = list[i];
					string iText = item.Second;
					if (iText == null || iText.Trim().Length == 0) {
						continue;
					}
					if (!filterClass.PreserveAmperstands)
						iText = Utils.FromControlText(iText);

					// An item whose neighbours on both sides are adjacent to it is dropped, and a
					// run is written once as the ToRefAToBWithSpaces text. Example with keys 1, 2,
					// 3, 4, 6 and IsAdjascent true for consecutive numbers: "1", then 2 starts the
					// run, 3 is skipped, 4 ends it with no separator, then ", 6". Two adjacent
					// items alone are not merged.
					if (i > 0 && i < list.Count - 1 && filterClass.IsAdjascent(list[i - 1].First, list[i].First) && filterClass.IsAdjascent(list[i].First, list[i + 1].First)) {
						if (!isCorrido) {
							isCorrido = true;
							text.Append(Properties.Resources.ToRefAToBWithSpaces);
						}
						continue;
					}

					if (!isCorrido && text.Length != 0)
						text.Append(sep);
					isCorrido = false;
					text.Append(iText);
				}
				string displayText;
				if (!filterClass.AlwaysShowName)
					displayText = text.ToString();
				else
					displayText = filterClass.Name + ": " + text.ToString();

				// Labels treat a single & as a mnemonic prefix, so it is doubled to show
				// literally.
				if (displayText.Contains('&'))
					displayText = displayText.Replace("&", "&&");
				lbl.Text = displayText;
				lbl.ForeColor = _filteredForecolor;
			} else {
				lbl.Text = filterClass.Name + ": " + filterClass.AcceptAllName;
				lbl.ForeColor = _acceptAllForecolor;
			}
			// Also reveals a chip that FillEmptySpaces had hidden.
			panel.Visible = true;
			UpdateSize();
		}

		public void SetRefreshLabel(string text) {
			// Null or empty text hides the label.
			this.lblRefreshStatus.Visible = !String.IsNullOrEmpty(text);
			this.lblRefreshStatus.Text = text;
		}
		#endregion

		#region Overridens
		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			// FillEmptySpaces needs real chip positions, so it runs again when the control becomes
			// visible.
			if (this.Visible && _fillEmptySpaceWithFilters)
				FillEmptySpaces();
		}
		#endregion

		#region Handlers
		private void btnAddFilter_Click(object sender, EventArgs e) {
			// A new menu is built on each click, with one submenu per registered class, including
			// those without Shortcut.
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.SuspendLayout();

			foreach (IFilterClass filterClass in _filterClasses) {
				ToolStripMenuItem it = new ToolStripMenuItem(filterClass.Name);

				it.Tag = filterClass;

				try {
					BuildMenuItems(it.DropDownItems, filterClass);
				} catch (Exception ex) {
					Form owner = this.GetNearestForm();
					Log.Exception("Unexpected error creating menu item for '{0}' in '{1}'", ex, filterClass.Name, owner == null ? "?" : owner.Name);
					// A class whose menu fails to build still appears, with a suffix, so the rest
					// of the menu stays usable.
					it.Text += " (Error, contact support)";
				}
				menu.Items.Add(it);
			}
			menu.ResumeLayout();
			menu.Show(this.btnAddFilter, 0, this.btnAddFilter.Height);
		}

		private void OnMenuItemClick(object sender, EventArgs e) {
			ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
			tuple<object, string, IFilterClass> tag = (tuple<object, string, IFilterClass>) menuItem.Tag;

			IFilterClass filterClass = tag.Third;
			if (tag.First != null) {
				// A plain click enables only this item; a Ctrl-click toggles it and keeps the
				// others. Ctrl combined with another modifier counts as a plain click.
				bool unmarkOthers = Control.ModifierKeys != Keys.Control;
				string itemName = tag.Second;
				bool itemEnabled;
				if (unmarkOthers)
					itemEnabled = true;
				else
					itemEnabled = !menuItem.Checked;
				Log.Trace("UcFilter - User clicked item '{0}' of class '{1}'. Check={2} unmarkOthers={3}", tag.Second, filterClass.Name, itemEnabled, unmarkOthers);
				filterClass.SetItemEnabled(tag.First, itemEnabled, unmarkOthers);
			}
		}

		private void OnSelectItemClick(object sender, EventArgs e) {
			ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
			tuple<object, string, IFilterClass> tag = (tuple<object, string, IFilterClass>) menuItem.Tag;

			IFilterClass filterClass = tag.Third;

			IEnumerable<object> newItems;
			// The enabled items are replaced only when the form returns true.
			bool res = filterClass.ShowCustomForm(this, out newItems);
			if (res) {
				Log.Trace("UcFilter - User selected multiple items: '{0}' of class '{1}'.", Print.PrintEnumerable(newItems, ";"), filterClass.Name);
				filterClass.SetEnabledItems(newItems);
			}
		}

		private void OnAllItemClick(object sender, EventArgs e) {
			ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
			tuple<object, string, IFilterClass> tag = (tuple<object, string, IFilterClass>) menuItem.Tag;
			IFilterClass filterClass = tag.Third;

			Log.Trace("UcFilter - User selected AcceptAll items on class '{0}'.", filterClass.Name);
			// The chip is redrawn explicitly here, in addition to any EnabledItemsChanged the
			// class raises.
			filterClass.SetAcceptAll();
			UpdateControls(filterClass, filterClass.ShowWhenAllItemsEnabled);
		}

		private void OnCloseClick(object sender, EventArgs e) {
			Control s = (Control) sender;
			// The sender's parent is the chip panel, whose Tag is its filter class.
			IFilterClass filterClass = (IFilterClass) s.Parent.Tag;
			if (!filterClass.RemoveEnabled)
				return;

			FlowLayoutPanel panel = GetPanel(filterClass);
			// The panel is removed before SetAcceptAll, so a later UpdateControls for this class
			// only recreates it when ShowWhenAllItemsEnabled is true.
			flpFilters.Controls.Remove(panel);
			filterClass.SetAcceptAll();
		}

		private void OnLabelClick(object sender, EventArgs e) {
			Control s = (Control) sender;
			IFilterClass filterClass = (IFilterClass) s.Parent.Tag;

			ContextMenuStrip menu = new ContextMenuStrip();
			BuildMenuItems(menu.Items, filterClass);

			// Opens the same menu as the class's add-filter submenu, just below the label.
			menu.Show(s, 0, s.Height - 5);
		}

		private void flpFilters_Resize(object sender, EventArgs e) {
			if (_fillEmptySpaceWithFilters)
				FillEmptySpaces();
			UpdateSize();
		}
		#endregion

		#region Aux Methods
		private void UpdateSize() {
			int maxBottom = 0;
			// Example with the designer margins (top 2, bottom 2): the minimum height is 26 + 4 =
			// 30; a visible chip whose Bottom is 57 raises it to 59.
			for (int i = flpFilters.Controls.Count - 1; i >= 0; i--) {
				Control c = flpFilters.Controls[i];
				if (c.Visible)
					maxBottom = Math.Max(maxBottom, c.Bottom + ContentsMargin.Bottom);
			}

			this.Height = Math.Max(26 + ContentsMargin.Vertical, maxBottom);
			flpFilters.Height = this.Height;
		}

		private FlowLayoutPanel GetPanel(IFilterClass filterClass) {
			foreach (Control c in flpFilters.Controls) {
				FlowLayoutPanel flp = c as FlowLayoutPanel;
				// Compares the Tag by reference.
				if (flp != null && flp.Tag == filterClass) {
					return flp;
				}
			}
			return null;
		}

		private void BuildMenuItems(ToolStripItemCollection collection, IFilterClass filterClass) {
			// Recent items are looked up by display text, not by key.
			IDictionary<string, bool> recentItens = UcFilterCommonConfig.GetRecentItemDictionary(filterClass.InternalName);

			List<ToolStripMenuItem> all = new List<ToolStripMenuItem>();
			List<ToolStripMenuItem> selected = new List<ToolStripMenuItem>();
			List<ToolStripMenuItem> recent = new List<ToolStripMenuItem>();

			IEnumerable<tuple<object, string>> items = filterClass.ItemObjects;
			foreach (tuple<object, string> item in items) {

				bool iSelected = false;
				bool iRecent = false;

				if (item.First != null)
					iSelected = filterClass.IsItemEnabled(item.First);
				if (item.Second != null)
					iRecent = recentItens.ContainsKey(item.Second);

				bool sr;
				// When the class accepts all, every item counts as enabled, so only recent ones
				// are put first.
				if (!filterClass.IsAcceptAll)
					sr = iSelected || iRecent;
				else
					sr = iRecent;


				// Once the cap of enabled or recent items is reached, every remaining other item
				// is dropped and the full-list layout is abandoned. Note that the list named
				// recent collects items that are neither enabled nor recent.
				if (!sr && selected.Count >= _maxItemsOnDropDown) {
					all = null;
					continue;
				}

				string iText = item.Second;
				if (iText == null || iText.Trim().Length == 0)
					continue;

				if (filterClass.PreserveAmperstands && iText.Contains('&'))
					iText = iText.Replace("&", "&&");

				ToolStripMenuItem it = new ToolStripMenuItem(iText);
				it.CheckOnClick = false;
				it.Tag = new tuple<object, string, IFilterClass>(item.First, item.Second, filterClass);
				it.Click += this.OnMenuItemClick;
				it.Checked = iSelected;
				
				if (all != null)
					all.Add(it);
				if (sr) {
					selected.Add(it);
				} else {
					recent.Add(it);
				}
			}

			// Example with a cap of 30, 50 items and 3 enabled: all has 50 entries, so the menu
			// shows the 3 enabled ones, a separator, then the first 27 others. A negative
			// remainder simply adds no others.
			if (all != null && all.Count <= _maxItemsOnDropDown) {
				foreach (ToolStripItem it in all) {
					collection.Add(it);
				}
			} else {
				foreach (ToolStripItem it in selected) {
					collection.Add(it);
				}

				if (selected.Count != 0) {
					collection.Add(new ToolStripSeparator());
				}

				int totalItens = _maxItemsOnDropDown - selected.Count;
				totalItens = Math.Min(totalItens, recent.Count);
				for (int i = 0; i < totalItens; i++) {
					collection.Add(recent[i]);
				}
			}

			bool hasMultiselect = filterClass.MultiSelect;
			bool hasCustomForm = filterClass.HasCustomForm;
			bool hasCustomItem = filterClass.HasCustomToolStripItem;
			if (hasMultiselect || hasCustomForm || hasCustomItem) {
				// In a long menu the extra entries go to the top; each is inserted at index 0, so
				// the final order is the all item, the pick item, then the separator. The custom
				// tool strip item is always appended at the end.
				bool toInsert = collection.Count >= _maxItemsOnDropDown;
				if (!toInsert)
					collection.Add(new ToolStripSeparator());
				else
					collection.Insert(0, new ToolStripSeparator());

				if (hasCustomForm) {
					ToolStripMenuItem selectControlItem = new ToolStripMenuItem(Properties.Resources.PickRefItem + "...");
					selectControlItem.Tag = new tuple<object, string, IFilterClass>(null, Properties.Resources.PickRefItem, filterClass);
					selectControlItem.Click += this.OnSelectItemClick;
					if (!toInsert)
						collection.Add(selectControlItem);
					else
						collection.Insert(0, selectControlItem);
				}

				if (hasCustomItem)
					collection.Add(filterClass.BuildCustomToolStripItem());

				if (hasMultiselect) {
					string name;
					// With InvertBehaviour the entry is labelled AcceptNoneName, but its handler
					// still calls SetAcceptAll.
					if (!filterClass.InvertBehaviour)
						name = filterClass.AcceptAllName;
					else
						name = filterClass.AcceptNoneName;

					ToolStripMenuItem allItem = new ToolStripMenuItem(name);
					allItem.Tag = new tuple<object, string, IFilterClass>(null, name, filterClass);
					allItem.Click += this.OnAllItemClick;
					if (!toInsert)
						collection.Add(allItem);
					else
						collection.Insert(0, allItem);
				}
			}
		}

		/// <summary>
		/// First creates chips for classes that have none, then reveals hidden chips in control
		/// order; each step stops at the first chip whose Top exceeds its Height, which hides that
		/// chip again.
		/// </summary>
		private void FillEmptySpaces() {
			foreach (IFilterClass filterClass in _filterClasses) {
				FlowLayoutPanel panel = this.GetPanel(filterClass);
				if (panel == null) {
					UpdateControls(filterClass, true);
					panel = this.GetPanel(filterClass);
					if (panel != null) {
						panel.Visible = true;
						if (panel.Top > panel.Height) {
							panel.Visible = false;
							break;
						}
					}
				}
			}

			foreach (Control c in flpFilters.Controls) {
				if (!c.Visible) {
					c.Visible = true;
					if (c.Top > c.Height) {
						c.Visible = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Generic so it matches IFilterClass&lt;T&gt;'s event signature.
		/// </summary>
		private void OnEnabledItemsChanged<T>(object sender, IEnumerable<T> items) {
			if (_selfUpdate.Locked)
				return;
			IFilterClass filterClass = (IFilterClass) sender;
			UpdateControls(filterClass, filterClass.ShowWhenAllItemsEnabled);
			Deleg<object, System.Collections.IEnumerable> handler = EnabledItemsChanged;
			if (handler != null)
				handler(sender, items);
		}
		#endregion


	}
}
