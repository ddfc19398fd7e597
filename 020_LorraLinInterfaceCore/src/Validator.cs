using LorraLin.Common;
using LorraLin.Logging;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System;
using IxnoZa.Structures;
using System.Linq.Expressions;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core {
	/// <summary>
	/// Validator is a set of validation rules to a form. Use Validate* methods.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <strong>BEWARE</strong> - Each Validator contains a state that is reset after every validated control.
	/// </para>
	/// </remarks>
	public class Validator : IValidator {
		public enum Compare {
			IsLess,
			IsLessOrEqual,
			IsEqual,
			IsGreater,
			IsGreaterOrEqual,
			IsNotEqual,
			/// <summary>
			/// Invalid comparer.
			/// </summary>
			IsError
		}

		/// <summary>
		/// Thrown only by UpdateResult, when a control is committed without a recorded Success or
		/// Error.
		/// </summary>
		private class ValidationError : System.ApplicationException {
			public ValidationError()
				: base() {
			}
		}

		private IFormatProvider _formatProvider; // e.g. CultureInfo
		private IValidatorResult _result;

		/// <summary>
		/// Pending result of the validation in progress. It is shared by all controls, so one
		/// control must be fully validated (ending in UpdateResult) before the next one starts.
		/// </summary>
		private State _state = State.NotSet;
		private string _errorMessage;
		private string _symbol = string.Empty;
		private OrderFormUtils _utils;

		/// <summary>
		/// Fires when the validation state of a control changes.
		/// </summary>
		/// <remarks>That means when the new state is the opposite of <see cref="IsSuccess(Control)"/>.</remarks>
		public event Deleg<object, Control, bool, string> ValidationUpdated;

		public System.IFormatProvider FormatProvider {
			get { return _formatProvider; }
			set { _formatProvider = value; }
		}

		private HashSet<Control> _allowErrorBypass = new HashSet<Control>();

		/// <summary>
		/// Error messages of the controls in the error state, one message for a single control.
		/// </summary>
		private Dictionary<Control, string> _errorMessages = new Dictionary<Control, string>();

		/// <summary>
		/// Replacing the dictionary redirects all later writes to the new instance. The old one is
		/// no longer updated.
		/// </summary>
		public Dictionary<Control, string> ErrorMessages {
			get { return _errorMessages; }
			set { _errorMessages = value; }
		}

		private Dictionary<Control, string> _controlNames = new Dictionary<Control, string>();
		private Dictionary<Control, string> _labelNames = new Dictionary<Control, string>();

		public OrderFormUtils Utils {
			get { return _utils; }
			set { _utils = value; }
		}

		public string Symbol {
			get { return _symbol; }
			set { _symbol = value; }
		}

		public Validator(IValidatorResult result) {
			_result = result;

			// 'pt-BR' is the default
			_formatProvider = System.Globalization.CultureInfo.CreateSpecificCulture("pt-BR");
		}

		/// <summary>
		/// Returns the message that explains the failed comparison.
		/// </summary>
		/// <param name="valueA">
		/// Value of reference (e.g. some control value text).
		/// </param>
		/// <param name="compare">
		/// </param>
		/// <param name="nameA">
		/// If null do not add</param>
		/// <param name="nameAndValueB">
		/// Name of compared value (e.g. "Min Price"), can add value (e.g. "Order Price = 12.50"), cannot be null!
		/// </param>
		/// <returns>
		/// The formatted error message.
		/// </returns>
		public static string GetValidationErrorMessage(string valueA, Validator.Compare compare, string nameA, string nameAndValueB) {
			// A null or empty nameA selects the shorter templates without a control name.
			// nameAndValueB is always inserted, so a null there leaves an empty slot in the
			// message.
			switch (compare) {
				case Validator.Compare.IsLess:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessThanX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeLessThanX1, valueA, nameAndValueB);
					}
				case Validator.Compare.IsLessOrEqual:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessOrEqualThanX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeLessOrEqualThanX1, valueA, nameAndValueB);
					}
				case Validator.Compare.IsEqual:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeEqualToX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeEqualToX1, valueA, nameAndValueB);
					}
				case Validator.Compare.IsGreater:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreThanX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeGreaterThanX1, valueA, nameAndValueB);
					}
				case Validator.Compare.IsGreaterOrEqual:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreOrEqualThanX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeGreaterOrEqualThanX1, valueA, nameAndValueB);
					}
				case Validator.Compare.IsNotEqual:
					if (!string.IsNullOrEmpty(nameA)) {
						return string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeDifferentThanX2, valueA, nameA, nameAndValueB);
					} else {
						return string.Format(Interface.Core.Properties.Resources.ValueX0MustBeDifferentThanX1, valueA, nameAndValueB);
					}
				default:
					// This text is not localized and names the comparer, for example "Invalid
					// comparer IsError: Preço".
					return string.Format("Invalid comparer {0}: {1}", compare, nameAndValueB);
			}
		}

		internal static string GetNameAndValue(string value, string name) {
			if (string.IsNullOrEmpty(name)) {
				return value;
			}
			// With name "Preço" and value "12,50", the result is "12,50 de 'Preço'". With no name,
			// only the value is returned.
			return value + " de '" + name + "'";
		}

		internal static string GetNameAndValue(double value, string name) {
			// "n" uses the current culture with two decimals. 1234.5 gives "1.234,50" under pt-BR.
			return GetNameAndValue(value.ToString("n"), name);
		}

		/// <summary>
		/// Validates the control text is a double.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <returns>
		/// Whether the text is a valid real number.
		/// </returns>
		public bool ValidateDouble(Control control, string text) {
			return ValidateDoubleWithName(control, text, null);
		}

		/// <summary>
		/// Validates the control text is a double.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="name">
		/// Name of the value used in the error message.</param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control control, string text, string name) {
			double doublePartValue;
			return ConvertToDoubleAndValidate(control, text, name, out doublePartValue);
		}

		/// <summary>
		/// Validates the control text is compared to a value.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="textA">
		/// </param>
		/// <param name="compare">
		/// </param>
		/// <param name="valueB">
		/// </param>
		/// <returns>
		/// Whether the comparison is satisfied.
		/// </returns>
		public bool ValidateDouble(Control control, string textA, Compare compare, double valueB) {
			return ValidateDoubleWithName(control, textA, compare, valueB, null);
		}

		/// <summary>
		/// Returns true if compared value is satisfied criteria.
		/// </summary>
		/// <param name="valueA">A value of control A.</param>
		/// <param name="compare">A type of compare.</param>
		/// <param name="valueB">A value of control B.</param>
		/// <returns>
		/// True if compared value is satisfied criteria, otherwise false.
		/// </returns>
		public static bool CompareDoubles(double valueA, Compare compare, double valueB) {
			// Every comparison allows a tolerance of 1e-05. With valueB = 10 and valueA =
			// 9.999995: IsLess is false, IsLessOrEqual is true, IsEqual is true, IsGreaterOrEqual
			// is true and IsNotEqual is false. Values closer than 1e-05 count as equal.
			switch (compare) {
				case Validator.Compare.IsLess:
					return (valueA < valueB - 1e-05);
				case Validator.Compare.IsLessOrEqual:
					return (valueA < valueB + 1e-05);
				case Validator.Compare.IsEqual:
					return (Math.Abs(valueA - valueB) < 1e-05);
				case Validator.Compare.IsGreater:
					return (valueA > valueB + 1e-05);
				case Validator.Compare.IsGreaterOrEqual:
					return (valueA > valueB - 1e-05);
				case Validator.Compare.IsNotEqual:
					return (Math.Abs(valueA - valueB) >= 1e-05);
				// Any other comparer, such as IsError from Conv, fails the check and is logged.
				default:
					LorraLin.Logging.Log.Error("Invalid comparer {0}: {1}", compare, valueB);
					return false;
			}
		}

		/// <summary>
		/// Compares two real values and updates the state of control A.
		/// </summary>
		/// <param name="controlA"></param>
		/// <param name="valueA"></param>
		/// <param name="compare"></param>
		/// <param name="valueB"></param>
		/// <param name="nameA"></param>
		/// <param name="nameAndValueB"></param>
		/// <returns></returns>
		public bool ValidateDoubleWithName(Control controlA, double valueA, Compare compare, double valueB, string nameA, string nameAndValueB) {
			bool result = false;
			if (CompareDoubles(valueA, compare, valueB)) {
				ValidateSuccess(controlA);
				result = true;
			} else {
				string msg;
				// With no Symbol, the value is printed through PrintRealPrecision with argument 0.
				// With a Symbol, it is printed as a price of that symbol.
				if (string.IsNullOrEmpty(Symbol)) {
					msg = GetValidationErrorMessage(Interface.Core.Utils.PrintRealPrecision(valueA,0), compare, nameA, nameAndValueB);
				}
				else {
					msg = GetValidationErrorMessage(Interface.Core.Utils.PrintPrice(Symbol, valueA), compare, nameA, nameAndValueB);
				}
				ValidateError(controlA, msg);
				result = false;
			}
			return result;
		}


		/// <summary>
		/// Returns information if compared text is less, more, etc. to specified value.
		/// </summary>
		/// <param name="controlA">The control A.</param>
		/// <param name="textA">The text A.</param>
		/// <param name="compare">Comparation type.</param>
		/// <param name="valueB">Value of B.</param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control controlA, string textA, Compare compare, double valueB, string nameA) {
			double valueA;
			// Parsing commits its own result first. If it fails, the comparison is skipped and the
			// parse message stays on the control.
			if (!ConvertToDoubleAndValidate(controlA, textA, nameA, out valueA)) {
				return false;
			}

			// B appears in the message as valueB.ToString() in the current culture, with no name
			// attached.
			return ValidateDoubleWithName(controlA, valueA, compare, valueB, nameA, valueB.ToString());
		}

		/// <summary>
		/// Returns information if compared text is less, more, etc. to specified value.
		/// </summary>
		/// <param name="controlA">
		/// </param>
		/// <param name="textA">Value of A.</param>
		/// <param name="nameA">Name of A.</param>
		/// <param name="compare">Comparation type.</param>
		/// <param name="valueB">Value of B.</param>
		/// <param name="nameB">Name of value B.
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control controlA, string textA, string nameA, Compare compare, double valueB, string nameB) {
			double valueA;
			if (!ConvertToDoubleAndValidate(controlA, textA, nameA, out valueA)) {
				return false;
			}
			return ValidateDoubleWithName(controlA, valueA, compare, valueB, nameA, nameB);
		}

		/// <summary>
		/// Returns information if compared text is less, more, etc. to specified value.
		/// </summary>
		/// <param name="controlA">
		/// </param>
		/// <param name="textA"></param>
		/// <param name="nameA">Name of A.</param>
		/// <param name="compare">Comparation type.</param>
		/// <param name="textB">Text of B.</param>
		/// <param name="nameB">Name of value B.
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control controlA, string textA, string nameA, Compare compare, string textB, string nameB) {
			// B is parsed without validation because it belongs to another field.
			double valueB = ConvertToDouble(textB);
			if (double.IsNaN(valueB)) {
				double valueA;
				// When B cannot be read, A is still parsed so that control A gets a committed
				// state from its own text. The method still returns false.
				ConvertToDoubleAndValidate(controlA, textA, nameA, out valueA);
				return false;
			}

			return ValidateDoubleWithName(controlA, textA, nameA, compare, valueB, nameB);
		}

		/// <summary>
		/// Returns information if compared text satisfies both comparisons.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="compare1">
		/// </param>
		/// <param name="valueA">Value to compare with (left)
		/// </param>
		/// <param name="compare2"></param>
		/// <param name="valueB">Value to compare with (right)
		/// </param>
		/// <param name="name">Name of the value used in the error message.</param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control control, string text, Compare compare1, double valueA, Compare compare2, double valueB, string name) {
			// The && short-circuits, so the second bound is checked only if the first passes. The
			// first failing bound's message is the one kept, and each step that runs commits its
			// own result to the control.
			bool compare = ValidateDoubleWithName(control, text, compare1, valueA, name);
			compare = compare && ValidateDoubleWithName(control, text, compare2, valueB, name);
			return compare;
		}

		/// <summary>
		/// Returns information if A compared to B and B compared to C are both satisfied.
		/// </summary>
		/// <param name="controlB">
		/// </param>
		/// <param name="textA">
		/// </param>
		/// <param name="nameA"></param>
		/// <param name="compareAB">
		/// </param>
		/// <param name="textB"></param>
		/// <param name="nameB"></param>
		/// <param name="compareBC"></param>
		/// <param name="textC"></param>
		/// <param name="nameC"></param>
		/// <returns>
		/// </returns>
		public bool ValidateDoubleWithName(Control controlB, string textA, string nameA, Compare compareAB, string textB, string nameB, Compare compareBC, string textC, string nameC) {
			// Both steps commit to controlB, including the A-to-B comparison. A failure about A's
			// text is therefore shown on controlB. The second step runs only if the first passes.
			bool compare = ValidateDoubleWithName(controlB, textA, nameA, compareAB, textB, nameB);
			compare = compare && ValidateDoubleWithName(controlB, textB, nameB, compareBC, textC, nameC);
			return compare;
		}

		/// <summary>
		/// Returns information if compared text satisfies both comparisons.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="compare1">
		/// </param>
		/// <param name="value1">Value to compare with (left)
		/// </param>
		/// <param name="compare2"></param>
		/// <param name="value2">Value to compare with (right)
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateDouble(Control control, string text, Compare compare1, double value1, Compare compare2, double value2) {
			// Same short-circuit rule as the named overload: value2 is checked only after value1
			// passes.
			bool compare = ValidateDouble(control, text, compare1, value1);
			compare = compare && ValidateDouble(control, text, compare2, value2);
			return compare;
		}

		/// <summary>
		/// Returns whether the control is in the success state.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <returns>
		/// Whether the control is in the success state.
		/// </returns>
		public bool IsSuccess(Control control) {
			return _result.IsSuccess(control);
		}

		/// <summary>
		/// Returns the error message of a control.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <returns></returns>
		public string GetError(Control control) {
			return _result.GetError(control);
		}

		/// <summary>
		/// Marks a control as valid.
		/// </summary>
		/// <param name="control"></param>
		public void ValidateSuccess(Control control) {
			Success();
			UpdateResult(control);
		}

		/// <summary>
		/// Marks a control as invalid with the given error message.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="msg">
		/// </param>
		public void ValidateError(Control control, string msg) {
			// se controle for o textbox de um united, verifica se existe e é igual a MULTIPLE antes de
			// retornar o erro
			if( Utils != null && Utils.ParentFrmOrder != null && Utils.ParentFrmOrder.IsMultiEditMaster ) {
				// The text is upper-cased with the current culture before comparing, so any casing
				// of VoMultiEdit.MULTIPLE_UP turns the error into success. Only paths that end in
				// ValidateError get this acceptance. ValidateDecimal on a NumericUpDown,
				// ValidateTime, ValidateDateTime and the three-argument ConvertToDoubleAndValidate
				// call Error directly and do not.
				string text = control.Text;
				if( text != null && text.ToUpper() == VoMultiEdit.MULTIPLE_UP ) {
					ValidateSuccess(control);
					return;
				}
			}

			Error(msg);
			UpdateResult(control);
		}

		/// <summary>
		/// Marks a control as invalid. The difference
		/// from another overload is the format with parameters.
		/// </summary>
		/// <param name="control">
		/// A control.
		/// </param>
		/// <param name="msg">
		/// The message.
		/// </param>
		/// <param name="args">
		/// Message arguments.
		/// </param>
		/// <seealso cref="ValidateError(Control,string)"/>
		public void ValidateError(Control control, string msg, params object[] args) {
			ValidateError(control, string.Format(msg, args));
		}

		/// <summary>
		/// Appends error message to control.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="msg">
		/// The message.
		/// </param>
		public void AppendError(Control control, string msg) {
			// Joins the new message to the control's current error so that both read as sentences.
			// "Preço inválido." + "X" gives "Preço inválido. X", "abc" + "X" gives "abc. X" and
			// "abc " + "X" gives "abc X".
			string oldError = GetError(control);
			if (oldError.EndsWith(".")) {
				msg = oldError + " " + msg;
			} else if (!oldError.EndsWith(" ")) {
				msg = oldError + ". " + msg;
			} else {
				msg = oldError + msg;
			}
			ValidateError(control, msg);
		}

		/// <summary>
		/// Validates that the combo box text is equal to the expected value.
		/// </summary>
		/// <param name="cmb">
		/// </param>
		/// <param name="expected">
		/// </param>
		/// <param name="ignoreCase">
		/// See <see cref="string.Compare(string, string, bool)"/></param>
		/// <param name="name">Name of the expected value, appended to the error message.
		/// </param>
		public void ValidateEqualWithName(ComboBox cmb, string expected, bool ignoreCase, string name) {
			// string.Compare uses the current culture. ignoreCase true treats "Compra" and
			// "COMPRA" as equal.
			if (string.Compare(cmb.Text, expected, ignoreCase) == 0) {
				ValidateSuccess(cmb);
				return;
			}
			ValidateError(cmb, string.Format(LorraLin.Interface.Core.Properties.Resources.InvalidValueX0ExpectedX1, cmb.Text, expected) + " (" + name + ")");
		}

		/// <summary>
		/// Returns information if control text is an empty string ignoring whitespace characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateEmpty(TextBox control) {
			return ValidateEmpty(control, control.Text);
		}

		/// <summary>
		/// Returns information if the price in <paramref name="control"/> is empty.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateEmptyPx(System.Windows.Forms.NumericUpDown control) {
			bool noNegativePrice = false;
			// The symbol comes from the SymbolData in the control's Tag. Without a Tag,
			// noNegativePrice stays false.
			OrderFormUtils.SymbolData sd = control.Tag as OrderFormUtils.SymbolData;
			if (sd != null) {
				StockInfo info = DataManager.GetInfoOrDefault(sd.CmbSymbol.Text);
				// The flag is set when the symbol's info has NoNegativePrice false.
				if (!info.NoNegativePrice) {
					noNegativePrice = true;
				}
			}
			string ctrlNotEmptyTest;
			try {
				// control.Value is read inside the try. If reading it throws, the raw text is used
				// instead.
				if (StringUtils.IsNullOrWhiteSpace(control.Text) && control.Value == 0 && noNegativePrice == false) {
					ctrlNotEmptyTest = "";
				} else {
					ctrlNotEmptyTest = control.Text;
				}
			} catch (Exception) {
				ctrlNotEmptyTest = control.Text;
			}
			return ValidateEmpty(control, ctrlNotEmptyTest);
		}

		/// <summary>
		/// Returns information if control text is an empty string ignoring whitespace characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateEmpty(Control control, string text) {
			return ValidateEmpty(control, text, Interface.Core.Properties.Resources.ValueIsOptional);
		}

		/// <summary>
		/// Succeeds only when the text is blank after trimming, so this checks that a field was
		/// left empty. Any content is an error carrying errorText, which defaults to
		/// ValueIsOptional. text must not be null.
		/// </summary>
		public bool ValidateEmpty(Control control, string text, string errorText) {
			if (text.Trim().Length == 0) {
				Success();
				UpdateResult(control);
				return true;
			} else {
				ValidateError(control, errorText);
				return false;
			}
		}

		/// <summary>
		/// Returns the message for a value that must be filled.
		/// </summary>
		/// <param name="name">
		/// </param>
		/// <param name="desc">
		/// </param>
		/// <returns>
		/// The formatted error message.
		/// </returns>
		public static string GetValidateNotEmptyMessage(string name, string desc) {
			// Four message shapes. The name is inserted into the template, and desc follows after
			// ": ". Every shape ends with a period, for example "...: lote mínimo.".
			if (name == null) {
				if (desc == null) {
					return Interface.Core.Properties.Resources.ValueMustBeFilled + ".";
				} else {
					return Interface.Core.Properties.Resources.ValueMustBeFilled + ": " + desc + ".";
				}
			} else if (desc == null) {
				return string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeFilled + ".", name);
			} else {
				return string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeFilled, name) + ": " + desc + ".";
			}
		}

		public static string GetValidateNotEmptyMessage(string name) {
			return GetValidateNotEmptyMessage(name, null);
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace
		/// characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="name">If <see langword="null"/> then
		/// <see cref="Properties.Resources.ValueMustBeFilled" /> is used as an error message.
		/// Otherwise <see cref="Properties.Resources.ValueOfControlMustBeFilled" /> is used.</param>
		/// <param name="desc">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateNotEmptyWithName(Control control, string text, string name, string desc) {
			// Blank means only white space after trimming. text must not be null.
			if (text.Trim().Length != 0) {
				ValidateSuccess(control);
				return true;
			} else {
				ValidateError(control, GetValidateNotEmptyMessage(name, desc));
				return false;
			}
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace
		/// characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="name">If <see langword="null"/> then
		/// <see cref="Properties.Resources.ValueMustBeFilled" /> is used as an error message.
		/// Otherwise <see cref="Properties.Resources.ValueOfControlMustBeFilled" /> is used.</param>
		/// <returns>
		/// </returns>
		public bool ValidateNotEmptyWithName(Control control, string text, string name) {
			return ValidateNotEmptyWithName(control, text, name, null);
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateNotEmpty(ComboBox control) {
			return ValidateNotEmptyWithName(control, control.Text, null, null);
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="name">
		/// Display as '<see cref="Properties.Resources.ValueOfControlMustBeFilled"/>'.
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateNotEmptyWithName(ComboBox control, string name) {
			return ValidateNotEmptyWithName(control, control.Text, name);
		}

		public bool ValidateNotEmptyWithName(NumericUpDown nud, string name) {
			// Reads the typed text from the inner TextBox. A cleared field then counts as empty
			// even though Value still holds the last number.
			string text = Interface.Core.Utils.GetNumericUpDownTextBox(nud).Text;
			return ValidateNotEmptyWithName(nud, text, name);
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace characters on the begin and end.
		/// </summary>
		/// <param name="nud">
		/// The control.
		/// </param>
		/// <returns>
		/// The validation.
		/// </returns>
		public bool ValidateNotEmpty(NumericUpDown nud) {
			return ValidateNotEmpty(nud, nud.Text);
		}

		/// <summary>
		/// Returns information if control text is not an empty string ignoring whitespace
		/// characters on the begin and end.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateNotEmpty(Control control, string text) {
			return ValidateNotEmptyWithName(control, text, null);
		}



		/// <summary>
		/// Returns information if control text is an integer.
		/// </summary>
		public bool ValidateInt(TextBox control) {
			return ValidateInt(control, control.Text);
		}

		/// <summary>
		/// Returns information if control text is a number and it's compared to <paramref name="value"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="compare">
		/// </param>
		/// <param name="value">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateInt(TextBox control, Compare compare, int value) {
			return ValidateInt(control, control.Text, compare, value);
		}

		/// <summary>
		/// Returns information if control text is a number and it's compared to <paramref name="value"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="compare"></param>
		/// <param name="value"></param>
		/// <returns>
		/// </returns>
		public bool ValidateInt(ComboBox control, Compare compare, int value) {
			return ValidateInt(control, control.Text, compare, value);
		}

		/// <summary>
		/// Returns information if
		/// control text is a number and it's compared to <paramref name="value1"/>
		/// and <paramref name="value2"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="compare1">
		/// </param>
		/// <param name="value1">
		/// </param>
		/// <param name="compare2">
		/// </param>
		/// <param name="value2">
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateInt(TextBox control, Compare compare1, int value1, Compare compare2, int value2) {
			return ValidateInt(control, control.Text, compare1, value1, compare2, value2);
		}

		/// <summary>
		/// Validates the int.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <returns></returns>
		public bool ValidateInt(Control control, string text) {
			int intValue;
			return ConvertToIntAndValidate(text, out intValue, control);
		}

		/// <summary>
		/// Compares two numbers.
		/// </summary>
		/// <param name="controlA">The control A.</param>
		/// <param name="textA">The text A.</param>
		/// <param name="compare">Type of comparison.</param>
		/// <param name="valueB">The integer value B.</param>
		/// <param name="nameA">The name of the value A.</param>
		/// <returns></returns>
		public bool ValidateIntWithName(Control controlA, string textA, Validator.Compare compare, int valueB, string nameA) {
			int intValue;
			// Blank text is still compared as 0, as the forms that leave a field blank expect.
			if (!ConvertToIntAndValidate(textA, out intValue, controlA) && !string.IsNullOrWhiteSpace(textA)) {
				return false;
			}
			return ValidateIntWithName(controlA, intValue, compare, valueB, nameA, valueB.ToString());
		}

		/// <summary>
		/// Compares two numbers.
		/// </summary>
		/// <param name="controlA">The control A.</param>
		/// <param name="intA">Value of A.</param>
		/// <param name="compare">Comparation type.</param>
		/// <param name="valueB">Value of B.</param>
		/// <param name="nameA">Name of A.</param>
		/// <param name="nameAndValueB">Name of B as a formatted string.</param>
		/// <returns></returns>
		public bool ValidateIntWithName(Control controlA, int intA, Validator.Compare compare, int valueB, string nameA, string nameAndValueB) {
			string error = null;
			switch (compare) {
				case Validator.Compare.IsLess:
					if (intA >= valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessThanX2, intA, nameA, nameAndValueB);
					}
					break;
				case Validator.Compare.IsLessOrEqual:
					if (intA > valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessOrEqualThanX2, intA, nameA, nameAndValueB);
					}
					break;
				case Validator.Compare.IsEqual:
					if (intA != valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeEqualToX2, intA, nameA, nameAndValueB);
					}
					break;
				case Validator.Compare.IsGreater:
					if (intA <= valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreThanX2, intA, nameA, nameAndValueB);
					}
					break;
				case Validator.Compare.IsGreaterOrEqual:
					if (intA < valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreOrEqualThanX2, intA, nameA, nameAndValueB);
					}
					break;
				case Validator.Compare.IsNotEqual:
					if (intA == valueB) {
						error = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeDifferentThanX2, intA, nameA, nameAndValueB);
					}
					break;
				default:
					// An unknown comparer always fails, with a text that is not localized.
					error = string.Format("Invalid comparer {0}: {1}", compare, nameAndValueB);
					break;
			}
			if (error == null) {
				ValidateSuccess(controlA);
				return true;
			} else {
				ValidateError(controlA, error);
				return false;
			}
		}

		/// <summary>
		/// Returns information if control text is an integer and compared to referenced value.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="compare">
		/// </param>
		/// <param name="refValue">
		/// </param>
		public bool ValidateInt(Control control, string text, Validator.Compare compare, int refValue) {
			int value;
			// Blank text is still compared as 0, as the forms that leave a field blank expect.
			if (!ConvertToIntAndValidate(text, out value, control) && !string.IsNullOrWhiteSpace(text)) {
				return false;
			}
			return ValidateInt(control, value, compare, refValue);
		}

		public bool ValidateInt(Control control, int value, Validator.Compare compare, int refValue) {
			// "N0" formats with the current thread culture, not _formatProvider. 1000000 becomes
			// "1.000.000" under pt-BR and "1,000,000" under en-US.
			string refText = refValue.ToString("N0");
			// The label text takes precedence over the registered control name. When neither is
			// found, the shorter templates without a name are used.
			string name = GetControlName(control);
			string errorMessage = null;
			switch (compare) {
				case Validator.Compare.IsLess: {
						if (value >= refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeLessThan, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMusBeLessThan, refText);
							}
						}
					}
					break;
				case Validator.Compare.IsLessOrEqual: {
						if (value > refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeLessOrEqualThan, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeLessOrEqualThan, refText);
							}
						}
					}
					break;
				case Validator.Compare.IsEqual: {
						if (value != refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeEqualTo, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeEqualTo, refText);
							}
						}
					}
					break;
				case Validator.Compare.IsGreater: {
						if (value <= refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeMoreThan, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeMoreThan, refText);
							}
						}
					}
					break;
				case Validator.Compare.IsGreaterOrEqual: {
						if (value < refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeMoreOrEqualThan, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeMoreOrEqualThan, refText);
							}
						}
					}
					break;
				case Validator.Compare.IsNotEqual: {
						if (value == refValue) {
							if (!string.IsNullOrEmpty(name)) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeDifferentThan, name, refText);
							} else {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeDifferentThan, refText);
							}
						}
					}
					break;
			}
			if (errorMessage == null) {
				ValidateSuccess(control);
				return true;
			} else {
				ValidateError(control, errorMessage);
				return false;
			}
		}

		/// <summary>
		/// Returns information if
		/// control text is a number and it's compared to <paramref name="value1"/>
		/// and <paramref name="value2"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="text">
		/// </param>
		/// <param name="compare1">
		/// </param>
		/// <param name="value1">
		/// </param>
		/// <param name="compare2">
		/// </param>
		/// <param name="value2">
		/// </param>
		public bool ValidateInt(Control control, string text, Validator.Compare compare1, int value1, Validator.Compare compare2, int value2) {
			// Parsing and comparison run again for the second bound, and only if the first bound
			// passes.
			bool compare = ValidateInt(control, text, compare1, value1);
			compare = compare && ValidateInt(control, text, compare2, value2);
			return compare;
		}

		/// <summary>
		/// Returns information if number is compared to referenced value.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="refValue">
		/// The reference value.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <param name="refControlName">
		/// The reference control name.
		/// </param>
		/// <returns>
		/// </returns>
		public bool ValidateDecimal(Control control, decimal value, Validator.Compare compare, decimal refValue, string controlName, string refControlName) {
			// refText uses decimal.ToString with the current culture. A non-empty refControlName
			// is added in parentheses, for example "10,5 (Preço mínimo)".
			string refText = refValue.ToString();
			if (!string.IsNullOrEmpty(refControlName)) {
				refText = refText + " (" + refControlName + ")";
			}
			string errorMessage = null;
			// Without a control name, the message shows only the reference. With a name, it shows
			// the value, the name and the reference.
			if (string.IsNullOrEmpty(controlName)) {
				switch (compare) {
					case Validator.Compare.IsLess: {
							if (value >= refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMusBeLessThan, refText);
							}
						}
						break;
					case Validator.Compare.IsLessOrEqual: {
							if (value > refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeLessOrEqualThan, refText);
							}
						}
						break;
					case Validator.Compare.IsEqual: {
							if (value != refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeEqualTo, refText);
							}
						}
						break;
					case Validator.Compare.IsGreater: {
							if (value <= refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeMoreThan, refText);
							}
						}
						break;
					case Validator.Compare.IsGreaterOrEqual: {
							if (value < refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeMoreOrEqualThan, refText);
							}
						}
						break;
					case Validator.Compare.IsNotEqual: {
							if (value == refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueMustBeDifferentThan, refText);
							}
						}
						break;
				}
			} else {
				switch (compare) {
					case Validator.Compare.IsLess: {
							if (value >= refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessThanX2, value, controlName, refText);
							}
						}
						break;
					case Validator.Compare.IsLessOrEqual: {
							if (value > refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeLessOrEqualThanX2, value, controlName, refText);
							}
						}
						break;
					case Validator.Compare.IsEqual: {
							if (value != refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeEqualToX2, value, controlName, refText);
							}
						}
						break;
					case Validator.Compare.IsGreater: {
							if (value <= refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreThanX2, value, controlName, refText);
							}
						}
						break;
					case Validator.Compare.IsGreaterOrEqual: {
							if (value < refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreOrEqualThanX2, value, controlName, refText);
							}
						}
						break;
					case Validator.Compare.IsNotEqual: {
							if (value == refValue) {
								errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeDifferentThanX2, value, controlName, refText);
							}
						}
						break;
				}
			}
			if (errorMessage == null) {
				ValidateSuccess(control);
				return true;
			} else {
				ValidateError(control, errorMessage);
				return false;
			}
		}

		/// <summary>
		/// Returns information if number is compared to referenced value.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="refValue">
		/// The reference value.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		public bool ValidateDecimal(Control control, decimal value, Validator.Compare compare, decimal refValue, string controlName) {
			return ValidateDecimal(control, value, compare, refValue, controlName, null);
		}

		/// <summary>
		/// Returns information if control text is a number and it's compared to <paramref name="refValue"/>.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="refValue">
		/// The reference value.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <param name="refControlName">
		/// The reference control name.
		/// </param>
		/// <returns>
		/// The validation.
		/// </returns>
		public bool ValidateDecimal(NumericUpDown control, Validator.Compare compare, decimal refValue, string controlName, string refControlName) {
			TextBox tb = Interface.Core.Utils.GetNumericUpDownTextBox(control);
			if (tb.Text.Trim().Length == 0) {
				// A blank inner TextBox fails here even when Value still holds a number. Error and
				// UpdateResult are called directly, so the multi-edit acceptance in ValidateError
				// does not apply.
				Error(string.Format(Interface.Core.Properties.Resources.ValueOfControlMustBeFilled, controlName));
				UpdateResult(control);
				return false;
			}
			decimal value;
			// The typed text is parsed only to reject unreadable input; the parsed value is then
			// discarded. NumberStyles.Number allows surrounding white space, a leading sign,
			// thousands separators and a decimal point, read with _formatProvider.
			if (!decimal.TryParse(tb.Text, NumberStyles.Number, _formatProvider, out value)) {
				Error(string.Format(Interface.Core.Properties.Resources.ValueX0CantBeConvertedInX1, tb.Text, controlName));
				UpdateResult(control);
				return false;
			}
			// The comparison uses the control's Value, not the parsed text. A NumericUpDown's
			// Value can differ from text the user has typed but not yet committed.
			decimal value1 = control.Value;
			bool valid = ValidateDecimal(control, value1, compare, refValue, controlName, null);
			return valid;
		}

		/// <summary>
		/// Returns information if control text is a number and it's compared to <paramref name="refValue"/>.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="refValue">
		/// The reference value.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <returns>
		/// The validation.
		/// </returns>
		public bool ValidateDecimal(NumericUpDown control, Validator.Compare compare, decimal refValue, string controlName) {
			return ValidateDecimal(control, compare, refValue, controlName, null);
		}

		/// <summary>
		/// Returns information if control value is compared to <paramref name="refValue"/>.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="refValue">
		/// The reference value.
		/// </param>
		/// <returns>
		/// Information if control value is compared to <paramref name="refValue"/>.
		/// </returns>
		public bool ValidateDecimal(NumericUpDown control, Validator.Compare compare, decimal refValue) {
			return ValidateDecimal(control, control.Value, compare, refValue, null, null);
		}

		/// <summary>
		/// Returns information if
		/// the value is compared to <paramref name="refValue1"/>
		/// and <paramref name="refValue2"/>.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="value">
		/// The value
		/// </param>
		/// <param name="compare1">
		/// The compare 1.
		/// </param>
		/// <param name="refValue1">
		/// The reference value 1.
		/// </param>
		/// <param name="compare2">
		/// The compare 2.
		/// </param>
		/// <param name="refValue2">
		/// The reference value 2.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <returns>
		/// The validation.
		/// </returns>
		public bool ValidateDecimal(Control control, decimal value, Validator.Compare compare1, decimal refValue1, Validator.Compare compare2, decimal refValue2, string controlName) {
			// The second comparison runs only if the first succeeds, so the control shows the
			// first failing bound.
			return ValidateDecimal(control, value, compare1, refValue1, controlName, null) && ValidateDecimal(control, value, compare2, refValue2, controlName, null);
		}

		/// <summary>
		/// Returns information if control time is compared to the referenced value.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="controlTime">
		/// The control time.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="compareTime">
		/// The compare time.
		/// </param>
		/// <returns>
		/// true if the comparison is satisfied, otherwise <see langword="false"/>
		/// </returns>
		public bool ValidateTime(Control control, TimeSpan controlTime, Validator.Compare compare, TimeSpan compareTime) {
			string errorMessage = null;
			// The messages are fixed Portuguese text, not resources. compareTime uses TimeSpan's
			// default format, so 9:30 appears as "09:30:00".
			switch (compare) {
				case Validator.Compare.IsLess: {
						if (controlTime >= compareTime)
							errorMessage = string.Format("Valor deve ser menor que {0}", compareTime);
					}
					break;
				case Validator.Compare.IsLessOrEqual: {
						if (controlTime > compareTime)
							errorMessage = string.Format("Valor deve ser menor ou igual a {0}", compareTime);
					}
					break;
				case Validator.Compare.IsEqual: {
						if (controlTime != compareTime)
							errorMessage = string.Format("Valor deve ser igual a {0}", compareTime);
					}
					break;
				case Validator.Compare.IsGreater: {
						if (controlTime <= compareTime)
							errorMessage = string.Format("Valor deve ser maior que {0}", compareTime);
					}
					break;
				case Validator.Compare.IsGreaterOrEqual: {
						if (controlTime < compareTime)
							errorMessage = string.Format("Valor deve ser maior ou igual a {0}", compareTime);
					}
					break;
				case Validator.Compare.IsNotEqual: {
						if (controlTime == compareTime)
							errorMessage = string.Format("Valor deve ser diferente de {0}", compareTime);
					}
					break;
			}
			if (errorMessage == null) {
				// Success and Error are recorded directly, so the multi-edit acceptance in
				// ValidateError does not apply to times.
				Success();
			} else {
				Error(errorMessage);
			}
			return UpdateResult(control);
		}

		/// <summary>
		/// Returns information if control time is compared to the referenced value.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="controlTime">
		/// The control time.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="compareTime">
		/// The compare time.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <returns>
		/// true if the comparison is satisfied, otherwise <see langword="false"/>
		/// </returns>
		public bool ValidateTime(Control control, TimeSpan controlTime, Validator.Compare compare, TimeSpan compareTime, string controlName) {
			string errorMessage = null;
			// Same rules as the overload above, with controlName inserted into each message.
			switch (compare) {
				case Validator.Compare.IsLess: {
						if (controlTime >= compareTime)
							errorMessage = string.Format("Valor de {0} deve ser menor que {1}", controlName, compareTime);
					}
					break;
				case Validator.Compare.IsLessOrEqual: {
						if (controlTime > compareTime)
							errorMessage = string.Format("Valor de {0} deve ser menor ou igual a {1}", controlName, compareTime);
					}
					break;
				case Validator.Compare.IsEqual: {
						if (controlTime != compareTime)
							errorMessage = string.Format("Valor de {0} deve ser igual a {1}", controlName, compareTime);
					}
					break;
				case Validator.Compare.IsGreater: {
						if (controlTime <= compareTime)
							errorMessage = string.Format("Valor de {0} deve ser maior que {1}", controlName, compareTime);
					}
					break;
				case Validator.Compare.IsGreaterOrEqual: {
						if (controlTime < compareTime)
							errorMessage = string.Format("Valor de {0} deve ser maior ou igual a {1}", controlName, compareTime);
					}
					break;
				case Validator.Compare.IsNotEqual: {
						if (controlTime == compareTime)
							errorMessage = string.Format("Valor de {0} deve ser diferente de {1}", controlName, compareTime);
					}
					break;
			}
			if (errorMessage == null) {
				Success();
			} else {
				Error(errorMessage);
			}
			return UpdateResult(control);
		}

		/// <summary>
		/// Returns information if the date is compared to the referenced value.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>
		/// <param name="dateTime">
		/// The control date.
		/// </param>
		/// <param name="compare">
		/// The compare.
		/// </param>
		/// <param name="value">
		/// The compare date.
		/// </param>
		/// <param name="controlName">
		/// The control name.
		/// </param>
		/// <returns>
		/// true if the comparison is satisfied, otherwise <see langword="false"/>
		/// </returns>
		public bool ValidateDateTime(Control control, DateTime dateTime, Validator.Compare compare, DateTime value, string controlName) {
			string errorMessage = null;
			switch (compare) {
				case Validator.Compare.IsLess: {
						if (dateTime >= value)
							errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0MustBeLessThanX1, dateTime, value);
					}
					break;
				case Validator.Compare.IsLessOrEqual: {
						if (dateTime > value)
							errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0MustBeLessOrEqualThanX1, dateTime, value);
					}
					break;
				case Validator.Compare.IsEqual: {
						if (dateTime != value)
							errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0MustBeEqualToX1, dateTime, value);
					}
					break;
				// Only this case uses the template with a control name. Every other case ignores
				// controlName.
				case Validator.Compare.IsGreater:
					if (dateTime <= value)
						errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0OfControlX1MustBeMoreThanX2, dateTime, controlName, value);
					break;
				case Validator.Compare.IsGreaterOrEqual: {
						if (dateTime < value)
							errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0MustBeGreaterOrEqualThanX1, dateTime, value);
					}
					break;
				case Validator.Compare.IsNotEqual: {
						if (dateTime == value)
							errorMessage = string.Format(Interface.Core.Properties.Resources.ValueX0MustBeDifferentThanX1, dateTime, value);
					}
					break;
			}
			if (errorMessage == null) {
				Success();
			} else {
				Error(errorMessage);
			}
			return UpdateResult(control);
		}

		/// <summary>
		/// Sets a control to the list where error can be avoided. A user can still submit the form.
		/// </summary>
		/// <param name="control">
		/// The control.
		/// </param>

		public void SetAllowErrorBypass(Control control) {
			// UpdateResult removes the control from this set on every validation. Call this after
			// validating the control, or the bypass is lost when the control is validated.
			_allowErrorBypass.Add(control);
		}

		/// <summary>
		/// Gets whether error can be avoided. Default is <see langword="false"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <returns>
		/// Whether error can be avoided. Default is <see langword="false"/>.
		/// </returns>
		public bool GetAllowErrorBypass(Control control) {
			return _allowErrorBypass.Contains(control);
		}

		/// <summary>
		/// Initializes the validator to use a label that associated with control as a name in error templates.
		/// <param name="control">
		/// The input control.
		/// </param>
		/// <param name="label">
		/// The label.
		/// </param>
		/// </summary>
		public void AssociatedControlWithLabel(Control control, Label label) {
			// Dictionary.Add throws ArgumentException if the control is already associated; use
			// UpdateControlLabelText to replace an entry. The label's text is copied now, so later
			// edits to the label are not seen.
			_labelNames.Add(control, label.Text);
		}

		/// <summary>
		/// updates the label text if control or label is changed
		/// </summary>
		public void UpdateControlLabelText(Control control, Label label) {
			// A null control or label leaves the existing association untouched.
			if (label == null || control == null) {
				return;
			}
			// The old entry is removed first, so the Add in AssociatedControlWithLabel does not
			// throw on a duplicate.
			_labelNames.Remove(control);
			AssociatedControlWithLabel(control, label);
		}

		public string GetControlName(Control control) {

			string controlLabelName = Collections.Get(_labelNames, control);
			string controlName = Collections.Get(_controlNames, control);
			// An empty label text counts as no label, and the name registered in _controlNames is
			// used instead.
			if (!string.IsNullOrEmpty(controlLabelName)) {
				return controlLabelName;
			} else {
				return controlName;
			}
		}

		/// <summary>
		/// Mirrors the comparer for swapped operands; it does not negate it. A &lt; B holds exactly
		/// when B &gt; A, so IsLess maps to IsGreater and IsEqual maps to itself. IsNotEqual and
		/// IsError have no mapping here and throw ArgumentException.
		/// </summary>
		public static Compare Inv(Compare a) {
			switch (a) {
				case Compare.IsEqual:
					return Compare.IsEqual;
				case Compare.IsGreater:
					return Compare.IsLess;
				case Compare.IsGreaterOrEqual:
					return Compare.IsLessOrEqual;
				case Compare.IsLess:
					return Compare.IsGreater;
				case Compare.IsLessOrEqual:
					return Compare.IsGreaterOrEqual;
			}
			throw new ArgumentException("Validator.Inv() can't invert Compare=" + a.ToString());
		}

		/// <summary>
		/// Only Less and More have counterparts. Any other value is logged and becomes IsError,
		/// which makes CompareDoubles return false and makes GetValidationErrorMessage produce its
		/// "Invalid comparer" text.
		/// </summary>
		internal static Compare Conv(Robot.Strategy.Comparer a) {
			switch (a) {
				case Comparer.Less:
					return Compare.IsLess;
				case Comparer.More:
					return Compare.IsGreater;
			}
			Log.Error("Can't convert Startegy.Comparer {0} to  Validator.Compare", a);
			return Compare.IsError;
		}

		protected bool ConvertToIntAndValidate(string stringValue, out int intValue, Control control) {
			string controlName = GetControlName(control);
			// Only a leading sign and thousands separators are allowed. White space and decimal
			// points are rejected. With the default pt-BR provider, "1.000" parses as 1000, while
			// "1,5" and " 7" fail. On failure TryParse leaves intValue at 0.
			if (!Int32.TryParse(stringValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, _formatProvider, out intValue)) {
				ValidateError(control, "Valor '{0}' de '{1}' não é inteiro", stringValue, controlName);
				return false;
			} else {
				ValidateSuccess(control);
				return true;
			}
		}

		protected bool ConvertToDoubleAndValidate(string stringValue, string name, out double doubleValue) {
			// Sets the pending state only and never calls UpdateResult. The caller must commit it
			// to a control, or the next validated control inherits this result.
			if (!double.TryParse(stringValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _formatProvider, out doubleValue)) {
				string error;
				if (name != null) {
					error = string.Format(Interface.Core.Properties.Resources.ValueX0IsNotARealNumber, name);
				} else {
					error = Interface.Core.Properties.Resources.ValueIsNotARealNumber;
				}
				CultureInfo culture = _formatProvider as System.Globalization.CultureInfo;
				if (culture != null) {
					error = error + " (" + culture.Name + ")";
				}
				Error(error);
				return false;
			} else {
				Success();
				return true;
			}
		}

		/// <summary>
		/// Returns information if control text is real and convert it to <see cref="Double"/>. If control is empty
		/// then <see cref="Double.NaN"/> is assigned to <paramref name="doubleValue"/>.
		/// </summary>
		/// <param name="control">
		/// </param>
		/// <param name="stringValue">
		/// </param>
		/// <param name="name">
		/// </param>
		/// <param name="doubleValue">
		/// </param>
		/// <returns>
		/// </returns>
		protected bool ConvertToDoubleAndValidate(Control control, string stringValue, string name, out double doubleValue) {
			// stringValue must not be null, because Trim would throw. Blank text reports "must be
			// filled" rather than "not a number", and doubleValue is NaN.
			if (stringValue.Trim().Length == 0) {
				doubleValue = double.NaN;
				if (!string.IsNullOrEmpty(name)) {
					ValidateError(control, Interface.Core.Properties.Resources.ValueOfControlMustBeFilled, name);
				} else {
					ValidateError(control, Interface.Core.Properties.Resources.ValueMustBeFilled);
				}
				return false;
			}
			// accepts negative numbers and thousand separators, for instance "100,000,000.01"
			if (!double.TryParse(stringValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _formatProvider, out doubleValue)) {
				string error;
				if (name != null) {
					error = string.Format(Interface.Core.Properties.Resources.ValueX0IsNotARealNumber, name);
				} else {
					error = Interface.Core.Properties.Resources.ValueIsNotARealNumber;
				}
				CultureInfo culture = _formatProvider as System.Globalization.CultureInfo;
				// When the provider is a CultureInfo, its name is appended, giving for example
				// "... (pt-BR)". The user can then see which separators were expected. A provider
				// that is not a CultureInfo adds nothing.
				if (culture != null) {
					error = error + " (" + culture.Name + ")";
				}
				ValidateError(control, error);
				return false;
			} else {
				ValidateSuccess(control);
				return true;
			}
		}

		/// <summary>
		/// Unparseable text returns NaN instead of failing. This records no state and touches no
		/// control.
		/// </summary>
		protected double ConvertToDouble(string stringValue) {
			double ret;
			if (double.TryParse(stringValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _formatProvider, out ret)) {
				return ret;
			}
			return double.NaN;
		}

		/// <summary>
		/// Success only fills an unset state. An Error recorded earlier in the same pass is
		/// therefore not cleared by later Success calls.
		/// </summary>
		protected void Success() {
			if (_state == State.NotSet) {
				_state = State.Success;
			}
		}

		protected void Error(string msg) {
			// Only the first error of a pass is kept. Later messages are ignored until
			// UpdateResult resets the state to NotSet.
			if (_state != State.Error) {
				_errorMessage = msg;
				_state = State.Error;
			}
		}

		private enum State {
			NotSet,
			Error,
			Success
		};

		/// <summary>
		/// Commits the pending state to one control and resets it to NotSet. Every Validate* path
		/// must call Success or Error before reaching here; a path that calls neither throws
		/// ValidationError. It also removes the control from the bypass set, so any bypass granted
		/// before this call is gone afterwards.
		/// </summary>
		protected bool UpdateResult(Control control) {
			var result = this._state;
			this._state = State.NotSet;
			_allowErrorBypass.Remove(control);
			switch (result) {
				case State.Success: {
						_errorMessages.Remove(control);
						// The delegate is copied to a local so that a handler unsubscribing
						// between the null test and the call cannot leave a null reference.
						var validationUpdated = ValidationUpdated;
						// The event fires only on a transition. The check reads _result's old
						// state for the control, and _result.Success below then overwrites it. If
						// _result.Success ran first, the check would always see "already valid"
						// and the event would never fire.
						if (validationUpdated != null && !IsSuccess(control)) {
							validationUpdated(this, control, true, null);
						}
						_result.Success(control);
						return true;
					}
				case State.Error: {
						// _errorMessages is written before the event is raised, so handlers that
						// read ErrorMessages already see the new message.
						_errorMessages[control] = _errorMessage;
						var validationUpdated = ValidationUpdated;
						// Same ordering rule as the success branch: IsSuccess must be read before
						// _result.Error records the new state, or a valid-to-invalid change is
						// never reported.
						if (validationUpdated != null && IsSuccess(control)) {
							validationUpdated(this, control, false, _errorMessage);
						}
						_result.Error(control, _errorMessage);
						return false;
					}
				case State.NotSet:
				default:
					throw new ValidationError();
			}
		}
	}
}
