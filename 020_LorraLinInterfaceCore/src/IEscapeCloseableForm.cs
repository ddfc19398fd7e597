/*
 * Public contract with one member: a readable and writable bool named EscapeClosesForm.
 */
#region

using System.Windows.Forms;

#endregion

namespace LorraLin.Interface.Core
{
    public interface IEscapeCloseableForm
    {
        #region Properties

        bool EscapeClosesForm { get; set; }

        #endregion
    }
}
