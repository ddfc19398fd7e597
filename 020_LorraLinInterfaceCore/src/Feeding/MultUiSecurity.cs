/*
 * Scales a single reference security's prices by a fixed multiplier. Last, bid and ask are each
 * null when there is no reference or it lacks that price; otherwise they are the reference price
 * times Multiplier.
 */
namespace LorraLin.Interface.Core.Feeding
{
    internal class MultUiSecurity : SingleFormulaUiSecurity
    {
        internal const string FORMULA_PREFIX = "=MULT";

        /// <summary>
        /// Defaults to 1.0, so an unset multiplier returns reference prices unchanged. A multiplier
        /// of 2.5 turns a bid of 10 into 25.
        /// </summary>
        private double _multiplier = 1.0;

        public double Multiplier
        {
            get => _multiplier;
            set => _multiplier = value;
        }

        public override double? LastPrice
        {
            get
            {
                // Reads RefSec once so the null check and the price read use the same instance.
                IUiSecurity refSec = RefSec;

                if( refSec == null ) return null;

                double? refPrice = refSec.LastPrice;

                if( refPrice == null ) return null;

                return refPrice.Value * _multiplier;
            }
        }

        public override double? BidPrice
        {
            get
            {
                IUiSecurity refSec = RefSec;

                if( refSec == null ) return null;

                double? refPrice = refSec.BidPrice;

                if( refPrice == null ) return null;

                return refPrice.Value * _multiplier;
            }
        }

        public override double? AskPrice
        {
            get
            {
                IUiSecurity refSec = RefSec;

                if( refSec == null ) return null;

                double? refPrice = refSec.AskPrice;

                if( refPrice == null ) return null;

                return refPrice.Value * _multiplier;
            }
        }
    }
}
