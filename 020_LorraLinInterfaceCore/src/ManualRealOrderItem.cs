namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A real order row whose fill totals are kept by hand: a copy of another row (CopyFrom) whose
	/// CumQty and AvgPx the caller then overwrites, e.g. when fills of one order are merged.
	/// </summary>
	internal class ManualRealOrderItem : RealOrderItem
	{
		/// <summary>
		/// Takes the other row's order, execution report (keeping which came last), totals and
		/// user values.
		/// </summary>
		public void CopyFrom(IRealOrderItem other)
		{
			if (other.LastWasRo)
			{
				RealExecReport = other.RealExecReport;
				RealOrder = other.RealOrder;
			}
			else
			{
				RealOrder = other.RealOrder;
				RealExecReport = other.RealExecReport;
			}
			OrigRealOrderId = other.OrigRealOrderId;
			AvgPx = other.AvgPx;
			CumQty = other.CumQty;
			Coefficient = other.Coefficient;
			UserData = other.UserData;
		}
	}
}
