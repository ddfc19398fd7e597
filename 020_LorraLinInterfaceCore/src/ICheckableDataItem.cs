namespace LorraLin.Interface.Core
{
	/// <summary>
	/// An item of a check list (FrmItemList): its text and whether it is checked.
	/// </summary>
	public interface ICheckableDataItem
	{
		string Description { get; }
		bool Checked { get; set; }
	}
}
