/*
 * One row of a two-sided book grid, pairing a buy offer with a sell offer at the same position,
 * either of which may be null. The read-only display properties pass through the offer's values
 * and return null for a missing side, so grid columns can bind to them directly.
 */
namespace LorraLin.Interface.Core.Feeding
{
    internal class UiBookLine
    {
        UiOffer _buyOffer;
        UiOffer _sellOffer;

        public UiBookLine()
        {
        }
        public UiBookLine(UiOffer buyOffer, UiOffer sellOffer)
        {
            _buyOffer = buyOffer;
            _sellOffer = sellOffer;
        }
        public UiOffer BuyOffer { get { return _buyOffer; } set { _buyOffer = value; } }
        public UiOffer SellOffer { get { return _sellOffer; } set { _sellOffer = value; } }
        
        // REDUNDANT BUT CONVENIENT
        public string BuyBrokerName
        {
            get
            {
                // Null when the side is empty or its offer has no party.
                if (_buyOffer != null && _buyOffer.Party != null)
                    return _buyOffer.Party.NameOrExchangeCode;
                else
                    return null;
            }
        }
        public string SellBrokerName
        {
            get
            {
                if (_sellOffer != null && _sellOffer.Party != null)
                    return _sellOffer.Party.NameOrExchangeCode;
                else
                    return null;
            }
        }
        public double? BuyQty { get { if (_buyOffer != null) return _buyOffer.Qty; else return null; } }
        public double? SellQty { get { if (_sellOffer != null) return _sellOffer.Qty; else return null; } }
        public double? BuyPrice { get { if (_buyOffer != null) return _buyOffer.Price; else return null; } }
        public double? SellPrice { get { if (_sellOffer != null) return _sellOffer.Price; else return null; } }
        /// <summary>
        /// The delay and change-time columns always return null in this class.
        /// </summary>
        public string BuyDelay { get { return null; } }
        public string SellDelay { get { return null; } }
        public string BuyChangeTime { get { return null; } }
        public string SellChangeTime { get { return null; } }

        /// <summary>
        /// Any side other than Buy or Sell yields null, as does an empty side.
        /// </summary>
        public double? GetPrice(LorraLin.Fix.Side side)
        {
            switch (side)
            {
                case LorraLin.Fix.Side.Buy:
                    return BuyPrice;
                case LorraLin.Fix.Side.Sell:
                    return SellPrice;
                default:
                    return null;
            }
        }
        public double? GetQty(LorraLin.Fix.Side side)
        {
            switch (side)
            {
                case LorraLin.Fix.Side.Buy:
                    return BuyQty;
                case LorraLin.Fix.Side.Sell:
                    return SellQty;
                default:
                    return null;
            }
        }
    }
}
