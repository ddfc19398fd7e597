/*
 * A ComboBox whose entries are DataItem<T> wrappers. Selected returns the wrapped value of the
 * selected entry, or default(T) when the entry is not a DataItem<T>, and selects by Equals on the
 * wrapped values. DataItems exposes the box's Items as a typed collection; its add, clear,
 * contains, count and remove calls act directly on those Items.
 */
using LorraLin.Common.Utils;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	public class CmbDataItem<T> : ComboBox
	{
		private DataItemCollection<T> _dataItem;

		public CmbDataItem() : base()
		{
			_dataItem = new DataItemCollection<T>(this);
		}

		public T Selected
		{
			get
			{
				object selected = this.SelectedItem;
				var c = selected as DataItem<T>;
				if(c != null)
				{
					var v = c.Value;
					return v;
				}

				return default(T);
			}
			set
			{
				// Every entry is checked, so when several values are equal the last one ends up
				// selected. With no match the selection is left unchanged.
				for(int i=0; i<this.Items.Count; i++)
				{
					object o = this.Items[i];
					var truc = o as DataItem<T>;
					if(truc != null)
					{
						if (truc.Value.Equals(value))
						{
							this.SelectedIndex = i;
						}
					}

				}
			}

		}

		public DataItemCollection<T> DataItems
		{
			get { return _dataItem; }
		} 

		/// <summary>
		/// Holds only a reference to the combo box and no items of its own, so every change shows
		/// in the box at once.
		/// </summary>
		public class DataItemCollection<T1> : System.Collections.Generic.ICollection<DataItem<T1>>
		{
			CmbDataItem<T1> _cmb;
			public DataItemCollection(CmbDataItem<T1> cmb)
			{
				_cmb = cmb;
			}

			#region ICollection<TkDataItem> Members

			public void Add(DataItem<T1> item)
			{
				_cmb.Items.Add(item);
			}

			public void Add(T1 value, string description)
			{
				DataItem<T1> item = new DataItem<T1>(value, description);
				this.Add(item);
			}


			public void Clear()
			{
				_cmb.Items.Clear();
			}

			public bool Contains(DataItem<T1> item)
			{
				return _cmb.Items.Contains(item);
			}

			/// <summary>
			/// Entries that are not DataItem&lt;T1&gt; are written as null, keeping array positions
			/// aligned with combo indices.
			/// </summary>
			public void CopyTo(DataItem<T1>[] array, int arrayIndex)
			{
				for(int i=0; i<_cmb.Items.Count; i++)
				{
					DataItem<T1> thisOneConverted = _cmb.Items[i] as DataItem<T1>;

					if(thisOneConverted != null)
						array[i + arrayIndex] = thisOneConverted;
					else
						array[i + arrayIndex] = null;
				}
			}

			public int Count
			{
				get { return _cmb.Items.Count; }
			}

			public bool IsReadOnly
			{
				get { return _cmb.Items.IsReadOnly; }
			}

			public bool Remove(DataItem<T1> item)
			{
				// Compares by reference and removes only the first occurrence.
				for (int i = 0; i < _cmb.Items.Count; i++)
				{
					if (_cmb.Items[i] == item)
					{
						_cmb.Items.RemoveAt(i);
						return true;
					}
				}

				return false;
			}

			#endregion



			#region IEnumerable<TkDataItem> Members

			public System.Collections.Generic.IEnumerator<DataItem<T1>> GetEnumerator()
			{
				return null;
			}


			#endregion


			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return null;
			}

			#endregion
		}
	}
}
