namespace LorraLin.InterfaceServer.Dsa
{
    /// <summary>
    /// Tag numbers for one broker's algorithm parameters; they travel on the wire and must keep
    /// their values.
    /// </summary>
    public enum EvvifenDsaFieldTag
    {
        /// <summary>
        /// Order work start time hours
        /// </summary>
        StartHour = 11100,

        /// <summary>
        /// Order work start time Minutes
        /// </summary>
        StartMin = 11101,

        /// <summary>
        /// Order work end time hours
        /// </summary>
        EndHour = 11102,

        /// <summary>
        /// Order work end time Minutes
        /// </summary>
        EndMin = 11103,

        /// <summary>
        /// Price limit fix tag
        /// </summary>
        PriceLimit = 11111,

        /// <summary>
        /// Market volume percentage
        /// </summary>
        Participation = 11112,

        /// <summary>
        /// If set, defines the minimum price difference to place the best offer, in multiples of tick size
        /// </summary>
        DiffPrice = 11113,

        /// <summary>
        /// Speed of execution. Allow execution at the same time of the day - 120, 240 or 360 minutes
        /// </summary>
        ExecutionInterval = 11116,

        /// <summary>
        /// Flag to indicate if it is possible to participate with own volume - Boolean - Default = false
        /// </summary>
        ParticipateOwnVolume = 11120,

        /// <summary>
        /// Flag to indicate if trades between contra-parts from the same broker account must be consider as valid trades volume - Boolean - Default = false
        /// </summary>
        ConsiderCrossOrders = 11122,

        /// <summary>
        /// Flag to indicate if it is possible to execute part of the order quantity in the market when the price is behind limit
        /// </summary>
        AcumulateOutPriceLimit = 11123,

        /// <summary>
        /// "Volume adjustment" - if set to No, it does not allow buy/sell quantities higher than market volume
        /// </summary>
        LimitByVolume = 11124,

        /// <summary>
        /// Indicates the average time that should be used by algorithm to calculate the execution curve
        /// </summary>
        CurveAverageTime = 11125,

        /// <summary>
        /// must specify the maximum clip size
        /// </summary>
        MaxClipSize = 11204,

        /// <summary>
        /// must specify the minimum clip size
        /// </summary>
        MinClipSize = 11205,

        /// <summary>
        /// let the system how many contracts can be fully executed before be aggressive
        /// </summary>
        RestingQuantity = 11208,

        /// <summary>
        /// specifies the basket on which to execute a hedge - NASDAQ,BTC,TCB, FUN ...etc
        /// </summary>
        TargetStrategy = 11300,

        /// <summary>
        /// Broker's code to which hedge must be executed
        /// </summary>
        BrokerID = 11301,
    }
}
