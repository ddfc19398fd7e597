/*
 * Answers Strategy's per-leg questions from a VirtualOrder: sides, symbols, quantities and the leg
 * count all come from the order's lists, with defaults when a list is shorter than the requested
 * leg. The optional IRegistry is kept for subclasses, which read services such as the time source
 * from it. Securities are looked up through DataManager.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class VirtualOrderStrategy : Strategy
    {
        protected IRegistry _context;
        private VirtualOrder _virtualOrder;

        public VirtualOrderStrategy(VirtualOrder vo)
        {
            _virtualOrder = vo;
        }
        public VirtualOrderStrategy(VirtualOrder vo, IRegistry context) : this(vo)
        {
            _context = context;
        }

        public VirtualOrder VirtualOrder
        {
            get { return _virtualOrder; }
            set { _virtualOrder = value; }
        }

        public override string StrategyName { get { return Utils.GetStrategyName(_virtualOrder.TargetStrategy); } }
        /// <summary>
        /// Legs past the end of OrderSides get Side.UNDEFINED.
        /// </summary>
        public override LorraLin.Fix.Side GetSide(int i)
        {
            if (VirtualOrder.OrderSides.Count > i)
                return Utils.ToLorralinFix(VirtualOrder.OrderSides[i]);
            return Side.UNDEFINED;
        }
        /// <summary>
        /// A null symbol gives null, and a symbol DataManager does not know gives a clone of
        /// UnknownSecurity with its Symbol set to that symbol.
        /// </summary>
        public override ISecurity GetSecurity(int i)
        {
            string symbol = _virtualOrder.Symbols[i];
            if (symbol == null)
                return null;
            ISecurity rv = DataManager.GetSecurity(symbol);
            if (rv == null)
            {
                rv = (ISecurity)DataManager.UnknownSecurity.Clone();
                rv.Symbol = symbol;
            }
            return rv;
        }

        protected virtual ISecurity GetSecurityOrDefault(int i)
        {
            ISecurity rv = GetSecurity(i);
            if (rv != null)
                return rv;
            return DataManager.DefaultSecurity;
        }
        public override long GetOrderQty(int i)
        {
            if (i < _virtualOrder.OrderQtys.Count)
                return _virtualOrder.OrderQtys[i];
            return 0;//default value
        }

        /// <summary>
        /// Quantity in round lots by integer division, with a missing RoundLot counted as 1: 250
        /// with a lot of 100 gives 2.
        /// </summary>
        protected virtual long GetOrderQtyLot(int i)
        {
            ISecurity sec = GetSecurityOrDefault(i);
            return GetOrderQty(i) / (sec.RoundLot ?? 1);
        }

        protected IList<int> GetOrderQtyLots()
        {
            int nl = this.NumLegs;
            List<int> rv = new List<int>(nl);
            for (int i = 0; i < nl; i++)
                rv.Add((int)this.GetOrderQtyLot(i));
            return rv;
        }

        protected virtual bool CheckMerge(IStrategy other, ref string mergeWarnings)
        {
            return true;
        }

        /// <summary>
        /// Uses the symbol count when there are more symbols than quantities, dropping a trailing
        /// RESULT_SYMBOL; otherwise uses the quantity count. Examples: symbols {A, B, _RESULT} with
        /// no quantities give 2, and symbols {A, B} with three quantities give 3.
        /// </summary>
        public override int NumLegs
        {
            get
            {
                int numOrderQtys = _virtualOrder.OrderQtys.Count;
                int numSymbols = _virtualOrder.Symbols.Count;
                if (numSymbols > numOrderQtys && numSymbols > 0)
                {
                    if (_virtualOrder.Symbols[numSymbols - 1] == RESULT_SYMBOL)
                    {
                        return numSymbols - 1; // last symbol is the target spread
                    }

                    return numSymbols;
                }
                return numOrderQtys;
            }
        }

        /// <summary>
        /// One converted side per leg, with UNDEFINED for legs past the OrderSides list.
        /// </summary>
        public List<OrderSide> EfSides
        {
            get
            {
                int nl = this.NumLegs;
                List<OrderSide> rv = new List<OrderSide>(nl);
                for (int i = 0; i < nl; i++)
                    rv.Add(Utils.ToEfFix(GetSide(i)));
                return rv;
            }
        }
    }
}
