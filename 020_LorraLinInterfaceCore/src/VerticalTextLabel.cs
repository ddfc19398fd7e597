/*
 * Makes a WinForms Label draw its text vertically by hooking its Paint event with one shared
 * handler. AddToLabel removes the handler before adding it, so repeated calls leave a single
 * subscription. OnPaint clears the label with the first non transparent back color found up its
 * parent chain, then draws the text at the left and top margins. All labels share one StringFormat
 * with the vertical direction flag.
 */
using System.Windows.Forms;
using System.Drawing;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    internal static class VerticalTextLabel
    {
        static private StringFormat _stringFormat;

        static VerticalTextLabel()
        {
            _stringFormat = new StringFormat(StringFormatFlags.DirectionVertical);
        }

        public static void AddToLabel(Label label)
        {
            label.Paint -= OnPaint;
            label.Paint += OnPaint;
        }

        static private void OnPaint(object sender, PaintEventArgs e)
        {
            Label label = sender as Label;
            // A handler attached to anything other than a Label logs an error and paints nothing.
            if (label == null)
            {
                Log.Error("Invalid VerticalTextLabel.OnPaint() sender: '{0}' of type '{1}'", sender, sender != null ? sender.GetType().ToString() : "<null sender>");
                return;
            }

            SolidBrush textBrush = new SolidBrush(label.ForeColor);

            #region draw text

            Graphics g = e.Graphics;

            // Clearing wipes what was painted before, so only the vertical text remains.
            g.Clear(GetBackColor(label));
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            g.DrawString(label.Text, label.Font, textBrush, label.Margin.Left, label.Margin.Top, _stringFormat);

            #endregion
        }

        /// <summary>
        /// Walks up parents while the color is Transparent. A transparent control with no parent
        /// returns Transparent itself.
        /// </summary>
        static Color GetBackColor(Control control)
        {
            if (control.BackColor == Color.Transparent)
            {
                var parent = control.Parent;
                if (parent != null)
                {
                    return GetBackColor(parent);
                }
            }
            return control.BackColor;
        }
    }
}
