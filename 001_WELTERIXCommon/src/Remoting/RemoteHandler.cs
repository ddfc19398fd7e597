/*
 * Server-side object reached through remoting. Each incoming SendMessage call is passed to the
 * MessageReceived event, and the subscriber's bool becomes the remote caller's result.
 */
using System;

namespace WELTERIX.Common.Remoting
{
    public class RemoteHandler : MarshalByRefObject
    {
        #region Constructors

        public RemoteHandler()
        {
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

        public bool SendMessage(RemoteMessage message)
        {
            return this.OnMessageReceived(message);
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Returning null gives the object an unlimited lease, so the remoting runtime does not
        /// disconnect it for being idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion

        #region Event Handlers

        public event MessageReceivedEventHandler MessageReceived;

        public virtual bool OnMessageReceived(RemoteMessage message)
        {
            MessageReceivedEventHandler del = this.MessageReceived;
            // With no subscriber this returns false. With several subscribers, only the last one's
            // return value reaches the caller.
            return (del != null ? del(message) : false);
        }

        #endregion
    }
}
