/*
 * Serializable payload pairing a sender's computer name with an arbitrary content object. It is
 * copied by value across the remoting channel, so Content must itself be serializable. Both values
 * are fixed when the message is constructed.
 */
using System;

namespace WELTERIX.Common.Remoting
{
    [Serializable]
    public class RemoteMessage
    {
        #region Constructors

        public RemoteMessage(string computerName, object content)
        {
            this.computerName = computerName;
            this.content = content;
        }

        #endregion

        #region Properties

        private string computerName;
        private object content;

        public string ComputerName
        {
            get
            {
                return this.computerName;
            }
        }

        public object Content
        {
            get
            {
                return this.content;
            }
        }

        #endregion
    }
}
