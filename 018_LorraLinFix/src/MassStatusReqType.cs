namespace LorraLin.Fix
{
    /// <summary>
    /// Type of orders to return in an order mass status request
    /// </summary>
    public enum MassStatusReqType : int
    {
        /// <summary>
        /// 0 stands for Undefined here, unlike the byte enums that use 255.
        /// </summary>
        Undefined = 0,
        OrdersForSecurity = 1,
        OrdersForUnderlying = 2,
        OrdersForProduct = 3,
        OrdersForCFICode = 4,
        OrdersForSecurityType = 5,
        OrdersForTradingSession = 6,
        AllOrders = 7,
        OrdersForPartyID = 8,
        OrdersForAccount = 9,
        OrdersForOrderID = 10,
    }
}
