/*
 * Records one runtime error: its message, whether it is fatal, an optional causing exception, a
 * free-use attached object and the local time it was created. Every value except StoredObject is
 * fixed by the constructor and can only be read afterwards. Level and InnerExceptionMessage are
 * derived on each read from the fatal flag and the inner exception.
 */
using System;

namespace WELTERIX.Common.Error
{
    public class RuntimeError
    {
        private bool fatal;
        private string errorMessage = string.Empty;
        private Exception innerException;
        private Object storedObject;
        private DateTime time;

        #region Properties

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        public bool IsFatal
        {
            get { return fatal; }
        }

        public Exception InnerException
        {
            get { return innerException; }
        }

        public Object StoredObject
        {
            get { return storedObject; }
            set { storedObject = value; }
        }

        public DateTime Time
        {
            get { return time; }
        }

        public string InnerExceptionMessage
        {
            get
            {
                // With no inner exception this returns null, not an empty string.
                if (innerException != null)
                    return innerException.Message;

                return null;
            }
        }

        public string Level
        {
            get
            {
                // The returned text comes from the resource file, not from a literal.
                if (fatal)
                    return Properties.Resources.wordFatal;

                return Properties.Resources.wordNonFatal;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Chains to the full constructor with a null inner exception, so InnerExceptionMessage
        /// returns null.
        /// </summary>
        public RuntimeError(string errorMessage, bool fatal)
            : this(errorMessage, fatal, null)
        {
        }

        public RuntimeError(string errorMessage, bool fatal, Exception innerException)
        {
            this.errorMessage = errorMessage;
            this.fatal = fatal;
            this.innerException = innerException;

            // Taken once, in local time, when the error object is built.
            time = DateTime.Now;
        }
        #endregion

    }
}
