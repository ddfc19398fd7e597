/*
 * Adapts a WinForms ErrorProvider to IValidatorResult by keeping each control's validation state
 * as the provider's error text, where empty text means success.
 */
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    class ErrorProviderValidatorResult : IValidatorResult
    {
        private ErrorProvider _errorProvider;

        public ErrorProviderValidatorResult(ErrorProvider errorProvider)
        {
            _errorProvider = errorProvider;
        }

        void IValidatorResult.Success(Control control)
        { 
            // The empty string clears the message, and IsSuccess and GetError read that back as
            // success.
            _errorProvider.SetError(control, "");
        }
        void IValidatorResult.Error(Control control, string description)
        {
            _errorProvider.SetError(control, description);
        }
        bool IValidatorResult.IsSuccess(Control control)
        {
            return string.IsNullOrEmpty(_errorProvider.GetError(control));
        }
        string IValidatorResult.GetError(Control control)
        {
            string error = _errorProvider.GetError(control);
            
            // Empty text becomes null, so callers get null instead of "" for a control without an
            // error.
            if (string.IsNullOrEmpty(error))
            {
                return null;
            }

            return error;
        }
    }
}
