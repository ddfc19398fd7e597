namespace IxnoZa.Structures
{
    /// <summary>
    /// Members after the first count up from 1, so WebBroker is 19; inserting a member shifts every
    /// later value.
    /// </summary>
    public enum SystemModule : byte
    {
        BVSPMarketData = 1,
        LiveFeederBVSP,
        TraderRobotBVSP,
        OrderManager,
        OrderManagementSystem,
        TraderInterface,
        LiveFeederBMF,
        BMFMarketData,
        TraderRobotBMF,
        IS,
        Unknown,
        FastFeeder,
        UMDF,
        TraderStatistics,
        RiskAuthorizer,
        DsaClient,
        PushClient,
        Dropcopy,
        WebBroker,
        Trading,
        BMF,
        /// <summary>
        /// The module a client reports itself as, and the gateway and feed whose status carries
        /// the tick used for latency.
        /// </summary>
        Software,
        Gateway,
        Feed,
        // Names 020 (LorraLin.Interface.Core) uses.
        Bmf = BMF,
        BmfRobot = TraderRobotBMF,
        BolsaIs = 25,
        Bovespa = 26,
        DataFeedSource = 27,
        Date22 = 28,
        Date29 = 29,
        Date31 = 30,
        FeedSource = 31,
        // Robot | Feeder stands for the robot and feeder pair: each takes a bit of its own, so the pair
        // names no other module.
        Feeder = 128,
        FeederBmf = LiveFeederBMF,
        FeederBvsp = LiveFeederBVSP,
        FixBmf = 32,
        FixBvsp = 33,
        GsxMessageBroker = 34,
        Integrador = 35,
        IntegradorTel = 36,
        Interface = TraderInterface,
        InterfaceServer = IS,
        KiwoomMessageBroker = 37,
        LiveChannel = 38,
        ModuleAuthorizer = 39,
        Oms = OrderManagementSystem,
        Release = 40,
        Robot = 64,
        RobotBvsp = TraderRobotBVSP,
        RobotServer = 41,
        Todos = 42,
        UMDFs = 43,
        strp = 44,
        IB = 45,
        Sys_OE_IN = 46,
        Sys_UMDS = 47,
    }
}
