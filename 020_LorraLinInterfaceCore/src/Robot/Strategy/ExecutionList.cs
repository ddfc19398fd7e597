/*
 * Holds one execution slot per leg symbol, with optional per-leg sides, and lets strategies read,
 * replace or merge executions by index, by symbol or by symbol and side. _symbols, _execLists and
 * the optional _sides are parallel lists kept aligned by index, and slots may be null until an
 * execution is set. AddOrMergeExec folds new fills into matching slots as quantity-weighted
 * averages, and RemoveAt removes the same index from every list. The copy constructor and Clone
 * duplicate each slot through its own Clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class ExecutionList : IEnumerable<IExecution>
    {
        #region Constructors

        private IList<string> _symbols;

        /// <summary>
        /// Slot i belongs to _symbols[i]. A null slot means nothing has been set for that leg yet.
        /// </summary>
        private List<IExecution> _execLists = new List<IExecution>();

        /// <summary>
        /// Stays null unless the constructor that takes sides is used. Every reader of _sides
        /// checks for null and for a short list.
        /// </summary>
        private IList<Side> _sides;

        public ExecutionList(IEnumerable<string> symbols)
        {
            // Copies the symbols and starts with one null slot per symbol, so Count equals
            // Symbols.Count.
            _symbols = new List<string>(symbols);
            _execLists = new List<IExecution>();
            for (int i = 0; i < _symbols.Count; i++)
                _execLists.Add(null);
        }

        public ExecutionList(IEnumerable<string> symbols, IList<Side> sides)
            : this(symbols)
        {
            // Sides are copied element by element, so later changes to the caller's list do not
            // affect this one.
            _sides = new List<Side>(sides.Count);
            for (int i = 0; i < sides.Count; i++)
                _sides.Add(sides[i]);
        }

        /// <summary>
        /// Starts with an empty slot list and appends one clone or null per source slot, in order.
        /// </summary>
        public ExecutionList(ExecutionList l)
        {
            // Copy Symbols (and Sides) from Legs.
            _symbols = new List<string>(l.Symbols);
            if (l.Sides != null)
                _sides = new List<Side>(l.Sides);
            foreach (IExecution exec in l)
            {
                if (exec != null)
                    _execLists.Add((IExecution) exec.Clone());
                else
                    _execLists.Add(null);
            }
        }

        /// <summary>
        /// Symbols holds one entry per execution, so Count equals Symbols.Count even when several
        /// executions share a symbol.
        /// </summary>
        public ExecutionList(IEnumerable<IExecution> lists)
        {
            // Create List of Symbols.
            List<string> symbols = new List<string>();

            // Each execution is cloned and its symbol recorded, so an empty sequence gives an
            // empty list with no symbols.
            foreach (IExecution list in lists)
            {
                symbols.Add(list.Symbol);
                _execLists.Add((IExecution) list.Clone());
            }
            _symbols = new List<string>(symbols);
        }

        public ExecutionList(params IExecution[] lists)
            : this((IEnumerable<IExecution>) lists)
        {}

        #endregion
        #region Properties
        ///<summary>
        /// ReadOnly. Return the Symbols this Execution List refers to.
        ///</summary>
        public IList<string> Symbols { get { return _symbols; } }

        public int Count { get { return _execLists.Count; } }

        #region Indexers
        public IExecution this[int index]
        {
            get { return _execLists[index]; }
            set {_execLists[index] = value;}
        }

        /// <summary>
        /// Scans the slots rather than Symbols and returns the first non-null execution whose
        /// symbol matches. A second execution for the same symbol is never returned, and a missing
        /// symbol gives null.
        /// </summary>
        public IExecution this[string symbol]
        {
            get
            {
                foreach (IExecution exec in _execLists)
                {
                    if (exec != null)
                        if (exec.Symbol == symbol)
                            return exec;
                }
                return null;
            }
            // Tries three steps in order. First it replaces the first slot already holding that
            // symbol. If none does, it writes to the first index where Symbols has that symbol,
            // appending if the slot list is shorter. Otherwise it appends, and then Count exceeds
            // Symbols.Count.
            set
            {
                for (int i = 0; i < _execLists.Count; i++)
                {
                    IExecution l = _execLists[i];
                    if (l != null && l.Symbol == value.Symbol)
                    {
                        _execLists[i] = value;
                        return;
                    }
                }
                for (int i = 0; i < _symbols.Count; i++)
                {
                    if (_symbols[i] == value.Symbol)
                    {
                        if (_execLists.Count > i)
                        {
                            // Replace if there is still an element here. Else add.
                            _execLists[i] = value;
                            return;
                        }
                        _execLists.Add(value);
                        return;
                    }
                }
                _execLists.Add(value);
            }
        }

        /// <summary>
        /// Same scan as the symbol indexer, but the side must match too. It is read-only.
        /// </summary>
        public IExecution this[string symbol, Side side]
        {
            get
            {
                foreach (IExecution exec in _execLists)
                {
                    if (exec != null && exec.Symbol == symbol && exec.Side == side)
                        return exec;
                }
                return null;
            }
        }
        #endregion

        public IList<Side> Sides { get { return _sides; } }
        #endregion
        #region Methods

        public IEnumerator<IExecution> GetEnumerator()
        {
            return _execLists.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _execLists.GetEnumerator();
        }

        public Object Clone()
        {
            return new ExecutionList(this);
        }

        /// <summary>
        /// Returns the slot at the symbol's index in Symbols, which may be null. A symbol absent
        /// from Symbols gives index -1, and List indexing then throws ArgumentOutOfRangeException.
        /// </summary>
        public IExecution GetCreateSimpleExecution(string symbol, Side side)
        {
            int i = _symbols.IndexOf(symbol);
            IExecution el = _execLists[i];
            return el;
        }

        /// <summary>
        /// Add Executions of 'exec' to internal Executions.
        /// </summary>
        /// <param name="exec"></param>
        public void AddOrMergeExec(IExecution exec)
        {
            // Every slot whose symbol matches is merged, so a symbol listed twice with no sides
            // set receives the fill in both slots.
            for (int i = 0; i < _execLists.Count; i++)
            {
                // Different Symbols? Ignore.
                if (_symbols[i] != exec.Symbol)
                    continue;

                // Same Symbol.
                // If Side is defined, it must be equal to the one of 'exec'.
                if (exec.Side != Side.Unknown)
                    if (_sides != null && _sides.Count > i)
                        if (_sides[i] != exec.Side)
                            continue;

                // Merge the volumes.
                IExecution existingExec = _execLists[i];
                // If there is no current exec, set 'exec'.
                // Or 'exec' and current Exec are supposed to be in the same Side.
                if (existingExec == null || existingExec.Side == exec.Side)
                {
                    // If data structure is SimpleExec, combine it.
                    if (existingExec is SimpleExecution ex)
                    {
                        // Weighted average example: 100 held at 10 (volume 1000) plus a fill of 50
                        // at 13 (volume 650) gives qty 150 and AvgPx 1650 / 150 = 11. A combined
                        // quantity of zero gives decimal.MinValue, as RealOrderItemExecution does.
                        decimal newVol = exec.Volume + existingExec.Volume;
                        decimal newQty = (ex.Quantity +exec.Quantity);
                        ex.Quantity = newQty;
                        ex.AvgPx = newQty == 0 ? decimal.MinValue : newVol / newQty;
                        continue;
                    }

                    // Any other execution type, or an empty slot, is replaced by a new
                    // SimpleExecution that carries the combined totals and the fill's side.
                    decimal oldVol = 0m;
                    if (existingExec != null)
                        oldVol = existingExec.Volume;
                    decimal oldQty = 0m;
                    if (existingExec != null)
                        oldQty = existingExec.Quantity;
                    decimal vol = exec.Volume + oldVol;
                    
                    ex = new SimpleExecution();
                    decimal qty = exec.Quantity + oldQty;
                    ex.Symbol = exec.Symbol;
                    ex.Quantity = qty;
                    ex.AvgPx = qty == 0 ? decimal.MinValue : vol / qty;
                    ex.Side = exec.Side;

                    _execLists[i] = ex;
                }
            }
        }

        /// <summary>
        /// Removes index i from the slots, the symbols and, when present, the sides, which keeps
        /// all three aligned.
        /// </summary>
        public void RemoveAt(int i)
        {
            _execLists.RemoveAt(i);
            _symbols.RemoveAt(i);
            if (_sides != null && _sides.Count > i)
                _sides.RemoveAt(i);
        }

        #endregion

    }
}
