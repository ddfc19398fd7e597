/*
 * Mirrors a set of WinForms controls into the columns of one DataRow, copying edits as strings (or
 * a bool for check boxes) and announcing each write through ValueUpdated. Each AddColumnControl
 * overload records a column for a control and hooks that control's change event. The matching
 * handler finds the column by control reference, returns early while updates are disabled or when
 * the row's table has no column of that name, then writes the cell and raises the event.
 * UpdateValues replays every handler to push all current control values at once. Assigning
 * FrmOrder subscribes to validation and warning changes, so UpdateStatus can publish an error,
 * warning or cleared status for this row on the group's form.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class VoMultiEditItem : IMultiEdit
    {
        private bool _isChildItem;
        /// <summary>
        /// When true, each change handler returns before writing the row;
        /// NotifyMultiEditRowInserted sets it back to false.
        /// </summary>
        private bool _disableUpdates;
        private VoMultiEdit _group;
        private DataRow _dataRow;
        private FrmOrder _frmOrder;
        private string _frmValidationError;
        private IxnoZa.Structures.VirtualOrder _virtualOrder;
        /// <summary>
        /// Stays -1 until a caller assigns it; ToString shows it as is.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// Kept in the order columns were added. Every lookup scans linearly and returns the first
        /// match, so a duplicate name or control always resolves to its earliest entry.
        /// </summary>
        private List<MultiEditColumn> _columns = new List<MultiEditColumn>();
        /// <summary>
        /// Keyed by control reference; only the combo box handler consults it, to rewrite the text
        /// before it is stored.
        /// </summary>
        private Dictionary<Control, Action<Control, MultiEditTextParsingArgs>> _customTextParser = new Dictionary<Control, Action<Control, MultiEditTextParsingArgs>>();
        private Dictionary<Control, Action<Control, MultiEditTextAssignArgs>> _customTextAssigner = new Dictionary<Control, Action<Control, MultiEditTextAssignArgs>>();

        public VoMultiEditItem(bool isChildItem)
        {
            this._isChildItem = isChildItem;
        }

        /// <summary>
        /// The empty accessors discard subscribers, and the event is never raised; per-column
        /// changes are reported through ValueUpdated instead.
        /// </summary>
        public event EventHandler<MultiEditEventArgs> ColumnUpdated { add { } remove { } }
        /// <summary>
        /// Raised with this item and the changed column after a handler has written the row, and
        /// also when empty text left the cell unchanged.
        /// </summary>
        public event Deleg<object, MultiEditColumn> ValueUpdated;

        public object Data { get { return _dataRow; } }
        public int Index { get { return _index; } set { _index = value; } }
        public bool IsChildItem { get { return _isChildItem; } set { _isChildItem = value; } }
        public bool DisableUpdates { get { return _disableUpdates; } set { _disableUpdates = value; } }
        /// <summary>
        /// Fixed answers this item gives to the IMultiEdit contract.
        /// </summary>
        public bool IsMasterMultiEdit { get { return false; } }
        public bool IsExecuting { get { return true; } }
        public bool IsLoaded { get { return false; } }

        public IMultiEditGroup MultiEditGroup { get { return _group; } }
        public List<MultiEditColumn> Columns { get { return _columns; } }
        public DataRow DataRow
        {
            get
            {
                return _dataRow;
            }
            // Assigning a row immediately overwrites the cell of every registered column with its
            // control's current text, including empty text. Unlike the handlers there is no
            // Contains check, so each column name has to exist in the new row's table.
            set
            {
                _dataRow = value;
                foreach (MultiEditColumn mec in _columns)
                {
                    _dataRow[mec.Name] = mec.ControlText;
                }
            }
        }
        public IxnoZa.Structures.VirtualOrder VirtualOrder { get { return _virtualOrder; } set { _virtualOrder = value; } }
        public string FrmValidationError { get { return _frmValidationError; } set { _frmValidationError = value; } }
        public VoMultiEdit Group { get { return _group; } set { _group = value; } }

        /// <summary>
        /// Only the column list is cleared; the control event subscriptions and custom parsers
        /// remain, so later events from those controls end in the column-not-found log path.
        /// </summary>
        public void Reset()
        {
            _columns.Clear();
        }

        /// <summary>
        /// Only the two combo box overloads call this, so only combo boxes forward enabled-state
        /// changes to the group.
        /// </summary>
        private void RegisterCallbacks(Control control)
        {
            control.EnabledChanged += OnEnabledChanged;
        }

        /// <summary>
        /// Every column starts non-editable. Adding the same control again appends another entry
        /// and subscribes the handler a second time, so each change then runs twice against the
        /// first entry.
        /// </summary>
        public MultiEditColumn AddColumnControl(TextBox txt, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = txt;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            txt.TextChanged += OnTextBoxTextChanged;
            return ret;
        }

        public MultiEditColumn AddColumnControl(TextBox txt, string name, string text, MultiEditOptions options, IFormatProvider format)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = txt;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            txt.TextChanged += OnTextBoxTextChanged;
            return ret;
        }

        public MultiEditColumn AddColumnControl(TextBox txt, string name, string text)
        {
            return AddColumnControl(txt, name, text, MultiEditOptions.None);
        }

        public MultiEditColumn AddColumnControl(ComboBox cmb, string name, string text)
        {
            return AddColumnControl(cmb, name, text, MultiEditOptions.None);
        }

        /// <summary>
        /// Shares the combo box handler, which casts the sender to ComboBox.
        /// </summary>
        public MultiEditColumn AddColumnControl(UcCmbSymbol cmb, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = cmb;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            cmb.TextChanged += OnComboBoxTextChanged;
            RegisterCallbacks(cmb);

            return ret;
        }

        public MultiEditColumn AddColumnControl(ComboBox cmb, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = cmb;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            cmb.TextChanged += OnComboBoxTextChanged;
            RegisterCallbacks(cmb);

            return ret;
        }

        public MultiEditColumn AddColumnControl(NumericUpDown nud, string name, string text)
        {
            return AddColumnControl(nud, name, text, MultiEditOptions.None);
        }

        public MultiEditColumn AddColumnControl(NumericUpDown nud, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = nud;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            nud.ValueChanged += OnNudValueChanged;

            return ret;
        }

        public MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text)
        {
            // Without an explicit provider, date columns are parsed with the invariant culture.
            return AddColumnControl(dtp, name, text, MultiEditOptions.None, CultureInfo.InvariantCulture);
        }

        public MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, IFormatProvider format)
        {
            return AddColumnControl(dtp, name, text, MultiEditOptions.None, format);
        }

        public MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, MultiEditOptions options)
        {
            return AddColumnControl(dtp, name, text, options, CultureInfo.InvariantCulture);
        }

        public MultiEditColumn AddColumnControl(DateTimePicker dtp, string name, string text, MultiEditOptions options, IFormatProvider format)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = dtp;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;
            // The handler later uses this provider to parse the picker text when the column name
            // contains "Date".
            ret.Format = format;

            _columns.Add(ret);
            dtp.ValueChanged += OnDtpValueChanged;
            return ret;
        }

        public MultiEditColumn AddColumnControl(CheckBox chk, string name, string text)
        {
            return AddColumnControl(chk, name, text, MultiEditOptions.None);
        }

        public MultiEditColumn AddColumnControl(CheckBox chk, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = chk;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            chk.CheckedChanged += OnChkCheckedChanged;
            return ret;
        }

        public MultiEditColumn AddColumnControl(Label lbl, string name, string text, MultiEditOptions options)
        {
            MultiEditColumn ret = new MultiEditColumn();
            ret.Control = lbl;
            ret.Name = name;
            ret.Text = text;
            ret.Editable = false;

            _columns.Add(ret);
            lbl.TextChanged += OnLabelTextChanged;

            return ret;
        }

        /// <summary>
        /// GetColumn returns null for an unknown name, so every listed name has to be registered
        /// before it is grouped.
        /// </summary>
        public void SetGroup(int groupId, params string[] controlNames)
        {
            foreach (string columnName in controlNames)
            {
                MultiEditColumn mec = GetColumn(columnName);
                mec.GroupId = groupId;
            }
        }

        /// <summary>
        /// The column lookup runs before the disable check, so an unregistered combo box is logged
        /// even while updates are disabled.
        /// </summary>
        private void OnComboBoxTextChanged(object sender, EventArgs e)
        {
            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
            {
                Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                return;
            }

            if (_disableUpdates)
                return;

            ComboBox cmb = (ComboBox)sender;
            string text =  cmb.Text;

            Action<Control, MultiEditTextParsingArgs> parse;
            // A registered parser can replace the text through args.Text, for example to turn a
            // display string into a stored code.
            if (_customTextParser.TryGetValue(cmb, out parse))
            {
                MultiEditTextParsingArgs args = new MultiEditTextParsingArgs();
                args.Text = text;
                parse(cmb, args);
                text = args.Text;
            }

            // Returns without notifying when the row's table lacks this column, so controls with
            // no matching column are simply ignored.
            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            object columnValue = _dataRow[mec.Name];
            Log.Info("VoMeItem.OnComboBoxTextChanged( mec.Name={0} ) - Value: '{1}' -> '{2}'", mec.Name, columnValue, text);

            // Empty text never clears the cell; the previous value stays, but listeners are still
            // notified.
            if (!string.IsNullOrEmpty(text))
                _dataRow[mec.Name] = text;

            NotifyValueUpdated(mec);
        }

        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            if (_disableUpdates)
                return;

            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
            {
                Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                return;
            }

            // Marks the column as holding the control's value again, undoing a SetSubValue.
            mec.SubValue = false;
            TextBox txt = (TextBox)sender;

            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            if (!string.IsNullOrEmpty(txt.Text))
                _dataRow[mec.Name] = txt.Text;

            NotifyValueUpdated(mec);
        }

        private void OnLabelTextChanged(object sender, EventArgs e)
        {
            if (_disableUpdates)
                return;

            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
            {
                Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                return;
            }

            mec.SubValue = false;
            Label lbl = (Label)sender;

            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            // Reads the column's ControlText rather than the label's Text, the same value the
            // DataRow setter copies.
            if (!string.IsNullOrEmpty(mec.ControlText))
                _dataRow[mec.Name] = mec.ControlText;

            NotifyValueUpdated(mec);
        }

        private void OnNudValueChanged(object sender, EventArgs e)
        {
            if (_disableUpdates)
                return;

            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
             {
                 Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                 return;
            }

            mec.SubValue = false;

            NumericUpDown nud = (NumericUpDown)sender;

            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            // A decimal's string is never empty, so this always writes. It uses the current
            // culture, so 1.5 is stored as "1,5" under a comma-decimal culture.
            if (!string.IsNullOrEmpty(nud.Value.ToString()))
                _dataRow[mec.Name] = nud.Value.ToString();

            NotifyValueUpdated(mec);
        }

        private void OnDtpValueChanged(object sender, EventArgs e)
        {
            if (_disableUpdates)
                return;

            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
            {
                Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                return;
            }
            mec.SubValue = false;

            DateTimePicker dtp = (DateTimePicker)sender;
      
            // When the picker shows no text, its time of day in HH:mm:ss form is used instead.
            string text = dtp.Text;
            if (String.IsNullOrEmpty(text))
            {
                text = dtp.Value.ToString("HH:mm:ss");
            }

            // The check is case-sensitive. A matching column's text is parsed with the column's
            // provider and rewritten as day/month/year; if parsing fails, the picker's Value is
            // formatted instead. The slash in that pattern takes the current culture's date
            // separator.
            if (mec.Name.Contains("Date"))
            {
                DateTime d;
                if (DateTime.TryParse(text, mec.Format, DateTimeStyles.None, out d))
                {
                    text = d.ToString("dd/MM/yyyy");
                }
                else
                {
                    text = dtp.Value.ToString("dd/MM/yyyy");
                }
            }

            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            if (!string.IsNullOrEmpty(text))
                _dataRow[mec.Name] = text;

            NotifyValueUpdated(mec);
        }

        private void OnChkCheckedChanged(object sender, EventArgs e)
        {
            if (_disableUpdates)
                return;

            MultiEditColumn mec = GetColumn(sender);
            if (mec == null)
            {
                Log.Error("Não foi possível encontrar a coluna para {0} no VoMultiEditItem", sender);
                return;
            }

            CheckBox dtp = (CheckBox)sender;

            if (!_dataRow.Table.Columns.Contains(mec.Name))
                return;

            // Stores the bool itself, false included, and leaves SubValue as it was.
            _dataRow[mec.Name] = dtp.Checked;

            NotifyValueUpdated(mec);
        }

        /// <summary>
        /// Compares by reference. Handlers pass the sender as object, so they bind to this overload
        /// rather than the public Control one.
        /// </summary>
        private MultiEditColumn GetColumn(object control)
        {
            foreach (MultiEditColumn mec in _columns)
            {
                if (mec.Control == control)
                    return mec;
            }
            return null;
        }

        /// <summary>
        /// The name match is exact and case-sensitive; the first registered column with that name
        /// wins.
        /// </summary>
        public MultiEditColumn GetColumn(string name)
        {
            foreach (MultiEditColumn mec in _columns)
            {
                if (mec.Name == name)
                    return mec;
            }
            return null;
        }

        public MultiEditColumn GetColumn(Control control)
        {
            foreach (MultiEditColumn mec in _columns)
            {
                if (mec.Control == control)
                    return mec;
            }
            return null;
        }

        /// <summary>
        /// A null callback removes any existing parser, and a non-null one replaces it.
        /// </summary>
        public void AddCustomTextParser(Control control, Action<Control, MultiEditTextParsingArgs> callback)
        {
            if (callback != null)
                _customTextParser[control] = callback;
            else
                _customTextParser.Remove(control);
        }

        public Action<Control, MultiEditTextParsingArgs> GetCustomTextParser(Control control)
        {
            return _customTextParser.Get<Control, Action<Control, MultiEditTextParsingArgs>>(control);
        }

        /// <summary>
        /// As with parsers, null removes the entry and any other value replaces it.
        /// </summary>
        public void AddCustomTextAssigner(Control control, Action<Control, MultiEditTextAssignArgs> callback)
        {
            if (callback != null)
                _customTextAssigner[control] = callback;
            else
                _customTextAssigner.Remove(control);
        }

        public Action<Control, MultiEditTextAssignArgs> GetCustomTextAssigner(Control control)
        {
            return _customTextAssigner.Get<Control, Action<Control, MultiEditTextAssignArgs>>(control);
        }

        public void SetColumnDefaultIncrement(string name, decimal increment)
        {
        }

        /// <summary>
        /// Find returns null for an unknown name, so the column must be registered first; repeated
        /// calls add further handlers rather than replacing them.
        /// </summary>
        public void AddValidation(string name, Action<object, MultiEditValidationArgs> validation)
        {
            MultiEditColumn mec = _columns.Find(c => c.Name == name);
            mec.Validation += validation;
        }

        public void SetColumnEditable(string name, bool editable)
        {
        }

        public void SetColumnEnabled(string name, bool enabled)
        {
        }

        /// <summary>
        /// Writes straight to the row with no Contains check and no ValueUpdated. The next text,
        /// label, numeric or date change on that control resets SubValue and may overwrite the
        /// value.
        /// </summary>
        public void SetSubValue(string name, string value)
        {
            MultiEditColumn mec = GetColumn(name);
            mec.SubValue = true;

            _dataRow[name] = value;
        }

        public FrmOrder FrmOrder
        {
            get
            {
                return _frmOrder;
            }
            // Each assignment adds new subscriptions without removing earlier ones, so assigning
            // more than once makes UpdateStatus run once per assignment on every event.
            set
            {
                _frmOrder = value;
                _frmOrder.ActiveOrderForm.ErrorValidator.ValidationUpdated += OnValidationUpdated;
                _frmOrder.UcWarning.Updated += OnUcWarningUpdated;
            }
        }

        /// <summary>
        /// Errors take priority over warnings, and warnings over a cleared status; the messages are
        /// joined with line breaks.
        /// </summary>
        public void UpdateStatus()
        {
            if (_frmOrder == null)
                return;

            StringBuilder strb = new StringBuilder();

            Validator validator = _frmOrder.ActiveOrderForm.ErrorValidator;
            Dictionary<Control, string> errs = validator.ErrorMessages;
            ICollection<string> warnings = _frmOrder.UcWarning.ActiveWarnings;

            // The form-level error is added under the order form itself as key, so it counts
            // alongside the per-control errors.
            if (!string.IsNullOrEmpty(_frmValidationError))
                errs[_frmOrder] = _frmValidationError;

            if (errs.Count > 0)
            {
                _group.FrmMultiEdit.SetStatus(_dataRow, "Erros de validação: " + Print.PrintEnumerable(errs.Values, "\n"), FrmMultiEdit.StatusLevel.Error);
            }
            else if (warnings.Count > 0)
            {
                _group.FrmMultiEdit.SetStatus(_dataRow, "Alertas: " + Print.PrintEnumerable(warnings, "\n"), FrmMultiEdit.StatusLevel.BlockingWarning);
            }
            else
            {
                // Clears only a detached row or one not marked Complete, so a row already marked
                // Complete keeps that level after a clean validation.
                if (_dataRow.RowState == DataRowState.Detached || _group.FrmMultiEdit.GetStatusLevel(_dataRow) != FrmMultiEdit.StatusLevel.Complete)
                    _group.FrmMultiEdit.SetStatus(_dataRow, null, FrmMultiEdit.StatusLevel.None);
            }
        }

        /// <summary>
        /// Each handler still honours DisableUpdates, so while updates are disabled this replay
        /// writes nothing. The using block releases the column-show lock even if a handler throws.
        /// </summary>
        public void UpdateValues()
        {
            _frmOrder.UiSelfUpdates = false;

            using (Group.DisableColumnShow.CreateLock())
            {
                foreach (MultiEditColumn mec in _columns)
                {
                    EventArgs ev = new EventArgs();

                    // The type checks don't overlap, so each column triggers at most one handler.
                    Control ctl = mec.Control;
                    TextBox txt = ctl as TextBox;
                    if (txt != null)
                        OnTextBoxTextChanged(txt, ev);

                    ComboBox cmb = ctl as ComboBox;
                    if (cmb != null)
                        OnComboBoxTextChanged(cmb, ev);

                    NumericUpDown nud = ctl as NumericUpDown;
                    if (nud != null)
                        OnNudValueChanged(nud, ev);

                    DateTimePicker dtp = ctl as DateTimePicker;
                    if (dtp != null)
                        OnDtpValueChanged(dtp, ev);

                    CheckBox chk = ctl as CheckBox;
                    if (chk != null)
                        OnChkCheckedChanged(chk, ev);

                    Label lbl = ctl as Label;
                    if (lbl != null)
                        OnLabelTextChanged(lbl, ev);

                }
            }
        }

        private void OnValidationUpdated(object sender, Control control, bool valid, string error)
        {
            UpdateStatus();
        }

        private void OnUcWarningUpdated()
        {
            UpdateStatus();
        }

        /// <summary>
        /// Forwards the new state only when the control or its parent is enabled; if both are
        /// disabled, the group is not told. Every matching entry forwards, so duplicates report
        /// twice.
        /// </summary>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            foreach (MultiEditColumn mec in _columns)
            {
                if (mec.Control == sender)
                {
                    if (mec.Control.Enabled || mec.Control.Parent.Enabled)
                    {
                        _group.SetInstanceControlEnabled(_dataRow, mec.Name, null, mec.Control.Enabled);
                    }
                }

            }
        }

        private void NotifyValueUpdated(MultiEditColumn mec)
        {
            // The null-conditional call makes a change with no subscribers a no-op.
            ValueUpdated?.Invoke(this, mec);
        }

        public void ReleaseResources()
        {
            // Closes the form only if its window was created.
            if (_frmOrder.Created)
                _frmOrder.Close();
        }

        /// <summary>
        /// Updates are enabled first, so that the replay in UpdateValues actually writes the row;
        /// the form is notified before the values are pushed.
        /// </summary>
        public void NotifyMultiEditRowInserted(IMultiEditGroup multiEdit)
        {
            DisableUpdates = false;
            _frmOrder.NotifyMultiEditRowInserted(multiEdit);
            UpdateValues();
        }

        public void NotifyGroupdIdLoaded(int groupId)
        {
            // Only group 0 triggers the proportional quantity recalculation.
            if (groupId == 0)
            {
                _frmOrder.ActiveOrderForm.OrderUtils.UpdateProportionalQtys();
            }
        }

        /// <summary>
        /// For example, index 2 and form text "Buy" give "#2 Buy"; an unassigned index shows as
        /// "#-1".
        /// </summary>
        public override string ToString()
        {
            return "#" + _index + " " + _frmOrder.Text;
        }
    }
}
