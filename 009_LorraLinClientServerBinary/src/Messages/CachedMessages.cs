using System.Collections.Generic;

namespace LorraLin.ClientServer.Binary.Messages {
	/// <summary>
	/// Message type for container objects that hold other messages.
	/// </summary>
	internal class CachedMessages: IMessage {
		private List<IMessage> _messages;
		private byte[] _bytes;

		public MsgType MsgType {
			get {
				return MsgType.Undefined;
			}
		}

		public List<IMessage> Messages {
			get {
				return _messages;
			}
			set {
				_messages = value;
			}
		}
		
	}
}
