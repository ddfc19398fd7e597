/*
 * Prices a basket as the sum of each leg's price times its weight. Each price getter recomputes
 * its sum and refills a set of leg indices lacking that price. StatusString reports those sets, so
 * it reflects the most recent getter calls. Per-leg flags in _invertBidAsk swap bid and ask for
 * that leg, and subscriptions are narrowed to price entry types.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorraLin.Interface.Core.Feeding
{
    internal class WeightedSumUiSecurity : MultiFormulaUiSecurity
    {
        /// <summary>
        /// One weight per leg, index-aligned with _securities through AddSecurity.
        /// </summary>
        private List<double> _sumWeights = new List<double>();
        /// <summary>
        /// Leg indices without a price, cleared and refilled on each CalculateSum call for that
        /// price kind.
        /// </summary>
        private HashSet<int> _securitiesWithoutTrade = new HashSet<int>();
        private HashSet<int> _securitiesWithoutBid = new HashSet<int>();
        private HashSet<int> _securitiesWithoutAsk = new HashSet<int>();

        public WeightedSumUiSecurity()
        {
        }

        public override string FormulaPrefix {
            get => "WSUM";
        }

        public override double? LastPrice {
            get => CalculateSum( MDEntryType.TradePrice, _securitiesWithoutTrade );
        }

        public override double? BidPrice {
            get => CalculateSum( MDEntryType.BidPrice, _securitiesWithoutBid );
        }

        public override double? AskPrice {
            get => CalculateSum( MDEntryType.OfferPrice, _securitiesWithoutAsk );
        }

        /// <summary>
        /// Returns null when every leg had all three prices at the last computation.
        /// </summary>
        public override string StatusString {
            get
            {
                StringBuilder sb = new StringBuilder();
                CheckAppendStatus( sb, _securitiesWithoutTrade, Resources.TradePx6 );
                CheckAppendStatus( sb, _securitiesWithoutBid, Resources.BidPx6 );
                CheckAppendStatus( sb, _securitiesWithoutAsk, Resources.AskPx6 );

                return sb.Length != 0 ? sb.ToString() : null;
            }
        }

        public override string ToString()
        {
            // The capacity is only an initial size estimate.
            StringBuilder sb = new StringBuilder( 6 + _securities.Count * 6 );

            sb.Append( _symbol );
            sb.Append( ':' );

            if( !string.IsNullOrEmpty( _formula ) )
            {
                sb.Append( " formula: " );
                sb.Append( _formula );
            }

            sb.Append( _securities.Count );
            sb.Append( " securities: [" );
            for( int i = 0, e = _securities.Count; i < e; i++ )
            {
                sb.Append( _securities[i].ShortDesc );
                sb.Append( " * " );
                sb.Append( _sumWeights[i] );
            }
            sb.Append( ']' );

            return sb.ToString();
        }

        internal virtual void AddSecurity( IUiSecurity uiSec, double sumWeight )
        {
            base.AddSecurity( uiSec );
            // Stores the weight at the new leg's index, with 0 as the fill value.
            ArrayUtils.SetElem( _sumWeights, _securities.Count - 1, sumWeight, 0d );
        }

        public override ISubscription Subscribe( SubscriptionSource source, params MDEntryType[] types )
        {
            // Drops any requested entry type other than bid, offer, trade and fixing prices.
            return base.Subscribe( source, Intersect( types, MDEntryType.BidPrice, MDEntryType.OfferPrice, MDEntryType.TradePrice, MDEntryType.FixingPrice ) );
        }

        private double? CalculateSum( MDEntryType type, HashSet<int> securitiesWithoutPx )
        {
            double result = 0;
            int n = _securities.Count;

            securitiesWithoutPx.Clear();

            // Legs beyond the number of weights are left out of the sum.
            if( _sumWeights.Count < n )
            {
                n = _sumWeights.Count;
            }

            for( int i = 0; i < n; i++ )
            {
                IUiSecurity sec = _securities[i];
                double? px;

                switch( type )
                {
                    case MDEntryType.BidPrice:
                        // With the invert flag set for a leg, the bid sum uses that leg's ask, and
                        // the offer sum uses its bid.
                        px = ( ( _invertBidAsk.Count > i ) && _invertBidAsk[i] ) ? sec.AskPrice : sec.BidPrice;
                        break;

                    case MDEntryType.OfferPrice:
                        px = ( ( _invertBidAsk.Count > i ) && _invertBidAsk[i] ) ? sec.BidPrice : sec.AskPrice;
                        break;

                    case MDEntryType.TradePrice:
                        px = sec.LastPrice;
                        break;

                    default:
                        px = null;
                        break;
                }

                // Records the leg and keeps going, so every leg without a price is listed, not
                // just the first.
                if( px == null )
                {
                    securitiesWithoutPx.Add( i );

                    continue;
                }

                // Prices 10 and 4 with weights 1 and -2 give 10 - 8 = 2.
                result += px.Value * _sumWeights[i];
            }

            // Any leg without a price makes the whole sum null.
            if( securitiesWithoutPx.Count != 0 ) return null;

            return securitiesWithoutPx.Count == 0 ? result : (double?)null;
        }

        private void CheckAppendStatus( StringBuilder sb, HashSet<int> secsWithoutPx, string pxDesc )
        {
            // Sections are separated by two spaces. Indices are shown as symbols when still in
            // range, otherwise as numbers.
            if( secsWithoutPx.Count == 0 ) return;

            if( sb.Length != 0 ) sb.Append( "  " );

            sb.AppendFormat( Resources.X0SecuritiesWithoutX1Abrev4, secsWithoutPx.Count, pxDesc.ToLower() );
            sb.Append( ": " );
            sb.Append( Print.PrintEnumerable( secsWithoutPx, ";", i => ( _securities.Count > i ) ? _securities[i].Symbol : i.ToString() ) );
        }
    }
}
