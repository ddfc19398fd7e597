/*
 * Keeps Windows from ending the session while a form is open. Once enabled, it cancels any session
 * ending and any form close caused by a Windows shutdown, and shows a warning naming AppName. When
 * the form closes it turns itself off, which removes the handler from the static SystemEvents
 * event.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace IxnoZa.Util
{
    public class SessionEndPrevent
    {
        private Form _topmostForm;
        private bool _enabled;
        private string _appName = "application";

        public SessionEndPrevent(Form topmostForm)
        {
            _topmostForm = topmostForm;
        }

        ~SessionEndPrevent()
        {
            Enabled = false;
        }

        public string AppName
        {
            get
            {
                return _appName;
            }
            set
            {
                _appName = value;
            }
        }

        /// <summary>
        /// Every set runs the add or remove, so the handlers are attached each time true is
        /// assigned.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;

                if (value)
                {
                    _topmostForm.FormClosed += OnFormClosed;
                    _topmostForm.FormClosing += OnFormClosing;
                    SystemEvents.SessionEnding += OnSessionEnding;
                }
                else
                {
                    _topmostForm.FormClosed -= OnFormClosed;
                    _topmostForm.FormClosing -= OnFormClosing;
                    SystemEvents.SessionEnding -= OnSessionEnding;
                }
            }
        }

        /// <summary>
        /// For callers that handle FormClosing themselves. It cancels only a close caused by
        /// WindowsShutDown and reports whether it did, without showing the warning.
        /// </summary>
        public bool ShutdownPrevented(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                // Cancel the closure process as soon as possible
                e.Cancel = true;
                return true;
            }
            else
                return false;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
                PrintAbortMessage();
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            Enabled = false;
        }

        /// <summary>
        /// Every session ending is cancelled, both logoff and shutdown.
        /// </summary>
        private void OnSessionEnding(object sender, SessionEndingEventArgs e)
        {
            e.Cancel = true;
            PrintAbortMessage();
        }

        private void PrintAbortMessage()
        {
            MessageBox.Show(_topmostForm, string.Format("Please, terminate {0} before shutting down or " +
                "logging off your system.", _appName), "Session ending aborted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
