/*
 * Keeps track of the application's open windows. Tabbed windows live in the active TabContainer;
 * floating ones live in _detachedForms. Adding or removing a window updates these collections,
 * hooks or unhooks title updates so tab captions follow window titles, and marks the user config
 * modified. SaveState writes each window as an XML element named after its full type name.
 * LoadState recreates forms from those names, restores their state, and places each one as a tab
 * or as a floating window. SetActiveTabContainer has to run first, because several members use
 * _activeTabContainer without checking for null.
 */
using LorraLin.Logging;
using welterix.Common.UI.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Common;
using LorraLin.Interface.Core.Feeding;
using System.Diagnostics;
using welterix.Common;
using LorraLin.Fix;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core
{
    static class WindowManager
    {
        /// <summary>
        /// Counter behind GenerateUniqueWindowId; the first id handed out is 1.
        /// </summary>
        private static int _uniqueWindowId = 0;
        private static TabContainer _activeTabContainer = null;
        /// <summary>
        /// Floating windows; the list object itself is what the lock statements use.
        /// </summary>
        private static List<Form> _detachedForms = new List<Form>();
        private static IRegistry _context;

        // new window selection
        static GroupableWindowLister<ISecurity> _groupableWindowLister = new GroupableWindowLister<ISecurity>();

        public static IRegistry Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while windows are added
        /// or removed.
        /// </summary>
        public static IEnumerable<Form> FloatingWindows
        {
            get
            {
				List<Form> forms = new List<Form>();

				lock (_detachedForms)
					forms.AddRange(_detachedForms);

                return forms;
            }
        }

        /// <summary>
        /// Floating windows come first, then tabbed ones in tab order; tab controls that are not
        /// Forms are skipped.
        /// </summary>
        public static IEnumerable<Form> Windows
        {
            get
            {
				List<Form> forms = new List<Form>();

				lock (_detachedForms)
					forms.AddRange(_detachedForms);

				for (int i = 0; i < _activeTabContainer.NumTabs; i++)
                {
                    Control control = _activeTabContainer.GetControl(i);

                    if (control is Form)
                        forms.Add((Form)control);
                }

                return forms;
            }
        }

        internal static GroupableWindowLister<ISecurity> GroupableWindowLister
        {
            get { return _groupableWindowLister; }
            set { _groupableWindowLister = value; }
        }

        static WindowManager()
        {
            
        }

        /// <summary>
        /// Swaps the form with its left neighbour; nothing happens if it is already first or is not
        /// in a tab.
        /// </summary>
        public static void MoveTabToLeft(Form frm)
        {
            for (int i = 0; i < _activeTabContainer.NumTabs; i++)
            {
                if (_activeTabContainer.GetControl(i) == frm)
                {
                    if (i == 0)
                        break;

                    _activeTabContainer.SwapTabs(i - 1, i);
                    break;
                }
            }
        }

        public static void MoveTabToRight(Form frm)
        {
            // The search stops before the last real tab so that tab is never swapped past it. With
            // the new-tab shortcut and NumTabs 5, valueOffset is 3, so only indexes 0 to 2 can
            // move right.
            int valueOffset = _activeTabContainer.NumTabs - 1;
            if (_activeTabContainer.IncludeNewTabShortcut)
                valueOffset--;

            for (int i = 0; i < valueOffset; i++)
            {
                if (_activeTabContainer.GetControl(i) == frm)
                {
                    _activeTabContainer.SwapTabs(i, i + 1);
                    break;
                }
            }
        }

        /// <summary>
        /// Also installs the FrmBlank factory used when the new-tab shortcut creates a tab.
        /// </summary>
        public static void SetActiveTabContainer(TabContainer tabContainer)
        {
            _activeTabContainer = tabContainer;
            tabContainer.NewTabDefaultControlDelegate = InstanceFrmBlank;
        }

        /// <summary>
        /// With loadingState true, the first tab is made active and WindowCreated is not raised,
        /// since the window is being restored rather than newly opened.
        /// </summary>
        public static void AddNewTabbedWindow(Form frm, bool loadingState)
        {
            if (_activeTabContainer == null) return;

            PrepareForm(frm);

            // A form moving from floating to tabbed stops being tracked as floating.
            _detachedForms.Remove(frm);
            _activeTabContainer.AddTab(GetTitle(frm), frm);

            if (loadingState)
                _activeTabContainer.ActiveTab = 0;
            else if (_activeTabContainer.ActiveTab == _activeTabContainer.LastTabIndex)
                // The tab went in at the index already active (the new-tab shortcut's), which
                // ActiveTab skips as unchanged: it is shown here.
                _activeTabContainer.RefreshCurrentTab();
            else
                _activeTabContainer.ActiveTab = _activeTabContainer.LastTabIndex;

            // Hooks TitleUpdated so later title changes rename this tab.
            AddTabForm(frm);
			_activeTabContainer.Invalidate();

			if (Config.User != null)
                Config.User.ForceModified();

            if (!loadingState && frm is IForm)
                ((IForm)frm).WindowCreated();

            Log.Info("WindowManager - Added Tabbed Window '{0}' - {1}", GetTypeAndText(frm), GetWindowCount());
        }

        public static void AddNewTabbedWindow(Form frm)
        {
            AddNewTabbedWindow(frm, false);
        }

        /// <summary>
        /// Floating windows are not passed through PrepareForm, so they keep their top-level status
        /// and border.
        /// </summary>
        public static void AddNewFloattingWindow(Form frm, bool loadingState)
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "WindowManager.AddNewFloattingWindow()"))
            {
                lock (_detachedForms)
                {
                    _detachedForms.Add(frm);

                    if (Config.User != null)
                        Config.User.ForceModified();
                }

                if (!loadingState && frm is IForm)
                    ((IForm)frm).WindowCreated();

                Log.Info("WindowManager - Added Floating Window '{0}' - {1}", GetTypeAndText(frm), GetWindowCount());
            }
        }

        public static void AddNewFloattingWindow(Form frm)
        {
            AddNewFloattingWindow(frm, false);
        }

        public static void RemoveAllTabs()
        {
            if (_activeTabContainer != null)
            {
                // Removes index 0 until one tab is left: with NumTabs 4 the loop runs three times
                // and the last tab stays.
                int index = _activeTabContainer.NumTabs;
                while (index-- > 1)
                    _activeTabContainer.RemoveTab(0, false);

                _activeTabContainer.Invalidate();

                Log.Info("WindowManager - Removed All Tabs - Window count: {0}", GetWindowCount());
            }
        }

        /// <summary>
        /// Looks in both the tabs and the floating list and unhooks title updates. It logs only
        /// when the form was found in either place, but it marks the config modified in every case.
        /// </summary>
        public static void RemoveWindow(Form frm)
        {
            bool removed = false;

            if (_activeTabContainer != null)
            {
                for (int i = 0; i < _activeTabContainer.NumTabs; i++)
                {
                    Control control = _activeTabContainer.GetControl(i);
                    if (control == frm)
                    {
                        removed = true;
                        _activeTabContainer.RemoveTab(i, false);
                        break;
                    }
                }

                _activeTabContainer.Invalidate();
            }

            RemoveForm(frm);

            if (Config.User != null)
                Config.User.ForceModified();

            lock (_detachedForms)
            {
                if (_detachedForms.Remove(frm))
                    removed = true;
            }

            if (removed)
                Log.Info("WindowManager - Removed Window {0} - Window count: {1}", GetTypeAndText(frm), GetWindowCount());
        }

        internal static void CloseWindows(bool formClosing)
        {
            List<Control> controls = new List<Control>();

            // Tab controls are collected first and closed only after all but the last tab are
            // gone. Removing index 0 each time shifts the rest, so index 0 is always the next one.
            int index = _activeTabContainer.NumTabs;

            while (index-- > 1)
            {
                controls.Add(_activeTabContainer.GetControl(0));
                _activeTabContainer.RemoveTab(0, formClosing);
            }

            // PrepareToClose clears BlockClosing on FrmBase forms before Close is called.
            foreach (Control control in controls)
            {
                PrepareToClose(control);

                if (control is Form)
                    ((Form)control).Close();
            }

            _activeTabContainer.Invalidate();

            List<Form> detachedFormsCopy;

            // Closing works on a copy, so the list can change (for example through RemoveWindow)
            // while forms close. FrmMain is skipped.
            lock (_detachedForms)
                detachedFormsCopy = new List<Form>(_detachedForms);

            foreach (Form detachedForm in detachedFormsCopy)
            {
                if (detachedForm != FrmMain.Instance)
                {
                    PrepareToClose(detachedForm);
                    detachedForm.Close();
                }
            }
        }

        internal static string GenerateUniqueWindowId()
        {
            // Interlocked makes concurrent calls get distinct ids, formatted with the invariant
            // culture.
            return Interlocked.Increment(ref _uniqueWindowId).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces the form in the current tab instead of adding a tab (the new-tab shortcut's
        /// excepted). The old form is unsubscribed and dropped from tracking but not closed.
        /// </summary>
        public static void SetActiveWindow(Form frm)
        {
            if (_activeTabContainer == null)
                return;

            // ActiveTab may point past the last tab, so it is clamped to the last index.
            int index = _activeTabContainer.ActiveTab;

            if (index >= _activeTabContainer.NumTabs)
                index = _activeTabContainer.NumTabs - 1;

            // The new-tab shortcut (past the last real tab) is not replaced: the window goes in a
            // tab inserted before it.
            if (index > _activeTabContainer.LastTabIndex)
                _activeTabContainer.InsertTab(index, GetTitle(frm), null);

            // For a tab just inserted with null, this is null and nothing needs unhooking.
            Control currentControl = _activeTabContainer.GetControl(index);

            Form currentForm = currentControl as Form;

            if (currentForm != null)
            {
                lock (_detachedForms)
                    _detachedForms.Remove(currentForm);

                RemoveForm(currentForm);
            }

            PrepareForm(frm);

            // A failure to place the form is only logged; the tab text and title hook are still
            // set.
            try
            {
                _activeTabContainer.SetControl(index, frm);
            }
            catch (Exception e)
            {
                Log.Exception("Unexpected error setting tab container control", e);
            }
            _activeTabContainer.SetText(index, GetTitle(frm));

            AddTabForm(frm);

            if (Config.User != null)
                Config.User.ForceModified();
        }

        /// <summary>
        /// Tabs are searched first. A control not found in a tab is treated as a floating form and
        /// activated; a non-Form control that is not in a tab is ignored.
        /// </summary>
        public static void ActivateWindow(Control ctrl)
        {
            for (int index = 0; index < _activeTabContainer.NumTabs; index++)
            {
                Control tabCtrl = _activeTabContainer.GetControl(index);

                if (ctrl == tabCtrl)
                {
                    Log.Info("Active Tab changed from #{0} to #{1}", _activeTabContainer.ActiveTab, index);
                    _activeTabContainer.ActiveTab = index;

                    return;
                }
            }

            Form form = ctrl as Form;
            if (form != null)
            {
                Log.Info("Detached Window activated '{0}'", form.Text);
                form.Activate();
            }
        }

        public static void Show(Form frm, FormStartPosition startPos)
        {
            frm.StartPosition = startPos;
            frm.Show();
        }

        /// <summary>
        /// Ids come from AllocateUniqueId, where -1 means no id; the first window with a matching
        /// id wins.
        /// </summary>
        internal static Form GetWindowById(int id)
        {
            foreach (Form win in WindowManager.Windows)
            {
                if (win is IForm && ((IForm)win).OptionalUniqueId == id)
                    return win;
            }

            return null;
        }

        internal static void ShowAndActivate(Form frm)
        {
            frm.Show();
            // Activate is only called when the form does not already have focus.
            if (!frm.Focused)
                frm.Activate();
        }

        internal static void ShowAndActivate(Form frm, FormStartPosition startPos)
        {
            frm.StartPosition = startPos;
            ShowAndActivate(frm);
        }

        public static void Show(Form frm)
        {
            Show(frm, FormStartPosition.CenterScreen);
        }

        /// <summary>
        /// Returns all already instatiated custom Forms of specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetWindowsByType<T>() where T : class
        {
            List<T> windows = new List<T>();

            foreach (Form win in WindowManager.Windows)
            {
                T form = win as T;
                if (form != null)
                    windows.Add(form);
            }

            return windows;
        }

        /// <summary>
        /// Returns the first already instatiated custom Form of specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetFirstWindowByType<T>() where T : class
        {
            foreach (Form win in WindowManager.Windows)
            {
                T form = win as T;
                if (form != null)
                    return form;
            }

            return null;
        }

        /// <summary>
        /// Returns the smallest positive id not used by any window; ids of -1 are ignored.
        /// </summary>
        internal static int AllocateUniqueId()
        {
            List<int> listOfIds = new List<int>();

            foreach (Form win in WindowManager.Windows)
            {
                IForm customForm = win as IForm;
                if (customForm != null)
                {
                    int id = customForm.OptionalUniqueId;
                    if (id != -1)
                        listOfIds.Add(id);
                }
            }

            listOfIds.Sort();

            int lastUsedId = 0;

            // Walks the sorted ids and returns the first gap. For ids {1, 2, 4}, 1 and 2 match the
            // counter, the counter reaches 3 while 4 > 3, so 3 is returned. For {1, 2} the loop
            // ends and 3 is returned.
            foreach (int id in listOfIds)
            {
                lastUsedId++;

                if (id > lastUsedId)
                    return lastUsedId;

                lastUsedId = id;
            }

            lastUsedId++;

            return lastUsedId;
        }

        public static void SaveState(XmlDocument doc, XmlElement e)
        {
            // Runs on the UI thread: a call from another thread re-enters through a blocking
            // Invoke.
            if (FrmMain.Instance.InvokeRequired)
            {
                FrmMain.Instance.Invoke(new Deleg<XmlDocument, XmlElement>(SaveState), doc, e);
                return;
            }

            SeparatorStringBuilder loggedTabWindow = new SeparatorStringBuilder("; ");
            // The element is emptied first, so it holds only the windows open now.
            e.RemoveAll();

            // save grouped selection list
            if (_groupableWindowLister.IWindowGroups.Count > 0)
            {
                // Groupable window lister state is stored in a sibling element under e's parent,
                // and that element is removed when there are no groups.
                XmlElement groupableListerRoot = Xml.GetOrCreateElement(e.ParentNode, "GroupableWindowLister");
                _groupableWindowLister.SaveState(doc, groupableListerRoot);
            }
            else
                Xml.RemoveElement(e.ParentNode, "GroupableWindowLister");

            SeparatorStringBuilder loggedDetachedWindows = new SeparatorStringBuilder("; ");

            // Ensures at most one error box per save; every failure is still logged.
            bool errorShown = false;

            // save tabbed windows
            for (int i = 0; i < _activeTabContainer.NumTabs; i++)
            {
                Control control = _activeTabContainer.GetControl(i);

                try
                {
                    IForm winState = control as IForm;
                    if (winState != null)
                    {
                        // The full type name becomes the element name, which LoadState's switch
                        // matches to recreate the form.
                        XmlElement root = doc.CreateElement(control.GetType().FullName);

                        winState.SaveState(doc, root);
                        e.AppendChild(root);

                        loggedTabWindow.AppendFormat("'{0}' ({1})", winState.Title, control.Name);
                    }
                    else if (control != null)
                        loggedTabWindow.Append(control.Name);
                }
                catch (Exception ex)
                {
                    PrintExceptionWhenSavingWindow(ex, control.Text, ref errorShown);
                }
            }

            lock (_detachedForms)
            {
                for (int i = 0; i < _detachedForms.Count; i++)
                {
					Form s = _detachedForms[i];

                    try
                    {
						// A FrmDetached wrapper is saved as its child form, so the element name is
						// the child's type.
						if (s is FrmDetached frmDetached) s = frmDetached.ChildForm;

						IForm winState = s as IForm;

						if (winState != null)
						{
							string childTypeName = s.GetType().FullName;

                            XmlElement root = doc.CreateElement(childTypeName);

                            winState.SaveState(doc, root);
                            e.AppendChild(root);

                            loggedDetachedWindows.AppendFormat("'{0}' ({1})", winState.Title, s.Name);
                        }
                        else if (s != null)
                            loggedDetachedWindows.Append(s.Name);
                    }
                    catch (Exception ex)
                    {
                        PrintExceptionWhenSavingWindow(ex, s.Text, ref errorShown);
                    }
                }
            }

            UcFilterCommonConfig.SaveState(doc);

            try
            {
                Log.Trace("WindowManager.SaveWindowsState() - TabWindows=[{0}] DetachedWindows=[{1}] - {2}", loggedTabWindow, loggedDetachedWindows, e.InnerXml);
            }
            catch (Exception ex)
            {
                Log.Exception("Error printing SaveWndowState trace", ex);
            }
        }

        /// <summary>
        /// Filter configuration is loaded first. Supress stays true while windows are created and
        /// restored, and is cleared at the end.
        /// </summary>
        public static void LoadState(XmlDocument doc, XmlElement e)
        {
            UcFilterCommonConfig.LoadState(doc);

            UcFilterCommonConfig.Supress = true;
            Log.Trace("Windows configuration loaded: " + e.InnerXml);

            int loadedWindows = 0;

            // unique selection list
            if (e != null)
            {
                // Iterates a copy of the children because e.RemoveChild below changes e.ChildNodes
                // during the loop.
                foreach (XmlElement element in e.ChildNodes.Cast<XmlElement>().ToList())
                {
                    try
                    {
                        Form frm;

                        // Names match those SaveState writes. Both auction monitor names create
                        // FrmAuctionPriceMonitor. The FrmMain element restores the main window
                        // without counting as a loaded window, and unknown names are logged and
                        // skipped.
                        switch (element.Name)
                        {
                            case "LorraLin.Interface.Core.FrmGraph":
								frm = new FrmGraph(_context);
                                break;

                            case "LorraLin.Interface.Core.FrmVirtualOrderList":
                                FrmVirtualOrderList frmVirtualOrderList = new FrmVirtualOrderList(_context);
                                frm = frmVirtualOrderList;
                                frm.CreateControl();
                                frmVirtualOrderList.UpdateServerConnection();
                                break;

                            case "LorraLin.Interface.Core.FrmReport":
                                frm = new FrmReport(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmBook":
                                FrmBook frmBook = new FrmBook(_context, null);
                                frmBook.HighlightBackgroundArea = false;
                                frmBook.HighlightBookOnMouseOver = true;
                                frm = frmBook;
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmBook_DoubleDtg":
                                frm = new FrmBook_DoubleDtg(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmSecurityList":
                                frm = new FrmSecurityList(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmSecuriyQuotes":
                                frm = new FrmSecuriyQuotes(_context);
                                break;

                            case "LorraLin.Interface.Core.Orders.FrmOrderList":
                                frm = new FrmOrderList(_context);
								break;

                            case "LorraLin.Interface.Core.FrmMain":
                                FrmMain.Instance.LoadState(doc, element);
                                continue;

                            case "LorraLin.Interface.Core.Feeding.FrmTradeList":
                                frm = new FrmTradeList(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmNews":
                                frm = new FrmNews(_context);
                                break;

                            case "LorraLin.Interface.Core.Orders.FrmPosition":
                                frm = new FrmPosition(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmQuotePanel":
                                frm = new FrmQuotePanel(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmAuctionPriceMonitor":
                            case "LorraLin.Interface.Core.Feeding.FrmAuctionMonitor":
                                frm = new FrmAuctionPriceMonitor(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmAuctionList":
                                frm = new FrmAuctionList(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmBrokerRanking":
                                frm = new FrmBrokerRanking(_context);
                                break;

                            case "LorraLin.Interface.Core.Feeding.FrmOptionMonitor":
                                frm = new FrmOptionMonitor(_context);
                                break;
                            default:
                                Log.Error("Unknown type when loading previously open windows: " + element.Name);
                                continue;
                        }

                        // Counted as soon as the form is constructed, so a window whose restore or
                        // placement then throws is still counted.
                        loadedWindows++;

                        IForm customForm = frm as IForm;
                        if (customForm != null)
                            customForm.LoadState(doc, element);

                        // A missing Attached element means the window is restored as floating.
                        bool isAttached = Xml.GetElementBool(element, "Attached", false);

                        if (isAttached)
                        {
                            // At most 20 tabs are restored; the element of any further attached
                            // window is removed from e and the form is not shown.
                            if (_activeTabContainer.NumTabs < 20)
                                AddNewTabbedWindow(frm, true);
                            else
                                e.RemoveChild(element);
                        }
                        else
                        {
                            FrmDetached detached = new FrmDetached();
                            // The saved place and size, read into the window by its LoadState, go to
                            // the window it floats in.
                            var bounds = frm.Bounds;
                            detached.Detach(frm);
                            // The saved bounds are applied only when a Width element is present;
                            // otherwise Detach's own bounds are kept before the position is
                            // corrected.
                            if (Xml.GetElement(element, "Width") != null)
                                detached.Bounds = bounds;
                            Utils.CorrectWindowPosition(detached);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing window is logged with its XML and skipped; the remaining
                        // windows still load.
                        Log.Warning("WindowManager cannot load '{0}' with '{1}': {2}", element.Name, element.InnerXml, Print.PrintException(ex));
                    }
                }

                Log.Info("Loading user config WindowState (Loaded windows: {0})", loadedWindows);
            }

            TabContainer tabContainer = FrmMain.Instance.TabContainer;

			// When there are at least two tabs and the first is blank, a FrmBlank or empty, it is
			// removed so the placeholder does not stay in front of restored windows.
			if (tabContainer.NumTabs >= 2)
			{
				if (tabContainer.IsBlank(0) || tabContainer.GetControl(0) is FrmBlank || tabContainer.GetControl(0) == null)
				{
					tabContainer.RemoveTab(0, false);
					tabContainer.RefreshCurrentTab();
				}
			}

			if (tabContainer.NumTabs > 0)
                tabContainer.ActiveTab = 0;

            FrmMain.Instance.CheckAtLeaseOneFormCreated();

            // Reads the lister state from the sibling element that SaveState writes.
            XmlElement groupListerElem = Xml.GetElement(e.ParentNode, "GroupableWindowLister");

            if (groupListerElem != null)
                _groupableWindowLister.LoadState(doc, groupListerElem);

            UcFilterCommonConfig.Supress = false;
        }

        private static void OnTitleUpdated(object sender, string title)
        {
            Control control = sender as Control;

            // A sender that is not in a tab, such as a floating window, gets no caption update.
            int index = _activeTabContainer.GetControlIndex(control);
            if (index == -1)
                return;

            _activeTabContainer.SetText(index, title);
        }

        /// <summary>
        /// A form must stop being top-level and lose its border before it can be hosted inside a
        /// tab.
        /// </summary>
        private static void PrepareForm(Form frm)
        {
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
        }

        private static string GetTitle(Form frm)
        {
            if (frm is IForm)
                return ((IForm)frm).Title;

            return frm.Text;
        }

        /// <summary>
        /// Factory for the new-tab shortcut; it prepares the blank form the same way as
        /// PrepareForm.
        /// </summary>
        private static Control InstanceFrmBlank()
        {
            FrmBlank frmBlank = new FrmBlank();
            frmBlank.TopLevel = false;
            frmBlank.FormBorderStyle = FormBorderStyle.None;

            return frmBlank;
        }

        private static void AddTabForm(Form frm)
        {
            if (frm is IForm)
                ((IForm)frm).TitleUpdated += OnTitleUpdated;
        }

        /// <summary>
        /// Counterpart of AddTabForm; it unhooks the handler so the form no longer renames tabs.
        /// </summary>
        private static void RemoveForm(Form frm)
        {
            if (frm is IForm)
                ((IForm)frm).TitleUpdated -= OnTitleUpdated;
        }

        private static void PrepareToClose(Control control)
        {
            FrmBase frmBase = control as FrmBase;
            if (frmBase != null)
            {
                frmBase.PrepareToClose();
                if (frmBase.BlockClosing)
                    frmBase.BlockClosing = false;
            }
        }

        /// <summary>
        /// Log suffix, for example "Detached: 2 Tabbed: 3Tabbed names:A,B,C"; the tab count is "0"
        /// when there is no container.
        /// </summary>
        private static string GetWindowCount()
        {
            string tab;

            if (_activeTabContainer == null)
                tab = "0";
            else
                tab = _activeTabContainer.NumTabs.ToString();

			List <string> tabText = new List<string>();
			string tabTextJoined = String.Empty;
			if(_activeTabContainer != null  && _activeTabContainer.TabText.Any())
			{
				tabText = _activeTabContainer.TabText;
				tabTextJoined = string.Join(",", tabText);
			}

            return "Detached: " + _detachedForms.Count + " Tabbed: " + tab + "Tabbed names:"+ tabTextJoined;
        }

        private static string GetTypeAndText(Form frm)
        {
            return frm.GetType().Name + " / '" + frm.Text + "'";
        }

        /// <summary>
        /// Every error is logged, but only the first one in a save shows a message box, because
        /// errorShown is passed by reference across calls.
        /// </summary>
        private static void PrintExceptionWhenSavingWindow(Exception ex, string windowName, ref bool errorShown)
        {
            Log.Error("Error saving Window state for '{0}': {1}", windowName, Print.PrintException(ex));

            if (!errorShown)
            {
                FrmMain.Instance.ShowMsgBox_UI(
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    string.Format(Properties.Resources.ErrorSavingConfigForX, windowName) + Environment.NewLine + Environment.NewLine + Print.PrintException(ex));

                errorShown = true;
            }
        }
    }
}
