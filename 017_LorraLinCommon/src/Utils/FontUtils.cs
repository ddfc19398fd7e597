/*
 * Derives new Font objects from existing ones, either by setting or clearing one FontStyle flag
 * (bold, underline, italic) or by replacing the size or the size and style. Family, unit and GDI
 * charset are copied from the source font. The Control overloads read the control's Font, derive a
 * new one through the Font overload and assign it back.
 */
using LorraLin.Common.Utils;
using System.Windows.Forms;
using System.Drawing;


namespace LorraLin.Common.Utils
{
    /// <summary>
    /// Each helper returns a new Font built from the given one. The old Font is never disposed
    /// here, except by SetBold(font, bold, disposeOld: true).
    /// </summary>
    public static class FontUtils
    {
        /// <summary>
        /// As SetBold(font, bold), disposing font afterwards when disposeOld is set.
        /// </summary>
        public static System.Drawing.Font SetBold(System.Drawing.Font font, bool bold, bool disposeOld)
        {
            // The new font is built first because SetBold reads the source font's family, size,
            // style, unit and charset, so font must still be usable at that point.
            System.Drawing.Font result = SetBold(font, bold);
            if (disposeOld)
                font.Dispose();
            return result;
        }

        public static System.Drawing.Font SetBold(this System.Drawing.Font font, bool bold)
        {
            System.Drawing.FontStyle style = font.Style;

            // Only the Bold bit changes and other flags are kept. For a Bold|Italic font with bold
            // false, Bold|Italic & ~Bold gives Italic. For an Italic font with bold true, the
            // result is Bold|Italic.
            if (bold == true)
                style |= System.Drawing.FontStyle.Bold;
            else
                style &= ~System.Drawing.FontStyle.Bold;
            return new System.Drawing.Font(font.FontFamily, font.Size, style, font.Unit, font.GdiCharSet);
        }

        /// <summary>
        /// Extension overload that goes through SetBold(Font, bool) and assigns the result to the
        /// control's Font property.
        /// </summary>
        public static void SetBold(this Control control, bool bold)
        {
            control.Font = SetBold(control.Font, bold);
        }

        public static System.Drawing.Font SetUnderline(System.Drawing.Font font, bool underline)
        {
            System.Drawing.FontStyle style = font.Style;

            if (underline == true)
                style |= System.Drawing.FontStyle.Underline;
            else
                style &= ~System.Drawing.FontStyle.Underline;

            return new System.Drawing.Font(font.FontFamily, font.Size, style, font.Unit, font.GdiCharSet);
        }

        public static System.Drawing.Font SetItalic(System.Drawing.Font font, bool italic)
        {
            System.Drawing.FontStyle style = font.Style;

            if (italic == true)
                style |= System.Drawing.FontStyle.Italic;
            else
                style &= ~System.Drawing.FontStyle.Italic;

            return new System.Drawing.Font(font.FontFamily, font.Size, style, font.Unit, font.GdiCharSet);
        }

        /// <summary>
        /// Unlike the bold overload this is not an extension method, so it is called as
        /// FontUtils.SetItalic(control, italic).
        /// </summary>
        public static void SetItalic(Control control, bool italic)
        {
            control.Font = SetItalic(control.Font, italic);
        }

        public static System.Drawing.Font SetSizeStyle(System.Drawing.Font font, float size, System.Drawing.FontStyle style)
        {
            // The whole style is replaced, not merged: passing FontStyle.Regular for a bold italic
            // font yields a plain font.
            return new System.Drawing.Font(font.FontFamily, size, style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }

        public static System.Drawing.Font SetSize(System.Drawing.Font font, float size)
        {
            return new System.Drawing.Font(font.FontFamily, size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }
    }
}
