/*
 * A window that shows pending broker orders one at a time, so the operator can approve or refuse a
 * new order, a replace or a cancel. Each order passes through Import, which sets OrdStatus and
 * fills every field, showing the current broker value beside the pending value wherever they
 * differ. Accept raises an event and reject calls a delegate that returns whether to move on;
 * either way the current order leaves the queue and the next one is loaded, or the window closes
 * when none is left. Open windows are tracked in a static list. Orders that stop being pending,
 * reported through DirOrdDataManager.BiOrderUpdated, are dropped from the queue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Orders
{
  public partial class FrmBiOrder : Form
  {
    private const Int32 AFTER_TXTTEXT_HEIGHT = 40;

    /// <summary>
    /// Shared by every instance. Load adds the form and FormClosed removes it, so the list holds
    /// only windows that are open now.
    /// </summary>
    private static List<FrmBiOrder> _activeForms = new List<FrmBiOrder>();
    private OrdStatus _ordStatus = (OrdStatus)255;
    /// <summary>
    /// The order on screen. It is always taken from _biOrders or added to it, and the queue-moving
    /// methods find their position with IndexOf on this reference.
    /// </summary>
    private UiBiOrder _biOrder;
    private IRegistry _context;
    private List<UiBiOrder> _biOrders = new List<UiBiOrder>();

    /// <summary>
    /// Accept only notifies listeners: the form advances whether or not any handler is attached.
    /// </summary>
    internal event Deleg<IUiOrder> AcceptNew;
    internal event Deleg<IUiOrder> AcceptReplace;
    internal event Deleg<IUiOrder> AcceptCancel;
    /// <summary>
    /// Reject is a delegate rather than an event because its Boolean result decides the flow. The
    /// form moves to the next order only when it returns true, and with no delegate set it stays on
    /// the current order.
    /// </summary>
    internal RetDeleg<Boolean, IUiOrder> RejectNew = null;
    internal RetDeleg<Boolean, IUiOrder> RejectReplace = null;
    internal RetDeleg<Boolean, IUiOrder> RejectCancel = null;

    public FrmBiOrder(IRegistry context)
    {
      InitializeComponent();

      _context = context;

      // Turns off dropping onto each rich text box, since all of them are filled from the order
      // only by Import.
      rtbSide.AllowDrop       = false;
      rtbPrice.AllowDrop      = false;
      rtbAccount.AllowDrop    = false;
      rtbOrdType.AllowDrop    = false;
      rtbOrderQty.AllowDrop   = false;
      rtbFixClient.AllowDrop  = false;
      rtbExecBroker.AllowDrop = false;
      rtbTimeInForce.AllowDrop = false;
    }

    internal UiBiOrder BiOrder
    {
      get { return _biOrder; }
      // Import runs first, so the order is already on screen when it joins the queue; setting the
      // same order again only refreshes the fields.
      set
      {
        Import(value);
        // adiciona caso não exista
        if(!_biOrders.Contains(value)) _biOrders.Add(value);
      }
    }

    public OrdStatus OrdStatus
    {
      get { return _ordStatus; }
      // Sets the button captions, the assign-to combo, the title and the background from the
      // status. Only PendingNew enables assign-to. Any status that is not one of the three pending
      // ones disables both buttons here and skips the timed lock, so they stay disabled. The
      // pending statuses lock the buttons for one timer interval after each load.
      set
      {
        Boolean hasButtons = true;
        Boolean hasAssignedTo = false;

        _ordStatus = value;

        switch(_ordStatus)
        {
          case OrdStatus.PendingNew:
            hasAssignedTo = true;
            btnAccept.Text = Resources.AcceptNewOrder12;
            btnReject.Text = Resources.RejectNewOrder12;
            break;
          case OrdStatus.PendingReplace:
            btnAccept.Text = Resources.AcceptReplaceOrder12;
            btnReject.Text = Resources.RejectReplaceOrder12;
            break;
          case OrdStatus.PendingCancel:
            btnAccept.Text = Resources.AcceptCancelOrder12;
            btnReject.Text = Resources.RejectCancelOrder12;
            break;
          default:
            btnAccept.Text = Resources.AcceptOrder12;
            btnReject.Text = Resources.RejectOrder12;
            hasButtons = false;
            btnAccept.Enabled = false;
            btnReject.Enabled = false;
            break;
        }
        cmbAssignTo.Enabled = hasAssignedTo;
        lblAssignTo.Enabled = hasAssignedTo;

        UpdateFormTitle();
        UpdateFormBackground();

        if(hasButtons) DisableButtonsTemprarilly(); // ao chegar, deixa desabilitado momentaneamente
      }
    }

    protected override Boolean ShowWithoutActivation
    {
      // The window appears without taking focus from whatever window is active.
      get { return true; }
    }

    /// <summary>
    /// Focus() is called on each open form in turn, and the first one that takes focus is returned.
    /// If none does, the first open form is returned, or null when no form is open.
    /// </summary>
    public static FrmBiOrder GetActivedForm()
    {
      foreach(FrmBiOrder frm in _activeForms)
      {
        // em caso positivo, o Focus() do Form é chamado
        if(frm.Focus()) return frm;
      }
      return (_activeForms.Count == 0) ? null : _activeForms[0];
    }

    internal void AddNextBiOrder(UiBiOrder order)
    {
      Log.Trace("FrmBiOrder.AddNextBiOrder( order.OrderID={0} )", order.OrderID);
      // When the queue is empty, the order already on screen goes in first, so it keeps position 1
      // and the new order follows it.
      if(_biOrders.Count == 0) _biOrders.Add(_biOrder);
      // A client's replace comes as the order's report and its request, each showing the window: an order
      // queued already is not queued again, and the current one is shown as it is now.
      if(!_biOrders.Contains(order)) _biOrders.Add(order);
      else if(order == _biOrder) Import(order);
      UpdateBiSelectionControls();
    }

    /// <summary>
    /// Refresh repaints at once, so the disabled buttons are visible before the timer starts. The
    /// Tick handler re-enables them after one interval.
    /// </summary>
    private void DisableButtonsTemprarilly()
    {
      SetEnabledAfterOrderLoad(false);
      Refresh();
      tmEnableButtons.Start();
    }

    private void tmEnableButtons_Tick(Object sender, EventArgs e)
    {
      SetEnabledAfterOrderLoad(true);
      tmEnableButtons.Stop();
    }

    private void FrmBiOrder_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
    {
      // While the lock is running, each key press restarts the timer. The buttons therefore stay
      // disabled until no key has been pressed for a full interval.
      if(!tmEnableButtons.Enabled) return;

      Log.Trace("Key pressed on BI Order ticket: " + e.KeyCode.ToString());
      tmEnableButtons.Stop();
      tmEnableButtons.Start();
    }

    private void FrmBiOrder_Load(Object sender, EventArgs e)
    {
      Log.Trace("FrmBiOrder.OnLoad()");
      // Registration happens here rather than in the constructor, so GetActivedForm only sees
      // forms that have been loaded.
      if (!_activeForms.Contains(this)) _activeForms.Add(this);
      DirOrdDataManager.BiOrderUpdated += OnBiOrderUpdated;

      // The combo is filled before the current trader is selected, because AssignCurrentTraderId
      // searches the combo's items.
      UpdateCmbAssignTo();
      AssignCurrentTraderId();

      // If a pending status was set before the form loaded, the lock is started again now that the
      // window is shown.
      if(btnAccept.Enabled)
      {
        DisableButtonsTemprarilly();
      }
    }

    private void FrmBiOrder_FormClosed(Object sender, FormClosedEventArgs e)
    {
      _activeForms.Remove(this);
      // Unsubscribing from the static event matters: without it the event keeps a reference to the
      // closed form and its handler keeps running.
      DirOrdDataManager.BiOrderUpdated -= OnBiOrderUpdated;
    }

    /// <summary>
    /// Replaces the exec-inst list and every field with the given order. Where the pending order
    /// differs from the broker order, the field shows the broker value and then the pending value
    /// in bold.
    /// </summary>
    private void Import(UiBiOrder order)
    {
      Log.Trace("FrmBiOrder.Import() - OrderID={0}", order.OrderID);
      lstExecInsts.Items.Clear();
      _biOrder = order;
      LorraLin.InterfaceServer.Core.IOrder brokerOrder = (LorraLin.InterfaceServer.Core.IOrder)_biOrder.BrokerOrder;
      LorraLin.InterfaceServer.Core.IOrder pendingOrder = _biOrder.PendingOrder;

      // The status is set before the try block, so the title, background and buttons follow the
      // new order even if filling a field throws below.
      OrdStatus = brokerOrder.OrdStatus;

      try
      {
        lblSymbol.Text = order.Symbol;

        if((pendingOrder != null) && (pendingOrder.Side != brokerOrder.Side))
        {
          rtbSide.Rtf = FormatRtf("{0} p/ \\b {1}\\b0 ", OrderUtils.Convert(brokerOrder.Side), OrderUtils.Convert(pendingOrder.Side));
        }
        else
        {
          rtbSide.Rtf = FormatRtfBold(OrderUtils.Convert(brokerOrder.Side));
        }

        // accounts / clients
        TradingClient client = DataManager.GetClientByAccountNumber(brokerOrder.Account, order.Symbol);
        if(client != null)
        {
          rtbAccount.Rtf = FormatRtfBold("{0} ({1})", client.Name, brokerOrder.Account);
        }
        else
        {
          rtbAccount.Rtf = FormatRtfBold(brokerOrder.Account);
        }

        // price
        String newPrice = null;
        String oldPrice = null;

        // An order without a price shows a placeholder, and its price label is disabled.
        if(brokerOrder.Price.HasValue)
        {
          newPrice = Utils.PrintPrice(order.Symbol, brokerOrder.Price.Value);
          lblPriceTitle.Enabled = true;
          rtbPrice.Rtf = FormatRtfBold(newPrice);
        }
        else
        {
          newPrice = "<em branco>";
          rtbPrice.Rtf = FormatRtfBold(newPrice);
          lblPriceTitle.Enabled = false;
        }

        if(pendingOrder != null)
        {
          if(pendingOrder.Price.HasValue)
          {
            // Values within 1e-05 count as equal. For example, a broker price of 10.00 and a
            // pending price of 10.000001 differ by 1e-06, so only the broker price is shown. A
            // price present on only one side always counts as a change.
            if(!brokerOrder.Price.HasValue || Math.Abs(pendingOrder.Price.Value - brokerOrder.Price.Value) > 1e-05)
            {
              oldPrice = Utils.PrintPrice(order.Symbol, pendingOrder.Price.Value);
              lblPriceTitle.Enabled = true;
            }
          }
          else if(brokerOrder.Price.HasValue)
          {
            oldPrice = "<em branco>";
          }

          if(oldPrice != null)
          {
            rtbPrice.Clear();
            rtbPrice.Rtf = FormatRtf("{0} p/ \\b {1} \\b0 ", newPrice, oldPrice);
          }
        }

        // Each quantity string holds either one value or both values with RTF bold codes. Because
        // FormatRtfBold inserts it as an argument, those codes pass into the RTF unchanged.
        string mainQtyStr = null;
        string cashoQtyStr = null;

        if(brokerOrder.OrderQty.HasValue)
        {
          if (pendingOrder != null && pendingOrder.OrderQty.HasValue && Math.Abs(pendingOrder.OrderQty.Value - brokerOrder.OrderQty.Value) > 1e-05)
          {
            mainQtyStr = (string.Format("{0} p/ \\b {1} \\b0 ", brokerOrder.OrderQty.Value.ToString("N0"), pendingOrder.OrderQty.Value.ToString("N0")));
          }
          else
          {
            mainQtyStr = string.Format(brokerOrder.OrderQty.Value.ToString("N0"));
          }
        }
        
        if (((IOrderQtyData)brokerOrder).CashOrderQty.HasValue)
        {
          if(pendingOrder != null && ((IOrderQtyData)pendingOrder).CashOrderQty.HasValue && Math.Abs(((IOrderQtyData)pendingOrder).CashOrderQty.Value - ((IOrderQtyData)brokerOrder).CashOrderQty.Value) > 1e-05)
          {
            cashoQtyStr = (string.Format("{0} p/ \\b {1} \\b0 ", ((IOrderQtyData)brokerOrder).CashOrderQty.Value.ToString("N0"), ((IOrderQtyData)pendingOrder).CashOrderQty.Value.ToString("N0")));
          }
          else
          {
            cashoQtyStr = string.Format(((IOrderQtyData)brokerOrder).CashOrderQty.Value.ToString("N0"));
          }
        }

        // The label follows which quantities exist: the share quantity only, the cash quantity
        // only, or both joined by " / $ ".
        if (cashoQtyStr == null)
        {
          rtbOrderQty.Rtf = FormatRtfBold(mainQtyStr);
          lblQty.Text = Resources.Quantity;
        }
        else if (mainQtyStr == null)
        {
          rtbOrderQty.Rtf = FormatRtfBold(cashoQtyStr);
          lblQty.Text = "$ " + Resources.CashQty;
        }
        else
        {
          rtbOrderQty.Rtf = FormatRtfBold(mainQtyStr + " / $ " + cashoQtyStr);
          lblQty.Text = Resources.Quantity + " / " + Resources.CashQty;
        }

        if((pendingOrder != null) && (pendingOrder.OrdType != brokerOrder.OrdType))
        {
          rtbOrdType.Rtf = FormatRtf("{0} p/ \\b {1}\\b0 ", OrderUtils.ConvertWithTag(brokerOrder.OrdType), OrderUtils.ConvertWithTag(pendingOrder.OrdType));
        }
        else
        {
          rtbOrdType.Rtf = FormatRtfBold(OrderUtils.ConvertWithTag(brokerOrder.OrdType));
        }

        // text
        if(order.Text != null)
        {
          lblText.Enabled = true;
          // Line feeds are widened to Environment.NewLine, so a multi-line text box shows line
          // breaks for them.
          txtText.Text = order.Text.Replace("\n", Environment.NewLine);
        }
        else
        {
          lblText.Enabled = false;
          txtText.ForeColor = Color.Gray;
          txtText.Text = "<em branco>";
          txtText.Font = new Font(txtText.Font, FontStyle.Regular);
        }

        // time in force
        LorraLin.Broker.IFixOrder brokerFixOrder = (LorraLin.Broker.IFixOrder)brokerOrder;
        // Both sides go through ConvertToString and are compared as strings. A change in the
        // expiry time of a GoodTillDate order therefore counts as a difference even when the
        // time-in-force value is the same.
        string brokerStrTif = ConvertToString(_biOrder.BrokerOrder, brokerFixOrder.TimeInForce);
        String pendingStrTif = null;
        if(order.PendingOrder != null)
        {
          LorraLin.Broker.IFixOrder pendingFixOrder = (LorraLin.Broker.IFixOrder)_biOrder.PendingOrder;
          pendingStrTif = ConvertToString(_biOrder.PendingOrder, pendingFixOrder.TimeInForce);
        }

        if((pendingOrder != null) && (brokerStrTif != pendingStrTif))
        {
          rtbTimeInForce.Rtf = FormatRtf("{0} p/ \\b {1}\\b0 ", brokerStrTif, pendingStrTif);
        }
        else
        {
          rtbTimeInForce.Rtf = FormatRtfBold(brokerStrTif);
        }
        
        // execInst
        if(brokerFixOrder.EffectiveTime != DateTime.MinValue)
        {
          AddExecInst(Resources.StartTimeTitle + ": " + ((brokerFixOrder.EffectiveTime.Date == DateTime.Today) ? brokerFixOrder.EffectiveTime.ToLocalTime().TimeOfDay.ToString() : brokerFixOrder.EffectiveTime.ToLocalTime().ToString()));
        }

        if(!string.IsNullOrEmpty(_biOrder.ExecBroker))
        {
          rtbExecBroker.Rtf = FormatRtfBold(_biOrder.ExecBroker);
        }
        else
        {
          rtbExecBroker.Rtf = FormatRtf("<" + Resources.None.ToLower() + ">");
        }

        // strategy
        UiBiOrder uiBiOrder = _biOrder;
        string strategy = uiBiOrder.StrategyName;

        if (!string.IsNullOrEmpty(strategy))
        {
          AddExecInst(Resources.Strategy + ": " + strategy);
        }

        // auction
        if (brokerFixOrder.FieldSet.GetBool(FieldTag.PlaceBidOnAuction, false))
        {
          AddExecInst(Resources.PlaceBidOnAuction);
        }

        // would price
        double wouldPrice = brokerFixOrder.FieldSet.GetDouble(FieldTag.WouldPrice, double.NaN);
        if(!double.IsNaN(wouldPrice))
        {
          AddExecInst(Resources.WouldPriceTitle + ": " + Utils.PrintPrice(uiBiOrder.Symbol, wouldPrice));
        }

        // Both double.MinValue and NaN are treated as no value here.
        if(uiBiOrder.MaxShow != double.MinValue && !(double.IsNaN(uiBiOrder.MaxShow)))
        {
          ListViewItem lvi = new ListViewItem();
          lvi.Text = Resources.MaxShowPure + ": " + uiBiOrder.MaxShow;
          lvi.ImageIndex = 0;
          lstExecInsts.Items.Add(lvi);
        }

        foreach(IParty party in brokerFixOrder.Parties)
        {
          String role = null;

          // IntroducingFirm gets a fixed label and ExecutingTrader is not listed. Every other role
          // is shown by its enum name.
          switch(party.PartyRole)
          {
            case PartyRole.IntroducingFirm:
              role = "Assessor";
              break;
            case PartyRole.ExecutingTrader:
              break;
            default:
              role = party.PartyRole.ToString();
              break;
          }

          if(role != null)
          {
            ListViewItem lvi = new ListViewItem();
            lvi.Text = role + ": " + party.PartyID;
            lvi.ImageIndex = 0;
            lstExecInsts.Items.Add(lvi);
          }
        }

        // exec insts extras
        {
          IList<ExecInst> execInsts = brokerFixOrder.ExecInsts;
          // A pending order's exec-inst list replaces the broker's list entirely; the two lists
          // are not merged.
          if((pendingOrder != null) && (pendingOrder.ExecInsts != null))
          {
            execInsts = pendingOrder.ExecInsts;
          }

          if(execInsts != null)
          {
            foreach(ExecInst execInst in execInsts)
            {
              ListViewItem lvi = new ListViewItem();
              lvi.Text = OrderUtils.Convert(execInst);
              lvi.ImageIndex = 0;
              lstExecInsts.Items.Add(lvi);
            }
          }

          // The count covers every entry added above, so the gray "none" entry appears only when
          // nothing at all was listed.
          if(lstExecInsts.Items.Count == 0)
          {
            lstExecInsts.Items.Add(Resources.None);
            lstExecInsts.ForeColor = Color.Gray;
          }

          // FIX client

          if(!string.IsNullOrEmpty(brokerOrder.SenderSubID))
          {
            rtbFixClient.Rtf = FormatRtfBold(brokerOrder.SenderSubID);
          }
          else
          {
            rtbFixClient.Rtf = FormatRtf("<" + Resources.None.ToLower() + ">");
          }
        }
      }
      catch(Exception ex)
      {
        Log.Exception("Erro inesperado carregando ordem BI", ex);
      }
    }

    private void AssignCurrentTraderId()
    {
      // Selects the first item whose string form equals the trader id. With no match, the
      // selection is left as it was and only logged.
      String id = Config.User.TraderId;
      for(Int32 i = 0; i < cmbAssignTo.Items.Count; i++)
      {
        if(cmbAssignTo.Items[i].ToString() == id)
        {
          cmbAssignTo.SelectedIndex = i;
          Log.Trace("FrmBiOrder.AssignCurrentTraderId() - Assigned: {0}", cmbAssignTo.Text);
          return;
        }
      }
      Log.Trace("FrmBiOrder.AssignCurrentTraderId() - No item assigned: {0}", cmbAssignTo.Text);
    }

    /// <summary>
    /// For a GoodTillDate order that has an expiry, the expiry is appended to the converted text:
    /// only the time of day when the local date is today (for example ": 17:30:00"), otherwise the
    /// full local date and time.
    /// </summary>
    private String ConvertToString(LorraLin.Broker.IOrder order, TimeInForce timeInForce)
    {
      LorraLin.Broker.IFixOrder fixOrder = (LorraLin.Broker.IFixOrder)order;
      String str = OrderUtils.Convert(timeInForce);
      if((fixOrder.ExpireTime != DateTime.MinValue) && (timeInForce == TimeInForce.GoodTillDate))
      {
        DateTime expireTime = fixOrder.ExpireTime;
        DateTime expireLocal = expireTime.ToLocalTime();
        if (expireLocal.Date != DateTime.Today)
        {
          str += ": " + expireLocal.ToString();
        }
        else
        {
          str += ": " + expireLocal.TimeOfDay.ToString();
        }
      }
      return str;
    }

    private void btnClose_Click(Object sender, EventArgs e)
    {
      Close();
    }

    private void btnAccept_Click( Object sender, EventArgs e )
    {
      // The guard also blocks clicks that arrive during the timed lock.
      if(!btnAccept.Enabled)
      {
        Log.Trace("FrmBiOrder.btnAccept_Click() - btnAccept.Enabled=N");
        return;
      }

      switch(_ordStatus)
      {
        case OrdStatus.PendingNew:
          if(null != AcceptNew) AcceptNew(_biOrder);
          break;
        case OrdStatus.PendingReplace:
          if(null != AcceptReplace) AcceptReplace(_biOrder);
          break;
        case OrdStatus.PendingCancel:
          if(null != AcceptCancel) AcceptCancel(_biOrder);
          break;
        default:
          Log.Error("Invalid OrdStatus in FrmBiOrder.btnAccept_Click(): " + _ordStatus.ToString());
          break;
      }

      // assign
      if(cmbAssignTo.Enabled)
      {
        DataItem<String> item = (cmbAssignTo.SelectedItem as DataItem<String>);
        if((item != null) && !string.IsNullOrEmpty(item.Value))
        {
          BiOrderControl filter = _context.Get<BiOrderControl>();
          filter.AssignUsers(new SingleEnumerable<IUiOrder>(_biOrder), item.Value);
          Log.Trace("FrmBiOrder.btnAccept_Click() - cmbAssignTo.Enabled=Y cmbAssignTo.SelectedItem={0}", item);
        }
        else
        {
          Log.Trace("FrmBiOrder.btnAccept_Click() - cmbAssignTo.Enabled=Y cmbAssignTo.SelectedItem=<empty>");
        }
      }
      else
      {
        Log.Trace("FrmBiOrder.btnAccept_Click() - cmbAssignTo.Enabled=N");
      }

      // The order leaves the queue after accept no matter which event fired or whether any handler
      // was attached.
      RemoveCurOrderAndCloseOrGotoNextOrder();
    }

    private void btnReject_Click(Object sender, EventArgs e)
    {
      if(!btnReject.Enabled) return;
      Boolean ok = false;
      switch(_ordStatus)
      {
        case OrdStatus.PendingNew:
          if(null != RejectNew) ok = RejectNew(_biOrder);
          break;
        case OrdStatus.PendingReplace:
          if(null != RejectReplace) ok = RejectReplace(_biOrder);
          break;
        case OrdStatus.PendingCancel:
          if(null != RejectCancel) ok = RejectCancel(_biOrder);
          break;
        default:
          Log.Error("Invalid OrdStatus in FrmBiOrder.btnReject_Click(): " + _ordStatus.ToString());
          break;
      }
      // On false, the order stays on screen, so the operator can try again or close the window.
      if(ok) RemoveCurOrderAndCloseOrGotoNextOrder();
    }

    /// <summary>
    /// After RemoveAt, the next order slides into the same index. When the removed order was the
    /// last one, the index steps back by one. For example, removing position 2 of orders 0–2 leaves
    /// two orders and loads position 1; removing position 0 loads the order that was second.
    /// </summary>
    private void RemoveCurOrderAndCloseOrGotoNextOrder()
    {
      Int32 index = _biOrders.IndexOf(_biOrder);
      _biOrders.RemoveAt(index);

      if(_biOrders.Count == 0)
      {
        Log.Trace("FrmBiOrder.RemoveCurOrderAndCloseOrGotoNextOrder() - No more orders, closing.");
        Close();
        return;
      }

      // load current or last
      if(index >= _biOrders.Count) index = _biOrders.Count - 1;
      Log.Trace("FrmBiOrder.RemoveCurOrderAndCloseOrGotoNextOrder() - Loading order {0} / {1}.", index, _biOrders.Count);
      Import(_biOrders[index]);
      UpdateBiSelectionControls();
      // Each newly shown order gets its own timed lock, so a second click does not act on the next
      // order straight away.
      DisableButtonsTemprarilly();
    }

    private void SetEnabledAfterOrderLoad(Boolean enabled)
    {
      btnAccept.Enabled = enabled;
      btnReject.Enabled = enabled;
    }

    private void UpdateFormTitle()
    {
      String text;
      switch(_ordStatus)
      {
        case OrdStatus.PendingNew:
          text = String.Format("{0} - {1}", Resources.OrderNewApproval, Resources.BiOrderDetails);
          break;
        case OrdStatus.PendingReplace:
          text = String.Format("{0} - {1}", Resources.OrderReplaceApproval, Resources.BiOrderDetails);
          break;
        case OrdStatus.PendingCancel:
          text = String.Format("{0} - {1}", Resources.OrderCancelApproval, Resources.BiOrderDetails);
          break;
        default:
          text = Resources.BiOrderDetails;
          break;
      }

      // Import sets _biOrder before it sets OrdStatus, so the ID in the title is always the ID of
      // the order being shown.
      if(_biOrder != null && _biOrder.OrderID != null)
      {
        text = text + " - #" + _biOrder.OrderID;
      }

      Text = text;
    }

    private void UpdateFormBackground()
    {
      Color backColor;

      // PendingNew and any other status share the same background.
      switch(_ordStatus)
      {
        case OrdStatus.PendingCancel:
          backColor = Config.User.BiTicketCancelBackground;
          break;
        case OrdStatus.PendingReplace:
          backColor = Config.User.BiTicketReplaceBackground;
          break;
        case OrdStatus.PendingNew:
        default:
          backColor = Config.User.BiTicketNewBackground;
          break;
      }

      pnlParams.BackColor = backColor;
      rtbAccount.BackColor = backColor;
      rtbSide.BackColor = backColor;
      rtbFixClient.BackColor = backColor;
      rtbOrderQty.BackColor = backColor;
      rtbTimeInForce.BackColor = backColor;
      rtbOrdType.BackColor = backColor;
      rtbExecBroker.BackColor = backColor;
      rtbPrice.BackColor = backColor;
      txtText.BackColor = backColor;
      lstExecInsts.BackColor = backColor;
    }

    /// <summary>
    /// The string goes in as a format argument. For example, "ABC" becomes "{\rtf1\ansi \b ABC \b0
    /// }".
    /// </summary>
    private String FormatRtfBold(String str)
    {
      return FormatRtf("\\b {0} \\b0 ", str);
    }

    /// <summary>
    /// The text is put inside the bold template first and the arguments are formatted into the
    /// result. For example, ("{0} ({1})", "Name", "123") gives "{\rtf1\ansi \b Name (123) \b0 }".
    /// </summary>
    private String FormatRtfBold(String str, params Object[] args)
    {
      return FormatRtf(String.Format("\\b {0} \\b0 ", str), args);
    }

    private String FormatRtf(String str, params Object[] args)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("{\\rtf1\\ansi ");
      sb.AppendFormat(str, args);
      sb.Append("}");
      return sb.ToString();
    }

    /// <summary>
    /// The text is appended as it is, without String.Format, so braces in it are not read as
    /// placeholders.
    /// </summary>
    private String FormatRtf(String str)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("{\\rtf1\\ansi ");
      sb.Append(str);
      sb.Append("}");
      return sb.ToString();
    }

    private void UpdateBiSelectionControls()
    {
      Boolean hasPagination = false;

      // The counter shows the 1-based position. For example, the second of three orders reads "2 /
      // 3", with both arrows enabled.
      if (_biOrders.Count >= 1)
      {
        hasPagination = true;
      }

      btnPrevOrder.Visible = hasPagination;
      txtOrderIndex.Visible = hasPagination;
      btnNextOrder.Visible = hasPagination;

      int index = _biOrders.IndexOf(_biOrder);
      txtOrderIndex.Text = String.Format("{0} / {1}", index + 1, _biOrders.Count);

      btnPrevOrder.Enabled = (index > 0);
      btnNextOrder.Enabled = (index < _biOrders.Count - 1);
    }

    /// <summary>
    /// Each move re-imports the neighbouring order but does not start the timed lock; only status
    /// changes and removals start it.
    /// </summary>
    private bool GotoPrevOrder()
    {
      int index = _biOrders.IndexOf(_biOrder);
      if(index > 0)
      {
        Import(_biOrders[index - 1]);
        UpdateBiSelectionControls();
        return true;
      }
      return false;
    }

    private bool GotoNextOrder()
    {
      int index = _biOrders.IndexOf(_biOrder);
      if(index < (_biOrders.Count-1))
      {
        Import(_biOrders[index + 1]);
        UpdateBiSelectionControls();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tries the next order first and falls back to the previous one.
    /// </summary>
    private void NextOrPrevOrder()
    {
      if(GotoNextOrder()) return;
      GotoPrevOrder();
    }

    private void btnPrevOrder_Click(Object sender, EventArgs e)
    {
      GotoPrevOrder();
    }

    private void btnNextOrder_Click(Object sender, EventArgs e)
    {
      GotoNextOrder();
    }

    private void OnBiOrderUpdated(UiBiOrder order)
    {
      // Orders that are still pending are left in the queue. Any other status means the order has
      // been handled, so it is dropped.
      switch (order.BrokerOrder.OrdStatus)
      {
        case OrdStatus.PendingCancel:
        case OrdStatus.PendingNew:
        case OrdStatus.PendingReplace:
          break;
        default:
          if(_biOrders.Contains(order))
          {
            if(_biOrder == order)
            {
              // The current order is removed and the next one loaded together on the UI thread,
              // the same path used after accept or reject. Checked again there: an accept or
              // reject run before it has already removed this order and loaded the next.
              BeginInvoke(new DelegVoid(() => { if(_biOrders.Contains(order) && _biOrder == order) RemoveCurOrderAndCloseOrGotoNextOrder(); }));
            }
            else
            {
              // A non-current order is removed from the queue at once, on the caller's thread.
              // Only the counter refresh is queued to the UI thread through BeginInvoke.
              _biOrders.Remove(order);
              BeginInvoke(new DelegVoid(UpdateBiSelectionControls));
            }
          }
          break;
      }
    }

    private void UpdateCmbAssignTo()
    {
      cmbAssignTo.Items.Clear();
      cmbAssignTo.Items.Add(new DataItem<String>(null, String.Format("<{0}>", Resources.NoneOperator)));

      // The list is sorted in place. Each entry is shown up to its first ';' but keeps the full
      // string as its value; for example, "desk1;x" is shown as "desk1" and assigned as "desk1;x".
      List<String> srr = ClientManager.RobotClient.BiUsersAndGroups;
      if(srr != null)
      {
        srr.Sort();
        foreach(String s in srr)
        {
          String str = s;
          int tag = str.IndexOf(';');
          if (tag != -1)
          {
            str = str.Remove(tag);
          }
          cmbAssignTo.Items.Add(new DataItem<String>(s, str));
        }
      }
    }

    /// <summary>
    /// Adds one line to the exec-inst list, using the same image as the other entries.
    /// </summary>
    private void AddExecInst(String text)
    {
      ListViewItem lvi = new ListViewItem();
      lvi.Text = text;
      lvi.ImageIndex = 0;
      lstExecInsts.Items.Add(lvi);
    }
  }
}
