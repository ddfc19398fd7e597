/*
 * Edits the automatic-execution rules kept in DirOrdDataManager.BiExecutors, each a
 * BiFilterExecutor pairing a PriceAndCashQryOrderFilter with a VoBiOrderExecutor. lstRules lists
 * the rules in the same order as that manager list. Selecting a rule runs LoadRule, which copies
 * the rule's values into the left-hand controls. From then on, each CheckedChanged, ValueChanged
 * and TextChanged handler writes its control's value straight into the selected rule, while the
 * Click handlers keep related checkboxes mutually consistent. The right-hand panel hosts a
 * FrmOrder preview of the rule's quick order, whose edits are stored by Apply or after a save
 * prompt when the selection changes or the form closes. _selfUpdate and _lastIndex keep the form's
 * own list and checkbox changes from re-entering the selection logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using Math=System.Math;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core.Orders {
    #region class FrmBiAutoExec

    /// <summary>
    /// FrmBiAutoExec class
    /// </summary>
    public partial class FrmBiAutoExec : Form {
        /// <summary>
        /// Padding in pixels around the hosted preview form: it is added to the window size in
        /// LoadRobotOrderPreview and to Panel2's scroll area, and its half (30) is the fallback
        /// offset in OnRobotOrderFormResize.
        /// </summary>
        const int MARGIN = 60;
        /// <summary>
        /// Extra vertical room added to Panel2's minimum scroll size beyond the preview form's
        /// height and MARGIN.
        /// </summary>
        const int BTNHEIGHT = 50;
        /// <summary>
        /// Reused by Instance only while its window still exists.
        /// </summary>
        static FrmBiAutoExec s_instance; // we do not want more than one AutoExec form opened
        private IRegistry _context;
        /// <summary>
        /// Quick-order node whose preview is shown. It is set only while the preview panel is
        /// visible, CheckSaveCurrentRobotOrder writes saved edits into it, and it is reset to null
        /// after the save prompt.
        /// </summary>
        private VoQuickOrderNode _loadedQuickOrder = null; // last loaded into preview form
        /// <summary>
        /// Baseline order built from the preview right after it is shown;
        /// CheckSaveCurrentRobotOrder compares the current preview with it, and a null baseline
        /// skips the save prompt.
        /// </summary>
        private VirtualOrder _originalPreviewVo = null; // last loaded into preview form
        /// <summary>
        /// Reports through errorProvider; used to flag the maximum cash box when the minimum
        /// exceeds it.
        /// </summary>
        protected Validator _errorValidator = null;
        LorraLin.Interface.Core.FrmOrder _previewFrmOrder = null;
        protected OrderFormUtils _utils;
        /// <summary>
        /// Only tested for null by GetSelectedFilter and GetSelectedExecutor; the rules themselves
        /// are read from the list items and DirOrdDataManager.BiExecutors.
        /// </summary>
        List<BiFilterExecutor> _biExecutors = new List<BiFilterExecutor>();
        /// <summary>
        /// Set when Apply has stored the preview into the rule's quick order, so switching rules or
        /// closing does not ask to save the same edits again; cleared on every selection change.
        /// </summary>
        bool _changesApplied = false;
        /// <summary>
        /// Time since the last success message; tmAnimation_Tick turns it into fade progress at 0.3
        /// per second, hiding the message after about 3.3 seconds.
        /// </summary>
        Stopwatch _statusAnimationTime = new Stopwatch();

        /// <summary>
        /// Enum StatusIcon
        /// </summary>
        enum StatusIcon { Check = 0, Error = 1 }

        /// <summary>
        /// Constructor
        /// </summary>
        protected FrmBiAutoExec(IRegistry context)
        {
            // Must run first: everything below uses the designer-created controls.
            InitializeComponent();

            _context = context;
            var formatProvider = _context.Get<IFormatProvider>();
            var thousandsMask = new ThousandsSepInputMaskHandler(formatProvider);
            // Errors go to errorProvider as icons beside the controls; the validator gets the same
            // format provider that the input masks use.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = _context.Get<IFormatProvider>();
            // The masks are not kept in fields; they are created only to attach
            // thousands-separator formatting to the two cash boxes.
            new InputMask(new TextBoxTextControl(txtMinCashQty), thousandsMask);
            new InputMask(new TextBoxTextControl(txtMaxCashQty), thousandsMask);

            // Colors border
            var painter = new BorderPainter(pnlApply);
            // Border and panel background use the same grey, RGB 79, 79, 79, replacing the
            // designer's ControlDarkDark background of pnlApply.
            painter.Color = Color.FromArgb(79, 79, 79);
            pnlApply.BackColor = Color.FromArgb(79, 79, 79);

            // Fills lstRules before the form is shown; the Shown handler then clears the selection
            // so no rule is loaded at start.
            GetAddedRules();
            // These tooltips replace the resource tooltips of the eight controls.
            SetToolTipControls();
        }

        /// <summary>
        /// Held through CreateLock in using blocks while the form changes lstRules or chkAuto
        /// itself; lstRules_SelectedIndexChanged and chkAuto_CheckedChanged return early while
        /// Locked is true.
        /// </summary>
        BoolLock _selfUpdate = new BoolLock();
        /// <summary>
        /// Last index handled by lstRules_SelectedIndexChanged. Starting at -1 makes the first real
        /// selection load, and repeated events for an unchanged index, as when an item is
        /// re-assigned in place, are ignored.
        /// </summary>
        private int _lastIndex = -1;

        /// <summary>
        /// Get or sets visibility
        /// </summary>
        public bool PreviewVisible
        {
            // The preview pane is Panel2; visible means not collapsed.
            get { return !spl.Panel2Collapsed; }
            set { spl.Panel2Collapsed = !value; }
        }

        /// <summary>
        /// Shows singleton instance
        /// </summary>
        public static FrmBiAutoExec Instance(IRegistry context)
        {
            // Created is false until the window handle exists and again once it is destroyed, so a
            // closed form, or one built but never shown, is replaced by a new instance.
            if (s_instance != null && s_instance.Created) return s_instance;
            var wnd = new FrmBiAutoExec(context);
            s_instance = wnd;
            return wnd;
        }

        /// <summary>
        /// Form Shown event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmBiAutoExec_Shown(object sender, EventArgs e)
        {
            // Clears any selection left from filling the list; with nothing selected the rule
            // editors are disabled.
            lstRules.SelectedIndices.Clear();
            bool enable = lstRules.SelectedItems.Count > 0;
            EnableControls(enable);

            // Apply stays off until LoadRobotOrderPreview has hosted a preview form.
            btnApplyChanges.Enabled = false;
            // Set by the form, not the user: with no rule selected yet there is nothing to name.
            using (_selfUpdate.CreateLock())
                chkAuto.Checked = true;
            // With no rules there is nothing to copy; btnCreate_Click enables Copy again.
            if (lstRules.Items.Count <= 0) {
                btnCopy.Enabled = false;
            }
        }
        /// <summary>
        /// Form FormClosing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmBiAutoExec_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Order of steps: the rule list goes to Config.User.BiFilterExecutors first, then the
            // user may be asked to save preview edits, which go into the quick-order node, and
            // only then is the preview form closed.
            var executors = DirOrdDataManager.BiExecutors;

            Config.User.BiFilterExecutors = executors;
            CheckSaveCurrentRobotOrder();
            ClosePreviewFrmOrder();
        }

        /// <summary>
        /// btnApplyChanges.Click event
        /// Apply edited order changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            // The rule's name is used only in the error message shown when the rule has no quick
            // order.
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            var filter = dataItem.Value;
            var order = _loadedQuickOrder == null ? null : _loadedQuickOrder.VirtualOrder;
            var executor = GetSelectedExecutor();
            var node = executor.QuickOrder;

            if (node != null) {
                // The preview builds a fresh VirtualOrder from its current fields; it replaces the
                // node's order together with the preview's ticket parameters.
                var newOrder = _previewFrmOrder.BuildVirtualOrderForQuickOrders();

                node.VirtualOrder = newOrder;
                node.TicketParams = _previewFrmOrder.ActiveOrderForm.TicketParams;
                // Marks the preview as saved so CheckSaveCurrentRobotOrder does not prompt on the
                // next rule change or on closing.
                _changesApplied = true;
                ClearStatusMsg();
            }
            else {
                // Without a quick order there is nothing to store; as an error, the message stays
                // on screen and is logged.
                SetStatusMsg(StatusIcon.Error, string.Format(Resources.InsertExecutor, filter.Name));
            }
        }

        /// <summary>
        /// btnCreate.Click event
        /// Creates a new BI rule item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // CreateNewRule selects the new item, which runs lstRules_SelectedIndexChanged and
            // LoadRule before the defaults below are set.
            CreateNewRule();
            // Setting Default Parameters
            chkAfterSafeEndTime.Checked = false;
            chkBeforeOpenAuction.Checked = false;
            chkHasPrice.Checked = true;
            chkNoPrice.Checked = true;
            // chkAuto_CheckedChanged runs here, as no lock is held, and disables the name box; the
            // new rule has no quick order, so its name is kept.
            chkAuto.Checked = true;
            chkWithoutTag.Checked = false;
            chkStrategyMatch.Checked = false;

            // Unchecking the safe-end box in code raised no Click, so the two minute boxes are
            // disabled here directly.
            if (!chkAfterSafeEndTime.Checked) {
                nudAfterSafeEndTime.Enabled = false;
                nudBeforeSafeEndTime.Enabled = false;
            }
            // There is now at least one rule to copy.
            btnCopy.Enabled = true;
        }

        /// <summary>
        /// Sets tooltips for each control
        /// </summary>
        private void SetToolTipControls()
        {
            toolTip.SetToolTip(btnCopy, Resources.CopyAutoExecRule);
            toolTip.SetToolTip(btnRemove, Resources.RemoveAutoExecRule);
            toolTip.SetToolTip(btnApplyChanges, Resources.ApplyAutoExecRule);
            toolTip.SetToolTip(chkAuto, Resources.EditAutoExecRuleName);
            toolTip.SetToolTip(txtMinCashQty, Resources.MinCashToAutoExec);
            toolTip.SetToolTip(txtMaxCashQty, Resources.MaxCashToAutoExec);
            toolTip.SetToolTip(nudTimeToExec, Resources.TimeToAutoExec);
            toolTip.SetToolTip(txtEditName, Resources.AutoExecName);
        }

        /// <summary>
        /// Create a new rule
        /// </summary>
        private void CreateNewRule()
        {
            // The manager's list can be null before any rule exists; a new list is assigned back
            // so the rule below has a place.
            var executors = DirOrdDataManager.BiExecutors;
            if (executors == null) {
                executors = new List<BiFilterExecutor>();
                DirOrdDataManager.BiExecutors = executors;
            }
            // Remembered so the manager is notified only when the first rule appears.
            var wasEmpty = executors.Count == 0;

            var priceAndCashQryOrderFilter = new PriceAndCashQryOrderFilter();
            var voBiOrderExecutor = new VoBiOrderExecutor();
            var biFilterExecutor = new BiFilterExecutor();

            // A new rule accepts orders both with and without price; LoadRule turns two false
            // flags into this same state.
            priceAndCashQryOrderFilter.MustHaveNoPx = true;
            priceAndCashQryOrderFilter.MustHavePx = true;
            biFilterExecutor.Filter = priceAndCashQryOrderFilter;
            biFilterExecutor.Executor = voBiOrderExecutor;

            // The name is chosen before the item is added, so RuleWithouName only compares against
            // the existing descriptions.
            var nameRule = RuleWithouName();
            biFilterExecutor.Name = nameRule;
            // Default delay of 30 seconds, which nudTimeToExec shows once LoadRule runs.
            voBiOrderExecutor.StartDelay = TimeSpan.FromSeconds(30);

            var item = new DataItem<BiFilterExecutor>(biFilterExecutor, nameRule);
            // Adding and selecting the item comes before executors.Add, so LoadRule runs on the
            // new item first. Both the ListBox and the manager list gain the rule at their end,
            // keeping positions aligned for MoveItem.
            lstRules.Items.Add(item);
            lstRules.SelectedIndex = lstRules.Items.Count - 1;

            executors.Add(biFilterExecutor);

            // dir-ord
            if (wasEmpty) {
                // Runs only when the list went from zero rules to one.
                DirOrdDataManager.UpdateBiOrdersWithStrategyValues();
                DirOrdDataManager.NotifyHasBiExecutorsChanged();
            }

            Log.Info("BI Auto Execute - A new rule was created (wasEmpty={0})", wasEmpty);
        }

        /// <summary>
        /// btnCopy.Click event
        /// Makes a copy of the selected BI rule item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            var executors = DirOrdDataManager.BiExecutors;
            var priceAndCashQryOrderFilter = GetSelectedFilter();
            var voBiOrderExecutor = GetSelectedExecutor();
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            var itemsSelected = lstRules.SelectedItems.Count;

            // GetSelectedFilter and GetSelectedExecutor above already show this message and return
            // null when nothing is selected; this check ends the method before the item is used.
            if (itemsSelected == 0) {
                SetStatusMsg(StatusIcon.Error, Resources.RuleNotSelected);
                return;
            }
            var biExecutor = dataItem.Value;
            if (voBiOrderExecutor == null)
                return;
            if (priceAndCashQryOrderFilter == null)
                return;
            // The copy holds cloned executor and filter objects but the same name, so two rules
            // can share a name.
            var newBiExecutor = new BiFilterExecutor();
            newBiExecutor.Executor = (IBiOrderExecutor)voBiOrderExecutor.Clone();
            newBiExecutor.Filter = (PriceAndCashQryOrderFilter)priceAndCashQryOrderFilter.Clone();
            newBiExecutor.Name = biExecutor.Name;
            var obj = new DataItem<BiFilterExecutor>(newBiExecutor, newBiExecutor.Name);
            // Unlike CreateNewRule, the executor is added to the manager list before the copy is
            // selected. Both entries go to the end of their lists, keeping indexes aligned.
            lstRules.Items.Add(obj);
            executors.Add(newBiExecutor);
            lstRules.SelectedIndex = lstRules.Items.Count - 1;
            Log.Info("BI Auto Execute - A new copied rule was created");
            DirOrdDataManager.BiExecutors = executors;
        }

        /// <summary>
        /// Loads added rules
        /// </summary>
        private void GetAddedRules()
        {
            var biExecutors = DirOrdDataManager.BiExecutors;
            if (biExecutors == null)
                return;

            // Items follow the manager list's order; MoveItem relies on each ListBox index
            // matching the manager index.
            foreach (var biExecutor in biExecutors) {
                var obj = new DataItem<BiFilterExecutor>(biExecutor, biExecutor.Name);
                lstRules.Items.Add(obj);
            }
        }
        /// <summary>
        /// Gets the name for the selected rule item
        /// </summary>
        /// <param name="executor"></param>
        /// <param name="item"></param>
        private void GetQuickOrderStrategyName(BiFilterExecutor executor, DataItem<BiFilterExecutor> item)
        {
            // Without a quick order there is nothing to copy: both the strategy name and, with
            // auto naming on, the rule name come from it.
            if (executor.Executor == null)
                return;

            var voBiOrderExecutor = (VoBiOrderExecutor)executor.Executor;
            if (voBiOrderExecutor == null)
                return;

            if (voBiOrderExecutor.QuickOrder == null)
                return;

            // The strategy name goes into the selected rule's filter whether or not auto naming is
            // on.
            var filter = GetSelectedFilter();
            filter.BiOrderStrategy = Utils.GetStrategyName(voBiOrderExecutor.QuickOrder.UiStrategy,true);

            // With auto naming off the user's name is kept.
            if (!chkAuto.Checked)
                return;

            // The name goes to the rule, the list description and the name box. Setting the box
            // raises txtEditName_TextChanged, which writes names only while chkAuto is unchecked,
            // so it does nothing here.
            executor.Name = voBiOrderExecutor.QuickOrder.Name;
            item.Description = executor.Name;
            txtEditName.Text = executor.Name;
            var idx = lstRules.Items.IndexOf(item);
            // Re-assigning the same item makes the ListBox re-read its text; if that raises
            // SelectedIndexChanged, the handler returns because _lastIndex still equals the
            // selected index.
            lstRules.Items[idx] = item;
        }

        /// <summary>
        /// Assigns values of the selected BI rule item
        /// </summary>
        /// <param name="item"></param>
        private void LoadRule(DataItem<BiFilterExecutor> item)
        {
            var biExecutor = item.Value;
            var priceAndCashQryOrderFilter = GetSelectedFilter();
            var voBiOrderExecutor = GetSelectedExecutor();

            // When the rule holds other types, the getters have shown an error and the controls
            // keep the previous rule's values.
            if (priceAndCashQryOrderFilter == null) return;
            if (voBiOrderExecutor == null) return;
            if(lstRules.Items.Count <= 0){
                btnCopy.Enabled = false;
            }
            // TimeSpan.MinValue marks an unset delay. Assigning Value raises ValueChanged, whose
            // handler writes only when the value differs from the stored delay, so loading an
            // unchanged rule writes nothing back.
            if (voBiOrderExecutor.StartDelay != TimeSpan.MinValue)
                nudTimeToExec.Value = (decimal) voBiOrderExecutor.StartDelay.TotalSeconds;
            else { // invalid value, assign zero
                nudTimeToExec.Value = 0;
                Log.Warning("BI Auto Exec - Invalid Execution.StartDelay. Zero was assigned: " + voBiOrderExecutor.StartDelay);
            }
            
            // Minutes are shown; a stored value must fit the box's range, whose Maximum the
            // designer sets to 720, or the Value setter rejects it.
            if (priceAndCashQryOrderFilter.BeforeSafeEndTime != TimeSpan.MinValue)
                nudBeforeSafeEndTime.Value = (decimal)priceAndCashQryOrderFilter.BeforeSafeEndTime.TotalMinutes;
            else{ // invalid value, assign zero
                nudBeforeSafeEndTime.Value = 0;
                chkAfterSafeEndTime.Checked = false;
            }

            // Only the after time decides whether the safe-end box starts checked; a before time
            // alone leaves it unchecked.
            if (priceAndCashQryOrderFilter.AfterSafeEndTime != TimeSpan.MinValue)
            {
                chkAfterSafeEndTime.Checked = true;
                nudAfterSafeEndTime.Value = (decimal) priceAndCashQryOrderFilter.AfterSafeEndTime.TotalMinutes;
            }
            else
            {// invalid value, assign zero
                nudAfterSafeEndTime.Value = 0;
                chkAfterSafeEndTime.Checked = false;
            }
            if(priceAndCashQryOrderFilter.AfterSafeEndTime == TimeSpan.MinValue) {
                nudAfterSafeEndTime.Value = 0;
                chkAfterSafeEndTime.Checked = false;
            }

            txtMaxCashQty.Text = priceAndCashQryOrderFilter.MaxCashQty.ToString();
            // NaN or double.MinValue as minimum, and NaN or double.MaxValue as maximum, are shown
            // as "0". When this changes a box's text, its TextChanged handler parses "0" and
            // stores 0 in the filter in place of the marker; with a maximum of 0 the maximum box
            // is then flagged.
            if (double.IsNaN(priceAndCashQryOrderFilter.MinCashQty) || priceAndCashQryOrderFilter.MinCashQty == double.MinValue){
                txtMinCashQty.Text = "0";
            }else{
                txtMinCashQty.Text = priceAndCashQryOrderFilter.MinCashQty.ToString();
            }
            
            if (double.IsNaN(priceAndCashQryOrderFilter.MaxCashQty) || priceAndCashQryOrderFilter.MaxCashQty == double.MaxValue){
                txtMaxCashQty.Text = "0";
            }else{
                txtMaxCashQty.Text = priceAndCashQryOrderFilter.MaxCashQty.ToString();
            }

            // Auto naming counts as on when the rule's name equals its quick order's name; a rule
            // without a quick order always loads with it off.
            string strQuickOrderName = "";
            if (voBiOrderExecutor.QuickOrder != null)
                strQuickOrderName = voBiOrderExecutor.QuickOrder.Name;
            //was the item changed manually?
            var dfltName = Resources.BlankExecutor;
            String ruleName = Resources.Rule;
            if(biExecutor.Name != null)
            {
                if(voBiOrderExecutor.QuickOrder != null && biExecutor.Name == strQuickOrderName)
                {
                    // When the state changes, chkAuto_CheckedChanged runs: it enables or disables
                    // the name box, and checking also copies the quick order's name and strategy
                    // again.
                    chkAuto.Checked = true;
                }
                else{
                    chkAuto.Checked = false;
                }
                // Raises txtEditName_TextChanged, which writes the name back to the rule only
                // while auto naming is off.
                txtEditName.Text = biExecutor.Name;
            }

            // Price
            var noPxValue = priceAndCashQryOrderFilter.MustHaveNoPx;
            var hasPxValue = priceAndCashQryOrderFilter.MustHavePx;
            var belowMarketValue = priceAndCashQryOrderFilter.PxBelowMarket;
            var aboveMarketValue = priceAndCashQryOrderFilter.PxAboveMarket;
            var strategyMatchValue = priceAndCashQryOrderFilter.MustHaveStrategyMatch;
            var withoutTagValue = priceAndCashQryOrderFilter.MustHaveNoTag;

            // Example: a rule with both price flags false shows both boxes checked, and their
            // CheckedChanged handlers then store true for both flags in the filter.
            if (!noPxValue && !hasPxValue) {
                noPxValue = true;
                hasPxValue = true;
            }
            chkNoPrice.Checked = noPxValue;
            chkHasPrice.Checked = hasPxValue;
            // Above-market is applied first and below-market then overrides it. If both are stored
            // true, the result is below checked, above unchecked and has-price checked, and the
            // handlers store PxAboveMarket as false.
            chkPxAboveMarket.Checked = aboveMarketValue;

            if (aboveMarketValue) {
                chkHasPrice.Checked = aboveMarketValue;
                chkPxBelowMarket.Checked = !aboveMarketValue;
            }
            chkPxBelowMarket.Checked = belowMarketValue;
            if (belowMarketValue) {
                chkHasPrice.Checked = belowMarketValue;
                chkPxAboveMarket.Checked = !belowMarketValue;
            }

            // Strategy
            if (strategyMatchValue) {
                // As with the price flags, the later block wins: if both flags are stored true,
                // without-tag ends checked, strategy match unchecked, and MustHaveStrategyMatch is
                // stored as false.
                chkStrategyMatch.Checked = strategyMatchValue;
                chkWithoutTag.Checked = !strategyMatchValue;
            }
            if (withoutTagValue) {
                chkWithoutTag.Checked = withoutTagValue;
                chkStrategyMatch.Checked = !withoutTagValue;
            }
            // Neither flag set leaves both boxes clear.
            if(withoutTagValue == false && strategyMatchValue == false)
            {
                chkWithoutTag.Checked = false;
                chkStrategyMatch.Checked = false;
            }

            // open auction
            chkBeforeOpenAuction.Checked = priceAndCashQryOrderFilter.BeforeOpenAuction;
            // Before-open-auction and safe-end time exclude each other; a rule with the auction
            // flag loads with the safe-end box unchecked.
            if (priceAndCashQryOrderFilter.BeforeOpenAuction) {
                chkAfterSafeEndTime.Checked = false;
            }
            // chkAfterSafeEndTime has no CheckedChanged handler, so its Click handler is called to
            // apply the enable state and write the filter. Example: a rule with BeforeSafeEndTime
            // of 10 minutes but no after time loads unchecked, and this call sets
            // BeforeSafeEndTime to TimeSpan.MinValue.
            chkAfterSafeEndTime_Click(null, null); // force update

            spl.Panel1.Refresh();
        }

        /// <summary>
        /// lstRules.SelectedIndexChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstRules_SelectedIndexChanged(object sender, EventArgs e) 
        {
            // Ignores events raised by the form's own list edits in MoveItem and
            // txtEditName_TextChanged.
            if (_selfUpdate.Locked) return;
            if (_lastIndex == lstRules.SelectedIndex) return;
            _lastIndex = lstRules.SelectedIndex;
            
            bool enable = lstRules.SelectedItems.Count > 0;

            EnableControls(enable);

            // Runs before _loadedQuickOrder and _changesApplied are reset, so it checks the
            // preview of the previously selected rule even though SelectedItem already points at
            // the new one.
            CheckSaveCurrentRobotOrder();
            _changesApplied = false;

            // No selection, as after removing the last rule, leaves the editors disabled and the
            // preview as it was.
            if (!enable) {
                SetStatusMsg(StatusIcon.Error, Resources.RuleNotSelected);
                return;
            }
            ClearStatusMsg();

            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            var selectedBiExecutor = dataItem.Value;
            var voBiExecutor = selectedBiExecutor.Executor as VoBiOrderExecutor;
            // The node is read before LoadRule, which can change the rule's name but not its quick
            // order.
            var node = voBiExecutor.QuickOrder;

            LoadRule((DataItem<BiFilterExecutor>)lstRules.SelectedItems[0]);

            // _loadedQuickOrder is only updated when the preview is shown.
            if (PreviewVisible) {
                // LoadRobotOrderPreview also stores the new baseline used by the next
                // CheckSaveCurrentRobotOrder.
                LoadRobotOrderPreview();
                _loadedQuickOrder = node;
            }
        }

        /// <summary>
        /// Enables or disables controls
        /// </summary>
        /// <param name="enable">enable parameter</param>
        private void EnableControls(bool enable)
        {
            nudTimeToExec.Enabled = enable;
            txtMinCashQty.Enabled = enable;
            txtMaxCashQty.Enabled = enable;
            chkHasPrice.Enabled = enable;
            chkNoPrice.Enabled = enable;
            chkPxAboveMarket.Enabled = enable;
            chkPxBelowMarket.Enabled = enable;
            chkBeforeOpenAuction.Enabled = enable;
            chkAfterSafeEndTime.Enabled = enable;
            chkStrategyMatch.Enabled = enable;
            chkWithoutTag.Enabled = enable;
            nudBeforeSafeEndTime.Enabled = enable;
            nudAfterSafeEndTime.Enabled = enable;
            btnRobotOrders.Enabled = enable;
            // With auto naming on, the name box stays disabled whatever enable is.
            if (!chkAuto.Checked)
                txtEditName.Enabled = enable;
        }

        /// <summary>
        /// chkNoPrice.Click event
        /// Checks depending on Px
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkNoPrice_Click(object sender, System.EventArgs e)
        {
            // Click runs only for user clicks, after Checked has toggled. Checking no-price clears
            // below and above market; unchecking it checks has-price, so one of the two price
            // boxes stays on. The Checked changes raise CheckedChanged, which stores them in the
            // filter.
            bool checkNoPrice = chkNoPrice.Checked;

            if (checkNoPrice)
            {
                chkPxBelowMarket.Checked = !checkNoPrice;
                chkPxAboveMarket.Checked = !checkNoPrice;
            }
            else
            {
                chkHasPrice.Checked = !checkNoPrice;
            }
        }

        /// <summary>
        /// chkHasPrice.Click event
        /// Checkes depending on Px
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkHasPrice_Click(object sender, System.EventArgs e)
        {
            // Unchecking has-price checks no-price; checking it changes nothing else.
            bool checkHasPrice = chkHasPrice.Checked;

            if (!checkHasPrice)
            {
                chkNoPrice.Checked = !checkHasPrice;
            }
        }

        /// <summary>
        /// chkPxBelowMarket.Click event
        /// Checks depending on Px
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPxBelowMarket_Click(object sender, System.EventArgs e){
            // Checking below-market clears no-price and above-market and checks has-price;
            // unchecking changes nothing else.
            bool checkPxBelowMarket = chkPxBelowMarket.Checked;

            if(checkPxBelowMarket){
                chkNoPrice.Checked = !checkPxBelowMarket;
                chkPxAboveMarket.Checked = !checkPxBelowMarket;
                chkHasPrice.Checked = checkPxBelowMarket;
            }
        }

        /// <summary>
        /// chkPxAboveMarket.Click event 
        /// Checkes depending on Px
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPxAboveMarket_Click(object sender, System.EventArgs e){
            // Same rule as chkPxBelowMarket_Click with the two market boxes swapped.
            bool checkPxAboveMarket = chkPxAboveMarket.Checked;

            if(checkPxAboveMarket){
                chkNoPrice.Checked = !checkPxAboveMarket;
                chkPxBelowMarket.Checked = !checkPxAboveMarket;
                chkHasPrice.Checked = checkPxAboveMarket;
            }
        }

        /// <summary>
        /// chkAfterSafeEndTime.Click event
        /// Checkes depending on chkAfterSafeEndTime
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAfterSafeEndTime_Click(object sender, System.EventArgs e)
        {
            // Also called by LoadRule with null arguments, so it uses neither sender nor e.
            var priceAndCashQryOrderFilter = GetSelectedFilter();

            if (chkAfterSafeEndTime.Checked)
            {
                // Setting the auction box in code raises its CheckedChanged, which clears
                // BeforeOpenAuction in the filter.
                chkBeforeOpenAuction.Checked = false;
                chkBeforeOpenAuction.Enabled = false;
                nudBeforeSafeEndTime.Enabled = true;
                nudAfterSafeEndTime.Enabled = true;
                // After ResetText a box may show blank text while Value is still 0, and assigning
                // the value it already holds changes nothing, so the step through 1 forces it to
                // redraw "0". Each step raises ValueChanged, so the filter holds 1 minute, then 0.
                if (String.IsNullOrWhiteSpace(nudBeforeSafeEndTime.Text))
                {
                    nudBeforeSafeEndTime.Value = 1;
                    nudBeforeSafeEndTime.Value = 0;
                }
                if (String.IsNullOrWhiteSpace(nudAfterSafeEndTime.Text))
                {
                    nudAfterSafeEndTime.Value = 1;
                    nudAfterSafeEndTime.Value = 0;
                }

                // Called directly because the box values may be unchanged while the filter holds
                // TimeSpan.MinValue. Example: unchecking stores MinValue; checking again with
                // boxes at 5 and 0 stores 5 minutes and 0 minutes.
                nudBeforeSafeEndTime_ValueChanged(null, null);
                nudAfterSafeEndTime_ValueChanged(null, null);
            }
            else
            {
                chkBeforeOpenAuction.Enabled = true;
                nudAfterSafeEndTime.Enabled = false;
                nudBeforeSafeEndTime.Enabled = false;
                // Blank text plus TimeSpan.MinValue in the filter is the unset state that LoadRule
                // reads back as unchecked.
                nudBeforeSafeEndTime.ResetText();
                nudAfterSafeEndTime.ResetText();
                priceAndCashQryOrderFilter.BeforeSafeEndTime = TimeSpan.MinValue;
                priceAndCashQryOrderFilter.AfterSafeEndTime = TimeSpan.MinValue;
            }
        }

        /// <summary>
        /// chkBeforeOpenAuction.Click event
        /// Checks depending on chkBeforeOpenAuction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBeforeOpenAuction_Click(object sender, System.EventArgs e)
        {
            // Unchecking the safe-end box in code raises no Click, so the filter's safe-end times
            // are left as stored on this path.
            if (chkBeforeOpenAuction.Checked)
            {
                chkAfterSafeEndTime.Checked = false;
                chkAfterSafeEndTime.Enabled = false;
                nudBeforeSafeEndTime.Enabled = false;
                nudAfterSafeEndTime.Enabled = false;
            }
            else
            {
                chkAfterSafeEndTime.Enabled = true;
                nudBeforeSafeEndTime.Enabled = true;
                nudAfterSafeEndTime.Enabled = true;
            }

        }


        /// <summary>
        /// Gets the PriceAndCashQryOrderFilter
        /// </summary>
        private PriceAndCashQryOrderFilter GetSelectedFilter()
        {            
            // On any failure the getter shows an error status, which is logged and stays visible,
            // and returns null, so callers only test for null.
            var itemsSelected = lstRules.SelectedItems.Count;

            if (itemsSelected == 0) {
                SetStatusMsg(StatusIcon.Error, Resources.RuleNotSelected);
                return null;
            }
            if (_biExecutors == null) 
                return null;
            var dataItem = (DataItem<BiFilterExecutor>) lstRules.SelectedItem;
            var biExecutor = dataItem.Value;

            // Literal messages cover rules whose parts are missing or of another type.
            if (biExecutor.Filter == null) {
                SetStatusMsg(StatusIcon.Error, "<BiFilterExecutor.Filter is null>");
                return null;
            }
            var priceAndCashQryOrderFilter = biExecutor.Filter as PriceAndCashQryOrderFilter;
            if (priceAndCashQryOrderFilter == null) {
                SetStatusMsg(StatusIcon.Error, "<BiFilterExecutor.Filter can't be cast to PriceAndCashQryOrderFilter: " + biExecutor.Filter.GetType().Name + ">");
                return null;
            }
            return priceAndCashQryOrderFilter;
        }

        /// <summary>
        /// Gets the VoBiOrderExecutor
        /// </summary>
        private VoBiOrderExecutor GetSelectedExecutor()
        {
            // Same checks as GetSelectedFilter, applied to the rule's executor.
            var itemsSelected = lstRules.SelectedItems.Count;
            if (itemsSelected == 0) {
                SetStatusMsg(StatusIcon.Error, Resources.RuleNotSelected);
                return null;
            }
            if (_biExecutors == null) 
                return null; 
            var dataItem = (DataItem<BiFilterExecutor>) lstRules.SelectedItem;
            var biExecutor = dataItem.Value;
            if (biExecutor.Executor == null) {
                SetStatusMsg(StatusIcon.Error, "<BiFilterExecutor.Executor is null>");
                return null;
            }
            var voBiOrderExecutor = biExecutor.Executor as VoBiOrderExecutor;
            if (voBiOrderExecutor == null) {
                SetStatusMsg(StatusIcon.Error, "<BiFilterExecutor.Executor can't be cast to VoBiOrderExecutor: " + biExecutor.Executor.GetType().Name + ">");
                return null;
            }
            return voBiOrderExecutor;
        }

        /// <summary>
        /// Writes on the Log Info
        /// </summary>
        /// <param name="valueName">valueName param</param>
        /// <param name="prevValue">prevValue param</param>
        /// <param name="newValue">newValue param</param>
        private void ValueApplied(string valueName, string prevValue, string newValue)
        {
            // Each stored change is logged with old and new values. The check status then fades
            // out through tmAnimation; the StatusIcon value is the imageList index, 0 for the ok
            // image and 1 for the cancel image.
            Log.Info("BI Auto Execute - {0} changed: '{1}' > '{2}'", valueName, prevValue, newValue);
            SetStatusMsg(StatusIcon.Check, Resources.ValueApplied);
        }

        /// <summary>
        /// txtMaxCashQty.TextChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMaxCashQty_TextChanged(object sender, EventArgs e)
        {
            double maxCashQty;
            // Text that does not parse, such as an empty box, leaves the filter unchanged.
            if (!double.TryParse(txtMaxCashQty.Text, out maxCashQty)) return;
            
            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;
            
            // The 0.00001 tolerance skips writing and logging when the text re-formats to the same
            // number; a stored NaN counts as different, so the first valid number is always
            // stored.
            if (double.IsNaN(selectedFilter.MaxCashQty) || Math.Abs(maxCashQty-selectedFilter.MaxCashQty)>0.00001) {
                ValueApplied("txtMaxCashQty", selectedFilter.MaxCashQty.ToString(), maxCashQty.ToString());
                selectedFilter.MaxCashQty = maxCashQty;
            }
            
            // Error provider - cash range error
            if (selectedFilter.MaxCashQty == 0) {
                errorProvider.SetError(txtMaxCashQty, string.Format( Resources.UpperBoundFieldXMustBeGreaterThanY, lblFinancialLim.Text, txtMaxCashQty.Text));
            } else if (selectedFilter.MinCashQty > selectedFilter.MaxCashQty) {
                _errorValidator.ValidateDoubleWithName( txtMaxCashQty, txtMaxCashQty.Text, Validator.Compare.IsGreater, selectedFilter.MinCashQty, lblFinancialLim.Text);
            } else {
                errorProvider.SetError(txtMaxCashQty, null);
            }
            
        }

        /// <summary>
        /// txtMinCashQty.TextChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMinCashQty_TextChanged(object sender, EventArgs e)
        {
            double minCashQty;
            if (!double.TryParse(txtMinCashQty.Text, out minCashQty)) return;
            // Unlike the maximum handler, the status is cleared before the filter is read.
            ClearStatusMsg();

            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            if (double.IsNaN(selectedFilter.MinCashQty) || Math.Abs(minCashQty - selectedFilter.MinCashQty) > 0.00001) {
                ValueApplied("txtMinCashQty", selectedFilter.MinCashQty.ToString(), minCashQty.ToString());
                selectedFilter.MinCashQty = minCashQty;
            }

            // Error provider - cash range error
            if (selectedFilter.MaxCashQty == 0) {
                errorProvider.SetError(txtMaxCashQty, string.Format(Resources.UpperBoundFieldXMustBeGreaterThanY, lblFinancialLim.Text, txtMaxCashQty.Text));
            } else if (selectedFilter.MinCashQty > selectedFilter.MaxCashQty) {
                _errorValidator.ValidateDoubleWithName(txtMaxCashQty, txtMaxCashQty.Text, Validator.Compare.IsGreater, selectedFilter.MinCashQty, lblFinancialLim.Text);
            } else {
                errorProvider.SetError(txtMaxCashQty, null);
            }
        }

        /// <summary>
        /// chkNoPrice.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkNoPrice_CheckedChanged(object sender, EventArgs e){
            bool mustHaveNoPxPrevValue = false;

            ClearStatusMsg();
            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            // Writes only when the box differs from the filter; loading a rule whose values are
            // already shown therefore stores and logs nothing.
            if(chkNoPrice.Checked != selectedFilter.MustHaveNoPx){
                mustHaveNoPxPrevValue = selectedFilter.MustHaveNoPx;
                selectedFilter.MustHaveNoPx = chkNoPrice.Checked;
                ValueApplied("chkNoPrice", mustHaveNoPxPrevValue.ToString(), selectedFilter.MustHaveNoPx.ToString());
            }
        }

        /// <summary>
        /// chkHasPrice.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkHasPrice_CheckedChanged(object sender, EventArgs e){
            bool mustHavePxPrevValue = false;

            ClearStatusMsg();
            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            // Same compare-then-write pattern for MustHavePx.
            if(chkHasPrice.Checked != selectedFilter.MustHavePx){
                mustHavePxPrevValue = selectedFilter.MustHavePx;
                selectedFilter.MustHavePx = chkHasPrice.Checked;
                ValueApplied("chkHasPrice", mustHavePxPrevValue.ToString(), selectedFilter.MustHavePx.ToString());
            }
        }

        /// <summary>
        /// chkPxAboveMarket.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPxAboveMarket_CheckedChanged(object sender, EventArgs e){
            bool chkAboveMarketPrevValue = false;

            ClearStatusMsg();
            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            // Same compare-then-write pattern for PxAboveMarket.
            if(chkPxAboveMarket.Checked != selectedFilter.PxAboveMarket){
                chkAboveMarketPrevValue = selectedFilter.PxAboveMarket;
                selectedFilter.PxAboveMarket = chkPxAboveMarket.Checked;
                ValueApplied("chkPxAboveMarket", chkAboveMarketPrevValue.ToString(), selectedFilter.PxAboveMarket.ToString());
            }
        }

        /// <summary>
        /// chkPxBelowMarket.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPxBelowMarket_CheckedChanged(object sender, EventArgs e){
            bool chkBelowMarketPrevvalue = false;

            ClearStatusMsg();
            PriceAndCashQryOrderFilter selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            // Same compare-then-write pattern for PxBelowMarket.
            if(chkPxBelowMarket.Checked != selectedFilter.PxBelowMarket){
                chkBelowMarketPrevvalue = selectedFilter.PxBelowMarket;
                selectedFilter.PxBelowMarket = chkPxBelowMarket.Checked;
                ValueApplied("chkPxBelowMarket", chkBelowMarketPrevvalue.ToString(), selectedFilter.PxBelowMarket.ToString());
            }
        }

        /// <summary>
        /// chkBeforeOpenAuction.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBeforeOpenAuction_CheckedChanged(object sender, EventArgs e)
        {
            bool beforeOpenAuctionPrevValue = false;

            ClearStatusMsg();
            var selectedFilter = GetSelectedFilter();
            if (selectedFilter == null)
                return;
            
            // Same compare-then-write pattern for BeforeOpenAuction.
            if (chkBeforeOpenAuction.Checked != selectedFilter.BeforeOpenAuction) {
                beforeOpenAuctionPrevValue = selectedFilter.BeforeOpenAuction;
                selectedFilter.BeforeOpenAuction = chkBeforeOpenAuction.Checked;
                ValueApplied("chkBeforeOpenAuction", beforeOpenAuctionPrevValue.ToString(), selectedFilter.BeforeOpenAuction.ToString());
            }
        }

        /// <summary>
        /// nudTimeToExec.ValueChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudTimeToExec_ValueChanged(object sender, EventArgs e)
        {
            ClearStatusMsg();
            var voBiOrderExecutor = GetSelectedExecutor();
            if (voBiOrderExecutor == null) return;
            
            // The box holds seconds. Example: changing 30 to 12.5 stores
            // TimeSpan.FromSeconds(12.5) and logs '30' > '00:00:12.5000000'.
            if (voBiOrderExecutor.StartDelay.TotalSeconds == double.MinValue || nudTimeToExec.Value != (decimal)voBiOrderExecutor.StartDelay.TotalSeconds) {
                var prevStartDelay = voBiOrderExecutor.StartDelay.TotalSeconds;
                voBiOrderExecutor.StartDelay = TimeSpan.FromSeconds((double)nudTimeToExec.Value);
                ValueApplied("nudTimeToExec", prevStartDelay.ToString(), voBiOrderExecutor.StartDelay.ToString());
            }
        }

        /// <summary>
        /// nudBeforeSafeEndTime.ValueChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudBeforeSafeEndTime_ValueChanged(object sender, EventArgs e)
        {
            ClearStatusMsg();
            var selectedFilter = GetSelectedFilter();
            if (selectedFilter == null) return;

            // The box holds minutes; for example 15 is stored as TimeSpan.FromMinutes(15), logged
            // as 00:15:00.
            if (selectedFilter.BeforeSafeEndTime.TotalMinutes == double.MinValue || nudBeforeSafeEndTime.Value != (decimal) selectedFilter.BeforeSafeEndTime.TotalMinutes) {
                double prevValueNudBeforeSafeEndTime = selectedFilter.BeforeSafeEndTime.TotalMinutes;
                selectedFilter.BeforeSafeEndTime = TimeSpan.FromMinutes((double) nudBeforeSafeEndTime.Value);
                ValueApplied("nudBeforeSafeEndTime", prevValueNudBeforeSafeEndTime.ToString(), selectedFilter.BeforeSafeEndTime.ToString());
            }
        }
        /// <summary>
        /// nudAfterSafeEndTime.ValueChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudAfterSafeEndTime_ValueChanged(object sender, EventArgs e)
        {
            ClearStatusMsg();
            var selectedFilter = GetSelectedFilter();
            if (selectedFilter == null)
                return;
            // Same minute conversion as nudBeforeSafeEndTime_ValueChanged, for AfterSafeEndTime.
            if(selectedFilter.AfterSafeEndTime.TotalMinutes == double.MinValue || nudAfterSafeEndTime.Value != (decimal)selectedFilter.AfterSafeEndTime.TotalMinutes) {
                var prevValueAfterSafeEndTime = selectedFilter.AfterSafeEndTime.TotalMinutes;
                selectedFilter.AfterSafeEndTime = TimeSpan.FromMinutes( (double) nudAfterSafeEndTime.Value);                
                ValueApplied("nudAfterSafeEndTime", prevValueAfterSafeEndTime.ToString(), selectedFilter.AfterSafeEndTime.ToString());
            }
        }

        /// <summary>
        /// chkStrategyMatch.Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkStrategyMatch_Click(object sender, EventArgs e)
        {
            // Strategy match and without-tag exclude each other; checking one clears the other
            // through CheckedChanged.
            var status = chkStrategyMatch.Checked;
            if (status) {
                chkWithoutTag.Checked = !status;
            }
        }

        /// <summary>
        /// chkWithoutTag.Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkWithoutTag_Click(object sender, EventArgs e)
        {
            // Mirror of chkStrategyMatch_Click.
            var status = chkWithoutTag.Checked;
            if (status) {
                chkStrategyMatch.Checked = !status;
            }
        }

        /// <summary>
        /// chkStrategyMatch.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkStrategyMatch_CheckedChanged(object sender, EventArgs e)
        {
            bool strategyMatchPrevValue = false;

            ClearStatusMsg();
            var selectedFilter = GetSelectedFilter();
            if(selectedFilter == null) {
                return;
            }
            // Same compare-then-write pattern for MustHaveStrategyMatch.
            if(chkStrategyMatch.Checked != selectedFilter.MustHaveStrategyMatch) {
                strategyMatchPrevValue = selectedFilter.MustHaveStrategyMatch;
                selectedFilter.MustHaveStrategyMatch = chkStrategyMatch.Checked;

                ValueApplied("chkStrategyMatch",strategyMatchPrevValue.ToString(),selectedFilter.MustHaveStrategyMatch.ToString());
            }
        }

        /// <summary>
        /// chkWithoutTag.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkWithoutTag_CheckedChanged(object sender, EventArgs e)
        {
            bool withoutTagPrevValue = false;

            ClearStatusMsg();
            var selectedFilter = GetSelectedFilter();
            if(selectedFilter == null) {
                return;
            }
            // Same compare-then-write pattern for MustHaveNoTag.
            if (chkWithoutTag.Checked != selectedFilter.MustHaveNoTag) {
                withoutTagPrevValue = selectedFilter.MustHaveNoTag;
                selectedFilter.MustHaveNoTag = chkWithoutTag.Checked;

                ValueApplied("chkWithoutTag", withoutTagPrevValue.ToString(),selectedFilter.MustHaveNoTag.ToString());
            }            
        }

        /// <summary>
        /// Assigns the selected order to the rule
        /// </summary>
        /// <param name="node"></param>
        private void AssignQuickOrderToExecutor(VoQuickOrderNode node)
        {
            // Cloned so the status and FromFactory changes below, and later Apply edits, touch the
            // rule's own copy rather than the node behind the menu item.
            node = (VoQuickOrderNode) node.Clone();
            var executor = GetSelectedExecutor();
            var dataItem = (DataItem<BiFilterExecutor>) lstRules.SelectedItem;
            var biExecutor = dataItem.Value;
            if (executor == null)
                return;

            var order = node.VirtualOrder;
            // The rule's order is marked as a quick-order node.
            order.Status = VirtualOrderStatus.QuickOrderNode;

            node.FromFactory = false;
            executor.QuickOrder = node;
            // Copies the strategy name into the filter and, with auto naming on, the quick order's
            // name into the rule.
            GetQuickOrderStrategyName(biExecutor, dataItem);
            Log.Info("BI Auto Execute - QuickOrder assigned to item '{0}': '{1}'", dataItem, executor.QuickOrder);

            // Stores the rule list in the user config right after the assignment.
            Config.User.BiFilterExecutors = DirOrdDataManager.BiExecutors;
        }

        /// <summary>
        /// Asigns the values of th menu item to the rule
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QuickOrderNodeMenu_Clicked(object sender, EventArgs e) {
            // Each menu item carries its quick-order node in Tag.
            var menu = (ToolStripMenuItem) sender;
            var node = (VoQuickOrderNode) menu.Tag;
            AssignQuickOrderToExecutor(node);
            // With the preview hidden, LoadRobotOrderPreview only updates the placeholder and
            // returns.
            LoadRobotOrderPreview();
            // As in lstRules_SelectedIndexChanged, _loadedQuickOrder follows the preview only
            // while it is visible.
            if (PreviewVisible) {
                var executor = GetSelectedExecutor();
                _loadedQuickOrder = executor == null ? null : executor.QuickOrder;
            }
        }

        /// <summary>
        /// Loads the values of the order in the strategies preview
        /// </summary>
        private void LoadRobotOrderPreview()
        {
            var executor = GetSelectedExecutor();
            var node = executor.QuickOrder;
            // The placeholder is shown only while the rule has no quick order.
            flpSelectAnOrder.Visible = (node == null);
            
            if (node == null) {
                // Panel2 may have been cleared by an earlier preview, so the placeholder and apply
                // panel are added back.
                spl.Panel2.Controls.Remove(_previewFrmOrder);
                spl.Panel2.Controls.Add(flpSelectAnOrder);
                spl.Panel2.Controls.Add(pnlApply);
                return;
            }
            if (node.Id == int.MinValue) {
                return;// empty (new) robot order
            }
            if (!PreviewVisible) {
                return;
            }
            try {
                // Any earlier preview is closed before a new one is built.
                ClosePreviewFrmOrder();
                var frmOrder = OrderFormBuilder.BuildFrmOrder(node, OrderSide.Buy, _context, OrderFormBuilder.Options.ExecutePreview);
                if (frmOrder == null) {
                    return;
                }

                // Clearing Panel2 also removes the placeholder and apply panel; only pnlApply is
                // added back below.
                spl.Panel2.Controls.Clear();
                _previewFrmOrder = frmOrder;
                frmOrder.IsEditingQuickOrder = true;
                frmOrder.StartPosition = FormStartPosition.Manual;
                frmOrder.FormBorderStyle = FormBorderStyle.FixedSingle;
                frmOrder.Anchor = AnchorStyles.None;
                // TopLevel false lets the order form be hosted as a child control of Panel2.
                frmOrder.TopLevel = false;
                frmOrder.ExecuteEnabled = false;
                frmOrder.CloseEnabled = false;
                // Re-centers the preview whenever it changes size.
                frmOrder.Resize += OnRobotOrderFormResize;

                // hack
                if (frmOrder.ActiveOrderForm != null && frmOrder.ActiveOrderForm.OrderUtils != null && frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate != null) {
                    frmOrder.NewVirtualOrder();
                    frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate.OnNew();
                    frmOrder.ActiveOrderForm.OrderUtils.ForceUnrestrictedAccount = true;
                }

                spl.Panel2.Controls.Add(frmOrder);
                spl.Panel2.Controls.Add(pnlApply);
                if (frmOrder.ActiveOrderForm != null) {
                    frmOrder.ActiveOrderForm.Visible = true;
                }

                frmOrder.FocusControlsOnClick();
                OrderFormBuilder.Show(frmOrder, null);
               
                try {
                    // Baseline for the save prompt; if building fails it stays null and
                    // CheckSaveCurrentRobotOrder asks nothing.
                    _originalPreviewVo = frmOrder.BuildVirtualOrderForQuickOrders();
                } catch (Exception ex) {
                    Log.Exception("FrmBiAutoExec - Error building original preview Algorithm Order", ex);
                    // ignored
                    _originalPreviewVo = null;
                }
                // Processes pending window messages before the preview's size is read below.
                Application.DoEvents();

                // Forcing frmOrder form size so that it fits this window's desired size
                int height = frmOrder.Height + MARGIN;
                if (height < ClientSize.Height) {
                    height = ClientSize.Height;
                }
                int controlPanelWidth = spl.Panel1.Width;
                ClientSize = new Size(controlPanelWidth + frmOrder.Width + MARGIN, height);
                spl.SplitterDistance = controlPanelWidth;
                frmOrder.ForceUpdateSize();
                OnRobotOrderFormResize(frmOrder, null);

                // Apply becomes available only after a preview is hosted.
                btnApplyChanges.Enabled = true;
            } catch (Exception ex) {
                // Any failure is logged and the form stays as it is.
                Log.Exception(Log.Level.Error, "FrmBIAutoExec - Unexpected error updating quick order preview in", ex);
            }
        }

        /// <summary>
        /// Closes this._previewFrmOrder
        /// </summary>
        void ClosePreviewFrmOrder()
        {
            // Closes the form only if its window exists; the field keeps the reference.
            var frm = this._previewFrmOrder;
            if (frm != null && frm.Created) {
                frm.Close();
            }
        }

        /// <summary>
        /// Checks if the values of the selected rule have been modified
        /// Ofers the opportunity of saving the changes
        /// </summary>
        private bool CheckSaveCurrentRobotOrder()
        {
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            if (dataItem == null)
                return false;

            // Without a baseline there is nothing to compare, so no prompt and false.
            if (this._originalPreviewVo == null)
                return false;

            // Save & Reset isEditingQuickOrder flag (which is always true in this form) when done
            var node = _loadedQuickOrder;
            VirtualOrder newVo = null;
            // Asks only when the preview is visible, a node is loaded and Apply has not stored the
            // edits since.
            if (PreviewVisible && _loadedQuickOrder != null && dataItem != null && !_changesApplied) {
                newVo = this._previewFrmOrder.BuildVirtualOrderForQuickOrders();

                string stringOfDifferences = FrmQuickOrders.CompareVos(newVo, _originalPreviewVo, _previewFrmOrder.ActiveOrderForm, node);
                // A null result means no differences, so true without asking.
                if (stringOfDifferences == null) // no changes
                    return true;

                var buildMsg = string.Format(Resources.SaveChangesTo, Utils.GetStrategyName(_previewFrmOrder.Strategy)) + "?";
                var res = FrmMain.Instance.ShowMsgBox_UI(buildMsg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                Log.Trace("FrmBIAutoExec.CheckSaveCurrentPreview() - User answered '{0}' to QuickOrder save request.", res);
                if (res == DialogResult.Yes) {
                    node.VirtualOrder = newVo;
                }
                // Cleared whatever the answer, so the same preview is not offered again; No
                // returns false, Yes and no-change return true.
                _loadedQuickOrder = null;
                if (res == DialogResult.No) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// FrmBiAutoExec Resize Event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRobotOrderFormResize(object sender, EventArgs e)
        {
            var orderForm = (Control) sender;
            // Centers the preview in Panel2. Example: Panel2 400 wide and a 500-wide preview give
            // x of -50, replaced by 30.
            var loc = new Point((spl.Panel2.Width - orderForm.Width) / 2, (spl.Height-orderForm.Height)/2);
            if (loc.X < 0) loc.X = MARGIN/2;
            if (loc.Y < 0) loc.Y = MARGIN/2;
            // Scroll area is the preview size plus 50 across and plus 108 down, so the whole form
            // stays reachable.
            spl.Panel2.AutoScrollMinSize = new Size(orderForm.Width+MARGIN-10, orderForm.Height+MARGIN+BTNHEIGHT-2);
            orderForm.Location = loc;
        }

        /// <summary>
        /// btnRobotOrders.Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRobotOrders_Click(object sender, EventArgs e)
        {
            // The menu lists directional strategies; choosing one calls
            // QuickOrderNodeMenu_Clicked.
            var menu = AlgorithmOrderMenu.BuildAlgorithmMenu(QuickOrderNodeMenu_Clicked, new DictionarySet<UiStrategy>(Utils.GetDirectionalStrategies()));
            // Opens at the button's right edge.
            menu.Show(btnRobotOrders, btnRobotOrders.Width, 0);
        }

        /// <summary>
        /// btnRemove.Click event
        /// Remove selected rule item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstRules.SelectedItems.Count == 0) {
                return;
            }
            var prevIndex = lstRules.SelectedIndex;
            // Keeps a neighbour selected: removing index 1 of 3 selects the next item at 1,
            // removing the last of 3 selects index 1, and removing the only rule gives -1,
            // clearing the selection.
            if (prevIndex == lstRules.Items.Count - 1) --prevIndex;
            RemoveItem();
            lstRules.SelectedIndex = prevIndex;
        }

        /// <summary>
        /// Removes the selected item from the ListBox
        /// </summary>
        private void RemoveItem()
        {
            for (int i = 0; i < lstRules.SelectedItems.Count; i++) {
                var obj = (DataItem<BiFilterExecutor>)lstRules.SelectedItems[i];
                var biExecutor = obj.Value;
                // The executor leaves the manager list and its item leaves the ListBox, keeping
                // the two orders aligned.
                DirOrdDataManager.BiExecutors.Remove(biExecutor);
                lstRules.Items.Remove(obj);
            }
        }
        /// <summary>
        /// Enum upDown
        /// </summary>
        enum UpDown { Up = -1, Down = +1 }
        /// <summary>
        /// move items in the BI rules ListBox
        /// </summary>
        /// <param name="dir"></param>
        private void MoveItem(UpDown dir)
        {
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            var biExecutor = dataItem.Value;
            
            // The manager index is used for both lists, relying on their orders being aligned.
            int idx = DirOrdDataManager.BiExecutors.IndexOf(biExecutor);

            // A rule already at the top cannot move up, nor one at the bottom move down.
            if (idx == 0 && dir == UpDown.Up) return;
            if (idx == DirOrdDataManager.BiExecutors.Count - 1 && dir == UpDown.Down) return;
            // UpDown values are used as offsets, Up as -1 and Down as +1; for example index 2
            // moving up swaps with index 1.
            var otherBiExecutor = DirOrdDataManager.BiExecutors[idx+(int)dir];
            var otherDataItem = (DataItem<BiFilterExecutor>)lstRules.Items[idx+(int)dir];
            DirOrdDataManager.BiExecutors[idx + (int) dir] = DirOrdDataManager.BiExecutors[idx];
            DirOrdDataManager.BiExecutors[idx] = otherBiExecutor;

            // The lock keeps these list edits from running the selection handler, which would
            // reload the rule and could prompt to save; _lastIndex is updated so the next real
            // change is compared against the moved position.
            using (_selfUpdate.CreateLock()) {
                lstRules.Items[idx + (int)dir] = dataItem;
                lstRules.Items[idx] = otherDataItem;
                lstRules.SelectedItem = dataItem;
                _lastIndex = lstRules.SelectedIndex;
            }
        }

        /// <summary>
        /// btnUp.Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, EventArgs e)
        {
            // Nothing selected, nothing to move.
            if (lstRules.SelectedItems.Count == 0) {
                return;
            }
            MoveItem(UpDown.Up);
        }

        /// <summary>
        /// btnDown.Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Nothing selected, nothing to move.
            if (lstRules.SelectedItems.Count == 0) {
                return;
            }
            MoveItem(UpDown.Down);
        }
        /// <summary>
        /// chkAuto.CheckedChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAuto_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while the form sets chkAuto itself, as in the Shown handler.
            if (_selfUpdate.Locked) return;
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            if (dataItem == null) {
                SetStatusMsg(StatusIcon.Error, Resources.RuleNotSelected);
                return;
            }
            var biExecutor = dataItem.Value;
            
            // With auto naming on the name box is read-only, and turning it on copies the quick
            // order's name again.
            txtEditName.Enabled = !chkAuto.Checked;
            if (chkAuto.Checked) {
                GetQuickOrderStrategyName(biExecutor, dataItem);
            }
        }

        /// <summary>
        /// txtEditName.Leave event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEditName_Leave(object sender, EventArgs e)
        {
            // An emptied name is replaced by the next free default name when the box loses focus.
            if (string.IsNullOrEmpty(txtEditName.Text))
                txtEditName.Text = RuleWithouName();
        }
        /// <summary>
        /// txtEditName.TextChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEditName_TextChanged(object sender, EventArgs e)
        {
            var dataItem = (DataItem<BiFilterExecutor>)lstRules.SelectedItem;
            if (dataItem == null)
                return;
            var biExecutor = dataItem.Value;
            
            // Locked so re-assigning the list item does not run the selection handler; names are
            // written only while auto naming is off.
            using (_selfUpdate.CreateLock()) {
                if (!chkAuto.Checked) {
                    biExecutor.Name = txtEditName.Text;
                    dataItem.Description = biExecutor.Name;
                    var idx = lstRules.Items.IndexOf(dataItem);
                    lstRules.Items[idx] = dataItem;
                }
            }
        }

        /// <summary>
        /// Inserts a default name for an item of the BI rules ListBox
        /// </summary>
        /// <returns></returns>
        private string RuleWithouName()
        {
            string nameRule = "";
            int ruleNumber = 1;
            // Finds the lowest number whose formatted name no item uses. Example: with
            // descriptions for 1 and 3, number 1 matches, becomes 2 and the scan restarts; nothing
            // matches 2, so the name for 2 is returned.
            for (int i = 0; i < lstRules.Items.Count; i++) {
                var dataItem = (DataItem<BiFilterExecutor>)lstRules.Items[i];
                var ruleName = string.Format(Resources.Rule, ruleNumber);
                if (dataItem.Description == ruleName) {
                    ruleNumber++;
                    // -1 because the loop's increment brings the scan back to index 0.
                    i = -1; // restart from the first item
                } else {
                    continue;
                }
            }
            nameRule = string.Format(Resources.Rule, ruleNumber);
            return nameRule;
        }
    }
    #endregion
}
