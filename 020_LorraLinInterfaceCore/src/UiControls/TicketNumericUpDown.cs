/*
 * NumericUpDown that stores no validator of its own. It finds one by walking up its parents to the
 * first IErrorValidatorContainer that returns a non-null validator. Assigning the property always
 * throws.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiControls
{
    public class TicketNumericUpDown : NumericUpDown, IErrorValidatorContainer
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValidator ErrorValidator
        {
            get
            {
                // The search starts at Parent, because asking this control would call this same
                // getter again without end. It returns null when the control has no parent or no
                // ancestor supplies a validator.
                for (Control ctl = this.Parent; ctl != null; ctl = ctl.Parent)
                {
                    IErrorValidatorContainer container = ctl as IErrorValidatorContainer;
                    if (container != null)
                    {
                        IValidator validator = container.ErrorValidator;
                        if (validator != null)
                        {
                            return validator;
                        }
                    }
                }
                return null;
            }
            set { throw new InvalidOperationException("Can't use TicketNumericUpDown.ErrorValidator.set"); }
        }
    }
}
