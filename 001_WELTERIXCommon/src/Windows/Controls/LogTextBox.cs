using System;
using System.Windows.Forms;

namespace WELTERIX.Common.Windows.Controls
{
    public enum LogLevel
    {
        Error,
        Warning,
        Information,
        Execution,
        Verbose
    }

    /// <summary>
    /// Text box that shows a LogManager's messages, one line each, newest at the end.
    /// </summary>
    public class LogTextBox : RichTextBox
    {
        public LogTextBox()
        {
            this.ReadOnly = true;
        }

        public void WriteLogMessage(string message, LogLevel level)
        {
            this.AppendText(message + Environment.NewLine);
        }
    }
}
