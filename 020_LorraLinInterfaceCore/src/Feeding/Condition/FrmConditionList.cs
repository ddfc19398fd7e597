/*
 * Keeps a single window that lists the if-then triggers of FeedDataMngr.IfThenTriggers and edits
 * one at a time. The grid is bound to a local BindingList holding the same IfThen objects; a
 * trigger built by CheckAddTrigger lives only there until SaveItem adds it to the shared list.
 * Selecting one row records _editIndex and shows a control built by the trigger in the second
 * collapse-panel item, whose Updated event marks pending changes. Leaving the row, closing or
 * applying first offers to accept edits pending inside the statements, then to save the trigger.
 */
namespace LorraLin.Interface.Core.Feeding.Condition {
    using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using static System.Environment;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using welterix.Common.UI.Controls;
using LorraLin.Logging;

    public partial class FrmConditionList : Form
    {
        internal const Boolean SHOW_BORDERS = false;
        /// <summary>
        /// The single window handed out by NewOrOpenInstance. A window that was closed is replaced,
        /// not reopened.
        /// </summary>
        private static FrmConditionList s_instance;

        /// <summary>
        /// Grid rows. These are the same IfThen objects as in FeedDataMngr.IfThenTriggers, plus new
        /// ones not yet saved, so saving edits the live trigger object.
        /// </summary>
        private BindingList<IfThen> _statements = new BindingList<IfThen>();
        private CollapsePanel _collapsePanel;
        /// <summary>
        /// Index in _statements of the row being edited, or -1 when there is none. The dialogs,
        /// Apply and Revert read the trigger at this index.
        /// </summary>
        private Int32 _editIndex = -1;
        /// <summary>
        /// Set when the edit control reports an update or when a new trigger is added. Cleared by
        /// saving, by discarding or by removing a row.
        /// </summary>
        private Boolean _pendingChanges = false;
        /// <summary>
        /// Control currently in the edit area, kept so that LoadItem can move its Updated
        /// subscription when it swaps controls.
        /// </summary>
        private Control _editControl;

        protected FrmConditionList()
        {
            InitializeComponent();

            // Only the designer's two columns show: the condition, bound to IfClause, and the
            // action, bound to ThenStatement.
            dtg.AutoGenerateColumns = false;
            dtg.DataSource = _statements;
        }

        internal static FrmConditionList NewOrOpenInstance()
        {
            FrmConditionList cl = s_instance;
            // Created is false before the window is shown and after it is closed, so such an
            // instance is dropped and a new one is returned for the caller to show.
            if(cl != null && cl.Created) {
                return cl;
            }
            cl = new FrmConditionList();
            s_instance = cl;
            return cl;
        }

        /// <summary>
        /// An open window lists the shared trigger list anew (a logoff empties it, a login loads the user's), its
        /// unapplied edits dropped.
        /// </summary>
        internal static void ReloadOpenInstance()
        {
            FrmConditionList cl = s_instance;
            if(cl == null || !cl.Created) {
                return;
            }
            cl._editIndex = -1;
            cl._pendingChanges = false;
            cl._statements.Clear();
            FeedDataMngr.IfThenTriggers.ForEach(cl._statements.Add);
            // Since _editIndex is already reset, the SelectionChanged this raises asks nothing and
            // shows the no-item message.
            cl.dtg.ClearSelection();
        }


        /// <summary>
        /// Adds a trigger on stat unless one with an equal condition already exists, selecting the
        /// row in either case. Every path returns null.
        /// </summary>
        internal String CheckAddTrigger(IStatement stat) {
            // check for already existing trigger with 
            // the exact same condition
            for(Int32 i = 0; i < _statements.Count; i++) {
                IfThen ifThen = _statements[i];
                // Equality is whatever Equals the condition class defines. On a match nothing is
                // added: any answer but Cancel returns with the existing row selected, and Cancel
                // also closes the window.
                if(ifThen.IfClause.Equals(stat)) {
                    SelectItem(i);
                    String msg = String.Format(Resources.AnIdenticalItemAlreadyExistsCreateNew, stat.ToString());
                    var r = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    Log.Trace("User selected '{0}' to frmConditionList.CheckAddTrigger() dialog '{1}'.", r, msg);
                    if(r != DialogResult.Cancel) {
                        return null;
                    }
                    Close();
                    return null;
                }
            }

            // An arithmetic expression or a symbol's price is not a true/false condition, so it is
            // wrapped as "expression <= its current value". For example, if it evaluates to 12.5
            // now, the condition becomes "expression <= 12.5", fixed at creation time.
            if(stat is DoubleOperator || stat is SymbolProperty) {
                DoubleValue dv = new DoubleValue();
                // A price that is still missing reads as double.MinValue here, and that value is
                // fixed into the condition.
                dv.Value = stat.EvalDouble();
 
                Comparer comp = new Comparer();
                comp.Type = Comparer.Types.LessOrEqual;
                comp.ClauseA = stat;
                comp.ClauseB = dv;
                stat = comp;
            }

            IfThen ifThen0 = new IfThen();
            ifThen0.IfClause = stat;
            Alert a = new Alert();
            // The alert names the condition as built. SaveItem rewrites this text if the user
            // leaves it unchanged, so that it shows the value set by then.
            a.Message = Resources.TriggerReached + ": " + stat.ToString();
            ifThen0.ThenStatement = a;

            _statements.Add(ifThen0);
            // SelectItem may first ask about the row edited before. The flag is raised only
            // afterwards, so that dialog is not about this new row.
            SelectItem(_statements.Count - 1);
            _pendingChanges = true;
            return null;
        }


        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The dialogs run only while a row is being edited. Answering Cancel in either of them
            // keeps the window open.
            if(_editIndex != -1) {
                Boolean dontClose = CheckPendingEditsAndPendingChangesAndShowDialogs();
                if(dontClose) {
                    e.Cancel = true;
                }
            }
        }


        private void FrmConditionList_Load(Object sender, System.EventArgs e)
        {
            dtg.ClearSelection();

            // The edit area is item 1 of this panel; SaveAlert, LoadItem and SetEditControlMessage
            // reach it by that index.
            _collapsePanel = new CollapsePanel();
            _collapsePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The panel fills the client width and stops 6 pixels above the Close button.
            _collapsePanel.Size = new System.Drawing.Size(ClientSize.Width, btnClose.Top - 6);
            Controls.Add(_collapsePanel);

            CollapsePanelItem cpi0 = new CollapsePanelItem(pnlConditionList, Resources.TriggerCondList, false);
            CollapsePanelItem cpi1 = new CollapsePanelItem(lblEditControlMessage, Resources.TriggerEdit, true);
            _collapsePanel.AddItem(cpi0);
            _collapsePanel.AddItem(cpi1);

            // The grid gets the shared list's own objects, not copies.
            List<IfThen> statements = FeedDataMngr.IfThenTriggers;
            foreach(IfThen ifThen in statements) {
                _statements.Add(ifThen);
            }
        }


        private void dtg_CellFormatting(Object sender, DataGridViewCellFormattingEventArgs e)
        {
            Object v = e.Value;
            // The bound columns hold statement objects, so their ToString text is what the grid
            // displays.
            if(v != null && !(v is String)){
                e.Value = v.ToString();
            }
        }

        /// <summary>
        /// Asks for a symbol and adds a condition on its last price (see CheckAddTrigger), whose
        /// value and alert the user then edits and applies.
        /// </summary>
        private void btnAdd_Click(Object sender, EventArgs e)
        {
            var frmInput = new FrmLineInput2();
            frmInput.ItemTitle = Resources.Symbol;
            frmInput.FormTitle = Text;
            // Cancel, or an input of only spaces, adds nothing.
            if(frmInput.ShowDialog(this) != DialogResult.OK || frmInput.TextValue.Trim().Length == 0) {
                return;
            }
            SymbolProperty price = new SymbolProperty();
            price.Property = SymbolProperty.Properties.LastTrade;
            // The symbol is trimmed and upper-cased: " msft " becomes "MSFT".
            price.Symbol = frmInput.TextValue.Trim().ToUpperInvariant();
            // A symbol no window shows has no price yet: its trades are asked for, as a window showing it does, and the
            // condition starts from the first that comes within 3 s.
            price.Active = true;
            // Waits up to 30 times 100 ms. EvalDouble stays double.MinValue until a first trade
            // arrives; if none arrives, CheckAddTrigger fixes that value into the condition.
            for(Int32 i = 0; i < 30 && price.EvalDouble() == double.MinValue; i++) {
                System.Threading.Thread.Sleep(100);
            }
            CheckAddTrigger(price);
            // The feed is switched off again. SaveItem sets the condition Active once the user
            // applies it.
            price.Active = false;
        }

        private IfThen GetSingleSelectedIfThen()
        {
            // Selected cells are reduced to distinct row indexes, so several cells of one row
            // still count as a single row.
            HashSet<Int32> rowSet = new HashSet<Int32>();
            foreach(DataGridViewCell cell in dtg.SelectedCells) {
                rowSet.Add(cell.RowIndex);
            }
            if(rowSet.Count == 0) {
                return null;
            }
            // While Remover takes a row out, the grid selects the next row by its index before the removal, which the
            // list no longer has.
            if(rowSet.Count > 1 || rowSet.Single() >= _statements.Count) {
                return null;
            }
            IfThen ifThen = _statements[rowSet.Single()];
            return ifThen;
        }

        private void dtg_SelectionChanged(Object sender, EventArgs e)
        {
            // prevent change of selection if there are pending edits
            if(_editIndex != -1) {
                // A true result means the user cancelled a dialog, so the edited row is selected
                // again instead of the new one.
                Boolean cancel = CheckPendingEditsAndPendingChangesAndShowDialogs();
                if(cancel) {
                    dtg.ClearSelection();
                    dtg.Rows[_editIndex].Selected = true;
                    return;
                }
            }

            // proceed with new selection
            IfThen ifThen = GetSingleSelectedIfThen();
            if(ifThen != null) {
                _editIndex = _statements.IndexOf(ifThen);
                LoadItem(ifThen);
            } else {
                btnApply.Enabled = false;
                btnRevert.Enabled = false;
                SetEditControlMessage(Resources.NoItemSelected);
            }
        }


        private void SaveItem(IfThen ifThen) {
            // Only an Alert action is written back from the widget; any other action is saved as
            // it already is.
            Alert alert = ifThen.ThenStatement as Alert;
            List<IfThen> statements = FeedDataMngr.IfThenTriggers;
            if(alert != null) {
                // Read before SaveAlert so that the check below can tell whether the user changed
                // the text.
                String message = alert.Message;
                SaveAlert(alert);
                // A new row's text kept as CheckAddTrigger wrote it names the condition with the value set now.
                if(!statements.Contains(ifThen) && alert.Message == message) {
                    alert.Message = Resources.TriggerReached + ": " + ifThen.IfClause;
                }
            }

            // A trigger from CheckAddTrigger enters the shared list only now, on its first save.
            if(!statements.Contains(ifThen)) {
                // newly added; save a reference
                statements.Add(ifThen);
            }

            Int32 index = _statements.IndexOf(ifThen);
            if(index != -1) {
                // Refreshes the row's cells, whose text comes from ToString of the edited objects.
                _statements.ResetItem(index);
            }

            // activate substatements
            if(ifThen.IfClause != null) {
                // The condition and the else action are switched on one at a time. The
                // IfThen.Active setter reaches the condition and the action but not the else
                // action.
                ifThen.IfClause.Active = true;
            }
            if(ifThen.ElseStatement != null) {
                ifThen.ElseStatement.Active = true;
            }

            // Rebuilds the edit control from the saved state.
            LoadItem(ifThen);
        }

        private void SaveAlert(Alert alert)
        {
            // The edit area is item 1. When it holds the message label or a non-alert action,
            // nothing is written.
            CollapsePanelItem item = _collapsePanel.GetItem(1);
            IfThenWidget itw = item.ChildControl as IfThenWidget;
            if(itw == null) {
                return;
            }
            AlertWidget aw = itw.ThenControl as AlertWidget;
            if(aw == null) {
                return;
            }
            aw.SaveAlert(alert);
        }


        private void LoadItem(IfThen ifThen) {
            // Create an edit control
            IStatement thenStat = ifThen.ThenStatement;
            // Each call builds a new control, so Revert shows the stored trigger afresh.
            Control control = ifThen.BuildControl();
            CollapsePanelItem cpi = _collapsePanel.GetItem(1);
            if(control == null) {
                // A statement that returns no control gets a label naming its text and its type
                // instead.
                Label l = new Label();
                l.Text = String.Format(Resources.StatementXImplementsNoControl, ifThen.ToString() + " (" + ifThen.GetType().FullName + ")");
                control = l;
            }

            // Moves the Updated subscription from the old control to the new one, so only the
            // control on screen can mark pending changes.
            if(_editControl != control) {
                if(_editControl is IUpdateable) {
                    ((IUpdateable) _editControl).Updated -= OnEditControlUpdated;
                }
                if(control is IUpdateable) {
                    ((IUpdateable) control).Updated += OnEditControlUpdated;
                }
            }
            control.Padding = new Padding(6);
            cpi.Collapsed = false;
            _editControl = control;

            _collapsePanel.ReplaceItemControl(1, control);
            _collapsePanel.UpdateSizes();
            _collapsePanel.NotifyCollapseChanged(cpi);

            btnApply.Enabled = true;
            btnRevert.Enabled = true;
        }

        /// <summary>
        /// Pending changes of the row edited so far are settled (saved or not) before the row at
        /// index becomes the edited one.
        /// </summary>
        private void SelectItem(Int32 index)
        {
            if(_pendingChanges) {
                CheckSavePendingChanges();
            }
            dtg.ClearSelection();
            // Selecting the row raises SelectionChanged, which builds the row's edit control.
            dtg.Rows[index].Selected = true;
            _editIndex = index;
        }

        /// <summary>
        /// Asks about the row being edited (whichever row is selected now). Returns true only on
        /// Cancel. Yes saves and No discards; both clear the pending flag.
        /// </summary>
        private Boolean CheckSavePendingChanges()
        {
            // Reads the trigger at _editIndex, so that index must name a row.
            IfThen ifThen = _statements[_editIndex];
            var r = MessageBox.Show(this,
                                    Resources.SaveChanges + NewLine + NewLine + Resources.Trigger + ":   " + ifThen,
                                    FrmMain.Instance.Text,
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch(r) {
                case DialogResult.Cancel: 
                    // Cancel leaves _pendingChanges set.
                    return true;
                case DialogResult.Yes:
                    SaveItem(ifThen);
                    break;
            }
            _pendingChanges = false;
            return false;
        }

        private void btnApply_Click(Object sender, EventArgs e)
        {
            // Apply is enabled only after LoadItem has shown a row for editing.
            IfThen ifThen = _statements[_editIndex];
            // Edits pending inside the statements are accepted first, so SaveItem writes the
            // accepted values.
            Boolean cancel = CheckPendingEditsAndShowAcceptDialog();
            if(cancel) {
                return;
            }
            SaveItem(ifThen);
            _pendingChanges = false;
        }

        private void btnRevert_Click(Object sender, EventArgs e)
        {
            // Only the edit control is rebuilt; _pendingChanges stays as it was.
            IfThen ifThen = _statements[_editIndex];
            LoadItem(ifThen);
        }

        private void btnClose_Click(Object sender, EventArgs e)
        {
            Close();
        }


        private void SetEditControlMessage(string message)
        {
            lblEditControlMessage.Text = message;
            // Puts the label back in the edit area in place of any edit control.
            _collapsePanel.ReplaceItemControl(1, lblEditControlMessage);
            _collapsePanel.UpdateSizes();
        }

        private void btnRemove_Click(Object sender, EventArgs e)
        {
            // With no single row selected, ifThen is null, and a Yes leaves both lists unchanged.
            IfThen ifThen = GetSingleSelectedIfThen();
            var r = MessageBox.Show(this, Resources.RemoveItem + NewLine + NewLine + ifThen, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if(r != DialogResult.Yes) {
                return;
            }
            // The edit state is cleared before removal, so the SelectionChanged raised by the
            // removal asks nothing about the removed row.
            _pendingChanges = false;
            _editIndex = -1;
            _statements.Remove(ifThen);
            Boolean removed = FeedDataMngr.IfThenTriggers.Remove(ifThen);
            if(ifThen != null) {
                // Switches the trigger's condition and action off through IfThen.Active.
                ifThen.Active = false;
            }
        }



        void OnEditControlUpdated(object sender)
        {
            // Any change reported by the edit control counts; no values are compared.
            _pendingChanges = true;
        }


        /// <summary>
        /// Returns true when the user cancelled either dialog. The save dialog appears only if
        /// pending changes remain after the first.
        /// </summary>
        private bool CheckPendingEditsAndPendingChangesAndShowDialogs()
        {
            Boolean cancel = CheckPendingEditsAndShowAcceptDialog();
            if(cancel) {
                return true;
            }
            if(_pendingChanges) {
                cancel = CheckSavePendingChanges();
                return cancel;
            }
            return false;
        }


        private bool CheckPendingEditsAndShowAcceptDialog()
        {
            // No dialog appears when no statement in the trigger's tree reports a pending edit. OK
            // accepts all of them; Cancel returns true.
            IfThen ifThen = _statements[_editIndex];
            StringBuilder sb = new StringBuilder();
            CollectPendingEdits(ifThen, sb);
            if(sb.Length != 0) {
                String msg = Resources.ThereArePendingEditsApply + NewLine + NewLine + sb.ToString();
                DialogResult r = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                Log.Trace("User answered with '{0}' to question: {1}", r, msg);
                if(r == DialogResult.OK) {
                    AcceptPendingEdits(ifThen);
                } else {
                    return true;
                }
            }
            return false;
        }


        private void CollectPendingEdits(IStatement stat, StringBuilder sb)
        {
            // Visits each statement before its children and adds one "statement -> pending" line
            // for each one whose PendingEditString is not null.
            String pendingString = stat.PendingEditString;
            if(pendingString != null) {
                sb.Append(stat.ToString());
                sb.Append(" -> ");
                sb.Append(pendingString);
                sb.AppendLine();
            }
            IList<IStatement> children = stat.Children;
            foreach(IStatement child in children) {
                CollectPendingEdits(child, sb);
            }
        }


        private void AcceptPendingEdits(IStatement stat)
        {
            // Called on every statement of the tree, parent before children, whether or not it has
            // a pending edit. The returned flags are ignored.
            stat.AcceptEdit();
            IList<IStatement> children = stat.Children;
            foreach(IStatement child in children) {
                AcceptPendingEdits(child);
            }
        }
    }
}
