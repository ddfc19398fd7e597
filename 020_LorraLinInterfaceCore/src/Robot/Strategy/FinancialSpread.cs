/*
 * Prices a two-leg spread as the difference between the legs' traded volumes, with the order set
 * by InvertOnInterface. The selected coefficient is DifferenceTol, and Double.MinValue in it means
 * no value is set.
 */
using System;
using WELTERIX.Common.Util;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    class FinancialSpread : SpreadStrategy
    {
        #region Constructors

        public FinancialSpread(VirtualOrder vo)
            : base(vo)
        {}
        #endregion

        public override bool CanGetExecCoef
        {
            get { return true; }
        }

        public override decimal GetSelectedCoef()
        {
            double diff = VirtualOrder.DifferenceTol;
            return diff != Double.MinValue ? (Decimal)diff : decimal.MinValue;
        }

        public override decimal GetExecCoef(ExecutionList execs, out string description)
        {
            description = "";
            CheckSymbolsAndRaiseException(execs);
            // Example: leg 0 with volume 5000 and leg 1 with volume 5300 gives 300, or -300 when
            // InvertOnInterface is set.
            return !VirtualOrder.InvertOnInterface
            ? execs[1].Volume - execs[0].Volume
            : execs[0].Volume - execs[1].Volume;
        }
    }
}
