namespace LorraLin.Interface.Core.Orders
{
	/// <summary>
	/// Order statuses only the EMS reports, beyond ExtendedOrdStatus (read as ExtendedOrdStatus by
	/// the order lists): an order stopped because it was cancelled by hand, and one stopped because
	/// its price or quantity was unknown (left out of the status filter). Numbered after
	/// ExtendedOrdStatus.PendingAutoCancel so they meet none of its values.
	/// </summary>
	public enum EmsExtendedOrdStatus : byte
	{
		StoppedDueToManualCancel = (byte)LorraLin.InterfaceServer.Core.ExtendedOrdStatus.PendingAutoCancel + 1,
		StoppedUnknownPxOrQty,
	}
}
