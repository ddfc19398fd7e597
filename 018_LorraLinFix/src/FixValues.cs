namespace LorraLin.Fix
{
    /// <summary>
    /// FIX field values as they stand in the message text.
    /// </summary>
    public static class FixValues
    {
        /// <summary>
        /// SecurityType (167) codes.
        /// </summary>
        public static class SecurityType
        {
            public const string CommonStock = "CS";
            public const string PreferredStock = "PS";
            public const string Cash = "CASH";
            public const string Index = "INDEX";
            public const string Future = "FUT";
            public const string Option = "OPT";
            public const string Fractional = "FRAC";
        }
    }
}
