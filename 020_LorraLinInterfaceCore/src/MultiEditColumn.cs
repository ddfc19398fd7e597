using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One field of an order ticket as a column of the multi-edit grid: the ticket control, the
	/// grid column, and how the column is edited.
	/// </summary>
	public class MultiEditColumn
	{
		public MultiEditColumn()
		{
			GroupId = int.MaxValue;
			DefaultIncrement = 1m;
		}

		/// <summary>
		/// Name of the column (and of the field in the data row).
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Header text.
		/// </summary>
		public string Text { get; set; }

		public Control Control { get; set; }
		public DataGridViewColumn Column { get; set; }
		public MultiEditOptions Options { get; set; }
		public bool Editable { get; set; }
		public bool Numeric { get; set; }
		public IFormatProvider Format { get; set; }

		/// <summary>
		/// Columns are filled in ascending GroupId; ungrouped columns (int.MaxValue) come last.
		/// </summary>
		public int GroupId { get; set; }

		public decimal DefaultIncrement { get; set; }

		/// <summary>
		/// True when the shown value is an estimate (sub value) rather than the control's value.
		/// </summary>
		public bool SubValue { get; set; }

		public bool TrimOnAssign { get; set; }

		public Action<object, MultiEditValidationArgs> Validation { get; set; }

		/// <summary>
		/// The control's value as the grid cell holds it: a spinner's value, a picker's text (its
		/// time when it shows none), a check box's state, else the control's text.
		/// </summary>
		public string ControlText
		{
			get
			{
				NumericUpDown nud = Control as NumericUpDown;
				if (nud != null)
					return nud.Value.ToString();
				DateTimePicker dtp = Control as DateTimePicker;
				if (dtp != null)
					return string.IsNullOrEmpty(dtp.Text) ? dtp.Value.ToString("HH:mm:ss") : dtp.Text;
				CheckBox chk = Control as CheckBox;
				if (chk != null)
					return chk.Checked.ToString();
				return Control == null ? null : Control.Text;
			}
			set
			{
				NumericUpDown nud = Control as NumericUpDown;
				CheckBox chk = Control as CheckBox;
				if (nud != null)
					nud.Value = string.IsNullOrEmpty(value) ? 0m : decimal.Parse(value);
				else if (chk != null)
					chk.Checked = value == bool.TrueString;
				else if (Control != null)
					Control.Text = value;
			}
		}
	}
}
