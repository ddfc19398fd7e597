/*
 * Formula backed by one reference security. Assigning RefSec moves the Trade, BidsUpdated and
 * AsksUpdated handlers from the old reference to the new one, so only the current reference drives
 * this object's updates. Securities exposes that reference as a one-element collection.
 */
using LorraLin.Common.Containers;
using LorraLin.Fix;
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Feeding
{
    internal class SingleFormulaUiSecurity : FormulaUiSecurity
    {
        private IUiSecurity _refSec;
        private string _symbol;
        private string _formula;

        private ISubscription _subscription;

        internal IUiSecurity RefSec
        {
            get => _refSec;
            set
            {
                // Reassigning the same instance skips resubscription, which would otherwise attach
                // the handlers twice.
                if( value != _refSec )
                {
                    if( _refSec != null ) Unsubscribe( _refSec );

                    if( value != null ) Subscribe( value );
                }

                _refSec = value;
            }
        }

        public override string Symbol {
            get => _symbol;
            set => _symbol = value;
        }

        public override string Formula {
            get => _formula;
            set => _formula = value;
        }

        public override System.Collections.Generic.ICollection<IUiSecurity> Securities {
            get
            {
                IUiSecurity refSec = _refSec;

                // Returns null, not an empty collection, when there is no reference.
                return refSec != null ? new SingleCollection<IUiSecurity>( refSec ) : null;
            }
        }

        void Subscribe( IUiSecurity sec )
        {
            sec.Trade += OnSecurityTrade;
            sec.BidsUpdated += OnSecurityBidsUpdated;
            sec.AsksUpdated += OnSecurityAsksUpdated;
        }

        void Unsubscribe( IUiSecurity sec )
        {
            sec.Trade -= OnSecurityTrade;
            sec.BidsUpdated -= OnSecurityBidsUpdated;
            sec.AsksUpdated -= OnSecurityAsksUpdated;
        }
    }
}
