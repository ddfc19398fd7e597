/*
 * Holds an ordered list of child messages together with a compression choice, and reports itself
 * as the container message type. Two containers are equal when their compression settings match
 * and their child lists have the same length, with each pair equal by position under the child's
 * own Equals.
 */
using System;
using System.Collections.Generic;
using LorraLin.ClientServer.Binary.Messages;

namespace LorraLin.ClientServer.Binary.Messages {
	
	/// <summary>
	/// Message type for container objects that hold other messages.
	/// </summary>
	public class Container: IMessage {
		/// <summary>
		/// Created with the object and exposed without a setter, so callers fill this same list in
		/// place instead of replacing it.
		/// </summary>
		private List<IMessage> _messages = new List<IMessage>();
		
		public enum CompressionOption {
			None = 0,
			Lzma = 1,
		}
		
		private CompressionOption _compression;

		public MsgType MsgType {
			get {
				return MsgType.Container;
			}
		}

		public List<IMessage> Messages {
			get {
				return _messages;
			}
		}
		
		/// <summary>
		/// Compression algorithm used to compress the container after creation and by serialization.
		/// </summary>
		public CompressionOption Compression {
			get {
				return _compression;
			}
			set {
				_compression = value;
			}
		}
		
		public bool Equals(Container other) {
			if(_compression != other._compression)
				return false;
			if(_messages.Count != other._messages.Count)
				return false;
			for(int c = 0; c < _messages.Count; c++) {
				if(!_messages[c].Equals(other._messages[c]))
					return false;
			}
			return true;
		}
		
		public override bool Equals(Object obj) {
			Container other = obj as Container;
			if(other == null)
				return false;
			return Equals(other);
		}
		
		public override int GetHashCode()  {
			return base.GetHashCode();
		}
	}
}
