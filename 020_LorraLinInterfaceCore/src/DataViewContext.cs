namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The context a data view passes to INameProvider.GetName: whether the short name is wanted.
	/// </summary>
	internal class DataViewContext
	{
		public bool ShortName { get; set; }
	}
}
