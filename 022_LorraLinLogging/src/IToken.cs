namespace LorraLin.Logging
{
    /// <summary>
    /// Handle returned by Log.CreateToken; Log.Error(IToken, ...) uses it to count how often one
    /// message site has printed.
    /// </summary>
    public interface IToken
    {
    }
}
