// Stand-in for the robot (strategy) server: the FIX market data lines (35=V requests, W/X/Y answers) that
// travel on the robot connection beside the EF messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RobotServer
{
	/// <summary>A FIX message as tag=value pairs in wire order.</summary>
	public class FixLine
	{
		public const char Soh = (char)1;
		public readonly List<KeyValuePair<int, string>> Fields = new List<KeyValuePair<int, string>>();

		/// <summary>EF message type of a FIX message carried in an EF line; tag 372 holds the FIX type.</summary>
		public const string WrapperType = "FixEFMsg";

		/// <summary>The FIX message an EF FixEFMsg line carries (no BeginString: answers go back wrapped).</summary>
		public static FixLine Unwrap(EFMsgs.EFMsg msg)
		{
			var fix = new FixLine();
			List<string> body = msg.BodyContents;
			for (int i = 0; i + 1 < body.Count; i += 2)
			{
				int tag;
				if (int.TryParse(body[i], out tag))
					fix.Fields.Add(new KeyValuePair<int, string>(tag == 372 ? 35 : tag, body[i + 1]));
			}
			return fix;
		}

		/// <summary>This message as an EF FixEFMsg line: 372 instead of 35, no BeginString/BodyLength/CheckSum.</summary>
		public EFMsgs.EFMsg Wrap()
		{
			var text = new StringBuilder("8=FIX.EF1" + Soh + "35=" + WrapperType);
			foreach (var f in Fields)
				text.Append(Soh).Append(f.Key == 35 ? 372 : f.Key).Append('=').Append(f.Value.Replace('\n', '\r'));
			return new EFMsgs.EFMsg(text.ToString());
		}

		public static FixLine Parse(string line)
		{
			var msg = new FixLine();
			foreach (string field in line.Split(Soh))
			{
				int eq = field.IndexOf('=');
				int tag;
				if (eq > 0 && int.TryParse(field.Substring(0, eq), out tag))
					msg.Fields.Add(new KeyValuePair<int, string>(tag, field.Substring(eq + 1)));
			}
			return msg;
		}

		public string Get(int tag)
		{
			foreach (var f in Fields) if (f.Key == tag) return f.Value;
			return null;
		}

		public List<string> All(int tag)
		{
			var list = new List<string>();
			foreach (var f in Fields) if (f.Key == tag) list.Add(f.Value);
			return list;
		}

		public FixLine Add(int tag, string value)
		{
			if (value != null) Fields.Add(new KeyValuePair<int, string>(tag, value));
			return this;
		}

		public FixLine Add(int tag, double value) { return Add(tag, value.ToString("0.########", CultureInfo.InvariantCulture)); }
		public FixLine Add(int tag, long value) { return Add(tag, value.ToString(CultureInfo.InvariantCulture)); }
		public FixLine Add(int tag, DateTime utc) { return Add(tag, utc.ToString("yyyyMMdd-HH:mm:ss.fff", CultureInfo.InvariantCulture)); }

		/// <summary>
		/// The message with BeginString, BodyLength and CheckSum around its fields (no line break).
		/// </summary>
		public string Encode(string beginString)
		{
			var body = new StringBuilder();
			foreach (var f in Fields) body.Append(f.Key).Append('=').Append(f.Value).Append(Soh);
			string head = "8=" + beginString + Soh + "9=" + Encoding.UTF8.GetByteCount(body.ToString()) + Soh;
			string msg = head + body;
			int sum = 0;
			foreach (byte b in Encoding.UTF8.GetBytes(msg)) sum += b;
			return msg + "10=" + (sum % 256).ToString("000", CultureInfo.InvariantCulture) + Soh;
		}
	}
}
