/*
 * Relays each message that a FixFileLoader raises through MessageBytes, together with all its
 * bytes, to a FixClient's receiver.
 */
using LorraLin.Fix;

namespace LorraLin.App.Fix
{
	public class ReceiverFixAdapter
	{
		private FixClient _client;

		public ReceiverFixAdapter(FixClient client)
		{
			_client = client;
		}

		public ReceiverFixAdapter(FixClient client, FixFileLoader loader)
		{
			_client = client;
			loader.MessageBytes += Message;
		}

		public void Message(object sender, IMessage message, byte[] bytes)
		{
			_client.Receiver.RelayMessage(_client, message, bytes, 0, bytes.Length);
		}
	}
}
