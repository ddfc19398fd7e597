using System;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Listens to the log for the main window: while its bottom log is hidden, an error opens the
    /// mini log with it, so the user still sees it.
    /// </summary>
    internal class LogFeedback : IListener
    {
        public LorraLin.Logging.Log.Level GetMaxLogLevel()
        {
            return LorraLin.Logging.Log.Level.Error;
        }

        public void Log(ILogEntry logEntry)
        {
            if (logEntry.Level > LorraLin.Logging.Log.Level.Error || logEntry.Level == LorraLin.Logging.Log.Level.HighestPriority)
                return;

            FrmMain main = FrmMain.Instance;
            if (!main.Created || main.LogListView.Visible)
                return;

            main.BeginInvoke(new Action(() =>
            {
                FrmMiniLog miniLog = FrmMiniLog.Instance;
                if (!miniLog.Visible)
                {
                    // The mini log reads the log only once loaded (first shown), so only the entry
                    // that first shows it is given; later ones it has from the log already.
                    if (!miniLog.Created)
                        miniLog.ForceLogMessage(logEntry.Level, logEntry.Message);
                    miniLog.Show();
                }
            }));
        }
    }
}
