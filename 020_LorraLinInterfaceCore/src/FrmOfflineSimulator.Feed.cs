/*
 * Simulates an order and market-data feed offline, inside a Windows form. At startup,
 * InitSecurities pushes symbol infos for a fixed set of stocks, options and futures, then a
 * completion notice. timer_Tick then plays a script keyed on the shared _iteration counter. Each
 * tick rebroadcasts the stored per-module statuses, then sends strategy values. When _robotSim is
 * set, it also sends real orders, real and virtual execution reports, notify codes and random last
 * prices, most of them on a 12-tick cycle. The status combo and radio buttons edit the statuses in
 * _statusMsgs, and _selfUpdate keeps the combo's own radio changes from writing back. The interval
 * text box drives both the timer and the server's quote interval.
 */
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using EFMsgs;
using IxnoZa.Structures;
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using LorraLin.Fix.Text;
using Order = LorraLin.InterfaceServer.Core.Order;
using Exchange = IxnoZa.Structures.Exchange;
using PutOrCall = IxnoZa.Structures.PutOrCall;

namespace LorraLin.Interface.Core
{
    public partial class FrmOfflineSimulator : Form
    {
        /// <summary>
        /// Concatenates the time of day down to milliseconds with the pre-incremented _lastExecId
        /// counter. At 14:03:05.123 with the counter at 6, the result is "1403051237".
        /// </summary>
        public static string GenerateExecId()
        {
            return DateTime.Now.ToString("HHmmssfff") + ++_lastExecId;
        }

        private void FillCmbStatusModule()
        {
            this.cmbStatusModule.Items.Clear();
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Todos, "Todos"));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Date29, Utils.GetModuleName(SystemModule.Date29)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Date22, Utils.GetModuleName(SystemModule.Date22)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Integrador, Utils.GetModuleName(SystemModule.Integrador)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Date31, Utils.GetModuleName(SystemModule.Date31)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Bovespa, Utils.GetModuleName(SystemModule.Bovespa)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.Bmf, Utils.GetModuleName(SystemModule.Bmf)));
            this.cmbStatusModule.Items.Add(new DataItem<SystemModule>(SystemModule.IntegradorTel, Utils.GetModuleName(SystemModule.IntegradorTel)));
            this.cmbStatusModule.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows the selected module's stored status in the radio buttons and the description box.
        /// No item is selected while the combo is being cleared, so that case returns early.
        /// </summary>
        private void cmbStatusModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbStatusModule.SelectedItem == null)
                return;

            // The lock makes SetModuleStatus return at once, so checking a radio here only
            // displays the status and doesn't store it back.
            using (this._selfUpdate.CreateLock())
            {
                SystemModule module = ((DataItem<SystemModule>)this.cmbStatusModule.SelectedItem).Value;
                EFSystemStatusMsg status;
                if (module == SystemModule.Todos)
                    status = new EFSystemStatusMsg(default(ModuleState), SystemModule.Todos, "", "");
                else
                {
                    // The first time a module is viewed, a default-state entry is created and
                    // stored. From then on timer_Tick broadcasts it, because the tick sends every
                    // value in _statusMsgs.
                    if (!this._statusMsgs.TryGetValue(module, out status))
                    {
                        status = new EFSystemStatusMsg() { Module = module, Status = default(ModuleState) };
                        this._statusMsgs[module] = status;
                    }
                }
                // Any state other than Ok, Error or Updating unchecks all three radios, so none
                // appears selected.
                switch (status.Status)
                {
                    case ModuleState.Ok: this.rbtStatusOk.Checked = true; break;
                    case ModuleState.Error: this.rbtStatusError.Checked = true; break;
                    case ModuleState.Updating: this.rbtStatusUpdating.Checked = true; break;
                    default:
                        this.rbtStatusOk.Checked = false;
                        this.rbtStatusError.Checked = false;
                        this.rbtStatusUpdating.Checked = false;
                        break;
                }
                this.txtStatusDescription.Text = status.Description;
            }
        }

        private void rbtStatusOk_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both checking and unchecking; only the radio that became
            // checked acts, so one user click stores one state. The same holds for the other two
            // radios.
            if (!this.rbtStatusOk.Checked)
                return;
            // Casts the combo selection without a null check, so it relies on the combo holding a
            // selected DataItem.
            this.SetModuleStatus(((DataItem<SystemModule>)this.cmbStatusModule.SelectedItem).Value, ModuleState.Ok);
        }

        private void rbtStatusError_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbtStatusError.Checked)
                return;
            this.SetModuleStatus(((DataItem<SystemModule>)this.cmbStatusModule.SelectedItem).Value, ModuleState.Error);
        }

        private void rbtStatusUpdating_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbtStatusUpdating.Checked)
                return;
            this.SetModuleStatus(((DataItem<SystemModule>)this.cmbStatusModule.SelectedItem).Value, ModuleState.Updating);
        }

        /// <summary>
        /// Stores the status the timer broadcasts for the module (for Todos, for every module of the
        /// combo), with the description typed in the form. Radio changes made while the combo shows
        /// a module's stored status set nothing.
        /// </summary>
        private void SetModuleStatus(SystemModule module, ModuleState state)
        {
            // Set while cmbStatusModule_SelectedIndexChanged is syncing the radios to a stored
            // status.
            if (this._selfUpdate.Locked)
                return;
            foreach (DataItem<SystemModule> item in this.cmbStatusModule.Items)
                if (item.Value != SystemModule.Todos && (module == SystemModule.Todos || item.Value == module))
                    this.SetSystemStatus(state, item.Value, item.Description, this.txtStatusDescription.Text);
        }

        /// <summary>
        /// Sends the symbol infos of the securities the simulated orders and prices use, then the
        /// notice that they are complete, once.
        /// </summary>
        private void InitSecurities()
        {
            // Thirteen stock symbols, each registered with the stock defaults in AddStock.
            foreach (String stock in new String[] { "PETR4", "PETR3", "VALE5", "VALE3", "BBDC4", "ITUB4", "USIM5", "OGXP3", "MGLU3", "ALLL11", "VLOL11", "ECOD3", "BVMF3" })
                this.AddStock(stock, Exchange.Bovespa);
            // Option maturity is one month after today's date at midnight.
            DateTime maturity = DateTime.Today.AddMonths(1);
            // Strikes step by 2, so each loop adds three calls. These give PETRD40, PETRD42 and
            // PETRD44, and likewise for VALED and BBDCD; the same names later receive random last
            // prices in timer_Tick.
            for (int strike = 40; strike <= 44; strike += 2)
                this.AddOption("PETRD" + strike, Exchange.Bovespa, "PETR4", maturity, strike);
            for (int strike = 30; strike <= 34; strike += 2)
                this.AddOption("VALED" + strike, Exchange.Bovespa, "VALE5", maturity, strike);
            for (int strike = 44; strike <= 48; strike += 2)
                this.AddOption("BBDCD" + strike, Exchange.Bovespa, "BBDC4", maturity, strike);
            // DI1F23 through DI1F26, each maturing on January 1 of 2000 plus its two-digit suffix.
            for (int year = 23; year <= 26; year++)
                this.AddFuture("DI1F" + year, Exchange.BMF, "DI1", new DateTime(2000 + year, 1, 1));
            // The up-to-date notice is sent after every symbol, so a receiver sees the full list
            // before the notice.
            this.Receive(new EFNotifyMsg(NotifyCodes.Symbols_UpToDate));
            this._securitiesInitialized = true;
        }

        /// <summary>
        /// Sends the close price, then the open price, for a symbol. It injects them straight into
        /// the server's message receiver as coming from server.Client, not through this form's
        /// Receive.
        /// </summary>
        private void AddOpenClosePriceUpdate(String symbol, float closePrice, float openPrice)
        {
            IServer server = this._context.Get<IServer>();
            EFFixReceiver rec = server.MessageReceiver;

            EFClosePriceUpdateMsg closeMsg = new EFClosePriceUpdateMsg();
            closeMsg.Price = closePrice;
            closeMsg.StockSymbol = symbol;
            rec.ForceReceive(server.Client, closeMsg);

            EFOpenPriceUpdateMsg openMsg = new EFOpenPriceUpdateMsg();
            openMsg.Price = openPrice;
            openMsg.StockSymbol = symbol;
            rec.ForceReceive(server.Client, openMsg);
        }

        /// <summary>
        /// Method for handling the generation of symulated messages arriving from integrador. The arrival of those messages is regulated by a timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is paused for the tick and restarted at the end. The next tick is
            // therefore timed from the end of this one.
            this._timer.Stop();
            IServer server = this._context.Get<IServer>();
            EFFixReceiver rec = server.MessageReceiver;

            VirtualOrderMapper mapper = DataManager.VirtualOrderMapper;

            DateTime dateFilter = this.dtpToday.Value;
            DateTime hourFilter = DateTime.Now;
            // Combines the date chosen in dtpToday with the current clock time. A picked day and a
            // clock at 14:30 give 14:30 on the picked day.
            DateTime timeStatus = dateFilter.Add(hourFilter.TimeOfDay);

            foreach (EFSystemStatusMsg status in this._statusMsgs.Values)
            {
                // Bovespa and Bmf statuses are shifted by their numeric up-down hours; a shift of
                // -1 at 14:30 stamps 13:30. The stored messages are modified in place and keep the
                // new time.
                switch (status.Module)
                {
                    case SystemModule.Bovespa: status.StatusTime = timeStatus.AddHours((double)this.nudBvspTimeShift.Value); break;
                    case SystemModule.Bmf: status.StatusTime = timeStatus.AddHours((double)this.nudBmfTimeShift.Value); break;
                    default: status.StatusTime = timeStatus; break;
                }
                // Every stored module status is resent each tick, whether or not _robotSim is set.
                this.Receive(status);
            }

            this.SendStrategyValues();
            try
            {
                // Everything below is the robot script. Most branches key on _iteration % 12 (the
                // phase), with some on % 4, % 13 or % 48, or on exact iteration values.
                if (_robotSim)
                {
                    // VALE VWAP cycle. Phase 0 creates a new real order of 400 at 33.45 and
                    // reports it Creating. Phase 4 reports it Partial at 200. Phase 8 reports it
                    // Filled at 400.
                    if (this._valeVWapLastRo != null)
                    {
                        if (this._iteration % 12 == 0)
                        {
                            RealOrder ro = new RealOrder();
                            // The new order becomes _valeVWapLastRo before its reports are built.
                            // The phase 4 and phase 8 reports then refer to this order's
                            // RealOrderID.
                            _valeVWapLastRo = ro;
                            ro.RealOrderID = _server.NewRealOrderId();
                            ro.VirtualOrderID = this._valeVWap.VirtualOrderID;
                            ro.Symbol = _valeVWap.Symbols[0];
                            ro.OrderQty = 400;
                            ro.PriceLimit = 33.45f;
                            Receive(ro, false);
                            RealExecReport creat = new RealExecReport();
                            creat.RealOrderID = ro.RealOrderID;
                            creat.OrderStatus = RealOrderStatus.Creating;
                            Receive(creat);
                        }
                        else if (this._iteration % 12 == 4)
                        {
                            RealExecReport pend = new RealExecReport();
                            pend.RealOrderID = this._valeVWapLastRo.RealOrderID;
                            pend.OrderStatus = RealOrderStatus.Partial;
                            pend.CumQty = 200;
                            Receive(pend);
                        }
                        else if (this._iteration % 12 == 8)
                        {
                            RealExecReport term = new RealExecReport();
                            term.RealOrderID = this._valeVWapLastRo.RealOrderID;
                            term.OrderStatus = RealOrderStatus.Filled;
                            term.CumQty = 400;
                            Receive(term);
                        }
                    }

                    // With the checkbox on, phase 0 also sends a fresh order on the PETR spread,
                    // followed by an execution report carrying a numeric status cast.
                    if (this._iteration % 12 == 0 && this.chkSendCreatedRo.Checked)
                    {
                        RealOrder ordh28 = this.NewRo(this._petrh28Spread, 0);
                        ordh28.OrderQty = 400;
                        ordh28.PriceLimit = 33.45f;
                        Receive(ordh28, false);

                        RealExecReport term = this.NewRe(ordh28);
                        term.OrderStatus = (RealOrderStatus)99;
                        Receive(term);
                    }

                    // Multi-leg order. Phase 0 reports Creating with 200 filled. Phase 8 reports
                    // 400 filled with a fresh transaction time and leaves the status as NewRe set
                    // it.
                    if (this._petr4MultiLegRealOrder != null)
                    {
                        if (this._iteration % 12 == 0)
                        {
                            RealExecReport pend = this.NewRe(this._petr4MultiLegRealOrder);
                            pend.RealOrderID = this._petr4MultiLegRealOrder.RealOrderID;
                            pend.OrderStatus = RealOrderStatus.Creating;
                            pend.CumQty = 200;
                            Receive(pend);
                        }
                        else if (this._iteration % 12 == 8)
                        {
                            RealExecReport term = this.NewRe(this._petr4MultiLegRealOrder);
                            term.TransactionTime = DateTime.Now;
                            term.RealOrderID = this._petr4MultiLegRealOrder.RealOrderID;
                            term.CumQty = 400;
                            Receive(term);
                        }
                    }

                    // Integer division by 4 makes the status alternate in four-tick blocks:
                    // iterations 0–3 are Partial, 4–7 Filled, 8–11 Partial, and so on. The same
                    // report object is resent every tick.
                    if (((this._iteration / 4) % 2) == 0)
                        this._cancelledVoRe.OrderStatus = RealOrderStatus.Partial;
                    else
                        this._cancelledVoRe.OrderStatus = RealOrderStatus.Filled;
                    Receive(this._cancelledVoRe);

                    // On the first tick the sniper order is rebuilt from the virtual order found
                    // by its VirtualOrderID and RobotID. The previous order's quantity is kept.
                    if (this._iteration == 0)
                    {
                        RealOrder dbg = _startSniperRo;
                        _startSniperRo = NewRo(DataManager.GetVirtualOrderByOrigVoId(_startSniperRo.VirtualOrderID, _startSniperRo.RobotID), 0);
                        _startSniperRo.OrderQty = dbg.OrderQty;
                    }
                    RealExecReport sniperBack = NewRe(_startSniperRo);
                    // The average price drifts down by 0.01 per tick and wraps every 20 ticks.
                    // Iteration 25 gives 0.25 mod 0.2 = 0.05, so the price is 12.29.
                    sniperBack.AvgPrice = 12.34 - (this._iteration * 0.01 % 0.2);
                    // Filled quantity grows by 100 per tick and wraps to 0 on reaching the order
                    // quantity. With OrderQty 1000 at iteration 13, the result is 1300 mod 1000 =
                    // 300.
                    sniperBack.CumQty = (_iteration * 100) % _startSniperRo.OrderQty;
                    Receive(sniperBack);

                    // Every fourth tick builds a report with a new exec ID and a random filled
                    // quantity of 1000 to 1800. Next(10, 19) yields 10–18, multiplied by 100. All
                    // three sends carry the identical ExecID.
                    if (this._iteration % 4 == 0)
                    {
                        RealExecReport term = this.NewRe(this._petrRealOrder);
                        term.ExecID = GenerateExecId();
                        term.CumQty = this._rand.Next(10, 19) * 100;
                        term.TransactionTime = DateTime.Now;
                        Receive(term);
                        Receive(term);//repeats to test for duplication
                        Receive(term);
                    }

                    // Filled and last quantities stay fixed. The status is Partial for iterations
                    // with remainder 0 or 1 modulo 4 and Replaced for remainder 2 or 3.
                    if (this._partialAndReplacedRealOrder != null)
                    {
                        RealExecReport repBack = this.NewRe(this._partialAndReplacedRealOrder);
                        repBack.LastQty = 300;
                        repBack.CumQty = 200;
                        if (this._iteration % 4 < 2)
                            repBack.OrderStatus = RealOrderStatus.Partial;
                        else
                            repBack.OrderStatus = RealOrderStatus.Replaced;
                        Receive(repBack);
                    }

                    // On iterations 0, 48, 96 and so on, the USIM ratio report raises OverReplaced
                    // and OutOfLimPrice, and a DI1 sniper report is sent as New. The following
                    // tick (else branch) clears the flags, sets Status2 to Error, and sends the
                    // sniper report as Executing only when the error checkbox is on.
                    if (this._iteration % 48 == 0)
                    {
                        VirtualExecReport usimRatio = new VirtualExecReport();
                        usimRatio.Symbol = "USIM5";
                        usimRatio.RobotID = this._csnaUsimRatioSpread.RobotID;
                        usimRatio.VirtualOrderID = this._csnaUsimRatioSpread.VirtualOrderID;
                        usimRatio.OverReplaced = true;
                        usimRatio.OutOfLimPrice = true;
                        usimRatio.FinancialLim = 53200;
                        usimRatio.ExecDif2 = 1.23456;
                        usimRatio.Status = VirtualOrderStatus.New;
                        usimRatio.Status2 = VirtualOrderStatus.New;
                        Receive(usimRatio);

                        VirtualExecReport dif2spr = new VirtualExecReport();
                        dif2spr.RobotID = this._di1f17Sniper.RobotID;
                        dif2spr.VirtualOrderID = this._di1f17Sniper.VirtualOrderID;
                        dif2spr.Symbol = this._di1f17Sniper.Symbols[0];
                        dif2spr.OutOfLimPriceLTMPV = false;
                        dif2spr.ExecDif2 = 2.34567;
                        dif2spr.Status = VirtualOrderStatus.New;
                        Receive(dif2spr);
                    }
                    else if (this._iteration % 48 == 1)
                    {
                        VirtualExecReport usimRatio = new VirtualExecReport();
                        usimRatio.Symbol = "USIM5";
                        usimRatio.RobotID = this._csnaUsimRatioSpread.RobotID;
                        usimRatio.VirtualOrderID = this._csnaUsimRatioSpread.VirtualOrderID;
                        usimRatio.OverReplaced = false;
                        usimRatio.OutOfLimPrice = false;
                        usimRatio.FinancialLim = 53300;
                        usimRatio.ExecDif2 = 3.45678;
                        usimRatio.Status = VirtualOrderStatus.New;
                        usimRatio.Status2 = VirtualOrderStatus.Error;
                        Receive(usimRatio);

                        if (this.chkSendErrorRobotOrder.Checked)
                        {
                            VirtualExecReport dif2spr = new VirtualExecReport();
                            dif2spr.RobotID = this._di1f17Sniper.RobotID;
                            dif2spr.VirtualOrderID = this._di1f17Sniper.VirtualOrderID;
                            dif2spr.Symbol = this._di1f17Sniper.Symbols[0];
                            dif2spr.ExecDif2 = 4.56789;
                            dif2spr.OutOfLimPriceLTMPV = true;
                            dif2spr.Status = VirtualOrderStatus.Executing;
                            Receive(dif2spr);
                        }
                    }

                    // The BMF VWAP report is sent every tick. Its status is ToWork only in phase
                    // 11, and OutOfLimPrice is true in phases 7 through 11.
                    VirtualExecReport vwapbmfspr = NewVe(this._vwapBmf);
                    vwapbmfspr.Symbol = this._vwapBmf.Symbols[0];
                    vwapbmfspr.ConfAveragePrice = 33.45000076293945;
                    vwapbmfspr.VWAPPeriod = 33.7f;
                    vwapbmfspr.OrderQty = 50000;
                    vwapbmfspr.ConfAccumQty = 1200;
                    vwapbmfspr.ExecDif2 = 5.678901;
                    if ((this._iteration % 12) > 10)
                        vwapbmfspr.Status = VirtualOrderStatus.ToWork;
                    else
                        vwapbmfspr.Status = VirtualOrderStatus.New;
                    vwapbmfspr.OutOfLimPrice = ((this._iteration % 12) > 6);
                    Receive(vwapbmfspr);

                    // The first leg of the VALE VWAP is flagged out of limit every third tick.
                    // Status2 alternates between New and Error in the same four-tick blocks as the
                    // cancelled report above.
                    VirtualExecReport vwapbv = NewVe(this._valeVWap, 0);
                    vwapbv.OutOfLimPriceLTMPV = ((this._iteration % 3) == 0);
                    if (((this._iteration / 4) % 2) == 0)
                    {
                        vwapbv.Status = VirtualOrderStatus.New;
                        vwapbv.Status2 = VirtualOrderStatus.New;
                    }
                    else
                    {
                        vwapbv.Status = VirtualOrderStatus.New;
                        vwapbv.Status2 = VirtualOrderStatus.Error;
                    }
                    Receive(vwapbv);

                    // In phase 2 every leg of the ratio spread is reported ToWork. In other phases
                    // each leg is reported New, with that leg's symbol set explicitly.
                    if ((this._iteration % 12) == 2)
                    {
                        for (int i = 0; i < this._csnaUsimRatioSpread.Symbols.Count; i++)
                        {
                            VirtualExecReport toWorkReport = NewVe(this._csnaUsimRatioSpread, i);
                            toWorkReport.Status = VirtualOrderStatus.ToWork;
                            Receive(toWorkReport);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < this._csnaUsimRatioSpread.Symbols.Count; i++)
                        {
                            VirtualExecReport newdsp = NewVe(this._csnaUsimRatioSpread, i);
                            newdsp.Symbol = this._csnaUsimRatioSpread.Symbols[i];
                            newdsp.Status = VirtualOrderStatus.New;
                            Receive(newdsp);
                        }
                    }

                    // Reports legs 0 to 3 of the multileg order. In phase 8 legs 0, 2 and 3 are
                    // forced off the short leg, while leg 1 follows the checkbox. In other phases
                    // all four follow the checkbox.
                    for (int i = 0; i < 4; i++)
                    {
                        VirtualExecReport multileg = NewVe(this._petrValeMultileg, i);
                        if (this._iteration % 12 == 8 && i != 1)
                            multileg.ShortLeg = false;
                        else
                            multileg.ShortLeg = this.chkShortlegOrders.Checked;
                        Receive(multileg);
                    }

                    // Iterations 12, 13, 14 and 15 each send one notify code: NoRegister,
                    // NoStrategies, NoVirtualOrders and NoRealOrders, in that order.
                    if (_iteration == 12)
                    {
                        EFNotifyMsg notify = new EFNotifyMsg();
                        notify.NotifyCode = NotifyCodes.NoRegister;
                        Receive(notify);
                    }

                    // Every thirteenth tick after the first (13, 26, 39 …) sends a new order on
                    // the reject virtual order as Creating, followed by a Reject report.
                    if (this._iteration % 13 == 0 && this._iteration != 0)
                    {
                        RealOrder ro = NewRo(this._di1f19RejectVo, 0);
                        ro.OrderStatus = RealOrderStatus.Creating;
                        Receive(ro, false);
                        RealExecReport re = NewRe(ro);
                        re.OrderStatus = RealOrderStatus.Reject;
                        Receive(re);
                    }

                    if (_iteration == 13)
                    {
                        EFNotifyMsg notify = new EFNotifyMsg();
                        notify.NotifyCode = NotifyCodes.NoStrategies;
                        Receive(notify);
                    }

                    if (_iteration == 14)
                    {
                        EFNotifyMsg notify = new EFNotifyMsg();
                        notify.NotifyCode = NotifyCodes.NoVirtualOrders;
                        Receive(notify);
                    }

                    if (_iteration == 15)
                    {
                        EFNotifyMsg notify = new EFNotifyMsg();
                        notify.NotifyCode = NotifyCodes.NoRealOrders;
                        Receive(notify);
                    }

                    // Phase 9 sends a random last price in [1, 5) for these symbols, injected
                    // straight into the server's receiver.
                    if ((this._iteration % 12) == 9)
                    {
                        String[] stocks = new String[] { "PetrHoje", "PETRD40", "PETRD42", "PETRD44", "VALED30", "VALED32", "VALED34", "BBDCD44", "BBDCD46", "BBDCD48" };
                        foreach (String symbol in stocks)
                        {
                            EFLastPriceUpdateMsg lastPrice = new EFLastPriceUpdateMsg();
                            lastPrice.Price = (((float)_rand.NextDouble()) * 4) + 1;
                            lastPrice.StockSymbol = symbol;
                            rec.ForceReceive(server.Client, lastPrice);
                        }
                    }

                    // Two legs of the VALE difference spread. Leg 0 gets short-leg values with
                    // FinancialLim 57200 in phases 0–5, and ShortLeg false with 54200 in phases
                    // 8–11. In phases 6 and 7 it keeps whatever NewVe set.
                    VirtualExecReport difsprsp = NewVe(this._valeDifSpread, 0);
                    difsprsp.OrderQty = 52100;
                    difsprsp.ExecDif = this._valeDifSpreadVe.ExecDif;
                    difsprsp.Status = VirtualOrderStatus.New;

                    VirtualExecReport difsprsp2 = NewVe(this._valeDifSpread, 1);
                    difsprsp.ExecDif = this._valeDifSpreadVe.ExecDif;
                    difsprsp2.Status = VirtualOrderStatus.New;
                    difsprsp2.OrderQty = 63400;

                    if ((this._iteration % 12) < 6)
                    {
                        difsprsp.ShortLeg = this.chkShortlegOrders.Checked;
                        difsprsp.ShortPrice = 33.45f;
                        difsprsp.ShortVol = 300f;
                        difsprsp.FinancialLim = 57200;
                    }
                    else if ((this._iteration % 12) >= 8)
                    {
                        difsprsp.ShortLeg = false;
                        difsprsp.FinancialLim = 54200;
                    }
                    // Leg 0's confirmed quantity climbs by 100 every four ticks and wraps after
                    // reaching its order quantity; leg 1 does the same every six ticks. With
                    // OrderQtys[0] = 500 the modulus is 6, so iteration 30 gives 7 mod 6 = 1, that
                    // is 100.
                    int qty = ((this._iteration / 4) % (((int)this._valeDifSpread.OrderQtys[0] / 100) + 1)) * 100;
                    int qty2 = ((this._iteration / 6) % (((int)this._valeDifSpread.OrderQtys[1] / 100) + 1)) * 100;
                    difsprsp.ConfAccumQty = qty;
                    difsprsp2.ConfAccumQty = qty2;
                    Receive(difsprsp);
                    Receive(difsprsp2);

                    // The DI1 spread's first leg is sent every tick with quantity 555. It follows
                    // the short-leg checkbox in phases 0–5 and is off otherwise.
                    VirtualExecReport di1sprsp = NewVe(this._di1DifSpread, 0);
                    di1sprsp.OrderQty = 555;
                    di1sprsp.Status = VirtualOrderStatus.New;
                    if ((this._iteration % 12) < 6)
                        di1sprsp.ShortLeg = this.chkShortlegOrders.Checked;
                    else
                        di1sprsp.ShortLeg = false;
                    Receive(di1sprsp);
                }
            }
            catch (Exception)
            {
            }
            // An exception anywhere in the script ends that tick's remaining sends. The timer is
            // still restarted and the counter still advanced.
            this._timer.Start();
            // Advanced after the restart; every phase test above reads this counter.
            this._iteration++;
        }

        /// <summary>
        /// Asks the server to simulate one strategy value, stamped with the current time, for each
        /// account with a subscription.
        /// </summary>
        private void SendStrategyValues()
        {
            foreach (String accountName in this._server.StratValueSubscriptions)
                _server.SimulateStrategyValue(accountName, DateTime.Now);
        }

        private void AddStock(String symbol, Exchange exchange)
        {
            this.AddStock(symbol, exchange, new StockInfo());
        }

        private void AddStock(String symbol, Exchange exchange, StockInfo stockInfo)
        {
            // Stock defaults: Call type, StockSpot segment, round lot 100, multiplier 1, no
            // underlying, zero strike, and DateTime.MinValue as maturity.
            this.AddSecurity(symbol,
                             PutOrCall.Call,
                             "",
                             "",
                             exchange,
                             EFSecuritySubType.NotDefined,
                             SecurityProduct.Equity,
                             Commodity.Energy,
                             MarketSegmentEF.StockSpot,
                             "",
                             100,
                             1,
                             "",
                             "",
                             0.0f,
                             DateTime.MinValue);
        }

        /// <summary>
        /// Registers a call option with the CommonStock subtype, the StockOption segment, lot and
        /// multiplier 100, and the given underlying, strike and maturity.
        /// </summary>
        private void AddOption(String symbol, Exchange exchange, String underlyingSymbol, DateTime maturityDate, float strikePrice)
        {
            this.AddSecurity(symbol,
                             PutOrCall.Call,
                             "",
                             "",
                             exchange,
                             EFSecuritySubType.CommonStock,
                             SecurityProduct.Equity,
                             Commodity.Energy,
                             MarketSegmentEF.StockOption,
                             "",
                             100,
                             100,
                             underlyingSymbol,
                             "",
                             strikePrice,
                             maturityDate);
        }

        /// <summary>
        /// Registers a future of the Index product in the IndexFuture segment. It sets an
        /// underlying index instead of an underlying symbol, with zero strike.
        /// </summary>
        private void AddFuture(String symbol, Exchange exchange, String underlyingIndex, DateTime maturityDate)
        {
            this.AddSecurity(symbol,
                             PutOrCall.Call,
                             "",
                             "",
                             exchange,
                             EFSecuritySubType.NotDefined,
                             SecurityProduct.Index,
                             Commodity.Energy,
                             MarketSegmentEF.IndexFuture,
                             "",
                             100,
                             100,
                             "",
                             underlyingIndex,
                             0.0f,
                             maturityDate);
        }

        /// <summary>
        /// Differs from AddFuture only in using the CommonStock subtype and the Equity product.
        /// </summary>
        private void AddFutureIndex(String symbol, Exchange exchange, String underlyingIndex, DateTime maturityDate)
        {
            this.AddSecurity(symbol,
                             PutOrCall.Call,
                             "",
                             "",
                             exchange,
                             EFSecuritySubType.CommonStock,
                             SecurityProduct.Equity,
                             Commodity.Energy,
                             MarketSegmentEF.IndexFuture,
                             "",
                             100,
                             100,
                             "",
                             underlyingIndex,
                             0.0f,
                             maturityDate);
        }

        /// <summary>
        /// Copies each argument into a new StockInfo, converts it with EFSymbolInfoMsg.Convert and
        /// passes the message through this form's Receive.
        /// </summary>
        private void AddSecurity(String symbol, PutOrCall optionType, String securityId, String securityIdSource, Exchange exchange,
                                 EFSecuritySubType securitySubType, SecurityProduct product, Commodity commodity, MarketSegmentEF marketSegment,
                                 String quotationGroup, int roundLot, int contractMultiplier,
                                 String underlyingSymbol, String underlyingIndex, float strikePrice, DateTime maturityDate)
        {
            StockInfo si = new StockInfo();
            si.Symbol = symbol;
            si.OptionType = optionType;
            si.SecurityID = securityId;
            si.SecurityIDSource = securityIdSource;
            si.Exchange = exchange;
            si.SecuritySubType = securitySubType;
            si.Product = product;
            si.Commodity = commodity;
            si.MarketSegment = marketSegment;
            si.QuotationGroup = quotationGroup;
            si.RoundLot = roundLot;
            si.ContractMultiplier = contractMultiplier;
            si.UnderlyingSymbol = underlyingSymbol;
            si.UnderlyingIndex = underlyingIndex;
            si.StrikePrice = strikePrice;
            si.MaturityDate = maturityDate;
            IServer server = this._context.Get<IServer>();
            EFFixReceiver rec = server.MessageReceiver;
            this.Receive(EFSymbolInfoMsg.Convert(si));
        }

        /// <summary>
        /// Sets fewer fields than AddSecurity. Option type, exchange, product, commodity, quotation
        /// group and strike keep StockInfo's defaults, and the contract multiplier is taken as a
        /// Double.
        /// </summary>
        private void AddMiniContract(String symbol, String securityId, String securityIdSource, Exchange exchange,
                                 EFSecuritySubType securitySubType, MarketSegmentEF marketSegment, int roundLot, Double contractMultiplier,
                                 String underlyingSymbol, String underlyingIndex, DateTime maturityDate)
        {
            StockInfo si = new StockInfo();
            si.Symbol = symbol;
            si.SecurityID = securityId;
            si.SecuritySubType = securitySubType;
            si.SecurityIDSource = securityIdSource;
            si.MarketSegment = marketSegment;
            si.RoundLot = roundLot;
            si.ContractMultiplier = contractMultiplier;
            si.UnderlyingSymbol = underlyingSymbol;
            si.UnderlyingIndex = underlyingIndex;
            si.MaturityDate = maturityDate;
            IServer server = this._context.Get<IServer>();
            EFFixReceiver rec = server.MessageReceiver;
            this.Receive(EFSymbolInfoMsg.Convert(si));
        }

        //
        // Handles form closing.
        //
        private void FrmOfflineSimulator_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled, so the window stays open; other close reasons, such as
            // the application exiting, proceed.
            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
        }

        /// <summary>
        /// Builds a simulated execution-report order over a new report's field set and keeps the
        /// report in UserData. Prices are random whole numbers from 10 to 39, and ClOrdID is a
        /// random number from 10 to 9999 as text.
        /// </summary>
        private Order NewIsOrder(out IExecutionReport rep)
        {
            rep = this._fixFactory.NewExecutionReport();
            Order isord = new Order(rep.FieldSet);
            isord.MsgType = MsgType.ExecutionReport;
            isord.Price = _rand.Next(10, 40);
            isord.AvgPx = _rand.Next(10, 40);
            isord.LastPx = _rand.Next(10, 40);
            isord.ClOrdID = "" + this._rand.Next(10, 10000);
            isord.UserData = rep;
            // Quantities are only filled in when absent. A missing order quantity becomes 100 to
            // 1900 in lots of 100.
            if (!isord.OrderQty.HasValue)
                isord.OrderQty = _rand.Next(1, 20) * 100;
            if (!isord.CumQty.HasValue)
                isord.CumQty = ((int)(_rand.NextDouble() * isord.OrderQty.Value)) / 100 * 100;
            isord.LeavesQty = isord.OrderQty.Value - isord.CumQty.Value;
            // The executing trader is one of "op1" through "op4".
            isord.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode).PartyID = "op" + _rand.Next(1, 5);
            // The transaction time falls 0 to 119 minutes in the past. The sending time is one
            // minute before it.
            isord.TransactTime = DateTime.Now.AddMinutes(-_rand.Next(0, 120));
            isord.SendingTime = isord.TransactTime.AddMinutes(-1);

            return isord;

        }


        /// <summary>
        /// Clones the order and gives a new execution report the clone's field set, so the copy is
        /// paired with its own report.
        /// </summary>
        private void NewIsOrderCopy(Order ord, out IExecutionReport rep, out Order ordCopy)
        {
            rep = this._fixFactory.NewExecutionReport();
            ordCopy = (Order)ord.Clone();
            rep.FieldSet = ordCopy.FieldSet;
        }

        private void txtTimerInterval_TextChanged(object sender, EventArgs e)
        {
            this.UpdateTimerInterval();
        }

        /// <summary>
        /// Non-numeric text leaves the timer as it is. A positive value, such as "500", restarts
        /// the timer at that interval and passes it to the server as the quote interval. Zero or a
        /// negative value leaves the timer stopped and sets the quote interval to 0.
        /// </summary>
        private void UpdateTimerInterval()
        {
            int interval;
            if (!Int32.TryParse(txtTimerInterval.Text, out interval))
                return;
            _timer.Stop();
            if (interval > 0)
            {
                _timer.Interval = interval;
                _timer.Start();
                this._server.QuoteTimerInterval = interval;
            }
            else this._server.QuoteTimerInterval = 0;
        }

        private void chkLoopbackSentMessages_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the checkbox into the server's LoopbackSentMessages flag on every change.
            this._server.LoopbackSentMessages = this.chkLoopbackSentMessages.Checked;
        }

        /// <summary>
        /// Returns the UTC clock when it is later than _createDateTime, without storing it.
        /// Otherwise the stored value advances by one millisecond and is returned: a stored
        /// 10:00:00.005 with the clock at 10:00:00.003 yields 10:00:00.006.
        /// </summary>
        private DateTime NewCreateDateTime()
        {
            DateTime now = DateTime.UtcNow;
            if (now > this._createDateTime)
                return now;
            this._createDateTime = this._createDateTime.AddMilliseconds(1);
            return this._createDateTime;
        }
    }
}
