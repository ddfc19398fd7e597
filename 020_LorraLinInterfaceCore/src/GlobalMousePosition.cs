/*
 * Turns application-wide WM_MOUSEMOVE messages into a static event that carries the cursor
 * position in screen coordinates. One shared filter instance is installed with
 * Application.AddMessageFilter only while the event has subscribers. It is removed when the last
 * subscriber leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class GlobalMousePosition : IMessageFilter
    {
        private const int WM_MOUSEMOVE = 0x0200;
        private static GlobalMousePosition s_instance = new GlobalMousePosition();
        private static Action<Point> s_mouseMove;

        public static event Action<Point> MouseMove
        {
            add
            {
                lock (s_instance)
                {
                    // The first subscriber installs the filter. Later subscribers only join the
                    // delegate.
                    if (s_mouseMove == null)
                    {
                        RegisterToMsgEvents();
                    }

                    s_mouseMove += value;
                }
            }
            remove
            {
                s_mouseMove -= value;
                // Removing the last handler leaves the delegate null, which takes the filter out
                // of the message loop.
                if (s_mouseMove == null)
                {
                    UnregisterFromMsgEvents();
                }
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            // https://docs.microsoft.com/en-gb/windows/win32/inputdev/mouse-input-notifications
            if (m.Msg == WM_MOUSEMOVE)
            {
                // Copying to a local keeps the null check and the invoke on the same delegate,
                // even if a handler is removed in between.
                Action<Point> msg = s_mouseMove;
                if (msg != null)
                {
                    // Control.MousePosition is in screen coordinates, independent of which window
                    // received the message.
                    msg(Control.MousePosition);
                }
            }
            // Returning false lets every message continue to its target control.
            return false;
        }

        private static void RegisterToMsgEvents()
        {
            Application.AddMessageFilter(s_instance);
        }

        private static void UnregisterFromMsgEvents()
        {
            Application.RemoveMessageFilter(s_instance);
        }
    }
}
