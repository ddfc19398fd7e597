/*
 * Starts the client by setting shared Application defaults around ProgramCommon initialization,
 * letting the command line stop startup, then running the main loop.
 */
using System;
using LorraLin.Interface.Core;
using static LorraLin.Interface.Core.Config;

namespace LorraLin.Interface.Telbeno {
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            // Declared outside the try so MainLoop still receives it after an initialization
            // error; it stays null if the failure comes before Instance is read.
            FrmMain main = null;
            try {
                ProgramCommon.PreInit(true);
                Application.ImprovementsUrls.Add("dma4");
                FrmBlank.DefaultClient = FrmBlank.Clients.TalteviaDMA4;
                main = FrmMain.Instance;
                ProgramCommon.InitializeCommonStrategies();
                ProgramCommon.Initialize();
                Application.DefaultRobotClientSettings.RecentAddresses = new System.Collections.Generic.List<string> { @"Taltevia DMA4: robo.trading.example:49262" };
                // Repete o comando porque a inicialização pode ter sobrescrito esse campo com a constante fora desse projeto.
                Application.DefaultUpdatePath = ProgramCommon.UPDATE_URL + "mir89gs3f6s56";
                Application.ResetPasswordInitiallyVisible = true;
                Application.EMailRequiredOnResetPasswordInitiallyVisible = false;
                // A false result ends Main here, skipping both Init and MainLoop.
                if(!main.ProcessCommandLine(args)) return;
                main.Init();
            } catch(Exception ex) {
                // The error is reported but not rethrown, so execution still continues to
                // MainLoop.
                ProgramCommon.ShowUnexpectedErrorInitializing(ex, true);
            }
            ProgramCommon.MainLoop(main);
        }
    }
}
