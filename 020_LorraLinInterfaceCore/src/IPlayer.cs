/*
 * Describes a player that plays a sound named by a string and exposes a Filter string.
 */
namespace LorraLin.Interface.Core
{

    internal interface IPlayer
    {
        string Filter { get; }
        void Play(string sound);
    }

}
