/*
 * Manages which columns of a WinForms DataGridView are shown, in what order and at what width. A
 * manager hooks the grid's cell context-menu event, and on Mono also right mouse press and
 * release. Each time a header menu is needed it builds a new strip: a hide item for the clicked
 * column, items from subclasses, a capped list of hidden columns to show again, a 'more items'
 * dialog entry and any extra items. Visibility changes made through these raise
 * ColumnVisibilityChanged. LoadState and SaveState copy the column layout and the recent-column
 * list to and from an XML element. GroupedDtgColumnManager adds hidden columns from the clicked
 * column's group, and DtgColumnManagerOptionMonitor pairs each column with a sister column whose
 * data property name differs by a trailing "2".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Common.Config;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridView = System.Windows.Forms.DataGridView;

namespace LorraLin.Interface.Core
{
    #region DtgColumnManager

    /// <summary>
    /// Keeps per-grid column state: a most-recent-first list of column names whose visibility was
    /// changed, a set of names never offered for re-showing, and the extra items added to the end
    /// of every menu.
    /// </summary>
    internal class DtgColumnManager
    {
        #region Constructors

        /// <summary>
        /// Subscribes to the grid's events immediately; the parent form becomes the owner passed to
        /// the 'more items' dialog.
        /// </summary>
        public DtgColumnManager(Form parentForm, DataGridView dataGridView)
        {
            _parentForm = parentForm;
            _dataGridView = dataGridView;
            _dataGridView.CellContextMenuStripNeeded += OnCellContextMenuStripNeeded;
            _dataGridView.MouseDown += OnMouseDown;
            _dataGridView.MouseUp += OnMouseUp;
        }

        /// <summary>
        /// Same event wiring without a parent form, so _parentForm stays null and is passed as-is
        /// to ShowDialog.
        /// </summary>
        public DtgColumnManager(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _dataGridView.CellContextMenuStripNeeded += OnCellContextMenuStripNeeded;
            _dataGridView.MouseDown += OnMouseDown;
            _dataGridView.MouseUp += OnMouseUp;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the grid and the column after a change made through the hide item, a
        /// checkable item or the dialog; LoadState changes visibility without raising it.
        /// </summary>
        public event Deleg<DataGridView, DataGridViewColumn> ColumnVisibilityChanged;

        #endregion

        #region Properties

        public DataGridView DataGrid
        {
            get { return _dataGridView; }
            // Setting this does not move the event subscriptions made in the constructor; they
            // stay on the grid given there.
            set { _dataGridView = value; }
        }

        public Form ParentFrm
        {
            get { return _parentForm; }
            set { _parentForm = value; }
        }

        public ContextMenuStrip ExtraColumnsContextMenu
        {
            set
            {
                // Only the item references are copied. Each menu build moves the items onto the
                // new strip, so the strip passed in loses them at the first build.
                _extraColumnsContextMenuItems = new List<ToolStripItem>();
                foreach (ToolStripItem item in value.Items)
                    _extraColumnsContextMenuItems.Add(item);
            }
        }

        /// <summary>
        /// Names in this set are never offered as re-show items, whether from the recent list or
        /// from AddColumns; such columns can still be hidden and still appear in the dialog.
        /// </summary>
        public LorraLin.Common.Containers.ISet<string> SupressedColumns { get { return _supressedColumns; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Subclass hook whose items land after the hide item and its separator and before the
        /// hidden-column list; does nothing here.
        /// </summary>
        protected virtual void BuildContextMenu(ContextMenuStrip ctx, int columnIndex)
        {
        }

        /// <summary>
        /// Adds hidden, unsuppressed columns in grid collection order until the cap is reached,
        /// skipping ones already taken from the recent list. Example: cap 24 with 20 recent hits
        /// leaves room for 4 more.
        /// </summary>
        protected virtual void AddColumns(List<DataGridViewColumn> cols)
        {
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                if (cols.Count >= _columnsToDisplayInCtxMenu)
                    return;
                if (!cols.Contains(column) && !column.Visible && !_supressedColumns.Contains(column.Name))
                    cols.Add(column);
            }
        }

        /// <summary>
        /// Builds a new strip on every call; the virtual steps (BuildContextMenu, AddColumns) let
        /// subclasses change what is offered without changing the layout of hide item, column list,
        /// 'more items' entry and extras.
        /// </summary>
        protected virtual ContextMenuStrip BuildContextMenuStrip(int columnIndex)
        {
            DataGridViewColumn clickedColumn = _dataGridView.Columns[columnIndex];

            ContextMenuStrip contextMenu = new ContextMenuStrip();
            ToolStripMenuItem hideItem = new ToolStripMenuItem();
            hideItem.Text = string.Format("{0} '{1}'", Resources.Hide, GetColumnName(clickedColumn));
            hideItem.Tag = clickedColumn;
            hideItem.Click += OnHideColumn;
            contextMenu.Items.Add(hideItem);

            contextMenu.Items.Add(new ToolStripSeparator());

            BuildContextMenu(contextMenu, columnIndex);

            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            // Recent names come first, so recently toggled columns win the limited slots. A name
            // no longer in the grid gives a null column, and the exception it causes is swallowed,
            // skipping that name.
            foreach (string colName in _recentColumns)
            {
                try
                {
                    // The cap is checked before the suppression test, so at most
                    // _columnsToDisplayInCtxMenu recent columns are taken.
                    if (columns.Count >= _columnsToDisplayInCtxMenu)
                        break;
                    if (_supressedColumns.Contains(colName))
                        continue;

                    DataGridViewColumn column = _dataGridView.Columns[colName];
                    if (!column.Visible)
                        columns.Add(column);
                }
                catch (Exception)
                {
                }
            }
            AddColumns(columns);
            // The slot choice is made above; this only orders the chosen columns, by HeaderText
            // rather than by the tooltip text GetColumnName may show.
            columns.Sort((a, b) => a.HeaderText.CompareTo(b.HeaderText));

            foreach (DataGridViewColumn column in columns)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.CheckOnClick = true;
                menuItem.Text = GetColumnName(column);
                // Only hidden columns were collected, so this starts unchecked; ticking it raises
                // CheckedChanged, which shows the column.
                menuItem.Checked = column.Visible;
                menuItem.Tag = column;
                menuItem.CheckedChanged += OnCheckedChanged;

                // Drops a column whose menu text equals an item already in the strip, such as one
                // added by BuildContextMenu, so it is listed once. The hide item's text has a
                // prefix and never matches.
                bool found = false;
                foreach (ToolStripItem ctxitem in contextMenu.Items)
                {
                    if (ctxitem.Text == menuItem.Text)
                        found = true;
                }
                if (!found)
                    contextMenu.Items.Add(menuItem);
            }

            contextMenu.Items.Add(new ToolStripSeparator());

            // More Items...
            ToolStripMenuItem moreItems = new ToolStripMenuItem();
            moreItems.Text = Resources.MoreItems + "...";
            moreItems.Click += OnMoreItemClicked;
            contextMenu.Items.Add(moreItems);

            // Extra context menu options
            if (_extraColumnsContextMenuItems != null)
            {
                contextMenu.Items.Add(new ToolStripSeparator());
                foreach (ToolStripItem extraItem in _extraColumnsContextMenuItems)
                {
                    // The same item instances are added to every newly built menu. Each is taken
                    // out of the strip it was in before (Mono's Add does not), so the items always
                    // end up on the latest menu.
                    extraItem.Owner?.Items.Remove(extraItem);
                    contextMenu.Items.Add(extraItem);
                }
            }

            return contextMenu;
        }

        /// <summary>
        /// Shows the strip at the cursor position in screen coordinates, independent of the grid's
        /// own menu events.
        /// </summary>
        public void ShowContext(int columnIndex)
        {
            ContextMenuStrip contextMenu = BuildContextMenuStrip(columnIndex);

            contextMenu.Show(Cursor.Position);
        }

        /// <summary>
        /// Returns false for a null element or for an exception outside the per-column catches, in
        /// which case the recent list is not reloaded. Returns true otherwise, even without a
        /// Columns child.
        /// </summary>
        public bool LoadState(XmlElement elem)
        {
            try
            {
                if (elem == null)
                    return false;

                // Sort columns
                DataGridView dataGridView = _dataGridView;

                // Snapshot of each column's display index, sorted by name, taken before any saved
                // value is applied.
                SortedDictionary<string, int> indexByName = new SortedDictionary<string, int>();
                Dictionary<string, bool> visited = new Dictionary<string, bool>();
                foreach (DataGridViewColumn column in dataGridView.Columns)
                    indexByName[column.Name] = column.DisplayIndex;

                XmlElement columnsElem = elem.GetElement("Columns");
                if (columnsElem != null)
                {
                    foreach (XmlNode colNode in columnsElem)
                    {
                        // A child without a name attribute, or one that is not an element, throws
                        // here and is caught by the outer catch, ending the whole load with false.
                        string name = colNode.Attributes["name"].InnerText;
                        DataGridViewColumn column = dataGridView.Columns[name];
                        if (column != null)
                        {
                            try
                            {
                                // Marked before the assignments, so a column whose settings throw
                                // is still left out of the second pass.
                                visited[name] = true;
                                // Applied in order visible, display index, width with defaults
                                // true, column count and 100; an exception in one step leaves the
                                // later ones unapplied for that column.
                                column.Visible = colNode.GetAttributeBool("visible", true);
                                column.DisplayIndex = colNode.GetAttributeInt("displayIndex", dataGridView.Columns.Count);
                                column.Width = colNode.GetAttributeInt("width", 100);
                            }
                            catch (Exception ex)
                            {
                                if (Log.HasDebug)
                                    Log.Debug(string.Format("Erro no carregamento das preferências da coluna '{2}' do '{0}': {1}", dataGridView.Name, ex.Message, column.Name));
                            }
                        }
                    }
                }

                // Second pass over columns that the XML did not mention; their failures are logged
                // per column and do not stop the load.
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    try
                    {
                        if (visited.ContainsKey(column.Name))
                            continue;
                        int idx = -1;
                        foreach (string name in indexByName.Keys)
                        {
                            DataGridViewColumn itemRef = dataGridView.Columns[name];
                            if (column.Visible)
                                idx = column.DisplayIndex;
                            if (name == column.Name)
                                break;
                        }
                        if (idx != -1)
                        {
                            // A DisplayIndex must stay below the column count. Example: with 5
                            // columns, idx 4 gives 5, which is logged as a warning instead of
                            // assigned.
                            if (idx + 1 < _dataGridView.Columns.Count)
                                column.DisplayIndex = idx + 1;
                            else
                                Log.Warning("Error loading DataGrid's Columns State: Invalid DisplayIndex ({0}) at {1}", idx + 1, ControlUtils.GetControlFullname(dataGridView));
                        }
                    }
                    catch (Exception ex)
                    {
                        if (Log.HasDebug)
                            Log.Debug(string.Format("Erro no carregamento das preferências da coluna '{2}' do '{0}': {1}", dataGridView.Name, ex.Message, column.Name));
                    }
                }

                // The recent list is replaced, not merged. Each child's inner text is taken as a
                // name without checking that the grid has that column.
                _recentColumns.Clear();
                XmlElement recent = elem.GetElement("RecentColumns");
                if (recent != null)
                {
                    foreach (XmlNode colNode in recent)
                        _recentColumns.Add(colNode.InnerText);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Exception("Error loading columns", ex);
                return false;
            }
        }

        /// <summary>
        /// Needs an element that belongs to a document, whose OwnerDocument creates the attributes.
        /// Every column is written, hidden ones included. The recent list is trimmed in memory as
        /// well as in the output, and no RecentColumns element is written when it is empty.
        /// </summary>
        public void SaveState(XmlElement elem)
        {
            XmlDocument xdoc = elem.OwnerDocument;
            XmlElement columnsElem = elem.GetOrCreateElement("Columns");

            // ChildNodes is live, so removing index 0 until the count reaches zero empties the
            // element.
            while (columnsElem.ChildNodes.Count != 0)
                columnsElem.RemoveChild(columnsElem.ChildNodes[0]);

            List<DataGridViewColumn> visibleColumns = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in _dataGridView.Columns)
                visibleColumns.Add(column);
            SaveColumns(visibleColumns, columnsElem, xdoc);

            if (_recentColumns.Count != 0)
            {
                XmlElement recentElem = elem.CreateNewElement("RecentColumns");
                // Example: 60 names with a limit of 48 removes 12 entries starting at index 48,
                // keeping the 48 most recent.
                if (_recentColumns.Count > _maxRecentColumns)
                    _recentColumns.RemoveRange(_maxRecentColumns, _recentColumns.Count - _maxRecentColumns);
                foreach (string colName in _recentColumns)
                    recentElem.CreateNewElement("RecentColumn", colName);
            }
        }

        /// <summary>
        /// Sorts the given list in place by DisplayIndex, so the XML lists columns in display
        /// order; visible is written as bool.ToString ("True"/"False").
        /// </summary>
        protected virtual void SaveColumns(List<DataGridViewColumn> l, XmlElement columnsElem, XmlDocument doc)
        {
            l.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);

            foreach (DataGridViewColumn column in l)
            {
                XmlElement colElem = columnsElem.CreateNewElement("Column");
                XmlAttribute attName = doc.CreateAttribute("name");
                attName.InnerText = column.Name;
                colElem.Attributes.Append(attName);
                XmlAttribute attDisplayIndex = doc.CreateAttribute("displayIndex");
                attDisplayIndex.InnerText = column.DisplayIndex.ToString();
                colElem.Attributes.Append(attDisplayIndex);
                XmlAttribute attWidth = doc.CreateAttribute("width");
                attWidth.InnerText = column.Width.ToString();
                colElem.Attributes.Append(attWidth);
                XmlAttribute attVis = doc.CreateAttribute("visible");
                attVis.InnerText = column.Visible.ToString();
                colElem.Attributes.Append(attVis);
            }
        }

        /// <summary>
        /// This text labels the menu items and is what the duplicate check in BuildContextMenuStrip
        /// compares.
        /// </summary>
        protected string GetColumnName(DataGridViewColumn column)
        {
            return (column.ToolTipText.Length == 0) ? column.HeaderText : column.ToolTipText;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Hides through the Tag set when the item was built. Unlike ChangeColumnVisibility, it
        /// leaves the recent list unchanged.
        /// </summary>
        protected virtual void OnHideColumn(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            DataGridViewColumn column = (DataGridViewColumn)menuItem.Tag;

            // Hide
            column.Visible = false;
            if (ColumnVisibilityChanged != null)
                ColumnVisibilityChanged(_dataGridView, column);
        }

        /// <summary>
        /// The dialog lists every column, checked when visible and ordered by display index. Cancel
        /// changes nothing. On OK the dialog's order becomes the display order, and visibility is
        /// changed only where the tick differs, so only those columns move to the front of the
        /// recent list.
        /// </summary>
        protected virtual void OnMoreItemClicked(object sender, EventArgs e)
        {
            List<ICheckableDataItem> cols = new List<ICheckableDataItem>();
            foreach (DataGridViewColumn col in _dataGridView.Columns)
            {
                CheckableDataItem<DataGridViewColumn> colItem = new CheckableDataItem<DataGridViewColumn>(col, col.HeaderText, col.Visible);
                cols.Add(colItem);
            }

            cols.Sort((a, b) =>
            {
                int idx1 = ((CheckableDataItem<DataGridViewColumn>)a).Value.DisplayIndex;
                int idx2 = ((CheckableDataItem<DataGridViewColumn>)b).Value.DisplayIndex;
                return idx1.CompareTo(idx2);
            });

            FrmItemList frm = new FrmItemList();
            frm.Text = Resources.SelectVisibleColumns;
            frm.Items = cols;
            if (frm.ShowDialog(_parentForm) != DialogResult.OK)
                return;

            // New order
            int i = 0;
            // Display indices are given as 0, 1, 2… in dialog order. Example: returned order C, A,
            // B gives C=0, A=1, B=2.
            foreach (CheckableDataItem<DataGridViewColumn> item in frm.Items)
            {
                DataGridViewColumn column = item.Value;
                column.DisplayIndex = i;
                if (column.Visible != item.Checked)
                    ChangeColumnVisibility(column, item.Checked);
                i++;
            }
        }

        /// <summary>
        /// With CheckOnClick set, a click toggles Checked, which raises this handler; the new state
        /// becomes the column's visibility.
        /// </summary>
        protected virtual void OnCheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            DataGridViewColumn column = (DataGridViewColumn)menuItem.Tag;

            ChangeColumnVisibility(column, menuItem.Checked);
        }

        /// <summary>
        /// Removing the name before inserting keeps it unique and moves it to the front. Example:
        /// recent A, B, C and a change to C gives C, A, B.
        /// </summary>
        private void ChangeColumnVisibility(DataGridViewColumn column, bool visible)
        {
            column.Visible = visible;
            _recentColumns.Remove(column.Name);
            _recentColumns.Insert(0, column.Name);
            if (ColumnVisibilityChanged != null)
                ColumnVisibilityChanged(_dataGridView, column);
        }

        /// <summary>
        /// RowIndex -1 is the header row; for any other cell e.ContextMenuStrip is left as the grid
        /// supplied it.
        /// </summary>
        protected void OnCellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex == -1)
                e.ContextMenuStrip = BuildContextMenuStrip(e.ColumnIndex);
        }

        /// <summary>
        /// Mono's grid never raises CellContextMenuStripNeeded: for a right click on a column header
        /// the header menu is the grid's menu from the button's press to its release, so Mono shows
        /// it in place of the grid's own menu (or its window's). With two managers of a grid the
        /// last one's shows, as with the event.
        /// </summary>
        void OnMouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = _dataGridView.HitTest(e.X, e.Y);
            // Returns unless this is a right press on a header and the Mono runtime type exists;
            // on .NET the CellContextMenuStripNeeded handler serves instead.
            if (e.Button != MouseButtons.Right || hit.Type != DataGridViewHitTestType.ColumnHeader || Type.GetType("Mono.Runtime") == null)
                return;
            // The grid's current menu is kept so OnMouseUp can put it back after Mono has shown
            // the header menu.
            _gridMenu = _dataGridView.ContextMenuStrip;
            _dataGridView.ContextMenuStrip = BuildContextMenuStrip(hit.ColumnIndex);
            // The tag marks the strip as manager-built, which is what OnMouseUp tests on both the
            // current and the saved menu.
            _dataGridView.ContextMenuStrip.Tag = this;
        }

        /// <summary>
        /// Acts only when the grid holds a manager-tagged menu, which OnMouseDown sets only on
        /// Mono, so on .NET this does nothing.
        /// </summary>
        void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Mono has shown the header menu: the grid's own menu is given back by the first manager.
            if (_dataGridView.ContextMenuStrip?.Tag is DtgColumnManager && !(_gridMenu?.Tag is DtgColumnManager))
                _dataGridView.ContextMenuStrip = _gridMenu;
        }
        #endregion

        #region Internal data

        /// <summary>
        /// Limit on how many hidden columns the menu offers, counting recent and other hidden
        /// columns together.
        /// </summary>
        private int _columnsToDisplayInCtxMenu = 24;

        /// <summary>
        /// Limit on recent names kept when state is saved.
        /// </summary>
        private int _maxRecentColumns = 48;

        private Form _parentForm;

        private DataGridView _dataGridView;

        /// <summary>
        /// Column names, most recently changed first, without duplicates while changed only through
        /// ChangeColumnVisibility.
        /// </summary>
        private List<String> _recentColumns = new List<String>();

        private DictionarySet<string> _supressedColumns = new DictionarySet<string>();

        private List<ToolStripItem> _extraColumnsContextMenuItems;

        /// <summary>
        /// Holds the grid's own menu between a right press and its release on Mono.
        /// </summary>
        private ContextMenuStrip _gridMenu;

        #endregion
    }
    #endregion

    #region GroupedDtgColumnManager

    /// <summary>
    /// Groups columns under keys of type T; a header menu then offers the hidden columns of the
    /// clicked column's group, placed ahead of the general hidden-column list.
    /// </summary>
    internal class GroupedDtgColumnManager<T> : DtgColumnManager
    {
        #region Constructors

        public GroupedDtgColumnManager(Form parentForm, DataGridView dtg)
            : base(parentForm, dtg)
        {
        }

        #endregion

        #region Public methods

        public void AddColumnToGroup(T id, DataGridViewColumn column)
        {
            // A column added to a second group is looked up under the last group, while its name
            // also stays in the first group's list.
            List<string> lst = Collections.GetOrCreate(_columnsByGroup, id);
            lst.Add(column.Name);
            _groupByColumn[column.Name] = id;
        }

        /// <summary>
        /// Adds nothing when the clicked column has no group or its group has no list. The
        /// separator is added only after at least one item, and the base duplicate check later
        /// keeps these columns out of the general list.
        /// </summary>
        protected override void BuildContextMenu(ContextMenuStrip ctx, int columnIndex)
        {
            DataGridViewColumn clickedColumn = DataGrid.Columns[columnIndex];

            bool itemAdded = false;

            T groupId;
            if (!_groupByColumn.TryGetValue(clickedColumn.Name, out groupId)) 
                return;

            List<String> columnGroup;
            if (!_columnsByGroup.TryGetValue(groupId, out columnGroup)) 
                return;

            foreach (string colName in columnGroup)
            {
                DataGridViewColumn column = DataGrid.Columns[colName];
                // Skips names no longer in the grid and columns already shown.
                if (column == null || column.Visible)
                    continue;

                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.CheckOnClick = true;
                menuItem.Text = GetColumnName(column);
                menuItem.Checked = column.Visible;
                menuItem.Tag = column;
                menuItem.CheckedChanged += OnCheckedChanged;

                itemAdded = true;
                ctx.Items.Add(menuItem);
            }

            if (itemAdded)
                ctx.Items.Add(new ToolStripSeparator());
        }

        #endregion

        #region Internal data

        private Dictionary<T, List<String>> _columnsByGroup = new Dictionary<T, List<String>>();
        private Dictionary<String, T> _groupByColumn = new Dictionary<String, T>();

        #endregion
    }

    #endregion

    #region DtgColumnManagerOptionMonitor

    /// <summary>
    /// Keeps its own grid field, menu cap and ColumnVisibilityChanged event alongside the base
    /// ones, and treats a column whose data property name ends in "2" as the sister of the column
    /// without it. Hiding or showing one does the same to the other.
    /// </summary>
    internal class DtgColumnManagerOptionMonitor : DtgColumnManager
    {
        #region Constructors
        public DtgColumnManagerOptionMonitor(Form parentForm, DataGridView dataGridView, string configPath)
            : base(parentForm, dataGridView)
        {
            // The class keeps its own copy because the base field is private; all of this class's
            // methods use this one.
            _dataGridView = dataGridView;
            _configPath = configPath;

            // extra context menu
            InitExtraContextMenu();
        }

        public DtgColumnManagerOptionMonitor(DataGridView dataGridView, string configPath)
            : base(dataGridView)
        {
            _dataGridView = dataGridView;
            _configPath = configPath;

            // extra context menu
            InitExtraContextMenu();
        }

        /// <summary>
        /// Builds a one-item strip whose item saves the current column state as the user default.
        /// Assigning it to ExtraColumnsContextMenu adds that item to every header menu.
        /// </summary>
        private void InitExtraContextMenu()
        {
            ContextMenuStrip extraCtx = new ContextMenuStrip();

            ToolStripMenuItem tsi = new ToolStripMenuItem();
            tsi.Text = Resources.SetDefaultColumns;
            tsi.Click += tsiSetDefault_Click;
            extraCtx.Items.Add(tsi);

            ExtraColumnsContextMenu = extraCtx;
        }
        #endregion

        #region Properties

        public bool ShowSisterColumns
        {
            get { return _showSisterColumns; }
            set { _showSisterColumns = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Hides the base event; the overridden handlers here raise only this one, so subscribers
        /// must attach through this type.
        /// </summary>
        public new event Deleg<DataGridView, DataGridViewColumn> ColumnVisibilityChanged;

        #endregion

        #region Protected methods
        /// <summary>
        /// Hides the column, then its sister when sister handling is on.
        /// </summary>
        protected override void OnHideColumn(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            DataGridViewColumn column = (DataGridViewColumn)menuItem.Tag;

            ChangeColumnVisibility(column, false);
            ChangeSisterColumnVisibility(column, false);
        }

        protected override void OnCheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            DataGridViewColumn column = (DataGridViewColumn)menuItem.Tag;

            ChangeColumnVisibility(column, menuItem.Checked);
            ChangeSisterColumnVisibility(column, menuItem.Checked);
        }

        /// <summary>
        /// Unlike the base version, it leaves the recent list untouched, so for this class the
        /// recent list changes only through LoadState.
        /// </summary>
        private void ChangeColumnVisibility(DataGridViewColumn column, bool visible)
        {
            column.Visible = visible;
            if (ColumnVisibilityChanged != null)
                ColumnVisibilityChanged(_dataGridView, column);
        }

        private void ChangeSisterColumnVisibility(DataGridViewColumn column, bool visible)
        {
            if (_showSisterColumns)
            {
                DataGridViewColumn sisterColumn = GetSisterColumn(column);
                if (sisterColumn != null)
                {
                    ChangeColumnVisibility(sisterColumn, visible);
                }
            }
        }

        /// <summary>
        /// Example: "Price2" looks for "Price" and "Price" looks for "Price2". Returns the first
        /// other column with that data property name, or null when there is none.
        /// </summary>
        private DataGridViewColumn GetSisterColumn(DataGridViewColumn column)
        {
            int count = column.DataPropertyName.Length;
            string sisterColDataPropName;

            if (column.DataPropertyName.EndsWith("2"))
                sisterColDataPropName = column.DataPropertyName.Substring(0, count - 1);
            else
                sisterColDataPropName = column.DataPropertyName + "2";

            foreach (var col in _dataGridView.Columns)
            {
                if (!object.ReferenceEquals(col, column) && ((DataGridViewColumn)col).DataPropertyName == sisterColDataPropName)
                    return (DataGridViewColumn)col;
            }
            return null;
        }

        /// <summary>
        /// SaveState uses this class's SaveColumns, so only names and visibility are written to the
        /// user configuration element at _configPath.
        /// </summary>
        private void tsiSetDefault_Click(object sender, EventArgs e)
        {
            XmlConfig config = (XmlConfig)Config.User.ConfigSource;
            XmlElement elem = config.GetOrCreateXmlElement(_configPath);
            SaveState(elem);

            FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Asterisk, Resources.SetDefaultColumnsAllTabs, Resources.Hide);
        }

        /// <summary>
        /// Lists only columns whose data property name has no trailing "2" and hides the dialog's
        /// reordering controls. On OK each listed column's visibility change is mirrored onto its
        /// sister.
        /// </summary>
        protected override void OnMoreItemClicked(object sender, EventArgs e)
        {
            List<ICheckableDataItem> cols = new List<ICheckableDataItem>();
            foreach (DataGridViewColumn col in _dataGridView.Columns)
            {
                if (col.DataPropertyName.EndsWith("2"))
                    continue;
                CheckableDataItem<DataGridViewColumn> colItem = new CheckableDataItem<DataGridViewColumn>(col, col.HeaderText, col.Visible);
                cols.Add(colItem);
            }

            cols.Sort((a, b) =>
            {
                int idx1 = ((CheckableDataItem<DataGridViewColumn>)a).Value.DisplayIndex;
                int idx2 = ((CheckableDataItem<DataGridViewColumn>)b).Value.DisplayIndex;
                return idx1.CompareTo(idx2);
            });

            FrmItemList frm = new FrmItemList();
            frm.Text = Resources.SelectVisibleColumns;
            frm.Items = cols;
            frm.ChangeOrderControlsVisibility(false);
            if (frm.ShowDialog(ParentFrm) != DialogResult.OK)
                return;

            // New order
            int i = 0;
            foreach (CheckableDataItem<DataGridViewColumn> item in frm.Items)
            {
                DataGridViewColumn column = item.Value;
                column.DisplayIndex = i;
                if (column.Visible != item.Checked)
                {
                    ChangeColumnVisibility(column, item.Checked);
                    ChangeSisterColumnVisibility(column, item.Checked);
                }
                i++;
            }
        }

        /// <summary>
        /// Same selection as the base version but also skips "2" columns and uses this class's own
        /// cap.
        /// </summary>
        protected override void AddColumns(List<DataGridViewColumn> cols)
        {
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                if (cols.Count >= _columnsToDisplayInCtxMenu)
                    return;
                if (!cols.Contains(column) && !column.DataPropertyName.EndsWith("2") && !column.Visible && !SupressedColumns.Contains(column.Name))
                    cols.Add(column);
            }
        }

        /// <summary>
        /// Writes only name and visible, in the list's given order without sorting; LoadState then
        /// uses its defaults for display index and width.
        /// </summary>
        protected override void SaveColumns(System.Collections.Generic.List<DataGridViewColumn> l, XmlElement columnsElem, System.Xml.XmlDocument doc)
        {
            foreach (DataGridViewColumn column in l)
            {
                XmlElement colElem = columnsElem.CreateNewElement("Column");
                XmlAttribute attName = doc.CreateAttribute("name");
                attName.InnerText = column.Name;
                colElem.Attributes.Append(attName);
                XmlAttribute attVis = doc.CreateAttribute("visible");
                attVis.InnerText = column.Visible.ToString();
                colElem.Attributes.Append(attVis);
            }
        }
        #endregion
        #region Internal data

        private string _configPath;

        /// <summary>
        /// Read only by the AddColumns override; the recent-list loop in BuildContextMenuStrip
        /// still uses the base class's cap.
        /// </summary>
        private int _columnsToDisplayInCtxMenu = 24;

        private DataGridView _dataGridView;

        /// <summary>
        /// Sister pairing is on by default; when false, visibility changes affect only the chosen
        /// column.
        /// </summary>
        private bool _showSisterColumns = true;
        #endregion
    }

    #endregion
}
