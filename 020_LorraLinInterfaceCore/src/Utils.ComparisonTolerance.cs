namespace LorraLin.Interface.Core
{
    internal static partial class Utils
    {
        /// <summary>
        /// Prices and quantities closer than this are taken as equal (as the composite book does
        /// with 1e-05).
        /// </summary>
        public const double ComparisonTolerance = 1e-05;
    }
}
