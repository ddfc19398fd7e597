using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>A formula item that lets the user pick one of a few values (DataItem&lt;double&gt;).</summary>
	internal class ComboBoxFormulaItem
	{
		private readonly ComboBox _comboBox;

		public ComboBoxFormulaItem(string text, double value)
		{
			_comboBox = new ComboBox();
			_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_comboBox.Margin = new Padding(0);
			SetOptions(new DataItem<double>(value, text));
		}

		public ComboBox ComboBox
		{
			get { return _comboBox; }
		}

		public bool Visible
		{
			get { return _comboBox.Visible; }
			set { _comboBox.Visible = value; }
		}

		/// <summary>Replaces the options, keeping the selected index when the new list has it.</summary>
		public void SetOptions(params DataItem<double>[] options)
		{
			int index = _comboBox.SelectedIndex;
			_comboBox.BeginUpdate();
			_comboBox.Items.Clear();
			foreach (var option in options)
				_comboBox.Items.Add(option);
			_comboBox.EndUpdate();
			if (index >= 0 && index < _comboBox.Items.Count)
				_comboBox.SelectedIndex = index;
			else if (_comboBox.Items.Count == 1)
				_comboBox.SelectedIndex = 0;
		}
	}
}
