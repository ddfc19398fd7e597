using System;

namespace IxnoZa.Structures
{
    /// <summary>
    /// One interval of a stock's traded-volume profile (PNTtimeQuantityMsg): its end time, share
    /// and quantity, open/close/after flags, and links to the intervals before and after it.
    /// </summary>
    public class timeQuantity
    {
        public DateTime Endtime;
        public double percent;
        public double quant;
        public bool open;
        public bool close;
        public bool after;
        public timeQuantity nexttimeQuantity;
        public timeQuantity lasttimeQuantity;
    }
}
