namespace LorraLin.Interface.Core.Orders
{
	/// <summary>
	/// Kind of row of a robot order to look for (DataManager.GetBaseVirtualOrderItemFor).
	/// </summary>
	internal enum OrderTypeEnum
	{
		/// <summary>The result line: the spread's target, not a leg.</summary>
		Result
	}
}
