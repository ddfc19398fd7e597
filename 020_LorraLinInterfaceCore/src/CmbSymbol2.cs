/*
 * A symbol combo box whose drop-down is a grid of securities filtered by the typed text. Text
 * changes go through a timer signal whose callback, CallBaseTextChanged, raises the base
 * text-changed event and selects the row whose symbol equals the text. Typing, focus and
 * CustomFilterText instead refilter at once through UpdateFilteredSecurities. The merged list of
 * feed securities and added formulas is cached in _allSecuritiesSorted and dropped by
 * DirtySecurityList when the feed reports a new list or a formula is added, so the next filter
 * rebuilds it. The feed subscription is renewed when the box is shown and removed when it is
 * hidden or disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using c = IxnoZa.Structures;
using System.Management;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
    [Designer(typeof(LorraLin.Interface.Core.CustomComboBoxDesigner))]
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public class CmbSymbol2 : CustomComboBox
    {
        /// <summary>
        /// Cached, merged list; null means stale. UpdateFilteredSecurities rebuilds it, and
        /// CheckValidSecuritySet indexes it with the combo's SelectedIndex.
        /// </summary>
        private List<IUiSecurity> _allSecuritiesSorted;
        /// <summary>
        /// Formulas wrapped as securities whose only set field is the symbol, so they can be listed
        /// and filtered like securities; the stored object is not read in this class.
        /// </summary>
        private SortedDictionary<IUiSecurity, object> _supportedFormulas = new SortedDictionary<IUiSecurity, object>();
        protected ICmbSymbolDropdown _cmbSymbolDropdown;
        /// <summary>
        /// The dropdown is created first because the EnterPressed accessors and most members go
        /// through _cmbSymbolDropdown.Filler. The feed subscription made here is renewed in
        /// OnVisibleChanged.
        /// </summary>
        internal CmbSymbol2()
        {
            CreateCmbSymbolDropdown();

            FeedDataMngr.SecurityListUpdated += DirtySecurityList;
            _textChangedSignal = new TimerUiSignal(this);
            _textChangedSignal.SignalDelay = 300;
            _textChangedSignal.MinSignalInterval = 600;
            _textChangedSignal.Callback += CallBaseTextChanged;

            _autoFocusOnDropdown = false;
        }

        private Action<object> _enterPressed;
        public event Action<object> EnterPressed
        {
            add 
            {
                // Removing before adding keeps the filler's event wired to this forwarder exactly
                // once, however many subscribers are added.
                _cmbSymbolDropdown.Filler.EnterPressed -= OnDropdown_EnterPressed;
                _cmbSymbolDropdown.Filler.EnterPressed += OnDropdown_EnterPressed;
                _enterPressed += value;
            }
            remove
            {
                _enterPressed -= value;
                // The forwarder is detached only when the last subscriber is gone.
                if (_enterPressed == null)
                    _cmbSymbolDropdown.Filler.EnterPressed -= OnDropdown_EnterPressed;
            }
        }

        /// <summary>
        /// Re-raises the filler's Enter press with this combo as the sender instead of the filler.
        /// </summary>
        private void OnDropdown_EnterPressed(object sender)
        {
            if(_enterPressed!=null)
                _enterPressed(this);
        }

        /// <summary>
        /// When set, its result replaces the feed's full sorted list in GetSecurityList; with
        /// several handlers, the last one's result is used.
        /// </summary>
        public event Func<object, List<IUiSecurity>> EnumerateSecurities;
        public event Action<object, ISecurity, ISecurity> ValidSecuritySet;

        /// <summary>
        /// Last security reported by CheckValidSecuritySet; it is compared by reference to suppress
        /// repeated events.
        /// </summary>
        protected IUiSecurity _security;

        LorraLin.Common.UI.TimerUiSignal _textChangedSignal;
        public override string Text
        {
            get
            {
                // Carriage returns are stripped, so every comparison and filter in this class sees
                // text without them.
                return base.Text.Replace("\r", "");
            }
            set
            {
                base.Text = value;
                // While hidden no signal is sent; OnVisibleChanged signals once the box is shown.
                if (Visible)
                {
                    _textChangedSignal.Signal();
                }
            }
        }
        internal IUiSecurity SelectedSecurity
        {
            get
            {
                // An empty grid has no selection to read, and a selection the typed text does not
                // lead to is the previous text's (the list is filtered again only when the text
                // timer fires), so the typed text is resolved through the feed instead.
                var selected = _cmbSymbolDropdown.Filler.SelectedSecurity;
                if (_cmbSymbolDropdown.Filler.Dtg.RowCount == 0 ||
                    (selected != null && !selected.Symbol.StartsWith(Text.Trim(), StringComparison.InvariantCultureIgnoreCase)))
                {
                    return FeedDataMngr.GetUiSecurity(Text);
                }
                else
                    return selected;
            }

            set
            {
                // A null value clears the grid selection but leaves the text as it is.
                if (value != null)
                {
                    Text = value.Symbol;
                }
                _cmbSymbolDropdown.Filler.SelectedSecurity = value;
            }
        }

        

        /// <summary>
        /// Unlike SelectedSecurity, this ignores the typed text and falls back to
        /// DataManager.DefaultSecurity when the grid has no selection.
        /// </summary>
        internal ISecurity SelectedSecurityOrDefault
        {
            get 
            {
                var sym = _cmbSymbolDropdown.Filler.SelectedSecurity;
                if (sym != null)
                    return sym.Security;
                return Core.DataManager.DefaultSecurity;
            }
        }

        internal IUiSecurity SelectedUiSecurityOrDefault
        {
            get 
            {
                var sym = _cmbSymbolDropdown.Filler.SelectedSecurity;
                if (sym != null)
                    return sym;
                return FeedDataMngr.DefaultUiSecurity;
            }
        
        }

        internal ICmbSymbolDropdown Dropdown
        {
            get { return _cmbSymbolDropdown; }
        }

        internal bool HasSupportedFormulas
        {
            get { return _supportedFormulas.Count != 0; }
        }

        string _customFilterText;

        /// <summary>
        /// A non-null value is used as the filter prefix instead of the text; null returns to the
        /// text. The list is refiltered and opened only once the control exists.
        /// </summary>
        public string CustomFilterText
        {
            get { return _customFilterText; }
            set
            {
                _customFilterText = value;
                if (!DesignMode && Created)
                {
                    UpdateFilteredSecurities(true);
                }
            }
        }

        /// <summary>
        /// While the list is open, focus is in the grid, so the caret position is kept by the
        /// filler's TextInsertPos instead of the edit box.
        /// </summary>
        public int SelectionStart2
        {
            get
            {
                if (IsDroppedDown)
                {
                    return _cmbSymbolDropdown.Filler.TextInsertPos;
                }
                return base.SelectionStart;
            }
            set
            {
                if (IsDroppedDown)
                {
                    _cmbSymbolDropdown.Filler.TextInsertPos = value;
                    return;
                }
                base.SelectionStart = value;
            }
        }

        /// <summary>
        /// The formula appears in the list after the next filter, because clearing the cache forces
        /// a merge of the formula keys.
        /// </summary>
        public void AddSupportedFormula(string formula, object formulaObject)
        {
            var stock = new IxnoZa.Structures.StockInfo();
            stock.Symbol = formula;
            var ss = new StockInfoSecurity(stock);
            var uis = new UiSecurity(ss);
            _supportedFormulas[uis] = formulaObject;
            _allSecuritiesSorted = null;
        }

        /// <summary>
        /// Ignores new signals, stops a pending one and detaches the callback;
        /// ReAssignSymbolCallBack undoes all three.
        /// </summary>
        public void StopSymbolTimer()
        {
            _textChangedSignal.IgnoreSignals = true;
            _textChangedSignal.ManualStopTimer();
            _textChangedSignal.Callback -= CallBaseTextChanged;
        }

        public void ReAssignSymbolCallBack()
        {
            _textChangedSignal.IgnoreSignals = false;
            _textChangedSignal.Callback += CallBaseTextChanged;
        }

        /// <summary>
        /// A disabled box raises nothing. The cache is rebuilt here only for non-empty text. The
        /// row match is exact and case-sensitive: text "ABC" selects an item "ABC" but not "abc".
        /// </summary>
        public virtual void CallBaseTextChanged()
        {
            if (!Enabled)
            {
                return;
            }
            base.OnTextChanged(EventArgs.Empty);
            if (!string.IsNullOrEmpty(this.Text))
            {
                if (_allSecuritiesSorted == null)
                    UpdateFilteredSecurities(false);
            }

            // Read once into a local, so the loop keeps one list even if DirtySecurityList clears
            // the field meanwhile.
            var list = _allSecuritiesSorted;
            if (list != null)
            {
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    var item = list[i];
                    if (item.Symbol != null && item.Symbol == this.Text)
                    {
                        _cmbSymbolDropdown.Filler.SelectedSecurity = item;
                        break;
                    }
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // On show: resubscribe (removing first so there is never a double handler), drop the
            // cache, size the grid and send a text signal.
            if (Visible && !DesignMode)
            {
                FeedDataMngr.SecurityListUpdated -= DirtySecurityList;
                FeedDataMngr.SecurityListUpdated += DirtySecurityList;
                DirtySecurityList();
                UpdateSymbolListCount();
                _textChangedSignal.Signal();

            }
            else
            {
                FeedDataMngr.SecurityListUpdated -= DirtySecurityList;
            }

        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Unsubscribing here stops the feed's event from calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                FeedDataMngr.SecurityListUpdated -= DirtySecurityList;
            base.Dispose(disposing);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (!IsDroppedDown)
                    {
                        ShowDropDown();
                    }
                    break;
            }
        }



        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // Typed characters are uppercased; only letters and digits mark the text as the
            // user's, so Backspace does not do it here.
            e.KeyChar = char.ToUpper(e.KeyChar);
            if (char.IsLetterOrDigit(e.KeyChar))
            {
                _changedByUser = true;
            }
        }

        /// <summary>
        /// Base is not called here; the base event is raised later by CallBaseTextChanged through
        /// the timer.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            string text = Text;
            // Text ending in "(" becomes a formula: "SUM(" turns into "=SUM(" with the caret at
            // the end. Text starting with a space is left alone.
            if (text.EndsWith("(") &&
                !text.StartsWith("=") && !text.StartsWith(" "))
            {
                Text = "=" + Text;
                Select(Text.Length, 0);
                _cmbSymbolDropdown.Filler.TextInsertPos = Text.Length;
            }
            // Tabs are removed by setting Text again, which passes through this method once more.
            if (text.Contains("\t"))
            {
                text = text.Replace("\t", "");
                if (text == Text)
                {
                    return;
                }
                Text = text;
            }
            if (Visible)
            {
                _textChangedSignal.Signal();
            }
        }

        /// <summary>
        /// Raised for user edits, so the list is refiltered at once and may open.
        /// </summary>
        protected override void OnTextUpdate(EventArgs e)
        {
            base.OnTextUpdate(e);

            // Typed text marks the symbol as the user's; clearing it does not.
            _changedByUser = !string.IsNullOrEmpty(Text);
            UpdateFilteredSecurities(true);
        }

        bool _changedByUser;

        /// <summary>
        /// True once the user typed or picked the symbol; text set by code (SetText with false)
        /// is not, so code may fill the box until the user changes it.
        /// </summary>
        public bool ChangedByUser
        {
            get { return _changedByUser; }
            set { _changedByUser = value; }
        }

        /// <summary>
        /// Code uses this with false to fill the box without marking the symbol as the user's.
        /// </summary>
        public void SetText(string text, bool changedByUser)
        {
            Text = text;
            _changedByUser = changedByUser;
        }

        /// <summary>
        /// Refilters on focus without opening the list.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            UpdateFilteredSecurities(false);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
        }

        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CmbSymbol2
            // 
            this.ResumeLayout(false);

        }

        /// <summary>
        /// When SelectedIndex points into the cache, that item is used; if its symbol differs from
        /// the text, _security is cleared, so the reference check below still passes and the item
        /// is reported. Otherwise the text is resolved through the feed. The hook and the event run
        /// only for a non-null security that is a different object from the last one, with the hook
        /// first.
        /// </summary>
        public virtual void CheckValidSecuritySet()
        {
            var prevSec = _security != null ? _security.Security : null;

            var idx = this.SelectedIndex;
            IUiSecurity obj;
            if (idx != -1 && _allSecuritiesSorted != null &&  _allSecuritiesSorted.Count > idx)
            {
                obj = _allSecuritiesSorted[idx];
                if (obj.Symbol != Text)
                    _security = null;
            }
            else
            {
                obj = FeedDataMngr.GetUiSecurity(Text);
            }

            if (obj !=null && (object)obj != _security)
            {
                _security = obj;
                this.OnValidSecuritySet(obj.Security, prevSec);
                if (ValidSecuritySet != null)
                    ValidSecuritySet(this, obj.Security, prevSec);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another dropdown; it becomes the control shown by the
        /// base combo.
        /// </summary>
        protected virtual void CreateCmbSymbolDropdown()
        {
            var dropdown = new CmbSymbolDropdown();
            dropdown.Init(this);

            _cmbSymbolDropdown = dropdown;
            this.DropDownControl = dropdown;
        }
        /// <summary>
        /// The filter is CustomFilterText if set, otherwise the trimmed text. An empty filter shows
        /// GetSecurityList without the formulas.
        /// </summary>
        internal virtual void UpdateFilteredSecurities(bool dropdown)
        {
            if (DesignMode)
                return;
            string sym;
            if (_customFilterText == null)
                sym = this.Text.Trim();
            else
                sym = _customFilterText;

            if (sym.Length == 0)
            {
                if (!DesignMode)
                    if (_cmbSymbolDropdown != null)
                        _cmbSymbolDropdown.Filler.Securities = GetSecurityList();
                return;
            }

            var list = _allSecuritiesSorted;
            if (list == null)
            {
                list = GetSecurityList();
                if (_supportedFormulas.Count > 0)
                {
                    list = ArrayUtils.Merge(list, _supportedFormulas.Keys);
                }
                _allSecuritiesSorted = list;
            }

            bool match = false;
            var filteredList = new List<IUiSecurity>();
            // A case-insensitive prefix matches, and so does a formula item starting with "="
            // whose remainder starts with the filter when the filter has no "=". That second test
            // is case-sensitive: "SU" matches "=SUM", "su" does not.
            foreach (var item in list)
            {
                if (item.Symbol.StartsWith(sym, StringComparison.InvariantCultureIgnoreCase) ||
                    (item.Symbol.StartsWith("=") && !sym.StartsWith("=") && item.Symbol.Substring(1).StartsWith(sym))
                    )
                {
                    if (item.Symbol == sym)
                        match = true;
                    filteredList.Add(item);
                }
            }

            // Without an exact, case-sensitive match, the feed's lookup of the filter text is put
            // first, so a symbol missing from the list can still be picked.
            if (!match)
            {
                var luisec = FeedDataMngr.GetUiSecurity(sym);
                if (luisec != null)
                {
                    filteredList.Insert(0, luisec);
                }
            }

            if (filteredList.Count != 0)
            {
                // The list opens only when it has rows and the box is shown. Focus moves into the grid,
                // and the caret position is handed to the filler so typing continues there.
                if (dropdown && !IsDroppedDown && Visible)
                {
                    _cmbSymbolDropdown.Filler.TextInsertPos = SelectionStart;
                    _cmbSymbolDropdown.UpdateFocus();

                    ShowDropDown();
                }
            }
            _cmbSymbolDropdown.Filler.Securities = filteredList;
            var dgv = _cmbSymbolDropdown.Filler.Dtg;
            // More than one selected row collapses to only the first row.
            if (dgv.SelectedRows.Count > 1)
            {
                dgv.ClearSelection();
                if (dgv.Rows.Count > 0)
                    dgv.Rows[0].Selected = true;
            }
        }
        protected virtual List<IUiSecurity> GetSecurityList()
        {
            var handler = EnumerateSecurities;
            if (handler != null)
                return handler(this);
            else
                return FeedDataMngr.AllSecuritiesSorted;
        }

        /// <summary>
        /// The virtual-mode grid is sized to the feed's security count only when the text is empty,
        /// matching the unfiltered list.
        /// </summary>
        private void UpdateSymbolListCount()
        {
            if (DesignMode)
                return;
            int count = FeedDataMngr.SecurityCount;
            if (Text.Trim().Length == 0)
                _cmbSymbolDropdown.Filler.Dtg.RowCount = count;
        }

        /// <summary>
        /// Hook for subclasses; it runs before the ValidSecuritySet event.
        /// </summary>
        protected virtual void OnValidSecuritySet(ISecurity sec, ISecurity prevSec)
        {

        }

        /// <summary>
        /// Clears the cache; the next filter or text callback rebuilds it from GetSecurityList.
        /// </summary>
        protected void DirtySecurityList()
        {
            _allSecuritiesSorted = null;
        }
    }
}
