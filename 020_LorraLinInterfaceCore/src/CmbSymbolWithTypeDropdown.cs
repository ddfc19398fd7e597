using System;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Symbol drop-down with a symbol type box above the list: the list shows the securities of
	/// the chosen type (All when none is chosen). A type chosen by the user raises
	/// SecurityFilterChanged so the combo filters again.
	/// </summary>
	internal class CmbSymbolWithTypeDropdown : CmbSymbolDropdown
	{
		private readonly ComboBox _cmbType = new ComboBox();
		private OrderFormUtils.SymbolTypeListOptions _symbolTypeOptions = new OrderFormUtils.SymbolTypeListOptions();
		private bool _settingType;

		public event Action<object> SecurityFilterChanged;

		public CmbSymbolWithTypeDropdown()
		{
			_cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
			_cmbType.Dock = DockStyle.Top;
			_cmbType.SelectedIndexChanged += OnTypeChanged;
			Controls.Add(_cmbType);
		}

		internal void Init(CmbSymbolWithType cmb)
		{
			base.Init(cmb);
			if (!DesignMode)
				OrderFormUtils.FillSymbolTypeCtrl(_cmbType, _symbolTypeOptions);
		}

		public SymbolType SymbolType
		{
			get
			{
				var item = _cmbType.SelectedItem as DataItem<SymbolType>;
				return item == null ? SymbolType.All : item.Value;
			}
			set
			{
				_settingType = true;
				try
				{
					if (!DataItem<SymbolType>.SetSelectedItem(_cmbType, value))
						_cmbType.SelectedIndex = -1;
				}
				finally
				{
					_settingType = false;
				}
			}
		}

		public OrderFormUtils.SymbolTypeListOptions SymbolTypeOptions
		{
			get { return _symbolTypeOptions; }
			set
			{
				_symbolTypeOptions = value;
				SymbolType type = SymbolType;
				OrderFormUtils.FillSymbolTypeCtrl(_cmbType, value);
				SymbolType = type;
			}
		}

		private void OnTypeChanged(object sender, EventArgs e)
		{
			if (!_settingType && SecurityFilterChanged != null)
				SecurityFilterChanged(this);
		}
	}
}
