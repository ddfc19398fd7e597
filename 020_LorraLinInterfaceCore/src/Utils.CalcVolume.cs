using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    internal static partial class Utils
    {
        /// <summary>
        /// Cash volume of a quantity at a price: price x quantity x the symbol's contract multiplier
        /// (1 when the symbol is unknown).
        /// </summary>
        public static double CalcVolume(StockInfo info, double price, double qty)
        {
            return price * qty * (info == null ? 1 : info.ContractMultiplier);
        }

        public static double CalcVolume(string symbol, double price, double qty)
        {
            return CalcVolume(DataManager.GetInfo(symbol), price, qty);
        }
    }
}
