/*
 * Tracks a connector's connection status and its last message, exception and warning flag, and
 * raises StatusUpdated whenever SetStatus changes the status. Derived classes supply Start and
 * Stop and report failures through SetError, which stores the message before switching to Error.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.ClientServer
{
	public abstract class BaseConnector : IConnector
	{
		#region IConnector Interface

		/// <summary>
		/// Raised only from SetStatus, and only when the status actually changes.
		/// </summary>
		public event Deleg<IConnector, ConnectionStatus> StatusUpdated;

		public virtual ConnectionStatus Status
		{
			get
			{
				return _status;
            }
			// Status is read-only from outside so that every change goes through SetStatus and
			// raises StatusUpdated.
			set { throw new NotSupportedException( string.Format( "Setting {0} Status directly is not allowed.", this.GetType().FullName ) ); }
		}
        
        public bool IsStarted { get { return ( Status == ConnectionStatus.Started ); } }
        public bool IsStopped { get { return ( Status == ConnectionStatus.Stopped ); } }
        public bool IsStoppedStoppingOrError { get { return ( Status == ConnectionStatus.Stopped || Status == ConnectionStatus.Stopping || Status == ConnectionStatus.Error ); } }
        /// <summary>
        /// Reads Status once so both comparisons test the same value even if another thread changes
        /// it in between.
        /// </summary>
        public bool IsStoppedOrError { get { ConnectionStatus status = Status; return ( status == ConnectionStatus.Stopped || status == ConnectionStatus.Error ); } }
        public bool Started { get { return ( Status == ConnectionStatus.Started ); } }

        /// <summary>
        /// The connector itself is the lock object; the constructor registers its lock name as the
        /// type name plus ".SyncRoot".
        /// </summary>
        public object SyncRoot { get { return this; } }
		public virtual string Name { get { return "BaseConnector"; } }
		public virtual string LastMessage { get { return _lastMessage; } set { _lastMessage = value; } }
		public System.Exception LastException { get { return _lastException; } set { _lastException = value; } }
		public virtual bool HasWarnings { get { return _hasWarnings; } set { _hasWarnings = value; } }

		public abstract void Start();
		public abstract void Stop();

		public virtual void SetStatus(ConnectionStatus status)
		{
			// Setting the current status again does nothing: nothing is cleared and no event is
			// raised.
			if (_status != status)
			{
				// Entering Starting or Started clears the previous message and exception so that
				// an earlier error does not carry over into a new run.
				if (status == ConnectionStatus.Starting || status == ConnectionStatus.Started)
				{
					_lastMessage = null;
					_lastException = null;
				}

				using (Safe.Lock(SyncRoot)) { _status = status; }

				// Copying the handler into a local before the null check means a handler removed
				// after the check cannot leave a null delegate to be called.
				Deleg<IConnector, ConnectionStatus> statusUpdated = StatusUpdated;

                if( statusUpdated != null )
                {
                    statusUpdated( this, status );
                }
            }
		}

		/// <summary>
		/// Error is neither Starting nor Started, so the message stored here survives SetStatus and
		/// handlers see it.
		/// </summary>
		protected virtual void SetError(string message) { _lastMessage = message; SetStatus(ConnectionStatus.Error); }
		protected virtual void SetError(string message, params Object[] args) { SetError(string.Format(message, args)); }
        #endregion

        private bool _hasWarnings;
        protected string _lastMessage;
        protected System.Exception _lastException;
        protected ConnectionStatus _status;

		public BaseConnector()
		{
			DebugLock.SetLockName( this, GetType().FullName + ".SyncRoot" );
		}

	}

}
