using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// NumericUpDown that remembers whether the user changed its value (typing or the arrows), so
	/// that code filling it in does not overwrite the user's value. Code clears the flag itself.
	/// </summary>
	public class Nud : NumericUpDown
	{
		public bool ChangedByUser { get; set; }

		public TextBox GetNumericUpDownTextBox()
		{
			return Utils.GetNumericUpDownTextBox(this);
		}

		public override void UpButton()
		{
			ChangedByUser = true;
			base.UpButton();
		}

		public override void DownButton()
		{
			ChangedByUser = true;
			base.DownButton();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			ChangedByUser = true;
			base.OnKeyPress(e);
		}
	}
}
