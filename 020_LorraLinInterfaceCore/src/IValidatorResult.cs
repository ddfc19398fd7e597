/*
 * Records an error with a description, or a success, for each control and answers queries by
 * control.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public interface IValidatorResult
    {
        void Error(Control control, string description);
        void Success(Control control);
        bool IsSuccess(Control control);
        string GetError(Control control);
    }

}
