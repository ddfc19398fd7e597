using System;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Represents the MDFeed.SecurityGroup message
    /// and the info a grid should show about it.
    /// </summary>
    public class UiSecurityGroup
    {
        private string _groupId;
        private SecurityTradingStatus _status;
        private DateTime _tradSesOpenTime;
        private DateTime _transactTime;

        /// <summary>
        /// Receives this group and the new status.
        /// </summary>
        public Action<object, SecurityTradingStatus> StatusUpdated;

        public UiSecurityGroup()
        {
            // Starts as Undefined so a new group shows no trading status until a message sets
            // one.
            _status = SecurityTradingStatus.Undefined;
        }

        public SecurityTradingStatus Status
        {
            get { return _status; }
            // StatusUpdated is raised only when the value changes; assigning the current status
            // again raises nothing.
            set { SecurityTradingStatus old = _status;
                _status = value;
                if (value != old && StatusUpdated != null) StatusUpdated(this, value);
            }
        }

        public DateTime TradSesOpenTime
        {
            get { return _tradSesOpenTime; }
            set { _tradSesOpenTime = value; }
        }

        public DateTime TransactTime
        {
            get { return _transactTime; }
            set { _transactTime = value; }
        }

        public string GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }
		#region Object overrides
		public override string ToString()
		{
			return "UiSecurityGroup.Status=" + _status.ToString();
		}
		#endregion
    }	
}
