/*
 * Event payloads for FIX messages: the base keeps a slice of a wire buffer, the generic subclass
 * adds the typed message and an Abort flag, and a holder pairs a client with them.
 */
using System;

namespace LorraLin.Fix
{
	public abstract class MessageEventArgs : EventArgs
	{
		public byte[] MsgBytes;
		public int MsgStart;
		public int MsgLength;
		public abstract IMessage BaseMessage { get; }

		public MessageEventArgs(byte[] msgBytes, int msgStart, int msgLength)
		{
			MsgBytes = msgBytes;
			MsgStart = msgStart;
			MsgLength = msgLength;
		}
	}
    
	public class MessageEventArgs<T> : MessageEventArgs
		where T : class, IMessage
	{
		public T Message;
		/// <summary>
		/// Abort affects only ToString here, which prefixes Abort=Y when it is set.
		/// </summary>
		public bool Abort;
		
		public MessageEventArgs(T message, byte []msgBytes, int msgStart, int msgLength) : base(msgBytes, msgStart, msgLength)
		{
			Message = message;
		}

		/// <summary>
		/// For a message built here rather than received: no wire bytes.
		/// </summary>
		public MessageEventArgs(T message) : this(message, null, 0, 0)
		{
		}

		public override IMessage BaseMessage
		{
			get { return (IMessage) Message; }
		}

		public override string ToString()
		{
			return (!Abort) ?
				"Message: " + Message : 
				"Abort=Y Message: " + Message;
		}
	}

	/// <summary>
	/// Not derived from EventArgs; both fields start null.
	/// </summary>
	public class ClientMessageEventArgs 
	{
		public IFixClient Client;
		public MessageEventArgs MesageArgs;

		public ClientMessageEventArgs()
		{
		}
	}
}
