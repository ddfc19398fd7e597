/*
 * Edits the colour rules that highlight orders by symbol and side. Each rule is an item in
 * lstRules whose Tag holds a PerRuleData: a colour plus the UiOrderColorUpdater objects that carry
 * it. Selecting a rule loads its symbols into lstSymbols, where they are edited only locally.
 * Applying writes them back into the rule's updaters under DirOrdDataManager.OrderSyncRoot and
 * registers those updaters with the composite updater. The enabled state of the Apply Changes
 * button doubles as the "unsaved edits" flag, and _lstRulesSelectedIndex and _newRule record which
 * rule those edits belong to when the selection moves or the form closes. Symbols can be typed,
 * separated by ';', or pasted from clipboard lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;


namespace LorraLin.Interface.Core
{
    public partial class FrmConfigBiOrdersList : Form
    {
        /// <summary>
        /// Registry handed to the constructor and kept for the form's lifetime.
        /// </summary>
        private IRegistry _context;
        /// <summary>
        /// Validator that reports through the form's ErrorProvider.
        /// </summary>
        private Validator _errorValidator;
        /// <summary>
        /// Counter used only to number new rules; it only grows, so after creating rules #1 to #3
        /// and removing #2, the next rule is still #4.
        /// </summary>
        private int _createdItemsCount;

        /// <summary>
        /// True from adding a rule until it is applied or removed; while set, declining to save on
        /// a selection change deletes that unsaved rule.
        /// </summary>
        private bool _newRule;
        /// <summary>
        /// Index of the rule whose edits are pending, or -1 for none; it is updated only after the
        /// selection handler has handled those edits, so during the handler it still names the
        /// previous rule.
        /// </summary>
        private int _lstRulesSelectedIndex = -1;

        /// <summary>
        /// InitializeComponent must run first, because the controls only exist after it and its
        /// ApplyResources calls would otherwise overwrite the texts set by InitControlNames.
        /// </summary>
        public FrmConfigBiOrdersList(IRegistry context)
        {
            InitializeComponent();
            _errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _context = context;

            InitControlNames();
        }

        /// <summary>
        /// Per-rule state stored in each lstRules item's Tag: the rule's colour and the updaters
        /// that apply it, one or more per side.
        /// </summary>
        public class PerRuleData
        {
            public Color Color;
            internal List<UiOrderColorUpdater> Updaters = new List<UiOrderColorUpdater>();
        }

        /// <summary>
        /// Maps the two side boxes to one side: both checked gives AnySide, only Buy gives Buy,
        /// only Sell gives Sell, and neither logs an error and gives Unknown.
        /// </summary>
        public Fix.Side Side
        {
            get
            {
                if (chkBuySide.Checked)
                {
                    if (chkSellSide.Checked)
                        return Fix.Side.AnySide;

                    return Fix.Side.Buy;
                }

                if (!chkSellSide.Checked)
                {
                    Log.Error("FrmConfigBiOrdersList - No side selected when adding symbol");
                    return Fix.Side.Unknown;
                }

                return Fix.Side.Sell;
            }
            // Only Buy and Sell are acted on, and only by checking that box; the other box is left
            // as it is and any other value changes nothing.
            set
            {
                switch (value)
                {
                    case Fix.Side.Buy:
                        chkBuySide.Checked = true;
                        break;
                    case Fix.Side.Sell:
                        chkSellSide.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The suggested colour wins only while its radio button is both shown and checked;
        /// otherwise the picker's colour is used, including when no suggestion exists.
        /// </summary>
        private Color SelectedColor
        {
            get
            {
                if (rbtUseSuggested.Visible && rbtUseSuggested.Checked)
                    return lblSuggestedColor.BackColor;

                return lblColorPicker.BackColor;
            }
        }

        /// <summary>
        /// Update and Cancel are shown together and Remove is shown exactly when they are hidden,
        /// so a colour edit in progress cannot be discarded by removing the rule.
        /// </summary>
        private bool UpdateAndCancelRuleVisible
        {
            get
            {
                return btnUpdateRule.Visible;
            }
            set
            {
                btnUpdateRule.Visible = value;
                btnCancelRule.Visible = value;
                btnRemoveRule.Visible = !value;
            }
        }

        /// <summary>
        /// The combo's Enabled state stands for the whole group of symbol controls.
        /// </summary>
        private bool SymbolControlsEnabled
        {
            get
            {
                return cmbSymbol.Enabled;
            }
            set
            {
                // The early return applies only while the form is visible, so before it is shown
                // every assignment reapplies the full state.
                if (cmbSymbol.Enabled == value && this.Visible)
                    return;

                // Layout is suspended so the label text and the enabled flags change in one pass.
                tlpCol2.SuspendLayout();

                if (value)
                {
                    lblSymbols.Text = Resources.Symbol;
                }
                else
                {
                    lblSymbols.Text = Resources.Symbol + " (" + Resources.Editing + ": " + Resources.ColorRules + ")";
                }

                lblSymbols.Enabled = value;
                lblSide.Enabled = value;
                cmbSymbol.Enabled = value;
                chkBuySide.Enabled = value;
                chkSellSide.Enabled = value;
                btnRemoveAllSymbols.Enabled = value;

                // The Add and Remove symbol buttons also depend on the combo text and list
                // selection, so they are recomputed rather than set from value.
                UpdateAddAndRemoveSymbols();

                tlpCol2.ResumeLayout();
            }
        }

        /// <summary>
        /// The suggested swatch and both radio buttons are shown and hidden together.
        /// </summary>
        private bool SuggestedColorVisible
        {
            get
            {
                return lblSuggestedColor.Visible;
            }
            set
            {
                lblSuggestedColor.Visible = value;
                rbtUseOriginal.Visible = value;
                rbtUseSuggested.Visible = value;
            }
        }

        /// <summary>
        /// Besides the button itself, this is the form's pending-changes flag, read by the rule
        /// selection handler and by FormClosing.
        /// </summary>
        private bool ApplyChangesEnabled
        {
            get
            {
                return btnApplyChanges.Enabled;
            }
            set
            {
                btnApplyChanges.Enabled = value;
            }
        }

        /// <summary>
        /// Adds a rule with the current colour and selects it; selecting raises
        /// lstRules_SelectedIndexChanged before the flags below are set, so that handler still sees
        /// the previous pending state.
        /// </summary>
        private void btnAddRule_Click(object sender, EventArgs e)
        {
            Color color = SelectedColor;

            var item = AddRule(color);
            // A colour already used by another rule adds nothing, so nothing is pending.
            if (item.ListView == null)
                return;
            item.Selected = true;

            UpdateAndCancelRuleVisible = false;
            ApplyChangesEnabled = true;

            _newRule = true;
        }

        /// <summary>
        /// Saves the edited colour into the selected rule's data and icon; the symbols are not
        /// written to the updaters until Apply Changes.
        /// </summary>
        private void btnUpdateRule_Click(object sender, EventArgs e)
        {
            if (lstRules.SelectedItems.Count == 0)
                return;

            var item = lstRules.SelectedItems[0];
            SaveRule(SelectedColor, item, (PerRuleData)item.Tag);

            UpdateAndCancelRuleVisible = false;
            ApplyChangesEnabled = true;
        }

        /// <summary>
        /// Removes the single selected rule after the user confirms; the list does not allow
        /// multi-select, so a count above one is only logged.
        /// </summary>
        private void btnRemoveRule_Click(object sender, EventArgs e)
        {
            int count;

            count = lstRules.SelectedItems.Count;
            if (count == 0)
            {
                SetRuleMsg(String.Format(Resources.RuleNotSelected));
                return;
            }

            if (count > 1)
            {
                Log.Error("Invalid lstRules.SelectedItems.Count={0} when removing rule", count);
                return;
            }

            var item = lstRules.SelectedItems[0];

            var result = FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.YesNo, MessageBoxIcon.Question, Resources.RemoveItemX0, item.Text);
            if (result != DialogResult.Yes)
                return;

            // RemoveRule also detaches the rule's updaters from the composite updater, so the
            // removal takes effect without Apply Changes.
            RemoveRule(item);

            ApplyChangesEnabled = false;
            _newRule = false;
        }

        /// <summary>
        /// Discards an edited colour by reloading the selected rule; Cancel is only shown while a
        /// rule is selected, which ImportSelectedRule needs.
        /// </summary>
        private void btnCancelRule_Click(object sender, EventArgs e)
        {
            ImportSelectedRule();
            CheckSymbolControlsEnabled();
        }

        /// <summary>
        /// Handles a move of the rule selection: first settles edits pending for the previous rule,
        /// then loads the new rule's symbols, or resets the editor when nothing is selected.
        /// </summary>
        private void lstRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            int count;

            count = lstRules.SelectedItems.Count;

            if (ApplyChangesEnabled)
            {
                // Losing the selection, or selecting the same rule again, leaves pending edits
                // alone; a ListView raises this event once for the deselect and once for the new
                // select.
                if (lstRules.SelectedIndices.Count == 0 ||
                    lstRules.SelectedIndices[0] == _lstRulesSelectedIndex)
                    return;

                // Declining to save throws away a rule that was never applied, removing it from
                // the list at its old index.
                if (!SuggestApplyChanges())
                {
                    if (_newRule)
                    {
                        _newRule = false;
                        ApplyChangesEnabled = false;

                        if (_lstRulesSelectedIndex != -1)
                            lstRules.Items.RemoveAt(_lstRulesSelectedIndex);
                    }
                }
            }

            // Records the new selection before the symbol list is rebuilt.
            _lstRulesSelectedIndex = lstRules.SelectedIndices.Count != 0 ? lstRules.SelectedIndices[0] : -1;
            // LoadRule only adds symbols, so the list is emptied first to avoid mixing in the
            // previous rule's entries.
            lstSymbols.Items.Clear();

            if (count != 0)
            {
                ImportSelectedRule();
                CheckSymbolControlsEnabled();
            }

            // With no rule selected the colour editor returns to white with no suggestion, and the
            // symbol controls are disabled.
            if (count == 0)
            {
                rbtUseSuggested.Visible = false;
                lblSuggestedColor.Visible = false;
                SymbolControlsEnabled = false;
                lblColorPicker.BackColor = Color.White;

                lblSymbolMsg.Visible = false;
                if (!String.IsNullOrEmpty(cmbSymbol.Text))
                    cmbSymbol.Text = "";
            }
            else if (lstSymbols.Items.Count > 1)
            {
                btnRemoveAllSymbols.Visible = true;
            }
            else
            {
                btnRemoveAllSymbols.Visible = false;
            }
        }

        /// <summary>
        /// Reselects the rule at _lstRulesSelectedIndex, deselecting any other first; each change
        /// raises lstRules_SelectedIndexChanged.
        /// </summary>
        private void RestoreLstRulesSelection()
        {
            if (_lstRulesSelectedIndex == -1)
                return;

            if (lstRules.SelectedItems.Count != 0)
                lstRules.SelectedItems[0].Selected = false;

            var item = lstRules.Items[_lstRulesSelectedIndex];
            if (!item.Selected)
                item.Selected = true;
        }

        /// <summary>
        /// Creates a numbered rule item carrying a fresh PerRuleData and tries to add it; on
        /// success SaveRule gives it its colour and icon. A duplicate colour leaves the item out of
        /// the list, and the caller detects that through item.ListView being null.
        /// </summary>
        private ListViewItem AddRule(Color color)
        {
            ListViewItem newItem = new ListViewItem();
            newItem.Text = Resources.ColorRule + " #" + (++_createdItemsCount);
            PerRuleData data = new PerRuleData();
            newItem.Tag = data;

            switch (AddRule(color, newItem))
            {
                case AddRuleResult.Added:
                    SaveRule(color, newItem, data);
                    SetRuleMsg(null);
                    break;

                case AddRuleResult.WasAlreadyAdded:
                    SetRuleMsg(String.Format(Resources.RuleAlreadyAdded));
                    break;
            }

            return newItem;
        }

        private enum AddRuleResult
        {
            Added,
            WasAlreadyAdded,
        }

        /// <summary>
        /// Allows one rule per colour: the scan skips items without PerRuleData and reports a
        /// duplicate on the first exact match. System.Drawing.Color equality also compares how a
        /// colour was created, so a named colour and the same ARGB value are treated as different.
        /// </summary>
        private AddRuleResult AddRule(Color color, ListViewItem newItem)
        {
            if (lstRules.Items.Count != 0)
            {
                for (int count = 0; count < lstRules.Items.Count; count++)
                {
                    var item = lstRules.Items[count];
                    var data = (PerRuleData)item.Tag;
                    if (data == null)
                        continue;

                    if (data.Color != color)
                        continue;

                    if (data.Color == color)
                        return AddRuleResult.WasAlreadyAdded;
                }
            }

            lstRules.Items.Add(newItem);
            return AddRuleResult.Added;
        }

        /// <summary>
        /// Stores the colour in the rule data and points the item at an icon for that colour,
        /// reusing an icon tagged with an equal Color or drawing a new one.
        /// </summary>
        private void SaveRule(Color color, ListViewItem item, PerRuleData data)
        {
            // Reset so that the check after the search can tell whether a matching icon was found.
            item.ImageIndex = -1;
            data.Color = color;

            for (int count = 0; count < imlIcons.Images.Count; count++)
            {
                var image = imlIcons.Images[count];
                if (!(image.Tag is Color))
                    continue;

                Color ruleColor = (Color)image.Tag;

                if (color == ruleColor)
                {
                    item.ImageIndex = count;
                    break;
                }
            }

            if (item.ImageIndex == -1)
            {
                Log.Info("Config BI Order List - New small icon created for color {0}", color);

                Size imageSize = imlIcons.ImageSize;
                // The new icon has the image list's size and the 24-bit format the list uses.
                Bitmap image = new Bitmap(imageSize.Width, imageSize.Height, 0, System.Drawing.Imaging.PixelFormat.Format24bppRgb, IntPtr.Zero);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(color);
                    // The border is drawn at width-1 and height-1 so the whole outline lands
                    // inside the bitmap; a 16x16 icon gets its frame from 0 to 15 on each axis.
                    g.DrawRectangle(new Pen(Color.Black), 0, 0, image.Width - 1, image.Height-1);
                }

                imlIcons.Images.Add(image);
                image.Tag = data;

                // The icon just added is the last one in the list.
                item.ImageIndex = imlIcons.Images.Count - 1;
            }

            // Symbol editing becomes available once a rule is selected.
            CheckSymbolControlsEnabled();
        }

        /// <summary>
        /// Shows a rule in the editor: its colour in the picker, a suggestion if the colour is
        /// dark, and its symbols gathered from every updater of the rule.
        /// </summary>
        private void LoadRule(ListViewItem item)
        {
            PerRuleData data = (PerRuleData)item.Tag;

            lblColorPicker.BackColor = data.Color;
            // The suggestion is computed without being preselected, so the original colour stays
            // in use; checking the radio button raises ColorChanged, which is why the symbol
            // controls and buttons are reset by the lines after this call.
            CheckSuggestColor(data.Color, false);

            if (!SymbolControlsEnabled)
                SymbolControlsEnabled = true;

            UpdateAndCancelRuleVisible = false;

            // Capacity is the total symbol count over all updaters; each symbol is paired with the
            // side of the updater that holds it.
            List<tuple<string, Side>> list = new List<tuple<string, Side>>(data.Updaters.Sum(u => u.Symbols.Count));

            foreach (IUiOrderUpdater updater in data.Updaters)
            {
                UiOrderColorUpdater colorUpdater = updater as UiOrderColorUpdater;
                if (colorUpdater == null)
                    continue;

                foreach (string s in colorUpdater.Symbols)
                {
                    // An empty symbol ends the reading of that updater; the symbols after it are
                    // not loaded.
                    if (String.IsNullOrEmpty(s))
                        break;

                    list.Add(tuple.Make(s, colorUpdater.Side));
                }
            }

            // Sorted so the list order does not depend on which updater held which symbol;
            // AddSymbol then looks each one up again, and a symbol no longer known to the feed is
            // left out of the list.
            list.Sort();
            foreach (var symbol in list)
                AddSymbol(symbol.First, symbol.Second);

            // The list now matches what is stored, so nothing is pending.
            ApplyChangesEnabled = false;
        }

        /// <summary>
        /// Opens the colour dialog for the picker; after a new colour, symbol editing is locked
        /// until the colour is saved or cancelled, and a lighter colour is offered and preselected
        /// if the pick is dark.
        /// </summary>
        private void lblColorPicker_Click(object sender, EventArgs e)
        {
            if (!Utils.ShowColorDialogAndAssignBackColor(lblColorPicker, out Color color))
                return;

            ColorChanged();
            CheckSuggestColor(color, true);
        }

        /// <summary>
        /// Any change of the picker colour, including the reset to white and the colour set by
        /// LoadRule, enables adding and removing rules; the Shown handler disables both until then.
        /// </summary>
        private void lblColorPicker_BackColorChanged(object sender, EventArgs e)
        {
            btnAddRule.Enabled = true;
            btnRemoveRule.Enabled = true;
        }

        /// <summary>
        /// The dialog starts from the suggested colour; the result becomes the picker colour and a
        /// new suggestion is derived from it.
        /// </summary>
        private void lblSuggestedColor_Click(object sender, EventArgs e)
        {
            Color color = lblSuggestedColor.BackColor;
            if (!Utils.ShowColorDialog(ref color))
                return;

            lblColorPicker.BackColor = color;
            
            ColorChanged();
            CheckSuggestColor(color, true);

        }
        /// <summary>
        /// Both radio handlers run when the choice flips, one for the button being cleared and one
        /// for the button being set; ColorChanged gives the same result when run twice.
        /// </summary>
        private void rbtUseOriginal_CheckedChanged(object sender, EventArgs e)
        {
            ColorChanged();
        }

        private void rbtUseSuggested_CheckedChanged(object sender, EventArgs e)
        {
            ColorChanged();
        }

        /// <summary>
        /// Puts the editor into colour-edit mode: symbol controls are locked and Update/Cancel
        /// appear only when there is a selected rule to update.
        /// </summary>
        private void ColorChanged()
        {
            SymbolControlsEnabled = false;
            UpdateAndCancelRuleVisible = lstRules.SelectedItems.Count != 0;
        }

        /// <summary>
        /// Dark colours, with HSL lightness below 0.7, get a lighter suggestion with the same hue
        /// and saturation; lightness is mapped as L*3/7+0.7, so 0 becomes 0.7, 0.35 becomes 0.85
        /// and values near 0.7 approach 1.0. Colours already at 0.7 or above get no suggestion.
        /// </summary>
        private void CheckSuggestColor(Color color, bool useSuggested)
        {
            float brightness = color.GetBrightness();
            if (brightness < 0.7)
            {
                lblSuggestedColor.BackColor = ColorUtils.FromHsl(
                    color.GetHue(),
                    color.GetSaturation(),
                    brightness * (3 / 7f) + 0.7f);
                
                // useSuggested picks which radio button starts checked.
                if (useSuggested)
                    rbtUseSuggested.Checked = true;
                else
                    rbtUseOriginal.Checked = true;

                SuggestedColorVisible = true;
            }
            else
            {
                SuggestedColorVisible = false;
            }
        }

        /// <summary>
        /// Outcomes of adding one symbol; callers use them to decide whether edits are pending and
        /// which message to show.
        /// </summary>
        private enum AddSymbolResult
        {
            Added,
            WasMerged,
            WasAlreadyAdded,
            UnknownSecurity,
            OtherError,
        }

        /// <summary>
        /// The symbol is trimmed before the security lookup, the duplicate checks and the stored
        /// entry.
        /// </summary>
        private AddSymbolResult AddSymbol(string symbol, Fix.Side side, string sideStr)
        {
            ISecurity security;

            symbol = symbol.Trim();
            // A symbol the feed does not know is rejected before the list is searched.
            security = FeedDataMngr.GetSecurityBySymbol(symbol);
            if (security == null)
                return AddSymbolResult.UnknownSecurity;

            // Only the first entry with the same symbol is examined, so each symbol has at most
            // one entry.
            if (lstSymbols.Items.Count != 0)
            {
                for (int count = 0; count < lstSymbols.Items.Count; count++)
                {
                    DataItem<tuple<string, Fix.Side>> dataItem = (DataItem<tuple<string, Fix.Side>>)lstSymbols.Items[count];
                    tuple<string, Fix.Side> data = dataItem.Value;
                    if (data.First != symbol)
                        continue;

                    // An existing AnySide entry, or one with the same side, already covers the
                    // request; for example a stored Buy entry makes a second Buy a duplicate.
                    if (data.Second == Side.AnySide || data.Second == side)
                        return AddSymbolResult.WasAlreadyAdded; // item already on list

                    // merge orders of both sides
                    data.Second = Side.AnySide;
                    // A Buy entry met by Sell, by Buy from a Sell entry, or by AnySide from either
                    // is turned into one AnySide entry; its shown text drops the side suffix, and
                    // reassigning the item makes the list box show the new text.
                    dataItem.Description = symbol;
                    lstSymbols.Items[count] = dataItem;
                    return AddSymbolResult.WasMerged;
                }
            }

            // New entries show the symbol followed by the side suffix, for example the symbol then
            // " " and the Buy text for a Buy entry.
            DataItem<tuple<string, Fix.Side>> newDataItem = DataItem.Make(tuple.Make(symbol, side), symbol + sideStr);
            lstSymbols.Items.Add(newDataItem);

            return AddSymbolResult.Added;
        }

        /// <summary>
        /// Builds the side suffix from the side itself.
        /// </summary>
        private AddSymbolResult AddSymbol(string symbol, Fix.Side side)
        {
            return AddSymbol(symbol, side, GetSideStr(side));
        }

        /// <summary>
        /// Adds the combo text with the side from the check boxes. Text without ';' is a single
        /// symbol with one message for the result; otherwise each ';' piece is added and the
        /// results are grouped into one combined message.
        /// </summary>
        private void AddSymbols()
        {
            Fix.Side side = Side;
            string text = cmbSymbol.Text;

            if (!text.Contains(';'))
            {
                var ret = AddSymbol(text, side);
                switch (ret)
                {
                    // The single-symbol switch returns on any value it does not list.
                    default:
                        return;

                    case AddSymbolResult.OtherError:
                    case AddSymbolResult.Added:
                        SetSymbolMsg(null);
                        ApplyChangesEnabled = true;
                        break;

                    case AddSymbolResult.WasMerged:
                        ApplyChangesEnabled = true;
                        SetSymbolMsg(Resources.SymbolXWasMerged, text);
                        break;

                    case AddSymbolResult.WasAlreadyAdded:
                        SetSymbolMsg(Resources.SymbolXAlreadyAdded, text);
                        break;

                    case AddSymbolResult.UnknownSecurity:
                        SetSymbolMsg(Resources.SymbolXNotFound, text);
                        break;
                }

                return;
            }

            // The suffix is computed once, since all pieces share the same side.
            string sideStr = GetSideStr(side);

            SeparatorStringBuilder sbAlreadyAdded = null;
            SeparatorStringBuilder sbMerged = null;
            SeparatorStringBuilder sbSymbolError = null;

            // Each piece is trimmed inside AddSymbol, so "A; B" adds A and B; the names in the
            // messages keep the text as typed.
            string[] symbols = text.Split(';');
            foreach (string symbol in symbols)
            {
                switch (AddSymbol(symbol, side, sideStr))
                {
                    // Outcomes not listed are skipped silently.
                    default:
                        continue;

                    case AddSymbolResult.WasMerged:
                        if (sbMerged == null)
                            sbMerged = new SeparatorStringBuilder(", ");

                        sbMerged.Append(symbol + sideStr);

                        ApplyChangesEnabled = true;
                        continue;

                    case AddSymbolResult.WasAlreadyAdded:
                        if (sbAlreadyAdded == null)
                            sbAlreadyAdded = new SeparatorStringBuilder(", ");

                        sbAlreadyAdded.Append(symbol + sideStr);
                        continue;

                    case AddSymbolResult.UnknownSecurity:
                        if (sbSymbolError == null)
                            sbSymbolError = new SeparatorStringBuilder(", ");

                        sbSymbolError.Append(symbol + sideStr);
                        continue;

                    case AddSymbolResult.Added:
                        break;
                }

                // Reached only for Added.
                ApplyChangesEnabled = true;

                lblSymbolMsg.Visible = false;
            }

            // The message lists merged symbols, then duplicates, then unknown ones, each group
            // separated by ", " and the groups joined by a space; if every piece was added, the
            // message stays hidden.
            if (sbMerged != null || sbAlreadyAdded != null || sbSymbolError != null)
            {
                StringBuilder sb = new StringBuilder();
                if (sbMerged != null)
                {
                    sb.Append(Resources.SymbolsWereMerged);
                    sb.Append(sbMerged);
                }
                if (sbAlreadyAdded != null)
                {
                    if (sb.Length != 0)
                        sb.Append(" ");
                    sb.Append(Resources.SymbolsAlreadyAdded);
                    sb.Append(sbAlreadyAdded);
                }
                if (sbSymbolError != null)
                {
                    if (sb.Length != 0)
                        sb.Append(" ");
                    
                    if (String.IsNullOrEmpty(sbSymbolError.ToString()))
                        return;

                    sb.Append(Resources.UnrercognizedSymbols);
                    sb.Append(": ");
                    sb.Append(sbSymbolError);
                }

                lblSymbolMsg.Text = sb.ToString();
                lblSymbolMsg.Visible = true;
            }
        }

        /// <summary>
        /// The symbols are added first and the warning about no selected rule is shown afterwards.
        /// </summary>
        private void btnAddSymbols_Click(object sender, EventArgs e)
        {
            AddSymbols();

            if (lstRules.SelectedItems.Count == 0)
            {
                string msg = String.Format(Resources.NoColorSelected);
                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// While the combo has focus, Enter presses Add Symbols; leaving the combo clears that
        /// again.
        /// </summary>
        private void cmbSymbol_Enter(object sender, EventArgs e)
        {
            AcceptButton = btnAddSymbols;
        }

        private void cmbSymbol_Leave(object sender, EventArgs e)
        {
            AcceptButton = null;
        }

        /// <summary>
        /// A null message hides the symbol message label; any other text is shown there.
        /// </summary>
        private void SetSymbolMsg(string msg)
        {
            if (msg == null)
            {
                lblSymbolMsg.Visible = false;
                return;
            }

            lblSymbolMsg.Text = msg;
            lblSymbolMsg.Visible = true;
        }

        /// <summary>
        /// Formats the message with the arguments before showing it; a call with only one string
        /// argument binds to the overload above.
        /// </summary>
        private void SetSymbolMsg(string msg, params object[] args)
        {
            if (msg == null)
            {
                SetSymbolMsg(null);
                return;
            }

            SetSymbolMsg(String.Format(msg, args));
        }

        /// <summary>
        /// A null message hides the rule message label; any other text is shown there.
        /// </summary>
        private void SetRuleMsg(string msg)
        {
            if (msg == null)
            {
                lblRuleMessage.Visible = false;
                return;
            }

            lblRuleMessage.Text = msg;
            lblRuleMessage.Visible = true;
        }

        /// <summary>
        /// Formats with no arguments, so doubled braces in msg become single braces before the text
        /// is shown.
        /// </summary>
        private void SetRuleMsg2(string msg)
        {
            if (msg == null)
            {
                SetRuleMsg(null);
                return;
            }

            SetRuleMsg(String.Format(msg));
        }

        /// <summary>
        /// Suffix appended to a symbol in the list and in messages, with a leading space; AnySide
        /// and any other side give an empty string.
        /// </summary>
        private string GetSideStr(Fix.Side side)
        {
            switch (side)
            {
                case Fix.Side.Buy:
                    return " "+Resources.Buy1;

                case Fix.Side.Sell:
                    return " "+Resources.Sell1;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Removes the selected list entries when there are any, and otherwise removes every entry
        /// whose symbol appears in the combo text.
        /// </summary>
        private void btnRemoveSymbol_Click(object sender, EventArgs e)
        {
            IList selectedIndices;

            selectedIndices = lstSymbols.SelectedIndices;
            if (selectedIndices.Count != 0)
            {
                var globalList = new List<int>(selectedIndices.Count);
                foreach (int index in selectedIndices)
                    globalList.Add(index);

                // Indices are removed from highest to lowest so each removal leaves the remaining
                // indices valid; selected 1 and 3 are removed as 3, then 1.
                globalList.Sort((first, second) => second - first);
                foreach (int index in globalList)
                    lstSymbols.Items.RemoveAt(index);

                ApplyChangesEnabled = true;

                // With a selection the typed text is ignored; the combo text and the selection
                // clear each other, so both are rarely set.
                return;
            }

            // The warning is shown and then the method carries on to the text-based removal below.
            if (lstRules.SelectedItems.Count == 0 && 
                selectedIndices.Count == 0)
            {
                string msg =
String.Format(Resources.NoSymbolEntered);

                var ret = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Removal by typed text matches each symbol typed, trimmed, and ignores side. Every
            // entry with that symbol goes, whichever side it has.
            if (!String.IsNullOrWhiteSpace(cmbSymbol.Text))
            {
                string txtCombo = cmbSymbol.Text;

                HashSet<string> symbols;

                // Text without ';' is one symbol; otherwise each piece is trimmed into a set, so a
                // symbol typed twice counts once.
                if (!txtCombo.Contains(';'))
                {
                    symbols = new HashSet<string>(1);
                    symbols.Add(txtCombo.Trim());
                }
                else
                {
                    string[] symbolArray = txtCombo.Split(';');
                    symbols = new HashSet<string>(symbolArray.Length);

                    foreach (var item in symbolArray)
                        symbols.Add(item.Trim());
                }

                // Walks backwards so removing an item does not shift the ones still to be checked.
                for (int count = lstSymbols.Items.Count - 1; count >= 0; count --)
                {
                    DataItem<tuple<string, Fix.Side>> listItem = (DataItem<tuple<string, Fix.Side>>)lstSymbols.Items[count];
                    tuple<string, Fix.Side> itemData = listItem.Value;

                    if (!symbols.Contains(itemData.First))
                        continue;

                    lstSymbols.Items.RemoveAt(count);
                }
                
                // Marked as pending even when no entry matched.
                ApplyChangesEnabled = true;
            }
        }

        /// <summary>
        /// Empties the local list; the updaters change only when the edits are applied.
        /// </summary>
        private void btnRemoveAllSymbols_Click(object sender, EventArgs e)
        {
            lstSymbols.Items.Clear();

            ApplyChangesEnabled = true;
        }

        /// <summary>
        /// Typing clears the list selection, and selecting in the list clears the text, so Remove
        /// Symbol acts on only one of them. Clearing the text makes it empty, so the selection is
        /// not cleared in turn.
        /// </summary>
        private void cmbSymbol_TextChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(cmbSymbol.Text))
                lstSymbols.ClearSelected();

            UpdateAddAndRemoveSymbols();
        }

        private void lstSymbols_SelectedIndexChanged(object sender, EventArgs e)
        {
            int count;

            count = lstSymbols.SelectedItems.Count;
            if (count != 0)
                cmbSymbol.Text = "";

            UpdateAddAndRemoveSymbols();
        }

        /// <summary>
        /// Add needs non-blank text; Remove needs non-blank text or a selection; both need the
        /// symbol controls to be enabled.
        /// </summary>
        private void UpdateAddAndRemoveSymbols()
        {
            bool isEnabled = SymbolControlsEnabled;
            bool validCmbSymbolText = !String.IsNullOrWhiteSpace(cmbSymbol.Text);

            btnAddSymbols.Enabled = isEnabled && validCmbSymbolText ;
            btnRemoveSymbol.Enabled = isEnabled && (validCmbSymbolText || lstSymbols.SelectedItems.Count != 0);
        }

        /// <summary>
        /// Writes the list into the rule's updaters, one pass per side, while holding
        /// DirOrdDataManager.OrderSyncRoot so the changes happen as one step under that lock;
        /// refreshing the order updaters is done after the lock is released.
        /// </summary>
        public void ApplyChanges(ListViewItem item)
        {
            // The entries are copied out first so the work under the lock does not touch the list
            // box.
            List<tuple<string, Fix.Side>> list = new List<tuple<string, Side>>(lstSymbols.Items.Count);
            foreach (DataItem<tuple<string, Fix.Side>> listItem in lstSymbols.Items)
                list.Add(listItem.Value);

            PerRuleData rule = (PerRuleData)item.Tag;
            using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
            {
                bool ret = ApplyRule(rule, list, Fix.Side.Buy);
                ret |= ApplyRule(rule, list, Fix.Side.Sell);
                ret |= ApplyRule(rule, list, Fix.Side.AnySide);

                // When no side ends up with symbols, a new AnySide updater with no symbols is
                // created, which keeps an updater for the rule registered with the composite
                // updater.
                if (!ret)
                    CreateAndAddNewOrderColorUpdater(rule, Fix.Side.AnySide);
            }

            DirOrdDataManager.RefreshAllBiOrderUpdaters();

            _newRule = false;
        }

        /// <summary>
        /// Applies the list to the single selected rule; the warning box covers having no rule
        /// selected.
        /// </summary>
        private void ApplyChanges()
        {
            if (lstRules.SelectedItems.Count > 1)
            {
                Log.Error("Multiselect not enabled on rules list");
                return;
            }

            if (lstRules.SelectedItems.Count == 0)
            {
                string msg = String.Format(Resources.NoColorSelected);
                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ListViewItem item = lstRules.SelectedItems[0];
            ApplyChanges(item);
        }

        /// <summary>
        /// Asks whether to save pending edits and, on Yes, applies them to the rule at
        /// _lstRulesSelectedIndex, the rule the edits were made for, not the one just clicked. Any
        /// answer other than Yes returns false.
        /// </summary>
        private bool SuggestApplyChanges()
        {
            string msg = String.Format(Resources.SaveChangesTo, Resources.ColorRules) + "?";

            var ret = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            switch (ret)
            {
                case DialogResult.Yes:
                    ApplyChanges(lstRules.Items[_lstRulesSelectedIndex]);
                    return true;

                default:
                case DialogResult.No:
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds one side of a rule and reports whether that side now has symbols. Every
        /// existing updater for the side is recoloured and emptied, and the last one found receives
        /// the entries of exactly that side; one is created only if a matching entry exists. For
        /// entries (A, Buy) and (B, AnySide), the Buy pass returns true with A, the Sell pass
        /// false, the AnySide pass true with B.
        /// </summary>
        private bool ApplyRule(PerRuleData data, List<tuple<string, Side>> list, Side side)
        {
            UiOrderColorUpdater updater = null;
            foreach (UiOrderColorUpdater u in data.Updaters)
            {
                if (u.Side == side)
                {
                    updater = u;
                    updater.Color = data.Color;
                    updater.Symbols.Clear();
                }
            }

            foreach (var item in list)
            {
                if (item.Second == side)
                {
                    if (updater == null)
                        updater = CreateAndAddNewOrderColorUpdater(data, side);

                    updater.Symbols.Add(item.First);
                }
            }

            // The rule has no updater for this side and no symbols for it.
            if (updater == null)
                return false;

            if (updater.Symbols.Count != 0)
            {
                // A default rule's updater (or one emptied before) is registered here, once.
                var composite = DirOrdDataManager.GetOrCreateCompositeSymbolSideColorUpdater();
                if (!composite.Updaters.Contains(updater))
                    composite.Updaters.Add(updater);
                return true;
            }

            // An updater left empty is taken out of the composite updater, and the composite
            // itself may be dropped after that.
            var root = DirOrdDataManager.GetCompositeSymbolSideColorUpdater();
            if (root != null)
            {
                root.Updaters.Remove(updater);
                DirOrdDataManager.CheckRemoveCompositeSymbolSideColorUpdater();
            }

            return false;
        }

        /// <summary>
        /// Takes the item out of the list and detaches each of its updaters from the composite
        /// updater, refreshing the orders only if at least one was actually registered there.
        /// </summary>
        private void RemoveRule(ListViewItem item)
        {
            lstRules.Items.Remove(item);

            var root = DirOrdDataManager.GetCompositeSymbolSideColorUpdater();
            if (root == null)
                return;

            bool removed = false;
            PerRuleData data = (PerRuleData)item.Tag;
            foreach (UiOrderColorUpdater updater in data.Updaters)
            {
                if (root.Updaters.Remove(updater))
                    removed = true;
            }

            if (removed)
                DirOrdDataManager.RefreshAllBiOrderUpdaters();
        }

        /// <summary>
        /// A new updater is registered both with the composite updater and in the rule's own list,
        /// with the given side and the rule's current colour.
        /// </summary>
        private UiOrderColorUpdater CreateAndAddNewOrderColorUpdater(PerRuleData data, Side side)
        {
            UiOrderColorUpdater updater = new UiOrderColorUpdater();
            updater.Side = side;
            updater.Color = data.Color;

            DirOrdDataManager.GetOrCreateCompositeSymbolSideColorUpdater().Updaters.Add(updater);
            data.Updaters.Add(updater);

            return updater;
        }

        /// <summary>
        /// Builds the rule list from the updaters in the composite updater, or from three default
        /// updaters (AnySide, Buy and Sell, each with its own colour) when there is no composite
        /// yet. The defaults start without symbols and are not registered with the composite until
        /// a side gets symbols through ApplyRule.
        /// </summary>
        private void ImportActiveRules()
        {
            System.Collections.Generic.ICollection<IUiOrderUpdater> hightlightList;

            var root = DirOrdDataManager.GetCompositeSymbolSideColorUpdater();
            if (root != null)
            {
                hightlightList = root.Updaters;
            }
            else
            {
                hightlightList = new List<IUiOrderUpdater>(3);
                hightlightList.Add(new UiOrderColorUpdater(Side.AnySide, Color.FromArgb(0xC2, 0xFF, 0xA8)));
                hightlightList.Add(new UiOrderColorUpdater(Side.Buy, Color.FromArgb(0xC4, 0xE1, 0xFF)));
                hightlightList.Add(new UiOrderColorUpdater(Side.Sell, Color.FromArgb(0xFF, 0xC1, 0xB9)));
            }

            Dictionary<Color, PerRuleData> dataDic;
            
            // Updaters are grouped by colour, so one rule is created per distinct colour and holds
            // every updater with that colour.
            dataDic = new Dictionary<Color, PerRuleData>(hightlightList.Count);
            foreach (IUiOrderUpdater ou in hightlightList)
            {
                UiOrderColorUpdater colorUpdater = ou as UiOrderColorUpdater;
                if (colorUpdater == null)
                    continue;

                PerRuleData data;
                if (!dataDic.TryGetValue(colorUpdater.Color, out data))
                {
                    // AddRule creates its own PerRuleData; the Tag is then replaced with this one
                    // so the dictionary and the item share the same object.
                    var item = AddRule(colorUpdater.Color);
                    data = new PerRuleData();
                    data.Color = colorUpdater.Color;
                    item.Tag = data;

                    dataDic[colorUpdater.Color] = data;
                }

                data.Updaters.Add(colorUpdater);
            }
        }

        // We are assuming that the user will always select one and only one rule to highlight live orders on Order List
        //
        private void ImportSelectedRule()
        {
            ListViewItem item = lstRules.SelectedItems[0];
            LoadRule(item);
        }

        /// <summary>
        /// Returns the clipboard text, or shows a warning and returns null when there is none; the
        /// warning lists the available clipboard formats, including ones they can convert to, when
        /// they could be read.
        /// </summary>
        public String GetClipboardText()
        {
            if (Clipboard.ContainsText())
                return Clipboard.GetText();

            String[] formats = null;
            try
            {
                IDataObject iDataObject = Clipboard.GetDataObject();
                formats = iDataObject.GetFormats(true);
            }
            catch (Exception e)
            {
                // A failure here is only logged; the warning is then shown without the list of
                // formats.
                Log.Error("Error retrieving compatible Clipboard formats.", e);
            }

            string msg = Resources.InvalidPastedDataFormat;
            if (formats != null)
                msg += Environment.NewLine + Environment.NewLine + Resources.ClipboardFormats + ": " + Print.PrintEnumerable(formats, ", ");

            MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }

        /// <summary>
        /// Reads a pasted token as a side after lowercasing it, accepting the spellings listed
        /// here; any other token gives AnySide, which the caller treats as "not a side".
        /// </summary>
        private Side ConvertToOrderSide(string value)
        {
            switch (value.ToLower())
            {
                case "buy":
                case "compra":
                case "b":
                case "c":
                    return Side.Buy;

                case "sell":
                case "venda":
                case "s":
                case "v":
                    return Side.Sell;

                default:
                    return Side.AnySide;
            }
        }

        /// <summary>
        /// Pastes clipboard lines into the symbol list of the selected rule. Each line holds
        /// tab-separated tokens: one security symbol and, optionally, one side token in either
        /// order. Results are gathered into one message the same way AddSymbols does.
        /// </summary>
        private void PasteSymbols()
        {
            int count;

            count = lstRules.SelectedItems.Count;
            if (count == 0)
            {
                SetRuleMsg(String.Format(Resources.RuleNotSelected));
                return;
            }

            try
            {
                // Lines are split only on "\r\n", with empty lines dropped; text using bare "\n"
                // stays one line.
                string[] separators = { "\r\n" };
                string text = GetClipboardText();
                if (text == null)
                    return;

                text = text.Trim();

                string[] symbolList = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                var tubItem = new[] { '\t' };
                SeparatorStringBuilder succLog = null;
                SeparatorStringBuilder dupLog = null;
                SeparatorStringBuilder ignLog = null;
                SeparatorStringBuilder insLog = null;

                foreach (string symbolEntry in symbolList)
                {
                    string[] tmp = symbolEntry.Split(tubItem, StringSplitOptions.RemoveEmptyEntries);

                    Side side = Side.AnySide;
                    string symbol = null;
                    bool foundSymbol = false;
                    // Side tokens are checked before the symbol lookup, so a one-letter symbol
                    // that matches a side spelling is read as a side. The loop stops once both a
                    // symbol and a side are found, or at the first token that is neither.
                    foreach (string item in tmp)
                    {
                        var curSide = ConvertToOrderSide(item);
                        if (curSide != Side.AnySide)
                        {
                            side = curSide;
                            if (symbol != null)
                                break;
                            continue;
                        }

                        // The stored symbol is the security's own Symbol, not the token as pasted.
                        ISecurity security = FeedDataMngr.GetSecurityBySymbol(item.Trim());
                        if (security != null)
                        {
                            symbol = security.Symbol;
                            foundSymbol = true;
                            if (side != Side.AnySide)
                                break;
                            continue;
                        }

                        if (insLog == null)
                            insLog = new SeparatorStringBuilder(Environment.NewLine);

                        // The whole line is logged as invalid and the rest of its tokens are
                        // ignored.
                        insLog.AppendFormat(Resources.SymbolSideInsertedNotValid, symbolEntry.Trim());
                        break;
                    }// foreach (string item in tmp)

                    // Example layout shown with the warning: a symbol alone, or a symbol followed
                    // by a side token.
                    string pasteFormatMsg = Environment.NewLine + Environment.NewLine + Resources.ToPasteUseThisFormat + Environment.NewLine + Environment.NewLine +
                                            "PETR4         ou    PETR4  C" + Environment.NewLine +
                                            "PETR3         ou    PETR3  V" + Environment.NewLine +
                                            "VALE3         ou    VALE3 ''";

                    // The log accumulates over the paste, so once one line was invalid, every
                    // later line without a symbol asks again and shows all invalid lines so far.
                    // Answering No ends the paste; symbols already added stay in the list.
                    if (insLog != null && !foundSymbol)
                    {
                        var ret = FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                            Resources.ContinueImportingRemainingLines + Environment.NewLine + Environment.NewLine + insLog + pasteFormatMsg);

                        if (ret != DialogResult.Yes)
                            return;
                    }

                    string sideStr = GetSideStr(side);
                    // A line without a known symbol is skipped once the user has chosen to
                    // continue.
                    if (symbol == null)
                        continue;

                    switch (AddSymbol(symbol, side, sideStr))
                    {
                        default:
                            continue;

                        case AddSymbolResult.WasMerged:
                            if (succLog == null)
                                succLog = new SeparatorStringBuilder(", ");

                            succLog.Append(symbol + sideStr);

                            ApplyChangesEnabled = true;
                            continue;

                        case AddSymbolResult.WasAlreadyAdded:
                            if (dupLog == null)
                                dupLog = new SeparatorStringBuilder(", ");

                            dupLog.Append(symbol + sideStr);
                            continue;

                        case AddSymbolResult.UnknownSecurity:
                            if (ignLog == null)
                                ignLog = new SeparatorStringBuilder(", ");

                            ignLog.Append(symbol + sideStr);
                            continue;

                        case AddSymbolResult.Added:
                            break;
                    }

                    ApplyChangesEnabled = true;

                    lblSymbolMsg.Visible = false;
                }// foreach (string symbolEntry in symbolList)

                // Messages are grouped as in AddSymbols: merged, then already added, then unknown.
                if (succLog != null || dupLog != null || ignLog != null)
                {
                    StringBuilder sb = new StringBuilder(16);
                    if (succLog != null)
                    {
                        sb.Append(Resources.SymbolsWereMerged);
                        sb.Append(succLog);
                    }
                    if (dupLog != null)
                    {
                        if (sb.Length != 0)
                            sb.Append(" ");
                        sb.Append(Resources.SymbolsAlreadyAdded);
                        sb.Append(dupLog);
                    }
                    if (ignLog != null)
                    {
                        if (sb.Length != 0)
                            sb.Append(" ");

                        if (String.IsNullOrEmpty(ignLog.ToString()))
                            return;

                        sb.Append(Resources.UnrercognizedSymbols);
                        sb.Append(": ");
                        sb.Append(ignLog);
                    }

                    SetSymbolMsg(sb.ToString());
                }

                // Remove All is shown only when there are at least two symbols.
                if (lstSymbols.Items.Count > 1)
                {
                    btnRemoveAllSymbols.Visible = true;
                }
                else
                {
                    btnRemoveAllSymbols.Visible = false;
                }
            }
            catch (Exception e2)
            {
                // Any failure during the paste is logged and shown; the entries added before it
                // remain.
                string msg = Resources.UnexpectedError + "  " + Print.PrintException(e2);
                Log.Error(msg);
                MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            PasteSymbols();
        }

        /// <summary>
        /// Ctrl+V in the combo pastes lines as symbols through PasteSymbols, which also needs a
        /// rule to be selected.
        /// </summary>
        private void cmbSymbol_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Control && (e.KeyCode == Keys.V))
            {
                PasteSymbols();
            }
        }

        /// <summary>
        /// Sets the control texts from the localized resources, replacing the texts applied by
        /// InitializeComponent.
        /// </summary>
        private void InitControlNames()
        {
            chkBuySide.Text = Resources.Buy;
            chkSellSide.Text = Resources.Sell;
            rbtUseSuggested.Text = Resources.SuggestedFem;
            lblHightlightColors.Text = Resources.ColorRules;
            lblSymbolList.Text = Resources.SymbolList;
            lblSide.Text = Resources.Side;
            lblColor.Text = Resources.ColorPicker;
            lblClickToChangeColor.Text = Resources.ClickToChange;
            lblBiOrdersList.Text = Resources.BiOrdersList;
            btnUpdateRule.Text = Resources.RefreshText;
            btnAddRule.Text = Resources.AddAbrev6;
            btnRemoveRule.Text = Resources.Remove;
            btnAddSymbols.Text = Resources.AddSymbol;
            btnRemoveSymbol.Text = Resources.RemoveSymbol;
            btnApplyChanges.Text = Resources.ApplyChanges;
            btnRemoveAllSymbols.Text = Resources.RemoveAllSymbols;
            btnPaste.Text = Resources.PasteSymbols;
        }

        /// <summary>
        /// The suggestion starts hidden; the rules are read from the composite updater or from the
        /// defaults before the form appears.
        /// </summary>
        private void FrmConfigBiOrdersList_Load(object sender, EventArgs e)
        {
            SuggestedColorVisible = false;

            ImportActiveRules();
        }
        
        /// <summary>
        /// Selects the first rule and then clears every selection, which raises the selection
        /// handler each time; after the clear nothing is selected, so the block below always runs.
        /// It leaves the form with symbol editing off and Add/Remove rule disabled until the picker
        /// colour changes.
        /// </summary>
        private void FrmConfigBiOrdersList_Shown(object sender, EventArgs e)
        {
            if (lstRules.Items.Count != 0)
            {
                if (lstRules.SelectedItems.Count == 0)
                    lstRules.Items[0].Selected = true;
            }

            lstRules.SelectedIndices.Clear();
            if (lstRules.SelectedItems.Count == 0)
            {
                SymbolControlsEnabled = false;

                lblSuggestedColor.Visible = false;
                rbtUseSuggested.Visible = false;
                btnAddRule.Enabled = false;
                btnRemoveRule.Enabled = false;
                btnUpdateRule.Visible = false;
                btnRemoveAllSymbols.Visible = false;

                return;
            }
        }
        
        /// <summary>
        /// Offers to save pending edits; the answer never cancels the close.
        /// </summary>
        private void FrmConfigBiOrdersList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ApplyChangesEnabled)
                SuggestApplyChanges();
        }

        /// <summary>
        /// Symbol editing is available exactly while a rule is selected.
        /// </summary>
        private void CheckSymbolControlsEnabled()
        {
            SymbolControlsEnabled = lstRules.SelectedItems.Count != 0;
        }

        /// <summary>
        /// Both side handlers are wired to CheckedChanged and keep at least one side checked:
        /// unchecking the last one checks the other, so with Buy alone checked, clearing it
        /// switches to Sell.
        /// </summary>
        private void chkBuySide_Click(object sender, EventArgs e)
        {
            if (!chkBuySide.Checked && !chkSellSide.Checked)
                chkSellSide.Checked = true;
        }

        private void chkSellSide_Click(object sender, EventArgs e)
        {
            if (!chkSellSide.Checked && !chkBuySide.Checked)
                chkBuySide.Checked = true;
        }

        /// <summary>
        /// Applies the list to the selected rule, then clears the pending flag, the combo text and
        /// the Remove All button.
        /// </summary>
        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            btnApplyChanges.Enabled = false;

            if (!String.IsNullOrEmpty(cmbSymbol.Text))
                cmbSymbol.Text = "";
            
            if (btnRemoveAllSymbols.Visible)
                btnRemoveAllSymbols.Visible = false;

        }
    }
}
