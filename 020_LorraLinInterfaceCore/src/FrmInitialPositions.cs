/*
 * Lays the main window and three floating market-data windows (quotes, book, trades) out over the
 * working area of the screen this dialog is on, and adds or removes chosen tabs in the main
 * window. The radio buttons pick a layout: main above, main left, or the original bounds. Hovering
 * an unchecked layout button previews it, and leaving the button returns to the checked layout.
 * Each layout method places the floating windows through the lazily creating properties, resizes
 * the main window, then syncs its tabs in ConfigureFrmMainTabs, which records every tab it
 * creates. On close, the original-layout choice undoes that work, while the other choices hand the
 * open floating windows to WindowManager.
 */
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welterix.Common.UI.Controls;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public partial class FrmInitialPositions : Form
    {
        /// <summary>
        /// Main window bounds captured in Load; MoveBackInitialPositions puts them back.
        /// </summary>
        private Point _frmMainOriginalLocation;
        private Size _frmMainOriginalSize;
        /// <summary>
        /// Backing fields of the lazily created windows. Code that must not create a window
        /// (CheckHide, CheckClose, the close handler) reads these fields and not the properties.
        /// </summary>
        private FrmSecuriyQuotes _frmQuotes;
        private FrmBook _frmBook;
        private FrmTradeList _frmTrades;
        private IRegistry _context;
        /// <summary>
        /// Tabs this dialog added to the main window. When closing with the original layout chosen,
        /// only these are closed, so tabs that were open before stay.
        /// </summary>
        private List<Form> _createdTabs = new List<Form>();
        /// <summary>
        /// Held by a using block for the whole of each layout change.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        public FrmInitialPositions(IRegistry context)
        {
            InitializeComponent();
            _context = context;
        }

        public FrmSecuriyQuotes FrmQuotes
        {
            get
            {
                // A window that was closed or never shown has Created false, so the getter builds
                // a new one; reading the property therefore creates the window.
                if (_frmQuotes != null && _frmQuotes.Created)
                    return _frmQuotes;
                _frmQuotes = new FrmSecuriyQuotes(_context);
                return _frmQuotes;
            }
        }

        public FrmBook FrmBook
        {
            get
            {
                if (_frmBook != null && _frmBook.Created)
                    return _frmBook;
                _frmBook = new FrmBook(_context, null);
                // Cleared so the book window does not stay above the main window and the other
                // floating windows.
                _frmBook.TopMost = false;
                return _frmBook;
            }
        }

        public FrmTradeList FrmTrades
        {
            get
            {
                if (_frmTrades != null && _frmTrades.Created)
                    return _frmTrades;
                _frmTrades = new FrmTradeList(_context);
                return _frmTrades;
            }
        }

        /// <summary>
        /// Localizes the texts and records the main window's bounds before any layout change.
        /// Without an active feed the quote group and the auction checkbox are disabled, which only
        /// stops the user changing them; their Checked values stay as set in the designer.
        /// </summary>
        private void FrmInitialPositions_Load(object sender, EventArgs e)
        {
            InitControlNames();
            _frmMainOriginalLocation = FrmMain.Instance.Location;
            _frmMainOriginalSize = FrmMain.Instance.Size;
            if (!ClientManager.FeedActive)
            {
                lblQuotes.Enabled = false;
                flpQuotes.Enabled = false;
                chkAuctionList.Enabled = false;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmInitialPositions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Original layout chosen: close the floating windows and the tabs this dialog opened.
            // Any other layout keeps them.
            if (rbtMainNone.Checked)
            {
                CheckClose(_frmQuotes);
                CheckClose(_frmBook);
                CheckClose(_frmTrades);
                TabContainer tc = FrmMain.Instance.TabContainer;
                // Goes downward because CloseTab removes tab i and shifts later tabs down one
                // index; the indices not yet visited stay valid.
                for (int i = tc.NumTabs - 1; i >= 0; i--)
                {
                    var ctr = tc.GetControl(i);
                    if (_createdTabs.Contains(ctr))
                        CloseTab(tc, i);
                }
            }
            else
            {
                // Created windows are registered as floating windows so they stay open and managed
                // after this dialog is gone.
                if (_frmQuotes != null && _frmQuotes.Created)
                    WindowManager.AddNewFloattingWindow(_frmQuotes);
                if (_frmBook != null && _frmBook.Created)
                    WindowManager.AddNewFloattingWindow(_frmBook);
                if (_frmTrades != null && _frmTrades.Created)
                    WindowManager.AddNewFloattingWindow(_frmTrades);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing the check and the one gaining it; testing
        /// Checked makes only the newly selected layout run.
        /// </summary>
        private void rbtMainAbove_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtMainAbove.Checked)
                MoveControlsToMainAbove();
        }

        private void rbtMainLeft_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtMainLeft.Checked)
                MoveControlsToMainLeft();
        }

        private void rbtMainNone_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtMainNone.Checked)
                MoveBackInitialPositions();
        }

        /// <summary>
        /// Preview only while this dialog is the active form and the layout is not already chosen.
        /// Showing the floating windows can activate them, so Activate brings the dialog back to
        /// the front.
        /// </summary>
        private void rbtMainAbove_MouseEnter(object sender, EventArgs e)
        {
            rbtMainAbove.BackColor = SystemColors.GradientActiveCaption;
            if (Form.ActiveForm == this && !rbtMainAbove.Checked)
            {
                MoveControlsToMainAbove();
                Activate();
            }
        }

        /// <summary>
        /// Leaving undoes the preview by reapplying whichever layout is checked.
        /// </summary>
        private void rbtMainAbove_MouseLeave(object sender, EventArgs e)
        {
            rbtMainAbove.BackColor = Color.Transparent;
            if (!rbtMainAbove.Checked)
                MoveToSelectedPositions();
        }

        private void rbtMainLeft_MouseEnter(object sender, EventArgs e)
        {
            rbtMainLeft.BackColor = SystemColors.GradientActiveCaption;
            if (Form.ActiveForm == this && !rbtMainLeft.Checked)
            {
                MoveControlsToMainLeft();
                Activate();
            }
        }

        private void rbtMainLeft_MouseLeave(object sender, EventArgs e)
        {
            rbtMainLeft.BackColor = Color.Transparent;
            if (!rbtMainLeft.Checked)
                MoveToSelectedPositions();
        }


        private void InitControlNames()
        {
            chkRobotOrders.Text = Resources.RobotOrders;
            chkOrders.Text = Resources.Order;
            chkReports.Text = Resources.ReportsTitle;
            chkAuctionList.Text = Resources.AuctionSymbolsMonitor;
            chkQuotes.Text = Resources.QuotesTitle;
            chkBooks.Text = Resources.BookTitle;
            chkTrades.Text = Resources.TradesTitle;
            btnClose.Text = Resources.CloseAction;
        }

        /// <summary>
        /// Main window takes the top 60% at full width; the bottom 40% is split 11:5:4 into quotes,
        /// book and trades. Example with a 1920x1040 working area: cobh = 624, cob_w = 1056, bh_w =
        /// 480, th_w = 384, so main is 1920x624 at the top, and the three windows are 416 high at x
        /// offsets 0, 1056 and 1536. Widths not divisible by 20 can leave a few pixels uncovered on
        /// the right.
        /// </summary>
        private void MoveControlsToMainAbove()
        {
            using (_selfUpdate.CreateLock())
            {
                Screen screen = Screen.FromControl(this);
                FrmMain frmMain = FrmMain.Instance;
                Rectangle r = screen.WorkingArea;
                int cobh = r.Height * 6 / 10;
                int cob_w = r.Width * 11 / 20;
                int bh_w = r.Width * 5 / 20;
                int th_w = r.Width * 4 / 20;
                frmMain.SuspendLayout();
                if (chkQuotes.Checked)
                    ShowAndMove(this.FrmQuotes, r.Left, r.Top + cobh, cob_w, r.Height - cobh);
                else
                    CheckHide(_frmQuotes);
                if (chkBooks.Checked)
                    ShowAndMove(this.FrmBook, r.Left + cob_w, r.Top + cobh, bh_w, r.Height - cobh);
                else
                    CheckHide(_frmBook);
                if (chkTrades.Checked)
                    ShowAndMove(this.FrmTrades, r.Left + cob_w + bh_w, r.Top + cobh, th_w, r.Height - cobh);
                else
                    CheckHide(_frmTrades);
                frmMain.Location = r.Location;
                frmMain.Size = new Size(r.Width, cobh);
                ResumeRefreshAndMakeNormal(frmMain);
                ConfigureFrmMainTabs(frmMain);
                Activate();
            }
        }

        /// <summary>
        /// Main window takes the left 55% at full height. Quotes fills the top 60% of the right
        /// part; below it book takes th_w and trades bh_w. With 1920x1040: main 1056x1040, quotes
        /// 864x624 at x 1056, book 384x416 and trades 480x416 at y 624.
        /// </summary>
        private void MoveControlsToMainLeft()
        {
            using (_selfUpdate.CreateLock())
            {
                Screen screen = Screen.FromControl(this);
                FrmMain frmMain = FrmMain.Instance;
                Rectangle r = screen.WorkingArea;
                int cob_w = r.Width * 11 / 20;
                int cobh = r.Height * 6 / 10;
                int ch_h = r.Height - cobh;
                int th_w = r.Width * 4 / 20;
                int bh_w = r.Width * 5 / 20;
                frmMain.SuspendLayout();
                // Read through the property whether or not quotes is checked, so the later Refresh
                // always has a window to act on; this builds the quotes window even when it is not
                // shown.
                Form fQuotes = this.FrmQuotes;
                if (chkQuotes.Checked)
                    ShowAndMove(fQuotes, r.Left + cob_w, r.Top, th_w + bh_w, cobh);
                else
                    CheckHide(_frmQuotes);
                if (chkBooks.Checked)
                    ShowAndMove(this.FrmBook, r.Left + cob_w, r.Top + cobh, th_w, ch_h);
                else
                    CheckHide(_frmBook);
                if (chkTrades.Checked)
                    ShowAndMove(this.FrmTrades, r.Left + cob_w + th_w, r.Top + cobh, bh_w, ch_h);
                else
                    CheckHide(_frmTrades);
                fQuotes.Refresh();
                frmMain.Location = r.Location;
                frmMain.Size = new Size(cob_w, r.Height);
                ResumeRefreshAndMakeNormal(frmMain);
                ConfigureFrmMainTabs(frmMain);
            }
        }

        /// <summary>
        /// Floating windows are hidden, not closed, so a later preview can show them again. Only
        /// the auction list tab is removed here; the other tabs stay until the dialog closes.
        /// </summary>
        private void MoveBackInitialPositions()
        {
            using (_selfUpdate.CreateLock())
            {
                FrmMain frmMain = FrmMain.Instance;
                frmMain.Location = _frmMainOriginalLocation;
                frmMain.Size = _frmMainOriginalSize;
                CheckHide(_frmQuotes);
                CheckHide(_frmTrades);
                CheckHide(_frmBook);
                if (!chkAuctionList.Checked)
                    RemoveTab<FrmAuctionList>(frmMain);
            }
        }

        private void MoveToSelectedPositions()
        {
            if (rbtMainAbove.Checked)
                MoveControlsToMainAbove();
            else if (rbtMainLeft.Checked)
                MoveControlsToMainLeft();
            else
                MoveBackInitialPositions();
        }

        /// <summary>
        /// Adding or removing tabs shifts indices, so the active tab's control is kept and searched
        /// for afterwards. If that tab was removed no index matches and the active tab is left as
        /// the container set it.
        /// </summary>
        private void ConfigureFrmMainTabs(FrmMain frmMain)
        {
            int cur = frmMain.TabContainer.ActiveTab;
            var curCtr = cur != -1 ? frmMain.TabContainer.GetControl(cur) : null;
            if (chkRobotOrders.Checked)
            {
                if (!HasTab<FrmVirtualOrderList>(frmMain))
                    _createdTabs.Add(frmMain.CreateAndShowNewFrmVirtualOrderList(true, true));
            }
            else
                RemoveTab<FrmVirtualOrderList>(frmMain);
            if (chkOrders.Checked)
            {
                if (!HasTab<FrmOrderList>(frmMain))
                    _createdTabs.Add(frmMain.CreateAndShowNewFrmOrderList(true));
            }
            else
                RemoveTab<FrmOrderList>(frmMain);
            if (chkReports.Checked)
            {
                if (!HasTab<FrmReport>(frmMain))
                    _createdTabs.Add(frmMain.CreateAndShowNewFrmReport(true));
            }
            else
                RemoveTab<FrmReport>(frmMain);
            if (chkAuctionList.Checked)
            {
                if (!HasTab<FrmAuctionList>(frmMain))
                {
                    FrmAuctionList frmAuctionList = new FrmAuctionList(_context);
                    WindowManager.AddNewTabbedWindow(frmAuctionList);
                    _createdTabs.Add(frmAuctionList);
                }
            }
            else
                RemoveTab<FrmAuctionList>(frmMain);
            if (cur != -1)
            {
                for (int i = 0; i < frmMain.TabContainer.NumTabs; i++)
                    if (frmMain.TabContainer.GetControl(i) == curCtr)
                        frmMain.TabContainer.ActiveTab = i;
            }
        }

        private void ShowAndMove(Form frm, int x, int y, int width, int height)
        {
            // The rectangle is applied before and after Show, since showing a form can move or
            // resize it; the second assignment makes the requested bounds stick.
            Rectangle r = new Rectangle(x, y, width, height);
            frm.SuspendLayout();
            frm.Bounds = r;
            frm.Show();
            frm.Bounds = r;
            frm.ResumeLayout();
        }

        /// <summary>
        /// Ends the SuspendLayout started in the layout methods. A maximized or minimized window
        /// does not show the bounds just set, so it is switched to Normal.
        /// </summary>
        private void ResumeRefreshAndMakeNormal(Form frm)
        {
            frm.ResumeLayout();
            frm.Refresh();
            if (frm.WindowState != FormWindowState.Normal)
                frm.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Created is tested so a window that was never built or already closed is skipped.
        /// </summary>
        private void CheckHide(Form frm)
        {
            if (frm != null && frm.Created)
                frm.Hide();
        }

        private void CheckClose(Form frm)
        {
            if (frm != null && frm.Created)
                frm.Close();
        }

        /// <summary>
        /// Matches by type, so any tab whose control is a T counts, including ones this dialog did
        /// not create.
        /// </summary>
        private bool HasTab<T>(FrmMain frmMain)
        {
            int numTabs = frmMain.TabContainer.NumTabs;
            for (int i = 0; i < numTabs; i++)
                if (frmMain.TabContainer.GetControl(i) is T)
                    return true;
            return false;
        }

        /// <summary>
        /// Closes only the first tab of type T and reports whether one was found.
        /// </summary>
        private bool RemoveTab<T>(FrmMain frmMain)
        {
            TabContainer tc = frmMain.TabContainer;
            int numTabs = tc.NumTabs;
            for (int i = 0; i < numTabs; i++)
                if (tc.GetControl(i) is T)
                {
                    CloseTab(tc, i);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Closes the tab's window as the tab's close button does (a window only taken off its tab
        /// stayed alive and subscribed), then removes the tab if it still holds it.
        /// </summary>
        private static void CloseTab(TabContainer tc, int i)
        {
            Control ctr = tc.GetControl(i);
            (ctr as Form)?.Close();
            // The index check covers the container having shrunk; comparing the control covers
            // index i now holding the next tab.
            if (i < tc.NumTabs && tc.GetControl(i) == ctr)
                tc.RemoveTab(i, false);
        }
    }
}
