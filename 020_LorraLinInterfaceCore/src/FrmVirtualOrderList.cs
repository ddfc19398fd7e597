/*
 * Declares the fields of a Windows Forms window class derived from FrmBase and implementing IForm,
 * built around two grids, dtgVo and dtgRo. Both grids are typed through the SafeDataGridView
 * alias, whose target is TryCatchDataGridView in this same namespace. Alongside them it keeps
 * list-sync objects over IRealOrderItem and IVirtualOrderItem with four different key types,
 * filter objects and FilterGroup sets, UiSignal and TimerUiSignal triggers, and resize helpers.
 * The rest is a long run of control, menu item and column fields. No methods are declared, so each
 * field holds its type's default (null, false or 0) until something assigns it.
 */
using SafeDataGridView = LorraLin.Interface.Core.TryCatchDataGridView;
using welterix.Common.UI.Controls;
using EFMsgs;
using IxnoZa.Structures;

using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core.UiControls;
using LorraLin.Interface.Core.UiSupport;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using LorraLin.Broker;
using LorraLin.Logging;
using ZenraVan;
using Newtonsoft.Json;
using LorraLin.App;
using TimerUiSignal = LorraLin.Common.UI.TimerUiSignal;
using UiSignal = LorraLin.Common.UI.UiSignal;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// As a const int this is fixed at compile time: every use reads the literal 32, and
        /// changing it means rebuilding rather than setting it at run time.
        /// </summary>
        const int RO_HISTORY_NUM_ITEMS = 32; // rows
        /// <summary>
        /// Integer width constant set next to BTN_NO_SIDE_COLUMN_WIDTH; the two together come to
        /// 116 + 36 = 152, and both are compile-time values.
        /// </summary>
        const int BTN_BUY_SELL_COLUMN_WIDTH = 116;
        const int BTN_NO_SIDE_COLUMN_WIDTH = 36;
        /// <summary>
        /// Holds long ids, unlike _selectedVoItems, which holds item objects. The list starts as
        /// null, so it must be created before anything is added to it.
        /// </summary>
        List<long> _lastSelectedVoItemIds;
        /// <summary>
        /// As an int field it starts at 0, which is also a valid first index, so nothing in its
        /// value alone marks that no leg has been chosen yet.
        /// </summary>
        int _selectedVoLegIndex;
        /// <summary>
        /// Nullable bool with three states: null, true and false. It starts as null, which is not
        /// equal to false, so a test written as == false does not match the initial value; only !=
        /// true or HasValue checks cover it.
        /// </summary>
        bool? _allVoSelected;
        /// <summary>
        /// Like every bool field here, it starts false and stays so until assigned.
        /// </summary>
        bool _callBackTriggered;
        bool _clientIsUpdating;
        /// <summary>
        /// Declared through the ICollection&lt;DateTime&gt; interface, so any collection type can
        /// be assigned, and it starts null. DateTime equality compares ticks only and ignores Kind,
        /// so two values that differ only in Kind count as the same element in a set.
        /// </summary>
        ICollection<DateTime> _datesToRequest;
        bool _scheduledPackVoOrdering;
        bool _historyTab;
        bool _filterStartDroppedDown;
        bool _filterEndDroppedDown;
        /// <summary>
        /// Single helper instance; it is null until created.
        /// </summary>
        DtgDragReordering _dtgDragReordering;
        VoListMissLegOptions _voListMissLegOptions;
        /// <summary>
        /// An XmlElement stays owned by the XmlDocument it came from. Appending it to a different
        /// document raises an exception unless it is first brought over with ImportNode.
        /// </summary>
        private XmlElement _configElement;
        // Real Order
        LorraLin.Common.UI.IListDataSync<long, IRealOrderItem> _roSync;
        /// <summary>
        /// Second of three IListDataSync fields over IRealOrderItem. The one above is keyed by
        /// long, this one by string, and the next by tuple&lt;long, double&gt;. The
        /// LorraLin.Common.UI namespace has only two type aliases imported at the top, not a using
        /// directive, so the interface is written with its full namespace.
        /// </summary>
        LorraLin.Common.UI.IListDataSync<string, IRealOrderItem> _roByExecSync;
        /// <summary>
        /// Because C# is case-sensitive, lowercase tuple is a different type from System.Tuple.
        /// Lookups by this key depend on how that type compares its long and double parts; if the
        /// double is compared by value, prices that differ only by rounding make different keys.
        /// </summary>
        LorraLin.Common.UI.IListDataSync<tuple<long, double>, IRealOrderItem> _roByExecPriceSync;
        /// <summary>
        /// Holds item objects rather than ids, in contrast to _lastSelectedVoItemIds. It starts
        /// null until a list is assigned.
        /// </summary>
        List<IVirtualOrderItem> _selectedVoItems;
        /// <summary>
        /// Int counter that starts at 0. In C#'s default unchecked arithmetic, going past
        /// 2,147,483,647 wraps it to a negative number.
        /// </summary>
        int _rowsPainted;

        // Virtual Order
        List<IVirtualOrderItem> _selectedExpandedVoItems;
        /// <summary>
        /// The only virtual order sync, keyed by tuple&lt;long, int&gt;. It has two values per key,
        /// where the real order syncs use a long, a string, or a long and a double.
        /// </summary>
        LorraLin.Common.UI.IListDataSync<tuple<long, int>, IVirtualOrderItem> _voSync;
        DataGridViewHighlight _voHighlight;

        /// <summary>
        /// A VirtualOrderFilter, which is a separate type from the RealOrderFilter held in
        /// _roFilter. The two filters share no field.
        /// </summary>
        VirtualOrderFilter _voFilter;
        /// <summary>
        /// FilterGroup over free string values, as is _voRobotIdFilterGroup. _roStatusFilterGroup
        /// is typed by RealOrderStatus instead, so its entries come from that type rather than from
        /// arbitrary text.
        /// </summary>
        FilterGroup<string> _voEnteringFirmNameFilterGroup;
        FilterGroup<string> _voRobotIdFilterGroup;
        /// <summary>
        /// Uses the TimerUiSignal alias from the top of the file. That is a different type from the
        /// UiSignal alias used by the plain signal fields, so the two groups cannot be swapped for
        /// each other.
        /// </summary>
        TimerUiSignal _roAutoScrollSignal;
        PauseResumeOptions _pauseButtonOption;
        /// <summary>
        /// Generic over VoColumnGroups, so its columns are handled through that group type.
        /// _dtgRealOrderColumnManager is a plain DtgColumnManager with no group parameter.
        /// </summary>
        GroupedDtgColumnManager<VoColumnGroups> _dtgVirtualOrderColumnManager;
        DtgColumnManager _dtgRealOrderColumnManager;
        TimerUiSignal _dtgVoButtonUpdateSignal;
        /// <summary>
        /// Plain UiSignal, like the three fields after it; the TimerUiSignal fields around them are
        /// a separate type.
        /// </summary>
        UiSignal _dtgVoScrolled;
        UiSignal _refreshRoList;
        UiSignal _updateSentOrdersTextSignal;
        UiSignal _numReceivedMsgs;

        /// <summary>
        /// From here on, fields carry an explicit private modifier. A class member without one is
        /// private anyway in C#, so both groups have the same access.
        /// </summary>
        private UiSignal _updateFilterSignal;
        private TimerUiSignal _roAddedOrUpdatedSignal;
        private TimerUiSignal _voAddedOrUpdatedSignal;
        private OrderFormUtils _utils;

        // real order list
        RealOrderFilter _roFilter;
        /// <summary>
        /// FilterGroup typed by RealOrderStatus; compare the string-typed groups used for the
        /// virtual order filter.
        /// </summary>
        FilterGroup<RealOrderStatus> _roStatusFilterGroup;

        private NotifyProcessor _notifyProcessor;
        /// <summary>
        /// Held only through the IDisposable interface, so the object it refers to is ended by
        /// calling Dispose. Overwriting the field without disposing first leaves the earlier object
        /// undisposed.
        /// </summary>
        private IDisposable _filterCollapseChangingLock;
        /// <summary>
        /// Starts false and stays false until assigned, like the other bool flags in the class.
        /// </summary>
        private bool _stateLoaded;

        /// <summary>
        /// Holds a single OrderSide value, starting at that type's default until assigned.
        /// </summary>
        private OrderSide _contextMenuOrderSide;

        /// <summary>
        /// Holds a single ShowRoModes value, starting at that type's default.
        /// </summary>
        private ShowRoModes _showRealOrdersMode;

        /* shortcuts */
        ShortcutHandler _shortcutHandler;

        /// <summary>
        /// The type is written with its full namespace even though LorraLin.Common.Utils is
        /// imported. That fixes this field to that namespace's IRegistry, whatever other imported
        /// namespaces declare.
        /// </summary>
        LorraLin.Common.Utils.IRegistry _context;
        /// <summary>
        /// Names a column by string rather than holding a DataGridViewColumn reference. It starts
        /// null.
        /// </summary>
        string _contextMenuStripColumn;
        /// <summary>
        /// A single item reference, null until set, and separate from the lists of selected items.
        /// </summary>
        IVirtualOrderItem _contextMenuClickedVoItem;

        // refresh VO Executions in GUI
        VirtualOrder _vo;
        /// <summary>
        /// Plain UiSignal, separate from the TimerUiSignal fields.
        /// </summary>
        UiSignal _refreshVoListSignal;
        HistoryLoaderLabelProgress _historyLoaderLabelProgress;

        /// <summary>
        /// Six BtnResize fields follow, then five TlpManualResize fields. Each starts null and has
        /// to be created before use.
        /// </summary>
        private BtnResize _btnCancelResize;
        private BtnResize _btnReplaceResize;
        private BtnResize _btnSelectAllResize;
        private BtnResize _btnHideResize;
        private BtnResize _btnPauseResumeResize;
        private BtnResize _btnSelectGroupResize;
        /// <summary>
        /// First of the five TlpManualResize fields; like the BtnResize fields above, it is null
        /// until created.
        /// </summary>
        private TlpManualResize _tlpResize;
        private TlpManualResize _tlpResizeReplace;
        private TlpManualResize _tlpResizeCancel;
        private TlpManualResize _tlpResizeHide;
        private TlpManualResize _tlpResizeSpeed;

        /// <summary>
        /// A container of the kind Windows Forms designers create to hold components such as
        /// ToolTip, Timer and ErrorProvider. Disposing the container disposes every component that
        /// was added to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlVo;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.Button btnReplaceVo;
        private System.Windows.Forms.Button btnSell;
        private System.Windows.Forms.Panel pnlRo;
        private System.Windows.Forms.Button btnSelectVo;
        /// <summary>
        /// Declared through the SafeDataGridView alias, so its actual type is TryCatchDataGridView;
        /// dtgVo further down uses the same alias.
        /// </summary>
        private SafeDataGridView dtgRo;
        private welterix.Common.UI.Controls.CollapsePanel collapsePanel;
        private System.Windows.Forms.CheckBox chkSellList;
        private System.Windows.Forms.CheckBox chkBuyList;
        private System.Windows.Forms.Label lblVoStatusFilter;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnPauseResume;
        /// <summary>
        /// A ContextMenuStrip appears on right-click only when it is set as some control's
        /// ContextMenuStrip property, or when code calls Show on it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ctxPauseResume;
        private System.Windows.Forms.ToolStripMenuItem tmiResume;
        private System.Windows.Forms.ToolStripMenuItem tmiSuspend;
        /// <summary>
        /// An image column, as is colSpeed; every other column field in the class is a text box
        /// column except colManual, which is a checkbox column.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.Button btnMakeFaster;
        private System.Windows.Forms.Button btnMakeSlower;
        private System.Windows.Forms.ToolStripMenuItem tmiCancel;
        private System.Windows.Forms.ContextMenuStrip ctxOrderSpeed;
        private System.Windows.Forms.ToolStripMenuItem tmiMakeSlower;
        private System.Windows.Forms.ToolStripMenuItem tmiMakeFaster;
        private System.Windows.Forms.ContextMenuStrip ctxVoList;
        private System.Windows.Forms.ToolStripMenuItem tsiShowGraph;
        private System.Windows.Forms.Button btnHide;
        private System.Windows.Forms.ContextMenuStrip ctxEraseVirtualOrder;
        private System.Windows.Forms.ToolStripMenuItem tsiHide;
        private System.Windows.Forms.ToolStripMenuItem tsiRestore;
        private System.Windows.Forms.ToolStripMenuItem tsiGroup;
        private System.Windows.Forms.ToolStripMenuItem tsiUngroup;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Label lblRoStatusFilter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.FlowLayoutPanel pnlRoStatus;
        private System.Windows.Forms.Button btnNewRealOrder;
        /// <summary>
        /// One ToolTip component can hold text for many controls through SetToolTip, so a single
        /// field can cover several controls.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem tsiNewRealOrder;
        /// <summary>
        /// ErrorProvider shows an icon, with the text given to SetError, beside the control it is
        /// set on.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel pnlUpdating;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblNumReceivedMsgs;
        private System.Windows.Forms.Label lblCloseUpdatingMsg;
        private System.Windows.Forms.Label lblStrategyFilter;
        private System.Windows.Forms.ContextMenuStrip ctxVirtualOrdersExtra;
        private System.Windows.Forms.ToolStripMenuItem tsiLoadSave;
        private System.Windows.Forms.ToolStripMenuItem tsiMakeVirtualOrderColumnsDefault;
        private System.Windows.Forms.ContextMenuStrip ctxRealOrdersExtra;
        private System.Windows.Forms.ToolStripMenuItem carregarSalvarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsiMakeRealOrderColumnsDefault;
        private System.Windows.Forms.ContextMenuStrip ctoRealOrder;
        private System.Windows.Forms.ToolStripMenuItem tsiReplace;
        private System.Windows.Forms.ToolStripMenuItem tsiCancel;
        private System.Windows.Forms.ContextMenuStrip ctxGroupOrdersBy;
        private System.Windows.Forms.ToolStripMenuItem tsiGroupOrdersByOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiGroupOrdersByExecPrices;
        private System.Windows.Forms.ToolStripMenuItem tsiGroupOrdersByExec;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsiOnlyExecutedItems;
        private System.Windows.Forms.ToolStripMenuItem tsiGroupOrdersByCoef;
        private System.Windows.Forms.FlowLayoutPanel tlpSentOrdersButtons;
        private System.Windows.Forms.ToolStripMenuItem tsiAdvanced;
        private System.Windows.Forms.ToolStripMenuItem tsiShowVirtualOrderParams;
        private System.Windows.Forms.ToolStripSeparator tsiShowLegsSeparator;
        private System.Windows.Forms.ToolStripMenuItem tsiShowShortLegs;
        private System.Windows.Forms.ToolStripMenuItem tsiShowOnlyMainLegs;
        private System.Windows.Forms.ToolStripMenuItem tsiEditVo;
        private System.Windows.Forms.ToolStripMenuItem tsiCancelVo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyAndResend;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tsiReports;
        private System.Windows.Forms.ToolStripMenuItem tsiReportExecByPrices;
        private System.Windows.Forms.ToolStripSeparator tsiChangePendingLegSeparator;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegCurSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegOtherSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegLast;
        private System.Windows.Forms.ToolStripMenuItem tsiShowPendingLegDialog;
        private LorraLin.Interface.Core.UiControls.UcQuickOrderShortcut ucQuickOrderShortcut;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyAndRevert;
        private System.Windows.Forms.ToolStripMenuItem tsiHistory;
        private System.Windows.Forms.ToolStripMenuItem tsiHistoryOrdersForClient;
        private System.Windows.Forms.ToolStripMenuItem tsiHistoryOrdersForStrategy;
        private System.Windows.Forms.ToolStripMenuItem tsiHistoryOrdersForOperator;
        private System.Windows.Forms.ToolStripMenuItem tsiHistoryOrdersForSymbol;
        private System.Windows.Forms.ContextMenuStrip ctxShowRealOrderModes;
        private System.Windows.Forms.ToolStripMenuItem tsiShowRealOrdersForSelectedVirtualOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiShowRealOrdersForSelectedVirtualOrdersLegs;
        private System.Windows.Forms.ToolStripMenuItem tsiShowAllRealOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiReportExecByPricesByOrder;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyVo;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegs;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegsCurSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegsOtherSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegsLast;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem tsiGroup2;
        private System.Windows.Forms.ToolStripMenuItem tsiUngroup2;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeRoCurSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeRoOtherSide;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeRoLast;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsiRoCopyAndResend;
        private System.Windows.Forms.ToolStripMenuItem tsiColor;
        private System.Windows.Forms.ToolStripSeparator tsiColorSep;
        private System.Windows.Forms.ToolStripMenuItem tsiNewColor;
        private System.Windows.Forms.ToolStripMenuItem tsiClearColor;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyAndComplete;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem tsiAutoScroll;
        private LorraLin.Interface.Core.UiSupport.UcFloattingInput ucAutoFilter;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyRo;
        private System.Windows.Forms.Button btnRefreshVos;
        private System.Windows.Forms.ToolStripMenuItem tsiReportBySymbols;
        private System.Windows.Forms.ToolStripMenuItem tsiViewStatusHistory;
        private System.Windows.Forms.CheckBox chkVoMissLegNo;
        private System.Windows.Forms.CheckBox chkVoMissLegAll;
        private System.Windows.Forms.CheckBox chkVoMissLegYes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem tsiSpreadHistory;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.FlowLayoutPanel flpRobotId;
        private System.Windows.Forms.FlowLayoutPanel flpEnteringFirmName;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegInc;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegsInc;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegOptionsAbove;
        private System.Windows.Forms.FlowLayoutPanel flpSentOrderOptions;
        private System.Windows.Forms.Label lblSentOrderFilterPreset;
        private System.Windows.Forms.PictureBox picSentOrderFilterPreset;
        private System.Windows.Forms.ContextMenuStrip ctxSentOrderOptions;
        private System.Windows.Forms.ToolStripMenuItem tsiSentOrderPresetAllOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiSentOrderPresetOpenOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiSentOrderPresetMissingOrders;
        private System.Windows.Forms.ToolStripMenuItem tsiFormatField;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegDec;
        private System.Windows.Forms.ToolStripMenuItem tsiChangeAllPendingLegsDec;
        private System.Windows.Forms.ToolStripMenuItem tsiReportPxAvg;
        private System.Windows.Forms.ToolStripMenuItem tsiReportsColumn;
        private System.Windows.Forms.ToolStripMenuItem dummyItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsiCombineOrder;
        private System.Windows.Forms.ToolStripMenuItem dummyItemToolStripMenuItem1;
        private System.Windows.Forms.Label lblVoStatus;
        private System.Windows.Forms.ToolStripMenuItem tsiSort;
        private System.Windows.Forms.ToolStripMenuItem tsiSortByNumLegsSymbolSideClient;
        private System.Windows.Forms.ToolStripMenuItem tsiChangePendingLegNoChange;
        private System.Windows.Forms.ToolStripMenuItem tsiEditColor;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ContextMenuStrip ctxColorOptions;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem movedownToolStripMenuItem;
        private System.Windows.Forms.Button btnNoSideDropdown;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem tsiOnHoldOnMarket;
        private System.Windows.Forms.ToolStripMenuItem tsiShowResultLine;
        private System.Windows.Forms.Label lblFilterDesc;
        private System.Windows.Forms.Panel pnlFilterDesc;
        private System.Windows.Forms.Label lblVoFilterTitle;
        private System.Windows.Forms.Label lblRobotHistory;
        private System.Windows.Forms.TableLayoutPanel tlpFilter;
        private System.Windows.Forms.TableLayoutPanel tlpSideMissLegBrokerRobot;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.CheckBox chkFilterPushOrders;
        private System.Windows.Forms.CheckBox chkFilterNonPushOrders;
        /// <summary>
        /// tmEnableVoCtx, tmEnableRoCtx and tmHideRequestHistory are System.Windows.Forms.Timer
        /// instances. This timer raises Tick on the UI thread and only while Enabled is true, so
        /// its handlers can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer tmEnableVoCtx;
        private System.Windows.Forms.Timer tmEnableRoCtx;
        private System.Windows.Forms.ToolStripMenuItem tsiRestoreHiddenOnThisTab;
        private System.Windows.Forms.ToolStripMenuItem tsiRestoreHiddenOnAllTabs;
        private System.Windows.Forms.Timer tmHideRequestHistory;
        private System.Windows.Forms.Button btnReplaceRealOrder;
        private System.Windows.Forms.Button btnCancelRealOrder;
        private System.Windows.Forms.Button btnRealOrderShowOptions;
        private System.Windows.Forms.Button btnGroupOrdersBy;
        private System.Windows.Forms.Button btnUpdateRealOrders;
        private System.Windows.Forms.Label lblRoExecCoef;
        private System.Windows.Forms.TextBox txtRoExecCoef;
        /// <summary>
        /// Column fields from here through colRePrint are DataGridViewTextBoxColumn, except
        /// colManual.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colRealOrderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVirtualOrderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSenderTargetCompID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParentExecId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTransactTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSendTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBuySell;
        /// <summary>
        /// A checkbox column. A click on its cell is held as a pending edit and only reaches the
        /// cell value after CommitEdit or after the current cell changes.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn colManual;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientAccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoTraderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoAcessorCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrossId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClOrdId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrigClOrdId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExchange;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSecurityId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriceLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriceLimitNoReplace;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSendQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSentQtyNoReplace;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoOpenQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRemainingQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCoefficient;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVolume;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRealStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTimeInForce;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderReason;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoUserText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOmsSpan;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOmsSpanUnformatted;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOmsSpan2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRoPrint;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRePrint;
        private System.Windows.Forms.ToolStripMenuItem tsiCopyOrderParams;
        private System.Windows.Forms.ToolStripMenuItem tsiPasteOrderParams;
        private System.Windows.Forms.FlowLayoutPanel flpSentOrders;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Same SafeDataGridView alias as dtgRo, so both grids share the TryCatchDataGridView type.
        /// </summary>
        private SafeDataGridView dtgVo;
        private System.Windows.Forms.ToolStripMenuItem tsiRequestSupport;
        private System.Windows.Forms.PictureBox picAutoFilterInfo;
        private System.Windows.Forms.Label lblStartDateTitle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkFilterRange;
        /// <summary>
        /// A DateTimePicker's Value is a full DateTime, so even when the control shows only a date,
        /// the time part is still present and need not be midnight.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpFilterStart;
        private System.Windows.Forms.FlowLayoutPanel flpRequestHistory;
        private System.Windows.Forms.Button btnRequestHistory;
        private System.Windows.Forms.Label lblRequestHistory;
        private System.Windows.Forms.Label lblHistoryRequestProgress;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtAutoFilter;
        private System.Windows.Forms.Label lblUserText;
        /// <summary>
        /// Independent of dtpFilterStart; nothing in either control keeps this Value at or after
        /// the start picker's Value.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpFilterEnd;
        private System.Windows.Forms.TableLayoutPanel tblFilter0;
        private System.Windows.Forms.TableLayoutPanel tlpBottonButtons;
        private System.Windows.Forms.Panel pnlBuyAndSell;
        private System.Windows.Forms.Panel pnlGroup;
        private System.Windows.Forms.TableLayoutPanel tlpGroupMembers;
        private System.Windows.Forms.Label lblQtyGroupMember;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.Button btnSelectGroup;
        private System.Windows.Forms.TableLayoutPanel tlpReplace;
        private System.Windows.Forms.Button btnEraseExtension;
        private System.Windows.Forms.Button btnPauseResumeExtension;
        /// <summary>
        /// Column fields from here through colVePrint are DataGridViewTextBoxColumn, except
        /// colSpeed.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colCreateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoRobotId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVirtualOrder;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoOrderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPushId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoClOrdId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoOrigClOrdId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAuthID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVirtSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEnteringFirm;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEnteringFirmName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoSymbol0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoSymbol1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderSide;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumEffectiveLegs;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStrategy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStrategyParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoClientAccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTraderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTraderRole;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoAcessorCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIssuer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrigTraderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOnBehalfOfTraderId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserText;
        /// <summary>
        /// An image column, whose cells take an Image or Icon value rather than text.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn colSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriority;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoQty0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoQty1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLeavesQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoExecQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoExecQty0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoExecQty1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoOrderQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFinancialLim;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketIgnoredQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLMarketAccumQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartSniperPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartSniperQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketParticipation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVirtTotalValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVwapInterval;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoPriceLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInputPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketDif;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSelCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUsedCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopSendCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopTriggerCoef;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAvgPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDayPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOpenQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOpenPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colShortQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colShortPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCoefOnMissResolution;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCoefOnMissLegPxInc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBestCounterOffer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGain;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoPercGain;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoOmsSpan;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecDelta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketDelta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExecVega;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketVega;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastRealExecTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastRealSendTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSuspendTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrSent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrExecuted;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrCanceled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrRejected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrReplaced;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNrOverrun;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSendingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLatencyInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVoPrint;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVePrint;
        private System.Windows.Forms.ToolStripMenuItem tsiCompleteLegIn;
        private System.Windows.Forms.ToolStripMenuItem tsiDummyItem;
        private System.Windows.Forms.TableLayoutPanel tlpHide;
        private System.Windows.Forms.TableLayoutPanel tlpSpeed;
        private System.Windows.Forms.TableLayoutPanel tlpSelectAndCancel;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnCancelExtension;
        /// <summary>
        /// The first of seven Telerik RadCheckedDropDownList fields, from cddlTraderId to
        /// cddlUserText. Each lets several items be ticked at once, so each holds a set of choices
        /// rather than a single selected value.
        /// </summary>
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlTraderId;
        /// <summary>
        /// A Telerik theme component. Telerik controls pick up this theme when their ThemeName
        /// names it.
        /// </summary>
        private Telerik.WinControls.Themes.Windows11Theme windows11Theme1;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlVoSymbol;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlVoAccount;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlVoUnderlyingSymbol;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlStrategies;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlVoStatus;
        private Telerik.WinControls.UI.RadCheckedDropDownList cddlUserText;
    }
}
