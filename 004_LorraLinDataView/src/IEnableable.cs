/*
 * Contract for objects exposing a readable and writable Enabled flag.
 */
namespace LorraLin.DataView
{
    public interface IEnableable
    {
        bool Enabled { get; set; }
    }
}
