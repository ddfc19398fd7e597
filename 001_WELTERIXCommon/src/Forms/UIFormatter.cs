/*
 * Widens a ComboBox's drop-down list to fit its widest item text, never narrower than the control
 * itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WELTERIX.Common.Forms
{
    public static class UIFormatter
    {
        public static void SetDropDownWidth(ComboBox comboBox)
        {
            // Any exception, such as one from a null comboBox, is swallowed, and the width is left
            // unchanged.
            try
            {
                // Starting from the control's width keeps the list at least as wide as the box.
                int dropDownWidth = comboBox.Width;

                foreach (object item in comboBox.Items)
                {
                    int strWidth = TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width;

                    if (strWidth > dropDownWidth)
                    {
                        dropDownWidth = strWidth;
                    }
                }

                // When no item is wider than the box, the width is kept as it is, with no padding.
                if (dropDownWidth == comboBox.Width)
                {
                    comboBox.DropDownWidth = dropDownWidth;
                }
                else
                {
                    // Example: a widest item of 150 px with 20 items gives 155; above 30 items the
                    // vertical scroll bar width is also added.
                    if (comboBox.Items.Count <= 30)
                    {
                        comboBox.DropDownWidth = dropDownWidth + 5;
                    }
                    else
                    {
                        comboBox.DropDownWidth = dropDownWidth + 5 + SystemInformation.VerticalScrollBarWidth;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
