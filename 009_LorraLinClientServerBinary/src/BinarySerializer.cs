/*
 * Writes messages into a growable byte buffer in the format BinaryDeserializer reads: a VarInt
 * size, a VarInt type code, then a body that depends on the type. Serialize dispatches by MsgType;
 * each writer first computes or estimates its size, grows the buffer through the static
 * CheckArraySizeAndResize helpers, then writes at the ref position and advances it. Structured
 * text is sized by GetStructuredTextNodeSize before SerializeStructuredTextNode writes it, so both
 * must count the same bytes. Containers write their children in place, then shift them to make
 * room for the header.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using LorraLin.ClientServer.Binary.Messages;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Common;

namespace LorraLin.ClientServer.Binary {
	public class BinarySerializer : ISerializer {

		protected ILogger _logger;

		/// <summary>
		/// Shared with BinaryDeserializer, so names and values are UTF-8 on both sides.
		/// </summary>
		public static readonly System.Text.Encoding ENCODING = System.Text.Encoding.UTF8;
		/// <summary>
		/// A value containing either character is written in quotes, because the reader ends
		/// unquoted values at them.
		/// </summary>
		public static readonly Char[] ValueTerminators = new Char[] { ',', '}' };
		private IContainerSerializer _containerSerializer;
		private string _lastSerializeInfo;
		/// <summary>
		/// Exposed through SyncRoot; nothing in this class takes the lock itself.
		/// </summary>
		private Object _syncRoot = new Object();

		public BinarySerializer() {
		}

		public Object SyncRoot { get { return _syncRoot; } }

		/// <summary>
		/// Chooses what CheckCalculatedAndWrittenMsgSize does on a mismatch: Ignore only logs, Fix
		/// adjusts msgEnd or the buffer, ThrowException raises.
		/// </summary>
		public enum CorrectOptions {
			Ignore,
			/// <summary>Instead of failing, it'll correct the MsgSize, possibly by getting incorrect information on the message being received.</summary>
			Fix,
			ThrowException
		};
		private CorrectOptions _correctMsgSize = CorrectOptions.Fix;
		public CorrectOptions CorrectMsgSize {
			get { return _correctMsgSize; }
			set { _correctMsgSize = value; }
		}

		public ILogger Logger {
			get { return _logger; }
			set { _logger = value; }
		}

		public IContainerSerializer ContainerSerializer {
			get {
				return _containerSerializer;
			}

			set {
				_containerSerializer = value;
			}
		}

		public string LastSerializeInfo {
			get {
				return _lastSerializeInfo;
			}
		}

		/// <summary>
		/// Types other than StructuredTextMessage, Logon and Container write nothing and leave pos
		/// unchanged.
		/// </summary>
		public virtual void Serialize(IMessage message, ref Byte[] bytes, ref int pos) {
			switch (message.MsgType) {
				case MsgType.StructuredTextMessage:
					SerializeStructuredTextMessage((StructuredTextNessage)message, ref bytes, ref pos, skipMsgSizeAndType: false);
					break;
				case MsgType.Logon:
					SerializeLogon((ILogon)message, ref bytes, ref pos);
					break;
				case MsgType.Container:
					SerializeContainer((Container)message, ref bytes, ref pos);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Writes size, type, a presence byte, then login, password and timestamp in that order,
		/// setting presence bits 1, 2 and 4 for the fields present. Each byte field adds its length
		/// plus the VarInt size of that length, and the timestamp adds 8; e.g. a 3-byte Login alone
		/// gives 4 + 3 + VarInt size of 3.
		/// </summary>
		public virtual void SerializeLogon(ILogon logon, ref Byte[] bytes, ref int pos) {
			/*MsgSize Header is fixed at 4bytes*/
			UInt32 MsgSize = 4;
			Byte presence = 0;
			if (logon.Login != null) {
				MsgSize += (UInt32)logon.Login.Length + VarInt.GetUIntSize((UInt32)logon.Login.Length);
				presence |= 1;
			}
			if (logon.Password != null) {
				MsgSize += (UInt32)logon.Password.Length + VarInt.GetUIntSize((UInt32)logon.Password.Length);
				presence |= 2;
			}
			if (logon.TimeStamp != DateTime.MinValue) {
				MsgSize += sizeof(Int64);
				presence |= 4;
			}
			
			Int32 oldSize = bytes.Length - pos;

			// Adds the VarInt size of the size itself, computed for MsgSize + 4, then grows the
			// buffer only if fewer than MsgSize bytes remain after pos.
			MsgSize += VarInt.GetUIntSize(MsgSize + 4);
			if ((oldSize) < MsgSize)
				ArrayUtils.Resize(ref bytes, (int)MsgSize + pos);
			VarInt.SetUint(MsgSize, ref bytes, ref pos);			
			VarInt.SetUint((uint)MsgType.Logon, ref bytes, ref pos);
			bytes[pos++] = presence;
			
			if ((presence & 1) != 0) {
				VarInt.SetUint((uint)logon.Login.Length, ref bytes, ref pos);
				Array.Copy(logon.Login, 0, bytes, pos, logon.Login.Length);
				pos += logon.Login.Length;
			}
			if ((presence & 2) != 0) {
				VarInt.SetUint((uint)logon.Password.Length, ref bytes, ref pos);
				Array.Copy(logon.Password, 0, bytes, pos, logon.Password.Length);
				pos += logon.Password.Length;
			}
			if ((presence & 4) != 0) {
				// TimeStamp is stored as its Ticks in 8 big-endian bytes.
				Int.SetInt64(logon.TimeStamp.Ticks, ref bytes, ref pos, 0);
			}
		}
		/// <summary>
		/// Unless skipMsgSizeAndType is set, 2 bytes are counted for the size and type prefix. The
		/// body is '{', the root node and '}', the braces being the 2 that
		/// GetStructuredTextMessageSize adds. E.g. root Node("a") with leaf "1": node 3, message 5,
		/// MsgSize 7.
		/// </summary>
		public virtual void SerializeStructuredTextMessage(StructuredTextNessage message, ref Byte[] bytes, ref int pos, Boolean skipMsgSizeAndType) {
			var MsgSize = 0U;
			if (!skipMsgSizeAndType)
				MsgSize += 2;
			var size = GetStructuredTextMessageSize(message.MsgNode);
			MsgSize += size;
			// Also reserves room for the VarInt holding MsgSize.
			CheckArraySizeAndResizeAddingMsgSizeLen(ref bytes, pos, MsgSize);
			if (!skipMsgSizeAndType)
				VarInt.SetUint(MsgSize, ref bytes, ref pos);
			if (!skipMsgSizeAndType)
				VarInt.SetUint((uint)MsgType.StructuredTextMessage, ref bytes, ref pos);
			bytes[pos++] = (byte)'{';
			SerializeStructuredTextNode(message.MsgNode, ref bytes, ref pos);
			bytes[pos++] = (byte)'}';
		}
		/// <summary>
		/// Writes each child from pos, which is where the container header will go, and checks it
		/// against the size in its own header. With no compression the block is then shifted right
		/// to insert the container size and type. The first reservation assumes 20 bytes per child.
		/// </summary>
		public virtual void SerializeContainer(Container msg, ref byte[] bytes, ref int pos) {
			Int32 lastContainerHeaderPos = pos;
			var msgCount = msg.Messages.Count;

			///Start with safe estimation of each msg having 20 bytes.
			CheckArraySizeAndResize(ref bytes, pos, 20 * msgCount);

			for (var i = 0; i < msgCount; i++) {
				/// Do quick memory reserve estimation in case we're running a lot of messages.
				if (i % 512 == 511) {
					var newSize = (Int64)(pos - lastContainerHeaderPos) * msgCount / i;
					if (bytes.Length < newSize) {
						try {
							ArrayUtils.Resize(ref bytes, newSize);
						} catch (Exception ex) {
							throw new OutOfMemoryException("Could not increase buffer size to " + Print.PrintByteSize(newSize) + " when serializing Binary.Container message", ex);
						}
					}
				}
				var posBeforeMsg = pos;
				var submsg = msg.Messages[i];
				Serialize(submsg, ref bytes, ref pos);
				// Reads back the size the child wrote at its own start; if it differs from the
				// bytes actually written, pos is moved to where that size says the child ends.
				var actualMsgSizeWithHeader = VarInt.GetUint(bytes, ref posBeforeMsg);
				var realMsgSize = pos - posBeforeMsg;
				if (actualMsgSizeWithHeader != (ulong)realMsgSize) {
					//In MsgStructure messages it's not possible to predict the MsgSize length, so we got to use the ones calculated.
					//But this will destroy a lot of messages in a Container message that has a lot of data after it...
					if(_logger!=null)
						_logger.Warning("Binary.Container Child msg encoding did not follow it's MsgSize. Adjusted from {0:N0} to {1:N0}.", realMsgSize, actualMsgSizeWithHeader);
					pos = posBeforeMsg + (int)actualMsgSizeWithHeader; //new position begins with the posBeforeMsg plus the expected Message size supplied by MsgSize.
				}
			}
			var decompressedSize = pos - lastContainerHeaderPos;
			switch (msg.Compression) {
				case Container.CompressionOption.None:
					// Starts with 1 byte for the size plus the type's VarInt length and grows
					// until the size VarInt of the total fits; e.g. for a 1-byte type and 300
					// bytes of children, if 302 needs a 2-byte VarInt, sizeOfMsg goes from 2 to 3.
					var sizeOfMsg = 1 + (Int32)VarInt.GetUIntSize((UInt32)(MsgType.Container));
					while ((Int32)VarInt.GetUIntSize((UInt32)(decompressedSize + sizeOfMsg)) + (Int32)VarInt.GetUIntSize((UInt32)(MsgType.Container)) > sizeOfMsg)
						sizeOfMsg++;

					var fullMsgSize = decompressedSize + sizeOfMsg;
					CheckArraySizeAndResizeAddingMsgSizeLen(ref bytes, lastContainerHeaderPos, (UInt32)fullMsgSize);

					// Array.Copy handles the overlapping move within one array, so the children
					// shift right by sizeOfMsg before the header is written over their old start.
					Array.Copy(bytes, lastContainerHeaderPos, bytes, lastContainerHeaderPos + sizeOfMsg, decompressedSize);
					VarInt.SetUint((UInt32)fullMsgSize, ref bytes, ref lastContainerHeaderPos);
					VarInt.SetUint((UInt32)MsgType.Container, ref bytes, ref lastContainerHeaderPos);
					// pos now sits after the shifted children.
					pos += sizeOfMsg;
					return;
				// The child block is handed to ContainerSerializer as a stream over the same
				// buffer; the output stream starts at an estimated one eighth of the uncompressed
				// size.
				case Container.CompressionOption.Lzma:
					var estimatedCompressedSize = decompressedSize / 8;
					var ms = _containerSerializer;
					if (ms != null) {
						using (var backwards = new MemoryStream(bytes, lastContainerHeaderPos, pos - lastContainerHeaderPos))
						using (var memWriter = new MemoryStream(estimatedCompressedSize)) {
							ms.Serialize(backwards, memWriter);
							var bytesArra = memWriter.ToArray();
						}
					}
					_lastSerializeInfo = string.Format("Uncompressed size: " + Print.PrintByteSize(pos - lastContainerHeaderPos) + ". ");
					break;
				default:
					throw new ArgumentException("Uk");
			}
			_lastSerializeInfo = "Uncompressed size: " + Print.PrintByteSize(decompressedSize);
			pos=lastContainerHeaderPos;
		}

		public virtual void SetLastSent(IMessage message) {
		}
		public virtual void Reset() {
		}


		#region +++[ UTILS ]+++

		/// <summary>
		/// Callers pass a size that excludes its own VarInt, so the VarInt length is added to the
		/// space needed.
		/// </summary>
		public static void CheckArraySizeAndResizeAddingMsgSizeLen(ref byte[] bytes, int pos, UInt32 msgSize) {
			CheckArraySizeAndResize(ref bytes, pos, (int)(msgSize + VarInt.GetUIntSize(msgSize)));
		}
		public static void CheckArraySizeAndResizeAddingMsgSizeLen(ref byte[] bytes, int pos, Int32 msgSize) {
			CheckArraySizeAndResizeAddingMsgSizeLen(ref bytes, pos, (UInt32)msgSize);
		}
		
		/// <summary>
		/// Grows only when fewer than neededLen bytes remain after pos, then by at least
		/// resizeIncrement; a null buffer is allocated. E.g. length 10, pos 9, need 2, increment 64
		/// gives length 73.
		/// </summary>
		public static void CheckArraySizeAndResize(ref byte[] bytes, int pos, int neededLen, int resizeIncrement) {
			var bL = bytes?.Length ?? 0;
			if (bL - pos < neededLen) {
				if (bytes != null)
					ArrayUtils.Resize(ref bytes, pos + Math.Max(neededLen, resizeIncrement));
				else
					bytes = new byte[pos + Math.Max(neededLen, resizeIncrement)];
			}
		}
		/// <summary>
		/// Same check without an increment: grows to exactly pos + neededLen.
		/// </summary>
		public static void CheckArraySizeAndResize(ref byte[] bytes, int pos, int neededLen) {
			var bL = bytes?.Length ?? 0;
			var newLen = pos + neededLen;
			if (bL < newLen) {
				if (bytes != null)
					ArrayUtils.Resize(ref bytes, pos + neededLen);
				else
					bytes = new byte[pos + neededLen];
			}
		}

		/// <summary>
		/// Compares the precomputed size with the bytes written between startAfterMsgSize and
		/// msgEnd. On overflow it logs and, under Fix, cuts msgEnd to the calculated end; on
		/// underflow it always sets msgEnd to the written end and, under Fix, resizes the buffer to
		/// the calculated end. Returns true only on a match. E.g. calculated 10, written 12: Fix
		/// sets msgEnd to start + 10.
		/// </summary>
		public bool CheckCalculatedAndWrittenMsgSize(IMessage msg, IMessage lastMsg, ref Byte[] bytes, Int32 calculatedMsgSize, Int32 startAfterMsgSize, ref Int32 msgEnd) {
			Int32 diff = msgEnd - startAfterMsgSize;
			if (calculatedMsgSize < diff) {
				var errStr = string.Format("Binary MsgSize overflow for message {0}. Will transmitting only the calculated {1}, and skip the end of {2} that were written. Message: [{3}] LastMsg: [{4}].", msg.MsgType, Print.PrintByteSize(calculatedMsgSize), Print.PrintByteSize(diff, 0), msg, lastMsg);
				LorraLin.Logging.Log.Error(errStr);
				switch (_correctMsgSize) {
					case CorrectOptions.Fix:
						msgEnd = startAfterMsgSize + calculatedMsgSize;
						break;
					case CorrectOptions.ThrowException:
						throw new ApplicationException(errStr);
				}

				return false;
			} else if (calculatedMsgSize > diff) {
				var errStr = string.Format("Binary MsgSize underflow for message {0} CORRECTED. Calculated {1} but {2} were written. Message: [{3}] LastMsg: [{4}].", msg.MsgType, Print.PrintByteSize(calculatedMsgSize), Print.PrintByteSize(diff, 0), msg, lastMsg);
				msgEnd = startAfterMsgSize + diff;
				LorraLin.Logging.Log.Error(errStr);
				switch (_correctMsgSize) {
					case CorrectOptions.Fix:
						ArrayUtils.Resize(ref bytes, startAfterMsgSize + calculatedMsgSize);
						break;
					case CorrectOptions.ThrowException:
						throw new ApplicationException(errStr);
				}
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Counts what SerializeStructuredTextNode writes: UTF-8 name bytes, 1 for '=' when a named
		/// node is not a leaf, then for a single leaf child its value bytes, 2 quotes if it holds
		/// ',' or '}', and 1 per '"' because quotes are doubled; otherwise 2 braces, the children
		/// and a comma between each pair. E.g. Node("k") with leaf "a,b" gives 1 + 1 + 3 + 2 = 7
		/// for k="a,b".
		/// </summary>
		private UInt32 GetStructuredTextNodeSize(StructuredTextNessage.INode node) {
			UInt32 size;
			if (node.Name != null)
				size = (UInt32)ENCODING.GetByteCount(node.Name);
			else
				size = 0;
			if (node is StructuredTextNessage.LeafNode)
				return size;
			if (size != 0)
				size++;
			if (node.Nodes.Count == 1 && node.Nodes[0] is StructuredTextNessage.LeafNode) {

				var value = node.Nodes[0].Name;
				size += (UInt32)ENCODING.GetByteCount(value);
				if (value.IndexOfAny(ValueTerminators) != -1)
					size += 2;
				var idx = value.IndexOf('"');
				while (idx != -1) {
					size++;
					idx = value.IndexOf('"', idx + 1);
				}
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

		private UInt32 GetStructuredTextMessageSize(StructuredTextNessage.INode node) {
			return GetStructuredTextNodeSize(node) + 2;
		}

		/// <summary>
		/// Writes a leaf as its bare name, a node with one leaf child as name=value, and any other
		/// node as name={child,...}; an unnamed node omits the name and '='. Bytes are written
		/// directly, so the buffer must already hold the size from GetStructuredTextNodeSize.
		/// </summary>
		private void SerializeStructuredTextNode(StructuredTextNessage.INode node, ref Byte[] bytes, ref int pos) {
			var size = 0;
			if (node.Name != null) {
				size = node.Name.Length;
				pos += ENCODING.GetBytes(node.Name, 0, size, bytes, pos);
				size += 2;
			}
			if (node is StructuredTextNessage.LeafNode)
				return;
			if (node.Nodes.Count == 1 && node.Nodes[0] is StructuredTextNessage.LeafNode) {
				bytes[pos++] = (Byte)'=';
				var value = node.Nodes[0].Name;

				bool needquotes = value.IndexOfAny(ValueTerminators) != -1;
				if (needquotes)
					bytes[pos++] = (Byte)'"';

				// Each segment up to and including a quote is written, then one extra quote; e.g.
				// a"b becomes a""b, which the reader folds back into one quote.
				int vStart = 0;
				while (true) {
					var quotsPos = value.IndexOf('"', vStart);
					if (quotsPos == -1) {
						pos += ENCODING.GetBytes(value, vStart, value.Length - vStart, bytes, pos);
						break;
					} else {
						quotsPos++;
						pos += ENCODING.GetBytes(value, vStart, quotsPos - vStart, bytes, pos);
						vStart = quotsPos;
						bytes[pos++] = (Byte)'"';
					}
				}
				if (needquotes) {
					bytes[pos++] = (Byte)'"';
				}
			} else {
				if (node.Name != null)
					bytes[pos++] = (Byte)'=';
				bytes[pos++] = (Byte)'{';
				for (var i = 0; i < node.Nodes.Count; i++) {
					if (i != 0)
						bytes[pos++] = (Byte)',';
					var subNode = node.Nodes[i];
					SerializeStructuredTextNode(subNode, ref bytes, ref pos);
				}
				bytes[pos++] = (Byte)'}';
			}
		}

		protected string GetEmptyStringIfNull(string s) {
			if (s != null)
				return s;
			return "";
		}

		#endregion
	}
}
