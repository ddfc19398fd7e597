/*
 * A pop-up symbol-entry bar: a combo box above OK and Cancel buttons that appears when a letter or
 * digit (or '=' when formulas are registered) is typed into the top-level parent, and that turns
 * the typed text into securities reported through SymbolSet, SecuritySet and
 * MultipleSecuritiesSet. MakeActive climbs to the top-level parent, hooks its KeyPress and, while
 * active, makes btnOk and btnCancel the form's accept and cancel buttons, remembering the previous
 * ones for RestoreDefaultButtons. Enter in the box, the OK button and a reference-security change
 * all end in AcceptSymbol, which hides the bar unless a SymbolSet handler returns false. Text
 * edits are uppercased and narrowed to the symbol under the caret to drive the box's filter.
 */
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	public partial class UcSymbolInput : UserControl
	{
		/// <summary>
		/// Separators that split accepted text into several symbols; the paste handler turns line
		/// breaks into tabs so that pasted lists split here.
		/// </summary>
		internal static readonly char[] SymbolSeparator = new char[] { ';', '\t' };
		/// <summary>
		/// Characters that bound the symbol under the caret when several symbols are allowed; the
		/// bracket pair lets the caret sit inside a parenthesised group.
		/// </summary>
		private static readonly char[] MultipleSymbolBeforeSeparators = new[] { ' ', ';', '(' };
		private static readonly char[] MultipleSymbolAfterSeparators = new[] { ' ', ';', ')' };

		/// <summary>
		/// Starts true, so a new control hooks its parent when it loads.
		/// </summary>
		private bool _active = true;

		private bool _acceptMultipleSymbols;
		private bool _removeInvalidSymbols;
		private bool _warnOfInvalidSymbols;
		private bool _invokeMultipleSecuritiesMethodForSingleSecurity = true;
		private Form _parentForm;
		private IButtonControl _originalAcceptButton;
		private IButtonControl _originalCancelButton;
		/// <summary>
		/// Senders whose key presses must not pop up the bar; Dictionary.Add throws if the same
		/// control is added twice.
		/// </summary>
		private Dictionary<object, bool> _excludedKeyPressControls;
		private readonly BoolLock _selfUpdate = new BoolLock();
		private UiRefSecurity _refSecurity;

		/// <summary>
		/// The bool a SymbolSet handler returns decides whether the bar hides after the symbol is
		/// accepted.
		/// </summary>
		public event RetDeleg<bool, object, string> SymbolSet;
		public event Action<object, ISecurity> SecuritySet;
		public event Action<object, ICollection<ISecurity>> MultipleSecuritiesSet;
		public event Deleg<object, string> SymbolTextChanged;

		public UcSymbolInput()
		{
			InitializeComponent();

			_excludedKeyPressControls = new Dictionary<object, bool>();

			// The box is excluded so that typing inside it never replaces its text with a single
			// character.
			AddExcludedControl(cmbSymbol);

			// Assigning the property to itself runs the setter, which matches the second button's
			// image and text to the OK button's initial state.
			OkButtonEnabled = OkButtonEnabled;
			cmbSymbol.EnterPressed += OnCmbSymbol_EnterPressed;
			// Unsubscribes from the current reference security on dispose so that its event stops
			// calling into this control.
			Disposed += (s, e) => { if (_refSecurity != null) _refSecurity.RefSecurityChanged -= OnRefSecurityChanged; };
		}

		public override string Text
		{
			get	{ return cmbSymbol.Text; }
			set	{ cmbSymbol.Text = value; }
		}

		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				// Setting false hides the bar first; MakeActive(false) then restores the form's
				// buttons and unhooks its KeyPress.
				_active = value;

				if (!_active)
				{
					Hide();
				}

				MakeActive(value);
			}
		}

		public bool OkButtonEnabled
		{
			get	{ return btnOk.Enabled; }
			set
			{
				btnOk.Enabled = value;

				// With OK enabled the second button reads as Cancel; with OK disabled it reads as
				// Close.
				if (value)
				{
					btnCancel.Image = Properties.Resources.button_cancel;
					btnCancel.Text = Properties.Resources.CancelAction;
				}
				else
				{
					btnCancel.Image = Properties.Resources.close;
					btnCancel.Text = Properties.Resources.CloseAction;
				}
			}
		}

		[DefaultValue(false)]
		[Description("Accept multiple symbols")]
		public bool AcceptMultipleSymbols
		{
			get { return _acceptMultipleSymbols; }
			set { _acceptMultipleSymbols = value; }
		}

		public bool RemoveInvalidSymbols
		{
			get { return _removeInvalidSymbols; }
			set { _removeInvalidSymbols = value; }
		}

		public bool WarnOfInvalidSymbols
		{
			get { return _warnOfInvalidSymbols; }
			set { _warnOfInvalidSymbols = value; }
		}

		public bool InvokeMultipleSecuritiesMethodForSingleSecurity
		{
			get { return _invokeMultipleSecuritiesMethodForSingleSecurity; }
			set { _invokeMultipleSecuritiesMethodForSingleSecurity = value; }
		}

		public CmbSymbol2 CmbSymbol
		{
			get { return cmbSymbol; }
		}

		public bool ShowAndFocus()
		{
			Show();
			BringToFront();

			return FocusMainControl();
		}

		/// <summary>
		/// Returns true only when the box lacked focus and was asked to take it; false means it
		/// already had focus.
		/// </summary>
		public bool FocusMainControl()
		{
			Focus();

			if (!cmbSymbol.Focused)
			{
				cmbSymbol.Focus();
				return true;
			}

			return false;
		}

		public void AddExcludedControl(object control)
		{
			_excludedKeyPressControls.Add(control, true);
		}

		public void AddSupportedFormula(string formula, object formulaObject)
		{
			cmbSymbol.AddSupportedFormula(formula, formulaObject);
		}

		/// <summary>
		/// Sets and accepts the text; if the box then has no selected security, FeedDataMngr
		/// supplies one, and a UiRefSecurity is selected and watched so that a later change
		/// re-accepts the symbol.
		/// </summary>
		public void SetSecuriryOrCreateRef(string symbol)
		{
			Text = symbol;
			AcceptSymbol();

			IUiSecurity uiSecurity = cmbSymbol.SelectedSecurity;
			if (uiSecurity == null)
			{
				uiSecurity = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
				UiRefSecurity refSecurity = uiSecurity as UiRefSecurity;
				if (refSecurity != null)
				{
					cmbSymbol.SelectedSecurity = refSecurity;

					// Drops the handler on any previous reference so that only one reference
					// drives this control.
					if (_refSecurity != null)
					{
						_refSecurity.RefSecurityChanged -= OnRefSecurityChanged;
					}
					_refSecurity = refSecurity;
					// Removing before adding keeps one subscription when the same reference comes
					// back.
					refSecurity.RefSecurityChanged -= OnRefSecurityChanged;
					refSecurity.RefSecurityChanged += OnRefSecurityChanged;
				}
			}
		}

		private void cmbSymbol_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Hide();
			}

			// On Ctrl+V or Shift+Insert, multi-line clipboard text replaces the box text with each
			// CR and LF turned into a tab: "A\r\nB" becomes "A\t\tB", which AcceptSymbol splits
			// into A and B because empty entries are dropped.
			if( (e.Modifiers == Keys.Control && e.KeyCode == Keys.V) ||
				(e.Modifiers == Keys.Shift && e.KeyCode == Keys.Insert))
			{
				string text = Clipboard.GetText();
				string newText = text.Replace('\n', '\t').Replace('\r', '\t');

				if (text != newText)
				{
					cmbSymbol.Text = newText;
				}
			}
		}

		private void cmbSymbol_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only a hidden but active bar pops up, and only for letters, digits or '=' with
			// formulas registered.
			if (!Visible && _active)
			{
				if (char.IsLetterOrDigit(e.KeyChar) || (cmbSymbol.HasSupportedFormulas && e.KeyChar == '='))
				{
					if (!_excludedKeyPressControls.ContainsKey(sender))
					{
						ShowAndFocus();

						e.Handled = true;

						// The first character replaces the text, uppercased, with the caret after
						// it; e.Handled keeps the key from being inserted a second time.
						cmbSymbol.Text = char.ToUpper(e.KeyChar).ToString();
						cmbSymbol.Select(cmbSymbol.Text.Length, 0);
						cmbSymbol.SelectionStart2 = cmbSymbol.Text.Length;
					}
				}
			}

			if (e.KeyChar == '\x1B' && Visible && cmbSymbol.Focused) // escape pressed
			{
				Hide();
			}
		}

		private void cmbSymbol_TextUpdate(object sender, EventArgs e)
		{
			string upperText = cmbSymbol.Text.ToUpper();
			if (cmbSymbol.Text != upperText)
			{
				// Assigning Text moves the caret, so the selection is saved and restored around
				// the uppercase rewrite.
				int selectionStart = cmbSymbol.SelectionStart;
				int selectionLength = cmbSymbol.SelectionLength;

				cmbSymbol.Text = upperText;

				cmbSymbol.SelectionStart = selectionStart;
				cmbSymbol.SelectionLength = selectionLength;
			}
		}

		private void cmbSymbol_TextChanged(object sender, EventArgs e)
		{
			string filterText = cmbSymbol.CustomFilterText;
			if (filterText == null || !cmbSymbol.Text.Contains(filterText) || filterText.Trim().Length == 0)
			{
				filterText = cmbSymbol.Text;
			}

			int selectStart, beforeIdx, afterIdx, selectLenght;

			// Example: text "AAA;BB CC" with SelectionStart2 = 5 gives beforeIdx 3 (the ';') and
			// afterIdx 6 (the space), so the length is 6 - 3 - 1 = 2 and the filter is "BB".
			if (_acceptMultipleSymbols)
			{
				selectStart = cmbSymbol.SelectionStart2;

				// Clamps the caret so the index searches below stay inside the text.
				if (selectStart > Text.Length)
				{
					selectStart = Text.Length;
				}

				beforeIdx = -1;

				if (selectStart != 0)
				{
					beforeIdx = cmbSymbol.Text.LastIndexOfAny(MultipleSymbolBeforeSeparators, selectStart - 1);
				}

				afterIdx = -1;

				if (cmbSymbol.Text.Length > selectStart)
				{
					afterIdx = cmbSymbol.Text.IndexOfAny(MultipleSymbolAfterSeparators, selectStart);
				}

				// Without a later separator the symbol runs to the end of the text.
				if (afterIdx == -1)
					selectLenght = cmbSymbol.Text.Length - beforeIdx - 1;
				else
					selectLenght = afterIdx - beforeIdx - 1;

				if (beforeIdx != -1)
				{
					if (afterIdx != -1)
					{
						filterText = cmbSymbol.Text.Substring(beforeIdx + 1, selectLenght);
					}
					else
					{
						filterText = cmbSymbol.Text.Substring(beforeIdx + 1);
					}
				}
				else if (afterIdx != -1)
				{
					filterText = cmbSymbol.Text.Substring(0, afterIdx);
				}
				else
				{
					filterText = cmbSymbol.Text.Trim();
				}
			}
			else
			{
				filterText = cmbSymbol.Text.Trim();
			}

			// Assigns only on a change, so an unchanged filter does not refilter the list.
			if (filterText != cmbSymbol.CustomFilterText)
			{
				cmbSymbol.CustomFilterText = filterText;
			}

			var handler = SymbolTextChanged;

			if (handler != null)
			{
				handler(this, cmbSymbol.Text);
			}
		}

		private void OnCmbSymbol_EnterPressed(object sender)
		{
			AcceptSymbol();
		}

		private void UpdateDefaultButtons()
		{
			if (_parentForm == null)
			{
				return;
			}

			if (_parentForm.AcceptButton != btnOk)
			{
				_originalAcceptButton = _parentForm.AcceptButton;
			}

			if (_parentForm.CancelButton != btnCancel)
			{
				_originalCancelButton = _parentForm.CancelButton;
			}

			_parentForm.AcceptButton = btnOk;
			_parentForm.CancelButton = btnCancel;
		}

		private void RestoreDefaultButtons()
		{
			if (_parentForm.AcceptButton == btnOk)
			{
				_parentForm.AcceptButton = _originalAcceptButton;
			}

			if (_parentForm.CancelButton == btnCancel)
			{
				_parentForm.CancelButton = _originalCancelButton;
			}
		}

		private void AcceptSymbol()
		{
			// Handlers are copied to locals so that subscription changes made by a handler do not
			// affect this pass.
			var symbolSet = SymbolSet;
			var securitySet = SecuritySet;
			var multipleSecuritiesSet = MultipleSecuritiesSet;
			bool hide = true;
			string text = cmbSymbol.Text.Trim();

			// Text starting with '=' is a formula and takes the single-symbol path even if it
			// contains separators.
			if (!cmbSymbol.Text.StartsWith("=") && cmbSymbol.Text.IndexOfAny(SymbolSeparator) != -1)
			{
				if (!_acceptMultipleSymbols)
				{
					Log.Error("UcSymbolList has been filled with muipitple symbols '{0}' but UcSymbolInput.AcceptMultipleSymbols is false.",
						cmbSymbol.Text);
					return;
				}

				if (symbolSet == null && multipleSecuritiesSet == null)
				{
					Log.Error("UcSymbolList.SymbolSet or UcSymbolList.MultipleSecuritiesSet are not assigned, but multiple symbols exist");
					return;
				}

				SeparatorStringBuilder missingSymbols = new SeparatorStringBuilder("; ");
				// Found symbols go to SymbolSet under their canonical Symbol and are collected;
				// unknown ones may be listed for the warning and, unless removed, go to SymbolSet
				// as typed, whose result becomes hide.
				string[] strSymbols = text.Split(SymbolSeparator, StringSplitOptions.RemoveEmptyEntries);
				List<ISecurity> securities = new List<ISecurity>(strSymbols.Length);

				foreach (string symbol in strSymbols)
				{
					string trimmedSymbol = symbol.Trim();

					ISecurity security = FeedDataMngr.GetSecurityBySymbol(trimmedSymbol);

					if (security != null)
					{
						if (symbolSet != null)
						{
							symbolSet(this, security.Symbol);
						}

						securities.Add(security);
					}
					else
					{
						if (_warnOfInvalidSymbols)
						{
							missingSymbols.Append(trimmedSymbol);
						}

						if (!_removeInvalidSymbols)
						{
							if (symbolSet != null)
							{
								hide = symbolSet(this, trimmedSymbol);
							}
						}
					}
				}

				// All found securities reach MultipleSecuritiesSet in one call; with none found it
				// is not called.
				if (securities.Count != 0 && multipleSecuritiesSet != null)
				{
					multipleSecuritiesSet(this, securities);
				}

				if (missingSymbols.Length != 0)
				{
					MessageBox.Show(this, Properties.Resources.InvalidSymbolsWontBeImported + ": " + Environment.NewLine + missingSymbols.ToString(),
						FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}

				if (hide)
				{
					Hide();
				}
			}
			else
			{
				// With no handlers and the single-to-multiple option off, the method returns and
				// the bar stays visible.
				if (symbolSet == null && securitySet == null && !_invokeMultipleSecuritiesMethodForSingleSecurity && multipleSecuritiesSet == null)
				{
					return;
				}

				if (symbolSet != null)
				{
					hide = symbolSet(this, text);
				}

				if (securitySet != null)
				{
					// SecuritySet receives the box's selected security, not a lookup of the text;
					// with no selection it is not called.
					IUiSecurity uiSecurity = cmbSymbol.SelectedSecurity;
					if (uiSecurity != null && uiSecurity.Security != null)
					{
						securitySet(this, uiSecurity.Security);
					}
				}

				// MultipleSecuritiesSet serves as the single-security path only when SecuritySet
				// has no subscriber and InvokeMultipleSecuritiesMethodForSingleSecurity is true.
				// The security is wrapped in a one-item collection.
				if (multipleSecuritiesSet != null && securitySet == null && _invokeMultipleSecuritiesMethodForSingleSecurity)
				{
					IUiSecurity uiSecurity = cmbSymbol.SelectedSecurity;
					if (uiSecurity != null && uiSecurity.Security != null)
					{
						multipleSecuritiesSet(this, SingleCollection.Build<ISecurity>(uiSecurity.Security));
					}
				}

				if (hide)
				{
					Hide();
				}
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			AcceptSymbol();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private void MakeActive(bool active)
		{
			Control control = Parent;

			// Nothing is hooked when there is no parent or the direct parent's AccessibleName is
			// "pnlDtgParent".
			if (control == null || control.AccessibleName == "pnlDtgParent")
			{
				return;
			}

			while (control.Parent != null)
			{
				control = control.Parent;
			}

			Form form = control as Form;

			if (form != null)
			{
				_parentForm = form;
				if (active)
				{
					// KeyPreview lets the form see keys before the focused child, so typing
					// anywhere reaches OnParentKeyPress.
					form.KeyPreview = true;
					UpdateDefaultButtons();
				}
				else
				{
					RestoreDefaultButtons();
				}
			}

			// Removing first keeps a single subscription, since Load and ParentChanged can both
			// call this method.
			control.KeyPress -= OnParentKeyPress;
			if (active)
			{
				control.KeyPress += OnParentKeyPress;
			}
		}

		/// <summary>
		/// Pops up the bar for keys reaching the top-level parent, using the same rules as the
		/// box's handler; a visible bar ignores them.
		/// </summary>
		private void OnParentKeyPress(object sender, KeyPressEventArgs e)
		{
			if (Visible)
			{
				return;
			}


			if (!Visible && _active)
			{
				if (char.IsLetterOrDigit(e.KeyChar) || (cmbSymbol.HasSupportedFormulas && e.KeyChar == '='))
				{
					if (!_excludedKeyPressControls.ContainsKey(sender))
					{
						ShowAndFocus();

						e.Handled = true;

						cmbSymbol.Text = char.ToUpper(e.KeyChar).ToString();
						cmbSymbol.Select(cmbSymbol.Text.Length, 0);
						cmbSymbol.SelectionStart2 = cmbSymbol.Text.Length;
					}
				}
			}

			if (e.KeyChar == '\x1B' && Visible && cmbSymbol.Focused) // escape pressed
			{
				Hide();
			}
		}

		private void UcSymbolInput_ParentChanged(object sender, EventArgs e)
		{
			if (_active)
			{
				// Reparenting re-runs MakeActive so that the new top-level parent is hooked.
				MakeActive(true);
			}
		}

		private void UcSymbolInput_Load(object sender, EventArgs e)
		{
			MakeActive(_active);
		}

		private void UcSymbolInput_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				cmbSymbol.Focus();
			}
			else
			{
				// Mono leaves the box's drop-down open when the box hides with this control.
				cmbSymbol.HideDropDown();
			}
		}

		private void OnRefSecurityChanged(UiRefSecurity sender, IUiSecurity prevSec, IUiSecurity newSec)
		{
			// The event may come from another thread, so the handler re-posts itself to the UI
			// thread.
			if (InvokeRequired)
			{
				BeginInvoke(new Action<UiRefSecurity, IUiSecurity, IUiSecurity>(OnRefSecurityChanged), sender, prevSec, newSec);
				return;
			}

			// Refreshes the filtered list before selecting the new security, then accepts it as if
			// OK were pressed.
			cmbSymbol.UpdateFilteredSecurities(false);
			cmbSymbol.SelectedSecurity = newSec;

			if (!InvokeRequired)
			{
				AcceptSymbol();
			}
			else
			{
				BeginInvoke(new Action(this.AcceptSymbol));
			}
		}

		private void UcSymbolInput_Resize(object sender, EventArgs e)
		{
			// Once taller than 56 pixels, the maximum height drops to 56, below the 60 set at
			// design time.
			if (Height > 56)
			{
				MaximumSize = new Size(1000000, 56);
			}
		}
	}
}
