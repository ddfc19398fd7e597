namespace LorraLin.Interface.Core.Orders
{
	/// <summary>
	/// The BI trade execution types under the older names the execution list labels them by; each
	/// stands for the value UiExec.ExecTypeValue gives such an execution now. Private (a BI trade of
	/// no other kind) has no value of its own there: it takes the next free one, so it matches none.
	/// </summary>
	public enum UiExecTypeOld
	{
		BiPostFill = (int)UiExec.ExcExecType.PostFill,
		DropCopy = (int)UiExec.ExcExecType.DropcopyFill,
		Private = (int)UiExec.ExcExecType.DropcopyFill + 1,
		ManualPrivate = (int)LorraLin.Fix.ExecType.ManualBiTradeCreate,
		TradeBust = (int)LorraLin.Fix.ExecType.ManualTradeBust,
	}
}
