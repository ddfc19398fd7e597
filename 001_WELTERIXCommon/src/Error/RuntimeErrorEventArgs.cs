/*
 * Wraps one RuntimeError for event handlers; the error is set at construction and is read-only.
 */
using System;

namespace WELTERIX.Common.Error
{
    public class RuntimeErrorEventArgs : EventArgs
    {
        private RuntimeError error;

        public RuntimeError Error
        {
            get { return error; }
        }

        public RuntimeErrorEventArgs(RuntimeError error)
        {
            this.error = error;
        }
    }
}
