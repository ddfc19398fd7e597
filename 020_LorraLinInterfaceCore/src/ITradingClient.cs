/*
 * Describes a client or group with two account strings, a visibility flag and a server-origin
 * flag. Its Merge takes another client and returns an ITradingClient.
 */
namespace LorraLin.Interface.Core
{
	public interface ITradingClient
	{
		bool IsGroup { get; }
		bool Visible { get; }
		string Name { get; }
		string BvspAccount { get; }
		string BmfAccount { get; }
		bool FromServer { get; }

		ITradingClient Merge(ITradingClient tradingClient);
	}

}
