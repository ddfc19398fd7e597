/*
 * Records password reset requests as parallel lists, where the same index in UserId, RequestTimes,
 * RequestIps and RequestMacs describes one request, and RequestCount tracks how many there are.
 * The setters replace whole lists, so keeping the lists aligned is up to callers.
 */
using System;
using System.Collections.Generic;

namespace IxnoZa.Util
{
    public class PasswordResetRequest
    {
        private int requestCount;
        private List<int> userId;
        private List<DateTime> requestTimes;
        private List<string> requestIps;
        private List<string> requestMacs;

        public List<int> UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public int RequestCount
        {
            get { return requestCount; }
            set { requestCount = value; }
        }

        public List<DateTime> RequestTimes
        {
            get { return requestTimes; }
            set { requestTimes = value; }
        }

        public List<string> RequestIps
        {
            get { return requestIps; }
            set { requestIps = value; }
        }

        public List<string> RequestMacs
        {
            get { return requestMacs; }
            set { requestMacs = value; }
        }

        /// <summary>
        /// Starts with zero requests and four empty lists, so callers can add to them without null
        /// checks.
        /// </summary>
        public PasswordResetRequest()
        {
            requestCount = 0;
            UserId = new List<int>();
            requestIps = new List<string>();
            requestMacs = new List<string>();
            requestTimes = new List<DateTime>();
        }

        /// <summary>
        /// Records exactly one request, stamped with the current local time. Index 0 of each list
        /// belongs to it, and RequestCount is 1 to match.
        /// </summary>
        public PasswordResetRequest(int userId, string requestIP, string requestMAC)
        {
            this.userId = new List<int>();
            this.userId.Add(userId);
            requestCount = 1;
            requestTimes = new List<DateTime>();
            requestTimes.Add(DateTime.Now);
            requestIps = new List<string>();
            requestIps.Add(requestIP);
            requestMacs = new List<string>();
            requestMacs.Add(requestMAC);
        }
    }
}
