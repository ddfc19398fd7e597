/*
 * A Windows Forms base form that can run as a floating top-level window or be embedded in another
 * container, where Attached is simply "not TopLevel". UpdateContextMenu rebuilds the context menu
 * from the current attachment state and the Allow flags, and runs on first show, after Attach, and
 * after each toggle. The lazily created block-closing menu item is shared state: its Checked value
 * is read by OnClosing, BlockClosing and SaveState, and set by LoadState. SaveState and LoadState
 * round-trip geometry, id, title override and flags through an XML element, and OnClosed
 * unregisters the form from WindowManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using welterix.Common.UI.Controls;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Log = LorraLin.Logging.Log;
using LorraLin.Interface.Core.Properties;
using Xml = LorraLin.Common.Utils.Xml;

namespace LorraLin.Interface.Core
{
    public class FrmBase : Form, IContextMenuGenerator, IForm
    {
        private const int WM_CONTEXTMENU = 123;
        /// <summary>
        /// When false, UpdateContextMenu leaves ContextMenuStrip untouched instead of rebuilding
        /// it.
        /// </summary>
        private bool _defaultContextMenu = true;
        /// <summary>
        /// Created on demand by GetOrCreateBlockClosingItem; its Checked value is the block-closing
        /// flag itself, and null means closing is not blocked.
        /// </summary>
        ToolStripMenuItem _blockClosingItem = null;
        private bool _allowAttachment = true;
        private bool _allowBlockClosing = true;
        private bool _allowTitleOverride = true;

        /// <summary>
        /// -1 means no id has been assigned yet; UniqueId allocates one on first read.
        /// </summary>
        private int _uniqueId = -1;
        /// <summary>
        /// Null means Title falls back to the live Text.
        /// </summary>
        string _titleOverride = null;
        /// <summary>
        /// Defaults that LoadState uses when the XML lacks the matching attribute, and that
        /// WindowCreated reapplies.
        /// </summary>
        protected bool _topMostDefault = false;
        protected bool _showInTaskbarDefault = true;
        protected bool _showTopMostMenuItem = true;
        protected bool _showShowInTaskbarMenuItem = true;
        /// <summary>
        /// The user's taskbar choice; OnResize restores it after the window leaves the minimized
        /// state.
        /// </summary>
        protected bool _showInTaskbar = true;
        /// <summary>
        /// Appended after a separator on every BuildContextMenu call.
        /// </summary>
        List<ToolStripItem> _extraContextMenu = null;

        protected FormBorderStyle _formBorderStyle = FormBorderStyle.SizableToolWindow;

        public FrmBase()
        {
            Icon = Resources.Logo___Icone;
            AllowDrop = false;
        }

        /// <summary>
        /// Embedded windows get reorder, close-all, duplicate and detach entries, while floating
        /// ones get only Attach (if allowed); rename, block-closing and extra items follow in both
        /// cases. Returns null rather than an empty strip, so assigning the result removes the
        /// menu.
        /// </summary>
        public ContextMenuStrip BuildContextMenu()
        {
            var menu = new ContextMenuStrip();

            if (Attached)
            {
                ToolStripMenuItem reorderTabItem = new ToolStripMenuItem(Resources.ReorderTab);
                reorderTabItem.DropDownItems.Add(Resources.ToLeft, null, OnReorderTabToLeft);
                reorderTabItem.DropDownItems.Add(Resources.ToRight, null, OnReorderTabToRight);
                menu.Items.Add(reorderTabItem);

                menu.Items.Add(Resources.CloseAllTabs, null, OnAllTabsRemoval);

                Type t = this.GetType();
                // Matches on the exact type name, so a subclass with another name gets no
                // Duplicate entry.
                if (t.Name == "FrmVirtualOrderList")
                {
                    FrmVirtualOrderList vo = (FrmVirtualOrderList)(object)this;
                    if (!vo.IsHistoryTab)
                    {
                        menu.Items.Add(Resources.DuplicateTab, null, OnDuplicateClick);
                    }
                }

                menu.Items.Add(Resources.DetachWindow, null, OnDetachClick);
            }
            else if (_allowAttachment)
            {
                menu.Items.Add(Resources.AttachWindow, null, OnAttachClick);
            }

            if (_allowTitleOverride)
            {
                menu.Items.Add(Resources.RenameWindow, null, OnRenameClick);
            }

            if (_allowBlockClosing)
            {
                // The same item instance is reused on every build, so its Checked state carries
                // over from one menu to the next.
                var blockClosingItem = GetOrCreateBlockClosingItem();
                if (!menu.Items.Contains(blockClosingItem)) { menu.Items.Add(blockClosingItem); }
            }

            if(_extraContextMenu != null && _extraContextMenu.Count > 0)
            {
                // The separator is added only when there is at least one extra item.
                menu.Items.Add(new ToolStripSeparator());
                foreach(var item in _extraContextMenu)
                {
                    menu.Items.Add(item);
                }
            }

            if (menu.Items.Count == 0) return null;

            return menu;
        }

        /// <summary>
        /// Floating windows get ShowInTaskbar and TopMost check items reflecting their current
        /// values; embedded windows get nothing added.
        /// </summary>
        protected virtual void BuildFormContextMenu(ContextMenu contextMenu)
        {
            if (!Attached)
            {
                if(_showShowInTaskbarMenuItem)
                {
                    var itemShowInTaskbar = new MenuItem(Resources.ShowInTaskbar, OnShowInTaskbarToggled);
                    itemShowInTaskbar.Checked = ShowInTaskbar;
                    contextMenu.MenuItems.Add(itemShowInTaskbar);
                }

                if(_showTopMostMenuItem)
                {
                    var item = new MenuItem(Resources.TopMostTitle, OnTopMostToggled);
                    item.Checked = TopMost;
                    contextMenu.MenuItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Only floating windows with the default menu enabled get a rebuilt ContextMenuStrip;
        /// embedded windows just have ContextMenu cleared.
        /// </summary>
        protected virtual void UpdateContextMenu()
        {
            if (!Attached)
            {
                if (_defaultContextMenu)
                {
                    ContextMenuStrip = BuildContextMenu();
                }
            }
            else
            {
                ContextMenu = null;
            }
        }

        protected virtual void OnAttachmentUpdated()
        {
            UpdateContextMenu();
        }

        private void OnDetachClick(object sender, EventArgs e)
        {
            FrmDetached frm = new FrmDetached();
            frm.Detach(this);
        }

        private void OnDuplicateClick(object sender, EventArgs e)
        {
            // The cast requires the top-level form to be FrmMain and throws otherwise.
            var frmMain = (FrmMain)(object)ControlUtils.GetTopLevelForm(this);

            var newTab = frmMain.CreateNewFrmVirtualOrderList(false);
            var thisfrm = (FrmVirtualOrderList)(object)this;
            // The new tab starts from this tab's filters and grid settings.
            newTab.CopyFrmParameters(thisfrm.VoFilter, thisfrm.RoFilter, thisfrm.VoDtg, thisfrm.RoDtg);

            if (!thisfrm.IsHistoryTab)
            {
                WindowManager.AddNewTabbedWindow(newTab);
            }
        }

        private void OnAttachClick(object sender, EventArgs e)
        {
            // Does nothing unless the host is a FrmDetached, which performs the attach itself.
            Form frm = ControlUtils.GetTopLevelForm(this);
            if(frm != null && frm is FrmDetached)
            {
                FrmDetached detached = (FrmDetached)(object)frm;
                detached.OnAttachClick();
            }
        }

        private void OnRenameClick(object sender, EventArgs e)
        {
            // The dialog is prefilled with the current Title; anything but OK leaves the title
            // unchanged.
            var frmInput = new FrmLineInput2();
            frmInput.ItemTitle = "Nome";
            frmInput.TextValue = Title;

            var r = frmInput.ShowDialog(this);
            if (r != DialogResult.OK) return;

            Log.Trace("FrmBase.Text changed by user to '{0}' from '{1}'", frmInput.TextValue, Text);

            // Storing the override makes Title and SaveState report it even if Text is later
            // changed elsewhere.
            _titleOverride = frmInput.TextValue;
            Text = _titleOverride;
            InvokeTitleUpdated();
        }

        private void OnBlockClosingClick(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the item, so this only logs the new state.
            Log.Trace("User clicked o BlockClosing menu. Set to: {0}. WindowTitle: {1}", _blockClosingItem.Checked, Title);
        }

        private void OnReorderTabToLeft(object sender, EventArgs e)
        {
            WindowManager.MoveTabToLeft(this);
        }

        private void OnReorderTabToRight(object sender, EventArgs e)
        {
            WindowManager.MoveTabToRight(this);
        }

        private void OnAllTabsRemoval(object sender, EventArgs e)
        {
            WindowManager.RemoveAllTabs();
        }

        public string Title
        {
            get
            {
                if (_titleOverride != null) return _titleOverride;
                return Text;
            }
        }

        /// <summary>
        /// Raised by InvokeTitleUpdated with this form as sender and the current Title.
        /// </summary>
        public event Deleg<object, string> TitleUpdated;

        public virtual void SaveState(XmlDocument doc, XmlElement elem)
        {
            // Only a floating window in the normal state saves its geometry; one hosted in a
            // FrmDetached saves that window's. Docked, maximized and minimized windows write no size
            // or position, so LoadState keeps the form's current values.
            Form frame = Attached ? ControlUtils.GetTopLevelForm(this) as FrmDetached : this;
            if(frame != null && frame.WindowState == FormWindowState.Normal) // We don't save the state of a maximized window
            {
                var wElem = doc.CreateElement("Width");
                wElem.InnerText = frame.Width.ToString();
                elem.AppendChild(wElem);

                var hElem = doc.CreateElement("Height");
                hElem.InnerText = frame.Height.ToString();
                elem.AppendChild(hElem);

                var xElem = doc.CreateElement("Left");
                xElem.InnerText = frame.Left.ToString();
                elem.AppendChild(xElem);

                var yElem = doc.CreateElement("Top");
                yElem.InnerText = frame.Top.ToString();
                elem.AppendChild(yElem);
            }

            // The id is written only once assigned; LoadState reads it back into _uniqueId.
            if(_uniqueId != -1)
            {
                elem.SetElementText("UniqueId", _uniqueId.ToString());
            }

            // A null or empty override is not written, so reloading keeps the form's own Text.
            if (!string.IsNullOrEmpty(_titleOverride))
            {
                elem.GetOrCreateElement("TitleOverride").InnerText = _titleOverride;
            }

            // Without the item, BlockClosing is saved as false.
            Xml.SetAttributeBool(elem, "BlockClosing", _blockClosingItem != null ? _blockClosingItem.Checked : false);
            Xml.SetAttributeBool(elem, "TopMost", TopMost);
            // Written under the same condition LoadState uses to read it.
            if (_showShowInTaskbarMenuItem) { Xml.SetAttributeBool(elem, "ShowInTaskbar", _showInTaskbar); }

            // A form hosted in a FrmDetached is recorded as not attached, matching the floating
            // geometry saved above.
            bool attached = Attached;
            if(attached)
            {
                Form topLevel = ControlUtils.GetTopLevelForm(this);
                if(topLevel != null && topLevel is FrmDetached) attached = false;
            }
            var aElem = doc.CreateElement("Attached");
            aElem.InnerText = attached.ToString();
            elem.AppendChild(aElem);
        }

        /// <summary>
        /// Attributes are applied first, then the child elements. Each child is parsed inside its
        /// own try, so a bad value skips only that element: for example, "abc" in Width throws
        /// FormatException, which is swallowed, and Height is still applied. Unknown element names
        /// are ignored.
        /// </summary>
        public virtual void LoadState(XmlDocument doc, XmlElement elem)
        {
            bool blockClosing = Xml.GetAttributeBool(elem, "BlockClosing", false);
            // Only turns blocking on; a false attribute does not clear an item that is already
            // checked.
            if (blockClosing)
            {
                GetOrCreateBlockClosingItem().Checked = true;
            }
            TopMost = Xml.GetAttributeBool(elem, "TopMost", _topMostDefault);
            if (_showShowInTaskbarMenuItem)
            {
                _showInTaskbar = Xml.GetAttributeBool(elem, "ShowInTaskbar", _showInTaskbarDefault);
                ShowInTaskbar = _showInTaskbar;
            }

            foreach (XmlElement child in elem.ChildNodes)
            {
                try
                {
                    switch (child.Name)
                    {
                        case "Width":
                            Width = int.Parse(child.InnerText);
                            break;

                        case "Height":
                            Height = int.Parse(child.InnerText);
                            break;

                        case "UniqueId":
                            _uniqueId = int.Parse(child.InnerText);
                            break;

                        case "Left":
                            Left = int.Parse(child.InnerText);
                            // Manual start position keeps the loaded coordinates from being
                            // replaced by the default placement when the form is shown.
                            StartPosition = FormStartPosition.Manual;
                            break;

                        case "Top":
                            Top = int.Parse(child.InnerText);
                            StartPosition = FormStartPosition.Manual;
                            break;

                        case "TitleOverride":
                            // Text is updated, but TitleUpdated is not raised here.
                            _titleOverride = child.InnerText;
                            Text = _titleOverride;
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public bool Attached
        {
            get
            {
                return !TopLevel;
            }
        }

        /// <summary>
        /// Reads false and ignores writes until the item exists, so setting true before
        /// GetOrCreateBlockClosingItem has no effect.
        /// </summary>
        public bool BlockClosing
        {
            get
            {
                return _blockClosingItem?.Checked ?? false;
            }
            set
            {
                if (_blockClosingItem != null)
                    _blockClosingItem.Checked = value;
            }
        }

        public bool AllowAttachment
        {
            get
            {
                return _allowAttachment;
            }

            set
            {
                _allowAttachment = value;
            }
        }

        public bool AllowTitleOverride
        {
            get
            {
                return _allowTitleOverride;
            }

            set
            {
                _allowTitleOverride = value;
            }
        }

        public bool AllowBlockClosing
        {
            get
            {
                return _allowBlockClosing;
            }

            set
            {
                _allowBlockClosing = value;
            }
        }

        public bool DefaultContextMenu
        {
            get
            {
                return _defaultContextMenu;
            }

            set
            {
                _defaultContextMenu = value;
                // Clears ContextMenu only; ContextMenuStrip is left as it is.
                if (!value) ContextMenu = null;
            }
        }

        /// <summary>
        /// Write-only: copies the strip's items into a new list, replacing any earlier extras. A
        /// null value throws.
        /// </summary>
        public ContextMenuStrip ExtraContextMenu
        {
            set
            {
                _extraContextMenu = new List<ToolStripItem>();
                foreach(var item in value.Items)
                {
                    _extraContextMenu.Add((ToolStripItem)item);
                }
            }
        }

        public bool TrueUnlessDebuggerIsAttached
        {
            get
            {
                return !Debugger.IsAttached;
            }
        }

        /// <summary>
        /// Any stored value of zero or less triggers allocation, and the result is cached. For
        /// example, -1 asks WindowManager for a new id, say 7; later reads return 7. An id restored
        /// by LoadState is kept.
        /// </summary>
        public int UniqueId
        {
            get
            {
                var val = _uniqueId;
                if (val > 0) return val;
                val = WindowManager.AllocateUniqueId();
                _uniqueId = val;
                return val;
            }
        }

        /// <summary>
        /// Returns the raw field, -1 when none is assigned, without allocating.
        /// </summary>
        public int OptionalUniqueId
        {
            get
            {
                return _uniqueId;
            }
        }

        public virtual void WindowCreated()
        {
            // If called after LoadState, this replaces the loaded TopMost value with the default.
            TopMost = _topMostDefault;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            var windowState = WindowState;

            // A minimized window always shows in the taskbar, so it stays reachable even when the
            // user hid it. Every other state returns to the stored preference.
            switch (windowState)
            {
                case FormWindowState.Minimized:
                    ShowInTaskbar = true;
                    break;

                default:
                    ShowInTaskbar = _showInTaskbar;
                    break;
            }
        }

        public void Attach(Control control)
        {
            // The control must be a Form or the cast throws; afterwards this form's menu is
            // refreshed.
            WindowManager.AddNewTabbedWindow((Form)(object)control);
            OnAttachmentUpdated();
        }

        /// <summary>
        /// Hides Form.Activate, so this runs only through a FrmBase-typed reference. Embedded
        /// windows are selected via WindowManager and the main window is brought forward.
        /// </summary>
        public new void Activate()
        {
            if (!Attached)
            {
                base.Activate();
            }
            else
            {
                WindowManager.ActivateWindow(this);
                FrmMain.Instance.Activate();
            }
        }

        public virtual void PrepareToClose()
        {
        }

        protected void InvokeTitleUpdated()
        {
            // Copying to a local keeps a handler removed between the check and the call from
            // causing a null invocation.
            var evt = TitleUpdated;
            if (evt != null) evt(this, Title);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBase));
            this.SuspendLayout();
            // 
            // FrmBase
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmBase";
            this.ResumeLayout(false);

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AllowDrop = false;
        }

        protected override void OnShown(EventArgs e)
        {
            // The menu is built before base raises Shown, so Shown handlers see it.
            OnAttachmentUpdated();
            base.OnShown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled while blocked, unless the main window is itself closing, so
            // application shutdown still proceeds.
            if (_blockClosingItem != null && _blockClosingItem.Checked && !FrmMain.Instance.IsClosing)
            {
                var frmMain = (Form)FrmMain.Instance;
                FrmMain.Instance.ShowMsgBoxOnWin_UI(this, string.Format(Resources.CantCloseFormX0ClosingBlocked, Text), frmMain.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Unregisters only after base.OnClosed has raised Closed.
            WindowManager.RemoveWindow(this);
        }

        protected void OnTopMostToggled(object sender, EventArgs e)
        {
            // The menu is rebuilt so the check mark matches the new state.
            TopMost = !TopMost;
            UpdateContextMenu();
        }

        protected virtual void OnShowInTaskbarToggled(object sender, EventArgs e)
        {
            // The new value is stored so OnResize and SaveState use it too.
            _showInTaskbar = !ShowInTaskbar;
            ShowInTaskbar = _showInTaskbar;
            UpdateContextMenu();
        }

        /// <summary>
        /// Ensures a single shared instance whose CheckOnClick makes each click flip the
        /// block-closing state.
        /// </summary>
        protected ToolStripMenuItem GetOrCreateBlockClosingItem()
        {
            if (_blockClosingItem != null) return _blockClosingItem;
            var item = new ToolStripMenuItem(Resources.BlockClosing, null, OnBlockClosingClick);
            item.Checked = false;
            item.CheckOnClick = true;
            _blockClosingItem = item;
            return item;
        }
    }
}
