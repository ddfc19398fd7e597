using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Shows a formula as a row of items added left to right (labels, labels with details and
	/// multiplier combos).
	/// </summary>
	internal class UcFormula : FlowLayoutPanel
	{
		public UcFormula()
		{
			WrapContents = false;
		}

		public LabelFormulaItem Add(string text)
		{
			var item = new LabelFormulaItem(text);
			Controls.Add(item.Control);
			return item;
		}

		public DetailsStringFormulaItem Add(string text, string detailsText)
		{
			var item = new DetailsStringFormulaItem(text, detailsText);
			Controls.Add(item.Control);
			return item;
		}

		public ComboBoxFormulaItem AddComboBox(string text, double value)
		{
			var item = new ComboBoxFormulaItem(text, value);
			Controls.Add(item.ComboBox);
			return item;
		}

		/// <summary>Height the items take (the tallest visible one, with its margins).</summary>
		public int ControlsHeight
		{
			get
			{
				int height = 0;
				foreach (Control c in Controls)
				{
					if (!c.Visible)
						continue;
					int h = c.Height + c.Margin.Vertical;
					if (h > height)
						height = h;
				}
				return height;
			}
		}
	}
}
