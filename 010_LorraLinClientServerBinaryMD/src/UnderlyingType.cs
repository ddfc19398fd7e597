/*
 * Role of each underlying, paired with a string key in SecurityInfo.Underlyings.
 */
namespace LorraLin.ClientServer.Binary.MD
{
    public enum UnderlyingType
    {
        Underlying = 1,
        UnderlyingBmf = 2,
        Index = 3,
        Rollover = 4,
        Forced = 5,
        FutureShort = 6,
        FutureLong = 7
    }
}
