namespace LorraLin.Broker
{
	/// <summary>
	/// Creates orders and sends new, replace and cancel requests for them.
	/// </summary>
	public interface IBroker
	{
		IOrder NewOrder();
		IOrder SendNewOrder(IOrder order);
		void ReplaceOrder(IOrder order);
		void CancelOrder(IOrder order);
	}
}
