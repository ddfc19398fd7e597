/*
 * Decides which news items a news view shows by combining a source-agency filter, a free-text
 * search and an optional request-for-quote mode. An item must first pass the source-agency
 * dictionary filter. In RFQ mode, an item matches only if it looks like an RFQ (symbol ending in
 * 'R', or headline or text containing 'RFQ'); when search text is set, that same field must also
 * match the search text. Outside RFQ mode, a match of the search text in the symbol prefix,
 * headline or text is enough, and no search text lets every item through. Changes to filter items
 * come back through IFilterItemContainer and raise FilterUpdated.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Feeding {
    internal class UiNewsFilter : IDataFilter<IUiNews>, IFilterItemContainer {
        /// <summary>
        /// Starts with an empty delegate, so FilterUpdated can be raised without a null check.
        /// </summary>
        public event Deleg<Object> FilterUpdated = delegate { };

        public const string RFQ = "RFQ";
        public const string RFQ_SYMBOL_END = "R";
        string _searchText;

        DictionaryFilterItem<string> _sourceAgency;

        bool _requestForTrade;

        public UiNewsFilter()
        {
            _sourceAgency = new DictionaryFilterItem<string>(this);
        }

        public UiNewsFilter(bool enabled)
        {
            _sourceAgency = new DictionaryFilterItem<string>(this);

            // Turns on RFQ mode; it can be set only here, so it stays fixed for the filter's
            // lifetime.
            _requestForTrade = enabled;
        }

        bool IDataFilter<IUiNews>.Filter( IUiNews item )
        {
            if( !_sourceAgency.IsSet( item.SourceAgency ) ) {
                return false;
            }

            if (_requestForTrade)
            {
                if (_searchText != null)
                {
                    // Comparisons ignore case under the current culture. For example, search 'abc'
                    // in RFQ mode matches symbol 'ABC1R' but not 'ABC1'.
                    if (item.Symbol != null && item.Symbol.StartsWith(_searchText, StringComparison.CurrentCultureIgnoreCase) &&
                        item.Symbol.EndsWith(RFQ_SYMBOL_END, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                    // Headline and text need both the search text and 'RFQ' somewhere in the same
                    // field, in any order.
                    if (item.Headline != null && item.Headline.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) != -1 && item.Headline.IndexOf(RFQ, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }
                    if (item.Text != null && item.Text.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) != -1 && item.Text.IndexOf(RFQ, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }

                    return false;
                }
                else 
                {
                    // With no search text, any RFQ sign in the symbol, headline or text is enough.
                    if (item.Symbol != null && item.Symbol.EndsWith(RFQ_SYMBOL_END, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (item.Headline != null && item.Headline.IndexOf(RFQ, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }
                    if (item.Text != null && item.Text.IndexOf(RFQ, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }
                    return false;
                }
            }
            else 
            {
                if (_searchText != null)
                {
                    // Check if either the Symbol or the Title contains the SearchText.
                    if (item.Symbol != null && item.Symbol.StartsWith(_searchText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                    if (item.Headline != null && item.Headline.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }
                    if (item.Text != null && item.Text.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        void IFilterItemContainer.NotifyFilterUpdated()
        {
            FilterUpdated( this );
        }

        /// <summary>
        /// Filtro de símbolos.
        /// </summary>
        public string SearchText {
            get {
                return _searchText;
            }
            // Setting the text does not raise FilterUpdated, so callers must refresh the view
            // themselves.
            set {
                _searchText = value;
            }
        }

        public DictionaryFilterItem<string> SourceAgency {
            get {
                return _sourceAgency;
            }
        }
    }
}
