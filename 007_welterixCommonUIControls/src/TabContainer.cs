/*
 * Draws a row of overlapping image-skinned tabs across the top 27 pixels, a tiled frame around the
 * content area, and hosts the selected tab's control as a child inside that frame. Tabs live in
 * _tabs; changes set _tabDimensionsDirty, and CheckTabDimensions recomputes each tab's Left and
 * Width at the next paint. Mouse handlers map coordinates to a tab index through those cached
 * positions, track hover and close-button state, and switch, close or create tabs, with selection
 * going through ActiveTab, which hides the old control, shows the new one and repaints. With the
 * new-tab shortcut enabled its entry is kept last, so AddTab inserts before it and LastTabIndex
 * stops one short. Bitmaps, styles, fonts and brushes sit in static fields shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace welterix.Common.UI.Controls
{
    public partial class TabContainer : Control
    {
        /// <summary>
        /// Factory for the control placed in a new tab; called with no arguments when the shortcut
        /// is clicked or RemoveTab needs a fresh blank tab.
        /// </summary>
        public delegate Control ControlDelegate();

        /// <summary>
        /// Space reserved to the right of the caption; the close icon's x lies 39 px inside the
        /// tab's right edge, within this margin.
        /// </summary>
        private const int TABSIZE_TEXT_RIGHT = 40;
        /// <summary>
        /// Neighbouring tabs overlap by this many pixels: each tab starts at the previous Left +
        /// Width - 18.
        /// </summary>
        private const int TABSIZE_INTERSECTION = 18;
        /// <summary>
        /// Lower bound on a measured tab width.
        /// </summary>
        private const int TABSIZE_MIN_WIDTH = 58;
        private const int TABSIZE_ACTIVE_TEXT_LEFT = 8;
        private const int TABSIZE_ACTIVE_TEXT_TOP = 7;
        /// <summary>
        /// Height of the tab strip; the frame and content start here, and points below it hit no
        /// tab.
        /// </summary>
        private const int TABSIZE_HEIGHT = 27;
        /// <summary>
        /// Unselected tabs are drawn this far down, while the selected one is drawn from y = 0.
        /// </summary>
        private const int TABSIZE_INACTIVE_TOP = 5;
        private const int TABSIZE_INACTIVE_TEXT_TOP = 9;
        /// <summary>
        /// Caption inset for unselected tabs; also subtracted from Width and Height when sizing
        /// frame edges and the hosted control, where it equals the two 8-px borders.
        /// </summary>
        private const int TABSIZE_INACTIVE_TEXT_LEFT = 16;
        /// <summary>
        /// Thickness of the frame around the content area.
        /// </summary>
        private const int CONTAINER_BORDER_WIDTH = 8;

        // Static Data Members
        private static readonly string NEW_TAB_TEXT = global::welterix.Common.UI.Controls.Resources.NewTab;
        /// <summary>
        /// Shared by every instance; LoadImages fills the image fields once, while each constructor
        /// reassigns the fonts and brush.
        /// </summary>
        private static TabStyle _baseActiveTabColor = null;
        private static TabStyle _baseActiveHoverTabColor = null;
        private static TabStyle _baseInactiveTabColor = null;
        private static TabStyle _baseInactiveHoverTabColor = null;        
        private static Font _activeTabFont = null;
        private static Font _inactiveTabFont = null;
        private static Brush _tabFontBrush = null;
        /// <summary>
        /// Indices 0-3 are the top-left, top-right, bottom-left and bottom-right corners.
        /// </summary>
        private static Bitmap[] _borderBitmap = new Bitmap[4];
        /// <summary>
        /// Indices 0-3 are the top, left, right and bottom edge brushes.
        /// </summary>
        private static TextureBrush[] _borderTexture = new TextureBrush[4];
        private static Bitmap _newTabBitmap = null;
        private static Bitmap _closeTabBitmap = null;
        private static Bitmap _closeTabHoverBitmap = null;     
        // End Static Data Members

        private int _mouseX = -1;
        /// <summary>
        /// Last pointer position, -1 after the pointer leaves; used for the close-button hit test.
        /// </summary>
        private int _mouseY = -1;
        /// <summary>
        /// Index of the tab under the pointer, -1 for none; picks the hover images when painting.
        /// </summary>
        private int _mouseOverTab = -1;
        /// <summary>
        /// Selected index, -1 when nothing is selected.
        /// </summary>
        private int _activeTab = -1;
        /// <summary>
        /// Set whenever tabs are added, removed or renamed; the next paint recomputes all
        /// positions.
        /// </summary>
        private bool _tabDimensionsDirty = true;
        private bool _includeNewTabShortcut = true;
        /// <summary>
        /// True while the pointer is over the selected tab's close icon; picks the hover icon and
        /// arms closing on left click.
        /// </summary>
        private bool _overCloseButton;
        private List<Tab> _tabs = new List<Tab>();

        private ControlDelegate _newTabDefaultControlDelegate;
        private ILogger _logger;

        public TabContainer()
            : this(true)
        {
        }

        /// <summary>
        /// includeBlankTab both enables the shortcut and creates its entry, an empty caption with
        /// no control, at index 0.
        /// </summary>
        public TabContainer(bool includeBlankTab)
        {
            InitializeComponent();
            // Must run before any paint, since DrawTabs and DrawBorder use the static images it
            // loads.
            LoadImages();

            // ResizeRedraw repaints the whole control on every resize; DoubleBuffered avoids
            // flicker from the layered drawing.
            ResizeRedraw = true;
            DoubleBuffered = true;
            Tag = "TabContainer";

            // These static fields are replaced by each new instance, so all containers use the
            // latest fonts and brush.
            _activeTabFont = new Font("Segoe UI", 9F, FontStyle.Bold);
            _inactiveTabFont = new Font("Segoe UI", 9F, FontStyle.Regular);
            _tabFontBrush = new SolidBrush(Color.FromArgb(0, 0, 0));

            _includeNewTabShortcut = includeBlankTab;
            if (includeBlankTab)
            {
                InsertTab(0, "", null);
            }
        }

        /// <summary>
        /// Changing this after construction adds or removes no tab; it only changes whether the
        /// last entry is treated as the shortcut.
        /// </summary>
        public bool IncludeNewTabShortcut
        {
            get { return _includeNewTabShortcut; }
            set { _includeNewTabShortcut = value; }
        }

        /// <summary>
        /// Write-only; must be set before the shortcut is clicked or a removal needs a blank tab,
        /// since both invoke it directly.
        /// </summary>
        public ControlDelegate NewTabDefaultControlDelegate
        {
            set { _newTabDefaultControlDelegate = value; }
        }

        /// <summary>
        /// Includes the shortcut entry when it is enabled.
        /// </summary>
        public int NumTabs
        {
            get { return _tabs.Count; }
        }


        /// <summary>
        /// Returns a new list of captions in tab order, the shortcut's included; editing it renames
        /// nothing.
        /// </summary>
        public List<string> TabText
        {
            get
            {
                var tabList = new List<string>();

                foreach (var tab in _tabs)
                {
                    tabList.Add(tab.Text);
                }
                return tabList;
            }
        }

        /// <summary>
        /// Index of the last real tab. Example: A, B and the shortcut give Count 3 and return 1;
        /// the shortcut alone returns -1.
        /// </summary>
        public int LastTabIndex
        {
            get
            {
                if (_includeNewTabShortcut)
                {
                    return _tabs.Count - 2;
                }
                else
                {
                    return _tabs.Count - 1;
                }
            }
        }


        /// <summary>
        /// Setting the current value does nothing. Otherwise the old control is hidden while
        /// _activeTab still names it, then the new one is shown and the control repaints. The value
        /// is not range-checked; Hide and ShowActiveControl ignore an index outside the list.
        /// </summary>
        public int ActiveTab
        {
            get { return _activeTab; }
            set
            {
                if (_activeTab == value)
                {
                    return;
                }

                var logger = Logger;

                if (logger != null)
                {
                    logger.Trace("TabContainer.ActiveTab {0} -> {1} - Hidding tab");
                }
                HideActiveControl();
                _activeTab = value;

                if (logger != null)
                {
                    logger.Trace("TabContainer.ActiveTab - Showing tab");
                }
                ShowActiveControl();


                if (logger != null)
                {
                    logger.Trace("TabContainer.ActiveTab - Refreshing");
                }
                Refresh();

                if (logger != null)
                {
                    logger.Trace("TabContainer.ActiveTab - Refreshed");
                }
            }
        }

        /// <summary>
        /// Content area below the tab strip: 300 x 200 gives (0, 27, 300, 173); ResizeControl
        /// insets the hosted control further by the frame.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                return new Rectangle(0, TABSIZE_HEIGHT, Width, Height - TABSIZE_HEIGHT);
            }
        }

        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }



        /// <summary>
        /// Re-adds, refits and shows the selected tab's control, then repaints.
        /// </summary>
        public void RefreshCurrentTab()
        {
            ShowActiveControl();
            Refresh();
        }

        /// <summary>
        /// Appends when the shortcut is off or the list is empty, otherwise inserts just before the
        /// shortcut. Example: A and the shortcut become A, B, shortcut.
        /// </summary>
        public void AddTab(string text, Control control)
        {
            // Either disabled or empty list of tabs, add element
            if (!_includeNewTabShortcut || _tabs.Count == 0)
            {
                _tabs.Add(new Tab(text, control));
                _tabDimensionsDirty = true;
                return;
            }

            // List of tabs with more than 0 eleents and we need to preserve the New Tab option at the end
            this.InsertTab(_tabs.Count - 1, text, control);
        }

        /// <summary>
        /// No bounds check, and _activeTab is not adjusted for the inserted entry.
        /// </summary>
        public void InsertTab(int position, string text, Control control)
        {
            _tabs.Insert(position, new Tab(text, control));
            _tabDimensionsDirty = true;
        }

        /// <summary>
        /// Removes a tab and keeps the selection valid. Example: A, B, shortcut with B selected,
        /// remove 1: B is hidden, the list becomes A and the shortcut, LastTabIndex is 0, so
        /// _activeTab and position both step back to 0 and A is shown. frmClosing true skips
        /// showing the new selection.
        /// </summary>
        public void RemoveTab(int position, bool frmClosing)
        {
            // Check position is valid
            if (_tabs.Count <= position)
            {
                // A position at or past the end is ignored; a negative one passes this check and
                // RemoveAt throws.
                return;
            }

            if (position == _activeTab)
            {
                // Hidden while _activeTab still names it; after RemoveAt that index would point at
                // another tab.
                HideActiveControl();
            }

            _tabs.RemoveAt(position);
            _tabDimensionsDirty = true;

            // Removing before the selection shifts it left so the same tab stays selected and its
            // control stays shown.
            if (position < _activeTab)
            {
                _activeTab--;
            }

            if (_includeNewTabShortcut)
            {
                // When nothing, or only a tab marked blank, is left, a fresh blank tab is added;
                // the shortcut alone is not marked blank and gets none. This calls the factory
                // delegate, which must be set.
                if ((_tabs.Count == 1 && _tabs[_tabs.Count - 1].Blank) || _tabs.Count == 0)
                {
                    this.AddTab(NEW_TAB_TEXT, _newTabDefaultControlDelegate());
                    _tabs[_tabs.Count - 1].Blank = true;
                }
            }

            // When the active index now points at the shortcut slot or past the last tab, it steps
            // back one so a real tab stays selected.
            if (_activeTab > LastTabIndex && _activeTab > 0)
            {
                _activeTab--;
            }

            // position steps back the same way so it can be compared with the adjusted selection.
            if (position > LastTabIndex && position > 0)
            {
                position--;
            }

            // A control is shown only when the removed slot now holds the selection; removing an
            // unselected tab leaves the shown control in place.
            if (position == _activeTab && !frmClosing)
            {
                ShowActiveControl();
            }
        }

        /// <summary>
        /// No range check: an index outside the list throws ArgumentOutOfRangeException, as in
        /// GetText and SetText.
        /// </summary>
        public bool IsBlank(int index)
        {
            return _tabs[index].Blank;
        }

        /// <summary>
        /// Only clears Visible; controls stay in their tabs and the hosted child stays in Controls.
        /// </summary>
        public void HideAllTabControls()
        {
            for (int i = 0; i < _tabs.Count; ++i)
            {
                Control control = _tabs[i].Control;
                if (control != null)
                {
                    control.Visible = false;
                }

            }
        }

        public string GetText(int index)
        {
            return _tabs[index].Text;
        }

        /// <summary>
        /// Marks layout dirty so the next paint re-measures every width, then repaints at once.
        /// </summary>
        public void SetText(int index, string text)
        {
            _tabs[index].Text = text;
            _tabDimensionsDirty = true;
            Refresh();
        }

        /// <summary>
        /// Returns null for an index at or past the end and for a tab without a control; a negative
        /// index still throws.
        /// </summary>
        public Control GetControl(int index)
        {
            if (index < _tabs.Count)
            {
                return _tabs[index].Control;
            }

            return null;
        }

        /// <summary>
        /// Linear search by reference; passing null finds the first tab without a control, such as
        /// the shortcut.
        /// </summary>
        public int GetControlIndex(Control control)
        {
            for (int i = 0; i < _tabs.Count; ++i)
            {
                if (_tabs[i].Control == control)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The selected control is hidden first, and the slot is cleared before an old Form is
        /// closed, so code running during that close sees no control there. Afterwards the selected
        /// tab's control is shown, which is the new one only when index is selected.
        /// </summary>
        public void SetControl(int index, Control control)
        {
            HideActiveControl();
            Control oldControl = _tabs[index].Control;
            _tabs[index].Control = null;

            Form oldForm = oldControl as Form;
            if (oldForm != null)
            {
                oldForm.Close();
            }

            _tabs[index].Control = control;
            ShowActiveControl();
            Refresh();
        }

        /// <summary>
        /// Orders the indices so SwapOrderedTabs walks from the lower to the higher.
        /// </summary>
        public void SwapTabs(int indexA, int indexB)
        {
            if (indexA > indexB)
            {
                SwapOrderedTabs(indexB, indexA);
            }
            else
            {
                SwapOrderedTabs(indexA, indexB);
            }
        }

        /// <summary>
        /// Frame first, then tabs, so tab images overlap the frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Graphics g = pe.Graphics;
            DrawBorder(g);
            DrawTabs(g);
        }

        #region Private members
        /// <summary>
        /// Expects indexA &lt;= indexB. Swaps the entries and re-lays only the range between them
        /// from A's old Left, keeping widths and leaving _tabDimensionsDirty alone. Example: widths
        /// 100 and 80 at Left 0 and 82 become B at 0 and A at 62. The selection follows the moved
        /// tab, so the hosted control is unchanged.
        /// </summary>
        private void SwapOrderedTabs(int indexA, int indexB)
        {
            Tab tabA = _tabs[indexA];
            Tab tabB = _tabs[indexB];
            double leftA = tabA.Left;

            // Swap tabs
            _tabs[indexA] = tabB;
            _tabs[indexB] = tabA;

            // Update tab width
            for (int i = indexA; i <= indexB; ++i)
            {
                Tab tab = _tabs[i];
                tab.Left = (int)leftA;
                leftA += tab.Width - TABSIZE_INTERSECTION;
            }

            if (_activeTab == indexA)
            {
                _activeTab = indexB;
            }
            else if (_activeTab == indexB)
            {
                _activeTab = indexA;
            }

            Refresh();
        }

        /// <summary>
        /// Lays out if needed, paints unselected tabs from last to first so lower indices overlap
        /// higher ones, then paints the selected tab on top; GetTabUnderMouseIndex likewise gives
        /// the overlap to the lower index.
        /// </summary>
        private void DrawTabs(Graphics g)
        {
            CheckTabDimensions(g);

            // Texture brushes tile from their origin, so the centre textures are shifted to y = 5
            // to match the unselected tab tops; the reset stops repeated paints from adding
            // offsets.
            _baseInactiveTabColor.CenterTexture.ResetTransform();
            _baseInactiveTabColor.CenterTexture.TranslateTransform(0, TABSIZE_INACTIVE_TOP);

            _baseInactiveHoverTabColor.CenterTexture.ResetTransform();
            _baseInactiveHoverTabColor.CenterTexture.TranslateTransform(0, TABSIZE_INACTIVE_TOP);

            for (int i = _tabs.Count - 1; i >= 0; --i)
            {
                Tab tab = _tabs[i];
                if (_activeTab != i)
                {
                    var baseTabColor = (i == _mouseOverTab) ? _baseInactiveHoverTabColor : _baseInactiveTabColor;

                    g.DrawImage(baseTabColor.LeftImage, tab.Left, TABSIZE_INACTIVE_TOP);

                    g.FillRectangle(baseTabColor.CenterTexture,
                                    tab.Left + baseTabColor.LeftImage.Width,
                                    TABSIZE_INACTIVE_TOP,
                                    tab.Width - _baseInactiveTabColor.LeftImage.Width - baseTabColor.RightImage.Width - 1.0F,
                                    baseTabColor.CenterImage.Height);

                    // Unselected tabs end 1 px short of Left + Width, unlike the selected one.
                    g.DrawImage(baseTabColor.RightImage,
                                tab.Left + tab.Width - baseTabColor.RightImage.Width - 1.0F,
                                TABSIZE_INACTIVE_TOP);

                    g.DrawString(tab.Text,
                                 _inactiveTabFont,
                                 _tabFontBrush,
                                 tab.Left + TABSIZE_INACTIVE_TEXT_LEFT,
                                 TABSIZE_INACTIVE_TEXT_TOP);

                    // The new-tab icon appears on the shortcut only while hovered.
                    if (_includeNewTabShortcut && i == _tabs.Count - 1 && i == _mouseOverTab)
                    {
                        g.DrawImage(_newTabBitmap, tab.Left + TABSIZE_INACTIVE_TEXT_LEFT, TABSIZE_INACTIVE_TEXT_TOP);
                    }
                }
            }

            // Skipped when nothing is selected or the index is past the end.
            if (_activeTab != -1 && _tabs.Count > _activeTab)
            {
                var baseTabColor = (_activeTab == _mouseOverTab) ? _baseActiveHoverTabColor : _baseActiveTabColor;
                Tab tab = _tabs[_activeTab];

                g.DrawImage(baseTabColor.LeftImage, tab.Left, 0);

                g.FillRectangle(baseTabColor.CenterTexture,
                                tab.Left + baseTabColor.LeftImage.Width,
                                0,
                                tab.Width - baseTabColor.LeftImage.Width - baseTabColor.RightImage.Width,
                                baseTabColor.CenterImage.Height);

                g.DrawImage(baseTabColor.RightImage,
                            tab.Left + tab.Width - baseTabColor.RightImage.Width,
                            0);

                g.DrawString(tab.Text,
                             _activeTabFont,
                             _tabFontBrush,
                             tab.Left + TABSIZE_ACTIVE_TEXT_LEFT,
                             TABSIZE_ACTIVE_TEXT_TOP);

                int closeButtonX, closeButtonY;
                CalcCloseButtonXy(out closeButtonX, out closeButtonY);

                // Drawn only with at least two real tabs, Count > 2 with the shortcut or > 1
                // without; MouseDown applies the same test, so the last real tab cannot be closed
                // here.
                if (_tabs.Count > 2 || (!_includeNewTabShortcut && _tabs.Count > 1))
                {
                    if (_overCloseButton)
                    {
                        g.DrawImage(_closeTabHoverBitmap, closeButtonX, closeButtonY);
                    }
                    else
                    {
                        g.DrawImage(_closeTabBitmap, closeButtonX, closeButtonY);
                    }
                }
            }
        }

        /// <summary>
        /// Paints four fixed corners and four tiled edges around the area below the strip. Example
        /// at 300 x 200: corners at (0,27), (292,27), (0,192) and (292,192), and the top edge fills
        /// x 8 to 292 at y 27.
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            if (Disposing)
            {
                return;
            }
            g.DrawImage(_borderBitmap[0], 0, TABSIZE_HEIGHT);
            g.DrawImage(_borderBitmap[1], Width - CONTAINER_BORDER_WIDTH, TABSIZE_HEIGHT);
            g.DrawImage(_borderBitmap[2], 0, Height - CONTAINER_BORDER_WIDTH);
            g.DrawImage(_borderBitmap[3], Width - CONTAINER_BORDER_WIDTH, Height - CONTAINER_BORDER_WIDTH);

            // Each edge brush is moved to its strip's origin so tiles start there; the reset comes
            // first because TranslateTransform adds to the current transform.
            _borderTexture[0].ResetTransform();
            _borderTexture[0].TranslateTransform(0, TABSIZE_HEIGHT);
            g.FillRectangle(_borderTexture[0],
                            new Rectangle(CONTAINER_BORDER_WIDTH,
                                          TABSIZE_HEIGHT,
                                          Width - TABSIZE_INACTIVE_TEXT_LEFT,
                                          CONTAINER_BORDER_WIDTH));

            // The left strip starts at x = 0, where the untransformed brush's tiles already begin.
            g.FillRectangle(_borderTexture[1],
                            new Rectangle(0,
                                          TABSIZE_HEIGHT + CONTAINER_BORDER_WIDTH,
                                          CONTAINER_BORDER_WIDTH,
                                          Height - TABSIZE_HEIGHT - TABSIZE_INACTIVE_TEXT_LEFT));

            _borderTexture[2].ResetTransform();
            _borderTexture[2].TranslateTransform(Width - CONTAINER_BORDER_WIDTH, 0);

            g.FillRectangle(_borderTexture[2],
                            new Rectangle(Width - CONTAINER_BORDER_WIDTH,
                                          TABSIZE_HEIGHT + CONTAINER_BORDER_WIDTH,
                                          CONTAINER_BORDER_WIDTH,
                                          Height - TABSIZE_HEIGHT - TABSIZE_INACTIVE_TEXT_LEFT));

            _borderTexture[3].ResetTransform();
            _borderTexture[3].TranslateTransform(0, Height - CONTAINER_BORDER_WIDTH);

            g.FillRectangle(_borderTexture[3],
                new Rectangle(CONTAINER_BORDER_WIDTH,
                              Height - CONTAINER_BORDER_WIDTH,
                              Width - TABSIZE_INACTIVE_TEXT_LEFT,
                              CONTAINER_BORDER_WIDTH));
        }

        /// <summary>
        /// Runs only when dirty. Every caption is measured with the bold font, padded by 8 px when
        /// selected or 16 px otherwise, plus 40 px on the right, with a 58 px minimum. Example: a
        /// 50-px unselected caption gives width 106, and the next tab starts at 88.
        /// </summary>
        private void CheckTabDimensions(Graphics g)
        {
            if (!_tabDimensionsDirty)
            {
                return;
            }

            int left = 0;
            for (int i = 0; i < _tabs.Count; ++i)
            {
                Tab tab = _tabs[i];

                int leadingPadding;
                if (i == _activeTab)
                {
                    leadingPadding = TABSIZE_ACTIVE_TEXT_LEFT;
                }
                else
                {
                    leadingPadding = TABSIZE_INACTIVE_TEXT_LEFT;
                }

                var textSize = g.MeasureString(tab.Text, _activeTabFont);
                tab.Width = Math.Max(textSize.Width + leadingPadding + TABSIZE_TEXT_RIGHT, TABSIZE_MIN_WIDTH);
                tab.Left = left;

                // The float width is truncated before the 18-px overlap is subtracted.
                left += (int)tab.Width - TABSIZE_INTERSECTION;
            }
            _tabDimensionsDirty = false;
        }

        private void LoadImages()
        {
            // If this class has already been instantiated at least once,
            // then the static data members will already be initialized.
            if (_baseActiveTabColor != null)
            {
                return;
            }

            #region Tab Images
            //Active Tab style
            Bitmap active_LeftImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Left;
            Bitmap active_CenterImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Center;
            Bitmap active_RightImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Right;

            // Each TabStyle keeps the three slices; its centre brush is made on first use by
            // DrawTabs.
            _baseActiveTabColor = new TabStyle(active_LeftImage, active_CenterImage, active_RightImage);

            //Hover Active Tab style
            Bitmap activeHover_LeftImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Hover_Left;
            Bitmap activeHover_CenterImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Hover_Center;
            Bitmap activeHover_RightImage = global::welterix.Common.UI.Controls.Resources.ActiveTab_Hover_Right;

            _baseActiveHoverTabColor = new TabStyle(activeHover_LeftImage, activeHover_CenterImage, activeHover_RightImage);

            //Inactive Tab style
            Bitmap inactive_LeftImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Left;
            Bitmap inactive_CenterImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Center;
            Bitmap inactive_RightImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Right;

            _baseInactiveTabColor = new TabStyle(inactive_LeftImage, inactive_CenterImage, inactive_RightImage);

            //Hover Inactive Tab style
            Bitmap inactiveHover_LeftImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Hover_Left;
            Bitmap inactiveHover_CenterImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Hover_Center;
            Bitmap inactiveHover_RightImage = global::welterix.Common.UI.Controls.Resources.InactiveTab_Hover_Right;

            _baseInactiveHoverTabColor = new TabStyle(inactiveHover_LeftImage, inactiveHover_CenterImage, inactiveHover_RightImage);
            #endregion Tab images

            #region Container Images

            _borderBitmap[0] = global::welterix.Common.UI.Controls.Resources.Frame_TopLeft;
            _borderBitmap[1] = global::welterix.Common.UI.Controls.Resources.Frame_TopRight;
            _borderBitmap[2] = global::welterix.Common.UI.Controls.Resources.Frame_BottomLeft;
            _borderBitmap[3] = global::welterix.Common.UI.Controls.Resources.Frame_BottomRight;

            // Tiling lets one small bitmap repeat along any frame length; DrawBorder indexes these
            // as top, left, right, bottom.
            _borderTexture[0] = new TextureBrush(global::welterix.Common.UI.Controls.Resources.Frame_Top);
            _borderTexture[1] = new TextureBrush(global::welterix.Common.UI.Controls.Resources.Frame_Left);
            _borderTexture[2] = new TextureBrush(global::welterix.Common.UI.Controls.Resources.Frame_Right);
            _borderTexture[3] = new TextureBrush(global::welterix.Common.UI.Controls.Resources.Frame_Bottom);
            _borderTexture[0].WrapMode = WrapMode.Tile;
            _borderTexture[1].WrapMode = WrapMode.Tile;
            _borderTexture[2].WrapMode = WrapMode.Tile;
            _borderTexture[3].WrapMode = WrapMode.Tile;

            _newTabBitmap = global::welterix.Common.UI.Controls.Resources.Tab_NewTab;

            _closeTabBitmap = global::welterix.Common.UI.Controls.Resources.Close_Tab;
            _closeTabHoverBitmap = global::welterix.Common.UI.Controls.Resources.Close_Tab_Hover;

            #endregion Container Images
        }

        /// <summary>
        /// Refits the hosted control whenever the container changes size.
        /// </summary>
        private void TabContainer_Resize(object sender, EventArgs e)
        {
            ResizeControl();
        }

        /// <summary>
        /// Fits the selected tab's control inside the frame. Example: 300 x 200 gives location (8,
        /// 35) and size 284 x 157. Does nothing with no selection or a tab without a control.
        /// </summary>
        private void ResizeControl()
        {
            if (_activeTab == -1)
            {
                return;
            }

            Control contentControl = _tabs[_activeTab].Control;
            if (contentControl == null)
            {
                return;
            }

            contentControl.Location = new System.Drawing.Point(CONTAINER_BORDER_WIDTH, TABSIZE_HEIGHT + CONTAINER_BORDER_WIDTH);
            contentControl.Size = new System.Drawing.Size(Width - TABSIZE_INACTIVE_TEXT_LEFT, Height - TABSIZE_HEIGHT - TABSIZE_INACTIVE_TEXT_LEFT);
        }

        /// <summary>
        /// Records the pointer and repaints when the hovered tab changes; otherwise, over the
        /// selected tab, updates _overCloseButton and repaints only when it flips.
        /// </summary>
        private void TabContainer_MouseMove(object sender, MouseEventArgs e)
        {
            _mouseX = e.X;
            _mouseY = e.Y;

            int index = GetTabUnderMouseIndex(e.X, e.Y);
            if (_mouseOverTab != index)
            {
                _mouseOverTab = GetTabUnderMouseIndex(e.X, e.Y);
                Refresh();
            }
            else
            {
                // Perform extra check on close button
                if (index == _activeTab)
                {
                    int closeButtonX, closeButtonY;

                    this.CalcCloseButtonXy(out closeButtonX, out closeButtonY);

                    // The normal icon's size is the hit area for both icons.
                    var closeButtonWidth = _closeTabBitmap.Width;
                    var closeButtonHeight = _closeTabBitmap.Height;

                    bool isOverControl = _mouseX >= closeButtonX && _mouseX < closeButtonX + closeButtonWidth
                                         && _mouseY >= closeButtonY && _mouseY < closeButtonY + closeButtonHeight;
                    if (_overCloseButton != isOverControl)
                    {
                        _overCloseButton = isOverControl;
                        Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The close icon sits at Left + Width - 39, 8 px from the top. Example: Left 88, Width 106
        /// gives (155, 8). With no selection both are Int32.MinValue, so the MouseMove test,
        /// reachable when both indices are -1, stays false because MinValue plus the icon width is
        /// below any mouse x.
        /// </summary>
        private void CalcCloseButtonXy(out int x, out int y)
        {
            if (_activeTab == -1)
            {
                x = Int32.MinValue;
                y = Int32.MinValue;
                return;
            }

            Tab tab = _tabs[_activeTab];
            x = tab.Left + (int)tab.Width - TABSIZE_TEXT_RIGHT + 1;
            y = CONTAINER_BORDER_WIDTH;
        }

        /// <summary>
        /// Clicks on no tab are ignored. On the selected tab a left click over the close icon
        /// closes it and a right click opens the hosted control's menu; a click on the shortcut
        /// first creates a blank tab in its place; then the clicked index is selected.
        /// </summary>
        private void TabContainer_MouseDown(object sender, MouseEventArgs e)
        {
            int index = GetTabUnderMouseIndex(e.X, e.Y);
            if (index == -1)
            {
                return;
            }

            if (index == _activeTab)
            {
                Control activeControl = _tabs[_activeTab].Control;

                if (_overCloseButton && activeControl != null && e.Button == MouseButtons.Left)
                {
                    // Same at-least-two-real-tabs rule used when drawing the icon.
                    if (_tabs.Count > 2 || (_tabs.Count > 1 && !this._includeNewTabShortcut))
                    {
                        // A hosted Form is asked to close first; the tab is removed only if it is
                        // not a Form or the Form is no longer created, and only if the slot still
                        // holds the same control after the close handlers ran. A Form that cancels
                        // stays open and selected.
                        Form activeForm = activeControl as Form;
                        if (activeForm != null)
                        {
                            activeForm.Close();
                        }
                        if ((activeForm == null || !activeForm.Created) && _activeTab != -1 && _tabs[_activeTab].Control == activeControl)
                        {
                            RemoveTab(_activeTab, false);
                            Refresh();
                            return;
                        }
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // Only a control implementing IContextMenuGenerator gets a menu, shown at the
                    // cursor mapped into that control's coordinates; a null control gives none.
                    IContextMenuGenerator contextGenerator = activeControl as IContextMenuGenerator;

                    if (contextGenerator != null)
                    {
                        contextGenerator.BuildContextMenu().Show(activeControl, activeControl.PointToClient(Cursor.Position));
                    }
                }
            }
            // The shortcut is at Count - 1, so AddTab inserts the new tab at that same index and
            // pushes the shortcut right; marking and selecting index then target the new tab.
            // Example: A and shortcut, click 1, gives A, new, shortcut with 1 selected.
            if (_includeNewTabShortcut && index == _tabs.Count - 1)
            {
                this.AddTab(NEW_TAB_TEXT, _newTabDefaultControlDelegate());
                _tabs[index].Blank = true;
            }
            // The clicked index is selected unless the close branch above removed the tab.
            ActiveTab = index;
            Refresh();
        }

        /// <summary>
        /// Clears hover and forgets the pointer, repainting only if a tab was hovered.
        /// </summary>
        private void TabContainer_MouseLeave(object sender, EventArgs e)
        {
            if (_mouseOverTab != -1)
            {
                _mouseOverTab = -1;
                Refresh();
            }

            _mouseX = -1;
            _mouseY = -1;
        }

        /// <summary>
        /// Returns the first tab whose span from Left to Left + Width - 9 contains x, or -1 below
        /// the strip or outside every span. In the 18-px overlap the lower index wins: with tab 0
        /// at 0 and width 106 and tab 1 at 88, x = 90 gives 0.
        /// </summary>
        private int GetTabUnderMouseIndex(int x, int y)
        {
            if (y > TABSIZE_HEIGHT)
            {
                return -1;
            }

            for (int i = 0; i < _tabs.Count; ++i)
            {
                if ((x >= _tabs[i].Left) && (x <= _tabs[i].Left + _tabs[i].Width - 9))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Hides the selected control and removes every child control, so only the next shown tab
        /// is hosted.
        /// </summary>
        private void HideActiveControl()
        {
            if (_activeTab == -1 || _activeTab >= _tabs.Count)
            {
                return;
            }

            Control activeControl = _tabs[_activeTab].Control;
            if (activeControl == null)
            {
                return;
            }
            activeControl.Hide();
            Controls.Clear();
        }

        /// <summary>
        /// Adds the selected control as a child, fits it to the frame and shows it; exceptions from
        /// the final Show are caught and discarded.
        /// </summary>
        private void ShowActiveControl()
        {
            if (_activeTab == -1 || _tabs.Count <= _activeTab)
            {
                return;
            }

            Control activeControl = _tabs[_activeTab].Control;
            if (activeControl == null)
            {
                return;
            }
            // Under Mono, adding a control shown before gives it a new window, already mapped, so
            // the Show after raises no VisibleChanged: such a control is shown before it is added
            // (one never shown is added first: the order list shown with no parent recursed).
            if (activeControl.IsHandleCreated)
                activeControl.Show();
            Controls.Add(activeControl);
            ResizeControl();
            try
            {
                activeControl.Show();
            }
            catch (Exception) { }
        }

        #endregion
    }
}
