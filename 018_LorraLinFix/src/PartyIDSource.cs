/*
 * Byte codes for the scheme a party ID belongs to. Undefined is 0, so default(PartyIDSource) and
 * an unassigned field both read as Undefined.
 */
namespace LorraLin.Fix
{
    /// <summary>
    /// Identifies the class or source of a party ID
    /// </summary>
    public enum PartyIDSource : byte
    {
        Undefined = 0,
        KoreanInvestorID = 1,
        TaiwaneseQualifiedForeignInvestorID = 2,
        TaiwaneseTradingAccount = 3,
        MalaysianCentralDepositoryNumber = 4,
        ChineseBShare = 5,
        UKNationalInsuranceOrPensionNumber = 6,
        USSocialSecurityNumber = 7,
        USEmployerIdentificationNumber = 8,
        AustralianBusinessNumber = 9,
        AustralianTaxFileNumber = 10,
        BIC = 11,
        GenerallyAcceptedId = 12,
        Proprietary = 13,
        ISO = 14,
        SettlementEntityLocation = 15,
        MIC = 16,
        CSD = 17,
        DirectedBrokerAcronym = 18,
        // Names 020 (LorraLin.Interface.Core) uses.
        ClientID = 19,
        /// <summary>
        /// ProprietaryCustomCode shares value 13 with Proprietary, so both names parse to the same
        /// value and compare as equal.
        /// </summary>
        ProprietaryCustomCode = Proprietary,
    }
}
