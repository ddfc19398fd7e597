/*
 * Works out and caches the execution coefficient of a combined virtual order as display text.
 * Reading StratCoefficientExec either returns the cached string or runs
 * CalculateStrategyCoeficient. That method walks the orders of FirstItem and merges each order's
 * strategy into the first one found. It collects the executed real orders of their base items and
 * asks the merged strategy for the coefficient. FirstItem must be set with an id before the first
 * read, and ResetRoCalculations drops the cache.
 */
using System.Collections.Generic;
using System.Linq;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Classe de consulta para o Rot de uma CombineVO.
    /// </summary>
    class CombineRobotOrder
    {
        internal CombineVirtualOrderItem FirstItem
        {
            get => _firstItem;
            set => _firstItem = value;
        }

        /// <summary>
        /// Exec coeficient da strategy de CombineVO.
        /// </summary>
        public string StratCoefficientExec
        {
            get
            {
                if (_stratCoefficientExec != null)
                {
                    return _stratCoefficientExec;
                }
                else
                {
                    // Only null forces a recalculation, so an empty result or a warning or error
                    // text is cached just like a formatted number.
                    string coefficient = CalculateStrategyCoeficient();
                    _stratCoefficientExec = coefficient;
                    return coefficient;
                }
            }
        }
        CombineVirtualOrderItem _firstItem;
        string _stratCoefficientExec;

        /// <summary>
        /// Reinicia o coeficiente calculado.
        /// </summary>
        internal void ResetRoCalculations()
        {
            // The next read of StratCoefficientExec recalculates from the current orders.
            _stratCoefficientExec = null;
        }

        /// <summary>
        /// Calcula o coeficiente de exec.
        /// </summary>
        private string CalculateStrategyCoeficient()
        {
            var strategy = default(Robot.Strategy.IStrategy);
            long? virtualOrderID = _firstItem.VirtualOrderIdValue;
            // Casting a null id to long throws InvalidOperationException, so FirstItem must carry
            // a virtual order id.
            long internalID = (long)virtualOrderID;
            var realOrders = new List<IRealOrderItem>();
            IEnumerable<VirtualOrderItem> baseItems = DataManager.GetBaseVirtualOrderItemsFor(internalID);
            // First() throws when the id has no base items; this first item only supplies the
            // ExecCoef text for the unknown-strategy message.
            VirtualOrderItem baseItem = baseItems.First();

            foreach (IVirtualOrderItem vo in _firstItem.Orders)
            {
                Robot.Strategy.IStrategy acStrategy = DataManager.GetStrategy(vo);
                if (acStrategy == null)
                {
                    // An order whose strategy cannot be found stops the whole calculation, and no
                    // coefficient is produced.
                    string message = baseItem.ExecCoef + " + Unknown IStrategy";
                    return message;
                }
                else if (strategy == null)
                {
                    strategy = acStrategy;
                }
                else
                {
                    string mergeWarnings = "";
                    // Every later strategy is folded into the first one, and a failed merge
                    // returns its warning text as the result.
                    bool merged = strategy.Merge(acStrategy, ref mergeWarnings);
                    if (!merged)
                        return mergeWarnings;
                }
                virtualOrderID = vo.VirtualOrderIdValue;
                // A missing id falls back to 0 when looking up the base items whose executions are
                // gathered.
                IEnumerable<VirtualOrderItem> baseVirtualOrderItemsFor = DataManager.GetBaseVirtualOrderItemsFor(virtualOrderID.GetValueOrDefault(0L));
                foreach (VirtualOrderItem baseVo in baseVirtualOrderItemsFor)
                {
                    realOrders.AddRange(baseVo.ExecutedOrders.Cast<IRealOrderItem>());
                }
            }
            // Nothing executed, which includes an empty Orders list, yields an empty string, so
            // GetExecCoef is never reached with a null strategy.
            if (realOrders.Count == 0)
            {
                return "";
            }
            string errors = "";
            Robot.Strategy.ExecutionList execs = DataManager.GetExecList(internalID, realOrders, false, ref errors);
            decimal value = strategy.GetExecCoef(execs);
            // decimal.MinusOne is the strategy's "no coefficient" value, and then the errors
            // collected while building the execution list are shown instead.
            if (value != decimal.MinusOne)
            {
                int precision = Config.User.ExecCoefPxPrecision;
                // For example, with precision 2 a value of 1234.5 formats as "N2", giving 1,234.50
                // with the current culture's separators.
                return value.ToString("N" + precision.ToString());
            }
            else
            {
                return errors;
            }
        }
    }
}
