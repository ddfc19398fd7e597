namespace LorraLin.Fix
{
    /// <summary>
    /// Specifies which direction to round an order quantity
    /// </summary>
    public enum RoundingDirection : byte
    {
        /// <summary>
        /// Unknown is 3, not a sentinel, so 0 means RoundToNearest by default.
        /// </summary>
        RoundToNearest = 0,
        RoundDown = 1,
        RoundUp = 2,
        Unknown = 3,
    }
}
