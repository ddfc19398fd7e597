/*
 * An order ticket window holds the state of one order being created, replaced or multi-edited: the
 * loaded virtual order, the picked strategy, the buy/sell side, the trader and robot choices, and
 * one embedded sub-form per strategy family. The constructor builds a local registry chained to
 * the caller's context and publishes the strategy value request control into it. It then connects
 * that control to the server's message receiver and sets up validation, logging, border painting
 * and a throttled size-update signal. Properties map the two radio buttons to an order side, sort
 * the current strategy into overlapping families, and swap the active order sub-form. Swapping
 * re-wires resize handling and event logging, and relies on the logger the constructor creates, so
 * it must not run before construction finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Logging;
using LorraLin.ClientServer.Binary;
using LorraLin.Interface.Core.Robot.Orders;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Interface.Core.UiForms.Strategies;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core
{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        private const int USERMEMO_AVAILABLE_ON_VERSION = 80;

        private readonly string MATURITY_DATE_WARNING = "Maturity Date";
        private readonly string ISSUER_TYPED_NOT_REGISTERED_WARNING = "Issuer typed not registered";
        private const string PENDING_PUSH = "PENDING_PUSH";

        private const string CANT_REPLACE_ON_STATUS_ORDER = "CANT_REPLACE_ON_STATUS_ORDER";

        /// <summary>
        /// Created in the constructor with the caller's context as its ChainedRegistry. Values set
        /// here, such as the strategy value request and the multi-edit, sit in this ticket's own
        /// registry. Lookups it can't answer, such as IServer or PermissionSet, are resolved
        /// through the chain.
        /// </summary>
        private DictionaryRegistry _context;

        private bool _updateSizeFromActiveForm = true;
        private Control _activeControl;

        private bool _isBasketImport;

        private bool _multiEditInitialized;

        private bool _traderIdListFilled;

        private bool _forceEarlyInitMultiEdit;

        private bool _forceToAssignRobotID;

        private bool _canBeClosed = true;

        private bool _wasExecuted;

        private bool _isResendMultiEdit;

        private string _disableExecuteTxt;

        private bool _errorDuplicate;

        private StrategyType _strategyType;

        private ExportOptions _exportOptions = ExportOptions.CheckForCompatibility;

        /// <summary>
        /// -1 is the sentinel for "not replacing an existing order"; IsReplacing compares against
        /// it, so any other value, 0 included, marks the ticket as a replace.
        /// </summary>
        private long _virtualOrderId = -1;

        private DateTime _ticketOpenTime = DateTime.MinValue;

        /// <summary>
        /// Registered on the whole form in the constructor. The ActiveOrderForm setter also moves
        /// its child-event registration from the old sub-form to the new one.
        /// </summary>
        private ControlEventLogger _controlEventLogger;

        /// <summary>
        /// Built in the constructor around errorProvider, so validation results show as error icons
        /// next to the controls.
        /// </summary>
        private Validator _validator;

        /// <summary>
        /// Filled once in the constructor with the strategy label, both issuer combos, the trader
        /// combo, the buy radio button and the push expiry picker.
        /// </summary>
        private List<Control> _validatedControls = new List<Control>();

        /// <summary>
        /// Copied from EnabledStrategies.Strategies once, at construction.
        /// </summary>
        private List<UiStrategy> _enabledStrategies = new List<UiStrategy>();

        private BorderPainter _borderPainter;

        private bool _sendVirtualOrder = true;

        /// <summary>
        /// Applied to _borderPainter.Width only in the constructor; changing it later does not
        /// resize an existing painter.
        /// </summary>
        private int _borderWidth = 4;

        private int _historyIndex = Int32.MaxValue;

        private Control _activeOrderFormControl;

        private List<string> _parentOrderIDs = new List<string>();

        private Dictionary<string, string> _parentOrderIdsSymbol = new Dictionary<string, string>();

        private IOrderForm _activeOrderForm;

        private IOrderForm _frmDirectional;
        private IOrderForm _frmSpread;

        // Flag to control resizing
        private bool _resizing = false;

        private FrmCashCarry _frmCashCarry;
        private FrmStopLossStartGain _frmStopLossStartGain;
        private FrmSpreadMultiLeg _frmSpreadMultiLeg;
        private FrmIntradayAvg _frmIntradayAvg;
        private FrmConditionOrders _frmConditionOrders;
        private FrmMarketMaker _frmMarketMaker;
        private FrmLinearGradient _frmLinearGradient;
        private FrmSymbolIndexer _frmSymbolIndexer;
        private FrmDirectOtd _frmDirectOtd;
        private FrmPortfolioUpdate _frmPortfolioUpdate;
        private FrmSwingTrade _frmSwingTrade;
        private FrmSrDirectional _frmFixDirectional;
        private FrmExpDI1Multileg _frmExpDI1Multileg;
        private UiForms.Strategies.FrmSpreadMarket _frmSpreadMarket;

        /// <summary>
        /// The same dictionary is handed out by DisabledControls and DisabledControlNames, so
        /// callers see and can change this live state rather than a copy.
        /// </summary>
        private Dictionary<string, string> _disabledControls = new Dictionary<string, string>();

        /// <summary>
        /// While locked, the Strategy setter skips CheckUpdateSimulExecButton but still updates the
        /// label and calls StrategyChanged.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        private Dictionary<Control, TextBox> _multiEditTextBox = new Dictionary<Control, TextBox>();

        /// <summary>
        /// Mirrors what ExecuteEnabled last wrote to btnExecute and btnExecuteDropDown; it is not
        /// read back from the buttons.
        /// </summary>
        private bool _executeEnabled = true;

        /// <summary>
        /// Setting CloseOnExecute to false also detaches OnCloseExecutedRequested from
        /// CloseExecuteRequested.
        /// </summary>
        private bool _closeOnExecute = true;

        /// <summary>
        /// Throttled signal whose callback is ForceUpdateSize. It is built with a minimum interval
        /// of 250.0 and starts with IgnoreSignals set, so size requests raised during construction
        /// do not reach the callback.
        /// </summary>
        private TimerUiSignal _updateSize;

        private FrmSimulExec _frmSimulExec;

        private UiStrategy _strategy;

        private UiStrategy _lastStrategy;

        private VirtualOrder _lastVirtualOrder;
        private VirtualOrder _virtualOrder;

        private EditTypes _editType;

        private bool _strategyPicked;

        private bool _initialized;

        private bool _isEditingQuickOrder;

        /// <summary>
        /// Indica se depois de todo o resync, deve redefinir o OrderForm para ruleset executar como se fosse valor padrão "Use Fraction"
        /// </summary>
        private bool _forceUseFraction;

        private bool _sendUserTextToMemo;

        private MultiPanel _panel;

        /// <summary>
        /// MultiEditVisible collapses this panel when multi-edit is hidden and expands it when
        /// shown.
        /// </summary>
        private MultiPanel _topRightPanel;

        private string _robotEnteringFirm;

        private bool _copyOnResendRobot;

        /// <summary>
        /// A public delegate field, not an event. The constructor adds OnCloseExecutedRequested to
        /// it, and outside code can add to it or overwrite it directly.
        /// </summary>
        public Deleg<bool, bool> CloseExecuteRequested;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.RadioButton rbtSell;
        private System.Windows.Forms.RadioButton rbtBuy;
        private System.Windows.Forms.Label lblStrategy;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button btnTools;
        private System.Windows.Forms.ContextMenuStrip ctxTools;
        private System.Windows.Forms.ToolStripMenuItem tmiConfig;
        private System.Windows.Forms.ToolStripMenuItem tmiClientConfig;
        private System.Windows.Forms.ToolStripMenuItem tmiAddQuickOrders;
        private UcOnlineHelp ucOnlineHelp;
        private System.Windows.Forms.ToolStripMenuItem tmiShowQuickHelp;
        private System.Windows.Forms.Timer tmTick;
        private UcWarning ucWarning;
        private System.Windows.Forms.Timer tmDisableExecute;
        private System.Windows.Forms.Button btnExecuteDropDown;
        private System.Windows.Forms.ContextMenuStrip ctxExecute;
        private System.Windows.Forms.ToolStripMenuItem tsiExecuteResumed;
        private System.Windows.Forms.ToolStripMenuItem tsiExecuteSuspended;
        private System.Windows.Forms.Panel pnlUserText;
        private System.Windows.Forms.PictureBox picUserText;
        private System.Windows.Forms.TextBox txtUserText;
        private System.Windows.Forms.Label lblUpdateNum;
        private System.Windows.Forms.Button btnNextUpdate;
        private System.Windows.Forms.Button btnPrevUpdate;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlOrderStatus;
        private System.Windows.Forms.PictureBox picOrderStatus;
        private System.Windows.Forms.Label lblTraderId;
        private System.Windows.Forms.Label lblOrderStatus;
        private StrategyValueRequest svr;
        private System.Windows.Forms.ToolStripMenuItem tsiMultiEdit;
        private System.Windows.Forms.ToolStripMenuItem tsiShowUserText;
        private System.Windows.Forms.ToolStripSeparator tsiShowUserTextSeparator;
        private System.Windows.Forms.ToolStripMenuItem tsiShowUserTextBlank;
        private System.Windows.Forms.ToolStripMenuItem tsiApprove;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.ToolStripMenuItem tsiUpdateLicense;
        private System.Windows.Forms.Timer tmStatusHighlight;
        private System.Windows.Forms.ComboBox cmbIssuer;
        private System.Windows.Forms.Label lblUserTextTarget;
        private System.Windows.Forms.ContextMenuStrip ctxUserText;
        private System.Windows.Forms.ToolStripMenuItem tsiSendUserTextOnly;
        private System.Windows.Forms.ToolStripMenuItem tsiSendUserTextToMemo;
        private System.Windows.Forms.ToolStripMenuItem tsiSendUserTextToMemoByDefault;
        private System.Windows.Forms.TableLayoutPanel tlpStrategyUserSide;
        private System.Windows.Forms.Label lblStrategyOfUser;
        private System.Windows.Forms.Label lblIssuer;
        private System.Windows.Forms.TableLayoutPanel tlpIssuerOrderId;
        private System.Windows.Forms.ComboBox cmbTraderId;
        private System.Windows.Forms.LinkLabel lnkSimulExec;
        private System.Windows.Forms.ComboBox cmbIssuer2;
        private System.Windows.Forms.Label lblIssuer2;
        private System.Windows.Forms.ToolStripMenuItem tsiClientPush;
        private System.Windows.Forms.Label lblPushExpireDateTime;
        private System.Windows.Forms.DateTimePicker dtpPushExpireDateTime;
        private System.Windows.Forms.PictureBox picStrategyDrop;
        private System.Windows.Forms.Label lblRobotId;
        private System.Windows.Forms.PictureBox picRobotIdDrop;
        private System.Windows.Forms.ToolStripMenuItem tsiTicketManualResize;
        private System.Windows.Forms.ContextMenuStrip ctxRobotId;
        private System.Windows.Forms.ToolStripSeparator tsiRobotIdSep;
        private System.Windows.Forms.ToolStripMenuItem tsiRobotIdDefault;
        private System.Windows.Forms.ToolStripMenuItem tsiAutoAssignRobot;
        private System.Windows.Forms.ToolStripMenuItem tsiUpdateFormSize;
        private System.Windows.Forms.ToolStripMenuItem tsiShowBorderAndPanels;
        private System.Windows.Forms.TextBox txtExtraInfo;
        private System.Windows.Forms.TextBox txtOrderInfo;
        private System.Windows.Forms.ToolStripMenuItem tsiRememberLastRobotId;

        #region Properties

        public MultiPanel Panel
        {
            get { return _panel; }
            set
            {
                _panel = value;
                
            }
        } // FrmOrder.Panel


        internal UcOnlineHelp OnlineHelp
        {
            get { return this.ucOnlineHelp; }
        }

        internal UcWarning UcWarning
        {
            get { return ucWarning; }
        }

        internal RadioButton RbtBuy
        {
            get { return this.rbtBuy; }
        }

        internal RadioButton RbtSell
        {
            get { return this.rbtSell; }
        }

        private string _strategyName;

        private IDisposable _selfUpdateLocalLock;

        /// <summary>
        /// Backed by _resendTimeSetted, which is declared further down with the other resend
        /// fields.
        /// </summary>
        public bool ResendStartTimeSet
        {
            get => _resendTimeSetted;
            set => _resendTimeSetted = value;
        }

        public bool IsResendMultiEdit
        {
            get => _isResendMultiEdit;
            set => _isResendMultiEdit = value;
        }

        public TimeSpan ResendStartOfTradingDayTime
        {
            get => _resendStartOfTradingDay;
            set => _resendStartOfTradingDay = value;
        }

        public TimeSpan ResendEndOfTradingDayTime
        {
            get => _resendEndOfTradingDay;
            set => _resendEndOfTradingDay = value;
        }

        /// <summary>
        /// Reads through MultiEdit with no null check, so it needs IsMultiEdit to be true.
        /// </summary>
        public bool IsExecutingOnMultiEdit
        {
            get => MultiEdit.IsExecuting;
        }

        /// <summary>
        /// Gets the current active order form.
        /// </summary>
        internal IOrderForm ActiveOrderForm
        {
            get
            {
                return _activeOrderForm;
            }

            set
            {
                // The old sub-form is detached first: its resize handler and its logger
                // registration are removed, so a replaced sub-form stops driving size updates and
                // event logging.
                if (_activeOrderForm != null)
                {
                    Control activeOrderFormControl = _activeOrderForm as Control;
                    if (activeOrderFormControl != null)
                    {
                        activeOrderFormControl.Resize -= OnActiveOrderFormResize;
                        _controlEventLogger.UnregisterToChildEvents(activeOrderFormControl);
                    }
                }

                _activeOrderForm = value;
                // The new value is cast to Control directly, unlike the 'as' casts around it, so
                // the assigned sub-form has to be a Control.
                _controlEventLogger.RegisterToChildEvents((Control)value);
                UpdateBorderAndBackground();
                // The border style is chosen only when the ticket is a top-level window with no
                // Parent. The new sub-form's AllowResizing then picks Sizable or FixedSingle, so
                // this branch also needs a non-null value.
                if ((Parent != null) == false)
                {
                    if (_activeOrderForm.AllowResizing)
                    {
                        FormBorderStyle = FormBorderStyle.Sizable;
                    }
                    else
                    {
                        FormBorderStyle = FormBorderStyle.FixedSingle;
                    }
                }

                Control control = _activeOrderForm as Control;
                if (control != null)
                {
                    // Focus moves into the new sub-form, and its Resize event is hooked so its
                    // size changes reach OnActiveOrderFormResize; the detach step above removes
                    // this hook on the next swap.
                    control.Focus();
                    control.Resize += OnActiveOrderFormResize;
                }

                // The simulation window follows the active sub-form only after it has been
                // created.
                if (_frmSimulExec != null && _frmSimulExec.Created)
                {
                    _frmSimulExec.OrderForm = _activeOrderForm;
                }

                // Refreshes the simulation and multi-edit buttons for the new sub-form, then asks
                // for a size update through the throttled signal instead of resizing at once.
                CheckUpdateSimulExecButton();
                UpdateMultiEditButton();
                ScheduleUpdateSize();
            }
        } // FrmOrder.ActiveOrderForm

        /// <summary>
        /// Unlike ExecuteEnabled, which sets the buttons' Enabled flag directly, this only records
        /// a text and leaves the button state to UpdateExecuteButton.
        /// </summary>
        internal void SoftDisableExecute(string disableTxt)
        {
            _disableExecuteTxt = disableTxt;
            UpdateExecuteButton();
        }

        /// <summary>
        /// Gets or sets the order side.
        /// </summary>
        internal OrderSide OrderSide
        {
            // Buy is tested first, then Sell. With neither checked the result is (OrderSide)0,
            // meaning no side is selected.
            get
            {
                if (rbtBuy.Checked)
                {
                    return OrderSide.Buy;
                }
                else if (rbtSell.Checked)
                {
                    return OrderSide.Sell;
                }
                else
                {
                    return 0;
                }
            }

            // Any value other than Buy or Sell, including 0, unchecks both buttons.
            // OrderSideChanged is raised after every assignment, even when the side did not
            // change.
            set
            {
                switch (value)
                {
                    case OrderSide.Buy:
                        rbtBuy.Checked = true;
                        break;
                    case OrderSide.Sell:
                        rbtSell.Checked = true;
                        break;
                    default:
                        rbtBuy.Checked = false;
                        rbtSell.Checked = false;
                        break;
                } // switch

                OrderSideChanged?.Invoke();
            } // set
        } // FrmOrder.OrderSide

        internal event DelegVoid OrderSideChanged;

        /// <summary>
        /// The buy radio button stands for the whole side pair; it is the same control listed in
        /// _validatedControls in the constructor.
        /// </summary>
        internal Control OrderSideControl
        {
            get { return rbtBuy; }
        }

        /// <summary>
        /// Gets or sets the strategy value.
        /// </summary>
        internal UiStrategy Strategy
        {
            get { return _strategy; }

            // The label shows the name from Utils.GetStrategyName for the new value, and
            // StrategyChanged runs on every assignment.
            set
            {
                _strategy = value;
                lblStrategy.Text = Utils.GetStrategyName(value);
                if (_selfUpdate.Locked == false)
                    CheckUpdateSimulExecButton();
                StrategyChanged();
            }
        } // FrmOrder.Strategy

        /// <summary>
        /// Gets or sets the order side.
        /// </summary>
        internal OrderSide Side
        {
            get
            {
                if (rbtBuy.Checked)
                {
                    return OrderSide.Buy;
                }
                else if (rbtSell.Checked)
                {
                    return OrderSide.Sell;
                }
                else
                {
                    return 0;
                }
            }

            // Only Buy and Sell change the radio buttons; any other value leaves them as they
            // were, and no OrderSideChanged is raised. OrderSide clears both and raises the event.
            set
            {
                switch (value)
                {
                    case OrderSide.Buy:
                        rbtBuy.Checked = true;
                        break;
                    case OrderSide.Sell:
                        rbtSell.Checked = true;
                        break;
                } // switch
            } // set
        } // FrmOrder.Side

        public bool ForceToAssignRobotID
        {
            get { return _forceToAssignRobotID; }
            set { _forceToAssignRobotID = value; }
        } // FrmOrder.ForceToAssignRobotID

        public ExportOptions ExportOptions
        {
            get { return _exportOptions; }
            set { _exportOptions = value; }
        } // FrmOrder.ExportOptions

        /// <summary>
        /// Gets a reference to a collection containing the names of the controls that were automatically disabled
        /// </summary>
        public Dictionary<string, string> DisabledControls
        {
            get { return _disabledControls; }
        } // FrmOrder.DisabledControls

        /// <summary>
        /// Returns the dictionary's live Keys collection, so it reflects later changes; enumerating
        /// it while the dictionary is being modified throws InvalidOperationException.
        /// </summary>
        public ICollection<string> DisabledControlNames
        {
            get
            {
                return _disabledControls.Keys;
            }
        }

        /// <summary>
        /// Check if the virutal order will be sent when the form is executed. Default is true
        /// </summary>
        public bool SendVirtualOrder
        {
            get { return _sendVirtualOrder; }
            set { _sendVirtualOrder = value; }
        }

        /// <summary>
        /// True whenever _virtualOrderId holds anything other than the -1 sentinel.
        /// </summary>
        public bool IsReplacing => _virtualOrderId != -1;

        public bool ExecuteEnabled
        {
            get
            {
                return _executeEnabled;
            }
            set
            {
                _executeEnabled = value;
                // Both the main execute button and its drop-down are switched together, so the
                // suspended/resumed menu can't be opened while execute is off.
                btnExecute.Enabled = value;
                btnExecuteDropDown.Enabled = value;
            }
        } // FrmOrder.ExecuteEnabled

        public bool CloseEnabled
        {
            get
            {
                return btnClose.Enabled;
            }
            set
            {
                btnClose.Enabled = value;
            }
        } // FrmOrder.CloseEnabled

        public bool CanBeClosed
        {
            get { return _canBeClosed; }
            set
            {
                _canBeClosed = value;
            }
        } // FrmOrder.CanBeClosed

        public bool StrategyPicked
        {
            get
            {
                return _strategyPicked;
            }
        } // FrmOrder.StrategyPicked

        public VirtualOrder LastVirtualOrder
        {
            get { return _lastVirtualOrder; }
            set { _lastVirtualOrder = value; }
        } // FrmOrder.LastVirtualOrder

        public VirtualOrder LoadedVirtualOrder
        {
            get { return _virtualOrder; }
        } // FrmOrder.VirtualOrder

        public ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        } // FrmOrder.ErrorProvider

        /// <summary>
        /// Gets or sets the text of cmbTraderId (Custom/Other OnBehalfOfTraderId).
        /// If the current text is a valid traderId will select it and show the correct value.
        /// </summary>
        public string OnBehalfOfTraderId
        {
            // A selected combo item wins. With no selection the typed text is returned, so a
            // free-text trader id typed by the user (e.g. "ABC" with nothing selected) comes back
            // as "ABC".
            get
            {
                string selectedItem = DataItem<string>.GetSelectedItemOrDefault(cmbTraderId, null);
                if (selectedItem != null)
                {
                    return selectedItem;
                }
                return cmbTraderId.Text;
            }
            set
            {
                // Writes the same text to the editable combo and to the read-only label, so both
                // always show the last value set here.
                cmbTraderId.Text = value;
                lblTraderId.Text = value;
            }
        } // FrmOrder.OnBehalfOfTraderId

        public List<string> ParentOrderIDs
        {
            get
            {
                return _parentOrderIDs;
            }
        } // FrmOrder.ParentOrderIDs

        public Dictionary<string, string> ParentOrderIDsSymbol
        {
            get { return _parentOrderIdsSymbol; }
        }

        public IRegistry Context
        {
            get { return _context; }
        } // FrmOrder.Context

        /// <summary>
        /// Escape presses the form's CancelButton in Windows Forms, so pointing CancelButton at
        /// btnClose is what makes Escape close the ticket.
        /// </summary>
        public bool EscapeClosesForm
        {
            get
            {
                return this.CancelButton == this.btnClose;
            }

            set
            {
                if (value == true)
                {
                    this.CancelButton = this.btnClose;
                }
                else
                {
                    this.CancelButton = null;
                }

            }
        } // FrmOrder.EscapeClosesForm

        public VirtualOrderStatus VoStatus
        {
            get
            {
                // No loaded order means a new ticket, so the status is always New without any data
                // lookup.
                if (_virtualOrder == null)
                {
                    //There is no order loaded, so it is a new order, it's status it's always New
                    return VirtualOrderStatus.New;
                }
                else
                {
                    // The status comes from the first base item DataManager holds for the loaded
                    // order id. When no such item exists yet, PendingNew is reported instead.
                    VirtualOrderItem baseVoItem = DataManager.GetFirstBaseVirtualOrderItemFor(_virtualOrder.VirtualOrderID);
                    if (baseVoItem != null)
                    {
                        return baseVoItem.StatusValue;
                    }
                    else
                    {
                        return VirtualOrderStatus.PendingNew;
                    }
                }
            }
        }

        private IMultiEdit _multiEdit;

        public IMultiEdit MultiEdit
        {
            get
            {
                return _multiEdit;
            }
            // The value is also stored in _context, so code resolving IMultiEdit through this
            // ticket's registry gets the same instance.
            set
            {
                _multiEdit = value;
                _context.Set(value);
            }
        }

        public bool IsBasketImport { get => _isBasketImport; set => _isBasketImport = value; }

        public bool IsMultiEdit
        {
            get
            {
                return MultiEdit != null;
            }
        }

        /// <summary>
        /// Only an FrmMultiEdit counts as master; a ticket holding any other IMultiEdit is a
        /// multi-edit member, not the master.
        /// </summary>
        public bool IsMultiEditMaster
        {
            get
            {
                IMultiEdit multiEdit = MultiEdit;
                return multiEdit != null && multiEdit as FrmMultiEdit != null;
            }
        }

        public bool MultiEditVisible
        {
            get { return tsiMultiEdit.Checked; }
            // Showing multi-edit also disables its menu item, so it can't be unchecked from the
            // menu. The top-right panel's Collapsed flag is always the inverse of the value.
            set
            {
                tsiMultiEdit.Checked = value;
                tsiMultiEdit.Enabled = !value;
                _topRightPanel.Collapsed = !value;
            }
        }

        public MultiPanel TopRightPanel
        {
            get { return _topRightPanel; }
            set { _topRightPanel = value; }
        }

        public string Robot => lblRobotId.Text;

        public bool StrategyValueRequestVisible
        {
            get { return svr.Visible; }
            set { svr.Visible = value; }
        }

        public bool CloseOnExecute
        {
            get
            {
                return _closeOnExecute;
            }

            // Only false changes the delegate. Setting true again later does not re-add
            // OnCloseExecutedRequested. Removing a handler that is already gone does nothing in
            // .NET, so repeated false is harmless.
            set
            {
                _closeOnExecute = value;
                if (value == false)
                {
                    CloseExecuteRequested -= OnCloseExecutedRequested;
                }
            }
        }

        public Validator Validator { get => _validator; set => _validator = value; }
        public string ClOrdIdOnNextSend { get => _clOrdIdOnNextSend; set => _clOrdIdOnNextSend = value; }

        public bool IsClosing { get => _isClosing; set => _isClosing = value; }

        public List<ILinkedForm> LinkedForms { get => _linkedForms; set => _linkedForms = value; }
        private bool _resendTimeSetted;

        private TimeSpan _resendStartOfTradingDay;

        private TimeSpan _resendEndOfTradingDay;
        private string _clOrdIdOnNextSend;
        private bool _isClosing;
        private List<ILinkedForm> _linkedForms = new List<ILinkedForm>();

        public bool WasExecuted { get => _wasExecuted; set => _wasExecuted = value; }

        /// <summary>
        /// The strategy families are not exclusive. DirectOrderCross and SniperCrossOTD are also in
        /// IsDirectional, and MultiLegCross and TwapMultilegCross are also in IsMultileg, so one
        /// strategy can make several of these properties true.
        /// </summary>
        public bool IsCrossStrategy
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.SniperCross:
                    case UiStrategy.SniperCrossVenue:
                    case UiStrategy.DirectOrderCross:
                    case UiStrategy.SniperCrossOTD:
                    case UiStrategy.MultiLegCross:
                    case UiStrategy.TwapMultilegCross:
                        return true;
                    default:
                        return false;
                }
            }
        } //FrmOrder.IsCrossStrategy

        public bool IsMarketMaker
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.MarketMaker:
                    case UiStrategy.MrktMakerQueue:
                    case UiStrategy.MarketMakerTrade:
                    case UiStrategy.MarketMakerBidAsk:
                        return true;
                    default:
                        return false;
                }
            }
        } // FrmOrder.IsMarketMaker

        public bool IsConditionOrder
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.Oco:
                    case UiStrategy.MultiSniper:
                         return true;
                    default:
                         return false;
                } 
            }
        } // FrmOrder.IsConditionOrder

        public bool IsSpreadStrategy
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.SpreadCashDif:
                    case UiStrategy.SpreadLongshort:
                    case UiStrategy.SpreadDifference:
                    case UiStrategy.SpreadDebitCredit:
                    case UiStrategy.SpreadWeightedDifference:
                    case UiStrategy.SpreadBuyVol:
                    case UiStrategy.SpreadSellVol:
                    case UiStrategy.SpreadBuyFutureVol:
                    case UiStrategy.SpreadSellFutureVol:
                    case UiStrategy.SpreadSkew:
                    case UiStrategy.SpreadStiff:
                    case UiStrategy.SpreadMakerCross:
                    case UiStrategy.SpreadStiffBuyVol:
                    case UiStrategy.SpreadStiffSellVol:
                    case UiStrategy.ArbitrageRollover:
                    case UiStrategy.SpreadRateDifference:
                    case UiStrategy.SpreadDifferenceDelta:
                    case UiStrategy.SpreadTaxRatio:
                    case UiStrategy.SpreadTaxDifference:
                    case UiStrategy.SpreadDifferenceFuture:
                    case UiStrategy.SpreadWeightedDifferenceFuture:
                        return true;
                    default:
                        return false;
                } // Spread Strategies
            } // FrmOrder.IsSpreadStrategy
        }

        /// <summary>
        /// CashCarryBasket and the two TWAP variants count as multileg here alongside the
        /// SpreadMultiLeg* strategies.
        /// </summary>
        public bool IsMultileg
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.SpreadMultiLeg:
                    case UiStrategy.SpreadMultiLegDif:
                    case UiStrategy.SpreadMultiLegCashDif:
                    case UiStrategy.SpreadMultiLegManualDif:
                    case UiStrategy.SpreadMultiLegVol:
                    case UiStrategy.SpreadMultiLegCashRatio:
                    case UiStrategy.SpreadMultiLegFraDif:
                    case UiStrategy.SpreadMultiLegStiff:
                    case UiStrategy.CashCarryBasket:
                    case UiStrategy.MultiLegCross:
                    case UiStrategy.TwapMultileg:
                    case UiStrategy.TwapMultilegCross:
                        return true;
                    default:
                        return false;
                }  // Multileg Strategies
            }
        } // FrmOrder.IsMultileg

        public bool IsDirectional
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.Vwap:
                    case UiStrategy.Twap:
                    case UiStrategy.Vwap2:
                    case UiStrategy.VwapDynamic:
                    case UiStrategy.Twap2:
                    case UiStrategy.VolumePartic:
                    case UiStrategy.ParticipateOption:
                    case UiStrategy.BestPrice:
                    case UiStrategy.BestOffer:
                    case UiStrategy.Sniper:
                    case UiStrategy.TwapBestOffer:
                    case UiStrategy.DirectOrder:
                    case UiStrategy.MarketOnReserved:
                    case UiStrategy.MarketOnClose:
                    case UiStrategy.MarketOnOpen:
                    case UiStrategy.Iceberg:
                    case UiStrategy.BestOfferSniper:
                    case UiStrategy.OnSchedule:
                    case UiStrategy.Shortfall:
                    case UiStrategy.DirectOrderCross:
                    case UiStrategy.SniperCrossOTD:
                    case UiStrategy.InvisibleOrder:
                    case UiStrategy.MarketOnReservedParticipate:
                        return true;
                    default:
                        return false;
                }
            }
        } // FrmOrder.IsDirectional

        public bool ForceEarlyInitMultiEdit
        {
            get { return _forceEarlyInitMultiEdit; }
            set { _forceEarlyInitMultiEdit = value; }
        } // FrmOrder.ForceEarlyInitMultiEdit

        /// <summary>
        /// Only DirectOrder and DirectOrderCross return false. Every other strategy, including any
        /// not listed elsewhere, is treated as able to start suspended.
        /// </summary>
        public bool SupportsSuspendedExecution
        {
            get
            {
                switch (Strategy)
                {
                    case UiStrategy.DirectOrder:
                    case UiStrategy.DirectOrderCross:
                        return false;
                    default:
                        return true;
                }
            }
        }


        /// <summary>
        /// Returns true if user has permission to approve an order for other users
        /// </summary>
        public bool HasApprovePermission
        {
            // PermissionSet is looked up through _context and its chained parent. Either of the
            // two permission names is enough to return true.
            get
            {
                PermissionSet permissionSet = _context.Get<PermissionSet>();

                return permissionSet.Has("Robot.Order.Approve") || permissionSet.Has("Robot.Orders.ApproveOtherUsers");
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Creates a new instance of the FrmOrder.
        /// </summary>
        /// <param name="context">The context reference from the parent form.</param>
        /// <param name="isQuickOrder">Flag to indicate if it's a new quick order.</param>
        public FrmOrder(IRegistry context, bool isQuickOrder)
        {
            // The size signal is built before InitializeComponent, so it already exists when the
            // designer code creates controls and wires their events.
            _updateSize = new TimerUiSignal(this, "FrmOrder.UpdateSize"); 
            _updateSize.MinSignalInterval = 250.0;
            _updateSize.IgnoreSignals = true;
            _updateSize.Callback += ForceUpdateSize;
            // Creates all designer controls; every statement below that touches svr,
            // errorProvider, the menus or the labels depends on this running first.
            InitializeComponent();

            this.AllowDrop = false;
            RobotId = null;

            Utils.CheckThreadUiLanguage();

            CloseExecuteRequested += OnCloseExecutedRequested;

            // A fresh registry per ticket, chained to the caller's context, keeps this ticket's
            // values (svr, multi-edit) local while shared services are still found in the parent.
            _context = new DictionaryRegistry();
            _context.ChainedRegistry = context;
            // IServer is not set locally, so it is resolved through the chained registry.
            IServer server = _context.Get<IServer>();
            // svr is published as IStrategyValueRequest before svr.Init receives the same context,
            // so anything resolved during or after Init can find it.
            _context.Set(svr as IStrategyValueRequest);

            svr.RequestHighFreqyHeartbeats = Config.User.RequestHighFreqyHeartbeats;

            svr.Init(_context);

            svr.SyncControl = FrmMain.Instance; //Using FrmMain to force UI Thread ahndling.

            // The strategy value request control listens on the server's message receiver, so it
            // gets replies without going through this form.
            svr.MessageReceiver = server.MessageReceiver;

            // Validation still runs on focus change, but a failed check does not keep focus in the
            // control.
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            _enabledStrategies.AddRange(EnabledStrategies.Strategies);

            ucOnlineHelp.Init(this);

            UpdateBorderAndBackground();

            UpdateTitle();

            _disableReplace = DisableReplace;

            // Validation results go to errorProvider; the list below sets which controls this form
            // validates at its own level.
            _validator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _validatedControls.Add(this.lblStrategy);
            _validatedControls.Add(this.cmbIssuer);
            _validatedControls.Add(this.cmbIssuer2);
            _validatedControls.Add(this.cmbTraderId);
            _validatedControls.Add(this.rbtBuy);
            _validatedControls.Add(this.dtpPushExpireDateTime);

            // Config.User may be null here. When present, ticket colour changes redraw this form's
            // border and background.
            if (Config.User != null)
            {
                Config.User.TicketColorChanged += this.UpdateBorderAndBackground;
            }

            // Warning text changes can change the needed height, so they request a throttled size
            // update rather than resizing directly.
            ucWarning.Updated += this.ScheduleUpdateSize;

            UpdateOrderHistory();

            //Border painter here after order status is initialized
            BorderPainter bp = new BorderPainter(pnlOrderStatus);
            // The painter is created with the status panel it draws on and given a light grey
            // border colour; it is kept only as a local.
            bp.Color = Color.FromArgb(192, 192, 192);



            BorderPainter bpSvr = new BorderPainter(svr);
            bpSvr.Color = Color.FromArgb(192, 192, 192);



            BorderPainter bpUc = new BorderPainter(ucWarning);
            bpUc.Color = Color.FromArgb(192, 192, 192);

            txtExtraInfo.Text = "";

            // Interlocked.Increment adds and returns the new value in one atomic step, so
            // concurrent constructions on the same counter get distinct ids.
            _uniqueId = Interlocked.Increment(ref _lastUniqueId);

            //Check protocol
            if (ClientManager.RobotClient.ProtocolVersion < 58)
            {
                tsiShowUserText.Enabled = false;
            }

            // This painter is created without a target control, and its width is copied once from
            // _borderWidth.
            _borderPainter = new BorderPainter();
            _borderPainter.Width = _borderWidth;

            // One generated window id is used as ParentName for both the key-press logger and the
            // control-event logger, so entries from either can be matched to this ticket.
            _debugName = WindowManager.GenerateUniqueWindowId();

            var keypressLogger = new KeyPreviewLogger(this);
            _controlEventLogger = new ControlEventLogger();
            // Registers the whole form; the ActiveOrderForm setter later adds and removes
            // registrations for each embedded sub-form.
            _controlEventLogger.RegisterToChildEvents(this);

            keypressLogger.ParentName = _debugName;
            _controlEventLogger.ParentName = _debugName;

            InitPushExpireDateTime();

            // Stored as given; no other step in the constructor reads it.
            _isEditingQuickOrder = isQuickOrder;

            InitControlNames();
        } // FrmOrder.ctor

        /// <summary>
        /// Event that gets triggered when the active control in the form changes.
        /// </summary>
        public event Deleg<Control> ActiveControlChanged;

        // RobotOrderNew

        private Deleg<IRobotOrder> _orderNewConfirmed;
        /// <summary>
        /// Callback used when a replace is confirmed for a robot order; it is exposed through
        /// OrderReplaceConfirmed.
        /// </summary>
        private Deleg<IRobotOrder> _orderReplaceConfirmed;
        /// <summary>
        /// Assigned in the constructor from this form's DisableReplace method.
        /// </summary>
        private Deleg<IRobotOrder> _disableReplace;

        /// <summary>
        /// A settable callback slot rather than an event: assigning replaces any earlier handler
        /// instead of adding to it.
        /// </summary>
        internal Deleg<IRobotOrder> OrderNewConfirmed
        {
            get { return _orderNewConfirmed; }
            set { _orderNewConfirmed = value; }
        } // FrmOrder.OrderNewConfirmed


        // RobotOrderReplace
        internal Deleg<IRobotOrder> OrderReplaceConfirmed
        {
            get { return _orderReplaceConfirmed; }
            set { _orderReplaceConfirmed = value; }
        } // FrmOrder.OrderReplaceConfirmed

        #endregion Constructor
    } // class FrmOrder
} // namespace LorraLin.Interface.Core
