/*
 * Pairs an order filter with the executor to run on the orders it accepts, and builds the display
 * and log text for that pair.
 */
using System;
using LorraLin.Common;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Filter then Execute
    /// </summary>
    internal class BiFilterExecutor
    {
        public IUiOrderFilter Filter;
        public IBiOrderExecutor Executor;
        private String _name;
        public String Name { get { return _name; } set { _name = value; } }

        public String Description 
        {
            get
            {
                 // The cast expects a VoBiOrderExecutor; a missing quick order adds the
                 // EmptyExecutor text inside the quotes, and any StartDelay other than
                 // TimeSpan.MinValue, zero included, wraps the text in the XAfterY format.
                 var exec = (VoBiOrderExecutor)Executor;
                String result = "'" + _name + (exec.QuickOrder == null ? Properties.Resources.EmptyExecutor : "") + "'";
                if (exec.StartDelay != TimeSpan.MinValue)
                {
                    result = String.Format(Properties.Resources.XAfterY, result, Common.Print.PrintTimeMaxPrecision(exec.StartDelay));
                }
                return result;
            }
        }

        public override String ToString()
        {
            return "Filter: " + (Filter != null ? Filter.ToString() : "<null>")
                + " > Exec: " + (Executor != null ? Executor.ToString() : "<null>");
        }
    }
}
