/*
 * Cycles a control's fore color through Colors, one entry per timer tick, wrapping to the first
 * entry after the last. Control and a non-empty Colors must be set before the timer is started.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class BlinkingForeColor
    {
        public Control Control;
        public Timer Timer;
        public List<Color> Colors = new List<Color>();
        private int _colorIndex;

        public BlinkingForeColor()
        {
            Timer = new Timer();
            // Interval is in milliseconds, so the color changes once a second.
            Timer.Interval = 1000;
            Timer.Tick += OnTick;
        }


        private void OnTick(object sender, System.EventArgs e)
        {
            _colorIndex++;
            if (_colorIndex >= Colors.Count)
            {
                _colorIndex = 0;
            }

            Control.ForeColor = Colors[_colorIndex];
        }
    }
}
