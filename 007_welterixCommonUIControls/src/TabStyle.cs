/*
 * Groups the left cap, centre slice and right cap bitmaps of one tab look; TabContainer builds
 * four of them, selected and unselected each with a hover variant, and draws a tab as left image,
 * tiled centre and right image. The centre brush is created on first access and kept, and
 * TabContainer resets and translates its transform before each use. Two private colour conversions
 * between HSV and RGB sit alongside.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace welterix.Common.UI.Controls
{
    internal class TabStyle
    {
        private Bitmap _leftImage;
        private Bitmap _centerImage;
        private Bitmap _rightImage;
        private TextureBrush _centerTexture;

        public TabStyle(Bitmap activeTabLeftImage, Bitmap activeTabCenterImage, Bitmap activeTabRightImage)
        {
            _leftImage = activeTabLeftImage;
            _centerImage = activeTabCenterImage;
            _rightImage = activeTabRightImage;
        }

        public Bitmap LeftImage
        {
            get { return _leftImage; }
            set { _leftImage = value; }
        }

        public Bitmap CenterImage
        {
            get { return _centerImage; }
            set { _centerImage = value; }
        }

        public Bitmap RightImage
        {
            get { return _rightImage; }
            set { _rightImage = value; }
        }

        public TextureBrush CenterTexture
        {
            get
            {
                // Built once from the centre image at that time; replacing CenterImage later does
                // not rebuild it.
                if (_centerTexture == null)
                {
                    _centerTexture = new TextureBrush(_centerImage, WrapMode.Tile);
                }
                return _centerTexture;
            }
        }

        #region Calculation methods
        /// <summary>
        /// Expects saturation and value in 0..1 and hue in degrees, reduced mod 360 and split into
        /// six 60-degree sectors. Example: hue 120 with s = v = 1 gives sector 2, ff = 0, p = t =
        /// 0, so RGB (0, 255, 0).
        /// </summary>
        private Color HsvToRgb(float hue, float saturation, float value, int alpha)
        {
            double h, s, v;
            double r = 0, g = 0, b = 0;

            h = (double)hue % 360;
            s = saturation;
            v = value;

            // Zero saturation is grey: every channel equals value.
            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                double hh, p, q, t, ff;
                int i;

                hh = h / 60;
                i = (int)System.Math.Floor(hh);
                // ff is the position inside the sector; p, q and t are the low, falling and rising
                // channel levels.
                ff = hh - i;
                p = v * (1.0 - s);
                q = v * (1.0 - (s * ff));
                t = v * (1.0 - (s * (1.0 - ff)));

                switch (i)
                {
                    case 0:
                        r = v;
                        g = t;
                        b = p;
                        break;
                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;
                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;
                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;
                    case 5:
                        r = v;
                        g = p;
                        b = q;
                        break;
                    default:
                        break;
                }
            }

            // Return the result in a color
            return Color.FromArgb(alpha, (int)(r * 255), (int)(g * 255), (int)(b * 255));
        }

        /// <summary>
        /// Returns hue in degrees and saturation and value in 0..1. The smallest channel picks a
        /// base of 3, 5 or 1 and which difference of the other two is used. Example: green (0, 255,
        /// 0) has R smallest, delta = 1, hue = (3 - 1) * 60 = 120; pure red gives 360 rather than
        /// 0.
        /// </summary>
        private void RgbToHsv(Color rgb, out float hue, out float saturation, out float value)
        {
            float R, G, B;
            float minRGB, maxRGB;

            R = ((float)rgb.R / 255);
            G = ((float)rgb.G / 255);
            B = ((float)rgb.B / 255);

            minRGB = System.Math.Min(R, System.Math.Min(G, B));
            value = maxRGB = System.Math.Max(R, System.Math.Max(G, B));
            float deltaRGB = (R == minRGB) ? (G - B) : ((G == minRGB)
                ? (B - R) : (R - G));
            float indexRGB = (R == minRGB) ? 3 : ((G == minRGB) ? 5 : 1);

            hue = indexRGB - (deltaRGB / (value - minRGB));
            saturation = (value - minRGB) / value;
            hue *= 60F;

            // For greys max equals min, so the divisions above give NaN; those results are
            // overwritten with hue -1 and saturation 0.
            if (value == minRGB)
            {
                hue = -1;
                saturation = 0;
            }
        }
        #endregion
    }
}
