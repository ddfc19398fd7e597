/*
 * Shows the active filters of a list as a row of chips, each a small panel with a text label and a
 * close image, followed by a refresh button, an add-filter button and a progress panel. Filter
 * classes are registered with AddFilterClass, and when one raises EnabledItemsChanged the control
 * rebuilds that filter's chip text and passes the event on to its own subscribers. Clicking a
 * chip's label or the add-filter button opens a menu built from the filter's items, and clicks in
 * that menu change the filter class. The close image resets the filter to accept all. SaveState
 * and LoadState keep the enabled items of each filter in XML, and LoadState sets _selfUpdate so
 * that changes made while loading do not raise events. The height is recomputed after chip, margin
 * or resize changes so that every row of the flow panel stays visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.DataView;
using System.Xml;
using System.Collections;
using System.Linq;
using System.Text;
using LorraLin.Logging;

namespace LorraLin.App.Fix.UI
{
    /// <summary>
    /// A chip exists only for a filter class with Shortcut set, and its FlowLayoutPanel's Tag holds
    /// that filter class, which is how GetPanel and the click handlers find it.
    /// </summary>
    public class UcFilter : UserControl
    {
        /// <summary>
        /// Registered filters in registration order, which is also the order of the add-filter menu
        /// and of chip creation during LoadState.
        /// </summary>
        List<IFilterClass> _filterClasses = new List<IFilterClass>();
        /// <summary>
        /// Caps how many item entries BuildMenuItems puts in one drop-down before it starts
        /// dropping items that are not enabled.
        /// </summary>
        int _maxItemsOnDropDown = 30;
        /// <summary>
        /// When true, LoadState and every resize of the flow panel create a chip for each shortcut
        /// filter that lacks one, even when it accepts everything.
        /// </summary>
        bool _fillEmptySpaceWithFilters;
        /// <summary>
        /// Set only during LoadState; while true, OnEnabledItemsChanged neither refreshes chips nor
        /// raises EnabledItemsChanged.
        /// </summary>
        bool _selfUpdate;
        /// <summary>
        /// Default text between items on a chip, used when a filter class returns a null Separator.
        /// </summary>
        string _separator = ", ";

        public UcFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards subscriptions straight to the refresh button, which the designer creates hidden
        /// until RefreshButtonVisible is set.
        /// </summary>
        public event EventHandler RefreshClick
        {
            add { btnRefresh.Click += value; }
            remove { btnRefresh.Click -= value; }
        }

        /// <summary>
        /// Raised with the filter class as sender after its chip has been refreshed, but not for
        /// changes made during LoadState.
        /// </summary>
        public event Deleg<object, IEnumerable> EnabledItemsChanged;

        public bool RefreshButtonVisible
        {
            get { return btnRefresh.Visible; } 
            set { btnRefresh.Visible = value; }
        }

        /// <summary>
        /// Top, Left and Bottom come from the refresh button's margin and Right from the progress
        /// label. The setter uses only Left, Top and Bottom of the value and fixes the right
        /// margins at 3.
        /// </summary>
        public Padding ContentsMargin
        {
            get { return new Padding(btnRefresh.Margin.Left, btnRefresh.Margin.Top, lblProgress.Margin.Right, btnRefresh.Margin.Bottom); }
            set
            {
                btnRefresh.Margin = new Padding(value.Left, value.Top, 3, value.Bottom);
                btnAddFilter.Margin = new Padding(value.Left, value.Top, 3, value.Bottom);
                pnlProgress.Margin = new Padding(3, value.Top, 3, value.Bottom);
                UpdateSize();
            }
        }

        public bool FillEmptySpaceWithFilters 
        { 
            get { return _fillEmptySpaceWithFilters; } 
            set { _fillEmptySpaceWithFilters = value; } 
        }

        public string Separator
        {
            get { return _separator; }
            set { _separator = value; }
        }

        /// <summary>
        /// The generic handler has to be subscribed here because the event carries
        /// IEnumerable&lt;T&gt;. The list keeps the non-generic view used everywhere else.
        /// </summary>
        public void AddFilterClass<T>(IFilterClass<T> item)
        {
            _filterClasses.Add((IFilterClass)item);
            item.EnabledItemsChanged += OnEnabledItemsChanged<T>;
        }

        /// <summary>
        /// Call with the same T as AddFilterClass so that the removed handler matches the
        /// subscribed one.
        /// </summary>
        public void RemoveFilterClass<T>(IFilterClass<T> item)
        {
            _filterClasses.Remove((IFilterClass)item);
            item.EnabledItemsChanged -= OnEnabledItemsChanged<T>;
        }

        /// <summary>
        /// Clears elem, its attributes included, and writes under EnabledItems one element per
        /// filter named by its InternalName. Each holds an Item per enabled item with the item's
        /// ToString text. Filters that accept all are left out, so a missing element means accept
        /// all when loaded.
        /// </summary>
        public virtual void SaveState(XmlElement elem)
        {
            XmlDocument doc = elem.OwnerDocument;
            elem.RemoveAll();

            XmlElement eEnableddItems = Xml.CreateNewElement(doc, elem, "EnabledItems");
            foreach(IFilterClass filterClass in _filterClasses)
            {
                if (filterClass.IsAcceptAll())
                    continue;
                XmlElement eFilter = Xml.CreateNewElement(doc, eEnableddItems, filterClass.InternalName);
                foreach(var tuple in filterClass.ItemObjects)
                {
                    if (filterClass.IsItemEnabled(tuple.First))
                        Xml.CreateNewElement(eFilter, "Item", tuple.First.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the layout written by SaveState and matches filter elements to registered filters
        /// by InternalName, skipping unknown ones. Items are matched by their ToString text and
        /// enabled without clearing items that are already enabled. Chips are refreshed explicitly
        /// because _selfUpdate mutes the usual event path. The finally block clears the flag even
        /// on the early return for a null element.
        /// </summary>
        public virtual void LoadState(XmlElement elem)
        {          
            _selfUpdate = true;
            try
            {
                if (elem == null)
                    return;
            
                XmlElement eEnableddItems = Xml.GetElement(elem.OwnerDocument, elem,"EnabledItems");
                if (eEnableddItems != null)
                {
                    foreach (XmlNode eFilter in eEnableddItems.ChildNodes)
                    {
                        IFilterClass filterClass = null;
                        try
                        {
                            foreach (IFilterClass tmpClass in _filterClasses)
                            {
                                if (tmpClass.InternalName == eFilter.Name)
                                {
                                    filterClass = tmpClass;
                                    break;
                                }
                            }
                            // Elements for filters that are not registered are ignored rather than
                            // reported.
                            if (filterClass == null)
                                continue;

                            // Keyed by ToString text as SaveState wrote it; if two items share a
                            // text, the later one in ItemObjects wins.
                            Dictionary<string, object> allItems = new Dictionary<string, object>();
                            foreach (var tuple in filterClass.ItemObjects)
                                allItems[tuple.First.ToString()] = tuple.First;

                            foreach (XmlNode eItem in eFilter.ChildNodes)
                            {
                                object item;
                                if (!allItems.TryGetValue(eItem.InnerText, out item))
                                    Log.Warning("UcFilter.LoadState(): Can't find '{0}' in '{1}'", eItem.InnerText, filterClass.InternalName);
                                else
                                    filterClass.SetItemEnabled(item, true, false);
                            }

                            UpdateControls(filterClass, false);
                        }
                        catch(Exception exc) 
                        {
                            // A failure in one filter is logged and the loop carries on with the
                            // next element.
                            Log.Warning("UcFilter.LoadState(): Can't load '{0}': {1}", filterClass.InternalName, Print.PrintException(exc));
                        }
                    }
                }

                // Filters restored above already have chips if they were not accept-all, so this
                // adds accept-all chips only for shortcut filters still lacking one.
                if (_fillEmptySpaceWithFilters)
                {
                    foreach (IFilterClass filterClass in _filterClasses)
                    {
                        FlowLayoutPanel panel = GetPanel(filterClass);
                        if (panel == null)
                            UpdateControls(filterClass, true);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Exception("Error loading filter state", exc);
            }
            finally
            {
                _selfUpdate = false;
            }
        }

        /// <summary>
        /// With unmarkOthers true the filter class is asked to clear its other items, as a plain
        /// menu click does.
        /// </summary>
        public void SetItem(IFilterClass filterClass, object item, bool itemValue, bool unmarkOthers)
        {
            filterClass.SetItemEnabled(item, itemValue, unmarkOthers);
        }

        /// <summary>
        /// Safe to call from a worker thread once the handle exists, because it reposts itself to
        /// the UI thread with BeginInvoke and returns.
        /// </summary>
        public void UpdateProgress(int receivedItems, int totalItems)
        {
            if (Created && InvokeRequired)
            {
                BeginInvoke(new Deleg<int, int>(UpdateProgress), receivedItems, totalItems);
                return;
            }

            // The panel hides once received reaches total, and a total of 0 hides it, so the
            // division below never sees a zero total for non-negative counts.
            bool visible = receivedItems < totalItems;
            pnlProgress.Visible = visible;
            if (visible)
            {
                // Multiplying before dividing keeps the precision: with Maximum 1000, 3 of 7 gives
                // 428. The product is computed as a long so that large counts do not overflow.
                pbrProgress.Value = (int)((long)receivedItems * pbrProgress.Maximum / totalItems);
                lblProgress.Text = receivedItems.ToString("N0") + " / " + totalItems.ToString("N0");
            }
        }

        /// <summary>
        /// Creates or updates the chip for one filter. Without createItemForAcceptAll, a filter
        /// that accepts all and has no chip yet gets none, while an existing chip is kept and shows
        /// Name: AcceptAllName.
        /// </summary>
        public void UpdateControls(IFilterClass filterClass, bool createItemForAcceptAll)
        {
            if (!filterClass.Shortcut)
                return;

            FlowLayoutPanel panel = GetPanel(filterClass);
            if (panel == null && !createItemForAcceptAll && filterClass.IsAcceptAll())
                return;

            Label lbl;
            if (panel == null)
            {
                panel = new FlowLayoutPanel();
                panel.WrapContents = false; 
                panel.Tag = filterClass;
                panel.AutoSize = true;
                panel.BackColor = System.Drawing.Color.WhiteSmoke;
                panel.Margin = new Padding(0, 3, 3, 2);
                flp.Controls.Add(panel);
                // The new chip takes the refresh button's slot, so chips line up in creation order
                // before the buttons and pbrProgress's panel, which stays the last control for
                // UpdateSize.
                int index = flp.Controls.IndexOf(btnRefresh);
                flp.Controls.SetChildIndex(panel, index);

                Padding margin = ContentsMargin;

                lbl = new Label();
                lbl.AutoEllipsis = true;
                lbl.Padding = new Padding(0, margin.Top + 4, 0, margin.Bottom + 2);
                lbl.AutoSize = true;
                lbl.Click += OnLabelClick;
                panel.Controls.Add(lbl);

                PictureBox pictureBox = new PictureBox();
                pictureBox.Image = Properties.Resources.close2;
                pictureBox.Size = pictureBox.Image.Size;
                pictureBox.Margin = new Padding(0, margin.Top + 4, 3, margin.Bottom + 2);
                pictureBox.Click += OnCloseClick;
                panel.Controls.Add(pictureBox);
            }
            // The label is the first child because it was added before the close image.
            lbl = ((Label)panel.Controls[0]);
            
            if (!filterClass.IsAcceptAll())
            {
                StringBuilder sb = new StringBuilder();
                // The list holds every item, sorted by the tuple's own ordering, and then only
                // enabled items and items with a null object are kept.
                List<tuple<object, string>> enabledItems = new List<tuple<object, string>>(filterClass.ItemObjects);
                List<tuple<object, string>> items2 = new List<tuple<object, string>>();
                enabledItems.Sort();
                for (int i = 0; i < enabledItems.Count; i++)
                {
                    tuple<object, string> tuple = enabledItems[i];
                    if (tuple.First == null || filterClass.IsItemEnabled(tuple.First))
                        items2.Add(tuple);
                }
                enabledItems = items2;
                bool adjascent = false;
                string separator = filterClass.Separator;
                if (separator == null)
                    separator = Separator;
                for (int i = 0; i < enabledItems.Count; i++)
                {
                    string itemText = enabledItems[i].Second;
                    if (itemText == null || itemText.Trim().Length == 0)
                        continue;
                    // A middle item of a run where each item is adjacent to the next is replaced
                    // by one " a ". Items 1,2,3,4 show as "1 a 4", items 1,2,3,5 as "1 a 3, 5" and
                    // two adjacent items 1,2 as "1, 2".
                    if (i > 0 && i < enabledItems.Count - 1 && filterClass.IsAdjascent(enabledItems[i - 1].First, enabledItems[i].First) && filterClass.IsAdjascent(enabledItems[i].First, enabledItems[i + 1].First))
                    {
                        if (adjascent == false)
                        {
                            adjascent = true;
                            sb.Append(" a ");
                        }
                        continue;
                    }
                    // No separator is written right after " a ", so the run's last item joins it
                    // directly.
                    if (!adjascent && sb.Length > 0)
                        sb.Append(separator);
                    adjascent = false;
                    sb.Append(itemText);
                }
                if (!filterClass.AlwaysShowName)
                    lbl.Text = sb.ToString();
                else
                    lbl.Text = filterClass.Name + ": " + sb.ToString();
            }
            else
            {
                lbl.Text = filterClass.Name + ": " + filterClass.AcceptAllName;
            }
            UpdateSize();
        }

        /// <summary>
        /// A fresh menu is built on each click, so it always shows the current items and states of
        /// every registered filter, one submenu each.
        /// </summary>
        void btnAddFilter_Click(object sender, EventArgs e)
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            foreach (IFilterClass filterClass in _filterClasses)
            {
                ToolStripMenuItem mnu = new ToolStripMenuItem(filterClass.Name);
                mnu.Tag = filterClass;
                BuildMenuItems(mnu.DropDownItems, filterClass);
                contextMenu.Items.Add(mnu);
            }
            contextMenu.Show(btnAddFilter, 0, btnAddFilter.Height);
        }

        /// <summary>
        /// Entries with a null object, such as the Escolher and accept-all entries, go to other
        /// handlers. Plain clicks enable only this item, and Control-clicks toggle it and keep the
        /// others. The chip changes only when the filter class raises EnabledItemsChanged.
        /// </summary>
        void OnMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            tuple<object, string, IFilterClass> tuple = (tuple<object, string, IFilterClass>)mnu.Tag;
            IFilterClass filterClass = tuple.Third;
            if (tuple.First != null)
            {
                bool singleSelection = !(ModifierKeys == Keys.Control);
                bool itemValue = true;
                if (singleSelection)
                    itemValue = true;
                else
                    itemValue = !mnu.Checked;
                filterClass.SetItemEnabled(tuple.First, itemValue, singleSelection);
            }
        }

        /// <summary>
        /// The selection is applied only when the filter's custom form returns true.
        /// </summary>
        void OnSelectItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            tuple<object, string, IFilterClass> tuple = (tuple<object, string, IFilterClass>)mnu.Tag;
            IFilterClass filterClass = tuple.Third;
            IEnumerable<object> enabledItems;
            if (filterClass.ShowCustomForm(this, out enabledItems))
            {
                filterClass.SetEnabledItems(enabledItems);
            }
        }

        /// <summary>
        /// The chip is refreshed directly here; if the filter has no chip, UpdateControls returns
        /// without creating one.
        /// </summary>
        void OnAllItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            tuple<object, string, IFilterClass> tuple = (tuple<object, string, IFilterClass>)mnu.Tag;
            IFilterClass filterClass = tuple.Third;
            filterClass.SetAcceptAll();
            UpdateControls(filterClass, false);
        }

        /// <summary>
        /// The chip is removed before SetAcceptAll, so if the reset raises EnabledItemsChanged,
        /// UpdateControls finds no panel and skips an accept-all filter instead of updating a
        /// removed label. Filters with RemoveEnabled false ignore the click.
        /// </summary>
        void OnCloseClick(object sender, EventArgs e)
        {
            PictureBox pictureBox = (PictureBox)sender;
            IFilterClass filterClass = (IFilterClass)pictureBox.Parent.Tag;
            if (!filterClass.RemoveEnabled)
                return;
            
            FlowLayoutPanel panel = GetPanel(filterClass);
            flp.Controls.Remove(panel);

            filterClass.SetAcceptAll();
        }

        /// <summary>
        /// Shows the same menu as this filter's submenu in the add-filter menu, opened just under
        /// the label.
        /// </summary>
        void OnLabelClick(object sender, EventArgs e)
        {
            Control lbl = (Control)sender;
            IFilterClass filterClass = (IFilterClass)lbl.Parent.Tag;

            ContextMenuStrip contextMenu = new ContextMenuStrip();
            BuildMenuItems(contextMenu.Items, filterClass);
            contextMenu.Show(lbl, 0, lbl.Height - 5);
        }

        /// <summary>
        /// The last control is pbrProgress's panel, because chips are inserted before the refresh
        /// button. With the designer's margins (top 2, bottom 2) and that panel ending at 26, the
        /// height is max(26 + 4, 26 + 2) = 30.
        /// </summary>
        void UpdateSize()
        {
	        Control lastControl = flp.Controls[flp.Controls.Count - 1];
	        Height = Math.Max(26 + ContentsMargin.Vertical, lastControl.Bottom + ContentsMargin.Bottom);
            flp.Height = Height;
        }

        FlowLayoutPanel GetPanel(IFilterClass filterClass)
        {
            foreach (Control ctrl in flp.Controls)
            {
                FlowLayoutPanel panel = ctrl as FlowLayoutPanel;
                if (panel != null && panel.Tag == filterClass)
                    return panel;
            }
            return null;
        }

        /// <summary>
        /// Fills a menu with the filter's items, then a separator, the optional Escolher entry, any
        /// custom item and an entry that sets accept all. Items with blank text are skipped.
        /// </summary>
        void BuildMenuItems(ToolStripItemCollection collection, IFilterClass filterClass)
        {
            IDictionary<string, bool> dupChecker = new Dictionary<string, bool>();
            List<ToolStripMenuItem> mnuItems = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> enabledMnuItems = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> disabledMnuItems = new List<ToolStripMenuItem>();

            
            foreach (var tuple in filterClass.ItemObjects)
            {
                bool oEnabled = false, sEnabled = false;
                if (tuple.First != null)
                    oEnabled = filterClass.IsItemEnabled(tuple.First);
                if (tuple.Second != null)
                    sEnabled = dupChecker.ContainsKey(tuple.Second);
                
                bool bEnabled;
                if (!filterClass.IsAcceptAll())
                    bEnabled = oEnabled | sEnabled;
                else
                    bEnabled = sEnabled;

                // Once the cap is reached by enabled entries, further entries that are not enabled
                // are dropped, which keeps the lists from growing past what can be shown.
                if (!bEnabled && enabledMnuItems.Count >= _maxItemsOnDropDown)
                {
                    // discard this object
                    continue;
                }

                string s = tuple.Second;
                if (s == null || s.Trim().Length == 0)
                    continue;

                ToolStripMenuItem mnu = new ToolStripMenuItem(s);
                mnu.CheckOnClick = false;
                mnu.Tag = new tuple<object, string, IFilterClass>(tuple.First, tuple.Second, filterClass);
                mnu.Click += new EventHandler(OnMenuItemClick);
                mnu.Checked = oEnabled;

                mnuItems.Add(mnu);
                if (bEnabled)
                    enabledMnuItems.Add(mnu);
                else
                    disabledMnuItems.Add(mnu);
            }

            // With the cap at 30 and 40 items of which 5 are enabled, this adds the 5 enabled
            // entries and then the first 25 others. If enabled entries alone exceed the cap, count
            // turns negative and no others are added.
            if (mnuItems.Count <= _maxItemsOnDropDown)
            {
                foreach(ToolStripMenuItem mnu in mnuItems)
                    collection.Add(mnu);
            }
            else
            {
                foreach (ToolStripMenuItem mnu in enabledMnuItems)
                    collection.Add(mnu);
                int count = _maxItemsOnDropDown - enabledMnuItems.Count;
                count = Math.Min(count, disabledMnuItems.Count);
                for (int i = 0; i < count; i++)
                    collection.Add(disabledMnuItems[i]);
            }
            
            // When the list is full, the extra entries are inserted at the top so they stay
            // reachable. Each Insert at 0 goes in front of the previous one, giving accept-all,
            // Escolher, separator, items, with the custom item still added last.
            bool done = collection.Count >= _maxItemsOnDropDown;
            if(!done)
                collection.Add(new ToolStripSeparator());
            else
                collection.Insert(0, new ToolStripSeparator());
            
            if (filterClass.HasCustomForm)
            {
                ToolStripMenuItem mnu = new ToolStripMenuItem("Escolher...");
                mnu.Tag = new tuple<object, string, IFilterClass>(null, "Escolher", filterClass);
                mnu.Click += new EventHandler(OnSelectItemClick);
                if (!done)
                    collection.Add(mnu);
                else
                    collection.Insert(0, mnu);
            }

            if (filterClass.HasCustomToolStripItem)
            {
                collection.Add(filterClass.BuildCustomToolStripItem());
            }

            string itemName;
            // With InvertBehaviour the entry reads AcceptNoneName, but its click still calls
            // SetAcceptAll.
            if (!filterClass.InvertBehaviour)
                itemName = filterClass.AcceptAllName;
            else
                itemName = filterClass.AcceptNoneName;
            ToolStripMenuItem mnu1 = new ToolStripMenuItem(itemName);
            mnu1.Tag = new tuple<object, string, IFilterClass>(null, itemName, filterClass);
            mnu1.Click += new EventHandler(OnAllItemClick);
            if (!done)
                collection.Add(mnu1);
            else
                collection.Insert(0, mnu1);
        }

        /// <summary>
        /// Fills in missing chips first, because new chips change where the last control ends and
        /// so the height.
        /// </summary>
        private void flp_Resize(object sender, EventArgs e)
        {
            if(_fillEmptySpaceWithFilters)
                UpdateEmptySpacesFill();
            UpdateSize();
        }

        /// <summary>
        /// Creates a chip for each shortcut filter that has none, including filters that accept
        /// everything.
        /// </summary>
        private void UpdateEmptySpacesFill()
        {
            for (int i = flp.Controls.Count - 1; i >= 0; i--)
            {
                Control ctrl = flp.Controls[i];
                if (ctrl.Visible)
                    break;
            }

            foreach (IFilterClass filterClass in _filterClasses)
            {
                FlowLayoutPanel panel = GetPanel(filterClass);
                if (panel == null)
                    UpdateControls(filterClass, true);
                panel = GetPanel(filterClass);
            }
        }

        /// <summary>
        /// Refreshes the sender's chip without creating one for accept-all and then forwards the
        /// event. The local copy of the delegate keeps a handler removed after the null check from
        /// causing a null call.
        /// </summary>
        private void OnEnabledItemsChanged<T>(object sender, IEnumerable<T> items)
        {
            if (_selfUpdate)
                return;

            UpdateControls((IFilterClass)sender, false);

            Deleg<object, IEnumerable> deleg = EnabledItemsChanged;
            if (deleg != null)
                deleg(sender, items);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flp = new System.Windows.Forms.FlowLayoutPanel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnAddFilter = new System.Windows.Forms.Button();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.pbrProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.flp.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // flp
            // 
            this.flp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flp.Controls.Add(this.btnRefresh);
            this.flp.Controls.Add(this.btnAddFilter);
            this.flp.Controls.Add(this.pnlProgress);
            this.flp.Location = new System.Drawing.Point(0, 0);
            this.flp.Margin = new System.Windows.Forms.Padding(0);
            this.flp.Name = "flp";
            this.flp.Size = new System.Drawing.Size(293, 29);
            this.flp.TabIndex = 0;
            this.flp.Resize += new System.EventHandler(this.flp_Resize);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.Image = global::LorraLin.App.Fix.Properties.Resources.refresh;
            this.btnRefresh.Location = new System.Drawing.Point(0, 2);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 2, 3, 2);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(73, 25);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "Atualizar";
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Visible = false;
            // 
            // btnAddFilter
            // 
            this.btnAddFilter.Image = global::LorraLin.App.Fix.Properties.Resources.filter_add;
            this.btnAddFilter.Location = new System.Drawing.Point(76, 2);
            this.btnAddFilter.Margin = new System.Windows.Forms.Padding(0, 2, 3, 2);
            this.btnAddFilter.Name = "btnAddFilter";
            this.btnAddFilter.Size = new System.Drawing.Size(32, 25);
            this.btnAddFilter.TabIndex = 0;
            this.btnAddFilter.UseVisualStyleBackColor = true;
            this.btnAddFilter.Click += new System.EventHandler(this.btnAddFilter_Click);
            // 
            // pnlProgress
            // 
            this.pnlProgress.Controls.Add(this.pbrProgress);
            this.pnlProgress.Controls.Add(this.lblProgress);
            this.pnlProgress.Location = new System.Drawing.Point(114, 3);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(127, 23);
            this.pnlProgress.TabIndex = 1;
            this.pnlProgress.Visible = false;
            // 
            // pbrProgress
            // 
            this.pbrProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrProgress.Location = new System.Drawing.Point(1, 14);
            this.pbrProgress.Maximum = 1000;
            this.pbrProgress.Name = "pbrProgress";
            this.pbrProgress.Size = new System.Drawing.Size(124, 8);
            this.pbrProgress.TabIndex = 1;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.Location = new System.Drawing.Point(3, 1);
            this.lblProgress.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(122, 12);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.Text = "label1";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // UcFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flp);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UcFilter";
            this.Size = new System.Drawing.Size(293, 29);
            this.flp.ResumeLayout(false);
            this.flp.PerformLayout();
            this.pnlProgress.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the chips, both buttons and the progress panel in that order. UpdateSize and
        /// UpdateControls rely on the progress panel staying last.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flp;
        private System.Windows.Forms.Button btnAddFilter;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar pbrProgress;
    }
}
