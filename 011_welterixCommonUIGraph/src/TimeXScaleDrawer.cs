/*
 * Draws a time axis. It picks a tick step in whole minutes so that labels get about _maxItemWidth
 * pixels, aligns the first tick to that step, and draws a line with an HH:mm label at each tick.
 * The cast requires an IDateTimeScale, and the alignment treats source values as seconds.
 */
using System;
using System.Drawing;

namespace welterix.Common.UI.Graph
{
    public class TimeXScaleDrawer : IXScaleDrawer
    {
        Graph _graph;
        int _maxItemWidth = 50;
        int _height = 20;

        public TimeXScaleDrawer()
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

                IDateTimeScale scale = (IDateTimeScale)_graph.XScale;

                TimeSpan timeSpan = scale.SrcDateTimeMax.Subtract(scale.SrcDateTimeMin);
                // An empty or reversed time range draws only the border.
                if (timeSpan.Ticks <= 0) return;

                // 1 minute == ? pixels
                double pixelsPerMinute = (double)drawArea.Width / timeSpan.TotalMinutes;

                // base on maximum x-coord width, calculate minutes in skip step
                double minutesInSkipStep = (int)Math.Ceiling((double)_maxItemWidth / pixelsPerMinute);
                // The raw step is rounded to the nearest of 1, 2, 5, 10, 15, 20, 30, 60 or 120
                // minutes; a step of 180 or more stays as computed. Example: 600 px over 60
                // minutes is 10 px per minute, and 50/10 gives 5, which stays 5, so ticks fall 50
                // px apart.
                if (minutesInSkipStep < 1.5) minutesInSkipStep = 1;
                else if (minutesInSkipStep < 3.5) minutesInSkipStep = 2;
                else if (minutesInSkipStep < 7.5) minutesInSkipStep = 5;
                else if (minutesInSkipStep < 12.5) minutesInSkipStep = 10;
                else if (minutesInSkipStep < 17.5) minutesInSkipStep = 15;
                else if (minutesInSkipStep < 25.0) minutesInSkipStep = 20;
                else if (minutesInSkipStep < 45.0) minutesInSkipStep = 30;
                else if (minutesInSkipStep < 90.0) minutesInSkipStep = 60;
                else if (minutesInSkipStep < 180.0) minutesInSkipStep = 120;
                pixelsPerMinute *= minutesInSkipStep;

                // timespan to scaled timespan ratio
                double minutesPerScaled = (60.0 * minutesInSkipStep); // how many seconds is 1 /pixelsPerMinute/ unit

                // relative position inside x single unit
                double offset = (_graph.XScale.SrcMin % minutesPerScaled) / minutesPerScaled;

                // Shifting left by the fraction of a step already passed puts ticks on multiples
                // of the step. Example: with a 300 s step and SrcMin 450, the offset is 0.5 and
                // the first tick sits 25 px left of the edge, where it is clipped.
                double startingPixel = drawArea.Left - pixelsPerMinute * offset;
                DateTime firstDate = scale.DstToSrcDateTime(startingPixel);

                for (double p = startingPixel; p < drawArea.Right; p += pixelsPerMinute)
                {
                    int hours = firstDate.Hour;
                    int minutes = firstDate.Minute;

                    g.DrawLine(_graph.BorderPen,
                        (float)p, drawArea.Top, (float)p, drawArea.Bottom);

                    g.DrawString(string.Format("{0:00}:{1:00}",
                        hours, minutes),
                        _graph.ScaleFont, _graph.ScaleBrush,
                        (float)p, drawArea.Top + 2);
                    // Labels advance by the step in minutes instead of reading the scale again, so
                    // every label follows from the first one.
                    firstDate = firstDate.AddMinutes(minutesInSkipStep);
                }
                g.ResetClip();
            }
        }
    }
}
