/*
 * Minimal contract exposing one readable and writable string Value.
 */
namespace LorraLin.Fix
{
    public interface IStringData
    {
        #region Properties
        string Value { get; set; }
        #endregion
    }
}
