using EFMsgs;
using LorraLin.Fix;
using System;
using System.Linq;
using System.Text;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Implements user-side interface to a piece of news.
    /// </summary>
    /// <remarks>
    /// The underlying object may be a decorator to a "core" object or the object itself.
    /// This permits connecting HighLevelNews to highly specialized News "core" objects.
    /// </remarks>
    public class UiNews : IUiNews
    {
        private INews _news;
        private string _id;
        private string _headline;
        private string _text;
        private string _symbol;
        private string _sourceAgency;
        private string _exchange;
        private string _language;
        private string _urllink;
        private DateTime _origTime;
        /// <summary>
        /// -1 means no sequence number has been assigned.
        /// </summary>
        private int _seqNum = -1;

        /// <summary>
        /// From a FIX news message: its lines joined as the EF news text is, the first related
        /// instrument's symbol and exchange.
        /// </summary>
        public UiNews( INews news )
        {
            _news = news;
            _headline = news.Headline;
            _origTime = news.OrigTime;
            _urllink = news.URLLink;
            _text = string.Join( "\n", news.Lines.Select( line => line.Text ) );
            if( news.Instruments.Count != 0 ) {
                _symbol = news.Instruments[0].Symbol;
                _exchange = news.Instruments[0].SecurityExchangeString;
            }
        }

        /// <summary>
        /// Content lines are joined with '\n', with none before the first; e.g. ["a","b"] gives
        /// "a\nb". Empty content gives an empty Text.
        /// </summary>
        public UiNews( EFNewsMsg news )
        {
            _id = news.MdReqID;
            _headline = news.NewsHeadline;
            _symbol = news.Symbol;
            _exchange = news.Exchange;
            _language = news.Language;
            _origTime = news.StartTime;
            _sourceAgency = news.NewsSource;
            _urllink = news.UrlLink;

            StringBuilder sb = new StringBuilder();
            for( int i = 0; i < news.NewsContent.Count; i++ ) {
                if( i != 0 ) {
                    sb.Append('\n');
                }
                sb.Append(news.NewsContent[i]);
            }
            _text = sb.ToString();
        }

        /// <summary>
        /// Key used for collections of news; it is the same value as Id.
        /// </summary>
        public static string GetKey( IUiNews item )
        {
            return item.Id;
        }

        /// <summary>
        /// Unique status message local identification, assumed by dataDealer.
        /// </summary>
        public string Id {
            // Without an MdReqID, the id is the culture-formatted long time plus "_" plus SeqNum.
            // Items from the same second are told apart only if SeqNum has been set; otherwise all
            // end in "_-1".
            get { 
                if (_id != null) return _id; else return _origTime.ToLongTimeString() + "_" + _seqNum.ToString(); 
            }
        }


        /// <summary>
        /// News short description. Could be taken from the TITULO field on the Feed feed.
        /// </summary>
        public string Headline {
            get { return _headline; }
        }

        /// <summary>
        /// News text, if available. Could be taken from the TEXTO field on the Feed feed.
        /// </summary>
        public string Text {
            get { return _text; }
        }

        /// <summary>
        /// Associated Security, if constituent of COTACOES.
        /// </summary>
        public string Symbol {
            get { return _symbol; }
            set { _symbol = value; }
        }

        /// <summary>
        /// Associated Exchange ('B3' when constituent of COTACOES).
        /// </summary>
        public string Exchange {
            get { return _exchange; }
        }

        public string SourceAgency {
            get { return _sourceAgency; }
        }

        public DateTime OrigTime {
            get { return _origTime; }
        }

        public string UrlLink
        {
            get { return _urllink; }
        }

        public string Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Sequential number of the news for controlling sequence-gaps.
        /// </summary>
        public int SeqNum {
            get { return _seqNum; }
            set { _seqNum = value; }
        }

        public override string ToString()
        {
            return string.Format("Id={0} Headline={1} Text={2} Symbol={3} OrigTime={4} Exchange={5} SourceAgency={6}", Id, Headline, Text, Symbol, OrigTime, Exchange, SourceAgency);
        }
    }
}
