/*
 * Declares Ask and Bid quote records with public fields, each tracking how much of its starting
 * volume remains. TransferOffers bundles lists of top asks and bids, a lock object and an untyped
 * stock object. It exposes two events through which it hands a symbol and that stock object to
 * subscribers.
 */
using System.Collections.Generic;

namespace IxnoZa.Structures
{
    /// <summary>
    /// vol is the volume that can still be changed, and o_vol keeps the volume given at
    /// construction.
    /// </summary>
    public class Ask
    {
        public string stock;
        public float price;
        public float vol;
        public float time;
        public int id;
        public float o_vol;

        /// <summary>
        /// Example: new Ask(10f, 500f, t, 1, s) sets vol and o_vol to 500 and used is false; once
        /// vol drops to 200, used is true. Raising vol above o_vol leaves used false.
        /// </summary>
        public bool used
        {
            get
            {
                return o_vol > vol;
            }
        }

        public Ask(float _price, float _vol, float _time, int _id, string _stock)
        {
            price = _price;
            o_vol = vol = _vol;
            time = _time;
            id = _id;
            stock = _stock;
        }
    }
    /// <summary>
    /// Built and used exactly like Ask, but as a separate type, so asks and bids cannot be put in
    /// each other's lists.
    /// </summary>
    public class Bid
    {
        public string stock;
        public float price;
        public float vol;
        public float time;
        public int id;
        public float o_vol;

        public bool used
        {
            get
            {
                return o_vol > vol;
            }
        }

        public Bid(float _price, float _vol, float _time, int _id, string _stock)
        {
            price = _price;
            o_vol = vol = _vol;
            time = _time;
            id = _id;
            stock = _stock;
        }
    }
    /// <summary>
    /// Keeps references to the lists and the lock object it is given, so changes made by the caller
    /// or through this object are seen by both sides. The class itself never takes the lock; it
    /// only exposes it through LockAsks.
    /// </summary>
    public class TransferOffers
    {
        #region Private Variables
        private object stock;
        private List<Ask> topAsks;
        private List<Bid> topBids;
        private object lockAsks;
        /// <summary>
        /// Both first ids stay null until a caller sets them.
        /// </summary>
        private string firstBidId;
        private string firstAskId;
        #endregion

        #region Public Constructors
        public TransferOffers(List<Ask> _topAsks, List<Bid> _topBids, object _lockAsks, object _Stock)
        {
            topAsks = _topAsks;
            topBids = _topBids;
            lockAsks = _lockAsks;
            //object - Stock.
            stock = _Stock;
        }
        #endregion

        #region Public Properties
        public object Stock { get { return stock; } }
        public List<Ask> TopAsks { get { return topAsks; } }
        public List<Bid> TopBids { get { return topBids; } }
        public object LockAsks { get { return lockAsks; } }
        public string FirstAskId
        {
            get { return firstAskId; }
            set { firstAskId = value; }
        }
        public string FirstBidId
        {
            get { return firstBidId; }
            set { firstBidId = value; }
        }

        #endregion

        #region Events
        public event CallStrategies QueueSymbolStrategies;
        public event CallTransferBook TransferBook;
        #endregion

        #region Public Functions
        /// <summary>
        /// Does nothing when there are no subscribers. The stock argument is passed to handlers as
        /// given and is separate from the Stock property. Subclasses can override it.
        /// </summary>
        public virtual void OnQueueSymbolStrategies(string symbol, System.DateTime bookUpdateDateTime, System.DateTime fastSendingTime, object stock)
        {
            if (QueueSymbolStrategies != null) QueueSymbolStrategies(symbol, bookUpdateDateTime, fastSendingTime, stock);
        }
        /// <summary>
        /// Works like OnQueueSymbolStrategies, but raises TransferBook with only the symbol and the
        /// stock object.
        /// </summary>
        public virtual void OnTransferBook(string symbol, object stock)
        {
            if (TransferBook != null) TransferBook(symbol, stock);
        }
        #endregion
    }
}
