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
        AuctionSecuritiesList,
        // Names 020 (LorraLin.Interface.Core) uses.
        AuctionList = 12,
        BookDblCheck = 13,
        BrokerStats = 14,
        Feed = 15,
        Formula = 16,
        Internal = 17,
        None = Unknown,
        OnDemand = 18,
        RemoteClient = 19,
        FrmSecurities_InternalSubscription = 20,
        Screen_Quotes = 21,
    }
}
