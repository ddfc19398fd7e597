/*
 * Decides whether a UI security passes a set of user-chosen criteria: a symbol substring, a
 * maturity-date substring, and dictionary filters on exchange, security type, underlying symbol
 * and expiry date. Filter checks the criteria in order and returns false at the first one that
 * fails, so they combine with AND. Changes to the dictionary filter items reach this class through
 * IFilterItemContainer and are passed on through the FilterUpdated delegate.
 */
using System;
using System.Globalization;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding {
    using Common;

    internal class UiSecurityFilter : IDataFilter<IUiSecurity>, IFilterItemContainer {
        string _symbolPart = null;

        DictionaryFilterItem<Exchange> _exchange;
        DictionaryFilterItem<SecurityType> _securityType;
        DictionaryFilterItem<string> _underlyingSymbol;
        DictionaryFilterItem<string> _expireDate;

        string _datePart = null;

        /// <summary>
        /// A plain delegate field rather than an event, so it is checked for null before being
        /// called.
        /// </summary>
        public DelegVoid FilterUpdated;

        public UiSecurityFilter()
        {
            _exchange = new DictionaryFilterItem<Exchange>(this);
            _securityType = new DictionaryFilterItem<SecurityType>(this);
            _underlyingSymbol = new DictionaryFilterItem<string>(this);
            _expireDate = new DictionaryFilterItem<string>(this);
        }

        void IFilterItemContainer.NotifyFilterUpdated()
        {
            if( FilterUpdated != null ) {
                FilterUpdated();
            }
        }

        public bool Filter( IUiSecurity item )
        {
            // An ordinal, case-sensitive substring test; a null SymbolPart skips it.
            if( _symbolPart != null && !item.Symbol.Contains( _symbolPart ) ) {
                return false;
            }
            // Matches against MaturityDate's default ToString text, which depends on the current
            // culture, unlike the fixed pt-BR format the expiry filter below uses.
            if( _datePart != null && !item.MaturityDate.ToString().Contains(_datePart)) {
                return false;
            }
            if( !_exchange.IsSet( item.Exchange ) ) {
                return false;
            }
            if( !_securityType.IsSet( item.Security.SecurityType ) ) {
                return false;
            }
            // With an underlying filter active, at least one of the security's underlying symbols
            // must be selected; a security with no underlyings fails.
            if( !_underlyingSymbol.IsSetAll ) {
                bool any = false;
                foreach( string str in item.Security.UnderlyingSymbols ) {
                    if( _underlyingSymbol.IsSet( str ) ) {
                        any = true;
                        break;
                    }
                }
                if( !any ) {
                    return false;
                }
            }

            if( !_expireDate.IsSetAll ) {
                // The keys in _expireDate are compared against this pt-BR short date text,
                // dd/MM/yyyy, whatever the current culture is.
                string date = item.Security.MaturityDate.ToString( "d", CultureInfo.GetCultureInfo( "pt-BR" ) );

                // date in security
                if( !_expireDate.Contains( date ) ) {
                    return false;
                }
            }

            return true;
        }
        internal DictionaryFilterItem<Exchange> Exchange {
            get {
                return _exchange;
            }
        }
        internal DictionaryFilterItem<SecurityType> Segment {
            get {
                return _securityType;
            }
        }
        internal DictionaryFilterItem<string> UnderlyingSymbol {
            get {
                return _underlyingSymbol;
            }
            set {
                _underlyingSymbol = value;
            }
        }

        public string SymbolPart {
            get {
                return _symbolPart;
            }
            set {
                _symbolPart = value;
            }
        }

        internal DictionaryFilterItem<string> ExpireDate {
            get {
                return _expireDate;
            }
            set {
                _expireDate = value;
            }
        }

        public string DatePart {
            get {
                return _datePart;
            }
            set {
                _datePart = value;
            }
        }
    }
}
