using SafeDataGridView = LorraLin.Interface.Core.TryCatchDataGridView;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using LorraLin.ClientServer.Binary.MD;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region Designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVirtualOrderList));
            this.ctoRealOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiChangeRoCurSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeRoOtherSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeRoLast = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiRoCopyAndResend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiCopyRo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiFormatField = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAutoScroll = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxPauseResume = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiResume = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSuspend = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiOnHoldOnMarket = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxOrderSpeed = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiMakeSlower = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiMakeFaster = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxVoList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiShowPendingLegDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegOptionsAbove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegCurSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegOtherSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegLast = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegInc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegDec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegNoChange = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegsCurSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegsOtherSide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegsLast = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegsInc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangeAllPendingLegsDec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiChangePendingLegSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsiCopyVo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEditVo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCancelVo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCopyAndResend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCopyAndComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCopyAndRevert = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCompleteLegIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiDummyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCopyOrderParams = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiPasteOrderParams = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiCombineOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.dummyItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiShowGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiNewRealOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSpreadHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowVirtualOrderParams = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiViewStatusHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowLegsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsiGroup2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowOnlyMainLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowShortLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUngroup2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowResultLine = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiColor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiColorSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsiClearColor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiNewColor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiEditColor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiReports = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReportExecByPrices = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReportBySymbols = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReportPxAvg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReportExecByPricesByOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiReportsColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.dummyItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHistoryOrdersForClient = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHistoryOrdersForStrategy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHistoryOrdersForOperator = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiHistoryOrdersForSymbol = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRequestSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxEraseVirtualOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiHide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRestoreHiddenOnThisTab = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiRestoreHiddenOnAllTabs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiUngroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnSelectVo = new System.Windows.Forms.Button();
            this.btnNewRealOrder = new System.Windows.Forms.Button();
            this.picAutoFilterInfo = new System.Windows.Forms.PictureBox();
            this.ctxVirtualOrdersExtra = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSortByNumLegsSymbolSideClient = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiLoadSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMakeVirtualOrderColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxRealOrdersExtra = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.carregarSalvarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMakeRealOrderColumnsDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxGroupOrdersBy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiGroupOrdersByOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGroupOrdersByExecPrices = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGroupOrdersByExec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiGroupOrdersByCoef = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiOnlyExecutedItems = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxShowRealOrderModes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiShowRealOrdersForSelectedVirtualOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowRealOrdersForSelectedVirtualOrdersLegs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiShowAllRealOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxSentOrderOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiSentOrderPresetAllOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSentOrderPresetOpenOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiSentOrderPresetMissingOrders = new System.Windows.Forms.ToolStripMenuItem();
            this.flpSentOrderOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSentOrderFilterPreset = new System.Windows.Forms.Label();
            this.picSentOrderFilterPreset = new System.Windows.Forms.PictureBox();
            this.pnlFilterDesc = new System.Windows.Forms.Panel();
            this.lblFilterDesc = new System.Windows.Forms.Label();
            this.flpRobotId = new System.Windows.Forms.FlowLayoutPanel();
            this.flpEnteringFirmName = new System.Windows.Forms.FlowLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblStrategyFilter = new System.Windows.Forms.Label();
            this.pnlRoStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.chkVoMissLegNo = new System.Windows.Forms.CheckBox();
            this.chkSellList = new System.Windows.Forms.CheckBox();
            this.chkVoMissLegAll = new System.Windows.Forms.CheckBox();
            this.chkVoMissLegYes = new System.Windows.Forms.CheckBox();
            this.chkBuyList = new System.Windows.Forms.CheckBox();
            this.lblRoStatusFilter = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblVoStatusFilter = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblVoFilterTitle = new System.Windows.Forms.Label();
            this.pnlRo = new System.Windows.Forms.Panel();
            this.tlpSentOrdersButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnReplaceRealOrder = new System.Windows.Forms.Button();
            this.btnCancelRealOrder = new System.Windows.Forms.Button();
            this.btnRealOrderShowOptions = new System.Windows.Forms.Button();
            this.btnGroupOrdersBy = new System.Windows.Forms.Button();
            this.btnUpdateRealOrders = new System.Windows.Forms.Button();
            this.lblRoExecCoef = new System.Windows.Forms.Label();
            this.txtRoExecCoef = new System.Windows.Forms.TextBox();
            this.flpSentOrders = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.dtgRo = new SafeDataGridView();
            this.colRealOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVirtualOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSenderTargetCompID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParentExecId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTransactTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSendTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBuySell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colManual = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colClientAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoTraderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoAcessorCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCrossId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClOrdId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrigClOrdId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSecurityId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriceLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPriceLimitNoReplace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSendQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSentQtyNoReplace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoOpenQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRemainingQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoefficient = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMaxShow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVolume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRealStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTimeInForce = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderReason = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoUserText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOmsSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOmsSpanUnformatted = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOmsSpan2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRoPrint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRePrint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlVo = new System.Windows.Forms.Panel();
            this.tlpBottonButtons = new System.Windows.Forms.TableLayoutPanel();
            this.tlpSpeed = new System.Windows.Forms.TableLayoutPanel();
            this.btnMakeFaster = new System.Windows.Forms.Button();
            this.btnMakeSlower = new System.Windows.Forms.Button();
            this.pnlGroup = new System.Windows.Forms.Panel();
            this.tlpGroupMembers = new System.Windows.Forms.TableLayoutPanel();
            this.lblQtyGroupMember = new System.Windows.Forms.Label();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.btnSelectGroup = new System.Windows.Forms.Button();
            this.tlpHide = new System.Windows.Forms.TableLayoutPanel();
            this.btnEraseExtension = new System.Windows.Forms.Button();
            this.btnHide = new System.Windows.Forms.Button();
            this.pnlBuyAndSell = new System.Windows.Forms.Panel();
            this.lblRobotHistory = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.btnSell = new System.Windows.Forms.Button();
            this.btnNoSideDropdown = new System.Windows.Forms.Button();
            this.ucQuickOrderShortcut = new LorraLin.Interface.Core.UiControls.UcQuickOrderShortcut();
            this.tlpSelectAndCancel = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancelExtension = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tlpReplace = new System.Windows.Forms.TableLayoutPanel();
            this.btnReplaceVo = new System.Windows.Forms.Button();
            this.btnPauseResume = new System.Windows.Forms.Button();
            this.btnPauseResumeExtension = new System.Windows.Forms.Button();
            this.btnRefreshVos = new System.Windows.Forms.Button();
            this.lblVoStatus = new System.Windows.Forms.Label();
            this.ucAutoFilter = new LorraLin.Interface.Core.UiSupport.UcFloattingInput();
            this.pnlUpdating = new System.Windows.Forms.Panel();
            this.lblCloseUpdatingMsg = new System.Windows.Forms.Label();
            this.lblNumReceivedMsgs = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.dtgVo = new SafeDataGridView();
            this.colCreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoRobotId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVirtualOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoOrderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPushId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoClOrdId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoOrigClOrdId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuthID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVirtSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnteringFirm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnteringFirmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoSymbol0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoSymbol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderSide = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumEffectiveLegs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStrategy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStrategyParams = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClientName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoClientAccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTraderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTraderRole = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoAcessorCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIssuer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrigTraderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOnBehalfOfTraderId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSpeed = new System.Windows.Forms.DataGridViewImageColumn();
            this.colPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoQty0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoQty1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLeavesQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoExecQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoExecQty0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoExecQty1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoOrderQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFinancialLim = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketIgnoredQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLMarketAccumQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartSniperPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartSniperQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketParticipation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVirtTotalValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVwapInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoPriceLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInputPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketDif = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSelCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUsedCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopSendCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStopTriggerCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAvgPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDayPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpenQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpenPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colShortQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colShortPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoefOnMissResolution = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCoefOnMissLegPxInc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBestCounterOffer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoPercGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoOmsSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecDelta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketDelta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExecVega = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarketVega = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastRealExecTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastRealSendTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSuspendTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrSent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrExecuted = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrCanceled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrRejected = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrReplaced = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNrOverrun = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSendingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLatencyInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVoPrint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVePrint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tlpFilter = new System.Windows.Forms.TableLayoutPanel();
            this.cddlVoStatus = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.cddlStrategies = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.tblFilter0 = new System.Windows.Forms.TableLayoutPanel();
            this.cddlUserText = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.cddlVoUnderlyingSymbol = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.cddlVoAccount = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.cddlVoSymbol = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.cddlTraderId = new Telerik.WinControls.UI.RadCheckedDropDownList();
            this.dtpFilterStart = new System.Windows.Forms.DateTimePicker();
            this.dtpFilterEnd = new System.Windows.Forms.DateTimePicker();
            this.flpRequestHistory = new System.Windows.Forms.FlowLayoutPanel();
            this.btnRequestHistory = new System.Windows.Forms.Button();
            this.lblRequestHistory = new System.Windows.Forms.Label();
            this.chkFilterRange = new System.Windows.Forms.CheckBox();
            this.lblStartDateTitle = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblHistoryRequestProgress = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtAutoFilter = new System.Windows.Forms.TextBox();
            this.lblUserText = new System.Windows.Forms.Label();
            this.tlpSideMissLegBrokerRobot = new System.Windows.Forms.TableLayoutPanel();
            this.chkFilterPushOrders = new System.Windows.Forms.CheckBox();
            this.chkFilterNonPushOrders = new System.Windows.Forms.CheckBox();
            this.collapsePanel = new welterix.Common.UI.Controls.CollapsePanel();
            this.ctxColorOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.movedownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.tmEnableVoCtx = new System.Windows.Forms.Timer(this.components);
            this.tmEnableRoCtx = new System.Windows.Forms.Timer(this.components);
            this.tmHideRequestHistory = new System.Windows.Forms.Timer(this.components);
            this.windows11Theme1 = new Telerik.WinControls.Themes.Windows11Theme();
            this.ctoRealOrder.SuspendLayout();
            this.ctxPauseResume.SuspendLayout();
            this.ctxOrderSpeed.SuspendLayout();
            this.ctxVoList.SuspendLayout();
            this.ctxEraseVirtualOrder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAutoFilterInfo)).BeginInit();
            this.ctxVirtualOrdersExtra.SuspendLayout();
            this.ctxRealOrdersExtra.SuspendLayout();
            this.ctxGroupOrdersBy.SuspendLayout();
            this.ctxShowRealOrderModes.SuspendLayout();
            this.ctxSentOrderOptions.SuspendLayout();
            this.flpSentOrderOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSentOrderFilterPreset)).BeginInit();
            this.pnlFilterDesc.SuspendLayout();
            this.pnlRo.SuspendLayout();
            this.tlpSentOrdersButtons.SuspendLayout();
            this.flpSentOrders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRo)).BeginInit();
            this.pnlVo.SuspendLayout();
            this.tlpBottonButtons.SuspendLayout();
            this.tlpSpeed.SuspendLayout();
            this.pnlGroup.SuspendLayout();
            this.tlpGroupMembers.SuspendLayout();
            this.tlpHide.SuspendLayout();
            this.pnlBuyAndSell.SuspendLayout();
            this.tlpSelectAndCancel.SuspendLayout();
            this.tlpReplace.SuspendLayout();
            this.pnlUpdating.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgVo)).BeginInit();
            this.tlpFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cddlVoStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cddlStrategies)).BeginInit();
            this.tblFilter0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cddlUserText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cddlVoUnderlyingSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cddlVoAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cddlVoSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cddlTraderId)).BeginInit();
            this.flpRequestHistory.SuspendLayout();
            this.tlpSideMissLegBrokerRobot.SuspendLayout();
            this.ctxColorOptions.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // ctoRealOrder
            // 
            this.errorProvider.SetIconAlignment(this.ctoRealOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctoRealOrder.IconAlignment"))));
            this.ctoRealOrder.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctoRealOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiChangeRoCurSide,
            this.tsiChangeRoOtherSide,
            this.tsiChangeRoLast,
            this.toolStripSeparator1,
            this.tsiRoCopyAndResend,
            this.tsiReplace,
            this.tsiCancel,
            this.toolStripMenuItem7,
            this.tsiCopyRo,
            this.tsiFormatField,
            this.tsiAutoScroll});
            this.ctoRealOrder.Name = "ctxRealOrder";
            resources.ApplyResources(this.ctoRealOrder, "ctoRealOrder");
            this.ctoRealOrder.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ctoRealOrder_PreviewKeyDown);
            // 
            // tsiChangeRoCurSide
            // 
            resources.ApplyResources(this.tsiChangeRoCurSide, "tsiChangeRoCurSide");
            this.tsiChangeRoCurSide.Name = "tsiChangeRoCurSide";
            this.tsiChangeRoCurSide.Click += new System.EventHandler(this.tsiChangeRoCurSide_Click);
            // 
            // tsiChangeRoOtherSide
            // 
            resources.ApplyResources(this.tsiChangeRoOtherSide, "tsiChangeRoOtherSide");
            this.tsiChangeRoOtherSide.Name = "tsiChangeRoOtherSide";
            this.tsiChangeRoOtherSide.Click += new System.EventHandler(this.tsiChangeRoOtherSide_Click);
            // 
            // tsiChangeRoLast
            // 
            resources.ApplyResources(this.tsiChangeRoLast, "tsiChangeRoLast");
            this.tsiChangeRoLast.Name = "tsiChangeRoLast";
            this.tsiChangeRoLast.Click += new System.EventHandler(this.tsiChangeRoLast_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsiRoCopyAndResend
            // 
            resources.ApplyResources(this.tsiRoCopyAndResend, "tsiRoCopyAndResend");
            this.tsiRoCopyAndResend.Name = "tsiRoCopyAndResend";
            this.tsiRoCopyAndResend.Click += new System.EventHandler(this.tsiRoCopyAndResend_Click);
            // 
            // tsiReplace
            // 
            resources.ApplyResources(this.tsiReplace, "tsiReplace");
            this.tsiReplace.Name = "tsiReplace";
            this.tsiReplace.Click += new System.EventHandler(this.tsiReplace_Click);
            // 
            // tsiCancel
            // 
            resources.ApplyResources(this.tsiCancel, "tsiCancel");
            this.tsiCancel.Name = "tsiCancel";
            this.tsiCancel.Click += new System.EventHandler(this.tsiCancel_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // tsiCopyRo
            // 
            resources.ApplyResources(this.tsiCopyRo, "tsiCopyRo");
            this.tsiCopyRo.Name = "tsiCopyRo";
            // 
            // tsiFormatField
            // 
            this.tsiFormatField.CheckOnClick = true;
            this.tsiFormatField.Name = "tsiFormatField";
            resources.ApplyResources(this.tsiFormatField, "tsiFormatField");
            this.tsiFormatField.Click += new System.EventHandler(this.tsiFormatField_Click);
            // 
            // tsiAutoScroll
            // 
            this.tsiAutoScroll.Checked = true;
            this.tsiAutoScroll.CheckOnClick = true;
            this.tsiAutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsiAutoScroll.Name = "tsiAutoScroll";
            resources.ApplyResources(this.tsiAutoScroll, "tsiAutoScroll");
            this.tsiAutoScroll.Click += new System.EventHandler(this.tsiAutoScroll_Click);
            // 
            // ctxPauseResume
            // 
            this.errorProvider.SetIconAlignment(this.ctxPauseResume, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxPauseResume.IconAlignment"))));
            this.ctxPauseResume.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxPauseResume.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiResume,
            this.tmiSuspend,
            this.tmiCancel,
            this.toolStripMenuItem6,
            this.tsiOnHoldOnMarket});
            this.ctxPauseResume.Name = "ctxPauseResume";
            resources.ApplyResources(this.ctxPauseResume, "ctxPauseResume");
            this.ctxPauseResume.Opening += new System.ComponentModel.CancelEventHandler(this.ctxPauseResume_Opening);
            // 
            // tmiResume
            // 
            resources.ApplyResources(this.tmiResume, "tmiResume");
            this.tmiResume.Name = "tmiResume";
            this.tmiResume.Click += new System.EventHandler(this.tmiResume_Click);
            // 
            // tmiSuspend
            // 
            resources.ApplyResources(this.tmiSuspend, "tmiSuspend");
            this.tmiSuspend.Name = "tmiSuspend";
            this.tmiSuspend.Click += new System.EventHandler(this.tmiSuspend_Click);
            // 
            // tmiCancel
            // 
            resources.ApplyResources(this.tmiCancel, "tmiCancel");
            this.tmiCancel.Name = "tmiCancel";
            this.tmiCancel.Click += new System.EventHandler(this.tmiCancel_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // tsiOnHoldOnMarket
            // 
            resources.ApplyResources(this.tsiOnHoldOnMarket, "tsiOnHoldOnMarket");
            this.tsiOnHoldOnMarket.Name = "tsiOnHoldOnMarket";
            this.tsiOnHoldOnMarket.Click += new System.EventHandler(this.tsiOnHoldOnMarket_Click);
            // 
            // ctxOrderSpeed
            // 
            this.errorProvider.SetIconAlignment(this.ctxOrderSpeed, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxOrderSpeed.IconAlignment"))));
            this.ctxOrderSpeed.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxOrderSpeed.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiMakeSlower,
            this.tmiMakeFaster});
            this.ctxOrderSpeed.Name = "ctxOrderSpeed";
            resources.ApplyResources(this.ctxOrderSpeed, "ctxOrderSpeed");
            // 
            // tmiMakeSlower
            // 
            resources.ApplyResources(this.tmiMakeSlower, "tmiMakeSlower");
            this.tmiMakeSlower.Name = "tmiMakeSlower";
            this.tmiMakeSlower.Click += new System.EventHandler(this.tmiMakeSlower_Click);
            // 
            // tmiMakeFaster
            // 
            resources.ApplyResources(this.tmiMakeFaster, "tmiMakeFaster");
            this.tmiMakeFaster.Name = "tmiMakeFaster";
            this.tmiMakeFaster.Click += new System.EventHandler(this.tmiMakeFaster_Click);
            // 
            // ctxVoList
            // 
            this.errorProvider.SetIconAlignment(this.ctxVoList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxVoList.IconAlignment"))));
            this.ctxVoList.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxVoList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowPendingLegDialog,
            this.tsiChangePendingLegOptionsAbove,
            this.tsiChangePendingLegCurSide,
            this.tsiChangePendingLegOtherSide,
            this.tsiChangePendingLegLast,
            this.tsiChangePendingLegInc,
            this.tsiChangePendingLegDec,
            this.tsiChangePendingLegNoChange,
            this.tsiChangeAllPendingLegs,
            this.tsiChangePendingLegSeparator,
            this.tsiCopyVo,
            this.tsiEditVo,
            this.tsiCancelVo,
            this.tsiCopyAndResend,
            this.tsiCopyAndComplete,
            this.tsiCopyAndRevert,
            this.tsiCompleteLegIn,
            this.tsiCopyOrderParams,
            this.tsiPasteOrderParams,
            this.tsiCombineOrder,
            this.toolStripMenuItem3,
            this.tsiShowGraph,
            this.tsiNewRealOrder,
            this.tsiSpreadHistory,
            this.tsiAdvanced,
            this.tsiShowLegsSeparator,
            this.tsiGroup2,
            this.tsiShowOnlyMainLegs,
            this.tsiShowShortLegs,
            this.tsiUngroup2,
            this.tsiShowResultLine,
            this.toolStripMenuItem4,
            this.tsiColor,
            this.toolStripMenuItem5,
            this.tsiReports,
            this.tsiHistory,
            this.tsiRequestSupport});
            this.ctxVoList.Name = "ctxVirtualOrderList";
            resources.ApplyResources(this.ctxVoList, "ctxVoList");
            this.ctxVoList.Opening += new System.ComponentModel.CancelEventHandler(this.ctxVirtualOrderList_Opening);
            this.ctxVoList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ctxVoList_PreviewKeyDown);
            // 
            // tsiShowPendingLegDialog
            // 
            resources.ApplyResources(this.tsiShowPendingLegDialog, "tsiShowPendingLegDialog");
            this.tsiShowPendingLegDialog.Name = "tsiShowPendingLegDialog";
            this.tsiShowPendingLegDialog.Click += new System.EventHandler(this.tsiShowPendingLegDialog_Click);
            // 
            // tsiChangePendingLegOptionsAbove
            // 
            resources.ApplyResources(this.tsiChangePendingLegOptionsAbove, "tsiChangePendingLegOptionsAbove");
            this.tsiChangePendingLegOptionsAbove.Name = "tsiChangePendingLegOptionsAbove";
            // 
            // tsiChangePendingLegCurSide
            // 
            resources.ApplyResources(this.tsiChangePendingLegCurSide, "tsiChangePendingLegCurSide");
            this.tsiChangePendingLegCurSide.Name = "tsiChangePendingLegCurSide";
            this.tsiChangePendingLegCurSide.Click += new System.EventHandler(this.tsiChangePendingLegCurSide_Click);
            // 
            // tsiChangePendingLegOtherSide
            // 
            resources.ApplyResources(this.tsiChangePendingLegOtherSide, "tsiChangePendingLegOtherSide");
            this.tsiChangePendingLegOtherSide.Name = "tsiChangePendingLegOtherSide";
            this.tsiChangePendingLegOtherSide.Click += new System.EventHandler(this.tsiChangePendingLegOtherSide_Click);
            // 
            // tsiChangePendingLegLast
            // 
            resources.ApplyResources(this.tsiChangePendingLegLast, "tsiChangePendingLegLast");
            this.tsiChangePendingLegLast.Name = "tsiChangePendingLegLast";
            this.tsiChangePendingLegLast.Click += new System.EventHandler(this.tsiChangePendingLegLast_Click);
            // 
            // tsiChangePendingLegInc
            // 
            resources.ApplyResources(this.tsiChangePendingLegInc, "tsiChangePendingLegInc");
            this.tsiChangePendingLegInc.Name = "tsiChangePendingLegInc";
            this.tsiChangePendingLegInc.Click += new System.EventHandler(this.tsiChangePendingLegInc_Click);
            // 
            // tsiChangePendingLegDec
            // 
            resources.ApplyResources(this.tsiChangePendingLegDec, "tsiChangePendingLegDec");
            this.tsiChangePendingLegDec.Name = "tsiChangePendingLegDec";
            this.tsiChangePendingLegDec.Click += new System.EventHandler(this.tsiChangePendingLegDec_Click);
            // 
            // tsiChangePendingLegNoChange
            // 
            this.tsiChangePendingLegNoChange.Name = "tsiChangePendingLegNoChange";
            resources.ApplyResources(this.tsiChangePendingLegNoChange, "tsiChangePendingLegNoChange");
            // 
            // tsiChangeAllPendingLegs
            // 
            this.tsiChangeAllPendingLegs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiChangeAllPendingLegsCurSide,
            this.tsiChangeAllPendingLegsOtherSide,
            this.tsiChangeAllPendingLegsLast,
            this.tsiChangeAllPendingLegsInc,
            this.tsiChangeAllPendingLegsDec});
            resources.ApplyResources(this.tsiChangeAllPendingLegs, "tsiChangeAllPendingLegs");
            this.tsiChangeAllPendingLegs.Name = "tsiChangeAllPendingLegs";
            // 
            // tsiChangeAllPendingLegsCurSide
            // 
            resources.ApplyResources(this.tsiChangeAllPendingLegsCurSide, "tsiChangeAllPendingLegsCurSide");
            this.tsiChangeAllPendingLegsCurSide.Name = "tsiChangeAllPendingLegsCurSide";
            this.tsiChangeAllPendingLegsCurSide.Click += new System.EventHandler(this.tsiChangeAllPendingLegsCurSide_Click);
            // 
            // tsiChangeAllPendingLegsOtherSide
            // 
            resources.ApplyResources(this.tsiChangeAllPendingLegsOtherSide, "tsiChangeAllPendingLegsOtherSide");
            this.tsiChangeAllPendingLegsOtherSide.Name = "tsiChangeAllPendingLegsOtherSide";
            this.tsiChangeAllPendingLegsOtherSide.Click += new System.EventHandler(this.tsiChangeAllPendingLegsOtherSide_Click);
            // 
            // tsiChangeAllPendingLegsLast
            // 
            resources.ApplyResources(this.tsiChangeAllPendingLegsLast, "tsiChangeAllPendingLegsLast");
            this.tsiChangeAllPendingLegsLast.Name = "tsiChangeAllPendingLegsLast";
            this.tsiChangeAllPendingLegsLast.Click += new System.EventHandler(this.tsiChangeAllPendingLegsLast_Click);
            // 
            // tsiChangeAllPendingLegsInc
            // 
            resources.ApplyResources(this.tsiChangeAllPendingLegsInc, "tsiChangeAllPendingLegsInc");
            this.tsiChangeAllPendingLegsInc.Name = "tsiChangeAllPendingLegsInc";
            this.tsiChangeAllPendingLegsInc.Click += new System.EventHandler(this.tsiChangeAllPendingLegsInc_Click);
            // 
            // tsiChangeAllPendingLegsDec
            // 
            resources.ApplyResources(this.tsiChangeAllPendingLegsDec, "tsiChangeAllPendingLegsDec");
            this.tsiChangeAllPendingLegsDec.Name = "tsiChangeAllPendingLegsDec";
            this.tsiChangeAllPendingLegsDec.Click += new System.EventHandler(this.tsiChangeAllPendingLegsDec_Click);
            // 
            // tsiChangePendingLegSeparator
            // 
            this.tsiChangePendingLegSeparator.Name = "tsiChangePendingLegSeparator";
            resources.ApplyResources(this.tsiChangePendingLegSeparator, "tsiChangePendingLegSeparator");
            // 
            // tsiCopyVo
            // 
            resources.ApplyResources(this.tsiCopyVo, "tsiCopyVo");
            this.tsiCopyVo.Name = "tsiCopyVo";
            // 
            // tsiEditVo
            // 
            resources.ApplyResources(this.tsiEditVo, "tsiEditVo");
            this.tsiEditVo.Name = "tsiEditVo";
            this.tsiEditVo.Click += new System.EventHandler(this.tsiEditVo_Click);
            // 
            // tsiCancelVo
            // 
            resources.ApplyResources(this.tsiCancelVo, "tsiCancelVo");
            this.tsiCancelVo.Name = "tsiCancelVo";
            this.tsiCancelVo.Click += new System.EventHandler(this.tsiCancelVo_Click);
            // 
            // tsiCopyAndResend
            // 
            resources.ApplyResources(this.tsiCopyAndResend, "tsiCopyAndResend");
            this.tsiCopyAndResend.Name = "tsiCopyAndResend";
            this.tsiCopyAndResend.Click += new System.EventHandler(this.tsiCopyAndResend_Click);
            // 
            // tsiCopyAndComplete
            // 
            resources.ApplyResources(this.tsiCopyAndComplete, "tsiCopyAndComplete");
            this.tsiCopyAndComplete.Name = "tsiCopyAndComplete";
            this.tsiCopyAndComplete.Click += new System.EventHandler(this.tsiCopyAndComplete_Click);
            // 
            // tsiCopyAndRevert
            // 
            resources.ApplyResources(this.tsiCopyAndRevert, "tsiCopyAndRevert");
            this.tsiCopyAndRevert.Name = "tsiCopyAndRevert";
            this.tsiCopyAndRevert.Click += new System.EventHandler(this.tsiCopyAndRevert_Click);
            // 
            // tsiCompleteLegIn
            // 
            resources.ApplyResources(this.tsiCompleteLegIn, "tsiCompleteLegIn");
            this.tsiCompleteLegIn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiDummyItem});
            this.tsiCompleteLegIn.Name = "tsiCompleteLegIn";
            // 
            // tsiDummyItem
            // 
            this.tsiDummyItem.Name = "tsiDummyItem";
            resources.ApplyResources(this.tsiDummyItem, "tsiDummyItem");
            // 
            // tsiCopyOrderParams
            // 
            this.tsiCopyOrderParams.Name = "tsiCopyOrderParams";
            resources.ApplyResources(this.tsiCopyOrderParams, "tsiCopyOrderParams");
            this.tsiCopyOrderParams.Click += new System.EventHandler(this.tsiCopyOrderParams_Click);
            // 
            // tsiPasteOrderParams
            // 
            this.tsiPasteOrderParams.Name = "tsiPasteOrderParams";
            resources.ApplyResources(this.tsiPasteOrderParams, "tsiPasteOrderParams");
            this.tsiPasteOrderParams.Click += new System.EventHandler(this.tsiPasteOrderParams_Click);
            // 
            // tsiCombineOrder
            // 
            this.tsiCombineOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyItemToolStripMenuItem1});
            this.tsiCombineOrder.Name = "tsiCombineOrder";
            resources.ApplyResources(this.tsiCombineOrder, "tsiCombineOrder");
            this.tsiCombineOrder.DropDownOpening += new System.EventHandler(this.tsiCombineOrder_DropDownOpening);
            this.tsiCombineOrder.Click += new System.EventHandler(this.tsiCombineOrder_Click);
            // 
            // dummyItemToolStripMenuItem1
            // 
            this.dummyItemToolStripMenuItem1.Name = "dummyItemToolStripMenuItem1";
            resources.ApplyResources(this.dummyItemToolStripMenuItem1, "dummyItemToolStripMenuItem1");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // tsiShowGraph
            // 
            resources.ApplyResources(this.tsiShowGraph, "tsiShowGraph");
            this.tsiShowGraph.Name = "tsiShowGraph";
            // 
            // tsiNewRealOrder
            // 
            resources.ApplyResources(this.tsiNewRealOrder, "tsiNewRealOrder");
            this.tsiNewRealOrder.Name = "tsiNewRealOrder";
            // 
            // tsiSpreadHistory
            // 
            this.tsiSpreadHistory.Name = "tsiSpreadHistory";
            resources.ApplyResources(this.tsiSpreadHistory, "tsiSpreadHistory");
            this.tsiSpreadHistory.Click += new System.EventHandler(this.tsiSpreadHistory_Click);
            // 
            // tsiAdvanced
            // 
            this.tsiAdvanced.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiShowVirtualOrderParams,
            this.tsiViewStatusHistory});
            this.tsiAdvanced.Name = "tsiAdvanced";
            resources.ApplyResources(this.tsiAdvanced, "tsiAdvanced");
            // 
            // tsiShowVirtualOrderParams
            // 
            this.tsiShowVirtualOrderParams.Name = "tsiShowVirtualOrderParams";
            resources.ApplyResources(this.tsiShowVirtualOrderParams, "tsiShowVirtualOrderParams");
            this.tsiShowVirtualOrderParams.Click += new System.EventHandler(this.tsiShowVirtualOrderParams_Click);
            // 
            // tsiViewStatusHistory
            // 
            this.tsiViewStatusHistory.Name = "tsiViewStatusHistory";
            resources.ApplyResources(this.tsiViewStatusHistory, "tsiViewStatusHistory");
            this.tsiViewStatusHistory.Click += new System.EventHandler(this.tsiViewStatusHistory_Click);
            // 
            // tsiShowLegsSeparator
            // 
            this.tsiShowLegsSeparator.Name = "tsiShowLegsSeparator";
            resources.ApplyResources(this.tsiShowLegsSeparator, "tsiShowLegsSeparator");
            // 
            // tsiGroup2
            // 
            resources.ApplyResources(this.tsiGroup2, "tsiGroup2");
            this.tsiGroup2.Name = "tsiGroup2";
            this.tsiGroup2.Click += new System.EventHandler(this.tsiGroup2_Click);
            // 
            // tsiShowOnlyMainLegs
            // 
            resources.ApplyResources(this.tsiShowOnlyMainLegs, "tsiShowOnlyMainLegs");
            this.tsiShowOnlyMainLegs.Name = "tsiShowOnlyMainLegs";
            this.tsiShowOnlyMainLegs.Click += new System.EventHandler(this.tsiShowOnlyMainLegs_Click);
            // 
            // tsiShowShortLegs
            // 
            this.tsiShowShortLegs.CheckOnClick = true;
            this.tsiShowShortLegs.Name = "tsiShowShortLegs";
            resources.ApplyResources(this.tsiShowShortLegs, "tsiShowShortLegs");
            this.tsiShowShortLegs.Click += new System.EventHandler(this.tsiShowShortLegs_Click);
            // 
            // tsiUngroup2
            // 
            resources.ApplyResources(this.tsiUngroup2, "tsiUngroup2");
            this.tsiUngroup2.Name = "tsiUngroup2";
            this.tsiUngroup2.Click += new System.EventHandler(this.tsiUngroup2_Click);
            // 
            // tsiShowResultLine
            // 
            this.tsiShowResultLine.Name = "tsiShowResultLine";
            resources.ApplyResources(this.tsiShowResultLine, "tsiShowResultLine");
            this.tsiShowResultLine.Click += new System.EventHandler(this.tsiShowResultLine_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // tsiColor
            // 
            this.tsiColor.BackColor = System.Drawing.SystemColors.Control;
            this.tsiColor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiColorSep,
            this.tsiClearColor,
            this.tsiNewColor,
            this.tsiEditColor});
            this.tsiColor.Name = "tsiColor";
            resources.ApplyResources(this.tsiColor, "tsiColor");
            this.tsiColor.DropDownOpening += new System.EventHandler(this.tsiColor_DropDownOpening);
            // 
            // tsiColorSep
            // 
            this.tsiColorSep.Name = "tsiColorSep";
            resources.ApplyResources(this.tsiColorSep, "tsiColorSep");
            // 
            // tsiClearColor
            // 
            this.tsiClearColor.Name = "tsiClearColor";
            resources.ApplyResources(this.tsiClearColor, "tsiClearColor");
            this.tsiClearColor.Click += new System.EventHandler(this.tsiClearColor_Click);
            // 
            // tsiNewColor
            // 
            this.tsiNewColor.Name = "tsiNewColor";
            resources.ApplyResources(this.tsiNewColor, "tsiNewColor");
            this.tsiNewColor.Click += new System.EventHandler(this.tsiNewColor_Click);
            // 
            // tsiEditColor
            // 
            this.tsiEditColor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem8});
            resources.ApplyResources(this.tsiEditColor, "tsiEditColor");
            this.tsiEditColor.Name = "tsiEditColor";
            this.tsiEditColor.DropDownOpening += new System.EventHandler(this.tsiEditColor_DropDownOpening);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // tsiReports
            // 
            this.tsiReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiReportExecByPrices,
            this.tsiReportBySymbols,
            this.tsiReportPxAvg,
            this.tsiReportExecByPricesByOrder,
            this.tsiReportsColumn});
            resources.ApplyResources(this.tsiReports, "tsiReports");
            this.tsiReports.Name = "tsiReports";
            // 
            // tsiReportExecByPrices
            // 
            this.tsiReportExecByPrices.Name = "tsiReportExecByPrices";
            resources.ApplyResources(this.tsiReportExecByPrices, "tsiReportExecByPrices");
            this.tsiReportExecByPrices.Click += new System.EventHandler(this.tsiReportExecByPrices_Click);
            // 
            // tsiReportBySymbols
            // 
            this.tsiReportBySymbols.Name = "tsiReportBySymbols";
            resources.ApplyResources(this.tsiReportBySymbols, "tsiReportBySymbols");
            this.tsiReportBySymbols.Click += new System.EventHandler(this.tsiReportBySymbols_Click);
            // 
            // tsiReportPxAvg
            // 
            this.tsiReportPxAvg.Name = "tsiReportPxAvg";
            resources.ApplyResources(this.tsiReportPxAvg, "tsiReportPxAvg");
            this.tsiReportPxAvg.Click += new System.EventHandler(this.tsiReportPxAvg_Click);
            // 
            // tsiReportExecByPricesByOrder
            // 
            this.tsiReportExecByPricesByOrder.Name = "tsiReportExecByPricesByOrder";
            resources.ApplyResources(this.tsiReportExecByPricesByOrder, "tsiReportExecByPricesByOrder");
            this.tsiReportExecByPricesByOrder.Click += new System.EventHandler(this.tsiReportExecByPricesByOrder_Click);
            // 
            // tsiReportsColumn
            // 
            this.tsiReportsColumn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyItemToolStripMenuItem});
            resources.ApplyResources(this.tsiReportsColumn, "tsiReportsColumn");
            this.tsiReportsColumn.Name = "tsiReportsColumn";
            this.tsiReportsColumn.DropDownOpening += new System.EventHandler(this.tsiReportsColumn_DropDownOpening);
            // 
            // dummyItemToolStripMenuItem
            // 
            this.dummyItemToolStripMenuItem.Name = "dummyItemToolStripMenuItem";
            resources.ApplyResources(this.dummyItemToolStripMenuItem, "dummyItemToolStripMenuItem");
            // 
            // tsiHistory
            // 
            this.tsiHistory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiHistoryOrdersForClient,
            this.tsiHistoryOrdersForStrategy,
            this.tsiHistoryOrdersForOperator,
            this.tsiHistoryOrdersForSymbol});
            resources.ApplyResources(this.tsiHistory, "tsiHistory");
            this.tsiHistory.Name = "tsiHistory";
            // 
            // tsiHistoryOrdersForClient
            // 
            this.tsiHistoryOrdersForClient.Name = "tsiHistoryOrdersForClient";
            resources.ApplyResources(this.tsiHistoryOrdersForClient, "tsiHistoryOrdersForClient");
            this.tsiHistoryOrdersForClient.Click += new System.EventHandler(this.tsiHistoryOrdersForClient_Click);
            // 
            // tsiHistoryOrdersForStrategy
            // 
            this.tsiHistoryOrdersForStrategy.Name = "tsiHistoryOrdersForStrategy";
            resources.ApplyResources(this.tsiHistoryOrdersForStrategy, "tsiHistoryOrdersForStrategy");
            this.tsiHistoryOrdersForStrategy.Click += new System.EventHandler(this.tsiHistoryOrdersForStrategy_Click);
            // 
            // tsiHistoryOrdersForOperator
            // 
            this.tsiHistoryOrdersForOperator.Name = "tsiHistoryOrdersForOperator";
            resources.ApplyResources(this.tsiHistoryOrdersForOperator, "tsiHistoryOrdersForOperator");
            this.tsiHistoryOrdersForOperator.Click += new System.EventHandler(this.tsiHistoryOrdersForOperator_Click);
            // 
            // tsiHistoryOrdersForSymbol
            // 
            this.tsiHistoryOrdersForSymbol.Name = "tsiHistoryOrdersForSymbol";
            resources.ApplyResources(this.tsiHistoryOrdersForSymbol, "tsiHistoryOrdersForSymbol");
            this.tsiHistoryOrdersForSymbol.Click += new System.EventHandler(this.tsiHistoryOrdersForSymbol_Click);
            // 
            // tsiRequestSupport
            // 
            resources.ApplyResources(this.tsiRequestSupport, "tsiRequestSupport");
            this.tsiRequestSupport.Name = "tsiRequestSupport";
            this.tsiRequestSupport.Click += new System.EventHandler(this.tsiRequestSupport_Click);
            // 
            // ctxEraseVirtualOrder
            // 
            this.errorProvider.SetIconAlignment(this.ctxEraseVirtualOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxEraseVirtualOrder.IconAlignment"))));
            this.ctxEraseVirtualOrder.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxEraseVirtualOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiHide,
            this.tsiRestore,
            this.tsiRestoreHiddenOnThisTab,
            this.tsiRestoreHiddenOnAllTabs,
            this.toolStripMenuItem1,
            this.tsiGroup,
            this.tsiUngroup});
            this.ctxEraseVirtualOrder.Name = "ctxUneraseVirtualOrder";
            resources.ApplyResources(this.ctxEraseVirtualOrder, "ctxEraseVirtualOrder");
            this.ctxEraseVirtualOrder.Opening += new System.ComponentModel.CancelEventHandler(this.ctxEraseVirtualOrder_Opening);
            // 
            // tsiHide
            // 
            this.tsiHide.Name = "tsiHide";
            resources.ApplyResources(this.tsiHide, "tsiHide");
            this.tsiHide.Click += new System.EventHandler(this.tsiHide_Click);
            // 
            // tsiRestore
            // 
            this.tsiRestore.Name = "tsiRestore";
            resources.ApplyResources(this.tsiRestore, "tsiRestore");
            // 
            // tsiRestoreHiddenOnThisTab
            // 
            this.tsiRestoreHiddenOnThisTab.Name = "tsiRestoreHiddenOnThisTab";
            resources.ApplyResources(this.tsiRestoreHiddenOnThisTab, "tsiRestoreHiddenOnThisTab");
            this.tsiRestoreHiddenOnThisTab.Click += new System.EventHandler(this.tsiRestoreHiddenOnThisTab_Click);
            // 
            // tsiRestoreHiddenOnAllTabs
            // 
            this.tsiRestoreHiddenOnAllTabs.Name = "tsiRestoreHiddenOnAllTabs";
            resources.ApplyResources(this.tsiRestoreHiddenOnAllTabs, "tsiRestoreHiddenOnAllTabs");
            this.tsiRestoreHiddenOnAllTabs.Click += new System.EventHandler(this.tsiRestoreHiddenOnAllTabs_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // tsiGroup
            // 
            resources.ApplyResources(this.tsiGroup, "tsiGroup");
            this.tsiGroup.Name = "tsiGroup";
            this.tsiGroup.Click += new System.EventHandler(this.tsiGroup_Click);
            // 
            // tsiUngroup
            // 
            resources.ApplyResources(this.tsiUngroup, "tsiUngroup");
            this.tsiUngroup.Name = "tsiUngroup";
            this.tsiUngroup.Click += new System.EventHandler(this.tsiUngroup_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 500000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // btnSelectVo
            // 
            resources.ApplyResources(this.btnSelectVo, "btnSelectVo");
            this.errorProvider.SetIconAlignment(this.btnSelectVo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSelectVo.IconAlignment"))));
            this.btnSelectVo.Name = "btnSelectVo";
            this.toolTip.SetToolTip(this.btnSelectVo, resources.GetString("btnSelectVo.ToolTip"));
            this.btnSelectVo.UseVisualStyleBackColor = true;
            this.btnSelectVo.Click += new System.EventHandler(this.btnSelectVo_Click);
            // 
            // btnNewRealOrder
            // 
            resources.ApplyResources(this.btnNewRealOrder, "btnNewRealOrder");
            this.errorProvider.SetIconAlignment(this.btnNewRealOrder, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnNewRealOrder.IconAlignment"))));
            this.btnNewRealOrder.Name = "btnNewRealOrder";
            this.toolTip.SetToolTip(this.btnNewRealOrder, resources.GetString("btnNewRealOrder.ToolTip"));
            this.btnNewRealOrder.UseVisualStyleBackColor = true;
            this.btnNewRealOrder.Click += new System.EventHandler(this.btnNewRealOrder_Click);
            // 
            // picAutoFilterInfo
            // 
            resources.ApplyResources(this.picAutoFilterInfo, "picAutoFilterInfo");
            this.picAutoFilterInfo.Name = "picAutoFilterInfo";
            this.picAutoFilterInfo.TabStop = false;
            this.toolTip.SetToolTip(this.picAutoFilterInfo, resources.GetString("picAutoFilterInfo.ToolTip"));
            // 
            // ctxVirtualOrdersExtra
            // 
            this.errorProvider.SetIconAlignment(this.ctxVirtualOrdersExtra, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxVirtualOrdersExtra.IconAlignment"))));
            this.ctxVirtualOrdersExtra.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxVirtualOrdersExtra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSort,
            this.tsiLoadSave});
            this.ctxVirtualOrdersExtra.Name = "ctxLoadSave";
            resources.ApplyResources(this.ctxVirtualOrdersExtra, "ctxVirtualOrdersExtra");
            // 
            // tsiSort
            // 
            this.tsiSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSortByNumLegsSymbolSideClient});
            this.tsiSort.Name = "tsiSort";
            resources.ApplyResources(this.tsiSort, "tsiSort");
            // 
            // tsiSortByNumLegsSymbolSideClient
            // 
            this.tsiSortByNumLegsSymbolSideClient.Name = "tsiSortByNumLegsSymbolSideClient";
            resources.ApplyResources(this.tsiSortByNumLegsSymbolSideClient, "tsiSortByNumLegsSymbolSideClient");
            this.tsiSortByNumLegsSymbolSideClient.Click += new System.EventHandler(this.tsiSortByNumLegsSymbolSideClient_Click);
            // 
            // tsiLoadSave
            // 
            this.tsiLoadSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMakeVirtualOrderColumnsDefault});
            this.tsiLoadSave.Name = "tsiLoadSave";
            resources.ApplyResources(this.tsiLoadSave, "tsiLoadSave");
            // 
            // tsiMakeVirtualOrderColumnsDefault
            // 
            this.tsiMakeVirtualOrderColumnsDefault.Name = "tsiMakeVirtualOrderColumnsDefault";
            resources.ApplyResources(this.tsiMakeVirtualOrderColumnsDefault, "tsiMakeVirtualOrderColumnsDefault");
            this.tsiMakeVirtualOrderColumnsDefault.Click += new System.EventHandler(this.tsiMakeVirtualOrderColumnsDefault_Click);
            // 
            // ctxRealOrdersExtra
            // 
            this.errorProvider.SetIconAlignment(this.ctxRealOrdersExtra, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxRealOrdersExtra.IconAlignment"))));
            this.ctxRealOrdersExtra.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxRealOrdersExtra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.carregarSalvarToolStripMenuItem});
            this.ctxRealOrdersExtra.Name = "ctxRealOrdersExtra";
            resources.ApplyResources(this.ctxRealOrdersExtra, "ctxRealOrdersExtra");
            // 
            // carregarSalvarToolStripMenuItem
            // 
            this.carregarSalvarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiMakeRealOrderColumnsDefault});
            this.carregarSalvarToolStripMenuItem.Name = "carregarSalvarToolStripMenuItem";
            resources.ApplyResources(this.carregarSalvarToolStripMenuItem, "carregarSalvarToolStripMenuItem");
            // 
            // tsiMakeRealOrderColumnsDefault
            // 
            this.tsiMakeRealOrderColumnsDefault.Name = "tsiMakeRealOrderColumnsDefault";
            resources.ApplyResources(this.tsiMakeRealOrderColumnsDefault, "tsiMakeRealOrderColumnsDefault");
            this.tsiMakeRealOrderColumnsDefault.Click += new System.EventHandler(this.tsiMakeRealOrderColumnsDefault_Click);
            // 
            // ctxGroupOrdersBy
            // 
            this.errorProvider.SetIconAlignment(this.ctxGroupOrdersBy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxGroupOrdersBy.IconAlignment"))));
            this.ctxGroupOrdersBy.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxGroupOrdersBy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiGroupOrdersByOrders,
            this.tsiGroupOrdersByExecPrices,
            this.tsiGroupOrdersByExec,
            this.tsiGroupOrdersByCoef,
            this.toolStripMenuItem2,
            this.tsiOnlyExecutedItems});
            this.ctxGroupOrdersBy.Name = "ctxGroupOrdersBy";
            resources.ApplyResources(this.ctxGroupOrdersBy, "ctxGroupOrdersBy");
            // 
            // tsiGroupOrdersByOrders
            // 
            resources.ApplyResources(this.tsiGroupOrdersByOrders, "tsiGroupOrdersByOrders");
            this.tsiGroupOrdersByOrders.Name = "tsiGroupOrdersByOrders";
            this.tsiGroupOrdersByOrders.Click += new System.EventHandler(this.tsiGroupOrdersByOrders_Click);
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
        }

        #endregion
    }
}
