/*
 * Pairs a HopCompID string with a HopSendingTime timestamp in public fields that the constructor
 * sets.
 */
using System;

namespace IxnoZa.Structures
{
    public class Hop
    {
        public string HopCompID;
        public DateTime HopSendingTime;

        public Hop(string hopCompID, DateTime hopSendingTime)
        {
            this.HopCompID = hopCompID;
            this.HopSendingTime = hopSendingTime;
        }
    }
}
