using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    partial class FrmLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLogin));
            this.cmbRobotAddress = new System.Windows.Forms.ComboBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.mtxtPassword = new System.Windows.Forms.MaskedTextBox();
            this.chkRememberPassword = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.picTopLogo = new System.Windows.Forms.PictureBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.btnTools = new System.Windows.Forms.Button();
            this.ctxTools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiViewOfflineHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSimulateLoginAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiShowLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRequestBinaryProtocol = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOptimizeInitialStateSending = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOptimizeInitialStateSendingSecurities = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSaveSecuritiesToDisk = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUseLoadedSecuritiesAlways = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUseLoadedSecuritiesIfGeneratedToday = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiWarnIfLessSecuritiesReceived = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSubscribeSymbolInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiOptimizeInitialStateSendingRosAndRes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSubscribeRo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiWaitLogonChallenge = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCopyPasswordSha1sBase64 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEnableDeadlockMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiLoadLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportLorralinMdFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportRunFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportOrderFixFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiImportFixMdFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLoadDatFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCheckUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCheckUpdatesRc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCheckUpdatesBeta = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiListUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.btnConnectRobot = new System.Windows.Forms.Button();
            this.btnDisconnectRobot = new System.Windows.Forms.Button();
            this.btnHideRobot = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblRobot = new System.Windows.Forms.Label();
            this.btnMoreServers = new System.Windows.Forms.Button();
            this.ctxMoreServers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiRobot = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMarketData = new System.Windows.Forms.ToolStripMenuItem();
            this.tlp = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlRobot = new System.Windows.Forms.Panel();
            this.pnlMarketData = new System.Windows.Forms.Panel();
            this.btnConnectMarketData = new System.Windows.Forms.Button();
            this.cmbMktDataAddress = new System.Windows.Forms.ComboBox();
            this.btnDisconnectMarketData = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnHideMarketData = new System.Windows.Forms.Button();
            this.pnlLogin = new System.Windows.Forms.Panel();
            this.cmbUsername = new System.Windows.Forms.ComboBox();
            this.pnlSimulateLogon = new System.Windows.Forms.Panel();
            this.cmbSimulateLoginAs = new System.Windows.Forms.ComboBox();
            this.lblSimulateLoginAs = new System.Windows.Forms.Label();
            this.pnlConnect = new System.Windows.Forms.Panel();
            this.eyes = new System.Windows.Forms.PictureBox();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnLanguage = new System.Windows.Forms.Button();
            this.flpRememberPassword = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSupervisor = new System.Windows.Forms.CheckBox();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.picMessage = new System.Windows.Forms.PictureBox();
            this.flpMessage = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lnkMessage = new System.Windows.Forms.LinkLabel();
            this.tmConnect = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picTopLogo)).BeginInit();
            this.ctxTools.SuspendLayout();
            this.ctxMoreServers.SuspendLayout();
            this.tlp.SuspendLayout();
            this.pnlRobot.SuspendLayout();
            this.pnlMarketData.SuspendLayout();
            this.pnlLogin.SuspendLayout();
            this.pnlSimulateLogon.SuspendLayout();
            this.pnlConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eyes)).BeginInit();
            this.flpButtons.SuspendLayout();
            this.flpRememberPassword.SuspendLayout();
            this.pnlMessage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).BeginInit();
            this.flpMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbRobotAddress
            // 
            resources.ApplyResources(this.cmbRobotAddress, "cmbRobotAddress");
            this.cmbRobotAddress.DropDownWidth = 300;
            this.cmbRobotAddress.FormattingEnabled = true;
            this.cmbRobotAddress.Name = "cmbRobotAddress";
            this.cmbRobotAddress.TextUpdate += new System.EventHandler(this.cmbRobotAddress_TextUpdate);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // mtxtPassword
            // 
            resources.ApplyResources(this.mtxtPassword, "mtxtPassword");
            this.mtxtPassword.Name = "mtxtPassword";
            this.mtxtPassword.UseSystemPasswordChar = true;
            this.mtxtPassword.TextChanged += new System.EventHandler(this.mtxtPassword_TextChanged);
            this.mtxtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mtxtPassword_KeyPress);
            // 
            // chkRememberPassword
            // 
            resources.ApplyResources(this.chkRememberPassword, "chkRememberPassword");
            this.chkRememberPassword.Name = "chkRememberPassword";
            this.chkRememberPassword.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Name = "label6";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // picTopLogo
            // 
            resources.ApplyResources(this.picTopLogo, "picTopLogo");
            this.picTopLogo.Image = global::LorraLin.Interface.Core.Properties.Resources.login_logo;
            this.picTopLogo.Name = "picTopLogo";
            this.picTopLogo.TabStop = false;
            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.lblUsername.Name = "lblUsername";
            // 
            // btnTools
            // 
            resources.ApplyResources(this.btnTools, "btnTools");
            this.btnTools.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon;
            this.btnTools.Name = "btnTools";
            this.btnTools.UseVisualStyleBackColor = true;
            this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
            // 
            // ctxTools
            // 
            resources.ApplyResources(this.ctxTools, "ctxTools");
            this.ctxTools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiViewOfflineHistory,
            this.tsiSimulateLoginAs,
            this.toolStripMenuItem1,
            this.tsiShowLog,
            this.tsiAdvanced,
            this.tsiUpdates});
            this.ctxTools.Name = "ctxTools";
            // 
            // tsiViewOfflineHistory
            // 
            resources.ApplyResources(this.tsiViewOfflineHistory, "tsiViewOfflineHistory");
            this.tsiViewOfflineHistory.Name = "tsiViewOfflineHistory";
            this.tsiViewOfflineHistory.Click += new System.EventHandler(this.tsiViewOfflineHistory_Click);
            // 
            // tsiSimulateLoginAs
            // 
            resources.ApplyResources(this.tsiSimulateLoginAs, "tsiSimulateLoginAs");
            this.tsiSimulateLoginAs.CheckOnClick = true;
            this.tsiSimulateLoginAs.Name = "tsiSimulateLoginAs";
            this.tsiSimulateLoginAs.Click += new System.EventHandler(this.tsiSimulateLoginAs_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // tsiShowLog
            // 
            resources.ApplyResources(this.tsiShowLog, "tsiShowLog");
            this.tsiShowLog.Name = "tsiShowLog";
            this.tsiShowLog.Click += new System.EventHandler(this.exibirLogToolStripMenuItem_Click);
            // 
            // tsiAdvanced
            // 
            resources.ApplyResources(this.tsiAdvanced, "tsiAdvanced");
            this.tsiAdvanced.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiRequestBinaryProtocol,
            this.tsiOptimizeInitialStateSending,
            this.tsiWaitLogonChallenge,
            this.tsiCopyPasswordSha1sBase64,
            this.tsiEnableDeadlockMonitorToolStripMenuItem,
            this.toolStripMenuItem2,
            this.tsiLoadLog});
            this.tsiAdvanced.Name = "tsiAdvanced";
            this.tsiAdvanced.DropDownOpening += new System.EventHandler(this.tsiAdvanced_DropDownOpening);
            // 
            // tsiRequestBinaryProtocol
            // 
            resources.ApplyResources(this.tsiRequestBinaryProtocol, "tsiRequestBinaryProtocol");
            this.tsiRequestBinaryProtocol.CheckOnClick = true;
            this.tsiRequestBinaryProtocol.Name = "tsiRequestBinaryProtocol";
            this.tsiRequestBinaryProtocol.Click += new System.EventHandler(this.tsiRequestBinaryProtocol_Click);
            // 
            // tsiOptimizeInitialStateSending
            // 
            resources.ApplyResources(this.tsiOptimizeInitialStateSending, "tsiOptimizeInitialStateSending");
            this.tsiOptimizeInitialStateSending.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiOptimizeInitialStateSendingSecurities,
            this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk,
            this.tsiSaveSecuritiesToDisk,
            this.tsiUseLoadedSecuritiesAlways,
            this.tsiUseLoadedSecuritiesIfGeneratedToday,
            this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer,
            this.tsiWarnIfLessSecuritiesReceived,
            this.tsiSubscribeSymbolInfo,
            this.toolStripMenuItem3,
            this.tsiOptimizeInitialStateSendingRosAndRes,
            this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk,
            this.tsiSubscribeRo});
            this.tsiOptimizeInitialStateSending.Name = "tsiOptimizeInitialStateSending";
            // 
            // tsiOptimizeInitialStateSendingSecurities
            // 
            resources.ApplyResources(this.tsiOptimizeInitialStateSendingSecurities, "tsiOptimizeInitialStateSendingSecurities");
            this.tsiOptimizeInitialStateSendingSecurities.CheckOnClick = true;
            this.tsiOptimizeInitialStateSendingSecurities.Name = "tsiOptimizeInitialStateSendingSecurities";
            this.tsiOptimizeInitialStateSendingSecurities.Click += new System.EventHandler(this.tsiOptimizeInitialStateSendingSecurities_Click);
            // 
            // tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk
            // 
            resources.ApplyResources(this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk, "tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk");
            this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk.CheckOnClick = true;
            this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk.Name = "tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk";
            this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk.Click += new System.EventHandler(this.tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk_Click);
            // 
            // tsiSaveSecuritiesToDisk
            // 
            resources.ApplyResources(this.tsiSaveSecuritiesToDisk, "tsiSaveSecuritiesToDisk");
            this.tsiSaveSecuritiesToDisk.CheckOnClick = true;
            this.tsiSaveSecuritiesToDisk.Name = "tsiSaveSecuritiesToDisk";
            this.tsiSaveSecuritiesToDisk.Click += new System.EventHandler(this.tsiSaveSecuritiesToDisk_Click);
            // 
            // tsiUseLoadedSecuritiesAlways
            // 
            resources.ApplyResources(this.tsiUseLoadedSecuritiesAlways, "tsiUseLoadedSecuritiesAlways");
            this.tsiUseLoadedSecuritiesAlways.CheckOnClick = true;
            this.tsiUseLoadedSecuritiesAlways.Name = "tsiUseLoadedSecuritiesAlways";
            this.tsiUseLoadedSecuritiesAlways.Click += new System.EventHandler(this.tsiUseLoadedSecuritiesAlways_Click);
            // 
            // tsiUseLoadedSecuritiesIfGeneratedToday
            // 
            resources.ApplyResources(this.tsiUseLoadedSecuritiesIfGeneratedToday, "tsiUseLoadedSecuritiesIfGeneratedToday");
            this.tsiUseLoadedSecuritiesIfGeneratedToday.CheckOnClick = true;
            this.tsiUseLoadedSecuritiesIfGeneratedToday.Name = "tsiUseLoadedSecuritiesIfGeneratedToday";
            this.tsiUseLoadedSecuritiesIfGeneratedToday.Click += new System.EventHandler(this.tsiUseLoadedSecuritiesIfGeneratedToday_Click);
            // 
            // tsiUseLoadedSecuritiesGeneratedOnAnotherServer
            // 
            resources.ApplyResources(this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer, "tsiUseLoadedSecuritiesGeneratedOnAnotherServer");
            this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer.CheckOnClick = true;
            this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer.Name = "tsiUseLoadedSecuritiesGeneratedOnAnotherServer";
            this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer.Click += new System.EventHandler(this.tsiUseLoadedSecuritiesGeneratedOnAnotherServer_Click);
            // 
            // tsiWarnIfLessSecuritiesReceived
            // 
            resources.ApplyResources(this.tsiWarnIfLessSecuritiesReceived, "tsiWarnIfLessSecuritiesReceived");
            this.tsiWarnIfLessSecuritiesReceived.CheckOnClick = true;
            this.tsiWarnIfLessSecuritiesReceived.Name = "tsiWarnIfLessSecuritiesReceived";
            this.tsiWarnIfLessSecuritiesReceived.Click += new System.EventHandler(this.tsiWarnIfLessSecuritiesReceived_Click);
            // 
            // tsiSubscribeSymbolInfo
            // 
            resources.ApplyResources(this.tsiSubscribeSymbolInfo, "tsiSubscribeSymbolInfo");
            this.tsiSubscribeSymbolInfo.Checked = true;
            this.tsiSubscribeSymbolInfo.CheckOnClick = true;
            this.tsiSubscribeSymbolInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsiSubscribeSymbolInfo.Name = "tsiSubscribeSymbolInfo";
            this.tsiSubscribeSymbolInfo.Click += new System.EventHandler(this.tsiSubscribeSymbolInfo_Click);
            // 
            // toolStripMenuItem3
            // 
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // tsiOptimizeInitialStateSendingRosAndRes
            // 
            resources.ApplyResources(this.tsiOptimizeInitialStateSendingRosAndRes, "tsiOptimizeInitialStateSendingRosAndRes");
            this.tsiOptimizeInitialStateSendingRosAndRes.CheckOnClick = true;
            this.tsiOptimizeInitialStateSendingRosAndRes.Name = "tsiOptimizeInitialStateSendingRosAndRes";
            this.tsiOptimizeInitialStateSendingRosAndRes.Click += new System.EventHandler(this.tsiOptimizeInitialStateSendingRosAndRes_Click);
            // 
            // tsiOptimizeInitialStateSendingRosAndResLoadFromDisk
            // 
            resources.ApplyResources(this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk, "tsiOptimizeInitialStateSendingRosAndResLoadFromDisk");
            this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk.CheckOnClick = true;
            this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk.Name = "tsiOptimizeInitialStateSendingRosAndResLoadFromDisk";
            this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk.Click += new System.EventHandler(this.tsiOptimizeInitialStateSendingRosAndResLoadFromDisk_Click);
            // 
            // tsiSubscribeRo
            // 
            resources.ApplyResources(this.tsiSubscribeRo, "tsiSubscribeRo");
            this.tsiSubscribeRo.Checked = true;
            this.tsiSubscribeRo.CheckOnClick = true;
            this.tsiSubscribeRo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsiSubscribeRo.Name = "tsiSubscribeRo";
            this.tsiSubscribeRo.Click += new System.EventHandler(this.tsiSubscribeRo_Click);
            // 
            // tsiWaitLogonChallenge
            // 
            resources.ApplyResources(this.tsiWaitLogonChallenge, "tsiWaitLogonChallenge");
            this.tsiWaitLogonChallenge.CheckOnClick = true;
            this.tsiWaitLogonChallenge.Name = "tsiWaitLogonChallenge";
            // 
            // tsiCopyPasswordSha1sBase64
            // 
            resources.ApplyResources(this.tsiCopyPasswordSha1sBase64, "tsiCopyPasswordSha1sBase64");
            this.tsiCopyPasswordSha1sBase64.Name = "tsiCopyPasswordSha1sBase64";
            this.tsiCopyPasswordSha1sBase64.Click += new System.EventHandler(this.tsiCopyPasswordSha1sBase64_Click);
            // 
            // tsiEnableDeadlockMonitorToolStripMenuItem
            // 
            resources.ApplyResources(this.tsiEnableDeadlockMonitorToolStripMenuItem, "tsiEnableDeadlockMonitorToolStripMenuItem");
            this.tsiEnableDeadlockMonitorToolStripMenuItem.CheckOnClick = true;
            this.tsiEnableDeadlockMonitorToolStripMenuItem.Name = "tsiEnableDeadlockMonitorToolStripMenuItem";
            this.tsiEnableDeadlockMonitorToolStripMenuItem.Click += new System.EventHandler(this.tsiEnableDeadlockMonitorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // tsiLoadLog
            // 
            resources.ApplyResources(this.tsiLoadLog, "tsiLoadLog");
            this.tsiLoadLog.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiImportLorralinMdFile,
            this.tsiImportLogFile,
            this.tsiImportRunFile,
            this.tsiImportOrderFixFile,
            this.tsiImportFixMdFile,
            this.tsiLoadDatFile});
            this.tsiLoadLog.Name = "tsiLoadLog";
            // 
            // tsiImportLorralinMdFile
            // 
            resources.ApplyResources(this.tsiImportLorralinMdFile, "tsiImportLorralinMdFile");
            this.tsiImportLorralinMdFile.Name = "tsiImportLorralinMdFile";
            this.tsiImportLorralinMdFile.Click += new System.EventHandler(this.tsiImportLorralinMdFile_Click);
            // 
            // tsiImportLogFile
            // 
            resources.ApplyResources(this.tsiImportLogFile, "tsiImportLogFile");
            this.tsiImportLogFile.Name = "tsiImportLogFile";
            this.tsiImportLogFile.Click += new System.EventHandler(this.tsiImportLogFile_Click);
            // 
            // tsiImportRunFile
            // 
            resources.ApplyResources(this.tsiImportRunFile, "tsiImportRunFile");
            this.tsiImportRunFile.Name = "tsiImportRunFile";
            this.tsiImportRunFile.Click += new System.EventHandler(this.tsiImportRunFile_Click);
            // 
            // tsiImportOrderFixFile
            // 
            resources.ApplyResources(this.tsiImportOrderFixFile, "tsiImportOrderFixFile");
            this.tsiImportOrderFixFile.Name = "tsiImportOrderFixFile";
            this.tsiImportOrderFixFile.Click += new System.EventHandler(this.tsiImportFixFile_Click);
            // 
            // tsiImportFixMdFile
            // 
            resources.ApplyResources(this.tsiImportFixMdFile, "tsiImportFixMdFile");
            this.tsiImportFixMdFile.Name = "tsiImportFixMdFile";
            this.tsiImportFixMdFile.Click += new System.EventHandler(this.tsiImportFixMdFile_Click);
            // 
            // tsiLoadDatFile
            // 
            resources.ApplyResources(this.tsiLoadDatFile, "tsiLoadDatFile");
            this.tsiLoadDatFile.Name = "tsiLoadDatFile";
            this.tsiLoadDatFile.Click += new System.EventHandler(this.tsiLoadDatFile_Click);
            // 
            // tsiUpdates
            // 
            resources.ApplyResources(this.tsiUpdates, "tsiUpdates");
            this.tsiUpdates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCheckUpdates,
            this.tsiCheckUpdatesRc,
            this.tsiCheckUpdatesBeta,
            this.tsiListUpdates});
            this.tsiUpdates.Name = "tsiUpdates";
            // 
            // tsiCheckUpdates
            // 
            resources.ApplyResources(this.tsiCheckUpdates, "tsiCheckUpdates");
            this.tsiCheckUpdates.Name = "tsiCheckUpdates";
            this.tsiCheckUpdates.Click += new System.EventHandler(this.tsiCheckUpdates_Click);
            // 
            // tsiCheckUpdatesRc
            // 
            resources.ApplyResources(this.tsiCheckUpdatesRc, "tsiCheckUpdatesRc");
            this.tsiCheckUpdatesRc.Name = "tsiCheckUpdatesRc";
            this.tsiCheckUpdatesRc.Click += new System.EventHandler(this.tsiCheckUpdatesRc_Click);
            // 
            // tsiCheckUpdatesBeta
            // 
            resources.ApplyResources(this.tsiCheckUpdatesBeta, "tsiCheckUpdatesBeta");
            this.tsiCheckUpdatesBeta.Name = "tsiCheckUpdatesBeta";
            this.tsiCheckUpdatesBeta.Click += new System.EventHandler(this.tsiCheckUpdatesBeta_Click);
            // 
            // tsiListUpdates
            // 
            resources.ApplyResources(this.tsiListUpdates, "tsiListUpdates");
            this.tsiListUpdates.Name = "tsiListUpdates";
            this.tsiListUpdates.Click += new System.EventHandler(this.tsiListUpdates_Click);
            // 
            // btnConnectRobot
            // 
            resources.ApplyResources(this.btnConnectRobot, "btnConnectRobot");
            this.btnConnectRobot.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.btnConnectRobot.Name = "btnConnectRobot";
            this.btnConnectRobot.UseVisualStyleBackColor = true;
            this.btnConnectRobot.Click += new System.EventHandler(this.btnConnectRobot_Click);
            // 
            // btnDisconnectRobot
            // 
            resources.ApplyResources(this.btnDisconnectRobot, "btnDisconnectRobot");
            this.btnDisconnectRobot.Image = global::LorraLin.Interface.Core.Properties.Resources.stop_button;
            this.btnDisconnectRobot.Name = "btnDisconnectRobot";
            this.btnDisconnectRobot.UseVisualStyleBackColor = true;
            this.btnDisconnectRobot.Click += new System.EventHandler(this.btnDisconnectRobot_Click);
            // 
            // btnHideRobot
            // 
            resources.ApplyResources(this.btnHideRobot, "btnHideRobot");
            this.btnHideRobot.FlatAppearance.BorderSize = 0;
            this.btnHideRobot.Image = global::LorraLin.Interface.Core.Properties.Resources.close2;
            this.btnHideRobot.Name = "btnHideRobot";
            this.btnHideRobot.UseVisualStyleBackColor = true;
            this.btnHideRobot.Click += new System.EventHandler(this.btnHideRobot_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // lblRobot
            // 
            resources.ApplyResources(this.lblRobot, "lblRobot");
            this.lblRobot.Name = "lblRobot";
            // 
            // btnMoreServers
            // 
            resources.ApplyResources(this.btnMoreServers, "btnMoreServers");
            this.btnMoreServers.Image = global::LorraLin.Interface.Core.Properties.Resources.button_add;
            this.btnMoreServers.Name = "btnMoreServers";
            this.btnMoreServers.UseVisualStyleBackColor = true;
            this.btnMoreServers.Click += new System.EventHandler(this.btnMoreServers_Click);
            // 
            // ctxMoreServers
            // 
            resources.ApplyResources(this.ctxMoreServers, "ctxMoreServers");
            this.ctxMoreServers.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxMoreServers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiRobot,
            this.tsiMarketData});
            this.ctxMoreServers.Name = "ctxMoreServers";
            // 
            // tsiRobot
            // 
            resources.ApplyResources(this.tsiRobot, "tsiRobot");
            this.tsiRobot.Checked = true;
            this.tsiRobot.CheckOnClick = true;
            this.tsiRobot.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsiRobot.Name = "tsiRobot";
            this.tsiRobot.CheckedChanged += new System.EventHandler(this.tsiRobot_CheckedChanged);
            // 
            // tsiMarketData
            // 
            resources.ApplyResources(this.tsiMarketData, "tsiMarketData");
            this.tsiMarketData.CheckOnClick = true;
            this.tsiMarketData.Name = "tsiMarketData";
            this.tsiMarketData.CheckedChanged += new System.EventHandler(this.tsiMarketData_CheckedChanged);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.picTopLogo);
            this.tlp.Controls.Add(this.pnlRobot);
            this.tlp.Controls.Add(this.pnlMarketData);
            this.tlp.Controls.Add(this.pnlLogin);
            this.tlp.Controls.Add(this.pnlSimulateLogon);
            this.tlp.Controls.Add(this.pnlConnect);
            this.tlp.Controls.Add(this.pnlMessage);
            this.tlp.Name = "tlp";
            // 
            // pnlRobot
            // 
            this.pnlRobot.Controls.Add(this.btnConnectRobot);
            this.pnlRobot.Controls.Add(this.cmbRobotAddress);
            this.pnlRobot.Controls.Add(this.btnDisconnectRobot);
            this.pnlRobot.Controls.Add(this.lblRobot);
            this.pnlRobot.Controls.Add(this.btnHideRobot);
            resources.ApplyResources(this.pnlRobot, "pnlRobot");
            this.pnlRobot.Name = "pnlRobot";
            // 
            // pnlMarketData
            // 
            this.pnlMarketData.Controls.Add(this.btnConnectMarketData);
            this.pnlMarketData.Controls.Add(this.cmbMktDataAddress);
            this.pnlMarketData.Controls.Add(this.btnDisconnectMarketData);
            this.pnlMarketData.Controls.Add(this.label7);
            this.pnlMarketData.Controls.Add(this.btnHideMarketData);
            resources.ApplyResources(this.pnlMarketData, "pnlMarketData");
            this.pnlMarketData.Name = "pnlMarketData";
            // 
            // btnConnectMarketData
            // 
            resources.ApplyResources(this.btnConnectMarketData, "btnConnectMarketData");
            this.btnConnectMarketData.Image = global::LorraLin.Interface.Core.Properties.Resources.play_button;
            this.btnConnectMarketData.Name = "btnConnectMarketData";
            this.btnConnectMarketData.UseVisualStyleBackColor = true;
            this.btnConnectMarketData.Click += new System.EventHandler(this.btnConnectMarketData_Click);
            // 
            // cmbMktDataAddress
            // 
            resources.ApplyResources(this.cmbMktDataAddress, "cmbMktDataAddress");
            this.cmbMktDataAddress.FormattingEnabled = true;
            this.cmbMktDataAddress.Name = "cmbMktDataAddress";
            // 
            // btnDisconnectMarketData
            // 
            resources.ApplyResources(this.btnDisconnectMarketData, "btnDisconnectMarketData");
            this.btnDisconnectMarketData.Image = global::LorraLin.Interface.Core.Properties.Resources.stop_button;
            this.btnDisconnectMarketData.Name = "btnDisconnectMarketData";
            this.btnDisconnectMarketData.UseVisualStyleBackColor = true;
            this.btnDisconnectMarketData.Click += new System.EventHandler(this.btnDisconnectMarketData_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnHideMarketData
            // 
            resources.ApplyResources(this.btnHideMarketData, "btnHideMarketData");
            this.btnHideMarketData.FlatAppearance.BorderSize = 0;
            this.btnHideMarketData.Image = global::LorraLin.Interface.Core.Properties.Resources.close2;
            this.btnHideMarketData.Name = "btnHideMarketData";
            this.btnHideMarketData.UseVisualStyleBackColor = true;
            this.btnHideMarketData.Click += new System.EventHandler(this.btnHideMarketData_Click);
            // 
            // pnlLogin
            // 
            this.pnlLogin.Controls.Add(this.btnMoreServers);
            this.pnlLogin.Controls.Add(this.lblUsername);
            this.pnlLogin.Controls.Add(this.cmbUsername);
            this.pnlLogin.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlLogin, "pnlLogin");
            this.pnlLogin.Name = "pnlLogin";
            // 
            // cmbUsername
            // 
            resources.ApplyResources(this.cmbUsername, "cmbUsername");
            this.cmbUsername.FormattingEnabled = true;
            this.cmbUsername.Name = "cmbUsername";
            this.cmbUsername.TextUpdate += new System.EventHandler(this.cmbTraderId_TextUpdate);
            this.cmbUsername.TextChanged += new System.EventHandler(this.cmbTraderId_TextChanged);
            // 
            // pnlSimulateLogon
            // 
            this.pnlSimulateLogon.Controls.Add(this.cmbSimulateLoginAs);
            this.pnlSimulateLogon.Controls.Add(this.lblSimulateLoginAs);
            resources.ApplyResources(this.pnlSimulateLogon, "pnlSimulateLogon");
            this.pnlSimulateLogon.Name = "pnlSimulateLogon";
            // 
            // cmbSimulateLoginAs
            // 
            resources.ApplyResources(this.cmbSimulateLoginAs, "cmbSimulateLoginAs");
            this.cmbSimulateLoginAs.FormattingEnabled = true;
            this.cmbSimulateLoginAs.Name = "cmbSimulateLoginAs";
            // 
            // lblSimulateLoginAs
            // 
            resources.ApplyResources(this.lblSimulateLoginAs, "lblSimulateLoginAs");
            this.lblSimulateLoginAs.Name = "lblSimulateLoginAs";
            // 
            // pnlConnect
            // 
            this.pnlConnect.Controls.Add(this.eyes);
            this.pnlConnect.Controls.Add(this.flpButtons);
            this.pnlConnect.Controls.Add(this.mtxtPassword);
            this.pnlConnect.Controls.Add(this.flpRememberPassword);
            this.pnlConnect.Controls.Add(this.label6);
            this.pnlConnect.Controls.Add(this.lblPassword);
            resources.ApplyResources(this.pnlConnect, "pnlConnect");
            this.pnlConnect.Name = "pnlConnect";
            // 
            // eyes
            // 
            resources.ApplyResources(this.eyes, "eyes");
            this.eyes.BackColor = System.Drawing.Color.White;
            this.eyes.Image = global::LorraLin.Interface.Core.Properties.Resources.eyesclosed;
            this.eyes.Name = "eyes";
            this.eyes.TabStop = false;
            this.eyes.Click += new System.EventHandler(this.eyes_Click);
            // 
            // flpButtons
            // 
            resources.ApplyResources(this.flpButtons, "flpButtons");
            this.flpButtons.Controls.Add(this.btnCancel);
            this.flpButtons.Controls.Add(this.btnLanguage);
            this.flpButtons.Controls.Add(this.btnTools);
            this.flpButtons.Controls.Add(this.btnConnect);
            this.flpButtons.Name = "flpButtons";
            // 
            // btnLanguage
            // 
            resources.ApplyResources(this.btnLanguage, "btnLanguage");
            this.btnLanguage.Image = global::LorraLin.Interface.Core.Properties.Resources.pt_BR_flag;
            this.btnLanguage.Name = "btnLanguage";
            this.btnLanguage.UseVisualStyleBackColor = true;
            this.btnLanguage.Click += new System.EventHandler(this.btnLanguage_Click);
            // 
            // flpRememberPassword
            // 
            resources.ApplyResources(this.flpRememberPassword, "flpRememberPassword");
            this.flpRememberPassword.Controls.Add(this.chkRememberPassword);
            this.flpRememberPassword.Controls.Add(this.chkSupervisor);
            this.flpRememberPassword.Name = "flpRememberPassword";
            // 
            // chkSupervisor
            // 
            resources.ApplyResources(this.chkSupervisor, "chkSupervisor");
            this.chkSupervisor.Checked = true;
            this.chkSupervisor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSupervisor.Name = "chkSupervisor";
            this.chkSupervisor.UseVisualStyleBackColor = true;
            // 
            // pnlMessage
            // 
            resources.ApplyResources(this.pnlMessage, "pnlMessage");
            this.pnlMessage.BackColor = System.Drawing.SystemColors.Info;
            this.pnlMessage.Controls.Add(this.picMessage);
            this.pnlMessage.Controls.Add(this.flpMessage);
            this.pnlMessage.Name = "pnlMessage";
            // 
            // picMessage
            // 
            resources.ApplyResources(this.picMessage, "picMessage");
            this.picMessage.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            this.picMessage.Name = "picMessage";
            this.picMessage.TabStop = false;
            // 
            // flpMessage
            // 
            resources.ApplyResources(this.flpMessage, "flpMessage");
            this.flpMessage.BackColor = System.Drawing.SystemColors.Info;
            this.flpMessage.Controls.Add(this.lblMessage);
            this.flpMessage.Controls.Add(this.lnkMessage);
            this.flpMessage.Name = "flpMessage";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // lnkMessage
            // 
            resources.ApplyResources(this.lnkMessage, "lnkMessage");
            this.lnkMessage.Name = "lnkMessage";
            this.lnkMessage.TabStop = true;
            // 
            // tmConnect
            // 
            this.tmConnect.Interval = 6000;
            this.tmConnect.Tick += new System.EventHandler(this.tmConnect_Tick);
            // 
            // FrmLogin
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnConnect;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tlp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmLogin_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(FrmLogin_FormClosed);
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.Shown += FrmLogin_Shown;
            ((System.ComponentModel.ISupportInitialize)(this.picTopLogo)).EndInit();
            this.ctxTools.ResumeLayout(false);
            this.ctxMoreServers.ResumeLayout(false);
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.pnlRobot.ResumeLayout(false);
            this.pnlRobot.PerformLayout();
            this.pnlMarketData.ResumeLayout(false);
            this.pnlMarketData.PerformLayout();
            this.pnlLogin.ResumeLayout(false);
            this.pnlLogin.PerformLayout();
            this.pnlSimulateLogon.ResumeLayout(false);
            this.pnlSimulateLogon.PerformLayout();
            this.pnlConnect.ResumeLayout(false);
            this.pnlConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eyes)).EndInit();
            this.flpButtons.ResumeLayout(false);
            this.flpButtons.PerformLayout();
            this.flpRememberPassword.ResumeLayout(false);
            this.flpRememberPassword.PerformLayout();
            this.pnlMessage.ResumeLayout(false);
            this.pnlMessage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).EndInit();
            this.flpMessage.ResumeLayout(false);
            this.flpMessage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComboBox cmbRobotAddress;
        private Label lblPassword;
        private MaskedTextBox mtxtPassword;
        private CheckBox chkRememberPassword;
        private Label label6;
        private Button btnCancel;
        private Button btnConnect;
        private PictureBox picTopLogo;
        private Label lblUsername;
        private Button btnTools;
        private ContextMenuStrip ctxTools;
        private ToolStripMenuItem tsiShowLog;
        private Button btnConnectRobot;
        private Button btnDisconnectRobot;
        private Button btnHideRobot;
        private Label label1;
        private Label lblRobot;
        private Button btnMoreServers;
        private ContextMenuStrip ctxMoreServers;
        private ToolStripMenuItem tsiRobot;
        private ToolStripMenuItem tsiMarketData;
        private FlowLayoutPanel tlp;
        private Panel pnlRobot;
        private Panel pnlLogin;
        private Panel pnlMarketData;
        private Button btnConnectMarketData;
        private ComboBox cmbMktDataAddress;
        private Button btnDisconnectMarketData;
        private Label label7;
        private Button btnHideMarketData;
        private Label lblMessage;
        private PictureBox picMessage;
        private ComboBox cmbUsername;
        private Timer tmConnect;
        private ToolStripMenuItem tsiAdvanced;
        private ToolStripMenuItem tsiImportRunFile;
        private ToolStripMenuItem tsiImportLogFile;
        private ToolStripMenuItem tsiImportOrderFixFile;
        private ToolStripMenuItem tsiViewOfflineHistory;
        private ToolStripSeparator toolStripMenuItem1;
        private CheckBox chkSupervisor;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem tsiSubscribeSymbolInfo;
        private ToolStripMenuItem tsiImportLorralinMdFile;
        private Button btnLanguage;
        private FlowLayoutPanel flpRememberPassword;
        private Panel pnlSimulateLogon;
        private Panel pnlConnect;
        private ComboBox cmbSimulateLoginAs;
        private Label lblSimulateLoginAs;
        private ToolStripMenuItem tsiSimulateLoginAs;
        private ToolStripMenuItem tsiCheckUpdatesRc;
        private ToolStripMenuItem tsiCheckUpdatesBeta;
        private ToolStripMenuItem tsiSubscribeRo;
        private ToolStripMenuItem tsiUpdates;
        private ToolStripMenuItem tsiCheckUpdates;
        private ToolStripMenuItem tsiListUpdates;
        private ToolStripMenuItem tsiEnableDeadlockMonitorToolStripMenuItem;
        private ToolStripMenuItem tsiOptimizeInitialStateSending;
        private ToolStripMenuItem tsiOptimizeInitialStateSendingSecurities;
        private ToolStripMenuItem tsiOptimizeInitialStateSendingRosAndRes;
        private ToolStripMenuItem tsiWaitLogonChallenge;
        private FlowLayoutPanel flpButtons;
        private ToolStripMenuItem tsiLoadLog;
        private ToolStripMenuItem tsiLoadDatFile;
        private ToolStripMenuItem tsiImportFixMdFile;
        private ToolStripMenuItem tsiCopyPasswordSha1sBase64;
        private FlowLayoutPanel flpMessage;
        private System.Windows.Forms.LinkLabel lnkMessage;
        private Panel pnlMessage;
        private ToolStripMenuItem tsiRequestBinaryProtocol;
        private ToolStripMenuItem tsiOptimizeInitialStateSendingSecuritiesLoadFromDisk;
        private ToolStripMenuItem tsiOptimizeInitialStateSendingRosAndResLoadFromDisk;
        private PictureBox eyes;
        private ToolStripMenuItem tsiUseLoadedSecuritiesAlways;
        private ToolStripMenuItem tsiUseLoadedSecuritiesIfGeneratedToday;
        private ToolStripMenuItem tsiWarnIfLessSecuritiesReceived;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem tsiUseLoadedSecuritiesGeneratedOnAnotherServer;
        private ToolStripMenuItem tsiSaveSecuritiesToDisk;
        
    }
}
