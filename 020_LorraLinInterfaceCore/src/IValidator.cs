/*
 * Marks a control as valid, or validates its text as an int against a reference value using a
 * Validator.Compare.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	public interface IValidator
	{
		void ValidateSuccess(Control control);
		bool ValidateInt(Control control, string text, Validator.Compare compare, int refValue);
	}
}
