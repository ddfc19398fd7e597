/*
 * Holds a manual-sort flag for virtual order and composite rows; the copy constructor carries it
 * over from another instance.
 */
namespace LorraLin.Interface.Core {
  internal class VirtualOrderOrCompositeItem {
    private bool _manuallySorted;

    public VirtualOrderOrCompositeItem() {
    }

    public VirtualOrderOrCompositeItem(VirtualOrderOrCompositeItem other) {
      _manuallySorted = other._manuallySorted;
    }

    public bool ManuallySorted {
      get => _manuallySorted;
      set => _manuallySorted = value;
    }
  }
}
