using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Common.Utils
{
	/// <summary>
	/// A value with the text shown for it (e.g. a combo box item: the box shows ToString, the code
	/// reads Value).
	/// </summary>
	public class DataItem<T>
	{
		public static readonly IComparer<DataItem<T>> DescriptionComparer =
			Comparer<DataItem<T>>.Create((a, b) => string.Compare(a.Description, b.Description));

		public DataItem()
		{
		}

		public DataItem(T value, string description)
		{
			Value = value;
			Description = description;
		}

		public T Value { get; set; }
		public string Description { get; set; }

		public T ItemKey
		{
			get { return Value; }
		}

		public override string ToString()
		{
			return Description;
		}

		/// <summary>
		/// Selects the item whose Value equals value; false (selection unchanged) when none does.
		/// </summary>
		public static bool SetSelectedItem(ComboBox comboBox, T value)
		{
			foreach (object item in comboBox.Items)
			{
				var dataItem = item as DataItem<T>;
				if (dataItem != null && EqualityComparer<T>.Default.Equals(dataItem.Value, value))
				{
					comboBox.SelectedItem = item;
					return true;
				}
			}
			return false;
		}

		public static bool SetSelectedItem<V>(ComboBox comboBox, V value)
		{
			return DataItem<V>.SetSelectedItem(comboBox, value);
		}

		public static bool SetSelectedItem(ComboBox comboBox, DataItem<T> item)
		{
			return SetSelectedItem(comboBox, item.Value);
		}

		/// <summary>
		/// Selects the item with this value, or else shows value as the box's text.
		/// </summary>
		public static void SetSelectedItemOrText(ComboBox comboBox, string value)
		{
			foreach (object item in comboBox.Items)
			{
				var dataItem = item as DataItem<T>;
				if (dataItem != null && Equals(dataItem.Value, value))
				{
					comboBox.SelectedItem = item;
					return;
				}
			}
			comboBox.Text = value;
		}

		/// <summary>
		/// The selected item's Value; throws when nothing (or another kind of item) is selected.
		/// </summary>
		public static T GetSelectedItem(ComboBox comboBox)
		{
			return ((DataItem<T>)comboBox.SelectedItem).Value;
		}

		public static T GetSelectedItemOrDefault(ComboBox comboBox, T defaultValue)
		{
			var dataItem = comboBox.SelectedItem as DataItem<T>;
			return dataItem != null ? dataItem.Value : defaultValue;
		}
	}

	/// <summary>
	/// Forms of DataItem&lt;T&gt; that infer T from the arguments.
	/// </summary>
	public static class DataItem
	{
		public static DataItem<T> Make<T>(T value, string description)
		{
			return new DataItem<T>(value, description);
		}

		public static bool SetSelectedItem<T>(this ComboBox comboBox, T value)
		{
			return DataItem<T>.SetSelectedItem(comboBox, value);
		}

		/// <summary>
		/// True when the selected item is a DataItem&lt;T&gt; holding value.
		/// </summary>
		public static bool IsSelectedItem<T>(this ComboBox comboBox, T value)
		{
			var dataItem = comboBox.SelectedItem as DataItem<T>;
			return dataItem != null && EqualityComparer<T>.Default.Equals(dataItem.Value, value);
		}

		/// <summary>
		/// Removes the DataItem&lt;T&gt; items holding value.
		/// </summary>
		public static void RemoveItem<T>(this ComboBox comboBox, T value)
		{
			for (int i = comboBox.Items.Count - 1; i >= 0; i--)
			{
				var dataItem = comboBox.Items[i] as DataItem<T>;
				if (dataItem != null && EqualityComparer<T>.Default.Equals(dataItem.Value, value))
					comboBox.Items.RemoveAt(i);
			}
		}

		public static T GetSelectedItemOrDefault<T>(this ComboBox comboBox, T defaultValue)
		{
			return DataItem<T>.GetSelectedItemOrDefault(comboBox, defaultValue);
		}
	}
}
