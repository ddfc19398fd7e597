using System;
using System.Collections.Generic;

namespace IxnoZa.Structures
{
    /// <summary>
    /// The offers of one symbol's book that an EF07 (EFTopOffersUpdateMsg) carries: the changed
    /// positions of both sides, taken by CompleteTopOffersBook.GetDirtyBook.
    /// </summary>
    public class TopOffersBook
    {
        private List<Offer> offers = new List<Offer>();

        public string Symbol { get; set; }
        public string FirstBidId { get; set; }
        public string FirstAskId { get; set; }
        public DateTime BookUpdateDateTime { get; set; }
        public List<Offer> Offers { get { return offers; } }
    }
}
