/*
 * Holds a robot order as a broker IOrder by keeping its FIX fields in plain backing fields, with
 * no broker, user data or fill state of its own. Quantities and prices are stored as doubles,
 * where NaN marks an absent value, and the nullable properties convert between null and NaN.
 * Execution ID and transact time are read from the attached IRealOrderItem, so they are only as
 * current as that item. Clone and the copy constructor both go through CopyFrom, so all copies
 * follow the same rules.
 */
using System;

using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Broker;
using LorraLin.InterfaceServer.Core;
using IOrder = LorraLin.Broker.IOrder;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Own broker order for robot orders.
    /// </summary>
    class RobotBrokerOrder : IOrder
    {
        #region Private fields

        string _orderId;
        string _account;
        string _clOrdId;
        string _symbol;
        string _text;
        string _securityId;
        string _securityExchangeString;
        string _parentOrderId;
        
        Side _side;
        OrdType _ordType;
        HandlInst _handlInst;
        /// <summary>
        /// Starts as NotUsed until a status is assigned or copied in by CopyFrom.
        /// </summary>
        OrdStatus _ordStatus = OrdStatus.NotUsed;

        /// <summary>
        /// NaN is the "not set" marker for this field and the three doubles below. Setting a
        /// property to null stores NaN rather than zero, so 0.0 stays a real value.
        /// </summary>
        double _maxShow = Double.NaN;
        double _orderQty = Double.NaN;
        double _avgPx = Double.NaN;
        double _price = Double.NaN;

        Exchange _securityExchange;
        /// <summary>
        /// Supplies ExecID and TransactTime. CopyFrom shares this reference between copies rather
        /// than duplicating the item.
        /// </summary>
        IRealOrderItem _roItem;
        #endregion

        public RobotBrokerOrder()
        {
        }

        /// <summary>
        /// Builds the copy by running CopyFrom on the other order, so it carries exactly what
        /// CopyFrom carries, RoItem reference included.
        /// </summary>
        public RobotBrokerOrder(RobotBrokerOrder other)
        {
            CopyFrom(other);
        }

        #region IOrder implementation

        public string OrderID
        {
            get
            {
                return _orderId;
            }
            set
            {
                _orderId = value;
            }
        }

        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        public string ClOrdID
        {
            get { return _clOrdId; }
            set { _clOrdId = value; }
        }
	
        /// <summary>
        /// Read straight from RoItem, so RoItem must be set before reading. The value can't be
        /// assigned here, and setting it throws InvalidOperationException.
        /// </summary>
        public string ExecID
        {
            get
            {
                return _roItem.ExecId;
            }
            set
            {
                throw new InvalidOperationException("Can't set RobotBrokerOrder.ExecID");
            }
        }

        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                _symbol = value;
            }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string SecurityID
        {
            get { return _securityId; }
            set { _securityId = value; }
        }

        public string ParentOrderID
        {
            get { return _parentOrderId; }
            set { _parentOrderId = value; }
        }

        public Exchange SecurityExchange
        {
            get { return _securityExchange; }
            set { _securityExchange = value; }
        }

        public string SecurityExchangeString
        {
            get { return _securityExchangeString; }
            set { _securityExchangeString = value; }
        }

        public Side Side
        {
            get { return _side; }
            set { _side = value; }
        }

        public OrdType OrdType
        {
            get { return _ordType; }
            set { _ordType = value; }
        }
	
        public HandlInst HandlInst
        {
            get { return _handlInst; }
            set { _handlInst = value; }
        }
	
        public OrdStatus OrdStatus
        {
            get { return _ordStatus; }
            set { _ordStatus = value; }
        }

        /// <summary>
        /// The getter hands the NaN-backed field to Utils.GetValueIfNotNan, and the setter turns
        /// null into NaN. OrderQty, AvgPx and Price follow the same pattern.
        /// </summary>
        public double? MaxShow
        {
            get { return Utils.GetValueIfNotNan(_maxShow); }
            set { _maxShow = value ?? double.NaN; }
        }

        public double? OrderQty
        {
            get { return Utils.GetValueIfNotNan(_orderQty); }
            set { _orderQty = value ?? double.NaN; }
        }

        /// <summary>
        /// Always reports 0.0. An assigned value is dropped and only an error is logged, so
        /// CopyFrom does not carry it over.
        /// </summary>
        public double? CumQty
        {
            get { return 0.0; }
            set { Log.Error("Can't set RobotBrokerOrder's CumQty"); }
        }

        public double? AvgPx
        {
            get { return Utils.GetValueIfNotNan(_avgPx); }
            set { _avgPx = value ?? double.NaN; }
        }

        public double? Price
        {
            get { return Utils.GetValueIfNotNan(_price); }
            set { _price = value ?? double.NaN; }
        }

        /// <summary>
        /// Fixed answers: the order is never open and is always counted as today's order.
        /// </summary>
        public bool IsOpen
        {
            get { return false; }
        }

        public DateTime TransactTime
        {
            // Falls back to DateTime.MinValue when no RoItem is attached, unlike ExecID, which
            // needs one.
            get { return _roItem?.TransactTime ?? DateTime.MinValue; }
        }

        public bool IsTodayOrder
        {
            get { return true; }
        }

        /// <summary>
        /// Always null, and assignments are ignored.
        /// </summary>
        public LorraLin.Broker.Broker Broker
        {
            get	
            {
                return null;
            }
            set 
            {
                
            }
        }

        internal IRealOrderItem RoItem
        {
            get { return _roItem; }
            set { _roItem = value; }
        }
	
        #endregion

        #region IUserOrder implementation

        /// <summary>
        /// Always null, and assignments are ignored, so UserData can't carry a row or tag through
        /// this order.
        /// </summary>
        public object UserData
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        #endregion

        #region IOrder methods

        /// <summary>
        /// Returns the same instance, so the "last confirmed" state is always the current field
        /// values.
        /// </summary>
        public IOrder GetLastConfirmed()
        {
            return this;
        }

        #endregion

        #region ICloneable implementation

        public object Clone()
        {
            return new RobotBrokerOrder(this);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Copies through the public properties, so the null/NaN conversion applies on the way in.
        /// RoItem and ParentOrderID are copied only when other is a RobotBrokerOrder; for any other
        /// IOrder they keep their previous values. CumQty is not copied, and ExecID and
        /// TransactTime come along only via RoItem.
        /// </summary>
        public void CopyFrom(IOrder other)
        {
            OrderID = other.OrderID;
            Account = other.Account;
            ClOrdID = other.ClOrdID;
            Symbol = other.Symbol;
            SecurityID = other.SecurityID;
            SecurityExchangeString = other.SecurityExchangeString;
            Text = other.Text;
            Side = other.Side;
            OrdType = other.OrdType;
            HandlInst = other.HandlInst;
            
            OrdStatus = other.OrdStatus;
            MaxShow = other.MaxShow;
            OrderQty = other.OrderQty;
            AvgPx = other.AvgPx;
            Price = other.Price;

            if (other is RobotBrokerOrder) {
                RobotBrokerOrder robOrd = (RobotBrokerOrder) other;
                RoItem = robOrd.RoItem;
                ParentOrderID = robOrd.ParentOrderID;
            }

            // Copied for every source order, after the robot-only fields.
            SecurityExchange = other.SecurityExchange;
        }

        #endregion
    }
}
