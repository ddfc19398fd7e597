/*
 * Writes a StructuredTextNessage as JSON-like text under the same ISerializer contract: other
 * message types are ignored and no size or type header is written. The size is computed first with
 * GetStructuredTextNodeSize to grow the buffer, then SerializeStructuredTextNode writes names and
 * values as ASCII, so both must count the same bytes. The other interface members do nothing, and
 * the size check always returns false.
 */
using System;
using System.Text;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer.Binary {
	public class JsonSerializer : ISerializer {
		public Object SyncRoot { get { return this; } }

		public void Serialize(IMessage msg, ref byte[] bytes, ref int pos) {
			if (msg.MsgType == MsgType.StructuredTextMessage)
				SerializeStructuredTextMessage((StructuredTextNessage)msg, ref bytes, ref pos);				
		}

		public void Reset() {
		}

		public void SetLastSent(IMessage message) {
		}

		public bool CheckCalculatedAndWrittenMsgSize(IMessage msg, IMessage latMsg, ref byte[] bytes, Int32 calculatedMsgSize, Int32 startAfterMsgSize, ref Int32 msgEnd) {
			return false;
		}

		public void SerializeStructuredTextMessage(StructuredTextNessage msg, ref byte[] bytes, ref int pos) {
			var size = this.GetStructuredTextMessageSize(msg.MsgNode);
			BinarySerializer.CheckArraySizeAndResize(ref bytes, pos, (int)size);
			SerializeStructuredTextNode(msg.MsgNode, ref bytes, ref pos);
		}
		/// <summary>
		/// A named node becomes "name":, a node whose one child has no children becomes a scalar,
		/// and any other node becomes {child,...}. A value is quoted unless IsNumber accepts it or
		/// it already starts and ends with '"'. E.g. Node("n") with leaf "12" gives "n":12.
		/// </summary>
		private void SerializeStructuredTextNode(StructuredTextNessage.INode node, ref Byte[] bytes, ref int pos) {
			int size = 0;

			if (node.Name != null) {
				size = node.Name.Length;
				bytes[pos++] = (byte)'"';
				System.Text.Encoding.ASCII.GetBytes(node.Name, 0, size, bytes, pos);
				size += 2;
				pos += node.Name.Length;
				bytes[pos++] = (byte)'"';
				bytes[pos++] = (byte)':';
			}
			if (node.Nodes.Count == 1 && node.Nodes[0].Nodes.Count == 0) {
				var value = node.Nodes[0].Name;
				bool needquotes = !IsNumber(value) && !IsBetweenQuotes(value);
				if (needquotes) bytes[pos++] = (byte)'"';
				System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, bytes, pos);
				pos += value.Length;
				if (needquotes) {
					bytes[pos++] = (byte)'"';
				}
			} else {
				bytes[pos++] = (byte)'{';
				for (var i = 0; i < node.Nodes.Count; i++) {
					if (i != 0)
						bytes[pos++] = (byte)',';
					var subNode = node.Nodes[i];
					SerializeStructuredTextNode(subNode, ref bytes, ref pos);
				}
				bytes[pos++] = (byte)'}';
			}
		}

		/// <summary>
		/// Needs a first char that char.IsNumber accepts, then only digits, '$', '.' or '/'; e.g.
		/// "3.5" passes, while "-1" and "" do not.
		/// </summary>
		private bool IsNumber(string a) {
			if (string.IsNullOrEmpty(a) || !char.IsNumber(a[0])) return false;
			for (int l = a.Length, i = 1; i < l; i++) {
				switch (a[i]) {
					case '$':
					case '.':
					case '/':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						continue;
				}
				return false;
			}
			return true;
		}

		private bool IsBetweenQuotes(string a) {
			if (a == null || a.Length <= 1) return false;
			return a[0] == '"' && a[a.Length - 1] == '"';
		}

		/// <summary>
		/// Mirrors the writer: name length plus 3 for two quotes and ':', then value length plus 2
		/// when quoted, or 2 braces plus the children and their commas. E.g. "n":12 counts 1 + 3 +
		/// 2 = 6.
		/// </summary>
		private UInt32 GetStructuredTextNodeSize(StructuredTextNessage.INode node) {
			uint size;
			if (node.Name != null) {
				size = (UInt32)node.Name.Length + 3;
			} else {
				size = 0;
			}

			if (node.Nodes.Count == 1 && node.Nodes[0].Nodes.Count == 0) {
				var value = node.Nodes[0].Name;
				size += (uint)value.Length;
				if (!IsNumber(value) && !IsBetweenQuotes(value))
					size += 2;
				return size;
			} else {
				size += 2;
				for (var i = 0; i < node.Nodes.Count; i++) {
					var subNode = node.Nodes[i];
					if (i != 0)
						size++;
					size += GetStructuredTextNodeSize(subNode);

				}
				return size;
			}
		}
		/// <summary>
		/// Reserves 2 bytes beyond the node's own size.
		/// </summary>
		private UInt32 GetStructuredTextMessageSize(StructuredTextNessage.INode node) {
			return GetStructuredTextNodeSize(node) + 2;
		}
	}
}
