namespace LorraLin.Fix
{
    /// <summary>
    /// PartyRole (452). FIX has no role 0, so Undefined is 0.
    /// </summary>
    public enum PartyRole : byte
    {
        Undefined = 0,
        InvestorID = 5,
        IntroducingFirm = 6,
        ExecutingTrader = 12,

        None = Undefined,
    }
}
