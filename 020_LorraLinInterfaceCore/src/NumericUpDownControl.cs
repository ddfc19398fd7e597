using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A NumericUpDown seen as an ITextControl (for InputMask), through the box's inner edit
	/// TextBox, which holds its text, selection and keys.
	/// </summary>
	internal class NumericUpDownControl : TextBoxTextControl
	{
		public NumericUpDownControl(NumericUpDown nud)
			: base(nud.Controls.OfType<TextBox>().First())
		{
		}
	}
}
