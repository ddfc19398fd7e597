/*
 * Condition value that evaluates to a live price of a symbol: last trade, bid or ask. It holds a
 * security looked up from FeedDataMngr and, while Active, a market-data subscription for the
 * symbol. The Symbol, UiSecurity and Active setters each unsubscribe before changing state and
 * resubscribe if active. Trade events on the security raise InvokeUpdated. For a UiRefSecurity, a
 * change of the referenced security triggers a resubscribe.
 */
using System;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    class SymbolProperty : BaseStatament, IStatement
    {
        internal enum Properties
        {
            /// <summary>
            /// Default for a new instance, so EvalDouble returns double.MinValue until a property
            /// is chosen.
            /// </summary>
            Unknown,
            LastTrade,
            Bid,
            Ask
        }
        bool _active;
        string _symbol;
        Properties _property;
        ISubscription _subscription;
        IUiSecurity _security;

        public SymbolProperty()
            : base()
        {
        }
        public SymbolProperty(SymbolProperty other)
            : this()
        {
            // _active is copied before Symbol is assigned, so the Symbol setter subscribes the
            // copy when the source is active.
            this._active = other._active;
            this._property = other.Property;
            if (other._subscription != null)
                _subscription = (ISubscription)other._subscription.Clone();
            this.Symbol = other.Symbol;
        }
        public override bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                // Setting the same value does nothing. Otherwise the current subscription is
                // dropped, and a new one is made only when switching on.
                if (value == _active)
                    return;
                Unsubscribe();
                _active = value;
                if (value)
                    Subscribe(_security);
            }
        }
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                if (_symbol == value)
                    return;
                Unsubscribe();
                _symbol = value;
                IUiSecurity security = FeedDataMngr.GetUiSecurityOrCreateRef(value);
                _security = security;
                // Only UiRefSecurity instances get this handler, which resubscribes when the
                // referenced security changes.
                if (security is UiRefSecurity)
                    ((UiRefSecurity)security).RefSecurityChanged += new Deleg<UiRefSecurity, IUiSecurity, IUiSecurity>(OnRefSecurityChanged);
                if (_active)
                    Subscribe(security);
            }
        }
        public IUiSecurity UiSecurity
        {
            get
            {
                return _security;
            }
            set
            {
                if (this._security == value)
                    return;
                Unsubscribe();
                _security = value;
                // Also updates _symbol, because Subscribe requests data by _symbol rather than by
                // the security passed in.
                _symbol = value.Symbol;
                if (_active)
                    Subscribe(value);
            }
        }
        public Properties Property
        {
            get
            {
                return _property;
            }
            set
            {
                // Does not touch event subscriptions. The Trade handler for LastTrade is attached
                // only on the next Subscribe.
                _property = value;
            }
        }
        /// <summary>
        /// double.MinValue is the "no value" result when there is no security, no data for the
        /// property, or the property is Unknown. For example, Bid with a null BidPrice gives
        /// double.MinValue.
        /// </summary>
        public override double EvalDouble()
        {
            if (_security == null)
                return double.MinValue;
            else
            {
                Properties prop = Property;
                switch (prop)
                {
                    case Properties.LastTrade:
                        if (_security.LastTrade != null)
                            return _security.LastTrade.Price;
                        break;
                    case Properties.Bid:
                        double? val = _security.BidPrice;
                        if (val != null)
                            return val.Value;
                        break;
                    case Properties.Ask:
                        double? val2 = _security.AskPrice;
                        if (val2 != null)
                            return val2.Value;
                        break;
                }
                return double.MinValue;
            }
        }
        public override System.Windows.Forms.Control BuildControl()
        {
            SymbolPropertyWidget ctrl = new SymbolPropertyWidget() { Statement = this };
            return ctrl;
        }
        public override string ToString()
        {
            Properties prop = Property;
            var sb = new StringBuilder();
            // LastTrade prints the bare symbol. Other properties add the enum name, so symbol ABC
            // with Ask gives "ABC.Ask".
            if (prop != Properties.LastTrade)
            {
                sb.AppendFormat("{0}.{1}", _symbol, prop);
            }
            else
            {
                sb.Append(_symbol);
            }
            return sb.ToString();
        }
        public override Object Clone()
        {
            return new SymbolProperty(this);
        }

        private void Subscribe(IUiSecurity security)
        {
            // Requests Trade entries whatever the property is. Bid and ask are read on demand in
            // EvalDouble.
            _subscription = FeedDataMngr.SubscriptionManager.Subscribe(_symbol, "Sym Prop", SubscriptionSource.Unknown, MDEntryType.Trade);
            SubscribeProperty();
        }
        private void Unsubscribe()
        {
            if (_subscription != null)
            {
                _subscription.Unsubscribe();
                _subscription = null;
            }
            UnsubscribeProperty();
        }
        private void SubscribeProperty()
        {
            // Detaches first so the Trade handler is never attached twice. Only LastTrade listens
            // for trades.
            UnsubscribeProperty();
            Properties prop = Property;
            switch (prop)
            {
                case Properties.LastTrade:
                    _security.Trade += new Deleg<IUiSecurity, UiTrade>(OnTrade);
                    break;
            }
        }
        private void UnsubscribeProperty()
        {
            if (_security != null)
            {
                // Removing a fresh delegate works because delegates compare equal when target and
                // method match.
                _security.Trade -= new Deleg<IUiSecurity, UiTrade>(OnTrade);
            }
        }
        private void OnTrade(IUiSecurity sec, UiTrade trade)
        {
            InvokeUpdated();
        }

        void OnRefSecurityChanged(UiRefSecurity uiRefSec, IUiSecurity oldSec, IUiSecurity newSec)
        {
            // Only an active statement with a non-null new security resubscribes. Otherwise the
            // subscription is left as it is.
            if (newSec != null && _active)
            {
                Unsubscribe();
                Subscribe(newSec);
            }
        }
    }
}
