/*
 * Quantity spinner that follows a security source. Whenever a valid security is set, the step
 * becomes that security's round lot, or 100 when it has none, and a lot change scales the current
 * value by the lot ratio. Each text change can tick an attached check box. Validation checks the
 * typed text against zero through the validator of an ancestor control. It clears errors on a
 * disabled control and raises PostValidation only when the check succeeds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.UiControls
{
    public class SecurityQty : TicketNumericUpDown
    {
        Control _securitySourceControl;
        ISecuritySource _securitySource;
        bool _acceptsZero = true;
        bool _acceptsEmpty;
        bool _keepRoundLotProportion = true;
        CheckBox _chkActive;

        /// <summary>
        /// With decimal.MinValue as the default, the attached check box is ticked for any ordinary
        /// amount; it is cleared only when CurValue equals this value, e.g. InactiveValue 0 and
        /// text "0".
        /// </summary>
        decimal _inactiveValue = decimal.MinValue;

        public SecurityQty()
        {
            Minimum = 0;
            Maximum = decimal.MaxValue; // Which means: no limit
        }

        public event Action<object, EventArgs> PostValidation;

        public bool AcceptsZero
        {
            get
            {
                return _acceptsZero;
            }
            set
            {
                _acceptsZero = value;
            }
        }

        public System.Windows.Forms.CheckBox ActiveCheckBox
        {
            get
            {
                return _chkActive;
            }
            set
            {
                _chkActive = value;
            }
        }

        public decimal InactiveValue
        {
            get
            {
                return _inactiveValue;
            }
            set
            {
                _inactiveValue = value;
            }
        }

        public Control SecuritySourceControl 
        {
            get
            {
                return _securitySourceControl;
            }
            // In design mode only the field is stored. Otherwise a source implementing
            // ISecuritySource gets this control subscribed to ValidSecuritySet. The handler is
            // then called once at once with a null previous security, so Increment matches the
            // current lot and no scaling happens.
            set
            {
                _securitySourceControl = value;
                if (this.DesignMode)
                {
                    return;
                }

                ISecuritySource secSrc = value as ISecuritySource;
                if (secSrc != null)
                {
                    secSrc.ValidSecuritySet += OnValidSecuritySet;
                    _securitySource = secSrc;
                    OnValidSecuritySet(secSrc, secSrc.SecurityOrDefault, null);
                }
            }
        }

        /// <summary>
        /// Parses the text shown in the inner edit box, which can differ from Value while the user
        /// is typing; text that does not parse falls back to Value.
        /// </summary>
        public decimal CurValue 
        {
            get
            {
                string curText = GetControlText();
                decimal value;
                if (decimal.TryParse(curText, out value))
                {
                    return value;
                }
                else
                {
                    return Value;
                }
            }
        }

        private void OnValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec)
        {
            this.Increment = sec.RoundLot ?? 100;

            if (prevSec != null && sec.RoundLot != prevSec.RoundLot)
            {
                if (_keepRoundLotProportion)
                {
                    // The ratio is computed in decimal, so a lot change from 100 to 10 gives 0.1,
                    // and a Value of 500 becomes 50.
                    decimal proportionDelta = (decimal)(sec.RoundLot ?? 100) / (prevSec.RoundLot ?? 100);
                    decimal newDecValue = this.Value * proportionDelta;
                    this.Value = newDecValue;
                }
            }
        }

        string GetControlText()
        {
            // Reads the inner text box returned by Utils.GetNumericUpDownTextBox rather than the
            // control's own Text.
            TextBox tb = Utils.GetNumericUpDownTextBox(this);
            string curText = tb.Text;
            return curText;
        }

        void SetControlText(string txt)
        {
            TextBox tb = Utils.GetNumericUpDownTextBox(this);
            tb.Text = txt;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);


            if (_chkActive != null)
            {
                decimal curAmount = CurValue;
                // The box is checked whenever the current amount differs from InactiveValue, so
                // typing that value unchecks it.
                _chkActive.Checked = ((curAmount != _inactiveValue));
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            // The validator comes from the nearest ancestor container that provides one (see
            // TicketNumericUpDown); the steps below need such an ancestor.
            IValidator err = this.ErrorValidator;
            string curText = GetControlText();
            // Empty text passes only when _acceptsEmpty is set; otherwise it goes through the
            // integer check below.
            if ((string.IsNullOrEmpty(curText)) && (_acceptsEmpty))
            {
                err.ValidateSuccess(this);
                return;
            }

            // With AcceptsZero false the value must be strictly above 0, so "0" fails; with it
            // true, "0" passes.
            Validator.Compare compareMode;
            if (_acceptsZero)
            {
                compareMode = Validator.Compare.IsGreaterOrEqual;
            }
            else
            {
                compareMode = Validator.Compare.IsGreater;
            }
            bool success = err.ValidateInt(this, curText, compareMode, 0);

            // In this case e.Cancel is left as it is and PostValidation is not raised.
            if ((!success) && (!base.Enabled))
            {
                // We got an error, but this control is disabled: no error is real
                err.ValidateSuccess(this);
                return;
            }

            if (success && (PostValidation != null))
            {
                PostValidation(this, e);
            }

            // Cancelling a failed validation keeps focus on this control.
            e.Cancel = !success;

        }

    }
}
