namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// What the interface keeps on a StockInfo (StockInfo.UserData): whether it came from the
    /// local symbol cache file rather than from the server.
    /// </summary>
    internal class StockInfoUserData
    {
        public bool ReadFromLocalFile;
    }
}
