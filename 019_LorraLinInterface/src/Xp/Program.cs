/*
 * Starts the application by running shared pre-initialization, setting client-specific defaults,
 * creating the main form and entering the main loop. Any exception thrown during setup is
 * reported, and control still falls through to the main loop.
 */
using System;
using LorraLin.Interface.Core;
using static LorraLin.Interface.Core.Config;

namespace LorraLin.Interface.Xp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            // Declared outside the try block so the main loop after the catch can reach it.
            FrmMain frmMain = null;

            try
            {
                ProgramCommon.PreInit(true, false);
                
                LorraLin.Interface.Core.Config.Application.ImprovementsUrls.Add("dma4");

                FrmBlank.DefaultClient = FrmBlank.Clients.LorraLin;

                frmMain = FrmMain.Instance;
                
                ProgramCommon.InitializeCommonStrategies();
                ProgramCommon.Initialize();
                
                // Replaces whatever recent address list was set before with a single entry.
                Core.Config.Application.DefaultRobotClientSettings.RecentAddresses = 
                    new System.Collections.Generic.List<String>(new string[1] { "LorraLin HML: 203.0.113.36:45975" });

                Core.Config.Application.PartialQtyDefault = 1000;
                Core.Config.Application.MaxShowsDefault = 1000;
                Core.Config.Application.DefaultUpdatePath = ProgramCommon.UPDATE_URL + "lorralin5u3i5jk5gf";
                Core.Config.Application.EmailLink = "robot@trading.example";

                // A false result returns from Main before Init and before the main loop.
                if (!frmMain.ProcessCommandLine(args)) return;

                frmMain.Init();  
            }
            catch (Exception ex)
            {
                ProgramCommon.ShowUnexpectedErrorInitializing(ex, true);
            }

            ProgramCommon.MainLoop(frmMain);
        }
    }
}
