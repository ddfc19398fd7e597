using LorraLin.Common.Utils;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiSupport.Controls
{
    /// <summary>
    /// Helps changing the appearance of a control with focus, like a TextBox.
    /// </summary>
    internal class LastTypedControlFeedback
    {
        /// <summary>
        /// Null until a box is set, so after the parameterless constructor CheckLastTyped(null)
        /// returns true.
        /// </summary>
        private TextBox _lastTyped;

        /// <summary>
        /// Initializes a new instance of the <see cref="LastTypedControlFeedback" /> class.
        /// </summary>
        public LastTypedControlFeedback()
        {
        }

        /// <summary>
        /// Constructor that receives the just edited control, useful when recalculating information after a keypress or similar.
        /// </summary>
        /// <param name="txtTarget">The target.</param>
        public LastTypedControlFeedback(TextBox txtTarget)
        {
            _lastTyped = txtTarget;
        }

        /// <summary>
        /// Convenience constructor. Receives the just edited control, and the control where the visual cues will be changed.
        /// </summary>
        /// <param name="typedTxtBox">The typed text box.</param>
        /// <param name="notTypedTxtBox">The not typed text box.</param>
        public LastTypedControlFeedback(TextBox typedTxtBox, TextBox notTypedTxtBox)
        {
            _lastTyped = typedTxtBox;
            // Applies the colours at once, so the pair is styled before any further typing.
            ChangeColorByStatic(typedTxtBox, notTypedTxtBox);
        }

        /// <summary>
        /// Checks if the control provided is the last one to have been typed on
        /// </summary>
        /// <param name="txtBox">the control to check</param>
        /// <returns>true if last typed</returns>
        public bool CheckLastTyped(TextBox txtBox)
        {
            // Reference comparison: only the same TextBox instance counts, not a box with equal
            // text.
            return txtBox == _lastTyped;
        }

        /// <summary>
        /// Changes the last typed control to typedTxtBox.
        /// </summary>
        /// <param name="typedTxtBox">The typed text box.</param>
        public void SetLastTyped(TextBox typedTxtBox)
        {
            _lastTyped = typedTxtBox;
        }

        /// <summary>
        /// Changes the appearance of the two provided controls, to indicate control focus.
        /// </summary>
        /// <param name="typedTxtBox">The typed text box.</param>
        /// <param name="notTypedTxtBox">The not typed text box.</param>
        public void ChangeColorByStatic(TextBox typedTxtBox, TextBox notTypedTxtBox)
        {
            // The box not typed in is greyed and the typed one shown in black, so the user sees
            // which value drives the other. Each box is set independently, so the order does not
            // matter.
            notTypedTxtBox.ForeColor = Color.DarkGray;
            notTypedTxtBox.Font = FontUtils.SetBold(notTypedTxtBox.Font, true);
            typedTxtBox.ForeColor = Color.Black;
            typedTxtBox.Font = FontUtils.SetBold(typedTxtBox.Font, false);
        }
    }
}
