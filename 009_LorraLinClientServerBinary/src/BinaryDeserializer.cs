/*
 * Reads messages from a byte buffer in which each message starts with a VarInt size and a VarInt
 * type code, then dispatches on the type to parse a Logon, a StructuredTextMessage or the header
 * of a Container. Every reader shares a position the caller owns, passed by ref and moved past
 * each byte consumed, so calls must follow wire order on the same buffer. Structured text is
 * parsed by a recursive descent over braces, commas, '=' and quoted values that mirrors what
 * BinarySerializer writes. Failures are either logged through the optional Logger and reported by
 * returning null, or thrown.
 */
using System;
using System.Linq;
using System.Text;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Common;
using LorraLin.Logging;

namespace LorraLin.ClientServer.Binary {
	public class BinaryDeserializer : IDeserializer {
		private ILogger _logger;
		private int _defateDecompressBufferRatio = 4000;

		public ILogger Logger {
			get { return _logger; }
			set { _logger = value; }
		}
		/// <summary>This deserialize a single message. Do NOT call this for Container messages!</summary>
		public IMessage Deserialize(Byte[] bytes, ref int pos) {
			// Size is read before type, in the order the serializer writes them, so pos ends on
			// the first body byte when the typed reader starts.
			var len = VarInt.GetUint(bytes, ref pos);
			var type = VarInt.GetUint(bytes, ref pos);
			object data = null;
			return Deserialize(bytes, len, (MsgType)type, ref pos, ref data);
		}

		/// <summary>
		/// Carries whatever message was built before the failure; Message appends its text in
		/// brackets when present, e.g. "Deserialize error : [msg]", and otherwise falls back to the
		/// base text.
		/// </summary>
		public class DeserializeException : Exception {
			public IMessage PartialMessage;

			public DeserializeException(IMessage partialMessage, Exception ex) : base("Deserialize error", ex) {
				this.PartialMessage = partialMessage;
			}
			public override string Message {
				get {
					var msg = PartialMessage;
					if (msg == null) {
						return base.Message;
					} else {
						return base.Message + " : [" + msg + "]";
					}
				}
			}
		}
		/// <summary>
		/// Dispatches on a type code that has already been read; unknown codes are logged and
		/// raised as ArgumentException, with pos left just after the type code.
		/// </summary>
		public virtual IMessage Deserialize(byte[] bytes, uint msgSize, MsgType msgType, ref int pos, ref Object data) {
			switch (msgType) {
				case MsgType.StructuredTextMessage:
					return DeserializeStructuredTextMessage(bytes, msgSize, ref pos);
				case MsgType.Container:
					return DeserializeContainer(bytes, msgSize, ref pos);
				case MsgType.Logon:
					return DeserializeLogon(bytes, msgSize, ref pos);
				default:
					if (Logger != null)
						Logger.Error("Error deserializing message. Unknown MsgType = {0}.", msgType);
					throw new ArgumentException("Error deserializing message. Unknown MsgType = " + msgType.ToString());
			}
		}

		/// <summary>
		/// A presence byte marks which optional fields follow, in fixed order: bit 1 login, bit 2
		/// password, each a VarInt length then raw bytes. Bit 4, which SerializeLogon sets for a
		/// TimeStamp, is rejected. E.g. presence 3 followed by a length of 2, "ab", a length of 1
		/// and "x" gives Login "ab" and Password "x".
		/// </summary>
		public virtual ILogon DeserializeLogon(byte[] bytes, uint msgSize, ref int pos) {
			var msg = new Logon();
			byte presence = bytes[pos++];
			if ((presence & 1) != 0) {
				var loginSize = VarInt.GetUint(bytes, ref pos);
				// Checked before the int cast and the extract, so a length from the wire that is
				// too big fails with ArgumentException instead of reading past the buffer.
				CheckFieldLength(bytes, pos, loginSize);
				msg.Login = ArrayUtils.Extract(bytes, pos, (int)loginSize);
				pos += (int)loginSize;
			}
			if ((presence & 2) != 0) {
				var passwordSize = VarInt.GetUint(bytes, ref pos);
				CheckFieldLength(bytes, pos, passwordSize);
				msg.Password = ArrayUtils.Extract(bytes, pos, (int)passwordSize);
				pos += (int)passwordSize;
			}
			if ((presence & 4) != 0) {
				throw new ApplicationException("Unsuported PresenseMap on current BinaryDeserializer");
			}
			return msg;
		}

		/// <summary>
		/// Compares in ulong so a huge length cannot wrap negative; e.g. length 10 at pos 8 of a
		/// 10-byte buffer leaves 2 bytes and throws.
		/// </summary>
		private void CheckFieldLength(byte[] bytes, int pos, ulong fieldSize) {
			if (pos < 0 || pos > bytes.Length || fieldSize > (ulong)(bytes.Length - pos)) {
				if (Logger != null)
					Logger.Error("Error deserializing Logon. Field length {0} exceeds available data.", fieldSize);
				throw new ArgumentException("Error deserializing Logon. Field length " + fieldSize + " exceeds available data.");
			}
		}

		/// <summary>
		/// The body must be wrapped in '{' and '}'; if either brace is missing it logs and returns
		/// null rather than throwing, and pos has already moved past the checked byte.
		/// </summary>
		public virtual StructuredTextNessage DeserializeStructuredTextMessage(byte[] bytes, uint msgSize, ref int pos) {
			if (bytes[pos++] != '{') {
				if (Logger != null)
					Logger.Error("Error deserializing StructuredTextMessage. Starting '{' not found");
				return null;
			}
			var msg = new StructuredTextNessage(DeserializeStructuredTextNode(bytes, ref pos));
			if (bytes[pos++] != '}') {
				if (Logger != null)
					Logger.Error("Error deserializing StructuredTextMessage. Ending '}' not found");
				return null;
			}
			return msg;
		}

		/// <summary>
		/// Reads only the compression option; the child messages that follow are left in the buffer
		/// for the caller.
		/// </summary>
		public virtual Container DeserializeContainer(byte[] bytes, uint msgSize, ref int pos) {
			return new Container {
				Compression = (Container.CompressionOption)VarInt.GetUint(bytes, ref pos),
			};
		}

		/// <summary>
		/// Builds a label for logs; listed cases add the code in parentheses, other defined values
		/// use enum name plus code, and undefined ones, whose ToString is just digits, give the
		/// bare number, e.g. 99 gives "99".
		/// </summary>
		public virtual string GetMsgTypeDesc(MsgType msgType) {
			switch (msgType) {
				case MsgType.Heartbeat:
					return "Heartneat (" + (uint)msgType + ")";
				case MsgType.Logon:
					return "Logon (" + (uint)msgType + ")";
				case MsgType.Logout:
					return "Logout (" + (uint)msgType + ")";
				case MsgType.StructuredTextMessage:
					return "StructuredTextMessage(" + (uint)msgType + ")";
				default:
					var name = msgType.ToString();
					var code = ((uint)msgType).ToString();
					return name != code ? name + "(" + code + ")" : code;
			}
		}
		public virtual string GetMsgTypeDesc(uint msgType) {
			return GetMsgTypeDesc((MsgType)msgType);
		}
		public virtual void OnBinSetMessage(Object sender, StructuredTextNessage msg) {
			Logger.Error("Received BinSet message was not recognized: {0}", msg);
		}


		public virtual void SetLastRecv(IMessage message) {

		}
		public virtual void Reset() {



		}
		/// <summary>
		/// The copy gets the same Logger; the only other field keeps its initializer, since nothing
		/// here changes it.
		/// </summary>
		public virtual object Clone() {
			var copy = new BinaryDeserializer();
			copy.Logger = Logger;
			return copy;
		}

		/// <summary>
		/// Parses one node at pos and leaves pos on the delimiter after it (',' or '}'), which the
		/// caller consumes. A name runs up to ',', '=' or '}': stopping on ',' or '}' makes a leaf
		/// of that name, while '=' is skipped and a value follows. A node that starts with '{' is
		/// unnamed. E.g. a=1 yields Node("a") with one LeafNode("1").
		/// </summary>
		private StructuredTextNessage.INode DeserializeStructuredTextNode(byte[] bytes, ref int pos) {
			byte b;
			var start = pos;
			var c = start;
			string nodeName;
			if (bytes[c] != '{') {
				while (true) {
					b = bytes[c];
					if (b == ',' || b == '=' || b == '}')
						break;
					c++;
				}
				nodeName = BinarySerializer.ENCODING.GetString(bytes, pos, c - pos);
				b = bytes[c];
				if (b == ',' || b == '}') {
					pos = c;
					return new StructuredTextNessage.LeafNode(nodeName);
				}
				pos = c + 1;
			} else {
				nodeName = null;
			}

			var node = new StructuredTextNessage.Node(nodeName);
			// A '{' opens a list of child nodes separated by commas; "{}" gives a node with no
			// children.
			if (bytes[pos] == '{') {
				pos++;
				for (;;) {
					if (bytes[pos] == '}') {
						pos++;
						break;
					}
					var subNode = DeserializeStructuredTextNode(bytes, ref pos);
					node.Nodes.Add(subNode);
					if (bytes[pos] == '}') {
						pos++;
						break;
					}
					// Anything but ',' or '}' after a child is a format error; the message
					// includes the whole buffer decoded as text.
					if (bytes[pos] != ',') {
						throw new ApplicationException(string.Format("Unexpected char '{0}' at position {1} of {2}", (char)bytes[pos], pos, BinarySerializer.ENCODING.GetString(bytes, 0, bytes.Length)));
					}
					pos++;
				}
			} else {
				c = pos;
				string value;
				// An unquoted value ends at the first ',' or '}', which is why the serializer
				// quotes values that contain either.
				if (bytes[c] != '"') {
					for (; ; ) {
						b = bytes[c];
						if (b == ',' || b == '}') {
							break;
						}
						c++;
					}
					value = BinarySerializer.ENCODING.GetString(bytes, pos, c - pos);
				} else {
					pos++;
					c++;
					StringBuilder sb = null;
					for (; ; ) {
						c = Array.IndexOf(bytes, (byte)'"', c);
						if (c == -1) {
							break;
						}
						if (bytes[c + 1] != '"') {
							if (sb != null) {
								sb.Append(BinarySerializer.ENCODING.GetString(bytes, pos, c - pos));
							}
							break;
						}
						if (sb == null) {
							sb = new StringBuilder(c - pos);
						}
						c++;
						sb.Append(BinarySerializer.ENCODING.GetString(bytes, pos, c - pos));
						c++;
						pos = c;
					}
					if (sb == null) {
						value = BinarySerializer.ENCODING.GetString(bytes, pos, c - pos);
					} else {
						value = sb.ToString();
					}
					// Steps past the closing quote so pos lands on the delimiter.
					c++;
				}
				var leaf = new StructuredTextNessage.LeafNode(value);
				node.Nodes.Add(leaf);
				pos = c;
			}
			return node;
		}
	}
}
