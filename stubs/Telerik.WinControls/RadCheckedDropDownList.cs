// Stand-in for Telerik UI for WinForms' RadCheckedDropDownList (Telerik.WinControls.UI), with its item
// collections, written from part 020's callers. Built on a TextBox: clicking it opens a drop-down with a
// CheckedListBox of the items. Checking an item (there or through RadCheckedListDataItem.Checked) sets the
// text to the checked items' texts, each followed by ';', then raises ItemCheckedChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	public class RadListDataItemCollection : Collection<RadListDataItem>
	{
		private readonly RadCheckedDropDownList _owner;

		internal RadListDataItemCollection(RadCheckedDropDownList owner)
		{
			_owner = owner;
		}

		public void Add(string text)
		{
			Add(new RadCheckedListDataItem { Text = text });
		}

		public void AddRange(IEnumerable<string> texts)
		{
			foreach (var text in texts)
				Add(text);
		}

		public bool Contains(string text)
		{
			return this.Any(item => item.Text == text);
		}

		protected override void InsertItem(int index, RadListDataItem item)
		{
			base.InsertItem(index, item);
			if (item is RadCheckedListDataItem checkedItem)
			{
				checkedItem.Owner = _owner;
				if (checkedItem.Checked)
					_owner.UpdateText();
			}
		}

		protected override void RemoveItem(int index)
		{
			var checkedItem = this[index] as RadCheckedListDataItem;
			base.RemoveItem(index);
			if (checkedItem != null)
			{
				checkedItem.Owner = null;
				if (checkedItem.Checked)
					_owner.UpdateText();
			}
		}

		protected override void ClearItems()
		{
			var hadChecked = _owner.CheckedItems.Count > 0;
			foreach (var checkedItem in this.OfType<RadCheckedListDataItem>())
				checkedItem.Owner = null;
			base.ClearItems();
			if (hadChecked)
				_owner.UpdateText();
		}
	}

	/// <summary>The checked items of a RadCheckedDropDownList, in list order.</summary>
	public class DropDownCheckedItemsCollection : IEnumerable<RadCheckedListDataItem>
	{
		private readonly RadCheckedDropDownList _owner;

		internal DropDownCheckedItemsCollection(RadCheckedDropDownList owner)
		{
			_owner = owner;
		}

		public int Count
		{
			get { return this.Count(); }
		}

		public IEnumerator<RadCheckedListDataItem> GetEnumerator()
		{
			return _owner.Items.OfType<RadCheckedListDataItem>().Where(item => item.Checked).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The stub is a plain TextBox whose whole text is rewritten from the checked items. Telerik's
	/// control shows the checked items as tokens in an editable auto-complete area.
	/// </summary>
	public class RadCheckedDropDownList : TextBox, ISupportInitialize
	{
		private readonly ToolStripDropDown _popup = new ToolStripDropDown { Padding = Padding.Empty };
		private readonly CheckedListBox _list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.FixedSingle, IntegralHeight = false };
		private readonly ToolStripControlHost _host;
		private bool _filling;

		public RadCheckedDropDownList()
		{
			RootElement = new RootRadElement();
			CheckedDropDownListElement = new RadCheckedDropDownListElement { Owner = this };
			RootElement.Children.Add(CheckedDropDownListElement);
			Items = new RadListDataItemCollection(this);
			CheckedItems = new DropDownCheckedItemsCollection(this);
			_host = new ToolStripControlHost(_list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
			_popup.Items.Add(_host);
			_list.ItemCheck += List_ItemCheck;
		}

		public event RadCheckedListDataItemEventHandler ItemCheckedChanged;

		public RootRadElement RootElement { get; }
		public RadCheckedDropDownListElement CheckedDropDownListElement { get; }
		public RadListDataItemCollection Items { get; }
		public DropDownCheckedItemsCollection CheckedItems { get; }

		/// <summary>
		/// These properties are only stored and change nothing, and ShowCheckAllItems is the only
		/// one of this group that is read. In Telerik, they set the theme, the item sizing, the
		/// drop-down animation and whether the user can resize the drop-down.
		/// </summary>
		public string ThemeName { get; set; }
		public bool AutoSizeItems { get; set; }
		public bool DropDownAnimationEnabled { get; set; }
		public RadEasingType DropDownAnimationEasing { get; set; }
		public SizingMode DropDownSizingMode { get; set; }
		public bool ShowCheckAllItems { get; set; }

		public Size DropDownMinSize
		{
			get { return CheckedDropDownListElement.DropDownMinSize; }
			set { CheckedDropDownListElement.DropDownMinSize = value; }
		}

		/// <summary>Index of the item last clicked in the drop-down; -1 before any.</summary>
		public int SelectedIndex { get; set; } = -1;

		/// <summary>
		/// SelectedIndex only records the last item clicked in the drop-down. Setting it selects
		/// nothing and raises no SelectedIndexChanged, unlike Telerik's RadDropDownList.
		/// </summary>
		public RadListDataItem SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
		}

		public RadElement GetChildAt(int index)
		{
			return RootElement.GetChildAt(index);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void UpdateText()
		{
			Text = string.Concat(CheckedItems.Select(item => item.Text + ";"));
		}

		internal void OnItemCheckedChanged(RadCheckedListDataItem item)
		{
			UpdateText();
			if (_popup.Visible)
				SyncChecks();
			ItemCheckedChanged?.Invoke(this, new RadCheckedListDataItemEventArgs(item));
		}

		internal void ClosePopup()
		{
			_popup.Close();
		}

		protected override void OnClick(EventArgs e)
		{
			// The Click handlers fill the items, so the drop-down opens after them.
			base.OnClick(e);
			ShowPopup();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			CheckedDropDownListElement?.AutoCompleteEditableAreaElement.AutoCompleteTextBox.OnTextChanged(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_popup.Dispose();
			base.Dispose(disposing);
		}

		private int CheckAllOffset
		{
			get { return ShowCheckAllItems ? 1 : 0; }
		}

		private void ShowPopup()
		{
			FillList();
			var rows = Math.Min(Math.Max(_list.Items.Count, 1), 12);
			var size = new Size(Math.Max(Width, DropDownMinSize.Width), Math.Max(rows * _list.ItemHeight + 4, DropDownMinSize.Height));
			_host.Size = size;
			_list.Size = size;
			_list.Font = Font;
			_popup.Show(this, new Point(0, Height));
		}

		private void FillList()
		{
			_list.Items.Clear();
			if (ShowCheckAllItems)
				_list.Items.Add(CheckedDropDownListElement.CheckAllItem.Text ?? "");
			foreach (var item in Items)
				_list.Items.Add(item.Text ?? "");
			SyncChecks();
		}

		private void SyncChecks()
		{
			if (_list.Items.Count != Items.Count + CheckAllOffset)
			{
				FillList();
				return;
			}
			_filling = true;
			try
			{
				if (ShowCheckAllItems)
					_list.SetItemChecked(0, Items.Count > 0 && CheckedItems.Count == Items.Count);
				for (int i = 0; i < Items.Count; i++)
					_list.SetItemChecked(i + CheckAllOffset, (Items[i] as RadCheckedListDataItem)?.Checked == true);
			}
			finally
			{
				_filling = false;
			}
		}

		private void List_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_filling)
				return;
			var isChecked = e.NewValue == CheckState.Checked;
			var index = e.Index - CheckAllOffset;
			if (index < 0)
			{
				foreach (var item in Items.OfType<RadCheckedListDataItem>().ToList())
					item.Checked = isChecked;
			}
			else
			{
				SelectedIndex = index;
				if (Items[index] is RadCheckedListDataItem item)
					item.Checked = isChecked;
			}
		}
	}
}
