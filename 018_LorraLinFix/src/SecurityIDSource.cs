/*
 * Codes for the scheme a security ID is written in, used by ISecurity.GetSecurityID and
 * ISecurityAltID. Undefined is -1, so default(SecurityIDSource) is 0, a value no member names.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// Identifies the class or source of a security ID
    /// </summary>
    public enum SecurityIDSource : int
    {
        Undefined = -1,
        CUSIP = 1,
        SEDOL = 2,
        QUIK = 3,
        ISINNumber = 4,
        RICcode = 5,
        ISOCurrencyCode = 6,
        ISOCountryCode = 7,
        ExchangeSymbol = 8,
        ConsolidatedTapeAssociation = 9,
        BloombergSymbol = 10,
        Wertpapier = 11,
        Dutch = 12,
        Valoren = 13,
        Sicovam = 14,
        Belgian = 15,
        CommonClearstreamAndEuroclear = 16,
        ClearingHouseClearingOrganization = 17,
        ISDAFpML = 18,
        OptionsPriceReportingAuthority = 19,
        /// <summary>
        /// ReservedStart sits at 100, leaving 20 to 99 unnamed; casting such an int still gives an
        /// enum value that has no name.
        /// </summary>
        ReservedStart = 100,
    }
}
