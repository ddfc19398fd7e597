/*
 * Stores one trade: symbol, volumes, price and its variation, buying and selling parties, origin,
 * trade number, market segment, a last-trade flag and two timestamps. Apart from MsgDateTime,
 * which returns the later of the two timestamps, the members only store and return their values.
 */
using System;

namespace IxnoZa.Structures
{
    public class OpenTrade
    {
        private string symbol;        
        private long volume;                
        private long volumeDay;                
        private float price;        
        private float priceVariation;                
        /// <summary>
        /// Both timestamps start at DateTime.MinValue, so a timestamp that was never set can never
        /// be the later one in MsgDateTime.
        /// </summary>
        private DateTime msgDateTime = DateTime.MinValue;
        private DateTime transectTime = DateTime.MinValue;                
        private string buyingParty;
        private string sellingParty;
        private TradeOrigin origin;                
        private int tradeNumber;                
        private SIMarketSegment marketSegment;
        private bool lastOpenTrade;

        public OpenTrade()
        {
        }
        
        public string  Symbol{ get{ return symbol;}set{symbol = value;}}
        public long Volume{ get{ return volume;}set{volume = value;}}
        public long VolumeDay { get { return volumeDay; } set { volumeDay = value; } }
        public float Price{ get{ return price;}set{price = value;}}
        public float PriceVariation{ get{ return priceVariation;}set{priceVariation = value;}}
        
        /// <summary>
        /// The getter returns the later of msgDateTime and transectTime. Example: msgDateTime
        /// 10:00:05 and transectTime 10:00:07 return 10:00:07. The setter writes only msgDateTime,
        /// so reading the property back can give a different value from the one just set.
        /// </summary>
        public DateTime MsgDateTime{ get{ return msgDateTime < transectTime ? transectTime : msgDateTime;}set{msgDateTime = value;}}
        public DateTime TransectTime{ get{ return transectTime;}set{transectTime = value;}}

        public string BuyingParty{ get{ return buyingParty;}set{buyingParty = value;}}
        public string SellingParty{ get{ return sellingParty;}set{sellingParty = value;}}
        public TradeOrigin Origin{ get{ return origin;}set{origin = value;}}
        public int TradeNumber{ get{ return tradeNumber;}set{tradeNumber = value;}}
        
        public SIMarketSegment MarketSegment{ get{ return marketSegment;}set{marketSegment = value;}}

        public bool LastOpenTrade { get { return lastOpenTrade; } set { lastOpenTrade = value; } }
    }
}
