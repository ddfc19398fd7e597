/*
 * Draws a numeric X axis. It rounds the tick step up to a power of 5 so labels get about
 * _maxItemWidth pixels, aligns ticks to multiples of that step, and draws a line and the value as
 * text at each tick.
 */
using System;
using System.Drawing;

namespace welterix.Common.UI.Graph
{
    public class ValueXScaleDrawer : IXScaleDrawer
    {
        Graph _graph;
        int _height = 20;
        int _maxItemWidth = 20;

        public ValueXScaleDrawer()
        {
        }

        public Graph Graph
        {
            set { _graph = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public void Draw(Graphics g, Rectangle drawArea)
        {
            using (Region region = new Region(drawArea))
            {
                g.Clip = region;

                g.DrawRectangle(_graph.BorderPen,
                                drawArea.Left, drawArea.Top,
                                drawArea.Width - 1, drawArea.Height - 1);

                // 1 unit == ? pixels
                double srcSpan = _graph.XScale.SrcMax - _graph.XScale.SrcMin;
                double pixelsPerUnit = (double)drawArea.Width / srcSpan;

                // base on maximum x-coord width, calculate units in skip step
                double unitsInSkipStep = (int)Math.Ceiling((double)_maxItemWidth / pixelsPerUnit);
                // Example: 400 px over 100 units is 4 px per unit; 20/4 gives 5, its log base 5 is
                // 1, so the step is 5 units, which is 20 px.
                double exp = Math.Ceiling(Math.Log(unitsInSkipStep, 5));
                unitsInSkipStep = Math.Pow(5, exp);
                pixelsPerUnit *= unitsInSkipStep;

                double unitsPerScaled = unitsInSkipStep;

                // relative position inside x single unit
                double offset = (_graph.XScale.SrcMin % unitsPerScaled) / unitsPerScaled;

                // Example: with SrcMin 12 and a step of 5, the offset is 0.4, so the first tick
                // sits 8 px left of the edge, where it is clipped, and is labelled 10.
                double startingPixel = drawArea.Left - pixelsPerUnit * offset;
                double firstValue = _graph.XScale.SrcMin - unitsPerScaled * offset;

                for (double p = startingPixel; p < drawArea.Right; p += pixelsPerUnit)
                {
                    g.DrawLine(_graph.BorderPen,
                        (float)p, drawArea.Top, (float)p, drawArea.Bottom);

                    g.DrawString(firstValue.ToString(),
                        _graph.ScaleFont, _graph.ScaleBrush,
                        (float)p, drawArea.Top + 2);
                    firstValue += unitsPerScaled;
                }
            }
            g.ResetClip();
        }
    }
}
