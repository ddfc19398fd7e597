/*
 * Common base for strategies. It declares the per-leg queries every strategy must answer (leg
 * count, side, security, quantity). Its defaults mean not supported: no execution coefficient
 * (-1), no simulated executions (null), no merge and no validation problems. ComparerSymbol and
 * InvComparerSymbol render a Comparer as ≤, ≥ or an empty string, and ValidateOptions restricts
 * validation to named fields.
 */
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Properties;
using System;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal abstract class Strategy : IStrategy
    {
        public const string RESULT_SYMBOL = "_RESULT";
        public const string SMALLER_OR_EQUAL = "≤";
        public const string LARGER_OR_EQUAL = "≥";
        public abstract int NumLegs { get; }
        public abstract string StrategyName { get; }
        public abstract Side GetSide(int i);
        public abstract ISecurity GetSecurity(int i);
        public abstract long GetOrderQty(int i);
        public virtual bool CanGetExecCoef { get { return false; } }
        public virtual bool CanGetExecCoefWithPartialSymbols { get { return false; } }

        public string ComparerSymbol { get { return ToComparerSymbol(Comparer); } }
        public string InvComparerSymbol { get { return ToComparerSymbol(Utils.Inv(Comparer)); } }
        public virtual Comparer Comparer { get { return Comparer.Unknown; } }

        /// <summary>
        /// The default refuses every merge and reports through Resources.StrategyXNotSupported that
        /// the strategy is not supported.
        /// </summary>
        public virtual bool Merge(IStrategy other, ref string mergeWarnings)
        {
            string mw2 = "";

            mergeWarnings = String.Format(Resources.StrategyXNotSupported, StrategyName);
            if (!String.IsNullOrEmpty(mw2))
                mergeWarnings += "; " + mw2;
            return false;
        }

        /// <summary>
        /// Convenience overload that discards the description.
        /// </summary>
        public decimal GetExecCoef(ExecutionList execs)
        {
            string desc;
            return GetExecCoef(execs, out desc);
        }
        /// <summary>
        /// -1 with an empty description signals that no coefficient could be computed, the same
        /// sentinel the spread subclasses return on failure.
        /// </summary>
        public virtual decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            return -1;
        }
        public virtual ExecutionList GetResultingExec(ExecutionList execs)
        {
            return null; //we don't simulate ordinary strategies
        }

        /// <summary>
        /// Any enum value other than Less, More and Unknown is logged as an error, and its name is
        /// returned instead of a symbol.
        /// </summary>
        public static string ToComparerSymbol(Comparer comp)
        {
            switch (comp)
            {
                case Comparer.Less:
                    return SMALLER_OR_EQUAL;

                case Comparer.More:
                    return LARGER_OR_EQUAL;

                case Comparer.Unknown:
                    return "";
            }
            LorraLin.Logging.Log.Error("Invalid Strategy Comparer: " + comp.ToString());
            return comp.ToString();
        }

        /// <summary>
        /// Null when Validate finds nothing, otherwise the result's text.
        /// </summary>
        public virtual string ValidateString(ValidateOptions options)
        {
            IValidateResult vr = Validate(options);
            if (vr == null)
                return null;
            return vr.ToString();
        }

        public virtual IValidateResult Validate(ValidateOptions options)
        {
            return null; //there are no problems with the strategy
        }
    }

    internal struct ValidateOptions
    {
        internal System.Collections.Generic.HashSet<string> FieldNames;
        /// <summary>
        /// With no field names, FieldNames stays null and HasField accepts every name;
        /// default(ValidateOptions) behaves the same way. Duplicate names collapse in the set.
        /// </summary>
        internal ValidateOptions(params string[] fieldNames)
        {
            if (fieldNames.Length == 0)
            {
                FieldNames = null;
                return;
            }
            System.Collections.Generic.HashSet<string> r = new System.Collections.Generic.HashSet<string>(fieldNames.Length);
            foreach (string name in fieldNames)
                r.Add(name);
            FieldNames = r;
        }
        internal bool HasField(string fieldName)
        {
            var fn = FieldNames;
            if (fn == null)
                return true;
            return fn.Contains(fieldName);
        }
    }
}
