namespace LorraLin.Fix.DataTypes
{
    /// <summary>
	/// Used to indicate the settlement type for the reported price
	/// </summary>
	public enum SettlPriceType : int
	{
		/// <summary>
		/// Final
		/// </summary>
		Final = 1,

		/// <summary>
		/// Theoretical
		/// </summary>
		Theoretical = 2
	}
}
