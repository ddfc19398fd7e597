namespace WELTERIX.Common.DBUtil
{
    /// <summary>
    /// Objeto de evento que notifica quando o banco de dados é ligado (ON) ou desligado (OFF)
    /// </summary>
    public class DBStatusManager
    {
        /// <summary>
        /// Starts as On, so the first change event can only report Off.
        /// </summary>
        private DBStatus status = DBStatus.On;

        public DBStatus Status
        {
            get { return status; }
            set
            {
                // The event fires only on a real transition; setting the same status twice raises
                // nothing.
                if (status != value)
                {
                    status = value;
                    OnDBStatusChanged(new DBStatusEventArgs(status));
                }
            }
        }

        public event DBStatusEventHandler DBStatusChanged;

        protected virtual void OnDBStatusChanged(DBStatusEventArgs args)
        {
            if (DBStatusChanged != null)
            {
                DBStatusChanged(this, args);
            }
        }
    }
}
