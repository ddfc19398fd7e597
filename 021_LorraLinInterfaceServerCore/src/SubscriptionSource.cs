/*
 * Int-backed subscription sources, numbered implicitly from Unknown at 0 to AuctionSecuritiesList
 * at 11.
 */
namespace LorraLin.InterfaceServer.Core
{
    public enum SubscriptionSource
    {
        Unknown,
        Dde,
        BookByPx,
        BookSplit,
        TradeList,
        Reconnect,
        QuotePanel,
        BrokerRanking,
        DdeUnderlying,
        FormulaSecurity,
        AuctionPriceList,
        AuctionSecuritiesList,
        // Names 020 (LorraLin.Interface.Core) uses.
        AuctionList = AuctionSecuritiesList,
        Formula = FormulaSecurity,
        None = Unknown,
        /// <summary>
        /// Numbering resumes at 12, so these avoid the implicit values above.
        /// </summary>
        BookDblCheck = 12,
        BrokerStats = 13,
        Feed = 14,
        Internal = 15,
        OnDemand = 16,
        RemoteClient = 17,
        FrmSecurities_InternalSubscription = 18,
        Screen_Quotes = 19,
    }
}
