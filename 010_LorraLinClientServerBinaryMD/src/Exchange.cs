/*
 * Venue codes for SecurityInfo.Exchange; Unknown is the zero default, which SecurityInfo.ToString
 * leaves out.
 */
namespace LorraLin.ClientServer.Binary.MD
{
    public enum Exchange
    {
        Unknown = 0,
        Bovespa = 1,
        Bmf = 2,
        // Names 020 (LorraLin.Interface.Core) uses.
        Brazil = 3,
        MDFeed = 4,
    }
}
