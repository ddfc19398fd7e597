namespace LorraLin.InterfaceServer.Core
{
    /// <summary>
    /// Unknown is first and so is the default value 0.
    /// </summary>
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
        AuctionSecuritiesList
    }
}
