namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Kind of a symbol, in the order the symbol type lists show them. All (-1) stands for every
	/// type: FeedDataMngr keeps it in slot 0 of its per-type lists and each type in slot type+1.
	/// </summary>
	public enum SymbolType
	{
		All = -1,
		BvspStock,
		BvspOption,
		BvspIndex,
		BmfOption,
		BmfFOption,
		BmfFut,
		BmfIndexFut,
		BmfOther,
		Unknown,
		Fractionary
	}
}
