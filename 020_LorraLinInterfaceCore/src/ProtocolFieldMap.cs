using LorraLin.Fix;

namespace LorraLin.Interface.Core
{
	/// <summary>The platform's own tags of a BI order, under the names the order lists read them by.</summary>
	internal enum EfFieldTag
	{
		BiWouldPrice = FieldTag.WouldPrice,
		BiPlaceBidOnAuction = FieldTag.PlaceBidOnAuction,
	}

	/// <summary>
	/// The platform tags a broker order carries for the robot order made from it. No table of the
	/// code names the aggressive ones: they take the next free numbers after PlaceBidOnAuction.
	/// </summary>
	internal static class ProtocolFieldMap
	{
		public const FieldTag AggressivePrice = (FieldTag)20848;
		public const FieldTag AggressiveProclaim = (FieldTag)20849;
	}
}
