/*
 * Starts the desktop interface as the guide client. Shared pre-initialization runs first, then
 * client-specific defaults are written to the static configuration and the command line is
 * processed. The main form is initialized before control passes to the shared main loop.
 */
using LorraLin.Common;
using LorraLin.Interface.Core;
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Guide {
    // Inside the namespace, so Application names Config.Application, not the Windows Forms class.
    using static LorraLin.Interface.Core.Config;

    static class Program {
        [STAThread]
        static void Main(string[] args) {
            FrmMain frmMain = null;
            try {
                ProgramCommon.PreInit(true);

                Application.ImprovementsUrls.Add("dma4");

                FrmBlank.DefaultClient = FrmBlank.Clients.Guide;
                frmMain = FrmMain.Instance;

                ProgramCommon.InitializeCommonStrategies();
                ProgramCommon.Initialize();
                Application.DefaultRobotClientSettings.RecentAddresses = new System.Collections.Generic.List<string> {
                    "Cliente DMA4 (VPN): 192.168.151.11:45015",
                    "Cliente DMA4: engine.example:45015",
                };
                Application.DefaultUpdatePath = ProgramCommon.UPDATE_URL + "gui8ffwgh92d3u/";
                Application.ResetPasswordInitiallyVisible = true;
                Application.EMailRequiredOnResetPasswordInitiallyVisible = false;
                // A false result makes Main return before Init and before the main loop.
                if (!frmMain.ProcessCommandLine(args)) {
                    return;
                }
                frmMain.Init();
            } catch (Exception ex) {
                // frmMain is still null if the failure happened before the form instance was
                // fetched; after the message, execution continues to the main loop.
                MessageBox.Show(frmMain,
                            "Erro inesperado inicializando interface" + Environment.NewLine + Environment.NewLine + Print.PrintException(ex),
                            "Erro inesperado",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }

            // Reached after success or a caught exception, but not after the early return.
            ProgramCommon.MainLoop(frmMain);
        }
    }
}
