/*
 * Stores a cancel or replace rejection: real order id, order status, rejection response, reject
 * reason and a description. The reason defaults to Unknown. The Description setter rewrites text
 * in the same way as Order.AuthID, but it neither trims the result nor turns an empty string into
 * null.
 */
using System;

namespace IxnoZa.Structures
{
    public class OrderReplaceCancelReject
    {
        private long realOrderID;
        private RealOrderStatus orderStatus;
        private RejResponse rejectionResponse;
        private CxlRejReason rejectReason = CxlRejReason.Unknown;
        /// <summary>
        /// Has the same value as Order.interFieldSeparator but is declared separately.
        /// </summary>
        public const char interFieldSeparator = (char)1;//delimiter value
        private string description;

        public long RealOrderID
        {
            get { return realOrderID; }
            set { realOrderID = value; }
        }

        public RealOrderStatus OrderStatus
        {
            get { return orderStatus; }
            set { orderStatus = value; }
        }
        public RejResponse RejectionResponse
        {
            get { return rejectionResponse; }
            set { rejectionResponse = value; }
        }
        public CxlRejReason RejectReason
        {
            get { return rejectReason; }
            set { rejectReason = value; }
        }
        public string Description
        {
            get { return description; }
            // Null stays null and "" stays "". Otherwise newlines become " - ", "=" becomes "::"
            // and the separator becomes '_': "bad=qty\r\nx" is stored as "bad::qty - x". The
            // result is not trimmed.
            set
            {
                if (value != null)
                    description = value.Replace(System.Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_');
                else
                    description = null;
            }
        }
    }
}
