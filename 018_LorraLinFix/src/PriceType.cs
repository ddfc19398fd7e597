/*
 * Price type codes 1 to 11. Unknown is int.MinValue, so default(PriceType) is 0, a value no member
 * names.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// Code to represent the price type
    /// </summary>
    public enum PriceType : int
    {
        Unknown = int.MinValue,
        Percentage = 1,
        PerUnit = 2,
        FixedAmount = 3,
        Discount = 4,
        Premium = 5,
        Spread = 6,
        TedPrice = 7,
        TedYield = 8,
        Yield = 9,
        FixedCabinetTradePx = 10,
        VariableCabinetTradePx = 11,
    }
}
