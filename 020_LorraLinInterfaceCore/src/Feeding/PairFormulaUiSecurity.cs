/*
 * Base for formulas that combine legs with a binary operation supplied by subclasses. Exactly two
 * legs go through Calculate, with bid pairing the first bid with the second ask and ask pairing
 * the first ask with the second bid. More than two legs go through GetMultiLegsCoefficient, where
 * NaN means no price, and fewer than two give null. Trigger statements combine the last trades of
 * the first two legs with the subclass's TriggerOperator. Decimal digits are the sum over all
 * legs.
 */
using WELTERIX.Common;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using System;
using System.Linq;
using LorraLin.Common;

namespace LorraLin.Interface.Core.Feeding
{
    internal abstract class PairFormulaUiSecurity : MultiFormulaUiSecurity
    {
        public abstract string Operator {
            get;
        }



        /// <summary>
        /// Two legs read as "A/B", with "&lt;null&gt;" standing in for an absent leg. Other counts
        /// show the formula. The setter ignores values.
        /// </summary>
        public override string Symbol {
            get
            {
                if( _securities.Count == 2 )
                {
                    string name0 = _securities[0] != null ? _securities[0].Symbol : "<null>";
                    string name1 = _securities[1] != null ? _securities[1].Symbol : "<null>";

                    return name0 + "/" + name1;
                }
                else
                {
                    return Formula;
                }
            }
            set { }
        }

        public override double? LastPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    // A null leg yields no price rather than an exception.
                    if( _securities[0] == null || _securities[1] == null ) return null;

                    double? refB0 = _securities[0].LastPrice;
                    double? refB1 = _securities[1].LastPrice;

                    // If either last price is absent, control falls through to return null.
                    if( refB0 != null && refB1 != null ) return Calculate( refB0.Value, refB1.Value );
                }else
                if( _securities.Count > 2 )
                {
                    double coeff_tot = GetMultiLegsCoefficient( "LastPx" );
                    if( !double.IsNaN( coeff_tot ) ) return coeff_tot;
                }

                return null;
            }
        }

        public override double? BidPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    if( _securities[0] == null || _securities[1] == null ) return null;

                    double? refB0 = _securities[0].BidPrice;
                    double? refA1 = _securities[1].AskPrice;

                    // Crossing bid against ask gives the price at which the combination can be
                    // sold. For DIF, a first bid of 10 and a second ask of 4 give 6.
                    if( refB0 != null && refA1 != null ) return Calculate( refB0.Value, refA1.Value );
                }else
                if( _securities.Count > 2 )
                {
                    double coeff_tot = GetMultiLegsCoefficient("Bid");
                    if( !double.IsNaN( coeff_tot ) ) return coeff_tot;
                }

                return null;
            }
        }

        public override double? AskPrice {
            get
            {
                if( _securities.Count == 2 )
                {
                    if( _securities[0] == null || _securities[1] == null ) return null;

                    double? refA0 = _securities[0].AskPrice;
                    double? refB1 = _securities[1].BidPrice;

                    // Mirror of BidPrice: first ask against second bid.
                    if( refA0 != null && refB1 != null ) return Calculate( refA0.Value, refB1.Value );
                }else
                if( _securities.Count > 2 )
                {
                    double coeff_tot = GetMultiLegsCoefficient("Ask");
                    if( !double.IsNaN( coeff_tot ) ) return coeff_tot;
                }

                return null;
            }
        }

        protected abstract double Calculate( double p0, double p1 );
        protected abstract double GetMultiLegsCoefficient(string type);

        /// <summary>
        /// Only subclasses that override TriggerOperator away from Unknown can build triggers.
        /// </summary>
        public override bool CanBuildTriggerStatement => TriggerOperator != Condition.Operator.Types.Unknown;

        public override IStatement BuildTriggerStatement()
        {
            DoubleOperator doubleStat = new DoubleOperator();
            doubleStat.Type = TriggerOperator;

            // Fewer than two legs return an InvalidStatement naming the formula. Legs past the
            // second are not part of the trigger.
            if( _securities.Count < 2 ) return new InvalidStatement( "Formula does not have 2 assigned clauses: {0}", new object[] { Formula } );

            SymbolProperty s0 = new SymbolProperty();
            SymbolProperty s1 = new SymbolProperty();

            s0.UiSecurity = _securities[0];
            s0.Property = SymbolProperty.Properties.LastTrade;

            s1.UiSecurity = _securities[1];
            s1.Property = SymbolProperty.Properties.LastTrade;

            doubleStat.ClauseA = s0;
            doubleStat.ClauseB = s1;

            return doubleStat;
        }

        public virtual Condition.Operator.Types TriggerOperator {
            get => Condition.Operator.Types.Unknown;
        }

        internal override void AddSecurity( IUiSecurity uiSec )
        {
            base.AddSecurity( uiSec );
        }

        /// <summary>
        /// Legs with 2 and 3 decimal digits give 5. Null legs and unknown digit counts add 0.
        /// </summary>
        protected override int ComputeResultDecimalDigits()
        {
            int digsCount = 0;

            for( int i = 0; i < _securities.Count; i++ )
            {
                IUiSecurity sec = _securities[i];

                if( sec != null )
                {
                    digsCount += sec.DecimalDigits ?? 0;
                }
            }

            return digsCount;
        }
    }
}
