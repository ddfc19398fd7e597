/*
 * Handles the main window's toolbar and menu clicks, and provides message-box helpers that can be
 * called from any thread. Most handlers build a new window bound to _userContext, register it with
 * WindowManager as a floating window, center it and show it. Several others reuse one shared or
 * current instance instead and only reassign its context and show or activate it. The
 * basket-import menu is rebuilt from the user's PermissionSet on every click, with each item's Tag
 * carrying the order type that OpenBasketInChosenOrderType later opens. Form load registers the
 * main form, starts a 20-second alive timer and process counters, and then compresses old log
 * files.
 */
using welterix.Common.UI.Controls;
using IxnoZa.Structures;
using LorraLin.App;
using LorraLin.App.Fix;
using LorraLin.Broker;
using LorraLin.ClientServer.Binary;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding.Stratker;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core
{
    public partial class FrmMain : FrmBase
    {
        /// <summary>
        /// Safe entry point from any thread: off the UI thread, BeginInvoke queues ShowMsgBox_UI on
        /// the UI thread and returns at once without waiting. The method returns nothing in either
        /// branch, so the answer can only be handled through the result and resultCallback passed
        /// to ShowMsgBox_UI.
        /// </summary>
        internal void ShowMsgBox(string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon, DialogResult result, Action resultCallback)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult, Action>(ShowMsgBox_UI), str, title, buttons, icon, result, resultCallback);
            }
            else
            {
                ShowMsgBox_UI(str, title, buttons, icon, result, resultCallback);
            }
        }

        /// <summary>
        /// Same as the full overload, with the main form's caption (Text) as the box title.
        /// </summary>
        internal void ShowMsgBox(string str, MessageBoxButtons buttons, MessageBoxIcon icon, DialogResult result, Action resultCallback)
        {
            ShowMsgBox(str, Text, buttons, icon, result, resultCallback);
        }

        /// <summary>
        /// Uses the main form's caption as the title and takes no result or callback.
        /// </summary>
        internal void ShowMsgBox(string str, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            ShowMsgBox(str, Text, buttons, icon);
        }

        /// <summary>
        /// The _UI suffix means it must run on the UI thread. It returns the user's choice
        /// synchronously, with the main form's caption as title.
        /// </summary>
        internal DialogResult ShowMsgBoxOnWin_UI(IWin32Window owner, string str, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMsgBoxOnWin_UI(owner, str, Text, buttons, icon);
        }

        /// <summary>
        /// The text is built with string.Format before display, so braces in str must be valid
        /// format items or a FormatException is thrown. For example, "Order {0} rejected" with 42
        /// shows "Order 42 rejected".
        /// </summary>
        internal DialogResult ShowMsgBoxOnWin_UI(IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon, string str, params object[] args)
        {
            return ShowMsgBoxOnWin_UI(owner, string.Format(str, args), Text, buttons, icon);
        }

        /// <summary>
        /// Thread-marshalling wrapper around ShowMsgBoxOnWin_UI. The DialogResult is discarded in
        /// both branches, and BeginInvoke does not wait, so this suits informational boxes only.
        /// </summary>
        internal void ShowMsgBoxOnWin(IWin32Window owner, string str, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Func<IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(ShowMsgBoxOnWin_UI), owner, str, title, buttons, icon);
            }
            else
            {
                ShowMsgBoxOnWin_UI(owner, str, title, buttons, icon);
            }
        }

        /// <summary>
        /// Same marshalling as the overload above, but the target overload supplies the main form's
        /// caption as title.
        /// </summary>
        internal void ShowMsgBoxOnWin(IWin32Window owner, string str, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Func<IWin32Window, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(ShowMsgBoxOnWin_UI), owner, str, buttons, icon);
            }
            else
            {
                ShowMsgBoxOnWin_UI(owner, str, buttons, icon);
            }
        }

        private void tbtSecurities_Click(object sender, EventArgs e)
        {
            // Each click opens another independent quotes window; existing ones are not reused.
            FrmSecuriyQuotes wnd = new FrmSecuriyQuotes(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            // StartPosition is only honored when a form is first shown, so it has to stay before
            // Show.
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        /// <summary>
        /// Keeps three things in step: the speaker icon, the persisted MuteAllSounds flag (the
        /// inverse of the toggle) and EventManager.Active.
        /// </summary>
        private void togSound_ValueChanged(object sender, EventArgs e)
        {
            if (togSound.Value)
            {
                picSound.Image = LorraLin.Interface.Core.Properties.Resources.sound_on_icon_15;
                LorraLin.Interface.Core.Config.Application.MuteAllSounds = false;
                EventManager.Active = true;
            }
            else
            {
                picSound.Image = LorraLin.Interface.Core.Properties.Resources.sound_muted_icon_15;
                LorraLin.Interface.Core.Config.Application.MuteAllSounds = true;
                EventManager.Active = false;
            }
        }

        private void tbtBook_Click(object sender, EventArgs e)
        {
            FrmBook wnd = new FrmBook(_userContext, null);
            // Highlight options are set before the window is registered and shown, so it opens
            // with them already applied.
            wnd.HighlightBackgroundArea = false;
            wnd.HighlightBookOnMouseOver = true;
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tbtOptionMonitor_Click(object sender, EventArgs e)
        {
            FrmOptionMonitor wnd = new FrmOptionMonitor(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tbtTradeList_Click(object sender, EventArgs e)
        {
            FrmTradeList wnd = new FrmTradeList(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void BrokerRanking_Click(object sender, EventArgs e)
        {
            FrmBrokerRanking wnd = new FrmBrokerRanking(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }
        private void tbtNews_Click(object sender, EventArgs e)
        {
            FrmNews wnd = new FrmNews(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tsiDetachWindow_Click(object sender, EventArgs e)
        {
            // Takes the content of the active tab. Only content deriving from FrmBase is detached;
            // for any other control the new FrmDetached is left unused.
            Control ctl = tabContainer.GetControl(tabContainer.ActiveTab);
            FrmBase frm = ctl as FrmBase;

            FrmDetached detached = new FrmDetached();

            if (detached != null && frm != null)
            {
                detached.Detach(frm);
            }
        }

        private void tsiImportRunFile_Click(object sender, EventArgs e)
        {
            // File selection and loading are delegated to Utils, with this form as the dialog
            // owner.
            Utils.ShowDialogAndLoadRunFiles(this, _userContext);
        }

        private void tsiImportInterfaceLogFile_Click(object sender, EventArgs e)
        {
            Utils.ShowDialogAndLoadLogFiles(this, _userContext);
        }

        private void tsiImportFixLog_Click(object sender, EventArgs e)
        {
            Utils.ShowDialogAndLoadOrdersFixFiles(this, _userContext);
        }

        private void tmiRatesDi1_Click(object sender, EventArgs e)
        {
            ShowRates(Commodity.DI1);
        }

        private void tmiRatesOc1_Click(object sender, EventArgs e)
        {
            ShowRates(Commodity.OC1);
        }

        /// <summary>
        /// Reads the rate curve for the commodity and shows it as a two-column grid, or warns the
        /// user when no points are available.
        /// </summary>
        private void ShowRates(Commodity commodity)
        {
            SortedList<int, float> curve = DataManager.GetRates(commodity);

            if (curve == null || curve.Count == 0)
            {
                string lbl = string.Format("{0}: {1} ({2})", LorraLin.Interface.Core.Properties.Resources.DataUnavailable, LorraLin.Interface.Core.Properties.Resources.RatesCurve, commodity);

                // A null curve and an empty curve share the warning, but only the empty one gets
                // the count suffix, formatted with 0.
                if (curve != null)
                {
                    lbl += " - " + string.Format(LorraLin.Interface.Core.Properties.Resources.CountIsX0, 0);
                }

                Log.Error(lbl);
                ShowMsgBox(lbl, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FrmDataGridView grid = new FrmDataGridView();
            DataGridViewTextBoxColumn cDate = new DataGridViewTextBoxColumn();
            cDate.HeaderText = LorraLin.Interface.Core.Properties.Resources.WorkDayAcronym;
            // "Key" and "Value" bind to the KeyValuePair properties, so the first column shows the
            // int key and the second the float rate. For example, {21: 10.5, 42: 10.7} gives two
            // rows.
            cDate.DataPropertyName = "Key";
            grid.AddColumn(cDate);

            DataGridViewTextBoxColumn cRate = new DataGridViewTextBoxColumn();
            cRate.HeaderText = LorraLin.Interface.Core.Properties.Resources.Rates;
            cRate.DataPropertyName = "Value";
            grid.AddColumn(cRate);

            // The pairs are copied into a BindingList for the grid's DataSource. SortedList
            // enumerates in ascending key order, so the rows come out sorted by key.
            BindingList<KeyValuePair<int, float>> lst = new BindingList<KeyValuePair<int, float>>();
            foreach (KeyValuePair<int, float> kv in curve)
            {
                lst.Add(kv);
            }

            grid.Title = LorraLin.Interface.Core.Properties.Resources.RatesCurve + @" (" + commodity + @")";
            grid.DataSource = lst;
            // Show(this) makes the grid non-modal and owned by the main form.
            grid.Show(this);
        }

        private void tmiClientConfig_Click(object sender, EventArgs e)
        {
            // The form comes from a per-context Instance accessor rather than a constructor. The
            // start position is passed again to ShowAndActivate.
            FrmClientConfig wnd = FrmClientConfig.Instance(_userContext);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            WindowManager.ShowAndActivate(wnd, FormStartPosition.CenterScreen);
        }

        private void tsiRiskAllocation_Click(object sender, EventArgs e)
        {
            // Shared instance: its Context is overwritten with the current _userContext on every
            // click before showing.
            FrmRiskAllocation wnd = FrmRiskAllocation.Instance;
            wnd.Context = _userContext;
            wnd.Show();
            wnd.Activate();
        }

        private void tmiConfig_Click(object sender, EventArgs e)
        {
            // The shared config tree also gets the current context reassigned before it is shown.
            FrmConfigTree.Instance.Context = _userContext;
            FrmConfigTree.Instance.ShowAndActivate();
        }

        private void tmiQuickOrders_Click(object sender, EventArgs e)
        {
            try
            {
                FrmQuickOrders wnd = new FrmQuickOrders(_userContext);
                // Modal: the main form is blocked until the dialog closes. A failure is only
                // logged and never reported to the user.
                wnd.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Exception("FrmQuickOrder - Error showing quick order form", ex);
            }
        }

        private void tsiDdeServer_Click(object sender, EventArgs e)
        {
            // Reuses the current DDE server form when one exists. forceNew starts true only when
            // there is none.
            FrmDdeServer dde = FrmDdeServer.CurrentForm;
            bool forceNew = dde == null;

            if (dde != null)
            {
                try
                {
                    dde.Show();
                    dde.Activate();
                }
                catch (Exception ex)
                {
                    Log.Exception("Error showing existing DDE Server Form", ex);
                    // If showing the existing form throws, a new one is created below instead of
                    // giving up.
                    forceNew = true;
                }
            }

            if (forceNew)
            {
                FrmDdeServer wnd = new FrmDdeServer(_userContext);
                wnd.Show(this);
            }
        }

        private void tbtRobotOrder_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtRobotOrder_Click()");
            
            // Both the toolbar button and tmiRobotOrders_Click open the same list with identical
            // arguments.
            CreateAndShowNewFrmVirtualOrderList(false, false);
        }

        private void tbtRobotOrdersButton_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtRobotOrdersButton_Click()");

            // Drops the menu at the button's left edge, just below the tool strip (Top + Height).
            Utils.ShowContextMenu(toolStrip, tbtRobotOrdersButton.Bounds.Left, toolStrip.Bounds.Top + toolStrip.Bounds.Height, ctxRobot);
        }

        private void tmiRobotOrders_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tmiRobotOrders_Click()");
            CreateAndShowNewFrmVirtualOrderList(false, false);
        }

        private void tmiRobotOrdersHistory_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tmiRobotOrdersHistory_Click()");
            CreateAndShowNewHistory(false);
        }

        /// <summary>
        /// Maps an import order type to the permission it needs. ChildOrder and Directional are
        /// always allowed, and enum values not listed return false. Spread and Multileg use flags
        /// precomputed by the caller. Cross passes with any one of three strategy permissions.
        /// PortfolioUpdateCashAndCarry needs both its permission and the strategy enabled in
        /// configuration.
        /// </summary>
        private bool HasPermissionForOrderType(FrmImport.OrderType orderType, PermissionSet perms, bool hasMultilegPermission, bool hasSpreadPermission)
        {
            switch (orderType)
            {
                case FrmImport.OrderType.ChildOrder:
                case FrmImport.OrderType.Directional:
                    return true;
                case FrmImport.OrderType.Spread:
                    return hasSpreadPermission;
                case FrmImport.OrderType.Cross:
                    return perms.Has("Robot.Strategy.DirectOrderCross") || perms.Has("Robot.Strategy.SniperCrossOTD") || perms.Has("Robot.Strategy.DirectOtd");
                case FrmImport.OrderType.Multileg:
                    return hasMultilegPermission;
                case FrmImport.OrderType.PortfolioUpdate:
                    return perms.Has("Robot.Strategy.PortfolioTurnover");
                case FrmImport.OrderType.SwingTrade:
                    return perms.Has("Robot.Strategy.SwingTrade");
                case FrmImport.OrderType.StopLoss:
                    return perms.Has("Robot.Strategy.StopLossStartGain");
                case FrmImport.OrderType.MarketMakerFuture:
                    return perms.Has("Robot.Strategy.MarketMakerFuture");
                case FrmImport.OrderType.PortfolioUpdateCashAndCarry:
                    return perms.Has("Robot.Strategy.CashAndCarry.PortfolioUpdate") && LorraLin.Interface.Core.Config.Application.IsStrategyEnabled(UiStrategy.PortfolioUpdateCashCarry);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the basket-import menu from scratch. Clear runs first so repeated clicks do not
        /// pile up duplicate items.
        /// </summary>
        void LoadBasketImportCtx()
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtBasketImport_Click()");
            _ctxBasketImport.Items.Clear();
            PermissionSet perms = _userContext.Get<PermissionSet>();

            // Any one multileg variant grants the multileg flag; it is computed once here instead
            // of per order type.
            bool hasMultilegPermission = perms.Has("Robot.Strategy.Spread.MultiLeg.Dif") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg.CashDif") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg.CashRatio") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg.FraDif") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg.ManualDif") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg.Vol") ||
                                                            perms.Has("Robot.Strategy.Spread.MultiLeg");

            // Likewise, any one of the listed spread permissions grants the spread flag.
            bool hasSpreadPermission = perms.Has("Robot.Strategy.Spread") ||
                                       perms.Has("Robot.Strategy.Spread.Longshort") ||
                                       perms.Has("Robot.Strategy.Spread.CashDif") ||
                                       perms.Has("Robot.Strategy.Spread.TaxRatio") ||
                                       perms.Has("Robot.Strategy.Spread.TaxDifference") ||
                                       perms.Has("Robot.Strategy.Spread.WeightedDifferenceFuture") ||
                                       perms.Has("Robot.Strategy.Spread.DifferenceFuture") ||
                                       perms.Has("Robot.Strategy.Spread.FinancialRatio") ||
                                       perms.Has("Robot.Strategy.Spread.DifferenceDelta") ||
                                       perms.Has("Robot.Strategy.Spread.RateDifference");

            // This instance only supplies display names through GetOrderTypeName; it is never
            // shown.
            FrmImport frmImport = new FrmImport(_userContext);

            // Enum.GetValues returns members in ascending value order, which fixes the menu item
            // order.
            foreach (var type in Enum.GetValues(typeof(FrmImport.OrderType)).Cast<FrmImport.OrderType>())
            {
                if (!HasPermissionForOrderType(type, perms, hasMultilegPermission, hasSpreadPermission))
                {
                    continue;
                }

                var item = new ToolStripMenuItem();
                // ChildOrder gets empty text. Every other type is labeled with the Robot resource,
                // " - ", and the order type name.
                item.Text = type != FrmImport.OrderType.ChildOrder ? (LorraLin.Interface.Core.Properties.Resources.Robot + " - " + frmImport.GetOrderTypeName(type)) : "";
                // The Tag carries the enum value, so one shared click handler can tell which type
                // was chosen.
                item.Tag = type;
                item.Click += OpenBasketInChosenOrderType;
                _ctxBasketImport.Items.Add(item);
            }
        }

        private void tbtBasketImport_Click(object sender, EventArgs e)
        {
            LoadBasketImportCtx();
            Utils.ShowContextMenu(toolStrip, tbtBasketImport.Bounds.Left, toolStrip.Bounds.Top + toolStrip.Bounds.Height, _ctxBasketImport);
        }

        private void OpenBasketInChosenOrderType(object sender, EventArgs e)
        {
            FrmImport frmImport = new FrmImport(_userContext);
            // The casts assume a ToolStripMenuItem with an OrderType Tag; that is how
            // LoadBasketImportCtx builds every item it subscribes.
            var tsItem = (ToolStripMenuItem)sender;
            var orderType = (FrmImport.OrderType)tsItem.Tag;
            // A fresh import form is created per selection, with its order type set before it is
            // shown.
            frmImport.SetCurrentOrderType(orderType);
            WindowManager.ShowAndActivate(frmImport, FormStartPosition.CenterScreen);
        }

        private void tbtOrders_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtOrders_Click()");

            CreateAndShowNewFrmOrderList(false);
        }

        private void tbtSecurityList_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtSecurityList_Click()");

            // The using block scopes the StartGuardian object around creating and showing the
            // window, and disposes it when the block exits.
            using (Utils.Stopwatch.StartGuardian("FrmMain.tbtSecurityList_Click()"))
            {
                FrmSecurityList wnd = new FrmSecurityList(_userContext);
                WindowManager.AddNewFloattingWindow(wnd);
                wnd.StartPosition = FormStartPosition.CenterScreen;
                wnd.Show();
            }
        }

        private void tbtGraph_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtGraph_Click()");
            FrmGraph wnd = new FrmGraph(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tbtReport_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtReport_Click()");
            FrmReport wnd = new FrmReport(_userContext);
            // Unlike the other windows, the report is not registered as floating; it is handed to
            // SetActiveWindow instead.
            WindowManager.SetActiveWindow(wnd);
        }

        private void tbtTools_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtTools_Click()");

            // Menu item states are refreshed just before the menu opens. License packages are
            // enabled only when a user license is loaded.
            tsiLicensePackages.Enabled = (DataManager.UserLicense != null);

            // The DisableInConfig suffix is added only when a default update path exists but
            // UpdatePath is empty. For example, Default set and UpdatePath "" gives the suffixed
            // text with the item disabled by the next line.
            if (!string.IsNullOrEmpty(Config.Application.DefaultUpdatePath) && string.IsNullOrEmpty(Config.Application.UpdatePath))
            {
                tmiUpdates.Text = LorraLin.Interface.Core.Properties.Resources.Updates + LorraLin.Interface.Core.Properties.Resources.DisableInConfig;
            }
            else
            {
                tmiUpdates.Text = LorraLin.Interface.Core.Properties.Resources.Updates;
            }

            tmiUpdates.Enabled = !string.IsNullOrEmpty(Config.Application.UpdatePath);

            Utils.ShowContextMenu(toolStrip, tbtTools.Bounds.Left, toolStrip.Bounds.Top + toolStrip.Bounds.Height, ctxTools);
        }

        private void tmiShowLog_Click(object sender, EventArgs e)
        {
            ShowLog();
        }

        private void tbtLogoff_Click(object sender, EventArgs e)
        {
            if (Log.HasTrace) Log.Trace("FrmMain.tbtLogoff_Click()");
            // Disconnects and shows login first, then refreshes the tool buttons so they reflect
            // the new state.
            DisconnectAndShowLoginDialog();
            UpdateToolButtons();
        }

        private void tsiPosition_Click(object sender, EventArgs e)
        {
            // The position window depends on SubscribeRo. When that is off, the user gets an error
            // box, the same text is logged, and nothing opens.
            if (!LorraLin.Interface.Core.Config.Application.SubscribeRo)
            {
                string str = LorraLin.Interface.Core.Properties.Resources.CantShowWndow + ": " + LorraLin.Interface.Core.Properties.Resources.IntradayPosition + Environment.NewLine + Environment.NewLine +
                             string.Format(LorraLin.Interface.Core.Properties.Resources.XIsOffOnLoginScreen, LorraLin.Interface.Core.Properties.Resources.RobotSentOrders);
                Log.Error(LorraLin.Interface.Core.Properties.Resources.AlertShownToUser + ": " + str);
                MessageBox.Show(this, str, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            LorraLin.Interface.Core.Orders.FrmPosition wnd = new LorraLin.Interface.Core.Orders.FrmPosition(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tsiQuotePanelIbovInd_Click(object sender, EventArgs e)
        {
            FrmQuotePanel wnd = new FrmQuotePanel(_userContext);
            // Only the caption differs from a default quote panel.
            wnd.Text = "IBOV x INDV18";
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tsiHelpCenter_Click(object sender, EventArgs e)
        {
            // Process.Start with an address string hands it to the system's default handler.
            Process.Start("https://support.example/");
        }

        private void tsiAskHelp_Click(object sender, EventArgs e)
        {
            // The link comes from GenerateSupportLink and is opened the same way.
            Process.Start(GenerateSupportLink());
        }

        private void tsiRfqNews_Click(object sender, EventArgs e)
        {
            FrmNews wnd = new FrmNews(_userContext, true);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tsiGarbageCollection_Click(object sender, EventArgs e)
        {
            // GetTotalMemory(false) does not wait for a collection, so the logged before and after
            // sizes are estimates.
            long before = GC.GetTotalMemory(false);
            ForceGcCollect();
            long after = GC.GetTotalMemory(false);
            Log.Info("Garbage collection completed, all generations. Memory: {0} -> {1}.", Print.PrintByteSize(before), Print.PrintByteSize(after));
        }

        private void ForceGcCollect()
        {
            // A generation argument above GC.MaxGeneration collects all generations. Forced,
            // blocking and compacting settings make it a full synchronous collection.
            GC.Collect(int.MaxValue, GCCollectionMode.Forced, true, true);
        }

        /// <summary>
        /// Order matters: disconnect, then reset DataManager, then measure. "After" is taken before
        /// any forced GC so that the optional GC figure can be compared separately.
        /// </summary>
        private void tsiLogoffAndClearMemory_Click(object sender, EventArgs e)
        {
            Log.Info("Logging off and clearing memory");
            long before = GC.GetTotalMemory(false);
            DisconnectAndShowLoginDialog();
            DataManager.Reset(true);
            
            long after = GC.GetTotalMemory(false);
            // Runs on the UI thread as a click handler, so the synchronous _UI overload can return
            // the user's answer directly.
            DialogResult result = ShowMsgBox_UI(MessageBoxButtons.YesNo, MessageBoxIcon.Question, @"Run Garbage Collector?");
            string message = @"Logoff and Clear Memory Test" + Environment.NewLine +
                             @"Before: " + Print.PrintByteSize(before) + Environment.NewLine +
                             @"After: " + Print.PrintByteSize(after);

            if (result == DialogResult.Yes)
            {
                ForceGcCollect();
                long afterGc = GC.GetTotalMemory(false);
                message = message + Environment.NewLine + @"After GC: " + Print.PrintByteSize(afterGc);
            }

            // Newlines are replaced with ". " so the log entry stays on one line.
            Log.Info(message.Replace(Environment.NewLine, ". "));
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsiLanguage_DropDownOpening(object sender, EventArgs e)
        {
            // The language menu is rebuilt each time the dropdown opens, without asking for
            // confirmation on change.
            LanguageMenu lang = new LanguageMenu(this);
            lang.RequestConfirmation = false;
            tsiLanguage.DropDown = lang.CreateContextMenuStrip();
        }

        private void tsiBlockMsgThread_Click(object sender, EventArgs e)
        {
            // Copies the item's Checked state, as read after the click, into the robot client's
            // blocking flag.
            ClientManager.RobotClient.BlockMsgProcessing = tsiBlockMsgThread.Checked;
        }

        private void tsiSlowdownMsgThread_Click(object sender, EventArgs e)
        {
            // Same mirroring for the slowdown flag.
            ClientManager.RobotClient.SlowdownMsgProcessing = tsiSlowdownMsgThread.Checked;
        }

        private void tsiLicensePackages_Click(object sender, EventArgs e)
        {
            IUserLicense license = _userContext.Get<IUserLicense>();
            // ForceShow is passed so the license dialog opens even when it would not otherwise be
            // required.
            license.ShowLicenseDialog(this, null, null, null, LicenseDialogOptions.ForceShow);
        }

        private void tsiRemoteStatus_Click(object sender, EventArgs e)
        {
            // The status view is bound to _flowServerStatus and shown without WindowManager
            // registration.
            FrmStatusView frm = new FrmStatusView(_flowServerStatus);
            frm.Show();
        }

        private void tsiStrategyTracker_Click(object sender, EventArgs e)
        {
            FrmStratker frmTracker = new FrmStratker();
            WindowManager.AddNewFloattingWindow(frmTracker);
            frmTracker.Show();
        }

        private void tsiLoadSaveConfig_Click(object sender, EventArgs e)
        {
            // Single-window rule: a new loader is created only when no instance exists; otherwise
            // the existing one is shown and activated.
            if (FrmUserConfigLoad.ExistingInstance == null)
            {
                FrmUserConfigLoad frm = new FrmUserConfigLoad();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Show();
            }
            else
            {
                FrmUserConfigLoad.ExistingInstance.Show();
                FrmUserConfigLoad.ExistingInstance.Activate();
            }
        }

        private void tsiApi_Click(object sender, EventArgs e)
        {
        }

        private void tsiAuctionPriceMonitor_Click(object sender, EventArgs e)
        {
            FrmAuctionPriceMonitor wnd = new FrmAuctionPriceMonitor(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tsiAuctionSecurityList_Click(object sender, EventArgs e)
        {
            FrmAuctionList wnd = new FrmAuctionList(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        private void tbtRecommendation_Click(object sender, EventArgs e)
        {
            FrmRecommendation wnd = new FrmRecommendation(_userContext);
            WindowManager.AddNewFloattingWindow(wnd);
            wnd.StartPosition = FormStartPosition.CenterScreen;
            wnd.Show();
        }

        /// <summary>
        /// Show the MdWriter window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsiMdWriter_Click(object sender, EventArgs e)
        {
            FrmMdWriter wnd = FrmMdWriter.Instance;
            // Captured before Show: Activate runs only if the window was already visible, bringing
            // it forward.
            bool activate = wnd.Visible;
            wnd.Show();
            if(activate) wnd.Activate();
        }

        private void tsiCountRobotOrdersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RobotOrderCountStatistics s = new RobotOrderCountStatistics();
            // The full statistics text is logged; only the message box copy is trimmed.
            string msg = s.Collect();
            Log.Info(msg);
            // Texts longer than 4000 characters are cut to their first 4000 plus "...". A
            // 5000-character report shows 4003 characters.
            if (msg.Length > 4000)
            {
                msg = msg.Substring(0, 4000) + "...";
            }
            MessageBox.Show(this, msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Startup order: UI language check, floating registration of the main form, socket test,
        /// shared "all items" labels, menu visibility, alive timer and process counters, then
        /// old-log compression.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            Log.Trace("FrmMain_Load()");
            Utils.CheckThreadUiLanguage();

            WindowManager.AddNewFloattingWindow(this);
            TestSockets();
            
            OnDemandComboBox.ClassAllItemsText = string.Format("({0})", LorraLin.Interface.Core.Properties.Resources.ComboBoxAllItems);
            // TradingClient.AllClients is a sentinel client labeled like the combo boxes' "all
            // items" entry.
            TradingClient.AllClients = new TradingClient(string.Format("({0})", LorraLin.Interface.Core.Properties.Resources.ComboBoxAllItems), null, null, false);

            tsiLanguage.Visible = Config.Application.UiLanguageSwitchEnabled;

            chkSimulateNLogWrites.Visible = true;

            tsiShowLatencyInformation.Visible = true;
            tsiSimulateDailyResetOrLogoff.Visible = true;
            tsiPerformanceInfo.Visible = true;

            // 20000 ms gives a 20-second interval. System.Timers.Timer raises Elapsed on a
            // thread-pool thread, so OnAliveTimer does not run on the UI thread.
            _aliveTimer = new System.Timers.Timer(20000);
            _aliveTimer.Elapsed += OnAliveTimer;
            _aliveTimer.Start();
            _process = Process.GetCurrentProcess();
            // Working set in megabytes: bytes divided by 1024*1024. For example, 524,288,000 bytes
            // gives 500.0.
            _processRam = ((double)_process.WorkingSet64) / (1024*1024);
            // The counter is tied to the process name of the current process.
            _cpuCounter = new PerformanceCounter("Process", "% Processor Time", _process.ProcessName);
            UpdateUiTreadDelayInfo();

            
            Action callbackAfter = () => Log.Info("Finished compressing FIX log and files (.hist DISABLED).");
            CompressOldLogs(callbackAfter);
        }

        /// <summary>
        /// Static, so it can run without a main form instance. It lists files in "../log", relative
        /// to the working directory, and passes them to CompressOldFiles with a descriptive label.
        /// </summary>
        public static void CompressOldLogs(Action callbackAfter)
        {
            DirFileLister fxFilesParams = new DirFileLister();
            // Cutoff is today minus the configured days. With 7, only files last written before
            // seven days ago at midnight are selected.
            fxFilesParams.MaxLastWriteTime = DateTime.Today.AddDays(-Config.Log.CompressLogFileAfterXDays);
            fxFilesParams.AddFilesFromDirectory(@"../log");
            CompressOldFiles(fxFilesParams, "old log files", @"../log", null, callbackAfter);
        }
    }
}
