/*
 * Divides the first leg's price by the second's for two-leg formulas. It reports no price for more
 * than two legs, because GetMultiLegsCoefficient always returns NaN.
 */
namespace LorraLin.Interface.Core.Feeding
{
    internal class RatioUiSecurity : PairFormulaUiSecurity
    {
        internal const string FORMULA_PREFIX = "=RATIO";

        public RatioUiSecurity()
        {
        }

        public override string FormulaPrefix {
            get => FORMULA_PREFIX;
        }

        public override string Operator {
            get => "/";
        }

        public override Condition.Operator.Types TriggerOperator {
            get => Condition.Operator.Types.Divide;
        }

        protected override double Calculate( double p0, double p1 )
        {
            // A zero divisor gives infinity or NaN under double arithmetic rather than an
            // exception.
            return p0/p1;
        }

        protected override double GetMultiLegsCoefficient(string type)
        {
            return double.NaN;
        }
    }
}
