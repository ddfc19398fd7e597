namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// A broker seen in the market data, known by its exchange code and, when configured, a name.
    /// FeedDataMngr keeps one instance per code, so parties are compared by reference.
    /// </summary>
    public class TradeParty
    {
        /// <summary>
        /// Stands for a price level quoted by more than one party.
        /// </summary>
        public static readonly TradeParty Multiple = new TradeParty();

        public string Name { get; set; }

        public string ExchangeCode { get; set; }

        /// <summary>
        /// The code as a number; non-numeric codes get negative numbers (see FeedDataMngr).
        /// </summary>
        public int ExchangeCodeInt { get; set; }

        public string NameOrExchangeCode
        {
            get { return string.IsNullOrEmpty(Name) ? ExchangeCode : Name; }
        }

        /// <summary>
        /// "Name (code)", or only the code when no name is known.
        /// </summary>
        public string NameAndExchangeCode
        {
            get { return string.IsNullOrEmpty(Name) ? ExchangeCode : string.Format("{0} ({1})", Name, ExchangeCode); }
        }
    }
}
