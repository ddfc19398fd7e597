/*
 * Edits a list of named condition/action entries in two virtual-mode grids: the combo box picks
 * the entry, the upper grid edits its conditions and the lower grid its actions. The grids hold no
 * data of their own. CellValueNeeded reads from _curConditionSet and _curActionSet, and
 * CellValuePushed writes back into them, swapping in a new condition or action object when the
 * chosen type changes. LoadCond repoints those fields and rebuilds both grids under the
 * _selfUpdate lock, which keeps the value and check box handlers from acting on the form's own
 * control updates. User changes are reported through the Modified event, and parameter columns are
 * added or hidden on demand to match the row with the most parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix.UI
{
    public partial class FrmDictionary : Form
    {
        #region Members

        /// <summary>
        /// Action choices offered in the action grid's combo column; SetAction maps each value to
        /// the action class that replaces the row's current action.
        /// </summary>
        public enum Action
        {
            None,
            Remove,
            RemoveIfEqual,
            AssignValue,
            AssignValueIf,
            ValueTable,
            BlockNextMsgs,
            Multiply,
            ClearFieldIfOtherPresent,
            MoveValueToTag,
            SuppressMsgOnTag,
        }

        /// <summary>
        /// Condition choices for the condition grid; the value and push handlers map Equals to
        /// ValueFixCondition and NeverWas to NeverHadValueFixCondition.
        /// </summary>
        public enum Condition
        {
            None,
            Equals,
            NeverWas,
        }

        /// <summary>
        /// Prefix of the DataPropertyName given to every generated parameter column. The rest of
        /// the name is the zero-based parameter index, so a column named Param2 reads and writes
        /// parameter 2.
        /// </summary>
        private const string PARAMS_DATAPROPERTYNAME = "Param";
        /// <summary>
        /// The whole set being edited. Entries are added, removed and renamed in place, and the
        /// Conditions getter replaces this set with a trimmed clone.
        /// </summary>
        private FixConditionActionSet _conditions;
        /// <summary>
        /// The entry currently loaded into the grids and named in the combo box.
        /// </summary>
        private FixConditionActions _curCondActions;
        /// <summary>
        /// Row index of the placeholder action that NewRowNeeded appended to the model, or -1 when
        /// there is none. It is cleared once a value is pushed into that row.
        /// </summary>
        private int _actionNewRowIndex = -1;
        /// <summary>
        /// Row index of the placeholder condition appended by NewRowNeeded, or -1 when there is
        /// none; it follows the same rules as _actionNewRowIndex.
        /// </summary>
        private int _conditionNewRowIndex = -1;
        /// <summary>
        /// Condition list of _curCondActions that the condition grid reads and writes; LoadCond
        /// sets it together with _curActionSet.
        /// </summary>
        private FixConditionSet _curConditionSet;
        private FixActionSet _curActionSet;
        /// <summary>
        /// Held during LoadCond so the value and check box handlers skip work that the form's own
        /// control updates trigger.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// Combo items for the action column. CellValueNeeded returns these same instances, so a
        /// cell's value is always one of these objects.
        /// </summary>
        private DataItem<Action> _noneAction = new DataItem<Action>(Action.None, "<No action>");
        private DataItem<Action> _removeAction = new DataItem<Action>(Action.Remove, "Ignore field");
        private DataItem<Action> _removeActionIfEqual = new DataItem<Action>(Action.RemoveIfEqual, "Ignore if equal to last field");
        private DataItem<Action> _assignValueAction = new DataItem<Action>(Action.AssignValue, "Assign value");
        private DataItem<Action> _assignValueIfAction = new DataItem<Action>(Action.AssignValueIf, "Assign value If");
        private DataItem<Action> _valueTableAction = new DataItem<Action>(Action.ValueTable, "Value table");
        private DataItem<Action> _blockNextMsgsAction = new DataItem<Action>(Action.BlockNextMsgs, "Block next msgs");
        private DataItem<Action> _multiplyAction = new DataItem<Action>(Action.Multiply, "Multiply (DEBUG only)");
        private DataItem<Action> _clearFieldIfOtherPresentFixAction = new DataItem<Action>(Action.ClearFieldIfOtherPresent, "Ignore if other field present");
        private DataItem<Action> _moveValueToTagFixAction = new DataItem<Action>(Action.MoveValueToTag, "Move value to tag");
        private DataItem<Action> _suppressMsgAction = new DataItem<Action>(Action.SuppressMsgOnTag, "Supress msg on tag");

        /// <summary>
        /// Condition combo items returned by CellValueNeeded; the constructor adds only _equalsCond
        /// and _neverWasCond to the column's drop-down.
        /// </summary>
        private DataItem<Condition> _noneCond = DataItem.Make(Condition.None, "<No condition>");
        private DataItem<Condition> _equalsCond = DataItem.Make(Condition.Equals, "Equals");
        private DataItem<Condition> _neverWasCond = DataItem.Make(Condition.NeverWas, "Never was");

        /// <summary>
        /// Generated parameter columns in creation order; index i holds the column named colParamI.
        /// Columns are only ever added or hidden, never removed.
        /// </summary>
        private List<DataGridViewColumn> _actionParamColumns = new List<DataGridViewColumn>();
        private List<DataGridViewColumn> _condParamColumns = new List<DataGridViewColumn>();

        /// <summary>
        /// Runs the delayed grid-collapse callbacks some time after a grid loses focus.
        /// </summary>
        private Scheduler _scheduler;
        #endregion Members

        #region Public Methods

        public FrmDictionary()
        {
            InitializeComponent();

            // The drop-down order set here is the order the user sees, and it differs from the
            // enum order.
            this.colAction.DropDownWidth = 200;
            this.colAction.Items.Add(_noneAction);
            this.colAction.Items.Add(_removeAction);
            this.colAction.Items.Add(_removeActionIfEqual);
            this.colAction.Items.Add(_clearFieldIfOtherPresentFixAction);
            this.colAction.Items.Add(_assignValueAction);
            this.colAction.Items.Add(_valueTableAction);
            this.colAction.Items.Add(_blockNextMsgsAction);
            this.colAction.Items.Add(_moveValueToTagFixAction);
            this.colAction.Items.Add(_suppressMsgAction);

            this.colCondition.Items.Add(_equalsCond);
            this.colCondition.Items.Add(_neverWasCond);

            // The form is set as the synchronizing object for scheduled callbacks, because those
            // callbacks resize and hide controls.
            _scheduler = new Scheduler();
            _scheduler.SynchronizingObject = this;

            // Both grids start at full width with their remove buttons hidden. The null arguments
            // resolve to the EventArgs overload, which acts at once, whereas dtgAction_Leave
            // schedules the same work 300 ms later.
            this.dtgCondition_Leave_Delayed(null, null);
            this.dtgAction_Leave(null, null);
            // No set is loaded yet, so _conditions is null and this call only empties the combo
            // box.
            this.UpdateConditionsComboBox();

            // Keeps the split container wide and tall enough for the grids and their remove
            // buttons.
            this.spl.MinimumSize = new Size(578, 214);

            this.DoubleBuffered = true;
        }

        #endregion Public Methods

        #region Properties
        internal FixConditionActionSet Conditions
        {
            get
            {
                // The clone is trimmed and then replaces _conditions, so the trimmed clone is both
                // the stored set and what the caller receives. Each entry loses its conditions
                // still on FieldTag.Unknown and its NullFieldFixAction rows, which are what blank
                // rows and "<No action>" rows leave behind.
                var trimedConditions = (FixConditionActionSet)_conditions.Clone();
                foreach (FixConditionActions conditionActions in trimedConditions.Conditions)
                {
                    FixConditionSet condition = conditionActions.Condition;
                    FixActionSet actions = conditionActions.Actions;

                    // Example: conditions on Unknown and on tag 35 leave only the tag 35
                    // condition, and actions NullFieldFixAction plus ClearFieldFixAction leave
                    // only the ClearFieldFixAction.
                    condition.Conditions.RemoveAll(a => a.Tag == FieldTag.Unknown);
                    actions.Actions.RemoveAll( a => (a is NullFieldFixAction));
                }

                _conditions = trimedConditions;

                return _conditions;
            }
            set
            {
                // A null set is replaced by an empty one, and an empty set gets a single blank
                // entry, so there is always an entry to select and load.
                if (value != null)
                {
                    _conditions = value;
                }
                else
                {
                    _conditions = new FixConditionActionSet();
                }

                if (_conditions.Conditions.Count == 0)
                {
                    _conditions.Conditions.Add(new FixConditionActions(new FixConditionSet(), new FixActionSet()));
                }

                FixConditionActions firstCondAction = _conditions.Conditions.First();

                // Rebuilds the combo list and selects the first entry; the grids are loaded
                // through the combo box's selection change handler.
                UpdateConditionsComboBox(firstCondAction);
            }
        }

        internal bool HasPendingEdit
        {
            get
            {
                // True while either grid has a cell open in edit mode, meaning that cell's value
                // has not yet been pushed to the model.
                return dtgAction.IsCurrentCellInEditMode || dtgCondition.IsCurrentCellInEditMode;
            }
        }
        #endregion Properties

        #region Internal Methods

        
        internal void EndEdit()
        {
            // Ending the edit makes each virtual-mode grid push the edited value into the model
            // through its CellValuePushed handler.
            this.dtgAction.EndEdit();
            this.dtgCondition.EndEdit();
        }

        internal void Disable()
        {
            // Disables every child control and shows the grey Disabled labels over both grids.
            this.Enabled = false;
            this.lblActionsDisabled.Visible = true;
            this.lblConditionsDisabled.Visible = true;
        }

        #endregion Internal Methods

        private void dtgCondition_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = this.dtgCondition.Rows[e.RowIndex];
            // Parameter columns and read-only styling are recalculated only when a non-empty tag
            // has been committed; edits in other columns do not trigger this.
            if (this.dtgCondition.Columns[e.ColumnIndex].DataPropertyName == "FieldTag")
            {
                object val = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (val != null && !string.IsNullOrEmpty(val.ToString()))
                {
                    this.UpdateConditionParametersCount();
                }
            }
        }
        private void dtgCondition_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            
        }

        private void dtgCondition_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Skipped while LoadCond rebuilds the grid. Virtual mode asks for cell values again
            // whenever they are painted, so nothing is lost.
            if (this._selfUpdate.Locked)
            {
                return;
            }

            DataGridViewColumn curCol = this.dtgCondition.Columns[e.ColumnIndex];

            // The grid's own new row shows empty cells until the user starts typing in it.
            if (this.dtgCondition.Rows[e.RowIndex].IsNewRow)
            {
                e.Value = "";
                return;
            }

            // A row beyond the model has no condition to show, and the placeholder index is reset
            // here.
            if (e.RowIndex >= this._curConditionSet.Conditions.Count)
            {
                _conditionNewRowIndex = -1;

                return;
            }

            IFixCondition cond = this._curConditionSet.Conditions[e.RowIndex];

            FieldTag tag = cond.Tag;

            // FieldTag shows the numeric tag, FieldName shows the enum name, and Condition shows
            // the combo item for the condition's class. Example: a ValueFixCondition on tag 35
            // shows 35, the enum name for 35 (or 35 again if the enum has no such member), and
            // Equals.
            switch (curCol.DataPropertyName)
            {
                case "FieldTag":
                    e.Value = (int)tag;
                    return;

                case "FieldName":
                    e.Value = tag.ToString();
                    return;

                case "Condition":
                    if (cond is ValueFixCondition)
                    {
                        e.Value = _equalsCond;
                    }
                    else if (cond is NeverHadValueFixCondition)
                    {
                        e.Value = _neverWasCond;
                    }
                    else
                    {
                        e.Value = _noneCond;
                    }
                    return;
            }

            // Example: for column Param1, paramNum is 1, and a value is given only when the
            // condition has at least two parameters; otherwise the cell stays empty.
            if (curCol.DataPropertyName.StartsWith(PARAMS_DATAPROPERTYNAME))
            {
                int paramNum = int.Parse(curCol.DataPropertyName.Substring(PARAMS_DATAPROPERTYNAME.Length),
                    System.Globalization.CultureInfo.InvariantCulture);

                if (cond.NumParameters > paramNum)
                {
                    object paramVal = cond.GetParameter(paramNum);

                        e.Value = paramVal;
                }
            }
        }
        private void dtgCondition_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Ignored during LoadCond, like the value handler.
            if (this._selfUpdate.Locked)
            {
                return;
            }

            DataGridViewColumn curCol = this.dtgCondition.Columns[e.ColumnIndex];

            DataGridViewRow row = this.dtgCondition.Rows[e.RowIndex];
            // A push into the placeholder row means the user has filled it in, so LoadCond no
            // longer treats the row as a placeholder to discard.
            if (e.RowIndex == _conditionNewRowIndex)
            {
                _conditionNewRowIndex = -1;
            }

            // Row -1 is the header, and a row past the model has no condition to update.
            if (e.RowIndex == -1 || e.RowIndex >= this._curConditionSet.Conditions.Count)
            {
                return;
            }

            IFixCondition cond = this._curConditionSet.Conditions[e.RowIndex];

            bool notifyModified = false;

            // Saved before any change so that a replacement condition keeps the row's tag.
            FieldTag oldTag = cond.Tag;

            switch (curCol.DataPropertyName)
            {
                case "FieldTag":
                {
                    int newTag;
                    // Text that is not an integer leaves the tag unchanged. Example: "35" sets tag
                    // 35 and raises Modified only if the tag was something else. The name cell is
                    // repainted in either case.
                    if (Int32.TryParse((e.Value).ToString(), out newTag))
                    {
                        FieldTag tag = (FieldTag)newTag;

                        notifyModified = tag != oldTag;
                        cond.Tag = tag;
                    }
                    this.dtgCondition.InvalidateCell(this.colCondFieldName.Index, e.RowIndex);
                }
                    break;

                case "Condition":
                {
                    // The choice is read from the open editing ComboBox's SelectedItem rather than
                    // from e.Value. Choosing None leaves the row's condition untouched.
                    Condition action = ((DataItem<Condition>) (this.dtgCondition.EditingControl as ComboBox).SelectedItem).Value;
                    switch (action)
                    {
                        case Condition.None:
                            break;
                        case Condition.Equals:
                            // A type change replaces the condition with a fresh object that
                            // carries only the old tag, so its parameters start over. Choosing the
                            // type the condition already has keeps the object and raises no
                            // Modified.
                            if (!(cond is ValueFixCondition))
                            {
                                // Need to make a new Equal Action
                                ValueFixCondition newCond = new ValueFixCondition();
                                newCond.Tag = oldTag;
                                this._curConditionSet.Conditions[e.RowIndex] = newCond;
                                notifyModified = true;
                            }
                            break;
                        case Condition.NeverWas:
                            if (!(cond is NeverHadValueFixCondition))
                            {
                                NeverHadValueFixCondition newCond = new NeverHadValueFixCondition();
                                newCond.Tag = oldTag;
                                this._curConditionSet.Conditions[e.RowIndex] = newCond;
                                notifyModified = true;
                            }
                            break;
                        default:
                            break;
                    }

                    // The new type may take a different number of parameters, so the columns and
                    // read-only cells are recalculated.
                    UpdateConditionParametersCount();
                }
                    break;

                case "FieldName":
                    break;

                default:
                {
                    // A parameter edit always counts as a modification, even when the value is
                    // unchanged.
                    if (curCol.DataPropertyName.StartsWith(PARAMS_DATAPROPERTYNAME))
                    {
                        int paramNum = int.Parse(curCol.DataPropertyName.Substring(PARAMS_DATAPROPERTYNAME.Length),
                            System.Globalization.CultureInfo.InvariantCulture);

                        cond.SetParameter(paramNum, e.Value);
                        notifyModified = true;
                    }
                }
                    break;
            }

            if (notifyModified)
            {
                NotifyModified();
            }
        }
        private void dtgCondition_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Only one placeholder exists at a time; a further request while one is pending adds
            // nothing.
            if (_conditionNewRowIndex != -1)
            {
                return;
            }
            // Appends an empty ValueFixCondition so the new grid row has a model object to push
            // into. LoadCond removes it again if the user switches entries without filling it in.
            if (e.Row.Index >= this._curConditionSet.Conditions.Count)
            {
                var newCondition = new ValueFixCondition();

                this._curConditionSet.Conditions.Add(newCondition);

                _conditionNewRowIndex = e.Row.Index;
            }
        }

        /// <summary>
        /// Grows the parameter columns to the largest NumParameters among the current conditions,
        /// hides the extra columns and greys out the cells a row's condition does not use. Example:
        /// conditions with 2 and 0 parameters give visible colParam0 and colParam1, which are
        /// editable in row 0 and read-only Gainsboro in row 1.
        /// </summary>
        void UpdateConditionParametersCount()
        {
            int maxParams = 0;
            List<int > needsParams = new List<int>();

            foreach (IFixCondition cond in this._curConditionSet.Conditions)
            {
                int numCondParams = cond.NumParameters;
                if (numCondParams > maxParams)
                {
                    maxParams = numCondParams;
                }
                needsParams.Add(numCondParams);
            }

            // Columns are created once and then reused. Names follow the list count, so they stay
            // colParam0, colParam1 and so on, which matches the cell lookup by name below.
            while (_condParamColumns.Count < maxParams)
            {
                var newColumn = (new DataGridViewTextBoxColumn());
                newColumn.DataPropertyName = PARAMS_DATAPROPERTYNAME + _condParamColumns.Count.ToString();
                newColumn.Name = "col" + newColumn.DataPropertyName;
                newColumn.HeaderText = "Property #" + (_condParamColumns.Count + 1).ToString();

                _condParamColumns.Add(newColumn);
                this.dtgCondition.Columns.Add(newColumn);
            }

            // Columns beyond the current maximum are hidden rather than removed, and they are
            // shown again when a later entry needs that many.
            for (int i = maxParams; i < _condParamColumns.Count; i++)
            {
                _condParamColumns[i].Visible = false;
            }
            
            for (int i = 0; i < maxParams; i++)
            {
                _condParamColumns[i].Visible = true;

                // Check readonly
                for (int j = 0; j < needsParams.Count; j++)
                {
                    if (j == -1)
                    {
                        break;
                    }
                    // Model rows that do not yet have a grid row are skipped.
                    if (j >= this.dtgCondition.Rows.Count)
                    {
                        break;
                    }

                    DataGridViewCell cell = this.dtgCondition.Rows[j].Cells["colParam" + i.ToString()];
                    bool isReadonly = i >= needsParams[j];
                    cell.ReadOnly = isReadonly;
                    if (isReadonly)
                    {
                        cell.Style.BackColor = Color.Gainsboro;
                    }
                    else
                    {
                        cell.Style.BackColor = Color.White;
                    }
                }
            }
        }
        void dtgAction_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // After a tag edit, that row's name cell is refreshed so it shows the name of the new
            // tag.
            if (this.dtgAction.Columns[e.ColumnIndex].DataPropertyName == "FieldTag")
            {
                // Guards against indexes that no longer point into the grid before the cell is
                // refreshed.
                if (e.RowIndex < 0 || e.RowIndex >= this.dtgAction.Rows.Count
                    || e.ColumnIndex < 0 || e.ColumnIndex >= dtgAction.Columns.Count)
                {
                    return;
                }
                dtgAction.UpdateCellValue(this.colActionFieldName.Index, e.RowIndex);
            }
        }

        private void dtgAction_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridViewColumn curCol = this.dtgAction.Columns[e.ColumnIndex];

            // The grid's new row shows empty cells, as in the condition grid.
            if (this.dtgAction.Rows[e.RowIndex].IsNewRow)
            {
                e.Value = "";
                return;
            }

            // A row past the model has nothing to show.
            if (e.RowIndex >= this._curActionSet.Actions.Count)
            {
                return;
            }

            IFixAction action = this._curActionSet.Actions[e.RowIndex];
            var actionField = action as IFieldFixAction;

            // Only field actions show a tag, type and parameters; for any other action type every
            // cell stays empty.
            if (actionField != null)
            {
                switch (curCol.DataPropertyName)
                {
                    case "FieldTag":
                        e.Value = (int)actionField.Tag;
                        return;

                    case "FieldName":
                        e.Value = actionField.Tag.ToString();
                        return;

                    // The first matching type wins. Any action not listed here shows as <No
                    // action>, and so does a NullFieldFixAction row.
                    case "Action":
                        if (action is ClearFieldFixAction)
                        {
                            e.Value = this._removeAction;
                        }
                        else if (action is ClearFieldIfEqualToLastFixAction)
                        {
                            e.Value = _removeActionIfEqual;
                        }
                        else if (action is AssignValueFieldFixAction)
                        {
                            e.Value = _assignValueAction;
                        }
                        else if (action is AssignValueIfFieldFixAction)
                        {
                            e.Value = _assignValueIfAction;
                        }
                        else if (action is ValueTableFixAction)
                        {
                            e.Value = _valueTableAction;
                        }
                        else if (action is BlockNextMsgsAction)
                        {
                            e.Value = _blockNextMsgsAction;
                        }
                        else if (action is MultiplyFixAction)
                        {
                            e.Value = _multiplyAction;
                        }
                        else if (action is ClearFieldIfOtherPresentFixAction)
                        {
                            e.Value = _clearFieldIfOtherPresentFixAction;
                        }
                        else if (action is MoveValueToTagFixAction)
                        {
                            e.Value = _moveValueToTagFixAction;
                        }
                        else if (action is SuppressMsgOnTagAction)
                        {
                            e.Value = _suppressMsgAction;
                        }
                        else
                        {
                            e.Value = _noneAction;
                        }
                        return;
                }

                // Parameter cells follow the same ParamN naming and parameter-count check as the
                // condition grid.
                if (curCol.DataPropertyName.StartsWith(PARAMS_DATAPROPERTYNAME))
                {
                    int paramNum = int.Parse(curCol.DataPropertyName.Substring(PARAMS_DATAPROPERTYNAME.Length),
                        System.Globalization.CultureInfo.InvariantCulture);

                    if (action.NumParameters > paramNum)
                    {
                        object paramVal = action.GetParameter(paramNum);

                        e.Value = paramVal;
                    }
                }
            }
        }
        private void dtgAction_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridViewColumn curCol = this.dtgAction.Columns[e.ColumnIndex];

            // The row must already exist in the model; NewRowNeeded appends the placeholder before
            // the first push into a new row.
            IFixAction action = this._curActionSet.Actions[e.RowIndex];

            IFieldFixAction fieldAct = action as IFieldFixAction;

            // Once a value is pushed into the placeholder row, it counts as a real row.
            if (e.RowIndex == _actionNewRowIndex)
            {
                _actionNewRowIndex = -1;
            }

            bool notifyModified = false;

            switch (curCol.DataPropertyName)
            {
                case "FieldTag":
                {
                    int newTag;
                    // Non-field actions and non-numeric text leave the tag unchanged; the name
                    // cell is repainted in either case.
                    if (fieldAct != null && Int32.TryParse((e.Value).ToString(), out newTag))
                    {
                        FieldTag tag = (FieldTag)newTag;

                        if (tag != fieldAct.Tag)
                        {
                            notifyModified = true;
                        }

                        fieldAct.Tag = tag;
                    }
                    this.dtgAction.InvalidateCell(this.colActionFieldName.Index, e.RowIndex);
                }
                break;

                case "Action":
                {
                    // SetAction returns true only when the row's action class changes, so
                    // selecting the current action again raises no Modified.
                    Action actionType = ((DataItem<Action>) (this.dtgAction.EditingControl as ComboBox).SelectedItem).Value;

                        if (SetAction(this._curActionSet.Actions, e.RowIndex, actionType))
                        {
                            notifyModified = true;
                        }
                }
                break;

                case "FieldName":
                    break;

                default:
                {
                    if (curCol.DataPropertyName.StartsWith(PARAMS_DATAPROPERTYNAME))
                    {
                        int paramNum = int.Parse(curCol.DataPropertyName.Substring(PARAMS_DATAPROPERTYNAME.Length),
                            System.Globalization.CultureInfo.InvariantCulture);

                        // A parameter edit always counts as a modification, even when the value is
                        // unchanged.
                        action.SetParameter(paramNum, e.Value);
                        notifyModified = true;
                    }
                }
                    break;
            }

            if (notifyModified)
            {
                this.NotifyModified();
            }
        }

        /// <summary>
        /// Maps the chosen enum value to its action class. An enum value with no case is logged,
        /// and the row is left unchanged.
        /// </summary>
        private bool SetAction(IList<IFixAction> actions, int rowIndex, Action actionType)
        {
            switch (actionType)
            {
                case Action.None:
                    return this.SetAction<NullFieldFixAction>(actions, rowIndex);
                case Action.Remove:
                    return this.SetAction<ClearFieldFixAction>(actions, rowIndex);
                case Action.RemoveIfEqual:
                    return this.SetAction<ClearFieldIfEqualToLastFixAction>(actions, rowIndex);
                case Action.AssignValue:
                    return this.SetAction<AssignValueFieldFixAction>(actions, rowIndex);
                case Action.AssignValueIf:
                    return this.SetAction<AssignValueIfFieldFixAction>(actions, rowIndex);
                case Action.ValueTable:
                    return this.SetAction<ValueTableFixAction>(actions, rowIndex);
                case Action.BlockNextMsgs:
                    return this.SetAction<BlockNextMsgsAction>(actions, rowIndex);
                case Action.Multiply:
                    return this.SetAction<MultiplyFixAction>(actions, rowIndex);
                case Action.ClearFieldIfOtherPresent:
                    return this.SetAction<ClearFieldIfOtherPresentFixAction>(actions, rowIndex);
                case Action.MoveValueToTag:
                    return this.SetAction<MoveValueToTagFixAction>(actions, rowIndex );
                case Action.SuppressMsgOnTag:
                    return this.SetAction<SuppressMsgOnTagAction>(actions, rowIndex);
                default:
                    Log.Error("Unknown action in FrmDictionary.SetAction: {0}", actionType);
                    return false;
            }
        }

        /// <summary>
        /// Keeps the existing object when it is already of type T. Otherwise a new T goes into the
        /// row with the old tag copied over, so only the tag survives a type change. Parameter
        /// columns are recalculated in both cases, and the return value says whether a new object
        /// was made. Example: a ClearFieldFixAction on tag 35 switched to Assign value becomes a
        /// new AssignValueFieldFixAction on tag 35, and the method returns true.
        /// </summary>
        private bool SetAction<T>(IList<IFixAction> actions, int rowIndex) where T : class, IFieldFixAction, IFixAction, new()
        {
            bool newAction = false;
            IFixAction curAction = actions[rowIndex];
            var newT = curAction as T;
            if (newT == null)
            {
                newT = new T();
                newAction = true;
            }

            var curField = curAction as IFieldFixAction;
            if (curField != null)
            {
                newT.Tag = curField.Tag;
            }

            actions[rowIndex] = newT;

            this.UpdateActionParametersCount();

            return newAction;
        }

        private void dtgAction_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Only one action placeholder exists at a time.
            if (_actionNewRowIndex != -1)
            {
                return;
            }
            if (e.Row.Index >= this._curActionSet.Actions.Count)
            {
                // New rows start as NullFieldFixAction. The Conditions getter strips every such
                // action, so a row left at <No action> is dropped when the set is read.
                var newAction = new NullFieldFixAction();

                this._curActionSet.Actions.Add(newAction);

                _actionNewRowIndex = e.Row.Index;
            }
        }

        /// <summary>
        /// Works like UpdateConditionParametersCount but for actions. It looks up a grid row for
        /// every model action without a row-count check, so the grid must already have at least as
        /// many rows as _curActionSet has actions; LoadCond sets RowCount before calling it.
        /// </summary>
        void UpdateActionParametersCount()
        {
            int maxParams = 0;
            List<int > needsParams = new List<int>();

            foreach (IFixAction action in this._curActionSet.Actions)
            {
                int numActionParams = action.NumParameters;
                if (numActionParams > maxParams)
                {
                    maxParams = numActionParams;
                }
                needsParams.Add(numActionParams);
            }

            while (_actionParamColumns.Count < maxParams)
            {
                var newColumn = (new DataGridViewTextBoxColumn());
                newColumn.DataPropertyName = PARAMS_DATAPROPERTYNAME + _actionParamColumns.Count.ToString();
                newColumn.Name = "col" + newColumn.DataPropertyName;
                newColumn.HeaderText = "Property #" + (_actionParamColumns.Count + 1).ToString();

                _actionParamColumns.Add(newColumn);
                this.dtgAction.Columns.Add(newColumn);
            }

            for (int i = maxParams; i < _actionParamColumns.Count; i++)
            {
                _actionParamColumns[i].Visible = false;
            }

            for (int i = 0; i < maxParams; i++)
            {
                _actionParamColumns[i].Visible = true;

                // Check readonly
                for (int j = 0; j < needsParams.Count; j++)
                {
                    DataGridViewCell cell = this.dtgAction.Rows[j].Cells["colParam" + i.ToString()];
                    bool isReadonly = i >= needsParams[j];
                    cell.ReadOnly = isReadonly;
                    if (isReadonly)
                    {
                        cell.Style.BackColor = Color.Gainsboro;
                    }
                    else
                    {
                        cell.Style.BackColor = Color.White;
                    }
                }
            }
        }

        private void LoadCond(FixConditionActions condActions)
        {
            // Before switching, any placeholder left by NewRowNeeded in the previous entry is
            // removed, and both placeholder indices are reset to -1.
            if (this._curCondActions != null && _actionNewRowIndex != -1)
            {
                // Need to remove placeholder row of previous Conditions
                if (this._curCondActions.Actions.Actions.Count > _actionNewRowIndex)
                {
                    this._curCondActions.Actions.Actions.RemoveAt(_actionNewRowIndex);
                }
                else
                {
                    Log.Error("Can't remove NewRow Action at index {0}.", _actionNewRowIndex);
                }
                _actionNewRowIndex = -1;
            }
            if (this._curCondActions != null && _conditionNewRowIndex != -1)
            {
                if (this._curCondActions.Condition.Conditions.Count > _conditionNewRowIndex)
                {
                    this._curCondActions.Condition.Conditions.RemoveAt(_conditionNewRowIndex);
                }
                _conditionNewRowIndex = -1;
            }

            FixConditionSet conditionSet = condActions.Condition;
            FixActionSet actionSet = condActions.Actions;

            // Inside the lock, the model fields are set before the check boxes because the
            // CheckedChanged handlers write into _curConditionSet. In the other order those
            // handlers would write the new values into the previous entry. None of these updates
            // raises Modified.
            using (_selfUpdate.CreateLock())
            {
                this._curCondActions = condActions;
                this._curConditionSet = conditionSet;
                _curActionSet = actionSet;

                this.cmbConditions.Text = condActions.Name;
                this.chkReceived.Checked = conditionSet.MatchOnReceived;
                this.chkSent.Checked = conditionSet.MatchOnSent;

                // Clearing the rows first and then setting RowCount to count + 1 leaves one extra
                // row at the end for the grid's new row. Example: 3 actions give 4 rows, with rows
                // 0 to 2 backed by the model.
                this.dtgAction.Rows.Clear();
                this.dtgCondition.Rows.Clear();

                this.dtgAction.RowCount = actionSet.Actions.Count + 1;
                this.dtgCondition.RowCount = conditionSet.Conditions.Count + 1;

                // The name is written again if the combo text no longer matches after the grids
                // were rebuilt.
                if (this.cmbConditions.Text != condActions.Name)
                {
                    this.cmbConditions.Text = condActions.Name;
                }

                // These calls run last, once the rows exist, because they style cells row by row.
                this.UpdateConditionParametersCount();
                this.UpdateActionParametersCount();
            }
        }

        #region Event handling

        /// <summary>
        /// Raised with the form as its argument whenever the user changes the loaded set.
        /// </summary>
        public event Deleg<object> Modified;
        private void NotifyModified()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a call on null.
            Deleg<object> modified = this.Modified;
            if (modified != null)
            {
                modified(this);
            }
        }
        #endregion Event handling

        #region Control event handling

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Adds an empty entry with the first unused generated name and selects it. Example:
            // with New condition #1 and #2 already present, the loop tries #1 and #2 and settles
            // on #3.
            FixConditionActions cond = new FixConditionActions();
            cond.Condition = new FixConditionSet();
            cond.Actions = new FixActionSet();

            int i = 1;
            string name;
            while (true)
            {
                name = "New condition #" + i.ToString();

                if (!_conditions.Conditions.Any( c => c.Name == name))
                {
                    break;
                }
                i++;
            }

            cond.Name = name;

            this._conditions.Conditions.Add(cond);

            this.UpdateConditionsComboBox(cond);
        }

        private void dtgCondition_Enter(object sender, EventArgs e)
        {
            // Narrows the grid so it ends 2 pixels left of the remove button, and shows the
            // button.
            this.dtgCondition.Width = this.btnRemoveCondition.Left - this.dtgCondition.Left - 2;
            this.btnRemoveCondition.Visible = true;
        }

        private void dtgCondition_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            // Drops the pending placeholder row from both the model and the grid while its cells
            // still read tag 0 and name Unknown, that is, while the user has given it no tag.
            if (this._conditionNewRowIndex != -1 && this._conditionNewRowIndex < this.dtgCondition.Rows.Count)
            {
                DataGridViewRow newRow = this.dtgCondition.Rows[_conditionNewRowIndex];

                DataGridViewCell curTag = newRow.Cells["colCondFieldTag"];
                DataGridViewCell curName = newRow.Cells["colCondFieldName"];

                if (   (curTag.Value != null && curTag.Value.ToString() == "0")
                    && (curName.Value != null && curName.Value.ToString() == "Unknown"))
                {
                    this._curConditionSet.Conditions.RemoveAt(_conditionNewRowIndex);
                    dtgCondition.Rows.RemoveAt(_conditionNewRowIndex);
                }
            }
        }

        private void dtgCondition_Leave(object sender, EventArgs e)
        {
            // The collapse is delayed 300 ms. Clicking the remove button is what takes focus out
            // of the grid, and hiding the button at once would remove it while that click is still
            // in progress.
            _scheduler.AddMiliseconds(300, dtgCondition_Leave_Delayed, null);
        }

        /// <summary>
        /// Matches the scheduler callback signature; its null arguments resolve to the EventArgs
        /// overload below, which does the work.
        /// </summary>
        private void dtgCondition_Leave_Delayed(object sender, object userData)
        {
            dtgCondition_Leave_Delayed(null, null);
        }

        private void dtgCondition_Leave_Delayed(object sender, EventArgs e)
        {
            // Restores the grid to the full width of its split panel and hides the remove button.
            this.dtgCondition.Width = this.spl.Panel1.Width - this.dtgCondition.Left;
            this.btnRemoveCondition.Visible = false;
        }

        private void dtgAction_Enter(object sender, EventArgs e)
        {
            this.dtgAction.Width = this.btnRemoveAction.Left - this.dtgAction.Left - 2;
            this.btnRemoveAction.Visible = true;
        }

        private void dtgAction_Leave(object sender, EventArgs e)
        {
            _scheduler.AddMiliseconds(300, dtgAction_Leave_Delayed, null);
        }

        private void dtgAction_Leave_Delayed(object sender, object userData)
        {
            dtgAction_Leave_Delayed(null, null);
        }

        private void dtgAction_Leave_Delayed(object sender, EventArgs e)
        {
            this.dtgAction.Width = this.spl.Panel2.Width - this.dtgAction.Left;
            this.btnRemoveAction.Visible = false;
        }

        private void btnRemoveCondition_Click(object sender, EventArgs e)
        {
            // Removes every row that has a selected cell from both the grid and the model. Rows
            // are processed in ascending order, and each row's index is read just before it is
            // removed, so the grid and model indices shift together.
            List<DataGridViewRow> rows = GetSelectedRows(this.dtgCondition);

            foreach (var row in rows)
            {
                int i = row.Index;
                this.dtgCondition.Rows.Remove(row);
                if (i >= 0 && i < this._curConditionSet.Conditions.Count)
                {
                    this._curConditionSet.Conditions.RemoveAt(i);
                }

                // Keeps the placeholder index pointing at the same row after a row above it has
                // been removed.
                if (_conditionNewRowIndex > i)
                {
                    _conditionNewRowIndex--;
                }
            }

            // Modified is raised only if at least one row was removed.
            if (rows.Count > 0)
            {
                this.NotifyModified();
            }
        }

        private List<DataGridViewRow> GetSelectedRows(DataGridView dtg)
        {
            // Collects the rows that hold selected cells, lowest index first and each row once.
            // Example: selected cells in rows 3, 1 and 3 give rows 1 and 3.
            List<int> rowIndicies = new List<int>(dtg.SelectedCells.Count);
            foreach (DataGridViewCell cell in dtg.SelectedCells)
            {
                rowIndicies.Add(cell.RowIndex);
            }

            rowIndicies.Sort();

            List<DataGridViewRow> rows = new List<DataGridViewRow>(rowIndicies.Count);
            foreach (int i in rowIndicies.Distinct())
            {
                rows.Add(dtg.Rows[i]);
            }

            return rows;
        }
        private List<int> GetSelectedRowIndices(DataGridView dtg)
        {
            List<int> rowIndicies = new List<int>(dtg.SelectedCells.Count);
            foreach (DataGridViewCell cell in dtg.SelectedCells)
            {
                rowIndicies.Add(cell.RowIndex);
            }

            rowIndicies.Sort();

            return rowIndicies.Distinct().ToList();
        }
        private List<int> GetSelectedRowDecreasingIndices(DataGridView dtg)
        {
            // Works like GetSelectedRows but returns indices, highest first, so removing by index
            // leaves the lower indices valid. Example: cells in rows 1 and 3 give 3, then 1.
            List<int> rowIndicies = new List<int>(dtg.SelectedCells.Count);
            foreach (DataGridViewCell cell in dtg.SelectedCells)
            {
                rowIndicies.Add(cell.RowIndex);
            }

            rowIndicies.Sort();

            return rowIndicies.Distinct().Reverse().ToList();
        }


        private void btnRemoveAction_Click(object sender, EventArgs e)
        {
            List<int> rowIndicies = GetSelectedRowDecreasingIndices(this.dtgAction);

            // Delete the rows, starting from the highest index
            foreach (int i in rowIndicies)
            {
                // The model and the grid lose the same index together. The lower indices still to
                // come have not shifted, because only rows above them have been removed.
                this._curActionSet.Actions.RemoveAt(i);
                this.dtgAction.Rows.RemoveAt(i);

                if (_actionNewRowIndex > i)
                {
                    _actionNewRowIndex--;
                }
            }

            if (rowIndicies.Count > 0)
            {
                this.NotifyModified();
            }
        }

        private void chkSent_CheckedChanged(object sender, EventArgs e)
        {
            // Always writes the flag into the loaded condition set, but reports Modified only for
            // user clicks, not for LoadCond's updates made under the lock.
            this._curConditionSet.MatchOnSent = this.chkSent.Checked;

            if (!_selfUpdate.Locked)
            {
                this.NotifyModified();
            }
        }

        private void chkReceived_CheckedChanged(object sender, EventArgs e)
        {
            this._curConditionSet.MatchOnReceived = this.chkReceived.Checked;

            if (!_selfUpdate.Locked)
            {
                this.NotifyModified();
            }
        }

        private void dtgAction_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Header cells (row -1) and non-parameter columns get no tooltip. Example: hovering
            // over colParam1 shows GetParameterDescription(1) of that row's action.
            if (e.RowIndex == -1)
            {
                return;
            }

            DataGridViewColumn curCol = this.dtgAction.Columns[e.ColumnIndex];
            if (curCol.DataPropertyName.StartsWith(PARAMS_DATAPROPERTYNAME))
            {
                if (e.RowIndex >= this._curActionSet.Actions.Count)
                {
                    Log.Error("Invalid DataGrid RowIndex: {0} is more than existing actions in loaded FrmDictionary._curActionSet, which has a count of '{1}'", e.RowIndex, this._curActionSet.Actions.Count);
                    return;
                }
                int paramNum;
                // TryParse means a column name without a valid number gives no tooltip rather than
                // an exception.
                if (int.TryParse(curCol.DataPropertyName.Substring(PARAMS_DATAPROPERTYNAME.Length), out paramNum))
                {
                    string tooltip = this._curActionSet.Actions[e.RowIndex].GetParameterDescription(paramNum);
                    e.ToolTipText = tooltip;
                }
            }
        }
        private void UpdateConditionsComboBox()
        {
            // Rebuilds the list and reselects the currently selected entry, or nothing if no entry
            // is selected.
            FixConditionActions itemToSelect = DataItem<FixConditionActions>.GetSelectedItemOrDefault(this.cmbConditions, null);

            UpdateConditionsComboBox(itemToSelect);
        }
        private void UpdateConditionsComboBox(FixConditionActions condToSelect)
        {
            this.cmbConditions.Items.Clear();

            if (this._conditions == null)
            {
                return;
            }

            // Entries without a name get Unnamed #1, Unnamed #2 and so on in list order. The name
            // is written into the entry itself, so it stays with the set.
            int condsWithNoName = 0;
            foreach (FixConditionActions cond in this._conditions.Conditions)
            {
                if (string.IsNullOrEmpty(cond.Name))
                {
                    cond.Name = "Unnamed #" + (++condsWithNoName).ToString();
                }
                this.cmbConditions.Items.Add(new DataItem<FixConditionActions>(cond, cond.Name));
            }

            // With no entry to select, the list is rebuilt with no selection and the grids are not
            // reloaded.
            if (condToSelect != null)
            {
                DataItem<FixConditionActions>.SetSelectedItem(this.cmbConditions, condToSelect);
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which gives -2 here, so that case also
            // returns without a change.
            int newIndex = this.cmbConditions.SelectedIndex - 1;
            if (newIndex < 0)
            {
                return;
            }
            if (this.cmbConditions.Items.Count == 0)
            {
                return;
            }
            this.cmbConditions.SelectedIndex = newIndex;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // When nothing is selected (-1), this selects the first entry if there is one.
            int newIndex = this.cmbConditions.SelectedIndex + 1;
            if (newIndex >= this.cmbConditions.Items.Count)
            {
                return;
            }
            this.cmbConditions.SelectedIndex = newIndex;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // After confirmation, removes the loaded entry from the set and rebuilds the list. The
            // first remaining entry is then selected, and the selection change loads it.
            if (MessageBox.Show(this, string.Format("Remove item '{0}'?", this._curCondActions.Name),
                "Remove item", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            this._conditions.Conditions.Remove(this._curCondActions);

            this.UpdateConditionsComboBox();

            this.NotifyModified();

            if (this.cmbConditions.Items.Count > 0)
            {
                this.cmbConditions.SelectedIndex = 0;
            }
        }

        private void cmbConditions_TextUpdate(object sender, EventArgs e)
        {
            // Typing in the combo box renames the loaded entry; if the name is unchanged, no
            // Modified is raised.
            if (this._curCondActions.Name == this.cmbConditions.Text)
            {
                return ;
            }
            this._curCondActions.Name = this.cmbConditions.Text;
            this.NotifyModified();
        }


        private void cmbConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the chosen entry into the grids. A selection that yields no entry leaves the
            // grids as they are.
            FixConditionActions condActions = DataItem<FixConditionActions>.GetSelectedItemOrDefault(this.cmbConditions, null);
          
            if (condActions != null)
            {
                LoadCond(condActions);
            }
        }

        #endregion Control event handling
    }
}
