using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface
{
	/// <summary>
	/// Combo box whose list is filled only when needed: on drop-down after the data was notified
	/// as changed (NotifyListUpdated), on every drop-down when AlwaysDirty, or at ForceFillItems.
	/// The items come from UpdateListItems (by default FillItemsCallback), after the all-items
	/// entry when FirstItemIsAllItems. The text typed is kept across a refill.
	/// In LorraLin.Interface, where the report form's layout names it; the Core callers see it
	/// from their enclosing namespace.
	/// </summary>
	public class OnDemandComboBox : ComboBox
	{
		/// <summary>
		/// Text of the all-items entry of every box that sets no AllItemsText of its own.
		/// </summary>
		public static string ClassAllItemsText = "(Todos)";

		private volatile bool _listDirty = true;

		public OnDemandComboBox()
		{
			DefaultSelectedIndex = -1;
		}

		public string AllItemsText { get; set; }

		public bool FirstItemIsAllItems { get; set; }

		/// <summary>
		/// Refill the list at every drop-down, even when no change was notified.
		/// </summary>
		public bool AlwaysDirty { get; set; }

		/// <summary>
		/// A click on the box widens its list to the widest entry.
		/// </summary>
		public bool AllowClickToResize { get; set; }

		/// <summary>
		/// Set when the user types in the box; callers clear it.
		/// </summary>
		public bool ChangedByUser { get; set; }

		/// <summary>
		/// Index selected after a fill that left nothing selected (-1: none).
		/// </summary>
		public int DefaultSelectedIndex { get; set; }

		/// <summary>
		/// Rebuild the suggestion list (BuildAutoCompleteItems) as the user types.
		/// </summary>
		public bool UpdateAutoCompleteOnTextUpdate { get; set; }

		public RetDeleg<object[], object> FillItemsCallback { get; set; }

		public object GetAllItem()
		{
			return AllItemsText ?? ClassAllItemsText;
		}

		public void ForceFillItems()
		{
			string text = Text;
			object selected = SelectedItem;
			BeginUpdate();
			try
			{
				Items.Clear();
				if (FirstItemIsAllItems)
					Items.Add(GetAllItem());
				UpdateListItems();
			}
			finally
			{
				EndUpdate();
			}
			_listDirty = false;

			if (selected != null && Items.Contains(selected))
				SelectedItem = selected;
			else if (text.Length != 0)
				Text = text;
			else if (DefaultSelectedIndex >= 0 && DefaultSelectedIndex < Items.Count)
				SelectedIndex = DefaultSelectedIndex;
		}

		/// <summary>
		/// The data behind the list changed (from any thread): the next drop-down refills it.
		/// </summary>
		protected void NotifyListUpdated()
		{
			_listDirty = true;
		}

		protected virtual void RegisterUpdateEvent()
		{
		}

		protected virtual void UnregisterUpdateEvent()
		{
		}

		protected virtual void UpdateListItems()
		{
			var fillItemsCallback = FillItemsCallback;
			if (fillItemsCallback != null)
				Items.AddRange(fillItemsCallback(this));
		}

		/// <summary>
		/// Suggestions for the text typed: by default the entries that start with it.
		/// </summary>
		protected virtual string[] BuildAutoCompleteItems()
		{
			var result = new List<string>();
			foreach (var item in Items)
			{
				var s = item.ToString();
				if (s.StartsWith(Text, StringComparison.InvariantCultureIgnoreCase))
					result.Add(s);
			}
			return result.ToArray();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!DesignMode)
				RegisterUpdateEvent();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (!DesignMode)
				UnregisterUpdateEvent();
			base.OnHandleDestroyed(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			if (_listDirty || AlwaysDirty)
				ForceFillItems();
			base.OnDropDown(e);
		}

		protected override void OnClick(EventArgs e)
		{
			if (AllowClickToResize)
			{
				int width = DropDownWidth;
				foreach (var item in Items)
					width = Math.Max(width, TextRenderer.MeasureText(GetItemText(item), Font).Width + SystemInformation.VerticalScrollBarWidth);
				DropDownWidth = width;
			}
			base.OnClick(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			ChangedByUser = true;
			base.OnKeyPress(e);
		}

		protected override void OnTextUpdate(EventArgs e)
		{
			base.OnTextUpdate(e);
			if (UpdateAutoCompleteOnTextUpdate)
			{
				var source = new AutoCompleteStringCollection();
				source.AddRange(BuildAutoCompleteItems());
				AutoCompleteCustomSource = source;
			}
		}
	}
}
