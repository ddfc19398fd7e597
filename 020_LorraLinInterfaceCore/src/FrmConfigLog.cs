using System.Drawing;
using System.Windows.Forms;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Configuration panel of the log file: written at each line or not, and from its own thread
    /// or not. Applied at once and kept in the application config (read again at start).
    /// </summary>
    internal class FrmConfigLog : Form
    {
        private readonly CheckBox chkAutoFlush;
        private readonly CheckBox chkSeparateThread;

        public FrmConfigLog()
        {
            Text = "Log";
            chkAutoFlush = new CheckBox { Text = "Gravar o log no disco a cada linha", Location = new Point(12, 12), AutoSize = true };
            chkSeparateThread = new CheckBox { Text = "Gravar o log numa thread separada", Location = new Point(12, 40), AutoSize = true };
            Controls.Add(chkAutoFlush);
            Controls.Add(chkSeparateThread);

            chkAutoFlush.Checked = Config.Application.AutoFlushLog;
            chkSeparateThread.Checked = Config.Application.SeparateLogThread;
            chkAutoFlush.CheckedChanged += (s, e) =>
            {
                Config.Application.AutoFlushLog = chkAutoFlush.Checked;
                Log.FileLog.AutoFlush = chkAutoFlush.Checked;
            };
            chkSeparateThread.CheckedChanged += (s, e) =>
            {
                Config.Application.SeparateLogThread = chkSeparateThread.Checked;
                Log.QueueBypass = !chkSeparateThread.Checked;
            };
        }
    }
}
