/*
 * Exposes the UI view of one security: identity, contract data, book levels, trades, session and
 * auction figures, status, and settlement prices. Changes are announced through events that pass
 * the security as the first argument, so one handler can serve many securities. Book data is
 * exposed as bindable buy and sell lists, with separate lock objects for trades, bids and asks.
 * Subscribe requests market data, and ResetOnConnect is available for reconnects.
 */
using LorraLin.Broker;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Extends IComparable&lt;IUiSecurity&gt;, so lists of securities can be sorted directly.
    /// </summary>
    public interface IUiSecurity : IComparable<IUiSecurity>
    {
        event Deleg<IUiSecurity, UiTrade> Trade;
        event Action<IUiSecurity, double?> YesterdayClosePriceUpdated;
        event Deleg<IUiSecurity, BindingList<UiOffer>> BidsUpdated;
        event Deleg<IUiSecurity, BindingList<UiOffer>> AsksUpdated;
        /// <summary>
        /// Delivers both the bid list and the ask list in one call, for handlers that need both
        /// sides together.
        /// </summary>
        event Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>> BidsOrAsksUpdated;
        event Deleg<IUiSecurity> OpeningPxQtyImbalanceyUpdated;
        event Deleg<IUiSecurity, double> SessionHighPxUpdated;
        event Deleg<IUiSecurity, double> SessionLowPxUpdated;

        int Id { get; set; }
        string Symbol { get; }
        string ShortDesc { get; }
        string UnderlyingSymbol { get; }
        string UnderlyingSymbolBMF { get; }
        /// <summary>
        /// A single string here, while ISecurity.UnderlyingSymbols is an IEnumerable&lt;string&gt;,
        /// so values copied between the two must be joined or split.
        /// </summary>
        string UnderlyingSymbols { get; }
        string UnderlyingIndex { get; }
        string ForcedUnderlyings { get; }
        string SecurityID { get; }
        string SecurityIDSource { get; }
        string SecurityIDSourceFixCode { get; }
        string ISIN { get; }
        string MarketSegmentString { get; }
        string SignalSource { get; }

        /// <summary>
        /// Three separate lock objects, one each for trade, bid and ask data, so locking one side
        /// does not block the others.
        /// </summary>
        object TradeSyncRoot { get; }
        object BidsSyncRoot { get; }
        object AsksSyncRoot { get; }

        int? RoundLot { get; }

        ISecurity Security { get; }
        UiSecurityGroup SecurityGroup { get; set; }

        /// <summary>
        /// Nullable here, although ISecurity declares ContractMultiplier, MaturityDate, StrikePrice
        /// and MinPriceIncrement as non-nullable. Callers must handle null.
        /// </summary>
        double? ContractMultiplier { get; }
        DateTime? MaturityDate { get; }
        double? StrikePrice { get; }
        double? MinPriceIncrement { get; }
        Exchange Exchange { get; }
        string ExchangeString { get; }

        string CommodityString { get; }

        IUiSecurityStatus Status { get; set; }
        string StatusString { get; }

        bool IsOfficial { get; set; }

        /// <summary>
        /// Most price and quantity figures are nullable doubles, so arithmetic on them yields null
        /// whenever either operand is null.
        /// </summary>
        double? LastPrice { get; }
        double? LastPriceOnly { get; }
        double? LastPriceOrOpeningPx { get; }
        double? BidPrice { get; }
        double? AskPrice { get; }
        double? BidFirstQty { get; }
        double? AskFirstQty { get; }
        double? BidFirstPxQty { get; }
        double? AskFirstPxQty { get; }
        int? DecimalDigits { get; }

        UiTrade LastTrade { get; }
        DateTime? LastTradeDateTime { get; }
        DateTime LastBidAskUpdateDateTime { get; }

        double? YesterdayClosePrice { get; }
        double? Variation { get; }
        UiSecurity.Directions Direction { get; }

        /// <summary>
        /// Opening price, opening quantity, imbalance and traded quantity are settable plain
        /// doubles, unlike the read-only nullable quotes above.
        /// </summary>
        double OpeningPx { get; set; }
        double OpeningQty { get; set; }
        bool HasImbalance { get; }
        double Imbalance { get; set; }
        double TradedQty { get; set; }

        double SessionHighPx { get; }
        double SessionLowPx { get; }

        double AuctionBandLow { get; }
        double AuctionBandHigh { get; }

        DateTime? OpeningTime { get; }
        DateTime? UpdateDateTime { get; }

        bool IsPut { get; }
        bool AllowNegativePx { get; }

        bool IsFractional { get; }

        /// <summary>
        /// Pairs with BuildTriggerStatement, which returns a Condition.IStatement tree node.
        /// </summary>
        bool CanBuildTriggerStatement { get; }
        BindingList<UiOffer> BuyOffers { get; }
        BindingList<UiOffer> SellOffers { get; }

        double PricePercentLimit { get; }

        string StringRepresentation { get; }

        long Position { get; }

        /// <summary>
        /// Settable, so the history book can be attached or replaced after the security is created.
        /// </summary>
        HistoryBook HistoryBook { get; set; }

        double? SettlementD0 { get; }
        double? SettlementDMinus1 { get; }
        double? UpdatedSettlementD0 { get; }
        double? UpdatedSettlementDMinus1 { get; }

        void Clear(MDEntryType entryType);
        /// <summary>
        /// Takes a params array, so a single call such as Subscribe(source, bidType, offerType)
        /// requests several entry types and returns one subscription.
        /// </summary>
        ISubscription Subscribe(SubscriptionSource source, params MDEntryType[] mdEntryTypes);
        void AddTrade(UiTrade trade);
        Condition.IStatement BuildTriggerStatement();
        /// <summary>
        /// qty is passed by ref, so the method can change the caller's quantity as well as
        /// returning a price.
        /// </summary>
        double GetTakePrice(Side side, ref double qty);
        /// <summary>
        /// maxNumPrices caps how many price levels of the chosen side go into the string.
        /// </summary>
        string GetConsolidatedOffersString(Side side, int maxNumPrices);
        void ResetOnConnect();
    }
}
