/*
 * Public contract exposing a read-only DtgDropdownFiller and a parameterless UpdateFocus method,
 * with no other members.
 */
#region Using Directives


#endregion

namespace LorraLin.Interface.Core
{
    public interface ICmbSymbolDropdown
    {
        #region Read-Only Properties

        DtgDropdownFiller Filler { get;}

        #endregion

        #region Instance Methods

        void UpdateFocus();

        #endregion
    }
}
