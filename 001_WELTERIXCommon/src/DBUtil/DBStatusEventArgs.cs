using System;

namespace WELTERIX.Common.DBUtil
{
    /// <summary>
    /// Objeto de eventos para troca de status do sql server
    /// </summary>
    public class DBStatusEventArgs : EventArgs
    {
        private DBStatus status;
        
        /// <summary>
        /// The status is fixed at construction; the class exposes no setter.
        /// </summary>
        public DBStatusEventArgs(DBStatus status)
        {
            this.status = status;
        }

        public DBStatus Status
        {
            get { return status; }
        }
    }
}
