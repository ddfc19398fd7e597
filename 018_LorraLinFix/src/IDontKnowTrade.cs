namespace LorraLin.Fix
{
    /// <summary>
    /// DontKnowTrade (35=Q).
    /// </summary>
    public interface IDontKnowTrade : IMessage
    {
    }
}
