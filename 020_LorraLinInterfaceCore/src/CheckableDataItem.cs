using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A value with its text and whether it is ticked (e.g. a grid column and its visibility).
	/// </summary>
	public class CheckableDataItem<T> : DataItem<T>, ICheckableDataItem
	{
		public CheckableDataItem(T value, string description, bool isChecked)
			: base(value, description)
		{
			Checked = isChecked;
		}

		public bool Checked { get; set; }
	}
}
