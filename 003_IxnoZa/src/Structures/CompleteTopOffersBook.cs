using System;
using System.Collections.Generic;

namespace IxnoZa.Structures
{
    /// <summary>
    /// Representes a complete marketBook, this is, it contains all offers received and it also allows to specify an unlimited market depth.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CompleteTopOffersBook<T>
        where T : Offer
    {
        public const int defaultBookSize = 5;

        // This constant can only be used as the market depth parameter (for either Top5 and CompleteMarketBook constructors).
        // This will cause the market book not to discard offers that in part the user isn't interested.
        public const int Unlimited = 0;

        protected object asksLocker;
        protected object bidsLocker;

        #region Private fields
        private string symbol;                  // Instrument symbol
        private DateTime bookUpdateDateTime;     // Time of the last book update
        private bool dirty;
        /// <summary>
        /// -1 means no depth set and Unlimited means no trimming; only positive values cut the
        /// lists.
        /// </summary>
        protected int marketDepth = -1;
        #endregion

        #region Private collections
        /// <summary>
        /// List of buy offers. Called Bid for more precision.
        /// </summary>
        protected List<T> bids;

        /// <summary>
        /// List of sell offers. Called Ask for more precision.
        /// </summary>
        protected List<T> asks;
        #endregion

        #region Public properties

        /// <summary>
        /// Returns the symbol of hte instrument this book is refers to.
        /// </summary>
        public string Symbol
        {
            get { return this.symbol; }
            set { this.symbol = value; }
        }

        /// <summary>
        /// Returns the time of the last book update.
        /// </summary>
        public DateTime BookUpdateDateTime
        {
            get { return this.bookUpdateDateTime; }
            set { this.bookUpdateDateTime = value; }
        }

        public bool Dirty
        {
            get { return this.dirty; }
            set { this.dirty = value; }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bookSymbol"></param>
        public CompleteTopOffersBook(string bookSymbol)
        {
            this.asksLocker = new object();
            this.bidsLocker = new object();
            this.symbol = bookSymbol;
            this.bids = new List<T>();
            this.asks = new List<T>();
            this.bookUpdateDateTime = DateTime.MinValue;
            this.dirty = false;            
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Return a reference to the set of bids.
        /// </summary>
        public List<T> Bids
        {
            // Hands out the live list; anyone using it outside the book bypasses bidsLocker.
            get { return this.bids; }
        }

        /// <summary>
        /// Return a reference to the asks.
        /// </summary>
        public List<T> Asks
        {
            get { return this.asks; }
        }
        #endregion

        #region Modification methods

        /// <summary>
        /// Clears each side under its own lock.
        /// </summary>
        public virtual void Empty()
        {
            lock (bidsLocker)
            {
                if (bids != null && bids.Count > 0)
                {
                    bids.Clear();
                }
            }
            lock (asksLocker)
            {
                if (asks != null && asks.Count > 0)
                {
                    asks.Clear();
                }
            }
        }

        /// <summary>
        /// Adds a new offer to the book.
        /// </summary>
        /// <param name="offer">The new offer.</param>
        /// <returns>True if the offer was actually added or false if instead it just updated an existing offer's price and volume.</returns>
        public virtual bool NewOffer(T offer)
        {
            bool result = true;
            object locker;
            List<T> conteinerList;
            int listidx;
            // The offer's Position decides where it goes, so it must be between 1 and Count+1;
            // anything outside that throws from Insert.
            listidx = offer.Position - 1;

            if (offer.OfferSide == OrderSide.Buy)
            {
                conteinerList = bids;
                locker = bidsLocker;
            }
            else
            {
                conteinerList = asks;
                locker = asksLocker;
            }

            lock (locker)
            {
                // If the level is already populated, replace the offer instead of adding a new one
                if (conteinerList.Count > listidx && conteinerList[listidx].Price == offer.Price)
                {
                    result = false; // returned false
                    conteinerList[listidx] = offer;

                    offer.Dirty = true;
                    dirty = true;
                    return result;
                }
                else
                {
                    // Shifts the Position of every level at or below the insert point down by one
                    // before inserting, so Position stays index + 1.
                    for (int c = listidx; c < conteinerList.Count; ++c)
                    {
                        conteinerList[c].Position = c + 2;
                        conteinerList[c].Dirty = true;
                    }

                    try
                    {
                        conteinerList.Insert(listidx, offer);

                        // If the market depth isn't -1 or Unlimited, we should remove offers that exceed the defined market level.
                        if (marketDepth > 0 && conteinerList.Count > marketDepth)
                        {
                            // After the insert, drops anything past the depth. An offer inserted
                            // beyond the depth is added and then removed at once.
                            conteinerList.RemoveRange(marketDepth, conteinerList.Count - marketDepth);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new Exception("Could not add a new offer to the internal book. It is likely that there was an error in one of the received messages or an invalid log file is being used.");
                    }

                    offer.Dirty = true;
                    dirty = true;
                }
            }

            return result;
        }


        //Note: Only changes the price and volume. In order to change the position, delete the offer and add a new one.
        /// <summary>
        /// Changes a level of the book with new price and volume.
        /// </summary>
        /// <param name="changedOffer"></param>
        /// <returns></returns>
        public virtual bool ChangeOffer(T changedOffer)
        {
            bool result = true;
            object locker;
            List<T> conteinerList;
            int listidx;
            listidx = changedOffer.Position - 1;
            int position = changedOffer.Position;
            int position_1 = changedOffer.Position - 2;

            if (changedOffer.OfferSide == OrderSide.Buy)
            {
                conteinerList = bids;
                locker = bidsLocker;
            }
            else
            {
                conteinerList = asks;
                locker = asksLocker;
            }

            lock (locker)
            {
                // Check for not updated fields
                if (changedOffer.Price == 0.0f)
                {
                    changedOffer.Price = conteinerList[listidx].Price;
                }

                if (changedOffer.Volume == 0)
                {
                    changedOffer.Volume = conteinerList[listidx].Volume;
                }

                // It might be necessary to move the offer to another position in order to maintain the order.
                try
                {
                    bool doSort = false;
                    // Moves the offer only when the new price breaks the order with a neighbour.
                    // For a bid at position 2 rising above position 1, position_1 is index 0, so
                    // it is re-sorted.
                    if (conteinerList[listidx].Price != changedOffer.Price)
                    {
                        bool canCheckUp = changedOffer.Position > 1;
                        bool canCheckDown = changedOffer.Position < conteinerList.Count;

                        if (changedOffer.OfferSide == OrderSide.Buy)
                        {
                            if ((canCheckUp && conteinerList[position_1].Price < changedOffer.Price) ||
                                (canCheckDown && conteinerList[position].Price > changedOffer.Price))
                            {
                                doSort = true;
                            }
                        }
                        else
                        {
                            if ((canCheckUp && conteinerList[position_1].Price > changedOffer.Price) ||
                                (canCheckDown && conteinerList[position].Price < changedOffer.Price))
                            {
                                doSort = true;
                            }
                        }
                    }

                    if (!doSort)
                    {
                        changedOffer.Dirty = true;
                        conteinerList[listidx] = changedOffer;
                    }
                    else
                    {
                        // DeleteOffer and NewOffer lock the same object again; this works because
                        // Monitor locks are re-entrant. FindPosition runs after the delete, so it
                        // sees the list without the old level.
                        DeleteOffer(changedOffer);
                        // Need to recalculate position for the new offer.
                        changedOffer.Position = FindPosition(changedOffer.OfferSide, changedOffer.Price);
                        result = NewOffer(changedOffer);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new Exception("Could not change an offer in the internal book. It is likely that there was an error in one of the received messages or an invalid log file is being used.");
                }

                dirty = true;
            }

            return result;
        }

        public virtual void DeleteOffer(T deletedOffer)
        {
            object locker;
            List<T> conteinerList;
            int listidx;
            listidx = deletedOffer.Position - 1;

            if (deletedOffer.OfferSide == OrderSide.Buy)
            {
                conteinerList = bids;
                locker = bidsLocker;
            }
            else
            {
                conteinerList = asks;
                locker = asksLocker;
            }

            lock (locker)
            {
                // Moves the levels below up by one before removing, keeping Position equal to
                // index + 1.
                for (int c = listidx + 1; c < conteinerList.Count; ++c)
                {
                    conteinerList[c].Position = c;
                    conteinerList[c].Dirty = true;
                }

                try
                {
                    conteinerList.RemoveAt(listidx);
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new Exception("Could not delete an offer in the internal book. It is likely that there was an error in one of the received messages or an invalid log file is being used.");
                }

                dirty = true;
            }
        }

        /// <summary>
        /// Gets the offer a the specified position on the specified book side.
        /// </summary>
        /// <param name="orderSide"></param>
        /// <returns></returns>
        public T Get(OrderSide orderSide, int position)
        {
            int listidx = position - 1;

            try
            {
                if (orderSide == OrderSide.Buy)
                {
                    return this.bids[listidx];
                }
                else
                {
                    return this.asks[listidx];
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new Exception("Could not retrieve offer information from the completeBook: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the marketDepth limit for the book. If the book has more than the specified depth it's sides are cut down to fit the new size.
        /// </summary>
        public int MarketDepth
        {
            // Cutting the lists here is done without taking either lock.
            set
            {
                this.marketDepth = value;
                if (this.marketDepth > 0)
                {
                    if (bids.Count > this.marketDepth)
                    {
                        bids.RemoveRange(this.marketDepth, bids.Count - this.marketDepth);
                    }
                    if (asks.Count > this.marketDepth)
                    {
                        asks.RemoveRange(this.marketDepth, asks.Count - this.marketDepth);
                    }
                }
            }
            get { return this.marketDepth; }
        }
        #endregion
        
        #region Thread safe methods
        /// <summary>
        /// Retrieves a copy of the top 5 offers of the book that changed since the last retrieval.
        /// </summary>
        /// <returns></returns>
        public TopOffersBook GetDirtyBook()
        {
            // An empty dirty book contains empy offers in positions 1, 2 ,3 ,4 and 5, with Price = 0, Volume = 0, and Price Type = PriceType.CancelPrice.
            TopOffersBook result = new TopOffersBook();

            // Get sell offers
            lock (asksLocker)
            {
                foreach (T item in this.asks)
                {
                    // A side with fewer than five levels is sent whole, with blank cancel offers
                    // at the missing positions. This way the receiver clears levels that
                    // disappeared.
                    if (item.Position <= CompleteTopOffersBook<T>.defaultBookSize && (item.Dirty || this.asks.Count < CompleteTopOffersBook<T>.defaultBookSize))
                    {
                        result.Offers.Add(item);
                    }
                }

                if (this.asks.Count < CompleteTopOffersBook<T>.defaultBookSize)
                {
                    for (int i = this.asks.Count; i < CompleteTopOffersBook<T>.defaultBookSize; ++i)
                    {
                        Offer item = new Offer();
                        item.OfferSide = OrderSide.Sell;
                        item.Position = i + 1;
                        item.Price = 0.0f;
                        item.PriceType = PriceType.CancelPrice;
                        item.Volume = 0;
                        result.Offers.Add(item);
                    }
                }
            }

            // Get the buy offers
            lock (bidsLocker)
            {
                foreach (T item in this.bids)
                {
                    if (item.Position <= CompleteTopOffersBook<T>.defaultBookSize && (item.Dirty || this.bids.Count < CompleteTopOffersBook<T>.defaultBookSize))
                    {
                        result.Offers.Add(item);
                    }
                }

                if (this.bids.Count < CompleteTopOffersBook<T>.defaultBookSize)
                {
                    for (int i = this.bids.Count; i < CompleteTopOffersBook<T>.defaultBookSize; ++i)
                    {
                        Offer item = new Offer();
                        item.OfferSide = OrderSide.Buy;
                        item.Position = i + 1;
                        item.Price = 0.0f;
                        item.PriceType = PriceType.CancelPrice;
                        item.Volume = 0;
                        result.Offers.Add(item);
                    }
                }
            }

            result.Symbol = this.symbol;
            result.BookUpdateDateTime = this.BookUpdateDateTime;

            return result;
        }

        /// <summary>
        /// Informs the book that the last (dirty) operation is already handled (it isn't dirty anymore).
        /// </summary>
        public virtual void CleanDirty()
        {
            // Clears the flags side by side under each lock; the book-level flag is reset after
            // both.
            lock (this.asksLocker)
            {
                foreach (T item in this.asks)
                {
                    item.Dirty = false;
                }
            }
            lock (this.bidsLocker)
            {
                foreach (T item in this.bids)
                {
                    item.Dirty = false;
                }
            }
            this.Dirty = false;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Finds the correct offer position using the offer's price and side. Used after changing an offer's price.
        /// </summary>
        /// <param name="side"></param>
        /// <param name="price"></param>
        protected virtual int FindPosition(OrderSide side, float price)
        {
            int pos = 0;

            if (side == OrderSide.Buy)
            {
                // Bigger price in the lowest position
                for (int i = 0; i < this.bids.Count && this.bids[i].Price >= price; ++i)
                {
                    ++pos;
                }
            }
            else
            {
                for (int i = 0; i < this.asks.Count && this.asks[i].Price <= price; ++i)
                {
                    ++pos;
                }
            }

            return pos + 1;
        }
        #endregion
    }
}
