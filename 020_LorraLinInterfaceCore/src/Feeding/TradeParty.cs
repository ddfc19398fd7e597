namespace LorraLin.Interface.Core.Feeding
{
	/// <summary>
	/// A broker seen in the market data (by its exchange code), with the name the user gave it.
	/// ExchangeCodeInt is the code as a number (negative for non-numeric codes). Multiple stands
	/// for "several brokers" on a composite book level.
	/// </summary>
	public class TradeParty
	{
		public static readonly TradeParty Multiple = new TradeParty { ExchangeCode = "*", Name = "*" };

		public string ExchangeCode { get; set; }
		public int ExchangeCodeInt { get; set; }
		public string Name { get; set; }

		public string NameOrExchangeCode
		{
			get { return string.IsNullOrEmpty(Name) ? ExchangeCode : Name; }
		}

		/// <summary>
		/// "Name (code)", or the code when there is no name.
		/// </summary>
		public string NameAndExchangeCode
		{
			get { return string.IsNullOrEmpty(Name) ? ExchangeCode : string.Format("{0} ({1})", Name, ExchangeCode); }
		}
	}
}
