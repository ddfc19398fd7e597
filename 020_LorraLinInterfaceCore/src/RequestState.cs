namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Where a StrategyValueRequest stands: nothing asked yet (or only unknown symbols), asked and
	/// waiting for the values, or every value received.
	/// </summary>
	internal enum RequestState
	{
		NotRequested,
		RequestedAndWaiting,
		RequestedAndReceived
	}
}
