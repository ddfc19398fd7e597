using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LorraLin.App;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Replays an interface log for analysis: each robot message the log holds as received (the
    /// robot client's "Robot recv:" lines, written when received messages are logged) is received
    /// again by the robot client, at the log's pace, as if it had just arrived.
    /// </summary>
    internal class LogLoader
    {
        private const string RobotRecvTitle = "Robot recv:";

        public ILogLoader LoadLogFile(string filename, IWin32Window owner, IRegistry context, bool showProgress)
        {
            LorraLinLogLoader loader = Create(owner, showProgress);
            ThreadPool.QueueUserWorkItem(state =>
            {
                // As the FIX log loader does, a file that can't be opened is logged, not thrown.
                try
                {
                    loader.Load(filename);
                }
                catch (Exception e)
                {
                    Log.Exception("Could not open log file '{0}'.", e, filename);
                }
            });
            return loader;
        }

        public ILogLoader LoadLogFile(Stream stream, IWin32Window owner, IRegistry context, bool showProgress)
        {
            LorraLinLogLoader loader = Create(owner, showProgress);
            ThreadPool.QueueUserWorkItem(state => loader.Load(stream));
            return loader;
        }

        private static LorraLinLogLoader Create(IWin32Window owner, bool showProgress)
        {
            LorraLinLogLoader loader = new LorraLinLogLoader();
            if (FrmMain.Instance.LogDate != DateTime.MinValue)
            {
                loader.LogDate = FrmMain.Instance.LogDate;
            }

            EFFixClient client = ClientManager.RobotClient.EfFixClient;
            loader.AddMessageProcessor(RobotRecvTitle, args =>
            {
                // Binary messages are not replayed.
                if (args.IsBinary)
                {
                    return;
                }
                string line = args.InMsg;
                DateTime senderTime;
                client.Receiver.ForceProcessMessage(client, ref line, out senderTime);
                args.OutLastMsg = line;
            });

            if (showProgress)
            {
                FrmLogLoading loading = new FrmLogLoading();
                loading.Init(loader);
                loading.Show(owner);
            }
            return loader;
        }
    }
}
