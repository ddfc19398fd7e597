/*
 * A multi-leg strategy. NumLegs gives the leg count, and GetSecurity, GetSide and GetOrderQty read
 * per-leg data by index. It computes an execution coefficient or a resulting execution from an
 * ExecutionList, merges with another strategy while collecting warnings through a ref string, and
 * validates itself as text or as a result object.
 */
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal interface IStrategy
    {
        int NumLegs { get; }

        bool CanGetExecCoef { get; }

        bool CanGetExecCoefWithPartialSymbols { get; }

        string StrategyName { get; }

        string ComparerSymbol { get; }

        string InvComparerSymbol { get; }

        Comparer Comparer { get; }

        /// <summary>
        /// mergeWarnings is passed by ref so several Merge calls can add to one warning string; the
        /// bool reports the outcome.
        /// </summary>
        bool Merge(IStrategy other, ref string mergeWarnings);

        ISecurity GetSecurity(int i);

        decimal GetExecCoef(ExecutionList execs);

        /// <summary>
        /// Same as the single-argument overload, but also returns a text description through an out
        /// parameter.
        /// </summary>
        decimal GetExecCoef(ExecutionList execs, out string description);

        ExecutionList GetResultingExec(ExecutionList execs);

        string ValidateString(ValidateOptions options);

        IValidateResult Validate(ValidateOptions options);

        Side GetSide(int i);

        long GetOrderQty(int i);

    }
}
