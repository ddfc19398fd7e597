namespace LorraLin.Interface.Core
{
	/// <summary>
	/// An item of a list whose entries can be ticked (FrmItemList); its text is its ToString.
	/// </summary>
	public interface ICheckableDataItem
	{
		bool Checked { get; set; }
	}
}
