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
    }
}
