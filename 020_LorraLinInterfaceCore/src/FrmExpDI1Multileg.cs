/*
 * Implements the order ticket for the ExpDI1 multileg strategy. The constructor connects the
 * controls to two validators, a TimeUpdate helper and an OrderFormUtils helper. ImportVirtualOrder
 * copies a VirtualOrder into the controls, and BuildVirtualOrder reads the controls back into a
 * new VirtualOrder. SetVirtualOrderLoaded locks the legs and client of an existing order, and
 * BuildVirtualOrder later uses that order as its starting point. The ParentFrmOrder setter must
 * run before the Load event, because InitHelp, CreateNavigator and BuildVirtualOrder all read
 * ParentFrmOrder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
    partial class FrmExpDI1Multileg : FrmStrategyBase, IOrderForm
    {
        /// <summary>
        /// Set only by SetVirtualOrderLoaded. When it is non-null, BuildVirtualOrder starts from
        /// new VirtualOrder(_loadedVirtualOrder) and clears its leg lists so the form can refill
        /// them.
        /// </summary>
        VirtualOrder _loadedVirtualOrder;
        /// <summary>
        /// Owns the start, end and suspend time pickers. The same instance goes to _utils.Init, so
        /// both helpers work with one time state.
        /// </summary>
        TimeUpdate _timeUpdate;
        /// <summary>
        /// ucSymbolList_Resize raises this signal, and its callback is UpdateFormSize, so the form
        /// height follows the leg list.
        /// </summary>
        UiSignal _updateFormSize;

        /// <summary>
        /// InitializeComponent must run first because every later line uses the designer controls.
        /// The validators are built before _timeUpdate and _utils because both helpers receive
        /// them.
        /// </summary>
        public FrmExpDI1Multileg(IRegistry context) : base(context)
        {
            InitializeComponent();
            // Validating handlers still run, but a cancelled validation does not keep focus in the
            // control.
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            // Errors and warnings go through separate ErrorProviders; warningProvider uses its own
            // icon taken from the form resources.
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _errorValidator.FormatProvider = im.Get<IFormatProvider>();
            _warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
            _warningValidator.FormatProvider = im.Get<IFormatProvider>();
            _timeUpdate = new TimeUpdate(im);
            _timeUpdate.Validator = _errorValidator;
            _timeUpdate.DtpEndTime = dtpEndTime;
            _timeUpdate.DtpStartTime = dtpStartTime;
            _timeUpdate.DtpSuspendTime = dtpSuspendTime;
            _timeUpdate.ErrorProvider = errorProvider;
            _timeUpdate.TimeSource = im.Get<ITimeSource>();
            _timeUpdate.SetLblStartTime(lblStartTime, false);
            _timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
            _timeUpdate.SetChkUntilEndOfDay(chkEndTime, true, true);
            // Runs after all pickers, the label and both checkboxes are assigned, so the first
            // update sees every control.
            _timeUpdate.Update();
            _utils = new OrderFormUtils();
            _utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
            _utils.WarningProvider = warningProvider;
            _utils.WarningValidator = _warningValidator;
            OrderUtils = _utils;

            // The utils helper configures the client, coefficient and close-interval controls and
            // registers them with its validation.
            _utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
            _utils.ConfigurePriceCtrl(txtCoef);
            _utils.ConfigurePriceCtrl(txtCoef2);
            _utils.ConfigurePriceCtrl(txtSpreadCloseInterval);

            _utils.AddValidatedControl(txtSpreadCloseInterval);
            _utils.AddValidatedControl(txtCoef);
            _utils.AddValidatedControl(txtCoef2);
            _utils.AddValidatedControl(cmbClient);
            _utils.AddValidatedControl(ucSymbolList);

            _updateFormSize = new UiSignal(this, "FrmExpDI1Multileg._updateFormSize");
            _updateFormSize.Callback += UpdateFormSize;
            // The ticket opens with three leg rows. The designer enables AutomaticExtraLeg on this
            // list.
            ucSymbolList.NumLegs = 3;
        }

        /// <summary>
        /// Counts effective legs. NumLegs can be larger, since it may include the trailing
        /// automatic extra leg.
        /// </summary>
        public override int NumValidLegs
        {
            get { return ucSymbolList.NumEffectiveLegs; }
        }

        /// <summary>
        /// Runs the leg validation first so errorProvider holds current errors. It stops at the
        /// first enabled symbol box that has an error and returns text such as "&lt;Line_Table&gt;
        /// #2: &lt;Symbol&gt;: &lt;error&gt;. " for index 1; only when no leg fails does it defer
        /// to the base checks.
        /// </summary>
        public override string ValidateFields()
        {
            ucSymbolList.ValidateControls();
            StringBuilder sb = new StringBuilder();
            bool success = true;
            for (int i = 0; i < ucSymbolList.NumLegs; ++i)
            {
                UcSymbolList.LegControls leg = ucSymbolList.Legs[i];
                // Disabled symbol boxes, such as those of a loaded order, are skipped even when
                // they carry an error.
                if (leg.cmbSymbol.Enabled && !string.IsNullOrEmpty(errorProvider.GetError(leg.cmbSymbol)))
                {
                    // The index is shown one-based, so Legs[0] is reported as #1.
                    sb.AppendFormat(Properties.Resources.Line_Table + " #{0}: ", i + 1);
                    if (!string.IsNullOrEmpty(errorProvider.GetError(leg.cmbSymbol)))
                        sb.AppendFormat("{0}: {1}. ", Properties.Resources.Symbol,
                            errorProvider.GetError(leg.cmbSymbol));
                    
                    success = false;
                    break;
                }
            }
            if (sb.Length > 0)
            {
                Log.Error("There are errors in ExpDi1Multileg ticket: {0}", sb);
            }
            if (success == false)
                return sb.ToString();

            return base.ValidateFields();
        }

        void IOrderForm.TicketClosed()
        {
        }

        /// <summary>
        /// Always returns false, whatever control name is passed.
        /// </summary>
        bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
        {
            return false;
        }

        /// <summary>
        /// The value is not stored; any strategy other than ExpDI1MultiLeg is only logged.
        /// </summary>
        UiStrategy IOrderForm.Strategy
        {
            set
            {
                if (value != UiStrategy.ExpDI1MultiLeg)
                {
                    Log.Error("Invalid Strategy '{0}' to Exp DI1 Multileg Ticket", value);
                }
            }
        }

        void IOrderForm.UpdateForm()
        {
        }

        public override void SetVirtualOrderLoadedBeforeImport(VirtualOrder vo)
        {
        }

        /// <summary>
        /// The getter reads only the first NumEffectiveLegs rows, trims each symbol and drops
        /// blanks, so list positions can differ from leg indexes.
        /// </summary>
        public IEnumerable<string> Symbols
        {
            get
            {
                List<string> ret = new List<string>(ucSymbolList.NumEffectiveLegs);
                for (int i = 0; i < ucSymbolList.NumEffectiveLegs; ++i)
                {
                    string symbol = ucSymbolList.Legs[i].cmbSymbol.Text.Trim();
                    if (string.IsNullOrEmpty(symbol) == false)
                        ret.Add(symbol);
                }
                return ret;
            }
        	// Grows NumLegs as needed and never shrinks it; rows past the last given symbol keep
        	// their text. With 2 legs and 4 symbols, NumLegs becomes 3 at i=2 and 4 at i=3.
        	set
            {
                int i = 0;
                foreach (var symbol in value)
                {
                    if (ucSymbolList.NumLegs <= i)
                        ucSymbolList.NumLegs = i + 1;
                    ucSymbolList.Legs[i].cmbSymbol.Text = symbol;
                    ++i;
                }
            }
        }

        /// <summary>
        /// The getter walks every row in Legs, including any extra leg, not just the effective
        /// ones.
        /// </summary>
        List<SymbolType> IOrderForm.SymbolTypes
        {
            get
            {
                var ret = new List<SymbolType>(ucSymbolList.NumLegs);
                foreach (var leg in ucSymbolList.Legs)
                    ret.Add(leg.cmbSymbol.SymbolType);
                return ret;
            }
            // Grows the list to fit, then writes a type only where it differs from the current
            // one.
            set
            {
                if (ucSymbolList.NumLegs < value.Count)
                    ucSymbolList.NumLegs = value.Count;
                int i = 0;
                foreach (var leg in ucSymbolList.Legs)
                {
                    if (value.Count <= i)
                        break;
                    var type = leg.cmbSymbol.SymbolType;
                    if (type != value[i])
                        leg.cmbSymbol.SymbolType = value[i];
                    i++;
                }
                // With 2 types and 3 rows, the third row is left over; if its type is Unknown it
                // defaults to BmfFut. An empty list never triggers this default.
                if (ucSymbolList.AutomaticExtraLeg && value.Count < ucSymbolList.NumLegs)
                {
                    var leg = ucSymbolList.Legs[ucSymbolList.Legs.Count - 1];
                    if (leg.cmbSymbol.SymbolType == SymbolType.Unknown && value.Count != 0)
                        leg.cmbSymbol.SymbolType = SymbolType.BmfFut;
                }
            }
        }

        double IOrderForm.PriceLimit
        {
            set { }
        }

	    /// <summary>
	    /// The same string fills both account arguments, which ImportVirtualOrder fills with the
	    /// BVSP and BMF accounts.
	    /// </summary>
	    string IOrderForm.ClientAccount
	    {
	        set { cmbClient.SetClient(value, value, "IOrderForm.ClientAccount"); }
	    }

        bool IOrderForm.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool IOrderForm.AllowResizing
        {
            get { return true; }
        }

        bool IOrderForm.Proclaim
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Grants access only when the permission set holds the ExpDI1 multileg key.
        /// </summary>
        public override bool HasPermission
        {
            get
            {
                PermissionSet ps = im.Get<PermissionSet>();
                if (ps.Has("Robot.Strategy.Spread.Multileg.ExpDI1"))
                    return true;
                else
                    return false;
            }
        }

        public static bool Handles(UiStrategy strategy)
        {
            return strategy == UiStrategy.ExpDI1MultiLeg;
        }

        /// <summary>
        /// Forwards to the static check so both entry points accept exactly
        /// UiStrategy.ExpDI1MultiLeg.
        /// </summary>
        bool IOrderForm.Handles(UiStrategy strategy)
        {
            return Handles(strategy);
        }

        public void SetQuantity(int legIndex, double qty)
        {
        }

        /// <summary>
        /// The base setter runs first because the later lines read ParentFrmOrder back. The value
        /// must be non-null, since OnlineHelp is read from it, and the navigator is built here
        /// because it needs the parent form.
        /// </summary>
        public override FrmOrder ParentFrmOrder
        {
            set
            {
                base.ParentFrmOrder = value;
                _utils.ParentFrmOrder = value;
                ucSymbolList.Init(_utils, ParentFrmOrder.OnlineHelp);
                _timeUpdate.OnlineHelp = value.OnlineHelp;
                CreateNavigator();
            }
        }

        public List<string> GetMultiEditColumnDefault()
        {
            return null;
        }

        /// <summary>
        /// Held for the whole of ImportVirtualOrder. CreateSelfUpdateLock hands out the same lock,
        /// and disposing the returned object releases it.
        /// </summary>
        BoolLock _selfUpdate = new BoolLock();
        /// <summary>
        /// Starts as true; BuildVirtualOrder exports the suspend time only while this is set.
        /// </summary>
        bool _suspendTimeVisible = true;

        public IDisposable CreateSelfUpdateLock()
        {
            return _selfUpdate.CreateLock();
        }

        /// <summary>
        /// Resets the time controls, runs the utils reset between two scheduled symbol updates,
        /// then resizes the list and refreshes the work-day controls.
        /// </summary>
        void IOrderForm.NewVirtualOrder()
        {
            _timeUpdate.OnNew();
            ucSymbolList.ScheduleUpdateSymbols();
            ucSymbolList.ScrollDownOnNewLine = true;
            _utils.NewVirtualOrder();
            ucSymbolList.UpdateSize();
            ucSymbolList.ScheduleUpdateSymbols();
            ucSymbolList.UpdateAllWorkDaysControls();
        }

        /// <summary>
        /// Disables symbol editing, leg removal, the extra leg and the client choice, so a loaded
        /// order keeps its legs and account. The start time is no longer taken from the current
        /// time.
        /// </summary>
        public override void SetVirtualOrderLoaded(VirtualOrder vo)
        {
            ucSymbolList.AutomaticExtraLeg = false;
            ucSymbolList.SymbolsEnabled = false;
            ucSymbolList.RemoveLegVisible = false;
            bool ordersExecuted = DataManager.GetRealOrdersExecuted(vo);
            lblClient.Enabled = false;
            cmbClient.Enabled = false;
            _loadedVirtualOrder = vo;
            chkUseExecutionStartTime.Checked = false;

            DateTime now = im.Get<ITimeSource>().GetCurrentDateTime();

            // cálculo do workdays automático 
            if (ucSymbolList.WorkDaysVisible)
            {
                // This starts as false because the enclosing branch requires WorkDaysVisible.
                bool usePreviousValue = !ucSymbolList.WorkDaysVisible;
                // Compares each effective leg's stored work days with the automatic value for now.
                // At the first mismatch (auto 45, stored 44) it switches the list to manual work
                // days and stops, so imported values are not recalculated.
                for (int i = 0; i < ucSymbolList.NumEffectiveLegs; ++i)
                {
                    var leg = ucSymbolList.Legs[i];
                    var workDays = _utils.CalcAutoWorkDays(leg.cmbSymbol.Text, now);
                    if (!usePreviousValue && workDays != leg.nudWorkDays.Value)
                    {
                        ucSymbolList.ManualWorkDays = true;
                        usePreviousValue = true;
                    }
                    if (usePreviousValue)
                        break;
                }        
            }
        }

        /// <summary>
        /// Does nothing unless the EditedFields flag is set. Both self-update locks are held
        /// throughout, so the form and the symbol list can tell these changes come from code.
        /// </summary>
        void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
        {
            if ((options & ImportOptions.EditedFields) == 0)
                return;
            Stopwatch timer = Stopwatch.StartNew();
            IFormatProvider format = im.Get<IFormatProvider>();
            Exception importWorkDaysException = null;
            using (_selfUpdate.CreateLock())
            using (ucSymbolList.SelfUpdate.CreateLock())
            {
                // Legs end at the "_RESULT" marker: for [A, B, _RESULT] legCount is 2. Without the
                // marker, every symbol counts.
                int legCount = vo.Symbols.IndexOf("_RESULT");
                if (legCount == -1)
                    legCount = vo.Symbols.Count;
                    
                // A last symbol that DataManager cannot resolve is not counted as a leg.
                if (legCount != 0 && DataManager.GetInfo(vo.Symbols[legCount - 1]) == null)
                    legCount--;
                // Sizing uses whichever is longer, the symbols or the work days. Only two or more
                // legs resize the list, and outside Updating edits one blank row is added, so 2
                // legs give NumLegs 3.
                int neededLegs = Utils.Max(legCount, vo.WorkDays.Count);
                if (neededLegs >= 2)
                {
                    if (ParentFrmOrder != null && ParentFrmOrder.EditType != FrmOrder.EditTypes.Updating)
                        ++neededLegs; // só é relevante quando for Normal 
                    ucSymbolList.NumLegs = neededLegs;
                }
                neededLegs = ucSymbolList.NumLegs;
                // Fills every current row, not only the imported ones, so price controls are
                // refreshed even for rows without a new symbol.
                for (int i = 0; i < neededLegs; ++i)
                {
                    var leg = ucSymbolList.Legs[i];
                    if (vo.Symbols.Count > i)
                    {
                        string symbol = vo.Symbols[i];
                        if (symbol != "_RESULT")
                            leg.cmbSymbol.Text = symbol;
                    }
                    _utils.UpdatePriceControlsFromSymbol(ucSymbolList.Legs[i].cmbSymbol);
                }
                // A failure while writing work days is held and rethrown at the end, so the
                // remaining fields are still imported.
                try
                {
                    for (int i = 0; i < vo.WorkDays.Count; i++)
                    {
                        if (ucSymbolList.Legs.Count > i)
                        {
                            var leg = ucSymbolList.Legs[i];
                            leg.nudWorkDays.Text = vo.WorkDays[i].ToString("N0");
                        }
                    }
                    if (vo.WorkDays.Count > 0)
                        ucSymbolList.WorkDaysVisible = true;
                }
                catch (Exception ex)
                {
                    importWorkDaysException = ex;
                }
                chkIgnoreTunnel.Checked = vo.IgnoreTunnel;
                // A true value reveals the option; nothing here hides it again.
                if (vo.IgnoreTunnel == true)
                    flpIgnoreTunnel.Visible = true;
                // A value of 0 means no interval, and the text box is left as it was.
                if (vo.SpreadCloseInterval != 0)
                    txtSpreadCloseInterval.Text = vo.SpreadCloseInterval.ToString("N0", format);
                _timeUpdate.Import(vo);

                // Coef (Diferença)
                double diff = vo.DifferenceTol;
                // double.MinValue marks an unset difference; otherwise it is written with two
                // decimals, so 1.5 shows as 1.50.
                if (diff != double.MinValue)
                    txtCoef.Text = diff.ToString("N2", format);
                // Coef2 (Tolerancia Agressiva)
                if (double.IsNaN(vo.DifferenceTol2) == false)
                    txtCoef2.Text = vo.DifferenceTol2.ToString(format);
                // The account list is refreshed before SetClient so the imported accounts can be
                // found. Nothing is done when both accounts are empty.
                if (!string.IsNullOrEmpty(vo.BVSPAccount) || !string.IsNullOrEmpty(vo.BMFAccount))
                {
                    _utils.UpdateClientAccounts();
                    cmbClient.ForceUpdateList();
                    cmbClient.SetClient(vo.BVSPAccount, vo.BMFAccount, Properties.Resources.ImportVirtualOrder);
                }
                chkExecOnlyOnPrice.Checked = vo.ExecOnlyOnPrice;

                // The end time is checked only after _timeUpdate.Import has set all pickers; the
                // leg count is updated last, once all symbols are in place.
                _utils.TimeUpdate.ValidateEndTime(true);
                ucSymbolList.UpdateNumLegs();

                Log.Trace("FrmExpDI1Multileg.ImportVirtualOrder() - executed in {0} ms", timer.ElapsedMilliseconds);
                // Rethrown inside the using blocks, so both locks are released as the exception
                // leaves.
                if (importWorkDaysException != null)
                    throw importWorkDaysException;
            }
        }

        /// <summary>
        /// Starts from the loaded order when there is one, so fields this form does not show come
        /// from it. Symbols, work days and rollover legs are rebuilt from the controls.
        /// </summary>
        VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
        {
            VirtualOrder vo;
            if (_loadedVirtualOrder != null)
            {
                vo = new VirtualOrder(_loadedVirtualOrder);
                vo.Symbols.Clear();
                vo.WorkDays.Clear();
                vo.LegSymbols.Clear();
                vo.LegSides.Clear();
            }
            else
                vo = new VirtualOrder();

            bool exportWorkDays = ucSymbolList.WorkDaysVisible;

            vo.OrderSide = ParentFrmOrder.OrderSide;
            vo.TargetStrategy = StrategyAlgorithm.ExpDI1MultiLeg;
            if (ucSymbolList.Enabled)
            {
                for (int i = 0; i < ucSymbolList.NumEffectiveLegs; ++i)
                {
                    var leg = ucSymbolList.Legs[i];
                    vo.Symbols.Add(leg.cmbSymbol.Text);
                    // Rollover legs for each symbol are appended right after it, keeping them next
                    // to their source symbol.
                    _utils.AddRolloverLegs(leg.cmbSymbol.Text, ParentFrmOrder.OrderSide, ref vo);
                    // Work days are exported only when their column is visible and
                    // SuppressAutoFields is not set.
                    if (exportWorkDays && (options & ExportOptions.SuppressAutoFields) == 0)
                        vo.WorkDays.Add((int)(leg.nudWorkDays.Value));
                }
                // Quick orders also send the automatic extra row when it holds a real symbol other
                // than SYMBOL_NULL. Its quantity is added whenever its text is non-blank, even
                // without a symbol.
                if ((options & ExportOptions.QuickOrderFields) != 0 && ucSymbolList.AutomaticExtraLeg)
                {
                    var leg = ucSymbolList.Legs[ucSymbolList.NumLegs - 1];
                    string symbol = leg.cmbSymbol.Text.Trim();
                    if (symbol.Length != 0 && !string.Equals(symbol, UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase))
                    {
                        vo.Symbols.Add(leg.cmbSymbol.Text);
                        _utils.AddRolloverLegs(leg.cmbSymbol.Text, ParentFrmOrder.OrderSide, ref vo);
                    }
                    if (leg.nudQty.Text.Trim().Length != 0)
                        vo.OrderQtys.Add(_utils.ParseLongOrDefault(leg.nudQty.Text, 0));
                }
            }
            // While the option is hidden, IgnoreTunnel keeps the value the order started with.
            if (flpIgnoreTunnel.Visible == true)
                vo.IgnoreTunnel = chkIgnoreTunnel.Checked;
            vo.StartTime = dtpStartTime.Value;
            vo.Endtime = dtpEndTime.Value;
            if (_suspendTimeVisible)
            {
                // A suspend time of exactly midnight (zero ticks of time of day) counts as no
                // suspend time.
                if (dtpSuspendTime.Value.TimeOfDay.Ticks != 0)
                    vo.SuspendTime = dtpSuspendTime.Value;
            }
            vo.EndDayTime = _timeUpdate.EndDayTime;
            // Blank text leaves the order's value untouched; text that does not parse gives 0.
            if (txtSpreadCloseInterval.Text.Trim().Length != 0)
                vo.SpreadCloseInterval = _utils.ParseIntOrDefault(txtSpreadCloseInterval.Text, 0);
            if (txtCoef.Text != null && txtCoef.Text.Trim().Length != 0)
                vo.DifferenceTol = _utils.ParseDouble(txtCoef.Text, 0);
            // A failed parse yields NaN, the same value ImportVirtualOrder treats as unset.
            if (txtCoef2.Enabled)
                vo.DifferenceTol2 = _utils.ParseDouble(txtCoef2.Text, double.NaN);
            // ExecOnlyOnPrice is sent only to servers reporting protocol version 103 or higher.
            if (ClientManager.RobotClient.ProtocolVersion >= 103)
                vo.ExecOnlyOnPrice = chkExecOnlyOnPrice.Checked;
            // When the combo is disabled, as for a loaded order, the accounts come from the copied
            // order.
            if (cmbClient.Enabled)
                _utils.GetClientAccount(cmbClient, ref vo);
            return vo;
        }

        /// <summary>
        /// InitControlNames must run before InitHelp, because InitHelp reads label texts it sets.
        /// InitHelp also needs ParentFrmOrder to be assigned already.
        /// </summary>
        private void FrmExpDI1Multileg_Load(object sender, EventArgs e)
        {
            InitControlNames();
            InitHelp();
            CheckToggleOnClick.Assign(chkExecOnlyOnPrice, lblExecOnlyOnPrice);
            CheckToggleOnClick.Assign(chkIgnoreTunnel, lblIgnoreTunnel);
        }

        /// <summary>
        /// Replaces the designer's "# ..." placeholder texts with localized resources; the
        /// coefficient label receives the max-exposure title.
        /// </summary>
        void InitControlNames()
        {
            lblStartTime.Text = Properties.Resources.StartTimeTitle;
            lblSuspendTime.Text = Properties.Resources.SuspendTimeTitle;
            chkEndTime.Text = Properties.Resources.EndTimeTitle;
            lblAboutStrategy.Text = string.Format(Properties.Resources.AboutTheStrategyX, Utils.GetStrategyName(UiStrategy.ExpDI1MultiLeg));
            lblCoef2.Text = Properties.Resources.AggressiveTolerance;
            lblCoef.Text = Properties.Resources.MaxExposureTitle;
            lblClient.Text = Properties.Resources.Client;
            lblSpreadCloseInterval.Text = Properties.Resources.SpreadCloseIntervalTitle16;
            lblIgnoreTunnel.Text = Properties.Resources.IgnoreTunnelTitle;
            lblExecOnlyOnPrice.Text = Properties.Resources.ExecOnlyOnPriceTitle;
            chkUseExecutionStartTime.Text = Properties.Resources.UseAutomaticStartTimeTitle;
        }

        void InitHelp()
        {
            UcOnlineHelp help = ParentFrmOrder.OnlineHelp;
            pnlAboutStrategy.Enabled = true;
            help.SetHelpText(lblAboutStrategy, "");
            help.SetHelpText(txtSpreadCloseInterval, lblSpreadCloseInterval.Text, Properties.Resources.SpreadCloseIntervalHelp, OnlineHelpTexts.Optional);
            help.SetRelatedControl(txtSpreadCloseInterval, lblSpreadCloseInterval);
            help.SetHelpText(txtCoef, Properties.Resources.MaxExposureTitle, Properties.Resources.MultilegDifference, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(txtCoef, lblCoef);
            help.SetHelpText(txtCoef2, lblCoef2.Text, Properties.Resources.StiffSpreadToleranceHelp, OnlineHelpTexts.Mandatory);
            help.SetRelatedControl(txtCoef2, lblCoef2);
            help.SetHelpText(cmbClient, OnlineHelpTexts.ClientAccount);
            help.SetRelatedControl(cmbClient, lblClient);
            help.SetHelpText(chkIgnoreTunnel, OnlineHelpTexts.IgnoreTunnel);
            help.SetHelpText(chkExecOnlyOnPrice, OnlineHelpTexts.ExecOnlyOnPrice);
        }

        /// <summary>
        /// Lists the controls in keyboard order, ending with the parent's strategy control, and
        /// hands the result to the symbol list.
        /// </summary>
        void CreateNavigator()
        {
            AutoKeyboardNavigator navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = ControlUtils.GetTopLevelForm(ParentFrmOrder);
            navigator.AddControl(cmbClient);
            navigator.AddControl(txtSpreadCloseInterval);
            navigator.AddControl(txtCoef);
            navigator.AddControl(txtCoef2);
            navigator.AddControl(dtpStartTime);
            navigator.AddControl(dtpEndTime);
            navigator.AddControl(chkUseExecutionStartTime);
            navigator.AddControl(ParentFrmOrder.StrategyControl);
            ucSymbolList.Navigator = navigator;
        }

        private void txtCoef_TextChanged(object sender, EventArgs e)
        {
        }

        private void cmbClient_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The designer attaches this to both coefficient boxes, and it checks txtCoef whichever
        /// raised the event. When the parent disables "Coefficient", any error is cleared instead
        /// of validated.
        /// </summary>
        private void txtCoef_Validating(object sender, CancelEventArgs e)
        {
            if (ParentFrmOrder != null && ParentFrmOrder.DisabledControls.ContainsKey("Coefficient"))
            {
                _errorValidator.ValidateSuccess(txtCoef);
                return;
            }
            _errorValidator.ValidateDoubleWithName(txtCoef, txtCoef.Text, lblCoef.Text);
        }

        /// <summary>
        /// When ValidateEmpty returns true the check ends there; otherwise the text must be an
        /// integer of at least 0, so "30" passes and "-5" fails.
        /// </summary>
        private void txtSpreadCloseInterval_Validating(object sender, CancelEventArgs e)
        {
            if (ErrorValidator.ValidateEmpty(txtSpreadCloseInterval))
                return;
            ErrorValidator.ValidateInt(txtSpreadCloseInterval, Validator.Compare.IsGreaterOrEqual, 0);
        }

        private void OnSymbolControlLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A failed block-asset check cancels validation for the leg's symbol; focus can still move
        /// because of the AutoValidate mode.
        /// </summary>
        private void OnSymbolControlValidating(object sender, CancelEventArgs e)
        {
            UcSymbolList.LegControls leg = ucSymbolList.GetLeg(sender);
            bool allowed = _utils.CheckBlockAssetPermission("Robot.Strategy.Spread.MultiLeg", leg.cmbSymbol);
            if (!allowed)
                e.Cancel = true;
        }

        /// <summary>
        /// Work days apply only to futures, future options and forwards. Symbols with no info leave
        /// the box in its current state.
        /// </summary>
        private void OnSymbolControlTextChanged(object sender, EventArgs e)
        {
            UcSymbolList.LegControls leg = ucSymbolList.GetLeg(sender);
            if (leg == null)
                return;
            StockInfo info = DataManager.GetInfo(leg.Symbol);
            if (info != null)
            {
                MarketSegmentEF segment = info.MarketSegment;
                bool hasWorkDays = segment == MarketSegmentEF.Futures
                    || segment == MarketSegmentEF.FutureOptions
                    || segment == MarketSegmentEF.Forward;
                leg.nudWorkDays.Enabled = hasWorkDays;
            }
        }

        /// <summary>
        /// Sizes the form to whichever ends lower, the leg list or the about panel, plus 16 pixels:
        /// a list bottom of 300 against the panel's 249 gives 316.
        /// </summary>
        public override void UpdateFormSize()
        {
            Height = Math.Max(ucSymbolList.Bottom, pnlAboutStrategy.Bottom) + 16;
        }

        private void ucSymbolList_Resize(object sender, EventArgs e)
        {
            _updateFormSize.Signal();
        }
    }
}
