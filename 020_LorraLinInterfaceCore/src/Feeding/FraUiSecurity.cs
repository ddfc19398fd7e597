/*
 * Derives forward-rate prices from legs, each carrying a count of working days to maturity. With
 * two legs, EFMath.RateFras combines their prices and the first two day counts. With more legs,
 * GetMultiRateFras assigns alternating sides and asks EFMath.RateDIPairs to group symbols into
 * pairs. It then rates each pair, signs and weights the results, and caches the totals in _coef
 * and _coefByLast, which the price getters read right after computing them. Legs should be added
 * through AddSecurity so that _workDays stays index-aligned with _securities.
 */
using WELTERIX.Common.Util;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding.Condition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Algorithm to obtain Fra between Bid, Ask, and Last with i workingdays
    /// </summary>
    internal class FraUiSecurity : FormulaUiSecurity
    {
        internal const string FORMULA_PREFIX = "=FRA";

        /// <summary>
        /// Passed as the final argument of the two-leg RateFras call only.
        /// </summary>
        private bool _isFrc = false;
        /// <summary>
        /// Exposed as Security. It carries four decimal digits for the derived price.
        /// </summary>
        private Security _artificialSecurity;
        private List<IUiSecurity> _securities = new List<IUiSecurity>();
        /// <summary>
        /// One entry per leg at the same index as _securities. A value of -1 means the day count
        /// could not be computed.
        /// </summary>
        private List<int> _workDays = new List<int>();
        /// <summary>
        /// Written as a side effect of the Bid and Ask getters. Both share this field, so it only
        /// holds the result of the latest successful multi-leg call.
        /// </summary>
        private double _coef = double.NaN;
        private double _coefByLast = double.NaN;

        public FraUiSecurity()
        {
            _artificialSecurity = new Security();
            _artificialSecurity.DecimalDigits = 4;
        }

        /// <summary>
        /// The setter discards values, so the name is always rebuilt from the current leg symbols
        /// joined by "; ".
        /// </summary>
        public override string Symbol {
            get => Print.PrintEnumerable(_securities, "; ", s => s.Symbol);
            set { }
        }

        public override string Formula {
            get => FORMULA_PREFIX + "( " + Print.PrintEnumerable(_securities, "; ", s => s.Symbol) + " )";
            set { }
        }

        public bool IsFrc {
            get => _isFrc;
            set => _isFrc = value;
        }

        public override ISecurity Security => _artificialSecurity;

        public override System.Collections.Generic.ICollection<IUiSecurity> Securities {
            get => _securities.AsReadOnly();
        }

        public List<int> WorkDays {
            get => _workDays;
            set => _workDays = value;
        }

        /// <summary>
        /// Two legs use both last prices. More than two legs use the multi-leg path. Fewer than two
        /// legs give null.
        /// </summary>
        public override double? LastPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    var p0 = _securities[0].LastPrice;
                    var p1 = _securities[1].LastPrice;
                    return GetRateFras( p0, p1 );
                }else
                if( _securities.Count > 2 )
                {
                    if( GetMultiRateFras( "LastPx" ) )  return _coefByLast;
                }

                return null;
            }
        }

        /// <summary>
        /// Bid crosses the first leg's bid with the second leg's ask. AskPrice below mirrors this.
        /// </summary>
        public override double? BidPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    var p0 = _securities[0].BidPrice;
                    var p1 = _securities[1].AskPrice;
                    return GetRateFras( p0, p1 );
                }else

                if( _securities.Count > 2 )
                {
                    if( GetMultiRateFras( "Bid" ) )  return _coef;
                }

                return null;
            }
        }

        public override double? AskPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    var p0 = _securities[0].AskPrice;
                    var p1 = _securities[1].BidPrice;
                    return GetRateFras( p0, p1 );
                }else

                if( _securities.Count > 2 )
                {
                    if( GetMultiRateFras( "Ask" ) )  return _coef;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns null when either price is absent or when any leg, not just the first two, has a
        /// day count of -1.
        /// </summary>
        double? GetRateFras( double? p0, double? p1 )
        {
            if( p0 == null || p1 == null ) return null;
            if( _workDays.Any( wd => wd == -1 ) ) return null;

            return EFMath.RateFras( p0.Value, _workDays[0], p1.Value, _workDays[1], _isFrc );
        }

        /// <summary>
        /// Returns false when no price can be formed. Callers then report null.
        /// </summary>
        bool GetMultiRateFras( string type )
        {
            List<string> symbols = new List<string>();
            List<int> workDays = new List<int>();
            List<OrderSide> sides = new List<OrderSide>();
            Dictionary<string, string> fraPairs = new Dictionary<string, string>();
            string minMaturitySymbol = string.Empty;
            bool allLongMinusShort = true;

            for( int i = 0; i < _securities.Count; i++ )
            {
                IUiSecurity uiSec = _securities[i];
                StockInfo stockInfo = DataManager.GetInfo( uiSec.Symbol );
                if( !DataManager.IsLongMinusShort( stockInfo ) ) allLongMinusShort = false;
                symbols.Add( uiSec.Symbol );
                // Relies on _workDays holding an entry for every leg, which AddSecurity maintains.
                workDays.Add( _workDays[i] );

                switch( type )
                {
                    case "Ask":
                    case "LastPx":
                        if( i % 2 == 0 )
                        {
                            sides.Add( OrderSide.Buy );
                            break;
                        }

                        sides.Add( OrderSide.Sell );
                        break;

                    case "Bid":
                        if( i % 2 == 0 )
                        {
                            sides.Add( OrderSide.Sell );
                            break;
                        }

                        sides.Add( OrderSide.Buy );
                        break;
                }
            }

            string reason;
            bool ok;

            try
            {
                // RateDIPairs fills fraPairs, mapping one leg symbol to its partner. The reason
                // text is only logged.
                ok = EFMath.RateDIPairs( symbols, workDays, sides, fraPairs, out reason );
                Log.Trace( "EFMath.RateDIPairs( symbols={0}, workDays={1}, sides={2}, out fraPairs={3}, out reason={4} ) = {5}", Print.PrintEnumerable( symbols, " " ), Print.PrintEnumerable( workDays, " " ), Print.PrintEnumerable( sides, " " ), Print.PrintEnumerable( fraPairs.Select( p => p.Key + "/" + p.Value ), " " ), reason, ok );
                if( !ok )
                {
                    _coef = double.NaN;

                    return false;
                }
            }catch( Exception )
            {
                return false;
            }

            int maxWorkDays = 0;
            bool siSw = false;

            // Finds the leg with the most working days. The comparison is strict, so the first of
            // tied legs wins. If no count is above 0, no symbol is chosen and siSw stays false.
            if( allLongMinusShort )
            {
                for( int i = 0; i < workDays.Count; i++ ) //find max workdays value and associated symbol
                {
                    if( maxWorkDays < workDays[i] )
                    {
                        maxWorkDays = workDays[i];
                        minMaturitySymbol = symbols[i];
                    }
                }

                // siSw becomes true when that leg sells, which flips the sign rule for every pair
                // below.
                for( int i = 0; i < symbols.Count; i++ ) //detect if max workdays in instrument has sell side
                {
                    if( minMaturitySymbol == symbols[i] && sides[i] == OrderSide.Sell )
                    {
                        siSw = true;
                        break;
                    }
                }
            }

            // lCnt is the position of the current pair in enumeration order, and insCnt is the
            // number of pairs.
            int lCnt = -1;
            int insCnt = fraPairs.Count;
            double coef = 0;
            double coefByLast = 0;

            foreach( var fraPair in fraPairs )
            {
                lCnt++;
                IUiSecurity ins1 = GetSecuritySymbol( fraPair.Key );
                IUiSecurity ins2 = GetSecuritySymbol( fraPair.Value );

                if( ins1 == null )
                {
                    _coef = double.NaN;
                    Log.Trace( "No price in: '{0}'", fraPair.Key );
                    return false;
                }

                if( ins2 == null )
                {
                    _coef = double.NaN;
                    Log.Trace( "No price in: '{0}'", fraPair.Value );
                    return false;
                }

                int ins1WorkDays = -1;
                OrderSide ins1Side = 0;

                // Takes the side and day count of the first leg whose symbol matches.
                for( int i = 0; i < symbols.Count; i++ )
                {
                    if( symbols[i] == fraPair.Key )
                    {
                        ins1Side = sides[i];
                        ins1WorkDays = workDays[i];
                        break;
                    }
                }

                int ins2WorkDays = -1;
                OrderSide ins2Side = 0;

                for( int i = 0; i < symbols.Count; i++ )
                {
                    if( symbols[i] == fraPair.Value )
                    {
                        ins2Side = sides[i];
                        ins2WorkDays = workDays[i];
                        break;
                    }
                }

                // Both the side price and the last price must exist for both legs, even though
                // each getter uses only one of the two sums.
                double ins1Px = GetPrice( ins1, ins1Side );
                double ins2Px = GetPrice( ins2, ins2Side );
                double ins1PxByLast = GetLastPrice( ins1 );
                double ins2PxByLast = GetLastPrice( ins2 );
                double invert = 1;

                if( double.IsNaN( ins1Px ) || double.IsNaN( ins1PxByLast ) )
                {
                    Log.Trace( string.Format( "Symbol {0} doesn't contain Bid/Ask or Last Price", ins1.Symbol ) );
                    return false;
                }

                if( double.IsNaN( ins2Px ) || double.IsNaN( ins2PxByLast ) )
                {
                    Log.Trace( string.Format( "Symbol {0} doesn't contain Bid/Ask or Last Price", ins2.Symbol ) );
                    return false;
                }

                // This RateFras overload takes the pair's key symbol as its last argument, unlike
                // the two-leg call, which passes _isFrc.
                double coeffPair = EFMath.RateFras( ins1Px, ins1WorkDays, ins2Px, ins2WorkDays, fraPair.Key );
                double coefPairBylast = EFMath.RateFras( ins1PxByLast, ins1WorkDays, ins2PxByLast, ins2WorkDays, fraPair.Key );
                Log.Info( "EFMath.RateFras( {0}, {1}, {2}, {3} ) = {4}  Pair: ( {5}, {6} )", ins1Px, ins1WorkDays, ins2Px, ins2WorkDays, coeffPair, fraPair.Key, fraPair.Value );
                // A pair is negated when its first leg sells, and the opposite holds when siSw is
                // set.
                bool finalSide = ins1Side == OrderSide.Sell;

                if( siSw ) finalSide = !finalSide;

                if( finalSide )
                {
                    coeffPair = -coeffPair;
                    coefPairBylast = -coefPairBylast;
                }

                // Pairs that are neither first nor last count double. Three pairs are weighted 1,
                // 2, 1, and two pairs are weighted 1, 1.
                if( lCnt > 0 && lCnt < insCnt - 1 )
                {
                    invert = 2;
                }

                coef += coeffPair * invert;
                coefByLast += coefPairBylast * invert;
            }

            // Both caches are updated together, and only when every pair succeeded.
            _coef = coef;
            _coefByLast = coefByLast;

            return true;
        }

        /// <summary>
        /// Returns the first leg with an equal symbol, or null when none matches.
        /// </summary>
        IUiSecurity GetSecuritySymbol( string symbol )
        {
            for( int i = 0; i < _securities.Count; i++ )
            {
                if( _securities[i].Symbol == symbol )
                {
                    return _securities[i];
                }
            }

            return null;
        }

        double GetPrice( IUiSecurity sec, OrderSide side )
        {
            if( side == OrderSide.Sell && sec.BidPrice != null ) return (double)sec.BidPrice.Value;
            if( side == OrderSide.Buy && sec.AskPrice != null ) return (double)sec.AskPrice.Value;

            return double.NaN;
        }

        double GetLastPrice( IUiSecurity sec )
        {
            if( sec.LastPrice != null ) return (double)sec.LastPrice.Value;

            return double.NaN;
        }

        /// <summary>
        /// Appends the leg and computes its working days as of now at the same index. The Symbol
        /// assignments go to a setter that ignores them.
        /// </summary>
        internal void AddSecurity( IUiSecurity uiSec, DateTime now )
        {
            _securities.Add( uiSec );
            UpdateWorkDays( _securities.Count - 1, now );

            if( _securities.Count == 1 )
            {
                Symbol = _securities[0].Symbol;
            }
            else
            {
                Symbol = _securities[0].Symbol + " / " + _securities[1].Symbol;

                if( _securities.Count > 2 ) Symbol += "; +" + ( _securities.Count - 2 );
            }
        }

        /// <summary>
        /// Stores the leg's day count at its index. It keeps -1 when the leg has no underlying
        /// Security.
        /// </summary>
        void UpdateWorkDays( int index, DateTime now )
        {
            IUiSecurity sec = _securities[index];
            string descWorkingDays = "";
            int workingDays = -1;

            if( sec.Security != null )
            {
                workingDays = OrderFormUtils.GetNumDays( sec.Security, now, ref descWorkingDays );
            }

            ArrayUtils.SetElem( _workDays, index, workingDays, -1 );
        }
    }
}
