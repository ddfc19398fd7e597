// Stand-in for the robot (strategy) server: the binary protocol the client may ask for at logon
// (SenderPassword "SWITCH TO BINARY"). After the logon response both sides send size-prefixed binary
// frames: EF messages travel in EF containers (type 640), market data requests as structured text
// messages (type 0x80, "{MdRequest={reqId=..,sym=..,...}}").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EFMsgs;

namespace RobotServer
{
	public partial class Session
	{
		private const uint EfContainerType = 640;
		private const uint StructuredTextType = 0x80;

		private bool _binary;

		#region VarInt (7 bits a byte, low first, each further byte one less)

		private static void PutVarInt(List<byte> bytes, uint value)
		{
			while ((value & ~0x7fu) != 0)
			{
				bytes.Add((byte)((value & 0x7f) | 0x80));
				value >>= 7;
				value -= 1;
			}
			bytes.Add((byte)value);
		}

		private static bool TryGetVarInt(List<byte> bytes, ref int pos, out uint value)
		{
			value = 0;
			int shift = 0, c = 0;
			uint carry = 0;
			if (pos >= bytes.Count) return false;
			byte b = bytes[pos];
			while ((b & 0x80) != 0)
			{
				uint v = (uint)(b & 0x7f);
				if (carry != 0)
				{
					v += carry;
					if (v < 128) carry = 1;
					else
					{
						v &= 0x7f;
						carry = 2;
					}
				}
				else carry = 1;
				value |= v << shift;
				c++;
				shift += 7;
				if (pos + c >= bytes.Count) return false;
				b = bytes[pos + c];
			}
			uint last = b;
			if (c != 0) last += carry;
			value |= last << shift;
			pos += c + 1;
			return true;
		}

		#endregion

		/// <summary>A frame: its size (type and payload), type, payload.</summary>
		private void SendFrame(uint type, byte[] payload)
		{
			var body = new List<byte>();
			PutVarInt(body, type);
			body.AddRange(payload);
			var frame = new List<byte>();
			PutVarInt(frame, (uint)body.Count);
			frame.AddRange(body);
			Write(frame.ToArray());
		}

		/// <summary>An EF message in an EF container: the text with its length before it.</summary>
		private void SendContainer(EFMsg msg)
		{
			byte[] text = EFMsg.MessageEncoding.GetBytes(msg.ToString());
			var payload = new List<byte>();
			PutVarInt(payload, (uint)text.Length);
			payload.AddRange(text);
			SendFrame(EfContainerType, payload.ToArray());
		}

		private void SendStructured(string text)
		{
			SendFrame(StructuredTextType, Encoding.UTF8.GetBytes(text));
		}

		/// <summary>Takes the next whole frame off pending; false while it has not all arrived.</summary>
		private bool NextFrame(List<byte> pending, out uint type, out byte[] payload)
		{
			type = 0;
			payload = null;
			int pos = 0;
			uint size;
			if (!TryGetVarInt(pending, ref pos, out size) || pending.Count < pos + size) return false;
			int end = pos + (int)size;
			if (!TryGetVarInt(pending, ref pos, out type)) return false;
			payload = pending.GetRange(pos, end - pos).ToArray();
			pending.RemoveRange(0, end);
			return true;
		}

		private void HandleFrame(uint type, byte[] payload)
		{
			switch (type)
			{
				case EfContainerType:
					var list = new List<byte>(payload);
					int pos = 0;
					uint length;
					if (TryGetVarInt(list, ref pos, out length))
						Handle(EFMsg.MessageEncoding.GetString(payload, pos, (int)length));
					break;
				case StructuredTextType:
					OnStructured(StructuredNode.Parse(Encoding.UTF8.GetString(payload)));
					break;
				default:
					Console.WriteLine("{0} binary message type {1} ignored", _peer, type);
					break;
			}
		}

		/// <summary>
		/// Market data requests of the binary protocol, answered as their FIX form (35=V) is; the
		/// answers go back in EF containers as FixEFMsg. Risk requests: Session.Risk.cs.
		/// </summary>
		private void OnStructured(StructuredNode msg)
		{
			if (!LoggedOn || OnRiskRequest(msg)) return;
			IEnumerable<StructuredNode> requests = msg.Name == "MdRequests" ? msg.Children.Where(n => n.Name == "MdRequest")
				: msg.Name == "MdRequest" ? new[] { msg } : Enumerable.Empty<StructuredNode>();
			foreach (StructuredNode r in requests)
			{
				var v = new FixLine().Add(35, "V").Add(262, r.Get("reqId"))
					.Add(263, r.Get("reqType") == "Unsub" ? "2" : r.Get("reqType") == "Snap" ? "0" : "1")
					.Add(269, BinaryEntryType(r.Get("type") ?? r.Get("entryType")))
					.Add(55, r.Get("sym") ?? r.Get("symbol"));
				OnMarketDataRequest(v, null);
			}
		}

		/// <summary>The FIX MDEntryType of the entry type names the binary requests use.</summary>
		private static string BinaryEntryType(string name)
		{
			switch (name)
			{
				case "Bid": return "0";
				case "Offer": return "1";
				case "Trade": return "2";
				case "IndexPx": return "3";
				case "OpeningPx": return "4";
				case "ClosingPx": return "5";
				case "SettlementPx": return "6";
				case "TradingSessionHighPx": return "7";
				case "TradingSessionLowPx": return "8";
				case "Imbalance": return "A";
				default: return name;
			}
		}

		/// <summary>A structured text node: name=value or name={child,child,...}.</summary>
		private class StructuredNode
		{
			public string Name;
			public string Value;
			public readonly List<StructuredNode> Children = new List<StructuredNode>();

			public string Get(string child)
			{
				StructuredNode n = Children.FirstOrDefault(c => c.Name == child);
				return n != null ? n.Value : null;
			}

			/// <summary>The message "{node}".</summary>
			public static StructuredNode Parse(string text)
			{
				int pos = 0;
				Expect(text, ref pos, '{');
				StructuredNode node = ParseNode(text, ref pos);
				Expect(text, ref pos, '}');
				return node;
			}

			private static void Expect(string text, ref int pos, char c)
			{
				if (pos >= text.Length || text[pos] != c) throw new FormatException("'" + c + "' expected at " + pos + ": " + text);
				pos++;
			}

			private static StructuredNode ParseNode(string text, ref int pos)
			{
				var node = new StructuredNode();
				int start = pos;
				while (pos < text.Length && text[pos] != '=' && text[pos] != ',' && text[pos] != '}') pos++;
				node.Name = text.Substring(start, pos - start);
				if (pos >= text.Length || text[pos] != '=') return node;
				pos++;
				if (pos < text.Length && text[pos] == '{')
				{
					pos++;
					while (pos < text.Length && text[pos] != '}')
					{
						node.Children.Add(ParseNode(text, ref pos));
						if (pos < text.Length && text[pos] == ',') pos++;
					}
					Expect(text, ref pos, '}');
				}
				else if (pos < text.Length && text[pos] == '"')
				{
					var value = new StringBuilder();
					pos++;
					while (pos < text.Length)
					{
						if (text[pos] == '"' && pos + 1 < text.Length && text[pos + 1] == '"') { value.Append('"'); pos += 2; }
						else if (text[pos] == '"') { pos++; break; }
						else value.Append(text[pos++]);
					}
					node.Value = value.ToString();
				}
				else
				{
					start = pos;
					while (pos < text.Length && text[pos] != ',' && text[pos] != '}') pos++;
					node.Value = text.Substring(start, pos - start);
				}
				return node;
			}
		}
	}
}
