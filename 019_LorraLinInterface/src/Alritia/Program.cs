/*
 * Starts the Alritia DMA4 client: shared setup, client defaults, command-line handling and form
 * setup, then the main loop, which still runs after a startup exception is shown in a message box.
 */
using LorraLin.Common;
using LorraLin.Interface.Core;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Alritia
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Declared before the try so both the catch and MainLoop can use it; it is still null
			// if the failure comes before FrmMain.Instance is read.
			FrmMain frmMain = null;
			try
			{
				ProgramCommon.PreInit(true);
				Config.Application.ImprovementsUrls.Add("dma4");
				FrmBlank.DefaultClient = FrmBlank.Clients.DMA4;
				frmMain = FrmMain.Instance;
				ProgramCommon.InitializeCommonStrategies();
				ProgramCommon.Initialize();

				//Cofiguration
				Config.Application.DefaultRobotClientSettings.RecentAddresses = new List<string> { "Alritia DMA4: robot.dma-server.example:48701" };
				Config.Application.DefaultUpdatePath = ProgramCommon.UPDATE_URL + "gen9d0gf84df736/";

				//Command Lines
				if (!frmMain.ProcessCommandLine(args)) return;
				frmMain.Init();
			}
			catch (Exception e)
			{
				MessageBox.Show(frmMain, "Erro inesperado inicializando interface" + Environment.NewLine + Environment.NewLine + Print.PrintException(e),
									"Erro inesperado", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			ProgramCommon.MainLoop(frmMain);
		}
	}
}
