/*
 * Backs an order-import window: a grid bound to a DataTable whose typed columns hold order fields,
 * where a suffix of 0 or 1 names the leg. The constructor builds the window in a fixed order. It
 * creates the designer controls, stores the registry, binds the grid, fills the option combos,
 * defines the table schema, and tags the grid columns with a ColumnAndIndex that links each to a
 * Columns value and a leg index. Only then does it hook row changes, the price input mask, a timer
 * signal that calls SimulateImport, and the strategy value request's message receiver. The fields
 * hold import state shared by the form's other members.
 */
using LorraLin.Fix;
using LorraLin.Common.Utils;
using LorraLin.App;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Properties = LorraLin.Interface.Core.Properties;
using LorraLin.ClientServer;
using System.Media;
using LorraLin.InterfaceServer.Core;
using System.Collections.Concurrent;
using LorraLin.Interface.Core.Properties;
using LorraLin.Common;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Character limit for text shown in a message box, held as a compile-time constant so it
        /// costs no field per form.
        /// </summary>
        const int MsgBoxMaxChars = 3000;



        /// <summary>
        /// The registry passed in must be usable at once, because the constructor reads an
        /// IFormatProvider from it before returning. A null context fails with a
        /// NullReferenceException when the input mask is built.
        /// </summary>
        public FrmImport(IRegistry context)
        {
            // Must run first: it creates every designer control that the rest of the constructor
            // touches, such as tlpOptions, dtg, the combos and the checkboxes. Moving any line
            // above it would hit null fields.
            InitializeComponent();
            // Stored before the combo updates and the input mask, since the mask's handler reads
            // the format provider from _context in this constructor.
            _context = context;
            // The option rows' styles, read by index (Mono applies no layout settings from the form's resources).
            for (int row = 0; row < 8; row++)
                tlpOptions.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));

            // Without this, binding the table below would make the DataGridView add a column for
            // every DataTable column, next to the designer columns, so ClOrdID and the others
            // would show twice or unwanted.
            dtg.AutoGenerateColumns = false;

            // With Sorted on, the ComboBox keeps its items in alphabetical order, whatever order
            // the Update methods below add them in.
            cmbOrderType.Sorted = true;
            cmbPortfolioSource.Sorted = true;

            // The grid and the rest of the form share this one DataTable, so rows typed or pasted
            // into dtg are the rows that _table holds and raises RowChanged for.
            dtg.DataSource = _table;
            EditableDataGrid grid = new EditableDataGrid(dtg);


            // These six calls fill the option controls. They come after _context is set and before
            // the table has columns or the RowChanged hook, so nothing they trigger can reach
            // OnRowChanged.
            UpdateCmbLanguage();
            UpdateCmbOrderType();
            UpdateCmbPriceType();
            UpdateCmbPortfolioSource();
            UpdateUserText();
            UpdateCmbQtyRoundingType();

            // Columns added without a type default to string in a DataTable. The typed ones
            // convert assigned values to their type and throw when that fails: writing "abc" into
            // OrderQty0 (double) raises an ArgumentException rather than storing text. The column
            // names are what grid columns bind to, so a rename here must match the grid's
            // bindings.
            _table.Columns.Add("ClOrdID");
            _table.Columns.Add("Symbol0");
            _table.Columns.Add("Symbol1");
            _table.Columns.Add("HedgeSymbol");
            // Typed with the FIX Side enum, so a cell holds a Side value and not free text. The
            // same holds for Side1.
            _table.Columns.Add("Side0", typeof(Side));
            _table.Columns.Add("Side1", typeof(Side));
            _table.Columns.Add("OrderQty0", typeof(double));
            _table.Columns.Add("OrderQty1", typeof(double));
            _table.Columns.Add("JumpQty0", typeof(double));
            _table.Columns.Add("JumpQty1", typeof(double));
            // Book depths and ChangeInterval are int, so a fractional entry such as 2.5 cannot be
            // stored as it stands, unlike the double columns around them.
            _table.Columns.Add("BookDepth0", typeof(int));
            _table.Columns.Add("BookDepth1", typeof(int));
            _table.Columns.Add("ChangeInterval", typeof(int));
            _table.Columns.Add("FinancialLim0", typeof(double));
            _table.Columns.Add("FinancialLim1", typeof(double));
            _table.Columns.Add("Coefficient", typeof(double));
            _table.Columns.Add("PriceLimit0", typeof(double));
            _table.Columns.Add("PriceLimit1", typeof(double));
            _table.Columns.Add("MinVolumeParticipation0", typeof(double));
            _table.Columns.Add("MaxVolumeParticipation0", typeof(double));
            _table.Columns.Add("MinVolumeParticipation1", typeof(double));
            _table.Columns.Add("MaxVolumeParticipation1", typeof(double));
            _table.Columns.Add("PriceInitOrderLossInc", typeof(double));
            _table.Columns.Add("OrderLossInc", typeof(double));
            _table.Columns.Add("ReductionSendPx", typeof(double));
            _table.Columns.Add("ReductionTriggerPx", typeof(double));
            _table.Columns.Add("ReductionPerc", typeof(double));
            _table.Columns.Add("GainTriggerPx", typeof(double));
            _table.Columns.Add("GainSendPx", typeof(double));
            _table.Columns.Add("EntryTriggerPx", typeof(double));
            _table.Columns.Add("EntrySendPx", typeof(double));
            _table.Columns.Add("StopTriggerPx", typeof(double));
            _table.Columns.Add("StopSendPx", typeof(double));
            // ClientAccount and ClientAccount2 are the two account cells. Their grid columns are
            // tagged with leg indexes 0 and 1, though the table names use no suffix and a suffix
            // of 2.
            _table.Columns.Add("ClientAccount");
            _table.Columns.Add("ClientAccount2");
            _table.Columns.Add("Issuer");
            _table.Columns.Add("Issuer1");
            _table.Columns.Add("RobotID");
            _table.Columns.Add("MaxShow0", typeof(double));
            _table.Columns.Add("MissLegQty0", typeof(double));
            _table.Columns.Add("MissLegQty1", typeof(double));
            _table.Columns.Add("GroupQtyFactor", typeof(double));
            _table.Columns.Add("BiOrderId0");
            _table.Columns.Add("BiOrderId1");
            _table.Columns.Add("UserText");
            _table.Columns.Add("UserMemo");
            _table.Columns.Add("LastPriceMaxPercentVar", typeof(double));
            _table.Columns.Add("AskBidMaxPercentVar", typeof(double));
            _table.Columns.Add("RevertTol", typeof(double));
            _table.Columns.Add("Coef2", typeof(double));
            _table.Columns.Add("OnBehalfOfTrader");
            // MaxTimeSpan, StartTime and EndTime hold TimeSpan values and EndDate a DateTime, so
            // the grid edits these as those types and not as numbers.
            _table.Columns.Add("MaxTimeSpan", typeof(TimeSpan));
            _table.Columns.Add("StartTime", typeof(TimeSpan));
            _table.Columns.Add("EndTime", typeof(TimeSpan));
            _table.Columns.Add("EndDate", typeof(DateTime));
            _table.Columns.Add("SpreadStopTrigger", typeof(double));
            _table.Columns.Add("SpreadStopSend", typeof(double));
            _table.Columns.Add("PartialQty", typeof(double));
            _table.Columns.Add("MinQty", typeof(double));
            // Given typeof(string) explicitly, which is the same type the untyped columns such as
            // ClientAccount get by default.
            _table.Columns.Add("CrossMethod", typeof(string));
            // The InvPriceLimit pair is bound by the grid columns colMaxSellPriceLimit and
            // colMinBuyPriceLimit. Only the ColumnAndIndex tags tie those names to this pair.
            _table.Columns.Add("InvPriceLimit0", typeof(double));
            _table.Columns.Add("InvPriceLimit1", typeof(double));
            _table.Columns.Add("DivisionTol0", typeof(double));
            _table.Columns.Add("DivisionTol1", typeof(double));
            _table.Columns.Add("Rate", typeof(double));
            _table.Columns.Add("PartialMissLegQty", typeof(double));
            _table.Columns.Add("SpreadCloseInterval", typeof(double));
            _table.Columns.Add("MaxReplacement", typeof(double));
            _table.Columns.Add("PartialQtys0", typeof(double));
            _table.Columns.Add("PartialQtys1", typeof(double));
            _table.Columns.Add("MarketMakerCoefBuy0", typeof(double));
            _table.Columns.Add("MarketMakerCoefBuy1", typeof(double));
            _table.Columns.Add("MarketMakerCoefSell0", typeof(double));
            _table.Columns.Add("MarketMakerCoefSell1", typeof(double));

            // Each tag pairs a Columns value with a leg index, so two grid columns can share one
            // Columns value and differ only by leg. For example, colSymbol0 gets (Symbol, 0) and
            // colSymbol1 gets (Symbol, 1). Single-leg fields use index 0. The tag type matches the
            // entries of _enabledColumns, so code holding a ColumnAndIndex can match it against a
            // column's Tag.
            colSymbol0.Tag = new ColumnAndIndex(Columns.Symbol, 0);
            colSymbol1.Tag = new ColumnAndIndex(Columns.Symbol, 1);
            colHedgeSymbol.Tag = new ColumnAndIndex(Columns.HedgeSymbol, 0);
            colSide0.Tag = new ColumnAndIndex(Columns.Side, 0);
            colSide1.Tag = new ColumnAndIndex(Columns.Side, 1);
            colOrderQty0.Tag = new ColumnAndIndex(Columns.OrderQty, 0);
            colOrderQty1.Tag = new ColumnAndIndex(Columns.OrderQty, 1);
            colBookDepth0.Tag = new ColumnAndIndex(Columns.BookDepth, 0);
            colBookDepth1.Tag = new ColumnAndIndex(Columns.BookDepth, 1);
            colFinancialLim0.Tag = new ColumnAndIndex(Columns.FinancialLim, 0);
            colFinancialLim1.Tag = new ColumnAndIndex(Columns.FinancialLim, 1);
            colCoefficient.Tag = new ColumnAndIndex(Columns.Coefficient, 0);
            colPriceLimit0.Tag = new ColumnAndIndex(Columns.PriceLimit, 0);
            colPriceLimit1.Tag = new ColumnAndIndex(Columns.PriceLimit, 1);
            colMaxVolumeParticipation0.Tag = new ColumnAndIndex(Columns.MaxVolumeParticipation, 0);
            colMinVolumeParticipation0.Tag = new ColumnAndIndex(Columns.MinVolumeParticipation, 0);
            colMaxVolumeParticipation1.Tag = new ColumnAndIndex(Columns.MaxVolumeParticipation, 1);
            colMinVolumeParticipation1.Tag = new ColumnAndIndex(Columns.MinVolumeParticipation, 1);
            colPriceInitOrderLossInc.Tag = new ColumnAndIndex(Columns.PriceInitOrderLossInc, 0);
            colOrderLossInc.Tag = new ColumnAndIndex(Columns.OrderLossInc, 0);
            colClientAccount.Tag = new ColumnAndIndex(Columns.ClientAccount, 0);
            // The second account column maps to ClientAccount with index 1, not to a separate
            // Columns value. Likewise colIssuer0 and colIssuer1 map to Issuer 0 and 1, against
            // table columns named Issuer and Issuer1.
            colClientAccount2.Tag = new ColumnAndIndex(Columns.ClientAccount, 1);
            colIssuer0.Tag = new ColumnAndIndex(Columns.Issuer, 0);
            colIssuer1.Tag = new ColumnAndIndex(Columns.Issuer, 1);
            colRobotID.Tag = new ColumnAndIndex(Columns.RobotID, 0);
            colMaxShow0.Tag = new ColumnAndIndex(Columns.MaxShow, 0);
            colMissLegQty0.Tag = new ColumnAndIndex(Columns.MissLegQty, 0);
            colMissLegQty1.Tag = new ColumnAndIndex(Columns.MissLegQty, 1);
            colBiOrderId0.Tag = new ColumnAndIndex(Columns.BiOrderId, 0);
            colBiOrderId1.Tag = new ColumnAndIndex(Columns.BiOrderId, 1);
            colUserText.Tag = new ColumnAndIndex(Columns.UserText, 0);
            colUserMemo.Tag = new ColumnAndIndex(Columns.UserMemo, 0);
            colLastPriceMaxPercentVar.Tag = new ColumnAndIndex(Columns.LastPriceMaxPercentVar, 0);
            colAskBidMaxPercentVar.Tag = new ColumnAndIndex(Columns.AskBidMaxPercentVar, 0);
            colJumpQty0.Tag = new ColumnAndIndex(Columns.JumpQty, 0);
            colJumpQty1.Tag = new ColumnAndIndex(Columns.JumpQty, 1);
            colReductionSendPx.Tag = new ColumnAndIndex(Columns.ReductionSendPx, 0);
            colReductionTriggerPx.Tag = new ColumnAndIndex(Columns.ReductionTriggerPx, 0);
            colReductionPerc.Tag = new ColumnAndIndex(Columns.ReductionPerc, 0);
            colGainTriggerPx.Tag = new ColumnAndIndex(Columns.GainTriggerPx, 0);
            colGainSendPx.Tag = new ColumnAndIndex(Columns.GainSendPx, 0);
            colEntryTriggerPx.Tag = new ColumnAndIndex(Columns.EntryTriggerPx, 0);
            colEntrySendPx.Tag = new ColumnAndIndex(Columns.EntrySendPx, 0);
            colStopTriggerPx.Tag = new ColumnAndIndex(Columns.StopTriggerPx, 0);
            colStopSendPx.Tag = new ColumnAndIndex(Columns.StopSendPx, 0);
            colRevertTol.Tag = new ColumnAndIndex(Columns.RevertTol, 0);
            colCoef2.Tag = new ColumnAndIndex(Columns.Coef2, 0);
            colOnBehalfOfTrader.Tag = new ColumnAndIndex(Columns.OnBehalfOfTrader, 0);
            colMaxTimeSpan.Tag = new ColumnAndIndex(Columns.MaxTimeSpan, 0);
            colSpreadStopTrigger.Tag = new ColumnAndIndex(Columns.SpreadStopTrigger, 0);
            colSpreadStopSend.Tag = new ColumnAndIndex(Columns.SpreadStopSend, 0);
            colPartialQty.Tag = new ColumnAndIndex(Columns.PartialQty, 0);
            colMinQty.Tag = new ColumnAndIndex(Columns.MinQty, 0);
            colCrossMethod.Tag = new ColumnAndIndex(Columns.CrossMethod, 0);
            colStartTime.Tag = new ColumnAndIndex(Columns.StartTime, 0);
            colEndTime.Tag = new ColumnAndIndex(Columns.EndTime, 0);
            colEndDate.Tag = new ColumnAndIndex(Columns.EndDate, 0);
            colChangeInterval.Tag = new ColumnAndIndex(Columns.ChangeInterval, 0);
            // Grid names and tag disagree on purpose here: colMaxSellPriceLimit is (InvPriceLimit,
            // 0) and colMinBuyPriceLimit is (InvPriceLimit, 1). A maintainer must follow the tag,
            // not the column name, to find the leg.
            colMaxSellPriceLimit.Tag = new ColumnAndIndex(Columns.InvPriceLimit, 0);
            colMinBuyPriceLimit.Tag = new ColumnAndIndex(Columns.InvPriceLimit, 1);
            colDivisionTol0.Tag = new ColumnAndIndex(Columns.DivisionTol, 0);
            colDivisionTol1.Tag = new ColumnAndIndex(Columns.DivisionTol, 1);
            colRate.Tag = new ColumnAndIndex(Columns.Rate, 0);
            colPartialMissLegQty.Tag = new ColumnAndIndex(Columns.PartialMissLegQty, 0);
            colSpreadCloseInterval.Tag = new ColumnAndIndex(Columns.SpreadCloseInterval, 0);
            colMaxReplacement.Tag = new ColumnAndIndex(Columns.MaxReplacement, 0);
            colPartialQtys0.Tag = new ColumnAndIndex(Columns.PartialQtys, 0);
            colPartialQtys1.Tag = new ColumnAndIndex(Columns.PartialQtys, 1);
            colMarketMakerCoefBuy0.Tag = new ColumnAndIndex(Columns.MarketMakerCoefBuy, 0);
            colMarketMakerCoefBuy1.Tag = new ColumnAndIndex(Columns.MarketMakerCoefBuy, 1);
            colMarketMakerCoefSell0.Tag = new ColumnAndIndex(Columns.MarketMakerCoefSell, 0);
            colMarketMakerCoefSell1.Tag = new ColumnAndIndex(Columns.MarketMakerCoefSell, 1);


            // Hooked only after the schema and tags are in place. RowChanged fires after a DataRow
            // is added or changed, so the handler never sees a table without columns. The table is
            // still empty here, so no event has been missed.
            _table.RowChanged += OnRowChanged;
            // Sets the execute button's first state while _table has no rows. Later states come
            // through OnRowChanged and other members.
            UpdateBtnExecute();
            // Uses the shared static KeyDown handler from OrderFormUtils, so key handling on the
            // client combo matches other order forms.
            cmbClientAccount.KeyDown += OrderFormUtils.cmbClient_KeyDown;
            // The mask formats txtPrice with thousands separators. The handler gets its
            // IFormatProvider from _context now, so a later change through the Context setter does
            // not change the mask's provider.
            new InputMask(new TextBoxTextControl(txtPrice), new ThousandsSepInputMaskHandler(_context.Get<IFormatProvider>()));
            UpdateClients();
            UpdateHintText();

            // The signal is built against this form, and SimulateImport runs when it fires. It is
            // kept in a field so the form keeps the signal and its callback for the form's
            // lifetime.
            _simulateImportSignal = new TimerUiSignal(this);
            _simulateImportSignal.Callback += SimulateImport;

            // Set through the NumLegsVisible property, so the window opens with that property
            // false whatever the designer set.
            NumLegsVisible = false;
            // Reads a static chain through ClientManager.RobotClient.EfFixClient, so that client
            // must already exist when the form is built. Otherwise this line throws a
            // NullReferenceException and the form cannot be created.
            svr.MessageReceiver = ClientManager.RobotClient.EfFixClient.Receiver;

            // Collects checkboxes so other members can walk them as one set. A checkbox left out
            // of this array is not reached by any code that iterates _allCheckboxes, so a newly
            // added column checkbox must be listed here to take part.
            _allCheckboxes = new[] {
            chkSymbol0,
            chkSide0,
            chkOrderQty0,
            chkClientAccount,
            chkClientAccount2,
            chkFinancialLim0,
            chkJumpQty0,
            chkCoefficient,
            chkPriceLimit0,
            chkBiOrderId0,
            chkMaxShow0,
            chkCoefficient,
            chkUserText,
            chkLastPriceMaxPercentVar,
            chkAskBidMaxPercentVar,
            chkHedgeSymbol,
            chkMinVolumeParticipation0,
            chkMaxVolumeParticipation0,
            chkReductionSendPx,
            chkIssuer,
            chkIssuer1,
            chkReductionPerc,
            chkReductionTriggerPx,
            chkGainSendPx,
            chkGainTriggerPx,
            chkChangeInterval,
            chkEntrySendPx,
            chkEntryTriggerPx,
            chkStopSendPx,
            chkStopTriggerPx,
            chkEndTime,
            chkRevertTol,
            chkOnBehalfOfTrader,
            chkCoef2,
            chkMaxTimeSpan,
            chkStartTime,
            chkSpreadStopSend,
            chkSpreadStopTrigger,
            chkPartialQty,
            chkMinQty,
            chkCrossMethod,
            chkRobotID,
            chkDivisionTol,
            chkRate,
            chkPartialMissLegQty,
            chkSpreadCloseInterval,
            chkMaxReplacement,
            chkMarketMCoefBuy,
            chkMarketMCoefSell,
            chkEndDate
            };

            // Runs last, after every control and the checkbox array exist.
            SetToolTip();
        }


        /// <summary>
        /// Importers not yet applied, kept apart from _activeImporter, which holds a single
        /// importer.
        /// </summary>
        List<IOrderImporter> _pendingImporters = new List<IOrderImporter>();
        /// <summary>
        /// The FIX Side chosen for generated orders, of the same enum as the Side0 and Side1
        /// columns.
        /// </summary>
        LorraLin.Fix.Side _pickedGenerateOrdersSide;
        /// <summary>
        /// Set by the constructor and replaceable through the Context setter. Values already read
        /// from it at construction, such as the price mask's format provider, keep their old
        /// source.
        /// </summary>
        private IRegistry _context;

        /// <summary>
        /// Created by its initializer, so it exists before the constructor body binds it to dtg and
        /// adds the columns.
        /// </summary>
        DataTable _table = new DataTable();
        private BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// Recently used column sets, kept apart from _patternColumns, which is a plain list of the
        /// pinned patterns.
        /// </summary>
        UniqueQueue<ImportedColumns> _recentColumns = new UniqueQueue<ImportedColumns>();
        List<ImportedColumns> _patternColumns = new List<ImportedColumns>();
        /// <summary>
        /// Starts true; it is a plain field that other members read and set.
        /// </summary>
        private bool _execute = true;
        Control _lastDtgEditControl;
        /// <summary>
        /// Backing field of LoadPreferences. It defaults to true, so preferences load unless a
        /// caller clears the flag.
        /// </summary>
        bool _loadPreferences = true;
        InputMask _editingControlInputMask;
        IOrderImporter _activeImporter;
        string _basketSymbol;
        string _pendingWarningOnShow;
        OrderType _prevOrderType;
        /// <summary>
        /// Starts true; like _execute, it is read and set by other members.
        /// </summary>
        private bool _checkError = true;
        private TimerUiSignal _simulateImportSignal;
        /// <summary>
        /// Has no initializer and the constructor does not assign it, so it is null after
        /// construction until another member sets it. Code reading it first must expect null.
        /// </summary>
        HashSet<ColumnAndIndex> _enabledColumns;
        private CheckBox[] _allCheckboxes;

        /// <summary>
        /// Starts at 1 rather than 0, as a decimal and not a double like the table's quantity
        /// columns.
        /// </summary>
        decimal _groupTotalQty = 1;

        /// <summary>
        /// Designer container for components such as the timer, tooltip and error provider.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Timer tmSelectAll;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Panel pnlStandardControl;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.CheckBox chkFinancialLim0;
        private System.Windows.Forms.CheckBox chkOrderQty0;
        private System.Windows.Forms.CheckBox chkSide0;
        private System.Windows.Forms.CheckBox chkSymbol0;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.CheckBox chkPriceLimit0;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.FlowLayoutPanel flpCheckBoxes;
        private System.Windows.Forms.CheckBox chkCoefficient;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbOrderType;
        /// <summary>
        /// Protected, like dtg, cmbClientAccount, errorProvider and cmbPriceType, so derived forms
        /// can reach these controls directly.
        /// </summary>
        protected System.Windows.Forms.Button btnExecute;
        protected System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Panel pnlCheckBoxes;
        private System.Windows.Forms.TableLayoutPanel tlpOptions;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.Label lblClientAccount;
        private System.Windows.Forms.CheckBox chkClientAccount;
        protected CmbClientAccount cmbClientAccount;
        protected System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.CheckBox chkInvertSellPerc;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.ComboBox cmbPriceType;
        private System.Windows.Forms.TextBox txtPrice;
        private System.Windows.Forms.Label lblPriceDesc;
        private System.Windows.Forms.ContextMenuStrip ctxGenerateStocks;
        private System.Windows.Forms.ToolStripMenuItem ctxGenerateIbovIndexStocks;
        private System.Windows.Forms.ToolStripMenuItem ctxGenerateIndexStocks;
        private System.Windows.Forms.Button btnExecuteQuickOrders;
        private System.Windows.Forms.Label lblNumLegs;
        private System.Windows.Forms.NumericUpDown nudNumLegs;
        private System.Windows.Forms.CheckBox chkMaxVolumeParticipation0;
        private System.Windows.Forms.CheckBox chkMinVolumeParticipation0;
        private System.Windows.Forms.CheckBox chkBookDepth0;
        private System.Windows.Forms.CheckBox chkMaxShow0;
        protected System.Windows.Forms.ComboBox cmbQtyRoundingType;
        private System.Windows.Forms.Label lblQuantity;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblQtyRounding;
        private System.Windows.Forms.CheckBox chkBiOrderId0;
        private System.Windows.Forms.CheckBox chkSpreadStopTrigger;
        private System.Windows.Forms.CheckBox chkSpreadStopSend;
        private System.Windows.Forms.CheckBox chkUserText;
        private System.Windows.Forms.CheckBox chkLastPriceMaxPercentVar;
        private System.Windows.Forms.CheckBox chkAskBidMaxPercentVar;
        private System.Windows.Forms.CheckBox chkMissLegQty0;
        private System.Windows.Forms.CheckBox chkJumpQty0;
        /// <summary>
        /// Exposed read-only through StrategyValueRequest. The constructor sets its MessageReceiver
        /// before any caller can get it.
        /// </summary>
        private StrategyValueRequest svr;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.CheckBox chkPriceInitOrderLossInc;
        private System.Windows.Forms.CheckBox chkOrderLossInc;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkUserMemo;
        private System.Windows.Forms.CheckBox chkReductionSendPx;
        private ChkBox chkReductionTriggerPx;
        private ChkBox chkReductionPerc;
        private ChkBox chkGainTriggerPx;
        private ChkBox chkGainSendPx;
        private ChkBox chkEntryTriggerPx;
        private ChkBox chkEntrySendPx;
        private System.Windows.Forms.CheckBox chkStopSendPx;
        private System.Windows.Forms.CheckBox chkStopTriggerPx;
        private ChkBox chkRevertTol;
        private System.Windows.Forms.CheckBox chkOnBehalfOfTrader;
        private System.Windows.Forms.CheckBox chkCoef2;
        private System.Windows.Forms.CheckBox chkMaxTimeSpan;
        private System.Windows.Forms.CheckBox chkPartialQty;
        private System.Windows.Forms.CheckBox chkClientAccount2;
        private System.Windows.Forms.Label lblUserText;
        private System.Windows.Forms.ComboBox cmbUserText;
        private System.Windows.Forms.CheckBox chkMinQty;
        private System.Windows.Forms.Button btnCopyColumn;
        private System.Windows.Forms.Label lblRecentColumns;
        private System.Windows.Forms.CheckBox chkCrossMethod;
        private System.Windows.Forms.CheckBox chkStartTime;
        private System.Windows.Forms.CheckBox chkEndTime;
        private System.Windows.Forms.CheckBox chkIssuer;
        private System.Windows.Forms.CheckBox chkIssuer1;
        private System.Windows.Forms.CheckBox chkChangeInterval;
        private System.Windows.Forms.Panel pnlPin;
        private System.Windows.Forms.Button btnRemovePattern;
        private System.Windows.Forms.Button btnPinPattern;
        private System.Windows.Forms.CheckBox chkHedgeSymbol;
        private System.Windows.Forms.CheckBox chkInvPriceLimit;
        private System.Windows.Forms.CheckBox chkRobotID;
        private System.Windows.Forms.CheckBox chkDivisionTol;
        private System.Windows.Forms.CheckBox chkRate;
        private System.Windows.Forms.CheckBox chkPartialMissLegQty;
        private System.Windows.Forms.CheckBox chkSpreadCloseInterval;
        private System.Windows.Forms.CheckBox chkMaxReplacement;
        private System.Windows.Forms.CheckBox chkMarketMCoefBuy;
        private System.Windows.Forms.CheckBox chkMarketMCoefSell;
        private System.Windows.Forms.CheckBox chkEndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSymbol1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSide0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSide1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderQty0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderQty1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFinancialLim0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFinancialLim1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHedgeSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBookDepth0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBookDepth1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJumpQty0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJumpQty1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriceLimit0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriceLimit1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxSellPriceLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinBuyPriceLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinVolumeParticipation0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinVolumeParticipation1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxVolumeParticipation0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxVolumeParticipation1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPartialQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMissLegQty0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMissLegQty1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCoefficient;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRevertTol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCoef2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colChangeInterval;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSpreadStopTrigger;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSpreadStopSend;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPriceInitOrderLossInc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderLossInc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntryTriggerPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntrySendPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGainTriggerPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGainSendPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colReductionTriggerPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colReductionSendPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colReductionPerc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopTriggerPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStopSendPx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxShow0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastPriceMaxPercentVar;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAskBidMaxPercentVar;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCrossMethod;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxTimeSpan;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDivisionTol0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDivisionTol1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPartialMissLegQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSpreadCloseInterval;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxReplacement;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPartialQtys0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPartialQtys1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketMakerCoefBuy0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketMakerCoefBuy1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketMakerCoefSell0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMarketMakerCoefSell1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientAccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClientAccount2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOnBehalfOfTrader;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIssuer0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIssuer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRobotID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBiOrderId0;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBiOrderId1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserMemo;
        private System.Windows.Forms.Label lblPortfolioSource;
        private System.Windows.Forms.ComboBox cmbPortfolioSource;

        /// <summary>
        /// Plain wrapper over _loadPreferences with no side effects. Setting it changes only the
        /// flag, not anything already loaded.
        /// </summary>
        public bool LoadPreferences
        {
            get { return _loadPreferences; }
            set { _loadPreferences = value; }
        }

        /// <summary>
        /// Returns the same svr instance the constructor wired to the robot client's receiver.
        /// There is no setter, so callers cannot swap it.
        /// </summary>
        public StrategyValueRequest StrategyValueRequest
        {
            get { return svr; }
        }


        /// <summary>
        /// Setter only: it replaces _context without refilling the combos or rebuilding the price
        /// mask, which were set up from the registry given to the constructor.
        /// </summary>
        public IRegistry Context
        {
            set { _context = value; }
        }
    }
}
