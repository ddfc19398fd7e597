/*
 * Public contract with one member: a readable and writable IValidator property named
 * ErrorValidator.
 */
#region

using System.Windows.Forms;

#endregion

namespace LorraLin.Interface.Core
{
    public interface IErrorValidatorContainer
    {
        #region Properties

        IValidator ErrorValidator { get; set; }

        #endregion
    }
}
