/*
 * Two bit-access contracts: one addressed by int position, and one by a generic index type that
 * can also query several indices at once.
 */
namespace LorraLin.ClientServer.Binary
{
    public interface IBitmap
    {
        bool GetBit(int index);
        void SetBit(int index, bool value);
    }

    public interface IBitmap<T>
    {
        bool GetBit(T index);
        bool GetAnyBits(params T[] indices);
        void SetBit(T index, bool value);
    }
}
