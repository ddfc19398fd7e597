using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// BI Strategy: Sets parameters from a BI order into a base order and execute
    /// BI Parameters:
    ///  - Quantity
    ///  - Side
    ///  - Client account based on security ending
    ///  - Start time
    ///  - End time
    ///  - CashQty ->  FinancialLimit
    ///  - Price
    /// </summary>
    internal class VoBiOrderExecutor : IBiOrderExecutor, ICloneable
    {
        internal const String Name = "VoBiOrderExecutor";
        private VoQuickOrderNode _quickOrder;
        /// <summary>
        /// Zero means send at once, positive means schedule after that delay, and negative, set to
        /// TimeSpan.MinValue on clones, means the VO is already filled and is sent directly.
        /// </summary>
        private TimeSpan _startDelay = TimeSpan.Zero;
        private bool _firstInGroup = true;
       
        /// <summary>
        /// Default empty constructor
        /// </summary>
        public VoBiOrderExecutor() { }


        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="other"></param>
        public VoBiOrderExecutor(VoBiOrderExecutor other)
        {
            // The quick order is cloned so per-order values never reach the template. FirstInGroup
            // is not copied, so clones start with true.
            if (other._quickOrder != null) { _quickOrder = (VoQuickOrderNode)other._quickOrder.Clone(); }
            _startDelay = other._startDelay;
        }

        public VoQuickOrderNode QuickOrder { get { return _quickOrder; } set { _quickOrder = value; }}
        public TimeSpan StartDelay { get { return _startDelay; } set { _startDelay = value; } }

        /// <summary>
        /// Must FirstInGroup be controlled by the executor? 
        ///    Probably. Reason: FirstInGroup is an abstraction level that is inappropriate. so it feels proper to have marginally more logic inside this object in order to have less in the calling code.
        ///    If there are executors in a group that yet can not be executed (because they can be rescheduled) these should be FirstInGroup.
        ///    Only if all executors in a group were executed they must use the next group name, that the first will create.
        /// </summary>
        public bool FirstInGroup { get { return _firstInGroup; } set { _firstInGroup = value; } }

  
        /// <summary>
        /// Execute the VO
        /// </summary>
        /// <param name="order"></param>
        public String Execute(IUiOrder order)
        {
            //if this executor has no delay left -> send it to server
            if (_startDelay.Ticks<0)
            {
                // Returns null on success; any other value is an error message the caller logs.
                if (_quickOrder.VirtualOrder == null) { return "QuickOrder has no VO"; }
                //this check is here and not in the server to save messages
                if (!StringUtils.AreEqualMatchingNullAndEmpty(order.ExecBroker, Config.User.TraderId, true))
                {
                    return String.Format(Properties.Resources.BiOrderXWasAssignedToAnotherUserX, order.OrderID, order.ExecBroker);
                }
                var vo = _quickOrder.VirtualOrder;
                var server = FrmMain.Instance.UserContext.Get<IServer>();
                server.Send(new EFVirtualOrderMsg(vo));
                Log.Info("BI Auto Exec - Robot Order sent to server: {0}", vo);
                return null;
            }
            //if this is an AutoExecutor -> prepare data and send.
            else
            { 
                //make a copy to store execution parameters
                var clonedExecutor = new VoBiOrderExecutor(this);
                // A negative delay makes the clone's Execute take the send branch instead of
                // cloning again.
                clonedExecutor.StartDelay = TimeSpan.MinValue; //as soon as we clone, set no delay, otherwise we're in an infinite loop
                // The clone gets its own VirtualOrder instance to hold this order's values.
                var vo = new VirtualOrder(clonedExecutor.QuickOrder.VirtualOrder); //create a new vo instance to store execution params
                clonedExecutor.QuickOrder.VirtualOrder = vo;
                var err = AssignBiParametersToVo(vo, order);
                if (err != null) { return err; }
                //apply filter transformations on the order
                VoQuickOrderNode.Filter(vo);
                //add to scheduled quickOrder execution
                if (_startDelay.Ticks != 0)
                {
                    DirOrdDataManager.BiExecutorScheduler.Add(clonedExecutor, order, StartDelay);
                    DirOrdDataManager.ScheduleUpdateAssignedQty(order.LongOrderID);
                }
                else
                {
                    return clonedExecutor.Execute(order);
                }
            }
            return null;
        }

        public object Clone()
        {
            return new VoBiOrderExecutor(this);
        }

        public override String ToString()
        {
            return "VoQuickOrder: "  + (QuickOrder != null ? QuickOrder.ToString() : "<null>");
        }

        /// <summary>
        /// Assign parameters from BI order to the VO and applies defaults when needed
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        private String AssignBiParametersToVo(VirtualOrder vo, IUiOrder order)
        {
            var secInfo = DataManager.GetInfo(order.Symbol);
            vo.Symbols.SetElem(0, order.Symbol);
            Boolean qtyAssigned = false;
            if (order.OrderQty != null)
            {
                // The small bias absorbs floating error before truncation, so 299.99999999 becomes
                // 300, not 299.
                var qty = (long)(order.OrderQty.Value+0.00001);
                qtyAssigned = true;
                vo.OrderQty = qty;
                //check if we need to use fractional instead
                if (secInfo != null)
                {
                    // A quantity that is not a whole number of round lots goes to the fractional
                    // market, but only if a symbol with the "F" suffix is known. Example: RoundLot
                    // 100 and qty 250 leave 50.
                    if (qty % secInfo.RoundLot != 0)
                    {

                        var fSecInfo = DataManager.GetInfo(order.Symbol + "F");
                        if (fSecInfo != null)
                        {
                            vo.UseFraction = true;
                        }
                    }
                }
            }
            vo.OrderSide = Utils.ToEfFix(order.SideValue);
            // An unknown security sets both the Bovespa and the BMF account.
            if (secInfo == null || secInfo.Exchange == Exchange.Bovespa)
            {
                vo.BVSPAccount = order.ClientAccount;
            }
            if (secInfo == null || secInfo.Exchange == Exchange.BMF)
            {
                vo.BMFAccount = order.ClientAccount;
            }
            vo.ClOrdID = DataManager.GenerateGroupedClOrdId(DataManager.ClOrdIdActions.BiAutoExec, _firstInGroup);
            vo.OrderID = order.OrderID;
            vo.OrigHandlInst = HandlInst.BiRobot;
            var today = DateTime.Today;
            // A start time at midnight counts as unset and becomes 00:00:01 local today.
            if (vo.StartTime.TimeOfDay.Ticks == 0)
            {
                vo.StartTime = today.AddTicks(TimeSpan.TicksPerSecond);
            }
            // Defaults are computed only when the end time is unset, so the MarketOnClose start
            // time is applied only in that case too.
            if (vo.Endtime.TimeOfDay.Ticks == 0)
            {
                TimeSpan startTime;//where result will go
                TimeSpan endTime;//where result will go
                TimeSpan dayEnd = TimeSpan.Zero;
                TimeSpan dayStart;
                String conclusionTime = null;
                String endTimeRule;
                OrderFormUtils.GetStartEndTimes(order.Symbol, _quickOrder.UiStrategy, out startTime, out endTime, out dayEnd, out conclusionTime, out dayStart, out endTimeRule);
                if (order.ExpireDateTime != null && order.ExpireDateTime.Value != DateTime.MinValue)
                {
                    vo.Endtime = order.ExpireDateTime.Value.ToLocalTime();
                }
                else
                {
                    vo.Endtime = today.Add( dayEnd);
                }
                switch (_quickOrder.UiStrategy)
                {
                    case UiStrategy.MarketOnClose:
                        vo.StartTime = today.Add(startTime);
                        break; //looks like there are start time defaults for MOC at BMF and BVSP
                }
            }

            UiBiOrder biOrder = order as UiBiOrder;
            // CashQty alone also satisfies the quantity requirement; when both are present, both
            // are set.
            if (biOrder != null && biOrder.CashQty != null)
            {
                qtyAssigned = true;
                vo.FinancialLim = (float)biOrder.CashQty.Value;
            }
            if (!qtyAssigned) { return Properties.Resources.EmptyValue + ": " + Properties.Resources.Quantity + ", " + Properties.Resources.CashQty; }
            if (order.Price!=null)
            {
                double px = order.Price.Value;
                // A price within 0.00001 of zero keeps the template's PriceLimit. It is rejected
                // only for a symbol that accepts zero and negative prices, where zero could be a
                // real price.
                if (Math.Abs(px) > 0.00001)
                {
                    vo.PriceLimit = px;
                }
                else
                {
                    if (secInfo != null && !secInfo.NoNegativePrice)
                    {
                        return "BI Order has ZERO price, symbol '" + order.Symbol + "' supports 0 and negative prices";
                    }
                }
            }

            // PriceLimitType is the only accepted ticket parameter; any other key rejects the
            // order.
            foreach (var par in  _quickOrder.TicketParams)
            {
                switch (par.Key)
                {
                    case "PriceLimitType":
                        FrmVWap.PriceLimitTypeEnum pricelimittype;
                        if (!Enum.TryParse(par.Value, out pricelimittype))
                        {
                            String msg = String.Format("Invalid TicketParam '{0}'='{1}' cam't be parsed to PriceLimitTypeEnum", par.Key, par.Value);
                            Log.Error("BI Auto Exec - " + msg);
                            return msg;
                        }
                        // MinValue marks a missing reference price; the check below treats it as
                        // not found.
                        double referencePx = Double.MinValue;
                        switch (pricelimittype)
                        {
                            case FrmVWap.PriceLimitTypeEnum.ByPrice:
                                // This continue moves to the next ticket parameter and keeps
                                // PriceLimit as an absolute price.
                                continue;
                            case FrmVWap.PriceLimitTypeEnum.ByPercentageFromClosePrice:
                                referencePx = DataManager.GetClosePrice(order.Symbol);
                                break;
                            case FrmVWap.PriceLimitTypeEnum.ByPercentageFromOpenPrice:
                                referencePx = DataManager.GetOpenPrice(order.Symbol);
                                break;
                            default:
                                String msg = String.Format("Invalid TicketParam '{0}'='{1}' cam't be handle type: {2}", par.Key, par.Value, _quickOrder);
                                Log.Error("BI Auto Exec - " + msg);
                                return msg;

                        }
                        if (referencePx == Double.MinValue)
                        {
                            String msg = String.Format("Invalid TicketParam '{0}'='{1}'. Reference px not found.", par.Key, par.Value);
                            Log.Error("BI Auto Exec - " + msg);
                            return msg;
                        }
                        // PriceLimit at this point, which may be the price copied from the order
                        // above, is read as a percentage. Example: close 20.00 and PriceLimit 2
                        // give 20.40 for a buy and 19.60 for a sell. Sides other than Sell use the
                        // buy formula.
                        switch (vo.OrderSide)
                        {
                            case OrderSide.Buy:
                            default:
                                vo.PriceLimit = referencePx * (1 + vo.PriceLimit * 0.01);
                                break;
                            case OrderSide.Sell:
                                vo.PriceLimit = referencePx * (1 - vo.PriceLimit * 0.01);
                                break;
                        }

                        break;
                    default:
                        {
                            String msg = String.Format("Could not excecute QuickOrder due to TicketParam '{0}'={1}: {2}", par.Key, par.Value, _quickOrder);
                            Log.Error("BI Auto Exec - " + msg);
                            return msg;
                        }
                }
            }

            return null;
        }
    }

}
