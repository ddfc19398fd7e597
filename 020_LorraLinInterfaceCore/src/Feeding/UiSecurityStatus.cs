/*
 * Holds the trading status of one security, optionally combined with the status of its security
 * group, and raises StatusUpdated when either changes. The security's own status fires the event
 * only on an actual change. Any status event from the attached group is forwarded unconditionally.
 * Description, IsInAuction, IsUndefined and ToString derive their answers from the pair, and a
 * group that is not ReadyToTrade takes precedence in the text.
 */
using System;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Feeding
{
    internal class UiSecurityStatus : IUiSecurityStatus
    {
        #region Constructors

        internal UiSecurityStatus()
        {
            _securityStatus = SecurityTradingStatus.Undefined;
        }

        internal UiSecurityStatus(SecurityTradingStatus securityStatus)
        {
            _securityStatus = securityStatus;
        }

        #endregion

        #region IUiStatus Members

        public event Action<object, IUiSecurityStatus> StatusUpdated;

        internal IUiSecurity UiSecurity
        {
            get { return _uiSecurity; }
            set { _uiSecurity = value; }
        }
        
        public SecurityTradingStatus SecurityStatus
        {
            get { return _securityStatus; }
            set
            {
                // Equal values return early, so StatusUpdated fires only on a real change. The
                // sender is UiSecurity, which is null if it was never assigned.
                if (value == _securityStatus) return;

                _securityStatus = value;
                if (StatusUpdated != null) StatusUpdated(UiSecurity, this);
            }
        }

        public UiSecurityGroup SecurityGroup
        {
            get { return _securityGroup; }
            set
            {
                // Detaches from the previous group before attaching to the new one, so only the
                // current group's changes are forwarded. Re-assigning the same group detaches and
                // then reattaches it.
                if (_securityGroup != null) _securityGroup.StatusUpdated -= OnGroupStatusUpdated;

                _securityGroup = value;
                if (value != null)
                    value.StatusUpdated += OnGroupStatusUpdated;
            }
        }

        public string Description
        {
            get
            {
                var group = SecurityGroup;
                // A group that is not ReadyToTrade wins: for example, a PreOpen group gives the
                // PreOpen name plus the group suffix. Otherwise the security's own status name is
                // used, or an empty string when it is Undefined.
                if (group != null && group.Status != SecurityTradingStatus.ReadyToTrade)
                    return Utils.GetSecurityStatusName(group.Status) + " (" + Resources.Group + ")";
                    
                return (SecurityStatus != SecurityTradingStatus.Undefined)
                           ? Utils.GetSecurityStatusName(SecurityStatus)
                           : "";
            }
        }

        public bool IsUndefined
        {
            // True only when the security is Undefined and the group is either missing or also
            // Undefined.
            get { return SecurityStatus == SecurityTradingStatus.Undefined && (SecurityGroup == null || SecurityGroup.Status == SecurityTradingStatus.Undefined); }
        }

        public bool IsSecurityAndGroupTrading
        {
            get { return (SecurityStatus == SecurityTradingStatus.ReadyToTrade) && (this.SecurityGroup != null) && (this.SecurityGroup.Status == SecurityTradingStatus.ReadyToTrade); }
        }

        public bool IsInAuction
        {
            get
            {
                // PreOpen or OpeningValidation on the security count as auction by themselves. A
                // ReadyToTrade security counts only when its group is PreOpen. Every other
                // combination, including statuses not listed, falls through to false.
                switch (this.SecurityStatus)
                {
                    case SecurityTradingStatus.PreOpen:
                    case SecurityTradingStatus.OpeningValidation:
                        return true;
                    case SecurityTradingStatus.Undefined:
                        return false;
                    case SecurityTradingStatus.ReadyToTrade:
                        if (this.SecurityGroup == null)
                            return false;
                        switch (this.SecurityGroup.Status)
                        {
                            case SecurityTradingStatus.PreOpen:
                                return true;
                            case SecurityTradingStatus.ReadyToTrade:
                            case SecurityTradingStatus.Undefined:
                                return false;
                        }
                        break;
                    case SecurityTradingStatus.NotAvailableForTrading:
                    case SecurityTradingStatus.Frozen:
                        return false;
                }
                return false;
            }
        }

        public DateTime OpenTime
        {
            get { return _openTime; }
            set { _openTime = value; }
        }

        #endregion

        #region Public Methods

        public void Clear()
        {
            _openTime = DateTime.MinValue;
            // The security status is written to the field, bypassing the setter, so no
            // StatusUpdated is raised for it. The group's status is reset through its Status
            // property.
            _securityStatus = SecurityTradingStatus.Undefined;
            if (_securityGroup != null)
                _securityGroup.Status = SecurityTradingStatus.Undefined;
        }

        public override string ToString()
        {
            var group = SecurityGroup;
            // The side that is not ready is named first: the group when it is not ReadyToTrade,
            // otherwise the security. Each status appears as its display name followed by the enum
            // value.
            return group != null
                       ? (group.Status != SecurityTradingStatus.ReadyToTrade)
                             ? string.Format("Group: {0} ({1}). Security: {2} ({3})", Utils.GetSecurityStatusName(group.Status), group.Status, Utils.GetSecurityStatusName(SecurityStatus), SecurityStatus)
                             : string.Format("{0} ({1}). Group: {2} ({3})", Utils.GetSecurityStatusName(SecurityStatus), SecurityStatus, Utils.GetSecurityStatusName(group.Status), group.Status)
                       : string.Format("{0} ({1})", Utils.GetSecurityStatusName(SecurityStatus), SecurityStatus);
        }

        #endregion

        #region Private Methods

        private void OnGroupStatusUpdated(object sender, SecurityTradingStatus status)
        {
            if (StatusUpdated != null)
            {
                // Forwards a group change with the owning security as sender when one is set,
                // otherwise with the group's sender. The new status argument is not passed on.
                if (_uiSecurity != null)
                    StatusUpdated(_uiSecurity, this);
                else StatusUpdated(sender, this);
            }
        }

        #endregion

        #region Var

        private IUiSecurity _uiSecurity;

        private SecurityTradingStatus _securityStatus;
        private UiSecurityGroup _securityGroup;
        /// <summary>
        /// DateTime.MinValue means no open time is known; Clear restores it.
        /// </summary>
        private DateTime _openTime = DateTime.MinValue;

        #endregion
    }
}
