/*
 * Injects simulated order traffic into the server's message receiver as if it had arrived from
 * outside, and keeps a grid of forced prices in step with the simulated server and the user
 * config. Virtual orders, real orders and their execution reports are wrapped in EF messages,
 * turned into text and passed to ForceProcessMessage under the robot client. FIX messages are
 * encoded by _fixClient and raw strings are passed with no client. The fixed-price grid is filled
 * from config when the form is shown. Each edit reads the grid back into _fixedPrices, pushes the
 * prices to _server and writes them back to config.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Config;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
    public partial class FrmOfflineSimulator : Form {

        #region Methods

        /// <summary>
        /// Sends a virtual order, then optionally fabricates one virtual execution report per leg.
        /// When numRos is non-zero, each leg also gets numRos real orders, each followed by a real
        /// execution report. Missing robot ID and timestamps are filled first, so the reports copy
        /// complete values.
        /// </summary>
        void Receive(VirtualOrder vo, bool sendRandomVes, int numRos) {
            if (vo.RobotID == null) {
                vo.RobotID = ROBOT_NAME0;
            }
            if (vo.CreateDateTime == DateTime.MinValue) {
                vo.CreateDateTime = NewCreateDateTime();
            }
            if (vo.ChangeDateTime == DateTime.MinValue) {
                vo.ChangeDateTime = Utils.CreateTodayDateTime(vo.CreateDateTime);
            }
            // The order goes out before any of its reports, so the receiver already knows the
            // order when they arrive.
            Receive(new EFVirtualOrderMsg(vo));
            if (sendRandomVes) {
                // One ratio is drawn per call and shared by all legs, so every leg confirms the
                // same fraction of its quantity.
                var ratio = _rand.NextDouble();
                for (int i = 0; i < vo.Symbols.Count; i++) {

                    var price = DataManager.GetClosePrice(vo.Symbols[i]);

                    var info = DataManager.GetInfoOrDefault(vo.Symbols[i]);
                    var ve = new VirtualExecReport();
                    ve.VirtualOrderID = vo.VirtualOrderID;
                    ve.Symbol = vo.Symbols[i];
                    ve.RobotID = vo.RobotID;
                    ve.Status = vo.Status;
                    ve.OrderID = vo.OrderID;
                    // For the listed strategies every leg carries its own SymbolIndex. For other
                    // strategies SymbolIndex is set only when a leg repeats the previous symbol,
                    // and an error is logged naming the strategy.
                    switch (vo.TargetStrategy) {
                        case StrategyAlgorithm.SignalBBasis:
                        case StrategyAlgorithm.INAV:
                        case StrategyAlgorithm.LeadLag:
                        case StrategyAlgorithm.LowLiquidity:
                            ve.SymbolIndex = i;
                            break;
                        default:
                            if (i != 0 && vo.Symbols[i] == vo.Symbols[i - 1]) {
                                Log.Error("Add Strategy '{0}' to artificial VE generator on FrmOfflineSimulator", vo.TargetStrategy);
                                ve.SymbolIndex = i;
                            }
                            break;

                    }
                    // The sending time falls up to 10 s in the past. The TR hop is stamped up to
                    // 500 ms before that.
                    ve.SendingTime = DateTime.Now.AddSeconds(-_rand.NextDouble() * 10);
                    ve.Hops.Add(new Hop("TR", ve.SendingTime.AddMilliseconds(-_rand.NextDouble() * 500)));
                    if (vo.OrderQtys.Count > i) {
                        ve.OrderQty = vo.OrderQtys[i];
                    } else {
                        // Legs without a quantity get a random multiple of 100 from 0 to 900, so 0
                        // is possible.
                        ve.OrderQty = (_rand.Next(10) * 100);
                    }
                    // The confirmed quantity is rounded down to whole hundreds. For example,
                    // OrderQty 2000 with ratio 0.37 gives 20 * 0.37 = 7.4, truncated to 7, so 700.
                    ve.ConfAccumQty = ((int)(ve.OrderQty / 100 * ratio)) * 100;
                    OrderSide os = 0;
                    // Legs without an explicit side alternate: even legs Sell, odd legs Buy.
                    if (i < vo.OrderSides.Count) {
                        os = vo.OrderSides[i];
                    } else {
                        if (i % 2 == 0) {
                            os = OrderSide.Sell;
                        } else {
                            os = OrderSide.Buy;
                        }
                    }
                    ve.OrderSide = os;
                    // Each tolerance block is filled only when the order's value differs from 0, 1
                    // or 0.5. Used, exec and market get +1, +2 and +3 so the three values can be
                    // told apart.
                    if (vo.DifferenceTol != 0) {
                        ve.UsedDif = (float)(vo.DifferenceTol + 1);
                        ve.ExecDif = vo.DifferenceTol + 2;
                        ve.MarketDif = vo.DifferenceTol + 3;
                    }
                    if (vo.DivisionTol != 1) {
                        ve.UsedRatio = (float)(vo.DivisionTol + 1);
                        ve.ExecRatio = (float)(vo.DivisionTol + 2);
                        ve.MarketRatio = (float)(vo.DivisionTol + 3);
                    }
                    if (vo.SigmaTol != 0.5f) {
                        ve.UsedSigma = (float)(vo.SigmaTol + 1);
                        ve.ExecSigma = (float)(vo.SigmaTol + 2);
                        ve.MarketSigma = (float)(vo.SigmaTol + 3);
                    }
                    Receive(ve);
                    if (numRos != 0) {
                        // The confirmed quantity is split evenly across the real orders. Each
                        // order then adds 0 to 7 round lots, so its quantity is never below the
                        // filled share.
                        var qty = ve.ConfAccumQty / numRos;
                        for (int k = 0; k < numRos; k++) {
                            var add = _rand.Next(8) * info.RoundLot;
                            var ro = NewRo(vo, i);
                            ro.OrderQty = qty + add;
                            ro.OrderSide = os;
                            // The limit price is drawn within ±3 of the symbol's close price, and
                            // the exec report fills at exactly that price.
                            ro.PriceLimit = (float)(price + _rand.NextDouble() * 6 - 3);
                            var re = NewRe(ro);
                            re.CumQty = qty;
                            re.AvgPrice = ro.PriceLimit;
                            // false stops Receive(RealOrder, bool) from inventing its own report,
                            // so only the prepared re follows the order.
                            Receive(ro, false);
                            Receive(re);
                        }
                    }

                }

            }

        }

        /// <summary>
        /// Shorthand for sending a virtual order with no fabricated reports.
        /// </summary>
        void Receive(VirtualOrder vo) {
            this.Receive(vo, false);
        }

        /// <summary>
        /// Shorthand with no real orders generated.
        /// </summary>
        void Receive(VirtualOrder vo, bool sendRandomVes) {
            this.Receive(vo, sendRandomVes, 0);
        }



        void Receive(VirtualExecReport ve) {
            this.Receive(new EFVirtualExecReportMsg(ve));
        }

        /// <summary>
        /// Sends a real order and, if asked, a random execution report whose cumulative quantity
        /// never goes below what the stored order already shows.
        /// </summary>
        void Receive(RealOrder ro, bool sendRandomRes) {
            this.Receive(new EFRealOrderMsg(ro));
            if (sendRandomRes) {
                var re = new RealExecReport();
                re.RealOrderID = ro.RealOrderID;
                re.RobotID = ro.RobotID;
                re.VirtualOrderID = ro.VirtualOrderID;
                re.OmsSpan = TimeSpan.FromSeconds(_rand.NextDouble() * 2);
                re.OmsSpan2 = TimeSpan.FromSeconds(_rand.NextDouble() * 2);
                re.OrderStatus = ro.OrderStatus;
                int lastCumQty = 0;
                var existing = DataManager.RealOrders.Get(ro.RealOrderID);
                if (existing != null) {
                    if (existing.CumQty != null) {
                        // Nothing more is reported once the stored cumulative quantity already
                        // covers the order quantity; the .00001 absorbs floating-point error.
                        if (existing.CumQty.Value + .00001 > ro.OrderQty) {
                            return;
                        }

                        // The stored cumulative quantity is rounded to the nearest whole number.
                        lastCumQty = (int)(existing.CumQty.Value + .5);
                    }
                }
                // Draws a new cumulative quantity between the last one and the order quantity,
                // rounded to hundreds. For example, last 300, OrderQty 1000, draw 0.6: 300 + 420 =
                // 720, so 7.2 rounds to 7, giving 700.
                re.CumQty = Math.Round((lastCumQty + _rand.NextDouble() * (ro.OrderQty - lastCumQty)) / 100) * 100;
                this.Receive(re);
            }
        }

        void Receive(RealOrder ro) {
            this.Receive(new EFRealOrderMsg(ro));
        }

        void Receive(RealExecReport re) {

            this.Receive(new EFRealExecReportMsg(re));

        }

        /// <summary>
        /// The order is always sent before its report.
        /// </summary>
        void Receive(RealOrder ro, RealExecReport re) {
            this.Receive(ro, false);
            this.Receive(re);
        }

        /// <summary>
        /// Takes fresh IDs from the simulated server and links the report to the order's ID before
        /// sending both. The cast requires the registered IServer to be a SimulatedServer.
        /// </summary>
        void GenerateIdsAndReceive(RealOrder ro, RealExecReport re) {
            var server = (SimulatedServer)_context.Get<IServer>();
            ro.RealOrderID = server.NewRealOrderId();
            re.RealOrderID = ro.RealOrderID;
            re.OrderID = server.NewOrderId();
            this.Receive(ro, re);
        }

        /// <summary>
        /// EF messages are processed as if sent by the robot client's EfFixClient connection.
        /// </summary>
        void Receive(EFMsg msg) {
            var server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;
            string msgString = msg.ToString();
            receiver.ForceProcessMessage(ClientManager.RobotClient.EfFixClient, ref msgString);
        }

        void Receive(IMessage msg) {
            var server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;

            // An unset SendingTime (the default DateTime) is stamped with the current UTC time
            // before encoding.
            if (msg.SendingTime == new DateTime()) {
                msg.SendingTime = DateTime.UtcNow;
            }
            // The FIX message is encoded by _fixClient's encoder and then takes the raw-string
            // path, which uses no client.
            string msgString = _fixClient.Sender.Encoder.ToString(msg);
            this.Receive(ref msgString);
        }

        void Receive(string str) {
            this.Receive(ref str);
        }

        void Receive(ref string str) {

            // Text typed with '|' as the field separator is converted to SOH. This happens only
            // when a '|' appears within the first 16 characters, so a '|' that only appears later,
            // for example inside a text value, is left alone.
            int idx = str.IndexOf('|');
            if (idx != -1 && idx < 16) {
                str = str.Replace('|', '\x01');
            }

            var server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;
            receiver.ForceProcessMessage((EFFixClient)null, ref str);
        }

        /// <summary>
        /// Sends one real order for the given leg at the server's current trade price, with 1 to 14
        /// round lots. It then sends a matching report that fills a random share of it.
        /// </summary>
        void SendRandomRo(VirtualOrder vo, int leg) {
            var server = _context.Get<IServer>();
            EFFixReceiver receiver = server.MessageReceiver;


            var symbol = vo.Symbols[leg];

            var info = DataManager.GetInfoOrDefault(symbol);

            RealOrder realOrder = new RealOrder() {
                TimeinForce = TimeinForce.Day,
                PriceLimit = (float)_server.GetTradePrice(symbol).Value,
                VirtualOrderID = vo.VirtualOrderID,
                RealOrderID = _server.NewRealOrderId(),
                RobotID = vo.RobotID,
                OrderQty = _rand.Next(1, 15) * info.RoundLot,
                Symbol = symbol,
                SecurityID = vo.Symbols[leg],
                Exchange = IxnoZa.Structures.Exchange.Bovespa,
                ClientAccount = vo.ClientAccount,
                MaxShow = 300,
                TraderID = vo.TraderID,
                AccessorCode = vo.AccessorCode,
                OrderReason = OrderReason.User,
                TransactionTime = DateTime.Now.Date.AddHours(10 + _rand.NextDouble() * 8)
            };

            Receive(realOrder, false);


            RealExecReport expectedRes = new RealExecReport() {
                RobotID = vo.RobotID,
                RealOrderID = realOrder.RealOrderID,
                CumQty = (int)Math.Round(realOrder.OrderQty / info.RoundLot * _rand.NextDouble()) * info.RoundLot,
                OrderStatus = RealOrderStatus.New,
                TransactionTime = DateTime.Now.Date.AddHours(10 + _rand.NextDouble() * 8)
            };

            double? price = _server.GetTradePrice(symbol);
            if (price != null) {
                expectedRes.AvgPrice = price.Value;
                // The whole cumulative quantity is recorded as executed at the single trade price.
                expectedRes.ExecByPrices.Add(price.Value, (long)expectedRes.CumQty);
            }
            Receive(expectedRes);
        }


        /// <summary>
        /// Every finished cell edit re-applies all forced prices and saves them.
        /// </summary>
        private void dtgPrices_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            UpdateServerFromDtgFixedPrices();
            SaveState();
        }

        private void UpdateServerFromDtgFixedPrices() {
            // Forced prices are cleared first, so rows the user deleted stop forcing a price.
            _server.ClearForcedPrices();
            // The grid is not bound (see LoadState): its rows are read into _fixedPrices first.
            _fixedPrices.Rows.Clear();
            foreach (DataGridViewRow gridRow in dtgPrices.Rows) {
                if (!gridRow.IsNewRow) {
                    _fixedPrices.Rows.Add(gridRow.Cells[0].Value, gridRow.Cells[1].Value, gridRow.Cells[2].Value, gridRow.Cells[3].Value);
                }
            }
            foreach (DataRow row in _fixedPrices.Rows) {
                // A row with no symbol yet (prices typed first) forces no price.
                if (row["Symbol"] == DBNull.Value) {
                    continue;
                }
                string symbol = (string)row["Symbol"];
                double? bid = null;
                double? ask = null;
                double? trade = null;
                if (row["Bid"] != DBNull.Value) {
                    bid = (double)row["Bid"];
                }
                if (row["Ask"] != DBNull.Value) {
                    ask = (double)row["Ask"];
                }
                if (row["Trade"] != DBNull.Value) {
                    trade = (double)row["Trade"];
                }
                _server.SetFixedPrices(symbol, bid, ask, trade);
                // The strategy value for the symbol is recalculated right after its prices change.
                _server.SimulateStrategyValue(symbol, DateTime.Now);

                // A symbol unknown to DataManager gets a minimal StockInfo message carrying only
                // its symbol.
                if (DataManager.GetInfo(symbol) == null) {
                    IxnoZa.Structures.StockInfo info = new IxnoZa.Structures.StockInfo();
                    info.Symbol = symbol;
                    this.Receive(new EFSymbolInfoMsg(info));
                }
            }
        }

        /// <summary>
        /// Runs only when a user config exists. Each FixedPrice entry becomes a grid row, and an
        /// empty string means that price is not set.
        /// </summary>
        private void LoadState() {
            IConfig userConfig = Config.User.InternalConfig;
            if (userConfig == null) {
                return;
            }

            //Fixed Prices
            var fixReqConfigs = userConfig.BuildConfigsForKeysIn("//Configuration/Simulation/FixedPrices", true);
            if (fixReqConfigs != null) {
                // The rows are put in the grid here and read back into _fixedPrices on each edit, not
                // bound: under Mono a grid bound to the table throws (and aborts the program) when the
                // user types into its new row.
                foreach (LorraLin.Common.Config.IConfig reqCfg in fixReqConfigs) {
                    string symbol = reqCfg.GetString(null, "Symbol", null);
                    string bid = reqCfg.GetString(null, "Bid", "");
                    string ask = reqCfg.GetString(null, "Ask", "");
                    string trade = reqCfg.GetString(null, "Trade", "");
                    

                    var row = _fixedPrices.NewRow();
                    row["Symbol"] = symbol;
                    // Numbers are parsed with the invariant culture, matching how SaveState writes
                    // them.
                    row["Bid"] = bid != "" ? (object)double.Parse(bid, CultureInfo.InvariantCulture) : DBNull.Value;
                    row["Ask"] = ask != "" ? (object)double.Parse(ask, CultureInfo.InvariantCulture) : DBNull.Value;

                    row["Trade"] = trade != "" ? (object)double.Parse(trade, CultureInfo.InvariantCulture) : DBNull.Value;

                    dtgPrices.Rows.Add(row.ItemArray);
                }
            }

            // Runs even when there are no saved entries, so the server's forced prices always
            // match the grid.
            UpdateServerFromDtgFixedPrices();
        }

        /// <summary>
        /// The whole FixedPrices section is wiped and rebuilt with one FixedPrice node per row.
        /// Missing prices are written as empty strings, which LoadState reads back as unset.
        /// </summary>
        private void SaveState() {
            IConfig userConfig = Config.User.InternalConfig;
            if (userConfig == null) {
                return;
            }

            userConfig.ClearKey("//Configuration/Simulation/FixedPrices");

            foreach (DataRow row in _fixedPrices.Rows) {
                // A row with no symbol yet is not saved.
                if (row["Symbol"] == DBNull.Value) {
                    continue;
                }
                string symbol = (string)row["Symbol"];
                string bid = "";
                string ask = "";
                string trade = "";

                if (row["Bid"] != DBNull.Value) {
                    bid = ((double)row["Bid"]).ToString(CultureInfo.InvariantCulture);
                }
                if (row["Ask"] != DBNull.Value) {
                    ask = ((double)row["Ask"]).ToString(CultureInfo.InvariantCulture);
                }
                if (row["Trade"] != DBNull.Value) {
                    trade = ((double)row["Trade"]).ToString(CultureInfo.InvariantCulture);
                }



                var cfg = userConfig.BuildConfigForKey("//Configuration/Simulation/FixedPrices/FixedPrice", true, true, true);
                cfg.SetStrings(null, "Symbol", symbol, "Bid", bid, "Ask", ask, "Trade", trade);


            }
        }
        private void FrmOfflineSimulator_Load(object sender, EventArgs e) {
            FillCmbStatusModule();
        }

        /// <summary>
        /// State loads once the form is shown, after the Load handler has filled the status module
        /// combo.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            LoadState();
        }


        private void chkLoopbackDelay_CheckedChanged(object sender, EventArgs e) {
            _server.LoopbackDelay = chkLoopbackDelay.Checked;
        }

        private void chkIsRestricted_CheckedChanged(object sender, EventArgs e) {
            // The logon response's unrestricted flag is the inverse of the checkbox, and the user
            // config stores the checkbox value as is.
            ClientManager.RobotClient.LogonResp.IsUnrestricted = !chkIsRestricted.Checked;
            Config.User.IsRestricted = chkIsRestricted.Checked;
        }
        /// <summary>
        /// Copies the order and swaps its first two legs' symbols, quantities and work days. All
        /// three lists need at least two entries.
        /// </summary>
        private VirtualOrder Invert(VirtualOrder inVo) {
            var vo = new VirtualOrder(inVo);
            vo.Symbols[0] = inVo.Symbols[1];
            vo.Symbols[1] = inVo.Symbols[0];
            vo.OrderQtys[0] = inVo.OrderQtys[1];
            vo.OrderQtys[1] = inVo.OrderQtys[0];
            vo.WorkDays[0] = inVo.WorkDays[1];
            vo.WorkDays[1] = inVo.WorkDays[0];
            return vo;
        }

        private void SetSystemStatus(ModuleState state, SystemModule module, string name, string description) {
            var msg = new EFSystemStatusMsg(state, module, name, description);
            msg.StatusTime = DateTime.Now;
            // Statuses are keyed by module, so a newer status replaces the older one for the same
            // module.
            _statusMsgs[msg.Module] = msg;
        }

        private VirtualExecReport NewVe(VirtualOrder vo) {
            var ve = new VirtualExecReport();
            ve.VirtualOrderID = vo.VirtualOrderID;
            ve.RobotID = vo.RobotID;
            return ve;
        }

        /// <summary>
        /// Legs without an explicit side alternate: even legs Buy, odd legs Sell.
        /// </summary>
        private VirtualExecReport NewVe(VirtualOrder vo, int legIndex) {
            var ve = NewVe(vo);
            ve.Symbol = vo.Symbols[legIndex];
            if (legIndex < vo.OrderSides.Count) {
                ve.OrderSide = vo.OrderSides[legIndex];
            } else {
                if (legIndex % 2 == 0) {
                    ve.OrderSide = OrderSide.Buy;
                } else {
                    ve.OrderSide = OrderSide.Sell;
                }
            }
            return ve;
        }

        /// <summary>
        /// Builds a day order for one leg with a fresh ID from the simulated server. It uses the
        /// leg's own side when one is given, otherwise the order-level side.
        /// </summary>
        private RealOrder NewRo(VirtualOrder vo, int symbolIndex) {
            var server = (SimulatedServer)_context.Get<IServer>();
            var ro = new RealOrder();
            ro.TimeinForce = TimeinForce.Day;
            ro.SymbolIndex = symbolIndex;
            ro.Symbol = vo.Symbols[symbolIndex];
            ro.RealOrderID = server.NewRealOrderId();
            ro.VirtualOrderID = vo.VirtualOrderID;
            ro.RobotID = vo.RobotID;
            if (vo.OrderSides.Count > symbolIndex) {
                ro.OrderSide = vo.OrderSides[symbolIndex];
            } else {
                ro.OrderSide = vo.OrderSide;
            }
            return ro;
        }

        /// <summary>
        /// Each report gets a fresh order ID, and both OMS spans are random up to one second.
        /// </summary>
        private RealExecReport NewRe(RealOrder ro) {
            var server = (SimulatedServer)_context.Get<IServer>();
            var re = new RealExecReport();
            re.OrderID = server.NewOrderId();
            re.VirtualOrderID = ro.VirtualOrderID;
            re.RealOrderID = ro.RealOrderID;
            re.RobotID = ro.RobotID;
            re.OmsSpan = TimeSpan.FromSeconds(_rand.NextDouble());
            re.OmsSpan2 = TimeSpan.FromSeconds(_rand.NextDouble());

            return re;
        }
        private void btnCreatePreviewVo_Click(object sender, EventArgs e) {
            // Runs on the thread pool, so the Sleep calls in CreatePreviewVo do not block the UI
            // thread.
            ThreadPool.QueueUserWorkItem(CreatePreviewVo);
        }



        private void CreatePreviewVo(object data) {
            try {


                VirtualOrder vo = new VirtualOrder();
                // Preview orders take decreasing negative IDs, kept apart from the positive IDs
                // taken from _lastVoId.
                vo.VirtualOrderID = --_lastPreviewVoId;
                vo.Symbols.AddRange(new[] { "PETR4" });
                vo.OrderQtys.AddRange(new long[] { 2000 });
                vo.TargetStrategy = IxnoZa.Structures.StrategyAlgorithm.Price;
                vo.AuthText = "Preview order 1";

                vo.RobotID = "IS_3";

                this.Receive(vo, true);

                // The pause separates the messages in time.
                Thread.Sleep(1000);

                vo.AuthText = "Preview order 2";
                this.Receive(vo);

                Thread.Sleep(1000);

                // The third message replaces the preview: it keeps the old ID as
                // OrigVirtualOrderID and takes a new regular ID.
                vo.OrigVirtualOrderID = vo.VirtualOrderID;
                vo.VirtualOrderID = ++_lastVoId;
                vo.AuthText = "Preview was replaced";
                vo.RobotID = "R123";
                this.Receive(vo, true);
            } catch (Exception ex) {
                // Exceptions are caught and logged because an exception left unhandled on a
                // thread-pool thread would end the process.
                Log.Exception("Unexpected error", ex);
            }
        }

        private void dtpToday_ValueChanged(object sender, EventArgs e) {
            ResendSimulatedLogonResposne();
        }

        /// <summary>
        /// Does nothing while _protocolVersion is -1. Otherwise it repeats SimulateLogin with the
        /// stored robot, feeder and OMS flags after the date changes.
        /// </summary>
        private void ResendSimulatedLogonResposne() {
            if(_protocolVersion == -1) {
                return;
            }

            SimulateLogin(_robotActive, _feederActive, _omsActive, _protocolVersion);
        }

        private void btnCreateBiOrder_Click(object sender, EventArgs e) {

            IExecutionReport report;

            var order = NewIsOrder(out report);

            // The order is stored in _petr4BiOrder before its fields are filled and it is sent.
            _petr4BiOrder = order;

            order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
            order.OrdStatus = OrdStatus.New;
            order.ReportType = ReportType.Ack;
            order.OrdType = OrdType.Limit;
            order.Side = Side.Buy;
            order.Symbol = "PETR4";
            order.ExecInsts = new ExecInst[] { ExecInst.ExecuteCompleteAndOrKill, ExecInst.SIInitiatedOrder };
            order.Text = "Executar Tudo!!";

            // The investor party is fetched or created on the order, then given the ID Master.
            IParty party = order.GetOrCreateParty(PartyRole.InvestorID, PartyIDSource.Proprietary);
            party.PartyID = "Master";
            order.Account = "1234";

            order.AccountID = 1;
            this.Receive(order);
        }

        #endregion
        /// <summary>
        /// Disposes the components container only when called from Dispose(), not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
