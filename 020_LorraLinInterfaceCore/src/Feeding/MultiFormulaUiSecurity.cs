/*
 * Abstract formula security over an ordered list of components, with a separate list of per-index
 * bid/ask invert flags. Symbol and Formula default to FormulaPrefix followed by the component
 * symbols. A Security carrying the largest component decimal-digit count is built lazily and
 * discarded whenever a component is added. AddSecurity hooks each component's trade and book
 * events into the base-class raisers. For reference securities it instead listens for a change of
 * target, then swaps the list entry and moves the event subscriptions to the new target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;


namespace LorraLin.Interface.Core.Feeding
{
    internal abstract class MultiFormulaUiSecurity : FormulaUiSecurity
    {
        public abstract string FormulaPrefix
        {
            get;
        }

        protected string _symbol;
        protected string _formula;
        protected Security _artificialSecurity;
	
        protected List<IUiSecurity> _securities = new List<IUiSecurity>();
        protected List<bool> _invertBidAsk = new List<bool>();

        public MultiFormulaUiSecurity()
        { }

        public override string Symbol
        {
            // An explicitly set symbol wins. Otherwise the symbol is rebuilt on every read from
            // FormulaPrefix and the component symbols, printed with "; " between them.
            get => _symbol != null
                    ? _symbol
                    : FormulaPrefix + "( " + _securities.PrintEnumerable("; ", s => s.Symbol) + " )";
            set => _symbol = value;
        }
        public override string Formula
        {
            get => _formula != null
                    ? _formula
                    : FormulaPrefix + "( " + _securities.PrintEnumerable("; ", s => s.Symbol) + " )";
            set => _formula = value;
        }
        /// <summary>
        /// Cached after the first read and rebuilt only after DirtyArtificialSecurity clears it.
        /// </summary>
        public override ISecurity Security => _artificialSecurity ?? UpdateArtificialSecurity();

        public override ICollection<IUiSecurity> Securities => _securities;

        public override string ToString()
        {
            // The capacity is only a size estimate; the builder grows as needed.
            StringBuilder sb = new StringBuilder(6 + 6 * _securities.Count);
            sb.Append(_symbol);
            sb.Append(':');
            if (!string.IsNullOrEmpty(_formula))
            {
                sb.Append(" formula: ");
                sb.Append(_formula);
            }
            sb.Append(_securities.Count);
            sb.Append(" securities: [");
            foreach (IUiSecurity sec in _securities)
            {
                sb.Append(sec.ShortDesc);
                sb.Append(", ");
            }
            sb.Append(']');
            return sb.ToString();
        }

        // ===============================================================

        internal void SetInvertBidAsk(int i, bool invert)
        {
            // The flags are matched to _securities by index. AddSecurity does not add entries
            // here, so each flag must be set separately.
            ArrayUtils.SetElem(_invertBidAsk, i, invert, false);
        }

        internal virtual void AddSecurity(IUiSecurity uiSec)
        {
            // Null components are stored as well. Clearing the cached Security makes the next read
            // recompute decimal digits including the new component.
            _securities.Add(uiSec);
            DirtyArtificialSecurity();
            if (uiSec != null)
            {
                // For a reference security only the change notification is subscribed; its
                // target's events are hooked once OnRefSecurityChanged supplies a new target.
                if (uiSec is UiRefSecurity uiRef)
                    uiRef.RefSecurityChanged += OnRefSecurityChanged;
                else
                    RegisterToSecurityEvents(uiSec);
            }
        }

        protected ISecurity UpdateArtificialSecurity()
        {
            Security sec = new Security();
            sec.DecimalDigits = ComputeResultDecimalDigits();
            _artificialSecurity = sec;
            return sec;
        }

        protected void DirtyArtificialSecurity()
        {
            _artificialSecurity = null;
        }

        /// <summary>
        /// Takes the largest DecimalDigits among non-null components that report one. For example,
        /// components with 2 and 4 digits give 4; with none reporting, the result is 0.
        /// </summary>
        protected virtual int ComputeResultDecimalDigits()
        {
            int dd = 0;
            for (int i = 0; i < _securities.Count; i++)
            {
                IUiSecurity sec = _securities[i];
                if (sec != null && sec.DecimalDigits.HasValue && sec.DecimalDigits.Value > dd)
                    dd = sec.DecimalDigits.Value;
            }
            return dd;
        }

        private void RegisterToSecurityEvents(IUiSecurity uiSec)
        {
            // Only trade, bids and asks events are forwarded from components.
            uiSec.Trade += OnSecurityTrade;
            uiSec.BidsUpdated += OnSecurityBidsUpdated;
            uiSec.AsksUpdated += OnSecurityAsksUpdated;
        }

        private void OnRefSecurityChanged(IUiSecurity refSec, IUiSecurity oldSec, IUiSecurity newSec)
        {
            // Replaces the first occurrence of the old target. If it is not in the list, the list
            // is left as is, but the event subscriptions are still moved.
            int i = _securities.IndexOf(oldSec);
            if (i != -1)
                _securities[i] = newSec;
            // When the old and new targets are the same object, the handlers stay as they are, so
            // none are removed or added twice.
            if (!ReferenceEquals(oldSec, newSec))
            {
                if (oldSec != null)
                {
                    oldSec.Trade -= OnSecurityTrade;
                    oldSec.BidsUpdated -= OnSecurityBidsUpdated;
                    oldSec.AsksUpdated -= OnSecurityAsksUpdated;
                    oldSec.BidsOrAsksUpdated -= OnBidOrAsksUpdated;
                    oldSec.YesterdayClosePriceUpdated -= OnYesterdayClosePriceUpdated;
                }
                if (newSec != null)
                    RegisterToSecurityEvents(newSec);
            }
        }
    }
}
