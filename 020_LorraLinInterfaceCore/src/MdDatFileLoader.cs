using System.Collections.Generic;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Loads a market data file (one robot message per line) on the calling thread: each line is
	/// received as if it had just arrived, and the first book (MsgType W/X) and the first trade
	/// (MDEntryType 2) read for a symbol are announced, so that their windows open.
	/// </summary>
	internal class MdDatFileLoader : RunfileLoader
	{
		private readonly HashSet<string> _books = new HashSet<string>();
		private readonly HashSet<string> _tradeLists = new HashSet<string>();

		public MdDatFileLoader()
			: base(null)
		{
		}

		public event Deleg<object, IUiSecurity> NewBookRead;
		public event Deleg<object, IUiSecurity> NewTradeListRead;

		public void Load(string filename)
		{
			Load(new[] { filename });
		}

		protected override void OnLineProcessed(string line)
		{
			string msgType = GetField(line, "35");
			string symbol = GetField(line, "55");
			if (symbol == null || (msgType != "W" && msgType != "X"))
				return;
			if (_books.Add(symbol))
				Announce(NewBookRead, symbol);
			if (line.Contains("\u0001269=2\u0001") && _tradeLists.Add(symbol))
				Announce(NewTradeListRead, symbol);
		}

		private void Announce(Deleg<object, IUiSecurity> handler, string symbol)
		{
			IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(symbol);
			if (handler != null && uiSec != null)
				handler(this, uiSec);
		}

		/// <summary>The value of the first "tag=" field of a tag=value line (fields split by SOH).</summary>
		private static string GetField(string line, string tag)
		{
			foreach (string field in line.Split('\u0001'))
			{
				if (field.StartsWith(tag + "="))
					return field.Substring(tag.Length + 1);
			}
			return null;
		}
	}
}
