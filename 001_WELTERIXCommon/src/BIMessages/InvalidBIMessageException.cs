/*
 * Declares an ApplicationException subclass with no added state; each constructor passes its
 * arguments straight to the matching base constructor.
 */
using System;

namespace WELTERIX.Common.BIMessages
{
    #region Exceptions

    public class InvalidBIMessageException : ApplicationException
    {
        public InvalidBIMessageException() : base()
        {
        }

        public InvalidBIMessageException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException, so its original stack trace is still there
        /// after wrapping.
        /// </summary>
        public InvalidBIMessageException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    #endregion
}
