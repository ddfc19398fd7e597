namespace WELTERIX.Common.DBUtil
{
    public delegate void DBStatusEventHandler(object sender, DBStatusEventArgs e);

    /// <summary>
    /// Whether the database answers (On) or not (Off).
    /// </summary>
    public enum DBStatus
    {
        On,
        Off
    }

    /// <summary>
    /// The databases whose connection strings Settings holds; TransactionFactoryMapper picks one.
    /// </summary>
    public enum DataBase
    {
        BIFixDB,
        OMS,
        QuotesDB,
        MultiDB,
        OMSOnOff
    }
}
