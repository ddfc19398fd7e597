/*
 * Shows the ticket preferences and writes each change straight to `Config.User` (one option to
 * `Config.Application`) from its control's event handler, with no separate save step. The
 * constructor runs `InitializeComponent` and then `LoadData`, which copies the stored settings
 * into the controls while `_selfUpdate` is set. Handlers that test the flag skip their write
 * during that load; the others write back the value just loaded. The symbol-type check boxes are
 * built at run time, and the full hidden-type list is rebuilt on each click. A host reaches the
 * settings through `SingleControl`, which hands out `pnlMain`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using static LorraLin.Interface.Core.Utils;

namespace LorraLin.Interface.Core
{
    public partial class FrmConfigTicket : Form, ISingleControlContainer
    {
        /// <summary>
        /// True while `LoadData` fills the controls, so guarded handlers do not write back or react
        /// to programmatic changes; it is cleared partway through `LoadData`.
        /// </summary>
        private bool _selfUpdate;
        /// <summary>
        /// Registry supplying the `IFormatProvider` used to format and parse numbers and the
        /// `PermissionSet` checked for issuer options.
        /// </summary>
        private IWriteableRegistry _context;

        /// <summary>
        /// Construtor de FrmConfigTicket
        /// </summary>
        public FrmConfigTicket(IWriteableRegistry context)
        {
            // Controls must exist before `LoadData` assigns to them, and `_context` must be set
            // before `LoadData` reads the culture and permissions from it.
            InitializeComponent();
            _context = context;
            LoadData();
        }

        /// <summary>
        /// Empty; the form needs no extra setup beyond the constructor.
        /// </summary>
        public void Create()
        {
        }

        public Control SingleControl
        {
            // Returns the panel holding every setting rather than the form, so a host can place
            // the panel inside its own window.
            get { return pnlMain; }
        }

        /// <summary>
        /// Carrega os dados existentes
        /// </summary>
        private void LoadData()
        {
            // Lets the form scroll vertically when the settings do not fit.
            VScroll = true;
            // From here until the flag is cleared, guarded handlers ignore the control changes
            // made below.
            _selfUpdate = true;
            IFormatProvider culture = _context.Get<IFormatProvider>();
            PermissionSet perms = _context.Get<PermissionSet>();

            // Builds the symbol-type check boxes first, ticking every type not in the hidden set.
            UpdateSymbolTypes(Config.User.HideSecurityTypesSet);
            lblBuyTicketBorder.BackColor = Config.User.TicketBuyBorder;
            lblBuyTicketBackground.BackColor = Config.User.TicketBuyBackground;
            lblSellTicketBorder.BackColor = Config.User.TicketSellBorder;
            lblSellTicketBackground.BackColor = Config.User.TicketSellBackground;
            lblSpreadTicketBorder.BackColor = Config.User.TicketSpreadBorder;
            lblSpreadTicketBackground.BackColor = Config.User.TicketSpreadBackground;
            chkPreventStrategyAutoChange.Checked = Config.User.PreventStrategyAutoChange;
            chkAutoUpdatePreview.Checked = Config.User.AutoUpdatePreview;
            chkBlankOnBehalfOfTraderIdOnNewTickets.Checked = Config.User.BlankOnBehalfOfTraderIdOnNewTickets;
            chkRealOrderUseRemainingQty.Checked = Config.User.RealOrderUseRemainingQty;
            chkResetOrderDefaultOnVirtualOrderLoad.Checked = Config.User.ResetOrderDefaultOnVirtualOrderLoad;
            chkCreateNewRobotOrderSuspended.Checked = Config.User.CreateNewRobotOrderSuspended;
            // Numbers are written with the context culture, so the text matches what that
            // culture's users type.
            txtDefaultRoundLot.Text = Config.User.DefaultRoundLot.ToString(culture);
            chkMakeCommoditiesLongMinusShort.Checked = Config.User.MakeCommoditiesLongMinusShortEnabled;
            txtMakeCommoditiesLongMinusShort.Text = Config.User.MakeCommoditiesLongMinusShortNames;
            chkMakeAllBmfLongMinusShort.Checked = Config.User.MakeAllBmfLongMinusShortEnabled;
            chkBlockNewOrderIfAnySymbolIsUnknown.Checked = Config.User.BlockNewOrderIfAnySymbolIsUnknown;
            // The designer limits this control to 1 to 1000000, and `NumericUpDown` throws if the
            // stored value falls outside that range.
            nudSkipFrcMonthNumDays.Value = Config.User.SkipFrcMonthNumDays;
            chkAlertOfModuleErrorsOnTicketDisplay.Checked = Config.User.AlertOfModuleErrorsOnTicketDisplay;
            chkTicketShowValidationErrorOnMsgBox.Checked = Config.User.TicketShowValidationErrorOnMsgBox;
            chkAllowCmbClientEditForRestrictedUsers.Checked = Config.User.AllowCmbClientEditForRestrictedUsers;
            chkAllRobotTicketsAsTopMost.Checked = Config.User.AllRobotTicketsAsTopMost;
            chkWarnIfBestOfferPxMoreConservativeThanSniperPx.Checked = Config.User.WarnIfBestOfferPxMoreConservativeThanSniperPx;
            chkRequestHighFreqyHeartbeats.Checked = Config.User.RequestHighFreqyHeartbeats;
            // This one option comes from the application-wide config rather than the user config.
            chkSuppressUsernameFromTitle.Checked = Config.Application.SuppressUsernameFromTitle;
            chkSuppressUsernameFromTickets.Checked = Config.User.SuppressUsernameFromTickets;
            chkDisableSymbolLists.Checked = Config.User.DisableSymbolLists;
            chkListAllIssuers.Checked = Config.User.ListAllIssuers;
            chkListIssuersOnPartialAccountMatch.Checked = Config.User.ListIssuersOnPartialAccountMatch;

            chkTicketConfirmation.Checked = Config.User.ConfirmVirtualOrder;
            chkExecuteOnEnter.Checked = Config.User.ExecuteOnEnter;
            chkManualSymbolTypeAssignment.Checked = Config.User.ManualSymbolTypeAssignment;
            chkLimitNumberOfOrdersInMultiEdit.Checked = Config.User.LimitNumberOfOrdersInMultiEdit;
            chkJumpQtyWarning.Checked = Config.User.JumpQtyWarning;
            chkUseGroupedDirectionalTicket.Checked = Config.User.UseGroupedDirectionalTicket;
            chkUseGroupedSpreadTicket.Checked = Config.User.UseGroupedSpreadTicket;
            chkAllowOnlyOrderIdsFromKnownValues.Checked = Config.User.AllowOnlyOrderIdsFromKnownValues;
            chkAllowOnlyNumericOrderIds.Checked = Config.User.AllowOnlyNumericOrderIds;
            chkAllowInvalidOderIDSend.Checked = Config.User.AllowInvalidOderIDSend;
            chkIncludeRobotId.Checked = Config.User.IncludeRobotId;
            chkResendRobotID.Checked = Config.User.CopyRobotIdOnResend;
            txtMaxReplacement.Text = Config.User.MaxReplacementDefault.ToString(culture);
            txtJumpQty.Text = Config.User.JumpQtyDefault.ToString(culture);
            // Selects the radio button matching the stored day type; any other value leaves both
            // unchecked.
            switch (Config.User.SkipFrcMonthDaysType)
            {
                case UserConfigSet.DaysType.WorkDays:
                    rbtSkipFrcMonthWorkDays.Checked = true;
                    break;
                case UserConfigSet.DaysType.Continuous:
                    rbtSkipFrcMonthContinuousDays.Checked = true;
                    break;
            }
            // Inverted mapping: the box is ticked when `ReplaceAlertOnBmf` is false, and its
            // handler negates back.
            chkReplaceAlertOnBmf.Checked = !Config.User.ReplaceAlertOnBmf;
            // Each item pairs a culture code, which is the saved value, with the culture's native
            // name, which is the shown text.
            cmbLanguage.Items.Add(new DataItem<string>("pt-BR", System.Globalization.CultureInfo.GetCultureInfo("pt-BR").NativeName));
            cmbLanguage.Items.Add(new DataItem<string>("en-US", System.Globalization.CultureInfo.GetCultureInfo("en-US").NativeName));
            // `_selfUpdate` is still true here, so the `SelectedIndexChanged` this raises does not
            // write the language back.
            DataItem<string>.SetSelectedItem(cmbLanguage, Config.User.CultureInfo);
            // `Int32.MinValue` marks "no partial quantity" and is shown as an empty box;
            // `txtPartialQty_TextChanged` maps a blank box back to it.
            if (Config.User.PartialQtyDefault == Int32.MinValue)
            {
                txtPartialQty.Text = "";
            }
            else
            {
                txtPartialQty.Text = Config.User.PartialQtyDefault.ToString(culture);
            }
            // Cleared before the account radio buttons are set on purpose. The designer leaves
            // them all unchecked, so checking one raises its handler, which stores the same mode
            // and calls `UpdateClientExample` to fill the example label. An unknown mode checks no
            // button and leaves the label as designed.
            _selfUpdate = false;
            switch (Config.User.AccountDisplayMode)
            {
                case UserConfigSet.AccountDisplayModes.AccountBeforeName:
                    rbtAccountName.Checked = true;
                    break;
                case UserConfigSet.AccountDisplayModes.NameBeforeAccount:
                    rbtNameAccount.Checked = true;
                    break;
                case UserConfigSet.AccountDisplayModes.AccountOnly:
                    rbtAccountOnly.Checked = true;
                    break;
                case UserConfigSet.AccountDisplayModes.NameOnly:
                    rbtNameOnly.Checked = true;
                    break;
                case UserConfigSet.AccountDisplayModes.NoListing:
                    rbtNoListing.Checked = true;
                    break;
            }
            // These assignments run with the flag cleared, so their handlers write the loaded
            // values straight back to the config.
            txtMaxShowMinMult.Text = Config.User.MaxShowMinMultiplier.ToString(culture);
            cmbRatesSource.Items.Add(new DataItem<Commodity>(Commodity.DI1, "DI1"));
            cmbRatesSource.Items.Add(new DataItem<Commodity>(Commodity.OC1, "OC1"));
            DataItem<Commodity>.SetSelectedItem(cmbRatesSource, Config.User.RateCurveCommodity);

            // Fills the default-type list with the same default options that decide which
            // symbol-type check boxes are built.
            OrderFormUtils.FillSymbolTypeCtrl(cmbDefaultSymbolType, new OrderFormUtils.SymbolTypeListOptions());
            DataItem<SymbolType>.SetSelectedItem(cmbDefaultSymbolType, Config.User.DefaultSymbolType);

            // Emissores
            bool containsPerm = perms.Has("Interface.Accounts.Emitter.FreeEdit");
            // Without the issuer free-edit permission, both issuer options are shown with their
            // stored values but cannot be changed.
            chkListAllIssuers.Enabled = containsPerm;
            chkListIssuersOnPartialAccountMatch.Enabled = containsPerm;

            // Both grouped-ticket options are always disabled; they only show their stored state.
            chkUseGroupedSpreadTicket.Enabled = false;
            chkUseGroupedDirectionalTicket.Enabled = false;
        }

        /// <summary>
        /// Adds one check box to `flpSymbolTypes` for each `SymbolType` value accepted by the
        /// default list options. Each box is ticked unless its type is in `uncheckedTypes`. Boxes
        /// are only added, so calling this twice would duplicate them.
        /// </summary>
        private void UpdateSymbolTypes(LorraLin.Common.Containers.ISet<SymbolType> uncheckedTypes)
        {
            var listOptions = new OrderFormUtils.SymbolTypeListOptions();
            Array symbolTypes = Enum.GetValues(typeof(SymbolType));
            foreach (SymbolType symbolType in symbolTypes)
            {
                if (listOptions.IsSet(symbolType))
                {
                    var checkBox = new CheckBox();
                    // A name unique to each enum value lets every generated box be told apart in
                    // the panel's `Controls`.
                    checkBox.Name = "chkSymbolType_" + symbolType.ToString();
                    // Doubling `&` makes WinForms draw it literally instead of treating it as a
                    // mnemonic underline.
                    checkBox.Text = Utils.GetSymbolTypeName(symbolType).Replace("&", "&&");
                    // `SaveSymbolTypes` reads the enum value back from `Tag`.
                    checkBox.Tag = symbolType;
                    checkBox.AutoSize = true;
                    checkBox.Margin = new Padding(8, 0, 0, 2);
                    checkBox.Padding = new Padding(0);
                    // Set before the `Click` handler is attached; `Click` is not raised by
                    // assigning `Checked` in code in any case.
                    checkBox.Checked = !uncheckedTypes.Contains(symbolType);
                    // `Click`, not `CheckedChanged`, so only user clicks save; by the time `Click`
                    // fires, the box has already toggled.
                    checkBox.Click += OnSymbolType_Click;
                    flpSymbolTypes.Controls.Add(checkBox);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole hidden-type list from the current check boxes and stores it,
        /// replacing the previous list.
        /// </summary>
        private void SaveSymbolTypes()
        {
            var uncheckedSymbols = new List<SymbolType>(flpSymbolTypes.Controls.Count);
            foreach (Control control in flpSymbolTypes.Controls)
            {
                // `flpSymbolTypes` also holds the `lblSecurityTypes` label, which this cast turns
                // into null so it is skipped.
                var checkBox = control as CheckBox;
                if (checkBox != null && !checkBox.Checked)
                {
                    var uncheckedSymbol = (SymbolType)checkBox.Tag;
                    uncheckedSymbols.Add(uncheckedSymbol);
                }
            }

            // Example: with boxes for three types and only the second unticked, the stored list
            // holds just that second type.
            Config.User.HideSecurityTypes = uncheckedSymbols;
        }

        /// <summary>
        /// Evento Load do FrmConfigTicket
        /// </summary>
        private void FrmConfigTicket_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Evento Resize do FrmConfigTicket
        /// </summary>
        private void pnlMain_Resize(object sender, EventArgs e)
        {
            // Stretches each flow panel to the right edge of `pnlMain`, leaving a 25-pixel margin;
            // e.g. width 800 and `Left` 12 give 763, so the boxes wrap to the visible width.
            flpCheckBoxes.Width = pnlMain.Width - flpCheckBoxes.Left - 25;
            flpListIssuers.Width = pnlMain.Width - flpListIssuers.Left - 25;
            flpAccountDesc.Width =  pnlMain.Width - flpAccountDesc.Left - 25;
        }

        private void OnSymbolType_Click(object sender, EventArgs e)
        {
            // Only the save matters here; it rereads every box, not just the one clicked.
            var wnd = (Control)sender;
            var tag = (SymbolType)wnd.Tag;
            SaveSymbolTypes();
        }

        private void lblBuyTicketBorder_Click(object sender, EventArgs e)
        {
            // The stored colour changes only when the helper returns true, after it has already
            // recoloured the label; otherwise the config keeps its old value.
            if (Utils.ShowColorDialogAndAssignBackColor(lblBuyTicketBorder))
            {
                Config.User.TicketBuyBorder = lblBuyTicketBorder.BackColor;
            }
        }

        private void lblBuyTicketBackground_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblBuyTicketBackground))
            {
                Config.User.TicketBuyBackground = lblBuyTicketBackground.BackColor;
            }
        }

        private void lblSellTicketBorder_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblSellTicketBorder))
            {
                Config.User.TicketSellBorder = lblSellTicketBorder.BackColor;
            }
        }

        private void lblSellTicketBackground_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblSellTicketBackground))
            {
                Config.User.TicketSellBackground = lblSellTicketBackground.BackColor;
            }
        }

        private void lblSpreadTicketBorder_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblSpreadTicketBorder))
            {
                Config.User.TicketSpreadBorder = lblSpreadTicketBorder.BackColor;
            }
        }

        private void lblSpreadTicketBackground_Click(object sender, EventArgs e)
        {
            if (Utils.ShowColorDialogAndAssignBackColor(lblSpreadTicketBackground))
            {
                Config.User.TicketSpreadBackground = lblSpreadTicketBackground.BackColor;
            }
        }

        #region Account Display

        /// <summary>
        /// The five account-display handlers share one pattern. Each fires both for the button
        /// being checked and for the one being unchecked, but only the newly checked button stores
        /// its mode. Both calls then refresh the example text from the stored mode.
        /// </summary>
        private void rbtAccountName_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            if (rbtAccountName.Checked)
            {
                Config.User.AccountDisplayMode = UserConfigSet.AccountDisplayModes.AccountBeforeName;
            }

            UpdateClientExample();
        }

        private void rbtNameAccount_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            if (rbtNameAccount.Checked)
            {
                Config.User.AccountDisplayMode = UserConfigSet.AccountDisplayModes.NameBeforeAccount;
            }

            UpdateClientExample();
        }

        private void rbtAccountOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            if (rbtAccountOnly.Checked)
            {
                Config.User.AccountDisplayMode = UserConfigSet.AccountDisplayModes.AccountOnly;
            }
            UpdateClientExample();
        }

        private void rbtNameOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            if (rbtNameOnly.Checked)
            {
                Config.User.AccountDisplayMode = UserConfigSet.AccountDisplayModes.NameOnly;
            }
            UpdateClientExample();
        }

        private void rbtNoListing_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
            {
                return;
            }

            if (rbtNoListing.Checked)
            {
                Config.User.AccountDisplayMode = UserConfigSet.AccountDisplayModes.NoListing;
            }
            UpdateClientExample();
        }

        /// <summary>
        /// Shows a sample account line in the chosen mode using the fixed account "12345" and the
        /// name `Resources.Asset` + " ABCD"; e.g. `AccountBeforeName` gives "12345 (" +
        /// `Resources.Asset` + " ABCD)".
        /// </summary>
        private void UpdateClientExample()
        {
            switch (Config.User.AccountDisplayMode)
            {
                case UserConfigSet.AccountDisplayModes.NameBeforeAccount:
                    lblAccountExample.Text = Resources.Asset + " ABCD (12345)";
                    break;
                case UserConfigSet.AccountDisplayModes.AccountBeforeName:
                    lblAccountExample.Text = "12345 (" + Resources.Asset + " ABCD)";
                    break;
                case UserConfigSet.AccountDisplayModes.AccountOnly:
                    lblAccountExample.Text = "12345";
                    break;
                case UserConfigSet.AccountDisplayModes.NameOnly:
                    lblAccountExample.Text = Resources.Asset + " ABCD";
                    break;
                case UserConfigSet.AccountDisplayModes.NoListing:
                    lblAccountExample.Text = "< " + Resources.EmptyValue + " >";
                    break;
                default:
                    // Reached for a stored mode with no case above; it prints the raw enum value
                    // between angle brackets.
                    lblAccountExample.Text = "< " + Resources.Unknown + ": " + Config.User.AccountDisplayMode + " >";
                    break;
            }
        }

        #endregion

        private void chkPreventStrategyAutoChange_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.PreventStrategyAutoChange = chkPreventStrategyAutoChange.Checked;
        }

        /// <summary>
        /// Evento SelectedIndexChanged do ComboBox cmbLanguage
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
                return;
            SaveCultureInfo();
        }

        /// <summary>
        /// `SelectedItem` is assumed non-null; the stored value is the culture code, such as
        /// "pt-BR", not the shown native name.
        /// </summary>
        private void SaveCultureInfo()
        {
            string cultureInfoStr = ((DataItem<string>)cmbLanguage.SelectedItem).Value;
            
            Config.User.CultureInfo = cultureInfoStr;
        }

        private void txtMaxReplacement_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse as an integer (empty, letters, too large) is ignored, so
            // the config keeps its last valid value while the user types.
            int value;
            if (Int32.TryParse(txtMaxReplacement.Text, out value))
                Config.User.MaxReplacementDefault = value;
        }

        private void txtJumpQty_TextChanged(object sender, EventArgs e)
        {
            int value;
            if (Int32.TryParse(txtJumpQty.Text, out value))
                Config.User.JumpQtyDefault = value;
        }

        private void txtPartialQty_TextChanged(object sender, EventArgs e)
        {
            // Blank or whitespace-only text stores the "no value" marker. `Int32.TryParse` then
            // fails on it, so the marker is not overwritten. Non-blank text that is not a number
            // leaves the stored value unchanged.
            if (txtPartialQty.Text.Trim() == "")
            {
                Config.User.PartialQtyDefault = Int32.MinValue;
            }
            int value;
            if (Int32.TryParse(txtPartialQty.Text, out value))
                Config.User.PartialQtyDefault = value;
        }

        private void chkTicketConfirmation_CheckedChanged(object sender, EventArgs e)
        {
            if (_selfUpdate)
                return;
            Config.User.ConfirmVirtualOrder = chkTicketConfirmation.Checked;
        }

        private void chkExecuteOnEnter_CheckedChanged(object sender, EventArgs e)
        {
            // Writes only when the value really changes, so the setter is not called with the
            // value it already holds.
            if (Config.User.ExecuteOnEnter != chkExecuteOnEnter.Checked)
            {
                Config.User.ExecuteOnEnter = chkExecuteOnEnter.Checked;
            }
        }

        private void chkJumpQtyWarning_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.JumpQtyWarning = chkJumpQtyWarning.Checked;
        }

        // Evento CheckChanged do CheckBox chkReplaceAlertOnBmf
        private void chkReplaceAlertOnBmf_CheckedChanged(object sender, EventArgs e)
        {
            // Negated to keep the inverted mapping used in `LoadData`: ticked means
            // `ReplaceAlertOnBmf` is false.
            Config.User.ReplaceAlertOnBmf = !chkReplaceAlertOnBmf.Checked;
        }

        private void chkAutoUpdatePreview_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AutoUpdatePreview = chkAutoUpdatePreview.Checked;
        }

        private void chkBlankOnBehalfOfTraderIdOnNewTickets_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.BlankOnBehalfOfTraderIdOnNewTickets = chkBlankOnBehalfOfTraderIdOnNewTickets.Checked;
        }

        // Evento CheckChanged do CheckBox chkRealOrderUseRemainingQty
        private void chkRealOrderUseRemainingQty_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.RealOrderUseRemainingQty = chkRealOrderUseRemainingQty.Checked;
        }

        /// <summary>
        /// Evento CheckChanged do CheckBox chkResetOrderDefaultOnVirtualOrderLoad
        /// </summary>
        private void chkResetOrderDefaultOnVirtualOrderLoad_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.ResetOrderDefaultOnVirtualOrderLoad = chkResetOrderDefaultOnVirtualOrderLoad.Checked;
        }

        private void chkUseGroupedDirectionalTicket_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseGroupedDirectionalTicket = chkUseGroupedDirectionalTicket.Checked;
        }

        private void chkUseGroupedSpreadTicket_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.UseGroupedSpreadTicket = chkUseGroupedSpreadTicket.Checked;
        }

        private void cmbRatesSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are `DataItem<Commodity>` entries for DI1 and OC1; the handler stores the
            // underlying commodity.
            Config.User.RateCurveCommodity = ((DataItem<Commodity>) cmbRatesSource.SelectedItem).Value;
        }

        private void txtMaxShowMinMult_TextChanged(object sender, EventArgs e)
        {
            double value;
            // Unlike the integer boxes, this box parses with the context culture and accepts
            // decimals and thousands separators. For example, with a pt-BR provider, "1.234,5"
            // gives 1234.5.
            if (Double.TryParse(txtMaxShowMinMult.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, _context.Get<IFormatProvider>(), out value))
                Config.User.MaxShowMinMultiplier = value;
        }

        private void chkCreateNewRobotOrderSuspended_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.CreateNewRobotOrderSuspended = chkCreateNewRobotOrderSuspended.Checked;
        }

        private void txtDefaultRoundLot_TextChanged(object sender, EventArgs e)
        {
            int value;
            if (Int32.TryParse(txtDefaultRoundLot.Text, out value))
                Config.User.DefaultRoundLot = value;
        }

        private void chkWarnIfBestOfferPxMoreConservativeThanSniperPx_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.WarnIfBestOfferPxMoreConservativeThanSniperPx = chkWarnIfBestOfferPxMoreConservativeThanSniperPx.Checked;
        }

        private void chkAllowOnlyOrderIdsFromKnownValues_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AllowOnlyOrderIdsFromKnownValues = chkAllowOnlyOrderIdsFromKnownValues.Checked;
        }

        private void chkAllowOnlyNumericOrderIds_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AllowOnlyNumericOrderIds = chkAllowOnlyNumericOrderIds.Checked;
        }

        private void chkAllowInvalidOderIDSend_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AllowInvalidOderIDSend = chkAllowInvalidOderIDSend.Checked;
        }

        private void chkMakeAllBmfLongMinusShort_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.MakeAllBmfLongMinusShortEnabled = chkMakeAllBmfLongMinusShort.Checked;
        }

        private void chkMakeCommoditiesLongMinusShort_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.MakeCommoditiesLongMinusShortEnabled = chkMakeCommoditiesLongMinusShort.Checked;
        }

        private void txtMakeCommoditiesLongMinusShort_TextChanged(object sender, EventArgs e)
        {
            // Checks the typed list against the known commodities for the warning label, then
            // stores the raw text.
            String txt = txtMakeCommoditiesLongMinusShort.Text;

            // Splits on ';', trims each part, and drops empty parts; the set removes duplicates,
            // so "DI1; XYZ;;DI1" becomes {DI1, XYZ}.
            string[] commodityNames = txt.Split(new[] {';'});
            var commoditySet = new HashSet<string>(commodityNames.Length);
            foreach (string commodityName in commodityNames)
            {
                string cleanCommodityName = commodityName.Trim();
                if (!String.IsNullOrEmpty(cleanCommodityName))
                {
                    commoditySet.Add(cleanCommodityName);
                }
            }

            // Removes every name matching a commodity of a known stock; whatever remains is
            // reported as invalid.
            foreach (StockInfo stockInfo in DataManager.AllStockInfos)
            {
                commoditySet.Remove(stockInfo.Commodity.ToString());
            }

            if (commoditySet.Count == 0)
            {
                lblMakeCommoditiesLongMinusShort.Text = "";
            }
            else
            {
                // The invalid names are captured as text before the set is reused to gather the
                // expected names.
                String invalidCommodityNameList = Common.Print.PrintEnumerable(commoditySet, "; ");
                commoditySet.Clear();

                foreach (StockInfo stockInfo in DataManager.AllStockInfos)
                {
                    // `Commodity.None` is left out of the list of expected values shown to the
                    // user.
                    if (stockInfo.Commodity != Commodity.None)
                    {
                        commoditySet.Add(stockInfo.Commodity.ToString());
                    }
                }
                // For example, if DI1 is known and XYZ is not, the label names XYZ as invalid and
                // lists every known commodity as expected.
                lblMakeCommoditiesLongMinusShort.Text = String.Format(Resources.InvalidValueX0ExpectedX1, invalidCommodityNameList,
                    Common.Print.PrintEnumerable(commoditySet, "; "));
            }

            // The text is stored even when it contains invalid names; during `LoadData` only the
            // warning label is refreshed.
            if (!_selfUpdate)
            {
                Config.User.MakeCommoditiesLongMinusShortNames = txt;
            }
        }

        private void chkBlockNewOrderIfAnySymbolIsUnknown_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate)
            {
                Config.User.BlockNewOrderIfAnySymbolIsUnknown = chkBlockNewOrderIfAnySymbolIsUnknown.Checked;
            }
        }

        private void nudSkipFrcMonthNumDays_ValueChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate)
            {
                // The designer's minimum of 1 keeps the stored day count positive.
                Config.User.SkipFrcMonthNumDays = (int) nudSkipFrcMonthNumDays.Value;
            }
        }

        private void rbtSkipFrcMonthWorkDays_CheckedChanged(object sender, EventArgs e)
        {
            // Both day-type buttons raise `CheckedChanged` on each switch, so only the one
            // becoming checked stores its type.
            if ( !_selfUpdate && rbtSkipFrcMonthWorkDays.Checked )
            {
                Config.User.SkipFrcMonthDaysType = UserConfigSet.DaysType.WorkDays;
            }
        }

        private void rbtSkipFrcMonthContinuousDays_CheckedChanged(object sender, EventArgs e)
        {
            if ( !_selfUpdate && rbtSkipFrcMonthContinuousDays.Checked )
            {
                Config.User.SkipFrcMonthDaysType = UserConfigSet.DaysType.Continuous;
            }
        }

        private void cmbDefaultSymbolType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate)
            {
                // Falls back to `SymbolType.BvspStock` when no item is selected.
                Config.User.DefaultSymbolType = DataItem<SymbolType>.GetSelectedItemOrDefault(cmbDefaultSymbolType, SymbolType.BvspStock);
            }
        }

        private void chkAlertOfModuleErrorsOnTicketDisplay_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate)
            {
                Config.User.AlertOfModuleErrorsOnTicketDisplay = chkAlertOfModuleErrorsOnTicketDisplay.Checked;
            }
        }

        private void chkTicketShowValidationErrorOnMsgBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_selfUpdate)
            {
                Config.User.TicketShowValidationErrorOnMsgBox = chkTicketShowValidationErrorOnMsgBox.Checked;
            }
        }

        private void chkAllowCmbClientEditForRestrictedUsers_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AllowCmbClientEditForRestrictedUsers = chkAllowCmbClientEditForRestrictedUsers.Checked;
        }

        private void chkAllRobotTicketsAsTopMost_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.AllRobotTicketsAsTopMost = chkAllRobotTicketsAsTopMost.Checked;
        }

        private void chkRequestHighFreqyHeartbeats_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.RequestHighFreqyHeartbeats = chkRequestHighFreqyHeartbeats.Checked;
        }

        private void chkSuppressUsernameFromTitle_CheckedChanged(object sender, EventArgs e)
        {
            // Stored in the application config, unlike the neighbouring username option, which is
            // per user.
            Config.Application.SuppressUsernameFromTitle = chkSuppressUsernameFromTitle.Checked;
        }
        private void chkSuppressUsernameFromTickets_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.SuppressUsernameFromTickets = chkSuppressUsernameFromTickets.Checked;
        }

        private void chkDisableSymbolLists_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.DisableSymbolLists = chkDisableSymbolLists.Checked;
        }

        private void chkListIssuersOnPartialAccountMatch_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.ListIssuersOnPartialAccountMatch = chkListIssuersOnPartialAccountMatch.Checked;
        }

        private void chkListAllIssuers_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.ListAllIssuers = chkListAllIssuers.Checked;
        }

        private void chkManualSymbolTypeAssignment_CheckedChanged(object sender, EventArgs e)
        {
            Config.User.ManualSymbolTypeAssignment = chkManualSymbolTypeAssignment.Checked;
        }

        private void chkIncludeRobotId_CheckedChanged(object sender, EventArgs e) {
            Config.User.IncludeRobotId = chkIncludeRobotId.Checked;
        }

        private void chkResendRobotID_CheckedChanged(object sender, EventArgs e) {
            // The box's name differs from the setting it edits, which is `CopyRobotIdOnResend`.
            Config.User.CopyRobotIdOnResend = chkResendRobotID.Checked;
        }

        private void chkLimitNumberOfOrdersInMultiEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Like most check boxes here, unguarded: the value is written whenever the checked
            // state changes, including during `LoadData`.
            Config.User.LimitNumberOfOrdersInMultiEdit = chkLimitNumberOfOrdersInMultiEdit.Checked;
        }
    }
}
