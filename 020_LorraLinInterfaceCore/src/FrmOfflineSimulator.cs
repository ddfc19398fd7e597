/*
 * A Windows Forms window that stands in for a server while the client runs offline. It takes the
 * simulated server from the registry, or starts one when none is there. SimulateLogin builds a
 * logon reply from the chosen modules and protocol version, then passes it through Receive. After
 * that come the licensing notices, module statuses, connection notices and up-to-date notices,
 * with securities and the timer set up last. Fields keep the login choices, ID counters and
 * prepared orders for the form's other methods. PreInitOmsSim builds the FIX 4.4 factory and four
 * BI orders with generated order IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Timers;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Orders;
using LorraLin.Logging;
using Order = LorraLin.InterfaceServer.Core.Order;

namespace LorraLin.Interface.Core
{
    public partial class FrmOfflineSimulator : Form
    {
        /// <summary>
        /// Robot names kept as constants.
        /// </summary>
        private const string ROBOT_NAME0 = "R1";
        private const string ROBOT_NAME1 = "R2";
        Random _rand = new Random();
        private FixFactory_44 _fixFactory;
        private FixClient _fixClient;
        private int _iteration;
        /// <summary>
        /// -1 means the default protocol version, EFMsgs.Version.Number. SimulateLogin stores the
        /// requested version here, so the field stays -1 when the default was asked for.
        /// </summary>
        private int _protocolVersion = -1;
        private bool _securitiesInitialized;
        private bool _userLicenseSimulation;

        bool _robotActive;
        bool _feederActive;
        bool _omsActive;

        /// <summary>
        /// The server this window drives: either the registry's SimulatedServer or one the
        /// constructor activates.
        /// </summary>
        SimulatedServer _server;

        VirtualOrder _vwapBmf;
        VirtualOrder _csnaUsimRatioSpread;
        VirtualOrder _valeDifSpread;
        VirtualOrder _di1DifSpread;
        VirtualOrder _petrValeMultileg;
        VirtualOrder _valeVWap;
        VirtualOrder _petr4MarketOnReserved;
        VirtualOrder _petr4DirectOrder;
        VirtualOrder _petrValeMultileg2;
        VirtualOrder _petrh51Spread;
        VirtualOrder _petrh28Spread;
        VirtualOrder _petrh30Spread;
        VirtualOrder _di1f17Sniper;
        VirtualOrder _di1f19RejectVo;
        VirtualOrder _cancelledVo;

        VirtualExecReport _di1DifSpreadVe;
        VirtualExecReport _valeDifSpreadVe;

        RealOrder _valeVWapLastRo;
        RealOrder _partialAndReplacedRealOrder;

        RealOrder _petrRealOrder;
        RealOrder _petr4MultiLegRealOrder;
        RealOrder _startSniperRo;
        RealExecReport _cancelledVoRe;

        StockInfo _rollSecurity0;
        StockInfo _rollSecurity1;

        Order _petr4BiOrder;
        Order _petr3BiOrder;
        Order _mgluBiOrder;
        Order _petr4BiOrderSell;
        Order _vale3BiOrder;
        Order _bbdc4BiOrder;
        Order _alll11BiOrder;

        Order _vale5AppOrder;

        /// <summary>
        /// Fixed prices per symbol. Symbol has no type given, so DataTable stores it as string;
        /// Bid, Ask and Trade are doubles.
        /// </summary>
        private DataTable _fixedPrices;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so timer_Tick does not run
        /// on the window's thread. The constructor attaches the handler but does not start the
        /// timer.
        /// </summary>
        private System.Timers.Timer _timer;
        private BoolLock _selfUpdate = new BoolLock();
        private DateTime _createDateTime = DateTime.UtcNow;
        private IWriteableRegistry _context;

        private long _lastVoId;
        private long _lastPreviewVoId;
        private int _lastOrderId;
        private int _lastCrossId;
        /// <summary>
        /// Static, so this counter is shared by every simulator window in the process, unlike the
        /// instance counters above it.
        /// </summary>
        private static long _lastExecId;
        private bool _robotSim;
        /// <summary>
        /// Keyed by module, so it holds at most one status message per SystemModule. SimulateLogin
        /// replays these after its own robot statuses.
        /// </summary>
        private Dictionary<SystemModule, EFSystemStatusMsg> _statusMsgs = new Dictionary<SystemModule, EFSystemStatusMsg>();

        private IContainer components;
        private Label label4;
        private TextBox txtTimerInterval;
        private CheckBox chkLoopbackSentMessages;
        private Label label1;
        private NumericUpDown nudBvspTimeShift;
        private Label label2;
        private NumericUpDown nudBmfTimeShift;
        private Label label3;
        private DateTimePicker dtpToday;
        private DataGridView dtgPrices;
        private DataGridViewTextBoxColumn colSymbol;
        private DataGridViewTextBoxColumn colBid;
        private DataGridViewTextBoxColumn colAsk;
        private DataGridViewTextBoxColumn colTrade;
        private Label label12;
        private RadioButton rbtStatusOk;
        private RadioButton rbtStatusError;
        private RadioButton rbtStatusUpdating;
        private ComboBox cmbStatusModule;
        private Label label5;
        private TextBox txtStatusDescription;
        private Label label6;
        private CheckBox chkLoopbackDelay;
        private CheckBox chkIsRestricted;
        private Button btnCreatePreviewVo;
        private CheckBox chkShortlegOrders;
        private CheckBox chkSendErrorRobotOrder;
        private CheckBox chkSendCreatedRo;
        private Button btnCreateBiOrder;

        /// <summary>
        /// The registry's IServer is used only if it is a SimulatedServer. Any other server, or
        /// none, makes the constructor activate a simulated server through
        /// ClientManager.RobotClient.
        /// </summary>
        public FrmOfflineSimulator(IWriteableRegistry context)
        {
            InitializeComponent();
            _context = context;

            var server = context.Get<IServer>() as SimulatedServer;

            if (server == null)
            {
                _server = ClientManager.RobotClient.ActivateSimulatedServer();
            }
            else
            {
                _server = server;
            }

            // The picker's date is the day SimulateLogin reports as the server's date.
            dtpToday.Value = DateTime.Today;

            _fixedPrices = new DataTable();
            _fixedPrices.Columns.Add("Symbol");
            _fixedPrices.Columns.Add("Bid", typeof(double));
            _fixedPrices.Columns.Add("Ask", typeof(double));
            _fixedPrices.Columns.Add("Trade", typeof(double));
            // The grid is not bound to the table (see LoadState): its price cells parse what is typed
            // into doubles themselves.
            colBid.CellTemplate.ValueType = colAsk.CellTemplate.ValueType = colTrade.CellTemplate.ValueType = typeof(double);

            // Interval and start are not set here.
            _timer = new System.Timers.Timer();
            _timer.Elapsed += new ElapsedEventHandler(timer_Tick);
        }

        /// <summary>
        /// Must be set before SimulateLogin is called for the licensing notices to be sent during
        /// the login.
        /// </summary>
        public bool UserLicenseSimulation { get { return _userLicenseSimulation; } set { _userLicenseSimulation = value; } }

        /// <summary>
        /// Each flag adds its module's subscribed message types. loginToOms also adds the BI and
        /// execution permissions. A protocolVersion of -1 selects the library's current version.
        /// The flags and version are stored in fields only after the reply and any licensing
        /// notices have been received.
        /// </summary>
        public void SimulateLogin(bool loginToRobot, bool loginToFeeder, bool loginToOms, int protocolVersion)
        {
            var sim = ((IRegistry)_context).Get<IServer>();
            EFFixReceiver msgReceiver = sim.MessageReceiver;
            string login = "offline";
            ClientManager.RobotClient.Login = login;

            // Trading hours are fixed times on the local date: BVSP 10:00 to 16:54, BMF 9:00 to
            // 17:54, end of day 19:26. ModuleConnectedTo names Robot and Feeder whatever flags
            // were passed.
            EFSystemLogonResponseMsg resp = new EFSystemLogonResponseMsg
            {
                StartOfTradingDay = DateTime.Now.Date.Add(new TimeSpan(10, 0, 0)),
                EffectiveEndOfTradingDay = DateTime.Now.Date.Add(new TimeSpan(16, 54, 0)),
                StartOfTradingDayBMF = DateTime.Now.Date.Add(new TimeSpan(9, 0, 0)),
                EffectiveEndOfTradingDayBMF = DateTime.Now.Date.Add(new TimeSpan(17, 54, 0)),
                EndOfTradingDay = DateTime.Now.Date.Add(new TimeSpan(19, 26, 0)),
                Accepted = true,
                UseFraction = true,
                ServerName = "Sim. Offline",
                SessionHash = "<SIM OFFLINE>",
                ServerDateTime = dtpToday.Value.Add(DateTime.UtcNow.TimeOfDay),
                ModuleConnectedTo = SystemModule.Robot | SystemModule.Feeder,
                BiUsersAndGroups = new List<string>(new string[] { "Master", "Trader", "Broker", "offline" }),

            };

            resp.TraderRobotUsers.AddRange(new string[] { "Master", "Trader", "Broker", "trader1", "trader2" });

            // History covers the five days before today, newest first.
            resp.HistoryDays.AddRange(new DateTime[] { DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-4), DateTime.Today.AddDays(-5) });

            resp.VersionNumber = protocolVersion == -1 ? EFMsgs.Version.Number : protocolVersion;

            if (loginToRobot)
            {
                resp.SubscribedMsgs.Add("EF10");
                resp.SubscribedMsgs.Add("EF12");
                resp.SubscribedMsgs.Add("EF11");
                resp.SubscribedMsgs.Add("EF13");
            }

            if (loginToFeeder)
            {
                resp.SubscribedMsgs.Add("EFmd");
                resp.SubscribedMsgs.Add("EF06");
            }

            if (loginToOms)
            {
                // "8" is the FIX message type for execution reports.
                resp.SubscribedMsgs.Add("8");
            }

            // Pairs of account name and account number. Names need not be unique: "Cliente 4"
            // appears with two numbers.
            var bvspAccounts = new List<KeyValuePair<string, string>>();

            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente C", "1"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente V", "2"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente 1", "1234"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente 2", "1235"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente 3", "1236"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente 4", "1237"));
            bvspAccounts.Add(new KeyValuePair<string, string>("Cliente 4", "1230"));

            // Adds fifty numbered accounts. With i = 0 the pair is "Cliente 8" / "1241"; with i =
            // 49 it is "Cliente 57" / "1290". The list ends with 59 entries.
            for (int i = 0; i < 50; i++)
            {
                bvspAccounts.Add(new KeyValuePair<string, string>("Cliente " + (i + 8), (1241 + i).ToString()));
            }

            bvspAccounts.Add(new KeyValuePair<string, string>("Sample Fund", "3710005"));
            bvspAccounts.Add(new KeyValuePair<string, string>("643074", "643074"));

            resp.BvspAccounts = bvspAccounts;
            resp.BvspAccountIds.AddRange(new[] { 1, 2, 3, 4 });

            // Both names and numbers can repeat here. "Cliente 12" has two numbers, and "2246"
            // belongs to both "Cliente X" and "Cliente 12".
            var bmfAccounts = new List<KeyValuePair<string, string>>();

            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente C", "11"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente V", "12"));

            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 1", "2234"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 2", "2235"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 3", "2236"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 5", "2238"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 9", "2242"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 10", "2243"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 11", "2244"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 12", "2245"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente X", "2246"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente Y", "2247"));
            bmfAccounts.Add(new KeyValuePair<string, string>("Cliente 12", "2246"));


            resp.BmfAccounts = bmfAccounts;


            bmfAccounts.Add(new KeyValuePair<string, string>("Sample Fund", "300051"));
            resp.BmfAccountIds.AddRange(new[] { 5, 6, 7, 8 });

            // Starts from the full permission set, then adds the FIX VWAP, TWAP,
            // VolumeParticipation and ExpDI1 strategies. It removes the LinearGradient level
            // limits, OnSchedule.AtMarket and several MultiLeg spread kinds.
            resp.Permissions = RobotPermissions.AllPermissions;

            resp.Permissions.Add("Robot.Strategy.Fix.VWAP");
            resp.Permissions.Add("Robot.Strategy.Fix.TWAP");
            resp.Permissions.Add("Robot.Strategy.Fix.VolumeParticipation");
            resp.Permissions.Add("Robot.Strategy.Spread.Multileg.ExpDI1");

            resp.Permissions.Remove("Robot.Strategy.LinearGradient.MaxLevelQty.1");
            resp.Permissions.Remove("Robot.Strategy.LinearGradient.MaxLevelQty.5");
            resp.Permissions.Remove("Robot.Strategy.LinearGradient.MaxNumLevels.1");
            resp.Permissions.Remove("Robot.Strategy.LinearGradient.MaxNumLevels.5");

            resp.Permissions.Remove("Robot.Strategy.OnSchedule.AtMarket");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.Dif");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.Vol");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.ManualDif");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.CashDif");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.CashRatio");
            resp.Permissions.Remove("Robot.Strategy.Spread.MultiLeg.FraDif");

            if (loginToOms)
            {
                resp.Permissions.Add("Interface.BI.Enabled");
                resp.Permissions.Add("Interface.Execution.Enabled");
                resp.Permissions.Add("Interface.BI.Robot.AssignMultileg");
            }

            // Quote permissions for both exchanges follow the feeder login flag, and the OMS one
            // (its script asks for feed updates).
            if (loginToFeeder || loginToOms)
            {
                resp.Permissions.Add("Interface.Quotes.Book.BVSP");
                resp.Permissions.Add("Interface.Quotes.Book.BMF");
                resp.Permissions.Add("Interface.Quotes.Prices.BVSP");
                resp.Permissions.Add("Interface.Quotes.Prices.BMF");
            }

            // After the module-specific additions, push-mandatory and placing orders for other
            // users are removed.
            resp.Permissions.Remove("Robot.Push.PushMandatory");
            resp.Permissions.Remove("Robot.Order.PlaceForOtherUsers");
            resp.Permissions.Remove("Robot.Order.PlaceForOtherUsersInGroup");

            resp.Permissions.Add("Robot.Exchange.XBSP");
            resp.Permissions.Add("Robot.Exchange.XBMF");

            resp.Permissions.Remove("Robot.Strategy.FractionaryArbitrage");

            // The logon reply is received before any licensing notice or module status message
            // below, off this thread as a server's is: the connected handlers then post to the
            // window and run after the reply's permissions are set.
            System.Threading.Tasks.Task.Run(() => Receive(resp)).Wait();

            // These are assigned and received only inside the licensing branch.
            EFNotifyMsg notifyMsg;
            EFNotifyMsg notifyMsg2;
            EFNotifyMsg notifyMsg3;

            // Sent only when UserLicenseSimulation is set. The order is the licensing warning
            // first, then the selected package "F1", then the package definitions and the month's
            // counts. An order past F1's limits is refused (block).
            if (UserLicenseSimulation)
            {
                notifyMsg = new EFNotifyMsg(NotifyCodes.Warning_LicensingOrange, EFFixClient.FilterXmlToSerialize(
                                                                                     "<User login=\"demotrader\">" +
                                                                                     Environment.NewLine +
                                                                                     "<Package acceptedOnDate=\"14-07-2014\" acceptedOnMethod=\"User clicked 'accept' on displayed dialog\" blockMethod=\"block\">F1</Package>" +
                                                                                     Environment.NewLine + "</User>"));
                Receive(notifyMsg);

                notifyMsg2 = new EFNotifyMsg(NotifyCodes.Warning_LicensingSelected, "F1");
                Receive(notifyMsg2);

                notifyMsg3 = new EFNotifyMsg(NotifyCodes.Warning_LicensingPackageTypes, EFFixClient.FilterXmlToSerialize(
                                                                                            "<Packages>" +
                                                                                            Environment.NewLine +
                                                                                            "<Package id=\"F1\" serial=\"1\"><Name>Faixa 1</Name><MonthlyPrice>R$ 499,99</MonthlyPrice><Limits><Strategies><Spreads childOf=\"All\"><ActiveLegs>8</ActiveLegs><ActiveOrSuspendedLegs>13</ActiveOrSuspendedLegs></Spreads><Directional childOf=\"All\"><Active>8</Active><ActiveOrSuspended>20</ActiveOrSuspended></Directional><MarketOnReserved childOf=\"Directional\"><Active>5</Active></MarketOnReserved><CashCarry childOf=\"All\"><Active>0</Active></CashCarry><All><Placed period=\"day\">290</Placed><Placed period=\"month\">540</Placed></All><VWAP childOf=\"Directional\"></VWAP><VWAP2 childOf=\"Directional\"></VWAP2><VWAP3 childOf=\"Directional\"></VWAP3><VWAP3 childOf=\"Directional\"></VWAP3><TWAP childOf=\"Directional\"></TWAP><BestPrice childOf=\"Directional\"></BestPrice><ParticipateOption childOf=\"Directional\"></ParticipateOption><SpreadMaker  childOf=\"Spreads\"></SpreadMaker><IntradayAvg childOf=\"Spreads\"></IntradayAvg><Iceberg childOf=\"Directional\"></Iceberg><BestOffer childOf=\"Directional\"></BestOffer><BestOfferSniper childOf=\"Directional\"></BestOfferSniper><Sniper childOf=\"Directional\"></Sniper><StopLossStartGain childOf=\"Directional\"></StopLossStartGain><SpreadMaker childOf=\"Spreads\"></SpreadMaker><SpreadMultiLeg childOf=\"Spreads\"></SpreadMultiLeg></Strategies></Limits><Role><ChangeUserToRoleIfAssignedToPackage><DbId>7</DbId><Name>Broker</Name></ChangeUserToRoleIfAssignedToPackage><ChangeUserToPackageIfAssignedToRole><DbId>7</DbId><Name>Broker</Name></ChangeUserToPackageIfAssignedToRole></Role></Package>" +
                                                                                            Environment.NewLine +
                                                                                            Environment.NewLine +
                                                                                            "<Package id=\"F2\" serial=\"2\"><Name>Faixa 2</Name><MonthlyPrice>R$ 999,99</MonthlyPrice><Limits><Strategies><Spreads><ActiveLegs>13</ActiveLegs><ActiveOrSuspendedLegs>13</ActiveOrSuspendedLegs></Spreads><Directional><Active>13</Active><ActiveOrSuspended>31</ActiveOrSuspended></Directional><MarketOnReserved><Active>50</Active></MarketOnReserved><CashCarry><Active>0</Active></CashCarry><All><Placed period=\"day\">50</Placed><Placed period=\"month\">500</Placed></All></Strategies></Limits><Role><ChangeUserToRoleIfAssignedToPackage><DbId>8</DbId><Name>Trader</Name></ChangeUserToRoleIfAssignedToPackage><ChangeUserToPackageIfAssignedToRole><DbId>7</DbId><Name>Broker</Name></ChangeUserToPackageIfAssignedToRole></Role></Package></Packages>"));
                Receive(notifyMsg3);

                // Usage is sent as "strategy:count" pairs separated by semicolons.
                // MarketOnReserved is listed twice.
                var notifyMsg4 = new EFNotifyMsg(NotifyCodes.Warning_LicensingSubscribedUsage, "VWAP:52;TWAP:50;MarketOnReserved:51;MarketOnReserved:51;BestOffer:40");
                Receive(notifyMsg4);
            }

            // Only robotStatus is received. The same object is changed and received four times:
            // Connecting, Connecting, Updating, Connecting. Its times are 2 hours, 1.8 hours, 13
            // minutes and 12 hours before now, so the last one is not the latest in time.
            EFSystemStatusMsg robotStatus = new EFSystemStatusMsg(ModuleState.Connecting, SystemModule.Robot, "R155");
            EFSystemStatusMsg feederStatus = new EFSystemStatusMsg(ModuleState.Connecting, SystemModule.Feeder, "R155");

            robotStatus.StatusTime = DateTime.Now.AddHours(-2);
            Receive(robotStatus);

            robotStatus.Status = ModuleState.Connecting;
            robotStatus.StatusTime = DateTime.Now.AddHours(-1.8);
            Receive(robotStatus);

            _robotActive = loginToRobot;
            _feederActive = loginToFeeder;
            _omsActive = loginToOms;
            _protocolVersion = protocolVersion;

            robotStatus.Status = ModuleState.Updating;
            robotStatus.StatusTime = DateTime.Now.AddMinutes(-13);
            Receive(robotStatus);

            robotStatus.Status = ModuleState.Connecting;
            robotStatus.StatusTime = DateTime.Now.AddHours(-12);
            Receive(robotStatus);

            // Sends nothing when no status has been stored.
            foreach (var statusMsg in _statusMsgs.Values)
            {
                Receive(statusMsg);
            }

            Receive(new EFNotifyMsg(NotifyCodes.Trading_ClientConnected, "0907"));

            // Then, as a server's data follows its logon, the simulator's securities, the notices that
            // the robot orders and their sent orders are up to date (it holds none at the logon) and
            // its timer (module statuses, strategy values and quotes).
            if (!_securitiesInitialized) InitSecurities();
            Receive(new EFNotifyMsg(NotifyCodes.VirtualOrders_UpToDate));
            Receive(new EFNotifyMsg(NotifyCodes.RobotSentOrders_UpToDate));
            UpdateTimerInterval();
        }

        /// <summary>
        /// Round-robin over the order's symbols, one random real order per leg index until
        /// numOrders are sent. With two symbols and numOrders = 5, legs 0, 1, 0, 1, 0 each get one
        /// order. A count of zero or less still sends one order for leg 0, because the check comes
        /// after the send.
        /// </summary>
        private void SendRandomRos(VirtualOrder vo, int numOrders)
        {
            while (true)
            {
                // The leg index restarts at 0 on each pass of the outer loop.
                for (int i = 0; i < vo.Symbols.Count; i++)
                {
                    SendRandomRo(vo, i);
                    numOrders--;
                    if (numOrders <= 0)
                    {
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// The FIX 4.4 factory is created and initialised before the orders are built. Each order's
        /// OrderID comes from SimulatedInterfaceBroker.GenerateOrderID. Each call overwrites the
        /// report out value, which is then not used.
        /// </summary>
        public void PreInitOmsSim()
        {
            _fixFactory = new FixFactory_44();
            _fixFactory.Init();

            IExecutionReport report;
            // Two PETR4 orders are prepared, _petr4BiOrder and _petr4BiOrderSell, alongside the
            // PETR3 and MGLU ones.
            _petr4BiOrder = NewIsOrder(out report);
            _petr4BiOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
            _petr3BiOrder = NewIsOrder(out report);
            _petr3BiOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
            _mgluBiOrder = NewIsOrder(out report);
            _mgluBiOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
            _petr4BiOrderSell = NewIsOrder(out report);
            _petr4BiOrderSell.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
        }

    }
}
